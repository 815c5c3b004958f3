using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Couchbase.Lite;
using Couchbase.Lite.Query;
using ZalmeDex.Controls;
using ZalmeDex.Helpers;
using ZalmeDex.Models;
using static ZalmeDex.Models.ContractorsEvaluationdataModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XF.Material.Forms.UI.Dialogs;
using XF.Material.Forms.UI.Dialogs.Configurations;

namespace ZalmeDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContractorEmployeesEvaluationList : ContentPage
    {
#if false // left out: Views/ContractorEmployeesEvaluationList.xaml.cs holds the built ctor
        public ContractorEmployeesEvaluationList()
        {
            InitializeComponent();
            AppData.ClientContractorGroup = new List<ClientContractorGroup>();
            AppData.Approved_ContractorGroup = new List<ClientContractorGroup>();
            AppData.EditViewcontractorEvaluationsList = new List<ContractorEvaluationsViewModel>();
            AppData.ContractorEditviewmodel = new ContractorEvaluationsViewModel();
            AppData.HomeScreenView = "";
            AppData.Screenfrom = "";

            InitialLoad().ConfigureAwait(false);
        }
#endif

        public Task InitialLoad()
        {
            Task task = Task.Run(async () =>
            {
                try
                {
                    Device.BeginInvokeOnMainThread(RefreshContractorList);
                }
                catch (Exception)
                {
                }
            });
            return Task.CompletedTask;
        }
        public async void RefreshContractorList()
        {
            IMaterialModalPage loadingDialog = await MaterialDialog.Instance.LoadingDialogAsync(message: "Loading...", configuration: AppData.loadingDialogConfiguration);
            try
            {
                if (!isBusy)
                {
                    isBusy = true;

                    var FacilityUserId = GetCompanyFacilityUserId();
                    if (FacilityUserId.Item1.Count > 0)
                    {
                        List<ContractorEvaluationsModel> contractorEvaluationsList = new List<ContractorEvaluationsModel>();
                        AppData.EditcontractorEvaluationsList = new List<ContractorEvaluationsModel>();
                        AppData.EditViewcontractorEvaluationsList = new List<ContractorEvaluationsViewModel>();

                        foreach (var item in FacilityUserId.Item1)
                        {

                            var CEvaldataList = QueryBuilder
                          .Select(SelectResult.All(),
                                  SelectResult.Expression(Meta.ID))
                          .From(DataSource.Database(CouchbaseReplicator.database))
                          .Where(Expression.Property("documentType").EqualTo(Expression.String("ContractorEvaluations"))
                          .And(Expression.Property("companyId").EqualTo(Expression.String(item.CompanyId))
                          .And(Expression.Property("facilityId").EqualTo(Expression.String(item.facilityid))))).Execute().AllResults();

                            contractorEvaluationsList = new List<ContractorEvaluationsModel>();

                            foreach (var result in CEvaldataList)
                            {
                                var data = result.GetDictionary(CouchbaseReplicator.dbName);
                                contractorEvaluationsList.Add(AppData.deserialize<ContractorEvaluationsModel>(data.ToDictionary()));
                            }

                            if (contractorEvaluationsList.Count>0)
                            {
                                foreach (var ce in contractorEvaluationsList)
                                {
                                    if (ce.isDeleted == false && ce.isSubmitted == false && ce.IsArchived == false && ce.isSaved == true)
                                    {
                                        AppData.EditcontractorEvaluationsList.Add(ce);
                                    }
                                }

                                foreach (var ce in contractorEvaluationsList.Where(e => e.isDeleted == false && e.isSubmitted == false && e.IsArchived == false && e.isSaved == true))
                                {
                                    List<EmployeesViewModel> evaluatedEmployeesList = new List<EmployeesViewModel>();

                                    ContractorEvaluationsViewModel evaluationsviewmodel = new ContractorEvaluationsViewModel();
                                    evaluationsviewmodel.id = ce.id;
                                    evaluationsviewmodel.clientCompanyId = ce.clientCompanyId;
                                    evaluationsviewmodel.clientCompanyName = ce.clientCompanyName;
                                    evaluationsviewmodel.contractorcompanyid = ce.contractorcompanyid;
                                    evaluationsviewmodel.contractorcompanyname = ce.contractorcompanyname;
                                    evaluationsviewmodel.categoryName = ce.categoryName;
                                    evaluationsviewmodel.userId = ce.userId;
                                    evaluationsviewmodel.companyId = ce.companyId;
                                    evaluationsviewmodel.facilityId = ce.facilityId;
                                    evaluationsviewmodel.isCreate = ce.isCreate;
                                    evaluationsviewmodel.createdBy = ce.createdBy;
                                    evaluationsviewmodel.dateCreated = ce.dateCreated;
                                    evaluationsviewmodel.updatedBy = ce.updatedBy;
                                    evaluationsviewmodel.dateUpdated = ce.dateUpdated;
                                    evaluationsviewmodel.isDeleted = ce.isDeleted;
                                    evaluationsviewmodel.deletedBy = ce.deletedBy;
                                    evaluationsviewmodel.dateDeleted = ce.dateDeleted;
                                    evaluationsviewmodel.categories = ce.categories;
                                    evaluationsviewmodel.Selectedcategories = ce.Selectedcategories;
                                    evaluationsviewmodel.contractorQuestionnaire = ce.contractorQuestionnaire;
                                    evaluationsviewmodel.contractor = ce.contractor;
                                    evaluationsviewmodel.isEmailSent = ce.isEmailSent;
                                    evaluationsviewmodel.IsArchived = ce.IsArchived;

                                    for (int i = 0; i < ce.employees.Count; i++)
                                    {
                                        EmployeesViewModel employeesViewModel = new EmployeesViewModel();
                                        employeesViewModel.Serialno = i + 1;
                                        employeesViewModel.fullname = ce.employees[i].fullname;
                                        employeesViewModel.id = ce.employees[i].id;
                                        employeesViewModel.FirstName = ce.employees[i].FirstName;
                                        employeesViewModel.LastName = ce.employees[i].LastName;
                                        employeesViewModel.categories = ce.employees[i].categories;
                                        employeesViewModel.facilityid = ce.employees[i].facilityid;
                                        employeesViewModel.companyid = ce.employees[i].companyid;
                                        employeesViewModel.isNotApproved = ce.employees[i].isNotApproved;
                                        evaluatedEmployeesList.Add(employeesViewModel);
                                    }

                                    evaluationsviewmodel.employees = evaluatedEmployeesList;
                                    evaluationsviewmodel.isNotOnApprovedList = ce.isNotOnApprovedList;
                                    evaluationsviewmodel.NotOnApprovedEmployeesList = ce.NotOnApprovedEmployeesList;
                                    evaluationsviewmodel.isSubmitted = ce.isSubmitted;
                                    evaluationsviewmodel.isSaved = ce.isSaved;
                                    evaluationsviewmodel.channels = ce.channels;
                                    
                                    string color = "";
                                    color = AppData.GetRandomColor();
                                    evaluationsviewmodel.Color = color;

                                    if (evaluatedEmployeesList.Count > 0)
                                    {
                                        evaluationsviewmodel.isVisibleEmpty = false;
                                        var rwcount = evaluatedEmployeesList.Count;
                                        double cecol = 90;
                                        double setsize = 0d;
                                        setsize = rwcount * cecol;
                                        listheightRequest2 = setsize;
                                        evaluationsviewmodel.heightOfList = listheightRequest2;
                                    }
                                    else
                                    {
                                        evaluationsviewmodel.isVisibleEmpty = true;
                                        listheightRequest2 = 0;
                                        evaluationsviewmodel.heightOfList = listheightRequest2;
                                    }
                                    
                                    AppData.EditViewcontractorEvaluationsList.Add(evaluationsviewmodel);
                                }

                                refreshview.IsRefreshing = true;
                                var ncount = AppData.EditViewcontractorEvaluationsList;
                                if (ncount.Count() > 0)
                                {
                                    ContractEditGroupedView.IsVisible = true;
                                    ContractEditGroupedView.ItemsSource = null;
                                    ContractEditGroupedView.ItemsSource = ncount;
                                }
                                else
                                {
                                    ContractEditGroupedView.IsVisible = false;
                                    ContractEditGroupedView.ItemsSource = null;
                                }
                                refreshview.IsRefreshing = false;
                            }

                        }
                    }

                }

                if (AppData.Approved_ContractorGroup.Count > 0)
                {
                    {
                        stckselectcontractor.IsVisible = true;
                        txtSelectcontractor.IsVisible = true;
                        txtSelectcontractor.Text = "Select Contractor";
                        SelectContractor.IsVisible = true;
                        SelectContractor.Placeholder = "Select the contractor to evaluate";
                        SelectContractor.IsEnabled = true;

                        string data1;
                        string ctrid;

                        AppData.ContractorsList = new List<string>();
                        AppData.SupportListForContractorModel = new List<ContractorDashboardModel>();

                        for (int i = 0; i < AppData.Approved_ContractorGroup.Count; i++)
                        {
                            ctrid = AppData.Approved_ContractorGroup[i].cdmodel.contractorcompanyname + "(" + AppData.Approved_ContractorGroup[i].cdmodel.categoryName + ")";
                            AppData.SupportListForContractorModel.Add(AppData.Approved_ContractorGroup[i].cdmodel);
                            AppData.ContractorsList.Add(ctrid);
                        }

                        if (AppData.EditcontractorEvaluationsList.Count > 0)
                        {
                            for (int i = 0; i < AppData.Approved_ContractorGroup.Count; i++)
                            {
                                foreach (var item in AppData.EditcontractorEvaluationsList)
                                {
                                    if (AppData.Approved_ContractorGroup[i].cdmodel.contractorcompanyname == item.contractorcompanyname && AppData.Approved_ContractorGroup[i].cdmodel.categoryName == item.categoryName && AppData.Approved_ContractorGroup[i].cdmodel.contractorcompanyid == item.contractorcompanyid && AppData.Approved_ContractorGroup[i].cdmodel.clientCompanyId == item.clientCompanyId)
                                    {
                                        data1 = AppData.Approved_ContractorGroup[i].cdmodel.contractorcompanyname + "(" + AppData.Approved_ContractorGroup[i].cdmodel.categoryName + ")";
                                        AppData.ContractorsList.Remove(data1);
                                    }

                                }
                            }
                        }

                        if (AppData.ContractorsList.Count <= 0)
                        {
                            stckselectcontractor.IsVisible = true;
                            txtSelectcontractor.IsVisible = true;
                            txtSelectcontractor.Text = "Not found any Approved Contractor to evaluate";
                            SelectContractor.IsVisible = false;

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
            catch (Exception ee)
            {

            }
            finally
            {
                isBusy = false;
                refreshview.IsRefreshing = true;
                var ncount = AppData.EditViewcontractorEvaluationsList;
                if (ncount.Count() > 0)
                {
                    ContractEditGroupedView.IsVisible = true;
                    ContractEditGroupedView.ItemsSource = null;
                    ContractEditGroupedView.ItemsSource = ncount;
                }
                else
                {
                    ContractEditGroupedView.IsVisible = false;
                    ContractEditGroupedView.ItemsSource = null;
                }
                refreshview.IsRefreshing = false;

                SelectContractor.Text = string.Empty;
                SelectContractor.IsEnabled = false;
                SelectContractor.IsEnabled = true;

                loadingDialog.Dispose();
            }
        }

    }

}
