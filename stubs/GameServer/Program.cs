// Stand-in for the game's servers, run on its own (dotnet run --project stubs/GameServer), so that several clients
// started with --no-server play on one server. It serves until a line "quit" is read or the process is ended.
using System;
using System.IO;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string root = Directory.GetCurrentDirectory();
            while (root != null && !Directory.Exists(Path.Combine(root, "Assets", "StreamingAssets")))
            {
                root = Path.GetDirectoryName(root);
            }
            StandInServer server = new StandInServer(ServerSettings.FromEnvironment(root ?? Directory.GetCurrentDirectory()));
            server.Start();
            Console.WriteLine("GameServer: listening on " + server.Settings.HttpUrl + " and tcp " + server.Settings.Host + ":" + server.Settings.TcpPort);
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
            }
            if (line == null)
            {
                // no more input (run in the background): serve until the process is ended
                System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
            server.Stop();
            return 0;
        }
    }
}
