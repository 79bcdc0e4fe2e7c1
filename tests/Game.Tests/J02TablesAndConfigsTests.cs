/*
 * Tests the game's table and config loading. The first test reads what the shared fixture's boot
 * loaded: a row count for every table name the loader knows except five, some text and item
 * lookups, and the ConfigManager fields, found by reflection, that carry an attribute named
 * ConfigAttribute. The second starts a separate UnityPlayer process on its own data folder while
 * the test holds the update table pack open exclusively. It drives that process through its
 * standard input until the main screen appears, then checks the output for the read-failure log
 * line and the main screen.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using com.bribevex;
using com.bribevex.Common;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class J02TablesAndConfigsTests
    {
        private readonly GameFixture _game;

        public J02TablesAndConfigsTests(GameFixture game)
        {
            _game = game;
        }

        [Fact]
        public void TheBootFillsEveryShippedTableAndConfigAndTheLookupsAnswerFromThem()
        {
            Assert.True(_game.BootCompleted, GameFixture.Screen());
            var data = ManagerMediator.DataManager;
            // These five names are in AllTableNames but are treated as not shipped, so they are
            // left out of the row check.
            var notShipped = new[] { "chat_emoji", "effect", "model", "model_audio", "chiji" };
            foreach (var name in TableLoader.AllTableNames.Except(notShipped))
            {
                Assert.True(data.GetTableRowCount(TableLoader.s_TableDefines[name]) > 0, name);
            }
            Assert.Equal("金币", data.GetTableData<TableTemplateItem>(1).Name);
            Assert.Equal("金币不足", ManagerMediator.TextDict.GetString(TextDictType.GoldNoEnough));
            Assert.Equal("第3关", ManagerMediator.TextDict.GetString(TextDictType.LevelCount, 3));
            Assert.Equal("破障符", 1005.ToContent());

            var configs = ManagerMediator.ConfigManager;
            // Config fields are matched by the attribute's type name, so the test needs no
            // reference to the attribute type; public static and instance fields both count.
            var configFields = typeof(ConfigManager).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .Where(f => f.GetCustomAttributes().Any(a => a.GetType().Name == "ConfigAttribute")).ToList();
            Assert.Equal(10, configFields.Count);
            // Static fields are read with a null target and instance fields from the live
            // ConfigManager; the field's name is the failure message.
            Assert.All(configFields, f => Assert.True(f.GetValue(f.IsStatic ? null : configs) != null, f.Name));
            Assert.Equal("https://upload.idiomgame.example/", configs.ClientConfig.UploadServerBaseURL);
            Assert.Equal(1, configs.ChannelConfig.ChannelID);
            Assert.Equal(5, configs.IdiomConstantsConfig.MaxTimesTurntableEveryDay);
        }

        [Fact]
        public void AnUpdatePackThatCannotBeReadIsLoggedAndTheBootGoesOnFromTheBundledPacks()
        {
            // A fresh player process on its own data folders, with the update table pack present but unreadable.
            var folder = Path.Combine(_game.DataFolder, "j02-player");
            // The pack's path is taken relative to this process's persistentDataPath and rebased
            // under folder/persistent, which is where the child's --data argument puts its
            // persistent data.
            var updatePack = Path.Combine(folder, "persistent", Path.GetRelativePath(Application.persistentDataPath, PathUtils.UpdateTableDataPath));
            Directory.CreateDirectory(Path.GetDirectoryName(updatePack));
            string output;
            try
            {
                // Holding the pack open with FileShare.None leaves it present but unreadable for
                // the child for as long as this block runs.
                using (new FileStream(updatePack, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
                {
                    var player = Process.Start(new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "UnityPlayer.dll") + "\" --data \"" + folder + "\"")
                    {
                        RedirectStandardInput = true,
                        RedirectStandardOutput = true,
                        RedirectStandardError = true,
                    });
                    var received = new StringBuilder();
                    // Both output streams go into one buffer, and the handlers run on pool
                    // threads, so every access takes the builder's lock.
                    DataReceivedEventHandler keep = (sender, e) => { lock (received) received.AppendLine(e.Data); };
                    player.OutputDataReceived += keep;
                    player.ErrorDataReceived += keep;
                    player.BeginOutputReadLine();
                    player.BeginErrorReadLine();
                    var watch = Stopwatch.StartNew();
                    // The child prints the screen only when asked, so the test sends screen every
                    // half second for up to 30 seconds until the IdiomMain entry shows.
                    while (watch.Elapsed.TotalSeconds < 30 && !Received(received).Contains("IdiomMain ("))
                    {
                        player.StandardInput.WriteLine("screen");
                        Thread.Sleep(500);
                    }
                    // quit ends the child's loop, and its exit is awaited for up to 60 seconds.
                    // The WaitForExit call without a timeout then also waits for the redirected
                    // output to be read to its end, so the last lines printed are not lost.
                    player.StandardInput.WriteLine("quit");
                    Assert.True(player.WaitForExit(60000));
                    player.WaitForExit();
                    output = Received(received);
                }
            }
            finally
            {
                // By this point the using block has closed the pack, so the folder can be deleted
                // along with the child's data.
                Directory.Delete(folder, true);
            }

            // The log line is the message prefix followed by the pack's path; slashes are unified
            // on both sides so the check holds with either path separator.
            Assert.Contains("读取表格文件失败" + updatePack.Replace('\\', '/'), output.Replace('\\', '/'));
            Assert.Contains("IdiomMain (", output);
        }

        /// <summary>
        /// Reads the buffer under the same lock that the output handlers take.
        /// </summary>
        private static string Received(StringBuilder received)
        {
            lock (received)
            {
                return received.ToString();
            }
        }
    }
}
