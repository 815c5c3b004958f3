using ZalmeDex.Services;
using ZalmeDex.SqliteServices;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZalmeDex.Models;
using static ZalmeDex.Models.ContractorsEvaluationdataModel;
using Rg.Plugins.Popup.Extensions;
using XF.Material.Forms.UI.Dialogs;
using ZalmeDex.Helpers;
using Plugin.Connectivity;
using Couchbase.Lite;

namespace ZalmeDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContractorEmployeesEvaluationList : ContentPage
    {


        bool isBusy = false;
        double listheightRequest = 0;
        double listheightRequest1 = 0;
        double listheightRequest2 = 0;
        List<string> categories;
        public List<string> SelectedCategories { get; private set; }
        public List<string> SelectedEmployees { get; private set; }
        public string SelectedContactor { get; private set; }

        ObservableCollection<NotOnApprovedList> lstQuetionsWithOption = new ObservableCollection<NotOnApprovedList>();
        ObservableCollection<ListMultipleChoiseQues> ListOfQuestions = new ObservableCollection<ListMultipleChoiseQues>();


        LoginInfoDataAccess LDA = new LoginInfoDataAccess();
        ContractorManagementService contractorManagementService = new ContractorManagementService();
        ContractorEmployeeDataAccessService contractorEmployeeDataAccessService = new ContractorEmployeeDataAccessService();
        ContractorDashboardDataAccessService contractorDashboardDataAccessService = new ContractorDashboardDataAccessService();


        public ContractorEmployeesEvaluationList()
        {
            InitializeComponent();
            Title = "Contractor Evaluations";
            var test = new MainPage();
            test.getUsersData();
            var toolbarItem = new ToolbarItem { Text = "Sync Data", Order = ToolbarItemOrder.Secondary, Priority = 0 };
            toolbarItem.Command = new Command(SYNC_Clicked);
            ToolbarItems.Add(toolbarItem);
        }

        #region Sync bTn

        private async void SYNC_Clicked()
        {
            MainPage helper = new MainPage();
            var loading = await MaterialDialog.Instance.LoadingDialogAsync(message: "Loading...", configuration: AppData.loadingDialogConfiguration);
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    CouchbaseReplicator.stopCBReplicator();

                    await loading.DismissAsync();
                    var LDA = new LoginInfoDataAccess();
                    LoginInfo LI = LDA.GetLoginInfo();
                    if (LI != null)
                    {
                        AppData.sgurl = LI.sgurl;
                        CouchbaseReplicator.startCBReplicator(LI.username, LI.password);
                        await loading.DismissAsync();
                    }
                    RefreshContractorList();
                    await loading.DismissAsync();
                }
                else
                {
                    await loading.DismissAsync();
                    await DisplayAlert("Failed", "Sync failed coz network not found.", "Ok");
                }
            }
            finally
            {
                await loading.DismissAsync();
            }
        }

        #endregion

