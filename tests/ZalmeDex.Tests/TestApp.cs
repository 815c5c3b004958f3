using System;
using System.Collections.Generic;
using System.IO;
using Couchbase.Lite;
using Newtonsoft.Json;
using Xunit;
using ZalmeDex;
using ZalmeDex.ConsoleHead;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZalmeDex.Tests
{
    // Starts the app's services as the head does, on a data folder of the test run.
    public static class TestApp
    {
        static bool registered;

        public static void Start()
        {
            if (registered) return;
            Environment.SetEnvironmentVariable("ZALMEDEX_DATA", Path.Combine(Path.GetTempPath(), "zalmedex-tests-" + Guid.NewGuid().ToString("N")));
            Head.Register();
            registered = true;
        }

        // A fresh local Couchbase database, opened as CouchbaseReplicator opens it after login.
        public static Database FreshDatabase()
        {
            Start();
            CouchbaseReplicator.dbName = "db" + Guid.NewGuid().ToString("N");
            CouchbaseReplicator.database = new Database(CouchbaseReplicator.dbName);
            return CouchbaseReplicator.database;
        }

        public static void Save(string id, object document)
        {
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

        public static string Day(int days) => DateTime.UtcNow.Date.AddDays(days).AddHours(12).ToString("yyyy-MM-ddTHH:mm:ss");
    }
}
