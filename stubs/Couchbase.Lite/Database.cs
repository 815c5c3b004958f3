// Stand-in for Couchbase.Lite.Database: documents kept in memory and in one JSON file a database (<Directory>/<name>.cblite.json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Couchbase.Lite
{
    public sealed class DatabaseConfiguration
    {
        public string Directory { get; set; } = DefaultDirectory();

        internal static string DefaultDirectory()
        {
            var dir = Environment.GetEnvironmentVariable("ZALMEDEX_DATA");
            return string.IsNullOrEmpty(dir) ? System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory(), "data") : dir;
        }
    }

    // One stored revision of a document. RemoteRevision is the revision the server is known to hold (set by pull/push).
    internal sealed class DocumentRecord
    {
        public string Id;
        public string RevisionId;
        public long Sequence;
        public bool Deleted;
        public string RemoteRevision;
        public Dictionary<string, object> Body = new Dictionary<string, object>();
    }

    // The shared state of one database file; every Database instance opened on the same file uses the same store.
    internal sealed class DatabaseStore
    {
        private static readonly Dictionary<string, DatabaseStore> OpenStores = new Dictionary<string, DatabaseStore>();

        internal readonly object Sync = new object();
        internal readonly string FilePath;
        internal readonly Dictionary<string, DocumentRecord> Docs = new Dictionary<string, DocumentRecord>();
        internal readonly Dictionary<string, string> Checkpoints = new Dictionary<string, string>();
        internal long LastSequence;
        private int _refCount;
        private int _batchDepth;
        private bool _dirty;

        private DatabaseStore(string filePath)
        {
            FilePath = filePath;
            if (!File.Exists(filePath)) return;
            JObject root;
            using (var reader = new JsonTextReader(new StreamReader(filePath)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double })
                root = JObject.Load(reader);
            LastSequence = (long?)root["lastSequence"] ?? 0;
            if (root["checkpoints"] is JObject cps)
                foreach (var p in cps.Properties()) Checkpoints[p.Name] = (string)p.Value;
            if (root["docs"] is JArray docs)
                foreach (JObject d in docs)
                {
                    var rec = new DocumentRecord
                    {
                        Id = (string)d["id"],
                        RevisionId = (string)d["rev"],
                        Sequence = (long?)d["seq"] ?? 0,
                        Deleted = (bool?)d["deleted"] ?? false,
                        RemoteRevision = (string)d["remoteRev"],
                        Body = DataOps.FromJToken(d["body"]) as Dictionary<string, object> ?? new Dictionary<string, object>()
                    };
                    Docs[rec.Id] = rec;
                }
        }

        internal static DatabaseStore Open(string filePath)
        {
            lock (OpenStores)
            {
                if (!OpenStores.TryGetValue(filePath, out var store)) OpenStores[filePath] = store = new DatabaseStore(filePath);
                store._refCount++;
                return store;
            }
        }

        internal void Release()
        {
            lock (OpenStores)
            {
                if (--_refCount <= 0) OpenStores.Remove(FilePath);
            }
        }

        internal void BeginBatch() { lock (Sync) _batchDepth++; }

        internal void EndBatch()
        {
            lock (Sync)
            {
                _batchDepth--;
                if (_batchDepth == 0 && _dirty) Write();
            }
        }

        // Called under Sync after every change.
        internal void Changed()
        {
            _dirty = true;
            if (_batchDepth == 0) Write();
        }

        private void Write()
        {
            var root = new JObject
            {
                ["lastSequence"] = LastSequence,
                ["checkpoints"] = JObject.FromObject(Checkpoints),
                ["docs"] = new JArray(Docs.Values.Select(r => new JObject
                {
                    ["id"] = r.Id, ["rev"] = r.RevisionId, ["seq"] = r.Sequence, ["deleted"] = r.Deleted,
                    ["remoteRev"] = r.RemoteRevision, ["body"] = DataOps.ToJToken(r.Body)
                }))
            };
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(FilePath));
            var tmp = FilePath + ".tmp";
            File.WriteAllText(tmp, root.ToString(Formatting.Indented));
            File.Move(tmp, FilePath, true);
            _dirty = false;
        }

        internal static string NextRevision(string previous, Dictionary<string, object> body, bool deleted)
        {
            int generation = 0;
            if (previous != null) int.TryParse(previous.Split('-')[0], out generation);
            var text = previous + (deleted ? "~deleted" : DataOps.ToJToken(body).ToString(Formatting.None));
            var hash = SHA1.HashData(Encoding.UTF8.GetBytes(text));
            return (generation + 1) + "-" + Convert.ToHexString(hash).ToLowerInvariant();
        }
    }

    public sealed class Database : IDisposable
    {
        internal readonly DatabaseStore Store;
        private bool _closed;

        public Database(string name, DatabaseConfiguration configuration = null)
        {
            Name = name;
            Config = configuration ?? new DatabaseConfiguration();
            var file = name.Replace('/', '_').Replace('\\', '_') + ".cblite.json";
            Path = System.IO.Path.GetFullPath(System.IO.Path.Combine(Config.Directory ?? DatabaseConfiguration.DefaultDirectory(), file));
            Store = DatabaseStore.Open(Path);
        }

        public string Name { get; }
        public string Path { get; }
        public DatabaseConfiguration Config { get; }

        public ulong Count
        {
            get { lock (Store.Sync) return (ulong)Store.Docs.Values.Count(r => !r.Deleted); }
        }

        public Document GetDocument(string id)
        {
            if (id == null) return null;
            lock (Store.Sync)
            {
                if (!Store.Docs.TryGetValue(id, out var rec) || rec.Deleted) return null;
                return new Document(rec.Id, DataOps.CopyDict(rec.Body), false, rec.RevisionId, (ulong)rec.Sequence);
            }
        }

        /// <summary>
        /// Nothing in this Database checks _closed, so after Close it still reads and writes the
        /// shared store. The library's Database throws on any operation once it is closed.
        /// </summary>
        public void Save(MutableDocument document)
        {
            lock (Store.Sync)
            {
                if (!Store.Docs.TryGetValue(document.Id, out var rec)) Store.Docs[document.Id] = rec = new DocumentRecord { Id = document.Id };
                rec.Body = DataOps.CopyDict(document.Data);
                rec.Deleted = false;
                rec.RevisionId = DatabaseStore.NextRevision(rec.RevisionId, rec.Body, false);
                rec.Sequence = ++Store.LastSequence;
                Store.Changed();
                document.RevisionID = rec.RevisionId;
                document.Sequence = (ulong)rec.Sequence;
            }
        }

        public void Delete(Document document)
        {
            lock (Store.Sync)
            {
                if (document == null || !Store.Docs.TryGetValue(document.Id, out var rec) || rec.Deleted) return;
                rec.Body = new Dictionary<string, object>();
                rec.Deleted = true;
                rec.RevisionId = DatabaseStore.NextRevision(rec.RevisionId, rec.Body, true);
                rec.Sequence = ++Store.LastSequence;
                Store.Changed();
            }
        }

        public void InBatch(Action action)
        {
            Store.BeginBatch();
            // If action throws, the changes it has already made stay in the store, and EndBatch
            // still writes them to the file because the store is marked dirty. The library's
            // InBatch runs action in a transaction and rolls it back when action throws.
            try { lock (Store.Sync) action(); }
            finally { Store.EndBatch(); }
        }

        public void Close()
        {
            if (_closed) return;
            _closed = true;
            Store.Release();
        }

        public void Dispose() => Close();

        // For the replicator: snapshot of every record (tombstones included) changed after a sequence, in sequence order.
        internal List<DocumentRecord> ChangesSince(long sequence)
        {
            lock (Store.Sync)
                return Store.Docs.Values.Where(r => r.Sequence > sequence).OrderBy(r => r.Sequence)
                    .Select(r => new DocumentRecord { Id = r.Id, RevisionId = r.RevisionId, Sequence = r.Sequence, Deleted = r.Deleted, RemoteRevision = r.RemoteRevision, Body = DataOps.CopyDict(r.Body) })
                    .ToList();
        }

        internal long LastSequence
        {
            get { lock (Store.Sync) return Store.LastSequence; }
        }

        // For the replicator: store a revision received from the server (it becomes the remote revision as well).
        internal void ApplyRemote(string id, string revisionId, bool deleted, IDictionary<string, object> body)
        {
            lock (Store.Sync)
            {
                if (!Store.Docs.TryGetValue(id, out var rec)) Store.Docs[id] = rec = new DocumentRecord { Id = id };
                rec.Body = deleted || body == null ? new Dictionary<string, object>() : DataOps.CopyDict(body);
                rec.Deleted = deleted;
                rec.RevisionId = revisionId;
                rec.RemoteRevision = revisionId;
                rec.Sequence = ++Store.LastSequence;
                Store.Changed();
            }
        }

        // For the replicator: the server accepted this revision.
        internal void MarkPushed(string id, string revisionId)
        {
            lock (Store.Sync)
            {
                if (Store.Docs.TryGetValue(id, out var rec) && rec.RevisionId == revisionId)
                {
                    rec.RemoteRevision = revisionId;
                    Store.Changed();
                }
            }
        }

        internal string GetCheckpoint(string key)
        {
            lock (Store.Sync) return Store.Checkpoints.TryGetValue(key, out var v) ? v : null;
        }

        internal void SetCheckpoint(string key, string value)
        {
            lock (Store.Sync)
            {
                Store.Checkpoints[key] = value;
                Store.Changed();
            }
        }

        // For the query engine: the live (non-deleted) records at this moment, in insertion order (bodies are replaced, never changed, on save).
        internal List<DocumentRecord> Snapshot()
        {
            lock (Store.Sync)
                return Store.Docs.Values.Where(r => !r.Deleted)
                    .Select(r => new DocumentRecord { Id = r.Id, RevisionId = r.RevisionId, Sequence = r.Sequence, Body = r.Body }).ToList();
        }
    }
}
