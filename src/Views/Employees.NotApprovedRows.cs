/*
 * Manages the free-text "not on approved list" rows of the employee page. When the checkbox is
 * ticked, the code rebuilds one row per item in AppData.NotOnApprovedLists and usually adds one
 * blank editable row, registering a matching empty item in that shared list. When the box is
 * cleared, it removes the rows, empties the list and drops the not-approved employees from the
 * current evaluation. Each row's minus image carries a StyleId of the form "id_key".
 * Minus_buttonClicked splits that StyleId back apart to find the item, removes it and the employee
 * records with the same name, and then calls NotApprovedListData. Both handlers end with
 * validation().
 */
using ZalmeDex.Models;
using Plugin.Media;
using Plugin.Media.Abstractions;
using static ZalmeDex.Models.ContractorsEvaluationdataModel;
using ZalmeDex.Services;
using ZalmeDex.Helpers;
using SQLite;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EmployeeModel = ZalmeDex.Models.ContractorsEvaluationdataModel.Employees;

namespace ZalmeDex.Views
{
    public partial class Employees : ContentPage
    {
        /// <summary>
        /// Runs on every toggle of the checkbox. It reads and writes shared state in AppData
        /// (isNotOnApprovedListChecked, NotOnApprovedLists, SaveSubmitcontractorEvaluationsList)
        /// for the evaluation whose id equals EvaluationId.
        /// </summary>
        void chkNotOnApprovedListMember_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            try
            {
                // Filled only in the unchecked branch, where it holds the employees to strip from
                // the evaluation.
                List<EmployeeModel> lstEmployees = new List<EmployeeModel>();
                CheckBox chk = (CheckBox)sender;
                if (chk.IsChecked == true)
                {
                    // The page-level line is named with this. because every branch below declares
                    // a local BoxView also called line, which would otherwise shadow it.
                    this.line.IsVisible = false;
                    AppData.isNotOnApprovedListChecked = true;
                    StckDynamicNotOnApprovedList.IsVisible = true;
                    // The container is cleared before any rows are added, so ticking the box again
                    // rebuilds the rows instead of adding them a second time.
                    StckDynamicNotOnApprovedList1.Children.Clear();

                    if (AppData.NotOnApprovedLists.Count > 0)
                    {
                        // Builds new NotOnApprovedList objects with the same id, Name and key, and
                        // the rows are generated from these. The blank item added further down
                        // goes into AppData.NotOnApprovedLists, not into this copy or into
                        // lstQuetionsWithOption.
                        List<NotOnApprovedList> lstNames = new List<NotOnApprovedList>();
                        foreach (NotOnApprovedList r in AppData.NotOnApprovedLists)
                        {
                            NotOnApprovedList Notonapproved = new NotOnApprovedList()
                            {
                                id = r.id,
                                Name = r.Name,
                                key = r.key
                            };
                            lstNames.Add(Notonapproved);
                        }

                        lstQuetionsWithOption = new ObservableCollection<NotOnApprovedList>(lstNames);

                        foreach (NotOnApprovedList r in lstQuetionsWithOption)
                        {
                            StackLayout MainQuetionsAnswer = new StackLayout()
                            {
                                BackgroundColor = Color.FromHex("F9F9F9"),
                                Orientation = StackOrientation.Horizontal,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.FillAndExpand,
                            };

                            BoxView line = new BoxView()
                            {
                                HeightRequest = 1,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                BackgroundColor = Color.FromHex("52437b")
                            };

                            StackLayout MainQuetionsAnswerDetails = new StackLayout()
                            {
                                Orientation = StackOrientation.Vertical,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.FillAndExpand,
                            };

                            // StyleId joins id and key with '_' (id "a", key "b" gives "a_b"). The
                            // minus image gets the same value, which is how Minus_buttonClicked
                            // links a tap back to its item.
                            Entry entry_text = new Entry()
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                StyleId = Convert.ToString(r.id) + "_" + r.key.ToString()
                            };
                            entry_text.Text = r.Name;
                            // Rows for names that were already entered are read-only; only a newly
                            // added blank row accepts typing.
                            entry_text.IsReadOnly = true;
                            Grid DetailsAnsBox = new Grid();
                            DetailsAnsBox.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                            // This is the only star column, so it takes all width left after the
                            // fixed 40-unit column, whatever its weight. The fixed column holds
                            // the 35-unit minus icon.
                            DetailsAnsBox.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(300, GridUnitType.Star) });
                            DetailsAnsBox.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Absolute) });

                            Image img_minus = new Image()
                            {
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                HorizontalOptions = LayoutOptions.EndAndExpand,
                                WidthRequest = 35,
                                HeightRequest = 35,
                                StyleId = Convert.ToString(r.id) + "_" + r.key.ToString()
                            };
                            img_minus.Source = "ic_minus.png";
                            var tapGestureRecognizernotApprovedList = new TapGestureRecognizer();
                            // Every row gets its own recognizer, but all of them call
                            // Minus_buttonClicked, which tells the rows apart by the sender's
                            // StyleId.
                            tapGestureRecognizernotApprovedList.Tapped += Minus_buttonClicked;
                            img_minus.GestureRecognizers.Add(tapGestureRecognizernotApprovedList);

                            DetailsAnsBox.Children.Add(entry_text, 0, 0);
                            DetailsAnsBox.Children.Add(img_minus, 1, 0);
                            // The Entry handlers are attached to each new Entry, because the rows
                            // are recreated on every toggle.
                            entry_text.Completed += entry_text_Completed;
                            entry_text.TextChanged += entry_text_Changed;
                            MainQuetionsAnswerDetails.Children.Add(DetailsAnsBox);
                            MainQuetionsAnswer.Children.Add(MainQuetionsAnswerDetails);
                            MainQuetionsAnswer.Children.Add(line);
                            StckDynamicNotOnApprovedList1.Children.Add(MainQuetionsAnswer);
                        }
                        // When isEditMode and isfirstimeinEdit are both true, no blank row is
                        // appended and the flag is cleared. Every later tick with items present
                        // then appends a blank row.
                        if (isEditMode == true && isfirstimeinEdit == true)
                        {
                            isfirstimeinEdit = false;
                        }
                        else
                        {

                            StackLayout MainQuetionsAnswer = new StackLayout()
                            {
                                BackgroundColor = Color.FromHex("F9F9F9"),
                                Orientation = StackOrientation.Horizontal,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.FillAndExpand,
                            };

                            BoxView line = new BoxView()
                            {
                                HeightRequest = 1,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                BackgroundColor = Color.FromHex("52437b")
                            };

                            StackLayout MainQuetionsAnswerDetails = new StackLayout()
                            {
                                Orientation = StackOrientation.Vertical,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.FillAndExpand,
                            };

                            // Two new Guids make up the blank row's id and key. Guid.ToString()
                            // uses hyphens and never underscores, so splitting the StyleId on '_'
                            // gives exactly two parts.
                            var id1 = Guid.NewGuid();
                            Guid key = Guid.NewGuid();
                            Entry entry_text = new Entry()
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                StyleId = Convert.ToString(id1) + "_" + key.ToString()
                            };

                            // The blank row is editable, unlike the rebuilt rows above, so the
                            // user can type a new name into it.
                            entry_text.IsReadOnly = false;
                            Grid DetailsAnsBox = new Grid();
                            DetailsAnsBox.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                            DetailsAnsBox.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(300, GridUnitType.Star) });
                            DetailsAnsBox.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Absolute) });

                            Image img_minus = new Image()
                            {
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                HorizontalOptions = LayoutOptions.EndAndExpand,
                                WidthRequest = 35,
                                HeightRequest = 35,
                                StyleId = Convert.ToString(id1) + "_" + key.ToString()
                            };
                            img_minus.Source = "ic_minus.png";
                            var tapGestureRecognizernotApprovedList = new TapGestureRecognizer();
                            tapGestureRecognizernotApprovedList.Tapped += Minus_buttonClicked;
                            img_minus.GestureRecognizers.Add(tapGestureRecognizernotApprovedList);

                            DetailsAnsBox.Children.Add(entry_text, 0, 0);
                            DetailsAnsBox.Children.Add(img_minus, 1, 0);
                            entry_text.Completed += entry_text_Completed;
                            entry_text.TextChanged += entry_text_Changed;
                            MainQuetionsAnswerDetails.Children.Add(DetailsAnsBox);
                            MainQuetionsAnswer.Children.Add(MainQuetionsAnswerDetails);
                            MainQuetionsAnswer.Children.Add(line);
                            StckDynamicNotOnApprovedList1.Children.Add(MainQuetionsAnswer);

                            // The blank row is registered with an empty Name and the same id and
                            // key as its StyleId, so the minus button can find it. Example: two
                            // saved names produce three rows and leave three items in the list.
                            NotOnApprovedList Notonapproved = new NotOnApprovedList()
                            {
                                id = id1.ToString(),
                                Name = "",
                                key = key.ToString()
                            };
                            AppData.NotOnApprovedLists.Add(Notonapproved);
                        }
                        
                    }
                    else
                    {
                        // With no saved items, the list gets a single blank editable row and a
                        // matching empty item. The isEditMode check is not applied here.
                        StackLayout MainQuetionsAnswer = new StackLayout()
                        {
                            BackgroundColor = Color.FromHex("F9F9F9"),
                            Orientation = StackOrientation.Horizontal,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                        };

                        BoxView line = new BoxView()
                        {
                            HeightRequest = 1,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            BackgroundColor = Color.FromHex("52437b")
                        };

                        StackLayout MainQuetionsAnswerDetails = new StackLayout()
                        {
                            Orientation = StackOrientation.Vertical,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                        };

                        // This id is a new Guid, so the StyleId and the stored item share the same
                        // "id_key" string.
                        var id = Guid.NewGuid();
                        Guid key = Guid.NewGuid();
                        Entry entry_text = new Entry()
                        {
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            StyleId = Convert.ToString(id) + "_" + key.ToString()
                        };

                        entry_text.IsReadOnly = false;
                        Grid DetailsAnsBox = new Grid();
                        DetailsAnsBox.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                        DetailsAnsBox.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(300, GridUnitType.Star) });
                        DetailsAnsBox.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Absolute) });

                        Image img_minus = new Image()
                        {
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            HorizontalOptions = LayoutOptions.EndAndExpand,
                            WidthRequest = 35,
                            HeightRequest = 35,
                            StyleId = Convert.ToString(id) + "_" + key.ToString()
                        };
                        img_minus.Source = "ic_minus.png";
                        var tapGestureRecognizernotApprovedList = new TapGestureRecognizer();
                        tapGestureRecognizernotApprovedList.Tapped += Minus_buttonClicked;
                        img_minus.GestureRecognizers.Add(tapGestureRecognizernotApprovedList);

                        DetailsAnsBox.Children.Add(entry_text, 0, 0);
                        DetailsAnsBox.Children.Add(img_minus, 1, 0);
                        entry_text.Completed += entry_text_Completed;
                        entry_text.TextChanged += entry_text_Changed;
                        MainQuetionsAnswerDetails.Children.Add(DetailsAnsBox);
                        MainQuetionsAnswer.Children.Add(MainQuetionsAnswerDetails);
                        MainQuetionsAnswer.Children.Add(line);
                        StckDynamicNotOnApprovedList1.Children.Add(MainQuetionsAnswer);

                        NotOnApprovedList Notonapproved = new NotOnApprovedList()
                        {
                            id = id.ToString(),
                            Name = "",
                            key = key.ToString()
                        };
                        // The shared list now holds exactly one item with an empty Name.
                        AppData.NotOnApprovedLists.Add(Notonapproved);
                    }

                    // Select is used for its side effect, and ToList forces it to run. Without
                    // ToList the deferred query would never run and the flag would stay unset.
                    // Every evaluation with id equal to EvaluationId is marked, and the returned
                    // list is discarded.
                    AppData.SaveSubmitcontractorEvaluationsList.Where(S => S.id == EvaluationId).Select(S =>
                    {
                        S.isNotOnApprovedList = true;
                        return S;
                    }).ToList();
                }
                else
                {
                    // Unticking reverses the checked branch: the page line is shown again, the
                    // dynamic section is hidden and emptied, and the shared list is replaced with
                    // a new empty list.
                    this.line.IsVisible = true;
                    AppData.isNotOnApprovedListChecked = false;
                    StckDynamicNotOnApprovedList.IsVisible = false;
                    StckDynamicNotOnApprovedList1.Children.Clear();
                    AppData.NotOnApprovedLists = new List<NotOnApprovedList>();
                    // Only the first evaluation with this id is examined. A null result or an
                    // empty employees list skips the removal step.
                    var contractorEvaluations = AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault();
                    if (contractorEvaluations != null && contractorEvaluations.employees.Count > 0)
                    {
                        // The not-approved employees are copied into a separate list first, so
                        // that removing them from S.employees does not change the sequence being
                        // looped over.
                        lstEmployees = contractorEvaluations.employees.Where(o => o.isNotApproved == true).ToList();
                        if (lstEmployees.Count > 0)
                        {
                            foreach (var item in lstEmployees)
                            {
                                // List.Remove drops the first element of S.employees that Equals
                                // the item. This query again runs only because of the ToList call.
                                AppData.SaveSubmitcontractorEvaluationsList.Where(S => S.id == contractorEvaluations.id).Select(S =>
                                {
                                    S.employees.Remove(item);
                                    return S;
                                }).ToList();
                            }
                        }
                    }
                    // The evaluation flag is cleared even when no employees were removed.
                    AppData.SaveSubmitcontractorEvaluationsList.Where(S => S.id == EvaluationId).Select(S =>
                    {
                        S.isNotOnApprovedList = false;
                        return S;
                    }).ToList();
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                // validation() runs in finally, so it runs after either branch and also after an
                // exception that the empty catch swallowed.
                validation();
            }
        }
        /// <summary>
        /// Removes a single row's item using the "id_key" StyleId set on the tapped minus image.
        /// </summary>
        void Minus_buttonClicked(object sender, EventArgs e)
        {
            try
            {
                string id;
                string uniqueid;
                // If the sender is not an Image, as returns null and reading StyleId throws. The
                // catch swallows that exception, and validation still runs.
                string styleId = (sender as Image).StyleId;
                if (styleId != null)
                {
                    // Example: "a_b" splits into ["a", "b"]; part 0 is the item id and part 1 its
                    // key. A StyleId with no '_' produces one part, so index 1 throws and the
                    // exception is caught.
                    string[] getKeyfromstyleid = styleId.Split('_');
                    uniqueid = getKeyfromstyleid[1];
                    id = getKeyfromstyleid[0];

                    var contractorEvaluations = AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault();
                    // SingleOrDefault throws if two items share both id and key, and that
                    // exception is also swallowed. Rows created with new Guids cannot collide this
                    // way.
                    NotOnApprovedList itemToRemove = AppData.NotOnApprovedLists.SingleOrDefault(r => r.id == id && r.key == uniqueid);
                    // When either lookup fails, nothing is removed, but NotApprovedListData still
                    // runs.
                    if (itemToRemove != null && contractorEvaluations != null)
                    {
                        // Of this object, only fullname is read below, where it is used to match
                        // employees by name.
                        EmployeeModel emp = new EmployeeModel()
                        {
                            fullname = itemToRemove.Name,
                            id = null,
                            FirstName = null,
                            LastName = null,
                            categories = null,
                            isNotApproved = true,
                            facilityid = contractorEvaluations.contractor.PSIfacilityid,
                            companyid = contractorEvaluations.contractor.PSIcompanyid
                        };
                        // The item is removed from the shared list before the evaluation's
                        // employee records are cleaned up.
                        AppData.NotOnApprovedLists.Remove(itemToRemove);

                        AppData.SaveSubmitcontractorEvaluationsList.Where(S => S.id == EvaluationId).Select(S =>
                        {
                            // Removes every not-approved employee whose fullname equals the row's
                            // Name, not just one. If two rows hold the same name, both records go.
                            S.employees.RemoveAll(o => o.isNotApproved && o.fullname == emp.fullname);
                            return S;
                        }).ToList();

                        AppData.SaveSubmitcontractorEvaluationsList.Where(S => S.id == EvaluationId).Select(S =>
                        {
                            // This list is matched on fullname alone, with no isNotApproved check,
                            // and again only because ToList runs the query.
                            S.NotOnApprovedEmployeesList.RemoveAll(o => o.fullname == itemToRemove.Name);
                            return S;
                        }).ToList();
                    }
                    // Called whenever the StyleId is not null, whether or not an item was found
                    // and removed.
                    NotApprovedListData();
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                // As in the checkbox handler, validation() runs last, even if the removal threw.
                validation();
            }
        }
    }
}
