/*
 * A hub page whose buttons open separate log pages, and which shows an offline indicator and
 * restarts Couchbase replication when connectivity returns. OnAppearing sets the indicator from
 * the current network state and subscribes to the app's "OnConnectionChanged" message.
 * OnDisappearing removes that subscription. On each connection change, a connected device with a
 * "Stopped", "Offline" or "Error" replication status restarts the replicator with the stored
 * login. If AppData.ShowVersionError is set, the page alerts the user and resets the app to
 * MainPage.
 */
using System;
using ZalmeDex.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XF.Material.Forms.Resources;
using XF.Material.Forms.UI.Dialogs.Configurations;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LogsPage : ContentPage
    {
        public LogsPage()
        {
            InitializeComponent();
            try
            {
                Title = "Logs";

                // A MainPage is created here only so that getUsersData can be called on it; this
                // instance is never displayed.
                MainPage m = new MainPage();
                m.getUsersData();
            }
            catch (Exception ex)
            {

            }
        }

        private void SecMedia_OnClicked(object sender, EventArgs e)
        {
            // Each button handler pushes a new page instance onto this page's navigation stack, so
            // going back returns here.
            Navigation.PushAsync(new SecondaryMediaLogsPage());
        }

        private void RefOil_OnClicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new RefrigerationOilLogsPage());
        }

        private void Lubrication_OnClicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new LubricationOilLogsPage());
        }

        private void Refrigerant_OnClicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new RefrigerantLogsPage());
        }

        private void RefrigerantSample_OnClicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new RefrigerantSampleLogsPage());
        }


        private void ControtorInjuryAndIllness_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new ContractorInjuryAndIllnessLogsPage());
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The indicator is set from the current state right away, because the subscription
            // below only reacts to later connection changes.
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                test.IsVisible = false;
            }
            else
            {
                test.IsVisible = true;
            }

            // This subscription is added on every appearance and removed in OnDisappearing, so
            // handlers don't pile up as the user navigates away and back.
            MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", async (sender) =>
            {
                try
                {
                    LoginInfoDataAccess lda = new LoginInfoDataAccess();

                    if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                    {
                        // The loading dialog is dismissed in the finally block, so it closes even
                        // when reading the login or starting the replicator throws.
                        var loadingDialog = await XF.Material.Forms.UI.Dialogs.MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", configuration: AppData.loadingDialogConfiguration);

                        try
                        {
                            test.IsVisible = false;//completely removing the popup from preview
                            // The three statuses "Stopped", "Offline" and "Error" each lead to the
                            // same restart. Any other status value leaves the replicator as it is.
                            if (AppData.ReplicationStatus == "Stopped")
                            {
                                LoginInfo logininfo = lda.GetLoginInfo();
                                // With no stored login, nothing is restarted, but the indicator
                                // stays hidden because the device is connected.
                                if (logininfo != null)
                                {
                                    // The stored sync gateway URL is copied into AppData before
                                    // startCBReplicator is called.
                                    AppData.sgurl = logininfo.sgurl;
                                    CouchbaseReplicator.startCBReplicator(logininfo.username, logininfo.password);
                                }
                            }
                            else if (AppData.ReplicationStatus == "Offline")
                            {
                                LoginInfo logininfo = lda.GetLoginInfo();
                                if (logininfo != null)
                                {
                                    AppData.sgurl = logininfo.sgurl;
                                    CouchbaseReplicator.startCBReplicator(logininfo.username, logininfo.password);
                                }
                            }
                            else if (AppData.ReplicationStatus == "Error")
                            {

                                LoginInfo logininfo = lda.GetLoginInfo();

                                if (logininfo != null)
                                {
                                    AppData.sgurl = logininfo.sgurl;
                                    CouchbaseReplicator.startCBReplicator(logininfo.username, logininfo.password);
                                }

                            }
                        }
                        catch (Exception ex)
                        {
                        }
                        finally
                        {
                            await loadingDialog.DismissAsync();
                        }
                    }
                    else
                    {
                        // The connection was lost, so the offline indicator is shown again.
                        test.IsVisible = true;
                    }
                }
                catch (Exception ex)
                {
                }
            });

            if (AppData.ShowVersionError)
            {
                await DisplayAlert("Application update", "Kindly update the application, New version of this application is now available. The current version may not work properly.", "OK");
                // Replacing MainPage with a new NavigationPage discards the current navigation
                // stack, including this page.
                Application.Current.MainPage = new NavigationPage(new MainPage());
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
        }
    }
}
