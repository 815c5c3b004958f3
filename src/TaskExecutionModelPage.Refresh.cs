/*
 * Captures and displays photos for one task-execution entry, AppData.MITaskExecutionList[ind],
 * whose imagefile list holds the paths of its images. The camera handler and the "ImagesSelected"
 * message handler both append paths to that list, set page flags and then queue refresh, which
 * rebuilds the listItems grid source, drops paths whose files no longer exist and resizes the
 * grid. On iOS, images are saved and read back through the IImageIos dependency service, while
 * other platforms keep and show the picker's own file paths. OnAppearing sets button and date
 * states from the task steps, calls refresh and registers message handlers, and OnDisappearing
 * removes them.
 */
using System;

using Xamarin.Forms;
using Newtonsoft.Json.Linq;
using ZalmeDex.Helpers;
using System.IO;
using System.Collections.Generic;
using FFImageLoading.Forms;
using Plugin.Connectivity;
using Plugin.Media;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace ZalmeDex
{
    public partial class TaskExecutionModelPage : ContentPage
    {
        /// <summary>
        /// Takes one photo and appends its path to the current entry's imagefile list, then queues
        /// refresh on the main thread. Both platform branches check camera support and permissions
        /// the same way and differ only in how the photo is stored. Any exception, including one
        /// from the plugin or the dependency service, is swallowed by the empty catch, so failures
        /// leave the list unchanged and show nothing to the user.
        /// </summary>
        async void CameraButtonClicked(object sender, EventArgs e)
        {
            try
            {
                if (Device.OS == TargetPlatform.iOS)
                {
                    var existingEvidenceFileName = "";
                    var evidenceFileName = "";
                    // Stamped once per tap, so a new file name is built for each photo taken.
                    AppData.UniqueDatetime = AppData.GetDateTime();
                    await CrossMedia.Current.Initialize();

                    // The camera counts as unavailable unless video capture is also supported,
                    // even though only a still photo is taken.
                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported || !CrossMedia.Current.IsTakeVideoSupported)
                    {
                        await DisplayAlert("Error", "No Camera available!", "OK");
                        return;
                    }

                    var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
                    var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);

                    // A request is made only when at least one of the two permissions is missing;
                    // the request result then replaces both statuses, and the photo is taken only
                    // if both come back Granted.
                    if (cameraStatus != PermissionStatus.Granted || storageStatus != PermissionStatus.Granted)
                    {
                        var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera, Permission.Storage);
                        cameraStatus = results[Permission.Camera];
                        storageStatus = results[Permission.Storage];
                    }

                    if (cameraStatus == PermissionStatus.Granted && storageStatus == PermissionStatus.Granted)
                    {

                        var file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions()
                        {
                            SaveToAlbum = true,
                            Name = "test.jpg"

                        });

                        // A null file means no photo came back, so the list and the flags stay
                        // unchanged.
                        if (file == null)
                        {
                            return;
                        }

                        // The stream is opened from the photo file before that file is deleted
                        // just below, and is kept in selectedFileStream for the save call.
                        var stream = file.GetStream();
                        selectedFileStream = stream;
                        var image1 = file.Path;

                        if (File.Exists(image1))
                        {
                            File.Delete(image1);
                        }

                        // These three flags steer refresh and the "ImagesSelected" handler:
                        // iscamerabuttontapped makes refresh rebuild the grid from imagefile, and
                        // isbuttontapped true with isAddedimg false allows the next gallery
                        // selection to be appended.
                        iscamerabuttontapped = true;
                        isbuttontapped = true;
                        isAddedimg = false;

                        existingEvidenceFileName = Path.GetFileNameWithoutExtension(file.Path);

                        // For example, a photo at ".../test.jpg" with a UniqueDatetime value of
                        // "X" is saved as "CamImage_testX.jpg".
                        evidenceFileName = "CamImage_" + existingEvidenceFileName + AppData.UniqueDatetime + ".jpg";

                        // The path returned by the iOS service, not the plugin's file path, is
                        // what gets recorded in imagefile.
                        var Imagepath = DependencyService.Get<IImageIos>().SaveImages(selectedFileStream, evidenceFileName);
                        AppData.MITaskExecutionList[ind].imagefile.Add(Imagepath);

                        Device.BeginInvokeOnMainThread(refresh);

                        return;
                    }
                    else
                    {
                        await DisplayAlert("Permissions Denied", "Unable to take photos.", "OK");
                        // After the alert, GetPermission is called for storage and then for the
                        // camera; the method returns without taking a photo.
                        GetPermission("Storage");
                        GetPermission("Camera");
                        return;
                    }

                }
                else
                {
                    await CrossMedia.Current.Initialize();

                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported || !CrossMedia.Current.IsTakeVideoSupported)
                    {
                        await DisplayAlert("Error", "No Camera available!", "OK");
                        return;
                    }

                    var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
                    var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);

                    if (cameraStatus != PermissionStatus.Granted || storageStatus != PermissionStatus.Granted)
                    {
                        var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera, Permission.Storage);
                        cameraStatus = results[Permission.Camera];
                        storageStatus = results[Permission.Storage];
                    }

                    if (cameraStatus == PermissionStatus.Granted && storageStatus == PermissionStatus.Granted)
                    {

                        var file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions()
                        {
                            SaveToAlbum = true,
                            Name = "test.jpg"

                        });

                        if (file == null)
                        {
                            return;
                        }

                        iscamerabuttontapped = true;

                        isbuttontapped = true;
                        isAddedimg = false;

                        // Off iOS, the plugin's own file path is stored as is, with no copy or
                        // rename.
                        AppData.MITaskExecutionList[ind].imagefile.Add(file.Path);

                        Device.BeginInvokeOnMainThread(refresh);

                        return;
                    }
                    else
                    {
                        await DisplayAlert("Permissions Denied", "Unable to take photos.", "OK");
                        GetPermission("Storage");
                        GetPermission("Camera");
                        return;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Opens ShowImageDetail for the tapped thumbnail, passing the image source, its binding
        /// context and the current entry. PushAsync is not awaited, so only exceptions thrown
        /// before it returns are caught here.
        /// </summary>
        private void ImageHandle_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Get image
                var imageTapped = (CachedImage)sender;
                var image = imageTapped.Source;

                // Get item image is located in
                var item = ((BindableObject)imageTapped.Source).BindingContext;

                this.Navigation.PushAsync(new ShowImageDetail(image,  0, item, "taskexecution", AppData.MITaskExecutionList[ind]));
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Builds a Couchbase Lite MutableDocument from the public properties of data through
        /// reflection, keyed by property name. Returns null when data is null or when any step
        /// throws.
        /// </summary>
        public static Couchbase.Lite.MutableDocument MutableDocumentitemlist(object data)
        {
            if (data == null)
            {
                return null;
            }

            try
            {
                var dictionary = new Dictionary<string, object>();
                foreach (var p in data.GetType().GetProperties())
                {
                    // id is stored as a string; a null id makes ToString throw, so the whole
                    // method returns null.
                    if (p.Name == "id")
                        dictionary[p.Name] = p.GetValue(data).ToString();
                    else if (p.Name == "itemTags")
                    {
                        // Each of these five named properties is converted to a JToken tree by
                        // casting data to MechanicalIntegrityTaskModel; if data is some other type
                        // with a property of one of these names, the cast throws and null is
                        // returned.
                        var node4 = JToken.FromObject(((MechanicalIntegrityTaskModel)data).itemTags);
                        dictionary[p.Name] = node4;
                    }

                    else if (p.Name == "linksToProcedure")
                    {
                        var node5 = JToken.FromObject(((MechanicalIntegrityTaskModel)data).linksToProcedure);
                        dictionary[p.Name] = node5;
                    }

                    else if (p.Name == "steps")
                    {
                        var node7 = JToken.FromObject(((MechanicalIntegrityTaskModel)data).steps);
                        dictionary[p.Name] = node7;
                    }

                    else if (p.Name == "personsResponsible")
                    {
                        var node10 = JToken.FromObject(((MechanicalIntegrityTaskModel)data).personsResponsible);
                        dictionary[p.Name] = node10;
                    }

                    else if (p.Name == "personResponsibleIds")
                    {
                        var node11 = JToken.FromObject(((MechanicalIntegrityTaskModel)data).personResponsibleIds);
                        dictionary[p.Name] = node11;
                    }
                    else
                        dictionary[p.Name] = p.GetValue(data);
                }

                // The dictionary, with JTokens and raw values side by side, becomes the document
                // body.
                return new Couchbase.Lite.MutableDocument(dictionary);
            }
            catch (Exception) 
            {
                return null;
            }

        }

        /// <summary>
        /// Rebuilds the image grid from the current entry's imagefile list, registers the
        /// "ImagesSelected" handler again, keeps only paths whose files exist and sets the grid
        /// height. All of it sits in one try with an empty catch, so a failure at any step leaves
        /// the remaining steps undone.
        /// </summary>
        public void refresh()
        {
            try
            {
                // The camera and gallery flags are cleared only when imagefile is non-empty, so
                // with an empty list the flag stays set for the next call.
                if (iscamerabuttontapped == true)
                {
                    if (Device.OS == TargetPlatform.iOS)
                    {
                        var _images = new List<String>();
                        var _tempstring = new List<String>();
                        var path = "";
                        if (AppData.MITaskExecutionList[ind].imagefile.Count != 0)
                        {
                            var taskexecutable2 = AppData.MITaskExecutionList[ind];

                            for (int i = 0; i < AppData.MITaskExecutionList[ind].imagefile.Count; i++)
                            {
                                // On iOS only the file name of each stored path is passed to
                                // GetImage, and the displayed list holds what GetImage returns
                                // instead of the stored paths.
                                path = Path.GetFileName(taskexecutable2.imagefile[i]);
                                var myimg = DependencyService.Get<IImageIos>().GetImage(path);
                                _tempstring.Add(myimg);
                            }

                            foreach (var temp in _tempstring)
                            {
                                _images.Add(temp);
                            }

                            // The source is set to null first so the grid reloads even when the
                            // new list has the same items.
                            listItems.FlowItemsSource = null;
                            listItems.FlowItemsSource = _images;

                            iscamerabuttontapped = false;
                        }
                    }
                    else
                    {
                        var _images = new List<String>();
                        if (AppData.MITaskExecutionList[ind].imagefile.Count != 0)
                        {
                            var taskexecutable2 = AppData.MITaskExecutionList[ind];

                            for (int i = 0; i < AppData.MITaskExecutionList[ind].imagefile.Count; i++)
                            {
                                _images.Add(taskexecutable2.imagefile[i]);
                            }

                            listItems.FlowItemsSource = null;
                            listItems.FlowItemsSource = _images;

                            iscamerabuttontapped = false;
                        }
                    }
                }


                // Same rebuild as the camera block above, driven by the gallery flag instead.
                if (isGalleryButtonclicked == true)
                {
                    if (Device.OS == TargetPlatform.iOS)
                    {
                        var _images = new List<String>();
                        var _tempstring = new List<String>();
                        var path = "";
                        if (AppData.MITaskExecutionList[ind].imagefile.Count != 0)
                        {
                            var taskexecutable2 = AppData.MITaskExecutionList[ind];

                            for (int i = 0; i < AppData.MITaskExecutionList[ind].imagefile.Count; i++)
                            {
                                path = Path.GetFileName(taskexecutable2.imagefile[i]);
                                var myimg = DependencyService.Get<IImageIos>().GetImage(path);
                                _tempstring.Add(myimg);
                            }

                            foreach (var temp in _tempstring)
                            {
                                _images.Add(temp);
                            }
                            listItems.FlowItemsSource = null;
                            listItems.FlowItemsSource = _images;

                            isGalleryButtonclicked = false;
                        }
                    }
                    else
                    {
                        var _images = new List<String>();
                        if (AppData.MITaskExecutionList[ind].imagefile.Count != 0)
                        {
                            var taskexecutable2 = AppData.MITaskExecutionList[ind];

                            for (int i = 0; i < AppData.MITaskExecutionList[ind].imagefile.Count; i++)
                            {
                                _images.Add(taskexecutable2.imagefile[i]);
                            }

                            listItems.FlowItemsSource = null;
                            listItems.FlowItemsSource = _images;

                            isGalleryButtonclicked = false;
                        }
                    }
                }


                // Unsubscribing first keeps this page to a single handler, because refresh runs on
                // every appearance, every ImageListUpdate and every handled selection.
                MessagingCenter.Unsubscribe<App, List<string>>(this, "ImagesSelected");
                // Handles a list of picked image paths sent by App: records them in imagefile when
                // isbuttontapped is true and isAddedimg is false, fills the page-level _images
                // list and queues another refresh.
                MessagingCenter.Subscribe<App, List<string>>(this, "ImagesSelected", (App s, List<string> images) =>
                {

                    if(Device.OS == TargetPlatform.iOS){
                        List<string> _tempimages = new List<string>();
                        string filename;
                        string layoutname;
                        // Each picked file is opened for reading and saved through the iOS service
                        // under a new name, for example "LibImage_" + "photo" + UniqueDatetime +
                        // ".jpg" for "photo.png". The FileStream is passed to SaveImages and is
                        // not closed here.
                        foreach (string image in images)
                        {
                                AppData.UniqueDatetime = AppData.GetDateTime();
                                FileStream fs = new FileStream(image, FileMode.Open, FileAccess.Read);

                                layoutname = Path.GetFileNameWithoutExtension(image);
                                
                                filename = "LibImage_" + layoutname + AppData.UniqueDatetime + ".jpg";

                                selectedFileStream = fs;

                                var Imagepath = DependencyService.Get<IImageIos>().SaveImages(selectedFileStream, filename);

                                _tempimages.Add(Imagepath);
                        }


                        // With an empty imagefile, _images is replaced by a new list before the
                        // saved paths are added to imagefile; otherwise the paths are appended and
                        // _images keeps its earlier contents.
                        if (isbuttontapped == true && isAddedimg == false)
                        {
                            if (AppData.MITaskExecutionList[ind].imagefile.Count == 0)
                            {
                                if (AppData.MITaskExecutionList[ind].imagefile.Count == 0)
                                {
                                    _images = new List<String>();
                                    for (int i = 0; i < _tempimages.Count; i++)
                                    {
                                        AppData.MITaskExecutionList[ind].imagefile.Add(_tempimages[i]);
                                        isAddedimg = true;
                                    }
                                }
                                else if (AppData.MITaskExecutionList[ind].imagefile.Count != 0)
                                {
                                    for (int i = 0; i < AppData.MITaskExecutionList[ind].imagefile.Count; i++)
                                    {
                                        _images.Add(AppData.MITaskExecutionList[ind].imagefile[i]);
                                    }
                                }
                            }
                            else
                            {
                                for (int i = 0; i < _tempimages.Count; i++)
                                {
                                    AppData.MITaskExecutionList[ind].imagefile.Add(_tempimages[i]);
                                    isAddedimg = true;
                                }
                            }

                            // The new paths are also added to _images, so after an empty start
                            // _images holds exactly the new selection.
                            for (int i = 0; i < _tempimages.Count; i++)
                            {
                                _images.Add(_tempimages[i]);
                                isAddedimg = true;
                            }
                        }

                        // If nothing was appended and _images was empty to begin with, the grid is
                        // left as is and no refresh is queued.
                        if (_images.Count != 0)
                        {
                            listItems.FlowItemsSource = null;
                            listItems.FlowItemsSource = _images;
                            Device.BeginInvokeOnMainThread(refresh);
                            
                        }
                    }
                    else{
                        // Same steps as the iOS branch, but the picked paths themselves are
                        // recorded and shown, with no copying or renaming.
                        if (isbuttontapped == true && isAddedimg == false)
                        {
                            if (AppData.MITaskExecutionList[ind].imagefile.Count == 0)
                            {
                                if (AppData.MITaskExecutionList[ind].imagefile.Count == 0)
                                {
                                    _images = new List<String>();
                                    for (int i = 0; i < images.Count; i++)
                                    {
                                        AppData.MITaskExecutionList[ind].imagefile.Add(images[i]);
                                        isAddedimg = true;
                                    }
                                }
                                else if (AppData.MITaskExecutionList[ind].imagefile.Count != 0)
                                {
                                    for (int i = 0; i < AppData.MITaskExecutionList[ind].imagefile.Count; i++)
                                    {
                                        _images.Add(AppData.MITaskExecutionList[ind].imagefile[i]);
                                    }
                                }
                            }
                            else
                            {
                                for (int i = 0; i < images.Count; i++)
                                {
                                    AppData.MITaskExecutionList[ind].imagefile.Add(images[i]);
                                    isAddedimg = true;
                                }
                            }

                            for (int i = 0; i < images.Count; i++)
                            {
                                _images.Add(images[i]);
                                isAddedimg = true;
                            }
                        }

                        if (_images.Count != 0)
                        {
                            listItems.FlowItemsSource = null;
                            listItems.FlowItemsSource = _images;
                            Device.BeginInvokeOnMainThread(refresh);
                        }
                    }




                }, null);

                // Each branch replaces imagefile with the entries of the displayed list whose
                // files still exist, then shows that list, or clears the grid when nothing is
                // left. The cast assumes FlowItemsSource is a List<string>; anything else throws
                // into the empty catch.
                if (isbuttontapped == false)
                {
                    if (listItems.FlowItemsSource != null)
                    {

                        var templ = new List<string>();
                        foreach (var item in (List<string>)listItems.FlowItemsSource)
                        {
                            // We must check that listItems.FlowItemsSource still assigned file
                            if (File.Exists(item))
                            {
                                templ.Add(item);
                            }
                        }

                        // imagefile now refers to the filtered list, and that same list object is
                        // set as the grid source below.
                        AppData.MITaskExecutionList[ind].imagefile = templ;

                    }

                    if (AppData.MITaskExecutionList[ind].imagefile.Count > 0)
                    {
                        listItems.FlowItemsSource = null;
                        listItems.FlowItemsSource = AppData.MITaskExecutionList[ind].imagefile;
                    }
                    else
                    {
                        listItems.FlowItemsSource = null;
                    }
                }

                else
                {
                    if (listItems.FlowItemsSource != null)
                    {
                        var temp = new List<string>();
                        foreach (var item in (List<string>)listItems.FlowItemsSource)
                        {
                            // We must check that listItems.FlowItemsSource still assigned file
                            if (File.Exists(item))
                            {
                                temp.Add(item);
                            }
                        }
                        AppData.MITaskExecutionList[ind].imagefile = temp;
                    }

                    if (AppData.MITaskExecutionList[ind].imagefile.Count > 0)
                    {
                        listItems.FlowItemsSource = null;
                        listItems.FlowItemsSource = AppData.MITaskExecutionList[ind].imagefile;
                    }
                    else
                    {
                        listItems.FlowItemsSource = null;
                    }
                }


                // Height adds one to the image count, divides by 3 with integer division, takes
                // that many rows of RowHeight, adds one row when the result is 0, and adds 130.
                // With RowHeight 100: 1 image gives 2/3 = 0, so 0 + 100 + 130 = 230; 4 images give
                // 5/3 = 1, so 100 + 0 + 130 = 230; 5 images give 6/3 = 2, so 330.
                if (AppData.MITaskExecutionList[ind].imagefile.Count > 0)
                {
                    
                    double heights = 0;
                    empty_placeholder.IsVisible = false;

                    var itemssource = AppData.MITaskExecutionList[ind].imagefile.Count + 1;

                    int columns = listItems.FlowColumnCount.Value;
                    int itemsize = listItems.RowHeight;

                    heights =
                            ((itemssource/ 3) * itemsize) +
                        (itemssource / 3 == 0 ? itemsize : 0) + 130;

                    listItems.HeightRequest = heights;
                }
                else
                {
                    // An empty list shows the placeholder and collapses the grid to height 0.
                    empty_placeholder.IsVisible = true;

                    listItems.HeightRequest = 0;
                }

            }
            catch (Exception) { }
        }

        /// <summary>
        /// Shows the offline banner, sets the Complete, Save and date states from mitaske.steps,
        /// picks the date control, calls refresh and registers the ImageListUpdate handler. Each
        /// subscription is preceded by an unsubscribe so repeated appearances do not stack
        /// handlers.
        /// </summary>
        protected override void OnAppearing()
        {

            try
            {
                base.OnAppearing();

                // test is shown only while offline, and the "OnConnectionChanged" handler below
                // updates it the same way.
                if (CrossConnectivity.Current.IsConnected)
                {
                    test.IsVisible = false;
                }
                else
                {
                    test.IsVisible = true;
                }

                MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
                MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", (sender) =>
                {
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        test.IsVisible = false;
                    }
                    else
                    {
                        test.IsVisible = true;
                    }


                }, null);
                
                 
                btnComplete.IsEnabled = true;
                btnSave.IsEnabled = true;

                // Complete starts disabled, so with no steps it stays disabled while Save stays
                // enabled.
                completed = false;
                btnComplete.IsEnabled = false;

                // Steps are scanned in order, and the first step that has an empty comment with
                // result "na", or that has result "4", ends the scan with Complete and the date
                // picker disabled. Until then each step re-enables the controls. For example,
                // steps [comment "x", result "1"] then [comment "", result "na"] enable everything
                // on the first step and disable Complete and the date picker on the second,
                // leaving Save enabled because there are two steps.
                for (int i = 0; i < mitaske.steps.Count; i++)
                {

                    if (mitaske.steps[i].comment == "" && mitaske.steps[i].stepResult == "na")
                    {
                        // Save is disabled as well only when the task has a single step.
                        if (mitaske.steps.Count == 1)
                        {
                            completed = false;
                            btnComplete.IsEnabled = false;
                            btnSave.IsEnabled = false;
                            date_picker.IsEnabled = false;
                        }
                        else
                        {
                            completed = false;
                            btnComplete.IsEnabled = false;
                            date_picker.IsEnabled = false;
                        }

                        break;
                    }
                    else
                    {
                        if (mitaske.steps[i].comment != "")
                        {
                            btnSave.IsEnabled = true;
                            btnComplete.IsEnabled = true;
                            date_picker.IsEnabled = true;
                        }
                    }

                    if (mitaske.steps[i].stepResult == "4")
                    {
                        completed = false;
                        btnComplete.IsEnabled = false;
                        date_picker.IsEnabled = false;

                        break;
                    }
                    else
                    {
                        btnSave.IsEnabled = true;
                        date_picker.IsEnabled = true;
                        btnComplete.IsEnabled = true;
                    }


                }

                // nava ends true only when there is at least one step and none has result "4"; an
                // empty step list leaves it false.
                bool nava = false;
                for (int i = 0; i < mitaske.steps.Count; i++)
                {
                    if (mitaske.steps[i].stepResult == "4")
                    {
                        nava = false;
                        break;
                    }
                    else
                    {
                        nava = true;
                    }
                }

                // With nava true, the txtDate control is shown and its date is taken into MyDate;
                // otherwise the date picker is shown with no date and MyDate is null.
                if (nava)
                {
                    txtDate.IsVisible = true;
                    date_picker.IsVisible = false;
                    MyDate = txtDate.Date;
                }
                else
                {
                    txtDate.IsVisible = false;
                    date_picker.IsVisible = true;
                    date_picker.NullableDate = null;
                    MyDate = null;
                }


                // refresh is called only after the step checks, and its "ImagesSelected" handler
                // is registered by that call.
                refresh();


                MessagingCenter.Unsubscribe<App>(this, "ImageListUpdate");
                MessagingCenter.Subscribe<App>(this, "ImageListUpdate", (sender) =>
                {
                    refresh();
                }, null);
            }

            catch (Exception) { }
        }

        /// <summary>
        /// Removes all three message handlers registered by OnAppearing and refresh, so a hidden
        /// page does not react to those messages until it appears again.
        /// </summary>
        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                MessagingCenter.Unsubscribe<App, List<string>>(this, "ImagesSelected");
                MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
                MessagingCenter.Unsubscribe<App>(this, "ImageListUpdate");
            }

            catch (Exception) { }
        }
    }
}
