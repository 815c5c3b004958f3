/*
 * Drives the equipment log screens end to end through TestApp.Do, which runs one text command and
 * returns the rendered screen as a string, so every assertion is a search in that rendering. Open
 * logs in and reaches one log's list, FillSecondaryMedia completes the secondary media add page,
 * and Picture writes a temporary image file that a later "answer" command hands to a camera or
 * gallery prompt. Saved logs are then read back from the local Couchbase Lite database, either
 * through AppData lists or a query, or from the server through TestApp.OnServer.
 */
using System;
using System.IO;
using System.Linq;
using Couchbase.Lite.Query;
using Xamarin.Forms;
using Xunit;
using ZalmeDex;

namespace ZalmeDex.Tests
{
    // The five equipment logs (jobs 47-61), driven from the menu's Logs button over the logs of stubs/Server/data/logs.json.
    public class LogsTests
    {
        /// <summary>
        /// Logs in again on every call, which lets the loop tests reopen a different log on each
        /// pass; returns the screen after the log button is tapped, so callers can assert on the
        /// list directly.
        /// </summary>
        static string Open(string logButton)
        {
            TestApp.LogIn();
            TestApp.Do("tap Button_Logs");
            return TestApp.Do("tap " + logButton);
        }

        /// <summary>
        /// Each call writes a new file whose name holds a fresh GUID, so several pictures in one
        /// test never overwrite each other; the caller's name stays at the end, where later
        /// assertions look for it (e.g. "gallery.jpg (tap)").
        /// </summary>
        static string Picture(string name)
        {
            string path = Path.Combine(Path.GetTempPath(), "zalmedex-logs-" + Guid.NewGuid().ToString("N") + "-" + name);
            File.WriteAllBytes(path, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg=="));
            return path;
        }

        /// <summary>
        /// Expects the secondary media list to be open. Taps Add and sets every field the page asks
        /// for, ending with the freeze point, so the returned screen is the one in which Save
        /// should be enabled. The fluid type comes from the caller, which lets tests later find the
        /// saved log by that value.
        /// </summary>
        static string FillSecondaryMedia(string typeFluid)
        {
            TestApp.Do("tap Button_AddLog");
            TestApp.Do("pick ProcessPicker Engine Room");
            TestApp.Do("enter txtTypeFluid " + typeFluid);
            TestApp.Do("pick EquipmentPicker Pump");
            TestApp.Do("pick TagNumPicker P-201");
            TestApp.Do("pick ActionPicker Add");
            TestApp.Do("enter txtQuantity 30");
            TestApp.Do("enter txtPH 8.1");
            TestApp.Do("enter txtComposition 30% PG");
            TestApp.Do("enter txtSpecificGravity 1.02");
            return TestApp.Do("enter txtFreezePoint -15");
        }

        [Fact]
        public void Secondary_media_logs_are_listed_newest_first_synced_and_searched()
        {
            string list = Open("SecMedia");
            // Order is checked by position in the rendered text: a lower index means the row is
            // drawn higher, so with three rows the latest date must come first and the earliest
            // last.
            Assert.True(list.IndexOf("2026-12-02 | Calcium Chloride Brine") < list.IndexOf("2026-11-20 | Propylene Glycol"));
            Assert.True(list.IndexOf("2026-11-20 | Propylene Glycol") < list.IndexOf("2026-10-05 | Ethylene Glycol"));

            Assert.Contains("Calcium Chloride Brine", TestApp.Do("tap Sync Data"));

            // The search text is upper case while the rows are mixed case, so this passes only if
            // the filter ignores case.
            string found = TestApp.Do("enter SearchBar GLYCOL");
            Assert.Contains("Propylene Glycol", found);
            Assert.DoesNotContain("Calcium Chloride Brine", found);
        }

        [Fact]
        public void A_secondary_media_log_is_saved_with_its_photos_and_file()
        {
            Open("SecMedia");
            Assert.Contains("TagNumPicker: <P-201>", FillSecondaryMedia("Test Brine 48"));
            // Three attachments follow: the camera and gallery answers become image rows in
            // listItems, and the PDF answer becomes a row in attFileList, as the screen after the
            // last answer shows.
            TestApp.Do("tap ic_camera.png");
            TestApp.Do("answer " + Picture("camera.jpg"));
            TestApp.Do("tap ic_gallary.png");
            TestApp.Do("answer " + Picture("gallery.jpg"));
            TestApp.Do("tap Attachment_file.png");
            string pdf = Path.Combine(Path.GetTempPath(), "zalmedex-logs-" + Guid.NewGuid().ToString("N") + ".pdf");
            File.WriteAllText(pdf, "%PDF-1.4\n%%EOF\n");
            string page = TestApp.Do("answer " + pdf);
            Assert.Contains("listItems: 2 items", page);
            Assert.Contains("attFileList: 1 item", page);

            // Selecting the first image row opens a page whose toolbar offers Delete; deleting
            // returns to the add page with one image left, so the saved log should carry two
            // files.
            Assert.Contains("Toolbar: [Delete]", TestApp.Do("item listItems 0"));
            Assert.Contains("listItems: 1 item", TestApp.Do("tap Delete"));

            Assert.Contains("Test Brine 48", TestApp.Do("tap btnSave"));
            // The log is located in AppData by its unique fluid type and then read from the local
            // database, so stored fields are checked rather than displayed ones.
            var log = CouchbaseReplicator.database.GetDocument(AppData.SecMediaLogsList.First(l => l.typefluid == "Test Brine 48").id);
            Assert.Equal("P-201", log.GetString("eqpTagNo"));
            Assert.Equal("e0000000-0000-4000-8000-000000000001", log.GetString("unitId"));
            var files = log.GetArray("files");
            // The remaining photo is stored first and the PDF second; the photo's fileid names its
            // own document, typed LogAttachment.
            Assert.Equal(2, files.Count);
            Assert.Equal("application/pdf", files.GetDictionary(1).GetString("filetype"));
            Assert.Equal("LogAttachment", CouchbaseReplicator.database.GetDocument(files.GetDictionary(0).GetString("fileid")).GetString("documentType"));
        }

        [Fact]
        public void A_second_add_in_a_session_keeps_its_camera_photo()
        {
            Open("SecMedia");
            FillSecondaryMedia("First Brine 20");
            TestApp.Do("tap ic_camera.png");
            TestApp.Do("answer " + Picture("first.jpg"));
            TestApp.Do("tap btnSave");
            FillSecondaryMedia("Second Brine 20");
            TestApp.Do("tap ic_camera.png");
            // After the first log is saved, the second add page must show exactly one image once
            // its camera photo is answered, and two after a gallery picture, so nothing from the
            // earlier add is carried over and the new photo is not lost.
            Assert.Contains("listItems: 1 item", TestApp.Do("answer " + Picture("second.jpg")));
            TestApp.Do("tap ic_gallary.png");
            Assert.Contains("listItems: 2 items", TestApp.Do("answer " + Picture("gallery.jpg")));
        }

        [Fact]
        public void A_secondary_media_log_shows_its_values_and_opens_its_attachments()
        {
            Open("SecMedia");
            TestApp.Do("enter SearchBar propylene");
            // Opens the first row left by the search; the detail screen shows the stored values of
            // that log.
            string detail = TestApp.Do("item MyListView 0");
            Assert.Contains("txtFreezePoint: -18", detail);
            // An image attachment opens a page titled with its file name, while the second
            // attachment opens in the document viewer; each "back" returns one page, the last one
            // to the list.
            Assert.Contains("=== < photo-1.jpg ===", TestApp.Do("item attFileList 0"));
            TestApp.Do("back");
            Assert.Contains("DocView docView", TestApp.Do("item attFileList 1"));
            TestApp.Do("back");
            TestApp.Do("back");

            TestApp.Do("enter SearchBar calcium");
            TestApp.Do("item MyListView 0");
            // This log's attachment has no readable document behind it, and the app reports that
            // instead of opening a viewer.
            Assert.Contains("Document not found.", TestApp.Do("item attFileList 0"));
        }

        [Fact]
        public void The_other_four_logs_list_search_and_show_their_own_documents()
        {
            // Each pair names a menu button and a search term that should match exactly one of
            // that log's three listed entries.
            var types = new[] { ("RefOil", "gargoyle"), ("Lubrication", "MOBILUX"), ("Refrigerant", "Ammonia"), ("RefrigerantSample", "moisture") };
            foreach (var (button, search) in types)
            {
                Assert.Contains("MyListView: 3 items", Open(button));
                Assert.Contains("MyListView: 1 item", TestApp.Do("enter SearchBar " + search));
                Assert.Contains("attFileList: ", TestApp.Do("item MyListView 0"));
                // The first attachment of each found log opens in the image viewer.
                Assert.Contains("Image selectedImage", TestApp.Do("item attFileList 0"));
            }
        }

        [Fact]
        public void The_add_page_enables_save_only_when_all_is_set_and_close_saves_nothing()
        {
            Open("SecMedia");
            TestApp.Do("tap Button_AddLog");
            // With only the equipment picked, Save stays disabled; picking a tag shows it in the
            // picker.
            Assert.Contains("btnSave: [Save] (disabled)", TestApp.Do("pick EquipmentPicker Condenser"));
            Assert.Contains("<EC-301>", TestApp.Do("pick TagNumPicker EC-301"));
            TestApp.Do("enter txtPH 7");
            // Clearing pH raises an alert, which "answer OK" dismisses; "back" then leaves the add
            // page without saving.
            Assert.Contains("pH value can not be empty.", TestApp.Do("enter txtPH"));
            TestApp.Do("answer OK");
            TestApp.Do("back");

            string page = FillSecondaryMedia("Closed Brine");
            Assert.DoesNotContain("(disabled)", page);
            // Clearing a required field after the form was complete disables Save again.
            Assert.Contains("(disabled)", TestApp.Do("enter txtQuantity"));
            TestApp.Do("answer OK");
            // Close returns to the list without the new row, and AppData holds no log with that
            // fluid type.
            Assert.DoesNotContain("Closed Brine", TestApp.Do("tap btnClose"));
            Assert.DoesNotContain(AppData.SecMediaLogsList, l => l.typefluid == "Closed Brine");
        }

        [Fact]
        public void The_other_four_add_pages_save_their_own_document_with_an_attachment()
        {
            // Each entry holds the menu button, the documentType expected on the server, the
            // property that stores the unique value, that value, and the commands that finish the
            // form after the shared pickers.
            var pages = new[]
            {
                ("RefOil", "RefrigerationOilLogs", "typeoil", "Test RefOil 51", new[] { "pick ActionPicker Add", "enter txtQuantity 5", "enter txtTypeOil Test RefOil 51" }),
                ("Lubrication", "LubricationOilLogs", "typeoil", "Test Oil 54", new[] { "pick ActionPicker Add", "enter txtQuantity 5", "enter txtTypeOil Test Oil 54" }),
                ("Refrigerant", "RefrigerantLogs", "refrigerant", "Test R-717 57", new[] { "pick ActionPicker Remove", "enter txtQuantity 12", "enter txtRefrigerant Test R-717 57" }),
                ("RefrigerantSample", "RefrigerantSampleLogs", "colorimpurity", "Test Amber 60", new[] { "enter txtSampleSize 250", "enter txtContaminationType Oil", "enter txtPercentImpurity 0.4", "enter txtColor Test Amber 60" }),
            };
            foreach (var (button, documentType, field, value, entries) in pages)
            {
                Open(button);
                TestApp.Do("tap Button_AddLog");
                TestApp.Do("pick ProcessPicker Engine Room");
                TestApp.Do("pick EquipmentPicker Pump");
                TestApp.Do("pick TagNumPicker P-201");
                // Every entry's screen is kept: the one before the last must still show Save
                // disabled and the last must not, so the final entry is the one that enables Save.
                var screens = entries.Select(TestApp.Do).ToList();
                Assert.Contains("btnSave: [Save] (disabled)", screens[screens.Count - 2]);
                Assert.DoesNotContain("(disabled)", screens.Last());
                TestApp.Do("tap ic_gallary.png");
                Assert.Contains("gallery.jpg (tap)", TestApp.Do("answer " + Picture("gallery.jpg")));
                // A successful save leaves the add page, so btnSave is absent from the returned
                // screen.
                Assert.DoesNotContain("btnSave", TestApp.Do("tap btnSave"));

                // Finds the new log locally by its unique value; Single throws if no document or
                // more than one matches.
                string id = QueryBuilder.Select(SelectResult.Expression(Meta.ID)).From(DataSource.Database(CouchbaseReplicator.database))
                    .Where(Expression.Property(field).EqualTo(Expression.String(value))).Execute().AllResults().Single().GetString("id");
                // The server's copy is read, so this checks that the log and its attachment were
                // pushed, not only stored locally.
                var log = TestApp.OnServer(id);
                Assert.Equal(documentType, (string)log["documentType"]);
                Assert.Equal("P-201", (string)log["eqpTagNo"]);
                Assert.Equal("image/jpg", (string)log["files"].Single()["filetype"]);
                Assert.Equal("LogAttachment", (string)TestApp.OnServer((string)log["files"][0]["fileid"])["documentType"]);
            }
        }
    }
}
