/*
 * Shows the steps of one task from the shared AppData.MITaskExecutionList one at a time, with the
 * step text, a three-way result choice, as-found and as-left values, comments, follow-up and
 * attached images. The constructor finds the task's position in that list (ind), starts at step 0
 * (currentstepsIndex) and fills every control from it. Swipes on the swapdata view come back
 * through the ISwipeCallBack methods and move between steps through previousbutton and nextbutton.
 * Each time the page appears, OnAppearing updates the offline banner, fills in a pending
 * action-item code and then calls refresh.
 */
using Plugin.Connectivity;
using RestSharp;
using System;
using System.Collections.Generic;
using System.IO;
using Xamarin.Essentials;
using Xamarin.Forms;
using XLabs.Forms.Controls;
using Xamarin.Forms.Xaml;

namespace ZalmeDex
{
    public partial class ExecuteSteps : ContentPage, ISwipeCallBack
    {
        private Stream selectedFileStream;

        public bool isbuttontapped;
        public bool iscamerabuttontapped;
        public bool isGalleryButtonclicked;
        public bool isAddedimg;
        public bool isPickerimg;
        public bool nextbuttontapped;
        public bool Previousbuttontapped;
        /// <summary>
        /// Position of the page's task in AppData.MITaskExecutionList; every step lookup in this
        /// page goes through it.
        /// </summary>
        public int ind;

        BindableRadioGroup radiobutton = new BindableRadioGroup();
        MechanicalIntegrityTaskExecutionModel mitaskx = new MechanicalIntegrityTaskExecutionModel();
        List<string> _imsgefile = new List<string>();
        /// <summary>
        /// The order sets the meaning of the picker indexes used below: 0 is Complete for "yes", 1
        /// is Incomplete for "no" and 2 is N/A for "na".
        /// </summary>
        public string[] checklistsourceForAll = new string[] { "Complete        ", "Incomplete          ", "N/A         " };
        /// <summary>
        /// Zero-based index of the step on screen; the counter and the action-item code add one to
        /// it.
        /// </summary>
        int currentstepsIndex = 0;
        bool busy;

        /// <summary>
        /// Collects image entries for the list view when the page is built.
        /// </summary>
        List<string> _images = new List<string>();
        public string stepResult1 = "Yes";

        /// <summary>
        /// Banner shown while the device has no connection.
        /// </summary>
        private Views.ConnectionView test;
        /// <summary>
        /// The swipe callbacks act only when the swiped view is this one.
        /// </summary>
        private StackLayout swapdata, s;
        private Label stepsId, text, found, left, lblAdditionalInformation, Lbl_Attachments, empty_placeholder, step_Id;
        private Grid gridLayout, isfound, imagegrid;
        private BindableRadioGroup ansPicker;
        private Entry isFound, isLeft, action;
        private Editor txtAdditionalInformation, Comment;
        private Image link, camera, GallaryImage;
        private DLToolkit.Forms.Controls.FlowListView listItems;
        private Button btn_prev, btn_next;

        /// <summary>
        /// Holds a reference back to the page so a template can be built on demand from its
        /// attachment image template.
        /// </summary>
        sealed class AttachmentTemplateLoader
        {
            internal object[] parentValues;
            internal ExecuteSteps root;
            internal object LoadDataTemplate() => root.CreateAttachmentImageTemplate().CreateContent();
        }

