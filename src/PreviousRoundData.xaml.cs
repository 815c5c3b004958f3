/*
 * Shows the stored results of earlier executions of the currently selected operator round as HTML
 * inside a web view list. BindData finds the round execution matching AppData's selected id and
 * location and decides which previous execution ids to show. For each id it writes a small HTML
 * document into the shared builderMember. getdata queries the local Couchbase Lite database for
 * one execution and appends that execution's table rows to the same builder. OnAppearing runs
 * BindData and subscribes to connection changes, restarting replication and rebinding when the
 * device comes back online; OnDisappearing removes that subscription.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;
using Couchbase.Lite.Query;
using Couchbase.Lite;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using XF.Material.Forms.UI.Dialogs;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreviousRoundData : ContentPage
    {
        /// <summary>
        /// Position of the selected execution in AppData.OperatorRoundExecutionList, or -1 when
        /// none matches. The constructor sets it and each BindData sets it again.
        /// </summary>
        public int ind;
        /// <summary>
        /// Scratch values that getdata fills while scanning a document's items. Because they are
        /// fields, a key missing from one entry leaves the value read from an earlier entry or an
        /// earlier call.
        /// </summary>
        string indexvalue = "";
        string data = "";
        string commentsdata = "";
        string tagname = "";
        string itemdata = "";
        string areaName = "";
        /// <summary>
        /// Display name and formatted time for the "Completed By" line. Like the other scratch
        /// fields, they keep their last value when a document has no matching executedBy user or no
        /// executionDatetime.
        /// </summary>
        string UserExecutedby = "";
        string ExecutedDateTime = "";
        string equipmentName = "";
        string itemType = "";
        /// <summary>
        /// Shared HTML output. BindData resets it and writes each document's frame, and getdata
        /// appends the rows that go between the table tags.
        /// </summary>
        StringBuilder builderMember = new StringBuilder();
        string actionitemsdata = "";
        /// <summary>
        /// Ids of the previous executions to display, in display order, possibly padded with
        /// placeholder text.
        /// </summary>
        List<string> previousExecution_id = new List<string>();
        OperatorRoundExecutionModel opRoundExecution = new OperatorRoundExecutionModel();
        /// <summary>
        /// Ids that getdata actually found in the database during the current BindData pass.
        /// </summary>
        List<string> GetDataIDlist = new List<string>();

        public PreviousRoundData()
        {
            InitializeComponent();

            try
            {
                this.Title = "Previous Round Data";
                // A MainPage is created only to call getUsersData; the instance is not kept after
                // this call.
                MainPage m = new MainPage();
                m.getUsersData();

                // FirstOrDefault yields null when nothing matches both selectedOPId and
                // selectedORlocation. IndexOf then gives -1. Any failure here is swallowed by the
                // empty catch.
                opRoundExecution = AppData.OperatorRoundExecutionList.Where(s => s.round.id == AppData.selectedOPId && s.round.location == AppData.selectedORlocation).FirstOrDefault();
                int index = AppData.OperatorRoundExecutionList.IndexOf(opRoundExecution);
                ind = index;
                GetDataIDlist = new List<string>();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Rebuilds the whole HTML list from scratch. Because it is async void, callers can't await
        /// it. Exceptions end in the empty catch, so a failure leaves the previous list or a
        /// partial build without any message.
        /// </summary>
        public async void BindData()
        {
            // Both are reset so that repeated calls, on first appearance and again on each
            // reconnect, don't append to HTML left from an earlier pass.
            builderMember = new StringBuilder();
            GetDataIDlist = new List<string>();


            try
            {
                layoutIndicator.IsVisible = true;
                actInd.IsRunning = true;
                actInd.IsEnabled = true;

                // Waits 700 ms before reading the data, with the indicator already visible during
                // the wait.
                await Task.Delay(700);


                // The execution is looked up again because AppData's selection is read fresh on
                // every call. With no match, opRoundExecution is null, the following lines throw
                // into the catch, and ItemsSource stays as it was.
                opRoundExecution = AppData.OperatorRoundExecutionList.Where(s => s.round.id == AppData.selectedOPId && s.round.location == AppData.selectedORlocation).FirstOrDefault();
                int index = AppData.OperatorRoundExecutionList.IndexOf(opRoundExecution);
                ind = index;
                var opPrevExec = opRoundExecution.round.previousRoundExecuted;

                // When at least previousRoundsCount ids are stored, the newest ones are taken by
                // walking backwards from the end. Example: with 5 ids and a count of 3, the loop
                // visits indices 4, 3 and 2, so the most recent id comes first; a count of 0
                // visits none.
                if (opRoundExecution.round.previousRoundExecuted.Count >= opRoundExecution.round.previousRoundsCount)
                {
                    previousExecution_id = new List<string>();
                    for (int count = opRoundExecution.round.previousRoundExecuted.Count - 1; count >= (opRoundExecution.round.previousRoundExecuted.Count - opRoundExecution.round.previousRoundsCount); count--)
                    {
                        string compareValue = opRoundExecution.round.previousRoundExecuted[count].ToString();
                        // The entry is added unchanged whether or not it equals this literal; the
                        // literal only matters later, when rendering.
                        if (compareValue == "00000000-0000-0000-0000-000000000000")
                        {
                            previousExecution_id.Add(compareValue);
                        }
                        else
                        {
                            previousExecution_id.Add(compareValue);
                        }
                    }

                }
                else
                {
                    // With fewer stored ids than requested, the ids are listed in stored order and
                    // then padded. Example: 1 id and a count of 3 give remainingCount 2, so the
                    // list is that id followed by two "Data not generated yet." entries.
                    int remainingCount = opRoundExecution.round.previousRoundsCount - opRoundExecution.round.previousRoundExecuted.Count;
                    previousExecution_id = new List<string>();
                    for (int count = 0; count < opRoundExecution.round.previousRoundExecuted.Count; count++)
                    {
                        string compareValue = opRoundExecution.round.previousRoundExecuted[count].ToString();
                        // Empty entries are replaced by the same placeholder text used for
                        // padding, so both render the same message row.
                        if (!string.IsNullOrEmpty(opRoundExecution.round.previousRoundExecuted[count].ToString()))
                        {
                            previousExecution_id.Add(compareValue);
                        }
                        else
                        {
                            previousExecution_id.Add("Data not generated yet.");
                        }
                    }

                    for (int count = 0; count < remainingCount; count++)
                    {
                        previousExecution_id.Add("Data not generated yet.");
                    }

                }
                // The list is empty only when previousRoundsCount is zero or less, because the
                // padding branch always yields at least one entry.
                if (previousExecution_id.Count > 0)
                {
                    warning.IsVisible = false;
                }
                else
                {
                    warning.IsVisible = true;
                }

                // Each entry produces its own complete html document in the builder, and all of
                // them end up concatenated into one string.
                foreach (var item in previousExecution_id)
                {
                    List<string> warningList = new List<string>();
                    String _webviewport = string.Empty;

                    // The viewport tag differs per platform; on iOS it also fixes the initial and
                    // maximum scale at 1.
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        _webviewport = "<meta name='viewport' content='width=device-width,initial-scale=1,maximum-scale=1'/>";
                    }
                    else
                    {
                        _webviewport = "<meta name='viewport' content='width =device-width'>";
                    }

                    builderMember.Append(@"<html>");
                    builderMember.Append(@"<head>");
                    builderMember.Append(_webviewport);
                    builderMember.Append(@"<meta charset =""utf-8""/>");
                    builderMember.Append("</head>");
                    builderMember.Append("<body  style=\"text-align: justify;\">");
                    // Every row for this entry goes between this opening tag and the closing tag
                    // below, including the rows that getdata appends.
                    builderMember.AppendLine(@"<table ="""" border=""1"" cellspacing=""0"" class=""table table-bordered table-condensed table-responsive"" style=""width:100%; "">");
                    // Placeholder entries get a message row, entries equal to the literal below
                    // get a "Round Not Completed." row, and any other value is treated as a
                    // document id and looked up.
                    if (string.Equals(item, "Data not generated yet."))
                    {
                        builderMember.AppendLine("<tr><td><b></b></td><td><b>Data not generated yet.</b></td></tr>");
                    }
                    else if (item == "00000000-0000-0000-0000-000000000000")
                    {
                        warningList.Add(item);
                        builderMember.AppendLine("<tr><td><b></b></td><td><b>Round Not Completed.</b></td></tr>");
                    }
                    else
                    {
                        // getdata catches its own exceptions, so one bad document doesn't stop the
                        // remaining entries from rendering.
                        getdata(item);
                    }
                    builderMember.AppendLine("</table>");
                    builderMember.Append("</body>");
                    builderMember.Append("</html>");
                }

              
                // The concatenated documents are placed in a single-item list, so
                // webViewMultipleEffects shows one entry holding all of them. ItemsSource is
                // cleared before the new list is assigned.
                String htmlSource = "";
                htmlSource = builderMember.ToString();
                webViewMultipleEffects.BackgroundColor = Color.Transparent;
                List<String> warningText = new List<string>();
                warningText.Add(htmlSource);
                webViewMultipleEffects.ItemsSource = null;
                webViewMultipleEffects.ItemsSource = warningText;

            }
            catch (Exception err)
            {

            }
            finally
            {
                // This runs whether binding completed or threw, so the indicator never stays on.
                layoutIndicator.IsVisible = false;
                actInd.IsRunning = false;
                actInd.IsEnabled = false;
            }



        }

        /// <summary>
        /// Looks up one execution document by id and appends its HTML rows to builderMember. It
        /// also sets the created_date and created_by labels and hides the warning. Rows are
        /// appended only after every item has been parsed, so a parse failure caught below leaves
        /// no rows at all for that document.
        /// </summary>
        public void getdata(string id)
        {



            // SelectResult.All nests each document under the database name, which is why every
            // field is read through result[CouchbaseReplicator.dbName].
            var query = QueryBuilder.Select(SelectResult.All())
                       .From(DataSource.Database(CouchbaseReplicator.database))
                      .Where(Couchbase.Lite.Query.Expression.Property("id").EqualTo(Couchbase.Lite.Query.Expression.String(id)));

            try
            {
                List<string> actionitems = new List<string>();
                List<ItemTag> itemTag = new List<ItemTag>();
                // Every call replaces AppData.OperatorRoundList with an empty list.
                AppData.OperatorRoundList = new List<OperatorRoundModel>();
                List<Result> results = query.Execute().AllResults();

                if (results.Count() > 0)
                {
                    // Only the first match is used if several documents share the id.
                    Result result = results[0];
                    string dID = result[CouchbaseReplicator.dbName].Dictionary.GetString("id");
                    // The requested id is recorded here, before the id parameter is reused further
                    // down to hold item tag ids.
                    GetDataIDlist.Add(id);
                    // If the document has no round dictionary, _round is null and the GetString
                    // calls below throw, so nothing is appended for this document.
                    DictionaryObject _round = result[CouchbaseReplicator.dbName].Dictionary.GetDictionary("round");

                    var doc_channels = result[CouchbaseReplicator.dbName].Dictionary.GetArray("channels");

                    warning.IsVisible = false;




                    string executedBy = result[CouchbaseReplicator.dbName].Dictionary.GetString("executedBy");
                    string executionDatetime = result[CouchbaseReplicator.dbName].Dictionary.GetString("executionDatetime");
                    string createdBy = _round.GetString("createdBy");
                    string dateCreated = _round.GetString("dateCreated");
                    string executedDatePreset = result[CouchbaseReplicator.dbName].Dictionary.GetString("executedDatePreset");
                    string previousRoundsCount = result[CouchbaseReplicator.dbName].Dictionary.GetString("previousRoundsCount");

                    List<RoundItem> roundItems = new List<RoundItem>();
                    // Each element of items describes one area or equipment entry, with its tag
                    // and nested readings.
                    ArrayObject _items = result[CouchbaseReplicator.dbName].Dictionary.GetArray("items");
                    if (_items != null)
                    {
                        foreach (DictionaryObject item in _items)
                        {
                            List<RoundItems> list = new List<RoundItems>();
                            // The dictionary is turned into key/value pairs and scanned once per
                            // key. A null value becomes an empty string.
                            var _dictList = item.ToList();
                            for (int i = 0; i < _dictList.Count; i++)
                            {
                                if (_dictList[i].Key == "areaName")
                                {
                                    if (_dictList[i].Value == null)
                                    {
                                        areaName = "";
                                    }
                                    else
                                    {
                                        areaName = _dictList[i].Value.ToString();
                                    }
                                    break;
                                }
                            }

                            for (int i = 0; i < _dictList.Count; i++)
                            {
                                if (_dictList[i].Key == "equipmentName")
                                {
                                    if (_dictList[i].Value == null)
                                    {
                                        equipmentName = "";
                                    }
                                    else
                                    {
                                        equipmentName = _dictList[i].Value.ToString();
                                    }
                                    break;
                                }
                            }

                            for (int i = 0; i < _dictList.Count; i++)
                            {
                                if (_dictList[i].Key == "itemType")
                                {
                                    if (_dictList[i].Value == null)
                                    {
                                        itemType = "";
                                    }
                                    else
                                    {
                                        itemType = _dictList[i].Value.ToString();
                                    }
                                    break;
                                }
                            }

                            for (int i = 0; i < _dictList.Count; i++)
                            {
                                if (_dictList[i].Key == "itemTag")
                                {
                                    // A null or non-dictionary itemTag value throws here, which
                                    // abandons the whole document.
                                    DictionaryObject _dict = (DictionaryObject)_dictList[i].Value;

                                    var _dictListInner = _dict.ToList();
                                    for (int j = 0; j < _dictListInner.Count; j++)
                                    {
                                        if (_dictListInner[j].Key == "tagname")
                                        {
                                            if (_dictListInner[j].Value == null)
                                            {
                                                tagname = "";
                                            }
                                            else
                                            {
                                                tagname = _dictListInner[j].Value.ToString();
                                            }
                                            break;
                                        }
                                    }

                                    // From here on, the id parameter holds the tag id rather than
                                    // the document id. A null tag id sets it to empty while the
                                    // scan continues.
                                    for (int j = 0; j < _dictListInner.Count; j++)
                                    {
                                        if (_dictListInner[j].Key == "id")
                                        {
                                            if (_dictListInner[j].Value == null)
                                            {
                                                id = "";
                                            }
                                            else
                                            {
                                                id = _dictListInner[j].Value.ToString();
                                                break;
                                            }
                                        }
                                    }
                                    // Another ItemTag with the same values is added after the
                                    // readings below, and only the last one in the list is used.
                                    itemTag.Add(new ItemTag { id = id, tagname = tagname });
                                    break;
                                }
                            }

                            for (int i = 0; i < _dictList.Count; i++)
                            {
                                // Each element of the nested items array becomes one RoundItems
                                // reading.
                                if (_dictList[i].Key == "items")
                                {
                                    var _dictarray = (ArrayObject)_dictList[i].Value;
                                    foreach (var input in _dictarray)
                                    {
                                        var _dictListInner = ((DictionaryObject)input).ToList();
                                        for (int j = 0; j < _dictListInner.Count; j++)
                                        {
                                            if (_dictListInner[j].Key == "comment")
                                            {
                                                // Only the comment tolerates a null value. A null
                                                // item, data or index throws on ToString and
                                                // abandons the whole document.
                                                commentsdata = _dictListInner[j].Value?.ToString() ?? "";
                                                break;
                                            }
                                        }
                                        for (int j = 0; j < _dictListInner.Count; j++)
                                        {
                                            if (_dictListInner[j].Key == "item")
                                            {
                                                itemdata = _dictListInner[j].Value.ToString();
                                                break;
                                            }
                                        }

                                        for (int j = 0; j < _dictListInner.Count; j++)
                                        {
                                            if (_dictListInner[j].Key == "data")
                                            {
                                                data = _dictListInner[j].Value.ToString();
                                                break;
                                            }
                                        }
                                        for (int j = 0; j < _dictListInner.Count; j++)
                                        {
                                            if (_dictListInner[j].Key == "index")
                                            {
                                                indexvalue = _dictListInner[j].Value.ToString();
                                                break;
                                            }
                                        }
                                        // Only the first action item is kept: it is added to
                                        // actionitems and becomes actionItem. An empty array
                                        // resets actionItem to "". If the key is missing, the
                                        // value from the previous reading stays.
                                        for (int j = 0; j < _dictListInner.Count; j++)
                                        {
                                            if (_dictListInner[j].Key == "actionItems")
                                            {
                                                var _dictarrayInner = (ArrayObject)_dictListInner[j].Value;
                                                if (_dictarrayInner.Count == 0)
                                                {
                                                    actionitemsdata = "";
                                                    break;
                                                }
                                                else
                                                {

                                                    foreach (var actionInputs in _dictarrayInner)
                                                    {
                                                        actionitems.Add(actionInputs.ToString());
                                                        actionitemsdata = actionInputs.ToString();
                                                        break;
                                                    }

                                                }
                                            }
                                        }
                                        // actionitems is created once per getdata call, so every
                                        // RoundItems built in this call shares that one list.
                                        // Convert.ToInt32 throws FormatException on a non-numeric
                                        // index, which ends the document without rows.
                                        list.Add(new RoundItems { item = itemdata, index = Convert.ToInt32(indexvalue), comment = commentsdata, data = data, actionItems = actionitems, actionItem = actionitemsdata });

                                    }
                                    break;
                                }
                            }
                            ItemTag it = new ItemTag();
                            // The loop leaves it as the last entry of itemTag, which is always the
                            // entry added on this line, carrying the current id and tagname.
                            itemTag.Add(new ItemTag { id = id, tagname = tagname });

                            for (var j = 0; j < itemTag.Count; j++)
                            {
                                it = itemTag[j];
                            }

                            roundItems.Add(new RoundItem
                            {
                                areaName = areaName,
                                itemType = itemType,
                                equipmentName = equipmentName,
                                items = list,
                                itemTag = it
                            });

                        }
                    }

                    // Output for the document starts only here, after all items have been
                    // collected into roundItems.
                    builderMember.AppendLine("</br>");
                    if (!string.IsNullOrEmpty(executedBy))
                    {
                        int j = 0;
                        // The last RegisterUser whose Id matches wins. With no match,
                        // UserExecutedby keeps whatever value it already had.
                        for (; j < AppData.RegisterUser.Count; j++)
                        {
                            if (executedBy == AppData.RegisterUser[j].Id)
                            {
                                var _name = AppData.RegisterUser[j].FirstName + " " + AppData.RegisterUser[j].LastName;
                                UserExecutedby = _name;
                            }
                        }

                    }

                    if (!string.IsNullOrEmpty(executionDatetime))
                    {
                        string[] Subs = executionDatetime.ToString().Split('T');
                        // Convert.ToDateTime parses with the current culture. The result is
                        // written as month/day/year plus 24-hour hours and minutes separated by a
                        // dot, so five past two in the afternoon shows as 14.05.
                        ExecutedDateTime = Convert.ToDateTime(executionDatetime).ToString("MM/dd/yyyy HH.mm", CultureInfo.InvariantCulture);
                    }
                    // Stored values here and below are HTML-encoded, so characters such as < and &
                    // appear as text rather than as markup.
                    builderMember.AppendLine(@"<tr=""border=""1""><b>Completed By:</b>" + WebUtility.HtmlEncode(UserExecutedby) + "<b></br></b> <b>Completion Date:</b> " + WebUtility.HtmlEncode(ExecutedDateTime) + "</tr>");

                    for (int i = 0; i < roundItems.Count; i++)
                    {

                        // An itemType equal to this exact literal gets a blank row in place of the
                        // area, equipment and tag header.
                        if (roundItems[i].itemType == "Section Title:test section")
                        {
                            builderMember.AppendLine("<tr><td><b></br></td></tr>");
                        }
                        else
                        {
                            builderMember.AppendLine("<tr><td><b>" + WebUtility.HtmlEncode(roundItems[i].areaName) + WebUtility.HtmlEncode(roundItems[i].itemType) + ":</b> </td> <td >" + WebUtility.HtmlEncode(roundItems[i].equipmentName) + "</td><td>" + "| Item Tag:" + "</td><td>" + WebUtility.HtmlEncode(roundItems[i].itemTag.tagname) + "</td></tr>");
                        }

                        // Each entry gets a column header row followed by one row per reading.
                        builderMember.AppendLine(@"<tr ><td ><b >" + "Items:" + "</b></td>" + @"<td ><b >" + "Data" + "</b></td><td ><b>" + "Comments" + "</b></td>" + @"<td ><b >" + "Follow-up Action?" + "</b></td></tr>");
                        for (int j = 0; j < roundItems[i].items.Count; j++)
                        {
                            builderMember.AppendLine("<tr><td>" + WebUtility.HtmlEncode(roundItems[i].items[j].item) + "</td><td>" + WebUtility.HtmlEncode(roundItems[i].items[j].data) + "</td>" + "<td >" + WebUtility.HtmlEncode(roundItems[i].items[j].comment) + "</td>" + "<td><div>" + "<div>" + "<div >" + "<span>" + WebUtility.HtmlEncode(roundItems[i].items[j].actionItem) + "</span>" + "</div>" + "</div>" + "</div>" + "</td></tr>");
                        }
                    }

                    // The labels belong to the whole page, so when several previous rounds are
                    // shown, the last document processed sets them. A creator with no match in
                    // RegisterUser leaves created_by unchanged.
                    if (!string.IsNullOrEmpty(dateCreated))
                    {
                        string[] Subs = dateCreated.ToString().Split('T');
                        created_date.Text = "Date Created: " + Convert.ToDateTime(dateCreated).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                    }

                    if (!string.IsNullOrEmpty(createdBy))
                    {

                        for (int i = 0; i < AppData.RegisterUser.Count; i++)
                        {
                            if (createdBy == AppData.RegisterUser[i].Id)
                            {
                                var _name = AppData.RegisterUser[i].FirstName + " " + AppData.RegisterUser[i].LastName;
                                created_by.Text = "Created By: " + _name;
                            }
                        }


                    }

                }
                else
                {
                    // When no document has this id, a single row is written and the id is not
                    // added to GetDataIDlist.
                    builderMember.AppendLine("<tr><td><b>Round Not Completed.</b></td></tr>");

                }
            }
            catch (Exception err)
            {
            }
        }
        protected override void OnAppearing()
        {

            base.OnAppearing();
            try
            {

                // BindData is not awaited. It returns at its first await, so the connectivity
                // check below runs while binding continues.
                BindData();


                // The test element is visible only when the device is offline at the moment the
                // page appears.
                if (CrossConnectivity.Current.IsConnected)
                {
                    test.IsVisible = false;
                }
                else
                {
                    test.IsVisible = true;
                }

                // Handles connection changes broadcast by App. The subscription is removed in
                // OnDisappearing, so the handler runs only while the page is showing.
                MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", async (sender) =>
                {
                    try
                    {
                        LoginInfoDataAccess loginInfoDataAccess = new LoginInfoDataAccess();


                        if (CrossConnectivity.Current.IsConnected)
                        {

                            // The dialog covers the replication restart and rebinding, and the
                            // finally block dismisses it even if restarting throws.
                            IMaterialModalPage loadingIndicator = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", configuration: AppData.loadingDialogConfiguration);

                            try
                            {
                                test.IsVisible = false;
                                // The replicator is restarted only for these three statuses, each
                                // in the same way from the stored login info. Without stored login
                                // info nothing is restarted, but the page is still rebound.
                                if (AppData.ReplicationStatus == "Stopped")
                                {
                                    LoginInfo info = loginInfoDataAccess.GetLoginInfo();
                                    if (info != null)
                                    {
                                        AppData.sgurl = info.sgurl;
                                        CouchbaseReplicator.startCBReplicator(info.username, info.password);
                                    }
                                }
                                else if (AppData.ReplicationStatus == "Offline")
                                {
                                    LoginInfo info = loginInfoDataAccess.GetLoginInfo();
                                    if (info != null)
                                    {
                                        AppData.sgurl = info.sgurl;
                                        CouchbaseReplicator.startCBReplicator(info.username, info.password);
                                    }
                                }
                                else if (AppData.ReplicationStatus == "Error")
                                {
                                    LoginInfo info = loginInfoDataAccess.GetLoginInfo();
                                    if (info != null)
                                    {
                                        AppData.sgurl = info.sgurl;
                                        CouchbaseReplicator.startCBReplicator(info.username, info.password);
                                    }
                                }
                                // Rebinding is not awaited, so the dialog can close before the new
                                // data appears.
                                BindData();
                            }
                            catch (Exception)
                            {


                            }
                            finally
                            {
                                await loadingIndicator.DismissAsync();
                            }

                        }

                        else
                        {
                            // When the connection drops, test is shown again.
                            test.IsVisible = true;
                        }
                        loginInfoDataAccess = null;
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

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Pairs with the Subscribe in OnAppearing, so a hidden page no longer rebinds or
            // restarts replication on connection changes.
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
        }

    }
}
