/*
 * Runs InvoeEndAction LifeTimeInSeconds after each enable. With no EndAction set, it destroys its
 * own GameObject immediately; otherwise it runs EndAction. Disabling the component cancels the
 * pending call.
 */
using UnityEngine.Events;

using UnityEngine;

// 设置生存时间，超时后执行设置的方法，如无方法f,则直接删除被挂载的物体
namespace com.bribevex.SDK
{
    public class LifeTimeHelper : MonoBehaviour
    {
        public float LifeTimeInSeconds = 2.0f;      // 生存时间
        public UnityAction EndAction { get; set; }  // 方法

        private void OnEnable()
        {
            CancelInvoke();
            // A negative lifetime schedules nothing.
            if (LifeTimeInSeconds >= 0)
            {
                Invoke("InvoeEndAction", LifeTimeInSeconds);
            }
        }

        private void OnDisable()
        {
            CancelInvoke();
        }

        /// <summary>
        /// A set EndAction also runs here, so it can run both at the timeout and when the object is
        /// destroyed.
        /// </summary>
        private void OnDestroy()
        {
            if (null == EndAction)
            {
                return;
            }
            EndAction();
        }

        public void InvoeEndAction()
        {
            if (null == EndAction)
            {
                DestroyImmediate(gameObject);
                return;
            }
            EndAction();
        }
    }
}
