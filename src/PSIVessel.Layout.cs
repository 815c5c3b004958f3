/*
 * Builds the vessel page in code: a "Vessel" header button, a tag and service grid, a 14-row
 * nameplate grid and a list view for additional fields, stacked inside a scroll view. Value labels
 * start without text and are kept in fields. The scroll view shares an AbsoluteLayout with a
 * hidden, half-transparent loading overlay.
 */
using Xamarin.Forms;
using ZalmeDex.Models;
using System.Linq;
using ZalmeDex.Helpers;

namespace ZalmeDex
{
    public partial class PSIVessel : ContentPage
    {
        private Views.ConnectionView test;
        private ScrollView Process_Safty_Info;
        private StackLayout Vessel;
        private Button Vesselbutton;
        private Grid GridVessel;
        private Label Vessel_tagno;
        /// <summary>
        /// Unlike the other captions, the row 1 caption gets no fixed text, so it stays blank until
        /// its Text is set.
        /// </summary>
        private Label lblvessels_pid;
        private Label Vessel_Pid;
        private Label Vessel_Field;
        private Label Vessel_Service;
        private Label Vessel_GeneralDescription;
        private Grid VesselNameplateData;
        private Label Vessel_Manufacturer;
        private Label Vessel_Model;
        private Label Vessel_YearManufactured;
        private Label Vessel_SerialNumber;
        private Label Vessel_DesignCode;
        /// <summary>
        /// In the nameplate grid, each caption label sits in the 70-star column 0 and its value
        /// label in the 30-star column 1 of the same row.
        /// </summary>
        private Label Vessel_MaximumAllowableWorkingPressure;
        private Label Vessel_Maximum_Allowable_Working_Pressure;
        private Label Vessel_MaximumAllowableWorkingTemperature;
        private Label Vessel_Maximum_Allowable_Working_Temperature;
        private Label Vessel_MinimumDesignMetalTemperature;
        private Label Vessel_Minimum_Design_Metal_Temperature;
        private Label Vessel_MinimumDesignMetalPressure;
        private Label Vessel_Minimum_Design_Metal_Pressure;
        private Label Vessel_CorrosionAllowance;
        private Label Vessel_Corrosion_Allowance;
        private Label Vessel_Design_Capacity_Unit;
        private Label Vessel_DesignCapacity;
        private Label Vessel__National_Board_Stamp;
        private Label Vessel_NationalBoardStamp;
        private Label Vessel_National_Board_Numer;
        private Label Vessel_NationalBoardNumer;
        private Label Vessel_Visual_Liquid_Level_Indicator;
        private Label Vessel_VisualLiquidLevelIndicator;
        private StackLayout stckConfigureAdditionFields;
        private CustomControl.MyListView webViewAdditionFields;
        /// <summary>
        /// This overlay is added to the AbsoluteLayout after the scroll view, so when shown it
        /// draws over the whole page.
        /// </summary>
        private StackLayout layoutIndicator;
        private ActivityIndicator actInd;

        public PSIVessel()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            BackgroundColor = Color.White;

            test = new Views.ConnectionView { IsVisible = false };

            Vesselbutton = new Button
            {
                Text = "Vessel",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Silver,
                TextColor = Color.Black
            };

