/*
 * Draws an in-game debug panel with Unity's immediate-mode GUI. A toggle button at the top right
 * opens a window whose Show callback lays out rows of toggles and buttons, a GM command section
 * and a time-scale row. Most toggles go through ShowBoolSetting, which flips a field passed by ref
 * and then runs a callback that applies the new value to the frame rate, main loop, UI canvases,
 * or scene and actor roots. GM commands, picked from a fixed table or typed in, are split into
 * words and passed to CheckAndExcuteLocalCmd, which handles scene, camera and effect commands
 * locally and logs every other command as unsent. Effect checks run from a hotkey, from a low-FPS
 * trigger tested on each OnGUI call, or from a half-second coroutine loop that writes a CSV file
 * when it stops.
 */
#region
using com.bribevex.Context.Game;
using com.bribevex.Context.Game.Login;
using com.bribevex.Context.Game.Scene;
using com.bribevex.Context.Game.ZhenYing;
using com.bribevex.Context.UI;
using com.bribevex.nativecode;
using com.bribevex.SDK;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using System.Linq;
#endregion

namespace com.bribevex.Common
{
    /// <summary>
    /// MonoBehaviour that draws the panel. Its main-loop toggle calls
    /// GetComponent&lt;GameRoot&gt;(), so that toggle needs a GameRoot on the same GameObject.
    /// </summary>
    public class DebugSetting : MonoBehaviour
    {
        /// <summary>
        /// Panel width in pixels: the current resolution width minus 100. It is set in Awake and
        /// recomputed on every OnGUI call, so the panel follows resolution changes.
        /// </summary>
        private int s_WindowWidth;

        /// <summary>
        /// Font and button sizes are copied from ShowLog once in Awake. Later changes to ShowLog
        /// are not picked up.
        /// </summary>
        private int s_FontSize;
        private int s_ButtonWidth;
        private int s_ButtonHeight;

        /// <summary>
        /// Whether the debug window is open. It is flipped by the top-right button and cleared by
        /// the camp-battle test button.
        /// </summary>
        private bool _isShowWindow;
        private bool _unlimitedFrame;

        /// <summary>
        /// Toggle states for the first row. Each one is inverted by ShowBoolSetting before its
        /// callback runs, so every callback reads the new value.
        /// </summary>
        private bool _notMainLoop;
        private bool _notShowUI;
        private bool _notShowRole;
        private bool _notShowScene;
        private bool _disableBeginnerGuide;
        private bool _disableBeginnerGuideLog;

        /// <summary>
        /// Low-FPS auto check: while it is on, OnGUIAutoCheckEffect logs effect info whenever the
        /// measured FPS falls below _autoCheckEffectFPS. The threshold is set by a 0–200 slider.
        /// </summary>
        private bool _autoCheckEffect;
        private int _autoCheckEffectFPS = 25;
        private bool _startRegularCheckEffect;
        /// <summary>
        /// Gate for the low-FPS trigger. OnGUIAutoCheckEffect schedules a check only while this is
        /// true. The scheduled callbacks clear it and set it again, and turning the auto check on
        /// or off resets it to true.
        /// </summary>
        private bool _isCheckLowFPS = true;
        /// <summary>
        /// Effect prefab resource paths keyed by effect id. ChangeEffect does nothing for an id
        /// that has no entry here.
        /// </summary>
        private readonly Dictionary<int, string> _allEffectPrefabs = new Dictionary<int, string>();
        private static bool s_AutoCheckAtlasAsset;
        private static HashSet<string> _recordAtlases = new HashSet<string>();
        public static bool CheckServerData;
        public static bool IsOpenZhanLiLog = false;
        public static bool IsOpenMessageLog = false;
        /// <summary>
        /// GM shortcut table: a display label maps to a Pair whose First is the command word sent
        /// and whose Second holds the labels of its parameter fields. QuickSendGMCmd joins First
        /// with the typed parameters using spaces.
        /// </summary>
        private static readonly IDictionary<string, Wintellect.PowerCollections.Pair<string, string[]>> s_GMCmds = new Dictionary
            <string, Wintellect.PowerCollections.Pair<string, string[]>>
        {
            {"开GM权限", new Wintellect.PowerCollections.Pair<string, string[]>("GM_UNLOCK_CODE_PLACEHOLDER", new string[0])},
            {"给物品", new Wintellect.PowerCollections.Pair<string, string[]>("givematter", new string[] {"id", "数量"})},
            {
                "给军团经验",
                new Wintellect.PowerCollections.Pair<string, string[]>("givejuntuanexp", new string[] {"经验值"})
            },
            {"给威望", new Wintellect.PowerCollections.Pair<string, string[]>("giveweiwang", new string[] {"数量"})},
            {
                "给所有货币",
                new Wintellect.PowerCollections.Pair<string, string[]>("giveallresource", new string[] {"数量"})
            },
            {"给玩家经验", new Wintellect.PowerCollections.Pair<string, string[]>("givehumanexp", new string[] {"经验值"})},
            {"给玩家经验到加阵营", new Wintellect.PowerCollections.Pair<string, string[]>("givehumanexp", new string[0])},
            {
                "给积分",
                new Wintellect.PowerCollections.Pair<string, string[]>("givetankdrawpoint", new string[] {"类型", "数量"})
            },
            {"给耐力", new Wintellect.PowerCollections.Pair<string, string[]>("givenaili", new string[] {"数量"})},
            {"加入阵营", new Wintellect.PowerCollections.Pair<string, string[]>("joinzhenying", new string[] {"阵营ID"})},
            {"给涂装", new Wintellect.PowerCollections.Pair<string, string[]>("givequatatia", new string[] {"ID"})},
            {"开启副本", new Wintellect.PowerCollections.Pair<string, string[]>("stagepass", new string[0])},
            {
                "清空非坦克背包",
                new Wintellect.PowerCollections.Pair<string, string[]>("clearbag", new string[0])
            },
            {
                "导出假战斗",
                new Wintellect.PowerCollections.Pair<string, string[]>("fakebattledump", new string[0])
            },
            {"看战力", new Wintellect.PowerCollections.Pair<string, string[]>("kanzhanli", new string[0])},
            {"切场景", new Wintellect.PowerCollections.Pair<string, string[]>("changescene", new string[] {"场景名"})},
            {"切特效", new Wintellect.PowerCollections.Pair<string, string[]>("changEffect", new string[] {"特效名"})},
        };

