/*
 * On each enable, sets the target (Go, or this object when Go is null) to InitStateIsActive, then
 * after ActiveTimeInSeconds sets it to the opposite state.
 */
using UnityEngine.Events;

using UnityEngine;

// 设置物体状态，并在若干秒后，反转其状态
namespace com.bribevex.SDK
{
    public class ActiveTimeHelper : MonoBehaviour
    {
        public bool InitStateIsActive = false;      // 初始状态，OnEnable的时候 是不是激活
        public GameObject Go = null;                // 要操作的物体
        public float ActiveTimeInSeconds = 2.0f;    // 若干秒后，反转物体状态

        void OnEnable()
        {
            GameObjectHelper.SetActiveSilent(null == Go ? gameObject : Go,InitStateIsActive);
            // Invoke finds the method by its name, so this string must stay equal to
            // InvoeEndAction.
            Invoke("InvoeEndAction", ActiveTimeInSeconds);
        }

        public void InvoeEndAction()
        {
            GameObjectHelper.SetActiveSilent(null == Go ? gameObject : Go, !InitStateIsActive);
        }
    }
}
