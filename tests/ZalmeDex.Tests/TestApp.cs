using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Couchbase.Lite;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;
using ZalmeDex;
using ZalmeDex.ConsoleHead;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZalmeDex.Tests
{
    // Starts the stand-in server on a free loopback port and the app's services as the head does, on a data folder of the test run.
    public static class TestApp
    {
        /// <summary>
        /// One start per test process. Every entry point calls Start, and later calls return at
        /// once.
        /// </summary>
        static bool started;
        public static string ServerUrl { get; private set; }
        public static string Folder { get; private set; }

        public static void Start()
        {
            if (started) return;
            started = true;
            // A new folder each run keeps server state and app data apart from earlier runs.
            Folder = Path.Combine(Path.GetTempPath(), "zalmedex-tests-" + Guid.NewGuid().ToString("N"));
            // Port 0 makes the OS pick a free loopback port. The listener is stopped so the server
            // can bind to it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            ServerUrl = "http://127.0.0.1:" + port;
            // Wait blocks until the server has started, and --reset begins it from its data files.
            ZalmeDex.Server.Program.Create(new[] { "--urls", ServerUrl, "--state", Path.Combine(Folder, "server"), "--reset" }).StartAsync().Wait();
            // Set before Head.Register, so the app's services are registered only after their data
            // folder and URLs are in place.
            Environment.SetEnvironmentVariable("ZALMEDEX_DATA", Path.Combine(Folder, "app"));
            Environment.SetEnvironmentVariable("ZALMEDEX_LOGIN_URL", ServerUrl);
            Environment.SetEnvironmentVariable("ZALMEDEX_API_URL", ServerUrl + "/api");
            Head.Register();
        }

        // The stand-in Sync Gateway as demo.user reaches it.
        public static HttpClient Server()
        {
            Start();
            var http = new HttpClient { BaseAddress = new Uri(ServerUrl) };
            // The same credentials LogIn uses by default.
            http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes("demo.user:demo123")));
            return http;
        }

        // A document as the stand-in Sync Gateway holds it, once the replicator has pushed it (null if it never arrives).
        public static JObject OnServer(string id)
        {
            using (var http = Server())
            {
                // 50 tries, 100 ms apart: about five seconds before null.
                for (int i = 0; i < 50; i++)
                {
                    var answer = http.GetAsync("/zalmedex/" + id).Result;
                    if (answer.IsSuccessStatusCode) return JObject.Parse(answer.Content.ReadAsStringAsync().Result);
                    Thread.Sleep(100);
                }
                return null;
            }
        }

        // A fresh local Couchbase database, opened as CouchbaseReplicator opens it after login.
        public static Database FreshDatabase()
        {
            Start();
            // A new name per call, so each test's database starts empty.
            CouchbaseReplicator.dbName = "db" + Guid.NewGuid().ToString("N");
            CouchbaseReplicator.database = new Database(CouchbaseReplicator.dbName);
            return CouchbaseReplicator.database;
        }

        public static void Save(string id, object document)
        {
            // The JSON round trip turns any object, including anonymous ones, into fields keyed by
            // their JSON property names.
            var fields = JsonConvert.DeserializeObject<Dictionary<string, object>>(JsonConvert.SerializeObject(document));
            CouchbaseReplicator.database.Save(new MutableDocument(id, fields));
        }

        // The logged-in user as Login leaves it: the LoginInfo row and the registered users.
        public static void LoggedIn(string userId, string userName, string role, string companyId)
        {
            Start();
            new LoginInfoDataAccess().UpdateLoginInfo(new LoginInfo { Id = 1, userid = userId, username = userName, rolename = role, companyid = companyId });
            AppData.RegisterUser = new List<UserModel> { new UserModel { Id = userId, UserName = userName, RoleName = role, CompanyId = companyId } };
        }

        /// <summary>
        /// Day(-1) is yesterday at 12:00:00 UTC, in the form yyyy-MM-ddTHH:mm:ss.
        /// </summary>
        public static string Day(int days) => DateTime.UtcNow.Date.AddDays(days).AddHours(12).ToString("yyyy-MM-ddTHH:mm:ss");

        // The phone: a new start of the real App on the text screen, with the network on.
        public static string Launch()
        {
            Start();
            TextScreen.Reset();
            // Tests turn the network off, so every launch starts with it on.
            TextScreen.NetworkOn = true;
            TextScreen.Start(new App());
            return TextScreen.Render();
        }

        // Types one command of the text screen and returns the screen after its work has settled.
        public static string Do(string command) => TextScreen.Execute(command);

        // Starts the app and logs in online (demo.user of the server's data.json), ending on the main menu.
        public static string LogIn(string user = "demo.user", string password = "demo123")
        {
            Launch();
            Do("enter Entry_Username " + user);
            Do("enter Entry_Password " + password);
            return Do("tap Button_Login");
        }
    }
}
