/*
 * Handles three jobs for the log page: checking and requesting one device permission by name,
 * opening a tapped file attachment, and re-running form validation as fields change. A tapped list
 * row goes to LogsAttFileListDisplayDetails, which decodes the attachment's Base64 content and
 * writes it to a platform-specific folder. It then pushes either an image viewer or a document
 * viewer page, chosen by file extension. The busy and isbusy2 fields act as flags that make a
 * second call return at once while the first is still running.
 */
using System;
using FFImageLoading.Forms;
using RestSharp;
using Plugin.Permissions.Abstractions;
using Plugin.Permissions;
using System.IO;
using System.Net.Http;
using Xamarin.Forms;

namespace ZalmeDex
{
    public partial class SecondaryMediaAddLogPage : ContentPage
    {
        /// <summary>
        /// Checks the current status for the named permission and asks the user only when it is not
        /// already granted. A name that matches no case leaves the status Unknown, and no request
        /// is made because no request case matches either. The final status is kept only in a local
        /// variable, so callers learn nothing about the outcome.
        /// </summary>
        private async void GetPermission(string permissionName)
        {
            // busy is set before the first await, so a second call made while the platform dialog
            // is open returns immediately; it is cleared at the end.
            if (busy) { return; }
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
            }

            // Any status other than Granted leads to a request, including Denied and Unknown.
            if (permissionStatus != PermissionStatus.Granted)
            {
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
                }
            }

