/*
 * Builds the on-screen list of names not on the approved list for the Employees page, with one row
 * per record in AppData.NotOnApprovedLists drawn into StckDynamicNotOnApprovedList1. Both tap
 * handlers clear that container and rebuild it from the shared list, so the rows match the list as
 * it stands at tap time. Each row is a grid holding an Entry and a minus image. Both controls
 * carry a StyleId made of the record's id and key joined by an underscore, and are wired to
 * Minus_buttonClicked, entry_text_Completed and entry_text_Changed. The Add handler shows existing
 * names read-only and appends a new blank editable row plus a matching empty record, the Edit
 * handler makes existing rows editable, and both finish by calling validation().
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XF.Material.Forms.UI.Dialogs;

namespace ZalmeDex.Views
{
    public partial class Employees : ContentPage
    {
        /// <summary>
        /// Shows the panel and rebuilds it: existing records become read-only rows, then one fresh
        /// editable row is appended and a record with the same id and key is pushed into
        /// AppData.NotOnApprovedLists. Each tap therefore adds one more record, and a blank record
        /// from an earlier tap comes back on the next tap as a read-only row showing whatever Name
        /// it holds by then.
        /// </summary>
        private void TapGestureRecognizerAdd_Tapped(object sender, EventArgs e)
        {
            try
            {
                StckDynamicNotOnApprovedList.IsVisible = true;
                // Clearing first keeps rows from piling up, since every row is recreated below on
                // each tap.
                StckDynamicNotOnApprovedList1.Children.Clear();
                // With no records the else branch builds only the blank editable row; otherwise
                // the existing rows come first and the blank row is appended after them.
                if (AppData.NotOnApprovedLists.Count > 0)
                {
                    List<NotOnApprovedList> lst = new List<NotOnApprovedList>();
                    // Copies id, Name and key into new objects so lstQuetionsWithOption holds its
                    // own snapshot; the rendering loop enumerates that snapshot, not the shared
                    // list that gets a new record at the end of this branch.
                    foreach (var item in AppData.NotOnApprovedLists)
                    {
                        var data = new NotOnApprovedList()
                        {
                            id = item.id,
                            Name = item.Name,
                            key = item.key,
                        };
                        lst.Add(data);
                    }
                    lstQuetionsWithOption = new ObservableCollection<NotOnApprovedList>(lst);
                    foreach (var item in lstQuetionsWithOption)
                    {
                        // Row layout: a vertical stack holding a horizontal stack with the grid,
                        // then a 1-unit-high BoxView that draws a divider line under the row.
                        var BorderPC = new StackLayout { BackgroundColor = Color.FromHex("F9F9F9"), Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
                        var box = new BoxView
                        {
                            HeightRequest = 1,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            BackgroundColor = Color.FromHex("52437b")
                        };
                        var lstChildItemsPC = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, };
                        // Text comes from the record and is read-only here; the Edit handler
                        // builds the same row with IsReadOnly false. For a record with id "7" and
                        // key "k1" the StyleId is "7_k1".
                        var TitleEntryPC = new Entry
                        {
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            StyleId = Convert.ToString(item.id) + "_" + item.key.ToString(),
                            Text = item.Name,
                            IsReadOnly = true
                        };

                        // One row, two columns: the Entry goes in column 0 and the minus image in
                        // column 1.
                        Grid grid = new Grid();
                        grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

                        // Only one star column exists, so its weight of 300 is not weighed against
                        // any other; it takes all the width left after the fixed 40-unit column,
                        // which holds the 35x35 minus image.
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(300, GridUnitType.Star) });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Absolute) });

                        //Second Column                      
                        Image addButton = new Image
                        {
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            HorizontalOptions = LayoutOptions.EndAndExpand,
                            WidthRequest = 35,
                            HeightRequest = 35,
                            StyleId = Convert.ToString(item.id) + "_" + item.key.ToString(),
                            Source = "ic_minus.png"
                        };
                        // The minus image shares the Entry's StyleId, so either control identifies
                        // the same record when it is passed as sender.
                        var Minusbutton = new TapGestureRecognizer();
                        Minusbutton.Tapped += Minus_buttonClicked;
                        addButton.GestureRecognizers.Add(Minusbutton);
                        grid.Children.Add(TitleEntryPC, 0, 0);
                        grid.Children.Add(addButton, 1, 0);


                        // Handlers are attached after the initializer has already set Text, so
                        // filling in the stored name raises no TextChanged event.
                        TitleEntryPC.Completed += entry_text_Completed;
                        TitleEntryPC.TextChanged += entry_text_Changed;


                        lstChildItemsPC.Children.Add(grid);
                        BorderPC.Children.Add(lstChildItemsPC);
                        BorderPC.Children.Add(box);
                        // Rows are appended in the order of the records, so the screen order
                        // follows AppData.NotOnApprovedLists.
                        StckDynamicNotOnApprovedList1.Children.Add(BorderPC);
                    }

                    // Add new Text Box Field.

                    var BorderPC2 = new StackLayout { BackgroundColor = Color.FromHex("F9F9F9"), Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
                    var box2 = new BoxView
                    {
                        HeightRequest = 1,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        BackgroundColor = Color.FromHex("52437b")
                    };
                    var lstChildItemsPC2 = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, };
                    // Two fresh GUIDs form the new row's identity: TaskID becomes the record id
                    // and PrimaryIdGuid its key, giving a StyleId of "<TaskID>_<PrimaryIdGuid>" in
                    // the same id_key format as existing rows.
                    Guid PrimaryIdGuid = Guid.NewGuid();
                    Guid TaskID = Guid.NewGuid();

                    var TitleEntryPC2 = new Entry
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        StyleId = Convert.ToString(TaskID) + "_" + PrimaryIdGuid.ToString(),
                        IsReadOnly = false
                    };

                    Grid grid2 = new Grid();
                    grid2.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

                    grid2.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(300, GridUnitType.Star) });
                    grid2.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Absolute) });

                    //Second Column                      
                    Image addButton2 = new Image
                    {
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalOptions = LayoutOptions.EndAndExpand,
                        WidthRequest = 35,
                        HeightRequest = 35,
                        StyleId = Convert.ToString(TaskID) + "_" + PrimaryIdGuid.ToString(),
                        Source = "ic_minus.png"
                    };
                    var Minusbutton2 = new TapGestureRecognizer();
                    Minusbutton2.Tapped += Minus_buttonClicked;
                    addButton2.GestureRecognizers.Add(Minusbutton2);
                    grid2.Children.Add(TitleEntryPC2, 0, 0);
                    grid2.Children.Add(addButton2, 1, 0);


                    TitleEntryPC2.Completed += entry_text_Completed;
                    TitleEntryPC2.TextChanged += entry_text_Changed;


                    lstChildItemsPC2.Children.Add(grid2);
                    BorderPC2.Children.Add(lstChildItemsPC2);
                    BorderPC2.Children.Add(box2);
                    // The blank editable row always goes after every existing row.
                    StckDynamicNotOnApprovedList1.Children.Add(BorderPC2);

                    var NotOnApproved_list_data = new NotOnApprovedList()
                    {
                        id = TaskID.ToString(),
                        Name = "",
                        key = PrimaryIdGuid.ToString()
                    };
                    // Registers the new row in the shared list with an empty Name, so the list has
                    // a record whose id and key match the row just drawn. This runs after the copy
                    // loop has finished, so the shared list is not modified while it is being
                    // enumerated.
                    AppData.NotOnApprovedLists.Add(NotOnApproved_list_data);
                }
                else
                {

                    // Empty-list case: the same blank-row construction and record registration as
                    // above, with no existing rows before it.
                    var BorderPC = new StackLayout { BackgroundColor = Color.FromHex("F9F9F9"), Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
                    var box = new BoxView
                    {
                        HeightRequest = 1,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        BackgroundColor = Color.FromHex("52437b")
                    };
                    var lstChildItemsPC = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, };
                    Guid PrimaryIdGuid = Guid.NewGuid();
                    Guid TaskID = Guid.NewGuid();

                    var TitleEntryPC = new Entry
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        StyleId = Convert.ToString(TaskID) + "_" + PrimaryIdGuid.ToString(),
                        IsReadOnly = false
                    };

                    Grid grid = new Grid();
                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(300, GridUnitType.Star) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Absolute) });

                    //Second Column                      
                    Image addButton = new Image
                    {
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalOptions = LayoutOptions.EndAndExpand,
                        WidthRequest = 35,
                        HeightRequest = 35,
                        StyleId = Convert.ToString(TaskID) + "_" + PrimaryIdGuid.ToString(),
                        Source = "ic_minus.png"
                    };
                    var Minusbutton = new TapGestureRecognizer();
                    Minusbutton.Tapped += Minus_buttonClicked;
                    addButton.GestureRecognizers.Add(Minusbutton);
                    grid.Children.Add(TitleEntryPC, 0, 0);
                    grid.Children.Add(addButton, 1, 0);


                    TitleEntryPC.Completed += entry_text_Completed;
                    TitleEntryPC.TextChanged += entry_text_Changed;


                    lstChildItemsPC.Children.Add(grid);
                    BorderPC.Children.Add(lstChildItemsPC);
                    BorderPC.Children.Add(box);
                    StckDynamicNotOnApprovedList1.Children.Add(BorderPC);

                    var NotOnApproved_list_data = new NotOnApprovedList()
                    {
                        id = TaskID.ToString(),
                        Name = "",
                        key = PrimaryIdGuid.ToString()
                    };
                    AppData.NotOnApprovedLists.Add(NotOnApproved_list_data);
                }
            }
            catch (Exception ex)
            {

            }
            finally
            {
                // Runs whether the rows were built or an exception was discarded by the empty
                // catch, so validation() may also see a partly rebuilt panel.
                validation();
            }
        }
        /// <summary>
        /// Rebuilds the panel from the shared list with every Entry editable and adds no new row or
        /// record. When the list is empty the panel is shown and cleared but nothing else happens,
        /// and no snackbar appears.
        /// </summary>
        private async void TapGestureRecognizerEdit_Tapped(object sender, EventArgs e)
        {
            try
            {
                StckDynamicNotOnApprovedList.IsVisible = true;
                StckDynamicNotOnApprovedList1.Children.Clear();
                if (AppData.NotOnApprovedLists.Count > 0)
                {
                    List<NotOnApprovedList> lst = new List<NotOnApprovedList>();
                    foreach (var item in AppData.NotOnApprovedLists)
                    {
                        var data = new NotOnApprovedList()
                        {
                            id = item.id,
                            Name = item.Name,
                            key = item.key,
                        };
                        lst.Add(data);
                    }
                    // Same snapshot as in the Add handler; the rows are drawn from these copies.
                    lstQuetionsWithOption = new ObservableCollection<NotOnApprovedList>(lst);
                    foreach (var item in lstQuetionsWithOption)
                    {
                        var BorderPC = new StackLayout { BackgroundColor = Color.FromHex("F9F9F9"), Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
                        var box = new BoxView
                        {
                            HeightRequest = 1,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            BackgroundColor = Color.FromHex("52437b")
                        };
                        var lstChildItemsPC = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, };
                        // Matches the Add handler's existing-row Entry except that IsReadOnly is
                        // false, so stored names can be typed over; the edits reach
                        // entry_text_Changed and entry_text_Completed with this id_key StyleId on
                        // the sender.
                        var TitleEntryPC = new Entry
                        {
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            StyleId = Convert.ToString(item.id) + "_" + item.key.ToString(),
                            Text = item.Name,
                            IsReadOnly = false
                        };

                        Grid grid = new Grid();
                        grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(300, GridUnitType.Star) });
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Absolute) });

                        //Second Column                      
                        Image addButton = new Image
                        {
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            HorizontalOptions = LayoutOptions.EndAndExpand,
                            WidthRequest = 35,
                            HeightRequest = 35,
                            StyleId = Convert.ToString(item.id) + "_" + item.key.ToString(),
                            Source = "ic_minus.png"
                        };
                        var Minusbutton = new TapGestureRecognizer();
                        Minusbutton.Tapped += Minus_buttonClicked;
                        addButton.GestureRecognizers.Add(Minusbutton);
                        grid.Children.Add(TitleEntryPC, 0, 0);
                        grid.Children.Add(addButton, 1, 0);


                        // TextChanged is subscribed after the initializer fills Text, so loading
                        // the stored names does not fire it.
                        TitleEntryPC.Completed += entry_text_Completed;
                        TitleEntryPC.TextChanged += entry_text_Changed;


                        lstChildItemsPC.Children.Add(grid);
                        BorderPC.Children.Add(lstChildItemsPC);
                        BorderPC.Children.Add(box);
                        StckDynamicNotOnApprovedList1.Children.Add(BorderPC);
                    }
                    // Shown only after the rows exist, for 3000 ms with an Ok action. Because it
                    // is awaited inside try, the finally call to validation() runs only once the
                    // snackbar call returns, and an exception from it is caught here instead of
                    // escaping the async void handler.
                    await MaterialDialog.Instance.SnackbarAsync(message: "Enabled edit for not approved employees names.",
                                           actionButtonText: "Ok",
                                           msDuration: 3000);
                }
            }
            catch (Exception ex)
            {


            }
            finally
            {
                validation();
            }
        }

        /// <summary>
        /// Forwards the focus event to SelectCategory_Filled with the same sender and a null second
        /// argument; this method itself awaits nothing.
        /// </summary>
        private async void SelectCategory_Focused(object sender, FocusEventArgs e)
        {
            SelectCategory_Filled(sender, null);
        }
    }
}
