/*
 * Shows one refrigerant log entry and opens the files attached to it. The constructor copies the
 * entry's fields into the page's controls and lists its attachments. OnAppearing shows an offline
 * banner and subscribes to connection-change messages; on reconnect it restarts Couchbase
 * replication from the saved login. OnDisappearing removes that subscription, so each appearance
 * adds only one handler. When an attachment is tapped, its base64 content is read from the local
 * Couchbase document and written to a device folder. The file then opens in an image or document
 * viewer page chosen from its MIME type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Couchbase.Lite;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XF.Material.Forms.UI.Dialogs;


using System.Collections;
using System.Collections.ObjectModel;


namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RefrigerantLogsDetailPage : ContentPage
    {
        /// <summary>
        /// Holds a copy of the entry's attachments for the list view; it stays null when the entry
        /// has no files list.
        /// </summary>
        public ObservableCollection<FilesModel> fileModelList { get; set; }

        /// <summary>
        /// Keeps the entry passed to the constructor, so the tap handler can search its files list
        /// by filename.
        /// </summary>
        private RefrigerantModel selItem;
        /// <summary>
        /// Fills the page from the given log entry; the entry is also the binding context, so XAML
        /// bindings read the same object.
        /// </summary>
        public RefrigerantLogsDetailPage(RefrigerantModel item)
        {
            InitializeComponent();
            Title = "Refrigerant Log";

            this.BindingContext = item;
            selItem = item;
            txtRefrigerant.Text = item.refrigerant;
            txtEquipmentTag.Text = item.eqpTagNo;
            txtAction.Text = item.action;
            txtQuantity.Text = item.quantity;

            // Only the first ten characters of dateCreated are shown when it is longer, which
            // drops anything after a ten-character date prefix; shorter values are shown
            // unchanged.
            if (item.dateCreated.Length > 10)
            {
                txtDate.Text = item.dateCreated.Substring(0, 10);

            }
            else
            {
                txtDate.Text = item.dateCreated;
            }
            var files = item.files;
            // With no files list, ItemsSource is never set, so the attachment list stays empty.
            if (files != null)
            {
                this.fileModelList = new ObservableCollection<FilesModel>();

                foreach (FilesModel fileItems in files)
                {
                    fileModelList.Add(fileItems);

                }

                attFileList.ItemsSource = fileModelList;

            }


          

        }

        /// <summary>
        /// Runs on every appearance, so the banner reflects the connection state at that moment,
        /// not only at construction.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            bool connected = CrossConnectivity.Current.IsConnected;

            // The element named test acts as an offline indicator: hidden when connected, shown
            // when not.
            if (connected == true)
            {
                test.IsVisible = false;
            }
            else
            {
                test.IsVisible = true;
            }


            //Get network connection changed event
            MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", async (sender) =>
            {
                //Do something to update or restart your screen
                LoginInfoDataAccess restDB = new LoginInfoDataAccess();


                // Any exception in the handler is caught and only written to the console, so a
                // failed reconnect leaves the page as it was.
                try
                {
                    bool isConnected = CrossConnectivity.Current.IsConnected;

                    if (isConnected == true)
                    {
                        // The loading dialog is dismissed in the finally block below, so it closes
                        // even if restarting replication throws.
                        var loading = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", configuration: AppData.loadingDialogConfiguration);
                        try
                        {
                            test.IsVisible = false;

                            // The three status branches are identical: for "Stopped", "Offline" or
                            // "Error", the saved login is read and replication restarts. Any other
                            // status, such as one where replication is already running, leaves it
                            // alone.
                            if (AppData.ReplicationStatus == "Stopped")
                            {
                                LoginInfo logininfo = restDB.GetLoginInfo();

                                if (logininfo != null)
                                {
                                    // sgurl is set before startCBReplicator, and the credentials
                                    // come from the same saved LoginInfo, so the restart uses the
                                    // stored endpoint. If no login is stored, nothing is
                                    // restarted.
                                    AppData.sgurl = logininfo.sgurl;
                                    CouchbaseReplicator.startCBReplicator(logininfo.username, logininfo.password);
                                }
                            }
                            else if (AppData.ReplicationStatus == "Offline")
                            {
                                LoginInfo logininfo = restDB.GetLoginInfo();

                                if (logininfo != null)
                                {
                                    AppData.sgurl = logininfo.sgurl;
                                    CouchbaseReplicator.startCBReplicator(logininfo.username, logininfo.password);
                                }
                            }
                            else if (AppData.ReplicationStatus == "Error")
                            {
                                LoginInfo logininfo = restDB.GetLoginInfo();

                                if (logininfo != null)
                                {

                                    AppData.sgurl = logininfo.sgurl;
                                    CouchbaseReplicator.startCBReplicator(logininfo.username, logininfo.password);
                                }
                            }

                        }
                        catch (Exception e)
                        {
                            Console.WriteLine("0");
                        }
                        finally
                        {
                            await loading.DismissAsync();
                        }

                    }
                    else
                    {
                        test.IsVisible = true;
                    }

                }
                catch (Exception e)
                {
                    Console.WriteLine("0");
                }


            });


        }

        /// <summary>
        /// Removes the subscription added in OnAppearing, so a page that is no longer shown does
        /// not react to connection changes. It also keeps repeated appearances from stacking
        /// handlers.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
        }

        /// <summary>
        /// Taps with no item are ignored. The lookup runs against selItem.files rather than the
        /// bound collection, matching on filename.
        /// </summary>
        private void attFileList_OnTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item == null)
                return;
            // The async method is not awaited, so the row is deselected at once while the file is
            // still loading.
            LogsAttFileListDisplayDetails(sender, e, selItem.files);

            ((ListView)sender).SelectedItem = null; // de-select the row
        }

        /// <summary>
        /// Finds the first attachment whose filename equals the tapped item's and reads its
        /// Couchbase document. It extracts the file bytes, saves them under a platform-specific
        /// folder and navigates to a viewer. The return after a match means that if two attachments
        /// share a filename, only the first is used.
        /// </summary>
        public async void LogsAttFileListDisplayDetails(object sender, ItemTappedEventArgs e, List<FilesModel> filesModels) //For List of files attached
        {
            // The finally block dismisses this dialog on every path, including the early return
            // and any caught exception.
            var loading = await MaterialDialog.Instance.LoadingDialogAsync(message: "Loading...", configuration: AppData.loadingDialogConfiguration);

            try
            {
                string selectedFileName = (e.Item as FilesModel).filename;

                if (filesModels != null)
                {
                    foreach (FilesModel fileItem in filesModels)
                    {

                        // Entries with a null or empty filename are skipped before comparing, so
                        // they never match.
                        if (!String.IsNullOrEmpty(fileItem.filename))
                        {
                            if (String.Equals(fileItem.filename, selectedFileName))
                            {
                                bool isImage = false;
                                bool isPdf = false;
                                bool isPlainText = false;
                                bool isRtf = false;

                                bool isDoc = false;
                                bool isDocx = false;

                                string attachmentDocId = fileItem.fileid;

                                string fType = fileItem.filetype;

                                // Splits the MIME type at the first slash. For "image/png", n is
                                // 5, contentType is "image/" (slash kept) and mimeType is "png".
                                // With no slash, n is -1, so contentType is empty and mimeType is
                                // the whole string.
                                int n = fType.IndexOf('/');

                                string contentType = fType.Substring(0, n + 1);
                                string mimeType = fType.Substring(n + 1);

                                // Only one flag can be set. An "application/" type sets one of the
                                // rtf, doc, pdf or docx flags by subtype, and an unmatched subtype
                                // sets none.
                                if (String.Equals(contentType.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.image)))
                                {
                                    isImage = true;
                                }
                                else if (String.Equals(contentType.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.application)))
                                {

                                    if (String.Equals(mimeType.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.rtf)))
                                    {
                                        isRtf = true;
                                    }
                                    else if (String.Equals(mimeType.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.docExt)))
                                    {
                                        isDoc = true;
                                    }
                                    else if (String.Equals(mimeType.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.pdf)))
                                    {
                                        isPdf = true;
                                    }
                                    else if (String.Equals(mimeType.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.docxExt)))
                                    {
                                        isDocx = true;
                                    }

                                }
                                else if (String.Equals(contentType.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.text)))
                                {
                                    isPlainText = true;
                                }


                                // The attachment's fileid is used as the document id in the local
                                // replicated database. A missing document shows an alert instead
                                // of opening anything.
                                Document attDocument = CouchbaseReplicator.database.GetDocument(attachmentDocId);

                                if (attDocument != null)
                                {
                                    // Each entry enumerates as a key/value pair whose text form is
                                    // "[key, value]". Characters 1 to 4 are therefore the first
                                    // four letters of the key, compared in lower case against
                                    // "file".
                                    IEnumerator docEnumerator = attDocument.GetEnumerator();
                                    // Get whole document by using a document as a dictionary with key - value mappings
                                    while (docEnumerator.MoveNext())
                                    {
                                        string documentKeyString = docEnumerator.Current.ToString();

                                        if (documentKeyString.ToLower().Substring(1, 4).Equals("file"))
                                        {
                                            // Strips the seven characters of the "[file, " prefix,
                                            // then the trailing "]", leaving only the value text.
                                            // For "[file, abc=]" this yields "abc=", which is then
                                            // decoded as base64.
                                            documentKeyString = documentKeyString.Substring(7);
                                            documentKeyString = documentKeyString.Substring(0, documentKeyString.Length - 1);
                                            //BASE64 Conversion
                                            Byte[] sourceFile = Convert.FromBase64String(documentKeyString);

                                            string SaveFileAsPath = string.Empty;
                                            string otherDrivePath = string.Empty;

                                            // On iOS the file goes to the app's MyDocuments
                                            // folder. On every other platform it goes to a fixed
                                            // folder under /storage/emulated/0, whose parent is
                                            // created first.
                                            if (Device.RuntimePlatform == Device.iOS)
                                            {

                                                // Filenames have surrounding whitespace trimmed and
                                                // every space removed before saving. For example, "
                                                // my log.pdf " is saved as "mylog.pdf", and a later
                                                // file with the same cleaned name replaces it.
                                                string outputFilePath = "";


                                                //get the document path for iOS
                                                string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
                                                // specify the filename
                                                string newFileName = fileItem.filename.Trim().Replace(" ", string.Empty);
                                                // combine path and filename to make things easier later on
                                                string filePath = CombineWithinFolder(path, newFileName);

                                                //check if the file already exists

                                                if (System.IO.File.Exists(filePath))
                                                {
                                                    //delete the file if it exist
                                                    System.IO.File.Delete(filePath);

                                                    //then save again with the new file path
                                                    System.IO.File.WriteAllBytes(filePath, sourceFile);

                                                    // The path of the written file is passed on to the
                                                    // document viewer below.
                                                    outputFilePath = filePath;
                                                }
                                                else
                                                {
                                                    //save the file to the filePath
                                                    System.IO.File.WriteAllBytes(filePath, sourceFile);
                                                    outputFilePath = filePath;
                                                }
                                                SaveFileAsPath = outputFilePath;

                                            }
                                            else
                                            {
                                                //get the document path for android

                                                otherDrivePath = @"/storage/emulated/0/JalteLor_2_0/LogDetailsFiles";

                                                // add a check to see if the directory exist and act accordingly

                                                if (!Directory.Exists(@"/storage/emulated/0/JalteLor_2_0"))
                                                {
                                                    // The parent folder is created before its
                                                    // LogDetailsFiles subfolder.
                                                    Directory.CreateDirectory(@"/storage/emulated/0/JalteLor_2_0");
                                                }


                                                // The subfolder is created only after its parent
                                                // exists.
                                                if (!Directory.Exists(otherDrivePath))
                                                {
                                                    Directory.CreateDirectory(otherDrivePath);
                                                }

                                                string newFileName = fileItem.filename.Trim().Replace(" ", string.Empty);
                                                // A file name that escapes the folder makes
                                                // CombineWithinFolder throw. The outer catch logs
                                                // that error and nothing is written or opened.
                                                SaveFileAsPath = CombineWithinFolder(otherDrivePath, newFileName);

                                                // check if the file exist
                                                if (System.IO.File.Exists(SaveFileAsPath))
                                                {
                                                    //delete the file if it exist
                                                    System.IO.File.Delete(SaveFileAsPath);

                                                    //then save again with the new file path
                                                    System.IO.File.WriteAllBytes(SaveFileAsPath, sourceFile);
                                                }
                                                else
                                                {
                                                    System.IO.File.WriteAllBytes(SaveFileAsPath, sourceFile);
                                                }

                                            }

                                            // The file has already been written before this check,
                                            // so even an unsupported type is saved to disk before
                                            // the alert. Images get the raw bytes and an empty
                                            // path; the document types also get the saved path.
                                            if (isImage)
                                            {
                                                await Navigation.PushAsync(new LogImageDetailsPage(fileItem, sourceFile, string.Empty));
                                            }
                                            else if (isPdf || isPlainText || isRtf || isDoc || isDocx)
                                            {
                                                await Navigation.PushAsync(new LogPdfDetailsPage(fileItem, sourceFile, SaveFileAsPath));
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
                                // Stops after the first matching attachment, whether it opened,
                                // showed an alert or found nothing to decode.
                                return;

                            }

                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Errors such as invalid base64, file I/O failures or a rejected path are only
                // logged; the user sees no message.
                Console.WriteLine("[LogsAttFileListDisplayDetails]: error in getting attached file: {0}", ex.Message);
            }
            finally
            {
                await loading.DismissAsync();
            }
        }

        /// <summary>
        /// Resolves fileName inside baseFolder and returns the full path, or throws
        /// UnauthorizedAccessException if the result lies outside it.
        /// </summary>
        private static string CombineWithinFolder(string baseFolder, string fileName)
        {
            // The base is normalized to exactly one trailing separator. A sibling folder such as
            // "/a/docs2" then fails the prefix test against "/a/docs/".
            string basePath = System.IO.Path.GetFullPath(baseFolder).TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
            // GetFullPath resolves ".." segments after combining, and Combine returns a rooted
            // fileName unchanged. For base "/a/docs", "../x" becomes "/a/x" and "/etc/x" stays
            // "/etc/x"; both fail the check below.
            string fullPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(basePath, fileName));
            // An ordinal comparison is used, so the match is case-sensitive and independent of
            // culture.
            if (!fullPath.StartsWith(basePath, StringComparison.Ordinal))
            {
                throw new UnauthorizedAccessException("The file name points outside the target folder.");
            }
            return fullPath;
        }






    }


}
