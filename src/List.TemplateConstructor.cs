/*
 * Builds, in code, the item template for the page's `list`. Each item becomes a custom view cell
 * that wraps a custom frame. The frame holds a two-column grid of five caption/value label pairs
 * bound to the item's properties. Every element binds its background to the item's `color`, so the
 * whole card takes one colour. Each frame passes its bound item to the page's
 * `CustomFrame_ItemTapped` handler.
 */
using ZalmeDex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace ZalmeDex
{
    public partial class List : ContentPage
    {
        public List()
        {
            // This must run before the template is assigned, because it creates `list` and loads
            // `Resources`. The template later reads the `BookTitle` and `labelHeadingStyle` styles
            // and the `dateFormatConverter` converter from those resources.
            InitializeComponent();


            // The factory lambda builds a fresh cell tree each time the list asks the template for
            // a cell. Nothing is shared between cells except the resource lookups.
            list.ItemTemplate = new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    RowSpacing = 0,
                    Padding = 0

                };


                var frame = new CustomControl.CustomFrame()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(5, 10, 5, 0),
                    Padding = new Thickness(0, 5, 0, 0)
                };

                // The path "." binds the parameter to the item itself, so a tap can identify which
                // item was chosen.
                frame.SetBinding(CustomControl.CustomFrame.CommandParameterProperty, new Binding("."));
                // The handler is attached to every frame the factory creates, so each generated
                // card reports its own taps.
                frame.ItemTapped += CustomFrame_ItemTapped;


                // The item must expose a `color` property. The grid and every label repeat this
                // same binding, so the card shows one uniform colour.
                frame.SetBinding(CustomControl.CustomFrame.BackgroundColorProperty, new Binding("color"));

                var cell = new CustomControl.CustomViewcell
                {
                    View = frame,
                    SelectedBackgroundColor = Color.White
                };


                // Caption labels have fixed text and a fixed hex text colour. Only their
                // background depends on the item.
                var lblId = new Label
                {
                    Text = "ID:",
                    Style = (Style)Resources["BookTitle"],
                    TextColor = Color.FromHex("254d8c")
                };
                lblId.SetBinding(Label.BackgroundColorProperty, new Binding("color"));
                // These attached values only record the target cell. They take effect when the
                // label is added to `grid` further down.
                Grid.SetRow(lblId, 0);
                Grid.SetColumn(lblId, 0);
                var lbltaskText = new Label
                {
                    Style = (Style)Resources["labelHeadingStyle"],
                };
                // The right-hand column holds the value labels, each bound to one item property.
                // Here that property is `taskId`.
                lbltaskText.SetBinding(Label.TextProperty, new Binding("taskId"));
                lbltaskText.SetBinding(Label.BackgroundColorProperty, new Binding("color"));
                Grid.SetRow(lbltaskText, 0);
                Grid.SetColumn(lbltaskText, 1);

                var lblTaskDescription = new Label
                {
                    Text = "Task Description:",
                    Style = (Style)Resources["BookTitle"],
                    TextColor = Color.FromHex("254d8c")
                };
                lblTaskDescription.SetBinding(Label.BackgroundColorProperty, new Binding("color"));
                Grid.SetRow(lblTaskDescription, 1);
                Grid.SetColumn(lblTaskDescription, 0);
                var lblTaskdescriptiontext = new Label
                {
                    Style = (Style)Resources["labelHeadingStyle"],
                };
                // The dotted path reads `taskDescription` from the object in the item's `task`
                // property, not from the item directly.
                lblTaskdescriptiontext.SetBinding(Label.TextProperty, new Binding("task.taskDescription"));
                lblTaskdescriptiontext.SetBinding(Label.BackgroundColorProperty, new Binding("color"));
                Grid.SetRow(lblTaskdescriptiontext, 1);
                Grid.SetColumn(lblTaskdescriptiontext, 1);

                var lblTagNumber = new Label
                {
                    Text = "Tag Number:",
                    Style = (Style)Resources["BookTitle"],
                    TextColor = Color.FromHex("254d8c")
                };
                lblTagNumber.SetBinding(Label.BackgroundColorProperty, new Binding("color"));
                Grid.SetRow(lblTagNumber, 2);
                Grid.SetColumn(lblTagNumber, 0);

                var lblTagnumtext = new Label
                {
                    Style = (Style)Resources["labelHeadingStyle"],
                };
                // The tag number is read from `itemTag` on the item.
                lblTagnumtext.SetBinding(Label.TextProperty, new Binding("itemTag"));
                lblTagnumtext.SetBinding(Label.BackgroundColorProperty, new Binding("color"));
                Grid.SetRow(lblTagnumtext, 2);
                Grid.SetColumn(lblTagnumtext, 1);

                var lbltagDescription = new Label
                {
                    Text = "Tag Description:",
                    Style = (Style)Resources["BookTitle"],
                    TextColor = Color.FromHex("254d8c")
                };
                lbltagDescription.SetBinding(Label.BackgroundColorProperty, new Binding("color"));
                Grid.SetRow(lbltagDescription, 3);
                Grid.SetColumn(lbltagDescription, 0);
                var lbltagDescriptiontext = new Label
                {
                    Style = (Style)Resources["labelHeadingStyle"],
                };
                // The tag description binds to `tagDescription` on the item itself, not through
                // `task`.
                lbltagDescriptiontext.SetBinding(Label.TextProperty, new Binding("tagDescription"));
                lbltagDescriptiontext.SetBinding(Label.BackgroundColorProperty, new Binding("color"));
                Grid.SetRow(lbltagDescriptiontext, 3);
                Grid.SetColumn(lbltagDescriptiontext, 1);

                var lblDueDate = new Label
                {
                    Text = "Due Date:",
                    Style = (Style)Resources["BookTitle"],
                    TextColor = Color.FromHex("254d8c")
                };
                lblDueDate.SetBinding(Label.BackgroundColorProperty, new Binding("color"));
                Grid.SetRow(lblDueDate, 4);
                Grid.SetColumn(lblDueDate, 0);


                var lblDuedatetext = new Label
                {
                    Style = (Style)Resources["labelHeadingStyle"],
                };
                // The raw `taskDueDateMobile` value goes through `dateFormatConverter` for
                // display. The converter receives the `Binding` instance itself as its parameter,
                // not an evaluated value.
                lblDuedatetext.SetBinding(Label.TextProperty, new Binding("taskDueDateMobile", converter: (IValueConverter)Resources["dateFormatConverter"], converterParameter: new Binding("taskDueDateMobile")));
                lblDuedatetext.SetBinding(Label.BackgroundColorProperty, new Binding("color"));

                Grid.SetRow(lblDuedatetext, 4);
                Grid.SetColumn(lblDuedatetext, 1);




                // The "Auto" column takes the width of the widest caption, here "Task
                // Description:". The "1*" column gives the value labels all remaining width.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("1*") });

                // There are five "Auto" rows, one per caption/value pair, matching row indexes 0
                // to 4 used above. Each row is as tall as its taller label.
                grid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
                grid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
                grid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
                grid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
                grid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
                // The grid binds the same `color` property, so any gaps between labels match their
                // backgrounds.
                grid.SetBinding(Grid.BackgroundColorProperty, new Binding("color"));


             // Row and column were already set on each label, so the order of these calls does not
             // change placement.
             grid.Children.Add(lblId);
                grid.Children.Add(lbltaskText);

             grid.Children.Add(lblTaskDescription);
             grid.Children.Add(lblTaskdescriptiontext);
                grid.Children.Add(lblTagNumber);
             grid.Children.Add(lblTagnumtext);

             grid.Children.Add(lbltagDescription);
                grid.Children.Add(lbltagDescriptiontext);

                grid.Children.Add(lblDueDate);
                grid.Children.Add(lblDuedatetext);
                // The finished grid becomes the frame's content. The frame carries the tap
                // handling and the margin that separates cards.
                frame.Content = grid;
                cell.View = frame;

                // The returned cell is what the list shows for one item, and its bindings resolve
                // against that item.
                return cell;


            });







        }
    }
}
