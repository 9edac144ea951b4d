// Stand-in for the game's account web service: login and register (server list), the server entry, the announcement, update files and the do.php config files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace GameServer
{
    public class AccountService
    {
        readonly ServerSettings m_Settings;
        readonly ServerState m_State;
        readonly List<HttpListener> m_Listeners = new List<HttpListener>();

        public AccountService(ServerSettings settings, ServerState state)
        {
            m_Settings = settings;
            m_State = state;
        }

        public void Start()
        {
            Listen(m_Settings.HttpPort, true);
            if (m_Settings.ConfigPort != m_Settings.HttpPort)
            {
                // the server's own web for do.php; without it the client gets no server config files
                Listen(m_Settings.ConfigPort, false);
            }
        }

        void Listen(int port, bool required)
        {
            HttpListener l = new HttpListener();
            l.Prefixes.Add("http://" + m_Settings.Host + ":" + port + "/");
            try
            {
                l.Start();
            }
            catch (Exception e)
            {
                if (required)
                {
                    throw;
                }
                Console.Error.WriteLine("GameServer: web on port " + port + " not started: " + e.Message);
                return;
            }
            m_Listeners.Add(l);
            Thread t = new Thread(() => Loop(l));
            t.IsBackground = true;
            t.Start();
        }

        public void Stop()
        {
            foreach (HttpListener l in m_Listeners)
            {
                try { l.Close(); } catch (Exception) { }
            }
            m_Listeners.Clear();
        }

        void Loop(HttpListener l)
        {
            while (l.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = l.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
            }
        }

        void Serve(HttpListenerContext ctx)
        {
            int status = 200;
            byte[] body;
            try
            {
                body = Answer(ctx.Request, ref status);
            }
            catch (Exception e)
            {
                status = 500;
                body = Encoding.UTF8.GetBytes(e.Message);
            }
            try
            {
                ctx.Response.StatusCode = status;
                ctx.Response.ContentLength64 = body.Length;
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.OutputStream.Close();
            }
            catch (Exception)
            {
            }
        }

        static Dictionary<string, string> Form(HttpListenerRequest req)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            string text = req.Url.Query.TrimStart('?');
            if (req.HasEntityBody)
            {
                using (StreamReader r = new StreamReader(req.InputStream, Encoding.UTF8))
                {
                    string posted = r.ReadToEnd();
                    text = text.Length > 0 ? text + "&" + posted : posted;
                }
            }
            foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                form[key] = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            return form;
        }

        static byte[] Text(string s) { return Encoding.UTF8.GetBytes(s); }

        static string Json(string s)
        {
            StringBuilder sb = new StringBuilder("\"");
            foreach (char c in s)
            {
                if (c == '"' || c == '\\') sb.Append('\\');
                sb.Append(c);
            }
            return sb.Append('"').ToString();
        }

        byte[] Answer(HttpListenerRequest req, ref int status)
        {
            string path = req.Url.AbsolutePath;
            Dictionary<string, string> form = Form(req);
            string v;
            if (path == "/login")
            {
                ServerState.Account a = m_State.Login(form.TryGetValue("unm", out v) ? v : null, form.TryGetValue("pwd", out v) ? v : null);
                return Text(a == null ? "{\"r\":\"-1\"}" : ServerList(a));
            }
            if (path == "/reg")
            {
                ServerState.Account a = m_State.Register(form.TryGetValue("username", out v) ? v : null, form.TryGetValue("password", out v) ? v : null);
                return Text(a == null ? "{\"res\":\"0\"}" : "{\"res\":\"1\"}");
            }
            if (path == "/enter")
            {
                ServerState.Account a = m_State.ByName(form.TryGetValue("unm", out v) ? v : null);
                int sid;
                if (a == null || !form.TryGetValue("sid", out v) || !int.TryParse(v, out sid) || sid != m_Settings.ServerId)
                {
                    return Text("-22");
                }
                string token = m_State.NewToken(a);
                return Text("{\"server_ip\":" + Json(m_Settings.Host) + ",\"server_port\":" + m_Settings.TcpPort + ",\"token\":" + Json(token) + ",\"uid\":" + a.uid + "}");
            }
            if (path == "/announcement")
            {
                return Text("[{\"type\":\"公告\",\"anouncement_content\":" + Json("欢迎来到" + m_Settings.ServerName + "，祝您游戏愉快。") + "}]");
            }
            if (path.StartsWith("/update/"))
            {
                return FileUnder(m_Settings.UpdateDir, path.Substring("/update/".Length), ref status);
            }
            if (path == "/do.php")
            {
                string name = form.ContainsKey("get_maps") ? "maps" : form.ContainsKey("get_mons") ? "mons" : form.TryGetValue("name", out v) ? v : null;
                if (name == null)
                {
                    status = 404;
                    return Text("unknown config");
                }
                return FileUnder(m_Settings.ConfigDir, name + ".cxml", ref status);
            }
            status = 404;
            return Text("not found");
        }

        // The login reply: every game server this service knows, keyed by its position.
        string ServerList(ServerState.Account a)
        {
            string url = m_Settings.HttpUrl + "enter?sid=" + m_Settings.ServerId + "&unm=" + WebUtility.UrlEncode(a.name);
            return "{\"0\":{\"sid\":" + m_Settings.ServerId + ",\"url\":" + Json(url) + ",\"srv_name\":" + Json(m_Settings.ServerName) + "}}";
        }

        static byte[] FileUnder(string dir, string relative, ref int status)
        {
            string root = Path.GetFullPath(dir ?? ".");
            string file = Path.GetFullPath(Path.Combine(root, WebUtility.UrlDecode(relative)));
            if (!file.StartsWith(root) || !File.Exists(file))
            {
                status = 404;
                return Text("not found");
            }
            return File.ReadAllBytes(file);
        }
    }
}
