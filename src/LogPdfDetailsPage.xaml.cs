/*
 * Shows one attachment on a page and restarts sync when the connection comes back while the page
 * is open. The constructor sets the title, stores the path and starts GenerateDocumentView without
 * awaiting it. On Android, a path whose extension contains "pdf" opens in a pdf.js viewer bundled
 * with the app, and any other file loads in docView from a server URL built from the FilesModel.
 * On other platforms pdfView takes the path directly. OnAppearing shows or hides the offline
 * banner `test` and subscribes to App's "OnConnectionChanged" message; OnDisappearing removes that
 * subscription.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using Plugin.Connectivity;
using ZalmeDex.CustomControl;
using XF.Material.Forms.UI.Dialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalmeDex
{
    public partial class LogPdfDetailsPage : ContentPage
    {
        private byte[] filebytes;
        private string filepath;
        /// <summary>
        /// Stays a new, empty FilesModel when the constructor gets a null model, so the Android
        /// non-PDF branch still has an object to read.
        /// </summary>
        FilesModel filesmodel = new FilesModel();

        public LogPdfDetailsPage(FilesModel model, byte[] buffer, string FullFilepath = "")
        {
            InitializeComponent();
            try
            {
                if (model != null)
                {
                    pageTitle.Text = model.filename;
                    filesmodel = model;

                }
                else
                {
                    pageTitle.Text = Path.GetFileName(FullFilepath);
                }
                filebytes = buffer;
                filepath = FullFilepath;
                // On iOS only, txtwait starts visible; the finally block in GenerateDocumentView
                // hides it once loading ends.
                if (Device.RuntimePlatform == "iOS")
                {
                    txtwait.IsVisible = true;
                }
                else
                {
                    txtwait.IsVisible = false;
                }
                // This async void call is not awaited, so the constructor returns before the
                // document is shown; any errors are caught inside the method.
                GenerateDocumentView(filepath);
            }
            catch (Exception e)
            {

            }
        }

        async void GenerateDocumentView(string filepath)
        {
            var modal = await MaterialDialog.Instance.LoadingDialogAsync(message: "Loading...", configuration: AppData.loadingDialogConfiguration);
            try
            {
                if (Device.RuntimePlatform == "Android")
                {
                    // This is a case-sensitive substring test on the extension: ".pdf" goes to the
                    // viewer, but ".PDF" falls through to the docView branch.
                    if (Path.GetExtension(filepath).Contains("pdf"))
                    {
                        pdfView.IsVisible = true;
                        docView.IsVisible = false;
                        pdfView.Source = "file:///android_asset/pdfjs/web/viewer.html?file=file:///" + WebUtility.UrlEncode(filepath);
                    }
                    else
                    {
                        pdfView.IsVisible = false;
                        docView.IsVisible = true;
                        // The file type is turned into bytes with code page 28591 and then
                        // Base64-encoded, so it can sit as one segment of the server URL.
                        var b64FileType = Convert.ToBase64String(Encoding.GetEncoding(28591).GetBytes(filesmodel.filetype));
                        var stringsplit = filesmodel.filename;
                        // If the filename has no '.', LastIndexOf returns -1 and Substring(0, -1)
                        // throws; the catch below then leaves docView.Uri unset.
                        int lastindex = stringsplit.LastIndexOf('.');
                        string fileNameWithoutExtension = stringsplit.Substring(0, lastindex);
                        string extension = stringsplit.Substring(lastindex + 1);
                        // Example: filetitle "Q1" and filename "report.docx" give extension "docx"
                        // and a title segment of "Q1.docx", followed by "/report.docx".
                        var b64title = filesmodel.filetitle + "." + extension;
                        docView.Uri =  AppData.getfilefromserver + "/" + filesmodel.fileid + "/"+ b64FileType + "/" + b64title + "/" + filesmodel.filename;
                    }
                }
                else
                {
                    pdfView.IsVisible = true;
                    docView.IsVisible = false;
                    pdfView.Source = filepath;
                }

                // Only reached if the view was set up without an exception.
                AppData.showAttachment = true;
            }
            catch (Exception e)
            {
            }
            finally
            {
                // Runs on success and on failure, so the wait text and loading dialog never stay
                // on screen.
                txtwait.IsVisible = false;
                await modal.DismissAsync();
            }
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // Sets the banner from the current state, because the message handler below only
                // reacts to later changes.
                if (CrossConnectivity.Current.IsConnected)
                {
                    test.IsVisible = false;
                }
                else
                {
                    test.IsVisible = true;
                }
                // This subscription is paired with the Unsubscribe in OnDisappearing, so the
                // handler runs only while the page is shown.
                MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", async (sender) =>
                {
                    try
                    {
                        if (CrossConnectivity.Current.IsConnected)
                        {
                            var modal = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", configuration: AppData.loadingDialogConfiguration);
                            try
                            {
                                test.IsVisible = false;
                                // The Stopped, Offline and Error branches do the same thing: read
                                // the stored login, set AppData.sgurl, then start the replicator
                                // with the stored username and password. Any other status starts
                                // nothing.
                                if (AppData.ReplicationStatus == "Stopped")
                                {
                                    LoginInfoDataAccess logininfodataaccess = new LoginInfoDataAccess();
                                    LoginInfo logininfo = logininfodataaccess.GetLoginInfo();
                                    // With no stored login, replication is not restarted.
                                    if (logininfo != null)
                                    {
                                        AppData.sgurl = logininfo.sgurl;
                                        // SYNC (RESTART REPLICATION SESSION)
                                        CouchbaseReplicator.startCBReplicator(logininfo.username, logininfo.password);
                                    }
                                }
                                else if (AppData.ReplicationStatus == "Offline")
                                { //- a previously connected session that lost its connection, we can trigger replication retry.
                                    LoginInfoDataAccess logininfodataaccess = new LoginInfoDataAccess();
                                    LoginInfo logininfo = logininfodataaccess.GetLoginInfo();
                                    if (logininfo != null)
                                    {
                                        //ANOTHER WAY - SYNC Again through retrieval of stored credentials
                                        AppData.sgurl = logininfo.sgurl;
                                        CouchbaseReplicator.startCBReplicator(logininfo.username, logininfo.password);
                                    }
                                }
                                else if (AppData.ReplicationStatus == "Error")
                                {//- replication may have crashed. 
                                    LoginInfoDataAccess logininfodataaccess = new LoginInfoDataAccess();
                                    LoginInfo logininfo = logininfodataaccess.GetLoginInfo();
                                    if (logininfo != null)
                                    {
                                        //ANOTHER WAY - SYNC Again through retrieval of stored credentials
                                        AppData.sgurl = logininfo.sgurl;
                                        CouchbaseReplicator.startCBReplicator(logininfo.username, logininfo.password);
                                    }
                                }
                            }
                            catch (Exception er)
                            {
                            }
                            finally
                            {
                                // Dismisses the dialog whether or not the restart threw.
                                await modal.DismissAsync();
                            }
                        }
                        else
                        {
                            // A disconnect only shows the banner; nothing else is touched.
                            test.IsVisible = true;
                        }
                    }
                    catch (Exception)
                    {
                    }
                });
            }
            catch (Exception e)
            {
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Without this, the App message would keep calling into this page after it has left
            // the screen.
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
        }
    }
}
