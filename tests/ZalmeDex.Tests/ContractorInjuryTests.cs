/*
 * Drives the contractor injury and illness log pages through text commands and checks the screen
 * text each command returns. Most tests go through OpenLogs, which logs in, stores one record of
 * the current year in the user's unit and opens the log list; the tests then browse, search, add,
 * view or build a year report. Alerts wait in TextScreen.Pending until an "answer" command closes
 * them. A saved case reaches the server's JSON file only after a wait, and the add test relies on
 * that.
 */
using System;
using System.IO;
using Xamarin.Forms;
using Xunit;
using ZalmeDex;

namespace ZalmeDex.Tests
{
    // Jobs 62-65: contractor injury & illness logs, driven through the pages as demo.user (units Engine Room, Freezer Area).
    public class ContractorInjuryTests
    {
        /// <summary>
        /// Unit id that seeded records carry both as unitId and as their only channel, so the list
        /// of the user's units includes them.
        /// </summary>
        const string EngineRoom = "e0000000-0000-4000-8000-000000000001";

        // Logs in, keeps one record of this year in the user's unit (as a sync would bring it) and opens the log list.
        static string OpenLogs(string name)
        {
            TestApp.LogIn();
            // The key given to Save is a fresh GUID, apart from the record's own id field. The
            // year is the current one, so the record passes the this-year filter, and fatality is
            // true, which the view test later expects to read Yes. Each caller passes its own
            // name, which it then searches for.
            TestApp.Save(Guid.NewGuid().ToString(), new
            {
                id = Guid.NewGuid().ToString(), documentType = "Contractor Injury", year = DateTime.Now.Year, unitId = EngineRoom,
                caseNo = "T-" + name, dateOfCase = DateTime.Now.ToString("MM/dd/yyyy"), nameOfInjured = name,
                contractCompanyName = "Test Contracting", natureOfInjuryOrIllness = "Cut finger", recordable = true, lostTime = false,
                illness = false, fatality = true, otherComments = "seen by nurse", isDeleted = false, dateCreated = "", dateUpdated = "",
                channels = new[] { EngineRoom }
            });
            TestApp.Do("tap Button_Logs");
            // Returns the screen of the log list as rendered after the second tap.
            return TestApp.Do("tap Contractor Injury and Illness");
        }

        [Fact]
        public void Browse_lists_this_years_records_of_the_users_units_and_searches_by_injured_name()
        {
            var list = OpenLogs("Mira Browse");

            Assert.Contains("Year: " + DateTime.Now.Year, list);
            Assert.Contains("Name Of Injured: Mira Browse", list);
            // OpenLogs seeds none of these names, so each comes from another record, and the list
            // must leave it out: one from another year, one from another unit and, going by its
            // name, a deleted one.
            Assert.DoesNotContain("Samuel Greene", list);       // 2025
            Assert.DoesNotContain("Other Unit Person", list);   // not the user's unit
            Assert.DoesNotContain("Deleted Entry", list);
            // The search text is lower case and only part of the name, yet it must leave exactly
            // the one seeded record.
            var found = TestApp.Do("enter SearchBar mira b");
            Assert.Contains("List_CIILogs: 1 item", found);
            Assert.Contains("Mira Browse", found);
        }

        // A record without its channels stops the reading of the list: the page says so.
        [Fact]
        public void A_record_that_cannot_be_read_is_told()
        {
            TestApp.LogIn();
            TestApp.Do("network off"); // the broken record stays on the device
            var id = Guid.NewGuid().ToString();
            // Saved without channels and with few fields; per the test's comment, this breaks the
            // reading of the list and raises an alert instead.
            TestApp.Save(id, new { id, documentType = "Contractor Injury", year = DateTime.Now.Year, unitId = EngineRoom, nameOfInjured = "No Channels", isDeleted = false });
            TestApp.Do("tap Button_Logs");
            TestApp.Do("tap Contractor Injury and Illness");
            // Pending is null when no alert is open, so the ?. turns a missing alert into a failed
            // comparison rather than an exception.
            Assert.Equal("Some logs could not be read.", TextScreen.Pending?.Message);
            TestApp.Do("answer OK");
            // Removes the broken record from the local database so it does not stay there for
            // later tests.
            CouchbaseReplicator.database.Delete(CouchbaseReplicator.database.GetDocument(id));
        }

