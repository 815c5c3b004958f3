/*
 * Shows one refrigeration oil log entry read-only and lets the user open its attached files. The
 * constructor copies the log's fields into labels and binds its file list to the attachment
 * ListView. While the page is visible, a MessagingCenter subscription reacts to connectivity
 * changes by toggling the offline banner and restarting Couchbase replication with the stored
 * login. Tapping an attachment finds the first file entry with that name, loads its document from
 * the local Couchbase database and decodes the Base64 content. It then writes the bytes to device
 * storage and opens an image or document viewer page.
 */
using Couchbase.Lite;
using ZalmeDex.Views;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using XF.Material.Forms.UI.Dialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using Plugin.Connectivity;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RefrigerationLogDetailPage : ContentPage
    {
        /// <summary>
        /// The log passed to the constructor, kept so the tap handler can search its files list.
        /// </summary>
        private RefrigerationOilLogsModel selItem;
        /// <summary>
        /// Stays null when the log has no files list, and then the attachment ListView gets no
        /// ItemsSource.
        /// </summary>
        public ObservableCollection<FilesModel> fileModelList { get; set; }

        public RefrigerationLogDetailPage(RefrigerationOilLogsModel item)
        {
            InitializeComponent();

            Title = "Refrigeration Oil Log";
            // The whole log is the binding context, so XAML bindings can read it alongside the
            // labels set in code.
            BindingContext = item;

            selItem = item;

            txtTypeOil.Text = item.typeoil;
            txtEquipmentTag.Text = item.eqpTagNo;
            txtAction.Text = item.action;
            txtQuantity.Text = item.quantity;
            // Only the first ten characters of the created date are shown; a shorter value is
            // shown as it is.
            if (item.dateCreated.Length > 10)
                txtDate.Text = item.dateCreated.Substring(0, 10);
            else
                txtDate.Text = item.dateCreated;

            List<FilesModel> attFile = item.files;

            if (attFile != null)
            {
                // Each attachment is copied into an ObservableCollection, so items added to it
                // later show in the list.
                fileModelList = new ObservableCollection<FilesModel>();
                foreach (FilesModel _files in attFile)
                    fileModelList.Add(_files);

                attFileList.ItemsSource = fileModelList;
            }
        }

        protected override void OnAppearing()
        {
            // The banner named test is visible only while offline, both on appearing and in the
            // connection handler.
            base.OnAppearing();

            // check for connection status =========
            if (CrossConnectivity.Current.IsConnected) //check for the internet connection
                test.IsVisible = false;
            else
                test.IsVisible = true;

            // Subscribed here and removed in OnDisappearing, so connectivity changes are handled
            // only while this page is on screen.
            MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", async (sender) => {
                try
                {
                    var loginInfoAccess = new LoginInfoDataAccess();

                    if (CrossConnectivity.Current.IsConnected) //check for the internet connection
                    {
                        //show progress dialog =========
                        var progressDialog = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", configuration: AppData.loadingDialogConfiguration);

                        try
                        {
                            test.IsVisible = false;

                            // The Stopped, Offline and Error statuses each restart replication
                            // with the saved login and sync URL; any other status leaves
                            // replication running as it is.
                            if (AppData.ReplicationStatus == "Stopped")
                            {
                                LoginInfo loginInfo = loginInfoAccess.GetLoginInfo();

                                // With no saved login, nothing is started and only the loading
                                // dialog is shown and dismissed.
                                if (loginInfo != null)
                                {
                                    AppData.sgurl = loginInfo.sgurl;
                                    CouchbaseReplicator.startCBReplicator(loginInfo.username, loginInfo.password);
                                }
                            }
                            else if (AppData.ReplicationStatus == "Offline")
                            {
                                LoginInfo loginInfo = loginInfoAccess.GetLoginInfo();

                                if (loginInfo != null)
                                {
                                    AppData.sgurl = loginInfo.sgurl;
                                    CouchbaseReplicator.startCBReplicator(loginInfo.username, loginInfo.password);
                                }
                            }
                            else if (AppData.ReplicationStatus == "Error")
                            {
                                LoginInfo loginInfo = loginInfoAccess.GetLoginInfo();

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
                            // The dialog is dismissed in finally, so a failed restart never leaves
                            // it on screen.
                            await progressDialog.DismissAsync();
                        }
                        //===============================
                    }
                    else
                        test.IsVisible = true;

                    loginInfoAccess = null;
                }
                catch (Exception ex)
                {
                }
            });
            //=====================================
        }
        
        /// <summary>
        /// Removing the subscription here pairs with OnAppearing, so the handler never touches this
        /// page's controls after it leaves the screen.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
        }

        private void attFileList_OnTapped(object sender, ItemTappedEventArgs e)
        {
            // Ignores taps that carry no item.
            if (e.Item == null)
                return;

            // The call is not awaited, so the selection is cleared at once while the file is still
            // loading.
            LogsAttFileListDisplayDetails(sender, e, selItem.files);

            ((ListView)sender).SelectedItem = null;
        }

        /// <summary>
        /// Matches the tapped item to filesModels by filename, then uses that entry's fileid and
        /// filetype to load and classify the file.
        /// </summary>
        async public void LogsAttFileListDisplayDetails(object sender, ItemTappedEventArgs e, List<FilesModel> filesModels)
        {
            var progressDialog = await MaterialDialog.Instance.LoadingDialogAsync(message: "Loading...", configuration: AppData.loadingDialogConfiguration);
            // Holds only the tapped file's name; the file id and type come from the matching entry
            // in filesModels.
            string filename = (e.Item as FilesModel).filename;

            try
            {
                if (filesModels != null)
                {
                    foreach (var fileItem in filesModels)
                    {
                        // Empty filenames never match, and the break below means only the first
                        // entry with the tapped name is opened.
                        if (!string.IsNullOrEmpty(fileItem.filename) && string.Equals(fileItem.filename, filename))
                        {
                            bool isImage = false, isPdf = false, isPlainText = false, isRtf = false, isDoc = false, isDocx = false;
                            var fileId = fileItem.fileid;

                            var contentType = fileItem.filetype;
                            //To disply the attach file we'll set the bool value accordingly to smae action can be taken for downloading the file
                            var indexOfSubString = contentType.IndexOf('/');
                            // The media type keeps its slash. For "image/png", IndexOf gives 5, so
                            // mediaType is "image/" and subType is "png". With no slash, IndexOf
                            // is -1, mediaType is empty and subType is the whole string.
                            var mediaType = contentType.Substring(0, indexOfSubString + 1);
                            var subType = contentType.Substring(indexOfSubString + 1);

                            // The media and sub types are lowercased and compared with the enum
                            // descriptions. A type that matches none leaves every flag false, and
                            // the file ends in the cannot-be-displayed alert.
                            if (string.Equals(mediaType.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.image)))
                                isImage = true;
                            else if (string.Equals(mediaType.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.application)))
                            {
                                if (string.Equals(subType.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.rtf)))
                                    isRtf = true;
                                else if (string.Equals(subType.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.docExt)))
                                    isDoc = true;
                                else if (string.Equals(subType.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.pdf)))
                                    isPdf = true;
                                else if (string.Equals(subType.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.docxExt)))
                                    isDocx = true;
                            }
                            else if (string.Equals(mediaType.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.text)))
                                isPlainText = true;

                            // The file's content is a separate Couchbase document whose id is the
                            // attachment's fileid.
                            var docEnumerator = CouchbaseReplicator.database.GetDocument(fileId);
                            if (docEnumerator != null)
                            {
                                Document doc = docEnumerator;

                                // A Couchbase document enumerates as key/value pairs, and each
                                // pair's ToString has the form "[key, value]". Characters 1 to 4
                                // therefore test whether the key starts with "file".
                                foreach (var strItem in doc)
                                {
                                    var text = strItem.ToString();
                                    if (text.ToLower().Substring(1, 4).Equals("file"))
                                    {
                                        // Removes the seven-character prefix "[file, " and then
                                        // the closing bracket. "[file, <base64>]" becomes
                                        // "<base64>". This cut is correct only when the key is
                                        // exactly "file".
                                        text = text.Substring(7);
                                        text = text.Substring(0, text.Length - 1);

                                        // FromBase64String throws on malformed text, and the outer
                                        // catch only logs it.
                                        byte[] bytes = Convert.FromBase64String(text);

                                        string imagePath = string.Empty;
                                        string extenStoragePath = string.Empty;

                                        // On iOS the file goes to the app's documents folder;
                                        // every other platform uses the fixed external-storage
                                        // folder below.
                                        if (Xamarin.Forms.Device.OS == TargetPlatform.iOS)
                                        {
                                            string pdfpath = "";
                                            string folderPath = System.Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                                            // Spaces are removed and any directory part is
                                            // dropped, so the name cannot point outside the target
                                            // folder.
                                            string myfilename = System.IO.Path.GetFileName(fileItem.filename.Trim().Replace(" ", string.Empty));
                                            string path = System.IO.Path.Combine(folderPath, myfilename);
                                            // An existing file with the same name is deleted and
                                            // written again, so the newest content always replaces
                                            // it.
                                            if (System.IO.File.Exists(path))
                                            {
                                                System.IO.File.Delete(path);
                                                System.IO.File.WriteAllBytes(path, bytes);
                                                pdfpath = path;
                                            }
                                            else
                                            {
                                                System.IO.File.WriteAllBytes(path, bytes);
                                                pdfpath = path;
                                            }
                                            imagePath = pdfpath;
                                        }
                                        else
                                        {
                                            // The parent folder is created first, then the
                                            // LogDetailsFiles subfolder inside it.
                                            extenStoragePath = "/storage/emulated/0/JalteLor_2_0/LogDetailsFiles";
                                            if (!System.IO.Directory.Exists("/storage/emulated/0/JalteLor_2_0"))
                                                System.IO.Directory.CreateDirectory("/storage/emulated/0/JalteLor_2_0");

                                            if (!System.IO.Directory.Exists(extenStoragePath))
                                                System.IO.Directory.CreateDirectory(extenStoragePath);

                                            var myfilename = System.IO.Path.GetFileName(fileItem.filename.Trim().Replace(" ", string.Empty));
                                            imagePath = System.IO.Path.Combine(extenStoragePath, myfilename);

                                            if (System.IO.File.Exists(imagePath))
                                            {
                                                System.IO.File.Delete(imagePath);
                                                System.IO.File.WriteAllBytes(imagePath, bytes);
                                            }
                                            else
                                                System.IO.File.WriteAllBytes(imagePath, bytes);
                                        }
                                        // Images are passed only the bytes. PDF, plain text, RTF,
                                        // DOC and DOCX files also get the path of the copy just
                                        // written.
                                        if (isImage)
                                            await Navigation.PushAsync(new LogImageDetailsPage(fileItem, bytes, ""));
                                        else if (isPdf || isPlainText || isRtf || isDoc || isDocx)
                                            await Navigation.PushAsync(new LogPdfDetailsPage(fileItem, bytes, imagePath));
                                        else
                                            await DisplayAlert("Alert", "The selected file cannot be displayed.", "OK");
                                    }
                                }
                            }
                            else
                                await DisplayAlert("Alert", "Document not found.", "OK");

                            // Stops the search after the first matching entry, whether or not its
                            // document was found.
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any error is only written to the console; the user sees the dialog close and
                // nothing else.
                Console.WriteLine("[LogsAttFileListDisplayDetails]: error in getting attached file: {0}", ex.Message);
            }
            finally
            {
                // Runs on every path, including the case where nothing matched, so the loading
                // dialog always closes.
                await progressDialog.DismissAsync();
            }
        }
    }
}
