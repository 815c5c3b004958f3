/*
 * Starts data replication when the page appears and builds the cell layout for HTML items shown on
 * the page. When the device is online, the appearing handler shows a loading dialog, hides the
 * offline view `test`, and restarts the Couchbase replicator from the saved login when replication
 * is not running. When offline, it shows `test` instead. LoadDataTemplate returns a cell whose web
 * view renders each item's bound HTML.
 */
#pragma warning disable

namespace ZalmeDex {
    
    
    public partial class PSIAirHandler : global::Xamarin.Forms.ContentPage {
        
        /// <summary>
        /// The handler is async void, so callers cannot await it. Any exception is caught here, so
        /// a failure never escapes to the caller.
        /// </summary>
        private async void OnPageAppearing(object sender, System.EventArgs e) {
            try {
                LoginInfoDataAccess infoDataAccess = new LoginInfoDataAccess();
                
                // Connectivity is checked only once, each time the page appears. A later change in
                // connection does not update `test` until the page appears again.
                if (global::Plugin.Connectivity.CrossConnectivity.Current.IsConnected) {
                    global::XF.Material.Forms.UI.Dialogs.IMaterialModalPage modalPage = await global::XF.Material.Forms.UI.Dialogs.MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", configuration: global::ZalmeDex.AppData.loadingDialogConfiguration);
                    try {
                        test.IsVisible = false;
                        
                        // The three statuses "Stopped", "Offline" and "Error" take identical
                        // steps. Any other status, such as an active one, leaves the replicator
                        // untouched.
                        if (global::ZalmeDex.AppData.ReplicationStatus == "Stopped") {
                            LoginInfo loginInfo = infoDataAccess.GetLoginInfo();
                            // With no saved login, nothing is started and the dialog is simply
                            // dismissed.
                            if (loginInfo != null) {
                                
                                global::ZalmeDex.AppData.sgurl = loginInfo.sgurl;
                                global::ZalmeDex.CouchbaseReplicator.startCBReplicator(loginInfo.username, loginInfo.password);
                            }
                        }
                        
                        
                        else if (global::ZalmeDex.AppData.ReplicationStatus == "Offline") {
                            LoginInfo loginInfo = infoDataAccess.GetLoginInfo();
                            if (loginInfo != null) {
                                
                                global::ZalmeDex.AppData.sgurl = loginInfo.sgurl;
                                global::ZalmeDex.CouchbaseReplicator.startCBReplicator(loginInfo.username, loginInfo.password);
                            }
                        }
                        
                        
                        else if (global::ZalmeDex.AppData.ReplicationStatus == "Error") {
                            LoginInfo loginInfo = infoDataAccess.GetLoginInfo();
                            if (loginInfo != null) {
                                
                                global::ZalmeDex.AppData.sgurl = loginInfo.sgurl;
                                global::ZalmeDex.CouchbaseReplicator.startCBReplicator(loginInfo.username, loginInfo.password);
                            }
                        }
                    }
                    
                    catch (global::System.Exception ex) {
                        
                    }
                    
                    finally {
                        
                        // Runs even if starting the replicator throws, so the loading dialog never
                        // stays on screen.
                        await modalPage.DismissAsync();
                    }
                } else {
                    
                    test.IsVisible = true; // display offline message
                }
                infoDataAccess = null;
            }
            
            catch (global::System.Exception ex) {
                
            }
        }
        
        private object LoadDataTemplate() {
            global::Xamarin.Forms.HtmlWebViewSource htmlWebViewSource = new global::Xamarin.Forms.HtmlWebViewSource();
            // The binding path "title" resolves against each cell's BindingContext, so every list
            // item supplies its own HTML string.
            htmlWebViewSource.SetBinding(global::Xamarin.Forms.HtmlWebViewSource.HtmlProperty, new global::Xamarin.Forms.Binding("title"));
            global::ZalmeDex.CustomControl.AutoWebView webView = new global::ZalmeDex.CustomControl.AutoWebView();
            webView.Source = htmlWebViewSource;
            global::Xamarin.Forms.Grid grid = new global::Xamarin.Forms.Grid();
            grid.Children.Add(webView);
            // The web view is wrapped in a grid and returned as a ViewCell, the object a data
            // template must produce.
            global::Xamarin.Forms.ViewCell viewCell = new global::Xamarin.Forms.ViewCell();
            viewCell.View = grid;
            return viewCell;
        }
    }
}
