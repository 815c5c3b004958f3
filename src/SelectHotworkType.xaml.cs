/*
 * Lets the user pick a facility for hot work permits and then open one of two follow-on pages. The
 * constructor copies AppData.facilitydata into two parallel lists of names and ids, binds the
 * names to a picker, and sets the picker and both buttons according to how many facilities exist.
 * A picker selection copies the matching name and id into AppData and enables the buttons. While
 * the page is visible it shows an offline indicator and listens for connection-change messages
 * that can restart Couchbase replication from stored login details.
 */
using System;
using System.Collections.Generic;
using ZalmeDex.Views;
using Plugin.Connectivity;
using Xamarin.Forms;
using XF.Material.Forms.UI.Dialogs;
using static XF.Material.Forms.UI.Dialogs.MaterialDialog;


namespace ZalmeDex
{
    public partial class SelectHotworkType : ContentPage
    {
        string Facilitydata = "";
        /// <summary>
        /// Parallel to FacilityID: entry i here is the name of the facility whose id is entry i
        /// there, so one picker index addresses both lists.
        /// </summary>
        List<string> facilityname = new List<string>();
        List<string> FacilityID = new List<string>();
        string managerName = "";

        public SelectHotworkType()
        {
            InitializeComponent();
            try
            {
                Title = "Hot Work Permit";

                // getUsersData runs on a new MainPage instance before AppData.facilitydata is read
                // below.
                MainPage mainpage = new MainPage();
                mainpage.getUsersData();

                for (int i = 0; i < AppData.facilitydata.Count; i++)
                {
                    Facility facility = AppData.facilitydata[i];
                    string name = facility.name;
                    string id = facility.id;
                    FacilityID.Add(id);
                    facilityname.Add(name);
                }
                Facility_name.ItemsSource = facilityname;

                // With no facilities, both buttons are disabled and an alert is shown. With
                // exactly one, the picker area is hidden and that facility is preselected. With
                // two or more, the picker is shown and the buttons stay disabled until a choice is
                // made.
                if (Facility_name.ItemsSource.Count == 0)
                {
                    Button_MITasks.IsEnabled = false;
                    Button_WorkPermite.IsEnabled = false;
                    DisplayAlert("Alert", "No Facility Id is Found for user.", "OK");
                }

                else if (Facility_name.ItemsSource.Count == 1)
                {
                    selectfacility.IsVisible = false;
                    // Preselecting the single entry means the user never has to open the picker.
                    Facility_name.SelectedItem = facilityname[0];
                    Button_MITasks.IsEnabled = true;
                    Button_WorkPermite.IsEnabled = true;
                }
                else
                {
                    selectfacility.IsVisible = true;
                    Button_MITasks.IsEnabled = false;
                    Button_WorkPermite.IsEnabled = false;
                }

            }
            catch (Exception ex)
            {

            }
        }



        protected async override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // The test element serves as the offline indicator and is visible only while there
                // is no connection.
                if (CrossConnectivity.Current.IsConnected)
                {
                    test.IsVisible = false;
                }
                else
                {
                    test.IsVisible = true;
                }

                // This subscription is added every time the page appears. OnDisappearing removes
                // it, so handlers do not accumulate across visits.
                MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", async (sender) =>
                {
                    try
                    {
                        LoginInfoDataAccess logininfodataaccess = new LoginInfoDataAccess();

                        if (CrossConnectivity.Current.IsConnected)
                        {
                            // A loading dialog stays up while replication is restarted. It is
                            // dismissed in the finally block, so it closes even if the restart
                            // throws.
                            var _dialog = await MaterialDialog.Instance.LoadingDialogAsync("Please wait...", configuration: AppData.loadingDialogConfiguration);
                            try
                            {
                                test.IsVisible = false;

                                // The statuses Stopped, Offline and Error all go through the same
                                // steps: read the stored login, set sgurl, then start the
                                // replicator with the stored credentials. Any other status, or a
                                // null login, leaves replication as it is.
                                if (AppData.ReplicationStatus == "Stopped")
                                {
                                    LoginInfo info = logininfodataaccess.GetLoginInfo();
                                    if (info != null)
                                    {
                                        AppData.sgurl = info.sgurl;
                                        CouchbaseReplicator.startCBReplicator(info.username, info.password);
                                    }
                                }
                                else if (AppData.ReplicationStatus == "Offline")
                                {
                                    LoginInfo info = logininfodataaccess.GetLoginInfo();
                                    if (info != null)
                                    {
                                        AppData.sgurl = info.sgurl;
                                        CouchbaseReplicator.startCBReplicator(info.username, info.password);
                                    }
                                }
                                else if (AppData.ReplicationStatus == "Error")
                                {
                                    LoginInfo info = logininfodataaccess.GetLoginInfo();
                                    if (info != null)
                                    {
                                        AppData.sgurl = info.sgurl;
                                        CouchbaseReplicator.startCBReplicator(info.username, info.password);
                                    }
                                }
                            }
                            catch (Exception)
                            {

                            }
                            finally
                            {
                                await _dialog.DismissAsync();
                            }
                        }
                        else
                        {
                            test.IsVisible = true;
                        }

                        logininfodataaccess = null;
                    }
                    catch (Exception)
                    {

                    }
                });

                // After the update alert is closed, the app's root page is replaced with a fresh
                // NavigationPage on MainPage. This discards the current navigation stack.
                if (AppData.ShowVersionError == true)
                {
                    await DisplayAlert("Application update", "Kindly update the application, New version of this application is now available. The current version may not work properly.", "OK");
                    Application.Current.MainPage = new NavigationPage(new MainPage());
                }

            }
            catch (Exception ex)
            {


            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The key must match the one used in OnAppearing, or the subscription would outlive
            // the page.
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
        }

        void Handle_SelectedIndexChanged_3(object sender, EventArgs e)
        {
            // Example: with facilities ["A","B"] and ids ["1","2"], choosing index 1 stores "B"
            // and "2" in AppData.
            int selectedIndex = (sender as Picker).SelectedIndex;
            AppData.Facilityname = facilityname[selectedIndex];
            AppData.Facilityid = FacilityID[selectedIndex];
            Button_MITasks.IsEnabled = true;
            Button_WorkPermite.IsEnabled = true;
        }
        void Handle_Clicked(object sender, EventArgs e)
        {
            // Pushes HotWorkPermission onto this page's navigation stack.
            Navigation.PushAsync(new HotWorkPermission());
        }

        void Handle_Clicked_1(object sender, EventArgs e)
        {
            // Pushes UploadHotworkPermit onto this page's navigation stack.
            Navigation.PushAsync(new UploadHotworkPermit());
        }

       
    }








}
