using Couchbase.Lite;
using Newtonsoft.Json;
using ZalmeDex.CustomControl;
using ZalmeDex.Helpers;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalmeDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContractorEmployeesEvaluationList : ContentPage
    {
        private ConnectionView test;
        private StackLayout ContractorsScroll;
        private StackLayout stckselectcontractor;
        private Label txtSelectcontractor;
        private ZalmeDex.Controls.StandardEditor SelectContractor;
        private RefreshView refreshview;
        private CollectionView ContractEditGroupedView;

        int tap = 0;
#if false // left out: Views/ContractorEmployeesEvaluationList.xaml.cs holds the built ctor
        public ContractorEmployeesEvaluationList()
        {
            InitializeComponent();
        }
#endif

        private void InitializeComponent()
        {
            BackgroundColor = (Color)Application.Current.Resources["BackgroundGrayColor"];

            test = new ConnectionView
            {
                IsVisible = false
            };

            txtSelectcontractor = new Label
            {
                Text = "Select Contractor",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Style = (Style)Application.Current.Resources["labelHeadingStyle"]
            };
            Grid.SetRow(txtSelectcontractor, 0);
            Grid.SetColumn(txtSelectcontractor, 0);

            SelectContractor = new ZalmeDex.Controls.StandardEditor
            {
                BackgroundColor = Color.White,
                Placeholder1 = "Select the contractor to evaluate",
                PlaceholderColor1 = (Color)Application.Current.Resources["ToolbarBlueColor"],
                FontAttributes = FontAttributes.Bold,
                AutoSize = EditorAutoSizeOption.TextChanges,
                FontSize = 16,
                TextColor = (Color)Application.Current.Resources["ToolbarBlueColor"],
                FontFamily = (OnPlatform<string>)Application.Current.Resources["SemiBoldFont"],
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            SelectContractor.SetValue(ZalmeDex.Controls.StandardEditor.IsExpandableProperty, true);
            SelectContractor.SetValue(ZalmeDex.Controls.StandardEditor.HasRoundedCornerProperty, true);
            Grid.SetRow(SelectContractor, 1);
            Grid.SetColumn(SelectContractor, 0);
            SelectContractor.Focused += SelectContractor_Focused;

            var selectContractorGrid = new Grid
            {
                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            selectContractorGrid.Children.Add(txtSelectcontractor);
            selectContractorGrid.Children.Add(SelectContractor);

            stckselectcontractor = new StackLayout
            {
                IsVisible = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { selectContractorGrid }
            };

            ContractEditGroupedView = new CollectionView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Header = new Label
                {
                    Text = "Edit Contractor Evaluation",
                    TextColor = Color.Black,
                    Style = (Style)Application.Current.Resources["CollectionHeader"]
                },
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical)
                {
                    ItemSpacing = 15
                },
                ItemTemplate = CreateEvaluationTemplate()
            };

            refreshview = new RefreshView
            {
                Content = ContractEditGroupedView
            };

            var listLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(5, 20, 5, 5),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    new BoxView
                    {
                        HeightRequest = 1.5,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        BackgroundColor = Color.FromHex("#52437B")
                    },
                    refreshview
                }
            };
            Grid.SetRow(listLayout, 0);
            Grid.SetColumn(listLayout, 0);

            var listGrid = new Grid
            {
                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } },
                RowDefinitions = { new RowDefinition { Height = GridLength.Star } }
            };
            listGrid.Children.Add(listLayout);

            var scrollContent = new StackLayout
            {
                Children = { stckselectcontractor, listGrid }
            };

            var scroll = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = ScrollOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Content = scrollContent
            };

            ContractorsScroll = new StackLayout
            {
                Margin = new Thickness(5),
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { scroll }
            };
            AbsoluteLayout.SetLayoutFlags(ContractorsScroll, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(ContractorsScroll, new Rectangle(0, 0, 1, 1));

            var absoluteLayout = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            absoluteLayout.Children.Add(ContractorsScroll);
            Grid.SetRow(absoluteLayout, 0);

            var mainGrid = new Grid
            {
                RowDefinitions = { new RowDefinition { Height = GridLength.Star } }
            };
            mainGrid.Children.Add(absoluteLayout);

            var pageLayout = new StackLayout();
            pageLayout.Children.Add(test);
            pageLayout.Children.Add(new StackLayout
            {
                Children = { mainGrid }
            });

            Content = pageLayout;
        }