        /// <summary>
        /// Table keys in array form, built lazily on the first ShowGM call. Because it is static,
        /// all instances share it, and SelectionGrid indexes into it.
        /// </summary>
        private static string[] s_GMCommandNames;
        /// <summary>
        /// Buttons per row in the GM grid. With 17 commands the grid has ceil(17/6) = 3 rows.
        /// </summary>
        private const int MaxGMShowCountPerLine = 6;
        private int _selectedGMCmd;
        private string _gmCmdName = string.Empty;
        /// <summary>
        /// Holds the text typed into each parameter field. Five slots are enough because no table
        /// entry has more than two parameters. Slot i keeps its text when another command is
        /// selected, so an old value can be sent with the new command.
        /// </summary>
        private const int MaxGMCmdParamCount = 5;
        private readonly string[] _gmCmdParams = new string[MaxGMCmdParamCount];
        private Vector2 _scroll = Vector2.zero;

        private float _timeScale = 1.0f;
        /// <summary>
        /// Next multiplier shown on the "X" button. It cycles 2, 3, 4 and then back to 2.
        /// </summary>
        private int _multiple = 2;
        /// <summary>
        /// Click counter for the camera preset cycle in ChangeScene. Its value mod 3 picks the
        /// saved transform, the left preset or the right preset.
        /// </summary>
        private int _moveCamera;
        /// <summary>
        /// Scene camera transform saved when a scene change completes. It is restored on every
        /// third step of the camera cycle.
        /// </summary>
        private TransformHelper.TransformData _oldCameraTransformData;

        /// <summary>
        /// Fixed camera poses used by the camera cycle, given as local position and Euler rotation.
        /// </summary>
        private static readonly TransformHelper.TransformData _cameraPositionLeft =
            new TransformHelper.TransformData()
            {
                Position = new Vector3(-0.3f, 1.2f, 5f),
                Rotation = new Vector3(1.2f, -179.6f, 0)
            };

        private static readonly TransformHelper.TransformData _cameraPositionRight =
            new TransformHelper.TransformData()
            {
                Position = new Vector3(-4.1f, 2.8f, 6.8f),
                Rotation = new Vector3(17.7f, 4.2f, 0)
            };

        /// <summary>
        /// Reads the layout sizes. The beginner-guide flag starts as the inverse of the config's
        /// EnableBeginnerGuide.
        /// </summary>
        private void Awake()
        {
            s_WindowWidth = (int)ManagerMediator.ScreenDevice.CurrentResolution.x - 100;

            s_FontSize = ShowLog.FontSize;
            s_ButtonWidth = ShowLog.ButtonWidth;
            s_ButtonHeight = ShowLog.ButtonHeight;
            _disableBeginnerGuide = !ManagerMediator.ConfigManager.ClientGameConfig.EnableBeginnerGuide;
        }

        private void Start()
        {
            // Treats any target frame rate other than exactly 30 as unlimited. For example, -1 or
            // 60 gives true.
            _unlimitedFrame = !(30 == Application.targetFrameRate);
        }

