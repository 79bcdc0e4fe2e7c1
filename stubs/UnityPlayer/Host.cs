// The host's part of the Unity player (not the game's code): the first scene's root objects, the
// stand-in servers, and the typed input (click, type, key, send, wait, screen, quit). The tests drive
// the game through the same calls as the console program, with simulated time.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.shell;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandIn;
using Object = UnityEngine.Object;

namespace UnityPlayer
{
    public static class Host
    {
        public const float FrameTime = 1f / 30f;

        /// <summary>
        /// True in the console program: `wait` and the input commands run the loop in real time.
        /// False (tests): they step frames of FrameTime simulated seconds.
        /// </summary>
        public static bool RealTime { get; set; }

        /// <summary>
        /// Starts the stand-in servers (they give the engine's host map their port) and returns the
        /// port.
        /// </summary>
        public static int StartServers()
        {
            return Stubs.Servers.StandInServer.Start();
        }

        public static void StopServers()
        {
            Stubs.Servers.StandInServer.Stop();
        }

        /// <summary>
        /// The Shell scene: the main camera, the native SDK's message target AllSDKCallBack, and the
        /// Shell root with the four objects its serialized fields name (the shell canvas, the loading
        /// view, the message box view, the event system), set before the Shell wakes.
        /// </summary>
        public static GameObject CreateShellScene()
        {
            CreateMainCamera();
            new GameObject("AllSDKCallBack").AddComponent<AllSDKCallBack>();

            var root = new GameObject("Shell");
            root.SetActive(false);
            var shell = root.AddComponent<Shell>();

            var canvasGo = NewUI("ShellCanvas", root.transform);
            var uiCamera = new GameObject("UI2DCamera").AddComponent<Camera>();
            uiCamera.transform.SetParent(canvasGo.transform, false);
            var defaultCanvas = NewLayerCanvas("Default", canvasGo.transform, uiCamera);
            var topCanvas = NewLayerCanvas("UITop", canvasGo.transform, uiCamera);

            var loadingGo = NewUI("ShellLoadingUIView", defaultCanvas.transform);
            var loadingView = loadingGo.AddComponent<ShellLoadingUIView>();
            loadingView.BG = NewUI("BG", loadingGo.transform).AddComponent<Image>();
            loadingView.Tip = NewText("Tip", loadingGo.transform, "正在加载资源……");
            var slider = NewUI("Slider", loadingGo.transform).AddComponent<Slider>();
            SetField(loadingView, "_slider", slider);

            var messageBoxGo = NewUI("ShellMessageBoxUIView", topCanvas.transform);
            messageBoxGo.SetActive(false);
            var messageBoxView = messageBoxGo.AddComponent<ShellMessageBoxUIView>();
            messageBoxView.Tip = NewText("Tip", messageBoxGo.transform, "");
            NewButton("Sure", messageBoxGo.transform, "确定").onClick.AddListener(() => messageBoxView.Click(true));
            NewButton("Cancel", messageBoxGo.transform, "取消").onClick.AddListener(() => messageBoxView.Click(false));

            var eventSystemGo = new GameObject("EventSystem");
            eventSystemGo.transform.SetParent(root.transform, false);
            var eventSystem = eventSystemGo.AddComponent<EventSystem>();

            SetField(shell, "_canvasGo", canvasGo);
            SetField(shell, "_shellLoadingView", loadingView);
            SetField(shell, "_shellMessageBoxView", messageBoxView);
            SetField(shell, "_eventSystem", eventSystem);
            root.SetActive(true);
            return root;
        }

        /// <summary>
        /// The red-packet sample's scene: the main camera, an event system, a canvas holding the
        /// red-packet panel (its manager wakes first) and the `example` object.
        /// </summary>
        public static GameObject CreateExampleScene()
        {
            CreateMainCamera();
            new GameObject("EventSystem").AddComponent<EventSystem>();
            var canvas = NewUI("Canvas", null);
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<CanvasScaler>();
            canvas.AddComponent<GraphicRaycaster>();
            Object.Instantiate(Resources.Load<GameObject>("Prefabs/UIs/Idiom/RedEnvelope1"), canvas.transform).name = "RedEnvelope1";
            var root = new GameObject("example");
            root.AddComponent<example>();
            return root;
        }

        /// <summary>
        /// Runs one typed command and returns what it prints (empty when it prints nothing).
        /// </summary>
        public static string Execute(string commandLine)
        {
            var line = (commandLine ?? "").Trim();
            if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
            {
                return "";
            }
            var parts = line.Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
            var command = parts[0].ToLowerInvariant();
            var rest = parts.Length > 1 ? parts[1].Trim() : "";
            switch (command)
            {
                case "click":
                    return Click(rest);
                case "type":
                    return Type(rest);
                case "key":
                    return Key(rest);
                case "tap2":
                    InputFeed.TwoFingerTap(new Vector2(20, 20), new Vector2(60, 20));
                    RunInput();
                    return "";
                case "send":
                    return Send(rest);
                case "wait":
                    return Wait(rest);
                case "screen":
                    return Screen();
                case "quit":
                    Engine.Quit();
                    return "";
                default:
                    return "unknown command: " + command;
            }
        }

