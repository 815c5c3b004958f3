/*
 * Builds and saves one lubrication oil log entry in the local Couchbase Lite database, with photos
 * and file attachments. The constructor takes the signed-in user's company, facility and unit from
 * AppData. Each field or picker change runs validation, which enables Save only when every
 * required value is set. The camera, gallery and file handlers add paths to shared AppData
 * attachment lists and set a flag, then refresh redraws the image grid and file list from those
 * lists. On save, each attachment becomes its own LogAttachment document, and the log document
 * lists them by id under the overridable LogDocumentType.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using Couchbase.Lite;
using Couchbase.Lite.Query;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using Plugin.Media;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using XF.Material.Forms.UI.Dialogs;
using XLabs.Ioc;
using Xamarin.Forms;
using ZalmeDex.Views;
using Xamarin.Essentials;
using System.Globalization;
using FFImageLoading.Forms;
using PermissionStatus = Plugin.Permissions.Abstractions.PermissionStatus;

namespace ZalmeDex
{
    public partial class LubricationOilAddLogPage : ContentPage
    {
        /// <summary>
        /// Set true by the camera and gallery handlers. The ImagesSelected handler adds images only
        /// while this is true and isAddedimg is false. It starts true, so a gallery result that
        /// arrives before any button press is still accepted.
        /// </summary>
        public bool isbuttontapped = true;
        /// <summary>
        /// Set once images from an ImagesSelected message have been added. A repeated message is
        /// then ignored until the next camera or gallery press clears the flag.
        /// </summary>
        public bool isAddedimg;
        string SelectedFilePath = "";
        /// <summary>
        /// Full path of the most recently picked file; AddAttachmentButtonClicked reads the file's
        /// bytes from this path.
        /// </summary>
        string SelectedPdfFilePath = "";
        /// <summary>
        /// Stream handed to the iOS SaveImages call, either for a camera photo or for each gallery
        /// image in turn. It holds whichever stream was processed last.
        /// </summary>
        private Stream selectedFileStream;
        private Stream selectedPdfFileStream;
        /// <summary>
        /// These three flags tell refresh which source added attachments. refresh clears each one
        /// only after rebuilding the matching view from a non-empty shared list.
        /// </summary>
        public bool iscamerabuttontapped = false;
        public bool isGalleryButtonclicked = false;
        public bool ispickAttachmentsbuttontapped = false;
        /// <summary>
        /// Gallery-picked image paths shown by the ImagesSelected handler. The list is restarted
        /// when the shared image list is empty at the moment new images arrive.
        /// </summary>
        List<string> _images = new List<string>();
        /// <summary>
        /// Identity copied from the matching AppData.RegisterUser entry in the constructor. All
        /// three ids are written into the saved log, and userid is also the channel of each
        /// attachment document.
        /// </summary>
        string userid = "";
        string facility_id = "";
        string company_Id = "";
        string selectedTagNum = "";
        /// <summary>
        /// Unit the log is filed under. It stays empty until the constructor finds exactly one unit
        /// or the user picks one, and validation keeps Save disabled while it is empty.
        /// </summary>
        string unit_id = "";
        /// <summary>
        /// Parallel lists built in the same order: the process picker shows the names, and the
        /// picked index is looked up in the id list.
        /// </summary>
        List<string> unitIdList;
        List<string> unitIdNameList;
        /// <summary>
        /// Virtual, so a derived page can reuse this form under another title and saved document
        /// type. LogDocumentType is written over the documentType key just before the log is saved.
        /// </summary>
        protected virtual string LogTitle => "Lubrication Oil Logs";
        protected virtual string LogDocumentType => "LubricationOilLogs";
        /// <summary>
        /// Sets up the form for the signed-in user. The process picker is hidden by default and
        /// shown only when more than one unit applies. With one unit, unit_id is set directly; with
        /// none, it stays empty and Save can never be enabled.
        /// </summary>
        public LubricationOilAddLogPage()
        {
            InitializeComponent();
            try
            {
                Title = LogTitle;
                frmSelectProcess.IsVisible = false;
                stkSelectProcess.IsVisible = false;

                // btnSave later indexes these same lists with each picker's SelectedIndex. A
                // change to either list between picking and saving would therefore save a
                // different entry.
                EquipmentPicker.ItemsSource = AppData.EquipmentList;
                ActionPicker.ItemsSource = AppData.ActionList;
                AppData.Username_list = new List<string>();
                MainPage main = new MainPage();
                main.getUsersData();

                // Only the first entry whose UserName equals AppData.Username is used, because the
                // break below stops the scan. With no match, the ids stay empty, unitIdList stays
                // null and the picker stays hidden.
                for (int i = 0; i < AppData.RegisterUser.Count; i++)
                {
                    if (AppData.Username == AppData.RegisterUser[i].UserName)
                    {
                        // A model carrying only the company, facility and user ids is appended to
                        // the shared LubOilLogsList each time this page is constructed for a
                        // matching user.
                        AppData.LubOilLogsList.Add(new LubricationOilModel { companyId = AppData.RegisterUser[i].CompanyId, facilityId = AppData.RegisterUser[i].FacilityId, userId = AppData.RegisterUser[i].Id});
                        userid = AppData.RegisterUser[i].Id;
                        company_Id = AppData.RegisterUser[i].CompanyId;
                        facility_id = AppData.RegisterUser[i].FacilityId;
                        unitIdList = new List<string>();
                        unitIdNameList = new List<string>();

                        // A user whose role is "User" chooses only among the units assigned to
                        // that user. Any other role chooses among all entries in
                        // AppData.processdata.
                        if (AppData.RegisterUser[i].RoleName == "User")
                        {
                            if (AppData.RegisterUser[i].units != null && AppData.RegisterUser[i].units.Count > 0)
                            {
                                for (var j = 0; j < AppData.RegisterUser[i].units.Count; j++)
                                {
                                    unitIdList.Add(AppData.RegisterUser[i].units[j].id.ToString());
                                    unitIdNameList.Add(AppData.RegisterUser[i].units[j].name);
                                }
                                // With two or more units, ProcessPicker makes the choice and
                                // unit_id stays empty until a selection is made. With exactly one
                                // unit, that unit is taken without asking.
                                if (unitIdList != null && unitIdList.Count > 0 && unitIdList.Count > 1)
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
                            }
                        }
                        else
                        {
                            if (AppData.processdata != null && AppData.processdata.Count > 0)
                            {
                                for (var j = 0; j < AppData.processdata.Count; j++)
                                {
                                    unitIdList.Add(AppData.processdata[j].id.ToString());
                                    unitIdNameList.Add(AppData.processdata[j].name);
                                }
                                if (unitIdList != null && unitIdList.Count > 0 && unitIdList.Count > 1)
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

                // Save starts disabled, and validation is the only place that enables it.
                btnSave.IsEnabled = false;
                btnClose.IsEnabled = true;

                // GetPermission is async void, so these requests are not awaited. The constructor
                // finishes without waiting for the user's answer.
                GetPermission("Storage");
                GetPermission("Camera");

                // The attachment lists are shared through AppData. Replacing them with empty lists
                // here drops anything left over from an earlier log page.
                AppData.LubricationLogImagesAttachments = new List<string>();
                AppData.LubricationLogFilesAttachments = new List<FileAttachments>();

                // Both views stay hidden until refresh finds something to show.
                listItems.IsVisible = false;
                attFileList.IsVisible = false;

            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Warns when the type of oil is left empty on Return, then re-runs validation so the Save
        /// button matches the current field values.
        /// </summary>
        private void txtTypeOil_Completed(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(txtTypeOil.Text))
                {
                    DisplayAlert("Alert", "Type Oil value can not be empty.", "OK");
                }
                validation();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Same check as for the type of oil, applied to the quantity field.
        /// </summary>
        private void txtQuantity_Completed(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(txtQuantity.Text))
                {
                    DisplayAlert("Alert", "Quantity value can not be empty.", "OK");
                }
                validation();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Enables Save only when quantity, type of oil and unit_id are non-empty and the
        /// equipment, action and tag pickers each have a selection (SelectedIndex -1 means none).
        /// The date picker always holds a value and is not checked. Only presence is tested, so any
        /// text, numeric or not, is accepted as a quantity.
        /// </summary>
        void validation()
        {
            try
            {
                if (string.IsNullOrEmpty(txtQuantity.Text) || string.IsNullOrEmpty(txtTypeOil.Text) || string.IsNullOrEmpty(unit_id)
                    || EquipmentPicker.SelectedIndex == -1 || ActionPicker.SelectedIndex == -1 || TagNumPicker.SelectedIndex == -1)
                {
                    btnSave.IsEnabled = false;
                }
                else
                {
                    btnSave.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Maps the picked position back to a unit id; this works because ProcessPicker's
        /// ItemsSource is unitIdNameList, built in step with unitIdList. A SelectedIndex of -1
        /// makes the lookup throw, and the catch leaves unit_id unchanged.
        /// </summary>
        private void ProcessPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                int selectedIndex = (sender as Picker).SelectedIndex;
                unit_id = unitIdList[selectedIndex];
                validation();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Fills the tag picker with the tag numbers of every local document whose documentType
        /// equals the selected equipment name.
        /// </summary>
        void EquipmentPicker_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                int selectedIndex = (sender as Picker).SelectedIndex;
                var eqp = AppData.EquipmentList[selectedIndex];

                // SelectResult.All returns each document nested under the database name as its
                // key. That is why each result below is read through CouchbaseReplicator.dbName.
                IWhere where = QueryBuilder.Select(SelectResult.All()).From(DataSource.Database(CouchbaseReplicator.database)).Where(Expression.Property("documentType").EqualTo(Expression.String(eqp)));

                try
                {
                    List<string> tagList = new List<string>();

                    var bytes = where.Execute().AllResults();

                    // Documents with a missing or empty tagNo are skipped. Duplicates are kept, so
                    // a tag carried by two documents appears twice.
                    foreach (Result result in bytes)
                    {
                        String tagNo = result[CouchbaseReplicator.dbName].Dictionary.GetString("tagNo");
                        if (!String.IsNullOrEmpty(tagNo))
                        {
                            tagList.Add(tagNo);
                        }
                    }
                    // The tag list is assigned only after the whole result set has been read. If
                    // the query throws, the inner catch keeps the previous tag list and validation
                    // still runs below.
                    TagNumPicker.ItemsSource = tagList;
                }
                catch (Exception ex) { }

                validation();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// btnSave reads the chosen action later from the picker's index, so only validation needs
        /// re-running here.
        /// </summary>
        void ActionPicker_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                int selectedIndex = (sender as Picker).SelectedIndex;
                validation();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Takes one photo and appends its path to the shared image list. Both platforms require a
        /// camera that reports photo and video support, plus camera and storage permission. If
        /// either permission is not yet granted, both are requested together, and the photo is
        /// taken only if both end up granted.
        /// </summary>
        async void CameraButtonClicked(object sender, EventArgs e)
        {
            try
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    string name = "", imageName = "";
                    // The same timestamp is used in the saved file name built below.
                    AppData.UniqueDatetime = AppData.GetDateTime();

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
                        var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Camera, Permission.Storage });
                        cameraStatus = results[Permission.Camera];
                        storageStatus = results[Permission.Storage];
                    }

                    if (cameraStatus == PermissionStatus.Granted && storageStatus == PermissionStatus.Granted)
                    {
                        // SaveToAlbum also stores the photo in the device album. A cancelled
                        // capture returns null, and then nothing changes.
                        var file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions() { SaveToAlbum = true, Name = "test.jpg" });
                        if (file == null)
                            return;

                        // The stream is opened before the plugin's file is deleted, and SaveImages
                        // receives that stream, not the path.
                        Stream stream = file.GetStream();
                        selectedFileStream = stream;

                        string tmp = file.Path;
                        if (System.IO.File.Exists(tmp))
                            System.IO.File.Delete(tmp);

                        // These flags make the next refresh run its camera branch and let a later
                        // ImagesSelected message add images again.
                        iscamerabuttontapped = true;
                        isbuttontapped = true;
                        isAddedimg = false;

                        imageName = System.IO.Path.GetFileNameWithoutExtension(file.Path);
                        // For a plugin file named test.jpg and a timestamp S, the stored name is
                        // CamImage_testS.jpg.
                        name = "CamImage_"+imageName + AppData.UniqueDatetime + ".jpg";

                        // On iOS the image is saved again through the IImageIos service. The path
                        // that service returns, not the plugin's path, goes into the shared list.
                        string filepath = DependencyService.Get<Helpers.IImageIos>().SaveImages(selectedFileStream, name);

                        AppData.LubricationLogImagesAttachments.Add(filepath);
                        // refresh is queued on the main thread because it changes UI controls
                        // after the awaited camera call.
                        Device.BeginInvokeOnMainThread(refresh);
                    }
                    else
                    {
                        // On denial the user is told, and both permissions are asked for again
                        // through GetPermission.
                        await DisplayAlert("Permissions Denied", "Unable to take photos.", "OK");
                        GetPermission("Storage");
                        GetPermission("Camera");
                    }
                }
                else
                {
                    // On other platforms the plugin's own file path is stored as is, and no copy
                    // is made.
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
                        var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Camera, Permission.Storage });
                        cameraStatus = results[Permission.Camera];
                        storageStatus = results[Permission.Storage];
                    }

                    if (cameraStatus == PermissionStatus.Granted && storageStatus == PermissionStatus.Granted)
                    {
                        var file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions() { SaveToAlbum = true, Name = "test.jpg" });
                        if (file == null)
                            return;

                        iscamerabuttontapped = true;
                        isbuttontapped = true;
                        isAddedimg = false;

                        AppData.LubricationLogImagesAttachments.Add(file.Path);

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
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Shows or hides the offline banner, subscribes to connection changes, redraws the
        /// attachments and listens for image-list updates. OnDisappearing removes these
        /// subscriptions.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // test is the offline banner and is visible only while there is no connection.
            if (CrossConnectivity.Current.IsConnected)
            {
                test.IsVisible = false;
            }
            else
            {
                test.IsVisible = true;
            }
            // On a connection-change message the banner is updated. Once online, the replicator is
            // restarted from the stored login if its status is Stopped, Offline or Error; any
            // other status leaves it alone.
            MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", async (sender) =>
            {
                try
                {
                    var logindataaccess = new LoginInfoDataAccess();
                    if (CrossConnectivity.Current.IsConnected) //Checking for Network connection
                    {
                        // The loading dialog covers the restart and is dismissed after the inner
                        // try, even if the restart throws.
                        var loading = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", configuration: AppData.loadingDialogConfiguration);
                        try
                        {
                            test.IsVisible = false;
                            
                                if (AppData.ReplicationStatus == "Stopped")
                                {
                                    // AppData.sgurl is set from the stored login before the
                                    // replicator starts. Nothing happens when no login is stored.
                                    var logindata = logindataaccess.GetLoginInfo();
                                    if (logindata != null)
                                    {
                                        AppData.sgurl = logindata.sgurl;
                                        CouchbaseReplicator.startCBReplicator(logindata.username, logindata.password); //Start Couchbase Replicator
                                    }                                    
                                }
                                else if (AppData.ReplicationStatus == "Offline")
                                {
                                    var logindata = logindataaccess.GetLoginInfo();
                                    if (logindata != null)
                                    {
                                        AppData.sgurl = logindata.sgurl;
                                        CouchbaseReplicator.startCBReplicator(logindata.username, logindata.password); //Start Couchbase Replicator
                                    }
                                }
                                else if (AppData.ReplicationStatus == "Error")
                                {
                                    var logindata = logindataaccess.GetLoginInfo();
                                    if (logindata != null)
                                    {
                                        AppData.sgurl = logindata.sgurl;
                                        CouchbaseReplicator.startCBReplicator(logindata.username, logindata.password); //Start Couchbase Replicator
                                    }
                                }
                            
                        }
                        catch (Exception ex) { }
                        await loading.DismissAsync();
                    }
                    else
                    {
                        //If network connection not found
                        test.IsVisible = true;
                    }
                    logindataaccess = null;
                }
                catch (Exception ex)
                {
                }
            });
            // refresh runs on every appearance, so returning from an image or file viewer redraws
            // both views from the shared attachment data.
            refresh();
            // Any App message named LogImageListUpdate redraws the views.
            MessagingCenter.Subscribe<App>(this, "LogImageListUpdate", (sender) =>
            {
                refresh();
            });
        }

        /// <summary>
        /// Removes the subscriptions made by OnAppearing and refresh, so a hidden page no longer
        /// reacts to image picks or connection changes.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<App, List<string>>(this, "ImagesSelected");
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
            MessagingCenter.Unsubscribe<App>(this, "LogImageListUpdate");
        }

        /// <summary>
        /// Redraws both attachment views from the shared AppData lists. The camera, gallery and
        /// file flags each select a branch that rebuilds its view and clears its flag. Next the
        /// ImagesSelected subscription is made. Finally the image list is pruned to files that
        /// still exist on disk, and the grid is drawn from it.
        /// </summary>
        public void refresh()
        {
            try
            {
                //Display image in xamarin.forms
                if (iscamerabuttontapped)
                {
                    // On iOS each stored entry is passed by file name to IImageIos.GetImage, and
                    // the results, not the stored paths, become the grid items.
                    if (Device.OS == TargetPlatform.iOS)
                    {
                        List<string> filenamesList = new List<string>();

                        List<string> _imagesWithCamera = new List<string>();
                        string fileName = "";

                        if (AppData.LubricationLogImagesAttachments.Count != 0)
                        {
                            var LubricationLogImagesAttachments = AppData.LubricationLogImagesAttachments;
                            for (int i = 0; i < AppData.LubricationLogImagesAttachments.Count; i++)
                            {
                                fileName = System.IO.Path.GetFileName(LubricationLogImagesAttachments[i]);
                                var logImageattachments = DependencyService.Get<Helpers.IImageIos>().GetImage(fileName);

                                _imagesWithCamera.Add(logImageattachments);
                            }

                            foreach (var path in _imagesWithCamera)
                            {
                                filenamesList.Add(path);
                            }


                            if (filenamesList.Count > 0)
                            {
                                listItems.IsVisible = true;
                                listItems.FlowItemsSource = null;
                                listItems.FlowItemsSource = filenamesList;

                                // The grid height counts one slot more than the images, three per
                                // row, using integer division. With 4 images, calcCount is 5 and 5
                                // / 3 is 1, so the height is one row plus 50. With 1 image, 2 / 3
                                // is 0, so the one-row minimum is added instead. With 5 images,
                                // calcCount 6 gives two rows plus 50.
                                var calcCount = (filenamesList.Count + 1);
                                var columns = listItems.FlowColumnCount.Value;
                                var rowHeight = listItems.RowHeight;
                                double gridHeight = 0;
                                gridHeight = ((calcCount) / 3) * rowHeight;
                                gridHeight += calcCount / 3 == 0 ? rowHeight : 0;
                                listItems.HeightRequest = (gridHeight + 50);
                            }
                            else
                            {
                                listItems.HeightRequest = 0;
                                listItems.FlowItemsSource = null;
                                listItems.IsVisible = false;
                            }
                            // The flag is cleared only when the shared list was non-empty; with an
                            // empty list it stays set for the next refresh.
                            iscamerabuttontapped = false;
                        }
                    }
                    else
                    {
                        // Other platforms show the stored paths directly.
                        List<string> filenamesList = new List<string>();

                        if (AppData.LubricationLogImagesAttachments.Count != 0)
                        {
                            List<string> _imagesWithCamera = AppData.LubricationLogImagesAttachments;

                            for (int i = 0; i < AppData.LubricationLogImagesAttachments.Count; i++)
                            {
                                filenamesList.Add(_imagesWithCamera[i]);
                            }

                            if (filenamesList.Count > 0)
                            {
                                listItems.IsVisible = true;
                                listItems.FlowItemsSource = null;
                                listItems.FlowItemsSource = filenamesList;

                                var calcCount = (filenamesList.Count + 1);
                                var columns = listItems.FlowColumnCount.Value;
                                var rowHeight = listItems.RowHeight;
                                double gridHeight = 0;
                                gridHeight = ((calcCount) / 3) * rowHeight;
                                gridHeight += calcCount / 3 == 0 ? rowHeight : 0;
                                listItems.HeightRequest = (gridHeight + 50);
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

                //Display image in xamarin.forms
                if (isGalleryButtonclicked)
                {
                    // Same steps as the camera branch, driven by the gallery flag.
                    if (Device.OS == TargetPlatform.iOS)
                    {
                        List<string> filenamesList = new List<string>();

                        List<string> _imagesWithCamera = new List<string>();
                        string fileName = "";
                        if (AppData.LubricationLogImagesAttachments.Count != 0)
                        {
                            var LubricationLogImagesAttachments = AppData.LubricationLogImagesAttachments;
                            for (int i = 0; i < AppData.LubricationLogImagesAttachments.Count; i++)
                            {
                                fileName = System.IO.Path.GetFileName(LubricationLogImagesAttachments[i]);
                                var logImageattachments = DependencyService.Get<Helpers.IImageIos>().GetImage(fileName);

                                _imagesWithCamera.Add(logImageattachments);
                            }

                            foreach (var path in _imagesWithCamera)
                            {
                                filenamesList.Add(path);
                            }

                            if (filenamesList.Count > 0)
                            {
                                listItems.IsVisible = true;
                                listItems.FlowItemsSource = null;
                                listItems.FlowItemsSource = filenamesList;

                                var calcCount = (filenamesList.Count + 1);
                                var columns = listItems.FlowColumnCount.Value;
                                var rowHeight = listItems.RowHeight;
                                double gridHeight = 0;
                                gridHeight = ((calcCount) / 3) * rowHeight;
                                gridHeight += calcCount / 3 == 0 ? rowHeight : 0;
                                listItems.HeightRequest = (gridHeight + 50);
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
                        List<string> filenamesList = new List<string>();

                        if (AppData.LubricationLogImagesAttachments.Count != 0)
                        {
                            List<string> _imagesWithCamera = AppData.LubricationLogImagesAttachments;

                            for (int i = 0; i < AppData.LubricationLogImagesAttachments.Count; i++)
                            {
                                filenamesList.Add(_imagesWithCamera[i]);
                            }

                            if (filenamesList.Count > 0)
                            {
                                listItems.IsVisible = true;
                                listItems.FlowItemsSource = null;
                                listItems.FlowItemsSource = filenamesList;

                                var calcCount = (filenamesList.Count + 1);
                                var columns = listItems.FlowColumnCount.Value;
                                var rowHeight = listItems.RowHeight;
                                double gridHeight = 0;
                                gridHeight = ((calcCount) / 3) * rowHeight;
                                gridHeight += calcCount / 3 == 0 ? rowHeight : 0;
                                listItems.HeightRequest = (gridHeight + 50);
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

                //Display files in xamarin.forms
                if (ispickAttachmentsbuttontapped)
                {
                    // Each file attachment is copied into a new FileAttachments object, so the
                    // list view binds to copies and the shared list itself is not modified here.
                    if (Device.OS == TargetPlatform.iOS)
                    {
                        var dataPdfFileList = new List<FileAttachments>();
                        var LogFilesAttachments_withfileslist = new List<FileAttachments>();

                        if (AppData.LubricationLogFilesAttachments.Count != 0)
                        {
                            var LogFilesattachments_withfileslistvalue = AppData.LubricationLogFilesAttachments;
                            for (int i = 0; i < AppData.LubricationLogFilesAttachments.Count; i++)
                            {
                                var logpdfSelectedAttachmentsNames = new FileAttachments
                                {
                                    shortFileName = LogFilesattachments_withfileslistvalue[i].shortFileName,
                                    fullFilePath = LogFilesattachments_withfileslistvalue[i].fullFilePath,
                                    fileBase64 = LogFilesattachments_withfileslistvalue[i].fileBase64,
                                };
                                LogFilesAttachments_withfileslist.Add(logpdfSelectedAttachmentsNames);
                            }

                            foreach (var path in LogFilesAttachments_withfileslist)
                            {
                                dataPdfFileList.Add(path);
                            }

                            if (dataPdfFileList.Count > 0)
                            {
                                attFileList.IsVisible = true;
                                attFileList.ItemsSource = null;
                                attFileList.ItemsSource = dataPdfFileList;
                                // The height is 80 per file plus one extra cell, so 2 files give 3
                                // × 80 = 240.
                                var count = dataPdfFileList.Count + 1;
                                var cellHeight = 80;
                                double attFileListHeight = 0;
                                attFileListHeight = (count) * cellHeight;
                                attFileList.HeightRequest = attFileListHeight;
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
                        // Other platforms follow the same copy-and-show steps without the
                        // intermediate list.
                        var dataPdfFileList = new List<FileAttachments>();

                        if (AppData.LubricationLogFilesAttachments.Count != 0)
                        {
                            var LogFilesAttachments_withfileslist = AppData.LubricationLogFilesAttachments;
                            for (int j = 0; j < AppData.LubricationLogFilesAttachments.Count; j++)
                            {
                                var logpdfSelectedAttachmentsNames = new FileAttachments
                                {
                                    shortFileName = LogFilesAttachments_withfileslist[j].shortFileName,
                                    fullFilePath = LogFilesAttachments_withfileslist[j].fullFilePath,
                                    fileBase64 = LogFilesAttachments_withfileslist[j].fileBase64,
                                };
                                dataPdfFileList.Add(logpdfSelectedAttachmentsNames);
                            }

                            if (dataPdfFileList.Count > 0)
                            {
                                attFileList.IsVisible = true;
                                attFileList.ItemsSource = null;
                                attFileList.ItemsSource = dataPdfFileList;
                                var count = dataPdfFileList.Count + 1;
                                var cellHeight = 80;
                                double attFileListHeight = 0;
                                attFileListHeight = (count) * cellHeight;
                                attFileList.HeightRequest = attFileListHeight;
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

                // Handles image paths delivered by an ImagesSelected message. Images are accepted
                // only while isbuttontapped is true and isAddedimg is false. After the first add
                // isAddedimg becomes true, so a further message is ignored until the camera or
                // gallery button is pressed again.
                MessagingCenter.Subscribe<App, List<string>>(this, "ImagesSelected", (sender, images) =>
                {

                    if (isbuttontapped && !isAddedimg)
                    {
                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            List<string> savedImages = new List<string>();
                            string name = "", imageName = "";
                            // On iOS each picked image is copied through IImageIos.SaveImages. For
                            // source photo.jpg and timestamp S the name is LibImage_photoS.jpg,
                            // and the returned paths, not the incoming ones, are stored.
                            foreach (string imageSources in images)
                            {
                                AppData.UniqueDatetime = AppData.GetDateTime();
                                FileStream filestreamval = new FileStream(imageSources, FileMode.Open, FileAccess.Read);
                                imageName = System.IO.Path.GetFileNameWithoutExtension(imageSources);
                                name = "LibImage_" + imageName + AppData.UniqueDatetime + ".jpg";
                                selectedFileStream = filestreamval;

                                string filepath = DependencyService.Get<Helpers.IImageIos>().SaveImages(selectedFileStream, name);

                                savedImages.Add(filepath);
                            }


                            if (isbuttontapped && !isAddedimg)
                            {
                                // When the shared list is empty, _images is restarted so the grid
                                // shows only the new picks. Otherwise the new picks are added to
                                // both the shared list and the existing _images.
                                if (AppData.LubricationLogImagesAttachments.Count == 0)
                                {
                                    if (AppData.LubricationLogImagesAttachments.Count == 0)
                                    {
                                        _images = new List<string>();
                                        for (int i = 0; i < savedImages.Count; i++)
                                        {
                                            AppData.LubricationLogImagesAttachments.Add(savedImages[i]);
                                            isAddedimg = true;
                                        }
                                    }
                                    else if (AppData.LubricationLogImagesAttachments.Count != 0)
                                    {
                                        for (int i = 0; i < AppData.LubricationLogImagesAttachments.Count; i++)
                                        {
                                            _images.Add(AppData.LubricationLogImagesAttachments[i]);
                                        }
                                    }
                                }
                                else
                                {
                                    for (int i = 0; i < savedImages.Count; i++)
                                    {
                                        AppData.LubricationLogImagesAttachments.Add(savedImages[i]);
                                        isAddedimg = true;
                                    }
                                }

                                for (int i = 0; i < savedImages.Count; i++)
                                {
                                    _images.Add(savedImages[i]);
                                    isAddedimg = true;
                                }
                            }

                            // With nothing in _images the grid is hidden, and the queued refresh
                            // below does not run.
                            if (_images.Count == 0)
                            {
                                listItems.HeightRequest = 0;
                                listItems.FlowItemsSource = null;
                                listItems.IsVisible = false;
                                return;
                            }
                            listItems.IsVisible = true;
                            listItems.FlowItemsSource = null;
                            listItems.FlowItemsSource = _images;

                            var calcCount = (_images.Count + 1);
                            var columns = listItems.FlowColumnCount.Value;
                            var rowHeight = listItems.RowHeight;
                            double gridHeight = 0;
                            gridHeight = ((calcCount) / 3) * rowHeight;
                            gridHeight += calcCount / 3 == 0 ? rowHeight : 0;
                            listItems.HeightRequest = (gridHeight + 50);

                            // refresh is queued afterward. Its final step re-reads the grid items,
                            // keeps those that exist as files and writes them back to the shared
                            // list.
                            Device.BeginInvokeOnMainThread(refresh);
                        }
                        else
                        {
                            // Other platforms store the incoming paths directly, with the same
                            // list handling as on iOS.
                            if (isbuttontapped && !isAddedimg)
                            {
                                if (AppData.LubricationLogImagesAttachments.Count == 0)
                                {
                                    if (AppData.LubricationLogImagesAttachments.Count == 0)
                                    {
                                        _images = new List<string>();
                                        for (int i = 0; i < images.Count; i++)
                                        {
                                            AppData.LubricationLogImagesAttachments.Add(images[i]);
                                            isAddedimg = true;
                                        }
                                    }
                                    else if (AppData.LubricationLogImagesAttachments.Count != 0)
                                    {
                                        for (int i = 0; i < AppData.LubricationLogImagesAttachments.Count; i++)
                                        {
                                            _images.Add(AppData.LubricationLogImagesAttachments[i]);
                                        }
                                    }
                                }
                                else
                                {
                                    for (int i = 0; i < images.Count; i++)
                                    {
                                        AppData.LubricationLogImagesAttachments.Add(images[i]);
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
                                return;
                            }
                            
                            listItems.IsVisible = true;
                            listItems.FlowItemsSource = null;
                            listItems.FlowItemsSource = _images;

                            var calcCount = (_images.Count + 1);
                            var columns = listItems.FlowColumnCount.Value;
                            var rowHeight = listItems.RowHeight;
                            double gridHeight = 0;
                            gridHeight = ((calcCount) / 3) * rowHeight;
                            gridHeight += calcCount / 3 == 0 ? rowHeight : 0;
                            listItems.HeightRequest = (gridHeight + 50);

                            Device.BeginInvokeOnMainThread(refresh);
                        }
                    }

                });

                // Both branches below prune and redraw in the same way, whatever the value of
                // isbuttontapped.
                if (!isbuttontapped)
                {
                    // The items currently shown are filtered to those that exist on disk and then
                    // replace the shared image list. A file deleted since the last draw therefore
                    // drops out of the list that btnSave reads. On iOS, after the camera or
                    // gallery branch, those items are the GetImage results, so the shared list
                    // then holds those paths.
                    if (listItems.FlowItemsSource != null)
                    {
                        var deletedimages = new List<string>();
                        foreach (string attachments in listItems.FlowItemsSource)
                        {
                            if (System.IO.File.Exists(attachments))
                            {
                                deletedimages.Add(attachments);
                            }
                        }
                        AppData.LubricationLogImagesAttachments = deletedimages;
                    }
                    // An empty result hides the grid and sets its height to 0.
                    if (AppData.LubricationLogImagesAttachments.Count > 0)
                    {
                        listItems.IsVisible = true;
                        listItems.FlowItemsSource = null;
                        listItems.FlowItemsSource = AppData.LubricationLogImagesAttachments;
                        var calcCount = (AppData.LubricationLogImagesAttachments.Count + 1);
                        var columns = listItems.FlowColumnCount.Value;
                        var rowHeight = listItems.RowHeight;
                        double gridHeight = 0;
                        gridHeight = ((calcCount) / 3) * rowHeight;
                        gridHeight += calcCount / 3 == 0 ? rowHeight : 0;
                        listItems.HeightRequest = (gridHeight + 50);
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
                    if (listItems.FlowItemsSource != null)
                    {
                        var deletedimages = new List<string>();
                        foreach (string attachments in listItems.FlowItemsSource)
                        {
                            if (System.IO.File.Exists(attachments))
                            {
                                deletedimages.Add(attachments);
                            }
                        }
                        AppData.LubricationLogImagesAttachments = deletedimages;
                    }
                    if (AppData.LubricationLogImagesAttachments.Count > 0)
                    {
                        listItems.IsVisible = true;
                        listItems.FlowItemsSource = null;
                        listItems.FlowItemsSource = AppData.LubricationLogImagesAttachments;
                        var calcCount = (AppData.LubricationLogImagesAttachments.Count + 1);
                        var columns = listItems.FlowColumnCount.Value;
                        var rowHeight = listItems.RowHeight;
                        double gridHeight = 0;
                        gridHeight = ((calcCount) / 3) * rowHeight;
                        gridHeight += calcCount / 3 == 0 ? rowHeight : 0;
                        listItems.HeightRequest = (gridHeight + 50);
                    }
                    else
                    {
                        listItems.HeightRequest = 0;
                        listItems.FlowItemsSource = null;
                        listItems.IsVisible = false;
                    }
                }

            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Guard so that a second tap while the picker is open is ignored. It is cleared in finally
        /// whether the pick succeeds, is cancelled or throws.
        /// </summary>
        bool isbusy1;
        /// <summary>
        /// Lets the user pick any file and copies it into app storage. The file's bytes are kept as
        /// base64, and a FileAttachments entry is appended to the shared file list. refresh is then
        /// queued whatever the outcome.
        /// </summary>
        async void AddAttachmentButtonClicked(object sender, EventArgs e)
        {
            try
            {
                if (isbusy1)
                    return;
                
                isbusy1 = true;

                if (Device.OS == TargetPlatform.iOS) //If OS is iOS then this code works
                {
                    string shortfilenameval = "";
                    string filenameval = "";
                    string fullfilepathval = "";
                    // The timestamp becomes part of the stored name. Picking report.pdf with
                    // timestamp S stores File_Sreport.pdf in the Documents folder, and that
                    // prefixed name becomes shortFileName.
                    AppData.UniqueDatetime = AppData.GetDateTime();

                    var storageStatusdocs = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage); 

                    // Storage permission is requested only when it is not already granted. A
                    // refusal shows an alert and asks again through GetPermission.
                    if (storageStatusdocs != PermissionStatus.Granted)
                        storageStatusdocs = (await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Storage }))[Permission.Storage];
                    
                    if (storageStatusdocs == PermissionStatus.Granted)
                    {
                        // PickAsync returns null when the user cancels, and then nothing is added.
                        var pdffile = await FilePicker.PickAsync();
                        if (pdffile != null)
                        {
                            var filePath = pdffile.FileName;
                            SelectedPdfFilePath = pdffile.FullPath;

                            FileStream filestreamval = new FileStream(SelectedPdfFilePath, FileMode.Open, FileAccess.Read);

                            selectedPdfFileStream = filestreamval;

                            var imageName = System.IO.Path.GetFileName(SelectedPdfFilePath);

                            filenameval = "File_" + AppData.UniqueDatetime + imageName;
                            string AppDataFilePath = "";
                            byte[] bytes = System.IO.File.ReadAllBytes(SelectedPdfFilePath);
                            string base64val = Convert.ToBase64String(bytes);

                            // An existing file of the same name is deleted and rewritten, so the
                            // copy always holds the newly picked bytes.
                            string documentsPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), filenameval);
                            if (System.IO.File.Exists(documentsPath))
                            {
                                System.IO.File.Delete(documentsPath);
                                System.IO.File.WriteAllBytes(documentsPath, bytes);
                                AppDataFilePath = documentsPath;
                            }
                            else
                            {
                                System.IO.File.WriteAllBytes(documentsPath, bytes);
                                AppDataFilePath = documentsPath;
                            }
                            fullfilepathval = AppDataFilePath;

                            FileAttachments fileattachmentval = new FileAttachments
                            {
                                shortFileName = filenameval,
                                fullFilePath = fullfilepathval,
                                fileBase64 = base64val,
                            };
                            AppData.LubricationLogFilesAttachments.Add(fileattachmentval);

                            ispickAttachmentsbuttontapped = true;
                        }
                    }
                    else
                    {
                        await DisplayAlert("Permissions Denied", "Unable to pick file.", "OK");
                        GetPermission("Storage");
                    }
                }
                else //Otherwise the Android code works
                {
                    // On other platforms the file keeps its original name in a fixed folder on
                    // external storage. A second file with the same name replaces the first on
                    // disk, while both entries stay in the shared list and point at the same path.
                    string shortfilenameval = "";
                    string filenameval = "";
                    string fullfilepathval = "";

                    var storageStatusdocsios = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);

                    if (storageStatusdocsios != PermissionStatus.Granted)
                        storageStatusdocsios = (await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Storage }))[Permission.Storage];

                    if (storageStatusdocsios == PermissionStatus.Granted)
                    {
                        var filei = await FilePicker.PickAsync();
                        if (filei != null)
                        {
                            var filePathi = filei.FileName;
                            SelectedPdfFilePath = filei.FullPath;
                            // Here shortFileName is the original file name, whereas iOS keeps the
                            // File_-prefixed name.
                            var imageNamei = System.IO.Path.GetFileName(SelectedPdfFilePath);

                            //Getting file name
                            shortfilenameval = imageNamei;

                            //Getting file base64
                            byte[] bytes = System.IO.File.ReadAllBytes(SelectedPdfFilePath);
                            string base64val = Convert.ToBase64String(bytes);

                            //Getting file path
                            string iospdfpathval = "/storage/emulated/0/JalteLor_2_0/LogFiles";

                            // Both folders are created if missing before the copy is written.
                            if (!System.IO.Directory.Exists("/storage/emulated/0/JalteLor_2_0"))
                            {
                                System.IO.Directory.CreateDirectory("/storage/emulated/0/JalteLor_2_0");
                            }
                            if (!System.IO.Directory.Exists(iospdfpathval))
                            {
                                System.IO.Directory.CreateDirectory(iospdfpathval);
                            }

                            var imageNamei2 = System.IO.Path.GetFileName(SelectedPdfFilePath);

                            var filePathi2 = System.IO.Path.Combine(iospdfpathval, imageNamei2);

                            if (System.IO.File.Exists(filePathi2))
                            {
                                System.IO.File.Delete(filePathi2);
                                System.IO.File.WriteAllBytes(filePathi2, bytes);
                            }
                            else
                            {
                                System.IO.File.WriteAllBytes(filePathi2, bytes);
                            }

                            fullfilepathval = filePathi2;

                            FileAttachments fileattachmentvalios = new FileAttachments
                            {
                                shortFileName = shortfilenameval,
                                fullFilePath = fullfilepathval,
                                fileBase64 = base64val,
                            };
                            AppData.LubricationLogFilesAttachments.Add(fileattachmentvalios);

                            ispickAttachmentsbuttontapped = true;
                        }
                    }
                    else
                    {
                        await DisplayAlert("Permissions Denied", "Unable to pick file.", "OK");
                        GetPermission("Storage");
                    }

                 }

                // Queued even when nothing was picked. In that case the file flag is unset, so
                // refresh leaves the file list as it was.
                Device.BeginInvokeOnMainThread(refresh);
            }
            catch (Exception ex)
            {
            }
            finally
            {
                isbusy1 = false;
            }
        }

        /// <summary>
        /// After IMediaService.OpenGallery returns, the flags are set. They let an ImagesSelected
        /// message be accepted and make the next refresh run its gallery branch.
        /// </summary>
        async void pickPictureButtonClicked(object sender, EventArgs e)
        {
            try
            {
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

        /// <summary>
        /// Guard against overlapping taps on the file list. It is reset in finally, including when
        /// the tapped item is null.
        /// </summary>
        bool isbusy2 = false;

        /// <summary>
        /// Opens the tapped attachment, then clears the selection so the same row can be tapped
        /// again.
        /// </summary>
        void attFileList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (isbusy2)
                    return;

                isbusy2 = true;

                if (e.Item == null)
                    return;

                var item = (FileAttachments)e.Item;

                LogsAttFileListDisplayDetails(item);

                ((ListView)sender).SelectedItem = null; //empties selected item
            }
            catch (Exception ex)
            {

            }
            finally
            {
                isbusy2 = false;
            }
        }

        /// <summary>
        /// Writes the attachment's stored base64 bytes back to a platform file, then opens an image
        /// or document viewer chosen by extension. A loading dialog is shown first and always
        /// dismissed in finally, including after a navigation push. An empty fullFilePath does
        /// nothing beyond showing the dialog.
        /// </summary>
        public async void LogsAttFileListDisplayDetails(FileAttachments filesModels)
        {
            var loading = await MaterialDialog.Instance.LoadingDialogAsync(message: "Loading...", configuration: AppData.loadingDialogConfiguration);
            string file = filesModels.fullFilePath;
            string iospdfpath = "";
            try
            {
                if (!String.IsNullOrEmpty(file))
                {
                    bool isImage = false;
                    bool isPdf = false;
                    bool isRtf = false;
                    bool isText = false;
                    bool isDoc = false;
                    bool isDocX = false;

                    // The extension is compared without its dot and in lower case, so a path
                    // ending in Report.PDF yields pdf. Only the jpg value counts as an image here.
                    // The other values map to the document flags, and an extension that matches
                    // none of them gets the alert below.
                    string extension = Path.GetExtension(file).Replace(".", string.Empty);

                    if (string.Equals(extension.ToLower(),
                            AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.jpg)))
                    {
                        isImage = true;
                    }
                    else if (string.Equals(extension.ToLower(),
                                 AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.rtf)))
                    {
                        isRtf = true;
                    }
                    else if (string.Equals(extension.ToLower(),
                                AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.docExt)))
                    {
                        isDoc = true;
                    }
                    else if (string.Equals(extension.ToLower(),
                            AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.pdf)))
                    {
                        isPdf = true;
                    }
                    else if (string.Equals(extension.ToLower(),
                            AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.docxExt)))
                    {
                        isDocX = true;
                    }
                    else if (string.Equals(extension.ToLower(),
                            AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.txt)))
                    {
                        isText = true;
                    }


                    // The bytes come from the base64 captured at pick time, so the viewer shows
                    // the file as it was picked even if the copy on disk has changed since.
                    byte[] bytesconvert = Convert.FromBase64String(filesModels.fileBase64);

                    //Saving files in platforms specific path
                    if (Device.OS == TargetPlatform.iOS)
                    {
                        // On iOS the copy goes to the Documents folder under the stored file's
                        // name, replacing any file of that name.
                        string iosDocfilePath = "";
                        string documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
                        var shortName = System.IO.Path.GetFileName(file);
                        string filePath = System.IO.Path.Combine(documentsPath, shortName);

                        if (System.IO.File.Exists(filePath))
                        {
                            System.IO.File.Delete(filePath);
                            System.IO.File.WriteAllBytes(filePath, bytesconvert);

                            iosDocfilePath = filePath;
                        }
                        else
                        {
                            System.IO.File.WriteAllBytes(filePath, bytesconvert);

                            iosDocfilePath = filePath;
                        }

                        iospdfpath = iosDocfilePath;
                    }
                    else
                    {
                        // On other platforms the copy goes to the same external LogFiles folder
                        // used when picking.
                        iospdfpath = "/storage/emulated/0/JalteLor_2_0/LogFiles";

                        if (!System.IO.Directory.Exists("/storage/emulated/0/JalteLor_2_0"))
                        {
                            System.IO.Directory.CreateDirectory("/storage/emulated/0/JalteLor_2_0");
                        }
                        if (!System.IO.Directory.Exists(iospdfpath))
                        {
                            System.IO.Directory.CreateDirectory(iospdfpath);
                        }

                        var shortName = System.IO.Path.GetFileName(file);

                        var filePath = System.IO.Path.Combine(iospdfpath, shortName);

                        if (System.IO.File.Exists(filePath))
                        {
                            System.IO.File.Delete(filePath);
                            System.IO.File.WriteAllBytes(filePath, bytesconvert);
                        }
                        else { System.IO.File.WriteAllBytes(filePath, bytesconvert); }
                            
                        iospdfpath = filePath;
                    }


                    if (isImage)
                    {
                        // Both viewers receive the decoded bytes and the path of the rewritten
                        // copy.
                        await Navigation.PushAsync(new LogImageDetailsPage(null, bytesconvert, iospdfpath));
                        return;
                    }

                    if (isPdf || isText || isRtf || isDoc || isDocX)
                    {
                        await Navigation.PushAsync(new LogPdfDetailsPage(null, bytesconvert, iospdfpath));
                        return;
                    }



                    // Reached only for extensions that matched none of the checks; the copy on
                    // disk has still been written.
                    await DisplayAlert("Alert", "The selected file cannot be displayed.", "OK");
                }
            }
            catch (Exception ex)
            {

            }
            finally {
                await loading.DismissAsync();
            }
        
        }

        /// <summary>
        /// Stores the chosen tag as text. validation checks the picker's index, not this string, so
        /// a null SelectedItem is caught there through SelectedIndex -1.
        /// </summary>
        void TagNumPicker_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            Picker picker = sender as Picker;
            selectedTagNum = (string)picker.SelectedItem;
            validation();
        }

        /// <summary>
        /// Guard for image taps. Because PushAsync is not awaited, the flag is cleared as soon as
        /// the push has started.
        /// </summary>
        bool isbusy;
        void ImageHandle_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (isbusy)
                    return;

                isbusy = true;
                // The grid item is read from the image source's binding context and passed as text
                // to LogsImagesView, together with the tag Lubrication.
                var imagesourceobj = ((CachedImage)sender).Source.BindingContext;

                Navigation.PushAsync(new LogsImagesView(imagesourceobj.ToString(), "Lubrication"));
            }
            catch (Exception ex)
            {

            }
            finally
            {
                isbusy = false;
            }
        }

        /// <summary>
        /// Leaves without saving. The shared attachment lists are not cleared here; they are reset
        /// when this page is next constructed.
        /// </summary>
        void btnClose_Clicked(object sender, System.EventArgs e)
        {
            Navigation.PopAsync();
        }

        /// <summary>
        /// Builds the log model from the form, saves one LogAttachment document per image and per
        /// file, then saves the log itself and closes the page. Attachment documents are written
        /// first. If any step throws, those already saved stay in the database, the log is not
        /// saved and an alert is shown.
        /// </summary>
        void btnSave_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                LubricationOilModel lubricationOilModel = new LubricationOilModel();
                lubricationOilModel.id = Guid.NewGuid().ToString();
                lubricationOilModel.typeoil = txtTypeOil.Text;
                // The picker indexes are used directly against the AppData lists. validation
                // ensures neither is -1 while Save is enabled.
                lubricationOilModel.eqpid = AppData.EquipmentList[EquipmentPicker.SelectedIndex];
                lubricationOilModel.eqpTagNo = selectedTagNum;
                var action = AppData.ActionList[ActionPicker.SelectedIndex];
                lubricationOilModel.action = action;
                lubricationOilModel.quantity = txtQuantity.Text;
                // DatePicker.Date carries no time of day, and Z is a quoted literal, so the stored
                // text has the form yyyy-MM-ddT00:00:00.000Z for the picked day with no time-zone
                // conversion. The same value is used for the created and updated dates.
                lubricationOilModel.date = txtDate.Date.ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ", CultureInfo.InvariantCulture);
                lubricationOilModel.createdBy = userid;
                lubricationOilModel.dateCreated = txtDate.Date.ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ", CultureInfo.InvariantCulture);
                lubricationOilModel.updatedBy = userid;
                lubricationOilModel.dateUpdated = txtDate.Date.ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ", CultureInfo.InvariantCulture);
                lubricationOilModel.dateDeleted = null;
                lubricationOilModel.deletedBy = "";
                lubricationOilModel.userId = userid;
                lubricationOilModel.companyId = company_Id;
                lubricationOilModel.facilityId = facility_id;
                lubricationOilModel.unitId = unit_id;
                // channels takes the unit id, while the attachment documents below use the user id
                // as their channel.
                lubricationOilModel.channels = unit_id;

                // Each image path is read from disk at save time. A missing file makes
                // ReadAllBytes throw, and the whole save ends in the alert; this is why refresh
                // prunes paths that no longer exist.
                if (AppData.LubricationLogImagesAttachments.Count != 0)
                {
                    foreach (var item in AppData.LubricationLogImagesAttachments)
                    {
                        String uuid = System.Guid.NewGuid().ToString();
                        string filename = System.IO.Path.GetFileName(item);
                        byte[] bytes = System.IO.File.ReadAllBytes(item);

                        //Setting automatic document mime type for log images
                        string mimeType = "";

                        // On Android the MIME type is fixed as image/jpg. On iOS it is built from
                        // the extension, so a path ending .png gives image/png. Any other platform
                        // leaves it empty.
                        if (Xamarin.Forms.Device.RuntimePlatform == "Android")
                        {
                            mimeType = "image/jpg";
                        }
                        else if (Xamarin.Forms.Device.RuntimePlatform == "iOS")
                        {
                            mimeType = "image/" + Path.GetExtension(item).Substring(1, Path.GetExtension(item).Length - 1);
                        }

                        String base64 = Convert.ToBase64String(bytes);

                        // The image is stored as base64 under the key file, in its own document
                        // with a fresh GUID id. Only that id, the name and the type go into the
                        // log's files list.
                        using (var document1 = new MutableDocument(uuid))
                        {
                            document1.SetString("file", base64);
                            document1.SetString("documentType", "LogAttachment");
                            document1.SetString("channels", userid);
                            CouchbaseReplicator.database.Save(document1);
                        }

                        if (lubricationOilModel.files == null) { lubricationOilModel.files = new List<FilesModel>(); }

                        var filemodel = new FilesModel
                        {
                            attachmenttype = "mobile",
                            fileid = uuid,
                            filename = filename,
                            filetype = mimeType,
                            filetitle = filename,
                        };
                        lubricationOilModel.files.Add(filemodel);
                    }
                }

                //ii) Add attachment files to save
                if (AppData.LubricationLogFilesAttachments.Count != 0)
                {
                    // Attachment files are read back from the copy made when picking
                    // (fullFilePath), not from the base64 kept in memory.
                    foreach (FileAttachments pdfAttachments in AppData.LubricationLogFilesAttachments)
                    {
                        String uuid = Guid.NewGuid().ToString();
                        var shortName = System.IO.Path.GetFileName(pdfAttachments.fullFilePath);
                        byte[] pdfBytes = System.IO.File.ReadAllBytes(pdfAttachments.fullFilePath);

                        // Extension without its dot. A path with no extension makes Substring(1,
                        // -1) throw, which ends in the save-failed alert.
                        string AttachmentExtension = Path.GetExtension(pdfAttachments.fullFilePath).Substring(1, Path.GetExtension(pdfAttachments.fullFilePath).Length - 1);

                        // The defaults are the application tag and the pdf extension. rtf and pdf
                        // keep their own extension, txt switches to the text and plain values, and
                        // doc and docx map to their Ext values. Matching is case-sensitive, so any
                        // other extension, including upper-case ones, keeps the defaults.
                        // typeLabel is the tag followed by the extension.
                        string typeExtension = AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.pdf);
                        string typeTag = "" + AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.application);

                        if (string.Equals(AttachmentExtension, AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.rtf)))
                        {
                            typeExtension = AttachmentExtension;
                        }
                        else if (string.Equals(AttachmentExtension, AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.txt)))
                        {
                            typeTag = "" + AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.text);
                            typeExtension = "" + AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.plain);
                        }
                        else if (string.Equals(AttachmentExtension, AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.pdf)))
                        {
                            typeExtension = AttachmentExtension;
                        }
                        else if (string.Equals(AttachmentExtension, AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.doc)))
                        {
                            typeExtension = AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.docExt);
                        }
                        else if (string.Equals(AttachmentExtension, AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.docx)))
                        {
                            typeExtension = AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.docxExt);
                        }

                        string typeLabel = typeTag + typeExtension;

                        String base64pdf = Convert.ToBase64String(pdfBytes);

                        using (var document2 = new MutableDocument(uuid))
                        {
                            // This document stores the base64 under the key File, with the same
                            // documentType and channel as the image attachments.
                            document2.SetString("File", base64pdf);
                            document2.SetString("documentType", "LogAttachment");
                            document2.SetString("channels", userid);
                            CouchbaseReplicator.database.Save(document2);
                        }

                        if (lubricationOilModel.files == null) { lubricationOilModel.files = new List<FilesModel>(); }

                        var filemodel = new FilesModel
                        {
                            attachmenttype = "mobile",
                            fileid = uuid,
                            filename = shortName,
                            filetype = typeLabel,
                            filetitle = shortName,
                        };
                        lubricationOilModel.files.Add(filemodel);
                    }
                }

                // documentType is written after the model has been copied into the document, so
                // LogDocumentType is the value saved under that key.
                var doc1 = CreateLubricationOilLogDocument(lubricationOilModel);
                doc1.SetString("documentType", LogDocumentType);
                CouchbaseReplicator.database.Save(doc1);
                // PopAsync is not awaited, but it starts only after the log save has returned.
                Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                DisplayAlert("Alert", "The record could not be saved.", "OK");
            }
        }

        /// <summary>
        /// Copies every public instance property of the model into a dictionary keyed by property
        /// name. It then creates a mutable document whose id is the model's id. A null model
        /// returns null.
        /// </summary>
        public static MutableDocument CreateLubricationOilLogDocument(LubricationOilModel data)
        {
            if (data == null)
            {
                return null;
            }
            Dictionary<string, object> dic = new Dictionary<string, object>();
            foreach (System.Reflection.PropertyInfo property in data.GetType().GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
            {
                // Each FilesModel is converted with JToken.FromObject, and a null files list is
                // stored as an empty list.
                if (property.Name == "files")
                {
                    var files = data.files ?? new List<FilesModel>();
                    var fileJsonTokenList = new List<JToken>();
                    foreach (var fileitem in files)
                    {
                        JToken fileJsonToken = JToken.FromObject(fileitem);
                        fileJsonTokenList.Add(fileJsonToken);
                    }
                    dic[property.Name] = fileJsonTokenList;
                }
                else
                {
                    // All other properties are copied as their raw values.
                    dic[property.Name] = property.GetValue(data);
                }
            }
            return new MutableDocument(data.id, dic);
        }

        /// <summary>
        /// Shared by every GetPermission call: while one call is awaiting, any other call returns
        /// immediately without checking or requesting.
        /// </summary>
        bool busy = false;
        /// <summary>
        /// Checks one permission by name and requests it when it is not granted. No result is
        /// returned, and an unknown name does nothing because both switches fall to default.
        /// </summary>
        async void GetPermission(String permissionName)
        {
            if (busy) return;
            busy = true;
            PermissionStatus permissionStatus = PermissionStatus.Unknown;
            switch (permissionName)
            {
                case "Calendar":
                    permissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync<CalendarPermission>();
                    break;
                case "Camera":
                    permissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync<CameraPermission>();
                    break;
                case "Contacts":
                    permissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync<ContactsPermission>();
                    break;
                case "Location":
                    permissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync<LocationPermission>();
                    break;
                case "LocationAlways":
                    permissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync<LocationAlwaysPermission>();
                    break;
                case "LocationWhenInUse":
                    permissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync<LocationWhenInUsePermission>();
                    break;
                case "Microphone":
                    permissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync<MicrophonePermission>();
                    break;
                case "Phone":
                    permissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync<PhonePermission>();
                    break;
                case "Reminder":
                    permissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync<RemindersPermission>();
                    break;
                case "Photos":
                    permissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync<PhotosPermission>();
                    break;
                case "Sensors":
                    permissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync<SensorsPermission>();
                    break;
                case "Sms":
                    permissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync<SmsPermission>();
                    break;
                case "Storage":
                    permissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync<StoragePermission>();
                    break;
                case "MediaLibrary":
                    permissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync<MediaLibraryPermission>();
                    break;
                default:
                    break;
            }
            // Check the current permission status
            if (permissionStatus != PermissionStatus.Granted && permissionName != null)
            {
                // Permission is not granted, ask the user for permission
                switch (permissionName)
                {
                    case "Calendar":
                        permissionStatus = await CrossPermissions.Current.RequestPermissionAsync<CalendarPermission>();
                        break;
                    case "Camera":
                        permissionStatus = await CrossPermissions.Current.RequestPermissionAsync<CameraPermission>();
                        break;
                    case "Contacts":
                        permissionStatus = await CrossPermissions.Current.RequestPermissionAsync<ContactsPermission>();
                        break;
                    case "Location":
                        permissionStatus = await CrossPermissions.Current.RequestPermissionAsync<LocationPermission>();
                        break;
                    case "LocationAlways":
                        permissionStatus = await CrossPermissions.Current.RequestPermissionAsync<LocationAlwaysPermission>();
                        break;
                    case "LocationWhenInUse":
                        permissionStatus = await CrossPermissions.Current.RequestPermissionAsync<LocationWhenInUsePermission>();
                        break;
                    case "Microphone":
                        permissionStatus = await CrossPermissions.Current.RequestPermissionAsync<MicrophonePermission>();
                        break;
                    case "Phone":
                        permissionStatus = await CrossPermissions.Current.RequestPermissionAsync<PhonePermission>();
                        break;
                    case "Photos":
                        permissionStatus = await CrossPermissions.Current.RequestPermissionAsync<PhotosPermission>();
                        break;
                    case "Sensors":
                        permissionStatus = await CrossPermissions.Current.RequestPermissionAsync<SensorsPermission>();
                        break;
                    case "Sms":
                        permissionStatus = await CrossPermissions.Current.RequestPermissionAsync<SmsPermission>();
                        break;
                    case "Storage":
                        permissionStatus = await CrossPermissions.Current.RequestPermissionAsync<StoragePermission>();
                        break;
                    case "MediaLibrary":
                        permissionStatus = await CrossPermissions.Current.RequestPermissionAsync<MediaLibraryPermission>();
                        break;
                    default:
                        break;
                }
            }
            busy = false;
        }

        /// <summary>
        /// Each keystroke re-runs validation, so Save enables as soon as the last required field
        /// gets text.
        /// </summary>
        private void txtTypeOil_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                validation();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Same keystroke validation as for the type of oil, applied to the quantity field.
        /// </summary>
        private void txtQuantity_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                validation();
            }
            catch (Exception ex)
            {
            }
        }

    }
}
