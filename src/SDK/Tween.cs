using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 创建一个Tween类， 防止TweenBase导致依赖不明确
    /// </summary>
    [System.Serializable]
    public class Tween : TweenBase
    {

    }
}
