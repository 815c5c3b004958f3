/*
 * Builds the tank page's whole view tree in code instead of loading markup. Value labels start
 * empty and are kept in fields so other code of the class can fill them. A hidden,
 * half-transparent loading panel lies over the scrolling content.
 */
using Couchbase.Lite.Mapping;
using ZalmeDex.CustomControl;
using ZalmeDex.Models;
using ZalmeDex.Views;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
namespace ZalmeDex
{
    [XamlFilePath("PSITank.xaml")]
    public partial class PSITank : ContentPage
    {
        /// <summary>
        /// Created hidden and placed above the main grid in the root stack.
        /// </summary>
        private ConnectionView test;
        private ScrollView Process_Safty_Info;
        private StackLayout Tank;
        private Button Tankbutton;
        private Grid layout;
        private Label tagno;
        private Label lbl_Tankpid;
        private Label Pid;
        private Label Description;
        private Label Type1;
        private Label Diameterunit;
        private Label Diameter;
        private Label Heightunit;
        private Label TankHeight;
        private Label Design;
        private Label DesignCode;
        private StackLayout designdata;
        private Label MinDesignPressure_Units;
        private Label MinDesignPressure;
        private Label MinDesignTemp_Units;
        private Label MinDesignTemp;
        private Grid layout_t;
        private Label Manufacturer;
        private Label YearBuilt;
        private Label serialnumber;
        private Label Date_Plate;
        private Label datePlate;
        private Label Contrac_tnumber;
        private Label Contractnumber;
        private Label service_no;
        private Label service;
        private Label Deisgn_Temp;
        private Label deisgn_temp;
        private Label Design_Pressure;
        private Label design_pressure;
        private Label Min_Design_Pressure_Units;
        private Label Min_Design_Pressure;
        private Label Min_Design_Temp_Units;
        private Label Min_Design_Temp;
        private Label Design_Capacity;
        private Label design_capacity;
        private StackLayout stckConfigureAdditionFields;
        private MyListView webViewAdditionFields;
        /// <summary>
        /// Starts hidden. It covers the whole absolute layout and sits over the scroll view because
        /// it is added after it.
        /// </summary>
        private StackLayout layoutIndicator;
        /// <summary>
        /// Starts neither running nor enabled, so showing the overlay alone does not animate it.
        /// </summary>
        private ActivityIndicator actInd;

        /// <summary>
        /// A null text leaves Text unset, so value labels start blank while caption labels get
        /// their text here.
        /// </summary>
        private static Label CreateLabel(string text = null)
        {
            var label = new Label
            {
                TextColor = Color.Black,
                FontSize = 16,
                VerticalOptions = LayoutOptions.Center
            };
            if (text != null)
                label.Text = text;
            return label;
        }

        /// <summary>
        /// Every row and column is auto-sized to its content; for example, (8, 2) gives eight rows
        /// and two columns.
        /// </summary>
        private static Grid CreateAutoGrid(int rows, int columns)
        {
            var grid = new Grid();
            for (int i = 0; i < rows; i++)
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            for (int i = 0; i < columns; i++)
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            return grid;
        }

        private static FlexLayout CreateColumnFlex()
        {
            return new FlexLayout
            {
                Direction = FlexDirection.Column,
                AlignItems = FlexAlignItems.Stretch,
                JustifyContent = FlexJustify.SpaceAround
            };
        }

