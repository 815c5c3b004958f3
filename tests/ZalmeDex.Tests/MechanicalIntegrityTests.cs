/*
 * Runs the Mechanical Integrity screens as the default user or the contract user, through
 * TestApp.Do commands that return the rendered screen as text. Open finds a task's row by its work
 * order number and opens it, Task reads the app's in-memory execution model for a task, and Photo
 * writes an image file for camera and gallery answers. ServerDoc polls the server's _changes feed
 * until a matching document appears, so tests that save, complete or attach can check what was
 * pushed as well as what the local database and AppData hold.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Couchbase.Lite;
using Couchbase.Lite.Query;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;
using ZalmeDex;

namespace ZalmeDex.Tests
{
    // The Mechanical Integrity jobs as demo.user runs them, on the tasks of stubs/Server/data/mi.json.
    public class MechanicalIntegrityTests
    {
        /// <summary>
        /// This id is put into personResponsibleIds of a task saved by a test, so the task shows in
        /// this user's list, and it is the value expected in executedBy.
        /// </summary>
        const string Me = "a0000000-0000-4000-8000-000000000001";

        // Logs in, opens the MI list and the row of the task with this work order number.
        static string Open(string taskId)
        {
            TestApp.LogIn();
            string list = TestApp.Do("tap Button_MITasks");
            // The list numbers each row as "#n"; the regex captures n for the row whose ID column
            // is this taskId followed by a space, so WO-1001 cannot match a longer number. The
            // list is passed as the failure message so a missing row shows the whole screen.
            var row = Regex.Match(list, @"#(\d+) ID: \| " + taskId + " ");
            Assert.True(row.Success, list);
            return TestApp.Do("item MyListView " + row.Groups[1].Value);
        }

        /// <summary>
        /// First throws if no execution model holds this task id.
        /// </summary>
        static MechanicalIntegrityTaskExecutionModel Task(string taskId) => AppData.MITaskExecutionList.First(t => t.taskId == taskId);

        static string Photo()
        {
            // The file goes under TestApp.Folder with a fresh GUID name, so every call yields a
            // distinct path.
            string path = Path.Combine(TestApp.Folder, Guid.NewGuid().ToString("N") + ".png");
            File.WriteAllBytes(path, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg=="));
            return path;
        }

        // The bucket's document on the stand-in Sync Gateway, once the app has pushed it (waits up to 10 s).
        static JObject ServerDoc(Func<JObject, bool> match)
        {
            using (var http = TestApp.Server())
            {
                for (int i = 0; i < 20; i++)
                {
                    // Each pass reads the whole feed from the start; DateParseHandling.None keeps
                    // date strings exactly as stored, which the executionDatetime assertions
                    // depend on.
                    var changes = JsonConvert.DeserializeObject<JObject>(http.GetStringAsync("/zalmedex/_changes?since=0").Result, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
                    // Each result's doc is copied with the change id added as _id, so match can
                    // test by id; results without a doc are skipped.
                    var doc = changes["results"].Select(r => r["doc"] is JObject d ? new JObject(d) { ["_id"] = r["id"] } : null).FirstOrDefault(d => d != null && match(d));
                    if (doc != null) return doc;
                    TestApp.Do("wait 0.5");
                }
            }
            // Returns null after the last try, so callers assert NotNull on the result.
            return null;
        }

        [Fact]
        public void The_list_shows_my_due_and_past_due_tasks_and_pull_to_refresh_reloads_it()
        {
            TestApp.LogIn();
            string list = TestApp.Do("tap Button_MITasks");
            // Row text of a due task, with every label and value in display order.
            Assert.Contains("WO-1001 | Task Description: | Quarterly pump inspection | Tag Number: | P-101 | Tag Description: | Ammonia recirculation pump | Due Date: | 06/30/2030", list);
            Assert.Contains("WO-2001 | Task Description: | Annual pump overhaul", list);
            Assert.DoesNotContain("P-103", list);
            // The two tasks get different row colours; WO-2001 is the past-due one, as the test
            // name says.
            Assert.Equal("#f9dede", Task("WO-2001").color);
            Assert.Equal("#deeef9", Task("WO-1001").color);

            // A new task document due in three days, with this user as responsible; its item tag's
            // taskId ITPM-9901 is expected to be listed as WO-9901.
            TestApp.Save(Guid.NewGuid().ToString(), new
            {
                documentType = "Mechanical Integrity Task", companyId = "c0000000-0000-4000-8000-000000000001", equipment = "General", taskType = "Inspection",
                taskDescription = "Walk-down", taskDueDate = TestApp.Day(3), noticeToDashboard = "7", noticeToDashboardUnit = "days", isActive = true, isDeleted = false,
                personResponsibleIds = new[] { Me }, steps = new string[0], itemTags = new[] { new { key = Guid.NewGuid(), value = "WALK-1", isExecuted = false, taskId = "ITPM-9901" } }
            });
            // Refreshing the list picks up the saved task without logging in again.
            Assert.Contains("WO-9901 | Task Description: | Walk-down", TestApp.Do("refresh MyListView"));
        }

        // demo.contractor's tasks (stubs/Server/data/contract-user.json), grouped per unit of the contract.
        [Fact]
        public void A_contract_users_list_shows_the_task_groups_and_opens_a_task()
        {
            TestApp.LogIn("demo.contractor", "contract123");
            string groups = TestApp.Do("tap Button_MITasks");
            // Each group header ends with the count of its tasks.
            Assert.Contains("Facility: North Plant / Process: Freezer Area (1)", groups);
            Assert.Contains("Facility: North Plant / Process: Engine Room (2)", groups);
            Assert.DoesNotContain("(refreshing)", TestApp.Do("refresh refreshview"));
            // Item 1 of the grouped view opens the second group, whose list holds WO-6101 at index
            // 1.
            Assert.Contains("WO-6101 | Task Description: | Receiver relief valve check", TestApp.Do("item ContractUserMITaskGroupedView 1"));
            Assert.Contains("Task ID: WO-6101", TestApp.Do("item itemsList1 1"));
        }

        [Fact]
        public void Search_finds_a_task_by_its_tag_number()
        {
            TestApp.LogIn();
            TestApp.Do("tap Button_MITasks");
            string found = TestApp.Do("enter Searchbartext P-102");
            Assert.Contains("WO-2001", found);
            Assert.DoesNotContain("WO-1001", found);
            // Clearing the search brings back the rows it had hidden.
            Assert.Contains("WO-1001", TestApp.Do("enter Searchbartext"));
        }

        [Fact]
        public void Opening_a_task_shows_its_details_and_resumes_its_saved_execution()
        {
            string detail = Open("WO-2001");
            Assert.Contains("Task Description: Annual pump overhaul", detail);
            Assert.Contains("Tag Description: Glycol pump", detail);
            Assert.Contains("Created By: Alex Turner", detail);
            // The saved execution of WO-2001 is resumed: the first step shows its recorded result
            // and text.
            string step = TestApp.Do("tap btnExecuteSteps");
            Assert.Contains("[x] Complete", step);
            Assert.Contains("Oil drained, 4 l", step);
        }

        [Fact]
        public void The_task_procedure_is_shown()
        {
            Open("WO-1001");
            Assert.Contains("WebView procedure: Pump inspection Lock out the pump.", TestApp.Do("tap btnProcedure"));
        }

        [Fact]
        public void A_linked_procedure_opens_its_file_in_the_image_or_document_viewer()
        {
            Open("WO-1001");
            // The item command names the row by index and by its text.
            TestApp.Do("item itemsListOfLinktoProcedure 0 Pump Lubrication SOP");
            // The first linked procedure opens on the image page, the second, whose screen names a
            // PDF file, on the PDF page.
            Assert.IsType<LogImageDetailsPage>(((NavigationPage)Application.Current.MainPage).CurrentPage);
            TestApp.Do("back");
            Assert.Contains("seal-replacement.pdf", TestApp.Do("item itemsListOfLinktoProcedure 1 Pump Seal Replacement"));
            Assert.IsType<LogPdfDetailsPage>(((NavigationPage)Application.Current.MainPage).CurrentPage);
        }

        [Fact]
        public void Open_PSI_opens_the_page_of_the_tasks_pump()
        {
            Open("WO-1001");
            Assert.Contains("=== < Process Safety Information ===", TestApp.Do("tap btnOpenPSI"));
        }

        [Fact]
        public void Executing_the_steps_records_result_as_found_as_left_and_information()
        {
            Open("WO-1001");
            // WO-1001 has three steps: the first needs As Found, the second As Left, and the third
            // is marked Incomplete with a comment and extra information.
            TestApp.Do("tap btnExecuteSteps");
            TestApp.Do("tap Complete");
            TestApp.Do("enter isFound dry");
            // Next moves the counter from 1 / 3 to 2 / 3.
            Assert.Contains("2 / 3", TestApp.Do("tap btn_next"));
            TestApp.Do("tap Complete");
            TestApp.Do("enter isLeft aligned");
            TestApp.Do("tap btn_next");
            TestApp.Do("tap Incomplete");
            TestApp.Do("enter Comment motor runs hot");
            TestApp.Do("enter txtAdditionalInformation 12 A");
            // After the last step, the Complete button must end its line right after its label,
            // i.e. with no "(disabled)"; carriage returns are removed so the newline matches on
            // any platform.
            Assert.Contains("Button btnComplete: [Complete]\n", TestApp.Do("tap btn_next").Replace("\r", ""));
            var steps = Task("WO-1001").steps;
            // Complete is recorded as "yes" and Incomplete as "no".
            Assert.Equal(new[] { "yes", "yes", "no" }, steps.Select(s => s.stepResult));
            Assert.Equal("dry", steps[0].asFound);
            Assert.Equal("aligned", steps[1].asLeft);
            Assert.Equal("12 A", steps[2].additionalInformation);
            Assert.Equal("motor runs hot", steps[2].comment);
        }

        [Fact]
        public void A_step_needs_a_result_a_comment_for_NA_and_its_required_fields()
        {
            Open("WO-1001");
            TestApp.Do("tap btnExecuteSteps");
            // Next checks in this order: a result is chosen, a comment exists for N/A, then As
            // Found for Complete; after each alert the page stays on step 1 of 3.
            Assert.Contains("Please choose Complete or Incomplete or N/A.", TestApp.Do("tap btn_next"));
            TestApp.Do("answer OK");
            TestApp.Do("tap N/A");
            Assert.Contains("Please Enter Comment.", TestApp.Do("tap btn_next"));
            TestApp.Do("answer OK");
            TestApp.Do("tap Complete");
            Assert.Contains("Please Enter As Found.", TestApp.Do("tap btn_next"));
            TestApp.Do("answer OK");
            Assert.Contains("1 / 3", TextScreen.Render());
        }

        [Fact]
        public void Photos_are_taken_picked_viewed_and_deleted_on_the_task_and_on_a_step()
        {
            Open("WO-1001");
            // Photos taken on the task page are added to listItems one row at a time.
            TestApp.Do("tap camera");
            Assert.Contains("listItems: 1 item", TestApp.Do("answer " + Photo()));
            string picked = Photo();
            TestApp.Do("tap GallaryImage");
            Assert.Contains("listItems: 2 items", TestApp.Do("answer " + picked));
            // Selecting the second row opens it with a trash toolbar item; tapping it leaves one
            // row.
            Assert.Contains("Toolbar: [trash.png]", TestApp.Do("item listItems 1"));
            Assert.Contains("listItems: 1 item", TestApp.Do("tap trash.png"));
            Assert.True(File.Exists(picked)); // the app deletes its own copy, not the picture in the gallery

            TestApp.Do("tap btnExecuteSteps");
            // A picture picked on a step page is stored on that step's model only.
            TestApp.Do("tap GallaryImage");
            Assert.Contains("listItems: 1 item", TestApp.Do("answer " + Photo()));
            Assert.Single(Task("WO-1001").steps[0].imagefile);
            Assert.Single(Task("WO-1001").imagefile); // the step's photo reaches only the step page
            TestApp.Do("item listItems 0");
            TestApp.Do("tap trash.png");
            // Deleting it from the step page empties the step's image list.
            Assert.Empty(Task("WO-1001").steps[0].imagefile);
        }

        [Fact]
        public void A_follow_up_action_item_is_raised_from_a_step()
        {
            Open("WO-1001");
            TestApp.Do("tap btnExecuteSteps");
            // The link icon opens the action item page for the current step.
            TestApp.Do("tap link");
            TestApp.Do("enter txtactionitem Replace the seal");
            TestApp.Do("pick papicker 0");
            // Picking the same person in both pickers raises an alert and keeps Save disabled
            // until they differ.
            Assert.Contains("Accountable person cannot be same as Responsible person.", TestApp.Do("pick prpicker 0"));
            TestApp.Do("answer OK");
            Assert.Contains("[Save] (disabled)", TextScreen.Render());
            TestApp.Do("pick prpicker 1");
            // The saved action item gets an id built as AI-<task id>-<number>.
            Assert.Contains("Entry action: \"AI-WO-1001-1\"", TestApp.Do("tap save"));
            var rows = QueryBuilder.Select(SelectResult.All()).From(DataSource.Database(CouchbaseReplicator.database))
                .Where(Expression.Property("actionnameid").EqualTo(Expression.String("AI-WO-1001-1"))).Execute().AllResults();
            // With SelectResult.All each row holds the whole document under the database's name,
            // hence the lookup by CouchbaseReplicator.dbName.
            var item = rows.Single()[CouchbaseReplicator.dbName].Dictionary;
            Assert.Equal("Action Item Tracking", item.GetString("documentType"));
            Assert.Equal("Replace the seal", item.GetString("actionitem"));
        }

        [Fact]
        public void Saving_progress_stores_the_execution_and_its_photo_on_the_server()
        {
            Open("WO-4001");
            TestApp.Do("tap btnExecuteSteps");
            TestApp.Do("tap Complete");
            TestApp.Do("tap btn_next");
            TestApp.Do("tap camera");
            TestApp.Do("answer " + Photo());
            // Saving progress returns to the MI task list.
            Assert.Contains("=== < MI Tasks ===", TestApp.Do("tap btnSave"));
            var execution = ServerDoc(d => (string)d["documentType"] == "Mechanical Integrity Task Execution" && (string)d["taskId"] == "WO-4001");
            Assert.NotNull(execution);
            Assert.Equal("yes", (string)execution["steps"][0]["stepResult"]);
            // A partial save leaves executionDatetime at DateTime.MinValue as serialized, unlike
            // completion, which stamps the current date.
            Assert.Equal("0001-01-01T00:00:00", (string)execution["executionDatetime"]);
            string fileid = (string)execution["files"][0]["fileid"];
            // The photo's file document must also reach the server, carrying its file property.
            Assert.NotNull(ServerDoc(d => (string)d["_id"] == fileid && d["file"] != null));

            // The same task is reopened by its tag number and saved again.
            TestApp.Do("enter Searchbartext P-104");
            TestApp.Do("item MyListView 0");
            Assert.Contains("=== < MI Tasks ===", TestApp.Do("tap btnSave"));
            Assert.Equal(fileid, CouchbaseReplicator.database.GetDocument((string)execution["_id"]).GetArray("files").GetDictionary(0)?.GetString("fileid")); // a re-save keeps the photo
        }

        [Fact]
        public void Completing_a_task_marks_its_tag_executed_on_the_server()
        {
            TestApp.LogIn();
            TestApp.Do("tap Button_MITasks");
            TestApp.Do("enter Searchbartext P-105");
            TestApp.Do("item MyListView 0");
            TestApp.Do("tap btnExecuteSteps");
            TestApp.Do("tap Complete");
            TestApp.Do("tap btn_next");
            Assert.Contains("Task Executed.", TestApp.Do("tap btnComplete"));
            Assert.Contains("MyListView: 0 items", TestApp.Do("answer Done")); // the last task shown leaves the list
            // Matching on the executed flag makes ServerDoc wait for the completed version of the
            // task rather than any earlier copy.
            var task = ServerDoc(d => (string)d["id"] == "70000000-0000-4000-8000-000000000005" && (bool)d["itemTags"][0]["isExecuted"]);
            Assert.NotNull(task);
            Assert.Equal("WO-5001", (string)task["itemTags"][0]["executed"][0]["taskId"]);
            // Completing adds exactly one entry to completedTasks.
            Assert.Single(task["completedTasks"]);
            var execution = ServerDoc(d => (string)d["documentType"] == "Mechanical Integrity Task Execution" && (string)d["taskId"] == "WO-5001");
            Assert.Equal(Me, (string)execution["executedBy"]);
            // Only the date part is compared, as local time, so the check does not depend on the
            // time of day.
            Assert.StartsWith(DateTime.Now.ToString("yyyy-MM-dd"), (string)execution["executionDatetime"]);
        }

        [Fact]
        public void Completion_is_refused_while_a_flagged_field_of_a_step_is_empty()
        {
            Open("WO-1001");
            TestApp.Do("tap btnExecuteSteps");
            // Three N/A steps, each with a comment, pass the per-step checks and leave the
            // execution at the last step.
            foreach (var _ in Enumerable.Range(0, 3))
            {
                TestApp.Do("tap N/A");
                TestApp.Do("enter Comment skipped");
                TestApp.Do("tap btn_next");
            }
            // Completion still checks the flagged fields of every step, even those marked N/A, so
            // As Found of step one is reported first.
            Assert.Contains("As Found should not be empty in Execution Steps.", TestApp.Do("tap btnComplete"));
            TestApp.Do("answer OK");
            TestApp.Do("tap btnExecuteSteps");
            // Filling As Found on step one and going back leaves only As Left missing, which
            // completion now reports.
            TestApp.Do("enter isFound wet");
            TestApp.Do("tap btn_next");
            TestApp.Do("back");
            Assert.Contains("As Left should not be empty in Execution Steps.", TestApp.Do("tap btnComplete"));
            TestApp.Do("answer OK");
            // Neither refusal marks the task's tag executed.
            Assert.False(Task("WO-1001").task.itemTags[0].isExecuted);
        }
    }
}
