/*
 * Loads the registered-user documents from the local Couchbase Lite database into the shared
 * AppData lists that other pages read. It also keeps an offline banner in step with connectivity,
 * restarts replication when the connection comes back, and warns when the installed app is older
 * than the published version. The constructor and OnAppearing both call getUsersData, and
 * OnAppearing also re-registers the connection-changed handler and starts the version check, which
 * relies on AppVersion. Each button handler shows a loading dialog, refreshes the user lists,
 * resets one AppData list where needed, pushes a page and then closes the dialog. Exceptions are
 * caught and discarded everywhere, so a failure shows up only as missing data or a missing prompt.
 */
using System;
using System.Collections.Generic;
using RestSharp;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Xamarin.Forms;
using ZalmeDex.Views;
using System.Net.Http;

using XF.Material.Forms.UI.Dialogs;
using System.Threading.Tasks;
using Couchbase.Lite.Query;
using Couchbase.Lite;
using Newtonsoft.Json.Linq;
using System.Linq;

namespace ZalmeDex
{
    public partial class MainPage : ContentPage
    {
        string keydata = "";

        /// <summary>
        /// Both units_id and company_Id start as empty strings and are read as filters in
        /// getUsersData, so the units_id != null checks there pass unless something assigns null.
        /// </summary>
        string facility_id = "";
        string units_id = "";
        string company_Id = "";
        string company_id = "";
        string valuedata = "";
        string facility_name = "";
        Common c = new Common();
        public MainPage()
        {
            // InitializeComponent must run first, because OnAppearing and the connection handler
            // use the XAML element "test".
            InitializeComponent();
            try
            {
                this.Title = "PSI Access";
                // Filling the lists here means they hold data before the page first appears, and
                // OnAppearing fills them again.
                getUsersData();
            }
            catch (Exception ex)
            {
            }
            
        }
        /// <summary>
        /// Holds the result of the most recent back press; if the connectivity check throws, the
        /// previous value (false at first) is returned.
        /// </summary>
        bool bExit;
        /// <summary>
        /// Returning true marks the back press as handled, so going back is blocked while offline
        /// and the default behaviour runs while online. The return value of the base call is
        /// ignored.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            try
            {
                if (!CrossConnectivity.Current.IsConnected)
                {
                    bExit = true;
                }
                else
                {
                    bExit = false;
                }
            }
            catch (Exception ex)
            {
            }
            return bExit;

        }

        /// <summary>
        /// Runs every time the page becomes visible, so the user lists, the offline banner and the
        /// version check are refreshed on each return to this page.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                getUsersData();
                if (CrossConnectivity.Current.IsConnected)
                {
                    // "test" is shown only while the device is offline.
                    test.IsVisible = false;
                }
                else
                {
                    test.IsVisible = true;
                }

