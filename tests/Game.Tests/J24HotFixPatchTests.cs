/*
 * Runs InjectFix.Inject three times against the patch path: with no file, with bytes it loads as a
 * patch, and with bytes it rejects. A log handler records every message that mentions "patch",
 * plus all errors and exceptions, so each run can be checked by the messages it produced. The test
 * also checks that the game keeps running after the rejected patch. Dispose removes the handler
 * and deletes the patch file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using com.bribevex.Common;
using IFix;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J24: InjectFix.Inject, which GameRoot.InitAsync runs first at boot, with no patch file, a patch
    /// and a broken patch in the archive folder at PathUtils.InjectFixCodePath.
    /// </summary>
    [Collection("Game")]
    public class J24HotFixPatchTests : IDisposable
    {
        private readonly List<string> _logs = new List<string>();

        public J24HotFixPatchTests(GameFixture game)
        {
            // Subscribes for the lifetime of this test instance. xUnit calls Dispose after the
            // test, and Dispose removes the handler.
            Application.logMessageReceived += Collect;
        }

        public void Dispose()
        {
            Application.logMessageReceived -= Collect;
            // Deletes the patch, so the later tests in the shared collection do not run with it in
            // place.
            File.Delete(PathUtils.InjectFixCodePath);
        }

        [Fact]
        public void NoPatchDoesNothingAPatchIsLoadedAndABrokenOneIsLoggedWhileTheGameGoesOn()
        {
            Assert.False(File.Exists(PathUtils.InjectFixCodePath));
            Singleton<InjectFix>.Instance.Inject();
            // With no file, Inject logs nothing at all, not even a patch-related info line.
            Assert.Empty(_logs);

            // The archive folder may not exist yet, and it has to exist before WriteAllBytes can
            // write the file.
            Directory.CreateDirectory(Path.GetDirectoryName(PathUtils.InjectFixCodePath));
            File.WriteAllBytes(PathUtils.InjectFixCodePath, Encoding.ASCII.GetBytes("IFIXPTCH\u0001\u0002\u0003"));
            Singleton<InjectFix>.Instance.Inject();
            // A patch that loads produces exactly two matching messages: one for loading and one
            // for applying.
            Assert.Equal(2, _logs.Count);
            Assert.Contains("loading Assembly-CSharp.patch ...", _logs[0]);
            Assert.Contains("patch Assembly-CSharp.patch, using ", _logs[1]);

            _logs.Clear();
            File.WriteAllBytes(PathUtils.InjectFixCodePath, Encoding.ASCII.GetBytes("not a patch"));
            Singleton<InjectFix>.Instance.Inject();
            Assert.Equal(2, _logs.Count);
            Assert.Contains("loading Assembly-CSharp.patch ...", _logs[0]);
            // The InvalidDataException is logged, not thrown out of Inject, so the test carries on
            // and the screen still shows IdiomMain.
            Assert.Contains("InvalidDataException: not a patch", _logs[1]);
            GameFixture.Do("wait 0.5");
            Assert.Contains("IdiomMain (IdiomMain(Clone))", GameFixture.Screen());
        }

        private void Collect(string condition, string stackTrace, LogType type)
        {
            // Matches "patch" ignoring case, and it also keeps every error and exception whatever
            // the text. Each entry is prefixed with its LogType.
            if (condition.Contains("patch", StringComparison.OrdinalIgnoreCase) || type == LogType.Error || type == LogType.Exception)
            {
                _logs.Add(type + ": " + condition);
            }
        }
    }
}
