/*
 * Starts Couchbase replication from stored login details when the device is online and replication
 * is stopped, offline or in error. When the device is offline, it shows the test element instead.
 * It also builds a list item template that renders each item as HTML in a web view.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Media;
using Plugin.Media.Abstractions;
using XF.Material.Forms.UI.Dialogs;
using Xamarin.Essentials;
using Plugin.Connectivity;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PSIHeatExchanger : ContentPage
    {
        //------------
        // Constructor
        //------------
        public PSIHeatExchanger()
        {
            
            // PageLoadAsync sets test.IsVisible, and test is a XAML element, so
            // InitializeComponent must have run before PageLoadAsync is called.
            InitializeComponent();
            
        }
		//------------------------
		// Function PageLoadAsync
		//-----------------------
		private async void PageLoadAsync()
        {
			try
			{

                LoginInfoDataAccess loginData = new LoginInfoDataAccess();


                // When there is no connection, no dialog is shown and no start is tried; only test
                // is made visible.
                if (CrossConnectivity.Current.IsConnected)
                {

                    var loadingDialog = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", configuration: AppData.loadingDialogConfiguration);
                    // A failure is held here rather than thrown straight away, so the loading
                    // dialog is dismissed first and does not stay on screen.
                    Exception exception = null;
                    try
                    {

                        //-------------------------------------------------
                        // Check replicator status, dont start it if active
                        //-------------------------------------------------
                        test.IsVisible = false;

                        // All three branches do the same restart. Any other status value skips the
                        // restart and leaves the replicator as it is.
                        if (AppData.ReplicationStatus == "Stopped")
                        {
                            LoginInfo logIngo = loginData.GetLoginInfo();
                            // With no stored login info, nothing is started and the dialog simply
                            // closes.
                            if (logIngo != null)
                            {
                                // AppData.sgurl is set before startCBReplicator is called, so the
                                // stored URL is already in AppData when the start is made.
                                AppData.sgurl = logIngo.sgurl;
                                CouchbaseReplicator.startCBReplicator(logIngo.username, logIngo.password);
                            }
                        }
                        else if (AppData.ReplicationStatus == "Offline")
                        {
                            LoginInfo logIngo = loginData.GetLoginInfo();
                            if (logIngo != null)
                            {
                                AppData.sgurl = logIngo.sgurl;
                                CouchbaseReplicator.startCBReplicator(logIngo.username, logIngo.password);
                            }
                        }
                        else if (AppData.ReplicationStatus == "Error")
                        {
                            LoginInfo logIngo = loginData.GetLoginInfo();
                            if (logIngo != null)
                            {
                                AppData.sgurl = logIngo.sgurl;
                                CouchbaseReplicator.startCBReplicator(logIngo.username, logIngo.password);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        exception = ex;
                    }
                    await loadingDialog.DismissAsync();

                    // The rethrown exception ends in the outer catch, which takes no further
                    // action.
                    if (exception != null)
                        throw exception;
                }
                else
                {
                    test.IsVisible = true;
                }
                loginData = null;

            }
			catch (Exception ex)
			{

			}

		}

		//------------------------------
		// Item template for HTML content
		//------------------------------
		private DataTemplate CreateHtmlItemTemplate()
		{
			return new DataTemplate(() =>
			{
				var htmlSource = new HtmlWebViewSource();
				// Binding to "." makes each list item, expected to be an HTML string, the page
				// content.
				htmlSource.SetBinding(HtmlWebViewSource.HtmlProperty, new Binding("."));

				var webView = new CustomControl.AutoWebView();
				webView.SetValue(WebView.SourceProperty, htmlSource);

				var grid = new Grid();
				grid.Children.Add(webView);

				// List templates must produce a Cell, so the web view is wrapped in a Grid inside
				// a ViewCell.
				return new ViewCell { View = grid };
			});
		}
    }
}
