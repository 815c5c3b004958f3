/*
 * Builds the valve details page entirely in code: a header button, two two-column label grids, and
 * a list of additional fields stack inside a scroll view. A hidden, half-transparent loading
 * overlay sits above that scroll view in an AbsoluteLayout. The value labels are kept in fields
 * and start with no text.
 */
using Couchbase.Lite.Mapping;
using ZalmeDex.CustomControl;
using ZalmeDex.Helpers;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Couchbase.Lite;
using Couchbase.Lite.Query;
using ZalmeDex.Views;
using Newtonsoft.Json;
using System.Net.Http;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json.Linq;
using System.ComponentModel;

namespace ZalmeDex
{
    public partial class PSIValves : ContentPage
    {
        private ConnectionView test;
        private ScrollView Process_Safty_Info;
        private StackLayout Valves;
        private Button Valvesbutton;
        private Grid GridValves;
        private Label Valves_tagno;
        /// <summary>
        /// Unlike the other column-0 labels, this caption label gets no text here.
        /// </summary>
        private Label lblValves_pid;
        private Label Valves_Pid;
        private Label Valves_Service;
        private Label Valves_Type;
        private Label Valves_GeneralDescription;
        private Grid Valves_Data;
        private Label Valves_Model;
        private Label Valves_Manufacturer;
        private Label ValvesSize_Unit;
        private Label Valves_Size;
        private Label Valves_ConnectionType;
        private Label Valves_BodyMaterialConstruction;
        private Label Valves_SealMaterialConstruction;
        private Label Valves_Safe_Working_Pressure_Unit;
        private Label Valves_SafeWorkingPressure;
        private Label Valves_Safe_Working_Temperature_Unit;
        private Label Valves_SafeWorkingTemperature;
        private Label Valves_Supply_Voltage_Unit;
        private Label Valves_SupplyVoltage;
        private Label Valves_OutputSignal_Unit;
        private Label Valves_Output_Signal;
        private StackLayout stckConfigureAdditionFields;
        private MyListView webViewAdditionFields;
        /// <summary>
        /// Proportional bounds (0,0,1,1) make the overlay cover the whole area. Because it is added
        /// after the scroll view, it draws on top once made visible.
        /// </summary>
        private StackLayout layoutIndicator;
        private ActivityIndicator actInd;

        /// <summary>
        /// Helper grids give every row Auto height and split width evenly between two Star columns.
        /// </summary>
        private void InitializeComponent()
        {
            Label CreateLabel(string text, int row, int column)
            {
                var label = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 16,
                    VerticalOptions = LayoutOptions.Center
                };
                if (text != null)
                    label.Text = text;
                Grid.SetRow(label, row);
                Grid.SetColumn(label, column);
                return label;
            }

            Grid CreateTwoColumnGrid(int rowCount)
            {
                var grid = new Grid();
                for (int i = 0; i < rowCount; i++)
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                return grid;
            }

            BackgroundColor = Color.White;

            test = new ConnectionView { IsVisible = false };

            Valvesbutton = new Button
            {
                Text = "Valves",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Silver,
                TextColor = Color.Black
            };

            GridValves = CreateTwoColumnGrid(5);
            Valves_tagno = CreateLabel(null, 0, 1);
            lblValves_pid = CreateLabel(null, 1, 0);
            Valves_Pid = CreateLabel(null, 1, 1);
            Valves_Service = CreateLabel(null, 2, 1);
            Valves_Type = CreateLabel(null, 3, 1);
            Valves_GeneralDescription = CreateLabel(null, 4, 1);
            GridValves.Children.Add(CreateLabel("Tag No:", 0, 0));
            GridValves.Children.Add(Valves_tagno);
            GridValves.Children.Add(lblValves_pid);
            GridValves.Children.Add(Valves_Pid);
            GridValves.Children.Add(CreateLabel("Service:", 2, 0));
            GridValves.Children.Add(Valves_Service);
            GridValves.Children.Add(CreateLabel("Type:", 3, 0));
            GridValves.Children.Add(Valves_Type);
            GridValves.Children.Add(CreateLabel("General Description:", 4, 0));
            GridValves.Children.Add(Valves_GeneralDescription);

            var valveDataTitle = new Label
            {
                Text = "Valve Data",
                TextColor = Color.Black,
                FontAttributes = FontAttributes.Bold,
                FontSize = 20,
                VerticalOptions = LayoutOptions.Center
            };

            var separator = new BoxView
            {
                BackgroundColor = Color.LightGray,
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };

