/*
 * Handles moving back and forth through the steps of one task in
 * `AppData.MITaskExecutionList[ind]`, and checks or requests a runtime permission chosen by name.
 * Going back first runs `previous`, which checks that the current step's required inputs are
 * filled and stops with an alert if any is empty; only then does `previousbutton` move.
 * `previousbutton` and `nextbutton` share `currentstepsIndex`, and each calls `SavePerson` with
 * the current and target index before moving the index and refilling the page controls from the
 * new step. Both also set the opposite `Previousbuttontapped` and `nextbuttontapped` flags, toggle
 * the navigation buttons, and silently swallow any exception thrown along the way.
 */
using System;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using DLToolkit.Forms.Controls;
using FFImageLoading.Forms;
using FFImageLoading;
using XLabs.Forms.Controls;
using Plugin.Permissions.Abstractions;
using SQLite;
using Plugin.Permissions;
using ImageButton = Xamarin.Forms.ImageButton;
using FFImageLoading.Work;



namespace ZalmeDex
{
    public partial class ExecuteSteps : ContentPage, ISwipeCallBack
    {
        /// <summary>
        /// Checks the named permission and asks the user for it only when it is not already
        /// granted; the final status is not returned or stored, so the method only triggers the
        /// platform prompt.
        /// </summary>
        async void GetPermission(string permissionName)
        {
            // While one check or request is still awaiting, further calls return at once instead
            // of stacking several prompts.
            if (busy)
                return;

            busy = true;

            // An unrecognised name matches no case in either switch, so it stays Unknown and
            // nothing is requested.
            var status = PermissionStatus.Unknown;
            switch (permissionName)
            {
                case "Calendar":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<CalendarPermission>();
                    break;
                case "Camera":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<CameraPermission>();
                    break;
                case "Contacts":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<ContactsPermission>();
                    break;
                case "Location":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<LocationPermission>();
                    break;
                case "LocationAlways":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<LocationAlwaysPermission>();
                    break;
                case "LocationWhenInUse":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<LocationWhenInUsePermission>();
                    break;
                case "Microphone":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<MicrophonePermission>();
                    break;
                case "Phone":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<PhonePermission>();
                    break;
                case "Reminder":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<RemindersPermission>();
                    break;
                case "Photos":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<PhotosPermission>();
                    break;
                case "Sensors":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<SensorsPermission>();
                    break;
                case "Sms":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<SmsPermission>();
                    break;
                case "Storage":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<StoragePermission>();
                    break;
                case "MediaLibrary":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<MediaLibraryPermission>();
                    break;
            }

            // Denied, restricted and unknown all count as not granted here, so each of them leads
            // to a request.
            if (status != PermissionStatus.Granted)
            {
                // "Reminder" is checked above but has no case in this switch, so for that name
                // only the status is read.
                switch (permissionName)
                {
                    case "Calendar":
                        status = await CrossPermissions.Current.RequestPermissionAsync<CalendarPermission>();
                        break;
                    case "Camera":
                        status = await CrossPermissions.Current.RequestPermissionAsync<CameraPermission>();
                        break;
                    case "Contacts":
                        status = await CrossPermissions.Current.RequestPermissionAsync<ContactsPermission>();
                        break;
                    case "Location":
                        status = await CrossPermissions.Current.RequestPermissionAsync<LocationPermission>();
                        break;
                    case "LocationAlways":
                        status = await CrossPermissions.Current.RequestPermissionAsync<LocationAlwaysPermission>();
                        break;
                    case "LocationWhenInUse":
                        status = await CrossPermissions.Current.RequestPermissionAsync<LocationWhenInUsePermission>();
                        break;
                    case "Microphone":
                        status = await CrossPermissions.Current.RequestPermissionAsync<MicrophonePermission>();
                        break;
                    case "Phone":
                        status = await CrossPermissions.Current.RequestPermissionAsync<PhonePermission>();
                        break;

                    case "Photos":
                        status = await CrossPermissions.Current.RequestPermissionAsync<PhotosPermission>();
                        break;
                    case "Sensors":
                        status = await CrossPermissions.Current.RequestPermissionAsync<SensorsPermission>();
                        break;
                    case "Sms":
                        status = await CrossPermissions.Current.RequestPermissionAsync<SmsPermission>();
                        break;
                    case "Storage":
                        status = await CrossPermissions.Current.RequestPermissionAsync<StoragePermission>();
                        break;
                    case "MediaLibrary":
                        status = await CrossPermissions.Current.RequestPermissionAsync<MediaLibraryPermission>();
                        break;
                }
            }


            // Clears the guard so the next call can prompt again.
            busy = false;
        }
        /// <summary>
        /// Runs before `previousbutton`: checks the fields the current step requires and shows an
        /// alert for the first empty one, so the step is not left while a required field is blank.
        /// </summary>
        void previous(System.Object sender, System.EventArgs e)
        {
            try
            {
                // A text that is a single newline also counts as empty, so a lone line break does
                // not satisfy the check. The comment is required only when the picker is at index
                // 2, which `previousbutton` maps from the stored result "na".
                if (string.IsNullOrEmpty(Comment.Text) || Comment.Text == "" || Comment.Text == "\n")
                {
                    if (ansPicker.SelectedIndex == 2)
                    {
                        DisplayAlert("Required", "Please Enter Comment.", "OK");
                        return;
                    }
                }

                // The branches go from all three flags, to each pair, to each single flag. Each
                // branch checks exactly the fields its flags make visible, in the order As Found,
                // As Left, Additional Information, and returns at the first empty one.
                if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].isAsFound && AppData.MITaskExecutionList[ind].steps[currentstepsIndex].isAsLeft && AppData.MITaskExecutionList[ind].steps[currentstepsIndex].isAdditionalInformation)
                {
                    // Only an exactly empty string fails this check. The additional information
                    // checks also use `IsNullOrEmpty`.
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
                    if (string.IsNullOrEmpty(txtAdditionalInformation.Text) || txtAdditionalInformation.Text == "")
                    {
                        DisplayAlert("Alert", "Please Enter Additional Information.", "OK");
                        return;

                    }
                    // Every branch ends in the same move once its checks pass, so the flags decide
                    // only what is validated, not whether the step changes.
                    previousbutton();
                }

