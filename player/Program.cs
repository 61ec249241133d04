// The start: loads the Intro scene and runs the frame loop in real time, taking typed lines as the user's input.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityHost;

namespace Player
{
    public static class Program
    {
        /// <summary>--server host:port (account server, default 127.0.0.1:7000), --signaling host:port (video chat, default 127.0.0.1:7001), --data DIR (PlayerPrefs folder, default ./player-data),
        /// --offline (starts at the offline table's seat-count choice, no server), --ai-mode (SceneLoader.AI_MODE: the user's seat plays itself).
        /// Typed lines: click PATH, type PATH TEXT, screen, quit.</summary>
        public static void Main(string[] args)
        {
            var settings = new Settings { AiMode = Array.IndexOf(args, "--ai-mode") >= 0 };
            bool offline = Array.IndexOf(args, "--offline") >= 0;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--server") settings.Server = args[++i];
                else if (args[i] == "--data") settings.Data = args[++i];
                else if (args[i] == "--signaling") settings.Signaling = args[++i];
            }
            var lines = new ConcurrentQueue<string>();
            new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Enqueue(l); lines.Enqueue("quit"); }) { IsBackground = true }.Start();

            Console.WriteLine("typed lines: click PATH | type PATH TEXT | screen | quit");
            Scenes.Register(settings);
            if (offline) OfflineScenes.Register();
            Host.UseRealTime();
            Host.LoadScene(offline ? OfflineScenes.Start : TypeScene.Intro.ToString());
            while (!Host.QuitRequested)
            {
                while (lines.TryDequeue(out var line))
                    if (!Apply(line.Trim())) return;
                Host.Frame();
            }
        }

        static bool Apply(string line)
        {
            int space = line.IndexOf(' ');
            string verb = space < 0 ? line : line.Substring(0, space), rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            switch (verb)
            {
                case "click":
                    if (!Host.Click(rest)) Console.WriteLine("nothing to click at " + rest);
                    break;
                case "type":
                    int cut = rest.IndexOf(' ');
                    if (cut < 0 || !Host.Type(rest.Substring(0, cut), rest.Substring(cut + 1))) Console.WriteLine("no input field at " + rest);
                    break;
                case "screen":
                    foreach (var l in Host.Screen()) Console.WriteLine(l);
                    Console.WriteLine("--");
                    break;
                case "quit":
                    return false;
                case "":
                    break;
                default:
                    Console.WriteLine("typed lines: click PATH | type PATH TEXT | screen | quit");
                    break;
            }
            return true;
        }
    }
}
