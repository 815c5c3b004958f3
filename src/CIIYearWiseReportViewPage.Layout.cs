using ZalmeDex.Views;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using XF.Material.Forms.UI;
using XF.Material.Forms.UI.Dialogs;

namespace ZalmeDex
{
    public partial class CIIYearWiseReportViewPage : ContentPage
    {
#if false // left out: CIIYearWiseReportViewPage.xaml.cs holds the built ctor
        public CIIYearWiseReportViewPage()
        {
            InitializeComponent();
        }
#endif

        private void InitializeComponent()
        {
            test = new ConnectionView();
            scrollView = new ScrollView();
            btnadd = new MaterialButton();
            SlctYear = new Editor();
            MyListView = new ListView();

            BackgroundColor = Color.White;

            var mainLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                BackgroundColor = Color.White
            };

            test.IsVisible = false;
            mainLayout.Children.Add(test);

            scrollView.VerticalOptions = LayoutOptions.FillAndExpand;
            scrollView.Orientation = ScrollOrientation.Vertical;
            scrollView.HorizontalOptions = LayoutOptions.FillAndExpand;
            scrollView.BackgroundColor = Color.White;

            var contentLayout = new StackLayout
            {
                Padding = new Thickness(5),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var frame = new Frame
            {
                BackgroundColor = Color.White
            };

            var frameLayout = new StackLayout();

            btnadd.Clicked += TapGestureRecognizer_SelectYearTapped;
            btnadd.WidthRequest = 200;
            btnadd.HeightRequest = 50;
            btnadd.FontAttributes = FontAttributes.Bold;
            btnadd.AllCaps = false;
            btnadd.Text = "Select Years";
            btnadd.TextColor = Color.White;
            btnadd.BackgroundColor = Color.FromHex("#5CB85C");
            btnadd.HorizontalOptions = LayoutOptions.StartAndExpand;
            btnadd.VerticalOptions = LayoutOptions.CenterAndExpand;
            btnadd.Margin = new Thickness(0, 0, 0, 0);
            btnadd.FontSize = 18;
            frameLayout.Children.Add(btnadd);

            var yearGrid = new Grid();
            yearGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            yearGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            yearGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            yearGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            yearGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            SlctYear.Placeholder = "Selected Years";
            SlctYear.IsReadOnly = true;
            SlctYear.AutoSize = EditorAutoSizeOption.TextChanges;
            Grid.SetRow(SlctYear, 1);
            Grid.SetColumn(SlctYear, 0);
            Grid.SetColumnSpan(SlctYear, 2);
            SlctYear.FontSize = 16;
            SlctYear.VerticalOptions = LayoutOptions.CenterAndExpand;
            SlctYear.HorizontalOptions = LayoutOptions.FillAndExpand;
            yearGrid.Children.Add(SlctYear);

            frameLayout.Children.Add(yearGrid);
            frame.Content = frameLayout;
            contentLayout.Children.Add(frame);

            MyListView.SeparatorVisibility = SeparatorVisibility.None;
            MyListView.BackgroundColor = Color.White;
            MyListView.ItemTapped += MyListView_ItemTapped;
            MyListView.SelectionMode = ListViewSelectionMode.Single;
            MyListView.VerticalOptions = LayoutOptions.FillAndExpand;
            MyListView.HasUnevenRows = true;
            MyListView.HorizontalOptions = LayoutOptions.FillAndExpand;
            MyListView.ItemTemplate = new DataTemplate(() => // a year's row: its name, and its records (CIIYearWiseReportViewPage.Templates.cs) while expanded
            {
                var reportName = new Label { TextColor = Color.Black, FontAttributes = FontAttributes.Bold };
                reportName.SetBinding(Label.TextProperty, "ReportName");
                var records = new CollectionView { ItemTemplate = CreateReportItemTemplate() };
                records.SetBinding(ItemsView.ItemsSourceProperty, "injuryOrIllnessModels");
                records.SetBinding(IsVisibleProperty, "isExpand");
                return new ViewCell { View = new StackLayout { Children = { reportName, records } } };
            });
            contentLayout.Children.Add(MyListView);

            scrollView.Content = contentLayout;
            mainLayout.Children.Add(scrollView);

            Content = mainLayout;
        }

#if false // left out: another app's page (App.DB_Portal, App.DB_CII, App.APIServices, CIIYearWisePage, CIIFormPage, ArrayEventArgs exist nowhere); CIIYearWiseReportViewPage.xaml.cs holds the built TapGestureRecognizer_SelectYearTapped and MyListView_ItemTapped
        async void App_NewConnectionInternet(object sender, System.EventArgs e) => await CheckInternet();

