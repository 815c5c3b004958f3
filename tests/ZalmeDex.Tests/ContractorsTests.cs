/*
 * Exercises the contractor pages: the approved contractor list online and offline, searching it,
 * and evaluation drafts with their questionnaires and scoring. The tests act through TestApp text
 * commands and check the rendered screen, the Couchbase documents and the SQLite cache behind it.
 * Evaluations logs in and opens the evaluation list, StartAcme starts a new evaluation from there,
 * Answer fills in its questionnaire and Scores reads the stored results back. Several tests that
 * save a new evaluation mark it deleted at the end, so it no longer shows among the draft cards.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Couchbase.Lite;
using Xamarin.Forms;
using Xunit;
using ZalmeDex.DBModels;

namespace ZalmeDex.Tests
{
    // Contractors (jobs 66-75): approved contractors, evaluations and their scoring, through the pages with the stand-in server.
    public class ContractorsTests
    {
        /// <summary>
        /// Id of the draft whose card the edit test opens and whose document the delete test copies
        /// under a new id.
        /// </summary>
        const string Draft = "c7000000-0000-4000-8000-000000000001";

        // The name of the first control on the screen whose name matches the pattern (questionnaire controls carry random keys).
        static string Name(string screen, string pattern) =>
            screen.Split('\n').Select(l => Regex.Match(l, @"^\s*\S+ (.*?): ")).Where(m => m.Success && Regex.IsMatch(m.Groups[1].Value, pattern)).Select(m => m.Groups[1].Value).First();

        /// <summary>
        /// Reads directly from the local database, so a test sees what was saved without going
        /// through a page.
        /// </summary>
        static Document Doc(string id) => CouchbaseReplicator.database.GetDocument(id);

        static string Evaluations()
        {
            TestApp.LogIn();
            TestApp.Do("tap Button_Contractors");
            return TestApp.Do("tap btnEvaluation");
        }

        // Starts an evaluation of Acme Mechanical with both its employees and both categories; returns the screen and the new id.
        static (string screen, string id) StartAcme()
        {
            Evaluations();
            TestApp.Do("tap SelectContractor");
            // The contractor chooser is answered with its display text, while the employee and
            // category choosers take indices; "0,1" picks both.
            TestApp.Do("answer Acme Mechanical LLC(Welding, Electrical)");
            TestApp.Do("tap SelectEmployees");
            TestApp.Do("answer 0,1");
            TestApp.Do("tap SelectCategory");
            // Single throws unless exactly one evaluation is in progress, so the id returned is
            // the one just started.
            return (TestApp.Do("answer 0,1"), AppData.SaveSubmitcontractorEvaluationsList.Single().id);
        }

        static string Answer(string s, bool weldingTrueFalse, bool extraBox, string electricalTrueFalse)
        {
            // Question control names join a question number, a random key and the category with
            // "~"; the patterns find a question by its number and category whatever the key is.
            s = TestApp.Do("pick \"" + Name(s, "^1~[^~]*~Welding$") + "\" Hot Work Permit");
            // The ansN~Welding boxes are the choices of the multiple-answer question; ticking 1
            // and 4 is the set the scoring counts as right, and extraBox adds box 2, which makes
            // the answer wrong.
            TestApp.Do("tap " + Name(s, "ans1~Welding"));
            TestApp.Do("tap " + Name(s, "ans4~Welding"));
            if (extraBox) TestApp.Do("tap " + Name(s, "ans2~Welding"));
            TestApp.Do("pick \"" + Name(s, "^3~[^~]*~Welding$") + "\" " + (weldingTrueFalse ? "True" : "False"));
            TestApp.Do("pick \"" + Name(s, "^1~[^~]*~Electrical$") + "\" Lockout/Tagout");
            // Returns the screen after the last answer so callers can check the Submit button.
            return TestApp.Do("pick \"" + Name(s, "^2~[^~]*~Electrical$") + "\" " + electricalTrueFalse);
        }

        /// <summary>
        /// Gives one line per questionnaire entry: category, score, passed or failed, and attempts,
        /// for example "Welding 33.33 failed 1".
        /// </summary>
        static string[] Scores(string id) => Doc(id).GetArray("contractorQuestionnaire").Cast<DictionaryObject>()
            .Select(q => q.GetString("category") + " " + q.GetString("scoreobtained") + " " + (q.GetBoolean("ispassed") ? "passed" : "failed") + " " + q.GetString("attempts")).ToArray();

        [Fact]
        public void Approved_contractors_refresh_online_show_the_cache_offline_and_say_when_there_is_neither()
        {
            TestApp.LogIn();
            new ZalmeDex.SqliteServices.ContractorDashboardDataAccessService();
            DependencyService.Get<IDatabaseConnection>().DbConnection().DeleteAll<ContractorDashboardDBModel>();
            // With the cache emptied and the network off, the list has nothing to show, so it
            // raises this alert instead.
            TextScreen.NetworkOn = false;
            TestApp.Do("tap Button_Contractors");
            Assert.Contains("No approved contractors found, please turn on the internet and try again.", TextScreen.Pending?.Message);
            TestApp.Do("answer OK");
            TestApp.Do("back");

            TextScreen.NetworkOn = true;
            // Online, the list is fetched again; the offline visit further down shows that it was
            // also cached.
            var s = TestApp.Do("tap Button_Contractors");
            Assert.Contains("Company Name: Acme Mechanical LLC", s);
            Assert.Contains("Work Categories: Electrical", s);
            // Opening row 0 shows the contractor's facility and employees; only approved employees
            // are listed.
            s = TestApp.Do("item ContractGroupedView 0");
            Assert.Contains("Zalme Foods Inc. - North Plant", s);
            Assert.Contains("Employee Name: John Smith", s);
            Assert.DoesNotContain("Pete Novak", s); // not approved

            TestApp.Do("back");
            TextScreen.NetworkOn = false;
            // Offline again, the list is filled from the cache that the online visit wrote.
            Assert.Contains("Company Name: Brightline Electric", TestApp.Do("tap Button_Contractors"));
            TextScreen.NetworkOn = true;
        }

        [Fact]
        public void Searching_contractors_by_name_or_category_filters_the_list()
        {
            TestApp.LogIn();
            TestApp.Do("tap Button_Contractors");
            TestApp.Do("tap ic_searchbar.png");
            // A contractor kept for another user doesn't come up, even where its category matches.
            DependencyService.Get<IDatabaseConnection>().DbConnection().Insert(new ContractorDashboardDBModel { UserId = "another-user", contractorcompanyname = "Kept For Another User", categoryName = "Welding" });
            var s = TestApp.Do("enter ContractorsSearch Bright");
            Assert.Contains("Company Name: Brightline Electric", s);
            Assert.DoesNotContain("Acme", s);
            s = TestApp.Do("enter ContractorsSearch Welding");
            Assert.Contains("Company Name: Acme Mechanical LLC", s);
            Assert.DoesNotContain("Brightline", s);
            Assert.DoesNotContain("Kept For Another User", s);
            Assert.DoesNotContain("Company Name:", TestApp.Do("enter ContractorsSearch bright")); // the match is case-sensitive
            // An empty search brings back the full list.
            s = TestApp.Do("enter ContractorsSearch ");
            Assert.Contains("Acme", s);
            Assert.Contains("Brightline", s);
        }

        [Fact]
        public void Draft_evaluations_are_listed_and_synced()
        {
            var s = Evaluations();
            Assert.Contains("Company Name: Brightline Electric", s);
            TestApp.Do("tap Sync Data");
            // Only the offline sync is checked: it raises the network alert, which is answered
            // with Ok.
            TextScreen.NetworkOn = false;
            TestApp.Do("tap Sync Data");
            Assert.Equal("Sync failed coz network not found.", TextScreen.Pending?.Message);
            TestApp.Do("answer Ok");
            // NetworkOn is set on the TextScreen type rather than on an instance, so it is
            // switched back on for the tests that follow.
            TextScreen.NetworkOn = true;
        }

        [Fact]
        public void Starting_an_evaluation_offers_only_contractors_without_a_draft()
        {
            Evaluations();
            TestApp.Do("tap SelectContractor");
            // Only one contractor is offered because the other already has a draft; the choice
            // text is the company name followed by its work categories.
            Assert.Equal(new[] { "Acme Mechanical LLC(Welding, Electrical)" }, TextScreen.Pending.Choices);
            var s = TestApp.Do("answer 0");
            Assert.Contains("=== < Create Evaluation ===", s);
            TestApp.Do("tap SelectEmployees");
            Assert.Equal(new[] { "John Smith(Welding)", "Maria Garcia(Electrical)" }, TextScreen.Pending.Choices);
            // Cancelling the chooser must not stop it from opening again.
            TestApp.Do("answer Cancel");
            TestApp.Do("tap SelectEmployees");
            Assert.Equal("Select Employees", TextScreen.Pending?.Title); // the chooser opens again
            TestApp.Do("answer Cancel");
        }

        [Fact]
        public void Editing_a_draft_shows_its_employees_and_categories()
        {
            Evaluations();
            // The Edit command on card 0 opens that draft in the edit page.
            var s = TestApp.Do("item ContractEditGroupedView 0 Edit");
            Assert.Contains("=== < Edit Evaluation ===", s);
            Assert.Contains("SelectEmployees: \"Lee Chen(Electrical)\"", s);
            Assert.Contains("SelectCategory: \"Electrical\"", s);
            Assert.Contains(": \"Sam Visitor\"", s); // the draft's name not on the approved list
            TestApp.Do("tap btnSave");
            Assert.Equal("2024-03-01T00:00:00.000Z", Doc(Draft).GetString("dateCreated")); // saving again keeps when it was created
        }

        [Fact]
        public void Deleting_a_draft_marks_it_deleted_and_drops_its_card()
        {
            var draft = Doc(Draft).ToDictionary();
            // Copies the draft under a new id and points it at the other contractor, which gives
            // two cards, one for each company.
            draft["id"] = "c7000000-0000-4000-8000-0000000000aa";
            draft["contractorcompanyid"] = "d2000000-0000-4000-8000-000000000001";
            draft["contractorcompanyname"] = "Acme Mechanical LLC";
            CouchbaseReplicator.database.Save(new MutableDocument("c7000000-0000-4000-8000-0000000000aa", draft));
            var s = Evaluations();
            Assert.Contains("ContractEditGroupedView: 2 items", s);
            // Cards are located by their Company Name lines, so Delete reaches the copied draft
            // whatever order the cards come in.
            int row = s.Split('\n').Where(l => l.Contains(" | Company Name: ")).ToList().FindIndex(l => l.Contains("Acme"));
            s = TestApp.Do("item ContractEditGroupedView " + row + " Delete");
            Assert.True(Doc("c7000000-0000-4000-8000-0000000000aa").GetBoolean("isDeleted"));
            Assert.DoesNotContain("Company Name: Acme", s);
        }

        [Fact]
        public void Names_not_on_the_approved_list_are_added_edited_and_removed()
        {
            var (s, id) = StartAcme();
            s = TestApp.Do("tap chkNotOnApprovedListMember");
            // A not-on-list entry is named by two GUIDs joined by an underscore.
            string entry = Name(s, "^[0-9a-f-]+_[0-9a-f-]+$");
            TestApp.Do("enter \"" + entry + "\" Sam Visitor");
            var eval = AppData.SaveSubmitcontractorEvaluationsList.Single();
            Assert.Equal("Sam Visitor", eval.NotOnApprovedEmployeesList.Single().fullname);
            // The typed name is also added to the employees, marked as not approved.
            Assert.Contains(eval.employees, e => e.fullname == "Sam Visitor" && e.isNotApproved);
            // Editing the entry updates the same list item instead of adding another one.
            TestApp.Do("enter \"" + entry + "\" Sam Visitors");
            Assert.Equal("Sam Visitors", eval.NotOnApprovedEmployeesList.Single().fullname);
            s = TestApp.Do("tap ic_Add.png");
            // ic_Add.png adds a second entry row; the rows are read off the screen from their
            // Entry lines.
            var rows = Regex.Matches(s, @"Entry ([0-9a-f-]+_[0-9a-f-]+):").Select(m => m.Groups[1].Value).ToList();
            Assert.Equal(2, rows.Count);
            TestApp.Do("enter \"" + rows[1] + "\" Ann Guest");
            Assert.Equal(new[] { "Sam Visitors", "Ann Guest" }, eval.NotOnApprovedEmployeesList.Select(n => n.fullname));
            s = TestApp.Do("tap ic_minus.png");
            // ic_minus.png removes a row, which leaves one.
            Assert.Single(Regex.Matches(s, @"Entry [0-9a-f-]+_[0-9a-f-]+:"));
            TestApp.Do("back");
        }

        [Fact]
        public void A_removed_name_is_gone_from_the_saved_evaluation()
        {
            var (s, id) = StartAcme();
            s = TestApp.Do("tap chkNotOnApprovedListMember");
            TestApp.Do("enter \"" + Name(s, "^[0-9a-f-]+_[0-9a-f-]+$") + "\" Sam Visitor");
            TestApp.Do("tap ic_minus.png");
            TestApp.Do("tap btnSave");
            // After the removal and the save, neither employees nor NotOnApprovedEmployeesList
            // holds the name.
            Assert.DoesNotContain(Doc(id).GetArray("employees").Cast<DictionaryObject>(), e => e.GetString("fullname") == "Sam Visitor");
            Assert.Equal(0, Doc(id).GetArray("NotOnApprovedEmployeesList").Count);
            var d = Doc(id).ToMutable(); d.SetBoolean("isDeleted", true); CouchbaseReplicator.database.Save(d);
        }

        [Fact]
        public void Choosing_categories_shows_their_questionnaires()
        {
            var (s, _) = StartAcme();
            // Both chosen categories show in the category field, joined by ", / ".
            Assert.Contains("SelectCategory: \"Welding, / Electrical\"", s);
            Assert.Contains("1. Which permit is needed before welding near the engine room?", s);
            Assert.Contains("Label: Spark blanket", s);
            Assert.Contains("5. Arc-rated clothing is needed for live work above 50 V.", s);
            // Submit starts disabled and turns on only once every question has an answer.
            Assert.Contains("btnSubmit: [Submit] (disabled)", s);
            s = Answer(s, true, false, "True");
            Assert.DoesNotContain("btnSubmit: [Submit] (disabled)", s);
            TestApp.Do("back");
        }

        [Fact]
        public void Submit_stays_disabled_while_a_question_of_the_first_category_is_unanswered()
        {
            var (s, _) = StartAcme();
            // Only the Electrical questions are answered here; the Welding ones are left blank.
            TestApp.Do("pick \"" + Name(s, "^1~[^~]*~Electrical$") + "\" Lockout/Tagout");
            Assert.Contains("btnSubmit: [Submit] (disabled)", TestApp.Do("pick \"" + Name(s, "^2~[^~]*~Electrical$") + "\" True"));
            TestApp.Do("back");
        }

        [Fact]
        public void Saving_keeps_a_draft()
        {
            var (s, id) = StartAcme();
            // Save returns to the evaluation list and stores the evaluation as saved but not
            // submitted, with both employees.
            s = TestApp.Do("tap btnSave");
            Assert.Contains("=== < Contractor Evaluations ===", s);
            Assert.True(Doc(id).GetBoolean("isSaved"));
            Assert.False(Doc(id).GetBoolean("isSubmitted"));
            Assert.Equal(2, Doc(id).GetArray("employees").Count);
            var d = Doc(id).ToMutable(); d.SetBoolean("isDeleted", true); CouchbaseReplicator.database.Save(d);
        }

        [Fact]
        public void Submitting_scores_each_category_against_its_passing_score()
        {
            var (s, id) = StartAcme();
            Answer(s, true, false, "True");
            TestApp.Do("tap btnSubmit");
            Assert.True(Doc(id).GetBoolean("isSubmitted"));
            // Right answers in both categories give 100.00 and a pass on the first attempt.
            Assert.Equal(new[] { "Welding 100.00 passed 1", "Electrical 100.00 passed 1" }, Scores(id));
        }

        [Fact]
        public void Scoring_rule_failed_category_multiple_answer_question_and_passing_score_boundary()
        {
            // Welding (pass 70): an extra box makes the multiple-answer question wrong and a wrong true/false: 10 of 30.
            // Electrical (pass 50): one of two right is 50%, which passes.
            var (s, id) = StartAcme();
            Answer(s, false, true, "False");
            TestApp.Do("tap btnSubmit");
            // Scores keep two decimals: 10 of 30 is 33.33, below 70, so Welding fails, and 50.00
            // equals the Electrical passing score of 50, so a score equal to the passing score
            // passes.
            Assert.Equal(new[] { "Welding 33.33 failed 1", "Electrical 50.00 passed 1" }, Scores(id));
        }
    }
}
