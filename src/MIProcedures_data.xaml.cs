/*
 * Shows one generic procedure from the local Couchbase Lite database as one or two HTML pages,
 * with a list of its attached files. The constructor queries every document whose documentType is
 * GenericProcedure and stops at the first one whose document ID equals the id argument. From it,
 * it fills the attachment list and builds up to two HTML strings, one with the title and steps and
 * one with definitions and responsibilities, which become the items of the procedure view.
 * OnAppearing and OnDisappearing add and remove a connectivity handler that restarts replication
 * when the device comes back online. Tapping an attachment decodes its stored base64 content to a
 * local file and opens a viewer page, an external app or an alert. A storage permission check
 * starts at the end of the constructor and is guarded by the busy flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using Plugin.Connectivity;
using XF.Material.Forms.UI.Dialogs.Configurations;
using Xamarin.Forms.Internals;
using ZalmeDex.Helpers;
using ZalmeDex.SqliteServices;
using ZalmeDex;
using System.Collections.ObjectModel;
using Couchbase.Lite;
using Couchbase.Lite.Query;

namespace ZalmeDex
{
    public partial class MIProcedures_data : ContentPage
    {
        /// <summary>
        /// Raw mobilefiles array from the matched document; it stays null when no document matches
        /// or the property is absent.
        /// </summary>
        private ArrayObject attFiles;
        private System.IO.Stream FileStreamgenProcedure;
        /// <summary>
        /// Observable copy of the attachment models, bound to att_FileList and passed to the tap
        /// handler, which checks it for null because it is only built when a matched document
        /// yields a file list.
        /// </summary>
        public ObservableCollection<FilesModel> fileModelList { get; set; }
        private string procedureid;
        /// <summary>
        /// Markup for the first page (title and steps); it is cleared at construction and filled
        /// only when a matching document is found.
        /// </summary>
        string ReportHtmlstring = "";
        /// <summary>
        /// Markup for the optional second page with definitions and responsibilities; it stays
        /// empty when both lists are empty, and the second page is then left out.
        /// </summary>
        string ReportHtmlstring1 = "";
        /// <summary>
        /// Re-entry guard for GetPermission: it is set while a check or request is in flight, so an
        /// overlapping call returns at once.
        /// </summary>
        bool busy = false;

        /// <summary>
        /// id is compared with each document's Meta.ID, and link only feeds the page title. All
        /// loading and markup building happens synchronously before the page appears. An exception
        /// inside the query loop is caught with no further action, which leaves the page with
        /// whatever had been set before it.
        /// </summary>
        public MIProcedures_data(string id, string link)
        {
            ReportHtmlstring = "";
            ReportHtmlstring1 = "";
            string res = "";
            string def = "";
            string tm = "";
            // Filled from the matched document's definitions and responsibilities arrays; their
            // counts decide whether the second page exists and how tall the procedure view is.
            List<Definitions> defin = new List<Definitions>();
            List<Responsibilities> respons = new List<Responsibilities>();
            // Stays null unless the matched document has a mobilefiles array that
            // GetFilesModelList converts.
            List<FilesModel> flist = null;
            InitializeComponent();
            procedureid = id;
            pageTitle.Text = "Links to Procedure: " + link;
            ReportHtmlstring = "";
            ReportHtmlstring = "";
#pragma warning disable CS0618 // Type or member is obsolete
            // Selects the whole document plus its ID. With SelectResult.All the properties come
            // back as one dictionary keyed by the database name, which is why every read below
            // goes through result[CouchbaseReplicator.dbName]. The ID is the second column and is
            // read as result[1].
            var query = QueryBuilder.Select(SelectResult.All(), SelectResult.Expression(Meta.ID)) 
                                    .From(DataSource.Database(CouchbaseReplicator.database))
                                    .Where(Expression.Property("documentType").EqualTo(Expression.String("GenericProcedure")));
#pragma warning restore CS0618 // Type or member is obsolete
            try
            {
                // Walks every GenericProcedure document in query order; matching on the id happens
                // in code, not in the query.
                foreach (var result in query.Execute().AllResults())
                {
                    // GetString yields null for a missing property; the title and processAndSteps
                    // reads feed the markup below.
                    string doc_type = result[CouchbaseReplicator.dbName].Dictionary.GetString("documentType");
                    string doc_compId = result[CouchbaseReplicator.dbName].Dictionary.GetString("companyId");
                    string doc_facId = result[CouchbaseReplicator.dbName].Dictionary.GetString("facilityId");
                    string doc_procType = result[CouchbaseReplicator.dbName].Dictionary.GetString("procType");
                    string doc_refId = result[CouchbaseReplicator.dbName].Dictionary.GetString("ref_Id");
                    string doc_scope = result[CouchbaseReplicator.dbName].Dictionary.GetString("scope");
                    string doc_title = result[CouchbaseReplicator.dbName].Dictionary.GetString("gen_Title");
                    string doc_appBy = result[CouchbaseReplicator.dbName].Dictionary.GetString("approvedby");
                    string doc_appDate = result[CouchbaseReplicator.dbName].Dictionary.GetString("approvedDate");
                    string doc_appComments = result[CouchbaseReplicator.dbName].Dictionary.GetString("approveComments");
                    string doc_proAndSteps = result[CouchbaseReplicator.dbName].Dictionary.GetString("processAndSteps");
                    string doc_moc = result[CouchbaseReplicator.dbName].Dictionary.GetString("gen_MOC");
                    string doc_revDate = result[CouchbaseReplicator.dbName].Dictionary.GetString("reviewedDate");
                    string doc_revBy = result[CouchbaseReplicator.dbName].Dictionary.GetString("reviewer");
                    string doc_revComts = result[CouchbaseReplicator.dbName].Dictionary.GetString("reviewComments");
                    string doc_description = result[CouchbaseReplicator.dbName].Dictionary.GetString("description");
                    // Meta.ID column, compared with the constructor's id just below.
                    string doc_id = result[1].ToString();
                    string doc_revisedDate = result[CouchbaseReplicator.dbName].Dictionary.GetString("reviseddate");
                    string doc_revisedBy = result[CouchbaseReplicator.dbName].Dictionary.GetString("revisedby");
                    string _revTitleRes = result[CouchbaseReplicator.dbName].Dictionary.GetString("revTitle");
                    string _versionLogRes = result[CouchbaseReplicator.dbName].Dictionary.GetString("versionLog");
                    // Only the first document with this ID is rendered; the break at the end of
                    // this block stops the scan.
                    if (doc_id == id)
                    {
                        attFiles = result[CouchbaseReplicator.dbName].Dictionary.GetArray("mobilefiles");
                        if (attFiles != null)
                        {
                            // An empty array hides the attachment section, but the empty list is
                            // still built and bound below.
                            if (attFiles.Count == 0)
                            {
                                attachment.IsVisible = false;
                            }
                            // Converts the Couchbase array into FilesModel items; a null result
                            // leaves fileModelList unset and the list view without a source.
                            flist = AttachmentFileModel.GetFilesModelList(attFiles);
                            if (flist != null)
                            {
                                // A new collection is created for this document and then bound, so
                                // the list view shows exactly this procedure's files in array
                                // order.
                                fileModelList = new ObservableCollection<FilesModel>();
                                foreach (var item in flist)
                                {
                                    fileModelList.Add(item);
                                }
                                att_FileList.ItemsSource = fileModelList;
                            }
                        }
                        else
                        {
                            // No mobilefiles property: the attachment section is hidden and
                            // fileModelList stays null.
                            attachment.IsVisible = false;
                        }
                        // responsibilities and definitions are arrays of dictionaries; a missing
                        // array leaves the matching list empty.
                        var responsibilities = result[CouchbaseReplicator.dbName].Dictionary.GetArray("responsibilities");
                        if (responsibilities != null)
                        {
                            // Each entry is cast to DictionaryObject, so an entry of another type
                            // throws and ends the load through the outer catch.
                            foreach (var item in responsibilities)
                            {
                                var props = ((DictionaryObject)item).ToList();
                                // Linear search over the entry's key/value pairs; the first
                                // responsibility key wins.
                                for (int a = 0; a < props.Count; a++)
                                {
                                    if (props[a].Key == "responsibility")
                                    {
                                        res = props[a].Value.ToString();
                                        break;
                                    }
                                }
                                // One Responsibilities entry is added per array item, in array
                                // order.
                                respons.Add(new Responsibilities()
                                {
                                    responsibility = res
                                });
                            }
                        }
                        var definitions = result[CouchbaseReplicator.dbName].Dictionary.GetArray("definitions");
                        if (definitions != null)
                        {
                            foreach (var item in definitions)
                            {
                                // Term and definition are looked up in two separate passes over
                                // the same key list, each taking the first matching key.
                                var props = ((DictionaryObject)item).ToList();
                                for (int a = 0; a < props.Count; a++)
                                {
                                    if (props[a].Key == "definition")
                                    {
                                        def = props[a].Value.ToString();
                                        break;
                                    }
                                }
                                for (int a = 0; a < props.Count; a++)
                                {
                                    if (props[a].Key == "term")
                                    {
                                        tm = props[a].Value.ToString();
                                        break;
                                    }
                                }
                                // Rows in the rendered Term/Definition table follow this array
                                // order.
                                defin.Add(new Definitions()
                                {
                                    term = tm,
                                    definition = def
                                });
                            }
                        }
                        // Page 1 markup: the shared CSS from the GetCssStyle service is inlined
                        // into a style block, followed by a bordered table with the title as a
                        // centred heading and again as a Title row.
                        HtmlWebViewSource htmlSource = new HtmlWebViewSource();
                        StringBuilder html = new StringBuilder();
                        html.Append("<html>");
                        html.Append("<head>");
                        html.Append("<meta charset =\"utf-8\"/>");
                        html.Append("<meta name= \"viewport\" content=\"width = device - width\">");
                        html.Append("<style type =\"text/css\">");
                        // DependencyService.Get resolves the platform implementation at run time.
                        // If none is registered it returns null, the GetCSS call throws, and the
                        // outer catch ends the load.
                        html.Append(DependencyService.Get<GetCssStyle>().GetCSS());
                        html.Append("</style>");
                        html.Append("</head>");
                        html.Append("<body>");
                        html.Append("<div>");
                        html.Append("<table class=\"table table-bordered table-condensed\" style=\"width: 100 %; margin: 0px\">");
                        html.Append("<tbody>");
                        html.Append("<tr>");
                        html.Append("<td colspan=\"4\">");
                        html.Append("<table class=\"table table-condensed\" style=\"width: 100 %; margin: 0px; border: 0px\">");
                        html.Append("<tr>");
                        html.Append("<td class=\"text-center\">");
                        html.Append("<h2><b>");
                        // The title and processAndSteps text are appended as is, so any markup
                        // stored in them is rendered rather than shown as text.
                        html.Append(doc_title);
                        html.Append("</b></h2>");
                        html.Append("</td>");
                        html.Append("</tr>");
                        html.Append("</table>");
                        html.Append("</td>");
                        html.Append("</tr>");
                        html.Append("<tr>");
                        html.Append("<td colspan=\"2\">");
                        html.Append("<label>Title:</label>");
                        html.Append("</td>");
                        html.Append("<td colspan =\"2\" class=\"text-left\">");
                        html.Append("<span>");
                        html.Append(doc_title);
                        html.Append("</span>");
                        html.Append("</td>");
                        html.Append("</tr>");
                        html.Append("<tr>");
                        html.Append("<td colspan =\"4\">");
                        html.Append("</td>");
                        html.Append("</tr>");
                        // The steps section is added only when processAndSteps has text; a null or
                        // empty value leaves page 1 with only the title rows.
                        if (!String.IsNullOrEmpty(doc_proAndSteps))
                        {
                            html.Append("<tr>");
                            html.Append("<td colspan=\"4\">");
                            html.Append("<label>Procedure and Steps</label>");
                            html.Append("</td>");
                            html.Append("</tr>");
                            html.Append("<tr>");
                            html.Append("<td colspan =\"4\" style=\"text-align: justify;\">");
                            html.Append(doc_proAndSteps);
                            html.Append("</td></tr>");
                            html.Append("<tr>");
                        }

                        html.Append("</tbody>");
                        html.Append("</table>");
                        html.Append("</div>");
                        html.Append("</body>");
                        html.Append("</html>");
                        ReportHtmlstring = html.ToString();
                        // The second page is built only if at least one list has entries. For
                        // example, 3 definitions and 0 responsibilities give a page holding just
                        // the definitions table.
                        if ((defin.Count > 0 && defin != null) || (respons.Count > 0 && respons != null))
                        {
                            // Same head and inlined CSS as page 1, so both pages share one look.
                            HtmlWebViewSource htmlSource1 = new HtmlWebViewSource();
                            StringBuilder box = new StringBuilder();
                            box.Append("<html>");
                            box.Append("<head>");
                            box.Append("<meta charset =\"utf-8\"/>");
                            box.Append("<meta name= \"viewport\" content=\"width = device - width\">");
                            box.Append("<style type =\"text/css\">");
                            box.Append(DependencyService.Get<GetCssStyle>().GetCSS());
                            box.Append("</style>");
                            box.Append("</head>");
                            box.Append("<body>");
                            box.Append("<div>");
                            box.Append("<table class=\"table table-bordered table-condensed\" style=\"width: 100 %; margin: 0px\">");
                            box.Append("<tbody>");
                            // Definitions block: a centred heading, then a Term/Definition table
                            // with one row per entry, each cell spanning two of four columns.
                            if (defin.Count > 0 && defin != null)
                            {
                                box.Append("<td colspan =\"4\">");
                                box.Append("<table class=\"table table-condensed\" style=\"width: 100 %; margin: 0px; border: 0px\">");
                                box.Append("<tr>");
                                box.Append("<td class=\"text-center\">");
                                box.Append("<h2><b>Defination</b></h2>");
                                box.Append("</td>");
                                box.Append("</tr>");
                                box.Append("</table>");
                                box.Append("</td>");
                                box.Append("</tr>");
                                box.Append("<tr>");
                                box.Append("<td colspan =\"4\">");
                                // page-break-before:always asks print layouts to start this table
                                // on a new page.
                                box.Append("<table class=\"table table-bordered table-condensed\" style=\"width: 100 %; margin: 0px; page-break-before:always\">");
                                box.Append("<tbody><tr>");
                                box.Append("<td colspan =\"2\" class=\"text-center\">");
                                box.Append("<label>Term</label>");
                                box.Append("</td><td colspan =\"2\" class=\"text-center\">");
                                box.Append("<label>Defination</label>");
                                box.Append("</td></tr>");
                                foreach (var v in defin)
                                {
                                    box.Append("<tr>");
                                    box.Append("<td colspan =\"2\" class=\"text-left\">");
                                    box.Append("<span>");
                                    box.Append(v.term);
                                    box.Append("</span>");
                                    box.Append("</td>");
                                    box.Append("<td colspan =\"2\" class=\"text-left\">");
                                    box.Append("<span>");
                                    box.Append(v.definition);
                                    box.Append("</span>");
                                    box.Append("</td></tr>");
                                }
                                box.Append("</tbody></table></td></tr>");
                            }

                            // Responsibilities block: a centred heading, then one full-width row
                            // per entry.
                            if (respons.Count > 0 && respons != null)
                            {
                                box.Append("<tr><td colspan =\"4\">");
                                box.Append("<table class=\"table table-condensed\" style=\"width: 100 %; margin: 0px; border: 0px\">");
                                box.Append("<tr><td class=\"text-center\">");
                                box.Append("<h2><b>Responsibility</b></h2>");
                                box.Append("</td></tr></table></td></tr>");
                                box.Append("<tr><td colspan =\"4\">");
                                box.Append("<table class=\"table table-bordered table-condensed\" style=\"width: 100 %; margin: 0px; page -break-before:always\">");
                                box.Append("<tbody>");
                                foreach (var v in respons)
                                {
                                    box.Append("<tr>");
                                    box.Append("<td colspan =\"4\" class=\"text-left\">");
                                    box.Append("<span>");
                                    box.Append(v.responsibility);
                                    box.Append("</span></td></tr>");
                                }
                                box.Append("</tbody></table></td></tr>");
                            }

                            box.Append("</tbody>");
                            box.Append("</table>");
                            box.Append("</div>");
                            box.Append("</body>");
                            box.Append("</html>");
                            ReportHtmlstring1 = box.ToString();
                        }
                        procedure.BackgroundColor = Color.Transparent;
                        // Each non-empty HTML string becomes one item of the procedure view, so
                        // the view holds one page (title, maybe steps) or two.
                        List<string> htmlList = new List<string>();
                        // Page 1 always has content once a document matches; page 2 is added only
                        // when it was built above.
                        if (!string.IsNullOrEmpty(ReportHtmlstring) && ReportHtmlstring != "")
                        {
                            htmlList.Add(ReportHtmlstring);
                        }
                        if (!string.IsNullOrEmpty(ReportHtmlstring1) && ReportHtmlstring1 != "")
                        {
                            htmlList.Add(ReportHtmlstring1);
                        }
                        // Height rule: 800 when there is any definitions, responsibilities or
                        // steps content, otherwise 250 for a title-only page. For example, a
                        // procedure with steps but no lists still gets 800.
                        if ((defin.Count > 0 && defin != null) || (respons.Count > 0 && respons != null) || !string.IsNullOrEmpty(doc_proAndSteps))
                        {
                            procedure.HeightRequest = 800;
                        }
                        else
                        {
                            procedure.HeightRequest = 250;
                        }
                        
                        procedure.ItemsSource = htmlList;
                        break;
                    }
                }
            }
            catch(Exception e) 
            { 

            }
            // Runs whether or not a document matched or the load failed: the shared Username_list
            // is replaced with an empty list, and then getUsersData is called on a fresh MainPage
            // instance.
            AppData.Username_list = new List<string>();

            MainPage mp = new MainPage();
            mp.getUsersData();
            // GetPermission is async void, so the constructor returns without waiting for the
            // storage check or any prompt.
            this.GetPermission("Storage");
        }

        /// <summary>
        /// Maps a permission name to its Plugin.Permissions type, reads the current status and, if
        /// it is not Granted, asks the user for it. The resulting status is kept only in a local
        /// variable. A null or unlisted name leaves the status at Unknown and matches no request
        /// case, so nothing is asked.
        /// </summary>
        private async void GetPermission(string permissionName)
        {
            // Returns at once while an earlier call is still checking or prompting.
            if (busy == true)
                return;
            busy = true;
            // Unknown is the starting value, so a name that matches no case below counts as not
            // granted.
            var _permission = Plugin.Permissions.Abstractions.PermissionStatus.Unknown;
            if (permissionName != null)
            {
                switch (permissionName)
                {
                    case "Calendar":
                        _permission = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync<Plugin.Permissions.CalendarPermission>();
                        break;
                    case "Camera":
                        _permission = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync<Plugin.Permissions.CameraPermission>();
                        break;
                    case "Contacts":
                        _permission = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync<Plugin.Permissions.ContactsPermission>();
                        break;
                    case "Location":
                        _permission = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync<Plugin.Permissions.LocationPermission>();
                        break;
                    case "LocationAlways":
                        _permission = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync<Plugin.Permissions.LocationAlwaysPermission>();
                        break;
                    case "LocationWhenInUse":
                        _permission = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync<Plugin.Permissions.LocationWhenInUsePermission>();
                        break;
                    case "Microphone":
                        _permission = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync<Plugin.Permissions.MicrophonePermission>();
                        break;
                    case "Phone":
                        _permission = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync<Plugin.Permissions.PhonePermission>();
                        break;
                    case "Reminder":
                        _permission = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync<Plugin.Permissions.RemindersPermission>();
                        break;
                    case "Photos":
                        _permission = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync<Plugin.Permissions.PhotosPermission>();
                        break;
                    case "Sensors":
                        _permission = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync<Plugin.Permissions.SensorsPermission>();
                        break;
                    case "Sms":
                        _permission = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync<Plugin.Permissions.SmsPermission>();
                        break;
                    case "Storage":
                        _permission = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync<Plugin.Permissions.StoragePermission>();
                        break;
                    case "MediaLibrary":
                        _permission = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync<Plugin.Permissions.MediaLibraryPermission>();
                        break;
                }
            }

            // Any status other than Granted leads to the request prompt for the same permission
            // type.
            if (_permission != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {

                if (permissionName != null)
                {
                    switch (permissionName)
                    {
                        case "Calendar":
                            _permission = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionAsync<Plugin.Permissions.CalendarPermission>();
                            break;
                        case "Camera":
                            _permission = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionAsync<Plugin.Permissions.CameraPermission>();
                            break;
                        case "Contacts":
                            _permission = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionAsync<Plugin.Permissions.ContactsPermission>();
                            break;
                        case "Location":
                            _permission = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionAsync<Plugin.Permissions.LocationPermission>();
                            break;
                        case "LocationAlways":
                            _permission = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionAsync<Plugin.Permissions.LocationAlwaysPermission>();
                            break;
                        case "LocationWhenInUse":
                            _permission = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionAsync<Plugin.Permissions.LocationWhenInUsePermission>();
                            break;
                        case "Microphone":
                            _permission = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionAsync<Plugin.Permissions.MicrophonePermission>();
                            break;
                        case "Phone":
                            _permission = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionAsync<Plugin.Permissions.PhonePermission>();
                            break;
                        case "Photos":
                            _permission = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionAsync<Plugin.Permissions.PhotosPermission>();
                            break;
                        case "Sensors":
                            _permission = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionAsync<Plugin.Permissions.SensorsPermission>();
                            break;
                        case "Sms":
                            _permission = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionAsync<Plugin.Permissions.SmsPermission>();
                            break;
                        case "Storage":
                            _permission = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionAsync<Plugin.Permissions.StoragePermission>();
                            break;
                        case "MediaLibrary":
                            _permission = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionAsync<Plugin.Permissions.MediaLibraryPermission>();
                            break;
                    }
                }
            }
            // Cleared only after the request finishes, so a second call made while the system
            // prompt is open returns early.
            busy = false;
        }

        /// <summary>
        /// Sets the offline indicator (test) from the current connectivity, then subscribes to
        /// App's OnConnectionChanged message so later changes are handled while the page is
        /// visible.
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
            // The handler runs on every connectivity message and reads the live connection state
            // instead of anything carried by the message.
            MessagingCenter.Subscribe<App>(this,
                                 "OnConnectionChanged", async (sender) =>
                                 {
                                     try
                                     {
                                         LoginInfoDataAccess _login = new LoginInfoDataAccess();
                                         // When offline, only the offline indicator is shown; no
                                         // dialog or replication work happens.
                                         if (CrossConnectivity.Current.IsConnected)
                                         {
                                             // The loading dialog appears only on reconnect and is
                                             // dismissed in finally, even if restarting
                                             // replication throws.
                                             var loading = await XF.Material.Forms.UI.Dialogs.MaterialDialog.Instance.LoadingDialogAsync(
                                             message: "Please wait...", configuration: AppData.loadingDialogConfiguration);
                                             try
                                             {
                                                 // The indicator is hidden before any replication
                                                 // work, so it clears even if the restart fails.
                                                 test.IsVisible = false;
                                                 // Replication is restarted only from the Stopped,
                                                 // Offline or Error status; any other status is left
                                                 // alone. All three branches do the same work.
                                                 if (AppData.ReplicationStatus == "Stopped")
                                                 {
                                                     // Stored login info supplies sgurl and the
                                                     // credentials; if none is stored, replication is not
                                                     // started.
                                                     var _login1 = _login.GetLoginInfo();
                                                     if (_login1 != null)
                                                     {
                                                         AppData.sgurl = _login1.sgurl;
                                                         CouchbaseReplicator.startCBReplicator(_login1.username, _login1.password);
                                                     }
                                                 }
                                                 else if (AppData.ReplicationStatus == "Offline")
                                                 {
                                                     var _login2 = _login.GetLoginInfo();
                                                     if (_login2 != null)
                                                     {
                                                         AppData.sgurl = _login2.sgurl;
                                                         CouchbaseReplicator.startCBReplicator(_login2.username, _login2.password);
                                                     }
                                                 }
                                                 else if (AppData.ReplicationStatus == "Error")
                                                 {
                                                     var _login3 = _login.GetLoginInfo();
                                                     if (_login3 != null)
                                                     {
                                                         AppData.sgurl = _login3.sgurl;
                                                         CouchbaseReplicator.startCBReplicator(_login3.username, _login3.password);
                                                     }

                                                 }
                                             }
                                             catch (Exception e)
                                             {
                                             }
                                             finally
                                             {
                                                 await loading.DismissAsync();
                                             }
                                         }
                                         else
                                             test.IsVisible = true;

                                     }
                                     catch (Exception)
                                     {
                                     }
                                 });
        }

        /// <summary>
        /// Removes the subscription made in OnAppearing, so the handler does not run while the page
        /// is off screen; each new appearance subscribes again.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
        }

        void attFileList_OnTapped(object sender, ItemTappedEventArgs e)
        {
            // Ignores a tap that carries no item.
            if (e.Item == null)
                return;
            // The async method is not awaited, so the row is deselected at once while the file is
            // still loading.
            LogsAttFileListDisplayDetails(sender, e, fileModelList);
            ((ListView)sender).SelectedItem = null; //de-select the row
        }

        /// <summary>
        /// Looks up the tapped row by file name, classifies its MIME type, loads the content
        /// document from Couchbase by file ID, decodes the base64 content to a local file and then
        /// opens it. Names are compared exactly and the first match is used. Any exception is
        /// written to the console, and the loading dialog is dismissed on every path.
        /// </summary>
        async void LogsAttFileListDisplayDetails(object sender, ItemTappedEventArgs e, ObservableCollection<FilesModel> fileModelList)
        {
            var loading = await XF.Material.Forms.UI.Dialogs.MaterialDialog.Instance.LoadingDialogAsync(
            message: "Loading...", configuration: AppData.loadingDialogConfiguration);
            FileAttachmentsDataAccessService _service = new FileAttachmentsDataAccessService();
            // Matching is by filename, so when two attachments share a name, the first one in the
            // list is opened.
            var _attid = (e.Item as FilesModel).filename;
            String fileId;
            var _fileModelList = fileModelList;
            try
            {
                if (_fileModelList != null)
                {
                    foreach (var fileItem in _fileModelList)
                    {
                        if (!String.IsNullOrEmpty(fileItem.filename) && String.Equals(fileItem.filename, _attid))
                        {
                            bool isImage = false;
                            bool isPdf = false;
                            bool isPlainText = false;
                            bool isRtf = false;
                            bool isDoc = false;
                            bool isDocx = false;
                            bool isOther = false;
                            fileId = fileItem.fileid;
                            string fileType = fileItem.filetype;
                            // Splits the MIME type at the first slash and keeps the slash on the
                            // left. For example, image/png gives index 5, fileType1 image/ and
                            // fileType2 png. With no slash the index is -1, fileType1 is empty and
                            // fileType2 is the whole string. A null filetype throws here and is
                            // caught below.
                            int index = fileType.IndexOf('/');
                            string fileType1 = fileType.Substring(0, index + 1);
                            string fileType2 = fileType.Substring(index + 1);
                            // The major type picks the family: image; application, split further
                            // by subtype into rtf, doc, pdf, docx or other; text; or other. Both
                            // sides of each comparison use the lower-cased value from the file.
                            if (String.Equals(fileType1.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.image)))
                            {
                                isImage = true;
                            }
                            else if (String.Equals(fileType1.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.application)))
                            {
                                if (String.Equals(fileType2.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.rtf)))
                                {
                                    isRtf = true;
                                }
                                else if (String.Equals(fileType2.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.docExt)))
                                {
                                    isDoc = true;
                                }
                                else if (String.Equals(fileType2.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.pdf)))
                                {
                                    isPdf = true;
                                }
                                else if (String.Equals(fileType2.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.docxExt)))
                                {
                                    isDocx = true;
                                }
                                else
                                {
                                    isOther = true;
                                }

                            }
                            else if (String.Equals(fileType1.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.text)))
                            {
                                isPlainText = true;
                            }
                            else
                            {
                                isOther = true;
                            }

                            // The attachment content lives in a separate Couchbase document whose
                            // ID is the file's fileid; if that document is missing, the Document
                            // not found alert is shown instead.
                            var doc = CouchbaseReplicator.database.GetDocument(fileId.ToString());
                            if (doc != null)
                            {
                                // Every property of that document is scanned, and each one whose
                                // key starts with file is decoded and opened, so a document with
                                // several such keys opens several times.
                                var docEnumerator = doc.GetEnumerator();
                                while (docEnumerator.MoveNext())
                                {
                                    var kvr = docEnumerator.Current;
                                    string kvString = kvr.ToString();

                                    // KeyValuePair.ToString prints as [key, value], so characters
                                    // 1 to 4 are the first four letters of the key. A printed pair
                                    // shorter than five characters throws here and lands in the
                                    // catch.
                                    if (kvString.ToLower().Substring(1, 4).Equals("file"))
                                    {

                                        // Strips the 7-character prefix "[file, " and then the
                                        // closing bracket; for example, [file, abc] becomes abc.
                                        // The offset assumes the key is exactly file. Text that is
                                        // not valid base64 makes FromBase64String throw, which is
                                        // caught below.
                                        kvString = kvString.Substring(7);
                                        kvString = kvString.Substring(0, kvString.Length - 1);
                                        byte[] bytes = Convert.FromBase64String(kvString);
                                        string documentPath = String.Empty;
                                        string folderName = String.Empty;
                                        // iOS and all other platforms differ in where the file is
                                        // written and in how non-image types are shown.
                                        if (Device.OS == TargetPlatform.iOS)
                                        {
                                            string jpgFilePath = "";
                                            //get the documents directory path
                                            string pdfPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                                            // Spaces are removed before the name becomes the file
                                            // name; for example, My Doc.pdf is saved as MyDoc.pdf
                                            // in the app's documents folder.
                                            string filename = fileItem.filename.Trim().Replace(" ", string.Empty);
                                            //use that to get the localfilepath
                                            string localFilename = System.IO.Path.Combine(pdfPath, filename);

                                            // An existing file with the same name is deleted and
                                            // rewritten with the freshly decoded bytes.
                                            if (System.IO.File.Exists(localFilename))
                                            {
                                                System.IO.File.Delete(localFilename); //delete the file
                                                System.IO.File.WriteAllBytes(localFilename, bytes);  //set the bytes
                                                jpgFilePath = localFilename;
                                            }
                                            else
                                            {
                                                System.IO.File.WriteAllBytes(localFilename, bytes);  //set the bytes
                                                jpgFilePath = localFilename;
                                            }


                                            documentPath = jpgFilePath;

                                            // iOS routing: images go to LogImageDetailsPage with
                                            // the bytes and an empty path; pdf, text, rtf, doc and
                                            // docx go to LogPdfDetailsPage with the saved path;
                                            // any other type gets an alert.
                                            if (isImage)
                                                await Navigation.PushAsync(new LogImageDetailsPage(fileItem, bytes, ""));
                                            else if (isPdf || isPlainText || isRtf || isDoc || isDocx)
                                                await Navigation.PushAsync(new LogPdfDetailsPage(fileItem, bytes, documentPath));
                                            else

                                                await DisplayAlert("Alert", "The selected file cannot be displayed.", "OK");
                                        }

                                        else
                                        {
                                            // Other platforms write to a fixed folder on external
                                            // storage, creating the parent folder and then the
                                            // subfolder if either is absent; writing there needs
                                            // the storage permission that the constructor asks
                                            // for.
                                            folderName = "/storage/emulated/0/JalteLor_2_0/GenProcedure";
                                            if (!System.IO.Directory.Exists("/storage/emulated/0/JalteLor_2_0"))
                                            {
                                                System.IO.Directory.CreateDirectory("/storage/emulated/0/JalteLor_2_0");

                                            }
                                            if (!System.IO.Directory.Exists(folderName))
                                            {
                                                System.IO.Directory.CreateDirectory(folderName);

                                            }
                                            // Same space-stripping rule as on iOS, and an existing
                                            // file of that name is likewise replaced.
                                            var filename = fileItem.filename.Trim().Replace(" ", string.Empty);
                                            documentPath = System.IO.Path.Combine(folderName, filename);

                                            if (System.IO.File.Exists(documentPath))
                                            {
                                                System.IO.File.Delete(documentPath);
                                                System.IO.File.WriteAllBytes(documentPath, bytes);

                                            }
                                            else
                                            {
                                                System.IO.File.WriteAllBytes(documentPath, bytes);
                                            }
                                            // Routing here: images go to LogImageDetailsPage.
                                            // Text, rtf, doc, docx and unrecognised types open in
                                            // LogPdfDetailsPage when online, and otherwise in an
                                            // external app through the Xamarin.Essentials
                                            // Launcher. PDFs always open in LogPdfDetailsPage.
                                            if (isImage)
                                                await Navigation.PushAsync(new LogImageDetailsPage(fileItem, bytes, ""));
                                            else if (isPlainText || isRtf || isDoc || isDocx || isOther)
                                            {
                                                if (CrossConnectivity.Current.IsConnected)
                                                {
                                                    await Navigation.PushAsync(new LogPdfDetailsPage(fileItem, bytes, documentPath));
                                                }
                                                else
                                                {
                                                    // Hands the saved file to the system, which lets the
                                                    // user pick an installed app to open it.
                                                    await Xamarin.Essentials.Launcher.OpenAsync(new Xamarin.Essentials.OpenFileRequest()
                                                    {
                                                        File = new Xamarin.Essentials.ReadOnlyFile(documentPath)
                                                    });
                                                }
                                            }
                                            else if (isPdf)
                                                await Navigation.PushAsync(new LogPdfDetailsPage(fileItem, bytes, documentPath));
                                            else
                                                await DisplayAlert("Alert", "The selected file cannot be displayed.", "OK");
                                        }
                                    }
                                }

                            }
                            else
                            {
                                // Shown when no Couchbase document exists for the file's fileid.
                                await DisplayAlert("Alert", "Document not found.", "OK");
                            }

                            // Stops after the first matching row, whether or not its document was
                            // found.
                            break;

                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Errors from parsing, decoding, file writes or navigation end up here and are
                // only logged.
                Console.WriteLine("[LogsAttFileListDisplayDetails]: error in getting attached file: {0}", exception.Message);
            }
            finally
            {
                // Dismisses the loading dialog on every path, including errors and the no-match
                // case.
                await loading.DismissAsync();
            }
        }
    }
    
}
