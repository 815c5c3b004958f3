/*
 * Sets up the employee-selection step of creating or editing a contractor evaluation, reading and
 * writing shared state held in AppData. The constructor stores EvaluationId and the edit flag. In
 * edit mode it restores the not-approved checkbox, rebuilds the not-approved rows, the employee
 * text, the categories from a local Couchbase Lite query and the questionnaire list, then calls
 * BindEvaluationQuestionnaire and validation. OnAppearing sets the offline banner and subscribes
 * to "OnConnectionChanged" to restart replication; OnDisappearing removes that subscription.
 * SelectEmployees_Focused opens a multi-choice dialog and writes the chosen employees into the
 * saved evaluation while keeping its not-approved entries. GetCompanyFacilityUserId derives
 * company/facility pairs and a user id for the signed-in user.
 */
#pragma warning disable CS1591

namespace ZalmeDex.Views
{
	using System.Runtime.CompilerServices;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using static ZalmeDex.Models.ContractorsEvaluationdataModel;
	
	
	[global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	[global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Views\\Employees.xaml")]
	public partial class Employees : global::Xamarin.Forms.ContentPage
	{
		
		private bool isBusy;
		
		private bool isfirstimeinEdit;
		
		/// <summary>
		/// Set from the constructor argument; NotApprovedListData branches on it.
		/// </summary>
		private bool isEditMode;
		
		private global::ZalmeDex.SqliteServices.ContractorDashboardDataAccessService contractorDashboardDataAccessService;
		
		/// <summary>
		/// Holds copies of the not-approved entries and is replaced by each NotApprovedListData
		/// call.
		/// </summary>
		private global::System.Collections.ObjectModel.ObservableCollection<NotOnApprovedList> lstQuetionsWithOption;
		
		private global::System.Collections.ObjectModel.ObservableCollection<ListMultipleChoiseQues> ListOfQuestions;
		
		/// <summary>
		/// A flat list of every ddlItems value across AppData.CategoriesList, in order.
		/// AppData.indicesforCategories stores positions in this list.
		/// </summary>
		private global::System.Collections.Generic.List<string> categories;
		
		/// <summary>
		/// The id matched against SaveSubmitcontractorEvaluationsList entries in every lookup on
		/// this page.
		/// </summary>
		private string EvaluationId;
		
		/// <summary>
		/// Category names restored in edit mode, in the order of AppData.indicesforCategories.
		/// </summary>
		public global::System.Collections.Generic.List<string> SelectedCategories;
		
		/// <summary>
		/// Display strings of the form "name(category)" picked in the dialog.
		/// SelectEmployees_Focused splits them back into name and category.
		/// </summary>
		public global::System.Collections.Generic.List<string> SelectedEmployees;
		
		public string SelectedContactor;
		
		/// <summary>
		/// Connection banner: visible while the device reports no network.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private global::ZalmeDex.Views.ConnectionView test;
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private global::Xamarin.Forms.ScrollView ContractorsScroll;
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private global::Xamarin.Forms.StackLayout stckselectEmployee;
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private global::Xamarin.Forms.Label txtSelectEmployess;
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private global::ZalmeDex.Controls.StandardEditor SelectEmployees;
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private global::Xamarin.Forms.Label txtmessageEmployee;
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private global::Xamarin.Forms.StackLayout stckchkNotOnApprovedList;
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private global::Xamarin.Forms.CheckBox chkNotOnApprovedListMember;
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private global::Xamarin.Forms.StackLayout StckDynamicNotOnApprovedList;
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private global::Xamarin.Forms.StackLayout StckDynamicNotOnApprovedList1;
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private global::Xamarin.Forms.BoxView line;
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private global::Xamarin.Forms.StackLayout stckcategoriestoevaluate;
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private global::Xamarin.Forms.StackLayout Stckcate;
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private global::ZalmeDex.Controls.StandardEditor SelectCategory;
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private global::Xamarin.Forms.StackLayout StckDynamicQuestionnaire;
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private global::XF.Material.Forms.UI.MaterialButton btnSave;
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private global::XF.Material.Forms.UI.MaterialButton btnSubmit;
		
		/// <summary>
		/// obj is the evaluation id and isedit selects edit or create. Any exception is swallowed,
		/// which can leave the page only partly set up with no message shown.
		/// </summary>
		public Employees(string obj, bool isedit)
		{
			// Created before InitializeComponent so it already exists when the rest of setup runs.
			this.contractorDashboardDataAccessService = new ZalmeDex.SqliteServices.ContractorDashboardDataAccessService();
			InitializeComponent();
            try
            {
                isEditMode = isedit;
                EvaluationId = obj;

                if (isEditMode)
                {
                    isfirstimeinEdit = true;

                    #region Employess list
                    // In both cases the checkbox, category section and line are shown. Only the
                    // picker versus the "no employees" message differs.
                    if (AppData.EmployeesList.Count > 0)
                    {
                        txtSelectEmployess.IsVisible = true;
                        SelectEmployees.IsVisible = true;
                        txtmessageEmployee.IsVisible = false;
                        stckchkNotOnApprovedList.IsVisible = true;
                        stckcategoriestoevaluate.IsVisible = true;
                        Stckcate.IsVisible = true;
                        line.IsVisible = true;
                    }
                    else
                    {
                        txtSelectEmployess.IsVisible = false;
                        SelectEmployees.IsVisible = false;
                        txtmessageEmployee.IsVisible = true;
                        stckcategoriestoevaluate.IsVisible = true;
                        stckchkNotOnApprovedList.IsVisible = true;
                        Stckcate.IsVisible = true;
                        line.IsVisible = true;
                    }
                    #endregion

                    this.Title = "Edit Evaluation";

                    #region NotApprovedCheckBoxChecked
                    // The saved flag is copied into AppData before NotApprovedListData runs,
                    // because that method reads AppData.isNotOnApprovedListChecked rather than the
                    // checkbox. Swapping the order would render rows for the previous flag.
                    var Result = AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault();
                    if (Result != null)
                    {
                        AppData.isNotOnApprovedListChecked = Result.isNotOnApprovedList;
                        chkNotOnApprovedListMember.IsChecked = AppData.isNotOnApprovedListChecked;
                    }
                    #endregion

                    #region bindNotApprovedList
                    NotApprovedListData();
                    #endregion

                    #region Employees
                    // Restores the picker text from stored indices. For indices [2, 0], the text
                    // is item 2, then ",\n", then item 0. An index past the end of EmployeesList
                    // throws and skips the rest of the setup.
                    for (int i = 0; i < AppData.indicesforEmployees.Count; i++)
                    {
                        if (i == 0)
                        {
                            SelectEmployees.Text = AppData.EmployeesList[AppData.indicesforEmployees[i]].ToString();
                        }
                        else
                        {
                            SelectEmployees.Text += ",\n" + AppData.EmployeesList[AppData.indicesforEmployees[i]].ToString();
                        }
                    }
                    #endregion

                    #region Categories

                    // Throws if AppData.SelectedindexOfApprovedContracors is outside
                    // Approved_ContractorGroup, which ends the constructor's setup.
                    var ContractorgroupId = AppData.Approved_ContractorGroup[AppData.SelectedindexOfApprovedContracors];

                    if (ContractorgroupId != null)
                    {
                        #region GenrateCategories
                        var Result1 = AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault();
                        List<DDListModel> lstcategories = new List<DDListModel>();
                        if (Result1 != null)
                        {
                            // Selects all properties plus the document ID for "DropDownList"
                            // documents named "ContractorCategory", limited to the evaluation
                            // contractor's company and facility.
                            var querycategoryMAIN = Couchbase.Lite.Query.QueryBuilder
                                   .Select(Couchbase.Lite.Query.SelectResult.All(), Couchbase.Lite.Query.SelectResult.Expression(Couchbase.Lite.Query.Meta.ID))
                                   .From(Couchbase.Lite.Query.DataSource.Database(CouchbaseReplicator.database))
                                   .Where(Couchbase.Lite.Query.Expression.Property("documentType").EqualTo(Couchbase.Lite.Query.Expression.String("DropDownList"))
                                   .And(Couchbase.Lite.Query.Expression.Property("ddlName").EqualTo(Couchbase.Lite.Query.Expression.String("ContractorCategory"))
                                   .And(Couchbase.Lite.Query.Expression.Property("companyId").EqualTo(Couchbase.Lite.Query.Expression.String(Result1.contractor.PSIcompanyid)))
                                   .And(Couchbase.Lite.Query.Expression.Property("facilityId").EqualTo(Couchbase.Lite.Query.Expression.String(Result1.contractor.PSIfacilityid)))));

                            foreach (var result in querycategoryMAIN.Execute().AllResults())
                            {
                                // SelectResult.All() nests a document's properties under the
                                // database name, so the row is read through that key.
                                var row = result.GetDictionary(CouchbaseReplicator.dbName);

                                lstcategories.Add(AppData.deserialize<DDListModel>(row.ToDictionary()));
                            }
                        }
                        // If the query returns nothing, AppData.CategoriesList keeps whatever it
                        // held before.
                        if (lstcategories.Count > 0)
                        {
                            AppData.CategoriesList = new List<DDListModel>();
                            foreach (var item in lstcategories)
                            {
                                DDListModel _objDDListModel = new DDListModel
                                {
                                    id = item.id,
                                    ddlName = item.ddlName,
                                    ddlItems = item.ddlItems,
                                    createdBy = item.createdBy,
                                    dateCreated = item.dateCreated,
                                    updatedBy = item.updatedBy,
                                    dateUpdated = item.dateUpdated,
                                    userId = item.userId,
                                    companyId = item.companyId,
                                    facilityId = item.facilityId,
                                    unitId = item.unitId,
                                    channels = item.channels,
                                };

                                AppData.CategoriesList.Add(_objDDListModel);
                            }
                        }


                        if (AppData.CategoriesList.Count > 0)
                        {
                            // Flattening example: ddlItems ["A", "B"] and ["C"] give ["A", "B",
                            // "C"], so "C" is at index 2.
                            categories = new List<string>();
                            foreach (var item in AppData.CategoriesList)
                            {
                                foreach (var item1 in item.ddlItems)
                                {
                                    categories.Add(item1);
                                }
                            }

                            var Result11 = AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault();
                            if (Result11 != null)
                            {
                                //Selected Catories
                                SelectCategory.Text = string.Empty;
                                SelectedCategories = new List<string>();
                                AppData.selectedIndicesforCategories = new List<int>();
                                AppData.indicesforCategories = new List<int>();

                                // Turns saved category names back into indices. A name no longer
                                // present in any list is dropped, and IndexOf maps a repeated name
                                // to its first position.
                                foreach (var item in Result11.Selectedcategories)
                                {
                                    var FindGrupID = AppData.CategoriesList.Where(x => x.ddlItems.Contains(item)).FirstOrDefault();
                                    if (FindGrupID != null)
                                    {
                                        var Index = categories.IndexOf(item);
                                        AppData.indicesforCategories.Add(Index);
                                    }
                                }

                                AppData.SelectedCategoriesList = new List<DDListModel>();
                                foreach (var item in Result11.categories)
                                {
                                    AppData.SelectedCategoriesList.Add(item);
                                }

                                // Rebuilt from scratch, then filled with saved questionnaire items
                                // whose category is selected.
                                AppData.QuestionnaireList = new List<ContractorQueeModel>();
                                if (AppData.indicesforCategories.Count > 0)
                                {
                                    for (int i = 0; i < AppData.indicesforCategories.Count; i++)
                                    {
                                        if (i == 0)
                                        {
                                            SelectCategory.Text = categories[AppData.indicesforCategories[i]].ToString();
                                        }
                                        else
                                        {
                                            SelectCategory.Text += ",\n" + categories[AppData.indicesforCategories[i]].ToString();
                                        }
                                        // This equals indicesforCategories[i] unless the same name
                                        // appears earlier in categories, in which case IndexOf
                                        // returns that earlier position.
                                        var Index = categories.IndexOf(categories[AppData.indicesforCategories[i]]);

                                        AppData.selectedIndicesforCategories.Add(Convert.ToInt32(Index));
                                        SelectedCategories.Add(categories[AppData.indicesforCategories[i]].ToString());

                                        // The inner loops rescan every category selected so far on
                                        // each outer pass. The Contains check stops the same
                                        // questionnaire item from being added twice.
                                        foreach (var categoriesitem in SelectedCategories)
                                        {
                                            foreach (var QuestionPageitem in Result11.contractorQuestionnaire)
                                            {
                                                if (QuestionPageitem.category == categoriesitem)
                                                {
                                                    if (AppData.QuestionnaireList.Count > 0)
                                                    {
                                                        if (!AppData.QuestionnaireList.Contains(QuestionPageitem))
                                                        {
                                                            AppData.QuestionnaireList.Add(QuestionPageitem);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        AppData.QuestionnaireList.Add(QuestionPageitem);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        #endregion
                    }
                    #endregion

                    // Runs after AppData.QuestionnaireList is filled above.
                    BindEvaluationQuestionnaire();
                    validation();
                }
                else
                {
                    #region Employess and Categories
                    if (AppData.EmployeesList.Count > 0)
                    {
                        txtSelectEmployess.IsVisible = true;
                        SelectEmployees.IsVisible = true;
                        txtmessageEmployee.IsVisible = false;
                        // In create mode with employees, the category section stays hidden until a
                        // selection is made in SelectEmployees_Focused.
                        Stckcate.IsVisible = false;
                    }
                    else
                    {
                        txtSelectEmployess.IsVisible = false;
                        SelectEmployees.IsVisible = false;
                        txtmessageEmployee.IsVisible = true;
                        stckcategoriestoevaluate.IsVisible = true;
                        stckchkNotOnApprovedList.IsVisible = true;
                        Stckcate.IsVisible = true;
                        line.IsVisible = true;
                    }
                    #endregion
                    this.Title = "Create Evaluation";
                }
                #region scroll page Behavior fix
                // A MainPage is built only so that getUsersData runs; the instance is not kept.
                MainPage ScrollbehaviorFix = new MainPage();
                ScrollbehaviorFix.getUsersData();
                #endregion
                // Runs for both modes, after any edit-mode setup.
                validation();
            }
            catch (Exception)
            {

            }
        }

		protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                validation();
                // The banner matches connectivity at the moment the page appears.
                var checknetworkconnect = Plugin.Connectivity.CrossConnectivity.Current.IsConnected;

                if (checknetworkconnect)
                {
                    test.IsVisible = false;
                }
                else
                {
                    test.IsVisible = true;
                }

                // Each appearance subscribes again. The Unsubscribe in OnDisappearing keeps this
                // to a single handler per visible page.
                MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", (sender) =>
                {
                    try
                    {
                        var checknetwork = Plugin.Connectivity.CrossConnectivity.Current.IsConnected;

                        LoginInfoDataAccess _loginInfoDataAccess = new LoginInfoDataAccess();
                        if (checknetwork)
                        {
                            test.IsVisible = false;
                            // Replication is restarted only for the status values "Stopped",
                            // "Offline" and "Error", each time using the stored login and its
                            // sgurl. Any other status leaves replication as it is.
                            if (AppData.ReplicationStatus == "Stopped")
                            {
                                var _logindata = _loginInfoDataAccess.GetLoginInfo();
                                if (_logindata != null)
                                {
                                    AppData.sgurl = _logindata.sgurl;
                                    CouchbaseReplicator.startCBReplicator(_logindata.username, _logindata.password);
                                }
                            }
                            else if (AppData.ReplicationStatus == "Offline")
                            {
                                var _logindata = _loginInfoDataAccess.GetLoginInfo();
                                if (_logindata != null)
                                {
                                    AppData.sgurl = _logindata.sgurl;
                                    CouchbaseReplicator.startCBReplicator(_logindata.username, _logindata.password);
                                }
                            }
                            else if (AppData.ReplicationStatus == "Error")
                            {
                                var _logindata = _loginInfoDataAccess.GetLoginInfo();
                                if (_logindata != null)
                                {
                                    AppData.sgurl = _logindata.sgurl;
                                    CouchbaseReplicator.startCBReplicator(_logindata.username, _logindata.password);
                                }
                            }
                        }
                        else
                        {
                            test.IsVisible = true;
                        }

                    }
                    catch (Exception)
                    {
                    }
                });
                #region Version Check
                // After the alert is dismissed, the app's main page is replaced with a new
                // navigation stack rooted at MainPage, which leaves this page.
                if (AppData.ShowVersionError)
                {
                    await DisplayAlert("Application update", "Kindly update the application, New version of this application is now available. The current version may not work properly.", "OK");
                    Application.Current.MainPage = new NavigationPage(new MainPage());
                }
                #endregion
            }
            catch (Exception)
            {
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Matches the Subscribe in OnAppearing, so connection changes stop reaching this page
            // once it is hidden.
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
        }

        
        /// <summary>
        /// Returns the pairs after Distinct, plus the user id. If there is no login, no matching
        /// user or an exception, the list is empty and the id is an empty string.
        /// </summary>
        public Tuple<List<facilityCompany>, string> GetCompanyFacilityUserId()
        {
            List<facilityCompany> lstfacilityCompany = new List<facilityCompany>();
            List<string> lstcompanyid = new List<string>();
            List<string> lstfacilityid = new List<string>();
            string resultuserId = string.Empty;

            LoginInfoDataAccess _loginInfoDataAccess = new LoginInfoDataAccess();
            try
            {
                var _logindata = _loginInfoDataAccess.GetLoginInfo();
                // The registered user is matched to the login by UserName.
                if (AppData.RegisterUser.Count > 0 && _logindata != null)
                {
                    var result = AppData.RegisterUser.Where(s => s.UserName == _logindata.username).FirstOrDefault();
                    if (result != null)
                    {
                        // For other roles, the pairs are the cross product of at most one company
                        // and either the user's own facility or every id in AppData.facilitydata.
                        // Example: company "C1", no facility, facilitydata F1 and F2 gives (C1,
                        // F1) and (C1, F2). With an empty CompanyId no pairs result.
                        if (result.RoleName != "Contract User")
                        {
                            if (!string.IsNullOrEmpty(result.CompanyId))
                            {
                                lstcompanyid.Add(result.CompanyId.ToString());
                            }
                            if (!string.IsNullOrEmpty(result.FacilityId))
                            {
                                lstfacilityid.Add(result.FacilityId.ToString());
                            }
                            else
                            {
                                foreach (var item in AppData.facilitydata)
                                {
                                    lstfacilityid.Add(item.id);
                                }
                            }
                            // The registered user's Id is preferred, with the login's userid as a
                            // fallback.
                            if (!string.IsNullOrEmpty(result.Id))
                            {
                                resultuserId = result.Id;
                            }
                            else
                            {
                                resultuserId = _logindata.userid;
                            }
                            foreach (var fcid in lstcompanyid)
                            {
                                foreach (var fid in lstfacilityid)
                                {
                                    facilityCompany _objfacilityCompany = new facilityCompany
                                    {
                                        CompanyId = fcid,
                                        facilityid = fid
                                    };
                                    lstfacilityCompany.Add(_objfacilityCompany);
                                }
                            }
                        }
                        else if (result.RoleName == "Contract User")
                        {
                            // Contract users take their pairs from registeredcontractordata,
                            // skipping any entry that lacks either the company or the facility id.
                            foreach (var item in result.registeredcontractordata)
                            {
                                if (!string.IsNullOrEmpty(item.CompanyId) && !string.IsNullOrEmpty(item.FacilityId))
                                {
                                    facilityCompany _objfacilityCompany = new facilityCompany
                                    {
                                        CompanyId = item.CompanyId,
                                        facilityid = item.FacilityId
                                    };
                                    lstfacilityCompany.Add(_objfacilityCompany);
                                }
                            }
                            if (!string.IsNullOrEmpty(result.Id))
                            {
                                resultuserId = result.Id;
                            }
                            else
                            {
                                resultuserId = _logindata.userid;
                            }
                        }




                    }
                }
            }
            catch (Exception)
            {
            }
            return new Tuple<List<facilityCompany>, string>(lstfacilityCompany.Distinct().ToList(), resultuserId);
        }

        /// <summary>
        /// Focusing the editor opens the dialog with AppData.indicesforEmployees preselected.
        /// </summary>
        private async void SelectEmployees_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                int[] _number = await XF.Material.Forms.UI.Dialogs.MaterialDialog.Instance.SelectChoicesAsync("Select Employees", choices: AppData.EmployeesList, selectedIndices: AppData.indicesforEmployees, confirmingText: "Ok", dismissiveText: "Cancel", configuration: AppData.confirmationDialogConfiguration1);
                var indices = new List<int>();
                // An empty result hides the checkbox, categories and line; it does not clear
                // earlier picks.
                if (_number.ToList() != null && _number.ToList().Count > 0)
                {
                    indices = _number.ToList();
                    SelectEmployees.Text = string.Empty;
                    SelectedEmployees = new List<string>();
                    AppData.indicesforEmployees = new List<int>();
                    AppData.selectedIndicesforEmployees = new List<int>();
                    txtSelectEmployess.IsVisible = true;
                    stckchkNotOnApprovedList.IsVisible = true;
                    stckcategoriestoevaluate.IsVisible = true;
                    Stckcate.IsVisible = true;
                    line.IsVisible = true;

                    // Each pass rebuilds _employees from every name selected so far and overwrites
                    // the evaluation's employees, so the last pass leaves the full selection.
                    for (int i = 0; i < indices.Count; i++)
                    {
                        if (i == 0)
                        {
                            SelectEmployees.Text = AppData.EmployeesList[indices[i]].ToString();
                        }
                        else
                        {
                            SelectEmployees.Text += ",\n" + AppData.EmployeesList[indices[i]].ToString();
                        }
                        // Assigns the same list on every pass.
                        AppData.indicesforEmployees = indices;
                        var Index = AppData.EmployeesList.IndexOf(AppData.EmployeesList[indices[i]]);
                        AppData.selectedIndicesforEmployees.Add(Convert.ToInt32(Index));

                        SelectedEmployees.Add(AppData.EmployeesList[indices[i]].ToString());

                        List<ZalmeDex.Models.ContractorsEvaluationdataModel.Employees> _employees = new List<ZalmeDex.Models.ContractorsEvaluationdataModel.Employees>();

                        // Throws if the stored contractor index is out of range, which skips to
                        // finally.
                        var ContractorgroupId = AppData.Approved_ContractorGroup[AppData.SelectedindexOfApprovedContracors];

                        if (ContractorgroupId != null)
                        {
                            foreach (var empItem in SelectedEmployees)
                            {
                                // Parses "Ann Lee(Electrical)" into the name "Ann Lee" and the
                                // category "Electrical". A string without '(' throws at index 1.
                                var name = empItem.Split('(')[0].ToString();
                                var category = empItem.Split('(')[1].Split(')')[0].ToString();


                                foreach (var item in ContractorgroupId.AllItems)
                                {
                                    // Both fullname and categories must match, so people with the
                                    // same name in another category are not picked.
                                    if (item.fullname == name && item.categories == category)
                                    {
                                        ZalmeDex.Models.ContractorsEvaluationdataModel.Employees _employees1 = new ZalmeDex.Models.ContractorsEvaluationdataModel.Employees
                                        {
                                            fullname = item.fullname,
                                            id = item.id,
                                            FirstName = item.FirstName,
                                            LastName = item.LastName,
                                            categories = item.categories,
                                            isNotApproved = false,
                                            facilityid = item.SOLRENEXFacilityId,
                                            companyid = item.SOLRENEXCompanyId,
                                        };
                                        _employees.Add(_employees1);
                                    }
                                }
                            }
                        }

                        var Result = AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault();
                        if (Result != null)
                        {
                            // The evaluation's employees become the newly matched approved
                            // employees followed by its existing isNotApproved entries. Names
                            // typed into the not-approved rows therefore survive a new pick.
                            AppData.SaveSubmitcontractorEvaluationsList.Where(S => S.id == Result.id).Select(S => { S.employees = _employees.Concat(S.employees.Where(o => o.isNotApproved)).ToList(); return S; }).ToList();
                        }
                    }
                }
                else
                {
                    line.IsVisible = false;
                    txtSelectEmployess.IsVisible = false;
                    Stckcate.IsVisible = false;
                    stckchkNotOnApprovedList.IsVisible = false;
                    stckcategoriestoevaluate.IsVisible = false;
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                #region refresh page Behavior fix
                // Done in finally so the editor is disabled and re-enabled after every dialog,
                // whether or not anything was chosen.
                SelectEmployees.IsEnabled = false;
                SelectEmployees.IsEnabled = true;
                #endregion
                // Re-evaluates the page after the selection or the hidden sections change.
                validation();
            }
        }
	}
}

#pragma warning restore CS1591