        async void App_ConnectionClosedInternet(object sender, System.EventArgs e) => await CheckInternet();
        async Task CheckInternet()
        {
            test.ShowHide();
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                scrollView.IsEnabled = false;
            }
            else
            {
                scrollView.IsEnabled = true;



                try
                {
                    var result = await Plugin.Connectivity.CrossConnectivity.Current.IsRemoteReachable("reports-api.example");
                    var result1 = await Plugin.Connectivity.CrossConnectivity.Current.IsRemoteReachable("main-site.example");
                    if (result)
                    {
                        scrollView.IsEnabled = true;
                        //Get CII Year Wise Report
                        var Lst_CIIYearWiseReport = await App.DB_Portal.Get_TBLReportContractorInjuryOrIllness();
                        if (Lst_CIIYearWiseReport.Count > 0)
                        {
                            var Sorted_Lst_CIIYearWiseReport = Lst_CIIYearWiseReport.OrderBy(x => x.YearOfRecord).ToList();
                            var Firstyear = Sorted_Lst_CIIYearWiseReport.FirstOrDefault(x => x.YearOfRecord > 0);
                            var Lastyear = Sorted_Lst_CIIYearWiseReport.LastOrDefault(x => x.YearOfRecord > 0);
                            if (Firstyear != null && Lastyear != null)
                            {
                                var Years = Enumerable.Range(Firstyear.YearOfRecord, (Lastyear.YearOfRecord - Firstyear.YearOfRecord) + 1).ToList();
                                var result12 = await App.APIServices.GetBLAsYearWise(Years, this.Years);
                            }
                        }

                        if (result1)
                        {
                            scrollView.IsEnabled = true;
                            MyListView.ItemsSource = await App.DB_CII.Get_TBLReportContractorInjuryOrIllness(Years);
                        }
                        else
                        {
                            scrollView.IsEnabled = false;
                            MyListView.ItemsSource = await App.DB_CII.Get_TBLReportContractorInjuryOrIllness(Years);
                            App.ConnectionClosedInternet();
                        }
                    }
                    else
                    {
                        scrollView.IsEnabled = false;
                        MyListView.ItemsSource = await App.DB_CII.Get_TBLReportContractorInjuryOrIllness(Years);
                        App.ConnectionClosedInternet();
                    }
                }
                catch (Exception ex)
                {
                    scrollView.IsEnabled = false;
                    MyListView.ItemsSource = await App.DB_CII.Get_TBLReportContractorInjuryOrIllness(Years);
                    App.ConnectionClosedInternet();
                    Debug.WriteLine("Unable to connect to InternetAzureCheckPage.");
                }
            }
            test.ShowHide();
        }
        bool _AppIsBusy;
        public bool AppIsBusy
        {
            set
            {
                if (_AppIsBusy != value)
                {
                    if (value)
                    {
                        // Disable user interaction
                        App.Current.MainPage.IsEnabled = false;

                        // Set IsBusy
                        _AppIsBusy = value;
                    }
                    else
                    {
                        // Enable user interaction
                        App.Current.MainPage.IsEnabled = true;

                        // Set IsBusy
                        _AppIsBusy = value;
                    }
                }
            }

            get
            {
                return _AppIsBusy;
            }
        }

        private async void TapGestureRecognizer_SelectYearTapped(object sender, EventArgs e)
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                var page = new CIIYearWisePage();
                page.ReturnSelectedYears += SelectedYear_ReturnCommand;
                await MaterialDialog.Instance.ShowCustomContentAsync(page);
                
            }
            else
            {
                scrollView.IsEnabled = false;
            }
        }

        private void SelectedYear_ReturnCommand(object sender, ArrayEventArgs e)
        {
            try
            {
                if (e.year != null)
                {
                    SlctYear.Text="";
                    Years = e.year;
                    var arr = Years.Split(',');
                    SlctYear.Text = string.Join(", ", arr);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine("Unable to Selectyear.");
            }
            TapGestureRecognizer_SelectYearTapped_1();
        }

        private async void MyListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (AppIsBusy)
            {
                return;
            }
            if (!test.IsVisible)
            {
                if (e.Item != null)
                {
                    AppIsBusy = true;
                    var _CIISummary = e.Item as ReportContractorInjuryOrIllnessModel;
                    Navigation.InsertPageBefore(new CIIFormPage(_CIISummary), this);
                    await Navigation.PopAsync();
                    AppIsBusy = false;
                }
            }
        }
        public async void TapGestureRecognizer_SelectYearTapped_1()
        {
            var Lst_CIIYearWiseReport = await App.DB_Portal.Get_TBLReportContractorInjuryOrIllness();
            if (Lst_CIIYearWiseReport.Count > 0)
            {
                var Sorted_Lst_CIIYearWiseReport = Lst_CIIYearWiseReport.OrderBy(x => x.YearOfRecord).ToList();
                var Firstyear = Sorted_Lst_CIIYearWiseReport.FirstOrDefault(x => x.YearOfRecord > 0);
                var Lastyear = Sorted_Lst_CIIYearWiseReport.LastOrDefault(x => x.YearOfRecord > 0);
                if (Firstyear != null && Lastyear != null)
                {
                    var Years = Enumerable.Range(Firstyear.YearOfRecord, (Lastyear.YearOfRecord - Firstyear.YearOfRecord) + 1).ToList();
                    var result12 = await App.APIServices.GetBLAsYearWise(Years, this.Years);
                }
            }
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                var result = await Plugin.Connectivity.CrossConnectivity.Current.IsRemoteReachable("reports-api.example");
                var result1 = await Plugin.Connectivity.CrossConnectivity.Current.IsRemoteReachable("main-site.example");
                if (result)
                {

                    scrollView.IsEnabled = true;


                    if (result1)
                    {
                        scrollView.IsEnabled = true;
                        MyListView.ItemsSource = await App.DB_CII.Get_TBLReportContractorInjuryOrIllness(Years);
                    }
                    else
                    {
                        scrollView.IsEnabled = false;
                        MyListView.ItemsSource = await App.DB_CII.Get_TBLReportContractorInjuryOrIllness(Years);
                        App.ConnectionClosedInternet();
                    }
                }
                else
                {
                    scrollView.IsEnabled = false;
                    MyListView.ItemsSource = await App.DB_CII.Get_TBLReportContractorInjuryOrIllness(Years);
                    App.ConnectionClosedInternet();


                }
            }
            else
            {

                scrollView.IsEnabled = false;
                MyListView.ItemsSource = await App.DB_CII.Get_TBLReportContractorInjuryOrIllness(Years);
                App.ConnectionClosedInternet();

            }

        }
#endif
    }
}
