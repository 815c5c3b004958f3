/*
 * Shows one refrigerant sample record, lists its attached files and opens a tapped attachment. The
 * tap handler finds the attachment by file name in the record kept in selItem, reads its Base64
 * content from the local Couchbase Lite database and writes the bytes to device storage. It then
 * pushes an image viewer or a document viewer based on the file's MIME type. While the page is
 * visible it listens for "OnConnectionChanged" messages, toggles an offline banner and restarts
 * replication when the stored status is Stopped, Offline or Error. OnAppearing adds that
 * subscription and OnDisappearing removes it.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZalmeDex.Views;
using XF.Material.Forms.UI.Dialogs;
using Couchbase.Lite;
using System.IO;
using Plugin.Connectivity;

namespace ZalmeDex
{
    public partial class RefrigerantSampleLogDetailPage : ContentPage
    {
        /// <summary>
        /// The record passed to the constructor, kept so the tap handler can search its full files
        /// list rather than the bound collection.
        /// </summary>
        RefrigerantSampleModel selItem;
        /// <summary>
        /// Assigned only when the record has a files list, so it stays null and the list view gets
        /// no ItemsSource for a record without attachments.
        /// </summary>
        public ObservableCollection<FilesModel> fileModelList { get; set; }

        public RefrigerantSampleLogDetailPage(RefrigerantSampleModel item)
        {
            InitializeComponent();
            Title = "Refrigerant Log";
            // The page binds to the record for XAML bindings, while the text fields below are also
            // filled directly from the same record.
            BindingContext = item;
            selItem = item;

            txtLocation.Text = item.eqpTagNo;
            txtSampleSize.Text = item.samplesize;
            txtImpurityColor.Text = item.colorimpurity;
            txtContType.Text = item.contamination;
            txtPercentImpurity.Text = item.percentageimpurity;
            // Only the first 10 characters of the stored date are shown: a 19-character value
            // keeps characters 0 to 9, and a value of 10 characters or fewer is shown whole.
            if(item.dateCreated.Length > 10)
            {
                txtDate.Text = item.dateCreated.Substring(0, 10);
            }
            else
            {
                txtDate.Text = item.dateCreated;
            }
            
            var fileArr = item.files;
            if (fileArr != null)
            {
                // The record's files are copied into an observable collection, which then becomes
                // the list view's source.
                fileModelList = new ObservableCollection<FilesModel>();
                foreach (var fileItem in fileArr)
                {
                    fileModelList.Add(fileItem);
                }
                attFileList.ItemsSource = fileModelList;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Sets the banner from the connectivity state at the moment the page appears; later
            // changes arrive through the message subscription below.
            if (CrossConnectivity.Current.IsConnected)
            {
                test.IsVisible = false;
            }
            else
            {
                test.IsVisible = true;
            }

            // Subscribed on every appearance and removed in OnDisappearing, so the callback only
            // runs while this page is on screen.
            MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", async (sender) =>
            {
                try
                {
                    LoginInfoDataAccess loginInfoDataAccess = new LoginInfoDataAccess();
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        // The loading dialog is shown only when the connection is back, and the
                        // finally block below dismisses it even if restarting replication throws.
                        IMaterialModalPage loading = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", configuration: AppData.loadingDialogConfiguration);
                        try
                        {
                            test.IsVisible = false;
                            // All three statuses take the same steps. Any other status value
                            // leaves replication alone and only hides the banner.
                            if (AppData.ReplicationStatus == "Stopped")
                            {
                                // With no stored login nothing is started; the sync URL is copied
                                // into AppData before the replicator is started with the stored
                                // credentials.
                                LoginInfo loginInfo = loginInfoDataAccess.GetLoginInfo();
                                if (loginInfo != null)
                                {
                                    AppData.sgurl = loginInfo.sgurl;
                                    CouchbaseReplicator.startCBReplicator(loginInfo.username, loginInfo.password);
                                }
                            }
                            else if (AppData.ReplicationStatus == "Offline")
                            {
                                LoginInfo loginInfo = loginInfoDataAccess.GetLoginInfo();
                                if (loginInfo != null)
                                {
                                    AppData.sgurl = loginInfo.sgurl;
                                    CouchbaseReplicator.startCBReplicator(loginInfo.username, loginInfo.password);
                                }
                            }
                            else if (AppData.ReplicationStatus == "Error")
                            {
                                LoginInfo loginInfo = loginInfoDataAccess.GetLoginInfo();
                                if (loginInfo != null)
                                {
                                    AppData.sgurl = loginInfo.sgurl;
                                    CouchbaseReplicator.startCBReplicator(loginInfo.username, loginInfo.password);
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
                        // When the message reports no connection, only the offline banner is shown
                        // and replication is not touched.
                        test.IsVisible = true;
                    }
                }
                catch (Exception ex)
                {
                }
            });

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Removes the subscription added in OnAppearing so the callback no longer touches this
            // page after it leaves the screen.
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
        }

        private void attFileList_OnTapped(object sender, ItemTappedEventArgs e)
        {
            // A tap with no item is ignored.
            if (e.Item == null)
                return;

            // Not awaited, so the handler returns at the method's first await and the list
            // selection is cleared while the loading dialog is still showing.
            LogsAttFileListDisplayDetails(sender, e, selItem.files);
            ((ListView)sender).SelectedItem = null;
        }

        /// <summary>
        /// Matches the tapped item to an entry in filesModels by file name and handles only the
        /// first match. It sorts the match by MIME type, loads its document by fileid, decodes the
        /// file entry and writes it to disk. Finally it navigates to a viewer or shows an alert.
        /// Errors inside the try are logged, and the loading dialog is always dismissed.
        /// </summary>
        public async void LogsAttFileListDisplayDetails(object sender, ItemTappedEventArgs e, List<FilesModel> filesModels)
        {
            // Shown before any lookup; the finally block dismisses it on every exit from the try,
            // including the early return after a match.
            IMaterialModalPage loading = await MaterialDialog.Instance.LoadingDialogAsync(message: "Loading...", configuration: AppData.loadingDialogConfiguration);
            // The tapped item's file name is the only key used to find its entry in the record's
            // list.
            var fileModel = (e.Item as FilesModel).filename;
            var filesModelList = filesModels;
            try
            {
                if (filesModelList != null)
                {
                    foreach (FilesModel fileItem in filesModelList)
                    {
                        if (!string.IsNullOrEmpty(fileItem.filename))
                        {
                            // The first entry with an equal, case-sensitive file name is handled,
                            // and the return below ends the method, so later entries with the same
                            // name are never reached.
                            if (string.Equals(fileItem.filename, fileModel))
                            {
                                bool isImage = false;
                                bool isPdf = false;
                                bool isPlainText = false;
                                bool isRtf = false;
                                bool isDoc = false;
                                bool isDocx = false;

                                var fileId = fileItem.fileid;
                                var mimeType = fileItem.filetype;
                                // Splits the MIME type at the first slash, keeping the slash in
                                // the type: "image/png" gives index 5, type "image/" and subType
                                // "png". With no slash the index is -1, type is empty and subType
                                // is the whole string.
                                int index = mimeType.IndexOf('/');
                                var type = mimeType.Substring(0, index + 1);
                                var subType = mimeType.Substring(index + 1);

                                // The lowercased type, trailing slash included, is compared with
                                // the descriptions that GetEnumDescription returns for each
                                // MimeTypes value.
                                if (string.Equals(type.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.image)))
                                {
                                    isImage = true;
                                }
                                else if (string.Equals(type.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.application)))
                                {
                                    // Under application only four subtypes set a flag; any other
                                    // subtype leaves every flag false and ends at the "cannot be
                                    // displayed" alert.
                                    if (string.Equals(subType.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.rtf)))
                                    {
                                        isRtf = true;
                                    }
                                    else if (string.Equals(subType.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.docExt)))
                                    {
                                        isDoc = true;
                                    }
                                    else if (string.Equals(subType.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.pdf)))
                                    {
                                        isPdf = true;
                                    }
                                    else if (string.Equals(subType.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.docxExt)))
                                    {
                                        isDocx = true;
                                    }
                                }
                                else if (string.Equals(type.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.text)))
                                {
                                    // Any subtype under text counts as plain text and goes to the
                                    // document viewer.
                                    isPlainText = true;
                                }

                                // The file's id is the document id in the local replicated
                                // database; a missing document gives null and the "Document not
                                // found" alert.
                                Document document = CouchbaseReplicator.database.GetDocument(fileId);
                                if (document != null)
                                {
                                    //Displaying Document
                                    var docEnumerator = document.GetEnumerator();
                                    // Walks every key/value pair of the document, looking for the
                                    // entry that holds the file content.
                                    while (docEnumerator.MoveNext())
                                    {
                                        var test = (docEnumerator.Current).ToString();
                                        // A key/value pair prints as "[key, value]", so characters
                                        // 1 to 4 are the start of the key; an entry whose key
                                        // begins with "file" in any case is treated as the
                                        // content.
                                        if (test.ToLower().Substring(1, 4).Equals("file"))
                                        {
                                            // For the text "[file, QUJD]" dropping the first 7
                                            // characters gives "QUJD]", and dropping the last
                                            // character leaves the Base64 payload "QUJD", which is
                                            // decoded to bytes on the next line.
                                            test = test.Substring(7);
                                            test = test.Substring(0, test.Length - 1);

                                            //Converts String to Byte Array
                                            byte[] imageArr = System.Convert.FromBase64String(test);
                                            string localPath = string.Empty;
                                            string existingPath = string.Empty;
                                            // iOS writes into the app's documents folder; every
                                            // other platform uses a fixed folder on external
                                            // storage.
                                            if (Device.RuntimePlatform == Device.iOS)
                                            {
                                                string localFilename = "";
                                                string personal = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                                                // Spaces are removed after trimming, and GetFileName
                                                // drops any directory part, so "my report.pdf" is
                                                // saved as "myreport.pdf".
                                                string filename = Path.GetFileName(fileItem.filename.Trim().Replace(" ", string.Empty));
                                                string filePath = Path.Combine(personal, filename);
                                                // An existing file is deleted and then rewritten;
                                                // both branches leave the same bytes at the same
                                                // path.
                                                if (File.Exists(filePath))
                                                {
                                                    //Deleting File if it exists
                                                    File.Delete(filePath);

                                                    //Saving File to Local Directory
                                                    File.WriteAllBytes(filePath, imageArr);
                                                    localFilename = filePath;
                                                }
                                                else
                                                {
                                                    //Saving File to Local Directory
                                                    File.WriteAllBytes(filePath, imageArr);
                                                    localFilename = filePath;
                                                }
                                                localPath = localFilename;
                                            }
                                            else
                                            {
                                                // The parent folder is created before its
                                                // LogDetailsFiles subfolder.
                                                existingPath = "/storage/emulated/0/JalteLor_2_0/LogDetailsFiles";

                                                if (!Directory.Exists("/storage/emulated/0/JalteLor_2_0"))
                                                {
                                                    Directory.CreateDirectory("/storage/emulated/0/JalteLor_2_0");
                                                }

                                                if (!Directory.Exists(existingPath))
                                                {
                                                    Directory.CreateDirectory(existingPath);
                                                }

                                                //Searching if File Exists and Deleting.
                                                var filename = Path.GetFileName(fileItem.filename.Trim().Replace(" ", string.Empty));
                                                localPath = System.IO.Path.Combine(existingPath, filename);

                                                // Same replace-or-create step as on iOS, so the disk
                                                // copy always holds the latest bytes from the
                                                // database.
                                                if (File.Exists(localPath))
                                                {
                                                    File.Delete(localPath);
                                                    File.WriteAllBytes(localPath, imageArr);
                                                }
                                                else
                                                {
                                                    File.WriteAllBytes(localPath, imageArr);
                                                }
                                            }

                                            // The image viewer gets the bytes and an empty path,
                                            // while the document viewer also gets the path written
                                            // above. An unknown type has still been written to
                                            // disk before the alert.
                                            if (isImage)
                                            {
                                                await Navigation.PushAsync(new LogImageDetailsPage(fileItem, imageArr, ""));
                                            }
                                            else if (isPdf || isPlainText || isRtf || isDoc || isDocx)
                                            {
                                                await Navigation.PushAsync(new LogPdfDetailsPage(fileItem, imageArr, localPath));
                                            }
                                            else
                                            {
                                                await DisplayAlert("Alert", "The selected file cannot be displayed.", "OK");
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    await DisplayAlert("Alert", "Document not found.", "OK");
                                }
                                // Ends the method after the first matching file name, whether it
                                // was displayed, rejected or not found.
                                return;
                            }
                        }
                    }
                }
            }
            catch (Exception e1)
            {
                // Failures are only logged to the console; the user sees no alert beyond the
                // loading dialog closing.
                Console.WriteLine("[LogsAttFileListDisplayDetails]: error in getting attached file: {0}", e1.Message);
            }
            finally
            {
                // Runs on every exit from the try, so the loading dialog never stays on screen
                // after a match, a miss or an error.
                await loading.DismissAsync();
            }
        }
    }
}
