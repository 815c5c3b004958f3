/*
 * Builds the per-item layout for CIIYearWiseReportViewPage: a tappable CustomFrame holding a
 * four-column, three-row grid of caption/value labels, with a black line along the bottom of each
 * row and a vertical divider in the first row. CreateReportItemTemplate assembles the frame and
 * grid, calling CreateDetailLabel once per field and CreateRowSeparator once per row. All bindings
 * resolve against each item's binding context, using the paths indexOf, indexOf1, year, id,
 * caseNo, dateOfCase, nameOfInjured and contractCompanyName.
 */
using System;
using ZalmeDex.CustomControl;
using Xamarin.Forms;

namespace ZalmeDex
{
    public partial class CIIYearWiseReportViewPage: ContentPage
    {
        private DataTemplate CreateReportItemTemplate()
        {
            // The factory lambda runs for each item the list realizes, so every item gets its own
            // frame, tap subscription and bindings.
            return new DataTemplate(() =>
            {
                var frame = new CustomFrame
                {
                    Padding = new Thickness(0),
                    BackgroundColor = Color.LightGray,
                    BorderColor = Color.Black
                };
                // Each frame reports taps to the page's CustomFrame_ItemTapped, and the four
                // bindings below copy the item's indexOf, indexOf1, year and id onto the frame
                // itself.
                frame.ItemTapped += CustomFrame_ItemTapped;
                frame.SetBinding(CustomFrame.indexofitemProperty, "indexOf");
                frame.SetBinding(CustomFrame.indexProperty, "indexOf1");
                frame.SetBinding(CustomFrame.YearProperty, "year");
                frame.SetBinding(CustomFrame.UniqueIdProperty, "id");

                var grid = new Grid
                {
                    Padding = new Thickness(0),
                    RowSpacing = 0
                };
                // All four columns carry the same star weight of 2.5, so each gets a quarter of
                // the width.
                for (int column = 0; column < 4; column++)
                {
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) });
                }
                for (int row = 0; row < 3; row++)
                {
                    // Rows are fixed at 35 units, and CreateRowSeparator's top margin of 33 plus
                    // its 2-unit line depends on that height to land exactly on each row's bottom
                    // edge.
                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35) });
                }

                // Case No. spans columns 0 to 1 and Date spans 2 to 3, halving the first row,
                // while the next two fields span all four columns.
                grid.Children.Add(CreateDetailLabel("Case No.: ", "caseNo", 0, 0, 2));
                grid.Children.Add(CreateDetailLabel("Date: ", "dateOfCase", 2, 0, 2));
                grid.Children.Add(CreateDetailLabel("Name Of Injured: ", "nameOfInjured", 0, 1, 4));
                grid.Children.Add(CreateDetailLabel("Contract Company Name: ", "contractCompanyName", 0, 2, 4));

                grid.Children.Add(CreateRowSeparator(0));
                grid.Children.Add(CreateRowSeparator(1));
                grid.Children.Add(CreateRowSeparator(2));

                // Placed in column 1 with End alignment and a width of 2, it draws on column 1's
                // right edge in row 0, splitting Case No. from Date.
                var columnDivider = new BoxView
                {
                    BackgroundColor = Color.Black,
                    WidthRequest = 2,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetColumn(columnDivider, 1);
                Grid.SetRow(columnDivider, 0);
                grid.Children.Add(columnDivider);

                frame.Content = grid;
                return frame;
            });
        }

        /// <summary>
        /// A bold 16-point fixed caption is followed by a 14-point span bound to valuePath; the
        /// attached Grid position properties take effect once the caller adds the label to a grid.
        /// </summary>
        private static Label CreateDetailLabel(string caption, string valuePath, int column, int row, int columnSpan)
        {
            var valueSpan = new Span
            {
                FontSize = 14,
                TextColor = Color.Black
            };
            valueSpan.SetBinding(Span.TextProperty, valuePath);

            var text = new FormattedString();
            text.Spans.Add(new Span
            {
                FontSize = 16,
                TextColor = Color.Black,
                Text = caption,
                FontAttributes = FontAttributes.Bold
            });
            text.Spans.Add(valueSpan);

            var label = new Label
            {
                Margin = new Thickness(5, 0, 5, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FormattedText = text
            };
            Grid.SetColumn(label, column);
            Grid.SetRow(label, row);
            Grid.SetColumnSpan(label, columnSpan);
            return label;
        }

        /// <summary>
        /// Spans all four columns of the given row, and the 33-unit top margin leaves room only for
        /// the 2-unit-high line at the row's bottom.
        /// </summary>
        private static StackLayout CreateRowSeparator(int row)
        {
            var separator = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(0, 33, 0, 0)
            };
            Grid.SetRow(separator, row);
            Grid.SetColumnSpan(separator, 4);

            separator.Children.Add(new BoxView
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 500,
                HeightRequest = 2,
                Color = Color.Black
            });
            return separator;
        }
    }
}
