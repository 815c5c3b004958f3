/*
 * Shows the recorded results of earlier executions of the selected operator round as swipeable
 * pages, one page per previous execution. BindData finds the round in
 * AppData.OperatorRoundExecutionList by the selected id and location. It takes up to
 * previousRoundsCount execution ids from the end of previousRoundExecuted, newest first, and pads
 * with a placeholder string when there are fewer. It then builds one ContentPage per id, and
 * getdata supplies each page's HTML table by querying the Couchbase Lite database for that id.
 * OnAppearing rebuilds the pages and subscribes to connection-change messages that may restart
 * replication and rebuild again; OnDisappearing removes that subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
using System.Net;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Couchbase.Lite;
using Couchbase.Lite.Query;
using ZalmeDex.Helpers;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using Plugin.Connectivity;
using XF.Material.Forms.UI.Dialogs;

namespace ZalmeDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreviousRoundSwipeView : CarouselPage
    {
        /// <summary>
        /// Position of the matched execution in AppData.OperatorRoundExecutionList, set once in the
        /// constructor.
        /// </summary>
        public int ind;
        /// <summary>
        /// Scratch fields written while getdata walks a document's items. They keep their last
        /// value between items and between calls, so an item lacking one of these keys carries the
        /// value parsed before it.
        /// </summary>
        string indexvalue = "";
        string data = "";
        string commentsdata = "";
        string tagname = "";
        string itemdata = "";
        string areaName = "";
        string UserExecutedby = "";
        string ExecutedDateTime = "";
        string equipmentName = "";
        string itemType = "";
        /// <summary>
        /// Replaced with a fresh builder at the start of each getdata call and handed back in the
        /// tuple, so each page keeps its own HTML.
        /// </summary>
        StringBuilder builderMember = new StringBuilder();
        /// <summary>
        /// True only when no execution ids were gathered. The page-change handler checks it and
        /// does nothing on the single notice page.
        /// </summary>
        bool isEmpty;
        /// <summary>
        /// Number of pages built; also the highest StyleId, which the page-change handler compares
        /// against.
        /// </summary>
        int previousroundCount = 0;
        string actionitemsdata = "";
        /// <summary>
        /// Execution ids in newest-first order, possibly padded with the text "Data not generated
        /// yet.", which getdata treats as a marker rather than an id.
        /// </summary>
        List<string> previousExecution_id = new List<string>();
        OperatorRoundExecutionModel opRoundExecution = new OperatorRoundExecutionModel();
        /// <summary>
        /// Collects the ids of documents getdata found; it is reset here in the constructor, not on
        /// each rebind.
        /// </summary>
        List<string> GetDataIDlist = new List<string>();
        string Round_Title = "";
        string Due_Date = "";
        string Date_RoundCreated = "";
        string RoundCreatedBy = "";
        string frequencyUnit = "";

        /// <summary>
        /// Stores the round title, creation date, creator id and frequency unit for later page
        /// building. The creation date and creator id are formatted and resolved to a name in
        /// getdata. Any exception is swallowed, leaving the fields as far as they were set.
        /// </summary>
        public PreviousRoundSwipeView(string roundtitle, string date_created, string created_by,string fre_unit)
        {
            InitializeComponent();
            try{

                Title = "Previous Round Data";
                Round_Title = roundtitle;
                Date_RoundCreated = date_created;
                RoundCreatedBy = created_by;
                frequencyUnit = fre_unit;

                // A MainPage is created here only to call getUsersData before OnAppearing builds
                // the pages.
                MainPage main = new MainPage();
                main.getUsersData();

                // Takes the first execution whose round matches both the selected id and the
                // selected location. FirstOrDefault gives null when nothing matches, and IndexOf
                // then reports the position of a null entry or -1.
                opRoundExecution = AppData.OperatorRoundExecutionList.Where(s => s.round.id == AppData.selectedOPId && s.round.location == AppData.selectedORlocation).FirstOrDefault();
                int rindex = AppData.OperatorRoundExecutionList.IndexOf(opRoundExecution);
                ind = rindex;
                GetDataIDlist = new List<string>();
            }
            catch(Exception ex)
            {
            }
        }

        /// <summary>
        /// Rebuilds every page each time the view appears, so documents replicated while it was
        /// hidden are shown.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // BindData only appends pages, so the old ones are cleared first; without this
                // each appearance would add a duplicate set.
                Children.Clear();
                BindData();

                // Runs whenever App sends "OnConnectionChanged". When connected, a replication
                // status of Stopped, Offline or Error restarts the replicator from the saved login
                // before rebuilding. Any other status value goes straight to the rebuild. When
                // disconnected, the pages are rebuilt from the local database only.
                MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", async (sender) =>
                {
                    try
                    {
                        LoginInfoDataAccess lida = new LoginInfoDataAccess();
                        if (CrossConnectivity.Current.IsConnected)
                        {
                            // The loading dialog covers the restart and rebuild; the finally block
                            // dismisses it even if either throws.
                            var mdp = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", configuration: AppData.loadingDialogConfiguration);
                            try
                            {
                                // The three status branches do the same thing: read the saved
                                // login, copy its sgurl into AppData, then start the replicator
                                // with the saved username and password.
                                if (AppData.ReplicationStatus == "Stopped")
                                {
                                    LoginInfo loginpass = lida.GetLoginInfo();
                                    // With no saved login the restart is skipped, but the rebuild
                                    // below still runs.
                                    if (loginpass != null)
                                    {
                                        AppData.sgurl = loginpass.sgurl;
                                        CouchbaseReplicator.startCBReplicator(loginpass.username, loginpass.password);
                                    }
                                }
                                else if (AppData.ReplicationStatus == "Offline")
                                {
                                    LoginInfo loginpass = lida.GetLoginInfo();
                                    if (loginpass != null)
                                    {
                                        AppData.sgurl = loginpass.sgurl;
                                        CouchbaseReplicator.startCBReplicator(loginpass.username, loginpass.password);
                                    }
                                }
                                else if (AppData.ReplicationStatus == "Error")
                                {
                                    LoginInfo loginpass = lida.GetLoginInfo();
                                    if (loginpass != null)
                                    {
                                        AppData.sgurl = loginpass.sgurl;
                                        CouchbaseReplicator.startCBReplicator(loginpass.username, loginpass.password);
                                    }
                                }
                                Children.Clear();
                                BindData();
                            }
                            catch (Exception)
                            {
                            }
                            finally
                            {
                                await mdp.DismissAsync();
                            }
                        }
                        else
                        {
                            Children.Clear();
                            BindData();
                        }
                    }
                    catch (Exception)
                    {
                    }
                });
            }
            catch (Exception ex)
            {
            }
            finally
            {
                // Set in finally so the title is restored even when binding throws.
                Title = "Previous Round Data";
            }
        }

        /// <summary>
        /// Pairs with the Subscribe in OnAppearing so connection changes stop rebuilding this page
        /// while it is hidden.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
        }
        /// <summary>
        /// Picks which executions to show, then adds one page per id. In the first branch, executed
        /// = [a,b,c,d,e] with count 3 gives i = 4, 3, 2, so the ids are e, d, c. In the second
        /// branch, executed = [a,b] with count 4 gives b, a, followed by two placeholder strings.
        /// Only the second branch replaces empty entries with the placeholder.
        /// </summary>
        public void BindData()
        {
            try
            {
                // Looked up again on every bind. If nothing matches, opRoundExecution is null and
                // the next line throws into the catch, leaving the carousel with no pages.
                opRoundExecution = AppData.OperatorRoundExecutionList.Where(s => s.round.id == AppData.selectedOPId && s.round.location == AppData.selectedORlocation).FirstOrDefault();
                List<string> executed = opRoundExecution.round.previousRoundExecuted;
                int count = opRoundExecution.round.previousRoundsCount;
                previousExecution_id = new List<string>();
                if (executed.Count >= count)
                {
                    for (int i = executed.Count - 1; i >= executed.Count - count; i--)
                        previousExecution_id.Add(executed[i]);
                }
                else
                {
                    for (int i = executed.Count - 1; i >= 0; i--)
                        previousExecution_id.Add(string.IsNullOrEmpty(executed[i]) ? "Data not generated yet." : executed[i]);
                    for (int i = executed.Count; i < count; i++)
                        previousExecution_id.Add("Data not generated yet.");
                }
                // previousroundCount is 0 only when previousRoundsCount is 0 or negative. With an
                // empty executed list and a positive count, the second branch adds count
                // placeholders, so some pages are still built.
                previousroundCount = previousExecution_id.Count;
                isEmpty = previousroundCount == 0;
                if (isEmpty)
                {
                    // A single notice page with no StyleId stands in for the carousel when there
                    // is nothing to show.
                    Children.Add(new ContentPage { Title = Round_Title, BackgroundColor = Color.White, Content = new Label { Text = "*Previous Round Not Completed.", FontSize = 20, TextColor = Color.Red } });
                }
                // StyleId holds the 1-based page position as text, which
                // PreviousRoundSwipeView_CurrentPageChanged parses back into a number.
                for (int i = 0; i < previousroundCount; i++)
                {
                    // One database query per page, run in order. Item1 is the HTML, Item2 the
                    // creator's name and Item3 the formatted creation date; both of the last two
                    // come from constructor values, so they are the same on every page.
                    var roundData = getdata(previousExecution_id[i]);
                    Children.Add(new ContentPage
                    {
                        StyleId = (i + 1).ToString(),
                        Title = Round_Title,
                        BackgroundColor = Color.White,
                        Content = new StackLayout
                        {
                            Margin = new Thickness(5),
                            Children =
                            {
                                new Label { Text = Round_Title + " (" + (i + 1) + " / " + previousroundCount + ")", FontSize = 16, FontAttributes = FontAttributes.Bold, TextColor = Color.Black },
                                new CustomControl.AutoWebView { Source = new HtmlWebViewSource { Html = roundData.Item1.ToString() }, VerticalOptions = LayoutOptions.FillAndExpand },
                                new Label { Text = "Date Created: " + roundData.Item3, TextColor = Color.FromHex("#EE7600"), FontAttributes = FontAttributes.Bold, FontSize = 15 },
                                new Label { Text = "Created: " + roundData.Item2, TextColor = Color.FromHex("#EE7600"), FontAttributes = FontAttributes.Bold, FontSize = 15 }
                            }
                        }
                    });
                }
                // Removing before adding keeps exactly one handler attached however many times
                // BindData runs.
                CurrentPageChanged -= PreviousRoundSwipeView_CurrentPageChanged;
                CurrentPageChanged += PreviousRoundSwipeView_CurrentPageChanged;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Builds a complete HTML document for one execution id and returns it together with the
        /// round creator's name, the round creation date as MM/dd/yyyy, and the round due date from
        /// the document. If anything throws, the catch returns whatever has been built so far. That
        /// can be a partly written HTML body with empty strings for the other values.
        /// </summary>
        public Tuple<StringBuilder, string, string, string> getdata(string id)
        {
            builderMember = new StringBuilder();
            string DateColumn = "";
            string CreatedBy = "";
            string roundDueDate = "";
            // Selects all properties of documents whose "id" property equals the given id. Each
            // result row nests the document under the database name, which is why it is read back
            // through CouchbaseReplicator.dbName.
            var query = QueryBuilder.Select(SelectResult.All())
                                    .From(DataSource.Database(CouchbaseReplicator.database))
                                    .Where(Expression.Property("id").EqualTo(Expression.String(id)));
            try
            {
                List<string> Columns = new List<string>();
                List<ItemTag> itemtagList = new List<ItemTag>();
                // Every call replaces AppData.OperatorRoundList with an empty list.
                AppData.OperatorRoundList = new List<OperatorRoundModel>();
                // The query runs inside the try, so a database error goes to the catch before any
                // HTML has been appended.
                var my_document = query.Execute().AllResults();
                string initialscale = string.Empty;
                // The viewport meta tag differs by platform; iOS also gets scale limits and user
                // scaling.
                if (Device.OS == TargetPlatform.iOS)
                {
                    initialscale = "<meta name='viewport' content='width=device-width,target-densitydpi=device-dpi,initial-scale=0,maximum-scale=1,user-scalable=yes'/>";
                }
                else
                {
                    initialscale = "<meta name='viewport' content='width =device-width'>";
                }
                builderMember.Append("<!DOCTYPE html>");
                builderMember.Append("<html>");
                builderMember.Append("<head>");
                builderMember.Append(initialscale);
                builderMember.Append("<style type=\"text/css\">");
                // The stylesheet comes from the platform's DependencyService implementation of
                // GetCssStyle and is embedded inline.
                builderMember.Append(DependencyService.Get<Helpers.GetCssStyle>().GetCSS());
                builderMember.Append("</style>");

                builderMember.Append("<meta charset =\"utf-8\"/>");
                builderMember.Append("</head>");
                builderMember.Append("<body>");
                builderMember.Append("<div>");
                builderMember.AppendLine("<table class=\"table table-bordered table-condensed\"style=\"width:100%;margin:0px;border:1px solid black\">");
                builderMember.Append("<tbody>");
                // Checked in order: the placeholder text, then the fixed id string, then a found
                // document, else "Round Not Completed.". The query above has already run in every
                // case, but only the third branch uses its result.
                if (string.Equals(id,"Data not generated yet."))
                {
                    builderMember.AppendLine("<tr><td><label>Data not generated yet.</label></td></tr>");
                }
                else if(id== "00000000-0000-0000-0000-000000000000")
                { builderMember.AppendLine("<tr><td><label>Round Not Completed.</label></td></tr>");
                }
                else if (my_document.Count() > 0)
                {
                    // Only the first matching document is rendered.
                    var newdocument = my_document[0];
                    var dictary = newdocument[CouchbaseReplicator.dbName].Dictionary;
                    string executeid = "";
                    executeid = dictary.GetString("id");
                    // Records the id of each document that was found.
                    GetDataIDlist.Add(id);
                    var round = dictary.GetDictionary("round");
                    var channel = dictary.GetArray("channels");
                    var ExecutedBy = dictary.GetString("executedBy");

                    var ExecutionDatetime = dictary.GetString("executionDatetime");

                    //to retrieve round created by
                    string roundCreatedBy = round.GetString("createdBy");
                    string roundDateCreated = round.GetString("dateCreated");
                    // Stays "" when no document is found; it is returned as Item4.
                    roundDueDate = round.GetString("roundDueDate");
                    string executedDate = dictary.GetString("executedDatePreset");
                    string executedCount = dictary.GetString("previousRoundsCount");

                    var itemlist = new List<RoundItem>();
                    var items = dictary.GetArray("items");
                    if (items != null)
                    {

                        // Each entry of "items" becomes one RoundItem. Its properties are scanned
                        // by key one key at a time, the first match wins, and a null value becomes
                        // "".
                        foreach (DictionaryObject dict in items)
                        {
                            var subitemlist = new List<RoundItems>();
                            var keyvalue = dict.ToList();
                            for (int i = 0; i < keyvalue.Count; i++)
                            {
                                if (keyvalue[i].Key == "areaName")
                                {
                                    if (keyvalue[i].Value == null)
                                    {
                                        areaName = "";
                                        break;
                                    }
                                    else
                                    {
                                        areaName = keyvalue[i].Value.ToString();
                                        break;
                                    }
                                }
                            }
                            for (int i = 0; i < keyvalue.Count; i++)
                            {
                                if (keyvalue[i].Key == "equipmentName")
                                {
                                    if (keyvalue[i].Value == null)
                                    {
                                        equipmentName = "";
                                        break;
                                    }
                                    else
                                    {
                                        equipmentName = keyvalue[i].Value.ToString();
                                        break;
                                    }

                                }
                            }
                            for (int i = 0; i < keyvalue.Count; i++)
                            {
                                if (keyvalue[i].Key == "itemType")
                                {
                                    if (keyvalue[i].Value == null)
                                    {
                                        itemType = "";
                                        break;
                                    }
                                    else
                                    {
                                        itemType = keyvalue[i].Value.ToString();
                                        break;
                                    }
                                }
                            }
                            // Reads the tag's name and id from the nested itemTag dictionary. From
                            // here on, the parameter id holds the tag's id rather than the
                            // execution id; the checks at the top of the method have already used
                            // the original value.
                            for (int i = 0; i < keyvalue.Count; i++)
                            {
                                if (keyvalue[i].Key == "itemTag")
                                {
                                    var tagname1 = keyvalue[i].Value;
                                    var tagnamekeyvalue = ((DictionaryObject)tagname1).ToList();
                                    for (int p = 0; p < tagnamekeyvalue.Count; p++)
                                    {
                                        if (tagnamekeyvalue[p].Key == "tagname")
                                        {
                                            if (tagnamekeyvalue[p].Value == null)
                                            {
                                                tagname = "";
                                                break;
                                            }
                                            else
                                            {
                                                tagname = tagnamekeyvalue[p].Value.ToString();
                                                break;
                                            }
                                        }
                                    }
                                    // A null tag id sets id to "" but keeps scanning, so a later
                                    // "id" key can still overwrite it.
                                    for (int n = 0; n < tagnamekeyvalue.Count; n++)
                                    {
                                        if (tagnamekeyvalue[n].Key == "id")
                                        {
                                            if (tagnamekeyvalue[n].Value == null)
                                            {
                                                id = "";
                                            }
                                            else
                                            {
                                                id = tagnamekeyvalue[n].Value.ToString();
                                                break;
                                            }
                                        }
                                    }

                                    // Adds the tag entry and stops scanning this entry's keys once
                                    // itemTag has been handled.
                                    itemtagList.Add(new ItemTag { id = id, tagname = tagname });
                                    break;
                                }

                            }
                            // Each element of the nested "items" array becomes one RoundItems.
                            // comment and data use Convert.ToString, which turns null into "".
                            // item and index call ToString directly, and index must parse as an
                            // integer. A failure in any of these ends the whole page in the catch.
                            for (int i = 0; i < keyvalue.Count; i++)
                            {
                                if (keyvalue[i].Key == "items")
                                {
                                    var itemtype = keyvalue[i].Value;
                                    foreach (DictionaryObject dict1 in (ArrayObject)itemtype)
                                    {
                                        var keyvalue1 = dict1.ToList();
                                        for (int j = 0; j < keyvalue1.Count; j++)
                                        {
                                            if (keyvalue1[j].Key == "comment")
                                            {
                                                commentsdata = Convert.ToString(keyvalue1[j].Value);
                                                break;
                                            }

                                        }
                                        for (int j = 0; j < keyvalue1.Count; j++)
                                        {
                                            if (keyvalue1[j].Key == "item")
                                            {
                                                itemdata = keyvalue1[j].Value.ToString();
                                                break;
                                            }

                                        }
                                        for (int j = 0; j < keyvalue1.Count; j++)
                                        {
                                            if (keyvalue1[j].Key == "data")
                                            {
                                                data = Convert.ToString(keyvalue1[j].Value);
                                                break;
                                            }

                                        }
                                        for (int j = 0; j < keyvalue1.Count; j++)
                                        {
                                            if (keyvalue1[j].Key == "index")
                                            {
                                                indexvalue = keyvalue1[j].Value.ToString();
                                                break;
                                            }
                                        }
                                        // Only the first action item is read. Columns is created
                                        // once per getdata call, so every RoundItems in this
                                        // document refers to the same list, and that list gathers
                                        // the first action item of every entry. An empty array
                                        // resets actionitemsdata to ""; an absent key leaves the
                                        // previous value.
                                        for (int j = 0; j < keyvalue1.Count; j++)
                                        {
                                            if (keyvalue1[j].Key == "actionItems")
                                            {
                                                var actionitems = (ArrayObject)keyvalue1[j].Value;
                                                if (actionitems.Count == 0)
                                                {
                                                    actionitemsdata = "";
                                                    break;
                                                }
                                                else
                                                {
                                                    foreach (var names in actionitems)
                                                    {
                                                        Columns.Add(names.ToString());
                                                        actionitemsdata = names.ToString();
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        subitemlist.Add(new RoundItems { item = itemdata, index = Convert.ToInt32(indexvalue), comment = commentsdata, data = data, actionItems = Columns, actionItem = actionitemsdata });


                                    }
                                    break;
                                }
                            }

                            // The loop leaves itemtag set to the last entry of itemtagList, which
                            // is the one added just before it from the current id and tagname
                            // values.
                            ItemTag itemtag = new ItemTag();
                            itemtagList.Add(new ItemTag { id = id, tagname = tagname });
                            for (int n = 0; n < itemtagList.Count; n++)
                            {
                                itemtag = itemtagList[n];
                            }
                            itemlist.Add(new RoundItem { areaName = areaName, itemType = itemType, equipmentName = equipmentName, items = subitemlist, itemTag = itemtag });
                        }
                    }
                    builderMember.AppendLine("</br>");
                    // Reset for each document, so a missing or unknown executor shows as blank.
                    // The lookup scans the whole of AppData.RegisterUser, and the last entry with
                    // a matching Id gives "FirstName LastName".
                    UserExecutedby = "";
                    if (!string.IsNullOrEmpty(ExecutedBy))
                    {
                        for (int j = 0; j < AppData.RegisterUser.Count; j++)
                        {
                            if (ExecutedBy == AppData.RegisterUser[j].Id)
                            {
                                var username = AppData.RegisterUser[j].FirstName + " " + AppData.RegisterUser[j].LastName;
                                UserExecutedby = username;
                            }

                        }
                    }
                    // Parsed with the current culture, converted to local time and formatted as
                    // MM/dd/yyyy HH.mm with the invariant culture. When the value is empty, the
                    // ExecutedDateTime field keeps its value from an earlier document.
                    if (!string.IsNullOrEmpty(ExecutionDatetime))
                    {
                        var arrExecutionDateTime = ExecutionDatetime.ToString().Split(new string[] { "T" }, StringSplitOptions.None); ExecutedDateTime = Convert.ToDateTime(ExecutionDatetime).ToLocalTime().ToString("MM/dd/yyyy HH.mm", CultureInfo.InvariantCulture);
                    }
                    // Values read from the database are HTML-encoded before they go into the
                    // markup; the same applies to every row below.
                    builderMember.AppendLine("<tr><td><b>Completed By:</b></td><td colspan =\"4\">" + WebUtility.HtmlEncode(UserExecutedby) + "</td></tr><tr><td><b>Completion Date:</b> </td><td colspan =\"4\">" + WebUtility.HtmlEncode(ExecutedDateTime) + "</td></tr>");

                    for (var i = 0; i < itemlist.Count; i++)
                    {
                        // An item whose itemType exactly equals this literal gets a blank spacer
                        // row. Other items get a header row with areaName followed directly by
                        // itemType, then the equipment name and tag name.
                        if (itemlist[i].itemType == "Section Title:test section")
                        {
                            builderMember.AppendLine("<tr><td><b></br></td></tr>");
                        }
                        else
                        {
                            builderMember.AppendLine("<tr><td><b>" + WebUtility.HtmlEncode(itemlist[i].areaName) + WebUtility.HtmlEncode(itemlist[i].itemType) + ":</b> </td> <td colspan =\"4\">" + WebUtility.HtmlEncode(itemlist[i].equipmentName)
                            + "| Item Tag: " + WebUtility.HtmlEncode(itemlist[i].itemTag.tagname) + "</td></tr>");
                        }

                        // A column header row, then one row per sub-item with its item, data,
                        // comment and single action item.
                        builderMember.AppendLine("<tr><td><b>Items</b></td><td><b>Data</b></td><td><b>Comments</b></td><td ><b>Follow-up Action?</b></td></tr>");
                        for (int j = 0; j < itemlist[i].items.Count; j++)
                        {
                            builderMember.AppendLine("<tr><td>" + WebUtility.HtmlEncode(itemlist[i].items[j].item) + "</td><td>" + WebUtility.HtmlEncode(itemlist[i].items[j].data)
                            + "</td><td>" + WebUtility.HtmlEncode(itemlist[i].items[j].comment) + "</td><td><div><div><div><span>" + WebUtility.HtmlEncode(itemlist[i].items[j].actionItem) + "</span></div></div></div></td></tr>");
                        }
                    }
                }
                else
                {
                    // Reached when a real id finds no document.
                    builderMember.AppendLine("<tr><td><label>Round Not Completed.</label></td></tr>");
                }
                builderMember.Append("</tbody>");
                builderMember.AppendLine("</table>");
                builderMember.Append("</div>");
                builderMember.Append("</body>");
                builderMember.Append("</html>");

                // The creation date comes from the constructor argument, not from the document.
                // Convert.ToDateTime uses the current culture, so a string it cannot parse throws
                // here. The HTML is already finished by then, but CreatedBy stays "".
                if (!string.IsNullOrEmpty(Date_RoundCreated) && Date_RoundCreated != "")
                {
                    var arrDate_RoundCreated = Date_RoundCreated.ToString().Split(new string[] { "T" }, StringSplitOptions.None); DateColumn = Convert.ToDateTime(Date_RoundCreated).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                }
                // Resolves the creator id to a name by the same last-match scan of
                // AppData.RegisterUser used for the executor.
                if (!string.IsNullOrEmpty(RoundCreatedBy))
                {
                    for (int j = 0; j < AppData.RegisterUser.Count; j++)
                    {
                        if (RoundCreatedBy == AppData.RegisterUser[j].Id)
                        {
                            var username1 = AppData.RegisterUser[j].FirstName + " " + AppData.RegisterUser[j].LastName;
                            CreatedBy = username1;
                        }
                    }
                }
            }
            catch(Exception exx)
            {
            }

            // Also reached after a swallowed exception, with whatever values were set before it.
            return Tuple.Create(builderMember, CreatedBy, DateColumn, roundDueDate);
        }

        /// <summary>
        /// On each page change, parses the current page's StyleId. When it equals
        /// previousroundCount, the current page is set to Children[previousroundCount - 1]. For
        /// example, with three pages (StyleIds "1" to "3"), swiping to the third gives 3 == 3 and
        /// selects Children[2], the same last page.
        /// </summary>
        private void PreviousRoundSwipeView_CurrentPageChanged(object sender, EventArgs e)
        {
            try
            {
                // Skipped for the single notice page, which has no StyleId to parse.
                if (!isEmpty)
                {
                    var item = sender as CarouselPage;
                    if (item != null)
                    {
                        if (item.Children.Count > 0)
                        {
                            if (Convert.ToInt32(item.CurrentPage.StyleId) == previousroundCount)
                            {
                                CurrentPage = Children[previousroundCount - 1];
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