        /// <summary>
        /// Runs once for each GUI event. It draws the open/close button, then the window if it is
        /// open, then handles Ctrl/Cmd shortcuts, then runs the low-FPS effect trigger.
        /// </summary>
        private void OnGUI()
        {
            s_WindowWidth = (int)ManagerMediator.ScreenDevice.CurrentResolution.x - 100;

            GUI.skin.button.fontSize = s_FontSize;
            GUI.skin.label.fontSize = s_FontSize;
            GUI.skin.window.fontSize = s_FontSize;
            GUI.skin.textField.fontSize = s_FontSize;
            GUILayout.BeginHorizontal();
            // Pushes the button toward the right edge. At width 1920 with 200-pixel buttons, the
            // space is 1920 - 400 - 5 = 1515, so the button covers pixels 1515 to 1715.
            GUILayout.Space((int)ManagerMediator.ScreenDevice.CurrentResolution.x - s_ButtonWidth*2 - 5);

            var buttonString = "CloseSetting";
            if (!_isShowWindow)
            {
                buttonString = "OpenSetting";
            }
            if (GUILayout.Button(buttonString, GUILayout.Width(s_ButtonWidth), GUILayout.Height(s_ButtonHeight)))
            {
                _isShowWindow = !_isShowWindow;
            }
            GUILayout.EndHorizontal();

                //显示界面
            if (_isShowWindow)
            {
                GUI.backgroundColor = Color.black;
                string strTime = SystemTimeManager.GetTimeMonthDayHourMinuteSecondFormat(ManagerMediator.SystemTimeManager.ServerTime);
                string toolbarInfo = "DebugSetting " + strTime;

                // The x position works out to (screenX - (screenX - 100)) * 0.5 = 50, which
                // centres the window. Its top sits below the toggle button, and its height leaves
                // one button height free at the bottom.
                GUILayout.Window(1,
                    new Rect(((int)ManagerMediator.ScreenDevice.CurrentResolution.x - s_WindowWidth)*0.5f,
                        s_ButtonHeight, s_WindowWidth, Screen.height - s_ButtonHeight*2), Show, toolbarInfo);
            }

            // rawType is checked so key presses are seen even when another control has already
            // used the event.
            if (Event.current.rawType == EventType.KeyDown)
            {
                QuickKey(Event.current);
            }
            OnGUIAutoCheckEffect();
        }

        /// <summary>
        /// Keyboard shortcuts. They need Command on macOS editor and player builds and Control
        /// elsewhere: Ctrl/Cmd+T toggles time scale and Ctrl/Cmd+E logs effect info.
        /// </summary>
        private void QuickKey(Event ev)
        {
            RuntimePlatform platform = Application.platform;
            bool mac = platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.OSXPlayer;
            if (!(mac ? ((int)ev.modifiers & (int)EventModifiers.Command) != 0 : ((int)ev.modifiers & (int)EventModifiers.Control) != 0))
            {
                return;
            }

            if (ev.keyCode == KeyCode.T)
            {
                // Switches to 4x only when the scale is exactly 1. Any other value, such as 0.5 or
                // 3, goes back to 1.
                Time.timeScale = _timeScale = MathUtils.IsEqual(_timeScale, 1f) ? 4f : 1f;
            }
            if (ev.keyCode == KeyCode.E)
            {
                ShowEffectInfo();
            }
        }

        /// <summary>
        /// Window callback. It draws all sections inside one scroll view whose offset is kept in
        /// _scroll between frames.
        /// </summary>
        private void Show(int wid)
        {
            _scroll = GUILayout.BeginScrollView(_scroll);

            ShowFirstLineSetting();
            ShowLastLineSetting();
            ShowGM();
            ShowTimeScale();
            GUILayout.EndScrollView();
        }

