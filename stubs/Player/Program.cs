// Stands in for the Unity player: the program's start (paths, the server stand-in, the first scene,
// frames) and the typed commands that play it.
using System;
using System.IO;
using System.Net.Sockets;
using System.Xml.Linq;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        const float MaxBusySeconds = 60f;

        public static int Main(string[] args)
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            string data = null, resServer = null;
            for (int i = 0; i + 1 < args.Length; i++)
                if (args[i] == "--data") data = args[++i];
                else if (args[i] == "--res-server") resServer = args[++i];
                else if (args[i] == "--sdk") Scenes.Sdk = args[++i];
            data = Path.GetFullPath(data ?? Path.Combine(Path.GetTempPath(), "player-" + Guid.NewGuid().ToString("N")));
            Directory.CreateDirectory(data);

            string res = FindResControl();
            if (res == null)
            {
                Console.WriteLine("ResControl folder not found above " + Directory.GetCurrentDirectory());
                return 1;
            }
            // A desktop player installed in the data folder: its local resource folder (dataPath +
            // "/../ResControl/") starts empty and is filled by the content update from the resource
            // server, which the setting points at this machine (by default the server stand-in, which
            // serves the repository's ResControl folder).
            Engine.SetPaths(Path.Combine(data, "Game_Data"), data);
            string server = StartServer(res, data);
            torredex.TorredexAPI.Service = server;
            Hosts.Map(ResourceHost, resServer ?? server);

            Scenes.Register();
            Engine.LoadScene("GameStart");
            Settle(0f);
            Console.WriteLine("ready (data: " + data + ")");

            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                Console.WriteLine("> " + line);
                float wait;
                if (!Commands.Run(line, out wait)) break;
                if (Engine.QuitRequested) break;
                Settle(wait);
                Console.Out.Flush();
            }
            if (Engine.QuitRequested) Console.WriteLine("the game quit");
            Console.Out.Flush();
            return 0;
        }

        // After a command: at least one simulated second (or the asked wait), then frames until no
        // request is in flight and no scene is loading.
        static void Settle(float seconds)
        {
            Engine.RunSeconds(Math.Max(1f, seconds));
            if (!Engine.RunUntilIdle(MaxBusySeconds) && !Engine.QuitRequested)
                Console.WriteLine("still busy after " + MaxBusySeconds + " s");
        }

        static string FindResControl()
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    string candidate = Path.Combine(dir.FullName, "ResControl");
                    if (File.Exists(Path.Combine(candidate, "Res", "Xml", "ServerList.xml"))) return candidate;
                }
            return null;
        }

        // The resource server that GameStart.InitResManager names.
        const string ResourceHost = "http://resource.example:8080/";

        // The server that ServerList.xml names; started in-process when nothing answers there.
        static string StartServer(string res, string data)
        {
            XElement server = XDocument.Load(Path.Combine(res, "Res", "Xml", "ServerList.xml")).Root.Element("Server");
            Uri uri = new Uri(server.Attribute("IP").Value);
            if (!Answers(uri.Host, uri.Port)) GameServer.Server.Start(uri.Port, Path.Combine(data, "server"), res);
            return "http://" + uri.Host + ":" + uri.Port + "/";
        }

        static bool Answers(string host, int port)
        {
            try
            {
                using (TcpClient client = new TcpClient())
                    return client.ConnectAsync(host, port).Wait(500) && client.Connected;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
