/*
 * Builds a form page for recording a secondary-media log and saves the log and its attachments
 * into the local Couchbase Lite database. The constructor finds the signed-in user in
 * AppData.RegisterUser, copies their user, company and facility ids, and works out which unit
 * (process) the log belongs to. Each text field's Completed handler and each picker's selection
 * handler calls validation, which turns the Save button on only when every field is filled. On
 * Save, each image and file attachment becomes its own document, and the log document, built by
 * reflection over the model, lists them by id. OnAppearing subscribes to the connectivity and
 * image-list messages, and OnDisappearing drops those subscriptions again.
 */
using Couchbase.Lite;
using Couchbase.Lite.Query;
using FFImageLoading.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SecondaryMediaAddLogPage : ContentPage
    {
        public bool isbuttontapped = false;
        public bool isAddedimg = false;
        private string SelectedFilePath = "";
        private string SelectedPdfFilePath = "";
        private Stream selectedFileStream;
        private Stream selectedPdfFileStream;
        public bool iscamerabuttontapped = false;
        public bool isGalleryButtonclicked = false;
        public bool ispickAttachmentsbuttontapped = false;
        List<string> _images = new List<string>();
        string userid = "";
        string facility_id = "";
        string company_Id = "";
        /// <summary>
        /// Two lists filled side by side in the same order, so a ProcessPicker index picks both the
        /// unit id and the unit name shown to the user.
        /// </summary>
        List<string> unitIdList, unitIdNameList;
        /// <summary>
        /// Tag number chosen in TagNumPicker; it is copied into the log's eqpTagNo on Save.
        /// </summary>
        string selectedTagNum = "";
        /// <summary>
        /// Unit id for the log; it stays empty when the user has no units, and validation then
        /// keeps Save disabled.
        /// </summary>
        string unit_id = "";
        /// <summary>
        /// Guard flag read and set by ImageHandle_Tapped around pushing the image viewer.
        /// </summary>
        bool isbusy = false;
        bool isbusy1 = false;
        bool busy = false;
        bool isbusy2 = false;
        /// <summary>
        /// Any exception in setup is swallowed, so a failure partway leaves the page with whatever
        /// state was set before it, such as Save disabled or the process picker hidden.
        /// </summary>
        public SecondaryMediaAddLogPage()
        {
            InitializeComponent();
            try
            {
                Title = "Secondary Media";
                
                frmSelectProcess.IsVisible = false;
                stkSelectProcess.IsVisible = false;

                EquipmentPicker.ItemsSource = AppData.EquipmentList;
                ActionPicker.ItemsSource = AppData.ActionList;
                AppData.Username_list = new List<string>();
                // A MainPage instance is made only to call getUsersData before
                // AppData.RegisterUser is searched below.
                MainPage mainPage = new MainPage();
                mainPage.getUsersData();
                // Only the first registered user whose UserName equals AppData.Username is used;
                // the break below stops the search after it.
                for (int n = 0; n < AppData.RegisterUser.Count; n++)
                {
                    if (AppData.Username == AppData.RegisterUser[n].UserName)
                    {
                        AppData.SecMediaLogsList.Add(new SecondaryMediaLogsModel()
                        {
                            companyId = AppData.RegisterUser[n].CompanyId,
                            facilityId = AppData.RegisterUser[n].FacilityId,
                            userId = AppData.RegisterUser[n].Id
                        });
                       
                        userid = AppData.RegisterUser[n].Id;
                        company_Id = AppData.RegisterUser[n].CompanyId;
                        facility_id = AppData.RegisterUser[n].FacilityId;
                        unitIdList = new List<string>();
                        unitIdNameList = new List<string>();

                        // Users with the role "User" choose from their own assigned units; every
                        // other role chooses from the shared AppData.processdata list.
                        if (AppData.RegisterUser[n].RoleName == "User")
                        {
                            if (AppData.RegisterUser[n].units!=null && AppData.RegisterUser[n].units.Count > 0)
                            {
                                for (int i = 0; i < AppData.RegisterUser[n].units.Count; i++)
                                {
                                    unitIdList.Add(AppData.RegisterUser[n].units[i].id.ToString());
                                    unitIdNameList.Add(AppData.RegisterUser[n].units[i].name);
                                }

                                // With two or more units the process picker is shown and unit_id
                                // waits for a choice; with exactly one, that unit is chosen at
                                // once and the picker stays hidden.
                                if (unitIdList != null && unitIdList.Count > 1)
                                {
                                    frmSelectProcess.IsVisible = true;
                                    stkSelectProcess.IsVisible = true;
                                    ProcessPicker.IsVisible = true;
                                    ProcessPicker.ItemsSource = unitIdNameList;
                                }
                                else
                                {
                                    unit_id = AppData.RegisterUser[n].units[0].id.ToString();
                                }
                            }
                        }
                        else
                        {
                            // Same rule as the User branch, but with AppData.processdata: an empty
                            // or null list leaves unit_id empty.
                            if (AppData.processdata != null && AppData.processdata.Count > 0)
                            {
                                for (int i = 0; i < AppData.processdata.Count; i++)
                                {
                                    unitIdList.Add(AppData.processdata[i].id.ToString());
                                    unitIdNameList.Add(AppData.processdata[i].name);
                                }

                                if (unitIdList != null && unitIdList.Count > 1)
                                {
                                    frmSelectProcess.IsVisible = true;
                                    stkSelectProcess.IsVisible = true;
                                    ProcessPicker.IsVisible = true;
                                    ProcessPicker.ItemsSource = unitIdNameList;
                                }
                                else
                                {
                                    unit_id = AppData.processdata[0].id.ToString();
                                }
                                
                            }
                        }
                        break;
                    }
                }
                // Save starts disabled and is enabled only by validation once every field has a
                // value.
                btnSave.IsEnabled = false;
                btnClose.IsEnabled = true;
                GetPermission("Storage");
                GetPermission("Camera");
                // The shared attachment lists are reset here, so attachments left over from an
                // earlier page are not saved with this log.
                AppData.SecondaryMediaLogImagesAttachments = new List<string>();
                AppData.SecondaryMediaLogFilesAttachments = new List<FileAttachments>();
                listItems.FlowColumnTemplate = CreateAttachedImageTemplate();
                attFileList.ItemTemplate = CreateAttachedFileTemplate();
                listItems.IsVisible = false;
                attFileList.IsVisible = false;
            }
            catch (Exception) { }
        }
        /// <summary>
        /// The alert only warns; validation still runs, so clearing a field also disables Save.
        /// </summary>
        private void txtTypeFluid_Completed(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(txtTypeFluid.Text))
                {
                    DisplayAlert("Alert", "Type Fluid value can not be empty.", "OK");
                }
                validation();
            }
            catch (Exception) { }
        }
        private void txtFreezePoint_Completed(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(txtFreezePoint.Text))
                {
                    DisplayAlert("Alert", "Freeze Point value can not be empty.", "OK");
                }
                validation();
            }
            catch (Exception) { }
        }

        private void txtSpecificGravity_Completed(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(txtSpecificGravity.Text))
                {
                    DisplayAlert("Alert", "Specific Gravity value can not be empty.", "OK");
                }
                validation();
            }
            catch (Exception) { }
        }
        private void txtComposition_Completed(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(txtComposition.Text))
                {
                    DisplayAlert("Alert", "Composition value can not be empty.", "OK");
                }
                validation();
            }
            catch (Exception) { }
        }
        private void txtPH_Completed(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(txtPH.Text))
                {
                    DisplayAlert("Alert", "pH value can not be empty.", "OK");
                }
                validation();
            }
            catch (Exception) { }
        }

        private void txtQuantity_Completed(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(txtQuantity.Text))
                {
                    DisplayAlert("Alert", "Quantity value can not be empty.", "OK");
                }
                validation();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The selected index is used directly in unitIdList because both lists were filled in the
        /// same order; an index of -1 throws and is caught, which leaves unit_id unchanged.
        /// </summary>
        private void ProcessPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                var picker = sender as Picker;
                var index = picker.SelectedIndex;
                unit_id = unitIdList[index];
                validation();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Save is enabled only when all six text fields are non-empty, a unit is set and the
        /// equipment, action and tag pickers each have a selection (index not -1); one missing
        /// value disables it.
        /// </summary>
        void validation()
        {
            try
            {
                if (string.IsNullOrEmpty(txtQuantity.Text) || string.IsNullOrEmpty(txtPH.Text) ||
                    string.IsNullOrEmpty(txtComposition.Text) || string.IsNullOrEmpty(txtSpecificGravity.Text) ||
                    string.IsNullOrEmpty(txtFreezePoint.Text) || string.IsNullOrEmpty(txtTypeFluid.Text) || string.IsNullOrEmpty(unit_id) ||
                    EquipmentPicker.SelectedIndex == -1 || ActionPicker.SelectedIndex == -1 || TagNumPicker.SelectedIndex == -1)
                {
                    btnSave.IsEnabled = false;
                }
                else
                {
                    btnSave.IsEnabled = true;
                }
            }
            catch (Exception) { }
        }

        private void btnClose_Clicked(object sender, EventArgs e)
        {
            try
            {
                Navigation.PopAsync();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Attachments are written first as separate documents, each with a new GUID id, and the
        /// log document saved last refers to them by those ids. Any exception shows the "could not
        /// be saved" alert and keeps the page open.
        /// </summary>
        void btnSave_Clicked(object sender, EventArgs e)
        {
            try
            {
                SecondaryMediaLogsModel log = new SecondaryMediaLogsModel();
                log.id = Guid.NewGuid().ToString();
                log.typefluid = txtTypeFluid.Text;
                // Equipment and action are taken from the AppData lists by picker index, which
                // works because those lists are also the pickers' ItemsSource.
                log.eqpid = AppData.EquipmentList[EquipmentPicker.SelectedIndex];
                log.eqpTagNo = selectedTagNum;
                string action = AppData.ActionList[ActionPicker.SelectedIndex];
                log.action = action;
                log.quantity = txtQuantity.Text;
                log.ph = txtPH.Text;
                log.composition = txtComposition.Text;
                log.specificgravity = txtSpecificGravity.Text;
                log.freezepoint = txtFreezePoint.Text;
                // All three timestamps come from the same picked date under the invariant culture;
                // the T and Z are literal characters and no time zone conversion is done.
                log.date = txtDate.Date.ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ", CultureInfo.InvariantCulture);
                log.createdBy = userid;
                log.createdDate = txtDate.Date.ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ", CultureInfo.InvariantCulture);
                log.updatedBy = userid;
                log.dateUpdated = txtDate.Date.ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ", CultureInfo.InvariantCulture);
                log.dateDeleted = null;
                log.deletedBy = "";
                log.userId = userid;
                log.companyId = company_Id;
                log.facilityId = facility_id;
                log.unitId = unit_id;
                // The log's channels value is the unit id, while the attachment documents below
                // use the user id as their channels value.
                log.channels = unit_id;
               
                
                // Each image path is read whole into memory and stored as a base64 string.
                if (AppData.SecondaryMediaLogImagesAttachments.Count != 0)
                {
                    foreach (string Attachimg in AppData.SecondaryMediaLogImagesAttachments)
                    {
                        string attachmentid = Guid.NewGuid().ToString();
                        var filename = Path.GetFileName(Attachimg);
                        //to convert image to base 64 data
                        byte[] imageArray = System.IO.File.ReadAllBytes(Attachimg);
                        string fileType = "";
                        // On Android every image is tagged image/jpg; on iOS the extension without
                        // its dot is used, so "photo.png" gives "image/png"; on any other platform
                        // the type stays empty.
                        if (Device.RuntimePlatform == "Android")
                        {
                            fileType = "image/jpg";
                        }
                        else if (Device.RuntimePlatform == "iOS")
                        {
                            // An image path with no extension makes Substring(1, -1) throw, which
                            // ends the save in the catch block.
                            fileType = "image/" + Path.GetExtension(Attachimg).Substring(1, Path.GetExtension(Attachimg).Length - 1);
                        }

                        string imgtype = Convert.ToBase64String(imageArray);

                        // The image content goes under the key "file" with documentType
                        // "LogAttachment"; the using block disposes the document after it is
                        // saved.
                        using (MutableDocument mutableDocument = new MutableDocument(attachmentid))
                        {
                            mutableDocument.SetString("file", imgtype);
                            mutableDocument.SetString("documentType", "LogAttachment");
                            mutableDocument.SetString("channels", userid);
                            CouchbaseReplicator.database.Save(mutableDocument);
                        }
                        // log.files is created on first use, so a log with no attachments keeps
                        // files null, and the document builder turns that into an empty list.
                        if (log.files == null)
                            log.files = new List<FilesModel>();
                        var files = new FilesModel
                        {
                            attachmenttype = "mobile",
                            fileid = attachmentid,
                            filename = filename,
                            filetype = fileType,
                            filetitle = filename
                        };
                        log.files.Add(files);
                    }
                }

                // Non-image attachments are read whole from fullFilePath and stored
                // base64-encoded, the same way as images.
                if (AppData.SecondaryMediaLogFilesAttachments.Count != 0)
                {
                    foreach (FileAttachments file in AppData.SecondaryMediaLogFilesAttachments)
                    {
                        string attachmentid = Guid.NewGuid().ToString();
                        var filename = Path.GetFileName(file.fullFilePath);
                        byte[] fileArray = System.IO.File.ReadAllBytes(file.fullFilePath);
                        // The extension without its leading dot is compared with the MimeTypes
                        // descriptions; a file with no extension makes this Substring throw.
                        string extension = Path.GetExtension(file.fullFilePath).Substring(1, Path.GetExtension(file.fullFilePath).Length - 1);
                        // The defaults come from MimeTypes.application and MimeTypes.pdf, and they
                        // stay in use for any extension that none of the branches below match.
                        var fileExt = AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.pdf);
                        var fileBaseType = AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.application);
                        // For rtf and pdf the raw extension becomes the subtype; txt switches both
                        // parts to the text and plain descriptions; doc and docx use their docExt
                        // and docxExt descriptions.
                        if (string.Equals(extension, AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.rtf)))
                        {
                            fileExt = extension;
                        }
                        else if (string.Equals(extension, AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.txt)))
                        {
                            fileBaseType = AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.text);
                            fileExt = AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.plain);
                        }
                        else if (string.Equals(extension, AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.pdf)))
                        {
                            fileExt = extension;
                        }
                        else if (string.Equals(extension, AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.doc)))
                        {
                            fileExt = AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.docExt);
                        }
                        else if (string.Equals(extension, AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.docx)))
                        {
                            fileExt = AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.docxExt);
                        }
                        // The stored type is the base-type description joined directly to the
                        // subtype description, with no separator added here.
                        var fileType = fileBaseType +fileExt;
                        string filetype = Convert.ToBase64String(fileArray);
                        
                        using (MutableDocument mutableDocument = new MutableDocument(attachmentid))
                        {
                            // The content goes under the key "File" with a capital F, while image
                            // attachments use "file"; code that reads attachments must handle both
                            // keys.
                            mutableDocument.SetString("File", filetype);
                            mutableDocument.SetString("documentType", "LogAttachment");
                            mutableDocument.SetString("channels", userid);
                            CouchbaseReplicator.database.Save(mutableDocument);
                        }
                        if (log.files == null)
                            log.files = new List<FilesModel>();
                        var files = new FilesModel
                        {
                            attachmenttype = "mobile",
                            fileid = attachmentid,
                            filename = filename,
                            filetype = fileType,
                            filetitle = filename
                        };
                        log.files.Add(files);
                    }
                }
                    // The log document is saved only after every attachment document has been
                    // saved, and then the page closes.
                    MutableDocument mutable = CreateSecondaryMediaLogDocument(log);
                CouchbaseReplicator.database.Save(mutable);
                Navigation.PopAsync();
            }
            catch (Exception) { DisplayAlert("Alert", "The record could not be saved.", "OK"); }
        }
        /// <summary>
        /// Returns null for a null model; otherwise builds a document whose id is the model's id
        /// and whose keys are the model's public instance property names.
        /// </summary>
        public static MutableDocument CreateSecondaryMediaLogDocument(SecondaryMediaLogsModel data)
        {
            if (data == null)
            {
                return null;
            }
            Dictionary<string, object> myDictionary = new Dictionary<string, object>();
            // Every public instance property is copied by reflection, so adding a property to
            // SecondaryMediaLogsModel also adds a key to saved documents.
            PropertyInfo[] properties = data.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo propInfo in properties)
            {
                // The files list is stored as a list of JTokens, one per FilesModel; a null list
                // becomes an empty list, so the key is always present.
                if (propInfo.Name == "files")
                {
                    var new_files = data.files;
                    List<JToken> jTokenList = new List<JToken>();
                    if (new_files != null)
                    {
                        foreach (FilesModel file in new_files)
                        {
                            var jfile = JToken.FromObject(file);
                            jTokenList.Add(jfile);
                        }
                    }
                    myDictionary[propInfo.Name] = jTokenList;
                }
                else
                {
                    myDictionary[propInfo.Name] = propInfo.GetValue(data);
                }
            }
            MutableDocument mutableDocument = new MutableDocument((data.id).ToString(), myDictionary);
            return mutableDocument;
        }

        /// <summary>
        /// Loads tag numbers for the selected equipment type, matching documents whose documentType
        /// equals that type's name.
        /// </summary>
        private void EquipmentPicker_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                var picker = sender as Picker;
                var index = picker.SelectedIndex;
                var EquipmentType = AppData.EquipmentList[index];

                // SelectResult.All returns each row wrapped under the database name, which is why
                // tagNo is read through row[CouchbaseReplicator.dbName].
                var query = QueryBuilder.Select(SelectResult.All()).From(DataSource.Database(CouchbaseReplicator.database)).
              Where(Expression.Property("documentType").EqualTo(Expression.String(EquipmentType)));
                var res = query.Execute().AllResults();
                try
                {
                    List<string> TagList = new List<string>();
                    foreach (var row in res)
                    {
                        // Rows with a missing or empty tagNo are skipped, so documents without a
                        // tag never appear in TagNumPicker.
                        var tagnum = row[CouchbaseReplicator.dbName].Dictionary.GetString("tagNo");
                        if (!string.IsNullOrEmpty(tagnum))
                        {
                            TagList.Add(tagnum);
                        }
                    }
                    TagNumPicker.ItemsSource = TagList;
                }
                catch (Exception) { }

                validation();
                return;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Stores the chosen tag text for Save and checks again whether Save can be enabled.
        /// </summary>
        private void TagNumPicker_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                var picker = sender as Picker;
                var index = picker.SelectedIndex;
                selectedTagNum = (string)picker.SelectedItem;
                validation();
            }
            catch (Exception) { }
        }
        
        /// <summary>
        /// Only re-runs validation; Save reads the action later through ActionPicker.SelectedIndex.
        /// </summary>
        private void ActionPicker_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                var picker = sender as Picker;
                var index = picker.SelectedIndex;
                validation();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Opens LogsImagesView for the tapped image, passing the image source's BindingContext as
        /// a string together with the "SecondaryMedia" context.
        /// </summary>
        void ImageHandle_Tapped(object sender, System.EventArgs e)
        {
            try
            {
                if (isbusy == false)
                {
                    isbusy = true;
                    var uiImage = (CachedImage)sender;
                    var imageSource = uiImage.Source;
                    var value = imageSource.BindingContext;
                    Navigation.PushAsync(new LogsImagesView(value.ToString(), "SecondaryMedia"));
                }
            }
            catch (Exception) { }
            finally
            {
                isbusy = false;
            }
        }
        /// <summary>
        /// The "test" element is shown while the device is offline and hidden while it is online,
        /// both when the page appears and on every connectivity change.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (CrossConnectivity.Current.IsConnected)
            {
                test.IsVisible = false;
            }
            else
            {
                test.IsVisible = true;
            }
            // Each appearance subscribes again, and the matching Unsubscribe calls in
            // OnDisappearing keep each message from building up extra handlers.
            MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", async (sender) =>
            {
                Debug.WriteLine("event called");
                var isConnected = CrossConnectivity.Current.IsConnected;
                if (isConnected)
                {
                    test.IsVisible = false;
                    LoadInitialData(); // the page's replication restart (setData exists nowhere)
                }
                else
                {
                    test.IsVisible = true;
                }
            });
            refresh();

            // refresh runs once when the page appears and again whenever a "LogImageListUpdate"
            // message arrives from App.
            MessagingCenter.Subscribe<App>(this, "LogImageListUpdate", (sender) =>
            {
                refresh();
            });
        }
        /// <summary>
        /// Removes the message subscriptions that OnAppearing adds, so that a page that is no
        /// longer shown stops handling connectivity and image-list messages.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<App, List<string>>(this, "ImagesSelected");
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
            MessagingCenter.Unsubscribe<App>(this, "LogImageListUpdate");
        }
    }
}