        private void ShowFirstLineSetting()
        {
            GUILayout.BeginHorizontal();
            string strTime = SystemTimeManager.GetTimeMonthDayHourMinuteSecondFormat(ManagerMediator.SystemTimeManager.ServerTime);
            // The label width is estimated as character count times font size.
            GUILayout.Label(strTime, GUILayout.Width(strTime.Length * s_FontSize));
            string strCenterTime = SystemTimeManager.GetTimeMonthDayHourMinuteSecondFormat(ManagerMediator.CentreServerSystemTimeManager.ServerTime);
            GUILayout.Label("(中心服务器) " + strCenterTime, GUILayout.Width(strCenterTime.Length * s_FontSize));


            // Applies the new state. Unlimited sets targetFrameRate to -1, and limited sets it to
            // 30, which matches the test in Start.
            ShowBoolSetting(ref _unlimitedFrame, "不限帧", "限帧", () =>
            {
                Application.targetFrameRate = _unlimitedFrame
                    ? -1
                    : 30;
            });

            // Passing the LogManager field by ref lets the button change that field directly.
            ShowBoolSetting(ref Singleton<LogManager>.Instance.IsShowLog, "输出Log", "不输出Log");

            // Stopping the main loop disables the GameRoot component on this GameObject.
            ShowBoolSetting(ref _notMainLoop, "停止主心跳", "开始主心跳", () =>
            {
                GetComponent<GameRoot>().enabled = !_notMainLoop;
            });

            // Sends the show/hide UI signal and also turns every Canvas under the entrance root on
            // or off.
            ShowBoolSetting(ref _notShowUI, "隐藏UI", "显示UI", () =>
            {
                Singleton<UISignalManager>.Instance.ShowHideAllUISignal.Dispatch(!_notShowUI);
                Canvas[] canvases = ContextEntranceUtils.EntranceRoot.GetComponentsInChildren<Canvas>();
                foreach (Canvas item in canvases)
                {
                    item.enabled = !_notShowUI;
                }
            });

            // Changes gravity on every live actor, skipping null entries, and then turns the
            // dynamic scene root on or off.
            ShowBoolSetting(ref _notShowScene, "隐藏场景", "显示场景", () =>
            {
                foreach (var item in ManagerMediator.ActorObjectManager.GetAllAliveObjects())
                {
                    if (item == null) continue;
                    item.EnableGravity(!_notShowScene);
                }
                ManagerMediator.DynamicSceneManager.RootTransform.gameObject.SetActiveSilent(!_notShowScene);
            });

            ShowBoolSetting(ref _notShowRole, "隐藏Actor", "显示Actor", () =>
            {
                ManagerMediator.ActorObjectManager.RootTransform.gameObject.SetActiveSilent(!_notShowRole);
            });

            ShowBoolSetting(ref ManagerMediator.EffectManager.IsShowEffect, "显示特效", "隐藏特效");

            ShowBoolSetting(ref ManagerMediator.ConfigManager.ClientConfig.ShowScreenBlur, "显示背景虚化",
                "不显示背景虚化");

            ShowStringSetting("系统信息", ShowSystemInfo);
            // PlayerPrefs.DeleteAll runs as soon as this button is clicked, with no confirmation.
            ShowStringSetting("清空本地记录", PlayerPrefs.DeleteAll);
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            // Turning the check off stops pending "AutoCheckEffect" tasks. In both directions the
            // low-FPS gate is reset to true.
            ShowBoolSetting(ref _autoCheckEffect, "自动监测特效状态", "不自动监测特效状态", () =>
            {
                if (!_autoCheckEffect)
                {
                    ManagerMediator.TaskQueueManager.StopGroup("AutoCheckEffect");
                }
                _isCheckLowFPS = true;
            });

            // The threshold slider appears only while the auto check is on. Its label is empty, so
            // it reads ":25" for the default value.
            if (_autoCheckEffect)
            {
                ShowSliderSetting(string.Empty, ref _autoCheckEffectFPS, 0, 200);
            }

            // Only turning this on starts the loop. Turning it off lets the running
            // RegularCheckEffect loop end and write its file.
            ShowBoolSetting(ref _startRegularCheckEffect, "开启定期监测特效", "关闭定期监测特效", () =>
            {
                if (_startRegularCheckEffect)
                {
                    StartCoroutine(RegularCheckEffect());
                }
            });

            ShowStringSetting("当前特效状态", () =>
            {
                ShowEffectInfo();
            });

            ShowStringSetting("Effect性能", () =>
            {
                ContextEntranceUtils.StaticStartCoroutine(EffectPerformance());
            });

            ShowStringSetting("UIEffect性能", () =>
            {
                ContextEntranceUtils.StaticStartCoroutine(UIEffectPerformance());
            });

            ShowStringSetting("UI性能", () =>
            {
                ContextEntranceUtils.StaticStartCoroutine(UIPerformance());
            });

            ShowStringSetting("保存Watchlog", () =>
            {
                ContextEntranceUtils.StaticStartCoroutine(SaveWatchStringFile());
            });

            ShowBoolSetting(ref Singleton<LogManager>.Instance.IsPrintUIStopWatch, "显示监测UILog", "关闭监测UILog");
            ShowBoolSetting(ref Singleton<LogManager>.Instance.IsPrintScneStopWatch, "显示监测SceneLog", "关闭监测SceneLog");

            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();  
            GUILayout.EndHorizontal();
        }

        /// <summary>
        /// Logs every public static property of UnityEngine.SystemInfo as "name----------value"
        /// lines, then adds the IPv4 address. An instance is created only to get the type; GetValue
        /// ignores it for static properties.
        /// </summary>
        private void ShowSystemInfo()
        {
            SystemInfo infoAll = new SystemInfo();
            Type info = infoAll.GetType();
            StringBuilder infobuilder = new StringBuilder();
            PropertyInfo[] p = info.GetProperties(BindingFlags.Static | BindingFlags.Public);
            infobuilder.Append("\n==========================SystemInfo==========================\n");
            for (int j = 0, jmax = p.Length; j < jmax; j++)
            {
                object value = p[j].GetValue(infoAll,null);
                infobuilder.Append(p[j].Name);
                infobuilder.Append("----------");
                infobuilder.Append(value);
                infobuilder.Append("\n");
            }
            infobuilder.Append("ip: " + UnitySingletonPersistent<PlatformDevice>.Instance.GetIp(PlatformDevice.ADDRESSFAM.IPv4));
            infobuilder.Append("\n");
            infobuilder.Append("==============================================================");

            LogManager.Log(infobuilder.ToString());
        }

        /// <summary>
        /// Lets other code start or stop the periodic effect check, the same way the panel toggle
        /// does. Passing false ends a running loop at its next check.
        /// </summary>
        public void RunEffectCheck(bool b)
        {
            _startRegularCheckEffect = b;

            if (_startRegularCheckEffect)
            {
                StartCoroutine(RegularCheckEffect());
            }
        }

