/*
 * Exercises start-up, login and the main menu through the whole App. TestApp.Launch starts the app
 * again, Enter fills the login form, and checks read the screen text, the alert waiting in
 * TextScreen, the top page and the local databases. Login outcomes depend on the server's answer
 * and on the account kept from the last online login. Replication status is polled through AppData
 * while the network is switched, the app put to sleep and resumed, and the replicator stopped. The
 * version provider and the login URL are swapped for some tests and put back in finally blocks.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Couchbase.Lite.Query;
using Xamarin.Forms;
using Xunit;
using ZalmeDex;
using ZalmeDex.ConsoleHead;
using ZalmeDex.Views;

namespace ZalmeDex.Tests
{
    // Start-up, login and the main menu, driven through the real App as the head starts it.
    public class StartTests
    {
        /// <summary>
        /// Version provider that returns a fixed low version, so start-up raises the update prompt.
        /// </summary>
        class OldVersion : IAppVersionProvider
        {
            public string GetVersion() => "0.0.1";
        }

        /// <summary>
        /// When TopPage is a navigation page, the page shown is its current page.
        /// </summary>
        static Page Top() => Application.Current.TopPage is NavigationPage nav ? nav.CurrentPage : Application.Current.TopPage;

        static bool Eventually(Func<bool> condition)
        {
            // Polls up to 100 times at 100 ms, about ten seconds, and stops early once the
            // condition holds; the last check decides the result.
            for (int i = 0; i < 100 && !condition(); i++) Thread.Sleep(100);
            return condition();
        }

        /// <summary>
        /// Counts the local documents of type RegisteredUser.
        /// </summary>
        static int RegisteredUsers() => QueryBuilder.Select(SelectResult.Expression(Meta.ID))
            .From(DataSource.Database(CouchbaseReplicator.database))
            .Where(Expression.Property("documentType").EqualTo(Expression.String("RegisteredUser"))).Execute().AllResults().Count;

        static string Enter(string user, string password)
        {
            TestApp.Do("enter Entry_Username " + user);
            TestApp.Do("enter Entry_Password " + password);
            return TestApp.Do("tap Button_Login");
        }

        [Fact]
        public void Login_online_warns_on_empty_fields_refuses_a_wrong_password_and_opens_the_menu()
        {
            TestApp.Launch();
            // With both fields empty, tapping Login shows both field warnings instead of logging
            // in.
            string screen = TestApp.Do("tap Button_Login");
            Assert.Contains("Grid Warning_Username:", screen);
            Assert.Contains("Grid Warning_Password:", screen);

            Enter("demo.user", "wrong");
            Assert.Equal("Login Failed", TextScreen.Pending.Title);
            Assert.Equal("Wrong credentials, Please try again.", TextScreen.Pending.Message);
            TestApp.Do("answer OK");

            TestApp.Do("enter Entry_Password demo123");
            screen = TestApp.Do("tap Button_Login");
            Assert.Contains("=== PSI Access ===", screen);
            Assert.IsType<MainPage>(Top());
            // Polled, since the registration may be written only after the menu appears.
            Assert.True(Eventually(() => RegisteredUsers() > 0));
        }

        [Fact]
        public void Login_offline_accepts_only_the_last_online_account()
        {
            TestApp.LogIn();
            // The first online login keeps the account; the relaunch with the network off then
            // logs in offline against it.
            TestApp.Launch();
            TestApp.Do("network off");

            Enter("demo.user", "other");
            Assert.Equal("Wrong credentials, Please try again.", TextScreen.Pending.Message);
            TestApp.Do("answer OK");

            string screen = Enter("demo.user", "demo123");
            Assert.IsType<MainPage>(Top());
            // The offline banner shows the menu opened without the network.
            Assert.Contains("ConnectionView test:", screen);
        }

        [Fact]
        public void Remember_me_fills_the_next_start_and_unticking_forgets()
        {
            TestApp.Launch();
            TestApp.Do("enter Entry_Username demo.user");
            TestApp.Do("enter Entry_Password demo123");
            TestApp.Do("tap Checkbox_Rememberme");
            TestApp.Do("tap Button_Login");
            // The password is kept in the device's secure storage, not in the app's database.
            var db = DependencyService.Get<IDatabaseConnection>().DbConnection();
            // Both login tables are counted, and no row in either may hold a password.
            Assert.Equal(0, db.ExecuteScalar<int>("select count(*) from Login where Password is not null") + db.ExecuteScalar<int>("select count(*) from LoginInfo where password is not null"));

            // Relaunching fills the form from the remembered login, with the password masked.
            string screen = TestApp.Launch();
            Assert.Contains("Entry Entry_Username: \"demo.user\"", screen);
            Assert.Contains("Entry Entry_Password: \"*******\"", screen);
            Assert.Contains("Checkbox_Rememberme: [x]", screen);

            // Unticking on the filled form is enough for the next launch to start blank.
            TestApp.Do("tap Checkbox_Rememberme");
            screen = TestApp.Launch();
            Assert.Contains("Entry Entry_Username: \"\"", screen);
            Assert.Contains("Checkbox_Rememberme: [ ]", screen);
        }

        [Fact]
        public void Offline_banner_follows_the_network_and_replication_restarts()
        {
            TestApp.LogIn();
            // Replication must reach Idle once connected.
            Assert.True(Eventually(() => AppData.ReplicationStatus == "Idle"));

            Assert.Contains("ConnectionView test:", TestApp.Do("network off"));
            Assert.True(Eventually(() => AppData.ReplicationStatus == "Offline"));
            Assert.DoesNotContain("ConnectionView test:", TestApp.Do("network on"));
            Assert.True(Eventually(() => AppData.ReplicationStatus == "Idle"));

            // App.OnResume checks at once, then the background service the head registers keeps checking.
            TestApp.Do("sleep");
            // The replicator is stopped while the app sleeps, so resume must start it again.
            CouchbaseReplicator.stopCBReplicator();
            Assert.True(Eventually(() => AppData.ReplicationStatus == "Stopped"));
            TestApp.Do("resume");
            Assert.True(Eventually(() => AppData.ReplicationStatus == "Idle"));
            // Stopped again with no resume, so only the background check can restart it within the
            // six-second wait.
            CouchbaseReplicator.stopCBReplicator();
            Assert.True(Eventually(() => AppData.ReplicationStatus == "Stopped"));
            TestApp.Do("wait 6");
            Assert.True(Eventually(() => AppData.ReplicationStatus == "Idle"));
            TestApp.Do("sleep");
        }

        [Fact]
        public void An_older_app_is_told_to_update_and_UPDATE_opens_the_store()
        {
            var output = new StringWriter();
            var console = Console.Out;
            // Swapped in for this test only; finally puts the real provider back even if an
            // assertion fails.
            DependencyService.Register<IAppVersionProvider, OldVersion>();
            try
            {
                TestApp.LogIn();
                Assert.Equal("Application update", TextScreen.Pending.Title);
                // Console output is captured only while UPDATE is answered, where the opened store
                // link is printed.
                Console.SetOut(output);
                TestApp.Do("answer UPDATE");
            }
            finally
            {
                Console.SetOut(console);
                DependencyService.Register<IAppVersionProvider, AppVersionProvider>();
            }
            Assert.Contains("Open URI: https://play.google.com/store/apps/details?id=com.RALLAZO.JalteLor", output.ToString());
            // Answering the prompt also clears the version error flag.
            Assert.False(AppData.ShowVersionError);
        }

        [Fact]
        public void Each_menu_button_opens_its_area()
        {
            TestApp.LogIn();
            // Each button must push its page, and back must return to the menu before the next
            // button is tried.
            var areas = new (string Button, Type Page)[]
            {
                ("Button_MITasks", typeof(ZalmeDex.List)), ("Button_WorkPermite", typeof(SelectHotworkType)),
                ("Button_OR", typeof(OperatorRoundList)), ("Button_Logs", typeof(LogsPage)), ("Button_Contractors", typeof(ContractorsView)),
            };
            foreach (var area in areas)
            {
                TestApp.Do("tap " + area.Button);
                Assert.IsType(area.Page, Top());
                TestApp.Do("back");
                Assert.IsType<MainPage>(Top());
            }
        }

        [Fact]
        public void Login_branches_on_the_server_answer()
        {
            // 200: the account is kept for offline use, with the server's bucket and gateway.
            TestApp.LogIn();
            // Reads the account kept in the local database by the online login.
            var info = new LoginInfoDataAccess().GetLoginInfo();
            Assert.Equal("demo.user", info.username);
            Assert.Equal("demo123", info.password);
            // The gateway URL is the server URL followed by the bucket name.
            Assert.Equal(TestApp.ServerUrl + "/" + info.cbbucket, info.sgurl);

            // Status 0 (server unreachable): "Please try again".
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string closed = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // The login URL is taken from this variable; finally resets it so later logins reach
            // the test server.
            Environment.SetEnvironmentVariable("ZALMEDEX_LOGIN_URL", closed);
            try
            {
                TestApp.Launch();
                Enter("demo.user", "demo123");
                // The expected message starts with a space.
                Assert.Equal(" Please try again.", TextScreen.Pending.Message);
            }
            finally
            {
                Environment.SetEnvironmentVariable("ZALMEDEX_LOGIN_URL", TestApp.ServerUrl);
            }

            // 401 for the password kept from the last login (changed on the server since): accepted from the kept account.
            info.password = "old-password";
            new LoginInfoDataAccess().UpdateLoginInfo(info);
            TestApp.Launch();
            Enter("demo.user", "old-password");
            Assert.IsType<MainPage>(Top());
        }
    }
}
