/*
 * Loads, edits and completes one operator round execution, keeping the shared list in AppData and
 * the local Couchbase Lite database in step. getORExecutionlist picks the execution whose round
 * matches AppData._taskId, records it in opRoundExecution and its position in ind, and refills its
 * items from the matching stored execution document. The comment and follow-up handlers and
 * Completed_buttonTapped read ind or opRoundExecution, so the loader has to run first. On
 * completion the execution is serialized with CreateDocument and saved, and the round document is
 * patched with arrays taken from MutableDocumentitemlist, a reflection-based copy of the in-memory
 * round.
 */
using Couchbase.Lite;
using Couchbase.Lite.Query;
using DLToolkit.Forms.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Rg.Plugins.Popup.Extensions;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalmeDex
{
    public partial class OperatorRounds : ContentPage
    {
        /// <summary>
        /// Rebuilds the item list of the current execution from the stored execution documents,
        /// matching on round id, creation date and current execution document id. Item values are
        /// parsed into page fields such as areaName, equipmentName, tagname and data rather than
        /// locals. Any exception, such as a non-numeric index, ends the whole load and is shown in
        /// an alert.
        /// </summary>
        public void getORExecutionlist()
        {
            bool check = false;
            // FirstOrDefault gives null when no execution has this task's round id, and IndexOf
            // then returns -1. The handlers later index AppData.OperatorRoundExecutionList with
            // ind.
            opRoundExecution = AppData.OperatorRoundExecutionList.Where(p => p.round.roundId == AppData._taskId).FirstOrDefault();
            var roundIndex = AppData.OperatorRoundExecutionList.IndexOf(opRoundExecution);
            
            ind = roundIndex;
            // Fetches every execution document. Narrowing to the current round happens in memory
            // below, not in the query.
            var query = QueryBuilder.Select(SelectResult.All()).From(DataSource.Database(CouchbaseReplicator.database)).Where(Expression.Property("documentType").EqualTo(Expression.String("OperatorRoundExecution")));
            try
            {
                // With SelectResult.All each row nests the document under the database name, which
                // is why every read goes through item[CouchbaseReplicator.dbName].
                var result = query.Execute().AllResults();
                // Resets the shared round list to an empty list. Nothing in this method adds to it
                // afterwards.
                AppData.OperatorRoundList = new List<OperatorRoundModel>();
                foreach (var item in result)
                {
                    // The round snapshot embedded in the execution document supplies the keys used
                    // to match the document to the current execution.
                    DictionaryObject dic1 = item[CouchbaseReplicator.dbName].Dictionary.GetDictionary("round");
                    var roundsData = item[CouchbaseReplicator.dbName].Dictionary.GetArray("channels");
                    var createdate1 = item[CouchbaseReplicator.dbName].Dictionary.GetString("dateCreated");
                    var roundId1 = dic1.GetString("roundId");
                    var dateCreated1 = dic1.GetString("dateCreated");
                    var currentExecutionDocumentId1 = dic1.GetString("currentExecutionDocumentId");
                    var preRound = dic1.GetArray("previousRoundExecuted");
                    var insdata1 = item[CouchbaseReplicator.dbName].Dictionary.GetString("id");
                    List<string> previousdata = new List<string>();
                    // Copies the document's own previousRoundExecuted ids as strings. When the
                    // array is absent the list stays empty, and check then stays false.
                    if (preRound != null)
                    {
                        for (int j = 0; j < preRound.Count; j++)
                        {
                            previousdata.Add(preRound[j].ToString());


                        }
                    }
                    // check ends true only when this document's id appears both in its embedded
                    // round's previousRoundExecuted and in the current execution's
                    // round.previousRoundExecuted, and such documents are skipped. The inner else
                    // resets check on every mismatch, and the break on a match keeps it true for
                    // the outer break.
                    check = false;
                    foreach (var item1 in previousdata)
                    {
                        foreach (var item2 in opRoundExecution.round.previousRoundExecuted)
                        {
                            if (item1.ToString() == insdata1 && item2.ToString() == insdata1)
                            {
                                check = true;
                                break;
                            }
                            else
                            {
                                check = false;
                            }
                        }
                        if (check)
                        {
                            break;
                        }
                    }
                    if (!check)
                    {
                        // All three keys must agree: the round id, the execution's dateCreated
                        // against the embedded round's dateCreated, and
                        // currentExecutionDocumentId. If several documents match, the last one
                        // processed overwrites the items and id written at the end.
                        if (opRoundExecution.round.roundId == roundId1 && opRoundExecution.dateCreated == dateCreated1 && opRoundExecution.round.currentExecutionDocumentId == currentExecutionDocumentId1)
                        {
                            var executedBy = item[CouchbaseReplicator.dbName].Dictionary.GetString("executedBy");
                            var executiondatetime = item[CouchbaseReplicator.dbName].Dictionary.GetString("executionDatetime");
                            var executeddatetime = item[CouchbaseReplicator.dbName].Dictionary.GetString("executedDatePreset");
                            // temparr holds the parsed items in document order. tempitems is the
                            // display copy that is written back to the shared list, and i counts
                            // items for the RoundItemindex fallback.
                            ArrayObject items = item[CouchbaseReplicator.dbName].Dictionary.GetArray("items");
                            ObservableCollection<RoundItem> temparr = new ObservableCollection<RoundItem>();
                            var tempitems = new ObservableCollection<RoundItem>();
                            var i = 0;
                            // With no items array the shared entry is left as it was, including
                            // its id.
                            if (items != null)
                            {
                                foreach (DictionaryObject dic in items)
                                {
                                    List<RoundItems> itemsdata = new List<RoundItems>();
                                    // Each lookup below scans the key/value pairs in order and
                                    // stops at the first matching key.
                                    var enume = dic.ToList();
                                    List<ItemTag> hvacitem = new List<ItemTag>();

                                    // areaName, equipmentName and itemType are page fields, so an
                                    // item that lacks one of these keys keeps the value parsed for
                                    // the previous item.
                                    for (int j = 0; j < enume.Count; j++)
                                    {
                                        if (enume[j].Key == "areaName")
                                        {
                                            areaName = enume[j].Value.ToString();
                                            break;
                                        }
                                    }
                                    // round_ItemIndex is set to the item's position on each pass
                                    // before the key is found. An item with keys but no
                                    // RoundItemindex therefore gets i; for example the third item
                                    // gets "2".
                                    for (int j = 0; j < enume.Count; j++)
                                    {
                                        if (enume[j].Key == "RoundItemindex")
                                        {
                                            round_ItemIndex = enume[j].Value.ToString();
                                            break;
                                        }
                                        round_ItemIndex = System.Convert.ToString(i);


                                    }
                                    for (int j = 0; j < enume.Count; j++)
                                    {
                                        if (enume[j].Key == "equipmentName")
                                        {
                                            equipmentName = enume[j].Value.ToString();
                                            break;
                                        }
                                    }
                                    for (int j = 0; j < enume.Count; j++)
                                    {
                                        if (enume[j].Key == "itemType")
                                        {
                                            itemType = enume[j].Value.ToString();
                                            break;
                                        }
                                    }
                                    // The itemTag value is cast to a dictionary. A null tagname
                                    // becomes an empty string, and a null id becomes empty while
                                    // the scan goes on looking for another id key.
                                    for (int j = 0; j < enume.Count; j++)
                                    {
                                        if (enume[j].Key == "itemTag")
                                        {
                                            var itemTag = enume[j].Value;
                                            var obj1 = (DictionaryObject)itemTag;
                                            var list = obj1.ToList();
                                            for (int k = 0; k < list.Count; k++)
                                            {
                                                if (list[k].Key == "tagname")
                                                {
                                                    if (list[k].Value == null)
                                                    {
                                                        tagname = "";
                                                        break;
                                                    }
                                                    else
                                                    {
                                                        tagname = list[k].Value.ToString();
                                                        break;
                                                    }
                                                }
                                            }
                                            for (int k = 0; k < list.Count; k++)
                                            {
                                                if (list[k].Key == "id")
                                                {
                                                    if (list[k].Value == null)
                                                    {
                                                        id = "";

                                                    }
                                                    else
                                                    {
                                                        id = list[k].Value.ToString();
                                                        break;

                                                    }
                                                }

                                            }
                                            hvacitem.Add(new ItemTag { id = id, tagname = tagname });
                                            break;
                                        }
                                    }

                                    // Only the first "items" key is used. Its sub-items become
                                    // RoundItems in array order.
                                    for (int j = 0; j < enume.Count; j++)
                                    {
                                        if (enume[j].Key == "items")
                                        {
                                            var datas = enume[j].Value;
                                            var items1 = (ArrayObject)datas;
                                            // ii is the position of the sub-item within this item
                                            // and feeds the 1-based actionitemindex fallback.
                                            var ii = 0;
                                            foreach (DictionaryObject dic2 in items1)
                                            {
                                                List<string> actiondata = new List<string>();
                                                var enum1 = dic2.ToList();
                                                for (int k = 0; k < enum1.Count; k++)
                                                {
                                                    if (enum1[k].Key == "comment")
                                                    {
                                                        // Null comment and data values become empty strings.
                                                        // Completed_buttonTapped treats an empty data value
                                                        // as an unfinished step.
                                                        commentsdata = enum1[k].Value?.ToString() ?? "";
                                                        break;

                                                    }
                                                }
                                                for (int k = 0; k < enum1.Count; k++)
                                                {
                                                    if (enum1[k].Key == "item")
                                                    {
                                                        // item and index have no null fallback. A null value
                                                        // throws, and the catch at the end of the method
                                                        // stops the load with an alert.
                                                        itemdata = enum1[k].Value.ToString();
                                                        break;

                                                    }
                                                }
                                                for (int k = 0; k < enum1.Count; k++)
                                                {
                                                    if (enum1[k].Key == "data")
                                                    {
                                                        data =enum1[k].Value?.ToString() ?? "";
                                                        break;

                                                    }
                                                }
                                                for (int k = 0; k < enum1.Count; k++)
                                                {
                                                    if (enum1[k].Key == "index")
                                                    {
                                                        indexvalue = enum1[k].Value.ToString();
                                                        break;

                                                    }
                                                }
                                                // A missing actionitemindex falls back to the
                                                // 1-based position. The first sub-item without the
                                                // key gets 1 and the second gets 2.
                                                for (int k = 0; k < enum1.Count; k++)
                                                {
                                                    if (enum1[k].Key == "actionitemindex")
                                                    {
                                                        action_itemindex = enum1[k].Value.ToString();

                                                        break;

                                                    }
                                                    action_itemindex = System.Convert.ToString(ii + 1);
                                                }
                                                for (int k = 0; k < enum1.Count; k++)
                                                {
                                                    if (enum1[k].Key == "actionItem")
                                                    {
                                                        actionItem = enum1[k].Value.ToString();
                                                        break;

                                                    }
                                                }
                                                // actionItems is reduced to at most one entry, the
                                                // element equal to the chosen actionItem. An empty
                                                // actionItem or an empty array gives an empty list
                                                // and an empty actionItem string.
                                                for (int k = 0; k < enum1.Count; k++)
                                                {
                                                    if (enum1[k].Key == "actionItems")
                                                    {
                                                        if (actionItem == "")
                                                        {
                                                            actiondata = new List<string>();
                                                            actionitemsdata = "";
                                                        }
                                                        else
                                                        {

                                                            var actionItems = enum1[k].Value;

                                                            var action = (ArrayObject)actionItems;
                                                            if (action.Count == 0)
                                                            {

                                                                actionitemsdata = "";
                                                                actiondata = new List<string>();
                                                                break;
                                                            }
                                                            else
                                                            {

                                                                foreach (var obj in action)
                                                                {
                                                                    if (actionItem == obj.ToString())
                                                                    {
                                                                        actiondata.Add(obj.ToString());
                                                                        actionitemsdata = obj.ToString();
                                                                        break;

                                                                    }
                                                                }
                                                            }


                                                            break;

                                                        }
                                                    }

                                                }

                                                // index goes through Convert.ToInt32 and
                                                // actionitemindex through int.Parse. A non-numeric
                                                // string in either throws and ends the load.
                                                itemsdata.Add(new RoundItems
                                                {
                                                    item = itemdata,
                                                    index = (System.Convert.ToInt32(indexvalue)),
                                                    comment = commentsdata,
                                                    data = data,
                                                    actionItems = actiondata,
                                                    actionItem = actionitemsdata,
                                                    actionitemindex = int.Parse(action_itemindex),
                                                });
                                                ii++;
                                            }
                                            break;
                                        }
                                    }
                                    {
                                        // box ends as the last entry of hvacitem, which is the tag
                                        // added just above it. Each item therefore carries the id
                                        // and tagname parsed last.
                                        var box = new ItemTag();
                                        hvacitem.Add(new ItemTag { id = id, tagname = tagname });
                                        for (int ii = 0; ii < hvacitem.Count; ii = ii + 1)
                                        {
                                            box = hvacitem[ii];
                                        }
                                        // Equipment items rebuild tempitems from all of temparr.
                                        // Each new Equipment item re-copies every earlier entry,
                                        // whatever its type, and reruns the out-of-service check
                                        // and description lookup for each one.
                                        if (itemType == "Equipment")
                                        {
                                            temparr.Add(new RoundItem { areaName = areaName, itemType = itemType, equipmentName = equipmentName, items = itemsdata, itemTag = box, RoundItemindex = (int.Parse(round_ItemIndex)), isvisibleOutofserviceandoffstck = true });
                                            tempitems = new ObservableCollection<RoundItem>();
                                            foreach (var items1 in temparr)
                                            {

                                                // The copy shares the same items list as the temparr
                                                // entry. Only the display fields set below differ
                                                // between the two.
                                                var temparr1 = new RoundItem { areaName = items1.areaName, itemType = items1.itemType, equipmentName = items1.equipmentName, items = items1.items, itemTag = items1.itemTag, RoundItemindex = items1.RoundItemindex, isvisibleOutofserviceandoffstck = items1.isvisibleOutofserviceandoffstck };

                                                isoutofServiceImagecs = false;
                                                foreach (var items2 in temparr1.items)
                                                {
                                                    // An entry counts as out of service when any
                                                    // sub-item has both data and comment equal to
                                                    // "OOS/OFF". The flag drives the checkbox image name
                                                    // and both out-of-service properties.
                                                    if (items2.data == "OOS/OFF" && items2.comment == "OOS/OFF")
                                                    {
                                                        isoutofServiceImagecs = true;
                                                    }
                                                }
                                                if (isoutofServiceImagecs)
                                                {
                                                    temparr1.IsOutofserviceImageSource = "checked_checkbox.png";
                                                }
                                                else
                                                {
                                                    temparr1.IsOutofserviceImageSource = "unchecked_checkbox.png";
                                                }
                                                temparr1.IsOutofservice = isoutofServiceImagecs;
                                                temparr1.IsOutofserviceImage = isoutofServiceImagecs;
                                                // The description defaults to "-". It stays "-" for
                                                // General equipment, when no document matches, or
                                                // when the matched field is empty.
                                                var actiondescription = "-";
                                                if (items1.equipmentName != "General")
                                                {
                                                    // Descriptions live in documents whose documentType
                                                    // is the equipment name and whose id is the item tag
                                                    // id. Specialty documents keep the description in
                                                    // genDescription, and all others keep it in text.
                                                    var description = QueryBuilder.Select(SelectResult.Expression(Expression.Property("text"))).From(DataSource.Database(CouchbaseReplicator.database)).Where(Expression.Property("documentType").EqualTo(Expression.String(items1.equipmentName)).And(Expression.Property("id").EqualTo(Expression.String(items1.itemTag.id))));
                                                    if (items1.equipmentName == "Specialty")
                                                    {
                                                        description = QueryBuilder.Select(SelectResult.Expression(Expression.Property("genDescription"))).From(DataSource.Database(CouchbaseReplicator.database)).Where(Expression.Property("documentType").EqualTo(Expression.String(items1.equipmentName)).And(Expression.Property("id").EqualTo(Expression.String(items1.itemTag.id))));

                                                    }
                                                    // The query runs synchronously against the local
                                                    // database, once per copied Equipment entry on every
                                                    // rebuild.
                                                    var descriptiondata = description.Execute().AllResults();
                                                    if (descriptiondata.Count > 0)
                                                    {
                                                        if (items1.equipmentName == "Specialty")
                                                        {
                                                            // Only the first matching row is used.
                                                            SpecialtyDesc desc = descriptiondata[0].ToObject<SpecialtyDesc>();
                                                            if (desc != null && !string.IsNullOrEmpty(desc.genDescription))
                                                            {
                                                                actiondescription = desc.genDescription;
                                                            }
                                                            else
                                                            {
                                                                actiondescription = "-";
                                                            }
                                                        }
                                                        else
                                                        {
                                                            GeneralDesc desc = descriptiondata[0].ToObject<GeneralDesc>();
                                                            if (desc != null && !string.IsNullOrEmpty(desc.text))
                                                            {
                                                                actiondescription = desc.text;

                                                            }
                                                            else
                                                            {
                                                                actiondescription = "-";
                                                            }
                                                        }
                                                    }
                                                }
                                                temparr1.text = actiondescription;
                                                tempitems.Add(temparr1);
                                            }

                                        }
                                        else
                                        {
                                            // Non-Equipment items hide the out-of-service controls
                                            // and get an empty description. Skip(tempitems.Count)
                                            // copies only the entries not yet in tempitems, which
                                            // is the one added here, because both lists grow by
                                            // one per item.
                                            temparr.Add(new RoundItem { areaName = areaName, itemType = itemType, equipmentName = equipmentName, items = itemsdata, itemTag = box, RoundItemindex = (int.Parse(round_ItemIndex)), isvisibleOutofserviceandoffstck = false });
                                            foreach (var items1 in temparr.Skip(tempitems.Count))
                                            {
                                                var temparr1 = new RoundItem { areaName = items1.areaName, itemType = items1.itemType, equipmentName = items1.equipmentName, items = items1.items, itemTag = items1.itemTag, RoundItemindex = items1.RoundItemindex, isvisibleOutofserviceandoffstck = items1.isvisibleOutofserviceandoffstck, IsOutofservice = false, IsOutofserviceImage = false, text = "" };
                                                tempitems.Add(temparr1);
                                            }
                                        }
                                    }
                                    i++;
                                }
                                // Writes the rebuilt items and the stored document's id into the
                                // shared entry at ind. That is the same entry opRoundExecution
                                // points to, which the completion handler reads.
                                AppData.OperatorRoundExecutionList[ind].items= tempitems;
                                AppData.OperatorRoundExecutionList[ind].id =  item[CouchbaseReplicator.dbName].Dictionary.GetString("id");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Not awaited. The load simply stops at the failing document.
                DisplayAlert("Alert", ex.Message, "OK");
            }
        }
        /// <summary>
        /// Opens the comment page for one step. The tapped Image carries the 1-based step number in
        /// AutomationId and the item position in TabIndex.
        /// </summary>
        private void Comment(object sender, EventArgs e)
        {
            try
            {
                var deleteitem = (Image)sender;
                var currentsteps = System.Convert.ToInt32(deleteitem.AutomationId);
                var tabindex = System.Convert.ToInt32(deleteitem.TabIndex);
                // The step is passed on 0-based; for example AutomationId "3" becomes index 2.
                currentstepsIndex = currentsteps - 1;
                index = tabindex;
                // Uses the round id of the entry at ind, so getORExecutionlist must have set ind.
                // PushAsync is not awaited, and conversion errors above are swallowed with no
                // message.
                Navigation.PushAsync(new Commentdata(AppData.OperatorRoundExecutionList[ind].round.roundId, currentstepsIndex, "OperatorRound", index));
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Decodes the tap the same way as Comment, then opens LinkActionItem with the round's
        /// company and facility ids. The two remaining string arguments are passed empty.
        /// </summary>
        private void FollwupAction_Link(object sender, EventArgs e)
        {
            try
            {
                var deleteitem = (Image)sender;
                var currentsteps = System.Convert.ToInt32(deleteitem.AutomationId);
                var tabindex = System.Convert.ToInt32(deleteitem.TabIndex);
                currentstepsIndex = currentsteps - 1;
                index = tabindex;
                Navigation.PushAsync(new LinkActionItem(AppData.OperatorRoundExecutionList[ind].round.roundId, currentstepsIndex, "OperatorRound", index, "", AppData.OperatorRoundExecutionList[ind].round.companyId, "", AppData.OperatorRoundExecutionList[ind].round.facilityId));
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Checks that every step has data, then stores the execution and updates the round
        /// document. The round's currentExecutionDocumentId is settled before the execution
        /// document is written under that id, and the round document is patched last.
        /// </summary>
        private async void Completed_buttonTapped(object sender, EventArgs e)
        {
            try
            {
                // The shared AppData flag is raised before validation, so it stays set even when
                // validation fails.
                completed = true;
                AppData.ORCompletebuttontapped = true;
                // Any sub-item with empty data blocks completion. The break leaves only the inner
                // loop, so one alert is raised for each item that has a blank step, and these
                // alerts are not awaited.
                for (int i = 0; i < opRoundExecution.items.Count; i++)
                {
                    for (int j = 0; j < opRoundExecution.items[i].items.Count; j++)
                    {
                        if (opRoundExecution.items[i].items[j].data == "")
                        {
                            completed = false;
                            DisplayAlert("Alert", "Please complete all steps to Proceed.", "OK");
                            break;

                        }
                    }
                }
                if (completed)
                {
                    // A missing id, or one still equal to the round's id, gets a fresh GUID. This
                    // keeps the execution from being saved under the round document's id here.
                    if (opRoundExecution.id == null || opRoundExecution.id == opRoundExecution.round.id)
                    {
                        opRoundExecution.id = Guid.NewGuid().ToString();
                    }
                    for (int n = 0; n < opRoundExecution.items.Count; n++)
                    {
                        // Maps display names to stored type names: Condenser becomes
                        // EvaporativeCondenser, Heat Exchanger becomes HeatExchanger and Air
                        // Handler becomes AirHandler. All other names pass through unchanged.
                        var eq = opRoundExecution.items[n].equipmentName == "Condenser" ? "EvaporativeCondenser" : opRoundExecution.items[n].equipmentName == "Heat Exchanger" ? "HeatExchanger" : opRoundExecution.items[n].equipmentName == "Air Handler" ? "AirHandler" : opRoundExecution.items[n].equipmentName;
                        opRoundExecution.items[n].equipmentName = eq;

                    }

                    using (var doc1 = CouchbaseReplicator.database.GetDocument(opRoundExecution.round.id))
                    using (var mutableDoc1 = doc1.ToMutable())
                    {
                        // currentExecutionDocumentId is read from the in-memory round. Empty means
                        // no execution is open yet, so the new id is saved on the round document.
                        // Otherwise that existing id replaces the execution id, and the save below
                        // writes to that document id.
                        var data = MutableDocumentitemlist(opRoundExecution.round).GetString("currentExecutionDocumentId");
                        if (data == "")
                        {
                            mutableDoc1.SetString("currentExecutionDocumentId", opRoundExecution.id);
                            CouchbaseReplicator.database.Save(mutableDoc1);
                        }
                        else
                        {
                            opRoundExecution.id = data;
                        }
                    }

                    opRoundExecution.status = "Complete";
                    // Past-due rounds are completed without an executed entry and without setting
                    // isExecuted on the model. The round document's isExecuted is still set true
                    // further down.
                    if (!opRoundExecution.isPastDueRound)
                    {
                        opRoundExecution.round.executed.Add(new operatorRoundStatus { pastExecutionDate = opRoundExecution.round.roundDueDate, executionId = opRoundExecution.id.ToString(), roundId = opRoundExecution.round.roundId });
                        opRoundExecution.round.isExecuted = true;

                    }
                    // The execution id is added to completedRounds whether or not the round is
                    // past due.
                    AppData.OperatorRoundExecutionList[ind].round.completedRounds.Add(opRoundExecution.id);
                    // Timestamps use UTC, the invariant culture and millisecond precision with a
                    // literal Z, in the form yyyy-MM-ddTHH:mm:ss.fffZ.
                    opRoundExecution.executionDatetime = DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ", CultureInfo.InvariantCulture);
                    // The execution document's channels come from the round's responsible person
                    // ids. executedBy is the page's userid.
                    opRoundExecution.channels = opRoundExecution.round.personResponsibleIds;
                    opRoundExecution.executedBy = userid;
                    // Appends this completion's timestamp to the model's history list.
                    opRoundExecution.previousRoundExecutionDatetime.Add(opRoundExecution.executionDatetime);
                    var startdatetime = System.Convert.ToDateTime(opRoundExecution.previousRoundExecutionDatetime[0]).ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ", CultureInfo.InvariantCulture);
                    // dateCreated is overwritten with the completion time. getORExecutionlist
                    // compares this field against the embedded round's dateCreated when it matches
                    // documents.
                    opRoundExecution.dateCreated = DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ", CultureInfo.InvariantCulture);
                    // The whole model, round included, is serialized through CreateDocument and
                    // saved under the execution id.
                    var doc = CreateDocument(opRoundExecution.id, opRoundExecution);
                    CouchbaseReplicator.database.Save(doc);



                    // The round document is fetched again so the currentExecutionDocumentId saved
                    // above is kept. Only executed, items and completedRounds are replaced, using
                    // arrays built from the in-memory round, and isExecuted is set true.
                    using (var doc1 = CouchbaseReplicator.database.GetDocument(opRoundExecution.round.id))
                    using (var mutableDoc1 = doc1.ToMutable())
                    {
                        var mutabeldoc = MutableDocumentitemlist(opRoundExecution.round);
                        var items = mutabeldoc.GetArray("items");
                        var completedRounds1 = mutabeldoc.GetArray("completedRounds");
                        var executed1 = mutabeldoc.GetArray("executed");
                        mutableDoc1.SetArray("executed", executed1);
                        mutableDoc1.SetArray("items", items);
                        mutableDoc1.SetArray("completedRounds", completedRounds1);
                        mutableDoc1.SetBoolean("isExecuted", true);
                        CouchbaseReplicator.database.Save(mutableDoc1);

                    }
                    // The page is left only after the user dismisses the confirmation.
                    await DisplayAlert("", "Task Executed.", "Done");
                    await Navigation.PopAsync();
                }
            }
            catch (Exception ex)
            {
                // Save or conversion errors are shown to the user, and the page stays open.
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }
        #region DB

        #region document
        // Convert from any object to a MutableDocument.
        public static MutableDocument CreateDocument(string id, object data)
        {
            // Null input gives a null document rather than an empty one.
            if (data == null)
            {
                return null;
            }

            var documentContent = new Dictionary<string, object>();

            // Each public instance property becomes one top-level key named after the property.
            // round and items are turned into Json.NET token trees, and the cast to
            // OperatorRoundExecutionModel means those two branches expect that type.
            foreach (PropertyInfo property in data.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.Name == "round")
                {
                    JObject docdata = ((JObject)JToken.FromObject((data as OperatorRoundExecutionModel).round));
                    documentContent[property.Name] = docdata;
                }
                else if (property.Name == "items")
                {
                    JToken itemdata = JToken.FromObject((data as OperatorRoundExecutionModel).items);
                    documentContent[property.Name] = itemdata;
                    // Writes the dictionary's type name to the console, not its contents.
                    Console.WriteLine(documentContent);
                }
                else if (property.Name == "executionDatetime")
                {
                    // executionDatetime and Count are stored as strings. A null executionDatetime
                    // throws at ToString.
                    documentContent[property.Name] =property.GetValue(data).ToString();
                }
                else if (property.Name == "Count")
                {
                    documentContent[property.Name] = property.GetValue(data).ToString();
                }
                else if (property.Name == "Item")
                {
                }
                else
                {
                    // Every other property is stored as its raw value. An indexer appears to
                    // reflection as a property named Item and needs index arguments to read, which
                    // is why that name is passed over above.
                    documentContent[property.Name] = property.GetValue(data);
                }

            }


            // The document takes the caller's id, so saving it writes to that document id.
            return new MutableDocument(id, documentContent);
        }
        // Convert from any object to a MutableDocument.
        public static MutableDocument MutableDocumentitemlist(object data)
        {
            // Null input gives null. The callers here call GetString or GetArray on the result
            // directly.
            if (data == null)
            {
                return null;
            }

            var documentContent = new Dictionary<string, object>();

            // Builds the same property-named dictionary for an OperatorRoundModel. The listed
            // collection properties become Json.NET tokens, and everything else is copied as is.
            foreach (PropertyInfo property in data.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.Name == "id")
                {
                    // The id property is stored as a string. A null id throws at ToString.
                    documentContent[property.Name] = (property.GetValue(data) as string).ToString();
                }

                else if (property.Name == "items")
                {
                    JToken docdata = JToken.FromObject((data as OperatorRoundModel).items);
                    documentContent[property.Name] = docdata;
                }
                else if (property.Name == "completedRounds")
                {
                    JToken docdata = JToken.FromObject((data as OperatorRoundModel).completedRounds);
                    documentContent[property.Name] = docdata;
                }
                else if (property.Name == "personsResponsible")
                {
                    JToken docdata = JToken.FromObject((data as OperatorRoundModel).personsResponsible);
                    documentContent[property.Name] = docdata;
                }
                else if (property.Name == "personResponsibleIds")
                {
                    JToken docdata = JToken.FromObject((data as OperatorRoundModel).personResponsibleIds);
                    documentContent[property.Name] = docdata;
                }
                else if (property.Name == "previousRoundsExecuted")
                {
                    List<string> docdata = (data as OperatorRoundModel).previousRoundExecuted;
                    JToken.FromObject(docdata);
                    documentContent[property.Name] = docdata;
                }
                else if (property.Name == "executed")
                {
                    JToken docdata = JToken.FromObject((data as OperatorRoundModel).executed);
                    documentContent[property.Name] = docdata;
                }
                else if (property.Name == "notExecuted")
                {
                    JToken docdata = JToken.FromObject((data as OperatorRoundModel).notExecuted);
                    documentContent[property.Name] = docdata;
                }
                else
                {
                    documentContent[property.Name] = property.GetValue(data);
                }
            }

            // No id is passed, so Couchbase Lite assigns a fresh document id. The result is used
            // as a converted view of the round to read values from, while the stored round
            // document is loaded separately by its id.
            return new MutableDocument(documentContent);
        }
        #endregion
        #endregion
    }

}