        //导出特效测试报告
        private IEnumerator EffectPerformance()
        {
            // Waits until the end of the frame so analysis starts after the current GUI pass. It
            // then waits the checker's TotalTime in scaled seconds before printing the CSV.
            yield return new WaitForEndOfFrame();

            PrefabPerformanceChecker checker = new PrefabPerformanceChecker(null);
            checker.AnalyzeAllFxs();
            
            yield return new WaitForSeconds(checker.TotalTime);
            checker.PrintToCsv();
        }

        /// <summary>
        /// Writes the stopwatch log at the end of the frame.
        /// </summary>
        private IEnumerator SaveWatchStringFile()
        {
            yield return new WaitForEndOfFrame();
            Singleton<LogManager>.Instance.outPutStopWatchLog();
        }

        /// <summary>
        /// Same sequence as EffectPerformance, for UI effects. Results are printed sorted with load
        /// time and then written to the log.
        /// </summary>
        private IEnumerator UIEffectPerformance()
        {
            yield return new WaitForEndOfFrame();
            PrefabPerformanceChecker checker = new PrefabPerformanceChecker(null);
            checker.AnalyzeAllUIEffects();
            yield return new WaitForSeconds(checker.TotalTime);
            checker.PrintMobileLogSortingWithLoadTime();
            checker.PrintToLog();
        }

        /// <summary>
        /// Same sequence for whole UIs.
        /// </summary>
        private IEnumerator UIPerformance()
        {
            yield return new WaitForEndOfFrame();
            PrefabPerformanceChecker checker = new PrefabPerformanceChecker(null);
            checker.AnalyzeAllUIs();
            yield return new WaitForSeconds(checker.TotalTime);
            checker.PrintMobileLogSortingWithLoadTime();
            checker.PrintToLog();
        }

        /// <summary>
        ///     自动检查特效开关
        /// </summary>
        private void OnGUIAutoCheckEffect()
        {
            //特效性能监测
            if (_autoCheckEffect && gameObject.GetComponent<WFPS>().FPS < _autoCheckEffectFPS && _isCheckLowFPS)
            {
                // Queues a one-second delayed task in group "AutoCheckEffect". Its first callback
                // closes the gate and logs effect info, and its second callback opens the gate
                // again.
                ManagerMediator.TaskQueueManager.DelayAction(() =>
                {

                    _isCheckLowFPS = false;
                    ShowEffectInfo();
                }, () =>
                {

                    _isCheckLowFPS = true;
                }, 1.0f, "AutoCheckEffect");
            }
        }

        /// <summary>
        /// Analyses effects currently in the game and logs the result. This is shared by the
        /// hotkey, the button and the low-FPS trigger.
        /// </summary>
        private void ShowEffectInfo()
        {
            PrefabPerformanceCheckerInGame checker = new PrefabPerformanceCheckerInGame();
            checker.AnalyzeAllEffectsInGame();
            checker.PrintToLog();
        }

        /// <summary>
        ///     自动检查特效开关
        /// </summary>
        private IEnumerator RegularCheckEffect()
        {
            // Waits one frame, resets the in-game checker and writes the CSV header. It then
            // starts one analysis every 0.5 scaled seconds, so sampling halts while timeScale is
            // 0. When the flag is cleared, it writes all rows to log/FrameEffect.csv under
            // persistentDataPath.
            yield return null;

            PrefabPerformanceCheckerInGame.Restart();
            StringBuilder builder = new StringBuilder();
            builder.Append("帧率\t运行时间\t所有粒子总计\t" + EffectPerformanceReport.GetFileHead());
            while (_startRegularCheckEffect)
            {
                StartCoroutine(RegularCheckEffectAnalyze(builder));
                yield return new WaitForSeconds(0.5f);
            }

            FileUtils.WriteAllText(Application.persistentDataPath + "/log/FrameEffect.csv", builder.ToString());
        }

        /// <summary>
        /// Adds one CSV row to the shared builder, one frame after it is started.
        /// </summary>
        private IEnumerator RegularCheckEffectAnalyze(StringBuilder builder)
        {
            yield return null;

            PrefabPerformanceCheckerInGame checker = new PrefabPerformanceCheckerInGame();

            // Time is frozen during the analysis and then set to 1. Any earlier time scale, such
            // as 4x, is replaced by 1 after each sample.
            Time.timeScale = 0f;
            checker.AnalyzeAllEffectsInGame();
            checker.AppendCsvContent(builder);

            Time.timeScale = 1f;
        }

