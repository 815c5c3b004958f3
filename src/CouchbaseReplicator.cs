/*
 * Keeps one shared Couchbase Lite database and one continuous push-and-pull replicator against a
 * Sync Gateway, both in static fields. startCBReplicator picks the credentials, bucket and URL,
 * opens a local database named from the user and bucket, replaces any running replicator and
 * starts a new one whose listener copies its activity into AppData.ReplicationStatus.
 * stopCBReplicator stops that shared replicator, so it needs startCBReplicator to have run first;
 * otherwise the null reference exception is swallowed.
 */
using System;

using Couchbase.Lite;
using Couchbase.Lite.Sync;

namespace ZalmeDex
{
    public class CouchbaseReplicator
    {
        /// <summary>
        /// Shared by both methods and replaced on each start; only the most recently created
        /// instance is tracked.
        /// </summary>
        public static global::Couchbase.Lite.Database database;
        public static global::Couchbase.Lite.Sync.Replicator replicator;
        /// <summary>
        /// Name of the open database, derived in startCBReplicator and compared to decide whether
        /// to reopen.
        /// </summary>
        public static string dbName = "";

        /// <summary>
        /// Any exception, including a null replicator before the first start, is caught and
        /// ignored.
        /// </summary>
        public static void stopCBReplicator()
        {
            try
            {
                replicator.Stop();

                Console.Write("cdr stopped");
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Empty or null arguments fall back to the stored login info; AppData bucket and URL
        /// values win over the stored ones.
        /// </summary>
        public static void startCBReplicator(string Username, string Password)
        {
            LoginInfoDataAccess LoginInfoDataAccess = new LoginInfoDataAccess();
            string username = string.Empty;
            string password = string.Empty;
            string cbbucket = string.Empty;
            string sgurl = string.Empty;
            // A failure anywhere below, such as Uri rejecting the URL or a null sgurl, is dropped
            // silently, possibly after the old replicator was already disposed and nulled.
            try
            {
                LoginInfo loginInfo = LoginInfoDataAccess.GetLoginInfo();

                if (loginInfo != null)
                {
                    if (string.IsNullOrEmpty(Username))
                    {
                        username = loginInfo.username;
                    }
                    else
                    {
                        username = Username;
                    }
                    if (string.IsNullOrEmpty(Password))
                    {
                        password = loginInfo.password;
                    }
                    else
                    {
                        password = Password;
                    }
                    if (string.IsNullOrEmpty(AppData.cbbucket))
                    {
                        cbbucket = loginInfo.cbbucket;
                    }
                    else
                    {
                        cbbucket = AppData.cbbucket;
                    }
                    if (string.IsNullOrEmpty(AppData.sgurl))
                    {
                        sgurl = loginInfo.sgurl;
                    }
                    else
                    {
                        sgurl = AppData.sgurl;
                    }
                }
                else
                {
                    // With no stored login info, the arguments and AppData values are used as
                    // given, even if empty.
                    username = Username;
                    password = Password;
                    cbbucket = AppData.cbbucket;
                    sgurl = AppData.sgurl;

                }

                // The user and bucket become a Base64 name, e.g. "a" + "b" gives "ab", bytes 0x61
                // 0x62, name "YWI=".
                dbName = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(username + cbbucket));

                // The old replicator is stopped and disposed before a new one is built, so only
                // one runs.
                if (replicator != null)
                {
                    replicator.Stop();
                    replicator.Dispose();
                    replicator = null;
                }

                // The same user and bucket keep the already open database; a different pair closes
                // it and opens another.
                if (database == null || database.Name != dbName)
                {
                    database?.Close();
                    database = new Couchbase.Lite.Database(dbName);
                }

                var uriString = sgurl.Replace("http", "ws");

                var uri = new Uri(uriString);

                var replConfig = new ReplicatorConfiguration(database, new URLEndpoint(uri))
                {
                    ReplicatorType = ReplicatorType.PushAndPull,
                    Continuous = true,
                    Authenticator = new BasicAuthenticator(username, password)
                };

                replicator = new Replicator(replConfig);

                replicator.AddChangeListener(async (sender, args) =>
                {
                    // "Error" is then overwritten by the matching activity case below.
                    if (args.Status.Error != null)
                    {
                        Console.WriteLine($"Error :: {args.Status.Error}");
                        AppData.ReplicationStatus = "Error";
                    }
                    switch (args.Status.Activity)
                    {
                        case ReplicatorActivityLevel.Busy:
                            Console.WriteLine($"__________________________Replication Busy");
                            AppData.ReplicationStatus = "Busy";
                            break;
                        case ReplicatorActivityLevel.Connecting:
                            Console.WriteLine($"_______________________Replication Connecting");
                            AppData.ReplicationStatus = "Connecting";
                            break;
                        case ReplicatorActivityLevel.Idle:
                            Console.WriteLine($"________________________Replication Idle");
                            AppData.ReplicationStatus = "Idle";
                            break;
                        case ReplicatorActivityLevel.Offline:
                            Console.WriteLine($"________________________Replication Offline");
                            AppData.ReplicationStatus = "Offline";
                            break;
                        case ReplicatorActivityLevel.Stopped:
                            Console.WriteLine($"_______________________Replication stopped");
                            AppData.ReplicationStatus = "Stopped";
                            break;
                    }
                });
                // Start returns at once; later progress and errors arrive only through the
                // listener above.
                replicator.Start();
            }
            catch (Exception e)
            {
            }

        }

    }
}
