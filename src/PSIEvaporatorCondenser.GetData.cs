/*
 * Loads one equipment record from the local Couchbase Lite database and turns it into a single
 * Evaporator_Condenser model for this page. GetData queries every document whose documentType
 * equals the page's Equipment value. It keeps only the row whose document ID equals Key1 and
 * rebuilds AppData.Process_SafetyInformation_EvaporatorCondenser so that it holds at most that one
 * record. Along the way it reads the document's files, pAndId and others arrays and writes
 * class-level fields such as Fileattachment, fileid, Filename, Filetitle, Filetype and conType. It
 * also appends to lst_lstPAndId_id and lst_lstPAndId_pandId, which it never clears. Equipment,
 * Key1 and Evaporator_CondenserTypeList must be set before the call, and any exception ends the
 * work without a signal to the caller.
 */
using Couchbase.Lite;
using Couchbase.Lite.Query;
using ZalmeDex.Helpers;
using System;
using System.Collections.Generic;

using System.Linq;

using Xamarin.Forms;

namespace ZalmeDex
{
    public partial class PSIEvaporatorCondenser : ContentPage
    {
        /// <summary>
        /// Runs synchronously on the caller's thread and returns nothing; its only results are the
        /// shared AppData list, the two shared lists-of-lists and the class fields it assigns.
        /// Callers read those after it returns.
        /// </summary>
        public void GetData()
        {
            // The title is assigned before any database work, so the page shows it even when the
            // query or parsing fails later.
            this.Title = "Process Safety Information";
            // SelectResult.All() places the whole document at result index 0, nested under the
            // data source name, and Meta.ID places the document ID at index 1; the loop below
            // depends on that column order. The filter matches on documentType only, so every
            // document of this equipment type comes back, not just the wanted one.
            var query = QueryBuilder
               .Select(SelectResult.All(), SelectResult.Expression(Meta.ID))
               .From(DataSource.Database(CouchbaseReplicator.database))
               .Where(Expression.Property("documentType").EqualTo(Expression.String(Equipment)));

            // Everything below runs inside a catch-all handler with an empty body. A failing
            // query, a bad conType, a failed cast or a null value stops processing, and the caller
            // sees only what the shared list holds at that moment.
            try
            {
                // AllResults materialises every matching row up front. This runs before the list
                // is replaced, so if the query itself throws, the previous contents of the shared
                // list stay in place.
                List<Result> myresult = query.Execute().AllResults();
                // A new list instance replaces the old one instead of clearing it, so code still
                // holding the previous list keeps its old items. From here on the list only gains
                // the record whose ID matches Key1.
                AppData.Process_SafetyInformation_EvaporatorCondenser = new List<Evaporator_Condenser>();
                // Walks every row of the equipment type; rows other than the Key1 document are
                // passed over without their bodies being read.
                foreach (Result myresult1 in myresult)
                {
                    // Per-row collections. OtherList becomes the model's others. The two pAndId
                    // lists start empty, so a document without a pAndId array still gives the
                    // model an empty, non-null pAndId.
                    List<FieldModel> OtherList = new List<FieldModel>();
                    List<string> pAndID = new List<string>();
                    List<string> pAndID_id = new List<string>();
                    // Index 1 is the Meta.ID column from the query, so key is the document ID
                    // string.
                    var key = myresult1[1].ToString();
                    // Only the document selected by Key1 is parsed. If Key1 matches no document,
                    // the loop finishes and the list stays empty.
                    if (Key1 == key)
                    {
                        // The document body is the dictionary stored under the data source name
                        // key. GetArray returns null when files is absent or is not an array, and
                        // the check below covers that case.
                        var files = myresult1[CouchbaseReplicator.dbName].Dictionary.GetArray("files");
                        // Collects one FilesModel per entry in the document's files array, in
                        // array order.
                        List<FilesModel> PSIFilesList = new List<FilesModel>();
                        if (files != null)
                        {
                            // Each entry is cast to DictionaryObject, so an entry that is not a
                            // dictionary throws InvalidCastException and ends GetData through the
                            // catch.
                            foreach (var file in files)
                            {
                                // Flattening the entry into key/value pairs lets each loop below
                                // search for a single key name and stop at the first match.
                                List<KeyValuePair<string, object>> myfile = ((DictionaryObject)file).ToList();
                                // attachmenttype is the only file key whose null value is
                                // tolerated; null maps to an empty string. Fileattachment is a
                                // class field, so when the key is missing it keeps whatever it
                                // held before, for example the value from the previous entry.
                                for (int i = 0; i < myfile.Count; i++)
                                {
                                    if (myfile[i].Key == "attachmenttype")
                                    {
                                        if (myfile[i].Value == null)
                                        {
                                            Fileattachment = "";
                                            break;
                                        }
                                        Fileattachment = myfile[i].Value.ToString();
                                        break;

                                    }
                                }
                                // fileid, filename, filetitle and filetype are found the same way.
                                // Here ToString is called on the value directly, so a key that is
                                // present with a null value throws NullReferenceException into the
                                // catch, and a missing key leaves the class field unchanged from
                                // earlier.
                                for (int i = 0; i < myfile.Count; i++)
                                {
                                    if (myfile[i].Key == "fileid")
                                    {
                                        fileid = myfile[i].Value.ToString();
                                        break;

                                    }
                                }
                                for (int i = 0; i < myfile.Count; i++)
                                {
                                    if (myfile[i].Key == "filename")
                                    {
                                        Filename = myfile[i].Value.ToString();
                                        break;

                                    }
                                }
                                for (int i = 0; i < myfile.Count; i++)
                                {
                                    if (myfile[i].Key == "filetitle")
                                    {
                                        Filetitle = myfile[i].Value.ToString();
                                        break;

                                    }
                                }
                                for (int i = 0; i < myfile.Count; i++)
                                {
                                    if (myfile[i].Key == "filetype")
                                    {
                                        Filetype = myfile[i].Value.ToString();
                                        break;

                                    }
                                }
                                // The current values of the five class fields are copied into a
                                // new FilesModel here, so reassigning those fields for the next
                                // entry does not alter entries already added.
                                PSIFilesList.Add(new FilesModel
                                {
                                    attachmenttype = Fileattachment,
                                    fileid = fileid,
                                    filename = Filename,
                                    filetype = Filetype,
                                    filetitle = Filetitle,
                                });
                            }
                        }
                        // GetString returns null for a missing property or a non-string value, and
                        // that null passes unchanged to the model. The same holds for every
                        // GetString read below.
                        string tagNo = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("tagNo");
                        // pAndId is an array of dictionaries, each expected to carry a title under
                        // pandID_Title and an identifier under id.
                        var pAndId = myresult1[CouchbaseReplicator.dbName].Dictionary.GetArray("pAndId");
                        if (pAndId != null)
                        {
                            // The lists are replaced here, and these new instances are the ones
                            // both set on the model and appended to the shared lists-of-lists.
                            pAndID = new List<string>();
                            pAndID_id = new List<string>();
                            foreach (var file in pAndId)
                            {
                                List<KeyValuePair<string, object>> myfile = ((DictionaryObject)file).ToList();
                                // Unlike the files loops, this scan has no break, so every key of
                                // an entry is checked and titles and IDs are collected
                                // independently. They line up by index only while every entry has
                                // both keys; for example, entries {pandID_Title: A, id: 1} and
                                // {id: 2} give titles [A] and IDs [1, 2].
                                for (int i = 0; i < myfile.Count; i++)
                                {
                                    if (myfile[i].Key == "pandID_Title")
                                    {
                                        // A null title or ID value throws on ToString here and
                                        // ends GetData through the catch.
                                        pAndID.Add(myfile[i].Value.ToString());

                                    }
                                    else if (myfile[i].Key == "id")
                                    {
                                        pAndID_id.Add(myfile[i].Value.ToString());

                                    }

                                }
                            }
                            // The shared lists-of-lists are appended to, never reset, so each call
                            // that finds a pAndId array adds one more pair of lists. Calls on
                            // documents without the array add nothing.
                            lst_lstPAndId_id.Add(pAndID_id);
                            lst_lstPAndId_pandId.Add(pAndID);
                        }
                        // From here each scalar property is read by its exact document key into a
                        // local and later copied onto the model. A key not present in the document
                        // yields null rather than an error.
                        string service = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("service");
                        var tubeandFinMaterialType = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("tubeandFinMaterialType");
                        var otherTubeFinMaterialType = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("otherTubeFinMaterialType");
                        var otherService = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("otherService");
                        var text = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("text");
                        var modelNumber = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("modelNumber");
                        // conType is expected as text holding a 1-based position in
                        // Evaporator_CondenserTypeList. A missing key, or a value stored as a
                        // number rather than text, makes GetString return null and selects the
                        // fixed label default.
                        if(myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("conType")==null)
                        {
                            conType = "default";
                        }
                        else
                        { 
                        // Subtracting 1 turns the stored position into a 0-based index, so "1"
                        // picks the first list entry and "3" picks the third. "0" or a number past
                        // the end of the list throws an out-of-range exception, and text that is
                        // not an integer, including an empty string, throws FormatException;
                        // either one ends GetData through the catch.
                        conType = Evaporator_CondenserTypeList[Convert.ToInt32(myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("conType")) - 1];
                        }
                        // Gear details are kept as raw text with no parsing or unit handling.
                        var gearMake = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("gearMake");
                        var gearRatio = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("gearRatio");
                        // GetBoolean returns false when the key is absent, so gearYes cannot tell
                        // a missing flag from an explicit false.
                        var gearYes = myresult1[CouchbaseReplicator.dbName].Dictionary.GetBoolean("gearYes");
                        // Coil and refrigeration capacity values are kept as text; their unit keys
                        // are read separately further down.
                        var coilFinMat = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("coilFinMat");
                        var coilTubeMat = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("coilTubeMat");
                        var coilTubeVol = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("coilTubeVol");
                        var refCapacity = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("refCapacity");

                        // Pump nameplate and rating values; each measured value has a matching
                        // ...Unit or ...Units key read beside it and stored as separate text.
                        var manufacturePump = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("manufacturePump");
                        var modelPump = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("modelPump");
                        var pumpFrameSize = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("pumpFrameSize");
                        var pumpMotorPower = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("pumpMotorPower");
                        var pumpMotorSpeed = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("pumpMotorSpeed");
                        var pumpMotorType = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("pumpMotorType");
                        var pumpMotorVoltage = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("pumpMotorVoltage");
                        var pumpNo = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("pumpNo");
                        // The pumpYes key is read as text here into serialNumberFan, and that
                        // local fills the model's pumpYes. The same key is read again as a boolean
                        // for pumpequipped, so a boolean stored value gives null here but "True"
                        // or "False" there.
                        var serialNumberFan = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("pumpYes");
                        var pumpMotorFullLoadAmps = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("pumpMotorFullLoadAmps");
                        var pumpMotorManufacture = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("pumpMotorManufacture");
                        var pumpMotorVoltageUnit = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("pumpMotorVoltageUnit");
                        var maxPumpWorkingPressure = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("maxPumpWorkingPressure");
                        var maxPumpWorkingPressureUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("maxPumpWorkingPressureUnits");
                        var maxPumpWorkingTemperature = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("maxPumpWorkingTemperature");
                        var maxPumpWorkingTemperatureUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("maxPumpWorkingTemperatureUnits");
                        var yearManufacturedPump = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("yearManufacturedPump");
                        // Shell-side material, limits and medium, each limit paired with its own
                        // unit text.
                        var shellMaterial = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("shellMaterial");
                        var shellMaxPressure = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("shellMaxPressure");
                        var shellMaxWorkTemp = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("shellMaxWorkTemp");
                        var shellMedium = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("shellMedium");
                        var shellMaxPressureUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("shellMaxPressureUnits");
                        var shellMaxWorkTempUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("shellMaxWorkTempUnits");
                        // Tube-side construction and sizing. These values and their units stay
                        // separate strings, so no conversion or range check takes place.
                        var tubeConstructMat = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("tubeConstructMat");
                        var tubeDiameter = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("tubeDiameter");
                        var tubeFineMaterial = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("tubeFineMaterial");
                        var tubeLength = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("tubeLength");
                        var tubeMaxPressure = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("tubeMaxPressure");
                        var tubeMaxWorkTemp = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("tubeMaxWorkTemp");
                        var tubeMedium = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("tubeMedium");
                        var tubeVolume = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("tubeVolume");
                        var tubeVolumeUnit = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("tubeVolumeUnit");
                        var refCapacityUnit = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("refCapacityUnit");
                        var tubeDiameterUnit = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("tubeDiameterUnit");
                        var refrigerateMassUnit = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("refrigerateMassUnit");
                        var tubeLengthUnit = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("tubeLengthUnit");
                        var tubeMaterialOther = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("tubeMaterialOther");
                        var tubeMaxPressureUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("tubeMaxPressureUnits");
                        // noOfTubes and noOfPlates are read as text, not numbers; a count stored
                        // as a number comes back as null from GetString.
                        var noOfTubes = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("noOfTubes");
                        // Plate values for plate-type units, read unconditionally whether or not
                        // conType names a plate design.
                        var plateThicknessUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("plateThicknessUnits");
                        var plateThickness = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("plateThickness");
                        var plateMaterial = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("plateMaterial");
                        var plateMaterialOther = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("plateMaterialOther");
                        var noOfPlates = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("noOfPlates");
                        // Hot-side and cold-side limits; each value, its temperature or pressure
                        // companion and each unit is a separate key.
                        var hotMaxPressure = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("hotMaxPressure");
                        var hotMaxWorkTemp = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("hotMaxWorkTemp");
                        var motorFrameSize = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("motorFrameSize");
                        var maxNoOfPlates = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("maxNoOfPlates");
                        var coldMaxPressure = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("coldMaxPressure");
                        var coldMaxWorkTemp = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("coldMaxWorkTemp");
                        var coldMaxWorkTempPressureUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("coldMaxWorkTempPressureUnits");
                        var coldMaxTempUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("coldMaxTempUnits");
                        var coldMaxWorkTempPressure = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("coldMaxWorkTempPressure");
                        var coldMaxWorkTempUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("coldMaxWorkTempUnits");
                        var coldMaxPressureTemp = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("coldMaxPressureTemp");
                        var coldMaxPressureTempUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("coldMaxPressureTempUnits");
                        var coldMaxPressureUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("coldMaxPressureUnits");
                        var hotMaxPressureTemp = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("hotMaxPressureTemp");
                        var hotMaxPressureTempUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("hotMaxPressureTempUnits");
                        var hotMaxPressureUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("hotMaxPressureUnits");
                        var hotMaxWorkTempPressureUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("hotMaxWorkTempPressureUnits");
                        // The key here is hotMaxWorkTempsUnits, and this local later fills the
                        // model's hotMaxWorkTempUnits.
                        var hotMaxWorkTempsUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("hotMaxWorkTempsUnits");
                        var hotMaxWorkTempPressure = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("hotMaxWorkTempPressure");
                        var volPerChannelUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("volPerChannelUnits");
                        // Design operating conditions, each value followed by its unit key.
                        var wetBulbTemp = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("wetBulbTemp");
                        var wetBulbTempUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("wetBulbTempUnits");
                        var condensingPressure = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("condensingPressure");
                        var condensingPressureUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("condensingPressureUnits");
                        var condensingTemp = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("condensingTemp");
                        var condensingTempUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("condensingTempUnits");
                        var waterFlow = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("waterFlow");
                        var waterFlowUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("waterFlowUnits");
                        var totalInternalVol = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("totalInternalVol");
                        var totalInternalVolUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("totalInternalVolUnits");
                        // Converting the boolean to text means pumpequipped is always "True" or
                        // "False" and never null; an absent key reads as "False".
                        var pumpequipped = myresult1[CouchbaseReplicator.dbName].Dictionary.GetBoolean("pumpYes").ToString();
                        var driveType = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("driveType");
                        // designCap and designCapUnits later fill the model's designCapacity and
                        // designCapacityUnits.
                        var designCap = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("designCap");


                        var designCapUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("designCapUnits");
                        var operatingSpeed = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("operatingSpeed");
                        var operatingSpeedUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("operatingSpeedUnits");
                        // maxRefrigerTemp, maxRefrigerPressure and their units later fill the
                        // model's maxProcessTemp, maxProcesPressure and their unit properties, so
                        // these document and model names differ.
                        var maxRefrigerTemp = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("maxRefrigerTemp");
                        var maxRefrigerTempUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("maxRefrigerTempUnits");
                        var maxRefrigerPressure = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("maxRefrigerPressure");
                        var maxRefrigerPressureUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("maxRefrigerPressureUnits");
                        var maxDesignWorkPress = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("maxDesignWorkPress");
                        var maxDesignWorkPressUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("maxDesignWorkPressUnits");

                        // General nameplate data for the unit itself, as opposed to the fan and
                        // pump sections that follow.
                        var manufacture = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("manufacture");
                        var model = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("model");
                        var yearManufactured = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("yearManufactured");
                        var serialNumber = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("serialNumber");
                        var desCode = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("desCode");
                        var maxWorkingPressure = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("maxWorkingPressure");
                        var maxWorkingPressureUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("maxWorkingPressureUnits");
                        var maxworkingTemperature = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("maxworkingTemperature");
                        var maxWorkingTemperatureUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("maxWorkingTemperatureUnits");
                        var maxDesignPressure = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("maxDesignPressure");
                        var maxDesignPressureUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("maxDesignPressureUnits");


                        // Fan motor nameplate data; keys without a suffix, such as speed, power
                        // and voltage, belong to this group.
                        var manufactureFan = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("manufactureFan");
                        var modelFan = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("modelFan");
                        var yearManufacturedFan = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("yearManufacturedFan");
                        // The document's serialNumberFan key goes into serialNumber2 because the
                        // local name serialNumberFan already holds the pumpYes text; serialNumber2
                        // fills the model's serialNumberFan.
                        var serialNumber2 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("serialNumberFan");
                        var frameSize = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("frameSize");
                        var type = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("type");
                        var speed = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("speed");
                        var speedUnit = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("speedUnit");
                        var power = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("power");
                        var powerUnit = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("powerUnit");
                        var voltage = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("voltage");
                        var voltageUnit = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("voltageUnit");
                        var fullLoadAmps = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("fullLoadAmps");
                        var fullLoadAmpsUnit = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("fullLoadAmpsUnit");
                        // Phase flags are stored on the model as "True"/"False" text, and an
                        // absent flag reads as "False".
                        var singlePhase = myresult1[CouchbaseReplicator.dbName].Dictionary.GetBoolean("singlePhase").ToString();
                        var threePhase = myresult1[CouchbaseReplicator.dbName].Dictionary.GetBoolean("threePhase").ToString();
                        var frequency = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("frequency");
                        var frequencyUnit = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("frequencyUnit");
                        var beltSize = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("beltSize");

                        //pump
                        var serialNumberPump = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("serialNumberPump");
                        // Pump motor data mirrors the fan group above, using the same key names
                        // with a Pump suffix.
                        var frameSizePump = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("frameSizePump");
                        var typePump = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("typePump");
                        var speedPump = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("speedPump");
                        var speedUnitPump = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("speedUnitPump");
                        var powerPump = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("powerPump");
                        var powerUnitPump = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("powerUnitPump");
                        var voltagePump = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("voltagePump");
                        var voltageUnitPump = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("voltageUnitPump");
                        var fullLoadAmpsPump = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("fullLoadAmpsPump");
                        var fullLoadAmpsUnitPump = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("fullLoadAmpsUnitPump");
                        // As with the fan, the pump phase flags become "True"/"False" strings,
                        // with "False" for an absent key.
                        var singlePhasePump = myresult1[CouchbaseReplicator.dbName].Dictionary.GetBoolean("singlePhasePump").ToString();
                        var threePhasePump = myresult1[CouchbaseReplicator.dbName].Dictionary.GetBoolean("threePhasePump").ToString();
                        var frequencyPump = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("frequencyPump");
                        var frequencyUnitPump = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("frequencyUnitPump");
                        var beltSizePump = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("beltSizePump");
                        // Both natinalBoardNumber and nationalBoardNumber are read and each is
                        // copied to the model property of the same spelling, so whichever key a
                        // document uses reaches the model.
                        var natinalBoardNumber = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("natinalBoardNumber");
                        var nationalBoardNumber = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("nationalBoardNumber");
                        // nationalBoardYes stays a bool on the model and is false when the key is
                        // absent.
                        var nationalBoardYes = myresult1[CouchbaseReplicator.dbName].Dictionary.GetBoolean("nationalBoardYes");
                        // Test conditions: type, temperature and pressure, each with its own unit
                        // text.
                        var testType = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("testType");
                        var testTemp = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("testTemp");
                        var testTempUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("testTempUnits");
                        var testPressure = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("testPressure");
                        var testPressureUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("testPressureUnits");



                        // Remaining construction, rotation, gasket and capacity details, each read
                        // as text.
                        var connType = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("connType");
                        var dirOfRotation = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("dirOfRotation");
                        var fanMotorSize = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("fanMotorSize");
                        var fanRotDir = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("fanRotDir");
                        var fineConstructMat = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("fineConstructMat");
                        var gasketMaterial = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("gasketMaterial");
                        var gasketType = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("gasketType");
                        var heatArea = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("heatArea");
                        var heatAreaUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("heatAreaUnits");
                        var heatCapacity = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("heatCapacity");
                        var heatCapUnit = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("heatCapUnit");
                        var invType = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("invType");
                        var maxRotationSpeed = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("maxRotationSpeed");
                        var primaryVol = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("primaryVol");
                        var primaryVolUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("primaryVolUnits");
                        var appType = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("appType");
                        var pumpMotorSize = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("pumpMotorSize");
                        var refrigerateMass = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("refrigerateMass");
                        var secVolume = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("secVolume");
                        var secVolumeUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("secVolumeUnits");
                        var showData = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("showData");
                        var volPerChannel = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("volPerChannel");
                        // webBulbTemp is a different key from wetBulbTemp read earlier; each fills
                        // its own model property.
                        var webBulbTemp = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("webBulbTemp");
                        // Air and heat-rejection design capacities with their units.
                        var designAirCapacity = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("designAirCapacity");
                        var designAirCapacityUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("designAirCapacityUnits");
                        var designHeatRejectCapacity = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("designHeatRejectCapacity");
                        var designHeatRejectCapacityUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("designHeatRejectCapacityUnits");

                        // Unit keys read late but used like the others; coilTubeVolumeUnit is
                        // separate from tubeVolumeUnit.
                        var coilTubeVolumeUnit = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("coilTubeVolumeUnit");
                        var tubeMaxWorkTempUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("tubeMaxWorkTempUnits");
                        ///////////////others
                        var others = myresult1[CouchbaseReplicator.dbName].Dictionary.GetArray("others");
                        // A missing or empty others array leaves OtherList empty, so the model
                        // still gets a non-null, empty others.
                        if (others != null && others.Count > 0)
                        {
                            foreach (var file in others)
                            {
                                // As with files, a non-dictionary entry makes the cast throw and
                                // ends GetData through the catch.
                                List<KeyValuePair<string, object>> myfile = ((DictionaryObject)file).ToList();
                                // k and v are reset to empty strings for every entry, so a missing
                                // or null fieldname or value yields an empty string and never
                                // carries over from the previous entry.
                                string k = "";
                                string v = "";
                                for (int i = 0; i < myfile.Count; i++)
                                {
                                    // Only the first fieldname key is used; a null value keeps k
                                    // empty instead of throwing.
                                    if (myfile[i].Key == "fieldname")
                                    {
                                        if (myfile[i].Value == null)
                                        {
                                            break;
                                        }
                                        k = myfile[i].Value.ToString();
                                        break;
                                    }
                                }
                                for (int i = 0; i < myfile.Count; i++)
                                {
                                    // value is handled the same way: first match only, with null
                                    // leaving v empty.
                                    if (myfile[i].Key == "value")
                                    {
                                        if (myfile[i].Value == null)
                                        {
                                            break;
                                        }
                                        v = myfile[i].Value.ToString();
                                        break;
                                    }
                                }
                                // Each entry adds one FieldModel in array order, even when both
                                // keys were missing, in which case both fields are empty strings.
                                FieldModel obj1 = new FieldModel()
                                {
                                    fieldname = k,
                                    value = v,
                                };
                                OtherList.Add(obj1);
                            }
                        }



                        // The model is built only from the locals read above. pAndId receives the
                        // title list, while the matching ID list reaches other code only through
                        // lst_lstPAndId_id, and the pumpFrameSize value is written to both
                        // PumpFrameSize and pumpFrameSize.
                        AppData.Process_SafetyInformation_EvaporatorCondenser.Add(new Evaporator_Condenser
                        {
                            tagNo = tagNo,
                            pAndId = pAndID,
                            tubeFinMaterial = tubeFineMaterial,
                            tubeFinMaterialType=tubeandFinMaterialType,
                            service = service,
                            otherService=otherService,
                            otherTubeFinMaterialType=otherTubeFinMaterialType,
                            text = text,
                            modelNumber = modelNumber,
                            conType = conType,
                            designWetBulbTemp = wetBulbTemp,
                            designWetBulbTempUnits = wetBulbTempUnits,
                            designCondensingTemp = condensingTemp,
                            designCondensingTempUnits = condensingTempUnits,
                            designCondensingPressure = condensingPressure,
                            designCondensingPressureUnits = condensingPressureUnits,
                            designWaterFlow = waterFlow,
                            designWaterFlowUnits = waterFlowUnits,
                            totalInternalVolume = totalInternalVol,
                            totalInternalVolumeUnits = totalInternalVolUnits,
                            maxDesignPressure = maxDesignPressure,
                            maxDesignPressureUnits = maxDesignPressureUnits,
                            tubeMaxWorkTempUnits = tubeMaxWorkTempUnits,
                            volPerChannelUnits = volPerChannelUnits,
                            coilTubeVolumeUnit = coilTubeVolumeUnit,
                            gearMake = gearMake,
                            gearRatio = gearRatio,
                            gearYes = gearYes,
                            coilTubeMat = coilTubeMat,
                            noOfTubes = noOfTubes,
                            coilTubeVol = coilTubeVol,
                            tubeConstructMat = tubeConstructMat,
                            tubeDiameter = tubeDiameter,
                            tubeDiameterUnit = tubeDiameterUnit,
                            tubeLength = tubeLength,
                            tubeMaterialOther = tubeMaterialOther,
                            tubeMaxPressure = tubeMaxPressure,
                            tubeMaxPressureUnits = tubeMaxPressureUnits,
                            tubeMaxWorkTemp = tubeMaxWorkTemp,
                            tubeMedium = tubeMedium,
                            tubeVolume = tubeVolume,
                            tubeVolumeUnit = tubeVolumeUnit,
                            refCapacityUnit = refCapacityUnit,
                            refCapacity = refCapacity,
                            motorFrameSize = motorFrameSize,
                            refrigerateMassUnit = refrigerateMassUnit,
                            pumpMotorFullLoadAmps = pumpMotorFullLoadAmps,
                            pumpMotorManufacture = pumpMotorManufacture,
                            pumpMotorPower = pumpMotorPower,
                            pumpMotorSpeed = pumpMotorSpeed,
                            pumpMotorType = pumpMotorType,
                            pumpMotorVoltage = pumpMotorVoltage,
                            pumpMotorVoltageUnits = pumpMotorVoltageUnit,
                            pumpNo = pumpNo,
                            pumpYes = serialNumberFan,
                            pumpFrameSize = pumpFrameSize,
                            maxPumpWorkingPressre = maxPumpWorkingPressure,
                            maxPumpWorkingPressreUnits = maxPumpWorkingPressureUnits,
                            maxPumpWorkingTemperature = maxPumpWorkingTemperature,
                            maxPumpWorkingTemperatureUnits = maxPumpWorkingTemperatureUnits,
                            plateMaterial = plateMaterial,
                            plateMaterialOther = plateMaterialOther,
                            plateThickness = plateThickness,
                            plateThicknessUnits = plateThicknessUnits,
                            maxNoOfPlates = maxNoOfPlates,
                            noOfPlates = noOfPlates,
                            coilFinMat = coilFinMat,
                            coldMaxPressure = coldMaxPressure,
                            coldMaxPressureTemp = coldMaxPressureTemp,
                            coldMaxPressureTempUnits = coldMaxPressureTempUnits,
                            coldMaxPressureUnits = coldMaxPressureUnits,
                            coldMaxTempUnits = coldMaxTempUnits,
                            coldMaxWorkTemp = coldMaxWorkTemp,
                            coldMaxWorkTempPressure = coldMaxWorkTempPressure,
                            coldMaxWorkTempPressureUnits = coldMaxWorkTempPressureUnits,
                            coldMaxWorkTempUnits = coldMaxWorkTempUnits,
                            hotMaxPressure = hotMaxPressure,
                            hotMaxPressureTemp = hotMaxPressureTemp,
                            hotMaxPressureTempUnits = hotMaxPressureTempUnits,
                            hotMaxPressureUnits = hotMaxPressureUnits,
                            hotMaxWorkTemp = hotMaxWorkTemp,
                            hotMaxWorkTempPressure = hotMaxWorkTempPressure,
                            hotMaxWorkTempPressureUnits = hotMaxWorkTempPressureUnits,
                            hotMaxWorkTempUnits = hotMaxWorkTempsUnits,
                            testTempUnits = testTempUnits,
                            shellMaterial = shellMaterial,
                            shellMaxPressure = shellMaxPressure,
                            shellMaxPressureUnits = shellMaxPressureUnits,
                            shellMaxWorkTemp = shellMaxWorkTemp,
                            shellMaxWorkTempUnits = shellMaxWorkTempUnits,
                            shellMedium = shellMedium,
                            tubeLengthUnit = tubeLengthUnit,
                            appType = appType,
                            designAirCapacity = designAirCapacity,
                            designAirCapacityUnits = designAirCapacityUnits,
                            designHeatRejectCapacity = designHeatRejectCapacity,
                            designHeatRejectCapacityUnits = designHeatRejectCapacityUnits,
                            heatArea = heatArea,
                            heatAreaUnits = heatAreaUnits,
                            connType = connType,
                            dirOfRotation = dirOfRotation,
                            fanRotDir = fanRotDir,
                            fanMotorSize = fanMotorSize,
                            fineConstructMat = fineConstructMat,
                            gasketMaterial = gasketMaterial,
                            gasketType = gasketType,
                            heatCapacity = heatCapacity,
                            heatCapUnits = heatCapUnit,
                            invType = invType,
                            maxRotationSpeed = maxRotationSpeed,
                            showData = showData,
                            secVolume = secVolume,
                            secVolumeUnits = secVolumeUnits,
                            pumpMotorSize = pumpMotorSize,
                            primaryVol = primaryVol,
                            primaryVolUnits = primaryVolUnits,
                            volPerChannel = volPerChannel,
                            refrigerateMass = refrigerateMass,
                            webBulbTemp = webBulbTemp,
                            pumpequipped = pumpequipped,
                            driveType = driveType,

                            designCapacity = designCap,
                            designCapacityUnits = designCapUnits,
                            operatingSpeed = operatingSpeed,
                            operatingSpeedUnits = operatingSpeedUnits,
                            maxProcessTemp = maxRefrigerTemp,
                            maxProcesPressure = maxRefrigerPressure,
                            maxProcessTempUnits = maxRefrigerTempUnits,
                            maxProcesPressureUnits = maxRefrigerPressureUnits,
                            maxDesignWorkPress = maxDesignWorkPress,
                            maxDesignWorkPressUnits = maxDesignWorkPressUnits,
                            nationalBoardNumber = nationalBoardNumber,
                            natinalBoardNumber = natinalBoardNumber,
                            nationalBoardYes = nationalBoardYes,
                            testTemp = testTemp,
                            testType = testType,
                            testPressure = testPressure,
                            testPressureUnits = testPressureUnits,
                            PumpFrameSize = pumpFrameSize,
                            manufacturer = manufacture,
                            model = model,
                            yearManufactured = yearManufactured,
                            serialNumber = serialNumber,
                            desCode = desCode,
                            maxWorkingPress = maxWorkingPressure,
                            maxWorkingPressUnits = maxWorkingPressureUnits,
                            maxWorkingTemp = maxworkingTemperature,
                            maxWorkingTempUnits = maxWorkingTemperatureUnits,
                            manufactureFan = manufactureFan,
                            modelFan = modelFan,
                            yearManufacturedFan = yearManufacturedFan,
                            frameSize = frameSize,
                            serialNumberFan = serialNumber2,
                            type = type,
                            speed = speed,
                            speedUnit = speedUnit,
                            power = power,
                            powerUnit = powerUnit,
                            voltage = voltage,
                            voltageUnit = voltageUnit,
                            fullLoadAmps = fullLoadAmps,
                            fullLoadAmpsUnit = fullLoadAmpsUnit,
                            frequency = frequency,
                            frequencyUnit = frequencyUnit,
                            beltSize = beltSize,
                            threePhase = threePhase,
                            singlePhase = singlePhase,
                            manufacturePump = manufacturePump,
                            modelPump = modelPump,
                            yearManufacturedPump = yearManufacturedPump,
                            frameSizePump = frameSizePump,
                            serialNumberPump = serialNumberPump,
                            typePump = typePump,
                            speedPump = speedPump,
                            speedUnitPump = speedUnitPump,
                            powerPump = powerPump,
                            powerUnitPump = powerUnitPump,
                            voltagePump = voltagePump,
                            voltageUnitPump = voltageUnitPump,
                            fullLoadAmpsPump = fullLoadAmpsPump,
                            fullLoadAmpsUnitPump = fullLoadAmpsUnitPump,
                            frequencyPump = frequencyPump,
                            frequencyUnitPump = frequencyUnitPump,
                            beltSizePump = beltSizePump,
                            threePhasePump = threePhasePump,
                            singlePhasePump = singlePhasePump,
                            others = OtherList,
                        }); ; ;
                    }
                }
            }
            catch (Exception e)
            {

            }
        }

    }
}
