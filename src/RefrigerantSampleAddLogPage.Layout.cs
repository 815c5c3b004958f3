using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using Xamarin.Forms;
using System.IO;
using Couchbase.Lite;
using Couchbase.Lite.Query;


using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using System.Data;

using Xamarin.Essentials;
using FFImageLoading.Forms;

using XLabs.Forms.Extensions;
using XLabs.Ioc;
using FFImageLoading;
using Newtonsoft.Json;
using DLToolkit.Forms.Controls;
using Rg.Plugins.Popup.Services;
using Sharpnado.MaterialFrame;
using Xamarin.Forms.Xaml;
using Plugin.Media.Abstractions;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RefrigerantSampleAddLogPage : ContentPage
    {
#if false // left out: another app's version of the page; the four other parts hold the built members (ctor, handlers, save); only InitializeComponent below is built
        private List<PickerOptions> refrigerantEquipmentList, refrigerantTagNoList;
        private List<userRefrigerantProcess> refrigerantProcessList;

        private string selectedOptionId, userChosenOption, userChosenOptionId;
        
        private int imgID = 0;

        AttachmentFile? _attachmentFile;

        MediaFile mediaFile;
        FlowListView imageList = null;
        List<ImageLoggingPSI> pickedImages;

        List<AttachmentFile> listAttachments;

        bool isEdit = false;
        string lrxID = "";
        RefrigerantSample sample;

        double uploadSize = 0;

        public RefrigerantSampleAddLogPage()
        {
            InitializeComponent();

            txtDate.Date = DateTime.Now;

            refrigerantProcessList = dbMgr.GetProcessNamesByUsers(Preferences.Get("UserAccout", null)).ToList();
            ProcessPicker.ItemsSource = refrigerantProcessList;

            refrigerantEquipmentList = new List<PickerOptions>();
            refrigerantTagNoList = new List<PickerOptions>();

            
            this.BindingContext = new LogEntryModel(null, this, imageList, dbMgr);

            App.Conn.CheckOnLine();

            App.Conn.OnStatusChanged += Conn_OnStatusChanged;
        }

        protected override bool OnBackButtonPressed()
        {
            if (PopupNavigation.Instance.PopupStack.Count != 0)
            {
                _ = PopupNavigation.Instance.PopAllAsync();
                return true;
            }
            return base.OnBackButtonPressed();
        }

        public RefrigerantSampleAddLogPage(string rxID)
        {
            InitializeComponent();

            txtDate.Date = DateTime.Now;

            refrigerantProcessList = dbMgr.GetProcessNamesByUsers(Preferences.Get("UserAccout", null)).ToList();
            ProcessPicker.ItemsSource = refrigerantProcessList;

            refrigerantEquipmentList = new List<PickerOptions>();
            refrigerantTagNoList = new List<PickerOptions>();


            this.BindingContext = new LogEntryModel(null, this, imageList, dbMgr);

            isEdit = true;
            lrxID = rxID;
            this.Title = "Update Refrigerant Log";
            var sample = GetRxSampleByID(rxID);
            BuildSample(sample);

            App.Conn.CheckOnLine();

            App.Conn.OnStatusChanged += Conn_OnStatusChanged;
        }

        private void Conn_OnStatusChanged(object sender, ConnEventArgs e)
        {
        }

        private void ProcessPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            int selectedIndex = ProcessPicker.SelectedIndex;

            if (selectedIndex > -1)
            {
                // getting null in processIDselected and so having to give these values! work around but first search probably returns empty reasonably enough
                string processIDselected = (refrigerantProcessList[selectedIndex]._id == null) ? "9a407e1bf4e2b1073e084c702f0076d1" : refrigerantProcessList[selectedIndex]._id;
                string userIdselected = (refrigerantProcessList[selectedIndex].UserID == null) ? "4d2b7ce79f477b2bed52f9ab788bfa64" : refrigerantProcessList[selectedIndex].UserID;
                ControlData selectedControlData = dbMgr.GetProcessByUser(userIdselected, processIDselected);

                refrigerantEquipmentList = selectedControlData.EquipmentList;
                refrigerantTagNoList = selectedControlData.TagNoList;

                EquipmentPicker.ItemsSource = refrigerantEquipmentList;

                UpdatePickerControls();
            }
        }

        private void EquipmentPicker_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            ControlData selectedControlData = GetSelectedControlData();

            if (EquipmentPicker.SelectedIndex > -1)
            {
                userChosenOption = refrigerantEquipmentList[EquipmentPicker.SelectedIndex].Name;
                userChosenOptionId = refrigerantEquipmentList[EquipmentPicker.SelectedIndex]._id;

                selectedOptionId = refrigerantEquipmentList[EquipmentPicker.SelectedIndex]._id;
                TagNumPicker.ItemsSource = selectedControlData.TagNoList.FindAll(
                        x => x.ParentID == selectedOptionId);
            }
        }

        private void TagNumPicker_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            ControlData selectedControlData = GetSelectedControlData();

            if (sender != null && ((Picker)sender).SelectedIndex > -1)
            {
                userChosenOption = refrigerantTagNoList[((Picker)sender).SelectedIndex].Name;
                userChosenOptionId = refrigerantTagNoList[((Picker)sender).SelectedIndex]._id;

                txtColor.Text = userChosenOptionId;
            }
        }


        private void UpdatePickerControls()
        {
            ControlData selectedControlData = GetSelectedControlData();
            EquipmentPicker.ItemsSource = selectedControlData.EquipmentList;

        }

        private ControlData GetSelectedControlData()
        {
            int selectedIndex = ProcessPicker.SelectedIndex;
            string processIDselected = (refrigerantProcessList[selectedIndex]._id == null) ? "9a407e1bf4e2b1073e084c702f0076d1" : refrigerantProcessList[selectedIndex]._id;
            string userIDselected = (refrigerantProcessList[selectedIndex].UserID == null) ? "4d2b7ce79f477b2bed52f9ab788bfa64" : refrigerantProcessList[selectedIndex].UserID;

            return dbMgr.GetProcessByUser(userIDselected, processIDselected);
        }

        private async void btnSave_Clicked(object sender, EventArgs e)
        {
            if (imageList.FlowItemsSource != null)
            {
                btnSave.Text = "Saving...";
                btnSave.IsEnabled = false;
                btnClose.IsEnabled = false;

                if (isEdit)
                {
                    EditRxSample();
                }
                else
                {
                    string outBack = SaveRxSample();
                    if (outBack != "")
                    {
                        if (outBack == "ERROR")
                        {
                            await DisplayAlert("Info", "Upload exceeds the max limit of 10 MB, Please reduce the attachment size", "OK");
                            return;
                        }
                    }
                }
                await Navigation.PopAsync();
            }
            else
            {
                if (await DisplayAlert("Info", "You do not have any photos, do you want to continue?", "Yes", "No"))
                {
                    if (isEdit)
                    {
                        EditRxSample();
                    }
                    else
                    {
                        string outBack = SaveRxSample();
                        if (outBack != "")
                        {
                            if (outBack == "ERROR")
                            {
                                await DisplayAlert("Info", "Upload exceeds the max limit of 10 MB, Please reduce the attachment size", "OK");
                                return;
                            }
                        }
                    }
                }
                await Navigation.PopAsync();
            }

        }

        private string SaveRxSample()
        {
            try
            {
                dbMgr.initDB();

                RefrigerantSample sample = new RefrigerantSample(null);

                if (ProcessPicker.SelectedIndex == -1 || EquipmentPicker.SelectedIndex == -1 || TagNumPicker.SelectedIndex == -1
                    || (txtColor.Text == null || txtColor.Text == "") || (txtContaminationType.Text == null || txtContaminationType.Text == "")
                    || (txtPercentImpurity.Text == null || txtPercentImpurity.Text == "")
                    || (lblStatus.Text == "Select Oil Sample Size" || lblStatus.Text == "Selection Ok")
                    )
                {
                    if (ProcessPicker.SelectedIndex == -1)
                    {
                        DisplayAlert("Require", "Please select process name", "OK");
                    }
                    else if (EquipmentPicker.SelectedIndex == -1)
                    {
                        DisplayAlert("Require", "Please select equipment name", "OK");
                    }
                    else if (TagNumPicker.SelectedIndex == -1)
                    {
                        DisplayAlert("Require", "Please select tag number", "OK");
                    }
                    else if (txtColor.Text == null || txtColor.Text == "")
                    {
                        DisplayAlert("Require", "Please select color", "OK");
                    }
                    else if (txtContaminationType.Text == null || txtContaminationType.Text == "")
                    {
                        DisplayAlert("Require", "Please type Contamination type", "OK");
                    }
                    else if (txtPercentImpurity.Text == null || txtPercentImpurity.Text == "")
                    {
                        DisplayAlert("Require", "Please type percent impurity", "OK");
                    }
                    else if (lblStatus.Text == "Select Oil Sample Size" || lblStatus.Text == "Selection Ok")
                    {
                        DisplayAlert("Require", "Please select sample size", "OK");
                    }
                    return "";
                }
                else
                {
                    sample._id = Guid.NewGuid().ToString();
                    sample.UserAccout = Preferences.Get("UserAccout", null);
                    sample.ProcessID = refrigerantProcessList[ProcessPicker.SelectedIndex]._id;
                    sample.EquipmentID = refrigerantEquipmentList[EquipmentPicker.SelectedIndex]._id;
                    sample.TagNoID = refrigerantTagNoList[TagNumPicker.SelectedIndex]._id;
                    sample.SampleData = new SampleInfo()
                    {
                        txtColor = txtColor.Text,
                        txtContaminationType = txtContaminationType.Text,
                        txtPercentImpurity = txtPercentImpurity.Text,
                        txtSampleSize = Convert.ToInt16(txtSampleSize.Text),
                        txtDate = txtDate.Date.ToString("dd MMM yyyy")
                    };

                    DataTable pictureTable = dbMgr.GetPictureTable();
                    pictureTable.Rows.Clear();

                    foreach (var item in pickedImages.ToList())
                    {
                        if (item.isAddAttachment)
                        {
                            var ms = new MemoryStream();
                            item.ImageData.ImageStream.CopyTo(ms);
                            byte[] bytes = ms.ToArray();
                            pictureTable.Rows.Add(item.ImageID, item.ImageData.Name, item.ImageData.Extension, item.ImageName);


                            uploadSize += bytes.LongLength;
                        }
                    }

                    sample.Pictures = PictureTableToList(pictureTable);

                    dbMgr.AddRxSample(sample);

                    if (App.Conn.isOnline == true)
                    {
                        if (uploadSize > (10 * 1024 * 1024))
                        {
                            return "ERROR";
                        }
                        RESTServiceSample service = new RESTServiceSample();
                        service.UploadSample(sample, App.ServiceURL, dbMgr);
                    }

                    return "Success";
                }
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "OK");
                return "";
            }
        }

        private string EditRxSample()
        {
            try
            {
                dbMgr.initDB();

                RefrigerantSample sample = new RefrigerantSample(null);

                if (ProcessPicker.SelectedIndex == -1 || EquipmentPicker.SelectedIndex == -1 || TagNumPicker.SelectedIndex == -1
                    || (txtColor.Text == null || txtColor.Text == "") || (txtContaminationType.Text == null || txtContaminationType.Text == "")
                    || (txtPercentImpurity.Text == null || txtPercentImpurity.Text == "")
                    || (lblStatus.Text == "Select Oil Sample Size" || lblStatus.Text == "Selection Ok")
                    )
                {
                    if (ProcessPicker.SelectedIndex == -1)
                    {
                        DisplayAlert("Require", "Please select process name", "OK");
                    }
                    else if (EquipmentPicker.SelectedIndex == -1)
                    {
                        DisplayAlert("Require", "Please select equipment name", "OK");
                    }
                    else if (TagNumPicker.SelectedIndex == -1)
                    {
                        DisplayAlert("Require", "Please select tag number", "OK");
                    }
                    else if (txtColor.Text == null || txtColor.Text == "")
                    {
                        DisplayAlert("Require", "Please select color", "OK");
                    }
                    else if (txtContaminationType.Text == null || txtContaminationType.Text == "")
                    {
                        DisplayAlert("Require", "Please type Contamination type", "OK");
                    }
                    else if (txtPercentImpurity.Text == null || txtPercentImpurity.Text == "")
                    {
                        DisplayAlert("Require", "Please type percent impurity", "OK");
                    }
                    else if (lblStatus.Text == "Select Oil Sample Size" || lblStatus.Text == "Selection Ok")
                    {
                        DisplayAlert("Require", "Please select sample size", "OK");
                    }
                    return "";
                }
                else
                {
                    sample._id = lrxID;
                    sample.UserAccout = Preferences.Get("UserAccout", null);
                    sample.ProcessID = refrigerantProcessList[ProcessPicker.SelectedIndex]._id;
                    sample.EquipmentID = refrigerantEquipmentList[EquipmentPicker.SelectedIndex]._id;
                    sample.TagNoID = refrigerantTagNoList[TagNumPicker.SelectedIndex]._id;
                    sample.SampleData = new SampleInfo()
                    {
                        txtColor = txtColor.Text,
                        txtContaminationType = txtContaminationType.Text,
                        txtPercentImpurity = txtPercentImpurity.Text,
                        txtSampleSize = Convert.ToInt16(txtSampleSize.Text),
                        txtDate = txtDate.Date.ToString("dd MMM yyyy")
                    };

                    DataTable pictureTable = dbMgr.GetPictureTable();
                    pictureTable.Rows.Clear();

                    foreach (var item in pickedImages.ToList())
                    {
                        if (item.isAddAttachment)
                        {
                            var ms = new MemoryStream();
                            item.ImageData.ImageStream.CopyTo(ms);
                            byte[] bytes = ms.ToArray();
                            pictureTable.Rows.Add(item.ImageID, item.ImageData.Name, item.ImageData.Extension, item.ImageName);


                            uploadSize += bytes.LongLength;
                        }
                    }


                    dbMgr.EditRxSample(sample);

                    sample.Pictures = PictureTableToList(pictureTable);

                    if (App.Conn.isOnline == true)
                    {
                        if (uploadSize > (10 * 1024 * 1024))
                        {
                            return "ERROR";
                        }
                        RESTServiceSample service = new RESTServiceSample();
                        service.EditSample(sample, App.ServiceURL, dbMgr);
                    }
                    return "Success";
                }
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "OK");
                return "";
            }
        }

        private async void btnClose_Clicked(object sender, EventArgs e)
        {
            if (await DisplayAlert("Caution", "Entered information may lost if you leave this page.", "Continue", "Cancel"))
                await Navigation.PopAsync();
        }

        private async void ContinueButtonClicked(object sender, EventArgs e)
        {
                if (isEdit)
                {
                    EditRxSample();
                }
                else
                {
                    string outBack = SaveRxSample();
                    if (outBack != "")
                    {
                        if (outBack == "ERROR")
                        {
                            await DisplayAlert("Info", "Upload exceeds the max limit of 10 MB, Please reduce the attachment size", "OK");
                            return;
                        }
                    }
                }
                string rxID = (sample == null) ? lrxID : sample._id;
                await Navigation.PushAsync(new RefrigerantSampleReportPage(rxID));
        }

        private void CameraButtonClicked(object sender, EventArgs e)
        {
            TakePicture();
        }


        private void pickPictureButtonClicked(object sender, EventArgs e)
        {
            PickPicture();
        }

        private void AddAttachmentButtonClicked(object sender, EventArgs e)
        {
            AddAttachment();
        }

        void attFileList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e == null) return; // has been set to null, do not 'process' tapped event
            DisplayAlert("You tapped:", ((AttachmentFile)e.Item).Name, "OK");
        }

        //*********Picker Area
        private void txtSampleSize_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (txtColor.Text == null || txtColor.Text == "")
                    return;
                int size = Convert.ToInt16(txtSampleSize.Text);

                double referenceValue = 0;
                switch (txtColor.Text.ToLower())
                {
                    case "black":
                        referenceValue = 5.573;
                        break;
                    case "red":
                        referenceValue = 4.081 + Math.Log10(size);
                        break;
                    case "blue":
                        referenceValue = 4.26 + Math.Log10(size);
                        break;
                    case "green":
                        referenceValue = 3.308 + Math.Log10(size);
                        break;
                    case "brown":
                        referenceValue = 3.435 + Math.Log10(size);
                        break;
                    case "gray":
                        referenceValue = 0.856 + 1.724 * (Math.Log10(size));
                        break;
                    default:
                        referenceValue = 0;
                        break;
                }
                string refValue = referenceValue.ToString();

                if (refValue == null)
                {
                    lblStatus.Text = "No Probe";
                }
                else
                {
                    int code = Convert.ToInt16(refValue);

                    switch (code.ToString().Length)
                    {
                        case 1:
                        case 2:
                            if (size >= code)
                            {
                                lblStatus.Text = "Selection Ok";
                            }
                            else
                            {
                                lblStatus.Text = "No Okay";
                            }
                            break;
                        case 3:
                            if (size >= code)
                            {
                                lblStatus.Text = "Selection Ok";
                            }
                            else
                            {
                                lblStatus.Text = "No Okay";
                            }
                            break;
                        case 4:
                            if (size >= code)
                            {
                                lblStatus.Text = "Selection Ok";
                            }
                            else
                            {
                                lblStatus.Text = "Too High";
                            }
                            break;
                        default:
                            if (size == code)
                            {
                                lblStatus.Text = "Selection Ok";
                            }
                            else
                            {
                                lblStatus.Text = "No Probe";
                            }
                            break;
                    }
                }
            }
            catch (Exception ee)
            {
                lblStatus.Text = ee.Message;
            }
        }

        private void txtSampleSize_Completed(object sender, EventArgs e)
        {
            txtColor.Focus();
        }

        private void txtColor_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void txtColor_Completed(object sender, EventArgs e)
        {
            txtContaminationType.Focus();
        }

        private void txtContaminationType_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void txtContaminationType_Completed(object sender, EventArgs e)
        {
            txtPercentImpurity.Focus();
        }

        private void txtPercentImpurity_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void txtPercentImpurity_Completed(object sender, EventArgs e)
        {
            Unfocus();
        }

        List<OpenFileItem> attachments = new List<OpenFileItem>();

        protected override void OnDisappearing()
        {
            IOActions.DeleteDirectory(IOActions.AppRootDirectory + "Attachments");
            base.OnDisappearing();

        }
