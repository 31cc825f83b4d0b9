// Stand-in for the game's web server (the AppConfig urls): HttpListener on 127.0.0.1, answering from what it is sent and what it keeps.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace GameServer
{
    /// <summary>
    /// Settings (environment, read by the constructor; the properties can be changed before Start):
    /// GAMESERVER_DATA (folder it keeps in; default &lt;temp&gt;/gameserver-data), GAMESERVER_VERSIONS (accepted
    /// versions, comma separated; default "1.0"), GAMESERVER_DISABLED (userIds answered "Disabled", comma separated),
    /// GAMESERVER_KEY (serverKey; default the serverKey of Resources/ScriptableObject/Config/AppConfig.json).
    /// In its folder: profiles.json (the uploaded profiles, by userId), and, if present, discount.json
    /// ([{item, discount, leftTime "h:m:s", gifts (JSON text)}]) and information.json ([{text, url}]).
    /// </summary>
    public class Server
    {
        const string ProfilesFile = "profiles.json";

        static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        static readonly string[] RobotFields = { "userAlias", "currentAvatar", "currentFighter", "currentMissile", "currentCannon", "level", "vsRating" };

        readonly Dictionary<string, Dictionary<string, string>> profiles = new Dictionary<string, Dictionary<string, string>>();
        HttpListener listener;

        public Server() : this(null)
        {
        }

        public Server(string dataDir)
        {
            DataDir = dataDir ?? Setting("GAMESERVER_DATA") ?? Path.Combine(Path.GetTempPath(), "gameserver-data");
            Versions = SplitList(Setting("GAMESERVER_VERSIONS") ?? "1.0");
            DisabledUserIds = new HashSet<string>(SplitList(Setting("GAMESERVER_DISABLED") ?? string.Empty));
            ServerKey = Setting("GAMESERVER_KEY") ?? ReadServerKey() ?? string.Empty;
            Now = () => DateTime.Now;
        }

        public string DataDir { get; private set; }

        public List<string> Versions { get; private set; }

        public HashSet<string> DisabledUserIds { get; private set; }

        public string ServerKey { get; set; }

        /// <summary>The server's clock (today, seconds left in it, gamestartTime, currentTime).</summary>
        public Func<DateTime> Now { get; set; }

        /// <summary>Where each request is reported (null: nowhere).</summary>
        public TextWriter Log { get; set; }

        public int Port { get; private set; }

        public void Start(int port)
        {
            Directory.CreateDirectory(DataDir);
            LoadProfiles();
            Port = port;
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            HttpListener l = listener;
            Task.Run(() => Listen(l));
        }

        public void Stop()
        {
            if (listener == null)
                return;
            listener.Close();
            listener = null;
        }

        async Task Listen(HttpListener l)
        {
            while (l.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await l.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Handle(context));
            }
        }

        void Handle(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            int status = 200;
            string type = "application/json";
            string body;
            try
            {
                List<KeyValuePair<string, string>> fields = ReadFields(context.Request);
                if (path == "/version")
                    body = Version();
                else if (path == "/server")
                    body = Get(fields, "isCreateProfile") != null ? CheckProfile(fields) : UploadProfile(fields);
                else if (path == "/discount")
                    body = Discount();
                else if (path == "/information")
                    body = Information();
                else if (path == "/leaderboard")
                    body = Leaderboard(fields);
                else if (path == "/getrobot")
                    body = Robot(fields);
                else if (path.StartsWith("/upgrade", StringComparison.Ordinal))
                {
                    type = "text/html";
                    body = "<html><body><h1>Upgrade</h1><p>Install the newest version of the game.</p></body></html>";
                }
                else
                {
                    status = 404;
                    type = "text/plain";
                    body = "Not found";
                }
            }
            catch (Exception e)
            {
                status = 500;
                type = "text/plain";
                body = e.Message;
            }
            if (Log != null)
                Log.WriteLine(context.Request.HttpMethod + " " + path + " -> " + status);
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.ContentType = type + "; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                // The client went away.
            }
        }

        // url_version: plain JSON {TapjoyEnable, today "yyyy-MM-dd", leftSeconds, currentAvailableVersions [..]}.
        string Version()
        {
            DateTime now = Now();
            JsonObject o = new JsonObject();
            o["TapjoyEnable"] = "false";
            o["today"] = now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            o["leftSeconds"] = (int)(now.Date.AddDays(1) - now).TotalSeconds;
            JsonArray versions = new JsonArray();
            foreach (string v in Versions)
                versions.Add(v);
            o["currentAvailableVersions"] = versions;
            return o.ToJsonString(Json);
        }

        // url_server_ios, check (AppId, userId, deviceId, isCreateProfile, Md5): encrypted {gamestartTime, state, ...}.
        string CheckProfile(List<KeyValuePair<string, string>> fields)
        {
            JsonObject o = new JsonObject();
            o["gamestartTime"] = Now().ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            string userId = Get(fields, "userId") ?? string.Empty;
            if (!SignatureOk(fields))
            {
                o["state"] = "SignatureError";
            }
            else if (DisabledUserIds.Contains(userId))
            {
                o["state"] = "Disabled";
            }
            else
            {
                Dictionary<string, string> kept = FindProfile(userId);
                bool creating = string.Equals(Get(fields, "isCreateProfile"), "True", StringComparison.OrdinalIgnoreCase);
                if (creating && kept != null)
                {
                    // A fresh profile on the device while the server holds one for this userId: restore it.
                    o["state"] = "UpdateProfile";
                    foreach (KeyValuePair<string, string> f in kept)
                    {
                        if (f.Key != "AppId" && f.Key != "Md5")
                            o[f.Key] = f.Value;
                    }
                }
                else
                {
                    o["state"] = "CheckSuccess";
                }
            }
            return Utils.PassportEncrypt(o.ToJsonString(Json), ServerKey);
        }

        // url_server_ios, upload (the profile's fields, Md5): keeps every field per userId; encrypted {state}.
        string UploadProfile(List<KeyValuePair<string, string>> fields)
        {
            JsonObject o = new JsonObject();
            string userId = Get(fields, "userId");
            if (!SignatureOk(fields) || string.IsNullOrEmpty(userId))
            {
                o["state"] = "SignatureError";
            }
            else
            {
                Dictionary<string, string> profile = new Dictionary<string, string>();
                foreach (KeyValuePair<string, string> f in fields)
                    profile[f.Key] = f.Value;
                lock (profiles)
                {
                    profiles[userId] = profile;
                    SaveProfiles();
                }
                o["state"] = "UploadSuccess";
            }
            return Utils.PassportEncrypt(o.ToJsonString(Json), ServerKey);
        }

        // url_discount_ios: encrypted {currentTime, data [..discount.json]}.
        string Discount()
        {
            JsonObject o = new JsonObject();
            o["currentTime"] = Now().ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            o["data"] = ReadList("discount.json");
            return Utils.PassportEncrypt(o.ToJsonString(Json), ServerKey);
        }

        // url_information: plain [{text, url}] from information.json.
        string Information()
        {
            return ReadList("information.json").ToJsonString(Json);
        }

        // url_leaderboard (sortField, sortValue): plain {list [{userId, userAlias, deviceName, <sortField>}], friends [], rank (1-based)}.
        string Leaderboard(List<KeyValuePair<string, string>> fields)
        {
            string sortField = Get(fields, "sortField") ?? string.Empty;
            double sortValue = ParseNumber(Get(fields, "sortValue"));
            List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
            lock (profiles)
            {
                foreach (Dictionary<string, string> p in profiles.Values)
                {
                    if (p.ContainsKey(sortField) && p.ContainsKey("userAlias"))
                        rows.Add(p);
                }
            }
            rows = rows.OrderByDescending(p => ParseNumber(p[sortField])).ToList();
            JsonArray list = new JsonArray();
            int rank = 1;
            foreach (Dictionary<string, string> p in rows)
            {
                JsonObject item = new JsonObject();
                item["userId"] = p.ContainsKey("userId") ? p["userId"] : string.Empty;
                item["userAlias"] = p["userAlias"];
                item["deviceName"] = p.ContainsKey("deviceName") ? p["deviceName"] : string.Empty;
                item[sortField] = p[sortField];
                list.Add(item);
                if (ParseNumber(p[sortField]) > sortValue)
                    rank++;
            }
            JsonObject o = new JsonObject();
            o["list"] = list;
            o["friends"] = new JsonArray();
            o["rank"] = rank;
            return o.ToJsonString(Json);
        }

        // url_getrobot_ios (userId, condition " and userAlias!='..'"..., level): plain {userAlias, currentAvatar,
        // currentFighter, currentMissile, currentCannon, level, vsRating} of the kept profile nearest in level,
        // other than the caller and the aliases named; {state} when there is none.
        string Robot(List<KeyValuePair<string, string>> fields)
        {
            string userId = Get(fields, "userId") ?? string.Empty;
            int level;
            int.TryParse(Get(fields, "level"), out level);
            HashSet<string> taken = new HashSet<string>();
            foreach (Match m in Regex.Matches(Get(fields, "condition") ?? string.Empty, @"userAlias\s*!=\s*'((?:[^']|'')*)'"))
                taken.Add(m.Groups[1].Value.Replace("''", "'"));

            Dictionary<string, string> best = null;
            int bestDistance = int.MaxValue;
            lock (profiles)
            {
                foreach (KeyValuePair<string, Dictionary<string, string>> p in profiles.OrderBy(p => p.Key, StringComparer.Ordinal))
                {
                    int robotLevel, vsRating;
                    if (p.Key == userId || RobotFields.Any(f => !p.Value.ContainsKey(f)) || taken.Contains(p.Value["userAlias"]))
                        continue;
                    if (!int.TryParse(p.Value["level"], out robotLevel) || !int.TryParse(p.Value["vsRating"], out vsRating))
                        continue;
                    int distance = Math.Abs(robotLevel - level);
                    if (distance < bestDistance)
                    {
                        best = p.Value;
                        bestDistance = distance;
                    }
                }
            }
            JsonObject o = new JsonObject();
            if (best == null)
            {
                o["state"] = "NoRobot";
            }
            else
            {
                foreach (string f in RobotFields)
                    o[f] = best[f];
            }
            return o.ToJsonString(Json);
        }

        // Md5 as the game computes it: every field's value in the order sent (but Md5's), then the serverKey.
        bool SignatureOk(List<KeyValuePair<string, string>> fields)
        {
            string md5 = Get(fields, "Md5");
            if (md5 == null)
                return false;
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> f in fields)
            {
                if (f.Key != "Md5")
                    sb.Append(f.Value);
            }
            sb.Append(ServerKey);
            return string.Equals(Utils.Md5Sum(sb.ToString()), md5, StringComparison.OrdinalIgnoreCase);
        }

        Dictionary<string, string> FindProfile(string userId)
        {
            lock (profiles)
            {
                Dictionary<string, string> p;
                return profiles.TryGetValue(userId, out p) ? new Dictionary<string, string>(p) : null;
            }
        }

        void LoadProfiles()
        {
            lock (profiles)
            {
                profiles.Clear();
                string file = Path.Combine(DataDir, ProfilesFile);
                if (!File.Exists(file))
                    return;
                Dictionary<string, Dictionary<string, string>> read = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(file));
                if (read != null)
                {
                    foreach (KeyValuePair<string, Dictionary<string, string>> p in read)
                        profiles[p.Key] = p.Value;
                }
            }
        }

        void SaveProfiles()
        {
            string file = Path.Combine(DataDir, ProfilesFile);
            File.WriteAllText(file + ".tmp", JsonSerializer.Serialize(profiles, new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
            File.Move(file + ".tmp", file, true);
        }

        JsonArray ReadList(string name)
        {
            string file = Path.Combine(DataDir, name);
            if (File.Exists(file))
            {
                JsonArray list = JsonNode.Parse(File.ReadAllText(file)) as JsonArray;
                if (list != null)
                    return list;
            }
            return new JsonArray();
        }

        static List<KeyValuePair<string, string>> ReadFields(HttpListenerRequest request)
        {
            string raw;
            if (request.HttpMethod == "POST")
            {
                using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    raw = reader.ReadToEnd();
            }
            else
            {
                raw = request.Url.Query.TrimStart('?');
            }
            List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
            foreach (string pair in raw.Split('&'))
            {
                if (pair.Length == 0)
                    continue;
                int eq = pair.IndexOf('=');
                string key = eq < 0 ? pair : pair.Substring(0, eq);
                string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
                fields.Add(new KeyValuePair<string, string>(Unescape(key), Unescape(value)));
            }
            return fields;
        }

        static string Unescape(string s)
        {
            return Uri.UnescapeDataString(s.Replace('+', ' '));
        }

        static string Get(List<KeyValuePair<string, string>> fields, string key)
        {
            foreach (KeyValuePair<string, string> f in fields)
            {
                if (f.Key == key)
                    return f.Value;
            }
            return null;
        }

        static double ParseNumber(string s)
        {
            double d;
            if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) || double.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, out d))
                return d;
            return 0;
        }

        static string Setting(string name)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? null : value;
        }

        static List<string> SplitList(string s)
        {
            return s.Split(',').Select(v => v.Trim()).Where(v => v.Length > 0).ToList();
        }

        // The serverKey of the game's AppConfig asset: GAME_RESOURCES, else the nearest Resources/ folder holding it
        // walking up from the current folder and from the program's folder.
        static string ReadServerKey()
        {
            const string asset = "ScriptableObject/Config/AppConfig.json";
            List<string> candidates = new List<string>();
            string resources = Setting("GAME_RESOURCES");
            if (resources != null)
                candidates.Add(Path.Combine(resources, asset));
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                    candidates.Add(Path.Combine(dir.FullName, "Resources", asset));
            }
            foreach (string file in candidates)
            {
                if (!File.Exists(file))
                    continue;
                JsonNode root = JsonNode.Parse(File.ReadAllText(file));
                JsonNode holder = root["fields"] ?? root;
                JsonNode key = holder["serverKey"];
                return key == null ? null : key.GetValue<string>();
            }
            return null;
        }
    }
}
