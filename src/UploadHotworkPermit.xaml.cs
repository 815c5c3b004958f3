/*
 * Lets the user pick a file from the device and saves it in the local Couchbase Lite database,
 * together with a hot work permit record that points to it. Picking a file sets SelectedFilePath
 * and filetype and enables the upload button, so upload can't be pressed before a successful pick.
 * While the page is visible, it listens for connection-change messages from App, shows or hides
 * the offline banner, and restarts replication when the stored status says it isn't running.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Couchbase.Lite;
using Plugin.Connectivity;
using Xamarin.Essentials;
using Xamarin.Forms;
using XF.Material.Forms.UI.Dialogs;

namespace ZalmeDex
{
    public partial class UploadHotworkPermit : ContentPage
    {
        /// <summary>
        /// Both start empty and are set together by SelectFile_Clicked, then read by
        /// btnUpload_Clicked.
        /// </summary>
        string SelectedFilePath = "", filetype = "";

        public UploadHotworkPermit()
        {
            InitializeComponent();
            Title = "Upload Hot Work Permit";
            txtFacility.Text = AppData.Facilityname;
            // Stays disabled until a file is picked, because upload reads SelectedFilePath, which
            // is empty before then.
            btnUpload.IsEnabled = false;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Sets the banner from the current state, since the subscription below only reacts to
            // later changes.
            test.IsVisible = !CrossConnectivity.Current.IsConnected;

            // Subscribed on each appearance and removed in OnDisappearing, so a page shown again
            // does not collect duplicate handlers.
            MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", async (sender) =>
            {
                try
                {
                    LoginInfoDataAccess logininfodataaccess = new LoginInfoDataAccess();

                    if (CrossConnectivity.Current.IsConnected)
                    {
                        var _dialog = await MaterialDialog.Instance.LoadingDialogAsync("Please wait...", configuration: AppData.loadingDialogConfiguration);
                        try
                        {
                            test.IsVisible = false;

                            // Replication is restarted only for these three status values; any
                            // other status leaves it as it is.
                            if (AppData.ReplicationStatus == "Stopped" || AppData.ReplicationStatus == "Offline" || AppData.ReplicationStatus == "Error")
                            {
                                // If no login info is stored, nothing is restarted and the dialog
                                // is simply dismissed.
                                LoginInfo info = logininfodataaccess.GetLoginInfo();
                                if (info != null)
                                {
                                    AppData.sgurl = info.sgurl;
                                    CouchbaseReplicator.startCBReplicator(info.username, info.password);
                                }
                            }
                        }
                        catch (Exception)
                        {

                        }
                        finally
                        {
                            // Dismissed in finally so the loading dialog closes even when the
                            // restart throws.
                            await _dialog.DismissAsync();
                        }
                    }
                    else
                    {
                        test.IsVisible = true;
                    }
                }
                catch (Exception)
                {

                }
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
        }

        async void SelectFile_Clicked(object sender, EventArgs e)
        {
            try
            {
                // A cancelled pick returns null, which leaves the earlier selection and button
                // state unchanged.
                var file = await FilePicker.PickAsync();
                if (file != null)
                {
                    SelectedFilePath = file.FullPath;
                    filetype = file.ContentType;
                    lblFileName.Text = file.FileName;
                    btnUpload.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
            }
        }

        async void btnUpload_Clicked(object sender, EventArgs e)
        {
            try
            {
                // If no registered user matches, user is null, so userid and companyId become
                // null.
                UserModel user = AppData.RegisterUser.Where(s => s.UserName == AppData.Username).FirstOrDefault();
                // One UTC timestamp with milliseconds and a Z suffix, shared by permitDate,
                // dateCreated and dateUpdated.
                string userid = user?.Id, now = DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ", CultureInfo.InvariantCulture);
                string fileid = Guid.NewGuid().ToString();
                string filename = Path.GetFileName(SelectedFilePath);
                // The file bytes are saved first, base64-encoded, as their own document under a
                // new GUID, and the permit refers to it through fileid.
                using (var document = new MutableDocument(fileid))
                {
                    document.SetString("File", Convert.ToBase64String(File.ReadAllBytes(SelectedFilePath)));
                    document.SetString("documentType", "LogAttachment");
                    document.SetString("channels", userid);
                    CouchbaseReplicator.database.Save(document);
                }
                HotWorkModel permit = new HotWorkModel()
                {
                    id = Guid.NewGuid().ToString(),
                    permitDate = now,
                    facilityName = AppData.Facilityname,
                    facilityId = AppData.Facilityid,
                    companyId = user?.CompanyId,
                    document = new FilesModel { attachmenttype = "mobile", fileid = fileid, filename = filename, filetitle = filename, filetype = filetype },
                    createdBy = userid,
                    userId = userid,
                    dateCreated = now,
                    dateUpdated = now,
                    deletedBy = string.Empty,
                    isDeleted = false
                };
                // Saved after the attachment, so if reading or saving the file throws, no permit
                // is written.
                CouchbaseReplicator.database.Save(HotWorkPermission.CreateHotworkpermitDocument(permit));
                // Returns to the previous page only when both saves succeed; on an exception the
                // page stays open.
                await Navigation.PopAsync();
            }
            catch (Exception ex)
            {
            }
        }
    }
}
