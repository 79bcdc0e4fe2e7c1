using System;
using System.IO;
using System.Threading;
using UnityPlayer;
using UnityStandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// One game per test run, started as the host starts it: the engine stand-in set up on fresh data
    /// folders, the stand-in servers, the Shell scene root, then frames of simulated time until the
    /// main screen shows. Tests drive it with the host's typed input.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        public readonly string DataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

        public readonly System.Collections.Generic.List<string> BootErrors = new System.Collections.Generic.List<string>();

        public GameFixture()
        {
            UnityEngine.Application.LogCallback collect = (message, stackTrace, type) =>
            {
                if (type == UnityEngine.LogType.Exception || type == UnityEngine.LogType.Error)
                {
                    BootErrors.Add(message);
                }
            };
            UnityEngine.Application.logMessageReceived += collect;
            Engine.Setup(persistentDataPath: Path.Combine(DataFolder, "persistent"),
                temporaryCachePath: Path.Combine(DataFolder, "cache"),
                streamingAssetsPath: Path.Combine(DataFolder, "streaming"),
                dataPath: Path.Combine(DataFolder, "data"));
            Host.RealTime = false;
            Host.StartServers();
            Host.CreateShellScene();
            BootCompleted = WaitUntil(() =>
            {
                var slider = UnityEngine.GameObject.Find("Shell/ShellCanvas/Default/ShellLoadingUIView/Slider");
                ShellProgressShown |= slider != null && slider.GetComponent<UnityEngine.UI.Slider>().value > 0;
                return Screen().Contains("IdiomMain") && UnityEngine.GameObject.Find("Shell") == null;
            }, 60);
            UnityEngine.Application.logMessageReceived -= collect;
        }

        public bool BootCompleted { get; }

        /// <summary>
        /// Whether the Shell's loading bar was seen on screen while it filled during the boot.
        /// </summary>
        public bool ShellProgressShown { get; private set; }

        public static string Do(string commandLine)
        {
            return Host.Execute(commandLine);
        }

        public static string Screen()
        {
            return Host.Screen();
        }

        /// <summary>
        /// Steps frames until the condition holds or the simulated time runs out; each frame also
        /// gives the web stand-ins a moment of real time to answer.
        /// </summary>
        public static bool WaitUntil(Func<bool> condition, float seconds)
        {
            for (float t = 0; t <= seconds; t += Host.FrameTime)
            {
                if (condition())
                {
                    return true;
                }
                Host.Advance(Host.FrameTime);
                Thread.Sleep(1);
            }
            return condition();
        }

        public void Dispose()
        {
            Host.StopServers();
        }
    }

    [CollectionDefinition("Game")]
    public sealed class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
