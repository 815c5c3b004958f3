/*
 * Records the answer picked in a two-choice picker for a question, in two places: the shared
 * questionnaire in AppData.QuestionnaireList and the questionnaire of the evaluation whose id is
 * EvaluationId in AppData.SaveSubmitcontractorEvaluationsList. The picker's StyleId carries the
 * question id and category, separated by '~'. Index 0 marks the first answer and clears the
 * second, and index 1 does the reverse. In both cases isCorrect comes from comparing the
 * question's radans with "ans1" or "ans2". The flags are changed through Select lambdas with side
 * effects, which run because ToList forces the query, and validation() runs afterwards in finally
 * whatever happens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalmeDex.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Essentials;
using Rg.Plugins.Popup.Services;

namespace ZalmeDex.Views
{
    public partial class Employees : ContentPage
    {
        /// <summary>
        /// Raised when the picker selection changes; the picker is the sender, so its StyleId and
        /// SelectedIndex drive everything, and the page's EvaluationId picks which saved evaluation
        /// is updated.
        /// </summary>
        private void grouptfchoice_Changed(object sender, EventArgs e)
        {
            try
            {
                // Holds the question's two answer texts so later filters can match the question by
                // ans1 or ans2; index 0 is ans1 and index 1 is ans2, the same as the picker
                // indexes.
                List<string> lstitems = new List<string>();
                var Cate = "";
                int id = 0;
                // The cast throws if the sender is not a Picker; the catch below swallows that and
                // validation still runs.
                Picker ctrl = (Picker)sender;
                string styleId = ctrl.StyleId;
                // With no StyleId nothing is recorded, yet the finally block still calls
                // validation().
                if (styleId != null)
                {
                    // StyleId is read as id~worker~category; for example "12~W7~Safety" gives id
                    // 12 and category "Safety". Fewer than three parts throws
                    // IndexOutOfRangeException, and a non-numeric first part makes Convert.ToInt32
                    // throw; both end in the catch.
                    string[] styles = styleId.Split('~');
                    id = Convert.ToInt32(styles[0]);
                    var WorkerId = styles[1];
                    Cate = styles[2];

                    // Finds the first questionnaire group of this category, then the question with
                    // type "AQ" and this id; if either is missing, FirstOrDefault gives null and
                    // the next dereference throws into the catch.
                    var item = AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "AQ" && S.id == id).FirstOrDefault();

                    // Because these texts come from the question itself, later filters such as
                    // x.ans1 == lstitems[0] match that same question again.
                    lstitems.Add(item.ans1);
                    lstitems.Add(item.ans2);

                    // SelectedIndex is 0 for the first answer and 1 for the second; any other
                    // value, such as -1 when nothing is selected, skips both branches.
                    var selectedValueIndex = ctrl.SelectedIndex;
                    // The evaluation being edited; its contractorQuestionnaire is searched again
                    // inside the loops so the flags are set on that evaluation's own questions.
                    var contractorEvaluationsModel = AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == this.EvaluationId).FirstOrDefault();
                    List<ContractorsEvaluationdataModel.ContractorQueeModel> contractorQuestionnaire = AppData.SaveSubmitcontractorEvaluationsList.Where(S => S.id == this.EvaluationId).FirstOrDefault().contractorQuestionnaire.ToList();
                    // First answer chosen. Each Select lambda below changes every matched question
                    // and returns it; ToList forces the lazy query to run, and without it none of
                    // the assignments would happen.
                    if (selectedValueIndex == 0)
                    {
                        // Checkbox 1 mark as true when Checkbox 1 Select
                        AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "AQ" && S.id == id).Where(x => x.ans1 == lstitems[0]).Select(S => { S.ischkans1Selected = true; S.chkans1submitted = true; S.isAnswered = true; return S; }).ToList();
                        // Reads the question just marked again so its radans, the stored key of
                        // the correct answer, can be compared.
                        var answerQuestion = AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "AQ" && S.id == id).Where(x => x.ans1 == lstitems[0]).FirstOrDefault();
                        // isCorrect is true only when radans equals "ans1"; for example, radans
                        // "ans2" with index 0 gives false.
                        if (answerQuestion.radans == "ans1")
                            AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "AQ" && S.id == id).Where(x => x.ans1 == lstitems[0]).Select(S => { S.isCorrect = true; return S; }).ToList();
                        else
                            AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "AQ" && S.id == id).Where(x => x.ans1 == lstitems[0]).Select(S => { S.isCorrect = false; return S; }).ToList();

                        // Clears the second answer's selection so only one answer of the pair
                        // stays marked.
                        AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "AQ" && S.id == id).Select(S => { S.ischkans2Selected = false; S.chkans2submitted = false; return S; }).ToList();
                        // Applies the same marking to the evaluation's questionnaire, group by
                        // group, until a group of this category is found.
                        foreach (var item2 in contractorQuestionnaire)
                        {
                            // Groups of other categories are skipped; the first matching one is
                            // handled and the loop then breaks.
                            if (item2.category == Cate)
                            {
                                // Checkbox 1 isAnswer and checkmark when Select checkbox1 & ans1
                                if (contractorEvaluationsModel.contractorQuestionnaire.Where(o => o.id == item2.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "AQ" && m.id == id).Where(x => x.ans1 == lstitems[0]).Select(S => { S.ischkans1Selected = true; S.chkans1submitted = true; S.isAnswered = true; return S; }).ToList().Count > 0)
                                {
                                    // Reached when the condition's Select found the question and
                                    // has already set the first answer's flags; here the second
                                    // answer is cleared and the question stays answered.
                                    contractorEvaluationsModel.contractorQuestionnaire.Where(o => o.id == item2.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "AQ" && m.id == id).Select(S => { S.ischkans2Selected = false; S.chkans2submitted = false; S.isAnswered = true; return S; }).ToList();
                                    // Boolen value True if answer in correct 
                                    if (contractorEvaluationsModel.contractorQuestionnaire.Where(o => o.id == item2.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "AQ" && m.id == id).FirstOrDefault().radans == "ans1")
                                        contractorEvaluationsModel.contractorQuestionnaire.Where(o => o.id == item2.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "AQ" && m.id == id).Select(S => { S.isCorrect = true; return S; }).ToList();
                                    else
                                        contractorEvaluationsModel.contractorQuestionnaire.Where(o => o.id == item2.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "AQ" && m.id == id).Select(S => { S.isCorrect = false; return S; }).ToList();
                                    // Only the first group with this category is updated, even if
                                    // more groups share it.
                                    break;
                                }
                                else
                                {
                                    // When the ans1 filter finds nothing, the first answer's flags
                                    // are not set, but the second answer is still cleared,
                                    // isAnswered is set and isCorrect is still taken from radans.
                                    contractorEvaluationsModel.contractorQuestionnaire.Where(o => o.id == item2.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "AQ" && m.id == id).Select(S => { S.ischkans2Selected = false; S.chkans2submitted = false; S.isAnswered = true; return S; }).ToList();
                                    // Boolen value True if answer in correct 
                                    if (contractorEvaluationsModel.contractorQuestionnaire.Where(o => o.id == item2.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "AQ" && m.id == id).FirstOrDefault().radans == "ans1")
                                        contractorEvaluationsModel.contractorQuestionnaire.Where(o => o.id == item2.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "AQ" && m.id == id).Select(S => { S.isCorrect = true; return S; }).ToList();
                                    else
                                        contractorEvaluationsModel.contractorQuestionnaire.Where(o => o.id == item2.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "AQ" && m.id == id).Select(S => { S.isCorrect = false; return S; }).ToList();
                                    break;
                                }
                            }
                        }
                    }
                    else if (selectedValueIndex == 1)
                    {
                        // Checkbox 2 mark as true when Checkbox 2 Select
                        AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "AQ" && S.id == id).Where(x => x.ans2 == lstitems[1]).Select(S => { S.ischkans2Selected = true; S.chkans2submitted = true; S.isAnswered = true; return S; }).ToList();
                        // Mirrors the first branch: reads the question marked above again so
                        // radans can be compared with "ans2".
                        var answerQuestion = AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "AQ" && S.id == id).Where(x => x.ans2 == lstitems[1]).FirstOrDefault();
                        // For example, radans "ans2" here gives isCorrect true, while radans
                        // "ans1" gives false.
                        if (answerQuestion.radans == "ans2")
                            AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "AQ" && S.id == id).Where(x => x.ans2 == lstitems[1]).Select(S => { S.isCorrect = true; return S; }).ToList();
                        else
                            AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "AQ" && S.id == id).Where(x => x.ans2 == lstitems[1]).Select(S => { S.isCorrect = false; return S; }).ToList();

                        //Checkbox1 > remove from above ans1checkbox > when ans2checkbox is checked
                        AppData.QuestionnaireList.Where(m => m.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(S => S.questiontype == "AQ" && S.id == id).Select(S => { S.ischkans1Selected = false; S.chkans1submitted = false; S.isAnswered = true; return S; }).ToList();
                        // The same pass over the evaluation's questionnaire groups as in the first
                        // branch, with the roles of ans1 and ans2 swapped.
                        foreach (var item2 in contractorQuestionnaire)
                        {
                            if (item2.category == Cate)
                            {
                                // Checkbox 2 isAnswer and checkmark when Select checkbox2 & ans2
                                if (contractorEvaluationsModel.contractorQuestionnaire.Where(o => o.id == item2.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "AQ" && m.id == id).Where(x => x.ans2 == lstitems[1]).Select(S => { S.ischkans2Selected = true; S.isAnswered = true; S.chkans2submitted = true; return S; }).ToList().Count > 0)
                                {
                                    // Boolen value True if answer in correct 
                                    if (contractorEvaluationsModel.contractorQuestionnaire.Where(o => o.id == item2.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "AQ" && m.id == id).FirstOrDefault().radans == "ans2")
                                        contractorEvaluationsModel.contractorQuestionnaire.Where(o => o.id == item2.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "AQ" && m.id == id).Select(S => { S.isCorrect = true; return S; }).ToList();
                                    else
                                        contractorEvaluationsModel.contractorQuestionnaire.Where(o => o.id == item2.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "AQ" && m.id == id).Select(S => { S.isCorrect = false; return S; }).ToList();
                                    //Checkbox1 > remove from above ans1checkbox > when ans2checkbox is checked
                                    contractorEvaluationsModel.contractorQuestionnaire.Where(o => o.id == item2.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "AQ" && m.id == id).Select(S => { S.chkans1 = false; S.ischkans1Selected = false; S.chkans1submitted = false; S.isAnswered = true; return S; }).ToList();
                                    if (contractorEvaluationsModel.contractorQuestionnaire.Where(o => o.id == item2.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "AQ" && m.id == id).FirstOrDefault().radans == "ans2")
                                        contractorEvaluationsModel.contractorQuestionnaire.Where(o => o.id == item2.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "AQ" && m.id == id).Select(S => { S.isCorrect = true; return S; }).ToList();
                                    else
                                        contractorEvaluationsModel.contractorQuestionnaire.Where(o => o.id == item2.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "AQ" && m.id == id).Select(S => { S.isCorrect = false; return S; }).ToList();
                                    break;
                                }
                                else
                                {
                                    // Unlike in the shared questionnaire, the evaluation's
                                    // question also has chkans1 cleared in this branch, not only
                                    // ischkans1Selected and chkans1submitted.
                                    contractorEvaluationsModel.contractorQuestionnaire.Where(o => o.id == item2.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "AQ" && m.id == id).Select(S => { S.chkans1 = false; S.ischkans1Selected = false; S.chkans1submitted = false; S.isAnswered = true; return S; }).ToList();
                                    // Boolen value True if answer in correct 
                                    if (contractorEvaluationsModel.contractorQuestionnaire.Where(o => o.id == item2.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "AQ" && m.id == id).FirstOrDefault().radans == "ans2")
                                        contractorEvaluationsModel.contractorQuestionnaire.Where(o => o.id == item2.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "AQ" && m.id == id).Select(S => { S.isCorrect = true; return S; }).ToList();
                                    else
                                        contractorEvaluationsModel.contractorQuestionnaire.Where(o => o.id == item2.id && o.category == Cate).FirstOrDefault().listmultiplechoicequestions.Where(m => m.questiontype == "AQ" && m.id == id).Select(S => { S.isCorrect = false; return S; }).ToList();
                                    break;
                                }
                            }
                        }
                    }
                }
                // Normal exit; the finally block still runs after this return.
                return;
            }
            catch (Exception ex)
            {
                // Any exception, including failed lookups and parse errors above, is dropped
                // without a message; flags already set before the failure stay set.
                return;
            }
            finally
            {
                // Runs on every path, after success, an early exit or an exception, so
                // validation() sees the latest answer flags.
                validation();
            }
        }
    }
}
