// Stand-in for the game server and its patch CDN: the console program. Usage:
//   dotnet run --project stubs/GameServer [PORT] [--data PATH]
// The port comes from the first argument, else STANDIN_PORT, else 18080; the data folder from
// --data, else the first folder up from the program that has data/Script.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 0;
            string data = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
                else if (port == 0 && int.TryParse(args[i], out int p)) port = p;
            }
            if (port == 0 && !int.TryParse(Environment.GetEnvironmentVariable("STANDIN_PORT"), out port)) port = 18080;
            if (port <= 0 || port > 65535)
            {
                Console.Error.WriteLine("GameServer: bad port " + port);
                return 2;
            }
            data = data ?? StandInGameServer.FindDataDir();
            if (data == null)
            {
                Console.Error.WriteLine("GameServer: no data folder (give --data PATH, a folder with Script/)");
                return 2;
            }

            StandInGameServer server = new StandInGameServer();
            try
            {
                server.Start(port, data);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("GameServer: cannot start: " + e.Message);
                return 1;
            }

            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
            Console.WriteLine("GameServer: ready on " + server.BaseUrl + " (gateway /gateway.php, check /check.php, cdn " + server.CdnUrl + "/" + server.Gateway.CdnVersion() + "/, data " + server.DataDir + ")");
            stop.WaitOne();
            server.Stop();
            return 0;
        }
    }
}
