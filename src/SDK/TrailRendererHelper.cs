/*
 * Clears this object's TrailRenderer whenever the component is disabled, so a re-enabled trail
 * starts without its old points. It logs an error when no TrailRenderer is present.
 */
using UnityEngine;
using com.bribevex.Common;

namespace com.bribevex.SDK
{
    public class TrailRendererHelper : MonoBehaviour {
        void OnEnable()
        {
        }
        void OnDisable()
        {
            InvokeAction();
        }
        
        /// <summary>
        /// 调用被指定的函数
        /// </summary>
        private void InvokeAction()
        {
            TrailRenderer trailRenderer = GetComponent<TrailRenderer>();
            if (null == trailRenderer)
            {
                LogManager.LogError("trailRenderer == null");
                return;
            }
 
            trailRenderer.Clear();
        }
    }
}