        /// <summary>
        /// Each active view from the top of the screen down: its name, then the path (from the
        /// view's object) and text of each of its active Text components. Views are the UI views
        /// (components named *UIView) and what the game puts straight on a layer canvas (prompts,
        /// effects) while it shows a text.
        /// </summary>
        public static string Screen()
        {
            var order = new Dictionary<Transform, int>();
            foreach (var t in Object.FindObjectsOfType<Transform>())
            {
                order[t] = order.Count;
            }

            var views = new List<KeyValuePair<GameObject, string>>();
            foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (IsView(behaviour))
                {
                    var uiView = behaviour as UIView;
                    views.Add(new KeyValuePair<GameObject, string>(behaviour.gameObject, uiView != null ? uiView.UIName.ToString() : behaviour.GetType().Name));
                }
            }
            foreach (var t in order.Keys)
            {
                var parentCanvas = t.parent != null ? t.parent.GetComponent<Canvas>() : null;
                if (parentCanvas != null && parentCanvas.isRootCanvas && !t.GetComponents<MonoBehaviour>().Any(IsView)
                    && Texts(t).Any())
                {
                    views.Add(new KeyValuePair<GameObject, string>(t.gameObject, t.name.Replace("(Clone)", "")));
                }
            }

            var sb = new StringBuilder();
            foreach (var view in views
                .OrderByDescending(v => SortingLayerIndex(v.Key.transform))
                .ThenByDescending(v => SortingOrder(v.Key.transform))
                .ThenByDescending(v => order[v.Key.transform]))
            {
                sb.Append(view.Value).Append(" (").Append(view.Key.name).Append(")\n");
                foreach (var text in Texts(view.Key.transform))
                {
                    sb.Append("  ").Append(PathOf(text.transform, view.Key.transform)).Append(": ")
                        .Append(text.text.Replace("\r", "").Replace("\n", "\\n")).Append('\n');
                }
            }
            return sb.ToString().TrimEnd('\n');
        }

