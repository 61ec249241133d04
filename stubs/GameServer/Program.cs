// stand-in for the game's server
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        static PosixSignalRegistration[] _signals;

        /// <summary>--listen host:port (default 127.0.0.1:7000), --signaling host:port (the WebRTC stand-in's, default 127.0.0.1:7001), --maintenance MINUTES (a maintenance that begins then); runs until killed or a line "quit".</summary>
        public static void Main(string[] args)
        {
            string listen = "127.0.0.1:7000", signaling = "127.0.0.1:7001";
            int? maintenance = null;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--listen")
                    listen = args[i + 1];
                else if (args[i] == "--signaling")
                    signaling = args[i + 1];
                else if (args[i] == "--maintenance")
                    maintenance = int.Parse(args[i + 1]);
            }
            (string host, int port) game = HostPort(listen), video = HostPort(signaling);
            Server server = new Server();
            if (maintenance != null)
                server.AddMaintenance(maintenance.Value);
            int port = server.Start(game.host, game.port);
            Console.WriteLine("game server on " + server.Host + ":" + port);
            Console.WriteLine("video chat signaling on " + video.host + ":" + server.StartSignaling(video.host, video.port));
            // Links are reset on the way out.
            _signals = new[] { PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => server.Stop()), PosixSignalRegistration.Create(PosixSignal.SIGINT, c => server.Stop()) };
            string line;
            while ((line = Console.ReadLine()) != "quit")
            {
                if (line == null)
                    Thread.Sleep(Timeout.Infinite);
            }
            server.Stop();
        }

        static (string host, int port) HostPort(string address)
        {
            int colon = address.LastIndexOf(':');
            return (address.Substring(0, colon), int.Parse(address.Substring(colon + 1)));
        }
    }
}
