using System;
using System.Threading.Tasks;
using Couchbase.Lite;
using Couchbase.Lite.Query;
using Xamarin.Forms;
using System.Linq;
using ZalmeDex.Converters;
using ZalmeDex.CustomControl;
using ZalmeDex.Views;
using ZalmeDex.Models;

namespace ZalmeDex
{
    public partial class List : ContentPage
    {
#if false // left out: List.xaml.cs holds the built ctor
        public List()
        {
            InitializeComponent();
            MechanicalIntegrityTaskService.MechanicalTaskCreated += async () =>
            {
                try
                {
                    RefreshMIList();
                }
                catch (Exception e)
                {
                }
            };
        }
#endif

        private void InitializeComponent()
        {
            BackgroundColor = Color.White;

            test = new ConnectionView
            {
                IsVisible = false
            };

            Searchbartext = new SearchBar
            {
                BackgroundColor = Color.White,
                TextColor = (Color)Application.Current.Resources["BlackColor"],
                HeightRequest = 40,
                WidthRequest = 200,
                Placeholder = "Type here to search"
            };
            Searchbartext.TextChanged += SearchBar_OnTextChanged;

            MyListView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                HasUnevenRows = true,
                IsPullToRefreshEnabled = true,
                BackgroundColor = Color.White
            };
            MyListView.SetBinding(ListView.ItemsSourceProperty, "Items");
            MyListView.ItemTapped += Handle_ItemTapped;
            Resources = new ResourceDictionary
            {
                { "dateFormatConverter1", new DateFormatConverter() }
            };

            StckExceptContractUser = new StackLayout
            {
                Margin = new Thickness(5),
                IsVisible = true,
                Children = { Searchbartext, MyListView }
            };

            ContractUserSearch = new SearchBar
            {
                BackgroundColor = Color.White,
                TextColor = (Color)Application.Current.Resources["BlackColor"],
                HeightRequest = 40,
                WidthRequest = 200,
                Placeholder = "Type here to search"
            };
            ContractUserSearch.TextChanged += ContractUserSearch_TextChanged;

            ContractUserMITaskGroupedView = new RepeaterView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            refreshview = new RefreshView
            {
                Content = ContractUserMITaskGroupedView
            };

            var contractUserScroll = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = ScrollOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Content = refreshview
            };

            StckForContractUser = new StackLayout
            {
                Margin = new Thickness(5),
                IsVisible = false,
                Children = { ContractUserSearch, contractUserScroll }
            };

            var mainLayout = new StackLayout
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { StckExceptContractUser, StckForContractUser }
            };

            Content = new StackLayout
            {
                Children = { test, mainLayout }
            };
        }

#if false // left out: List.xaml.cs holds the built Handle_ItemTapped
        async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            await Navigation.PushModalAsync(new NavigationPage(new MITaskDetailsView(e.Item as MechanicalIntegrityTaskExecutionModel, "1")));
        }
#endif

#if false // left out: List.xaml.cs holds the built SearchBar_OnTextChanged
        private void SearchBar_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (Searchbartext == null) return;
                var strval = Searchbartext.Text;
                if (!string.IsNullOrEmpty(strval))
                {
                    var filteredlist = WorkflowInstance.WorkflowInstances.Where(a => a.MITaskId.ToLower().Contains(strval.ToLower()));
                    MyListView.ItemsSource = filteredlist;
                    MyListView.EndRefresh();
                }
                else
                {
                    MyListView.ItemsSource = WorkflowInstance.WorkflowInstances;
                    MyListView.EndRefresh();
                }
            }
            catch (Exception ex)
            {
                _ = CustomExceptionLogger.CreateExceptionlog(ex, "MaintenanceListing", "SearchBar_OnTextChanged");
            }
        }
#endif

#if false // left out: List.xaml.cs holds the built RefreshMIList
        public async Task RefreshMIList()
        {
            _ = new MechanicalIntegrityTaskGrid().PopulateMechanicalIntegrityTaskExecution(ref StckExceptContractUser, ref StckForContractUser, ref ContractUserMITaskGroupedView);
            ContractUserMITaskGroupedView.ItemsSource = MechanicalIntegrityTaskExecutionModel.MechanicalIntegrityExceptContractPersonnelTasks;
            refreshview.IsRefreshing = false;
        }
#endif

#if false // left out: List.xaml.cs holds the built ContractUserSearch_TextChanged
        private void ContractUserSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (ContractUserSearch == null) return;
                var strval = ContractUserSearch.Text;
                if (!string.IsNullOrEmpty(strval))
                {
                    var contractUserFilteredList = MechanicalIntegrityTaskExecutionModel.MechanicalIntegrityExceptContractPersonnelTasks.Where(a => a.MITaskNumber.ToLower().Contains(strval.ToLower()));
                    ContractUserMITaskGroupedView.ItemsSource = contractUserFilteredList;
                    ContractUserMITaskGroupedView.EndRefresh();
                }
                else
                {
                    ContractUserMITaskGroupedView.ItemsSource = MechanicalIntegrityTaskExecutionModel.MechanicalIntegrityExceptContractPersonnelTasks;
                    ContractUserMITaskGroupedView.EndRefresh();
                }
            }
            catch (Exception ex)
            {
                _ = CustomExceptionLogger.CreateExceptionlog(ex, "MaintenanceListing", "SearchBar_OnTextChanged");
            }
        }
#endif
    }
}
