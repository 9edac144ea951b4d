// Stand-in for the game's servers: the addresses, ports and keys they run with (from the environment or the host's arguments).
using System;
using System.IO;

namespace GameServer
{
    public class ServerSettings
    {
        // loopback only
        public string Host = "127.0.0.1";
        // account web service: login, register, server entry, announcement, update files
        public int HttpPort = 18480;
        // the server's own web (do.php config files); the client asks it at http://<server_ip>/do.php, i.e. port 80
        public int ConfigPort = 80;
        // TCP game server
        public int TcpPort = 18481;
        // stream cipher the client is set up with (SystemManager.Securitytype / Securitykey); 0 = none
        public int SecurityType = 1;
        public string SecurityKey = "standin-key";
        // the one game server in the list
        public int ServerId = 1;
        public string ServerName = "Loopback";
        // the map a new character starts on and where (centimetres: 100 to a map grid)
        public uint StartMap = 1;
        public uint StartX = 3200;
        public uint StartY = 3200;
        // the level a new character starts at
        public uint StartLevel = 1;
        // bag slots a character has
        public int BagSize = 60;
        // the account the server starts with
        public string Account = "test";
        public string Password = "test";
        // folders the web service serves: the update files and the server config files
        public string UpdateDir;
        public string ConfigDir;
        // where the client (APK) is downloaded from; when set, the update step hands it to the platform instead of updating
        public string ApkUrl;

        public string HttpUrl { get { return "http://" + Host + ":" + HttpPort + "/"; } }

        // Defaults under the project's Assets folder, overridden by GAME_* environment variables.
        public static ServerSettings FromEnvironment(string rootPath)
        {
            ServerSettings s = new ServerSettings();
            s.UpdateDir = Path.Combine(rootPath, "Assets", "Update");
            s.ConfigDir = Path.Combine(rootPath, "Assets", "StreamingAssets", "config");
            s.HttpPort = Int("GAME_HTTP_PORT", s.HttpPort);
            s.ConfigPort = Int("GAME_CONFIG_PORT", s.ConfigPort);
            s.TcpPort = Int("GAME_TCP_PORT", s.TcpPort);
            s.SecurityType = Int("GAME_SECURITY_TYPE", s.SecurityType);
            s.SecurityKey = Str("GAME_SECURITY_KEY", s.SecurityKey);
            s.Account = Str("GAME_ACCOUNT", s.Account);
            s.Password = Str("GAME_PASSWORD", s.Password);
            s.UpdateDir = Str("GAME_UPDATE_DIR", s.UpdateDir);
            s.ConfigDir = Str("GAME_CONFIG_DIR", s.ConfigDir);
            s.ApkUrl = Str("GAME_APK_URL", s.ApkUrl);
            s.StartLevel = (uint)Int("GAME_START_LEVEL", (int)s.StartLevel);
            return s;
        }

        static int Int(string name, int def)
        {
            int v;
            return int.TryParse(Environment.GetEnvironmentVariable(name), out v) ? v : def;
        }

        static string Str(string name, string def)
        {
            string v = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(v) ? def : v;
        }
    }
}
