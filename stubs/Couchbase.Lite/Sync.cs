// Stand-in for Couchbase.Lite.Sync: a replicator that pulls and pushes documents to the stand-in Sync Gateway (JSON over HTTP, see stubs/Server/SyncGateway.cs) and reports its activity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Couchbase.Lite
{
    public sealed class ListenerToken
    {
        internal readonly Delegate Handler;
        internal ListenerToken(Delegate handler) { Handler = handler; }
    }

    // Error reported by the replicator; Error is the HTTP status when the server refused (e.g. 401), 0 when it could not be reached.
    public class CouchbaseException : Exception
    {
        public CouchbaseException(int error, string message, Exception inner = null) : base(message, inner) { Error = error; }
        public int Error { get; }
    }

    public sealed class CouchbaseWebsocketException : CouchbaseException
    {
        public CouchbaseWebsocketException(int error, string message) : base(error, message) { }
    }
}

namespace Couchbase.Lite.Sync
{
    public interface IEndpoint { }

    public sealed class URLEndpoint : IEndpoint
    {
        public URLEndpoint(Uri url) { Url = url; }
        public Uri Url { get; }
    }

    public abstract class Authenticator { }

    public sealed class BasicAuthenticator : Authenticator
    {
        public BasicAuthenticator(string username, string password)
        {
            Username = username;
            Password = password;
        }

        public string Username { get; }
        public string Password { get; }
    }

    public enum ReplicatorType
    {
        PushAndPull,
        Push,
        Pull
    }

    public enum ReplicatorActivityLevel
    {
        Stopped,
        Offline,
        Connecting,
        Idle,
        Busy
    }

    public sealed class ReplicatorConfiguration
    {
        public ReplicatorConfiguration(Database database, IEndpoint target)
        {
            Database = database;
            Target = target;
        }

        public Database Database { get; }
        public IEndpoint Target { get; }
        public ReplicatorType ReplicatorType { get; set; } = ReplicatorType.PushAndPull;
        public bool Continuous { get; set; }
        public Authenticator Authenticator { get; set; }
        public IList<string> DocumentIDs { get; set; }
        public IDictionary<string, string> Headers { get; set; } = new Dictionary<string, string>();
    }

    public struct ReplicatorProgress
    {
        public ulong Completed { get; internal set; }
        public ulong Total { get; internal set; }
    }

    public struct ReplicatorStatus
    {
        public ReplicatorActivityLevel Activity { get; internal set; }
        public ReplicatorProgress Progress { get; internal set; }
        public Exception Error { get; internal set; }
    }

    public sealed class ReplicatorStatusChangedEventArgs : EventArgs
    {
        internal ReplicatorStatusChangedEventArgs(ReplicatorStatus status) { Status = status; }
        public ReplicatorStatus Status { get; }
    }

    public sealed class Replicator : IDisposable
    {
        private static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
        private static readonly List<Replicator> Running = new List<Replicator>();
        private const int PollMs = 1000;
        private readonly List<ListenerToken> _listeners = new List<ListenerToken>();
        private readonly object _sync = new object();
        private readonly object _notify = new object();
        private ReplicatorStatus _status;
        private CancellationTokenSource _cts;
        private ulong _completed, _total;

        public Replicator(ReplicatorConfiguration config)
        {
            Config = config;
            _status = new ReplicatorStatus { Activity = ReplicatorActivityLevel.Stopped };
        }

        public ReplicatorConfiguration Config { get; }

        public ReplicatorStatus Status
        {
            get { lock (_sync) return _status; }
        }

        public ListenerToken AddChangeListener(EventHandler<ReplicatorStatusChangedEventArgs> handler) => AddChangeListener(null, handler);

        /// <summary>
        /// The scheduler argument is ignored here: handlers run synchronously on whichever thread
        /// sets the status, either the background task or the caller of Start or Stop. Couchbase
        /// Lite instead dispatches listener calls through the given scheduler.
        /// </summary>
        public ListenerToken AddChangeListener(TaskScheduler scheduler, EventHandler<ReplicatorStatusChangedEventArgs> handler)
        {
            var token = new ListenerToken(handler);
            lock (_sync) _listeners.Add(token);
            return token;
        }

        private string BaseUrl
        {
            get
            {
                var url = ((URLEndpoint)Config.Target).Url.AbsoluteUri.TrimEnd('/');
                // Couchbase Lite's replicator speaks its WebSocket protocol to ws/wss URLs. This
                // stub instead rewrites the scheme, so ws becomes http and wss becomes https, and
                // it talks plain JSON over HTTP (the /_bulk_docs and /_changes calls below).
                return url.StartsWith("ws", StringComparison.OrdinalIgnoreCase) ? "http" + url.Substring(2) : url;
            }
        }

