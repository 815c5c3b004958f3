/*
 * Shows one secondary media log record and the files attached to it. The constructor copies the
 * record's fields into labels and binds a copy of its file list. While the page is visible it
 * listens for the app's connection-changed message: it shows or hides an offline banner and, when
 * replication is stopped, offline or in error, restarts it with the saved login. OnDisappearing
 * removes that listener. Tapping an attachment loads its database document, writes the stored
 * base64 content to a file in a platform-specific folder, and opens an image or document viewer
 * based on the MIME type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Essentials;
using System.IO;
using Rg.Plugins.Popup.Extensions;
using Plugin.Connectivity;
using XF.Material.Forms.UI.Dialogs;

namespace ZalmeDex
{
	public partial class SecondaryMediaLogDetailPage : ContentPage
	{
        /// <summary>
        /// Kept so the tap handler searches the record's own files list rather than the bound copy.
        /// </summary>
        private SecondaryMediaLogsModel selItem;

        /// <summary>
        /// Stays null when the record has no files list, and the list view then gets no
        /// ItemsSource.
        /// </summary>
        public ObservableCollection<FilesModel> fileModelList { get; set; }

        public SecondaryMediaLogDetailPage (SecondaryMediaLogsModel item)
		{
			InitializeComponent ();
            Title = "Secondary Media Log";
            BindingContext = item;
            selItem = item;

            txtTypeFluid.Text = item.typefluid;
            txtEquipmentTag.Text = item.eqpTagNo;
            txtAction.Text = item.action;
            txtQuantity.Text = item.quantity;
            
            // Only the first 10 characters of a longer createdDate are shown; a string of 10 or
            // fewer characters is shown whole.
            if (item.createdDate.Length > 10)
            {
                txtDate.Text = item.createdDate.Substring(0, 10);
            }
            else
            {
                txtDate.Text = item.createdDate;
            }

            txtPH.Text = item.ph;
            txtComposition.Text = item.composition;
            txtSpecificGravity.Text = item.specificgravity;
            txtFreezePoint.Text = item.freezepoint;

            //LOAD FILES 
            var files = item.files;
            if (files != null)
            {
                fileModelList = new ObservableCollection<FilesModel>();
                // Entries are copied one by one into an ObservableCollection, so the original list
                // is not the bound source.
                foreach (FilesModel file in files)
                {
                    fileModelList.Add(file);
                }

                attFileList.ItemsSource = fileModelList;
            }
        }

        /// <summary>
        /// Sets the banner for the current connection state first, because the subscription below
        /// only reacts to later changes.
        /// </summary>
        protected override  void OnAppearing()
        {
            base.OnAppearing();

            if (CrossConnectivity.Current.IsConnected)
            {
                test.IsVisible = false;
            }
            else
            {
                test.IsVisible = true;
            }

            //GET IF NETWORK IS CHANGED
            MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", async (sender) =>
            {
                // Any exception in the handler is swallowed, so a failed lookup or dialog never
                // reaches the messaging call.
                try
                {
                    LoginInfoDataAccess logininfo1 = new LoginInfoDataAccess();

                    if (CrossConnectivity.Current.IsConnected)
                    {
                        // The loading dialog appears only on reconnection and is dismissed after
                        // the replication attempt. The inner try keeps a failing replicator start
                        // from skipping that dismissal.
                        var loading = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", configuration: AppData.loadingDialogConfiguration);

                        try
                        {
                            this.test.IsVisible = false;

                            // The three statuses take the same path: read the saved login, assign
                            // its sgurl, then start the replicator with its credentials. Any other
                            // status leaves replication alone. A missing saved login does nothing.
                            if (AppData.ReplicationStatus == "Stopped")
                            {
                                LoginInfo info = logininfo1.GetLoginInfo();
                                if (info != null)
                                {
                                    AppData.sgurl = info.sgurl;
                                    CouchbaseReplicator.startCBReplicator(info.username, info.password);
                                }
                            }
                            else if (AppData.ReplicationStatus == "Offline")
                            {
                                LoginInfo info = logininfo1.GetLoginInfo();
                                if (info != null)
                                {
                                    AppData.sgurl = info.sgurl;
                                    CouchbaseReplicator.startCBReplicator(info.username, info.password);
                                }
                            }
                            else if (AppData.ReplicationStatus == "Error")
                            {
                                LoginInfo info = logininfo1.GetLoginInfo();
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

                        await loading.DismissAsync();
                    }
                    else
                    {
                        this.test.IsVisible = true;
                    }

                    logininfo1 = null;
                }
                catch (Exception)
                {

                }

            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Pairs with the Subscribe in OnAppearing, so each time the page is shown there is
            // only one handler, and a hidden page does not react.
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
        }

        private void attFileList_OnTapped(object sender, ItemTappedEventArgs e)
        {
            // A tap with no item is ignored.
            if (e.Item == null)
            {
                return;
            }

            // The call is async void and not awaited, so the selection below is cleared as soon as
            // that method reaches its first await.
            LogsAttFileListDisplayDetails(sender, e, selItem.files);
            ((ListView)sender).SelectedItem = null;
        }

        /// <summary>
        /// Looks up the tapped file by name in filesModels. The first entry with the same non-empty
        /// name is the only one handled, because the method returns after it. If nothing matches,
        /// only the loading dialog is dismissed. Errors are caught and logged.
        /// </summary>
        public async void LogsAttFileListDisplayDetails(object sender, ItemTappedEventArgs e, List<FilesModel> filesModels)
        {
            var loading = await MaterialDialog.Instance.LoadingDialogAsync(message: "Loading...", configuration: AppData.loadingDialogConfiguration);

            string filename = (e.Item as FilesModel).filename;
            string filepath;

            try
            {
                if (filesModels != null)
                {
                    foreach (FilesModel fileItem in filesModels)
                    {
                        if (!string.IsNullOrEmpty(fileItem.filename))
                        {
                            if (string.Equals(fileItem.filename, filename))
                            {
                                bool isImage = false, isPdf = false, isPlainText = false, isRtf = false, isDoc = false, isDocx = false;
                                filepath = fileItem.fileid;

                                string mimetype = fileItem.filetype;
                                // Splits the MIME type at the first slash. For "image/png",
                                // mimeindex is 5, firstPart is "image/" (slash kept) and
                                // secondPart is "png". With no slash, mimeindex is -1, firstPart
                                // is empty and secondPart is the whole string.
                                int mimeindex = mimetype.IndexOf('/');
                                var firstPart = mimetype.Substring(0, mimeindex + 1);
                                var secondPart = mimetype.Substring(mimeindex + 1);

                                // Any image or text subtype is accepted. Under application, only
                                // the rtf, doc, pdf and docx descriptions set a flag, and other
                                // subtypes stay unflagged.
                                if (string.Equals(firstPart.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.image)))
                                {
                                    isImage = true;
                                }
                                else if (string.Equals(firstPart.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.application)))
                                {
                                    if (string.Equals(secondPart.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.rtf)))
                                    {
                                        isRtf = true;
                                    }
                                    else if (string.Equals(secondPart.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.docExt)))
                                    {
                                        isDoc = true;
                                    }
                                    else if (string.Equals(secondPart.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.pdf)))
                                    {
                                        isPdf = true;
                                    }
                                    else if (string.Equals(secondPart.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.docxExt)))
                                    {
                                        isDocx = true;
                                    }
                                }
                                else if (string.Equals(firstPart.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.text)))
                                {
                                    isPlainText = true;
                                }

                                // The file's fileid is used as the database document id.
                                var doc = CouchbaseReplicator.database.GetDocument(filepath);

                                if (doc != null)
                                {
                                    var docEnumerator = doc.GetEnumerator();
                                    // Every entry of the document is checked. Each entry that
                                    // passes the test below is written out and causes its own
                                    // navigation.
                                    while (docEnumerator.MoveNext())
                                    {
                                        string file = docEnumerator.Current.ToString();
                                        // The test relies on the "[key, value]" text form of a
                                        // key/value pair. Characters 1 to 4 are the start of the
                                        // key. Cutting 7 leading characters ("[file, ") and the
                                        // closing "]" leaves only the value text when the key is
                                        // "file".
                                        if (file.ToLower().Substring(1, 4).Equals("file"))
                                        {
                                            file = file.Substring(7);
                                            file = file.Substring(0, file.Length - 1);
                                            // A value that is not valid base64 throws here and
                                            // ends in the catch below, which only logs it.
                                            byte[] imageAsBytes = Convert.FromBase64String(file);

                                            var filePath = string.Empty;
                                            string dir = string.Empty;
                                            if (Device.RuntimePlatform == Device.iOS)
                                            {
                                                string documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                                                // Spaces are stripped from the name, so "pump
                                                // report.pdf" is saved as "pumpreport.pdf". Files
                                                // with the same stripped name overwrite each other.
                                                string cleanName = fileItem.filename.Trim().Replace(" ", string.Empty);
                                                // On iOS the file goes to the app's documents
                                                // folder, and the result of CombineInFolder becomes
                                                // the path given to the viewer.
                                                string iosFilePath = CombineInFolder(documentsPath, cleanName);
                                                if (File.Exists(iosFilePath))
                                                {
                                                    File.Delete(iosFilePath);
                                                    File.WriteAllBytes(iosFilePath, imageAsBytes);
                                                }
                                                else
                                                {
                                                    File.WriteAllBytes(iosFilePath, imageAsBytes);
                                                }
                                                filePath = iosFilePath;
                                            }
                                            else
                                            {
                                                // On Android the file goes to a fixed folder on
                                                // external storage. The parent folder and this
                                                // folder are created if they are missing.
                                                dir = "/storage/emulated/0/JalteLor_2_0/LogDetailsFiles";
                                                if (!Directory.Exists("/storage/emulated/0/JalteLor_2_0"))
                                                {
                                                    Directory.CreateDirectory("/storage/emulated/0/JalteLor_2_0");
                                                }
                                                if (!Directory.Exists(dir))
                                                {
                                                    Directory.CreateDirectory(dir);
                                                }
                                                string cleanName = fileItem.filename.Trim().Replace(" ", string.Empty);
                                                filePath = CombineInFolder(dir, cleanName);
                                                if (File.Exists(filePath))
                                                {
                                                    File.Delete(filePath);
                                                    File.WriteAllBytes(filePath, imageAsBytes);
                                                }
                                                else
                                                {
                                                    File.WriteAllBytes(filePath, imageAsBytes);
                                                }
                                            }

                                            // The image viewer gets only the bytes and an empty
                                            // path. The document viewer also gets the written
                                            // file's path.
                                            if (isImage)
                                            {
                                                await Navigation.PushAsync(new LogImageDetailsPage(fileItem, imageAsBytes, ""));
                                            }
                                            else if (isPdf || isPlainText || isRtf || isDoc || isDocx)
                                            {
                                                await Navigation.PushAsync(new LogPdfDetailsPage(fileItem, imageAsBytes, filePath));
                                            }
                                            else
                                            {
                                                // Files with an unrecognised MIME type are still
                                                // written to disk before this alert is shown.
                                                await DisplayAlert("Alert", "The selected file cannot be displayed.", "OK");
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Shown when no document exists for the fileid.
                                    await DisplayAlert("Alert", "Document not found.", "OK");
                                }

                                // Stops at the first matching name. The finally block still
                                // dismisses the loading dialog.
                                return;
                            }
                        }
                    }
                }
            }
            catch (Exception ex1)
            {
                // Failures are only written to the console, and the user sees no alert.
                Console.WriteLine("[LogsAttFileListDisplayDetails]: error in getting attached file: {0}", ex1.Message);
            }
            finally
            {
                await loading.DismissAsync();
            }
        }

        /// <summary>
        /// Resolves name inside folder and refuses any result that leaves it. The base path is
        /// normalized to end with exactly one separator. For folder "/data/files" and name
        /// "../x.pdf", the full path is "/data/x.pdf", which does not start with "/data/files/", so
        /// it throws. An empty name resolves to the base path itself and is rejected by the length
        /// check. The exception is caught and logged by the caller.
        /// </summary>
        private static string CombineInFolder(string folder, string name)
        {
            string basePath = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(Path.Combine(basePath, name));
            if (!fullPath.StartsWith(basePath, StringComparison.Ordinal) || fullPath.Length == basePath.Length)
            {
                throw new UnauthorizedAccessException("Attachment file name is not valid: " + name);
            }
            return fullPath;
        }
    }
}
