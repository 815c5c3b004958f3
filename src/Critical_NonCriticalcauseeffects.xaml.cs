using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Couchbase.Lite.Query;
using JalteLorAPICode.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Critical_NonCriticalcauseeffects : ContentPage
    {
         List<string> setPoints;
         List<string> inputTypelst;

        string Keyid = "";
        string Equipment = "";
        public Critical_NonCriticalcauseeffects(string Key, string equipment) : this()
        {
            Keyid = Key;
            Equipment = equipment;
            lbl_CriticalPID.Text = "P&ID: ";
            Instrument_DeviceRangeUnitCE.Text = "P&ID: ";

            setPoints = new List<string>();
            setPoints.Add("None");
            setPoints.Add("Energized/On");
            setPoints.Add("De-Energized/Off");

            inputTypelst = new List<string>();
            inputTypelst.Add("Analog");
            inputTypelst.Add("Discrete/Digital");
            GetcauseandEffectsforcriticalandnoncritical();
            BindData();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            lbl_CriticalPID.Text = "P&ID: ";
            Instrument_DeviceRangeUnitCE.Text = "P&ID: ";
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                test.IsVisible = false;
            }
            else
            {
                test.IsVisible = true;
            }
            MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", async (sender) =>
            {
                if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {
                    test.IsVisible = false;
                    try
                    {
#if false // foreign: WrapperPage and Global exist nowhere (MainPage is a NavigationPage, so this cast only ever failed into the empty catch)
                        await ((WrapperPage)((MasterDetailPage)Application.Current.MainPage).Detail).DisplayPage(Global.Pagenumber);
#endif
                    }
                    catch
                    {
                    }
                }
                else
                {
                    test.IsVisible = true;
                }
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
        }
        public void GetcauseandEffectsforcriticalandnoncritical()
        {
            Title = "Process Safety Information";
            IExpression whereexpression = Expression.Property("documentType").EqualTo(Expression.String("CauseAndEffect"))
                .And(Expression.Property("id").EqualTo(Expression.String(Keyid))
                .And(Expression.Property("isDeleted").EqualTo(Expression.Boolean(false))));
            var query = QueryBuilder.Select(
             SelectResult.All(),
             SelectResult.Expression(Meta.ID))
             .From(DataSource.Database(CouchbaseReplicator.database))
             .Where(whereexpression);
            try
            {
                var collection = query.Execute().AllResults();
                AppData.Process_SafetyInformation_CauseEffectsInstruments = new List<CauseAndEffect>();
                foreach (var x in collection)
                {
                    List<string> channels = new List<string>();
                    var metaData = new List<string>();
                    var id = x[1].ToString();
                    var documentType = x[CouchbaseReplicator.dbName].Dictionary.GetString("documentType");
                    var moc = x[CouchbaseReplicator.dbName].Dictionary.GetString("moc");
                    var tagNo = x[CouchbaseReplicator.dbName].Dictionary.GetString("tagNo");
                    var IDx = x[CouchbaseReplicator.dbName].Dictionary.GetString("id");
                    var userId_ = x[CouchbaseReplicator.dbName].Dictionary.GetString("userId");
                    var companyId_ = x[CouchbaseReplicator.dbName].Dictionary.GetString("companyId");
                    var facilityId_ = x[CouchbaseReplicator.dbName].Dictionary.GetString("facilityId");
                    var unitId_ = x[CouchbaseReplicator.dbName].Dictionary.GetString("unitId");
                    var grouparea_ = x[CouchbaseReplicator.dbName].Dictionary.GetString("grouparea");
                    var description_ = x[CouchbaseReplicator.dbName].Dictionary.GetString("description");
                    var eqptype_ = x[CouchbaseReplicator.dbName].Dictionary.GetString("eqptype");
                    var eqpTagNo_ = x[CouchbaseReplicator.dbName].Dictionary.GetString("eqpTagNo");
                    var eqpid_ = x[CouchbaseReplicator.dbName].Dictionary.GetString("eqpid");
                    var instrumentTagId_ = x[CouchbaseReplicator.dbName].Dictionary.GetString("instrumentTagId");
                    var instrumentTagNo_ = x[CouchbaseReplicator.dbName].Dictionary.GetString("instrumentTagNo");
                    var pandidno_ = x[CouchbaseReplicator.dbName].Dictionary.GetString("pandidno");
                    var cause_ = x[CouchbaseReplicator.dbName].Dictionary.GetString("cause");
                    var critical_ = x[CouchbaseReplicator.dbName].Dictionary.GetString("critical");
                    var votinglogic_ = x[CouchbaseReplicator.dbName].Dictionary.GetString("votinglogic");
                    var redundancy_ = x[CouchbaseReplicator.dbName].Dictionary.GetString("redundancy");
                    var alarmsetpoint_ = x[CouchbaseReplicator.dbName].Dictionary.GetString("alarmsetpoint");
                    var tripsetpoint_ = x[CouchbaseReplicator.dbName].Dictionary.GetString("tripsetpoint");
                    var caliRangeUnits_ = x[CouchbaseReplicator.dbName].Dictionary.GetString("caliRangeUnits");
                    var timedelay_ = x[CouchbaseReplicator.dbName].Dictionary.GetString("timedelay");
                    var silrank_ = x[CouchbaseReplicator.dbName].Dictionary.GetString("silrank");
                    var parentid_ = x[CouchbaseReplicator.dbName].Dictionary.GetString("parentid");
                    var childid_ = x[CouchbaseReplicator.dbName].Dictionary.GetString("childid");
                    var isAddEditDel_ = x[CouchbaseReplicator.dbName].Dictionary.GetString("isAddEditDel");
                    var isDeleted_ = x[CouchbaseReplicator.dbName].Dictionary.GetBoolean("isDeleted");
                    var deletedBy_ = x[CouchbaseReplicator.dbName].Dictionary.GetString("deletedBy");
                    var dateDeleted_ = x[CouchbaseReplicator.dbName].Dictionary.GetString("dateDeleted");
                    var createdBy_ = x[CouchbaseReplicator.dbName].Dictionary.GetString("createdBy");
                    var dateCreated_ = x[CouchbaseReplicator.dbName].Dictionary.GetString("dateCreated");
                    var updatedBy_ = x[CouchbaseReplicator.dbName].Dictionary.GetString("updatedBy");
                    var dateUpdated_ = x[CouchbaseReplicator.dbName].Dictionary.GetString("dateUpdated");
                    var inputType_ = x[CouchbaseReplicator.dbName].Dictionary.GetString("inputType");
                    var effectdata_ = x[CouchbaseReplicator.dbName].Dictionary.GetArray("effectdata");
                    var channelData_ = x[CouchbaseReplicator.dbName].Dictionary.GetArray("channels");
                    var effectModelList = new List<EffectForCauseModelLst>();
                    if (effectdata_.Count > 0)
                    {
                        foreach (var itm in effectdata_)
                        {
                            var chnl = (Couchbase.Lite.DictionaryObject)itm;
                            var effectequipmentList = new List<EquipmentTagWithPAndId>();
                            var effectequipmentIDLst = new List<Effecteqpid>();
                            var effectdesc_ = new List<string>();
                            var effectpandidNo_ = new List<string>();
                            var effectpandidNoText_ = new List<PandIdModel>();
                            var id_ = chnl.GetString("id");
                            var effecteqpTagNo_ = chnl.GetArray("effecteqpTagNo");
                            var effectID_ = chnl.GetArray("effecteqpid");
                            var eqpdescription = chnl.GetArray("eqpdescription");
                            var effectpandidNo = chnl.GetArray("effectpandidno");
                            var effectpandidNoText = chnl.GetArray("effectpandidnotext");
                            foreach (var itm1 in effecteqpTagNo_)
                            {
                                var metaDataDict = ((Couchbase.Lite.DictionaryObject)itm1).ToList(); var key_ = ""; var value_ = ""; var pAndId_ = ""; var eqpDescription_ = "";
                                for (int i = 0; i < metaDataDict.Count; i++)
                                {
                                    var kvp = metaDataDict[i];
                                    if (kvp.Key == "key")
                                    {
                                        kvp = metaDataDict[i];
                                        if (kvp.Value != null)
                                        {
                                            kvp = metaDataDict[i]; key_ = kvp.Value.ToString();
                                            break;
                                        }
                                    }
                                }
                                for (int i = 0; i < metaDataDict.Count; i++)
                                {
                                    var kvp = metaDataDict[i];
                                    if (kvp.Key == "value")
                                    {
                                        kvp = metaDataDict[i];
                                        if (kvp.Value != null)
                                        {
                                            kvp = metaDataDict[i]; value_ = kvp.Value.ToString();
                                            break;
                                        }
                                    }
                                }
                                for (int i = 0; i < metaDataDict.Count; i++)
                                {
                                    var kvp = metaDataDict[i];
                                    if (kvp.Key == "pAndId")
                                    {
                                        kvp = metaDataDict[i];
                                        if (kvp.Value != null)
                                        {
                                            kvp = metaDataDict[i]; pAndId_ = kvp.Value.ToString();
                                            break;
                                        }
                                    }
                                }
                                for (int i = 0; i < metaDataDict.Count; i++)
                                {
                                    var kvp = metaDataDict[i];
                                    if (kvp.Key == "eqpDescription")
                                    {
                                        kvp = metaDataDict[i];
                                        if (kvp.Value != null)
                                        {
                                            kvp = metaDataDict[i]; eqpDescription_ = kvp.Value.ToString();
                                            break;
                                        }
                                    }
                                }
                                var dic = new EquipmentTagWithPAndId
                                {
                                    key = key_,
                                    eqpDescription=eqpDescription_,
                                    pAndId=pAndId_,
                                    value = value_
                                };
                                effectequipmentList.Add(dic);
                            }

                            foreach (var itm1 in effectID_)
                            {
                                var metaDataDict = ((Couchbase.Lite.DictionaryObject)itm1).ToList(); var id__ = ""; var name_ = "";
                                for (int i = 0; i < metaDataDict.Count; i++)
                                {
                                    var kvp = metaDataDict[i];
                                    if (kvp.Key == "id")
                                    {
                                        kvp = metaDataDict[i];
                                        if (kvp.Value != null)
                                        {
                                            kvp = metaDataDict[i]; id__ = kvp.Value.ToString();
                                            break;
                                        }
                                    }
                                }
                                for (int i = 0; i < metaDataDict.Count; i++)
                                {
                                    var kvp = metaDataDict[i];
                                    if (kvp.Key == "name")
                                    {
                                        kvp = metaDataDict[i];
                                        if (kvp.Value != null)
                                        {
                                            kvp = metaDataDict[i]; name_ = kvp.Value.ToString();
                                            break;
                                        }
                                    }
                                }
                                var dic = new Effecteqpid
                                {
                                    id = id__,
                                    name = name_
                                };
                                effectequipmentIDLst.Add(dic);
                            }
                            for (int i = 0; i < eqpdescription.Count; i++)
                            {
                                effectdesc_.Add(eqpdescription[i].ToString());
                            }
                            for (int i = 0; i < effectpandidNo.Count; i++)
                            {
                                effectpandidNo_.Add(effectpandidNo[i].ToString());
                            }
                            var pAndIdModel=new List<PandIdModel>();
                            foreach (var itm1 in effectpandidNoText)
                            {
                                var metaDataDict = ((Couchbase.Lite.DictionaryObject)itm1).ToList(); var id__ = ""; var name_ = "";
                                for (int i = 0; i < metaDataDict.Count; i++)
                                {
                                    var kvp = metaDataDict[i];
                                    if (kvp.Key == "id")
                                    {
                                        kvp = metaDataDict[i];
                                        if (kvp.Value != null)
                                        {
                                            kvp = metaDataDict[i]; id__ = kvp.Value.ToString();
                                            break;
                                        }
                                    }
                                }
                                for (int i = 0; i < metaDataDict.Count; i++)
                                {
                                    var kvp = metaDataDict[i];
                                    if (kvp.Key == "pandID_Title")
                                    {
                                        kvp = metaDataDict[i];
                                        if (kvp.Value != null)
                                        {
                                            kvp = metaDataDict[i]; name_ = kvp.Value.ToString();
                                            break;
                                        }
                                    }
                                }
                                var model = new PandIdModel
                                {
                                    id = id__,
                                    pandID_Title = name_
                                };
                                pAndIdModel.Add(model);
                            }
                            var action = chnl.GetString("action");
                            var reset = chnl.GetString("reset");
                            effectModelList.Add(new EffectForCauseModelLst
                            {
                                id = id_,
                                action = action,
                                reset = reset,
                                effecteqpid = effectequipmentIDLst,
                                effecteqpTagNo = effectequipmentList,
                                effectpandidno = effectpandidNo_,
                                effectpandidnotext = pAndIdModel,
                                eqpdescription = effectdesc_
                            });
                        }
                    }
                    for (int i = 0; i < channelData_.Count; i++)
                    {
                        channels.Add(channelData_[i].ToString());
                    }
                    AppData.Process_SafetyInformation_CauseEffectsInstruments.Add(new CauseAndEffect
                    {
                        id = IDx,
                        userId = userId_,
                        companyId = companyId_,
                        facilityId = facilityId_,
                        unitId = unitId_,
                        grouparea = grouparea_,
                        description = description_,
                        eqptype = eqptype_,
                        eqpTagNo = eqpTagNo_,
                        eqpid = eqpid_,
                        instrumentTagId = instrumentTagId_,
                        instrumentTagNo = instrumentTagNo_,
                        pandidno = pandidno_,
                        cause = cause_,
                        critical = critical_,
                        votinglogic = votinglogic_,
                        redundancy = redundancy_,
                        alarmsetpoint = alarmsetpoint_,
                        tripsetpoint = tripsetpoint_,
                        caliRangeUnits = caliRangeUnits_,
                        timedelay = timedelay_,
                        silrank = silrank_,
                        parentid = parentid_,
                        childid = childid_,
                        isAddEditDel = isAddEditDel_,
                        isDeleted = isDeleted_,
                        deletedBy = deletedBy_,
                        dateDeleted = Convert.ToDateTime(dateDeleted_),
                        createdBy = createdBy_,
                        dateCreated = Convert.ToDateTime(dateCreated_),
                        updatedBy = updatedBy_,
                        dateUpdated = Convert.ToDateTime(dateUpdated_),
                        inputType=inputType_,
                        effectdata=effectModelList,
                        channels=channels
                    });
                }
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }
        public async void BindData()
        {
            try
            {
                if (AppData.Process_SafetyInformation_CauseEffectsInstruments.Count > 0)
                {
                    foreach (var item in AppData.Process_SafetyInformation_CauseEffectsInstruments)
                    {
                        //Cause And Effect
                        CauseEffect_Group_Area.Text = item.grouparea;
                        CauseEffect_Redundancy.Text = item.redundancy;
                        CauseEffect_ActivationTag_Number.Text = item.instrumentTagNo;
                        CauseEffect_PAndID.Text = item.pandidno;
                        if (!string.IsNullOrEmpty(item.alarmsetpoint) && !string.IsNullOrEmpty(item.inputType) && item.inputType=="1")
                        {
                            var index = Convert.ToInt32(item.alarmsetpoint);
                            var alertsetpoint = setPoints[index].ToString();
                            CauseEffect_Alarm_SetPoint.Text = alertsetpoint;
                        }
                        else
                        {
                            CauseEffect_Alarm_SetPoint.Text = item.alarmsetpoint;
                        }

                        if (!string.IsNullOrEmpty(item.tripsetpoint) && !string.IsNullOrEmpty(item.inputType) && item.inputType=="1")
                        {
                            var index = Convert.ToInt32(item.tripsetpoint);
                            var tripsetpoint = setPoints[index].ToString();
                            CauseEffect_Trip_SetPoint.Text = tripsetpoint;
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
                        if (item.effectdata.Count > 0)
                        {
                            layoutIndicator.IsVisible = true;
                            actInd.IsRunning = true;
                            actInd.IsEnabled = true;
                            await Task.Delay(700);
                            var htmlstring = getHtmlstring(item.effectdata);
                            webViewMultipleEffects.BackgroundColor = Color.Transparent;
                            var abc = new List<string>();
                            abc.Add(htmlstring);
                            webViewMultipleEffects.ItemsSource = abc;
                        }
                        else
                        {
                            webViewMultipleEffects.IsVisible = false;
                        }
                    }
                }
            }
            catch(Exception ex)
            {
            }
            finally
            {
                layoutIndicator.IsVisible = false;
                actInd.IsRunning = false;
                actInd.IsEnabled = false;
            }

        }
        private string getHtmlstring(List<EffectForCauseModelLst> effectdata)
        {
            string htmlData = null;
            string htmllist = "";
            string htmlrows = string.Empty;
            try
            {
                var _platformName = Device.OS;
                htmllist = getEffectHtmlRowsDataAsHtmlString(effectdata);
                htmlData = "<!DOCTYPE html><html  style='font-family:Arial'><head><style>" +
                    "table {border-collapse:collapse;width: 100 %;}" +
                    "td, th {border:1px solid #dddddd;text-align: left;padding: 2px;}" +
                    "</style> </head> <body> <table style='width:100%' cellpadding = '0' cellspacing = '0'><tr style ='background-color:#dddddd;'><th>Action</th><th>Equipment Tag No</th><th>Description</th><th>P&ID</th><th>Reset</th></tr>" + htmllist + " </ table ></ body ></ html >";

            }
            catch (Exception ex)
            { }

            return htmlData;
        }
        private string getEffectHtmlRowsDataAsHtmlString(List<EffectForCauseModelLst> effectdata)
        {
            string htmlRows = null;
            string efectTag = "";
            string effectDes = "";
            string effectpandid = "";
            string action = "";
            string reset = "";
            var htmlBuilder = new StringBuilder();
            string tableRow = "<tr><td align=\"right\"> " + action + "</td><td align=\"left\"> " + efectTag + "</td><td align=\"left\"> " + effectDes + "</td><td align=\"right\"> " + effectpandid + "</td>" +
                    "<td align=\"right\"> " + reset + "</td></tr>";

            try
            {
                
                foreach (var item in effectdata)
                {
                    efectTag = "";
                    effectDes = "";
                    effectpandid = "";
                    for (int i = 0; i < item.effecteqpTagNo.Count; i++)
                    {
                        if (i == 0)
                        {
                            efectTag = WebUtility.HtmlEncode(item.effecteqpTagNo[i].value);
                            effectDes = WebUtility.HtmlEncode(item.effecteqpTagNo[i].eqpDescription);
                        }
                        else
                        {
                            efectTag = efectTag + "<br/>" + WebUtility.HtmlEncode(item.effecteqpTagNo[i].value);
                            effectDes = effectDes + "<br/>" + WebUtility.HtmlEncode(item.effecteqpTagNo[i].eqpDescription);
                        }
                    }

                    for (int i = 0; i < item.effectpandidnotext.Count; i++)
                    {
                        if (i == 0)
                        {
                            effectpandid = WebUtility.HtmlEncode(item.effectpandidnotext[i].pandID_Title);
                        }
                        else
                        {
                            effectpandid = effectpandid + "<br/>" + WebUtility.HtmlEncode(item.effectpandidnotext[i].pandID_Title);
                        }
                    }
                    reset = WebUtility.HtmlEncode(item.reset);
                    action = WebUtility.HtmlEncode(item.action);
                    tableRow = "<tr><td align=\"right\"> " + action + "</td><td align=\"left\"> " + efectTag + "</td><td align=\"left\"> " + effectDes + "</td><td align=\"right\"> " + effectpandid + "</td>" +
                                "<td align=\"right\"> " + reset + "</td></tr>";
                    htmlBuilder.Append(tableRow);
                    htmlRows = htmlBuilder.ToString();
                }
            }
            catch
            {

            }

            return htmlRows;
        }
    }
}