                // Unsubscribing first keeps a single handler registered, even though this method
                // runs on every appearance; stacked handlers would restart replication once per
                // registration on each event.
                MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
                MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", async (sender) =>
                {
                    try
                    {
                        LoginInfoDataAccess data = new LoginInfoDataAccess();
                        if (CrossConnectivity.Current.IsConnected)
                        {
                            var loading = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", configuration: AppData.loadingDialogConfiguration);
                            LoginInfo userdata;
                            try
                            {
                                test.IsVisible = false;
                                // The statuses "Stopped", "Offline" and "Error" all take the same
                                // restart path: read the saved login, copy its sgurl into AppData,
                                // then start the replicator with the saved credentials. Any other
                                // status leaves replication alone, and nothing starts if no login
                                // is stored.
                                if (AppData.ReplicationStatus == "Stopped")
                                {
                                    userdata = data.GetLoginInfo();
                                    if (userdata != null)
                                    {
                                        AppData.sgurl = userdata.sgurl;
                                        // AppData.sgurl is assigned before the replicator is
                                        // started.
                                        CouchbaseReplicator.startCBReplicator(userdata.username, userdata.password);
                                    }
                                }
                                else if (AppData.ReplicationStatus == "Offline")
                                {
                                    userdata = data.GetLoginInfo();
                                    if (userdata != null)
                                    {
                                        AppData.sgurl = userdata.sgurl;
                                        CouchbaseReplicator.startCBReplicator(userdata.username, userdata.password);
                                    }
                                }
                                else if (AppData.ReplicationStatus == "Error")
                                {
                                    userdata = data.GetLoginInfo();
                                    if (userdata != null)
                                    {
                                        AppData.sgurl = userdata.sgurl;
                                        CouchbaseReplicator.startCBReplicator(userdata.username, userdata.password);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                            }
                            // The dismiss sits outside the inner try, so the loading dialog closes
                            // even when the restart throws.
                            await loading.DismissAsync();
                        }
                        else
                        {
                            test.IsVisible = true;
                        }
                        data = null;
                    }
                    catch (Exception ex)
                    {
                    }
                });

                // GetAppVersion is async void and is not awaited, so OnAppearing returns before
                // the version check or its alert finishes.
                GetAppVersion();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Queries every document whose documentType is "RegisteredUser", deserializes each one
        /// into a UserModel, rebuilds AppData.RegisterUser from them, then fills three parallel
        /// lists (display name, Id, UserName) with the users this device may pick. When the query
        /// returns no documents, the AppData lists are not reset and the passes below run over the
        /// RegisterUser list already held.
        /// </summary>
        public void getUsersData()
        {
            try
            {
                List<UserModel> dddata = new List<UserModel>();
                // Meta.ID is selected alongside SelectResult.All(); the document body comes back
                // nested under the database name.
                var result = QueryBuilder
                      .Select(SelectResult.All(), SelectResult.Expression(Meta.ID))
                      .From(DataSource.Database(CouchbaseReplicator.database))
                      .Where(Expression.Property("documentType").EqualTo(Expression.String("RegisteredUser")));

                var resultset = result.Execute();
                foreach (var item in resultset.AllResults())
                {
                    // SelectResult.All() places the document's properties under a key equal to the
                    // database name, so the body is read from that key before it is deserialized.
                    var main_s = item.GetDictionary(CouchbaseReplicator.dbName);
                    var Currentsettings = AppData.deserialize<UserModel>(main_s.ToDictionary());
                    dddata.Add(Currentsettings);
                }
                if (dddata.Count > 0)
                {
                    // The lists are replaced only when at least one user was found. ActionItems is
                    // cleared here as well.
                    AppData.Username_list = new List<string>();
                    AppData.UserID = new List<string>();
                    AppData.usernamelist = new List<string>();

                    AppData.RegisterUser = new List<UserModel>();
                    AppData.ActionItems = new List<ActionItemTrackingModel>();
                    foreach (var item in dddata)
                    {
                        // A new UserModel is built field by field from the deserialized one;
                        // Createdby is filled from createdBy.
                        AppData.RegisterUser.Add(new UserModel
                        {
                            Address = item.Address,
                            CompanyId = item.CompanyId,
                            CompanyName = item.CompanyName,
                            Createdby = item.createdBy,
                            UserName = item.UserName,
                            PasswordHash = item.PasswordHash,
                            FirstName = item.FirstName,
                            LastName = item.LastName,
                            Email = item.Email,
                            Department = item.Department,
                            FacilityId = item.FacilityId,
                            FacilityName = item.FacilityName,
                            RoleId = item.RoleId,
                            RoleName = item.RoleName,
                            UnitAccess = item.UnitAccess,
                            units = item.units,
                            registeredcontractordata = item.registeredcontractordata,
                            DocumentType = item.DocumentType,
                            Id = item.Id,
                            channels = item.channels,
                            createdBy = item.createdBy,
                            Createdon = item.Createdon,
                            dateCreated = item.dateCreated,
                            dateDeleted = item.dateDeleted,
                            dateUpdated = item.dateUpdated,
                            deletedBy = item.deletedBy,
                            Designation = item.Designation,
                            facilityUserRole = item.facilityUserRole,
                            files = item.files,
                            Image = item.Image,
                            isDeleted = item.isDeleted,
                            isNDAAccepted = item.isNDAAccepted,
                            istrial = item.istrial,
                            MobileNo = item.MobileNo,
                            Token = item.Token,
                            trialendson = item.trialendson,
                            trialstartson = item.trialstartson,
                            updatedBy = item.updatedBy
                        });
                    }
                }
                // First pass, for non-contract users: it skips the "superadmin" username, the
                // "Contract User" role and null usernames. A "Facility Admin" or "User" is
                // accepted only when their FacilityId equals AppData.User_Facilityid, while a
                // "Company Admin" is accepted whatever their facility. Any other role is skipped.
                for (int i = 0; i < AppData.RegisterUser.Count; i++)
                {
                    if (AppData.RegisterUser[i].DocumentType == "RegisteredUser" && AppData.RegisterUser[i].UserName != "superadmin" && AppData.RegisterUser[i].RoleName != "Contract User" && AppData.RegisterUser[i].UserName != null)
                    {
                        string role = (Convert.ToString(AppData.RegisterUser[i].RoleName));
                        if ((role != "Super Admin" && role == "Facility Admin") && AppData.User_Facilityid == AppData.RegisterUser[i].FacilityId)
                        {
                            if (units_id != null)
                            {
                                // Display names take the form "First Last (Email)"; for example
                                // FirstName "A", LastName "B" and Email "c" give "A B (c)". Each
                                // accepted user adds one entry to each of the three lists, so an
                                // index means the same user in all of them.
                                string fullname = AppData.RegisterUser[i].FirstName + " " + AppData.RegisterUser[i].LastName + " (" + AppData.RegisterUser[i].Email + ")";
                                AppData.usernamelist.Add(fullname);
                                AppData.UserID.Add(AppData.RegisterUser[i].Id);
                                AppData.Username_list.Add(AppData.RegisterUser[i].UserName);
                            }
                        }
                        else if (role != "Super Admin" && role == "Company Admin")
                        {
                            if (units_id != null)
                            {
                                string fullname = AppData.RegisterUser[i].FirstName + " " + AppData.RegisterUser[i].LastName + " (" + AppData.RegisterUser[i].Email + ")";
                                AppData.usernamelist.Add(fullname);
                                // This branch adds Id via ToString(), while the other branches add
                                // Id directly; both put the Id in the same position as the display
                                // name.
                                AppData.UserID.Add(AppData.RegisterUser[i].Id.ToString());
                                AppData.Username_list.Add(AppData.RegisterUser[i].UserName);
                            }
                        }
                        else if (role != "Super Admin" && role == "User" && AppData.User_Facilityid == AppData.RegisterUser[i].FacilityId)
                        {
                            if (units_id != null)
                            {
                                string fullname = AppData.RegisterUser[i].FirstName + " " + AppData.RegisterUser[i].LastName + " (" + AppData.RegisterUser[i].Email + ")";
                                AppData.usernamelist.Add(fullname);
                                AppData.UserID.Add(AppData.RegisterUser[i].Id);
                                AppData.Username_list.Add(AppData.RegisterUser[i].UserName);
                            }
                        }
                    }
                }
                // Second pass, run after the first so contract users come after all other users in
                // the lists: it adds users with the role "Contract User" whose CompanyId equals
                // company_Id's current value.
                for (int i = 0; i < AppData.RegisterUser.Count; i++)
                {
                    if (AppData.RegisterUser[i].DocumentType == "RegisteredUser" && AppData.RegisterUser[i].UserName != "superadmin" && AppData.RegisterUser[i].RoleName != "Company Admin" && AppData.RegisterUser[i].RoleName == "Contract User" && AppData.RegisterUser[i].CompanyId == company_Id && units_id != null)
                    {
                        
                        string fullname = AppData.RegisterUser[i].FirstName + " " + AppData.RegisterUser[i].LastName + " (" + AppData.RegisterUser[i].Email + ")";
                        AppData.usernamelist.Add(fullname);
                        AppData.UserID.Add(AppData.RegisterUser[i].Id);
                        AppData.Username_list.Add(AppData.RegisterUser[i].UserName);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Runs only when the device is online. When AppVersion reports an older install,
        /// ShowVersionError is set before the prompt. UPDATE opens the store page and clears the
        /// flag, CANCEL leaves it set, and an up-to-date install clears it.
        /// </summary>
        private async void GetAppVersion()
        {
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    var result = await AppVersion();
                    if (result)
                    {
                        AppData.ShowVersionError = true;
                        var action = await DisplayAlert("Application update", "New version of this application is now available. The current version may not work properly. \nPlease update.", "UPDATE", "CANCEL");
                        if (action)
                        {
                            var url = string.Empty;
                            // iOS gets its store link; every other platform gets the Android store
                            // listing.
                            switch (Device.RuntimePlatform)
                            {
                                case Device.iOS:
                                    url = "https://itunes.apple.com/us/app/jaltelor/id1460353930?mt=8";
                                    break;
                                default:
                                    url = "https://play.google.com/store/apps/details?id=com.RALLAZO.JalteLor";
                                    break;
                            }
                            Device.OpenUri(new Uri(url));
                            AppData.ShowVersionError = false;
                        }
                    }
                    else
                    {
                        AppData.ShowVersionError = false;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Returns true only when the installed version is earlier than AppData.AppVersion. On iOS,
        /// AppData.AppVersion is first refreshed from the store lookup, and an empty lookup keeps
        /// the value it already had. Version comparison is by component: installed "1.2" against
        /// published "1.3" gives CompareTo -1, which returns true, while equal or newer installs
        /// return false. A string that Version cannot parse throws, and the catch turns that into
        /// false.
        /// </summary>
        public async Task<bool> AppVersion()
        {
            try
            {
                if (Device.OS == TargetPlatform.iOS)
                {
                    var getversoin = DependencyService.Get<IAppVersion>().GetAppStoreAppVersion();
                    if (!string.IsNullOrEmpty(getversoin))
                    {
                        AppData.AppVersion = getversoin;
                    }
                }
                // isValidUser is set to false whenever a version check runs.
                AppData.isValidUser = false;
                Version appVersion = new Version(DependencyService.Get<IAppVersionProvider>().GetVersion());
                Version currentVersion = new Version(AppData.AppVersion);
                // The Console.Write calls only build a log line; they do not affect the returned
                // result.
                Console.Write("Version {0} is ", appVersion);

                int result = appVersion.CompareTo(currentVersion);

                switch (result)
                {
                    case 0:
                        Console.Write("the same as");
                        return false;
                    case 1:
                        Console.Write("later than");
                        return false;
                    case -1:
                        Console.Write("earlier than");
                        return true;
                    default:
                        return false;
                }
            }
            catch (Exception e)
            { 
                return false;
            }
        }
        /// <summary>
        /// Each button handler follows the same order: the dialog opens, the user lists are
        /// refreshed, the page is pushed, and the dialog closes after PushAsync completes. Because
        /// the dismiss sits outside the try, the dialog also closes when the refresh or the
        /// navigation throws.
        /// </summary>
        private async void Button_Clicked(object sender, System.EventArgs e)
        {
            var loading = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", configuration: AppData.loadingDialogConfiguration);
             try
            {
                getUsersData();
                await Navigation.PushAsync(new SelectHotworkType());
            }
            catch (Exception ex)
            {
            }

            await loading.DismissAsync();
        }
        private async void Button_MITasks_Clicked(object sender, System.EventArgs e)
        {
            var loading = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", configuration: AppData.loadingDialogConfiguration);
             try
            {
                getUsersData();
                // The List page gets a fresh, empty ExpandedMIContractUser each time it is opened
                // from here.
                AppData.ExpandedMIContractUser = new List<string>();
                await Navigation.PushAsync(new List());
            }
            catch (Exception ex)
            {
            }
            await loading.DismissAsync();
        }

        private async void Handle_Clicked(object sender, System.EventArgs e)
        {
            var loading = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", configuration: AppData.loadingDialogConfiguration);
             try
            {
                getUsersData();
                // OperatorRoundList gets a fresh, empty ExpandedORContractUser each time it is
                // opened from here.
                AppData.ExpandedORContractUser = new List<string>();
                await Navigation.PushAsync(new OperatorRoundList());
            }
            catch (Exception ex)
            { 
            }
            await loading.DismissAsync();
        }

        private async void Button_Logs_Clicked(object sender, System.EventArgs e)
        {
            var loading = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", configuration: AppData.loadingDialogConfiguration);
            try
            {
                getUsersData();
                // Unlike the other buttons, this one resets no AppData list before navigating.
                await Navigation.PushAsync(new LogsPage());
            }
            catch (Exception ex)
            { 
            }
            
        await loading.DismissAsync();
        }

        private async void Button_Contractors_Clicked(object sender, System.EventArgs e)
        {
            var loading = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", configuration: AppData.loadingDialogConfiguration);
             try
            {
                getUsersData();
                // ContractorsView gets a fresh, empty ExpandedApprovedContractor each time it is
                // opened from here.
                AppData.ExpandedApprovedContractor = new List<string>();
                await Navigation.PushAsync(new ContractorsView());
            }
            catch (Exception ex)
            { 
            }
            
        await loading.DismissAsync();
        }

        private async void Button_ContractorsEvaluation_Clicked(object sender, System.EventArgs e)
        {
            var loading = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", configuration: AppData.loadingDialogConfiguration);
             try
            {
                getUsersData();
                // The evaluation list uses its own ExpandedApprovedContractor1 list, kept apart
                // from the one used by ContractorsView.
                AppData.ExpandedApprovedContractor1 = new List<string>();
                await Navigation.PushAsync(new ContractorEmployeesEvaluationList());
            }
            catch (Exception ex)
            {
            }
            
        await loading.DismissAsync();
        }
    }
}
