/*
 * Code-behind for a form that records a refrigerant sample log: entries for sample size, color,
 * contamination type and percent impurity, pickers for process, equipment and tag number, and
 * photo attachments taken with the camera. The constructor matches the logged-in user in AppData
 * and decides whether a process must be picked or can be resolved at once. Each entry and picker
 * handler feeds into validation(), which alone toggles the Save button. Equipment selection
 * queries the local Couchbase Lite database to fill the tag picker. Captured photo paths collect
 * in AppData.RefrigerantSampleLogImagesAttachments, and refresh() runs again whenever the page
 * appears or receives a "LogImageListUpdate" message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Couchbase.Lite.Query;
using DLToolkit.Forms.Controls;
using ZalmeDex.Helpers;
using Plugin.Connectivity;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;

namespace ZalmeDex
{
    public partial class RefrigerantSampleAddLogPage : ContentPage
    {
        /// <summary>
        /// Set to true, together with iscamerabuttontapped, each time a photo is captured
        /// successfully.
        /// </summary>
        public bool isbuttontapped = true;
        /// <summary>
        /// Reset to false after every successful capture.
        /// </summary>
        public bool isAddedimg;
        /// <summary>
        /// Holds the stream of the last iOS camera photo until it is passed to the image saver.
        /// </summary>
        private Stream selectedFileStream;
        private string SelectedFilePath = "";
        private Stream selectedPdfFileStream;
        private string SelectedPdfFilePath = "";
        public bool iscamerabuttontapped;

        public bool isGalleryButtonclicked;

        public bool ispickAttachmentsbuttontapped;
        private List<string> _images = new List<string>();
        /// <summary>
        /// Parallel to unitIdNameList: index i of both lists describes the same process, so a
        /// picker index on the name list can be used directly on the id list.
        /// </summary>
        private List<string> unitIdList;
        private List<string> unitIdNameList;
        private bool isbusy1;
        private bool isbusy;
        private string userid = "";
        private string facility_id = "";
        
        private string company_Id = "";
        private string selectedTagNum = "";
        /// <summary>
        /// Stays empty until a single process is resolved automatically or the user picks one, and
        /// validation() keeps Save disabled while it is empty.
        /// </summary>
        private string unit_id = "";
        private bool busy;
        private bool isbusy2;
        private Views.ConnectionView test;
        private StackLayout panel, stkSelectProcess;
        private Frame frmSelectProcess;
        private Label txtProcessName;
        private Picker ProcessPicker, EquipmentPicker, TagNumPicker;
        private Entry txtSampleSize, txtColor, txtContaminationType, txtPercentImpurity;
        private DatePicker txtDate;
        private FlowListView listItems;
        private ListView attFileList;
        private Button btnSave, btnClose;

        public RefrigerantSampleAddLogPage()
        {
            InitializeComponent();

            try
            {
                Title = "Refrigerant Sample Log";

                frmSelectProcess.IsVisible = false;
                stkSelectProcess.IsVisible = false;

                EquipmentPicker.ItemsSource = AppData.EquipmentList;

                AppData.Username_list = new List<string>();

                var callData = new MainPage();
                callData.getUsersData();

               

                // Scans registered users for the one whose UserName equals the logged-in name; the
                // break at the end stops at the first match, so later duplicates are ignored.
                for (int u = 0; u < AppData.RegisterUser.Count; u++)
                {
                    if (AppData.Username == AppData.RegisterUser[u].UserName)
                    {
                        // A model carrying the user's company, facility and user ids is appended
                        // to the shared log list on every construction of this page.
                        AppData.RefSampleLogsList.Add(new RefrigerantSampleModel()
                        {
                            companyId = AppData.RegisterUser[u].CompanyId,
                            facilityId = AppData.RegisterUser[u].FacilityId,
                            userId = AppData.RegisterUser[u].Id,
                        });

                        userid = AppData.RegisterUser[u].Id;
                        company_Id = AppData.RegisterUser[u].CompanyId;
                        facility_id = AppData.RegisterUser[u].FacilityId;

                        // Both lists are recreated for the matched user, so the process ids always
                        // come from the current user only.
                        unitIdList = new List<string>();
                        unitIdNameList = new List<string>();

                       

                        // Users with the "User" role choose only from their own assigned units;
                        // every other role chooses from the full AppData.processdata list.
                        if (AppData.RegisterUser[u].RoleName == "User")
                        {
                            if (AppData.RegisterUser[u].units != null)
                            {
                                if (AppData.RegisterUser[u].units.Count > 0)
                                {
                                    for (int i = 0; i < AppData.RegisterUser[u].units.Count; i++)
                                    {
                                        unitIdList.Add(AppData.RegisterUser[u].units[i].id.ToString());
                                        unitIdNameList.Add(AppData.RegisterUser[u].units[i].name);
                                    }

                                    if (unitIdList != null)
                                    {
                                        // With two or more units the process frame and picker are
                                        // shown and unit_id stays empty until a selection is made,
                                        // e.g. three units give a three-name picker.
                                        if (unitIdList.Count > 1)
                                        {
                                            frmSelectProcess.IsVisible = true;
                                            stkSelectProcess.IsVisible = true;
                                            ProcessPicker.IsVisible = true;
                                            ProcessPicker.ItemsSource = unitIdNameList;
                                        }
                                        else
                                        {
                                            // With exactly one unit the picker stays hidden and
                                            // that unit's id is used directly; with zero units
                                            // nothing is set and Save can never be enabled.
                                            unit_id = AppData.RegisterUser[u].units[0].id.ToString();
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (AppData.processdata != null)
                            {
                                if (AppData.processdata.Count > 0)
                                {
                                    for (int i = 0; i < AppData.processdata.Count; i++)
                                    {
                                        unitIdList.Add(AppData.processdata[i].id.ToString());
                                        unitIdNameList.Add(AppData.processdata[i].name);
                                    }

                                    if (unitIdList != null)
                                    {
                                        if (unitIdList.Count > 1)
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
                            }
                        }
                        break;
                    }
                }

                // Save starts disabled because no entry has been filled yet; only validation()
                // enables it.
                btnSave.IsEnabled = false;
                btnClose.IsEnabled = true;

                GetPermission("Storage");
                GetPermission("Camera");

                // Fresh attachment lists are created here, so photos from a previously opened log
                // do not carry over to this one.
                AppData.RefrigerantSampleLogImagesAttachments = new List<string>();
                AppData.RefrigerantSampleLogFilesAttachments = new List<FileAttachments>();
                // Templates are assigned in code before the two lists are hidden; refresh()
                // decides what is shown later.
                listItems.FlowColumnTemplate = CreateImageItemTemplate();
                attFileList.ItemTemplate = CreateAttachmentItemTemplate();

                listItems.IsVisible = false;
                attFileList.IsVisible = false;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Each Completed handler warns when its own entry is empty but still calls validation(),
        /// so the Save state tracks all fields, not just the one edited. DisplayAlert is not
        /// awaited, so validation runs without waiting for the alert to close.
        /// </summary>
        void txtSampleSize_Completed(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(txtSampleSize.Text))
                {
                    DisplayAlert("Alert", "Sample size value can not be empty.", "OK");
                }

                validation();
            }
            catch (Exception ex)
            {
            }
        }

        void txtColor_Completed(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(txtColor.Text))
                {
                    DisplayAlert("Alert", "Color value can not be empty.", "OK");
                }

                validation();
            }
            catch (Exception ex)
            {
            }
        }

        void txtContaminationType_Completed(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(txtContaminationType.Text))
                {
                    DisplayAlert("Alert", "Contamination value can not be empty.", "OK");
                }

                validation();
            }
            catch (Exception ex)
            {
            }
        }

        void txtPercentImpurity_Completed(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(txtPercentImpurity.Text))
                {
                    DisplayAlert("Alert", "% of impurity value can not be empty.", "OK");
                }

                validation();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Save is enabled only when all four text entries are non-empty, a process id is resolved,
        /// and both the equipment and tag pickers have a selection; SelectedIndex -1 means nothing
        /// is selected.
        /// </summary>
        void validation()
        {
            try
            {
                if (string.IsNullOrEmpty(txtSampleSize.Text) || string.IsNullOrEmpty(txtColor.Text) || string.IsNullOrEmpty(txtPercentImpurity.Text)
                    || string.IsNullOrEmpty(txtContaminationType.Text) || string.IsNullOrEmpty(unit_id) || EquipmentPicker.SelectedIndex == -1 ||
                    TagNumPicker.SelectedIndex == -1)
                {
                    btnSave.IsEnabled = false;
                }
                else
                {
                    btnSave.IsEnabled = true;
                }
            }
            catch (Exception e)
            {
            }
        }

        private void ProcessPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The index refers to unitIdNameList, which was filled in the same order as
                // unitIdList; an index of -1 makes the lookup throw, the catch absorbs it, and
                // unit_id keeps its previous value.
                var selectedIndex = (sender as Picker).SelectedIndex;

                unit_id = unitIdList[selectedIndex];
                validation();
            }
            catch (Exception ex)
            {
            }
        }

        private void EquipmentPicker_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                var selectedIndex = (sender as Picker).SelectedIndex;

                // The chosen equipment name is used as the documentType value to match, e.g.
                // picking the second entry filters on AppData.EquipmentList[1].
                var DocumentType = AppData.EquipmentList[selectedIndex];

                // Selects whole documents from the replicated database whose "documentType"
                // property equals the chosen equipment type.
                var query = QueryBuilder.Select(SelectResult.All())
                    .From(DataSource.Database(CouchbaseReplicator.database))
                    .Where(Expression.Property("documentType")
                        .EqualTo(Expression.String(DocumentType)));

                try
                {
                    var tagnums = new List<string>();

                  var result = query.Execute();
                    foreach (var row in result.AllResults())
                    {
                        // SelectResult.All() nests each document under the database's name, so the
                        // row is read by CouchbaseReplicator.dbName to reach its fields.
                        var refItems = row[CouchbaseReplicator.dbName].Dictionary;

                        var tagnumm = refItems.GetString("tagNo");

                        // Documents without a "tagNo" or with an empty one are skipped; duplicates
                        // are kept and the order follows the query results.
                        if (!string.IsNullOrEmpty(tagnumm))
                        {
                            tagnums.Add(tagnumm);
                        }
                    }
                    // The tag list is replaced on every equipment change, so tags from the
                    // previously chosen equipment are not offered.
                    TagNumPicker.ItemsSource = tagnums;
                }
                catch (Exception ex)
                {
                }
                // Runs even when the query fails, so the Save state still reflects the current
                // pickers.
                validation();
            }
            catch (Exception ex)
            {
            }
        }


        private async void CameraButtonClicked(object sender, EventArgs e)
        {
            try
            {
                var title = "";
                var uploadtitle = "";

                // The iOS branch copies the photo into a newly named file through IImageIos; the
                // other branch stores the path the media plugin returns.
                if (Device.OS == TargetPlatform.iOS)
                {
                    title = "";
                    uploadtitle = "";

                    // The timestamp is captured once before the photo so it can form a unique file
                    // name later.
                    AppData.UniqueDatetime = AppData.GetDateTime();


                    await CrossMedia.Current.Initialize();

                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported ||
                        !CrossMedia.Current.IsTakeVideoSupported)
                    {
                        await DisplayAlert("Error", "No Camera available!", "OK");
                        return;
                    }

                    var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
                    var storageStatus =
                        await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);

                    // Both permissions are requested together if either is missing, and the
                    // results replace the checked statuses before the final decision.
                    if (cameraStatus != PermissionStatus.Granted || storageStatus != PermissionStatus.Granted)
                    {
                        var results = await CrossPermissions.Current.RequestPermissionsAsync(
                            Permission.Camera, Permission.Storage);
                        cameraStatus = results[Permission.Camera];
                        storageStatus = results[Permission.Storage];
                    }

                    if (cameraStatus == PermissionStatus.Granted && storageStatus == PermissionStatus.Granted)
                    {
                        try
                        {
                            var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                            {
                                SaveToAlbum = true,
                                Name = "test.jpg"
                            });

                            // A null file means the user left the camera without taking a photo,
                            // so nothing is added.
                            if (file == null)
                                return;

                            // The stream is opened before the file at imagePath is deleted; the
                            // saver later reads from this stream.
                            var stream = file.GetStream();

                            selectedFileStream = stream;
                            var imagePath = file.Path;

                            if (File.Exists(imagePath))
                                File.Delete(imagePath);

                            iscamerabuttontapped = true;
                            isbuttontapped = true;
                            isAddedimg = false;

                            uploadtitle = Path.GetFileNameWithoutExtension(file.Path);

                            // The name joins a fixed prefix, the plugin's base file name and the
                            // stored timestamp, e.g. "test" and stamp T give "CamImage_testT.jpg".
                            title = "CamImage_" + uploadtitle + AppData.UniqueDatetime + ".jpg";

                            var savedimagepath = DependencyService.Get<IImageIos>()
                                .SaveImages(selectedFileStream, title);

                            // The list receives the path returned by SaveImages, not the plugin's
                            // path, because that file was deleted above.
                            AppData.RefrigerantSampleLogImagesAttachments.Add(savedimagepath);

                            // refresh is queued on the main thread because it works on the
                            // attachment list shown on screen.
                            Device.BeginInvokeOnMainThread(refresh);
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                    else
                    {
                        // After a denial the user is told and both permissions are requested again
                        // through GetPermission; no photo is taken on this tap.
                        await DisplayAlert("Permissions Denied", "Unable to take photos.", "OK");

                        GetPermission("Storage");
                        GetPermission("Camera");
                    }
                }
                else
                {
                    await CrossMedia.Current.Initialize();

                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported ||
                        !CrossMedia.Current.IsTakeVideoSupported)
                    {
                        await DisplayAlert("Error", "No Camera available!", "OK");
                        return;
                    }

                    var cameraStatus =
                        await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
                    var storageStatus =
                        await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
                    if (cameraStatus != PermissionStatus.Granted || storageStatus != PermissionStatus.Granted)
                    {
                        var results = await CrossPermissions.Current.RequestPermissionsAsync(
                            Permission.Camera, Permission.Storage);
                        cameraStatus = results[Permission.Camera];
                        storageStatus = results[Permission.Storage];
                    }

                    if (cameraStatus == PermissionStatus.Granted && storageStatus == PermissionStatus.Granted)
                    {
                        try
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

                            // On non-iOS platforms the plugin's own file stays in place and its
                            // path is stored as the attachment.
                            AppData.RefrigerantSampleLogImagesAttachments.Add(file.Path);

                            Device.BeginInvokeOnMainThread(refresh);
                        }
                        catch (Exception ex)
                        {
                        }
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

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The connection view is shown only while the device is offline.
            if (CrossConnectivity.Current.IsConnected)
            {
                test.IsVisible = false;
            }
            else
            {
                test.IsVisible = true;
            }


            MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", async (sender) =>
            {
                try
                {
                }
                catch (Exception e)
                {
                }
            });

            // The attachment display is rebuilt every time the page appears, so photos added while
            // it was hidden are shown.
            refresh();

            // Other parts of the app can send "LogImageListUpdate" to make the page redraw its
            // attachments while it is visible.
            MessagingCenter.Subscribe<App>(this, "LogImageListUpdate", (sender) =>
            {
                refresh();
            });
        }

        /// <summary>
        /// Subscriptions are dropped when the page hides, and OnAppearing subscribes again, so the
        /// page gets no messages while hidden.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<App, List<string>>(this, "ImagesSelected");
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
            MessagingCenter.Unsubscribe<App>(this, "LogImageListUpdate");
        }
    }
}
