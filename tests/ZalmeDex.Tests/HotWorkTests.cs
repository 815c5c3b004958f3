/*
 * Drives the hot work pages through TestApp: choosing a facility, filling in and creating a
 * permit, and uploading a scanned permit file. Each test logs in and taps Button_WorkPermite to
 * reach the facility step, then checks the screen text, AppData, the local Couchbase document and
 * the copy pushed to the server. The facility picked first decides which people the form offers
 * and which facility the saved permit is filed under. FillPermit fills the fields Create Permit
 * needs, and Permits reads the resulting documents back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Couchbase.Lite;
using Couchbase.Lite.Query;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;
using ZalmeDex;

namespace ZalmeDex.Tests
{
    // Hot Work permits (jobs 35-37): SelectHotworkType, HotWorkPermission and UploadHotworkPermit driven as a user drives them.
    public class HotWorkTests
    {
        /// <summary>
        /// Ids of the two facilities the supervisor can choose from.
        /// </summary>
        const string North = "f0000000-0000-4000-8000-000000000001", South = "f0000000-0000-4000-8000-000000000002";

        // The "Hot Work" documents of the local database.
        static List<Document> Permits() =>
            QueryBuilder.Select(SelectResult.Expression(Meta.ID)).From(DataSource.Database(CouchbaseReplicator.database))
                .Where(Expression.Property("documentType").EqualTo(Expression.String("Hot Work"))).Execute().AllResults()
                .Select(r => CouchbaseReplicator.database.GetDocument(r.GetString(0))).ToList();

        /// <summary>
        /// person and manager are picker indices; the screen returned is the one after the last
        /// pick, which shows whether Create Permit is on.
        /// </summary>
        static string FillPermit(string workArea, int person, int manager)
        {
            TestApp.Do("enter txteditor " + workArea);
            TestApp.Do("enter txtLELReading 4.5");
            // The ammonia value is kept as typed text, while the LEL reading must parse as a
            // number.
            TestApp.Do("enter txtAmmomia 10 ppm");
            TestApp.Do("pick label_person_name " + person);
            return TestApp.Do("pick label_Manager_name " + manager);
        }

        [Fact]
        public void Job35_user_with_several_facilities_picks_one()
        {
            TestApp.LogIn("demo.supervisor", "super123");
            string screen = TestApp.Do("tap Button_WorkPermite");
            // A user with two facilities gets a picker and can't create a permit until one is
            // chosen.
            Assert.Contains("Picker Facility_name: < Select Option > (2 items)", screen);
            Assert.Contains("[Create Hot Work Permit] (disabled)", screen);

            screen = TestApp.Do("pick Facility_name South Plant");

            // "\r" is dropped so the check works with either line ending; the button text followed
            // directly by a line end means it has no "(disabled)" mark.
            Assert.Contains("[Create Hot Work Permit]\n", screen.Replace("\r", ""));
            // The choice is kept in AppData for the later pages.
            Assert.Equal(("South Plant", South), (AppData.Facilityname, AppData.Facilityid));
        }

        [Fact]
        public void One_facility_is_taken_by_itself_and_none_disables_both_buttons()
        {
            TestApp.LogIn();
            string screen = TestApp.Do("tap Button_WorkPermite");
            // With a single facility no picker appears and that facility is taken without asking.
            Assert.DoesNotContain("Facility_name", screen);
            Assert.DoesNotContain("(disabled)", screen);
            Assert.Equal(North, AppData.Facilityid);

            TestApp.Do("back");
            // Emptying the facility list leads to the alert and disables both buttons.
            AppData.facilitydata = new List<Facility>();
            screen = TestApp.Do("tap Button_WorkPermite");
            Assert.Equal("No Facility Id is Found for user.", TextScreen.Pending?.Message);
            Assert.Contains("[Upload Hot Work Permit] (disabled)", screen);
            Assert.Contains("[Create Hot Work Permit] (disabled)", screen);
        }

        [Fact]
        public void Job36_create_permit_saves_the_hot_work_document_and_pushes_it()
        {
            TestApp.LogIn();
            TestApp.Do("tap Button_WorkPermite");
            // The create button on the facility page has the same name, so the second tap opens
            // the permit form.
            TestApp.Do("tap Button_WorkPermite");
            TestApp.Do("pick ansPicker Yes");
            TestApp.Do("item ansPicker1 1");
            string screen = FillPermit("Compressor room weld", 0, 1);
            Assert.Contains("Button btnCompleted: [Create Permit]\n", screen.Replace("\r", ""));

            screen = TestApp.Do("tap btnCompleted");

            Assert.Contains("=== < Hot Work Permit ===", screen);
            // OnServer fetches the pushed copy by id, and the fields are checked on that copy
            // rather than in the local store.
            var permit = TestApp.OnServer(AppData.HotWorkPermit[0].id);
            Assert.NotNull(permit);
            Assert.Equal("Hot Work", (string)permit["documentType"]);
            // The LEL reading is stored as the number 4.5, the ammonia reading as the typed text.
            Assert.Equal(("Compressor room weld", 4.5, "10 ppm"), ((string)permit["workArea"], (double)permit["lelReading"], (string)permit["ammonia"]));
            // The answers are stored in lower case: yes, no and na.
            Assert.Equal(("yes", "no", "na"), ((string)permit["answerAreaGasTest"], (string)permit["answerEquipmentDepressEvacPurged"], (string)permit["answerFRCRequired"]));
            // The person and manager picked by indices 0 and 1 are stored as ids.
            Assert.Equal(("a0000000-0000-4000-8000-000000000001", "a0000000-0000-4000-8000-000000000002"), ((string)permit["personResponsibleId"], (string)permit["maintenanceManagerId"]));
            Assert.Equal((North, "North Plant"), ((string)permit["facilityId"], (string)permit["facilityName"]));
        }

        [Fact]
        public void Permit_checks_required_fields_distinct_people_and_the_chosen_facility()
        {
            TestApp.LogIn("demo.supervisor", "super123");
            TestApp.Do("tap Button_WorkPermite");
            TestApp.Do("pick Facility_name North Plant");
            string screen = TestApp.Do("tap Button_WorkPermite");
            // North Plant offers three people.
            Assert.Contains("Picker label_person_name: < Select Option > (3 items)", screen);

            // A missing reading keeps Create Permit off.
            TestApp.Do("enter txteditor Pipe rack");
            TestApp.Do("enter txtLELReading 1");
            TestApp.Do("pick label_person_name 0");
            Assert.Contains("[Create Permit] (disabled)", TestApp.Do("pick label_Manager_name 1"));

            // The same person as manager is refused.
            TestApp.Do("enter txtAmmomia 0");
            // Picking index 0 in both fields makes the manager the same person as the one
            // responsible.
            screen = TestApp.Do("pick label_Manager_name 0");
            Assert.Equal("You select same person name & manager name. Please select another.", TextScreen.Pending?.Message);
            TestApp.Do("answer OK");
            Assert.Contains("[Create Permit] (disabled)", screen);

            // Back out, pick the other facility: its people, and the permit is filed under it.
            TestApp.Do("back");
            TestApp.Do("pick Facility_name South Plant");
            screen = TestApp.Do("tap Button_WorkPermite");
            // The form shows the facility picked on the previous page.
            Assert.Contains("Entry txtFacility: \"South Plant\"", screen);
            FillPermit("Boiler flue", 0, 1);
            // A reading typed with its unit is refused with a message, not a crash.
            TestApp.Do("enter txtLELReading 5%");
            TestApp.Do("tap btnCompleted");
            Assert.Equal("Please enter a valid LEL reading.", TextScreen.Pending?.Message);
            TestApp.Do("answer OK");
            // After the alert, a plain number is accepted and the permit is saved.
            TestApp.Do("enter txtLELReading 4.5");
            TestApp.Do("tap btnCompleted");
            var permit = CouchbaseReplicator.database.GetDocument(AppData.HotWorkPermit[0].id);
            Assert.Equal((South, "South Plant"), (permit.GetString("facilityId"), permit.GetString("facilityName")));
            // People are stored as a name with the email address in brackets.
            Assert.Equal(("Sam Ortiz (demo.supervisor@zalmefoods.example)", "Lee Chen (lee.chen@zalmefoods.example)"), (permit.GetString("personResponsible"), permit.GetString("maintenanceManager")));
        }

        [Fact]
        public void Job37_upload_permit_stores_the_picked_file_and_a_hot_work_document()
        {
            TestApp.LogIn();
            string file = Path.Combine(TestApp.Folder, "permit-0042.pdf");
            File.WriteAllText(file, "%PDF-1.4 hot work permit scan");
            TestApp.Do("tap Button_WorkPermite");
            Assert.Contains("[Upload Hot Work Permit] (disabled)", TestApp.Do("tap Button_MITasks"));

            TestApp.Do("tap btnSelectFile");
            // The file chooser is answered with a full path, but only the file name is shown.
            Assert.Contains("lblFileName: permit-0042.pdf", TestApp.Do("answer " + file));
            string screen = TestApp.Do("tap btnUpload");

            Assert.Contains("=== < Hot Work Permit ===", screen);
            // The new permit is found by the filename kept in its document dictionary.
            var permit = Permits().Single(p => p.GetDictionary("document")?.GetString("filename") == "permit-0042.pdf");
            Assert.Equal((North, "North Plant"), (permit.GetString("facilityId"), permit.GetString("facilityName")));
            var attachment = TestApp.OnServer(permit.GetDictionary("document").GetString("fileid"));
            // The server copy holds the file as Base64 under "File"; decoding it gives back the
            // text written above.
            Assert.Equal("%PDF-1.4 hot work permit scan", Encoding.UTF8.GetString(Convert.FromBase64String((string)attachment["File"])));
            Assert.Equal("application/pdf", permit.GetDictionary("document").GetString("filetype"));
        }
    }
}
