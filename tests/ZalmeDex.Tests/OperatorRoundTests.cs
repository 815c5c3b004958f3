/*
 * Runs the operator round screens as the demo user against the test server. Rounds are seeded by
 * posting renamed copies of a daily round to the server's _bulk_docs endpoint; replication brings
 * them in at login or after a wait, and a test opens one by searching the round list for its
 * title. Readings are entered row by row in rview. Results are checked on the screen, in
 * AppData.OperatorRoundExecutionList and in the local or server documents. A partial save links
 * the round to an execution document through currentExecutionDocumentId; completing the round
 * marks it executed and takes it off the list.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;
using ZalmeDex;

namespace ZalmeDex.Tests
{
    // Operator Rounds (jobs 38-46) as demo.user runs them; rounds of data/rounds.json, daily ones posted to the server with today's date.
    public class OperatorRoundTests
    {
        // A copy of the daily round of rounds.json, due today, posted to the server as the round's planner would.
        static string PostDailyRound(string title, bool twoCompressors = false)
        {
            // Fetches the template round from the server by id; it is changed only as a JObject in
            // memory and then posted under a new id.
            var round = TestApp.OnServer("72000000-0000-4000-8000-000000000001");
            // With twoCompressors, a second tag is added to the first item's tags, so the rows
            // after it in rview move down by one; the comment test counts on this.
            if (twoCompressors) ((JArray)round["items"][0]["itemTag"]).Add(new JObject { ["id"] = "71000000-0000-4000-8000-000000000002", ["tagname"] = "C-102" });
            // A fresh id, together with the title-based roundId, makes each posted copy a separate
            // round that can be found by its title.
            round["id"] = Guid.NewGuid().ToString();
            round["title"] = title;
            round["roundId"] = "OR-" + title;
            // Due at noon today, so the list's due-today rule for daily rounds accepts it.
            round["roundDueDate"] = DateTime.Now.ToString("yyyy-MM-dd") + "T12:00:00";
            // .Result blocks until the server answers, and EnsureSuccessStatusCode throws on a
            // failed post, which ends the test at once.
            TestApp.Server().PostAsync("/zalmedex/_bulk_docs", new StringContent(new JObject { ["docs"] = new JArray(round) }.ToString(), Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
            return (string)round["id"];
        }

        static string OpenRound(string title)
        {
            // Filters by title so the wanted round becomes item 0, then opens it and returns its
            // screen.
            TestApp.Do("enter Searchbartext " + title);
            return TestApp.Do("item OpListView 0");
        }

        /// <summary>
        /// Reads one string property of a local document, or null when the document is not there.
        /// </summary>
        static string Local(string id, string key) => CouchbaseReplicator.database.GetDocument(id)?.GetString(key);

        [Fact]
        public void Job38_see_my_rounds_due_and_sync_data()
        {
            // Posted before login so the first sync brings it in.
            PostDailyRound("Boiler-Round");
            TestApp.LogIn();
            var list = TestApp.Do("tap Button_OR");
            Assert.Contains("Boiler-Round", list);
            Assert.Contains("Freezer Area Weekly Round", list);
            Assert.DoesNotContain("Ammonia Leak Check", list);      // executed
            Assert.DoesNotContain("Engine Room Daily Round", list); // daily, not due today

            // Posted after login, so it shows only after a replication wait and a Sync Data
            // refresh.
            PostDailyRound("Late-Round");
            TestApp.Do("wait 2");
            Assert.Contains("Late-Round", TestApp.Do("tap Sync Data"));
        }

        [Fact]
        public void Job39_find_a_round_by_title()
        {
            TestApp.LogIn();
            TestApp.Do("tap Button_OR");
            var list = TestApp.Do("enter Searchbartext Freezer");
            Assert.Contains("OpListView: 1 item", list);
            Assert.Contains("#0 Freezer Area Weekly Round", list);
        }

        [Fact]
        public void Job40_44_readings_saved_as_partial_round_are_resumed()
        {
            var id = PostDailyRound("Resume-Round");
            TestApp.LogIn();
            TestApp.Do("tap Button_OR");
            var round = OpenRound("Resume-Round");
            Assert.Contains("Screw compressor, high stage", round);
            Assert.Contains("Section Title:", round);
            Assert.Contains("Machine Room Walkthrough", round);
            // Opening row 0's link expands its readings for entry.
            Assert.Contains("Suction Pressure (psig)", TestApp.Do("item rview 0 link"));
            TestApp.Do("enter Data 22");
            // Ticks the out-of-service box of the second row.
            TestApp.Do("item rview 1 switchMember");

            // Saving a partial round goes back to the round list.
            Assert.Contains("OpListView", TestApp.Do("tap btnImComplete"));
            // The partial save creates an execution document and stores its id in the round. The
            // execution is Partial locally and, once replicated, on the server, where the round
            // holds the same link.
            string executionId = Local(id, "currentExecutionDocumentId");
            Assert.False(string.IsNullOrEmpty(executionId));
            Assert.Equal("Partial", Local(executionId, "status"));
            TestApp.Do("wait 2");
            Assert.Equal("Partial", (string)TestApp.OnServer(executionId)["status"]);
            Assert.Equal(executionId, (string)TestApp.OnServer(id)["currentExecutionDocumentId"]);

            // Reopening must load the saved execution, so the reading and the out-of-service tick
            // come back.
            round = OpenRound("Resume-Round");
            Assert.Contains("Ammonia recirculation pump", round);
            Assert.Contains("entryData: \"22\"", TestApp.Do("item rview 0 link"));
            // items[1] is the second row, the one ticked above.
            var pump = AppData.OperatorRoundExecutionList.First(r => r.round.title == "Resume-Round").items[1];
            Assert.True(pump.IsOutofservice);
            Assert.Equal("checked_checkbox.png", pump.IsOutofserviceImageSource);
        }

        // A round that is gone from the device when its readings are saved: the page says the save failed.
        [Fact]
        public void Job40_a_partial_save_that_fails_is_told()
        {
            var id = PostDailyRound("Gone-Round");
            TestApp.LogIn();
            TestApp.Do("tap Button_OR");
            OpenRound("Gone-Round");
            // With the network off, the round is removed from the device while its page is still
            // open, so the save finds no round and must show the failure alert.
            TestApp.Do("network off");
            CouchbaseReplicator.database.Delete(CouchbaseReplicator.database.GetDocument(id));
            TestApp.Do("tap btnImComplete");
            Assert.Equal("The round could not be saved.", TextScreen.Pending?.Message);
        }

        [Fact]
        public void Job41_equipment_out_of_service()
        {
            PostDailyRound("Oos-Round");
            TestApp.LogIn();
            TestApp.Do("tap Button_OR");
            OpenRound("Oos-Round");
            // Ticking out of service on row 0 shows the checked image and fills each of its
            // readings with OOS/OFF, both on screen and in the execution list.
            Assert.Contains("switchMember: [checked_checkbox.png]", TestApp.Do("item rview 0 switchMember"));
            var screen = TestApp.Do("item rview 0 link");
            // Splitting on the marker gives one more part than it has occurrences, so Length - 1
            // counts them: three parts mean two readings.
            Assert.Equal(2, screen.Split("entryData: \"OOS/OFF\"").Length - 1);
            Assert.All(AppData.OperatorRoundExecutionList.First(r => r.round.title == "Oos-Round").items[0].items, r => Assert.Equal("OOS/OFF", r.comment));
        }

        [Fact]
        public void Job42_comment_on_a_reading()
        {
            PostDailyRound("Comment-Round", twoCompressors: true);
            TestApp.LogIn();
            TestApp.Do("tap Button_OR");
            OpenRound("Comment-Round");
            TestApp.Do("item rview 2 link"); // P-201, after C-101 and C-102
            // The comment editor opens from the row's screen.
            Assert.Contains("Editor Comment", TestApp.Do("tap Comments"));
            TestApp.Do("enter Comment Vibration high");
            TestApp.Do("tap Save");
            var items = AppData.OperatorRoundExecutionList.First(r => r.round.title == "Comment-Round").items;
            // The comment lands only on that row's first reading; the row before it keeps an empty
            // comment.
            Assert.Equal("Vibration high", items[2].items[0].comment);
            Assert.Equal("", items[1].items[0].comment);
        }

        [Fact]
        public void Job43_follow_up_action_item_on_a_reading()
        {
            PostDailyRound("Action-Round");
            TestApp.LogIn();
            TestApp.Do("tap Button_OR");
            OpenRound("Action-Round");
            TestApp.Do("item rview 1 link");
            // ic_link on an open row leads to the action item form.
            Assert.Contains("Add Action Item", TestApp.Do("tap ic_link"));
            TestApp.Do("enter txtactionitem Check pump seal");
            TestApp.Do("enter txtbackground Amps above normal");
            TestApp.Do("pick papicker 0");
            TestApp.Do("pick prpicker 1");
            TestApp.Do("tap save");
            TestApp.Do("item rview 1 link");
            // The expected action id is built from AI- and the round's roundId, here
            // OR-Action-Round.
            Assert.Contains("action: AI-OR-Action-Round-11", TestApp.Do("item rview 1 link"));
            var doc = CouchbaseReplicator.database.GetDocument(FindActionItem("AI-OR-Action-Round-11"));
            Assert.Equal("Check pump seal", doc.GetString("actionitem"));
            Assert.Equal("Other", doc.GetString("actionname"));
        }

        static string FindActionItem(string actionnameid)
        {
            // Queries the local database for the id of the document whose actionnameid matches.
            var rows = Couchbase.Lite.Query.QueryBuilder.Select(Couchbase.Lite.Query.SelectResult.Expression(Couchbase.Lite.Query.Meta.ID))
                .From(Couchbase.Lite.Query.DataSource.Database(CouchbaseReplicator.database))
                .Where(Couchbase.Lite.Query.Expression.Property("actionnameid").EqualTo(Couchbase.Lite.Query.Expression.String(actionnameid))).Execute().AllResults();
            // Single throws if no document or more than one matches, which fails the test.
            return rows.Single().GetString("id");
        }

        [Fact]
        public void Job45_complete_the_round_only_with_every_reading()
        {
            var id = PostDailyRound("Complete-Round");
            TestApp.LogIn();
            TestApp.Do("tap Button_OR");
            OpenRound("Complete-Round");
            // Completing with no readings entered is refused.
            TestApp.Do("tap btnComplete");
            Assert.Equal("Please complete all steps to Proceed.", TextScreen.Pending.Message);
            while (TextScreen.Pending != null) TestApp.Do("answer OK");
            Assert.Equal("", Local(id, "currentExecutionDocumentId"));

            TestApp.Do("item rview 0 link");
            // Row 0 holds two readings, entered by index through the #n suffix.
            TestApp.Do("enter entryData#0 22");
            TestApp.Do("enter entryData#1 150");
            TestApp.Do("item rview 0 link");
            TestApp.Do("item rview 1 link");
            TestApp.Do("enter Data 14");
            TestApp.Do("item rview 1 link");
            TestApp.Do("item rview 2 link");
            TestApp.Do("enter Data no");
            // With every reading filled in, completion confirms, and Done returns to an empty list
            // without this round.
            TestApp.Do("tap btnComplete");
            Assert.Equal("Task Executed.", TextScreen.Pending.Message);
            Assert.Contains("OpListView: 0 items", TestApp.Do("answer Done"));
            Assert.DoesNotContain(AppData.OperatorRoundExecutionList, r => r.round.title == "Complete-Round");

            // The round keeps its execution link and is flagged executed. The execution stores
            // each reading as text, so the second reading of the first row holds 150.
            string executionId = Local(id, "currentExecutionDocumentId");
            Assert.True(CouchbaseReplicator.database.GetDocument(id).GetBoolean("isExecuted"));
            Assert.Equal("Complete", Local(executionId, "status"));
            Assert.Equal("150", CouchbaseReplicator.database.GetDocument(executionId).GetArray("items").GetDictionary(0).GetArray("items").GetDictionary(1).GetString("data"));
        }

        // demo.contractor's only round (stubs/Server/data/contract-user.json), grouped per unit: once completed, its group leaves the list.
        [Fact]
        public void Job45_a_contract_users_completed_last_round_leaves_the_list()
        {
            TestApp.LogIn("demo.contractor", "contract123");
            // The contractor's rounds are grouped per unit, with the count in the group header.
            Assert.Contains("Process: Engine Room (1)", TestApp.Do("tap Button_OR"));
            // Opens the first group, then its first round.
            TestApp.Do("item ContractUserORGroupedView 0");
            TestApp.Do("item itemsList1 0");
            TestApp.Do("item rview 0 link");
            TestApp.Do("enter Data 22");
            TestApp.Do("item rview 0 link");
            TestApp.Do("item rview 1 link");
            TestApp.Do("enter Data no");
            TestApp.Do("tap btnComplete");
            // After Done the unit's group is gone, because its only round was completed.
            Assert.DoesNotContain("Engine Room", TestApp.Do("answer Done"));
        }

        [Fact]
        public void Job46_previous_rounds_data()
        {
            TestApp.LogIn();
            TestApp.Do("tap Button_OR");
            // Opens the weekly Freezer round, which already has a completed execution.
            OpenRound("Freezer");
            Assert.Contains("entryData: \"\"", TestApp.Do("item rview 0 link")); // a completed execution is not resumed
            // Previous data opens on the first of five pages and shows who completed the round and
            // each reading with its value and status.
            var previous = TestApp.Do("tap prev_round_data");
            Assert.Contains("(1 / 5)", previous);
            Assert.Contains("Completed By: Dana Miller", previous);
            Assert.Contains("Discharge Pressure (psig) 150 normal", previous);
            // Another page has no data and says so.
            Assert.Contains("Data not generated yet.", TestApp.Do("page 1"));
        }
    }
}
