/*
 * Builds, in code, the item template for a list of contractor evaluations. Each item becomes a
 * shadowed card with a bound colour bar and an Expander. The Expander's header shows Edit and
 * Delete links, an item count, the company name and the work categories. Its body shows a title, a
 * divider, an empty-list message and a nested list of employees. Every binding is a property-name
 * string resolved against the item at runtime, so a misspelt path shows nothing instead of
 * failing. Fonts and colours come from GetResource, which checks the page's resources before the
 * application's.
 */
using System;
using ZalmeDex.Controls;
using ZalmeDex.Models;
using ZalmeDex.Services;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace ZalmeDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContractorEmployeesEvaluationList : ContentPage
    {
        /// <summary>
        /// The factory lambda runs once for each realized item, so every card gets its own views;
        /// only the tap handler delegates are shared between cards.
        /// </summary>
        private DataTemplate CreateEvaluationTemplate()
        {
            return new DataTemplate(() =>
            {
                // Edit goes in header column 2 (fixed at 40 wide) and Delete in column 1, both in
                // row 0.
                var editLabel = CreateActionLabel("editEvaluation", "Edit", 2, editEvaluationTap_Tapped);
                var trashLabel = CreateActionLabel("trashEvaluation", "Delete", 1, trashEvaluationTap_Tapped);

                var countLabel = new Label
                {
                    Margin = new Thickness(5, 5, 5, 0),
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };
                // Row 1, column 2 places the count under the Edit link, beside the company name
                // that spans columns 0–1 of the same row.
                Grid.SetRow(countLabel, 1);
                Grid.SetColumn(countLabel, 2);
                var countSpan = new Span
                {
                    TextColor = Color.Black,
                    FontSize = 16,
                    FontFamily = (OnPlatform<string>)GetResource("BoldFont")
                };
                // The path must match the item's property name exactly, including its spelling.
                countSpan.SetBinding(Span.TextProperty, "EmployeessItemCount");
                countLabel.FormattedText = new FormattedString { Spans = { countSpan } };

                // Both info labels span columns 0–1, so they never overlap the count or Edit link
                // in column 2.
                var companyLabel = CreateInfoLabel(1, "Company Name: ", "contractorcompanyname");
                var categoriesLabel = CreateInfoLabel(2, "Work Categories: ", "categoryName");

                // With HeightRequest fixed at 100 and two Auto rows, whatever height remains goes
                // to the star row 2, which holds the categories label.
                var headerGrid = new Grid
                {
                    RowSpacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 100,
                    BackgroundColor = Color.FromRgb(230, 236, 255),
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Star }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = new GridLength(40) }
                    }
                };
                Grid.SetRow(headerGrid, 0);
                headerGrid.Children.Add(editLabel);
                headerGrid.Children.Add(trashLabel);
                headerGrid.Children.Add(countLabel);
                headerGrid.Children.Add(companyLabel);
                headerGrid.Children.Add(categoriesLabel);

                var titleLabel = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    TextColor = Color.FromRgb(0, 85, 105),
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 18
                };
                titleLabel.SetBinding(Label.TextProperty, "header");

                var separator = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Margin = new Thickness(0, 10, 0, 0),
                    Children =
                    {
                        new BoxView
                        {
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            WidthRequest = 500,
                            HeightRequest = 2,
                            Color = Color.FromRgb(25, 118, 210)
                        }
                    }
                };

                // This placeholder's visibility is bound separately from the list, so the item
                // must keep isVisibleEmpty consistent with its employees collection.
                var emptyPlaceholder = new Label
                {
                    StyleId = "empty_placeholder",
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = Color.Silver,
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 18,
                    Text = "No employees",
                    Margin = new Thickness(2, 10, 2, 10)
                };
                emptyPlaceholder.SetBinding(VisualElement.IsVisibleProperty, "isVisibleEmpty");

                var employeesList = new ListView
                {
                    StyleId = "itemsList1",
                    SeparatorVisibility = SeparatorVisibility.None,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    RowHeight = 80,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // The height comes from the item rather than from measuring. With RowHeight fixed
                // at 80, showing three employees without scrolling needs a bound value of 240.
                employeesList.SetBinding(VisualElement.HeightRequestProperty, "heightOfList");
                employeesList.SetBinding(ListView.ItemsSourceProperty, "employees");
                // Cells from this nested template bind to each element of the item's employees
                // collection, not to the evaluation itself.
                employeesList.ItemTemplate = CreateEmployeeItemTemplate();

                var contentStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Children = { titleLabel, separator, emptyPlaceholder, employeesList }
                };

                var expander = new Expander
                {
                    Header = headerGrid,
                    Content = contentStack
                };
                // Column 1 is the star column of cardGrid, so the expander takes all the width
                // left after the colour bar.
                Grid.SetColumn(expander, 1);

                var colorBar = new BoxView
                {
                    WidthRequest = 3,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // The bar's colour is read from the item's Color property, giving each card its
                // own accent.
                colorBar.SetBinding(VisualElement.BackgroundColorProperty, "Color");

                var cardGrid = new Grid
                {
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star }
                    }
                };
                // colorBar gets no column, so it defaults to column 0, the Auto column, which it
                // fills at its 3-unit width.
                cardGrid.Children.Add(colorBar);
                cardGrid.Children.Add(expander);

                return new PancakeView
                {
                    HasShadow = true,
                    BackgroundColor = Color.White,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Content = cardGrid
                };
            });
        }

        private DataTemplate CreateEmployeeItemTemplate()
        {
            // The grid has no row or column definitions, so the two labels' row 0 and 1 and their
            // span of 2 create those rows and columns implicitly. Each cell is 80 tall because of
            // the list's RowHeight.
            return new DataTemplate(() => new ViewCell
            {
                View = new Grid
                {
                    Margin = new Thickness(5, 10, 5, 0),
                    Children = { CreateInfoLabel(0, "Employee Name: ", "fullname"), CreateInfoLabel(1, "Categories: ", "categories") }
                }
            });
        }

        /// <summary>
        /// Makes an underlined, single-span link label for header row 0 in the given column and
        /// attaches the given handler to its tap recognizer.
        /// </summary>
        private Label CreateActionLabel(string styleId, string text, int column, EventHandler tapped)
        {
            var label = new Label
            {
                StyleId = styleId,
                Margin = new Thickness(5, 5, 5, 0),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalOptions = LayoutOptions.StartAndExpand,
                TextDecorations = TextDecorations.Underline
            };
            Grid.SetRow(label, 0);
            Grid.SetColumn(label, column);

            var span = new Span
            {
                TextColor = (Color)GetResource("BlueColor"),
                FontSize = 15,
                FontFamily = (OnPlatform<string>)GetResource("BoldFont"),
                Text = text
            };
            label.FormattedText = new FormattedString { Spans = { span } };

            var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The "." path makes the whole bound item the CommandParameter, so the handler can
            // tell which evaluation was tapped from the event's Parameter.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            // A new recognizer is made for each label, but every one subscribes the same handler,
            // which must use the parameter rather than state of its own to find the item.
            tap.Tapped += tapped;
            label.GestureRecognizers.Add(tap);
            return label;
        }

        /// <summary>
        /// Builds a caption/value label in column 0 spanning two columns. The bold caption is fixed
        /// text; the semi-bold value span is bound to valuePath on the current binding context.
        /// </summary>
        private Label CreateInfoLabel(int row, string caption, string valuePath)
        {
            var label = new Label
            {
                Margin = new Thickness(5, 5, 5, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(label, row);
            Grid.SetColumn(label, 0);
            Grid.SetColumnSpan(label, 2);

            var captionSpan = new Span
            {
                TextColor = Color.Black,
                FontSize = 16,
                FontFamily = (OnPlatform<string>)GetResource("BoldFont"),
                Text = caption
            };
            var valueSpan = new Span
            {
                FontFamily = (OnPlatform<string>)GetResource("SemiBoldFont"),
                FontSize = 15,
                TextColor = Color.Black
            };
            // Only the value span is bound, so the caption still shows when the bound property is
            // null or missing.
            valueSpan.SetBinding(Span.TextProperty, valuePath);

            label.FormattedText = new FormattedString { Spans = { captionSpan, valueSpan } };
            return label;
        }

        private object GetResource(string key)
        {
            // A key in the page's own resources wins over the application-wide one, so a page can
            // override BlueColor or the fonts locally.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // The ResourceDictionary indexer throws KeyNotFoundException when the key is absent
            // here too. The casts at the call sites also fail if a resource holds a different type
            // than expected, such as a plain string instead of OnPlatform<string>.
            return Application.Current.Resources[key];
        }
    }
}