#endif

        private void InitializeComponent()
        {
            BackgroundColor = Color.White;

            Label FieldLabel(string text, LayoutOptions verticalOptions) =>
                new Label { Text = text, TextColor = Color.Black, FontSize = 18, VerticalOptions = verticalOptions };

            Grid ActionCell(string icon, string caption, EventHandler clicked)
            {
                var cell = new Grid { RowSpacing = 0 };
                cell.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                cell.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
                cell.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

                var button = new ImageButton
                {
                    HeightRequest = 30,
                    WidthRequest = 30,
                    Source = icon,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    BackgroundColor = Color.White
                };
                button.Clicked += clicked;
                cell.Children.Add(button, 0, 0);

                cell.Children.Add(new Label
                {
                    Text = caption,
                    TextColor = Color.Black,
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 10,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.EndAndExpand
                }, 0, 1);

                return cell;
            }

            test = new Views.ConnectionView { IsVisible = false };

            // process selection (hidden)
            txtProcessName = new Label
            {
                Text = "Select Process Name:",
                FontFamily = (OnPlatform<string>)Application.Current.Resources["SemiBoldFont"],
                FontSize = 15,
                TextColor = Color.Black
            };

            ProcessPicker = new Picker
            {
                IsVisible = false,
                Title = "Select Option",
                FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Picker))
            };
            ProcessPicker.SelectedIndexChanged += ProcessPicker_SelectedIndexChanged;

            var processGrid = new Grid();
            processGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            processGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            processGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            processGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            processGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            processGrid.Children.Add(ProcessPicker, 0, 2, 1, 2);

            stkSelectProcess = new StackLayout
            {
                IsVisible = false,
                Children = { txtProcessName, processGrid }
            };

            frmSelectProcess = new Frame
            {
                BackgroundColor = Color.White,
                Content = stkSelectProcess
            };

            // sample fields
            txtDate = new DatePicker { Format = "MM/dd/yyyy", FontSize = 18 };

            EquipmentPicker = new Picker { Title = "Select Equipment" };
            EquipmentPicker.SelectedIndexChanged += EquipmentPicker_OnSelectedIndexChanged;

            TagNumPicker = new Picker { Title = "Select Tag No" };
            TagNumPicker.SelectedIndexChanged += TagNumPicker_OnSelectedIndexChanged;

            txtSampleSize = new Entry { Placeholder = "sample size", FontSize = 18 };
            txtSampleSize.TextChanged += txtSampleSize_TextChanged;
            txtSampleSize.Completed += txtSampleSize_Completed;

            txtColor = new Entry { Placeholder = "color", FontSize = 18 };
            txtColor.TextChanged += txtColor_TextChanged;
            txtColor.Completed += txtColor_Completed;

            txtContaminationType = new Entry { Placeholder = "contamination type", FontSize = 18 };
            txtContaminationType.TextChanged += txtContaminationType_TextChanged;
            txtContaminationType.Completed += txtContaminationType_Completed;

            txtPercentImpurity = new Entry { Placeholder = "% impurity", FontSize = 18 };
            txtPercentImpurity.TextChanged += txtPercentImpurity_TextChanged;
            txtPercentImpurity.Completed += txtPercentImpurity_Completed;

            var fieldsLayout = new StackLayout
            {
                Children =
                {
                    FieldLabel("Date:", LayoutOptions.FillAndExpand),
                    txtDate,
                    FieldLabel("Equipment", LayoutOptions.Center),
                    EquipmentPicker,
                    FieldLabel("Tag No.", LayoutOptions.Center),
                    TagNumPicker,
                    FieldLabel("Sample Size", LayoutOptions.Center),
                    txtSampleSize,
                    FieldLabel("Color", LayoutOptions.Center),
                    txtColor,
                    FieldLabel("Contamination Type", LayoutOptions.Center),
                    txtContaminationType,
                    FieldLabel("% of Impurity", LayoutOptions.Center),
                    txtPercentImpurity
                }
            };

            var separatorLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Children =
                {
                    new BoxView
                    {
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        WidthRequest = 500,
                        HeightRequest = 2,
                        Color = Color.Black
                    }
                }
            };

            // attachments
            var attachmentsLabel = new Label
            {
                Text = "Attachments",
                Style = (Style)Application.Current.Resources["loglabelHeadingStyle"],
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            listItems = new FlowListView
            {
                FlowColumnCount = 3,
                SeparatorVisibility = SeparatorVisibility.Default,
                SeparatorColor = Color.White,
                HasUnevenRows = false,
                RowHeight = 100,
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 400
            };

            attFileList = new ListView
            {
                HasUnevenRows = true,
                BackgroundColor = Color.White
            };
            attFileList.ItemTapped += attFileList_ItemTapped;

            panel = new StackLayout
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                BackgroundColor = Color.White,
                Children = { frmSelectProcess, fieldsLayout, separatorLayout, attachmentsLabel, listItems, attFileList }
            };

            var divider = new BoxView
            {
                BackgroundColor = Color.LightGray,
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };

            // picture and file actions
            var actionsGrid = new Grid
            {
                Padding = 5,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            actionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            actionsGrid.Children.Add(ActionCell("ic_camera.png", "Take Picture", CameraButtonClicked), 0, 0);
            actionsGrid.Children.Add(ActionCell("ic_gallary.png", "Pick Pictures", pickPictureButtonClicked), 1, 0);
            actionsGrid.Children.Add(ActionCell("Attachment_file.png", "Attach File", AddAttachmentButtonClicked), 2, 0);

            var actionsLayout = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                HeightRequest = 150,
                Children = { actionsGrid }
            };

            // save / close
            btnSave = new Button
            {
                CornerRadius = 10,
                Text = "Save",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.FromHex("#449D44"),
                TextColor = Color.White,
                HeightRequest = 40,
                WidthRequest = 120,
                Margin = new Thickness(5, 0, 0, 0)
            };
            btnSave.Clicked += btnSave_Clicked;

            btnClose = new Button
            {
                CornerRadius = 10,
                Text = "Close",
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.FromHex("#449D44"),
                HeightRequest = 40,
                TextColor = Color.White,
                WidthRequest = 120,
                Margin = new Thickness(0, 0, 5, 0)
            };
            btnClose.Clicked += btnClose_Clicked;

            var buttonsLayout = new StackLayout
            {
                HeightRequest = 50,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 0, 0),
                Children = { btnSave, btnClose }
            };

            var body = new StackLayout
            {
                Margin = new Thickness(5),
                Children = { new ScrollView { Content = panel }, divider, actionsLayout, buttonsLayout }
            };

            Content = new StackLayout
            {
                Children = { test, body }
            };
        }

    }
}
