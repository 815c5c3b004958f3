/*
 * Restarts Couchbase replication when the search button is tapped and the device is online.
 * Online, it shows a loading dialog and hides the test element. If AppData.ReplicationStatus is
 * Stopped, Offline or Error, it reads the stored login info, copies its sgurl into AppData and
 * starts the replicator with the stored username and password. Offline, it only makes test
 * visible. Exceptions in either try block are caught here.
 */
using System;
using DLToolkit.Forms.Controls;
using ZalmeDex.CustomControl;
using ZalmeDex.Models;
using ZalmeDex.Services;
using Rg.Plugins.Popup.Services;
using XF.Material.Forms.UI.Dialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;

namespace ZalmeDex.Views
{
    public partial class PSIReliefDevice : ContentPage
    {
        private async void Record_Search_Clicked(object sender, EventArgs e)
        {
            try
            {
                var ldata = new LoginInfoDataAccess();
                // With no network connection, no dialog appears and no replication is attempted.
                if (CrossConnectivity.Current.IsConnected == true)
                {
                    // The inner try catches every exception, so the dismiss call after it still
                    // runs and the dialog closes even when reading login info or starting
                    // replication throws.
                    var action = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", configuration: AppData.loadingDialogConfiguration);
                    {
                        try
                        {
                            test.IsVisible = false;
                            // Only these three status strings lead to a restart; any other value
                            // leaves the replicator as it is.
                            if (AppData.ReplicationStatus == "Stopped")
                            {
                                var Info = ldata.GetLoginInfo();
                                // With no stored login info, nothing starts and the dialog just
                                // closes.
                                if (Info != null)
                                {
                                    // AppData.sgurl is updated before the start call, which
                                    // receives only the username and password.
                                    AppData.sgurl = Info.sgurl;
                                    CouchbaseReplicator.startCBReplicator(Info.username, Info.password);
                                }
                            }
                            else if (AppData.ReplicationStatus == "Offline")
                            {
                                var Info = ldata.GetLoginInfo();
                                if (Info != null)
                                {
                                    AppData.sgurl = Info.sgurl;
                                    CouchbaseReplicator.startCBReplicator(Info.username, Info.password);
                                }
                            }
                            else if (AppData.ReplicationStatus == "Error")
                            {
                                var Info = ldata.GetLoginInfo();
                                if (Info != null)
                                {
                                    AppData.sgurl = Info.sgurl;
                                    CouchbaseReplicator.startCBReplicator(Info.username, Info.password);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                        await action.DismissAsync();
                    }
                }
                else test.IsVisible = true;
                ldata = null;
            }
            catch (Exception ex)
            {

            }
        }

    }


}