            GridVessel = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(40, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(60, GridUnitType.Star) }
                }
            };

            AddFieldLabel(GridVessel, "Tag No:", 0, 0);
            Vessel_tagno = new Label { TextColor = Color.Black, FontSize = 16 };
            GridVessel.Children.Add(Vessel_tagno, 1, 0);
            lblvessels_pid = AddFieldLabel(GridVessel, null, 1, 0);
            Vessel_Pid = AddFieldLabel(GridVessel, null, 1, 1);
            AddFieldLabel(GridVessel, "Insulation:", 2, 0);
            Vessel_Field = AddFieldLabel(GridVessel, null, 2, 1);
            AddFieldLabel(GridVessel, "Service:", 3, 0);
            Vessel_Service = AddFieldLabel(GridVessel, null, 3, 1);
            AddFieldLabel(GridVessel, "General Description:", 4, 0);
            Vessel_GeneralDescription = AddFieldLabel(GridVessel, null, 4, 1);

            var namePlateTitle = new Label
            {
                Text = "NamePlate Data",
                TextColor = Color.Black,
                FontSize = 20,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            var separator = new BoxView
            {
                BackgroundColor = Color.FromHex("#D3D3D3"),
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };

            VesselNameplateData = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(70, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) }
                }
            };
            for (int row = 0; row < 14; row++)
            {
                VesselNameplateData.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }

            AddFieldLabel(VesselNameplateData, "Manufacturer:", 0, 0);
            Vessel_Manufacturer = AddFieldLabel(VesselNameplateData, null, 0, 1);
            AddFieldLabel(VesselNameplateData, "Model:", 1, 0);
            Vessel_Model = AddFieldLabel(VesselNameplateData, null, 1, 1);
            AddFieldLabel(VesselNameplateData, "Year Manufactured:", 2, 0);
            Vessel_YearManufactured = AddFieldLabel(VesselNameplateData, null, 2, 1);
            AddFieldLabel(VesselNameplateData, "Serial Number:", 3, 0);
            Vessel_SerialNumber = AddFieldLabel(VesselNameplateData, null, 3, 1);
            AddFieldLabel(VesselNameplateData, "Design Code:", 4, 0);
            Vessel_DesignCode = AddFieldLabel(VesselNameplateData, null, 4, 1);
            Vessel_MaximumAllowableWorkingPressure = AddFieldLabel(VesselNameplateData, "Maximum Allowable Working Pressure", 5, 0);
            Vessel_Maximum_Allowable_Working_Pressure = AddFieldLabel(VesselNameplateData, null, 5, 1);
            Vessel_MaximumAllowableWorkingTemperature = AddFieldLabel(VesselNameplateData, "Maximum Allowable Working Temperature", 6, 0);
            Vessel_Maximum_Allowable_Working_Temperature = AddFieldLabel(VesselNameplateData, null, 6, 1);
            Vessel_MinimumDesignMetalTemperature = AddFieldLabel(VesselNameplateData, "Minimum Design Metal Temperature", 7, 0);
            Vessel_Minimum_Design_Metal_Temperature = AddFieldLabel(VesselNameplateData, null, 7, 1);
            Vessel_MinimumDesignMetalPressure = AddFieldLabel(VesselNameplateData, "Minimum Design Metal Pressure", 8, 0);
            Vessel_Minimum_Design_Metal_Pressure = AddFieldLabel(VesselNameplateData, null, 8, 1);
            Vessel_CorrosionAllowance = AddFieldLabel(VesselNameplateData, "Corrosion Allowance", 9, 0);
            Vessel_Corrosion_Allowance = AddFieldLabel(VesselNameplateData, null, 9, 1);
            Vessel_Design_Capacity_Unit = AddFieldLabel(VesselNameplateData, "Design Volume (ft³):", 10, 0);
            Vessel_DesignCapacity = AddFieldLabel(VesselNameplateData, null, 10, 1);
            Vessel__National_Board_Stamp = AddFieldLabel(VesselNameplateData, "National Board Stamp:", 11, 0);
            Vessel_NationalBoardStamp = AddFieldLabel(VesselNameplateData, null, 11, 1);
            Vessel_National_Board_Numer = AddFieldLabel(VesselNameplateData, "National Board Numer:", 12, 0);
            Vessel_NationalBoardNumer = AddFieldLabel(VesselNameplateData, null, 12, 1);
            Vessel_Visual_Liquid_Level_Indicator = AddFieldLabel(VesselNameplateData, "Visual Liquid Level Indicator:", 13, 0);
            Vessel_VisualLiquidLevelIndicator = AddFieldLabel(VesselNameplateData, null, 13, 1);

            var vesselDetails = new FlexLayout
            {
                Direction = FlexDirection.Column,
                AlignItems = FlexAlignItems.Stretch,
                JustifyContent = FlexJustify.SpaceAround
            };
            vesselDetails.Children.Add(GridVessel);
            vesselDetails.Children.Add(namePlateTitle);
            vesselDetails.Children.Add(separator);
            vesselDetails.Children.Add(VesselNameplateData);

            var additionFieldTemplate = new AdditionFieldTemplate { root = this };
            webViewAdditionFields = new CustomControl.MyListView
            {
                HasUnevenRows = true,
                ItemTemplate = new DataTemplate(additionFieldTemplate.LoadDataTemplate)
            };

            stckConfigureAdditionFields = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            stckConfigureAdditionFields.Children.Add(webViewAdditionFields);

            Vessel = new StackLayout { Margin = new Thickness(5) };
            Vessel.Children.Add(Vesselbutton);
            Vessel.Children.Add(vesselDetails);
            Vessel.Children.Add(stckConfigureAdditionFields);

            Process_Safty_Info = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = ScrollOrientation.Vertical,
                Content = Vessel
            };
            AbsoluteLayout.SetLayoutFlags(Process_Safty_Info, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(Process_Safty_Info, new Rectangle(0, 1, 1, 1));

            actInd = new ActivityIndicator
            {
                Color = Color.FromHex("#1976D2"),
                HorizontalOptions = LayoutOptions.Center,
                IsRunning = false,
                IsEnabled = false
            };

            var loadingLabel = new Label
            {
                Text = "Loading...",
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.White
            };

            var indicatorContent = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            indicatorContent.Children.Add(actInd);
            indicatorContent.Children.Add(loadingLabel);

            layoutIndicator = new StackLayout
            {
                Padding = new Thickness(12),
                Opacity = 0.5,
                BackgroundColor = Color.Black,
                IsVisible = false
            };
            AbsoluteLayout.SetLayoutFlags(layoutIndicator, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(layoutIndicator, new Rectangle(0, 0, 1, 1));
            layoutIndicator.Children.Add(indicatorContent);

            var overlay = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(overlay, 0);
            overlay.Children.Add(Process_Safty_Info);
            overlay.Children.Add(layoutIndicator);

            var mainGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            mainGrid.Children.Add(overlay);

            var pageContent = new StackLayout();
            pageContent.Children.Add(test);
            pageContent.Children.Add(mainGrid);

            Content = pageContent;
        }

        /// <summary>
        /// The row comes before the column here, but Grid.Children.Add takes the column first. So
        /// AddFieldLabel(grid, "Service:", 3, 0) places the label in column 0, row 3.
        /// </summary>
        private static Label AddFieldLabel(Grid grid, string text, int row, int column)
        {
            var label = new Label
            {
                Text = text,
                TextColor = Color.Black,
                FontSize = 16,
                VerticalOptions = LayoutOptions.Center
            };
            grid.Children.Add(label, column, row);
            return label;
        }
    }
}
