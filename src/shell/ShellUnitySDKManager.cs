/*
 * Persistent holder for the scene camera, screen adaptation and audio setup. Awake captures
 * Camera.main and builds ScreenDevice and AudioManager; Init, called during the shell's startup,
 * loads the reference resolution into ScreenDevice.
 */
using com.bribevex.Common;
using com.bribevex.Constant;
using UnityEngine;
using com.bribevex.SDK;

namespace com.bribevex.shell
{
    public class ShellUnitySDKManager : UnitySingletonPersistent<ShellUnitySDKManager>
    {
        /// <summary>
        /// 场景主摄像机
        /// </summary>
        public Camera SceneCamera { get; set; }

        /// <summary>
        /// ScreenDevice，计算摄像机的视口位置，计算UI Canvas的位置
        /// </summary>
        public ScreenDevice ScreenDevice { get; private set; }

        /// <summary>
        /// AudioManager，确保场景中只有一个AudioListener
        /// </summary>
        public AudioManager AudioManager { get; private set; }

        private void Awake()
        {
            SceneCamera = Camera.main;
            ScreenDevice = new ScreenDevice();
            // AudioRoot is placed under this manager's own transform.
            AudioManager = new AudioManager(transform);
        }

        public void Init()
        {
            ScreenDevice.Load(Constant.GameCommon.ReferenceResolution);
        }

        /// <summary>
        /// Hooked to Shell.UpdateEvent, but the body is empty.
        /// </summary>
        public void Tick(float deltaTimeInSecond)
        {
        }

        public void FixedTick(float deltaTimeInSecond)
        {
            
        }
    }
}
