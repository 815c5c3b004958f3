/*
 * Runs the category picker for an employee's contractor evaluation whenever the category field's
 * text changes. It loads the contractor-category dropdown lists for the evaluation's company and
 * facility from the local Couchbase Lite database and shows their items in a multi-select dialog.
 * It then records the choice in shared AppData state and on the saved evaluation. For each chosen
 * category it loads matching questionnaire documents, copies them and their multiple-choice
 * questions into AppData.QuestionnaireList, and calls BindEvaluationQuestionnaire. Whatever the
 * outcome, the finally block toggles the field's enabled state and calls validation().
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Couchbase.Lite;
using Couchbase.Lite.Query;
using ZalmeDex.Models;
using static ZalmeDex.Models.ContractorsEvaluationdataModel;
using XF.Material.Forms.UI.Dialogs;

namespace ZalmeDex.Views
{
    public partial class Employees : ContentPage
    {
        /// <summary>
        /// Being async void, this handler's caller cannot observe its exceptions, so all failures
        /// are handled by the try block below.
        /// </summary>
        private async void SelectCategory_Filled(object sender, TextChangedEventArgs e)
        {
            // Any exception from the queries, deserialization or the dialog ends the handler
            // without a message, and the finally block still runs.
            try
            {
                // The current evaluation is found by EvaluationId; if none matches, categories are
                // not reloaded and whatever AppData.CategoriesList already holds is used below.
                var contractorEvaluations = AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault();
                if (contractorEvaluations != null)
                {

                    List<DDListModel> DDList = new List<DDListModel>();
                    // Matches DropDownList documents named ContractorCategory whose companyId and
                    // facilityId equal the contractor's PSIcompanyid and PSIfacilityid. Meta.ID is
                    // selected alongside the full document.
                    var query = QueryBuilder.Select(SelectResult.All(), SelectResult.Expression(Meta.ID))
                    .From(DataSource.Database(CouchbaseReplicator.database))
                    .Where(Expression.Property("documentType").EqualTo(Expression.String("DropDownList"))
                    .And(Expression.Property("ddlName").EqualTo(Expression.String("ContractorCategory")).And(Expression.Property("companyId").EqualTo(Expression.String(contractorEvaluations.contractor.PSIcompanyid)).And(Expression.Property("facilityId").EqualTo(Expression.String(contractorEvaluations.contractor.PSIfacilityid))))));
                    var queryResult = query.Execute().AllResults();

                    foreach (var doc in queryResult)
                    {
                        // With SelectResult.All(), Couchbase Lite nests the document body under
                        // the data source's name, so the body is read from the key
                        // CouchbaseReplicator.dbName before deserializing.
                        DictionaryObject dict = doc.GetDictionary(CouchbaseReplicator.dbName);
                        DDList.Add(AppData.deserialize<DDListModel>(dict.ToDictionary()));
                    }
                    // AppData.CategoriesList is replaced only when at least one document was
                    // found; with no results the previous list is kept.
                    if (DDList.Count > 0)
                    {
                        AppData.CategoriesList = new List<DDListModel>();

                        foreach (var item in DDList)
                        {
                            // Each deserialized list is copied field by field into a new model, so
                            // the stored list holds new objects.
                            DDListModel model = new DDListModel()
                            {
                                id = item.id,
                                ddlName = item.ddlName,
                                ddlItems = item.ddlItems,
                                createdBy = item.createdBy,
                                dateCreated = item.dateCreated,
                                updatedBy = item.updatedBy,
                                dateUpdated = item.dateUpdated,
                                userId = item.userId,
                                companyId = item.companyId,
                                facilityId = item.facilityId,
                                unitId = item.unitId,
                                channels = item.channels
                            };
                            AppData.CategoriesList.Add(model);

                        }
                    }


                }

                // The dialog's choices are the ddlItems of every category list flattened in order.
                // For example, lists ["A","B"] and ["C"] give ["A","B","C"], and a returned index
                // of 2 means "C".
                if (AppData.CategoriesList.Count > 0)
                {
                    categories = new List<string>();

                    foreach (var list in AppData.CategoriesList)
                    {
                        foreach (var ddlItems in list.ddlItems)
                        {
                            categories.Add(ddlItems);
                        }
                    }


                    // The dialog preselects AppData.indicesforCategories and returns the indices
                    // of the checked entries in the flattened categories list.
                    var result = await MaterialDialog.Instance.SelectChoicesAsync("Select categories", categories, indices: AppData.indicesforCategories, confirmingText: "Ok", dismissiveText: "Cancel", configuration: AppData.confirmationDialogConfiguration1);
                    List<int> itemsChecked = new List<int>();

                    // An empty result skips all state updates and takes the else branch, leaving
                    // the previous selection in place.
                    if (result.ToList() != null && result.ToList().Count > 0)
                    {


                        itemsChecked = result.ToList();
                        // Text, selected names and both index lists are cleared so the new
                        // selection fully replaces the old one.
                        SelectCategory.Text = string.Empty;
                        SelectedCategories = new List<string>();
                        AppData.selectedIndicesforCategories = new List<int>();
                        AppData.indicesforCategories = new List<int>();

                        for (var i = 0; i < itemsChecked.Count; i++)
                        {
                            if (i == 0)
                            {
                                // The first choice starts the text and each later one is appended
                                // after a comma and line break, so choosing "A" then "C" shows
                                // "A,\nC".
                                SelectCategory.Text = categories[itemsChecked[i]].ToString();
                            }

                            else
                            {
                                SelectCategory.Text = SelectCategory.Text + ",\n" + categories[itemsChecked[i]].ToString();
                            }

                            // The same list of checked indices is assigned on every pass, so its
                            // final value is that list.
                            AppData.indicesforCategories = itemsChecked;
                            // IndexOf returns the first position of the name, so if a name repeats
                            // in the flattened list, the stored index can differ from the checked
                            // one. For example, ["A","B","A"] with index 2 checked stores 0.
                            int Stateindex = categories.IndexOf(categories[itemsChecked[i]]);
                            AppData.selectedIndicesforCategories.Add(Convert.ToInt32(Stateindex));

                            SelectedCategories.Add(categories[itemsChecked[i]].ToString());

                            // This list is only emptied here; it is filled in the loop over
                            // SelectedCategories further down.
                            AppData.SelectedCategoriesList = new List<DDListModel>();
                            var contractorEvaluations1 = AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault();
                            if (contractorEvaluations1 != null)
                            {
                                // The Select lambda mutates the matching evaluation objects in
                                // place, and ToList forces it to run because LINQ is lazy. The
                                // evaluation gets the full category lists plus the same
                                // SelectedCategories list instance.
                                var SaveCategoriesList = AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == contractorEvaluations1.id).Select(S => { S.categories = AppData.CategoriesList; S.Selectedcategories = SelectedCategories; return S; }).ToList();
                            }
                        }


                        // Questionnaires for all chosen categories are collected into one fresh
                        // list.
                        AppData.QuestionnaireList = new List<ContractorQueeModel>();
                        // SelectedCat is declared once outside the loop, so it keeps the value
                        // from the previous category until a new match is found.
                        string SelectedCat = "";

                        for (var x = 0; x < SelectedCategories.Count; x++)
                        {
                            string SelectedCat1 = SelectedCategories[x].ToString();
                            // The first category list whose items contain the chosen name is used,
                            // and it is added to SelectedCategoriesList even when it is null.
                            var contractorCat = AppData.CategoriesList.Where(y => y.ddlItems.Contains(SelectedCat1)).FirstOrDefault();
                            AppData.SelectedCategoriesList.Add(contractorCat);
                            if (contractorCat != null)
                            {
                                // Because the list was found with Contains, this loop finds the
                                // exact item and sets SelectedCat to the chosen name.
                                for (var ddlIteridx = 0; ddlIteridx < contractorCat.ddlItems.Count; ddlIteridx++)
                                {
                                    string cat = contractorCat.ddlItems[ddlIteridx].ToString();
                                    if (cat == SelectedCat1)
                                    {
                                        SelectedCat = cat.ToString();
                                        break;
                                    }

                                }
                                if (!string.IsNullOrEmpty(SelectedCat))
                                {
                                    List<ContractorQueeModel> QueeList = new List<ContractorQueeModel>();
                                    // Questionnaire documents are matched on the category list's
                                    // companyId and facilityId and on the chosen category name.
                                    var query = QueryBuilder.Select(SelectResult.All(), SelectResult.Expression(Meta.ID))
                                       .From(DataSource.Database(CouchbaseReplicator.database))
                                       .Where(Expression.Property("documentType").EqualTo(Expression.String("ContractorQuestionnaire"))
                                       .And(Expression.Property("companyId").EqualTo(Expression.String(contractorCat.companyId))
                                       .And(Expression.Property("facilityId").EqualTo(Expression.String(contractorCat.facilityId))
                                       .And(Expression.Property("category").EqualTo(Expression.String(SelectedCat.ToString()))))));
                                    var queryResult = query.Execute().AllResults();

                                    QueeList = new List<ContractorQueeModel>();
                                    foreach (var doc in queryResult)
                                    {
                                        // As with the dropdown query, the document body sits under
                                        // the database-name key.
                                        DictionaryObject dict = doc.GetDictionary(CouchbaseReplicator.dbName);
                                        QueeList.Add(AppData.deserialize<ContractorQueeModel>(dict.ToDictionary()));
                                    }
                                    if (QueeList.Count > 0)
                                    {
                                        // The shared question list is reset once per category and
                                        // then grows across that category's questionnaires.
                                        AppData.listMultipleChoiseQues = new List<ListMultipleChoiseQues>();
                                        foreach (var item in QueeList)
                                        {
                                            ContractorQueeModel QueeList1 = new ContractorQueeModel();
                                            // The current count marks where this questionnaire's
                                            // questions will start in the shared list, so Skip can
                                            // pick out just them afterwards.
                                            int firstQuesIdx = AppData.listMultipleChoiseQues.Count;

                                            QueeList1.id = item.id;
                                            QueeList1.userId = item.userId;
                                            QueeList1.companyId = item.companyId;
                                            QueeList1.facilityId = item.facilityId;
                                            QueeList1.category = item.category;
                                            QueeList1.passingscore = item.passingscore;
                                            QueeList1.attempts = item.attempts;
                                            QueeList1.createdBy = item.createdBy;
                                            QueeList1.dateCreated = item.dateCreated;
                                            QueeList1.updatedBy = item.updatedBy;
                                            QueeList1.dateUpdated = item.dateUpdated;
                                            QueeList1.isDeleted = item.isDeleted;
                                            QueeList1.deletedBy = item.deletedBy;
                                            QueeList1.dateDeleted = item.dateDeleted;

                                            foreach (var item1 in item.listmultiplechoicequestions)
                                            {
                                                ListMultipleChoiseQues multipleChoiseQues = new ListMultipleChoiseQues();

                                                multipleChoiseQues.id = item1.id;
                                                multipleChoiseQues.question = item1.question;
                                                multipleChoiseQues.questiontype = item1.questiontype;
                                                // The question's category comes from its parent
                                                // questionnaire, not from the question record.
                                                multipleChoiseQues.category = item.category;
                                                multipleChoiseQues.ans1 = item1.ans1;
                                                multipleChoiseQues.ans2 = item1.ans2;
                                                multipleChoiseQues.ans3 = item1.ans3;
                                                multipleChoiseQues.ans4 = item1.ans4;
                                                multipleChoiseQues.ans5 = item1.ans5;

                                                // Radio and checkbox answers, both the stored and
                                                // the submitted ones, are carried over unchanged.
                                                multipleChoiseQues.radans = item1.radans;
                                                multipleChoiseQues.radanssubmitted = item1.radanssubmitted;

                                                multipleChoiseQues.chkans1 = item1.chkans1;
                                                multipleChoiseQues.chkans2 = item1.chkans2;
                                                multipleChoiseQues.chkans3 = item1.chkans3;
                                                multipleChoiseQues.chkans4 = item1.chkans4;
                                                multipleChoiseQues.chkans5 = item1.chkans5;

                                                multipleChoiseQues.chkans1submitted = item1.chkans1submitted;
                                                multipleChoiseQues.chkans2submitted = item1.chkans2submitted;
                                                multipleChoiseQues.chkans3submitted = item1.chkans3submitted;
                                                multipleChoiseQues.chkans4submitted = item1.chkans4submitted;
                                                multipleChoiseQues.chkans5submitted = item1.chkans5submitted;

                                                multipleChoiseQues.correctfeedback = item1.correctfeedback;
                                                multipleChoiseQues.incorrectfeedback = item1.incorrectfeedback;
                                                multipleChoiseQues.correctanspoints = item1.correctanspoints;
                                                multipleChoiseQues.incorrectanspoints = item1.incorrectanspoints;
                                                multipleChoiseQues.postquizreview = item1.postquizreview;
                                                multipleChoiseQues.isVisible = item1.isVisible;
                                                multipleChoiseQues.isCorrect = item1.isCorrect;
                                                multipleChoiseQues.isAnswered = item1.isAnswered;
                                                AppData.listMultipleChoiseQues.Add(multipleChoiseQues);
                                            }

                                            // Skip(firstQuesIdx) takes only the questions added
                                            // for this questionnaire. For example, if the first
                                            // questionnaire added three questions at 0–2, the
                                            // second starts at 3 and Skip(3) yields only its own.
                                            QueeList1.listmultiplechoicequestions = AppData.listMultipleChoiseQues.Skip(firstQuesIdx).ToList();
                                            QueeList1.ispassed = item.ispassed;
                                            QueeList1.scoreobtained = item.scoreobtained;
                                            QueeList1.channels = item.channels;
                                            // Each copied questionnaire is appended, so
                                            // QuestionnaireList follows the order of the chosen
                                            // categories and then the order of the query results.
                                            AppData.QuestionnaireList.Add(QueeList1);


                                        }
                                    }
                                }
                            }
                        }


                        // The questionnaire view is bound once, after every chosen category has
                        // been processed.
                        BindEvaluationQuestionnaire();

                    }
                    else
                    {
                        // With no selection, the field is disabled and re-enabled, leaving it
                        // enabled.
                        SelectCategory.IsEnabled = false;
                        SelectCategory.IsEnabled = true;
                    }

                }
            }
            catch (Exception ex1)
            {
            }
            finally
            {
                // This runs on success, on an empty selection and after a swallowed exception, so
                // the field always ends enabled.
                SelectCategory.IsEnabled = false;
                SelectCategory.IsEnabled = true;
                // Validation runs after every attempt, including ones that failed part way
                // through.
                validation();
            }

        }
    }
}
