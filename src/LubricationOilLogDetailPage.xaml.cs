/*
 * Shows one lubrication oil log entry, copying the model's fields into labels and its attached
 * files into a list. Tapping an attachment finds it by file name in the model's files, loads the
 * Couchbase document named by its fileid, base64-decodes the "file" entry, writes the bytes to a
 * device folder and opens an image or document viewer page. While the page is visible it listens
 * for the app's "OnConnectionChanged" message. That message toggles the element named test and
 * restarts replication when the status is Stopped, Offline or Error. OnAppearing subscribes and
 * OnDisappearing unsubscribes, so the handler only runs while the page is shown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Couchbase.Lite;
using Plugin.Connectivity;
using XF.Material.Forms.UI.Dialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LubricationOilLogDetailPage : ContentPage
    {
        /// <summary>
        /// Kept so the tap handler can search the model's own files list rather than the bound
        /// collection.
        /// </summary>
        private LubricationOilModel selItem;
        /// <summary>
        /// Stays null when the model has no files, in which case the list view gets no ItemsSource.
        /// </summary>
        public ObservableCollection<FilesModel> fileModelList { get; set; }
        public LubricationOilLogDetailPage(LubricationOilModel item)
        {
            InitializeComponent();

            Title = "Lubrication Log";
            BindingContext = item;
            selItem = item;

            txtTypeOil.Text = item.typeoil;
            txtEquipmentTag.Text = item.eqpTagNo;
            txtAction.Text = item.action;
            txtQuantity.Text = item.quantity;
            
            // dateCreated must be non-null because Length is read directly. A 19-character
            // timestamp is cut to its first 10 characters, while values of 10 characters or fewer
            // are shown whole.
            if (item.dateCreated.Length > 10)
            {
                txtDate.Text = item.dateCreated.Substring(0, 10);
            }
            else
            {
                txtDate.Text = item.dateCreated;
            }

            // The files are copied one by one into a new collection rather than bound to the
            // model's list directly.
            if (item.files != null)
            {
                fileModelList = new ObservableCollection<FilesModel>();

                foreach (var x in item.files)
                {
                    fileModelList.Add(x);
                }

                attFileList.ItemsSource = fileModelList;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The initial indicator state is set here because the message below only arrives on
            // later connectivity changes.
            if (CrossConnectivity.Current.IsConnected)
            {
                test.IsVisible = false;
            }
            else
            {
                test.IsVisible = true;
            }

            // A new subscription is made on every appearance and is removed in OnDisappearing,
            // which keeps at most one active handler for this page.
            MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", async (sender) =>
            {
                try
                {
                    LoginInfoDataAccess loginInfoDataAccessObj = new LoginInfoDataAccess();
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        // The loading dialog is dismissed in the finally block, so it closes even
                        // when reading login info or starting replication throws.
                        var loading = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", configuration: AppData.loadingDialogConfiguration);
                        try
                        {
                            test.IsVisible = false;
                            // Stopped, Offline and Error all take the same restart path. Any other
                            // status leaves replication as it is.
                            if (AppData.ReplicationStatus == "Stopped")
                            {
                                var loginInfo = loginInfoDataAccessObj.GetLoginInfo();
                                // With no stored login info, nothing is started and only the
                                // dialog is shown and dismissed.
                                if (loginInfo != null)
                                {
                                    AppData.sgurl = loginInfo.sgurl;
                                    CouchbaseReplicator.startCBReplicator(loginInfo.username, loginInfo.password);
                                }
                            }
                            else if (AppData.ReplicationStatus == "Offline")
                            {
                                var loginInfo = loginInfoDataAccessObj.GetLoginInfo();
                                if (loginInfo != null)
                                {
                                    AppData.sgurl = loginInfo.sgurl;
                                    CouchbaseReplicator.startCBReplicator(loginInfo.username, loginInfo.password);
                                }
                            }
                            else if (AppData.ReplicationStatus == "Error")
                            {
                                var loginInfo = loginInfoDataAccessObj.GetLoginInfo();
                                if (loginInfo != null)
                                {
                                    AppData.sgurl = loginInfo.sgurl;
                                    CouchbaseReplicator.startCBReplicator(loginInfo.username, loginInfo.password);
                                }
                            }
                        }
                        catch (Exception)
                        {

                        }
                        finally
                        {
                            await loading.DismissAsync();
                        }
                    }
                    else
                    {
                        // While disconnected, only the indicator is shown and replication is not
                        // touched.
                        test.IsVisible = true;
                    }
                    loginInfoDataAccessObj = null;
                }
                catch (Exception)
                {

                }
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Removing the subscription stops connection changes from updating this page once it
            // is hidden.
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
        }

        private void attFileList_OnTapped(object sender, ItemTappedEventArgs e)
        {
            // Null items are ignored, so nothing happens and no loading dialog is shown.
            if (e.Item == null)
                return;

            // The lookup uses the model's files list, matched by file name, not the tapped item's
            // own fields.
            LogsAttFileListDisplayDetails(sender, e, this.selItem.files);

            ((ListView)sender).SelectedItem = null;
        }

        /// <summary>
        /// This is async void, so callers cannot await it. Exceptions inside the try block are only
        /// logged, and the loading dialog is always dismissed in the finally block.
        /// </summary>
        public async void LogsAttFileListDisplayDetails(object sender, ItemTappedEventArgs e, List<FilesModel> filesModels)
        {
            var loading = await MaterialDialog.Instance.LoadingDialogAsync(message: "Loading...", configuration: AppData.loadingDialogConfiguration);
            string searchItem = (e.Item as FilesModel).filename;
            try
            {
                if (filesModels != null)
                {
                    foreach (var fileItem in filesModels)
                    {
                        // File names are compared case-sensitively with an exact match, and
                        // entries with empty names are skipped. Only the first match is handled
                        // because of the break below.
                        if (!String.IsNullOrEmpty(fileItem.filename) && string.Equals(fileItem.filename, searchItem))
                        {
                            bool isImage = false;
                            bool isPdf = false;
                            bool isPlainText = false;
                            bool isRtf = false;
                            bool isDoc = false;
                            bool isDocx = false;

                            string docId = fileItem.fileid;
                            string mimeType = fileItem.filetype;
                            // For "image/png", index is 5, so type becomes "image/" (keeping the
                            // slash) and subType becomes "png". A value without '/' gives index
                            // -1, an empty type and the whole string as subType.
                            var index = mimeType.IndexOf('/');
                            string type = mimeType.Substring(0, index + 1);
                            string subType = mimeType.Substring(index + 1);

                            // Only the two parts are lower-cased before comparing, so the enum
                            // descriptions are compared exactly as returned.
                            if (string.Equals(type.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.image)))
                            {
                                isImage = true;
                            }
                            else if (string.Equals(type.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.application)))
                            {
                                // Only four application subtypes set a flag. Any other subtype
                                // leaves every flag false, which leads to the "cannot be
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
                                isPlainText = true;
                            }

                            // The attachment's fileid is used as the Couchbase document id.
                            Document doc = CouchbaseReplicator.database.GetDocument(docId);

                            if (doc != null)
                            {
                                var docEnumerator = doc.GetEnumerator();

                                while (docEnumerator.MoveNext())
                                {
                                    // Each entry is a key/value pair whose ToString has the form
                                    // "[key, value]".
                                    string base64 = docEnumerator.Current.ToString();

                                    // Characters 1 to 4 are the start of the key, so keys
                                    // beginning with "file" in any case pass. An entry string
                                    // shorter than 5 characters throws here, and the outer catch
                                    // logs it.
                                    if (base64.ToLower().Substring(1, 4).Equals("file"))
                                    {
                                        // Skipping 7 characters removes "[file, " and the next
                                        // line drops the closing "]". For example, "[file,
                                        // <data>]" leaves "<data>". This slicing is exact only
                                        // when the key is exactly "file".
                                        base64 = base64.Substring(7);
                                        base64 = base64.Substring(0, base64.Length - 1);

                                        var bytes = Convert.FromBase64String(base64);
                                        string targetFile = string.Empty;
                                        string folderName = string.Empty;

                                        // On iOS the file goes to the Documents folder. Every
                                        // other platform uses the fixed external storage path
                                        // below.
                                        if (Device.OS == TargetPlatform.iOS)
                                        {
                                            string contentName = "";
                                            var recordingFolder =
                                                System.Environment.GetFolderPath(System.Environment.SpecialFolder
                                                    .MyDocuments);
                                            // All spaces are removed from the name, so "oil
                                            // report.pdf" is saved as "oilreport.pdf".
                                            var path = fileItem.filename.Trim().Replace(" ", string.Empty);


                                            // This throws if the name resolves outside the folder.
                                            // The outer catch then logs it and no page opens.
                                            var iosTargetFile = CombineWithinFolder(recordingFolder, path);

                                            // Both branches end with the bytes written and
                                            // contentName set to the same path.
                                            if (File.Exists(iosTargetFile))
                                            {
                                                File.Delete(iosTargetFile);
                                                File.WriteAllBytes(iosTargetFile, bytes);
                                                contentName = iosTargetFile;

                                            }
                                            else
                                            {
                                                File.WriteAllBytes(iosTargetFile, bytes);
                                                contentName = iosTargetFile;
                                            }

                                            targetFile = contentName;

                                        }
                                        else
                                        {
                                            #region editing
                                            folderName = "/storage/emulated/0/JalteLor_2_0/LogDetailsFiles";

                                            // The parent folder is ensured before the
                                            // LogDetailsFiles subfolder inside it.
                                            if (!Directory.Exists("/storage/emulated/0/JalteLor_2_0"))
                                            {
                                                Directory.CreateDirectory("/storage/emulated/0/JalteLor_2_0");
                                            }
                                            if (!Directory.Exists(folderName))
                                            {
                                                Directory.CreateDirectory(folderName);
                                            }

                                            string withoutSpacesNewFileName = fileItem.filename.Trim().Replace(" ", string.Empty);

                                            targetFile = CombineWithinFolder(folderName, withoutSpacesNewFileName);

                                            if (File.Exists(targetFile))
                                            {
                                                File.Delete(targetFile);
                                                File.WriteAllBytes(targetFile, bytes);
                                            }
                                            else
                                            {
                                                File.WriteAllBytes(targetFile, bytes);
                                            }
                                            #endregion
                                        }

                                        // The image page receives the bytes with an empty path,
                                        // while the document page also receives the written file
                                        // path.
                                        if (isImage)
                                        {
                                            await Navigation.PushAsync(new LogImageDetailsPage(fileItem, bytes, ""));
                                        }
                                        else if (isPdf || isPlainText || isRtf || isDoc || isDocx)
                                        {
                                            await Navigation.PushAsync(new LogPdfDetailsPage(fileItem, bytes, targetFile));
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

                            // The loop stops after the first matching name, whether or not its
                            // document was found.
                            break;
                        }
                    }
                }
            }
            catch (Exception exe)
            {
                // Failures are only written to the console, and the user sees no alert.
                Console.WriteLine("[LogsAttFileListDisplayDetails]: error in getting attached file: {0}", exe.Message);
            }
            finally
            {
                await loading.DismissAsync();
            }
        }

        /// <summary>
        /// Resolves fileName against folder and returns the full path, throwing if the result is
        /// outside folder. With folder "/a/b", "x.pdf" gives "/a/b/x.pdf", while "../c" resolves to
        /// "/a/c" and throws.
        /// </summary>
        private static string CombineWithinFolder(string folder, string fileName)
        {
            string baseFull = Path.GetFullPath(folder);
            string full = Path.GetFullPath(Path.Combine(baseFull, fileName));
            // A trailing separator is added to the prefix so that a sibling such as "/a/bc" does
            // not pass the prefix test for "/a/b".
            string basePrefix = baseFull.EndsWith(Path.DirectorySeparatorChar.ToString())
                ? baseFull
                : baseFull + Path.DirectorySeparatorChar;
            // The check is ordinal and case-sensitive. A rooted fileName makes Path.Combine return
            // it unchanged, so it fails here unless it already lies inside folder.
            if (!full.StartsWith(basePrefix, StringComparison.Ordinal))
            {
                throw new InvalidOperationException("Attachment file name resolves outside the target folder.");
            }
            return full;
        }
    }
}