        [Fact]
        public void Record_a_case_checks_the_fields_and_saves_and_pushes_the_document()
        {
            // The seeded name plays no part here; OpenLogs only brings the list up so
            // Button_AddLog can be tapped.
            OpenLogs("Nils Unused");
            TestApp.Do("tap Button_AddLog");
            // Nothing follows the field name, so the name is entered empty and the validation
            // alert must be answered before going on.
            TestApp.Do("enter txtNameOfInjured ");
            Assert.Contains("Name Of Injured value can not be empty.", TextScreen.Pending.Message);
            TestApp.Do("answer OK");
            TestApp.Do("enter txtCaseNo T-ADD-1");
            TestApp.Do("enter txtNameOfInjured Lena Holm");
            TestApp.Do("enter txtContractCompanyName Polar Mechanical LLC");
            var beforeUnit = TestApp.Do("enter txtNatureOfInjuryOrIllness Burn on forearm");
            Assert.Contains("btnSave: [Save] (disabled)", beforeUnit); // no unit chosen yet
            // Choosing a unit is what enables Save: after the pick, no control on the screen is
            // shown as disabled.
            Assert.DoesNotContain("(disabled)", TestApp.Do("pick ProcessPicker Freezer Area"));
            TestApp.Do("tap switchLostTime");
            TestApp.Do("enter txtOtherComments Treated on site");

            // Saving goes back to the list, which already shows the new case.
            var list = TestApp.Do("tap btnSave");

            Assert.Contains("Name Of Injured: Lena Holm", list);
            // Gives replication time to push the new document to the server's JSON file before it
            // is read.
            TestApp.Do("wait 2");
            var pushed = File.ReadAllText(Path.Combine(TestApp.Folder, "server", "zalmedex.json"));
            // Spaces are removed so the match does not depend on how the file is formatted. The
            // unitId expected next is the one for the unit picked above, not EngineRoom.
            Assert.Contains("\"caseNo\":\"T-ADD-1\"", pushed.Replace(" ", ""));
            Assert.Contains("\"unitId\":\"e0000000-0000-4000-8000-000000000002\"", pushed.Replace(" ", ""));
        }

        [Fact]
        public void View_a_record_from_the_list()
        {
            OpenLogs("Omar View");
            // Narrows the list to the seeded record so it is item 0.
            TestApp.Do("enter SearchBar omar view");

            // Opening the first item shows the detail page, whose fields appear under their txt
            // control names.
            var detail = TestApp.Do("item List_CIILogs 0");

            Assert.Contains("txtNameOfInjured: Omar View", detail);
            // Seeded as true, recordable and fatality render as Yes.
            Assert.Contains("txtRecordable: Yes", detail);
            Assert.Contains("txtFatality: Yes", detail);
            Assert.Contains("txtOtherComments: seen by nurse", detail);
        }

        [Fact]
        public void Year_report_shows_the_selected_years_and_opens_a_record()
        {
            OpenLogs("Unused Report");
            // btnadd opens a prompt for years, answered as a comma-separated list.
            TestApp.Do("tap Button_Report");
            TestApp.Do("tap btnadd");
            var years = TestApp.Do("answer 2021,2025");
            // The groups come latest year first, whatever order the years were typed in.
            Assert.Contains("#0 Contractor Injury/Illness Log for 2025", years);
            Assert.Contains("#1 Contractor Injury/Illness Log for 2021", years);
            // Only group headers are listed; a group's records appear once the group is opened.
            Assert.DoesNotContain("Grace Whitfield", years);

            // Opening item 1, the older year, lists its records, and tapping one by name opens its
            // detail page.
            Assert.Contains("Name Of Injured: Grace Whitfield", TestApp.Do("item MyListView 1"));
            var detail = TestApp.Do("tap Grace Whitfield");

            Assert.Contains("txtCaseNo: CII-2021-001", detail);
            Assert.Contains("txtFatality: Yes", detail);
        }

        [Fact]
        public void Year_report_takes_at_most_five_years()
        {
            OpenLogs("Unused Rule");
            TestApp.Do("tap Button_Report");
            TestApp.Do("tap btnadd");
            // Six years are over the limit: an alert is shown, the year field stays empty and the
            // stored selection is cleared.
            var six = TestApp.Do("answer 2026,2025,2024,2023,2022,2021");
            Assert.Contains("You can select only 5 years.", six);
            Assert.Contains("SlctYear: \"\"", six);
            Assert.Empty(AppData.selectedIndicesforYears);

            TestApp.Do("tap btnadd");
            // Five years are accepted and give one list entry per year.
            var five = TestApp.Do("answer 2025,2024,2023,2022,2021");
            Assert.DoesNotContain("only 5 years", five);
            Assert.Contains("MyListView: 5 items", five);
        }
    }
}
