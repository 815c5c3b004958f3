// Stand-in for the app's servers: the login service (User/MobileLogin), the safety-portal API (contractors, file download) and, in SyncGateway.cs, the Couchbase Sync Gateway.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.Extensions.Logging;

namespace ZalmeDex.Server
{
    // Usage: dotnet run --project stubs/Server -- --urls http://127.0.0.1:PORT [--data FILE] [--state DIR] [--reset]
    //   --data   start data (default stubs/Server/data.json; never written)
    //   --state  folder of the runtime copy of the bucket's documents (default stubs/Server/state)
    //   --reset  start again from the data file's documents
    // Login:   POST /api/User/MobileLogin/{user}/{password}/{os} -> 200 login JSON (sgurl = this server + "/" + bucket) | 401
    // Portal:  GET  /api/contarctorInjury/getContractorDetailsFacilityWise/{companyId}/{facilityId} -> [dashboard rows] | 401 unknown company
    //          GET  /api/contarctorInjury/getApprovedclientFacilityList/{clientCompanyId}/{contractorcompanyid}/{facilityid}/{catId,catId}
    //          GET  /api/file/downloadServer/{fileid}/{base64(filetype)}/{title}/{filename} -> the bytes (data.json files, else a bucket
    //               document of that id whose first "file*" field holds base64) | 404
    public static class Program
    {
        public static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static void Main(string[] args) => Create(args).Run();

