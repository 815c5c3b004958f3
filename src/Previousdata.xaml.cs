/*
 * Shows the results of earlier executions of the selected operator round as HTML tables in a
 * web-view list. The constructor and BindData find the round in AppData.OperatorRoundExecutionList
 * by the selected round id and location. BindData then builds a list of the last
 * previousRoundsCount execution ids, padding it with placeholder text when fewer exist. For each
 * entry it writes one HTML page into the shared builderMember, and real ids go to getdata, which
 * queries the Couchbase Lite database and appends a completion header and item rows into the table
 * BindData opened. OnAppearing starts binding and listens for connectivity messages, restarting
 * replication and rebinding when the device is back online; OnDisappearing drops that
 * subscription.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using Couchbase.Lite;
using Couchbase.Lite.Query;
using Plugin.Connectivity;
using ZalmeDex.CustomControl;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XF.Material.Forms.UI.Dialogs;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Previousdata : ContentPage
    {
        /// <summary>
        /// Position of the selected round in AppData.OperatorRoundExecutionList, refreshed by the
        /// constructor and by each BindData call.
        /// </summary>
        public int ind;
        /// <summary>
        /// Scratch values that getdata overwrites while walking the items of a document. Because
        /// they are fields and not locals, a key missing from one item leaves the value read from
        /// the previous item, or from a previous round, in place.
        /// </summary>
        string indexvalue = "", data = "", commentsdata = "", tagname = "", itemdata = "", areaName = "", equipmentName = "", itemType ="", UserExecutedby="", ExecutedDateTime="";
        /// <summary>
        /// Collects the HTML for every previous round. BindData resets it, opens each page and
        /// table, and getdata appends rows into the table that is currently open, so the two
        /// methods must keep writing to the same builder in that order.
        /// </summary>
        StringBuilder builderMember = new StringBuilder();
        HtmlWebViewSource sourcePublic = new HtmlWebViewSource();
        /// <summary>
        /// Text of the first action entry of the current item; it keeps its old value when an item
        /// has no actionItems key.
        /// </summary>
        string actionitemsdata = "";
        /// <summary>
        /// Ordered entries to render: an execution id, the all-zero GUID literal, or the
        /// placeholder text "Data not generated yet.", which BindData tests for by exact string
        /// comparison.
        /// </summary>
        List<string> previousExecution_id = new List<string>();
        OperatorRoundExecutionModel opRoundExecution = new OperatorRoundExecutionModel();
        /// <summary>
        /// Records the ids that getdata found in the database; it is cleared at the start of each
        /// bind.
        /// </summary>
        List<string> GetDataIDlist = new List<string>();
        /// <summary>
        /// Builds the page and resolves the selected round once; any exception here is swallowed,
        /// so the page still opens and BindData repeats the lookup.
        /// </summary>
        public Previousdata()
        {
            InitializeComponent();
            try
            {
                Title = "Previous Round Data";
                MainPage mainPage = new MainPage();
                mainPage.getUsersData();
                // Matches on both round id and location; FirstOrDefault yields null when nothing
                // matches, which makes BindData throw at its first use of round and leave the view
                // unchanged.
                opRoundExecution = AppData.OperatorRoundExecutionList.Where(s => s.round.id == AppData.selectedOPId && s.round.location == AppData.selectedORlocation).FirstOrDefault();
                int indexedvalue = AppData.OperatorRoundExecutionList.IndexOf(opRoundExecution);
                ind = indexedvalue;
                GetDataIDlist = new List<string>();
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Rebuilds the whole HTML from scratch on each call. It is async void and its callers do
        /// not await it, so it runs alongside them, and its finally block always hides the loading
        /// indicator, even after an exception.
        /// </summary>
        public async void BindData()
        {
            builderMember = new StringBuilder();
            GetDataIDlist = new List<string>();
            previousExecution_id = new List<string>();
            try
            {
                layoutIndicator.IsVisible = true;
                actInd.IsRunning = true;
                actInd.IsEnabled = true;
                // The short delay gives the activity indicator a chance to appear before the
                // synchronous work below, which runs on the same thread.
                await Task.Delay(700);
                opRoundExecution = AppData.OperatorRoundExecutionList.Where(s => s.round.id == AppData.selectedOPId && s.round.location == AppData.selectedORlocation).FirstOrDefault();
                int indexedvalue = AppData.OperatorRoundExecutionList.IndexOf(opRoundExecution);
                ind = indexedvalue;
                var checker = opRoundExecution.round.previousRoundExecuted;
                // When there are at least previousRoundsCount executions, only the most recent
                // ones are taken, newest first. Example: Count 5 and previousRoundsCount 3 make i
                // run 4, 3, 2. A previousRoundsCount of 0 makes the loop run zero times.
                if(opRoundExecution.round.previousRoundExecuted.Count>= opRoundExecution.round.previousRoundsCount) {                        
                    for(int i = opRoundExecution.round.previousRoundExecuted.Count - 1; i >= (opRoundExecution.round.previousRoundExecuted.Count - opRoundExecution.round.previousRoundsCount); i--)
                    {    
                        var previousRoundExecutedItem = opRoundExecution.round.previousRoundExecuted[i].ToString();
                        // Both branches add the id unchanged; the all-zero value is told apart
                        // later, when the HTML is written.
                        if(previousRoundExecutedItem == "00000000-0000-0000-0000-000000000000")
                        {
                            previousExecution_id.Add(previousRoundExecutedItem);
                        }                    
                        else {
                         previousExecution_id.Add(previousRoundExecutedItem);
                        }
                      
                    }
                }
                else           
                {
                 
                    // With fewer executions than required, all of them are taken oldest first and
                    // the rest are padded. Example: Count 1 and previousRoundsCount 3 give
                    // itemtoadd 2, so the list holds one id followed by two placeholders.
                    int itemtoadd = opRoundExecution.round.previousRoundsCount - opRoundExecution.round.previousRoundExecuted.Count;
                    for (int i = 0; i < opRoundExecution.round.previousRoundExecuted.Count; i++)
                    {                         
                        var previousRoundExecutedItem = opRoundExecution.round.previousRoundExecuted[i].ToString();
                        // Any entry whose text is null or empty is replaced by the placeholder, so
                        // it renders as "Data not generated yet." instead of being queried.
                        if (!string.IsNullOrEmpty(opRoundExecution.round.previousRoundExecuted[i].ToString()))
                        {
                            previousExecution_id.Add(previousRoundExecutedItem);
                        }
                        else {
                            previousExecution_id.Add("Data not generated yet.");
                        }
                    }
                  
                 for (int i = 0; i < itemtoadd; i++)  { 
                    previousExecution_id.Add("Data not generated yet.");
                   }
                }
                    // The warning is shown only when there is nothing to render; getdata also
                    // hides it whenever it finds a document.
                    if (previousExecution_id.Count > 0)
                    {
                        warning.IsVisible = false;
                    }
                    else
                    {
                        warning.IsVisible = true;
                    }
                // Each entry becomes a complete html/head/body/table document of its own, appended
                // one after another into the same builder.
                foreach (var previousex in previousExecution_id)
                {
                    List<string> previousRoundList = new List<string>();
                    string ss = string.Empty;
                    // iOS gets a viewport that also pins the initial and maximum scale to 1; other
                    // platforms only set the width.
                    if (Device.OS == TargetPlatform.iOS) {
                        ss = "<meta name='viewport' content='width=device-width,initial-scale=1,maximum-scale=1'/>";
                    }
                    else {
                        ss = "<meta name='viewport' content='width =device-width'>";
                    }
                    
                    builderMember.Append("<html>");
                    builderMember.Append("<head>");
                    builderMember.Append(ss);
                    builderMember.Append("<meta charset =\"utf-8\"/>");
                    builderMember.Append("</head>");
                    builderMember.Append("<body  style=\"text-align: justify;\">");
                    // This table stays open while getdata appends its rows, and it is closed after
                    // the branch below.
                    builderMember.AppendLine("<table =\"\" border=\"1\" cellspacing=\"0\" class=\"table table-bordered table-condensed table-responsive\" style=\"width:100%; \">");
                    // Placeholder entries and the all-zero GUID literal get a single fixed row
                    // without any database query; only other values reach getdata.
                    if (string.Equals(previousex, "Data not generated yet."))
                    {
                        builderMember.AppendLine("<tr><td><b></b></td><td><b>Data not generated yet.</b></td></tr>");
                    }
                    else if (string.Equals(previousex, "00000000-0000-0000-0000-000000000000"))
                    {
                        // previousRoundList is local to this loop pass and is not read afterwards.
                        previousRoundList.Add(previousex);
                        builderMember.AppendLine("<tr><td><b></b></td><td><b>Round Not Completed.</b></td></tr>");
                    }
                    else
                    {
                        getdata(previousex);                                                                   
                    }
                    builderMember.AppendLine("</table>");
                    builderMember.Append("</body>");
                    builderMember.Append("</html>");
                  
                }
                var noDateLabel = "";
                // All pages end up concatenated into one string, and the list view gets a single
                // item that holds all of them.
                noDateLabel = builderMember.ToString();
                webViewMultipleEffects.BackgroundColor = Color.Transparent;
                var htmlSource = new List<string>();
                htmlSource.Add(noDateLabel);
                // The source is cleared before the new one-element list is assigned, so the view
                // is given a fresh collection on every bind.
                webViewMultipleEffects.ItemsSource = null;
                webViewMultipleEffects.ItemsSource = htmlSource;
                return;
            }
            catch (Exception e)
            {
                return;
            }
            finally
            {
                layoutIndicator.IsVisible = false;
                actInd.IsRunning = false;
                actInd.IsEnabled = false;
            }
        }
       
        /// <summary>
        /// Removing the subscription means connectivity changes no longer rebind or restart
        /// replication once the page is hidden.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
        }

        /// <summary>
        /// Starts binding without waiting for it, sets the offline label from the current
        /// connection state, then subscribes to connectivity messages from App.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try {
                BindData();
                if (CrossConnectivity.Current.IsConnected) {
                    test.IsVisible = false;
                }
                else {
                    test.IsVisible = true;
                }
                // Unsubscribing before subscribing keeps one handler registered across repeated
                // appearances of the page.
                MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
                // The handler runs on every "OnConnectionChanged" message from App. When the
                // device is online it shows a loading dialog, restarts replication if needed and
                // rebinds; when it is offline it only shows the offline label.
                MessagingCenter.Subscribe(this, "OnConnectionChanged", async (App sender) => {
                    try
                    {
                        var replStatus = new LoginInfoDataAccess();
                        if (CrossConnectivity.Current.IsConnected)
                        {
                            var loadingDialog = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", configuration: AppData.loadingDialogConfiguration);
                            try
                            {
                                test.IsVisible = false;               
                                           
                                // The replicator is restarted only when the status is "Stopped",
                                // "Offline" or "Error", and only if stored login info exists. In
                                // that case AppData.sgurl is set from the login info before the
                                // start call.
                                if (AppData.ReplicationStatus == "Stopped") { 
                                    var loginInfo = replStatus.GetLoginInfo();
                                    if (loginInfo != null)
                                    {
                                        AppData.sgurl = loginInfo.sgurl;
                                        CouchbaseReplicator.startCBReplicator(loginInfo.username, loginInfo.password);
                                    }
                                }
                                else if (AppData.ReplicationStatus == "Offline")
                                {
                                    var loginInfo = replStatus.GetLoginInfo();
                                    if (loginInfo != null)
                                    {
                                        AppData.sgurl = loginInfo.sgurl;
                                        CouchbaseReplicator.startCBReplicator(loginInfo.username, loginInfo.password);
                                    }
                                }
                                else if (AppData.ReplicationStatus == "Error")
                                {
                                    var loginInfo = replStatus.GetLoginInfo();
                                    if (loginInfo != null)
                                    {
                                        AppData.sgurl = loginInfo.sgurl;
                                        CouchbaseReplicator.startCBReplicator(loginInfo.username, loginInfo.password);
                                    }
                                }
                                // BindData is not awaited, so the dialog below can be dismissed
                                // before the rebuilt HTML is shown.
                                BindData();
                            }
                            catch (Exception e) { 
                            }
                            finally
                            {                        
                                // Dismissing in finally closes the dialog even when the replicator
                                // restart or the rebind throws.
                                await loadingDialog.DismissAsync();
                            }
                        }                                       
                        else
                        {
                           test.IsVisible = true;
                        }
                    }
                    catch (Exception)
                    {
                    }
                });
            }
            catch (Exception e) {
            }
        }
      
        /// <summary>
        /// Looks up one execution document by its "id" property and appends its rows to
        /// builderMember inside the table that BindData opened. It also sets the created_date and
        /// created_by labels, so after a bind they reflect the last round processed that had those
        /// values. Any exception is swallowed, which leaves whatever rows were already appended.
        /// </summary>
        public void getdata(string id)
        {
            // SelectResult.All() returns each row as a dictionary keyed by the data source name,
            // which is why fields are read below through result[CouchbaseReplicator.dbName].
            var query = QueryBuilder.Select(SelectResult.All()).From(DataSource.Database(CouchbaseReplicator.database)).Where(Expression.Property("id").EqualTo(Expression.String(id)));

            try
            {
                
                var oparations = new List<string>();
                var allTagItems = new List<ItemTag>();              
                // AppData.OperatorRoundList is replaced with an empty list on every call.
                AppData.OperatorRoundList = new List<OperatorRoundModel>();
                var row = query.Execute().AllResults();
                // When no document matches, a single "Round Not Completed." row is written instead
                // of the table contents.
                if (row.Count() > 0)
                {
                    // Only the first matching document is used.
                    var result = row[0];
                    result[CouchbaseReplicator.dbName].Dictionary.GetString("id");
                    // The id is recorded here, before the parameter is reused below to hold item
                    // tag ids.
                    GetDataIDlist.Add(id);
                    var result2 = result[CouchbaseReplicator.dbName].Dictionary.GetDictionary("round");
                    var excludedUsers = result[CouchbaseReplicator.dbName].Dictionary.GetArray("channels");                   
                    warning.IsVisible = false;             
                    var executedBy = result[CouchbaseReplicator.dbName].Dictionary.GetString("executedBy");
                    var executionDatetime = result[CouchbaseReplicator.dbName].Dictionary.GetString("executionDatetime");
                    var createdby2 = result2.GetString("createdBy");
                    String itemdate2 = result2.GetString("dateCreated");
                    var executedDatePreset = result[CouchbaseReplicator.dbName].Dictionary.GetString("executedDatePreset");
                    var itemListConvert = new List<RoundItem>();
                    var itemsept = result[CouchbaseReplicator.dbName].Dictionary.GetArray("items");
                    if (itemsept != null)
                    {                      
                        // Every element of "items" must be a DictionaryObject; the foreach cast
                        // throws otherwise, and the catch then ends this round's output.
                        foreach (DictionaryObject toparse in itemsept)
                        {
                            var itemList = new List<RoundItems>();
                            // Each key is found by a linear scan of the item's key/value pairs;
                            // each scan stops at the first match.
                            var list = toparse.ToList();
                            for (int i = 0; i < list.Count; i++)
                            {
                                if (list[i].Key == "areaName")
                                {
                                    if (list[i].Value == null)
                                    {
                                        areaName = "";
                                    }
                                    else
                                    {
                                        areaName = list[i].Value.ToString();
                                    }
                                    break;
                                }
                            }

                            for (int i = 0; i < list.Count; i++)
                            {
                                if (list[i].Key == "equipmentName")
                                {
                                    if (list[i].Value == null)
                                    {
                                        equipmentName = "";
                                    }
                                    else
                                    {
                                        equipmentName = list[i].Value.ToString();
                                    }
                                    break;
                                }
                            }
                            for (int i = 0; i < list.Count; i++)
                            {
                                if (list[i].Key == "itemType")
                                {
                                    if (list[i].Value == null)
                                    {
                                        itemType = "";
                                    }
                                    else
                                    {
                                        itemType = list[i].Value.ToString();
                                    }
                                    break;
                                }
                            }
                            for (int i = 0; i < list.Count; i++)
                            {
                                if (list[i].Key == "itemTag")
                                {
                                    var tagValue = list[i].Value;
                                    // itemTag must be a dictionary; a null or non-dictionary value
                                    // makes this line throw.
                                    var parseTag = ((DictionaryObject)tagValue).ToList();
                                    for (int j = 0; j < parseTag.Count; j++)
                                    {
                                        if (parseTag[j].Key == "tagname")
                                        {
                                            if (parseTag[j].Value == null)
                                            {
                                                tagname = "";
                                            }
                                            else
                                            {
                                                tagname = parseTag[j].Value.ToString();
                                            }
                                            break;
                                        }
                                    }
                                    // The id parameter is overwritten with the tag id. The loop
                                    // stops only at a non-null id, so a null id sets the value to
                                    // an empty string and keeps scanning.
                                    for (int j = 0; j < parseTag.Count; j++)
                                    {
                                        if (parseTag[j].Key == "id")
                                        {
                                            if (parseTag[j].Value == null)
                                            {
                                                id = "";
                                            }
                                            else
                                            {
                                                id = parseTag[j].Value.ToString();
                                                break;
                                            }
                                        }
                                    }
                                    // The tag is added here and again after the item rows are
                                    // parsed; the copy added later is the one attached to the
                                    // RoundItem.
                                    allTagItems.Add(new ItemTag { id = id, tagname = tagname });

                                    break;
                                }
                            }
                            for (int i = 0; i < list.Count; i++)
                            {
                                if (list[i].Key == "items")
                                {
                                    // "items" must be an array of dictionaries, each one row with
                                    // comment, item, data, index and actionItems.
                                    var items = ((Couchbase.Lite.ArrayObject)list[i].Value);
                                    var parse = items;
                                    foreach (DictionaryObject toparse2 in items)
                                    {
                                        var list2 = toparse2.ToList();
                                        for (int j = 0; j < list2.Count; j++)
                                        {
                                            if (list2[j].Key == "comment")
                                            {
                                                // Null comment and data values become empty strings,
                                                // while a null item or index value throws in the
                                                // loops below.
                                                commentsdata = list2[j].Value?.ToString() ?? "";
                                                break;
                                            }
                                        }
                                        for (int j = 0; j < list2.Count; j++)
                                        {
                                            if (list2[j].Key == "item")
                                            {
                                                itemdata = list2[j].Value.ToString();
                                                break;
                                            }
                                        }
                                        for (int j = 0; j < list2.Count; j++)
                                        {
                                            if (list2[j].Key == "data")
                                            {
                                                data = list2[j].Value?.ToString() ?? "";
                                                break;
                                            }
                                        }
                                        for (int j = 0; j < list2.Count; j++)
                                        {
                                            if (list2[j].Key == "index")
                                            {
                                                indexvalue = list2[j].Value.ToString();
                                                break;
                                            }
                                        }
                                        for (int j = 0; j < list2.Count; j++)
                                        {
                                            if (list2[j].Key == "actionItems")
                                            {
                                                // Only the first action entry is kept because of the
                                                // break inside the foreach. An empty array clears
                                                // actionitemsdata.
                                                var actionItems = (ArrayObject)list2[j].Value;
                                                if (actionItems.Count == 0)
                                                {
                                                    actionitemsdata = "";
                                                    break;
                                                }
                                                else
                                                {                                                    
                                                    foreach (var action in actionItems)
                                                    {
                                                        // oparations is created once per call, so every
                                                        // RoundItems gets the same list, and it gathers the
                                                        // first action of every item in the round.
                                                        oparations.Add(action.ToString());
                                                        actionitemsdata = action.ToString();
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        // index must parse as a whole number; Convert.ToInt32
                                        // throws on other text, and the catch then skips the rest
                                        // of the document.
                                        itemList.Add(new RoundItems { item = itemdata, index = Convert.ToInt32(indexvalue), comment = commentsdata, data = data,
                                            actionItems = oparations, actionItem = actionitemsdata
                                        });
                                    }
                                    break;
                                }
                            }
                            var tagItem = new ItemTag();
                            allTagItems.Add(new ItemTag { id = id, tagname = tagname});
                            // The loop leaves tagItem as the last entry in allTagItems, which is
                            // the one added just above, holding the current id and tagname.
                            for (int i = 0; i < allTagItems.Count; i++)
                            {
                                tagItem = allTagItems[i];
                            }
                            itemListConvert.Add(new RoundItem
                            {
                                areaName = areaName,
                                itemType = itemType,
                                equipmentName = equipmentName,
                                items = itemList,
                                itemTag= tagItem
                            });
                        }
                    }
                    // This break and the header row are written inside the open table, ahead of
                    // the item rows.
                    builderMember.AppendLine("</br>");
                    // The executor id is matched against AppData.RegisterUser by Id. With no
                    // match, or an empty executedBy, UserExecutedby keeps the name set for an
                    // earlier round.
                    if (!string.IsNullOrEmpty(executedBy))
                    {
                        for (int i = 0; i < AppData.RegisterUser.Count; i++)
                        {
                            if (executedBy == AppData.RegisterUser[i].Id)
                            {
                                var userCompletedRound = AppData.RegisterUser[i].FirstName + " " + AppData.RegisterUser[i].LastName;
                                UserExecutedby = userCompletedRound;
                            }
                        }
                    }
                    if(!string.IsNullOrEmpty(executionDatetime))
                    {
                        var createdDatePreset = executionDatetime.ToString();
                        var dateOnly = createdDatePreset.Split(new string[] { "T" }, StringSplitOptions.None)[0];
                        // The execution time is parsed with Convert.ToDateTime and printed in
                        // invariant culture as month/day/year and 24-hour hours.minutes, with a
                        // dot between the hours and minutes. Text that cannot be parsed throws.
                        ExecutedDateTime = Convert.ToDateTime(executionDatetime).ToString("MM/dd/yyyy HH.mm", CultureInfo.InvariantCulture);
                    }
                    // User names and dates are HTML-encoded, so any markup characters in them show
                    // up as literal text.
                    builderMember.AppendLine("<tr=\"border=\"1\"><b>Completed By:</b>" + WebUtility.HtmlEncode(UserExecutedby) + "<b></br></b> <b>Completion Date:</b> " + WebUtility.HtmlEncode(ExecutedDateTime) + "</tr>");
                    for (int i = 0; i < itemListConvert.Count; i++)
                    {
                        // Items whose itemType is exactly "Section Title:test section" get an
                        // empty spacer row instead of a header row, but still get the column
                        // headings and item rows below.
                        if (itemListConvert[i].itemType == "Section Title:test section")
                        {
                            builderMember.AppendLine("<tr><td><b></br></td></tr>");
                        }
                        else
                        {
                            // areaName and itemType are joined with no separator. For example, "A"
                            // and "Pump" print as "APump:", followed by the equipment name and the
                            // tag name.
                            builderMember.AppendLine("<tr><td><b>" + WebUtility.HtmlEncode(itemListConvert[i].areaName) + WebUtility.HtmlEncode(itemListConvert[i].itemType) + ":</b></td><td >" + WebUtility.HtmlEncode(itemListConvert[i].equipmentName) + "</td><td>| Item Tag:</td><td>" + WebUtility.HtmlEncode(itemListConvert[i].itemTag.tagname) + "</td></tr>");
                        }
                        // Each area gets its own heading row for the four columns Items, Data,
                        // Comments and Follow-up Action?.
                        builderMember.AppendLine("<tr><td><b>Items:</b></td><td><b>Data</b></td><td ><b>Comments</b></td><td><b>Follow-up Action?</b></td></tr>");
                        for (int j = 0; j < itemListConvert[i].items.Count; j++)
                        {
                            // One row per item, with every value HTML-encoded so that text stored
                            // in the document cannot inject markup into the page.
                            builderMember.AppendLine("<tr><td>" + WebUtility.HtmlEncode(itemListConvert[i].items[j].item) + "</td><td>" + WebUtility.HtmlEncode(itemListConvert[i].items[j].data) + "</td><td >" + WebUtility.HtmlEncode(itemListConvert[i].items[j].comment) + "</td><td><div><div><div ><span>" + WebUtility.HtmlEncode(itemListConvert[i].items[j].actionItem) + "</span></div></div></div></td></tr>");
                        }
                    }
                    if (!string.IsNullOrEmpty(itemdate2))
                    {
                        var createdDatePreset = itemdate2.ToString();
                        var dateOnly = createdDatePreset.Split(new string[] { "T" }, StringSplitOptions.None)[0];
                        // Only the date part is shown, formatted month/day/year in invariant
                        // culture.
                        created_date.Text = "Date Created: " + Convert.ToDateTime(itemdate2).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                    }
                    if (!string.IsNullOrEmpty(createdby2))
                    {
                        // Like the executor, the creator is resolved to a first and last name
                        // through AppData.RegisterUser; with no match the label keeps its previous
                        // text.
                        for (int i = 0; i < AppData.RegisterUser.Count; i++)
                        {
                            if (createdby2 == AppData.RegisterUser[i].Id)
                            {
                               var createdby = AppData.RegisterUser[i].FirstName + " " + AppData.RegisterUser[i].LastName;
                               created_by.Text = "Created By: "+ createdby;
                            }
                        }
                    }
                    
                }
                else
                {
                    // This row goes into the open table, so BindData still closes the table and
                    // page after it.
                    builderMember.AppendLine("<tr><td><b>Round Not Completed.</b></td></tr>");
                }
            }
            catch (Exception e) { }
        }
    }


}
