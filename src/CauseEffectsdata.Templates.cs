/*
 * Restarts sync replication from stored login details when the device is online, and builds a list
 * cell template that renders each item as HTML. On connection, a loading dialog covers the restart
 * attempt and the `test` view is hidden. Without a connection, no dialog is shown and the `test`
 * view is made visible instead.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZalmeDex.CustomControl;
using Plugin.Connectivity;
using XF.Material.Forms.UI.Dialogs;
using Plugin.Connectivity.Abstractions;
using Xamarin.Essentials;
using System.Runtime.ExceptionServices;

namespace ZalmeDex
{
    public partial class CauseEffectsdata : ContentPage
    {

        /// <summary>
        /// Exceptions from any step end in the outer catch, which discards them, so callers never
        /// see a failure.
        /// </summary>
        private async void Connection()
        {
            LoginInfoDataAccess _LiDA = new LoginInfoDataAccess();

            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    var loadingPage = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", configuration: AppData.loadingDialogConfiguration);
                    // Holds an exception from the restart so the dialog can be dismissed first and
                    // the error rethrown with its original stack trace.
                    ExceptionDispatchInfo capturedException = null;
                    try
                    {
                        test.IsVisible = false;
                        // The "Stopped", "Offline" and "Error" statuses take identical steps, and
                        // any other status leaves the replicator untouched.
                        if (AppData.ReplicationStatus == "Stopped")
                        {
                            var row = _LiDA.GetLoginInfo();
                            // With no stored login row, nothing is started and the dialog simply
                            // closes.
                            if (row != null)
                            {
                                AppData.sgurl = row.sgurl;
                                // `sgurl` is set before the replicator starts.
                                CouchbaseReplicator.startCBReplicator(row.username, row.password);

                            }
                        }
                        else if (AppData.ReplicationStatus == "Offline")
                        {
                            var row = _LiDA.GetLoginInfo();
                            if (row != null)
                            {
                                AppData.sgurl = row.sgurl;
                                CouchbaseReplicator.startCBReplicator(row.username, row.password);

                            }
                        }
                        else if (AppData.ReplicationStatus == "Error")
                        {
                            var row = _LiDA.GetLoginInfo();
                            if (row != null)
                            {
                                AppData.sgurl = row.sgurl;
                                CouchbaseReplicator.startCBReplicator(row.username, row.password);

                            }
                        }
                    }
                    catch (Exception ex) { capturedException = ExceptionDispatchInfo.Capture(ex); }
                    // Runs whether or not the restart threw, so the dialog cannot stay open.
                    await loadingPage.DismissAsync();

                    capturedException?.Throw(); //throw ExceptionDispatchInfo if it isn't null
                }
                else
                {
                    test.IsVisible = true;
                }
                _LiDA = null;
            }
            catch (Exception)
            {
            }
         }

        private static DataTemplate CreateMultipleEffectsTemplate()
        {
            return new DataTemplate(() =>
            {
                var htmlSource = new HtmlWebViewSource();
                // Path "." binds the whole list item, so each item is used directly as the page's
                // HTML.
                htmlSource.SetBinding(HtmlWebViewSource.HtmlProperty, new Binding("."));

                var webView = new AutoWebView();
                webView.Source = htmlSource;

                var grid = new Grid();
                grid.Children.Add(webView);

                // The grid wraps the web view as the cell's content.
                return new ViewCell { View = grid };
            });
        }
    }

}
