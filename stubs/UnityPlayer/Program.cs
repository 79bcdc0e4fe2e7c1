// The host's part of the Unity player: a console program that sets the engine stand-in up from its
// settings file, starts the stand-in servers, creates the first scene's root (the Shell, or the
// red-packet sample with the argument `example`), runs the player loop in real time and takes the
// typed input from standard input, one command a line, while the loop runs. `--data DIR` keeps the
// data folders (persistent, cache, streaming, data) under DIR instead of the settings file's.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using UnityStandIn;

namespace UnityPlayer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            var data = Array.IndexOf(args, "--data");
            if (data >= 0 && data + 1 < args.Length)
            {
                var folder = args[data + 1];
                Engine.Setup(persistentDataPath: Path.Combine(folder, "persistent"), temporaryCachePath: Path.Combine(folder, "cache"),
                    streamingAssetsPath: Path.Combine(folder, "streaming"), dataPath: Path.Combine(folder, "data"));
            }
            else
            {
                Engine.Setup();
            }
            Host.RealTime = true;
            Host.StartServers();
            try
            {
                if (args.Contains("example"))
                {
                    Host.CreateExampleScene();
                }
                else
                {
                    Host.CreateShellScene();
                }

                var lines = new BlockingCollection<string>();
                var reader = new Thread(() =>
                {
                    string line;
                    while ((line = Console.ReadLine()) != null)
                    {
                        lines.Add(line);
                    }
                    lines.Add("quit");
                })
                { IsBackground = true };
                reader.Start();

                Engine.Run(() =>
                {
                    string line;
                    while (!Engine.QuitRequested && lines.TryTake(out line))
                    {
                        var output = Host.Execute(line);
                        if (output.Length > 0)
                        {
                            Console.WriteLine(output);
                        }
                    }
                });
            }
            finally
            {
                Host.StopServers();
            }
            return 0;
        }
    }
}
