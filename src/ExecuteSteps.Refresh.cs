/*
 * Keeps the step-execution page in sync with one step of the shared task list, the entry of
 * AppData.MITaskExecutionList picked by ind and its step at currentstepsIndex. refresh copies the
 * editors' text, the picker choice and the image grid into that step, then reloads the controls
 * from the step, sizes the grid and re-subscribes to the "ImagesSelected" message. The camera and
 * gallery handlers set the flags iscamerabuttontapped, isGalleryButtonclicked, isbuttontapped and
 * isAddedimg, and these decide how refresh and the message handler merge new image paths. On iOS,
 * picked and captured files are copied with IImageIos.SaveImages and stored names are resolved
 * with GetImage; other platforms keep the plugin's paths. OnDisappearing drops the subscriptions
 * and calls SavePerson, and the remaining handlers push detail, task and link pages.
 */
using DLToolkit.Forms.Controls;
using FFImageLoading.Forms;
using ZalmeDex.Views;
using System;
using System.Collections.Generic;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Plugin.Media;
using Plugin.Media.Abstractions;
namespace ZalmeDex
{
    public partial class ExecuteSteps : ContentPage, ISwipeCallBack
    {
        /// <summary>
        /// Queued on the main thread by the camera handler and the ImagesSelected handler, and by
        /// itself through that handler. Every step reads ind and currentstepsIndex, so both must
        /// index existing entries; otherwise the exception is caught and the rest of the method is
        /// skipped, which can leave the page partly updated.
        /// </summary>
        public void refresh()
        {
            try
            {
                // The title joins the task id and item tag with a space, e.g. task id 12 and tag
                // P-101 give "12 P-101".
                Title = AppData.MITaskExecutionList[ind].taskId + " " + AppData.MITaskExecutionList[ind].itemTag;               
                // size is the task's step count. It bounds the image rebuild loops below and
                // selects the size == 1 branch further down.
                int size = AppData.MITaskExecutionList[ind].steps.Count;

                // The save step below reads the picker by index: 0 is stored as yes, 1 as no and 2
                // as na.
                ansPicker.ItemsSource = checklistsourceForAll;
                ansPicker.CheckedChanged += AnsPicker_CheckedChanged;

                // After a camera shot the grid is rebuilt from the current step's stored paths,
                // before the save step below reads the grid back into the step.
                if (iscamerabuttontapped == true)
                {
                    // On iOS each stored path is cut to its file name and resolved through
                    // IImageIos.GetImage, so only the file name has to match what SaveImages
                    // wrote.
                    if (Device.OS == TargetPlatform.iOS)
                    {
                        // Each pass tests step i for images, but a hit rebuilds the list from the
                        // current step. The result is the current step's images whenever any step
                        // has at least one, and if no step has images the flag stays set.
                        for (int i = 0; i < size; i++)
                        {
                            List<string> _img = new List<string>();
                            List<string> img = new List<string>();
                            string imgsave = "";

                            if (AppData.MITaskExecutionList[ind].steps[i].imagefile.Count != 0)
                            {
                                var steps = AppData.MITaskExecutionList[ind].steps[currentstepsIndex];
                                for (int j = 0; j < AppData.MITaskExecutionList[ind].steps[currentstepsIndex].imagefile.Count; j++)
                                {
                                    imgsave = Path.GetFileName(steps.imagefile[j]);
                                    string img1 = DependencyService.Get<Helpers.IImageIos>().GetImage(imgsave);

                                    img.Add(img1);
                                }
                                foreach (var item in img)
                                {
                                    _img.Add(item);
                                }

                                listItems.FlowItemsSource = _img;
                                // Clearing the flag stops this rebuild on later refresh calls
                                // until the camera button sets it again.
                                iscamerabuttontapped = false;
                            }
                        }
                    }
                    else
                    {
                        // Other platforms bind the stored paths as they are, with no name
                        // resolution.
                        for (int i = 0; i < size; i++)
                        {
                            List<string> _img = new List<string>();
                            if (AppData.MITaskExecutionList[ind].steps[i].imagefile.Count != 0)
                            {
                                var steps = AppData.MITaskExecutionList[ind].steps[currentstepsIndex];
                                for (int j = 0; j < AppData.MITaskExecutionList[ind].steps[currentstepsIndex].imagefile.Count; j++)
                                {
                                    _img.Add(steps.imagefile[j]);
                                }

                                listItems.FlowItemsSource = _img;
                                iscamerabuttontapped = false;
                            }
                        }
                    }
                }
                // Same rebuild after a gallery pick, keyed on isGalleryButtonclicked, which
                // pickPictureButtonClicked sets.
                if (isGalleryButtonclicked == true)
                {
                    if (Device.OS == TargetPlatform.iOS)
                    {
                        for (int i = 0; i < size; i++)
                        {
                            List<string> _img = new List<string>();
                            List<string> img = new List<string>();
                            string imgsave = "";

                            if (AppData.MITaskExecutionList[ind].steps[i].imagefile.Count != 0)
                            {
                                var steps = AppData.MITaskExecutionList[ind].steps[currentstepsIndex];
                                for (int j = 0; j < AppData.MITaskExecutionList[ind].steps[currentstepsIndex].imagefile.Count; j++)
                                {
                                    imgsave = Path.GetFileName(steps.imagefile[j]);
                                    string img1 = DependencyService.Get<Helpers.IImageIos>().GetImage(imgsave);
                                    img.Add(img1);
                                }
                                foreach (var item in img)
                                {
                                    _img.Add(item);
                                }

                                listItems.FlowItemsSource = _img;
                                // Cleared here so later refresh calls skip the gallery rebuild
                                // until the next pick.
                                isGalleryButtonclicked = false;
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < size; i++)
                        {
                            List<string> _img = new List<string>();
                            if (AppData.MITaskExecutionList[ind].steps[i].imagefile.Count != 0)
                            {
                                var steps = AppData.MITaskExecutionList[ind].steps[currentstepsIndex];
                                for (int j = 0; j < AppData.MITaskExecutionList[ind].steps[currentstepsIndex].imagefile.Count; j++)
                                {
                                    _img.Add(steps.imagefile[j]);
                                }

                                listItems.FlowItemsSource = _img;
                                isGalleryButtonclicked = false;
                            }
                        }
                    }
                }
                // Unsubscribing first means repeated refresh calls leave one ImagesSelected
                // handler on this page rather than one per call.
                MessagingCenter.Unsubscribe<App, List<string>>(this, "ImagesSelected");
                // The App publishes the picked paths. The handler turns them into stored paths,
                // merges them into _images and the current step, then binds the grid and queues
                // another refresh.
                MessagingCenter.Subscribe<App, List<string>>(this, "ImagesSelected", (s, images) =>
                {
                    // iOS copies each picked file into app storage as "LibImage_" + name without
                    // extension + AppData.UniqueDatetime + ".jpg", e.g. IMG_7 with stamp S becomes
                    // LibImage_IMG_7S.jpg. The path returned by SaveImages replaces the picked
                    // path.
                    if (Device.OS == TargetPlatform.iOS)
                    {
                        List<string> returnimage = new List<string>();
                        var filename = "";
                        var imgname = "";
                        foreach (var Imagerpath in images)
                        {
                            // A stamp is taken for each file before its name is built.
                            AppData.UniqueDatetime = AppData.GetDateTime();
                            // The file is opened read-only and passed to SaveImages through the
                            // selectedFileStream field, which afterwards holds the last file's
                            // stream.
                            FileStream fileStream = new FileStream(Imagerpath, FileMode.Open, FileAccess.Read);

                            filename = Path.GetFileNameWithoutExtension(Imagerpath);
                            imgname = "LibImage_" + filename + AppData.UniqueDatetime + ".jpg";

                            selectedFileStream = fileStream;
                            string imgsavedpath = DependencyService.Get<Helpers.IImageIos>().SaveImages(selectedFileStream, imgname);                      
                            returnimage.Add(imgsavedpath);
                        }
                        // The merge runs only after a camera or gallery button has set
                        // isbuttontapped and cleared isAddedimg. Once any path is added,
                        // isAddedimg turns true and later messages merge nothing until a button
                        // clears it again.
                        if (isbuttontapped == true && isAddedimg == false)
                        {
                            // && binds tighter than ||, so this reads nextbuttontapped == true ||
                            // (Previousbuttontapped == true && count == 0). A tapped Next enters
                            // whatever the step holds; Previous enters only when the step has no
                            // images.
                            if (nextbuttontapped == true || Previousbuttontapped == true && AppData.MITaskExecutionList[ind].steps[currentstepsIndex].imagefile.Count == 0)
                            {
                                // For an empty step, _images starts over, both navigation flags
                                // clear and the new paths go into the step.
                                if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].imagefile.Count == 0)
                                {
                                    _images = new List<string>();
                                    nextbuttontapped = false;
                                    Previousbuttontapped = false;
                                    for (int i = 0; i < returnimage.Count; i++)
                                    {                                      
                                        AppData.MITaskExecutionList[ind].steps[currentstepsIndex].imagefile.Add(returnimage[i]);
                                        isAddedimg = true;
                                    }
                                }
                                else if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].imagefile.Count != 0)
                                {
                                    // If the step already has images (reachable only through
                                    // Next), its paths are appended to whatever _images held. The
                                    // new paths are not added to the step in this case.
                                    for (int i = 0; i < AppData.MITaskExecutionList[ind].steps[currentstepsIndex].imagefile.Count; i++)
                                    {
                                        _images.Add(AppData.MITaskExecutionList[ind].steps[currentstepsIndex].imagefile[i]);
                                    }
                                }

                            }
                            else
                            {
                                // With no navigation case, the new paths are appended to the
                                // step's image list.
                                for (int i = 0; i < returnimage.Count; i++)
                                {                                   
                                    AppData.MITaskExecutionList[ind].steps[currentstepsIndex].imagefile.Add(returnimage[i]);
                                    isAddedimg = true;
                                }
                            }
                            // In every merge case the new paths are also appended to _images. For
                            // example, Next on a step with 2 images plus 1 pick leaves those 2 and
                            // the new one after any entries _images already had.
                            for (int i = 0; i < returnimage.Count; i++)
                            {
                                _images.Add(returnimage[i]);
                                isAddedimg = true;
                            }
                        }
                        // The grid is rebound only when _images has entries. refresh then runs
                        // again on the main thread and reads the flags as they now stand.
                        if ((_images.Count != 0))
                        {
                            listItems.FlowItemsSource = _images;
                            Device.BeginInvokeOnMainThread(refresh);
                        }

                    }
                    else
                    {

                        // Other platforms use the same merge as iOS but keep the picked paths as
                        // received, without copying.
                        if (isbuttontapped == true && isAddedimg == false)
                        {
                            if (nextbuttontapped == true || Previousbuttontapped == true && AppData.MITaskExecutionList[ind].steps[currentstepsIndex].imagefile.Count == 0)
                            {
                                if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].imagefile.Count == 0)
                                {
                                    _images = new List<string>();
                                    nextbuttontapped = false;
                                    Previousbuttontapped = false;
                                    for (int i = 0; i < images.Count; i++)
                                    {
                                        AppData.MITaskExecutionList[ind].steps[currentstepsIndex].imagefile.Add(images[i]);
                                        isAddedimg = true;
                                    }
                                }
                                else if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].imagefile.Count != 0)
                                {
                                    for (int i = 0; i < AppData.MITaskExecutionList[ind].steps[currentstepsIndex].imagefile.Count; i++)
                                    {
                                        _images.Add(AppData.MITaskExecutionList[ind].steps[currentstepsIndex].imagefile[i]);
                                    }
                                }

                            }
                            else
                            {
                                for (int i = 0; i < images.Count; i++)
                                {
                                    AppData.MITaskExecutionList[ind].steps[currentstepsIndex].imagefile.Add(images[i]);
                                    isAddedimg = true;
                                }
                            }
                            // As on iOS, every merge case also appends the picked paths to
                            // _images.
                            for (int i = 0; i < images.Count; i++)
                            {
                                _images.Add(images[i]);
                                isAddedimg = true;
                            }
                        }

                        // The grid is rebound and refresh queued only when _images has entries.
                        if ((_images.Count != 0))
                        {
                            listItems.FlowItemsSource = _images;
                            Device.BeginInvokeOnMainThread(refresh);
                        }
                    }
                });
                // The three branches (no button tap, a one-step task, otherwise) do the same
                // save-then-reload and differ only in the order some controls are refilled. The
                // editors go into the step fields, the grid into the image list and the picker
                // into the result, and then the step is copied back into the controls.
                if (!isbuttontapped)
                {
                    // Control text is written into the step before any reload, so edits typed on
                    // this step survive the reload below.
                    AppData.MITaskExecutionList[ind].steps[currentstepsIndex].step = text.Text;
                   AppData.MITaskExecutionList[ind].steps[currentstepsIndex].followUp = action.Text;
                    AppData.MITaskExecutionList[ind].steps[currentstepsIndex].comment = Comment.Text;
                    AppData.MITaskExecutionList[ind].steps[currentstepsIndex].asFound = isFound.Text;
                    AppData.MITaskExecutionList[ind].steps[currentstepsIndex].asLeft = isLeft.Text;
                    AppData.MITaskExecutionList[ind].steps[currentstepsIndex].additionalInformation = txtAdditionalInformation.Text;
                    // The grid source is cast to List<string> and paths whose files no longer
                    // exist are dropped, e.g. [a.jpg, gone.jpg] with only a.jpg on disk stores
                    // [a.jpg]. If the grid has no source, the step keeps its current list.
                    if (listItems.FlowItemsSource != null)
                    {
                        List<string> _images = new List<string>();
                        foreach (var item in (List<string>)listItems.FlowItemsSource)
                        {
                            if (File.Exists(item))
                            {
                                _images.Add(item);
                            }
                        }
                        AppData.MITaskExecutionList[ind].steps[currentstepsIndex].imagefile = _images;
                    }
                    // Picker index 2 gives na, 1 gives no and 0 gives yes. Any other index,
                    // including -1 for no selection, leaves stepResult as it was.
                    if (ansPicker.SelectedIndex.ToString() == "2")
                    {
                        AppData.MITaskExecutionList[ind].steps[currentstepsIndex].stepResult = "na";
                    }
                    else if (ansPicker.SelectedIndex.ToString() == "1")
                    {
                        AppData.MITaskExecutionList[ind].steps[currentstepsIndex].stepResult = "no";
                    }
                    if (ansPicker.SelectedIndex.ToString() == "0")
                    {
                        AppData.MITaskExecutionList[ind].steps[currentstepsIndex].stepResult = "yes";
                    }
                    // Controls are reloaded from the step that was just written.
                    text.Text = AppData.MITaskExecutionList[ind].steps[currentstepsIndex].step;
                    Comment.Text = AppData.MITaskExecutionList[ind].steps[currentstepsIndex].comment;
                    action.Text = AppData.MITaskExecutionList[ind].steps[currentstepsIndex].followUp;
                    // Setting the source to null before rebinding makes the assignment a change
                    // even when the step's list is the object already bound.
                    if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].imagefile.Count > 0)
                    {
                        listItems.FlowItemsSource = null;
                        listItems.FlowItemsSource = AppData.MITaskExecutionList[ind].steps[currentstepsIndex].imagefile;
                    }
                    else
                    {
                        listItems.FlowItemsSource = null;
                    }
                    isFound.Text = AppData.MITaskExecutionList[ind].steps[currentstepsIndex].asFound;
                    isLeft.Text = AppData.MITaskExecutionList[ind].steps[currentstepsIndex].asLeft;
                    txtAdditionalInformation.Text = AppData.MITaskExecutionList[ind].steps[currentstepsIndex].additionalInformation;

                    // Reverse mapping: no selects 1, na selects 2, yes selects 0 and the string
                    // "4" selects 4. Any other value leaves the picker selection unchanged.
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
                }
                else if (size == 1)
                {
                    // Reached after a camera or gallery tap when the task has exactly one step;
                    // the same save-then-reload follows.
                    AppData.MITaskExecutionList[ind].steps[currentstepsIndex].step = text.Text;
                    AppData.MITaskExecutionList[ind].steps[currentstepsIndex].followUp = action.Text;
                    AppData.MITaskExecutionList[ind].steps[currentstepsIndex].comment = Comment.Text;
                    AppData.MITaskExecutionList[ind].steps[currentstepsIndex].asFound = isFound.Text;
                    AppData.MITaskExecutionList[ind].steps[currentstepsIndex].asLeft = isLeft.Text;
                    AppData.MITaskExecutionList[ind].steps[currentstepsIndex].additionalInformation = txtAdditionalInformation.Text;
                    // Grid entries whose files are missing are dropped before the list replaces
                    // the step's images.
                    if (listItems.FlowItemsSource != null)
                    {
                        List<string> _images = new List<string>();
                        foreach (var item in (List<string>)listItems.FlowItemsSource)
                        {
                            if (File.Exists(item))
                            {
                                _images.Add(item);
                            }
                        }
                        AppData.MITaskExecutionList[ind].steps[currentstepsIndex].imagefile = _images;
                    }
                    // Same index-to-result mapping as the first branch.
                    if (ansPicker.SelectedIndex.ToString() == "2")
                    {
                        AppData.MITaskExecutionList[ind].steps[currentstepsIndex].stepResult = "na";
                    }
                    else if (ansPicker.SelectedIndex.ToString() == "1")
                    {
                        AppData.MITaskExecutionList[ind].steps[currentstepsIndex].stepResult = "no";
                    }
                    if (ansPicker.SelectedIndex.ToString() == "0")
                    {
                        AppData.MITaskExecutionList[ind].steps[currentstepsIndex].stepResult = "yes";
                    }
                    text.Text = AppData.MITaskExecutionList[ind].steps[currentstepsIndex].step;
                    Comment.Text = AppData.MITaskExecutionList[ind].steps[currentstepsIndex].comment;
                    action.Text = AppData.MITaskExecutionList[ind].steps[currentstepsIndex].followUp;
                    if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].imagefile.Count > 0)
                    {
                        listItems.FlowItemsSource = null;
                        listItems.FlowItemsSource = AppData.MITaskExecutionList[ind].steps[currentstepsIndex].imagefile;
                    }
                    else
                    {
                        listItems.FlowItemsSource = null;
                    }
                    isFound.Text = AppData.MITaskExecutionList[ind].steps[currentstepsIndex].asFound;
                    isLeft.Text = AppData.MITaskExecutionList[ind].steps[currentstepsIndex].asLeft;
                    txtAdditionalInformation.Text = AppData.MITaskExecutionList[ind].steps[currentstepsIndex].additionalInformation;
                    // Same result-to-index mapping as the first branch.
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
                }
                else
                {
                    // Reached after a tap when size is not 1; the same save-then-reload follows,
                    // with the image grid refilled after the text fields.
                    AppData.MITaskExecutionList[ind].steps[currentstepsIndex].step = text.Text;
                    AppData.MITaskExecutionList[ind].steps[currentstepsIndex].followUp = action.Text;
                    AppData.MITaskExecutionList[ind].steps[currentstepsIndex].comment = Comment.Text;
                    AppData.MITaskExecutionList[ind].steps[currentstepsIndex].asFound = isFound.Text;
                    AppData.MITaskExecutionList[ind].steps[currentstepsIndex].asLeft = isLeft.Text;
                    AppData.MITaskExecutionList[ind].steps[currentstepsIndex].additionalInformation = txtAdditionalInformation.Text;

                    // Grid entries whose files are missing are dropped before the list replaces
                    // the step's images.
                    if (listItems.FlowItemsSource != null)
                    {
                        List<string> _images = new List<string>();
                        foreach (var item in (List<string>)listItems.FlowItemsSource)
                        {
                            if (File.Exists(item))
                            {
                                _images.Add(item);
                            }
                        }
                        AppData.MITaskExecutionList[ind].steps[currentstepsIndex].imagefile = _images;
                    }
                    if (ansPicker.SelectedIndex.ToString() == "2")
                    {
                        AppData.MITaskExecutionList[ind].steps[currentstepsIndex].stepResult = "na";
                    }
                    else if (ansPicker.SelectedIndex.ToString() == "1")
                    {
                        AppData.MITaskExecutionList[ind].steps[currentstepsIndex].stepResult = "no";
                    }
                    if (ansPicker.SelectedIndex.ToString() == "0")
                    {
                        AppData.MITaskExecutionList[ind].steps[currentstepsIndex].stepResult = "yes";
                    }
                    text.Text = AppData.MITaskExecutionList[ind].steps[currentstepsIndex].step;
                    Comment.Text = AppData.MITaskExecutionList[ind].steps[currentstepsIndex].comment;
                    action.Text = AppData.MITaskExecutionList[ind].steps[currentstepsIndex].followUp;

                    isFound.Text = AppData.MITaskExecutionList[ind].steps[currentstepsIndex].asFound;
                    isLeft.Text = AppData.MITaskExecutionList[ind].steps[currentstepsIndex].asLeft;
                    txtAdditionalInformation.Text = AppData.MITaskExecutionList[ind].steps[currentstepsIndex].additionalInformation;

                    // The null assignment before rebinding forces the grid to take up the list
                    // even if it is the same instance.
                    if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].imagefile.Count > 0)
                    {
                        listItems.FlowItemsSource = null;
                        listItems.FlowItemsSource = AppData.MITaskExecutionList[ind].steps[currentstepsIndex].imagefile;
                    }
                    else
                    {
                        listItems.FlowItemsSource = null;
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
                }
                // When the step has images, the placeholder is hidden and the grid sized to fit;
                // otherwise the placeholder shows and the grid collapses to height 0.
                if (AppData.MITaskExecutionList[ind].steps[currentstepsIndex].imagefile.Count > 0)
                {
                    double height = 0;
                    empty_placeholder.IsVisible = false;
                    int filecount = AppData.MITaskExecutionList[ind].steps[currentstepsIndex].imagefile.Count + 1;
                    int colCount = listItems.FlowColumnCount.Value;
                    int itemHeight = listItems.RowHeight;
                    // filecount is the image count plus one, and integer division by a fixed 3
                    // gives the rows. Height is rows × RowHeight, plus one RowHeight when rows is
                    // 0, plus 130. With RowHeight 100: 1 image gives 2/3 = 0, so 100 + 130 = 230;
                    // 4 images give 5/3 = 1, so 230; 5 images give 6/3 = 2, so 330.
                    height = ((filecount / 3) * itemHeight) + (((filecount / 3) == 0) ? itemHeight : (int)0) + 130;
                    listItems.HeightRequest = height;

                }
                else
                {

                    empty_placeholder.IsVisible = true;
                    listItems.HeightRequest = 0;
                }
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Only a CustomRadioButton sender is examined; for any other sender, as yields null and
        /// the body is skipped.
        /// </summary>
        private void AnsPicker_CheckedChanged(object sender, int e)
        {
            try
            {
                var rb = sender as XLabs.Forms.Controls.CustomRadioButton;
                if (rb != null)
                {
                    var id = rb.Id;
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Both message subscriptions are dropped first, so their handlers stop reaching this page
        /// once it leaves. SavePerson then receives the current step index and the next index, and
        /// any exception from it is caught.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<App, List<string>>(this, "ImagesSelected");
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
            try
            {
                SavePerson(currentstepsIndex, currentstepsIndex + 1);
            }
            catch (Exception ex)
            {

            }
        }



        /// <summary>
        /// Captures one photo, stores its path on the current step and queues refresh. The flags
        /// set here make refresh rebuild the grid and re-arm the ImagesSelected merge.
        /// </summary>
        private async void CameraButtonClicked(object sender, EventArgs e)
        {
            try
            {
                if (Device.OS == TargetPlatform.iOS)
                {
                    string imgname = "";
                    string filename = "";
                    // The stamp is taken before the capture and later goes into the saved file
                    // name.
                    AppData.UniqueDatetime = AppData.GetDateTime();
                    await CrossMedia.Current.Initialize();

                    // The handler stops with an alert if the device has no camera or lacks photo
                    // or video capture support.
                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported || !CrossMedia.Current.IsTakeVideoSupported)
                    {
                        await DisplayAlert("Error", "No Camera available!", "OK");
                        return;
                    }

                    // Camera and Photos are both checked. If either is not granted, both are
                    // requested at once and the results replace the checked statuses.
                    var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
                    var photoStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Photos);
                    if (cameraStatus != PermissionStatus.Granted || photoStatus != PermissionStatus.Granted)
                    {
                        var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Camera, Permission.Photos });

                        cameraStatus = results[Permission.Camera];
                        photoStatus = results[Permission.Photos];
                    }

                    if (cameraStatus == PermissionStatus.Granted && photoStatus == PermissionStatus.Granted)
                    {

                        // The photo is also saved to the album and is named test.jpg on every
                        // capture.
                        var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                        {
                            SaveToAlbum = true,
                            Name = "test.jpg"
                        });

                        // TakePhotoAsync returns null when the user cancels, and nothing changes.
                        if (file == null)
                            return;

                        // The stream is taken before the plugin's file at file.Path is deleted.
                        // The path kept on the step is the copy SaveImages writes as "CamImage_" +
                        // name + stamp + ".jpg".
                        Stream selectedFileStream = file.GetStream();
                        this.selectedFileStream = selectedFileStream;
                        string pathtodelete = file.Path;
                        if (File.Exists(pathtodelete))
                        {
                            File.Delete(pathtodelete);
                        }
                        // isAddedimg is cleared so the next ImagesSelected message can merge
                        // again.
                        iscamerabuttontapped = true;
                        isbuttontapped = true;
                        isAddedimg = false;


                        filename = Path.GetFileNameWithoutExtension(file.Path);
                        imgname = "CamImage_" + filename + AppData.UniqueDatetime + ".jpg";
                        string imgsavedpath = DependencyService.Get<Helpers.IImageIos>().SaveImages(selectedFileStream, imgname);
                        // The path is added before refresh runs, so refresh's camera rebuild and
                        // its save step both see it.
                        AppData.MITaskExecutionList[ind].steps[currentstepsIndex].imagefile.Add(imgsavedpath);
                        Device.BeginInvokeOnMainThread(refresh);
                        return;
                    }
                    // Reached when either permission is still missing after the request;
                    // GetPermission is then called for Storage and then for Camera.
                    await DisplayAlert("Permissions Denied", "Unable to take photos.", "OK");
                    GetPermission("Storage");
                    GetPermission("Camera");
                }
                else
                {
                    // Other platforms run the same availability and permission checks, but store
                    // the plugin's file.Path directly and keep that file.
                    await CrossMedia.Current.Initialize();

                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported || !CrossMedia.Current.IsTakeVideoSupported)
                    {
                        await DisplayAlert("Error", "No Camera available!", "OK");
                        return;
                    }

                    var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
                    var photoStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Photos);
                    if (cameraStatus != PermissionStatus.Granted || photoStatus != PermissionStatus.Granted)
                    {
                        var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Camera, Permission.Photos });

                        cameraStatus = results[Permission.Camera];
                        photoStatus = results[Permission.Photos];
                    }

                    if (cameraStatus == PermissionStatus.Granted && photoStatus == PermissionStatus.Granted)
                    {

                        var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                        {
                            SaveToAlbum = true,
                            Name = "test.jpg"
                        });

                        if (file == null)
                            return;
                        iscamerabuttontapped = true;
                        isbuttontapped = true;
                        isAddedimg = false;
                        // The new path is on the step before refresh is queued, so the camera
                        // rebuild in refresh includes it.
                        AppData.MITaskExecutionList[ind].steps[currentstepsIndex].imagefile.Add(file.Path);
                        Device.BeginInvokeOnMainThread(refresh);
                        return;
                    }
                    await DisplayAlert("Permissions Denied", "Unable to take photos.", "OK");
                    GetPermission("Storage");
                    GetPermission("Camera");
                }
            }

            catch (Exception ex)
            {

            }

        }

        /// <summary>
        /// The tapped CachedImage's source and that source's BindingContext are passed to
        /// ShowImageDetail, with the current step index, the "executionSteps" tag and the current
        /// task. The push is not awaited.
        /// </summary>
        private void ImageHandle_Tapped(object sender, EventArgs e)
        {
            try
            {
                CachedImage sendImg = (CachedImage)sender;

                var item = sendImg.Source.BindingContext;
                Navigation.PushAsync(new ShowImageDetail(sendImg.Source, currentstepsIndex, item, "executionSteps", AppData.MITaskExecutionList[ind]));
            }
            catch (Exception ex)
            {

            }

        }

        /// <summary>
        /// Opens the task-level page for the current task; the push is not awaited.
        /// </summary>
        private void Handle_Clicked(object sender, EventArgs e)
        {
            try
            {
                Navigation.PushAsync(new TaskExecutionPage(AppData.MITaskExecutionList[ind]));
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// The step number passed is 1-based, e.g. index 0 is sent as 1. It goes with the task id
        /// as a string, "MITask", 0, the step text, the task's company and facility, and the item
        /// tag.
        /// </summary>
        private void FollwupAction_Link(object sender, EventArgs e)
        {
            try
            {
                Navigation.PushAsync(new LinkActionItem(AppData.MITaskExecutionList[ind].taskId.ToString(), currentstepsIndex + 1, "MITask", 0, AppData.MITaskExecutionList[ind].steps[currentstepsIndex].step, AppData.MITaskExecutionList[ind].task.companyId, AppData.MITaskExecutionList[ind].itemTag, AppData.MITaskExecutionList[ind].task.facilityId));
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Opens the gallery through IMediaService and arms the gallery path. The flags are set
        /// only after OpenGallery's task completes, while the ImagesSelected handler reads
        /// isbuttontapped and isAddedimg whenever the message arrives.
        /// </summary>
        public async void pickPictureButtonClicked(object sender, EventArgs e)
        {
            try
            {
                isPickerimg = true;
                await DependencyService.Get<IMediaService>().OpenGallery();
                isbuttontapped = true;
                isGalleryButtonclicked = true;
                iscamerabuttontapped = false;
                isAddedimg = false;
            }
            catch (Exception ex)
            {

            }
        }

    }

}
