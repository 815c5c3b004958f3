/*
 * Shows the process safety details of one equipment record. The constructor stores the document id
 * and equipment type. GetData then queries the Couchbase Lite database for documents of that type
 * and keeps only the one whose id matches. From it, GetData fills
 * AppData.Process_SafetyInformation_Specialty and two lists of P&ID titles and ids. BindData
 * writes that shared list into the labels and an HTML table of extra fields. OnAppearing toggles
 * an offline indicator and, on a connection-change message, restarts replication when needed
 * before repeating GetData and BindData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XF.Material.Forms.UI.Dialogs;
using Couchbase.Lite.Query;
using XF.Material.Forms.UI.Dialogs.Configurations;
using Couchbase.Lite;
using ZalmeDex.CustomControl;
using Plugin.Connectivity;
using System.Text;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PSISpecialty : ContentPage
    {
        /// <summary>
        /// The document id to match against Meta.ID. Equipment serves both as the documentType
        /// filter and as the value BindData compares with "Specialty".
        /// </summary>
        String Keyid = "";
        String Equipment = "";
        /// <summary>
        /// Service names looked up by a stored one-based code, so the order of the Add calls below
        /// defines what each code means.
        /// </summary>
        List<string> servicelist;
        private string pandID_Id = "";
        /// <summary>
        /// Holds one inner list per matching document that has a pAndId array. The titles here and
        /// the ids in lst_lstPAndId_id come from the same array elements, and both are passed to
        /// PandIdData.GetPidList.
        /// </summary>
        private List<List<string>> lst_lstPAndId_pandId = new List<List<string>>();
        private List<List<string>> lst_lstPAndId_id = new List<List<string>>();
        /// <summary>
        /// GetData runs synchronously and fills the shared data before BindData starts. BindData is
        /// async void and is not awaited, so the constructor returns while the extra-field table
        /// may still be waiting on its delay.
        /// </summary>
        public PSISpecialty(string Key,string equipment)
        {
            InitializeComponent();
            Keyid = Key;
            this.Equipment = equipment;

            lbl_Specialtypid.Text = "P&ID: ";
            servicelist = new List<string>();
            // Code "1" maps to Ammonia at index 0, and code "12" maps to Butane at index 11.
            servicelist.Add("Ammonia");
            servicelist.Add("Ethylene Glycol");
            servicelist.Add("Propylene Glycol");
            servicelist.Add("Steam");
            servicelist.Add("Water");
            servicelist.Add("Other");
            servicelist.Add("NG Condensate");
            servicelist.Add("NG Liquids");
            servicelist.Add("Caustic");
            servicelist.Add("Acid");
            servicelist.Add("Propane");
            servicelist.Add("Butane");
            GetData();
            BindData();
        }
        public void GetData()
        {

            #region Title
            Title = "Process Safety Information";
            #endregion

            // Selects the whole document plus its id, so each result holds the document under the
            // database-name key and the id at index 1.
            IQuery stateQuery = QueryBuilder.Select(SelectResult.All(),
                                                   SelectResult.Expression(Meta.ID))
                                .From(DataSource.Database(CouchbaseReplicator.database))
                                .Where(Expression.Property("documentType")
                                .EqualTo(Expression.String(Equipment)));


            try
            {
                /* fetch data  */
                List<Result> queryresult = stateQuery.Execute().AllResults();
                // The shared list and the P&ID lists are reset only after the query has run. If
                // the query throws, their earlier contents stay in place and the exception is
                // swallowed.
                AppData.Process_SafetyInformation_Specialty = new List<SpecialtyItem>();
                lst_lstPAndId_id.Clear();
                lst_lstPAndId_pandId.Clear();
                foreach (var items in queryresult)
                {
                    List<FieldModel> lstFieldModel = new List<FieldModel>();
                    List<string> _lstpandId = new List<string>();
                    List<string> _lstidList = new List<string>();
                    string id = items[1].ToString();// to fetch 2nd array value 
                    // Every document of this type is returned, but only the one whose id matches
                    // the page's id becomes a SpecialtyItem.
                    if (Keyid == id)
                    {
                        string tagno = items[CouchbaseReplicator.dbName].Dictionary.GetString("tagNo");
                        var d = items[CouchbaseReplicator.dbName].Dictionary.GetArray("pAndId");
                        // Without a pAndId array nothing is added to the outer lists, and the item
                        // gets an empty title list.
                        if (d != null)
                        {

                            _lstpandId = new List<string>();
                            _lstidList = new List<string>();
                            foreach (DictionaryObject val in d)
                            {
                                // Each array element is read as key/value pairs. Only the
                                // pandID_Title and id keys are kept; any other key is ignored.
                                var list = val.ToList<KeyValuePair<string, object>>();
                                for (int i = 0; i < list.Count; i++)
                                {
                                    if (list[i].Key == "pandID_Title")
                                    {
                                        _lstpandId.Add(list[i].Value.ToString());
                                    }
                                    else if (list[i].Key == "id")
                                    {
                                        _lstidList.Add(list[i].Value.ToString());

                                    }
                                }




                            }
                            lst_lstPAndId_id.Add(_lstidList);
                            lst_lstPAndId_pandId.Add(_lstpandId);
                        }
                        string gendescription = items[CouchbaseReplicator.dbName].Dictionary.GetString("genDescription");
                        string service = items[CouchbaseReplicator.dbName].Dictionary.GetString("service");
                        string otherService = items[CouchbaseReplicator.dbName].Dictionary.GetString("otherService");
                        var others = items[CouchbaseReplicator.dbName].Dictionary.GetArray("others");
                        // Each entry of others becomes one FieldModel. The two loops take the
                        // first non-null fieldname and the first non-null value, leaving an empty
                        // string when a key is missing or null.
                        if (others != null && others.Count > 0)
                        {

                            foreach (DictionaryObject val in others)
                            {
                                var list = val.ToList<KeyValuePair<string, object>>();
                                string field = ""; string valuedata = "";
                                for (int i = 0; i < list.Count; i++)
                                {
                                    if (list[i].Key == "fieldname")
                                    {
                                        if (list[i].Value != null)
                                        {
                                            field = list[i].Value.ToString();
                                            break;
                                        }
                                    }
                                }
                                for (int i = 0; i < list.Count; i++)
                                {
                                    if (list[i].Key == "value")
                                    {
                                        if (list[i].Value != null)
                                        {
                                            valuedata = list[i].Value.ToString();
                                            break;
                                        }
                                    }
                                }
                                FieldModel model = new FieldModel
                                {
                                    fieldname = field,
                                    value = valuedata
                                };


                                lstFieldModel.Add(model);
                            }

                        }
                        // The item's pAndId holds only titles; the matching ids are kept
                        // separately in lst_lstPAndId_id.
                        AppData.Process_SafetyInformation_Specialty.Add(new SpecialtyItem
                        {
                            tagNo = tagno,
                            pAndId = _lstpandId,
                            genDescription = gendescription,
                            service = service,
                            otherService = otherService,
                            others = lstFieldModel
                        });

                    }

                }
            }
            catch (Exception ex)
            {
            }



        }
        /// <summary>
        /// Async void, so callers continue at the first await, and errors are handled only by the
        /// catch here. Any exception stops binding for the remaining items.
        /// </summary>
        public async void BindData()
        {
            try
            {
                #region Specialty
                // For any other equipment type nothing is bound, and the Specialty section is not
                // made visible here.
                if (Equipment == "Specialty")
                {
                    Specialty.IsVisible = true;

                    // Each item overwrites the same labels, so when there are several items the
                    // last one is what shows.
                    for (var k = 0; k < AppData.Process_SafetyInformation_Specialty.Count; k++)
                    {
                        SpecialtyItem data = AppData.Process_SafetyInformation_Specialty[k];

                        // Built from all the P&ID lists rather than from data, so the result is
                        // the same on every iteration.
                        string strpid_List1 = PandIdData.GetPidList(AppData.pandIDdata, lst_lstPAndId_id, lst_lstPAndId_pandId);

                        SpecialtyPid.Text =strpid_List1;

                        Specialtytagno.Text = data.tagNo;

                        if (!string.IsNullOrEmpty(data.service))
                        {
                            // Values longer than two characters are shown as written. Shorter
                            // values are treated as a one-based code into servicelist.
                            if (data.service.Length > 2)
                            {
                                SpecialtyService.Text = data.service;
                            }
                            else
                            {
                                // A non-numeric or out-of-range code such as "0" or "13" throws.
                                // The outer catch absorbs it, so the description and field table
                                // are left unset.
                                SpecialtyService.Text = servicelist[Convert.ToInt32(data.service) - 1];
                                if (!string.IsNullOrEmpty(data.service))
                                {
                                    // Other, Acid and Caustic append otherService in parentheses.
                                    // For example, code "9" gives index 8, which is Caustic, so
                                    // with otherService "50%" the text becomes Caustic(50%).
                                    if (servicelist[Convert.ToInt32(data.service) - 1] == "Other")
                                    {
                                        SpecialtyService.Text = servicelist[Convert.ToInt32(data.service) - 1] + "(" + data.otherService + ")";
                                    }
                                    else if (servicelist[Convert.ToInt32(data.service) - 1] == "Acid")
                                    {
                                        SpecialtyService.Text = servicelist[Convert.ToInt32(data.service) - 1] + "(" + data.otherService + ")";
                                    }
                                    else if (servicelist[Convert.ToInt32(data.service) - 1] == "Caustic")
                                    {
                                        SpecialtyService.Text = servicelist[Convert.ToInt32(data.service) - 1] + "(" + data.otherService + ")";
                                    }
                                    else
                                    {
                                        SpecialtyService.Text = servicelist[Convert.ToInt32(data.service) - 1];
                                    }
                                }
                            }
                        }
                        SpecialtyDescription.Text = data.genDescription;

                        #region Binding the data to the Listview in the Specialty field..
                        // The spinner appears and a 700 ms pause runs before the HTML is built.
                        // The finally block hides the spinner only after the whole loop ends.
                        if (data.others.Count > 0)
                        {
                            layoutIndicator.IsVisible = true;
                            actInd.IsRunning = true;
                            actInd.IsEnabled = true;

                            await Task.Delay(700);
                            string htmlstring = getHtmlstring(data.others);
                            
                            webViewAdditionFields.BackgroundColor = Color.Transparent;

                            // The whole table is one string, placed as the single item of the
                            // ItemsSource.
                            List<String> lst = new List<String> {
                                htmlstring
                            };

                            webViewAdditionFields.ItemsSource = lst;
                        }
                        else
                        {
                            webViewAdditionFields.IsVisible = false;
                        }
                        #endregion
                    }


                }
                #endregion
            }
            catch (Exception ex)
            {
            }
            finally
            {
                // Runs after both success and a caught exception, so the spinner is cleared either
                // way.
                layoutIndicator.IsVisible = false;
                actInd.IsRunning = false;
                actInd.IsEnabled = false;
            }
        }
        /// <summary>
        /// Wraps the encoded rows in a complete HTML page with a bordered, full-width table.
        /// Returns null if building the rows throws.
        /// </summary>
        private string getHtmlstring(List<FieldModel> fieldsdata)
        {
            string Conshistoryhtmljson = null;

            string htmldata = "";
            var device = Device.OS;

            try
            {
                htmldata = getAdditionalsfieldsHtmlRowsDataAsHtmlString(fieldsdata);

                Conshistoryhtmljson = "<!DOCTYPE html><html style='font-family:Arial'><head><style>table {border-collapse:collapse;width: 100 %;}td, th {border:1px solid #dddddd;text-align: left;padding: 2px;}</style> </head> <body> <table style='width:100%' cellpadding = '0' cellspacing = '0'>" + htmldata + " </ table ></ body ></ html >";
            }
            catch (Exception)
            {
            }
            return Conshistoryhtmljson;

        }
        #region For Additional fields
        /// <summary>
        /// HTML-encodes each name and value and appends one two-cell row. For fieldname "A&amp;B"
        /// and value "5", the row contains A&amp;amp;B and 5. Returns null for an empty list,
        /// because the result is assigned only inside the loop.
        /// </summary>
        private string getAdditionalsfieldsHtmlRowsDataAsHtmlString(List<FieldModel> models)
        {
            string history_fields = null;
            string fieldname = "";
            string fieldvalue = "";
            StringBuilder sb = new StringBuilder();
            string rowHtmlFormat = "<tr><td align=\"left\"> " + fieldname + "</td><td align=\"left\"> " + fieldvalue + "</td></tr>";
            try
            {
                foreach (FieldModel model in models)
                {
                    fieldname = System.Net.WebUtility.HtmlEncode(model.fieldname);
                    fieldvalue = System.Net.WebUtility.HtmlEncode(model.value);
                    rowHtmlFormat = "<tr><td align=\"left\"> " + fieldname + "</td><td align=\"left\"> " + fieldvalue + "</td></tr>";
                    sb.Append(rowHtmlFormat);
                    history_fields = sb.ToString();
                }

            }
            catch
            {

            }
            return history_fields;
        }

        #endregion

        #region Onappearing Call
        // used to know the connection the change..
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // Resets the label prefix on each appearance.
                lbl_Specialtypid.Text = "P&ID: ";

                #region Connection Change
                // The test element serves as an offline indicator: it is hidden while connected
                // and shown otherwise.
                if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {
                    test.IsVisible=false;
                }
                else
                {
                    test.IsVisible = true;
                   
                }

                #endregion

                // Registered on every appearance, with Application.Current as the subscriber. The
                // handler runs when App sends OnConnectionChanged.
                Xamarin.Forms.MessagingCenter.Subscribe<App>(Xamarin.Forms.Application.Current, "OnConnectionChanged", async (sender) =>
                {
                    try
                    {
                        LoginInfoDataAccess lg = new LoginInfoDataAccess();

                        /* If Replication is not yet intialized when the device got rebooted */
                        if (CrossConnectivity.Current.IsConnected)
                        {
                            var dialog = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", AppData.loadingDialogConfiguration);
                            try
                            {
                                this.test.IsVisible = false;

                                // Replication restarts with the stored credentials when the status
                                // is Stopped, Offline or Error. Any other status leaves it alone,
                                // and a missing stored login skips the restart.
                                if (AppData.ReplicationStatus == "Stopped")
                                {
                                    /* fetch login details in local db */
                                    LoginInfo lgdata = lg.GetLoginInfo();
                                    if (lgdata != null)
                                    {
                                        /* store url in appdata for later use */
                                        AppData.sgurl = lgdata.sgurl;
                                        CouchbaseReplicator.startCBReplicator(lgdata.username, lgdata.password);
                                    }
                                }
                                else if (AppData.ReplicationStatus == "Offline")
                                {
                                    /* fetch login details in local db */
                                    LoginInfo lgdata = lg.GetLoginInfo();
                                    if (lgdata != null)
                                    {
                                        /* store url in appdata for later use */
                                        AppData.sgurl = lgdata.sgurl;
                                        CouchbaseReplicator.startCBReplicator(lgdata.username, lgdata.password);

                                    }
                                }
                                else if (AppData.ReplicationStatus == "Error")
                                {
                                    /* fetch login details in local db */
                                    LoginInfo lgdata = lg.GetLoginInfo();
                                    /* store url in appdata for later use */
                                    if (lgdata != null)
                                    {
                                        AppData.sgurl = lgdata.sgurl;
                                        CouchbaseReplicator.startCBReplicator(lgdata.username, lgdata.password);
                                    }


                                }

                                // Reloads from the local database and rebinds. BindData is not
                                // awaited, so the dialog can close while its delayed table step is
                                // still pending.
                                GetData();
                                BindData();
                            }
                            catch (Exception ex)
                            {

                            }
                            finally
                            {
                                // Dismissed in finally, so the loading dialog closes even when the
                                // restart or reload throws.
                                await dialog.DismissAsync();
                            }
                        }
                        else
                        {
                            this.test.IsVisible = true;
                        }

                        lg = null;
                    }
                    catch (Exception)
                    {
                    }
                });
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
