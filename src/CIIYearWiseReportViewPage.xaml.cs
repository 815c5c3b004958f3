using ZalmeDex.Views;
using ZalmeDex.CustomControl;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CIIYearWiseReportViewPage : ContentPage
    {
        int currentyear;
        List<string> SelectedYear = new List<string>();
        List<string> yearList;
        string Years = "";
        bool isvisiblecountZero = false;
        bool isvisiblecountnotZero;
        double listheightRequest;
        ConnectionView test;
        ScrollView scrollView;
        XF.Material.Forms.UI.MaterialButton btnadd;
        Editor SlctYear;
        ListView MyListView;
        public CIIYearWiseReportViewPage()
        {
            InitializeComponent();

            try
            {
                DependencyService.Get<IKeyboardHelper>().HideKeyboard();
            }
            catch (Exception)
            { }
         

        }

        public Tuple<List<string>, List<string>> GetCompanyFacilityUserId()
        {
            List<string> CompanyIDs = new List<string>();
            List<string> facilityidList = new List<string>();
            LoginInfoDataAccess data = new LoginInfoDataAccess();
            LoginInfo logincredential  = data.GetLoginInfo();
            if (AppData.RegisterUser.Count > 0 && logincredential != null)
            {
                UserModel logindetail = AppData.RegisterUser.Where(s => s.UserName == logincredential.username).FirstOrDefault();
                if (logindetail != null)
                {
                    if (logindetail.RoleName != "Contract User")
                    {
                        if (!string.IsNullOrEmpty(logindetail.FacilityId))
                        {
                            CompanyIDs.Add(logindetail.FacilityId.ToString());
                        }
                        else
                        {
                            foreach (var item in AppData.facilitydata)
                            {
                                CompanyIDs.Add(item.id);
                            }
                        }
                        if (logindetail.units.Count > 0)
                        {
                            foreach (var unititem in logindetail.units)
                            {
                                if (!string.IsNullOrEmpty(unititem.id))
                                {
                                    facilityidList.Add(unititem.id.ToString());
                                }
                            }
                        }
                        else
                        {
                            foreach (var processitem in AppData.processdata)
                            {
                                facilityidList.Add(processitem.id);
                            } 
                        }

                    }
                    else if (logindetail.RoleName == "Contract User")
                    {
                        foreach (var ContractUser in logindetail.registeredcontractordata)
                        {
                            if (!string.IsNullOrEmpty(ContractUser.FacilityId))
                                {
                                CompanyIDs.Add(ContractUser.FacilityId.ToString());
                                }
                                foreach (var placeitem in ContractUser.units)
                                {
                                if (!string.IsNullOrEmpty(placeitem.id))
                                {
                                    facilityidList.Add(placeitem.id.ToString());
                                }
                            }
                        }
                    }
                }

            }

            return new Tuple<List<string>, List<string>>(facilityidList.Distinct().ToList(), CompanyIDs.Distinct().ToList());
        }
#if false // left out: CIIYearWiseReportViewPage.Appearing.cs holds the built OnAppearing
        protected async override void OnAppearing()
        {
        }
#endif

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                var eventData = sender as Image;
                int index = Convert.ToInt32(eventData.TabIndex);
                if (eventData.Source.ToString().Equals("File: icon_arrow_down.png"))
                {
                    AppData.ContractorInjuryOrIllnessListReport[index].isExpand = true;
                    eventData.Source = "icon_arrow_up.png";
                }
                else
                {
                    AppData.ContractorInjuryOrIllnessListReport[index].isExpand = false;
                    eventData.Source = "icon_arrow_down.png";
                }
                MyListView.IsRefreshing = true;
                MyListView.ItemsSource = null;
                MyListView.ItemsSource = AppData.ContractorInjuryOrIllnessListReport.OrderByDescending(x => x.YearOfRecord).ToList();
                MyListView.IsRefreshing = false;
            }
            catch (Exception)
            {
               
            }


        }

#if false // left out: calls StaticStorgae.GetYearlyArchiveByCompanyId and string ToInt64/ToInt32 helpers, which exist nowhere (another app's web archive); CIIYearWiseReportViewPage.SelectYears.cs holds the built TapGestureRecognizer_SelectYearTapped (runs SelectYears)
        private async void TapGestureRecognizer_SelectYearTapped(object sender, EventArgs e)
        {
            MyListView.IsRefreshing = true;
            if (CrossConnectivity.Current.IsConnected)
            {
                var results = GetCompanyFacilityUserId();
                if (results.Item1.Count > 0 && results.Item2.Count > 0)
                {
                    var dashboardDetail = await StaticStorgae.GetYearlyArchiveByCompanyId(results.Item1, results.Item2, Convert.ToInt64(SlctYear.Text));

                    if (dashboardDetail != null)
                    {
                        if (dashboardDetail.data.ContractorInjuryAndIllnessComplaintReviewReportList.Count > 0)
                        {
                            MyListView.IsVisible = isvisiblecountnotZero;
                            SlctYear.IsVisible = true;
                            SlctYear.HeightRequest = listheightRequest;

                        }
                        else
                        {
                            MyListView.ItemsSource = dashboardDetail.data.ContractorInjuryAndIllnessComplaintReviewReportList;
                            SlctYear.IsVisible = false;
                            SlctYear.HeightRequest = 0;
                        }
                        yearList = dashboardDetail.data.ContractorInjuryAndIllnessComplaintReviewReportList.Select(x => x.YearOfRecord.ToString()).ToList();
                        var sortedList = yearList.OrderByDescending(x => x.ToInt64()).ToList();
                        currentyear = sortedList.FirstOrDefault().ToInt32();
                        SlctYear.Text = currentyear.ToString();

                    }
                    else
                    {
                        MyListView.ItemsSource = null;
                        SlctYear.IsVisible = false;
                        SlctYear.HeightRequest = 0;
                    }
                }
            }
            MyListView.IsRefreshing = false;
        }
#endif
        private void CustomFrame_ItemTapped(System.Object sender, System.EventArgs e)
        {
            try
            {
                CustomFrame frame = sender as CustomFrame;
                int index = frame.index;
                int IndexofItem = frame.indexofitem;
                int YearofRecord = frame.Year;
                string IDofRecord = frame.UniqueId;
                ContractorInjuryOrIllnessModel injuryitem = AppData.ContractorInjuryOrIllnessListReport[index].injuryOrIllnessModels.ToList().Where(x => x.id.ToString() == IDofRecord && x.year == YearofRecord).FirstOrDefault();
                if (injuryitem != null)
                {
                    Navigation.PushAsync(new Contractor_InjuryIllnesslogDetails(null, injuryitem, true));
                }
            }
            catch (Exception)
            { }
        }
        private void MyListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {

                if (e.Item == null)
                    return;

                var item = (ReportContractorInjuryOrIllnessModel)((ListView)sender).SelectedItem;
                if (item != null)
                {
                    if (item.isExpandImage == "icon_arrow_down.png")
                    {
                        AppData.ContractorInjuryOrIllnessListReport[item.Index].isExpand = true;
                    }
                    else
                    {
                        AppData.ContractorInjuryOrIllnessListReport[item.Index].isExpand = false;
                    }
                }

                MyListView.IsRefreshing = true;
                MyListView.ItemsSource = null;
                MyListView.ItemsSource = AppData.ContractorInjuryOrIllnessListReport.OrderByDescending(x => x.YearOfRecord).ToList();
                MyListView.IsRefreshing = false;
               
            }
            catch (Exception)
            { }


        }
    }
}