            Valves_Data = CreateTwoColumnGrid(10);
            Valves_Model = CreateLabel(null, 0, 1);
            Valves_Manufacturer = CreateLabel(null, 1, 1);
            ValvesSize_Unit = CreateLabel("Size (mm):", 2, 0);
            Valves_Size = CreateLabel(null, 2, 1);
            Valves_ConnectionType = CreateLabel(null, 3, 1);
            Valves_BodyMaterialConstruction = CreateLabel(null, 4, 1);
            Valves_SealMaterialConstruction = CreateLabel(null, 5, 1);
            Valves_Safe_Working_Pressure_Unit = CreateLabel("Safe Working Pressure (PSIA):", 6, 0);
            Valves_SafeWorkingPressure = CreateLabel(null, 6, 1);
            Valves_Safe_Working_Temperature_Unit = CreateLabel("Safe Working Temperature (DegC):", 7, 0);
            Valves_SafeWorkingTemperature = CreateLabel(null, 7, 1);
            Valves_Supply_Voltage_Unit = CreateLabel("Supply Voltage (mV):", 8, 0);
            Valves_SupplyVoltage = CreateLabel(null, 8, 1);
            Valves_OutputSignal_Unit = CreateLabel("Output Signal (A):", 9, 0);
            Valves_Output_Signal = CreateLabel(null, 9, 1);
            Valves_Data.Children.Add(CreateLabel("Model:", 0, 0));
            Valves_Data.Children.Add(Valves_Model);
            Valves_Data.Children.Add(CreateLabel("Manufacturer:", 1, 0));
            Valves_Data.Children.Add(Valves_Manufacturer);
            Valves_Data.Children.Add(ValvesSize_Unit);
            Valves_Data.Children.Add(Valves_Size);
            Valves_Data.Children.Add(CreateLabel("Connection Type :", 3, 0));
            Valves_Data.Children.Add(Valves_ConnectionType);
            Valves_Data.Children.Add(CreateLabel("Body Material of Construction:", 4, 0));
            Valves_Data.Children.Add(Valves_BodyMaterialConstruction);
            Valves_Data.Children.Add(CreateLabel("Seal Material of Construction:", 5, 0));
            Valves_Data.Children.Add(Valves_SealMaterialConstruction);
            Valves_Data.Children.Add(Valves_Safe_Working_Pressure_Unit);
            Valves_Data.Children.Add(Valves_SafeWorkingPressure);
            Valves_Data.Children.Add(Valves_Safe_Working_Temperature_Unit);
            Valves_Data.Children.Add(Valves_SafeWorkingTemperature);
            Valves_Data.Children.Add(Valves_Supply_Voltage_Unit);
            Valves_Data.Children.Add(Valves_SupplyVoltage);
            Valves_Data.Children.Add(Valves_OutputSignal_Unit);
            Valves_Data.Children.Add(Valves_Output_Signal);

            var detailsLayout = new FlexLayout
            {
                Direction = FlexDirection.Column,
                AlignItems = FlexAlignItems.Stretch,
                JustifyContent = FlexJustify.SpaceAround
            };
            detailsLayout.Children.Add(GridValves);
            detailsLayout.Children.Add(valveDataTitle);
            detailsLayout.Children.Add(separator);
            detailsLayout.Children.Add(Valves_Data);

            webViewAdditionFields = new MyListView { HasUnevenRows = true, ItemTemplate = CreateAdditionFieldsTemplate() };

            stckConfigureAdditionFields = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            stckConfigureAdditionFields.Children.Add(webViewAdditionFields);

            Valves = new StackLayout { Margin = new Thickness(5) };
            Valves.Children.Add(Valvesbutton);
            Valves.Children.Add(detailsLayout);
            Valves.Children.Add(stckConfigureAdditionFields);

            Process_Safty_Info = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = ScrollOrientation.Vertical,
                Content = Valves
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

            var indicatorContent = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            indicatorContent.Children.Add(actInd);
            indicatorContent.Children.Add(new Label
            {
                Text = "Loading...",
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.White
            });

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

            var absoluteLayout = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(absoluteLayout, 0);
            absoluteLayout.Children.Add(Process_Safty_Info);
            absoluteLayout.Children.Add(layoutIndicator);

            var mainGrid = new Grid();
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.Children.Add(absoluteLayout);

            var rootLayout = new StackLayout();
            rootLayout.Children.Add(test);
            rootLayout.Children.Add(mainGrid);

            Content = rootLayout;
        }
    }
}