#if false // left out: Views/ContractorEmployeesEvaluationList.Refresh.cs holds the built RefreshContractorList
        protected async void RefreshContractorList()
        {
            try
            {
                var LDA = new LoginInfoDataAccess();
                var LI = LDA.GetLoginInfo();
                if (CrossConnectivity.Current.IsConnected)
                {
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        test.IsVisible = false;
                        ((App)Application.Current).MyReachability.Refresh();
                        var t = Task.Run(() => UpdateCouchBase());
                        await t;
                    }
                    else
                    {
                        test.IsVisible = true;
                    }

                    if (AppData.ReplicationStatus == "Stopped")
                    {
                        if (LI != null)
                        {
                            AppData.sgurl = LI.sgurl;
                            CouchbaseReplicator.startCBReplicator(LI.username, LI.password);
                        }
                    }
                    else if (AppData.ReplicationStatus == "Offline")
                    {
                        if (LI != null)
                        {
                            AppData.sgurl = LI.sgurl;
                            CouchbaseReplicator.startCBReplicator(LI.username, LI.password);
                        }
                    }
                    else if (AppData.ReplicationStatus == "Error")
                    {
                        if (LI != null)
                        {
                            AppData.sgurl = LI.sgurl;
                            CouchbaseReplicator.startCBReplicator(LI.username, LI.password);
                        }
                    }

                }
                else
                    test.IsVisible = true;
                if (CouchbaseReplicator.isOnline.Value)
                {
                    await UpdationHelpers.UpdateSubmittedEvaluationsStatusNotApprovedStatus();

                    AppData.SaveSubmitcontractorEvaluationsList = await contractorEvaluationDataAccessService.GetContractorEvaluations(LI.username);
                    if (AppData.SaveSubmitcontractorEvaluationsList.Count > 0)
                    {
                        var ContractorEvaluationsListingData = await helpers.ApprovedContractorEmployeesForListing(AppData.SaveSubmitcontractorEvaluationsList);
                        reffreshviewmodel.ClearAndAdd(ContractorEvaluationsListingData);
                    }
                    else
                    {
                        reffreshviewmodel.ClearAndAdd(new List<ContractorEvaluationsViewModel>());
                        ContractEditGroupedView.EmptyView = await EmptyView.GetEmptyView(AppData.EmptyText);

                    }
                }
                else if (AppData.SaveSubmitcontractorEvaluationsList.Count <= 0)
                {
                    AppData.SaveSubmitcontractorEvaluationsList = await contractorEvaluationDataAccessService.GetContractorEvaluations(LI.username);
                    if (AppData.SaveSubmitcontractorEvaluationsList.Count > 0)
                    {
                        var ContractorEvaluationsListingData = await helpers.ApprovedContractorEmployeesForListing(AppData.SaveSubmitcontractorEvaluationsList);
                        reffreshviewmodel.ClearAndAdd(ContractorEvaluationsListingData);
                    }
                    else
                    {
                        reffreshviewmodel.ClearAndAdd(new List<ContractorEvaluationsViewModel>());
                        ContractEditGroupedView.EmptyView = await EmptyView.GetEmptyView(AppData.EmptyText);

                    }
                }
                else
                {
                    AppData.SaveSubmitcontractorEvaluationsList = await contractorEvaluationDataAccessService.GetContractorEvaluations(LI.username);
                    if (AppData.SaveSubmitcontractorEvaluationsList.Count > 0)
                    {
                        var ContractorEvaluationsListingData = await helpers.ApprovedContractorEmployeesForListing(AppData.SaveSubmitcontractorEvaluationsList);
                        reffreshviewmodel.ClearAndAdd(ContractorEvaluationsListingData);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
#endif

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {

                RefreshContractorList();



                if (CrossConnectivity.Current.IsConnected)
                {
                    test.IsVisible = false;
                }
                else
                {
                    test.IsVisible = true;
                }

                MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", sender =>
                {
                    try
                    {
                        var LDA = new LoginInfoDataAccess();


                        if (CrossConnectivity.Current.IsConnected)
                        {


                            test.IsVisible = false;
                            if (AppData.ReplicationStatus == "Stopped")
                            {
                                LoginInfo LI = LDA.GetLoginInfo();
                                if (LI != null)
                                {
                                    AppData.sgurl = LI.sgurl;
                                    CouchbaseReplicator.startCBReplicator(LI.username, LI.password);
                                }
                            }
                            else if (AppData.ReplicationStatus == "Offline")
                            {
                                LoginInfo LI = LDA.GetLoginInfo();
                                if (LI != null)
                                {
                                    AppData.sgurl = LI.sgurl;
                                    CouchbaseReplicator.startCBReplicator(LI.username, LI.password);
                                }
                            }
                            else if (AppData.ReplicationStatus == "Error")
                            {
                                LoginInfo LI = LDA.GetLoginInfo();
                                if (LI != null)
                                {
                                    AppData.sgurl = LI.sgurl;
                                    CouchbaseReplicator.startCBReplicator(LI.username, LI.password);
                                }
                            }

                            RefreshContractorList();

                        }
                        else
                        {
                            test.IsVisible = true;
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }, null);

                if (AppData.ShowVersionError)
                {
                    await DisplayAlert("Application update", "Kindly update the application, New version of this application is now available. The current version may not work properly.", "OK");
                    Xamarin.Forms.Application.Current.MainPage = new NavigationPage(new MainPage());

                }
            }
            catch (Exception ex)
            {

            }
        }

        public Tuple<List<facilityCompany>, string> GetCompanyFacilityUserId()
        {
            List<facilityCompany> FinaList = new List<facilityCompany>();
            List<string> CompanyId = new List<string>();
            List<string> FacilityId = new List<string>();
            string UserId = string.Empty;
            var LDA = new LoginInfoDataAccess();

            try
            {
                LoginInfo LI = LDA.GetLoginInfo();
                if (AppData.RegisterUser.Count > 0 && LI != null)
                {
                    var user_data = AppData.RegisterUser.Where(s => s.UserName == LI.username).FirstOrDefault();
                    if (user_data != null)
                    {
                        if (user_data.RoleName != "Contract User")
                        {
                            if (!string.IsNullOrEmpty(user_data.CompanyId))
                                CompanyId.Add(user_data.CompanyId.ToString());
                            if (!string.IsNullOrEmpty(user_data.FacilityId))
                                FacilityId.Add(user_data.FacilityId.ToString());
                            else
                            {
                                foreach (var fasility_data in AppData.facilitydata)
                                {
                                    FacilityId.Add(fasility_data.id);
                                }
                            }
                            if (!string.IsNullOrEmpty(user_data.Id))
                                UserId = user_data.Id;
                            else
                                UserId = LI.userid;


                            foreach (var i in CompanyId)
                            {
                                foreach (var j in FacilityId)
                                {
                                    facilityCompany D_One_C = new facilityCompany() { CompanyId = i, facilityid = j };
                                    FinaList.Add(D_One_C);
                                }
                            }
                        }
                        else if (user_data.RoleName == "Contract User")
                        {
                            foreach (var i in user_data.registeredcontractordata)
                            {
                                if (!string.IsNullOrEmpty(i.CompanyId) && !string.IsNullOrEmpty(i.FacilityId))
                                {
                                    facilityCompany newfacilityCompany = new facilityCompany()
                                    {
                                        CompanyId = i.CompanyId,
                                        facilityid = i.FacilityId
                                    };
                                    FinaList.Add(newfacilityCompany);
                                }
                            }
                            if (!string.IsNullOrEmpty(user_data.Id))
                                UserId = user_data.Id;
                            else
                                UserId = LI.userid;

                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return new Tuple<List<facilityCompany>, string>(FinaList.Distinct().ToList(), UserId);
        }

        private async void SelectContractor_Focused(object sender, FocusEventArgs e)
        {
            string S_Contractor = "";
            string S_Category = "";

            string T_Employee = "";
            var loading = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", configuration: AppData.loadingDialogConfiguration);
            try
            {
                if (AppData.ContractorsList.Count > 0)
                {
                    var result = await MaterialDialog.Instance.SelectChoiceAsync("Select Contractor", AppData.ContractorsList, AppData.indexforSelectedContractorEvaluation, "Ok", "Cancel", configuration: AppData.confirmationDialogConfiguration1);
                    if (result > -1 && result != -1)
                    {
                        int firstIndex = result;
                        SelectContractor.Text = string.Empty;
                        SelectedContactor = "";
                        AppData.selectedIndicesforContractorEvaluation = firstIndex;
                        AppData.indexContractorEvaluation = firstIndex;
                        SelectContractor.Text = AppData.ContractorsList[firstIndex].ToString();
                        SelectedContactor = AppData.ContractorsList[firstIndex].ToString();

                        S_Contractor = SelectedContactor.Split('(')[0].ToString();
                        S_Category = SelectedContactor.Split('(')[1].Split(')')[0].ToString();


                        ContractorDashboardModel entry = AppData.SupportListForContractorModel.Where(m => (m.contractorcompanyname == S_Contractor) && (m.categoryName == S_Category)).FirstOrDefault();


                        string[] arr = SelectedContactor.Split('(');
                        string Companyname = arr[0];
                        string Category = arr[1].Split(')')[0];
                        if (entry != null)
                        {
                            if (entry.contractorcompanyname.Equals(Companyname) && entry.categoryName.Equals(Category))
                            {
                                var data = AppData.Approved_ContractorGroup.Where(x => x.cdmodel.contractorcompanyname == Companyname && x.cdmodel.categoryName == Category).FirstOrDefault();
                                if (data != null)
                                {
                                    AppData.EmployeesList = new List<string>();
                                    AppData.SupportListForEmployeesModel = new List<ContractorEmployeeModel>();
                                    AppData.SelectedindexOfApprovedContracors = AppData.Approved_ContractorGroup.IndexOf(data);
                                    if (data.AllItems.Count > 0)
                                    {
                                        txtSelectcontractor.IsVisible = true;
                                        foreach (var i in data.AllItems)
                                        {
                                            T_Employee = (i.fullname + "(" + i.categories + ")");
                                            AppData.EmployeesList.Add(T_Employee);
                                            AppData.SupportListForEmployeesModel.Add(i);
                                        }
                                    }
                                    else
                                    {
                                        txtSelectcontractor.IsVisible = false;
                                    }
                                    AppData.SaveSubmitcontractorEvaluationsList = new List<ContractorEvaluationsModel>();
                                    ContractorEvaluationsModel newcontractorEvaluationModel = new ContractorEvaluationsModel();
                                    Contractor contractor = new Contractor()
                                    {
                                        clientCompanyId = data.cdmodel.clientCompanyId,
                                        clientCompanyName = data.cdmodel.clientCompanyName,
                                        contractorcompanyid = data.cdmodel.contractorcompanyid,
                                        contractorcompanyname = data.cdmodel.contractorcompanyname,
                                        facilityid = data.cdmodel.facilityid,
                                        facilityName = data.cdmodel.facilityName,
                                        UserId = data.cdmodel.UserId,
                                        PSIcompanyid = data.cdmodel.SOLRENEXCompanyId,
                                        PSIfacilityid = data.cdmodel.SOLRENEXFacilityId,
                                    };
                                    newcontractorEvaluationModel.contractor = contractor;
                                    var id = Guid.NewGuid();
                                    newcontractorEvaluationModel.id = id.ToString();
                                    newcontractorEvaluationModel.isCreate = true;
                                    newcontractorEvaluationModel.isSaved = false;
                                    newcontractorEvaluationModel.isSubmitted = false;
                                    newcontractorEvaluationModel.isDeleted = false;
                                    var loginInfo = LDA.GetLoginInfo();
                                    if (loginInfo != null)
                                    {
                                        if (!string.IsNullOrEmpty(loginInfo.userid))
                                            newcontractorEvaluationModel.userId = loginInfo.userid;
                                    }
                                    newcontractorEvaluationModel.createdBy = loginInfo.userid;
                                    newcontractorEvaluationModel.categoryName = data.cdmodel.categoryName;
                                    newcontractorEvaluationModel.clientCompanyId = data.cdmodel.clientCompanyId;
                                    newcontractorEvaluationModel.clientCompanyName = data.cdmodel.clientCompanyName;
                                    newcontractorEvaluationModel.contractorcompanyid = data.cdmodel.contractorcompanyid;
                                    newcontractorEvaluationModel.contractorcompanyname = data.cdmodel.contractorcompanyname;
                                    AppData.SaveSubmitcontractorEvaluationsList.Add(newcontractorEvaluationModel);
                                    AppData.NotOnApprovedLists = new List<NotOnApprovedList>();

                                    await Navigation.PushAsync(new Employees(id.ToString(), false));
                                }
                                else
                                {
                                    txtSelectcontractor.IsVisible = false;
                                }
                            }
                        }
                    }
                }
                else
                {
                    stckselectcontractor.IsVisible = true;
                    txtSelectcontractor.IsVisible = true;
                    txtSelectcontractor.Text = "Not found any Approved Contractor to evaluate";
                    SelectContractor.IsVisible = false;
                }
            }
            catch (Exception r)
            {

            }
            finally
            {
                SelectContractor.IsEnabled = false;
                SelectContractor.IsEnabled = true;
                await loading.DismissAsync();
            }
        }

        private async void editEvaluationTap_Tapped(object sender, EventArgs e)
        {
            isBusy = true;
            string T_Employee = "";
            var loading = await MaterialDialog.Instance.LoadingDialogAsync(message: "Loading...", configuration: AppData.loadingDialogConfiguration);
            try
            {
                await Task.Delay(500);
                Label label = (Label)sender;
                if (label.GestureRecognizers.Count > 0)
                {

                    var contractorEvaluation = ((TapGestureRecognizer)label.GestureRecognizers[0]).CommandParameter as ContractorEvaluationsViewModel;

                    if (contractorEvaluation != null)
                    {

                        AppData.SaveSubmitcontractorEvaluationsList = new List<ContractorEvaluationsModel>();

                        ContractorEvaluationsModel contractorEvaluationsModel = SqliteModelHelper.ConvertToContractorEvaluationsModel(contractorEvaluation);
                        AppData.SaveSubmitcontractorEvaluationsList.Add(contractorEvaluationsModel);
                        var data = AppData.Approved_ContractorGroup.Where(x => x.cdmodel.contractorcompanyname == contractorEvaluationsModel.contractorcompanyname && x.cdmodel.categoryName == contractorEvaluationsModel.categoryName).FirstOrDefault();
                        if (data != null)
                        {
                            AppData.EmployeesList = new List<string>();
                            AppData.SupportListForEmployeesModel = new List<ContractorEmployeeModel>();
                            AppData.SelectedindexOfApprovedContracors = AppData.Approved_ContractorGroup.IndexOf(data);

                            if (data.AllItems.Count > 0)
                            {
                                txtSelectcontractor.IsVisible = true;
                                foreach (var i in data.AllItems)
                                {
                                    T_Employee = (i.fullname + "(" + i.categories + ")");
                                    AppData.EmployeesList.Add(T_Employee);
                                    AppData.SupportListForEmployeesModel.Add(i);
                                }
                            }
                            AppData.indicesforEmployees = new List<int>();
                            AppData.NotOnApprovedLists = new List<NotOnApprovedList>();

                            foreach (var item in contractorEvaluationsModel.employees)
                            {
                                if (string.IsNullOrEmpty(item.FirstName) && string.IsNullOrEmpty(item.LastName) && string.IsNullOrEmpty(item.categories) && item.isNotApproved)
                                {
                                    var key = Guid.NewGuid();
                                    NotOnApprovedList newnotoneapprovedlist = new NotOnApprovedList();
                                    newnotoneapprovedlist.id = item.id;
                                    newnotoneapprovedlist.Name = item.fullname;
                                    newnotoneapprovedlist.key = key.ToString();
                                    AppData.NotOnApprovedLists.Add(newnotoneapprovedlist);

                                }
                                else
                                {
                                    T_Employee = (item.fullname + "(" + item.categories + ")");
                                    var dataa = AppData.EmployeesList.Where(x => x.Contains(item.fullname)).FirstOrDefault();
                                    var index = AppData.EmployeesList.IndexOf(dataa);
                                    AppData.indicesforEmployees.Add(index);
                                }

                            }
                        }

                        await Navigation.PushAsync(new Employees(contractorEvaluationsModel.id, true));
                    }
                }
            }
            catch (Exception r)
            {

            }
            finally
            {
                isBusy = false;
                await loading.DismissAsync();
            }
        }

        private async void trashEvaluationTap_Tapped(object sender, EventArgs e)
        {
            isBusy = true;
            var dataAccess = new LoginInfoDataAccess();
            var loading = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", configuration: AppData.loadingDialogConfiguration);
            try
            {
                await Task.Delay(500);
                Label label = (Label)sender;
                if (label.GestureRecognizers.Count > 0)
                {

                    var contractorEvaluation = ((TapGestureRecognizer)label.GestureRecognizers[0]).CommandParameter as ContractorEvaluationsViewModel;

                    if (contractorEvaluation != null)
                    {
                        AppData.SaveSubmitcontractorEvaluationsList = new List<ContractorEvaluationsModel>();

                        ContractorEvaluationsModel contractorEvaluationsModel = SqliteModelHelper.ConvertToContractorEvaluationsModel(contractorEvaluation);
                        contractorEvaluationsModel.isDeleted = true;
                        contractorEvaluationsModel.isSaved = false;
                        var loginInfo = dataAccess.GetLoginInfo();
                        if (loginInfo != null)
                        {
                            if (!string.IsNullOrEmpty(loginInfo.userid))
                                contractorEvaluationsModel.deletedBy = loginInfo.userid;

                        }
                        contractorEvaluationsModel.dateDeleted = DateTime.Now.Date.ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ", CultureInfo.InvariantCulture);

                        var data = contractorEvaluationsModel.ToMutableDocument(contractorEvaluationsModel.id.ToString(), null);
                        CouchbaseReplicator.database.Save(data);

                        using (Document document = CouchbaseReplicator.database.GetDocument(contractorEvaluationsModel.id.ToString()))
                        {
                            using (MutableDocument mutableDocument = document.ToMutable())
                            {
                                CouchbaseReplicator.database.Save(mutableDocument);
                            }
                        }
                    }
                }
            }
            catch (Exception r)
            {

            }
            finally
            {
                isBusy = false;
                await loading.DismissAsync();
                RefreshContractorList();
            }
        }
    }
}
