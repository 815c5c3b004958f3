using Couchbase.Lite;
using Couchbase.Lite.Query;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using XF.Material.Forms.UI.Dialogs.Configurations;
using Plugin.Connectivity;

namespace ZalmeDex
{
    public partial class CIIYearWiseReportViewPage : ContentPage
    {
#if false // left out: CIIYearWiseReportViewPage.xaml.cs holds the built currentyear, yearList and ctor
        public int currentyear { get; set; }
        public List<string> yearList { get; set; }
        public CIIYearWiseReportViewPage()
        {
            InitializeComponent();

        }
#endif
        protected override async void OnAppearing()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                test.IsVisible = false;
            }
            else
            {
                test.IsVisible = true;
            }
            MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", async (sender) => {
                if (CrossConnectivity.Current.IsConnected)
                {
                    Handle_NHCI_9YearTests_Clicked(sender, EventArgs.Empty); // this app's replication restart (App.CouchbaseController exists nowhere)
                    {
                        test.IsVisible = false;
                    }
                }
                else
                {
                    test.IsVisible = true;
                }
            });
            var modalPage = await XF.Material.Forms.UI.Dialogs.MaterialDialog.Instance.LoadingDialogAsync(message: "Loading...", configuration: AppData.loadingDialogConfiguration);

            try
            {
                try
                {
                    Title = "Log Report";
                    DateTime dateTime = new DateTime();
                    dateTime = DateTime.Now;
                    currentyear = dateTime.Year;
                    yearList = new List<string>();
                    for (int i = currentyear; i >= 2000; i--)
                    {
                        yearList.Add(i.ToString());
                    }

                    if (AppData.selectedIndicesforYears.Count > 0)
                    {
                        var yearIndexs = AppData.selectedIndicesforYears;
                        for (int i = 0; i < yearIndexs.Count; i++)
                        {
                            if (i == 0)
                                SlctYear.Text = yearIndexs[i].ToString();
                            else
                                SlctYear.Text += "," + yearIndexs[i].ToString();
                        }
                        Tuple<List<string>, List<string>> companyandfacilityid = GetCompanyFacilityUserId();
                        AppData.ContractorInjuryOrIllnessListReport = new List<ReportContractorInjuryOrIllnessModel>();
                        int indofreport = 0;

                        for (int j = 0; j < yearIndexs.Count; j++)
                        {
                            List<ContractorInjuryOrIllnessModel> injuryOrIllnessModelList = new List<ContractorInjuryOrIllnessModel>();
                            var ye = Convert.ToInt32(yearIndexs[j]);
                            if (companyandfacilityid.Item1.Count > 0)
                            {
                                AppData.ContractorInjuryOrIllnessList = new List<ContractorInjuryOrIllnessModel>();
                                foreach (var company in companyandfacilityid.Item1)
                                {

                                    var querys = QueryBuilder
                            .Select(SelectResult.All(), SelectResult.Expression(Meta.ID))
                            .From(DataSource.Database(CouchbaseReplicator.database))
                            .Where(Expression.Property("documentType").EqualTo(Expression.String("Contractor Injury"))
                            .And(Expression.Property("year").EqualTo(Expression.Int(ye))
                            .And(Expression.Property("unitId").In(Expression.String(company)))))
                            .OrderBy(Ordering.Property("dateOfCase").Descending());
                                    var rowReceive = querys.Execute().AllResults();

                                    for (int k = 0; k < rowReceive.Count; k++)
                                    {
                                        Guid id = Guid.Parse(rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetValue("id").ToString());
                                        var userId = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetString("userId");
                                        var CompanyId = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetString("companyId");
                                        var FacilityId = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetString("facilityId");
                                        var UnitId = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetString("unitId");
                                        var Year = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetInt("year");
                                        var CaseNo = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetString("caseNo");
                                        var DateOfCase = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetString("dateOfCase");
                                        var NameOfInjured = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetString("nameOfInjured");
                                        var ContractCompanyName = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetString("contractCompanyName");
                                        var NatureofInjuryOrillness = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetString("natureOfInjuryOrIllness");
                                        var Recordable = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetBoolean("recordable");
                                        var LostTime = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetBoolean("lostTime");
                                        var Illness = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetBoolean("illness");
                                        var Fatality = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetBoolean("fatality");
                                        var OtherComments = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetString("otherComments");
                                        var isDeleted = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetBoolean("isDeleted");
                                        var deletedBy = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetString("deletedBy");
                                        var dateDeleted = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetString("dateDeleted");
                                        var createdBy = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetString("createdBy");
                                        var dateCreated = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetString("dateCreated");
                                        var updatedBy = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetString("updatedBy");
                                        var dateUpdated = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetString("dateUpdated");
                                        var channels = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetArray("channels");
                                        var channelList = new List<string>();
                                        for (int i = 0; i < channels.Count; i++)
                                        {
                                            channelList.Add(channels[i].ToString());
                                        }
                                        if (isDeleted == false)
                                        {
                                            ContractorInjuryOrIllnessModel ContractorInjuryOrIllness = new ContractorInjuryOrIllnessModel
                                            {
                                                id = id.ToString(),
                                                userId = userId,
                                                companyId = CompanyId,
                                                facilityId = FacilityId,
                                                unitId = UnitId,
                                                year = Year,
                                                caseNo = CaseNo,
                                                dateOfCase = DateOfCase,
                                                nameOfInjured = NameOfInjured,
                                                contractCompanyName = ContractCompanyName,
                                                natureOfInjuryOrIllness = NatureofInjuryOrillness,
                                                recordable = Recordable,
                                                lostTime = LostTime,
                                                illness = Illness,
                                                fatality = Fatality,
                                                otherComments = OtherComments,
                                                isDeleted = isDeleted,
                                                deletedBy = deletedBy,
                                                dateDeleted = dateDeleted,
                                                createdBy = createdBy,
                                                dateCreated = dateCreated,
                                                updatedBy = updatedBy,
                                                dateUpdated = dateUpdated,
                                                channels = channelList,
                                                indexOf = k,
                                                indexOf1 = indofreport
                                            };
                                            injuryOrIllnessModelList.Add(ContractorInjuryOrIllness);
                                        }
                                    }

                                    if (injuryOrIllnessModelList.Count > 0)
                                    {
                                        isvisiblecountZero = false;
                                        isvisiblecountnotZero = true;
                                        int countofitems = injuryOrIllnessModelList.Count;
                                        double heightOfEach = 105;
                                        double heightDouble = 0;
                                        heightDouble = countofitems * heightOfEach;
                                        listheightRequest = heightDouble + 100;
                                    }
                                    else
                                    {
                                        isvisiblecountZero = true;
                                        isvisiblecountnotZero = false;
                                        listheightRequest = 0;
                                    }
                                }

                                ReportContractorInjuryOrIllnessModel yearData = new ReportContractorInjuryOrIllnessModel
                                {
                                    ReportName = "Contractor Injury/Illness Log for " + yearIndexs[j],
                                    isExpand = false,
                                    Index = indofreport,
                                    YearOfRecord = yearIndexs[j],
                                    injuryOrIllnessModels = injuryOrIllnessModelList,
                                    isvisiblecounto = isvisiblecountZero,
                                    isvisiblecount = isvisiblecountnotZero,
                                    heightOfList = listheightRequest
                                };
                                AppData.ContractorInjuryOrIllnessListReport.Add(yearData);

                                indofreport = indofreport + 1;
                            }
                            else if (companyandfacilityid.Item2.Count > 0)
                            {
                                AppData.ContractorInjuryOrIllnessList = new List<ContractorInjuryOrIllnessModel>();
                                foreach (var facility in companyandfacilityid.Item2)
                                {

                                    var query = QueryBuilder
                            .Select(SelectResult.All(), SelectResult.Expression(Meta.ID))
                            .From(DataSource.Database(CouchbaseReplicator.database))
                            .Where(Expression.Property("documentType").EqualTo(Expression.String("Contractor Injury"))
                            .And(Expression.Property("year").EqualTo(Expression.Int(ye))
                            .And(Expression.Property("facilityId").In(Expression.String(facility)))))
                            .OrderBy(Ordering.Property("dateOfCase").Descending());
                                    var rowReceive = query.Execute().AllResults();

                                    for (int k = 0; k < rowReceive.Count; k++)
                                    {
                                        Guid id = Guid.Parse(rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetValue("id").ToString());
                                        var userId = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetString("userId");
                                        var CompanyId = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetString("companyId");
                                        var FacilityId = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetString("facilityId");
                                        var UnitId = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetString("unitId");
                                        var Year = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetInt("year");
                                        var CaseNo = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetString("caseNo");
                                        var DateOfCase = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetString("dateOfCase");
                                        var NameOfInjured = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetString("nameOfInjured");
                                        var ContractCompanyName = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetString("contractCompanyName");
                                        var NatureofInjuryOrillness = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetString("natureOfInjuryOrIllness");
                                        var Recordable = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetBoolean("recordable");
                                        var LostTime = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetBoolean("lostTime");
                                        var Illness = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetBoolean("illness");
                                        var Fatality = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetBoolean("fatality");
                                        var OtherComments = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetString("otherComments");
                                        var isDeleted = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetBoolean("isDeleted");
                                        var deletedBy = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetString("deletedBy");
                                        var dateDeleted = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetString("dateDeleted");
                                        var createdBy = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetString("createdBy");
                                        var dateCreated = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetString("dateCreated");
                                        var updatedBy = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetString("updatedBy");
                                        var dateUpdated = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetString("dateUpdated");
                                        var channels = rowReceive[k][CouchbaseReplicator.dbName].Dictionary.GetArray("channels");
                                        var channelList = new List<string>();
                                        for (int i = 0; i < channels.Count; i++)
                                        {
                                            channelList.Add(channels[i].ToString());
                                        }
                                        if (isDeleted == false)
                                        {
                                            ContractorInjuryOrIllnessModel ContractorInjuryOrIllness = new ContractorInjuryOrIllnessModel
                                            {
                                                id = id.ToString(),
                                                userId = userId,
                                                companyId = CompanyId,
                                                facilityId = FacilityId,
                                                unitId = UnitId,
                                                year = Year,
                                                caseNo = CaseNo,
                                                dateOfCase = DateOfCase,
                                                nameOfInjured = NameOfInjured,
                                                contractCompanyName = ContractCompanyName,
                                                natureOfInjuryOrIllness = NatureofInjuryOrillness,
                                                recordable = Recordable,
                                                lostTime = LostTime,
                                                illness = Illness,
                                                fatality = Fatality,
                                                otherComments = OtherComments,
                                                isDeleted = isDeleted,
                                                deletedBy = deletedBy,
                                                dateDeleted = dateDeleted,
                                                createdBy = createdBy,
                                                dateCreated = dateCreated,
                                                updatedBy = updatedBy,
                                                dateUpdated = dateUpdated,
                                                channels = channelList,
                                                indexOf = k,
                                                indexOf1 = indofreport
                                            };
                                            injuryOrIllnessModelList.Add(ContractorInjuryOrIllness);
                                        }
                                    }

                                    if (injuryOrIllnessModelList.Count > 0)
                                    {
                                        isvisiblecountZero = false;
                                        isvisiblecountnotZero = true;
                                        int countofitems = injuryOrIllnessModelList.Count;
                                        double heightOfEach = 105;
                                        double heightDouble = 0;
                                        heightDouble = countofitems * heightOfEach;
                                        listheightRequest = heightDouble + 100;
                                    }
                                    else
                                    {
                                        isvisiblecountZero = true;
                                        isvisiblecountnotZero = false;
                                        listheightRequest = 0;
                                    }
                                }

                                ReportContractorInjuryOrIllnessModel yearData = new ReportContractorInjuryOrIllnessModel
                                {
                                    ReportName = "Contractor Injury/Illness Log for " + yearIndexs[j],
                                    isExpand = false,
                                    Index = indofreport,
                                    YearOfRecord = yearIndexs[j],
                                    injuryOrIllnessModels = injuryOrIllnessModelList,
                                    isvisiblecounto = isvisiblecountZero,
                                    isvisiblecount = isvisiblecountnotZero,
                                    heightOfList = listheightRequest
                                };
                                AppData.ContractorInjuryOrIllnessListReport.Add(yearData);

                                indofreport = indofreport + 1;
                            }
                            else
                            {

                                var queryNow = QueryBuilder
                            .Select(SelectResult.All(), SelectResult.Expression(Meta.ID))
                            .From(DataSource.Database(CouchbaseReplicator.database))
                            .Where(Expression.Property("documentType").EqualTo(Expression.String("Contractor Injury"))
                            .And(Expression.Property("year").EqualTo(Expression.Int(ye))))
                            .OrderBy(Ordering.Property("dateOfCase").Descending());

                                var rowReceiveNow = queryNow.Execute().AllResults();

                                AppData.ContractorInjuryOrIllnessList = new List<ContractorInjuryOrIllnessModel>();
                                for (int k = 0; k < rowReceiveNow.Count; k++)
                                {
                                    Guid id = Guid.Parse(rowReceiveNow[k][CouchbaseReplicator.dbName].Dictionary.GetValue("id").ToString());
                                    var userId = rowReceiveNow[k][CouchbaseReplicator.dbName].Dictionary.GetString("userId");
                                    var CompanyId = rowReceiveNow[k][CouchbaseReplicator.dbName].Dictionary.GetString("companyId");
                                    var FacilityId = rowReceiveNow[k][CouchbaseReplicator.dbName].Dictionary.GetString("facilityId");
                                    var UnitId = rowReceiveNow[k][CouchbaseReplicator.dbName].Dictionary.GetString("unitId");
                                    var Year = rowReceiveNow[k][CouchbaseReplicator.dbName].Dictionary.GetInt("year");
                                    var CaseNo = rowReceiveNow[k][CouchbaseReplicator.dbName].Dictionary.GetString("caseNo");
                                    var DateOfCase = rowReceiveNow[k][CouchbaseReplicator.dbName].Dictionary.GetString("dateOfCase");
                                    var NameOfInjured = rowReceiveNow[k][CouchbaseReplicator.dbName].Dictionary.GetString("nameOfInjured");
                                    var ContractCompanyName = rowReceiveNow[k][CouchbaseReplicator.dbName].Dictionary.GetString("contractCompanyName");
                                    var NatureofInjuryOrillness = rowReceiveNow[k][CouchbaseReplicator.dbName].Dictionary.GetString("natureOfInjuryOrIllness");
                                    var Recordable = rowReceiveNow[k][CouchbaseReplicator.dbName].Dictionary.GetBoolean("recordable");
                                    var LostTime = rowReceiveNow[k][CouchbaseReplicator.dbName].Dictionary.GetBoolean("lostTime");
                                    var Illness = rowReceiveNow[k][CouchbaseReplicator.dbName].Dictionary.GetBoolean("illness");
                                    var Fatality = rowReceiveNow[k][CouchbaseReplicator.dbName].Dictionary.GetBoolean("fatality");
                                    var OtherComments = rowReceiveNow[k][CouchbaseReplicator.dbName].Dictionary.GetString("otherComments");
                                    var isDeleted = rowReceiveNow[k][CouchbaseReplicator.dbName].Dictionary.GetBoolean("isDeleted");
                                    var deletedBy = rowReceiveNow[k][CouchbaseReplicator.dbName].Dictionary.GetString("deletedBy");
                                    var dateDeleted = rowReceiveNow[k][CouchbaseReplicator.dbName].Dictionary.GetString("dateDeleted");
                                    var createdBy = rowReceiveNow[k][CouchbaseReplicator.dbName].Dictionary.GetString("createdBy");
                                    var dateCreated = rowReceiveNow[k][CouchbaseReplicator.dbName].Dictionary.GetString("dateCreated");
                                    var updatedBy = rowReceiveNow[k][CouchbaseReplicator.dbName].Dictionary.GetString("updatedBy");
                                    var dateUpdated = rowReceiveNow[k][CouchbaseReplicator.dbName].Dictionary.GetString("dateUpdated");
                                    var channels = rowReceiveNow[k][CouchbaseReplicator.dbName].Dictionary.GetArray("channels");
                                    var channelList = new List<string>();
                                    for (int i = 0; i < channels.Count; i++)
                                    {
                                        channelList.Add(channels[i].ToString());
                                    }
                                    if (isDeleted == false)
                                    {
                                        ContractorInjuryOrIllnessModel ContractorInjuryOrIllness = new ContractorInjuryOrIllnessModel
                                        {
                                            id = id.ToString(),
                                            userId = userId,
                                            companyId = CompanyId,
                                            facilityId = FacilityId,
                                            unitId = UnitId,
                                            year = Year,
                                            caseNo = CaseNo,
                                            dateOfCase = DateOfCase,
                                            nameOfInjured = NameOfInjured,
                                            contractCompanyName = ContractCompanyName,
                                            natureOfInjuryOrIllness = NatureofInjuryOrillness,
                                            recordable = Recordable,
                                            lostTime = LostTime,
                                            illness = Illness,
                                            fatality = Fatality,
                                            otherComments = OtherComments,
                                            isDeleted = isDeleted,
                                            deletedBy = deletedBy,
                                            dateDeleted = dateDeleted,
                                            createdBy = createdBy,
                                            dateCreated = dateCreated,
                                            updatedBy = updatedBy,
                                            dateUpdated = dateUpdated,
                                            channels = channelList,
                                            indexOf = k,
                                            indexOf1 = indofreport
                                        };
                                        injuryOrIllnessModelList.Add(ContractorInjuryOrIllness);
                                    }
                                }

                                if (injuryOrIllnessModelList.Count > 0)
                                {
                                    isvisiblecountZero = false;
                                    isvisiblecountnotZero = true;
                                    int countofitems = injuryOrIllnessModelList.Count;
                                    double heightOfEach = 105;
                                    double heightDouble = 0;
                                    heightDouble = countofitems * heightOfEach;
                                    listheightRequest = heightDouble + 100;
                                }
                                else
                                {
                                    isvisiblecountZero = true;
                                    isvisiblecountnotZero = false;
                                    listheightRequest = 0;
                                }

                                ReportContractorInjuryOrIllnessModel yearData = new ReportContractorInjuryOrIllnessModel
                                {
                                    ReportName = "Contractor Injury/Illness Log for " + yearIndexs[j],
                                    isExpand = false,
                                    Index = indofreport,
                                    YearOfRecord = yearIndexs[j],
                                    injuryOrIllnessModels = injuryOrIllnessModelList,
                                    isvisiblecounto = isvisiblecountZero,
                                    isvisiblecount = isvisiblecountnotZero,
                                    heightOfList = listheightRequest
                                };
                                AppData.ContractorInjuryOrIllnessListReport.Add(yearData);

                                indofreport = indofreport + 1;
                            }
                        }
                        MyListView.ItemsSource = null;
                        MyListView.ItemsSource = AppData.ContractorInjuryOrIllnessListReport.OrderByDescending(x => x.YearOfRecord).ToList();
                        scrollView.ScrollToAsync(0, 0, true);
                    }


                }
                catch (Exception ex)
                {
                    await DisplayAlert("Error", ex.Message, "OK");
                }
            }
            finally
            {
                await modalPage.DismissAsync();
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
        }
    }
}