                else if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].isAsFound && AppData.MITaskExecutionList[ind].steps[currentstepsIndex].isAsLeft)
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
                    previousbutton();
                }
                else if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].isAsFound && AppData.MITaskExecutionList[ind].steps[currentstepsIndex].isAdditionalInformation)
                {
                    if (isFound.Text == "")
                    {
                        DisplayAlert("Alert", "Please Enter As Found.", "OK");
                        return;

                    }
                    if (string.IsNullOrEmpty(txtAdditionalInformation.Text) || txtAdditionalInformation.Text == "")
                    {
                        DisplayAlert("Alert", "Please Enter Additional Information.", "OK");
                        return;

                    }
                    previousbutton();

                }
                else if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].isAsLeft && AppData.MITaskExecutionList[ind].steps[currentstepsIndex].isAdditionalInformation)
                {
                    if (isLeft.Text == "")
                    {
                        DisplayAlert("Alert", "Please Enter As Left.", "OK");
                        return;

                    }
                    if (string.IsNullOrEmpty(txtAdditionalInformation.Text) || txtAdditionalInformation.Text == "")
                    {
                        DisplayAlert("Alert", "Please Enter Additional Information.", "OK");
                        return;

                    }
                    previousbutton();

                }
                else if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].isAsFound)
                {
                    if (isFound.Text == "")
                    {
                        DisplayAlert("Alert", "Please Enter As Found.", "OK");
                        return;

                    }
                    previousbutton();

                }
                else if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].isAsLeft)
                {
                    if (isLeft.Text == "")
                    {
                        DisplayAlert("Alert", "Please Enter As Left.", "OK");
                        return;

                    }
                    previousbutton();
                }
                else if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].isAdditionalInformation)
                {

                    if (string.IsNullOrEmpty(txtAdditionalInformation.Text) || txtAdditionalInformation.Text == "")
                    {
                        DisplayAlert("Alert", "Please Enter Additional Information.", "OK");
                        return;

                    }
                    previousbutton();
                }
                else
                {
                    // A step with none of the three flags is never blocked apart from the comment
                    // rule above.
                    this.previousbutton();
                }
            }
            catch (Exception ex)
            {

            }




        }
        /// <summary>
        /// Moves to the previous step and rebuilds the page from it: text, comment, follow-up,
        /// picker, images, the three optional fields and their visibility, and the button states.
        /// </summary>
        void previousbutton()
        {
            try { 
            // Records the direction of the last move; `nextbutton` sets the same two flags the
            // other way round.
            Previousbuttontapped = true;
            nextbuttontapped = false;


            if (currentstepsIndex >= 0)
            {
                    // Called before the decrement and before any control is overwritten, while the
                    // controls still hold the current step's entries.
                    this.SavePerson(currentstepsIndex, currentstepsIndex - 1);

                    currentstepsIndex--;

                    // `item1` is the step now shown; every field below is read from it.
                    var item1 = AppData.MITaskExecutionList[ind].steps[currentstepsIndex];
                // The labels are one-based. For example, moving from index 3 to index 2 in a
                // five-step task shows "Step3" and "3 / 5".
                stepsId.Text = "Step" + (currentstepsIndex + 1).ToString();
                    int step_No = currentstepsIndex + 1;

                    step_Id.Text = step_No.ToString() + " / " + AppData.MITaskExecutionList[ind].steps.Count.ToString();

                    // This placeholder is replaced by the step text on the next line, so only
                    // `item1.step` is ever displayed.
                    text.Text = "This is question for Steps" + (currentstepsIndex + 1).ToString();
                    text.Text = item1.step;
                Comment.Text = item1.comment;
                action.Text = item1.followUp;

                // Maps the stored result to a picker index: "yes" to 0, "no" to 1, "na" to 2, and
                // "4" to 4. Any other value leaves the picker where the previous step left it.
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
                else if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].stepResult == "4")
                {
                    ansPicker.SelectedIndex = 4;
                }
                // The list source is cleared before the step's images are assigned, so the list is
                // rebound to this step's collection. A step with no images leaves the list empty.
                if (item1.imagefile.Count > 0)
                {
                    listItems.FlowItemsSource = null;
                    listItems.FlowItemsSource = item1.imagefile;

                }
                else
                {

                    listItems.FlowItemsSource = null;
                }

                // All three values are copied even when their fields are hidden below, so a hidden
                // field still holds this step's value.
                isLeft.Text = item1.asLeft;
                isFound.Text = item1.asFound;
                txtAdditionalInformation.Text = item1.additionalInformation;

                // Each optional field has a label and an input that are shown or hidden together,
                // driven by the step's matching flag.
                if (item1.isAsFound)
                {
                    found.IsVisible = true;
                    isFound.IsVisible = true;
                }

                else if (item1.isAsFound == false)
                    {
                        found.IsVisible = false;
                        isFound.IsVisible = false;
                    }

                    if (item1.isAsLeft)
                    {
                    left.IsVisible = true;
                    isLeft.IsVisible = true;
                }

                    else if (item1.isAsLeft == false)
                    {
                        left.IsVisible = false;
                        isLeft.IsVisible = false;
                    }
                    if (item1.isAdditionalInformation)
                {
                    lblAdditionalInformation.IsVisible = true;
                    txtAdditionalInformation.IsVisible = true;
                }
                    else if (item1.isAdditionalInformation == false)
                    {
                        lblAdditionalInformation.IsVisible = false;
                        txtAdditionalInformation.IsVisible = false;
                    }
                
               // On the first step, Previous is disabled and grey. Next gets the orange enabled
               // style only if the task has more than one step; with a single step, Next keeps
               // whatever state it already had.
               if (Convert.ToInt32(currentstepsIndex) == 0)
                {
                    btn_prev.IsEnabled = false;
                    btn_next.IsVisible = true;

                    btn_prev.BackgroundColor = Color.Silver;


                    if (AppData.MITaskExecutionList[ind].steps.Count == 1)
                    {

                    }
                    else
                    {
                        btn_next.IsVisible = true;
                        btn_next.IsEnabled = true;

                        btn_next.BackgroundColor = Color.FromHex("#ec971f");
                    }

                }
                else
                {
                        // Any later step enables both directions with the orange style.
                        btn_prev.IsVisible = true;
                        btn_next.IsVisible = true;
                        btn_next.IsEnabled = true;
                       
                        btn_next.BackgroundColor = Color.FromHex("#ec971f");
                        btn_prev.BackgroundColor = Color.FromHex("#ec971f");
                    }
            }

            else
            {
                    // This branch runs only when the index is already negative on entry; it leaves
                    // the page content untouched and just disables Previous.
                    btn_prev.IsEnabled = false;
                    btn_prev.BackgroundColor = Color.Silver;
                }



            }

            catch (Exception ex)
            {

            }

            

        }
        /// <summary>
        /// Moves to the next step and refills the page from it, or closes the page when the current
        /// step is the last one. Unlike `previous`, no input check runs before it here.
        /// </summary>
        void nextbutton()
        {
            try { 
            nextbuttontapped = true;

            Previousbuttontapped = false;



            // For a task of 5 steps, indexes 0 to 3 advance. At index 4 the else branch below runs
            // instead.
            if (currentstepsIndex < AppData.MITaskExecutionList[ind].steps.Count - 1)
            {
                    // As in `previousbutton`, this is called before the index changes and before
                    // the controls are refilled.
                    this.SavePerson(currentstepsIndex, currentstepsIndex + 1);

                    currentstepsIndex++;

                    this.stepsId.Text = "Step" + (currentstepsIndex + 1).ToString();

                    int step_No = currentstepsIndex + 1;

                    step_Id.Text = step_No.ToString() + " / " + AppData.MITaskExecutionList[ind].steps.Count.ToString();
                    // This placeholder is overwritten by `item1.step` a few lines below.
                    this.text.Text = "This is question for Steps" + (currentstepsIndex + 1).ToString();



                var item1 = AppData.MITaskExecutionList[ind].steps[currentstepsIndex];
                    text.Text = item1.step;
                Comment.Text = item1.comment;
                action.Text = item1.followUp;

                // Uses the same result-to-picker mapping as `previousbutton`, with the same gap:
                // any other value leaves the picker selection unchanged.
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
                else if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].stepResult == "4")
                {
                    ansPicker.SelectedIndex = 4;
                        // Only for the result "4", the picker's choices are replaced with three
                        // entries after its index has been set. The new list stays in place for
                        // the steps shown after this one.
                        ansPicker.ItemsSource = new string[] { "Complete        ", "Incomplete          ", "N/A         " };
                }

                    // The list is cleared first, so the image list is rebound, or left empty when
                    // the step has no images.
                    if (item1.imagefile.Count > 0)
                    {

                        listItems.FlowItemsSource = null;
                        listItems.FlowItemsSource = item1.imagefile;

                    }
                    else
                    {
                        listItems.FlowItemsSource = null;
                    }

                    // Like `previousbutton`, this copies the stored values before the visibility
                    // of their fields is decided.
                    isLeft.Text = item1.asLeft;
                    isFound.Text = item1.asFound;
                    txtAdditionalInformation.Text = item1.additionalInformation;

                    if (item1.isAsFound)
                    {
                        found.IsVisible = true;
                        isFound.IsVisible = true;
                    }

                    else if (item1.isAsFound == false)
                    {
                        found.IsVisible = false;
                        isFound.IsVisible = false;
                    }

                    if (item1.isAsLeft)
                    {
                        left.IsVisible = true;
                        isLeft.IsVisible = true;
                    }

                    else if (item1.isAsLeft == false)
                    {
                        left.IsVisible = false;
                        isLeft.IsVisible = false;
                    }

                    if (item1.isAdditionalInformation)
                    {
                        lblAdditionalInformation.IsVisible = true;
                        txtAdditionalInformation.IsVisible = true;
                    }
                    else if (item1.isAdditionalInformation == false)
                    {
                        lblAdditionalInformation.IsVisible = false;
                        txtAdditionalInformation.IsVisible = false;
                    }

                    // This check runs inside the branch that only executes when the index was
                    // below the step count minus one.
                    if (Convert.ToInt32(AppData.MITaskExecutionList[ind].steps.Count) == 1)
                    {
                        this.SavePerson(currentstepsIndex, currentstepsIndex + 1);
                        this.Navigation.PopAsync();


                       


                        btn_next.BackgroundColor = Color.FromHex("#ec971f");


                    }
                    else
                    {
                        // The new step is the last one when its one-based number equals the count.
                        // For example, index 4 in a five-step task gives 5 == 5. Next stays
                        // enabled, so tapping it again reaches the else branch that closes the
                        // page.
                        if (Convert.ToInt32(currentstepsIndex + 1) == Convert.ToInt32(AppData.MITaskExecutionList[ind].steps.Count))
                        {
                            btn_prev.IsVisible = true;
                            btn_next.IsEnabled = true;
                            btn_prev.IsEnabled = true;
                         

                            btn_prev.BackgroundColor = Color.FromHex("#ec971f");
                        }


                        else
                        {
                            // A middle step enables both directions with the orange style.
                            btn_prev.IsVisible = true;
                            btn_next.IsVisible = true;
                            btn_prev.IsEnabled = true;
                            btn_next.BackgroundColor = Color.FromHex("#ec971f");
                            btn_prev.BackgroundColor = Color.FromHex("#ec971f");
                        }
                    }

            }
            else
            {
                    // On the last step, `SavePerson` gets a target index equal to the step count,
                    // one past the end, and then the page is popped.
                    this.SavePerson(currentstepsIndex, currentstepsIndex + 1);
                    // `PopAsync` is not awaited, so the button changes below run right away on the
                    // page that is being removed.
                    this.Navigation.PopAsync();
                    

                    btn_next.BackgroundColor = Color.FromHex("#ec971f");
                    btn_next.IsEnabled = false;
                }


            }

            catch (Exception ex)
            {

            }

        }

    }
}
