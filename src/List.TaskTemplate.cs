using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZalmeDex.CustomControl;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalmeDex
{
    /// <summary>
    /// Xaml List
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class List : ContentPage
    {
        private static readonly Color CaptionTextColor = Color.FromRgb(37, 77, 140);

        /// <summary>
        /// Initalize the List object
        /// </summary>
#if false // left out: List.xaml.cs holds the built ctor
        public List()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, true);
        }
#endif

        /// <summary>
        /// Builds the cell that shows one task of the list.
        /// </summary>
        private object LoadTaskTemplate()
        {
            var cell = new CustomViewcell();
            cell.SetValue(CustomViewcell.SelectedBackgroundColorProperty, Color.White);

            var grid = new Grid
            {
                StyleId = "List",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            grid.SetBinding(VisualElement.BackgroundColorProperty, new Binding("color"));
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            for (int row = 0; row < 5; row++)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }

            grid.Children.Add(CreateCaptionLabel("ID:", 0));
            grid.Children.Add(CreateValueLabel("lblID", new Binding("taskId"), 0));

            grid.Children.Add(CreateCaptionLabel("Task Description:", 1));
            grid.Children.Add(CreateValueLabel("lblTaskDescription", new Binding("task.taskDescription"), 1));

            grid.Children.Add(CreateCaptionLabel("Tag Number:", 2));
            grid.Children.Add(CreateValueLabel("lblTagNumber", new Binding("itemTag"), 2));

            grid.Children.Add(CreateCaptionLabel("Tag Description:", 3));
            grid.Children.Add(CreateValueLabel("lbltagDescription", new Binding("tagDescription"), 3));

            grid.Children.Add(CreateCaptionLabel("Due Date:", 4));
            var dueDateBinding = new Binding("taskDueDateMobile")
            {
                Converter = (IValueConverter)FindStaticResource("dateFormatConverter1"),
                ConverterParameter = new Binding("taskDueDateMobile")
            };
            grid.Children.Add(CreateValueLabel("lblDueDate", dueDateBinding, 4));

            var frame = new Frame
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(5, 10, 5, 0),
                Padding = new Thickness(0, 5, 0, 0),
                Content = grid
            };
            frame.SetBinding(VisualElement.BackgroundColorProperty, new Binding("color"));

            var tasklist = new StackLayout
            {
                StyleId = "tasklist",
                Margin = new Thickness(0, 1, 0, 1),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            tasklist.Children.Add(frame);

            var container = new StackLayout
            {
                Padding = new Thickness(0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            container.Children.Add(tasklist);

            cell.View = container;
            return cell;
        }

        private Label CreateCaptionLabel(string text, int row)
        {
            var label = new Label
            {
                Text = text,
                Style = (Style)FindStaticResource("BookTitle"),
                TextColor = CaptionTextColor
            };
            label.SetBinding(VisualElement.BackgroundColorProperty, new Binding("color"));
            Grid.SetRow(label, row);
            Grid.SetColumn(label, 0);
            return label;
        }

        private Label CreateValueLabel(string name, BindingBase textBinding, int row)
        {
            var label = new Label
            {
                StyleId = name,
                Style = (Style)FindStaticResource("labelHeadingStyle")
            };
            label.SetBinding(Label.TextProperty, textBinding);
            label.SetBinding(VisualElement.BackgroundColorProperty, new Binding("color"));
            Grid.SetRow(label, row);
            Grid.SetColumn(label, 1);
            return label;
        }

        private object FindStaticResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }
    }
}