        /// <summary>
        /// Any exception during setup is caught, so the page still opens with whatever was filled
        /// in before the failure.
        /// </summary>
        public ExecuteSteps(MechanicalIntegrityTaskExecutionModel miTaskModel)
        {
           
            InitializeComponent();
            try
            {
                SwipeListener listener;
                // The page itself is passed as the callback, so swipes on swapdata end up in
                // onLeftSwipe and onRightSwipe.
                listener = new SwipeListener(swapdata, this);
                action.IsEnabled = true;
                mitaskx = miTaskModel;
                // The lookup depends on the given model being an element of the shared list;
                // IndexOf returns -1 otherwise, and the indexing below then throws into the catch.
                int indvalue = AppData.MITaskExecutionList.IndexOf(mitaskx);
                ind = indvalue;
                stepsId.Text = "Step" + " 1";
                // Example: on the first step of a five-step task this reads "1 / 5".
                step_Id.Text = (currentstepsIndex + 1).ToString() + " / " + AppData.MITaskExecutionList[ind].steps.Count.ToString();

                Title = AppData.MITaskExecutionList[ind].taskId + " " + AppData.MITaskExecutionList[ind].itemTag;
                var stepcount = AppData.MITaskExecutionList[ind].steps.Count;
                // Only the fields that the current step asks for are shown.
                if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].isAsFound == true)
                {
                    found.IsVisible = true; isFound.IsVisible = true;
                }
                else if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].isAsFound == false)
                {
                    found.IsVisible = false; isFound.IsVisible = false;
                }
                if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].isAsLeft == true)
                {
                    left.IsVisible = true;
                    isLeft.IsVisible = true;
                }
                else if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].isAsLeft == false)
                {
                    left.IsVisible = false;
                    isLeft.IsVisible = false;
                }
                if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].isAdditionalInformation == true)
                {
                    lblAdditionalInformation.IsVisible = true;
                    txtAdditionalInformation.IsVisible = true;

                }
                else if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].isAdditionalInformation == false)
                {
                    lblAdditionalInformation.IsVisible = false;
                    txtAdditionalInformation.IsVisible = false;

                }
                for (int i = 0; i < stepcount; i++)
                {
                    if (AppData.MITaskExecutionList[ind].steps[i].imagefile.Count != 0)
                    {
                        var currentStep = AppData.MITaskExecutionList[ind].steps[currentstepsIndex];
                        for (int j = 0; j < AppData.MITaskExecutionList[ind].steps[currentstepsIndex].imagefile.Count; j++)
                        {
                            _images.Add(currentStep.imagefile[j]);
                        }
                        listItems.FlowItemsSource = _images;
                    }
                }
                ansPicker.ItemsSource = checklistsourceForAll;
                // The handler is attached before any SelectedIndex is set below, so restoring a
                // saved result also raises it.
                ansPicker.CheckedChanged += AnsPicker_CheckedChanged;
                //Method to Check permission
                GetPermission("Storage");
                GetPermission("Camera");
                // A single-step task is filled from its only step, and the page binds to that
                // step's image list.
                if (stepcount == 1)
                {
                    for (int j = 0; j < stepcount; j++)
                    {
                        base.BindingContext = AppData.MITaskExecutionList[ind].steps[j].imagefile;

                        text.Text = AppData.MITaskExecutionList[ind].steps[j].step;
                        Comment.Text = AppData.MITaskExecutionList[ind].steps[j].comment;
                        action.Text = AppData.MITaskExecutionList[ind].steps[j].followUp;
                        isLeft.Text = AppData.MITaskExecutionList[ind].steps[j].asLeft;
                        isFound.Text = AppData.MITaskExecutionList[ind].steps[j].asFound;
                        txtAdditionalInformation.Text = AppData.MITaskExecutionList[ind].steps[j].additionalInformation;

                        // A stored result is turned back into a picker index; exact lowercase
                        // matches are checked first, and anything else falls through to
                        // StepResultIndex.
                        if (AppData.MITaskExecutionList[ind].steps[j].stepResult == "no")
                        {
                            ansPicker.SelectedIndex = 1;
                        }
                        else if (AppData.MITaskExecutionList[ind].steps[j].stepResult == "na")
                        {
                            ansPicker.SelectedIndex = 2;
                        }
                        else if (AppData.MITaskExecutionList[ind].steps[j].stepResult == "yes")
                        {
                            ansPicker.SelectedIndex = 0;
                        }
                        else if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].stepResult == "4")
                        {
                            ansPicker.SelectedIndex = 4;
                        }
                        else
                        {
                            // Example: a stored "NA" misses the exact checks, is lowercased by
                            // StepResultIndex and gives index 2.
                            ansPicker.SelectedIndex = StepResultIndex(AppData.MITaskExecutionList[ind].steps[j].stepResult, ansPicker.SelectedIndex);
                        }
                        ansPicker.ItemsSource = checklistsourceForAll;

                        // With one step there is no earlier step, so Previous is greyed out and
                        // disabled.
                        btn_next.BackgroundColor = Color.FromHex("#ec971f");
                        btn_prev.IsEnabled = false;
                        btn_next.IsVisible = true;
                        btn_prev.BackgroundColor = Color.Silver;

                        btn_next.IsEnabled = true;

                    }
                }
                else if (stepcount > 1)
                {
                    // With several steps the page opens on step 0.
                    text.Text = AppData.MITaskExecutionList[ind].steps[0].step;
                    Comment.Text = AppData.MITaskExecutionList[ind].steps[0].comment;
                    action.Text = AppData.MITaskExecutionList[ind].steps[0].followUp;
                    isLeft.Text = AppData.MITaskExecutionList[ind].steps[0].asLeft;
                    isFound.Text = AppData.MITaskExecutionList[ind].steps[0].asFound;
                    txtAdditionalInformation.Text = AppData.MITaskExecutionList[ind].steps[0].additionalInformation;
                    if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].imagefile.Count == 0)
                    {
                        listItems.FlowItemsSource = null;
                    }
                    else
                    {

                        // The source is reset first, then replaced with step 0's image list.
                        listItems.FlowItemsSource = null;
                        listItems.FlowItemsSource = AppData.MITaskExecutionList[ind].steps[0].imagefile;
                    }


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
                    else
                    {
                        ansPicker.SelectedIndex = StepResultIndex(AppData.MITaskExecutionList[ind].steps[currentstepsIndex].stepResult, ansPicker.SelectedIndex);
                    }

                    // The first step has no predecessor, so Previous starts disabled.
                    btn_prev.IsEnabled = false;
                    btn_next.IsVisible = true;
                    btn_prev.BackgroundColor = Color.Silver;

                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// A right swipe goes back a step, but only on a multi-step task and not on the first step.
        /// </summary>
        public void onRightSwipe(View view)
        {
            try
            {
                if (view == swapdata)
                {

                    if (AppData.MITaskExecutionList[ind].steps.Count != 1)
                    {
                        if (currentstepsIndex > 0)
                        {

                            previousbutton();


                        }

                    }
                }
            }
            catch (Exception ex)
            { }
        }
        /// <summary>
        /// A left swipe goes forward a step only while a later step exists.
        /// </summary>
        public void onLeftSwipe(View view)
        {
            try
            {
                if (view == swapdata)
                {
                    if (AppData.MITaskExecutionList[ind].steps.Count != 1)
                    {
                        // Example: with three steps and currentstepsIndex 2, 3 > 3 is false, so
                        // the last step stays put.
                        if (AppData.MITaskExecutionList[ind].steps.Count > currentstepsIndex + 1)
                        {
                            nextbutton();

                        }
                    }
                }
            }

            catch (Exception ex)
            { }
        }
        /// <summary>
        /// Required by ISwipeCallBack; a swipe in no direction changes nothing.
        /// </summary>
        public void onNothingSwiped(View view)
        {
        }
        /// <summary>
        /// Maps a stored result to a picker index, ignoring case: "no" gives 1, "na" gives 2 and
        /// "yes" gives 0.
        /// </summary>
        private static int StepResultIndex(string stepResult, int current)
        {
            // A missing result selects the first option.
            if (stepResult == null) return 0;
            switch (stepResult.ToLowerInvariant())
            {
                case "no": return 1;
                case "na": return 2;
                case "yes": return 0;
            }
            int value;
            // A numeric string is used as the index as it stands, for example "3" gives 3; any
            // other text keeps the current selection.
            return int.TryParse(stepResult, out value) ? value : current;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // The banner is set from the current state first, because the message below only
                // reports later changes.
                if (CrossConnectivity.Current.IsConnected)
                {
                    test.IsVisible = false;

                }
                else
                {
                    test.IsVisible = true;
                }
                // Whenever the app sends "OnConnectionChanged", the banner is set again from the
                // live connectivity state.
                MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", async sender =>
                {
                    if (CrossConnectivity.Current.IsConnected)
                    {                        
                        test.IsVisible = false;
                    }
                    else
                    {
                        test.IsVisible = true;
                    }
                });

                // The flag is set somewhere else in the app and is read here when the page comes
                // back into view.
                if (AppData.submitactionitem == true)
                {
                    // Example: taskId 57 on the second step (currentstepsIndex 1) gives "AI-57-2".
                    action.Text = "AI-" + AppData.MITaskExecutionList[ind].taskId.ToString() + "-" + (currentstepsIndex + 1).ToString(); // to enter the autoitem
                    // The flag is cleared so the code is filled in only once and does not
                    // overwrite later edits when the page appears again.
                    AppData.submitactionitem = false;

                }
                // Refreshing the page for database updates
                refresh();

            }
            catch (Exception)
            { }

        }
    }
}
