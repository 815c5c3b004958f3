using System;
using System.Linq;

using ZalmeDex.Views;
using Xamarin.Forms;
using XLabs.Forms.Controls;

namespace ZalmeDex
{
	public partial class HotWorkPermission : ContentPage
	{
        ConnectionView test;
        StackLayout panel;
        DatePicker txtDate;
        TimePicker txtstime;
        TimePicker txtetime;
        Entry txtFacility;
        DatePicker txtCalibrationdate;
        Editor txteditor;
        Entry txtLELReading;
        Entry txtAmmomia;
        Editor precautionsAndLimitations;
        BindableRadioGroup ansPicker;
        BindableRadioGroup ansPicker1;
        BindableRadioGroup ansPicker2;
        BindableRadioGroup ansPicker3;
        BindableRadioGroup ansPicker4;
        BindableRadioGroup ansPicker5;
        BindableRadioGroup ansPicker6;
        BindableRadioGroup ansPicker7;
        BindableRadioGroup ansPicker8;
        BindableRadioGroup ansPicker9;
        BindableRadioGroup ansPicker10;
        BindableRadioGroup ansPicker11;
        BindableRadioGroup ansPicker12;
        BindableRadioGroup ansPicker13;
        StackLayout ifrequired;
        Label label_person;
        Picker label_person_name;
        Label label1;
        Picker label_Manager_name;
        Button btnCompleted;

#if false // left out: HotWorkPermission.xaml.cs holds the built ctor
        public HotWorkPermission()
        {
            this.BackgroundColor = Color.White;
           
            InitializeComponent();
            ansPicker.ItemSelected = "0";

            ansPicker1.ItemSelected = "0";

            ansPicker2.ItemSelected = "0";

            ansPicker3.ItemSelected = "0";

            ansPicker4.ItemSelected = "0";

            ansPicker5.ItemSelected = "0";

            ansPicker6.ItemSelected = "0";

            ansPicker7.ItemSelected = "0";

            ansPicker8.ItemSelected = "0";

            ansPicker9.ItemSelected = "0";

            ansPicker11.ItemSelected = "0";

            ansPicker10.ItemSelected = "0";

            ansPicker12.ItemSelected = "0";

            ansPicker13.ItemSelected = "0";
            test.IsVisible = false;
        }
#endif

