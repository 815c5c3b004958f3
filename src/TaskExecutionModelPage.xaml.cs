/*
 * Shows one mechanical integrity task execution record and lets the user open its attached
 * procedure files. The constructor loads PandID documents from the local Couchbase Lite database
 * into AppData.pandIDdata. It then picks the selected task from AppData.MITaskExecutionList using
 * AppData.selectedItemTag and AppData.selectedTaskid, and fills the labels and section visibility
 * from it. It also resolves the creator's name, the tag key and the current user's ids.
 * proceduredataAsync and LogsAttFile_ListDisplayDetails share one path: take the first named file
 * entry, classify its MIME type, decode the base64 content stored under a "file" key of its
 * Couchbase document, write it to a local path and push an image or document viewer page.
 * CreateDocument turns a task execution model into a MutableDocument, and GetPermission checks and
 * requests runtime permissions one at a time behind a busy flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using XLabs.Forms.Controls;
using Xamarin.Forms.Xaml;
using System.Globalization;
using Newtonsoft.Json.Linq;
using Couchbase.Lite;
using Couchbase.Lite.Query;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System.Text;
using XF.Material.Forms.UI.Dialogs;
using System.Threading.Tasks;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System.Collections.ObjectModel;
using ZalmeDex.SqliteServices;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TaskExecutionModelPage : ContentPage, INotifyPropertyChanged
    {

        /// <summary>
        /// Picker state flags. pickPictureButtonClicked sets isbuttontapped and
        /// isGalleryButtonclicked to true and clears iscamerabuttontapped and isAddedimg, but only
        /// after its gallery call has completed.
        /// </summary>
        public bool isAddedimg = false;
        public bool isbuttontapped = false;
        public bool iscamerabuttontapped = false;
        public bool isGalleryButtonclicked = false;

        Stream selectedFileStream;
        Stream FileStreamgenProcedure;

        /// <summary>
        /// Ids of the signed-in user, copied in the constructor from the AppData.RegisterUser entry
        /// whose UserName equals AppData.Username. They stay empty when no entry matches or when
        /// the constructor stops early.
        /// </summary>
        string userid = "";
        string facility_id = "";
        string company_Id = "";

        string additionalInformationdata = "";
        string asLeftdata="";
        string followUpdata = "";
        string Commentdata = "";
        string StepResultdata = "";
        string stepdata = "";
        int indexdata;
        bool isAsFounddata = false;
        bool isAsLeftdata = false;
        bool isAdditionalInformationdata = false;

        string asFounddata = "";
        public string stepResult1 = "Yes";

        public DateTime? MyDate { get; set; }

        /// <summary>
        /// Attachment entries for the procedure being opened. proceduredataAsync replaces this
        /// whole collection with the files listed in the "mobilefiles" array of the requested
        /// document.
        /// </summary>
        public ObservableCollection<FilesModel> fileModelList { get; set; }

        /// <summary>
        /// Key of the task's itemTags entry whose value equals the selected item tag, as a string.
        /// It stays empty when no entry matches.
        /// </summary>
        string itemkey = "";


        /// <summary>
        /// Position of the selected task in AppData.MITaskExecutionList. It is -1 when the
        /// constructor's lookup finds no match.
        /// </summary>
        public int ind = 0;
        string SelectedFilePath = "";
        string attachmenttype = "";

        string fileid = "";
        string filename = "";
        string filetitle = "";
        string filetype = "";
        bool completed = true;

        List<string> _images = new List<string>();

        /// <summary>
        /// Display strings built in the constructor: the due date and creation date in MM/dd/yyyy
        /// with the invariant culture, and the creator's full name. Each is empty when its source
        /// value is missing.
        /// </summary>
        private string resultDate = "";
        private string resultTaskCreatedDate = "";
        private string resultTaskCreatedByName = "";

        private BindableRadioGroup radiobutton = new BindableRadioGroup();

        /// <summary>
        /// Replaced in the constructor by the selected task from AppData.MITaskExecutionList; every
        /// label and section on the page is read from this object.
        /// </summary>
        MechanicalIntegrityTaskExecutionModel mitaske = new MechanicalIntegrityTaskExecutionModel();

        /// <summary>
        /// Fills the page from the task chosen through AppData. The whole body sits in one try with
        /// an empty catch, so a failure at any step stops the filling there and leaves the later
        /// labels, ids and permission requests undone, with no error shown.
        /// </summary>
        public TaskExecutionModelPage()
		{
			InitializeComponent();
            try
            {
                // Binds the page's XAML expressions to the page's own properties, such as MyDate
                // and fileModelList.
                this.BindingContext = this;
                // Selects every document whose documentType is "PandID". SelectResult.All nests
                // each document's properties under the database name, which is why the loop reads
                // result[CouchbaseReplicator.dbName] before picking fields.
                var listP = QueryBuilder
                   .Select(SelectResult.All(), SelectResult.Expression(Meta.ID))
                   .From(DataSource.Database(CouchbaseReplicator.database))
                   .Where(Expression.Property("documentType").EqualTo(Expression.String("PandID")));
                       try
                       {
                           var resultp = listP.Execute().AllResults();
                           // AppData.pandIDdata is rebuilt only when at least one PandID document
                           // is found; with no results the previous list is kept as it was. The
                           // inner catch swallows any query error so the rest of the page still
                           // loads.
                           if (resultp.Count > 0 && resultp != null)
                           {
                               AppData.pandIDdata = new List<PandID>();
                               foreach (Result result in resultp)
                               {
                                   // Maps the stored fields id, pandID_Id and pandID_MOC onto the
                                   // PandID properties pandID_id, pandID_Id and pandID_MOC; the
                                   // case of the field names differs between the two sides.
                                   string id = result[CouchbaseReplicator.dbName].Dictionary.GetString("id");
                                   string pandIdNumber = result[CouchbaseReplicator.dbName].Dictionary.GetString("pandID_Id");
                                   string moc = result[CouchbaseReplicator.dbName].Dictionary.GetString("pandID_MOC");
                                   AppData.pandIDdata.Add(new PandID()
                                   {
                                       pandID_id = id,
                                       pandID_MOC = moc,
                                       pandID_Id = pandIdNumber,
                                   });
                                   }
                           }
                       }
                       catch (System.Exception ex)
                       {
                       }

                // Takes the first task matching both the selected item tag and the task id. When
                // none matches, mitaske is null, IndexOf gives -1, and reading documentType
                // throws. The outer catch absorbs that before any label is set.
                mitaske = AppData.MITaskExecutionList.Where(s => s.itemTag == AppData.selectedItemTag && s.taskId == AppData.selectedTaskid).FirstOrDefault();
                int myInt = AppData.MITaskExecutionList.IndexOf(mitaske);
                ind = myInt;
                // The long document type "Mechanical Integrity Task Execution" is shortened to "MI
                // Task Execution" for the page title; any other type is shown unchanged.
                String doctype = mitaske.documentType == "Mechanical Integrity Task Execution" ? "MI Task Execution" : mitaske.documentType;

                this.Title = doctype;
                LbltaskId.Text = mitaske.taskId;
                LbltaskDescription.Text = mitaske.task.taskDescription;

                LbltagNumber.Text = mitaske.itemTag;
                LbltagDescription.Text = mitaske.tagDescription;

                string taskDueDate = "";

                // DateTime.Parse reads the stored text and the date is then written as MM/dd/yyyy
                // with the invariant culture, so the label's format does not follow the device
                // locale. A null or empty value gives an empty label. A value that cannot be
                // parsed throws into the outer catch.
                if (!string.IsNullOrEmpty(mitaske.taskDueDateMobile) && mitaske.taskDueDateMobile != "")
                {
                    string dateTemp = mitaske.taskDueDateMobile;
                    string[] splitVal = dateTemp.ToString().Split(new string[] { "T" }, StringSplitOptions.None);
                    this.resultDate = DateTime.Parse(dateTemp).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                    taskDueDate = this.resultDate;
                }
                else
                {
                    this.resultDate = "";
                }
                LbldueDate.Text = this.resultDate;

                String tasktype = mitaske.task.taskType == "Preventative Maintenance" ? "Preventative Maintenance" : mitaske.task.taskType;
                LblTaskType.Text = tasktype;

                // MAT Button for Open PSI
                // ------------------------------------------------------------------------

                if (mitaske.isOpenPSIVisible)
                {
                    // Each button and section is shown or hidden directly from the matching
                    // is...Visible flag on the task model; the page makes no decision of its own
                    // here.
                    btnOpenPSI.IsVisible = true;
                }
                else
                {
                    btnOpenPSI.IsVisible = false;
                }

                // MAt Button for Procedure
                // ------------------------------------------------------------------------

                if (mitaske.isProcedureVisible)
                {
                    btnProcedure.IsVisible = true;
                }
                else
                {
                    btnProcedure.IsVisible = false;
                }

                // Procedures Section
                // ------------------------------------------------------------------------

                if (mitaske.isLinktoProcedureVisible)
                {
                    FramelinksToProcedure.IsVisible = true;
                    FramelinksToProcedure.HeightRequest = mitaske.heightOflinksToProcedure;

                    itemsListOfLinktoProcedure.IsVisible = true;
                    // When the procedures section is shown, its list is bound to the task's
                    // linksToProcedure collection.
                    itemsListOfLinktoProcedure.ItemsSource = mitaske.task.linksToProcedure;
                }
                else
                {
                    FramelinksToProcedure.IsVisible = false;
                    FramelinksToProcedure.HeightRequest = mitaske.heightOflinksToProcedure;

                    // Clearing ItemsSource when the section is hidden detaches any previously
                    // bound links. The frame height is applied from heightOflinksToProcedure in
                    // both branches.
                    itemsListOfLinktoProcedure.ItemsSource = null;
                    itemsListOfLinktoProcedure.IsVisible = false;
                }

                // MAT Button for Execute Steps
                // ------------------------------------------------------------------------
                if (mitaske.isExecuteStepsVisible)
                {
                    btnExecuteSteps.IsVisible = true;
                }
                else
                {
                    btnExecuteSteps.IsVisible = false;
                }

                // createed by and date created
                // ------------------------------------------------------------------------
                string taskCreatedDate = "";

                // Same date handling as the due date above, applied to the task's creation date.
                if (!string.IsNullOrEmpty(mitaske.task.dateCreated) && mitaske.task.dateCreated != "")
                {
                    string dateTemp_ = mitaske.task.dateCreated;
                    string[] splitVal = dateTemp_.ToString().Split(new string[] { "T" }, StringSplitOptions.None);
                    this.resultTaskCreatedDate = DateTime.Parse(dateTemp_).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                    taskCreatedDate = this.resultTaskCreatedDate;
                }
                else
                {
                    this.resultTaskCreatedDate = "";
                }

                LbldateCreated.Text = this.resultTaskCreatedDate;

                // Looks up the RegisteredUser document whose id equals the task's createdBy and
                // uses only the first result. The name is set only when both the first and the
                // last name are non-empty, so a blank last name gives an empty label. When no user
                // is found, the field keeps its previous value.
                if (!string.IsNullOrEmpty(mitaske.task.createdBy) && mitaske.task.createdBy != "")
                {
                    var queryu = QueryBuilder
                    .Select(SelectResult.All(), SelectResult.Expression(Meta.ID))
                    .From(DataSource.Database(CouchbaseReplicator.database))
                    .Where(Expression.Property("documentType").EqualTo(Expression.String("RegisteredUser")).And(Expression.Property("id").EqualTo(Expression.String(mitaske.task.createdBy))));

                    var resultu = queryu.Execute().AllResults();
                    if (resultu.Count > 0)
                    {
                        UserModel doc = resultu[0].ToObject<UserModel>();

                        if (doc != null && !string.IsNullOrEmpty(doc.FirstName) && !string.IsNullOrEmpty(doc.LastName))
                        {
                            this.resultTaskCreatedByName = doc.FirstName + " " + doc.LastName;
                        }
                        else
                        {
                            this.resultTaskCreatedByName = "";
                        }
                    }
                }

                LblcreatedBy.Text = this.resultTaskCreatedByName;

             

                // Finds the itemTags entry whose value equals the selected tag and keeps its key
                // as a string. The loop stops at the first match, so a later duplicate value is
                // ignored.
                for (int i = 0; i < mitaske.task.itemTags.Count; i++)
                {
                    ItemTags itemObj = mitaske.task.itemTags[i];
                    if (itemObj.value == mitaske.itemTag)
                    {
                        itemkey = itemObj.key.ToString();
                        break;
                    }

                }


                getExecutionlist();

                // getUsersData is called on a fresh MainPage instance before AppData.RegisterUser
                // is read in the loop below.
                MainPage mp = new MainPage();
                mp.getUsersData();

                // Each RegisteredUser entry whose UserName equals AppData.Username appends one
                // RefrigerantModel with that user's company, facility and user id to
                // AppData.RefrigerantLogsList. The list is appended to, not reset, each time the
                // page is built. With several matches, several entries are added and the ids of
                // the last match are kept.
                for (int i = 0; i < AppData.RegisterUser.Count; i++)
                {
                    if (AppData.Username == AppData.RegisterUser[i].UserName)
                    {
                        AppData.RefrigerantLogsList.Add
                        (
                             new RefrigerantModel()
                             {
                                 companyId = AppData.RegisterUser[i].CompanyId,
                                 facilityId = AppData.RegisterUser[i].FacilityId,
                                 userId = AppData.RegisterUser[i].Id,
                             }
                        );

                        userid = AppData.RegisterUser[i].Id;
                        company_Id = AppData.RegisterUser[i].CompanyId;
                        facility_id = AppData.RegisterUser[i].FacilityId;
                    }

                }
                // Both calls run without being awaited, so the constructor finishes first. Because
                // GetPermission returns at once while busy is set, the Camera call only checks and
                // requests if the Storage call has already finished.
                GetPermission("Storage");
                GetPermission("Camera");
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Opens the first attached file of the document with the given id. It reads that
        /// document's "mobilefiles" array into fileModelList, then finds the entry named like the
        /// first one, decodes its content and shows it in a viewer page. A loading dialog is opened
        /// first and closed in finally, so it closes on every return and on errors, which are only
        /// written to the console.
        /// </summary>
        public async Task proceduredataAsync(string id,string link) 
        {
            var loading = await MaterialDialog.Instance.LoadingDialogAsync("Loading...", AppData.loadingDialogConfiguration);
            try
            {
                FileAttachmentsDataAccessService databaseService = new FileAttachmentsDataAccessService();
                // The list is built from the document whose id was passed in; if that document
                // cannot be read, the exception goes to the catch and is logged.
                fileModelList = new ObservableCollection<FilesModel>(AttachmentFileModel.GetFilesModelList(CouchbaseReplicator.database.GetDocument(id).GetArray("mobilefiles")));
                // The first entry's filename decides which file is opened. Only an entry with that
                // same non-empty name is processed, and the method returns after handling the
                // first such entry.
                string fileN = fileModelList[0].filename;
                if (fileModelList != null)
                {
                    foreach (FilesModel fileItem in fileModelList)
                    {
                        if (!string.IsNullOrEmpty(fileItem.filename))
                            if (string.Equals(fileItem.filename, fileN))
                            {
                                bool isImage = false;
                                bool isPdf = false;
                                bool isPlainText = false;
                                bool isOther = false;
                                bool isRtf = false;
                                bool isDoc = false;
                                bool isDocx = false;
                                string documentId_ = fileItem.fileid;
                                var type = fileItem.filetype;
                                // A filetype of "application/pdf" gives n = 11, typeOfFile
                                // "application/" with its slash kept, and typeExt "pdf". With no
                                // slash, n is -1, typeOfFile is empty and typeExt is the whole
                                // string.
                                int n = type.IndexOf('/');
                                string typeOfFile = type.Substring(0, n + 1);
                                string typeExt = type.Substring(n + 1);
                                // The top-level type is compared lower-cased against the enum
                                // descriptions for image, application and text. Under application,
                                // only rtf, pdf and the two descriptions each for doc and docx set
                                // a flag. Any other application subtype leaves every flag false
                                // and later shows the cannot-be-displayed alert.
                                if (string.Equals(typeOfFile.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.image)))
                                {
                                    isImage = true;
                                }
                                else if (string.Equals(typeOfFile.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.application)))
                                {
                                    if (string.Equals(typeExt.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.rtf)))
                                    {
                                        isRtf = true;
                                    }
                                    else if (string.Equals(typeExt.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.docExt)))
                                    {
                                        isDoc = true;
                                    }
                                    else if (string.Equals(typeExt.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.doc)))
                                    {
                                        isDoc = true;
                                    }
                                    else if (string.Equals(typeExt.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.pdf)))
                                    {
                                        isPdf = true;
                                    }
                                    else if (string.Equals(typeExt.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.docxExt)))
                                    {
                                        isDocx = true;
                                    }
                                    else if (string.Equals(typeExt.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.docx)))
                                    {
                                        isDocx = true;
                                    }
                                }
                                else if (string.Equals(typeOfFile.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.text)))
                                {
                                    isPlainText = true;
                                }
                                else
                                {
                                    isOther = true;
                                }

                                // The file content lives in a separate document whose id is the
                                // entry's fileid, not in the document that holds the mobilefiles
                                // list.
                                Document doc = CouchbaseReplicator.database.GetDocument(documentId_.ToString());
                                if (doc != null)
                                {
                                    // Each property is a KeyValuePair whose ToString gives "[key,
                                    // value]". Characters 1 to 4 are the first four of the key, so
                                    // any key that begins with "file", in any letter case, is
                                    // treated as file content.
                                    var docEnumerator = doc.GetEnumerator();
                                    while (docEnumerator.MoveNext())
                                    {
                                        string values = docEnumerator.Current.ToString();
                                        if (values.ToLower().Substring(1, 4).Equals("file"))
                                        {
                                            // Substring(7) drops the "[file, " prefix and the next
                                            // line drops the closing "]", so "[file, <base64>]"
                                            // leaves just <base64>. The fixed offset fits a key of
                                            // exactly four letters. The remaining text must be
                                            // valid base64, or FromBase64String throws into the
                                            // catch.
                                            values = values.Substring(7);
                                            values = values.Substring(0, values.Length - 1);
                                            var docbytes = Convert.FromBase64String(values);
                                            var localFilePath = string.Empty;
                                            var folderPath = string.Empty;
                                            // On iOS the bytes go to the app's Documents folder.
                                            // On Android they go to a fixed external-storage
                                            // folder. On any other platform nothing is written and
                                            // localFilePath stays empty.
                                            if (Device.OS == TargetPlatform.iOS)
                                            {

                                                var filePath_ = "";
                                                var myDocuments_ = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments); // Returns the path to the applications /Documents directory
                                                // Spaces are stripped and only the file-name part is
                                                // kept, so "Pump Check.pdf" is written as
                                                // "PumpCheck.pdf". An existing file with that name
                                                // is deleted and written again.
                                                var filename_ = Path.GetFileName(fileItem.filename.Trim().Replace(" ", string.Empty));
                                                var documentsPath_ = Path.Combine(myDocuments_, filename_);
                                                if (File.Exists(documentsPath_))
                                                {
                                                    File.Delete(documentsPath_);
                                                    File.WriteAllBytes(documentsPath_, docbytes);
                                                    filePath_ = documentsPath_;
                                                }
                                                else
                                                {
                                                    File.WriteAllBytes(documentsPath_, docbytes);
                                                    filePath_ = documentsPath_;
                                                }
                                                localFilePath = filePath_;
                                            }
                                            else if (Device.OS == TargetPlatform.Android)
                                            {
                                                folderPath = "/storage/emulated/0/JalteLor_2_0/GenProcedure";
                                                // The folder from AppData.jalteLor_Android_Folder
                                                // and then the fixed GenProcedure folder are each
                                                // created only when missing, before the file is
                                                // written inside the latter.
                                                if (!Directory.Exists(AppData.jalteLor_Android_Folder))
                                                {
                                                    Directory.CreateDirectory(AppData.jalteLor_Android_Folder);
                                                }
                                                if (!Directory.Exists(folderPath))
                                                {
                                                    Directory.CreateDirectory(folderPath);
                                                }
                                                var filename_ = Path.GetFileName(fileItem.filename.Trim().Replace(" ", string.Empty));
                                                localFilePath = Path.Combine(folderPath, filename_);
                                                if (File.Exists(localFilePath))
                                                {
                                                    File.Delete(localFilePath);
                                                    File.WriteAllBytes(localFilePath, docbytes);
                                                }
                                                else
                                                {
                                                    File.WriteAllBytes(localFilePath, docbytes);
                                                }
                                            }
                                            // Images open in LogImageDetailsPage with the decoded
                                            // bytes and the "genProcedure" tag; every other
                                            // recognised type opens in LogPdfDetailsPage with the
                                            // bytes and the written path. Each property whose key
                                            // starts with "file" pushes its own page.
                                            if (isImage)
                                            {
                                                await Navigation.PushAsync(new LogImageDetailsPage(fileItem, docbytes,"genProcedure"));
                                            }
                                            else if (isOther || isPdf || isPlainText || isRtf || isDoc || isDocx)
                                            {
                                                await Navigation.PushAsync(new LogPdfDetailsPage(fileItem, docbytes, localFilePath));
                                            }
                                            else
                                            {
                                                await DisplayAlert("Alert", "The selected file cannot be displayed.", "OK");

                                            }
                                         
                                            
                                        }
                                    }
                                    // Returns once the matching entry's document has been handled,
                                    // so later entries in fileModelList are never examined.
                                    return;
                                }
                                else
                                {
                                    // Reached when the entry's fileid names no document; the user
                                    // is told, and the method stops without checking other
                                    // entries.
                                    await DisplayAlert("Alert", "Document not found.", "OK");
                                    return;
                                }
                            }
                    }
               }

            }
            catch (Exception ex)
            {

                Console.WriteLine("[LogsAttFileListDisplayDetails]: error in getting attached file: {0}", ex.Message);

            }
            finally {
                await loading.DismissAsync();
            }
        }

        /// <summary>
        /// Follows the same open-and-show path as proceduredataAsync, but takes the file list as a
        /// parameter instead of reading it from a document, and opens images with an empty tag.
        /// Being async void, the caller cannot await it or observe its errors; exceptions inside
        /// the try are only logged.
        /// </summary>
        private async void LogsAttFile_ListDisplayDetails(ObservableCollection<FilesModel> fileModelList, string id, string link)
        {


            var loading = await MaterialDialog.Instance.LoadingDialogAsync("Loading...", AppData.loadingDialogConfiguration);
            FileAttachmentsDataAccessService databaseService = new FileAttachmentsDataAccessService();
            // The first entry's filename selects which entry is opened, as in proceduredataAsync.
            string fileN = fileModelList[0].filename;
            try
            {
                if (fileModelList != null)
                {
                    foreach (FilesModel fileItem in fileModelList)
                    {
                        if (!string.IsNullOrEmpty(fileItem.filename))
                            if (string.Equals(fileItem.filename, fileN))
                            {
                                bool isImage = false;
                                bool isPdf = false;
                                bool isPlainText = false;
                                bool isOther = false;
                                bool isRtf = false;
                                bool isDoc = false;
                                bool isDocx = false;
                                string documentId_ = fileItem.fileid;
                                var type = fileItem.filetype;
                                int n = type.IndexOf('/');
                                string typeOfFile = type.Substring(0, n + 1);
                                string typeExt = type.Substring(n + 1);
                                if (string.Equals(typeOfFile.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.image)))
                                {
                                    isImage = true;
                                }
                                else if (string.Equals(typeOfFile.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.application)))
                                {
                                    if (string.Equals(typeExt.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.rtf)))
                                    {
                                        isRtf = true;
                                    }
                                    else if (string.Equals(typeExt.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.docExt)))
                                    {
                                        isDoc = true;
                                    }
                                    else if (string.Equals(typeExt.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.doc)))
                                    {
                                        isDoc = true;
                                    }
                                    else if (string.Equals(typeExt.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.pdf)))
                                    {
                                        isPdf = true;
                                    }
                                    else if (string.Equals(typeExt.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.docxExt)))
                                    {
                                        isDocx = true;
                                    }
                                    else if (string.Equals(typeExt.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.docx)))
                                    {
                                        isDocx = true;
                                    }
                                }
                                else if (string.Equals(typeOfFile.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.text)))
                                {
                                    isPlainText = true;
                                }
                                else
                                {
                                    isOther = true;
                                }

                                Document doc = CouchbaseReplicator.database.GetDocument(documentId_.ToString());
                                if (doc != null)
                                {
                                    var docEnumerator = doc.GetEnumerator();
                                    while (docEnumerator.MoveNext())
                                    {
                                        string values = docEnumerator.Current.ToString();
                                        // KEY name starts with "file"
                                        if (values.ToLower().Substring(1, 4).Equals("file"))
                                        {
                                            values = values.Substring(7);
                                            values = values.Substring(0, values.Length - 1);
                                            var docbytes = Convert.FromBase64String(values);
                                            var localFilePath = string.Empty;
                                            var folderPath = string.Empty;
                                            // Unlike proceduredataAsync, every non-iOS platform
                                            // takes the external-storage branch, and the parent
                                            // folder is the literal path rather than
                                            // AppData.jalteLor_Android_Folder.
                                            if (Device.OS == TargetPlatform.iOS)
                                            {

                                                var filePath_ = "";
                                                var myDocuments_ = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments); // Returns the path to the applications /Documents directory
                                                var filename_ = Path.GetFileName(fileItem.filename.Trim().Replace(" ", string.Empty));
                                                var documentsPath_ = Path.Combine(myDocuments_, filename_);
                                                if (File.Exists(documentsPath_))
                                                {
                                                    File.Delete(documentsPath_);
                                                    File.WriteAllBytes(documentsPath_, docbytes);
                                                    filePath_ = documentsPath_;
                                                }
                                                else
                                                {
                                                    File.WriteAllBytes(documentsPath_, docbytes);
                                                    filePath_ = documentsPath_;
                                                }
                                                localFilePath = filePath_;
                                            }
                                            else
                                            {
                                                folderPath = "/storage/emulated/0/JalteLor_2_0/GenProcedure";
                                                if (!Directory.Exists("/storage/emulated/0/JalteLor_2_0"))
                                                {
                                                    Directory.CreateDirectory("/storage/emulated/0/JalteLor_2_0");
                                                }
                                                if (!Directory.Exists(folderPath))
                                                {
                                                    Directory.CreateDirectory(folderPath);
                                                }

                                                var filename_ = Path.GetFileName(fileItem.filename.Trim().Replace(" ", string.Empty));
                                                localFilePath = Path.Combine(folderPath, filename_);
                                                if (File.Exists(localFilePath))
                                                {
                                                    File.Delete(localFilePath);
                                                    File.WriteAllBytes(localFilePath, docbytes);
                                                }
                                                else
                                                {
                                                    File.WriteAllBytes(localFilePath, docbytes);
                                                }
                                            }
                                            if (isImage)
                                            {
                                                // Images get an empty tag here, where
                                                // proceduredataAsync passes "genProcedure".
                                                await Navigation.PushAsync(new LogImageDetailsPage(fileItem, docbytes,""));
                                            }
                                            else if (isOther || isPdf || isPlainText || isRtf || isDoc || isDocx)
                                            {
                                                await Navigation.PushAsync(new LogPdfDetailsPage(fileItem, docbytes, localFilePath));
                                            }
                                            else
                                            {
                                                await DisplayAlert("Alert", "The selected file cannot be displayed.", "OK");

                                  }
                                        }
                                    }
                                    return;
                                }
                                else
                                {
                                    await DisplayAlert("Alert", "Document not found.", "OK");
                                    return;
                                }

                            }
                    }


                }

            }
            catch (Exception ex)
            {

                Console.WriteLine("[LogsAttFileListDisplayDetails]: error in getting attached file: {0}", ex.Message);

            }
            finally
            {
                await loading.DismissAsync();
            }
        }

        



    /// <summary>
    /// Builds a MutableDocument with the given id from the public instance properties of data, and
    /// returns null when data is null. The task, steps and files properties are converted to
    /// Json.NET tokens through a cast to MechanicalIntegrityTaskExecutionModel. Any other type
    /// exposing one of those property names throws InvalidCastException.
    /// </summary>
    public static MutableDocument CreateDocument(string id, object data)
        {
            if (data == null)
            {
                return null;
            }

            Dictionary<string, object> dict = new Dictionary<string, object>();

            // Property names become document keys unchanged, so renaming a model property changes
            // the stored field name.
            foreach (PropertyInfo property in data.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.Name == "task")
                {
                    // task must serialize to a JSON object, because the token is cast to JObject.
                    // steps and files are stored as whatever JToken they serialize to.
                    var myjObject_ = (JObject)JToken.FromObject(((MechanicalIntegrityTaskExecutionModel)data).task);
                    dict[property.Name] = myjObject_;
                }
                else if (property.Name == "steps")
                {
                    var myjObject_ = JToken.FromObject(((MechanicalIntegrityTaskExecutionModel)data).steps);
                    dict[property.Name] = myjObject_;

                    Console.WriteLine(dict);

                }
                else if (property.Name == "files")
                {
                    var myjObject_ = JToken.FromObject(((MechanicalIntegrityTaskExecutionModel)data).files);
                    dict[property.Name] = myjObject_;

                    Console.WriteLine(dict);
                }
                else if (property.Name == "executionDatetime")
                { 
                    // save datetime in string instead of datetime format
                    dict[property.Name] = property.GetValue(data).ToString();
                }
                else if (property.Name == "color")
                {
                    
                }
                else
                {
                    // Every remaining property is stored as its raw value. The color property is
                    // left out of the document entirely. executionDatetime is stored as its
                    // ToString text, which throws NullReferenceException if that value is null.
                    dict[property.Name] = property.GetValue(data);
                }
            }
            // The document is only built here, not saved; a caller must write it to the database.
            return new MutableDocument(id, dict);
        }

        /// <summary>
        /// Opens the gallery through the platform IMediaService and then marks the gallery as the
        /// image source. The flags change only after OpenGallery completes; if it throws, the empty
        /// catch leaves them as they were.
        /// </summary>
        public async void pickPictureButtonClicked(object sender, EventArgs e)
        {
            try
            {
                await DependencyService.Get<IMediaService>().OpenGallery();
                isbuttontapped = true;
                isGalleryButtonclicked = true;
                iscamerabuttontapped = false;
                isAddedimg = false;
            }

            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Lets only one GetPermission check-and-request run at a time. It is cleared at the end of
        /// a call that got past the guard.
        /// </summary>
        private bool busy = false;

        /// <summary>
        /// Checks the status of the named permission and asks the user for it unless it is already
        /// Granted. The resulting status is neither returned nor stored, so callers learn nothing
        /// of the outcome. A name not listed in either switch leaves status Unknown and matches no
        /// request case, so the call ends without asking.
        /// </summary>
        private async void GetPermission(string permissionName)
        {
            if (busy)
                return;
            busy = true;

            var status = PermissionStatus.Unknown;

            switch (permissionName)
            {
                case "Calendar":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<CalendarPermission>();
                    break;
                case "Camera":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<CameraPermission>();
                    break;
                case "Contacts":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<ContactsPermission>();
                    break;
                case "Location":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<LocationPermission>();
                    break;
                case "LocationAlways":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<LocationAlwaysPermission>();
                    break;
                case "LocationWhenInUse":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<LocationWhenInUsePermission>();
                    break;
                case "Microphone":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<MicrophonePermission>();
                    break;
                case "Phone":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<PhonePermission>();
                    break;
                case "Reminder":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<RemindersPermission>();
                    break;
                case "Photos":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<PhotosPermission>();
                    break;
                case "Sensors":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<SensorsPermission>();
                    break;
                case "Sms":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<SmsPermission>();
                    break;
                case "Storage":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<StoragePermission>();
                    break;
                case "MediaLibrary":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<MediaLibraryPermission>();
                    break;
            }

            // Any status other than Granted leads to a request, including Unknown when the check
            // itself was skipped.
            if (status != PermissionStatus.Granted)
            {
                switch (permissionName)
                {
                    case "Calendar":
                        status = await CrossPermissions.Current.RequestPermissionAsync<CalendarPermission>();
                        break;
                    case "Camera":
                        status = await CrossPermissions.Current.RequestPermissionAsync<CameraPermission>();
                        break;
                    case "Contacts":
                        status = await CrossPermissions.Current.RequestPermissionAsync<ContactsPermission>();
                        break;
                    case "Location":
                        status = await CrossPermissions.Current.RequestPermissionAsync<LocationPermission>();
                        break;
                    case "LocationAlways":
                        status = await CrossPermissions.Current.RequestPermissionAsync<LocationAlwaysPermission>();
                        break;
                    case "LocationWhenInUse":
                        status = await CrossPermissions.Current.RequestPermissionAsync<LocationWhenInUsePermission>();
                        break;
                    case "Microphone":
                        status = await CrossPermissions.Current.RequestPermissionAsync<MicrophonePermission>();
                        break;
                    case "Phone":
                        status = await CrossPermissions.Current.RequestPermissionAsync<PhonePermission>();
                        break;
                    case "Photos":
                        status = await CrossPermissions.Current.RequestPermissionAsync<PhotosPermission>();
                        break;
                    case "Sensors":
                        status = await CrossPermissions.Current.RequestPermissionAsync<SensorsPermission>();
                        break;
                    case "Sms":
                        status = await CrossPermissions.Current.RequestPermissionAsync<SmsPermission>();
                        break;
                    case "Storage":
                        status = await CrossPermissions.Current.RequestPermissionAsync<StoragePermission>();
                        break;
                    case "MediaLibrary":
                        status = await CrossPermissions.Current.RequestPermissionAsync<MediaLibraryPermission>();
                        break;
                }
            }

            // Cleared so later calls are no longer turned away by the guard.
            busy = false;
        }
    }
}
