/*
 * When the page appears and the device is online, the `test` view is hidden and Couchbase
 * replication is restarted with the stored login, but only if `AppData.ReplicationStatus` is
 * Stopped, Offline or Error. When offline, `test` is shown instead. A loading dialog covers the
 * restart attempt. Separately, a list cell template is built that renders each item's HTML in an
 * `AutoWebView`.
 */
using ZalmeDex.CustomControl;
using ZalmeDex.Views;
using Rg.Plugins.Popup.Extensions;
using System;
using Xamarin.Forms;
using XF.Material.Forms.UI.Dialogs;

namespace ZalmeDex
{
    public partial class PSIValves : ContentPage
    {
        
        async void OnAppearingAsync(object sender, System.EventArgs e)
        {

            LoginInfoDataAccess local_access = new LoginInfoDataAccess();
            try
            {
                // Being connected decides between the restart path and simply making `test`
                // visible.
                if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {
                    // The dialog is created before the inner try, so the finally below can always
                    // dismiss it, even when restarting throws.
                    IMaterialModalPage loadingDialog = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...",
                    configuration: AppData.loadingDialogConfiguration);


                    try
                    {
                        try
                        {
                            test.IsVisible = false;
                            // The three branches run identical steps. Any other status value
                            // leaves replication as it is.
                            if (AppData.ReplicationStatus == "Stopped")
                            {
                                LoginInfo login_info = local_access.GetLoginInfo();
                                // With no stored login, nothing is started and the dialog just
                                // closes.
                                if (login_info != null)
                                {
                                    // `AppData.sgurl` is taken from the stored login before the
                                    // replicator starts with that login's username and password.
                                    AppData.sgurl = login_info.sgurl;
                                    CouchbaseReplicator.startCBReplicator(login_info.username, login_info.password);
                                }
                            }
                            else if (AppData.ReplicationStatus == "Offline")
                            {

                                LoginInfo login_info = local_access.GetLoginInfo();
                                if (login_info != null)
                                {
                                    AppData.sgurl = login_info.sgurl;
                                    CouchbaseReplicator.startCBReplicator(login_info.username, login_info.password);
                                }

                            }
                            else if (AppData.ReplicationStatus == "Error")
                            {
                                LoginInfo login_info = local_access.GetLoginInfo();
                                if (login_info != null)
                                {
                                    AppData.sgurl = login_info.sgurl;
                                    CouchbaseReplicator.startCBReplicator(login_info.username, login_info.password);
                                }


                            }
                        }
                        catch (Exception)
                        {
                        }

                    }
                    finally
                    {
                        // Dismissal sits in a finally so an exception during the restart cannot
                        // leave the dialog open.
                        await loadingDialog.DismissAsync();
                    }
                }
                else
                {
                    test.IsVisible = true;
                }

            }
            catch (Exception)
            {
            }
            finally
            {
                local_access = null;
            }

        }

        private DataTemplate CreateAdditionFieldsTemplate()
        {
            return new DataTemplate(() =>
            {
                HtmlWebViewSource htmlSource = new HtmlWebViewSource();
                // A Binding with no path binds Html to the whole binding context, so each list
                // item is used directly as the HTML string.
                htmlSource.SetBinding(HtmlWebViewSource.HtmlProperty, new Binding());

                AutoWebView webView = new AutoWebView();
                webView.Source = htmlSource;

                Grid grid = new Grid();
                grid.Children.Add(webView);

                // The Grid wraps the web view and becomes the ViewCell's content.
                return new ViewCell { View = grid };
            });
        }

    }

}
