/*
 * Loads the cause-and-effect documents for one instrument tag from the local Couchbase Lite
 * database, turns each one into a CauseAndEffect model, and shows them on this page.
 * GetcauseandEffectsInstrument fills the shared list
 * AppData.Process_SafetyInformation_CauseEffectsInstruments. BindData then reads that list, so the
 * constructor must call them in that order. BindData writes each record's fields into labels and
 * passes the effect rows, as one HTML table, to a list view; getHtmlstring builds that table
 * around the rows from getEffectHtmlRowsDataAsHtmlString. OnAppearing and OnDisappearing set the
 * offline view's visibility and subscribe to and unsubscribe from the connection message.
 */
using Couchbase.Lite;
using Couchbase.Lite.Query;
using JalteLorAPICode.Models;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ExpressionB = Couchbase.Lite.Query.Expression;
using OrderingB = Couchbase.Lite.Query.Ordering;

namespace ZalmeDex
{
    public partial class CauseEffectsdata : ContentPage
    {
        /// <summary>
        /// Maps a discrete set point index to its label: "0" gives "None", "1" gives "Energized/On"
        /// and "2" gives "De-Energized/Off". BindData uses it only when a record's inputType is
        /// "1".
        /// </summary>
        List<string> setPoints;
        /// <summary>
        /// Holds the two input type labels, in the same position order as the set point list.
        /// </summary>
        List<string> inputTypelst;
        /// <summary>
        /// Instrument tag id from the constructor; the database query matches it against each
        /// document's instrumentTagId field.
        /// </summary>
        string Keyid = "";
        string Equipment = "";
        /// <summary>
        /// Connection view that OnAppearing shows when the device has no network connection and
        /// hides when it has one.
        /// </summary>
        Views.ConnectionView test;
        StackLayout CauseAndEffect, CauseAndEffectOther, stckMultipleEffects, layoutIndicator;
        Button CauseAnd_Effect;
        Grid CauseAndEffectlayout, stckSingleEffects;
        Label CauseEffect_Group_Area, CauseEffect_Redundancy, CauseEffect_ActivationTag_Number, lblpandid, CauseEffect_PAndID, CauseEffect_Alarm_SetPoint, CauseEffect_Trip_SetPoint, CauseEffect_Cause, CauseEffect_Critical, CauseEffect_Functional_Description_Control, CauseEffect_Voting_Logic, CauseEffect_Time_Delay, CauseEffect_SIL_Rank;
        Label CauseEffect_Action, SerialNumberCE, CauseEffect_Equipment_Type, Instrument_ConnectionSizeUnitCE, CauseEffect_Tag_No, TypeCE, CauseEffect_Equipment_Item_Description, Instrument_DeviceRangeUnitCE, Cause_Effect_PAndID, Instrument_CalibrationRangeUnitCE, CauseEffect_Reset;
        CustomControl.MyListView webViewMultipleEffects;
        ActivityIndicator actInd;
        class l { public object[] parentValues; public CauseEffectsdata root; public object LoadDataTemplate() => CreateMultipleEffectsTemplate().CreateContent(); }
        #region Constructor
        /// <summary>
        /// Key is the instrument tag id used to select documents; equipment is stored as given. The
        /// query and the binding both run inside the constructor, so the data is already loaded
        /// before the page first appears.
        /// </summary>
        public CauseEffectsdata(string Key, string equipment)
        {
            InitializeComponent();
            Keyid = Key;
            Equipment = equipment;
            setPoints = new List<string> { "None", "Energized/On", "De-Energized/Off" };
            inputTypelst = new List<string> { "Analog", "Discrete/Digital" };
            lblpandid.Text = "P&ID: ";
            Instrument_DeviceRangeUnitCE.Text = "P&ID: ";
            // Must run before BindData, because BindData only reads the list that this call
            // rebuilds.
            GetcauseandEffectsInstrument();
            // BindData is async void, so the constructor returns at its first await. The effects
            // table is filled after the page is built.
            BindData();
        }
        #endregion
        #region Check Network Connection
        /// <summary>
        /// Runs each time the page is shown, so the offline view matches the connectivity at that
        /// moment, not only at construction.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            lblpandid.Text = "P&ID: ";
            Instrument_DeviceRangeUnitCE.Text = "P&ID: ";
            if (CrossConnectivity.Current.IsConnected)
            {
                test.IsVisible = false;
            }
            else
            {
                test.IsVisible = true;
            }

