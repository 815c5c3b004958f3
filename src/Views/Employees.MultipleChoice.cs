/*
 * Handles a toggle of a multiple-answer checkbox on the Employees page by writing its checked
 * state into two copies of the same question. One copy is in AppData.QuestionnaireList and the
 * other is in the current evaluation's contractorQuestionnaire inside
 * AppData.SaveSubmitcontractorEvaluationsList. The question id, answer slot, category and answer
 * text all come from the checkbox's StyleId. After the chosen slot is updated, isAnswered and
 * isCorrect are worked out from the QuestionnaireList copy and written to both copies. Any
 * exception is swallowed, and validation() runs in every case.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using static ZalmeDex.Models.ContractorsEvaluationdataModel;

namespace ZalmeDex.Views
{
    public partial class Employees : ContentPage
    {
        /// <summary>
        /// Multichoice check box change
        /// </summary>
        void MultichoiceCheckBox_changed(System.Object sender, System.EventArgs e)
        {
            try
            {
                string Cate = "";
                string ChangedAnsCheckBox = "";
                string AnsText = "";
                int QuestionId = 0;
                CheckBox checkbox = (CheckBox)sender;
                // StyleId must hold at least five '~'-separated parts: question id, an unused
                // part, slot name ("ans1" to "ans5"), category and answer text. For example,
                // "12~a~ans3~C1~T" gives QuestionId 12, slot ans3, Cate "C1" and AnsText "T". With
                // fewer parts the indexing throws, the catch swallows it, nothing is updated, and
                // validation still runs.
                string[] valueInfo = checkbox.StyleId.Split('~');
                var firstans = valueInfo[1];
                // Convert.ToInt32 throws on a non-numeric first part, which also ends the update
                // silently through the catch.
                QuestionId = Convert.ToInt32(valueInfo[0]);
                ChangedAnsCheckBox = valueInfo[2];
                Cate = valueInfo[3];
                AnsText = valueInfo[4];

                var existingItem = AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == this.EvaluationId).FirstOrDefault();
                // If no saved evaluation has this EvaluationId, FirstOrDefault returns null and
                // reading contractorQuestionnaire throws, so neither copy is touched. ToList puts
                // the questionnaire entries into a new list, and the loops below edit the
                // questions reached through those entries.
                var listContractorQue = AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == this.EvaluationId).FirstOrDefault().contractorQuestionnaire.ToList();

                // The slot name picks exactly one of the five branches, because each branch
                // compares against a different literal; an unknown name skips all of them and goes
                // straight to the recalculation.
                if (ChangedAnsCheckBox == "ans1")
                {
                    // Select is used only for its side effects, and the trailing ToList is what
                    // makes it run, since LINQ is lazy and without it no flag would change. A
                    // question is updated only if its questiontype is "MAQ", its id matches and
                    // its ans1 text equals AnsText exactly. If no category matches Cate,
                    // FirstOrDefault returns null and this throws.
                    AppData.QuestionnaireList.FirstOrDefault(m => m.category == Cate).listmultiplechoicequestions.
                        Where(S => S.questiontype == "MAQ" && S.id == QuestionId)
                        .Where(x => x.ans1 == AnsText).Select(S =>
                        {
                            // The selected flag and the submitted flag always receive the same
                            // IsChecked value.
                            S.ischkans1Selected = checkbox.IsChecked;
                            S.chkans1submitted = checkbox.IsChecked;
                            return S;
                        })
                        .ToList();
                    // Only the first questionnaire entry whose category equals Cate is updated;
                    // the break stops the search after it, even if a later entry has the same
                    // category.
                    foreach (ContractorQueeModel item in listContractorQue)
                    {
                        if (item.category == Cate)
                        {
                            item.listmultiplechoicequestions
                            .Where(m => m.questiontype == "MAQ" && m.id == QuestionId)
                            .Where(x => x.ans1 == AnsText).Select(S =>
                            {
                                S.ischkans1Selected = checkbox.IsChecked;
                                S.chkans1submitted = checkbox.IsChecked;
                                return S;

                            }).ToList();
                            break;
                        }
                    }
                }

                // Same two-step update as for ans1, here matching on ans2 text and setting the
                // ans2 flags.
                if (ChangedAnsCheckBox == "ans2")
                {
                    AppData.QuestionnaireList.FirstOrDefault(m => m.category == Cate).listmultiplechoicequestions
                        .Where(S => S.questiontype == "MAQ" && S.id == QuestionId)
                        .Where(x => x.ans2 == AnsText).Select(S =>
                        {
                            S.ischkans2Selected = checkbox.IsChecked;
                            S.chkans2submitted = checkbox.IsChecked;
                            return S;
                        })
                        .ToList();
                    foreach (ContractorQueeModel item in listContractorQue)
                    {
                        if (item.category == Cate)
                        {
                            item.listmultiplechoicequestions
                                .Where(m => m.questiontype == "MAQ" && m.id == QuestionId)
                                .Where(x => x.ans2 == AnsText).Select(S =>
                                {
                                    S.ischkans2Selected = checkbox.IsChecked;
                                    S.chkans2submitted = checkbox.IsChecked;
                                    return S;
                                })
                                .ToList();
                            break;
                        }
                    }
                }

                // Same pattern for slot ans3.
                if (ChangedAnsCheckBox == "ans3")
                {
                    AppData.QuestionnaireList.FirstOrDefault(m => m.category == Cate).listmultiplechoicequestions.
                      Where(S => S.questiontype == "MAQ" && S.id == QuestionId)
                      .Where(x => x.ans3 == AnsText).Select(S =>
                      {
                          S.ischkans3Selected = checkbox.IsChecked;
                          S.chkans3submitted = checkbox.IsChecked;
                          return S;
                      })
                      .ToList();
                    foreach (ContractorQueeModel item in listContractorQue)
                    {
                        if (item.category == Cate)
                        {
                            item.listmultiplechoicequestions
                                .Where(m => m.questiontype == "MAQ" && m.id == QuestionId)
                                .Where(x => x.ans3 == AnsText).Select(S =>
                                {
                                    S.ischkans3Selected = checkbox.IsChecked;
                                    S.chkans3submitted = checkbox.IsChecked;
                                    return S;
                                })
                                .ToList();
                            break;
                        }
                    }
                }

                // Same pattern for slot ans4.
                if (ChangedAnsCheckBox == "ans4")
                {
                    AppData.QuestionnaireList.FirstOrDefault(m => m.category == Cate).listmultiplechoicequestions.
                      Where(S => S.questiontype == "MAQ" && S.id == QuestionId)
                      .Where(x => x.ans4 == AnsText).Select(S =>
                      {
                          S.ischkans4Selected = checkbox.IsChecked;
                          S.chkans4submitted = checkbox.IsChecked;
                          return S;
                      })
                      .ToList();
                    foreach (ContractorQueeModel item in listContractorQue)
                    {
                        if (item.category == Cate)
                        {
                            item.listmultiplechoicequestions
                                .Where(m => m.questiontype == "MAQ" && m.id == QuestionId)
                                .Where(x => x.ans4 == AnsText).Select(S =>
                                {
                                    S.ischkans4Selected = checkbox.IsChecked;
                                    S.chkans4submitted = checkbox.IsChecked;
                                    return S;
                                })
                                .ToList();
                            break;
                        }
                    }
                }

                // Same pattern for slot ans5; both flags end up with the same value whatever order
                // they are set in.
                if (ChangedAnsCheckBox == "ans5")
                {
                    AppData.QuestionnaireList.FirstOrDefault(m => m.category == Cate).listmultiplechoicequestions.
                      Where(S => S.questiontype == "MAQ" && S.id == QuestionId)
                      .Where(x => x.ans5 == AnsText).Select(S =>
                      {
                          S.chkans5submitted = checkbox.IsChecked;
                          S.ischkans5Selected = checkbox.IsChecked;
                          return S;
                      })
                      .ToList();
                    foreach (ContractorQueeModel item in listContractorQue)
                    {
                        if (item.category == Cate)
                        {
                            item.listmultiplechoicequestions
                                .Where(m => m.questiontype == "MAQ" && m.id == QuestionId)
                                .Where(x => x.ans5 == AnsText).Select(S =>
                                {
                                    S.ischkans5Selected = checkbox.IsChecked;
                                    S.chkans5submitted = checkbox.IsChecked;
                                    return S;
                                })
                                .ToList();
                            break;
                        }
                    }

                }
                // A question counts as answered when at least one of its five selected flags is
                // true; unticking the last ticked box turns it back to false.
                var Answered = false;
                // The state is read back from the QuestionnaireList copy only. If no MAQ question
                // has this id, CurrentQuestion is null, the property read throws, and isAnswered
                // and isCorrect keep their old values in both copies.
                var CurrentQuestion = AppData.QuestionnaireList.FirstOrDefault(m => m.category == Cate).listmultiplechoicequestions
                    .Where(S => S.questiontype == "MAQ" && S.id == QuestionId).FirstOrDefault();
                if (CurrentQuestion.ischkans1Selected == true)
                {
                    Answered = true;
                }
                else if (CurrentQuestion.ischkans2Selected == true)
                {
                    Answered = true;
                }
                else if (CurrentQuestion.ischkans3Selected == true)
                {
                    Answered = true;
                }
                else if (CurrentQuestion.ischkans4Selected == true)
                {
                    Answered = true;
                }
                else if (CurrentQuestion.ischkans5Selected == true)
                {
                    Answered = true;
                }
                else
                {
                    Answered = false;
                }

                // Unlike the slot updates, this match uses only type and id, so the answer text
                // plays no part here.
                AppData.QuestionnaireList.FirstOrDefault(m => m.category == Cate).listmultiplechoicequestions
                    .Where(S => S.questiontype == "MAQ" && S.id == QuestionId).Select(S =>
                    {
                        S.isAnswered = Answered;
                        return S;
                    })
                    .ToList();

                // Writes the same isAnswered value into the evaluation's copy, again only in the
                // first entry with the matching category.
                foreach (ContractorQueeModel item in listContractorQue)
                {
                    if (item.category == Cate)
                    {
                        item.listmultiplechoicequestions
                            .Where(m => m.questiontype == "MAQ" && m.id == QuestionId)
                            .Select(S =>
                            {
                                S.isAnswered = Answered;
                                return S;
                            })
                            .ToList();
                        break;
                    }
                }

                // isCorrect starts false and becomes true only when all five comparisons below
                // hold.
                bool isCorrectAns = false;
                var IsCorrectQuestion = AppData.QuestionnaireList.FirstOrDefault(m => m.category == Cate).listmultiplechoicequestions
                    .Where(S => S.questiontype == "MAQ" && S.id == QuestionId).FirstOrDefault();
                // The correctness update is skipped when no matching question is found.
                if (IsCorrectQuestion != null)
                {
                    // The answer is correct only when every slot's selected flag equals its chkans
                    // key flag, so choosing too many boxes is as wrong as choosing too few. For
                    // example, with keys chkans1 and chkans3 true and the rest false, ticking only
                    // ans1 fails on ans3, and ticking ans1 and ans3 passes.
                    if (IsCorrectQuestion.ischkans1Selected == IsCorrectQuestion.chkans1 && IsCorrectQuestion.ischkans2Selected == IsCorrectQuestion.chkans2
                        && IsCorrectQuestion.ischkans3Selected == IsCorrectQuestion.chkans3 && IsCorrectQuestion.ischkans4Selected == IsCorrectQuestion.chkans4
                        && IsCorrectQuestion.ischkans5Selected == IsCorrectQuestion.chkans5)
                    {
                        isCorrectAns = true;
                    }
                    // Stores the result in the QuestionnaireList copy first, using the same forced
                    // Select/ToList pattern.
                    AppData.QuestionnaireList.FirstOrDefault(m => m.category == Cate).listmultiplechoicequestions
                    .Where(S => S.questiontype == "MAQ" && S.id == QuestionId).Select(S =>
                    {
                        S.isCorrect = isCorrectAns;
                        return S;
                    }).ToList();

                    // Writes the same result into the evaluation's copy so that the saved data
                    // matches what the page shows.
                    foreach (ContractorQueeModel item in listContractorQue)
                    {
                        if (item.category == Cate)
                        {
                            item.listmultiplechoicequestions
                                .Where(m => m.questiontype == "MAQ" && m.id == QuestionId)
                                .Select(S =>
                                {
                                    S.isCorrect = isCorrectAns;
                                    return S;
                                }).ToList();
                            break;
                        }
                    }
                }
            }
            catch (Exception) { }
            finally
            {
                // Runs after every toggle, including one whose update threw partway through. In
                // that case one copy may already hold the new state while the other does not, and
                // validation sees those partial values.
                validation();
            }
        }
    }
}
