/*
 * Turns this object each LateUpdate to face a target Transform, pausing while the target is
 * missing or inactive in the hierarchy.
 */
using UnityEngine;

namespace com.bribevex.SDK.Cameras
{
    public class CameraLookAt : MonoBehaviour
    {
        [SerializeField]
        private Transform _target;

        /// <summary>
        /// Runs after Update so the aim uses the target's final position for the frame.
        /// </summary>
        private void LateUpdate()
        {
            if (null == _target || !_target.gameObject.activeInHierarchy)
            {
                return;
            }
            this.transform.LookAt(_target);
        }

        public void SetTarget(Transform target)
        {
            _target = target;
        }
    }
}
