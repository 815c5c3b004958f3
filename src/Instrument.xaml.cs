/*
 * Loads one instrument record from the local Couchbase Lite database and turns it into an
 * Instruments object in the shared AppData.Process_SafetyInformation_Instrument list, for a page
 * titled "Process Safety Information". The constructor stores the document key and equipment type,
 * resets labels, and fills the fixed choice lists. It then calls GetData and BindData in that
 * order. GetData queries every document whose documentType equals the equipment string and keeps
 * only the one whose document ID equals the key. It flattens that document's nested pAndId and
 * others arrays into plain lists, and also keeps the P&ID titles and ids in two page fields.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using ZalmeDex.Views;
using System.Linq;
using Couchbase.Lite;
using Couchbase.Lite.Mapping;
using Couchbase.Lite.Query;
using System.IO;
using static ZalmeDex.AppData;
using FFImageLoading.Forms;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;

namespace ZalmeDex
{
    public partial class Instrument : ContentPage
    {
        /// <summary>
        /// Fixed choice lists are assigned only in the constructor, before GetData and BindData
        /// run, so any code reading them must run after construction.
        /// </summary>
        List<string> ConnectionSizelist, DeviceRangeunitlist, ConnectionTypelist, ApplicationTypelist, SafeWorkingPressureunit, FlowDeviceRangeUnits, opSignallist, servicelist, Temperaturelist;
        /// <summary>
        /// Keyid is the document ID GetData keeps. Equipment is both the documentType value the
        /// query filters on and the value copied into Instruments.equipment.
        /// </summary>
        string pandID_Id = "", Keyid = "", Equipment = "";
        /// <summary>
        /// Each document GetData matches adds one inner list here when its pAndId array is present.
        /// The inner list holds the titles.
        /// </summary>
        private List<List<string>> lst_lstPAndId_pandId = new List<List<string>>();
        /// <summary>
        /// Paired by index with lst_lstPAndId_pandId: the inner lists are added together, so outer
        /// positions match. Entries pair by inner position only when every pAndId entry carries
        /// both an id and a pandID_Title key.
        /// </summary>
        private List<List<string>> lst_lstPAndId_id = new List<List<string>>();
        /// <summary>
        /// Key must be the document ID to show, and equipment must be the documentType value stored
        /// on that document. Otherwise GetData finds nothing and the shared list stays empty.
        /// </summary>
        public Instrument(string Key, string equipment)
        {
            InitializeComponent();
            Keyid = Key; Equipment = equipment;
            lbl_pidInstruments.Text = "P&ID: ";
            lbl_pidEstopInstruments.Text = "P&ID: ";
            // The additional-fields section starts hidden.
            stckConfigureAdditionFields.IsVisible = false;
            ConnectionSizelist = new List<string>() { "in", "mm" };
            DeviceRangeunitlist = new List<string>() { "in", "cm", "%" };
            ConnectionTypelist = new List<string>() { "Flange", "Weld-in line", "Threaded", "Other", "N/A" };
            ApplicationTypelist = new List<string>() { "Pressure", "Temperature", "Flow", "Other", "EStop", "Level", "Speed", "Vibration", "NA", "Current" };
            FlowDeviceRangeUnits = new List<string>() { "SCFM", "SCFH", "SCMM", "SCMH", "lb/m", "lb/hr", "g/m", "g/hr", "kg/m", "kg/hr" };
            SafeWorkingPressureunit = new List<string>() { "PSIA", "PSIG", "Pa", "kPa", "ATM", "Torr", "in-Hg", "Bar", "mBar", "mm-hg", "mm-H₂O", "in-H₂O" };
            opSignallist = new List<string>() { "Amps", "milli Amps", "milli Volts", "Volts", "Other" };
            servicelist = new List<string>() { "Ammonia", "Ethlene Glycol", "Propylene Glycol", "Stream", "Water", "Other", "NG Condensate", "NGL Liquids", "Caustic", "Acid", "Propane", "Butane" };
            Temperaturelist = new List<string>() { "°C", "℉" };
            // GetData must run before BindData so that the shared instrument list is rebuilt
            // before binding.
            GetData();
            BindData();
        }

        /// <summary>
        /// Rebuilds AppData.Process_SafetyInformation_Instrument from the database. With a unique
        /// document ID this yields at most one instrument, because only the row whose ID equals
        /// Keyid is converted.
        /// </summary>
        public void GetData()
        {
            this.Title = "Process Safety Information";
            // SelectResult.All() places the whole document under a key named after the database,
            // which is why rows are read through CouchbaseReplicator.dbName. Meta.ID is returned
            // under the key "id".
            IWhere queryString =
               QueryBuilder.Select(SelectResult.All(), SelectResult.Expression(Meta.ID))
                           .From(DataSource.Database(CouchbaseReplicator.database))
                           .Where(Expression.Property("documentType").EqualTo(Expression.String(Equipment)));
            // Any exception from the query, a cast, or parsing ends GetData quietly. The shared
            // list then keeps whatever was added before the throw, and the page's P&ID lists may
            // hold only part of a record.
            try
            {
                // AllResults reads every row matching the documentType into memory before the
                // loop. The ID filter is applied afterwards, in code.
                List<Result> dic = queryString.Execute().AllResults();
                // The shared list is replaced only after the query succeeds. If Execute throws,
                // the previous contents stay. If no row matches, the list ends up empty.
                AppData.Process_SafetyInformation_Instrument = new List<Instruments>();
                foreach (Result row in dic)
                {
                    List<FieldModel> othersFieleds = new List<FieldModel>();
                    List<string> lst_pandID_Title = new List<string>();//pandId
                    List<string> lst_id = new List<string>();//pandId
                    var documentId = row["id"].ToString();
                    // The key is compared with the document ID as an exact, case-sensitive string.
                    // Every other row of the same type is skipped without being read.
                    if (Keyid == documentId)
                    {
                        // GetString gives null for a missing key, so an absent property becomes a
                        // null field on the Instruments object rather than an error.
                        var documentType = row[CouchbaseReplicator.dbName].Dictionary.GetString("documentType");
                        var tagNo = row[CouchbaseReplicator.dbName].Dictionary.GetString("tagNo");

                        var pAndId = row[CouchbaseReplicator.dbName].Dictionary.GetArray("pAndId");

                        // A document without a pAndId array adds nothing to either page list, so
                        // both page lists stay in step.
                        if (pAndId != null)
                        {
                            foreach (var i in pAndId)
                            {
                                // Each array element is cast to a dictionary and listed as
                                // key/value pairs. An element that is not a dictionary throws, and
                                // the catch ends GetData.
                                var array = ((Couchbase.Lite.DictionaryObject)i).ToList();
                                for (int k = 0; k < array.Count; k++)
                                {
                                    // Only the keys pandID_Title and id are collected. For
                                    // example, entries {id:"7", pandID_Title:"P-101"} and {id:"9",
                                    // pandID_Title:"P-102"} give titles [P-101, P-102] and ids [7,
                                    // 9].
                                    if (array[k].Key == "pandID_Title")
                                    {
                                        lst_pandID_Title.Add(array[k].Value.ToString());
                                    }
                                    else if (array[k].Key == "id")
                                    {
                                        lst_id.Add(array[k].Value.ToString());
                                    }
                                }

                            }
                            // Both inner lists are added only after every entry is read, so each
                            // outer slot holds the full set for one document.
                            lst_lstPAndId_id.Add(lst_id);
                            lst_lstPAndId_pandId.Add(lst_pandID_Title);
                        }

                        var description = row[CouchbaseReplicator.dbName].Dictionary.GetString("text");
                        var service = row[CouchbaseReplicator.dbName].Dictionary.GetString("service");
                        var serviceOther = row[CouchbaseReplicator.dbName].Dictionary.GetString("serviceOther");
                        var type = row[CouchbaseReplicator.dbName].Dictionary.GetString("type");
                        var otherType = row[CouchbaseReplicator.dbName].Dictionary.GetString("otherType");
                        var otherunit = row[CouchbaseReplicator.dbName].Dictionary.GetString("otherunit");
                        var manufacture = row[CouchbaseReplicator.dbName].Dictionary.GetString("manufacture");
                        var srNo = row[CouchbaseReplicator.dbName].Dictionary.GetString("srNo");
                        var conSize = row[CouchbaseReplicator.dbName].Dictionary.GetString("conSize");
                        var conSizeUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("conSizeUnits");
                        var conType = row[CouchbaseReplicator.dbName].Dictionary.GetString("conType");
                        var conTypeUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("conTypeUnits");
                        var conTypeOther = row[CouchbaseReplicator.dbName].Dictionary.GetString("conTypeOther");
                        var deviceRange = row[CouchbaseReplicator.dbName].Dictionary.GetString("deviceRange");
                        var deviceRangeUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("deviceRangeUnits");
                        var caliRange = row[CouchbaseReplicator.dbName].Dictionary.GetString("caliRange");
                        var caliRangeUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("caliRangeUnits");
                        var burstPressure = row[CouchbaseReplicator.dbName].Dictionary.GetString("burstPressure");
                        var burstPressureUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("burstPressureUnits");
                        var safeWrkPressure = row[CouchbaseReplicator.dbName].Dictionary.GetString("safeWrkPressure");
                        var safeWrkPressureUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("safeWrkPressureUnits");
                        var safeWrkTemperature = row[CouchbaseReplicator.dbName].Dictionary.GetString("safeWrkTemperature");
                        var safeWrkTemperatureUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("safeWrkTemperatureUnits");
                        var eqpTagNo = row[CouchbaseReplicator.dbName].Dictionary.GetString("eqpTagNo");
                        var equipment = row[CouchbaseReplicator.dbName].Dictionary.GetString("equipment");
                        var supplyPower = row[CouchbaseReplicator.dbName].Dictionary.GetString("supplyPower");
                        var supplyPowerUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("supplyPowerUnits");
                        var opSignal = row[CouchbaseReplicator.dbName].Dictionary.GetString("opSignal");
                        var opSignalUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("opSignalUnits");
                        var materialconstr = row[CouchbaseReplicator.dbName].Dictionary.GetString("materialconstr");
                        var model = row[CouchbaseReplicator.dbName].Dictionary.GetString("model");
                        // Extra user-defined fields are stored as an array of dictionaries, each
                        // expected to carry a fieldname and a value.
                        var others = row[CouchbaseReplicator.dbName].Dictionary.GetArray("others");
                        if (others != null && others.Count > 0)
                        {
                            foreach (var i in others)
                            {
                                var array = ((Couchbase.Lite.DictionaryObject)i).ToList();
                                string fieldname = "", value = "";

                                // Uses the first fieldname entry with a non-null value. If it is
                                // missing or null, the name stays an empty string.
                                for (int k = 0; k < array.Count; k++)
                                {
                                    if (array[k].Key == "fieldname")
                                    {
                                        if (array[k].Value != null)
                                        {
                                            fieldname = array[k].Value.ToString();
                                            break;
                                        }
                                    }
                                }
                                // A second pass finds the value the same way, so key order inside
                                // the dictionary does not matter. For example, {value:5,
                                // fieldname:"Span"} becomes fieldname "Span" and value "5".
                                for (int k = 0; k < array.Count; k++)
                                {
                                    if (array[k].Key == "value")
                                    {
                                        if (array[k].Value != null)
                                        {

                                            value = array[k].Value.ToString();
                                            break;
                                        }
                                    }
                                }
                                // An entry is added even when both parts are empty, so every
                                // element of the array yields one FieldModel in the same order.
                                var val4 = new FieldModel() { fieldname = fieldname, value = value };
                                othersFieleds.Add(val4);
                            }
                        }
                        // pAndId receives only the titles, while the ids stay in the page field.
                        // The stored equipment property goes to equipments, and the page's
                        // Equipment goes to equipment. srNo maps to serialno, and the temperature
                        // pair maps to the lowercase safeWrktemperature names.
                        AppData.Process_SafetyInformation_Instrument.Add(new Instruments()
                        {
                            tagNo = tagNo,
                            pAndId = lst_pandID_Title,

                            type = type,
                            otherType = otherType,
                            description = description,
                            service = service, serviceOther = serviceOther,
                            manufacture = manufacture,
                            otherunit = otherunit,
                            eqpTagNo = eqpTagNo,
                            equipments = equipment,
                            equipment = Equipment,
                            serialno = srNo,
                            conSize = conSize,
                            conSizeUnits = conSizeUnits,
                            conType = conType,
                            conTypeUnits = conTypeUnits,
                            conTypeOther = conTypeOther,
                            deviceRange = deviceRange,
                            deviceRangeUnits = deviceRangeUnits,
                            caliRange = caliRange,
                            caliRangeUnits = caliRangeUnits,
                            materialconstr = materialconstr,
                            burstPressure = burstPressure,
                            burstPressureUnits = burstPressureUnits,
                            safeWrkPressure = safeWrkPressure,
                            safeWrkPressureUnits = safeWrkPressureUnits,
                            safeWrktemperature = safeWrkTemperature,
                            safeWrktemperatureUnits = safeWrkTemperatureUnits,
                            supplyPower = supplyPower,
                            supplyPowerUnits = supplyPowerUnits,
                            opSignal = opSignal,
                            opSignalUnits = opSignalUnits,
                            documentType = documentType,
                            model = model,
                            others = othersFieleds
                        });
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }
    }
}
