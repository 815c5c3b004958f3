/*
 * Part of the PSITank page that restarts Couchbase replication and builds a list cell template.
 * LoadReplicationStatus checks connectivity, shows a loading dialog, and restarts the replicator
 * with the stored login when the shared AppData.ReplicationStatus is Stopped, Offline or Error.
 * LoadDataTemplate returns a ViewCell whose web view renders the bound item as HTML.
 */
using System;
using ZalmeDex.CustomControl;
using ZalmeDex.Views;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Sharpnado.MaterialFrame;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using XF.Material.Forms.UI.Dialogs;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PSITank : ContentPage
    {
	    async void LoadReplicationStatus()
        {
            LoginInfoDataAccess _loginInfoDataAccess;
            _loginInfoDataAccess = new LoginInfoDataAccess();
            // Without a connection, no dialog is shown and replication is not touched; only the
            // test element is made visible.
            if (CrossConnectivity.Current.IsConnected)
            {

                var loading = await MaterialDialog.Instance.LoadingDialogAsync("Please wait...", AppData.loadingDialogConfiguration);

                try
                {
                    test.IsVisible = false;
                    // The Stopped, Offline and Error branches do the same thing: copy the stored
                    // sgurl into AppData, then start the replicator with the stored credentials.
                    // Any other status leaves replication running as is, and a missing login skips
                    // the restart.
                    if (AppData.ReplicationStatus == "Stopped")
                    {
                        var login = _loginInfoDataAccess.GetLoginInfo();
                        if (login != null)
                        {
                            AppData.sgurl = login.sgurl;
                            CouchbaseReplicator.startCBReplicator(login.username, login.password);
                        }
                    }
                    else if(AppData.ReplicationStatus == "Offline")
                    {
                        var login = _loginInfoDataAccess.GetLoginInfo();
                        if (login != null)
                        {
                            AppData.sgurl = login.sgurl;
                            CouchbaseReplicator.startCBReplicator(login.username, login.password);
                        }
                    }
                    else if(AppData.ReplicationStatus == "Error")
                    {
                        var login = _loginInfoDataAccess.GetLoginInfo();
                        if (login != null)
                        {
                            AppData.sgurl = login.sgurl;
                            CouchbaseReplicator.startCBReplicator(login.username, login.password);
                        }
                    }
                }
                catch (System.Exception)
                {
                }
                // This runs after the try/catch, so the loading dialog closes even when the
                // restart throws.
                await loading.DismissAsync();

            }
            else
            {
                test.IsVisible = true;

            }
            _loginInfoDataAccess = null;
        }

        object LoadDataTemplate()
        {
            var grid1 = new Grid();

            var htmlSource = new HtmlWebViewSource();
            // Binding path "." uses the whole binding context, so each item must be the HTML
            // string itself.
            htmlSource.SetBinding(HtmlWebViewSource.HtmlProperty, new Binding("."));

            var webview = new AutoWebView
            {
                Source = htmlSource,
            };
            grid1.Children.Add(webview);

            var viewCell = new ViewCell { View = grid1 };
            NameScope.SetNameScope(viewCell, new NameScope());

        
            return viewCell;
        }

    }

}
