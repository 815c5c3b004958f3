/*
 * When the button is clicked while a network connection exists, a loading dialog is shown while
 * Couchbase replication is started from the stored login. This happens only if
 * AppData.ReplicationStatus reads "Stopped", "Offline" or "Error". Without a connection, the test
 * view is shown instead. Exceptions from the replication steps and from the handler as a whole are
 * caught and dropped.
 */
using System;
using FFImageLoading;
using Plugin.Connectivity;
using XF.Material.Forms.UI.Dialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Runtime.Serialization.Formatters.Binary;
using FFImageLoading.Forms;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CIIYearWiseReportViewPage : ContentPage
    {
       
        /// <summary>
        /// Being an async void event handler, it returns to the UI at each await, so the dialog can
        /// appear while the work runs.
        /// </summary>
        private async void Handle_NHCI_9YearTests_Clicked(object sender, EventArgs e)
        {
            try
            {
               

                LoginInfoDataAccess dbOperations = new LoginInfoDataAccess();

                
                if (CrossConnectivity.Current.IsConnected)
                {
                    // The dialog is created before the inner try, so the finally block dismisses
                    // it even when the replication steps throw.
                    IMaterialModalPage loading =
                        await MaterialDialog.Instance.LoadingDialogAsync("Please wait...", AppData.loadingDialogConfiguration);
                    try
                    {
                        try
                        {
                            test.IsVisible = false;

                            // All three statuses take the same steps. Any other status value only
                            // hides test and leaves replication as it is.
                            if (AppData.ReplicationStatus == "Stopped")
                            {
                                var userinfo = dbOperations.GetLoginInfo();
                                // With no stored login, sgurl keeps its old value and the
                                // replicator is not started.
                                if (userinfo != null)
                                {
                                    AppData.sgurl = userinfo.sgurl;
                                    CouchbaseReplicator.startCBReplicator(userinfo.username, userinfo.password);
                                }
                            }
                            else if (AppData.ReplicationStatus == "Offline")
                            {

                                var userinfo = dbOperations.GetLoginInfo();
                                if (userinfo != null)
                                {
                                    AppData.sgurl = userinfo.sgurl;
                                    CouchbaseReplicator.startCBReplicator(userinfo.username, userinfo.password);
                                   
                                }

                            }
                            else if (AppData.ReplicationStatus == "Error")
                            {

                                var userinfo = dbOperations.GetLoginInfo();
                                if (userinfo != null)
                                {
                                    AppData.sgurl = userinfo.sgurl;
                                    CouchbaseReplicator.startCBReplicator(userinfo.username, userinfo.password);
                                   
                                }

                            }
                        }
                        catch (Exception Nn)
                        {

                        }
                    }
                    finally
                    {
                        // Hide progress bar
                        await loading.DismissAsync();
                    }
                }
                else
                {
                    // The view is shown only when there is no connection; the connected path hides
                    // it again on the next click.
                    test.IsVisible = true;
                }



                dbOperations = null;
                
            }
            catch(Exception Nn)
            {
            }
        }
    }
}
