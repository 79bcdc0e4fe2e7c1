/*
 * Persistent bootstrap object for the shell stage. It forwards Unity's frame callbacks to events,
 * tracks app pause and focus on mobile, and drives startup. Awake registers it as the entrance
 * root and starts InitAsync, which seeds Random, initialises the SDK manager and the UI manager,
 * and hooks their ticks. InitNext then downloads resources, creates GameRoot with the game canvas,
 * and waits until ContextEntranceUtils.CanShellDestory turns true before destroying itself, which
 * raises DestroyEvent.
 */
using com.bribevex.Common;
using com.bribevex.ChannelSDK;
using com.bribevex.Context.Game;
using com.bribevex.SDK;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using com.bribevex.nativecode;

namespace com.bribevex.shell
{
    public class Shell : UnitySingletonPersistent<Shell>
    {
        public event Action<float> UpdateEvent;
        public event Action<float> FixedUpdateEvent;
        public event Action<float> LateUpdateEvent;
        public event Action DestroyEvent;

        public event Action WhenAppActive;
        public event Action WhenAppInactive;

        private bool _isPause;
        private bool _isFocus;

        [SerializeField] private GameObject _canvasGo;
        [SerializeField] private ShellLoadingUIView _shellLoadingView;
        [SerializeField] private ShellMessageBoxUIView _shellMessageBoxView;
        [SerializeField] private EventSystem _eventSystem;

        private static bool _isApplicationQuited;
        public static bool IsApplicationQuited
        {
            get { return _isApplicationQuited; }
        }
         

        void Awake()
        {
            ContextEntranceUtils.EntranceRoot = this;
            // Reset here so that InitNext keeps the shell alive until other code sets the flag to
            // true.
            ContextEntranceUtils.CanShellDestory = false;
            Application.targetFrameRate = 30;
            DontDestroyOnLoad(gameObject);
            Init();
        }

        private void Update()
        {
            // Raising a null event would throw, so frames with no subscribers are skipped.
            if (null == UpdateEvent)
            {
                return;
            }
            UpdateEvent(Time.deltaTime);
        }

        void FixedUpdate()
        {
            if (null == FixedUpdateEvent)
            {
                return;
            }
            FixedUpdateEvent(Time.fixedDeltaTime);
        }

        void LateUpdate()
        {
            if (null == LateUpdateEvent)
            {
                return;
            }
            LateUpdateEvent(Time.deltaTime);
        }

        protected override void OnDestroy()
        {
            if (null != DestroyEvent)
            {
                DestroyEvent();
            }
            GC.Collect();
        }

        void OnEnable()
        {
            _isPause = false;
            _isFocus = false;
        }

        /// <summary>
        /// Mobile-only state machine. The first pause raises WhenAppActive and sets _isPause. The
        /// next pause or focus callback sets _isFocus. A later focus callback that finds both flags
        /// set raises WhenAppInactive and clears them.
        /// </summary>
        void OnApplicationPause()
        {
            if (!Application.isMobilePlatform)
                return;
            LogManager.Log("OnApplicationPause isPause " + _isPause + " isFocus " + _isFocus);
            if (!_isPause)
            {
                if (WhenAppActive != null) WhenAppActive();
            }
            else
            {
                _isFocus = true;
            }
            _isPause = true;
        }

        void OnApplicationFocus()
        {
            if (!Application.isMobilePlatform)
                return;
            LogManager.Log("OnApplicationPause isPause " + _isPause + " isFocus " + _isFocus);
            if (_isFocus && _isPause)
            {
                if (WhenAppInactive != null) WhenAppInactive();
                _isPause = false;
                _isFocus = false;
            }

            if (_isPause)
            {
                _isFocus = true;
            }
        }

        void OnApplicationQuit()
        {
            // Logs only on the first quit callback; the static flag stays readable after this
            // object is gone.
            if (!_isApplicationQuited)
            {
                LogManager.LogInfo("OnApplicationQuit!" );
            }
            _isApplicationQuited = true;
        }

        private void Init()
        {
            ContextEntranceUtils.StaticStartCoroutine(InitAsync());
        }

        private IEnumerator InitAsync()
        {
            //避免都出场景一样的随机数
            UnityEngine.Random.InitState((int)System.DateTime.Now.ToUniversalTime().ToBinary());
            
            // The SDK manager is initialised first so its ScreenDevice has loaded the reference
            // resolution before UIManager.Init reads CameraRect and MatchWidthOrHeight from it.
            UnitySingletonPersistent<ShellUnitySDKManager>.Instance.Init();
            Singleton<UIManager>.Instance.Init(_canvasGo, _shellLoadingView, _shellMessageBoxView);
            // Both ticks then run from Update with Time.deltaTime for as long as this object is
            // alive and enabled.
            UpdateEvent += Singleton<CommonManager>.Instance.Tick;
            UpdateEvent += UnitySingletonPersistent<ShellUnitySDKManager>.Instance.Tick;
            yield return InitNext();
        }

        private bool _isLoaded;
        public IEnumerator InitNext()
        {
            yield return UnitySingletonPersistent<DownloadManager>.Instance.StartToDownloadAsync();
            // The shell's EventSystem is switched off after downloading finishes and before the
            // game canvas is created.
            _eventSystem.gameObject.SetActive(false);
            UnitySingletonPersistent<DownloadManager>.Instance.DeleteOldResource();
            _shellLoadingView.StartToLoadResource();
            // Runs synchronously and at most once, guarded by _isLoaded.
            StartGameAsync();
            yield return new WaitUntil(() => ContextEntranceUtils.CanShellDestory);
            _shellLoadingView.EndToLoadResource();
            // One frame passes after the bar is set to full, before the shell object is destroyed.
            yield return null;
            Destroy(gameObject);
        }

        private IEnumerator PlayMovieAsync()
        {
            Handheld.PlayFullScreenMovie("Videos/Openning/OpeningCG.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
            yield return new WaitForEndOfFrame();
        }

        private void StartGameAsync()
        {
            if (_isLoaded)
            {
                return;
            }
            // Instantiates the UICanvas prefab from Resources without a parent, then moves it
            // under a new GameRoot object.
            GameObject gameCanvas = (Resources.Load("Prefabs/UIs/UICanvas.prefab".GetPathWithoutExtension()) as GameObject).Instantiate(null);
            var gameRoot = new GameObject("GameRoot").AddComponent<GameRoot>();
            _isLoaded = true;
            gameCanvas.transform.parent = gameRoot.transform;
            AllSDKManager.InitAndroid();
        }
    }
}
