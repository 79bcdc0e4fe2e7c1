/*
 * Runtime log viewer drawn with Unity IMGUI. Awake registers the static AddLogInConsole with
 * LogManager, which appends entries to a static list capped at MaxLogCount. OnGUI draws a
 * show/hide toggle at the top right. While the log is shown, it also draws a left-half scroll view
 * of the entries colored by log type, a Clear button, a close button and an invisible drag area
 * that scrolls the view. All sizes scale with ScreenDevice.AspectScale.
 */
using UnityEngine;
using System.Collections.Generic;

namespace com.bribevex.Common
{
    public class ShowLog : MonoBehaviour
    {
        #region properties
        /// <summary>
        /// With AspectScale 1.5, the buttons become 150 by 60 and the font size becomes 21.
        /// </summary>
        public static int ButtonWidth
        {
            get { return (int)(100 * ManagerMediator.ScreenDevice.AspectScale); }
        }
        public static int ButtonHeight
        {
            get { return (int)(40 * ManagerMediator.ScreenDevice.AspectScale); }
        }
        public static int FontSize
        {
            get { return (int)(14 * ManagerMediator.ScreenDevice.AspectScale); }
        }
        #endregion

        #region functions

        private void Awake()
        {
            Singleton<LogManager>.Instance.SetAddLogInConsoleDelegate(AddLogInConsole);
        }

        public static void AddLogInConsole(LogManager.ConsoleLogData logData)
        {
            // Drops the oldest entry so the list never grows past 100; the list is static, so all
            // instances share it.
            if (s_Logs.Count >= MaxLogCount)
                s_Logs.RemoveAt(0);
            s_Logs.Add(logData);
        }
        private void _ClearLogs()
        {
            s_Logs.Clear();
        }

        private void OnGUI()
        {
            GUI.skin.button.fontSize = FontSize;
            GUI.skin.label.fontSize = FontSize;
            GUILayout.BeginHorizontal();
            // A space of screen width minus button width pushes the toggle to the right edge.
            GUILayout.Space((int)ManagerMediator.ScreenDevice.CurrentResolution.x - ButtonWidth);
            var btnTitle = "HideLog";
            if (!_isShowLog)
                btnTitle = "ShowLog";
            if (GUILayout.Button(btnTitle, GUILayout.Width(ButtonWidth),
                    GUILayout.Height(ButtonHeight)))
            {
                _isShowLog = !_isShowLog;
            }
            GUILayout.EndHorizontal();
            if (_isShowLog)
            {
                // Remembers where a press began, so the drag below measures movement from that
                // point.
                if (Input.GetMouseButtonDown(0))
                {
                    _oldMousePostion = Input.mousePosition;
                }
                // An empty-text RepeatButton over the log area returns true every frame while
                // held, which turns mouse drags into scrolling.
                if (GUI.RepeatButton(new Rect(0, ButtonHeight, (int)ManagerMediator.ScreenDevice.CurrentResolution.x * 0.5f, Screen.height - ButtonHeight - 50), string.Empty))
                {
                    var offset = _oldMousePostion - (Vector2)Input.mousePosition;
                    _scrollPosition.x += offset.x;
                    // Subtracted because Input.mousePosition counts y up from the bottom, while
                    // GUI scroll offsets count down from the top.
                    _scrollPosition.y -= offset.y;
                    // Resetting the reference point makes each frame apply only the movement since
                    // the previous frame.
                    _oldMousePostion = Input.mousePosition;
                }
                if (GUI.Button(new Rect(0, 0, ButtonWidth,
                        ButtonHeight), "Clear"))
                {
                    _ClearLogs();
                }
                if (GUI.Button(new Rect((int)ManagerMediator.ScreenDevice.CurrentResolution.x * 0.5f - ButtonHeight - 10, 0, ButtonHeight, ButtonHeight), "X"))
                    _isShowLog = false;

                //滚动视图内容
                _scrollPosition = GUILayout.BeginScrollView(_scrollPosition, GUILayout.Width((int)ManagerMediator.ScreenDevice.CurrentResolution.x * 0.5f),
                    GUILayout.Height((int)ManagerMediator.ScreenDevice.CurrentResolution.y - ButtonHeight - 50));
                for (int i = 0; i < s_Logs.Count; i++)
                {
                    // The checks are independent, and the color stays set for the labels that
                    // follow until another type matches.
                    if (LogType.Assert.Equals(s_Logs[i].Type))
                        GUI.color = Color.red;
                    if (LogType.Error.Equals(s_Logs[i].Type))
                        GUI.color = Color.red;
                    if (LogType.Warning.Equals(s_Logs[i].Type))
                        GUI.color = Color.yellow;
                    if (LogType.Log.Equals(s_Logs[i].Type))
                        GUI.color = Color.green;
                    if (LogType.Exception.Equals(s_Logs[i].Type))
                        GUI.color = Color.red;
                    GUILayout.Label(s_Logs[i].ConsoleLog.ToString());
                }
                //结束滚动区域
                GUILayout.EndScrollView();
            }
        }

        #endregion

        #region fields

        public const int MaxLogCount = 100;

        private bool _isShowLog;

        private Vector2 _scrollPosition = Vector2.zero;

        private Vector2 _oldMousePostion = Vector2.zero;

        private static readonly List<LogManager.ConsoleLogData> s_Logs = new List<LogManager.ConsoleLogData>();

        #endregion
    }
}
