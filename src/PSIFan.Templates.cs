/*
 * Part of a page: a button handler that, when the device is online, restarts Couchbase replication
 * from the stored login, and a factory for list cells that show each bound item as HTML in a web
 * view. The handler shows a loading dialog around the restart attempt and dismisses it in a
 * finally block, so the dialog closes even if the attempt throws. When offline, the handler only
 * makes the test element visible.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZalmeDex.CustomControl;
using ZalmeDex.Models;
using XF.Material.Forms.UI.Dialogs;
using Plugin.Connectivity;

namespace ZalmeDex
{
    public partial class PSIFan : ContentPage
    {
     
        private async void Button_ClickedAsync(object sender, EventArgs e)
        {
            try
            {
                var dataAccess = new LoginInfoDataAccess();
                if (CrossConnectivity.Current.IsConnected) // Checking Device has Internet avaibility
                {

                        var modalLoading = await MaterialDialog.Instance.LoadingDialogAsync
                         (message: "Please wait...",
                          configuration: AppData.loadingDialogConfiguration);

                        try
                    {
                        // The test element is hidden whenever the device is online, before any
                        // restart is tried.
                        this.test.IsVisible = false;

                        // Only the Stopped, Offline and Error statuses lead to a restart. Any
                        // other status leaves replication alone, though the dialog is still shown
                        // and dismissed.
                        if (AppData.ReplicationStatus == "Stopped")
                        {
                            var login = dataAccess.GetLoginInfo();

                            // If no login is stored, neither sgurl nor the replicator is touched.
                            if (login != null)
                            {
                                // sgurl is assigned before startCBReplicator is called.
                                AppData.sgurl = login.sgurl;
                                CouchbaseReplicator.startCBReplicator(login.username, login.password); // Replicating Data from Sync Gateway to Couchbase lite
                            }
                        }

                        else if (AppData.ReplicationStatus == "Offline")
                        {
                           
                            var login = dataAccess.GetLoginInfo();
                            if (login != null)
                            {
                                AppData.sgurl = login.sgurl;
                                CouchbaseReplicator.startCBReplicator(login.username, login.password); // Replicating Data from Sync Gateway to Couchbase lite
                            }

                        }

                        else if (AppData.ReplicationStatus == "Error")
                        {
                            var login = dataAccess.GetLoginInfo();

                            if (login != null)
                            {
                                AppData.sgurl = login.sgurl;
                                CouchbaseReplicator.startCBReplicator(login.username, login.password); // Replicating Data from Sync Gateway to Couchbase lite
                            }

                        }

                     
                     

                    }
                    catch (Exception ex)
                    {

                    }
                        finally
                        {
                            await modalLoading.DismissAsync();
                        }
                       
                    }

else
                {
                    this.test.IsVisible = true;
                }

                dataAccess = null;


            }
            catch (Exception ex)
            {

            }
        }

        private DataTemplate CreateAdditionFieldsTemplate()
        {
            return new DataTemplate(() =>
            {
                var htmlSource = new HtmlWebViewSource();
                // The "." path binds the whole item, so each item in the list must itself be the
                // HTML string.
                htmlSource.SetBinding(HtmlWebViewSource.HtmlProperty, new Binding("."));

                var webView = new AutoWebView();
                webView.Source = htmlSource;

                var grid = new Grid();
                grid.Children.Add(webView);

                // The web view sits inside a grid that becomes the cell's view.
                return new ViewCell { View = grid };
            });
        }
    }

}
