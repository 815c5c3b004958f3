/*
 * Loads one equipment document from the local Couchbase Lite database and turns it into a
 * HeatExchanger record in AppData.Process_SafetyInformation_HeatExchanger for the Process Safety
 * Information page. GetData queries every document whose documentType equals the Equipment member
 * and parses only the row whose document ID matches Key1. Document IDs are unique within a
 * database, so the rebuilt list holds at most one entry. Key1, Equipment,
 * CouchbaseReplicator.database and CouchbaseReplicator.dbName must be set before the call. The
 * method also appends the document's pAndId ids and titles to the page-level lists
 * lst_lstPAndId_id and lst_lstPAndId_pandId, and any exception ends it silently.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Couchbase.Lite;
using Couchbase.Lite.Query;
using Xamarin.Forms;

namespace ZalmeDex
{
    public partial class PSIHeatExchanger : ContentPage
    {
        /// <summary>
        /// Its results are all side effects: the page title, a replaced AppData list, and entries
        /// appended to lst_lstPAndId_id and lst_lstPAndId_pandId. Calling it again rebuilds the
        /// AppData list from scratch. It also appends another set of entries to the two page-level
        /// lists, because this method only ever adds to them and never clears them.
        /// </summary>
        public void GetData()
        {
            // The title is set before the query, so it is shown even if the query or parsing fails
            // and the method returns early.
            Title = "Process Safety Information";

            // Column 0 of each result row is SelectResult.All(), a dictionary of the document's
            // properties keyed by the database name, and column 1 is the document ID from Meta.ID.
            // The code below reads these as row[CouchbaseReplicator.dbName] and row[1]. Reordering
            // the two select results or renaming the database would break those lookups. The
            // filter compares documentType with the string held in Equipment, so only documents of
            // that type come back.
            var QUERY = QueryBuilder.Select(SelectResult.All(), SelectResult.Expression(Meta.ID))
                            .From(DataSource.Database(CouchbaseReplicator.database))
                            .Where(Expression.Property("documentType").EqualTo(Expression.String(Equipment)));

            // One try block covers everything from running the query to building the record. Any
            // exception, such as a failed cast on an array element or a null dereference, jumps to
            // the catch at the end, and the method returns without reporting it.
            try
            {
                // Execute runs the query, and AllResults gathers every matching row into a list up
                // front, so the loop below walks a fixed snapshot.
                var result2 = QUERY.Execute().AllResults();
                // The shared list is replaced only after the query has run. If Execute throws, the
                // previous list stays in place. If a later step throws, the new list stays empty
                // because the record is added last. Rows whose ID does not match Key1 add nothing,
                // so a missing document leaves an empty list, not null.
                AppData.Process_SafetyInformation_HeatExchanger = new List<HeatExchanger>();
                // Each row is one equipment-type document; every row except the one matching Key1
                // passes through without touching any state.
                foreach (var row in result2)
                {
                    // Created for each row so that the record built below owns its own others
                    // list; when the document has no others array, this list stays empty rather
                    // than null.
                    List<FieldModel> lst_FieldModel = new List<FieldModel>();

                    // Initialised before the pAndId check so the record's pAndId property receives
                    // an empty list, not null, when the document has no pAndId array.
                    List<string> lst_pandId = new List<string>();
                    // Collects the id values of the pAndId entries; it is never put on the record
                    // and only reaches lst_lstPAndId_id.
                    List<string> lst_Id = new List<string>();


                    // Index 1 is the Meta.ID column, so this holds the document ID, not the tag
                    // number stored in the document body.
                    var temp_tagNo = row[1].ToString();
                    // Only the row whose document ID matches Key1 goes through the parsing below.
                    if (Key1 == temp_tagNo)
                    {
                        // This first read is where a database-name mismatch would surface: if
                        // CouchbaseReplicator.dbName does not name the All() column, Dictionary is
                        // null, the call throws, and the catch ends the method. tagNo itself comes
                        // from the document's properties and need not equal the ID matched above.
                        var tagNo = row[CouchbaseReplicator.dbName].Dictionary.GetString("tagNo");
                        // GetArray returns null when the key is absent or holds something other
                        // than an array, and the null check below relies on that.
                        var pAndId = row[CouchbaseReplicator.dbName].Dictionary.GetArray("pAndId");

                        // When the array is absent, this whole block is skipped: the record gets
                        // the empty lst_pandId created above, and neither page-level list grows.
                        if (pAndId != null)
                        {
                            // Fresh lists for this document. These exact instances are later
                            // appended to the page-level lists, and lst_pandId is also assigned to
                            // the record's pAndId. As a result, the record and the last entry of
                            // lst_lstPAndId_pandId share one List object, and a change through
                            // either is visible in both.
                            lst_pandId = new List<string>();
                            lst_Id = new List<string>();

                            // The foreach casts every element to DictionaryObject; an element of
                            // any other type throws InvalidCastException, which the outer catch
                            // turns into an early return.
                            foreach (DictionaryObject item in pAndId)
                            {
                                // use ToList() to convert the DictionaryObject to a List object
                                var keyValuePairList1 = item.ToList();
                                // Each entry's pairs are sorted by key name: a pandID_Title value
                                // goes to lst_pandId, an id value goes to lst_Id, and other keys
                                // are ignored. For example, [{pandID_Title:"P-1", id:"a"},
                                // {pandID_Title:"P-2", id:"b"}] yields lst_pandId ["P-1","P-2"]
                                // and lst_Id ["a","b"]. The two lists stay index-aligned only when
                                // every entry carries both keys.
                                for (int i = 0; i < keyValuePairList1.Count; i++)
                                {
                                    // Keys are compared exactly and case-sensitively, so a key
                                    // spelled pandId_Title or ID is not picked up.
                                    if (keyValuePairList1[i].Key == "pandID_Title")
                                    {
                                        // ToString is called on the value with no null check here,
                                        // so a null value under either key throws and ends the
                                        // method through the catch.
                                        lst_pandId.Add(keyValuePairList1[i].Value.ToString());
                                    }else if(keyValuePairList1[i].Key == "id")
                                    {
                                        lst_Id.Add(keyValuePairList1[i].Value.ToString());
                                    }
                                }
                            }
                            // One inner list for each parsed document is appended to each
                            // page-level list, and only when the document has a pAndId array.
                            lst_lstPAndId_id.Add(lst_Id);
                            // This runs immediately after the previous append, so both page-level
                            // lists grow by one entry together and stay parallel as long as these
                            // two calls stay side by side.
                            lst_lstPAndId_pandId.Add(lst_pandId);
                        }
                        // From here on, each property is read with a fresh lookup of the All()
                        // column. GetString returns null when the key is absent or holds a
                        // non-string value, so missing properties reach the record as null strings
                        // instead of raising errors.
                        var type = row[CouchbaseReplicator.dbName].Dictionary.GetString("type");
                        var text = row[CouchbaseReplicator.dbName].Dictionary.GetString("text");
                        // Measurements are kept as two separate strings, a value and its units,
                        // copied as stored with no parsing or unit conversion.
                        var maxWorkPressure = row[CouchbaseReplicator.dbName].Dictionary.GetString("maxWorkPressure");
                        var maxWorkPressureUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("maxWorkPressureUnits");
                        var maxOpPressure = row[CouchbaseReplicator.dbName].Dictionary.GetString("maxOpPressure");
                        var maxOpPressureUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("maxOpPressureUnits");
                        var primaySideMedium = row[CouchbaseReplicator.dbName].Dictionary.GetString("primaySideMedium");
                        var primaySideOtherMedium = row[CouchbaseReplicator.dbName].Dictionary.GetString("primaySideOtherMedium");
                        var secondarySideMedium = row[CouchbaseReplicator.dbName].Dictionary.GetString("secondarySideMedium");
                        var secondarySideOtherMedium = row[CouchbaseReplicator.dbName].Dictionary.GetString("secondarySideOtherMedium");
                        var heatTransferArea = row[CouchbaseReplicator.dbName].Dictionary.GetString("heatTransferArea");
                        var heatTransferAreaUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("heatTransferAreaUnits");
                        // GetInt returns 0 when the key is missing or not a number. After
                        // ToString, an absent plate count and a real zero both become "0", and the
                        // record receives the text rather than a number.
                        var installedPlateNo = row[CouchbaseReplicator.dbName].Dictionary.GetInt("installedPlateNo").ToString();
                        var volumeChannel = row[CouchbaseReplicator.dbName].Dictionary.GetString("volumeChannel");
                        var volumeChannelUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("volumeChannelUnits");
                        var primarySideVol = row[CouchbaseReplicator.dbName].Dictionary.GetString("primarySideVol");
                        var primarySideVolUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("primarySideVolUnits");
                        var secSideVol = row[CouchbaseReplicator.dbName].Dictionary.GetString("secSideVol");
                        var secSideVolUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("secSideVolUnits");
                        var connType = row[CouchbaseReplicator.dbName].Dictionary.GetString("connType");
                        var plateMaterial = row[CouchbaseReplicator.dbName].Dictionary.GetString("plateMaterial");
                        var plateMaterialType = row[CouchbaseReplicator.dbName].Dictionary.GetString("plateMaterialType");
                        var maxPlatesNo = row[CouchbaseReplicator.dbName].Dictionary.GetString("maxPlatesNo");
                        var plateThickness = row[CouchbaseReplicator.dbName].Dictionary.GetString("plateThickness");
                        var plateThicknessUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("plateThicknessUnits");
                        var gasketType = row[CouchbaseReplicator.dbName].Dictionary.GetString("gasketType");
                        var gasketMaterial = row[CouchbaseReplicator.dbName].Dictionary.GetString("gasketMaterial");
                        var designHeatCoolCapacity = row[CouchbaseReplicator.dbName].Dictionary.GetString("designHeatCoolCapacity");
                        var designHeatCoolCapacityUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("designHeatCoolCapacityUnits");
                        var manufacture1 = row[CouchbaseReplicator.dbName].Dictionary.GetString("manufacture");
                        var model1 = row[CouchbaseReplicator.dbName].Dictionary.GetString("model");
                        var yearManufactured = row[CouchbaseReplicator.dbName].Dictionary.GetString("yearManufactured");
                        var srNo = row[CouchbaseReplicator.dbName].Dictionary.GetString("srNo");
                        var tubeSideMawt = row[CouchbaseReplicator.dbName].Dictionary.GetString("tubeSideMawt");
                        var tubeSideMawtUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("tubeSideMawtUnits");
                        var tubeSideMawp = row[CouchbaseReplicator.dbName].Dictionary.GetString("tubeSideMawp");
                        var tubeSideMawpUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("tubeSideMawpUnits");
                        var shellMAWT = row[CouchbaseReplicator.dbName].Dictionary.GetString("shellMAWT");
                        var shellMAWTUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("shellMAWTUnits");
                        var shellMAWP = row[CouchbaseReplicator.dbName].Dictionary.GetString("shellMAWP");
                        var shellMAWPUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("shellMAWPUnits");
                        var testPressure = row[CouchbaseReplicator.dbName].Dictionary.GetString("testPressure");
                        var testPressureUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("testPressureUnits");
                        var testTemperature = row[CouchbaseReplicator.dbName].Dictionary.GetString("testTemperature");
                        var testTemperatureUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("testTemperatureUnits");
                        var tubeMaterial = row[CouchbaseReplicator.dbName].Dictionary.GetString("tubeMaterial");
                        var materialType = row[CouchbaseReplicator.dbName].Dictionary.GetString("materialType");
                        var tubeOd = row[CouchbaseReplicator.dbName].Dictionary.GetString("tubeOd");
                        var tubeOdUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("tubeOdUnits");
                        var tubeVol = row[CouchbaseReplicator.dbName].Dictionary.GetString("tubeVol");
                        var tubeVolUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("tubeVolUnits");
                        var tubeMedium = row[CouchbaseReplicator.dbName].Dictionary.GetString("tubeMedium");
                        var shellMedium = row[CouchbaseReplicator.dbName].Dictionary.GetString("shellMedium");
                        var designCapacity = row[CouchbaseReplicator.dbName].Dictionary.GetString("designCapacity");
                        var designCapacityUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("designCapacityUnits");
                        var heatTransferUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("heatTransferUnits");
                        var heatTransfer = row[CouchbaseReplicator.dbName].Dictionary.GetString("heatTransfer");
                        var testTempUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("testTempUnits");
                        var type1 = row[CouchbaseReplicator.dbName].Dictionary.GetString("type");
                        var speed = row[CouchbaseReplicator.dbName].Dictionary.GetString("speed");
                        var speedUnit = row[CouchbaseReplicator.dbName].Dictionary.GetString("speedUnit");
                        var power = row[CouchbaseReplicator.dbName].Dictionary.GetString("power");
                        var powerUnit = row[CouchbaseReplicator.dbName].Dictionary.GetString("powerUnit");
                        var voltage = row[CouchbaseReplicator.dbName].Dictionary.GetString("voltage");
                        var voltageUnit = row[CouchbaseReplicator.dbName].Dictionary.GetString("voltageUnit");
                        var fullLoadAmps = row[CouchbaseReplicator.dbName].Dictionary.GetString("fullLoadAmps");
                        var fullLoadAmpsUnit = row[CouchbaseReplicator.dbName].Dictionary.GetString("fullLoadAmpsUnit");
                        // GetBoolean yields false for a missing key, and ToString turns the result
                        // into "True" or "False", so an absent flag reaches the record as "False".
                        // The same applies to threePhase and nationalBoardYes below.
                        var singlePhase = row[CouchbaseReplicator.dbName].Dictionary.GetBoolean("singlePhase").ToString();
                        var threePhase = row[CouchbaseReplicator.dbName].Dictionary.GetBoolean("threePhase").ToString();
                        var frequency = row[CouchbaseReplicator.dbName].Dictionary.GetString("frequency");
                        var frequencyUnit = row[CouchbaseReplicator.dbName].Dictionary.GetString("frequencyUnit");
                        var beltSize = row[CouchbaseReplicator.dbName].Dictionary.GetString("beltSize");
                        var serialNumber = row[CouchbaseReplicator.dbName].Dictionary.GetString("serialNumber");
                        var desCode = row[CouchbaseReplicator.dbName].Dictionary.GetString("desCode");
                        var maxWorkingPressure = row[CouchbaseReplicator.dbName].Dictionary.GetString("maxWorkingPressure");
                        var maxWorkingPressureUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("maxWorkingPressureUnits");
                        var maxworkingTemperature = row[CouchbaseReplicator.dbName].Dictionary.GetString("maxworkingTemperature");
                        var maxWorkingTemperatureUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("maxWorkingTemperatureUnits");
                        var fanRotDir = row[CouchbaseReplicator.dbName].Dictionary.GetString("fanRotDir");
                        var driveType = row[CouchbaseReplicator.dbName].Dictionary.GetString("driveType");
                        var designAirCapacity = row[CouchbaseReplicator.dbName].Dictionary.GetString("designAirCapacity");
                        var designAirCapacityUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("designAirCapacityUnits");
                        var designHeatRejectCapacity = row[CouchbaseReplicator.dbName].Dictionary.GetString("designHeatRejectCapacity");
                        var designHeatRejectCapacityUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("designHeatRejectCapacityUnits");
                        var tubeVolume = row[CouchbaseReplicator.dbName].Dictionary.GetString("tubeVolume");
                        var motorFrameSize = row[CouchbaseReplicator.dbName].Dictionary.GetString("motorFrameSize");
                        var refCapacity = row[CouchbaseReplicator.dbName].Dictionary.GetString("refCapacity");
                        var tubeFinMaterial = row[CouchbaseReplicator.dbName].Dictionary.GetString("tubeFinMaterial");
                        var shellMaterial = row[CouchbaseReplicator.dbName].Dictionary.GetString("shellMaterial");
                        var shellMaxPressure = row[CouchbaseReplicator.dbName].Dictionary.GetString("shellMaxPressure");
                        var shellMaxWorkTemp = row[CouchbaseReplicator.dbName].Dictionary.GetString("shellMaxWorkTemp");
                        var shellMaxPressureUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("shellMaxPressureUnits");
                        var shellMaxWorkTempUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("shellMaxWorkTempUnits");
                        var tubeMaxPressureUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("tubeMaxPressureUnits");
                        var tubeMaxPressure = row[CouchbaseReplicator.dbName].Dictionary.GetString("tubeMaxPressure");
                        var tubeMaxWorkTemp = row[CouchbaseReplicator.dbName].Dictionary.GetString("tubeMaxWorkTemp");
                        var tubeMaxWorkTempUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("tubeMaxWorkTempUnits");
                        var testType = row[CouchbaseReplicator.dbName].Dictionary.GetString("testType");
                        var natinalBoardNumber = row[CouchbaseReplicator.dbName].Dictionary.GetString("natinalBoardNumber");
                        var tubeDiameter = row[CouchbaseReplicator.dbName].Dictionary.GetString("tubeDiameter");
                        var tubeDiameterUnit = row[CouchbaseReplicator.dbName].Dictionary.GetString("tubeDiameterUnit");
                        var tubeLength = row[CouchbaseReplicator.dbName].Dictionary.GetString("tubeLength");
                        var tubeLengthUnit = row[CouchbaseReplicator.dbName].Dictionary.GetString("tubeLengthUnit");
                        var refrigerateMass = row[CouchbaseReplicator.dbName].Dictionary.GetString("refrigerateMass");
                        var heatArea = row[CouchbaseReplicator.dbName].Dictionary.GetString("heatArea");
                        var heatAreaUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("heatAreaUnits");
                        var heatCapacity = row[CouchbaseReplicator.dbName].Dictionary.GetString("heatCapacity");
                        var heatCapUnit = row[CouchbaseReplicator.dbName].Dictionary.GetString("heatCapUnit");
                        var noOfTubes = row[CouchbaseReplicator.dbName].Dictionary.GetString("noOfTubes");
                        var shellMaxAllowedPressure = row[CouchbaseReplicator.dbName].Dictionary.GetString("shellMaxAllowedPressure");
                        var shellMaxAllowedPressureUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("shellMaxAllowedPressureUnits");
                        var shellMinWorkTempUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("shellMinWorkTempUnits");
                        var shellMinWorkTemp = row[CouchbaseReplicator.dbName].Dictionary.GetString("shellMinWorkTemp");
                        var jackMaxAllowedPressure = row[CouchbaseReplicator.dbName].Dictionary.GetString("jackMaxAllowedPressure");
                        var jackMaxAllowedPressureUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("jackMaxAllowedPressureUnits");
                        var minMetalWorkTemp = row[CouchbaseReplicator.dbName].Dictionary.GetString("minMetalWorkTemp");
                        var minMetalWorkTempUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("minMetalWorkTempUnits");
                        var tubeNumbers = row[CouchbaseReplicator.dbName].Dictionary.GetString("tubeNumbers");
                        var nationalBoardYes = row[CouchbaseReplicator.dbName].Dictionary.GetBoolean("nationalBoardYes").ToString();
                        var nationalBoardNumer = row[CouchbaseReplicator.dbName].Dictionary.GetString("nationalBoardNumer");
                        var isAddEditDel = row[CouchbaseReplicator.dbName].Dictionary.GetString("isAddEditDel");
                        // Each air_-prefixed key is read under its own name and copied to the
                        // same-named record property; the dp_ and evp_ groups further down follow
                        // the same pattern.
                        var air_manufacture = row[CouchbaseReplicator.dbName].Dictionary.GetString("air_manufacture");
                        var air_model = row[CouchbaseReplicator.dbName].Dictionary.GetString("air_model");
                        var air_yearManufactured = row[CouchbaseReplicator.dbName].Dictionary.GetString("air_yearManufactured");
                        var air_serialNumber = row[CouchbaseReplicator.dbName].Dictionary.GetString("air_serialNumber");
                        var maxDesignPressure = row[CouchbaseReplicator.dbName].Dictionary.GetString("maxDesignPressure");
                        var maxDesignPressureUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("maxDesignPressureUnits");
                        var air_desCode = row[CouchbaseReplicator.dbName].Dictionary.GetString("air_desCode");
                        var air_motar_type = row[CouchbaseReplicator.dbName].Dictionary.GetString("air_motar_type");
                        var air_speed = row[CouchbaseReplicator.dbName].Dictionary.GetString("air_speed");
                        var air_speedUnit = row[CouchbaseReplicator.dbName].Dictionary.GetString("air_speedUnit");
                        var air_power = row[CouchbaseReplicator.dbName].Dictionary.GetString("air_power");
                        var air_powerUnit = row[CouchbaseReplicator.dbName].Dictionary.GetString("air_powerUnit");
                        var air_voltage = row[CouchbaseReplicator.dbName].Dictionary.GetString("air_voltage");
                        var air_voltageUnit = row[CouchbaseReplicator.dbName].Dictionary.GetString("air_voltageUnit");
                        var air_fullLoadAmps = row[CouchbaseReplicator.dbName].Dictionary.GetString("air_fullLoadAmps");
                        var air_fullLoadAmpsUnit = row[CouchbaseReplicator.dbName].Dictionary.GetString("air_fullLoadAmpsUnit");
                        var coilTubeMat = row[CouchbaseReplicator.dbName].Dictionary.GetString("coilTubeMat");
                        var coilFinMat = row[CouchbaseReplicator.dbName].Dictionary.GetString("coilFinMat");
                        var refCapacityUnit = row[CouchbaseReplicator.dbName].Dictionary.GetString("refCapacityUnit");
                        var coilTubeVol = row[CouchbaseReplicator.dbName].Dictionary.GetString("coilTubeVol");
                        var coilTubeVolumeUnit = row[CouchbaseReplicator.dbName].Dictionary.GetString("coilTubeVolumeUnit");
                        var dp_manufacture = row[CouchbaseReplicator.dbName].Dictionary.GetString("dp_manufacture");
                        var dp_serialNumber = row[CouchbaseReplicator.dbName].Dictionary.GetString("dp_serialNumber");
                        var dp_yearManufactured = row[CouchbaseReplicator.dbName].Dictionary.GetString("dp_yearManufactured");
                        var dp_desCode = row[CouchbaseReplicator.dbName].Dictionary.GetString("dp_desCode");
                        var dp_testPressure = row[CouchbaseReplicator.dbName].Dictionary.GetString("dp_testPressure");
                        var dp_testPressureUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("dp_testPressureUnits");
                        var dp_testType = row[CouchbaseReplicator.dbName].Dictionary.GetString("dp_testType");
                        var dp_testTemp = row[CouchbaseReplicator.dbName].Dictionary.GetString("dp_testTemp");
                        var dp_testTempUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("dp_testTempUnits");
                        // Unlike the other flags, this one is passed on as a bool instead of being
                        // converted to text, so a missing key gives the record false rather than
                        // "False".
                        var dp_nationalBoardYes = row[CouchbaseReplicator.dbName].Dictionary.GetBoolean("dp_nationalBoardYes");
                        var dp_natinalBoardNumber = row[CouchbaseReplicator.dbName].Dictionary.GetString("dp_natinalBoardNumber");
                        var dp_refrigerateMass = row[CouchbaseReplicator.dbName].Dictionary.GetString("dp_refrigerateMass");
                        var dp_refrigerateMassUnit = row[CouchbaseReplicator.dbName].Dictionary.GetString("dp_refrigerateMassUnit");
                        var dp_tubeVolume = row[CouchbaseReplicator.dbName].Dictionary.GetString("dp_tubeVolume");
                        var dp_tubeVolumeUnit = row[CouchbaseReplicator.dbName].Dictionary.GetString("dp_tubeVolumeUnit");
                        var dp_tubeMedium = row[CouchbaseReplicator.dbName].Dictionary.GetString("dp_tubeMedium");
                        var dp_shellMedium = row[CouchbaseReplicator.dbName].Dictionary.GetString("dp_shellMedium");
                        var dp_heatCapacity = row[CouchbaseReplicator.dbName].Dictionary.GetString("dp_heatCapacity");
                        var dp_heatCapacityUnit = row[CouchbaseReplicator.dbName].Dictionary.GetString("dp_heatCapacityUnit");
                        var dp_heatArea = row[CouchbaseReplicator.dbName].Dictionary.GetString("dp_heatArea");
                        var dp_heatAreaUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("dp_heatAreaUnits");
                        var tubeFineMaterial = row[CouchbaseReplicator.dbName].Dictionary.GetString("tubeFineMaterial");
                        var tubeMaterialOther = row[CouchbaseReplicator.dbName].Dictionary.GetString("tubeMaterialOther");
                        var evp_manufacture = row[CouchbaseReplicator.dbName].Dictionary.GetString("evp_manufacture");
                        var evp_serialNumber = row[CouchbaseReplicator.dbName].Dictionary.GetString("evp_serialNumber");
                        var evp_yearManufactured = row[CouchbaseReplicator.dbName].Dictionary.GetString("evp_yearManufactured");
                        var evp_desCode = row[CouchbaseReplicator.dbName].Dictionary.GetString("evp_desCode");
                        // The Min-suffixed keys are stored separately from tubeSideMawp,
                        // shellMAWP, shellMAWT and tubeSideMawt and are copied independently of
                        // them.
                        var tubeSideMawpMin = row[CouchbaseReplicator.dbName].Dictionary.GetString("tubeSideMawpMin");
                        var tubeSideMawpUnitsMin = row[CouchbaseReplicator.dbName].Dictionary.GetString("tubeSideMawpUnitsMin");
                        var shellMAWPMin = row[CouchbaseReplicator.dbName].Dictionary.GetString("shellMAWPMin");
                        var shellMAWPUnitsMin = row[CouchbaseReplicator.dbName].Dictionary.GetString("shellMAWPUnitsMin");
                        var shellMAWTMin = row[CouchbaseReplicator.dbName].Dictionary.GetString("shellMAWTMin");
                        var shellMAWTUnitsMin = row[CouchbaseReplicator.dbName].Dictionary.GetString("shellMAWTUnitsMin");
                        var tubeSideMawtMin = row[CouchbaseReplicator.dbName].Dictionary.GetString("tubeSideMawtMin");
                        var tubeSideMawtUnitsMin = row[CouchbaseReplicator.dbName].Dictionary.GetString("tubeSideMawtUnitsMin");
                        var shelltestPressure = row[CouchbaseReplicator.dbName].Dictionary.GetString("shelltestPressure");
                        var shelltestPressureUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("shelltestPressureUnits");
                        var shelltestTemperature = row[CouchbaseReplicator.dbName].Dictionary.GetString("shelltestTemperature");
                        var shelltestTemperatureUnits = row[CouchbaseReplicator.dbName].Dictionary.GetString("shelltestTemperatureUnits");
                        // others is a free-form array of name/value entries, and each entry is
                        // converted below into a FieldModel.
                        var others = row[CouchbaseReplicator.dbName].Dictionary.GetArray("others");
                        // A missing array and an empty one both leave lst_FieldModel empty.
                        if (others != null && others.Count > 0)
                        {
                            // As with pAndId, an element that is not a dictionary fails the cast
                            // and ends the method through the catch.
                            foreach (DictionaryObject item in others)
                            {
                                // use ToList() to convert the DictionaryObject to a List object
                                var keyValuePairList = item.ToList();
                                // Both strings default to empty, so an entry without a fieldname
                                // or value key, or with a null value under one, produces "" for
                                // that part instead of null.
                                string fieldname_value = "";string value_value = "";
                                // This scan looks for the fieldname key. Dictionary keys are
                                // unique, so the break only stops the scan early once the value
                                // has been taken. A null value under the key is skipped and the ""
                                // default stays; for example, {fieldname: null, value: 5} yields
                                // fieldname "" and value "5".
                                for (int i = 0; i < keyValuePairList.Count; i++)
                                {
                                    // Key names are matched exactly and case-sensitively, as in
                                    // the pAndId loop.
                                    if (keyValuePairList[i].Key == "fieldname")
                                    {
                                        if (keyValuePairList[i].Value != null)
                                        {
                                            // Converted with ToString, so a number or boolean
                                            // stored under fieldname becomes its text form.
                                            fieldname_value = keyValuePairList[i].Value.ToString();
                                            break;
                                        }
                                    }
                                }
                                // The value key is found by a second, separate scan over the same
                                // pairs, so the order of keys within an entry does not matter.
                                for (int i = 0; i < keyValuePairList.Count; i++)
                                {
                                    if (keyValuePairList[i].Key == "value")
                                    {
                                        // Same null rule as for fieldname: a null value is skipped
                                        // and the "" default remains.
                                        if (keyValuePairList[i].Value != null)
                                        {
                                            value_value = keyValuePairList[i].Value.ToString();
                                            break;
                                        }
                                    }
                                }
                                // Every array entry produces one FieldModel, including an entry
                                // with neither key, which becomes a FieldModel holding two empty
                                // strings.
                                FieldModel fm = new FieldModel
                                {
                                    fieldname = fieldname_value,
                                    value = value_value
                                };
                                // Entries are appended in the array's order, so the record's
                                // others list keeps the document's ordering.
                                lst_FieldModel.Add(fm);
                            }
                        }


                        // Builds the single record and appends it to the shared list, with most
                        // properties taking the same-named local. The exceptions: manufacture1 and
                        // model1 feed manufacture and model, and pAndId receives only the titles
                        // in lst_pandId, while the ids live only in lst_lstPAndId_id. others
                        // receives the FieldModel list. The record is added only after every read
                        // above has succeeded, so a failure part-way through leaves no partial
                        // record in the list.
                        AppData.Process_SafetyInformation_HeatExchanger.Add(new HeatExchanger
                        {
                            tubeNumbers = tubeNumbers,
                            isAddEditDel = isAddEditDel,
                            air_manufacture = air_manufacture,
                            air_model = air_model,
                            air_yearManufactured = air_yearManufactured,
                            air_serialNumber = air_serialNumber,
                            maxDesignPressure = maxDesignPressure,
                            maxDesignPressureUnits = maxDesignPressureUnits,
                            air_desCode = air_desCode,
                            air_motar_type = air_motar_type,
                            air_speed = air_speed,
                            air_speedUnit = air_speedUnit,
                            air_power = air_power,
                            air_powerUnit = air_powerUnit,
                            air_voltage = air_voltage,
                            air_voltageUnit = air_voltageUnit,
                            air_fullLoadAmps = air_fullLoadAmps,
                            air_fullLoadAmpsUnit = air_fullLoadAmpsUnit,
                            coilTubeMat = coilTubeMat,
                            coilFinMat = coilFinMat,
                            refCapacityUnit = refCapacityUnit,
                            coilTubeVol = coilTubeVol,
                            coilTubeVolumeUnit = coilTubeVolumeUnit,
                            tubeMaxWorkTempUnits = tubeMaxWorkTempUnits,
                            tubeDiameterUnit = tubeDiameterUnit,
                            tubeLengthUnit = tubeLengthUnit,
                            dp_manufacture = dp_manufacture,
                            dp_serialNumber = dp_serialNumber,
                            dp_yearManufactured = dp_yearManufactured,
                            dp_desCode = dp_desCode,
                            dp_testPressure = dp_testPressure,
                            dp_testPressureUnits = dp_testPressureUnits,
                            dp_testType = dp_testType,
                            dp_testTemp = dp_testTemp,
                            dp_testTempUnits = dp_testTempUnits,
                            dp_nationalBoardYes = dp_nationalBoardYes,
                            dp_natinalBoardNumber = dp_natinalBoardNumber,
                            dp_refrigerateMass = dp_refrigerateMass,
                            dp_refrigerateMassUnit = dp_refrigerateMassUnit,
                            dp_tubeVolume = dp_tubeVolume,
                            dp_tubeVolumeUnit = dp_tubeVolumeUnit,
                            dp_tubeMedium = dp_tubeMedium,
                            dp_shellMedium = dp_shellMedium,
                            dp_heatCapacity = dp_heatCapacity,
                            dp_heatCapacityUnit = dp_heatCapacityUnit,
                            dp_heatArea = dp_heatArea,
                            dp_heatAreaUnits = dp_heatAreaUnits,
                            tubeFineMaterial = tubeFineMaterial,
                            tubeMaterialOther = tubeMaterialOther,
                            tagNo = tagNo,
                            pAndId = lst_pandId,
                            type = type,
                            text = text,
                            designCapacity = designCapacity,
                            designCapacityUnits = designCapacityUnits,
                            maxWorkPressure = maxWorkPressure,
                            maxWorkPressureUnits = maxWorkPressureUnits,
                            maxOpPressure = maxOpPressure,
                            maxOpPressureUnits = maxOpPressureUnits,
                            manufacture = manufacture1,
                            model = model1,
                            yearManufactured = yearManufactured,
                            srNo = srNo,
                            tubeSideMawp = tubeSideMawp,
                            tubeOd = tubeOd,
                            tubeVol = tubeVol,
                            tubeMedium = tubeMedium,
                            tubeOdUnits = tubeOdUnits,
                            tubeMaterial = tubeMaterial,
                            tubeSideMawt = tubeSideMawt,
                            tubeVolUnits = tubeVolUnits,
                            tubeSideMawpUnits = tubeSideMawpUnits,
                            tubeSideMawtUnits = tubeSideMawtUnits,
                            shellMAWP = shellMAWP,
                            shellMAWT = shellMAWT,
                            shellMedium = shellMedium,
                            shellMAWPUnits = shellMAWPUnits,
                            shellMAWTUnits = shellMAWTUnits,
                            materialType = materialType,
                            testPressure = testPressure,
                            testPressureUnits = testPressureUnits,
                            testTemperatureUnits = testTemperatureUnits,
                            testTemperature = testTemperature,
                            heatTransfer = heatTransfer,
                            heatTransferUnits = heatTransferUnits,
                            heatTransferArea = heatTransferArea,
                            volumeChannel = volumeChannel,
                            volumeChannelUnits = volumeChannelUnits,
                            secSideVol = secSideVol,
                            secSideVolUnits = secSideVolUnits,
                            secondarySideMedium = secondarySideMedium,
                            primarySideVol = primarySideVol,
                            primaySideMedium = primaySideMedium,
                            primaySideOtherMedium = primaySideOtherMedium,
                            secondarySideOtherMedium = secondarySideOtherMedium,
                            primarySideVolUnits = primarySideVolUnits,
                            connType = connType,
                            gasketMaterial = gasketMaterial,
                            gasketType = gasketType,
                            heatTransferAreaUnits = heatTransferAreaUnits,
                            installedPlateNo = installedPlateNo,
                            plateMaterial = plateMaterial,
                            plateThickness = plateThickness,
                            plateThicknessUnits = plateThicknessUnits,
                            plateMaterialType = plateMaterialType,
                            maxPlatesNo = maxPlatesNo,
                            designHeatCoolCapacity = designHeatCoolCapacity,
                            designHeatCoolCapacityUnits = designHeatCoolCapacityUnits,
                            nationalBoardYes = nationalBoardYes,
                            nationalBoardNumer = nationalBoardNumer,
                            frequency = frequency,
                            frequencyUnit = frequencyUnit,
                            beltSize = beltSize,
                            threePhase = threePhase,
                            singlePhase = singlePhase,
                            fanRotDir = fanRotDir,
                            driveType = driveType,
                            designAirCapacity = designAirCapacity,
                            designAirCapacityUnits = designAirCapacityUnits,
                            designHeatRejectCapacity = designHeatRejectCapacity,
                            designHeatRejectCapacityUnits = designHeatRejectCapacityUnits,
                            motorFrameSize = motorFrameSize,
                            refCapacity = refCapacity,
                            shellMaterial = shellMaterial,
                            shellMaxPressure = shellMaxPressure,
                            shellMaxPressureUnits = shellMaxPressureUnits,
                            shellMaxWorkTemp = shellMaxWorkTemp,
                            shellMaxWorkTempUnits = shellMaxWorkTempUnits,
                            tubeMaxPressure = tubeMaxPressure,
                            tubeMaxPressureUnits = tubeMaxPressureUnits,
                            tubeMaxWorkTemp = tubeMaxWorkTemp,
                            noOfTubes = noOfTubes,
                            tubeDiameter = tubeDiameter,
                            tubeLength = tubeLength,
                            refrigerateMass = refrigerateMass,
                            heatCapacity = heatCapacity,
                            heatArea = heatArea,
                            heatAreaUnits = heatAreaUnits,
                            shellMinWorkTemp = shellMinWorkTemp,
                            shellMinWorkTempUnits = shellMinWorkTempUnits,
                            jackMaxAllowedPressure = jackMaxAllowedPressure,
                            jackMaxAllowedPressureUnits = jackMaxAllowedPressureUnits,
                            minMetalWorkTemp = minMetalWorkTemp,
                            minMetalWorkTempUnits = minMetalWorkTempUnits,
                            shellMaxAllowedPressure = shellMaxAllowedPressure,
                            shellMaxAllowedPressureUnits = shellMaxAllowedPressureUnits,
                            heatCapUnit = heatCapUnit,
                            evp_manufacture = evp_manufacture,
                            evp_serialNumber = evp_serialNumber,
                            evp_yearManufactured = evp_yearManufactured,
                            evp_desCode = evp_desCode,
                            tubeSideMawpMin = tubeSideMawpMin,
                            tubeSideMawpUnitsMin = tubeSideMawpUnitsMin,
                            shellMAWPMin = shellMAWPMin,
                            shellMAWPUnitsMin = shellMAWPUnitsMin,
                            shellMAWTMin = shellMAWTMin,
                            shellMAWTUnitsMin = shellMAWTUnitsMin,
                            tubeSideMawtMin = tubeSideMawtMin,
                            tubeSideMawtUnitsMin = tubeSideMawtUnitsMin,
                            shelltestPressure = shelltestPressure,
                            shelltestPressureUnits = shelltestPressureUnits,
                            shelltestTemperature = shelltestTemperature,
                            shelltestTemperatureUnits = shelltestTemperatureUnits,
                            others = lst_FieldModel
                        });
                    }

                }

            }
            catch (Exception e)
            {
                // The exception is discarded and nothing is shown to the user. The state left
                // behind depends on where the failure happened: the AppData list may be the old
                // one or an empty new one, and the page-level lists may already hold this
                // document's pAndId entries.
                return;
            }
        }
    }
}
