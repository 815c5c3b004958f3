/*
 * Collects one refrigerant log entry and saves it to the local Couchbase Lite database. The entry
 * holds refrigerant text, a quantity, a date, an equipment type, a tag number looked up in the
 * database, an action and a process unit, plus photos and file attachments. The constructor finds
 * the signed-in user and works out which units can be chosen. Every input handler ends in
 * validation(), which turns on Save only when all required inputs are set. The camera, gallery and
 * file handlers add to shared lists in AppData and set flags that refresh() reads and clears to
 * rebuild the image grid and the file list. On save, each attachment becomes its own
 * "LogAttachment" document before the log document itself is written and the page is popped.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Couchbase.Lite;
using Couchbase.Lite.Mapping;
using Couchbase.Lite.Query;
using DLToolkit.Forms.Controls;
using FFImageLoading.Forms;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using Plugin.Media;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using ZalmeDex.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Application = Xamarin.Forms.Application;
using XF.Material.Forms.UI.Dialogs;
using ListView = Xamarin.Forms.ListView;
using PermissionStatus = Plugin.Permissions.Abstractions.PermissionStatus;

#endregion

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RefrigerantAddLogPage : ContentPage
    {
        
        /// <summary>
        /// Starts true and is set true again by the camera and gallery handlers; the ImagesSelected
        /// handler accepts a batch only while this is true and isAddedimg is false.
        /// </summary>
        public bool isbuttontapped = true;
        private string SelectedFilePath = "";
        private string SelectedPdfFilePath = "";
        /// <summary>
        /// Backs the image grid when a gallery batch arrives; it is replaced with a new list when
        /// the shared image list is empty at that moment, otherwise later batches are appended to
        /// it.
        /// </summary>
        private List<string> _images = new List<string>();
        /// <summary>
        /// Reset to false before each camera or gallery action and set true once a gallery batch
        /// has been added, so a repeated ImagesSelected message does not add the same batch twice.
        /// </summary>
        public bool isAddedimg;
        /// <summary>
        /// On iOS holds the stream of the last camera photo or gallery image, which is handed to
        /// IImageIos.SaveImages to store a copy.
        /// </summary>
        Stream SelectedFileStream = null;
        /// <summary>
        /// On iOS holds the stream opened on the last picked attachment file.
        /// </summary>
        Stream SelectedPdfFileStream = null;
        /// <summary>
        /// Set by the camera handler so the next refresh rebuilds the grid from the shared image
        /// list; refresh clears it after a rebuild.
        /// </summary>
        public bool iscamerabuttontapped = false;
        /// <summary>
        /// Set after the gallery opens; refresh reads it like the camera flag and clears it after
        /// rebuilding the grid.
        /// </summary>
        public bool isGalleryButtonclicked = false;
        /// <summary>
        /// Set after a file is picked so refresh rebuilds attFileList; cleared once the list is
        /// rebuilt.
        /// </summary>
        public bool ispickAttachmentsbuttontapped = false;
        /// <summary>
        /// Copied from the matching AppData.RegisterUser entry in the constructor, then written as
        /// createdBy, updatedBy, userId and as the channel of attachment documents.
        /// </summary>
        string userid = "";
        string facility_id = "";
        string company_Id = "";
        string selectedTagNum = "";
        /// <summary>
        /// Empty until a unit is known; the constructor fills it when exactly one unit exists,
        /// otherwise ProcessPicker does, and validation keeps Save off while it is empty.
        /// </summary>
        string unit_id = "";
        /// <summary>
        /// Parallel to unitIdNameList: ProcessPicker shows the names, and the picked index i maps
        /// back to unitIdList[i].
        /// </summary>
        List<string> unitIdList;
        List<string> unitIdNameList;
        /// <summary>
        /// Rejects repeated taps on the attachment button while one pick is still running; cleared
        /// in that handler's finally block.
        /// </summary>
        bool isbusy1 = false;
        /// <summary>
        /// Rejects repeated image taps while a navigation is being started; cleared in
        /// ImageHandle_Tapped's finally block.
        /// </summary>
        bool isbusy = false;
        public RefrigerantAddLogPage()
        {
            // The named views used below come from the XAML, so they must be created before any
            // other line here runs.
            InitializeComponent();
            try
            {
                Title = "Refrigerant Log";
                // The process selector stays hidden unless more than one unit is found below.
                frmSelectProcess.IsVisible = false;
                stkSelectProcess.IsVisible = false;
                // The save handler reads these same AppData lists by the pickers' SelectedIndex,
                // so the picker items and the lists must stay in the same order.
                EquipmentPicker.ItemsSource = AppData.EquipmentList;
                ActionPicker.ItemsSource = AppData.ActionList;
                AppData.Username_list = new List<string>();
                // A MainPage is created only to call getUsersData before AppData.RegisterUser is
                // read in the loop below.
                MainPage mainPage = new MainPage();
                mainPage.getUsersData();

                // Looks for the first registered user whose UserName equals AppData.Username; a
                // break below ends the search at the first match, so later entries with the same
                // name are ignored.
                for (int i = 0; i < AppData.RegisterUser.Count; i++)
                {
                    if (AppData.Username == AppData.RegisterUser[i].UserName)
                    {
                        // Adds an entry carrying only the user's company, facility and user ids to
                        // the shared RefrigerantLogsList.
                        AppData.RefrigerantLogsList.Add(new RefrigerantModel()
                        {
                            companyId = AppData.RegisterUser[i].CompanyId,
                            facilityId = AppData.RegisterUser[i].FacilityId,
                            userId = AppData.RegisterUser[i].Id
                        });

                        userid = AppData.RegisterUser[i].Id;
                        company_Id = AppData.RegisterUser[i].CompanyId;
                        facility_id = AppData.RegisterUser[i].FacilityId;
                        unitIdList = new List<string>();
                        unitIdNameList = new List<string>();
                        // Users with the role "User" choose from their own assigned units; every
                        // other role chooses from AppData.processdata.
                        if (AppData.RegisterUser[i].RoleName == "User")
                        {
                            if (AppData.RegisterUser[i].units != null && AppData.RegisterUser[i].units.Count > 0)
                            {
                                for (int j = 0; j < AppData.RegisterUser[i].units.Count; j++)
                                {
                                    unitIdList.Add(AppData.RegisterUser[i].units[j].id.ToString());
                                    unitIdNameList.Add(AppData.RegisterUser[i].units[j].name);
                                }

                                // With two or more units the picker is shown and unit_id stays
                                // empty until a choice is made; with exactly one, that unit is
                                // taken at once. For example, units with ids 7 and 9 show a picker
                                // of two names, while a lone unit 7 sets unit_id to "7".
                                if (unitIdList != null && unitIdList.Count > 1)
                                {
                                    frmSelectProcess.IsVisible = true;
                                    stkSelectProcess.IsVisible = true;
                                    ProcessPicker.IsVisible = true;
                                    ProcessPicker.ItemsSource = unitIdNameList;
                                }
                                else
                                {
                                    unit_id = AppData.RegisterUser[i].units[0].id.ToString();
                                }

                                // Leaves the user loop at once; a "User" with no units skips this
                                // and reaches the break below with unit_id still empty, so Save
                                // never turns on.
                                break;
                            }
                        }
                        else
                        {
                            // For other roles an empty or null processdata also leaves unit_id
                            // empty.
                            if (AppData.processdata != null && AppData.processdata.Count > 0)
                            {
                                for (int j = 0; j < AppData.processdata.Count; j++)
                                {
                                    unitIdList.Add(AppData.processdata[j].id.ToString());
                                    unitIdNameList.Add(AppData.processdata[j].name);
                                }

                                if (unitIdList != null && unitIdList.Count > 1)
                                {
                                    frmSelectProcess.IsVisible = true;
                                    stkSelectProcess.IsVisible = true;
                                    ProcessPicker.IsVisible = true;
                                    ProcessPicker.ItemsSource = unitIdNameList;
                                }
                                else
                                {
                                    unit_id = AppData.processdata[0].id.ToString();
                                }
                            }
                        }

                        break;
                    }
                }

                // Save starts off and only validation turns it on; Close is usable from the start.
                btnSave.IsEnabled = false;
                btnClose.IsEnabled = true;
                // GetPermission is async void and is not awaited, so the constructor goes on
                // without waiting for either permission result.
                GetPermission("Storage");
                GetPermission("Camera");
                // Each new page starts with empty attachment lists in AppData, dropping anything
                // left over from an earlier page.
                AppData.RefrigerantLogImagesAttachments = new List<string>();
                AppData.RefrigerantLogFilesAttachments = new List<FileAttachments>();
                // The image grid and the file list stay hidden until refresh finds items to show.
                listItems.IsVisible = false;
                attFileList.IsVisible = false;

            }
            catch (Exception exception)
            {
            }
        }


      

        private void txtRefrigerant_Completed(object sender, EventArgs e)
        {
            try
            {
                // The alert is not awaited, and validation still runs, so Save is turned off right
                // away when the box is empty.
                if (string.IsNullOrEmpty(txtRefrigerant.Text))
                {
                    DisplayAlert("Alert", "Refrigerant value can not be empty.", "OK");
                }

                validation();
            }
            catch (Exception exception)
            {
            }
        }

        private void txtQuantity_Completed(object sender, EventArgs e)
        {
            try
            {
                // Same pattern as the refrigerant box: a non-blocking alert on empty text, then
                // revalidation.
                if (string.IsNullOrEmpty(txtQuantity.Text))
                {
                    DisplayAlert("Alert", "Quantity value can not be empty.", "OK");
                }

                validation();
            }
            catch (Exception exception)
            {
            }
        }

        private void ProcessPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                var picker = sender as Picker;
                var index = picker.SelectedIndex;
                // The picker index maps straight into unitIdList because both lists were filled in
                // the same order; a cleared selection (-1) throws here, the catch swallows it and
                // unit_id keeps its last value.
                unit_id = unitIdList[index];
                validation();
            }
            catch (Exception exception)
            {
            }
        }

        void validation()
        {
            try
            {
                // Save needs all six inputs: quantity text, refrigerant text, a unit id and a
                // selection in each of the equipment, action and tag pickers. The date is not
                // checked here.
                if (string.IsNullOrEmpty(txtQuantity.Text) || string.IsNullOrEmpty(txtRefrigerant.Text) ||
                    string.IsNullOrEmpty(unit_id) ||
                    EquipmentPicker.SelectedIndex == -1 || ActionPicker.SelectedIndex == -1 ||
                    TagNumPicker.SelectedIndex == -1)
                {
                    btnSave.IsEnabled = false;
                }
                else

                {
                    btnSave.IsEnabled = true;
                }
            }
            catch (Exception exception)
            {
            }
        }
        private void EquipmentPicker_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                var picker = sender as Picker;
                var index = picker.SelectedIndex;
                // The picked equipment name is used directly as the documentType value that the
                // tag lookup below matches against.
                var selectedItemEqipmentname = AppData.EquipmentList[index];

                // Selects every property of the local documents whose documentType equals the
                // picked equipment name; each result row comes back as a dictionary keyed by the
                // database name.
                var queryEqpTag = QueryBuilder.Select(SelectResult.All())
                    .From(DataSource.Database(CouchbaseReplicator.database))
                    .Where(Expression.Property("documentType").EqualTo(Expression.String(selectedItemEqipmentname)));

                try
                {
                    // Get a list of tag numbers
                    List<string> tagNumList = new List<string>();
                    
                    // Process each result
                    foreach (var result in queryEqpTag.Execute().AllResults())
                    {
                        // Reads tagNo from the row dictionary stored under
                        // CouchbaseReplicator.dbName, which is the key SelectResult.All() gives
                        // each result row.
                        var name = result[CouchbaseReplicator.dbName].Dictionary.GetString("tagNo");
                        if (!string.IsNullOrEmpty(name)) // Only add name if it is not empty
                        {
                            tagNumList.Add(name);
                        }
                    }

                    // Set the ItemsSource for TagNumPicker
                    TagNumPicker.ItemsSource = tagNumList;

                }
                catch (Exception ex)
                {
                    // Ignore silently
                }

                // Runs after the tag list is replaced, so the Save state reflects the tag picker's
                // selection against the new list.
                validation();
            }
            catch (Exception exception)
            {
            }
        }

        private void ActionPicker_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                var picker = sender as Picker;
                var index = picker.SelectedIndex;
                // Only the revalidation matters here; the chosen action is read from ActionPicker
                // again at save time.
                validation();
            }
            catch (Exception exception)
            {
            }
        }

        async void CameraButtonClicked(object sender, EventArgs e)
        {
            try
            {
                // On iOS the photo is copied through IImageIos under a unique name and that copy
                // is kept; on other platforms the plugin's own file path is kept.
                if (Device.OS == TargetPlatform.iOS)
                {
                    string uniquestring = "";
                    string fullPath = "";
                    // One time stamp per photo, used in the copied file's name so repeated shots
                    // do not collide.
                    AppData.UniqueDatetime = AppData.GetDateTime();
                    await CrossMedia.Current.Initialize();

                    // The camera is refused unless photo and video capture are both supported, so
                    // a device without video capture gets the "No Camera available!" alert.
                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported ||
                        !CrossMedia.Current.IsTakeVideoSupported)
                    {
                        await DisplayAlert("Error", "No Camera available!", "OK");
                        return;
                    }

                    var cameraStatus =
                        await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
                    var photoStatus =
                        await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);

                    // Both permissions are requested together, and only when at least one is not
                    // yet granted; the request results then replace both statuses.
                    if (cameraStatus != PermissionStatus.Granted || photoStatus != PermissionStatus.Granted)
                    {
                        var results = await CrossPermissions.Current.RequestPermissionsAsync(new[]
                            {Permission.Camera, Permission.Storage});
                        cameraStatus = results[Permission.Camera];
                        photoStatus = results[Permission.Storage];
                    }

                    if (cameraStatus == PermissionStatus.Granted && photoStatus == PermissionStatus.Granted)
                    {
                        // The plugin saves the shot to the album under the requested name
                        // "test.jpg"; the path it actually uses comes back in file.Path.
                        var file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                        {
                            SaveToAlbum = true,
                            Name = "test.jpg"
                        });

                        // A cancelled capture returns null and leaves the page unchanged.
                        if (file == null)
                            return;
                        // The stream is taken before the file at file.Path is deleted, and it is
                        // the stream, not the path, that SaveImages receives below.
                        Stream stream = file.GetStream();
                        SelectedFileStream = stream;

                        var filePath = file.Path;
                        if (System.IO.File.Exists(filePath))
                        {
                            System.IO.File.Delete(filePath);
                        }
                       

                        // These flags make the next refresh rebuild the grid from the camera
                        // section, and let the next gallery batch be accepted.
                        iscamerabuttontapped = true;
                        isbuttontapped = true;
                        isAddedimg = false;
                        string SelectedImgName =
                            Path.GetFileNameWithoutExtension(file.Path);
                        // For example, a file.Path ending in "test.jpg" with stamp S gives
                        // "CamImage_test" + S + ".jpg", with no separator before the stamp.
                        uniquestring = "CamImage_" + SelectedImgName + AppData.UniqueDatetime + ".jpg";
                        fullPath =
                            DependencyService.Get<Helpers.IImageIos>().SaveImages(SelectedFileStream,
                                uniquestring);
                        // Stores the path SaveImages returned; refresh later takes only its file
                        // name and resolves it through GetImage.
                        AppData.RefrigerantLogImagesAttachments.Add(fullPath);
                        // Queued on the main thread because refresh changes views.
                        Device.BeginInvokeOnMainThread(refresh);
                    }
                    else
                    {
                        // After a denial both permissions are asked for again through
                        // GetPermission, and this tap adds nothing.
                        await DisplayAlert("Permissions Denied", "Unable to take photos.", "OK");
                        GetPermission("Storage");
                        GetPermission("Camera");
                    }
                }

                else
                {
                    // On other platforms the same capability and permission checks run, but no
                    // copy is made.
                    await CrossMedia.Current.Initialize();

                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported ||
                        !CrossMedia.Current.IsTakeVideoSupported)
                    {
                        await DisplayAlert("Error", "No Camera available!", "OK");
                        return;
                    }

                    var cameraStatus =
                        await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
                    var photoStatus =
                        await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);

                    if (cameraStatus != PermissionStatus.Granted || photoStatus != PermissionStatus.Granted)
                    {
                        var results = await CrossPermissions.Current.RequestPermissionsAsync(new[]
                            {Permission.Camera, Permission.Storage});
                        cameraStatus = results[Permission.Camera];
                        photoStatus = results[Permission.Storage];
                    }

                    if (cameraStatus == PermissionStatus.Granted && photoStatus == PermissionStatus.Granted)
                    {
                        var file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                        {
                            SaveToAlbum = true,
                            Name = "test.jpg"
                        });

                        if (file == null)
                            return;
                        iscamerabuttontapped = true;
                        isbuttontapped = true;
                        isAddedimg = false;
               
                        // The plugin's path is used as the attachment; on save that file is read
                        // back from this path.
                        AppData.RefrigerantLogImagesAttachments.Add(file.Path);
                        Device.BeginInvokeOnMainThread(refresh);
                    }
                    else
                    {
                        await DisplayAlert("Permissions Denied", "Unable to take photos.", "OK");
                        GetPermission("Storage");
                        GetPermission("Camera");
                    }
                }
            }
            catch (Exception exception)
            {
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
     
            // The "test" view is shown only while the device has no connection.
            if (CrossConnectivity.Current.IsConnected)
            {
                test.IsVisible = false;
            }
            else
            {
                test.IsVisible = true;
            }

            // When connectivity changes and the device is online, a loader is shown and the
            // Couchbase replicator is restarted with the stored login if the replication status is
            // "Stopped", "Offline" or "Error". Any other status leaves replication as it is.
            MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", async (sender) =>
            {
                try
                {
                    LoginInfoDataAccess loginaccess = new LoginInfoDataAccess();
                    if (CrossConnectivity.Current.IsConnected) //check whether there is internet connectivity
                    {
                        // The loader is dismissed in the finally block below, whether or not the
                        // restart throws.
                        var loading =
                            await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...",
                                configuration:
                                AppData.loadingDialogConfiguration); //show loader untill the process is completes
                        try
                        {
                            test.IsVisible = false;
                            if (AppData.ReplicationStatus == "Stopped")
                            {
                                // A missing stored login leaves the replicator alone; otherwise
                                // AppData.sgurl is set before the replicator is started.
                                LoginInfo uinfo = loginaccess.GetLoginInfo();
                                if (uinfo != null)
                                {
                                    AppData.sgurl = uinfo.sgurl;
                                    CouchbaseReplicator.startCBReplicator(uinfo.username, uinfo.password);
                                }
                            }
                            else if (AppData.ReplicationStatus == "Offline")
                            {
                                LoginInfo uinfo = loginaccess.GetLoginInfo();
                                if (uinfo != null)
                                {
                                    AppData.sgurl = uinfo.sgurl;
                                    CouchbaseReplicator.startCBReplicator(uinfo.username, uinfo.password);
                                }
                            }
                            else if (AppData.ReplicationStatus == "Error")
                            {
                                LoginInfo uinfo = loginaccess.GetLoginInfo();
                                if (uinfo != null)
                                {
                                    AppData.sgurl = uinfo.sgurl;
                                    CouchbaseReplicator.startCBReplicator(uinfo.username, uinfo.password);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                        finally
                        {
                            await loading.DismissAsync();
                        }
                    }
                    else
                    {
                        // Going offline only shows the banner again.
                        test.IsVisible = true;
                    }
                }
                catch (Exception ex)
                {
                }
            });
            // Each time the page appears, refresh prunes and rebinds the image grid, and it also
            // subscribes the ImagesSelected handler.
            refresh();

            // Another part of the app can send "LogImageListUpdate" to make this page rebuild its
            // image grid.
            MessagingCenter.Subscribe<App>(this, "LogImageListUpdate", (sender) =>
            {
                refresh();
            });
        }


        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Removes all three subscriptions, including ImagesSelected, which refresh makes, so
            // no handler runs for this page after it leaves the screen.
            MessagingCenter.Unsubscribe<App, List<string>>(this, "ImagesSelected");
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
            MessagingCenter.Unsubscribe<App>(this, "LogImageListUpdate");
        }

        /// <summary>
        /// Runs the camera, gallery and file sections only when their flag is set and their list
        /// has items, and clears each flag after that rebuild. It then subscribes the
        /// ImagesSelected handler. Last, it trims the shared image list to the files that still
        /// exist and rebinds the grid to that list.
        /// </summary>
        public void refresh()
        {
            try
            {
                if (iscamerabuttontapped)
                {
                    if (Device.OS == TargetPlatform.iOS)
                    {
                        // On iOS the stored paths are not bound directly: each is reduced to its
                        // file name and resolved through IImageIos.GetImage, and those results
                        // feed the grid.
                        List<string> ImageSource_array = new List<string>();
                        List<string> ImageSource_array1 = new List<string>();
                        string filename = "";
                        if (AppData.RefrigerantLogImagesAttachments.Count != 0)
                        {
                            List<string> Images = AppData.RefrigerantLogImagesAttachments;
                            for (int i = 0; i < AppData.RefrigerantLogImagesAttachments.Count; i++)
                            {
                                filename = Path.GetFileName(Images[i]);
                                var ImageAttached =
                                    DependencyService.Get<Helpers.IImageIos>().GetImage(filename);
                                ImageSource_array1.Add(ImageAttached);
                            }

                            foreach (var img in ImageSource_array1)
                            {
                                ImageSource_array.Add(img);
                            }

                            if (ImageSource_array.Count > 0)
                            {
                                listItems.IsVisible = true;
                                // Setting the source to null first makes the grid rebind even when
                                // the same list instance is assigned again.
                                listItems.FlowItemsSource = null;
                                listItems.FlowItemsSource = ImageSource_array;
                                // The grid height allows one row per three slots, counting one
                                // extra slot. For example, 1 image gives total 2, and 2/3 is 0, so
                                // one rowHeight is added, then 50. With 5 images total is 6,
                                // giving 2*rowHeight + 50.
                                var total = ImageSource_array.Count + 1;
                                var columncount = listItems.FlowColumnCount.Value;
                                var rowHeight = listItems.RowHeight;
                                double listheight = 0;

                                listheight = (total / 3) * rowHeight;

                                // Integer division gives 0 for one image, so this adds one row so
                                // a single image still gets a visible row.
                                listheight += (total / 3) == 0 ? rowHeight : 0;

                                listItems.HeightRequest = listheight + 50;
                            }
                            else
                            {
                                listItems.HeightRequest = 0;
                                listItems.FlowItemsSource = null;
                                listItems.IsVisible = false;
                            }

                            // The flag is cleared only when the list had items; with an empty list
                            // it stays set and the grid is left as it was.
                            iscamerabuttontapped = false;
                        }
                    }
                    else
                    {
                        // On other platforms the stored paths are bound as they are.
                        List<string> ImageSource_array = new List<string>();

                        if (AppData.RefrigerantLogImagesAttachments.Count != 0)
                        {
                            List<string> Images = AppData.RefrigerantLogImagesAttachments;
                            for (int i = 0; i < AppData.RefrigerantLogImagesAttachments.Count; i++)
                            {
                                ImageSource_array.Add(Images[i]);
                            }

                            if (ImageSource_array.Count > 0)
                            {
                                listItems.IsVisible = true;
                                listItems.FlowItemsSource = null;
                                listItems.FlowItemsSource = ImageSource_array;
                                var total = ImageSource_array.Count + 1;
                                var columncount = listItems.FlowColumnCount.Value;
                                var rowHeight = listItems.RowHeight;
                                double listheight = 0;

                                listheight = (total / 3) * rowHeight;

                                listheight += (total / 3) == 0 ? rowHeight : 0;

                                listItems.HeightRequest = listheight + 50;
                            }
                            else
                            {
                                listItems.HeightRequest = 0;
                                listItems.FlowItemsSource = null;
                                listItems.IsVisible = false;
                            }

                            iscamerabuttontapped = false;
                        }
                    }
                }

                // The gallery section rebuilds the grid the same way as the camera section, but is
                // driven by isGalleryButtonclicked.
                if (isGalleryButtonclicked)
                {
                    if (Device.OS == TargetPlatform.iOS)
                    {
                        List<string> ImageSource_array = new List<string>();
                        List<string> ImageSource_array1 = new List<string>();
                        string filename = "";
                        if (AppData.RefrigerantLogImagesAttachments.Count != 0)
                        {
                            List<string> Images = AppData.RefrigerantLogImagesAttachments;
                            for (int i = 0; i < AppData.RefrigerantLogImagesAttachments.Count; i++)
                            {
                                filename = Path.GetFileName(Images[i]);
                                var ImageAttached =
                                    DependencyService.Get<Helpers.IImageIos>().GetImage(filename);
                                ImageSource_array1.Add(ImageAttached);
                            }

                            foreach (var img in ImageSource_array1)
                            {
                                ImageSource_array.Add(img);
                            }

                            if (ImageSource_array.Count > 0)
                            {
                                listItems.IsVisible = true;
                                listItems.FlowItemsSource = null;
                                listItems.FlowItemsSource = ImageSource_array;
                                var total = ImageSource_array.Count + 1;
                                var columncount = listItems.FlowColumnCount.Value;
                                var rowHeight = listItems.RowHeight;
                                double listheight = 0;

                                listheight = (total / 3) * rowHeight;

                                listheight += (total / 3) == 0 ? rowHeight : 0;

                                listItems.HeightRequest = listheight + 50;
                            }
                            else
                            {
                                listItems.HeightRequest = 0;
                                listItems.FlowItemsSource = null;
                                listItems.IsVisible = false;
                            }

                            isGalleryButtonclicked = false;
                        }
                    }
                    else
                    {
                        List<string> ImageSource_array = new List<string>();

                        if (AppData.RefrigerantLogImagesAttachments.Count != 0)
                        {
                            List<string> Images = AppData.RefrigerantLogImagesAttachments;
                            for (int i = 0; i < AppData.RefrigerantLogImagesAttachments.Count; i++)
                            {
                                ImageSource_array.Add(Images[i]);
                            }

                            if (ImageSource_array.Count > 0)
                            {
                                listItems.IsVisible = true;
                                listItems.FlowItemsSource = null;
                                listItems.FlowItemsSource = ImageSource_array;
                                var total = ImageSource_array.Count + 1;
                                var columncount = listItems.FlowColumnCount.Value;
                                var rowHeight = listItems.RowHeight;
                                double listheight = 0;

                                listheight = (total / 3) * rowHeight;

                                listheight += (total / 3) == 0 ? rowHeight : 0;

                                listItems.HeightRequest = listheight + 50;
                            }
                            else
                            {
                                listItems.HeightRequest = 0;
                                listItems.FlowItemsSource = null;
                                listItems.IsVisible = false;
                            }

                            isGalleryButtonclicked = false;
                        }
                    }
                }

                // Rebuilds the attachment list from AppData.RefrigerantLogFilesAttachments,
                // copying each entry's short name, full path and Base64 text into a new
                // FileAttachments.
                if (ispickAttachmentsbuttontapped)
                {
                    if (Device.OS == TargetPlatform.iOS)
                    {
                        List<FileAttachments> ImageSource_array = new List<FileAttachments>();
                        List<FileAttachments> ImageSource_array1 = new List<FileAttachments>();

                        if (AppData.RefrigerantLogFilesAttachments.Count != 0)
                        {
                            List<FileAttachments> Images = AppData.RefrigerantLogFilesAttachments;
                            for (int i = 0; i < AppData.RefrigerantLogFilesAttachments.Count; i++)
                            {
                                FileAttachments imgModel = new FileAttachments()
                                {
                                    shortFileName = Images[i].shortFileName,
                                    fullFilePath = Images[i].fullFilePath,
                                    fileBase64 = Images[i].fileBase64
                                };

                                ImageSource_array1.Add(imgModel);
                            }

                            foreach (var img in ImageSource_array1)
                            {
                                ImageSource_array.Add(img);
                            }

                            if (ImageSource_array.Count > 0)
                            {
                                attFileList.IsVisible = true;
                                attFileList.ItemsSource = null;
                                attFileList.ItemsSource = ImageSource_array;
                                var total = ImageSource_array.Count + 1;

                                // Each file row is counted as 80 units high, with one extra row.
                                // For example, 2 files give (2 + 1) * 80 = 240.
                                double rowHeight = 80;
                                double attListHeight = 0;

                                attListHeight = total * rowHeight; 

                                attFileList.HeightRequest = attListHeight;
                            }
                            else
                            {
                                attFileList.HeightRequest = 0;
                                attFileList.ItemsSource = null;
                                attFileList.IsVisible = false;
                            }

                            ispickAttachmentsbuttontapped = false;
                        }
                    }
                    else
                    {
                        List<FileAttachments> ImageSource_array = new List<FileAttachments>();

                        if (AppData.RefrigerantLogFilesAttachments.Count != 0)
                        {
                            List<FileAttachments> Images = AppData.RefrigerantLogFilesAttachments;
                            for (int i = 0; i < AppData.RefrigerantLogFilesAttachments.Count; i++)
                            {
                                FileAttachments imgModel = new FileAttachments()
                                {
                                    shortFileName = Images[i].shortFileName,
                                    fullFilePath = Images[i].fullFilePath,
                                    fileBase64 = Images[i].fileBase64
                                };

                                ImageSource_array.Add(imgModel);
                            }

                            if (ImageSource_array.Count > 0)
                            {
                                attFileList.IsVisible = true;
                                attFileList.ItemsSource = null;
                                attFileList.ItemsSource = ImageSource_array;
                                // The same height rule applies here: count plus one, times 80.
                                var total = ImageSource_array.Count + 1;
                                double rowHeight = 80;
                                double attListHeight = 0;
                              
                                attListHeight = total * rowHeight;
                                
                                attFileList.HeightRequest = attListHeight;
                            }
                            else
                            {
                                attFileList.HeightRequest = 0;
                                attFileList.ItemsSource = null;
                                attFileList.IsVisible = false;
                            }

                            ispickAttachmentsbuttontapped = false;
                        }
                    }
                }

                // The gallery reports its chosen image paths through this message. A batch is
                // taken only while isbuttontapped is true and isAddedimg is false, and isAddedimg
                // is set once the images are added.
                MessagingCenter.Subscribe<App, List<string>>(this, "ImagesSelected", (s, images) =>
                {
                    if (isbuttontapped && isAddedimg == false)
                    {
                        if (Device.OS == TargetPlatform.iOS)
                        {
                            List<string> ImageSource_array = new List<string>();
                            string uniquestring = "";
                            string SelectedImgName = "";
                            foreach (var img in images)
                            {
                                // The time stamp is refreshed for every image, so each copy in one
                                // batch gets its own "LibImage_" name built from the source name
                                // and the stamp.
                                AppData.UniqueDatetime = AppData.GetDateTime();
                                // Each chosen file is opened for reading and handed to SaveImages,
                                // and the returned path replaces the original in this batch.
                                FileStream Imagestream = new FileStream(img, FileMode.Open, FileAccess.Read);
                                SelectedImgName = Path.GetFileNameWithoutExtension(img);
                                uniquestring = "LibImage_" + SelectedImgName + AppData.UniqueDatetime + ".jpg";
                                SelectedFileStream = Imagestream;
                                var fullPath = DependencyService.Get<Helpers.IImageIos>()
                                    .SaveImages(SelectedFileStream, uniquestring);
                                ImageSource_array.Add(fullPath);
                            }

                            if (isbuttontapped && isAddedimg == false)
                            {
                                // When the shared list is empty, _images starts fresh and the
                                // batch becomes the whole list; otherwise the batch is appended to
                                // the shared list. Either way the batch is added to _images below.
                                if (AppData.RefrigerantLogImagesAttachments.Count == 0)
                                {
                                    if (AppData.RefrigerantLogImagesAttachments.Count == 0)
                                    {
                                        _images = new List<string>();
                                        for (int i = 0; i < ImageSource_array.Count; i++)
                                        {
                                            AppData.RefrigerantLogImagesAttachments.Add(ImageSource_array[i]);
                                            isAddedimg = true;
                                        }
                                    }
                                    else if (AppData.RefrigerantLogImagesAttachments.Count != 0)
                                    {
                                        for (int i = 0; i < AppData.RefrigerantLogImagesAttachments.Count; i++)
                                        {
                                            _images.Add(AppData.RefrigerantLogImagesAttachments[i]);
                                        }
                                    }
                                }
                                else
                                {
                                    for (int i = 0; i < ImageSource_array.Count; i++)
                                    {
                                        AppData.RefrigerantLogImagesAttachments.Add(ImageSource_array[i]);
                                        isAddedimg = true;
                                    }
                                }

                                for (int i = 0; i < ImageSource_array.Count; i++)
                                {
                                    _images.Add(ImageSource_array[i]);
                                    isAddedimg = true;
                                }
                            }

                            // With no images the grid is hidden; otherwise it is bound to _images
                            // using the same height rule as in refresh.
                            if (_images.Count == 0)
                            {
                                listItems.HeightRequest = 0;
                                listItems.FlowItemsSource = null;
                                listItems.IsVisible = false;
                            }
                            else
                            {
                                listItems.IsVisible = true;
                                listItems.FlowItemsSource = null;
                                listItems.FlowItemsSource = _images;
                                var total = _images.Count + 1;
                                var columncount = listItems.FlowColumnCount.Value;
                                var rowHeight = listItems.RowHeight;
                                double listheight = 0;

                                listheight = (total / 3) * rowHeight;

                                listheight += (total / 3) == 0 ? rowHeight : 0;

                                listItems.HeightRequest = listheight + 50;

                                // The queued refresh then trims the grid's items to existing files
                                // and stores them back as the shared list.
                                Device.BeginInvokeOnMainThread(refresh);
                            }
                        }
                        else
                        {
                            if (isbuttontapped && isAddedimg == false)
                            {
                                if (AppData.RefrigerantLogImagesAttachments.Count == 0)
                                {
                                    if (AppData.RefrigerantLogImagesAttachments.Count == 0)
                                    {
                                        _images = new List<string>();
                                        // On other platforms the reported paths are used as they
                                        // are, with no copy.
                                        for (int i = 0; i < images.Count; i++)
                                        {
                                            AppData.RefrigerantLogImagesAttachments.Add(images[i]);
                                            isAddedimg = true;
                                        }
                                    }
                                    else if (AppData.RefrigerantLogImagesAttachments.Count != 0)
                                    {
                                        for (int i = 0; i < AppData.RefrigerantLogImagesAttachments.Count; i++)
                                        {
                                            _images.Add(AppData.RefrigerantLogImagesAttachments[i]);
                                        }
                                    }
                                }
                                else
                                {
                                    for (int i = 0; i < images.Count; i++)
                                    {
                                        AppData.RefrigerantLogImagesAttachments.Add(images[i]);
                                        isAddedimg = true;
                                    }
                                }

                                for (int i = 0; i < images.Count; i++)
                                {
                                    _images.Add(images[i]);
                                    isAddedimg = true;
                                }
                            }

                            if (_images.Count == 0)
                            {
                                listItems.HeightRequest = 0;
                                listItems.FlowItemsSource = null;
                                listItems.IsVisible = false;
                            }
                            else
                            {
                                listItems.IsVisible = true;
                                listItems.FlowItemsSource = null;
                                listItems.FlowItemsSource = _images;
                                var total = _images.Count + 1;
                                var columncount = listItems.FlowColumnCount.Value;
                                var rowHeight = listItems.RowHeight;
                                double listheight = 0;

                                listheight = (total / 3) * rowHeight;

                                listheight += (total / 3) == 0 ? rowHeight : 0;

                                listItems.HeightRequest = listheight + 50;

                                Device.BeginInvokeOnMainThread(refresh);
                            }
                        }
                    }
                });

                // Both outcomes run the same steps: whatever list the grid shows is filtered to
                // paths that exist on disk and becomes the shared image list, then the grid is
                // rebound to it. For example, a grid showing a and b, where b has been deleted,
                // leaves the shared list as [a].
                if (isbuttontapped == false)
                {
                    // The grid source is cast to List<string>; a source of any other type throws
                    // here and the catch below ends the refresh.
                    if ((List<string>) listItems.FlowItemsSource != null)
                    {
                        var filteredImgList = new List<string>();
                        var projectsImgList = (List<string>) listItems.FlowItemsSource;
                        foreach (var imgpath in projectsImgList)
                        {
                            if (System.IO.File.Exists(imgpath))
                            {
                                filteredImgList.Add(imgpath);
                            }
                        }

                        AppData.RefrigerantLogImagesAttachments = filteredImgList;
                    }

                    if (AppData.RefrigerantLogImagesAttachments.Count > 0)
                    {
                        listItems.IsVisible = true;
                        listItems.FlowItemsSource = null;
                        // The grid is bound to the shared list itself, so later changes to that
                        // list object show up in the grid after the next rebind.
                        listItems.FlowItemsSource = AppData.RefrigerantLogImagesAttachments;
                        var total = AppData.RefrigerantLogImagesAttachments.Count + 1;
                        var columncount = listItems.FlowColumnCount.Value;
                        var rowHeight = listItems.RowHeight;
                        double listheight = 0;

                        listheight = (total / 3) * rowHeight;

                        listheight += (total / 3) == 0 ? rowHeight : 0;

                        listItems.HeightRequest = listheight + 50;
                    }
                    else
                    {
                        listItems.HeightRequest = 0;
                        listItems.FlowItemsSource = null;
                        listItems.IsVisible = false;
                    }
                }
                else
                {
                    if ((List<string>) listItems.FlowItemsSource != null)
                    {
                        var filteredImgList = new List<string>();
                        var projectsImgList = (List<string>) listItems.FlowItemsSource;
                        foreach (var imgpath in projectsImgList)
                        {
                            if (System.IO.File.Exists(imgpath))
                            {
                                filteredImgList.Add(imgpath);
                            }
                        }

                        AppData.RefrigerantLogImagesAttachments = filteredImgList;
                    }

                    if (AppData.RefrigerantLogImagesAttachments.Count > 0)
                    {
                        listItems.IsVisible = true;
                        listItems.FlowItemsSource = null;
                        listItems.FlowItemsSource = AppData.RefrigerantLogImagesAttachments;
                        var total = AppData.RefrigerantLogImagesAttachments.Count + 1;
                        var columncount = listItems.FlowColumnCount.Value;
                        var rowHeight = listItems.RowHeight;
                        double listheight = 0;

                        listheight = (total / 3) * rowHeight;

                        listheight += (total / 3) == 0 ? rowHeight : 0;

                        listItems.HeightRequest = listheight + 50;
                    }
                    else
                    {
                        listItems.HeightRequest = 0;
                        listItems.FlowItemsSource = null;
                        listItems.IsVisible = false;
                    }
                }
            }
            catch (Exception exception)
            {
            }
        }
        
        async void AddAttachmentButtonClicked(object sender, EventArgs e)
        {
            try
            {
                // A tap while a pick is running is ignored; the finally block clears the flag even
                // when the pick fails.
                if(isbusy1==true)
                    return;
                
                isbusy1=true;
                if (Device.OS == TargetPlatform.iOS)
                {
                    string uniquestring = "";
                    // One time stamp per pick, put in front of the file name to give the stored
                    // copy a unique name.
                    AppData.UniqueDatetime = AppData.GetDateTime();
                    var storageStatus =
                        await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);

                    if (storageStatus != PermissionStatus.Granted)
                    {
                        var results = await CrossPermissions.Current.RequestPermissionsAsync(new[]
                            {Permission.Storage});
                        storageStatus = results[Permission.Storage];
                    }

                    if (storageStatus == PermissionStatus.Granted)
                    {
                        // Xamarin.Essentials' picker returns null when the user cancels, and
                        // nothing is added then.
                        var file = await FilePicker.PickAsync();
                        if (file != null)
                        {
                            var fileName = file.FileName;
                            SelectedPdfFilePath = file.FullPath;
                            // This stream is kept in SelectedPdfFileStream; the copy below is made
                            // from bytes read separately.
                            FileStream Attachmentstream =
                                new FileStream(SelectedPdfFilePath, FileMode.Open, FileAccess.Read);

                            SelectedPdfFileStream = Attachmentstream;
                            var fileShrtName = Path.GetFileName(SelectedPdfFilePath);
                            // For example, stamp S and "report.pdf" give "File_" + S +
                            // "report.pdf", with no separator between the stamp and the name.
                            uniquestring = "File_" + AppData.UniqueDatetime + fileShrtName;
                            // The whole file is read into memory and stored as Base64 with the
                            // entry, so the viewer can rebuild the file later without the source.
                            byte[] bytes = System.IO.File.ReadAllBytes(SelectedPdfFilePath);
                            var base64 = Convert.ToBase64String(bytes);
                            
                            string tmpPath = "";
                            string pdfFilePath = "";
                            // The copy goes into the app's MyDocuments folder under the unique
                            // name; any file already at that path is deleted before the bytes are
                            // written.
                            string doc_path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), uniquestring);
                            
                            if (System.IO.File.Exists(doc_path))
                            {
                                System.IO.File.Delete(doc_path);
                                System.IO.File.WriteAllBytes(doc_path, bytes);
                                tmpPath = doc_path;
                            }
                            else
                            {
                                System.IO.File.WriteAllBytes(doc_path, bytes);
                                tmpPath = doc_path;
                            }
                            pdfFilePath = tmpPath;
                            
                            FileAttachments model = new FileAttachments()
                            {
                                shortFileName = uniquestring,
                                fullFilePath = pdfFilePath,
                                fileBase64 = base64
                            };

                            // Adding to the shared list and setting the flag is what lets the
                            // refresh below rebuild attFileList.
                            AppData.RefrigerantLogFilesAttachments.Add(model);

                            ispickAttachmentsbuttontapped = true;
                        }
                    }
                    else
                    {
                        await DisplayAlert("Permissions Denied", "Unable to pick file.", "OK");
                        GetPermission("Storage");
                    }
                }
                else
                {
                    string uniquestring = "";
                    var storageStatus =
                        await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);

                    if (storageStatus != PermissionStatus.Granted)
                    {
                        var results =
                            await CrossPermissions.Current.RequestPermissionsAsync(new[] {Permission.Storage});
                        storageStatus = results[Permission.Storage];
                    }

                    if (storageStatus == PermissionStatus.Granted)
                    {
                        var file = await FilePicker.PickAsync();
                        if (file != null)
                        {
                            var fileName = file.FileName;
                            SelectedPdfFilePath = file.FullPath;
                            // On other platforms the original file name is kept with no stamp, so
                            // picking two files with the same name writes both to one path and the
                            // later bytes replace the earlier ones.
                            uniquestring = Path.GetFileName(SelectedPdfFilePath);

                            byte[] bytes = System.IO.File.ReadAllBytes(SelectedPdfFilePath);
                            var base64 = Convert.ToBase64String(bytes);

                            var _downloadDir = "";

                            // The parent folder and then the LogFiles folder are created if
                            // missing before the copy is written.
                            _downloadDir = "/storage/emulated/0/JalteLor_2_0/LogFiles";
                            
                            if (!Directory.Exists("/storage/emulated/0/JalteLor_2_0"))
                            {
                                Directory.CreateDirectory("/storage/emulated/0/JalteLor_2_0");
                            }

                            if (!Directory.Exists(_downloadDir))
                            {
                                Directory.CreateDirectory(_downloadDir);
                            }

                            var filename = Path.GetFileName(SelectedPdfFilePath);
                            string pdfFilePath = Path.Combine(_downloadDir, filename);

                            // An existing file of the same name is deleted and replaced with the
                            // picked bytes.
                            if (System.IO.File.Exists(pdfFilePath))
                            {
                                System.IO.File.Delete(pdfFilePath);
                                System.IO.File.WriteAllBytes(pdfFilePath, bytes);
                            }
                            else
                            {
                                System.IO.File.WriteAllBytes(pdfFilePath, bytes);
                            }
                            
                            FileAttachments model = new FileAttachments()
                            {
                                shortFileName = uniquestring,
                                fullFilePath = pdfFilePath,
                                fileBase64 = base64
                            };

                            AppData.RefrigerantLogFilesAttachments.Add(model);
                            ispickAttachmentsbuttontapped = true;
                        }
                    }
                    else
                    {
                        await DisplayAlert("Permissions Denied", "Unable to pick file.", "OK");
                        GetPermission("Storage");
                    }
                }

                // Runs after every path, including cancel or denial; with no flag set, only the
                // trailing prune of the image grid does anything.
                Device.BeginInvokeOnMainThread(refresh);
            }
            catch (Exception exception)
            {
            }
            finally
            {
                isbusy1=false;
            }
        }
        
        async void pickPictureButtonClicked(object sender, EventArgs e)
        {
            try
            {
                // The gallery runs through the platform's IMediaService, and the chosen images
                // come back later through the "ImagesSelected" message.
                await DependencyService.Get<IMediaService>().OpenGallery();

                // The flags are set after OpenGallery returns; isAddedimg must be false for the
                // ImagesSelected handler to take the batch.
                isbuttontapped = true;
                isGalleryButtonclicked = true;
                iscamerabuttontapped = false;
                isAddedimg = false;
            }
            catch (Exception exception)
            {
            }
        }

        private void TagNumPicker_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                var picker = sender as Picker;
                var index = picker.SelectedIndex;
                // Kept in a field because the save handler reads the tag from here rather than
                // from the picker.
                selectedTagNum = (string)picker.SelectedItem;
                validation();
            }
            catch (Exception exception)
            {
            }
        }

        private void ImageHandle_Tapped(object sender, EventArgs e)
        {
            try
            {
                if(isbusy==true)
                    return;
                isbusy=true;
                // The tapped image's source BindingContext is turned into a string and passed,
                // with "Refrigerant", to LogsImagesView.
                var obj = ((CachedImage) sender).Source?.BindingContext;
                // PushAsync is not awaited, so the finally block clears isbusy as soon as the
                // navigation has started.
                Navigation.PushAsync(new LogsImagesView(obj.ToString(), "Refrigerant"));

            }
            catch (Exception e1)
            {
            }
            finally
            {
                isbusy=false;
            }
        }

        /// <summary>
        /// Checks one named permission and asks for it when it is not granted; the result is not
        /// returned and is only stored in a local. The busy field drops any call made while another
        /// is still awaiting, so of two back-to-back calls the second may do nothing.
        /// </summary>
        async void GetPermission(string permissionName)
        {
            if (busy)
                return;

            busy = true;

            // A name outside the cases below leaves the status Unknown, and the request switch
            // then finds no match either, so nothing is asked.
            PermissionStatus status = PermissionStatus.Unknown;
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
                    status =
                        await CrossPermissions.Current.CheckPermissionStatusAsync<LocationAlwaysPermission>();
                    break;
                case "LocationWhenInUse":
                    status =
                        await CrossPermissions.Current.CheckPermissionStatusAsync<LocationWhenInUsePermission>();
                    break;
                case "MediaLibrary":
                    status =
                        await CrossPermissions.Current.CheckPermissionStatusAsync<MediaLibraryPermission>();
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
            }

            // The permission is requested only when the check did not return Granted; an already
            // granted permission ends here without a prompt.
            if (status != PermissionStatus.Granted)
            {
                switch (permissionName)
                {
                    case "Calendar":
                        status = await CrossPermissions.Current
                            .RequestPermissionAsync<CalendarPermission>()
                            .ConfigureAwait(true);
                        break;
                    case "Camera":
                        status = await CrossPermissions.Current
                            .RequestPermissionAsync<CameraPermission>()
                            .ConfigureAwait(true);
                        break;
                    case "Contacts":
                        status = await CrossPermissions.Current
                            .RequestPermissionAsync<ContactsPermission>()
                            .ConfigureAwait(true);
                        break;
                    case "Location":
                        status = await CrossPermissions.Current
                            .RequestPermissionAsync<LocationPermission>()
                            .ConfigureAwait(true);
                        break;
                    case "LocationAlways":
                        status = await CrossPermissions.Current
                            .RequestPermissionAsync<LocationAlwaysPermission>()
                            .ConfigureAwait(true);
                        break;
                    case "LocationWhenInUse":
                        status = await CrossPermissions.Current
                            .RequestPermissionAsync<LocationWhenInUsePermission>()
                            .ConfigureAwait(true);
                        break;
                    case "Microphone":
                        status = await CrossPermissions.Current
                            .RequestPermissionAsync<MicrophonePermission>()
                            .ConfigureAwait(true);
                        break;
                    case "Phone":
                        status = await CrossPermissions.Current
                            .RequestPermissionAsync<PhonePermission>()
                            .ConfigureAwait(true);
                        break;
                    case "Photos":
                        status = await CrossPermissions.Current
                            .RequestPermissionAsync<PhotosPermission>()
                            .ConfigureAwait(true);
                        break;
                    case "Sensors":
                        status = await CrossPermissions.Current
                            .RequestPermissionAsync<SensorsPermission>()
                            .ConfigureAwait(true);
                        break;
                    case "Sms":
                        status = await CrossPermissions.Current
                            .RequestPermissionAsync<SmsPermission>()
                            .ConfigureAwait(true);
                        break;
                    case "Storage":
                        status = await CrossPermissions.Current
                            .RequestPermissionAsync<StoragePermission>()
                            .ConfigureAwait(true);
                        break;
                    case "MediaLibrary":
                        status = await CrossPermissions.Current
                            .RequestPermissionAsync<MediaLibraryPermission>()
                            .ConfigureAwait(true);
                        break;
                }
            }

            // Reached only after the check and any request finish, which reopens GetPermission to
            // later calls.
            busy = false;
        }

        /// <summary>
        /// Re-entry flag for GetPermission, shared by every permission name.
        /// </summary>
        bool busy;

        /// <summary>
        /// Re-entry flag for attachment row taps.
        /// </summary>
        private bool isbusy2;

        private void attFileList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if(isbusy2 == true)
                    return;

                isbusy2 = true;
                // A null item returns early; the finally block still clears isbusy2.
                if (e.Item == null)
                    return;

                FileAttachments model = (FileAttachments)e.Item;
                // LogsAttFileListDisplayDetails is async void and is not awaited, so the guard
                // clears as soon as the loader has been requested.
                LogsAttFileListDisplayDetails(model);
                ((ListView)sender).SelectedItem = null; 
            }
            catch (Exception ex)
            {
            }
            finally
            {
                isbusy2 = false;
            }
        }

        public async void LogsAttFileListDisplayDetails(FileAttachments filesModels)
        {
            // The loader appears before any file work and is dismissed in the finally block on
            // every outcome, including an empty path.
            var loading =
                await MaterialDialog.Instance.LoadingDialogAsync(message: "Loading...",
                    configuration: AppData.loadingDialogConfiguration);


            var pdfFilePath = filesModels.fullFilePath;
            string docFilePath = "";
            string _downloadDir = "";
            try
            {
                if (!string.IsNullOrEmpty(pdfFilePath))
                {
                    bool isExportPng = false;
                    bool isExportPdf = false;
                    bool isExportCsv = false;
                    bool isExportRTF = false;
                    bool isExportDox = false;
                    bool isExportDocx = false;

                    // The extension loses its dot and is lowercased, then compared with the
                    // descriptions of the MimeTypes enum values. A jpg match opens the image
                    // viewer; rtf, docExt, pdf, docxExt or txt opens the document viewer; anything
                    // else gets an alert. Lowercasing means, for example, ".PDF" and ".pdf" are
                    // treated alike.
                    var extension = Path.GetExtension(pdfFilePath).Replace(".", string.Empty);
                    // Check if the file is an image, then show it in the image viewer.
                    if (string.Equals(extension.ToLower(),
                        AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.jpg)))
                    {
                        isExportPng = true;
                    }
                    else if (string.Equals(extension.ToLower(),
                        AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.rtf)))
                    {
                        isExportRTF = true;
                    }
                    else if (string.Equals(extension.ToLower(),
                        AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.docExt)))
                    {
                        isExportDox = true;
                    }
                    else if (string.Equals(extension.ToLower(),
                        AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.pdf)))
                    {
                        isExportPdf = true;
                    }
                    else if (string.Equals(extension.ToLower(),
                        AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.docxExt)))
                    {
                        isExportDocx = true;
                    }
                    else if (string.Equals(extension.ToLower(),
                        AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.txt)))
                    {
                        isExportCsv = true;
                    }

                    // The file is rebuilt from the stored Base64 rather than read from
                    // fullFilePath; an invalid Base64 string throws here and the catch ends the
                    // attempt.
                    byte[] bytes = Convert.FromBase64String(filesModels.fileBase64);
                    
                    if (Device.OS == TargetPlatform.iOS)
                    {
                        string tmpPath = "";
                        // On iOS the rebuilt file goes into MyDocuments under the stored file
                        // name, which is the same path AddAttachmentButtonClicked wrote, so that
                        // copy is rewritten with the same bytes.
                        string doc_path =
                            Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), Path.GetFileName(pdfFilePath));

                        if (System.IO.File.Exists(doc_path))
                        {
                            System.IO.File.Delete(doc_path);
                            System.IO.File.WriteAllBytes(doc_path, bytes);
                            tmpPath = doc_path;
                        }
                        else
                        {
                            System.IO.File.WriteAllBytes(doc_path, bytes);
                            tmpPath = doc_path;
                        }
                        docFilePath = tmpPath;
                    }
                    else
                    {

                        // On other platforms the bytes are written into the LogFiles folder under
                        // the stored file name, which again matches the path written when the file
                        // was picked.
                        _downloadDir = "/storage/emulated/0/JalteLor_2_0/LogFiles";
                        
                        if (!Directory.Exists("/storage/emulated/0/JalteLor_2_0"))
                        {
                            Directory.CreateDirectory("/storage/emulated/0/JalteLor_2_0");
                        }

                        if (!Directory.Exists(_downloadDir))
                        {
                            Directory.CreateDirectory(_downloadDir);
                        }
                        var fileN = Path.GetFileName(pdfFilePath);
                        string doc_path =
                            Path.Combine(_downloadDir, fileN);

                        if (System.IO.File.Exists(doc_path))
                        {
                            System.IO.File.Delete(doc_path);
                            System.IO.File.WriteAllBytes(doc_path, bytes);
                        }
                        else
                        {
                            System.IO.File.WriteAllBytes(doc_path, bytes);
                        }

                        docFilePath = doc_path;
                    }
                    
                    if (isExportPng)
                    {
                        // Both viewers get null, the raw bytes and the path of the rebuilt file.
                        await Navigation.PushAsync(new LogImageDetailsPage(null, bytes, docFilePath));
                    }
                    // Check if the file is a document, then show it in the document viewer.
                    else if (isExportPdf || isExportCsv || isExportRTF || isExportDox || isExportDocx)
                    {
                        await Navigation.PushAsync(new LogPdfDetailsPage(null, bytes, docFilePath));
                    }
                    else
                    {
                        await DisplayAlert("Alert", "The selected file cannot be displayed.", "OK");
                    }
                }
            }
            catch (Exception ex)
            {

            }
            finally
            {
                await loading.DismissAsync();
            }
        }

        private void btnClose_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Popping does not clear the attachment lists in AppData; the next page's
                // constructor resets them.
                Navigation.PopAsync();
            }
            catch (Exception exception)
            {
            }
        }

        private void btnSave_Clicked(object sender, EventArgs e)
        {
            try
            {
                RefrigerantModel refModel = new RefrigerantModel();
                // A new GUID names the log document, and CreateLubricationOilLogDocument uses it
                // as the document id.
                refModel.id = Guid.NewGuid().ToString();
                refModel.refrigerant = txtRefrigerant.Text;
                // These indexes are at least 0 here because validation keeps Save off until both
                // pickers have a selection, and they index the same AppData lists the pickers
                // show.
                refModel.eqpid = AppData.EquipmentList[EquipmentPicker.SelectedIndex];
                refModel.eqpTagNo = selectedTagNum;

                var selectAct = AppData.ActionList[ActionPicker.SelectedIndex];

                refModel.action = selectAct;
                refModel.quantity = txtQuantity.Text;
                // The 'Z' is a literal, so the picked date's own clock time is written as if it
                // were UTC, with no conversion; the same value is used for date, dateCreated and
                // dateUpdated.
                refModel.date = txtDate.Date.ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ",
                    CultureInfo.InvariantCulture);
                refModel.createdBy = userid;
                refModel.dateCreated = txtDate.Date.ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ",
                    CultureInfo.InvariantCulture);
                refModel.updatedBy = userid;
                refModel.dateUpdated = txtDate.Date.ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ",
                    CultureInfo.InvariantCulture);
                refModel.dateDeleted = null;
                refModel.deletedBy = "";
                refModel.userId = userid;
                refModel.companyId = company_Id;
                refModel.facilityId = facility_id;
                refModel.unitId = unit_id;
                // The log document's replication channel is the unit id, while the attachment
                // documents below use the user id as their channel.
                refModel.channels = unit_id;

                // Each image path is read from disk, Base64-encoded and saved as a separate
                // document under its own GUID; the log then records that GUID in a FilesModel
                // entry. A path that no longer exists throws, and the catch shows the save alert.
                if (AppData.RefrigerantLogImagesAttachments.Count != 0)
                {
                    foreach (var img in AppData.RefrigerantLogImagesAttachments)
                    {
                        string attachmentDocId = System.Guid.NewGuid().ToString();
                        var filename = Path.GetFileName(img);
                        byte[] bytes = File.ReadAllBytes(img);
                        string docType = "";
                        // Android images are labelled "image/jpg" whatever their extension; on iOS
                        // the extension without its dot is used, so ".jpeg" gives "image/jpeg".
                        // Other platforms leave the type empty.
                        if (Device.RuntimePlatform == "Android")
                        {
                            docType = "image/jpg";
                        }
                        else if (Device.RuntimePlatform == "iOS")
                        {
                            docType = "image/" +
                                      Path.GetExtension(img).Substring(1, Path.GetExtension(img).Length - 1);
                        }

                        var base64 = System.Convert.ToBase64String(bytes);
                        ////********************************save attachment**************************
                        using (var mutabledoc = new MutableDocument(attachmentDocId))
                        {
                            // The image data goes under the key "file", with documentType
                            // "LogAttachment" and the user id as the channel.
                            mutabledoc.SetString("file", base64);
                            mutabledoc.SetString("documentType", "LogAttachment");
                            mutabledoc.SetString("channels", userid);
                            CouchbaseReplicator.database.Save(mutabledoc);
                        }
                        ////*************************************************************************
                        if (refModel.files == null)
                        {
                            // The files list is created only when there is at least one
                            // attachment, so a log with none keeps files as null.
                            refModel.files = new List<FilesModel>();
                        }

                        FilesModel fileModel = new FilesModel()
                        {
                            attachmenttype = "mobile",
                            fileid = attachmentDocId,
                            filename = filename,
                            filetype = docType,
                            filetitle = filename
                        };
                        refModel.files.Add(fileModel);
                    }
                }

                // Attachments are read from their copied fullFilePath at save time, not from the
                // Base64 stored with the entry.
                if (AppData.RefrigerantLogFilesAttachments.Count != 0)
                {
                    foreach (var doc in AppData.RefrigerantLogFilesAttachments)
                    {
                        string attachmentDocId = System.Guid.NewGuid().ToString();
                        var filename = Path.GetFileName(doc.fullFilePath);
                        byte[] bytes = File.ReadAllBytes(doc.fullFilePath);
                        var ext = Path.GetExtension(doc.fullFilePath).Substring(1,
                            Path.GetExtension(doc.fullFilePath).Length - 1);
                        // The type starts as the application description plus the pdf description,
                        // and a recognised extension changes one or both parts. The comparison is
                        // case-sensitive, so an extension such as "PDF" keeps the defaults.
                        string docType = AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.pdf);
                        string docFileType =
                            AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.application);

                        if (string.Equals(ext, AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.rtf)))
                        {
                            docType = ext;
                        }
                        else if (string.Equals(ext,
                            AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.txt)))
                        {
                            docFileType = AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.text);
                            docType = AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.plain);
                        }
                        else if (string.Equals(ext,
                            AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.pdf)))
                        {
                            docType = ext;
                        }
                        else if (string.Equals(ext,
                            AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.doc)))
                        {
                            docType = AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.docExt);
                        }
                        else if (string.Equals(ext,
                            AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.docx)))
                        {
                            docType = AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.docxExt);
                        }

                        // The two parts are joined with nothing between them, so any separator has
                        // to come from the enum descriptions themselves.
                        string fileType = docFileType + docType;

                        var base64 = Convert.ToBase64String(bytes);

                        using (var mutabledoc = new MutableDocument(attachmentDocId))
                        {
                            // The file data goes under the key "File", with documentType
                            // "LogAttachment" and the user id as the channel.
                            mutabledoc.SetString("File", base64);
                            mutabledoc.SetString("documentType", "LogAttachment");
                            mutabledoc.SetString("channels", userid);
                            CouchbaseReplicator.database.Save(mutabledoc);
                        }

                        if (refModel.files == null)
                        {
                            refModel.files = new List<FilesModel>();
                        }

                        FilesModel fileModel = new FilesModel()
                        {
                            attachmenttype = "mobile",
                            fileid = attachmentDocId,
                            filename = filename,
                            filetype = fileType,
                            filetitle = filename
                        };
                        refModel.files.Add(fileModel);
                    }
                }

                // Every attachment document is saved before the log document, so an exception from
                // this point on leaves those attachment documents in the database.
                var logDoc = CreateLubricationOilLogDocument(refModel);

                CouchbaseReplicator.database.Save(logDoc);

                // PopAsync is not awaited; the page closes only after both saves return without
                // throwing.
                Navigation.PopAsync();
            }
            catch (Exception exception)
            {
                // Any exception, whether from reading an attachment or from saving, shows this
                // alert and keeps the page open with its inputs intact.
                DisplayAlert("Alert", "The record could not be saved.", "OK");
            }
        }

        /// <summary>
        /// Turns every public property of the model into a key of the same name holding its value.
        /// files is the one exception: it becomes a list of JTokens built with Newtonsoft's
        /// JToken.FromObject, one per FilesModel. A null files list becomes an empty list, and a
        /// null model returns null.
        /// </summary>
        public static MutableDocument CreateLubricationOilLogDocument(RefrigerantModel data)
        {
            if (data == null) return null;

            var documentProperties = new Dictionary<string, object>();

            foreach (var prop in data.GetType().GetProperties())
            {
                if(prop.Name == "files")
                {
                    List<FilesModel> FileList = data.files;

                    var FileArray = new System.Collections.Generic.List<JToken>();

                    foreach (var fileDetail in FileList ?? new List<FilesModel>())
                    {
                        var fileJson = JToken.FromObject(fileDetail);
                        FileArray.Add(fileJson);
                    }

                    documentProperties[prop.Name] = FileArray;
                }
                else
                {
                    // Other values are stored as they are, so a null property such as dateDeleted
                    // becomes a null entry in the document.
                    documentProperties[prop.Name] = prop.GetValue(data);
                }
            }
            // The document id is the model's id, so saving a model with an id already in the
            // database writes to that same document.
            return new MutableDocument(data.id.ToString(), documentProperties);
        }

        private void txtRefrigerant_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Revalidating on every keystroke keeps Save in step with typing, without waiting
                // for the Completed event.
                validation();
            }
            catch (Exception exception)
            {
            }
        }

        private void txtQuantity_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Same as the refrigerant box: each change to the quantity text turns Save on or
                // off.
                validation();
            }
            catch (Exception exception)
            {
            }
        }
    }
}
