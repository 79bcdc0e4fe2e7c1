/*
 * Implementers expose their root Transform and receive every click as the clicked GameObject
 * together with Unity's pointer event data.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace com.bribevex.Common
{
    /// <summary>
    /// 可由AutoUIInjectFactory自动注入[AutoUIInject]字段的UI，点击都交给OnClick
    /// </summary>
    public interface IAutoInjectUI
    {
        Transform Transform { get; }

        void OnClick(GameObject go, PointerEventData eventData);
    }
}
