// Stand-in for the engine's player for this game: the console program. Runs frames in real time
// (30 a second) from TitleScene, or the scene named by `--scene NAME`, and reads one command a line
// from standard input: show, click NAME, type NAME TEXT, touch down|up, back, wait SECONDS, quit.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        const double FrameSeconds = 1.0 / 30.0;

        public static int Main(string[] args)
        {
            string scene = StandInPlayer.FirstScene;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--scene" && i + 1 < args.Length) scene = args[++i];
                else
                {
                    Console.Error.WriteLine("usage: Player [--scene NAME]");
                    return 2;
                }
            }

            // Commands are read on their own thread and run between frames; the end of input is
            // the same as quit.
            BlockingCollection<string> commands = new BlockingCollection<string>();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) commands.Add(line);
                commands.Add("quit");
            });
            reader.IsBackground = true;
            reader.Start();

            StandInPlayer player = new StandInPlayer();
            player.Open(scene);

            Stopwatch clock = Stopwatch.StartNew();
            double last = 0.0;
            // Real-time frames until the given clock time.
            Action<double> runUntil = end =>
            {
                while (!StandInHost.QuitRequested)
                {
                    double now = clock.Elapsed.TotalSeconds;
                    if (end >= 0.0 && now >= end) break;
                    double wait = last + FrameSeconds - now;
                    if (wait > 0.0)
                    {
                        Thread.Sleep(TimeSpan.FromSeconds(wait));
                        now = clock.Elapsed.TotalSeconds;
                    }
                    player.Frame((float)(now - last));
                    last = now;
                    if (end < 0.0) break;
                }
            };

            while (!StandInHost.QuitRequested)
            {
                string line;
                if (commands.TryTake(out line))
                {
                    Console.WriteLine("> " + line);
                    string answer = player.Execute(line, seconds => runUntil(clock.Elapsed.TotalSeconds + seconds));
                    if (answer.Length > 0) Console.WriteLine(answer);
                    Console.Out.Flush();
                    continue;
                }
                runUntil(-1.0);
            }
            return 0;
        }
    }
}