        public static WebApplication Create(string[] args)
        {
            string projectDir = typeof(Program).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "ProjectDir").Value;
            var rest = new List<string>();
            string dataFile = Path.Combine(projectDir, "data.json"), stateDir = Path.Combine(projectDir, "state");
            bool reset = false;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length) dataFile = Path.GetFullPath(args[++i]);
                else if (args[i] == "--state" && i + 1 < args.Length) stateDir = Path.GetFullPath(args[++i]);
                else if (args[i] == "--reset") reset = true;
                else rest.Add(args[i]);
            }
            var data = JsonNode.Parse(File.ReadAllText(dataFile)).AsObject();
            string dataDir = Path.GetDirectoryName(dataFile);
            string bucket = data["bucket"].ToString();
            var users = data["users"]?.AsArray() ?? new JsonArray();
            var documents = data["documents"]?.AsArray() ?? new JsonArray();
            // More of the bucket's start documents, one file an area: data/*.json, each a JSON array.
            if (Directory.Exists(Path.Combine(dataDir, "data")))
                foreach (var file in Directory.GetFiles(Path.Combine(dataDir, "data"), "*.json").OrderBy(f => f, StringComparer.Ordinal))
                    foreach (var doc in JsonNode.Parse(File.ReadAllText(file)).AsArray()) documents.Add(doc?.DeepClone());
            var store = new BucketStore(bucket, Path.Combine(stateDir, bucket + ".json"), documents, reset);

            var builder = WebApplication.CreateBuilder(rest.ToArray());
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            var app = builder.Build();

            app.MapPost("/api/User/MobileLogin/{user}/{password}/{os}", (HttpContext ctx) =>
            {
                var seg = RawSegments(ctx, WebUtility.UrlDecode);
                var u = FindUser(users, seg[^3], seg[^2]);
                if (u == null) return Results.Unauthorized();
                var o = new JsonObject();
                foreach (var key in new[] { "userid", "username", "roleid", "rolename", "companyid", "companyname", "facilityid", "facilityname" })
                    o[key] = Str(u, key) ?? "";
                o["appversion"] = Str(data, "appversion") ?? "1.0.0";
                o["cbbucket"] = bucket;
                o["sgurl"] = ctx.Request.Scheme + "://" + ctx.Request.Host + ctx.Request.PathBase + "/" + bucket;
                o["facilities"] = u["facilities"]?.DeepClone() ?? new JsonArray();
                o["process"] = u["process"]?.DeepClone() ?? new JsonArray();
                return Json(o);
            });

            app.MapGet("/api/contarctorInjury/getContractorDetailsFacilityWise/{companyId}/{facilityId}", (string companyId, string facilityId) =>
            {
                var rows = Items(data, "contractors");
                if (!users.Any(u => Str(u, "companyid") == companyId) && !rows.Any(r => Str(r, "psiCompanyId") == companyId))
                    return Results.Unauthorized();
                var list = new JsonArray();
                foreach (var r in rows.Where(r => Str(r, "psiCompanyId") == companyId && Str(r, "psiFacilityId") == facilityId))
                {
                    var c = r.DeepClone().AsObject();
                    c.Remove("psiCompanyId");
                    c.Remove("psiFacilityId");
                    list.Add(c);
                }
                return Json(list);
            });

            app.MapGet("/api/contarctorInjury/getApprovedclientFacilityList/{client}/{contractor}/{facility}/{catIds}", (string client, string contractor, string facility, string catIds) =>
            {
                var cats = catIds.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
                var list = new JsonArray();
                foreach (var e in Items(data, "employees").Where(e => Str(e, "clientCompanyId") == client && Str(e, "contractorcompanyid") == contractor
                    && Str(e, "facilityid") == facility && e["isApproved"]?.GetValue<bool>() == true
                    && (Str(e, "EmpcategoryId") ?? "").Split(',', StringSplitOptions.TrimEntries).Any(cats.Contains)))
                    list.Add(e.DeepClone());
                return Json(list);
            });

            app.MapGet("/api/file/downloadServer/{fileid}/{**rest}", (HttpContext ctx, string fileid) =>
            {
                var seg = RawSegments(ctx, Uri.UnescapeDataString); // api file downloadServer {fileid} {b64type...} {title} {filename}
                string type = null;
                try { if (seg.Length >= 7) type = Encoding.Latin1.GetString(Convert.FromBase64String(string.Join("/", seg[4..^2]))); } catch (FormatException) { }
                var f = Items(data, "files").FirstOrDefault(x => Str(x, "fileid") == fileid);
                byte[] bytes = null;
                if (f != null)
                {
                    type = type != null && type.Contains('/') ? type : Str(f, "filetype");
                    bytes = f["text"] != null ? Encoding.UTF8.GetBytes(Str(f, "text"))
                        : f["base64"] != null ? Convert.FromBase64String(Str(f, "base64"))
                        : File.ReadAllBytes(Path.Combine(dataDir, Str(f, "path")));
                }
                else if (store.Get(fileid) is JsonObject doc && doc.FirstOrDefault(kv => kv.Key.StartsWith("file", StringComparison.OrdinalIgnoreCase)).Value is JsonValue b64)
                    bytes = Convert.FromBase64String(b64.ToString());
                if (bytes == null) return Results.NotFound();
                return Results.File(bytes, type != null && type.Contains('/') ? type : "application/octet-stream");
            });

            SyncGateway.Map(app, store, users);
            return app;
        }

        public static JsonObject FindUser(JsonArray users, string name, string password) =>
            users.OfType<JsonObject>().FirstOrDefault(u => string.Equals(Str(u, "username"), name, StringComparison.OrdinalIgnoreCase) && Str(u, "password") == password);

        public static string Str(JsonNode o, string key) => o?[key]?.ToString();

        public static IResult Json(JsonNode n) => Results.Text(n.ToJsonString(JsonOptions), "application/json");

        static IEnumerable<JsonObject> Items(JsonObject data, string key) => (data[key]?.AsArray() ?? new JsonArray()).OfType<JsonObject>();

        // the path as sent, split and decoded here (routing leaves %2F encoded and keeps '+')
        static string[] RawSegments(HttpContext ctx, Func<string, string> decode)
        {
            string raw = ctx.Features.Get<IHttpRequestFeature>().RawTarget;
            int q = raw.IndexOf('?');
            if (q >= 0) raw = raw.Substring(0, q);
            return raw.Split('/').Skip(1).Select(decode).ToArray();
        }
    }
}