        void InitializeComponent()
        {
            BackgroundColor = Color.White;

            test = new ConnectionView { IsVisible = false };

            txtDate = new DatePicker { Format = "MM/dd/yyyy", FontSize = 18 };
            txtstime = new TimePicker { Format = "hh:mm tt" };
            txtetime = new TimePicker { Format = "hh:mm tt" };

            txtFacility = new Entry { Placeholder = "Facility", FontSize = 18 };
            txtFacility.Completed += txtFacility_Completed;

            var calibrationLabel = HeadingLabel("Air/Gas Monitor Calibration Date:");
            calibrationLabel.VerticalOptions = LayoutOptions.FillAndExpand;
            txtCalibrationdate = new DatePicker { Format = "MM/dd/yyyy", FontSize = 18 };

            txteditor = new Editor
            {
                Placeholder = "WorkAreaObject",
                PlaceholderColor = Color.DarkGray,
                BackgroundColor = Color.Silver,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 40,
                FontSize = 18
            };
            txteditor.Completed += txteditor_Completed;

            txtLELReading = new Entry
            {
                Placeholder = "LEL Reading",
                PlaceholderColor = Color.FromHex("#CACAD0"),
                FontSize = 18
            };
            txtLELReading.Completed += txtLELReading_Completed;

            txtAmmomia = new Entry
            {
                Placeholder = "Ammomia",
                PlaceholderColor = Color.FromHex("#CACAD0"),
                FontSize = 18
            };
            txtAmmomia.Completed += txtAmmomia_Completed;

            precautionsAndLimitations = new Editor
            {
                Placeholder = "precautions And Limitations",
                PlaceholderColor = Color.DarkGray,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 40,
                BackgroundColor = Color.Silver,
                FontSize = 18
            };
            precautionsAndLimitations.Completed += txtAmmomia_Completed;

            var details = new StackLayout
            {
                Children =
                {
                    HeadingLabel("Permit Date :"),
                    txtDate,
                    HeadingLabel("Start Time :"),
                    txtstime,
                    HeadingLabel("End Time:"),
                    txtetime,
                    HeadingLabel("Facility:"),
                    txtFacility,
                    calibrationLabel,
                    txtCalibrationdate,
                    HeadingLabel("WorkArea and Object of Hot Work:"),
                    txteditor,
                    HeadingLabel("LEL(%):"),
                    txtLELReading,
                    HeadingLabel("Other Contaminates"),
                    txtAmmomia,
                    HeadingLabel("This permit is subject to the following special precautions and/or limitations:"),
                    precautionsAndLimitations
                }
            };

            ansPicker = AnswerGroup();
            ansPicker.VerticalOptions = LayoutOptions.FillAndExpand;
            ansPicker.HorizontalOptions = LayoutOptions.FillAndExpand;
            if (Device.RuntimePlatform == Device.iOS)
                ansPicker.WidthRequest = 300;
            else if (Device.RuntimePlatform == Device.Android)
                ansPicker.WidthRequest = 100;
            else
                ansPicker.WidthRequest = 0;

            ansPicker1 = AnswerGroup();
            ansPicker2 = AnswerGroup();
            ansPicker3 = AnswerGroup();
            ansPicker4 = AnswerGroup();
            ansPicker5 = AnswerGroup();
            ansPicker6 = AnswerGroup();
            ansPicker7 = AnswerGroup();
            ansPicker8 = AnswerGroup();
            ansPicker9 = AnswerGroup();
            ansPicker10 = AnswerGroup();
            ansPicker11 = AnswerGroup();
            ansPicker12 = AnswerGroup();
            ansPicker13 = AnswerGroup();

            var lastQuestion = AtRow(HeadingLabel("If welding, cutting or brazing, have the fire prevention and protection requirements of OSHA 1910.252(a) been implemented?  (pg. 2 of electronic permit or cover of permit book) Step 12 must be completed prior to leaving area and cancelling permit."), 13);
            lastQuestion.VerticalOptions = LayoutOptions.End;

            var questions = new FlexLayout
            {
                Direction = FlexDirection.Column,
                AlignItems = FlexAlignItems.Stretch,
                JustifyContent = FlexJustify.SpaceAround,
                Children =
                {
                    QuestionFrame(HeadingLabel("Area gas test made?  (Level must not exceed 10% LEL):"), ansPicker),
                    QuestionFrame(HeadingLabel("Equipment/piping depressured, evacuated  purged?"), ansPicker1),
                    QuestionFrame(HeadingLabel("Lines disconnected, blinded or double blocked and bled?"), ansPicker2),
                    QuestionFrame(AtRow(HeadingLabel("Equipment isolated, tagged and locked out?"), 3), ansPicker3),
                    QuestionFrame(AtRow(HeadingLabel("Can the equipment begin worked on be removed from building or away from other equipment?"), 3), ansPicker4),
                    QuestionFrame(AtRow(HeadingLabel("Other sources of combustion protected? (wood, drains sealed, relief valves, etc.)"), 5), ansPicker5),
                    QuestionFrame(AtRow(HeadingLabel("Surrounding conditions adequate (wind direction, barricades, necessary personnel only, etc.)?"), 6), ansPicker6),
                    QuestionFrame(AtRow(HeadingLabel("Covers suspended underneath work to collect sparks?"), 7), ansPicker7),
                    QuestionFrame(AtRow(HeadingLabel("Sufficient number of fully charged extinguishers available?"), 8), ansPicker8),
                    QuestionFrame(AtRow(HeadingLabel("Is flame retardant clothing (FRC) required?"), 9), ansPicker9),
                    QuestionFrame(AtRow(HeadingLabel("Fire detection monitors by-passed where necessary?"), 10), ansPicker10),
                    QuestionFrame(AtRow(HeadingLabel("Is continuous gas monitoring required during the hot work (see program)?"), 11), ansPicker11),
                    QuestionFrame(AtRow(HeadingLabel("Have other personnel affected by this work been notified?"), 12), ansPicker12),
                    QuestionFrame(lastQuestion, ansPicker13)
                }
            };

            var answerAll = new Label
            {
                Text = "Answer ALL questions:",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Style = FromResources<Style>("BookTitle")
            };

            var questionSection = new StackLayout
            {
                Children = { answerAll, questions }
            };

            label_person = new Label
            {
                Text = "Person Responsible for Performing Work:",
                Style = FromResources<Style>("MainlabelHeadingStyle")
            };
            label_person_name = new Picker
            {
                Title = "Select Option",
                FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Picker))
            };
            label_person_name.SelectedIndexChanged += Handle_SelectedIndexChanged;