            busy = false;
        }

        /// <summary>
        /// Opens the tapped attachment row. isbusy2 stops overlapping taps, and the finally block
        /// resets it on every exit, including the early return for a null item.
        /// </summary>
        private void attFileList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // LogsAttFileListDisplayDetails is async void, so the call returns at its first
                // await. The guard is therefore released before the viewer page is shown, not
                // after.
                if (!isbusy2)
                {
                    isbusy2 = true;
                    if (e.Item == null)
                        return;

                    // If the row item is not a FileAttachments, this cast throws. The catch block
                    // then returns silently and no page opens.
                    FileAttachments itemSelected = (FileAttachments)e.Item;

                    // After the details call returns, the list selection is cleared.
                    LogsAttFileListDisplayDetails(itemSelected);

                    ((ListView)sender).SelectedItem = null;
                }
            }
            catch (Exception ex)
            { return; }
            finally { isbusy2 = false; }
        }

        /// <summary>
        /// Shows a loading dialog while it decodes the attachment and writes it to disk. It then
        /// navigates according to the file type. The finally block dismisses the dialog whether the
        /// steps succeed, fail, or are skipped because the path is empty.
        /// </summary>
        public async void LogsAttFileListDisplayDetails(FileAttachments filesModels)
        {
            var loading = await XF.Material.Forms.UI.Dialogs.MaterialDialog.Instance.LoadingDialogAsync(message: "Loading...", configuration: AppData.loadingDialogConfiguration);

            // fullFilePath supplies only the file name and extension. The file content always
            // comes from fileBase64.
            string fileName = filesModels.fullFilePath;

            string path = "";
            string folderPath = "";
            try
            {
                if (!string.IsNullOrEmpty(fileName))
                {
                    bool isImage = false;
                    bool isPdf = false;
                    bool istxt = false;
                    bool isRTF = false;
                    bool isDocx = false;
                    bool isDoc = false;

                    // GetExtension returns the last extension with its dot, for example "scan.PDF"
                    // gives ".PDF", then "PDF", which is compared lowercased as "pdf". A name with
                    // no extension gives an empty string, so no flag is set and the alert is
                    // shown.
                    string ext = System.IO.Path.GetExtension(fileName).Replace(".", string.Empty);

                    // The checks run in order and stop at the first match, so at most one flag
                    // becomes true.
                    if (String.Equals(ext.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.jpg)))
                        isImage = true;
                    else if (String.Equals(ext.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.rtf)))
                        isRTF = true;
                    else if (String.Equals(ext.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.docExt)))
                        isDoc = true;
                    else if (String.Equals(ext.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.pdf)))
                        isPdf = true;
                    else if (String.Equals(ext.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.docxExt)))
                        isDocx = true;
                    else if (String.Equals(ext.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.txt)))
                        istxt = true;

                    // Invalid Base64 makes FromBase64String throw. The outer catch absorbs the
                    // error, nothing is written, and no page opens.
                    var attachmentsbytes = Convert.FromBase64String(filesModels.fileBase64);

                    // On iOS the file goes into the app's documents folder. On every other
                    // platform it goes into a fixed folder under the external storage root.
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        string pathToWrite = "";
                        string folderPathToWrite = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                        string fileN = Path.GetFileName(fileName);
                        // Only the file name part of the original path is kept. Two attachments
                        // with the same name therefore map to the same file and replace each
                        // other.
                        string path_name = Path.Combine(folderPathToWrite, fileN);//Combines the 2 strings Doc folder and filename
                                                                                  //to return this Doc/File file path
                        if (System.IO.File.Exists(path_name))
                        {
                            System.IO.File.Delete(path_name);

                            System.IO.File.WriteAllBytes(path_name, attachmentsbytes);
                            pathToWrite = path_name;
                        }
                        else
                        {
                            System.IO.File.WriteAllBytes(path_name, attachmentsbytes);
                            pathToWrite = path_name;
                        }

                        path = pathToWrite;
                    }
                    else
                    {
                        // The parent folder is checked and created first, then the LogFiles
                        // subfolder, so the write below has a directory to land in.
                        folderPath = "/storage/emulated/0/JalteLor_2_0/LogFiles";

                        if (!Directory.Exists("/storage/emulated/0/JalteLor_2_0"))
                            Directory.CreateDirectory("/storage/emulated/0/JalteLor_2_0");

                        if (!Directory.Exists(folderPath))
                            Directory.CreateDirectory(folderPath);

                        string fileN = Path.GetFileName(fileName);
                        // For example, "docs/scan.jpg" becomes folderPath combined with
                        // "scan.jpg".
                        path = Path.Combine(folderPath, fileN);

                        if (System.IO.File.Exists(path))
                        {
                            System.IO.File.Delete(path);
                            System.IO.File.WriteAllBytes(path, attachmentsbytes);
                        }
                        else
                            System.IO.File.WriteAllBytes(path, attachmentsbytes);
                    }

                    // The viewer pages receive the decoded bytes and the written file path, with
                    // null as their first argument.
                    if (isImage)
                    {
                        await Navigation.PushAsync(new LogImageDetailsPage(null, attachmentsbytes, path));
                    }
                    else if (isPdf || istxt || isRTF || isDoc || isDocx)
                    {
                        await Navigation.PushAsync(new LogPdfDetailsPage(null, attachmentsbytes, path));
                    }
                    else
                    {
                        // Files with an unrecognized extension have already been written to disk
                        // before this alert appears.
                        await DisplayAlert("Alert", "The selected file cannot be displayed.", "OK");
                    }
                }
            }
            catch (Exception ex)
            {

            }
            finally { await loading.DismissAsync(); }
        }

        /// <summary>
        /// Each text field handler re-runs validation() on every change to the text, so validation
        /// sees the field's new content. Exceptions it throws are caught and ignored here.
        /// </summary>
        void txtTypeFluid_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                validation();
            }
            catch (Exception exg)
            {
            }
        }

        /// <summary>
        /// Same pattern for the quantity field: every edit re-runs validation(), and any exception
        /// is swallowed.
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

        /// <summary>
        /// Same pattern for the pH field.
        /// </summary>
        void txtPH_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                validation();
            }
            catch (Exception exg)
            {
            }
        }

        /// <summary>
        /// This handler has no try block, so an exception from validation() propagates out of the
        /// TextChanged event instead of being swallowed as in the other handlers.
        /// </summary>
        private void txtComposition_TextChanged(object sender, TextChangedEventArgs e)
        {
            validation();
        }

        /// <summary>
        /// Re-runs validation() for specific gravity edits and swallows any exception.
        /// </summary>
        private void txtSpecificGravity_TextChanged(object sender, TextChangedEventArgs e)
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
        /// Re-runs validation() for freeze point edits and swallows any exception.
        /// </summary>
        void txtFreezePoint_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                validation();
            }
            catch (Exception exg)
            {
            }
        }
    }
}