            // Subscribes this page to "OnConnectionChanged" messages sent by App. OnDisappearing
            // removes the subscription, so it is active only while the page is shown.
            MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", async (sender) =>
            {

            }, null);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Unsubscribing here pairs with the Subscribe in OnAppearing, so repeated appearances
            // do not stack subscriptions on this page.
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
        }
        #endregion
        /// <summary>
        /// get cause and effects data
        /// </summary>
        public void GetcauseandEffectsInstrument()
        {
            Title = "Cause & Effects Information";
            IExpression pCondition;
            // Matches only documents whose documentType is "CauseAndEffect", whose instrumentTagId
            // equals Keyid, and whose isDeleted is false. Soft-deleted records are therefore never
            // loaded.
            pCondition = ExpressionB.Property("documentType").EqualTo(ExpressionB.String("CauseAndEffect")).And(ExpressionB.Property("instrumentTagId").EqualTo(ExpressionB.String(Keyid)).And(ExpressionB.Property("isDeleted").EqualTo(ExpressionB.Boolean(false))));
            //do some kind of SQL-stuff to get your results
            var query = QueryBuilder.Select(SelectResult.All(), SelectResult.Expression(Meta.ID)).From(DataSource.Database(CouchbaseReplicator.database)).Where(pCondition);
            try
            {
                // Runs the query at once and materializes every row, so the loop below works on a
                // fixed snapshot.
                var result = query.Execute().AllResults();

                // Replaces the shared list with a new, empty one, so results from an earlier
                // instrument are dropped. No matching documents leaves the list empty.
                AppData.Process_SafetyInformation_CauseEffectsInstruments = new List<CauseAndEffect> { };
                foreach (var r in result)
                {
                    List<string> channels = new List<string> { };
                    List<EffectForCauseModelLst> effectdataLst = new List<EffectForCauseModelLst> { };
                    // Column 1 is the Meta.ID selected in the query, the database document id. It
                    // can differ from the "id" field read into Instrumentid.
                    string docId = r[1].ToString();
                    // Each field is read from the document dictionary by name. GetString yields
                    // null for a missing key, and that null is carried into the model.
                    string documentType = r[CouchbaseReplicator.dbName].Dictionary.GetString("documentType");
                    string moc = r[CouchbaseReplicator.dbName].Dictionary.GetString("moc");
                    string tagNo = r[CouchbaseReplicator.dbName].Dictionary.GetString("tagNo");
                    string Instrumentid = r[CouchbaseReplicator.dbName].Dictionary.GetString("id");

                    string userId = r[CouchbaseReplicator.dbName].Dictionary.GetString("userId");
                    string companyId = r[CouchbaseReplicator.dbName].Dictionary.GetString("companyId");
                    string facilityId = r[CouchbaseReplicator.dbName].Dictionary.GetString("facilityId");
                    string unitId = r[CouchbaseReplicator.dbName].Dictionary.GetString("unitId");
                    string grouparea = r[CouchbaseReplicator.dbName].Dictionary.GetString("grouparea");
                    string description = r[CouchbaseReplicator.dbName].Dictionary.GetString("description");
                    string eqptype = r[CouchbaseReplicator.dbName].Dictionary.GetString("eqptype");
                    string eqpTagNo = r[CouchbaseReplicator.dbName].Dictionary.GetString("eqpTagNo");
                    string eqpid = r[CouchbaseReplicator.dbName].Dictionary.GetString("eqpid");
                    string instrumentTagId = r[CouchbaseReplicator.dbName].Dictionary.GetString("instrumentTagId");
                    string instrumentTagNo = r[CouchbaseReplicator.dbName].Dictionary.GetString("instrumentTagNo");
                    string pandidno = r[CouchbaseReplicator.dbName].Dictionary.GetString("pandidno");
                    string cause = r[CouchbaseReplicator.dbName].Dictionary.GetString("cause");
                    string critical = r[CouchbaseReplicator.dbName].Dictionary.GetString("critical");
                    string votinglogic = r[CouchbaseReplicator.dbName].Dictionary.GetString("votinglogic");
                    string redundancy = r[CouchbaseReplicator.dbName].Dictionary.GetString("redundancy");
                    string alarmsetpoint = r[CouchbaseReplicator.dbName].Dictionary.GetString("alarmsetpoint");
                    string tripsetpoint = r[CouchbaseReplicator.dbName].Dictionary.GetString("tripsetpoint");
                    string caliRangeUnits = r[CouchbaseReplicator.dbName].Dictionary.GetString("caliRangeUnits");
                    string timedelay = r[CouchbaseReplicator.dbName].Dictionary.GetString("timedelay");
                    string silrank = r[CouchbaseReplicator.dbName].Dictionary.GetString("silrank");
                    string parentid = r[CouchbaseReplicator.dbName].Dictionary.GetString("parentid");
                    string childid = r[CouchbaseReplicator.dbName].Dictionary.GetString("childid");
                    string isAddEditDel = r[CouchbaseReplicator.dbName].Dictionary.GetString("isAddEditDel");
                    bool isDeleted = r[CouchbaseReplicator.dbName].Dictionary.GetBoolean("isDeleted");
                    string deletedBy = r[CouchbaseReplicator.dbName].Dictionary.GetString("deletedBy");
                    string dateDeleted = r[CouchbaseReplicator.dbName].Dictionary.GetString("dateDeleted");
                    string createdBy = r[CouchbaseReplicator.dbName].Dictionary.GetString("createdBy");
                    string dateCreated = r[CouchbaseReplicator.dbName].Dictionary.GetString("dateCreated");
                    string updatedBy = r[CouchbaseReplicator.dbName].Dictionary.GetString("updatedBy");
                    string dateUpdated = r[CouchbaseReplicator.dbName].Dictionary.GetString("dateUpdated");
                    string inputType = r[CouchbaseReplicator.dbName].Dictionary.GetString("inputType");
                    // The document must carry both the effectdata and channels arrays. If either
                    // is missing, GetArray returns null and the Count access below throws, which
                    // ends the load through the catch and rethrow.
                    Couchbase.Lite.ArrayObject effectdata = r[CouchbaseReplicator.dbName].Dictionary.GetArray("effectdata");

                    Couchbase.Lite.ArrayObject channel = r[CouchbaseReplicator.dbName].Dictionary.GetArray("channels");

                    // Each element of effectdata is one effect. It becomes one
                    // EffectForCauseModelLst, and later one row of the HTML table.
                    if (effectdata.Count > 0)
                    {
                        foreach (DictionaryObject tags in effectdata)
                        {
                            List<EquipmentTagWithPAndId> equipmentTagWithPAndIds = new List<EquipmentTagWithPAndId> { };
                            List<Effecteqpid> effecteqpidLst = new List<Effecteqpid> { };
                            List<string> eqpdescription = new List<string> { };
                            List<string> effectpandidno = new List<string> { };
                            List<PandIdModel> pandIdModels = new List<PandIdModel> { };
                            string id1 = tags.GetString("id");
                            // Each effecteqpTagNo entry is a dictionary with key, value, pAndId
                            // and eqpDescription fields. It becomes one EquipmentTagWithPAndId in
                            // the same order as the array.
                            foreach (DictionaryObject effecteqpTagNo in tags.GetArray("effecteqpTagNo"))
                            {
                                // The entry is copied to a list of key/value pairs so that each
                                // field can be found by a linear scan over the entries.
                                var merchMutableArray = effecteqpTagNo.ToList();
                                string key = "";
                                string value = "";
                                string pandId = "";
                                string eqpDescription = "";
                                // Each scan takes the first entry with the wanted key and a
                                // non-null value, as a string. A missing or null field leaves the
                                // default "". For example, {key:"K1", value:"P-101", pAndId:null}
                                // gives pandId "".
                                for (int j = 0; j < merchMutableArray.Count; j++)
                                {
                                    if (merchMutableArray[j].Key == "key")
                                    {
                                        if (merchMutableArray[j].Value != null)
                                        {
                                            key = merchMutableArray[j].Value.ToString();
                                            break;
                                        }
                                    }
                                }
                                for (int k = 0; k < merchMutableArray.Count; k++)
                                {
                                    if (merchMutableArray[k].Key == "value")
                                    {
                                        if (merchMutableArray[k].Value != null)
                                        {
                                            value = merchMutableArray[k].Value.ToString();
                                            break;
                                        }
                                    }
                                }
                                for (int k = 0; k < merchMutableArray.Count; k++)
                                {
                                    if (merchMutableArray[k].Key == "pAndId")
                                    {
                                        if (merchMutableArray[k].Value != null)
                                        {
                                            pandId = merchMutableArray[k].Value.ToString();
                                            break;
                                        }
                                    }
                                }
                                for (int k = 0; k < merchMutableArray.Count; k++)
                                {
                                    if (merchMutableArray[k].Key == "eqpDescription")
                                    {
                                        if (merchMutableArray[k].Value != null)
                                        {
                                            eqpDescription = merchMutableArray[k].Value.ToString();
                                            break;
                                        }
                                    }
                                }
                                // The four scans fill one object per tag entry, so a tag whose
                                // fields are all missing still adds an object with four empty
                                // strings.
                                var tEq = new EquipmentTagWithPAndId()
                                {
                                    key = key,
                                    eqpDescription = eqpDescription,
                                    pAndId = pandId,
                                    value = value
                                };
                                equipmentTagWithPAndIds.Add(tEq);
                            }
                            // Each effecteqpid entry is scanned the same way for its id and name
                            // fields, again with "" as the default for a missing or null field.
                            foreach (DictionaryObject effecteqpid in tags.GetArray("effecteqpid"))
                            {
                                var merchMutableArray = effecteqpid.ToList();
                                string id = "";
                                string name = "";
                                for (int j = 0; j < merchMutableArray.Count; j++)
                                {
                                    if (merchMutableArray[j].Key == "id")
                                    {
                                        if (merchMutableArray[j].Value != null)
                                        {
                                            id = merchMutableArray[j].Value.ToString();
                                            break;
                                        }
                                    }
                                }
                                for (int k = 0; k < merchMutableArray.Count; k++)
                                {
                                    if (merchMutableArray[k].Key == "name")
                                    {
                                        if (merchMutableArray[k].Value != null)
                                        {
                                            name = merchMutableArray[k].Value.ToString();
                                            break;
                                        }
                                    }
                                }
                                var effLt = new Effecteqpid()
                                {
                                    id = id,
                                    name = name
                                };
                                effecteqpidLst.Add(effLt);
                            }
                            // eqpdescription and effectpandidno are flat arrays of values, so each
                            // element is copied with ToString rather than scanned by key.
                            var tag_Description = tags.GetArray("eqpdescription");
                            var effectpandidnoLst = tags.GetArray("effectpandidno");

                            for (int descrTg = 0; descrTg < tag_Description.Count; descrTg++)
                            {
                                eqpdescription.Add(tag_Description[descrTg].ToString());
                            }
                            for (int descrTg = 0; descrTg < effectpandidnoLst.Count; descrTg++)
                            {
                                effectpandidno.Add(effectpandidnoLst[descrTg].ToString());
                            }
                            // Each effectpandidnotext entry gives an id and pandID_Title pair. The
                            // titles, not the ids, appear in the P&ID column of the effects table.
                            foreach (DictionaryObject effectpandidnotext in tags.GetArray("effectpandidnotext"))
                            {
                                var merchMutableArray = effectpandidnotext.ToList();
                                string id = "";
                                string pandID_Title = "";
                                for (int j = 0; j < merchMutableArray.Count; j++)
                                {
                                    if (merchMutableArray[j].Key == "id")
                                    {
                                        if (merchMutableArray[j].Value != null)
                                        {
                                            id = merchMutableArray[j].Value.ToString();
                                            break;
                                        }
                                    }
                                }
                                for (int k = 0; k < merchMutableArray.Count; k++)
                                {
                                    if (merchMutableArray[k].Key == "pandID_Title")
                                    {
                                        if (merchMutableArray[k].Value != null)
                                        {
                                            pandID_Title = merchMutableArray[k].Value.ToString();
                                            break;
                                        }
                                    }
                                }

                                var pandIdTitle = new PandIdModel()
                                {
                                    id = id,
                                    pandID_Title = pandID_Title
                                };
                                pandIdModels.Add(pandIdTitle);
                            }
                            // action and reset are plain strings on the effect itself and are null
                            // when the effect lacks them.
                            string action = tags.GetString("action");
                            string reset = tags.GetString("reset");
                            effectdataLst.Add(
                                new EffectForCauseModelLst
                                {
                                    id = id1,
                                    action = action,
                                    reset = reset,
                                    effecteqpid = effecteqpidLst,
                                    effecteqpTagNo = equipmentTagWithPAndIds,
                                    effectpandidno = effectpandidno,
                                    effectpandidnotext = pandIdModels,
                                    eqpdescription = eqpdescription
                                }
                                );
                        }
                    }
                    // Channel names are copied as strings in their stored order.
                    for (int i = 0; i < channel.Count; i++)
                    {
                        channels.Add(channel[i].ToString());
                    }
                    // The date strings go through Convert.ToDateTime. A null date becomes
                    // DateTime.MinValue, while a non-empty string that cannot be parsed throws and
                    // ends the load.
                    AppData.Process_SafetyInformation_CauseEffectsInstruments.Add(
                            new CauseAndEffect
                            {
                                id = Instrumentid,
                                userId = userId,
                                companyId = companyId,
                                facilityId = facilityId,
                                unitId = unitId,
                                grouparea = grouparea,
                                description = description,
                                eqptype = eqptype,
                                eqpTagNo = eqpTagNo,
                                eqpid = eqpid,
                                instrumentTagId = instrumentTagId,
                                instrumentTagNo = instrumentTagNo,
                                pandidno = pandidno,
                                cause = cause,
                                critical = critical,
                                votinglogic = votinglogic,
                                redundancy = redundancy,
                                alarmsetpoint = alarmsetpoint,
                                tripsetpoint = tripsetpoint,
                                caliRangeUnits = caliRangeUnits,
                                timedelay = timedelay,
                                silrank = silrank,
                                parentid = parentid,
                                childid = childid,
                                isAddEditDel = isAddEditDel,
                                isDeleted = isDeleted,
                                deletedBy = deletedBy,
                                dateDeleted = Convert.ToDateTime(dateDeleted),
                                createdBy = createdBy,
                                dateCreated = Convert.ToDateTime(dateCreated),
                                updatedBy = updatedBy,
                                dateUpdated = Convert.ToDateTime(dateUpdated),
                                inputType = inputType,
                                effectdata = effectdataLst,
                                channels = channels
                            }
                    );

                }
            }
            catch (Exception e)
            {

                // The error goes to the caller, which here is the constructor, so a failed load
                // makes the page construction fail.
                throw e;
            }
        }
        /// <summary>
        /// Copies each loaded record into the page labels. When several records match, each pass
        /// overwrites the same labels, so the last record's values stay on screen. Any exception
        /// ends the loop without reaching the caller, and the finally block always hides the
        /// loading indicator.
        /// </summary>
        public async void BindData()
        {
            try
            {
                // With an empty list nothing is bound, and the labels keep whatever they held
                // before.
                if (AppData.Process_SafetyInformation_CauseEffectsInstruments.Count > 0)
                {
                    foreach (CauseAndEffect item in AppData.Process_SafetyInformation_CauseEffectsInstruments)
                    {
                        CauseEffect_Group_Area.Text = item.grouparea;
                        CauseEffect_Redundancy.Text = item.redundancy;
                        CauseEffect_ActivationTag_Number.Text = item.instrumentTagNo;
                        CauseEffect_PAndID.Text = item.pandidno;
                        // For inputType "1", the stored set point is a position in setPoints: "2"
                        // shows "De-Energized/Off". A value that is not a number, or is outside 0
                        // to 2, throws and ends the binding. Any other input type shows the stored
                        // text as it is.
                        if (!string.IsNullOrEmpty(item.alarmsetpoint) && !string.IsNullOrEmpty(item.inputType) && item.inputType == "1")
                        {
                            int indx = Convert.ToInt32(item.alarmsetpoint);
                            CauseEffect_Alarm_SetPoint.Text = setPoints[indx].ToString();
                        }
                        else
                        {
                            CauseEffect_Alarm_SetPoint.Text = item.alarmsetpoint;
                        }
                        // The trip set point follows the same rule as the alarm set point above.
                        if (!string.IsNullOrEmpty(item.tripsetpoint) && !string.IsNullOrEmpty(item.inputType) && item.inputType == "1")
                        {
                            int indx = Convert.ToInt32(item.tripsetpoint);
                            CauseEffect_Trip_SetPoint.Text = setPoints[indx].ToString();
                        }
                        else
                        {
                            CauseEffect_Trip_SetPoint.Text = item.tripsetpoint;
                        }
                        CauseEffect_Cause.Text = item.cause;
                        CauseEffect_Critical.Text = item.critical;
                        CauseEffect_Functional_Description_Control.Text = item.description;
                        CauseEffect_Voting_Logic.Text = item.votinglogic;
                        CauseEffect_Time_Delay.Text = item.timedelay;
                        CauseEffect_SIL_Rank.Text = item.silrank;
                        // The effects table is built only when the record has at least one effect;
                        // otherwise the list view is hidden.
                        if (item.effectdata.Count > 0)
                        {
                            layoutIndicator.IsVisible = true;
                            actInd.IsRunning = true;
                            actInd.IsEnabled = true;
                            // Shows the indicator and yields for 700 ms before the HTML is built.
                            // Control returns to the caller at this point, which is why the
                            // constructor does not wait for the table.
                            await Task.Delay(700);
                            // Returns the complete HTML page. It may be null if building it fails,
                            // and that null is still passed on as the single list item.
                            var htmlString = getHtmlstring(item.effectdata);
                            webViewMultipleEffects.BackgroundColor = Color.Transparent;
                            List<string> lstSourceData = new List<string> { };
                            lstSourceData.Add(htmlString);
                            // The list view receives a one-item list whose only item is the whole
                            // HTML document. Assigning a new list each pass replaces the table of
                            // the previous record.
                            webViewMultipleEffects.ItemsSource = lstSourceData;
                        }
                        else
                        {
                            // Hiding the view for a record with no effects also hides any table an
                            // earlier record put there.
                            webViewMultipleEffects.IsVisible = false;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs on success and on a swallowed exception alike, so the indicator never stays
                // spinning after the binding ends.
                layoutIndicator.IsVisible = false;
                actInd.IsRunning = false;
                actInd.IsEnabled = false;
            }
        }
        /// <summary>
        /// Wraps the effect rows in a single HTML document with a bordered table and a grey header
        /// row of five columns: Action, Equipment Tag No, Description, P&amp;ID and Reset. Returns
        /// null if building the string throws.
        /// </summary>
        private string getHtmlstring(List<EffectForCauseModelLst> effectdata)
        {
            String htmlString = null;
            string stringRowData = "";
            string mediaFolderPath = string.Empty;
            try
            {
                var deviceType = Device.OS;                  // iOS, Android, WinPhone, Windows, macOS
                // This can be null when the effect list is empty. Joining null into a string adds
                // nothing, so the result is then a table with only its header row.
                stringRowData = getEffectHtmlRowsDataAsHtmlString(effectdata);
                // The header order must match the cell order written by
                // getEffectHtmlRowsDataAsHtmlString, or values would appear under the wrong
                // headings.
                htmlString = "<!DOCTYPE html><html style='font-family:Arial'><head><style>table {border-collapse:collapse;width: 100 %;}td, th {border:1px solid #dddddd;text-align: left;padding: 2px;}</style> </head> " +
                    "<body> <table style='width:100%' cellpadding = '0' cellspacing = '0'>" +
                    "<tr style ='background-color:#dddddd;'><th>Action</th><th>Equipment Tag No</th><th>Description</th><th>P&ID</th><th>Reset</th></tr>" +
                    stringRowData + " </ table ></ body ></ html >";
                return htmlString;
            }
            catch (Exception ex)
            {
                return htmlString;
            }
        }
        // TO send the cause and effect child data to HTML string 
        private string getEffectHtmlRowsDataAsHtmlString(List<EffectForCauseModelLst> effectdata)
        {
            // Builds one table row per effect and returns them joined. It starts as null, so an
            // empty effect list returns null rather than an empty string.
            String htmlRowString = null;
            string effecttagNo = "";
            string effectdescription = "";
            string effectpandno = "";
            string effectpandNoTitle = "";
            string effectReset = "";
            StringBuilder sb = new StringBuilder();

            //string second Row details
            string rowDetailsTgNo = "<tr><td align=\"right\"> " + effectpandNoTitle + "</td><td align=\"left\"> " + effecttagNo + "</td><td align=\"left\"> " + effectdescription + "</td><td align=\"right\"> " + effectpandno + "</td><td align=\"right\"> " + effectReset + "</td></tr>";

            try
            {
                // Each effect gives one row whose cells are, in order: action, tag values, tag
                // descriptions, P&ID titles and reset. This matches the header written by
                // getHtmlstring.
                foreach (var effedata in effectdata)
                {
                    // The per-row strings are cleared at the start of each effect, so values from
                    // the previous effect do not carry into this row.
                    effecttagNo = "";
                    effectdescription = "";
                    effectpandno = "";
                    // Several equipment tags share one cell, separated by line breaks. Tags with
                    // values "P-101" and "P-102" give "P-101<br/>P-102", and their descriptions
                    // are joined the same way in the next cell. Every value is HTML-encoded, so
                    // text such as "A&B" shows literally and the only markup is the inserted
                    // <br/>.
                    for (int i = 0; i < effedata.effecteqpTagNo.Count; i++)
                    {
                        if (i == 0)
                        {
                            effecttagNo = WebUtility.HtmlEncode(effedata.effecteqpTagNo[i].value);
                            effectdescription = WebUtility.HtmlEncode(effedata.effecteqpTagNo[i].eqpDescription);
                        }
                        else
                        {
                            effecttagNo = effecttagNo + "<br/>" + WebUtility.HtmlEncode(effedata.effecteqpTagNo[i].value);
                            effectdescription = effectdescription + "<br/>" + WebUtility.HtmlEncode(effedata.effecteqpTagNo[i].eqpDescription);
                        }
                    }

                    // The P&ID cell lists the pandID_Title of each effectpandidnotext entry,
                    // joined with line breaks in the same way as the tags.
                    for (int j = 0; j < effedata.effectpandidnotext.Count; j++)
                    {
                        if (j == 0)
                        {
                            effectpandno = WebUtility.HtmlEncode(effedata.effectpandidnotext[j].pandID_Title);
                        }
                        else
                        {
                            effectpandno = effectpandno + "<br/>" + WebUtility.HtmlEncode(effedata.effectpandidnotext[j].pandID_Title);
                        }
                    }

                    effectReset = WebUtility.HtmlEncode(effedata.reset);
                    // The action text goes into the first cell of the row, the one headed Action.
                    effectpandNoTitle = WebUtility.HtmlEncode(effedata.action);
                    // The cells are aligned to match the table: action, P&ID and reset to the
                    // right, tag number and description to the left.
                    rowDetailsTgNo = "<tr><td align=\"right\"> " + effectpandNoTitle + "</td><td align=\"left\"> " + effecttagNo + "</td><td align=\"left\"> " +
                        effectdescription + "</td><td align=\"right\"> " + effectpandno + "</td><td align=\"right\"> " + effectReset + "</td></tr>";
                    sb.Append(rowDetailsTgNo);
                    // This takes a snapshot of all rows so far after each effect. If a later
                    // effect throws, the method still returns the rows completed before it.
                    htmlRowString = sb.ToString();
                }
            }
            catch
            {

            }
            // Returns every completed row as one string, or null when no effect was processed.
            return htmlRowString;
        }
    }
}
