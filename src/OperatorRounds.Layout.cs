using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using Newtonsoft.Json;
using ZalmeDex.Helpers;
using ZalmeDex.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using ZalmeDex.Services;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Connectivity;
using ZalmeDex.Converters;
using ZalmeDex.Views;


namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OperatorRounds : ContentPage
    {
        public object parentTemplate;
        public bool isAllCollapsed = false;
        public Dictionary<int, Object> routeSelection = new Dictionary<int, object>();
        public Dictionary<int, Object> sectionSelection = new Dictionary<int, object>();
#if false // left out: Route, section and operatorlog exist nowhere (another app's round model)
        public List<Route> m_equipments = new List<Route>();
        public List<section> m_sections = new List<section>();
        public Dictionary<int, List<section>> dictionarySection = new Dictionary<int, List<section>>();
        public Dictionary<int, List<operatorlog>> dictionaryLog = new Dictionary<int, List<operatorlog>>();
#endif
        public Boolean advanceType = false;
        public Dictionary<string, ViewCell> copyd = new Dictionary<string, ViewCell>();
#if false // left out: OperatorRoundsEvent and RepeaterViewV2 exist nowhere (another app's round model)
        public OperatorRoundsEvent opevent;
        public RepeaterViewV2 previousRepeater;
        public RepeaterViewV2 currentRepeater;
#endif

        private ConnectionView test;
        private Label Label;
        private Label labeltitle;
        private Label Location;
        private RefreshView refreshview;
        private RepeaterView rview;
        private Button prev_round_data;
        private Button btnImComplete;
        private Button btnComplete;

#if false // left out: OperatorRounds.xaml.cs holds the built ctor
        public OperatorRounds()
        {

            InitializeComponent();
        }
#endif

        private void InitializeComponent()
        {
            BackgroundColor = Color.White;

            var rootStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                BackgroundColor = Color.Transparent
            };

            test = new ConnectionView { IsVisible = false };
            rootStack.Children.Add(test);

            var scrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White
            };

            var contentStack = new StackLayout
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(5),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var headerGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(5),
                BackgroundColor = Color.White
            };
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70, GridUnitType.Star) });

            Label = new Label
            {
                Text = "Title:",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Style = (Style)Application.Current.Resources["labelHeadingStyle"]
            };
            headerGrid.Children.Add(Label, 0, 0);

            labeltitle = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Style = (Style)Application.Current.Resources["AuthorTitle"],
                TextColor = Color.Black
            };
            headerGrid.Children.Add(labeltitle, 1, 0);

            var dueLabel = new Label
            {
                Text = "Day and Time Due:",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Style = (Style)Application.Current.Resources["labelHeadingStyle"]
            };
            headerGrid.Children.Add(dueLabel, 0, 1);

            Location = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Style = (Style)Application.Current.Resources["AuthorTitle"],
                TextColor = Color.Black
            };
            headerGrid.Children.Add(Location, 1, 1);

            var sectionsLabel = new Label
            {
                Text = "Equipments and Sections:",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Style = (Style)Application.Current.Resources["loglabelHeadingStyle"]
            };
            headerGrid.Children.Add(sectionsLabel, 0, 2);
            Grid.SetColumnSpan(sectionsLabel, 2);

            var separator = new BoxView
            {
                BackgroundColor = Color.FromHex("#D3D3D3"),
                HeightRequest = 1.5,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            headerGrid.Children.Add(separator, 0, 3);
            Grid.SetColumnSpan(separator, 2);

            contentStack.Children.Add(headerGrid);

            rview = new RepeaterView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var repeaterResources = new ResourceDictionary();
            repeaterResources.Add("equipmentnameConverter", new EquipmentNameConverter());
            rview.Resources = repeaterResources;
            rview.ItemTemplate = new DataTemplate(CreateEquipmentItemView);

            refreshview = new RefreshView { Content = rview };
            contentStack.Children.Add(refreshview);

            var previousGrid = new Grid { BackgroundColor = Color.White };
            previousGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            previousGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            previousGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            prev_round_data = new Button
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = 5,
                FontFamily = (OnPlatform<string>)Application.Current.Resources["SemiBoldFont"],
                VerticalOptions = LayoutOptions.FillAndExpand,
                Text = "Previous Round Data",
                HeightRequest = 40,
                BackgroundColor = Color.FromHex("#EC971F"),
                FontSize = 15,
                TextColor = Color.White
            };
            prev_round_data.Clicked += previousRounddata;
            previousGrid.Children.Add(prev_round_data, 0, 0);
            Grid.SetColumnSpan(prev_round_data, 2);

            contentStack.Children.Add(previousGrid);

            scrollView.Content = contentStack;
            rootStack.Children.Add(scrollView);

            var footerStack = new StackLayout
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(5),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };

            var footerGrid = new Grid { Padding = new Thickness(1) };
            footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            btnImComplete = new Button
            {
                CornerRadius = 10,
                Text = "Save",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.FromHex("#449D44"),
                TextColor = Color.White,
                FontSize = 15,
                HeightRequest = 40,
                WidthRequest = 120,
                Margin = new Thickness(5, 0, 0, 0)
            };
            btnImComplete.Clicked += SavebuttonTapped;
            footerGrid.Children.Add(btnImComplete, 0, 0);

            btnComplete = new Button
            {
                CornerRadius = 10,
                Text = "Complete",
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.FromHex("#449D44"),
                HeightRequest = 40,
                FontSize = 15,
                TextColor = Color.White,
                WidthRequest = 120,
                Margin = new Thickness(0, 0, 5, 0)
            };
            btnComplete.Clicked += Completed_buttonTapped;
            footerGrid.Children.Add(btnComplete, 1, 0);

            footerStack.Children.Add(footerGrid);
            rootStack.Children.Add(footerStack);

            Content = rootStack;
        }

        // An equipment or section of rview (the Microphone/OperatorRounds.xaml item), its readings by SectionItemTemplate.
        View CreateEquipmentItemView()
        {
            var equipmentName = new Label { TextColor = Color.White, Style = (Style)Application.Current.Resources["CollectionHeader"] };
            equipmentName.SetBinding(Label.TextProperty, "equipmentName", BindingMode.TwoWay, (IValueConverter)rview.Resources["equipmentnameConverter"]);
            var itemTag = new Label { TextColor = Color.White, Style = (Style)Application.Current.Resources["AuthorTitle"] };
            itemTag.SetBinding(Label.TextProperty, "itemTag.tagname", BindingMode.TwoWay);
            var GDescription = new Label { TextColor = Color.White, Style = (Style)Application.Current.Resources["AuthorTitle"] };
            GDescription.SetBinding(Label.TextProperty, "text");
            GDescription.SetBinding(VisualElement.IsVisibleProperty, "isvisibleOutofserviceandoffstck");
            var switchMember = new ImageButton { StyleId = "switchMember", HeightRequest = 35, WidthRequest = 35 };
            switchMember.SetBinding(ImageButton.SourceProperty, "IsOutofserviceImageSource");
            switchMember.SetBinding(VisualElement.TabIndexProperty, "RoundItemindex", BindingMode.OneWay);
            switchMember.Clicked += switchMember_CheckedChanged;
            var outOfService = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { switchMember, new Label { Text = "Out of Service/Off", TextColor = Color.White } } };
            outOfService.SetBinding(VisualElement.IsVisibleProperty, "isvisibleOutofserviceandoffstck");
            var link = new Image { StyleId = "link", HeightRequest = 40, WidthRequest = 40, Source = "DownArrow.png" };
            link.SetBinding(VisualElement.TabIndexProperty, "index", BindingMode.OneWay);
            link.SetBinding(Element.AutomationIdProperty, "RoundItemindex", BindingMode.TwoWay);
            var linkTap = new TapGestureRecognizer();
            linkTap.Tapped += Gridheadertapped;
            link.GestureRecognizers.Add(linkTap);
            var readings = new RepeaterView { ItemTemplate = SectionItemTemplate };
            readings.SetBinding(RepeaterView.ItemsSourceProperty, "items");
            var readingsStack = new StackLayout { Children = { readings } };
            readingsStack.SetBinding(VisualElement.IsVisibleProperty, "visiable");
            var header = new StackLayout { BackgroundColor = Color.FromHex("#254D8C"), Children = { equipmentName, itemTag, GDescription, outOfService, link } };
            return new ContentView { Padding = new Thickness(1, 0, 1, 1), Content = new StackLayout { Children = { header, readingsStack } } };
        }

#if false // left out: uses opevent (OperatorRoundsEvent exists nowhere)
        private void RoundData()
        {
            Debug.WriteLine(opevent.SkipDetails);
        }
#endif
    }

}
