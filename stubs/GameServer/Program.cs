// Stand-in for the game's server: starts the listener on 127.0.0.1 (--port, --data, --res).
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = Server.DefaultPort;
            string data = null, res = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--data") data = args[i + 1];
                else if (args[i] == "--res") res = args[i + 1];
            }
            Server server = Server.Start(port, data, res);
            Console.WriteLine("GameServer listening on " + server.Url + " (data: " + server.Store.Folder + ")");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