#if false // left out: Views/ContractorEmployeesEvaluationList.Refresh.cs and Views/ContractorEmployeesEvaluationList.xaml.cs hold the built OnAppearing, SelectContractor_Focused and list loading (these use MongoStitch, FilterPopup, ContractorsPopup of another app)
        protected override void OnAppearing()
        {
            base.OnAppearing();
            _ = GetContractorEmployeeList();

        }



        async void Filter_Tapped(System.Object sender, System.EventArgs e)
        {
            await Navigation.PushPopupAsync(new FilterPopup(QueryPageEnum.ContractorEmployeeEvaluationListView));
        }

        async Task GetContractorEmployeeList()
        {
            try
            {
                refreshview.IsRefreshing = true;
                StandardEditor se = new StandardEditor();
                int sInt = int.Parse(se.GetPreference("ContractorEmployeeScrollToIndex"));


                ContractEditGroupedView.SetBinding
                       (
                           ItemsView.ItemsSourceProperty,
                           nameof(ContractorEmployeesViewModel.ContractorEmployeesEval) + "[" + sInt + "]" + "." + nameof(Data.FilteredCollection)
                       );


                se.RemovePreference("ContractorEmployeeScrollToIndex");

                var objectData = (new Utils.ConstructCBData()).GetDataByDocumentType((new Utils.ConstructCBData()).DBName
                   , Constants.DocumentType.ContractorEmployee
                   , QueryPageEnum.ContractorEmployeeEvaluationListView
                           );
                var retObj = await MongoStitch.GetData(objectData);
                var dataList = retObj.result;


                var contractorEmployees = (new Utils.JsonManager()).ConvertToClassObject<ContractorEmployees>(
                dataList.ToString()
                , BuildSimpleClass.GetJsonSerializerOptions);

                contractorEmployees.ContractorEmployeeData.DocumentId = EmployeeEvaluationConstants.DocumentId;
                contractorEmployees.ContractorEmployeeData.DocumentType = EmployeeEvaluationConstants.DocumentType;

                var result = await (new Utils.ConstructCBData()).
                   UpdateJsonDataAsync((new Utils.ConstructCBData()).DBName,
                                      contractorEmployees.ContractorEmployeeData.DocumentId,
                                      contractorEmployees.ContractorEmployeeData,
                                      DocumentType.ContractorEmployee);


                try
                {
                }
                catch (Exception ex)
                {
                    s.LogError(ex);
                    DependencyService.Get<IMessage>().ShortAlert("No contractor employees are available, Please select other contractor to evaluate");
                    refreshview.IsRefreshing = false;

                }

                refreshview.IsRefreshing = false;
            }
            catch (Exception ex)
            {
                s.LogError(ex);
                refreshview.IsRefreshing = false;

            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
        }

        private async void SelectContractor_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                tap++;
                if (tap == 2)
                {
                    SelectContractor.IsEnabled = false;
                    RegisterSimpleMessages.OnSimpleAlert_ContractorEval("Close");

                    RegisterSimpleMessages.OnSimpleMessageSelectContractor_Eval(Constants.SelectedContractorType.ContractorEmployeeEvaluation.ToString());
                    await Navigation.PushPopupAsync(new ContractorsPopup());
                    tap = 0;
                }
            }
            catch (Exception ex)
            {
                s.LogError(ex);
            }

        }
#endif
    }

    public delegate void OnSimpleAlert_ContractorEval(object sender);
}
