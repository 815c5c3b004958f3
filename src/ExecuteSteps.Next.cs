/*
 * Runs the Next step of a task's step-by-step form. When the user taps Next, the picker answer,
 * comment and measurement fields are checked, and SavePerson copies them into the step record at
 * AppData.MITaskExecutionList[ind].steps[currentstepsIndex] before nextbutton moves on. The fields
 * ind and currentstepsIndex are set outside these methods and pick the task and step that every
 * read and write touches. Whenever a step has any of its three field flags set, SavePerson runs
 * before the field checks, so the stepResult those checks read is the one just taken from the
 * picker. Focusing the action field opens a LinkActionItem page for the current step.
 */
using System;
using System.Collections.Generic;
using Couchbase.Lite.Query;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalmeDex
{
    public partial class ExecuteSteps : ContentPage, ISwipeCallBack
    {
        /// <summary>
        /// Works in two stages. First the picker answer and the comment are checked against the
        /// picker directly. Then the step's isAsFound, isAsLeft and isAdditionalInformation flags
        /// pick one of seven branches, and each branch saves the form and requires the flagged
        /// fields unless the answer excuses them. Any exception, such as ind or currentstepsIndex
        /// pointing past the end of a list, is caught and dropped, so the tap simply ends.
        /// </summary>
        private void Nextbuttontapped(object sender, EventArgs e)
        {
            try
            {
                // SavePerson turns picker positions 0, 1 and 2 into "yes", "no" and "na". Position
                // 4 counts as no choice made and blocks the move, but -1 (nothing selected) or 3
                // is not rejected here.
                int selactedresult = ansPicker.SelectedIndex;
                if (selactedresult == 4)
                {
                    // The alert is shown without being awaited, and the return stops before
                    // anything is saved, so a rejected tap leaves the step record unchanged.
                    DisplayAlert("Required", "Please choose Complete or Incomplete or N/A.", "OK");
                    return;
                }
                else
                {
                    // Every task type branch, including the final fallback, applies the same rule:
                    // when position 2 (N/A) is chosen, a comment must be entered.
                    if (AppData.MITaskExecutionList[ind].task.taskType == "Preventative Maintenance")
                    {
                        // A comment that is null, empty or exactly one newline counts as missing;
                        // a single space or two newlines pass.
                        if (String.IsNullOrEmpty(Comment.Text) || Comment.Text == "" || Comment.Text == "\n")
                        {
                            if (selactedresult == 2)
                            {
                                // Nothing has been saved when this check fails, unlike the field
                                // checks below, which run after SavePerson.
                                DisplayAlert("Required", "Please Enter Comment.", "OK");
                                return;
                            }
                        }
                    }
                    else if (AppData.MITaskExecutionList[ind].task.taskType == "Repair")
                    {
                        if (String.IsNullOrEmpty(Comment.Text) || Comment.Text == "" || Comment.Text == "\n")
                        {
                            if (selactedresult == 2)
                            {
                                DisplayAlert("Required", "Please Enter Comment.", "OK");
                                return;
                            }
                        }
                    }
                    else if (AppData.MITaskExecutionList[ind].task.taskType == "Inspection")
                    {
                        if (String.IsNullOrEmpty(Comment.Text) || Comment.Text == "" || Comment.Text == "\n")
                        {
                            if (selactedresult == 2)
                            {
                                DisplayAlert("Required", "Please Enter Comment.", "OK");
                                return;
                            }
                        }
                    }
                    else
                    {
                        if (String.IsNullOrEmpty(Comment.Text) || Comment.Text == "" || Comment.Text == "\n")
                        {
                            if (selactedresult == 2)
                            {
                                DisplayAlert("Required", "Please Enter Comment.", "OK");
                                return;
                            }
                        }
                    }
                }
                // The flags are tested from the full combination down to single flags, and the
                // first match decides which of As Found, As Left and Additional Information are
                // required. For example, a step with isAsFound and isAdditionalInformation set but
                // not isAsLeft lands in the third branch and is never asked for As Left.
                if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].isAsFound && AppData.MITaskExecutionList[ind].steps[currentstepsIndex].isAsLeft && AppData.MITaskExecutionList[ind].steps[currentstepsIndex].isAdditionalInformation)
                {
                    // Saving first means the form values, including the picker answer, are written
                    // to the step even when a check below stops with an alert. The stepResult read
                    // next is the value SavePerson just stored, or the earlier one if the picker
                    // was at -1 or 3.
                    SavePerson(currentstepsIndex, currentstepsIndex + 1);
                    // An N/A answer skips every field check; its comment was already required
                    // above.
                    if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].stepResult == "na")
                    {
                        nextbutton();
                    }
                    else if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].stepResult == "yes")
                    {
                        // SavePerson just set followUp from the action field, so any text there
                        // lets a "yes" answer go on without the measurement fields. A null action
                        // text also differs from "" and takes this path.
                        if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].followUp != "")
                        {
                            nextbutton();
                        }
                        else
                        {
                            // The checks run in order and the first empty field shows its alert
                            // and ends the tap, so the user is told about one missing field at a
                            // time.
                            if (isFound.Text == "")
                            {
                                DisplayAlert("Alert", "Please Enter As Found.", "OK");
                                return;
                            }
                            if (isLeft.Text == "")
                            {
                                DisplayAlert("Alert", "Please Enter As Left.", "OK");
                                return;
                            }
                            // Additional Information counts as missing when null or empty;
                            // whitespace alone passes.
                            if (String.IsNullOrEmpty(txtAdditionalInformation.Text))
                            {
                                DisplayAlert("Alert", "Please Enter Additional Information.", "OK");
                                return;
                            }
                            nextbutton();
                        }
                    }
                    else
                    {
                        // A "no" answer, or any other stored value, always requires the flagged
                        // fields, whatever followUp holds.
                        if (isFound.Text == "")
                        {
                            DisplayAlert("Alert", "Please Enter As Found.", "OK");
                            return;
                        }
                        if (isLeft.Text == "")
                        {
                            DisplayAlert("Alert", "Please Enter As Left.", "OK");
                            return;
                        }
                        if (String.IsNullOrEmpty(txtAdditionalInformation.Text))
                        {
                            DisplayAlert("Alert", "Please Enter Additional Information.", "OK");
                            return;
                        }
                        nextbutton();
                    }
                }
                else if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].isAsFound && AppData.MITaskExecutionList[ind].steps[currentstepsIndex].isAsLeft)
                {
                    // Same pattern as the branch above, but Additional Information is not
                    // required.
                    SavePerson(currentstepsIndex, currentstepsIndex + 1);
                    if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].stepResult == "na")
                    {
                        nextbutton();
                    }
                    else if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].stepResult == "yes")
                    {
                        if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].followUp != "")
                        {
                            nextbutton();
                        }
                        else
                        {
                            if (isFound.Text == "")
                            {
                                DisplayAlert("Alert", "Please Enter As Found.", "OK");
                                return;
                            }
                            if (isLeft.Text == "")
                            {
                                DisplayAlert("Alert", "Please Enter As Left.", "OK");
                                return;
                            }
                            nextbutton();
                        }
                    }
                    else
                    {
                        if (isFound.Text == "")
                        {
                            DisplayAlert("Alert", "Please Enter As Found.", "OK");
                            return;
                        }
                        if (isLeft.Text == "")
                        {
                            DisplayAlert("Alert", "Please Enter As Left.", "OK");
                            return;
                        }
                        nextbutton();
                    }
                }
                else if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].isAsFound && AppData.MITaskExecutionList[ind].steps[currentstepsIndex].isAdditionalInformation)
                {
                    // As Found and Additional Information are required; As Left is not checked.
                    SavePerson(currentstepsIndex, currentstepsIndex + 1);
                    if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].stepResult == "na")
                    {
                        nextbutton();
                    }
                    else if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].stepResult == "yes")
                    {
                        if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].followUp != "")
                        {
                            nextbutton();
                        }
                        else
                        {
                            if (isFound.Text == "")
                            {
                                DisplayAlert("Alert", "Please Enter As Found.", "OK");
                                return;
                            }
                            if (String.IsNullOrEmpty(txtAdditionalInformation.Text))
                            {
                                DisplayAlert("Alert", "Please Enter Additional Information.", "OK");
                                return;
                            }
                            nextbutton();
                        }
                    }
                    else
                    {
                        if (isFound.Text == "")
                        {
                            DisplayAlert("Alert", "Please Enter As Found.", "OK");
                            return;
                        }
                        if (String.IsNullOrEmpty(txtAdditionalInformation.Text))
                        {
                            DisplayAlert("Alert", "Please Enter Additional Information.", "OK");
                            return;
                        }
                        nextbutton();
                    }
                }
                else if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].isAsLeft && AppData.MITaskExecutionList[ind].steps[currentstepsIndex].isAdditionalInformation)
                {
                    // As Left and Additional Information are required; As Found is not checked.
                    SavePerson(currentstepsIndex, currentstepsIndex + 1);
                    if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].stepResult == "na")
                    {
                        nextbutton();
                    }
                    else if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].stepResult == "yes")
                    {
                        if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].followUp != "")
                        {
                            nextbutton();
                        }
                        else
                        {
                            if (isLeft.Text == "")
                            {
                                DisplayAlert("Alert", "Please Enter As Left.", "OK");
                                return;
                            }
                            if (String.IsNullOrEmpty(txtAdditionalInformation.Text))
                            {
                                DisplayAlert("Alert", "Please Enter Additional Information.", "OK");
                                return;
                            }
                            nextbutton();
                        }
                    }
                    else
                    {
                        if (isLeft.Text == "")
                        {
                            DisplayAlert("Alert", "Please Enter As Left.", "OK");
                            return;
                        }
                        if (String.IsNullOrEmpty(txtAdditionalInformation.Text))
                        {
                            DisplayAlert("Alert", "Please Enter Additional Information.", "OK");
                            return;
                        }
                        nextbutton();
                    }
                }
                else if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].isAsFound)
                {
                    // Only As Found is required for a "no" answer, or for a "yes" answer with no
                    // follow-up text.
                    SavePerson(currentstepsIndex, currentstepsIndex + 1);
                    if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].stepResult == "na")
                    {
                        nextbutton();
                    }
                    else if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].stepResult == "yes")
                    {
                        if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].followUp != "")
                        {
                            nextbutton();
                        }
                        else
                        {
                            if (isFound.Text == "")
                            {
                                DisplayAlert("Alert", "Please Enter As Found.", "OK");
                                return;
                            }
                            nextbutton();
                        }
                    }
                    else
                    {
                        if (isFound.Text == "")
                        {
                            DisplayAlert("Alert", "Please Enter As Found.", "OK");
                            return;
                        }
                        nextbutton();
                    }
                }
                else if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].isAsLeft)
                {
                    // Only As Left is required, under the same answer and follow-up rules as the
                    // branches above.
                    SavePerson(currentstepsIndex, currentstepsIndex + 1);
                    if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].stepResult == "na")
                    {
                        nextbutton();
                    }
                    else if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].stepResult == "yes")
                    {
                        if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].followUp != "")
                        {
                            nextbutton();
                        }
                        else
                        {
                            if (isLeft.Text == "")
                            {
                                DisplayAlert("Alert", "Please Enter As Left.", "OK");
                                return;
                            }
                            nextbutton();
                        }
                    }
                    else
                    {
                        if (isLeft.Text == "")
                        {
                            DisplayAlert("Alert", "Please Enter As Left.", "OK");
                            return;
                        }
                        nextbutton();
                    }
                }
                else if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].isAdditionalInformation)
                {
                    // Only Additional Information is required, under the same answer and follow-up
                    // rules.
                    SavePerson(currentstepsIndex, currentstepsIndex + 1);
                    if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].stepResult == "na")
                    {
                        nextbutton();
                    }
                    else if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].stepResult == "yes")
                    {
                        if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].followUp != "")
                        {
                            nextbutton();
                        }
                        else
                        {
                            if (String.IsNullOrEmpty(txtAdditionalInformation.Text))
                            {
                                DisplayAlert("Alert", "Please Enter Additional Information.", "OK");
                                return;
                            }
                            nextbutton();
                        }
                    }
                    else
                    {
                        if (String.IsNullOrEmpty(txtAdditionalInformation.Text))
                        {
                            DisplayAlert("Alert", "Please Enter Additional Information.", "OK");
                            return;
                        }
                        nextbutton();
                    }
                }
                else
                {
                    // With none of the three flags set, no field is required and this handler does
                    // not call SavePerson before nextbutton.
                    nextbutton();
                }
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Copies the form into the step at oldIndex, then sets the answer picker for the step at
        /// newIndex; the shown caller passes currentstepsIndex and currentstepsIndex + 1. Fields
        /// are written one by one, so if a statement throws, the writes before it stay, the rest
        /// are skipped and the exception is dropped.
        /// </summary>
        public void SavePerson(int oldIndex, int newIndex)
        {
            try
            {
                AppData.MITaskExecutionList[ind].steps[oldIndex].step = text.Text;
                AppData.MITaskExecutionList[ind].steps[oldIndex].followUp = action.Text;
                AppData.MITaskExecutionList[ind].steps[oldIndex].comment = Comment.Text;
                // When the image list has no source, the step's imagefile keeps its earlier value
                // rather than being cleared.
                if (listItems.FlowItemsSource != null)
                {
                    List<string> savedimages = new List<string>();
                    // The cast needs the source to be a List<string>. Any other type throws, and
                    // the catch ends the save before the answer and measurement fields are
                    // written.
                    var listWithNoNul = (System.Collections.Generic.List<string>)listItems.FlowItemsSource;
                    foreach (var zfile in listWithNoNul)
                    {
                        // Paths whose files no longer exist on disk are left out; three listed
                        // paths with one missing file give a two-entry imagefile list.
                        if (System.IO.File.Exists(zfile))
                        {
                            savedimages.Add(zfile);
                        }
                    }
                    // The filtered list replaces imagefile as a whole rather than being merged
                    // with it.
                    AppData.MITaskExecutionList[ind].steps[oldIndex].imagefile = savedimages;
                }

                // Only positions 0, 1 and 2 set stepResult; -1, 3 or 4 leave the step's earlier
                // result untouched.
                if (ansPicker.SelectedIndex.ToString() == "2")
                {
                    AppData.MITaskExecutionList[ind].steps[oldIndex].stepResult = "na";
                }
                else if (ansPicker.SelectedIndex.ToString() == "1")
                {
                    AppData.MITaskExecutionList[ind].steps[oldIndex].stepResult = "no";
                }

                else if (ansPicker.SelectedIndex.ToString() == "0")
                {
                    AppData.MITaskExecutionList[ind].steps[oldIndex].stepResult = "yes";
                }
                // These three values are stored as entered, even when empty, because the checks in
                // Nextbuttontapped run after this save.
                AppData.MITaskExecutionList[ind].steps[oldIndex].asFound = isFound.Text;
                AppData.MITaskExecutionList[ind].steps[oldIndex].asLeft = isLeft.Text;
                AppData.MITaskExecutionList[ind].steps[oldIndex].additionalInformation = txtAdditionalInformation.Text;

                // With oldIndex equal to currentstepsIndex, as in the shown calls, this reads back
                // the result just stored and moves the picker to the matching position, for
                // example "na" gives 2.
                if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].stepResult == "no")
                {
                    ansPicker.SelectedIndex = 1;
                }
                else if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].stepResult == "na")
                {
                    ansPicker.SelectedIndex = 2;
                }
                else if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].stepResult == "yes")
                {
                    ansPicker.SelectedIndex = 0;
                }
                // The final picker position comes from StepResultIndex, given the next step's
                // result and the position set above. When newIndex is past the last step, the
                // lookup throws before this assignment and the catch drops it. The picker then
                // keeps the position set just above, and every step field has already been stored.
                ansPicker.SelectedIndex = StepResultIndex(AppData.MITaskExecutionList[ind].steps[newIndex].stepResult, ansPicker.SelectedIndex);
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Opens the linked action item page for the current step when the element this handler is
        /// attached to gets focus.
        /// </summary>
        private void Handle_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                // The step number passed is one-based, so currentstepsIndex 0 is sent as 1. The
                // task id goes as a string, along with the step text and the task's company, item
                // tag and facility. Because PushAsync is not awaited, the catch covers only errors
                // raised while the arguments are built or the push starts.
                Navigation.PushAsync(new LinkActionItem(AppData.MITaskExecutionList[ind].taskId.ToString(), (currentstepsIndex + 1), "MITask", 0, AppData.MITaskExecutionList[ind].steps[currentstepsIndex].step, AppData.MITaskExecutionList[ind].task.companyId, AppData.MITaskExecutionList[ind].itemTag, AppData.MITaskExecutionList[ind].task.facilityId));
            }
            catch (Exception ex)
            {
            }
        }
    }
}
