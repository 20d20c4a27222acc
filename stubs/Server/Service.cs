// Stands in for the quiz tool's web service, the one script behind Sender.mainUrl. Every call is a
// POST to that one address; the form fields `module` and `target` pick the call (the path is not
// looked at). Written from the callers: UserLogin, UploadEX, DownloadEX, CreateRowsDownload.
// Users, courseware and modules come from the seed file; uploaded exercises are kept in the data
// folder (ex/<id>/file.zip and ex/<id>/ex.json). SIGN-IN IS A PLAIN STAND-IN: the seed keeps plain
// passwords and the check is a plain comparison.
//
//   adminlogin/login          username (the email), password, device -> user JSON, or `false`
//   courseware/get-courseware teacher_id                              -> JSON array of courseware
//   courseware/get-module     courseware_code                         -> JSON array of its modules
//   ex/upload-ex              name, module_code, user_id, ex_json, file (zip) -> `upload_success`
//   ex/get-ex                 module_code                             -> JSON array of content
//   ex/download-ex            ex_id -> http://127.0.0.1:PORT/ex-file/<id>/file.zip, or `false`
//   GET /ex-file/<id>/file.zip                                        -> the stored zip
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EnhancedServer
{
    public class Service
    {
        readonly JObject seed;
        readonly string exDir;
        readonly object gate = new object();
        public string BaseUrl;

        public Service(string seedFile, string dataDir)
        {
            seed = JObject.Parse(File.ReadAllText(seedFile));
            exDir = Path.Combine(dataDir, "ex");
            Directory.CreateDirectory(exDir);
        }

        public async Task Handle(HttpContext ctx)
        {
            if (HttpMethods.IsGet(ctx.Request.Method))
            {
                Match m = Regex.Match(ctx.Request.Path.Value ?? "", @"^/ex-file/(\d+)/file\.zip$");
                string zip = m.Success ? Path.Combine(exDir, int.Parse(m.Groups[1].Value).ToString(), "file.zip") : null;
                if (zip == null || !File.Exists(zip)) { ctx.Response.StatusCode = 404; return; }
                ctx.Response.ContentType = "application/zip";
                await ctx.Response.SendFileAsync(zip);
                return;
            }
            if (!HttpMethods.IsPost(ctx.Request.Method)) { ctx.Response.StatusCode = 405; return; }

            IFormCollection form = await Program.ReadForm(ctx);
            string F(string name) => Program.Field(form, name);
            string answer;
            switch (F("module") + "/" + F("target"))
            {
                case "adminlogin/login": answer = Login(F("username"), F("password")); break;
                case "courseware/get-courseware": answer = Seed("courseware").ToString(Formatting.None); break;
                case "courseware/get-module":
                    answer = new JArray(Seed("modules").Where(x => (string)x["courseware_code"] == F("courseware_code")))
                        .ToString(Formatting.None);
                    break;
                case "ex/upload-ex": answer = await Upload(form); break;
                case "ex/get-ex": answer = List(F("module_code") ?? ""); break;
                case "ex/download-ex": answer = DownloadAddress(F("ex_id")); break;
                default: answer = "false"; break;
            }
            ctx.Response.ContentType = answer.StartsWith("[") || answer.StartsWith("{")
                ? "application/json; charset=utf-8" : "text/plain; charset=utf-8";
            await ctx.Response.WriteAsync(answer);
        }

        JArray Seed(string name) => (JArray)seed[name] ?? new JArray();

        JObject User(string id) => Seed("users").OfType<JObject>().FirstOrDefault(u => (string)u["id"] == id);

        // Answers the user as the app's `user` record (id, prefix, name, lastname, email, password);
        // the password is not sent back (the app puts the typed one in).
        string Login(string username, string password)
        {
            JObject u = Seed("users").OfType<JObject>().FirstOrDefault(x =>
                string.Equals((string)x["email"], username, StringComparison.OrdinalIgnoreCase)
                && (string)x["password"] == password && !string.IsNullOrEmpty(password));
            if (u == null) return "false";
            return new JObject
            {
                ["id"] = u["id"], ["prefix"] = u["prefix"], ["name"] = u["name"],
                ["lastname"] = u["lastname"], ["email"] = u["email"], ["password"] = ""
            }.ToString(Formatting.None);
        }

        // module_code is empty when the upload is not tied to a module (ToggleControl's toggle on).
        async Task<string> Upload(IFormCollection form)
        {
            string name = Program.Field(form, "name"), code = Program.Field(form, "module_code") ?? "";
            string userId = Program.Field(form, "user_id");
            IFormFile file = form.Files.GetFile("file");
            JArray types;
            try { types = JArray.Parse(Program.Field(form, "ex_json") ?? ""); }
            catch (JsonException) { return "upload_failed"; }
            if (file == null || string.IsNullOrEmpty(name) || User(userId) == null
                || (code != "" && !Seed("modules").Any(x => (string)x["code"] == code)))
                return "upload_failed";

            string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            string dir;
            int id;
            lock (gate)
            {
                id = 1;
                foreach (string d in Directory.GetDirectories(exDir))
                    if (int.TryParse(Path.GetFileName(d), out int n) && n >= id) id = n + 1;
                dir = Path.Combine(exDir, id.ToString());
                Directory.CreateDirectory(dir);
            }
            using (FileStream fs = File.Create(Path.Combine(dir, "file.zip")))
                await file.CopyToAsync(fs);

            var exTypes = new JArray(types.OfType<JObject>().Select((t, i) => new JObject
            {
                ["id"] = i + 1, ["ex_id"] = id, ["type_ex"] = (string)t["type_ex"] ?? "",
                ["num_quiz"] = (int?)t["num_quiz"] ?? 0, ["create_date"] = now, ["update_date"] = now
            }));
            var content = new JObject
            {
                ["id"] = id, ["name"] = name, ["user_id"] = int.Parse(userId), ["module_code"] = code,
                ["create_date"] = now, ["update_date"] = now, ["ex_type"] = exTypes
            };
            string meta = Path.Combine(dir, "ex.json");
            File.WriteAllText(meta + ".tmp", content.ToString(Formatting.Indented));
            File.Move(meta + ".tmp", meta, true);
            return "upload_success";
        }

        // Everything stored, as the app's `content` records, in upload order.
        JObject[] Stored() => Directory.GetDirectories(exDir)
            .Select(d => Path.Combine(d, "ex.json")).Where(File.Exists)
            .Select(f => JObject.Parse(File.ReadAllText(f)))
            .OrderBy(x => (int)x["id"]).ToArray();

        string List(string moduleCode) =>
            new JArray(Stored().Where(x => (string)x["module_code"] == moduleCode)).ToString(Formatting.None);

        string DownloadAddress(string exId)
        {
            if (!int.TryParse(exId, out int id) || !File.Exists(Path.Combine(exDir, id.ToString(), "ex.json"))
                || !File.Exists(Path.Combine(exDir, id.ToString(), "file.zip")))
                return "false";
            return BaseUrl + "ex-file/" + id + "/file.zip";
        }
    }
}
