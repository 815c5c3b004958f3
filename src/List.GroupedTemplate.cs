/*
 * Builds, in code, the data template for one group of a grouped list on the List page: a tappable
 * header with a color bar, a state icon button, a title and a subtitle, and under it a collapsible
 * inner ListView of that group's items. cl.LoadDataTemplate makes one ContentView per group, and
 * its inner ListView uses cm.LoadDataTemplate for each item. cm wraps the cell returned by the
 * page's LoadTaskTemplate in a CustomFrame. Both classes need root assigned before their template
 * runs, because the event handlers and the item cell come from that page.
 */
using Newtonsoft.Json.Linq;
using ZalmeDex.Converters;
using ZalmeDex.Models;
using ZalmeDex.Services;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace ZalmeDex
{
    public partial class List : ContentPage
    {
        private sealed partial class cl
        {
            /// <summary>
            /// The owning page; it must be set before LoadDataTemplate is called, since the handler
            /// subscriptions read from it.
            /// </summary>
            internal List root;

            /// <summary>
            /// Invoked through a DataTemplate for each group cell; it builds a fresh view tree on
            /// every call, so the only shared parts are the page's handlers.
            /// </summary>
            internal object LoadDataTemplate()
            {
                Color headerTextColor = Color.FromRgb(0, 85, 105);

                var headerTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // Binding to "." makes the command parameter the group object itself, so the tap
                // handler receives the whole group.
                headerTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                headerTap.Tapped += root.TapGestureRecognizer_Tapped;

                var headerColorBar = new BoxView
                {
                    WidthRequest = 8,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(headerColorBar, 0);
                Grid.SetColumn(headerColorBar, 0);
                // Spanning both header rows in the 8-wide first column lets the bar run the full
                // header height.
                Grid.SetRowSpan(headerColorBar, 2);
                headerColorBar.SetBinding(VisualElement.BackgroundColorProperty, "Color1");

                var stateButton = new Button
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(5, 0, 5, 0),
                    BackgroundColor = Color.Transparent,
                    BorderColor = Color.Transparent,
                    BorderWidth = 0
                };
                Grid.SetRow(stateButton, 0);
                Grid.SetColumn(stateButton, 2);
                Grid.SetRowSpan(stateButton, 2);
                // The icon is bound to StateIcon on the group, so the group object decides which
                // image shows.
                stateButton.SetBinding(Button.ImageSourceProperty, new Binding("StateIcon", BindingMode.TwoWay));
                // A click on the icon goes to HeaderTapped, while a tap anywhere else on the
                // header goes to TapGestureRecognizer_Tapped.
                stateButton.Clicked += root.HeaderTapped;
                stateButton.SetBinding(Button.CommandParameterProperty, ".");

                var titleLabel = new Label
                {
                    TextColor = headerTextColor,
                    FontSize = 18,
                    VerticalOptions = LayoutOptions.Center,
                    FontAttributes = FontAttributes.Bold,
                    Margin = new Thickness(5)
                };
                titleLabel.SetBinding(Label.TextProperty, "TitleWithItemCount");
                Grid.SetRow(titleLabel, 0);
                Grid.SetColumn(titleLabel, 1);

                var shortNameSpan = new Span
                {
                    FontSize = 15,
                    TextColor = headerTextColor,
                    FontAttributes = FontAttributes.Bold
                };
                shortNameSpan.SetBinding(Span.TextProperty, "ShortName");

                var shortNameCountSpan = new Span
                {
                    FontSize = 15,
                    TextColor = headerTextColor,
                    FontAttributes = FontAttributes.Bold
                };
                shortNameCountSpan.SetBinding(Span.TextProperty, "ShortNameItemCount");

                // Putting both spans in one formatted string makes the short name and its count
                // read and wrap as a single line.
                var subtitleText = new FormattedString();
                subtitleText.Spans.Add(shortNameSpan);
                subtitleText.Spans.Add(shortNameCountSpan);

                var subtitleLabel = new Label
                {
                    Margin = new Thickness(5),
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.Start,
                    FormattedText = subtitleText
                };
                Grid.SetColumn(subtitleLabel, 1);
                Grid.SetRow(subtitleLabel, 1);

                // The columns (8, star, 40) hold the color bar, the text and the state button. The
                // rows (auto, star) put the title above the subtitle inside the 120 height.
                var headerGrid = new Grid
                {
                    Margin = new Thickness(0, 20, 0, 0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 120,
                    BackgroundColor = Color.FromRgb(207, 206, 219),
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Star }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = 8 },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = 40 }
                    }
                };
                Grid.SetRow(headerGrid, 0);
                headerGrid.GestureRecognizers.Add(headerTap);
                headerGrid.Children.Add(headerColorBar);
                headerGrid.Children.Add(stateButton);
                headerGrid.Children.Add(titleLabel);
                headerGrid.Children.Add(subtitleLabel);

                var itemsColorBar = new BoxView
                {
                    WidthRequest = 8,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                itemsColorBar.SetBinding(VisualElement.BackgroundColorProperty, "Color1");

                // Registers the converter under the key dateFormatConverter in the inner list's
                // own resources, for the item cells to use.
                var resources = new ResourceDictionary();
                resources.Add("dateFormatConverter", new DateFormatConverter());

                // RecycleElement reuses item cells as the list scrolls, so each cell gets rebound
                // to a new item rather than rebuilt.
                var itemsList = new ListView(ListViewCachingStrategy.RecycleElement)
                {
                    StyleId = "itemsList1",
                    Resources = resources,
                    BackgroundColor = Color.White,
                    SeparatorVisibility = SeparatorVisibility.None,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HasUnevenRows = true,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // The inner list's height comes from the group's heightOfList value, not from its
                // rows.
                itemsList.SetBinding(VisualElement.HeightRequestProperty, "heightOfList");
                itemsList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "AllItems");
                // Each group gets its own cm, which shares this page reference.
                var itemTemplate = new cm { root = root };
                itemsList.ItemTemplate = new DataTemplate(itemTemplate.LoadDataTemplate);

                var itemsPanel = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0
                };
                Grid.SetColumn(itemsPanel, 1);
                itemsPanel.Children.Add(itemsList);

                var itemsGrid = new Grid
                {
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = 8 },
                        new ColumnDefinition { Width = GridLength.Star }
                    }
                };
                itemsGrid.Children.Add(itemsColorBar);
                itemsGrid.Children.Add(itemsPanel);

                // Bound to Expanded, so collapsing a group hides its items while its header stays
                // visible.
                var expandedPanel = new StackLayout();
                Grid.SetRow(expandedPanel, 1);
                expandedPanel.SetBinding(VisualElement.IsVisibleProperty, "Expanded");
                expandedPanel.Children.Add(itemsGrid);

                var groupGrid = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Star }
                    }
                };
                groupGrid.Children.Add(headerGrid);
                groupGrid.Children.Add(expandedPanel);

                // The 1-unit padding on the left, right and bottom leaves a thin transparent edge
                // around each group.
                return new ContentView
                {
                    Padding = new Thickness(1, 0, 1, 1),
                    BackgroundColor = Color.Transparent,
                    Content = groupGrid
                };
            }
        }

        private sealed class cm
        {
            internal List root;

            /// <summary>
            /// Runs for each item row of an inner list and returns a ViewCell whose view sits
            /// inside a CustomFrame.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // The cast expects LoadTaskTemplate to return a ViewCell; any other cell type
                // throws InvalidCastException here.
                var cell = (ViewCell)root.LoadTaskTemplate();
                // The frame takes the cell's current view as its content, so this must run before
                // cell.View is replaced below.
                var frame = new CustomControl.CustomFrame { Padding = 0, Content = cell.View };
                // The frame's command parameter is bound to the item itself, which gives
                // CustomFrame_ItemTapped the tapped item.
                frame.SetBinding(CustomControl.CustomFrame.CommandParameterProperty, ".");
                frame.ItemTapped += root.CustomFrame_ItemTapped;
                cell.View = frame;
                return cell;
            }
        }
    }
}
