/*
 * Restarts data replication when the user asks to resume sync. With a connection, it shows a
 * loading dialog and hides the test element. If AppData.ReplicationStatus is "Stopped", "Offline"
 * or "Error", it copies the stored sgurl into AppData and starts the Couchbase replicator with the
 * stored username and password. Without a connection, it only shows the test element.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RestSharp;
using DLToolkit.Forms.Controls;
using Xamarin.Forms.PancakeView;
using Newtonsoft.Json;
using ZalmeDex.Views;
using ZalmeDex.Models;
using XF.Material.Forms.UI;
using XF.Material.Forms.ResourceLoaders;
using XF.Material.Forms.UI.Dialogs;
using XLabs.Ioc;
using XLabs.Platform.Device;
using Plugin.Connectivity;
using Couchbase.Lite;
using Couchbase.Lite.DI;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OperatorRounds : ContentPage
    {
        /// <summary>
        /// Async void event handler; the outer try keeps exceptions from the data-access setup or
        /// the connectivity check from escaping the handler.
        /// </summary>
        private async void ResumeSync(object sender, EventArgs e)
        {
            try
            {
                LoginInfoDataAccess loginInfoDataAccess = new LoginInfoDataAccess();
                if (CrossConnectivity.Current.IsConnected)
                {
                    // The dialog is dismissed in the finally block, so it closes even when reading
                    // the login or starting replication throws.
                    var modal = await MaterialDialog.Instance.LoadingDialogAsync("Please wait...", AppData.loadingDialogConfiguration);
                    try
                    {
                        // Hides the element that the no-connection branch makes visible, so it
                        // clears once a connected attempt runs.
                        test.IsVisible = false;
                        // These three statuses get identical handling; any other status value
                        // starts nothing, and the dialog simply opens and closes.
                        if (AppData.ReplicationStatus == "Stopped")
                        {
                            LoginInfo r = loginInfoDataAccess.GetLoginInfo();
                            // With no stored login, nothing is started and the status stays as it
                            // was.
                            if (r != null)
                            {
                                AppData.sgurl = r.sgurl;
                                CouchbaseReplicator.startCBReplicator(r.username, r.password);
                            }
                        } else  if (AppData.ReplicationStatus == "Offline")
                        {
                            LoginInfo r = loginInfoDataAccess.GetLoginInfo();
                            if (r != null)
                            {
                                AppData.sgurl = r.sgurl;
                                CouchbaseReplicator.startCBReplicator(r.username, r.password);
                            }
                        }
                        else if(AppData.ReplicationStatus == "Error")
                        {
                            LoginInfo r = loginInfoDataAccess.GetLoginInfo();
                            if (r != null)
                            {
                                AppData.sgurl = r.sgurl;
                                CouchbaseReplicator.startCBReplicator(r.username, r.password);
                            }
                        }

                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        await modal.DismissAsync();
                    }
                }
                else
                {
                    // No connection: the dialog is not shown and replication is not touched.
                    test.IsVisible = true;
                }
                loginInfoDataAccess = null;
            }
            catch (Exception ex)
            {
            }
        }
    }
}
