/*
 * Part of a page that starts data replication when the device is online and builds list cells that
 * render HTML. Connection checks connectivity and shows or hides the `test` view depending on the
 * result. When the device is online and the replication status is "Stopped", "Offline" or "Error",
 * it reloads the stored login, copies its sgurl into AppData and starts the replicator with that
 * username and password. CreateAdditionFieldsTemplate returns a DataTemplate whose cells render
 * each bound item as HTML.
 */
using System;
using Newtonsoft.Json;
using Plugin.Connectivity;
using RestSharp;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZalmeDex.Views;
using System.Net.Http;
using System.Net.Http.Headers;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Internals;
using XF.Material.Forms.UI.Dialogs;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProcessSaftyInformation : ContentPage
    {

        /// <summary>
        /// Being async void, callers cannot await it or observe failures. The outer catch absorbs
        /// any exception, including one from the connectivity check.
        /// </summary>
        private async void Connection()
        {
            try
            {
                LoginInfoDataAccess login = new LoginInfoDataAccess();
                if (CrossConnectivity.Current.IsConnected)
                {
                    // The loading dialog appears only on the online path.
                    var l = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", configuration: AppData.loadingDialogConfiguration);
                    try
                    {
                        test.IsVisible = false;
                        // All three status branches do the same work. Any other status value
                        // leaves the replicator untouched.
                        if (AppData.ReplicationStatus.Equals("Stopped"))
                        {
                            //check and statrt 
                            LoginInfo logininfo = login.GetLoginInfo();

                            // With no stored login, nothing is started and the dialog is still
                            // dismissed.
                            if (logininfo != null)
                            {
                                // sgurl is assigned before startCBReplicator is called, so it
                                // already holds the stored login's value when the replicator
                                // starts.
                                AppData.sgurl = logininfo.sgurl;
                                CouchbaseReplicator.startCBReplicator(logininfo.username, logininfo.password);
                            }
                        }
                        else if (AppData.ReplicationStatus.Equals("Offline"))
                        {
                            LoginInfo logininfo = login.GetLoginInfo();

                            if (logininfo != null)
                            {
                                AppData.sgurl = logininfo.sgurl;
                                CouchbaseReplicator.startCBReplicator(logininfo.username, logininfo.password);
                            }
                        }
                        else if (AppData.ReplicationStatus.Equals("Error"))
                        {
                            LoginInfo logininfo = login.GetLoginInfo();

                            if (logininfo != null)
                            {
                                AppData.sgurl = logininfo.sgurl;
                                CouchbaseReplicator.startCBReplicator(logininfo.username, logininfo.password);
                            }
                        }
                    }
                    catch (Exception)
                    {                             

                    }
                    // Runs after the inner catch, so the dialog closes even when a branch throws.
                    await l.DismissAsync();         
                }
                else
                {
                    // On the offline path `test` is shown and no dialog appears.
                    test.IsVisible = true;
                }
            }
            catch (Exception)
            {
            }
        }

        private DataTemplate CreateAdditionFieldsTemplate()
        {
            return new DataTemplate(() =>
            {
                var source = new HtmlWebViewSource();
                // Binding to "." uses the whole bound item as the HTML string.
                source.SetBinding(HtmlWebViewSource.HtmlProperty, ".");

                var webView = new CustomControl.AutoWebView();
                webView.Source = source;

                var grid = new Grid();
                grid.Children.Add(webView);

                // The web view sits inside a Grid that is wrapped in a ViewCell.
                return new ViewCell { View = grid };
            });
        }
    }
}
