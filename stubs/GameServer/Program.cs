// Stand-in for the game's web server: its start (dotnet run --project stubs/GameServer -- [port], default 18080).
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 18080;
            if (args.Length > 0 && !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: GameServer [port]");
                return 2;
            }
            Server server = new Server();
            server.Log = Console.Out;
            server.Start(port);
            Console.WriteLine("GameServer listening on http://127.0.0.1:" + port + "/ (data: " + server.DataDir + ", versions: " + string.Join(",", server.Versions) + ")");
            if (server.ServerKey.Length == 0)
                Console.WriteLine("GameServer: no serverKey found (AppConfig asset or GAMESERVER_KEY)");

            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => stop.Set();
            stop.WaitOne();
            server.Stop();
            return 0;
        }
    }
}