        /// <summary>
        /// Runs the loop for the given time: real time in the console program, simulated frames in
        /// the tests.
        /// </summary>
        public static void Advance(float seconds)
        {
            if (!RealTime)
            {
                // Unlike the Unity player, whose frames follow the clock, every simulated frame
                // here is exactly FrameTime: a wait of 0.05 s runs Math.Ceiling(1.5 - 1e-4) = 2
                // frames, and Advance(0) still runs one.
                int frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - 1e-4));
                for (int i = 0; i < frames && !Engine.QuitRequested; i++)
                {
                    Engine.Step(FrameTime);
                }
                return;
            }

            var watch = Stopwatch.StartNew();
            double last = 0;
            do
            {
                double now = watch.Elapsed.TotalSeconds;
                Engine.Step((float)(now - last));
                last = now;
                int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : Engine.Settings.frameRate;
                double wait = now + 1.0 / Math.Max(1, fps) - watch.Elapsed.TotalSeconds;
                if (wait > 0)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(wait));
                }
            }
            while (watch.Elapsed.TotalSeconds < seconds && !Engine.QuitRequested);
        }

        private static string Click(string path)
        {
            var target = Find(path);
            if (target == null)
            {
                return "click: no active object " + path;
            }
            UnityStandIn.Pointer.Click(target);
            RunInput();
            return "";
        }

        private static string Type(string rest)
        {
            var end = rest.StartsWith("\"", StringComparison.Ordinal) ? rest.IndexOf('"', 1) + 1 : rest.IndexOfAny(new[] { ' ', '\t' });
            var path = end > 0 ? rest.Substring(0, end) : rest;
            if (path.Length == 0)
            {
                return "type: PATH TEXT";
            }
            var target = Find(path);
            if (target == null || target.GetComponent<InputField>() == null)
            {
                return "type: no active input field " + path;
            }
            InputFeed.Type(target, end > 0 ? rest.Substring(end).Trim() : "");
            RunInput();
            return "";
        }

        private static string Key(string name)
        {
            KeyCode key;
            if (!Enum.TryParse(name, true, out key))
            {
                return "key: unknown key " + name;
            }
            InputFeed.Key(key);
            RunInput();
            return "";
        }

        private static string Send(string rest)
        {
            var parts = rest.Split(new[] { ' ', '\t' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length < 2)
            {
                return "send: OBJECT METHOD [ARG]";
            }
            var target = Roots().FirstOrDefault(g => g.name == parts[0]);
            if (target == null)
            {
                return "send: no root object " + parts[0];
            }
            if (parts.Length > 2)
            {
                target.SendMessage(parts[1], parts[2]);
            }
            else
            {
                target.SendMessage(parts[1]);
            }
            return "";
        }

        private static string Wait(string seconds)
        {
            float value;
            if (!float.TryParse(seconds, NumberStyles.Float, CultureInfo.InvariantCulture, out value) || value < 0)
            {
                return "wait: SECONDS";
            }
            Advance(value);
            return "";
        }

        /// <summary>
        /// Runs the frames that deliver the queued input, and one more for what it starts.
        /// </summary>
        private static void RunInput()
        {
            while (InputFeed.Pending && !Engine.QuitRequested)
            {
                Advance(0);
            }
            Advance(0);
        }

        /// <summary>
        /// The active object at a path or name (GameObject.Find's rules). A path in double quotes
        /// keeps its spaces; a path ending in #N takes the N-th such object (from 1) in hierarchy
        /// order, for objects that share a name.
        /// </summary>
        private static GameObject Find(string path)
        {
            if (path.Length > 1 && path[0] == '"' && path[path.Length - 1] == '"')
            {
                path = path.Substring(1, path.Length - 2);
            }
            int index;
            var hash = path.LastIndexOf('#');
            if (hash < 0 || !int.TryParse(path.Substring(hash + 1), NumberStyles.None, CultureInfo.InvariantCulture, out index) || index < 1)
            {
                return GameObject.Find(path);
            }
            var names = path.Substring(0, hash).Trim('/').Split('/');
            var absolute = path.StartsWith("/", StringComparison.Ordinal);
            foreach (var t in Object.FindObjectsOfType<Transform>())
            {
                if (IsAt(t, names, absolute) && --index == 0)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        private static bool IsAt(Transform t, string[] names, bool absolute)
        {
            for (var i = names.Length - 1; i >= 0; i--, t = t.parent)
            {
                if (t == null || t.name != names[i])
                {
                    return false;
                }
            }
            return !absolute || t == null;
        }

        private static IEnumerable<GameObject> Roots()
        {
            return Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).Select(t => t.gameObject);
        }

        private static bool IsView(MonoBehaviour behaviour)
        {
            return behaviour.isActiveAndEnabled && behaviour.GetType().Name.EndsWith("UIView", StringComparison.Ordinal);
        }

        private static IEnumerable<Text> Texts(Transform view)
        {
            return view.GetComponentsInChildren<Text>(false).Where(text => text.enabled && !string.IsNullOrEmpty(text.text));
        }

        private static int SortingLayerIndex(Transform t)
        {
            var canvas = t.GetComponentInParent<Canvas>();
            SortingLayerType layer;
            return canvas != null && Enum.TryParse(canvas.sortingLayerName, out layer) ? (int)layer : 0;
        }

        private static int SortingOrder(Transform t)
        {
            var canvas = t.GetComponentInParent<Canvas>();
            return canvas != null ? canvas.sortingOrder : 0;
        }

        private static string PathOf(Transform t, Transform root)
        {
            var names = new List<string>();
            for (var p = t; p != null; p = p.parent)
            {
                names.Add(p.name);
                if (p == root)
                {
                    break;
                }
            }
            names.Reverse();
            return string.Join("/", names);
        }

        private static void CreateMainCamera()
        {
            var cameraGo = new GameObject("Main Camera");
            cameraGo.tag = "MainCamera";
            cameraGo.AddComponent<Camera>();
        }

        private static GameObject NewUI(string name, Transform parent)
        {
            var go = new GameObject(name);
            var rt = go.AddComponent<RectTransform>();
            rt.SetParent(parent, false);
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.one;
            rt.sizeDelta = Vector2.zero;
            return go;
        }

        private static Canvas NewLayerCanvas(string name, Transform parent, Camera camera)
        {
            var go = NewUI(name, parent);
            var canvas = go.AddComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceCamera;
            canvas.worldCamera = camera;
            canvas.sortingLayerName = name;
            go.AddComponent<CanvasScaler>();
            go.AddComponent<GraphicRaycaster>();
            return canvas;
        }

        private static Text NewText(string name, Transform parent, string content)
        {
            var text = NewUI(name, parent).AddComponent<Text>();
            text.text = content;
            return text;
        }

        private static Button NewButton(string name, Transform parent, string label)
        {
            var go = NewUI(name, parent);
            go.AddComponent<Image>();
            NewText("Text", go.transform, label);
            return go.AddComponent<Button>();
        }

        private static void SetField(object target, string name, object value)
        {
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }
    }
}
