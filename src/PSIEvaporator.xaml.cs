/*
 * Loads the process safety record for one evaporator on a Xamarin.Forms page. The constructor
 * stores the document key and the equipment type, fills fixed lists of choices and units, and then
 * calls GetData and BindData in that order. GetData queries the local Couchbase Lite database for
 * every document whose documentType equals the equipment type. It keeps only the one whose
 * document ID equals the key and copies its properties into an Evaporator placed in the shared
 * AppData.Process_SafetyInformation_Evaporator list. P&ID titles and ids found on the way are also
 * kept in two nested-list fields of the page.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Couchbase.Lite;
using Couchbase.Lite.Query;
using XLabs.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Couchbase.Lite.Mapping;
using Xamarin.Essentials;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PSIEvaporator : ContentPage
    {
        string pandID_Id = "";
        /// <summary>
        /// Receives one inner list per matching document that has a pAndId array, holding that
        /// document's pandID_Title values in array order. It is appended to and never cleared, so a
        /// second GetData call on the same page adds further inner lists.
        /// </summary>
        List<List<string>> lst_lstPAndId_pandId = new List<List<string>>();
        /// <summary>
        /// Filled in the same step as lst_lstPAndId_pandId, so inner list n in each belongs to the
        /// same document. Within one inner list, titles and ids line up by position only when every
        /// pAndId entry holds both keys.
        /// </summary>
        List<List<string>> lst_lstPAndId_id = new List<List<string>>();
        /// <summary>
        /// Set once in the constructor from the equipment argument and used as the documentType
        /// filter of the query in GetData.
        /// </summary>
        string Equipment = "";
        /// <summary>
        /// Document ID of the record to load. GetData compares it with the ID of each query row and
        /// ignores every row that differs.
        /// </summary>
        string Key1="";
        /// <summary>
        /// Fixed lists of choices and units, each created and filled in the constructor, so they
        /// stay null until it runs. Every page instance gets its own copies, in the order the
        /// strings are added.
        /// </summary>
        List<string> EvaporatorTypelist, HeatTypeList, desrefCapacitylist, HeatAreaList, RefrigerantTypelist, RefrigerantFeedlist, Voltageunitlist, Powerunitlist, MotorTypelist, PlateThicknesslist, driveTypelist, Temperaturelist, DesignValuelist, DeforestTypelist, FanRotDirectionlist, testTypeList, connctionTypelist, FinMaterialList, MaxWorkingPressureunit;
        /// <summary>
        /// Creates the page for the document with ID Key, searched for among documents whose
        /// documentType equals equipment.
        /// </summary>
        public PSIEvaporator(string Key,string equipment)
        {
            // Must run first: it builds the controls declared in XAML, including
            // lblEvaporator_Pid, which the lines below use.
            InitializeComponent();
            // Both fields are set before GetData runs, because GetData reads them to filter and
            // match documents.
            Equipment = equipment;
            Key1 = Key;
            // The label starts with the bare prefix; no P&ID title is added to it in this
            // constructor.
            this.lblEvaporator_Pid.Text="P&ID: ";

            // Choices for the kind of evaporator.
            EvaporatorTypelist = new List<string>();
            EvaporatorTypelist.Add("Forced-Air Evaporator Coils");
            EvaporatorTypelist.Add("Shell & Tube");
            EvaporatorTypelist.Add("Plate & Frame");
            EvaporatorTypelist.Add("Scrapped/Swept Surface");
            EvaporatorTypelist.Add("Jacketed Tanks");

            // Units for heat capacity, kept apart from desrefCapacitylist, which offers only BTU
            // and TR.
            HeatTypeList = new List<string>();
            HeatTypeList.Add("BTU");
            HeatTypeList.Add("J");
            HeatTypeList.Add("W");
            HeatTypeList.Add("kW");
            HeatTypeList.Add("kWh");


            desrefCapacitylist = new List<string>();
            desrefCapacitylist.Add("BTU");
            desrefCapacitylist.Add("TR");

            // Area units, imperial ones first and metric ones after.
            HeatAreaList = new List<string>();
            HeatAreaList.Add("in²");
            HeatAreaList.Add("ft²");
            HeatAreaList.Add("yd²");
            HeatAreaList.Add("mm²");
            HeatAreaList.Add("cm²");
            HeatAreaList.Add("m²");


            // Refrigerant choices ending with Other; GetData reads a document's free-text
            // alternative from refrigerantTypeOther.
            RefrigerantTypelist = new List<string>();
            RefrigerantTypelist.Add("Ammonia");
            RefrigerantTypelist.Add("CO2");
            RefrigerantTypelist.Add("CO2");
            RefrigerantTypelist.Add("Propane");
            RefrigerantTypelist.Add("Other");

            RefrigerantFeedlist = new List<string>();
            RefrigerantFeedlist.Add("Liquid Recirculation");
            RefrigerantFeedlist.Add("Flooded-surge Drum");
            RefrigerantFeedlist.Add("Dry Expansion (DX)");

            // The next three lists cover the motor: voltage units, power units and motor types.
            Voltageunitlist = new List<string>();
            Voltageunitlist.Add("milivolts");
            Voltageunitlist.Add("volts");
            Voltageunitlist.Add("kilovolts");

            Powerunitlist = new List<string>();
            Powerunitlist.Add("HP");
            Powerunitlist.Add("W");
            Powerunitlist.Add("KW");

            MotorTypelist = new List<string>();
            MotorTypelist.Add("DC");
            MotorTypelist.Add("AC");
            MotorTypelist.Add("Shunt");
            MotorTypelist.Add("Compound");

            // Length units for plate thickness, inches then millimetres.
            PlateThicknesslist = new List<string>();
            PlateThicknesslist.Add("in");
            PlateThicknesslist.Add("mm");

            // Two drive types; GetData reads the stored value for a document from driveType.
            driveTypelist = new List<string>();
            driveTypelist.Add("Belt");
            driveTypelist.Add("Direct");

            // Two temperature units, Celsius first.
            Temperaturelist = new List<string>();
            Temperaturelist.Add("°C");
            Temperaturelist.Add("℉");

            // Volume units, cubic feet first.
            DesignValuelist = new List<string>();
            DesignValuelist.Add("ft³");
            DesignValuelist.Add("m³");
            DesignValuelist.Add("cm³");
            DesignValuelist.Add("in³");

            // Defrost methods; GetData reads the stored value from defrostType.
            DeforestTypelist = new List<string>();
            DeforestTypelist.Add("Air");
            DeforestTypelist.Add("Water");
            DeforestTypelist.Add("Hot Gas");
            DeforestTypelist.Add("Electric");

            // Fan rotation choices, beginning with Not Available.
            FanRotDirectionlist = new List<string>();
            FanRotDirectionlist.Add("Not Available");
            FanRotDirectionlist.Add("Push");
            FanRotDirectionlist.Add("Pull");

            // Pressure test methods, ending with Other.
            testTypeList = new List<string>();
            testTypeList.Add("Pneumatic");
            testTypeList.Add("Hydraulic");
            testTypeList.Add("Other");

            // Pipe connection types.
            connctionTypelist = new List<string>();
            connctionTypelist.Add("Flange");
            connctionTypelist.Add("Threaded");
            connctionTypelist.Add("Weld-in-Line");

            // Fin material choices, ending with Other.
            FinMaterialList = new List<string>();
            FinMaterialList.Add("Carbon Steel");
            FinMaterialList.Add("Stainless Steel");
            FinMaterialList.Add("Aluminium");
            FinMaterialList.Add("Other");
                   

             // Pressure units: absolute and gauge pressure first, then pascal-based, atmosphere,
             // mercury and water-column units.
             MaxWorkingPressureunit = new List<string>();
            MaxWorkingPressureunit.Add("PSIA");
            MaxWorkingPressureunit.Add("PSIG");
            MaxWorkingPressureunit.Add("Pa");
            MaxWorkingPressureunit.Add("kPa");
            MaxWorkingPressureunit.Add("ATM");
            MaxWorkingPressureunit.Add("Torr");
            MaxWorkingPressureunit.Add("in-Hg");
            MaxWorkingPressureunit.Add("Bar");
            MaxWorkingPressureunit.Add("mBar");
            MaxWorkingPressureunit.Add("mm-hg");
            MaxWorkingPressureunit.Add("mm-H₂O");
            MaxWorkingPressureunit.Add("in-H₂O");         

            // GetData runs before BindData, so when BindData is called the shared AppData list has
            // already been rebuilt from the database, unless the query threw before the rebuild.
            GetData();
            BindData();
        }

        /// <summary>
        /// Rebuilds AppData.Process_SafetyInformation_Evaporator from the database. Every row of
        /// the equipment type is visited, but only a row whose document ID equals Key1 produces an
        /// Evaporator. The list therefore ends empty when nothing matches and holds at most one
        /// entry otherwise, since document IDs are unique within a database.
        /// </summary>
        public void GetData()
        {
            // Set before any database work, so the title shows even when the query fails.
            Title = "Process Safety Information";
            // Selects the whole document as column 0 and its document ID as column 1. The loop
            // below relies on that order, reading the ID at index 1 and the properties under
            // CouchbaseReplicator.dbName.
            var query = QueryBuilder.Select(SelectResult.All(), SelectResult.Expression(Meta.ID))
                   .From(DataSource.Database(CouchbaseReplicator.database))
                   .Where(Expression.Property("documentType").EqualTo(Expression.String(Equipment)));
            // Any exception from here on is caught and discarded, including a failed query or a
            // pAndId or others entry that is not a dictionary. Records already added stay in the
            // list, and the constructor goes on to BindData.
            try{
                
            
            // Reads every row at once, before the shared list is replaced, so a failing query
            // leaves the previous list object and its contents in place.
            List<Result> ls=query.Execute().AllResults();
            
            // Replaces the shared list rather than clearing it, so code still holding the former
            // list object keeps the old records.
            AppData.Process_SafetyInformation_Evaporator = new List<Evaporator>();
            
            foreach (Result r in ls)
            {
                // Created per row so each Evaporator receives its own others list.
                List<FieldModel> fieldmodel = new List<FieldModel>();
                
                // Start empty for every row. If the document has no pAndId array, the Evaporator
                // receives this empty title list and nothing is added to the page fields.
                List<string> lst_pAndId_pandId = new List<string>();
                List<string> lst_pAndId_id = new List<string>();
                // Document ID from column 1 as text; string interpolation turns a null value into
                // an empty string rather than throwing.
                string _pr=$"{r[1]}";

                // Only the requested document passes: with Key1 "abc" and rows with IDs "abc" and
                // "abd", just the first row is converted.
                if(Key1==_pr)
                {
                // The document's properties come from the dictionary stored under
                // CouchbaseReplicator.dbName in the row; GetString gives null for a key the
                // document lacks.
                string tagNo = r[CouchbaseReplicator.dbName].Dictionary.GetString("tagNo");

               // pAndId is read as an array whose entries are dictionaries holding pandID_Title
               // and id.
               Couchbase.Lite. ArrayObject lstPandID = r[CouchbaseReplicator.dbName].Dictionary.GetArray("pAndId");

                    if (lstPandID != null)
                    {
                        // Recreated here as well as at the start of the row; the page fields below
                        // receive these new list objects.
                        lst_pAndId_pandId = new List<string>();
                        lst_pAndId_id = new List<string>();

                        // Each entry is cast to DictionaryObject; an entry of another type throws,
                        // and the outer catch ends the whole load.
                        foreach (object _id in lstPandID)
                        {
                            List<System.Collections.Generic.KeyValuePair<string, object>> _lst = ((DictionaryObject)_id).ToList();
                            // Scans every key of one entry. A dictionary holds each key at most
                            // once, so an entry adds at most one title and one id. An entry
                            // missing one of them makes the two lists differ in length.
                            for (int i = 0; i < _lst.Count; i++)
                            {
                               
                                    if (_lst[i].Key == "pandID_Title")
                                    {
                                        // A value that is not a string becomes text through
                                        // ToString, so a numeric id 7 is stored as "7"; a null
                                        // value makes ToString throw into the outer catch.
                                        lst_pAndId_pandId.Add(_lst[i].Value.ToString());
                                    }
                                    else
                                    if (_lst[i].Key == "id")
                                    {
                                        lst_pAndId_id.Add(_lst[i].Value.ToString());
                                    }
                                
                            }
                        }
                        // Both inner lists are appended together, keeping the two page fields the
                        // same length.
                        lst_lstPAndId_id.Add(lst_pAndId_id);
                        lst_lstPAndId_pandId.Add(lst_pAndId_pandId);
                    }

                    // From here each property is read by its exact key string. Those strings are
                    // the stored field names and must match spelling and case, even where they
                    // differ from the local names.
                    string refeigerantType = r[CouchbaseReplicator.dbName].Dictionary.GetString("refrigerantType");
                    string refeigerantTypeOther = r[CouchbaseReplicator.dbName].Dictionary.GetString("refrigerantTypeOther");
                    string refeigerantFeed = r[CouchbaseReplicator.dbName].Dictionary.GetString("refrigerantFeed");
                    string text = r[CouchbaseReplicator.dbName].Dictionary.GetString("text");


                    // Every group below is read for every document whatever its evaType; a key the
                    // document lacks just leaves that local null.
                    string evaType = r[CouchbaseReplicator.dbName].Dictionary.GetString("evaType");
                    string plateMaterial = r[CouchbaseReplicator.dbName].Dictionary.GetString("plateMaterial");
                    string plateThickness = r[CouchbaseReplicator.dbName].Dictionary.GetString("plateThickness");
                    string shellMedium = r[CouchbaseReplicator.dbName].Dictionary.GetString("shellMedium");
                    string tubeMedium = r[CouchbaseReplicator.dbName].Dictionary.GetString("tubeMedium");
                    string desCode = r[CouchbaseReplicator.dbName].Dictionary.GetString("desCode");
                    string coldMaxPressure = r[CouchbaseReplicator.dbName].Dictionary.GetString("coldMaxPressure");
                    string coldMaxWorkTemp = r[CouchbaseReplicator.dbName].Dictionary.GetString("coldMaxWorkTemp");
                    string fanRotDir = r[CouchbaseReplicator.dbName].Dictionary.GetString("fanRotDir");

                    // Each measured value here is paired with a separate units key, and both are
                    // passed on as unconverted text, so the unit string decides how the number is
                    // read.
                    string heatArea = r[CouchbaseReplicator.dbName].Dictionary.GetString("heatArea");
                    string heatAreaUnits = r[CouchbaseReplicator.dbName].Dictionary.GetString("heatAreaUnits");
                    string gasketType = r[CouchbaseReplicator.dbName].Dictionary.GetString("gasketType");
                    string gasketMaterial = r[CouchbaseReplicator.dbName].Dictionary.GetString("gasketMaterial");
                    // The key is heatCapUnit while the local is heatCapUnits; keep the key string
                    // unchanged when renaming the local.
                    string heatCapUnits = r[CouchbaseReplicator.dbName].Dictionary.GetString("heatCapUnit");
                    string heatCapacity = r[CouchbaseReplicator.dbName].Dictionary.GetString("heatCapacity");
                    string hotMaxPressure = r[CouchbaseReplicator.dbName].Dictionary.GetString("hotMaxPressure");
                    string hotMaxWorkTemp = r[CouchbaseReplicator.dbName].Dictionary.GetString("hotMaxWorkTemp");
                    string invType = r[CouchbaseReplicator.dbName].Dictionary.GetString("invType");
                    string maxNoOfPlates = r[CouchbaseReplicator.dbName].Dictionary.GetString("maxNoOfPlates");
                    string motorFrameSize = r[CouchbaseReplicator.dbName].Dictionary.GetString("motorFrameSize");
                    string noOfPlates = r[CouchbaseReplicator.dbName].Dictionary.GetString("noOfPlates");
                    string noOfTubes = r[CouchbaseReplicator.dbName].Dictionary.GetString("noOfTubes");
                    string connType = r[CouchbaseReplicator.dbName].Dictionary.GetString("connType");
                    string primaryVol = r[CouchbaseReplicator.dbName].Dictionary.GetString("primaryVol");
                    string primaryVolUnits = r[CouchbaseReplicator.dbName].Dictionary.GetString("primaryVolUnits");
                    string refrigerateMass = r[CouchbaseReplicator.dbName].Dictionary.GetString("refrigerateMass");
                    string secVolume = r[CouchbaseReplicator.dbName].Dictionary.GetString("secVolume");
                    string secVolumeUnits = r[CouchbaseReplicator.dbName].Dictionary.GetString("secVolumeUnits");
                    string shellMaterial = r[CouchbaseReplicator.dbName].Dictionary.GetString("shellMaterial");
                    string shellMaxPressure = r[CouchbaseReplicator.dbName].Dictionary.GetString("shellMaxPressure");
                    string shellMaxWorkTemp = r[CouchbaseReplicator.dbName].Dictionary.GetString("shellMaxWorkTemp");
                    string testTemp = r[CouchbaseReplicator.dbName].Dictionary.GetString("testTemp");
                    string testType = r[CouchbaseReplicator.dbName].Dictionary.GetString("testType");
                    string tubeDiameter = r[CouchbaseReplicator.dbName].Dictionary.GetString("tubeDiameter");
                    string tubeLength = r[CouchbaseReplicator.dbName].Dictionary.GetString("tubeLength");
                    string tubeMaxPressure = r[CouchbaseReplicator.dbName].Dictionary.GetString("tubeMaxPressure");
                    string tubeMaxWorkTemp = r[CouchbaseReplicator.dbName].Dictionary.GetString("tubeMaxWorkTemp");
                    string tubeVolume = r[CouchbaseReplicator.dbName].Dictionary.GetString("tubeVolume");
                    string volPerChannel = r[CouchbaseReplicator.dbName].Dictionary.GetString("volPerChannel");
                    string testTempUnits = r[CouchbaseReplicator.dbName].Dictionary.GetString("testTempUnits");

                    string coilFineMaterial=r[CouchbaseReplicator.dbName].Dictionary.GetString("coilFineMaterial");
                    string coilTubeMaterial=r[CouchbaseReplicator.dbName].Dictionary.GetString("coilTubeMaterial");
                    string desAirFlowCap=r[CouchbaseReplicator.dbName].Dictionary.GetString("desAirFlowCap");
                    string desRefCap =r[CouchbaseReplicator.dbName].Dictionary.GetString("desRefCap");
                    string desRefCapUnits =r[CouchbaseReplicator.dbName].Dictionary.GetString("desRefCapUnits");
                    string eleDefHeaRat =r[CouchbaseReplicator.dbName].Dictionary.GetString("eleDefHeaRat");
                    string fanMotorSize =r[CouchbaseReplicator.dbName].Dictionary.GetString("fanMotorSize");
                    string maxDesPress =r[CouchbaseReplicator.dbName].Dictionary.GetString("maxDesPress");
                    string maxDesPressUnits =r[CouchbaseReplicator.dbName].Dictionary.GetString("maxDesPressUnits");
                    string minMetalWorkTemp = r[CouchbaseReplicator.dbName].Dictionary.GetString("minMetalWorkTemp");
                    string shellMinWorkTemp = r[CouchbaseReplicator.dbName].Dictionary.GetString("shellMinWorkTemp");

                    string  coilFineMaterialOther=r[CouchbaseReplicator.dbName].Dictionary.GetString("coilFineMaterialOther");
                    string  coilTubeMaterialOther=r[CouchbaseReplicator.dbName].Dictionary.GetString("coilTubeMaterialOther");
                    string  coldMaxPressureTemp=r[CouchbaseReplicator.dbName].Dictionary.GetString("coldMaxPressureTemp");
                    string  coldMaxPressureTempUnits=r[CouchbaseReplicator.dbName].Dictionary.GetString("coldMaxPressureTempUnits");
                    string  coldMaxPressureUnits=r[CouchbaseReplicator.dbName].Dictionary.GetString("coldMaxPressureUnits");
                    string  coldMaxWorkTempPressure=r[CouchbaseReplicator.dbName].Dictionary.GetString("coldMaxWorkTempPressure");
                    string  coldMaxWorkTempPressureUnits=r[CouchbaseReplicator.dbName].Dictionary.GetString("coldMaxWorkTempPressureUnits");
                    string  coldMaxWorkTempUnits=r[CouchbaseReplicator.dbName].Dictionary.GetString("coldMaxWorkTempUnits");
                    string  desAirFlowCapUnits=r[CouchbaseReplicator.dbName].Dictionary.GetString("desAirFlowCapUnits");
                    string  drainPanHeaterRat=r[CouchbaseReplicator.dbName].Dictionary.GetString("drainPanHeaterRat");
                    string  hotMaxPressureTemp=r[CouchbaseReplicator.dbName].Dictionary.GetString("hotMaxPressureTemp");
                    string  hotMaxPressureTempUnits=r[CouchbaseReplicator.dbName].Dictionary.GetString("hotMaxPressureTempUnits");
                    string  hotMaxPressureUnits=r[CouchbaseReplicator.dbName].Dictionary.GetString("hotMaxPressureUnits");
                    string  hotMaxWorkTempPressure=r[CouchbaseReplicator.dbName].Dictionary.GetString("hotMaxWorkTempPressure");
                    string  hotMaxWorkTempPressureUnits=r[CouchbaseReplicator.dbName].Dictionary.GetString("hotMaxWorkTempPressureUnits");
                    string  hotMaxWorkTempUnits=r[CouchbaseReplicator.dbName].Dictionary.GetString("hotMaxWorkTempUnits");
                    string  jackMaxAllowedPressure=r[CouchbaseReplicator.dbName].Dictionary.GetString("jackMaxAllowedPressure");
                    string  jackMaxAllowedPressureUnits=r[CouchbaseReplicator.dbName].Dictionary.GetString("jackMaxAllowedPressureUnits");
                    string  maxDesignTemperature=r[CouchbaseReplicator.dbName].Dictionary.GetString("maxDesignTemperature");
                    string  maxDesignTemperatureUnits=r[CouchbaseReplicator.dbName].Dictionary.GetString("maxDesignTemperatureUnits");
                    string  minDesignPressure=r[CouchbaseReplicator.dbName].Dictionary.GetString("minDesignPressure");
                    string  minDesignPressureUnits=r[CouchbaseReplicator.dbName].Dictionary.GetString("minDesignPressureUnits");
                    string  minDesignTemperature=r[CouchbaseReplicator.dbName].Dictionary.GetString("minDesignTemperature");
                    string  minDesignTemperatureUnits=r[CouchbaseReplicator.dbName].Dictionary.GetString("minDesignTemperatureUnits");
                    string  minMetalWorkTempUnits=r[CouchbaseReplicator.dbName].Dictionary.GetString("minMetalWorkTempUnits");
                    string  natinalBoardNumber=r[CouchbaseReplicator.dbName].Dictionary.GetString("natinalBoardNumber");
                    // Read as a bool and passed on as a bool, unlike singlePhase and threePhase
                    // below, which are turned into strings.
                    bool  nationalBoardYes=r[CouchbaseReplicator.dbName].Dictionary.GetBoolean("nationalBoardYes");
                    string  plateThicknessUnits=r[CouchbaseReplicator.dbName].Dictionary.GetString("plateThicknessUnits");
                    string  shellMaxAllowedPressure=r[CouchbaseReplicator.dbName].Dictionary.GetString("shellMaxAllowedPressure");
                    string  shellMaxAllowedPressureUnits=r[CouchbaseReplicator.dbName].Dictionary.GetString("shellMaxAllowedPressureUnits");
                    string  shellMaxPressureUnits=r[CouchbaseReplicator.dbName].Dictionary.GetString("shellMaxPressureUnits");
                    string  shellMaxWorkTempUnits=r[CouchbaseReplicator.dbName].Dictionary.GetString("shellMaxWorkTempUnits");
                    string  shellMinWorkTempUnits=r[CouchbaseReplicator.dbName].Dictionary.GetString("shellMinWorkTempUnits");
                    string  testPressure=r[CouchbaseReplicator.dbName].Dictionary.GetString("testPressure");
                    string  testPressureUnits=r[CouchbaseReplicator.dbName].Dictionary.GetString("testPressureUnits");
                    string  tubeMaxPressureUnits=r[CouchbaseReplicator.dbName].Dictionary.GetString("tubeMaxPressureUnits");
                    string  tubeMaxWorkTempUnits=r[CouchbaseReplicator.dbName].Dictionary.GetString("tubeMaxWorkTempUnits");
                    string  volPerChannelUnits=r[CouchbaseReplicator.dbName].Dictionary.GetString("volPerChannelUnits");

                    // Several locals here differ from their keys: finMaterial reads
                    // tubeFineMaterial, fineMatOther reads tubeMaterialOther, and the two type
                    // values read tubeFineMaterialType and tubeFineMaterialTypeOther.
                    string  driveType=r[CouchbaseReplicator.dbName].Dictionary.GetString("driveType");
                    string  finMaterial=r[CouchbaseReplicator.dbName].Dictionary.GetString("tubeFineMaterial");
                    string  fineMatOther=r[CouchbaseReplicator.dbName].Dictionary.GetString("tubeMaterialOther");
                    string  finMaterialType=r[CouchbaseReplicator.dbName].Dictionary.GetString("tubeFineMaterialType");
                    string  fineMatTypeOther=r[CouchbaseReplicator.dbName].Dictionary.GetString("tubeFineMaterialTypeOther");
                    string  defrostType=r[CouchbaseReplicator.dbName].Dictionary.GetString("defrostType");
                    string  designRoomTemp=r[CouchbaseReplicator.dbName].Dictionary.GetString("designRoomTemp");
                    string  designRoomTempUnits=r[CouchbaseReplicator.dbName].Dictionary.GetString("designRoomTempUnits");
                    // The key is normalRefrigeTemp, shorter than the local name, and its units key
                    // follows the same form.
                    string  normalRefrigerantTemp=r[CouchbaseReplicator.dbName].Dictionary.GetString("normalRefrigeTemp");
                    string  normalRefrigerantTempUnits=r[CouchbaseReplicator.dbName].Dictionary.GetString("normalRefrigeTempUnits");
                    string  designCapacity=r[CouchbaseReplicator.dbName].Dictionary.GetString("designCapacity");
                    string  designCapacityUnits=r[CouchbaseReplicator.dbName].Dictionary.GetString("designCapacityUnits");
                    // Both keys use a lower-case r in Flowrate, unlike the locals.
                    string  designAirFlowRate=r[CouchbaseReplicator.dbName].Dictionary.GetString("designAirFlowrate");
                    string  designAirFlowRateUnits=r[CouchbaseReplicator.dbName].Dictionary.GetString("designAirFlowrateUnits");
                    string  totalInternalVolume=r[CouchbaseReplicator.dbName].Dictionary.GetString("totalInternalVolume");
                    string  totalInternalVolumeUnits=r[CouchbaseReplicator.dbName].Dictionary.GetString("totalInternalVolumeUnits");

                    // The key is manufacture, without the trailing r of the local; the motor block
                    // below uses manufactureMotor in the same way.
                    string  manufacturer=r[CouchbaseReplicator.dbName].Dictionary.GetString("manufacture");
                    string  model=r[CouchbaseReplicator.dbName].Dictionary.GetString("model");
                    string  yearManufactured=r[CouchbaseReplicator.dbName].Dictionary.GetString("yearManufactured");
                    string  serialNumber=r[CouchbaseReplicator.dbName].Dictionary.GetString("serialNumber");
                    string  maxWorkingPress=r[CouchbaseReplicator.dbName].Dictionary.GetString("maxWorkingPressure");
                    string  maxWorkingPressUnits=r[CouchbaseReplicator.dbName].Dictionary.GetString("maxWorkingPressureUnits");
                    // The value key uses a lower-case w in maxworkingTemperature, while its units
                    // key on the next line uses an upper-case W.
                    string  maxWorkingTemp=r[CouchbaseReplicator.dbName].Dictionary.GetString("maxworkingTemperature");
                    string  maxWorkingTempUnits=r[CouchbaseReplicator.dbName].Dictionary.GetString("maxWorkingTemperatureUnits");

                    string  manufacturerMotor=r[CouchbaseReplicator.dbName].Dictionary.GetString("manufactureMotor");
                    string  modelMotor=r[CouchbaseReplicator.dbName].Dictionary.GetString("modelMotor");
                    string  yearManufacturedMotor=r[CouchbaseReplicator.dbName].Dictionary.GetString("yearManufacturedMotor");
                    string  serialNumberMotor=r[CouchbaseReplicator.dbName].Dictionary.GetString("serialNumberMotor");
                    string  frameSize=r[CouchbaseReplicator.dbName].Dictionary.GetString("frameSize");
                    // The motor type is read from the plain key type.
                    string  motortype=r[CouchbaseReplicator.dbName].Dictionary.GetString("type");
                    string  speed=r[CouchbaseReplicator.dbName].Dictionary.GetString("speed");
                    string  speedUnit=r[CouchbaseReplicator.dbName].Dictionary.GetString("speedUnit");
                    string  power=r[CouchbaseReplicator.dbName].Dictionary.GetString("power");
                    string  powerUnit=r[CouchbaseReplicator.dbName].Dictionary.GetString("powerUnit");
                    string  voltage=r[CouchbaseReplicator.dbName].Dictionary.GetString("voltage");
                    string  voltageUnit=r[CouchbaseReplicator.dbName].Dictionary.GetString("voltageUnit");
                    // The keys are fullLoadAmps and fullLoadAmpsUnit, although the locals are
                    // singular.
                    string  fullLoadAmp=r[CouchbaseReplicator.dbName].Dictionary.GetString("fullLoadAmps");
                    string  fullLoadAmpUnit=r[CouchbaseReplicator.dbName].Dictionary.GetString("fullLoadAmpsUnit");
                    // bool.ToString turns the flag into "True" or "False", and these strings, not
                    // bools, are stored in the Evaporator.
                    string  singlePhase=r[CouchbaseReplicator.dbName].Dictionary.GetBoolean("singlePhase").ToString();
                    string  threePhase=r[CouchbaseReplicator.dbName].Dictionary.GetBoolean("threePhase").ToString();
                    string  frequency=r[CouchbaseReplicator.dbName].Dictionary.GetString("frequency");
                    string  frequencyUnit=r[CouchbaseReplicator.dbName].Dictionary.GetString("frequencyUnit");
                    string  beltSize=r[CouchbaseReplicator.dbName].Dictionary.GetString("beltSize");


                    // others holds extra name-value pairs beyond the fixed fields; a missing or
                    // empty array leaves fieldmodel empty.
                    Couchbase.Lite.ArrayObject lstothers = r[CouchbaseReplicator.dbName].Dictionary.GetArray("others");
                    if (lstothers != null && lstothers.Count > 0)
                    {
                        foreach (object other in lstothers)
                        {
                            // Each entry must be a dictionary; another type throws, and the outer
                            // catch ends the load.
                            List<System.Collections.Generic.KeyValuePair<string, object>> fields = ((DictionaryObject)other).ToList();
                            // Both default to empty strings, so an entry lacking either key still
                            // yields a FieldModel with that part blank.
                            string fn="";
                            string vl="";
                            // The first pass looks for fieldname. A null value is skipped, and the
                            // break stops at the first non-null match.
                            for(int f=0;f<fields.Count;f++)
                            {
                                if(fields[f].Key=="fieldname")
                                {
                                    if(fields[f].Value!=null)
                                    {
                                        fn=fields[f].Value.ToString();
                                        break;
                                    }
                                }
                            }

                            // The second pass looks for value in the same way. For an entry
                            // {fieldname: "Fan count", value: 4}, the result is "Fan count" and
                            // "4".
                            for(int f=0;f<fields.Count;f++)
                            {
                                if(fields[f].Key=="value")
                                {
                                    if(fields[f].Value!=null)
                                    {
                                        vl=fields[f].Value.ToString();
                                        break;
                                    }
                                }
                            }


                            FieldModel s = new FieldModel
                            {
                                fieldname=fn,
                                value=vl
                            };

                            // One FieldModel is added per others entry, in array order, even when
                            // both strings stay empty.
                            fieldmodel.Add(s);
                        }
                    }                   
                    
                    // Builds the record from every local read above. Several property names differ
                    // from their sources: gaseType and gaseMaterial take gasketType and
                    // gasketMaterial, shellMaxAllowsPressure takes shellMaxAllowedPressure,
                    // tubeFinMaterial takes finMaterial, and nationalBoardNumber takes
                    // natinalBoardNumber. Only the P&ID titles go into pAndId; the matching ids
                    // stay in the page field lst_lstPAndId_id.
                    AppData.Process_SafetyInformation_Evaporator.Add(new Evaporator { tagNo = tagNo, pAndId = lst_pAndId_pandId, refrigerantFeed = refeigerantFeed, refrigerantType = refeigerantType, refrigerantTypeOther = refeigerantTypeOther, text = text, evaType = evaType, connType = connType, shellMaterial = shellMaterial, shellMaxAllowsPressure = shellMaxAllowedPressure, shellMaxAllowsPressureUnits = shellMaxAllowedPressureUnits, shellMaxPressure = shellMaxPressure, shellMaxPressureUnits = shellMaxPressureUnits, shellMaxWorkTemp = shellMaxWorkTemp, shellMaxWorkTempUnits = shellMaxWorkTempUnits, shellMedium = shellMedium, shellMinWorkTemp = shellMinWorkTemp, shellMinWorkTempUnits = shellMinWorkTempUnits, tubeDiameter = tubeDiameter, tubeLength = tubeLength, tubeMaxPressure = tubeMaxPressure, tubeMaxPressureUnits = tubeMaxPressureUnits, tubeMaxWorkTemp = tubeMaxWorkTemp, tubeMaxWorkTempUnits = tubeMaxWorkTempUnits, tubeMedium = tubeMedium, tubeVolume = tubeVolume, noOfTubes = noOfTubes, coilTubeMaterialOther = coilTubeMaterialOther, coilTubeMaterial = coilTubeMaterial, coilFineMaterial = coilFineMaterial, coilFineMaterialOther = coilFineMaterialOther, coldMaxPressure = coldMaxPressure, coldMaxPressureTemp = coldMaxPressureTemp, coldMaxPressureTempUnits = coldMaxPressureTempUnits, coldMaxPressureUnits = coldMaxPressureUnits, coldMaxWorkTemp = coldMaxWorkTemp, coldMaxWorkTempPressure = coldMaxWorkTempPressure, coldMaxWorkTempPressureUnits = coldMaxWorkTempPressureUnits, coldMaxWorkTempUnits = coldMaxWorkTempUnits, desCode = desCode, hotMaxPressure = hotMaxPressure, hotMaxPressureTemp = hotMaxPressureTemp, hotMaxPressureTempUnits = hotMaxPressureTempUnits, hotMaxPressureUnits = hotMaxPressureUnits, hotMaxWorkTemp = hotMaxWorkTemp, hotMaxWorkTempPressure = hotMaxWorkTempPressure, hotMaxWorkTempPressureUnits = hotMaxWorkTempPressureUnits, hotMaxWorkTempUnits = hotMaxWorkTempUnits, heatArea = heatArea, heatAreaUnits = heatAreaUnits, heatCapacity = heatCapacity, heatCapUnit = heatCapUnits, eleDefHeaRat = eleDefHeaRat, maxDesignTemperature = maxDesignTemperature, maxDesignTemperatureUnits = maxDesignTemperatureUnits, maxDesPress = maxDesPress, maxDesPressUnits = maxDesPressUnits, maxNoOfPlates = maxNoOfPlates, jackMaxAllowedPressure =  jackMaxAllowedPressure, plateMaterial = plateMaterial, plateThickness = plateThickness,plateThicknessUnits=plateThicknessUnits, noOfPlates = noOfPlates, desAirFlowCap = desAirFlowCap, desAirFlowCapUnits = desAirFlowCapUnits, desRefCap = desRefCap, desRefCapUnits = desRefCapUnits, minDesignPressure = minDesignPressure, minDesignPressureUnits = minDesignPressureUnits, minMetalWorkTemp = minMetalWorkTemp, minMetalWorkTempUnits = minMetalWorkTempUnits, minDesignTemperature = minDesignTemperature, minDesignTemperatureUnits = minDesignTemperatureUnits, jackMaxAllowedPressureUnits = jackMaxAllowedPressureUnits, motorFrameSize = motorFrameSize, fanMotorSize = fanMotorSize, drainPanHeaterRat = drainPanHeaterRat, fanRotDir = fanRotDir, invType = invType, nationalBoardNumber = natinalBoardNumber, nationalBoardYes = nationalBoardYes, primaryVol = primaryVol, primaryVolUnits = primaryVolUnits, testPressure = testPressure, testPressureUnits = testPressureUnits, secVolume = secVolume, secVolumeUnits = secVolumeUnits, refrigerateMass = refrigerateMass, testTemp = testTemp, testTempUnits = testTempUnits, testType = testType, volPerChannel = volPerChannel, volPerChannelUnits = volPerChannelUnits, gaseType = gasketType, gaseMaterial = gasketMaterial, driveType = driveType, tubeFinMaterial = finMaterial, tubeMaterialOther = fineMatOther, finMaterialType = finMaterialType, tubeFineMaterialTypeOther = fineMatTypeOther,defrostType=defrostType, designRoomTemp = designRoomTemp, designRoomTempUnits = designRoomTempUnits, normalRefrigerantTemp = normalRefrigerantTemp, normalRefrigerantTempUnits = normalRefrigerantTempUnits, designCapacity = designCapacity, designCapacityUnits = designCapacityUnits, designAirFlowRate = designAirFlowRate, designAirFlowRateUnits = designAirFlowRateUnits, totalInternalVolume = totalInternalVolume, totalInternalVolumeUnits = totalInternalVolumeUnits, manufacturer = manufacturer, model = model, yearManufactured = yearManufactured, serialNumber = serialNumber, maxWorkingPress = maxWorkingPress, maxWorkingPressUnits = maxWorkingPressUnits, maxWorkingTemp = maxWorkingTemp, maxWorkingTempUnits = maxWorkingTempUnits, manufactureMotor = manufacturerMotor, modelMotor = modelMotor, yearManufacturedMotor = yearManufacturedMotor, frameSize = frameSize, motortype = motortype, speed = speed, serialNumberMotor = serialNumberMotor, speedUnit = speedUnit, power = power, powerUnit = powerUnit, voltage = voltage, voltageUnit = voltageUnit, fullLoadAmps = fullLoadAmp, fullLoadAmpsUnit = fullLoadAmpUnit, frequency = frequency, frequencyUnit = frequencyUnit, beltSize = beltSize,threePhase=threePhase,singlePhase=singlePhase, others =fieldmodel });
                    }
                }

                
             
            }catch(Exception ee)
            {
                
            }     

            

        }


    }
    }