        /// <summary>
        /// Second row of buttons: relogin, UI mask, camp-battle test, logging flags, beginner-guide
        /// flags, share test and language switch.
        /// </summary>
        private void ShowLastLineSetting()
        {
            GUILayout.BeginHorizontal();
            ShowStringSetting("断线重连", () =>
            {
            });
            ShowStringSetting("返回登录", () =>
            {
                Singleton<LoginSignalManager>.Instance.CommandSignalManager.ShowReloginMessageBoxSignal.Dispatch();
            });
            ShowStringSetting("同步数据", () =>
            {
            });
            ShowStringSetting("关闭UIMask", () =>
            {
                Singleton<UIModel>.Instance.IsUIMaskShow = false;
            });
            // Closes the debug window before starting the camp-battle test builder.
            ShowStringSetting("阵营战测试", () =>
            {
                _isShowWindow = false;
                UnitySingletonPersistent<ZiYuanKuangBuilder>.Instance.Init();
            });
            // These toggles only flip their fields. The callbacks are empty.
            ShowBoolSetting(ref CheckServerData, "不检测数据", "检查数据"
                , () => { });
            ShowBoolSetting(ref IsOpenZhanLiLog, "关闭战力Log", "开启战力Log"
                , () => { });
            ShowBoolSetting(ref IsOpenMessageLog, "关闭MessageLog", "开启MessageLog"
                , () => { });
            ShowBoolSetting(ref _disableBeginnerGuide, "开启新手引导", "关闭新手引导"
                , () => { });
            ShowBoolSetting(ref _disableBeginnerGuideLog, "关闭新手引导Log", "开启新手引导Log"
                , () => { });
            ShowStringSetting("测试分享朋友圈", () =>
            {
                NativeCodeGlobalInterface.ShareToWechatTimeLine(PathUtils.ShareDocumentPath);
            });
            ShowStringSetting("切换语言", () =>
            {
                Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam
                {
                    UIName = UIDefine.Name.LanguageSwitch
                });
            });

            GUILayout.EndHorizontal();
        }

        /// <summary>
        /// Draws the GM shortcut grid with parameter fields and a Send button, then a free-text
        /// command field with its own Send button. Both Send buttons run only when a channel SDK
        /// manager reports IsDebug; otherwise they just log.
        /// </summary>
        private void ShowGM()
        {
            if (s_GMCommandNames == null)
            {
                s_GMCommandNames = ContainerUtils.ToArray<string>(s_GMCmds.Keys);
            }
            if (s_GMCmds.Count > 0)
            {
                GUILayout.Space(10);
                // The grid height is rows times button height. For 17 names and 6 per row, that is
                // ceil(17/6) = 3 rows.
                _selectedGMCmd = GUILayout.SelectionGrid(_selectedGMCmd, s_GMCommandNames,
                    MaxGMShowCountPerLine,
                    GUILayout.Height(s_ButtonHeight*(int)Math.Ceiling((float)s_GMCommandNames.Length/MaxGMShowCountPerLine)));

                // The selected index is used again to look up the parameter labels, so a field is
                // drawn for each parameter of the selected command.
                string curCmdName = s_GMCommandNames[_selectedGMCmd];
                string[] curCmdParams = s_GMCmds[curCmdName].Second;

                GUILayout.BeginHorizontal();
                GUILayout.Label(curCmdName, GUILayout.Width(s_ButtonWidth));

                for (int i = 0; i < curCmdParams.Length; i++)
                {
                    ShowContent(ref _gmCmdParams[i], curCmdParams[i]);
                }

                GUILayout.FlexibleSpace();
                if (GUILayout.Button("Send", GUILayout.Width(s_ButtonWidth), GUILayout.Height(s_ButtonHeight)))
                {
                    if (ChannelSDK.AllSDKManager.IsDebug || ChannelSDK.AllIOSSDKManager.IsDebug)
                    {
                        QuickSendGMCmd();
                    }
                    else
                    {
                        LogManager.Log("send release");
                    }
                }
                GUILayout.EndHorizontal();
            }

            GUILayout.Space(10);
            GUILayout.BeginHorizontal();

            // Free-form command, for example "changescene 3". It is cleared after a debug send.
            _gmCmdName = GUILayout.TextField(_gmCmdName, GUILayout.Height(s_ButtonHeight));
            if (GUILayout.Button("Send", GUILayout.Width(s_ButtonWidth), GUILayout.Height(s_ButtonHeight)))
            {
                if (ChannelSDK.AllSDKManager.IsDebug || ChannelSDK.AllIOSSDKManager.IsDebug)
                {
                    SendGMCmd(_gmCmdName);
                    _gmCmdName = string.Empty;
                }
                else
                {
                    LogManager.Log("send gm release");
                }
            }

            GUILayout.EndHorizontal();
        }

        /// <summary>
        /// Builds "command p1 p2…" from the selected entry and its parameter slots. For example,
        /// "givematter" with 1001 and 5 gives "givematter 1001 5". An empty slot adds only a space,
        /// which SendGMCmd drops.
        /// </summary>
        private void QuickSendGMCmd()
        {
            string curCmdName = s_GMCommandNames[_selectedGMCmd];
            string curCmd = s_GMCmds[curCmdName].First;
            string[] curCmdParams = s_GMCmds[curCmdName].Second;
            StringBuilder cmdBuilder = new StringBuilder(curCmd);
            for (int i = 0; i < curCmdParams.Length; i++)
            {
                cmdBuilder.Append(' ').Append(_gmCmdParams[i]);
            }
            SendGMCmd(cmdBuilder.ToString());
        }

