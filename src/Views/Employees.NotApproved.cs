/*
 * Shows the people who are not on the approved list as rows, and keeps the shared evaluation data
 * in step when a row's text changes. NotApprovedListData copies AppData.NotOnApprovedLists into
 * lstQuetionsWithOption. When AppData.isNotOnApprovedListChecked is set, it turns each entry into
 * a read-only Entry beside a minus image inside StckDynamicNotOnApprovedList1, and tags both with
 * a StyleId of the form "id_key". entry_text_Changed splits that tag to find the matching list
 * entry and the evaluation whose id equals EvaluationId. It then renames or adds the employee in
 * that evaluation's employees and NotOnApprovedEmployeesList. Both methods call validation in
 * finally, so it runs even after an exception, which the empty catch swallows.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Generic;
using Rg.Plugins.Popup.Extensions;

using RestSharp;
using Newtonsoft.Json;
using ZalmeDex.Models;
using static ZalmeDex.Models.ContractorsEvaluationdataModel.ContractorEvaluationsModel;
using static ZalmeDex.Models.ContractorsEvaluationdataModel;
using ZalmeDex.Services;

namespace ZalmeDex.Views
{
	public partial class Employees : ContentPage
	{
        public void NotApprovedListData()
        {
            try
            {
                // Both branches below build the same rows from the same data.
                if (isEditMode)
                {
                    // When the flag is off, nothing is shown or cleared, so rows left by an
                    // earlier call stay in the container.
                    if (AppData.isNotOnApprovedListChecked)
                    {
                        StckDynamicNotOnApprovedList.IsVisible = true;
                        // Clearing first makes each call a full rebuild, so calling it again does
                        // not stack a second copy of every row.
                        StckDynamicNotOnApprovedList1.Children.Clear();
                        if (AppData.NotOnApprovedLists.Count > 0)
                        {
                            // The copies carry only id, Name and key. lstQuetionsWithOption
                            // therefore holds new objects, separate from the ones in
                            // AppData.NotOnApprovedLists.
                            List<NotOnApprovedList> _list1 = new List<NotOnApprovedList>();
                            foreach (NotOnApprovedList item in AppData.NotOnApprovedLists)
                            {
                                var newitem = new NotOnApprovedList
                                {
                                    id = (item.id),
                                    Name = item.Name,
                                    key = (item.key)
                                };
                                _list1.Add(newitem);
                            }
                            // The collection is replaced on each call, not updated in place.
                            lstQuetionsWithOption = new ObservableCollection<NotOnApprovedList>(_list1);
                            foreach (NotOnApprovedList obj in lstQuetionsWithOption)
                            {
                                // Each row is an outer vertical stack that holds the grid row and
                                // then a one-unit separator line.
                                StackLayout box = new StackLayout { BackgroundColor = Color.FromHex("F9F9F9"), Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
                                BoxView v = new BoxView()
                                {
                                    HeightRequest = 1,
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    BackgroundColor = Color.FromHex("52437b")
                                };
                                StackLayout flexlayout = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
                                // The StyleId links the row back to its data. For id "7" and key
                                // "k2" it is "7_k2", which entry_text_Changed splits on '_'. Only
                                // parts 0 and 1 are read, so the id must not itself contain '_'
                                // for the lookup to match.
                                Entry entry_text = new Entry
                                {
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    VerticalOptions = LayoutOptions.CenterAndExpand,
                                    StyleId = Convert.ToString(obj.id) + "_" + obj.key,
                                    Text = obj.Name,
                                    IsReadOnly = true
                                };

                                // There is one star row. The first column takes the remaining
                                // width, and the second is fixed at 40 units to hold the 35-unit
                                // delete image.
                                Grid g3 = new Grid();
                                g3.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                                g3.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(300, GridUnitType.Star) });
                                g3.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Absolute) });

                                // Carries the same "id_key" StyleId as the entry beside it.
                                Image img_delete = new Image
                                {
                                    VerticalOptions = LayoutOptions.CenterAndExpand,
                                    HorizontalOptions = LayoutOptions.EndAndExpand,
                                    WidthRequest = 35, HeightRequest = 35,
                                    StyleId = Convert.ToString(obj.id) + "_" + obj.key,
                                    Source = "ic_minus.png",

                                };
                                // A tap on the minus image raises Minus_buttonClicked, with this
                                // image as the sender.
                                var Minus_gesture = new TapGestureRecognizer();
                                Minus_gesture.Tapped += Minus_buttonClicked;
                                img_delete.GestureRecognizers.Add(Minus_gesture);


                                g3.Children.Add(entry_text, 0, 0);
                                g3.Children.Add(img_delete, 1, 0);
                                // The handlers are attached after Text is set in the initializer,
                                // so building the row does not itself raise entry_text_Changed.
                                entry_text.Completed += entry_text_Completed;
                                entry_text.TextChanged += entry_text_Changed;
                                flexlayout.Children.Add(g3);

                                box.Children.Add(flexlayout);
                                box.Children.Add(v);

                                StckDynamicNotOnApprovedList1.Children.Add(box);
                            }
                        }
                    }
                }
                else
                {
                    // Same row construction as the edit branch above.
                    if (AppData.isNotOnApprovedListChecked)
                    {
                        StckDynamicNotOnApprovedList.IsVisible = true;
                        StckDynamicNotOnApprovedList1.Children.Clear();
                        if (AppData.NotOnApprovedLists.Count > 0)
                        {
                            List<NotOnApprovedList> _list1 = new List<NotOnApprovedList>();
                            foreach (NotOnApprovedList item in AppData.NotOnApprovedLists)
                            {
                                var newitem = new NotOnApprovedList
                                {
                                    id = (item.id),
                                    Name = item.Name,
                                    key = (item.key)
                                };
                                _list1.Add(newitem);
                            }
                            // As in the edit branch, the collection is replaced with fresh copies.
                            lstQuetionsWithOption = new ObservableCollection<NotOnApprovedList>(_list1);
                            foreach (NotOnApprovedList obj in lstQuetionsWithOption)
                            {
                                StackLayout box = new StackLayout { BackgroundColor = Color.FromHex("F9F9F9"), Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
                                BoxView v = new BoxView()
                                {
                                    HeightRequest = 1,
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    BackgroundColor = Color.FromHex("52437b")
                                };
                                StackLayout flexlayout = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
                                // Same "id_key" StyleId scheme, which entry_text_Changed depends
                                // on.
                                Entry entry_text = new Entry
                                {
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    VerticalOptions = LayoutOptions.CenterAndExpand,
                                    StyleId = Convert.ToString(obj.id) + "_" + obj.key,
                                    Text = obj.Name,
                                    IsReadOnly = true
                                };
                                Grid g3 = new Grid();
                                g3.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                                g3.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(300, GridUnitType.Star) });
                                g3.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Absolute) });

                                Image img_delete = new Image
                                {
                                    VerticalOptions = LayoutOptions.CenterAndExpand,
                                    HorizontalOptions = LayoutOptions.EndAndExpand,
                                    WidthRequest = 35, HeightRequest = 35,
                                    StyleId = Convert.ToString(obj.id) + "_" + obj.key,
                                    Source = "ic_minus.png",

                                };
                                var Minus_gesture = new TapGestureRecognizer();
                                Minus_gesture.Tapped += Minus_buttonClicked;
                                img_delete.GestureRecognizers.Add(Minus_gesture);


                                g3.Children.Add(entry_text, 0, 0);
                                g3.Children.Add(img_delete, 1, 0);
                                entry_text.Completed += entry_text_Completed;
                                entry_text.TextChanged += entry_text_Changed;
                                flexlayout.Children.Add(g3);

                                box.Children.Add(flexlayout);
                                box.Children.Add(v);

                                StckDynamicNotOnApprovedList1.Children.Add(box);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs whether or not row building threw, so the page's validation state always
                // reflects the current data.
                validation();
            }
        }
        /// <summary>
        /// Copies an edited name into AppData. Worked example: typing "Ann" for id "7" with no such
        /// employee in the evaluation adds employee 7 "Ann" with isNotApproved true to employees
        /// and to NotOnApprovedEmployeesList. Typing on to "Anna" then finds both records by id and
        /// renames them to "Anna".
        /// </summary>
        private void entry_text_Changed(object sender, TextChangedEventArgs e)
        {
            try
            {
                string _uniqueid, _EmpID;
                var empmodelData = new List<ContractorsEvaluationdataModel.Employees>();
                // For "7_k2" this gives ["7", "k2"]: index 0 is the employee id and index 1 the
                // key. A StyleId without '_' throws at index 1, and control falls through to
                // finally.
                string[] _EmpIDIDs = (sender as Entry).StyleId.Split('_');
                _uniqueid = _EmpIDIDs[1];
                _EmpID = _EmpIDIDs[0];
                // The Select lambda has a side effect. The trailing ToList forces it to run, so
                // every entry whose key and id both match receives the new name.
                _ = AppData.NotOnApprovedLists.Where(S => S.key == _uniqueid && S.id == _EmpID).ToList().Select(S => { S.Name = e.NewTextValue; return S; }).ToList();

                // If no saved evaluation has this id, only the shared not-approved list is
                // updated.
                ContractorsEvaluationdataModel.ContractorEvaluationsModel mmm = AppData.SaveSubmitcontractorEvaluationsList.Where(x => x.id == EvaluationId).FirstOrDefault();
                if (mmm != null)
                {
                    // This record is appended when the evaluation has no employee with this id.
                    // The isNotApproved true flag is what the rename filters below match on, and
                    // company and facility come from the evaluation's contractor.
                    ContractorsEvaluationdataModel.Employees temp = new ContractorsEvaluationdataModel.Employees() { fullname = e.NewTextValue, id = Convert.ToString(_EmpID) , FirstName =null, LastName = null, categories = null, isNotApproved=true, facilityid=mmm.contractor.PSIfacilityid, companyid = mmm.contractor.PSIcompanyid  };

                    empmodelData.Add(temp);

                    // A record is renamed only while its fullname still equals the stored one and
                    // it is flagged isNotApproved. An approved employee that shares the id is left
                    // unchanged.
                    if (mmm.employees.Count > 0)
                    {
                        List<ContractorsEvaluationdataModel.Employees> empAll = new List<ContractorsEvaluationdataModel.Employees>();
                        // Fetches the same evaluation again through the shared list by mmm.id.
                        empAll = AppData.SaveSubmitcontractorEvaluationsList.Where(S => S.id == mmm.id).FirstOrDefault().employees;
                        ContractorsEvaluationdataModel.Employees empmodel2 = empAll.Where(x => x.id == Convert.ToString(_EmpID)).FirstOrDefault();
                        if (empmodel2 != null)
                        {
                            _ = AppData.SaveSubmitcontractorEvaluationsList.Where(S => S.id == mmm.id)
                                    .FirstOrDefault().employees.Where(x => x.id == empmodel2.id && x.fullname == empmodel2.fullname && x.isNotApproved == true)
                                    .Select(S => { S.fullname = e.NewTextValue; S.isNotApproved = true; return S; }).ToList();
                        }
                    }

                    // Repeats the id lookup on mmm.employees. If the block above already renamed
                    // the record, this pass sets the same values again.
                    ContractorsEvaluationdataModel.Employees empmodel = mmm.employees.Where(x => x.id == Convert.ToString(_EmpID)).FirstOrDefault();
                    if (empmodel != null)
                    {
                        _ = AppData.SaveSubmitcontractorEvaluationsList.Where(S => S.id == mmm.id)
                                    .FirstOrDefault().employees.Where(x => x.id == empmodel.id && x.fullname == empmodel.fullname && x.isNotApproved == true)
                                    .Select(S => { S.fullname = e.NewTextValue; S.isNotApproved = true; return S; }).ToList();
                    }
                    else
                    {
                        // Appends temp to each evaluation with this id. ToList forces the side
                        // effect.
                        _ = AppData.SaveSubmitcontractorEvaluationsList.Where(S => S.id == mmm.id).Select(S => { S.employees.Add(temp); return S; }).ToList();
                    }
                    // NotOnApprovedEmployeesList is kept in step by id: a matching record is
                    // renamed, otherwise a new {id, fullname} record is added.
                    NotOnApprovedEmp empmodel1 = mmm.NotOnApprovedEmployeesList.Where(x => x.id == Convert.ToString(_EmpID)).FirstOrDefault();
                    if (empmodel1 != null)
                    {
                        _ = AppData.SaveSubmitcontractorEvaluationsList.Where(S => S.id == EvaluationId)
                            .FirstOrDefault().NotOnApprovedEmployeesList.Where(x => x.id == empmodel1.id && x.fullname == empmodel1.fullname)
                            .Select(S => { S.fullname = e.NewTextValue; return S; }).ToList();
                    }
                    else
                    {
                        _ = AppData.SaveSubmitcontractorEvaluationsList.Where(S => S.id == EvaluationId).Select(S => { S.NotOnApprovedEmployeesList.Add(new NotOnApprovedEmp {id = Convert.ToString(_EmpID), fullname = e.NewTextValue }); return S; }).ToList();
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Validation runs after every keystroke's update, including one that threw.
                validation();
            }
        }
    }
}
