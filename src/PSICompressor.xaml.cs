/*
 * Loads one compressor's process safety information from the Couchbase Lite database into
 * AppData.Process_SafetyInformation_Compressor, and prepares the unit and option lists that go
 * with it. The constructor stores the equipment type and document key it receives, fills 27 fixed
 * option lists, then calls GetData and BindData in that order. GetData queries all documents whose
 * documentType equals the equipment string and keeps the row whose id equals the key. It flattens
 * that row's stage, P&ID and free-form "others" arrays into lists and copies the remaining
 * properties into one Compressor object. Failures while running the query or reading rows end in
 * an alert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Couchbase.Lite;
using Couchbase.Lite.Query;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalmeDex
{
    public partial class PSICompressor : ContentPage
    {
        string pandID_Id = "";
        /// <summary>
        /// Parallel lists of lists: each inner list holds one document's P&amp;ID titles here and
        /// its P&amp;ID ids in lst_lstPAndId_id. An inner pair is added only for a document that
        /// has a pAndId array.
        /// </summary>
        List<List<string>> lst_lstPAndId_pandId = new List<List<string>>();
        List<List<string>> lst_lstPAndId_id = new List<List<string>>();

        /// <summary>
        /// Equipment and Key1 keep the constructor's equipment and Key arguments for GetData.
        /// maxSpeed and desCode are fields, so they keep earlier values when a document has no
        /// maxSpeed.
        /// </summary>
        string Equipment = "",Key1="",Fileattachment="",fileid="",Filename="",Filetitle="",Filetype="",maxSpeed="",desCode="";
        /// <summary>
        /// units, InletPressure and OutletPressure start empty and are filled from stageDetails in
        /// GetData. Every other list receives fixed strings in the constructor.
        /// </summary>
        List<string> units, InletPressure, OutletPressure, servicelist, Applicationlist, serviceTypelist, driveTypelist, DesignSucPressurelist, MaxDeignWorkingPressurelist, MaxDeignWorkingPressurelist1, DeignCapacitylist, DeignCrankcaseHousingPressurelist, DesignDischargePressureunitlist, minFlowBypass, MotorTypelist, Temperaturelist, Voltageunitlist, Powerunitlist, FuelTypelist, Flowlist, heatratelist, MotiveDriverList, BeltSizeunitlist, BoreUnitlist, EngineOPPowerlist, MaxRPM, OPPowerlist, OilchangeUnit, PistonSpeedUnit, Rotationlist;
        public PSICompressor(string Key, string equipment, string companyid)
        {
            // Must come first, since lblcompressor_pandid is created by the XAML load.
            InitializeComponent();
            // Equipment becomes the documentType filter and Key1 the document id GetData looks
            // for.
            Equipment = equipment;
            Key1 = Key;
            lblcompressor_pandid.Text  = "P&ID: ";
            // These three lists are created once per page. GetData appends to them, so a second
            // GetData call on the same page adds the same stage values again.
            units = new List<string>();
            InletPressure = new List<string>();
            OutletPressure = new List<string>();

            // Service fluids, twelve entries, ending with NG, chemical and light hydrocarbon
            // options after "Other".
            servicelist = new List<string>();
            servicelist.Add("Ammonia");
            servicelist.Add("Ethylene Glycol");
            servicelist.Add("Propylene Glycol");
            servicelist.Add("Steam");
            servicelist.Add("Water");
            servicelist.Add("Other");
            servicelist.Add("NG Condensate");
            servicelist.Add("NG Liquids");
            servicelist.Add("Caustic");
            servicelist.Add("Acid");
            servicelist.Add("Propane");
            servicelist.Add("Butane");
            // Compressor applications, six entries covering staging arrangements.
            Applicationlist = new List<string>();
            Applicationlist.Add("High Stage");
            Applicationlist.Add("Low Stage");
            Applicationlist.Add("Booster");
            Applicationlist.Add("Swing");
            Applicationlist.Add("Single Stage");
            Applicationlist.Add("Multi Stage");
            // Compressor designs, five entries; "scroll" is the only lower-case one.
            serviceTypelist = new List<string>();
            serviceTypelist.Add("Double Screw");
            serviceTypelist.Add("Single Screw");
            serviceTypelist.Add("Reciprocating");
            serviceTypelist.Add("scroll");
            serviceTypelist.Add("Centrifugal");
            // Drive types, two entries.
            driveTypelist = new List<string>();
            driveTypelist.Add("Belt");
            driveTypelist.Add("Direct");
            // Design suction pressure units, seven entries. Unlike the crankcase and discharge
            // lists, it has no kPa, mBar or water-column units.
            DesignSucPressurelist = new List<string>();
            DesignSucPressurelist.Add("PSIA");
            DesignSucPressurelist.Add("PSIG");
            DesignSucPressurelist.Add("Pa");
            DesignSucPressurelist.Add("ATM");
            DesignSucPressurelist.Add("Torr");
            DesignSucPressurelist.Add("in-Hg");
            DesignSucPressurelist.Add("Bar"); 
            // Maximum design working pressure units, seven entries, written as "PSI(A)" and
            // "PSI(G)".
            MaxDeignWorkingPressurelist = new List<string>();
            MaxDeignWorkingPressurelist.Add("PSI(A)");
            MaxDeignWorkingPressurelist.Add("PSI(G)");
            MaxDeignWorkingPressurelist.Add("kPa");
            MaxDeignWorkingPressurelist.Add("mm-hg");
            MaxDeignWorkingPressurelist.Add("mBar");
            MaxDeignWorkingPressurelist.Add("Bar");
            MaxDeignWorkingPressurelist.Add("mm-H₂O");          
            // Same seven units in the same order as the list above, except that the first two are
            // spelled "PSIA" and "PSIG".
            MaxDeignWorkingPressurelist1 = new List<string>();
            MaxDeignWorkingPressurelist1.Add("PSIA");
            MaxDeignWorkingPressurelist1.Add("PSIG");
            MaxDeignWorkingPressurelist1.Add("kPa");
            MaxDeignWorkingPressurelist1.Add("mm-hg");
            MaxDeignWorkingPressurelist1.Add("mBar");
            MaxDeignWorkingPressurelist1.Add("Bar");
            MaxDeignWorkingPressurelist1.Add("mm-H₂O");
            // Design capacity units, five entries: four standard flow rates and tons of
            // refrigeration.
            DeignCapacitylist = new List<string>();
            DeignCapacitylist.Add("SCFM");
            DeignCapacitylist.Add("SCFH");
            DeignCapacitylist.Add("SCMM");
            DeignCapacitylist.Add("SCMH");
            DeignCapacitylist.Add("TR");
            // Crankcase housing pressure units, twelve entries.
            DeignCrankcaseHousingPressurelist = new List<string>();
            DeignCrankcaseHousingPressurelist.Add("PSIA");
            DeignCrankcaseHousingPressurelist.Add("PSIG");
            DeignCrankcaseHousingPressurelist.Add("Pa");
            DeignCrankcaseHousingPressurelist.Add("kPa");
            DeignCrankcaseHousingPressurelist.Add("ATM");
            DeignCrankcaseHousingPressurelist.Add("Torr");
            DeignCrankcaseHousingPressurelist.Add("in-Hg");
            DeignCrankcaseHousingPressurelist.Add("Bar");
            DeignCrankcaseHousingPressurelist.Add("mBar");
            DeignCrankcaseHousingPressurelist.Add("mm-hg");
            DeignCrankcaseHousingPressurelist.Add("mm-H₂O");
            DeignCrankcaseHousingPressurelist.Add("in-H₂O");
            // Same twelve entries in the same order as the crankcase housing list.
            DesignDischargePressureunitlist = new List<string>();
            DesignDischargePressureunitlist.Add("PSIA");
            DesignDischargePressureunitlist.Add("PSIG");
            DesignDischargePressureunitlist.Add("Pa");
            DesignDischargePressureunitlist.Add("kPa");
            DesignDischargePressureunitlist.Add("ATM");
            DesignDischargePressureunitlist.Add("Torr");
            DesignDischargePressureunitlist.Add("in-Hg");
            DesignDischargePressureunitlist.Add("Bar");
            DesignDischargePressureunitlist.Add("mBar");
            DesignDischargePressureunitlist.Add("mm-hg");
            DesignDischargePressureunitlist.Add("mm-H₂O");
            DesignDischargePressureunitlist.Add("in-H₂O");
            // Minimum flow bypass types, five entries including "N/A".
            minFlowBypass = new List<string>();
            minFlowBypass.Add("Pressure Control");
            minFlowBypass.Add("Flow Control");
            minFlowBypass.Add("Diffrential Pressure Control");
            minFlowBypass.Add("Retrictive orifice");
            minFlowBypass.Add("N/A");
            // Motor types, four entries.
            MotorTypelist = new List<string>();
            MotorTypelist.Add("DC");
            MotorTypelist.Add("AC");
            MotorTypelist.Add("Shunt");
            MotorTypelist.Add("Compound");
            // Two temperature units, Celsius then Fahrenheit.
            Temperaturelist = new List<string>();
            Temperaturelist.Add("°C");
            Temperaturelist.Add("℉");
            // Voltage units, three entries from smallest to largest.
            Voltageunitlist = new List<string>();
            Voltageunitlist.Add("milivolts");
            Voltageunitlist.Add("volts");
            Voltageunitlist.Add("kilovolts");
            // Power units, two entries.
            Powerunitlist = new List<string>();
            Powerunitlist.Add("KW");
            Powerunitlist.Add("HP");
            // Fuel types, four entries, ending with "Other".
            FuelTypelist = new List<string>();
            FuelTypelist.Add("Methane");
            FuelTypelist.Add("Natural Gas");
            FuelTypelist.Add("Waste Gas");
            FuelTypelist.Add("Other");
            // Mass flow units, two entries.
            Flowlist = new List<string>();
            Flowlist.Add("kg/hr");
            Flowlist.Add("lsb/hr");
            // Heat rate units, two entries, one metric and one imperial.
            heatratelist = new List<string>();
            heatratelist.Add("kj/kW-hr");
            heatratelist.Add("Btu/hp-hr");
            // Output power units; same two entries as EngineOPPowerlist below.
            OPPowerlist = new List<string>();
            OPPowerlist.Add("KW");
            OPPowerlist.Add("BHP");
            EngineOPPowerlist = new List<string>();
            EngineOPPowerlist.Add("KW");
            EngineOPPowerlist.Add("BHP");


            // Motive driver kinds, three entries.
            MotiveDriverList = new List<string>();
            MotiveDriverList.Add("Electric Motor");
            MotiveDriverList.Add("Engine");
            MotiveDriverList.Add("Gas Turbine");
            // Length units, six entries, imperial first then metric.
            BoreUnitlist = new List<string>();
            BoreUnitlist.Add("in");
            BoreUnitlist.Add("ft");
            BoreUnitlist.Add("yd");
            BoreUnitlist.Add("mm");
            BoreUnitlist.Add("cm");
            BoreUnitlist.Add("m");
            // The oil change, piston speed and maximum speed unit lists each hold a single entry.
            OilchangeUnit = new List<string>();
            OilchangeUnit.Add("Hours");
            PistonSpeedUnit = new List<string>();
            PistonSpeedUnit.Add("FPM");
            MaxRPM = new List<string>();
            MaxRPM.Add("RPM");
            // Rotation directions, two entries.
            Rotationlist = new List<string>();
            Rotationlist.Add("CounterClockwise");
            Rotationlist.Add("Clockwise");
            // Belt size units, two entries.
            BeltSizeunitlist = new List<string>();
            BeltSizeunitlist.Add("cm");
            BeltSizeunitlist.Add("in");
            // GetData runs after every list exists and before BindData.
            GetData();
            BindData();
        }
        public void GetData()
        {
            // The page title is set even if the read below fails.
            Title = "Process Safety Information";
            // SelectResult.All returns the document body in a dictionary keyed by the database
            // name, and Meta.ID puts the document id in column 1. The query is built outside the
            // try, so only running it and reading the rows are covered by the catch.
            IWhere where = QueryBuilder.Select(SelectResult.All(), SelectResult.Expression(Meta.ID))
                            .From(DataSource.Database(CouchbaseReplicator.database))
                            .Where(Expression.Property("documentType").EqualTo(Expression.String(Equipment)));
            try
            {
                // All rows with the requested documentType are loaded at once, and the id match
                // happens in the loop below.
                List<Result> results = where.Execute().AllResults();
                // The shared list is replaced only after the query has run. If Execute throws, the
                // list from an earlier load stays in place.
                AppData.Process_SafetyInformation_Compressor = new List<Compressor>();
                foreach (var a in results)
                {
                    // Fresh per-row lists, so P&ID and "others" values from one document never mix
                    // with another's.
                    List<FieldModel> lstOtherInformationModel = new List<FieldModel>();
                    List<string> lstPAndId_pandId = new List<string>();
                    List<string> lstPAndId_id = new List<string>();
                    // Column 1 is the document id selected with Meta.ID.
                    string s = a[1].ToString();
                    // Document ids are unique in a database, so at most one row passes this test
                    // and at most one Compressor is added per call.
                    if (Key1 == s)
                    {
                        // a[dbName].Dictionary is the document body; every property below is read
                        // from it.
                        string tagno = a[CouchbaseReplicator.dbName].Dictionary.GetString("tagNo");
                        // Each stage dictionary adds its values to flat lists instead of keeping
                        // one object per stage.
                        ArrayObject stageArray = a[CouchbaseReplicator.dbName].Dictionary.GetArray("stageDetails");
                        if (stageArray != null)
                        {
                            foreach (DictionaryObject d in stageArray)
                            {
                                // For a stage {inletPressure: 10, pressureUnit: PSIG,
                                // outletPressure: 50}, InletPressure gets "10", units "PSIG" and
                                // OutletPressure "50". The three lists line up by index only when
                                // every stage has all three keys, and other keys are ignored.
                                List<KeyValuePair<string, object>> keyValues = d.ToList();
                                for (int j = 0; j < keyValues.Count; j++)
                                {
                                    if (keyValues[j].Key == "inletPressure")
                                    {
                                        InletPressure.Add(keyValues[j].Value.ToString());
                                    }
                                    else if (keyValues[j].Key == "pressureUnit")
                                    {
                                        units.Add(keyValues[j].Value.ToString());
                                    }
                                    else if (keyValues[j].Key == "outletPressure")
                                    {
                                        OutletPressure.Add(keyValues[j].Value.ToString());
                                    }
                                }
                            }
                        }
                        // Only titles and ids are taken from each P&ID entry.
                        ArrayObject pAndIdArray = a[CouchbaseReplicator.dbName].Dictionary.GetArray("pAndId");
                        if (pAndIdArray != null)
                        {
                            foreach (DictionaryObject d1 in pAndIdArray)
                            {
                                List<KeyValuePair<string, object>> keyValues = d1.ToList();
                                for (int j = 0; j < keyValues.Count; j++)
                                {
                                    if (keyValues[j].Key == "pandID_Title")
                                    {
                                        lstPAndId_pandId.Add(keyValues[j].Value.ToString());
                                    }
                                    else if (keyValues[j].Key == "id")
                                    {
                                        lstPAndId_id.Add(keyValues[j].Value.ToString());
                                    }
                                }
                            }
                            // The per-document P&ID lists are added here and nowhere else, so
                            // documents without a pAndId array add nothing to either outer list.
                            lst_lstPAndId_id.Add(lstPAndId_id);
                            lst_lstPAndId_pandId.Add(lstPAndId_pandId);
                        }
                        // GetString gives null for a missing property, so absent fields reach the
                        // Compressor as null.
                        string application = a[CouchbaseReplicator.dbName].Dictionary.GetString("application");
                        string type = a[CouchbaseReplicator.dbName].Dictionary.GetString("type"); 
                        string service = a[CouchbaseReplicator.dbName].Dictionary.GetString("service");
                        string otherService = a[CouchbaseReplicator.dbName].Dictionary.GetString("otherService"); 
                        string driveType = a[CouchbaseReplicator.dbName].Dictionary.GetString("driveType");
                        string oparatingSpeed = a[CouchbaseReplicator.dbName].Dictionary.GetString("operatingSpeed");
                        string oparatingSpeedUnits = a[CouchbaseReplicator.dbName].Dictionary.GetString("operatingUnits");
                        string designCapacity = a[CouchbaseReplicator.dbName].Dictionary.GetString("designCapacity");
                        string designCapacityUnits = a[CouchbaseReplicator.dbName].Dictionary.GetString("designCapacityUnits");
                        string designSucPress = a[CouchbaseReplicator.dbName].Dictionary.GetString("designSuctionPressure");
                        string designSucPressUnits = a[CouchbaseReplicator.dbName].Dictionary.GetString("designSuctionPressureUnit"); 
                        string designDischargePress = a[CouchbaseReplicator.dbName].Dictionary.GetString("designDischargePressure");
                        string designDischargePressUnits = a[CouchbaseReplicator.dbName].Dictionary.GetString("designDischargePressureUnits");
                        string minSucPress = a[CouchbaseReplicator.dbName].Dictionary.GetString("minSuctionPressure");
                        string minSucPressUnits = a[CouchbaseReplicator.dbName].Dictionary.GetString("minSuctionPressureUnits");
                        string maxDischargePress = a[CouchbaseReplicator.dbName].Dictionary.GetString("maxDischargePressure");
                        string maxDischargePressUnits = a[CouchbaseReplicator.dbName].Dictionary.GetString("maxDischargePressureUnits");
                        string typeReliefValve_external, typeReliefValve_Internal, typeMinFlowBypass;
                        typeMinFlowBypass = a[CouchbaseReplicator.dbName].Dictionary.GetString("typeofMinFlowBypass");
                        // Booleans are stored as text. A true property becomes "True", and a false
                        // or missing one becomes "False".
                        typeReliefValve_external = a[CouchbaseReplicator.dbName].Dictionary.GetBoolean("externalValve").ToString();
                        typeReliefValve_Internal = a[CouchbaseReplicator.dbName].Dictionary.GetBoolean("internalValve").ToString();
                        string clockDir = a[CouchbaseReplicator.dbName].Dictionary.GetBoolean("clockDir").ToString();
                        // maxSpeed and desCode are assigned only when maxSpeed exists. desCode
                        // then falls back to "" when its own property is missing.
                        if (a[CouchbaseReplicator.dbName].Dictionary.GetString("maxSpeed") != null)
                        {
                            maxSpeed = a[CouchbaseReplicator.dbName].Dictionary.GetString("maxSpeed").ToString();
                            desCode = a[CouchbaseReplicator.dbName].Dictionary.GetString("desCode") ?? "";
                        }

                        string rotationDesign = a[CouchbaseReplicator.dbName].Dictionary.GetString("rotationDesign");
                        string manufacturer = a[CouchbaseReplicator.dbName].Dictionary.GetString("manufacture");
                        string model = a[CouchbaseReplicator.dbName].Dictionary.GetString("model");
                        string beltSize = a[CouchbaseReplicator.dbName].Dictionary.GetString("beltSize");
                        string beltSizeUnit = a[CouchbaseReplicator.dbName].Dictionary.GetString("beltSizeUnit");
                        string frameSize = a[CouchbaseReplicator.dbName].Dictionary.GetString("frameSize");
                        string frequency = a[CouchbaseReplicator.dbName].Dictionary.GetString("frequency");
                        string frequencyUnit = a[CouchbaseReplicator.dbName].Dictionary.GetString("frequencyUnit");
                        string fullLoadAmps = a[CouchbaseReplicator.dbName].Dictionary.GetString("fullLoadAmps");
                        string fullLoadAmpsUnit = a[CouchbaseReplicator.dbName].Dictionary.GetString("fullLoadAmpsUnit");
                        string childid = a[CouchbaseReplicator.dbName].Dictionary.GetString("childid");
                        string isAddEditDel = a[CouchbaseReplicator.dbName].Dictionary.GetString("isAddEditDel");
                        string parentid = a[CouchbaseReplicator.dbName].Dictionary.GetString("parentid");
                        string imaCompressor = a[CouchbaseReplicator.dbName].Dictionary.GetString("imaCompressor");
                        string aspirationEngine = a[CouchbaseReplicator.dbName].Dictionary.GetString("aspirationEngine");
                        string boreEngine = a[CouchbaseReplicator.dbName].Dictionary.GetString("boreEngine");
                        string boreEngineUnit = a[CouchbaseReplicator.dbName].Dictionary.GetString("boreEngineUnit");
                        string counterclockDir = a[CouchbaseReplicator.dbName].Dictionary.GetString("counterclockDir");
                        string frameEngine = a[CouchbaseReplicator.dbName].Dictionary.GetString("frameEngine");
                        string fuelTypeEngine = a[CouchbaseReplicator.dbName].Dictionary.GetString("fuelTypeEngine");
                        string lastOverHaul = a[CouchbaseReplicator.dbName].Dictionary.GetString("lastOverHaul");
                        // "manufacturemotor" is read twice, here and further down into
                        // manufactureMotor, and the same value feeds two Compressor properties.
                        string manufacturemotor = a[CouchbaseReplicator.dbName].Dictionary.GetString("manufacturemotor");
                        string maxSpeedUnits = a[CouchbaseReplicator.dbName].Dictionary.GetString("maxSpeedUnits");
                        string maximumRPMEngine = a[CouchbaseReplicator.dbName].Dictionary.GetString("maximumRPMEngine");
                        string modelEngine = a[CouchbaseReplicator.dbName].Dictionary.GetString("modelEngine");
                        string modelGasTurbine = a[CouchbaseReplicator.dbName].Dictionary.GetString("modelGasTurbine");
                        string motiveDriver = a[CouchbaseReplicator.dbName].Dictionary.GetString("motiveDriver");
                        string numberOfStages = a[CouchbaseReplicator.dbName].Dictionary.GetString("numberOfStages");
                        string rotationEngine = a[CouchbaseReplicator.dbName].Dictionary.GetString("rotationEngine");
                        // Read with GetString, so this holds a value only when stageDetails is
                        // stored as a string; the array form is handled above.
                        string stageDetails = a[CouchbaseReplicator.dbName].Dictionary.GetString("stageDetails");
                        string strokeEngine = a[CouchbaseReplicator.dbName].Dictionary.GetString("strokeEngine");
                        string strokeEngineUnit = a[CouchbaseReplicator.dbName].Dictionary.GetString("strokeEngineUnit");
                        string weightDryEngine = a[CouchbaseReplicator.dbName].Dictionary.GetString("weightDryEngine");
                        string compressionRatioEngine = a[CouchbaseReplicator.dbName].Dictionary.GetString("compressionRatioEngine");
                        string coolingSystemEngine = a[CouchbaseReplicator.dbName].Dictionary.GetString("coolingSystemEngine");
                        string displacementEngine = a[CouchbaseReplicator.dbName].Dictionary.GetString("displacementEngine");
                        string displacementEngineUnit = a[CouchbaseReplicator.dbName].Dictionary.GetString("displacementEngineUnit");
                        string exhaustFlowGasTurbine = a[CouchbaseReplicator.dbName].Dictionary.GetString("exhaustFlowGasTurbine");
                        string exhaustFlowGasTurbineUnit = a[CouchbaseReplicator.dbName].Dictionary.GetString("exhaustFlowGasTurbineUnit");
                        string flywheelTeethEngine = a[CouchbaseReplicator.dbName].Dictionary.GetString("flywheelTeethEngine");
                        string fuelTypeGasTurbine = a[CouchbaseReplicator.dbName].Dictionary.GetString("fuelTypeGasTurbine");
                        string otherFuelTypeGasTurbine = a[CouchbaseReplicator.dbName].Dictionary.GetString("otherFuelTypeGasTurbine");
                        string heatRateGasTurbine = a[CouchbaseReplicator.dbName].Dictionary.GetString("heatRateGasTurbine");
                        string heatRateGasTurbineUnit = a[CouchbaseReplicator.dbName].Dictionary.GetString("heatRateGasTurbineUnit");
                        string ignitionProtectionEngine = a[CouchbaseReplicator.dbName].Dictionary.GetString("ignitionProtectionEngine");
                        string manufacturerEngine = a[CouchbaseReplicator.dbName].Dictionary.GetString("manufacturerEngine");
                        string manufacturerGasTurbine = a[CouchbaseReplicator.dbName].Dictionary.GetString("manufacturerGasTurbine");
                        string maximumRPMEngineUnit = a[CouchbaseReplicator.dbName].Dictionary.GetString("maximumRPMEngineUnit");
                        string minDesignPressure = a[CouchbaseReplicator.dbName].Dictionary.GetString("minDesignPressure");
                        string minDesignPressureUnits = a[CouchbaseReplicator.dbName].Dictionary.GetString("minDesignPressureUnits");
                        string minDesignTemperature = a[CouchbaseReplicator.dbName].Dictionary.GetString("minDesignTemperature");
                        string minDesignTemperatureUnits = a[CouchbaseReplicator.dbName].Dictionary.GetString("minDesignTemperatureUnits");
                        string numberofThrowsEngine = a[CouchbaseReplicator.dbName].Dictionary.GetString("numberofThrowsEngine");
                        string oilChangeIntervalEngine = a[CouchbaseReplicator.dbName].Dictionary.GetString("oilChangeIntervalEngine");
                        string oilChangeIntervalEngineUnit = a[CouchbaseReplicator.dbName].Dictionary.GetString("oilChangeIntervalEngineUnit");
                        string otherFuelTypeEngine = a[CouchbaseReplicator.dbName].Dictionary.GetString("otherFuelTypeEngine");
                        string otherFuelTypeEngineUnit = a[CouchbaseReplicator.dbName].Dictionary.GetString("otherFuelTypeEngineUnit");
                        string outputPowerEngine = a[CouchbaseReplicator.dbName].Dictionary.GetString("outputPowerEngine");
                        string outputPowerEngineUnit = a[CouchbaseReplicator.dbName].Dictionary.GetString("outputPowerEngineUnit");
                        string outputPowerGasTurbine = a[CouchbaseReplicator.dbName].Dictionary.GetString("outputPowerGasTurbine");
                        string outputPowerGasTurbineUnit = a[CouchbaseReplicator.dbName].Dictionary.GetString("outputPowerGasTurbineUnit");
                        string pistonSpeedEngine = a[CouchbaseReplicator.dbName].Dictionary.GetString("pistonSpeedEngine");
                        string pistonSpeedEngineUnit = a[CouchbaseReplicator.dbName].Dictionary.GetString("pistonSpeedEngineUnit");
                        string serialNumberEngine = a[CouchbaseReplicator.dbName].Dictionary.GetString("serialNumberEngine");
                        string serialNumberGasTurbine = a[CouchbaseReplicator.dbName].Dictionary.GetString("serialNumberGasTurbine");
                        string typeofRelifValue = a[CouchbaseReplicator.dbName].Dictionary.GetString("typeofRelifValue");
                        string yearManufactured = a[CouchbaseReplicator.dbName].Dictionary.GetString("yearManufactured");
                        string serialNumber = a[CouchbaseReplicator.dbName].Dictionary.GetString("serialNumber");
                        string maxDesignWorkingPressure = a[CouchbaseReplicator.dbName].Dictionary.GetString("maxDesignWorkingPressure");
                        string maxDesignWorkingPressureUnits = a[CouchbaseReplicator.dbName].Dictionary.GetString("maxDesignWorkingPressureUnits");
                        string designCrankcaseHousingPressureUnits = a[CouchbaseReplicator.dbName].Dictionary.GetString("designCrankcaseHousingPressureUnits");
                        string designCrankcaseHousingPressure = a[CouchbaseReplicator.dbName].Dictionary.GetString("designCrankcaseHousingPressure");
                        string maxDischargeTemp = a[CouchbaseReplicator.dbName].Dictionary.GetString("maxDischargeTemperature");
                        string maxDischargeTempUnits = a[CouchbaseReplicator.dbName].Dictionary.GetString("maxDischargeTemperatureUnits");
                        string maxOilTemp = a[CouchbaseReplicator.dbName].Dictionary.GetString("maxOilTemperature");
                        string maxOilTempUnits = a[CouchbaseReplicator.dbName].Dictionary.GetString("maxOilTemperatureUnits");
                        string manufactureMotor = a[CouchbaseReplicator.dbName].Dictionary.GetString("manufacturemotor");
                        string modelMotor = a[CouchbaseReplicator.dbName].Dictionary.GetString("modelmotor");
                        string yearManufacturedMotor = a[CouchbaseReplicator.dbName].Dictionary.GetString("yearManufacturedmotor");
                        string serialNumberMotor = a[CouchbaseReplicator.dbName].Dictionary.GetString("serialNumbermotor");
                        // nominatorType is the source of the Compressor's motortype.
                        string motortypelevel = a[CouchbaseReplicator.dbName].Dictionary.GetString("nominatorType");
                        string speed = a[CouchbaseReplicator.dbName].Dictionary.GetString("speed");
                        string speedUnit = a[CouchbaseReplicator.dbName].Dictionary.GetString("speedUnit");
                        string power = a[CouchbaseReplicator.dbName].Dictionary.GetString("power");
                        string powerUnit = a[CouchbaseReplicator.dbName].Dictionary.GetString("powerUnit");
                        string voltage = a[CouchbaseReplicator.dbName].Dictionary.GetString("voltage");
                        string voltageUnit = a[CouchbaseReplicator.dbName].Dictionary.GetString("voltageUnit");
                        // Phase flags use the same "True"/"False" text form as the valve flags.
                        string singlePhase = a[CouchbaseReplicator.dbName].Dictionary.GetBoolean("singlePhase").ToString();
                        string threePhase = a[CouchbaseReplicator.dbName].Dictionary.GetBoolean("threePhase").ToString();
                        string text = a[CouchbaseReplicator.dbName].Dictionary.GetString("text");
                        // Free-form extra fields. A null or empty array leaves
                        // lstOtherInformationModel empty, and the Compressor still gets that empty
                        // list.
                        ArrayObject dynamicFields = a[CouchbaseReplicator.dbName].Dictionary.GetArray("others");
                        if (dynamicFields != null && dynamicFields.Count > 0)
                        {
                            foreach (DictionaryObject d in dynamicFields)
                            {
                                List<KeyValuePair<string, object>> keyValues = d.ToList();
                                // Defaults to "" so an entry missing either key still yields a
                                // FieldModel.
                                string fieldName = "", fieldValue = "";
                                // Takes the first non-null "fieldname" and stops. A later non-null
                                // duplicate is ignored.
                                for (int j = 0; j < keyValues.Count; j++)
                                {
                                    if (keyValues[j].Key == "fieldname")
                                    {
                                        if (keyValues[j].Value != null)
                                        {
                                            fieldName = keyValues[j].Value.ToString();
                                            break;
                                        }
                                    }
                                }
                                // Same rule for "value". An entry {fieldname: Oil, value: 12}
                                // becomes fieldname "Oil" and value "12", because the value is
                                // converted with ToString.
                                for (int j = 0; j < keyValues.Count; j++)
                                {
                                    if (keyValues[j].Key == "value")
                                    {
                                        if (keyValues[j].Value != null)
                                        {
                                            fieldValue = keyValues[j].Value.ToString();
                                            break;
                                        }
                                    }
                                }
                                // An entry is added for every dictionary in "others", even when
                                // both strings stayed empty.
                                FieldModel fieldModel = new FieldModel();
                                fieldModel.fieldname = fieldName;
                                fieldModel.value = fieldValue;
                                lstOtherInformationModel.Add(fieldModel);
                            }
                        }
                        // pAndId receives only the P&ID titles; the matching ids stay in
                        // lst_lstPAndId_id at the same positions.
                        AppData.Process_SafetyInformation_Compressor.Add(new Compressor()
                        {
                            tagNo = tagno, pAndId = lstPAndId_pandId, application = application,
                            Type = type, service = service,otherService=otherService, text = text, driveType = driveType,
                            oparatingSpeed = oparatingSpeed,oparatingSpeedUnits = oparatingSpeedUnits, designCapacity = designCapacity,
                            designCapacityUnits = designCapacityUnits, designSucPress = designSucPress, designSucPressUnits = designSucPressUnits,
                            designDischargePress = designDischargePress, designDischargePressUnits = designDischargePressUnits,
                            minSucPress = minSucPress, minSucPressUnits = minSucPressUnits, maxDischargePress = maxDischargePress,
                            maxDischargePressUnits = maxDischargePressUnits, typeReliefValve_external = typeReliefValve_external,
                            typeReliefValve_Internal = typeReliefValve_Internal, typeMinFlowBypass = typeMinFlowBypass,
                            rotationDesign = rotationDesign,manufacturer = manufacturer, model = model, yearManufactured = yearManufactured,
                            serialNumber = serialNumber, maxDesignWorkPress = maxDesignWorkingPressure, maxDesignWorkPressUnits = maxDesignWorkingPressureUnits,
                            designHousingPress = designCrankcaseHousingPressure, designHousingPressUnits = designCrankcaseHousingPressureUnits,
                            maxDischargeTemp = maxDischargeTemp, maxDischargeTempUnits = maxDischargeTempUnits,
                            maxOilTemp = maxOilTemp, maxOilTempUnits = maxOilTempUnits,
                            MaxSpeed = maxSpeed,desCode=desCode, 
                            clockDir = clockDir, manufactureMotor = manufactureMotor, modelMotor = modelMotor,
                            yearManufacturedMotor = yearManufacturedMotor, serialNumberMotor = serialNumberMotor, frameSize = frameSize, motortype = motortypelevel,
                            speed = speed, speedUnit = speedUnit, power = power, powerUnit = powerUnit, voltage = voltage,
                            voltageUnit = voltageUnit, fullLoadAmps = fullLoadAmps, fullLoadAmpsUnit = fullLoadAmpsUnit,
                            frequency = frequency, frequencyUnit = frequencyUnit, beltSize = beltSize,
                            beltSizeUnit = beltSizeUnit, singlePhase = singlePhase, threePhase = threePhase, pistonSpeedEngine = pistonSpeedEngine,
                            pistonSpeedEngineUnit = pistonSpeedEngineUnit,  outputPowerEngine = outputPowerEngine,
                            outputPowerEngineUnit = outputPowerEngineUnit,  outputPowerGasTurbine = outputPowerGasTurbine,
                            outputPowerGasTurbineUnit = outputPowerGasTurbineUnit,  oilChangeIntervalEngineUnit = oilChangeIntervalEngineUnit,
                            oilChangeIntervalEngine = oilChangeIntervalEngine,  otherFuelTypeEngine = otherFuelTypeEngine,
                            otherFuelTypeEngineUnit = otherFuelTypeEngineUnit,  maximumRPMEngine = maximumRPMEngine,
                            manufacturemotor = manufacturemotor, manufacturerEngine = manufacturerEngine, manufacturerGasTurbine = manufacturerGasTurbine,
                            maximumRPMEngineUnits = maximumRPMEngineUnit, maxSpeedUnits = maxSpeedUnits, minDesignPressure = minDesignPressure, minDesignPressureUnit = minDesignPressureUnits,
                            minDesignTemperature = minDesignTemperature, minDesignTemperatureUnit = minDesignTemperatureUnits, modelEngine = modelEngine,
                            modelGasTurbine = modelGasTurbine,  motiveDriver = motiveDriver,  aspirationEngine = aspirationEngine,  isAddEditDel = isAddEditDel, boreEngine = boreEngine,
                            boreEngineUnit = boreEngineUnit, compressionRatioEngine = compressionRatioEngine,
                            coolingSystemEngine = coolingSystemEngine,  counterclockDir = counterclockDir,
                            imaCompressor = imaCompressor,  childid = childid,  displacementEngine = displacementEngine,
                            displacementEngineUnit = displacementEngineUnit,  stageDetails = stageDetails, weightDryEngine = weightDryEngine,
                            exhaustFlowGasTurbine = exhaustFlowGasTurbine, exhaustFlowGasTurbineUnit = exhaustFlowGasTurbineUnit, flywheelTeethEngine = flywheelTeethEngine, frameEngine = frameEngine,
                            fuelTypeEngine = fuelTypeEngine, fuelTypeGasTurbine = fuelTypeGasTurbine, otherFuelTypeGasTurbine = otherFuelTypeGasTurbine,
                            heatRateGasTurbine = heatRateGasTurbine, heatRateGasTurbineUnit = heatRateGasTurbineUnit, numberOfStages = numberOfStages,
                            numberofThrowsEngine = numberofThrowsEngine, serialNumberEngine = serialNumberEngine, serialNumberGasTurbine = serialNumberGasTurbine,
                            strokeEngine = strokeEngine, strokeEngineUnit = strokeEngineUnit, ignitionProtectionEngine = ignitionProtectionEngine,
                            lastOverHaul = lastOverHaul, parentid = parentid, rotationEngine = rotationEngine, typeofRelifValue = typeofRelifValue, others = lstOtherInformationModel
                        });
                    }
                }
            }
            catch (Exception e)
            {
                // The alert is posted to the main thread and not awaited. Any Compressor already
                // added before the failure stays in the shared list.
                Device.BeginInvokeOnMainThread(() => DisplayAlert("Alert", "The compressor data could not be read.", "OK"));
            }
        }

    }
}