        // Connecting at once, then the exchange runs on a background task (listeners are called from it).
        public void Start()
        {
            // The app starts a new replicator on the same database and URL when the last one went Offline or failed, without stopping it.
            Replicator[] others;
            lock (Running) others = Running.Where(r => r != this && r.Config.Database.Path == Config.Database.Path && r.BaseUrl == BaseUrl).ToArray();
            foreach (var r in others) r.Stop();
            var cts = new CancellationTokenSource();
            lock (_sync)
            {
                if (_cts != null) return;
                _cts = cts;
            }
            lock (Running) Running.Add(this);
            Report(cts.Token, ReplicatorActivityLevel.Connecting, null);
            Task.Run(() => RunAsync(cts.Token));
        }

        /// <summary>
        /// Here Stopped is set, and listeners are called, before Stop returns, on the caller's
        /// thread. In Couchbase Lite stopping is asynchronous, and Stopped arrives later through
        /// the change listener.
        /// </summary>
        public void Stop()
        {
            CancellationTokenSource cts;
            lock (_sync)
            {
                cts = _cts;
                _cts = null;
            }
            lock (Running) Running.Remove(this);
            if (cts == null) return;
            lock (_notify)
            {
                cts.Cancel();
                SetStatus(ReplicatorActivityLevel.Stopped, null);
            }
        }

        private async Task RunAsync(CancellationToken ct)
        {
            bool first = true;
            while (!ct.IsCancellationRequested)
            {
                try
                {
                    if (!Xamarin.Forms.TextScreen.NetworkOn) throw new HttpRequestException("The device has no network connection.");
                    await ExchangeAsync(ct, Config.Continuous && !first);
                    first = false;
                    if (!Config.Continuous) { Finish(ct, null); return; }
                }
                catch (OperationCanceledException) when (ct.IsCancellationRequested) { return; }
                catch (CouchbaseException e) when (e.Error < 500 && e.Error != 0) { Finish(ct, e); return; }
                catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException || e is IOException || e is CouchbaseException)
                {
                    var error = e as CouchbaseException ?? new CouchbaseException(0, "The server can't be reached: " + e.Message, e);
                    if (Status.Activity != ReplicatorActivityLevel.Offline) Report(ct, ReplicatorActivityLevel.Offline, error);
                    if (!Config.Continuous) { Finish(ct, error); return; }
                    first = true;
                    try { await Task.Delay(PollMs, ct); } catch (OperationCanceledException) { return; }
                }
            }
        }

        // One round: push the local changes, then pull the server's (waiting up to PollMs for them when longPoll).
        private async Task ExchangeAsync(CancellationToken ct, bool longPoll)
        {
            var db = Config.Database;
            var type = Config.ReplicatorType;
            bool busy = false;
            if (type != ReplicatorType.Pull)
            {
                string pushKey = "push|" + BaseUrl;
                long pushed = long.TryParse(db.GetCheckpoint(pushKey), out var p) ? p : 0;
                var pending = db.ChangesSince(pushed).Where(r => r.RevisionId != r.RemoteRevision && Wanted(r.Id)).ToList();
                foreach (var r in pending.Where(r => r.Deleted && r.RemoteRevision == null)) db.MarkPushed(r.Id, r.RevisionId);
                var send = pending.Where(r => !(r.Deleted && r.RemoteRevision == null)).ToList();
                if (send.Count > 0)
                {
                    _total += (ulong)send.Count;
                    if (!busy) Report(ct, ReplicatorActivityLevel.Busy, null);
                    busy = true;
                    var docs = new JArray(send.Select(r =>
                    {
                        var o = r.Deleted ? new JObject() : (JObject)DataOps.ToJToken(r.Body);
                        o["_id"] = r.Id;
                        if (r.Deleted) o["_deleted"] = true;
                        return o;
                    }));
                    var answer = (JArray)await SendAsync(HttpMethod.Post, "/_bulk_docs", new JObject { ["docs"] = docs }, ct);
                    var ok = new HashSet<string>(answer.Where(a => (bool?)a["ok"] == true).Select(a => (string)a["id"]));
                    foreach (var r in send.Where(r => ok.Contains(r.Id))) db.MarkPushed(r.Id, r.RevisionId);
                    _completed += (ulong)ok.Count;
                    var failed = send.Where(r => !ok.Contains(r.Id)).Select(r => r.Sequence).ToList();
                    db.SetCheckpoint(pushKey, (failed.Count > 0 ? failed.Min() - 1 : send.Max(r => r.Sequence)).ToString());
                    Report(ct, ReplicatorActivityLevel.Busy, null);
                }
                else if (pending.Count > 0) db.SetCheckpoint(pushKey, pending.Max(r => r.Sequence).ToString());
            }
            if (type != ReplicatorType.Push)
            {
                string pullKey = "pull|" + BaseUrl;
                string since = db.GetCheckpoint(pullKey) ?? "0";
                var changes = (JObject)await SendAsync(HttpMethod.Get, "/_changes?since=" + since + (longPoll ? "&timeout=" + PollMs : ""), null, ct);
                var results = ((JArray)changes["results"]).Where(c => Wanted((string)c["id"])).ToList();
                if (results.Count > 0)
                {
                    _total += (ulong)results.Count;
                    if (!busy) Report(ct, ReplicatorActivityLevel.Busy, null);
                    busy = true;
                }
                db.InBatch(() =>
                {
                    foreach (var c in results)
                    {
                        Apply(db, (string)c["id"], (bool?)c["deleted"] == true, c["doc"] as JObject, type == ReplicatorType.PushAndPull);
                        _completed++;
                    }
                    db.SetCheckpoint(pullKey, (string)changes["last_seq"]);
                });
            }
            if (busy || Status.Activity != ReplicatorActivityLevel.Idle) Report(ct, ReplicatorActivityLevel.Idle, null);
        }

