/*
 * Restarts Couchbase replication when the device is online, showing a loading dialog while it
 * works. If the stored replication status is Stopped, Offline or Error, it reads the saved login,
 * copies its sync gateway URL into AppData.sgurl and starts the replicator with the saved
 * credentials. Any other status leaves replication alone. When offline it only shows the test
 * element. Every exception is caught and ignored, so a failed start leaves no message.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Controls;
using SQLite;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions.Abstractions;
using Xamarin.Essentials;
using Plugin.Connectivity.Abstractions;
using Couchbase.Lite;
using Plugin.Connectivity;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Sharpnado.MaterialFrame;
using ZalmeDex.Services;
using XF.Material.Forms.Models;
using XF.Material.Forms.UI.Dialogs;
using Couchbase.Lite.Mapping;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PSIVessel : ContentPage
    {
        /// <summary>
        /// Declared async void, so callers get nothing back and cannot observe failures; that is
        /// why every exception is handled inside.
        /// </summary>
        private async void ShowLoader()
        {
            try
            {
                LoginInfoDataAccess logininfo = new LoginInfoDataAccess();

                if (CrossConnectivity.Current.IsConnected)
                {
                    // The dialog is awaited here and dismissed in the finally below, so it closes
                    // even when reading the login or starting the replicator throws.
                    var loading = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", configuration: AppData.loadingDialogConfiguration);

                    try
                    {
                        try
                        {
                            this.test.IsVisible = false;

                            if (AppData.ReplicationStatus == "Stopped")
                            {
                                // A null login means none is saved, and the replicator is then not
                                // started.
                                var username = logininfo.GetLoginInfo();
                                if (username != null)
                                {
                                    // AppData.sgurl is assigned before startCBReplicator is
                                    // called, so the stored URL is already set when the replicator
                                    // starts.
                                    AppData.sgurl = username.sgurl;
                                    CouchbaseReplicator.startCBReplicator(username.username, username.password);
                                }
                            }
                            // offline
                            else if (AppData.ReplicationStatus == "Offline")
                            {
                                var username = logininfo.GetLoginInfo();
                                if (username != null)
                                {
                                    AppData.sgurl = username.sgurl;
                                    CouchbaseReplicator.startCBReplicator(username.username, username.password);
                                }

                            }
                            // error
                            else if (AppData.ReplicationStatus == "Error")
                            {
                                var username = logininfo.GetLoginInfo();
                                if (username != null)
                                {
                                    AppData.sgurl = username.sgurl;
                                    CouchbaseReplicator.startCBReplicator(username.username, username.password);
                                }

                            }
                        }
                        catch (Exception)
                        {

                            ;
                        }
                    }
                    finally
                    {
                        await loading.DismissAsync();
                    }
                }
                else
                {
                    // With no connection, only the test element is shown and no dialog or
                    // replication is attempted.
                    this.test.IsVisible = true;
                }

                logininfo = null;
            }
            catch (Exception)
            {
                ;
            }

        }
    }
}