        /// <summary>
        /// Treats null as empty and splits on spaces, dropping empty entries. The first word is the
        /// command name and the rest are its parameters.
        /// </summary>
        private void SendGMCmd(string command)
        {
            string[] words = (command ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // A true result means the command was not handled locally, so it is only logged.
            if (CheckAndExcuteLocalCmd(words.FirstOrDefault(), words.Skip(1).ToArray()))
            {
                LogManager.Log("GM command not local, no game server to send it to:", command);
            }
        }

        /// <summary>
        /// Returns false when the command was handled here or was empty, and true when it should go
        /// elsewhere. An empty name logs an error.
        /// </summary>
        private bool CheckAndExcuteLocalCmd(string commandName, string[] commandParams)
        {
            if (string.IsNullOrEmpty(commandName))
            {
                LogManager.LogError("DebugSetting CheckAndExcuteLocalCmd command is nil or empty!");
                return false;
            }

            // A missing scene parameter becomes the enum's invalid value, which ChangeScene treats
            // as a step in the camera cycle instead of a scene load.
            if (commandName == "changescene")
            {
                ChangeScene(commandParams != null && commandParams.Length > 0
                    ? (SceneId)commandParams[0].ToInt()
                    : TypeUtils.GetEnumInvalid<SceneId>());
                return false;
            }

            // Takes one word of comma-separated values "id,num,offset,scale". Missing fields
            // default to 1. For example, "12,3,2" gives id 12, 3 copies, offset 2 and scale 1.
            if (commandName == "changEffect")
            {
                if (commandParams == null || commandParams.Length <= 0)
                {
                    return false;
                }
                string[] tempParam = commandParams[0].Split(',');
                int id = tempParam[0].ToInt();
                int num = tempParam.Length > 1 ? tempParam[1].ToInt() : 1;
                int offset = tempParam.Length > 2 ? tempParam[2].ToInt() : 1;
                int scale = tempParam.Length > 3 ? tempParam[3].ToInt() : 1;
                ChangeEffect(id, num, offset, scale);
                return false;
            }

            // "showwindow" is accepted locally and does nothing.
            if (commandName == "showwindow")
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A defined SceneId loads that scene. When loading ends, the loading screen is hidden and
        /// the camera pose is saved for the cycle. Any undefined id steps the camera: counts 1, 2
        /// and 3 select left, right and then the saved pose.
        /// </summary>
        private void ChangeScene(SceneId sceneId)
        {
            if (sceneId.IsEnumDefined())
            {
                Singleton<SceneSignalManager>.Instance.CommandSignalManager.ChangeSceneSignal.Dispatch(
                    new ChangeSceneCommand.CommandParam
                    {
                        SceneId = sceneId,
                        EndAction = () =>
                        {
                            Singleton<SceneSignalManager>.Instance.CommandSignalManager.ShowOrHideSceneLoadingSignal.Dispatch(false);
                            _oldCameraTransformData.Save(ManagerMediator.SceneCamera.transform);
                        }
                    });
            }
            else
            {
                // The counter is incremented first, so the first undefined call gives 1 and moves
                // to the left preset.
                _moveCamera++;
                switch (_moveCamera%3)
                {
                    case 0:
                        _oldCameraTransformData.Load(ManagerMediator.SceneCamera.transform);
                        break;
                    case 1:
                        _cameraPositionLeft.Load(ManagerMediator.SceneCamera.transform);
                        break;
                    case 2:
                        _cameraPositionRight.Load(ManagerMediator.SceneCamera.transform);
                        break;
                }
            }
        }

        /// <summary>
        /// Destroys every child of the effect root, then spawns num copies of the mapped prefab.
        /// Each copy is shifted along x, scaled and played. An id with no mapping returns before
        /// anything is destroyed.
        /// </summary>
        private void ChangeEffect(int id, int num, int offset, int scale)
        {
            if (!_allEffectPrefabs.ContainsKey(id)) return;

            //清空所有特效
            for (int i = 0; i < ManagerMediator.EffectManager.RootTransform.childCount; i++)
            {
                // DestroyObject is deferred to the end of the frame, so childCount does not change
                // while this loop runs.
                Object.DestroyObject(ManagerMediator.EffectManager.RootTransform.GetChild(i).gameObject);
            }
            int offsetTemp = offset;
            string prefab_path = string.Empty;
            if (_allEffectPrefabs.TryGetValue(id, out prefab_path))
            {
                for (int x = 0; x < num; x++)
                {
                    GameObject obj = Resources.Load(prefab_path) as GameObject;
                    if (obj != null)
                    {
                        var effectitem = Object.Instantiate(obj);

                        effectitem.transform.SetParentSilent(ManagerMediator.EffectManager.RootTransform, false);
                        Vector3 pos = effectitem.transform.localPosition;
                        // Copy x is shifted by offset*(x+1). With offset 2 the copies move +2, +4
                        // and +6.
                        pos.x = pos.x + offsetTemp + x*offsetTemp;
                        effectitem.transform.localPosition = pos;
                        effectitem.transform.localScale = effectitem.transform.localScale*scale;

                        ManagerMediator.EffectManager.Play(effectitem);
                        // Before each copy's 3-second destroy task is queued, the "effectitemPlay"
                        // group is stopped.
                        ManagerMediator.TaskQueueManager.StopGroup("effectitemPlay");
                        ManagerMediator.TaskQueueManager.DelayAction(() =>
                        {
                            Object.DestroyObject(effectitem);

                        }, 3.0f, "effectitemPlay");
                    }
                }
            }
        }

        /// <summary>
        /// Time-scale row: a 0–4 slider and quick buttons for the cycling multiplier, Max (4),
        /// Pause (0) and Reset (1).
        /// </summary>
        private void ShowTimeScale()
        {
            GUILayout.BeginHorizontal();

            // The slider starts from the live Time.timeScale, so changes made by the hotkey or the
            // effect sampler show up here.
            _timeScale = Time.timeScale;
            _timeScale = GUILayout.HorizontalSlider(_timeScale, 0, 4);
            GUILayout.Label(_timeScale.ToString(CultureInfo.InvariantCulture), GUILayout.Width(s_ButtonWidth));
            Time.timeScale = _timeScale;

            if (GUILayout.Button("X" + _multiple, GUILayout.Width(s_ButtonWidth), GUILayout.Height(s_ButtonHeight)))
            {
                // Applies the shown multiplier and then moves to the next one. Clicking "X2" sets
                // 2x and the button then reads "X3"; after "X4" it goes back to "X2".
                Time.timeScale = _timeScale = _multiple;
                _multiple++;
                if (_multiple > 4)
                {
                    _multiple = 2;
                }
            }

            if (GUILayout.Button("Max", GUILayout.Width(s_ButtonWidth), GUILayout.Height(s_ButtonHeight)))
            {
                Time.timeScale = _timeScale = 4;
            }
            if (GUILayout.Button("Pause", GUILayout.Width(s_ButtonWidth), GUILayout.Height(s_ButtonHeight)))
            {
                Time.timeScale = _timeScale = 0;
            }
            if (GUILayout.Button("Reset", GUILayout.Width(s_ButtonWidth), GUILayout.Height(s_ButtonHeight)))
            {
                Time.timeScale = _timeScale = 1;
            }

            GUILayout.EndHorizontal();
        }

        /// <summary>
        /// Draws a label and text field for one GM parameter. Slots start as null in the new array,
        /// so they are set to empty strings before they are shown.
        /// </summary>
        private void ShowContent(ref string target, string text)
        {
            if (target == null)
            {
                target = string.Empty;
            }
            GUILayout.Label(text, GUILayout.Width(text.Length * s_FontSize));
            target = GUILayout.TextField(target, GUILayout.Width(s_ButtonWidth), GUILayout.Height(s_ButtonHeight));
        }

        /// <summary>
        /// Button whose caption shows the current state. A click inverts the ref field first and
        /// then runs the optional callback.
        /// </summary>
        private void ShowBoolSetting(ref bool boolValue, string enabledString, string disabledString,
            Action action = null)
        {
            string buttonString = boolValue ? enabledString : disabledString;
            if (GUILayout.Button(buttonString, GUILayout.Height(s_ButtonHeight)))
            {
                boolValue = !boolValue;
                if (action != null)
                {
                    action();
                }
            }
        }

        /// <summary>
        /// Plain button that runs its optional action when clicked.
        /// </summary>
        private void ShowStringSetting(string stringValue, Action action = null)
        {
            if (GUILayout.Button(stringValue, GUILayout.Height(s_ButtonHeight)))
            {
                if (action != null)
                {
                    action();
                }
            }
        }

        /// <summary>
        ///     显示数字滑动条
        /// </summary>
        /// <param name="stringValue">显示名称</param>
        /// <param name="value">当前值</param>
        /// <param name="minValue">最小值</param>
        /// <param name="maxValue">最大值</param>
        private void ShowSliderSetting(string stringValue, ref float value, float minValue, float maxValue)
        {
            // The label shows "name:value" above the slider.
            GUILayout.BeginVertical();
            GUILayout.Label(stringValue + ":" + value);
            value = GUILayout.HorizontalSlider(value, minValue, maxValue);
            GUILayout.EndVertical();
        }

        /// <summary>
        /// 显示数字滑动条
        /// </summary>
        /// <param name="stringValue">显示名称</param>
        /// <param name="value">当前值</param>
        /// <param name="minValue">最小值</param>
        /// <param name="maxValue">最大值</param>
        private void ShowSliderSetting(string stringValue, ref int value, int minValue, int maxValue)
        {
            // The slider value is truncated toward zero, so 24.7 becomes 24.
            GUILayout.BeginVertical();
            GUILayout.Label(stringValue + ":" + value);
            value = (int)GUILayout.HorizontalSlider(value, minValue, maxValue);
            GUILayout.EndVertical();
        }
    }
}