        // Stores a server document without marking it for push; a local revision not yet pushed wins (it is pushed next round).
        private static void Apply(Database db, string id, bool deleted, JObject doc, bool keepLocalEdits)
        {
            lock (db.Store.Sync)
            {
                db.Store.Docs.TryGetValue(id, out var rec);
                if (rec == null && deleted) return;
                if (rec != null && keepLocalEdits && rec.RevisionId != rec.RemoteRevision) return;
                var body = deleted || doc == null ? new Dictionary<string, object>() : (Dictionary<string, object>)DataOps.FromJToken(doc);
                if (rec != null && rec.Deleted == deleted && JToken.DeepEquals(DataOps.ToJToken(rec.Body), DataOps.ToJToken(body)))
                {
                    if (rec.RemoteRevision != rec.RevisionId) db.MarkPushed(id, rec.RevisionId);
                    return;
                }
                db.ApplyRemote(id, DatabaseStore.NextRevision(rec?.RevisionId, body, deleted), deleted, body);
            }
        }

        private bool Wanted(string id) => Config.DocumentIDs == null || Config.DocumentIDs.Count == 0 || Config.DocumentIDs.Contains(id);

        private async Task<JToken> SendAsync(HttpMethod method, string path, JObject body, CancellationToken ct)
        {
            using (var request = new HttpRequestMessage(method, BaseUrl + path))
            {
                if (Config.Authenticator is BasicAuthenticator auth)
                    request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(auth.Username + ":" + auth.Password)));
                foreach (var h in Config.Headers ?? new Dictionary<string, string>()) request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                if (body != null) request.Content = new StringContent(body.ToString(Formatting.None), Encoding.UTF8, "application/json");
                using (var response = await Http.SendAsync(request, ct))
                {
                    var text = await response.Content.ReadAsStringAsync(ct);
                    if (!response.IsSuccessStatusCode)
                        throw new CouchbaseWebsocketException((int)response.StatusCode, $"HTTP {(int)response.StatusCode} {response.ReasonPhrase}: {method} {path}");
                    using (var reader = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double })
                        return JToken.ReadFrom(reader);
                }
            }
        }

        // A one-shot run ended (or the server refused): Stopped, with the error if any.
        private void Finish(CancellationToken ct, Exception error)
        {
            lock (_notify)
            {
                if (ct.IsCancellationRequested) return;
                lock (_sync) _cts = null;
                lock (Running) Running.Remove(this);
                SetStatus(ReplicatorActivityLevel.Stopped, error);
            }
        }

        // Reports only while this run is current (nothing after Stop()).
        private void Report(CancellationToken ct, ReplicatorActivityLevel activity, Exception error)
        {
            lock (_notify)
                if (!ct.IsCancellationRequested) SetStatus(activity, error);
        }

        internal void SetStatus(ReplicatorActivityLevel activity, Exception error)
        {
            ListenerToken[] listeners;
            ReplicatorStatus status;
            lock (_sync)
            {
                _status = new ReplicatorStatus { Activity = activity, Error = error, Progress = new ReplicatorProgress { Completed = _completed, Total = _total } };
                status = _status;
                listeners = _listeners.ToArray();
            }
            foreach (var l in listeners) ((EventHandler<ReplicatorStatusChangedEventArgs>)l.Handler)(this, new ReplicatorStatusChangedEventArgs(status));
        }

        public void Dispose() => Stop();
    }
}
