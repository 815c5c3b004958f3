/*
 * Shows the procedure HTML of one mechanical integrity task and keeps an offline indicator in step
 * with connectivity while the page is visible. The constructor loads the procedure text into a web
 * view and collapses the view when the text is empty. OnAppearing sets the indicator from the
 * current connection state and then subscribes to the app's "OnConnectionChanged" message. When
 * that message arrives online, the handler restarts Couchbase replication from the stored login if
 * the replication status is Stopped, Offline or Error. OnDisappearing removes the subscription, so
 * messages are handled only while the page is showing.
 */
using System;
using RestSharp;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Xamarin.Forms.Internals;
using SQLite;
using XF.Material.Forms.UI.Dialogs.Configurations;
using XF.Material.Forms.UI.Dialogs;
using Plugin.Connectivity;

namespace ZalmeDex
{
    /// <summary>
    /// Page for Executing a Task
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TaskExecutionPage : ContentPage
    {
        /// <summary>
        /// The constructor replaces this default instance with the task passed in.
        /// </summary>
        MechanicalIntegrityTaskExecutionModel mitaske = new MechanicalIntegrityTaskExecutionModel();

        /// <summary>
        /// Constructor for Task Execution Page
        /// </summary>
        /// <param name="MITask">MechanicalIntegrityTaskExecutionModel</param>

        public TaskExecutionPage(MechanicalIntegrityTaskExecutionModel MITask)
        {
            InitializeComponent();
            mitaske = MITask;
            this.Title = "Procedure";
            HtmlWebViewSource source = new HtmlWebViewSource();
            var stringBuilder = new System.Text.StringBuilder();
            // The procedure text is used as the whole HTML document, with no wrapper markup added.
            stringBuilder.Append(mitaske.task.procedureText);
            source.Html = stringBuilder.ToString();
            // Only an exact empty string collapses the view; a null procedure text takes the else
            // branch.
            if (mitaske.task.procedureText == "")
            {
                procedure.HeightRequest = 0;
            }
            else
            {
                procedure.HorizontalOptions = LayoutOptions.FillAndExpand;
                procedure.VerticalOptions = LayoutOptions.FillAndExpand;
            }
            procedure.Source = source;
            
        }

        /// <summary>
        /// Method to be executed when the Task Execution page is showing
        /// </summary>

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The message arrives only when connectivity changes, so the indicator's starting
            // state must come from the current status.
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                test.IsVisible = false;
            }
            else
            {
                test.IsVisible = true;
            }

            // Each subscription made here is removed in OnDisappearing, so subscribe and
            // unsubscribe stay paired.
            MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", async sender =>
            {
                try
                {
                    LoginInfoDataAccess loginInfoDataAccess = new LoginInfoDataAccess();


                    if (CrossConnectivity.Current.IsConnected)
                    {
                        // The dialog is dismissed in the finally block, so it closes even when the
                        // restart throws.
                        var _loadingDialog = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", configuration: AppData.loadingDialogConfiguration);
                        try
                        {
                            test.IsVisible = false;

                            // All three branches do the same thing. Any other status, such as one
                            // where replication is already running, starts nothing.
                            if (AppData.ReplicationStatus == "Stopped")
                            {
                                LoginInfo username = loginInfoDataAccess.GetLoginInfo();
                                // With no stored login, neither the URL nor the replicator is
                                // touched.
                                if (username != null)
                                {
                                    // The stored sync URL is copied into shared app data before
                                    // the replicator starts with the stored username and password.
                                    AppData.sgurl = username.sgurl;
                                    CouchbaseReplicator.startCBReplicator(username.username, username.password);
                                }
                            }
                            else if (AppData.ReplicationStatus == "Offline")
                            {
                                LoginInfo username = loginInfoDataAccess.GetLoginInfo();
                                if (username != null)
                                {
                                    AppData.sgurl = username.sgurl;
                                    CouchbaseReplicator.startCBReplicator(username.username, username.password);
                                }
                            }
                            else if (AppData.ReplicationStatus == "Error")
                            {
                                LoginInfo username = loginInfoDataAccess.GetLoginInfo();
                                if (username != null)
                                {
                                    AppData.sgurl = username.sgurl;
                                    CouchbaseReplicator.startCBReplicator(username.username, username.password);
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                        finally
                        {
                            await _loadingDialog.DismissAsync();
                        }
                        
                    }

                    else {
                        // Going offline only shows the indicator and leaves replication alone.
                        test.IsVisible = true;
                    }
                    loginInfoDataAccess = null;
                }
                catch (Exception ex)
                {

                }
            }
            );

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The sender type and message name must match the Subscribe call for this to remove
            // the handler.
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
        }
    }
}
