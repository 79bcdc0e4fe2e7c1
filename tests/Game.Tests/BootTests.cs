using System.Collections;
using System.IO;
using System.Linq;
using com.bribevex;
using com.bribevex.Common;
using DownloadManager = com.bribevex.shell.DownloadManager;
using Stubs.Servers;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J1: from the Shell root through the update gate (the download server's patch version, the app
    /// info and the server list it names), the UI canvas and GameRoot, the tables and configs, the
    /// six contexts and FeiDou's getdata, to IdiomMain shown and the Shell destroyed.
    /// </summary>
    [Collection("Game")]
    public class BootTests
    {
        private readonly GameFixture _game;

        public BootTests(GameFixture game)
        {
            _game = game;
        }

        [Fact]
        public void TheShellStartsTheGameAndTheMainScreenShows()
        {
            // The screen dump is the failure message, so a boot that stalled shows where it
            // stopped.
            Assert.True(_game.BootCompleted, GameFixture.Screen());
            Assert.Empty(_game.BootErrors);
            Assert.True(_game.ShellProgressShown);
            Assert.Null(GameObject.Find("Shell"));
            Assert.Contains("IdiomMain (IdiomMain(Clone))", GameFixture.Screen());

            Assert.Equal("UICanvas(Clone)", GameObject.FindWithTag("UIRoot").name);
            // GameObject.Find with a leading slash matches only a scene root; the other paths go
            // through GameRoot's children.
            foreach (var root in new[] { "/UIRoot", "GameRoot/GuangBoRoot", "GameRoot/IdiomRoot", "GameRoot/LoginRoot", "GameRoot/PlayerRoot", "GameRoot/SceneRoot" })
            {
                Assert.True(GameObject.Find(root) != null, root);
            }

            var answered = StandInServer.Requests.Where(r => r.Status == 200).Select(r => r.Path).ToList();
            Assert.Contains("/download/patch/1.0.0/patchversion.json", answered);
            Assert.Contains("/download/serverlist/serverlist.json", answered);
            Assert.Contains("/feidou/client.getdata.php", answered);
            Assert.True(File.Exists(PathUtils.AppInfoFilePath));
            Assert.Equal("1.0.0", ConfigManager.AppInfoConfig.GetAppByBundleID(Application.identifier).Version);
        }

        [Fact]
        public void TheUpdateGateDownloadsOnlyANewerPatchIntoTheAppVersionsArchiveFolderAndDropsOlderVersions()
        {
            var version = Application.version;
            var served = Path.Combine(StandInServer.DataFolder, "download", "patch", version);
            var archived = Path.Combine(PathUtils.ArchivePath, version, "readme.txt");
            Directory.CreateDirectory(served);
            // The served patchversion.json names Version 2 and one file under the app version's
            // folder, which the gate is expected to save at the archived path.
            File.WriteAllText(Path.Combine(served, "patchversion.json"), "{\"Version\":2,\"Files\":[\"" + version + "/readme.txt\"]}");
            File.WriteAllText(Path.Combine(served, "readme.txt"), "patch 2");
            try
            {
                RunUpdateGate();
                Assert.Equal("patch 2", File.ReadAllText(archived));

                // The served file changes but Version does not, and the assertion expects the
                // archived copy to stay as the first run left it.
                File.WriteAllText(Path.Combine(served, "readme.txt"), "patch 2 again");
                RunUpdateGate();
                Assert.Equal("patch 2", File.ReadAllText(archived));

                // A folder for an older version is planted beside the current one;
                // DeleteOldResource must remove it and keep the current version's file.
                var older = Directory.CreateDirectory(Path.Combine(PathUtils.ArchivePath, "0.9.0")).FullName;
                UnitySingletonPersistent<DownloadManager>.Instance.DeleteOldResource();
                Assert.False(Directory.Exists(older));
                Assert.True(File.Exists(archived));
            }
            finally
            {
                // The served patch and the archived file are removed even when an assertion fails,
                // because the shared game and its folders carry over into every other test of the
                // collection.
                Directory.Delete(served, true);
                File.Delete(archived);
            }
        }

        /// <summary>
        /// Runs StartToDownloadAsync as a coroutine and steps frames until it has finished, failing
        /// after 5 simulated seconds.
        /// </summary>
        private static void RunUpdateGate()
        {
            var done = false;
            ContextEntranceUtils.StaticStartCoroutine(Then(UnitySingletonPersistent<DownloadManager>.Instance.StartToDownloadAsync(), () => done = true));
            Assert.True(GameFixture.WaitUntil(() => done, 5));
        }

        /// <summary>
        /// Yielding the inner routine lets the coroutine runner finish it before the callback runs,
        /// so end marks the completion of the whole update gate.
        /// </summary>
        private static IEnumerator Then(IEnumerator routine, System.Action end)
        {
            yield return routine;
            end();
        }
    }
}
