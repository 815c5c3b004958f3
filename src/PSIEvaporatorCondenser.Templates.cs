/*
 * Adds a click handler that, while the device is connected, shows a loading dialog, restarts
 * Couchbase replication with the stored login when replication has stopped, gone offline or
 * failed, and then closes the dialog. When there is no connection, it shows the `test` view
 * instead. The file also builds a list item template that renders each item as HTML in an
 * `AutoWebView` inside a `ViewCell`.
 */
using System;
using Couchbase.Lite;
using Couchbase.Lite.DI;
using Couchbase.Lite.Logging;
using Couchbase.Lite.Query;
using Couchbase.Lite.Sync;
using Xamarin.Forms;
using Newtonsoft.Json;

using Xamarin.Forms.Xaml;
using ZalmeDex.CustomControl;
using Sharpnado.MaterialFrame;
using XF.Material.Forms.UI.Dialogs;
using Plugin.Connectivity;

namespace ZalmeDex
{
    public partial class PSIEvaporatorCondenser : ContentPage
    {
        async void Handle_ClickedAsync(object sender, System.EventArgs e)
        {
            try
            {
                LoginInfoDataAccess LoginInfoManager = new LoginInfoDataAccess();

                // Connectivity decides which way `test` goes: it is hidden when connected and
                // shown when not.
                if (CrossConnectivity.Current.IsConnected)
                {
                    IMaterialModalPage modal = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", configuration: AppData.loadingDialogConfiguration);

                    try
                    {
                        test.IsVisible = false;

                        // The three statuses Stopped, Offline and Error run the same restart
                        // steps. Any other status leaves replication as it is.
                        if (AppData.ReplicationStatus == "Stopped")
                        {
                            LoginInfo _login = LoginInfoManager.GetLoginInfo();
                            // Nothing starts when no login is stored, and `sgurl` keeps its
                            // previous value.
                            if (_login != null)
                            {
                                AppData.sgurl = _login.sgurl;
                                CouchbaseReplicator.startCBReplicator(_login.username, _login.password);
                            }
                        }
                        else if (AppData.ReplicationStatus == "Offline")
                        {
                            LoginInfo _login = LoginInfoManager.GetLoginInfo();
                            if (_login != null)
                            {
                                AppData.sgurl = _login.sgurl;
                                CouchbaseReplicator.startCBReplicator(_login.username, _login.password);
                            }
                        }
                        else if (AppData.ReplicationStatus == "Error")
                        {
                            LoginInfo _login = LoginInfoManager.GetLoginInfo();
                            if (_login != null)
                            {
                                AppData.sgurl = _login.sgurl;
                                CouchbaseReplicator.startCBReplicator(_login.username, _login.password);
                            }
                        }
                    }
                    catch (Exception)
                    {

                    }
                    finally
                    {
                        // The finally block closes the dialog even when the restart throws.
                        await modal.DismissAsync();
                    }
                }
                else
                {
                    test.IsVisible = true;
                }
                LoginInfoManager = null;
            }
            catch (Exception)
            {

            }
        }

        private DataTemplate CreateHtmlItemTemplate()
        {
            // The factory runs once per cell, so each cell gets its own web view and HTML source.
            return new DataTemplate(() =>
            {
                HtmlWebViewSource htmlSource = new HtmlWebViewSource();
                // Binding to "." uses the item itself as the HTML string.
                htmlSource.SetBinding(HtmlWebViewSource.HtmlProperty, new Binding("."));

                AutoWebView webView = new AutoWebView();
                webView.Source = htmlSource;

                Grid grid = new Grid();
                grid.Children.Add(webView);

                ViewCell cell = new ViewCell();
                cell.View = grid;
                return cell;
            });
        }
    }
}
