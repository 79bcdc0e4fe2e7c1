/*
 * Persistent MonoBehaviour root of the game. Awake registers it as the entrance, keeps it and the
 * main camera across scene loads, sets a 30 fps target and disables screen sleep, then starts
 * InitAsync as a coroutine. InitAsync applies InjectFix, finds the UI canvas, initialises
 * CommonManager and UnitySDKManager, hooks their ticks and the escape handler, and creates the
 * GameContext last. Unity frame callbacks, destruction and mobile pause/focus changes reach other
 * systems through the events declared here.
 */
using UnityEngine;
using System.Collections;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.ChannelSDK;
using IFix;
using com.bribevex.Context.UI;
using System;

namespace com.bribevex.Context.Game
{
    public class GameRoot : ContextRoot<GameRoot, GameContext>
    {
        public static bool IsApplicationQuited
        {
            get { return _isApplicationQuited; }
        }

        /// <summary>
        /// Neither pause nor focus handler takes Unity's status argument, so these two flags track
        /// the order of those calls; OnEnable clears both.
        /// </summary>
        private bool _isPause = false;
        private bool _isFocus = false;

        /// <summary>
        /// Static, so the quit state is readable through IsApplicationQuited without an instance;
        /// once set it stays set.
        /// </summary>
        private static bool _isApplicationQuited = false;

        #region Event

        /// <summary>
        /// Private backing events behind public add/remove accessors let any code subscribe while
        /// only GameRoot can raise them.
        /// </summary>
        private event Action<float> _updateEvent;

        public event Action<float> UpdateEvent
        {
            add { _updateEvent += value; }
            remove { _updateEvent -= value; }
        }

        private event Action<float> _fixedUpdateEvent;

        public event Action<float> FixedUpdateEvent
        {
            add { _fixedUpdateEvent += value; }
            remove { _fixedUpdateEvent -= value; }
        }

        private event Action<float> _lateUpdateEvent;

        public event Action<float> LateUpdateEvent
        {
            add { _lateUpdateEvent += value; }
            remove { _lateUpdateEvent -= value; }
        }

        private event Action _destroyEvent;

        public event Action DestroyEvent
        {
            add { _destroyEvent += value; }
            remove { _destroyEvent -= value; }
        }

        private event Action _whenAppActive;

        public event Action WhenAppActive
        {
            add { _whenAppActive += value; }
            remove { _whenAppActive -= value; }
        }

        private event Action _whenAppInactive;

        public event Action WhenAppInactive
        {
            add { _whenAppInactive += value; }
            remove { _whenAppInactive -= value; }
        }

        #endregion



        private void Awake()
        {
            // s_Instance is assigned first so it is in place before any start-up code runs.
            s_Instance = this;

            ContextEntranceUtils.Entrance = Entrance.Game;
            ContextEntranceUtils.EntranceRoot = this;

            DontDestroyOnLoad(gameObject);
            DontDestroyOnLoad(Camera.main);

            Application.targetFrameRate = 30;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            Init();
        }

        private void Update()
        {
            // Raising an event with no subscribers would throw, hence the check; Update and
            // LateUpdate pass Time.deltaTime, FixedUpdate the fixed step.
            if (_updateEvent == null)
                return;
            _updateEvent(Time.deltaTime);
        }

        private void FixedUpdate()
        {
            if (_fixedUpdateEvent == null)
                return;
            _fixedUpdateEvent(Time.fixedDeltaTime);
        }

        private void LateUpdate()
        {
            if (_lateUpdateEvent == null)
                return;
            _lateUpdateEvent(Time.deltaTime);
        }

        protected override void OnDestroy()
        {
            if (_destroyEvent != null)
            {
                _destroyEvent();
            }
            // Destroy subscribers run first, then a full garbage collection is forced.
            GC.Collect();
        }

        private void OnEnable()
        {
            _isPause = false;
            _isFocus = false;
        }

        private void OnApplicationPause()
        {
            // From cleared flags, a pause call raises WhenAppActive and sets _isPause; a pause
            // call while _isPause is set only sets _isFocus.
            if (!Application.isMobilePlatform) return;

            LogManager.Log("OnApplicationPause isPause " + _isPause + " isFocus " + _isFocus);
            if (!_isPause)
            {
                if (_whenAppActive != null)
                {
                    _whenAppActive();
                }
            }
            else
            {
                _isFocus = true;
            }
            _isPause = true;
        }

        private void OnApplicationFocus()
        {
            if (!Application.isMobilePlatform) return;

            LogManager.Log("OnApplicationPause isPause " + _isPause + " isFocus " + _isFocus);
            // Trace from cleared flags: pause raises WhenAppActive, the next focus sets _isFocus,
            // and a further focus raises WhenAppInactive and clears both flags.
            if (_isFocus && _isPause)
            {
                if (_whenAppInactive != null)
                {
                    _whenAppInactive();
                }
                _isPause = false;
                _isFocus = false;
            }
            if (_isPause)
            {
                _isFocus = true;
            }

            // These two calls run on every mobile focus callback, whatever the flags.
            IOSNotificationManager.ResetNotification();
            Singleton<AntiAddictionManager>.Instance.Init();
        }

        private void OnClickEscape()
        {
            UnitySingletonPersistent<PlatformDevice>.Instance.QuitApp();
        }

        private void OnApplicationQuit()
        {
            // Only the first quit call logs.
            if (!_isApplicationQuited)
            {
                LogManager.LogInfo("OnApplicationQuit!");
            }
            _isApplicationQuited = true;
        }

        private void Init()
        {
            ContextEntranceUtils.StaticStartCoroutine(InitAsync());
        }

        IEnumerator InitAsync()
        {
            Singleton<InjectFix>.Instance.Inject();
            yield return null;
            
            Singleton<UIModel>.Instance.UICanvasGo = GameObject.FindWithTag(Tag.UIRoot.ToString());
            // Without a UIRoot-tagged object, start-up stops here and no GameContext is created.
            if (null == Singleton<UIModel>.Instance.UICanvasGo)
            {
                LogManager.LogError("无法找到UICanvasGo");
                yield break;
            }

            Singleton<LogManager>.Instance.StartWatch();
            
            // ToBinary yields a 64-bit value; in the default unchecked context the int cast keeps
            // only its low 32 bits.
            UnityEngine.Random.InitState((int) System.DateTime.Now.ToUniversalTime().ToBinary());
            Singleton<LogManager>.Instance.PrintWatch("GameRoot:Init");
            // UnitySDKManager.Init and the tick subscriptions below run only after
            // CommonManager.InitAsync has finished.
            yield return Singleton<CommonManager>.Instance.InitAsync();
            Singleton<LogManager>.Instance.PrintWatch("CommonManager.Instance.Init");
            yield return null;
            
            UnitySingletonPersistent<UnitySDKManager>.Instance.Init();
            UpdateEvent += Singleton<CommonManager>.Instance.Tick;
            UpdateEvent += UnitySingletonPersistent<UnitySDKManager>.Instance.Tick;
            FixedUpdateEvent += UnitySingletonPersistent<UnitySDKManager>.Instance.FixedTick;
            UnitySingletonPersistent<InputDevice>.Instance.OnEscapeSignal.AddListener(OnClickEscape);
            yield return null;
            
            GameObjectHelper.TouchComponent<ClientDebug>(gameObject);
            s_Instance.Context = new GameContext(this);
        }
    }
}
