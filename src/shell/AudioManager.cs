/*
 * Sets up audio for the shell. It reuses or creates an AudioRoot child under the given transform
 * and, when a scene camera exists, passes the camera's GameObject to
 * GameObjectHelper.TouchComponent for an AudioListener.
 */
using com.bribevex.Common;
using com.bribevex.Constant;
using com.bribevex.SDK;
using UnityEngine;

namespace com.bribevex.shell
{
    /// <summary>
    /// Audio进行挂接，比如Listener，当一个场景中存在两个Listener的时候，是要报错的
    /// </summary>
    public class AudioManager
    {
        /// <summary>
        /// 根节点GameObject名称
        /// </summary>
        private const string RootName = "AudioRoot";

        private readonly Transform _rootTransform;

        public AudioManager(Transform rootTransform)
        {
            // Transform.Find with a plain name searches direct children, so an existing AudioRoot
            // is reused and not duplicated.
            _rootTransform = rootTransform.Find(RootName);
            if (null == _rootTransform)
            {
                _rootTransform = new GameObject(RootName).transform;
                _rootTransform.parent = rootTransform;
            }

            if (null != UnitySingletonPersistent<ShellUnitySDKManager>.Instance.SceneCamera)
            {
	            GameObjectHelper.TouchComponent<AudioListener>(UnitySingletonPersistent<ShellUnitySDKManager>.Instance.SceneCamera.gameObject);
            }
        }
    }
}
