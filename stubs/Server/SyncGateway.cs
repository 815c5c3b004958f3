// Stand-in for the Couchbase Sync Gateway: the documents of one bucket kept on disk, pulled and pushed over a plain JSON exchange of our own.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ZalmeDex.Server
{
    /* Protocol. The login answer's sgurl is http://HOST:PORT/{bucket}; the app turns "http" into "ws", so a client turns
       ws:// back into http:// (wss:// into https://). Every request carries HTTP Basic auth of a data.json user
       (Authorization: Basic base64(user:password)), else 401; a bucket other than data.json's "bucket" is 404.
       JSON in and out (UTF-8). No channels (every user sees every document), no revisions (last write wins).

       GET  /{bucket}/                   -> {"db_name":"<bucket>","update_seq":M}            reachability check
       GET  /{bucket}/_changes?since=N[&timeout=MS]
            -> {"last_seq":M,"results":[{"seq":S,"id":"<doc id>","deleted":false,"doc":{...fields}}, ...]}
            Each document whose latest write has seq > N, once, in seq order, with its current fields ("doc" is null when
            deleted). since defaults to 0; a since above the server's seq counts as 0 (server state was reset). The client
            keeps last_seq as its next since. With timeout and nothing newer than N, the answer waits up to MS ms for a write.
       POST /{bucket}/_bulk_docs  {"docs":[{"_id":"<doc id>","_deleted":true (optional), ...fields}, ...]}
            -> [{"id":"<doc id>","ok":true,"seq":S}, ...]
            Each doc is stored as sent minus "_id"/"_deleted" (its own fields, blobs included, are kept exactly as sent),
            replacing the previous version; each doc takes the next seq. Without "_id" the id is the "id" field, else a new GUID.
            A pusher sees its own writes again in its next _changes; it should store them without pushing them back.
       GET  /{bucket}/{docid}            -> the document's fields | 404 (missing or deleted)

       State: {state}/{bucket}.json = {"seq":M,"docs":{"<id>":{"seq":S,"deleted":false,"doc":{...}}}}, rewritten after each
       push; created from data.json's "documents" (id = "_id" if present, else "id") when missing or with --reset. */
    public static class SyncGateway
    {
        public static void Map(WebApplication app, BucketStore store, JsonArray users)
        {
            IResult Deny(HttpContext ctx, string bucket)
            {
                if (bucket != store.Name) return Results.NotFound();
                string h = ctx.Request.Headers.Authorization.ToString();
                try
                {
                    var up = h.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase) ? Encoding.UTF8.GetString(Convert.FromBase64String(h.Substring(6).Trim())).Split(':', 2) : null;
                    if (up != null && up.Length == 2 && Program.FindUser(users, up[0], up[1]) != null) return null;
                }
                catch (FormatException) { }
                ctx.Response.Headers.WWWAuthenticate = "Basic realm=\"" + store.Name + "\"";
                return Results.Unauthorized();
            }

            app.MapGet("/{bucket}", (HttpContext ctx, string bucket) =>
                Deny(ctx, bucket) ?? Program.Json(new JsonObject { ["db_name"] = store.Name, ["update_seq"] = store.Seq }));

            app.MapGet("/{bucket}/_changes", async (HttpContext ctx, string bucket, long? since, int? timeout) =>
                Deny(ctx, bucket) ?? Program.Json(await store.Changes(since ?? 0, timeout ?? 0)));

            app.MapPost("/{bucket}/_bulk_docs", async (HttpContext ctx, string bucket) =>
            {
                var denied = Deny(ctx, bucket);
                if (denied != null) return denied;
                JsonArray docs;
                try { docs = JsonNode.Parse(await new StreamReader(ctx.Request.Body).ReadToEndAsync())["docs"].AsArray(); }
                catch (Exception) { return Results.BadRequest("expected {\"docs\":[...]}"); }
                return Program.Json(store.Put(docs.OfType<JsonObject>()));
            });

            app.MapGet("/{bucket}/{docid}", (HttpContext ctx, string bucket, string docid) =>
                Deny(ctx, bucket) ?? (store.Get(docid) is JsonObject doc ? Program.Json(doc) : Results.NotFound()));
        }
    }

    public class BucketStore
    {
        public readonly string Name;
        readonly string file;
        readonly object gate = new object();
        readonly Dictionary<string, JsonObject> docs = new Dictionary<string, JsonObject>();
        long seq;
        TaskCompletionSource<bool> changed = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

        public BucketStore(string name, string file, JsonArray seed, bool reset)
        {
            Name = name;
            this.file = file;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            if (File.Exists(file) && !reset)
            {
                var s = JsonNode.Parse(File.ReadAllText(file)).AsObject();
                seq = (long)s["seq"];
                foreach (var kv in s["docs"].AsObject()) docs[kv.Key] = kv.Value.DeepClone().AsObject();
            }
            else Put((seed ?? new JsonArray()).OfType<JsonObject>());
        }

        public long Seq { get { lock (gate) return seq; } }

        public JsonObject Get(string id)
        {
            lock (gate) return docs.TryGetValue(id, out var e) && e["doc"] != null ? e["doc"].DeepClone().AsObject() : null;
        }

        public JsonArray Put(IEnumerable<JsonObject> batch)
        {
            var res = new JsonArray();
            TaskCompletionSource<bool> fire;
            lock (gate)
            {
                foreach (var sent in batch)
                {
                    var d = sent.DeepClone().AsObject();
                    string id = d["_id"]?.ToString() ?? d["id"]?.ToString() ?? Guid.NewGuid().ToString();
                    bool deleted = d["_deleted"] is JsonValue v && v.TryGetValue<bool>(out var b) && b;
                    d.Remove("_id");
                    d.Remove("_deleted");
                    docs[id] = new JsonObject { ["seq"] = ++seq, ["deleted"] = deleted, ["doc"] = deleted ? null : d };
                    res.Add(new JsonObject { ["id"] = id, ["ok"] = true, ["seq"] = seq });
                }
                var state = new JsonObject { ["seq"] = seq, ["docs"] = new JsonObject(docs.Select(kv => KeyValuePair.Create(kv.Key, (JsonNode)kv.Value.DeepClone()))) };
                File.WriteAllText(file + ".tmp", state.ToJsonString(Program.JsonOptions));
                File.Move(file + ".tmp", file, true);
                fire = changed;
                changed = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            }
            fire.TrySetResult(true);
            return res;
        }

        public async Task<JsonObject> Changes(long since, int timeoutMs)
        {
            Task wait;
            lock (gate)
            {
                if (since > seq) since = 0;
                if (seq > since || timeoutMs <= 0) return Snapshot(since);
                wait = changed.Task;
            }
            await Task.WhenAny(wait, Task.Delay(timeoutMs));
            lock (gate) return Snapshot(since);
        }

        JsonObject Snapshot(long since)
        {
            var results = new JsonArray();
            foreach (var kv in docs.Where(kv => (long)kv.Value["seq"] > since).OrderBy(kv => (long)kv.Value["seq"]))
                results.Add(new JsonObject { ["seq"] = (long)kv.Value["seq"], ["id"] = kv.Key, ["deleted"] = (bool)kv.Value["deleted"], ["doc"] = kv.Value["doc"]?.DeepClone() });
            return new JsonObject { ["last_seq"] = seq, ["results"] = results };
        }
    }
}
