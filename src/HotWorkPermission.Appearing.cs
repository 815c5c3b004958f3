/*
 * When the page appears and the device has a connection, a loading dialog is shown and, if the
 * stored replication status is "Stopped", "Offline" or "Error", the saved login is read back and
 * the Couchbase replicator is started with its username and password. Without a connection, only
 * the test view is shown. Any exception ends in the empty outer catch, so the page appears either
 * way.
 */
using System;
using Xamarin.Forms;
using Couchbase.Lite;
using Couchbase.Lite.Query;
using Newtonsoft.Json;
using XF.Material.Forms.UI.Dialogs;
using DLToolkit.Forms.Controls;
using Plugin.Connectivity;

namespace ZalmeDex
{
    public partial class HotWorkPermission : ContentPage
    {
        protected override async void OnAppearing()
        {
            LoginInfoDataAccess infoDataAccess = new LoginInfoDataAccess();
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    // The dialog stays up for the whole status check and is dismissed only after
                    // it, whether or not that check threw.
                    IMaterialModalPage dialog = await MaterialDialog.Instance.LoadingDialogAsync("Please wait...", AppData.loadingDialogConfiguration);

                    // Holding the exception here lets the dialog be dismissed first; throwing
                    // straight out of the inner try would skip the dismiss and leave the dialog
                    // open.
                    Exception exception = null;
                    try
                    {
                        test.IsVisible = false;
                        // All three statuses take the same steps; any other status value leaves
                        // the replicator as it is.
                        if (AppData.ReplicationStatus == "Stopped")
                        {
                            LoginInfo infos = infoDataAccess.GetLoginInfo();
                            // With no saved login, nothing is started and the dialog simply
                            // closes.
                            if (infos != null)
                            {
                                AppData.sgurl = infos.sgurl;
                                CouchbaseReplicator.startCBReplicator(infos.username, infos.password);
                            }
                        }
                        else if (AppData.ReplicationStatus == "Offline")
                        {
                            LoginInfo infos = infoDataAccess.GetLoginInfo();
                            if (infos != null)
                            {
                                AppData.sgurl = infos.sgurl;
                                CouchbaseReplicator.startCBReplicator(infos.username, infos.password);
                            }
                        }
                        else if (AppData.ReplicationStatus == "Error")
                        {
                            LoginInfo infos = infoDataAccess.GetLoginInfo();
                            if (infos != null)
                            {
                                AppData.sgurl = infos.sgurl;
                                CouchbaseReplicator.startCBReplicator(infos.username, infos.password);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        exception = ex;
                    }

                    await dialog.DismissAsync();

                    // The rethrown exception is caught by the empty outer catch, so it is dropped
                    // once the dialog is gone.
                    if (exception != null)
                        throw exception;
                }
                else
                {
                    test.IsVisible = true;
                }
            }
            catch (Exception ex)
            {

            }
            finally
            {
                infoDataAccess = null;
            }
        }
    }
}
