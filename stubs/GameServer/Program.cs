// Stands in for the game server's start: `dotnet run --project stubs/GameServer -- PORT` serves on 127.0.0.1:PORT.
using System;
using System.Threading;

namespace GameServerStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port) || port <= 0 || port > 65535)
            {
                Console.Error.WriteLine("usage: GameServer PORT");
                return 2;
            }
            GameServer server = new GameServer();
            server.Start(port);
            Console.WriteLine("GameServer on 127.0.0.1:" + port + " (Ctrl+C stops)");
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            stop.WaitOne();
            server.Stop();
            return 0;
        }
    }
}
