// Stand-in for the game's web server: answers api_general's posts to index.php?action=... on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace GameServer
{
    public sealed class Server : IDisposable
    {
        sealed class User { public int Id; public string Token; public Dictionary<string, object> F = new(); }

        // What a user sent that the server keeps, with a new user's values.
        static readonly Dictionary<string, string> Kept = new()
        {
            ["level"] = "0", ["points"] = "0", ["coins"] = "0", ["hospital_id"] = "0", ["push_status"] = "1",
            ["power_up_bigger_blast"] = "0", ["power_up_freeze_time"] = "0", ["power_up_multiplier"] = "0",
            ["boost_bigger_blast"] = "0", ["boost_freeze_time"] = "0", ["boost_bomb"] = "0",
            ["boost_multiplier"] = "0", ["boost_illegal_swipe"] = "0",
            ["power_up_name"] = "", ["power_up_time"] = "0000-00-00 00:00:00",
        };
        static readonly JsonSerializerOptions Json = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        readonly HttpListener listener = new();
        readonly List<User> users = new();
        readonly List<Dictionary<string, string>> hospitals;
        readonly List<string> received = new();

        public string BaseUrl { get; }
        /// <summary>What was posted, in order: each "action?form" as sent.</summary>
        public IReadOnlyList<string> Received { get { lock (users) return received.ToArray(); } }
        /// <summary>The update notice that update_popup answers (null: none); from GAME_SERVER_UPDATE.</summary>
        public string UpdateText { get; set; } = Environment.GetEnvironmentVariable("GAME_SERVER_UPDATE");
        /// <summary>Whether that update is forced; from GAME_SERVER_UPDATE_FORCED=1.</summary>
        public bool UpdateForced { get; set; } = Environment.GetEnvironmentVariable("GAME_SERVER_UPDATE_FORCED") == "1";

        Server(int port)
        {
            BaseUrl = $"http://127.0.0.1:{port}/";
            string file = Path.Combine(Path.GetDirectoryName(typeof(Server).Assembly.Location), "hospitals.json");
            hospitals = JsonSerializer.Deserialize<List<Dictionary<string, string>>>(File.ReadAllText(file),
                new JsonSerializerOptions { ReadCommentHandling = JsonCommentHandling.Skip });
        }

        /// <summary>Starts answering on 127.0.0.1:port (0: a free port).</summary>
        public static Server Start(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            var s = new Server(port);
            s.listener.Prefixes.Add(s.BaseUrl);
            s.listener.Start();
            s.Loop();
            return s;
        }

        public void Stop() => listener.Close();
        public void Dispose() => Stop();

        async void Loop()
        {
            while (true)
            {
                HttpListenerContext c;
                try { c = await listener.GetContextAsync(); } catch { return; }
                _ = Task.Run(() => Answer(c));
            }
        }

        void Answer(HttpListenerContext c)
        {
            try
            {
                string body = new StreamReader(c.Request.InputStream).ReadToEnd();
                var form = HttpUtility.ParseQueryString(body);
                string action = c.Request.QueryString["action"] ?? "";
                lock (users) received.Add(action + "?" + body);
                object reply = c.Request.Url.AbsolutePath.EndsWith("index.php") ? Handle(action, form) : null;
                c.Response.StatusCode = reply == null ? 404 : 200;
                c.Response.ContentType = "application/json";
                byte[] bytes = JsonSerializer.SerializeToUtf8Bytes(reply ?? Error("1", "Not found"), Json);
                c.Response.ContentLength64 = bytes.Length;
                c.Response.OutputStream.Write(bytes);
                c.Response.Close();
            }
            catch (Exception e) { Console.Error.WriteLine("GameServer: " + e.Message); c.Response.Abort(); }
        }

        static object Error(string flag, string message) => new Dictionary<string, string> { ["error"] = message, ["flag"] = flag };
        static object Done(string message) => new Dictionary<string, string> { ["success"] = "1", ["message"] = message };
        static int N(object s) => int.TryParse(s as string, out int n) ? n : 0;

        static void Put(User u, NameValueCollection form)
        {
            foreach (string k in Kept.Keys)
                if (form[k] != null) u.F[k] = form[k];
        }

        object Handle(string action, NameValueCollection form)
        {
            lock (users)
            {
                switch (action)
                {
                    case "fetch_hospitals": return new { data = hospitals };
                    case "update_popup":
                        return new { popup = UpdateText == null ? new object[0]
                            : new object[] { new { text = UpdateText, is_forced = UpdateForced ? "1" : "0" } } };
                    case "fb_login": return Login("fb_id", form);
                    case "device_token_login": return Login("device_token", form);
                }
                string token = form["access_token"];
                User u = users.Find(x => x.Token != null && x.Token == token);
                if (u == null) return Error("0", "Invalid access token");
                switch (action)
                {
                    case "logout": u.Token = null; return Done("Logged out");
                    case "leaderboard": return new { leader_board = new { users = UserBoard(), hospitals = HospitalBoard() } };
                    case "update_points": // points are the level's score, added to the total
                        u.F["points"] = (N(u.F["points"]) + N(form["points"])).ToString();
                        form.Remove("points");
                        break;
                    case "update_power_up":
                        form["power_up_name"] = form["power_name"];
                        form["power_up_time"] = form["power_time"];
                        break;
                    case "change_push_status": form["push_status"] = form["flag"]; break;
                    case "update_coins": case "update_powers": case "change_hospital": break;
                    default: return Error("1", "Unknown action");
                }
                Put(u, form);
                return Done("Updated");
            }
        }

        // A new key registers a user with what was sent; a known one signs in again (level and points: the larger).
        object Login(string key, NameValueCollection form)
        {
            string id = form[key];
            if (string.IsNullOrEmpty(id)) return Error("1", key + " missing");
            User u = users.Find(x => x.F.GetValueOrDefault(key) as string == id);
            bool isNew = u == null;
            if (isNew)
            {
                u = new User { Id = users.Count + 1 };
                foreach (var kv in Kept) u.F[kv.Key] = kv.Value;
                u.F[key] = id;
                u.F["user_name"] = string.IsNullOrEmpty(form["fb_name"]) ? "Guest " + u.Id : form["fb_name"];
                Put(u, form);
                users.Add(u);
            }
            else
            {
                foreach (string k in new[] { "level", "points" })
                    u.F[k] = Math.Max(N(u.F[k]), N(form[k])).ToString();
                if (N(form["hospital_id"]) != 0) u.F["hospital_id"] = form["hospital_id"];
            }
            u.Token = Guid.NewGuid().ToString("N");
            return new
            {
                data = new Dictionary<string, object>(u.F)
                {
                    ["user_id"] = u.Id.ToString(), ["access_token"] = u.Token, ["high_score"] = u.F["points"],
                    ["new_reg"] = isNew ? "1" : "0", ["popup"] = new object[0],
                }
            };
        }

        object UserBoard() => users.OrderByDescending(x => N(x.F["points"])).Take(10)
            .Select(x => new { user_id = x.Id.ToString(), user_name = x.F["user_name"], points = x.F["points"] });

        object HospitalBoard() => users.GroupBy(x => x.F["hospital_id"] as string)
            .Select(g => (h: hospitals.Find(h => h["hospital_id"] == g.Key), points: g.Sum(x => N(x.F["points"]))))
            .Where(t => t.h != null).OrderByDescending(t => t.points).Take(10)
            .Select(t => new { hospital_id = t.h["hospital_id"], hospital_name = t.h["hospital_name"], points = t.points.ToString() });
    }

    static class Program
    {
        static void Main(string[] args)
        {
            int i = Array.IndexOf(args, "--port");
            using var server = Server.Start(i >= 0 && i + 1 < args.Length ? int.Parse(args[i + 1]) : 8080);
            Console.WriteLine($"GameServer listening on {server.BaseUrl}");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
