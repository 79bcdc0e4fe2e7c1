using System;
using System.IO;
using System.Linq;
using com.bribevex.Common;
using SharpCompress.Compressors.LZMA;
using Stubs.Servers;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class J20LogsTests
    {
        private readonly GameFixture _game;

        public J20LogsTests(GameFixture game)
        {
            _game = game;
        }

        [Fact]
        public void EachTypeGoesToItsFileARotatedFileKeepsItsLinesAndTheUploadCarriesThemCompressed()
        {
            // Needs the boot to have finished, so that the log folder and the upload path are set
            // up.
            Assert.True(_game.BootCompleted, GameFixture.Screen());
            // A fresh tag keeps these lines apart from anything written earlier to the shared
            // files.
            var tag = Guid.NewGuid().ToString("N");
            var logFolder = Path.Combine(Application.persistentDataPath, "log");
            LogManager.LogInfo("J20 info ", tag);
            LogManager.LogWarning("J20 warning ", tag);
            LogManager.LogError("J20 error ", tag);
            LogManager.LogException("J20 exception ", tag);
            Assert.Contains("J20 info " + tag, File.ReadAllText(Path.Combine(logFolder, "Log.log")));
            Assert.Contains("J20 warning " + tag, File.ReadAllText(Path.Combine(logFolder, "Warning.log")));
            Assert.Contains("J20 error " + tag, File.ReadAllText(Path.Combine(logFolder, "Error.log")));
            Assert.Contains("J20 exception " + tag, File.ReadAllText(Path.Combine(logFolder, "Exception.log")));

            // A long session's warnings: the next line takes the file past 1 MiB.
            File.AppendAllText(Path.Combine(logFolder, "Warning.log"), new string('w', 1024 * 1024));
            // The line that takes the file past 1 MiB is expected in the rotated Warning_*.log
            // next to the earlier warning; only the line after it starts the new Warning.log.
            LogManager.LogWarning("J20 rotating ", tag);
            Assert.Contains(Directory.GetFiles(logFolder, "Warning_*.log"), f => File.ReadAllText(f).Contains("J20 warning " + tag) && File.ReadAllText(f).Contains("J20 rotating " + tag));
            LogManager.LogWarning("J20 after rotation ", tag);
            Assert.DoesNotContain("J20 warning " + tag, File.ReadAllText(Path.Combine(logFolder, "Warning.log")));

            // Uploads made before this count are skipped, so only this test's upload is searched.
            int before = LogUploadServer.Uploads.Count;
            Singleton<CommonManager>.Instance.HttpManager.UploadLogFiles();
            string uploaded = null;
            // Allows up to 120 seconds of simulated time for an upload carrying the latest line;
            // the rotated file's warning and the error line must arrive in the same upload.
            Assert.True(GameFixture.WaitUntil(() => (uploaded = LogUploadServer.Uploads.Skip(before).Select(u => Decompress(u.Data))
                .FirstOrDefault(text => text.Contains("J20 after rotation " + tag))) != null, 120));
            Assert.Contains("J20 warning " + tag, uploaded);
            Assert.Contains("J20 error " + tag, uploaded);
        }

        [Fact]
        public void ALogFileThatCannotBeWrittenReportsItsErrorOnceInsteadOfRecursing()
        {
            var exceptionLog = Path.Combine(Application.persistentDataPath, "log", "Exception.log");
            var kept = File.Exists(exceptionLog) ? File.ReadAllText(exceptionLog) : string.Empty;
            Directory.CreateDirectory(Path.GetDirectoryName(exceptionLog));
            File.Delete(exceptionLog);
            // On Linux, every write through this link fails with no space left on the device.
            File.CreateSymbolicLink(exceptionLog, "/dev/full");
            var reported = new System.Collections.Generic.List<string>();
            Application.LogCallback collect = (message, stackTrace, type) => reported.Add(message);
            Application.logMessageReceived += collect;
            try
            {
                LogManager.LogException("J20 storage full");
            }
            finally
            {
                Application.logMessageReceived -= collect;
                File.Delete(exceptionLog);
                // Replaces the link with a plain file holding the earlier contents, so the file
                // can be written again.
                File.WriteAllText(exceptionLog, kept);
            }
            // Exactly two messages are expected: the write failure, then the message itself, with
            // no further error from logging the failure.
            Assert.Equal(2, reported.Count);
            Assert.Contains("No space left", reported[0]);
            Assert.Contains("J20 storage full", reported[1]);
            // Once the file is back, logging to it works again.
            LogManager.LogException("J20 storage back");
            Assert.Contains("J20 storage back", File.ReadAllText(exceptionLog));
        }

        private static string Decompress(byte[] data)
        {
            // Five bytes of LZMA properties, then an eight-byte uncompressed size read as a
            // little-endian long, then the compressed stream starting at offset 13.
            var properties = data.Take(5).ToArray();
            long size = BitConverter.ToInt64(data, 5);
            using (var lzma = new LzmaStream(properties, new MemoryStream(data, 13, data.Length - 13), data.Length - 13, size))
            using (var reader = new StreamReader(lzma))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
