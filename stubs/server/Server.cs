// Stand-in for the product's HTTP server. It answers the requests EvlaZo sends to
// SERVER_URL (src/resource/server.properties) from the content of a data folder: statistics
// reports are recorded, key-map schemes, smart-key material, the connection-guide pack and the
// app-centre, news and feedback pages are served from the folder, private schemes are renamed and deleted
// there, and the sign-in/VIP service is a plain stand-in that always answers "not VIP".
//
//   mono Server.exe DATA_FOLDER [SERVER_URL]      (SERVER_URL defaults to server.properties beside the program)
//
// Data folder:
//   statistics.log                                  one JSON line per statistics report received (written here)
//   schemes/<package>/<id>.properties               official key-map schemes (the key-map text itself)
//   private/<account>/<package>/<id>.properties     the account's private schemes
//   smartkeys/<package>/skeys, <package>/<image>    smart-key script and its images
//   guide/<china|international>/<cn|en>/NAME.zip    connection-guide pack (the zip holds folder NAME/)
//   pages/<name>.html                               page of /web/CenterIndex/<name> (index = app centre, message = news, feedback)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EvlaZo.Stubs.Server
{
    class Program
    {
        private static string data;
        /// <summary>Path part of SERVER_URL without the trailing '/'; routes below are relative to it.</summary>
        private static string basePath;
        private static readonly object folderLock = new object();

        static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: Server.exe DATA_FOLDER [SERVER_URL]");
                Environment.Exit(2);
            }
            data = Path.GetFullPath(args[0]);
            Uri uri = new Uri((args.Length > 1 ? args[1] : ReadServerUrl()).TrimEnd('/') + "/");
            basePath = uri.AbsolutePath.TrimEnd('/');

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(uri.ToString());
            listener.Start();
            Console.WriteLine("Listening on " + uri + ", data folder " + data);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(state => Handle(context));
            }
        }

        private static string ReadServerUrl()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "server.properties");
            return File.ReadAllLines(file).First(l => l.StartsWith("SERVER_URL=")).Substring("SERVER_URL=".Length).Trim();
        }

        private static void Handle(HttpListenerContext context)
        {
            HttpListenerRequest req = context.Request;
            int code = 200;
            string type = "application/json; charset=utf-8";
            byte[] reply;
            try
            {
                string path = req.Url.AbsolutePath.Substring(basePath.Length);
                string body = new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd();
                string root = req.Url.GetLeftPart(UriPartial.Authority) + basePath;
                Console.WriteLine(req.HttpMethod + " " + path);
                lock (folderLock)
                {
                    if (req.HttpMethod == "POST")
                    {
                        JObject answer = Post(path, body, root);
                        reply = answer == null ? null : Encoding.UTF8.GetBytes(answer.ToString(Formatting.None));
                    }
                    else
                    {
                        string file = Get(path);
                        reply = file == null ? null : File.ReadAllBytes(file);
                        type = file == null ? type : ContentType(file);
                    }
                }
                if (reply == null)
                {
                    code = 404;
                    type = "text/plain; charset=utf-8";
                    reply = Encoding.UTF8.GetBytes("not found: " + path);
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                code = 500;
                type = "text/plain; charset=utf-8";
                reply = Encoding.UTF8.GetBytes(e.Message);
            }
            context.Response.StatusCode = code;
            context.Response.ContentType = type;
            context.Response.ContentLength64 = reply.Length;
            context.Response.OutputStream.Write(reply, 0, reply.Length);
            context.Response.Close();
        }

        private static JObject Post(string path, string body, string root)
        {
            // Statistics (StatisticsConstant, the uninstall feedback) and the install points (web/api.Integral).
            if (path.StartsWith("/api.Report") || path == "/web/api.Integral")
            {
                return Record(path, body);
            }
            switch (path)
            {
                case "/api.GetNewScript": return OfficialSchemes(JObject.Parse(body));
                case "/api.GetUserScript": return PrivateSchemes(JObject.Parse(body));
                case "/api.UserScriptChange": return ChangePrivateScheme(JObject.Parse(body));
                case "/api.GetSmartScript": return SmartKeys(JObject.Parse(body), root);
                case "/connect/index.php": return GuidePack("china", JObject.Parse(body), root);
                case "/connect/index-int.php": return GuidePack("international", JObject.Parse(body), root);
                // Sign-in service stand-in: a signed-in reply that carries no VIP data, so never VIP.
                case "/web/api.UserVipInfo": return Status(0, "");
            }
            return null;
        }

        private static string Get(string path)
        {
            string[] parts = path.Substring(1).Split('/').Select(Uri.UnescapeDataString).ToArray();
            string file = null;
            if (path.StartsWith("/web/CenterIndex/") && parts.Length == 3)
            {
                file = Folder("pages", parts[2] + ".html");
            }
            else if (path.StartsWith("/guide/") || path.StartsWith("/smartkeys/"))
            {
                file = Folder(parts);
            }
            return file != null && File.Exists(file) ? file : null;
        }

        private static JObject Record(string path, string body)
        {
            JObject line = new JObject { { "time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") }, { "api", path.Substring(1) }, { "body", body } };
            File.AppendAllText(Path.Combine(data, "statistics.log"), line.ToString(Formatting.None) + "\n", new UTF8Encoding(false));
            return Status(0, "");
        }

        /// <summary>
        /// Every scheme of the package, each with isNewOrUpdate against the versions the client holds
        /// (scriptInfo): 0 new to the client, 1001 newer than its copy, 1003 unchanged. The reply status
        /// is the lowest of them, or 1002 when the package has no scheme.
        /// </summary>
        private static JObject OfficialSchemes(JObject request)
        {
            Dictionary<string, int> held = new Dictionary<string, int>();
            JArray scriptInfo = request["scriptInfo"] as JArray;
            if (scriptInfo != null)
            {
                foreach (JToken s in scriptInfo)
                {
                    held[(string)s["scriptId"]] = Version((string)s["scriptVersion"]);
                }
            }
            JArray list = new JArray();
            int status = 1002;
            foreach (string file in Files(Folder("schemes", (string)request["historyInfo"]["appPackName"]), "*.properties"))
            {
                JObject scheme = Scheme(file);
                int version = Version(Prop((string)scheme["script"], "appKeyScriptVersion"));
                int heldVersion;
                int isNewOrUpdate = !held.TryGetValue((string)scheme["id"], out heldVersion) ? 0 : heldVersion < version ? 1001 : 1003;
                scheme.Add("isNewOrUpdate", isNewOrUpdate);
                list.Add(scheme);
                status = list.Count == 1 ? isNewOrUpdate : Math.Min(status, isNewOrUpdate);
            }
            return new JObject { { "status", status }, { "result", new JObject { { "scriptText", list } } } };
        }

        private static JObject PrivateSchemes(JObject request)
        {
            string dir = Folder("private", (string)request["user_phone"], (string)request["app_pack_name"]);
            return new JObject { { "status", 0 }, { "result", new JArray(Files(dir, "*.properties").Select(Scheme)) } };
        }

        /// <summary>method "change" renames (SCRIPT_DESCRIPTION), -2200 when another scheme has the name; "delete" deletes.</summary>
        private static JObject ChangePrivateScheme(JObject request)
        {
            string dir = Folder("private", (string)request["user_phone"], (string)request["app_pack_name"]);
            string file = Folder("private", (string)request["user_phone"], (string)request["app_pack_name"], (string)request["script_id"] + ".properties");
            if (file == null || !File.Exists(file))
            {
                return Status(-1, "no such scheme");
            }
            string method = (string)request["method"];
            if (method == "delete")
            {
                File.Delete(file);
                return Status(0, "");
            }
            string name = (string)request["scripte_name"];
            if (Files(dir, "*.properties").Any(f => f != file && string.Equals((string)Scheme(f)["scriptDescription"], name, StringComparison.OrdinalIgnoreCase)))
            {
                return Status(-2200, "name repeated");
            }
            List<string> lines = File.ReadAllLines(file).ToList();
            int at = lines.FindIndex(l => l.StartsWith("SCRIPT_DESCRIPTION="));
            if (at < 0)
            {
                lines.Insert(0, "");
                at = 0;
            }
            lines[at] = "SCRIPT_DESCRIPTION=" + name;
            File.WriteAllLines(file, lines, new UTF8Encoding(false));
            return Status(0, "");
        }

        /// <summary>
        /// isNewOrUpdate of the package's smart keys against the client's appKeyScriptVersion (-1 none):
        /// 0 new, 1001 newer, 1003 unchanged, 1002 none here; script and images go with 0 and 1001.
        /// </summary>
        private static JObject SmartKeys(JObject request, string root)
        {
            string package = (string)request["appPackName"];
            string dir = Folder("smartkeys", package);
            JObject result = new JObject();
            if (dir == null || !File.Exists(Path.Combine(dir, "skeys")))
            {
                result.Add("isNewOrUpdate", 1002);
            }
            else
            {
                string script = string.Join("\r\n", File.ReadAllLines(Path.Combine(dir, "skeys")));
                int held = (int?)request["appKeyScriptVersion"] ?? -1;
                int isNewOrUpdate = held < 0 ? 0 : held < Version(Prop(script, "appKeyScriptVersion")) ? 1001 : 1003;
                result.Add("isNewOrUpdate", isNewOrUpdate);
                if (isNewOrUpdate != 1003)
                {
                    result.Add("images", new JArray(Files(dir, "*").Where(f => Path.GetFileName(f) != "skeys").Select(f => new JObject {
                        { "img_name", Path.GetFileName(f) },
                        { "img_url", root + "/smartkeys/" + Uri.EscapeDataString(package) + "/" + Uri.EscapeDataString(Path.GetFileName(f)) } })));
                    result.Add("script", script);
                }
            }
            return new JObject { { "status", 0 }, { "result", result } };
        }

        /// <summary>The newest zip of the asked language, with its MD5 and its write time as time and version.</summary>
        private static JObject GuidePack(string edition, JObject request, string root)
        {
            string language = (string)request["language"];
            string zip = Files(Folder("guide", edition, language), "*.zip").OrderBy(File.GetLastWriteTimeUtc).LastOrDefault();
            if (zip == null)
            {
                return new JObject { { "status", false }, { "message", "no guide pack for " + language }, { "result", "" } };
            }
            string md5;
            using (MD5 hash = MD5.Create())
            using (Stream s = File.OpenRead(zip))
            {
                md5 = BitConverter.ToString(hash.ComputeHash(s)).Replace("-", "").ToLowerInvariant();
            }
            string stamp = File.GetLastWriteTimeUtc(zip).ToString("yyyyMMddHHmmss");
            string url = root + "/guide/" + edition + "/" + Uri.EscapeDataString(language) + "/" + Uri.EscapeDataString(Path.GetFileName(zip));
            return new JObject { { "status", true }, { "message", "" }, { "result", new JObject {
                { "md5", md5 }, { "online", true }, { "time", stamp }, { "url", url }, { "version", stamp } } } };
        }

        /// <summary>A scheme file as the client reads it: id = file name, script with CRLF lines.</summary>
        private static JObject Scheme(string file)
        {
            string script = string.Join("\r\n", File.ReadAllLines(file)) + "\r\n";
            JObject scheme = new JObject { { "id", Path.GetFileNameWithoutExtension(file) }, { "script", script },
                { "scriptDescription", Prop(script, "SCRIPT_DESCRIPTION") }, { "scriptExplain", Prop(script, "SCRIPT_EXPLAIN") } };
            if (Prop(script, "isVip") != "")
            {
                scheme.Add("isVip", Prop(script, "isVip"));
            }
            return scheme;
        }

        private static string Prop(string text, string key)
        {
            string line = text.Split('\n').Select(l => l.TrimEnd('\r')).FirstOrDefault(l => l.StartsWith(key + "="));
            return line == null ? "" : line.Substring(key.Length + 1);
        }

        private static int Version(string s)
        {
            int v;
            return int.TryParse(s, out v) ? v : -1;
        }

        private static JObject Status(int status, string message)
        {
            return new JObject { { "status", status }, { "message", message } };
        }

        /// <summary>A path in the data folder, or null when a part is empty or not a plain file name.</summary>
        private static string Folder(params string[] parts)
        {
            foreach (string p in parts)
            {
                if (string.IsNullOrEmpty(p) || p == "." || p == ".." || p.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || p.Contains('\\'))
                {
                    return null;
                }
            }
            return Path.Combine(new[] { data }.Concat(parts).ToArray());
        }

        private static IEnumerable<string> Files(string dir, string pattern)
        {
            return dir != null && Directory.Exists(dir) ? Directory.GetFiles(dir, pattern).OrderBy(f => f, StringComparer.Ordinal) : Enumerable.Empty<string>();
        }

        private static string ContentType(string file)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".html": return "text/html; charset=utf-8";
                case ".zip": return "application/zip";
                case ".png": return "image/png";
                default: return "application/octet-stream";
            }
        }
    }
}
