using XF.Material.Forms.UI.Dialogs.Configurations;
using XF.Material.Forms.UI.Dialogs;
using Xamarin.Forms;
using System;
using Plugin.Connectivity;
using ZalmeDex.CustomControl;

namespace ZalmeDex
{
    public partial class PSIEvaporator : ContentPage
    {
        /// <summary>
        /// When online, shows a loading dialog while replication is restarted from the stored
        /// login. This happens only for Stopped, Offline or Error status. When offline, shows the
        /// offline banner (test) instead.
        /// </summary>
        private async void SetText()
        {
            
            try
            {
                LoginInfoDataAccess logininfoaccess = new LoginInfoDataAccess();
                if (CrossConnectivity.Current.IsConnected)
                {
                    IMaterialModalPage modalToDismiss = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", configuration: AppData.loadingDialogConfiguration);
                    try
                    {
                        test.IsVisible = false;
                        if (AppData.ReplicationStatus == "Stopped")
                        {
                            LoginInfo data = logininfoaccess.GetLoginInfo();
                            if (data != null)
                            {
                                AppData.sgurl = data.sgurl;
                                CouchbaseReplicator.startCBReplicator(data.username, data.password);
                            }
                        }
                        else if (AppData.ReplicationStatus == "Offline")
                        {
                            LoginInfo data = logininfoaccess.GetLoginInfo();
                            if (data != null)
                            {
                                AppData.sgurl = data.sgurl;
                                CouchbaseReplicator.startCBReplicator(data.username, data.password);
                            }
                        }
                        else if (AppData.ReplicationStatus == "Error")
                        {
                            LoginInfo data = logininfoaccess.GetLoginInfo();
                            if (data != null)
                            {
                                AppData.sgurl = data.sgurl;
                                CouchbaseReplicator.startCBReplicator(data.username, data.password);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                    // Outside the inner try, so the dialog is dismissed even when the restart
                    // throws.
                    await modalToDismiss.DismissAsync();
                }
                else
                {
                    test.IsVisible = true;
                }
                logininfoaccess = null;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Each item is an HTML string. Binding "." binds the item itself as the page's Html. The
        /// grid is wrapped in a ViewCell, which RepeaterView unwraps to its View.
        /// </summary>
        private static DataTemplate CreateHtmlItemTemplate()
        {
            return new DataTemplate(() =>
            {
                HtmlWebViewSource htmlSource = new HtmlWebViewSource();
                htmlSource.SetBinding(HtmlWebViewSource.HtmlProperty, new Binding("."));

                AutoWebView webView = new AutoWebView();
                webView.Source = htmlSource;

                Grid grid = new Grid();
                grid.Children.Add(webView);

                return new ViewCell { View = grid };
            });
        }
    }
}
