/*
 * Rebuilds the evaluation questionnaire on the page from AppData.QuestionnaireList.
 * BindEvaluationQuestionnaire first attaches that list to the saved evaluation entries whose id
 * matches EvaluationId. It then copies every multiple-choice question into a fresh
 * ListMultipleChoiseQues with a new GUID key, stores the set in ListOfQuestions, and renders one
 * card per question into StckDynamicQuestionnaire. The input control depends on questiontype: a
 * five-answer picker for "MCQ", five checkboxes for "MAQ" and a two-answer picker for "AQ", each
 * with earlier answers restored from the ischkansNSelected flags. Change handlers are wired to
 * every control, with the question's identity packed into StyleId, and validation() runs last
 * whether binding succeeded, found no questions or threw.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Rg.Plugins.Popup.Services;
using Sharpnado.MaterialFrame;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs;
using static ZalmeDex.Models.ContractorsEvaluationdataModel;

namespace ZalmeDex.Views
{
    public partial class Employees : ContentPage
    {
        #region BindEvaluationQuestionnaire

        //Bind all the questions based on the MetaDatafound
        private void BindEvaluationQuestionnaire()
        {
            // Any exception stops the rebuild partway through and is swallowed, so the page may
            // show only the cards added so far; the finally block still runs validation() on that
            // state.
            try
            {
                // Accumulates copies across every questionnaire item, so the final ListOfQuestions
                // holds the questions of all items in their original order.
                List<ListMultipleChoiseQues> QuesLists = new List<ListMultipleChoiseQues>();
                StckDynamicQuestionnaire.IsVisible = true;
                // Clearing first keeps repeated calls from stacking a second set of cards under
                // the first.
                StckDynamicQuestionnaire.Children.Clear();
                //Contractor Evaluation List Creation
                if (AppData.QuestionnaireList.Count > 0)
                {

                    // Only the first matching entry is looked up, and only to learn whether any
                    // entry with this id exists; when none does, the questionnaire is attached to
                    // nothing and the questions are still rendered.
                    var GetEvalIds = AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault();

                    if (GetEvalIds != null)
                    {
                        // Select runs lazily, and ToList is what forces it to execute; without
                        // ToList no entry would be updated. Every entry whose id equals
                        // EvaluationId is pointed at the current questionnaire list, not just the
                        // first one found.
                        AppData.SaveSubmitcontractorEvaluationsList.Where(S => S.id == GetEvalIds.id).Select(S =>
                        {
                            S.contractorQuestionnaire = AppData.QuestionnaireList;
                            return S;
                        }).ToList();
                    }

                    // Running question number shown in each card's label. It counts every
                    // question, whatever its type, so a question whose type is none of MCQ, MAQ or
                    // AQ still uses up a number and leaves a gap. For example, with types MCQ,
                    // XYZ, AQ the labels read 1 and 3.
                    int i = 0;
                    foreach (var item in AppData.QuestionnaireList)
                    {
                        // Field-by-field copy into new objects, so changes made later to these
                        // copies do not reach the entries held in AppData.QuestionnaireList.
                        foreach (var orgs in item.listmultiplechoicequestions)
                        {
                            ListMultipleChoiseQues Obj = new ListMultipleChoiseQues();
                            Obj.id = orgs.id;
                            Obj.question = orgs.question;
                            Obj.questiontype = orgs.questiontype;
                            Obj.category = orgs.category;
                            Obj.ans1 = orgs.ans1;
                            Obj.ans2 = orgs.ans2;
                            Obj.ans3 = orgs.ans3;
                            Obj.ans4 = orgs.ans4;
                            Obj.ans5 = orgs.ans5;
                            Obj.radans = orgs.radans;
                            Obj.radanssubmitted = orgs.radanssubmitted;
                            Obj.chkans1 = orgs.chkans1;
                            Obj.chkans2 = orgs.chkans2;
                            Obj.chkans3 = orgs.chkans3;
                            Obj.chkans4 = orgs.chkans4;
                            Obj.chkans5 = orgs.chkans5;
                            Obj.chkans1submitted = orgs.chkans1submitted;
                            Obj.chkans2submitted = orgs.chkans2submitted;
                            Obj.chkans3submitted = orgs.chkans3submitted;
                            Obj.chkans4submitted = orgs.chkans4submitted;
                            Obj.chkans5submitted = orgs.chkans5submitted;
                            Obj.ischkans1Selected = orgs.ischkans1Selected;
                            Obj.ischkans2Selected = orgs.ischkans2Selected;
                            Obj.ischkans3Selected = orgs.ischkans3Selected;
                            Obj.ischkans4Selected = orgs.ischkans4Selected;
                            Obj.ischkans5Selected = orgs.ischkans5Selected;
                            Obj.correctfeedback = orgs.correctfeedback;
                            Obj.incorrectfeedback = orgs.incorrectfeedback;
                            Obj.correctanspoints = orgs.correctanspoints;
                            Obj.incorrectanspoints = orgs.incorrectanspoints;
                            Obj.postquizreview = orgs.postquizreview;
                            Obj.isVisible = orgs.isVisible;
                            Obj.isCorrect = orgs.isCorrect;
                            Obj.isAnswered = orgs.isAnswered;
                            // A fresh key is generated on every bind, so each call gives every
                            // question a new qkey and strings built from an earlier bind no longer
                            // match. The key also tells apart two questions that share the same
                            // id.
                            Guid createuniquekey = Guid.NewGuid();
                            Obj.qkey = createuniquekey.ToString();
                            QuesLists.Add(Obj);
                        }
                        // Reassigned after each item's questions are added. Because QuesLists
                        // keeps growing, the last assignment holds every question, and the earlier
                        // ones are just partial snapshots. This line sits inside the item loop,
                        // and the outer Count check guarantees at least one pass, so
                        // ListOfQuestions is set before the render loop below reads it.
                        ListOfQuestions = new ObservableCollection<ListMultipleChoiseQues>(QuesLists);
                    }
                    //Dynamically add items to the StacklayOut
                    foreach (ListMultipleChoiseQues OBJ in ListOfQuestions)
                    {
                        // Incremented before building the label, so numbering starts at 1.
                        i = i + 1;
                        // Three layouts and three frames are created per question, one per
                        // possible type, and at most one of each is filled and added. Separate
                        // instances are needed because a view can have only one parent.
                        StackLayout StckQuestions = new StackLayout() { BackgroundColor = Color.FromHex("F9F9F9"), Orientation = StackOrientation.Vertical };
                        StackLayout Stack = new StackLayout() { BackgroundColor = Color.FromHex("F9F9F9"), Orientation = StackOrientation.Vertical };
                        StackLayout MultiChoiceQuestions = new StackLayout() { BackgroundColor = Color.FromHex("F9F9F9"), Orientation = StackOrientation.Vertical };
                        MaterialFrame mTemplateFrame = new MaterialFrame
                        {
                            Margin = 5,
                            Padding = 5,
                            Elevation = 4,
                            CornerRadius = 8,
                            MaterialTheme = MaterialFrame.Theme.Light,
                            LightThemeBackgroundColor = Color.FromHex("FFFFFF")
                        };
                        MaterialFrame mTemplateFrame1 = new MaterialFrame
                        {
                            Margin = 5,
                            Padding = 5,
                            Elevation = 4,
                            CornerRadius = 8,
                            MaterialTheme = MaterialFrame.Theme.Light,
                            LightThemeBackgroundColor = Color.FromHex("FFFFFF")
                        };
                        MaterialFrame mTemplateFrame2 = new MaterialFrame
                        {
                            Margin = 5,
                            Padding = 5,
                            Elevation = 4,
                            CornerRadius = 8,
                            MaterialTheme = MaterialFrame.Theme.Light,
                            LightThemeBackgroundColor = Color.FromHex("FFFFFF")
                        };

                        // The label and the separator below are each added to exactly one parent.
                        // The three type checks compare against distinct strings, so at most one
                        // branch uses them per question.
                        Label LblQuestion = new Label { Text = i.ToString() + ". " + OBJ.question, Style = (Style)Application.Current.Resources["labelHeadingStyle"] };
                        #region StaticView 
                        BoxView BxView = new BoxView()
                        {
                            HeightRequest = 1,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            BackgroundColor = Color.FromHex("52437b")
                        };
                        #endregion

                        #region Single Choice
                        StackLayout StckSingleListAnswers = new StackLayout()
                        {
                            BackgroundColor = Color.FromHex("F9F9F9"),
                            HorizontalOptions = LayoutOptions.FillAndExpand
                        };
                        StackLayout StckTFAnsers = new StackLayout()
                        {
                            BackgroundColor = Color.FromHex("F9F9F9"),
                            HorizontalOptions = LayoutOptions.FillAndExpand
                        };
                        StackLayout StckAQ = new StackLayout()
                        {
                            BackgroundColor = Color.FromHex("F9F9F9"),
                            HorizontalOptions = LayoutOptions.FillAndExpand
                        };
                        //Dynamics picker items
                        if (OBJ.questiontype == "MCQ")
                        {
                            // Single-answer question: all five answer texts become picker items in
                            // order, so picker index 0 corresponds to ans1 and index 4 to ans5.
                            Picker PickerSingleChocie = new Picker()
                            {
                                TitleColor = Color.FromHex("000000"),
                                Title = "Select",
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.CenterAndExpand
                            };
                            // StyleId is the only per-question data attached to the picker. It
                            // joins id, qkey and category with '~'; for example, id 7 and category
                            // Safety give "7~<qkey>~Safety". A '~' inside the category text would
                            // add extra segments to the string.
                            PickerSingleChocie.StyleId = Convert.ToString(OBJ.id) + "~" + OBJ.qkey + "~" + OBJ.category;
                            PickerSingleChocie.Items.Add(OBJ.ans1);
                            PickerSingleChocie.Items.Add(OBJ.ans2);
                            PickerSingleChocie.Items.Add(OBJ.ans3);
                            PickerSingleChocie.Items.Add(OBJ.ans4);
                            PickerSingleChocie.Items.Add(OBJ.ans5);
                            // Restores an earlier answer. The flags are checked in order from ans1
                            // to ans5, so if several are set, the lowest-numbered answer is shown.
                            // If none is set, the picker stays on its "Select" title.
                            if (OBJ.ischkans1Selected)
                            {
                                PickerSingleChocie.SelectedItem = OBJ.ans1;
                            }
                            else if (OBJ.ischkans2Selected)
                            {
                                PickerSingleChocie.SelectedItem = OBJ.ans2;
                            }
                            else if (OBJ.ischkans3Selected)
                            {
                                PickerSingleChocie.SelectedItem = OBJ.ans3;
                            }
                            else if (OBJ.ischkans4Selected)
                            {
                                PickerSingleChocie.SelectedItem = OBJ.ans4;
                            }
                            else if (OBJ.ischkans5Selected)
                            {
                                PickerSingleChocie.SelectedItem = OBJ.ans5;
                            }
                            StckSingleListAnswers.Children.Add(PickerSingleChocie);

                            StckQuestions.Children.Add(LblQuestion);
                            StckQuestions.Children.Add(StckSingleListAnswers);
                            StckQuestions.Children.Add(BxView);

                            mTemplateFrame.Content = StckQuestions;
                            StckDynamicQuestionnaire.Children.Add(mTemplateFrame);

                            // The handler is attached only after SelectedItem is restored, so
                            // restoring a saved answer does not raise pickersinglechoice_Changed.
                            // Moving this line above the restore would make the restore fire it.
                            PickerSingleChocie.SelectedIndexChanged += pickersinglechoice_Changed;
                        }
                        #endregion

                        #region Multiple Choice
                        //Dynamics Multiple choice items
                        if (OBJ.questiontype == "MAQ")
                        {
                            // Multiple-answer question: each of the five answers gets its own
                            // horizontal row with the checkbox first and the answer text after it,
                            // and the rows are stacked in ans1 to ans5 order.
                            StackLayout StckSingleOption = new StackLayout()
                            {
                                Orientation = StackOrientation.Horizontal,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.FillAndExpand
                            };
                            Label ans1Label = new Label { Text = OBJ.ans1, FontSize = 16, TextColor = Color.Black, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center };
                            // IsChecked is set in the initializer, before CheckedChanged is
                            // subscribed, so restoring the saved ticks raises no
                            // MultichoiceCheckBox_changed events. The same order is kept for all
                            // five boxes.
                            CheckBox OptionCheckbox1 = new CheckBox()
                            {
                                IsChecked = OBJ.ischkans1Selected,
                                HorizontalOptions = LayoutOptions.End,
                                VerticalOptions = LayoutOptions.Center
                            };
                            // Unlike the picker's StyleId, each checkbox string carries five
                            // '~'-separated parts: id, qkey, the answer slot name ("ans1" to
                            // "ans5"), category and the answer text itself. For example:
                            // "7~<qkey>~ans1~Safety~Yes". All five boxes share one handler, and
                            // these strings are the only per-box data that differ.
                            OptionCheckbox1.StyleId = Convert.ToString(OBJ.id) + "~" + OBJ.qkey + "~" + "ans1" + "~" + OBJ.category + "~" + OBJ.ans1;
                            OptionCheckbox1.CheckedChanged += MultichoiceCheckBox_changed;
                            StckSingleOption.Children.Add(OptionCheckbox1);
                            StckSingleOption.Children.Add(ans1Label);
                            MultiChoiceQuestions.Children.Add(StckSingleOption);

                            StackLayout StckSingleOption1 = new StackLayout()
                            {
                                Orientation = StackOrientation.Horizontal,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.FillAndExpand
                            };
                            Label ans2Label = new Label { Text = OBJ.ans2, FontSize = 16, TextColor = Color.Black, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center };
                            CheckBox OptionCheckbox2 = new CheckBox()
                            {
                                IsChecked = OBJ.ischkans2Selected,
                                HorizontalOptions = LayoutOptions.End,
                                VerticalOptions = LayoutOptions.Center
                            };
                            OptionCheckbox2.StyleId = Convert.ToString(OBJ.id) + "~" + OBJ.qkey + "~" + "ans2" + "~" + OBJ.category + "~" + OBJ.ans2;
                            OptionCheckbox2.CheckedChanged += MultichoiceCheckBox_changed;
                            StckSingleOption1.Children.Add(OptionCheckbox2);
                            StckSingleOption1.Children.Add(ans2Label);
                            MultiChoiceQuestions.Children.Add(StckSingleOption1);

                            StackLayout StckSingleOption2 = new StackLayout()
                            {
                                Orientation = StackOrientation.Horizontal,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.FillAndExpand
                            };
                            Label ans3Label = new Label { Text = OBJ.ans3, FontSize = 16, TextColor = Color.Black, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center };
                            CheckBox OptionCheckbox3 = new CheckBox()
                            {
                                IsChecked = OBJ.ischkans3Selected,
                                HorizontalOptions = LayoutOptions.End,
                                VerticalOptions = LayoutOptions.Center
                            };
                            OptionCheckbox3.StyleId = Convert.ToString(OBJ.id) + "~" + OBJ.qkey + "~" + "ans3" + "~" + OBJ.category + "~" + OBJ.ans3;
                            OptionCheckbox3.CheckedChanged += MultichoiceCheckBox_changed;
                            StckSingleOption2.Children.Add(OptionCheckbox3);
                            StckSingleOption2.Children.Add(ans3Label);
                            MultiChoiceQuestions.Children.Add(StckSingleOption2);

                            StackLayout StckSingleOption3 = new StackLayout()
                            {
                                Orientation = StackOrientation.Horizontal,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.FillAndExpand
                            };
                            Label ans4Label = new Label { Text = OBJ.ans4, FontSize = 16, TextColor = Color.Black, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center };
                            CheckBox OptionCheckbox4 = new CheckBox()
                            {
                                IsChecked = OBJ.ischkans4Selected,
                                HorizontalOptions = LayoutOptions.End,
                                VerticalOptions = LayoutOptions.Center
                            };
                            OptionCheckbox4.StyleId = Convert.ToString(OBJ.id) + "~" + OBJ.qkey + "~" + "ans4" + "~" + OBJ.category + "~" + OBJ.ans4;
                            OptionCheckbox4.CheckedChanged += MultichoiceCheckBox_changed;
                            StckSingleOption3.Children.Add(OptionCheckbox4);
                            StckSingleOption3.Children.Add(ans4Label);
                            MultiChoiceQuestions.Children.Add(StckSingleOption3);

                            StackLayout StckSingleOption4 = new StackLayout()
                            {
                                Orientation = StackOrientation.Horizontal,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.FillAndExpand
                            };
                            Label ans5Label = new Label { Text = OBJ.ans5, FontSize = 16, TextColor = Color.Black, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center };
                            CheckBox OptionCheckbox5 = new CheckBox()
                            {
                                IsChecked = OBJ.ischkans5Selected,
                                HorizontalOptions = LayoutOptions.End,
                                VerticalOptions = LayoutOptions.Center
                            };
                            OptionCheckbox5.StyleId = Convert.ToString(OBJ.id) + "~" + OBJ.qkey + "~" + "ans5" + "~" + OBJ.category + "~" + OBJ.ans5;
                            OptionCheckbox5.CheckedChanged += MultichoiceCheckBox_changed;
                            StckSingleOption4.Children.Add(OptionCheckbox5);
                            StckSingleOption4.Children.Add(ans5Label);
                            MultiChoiceQuestions.Children.Add(StckSingleOption4);

                            // The label, the checkbox rows and the separator are assembled in this
                            // order and placed in the second frame. Only the MAQ branch uses this
                            // frame.
                            Stack.Children.Add(LblQuestion);
                            Stack.Children.Add(MultiChoiceQuestions);
                            Stack.Children.Add(BxView);

                            mTemplateFrame1.Content = Stack;
                            StckDynamicQuestionnaire.Children.Add(mTemplateFrame1);
                        }
                        #endregion

                        #region AQ
                        // Two-answer question: only ans1 and ans2 are offered, and ans3 to ans5
                        // are ignored even if they hold text.
                        if (OBJ.questiontype == "AQ")
                        {
                            Picker PickerGdTf = new Picker()
                            {
                                TitleColor = Color.FromHex("000000"),
                                Title = "Select",
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                FontSize = 16,
                            };
                            PickerGdTf.Items.Add(OBJ.ans1);
                            PickerGdTf.Items.Add(OBJ.ans2);
                            // Uses the same three-part "id~qkey~category" layout as the MCQ
                            // picker, but this picker raises a different handler,
                            // grouptfchoice_Changed.
                            PickerGdTf.StyleId = Convert.ToString(OBJ.id) + "~" + OBJ.qkey + "~" + OBJ.category;
                            // Only the first two flags are consulted, with ans1 taking precedence.
                            // A flag set for ans3 to ans5 leaves the picker unselected.
                            if (OBJ.ischkans1Selected)
                            {
                                PickerGdTf.SelectedItem = OBJ.ans1;
                            }
                            else if (OBJ.ischkans2Selected)
                            {
                                PickerGdTf.SelectedItem = OBJ.ans2;
                            }
                            StckTFAnsers.Children.Add(PickerGdTf);

                            StckAQ.Children.Add(LblQuestion);
                            StckAQ.Children.Add(StckTFAnsers);
                            StckAQ.Children.Add(BxView);

                            // As with the MCQ picker, the handler is subscribed after the saved
                            // selection is applied, so the restore itself raises no change event.
                            PickerGdTf.SelectedIndexChanged += grouptfchoice_Changed;

                            mTemplateFrame2.Content = StckAQ;
                            StckDynamicQuestionnaire.Children.Add(mTemplateFrame2);
                        }
                        #endregion
                    }
                }
                else
                {
                    // With an empty questionnaire list, the container stays visible but empty.
                    // ListOfQuestions and the saved evaluations are left as they were, and
                    // validation() still runs in the finally block.
                    StckDynamicQuestionnaire.Children.Clear();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Always runs last, after a full build, an empty list or a swallowed exception, so
                // validation sees whatever cards were actually added.
                validation();
            }

        }
        #endregion
    }
}