            var personGrid = PickerGrid();
            personGrid.Children.Add(label_person, 0, 0);
            Grid.SetColumnSpan(label_person, 2);
            personGrid.Children.Add(label_person_name, 0, 1);
            Grid.SetColumnSpan(label_person_name, 2);

            label1 = new Label
            {
                Style = FromResources<Style>("MainlabelHeadingStyle"),
                Text = "Maintenance Manager (or designee):"
            };
            label_Manager_name = new Picker
            {
                Title = "Select Option",
                FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Picker))
            };
            label_Manager_name.SelectedIndexChanged += Handle_SelectedIndexChanged_1;

            var managerGrid = PickerGrid();
            managerGrid.Children.Add(label_Manager_name, 0, 1);
            Grid.SetColumnSpan(label_Manager_name, 2);

            ifrequired = new StackLayout
            {
                Children =
                {
                    new Frame
                    {
                        BackgroundColor = Color.White,
                        Content = new StackLayout { Children = { personGrid } }
                    },
                    new Frame
                    {
                        BackgroundColor = Color.White,
                        Content = new StackLayout { Children = { label1, managerGrid } }
                    }
                }
            };

            panel = new StackLayout
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                BackgroundColor = Color.White,
                Children =
                {
                    details,
                    Separator(),
                    questionSection,
                    Separator(),
                    ifrequired
                }
            };

            btnCompleted = new Button
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Text = "Create Permit",
                HeightRequest = 50,
                BackgroundColor = Color.FromHex("#449D44"),
                FontSize = 15,
                TextColor = Color.White,
                FontFamily = FromResources<OnPlatform<string>>("SemiBoldFont"),
                CornerRadius = 5
            };
            btnCompleted.Clicked += Submit;

            Content = new StackLayout
            {
                Children =
                {
                    test,
                    new StackLayout
                    {
                        Margin = new Thickness(5),
                        Children =
                        {
                            new ScrollView { Content = panel },
                            btnCompleted
                        }
                    }
                }
            };
        }

        static T FromResources<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }

        static Label HeadingLabel(string text)
        {
            return new Label
            {
                Text = text,
                Style = FromResources<Style>("MainlabelHeadingStyle"),
                VerticalOptions = LayoutOptions.Center
            };
        }

        static Label AtRow(Label label, int row)
        {
            Grid.SetRow(label, row);
            Grid.SetColumn(label, 0);
            return label;
        }

        static BindableRadioGroup AnswerGroup()
        {
            var group = new BindableRadioGroup();
            group.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
            group.SetValue(BindableRadioGroup.FontNameProperty, "AmericanTypewriter");
            group.SetBinding(BindableRadioGroup.SelectedIndexProperty, "ItemSelected");
            group.SetValue(BindableRadioGroup.FontSizeProperty, 16d);
            group.SetValue(BindableRadioGroup.TextColorProperty, Color.Gray);
            group.HeightRequest = 30;
            group.VerticalOptions = LayoutOptions.Start;
            return group;
        }

        static Frame QuestionFrame(Label question, BindableRadioGroup answers)
        {
            return new Frame
            {
                BackgroundColor = Color.White,
                Content = new StackLayout { Children = { question, answers } }
            };
        }

        static Grid PickerGrid()
        {
            var grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            return grid;
        }

        static BoxView Separator()
        {
            return new BoxView
            {
                BackgroundColor = Color.FromHex("#D3D3D3"),
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
        }

#if false // left out: HotWorkPermission.xaml.cs holds the built txtAmmomia_Completed
        void txtAmmomia_Completed(System.Object sender, System.EventArgs e)
        {
            
            precautionsAndLimitations.Focus();
            
        }
#endif

#if false // left out: HotWorkPermission.xaml.cs holds the built txtLELReading_Completed
        void txtLELReading_Completed(System.Object sender, System.EventArgs e)
        {
          
            txtAmmomia.Focus();

        }
#endif

#if false // left out: HotWorkPermission.xaml.cs holds the built txtFacility_Completed
        void txtFacility_Completed(System.Object sender, System.EventArgs e)
        {
            txteditor.Focus();



        }
#endif

#if false // left out: HotWorkPermission.xaml.cs holds the built txteditor_Completed
        void txteditor_Completed(System.Object sender, System.EventArgs e)
        {
          
            txtLELReading.Focus();

        }
#endif
    }
}