        /// <summary>
        /// In each Grid.Children.Add(view, a, b) call, a is the column and b is the row. The
        /// template's root is set before its LoadDataTemplate method is handed to the list.
        /// </summary>
        private void InitializeComponent()
        {
            BackgroundColor = Color.White;

            test = new ConnectionView { IsVisible = false };

            // General information
            layout = CreateAutoGrid(8, 2);
            tagno = CreateLabel();
            lbl_Tankpid = CreateLabel();
            Pid = CreateLabel();
            Description = CreateLabel();
            Type1 = CreateLabel();
            Diameterunit = CreateLabel("Diameter (in):");
            Diameter = CreateLabel();
            Heightunit = CreateLabel("Height (in):");
            TankHeight = CreateLabel();
            Design = CreateLabel("Design Code:");
            DesignCode = CreateLabel();

            layout.Children.Add(CreateLabel("Tag No:"), 0, 0);
            layout.Children.Add(tagno, 0, 1);
            layout.Children.Add(lbl_Tankpid, 0, 1);
            layout.Children.Add(Pid, 1, 1);
            layout.Children.Add(CreateLabel("General Description"), 0, 2);
            layout.Children.Add(Description, 1, 2);
            Grid.SetColumnSpan(Description, 1);
            layout.Children.Add(CreateLabel("Type:"), 0, 3);
            layout.Children.Add(Type1, 1, 3);
            layout.Children.Add(Diameterunit, 0, 4);
            layout.Children.Add(Diameter, 1, 4);
            layout.Children.Add(Heightunit, 0, 5);
            layout.Children.Add(TankHeight, 1, 5);
            layout.Children.Add(Design, 0, 6);
            layout.Children.Add(DesignCode, 1, 6);

            var designGrid = new Grid();
            MinDesignPressure_Units = CreateLabel("Minimum Design Pressure (in-Hg)");
            MinDesignPressure = CreateLabel();
            MinDesignTemp_Units = CreateLabel("Minimum Design Temperature (DegC):");
            MinDesignTemp = CreateLabel();
            designGrid.Children.Add(MinDesignPressure_Units, 0, 0);
            designGrid.Children.Add(MinDesignPressure, 1, 0);
            designGrid.Children.Add(MinDesignTemp_Units, 0, 1);
            designGrid.Children.Add(MinDesignTemp, 1, 1);

            designdata = new StackLayout();
            designdata.Children.Add(designGrid);
            layout.Children.Add(designdata, 0, 7);
            Grid.SetColumnSpan(designdata, 2);

            var generalFlex = CreateColumnFlex();
            generalFlex.Children.Add(layout);

            // Data plate
            layout_t = CreateAutoGrid(15, 2);
            var dataPlateTitle = new Label
            {
                Text = "Data Plate",
                TextColor = Color.Black,
                FontSize = 20,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            layout_t.Children.Add(dataPlateTitle, 0, 0);

            var separator = new BoxView
            {
                BackgroundColor = Color.FromHex("#D3D3D3"),
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetColumnSpan(separator, 3);
            layout_t.Children.Add(separator);

            Manufacturer = CreateLabel();
            YearBuilt = CreateLabel();
            serialnumber = CreateLabel();
            Date_Plate = CreateLabel("Date Plate Dedign Code:");
            datePlate = CreateLabel();
            Contrac_tnumber = CreateLabel("PO/Sales Order Number:");
            Contractnumber = CreateLabel();
            service_no = CreateLabel("Service:");
            service = CreateLabel();
            Deisgn_Temp = CreateLabel("Deisgn Temperature");
            deisgn_temp = CreateLabel();
            Design_Pressure = CreateLabel("Design Pressure:");
            design_pressure = CreateLabel();
            Min_Design_Pressure_Units = CreateLabel("Minimum Design Pressure (in-Hg)");
            Min_Design_Pressure = CreateLabel();
            Min_Design_Temp_Units = CreateLabel("Minimum Design Temperature (DegC):");
            Min_Design_Temp = CreateLabel();
            Design_Capacity = CreateLabel("Design Capacity:");
            design_capacity = CreateLabel();

            layout_t.Children.Add(CreateLabel("Manufacturer:"), 0, 1);
            layout_t.Children.Add(Manufacturer, 1, 1);
            layout_t.Children.Add(CreateLabel("Year Manufactured:"), 0, 2);
            layout_t.Children.Add(YearBuilt, 1, 2);
            layout_t.Children.Add(CreateLabel("Serial Number:"), 0, 3);
            layout_t.Children.Add(serialnumber, 1, 3);
            layout_t.Children.Add(Date_Plate, 0, 4);
            layout_t.Children.Add(datePlate, 1, 4);
            layout_t.Children.Add(Contrac_tnumber, 0, 5);
            layout_t.Children.Add(Contractnumber, 1, 5);
            layout_t.Children.Add(service_no, 0, 6);
            layout_t.Children.Add(service, 1, 6);
            layout_t.Children.Add(Deisgn_Temp, 0, 7);
            layout_t.Children.Add(deisgn_temp, 1, 7);
            layout_t.Children.Add(Design_Pressure, 0, 8);
            layout_t.Children.Add(design_pressure, 1, 8);
            layout_t.Children.Add(Min_Design_Pressure_Units, 0, 9);
            layout_t.Children.Add(Min_Design_Pressure, 1, 9);
            layout_t.Children.Add(Min_Design_Temp_Units, 0, 10);
            layout_t.Children.Add(Min_Design_Temp, 1, 10);
            layout_t.Children.Add(Design_Capacity, 0, 11);
            layout_t.Children.Add(design_capacity, 1, 11);

            var dataPlateFlex = CreateColumnFlex();
            dataPlateFlex.Children.Add(layout_t);

            // Additional configured fields
            webViewAdditionFields = new MyListView { HasUnevenRows = true };
            var additionFieldTemplate = new AdditionFieldTemplate();
            additionFieldTemplate.root = this;
            webViewAdditionFields.ItemTemplate = new DataTemplate(additionFieldTemplate.LoadDataTemplate);

            stckConfigureAdditionFields = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            stckConfigureAdditionFields.Children.Add(webViewAdditionFields);

            Tankbutton = new Button
            {
                Text = "Tank",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Silver,
                TextColor = Color.Black
            };

            Tank = new StackLayout { Margin = new Thickness(5) };
            Tank.Children.Add(Tankbutton);
            Tank.Children.Add(generalFlex);
            Tank.Children.Add(dataPlateFlex);
            Tank.Children.Add(stckConfigureAdditionFields);

            Process_Safty_Info = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = ScrollOrientation.Vertical,
                Content = Tank
            };
            AbsoluteLayout.SetLayoutFlags(Process_Safty_Info, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(Process_Safty_Info, new Rectangle(0, 1, 1, 1));

            // Loading overlay
            actInd = new ActivityIndicator
            {
                Color = Color.FromHex("#1976D2"),
                HorizontalOptions = LayoutOptions.Center,
                IsRunning = false,
                IsEnabled = false
            };
            var loadingContent = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            loadingContent.Children.Add(actInd);
            loadingContent.Children.Add(new Label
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
            layoutIndicator.Children.Add(loadingContent);

            var absolute = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            absolute.Children.Add(Process_Safty_Info);
            absolute.Children.Add(layoutIndicator);

            var mainGrid = new Grid();
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.Children.Add(absolute, 0, 0);

            var root = new StackLayout();
            root.Children.Add(test);
            root.Children.Add(mainGrid);

            Content = root;
        }
    }
}
