/*
 * Shows the process safety record of one equipment document from the local Couchbase Lite database
 * as a read-only page. The constructor fills fixed lookup lists, then GetData queries the
 * documents whose documentType equals the equipment name. It keeps the one whose document ID
 * equals the key and stores it as a Pump in the shared AppData.Process_SafetyInformation_Pump
 * list, saving its P&ID titles and ids in page fields. BindData then reads that shared list and,
 * only for the equipment name "Pump", writes each value into labels. It turns stored 1-based
 * numeric codes into text through the lookup lists and renders the extra name/value pairs as an
 * HTML table through getHtmlstring. OnAppearing and OnDisappearing toggle a connectivity element
 * and pair a MessagingCenter subscription with its removal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading.Tasks;
using Couchbase.Lite;
using Couchbase.Lite.Query;
using FFImageLoading;
using FFImageLoading.Forms;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalmeDex
{
    public partial class ProcessSaftyInformation : ContentPage
    {
        /// <summary>
        /// Equipment name passed to the constructor. GetData matches it against each document's
        /// documentType property, and BindData fills the pump section only when it is exactly
        /// "Pump".
        /// </summary>
        string Equipment = "";
        /// <summary>
        /// Document ID of the record to show. GetData compares it with each result's Meta.ID and
        /// keeps only the first match.
        /// </summary>
        string Key1 = "";
        /// <summary>
        /// One inner list of P&amp;ID titles per matched document that has a pAndId array, filled
        /// in GetData and handed to PandIdData.GetPidList in BindData together with the matching id
        /// list.
        /// </summary>
        List<List<string>> lst_lstPAndId_pandId = new List<List<string>>();
        /// <summary>
        /// One inner list of P&amp;ID ids per matched document, appended in the same step as the
        /// title list, so position k in both outer lists comes from the same document.
        /// </summary>
        List<List<string>> lst_lstPAndId_id = new List<List<string>>();
        /// <summary>
        /// Lookup tables for fields stored as 1-based numeric strings: BindData converts the stored
        /// value, subtracts one and indexes the list, so the order of entries set in the
        /// constructor must match the stored codes.
        /// </summary>
        List<string> typelist, servicelist, MotiveDriverlist, connctionTypelist, HeadUnitslist, DutyFlowUnitslist, MaxWorkingPressureunit, Temperaturelist, Viscositylist, MotorTypelist, Powerunitlist, Voltageunitlist;
        public ProcessSaftyInformation(string Key, string equipment)
        {
            // Must run before any named element such as lblPump_pandid is touched, because it
            // creates those elements from the XAML.
            InitializeComponent();
            Equipment = equipment;
            Key1 = Key;
            lblPump_pandid.Text = "P&ID: ";
            // Codes map as "1" to Centrifugal, "2" to Positive Displacement and "3" to Other. Only
            // "Other" gets the otherType text appended in BindData.
            typelist = new List<string>() { "Centrifugal", "Positive Displacement", "Other" };
            // Twelve entries: for example, a stored service of "6" shows Other, "9" Caustic and
            // "10" Acid, and those three get otherService appended in BindData.
            servicelist = new List<string>() { "Ammonia", "Ethylene Glycol", "Propylene Glycol", "Steam", "Water", "Other", "NG Condensate", "NG Liquids", "Caustic", "Acid", "Propane", "Butane" };
            // Only the first entry, Motor, makes BindData show the motor details section.
            MotiveDriverlist = new List<string>() { "Motor", "Engine", "Turbine" };
            connctionTypelist = new List<string>() { "Flange", "Threaded", "Weld-in-Line" };
            // Shared by inlet, outlet and head units, so a stored "2" turns each of those labels
            // into "(ft)".
            HeadUnitslist = new List<string>() { "in", "ft", "mm", "m" };
            DutyFlowUnitslist = new List<string>() { "lb/m", "lb/hr", "g/m", "g/hr", "kg/m", "kg/hr", "GPM" };
            // Shared by suction pressure, maximum pressure and minimum design pressure units. For
            // example, a stored "2" shows PSIG and "4" shows kPa.
            MaxWorkingPressureunit = new List<string>() { "PSIA", "PSIG", "Pa", "kPa", "ATM", "Torr", "in-Hg", "Bar", "mBar", "mm-hg", "mm-H₂O", "in-H₂O" };
            // Shared by the operating, minimum design and maximum operating temperature units: "1"
            // gives °C and "2" gives ℉.
            Temperaturelist = new List<string>() { "°C", "℉" };
            Viscositylist = new List<string>() { "cP", "cSt", "SSU" };
            MotorTypelist = new List<string>() { "DC", "AC", "Shunt", "Compound" };
            Powerunitlist = new List<string>() { "HP", "W", "KW" };
            Voltageunitlist = new List<string>() { "milivolts", "volts", "kilovolts" };
            // GetData must finish first because BindData reads the list that GetData rebuilds.
            // BindData is async void, so the constructor returns once BindData reaches its first
            // await, and the additional fields table is filled after construction.
            GetData();
            BindData();
        }

        /// <summary>
        /// Loads the selected equipment document into AppData.Process_SafetyInformation_Pump and
        /// collects its P&amp;ID lists. Every exception is swallowed, so a failed query leaves the
        /// page with an empty list rather than an error.
        /// </summary>
        public void GetData()
        {
            try
            {
                Title = "Process Safety Information";

                // Each result row has two columns. Column 0 is the whole document as a dictionary
                // keyed by the database name, and column 1 is the document ID selected through
                // Meta.ID.
                var query = QueryBuilder.Select(SelectResult.All(), SelectResult.Expression(Meta.ID))
                    .From(DataSource.Database(CouchbaseReplicator.database))
                    .Where(Expression.Property("documentType").EqualTo(Expression.String(Equipment)));

                try
                {
                    // AllResults materialises every matching row, so all documents of this
                    // documentType are read even though only one is kept.
                    List<Result> resultsPI = query.Execute().AllResults();

                    // The shared list is replaced before the loop. If Execute throws, the list
                    // stays empty and BindData then shows no pump data.
                    AppData.Process_SafetyInformation_Pump = new List<Pump>();
                    foreach (var pssdata in resultsPI)
                    {
                        List<FieldModel> addfieldsdata = new List<FieldModel>();
                        List<string> pandIDtitle = new List<string>();
                        List<string> pandIDids = new List<string>();
                        // Index 1 is the Meta.ID column from the select clause above. Changing the
                        // order of SelectResult items would change what this reads.
                        var idd1 = pssdata[1].ToString();
                        // Rows with another ID are skipped without reading any properties.
                        if (Key1 == idd1)
                        {
                            // Every property is read from the dictionary stored under the database
                            // name. GetString yields null for a missing key, so absent fields
                            // reach the labels as empty text.
                            var documenttype = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("documentType");
                            var tag_no = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("tagNo");
                            var pand_id = pssdata[CouchbaseReplicator.dbName].Dictionary.GetArray("pAndId");
                            var type = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("type");
                            var otherType = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("otherType");
                            var motiveDriver = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("motiveDriver");
                            var service = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("service");
                            var otherService = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("otherService");
                            var desc = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("text");
                            var location = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("location");
                            var driveType = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("driveType");
                            var operatingSpeed = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("operatingSpeed");
                            var operatingUnits = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("operatingUnits");
                            var designCapacity = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("designCapacity");
                            var designCapacityUnits = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("designCapacityUnits");
                            var head = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("head");
                            var headUnit = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("headUnit");
                            var minProcessTemp = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("minProcessTemp");
                            var minProcessTempUnits = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("minProcessTempUnits");
                            var maxProcessTemp = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("maxProcessTemp");
                            var maxProcessTempUnits = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("maxProcessTempUnits");
                            var maxProcessPress = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("maxProcessPress");
                            var maxProcessPressUnits = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("maxProcessPressUnits");
                            var typeofMinFlowBypass = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("typeofMinFlowBypass");
                            var outlet = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("outlet");
                            var outletUnits = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("outletUnits");
                            var inlet = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("inlet");
                            var inletUnits = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("inletUnits");
                            var desCode = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("desCode");
                            var connType = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("connType");
                            var dutyFlow = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("dutyFlow");
                            var dutyFlowUnits = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("dutyFlowUnits");
                            var viscosity = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("viscosity");
                            var viscosityUnits = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("viscosityUnits");
                            var suctionPressure = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("suctionPressure");
                            var suctionPressureUnits = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("suctionPressureUnits");
                            var opTemp = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("opTemp");
                            var opTempUnits = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("opTempUnits");
                            var specGravity = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("specGravity");
                            var maxPressure = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("maxPressure");
                            var maxPressureUnits = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("maxPressureUnits");
                            var minDesignTemperature = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("minDesignTemperature");
                            var minDesignTemperatureUnits = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("minDesignTemperatureUnits");
                            var minDesignPressure = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("minDesignPressure");
                            var minDesignPressureUnits = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("minDesignPressureUnits");
                            var maxOpTemp = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("maxOpTemp");
                            var maxOpTempUnits = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("maxOpTempUnits");
                            var impeller = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("impeller");
                            var shaftSleeve = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("shaftSleeve");
                            var casing = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("casing");
                            var stubShaft = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("stubShaft");
                            var flushLine = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("flushLine");
                            var sealType = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("sealType");
                            var manCode = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("manCode");
                            var springs = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("springs");
                            var rotatingHW = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("rotatingHW");
                            var rotatingFace = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("rotatingFace");
                            var statSeat = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("statSeat");
                            var secSeal = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("secSeal");
                            var manufacture = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("manufacture");
                            var model = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("model");
                            var yearManufactured = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("yearManufactured");
                            var serialNumber = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("serialNumber");
                            var maxWorkPress = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("maxWorkPress");
                            var maxWorkPressUnits = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("maxWorkPressUnits");
                            var maxWorkTemp = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("maxWorkTemp");
                            var maxWorkTempUnits = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("maxWorkTempUnits");
                            var maxSpeed = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("maxSpeed");
                            var maxSpeedUnits = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("maxSpeedUnits");
                            // GetBoolean yields false for a missing key, and bool.ToString gives
                            // "True" or "False". BindData compares against those exact strings.
                            var clockDir = pssdata[CouchbaseReplicator.dbName].Dictionary.GetBoolean("clockDir").ToString();
                            var counterclockDir = pssdata[CouchbaseReplicator.dbName].Dictionary.GetBoolean("counterclockDir").ToString();
                            var maxOilTemp = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("maxOilTemp");
                            var maxOilTempUnits = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("maxOilTempUnits");
                            var gearYes = pssdata[CouchbaseReplicator.dbName].Dictionary.GetBoolean("gearYes").ToString();
                            var gearMake = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("gearMake");
                            var gearRatio = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("gearRatio");
                            var gearModel = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("gearModel");
                            var gearSerialNumber = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("gearSerialNumber");
                            var invType = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("invType");
                            var lastOverHaul = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("lastOverHaul");
                            var manufactureMotor = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("manufactureMotor");
                            var nominatorType = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("nominatorType");
                            var modelMotor = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("modelMotor");
                            var yearManufacturedMotor = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("yearManufacturedMotor");
                            var serialNumberMotor = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("serialNumberMotor");
                            var frameSize = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("frameSize");
                            var speed = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("speed");
                            var speedUnit = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("speedUnit");
                            var power = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("power");
                            var powerUnit = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("powerUnit");
                            var voltage = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("voltage");
                            var voltageUnit = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("voltageUnit");
                            var fullLoadAmps = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("fullLoadAmps");
                            var fullLoadAmpsUnit = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("fullLoadAmpsUnit");
                            var frequency = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("frequency");
                            var frequencyUnit = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("frequencyUnit");
                            var beltSize = pssdata[CouchbaseReplicator.dbName].Dictionary.GetString("beltSize");
                            var singlePhase = pssdata[CouchbaseReplicator.dbName].Dictionary.GetBoolean("singlePhase").ToString();
                            var threePhase = pssdata[CouchbaseReplicator.dbName].Dictionary.GetBoolean("threePhase").ToString();
                            var others = pssdata[CouchbaseReplicator.dbName].Dictionary.GetArray("others");

                            // Without a pAndId array nothing is appended to either page-level
                            // list, so the two outer lists stay in step.
                            if (pand_id != null)
                            {
                                // The foreach cast requires every array element to be a
                                // dictionary. Any other element throws InvalidCastException, which
                                // the inner catch absorbs, and the pump is then never added.
                                foreach (DictionaryObject p_And_Id in pand_id)
                                {
                                    // Flattens the entry into key/value pairs so its keys can be
                                    // scanned in order. Keys other than pandID_Title and id are
                                    // ignored.
                                    var p_And_Id_List = p_And_Id.ToList();
                                    for (int t = 0; t < p_And_Id_List.Count; t++)
                                    {
                                        // Titles and ids go into separate lists in the order their
                                        // entries appear. An entry missing one of the keys shifts
                                        // the pairing between the two lists.
                                        if (p_And_Id_List[t].Key == "pandID_Title")
                                        {
                                            pandIDtitle.Add(p_And_Id_List[t].Value.ToString());
                                        }
                                        else if (p_And_Id_List[t].Key == "id")
                                        {
                                            pandIDids.Add(p_And_Id_List[t].Value.ToString());
                                        }
                                    }
                                }
                                // Appended once per matched document, after every entry has been
                                // scanned.
                                lst_lstPAndId_id.Add(pandIDids);
                                lst_lstPAndId_pandId.Add(pandIDtitle);

                            }
                            /*Additional fields -- start*/
                            var oth = others;
                            // Extra user-defined fields are optional. A null or empty array leaves
                            // addfieldsdata empty, which BindData treats as no extra fields.
                            if (oth != null && oth.Count > 0)
                            {
                                foreach (DictionaryObject oth1 in oth)
                                {
                                    // Each element of others is a dictionary. Its key/value pairs
                                    // are searched for the field name and then the value.
                                    var abc = oth1.ToList();
                                    string fieldname = "";
                                    string value = "";
                                    // Takes the first fieldname pair whose value is not null. A
                                    // null fieldname is skipped in case a later pair holds one.
                                    for (int i = 0; i < abc.Count; i++)
                                    {
                                        if (abc[i].Key == "fieldname")
                                        {
                                            if (abc[i].Value != null)
                                            {
                                                fieldname = abc[i].Value.ToString();
                                                break;
                                            }
                                        }
                                    }

                                    // Separate scan for the value, so the order of keys inside the
                                    // dictionary does not matter.
                                    for (int i = 0; i < abc.Count; i++)
                                    {
                                        if (abc[i].Key == "value")
                                        {
                                            if (abc[i].Value != null)
                                            {
                                                value = abc[i].Value.ToString();
                                                break;
                                            }
                                        }
                                    }
                                    // A missing name or value stays as the empty string, so every
                                    // dictionary in others still produces one row.
                                    FieldModel fm = new FieldModel()
                                    {
                                        fieldname = fieldname,
                                        value = value
                                    };
                                    // Rows keep the order of the stored array, which is the order
                                    // in which getAdditionalsfieldsHtmlRowsDataAsHtmlString writes
                                    // the table.
                                    addfieldsdata.Add(fm);
                                }
                            }
                            /*Additional fields -- end*/

                            Pump pump = new Pump()
                            {
                                tagNo = tag_no,
                                pAndId = pandIDtitle,
                                type = type,
                                otherType = otherType,
                                service = service,
                                otherService = otherService,
                                motiveDriver = motiveDriver,
                                text = desc,
                                location = location,
                                driveType = driveType,
                                operatingSpeed = operatingSpeed,
                                operatingUnits = operatingUnits,
                                designCapacity = designCapacity,
                                designCapacityUnits = designCapacityUnits,
                                head = head,
                                headUnit = headUnit,
                                minProcessTemp = minProcessTemp,
                                minProcessTempUnits = minProcessTempUnits,
                                maxProcessTemp = maxProcessTemp,
                                maxProcessTempUnits = maxProcessTempUnits,
                                maxProcessPress = maxProcessPress,
                                maxProcessPressUnits = maxProcessPressUnits,
                                typeofMinFlowBypass = typeofMinFlowBypass,
                                outlet = outlet,
                                outletUnits = outletUnits,
                                inlet = inlet,
                                inletUnits = inletUnits,
                                maxOpTemp = maxOpTemp,
                                maxOpTempUnits = maxOpTempUnits,
                                connType = connType,
                                desCode = desCode,
                                dutyFlow = dutyFlow,
                                dutyFlowUnit = dutyFlowUnits,
                                suctionPressure = suctionPressure,
                                suctionPressureUnits = suctionPressureUnits,
                                opTemp = opTemp,
                                opTempUnits = opTempUnits,
                                viscosity = viscosity,
                                viscosityUnits = viscosityUnits,
                                specGravity = specGravity,
                                maxPressure = maxPressure,
                                maxPressureUnits = maxPressureUnits,
                                minDesignPressure = minDesignPressure,
                                minDesignPressureUnits = minDesignPressureUnits,
                                minDesignTemperature = minDesignTemperature,
                                minDesignTemperatureUnits = minDesignTemperatureUnits,
                                impeller = impeller,
                                shaftSleeve = shaftSleeve,
                                casing = casing,
                                stubShaft = stubShaft,
                                flushLine = flushLine,
                                sealType = sealType,
                                manCode = manCode,
                                springs = springs,
                                rotatingHW = rotatingHW,
                                rotatingFace = rotatingFace,
                                statSeal = secSeal,
                                statSeat = statSeat,
                                manufacture = manufacture,
                                model = model,
                                yearManufactured = yearManufactured,
                                serialNumber = serialNumber,
                                maxWorkPress = maxWorkPress,
                                maxWorkPressUnits = maxWorkPressUnits,
                                maxWorkTemp = maxWorkTemp,
                                maxWorkTempUnits = maxWorkTempUnits,
                                maxSpeed = maxSpeed,
                                maxSpeedUnits = maxSpeedUnits,
                                clockDir = clockDir,
                                counterclockDir = counterclockDir,
                                maxOilTemp = maxOilTemp,
                                maxOilTempUnits = maxOilTempUnits,
                                gearYes = gearYes,
                                gearModel = gearModel,
                                gearMake = gearMake,
                                gearRatio = gearRatio,
                                gearSerialNumber = gearSerialNumber,
                                invType = invType,
                                lastOverHaul = lastOverHaul,
                                manufactureMotor = manufactureMotor,
                                modelMotor = modelMotor,
                                yearManufacturedMotor = yearManufacturedMotor,
                                serialNumberMotor = serialNumberMotor,
                                frameSize = frameSize,
                                mtype = nominatorType,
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
                                singlePhase = singlePhase,
                                threePhase = threePhase,
                                others = addfieldsdata
                            };
                            // The shared list is what BindData reads, and it holds at most this
                            // one pump.
                            AppData.Process_SafetyInformation_Pump.Add(pump);
                            // Stops at the first document whose ID matches, so duplicate IDs in
                            // the results are not added twice.
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {

                }
                // Hides the pump section by its XAML name. It runs even after a failed query
                // because it sits outside the inner try, and BindData makes the section visible
                // again only for "Pump".
                Pump.IsVisible = false;
            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Copies the loaded pump into the page labels. Any exception, for example from a
        /// non-numeric code or one outside a lookup list, stops the remaining assignments, and the
        /// finally block then hides the loading indicator.
        /// </summary>
        public async void BindData()
        {
            try
            {
                /*Start Data binding for Equipment type Pump*/
                if (Equipment == "Pump")
                {
                    // Shown before the count check, so a pump page with no matching document shows
                    // the section with its empty labels.
                    Pump.IsVisible = true;
                    if (AppData.Process_SafetyInformation_Pump.Count != 0)
                    {
                        // GetData adds at most one pump, so this loop runs zero or one time.
                        for (int i = 0; i < AppData.Process_SafetyInformation_Pump.Count; i++)
                        {
                            var pumpdata = AppData.Process_SafetyInformation_Pump[i];

                            Pump_tagno.Text = pumpdata.tagNo;
                            // The P&ID text comes from the shared P&ID data combined with the id
                            // and title lists collected in GetData.
                            var abc = PandIdData.GetPidList(AppData.pandIDdata, lst_lstPAndId_id, lst_lstPAndId_pandId);
                            Pump_Pid.Text = abc;

                            // Empty or null means the type was never set, so the label is left as
                            // it is. For example, type "3" gives typelist[2], shown as "Other("
                            // plus otherType plus ")".
                            if (!string.IsNullOrEmpty(pumpdata.type))
                            {
                                if (typelist[Convert.ToInt32(pumpdata.type) - 1] == "Other")
                                {
                                    Pump_Type1.Text = typelist[Convert.ToInt32(pumpdata.type) - 1] + "(" + pumpdata.otherType + ")";
                                }
                                else
                                {
                                    Pump_Type1.Text = typelist[Convert.ToInt32(pumpdata.type) - 1];
                                }
                            }

                            // Other, Acid and Caustic all append otherService in parentheses. For
                            // example, service "10" maps to servicelist[9] and shows "Acid(" plus
                            // otherService plus ")", while "4" shows Steam alone.
                            if (!string.IsNullOrEmpty(pumpdata.service))
                            {
                                if (servicelist[Convert.ToInt32(pumpdata.service) - 1] == "Other")
                                {
                                    Pump_Service.Text = servicelist[Convert.ToInt32(pumpdata.service) - 1] + "(" + pumpdata.otherService + ")";
                                }
                                else if (servicelist[Convert.ToInt32(pumpdata.service) - 1] == "Acid")
                                {
                                    Pump_Service.Text = servicelist[Convert.ToInt32(pumpdata.service) - 1] + "(" + pumpdata.otherService + ")";
                                }
                                else if (servicelist[Convert.ToInt32(pumpdata.service) - 1] == "Caustic")
                                {
                                    Pump_Service.Text = servicelist[Convert.ToInt32(pumpdata.service) - 1] + "(" + pumpdata.otherService + ")";
                                }
                                else
                                {
                                    Pump_Service.Text = servicelist[Convert.ToInt32(pumpdata.service) - 1];
                                }
                            }

                            Pump_Location.Text = pumpdata.location;
                            Pump_GeneralDescription.Text = pumpdata.text;
                            // Motor details appear only for code "1" (Motor). Codes "2" and "3"
                            // hide them, and an empty code leaves the section's visibility
                            // unchanged.
                            if (!string.IsNullOrEmpty(pumpdata.motiveDriver))
                            {
                                Pump_MotiveDriver.Text = MotiveDriverlist[Convert.ToInt32(pumpdata.motiveDriver) - 1];
                                if (MotiveDriverlist[Convert.ToInt32(pumpdata.motiveDriver) - 1] == "Motor")
                                {
                                    PumpMotodata.IsVisible = true;
                                }
                                else
                                {
                                    PumpMotodata.IsVisible = false;
                                }
                            }
                            Pump_Manufacturer.Text = pumpdata.manufacture;
                            Pump_Model.Text = pumpdata.model;
                            Pump_YearManufactured.Text = pumpdata.yearManufactured;
                            Pump_SerialNumber.Text = pumpdata.serialNumber;

                            // Only the clockwise flag is checked. Since a missing flag reads as
                            // "False", a document without it shows Counter Clockwise.
                            if (pumpdata.clockDir == "True")
                            {
                                Pump_Direction_Rotation.Text = "Clockwise";
                            }
                            else if (pumpdata.clockDir == "False")
                            {
                                Pump_Direction_Rotation.Text = "Counter Clockwise";
                            }
                            Pump_Design_Code.Text = pumpdata.designCapacity;
                            // For example, connType "3" maps to connctionTypelist[2],
                            // Weld-in-Line.
                            if (!string.IsNullOrEmpty(pumpdata.connType))
                            {
                                Pump_Connection_Type.Text = connctionTypelist[Convert.ToInt32(pumpdata.connType) - 1];
                            }
                            Pump_Design_Code.Text = pumpdata.desCode;
                            Pump_Inlet.Text = pumpdata.inlet;
                            // The unit goes into the caption label, not the value. For example,
                            // inletUnits "3" gives "Inlet(mm):".
                            if (!string.IsNullOrEmpty(pumpdata.inletUnits))
                            {
                                PumpInlet.Text = "Inlet(" + HeadUnitslist[Convert.ToInt32(pumpdata.inletUnits) - 1] + "):";
                            }
                            Pump_Outlet.Text = pumpdata.outlet;
                            if (!string.IsNullOrEmpty(pumpdata.outletUnits))
                            {
                                PumpOutlet.Text = "Outlet(" + HeadUnitslist[Convert.ToInt32(pumpdata.outletUnits) - 1] + "):";
                            }
                            Pump_DutyFlow.Text = pumpdata.dutyFlow;
                            // For example, a dutyFlowUnit of "7" maps to DutyFlowUnitslist[6] and
                            // gives "Duty Flow(GPM):".
                            if (!string.IsNullOrEmpty(pumpdata.dutyFlowUnit))
                            {
                                DutyFlow.Text = "Duty Flow(" + DutyFlowUnitslist[Convert.ToInt32(pumpdata.dutyFlowUnit) - 1] + "):";
                            }
                            Pump_Head.Text = pumpdata.head;
                            if (!string.IsNullOrEmpty(pumpdata.headUnit))
                            {
                                Head.Text = "Head(" + HeadUnitslist[Convert.ToInt32(pumpdata.headUnit) - 1] + "):";
                            }
                            Pump_Suction_Pressure.Text = pumpdata.suctionPressure;
                            // For example, suctionPressureUnits "1" gives "Suction
                            // Pressure(PSIA):".
                            if (!string.IsNullOrEmpty(pumpdata.suctionPressureUnits))
                            {
                                Suction_Pressure.Text = "Suction Pressure(" + MaxWorkingPressureunit[Convert.ToInt32(pumpdata.suctionPressureUnits) - 1] + "):";
                            }
                            Pump_Operating_Temperature.Text = pumpdata.opTemp;
                            // For example, opTempUnits "1" gives "Operating Temperature(°C):". Any
                            // code above 2 falls outside Temperaturelist and throws.
                            if (!string.IsNullOrEmpty(pumpdata.opTempUnits))
                            {
                                Operating_Temperature.Text = "Operating Temperature(" + Temperaturelist[Convert.ToInt32(pumpdata.opTempUnits) - 1] + "):";
                            }
                            Pump_Viscosity.Text = pumpdata.viscosity;
                            // Viscosity codes run from "1" (cP) to "3" (SSU).
                            if (!string.IsNullOrEmpty(pumpdata.viscosityUnits))
                            {
                                Viscosity.Text = "Viscosity(" + Viscositylist[Convert.ToInt32(pumpdata.viscosityUnits) - 1] + "):";
                            }
                            Pump_Specific_Gravity.Text = pumpdata.specGravity;
                            Pump_Maximum_Pressure.Text = pumpdata.maxPressure;
                            if (!string.IsNullOrEmpty(pumpdata.maxPressureUnits))
                            {
                                Maximum_Pressure.Text = "Maximum Pressure(" + MaxWorkingPressureunit[Convert.ToInt32(pumpdata.maxPressureUnits) - 1] + "):";
                            }

                            Pump_Minimum_Design_Temperature.Text = pumpdata.minDesignTemperature;
                            if (!string.IsNullOrEmpty(pumpdata.minDesignTemperatureUnits))
                            {
                                Minimum_Design_Temperature.Text = "Minimum Design Temperature(" + Temperaturelist[Convert.ToInt32(pumpdata.minDesignTemperatureUnits) - 1] + "):";
                            }
                            Pump_MinimumDesignPressure.Text = pumpdata.minDesignPressure;
                            if (!string.IsNullOrEmpty(pumpdata.minDesignPressureUnits))
                            {
                                Minimum_Design_Pressure.Text = "Minimum Design Pressure(" + MaxWorkingPressureunit[Convert.ToInt32(pumpdata.minDesignPressureUnits) - 1] + "):";
                            }
                            Pump_Maximum_Operating_Temperature.Text = pumpdata.maxOpTemp;
                            if (!string.IsNullOrEmpty(pumpdata.maxOpTempUnits))
                            {
                                Maximum_Operating_Temperature.Text = "Maximum Operating Temperature(" + Temperaturelist[Convert.ToInt32(pumpdata.maxOpTempUnits) - 1] + "):";
                            }

                            Pump_Impeller_Material.Text = pumpdata.impeller;
                            Pump_Shaft_Sleeve_Material.Text = pumpdata.shaftSleeve;
                            Pump_Casing_Material.Text = pumpdata.casing;
                            Pump_Stub_Shaft_Material.Text = pumpdata.stubShaft;
                            Pump_Flush_Line.Text = pumpdata.flushLine;
                            Pump_Seal_Type.Text = pumpdata.sealType;
                            Pump_Manufacture_Code.Text = pumpdata.manCode;
                            Pump_Spring_Material.Text = pumpdata.springs;
                            Pump_Rotating_Hardware_Material.Text = pumpdata.rotatingHW;
                            Pump_Rotating_Face_Material.Text = pumpdata.rotatingFace;
                            Pump_Stationary_Seat_Material.Text = pumpdata.statSeat;
                            Pump_Stationary_Seal_Material.Text = pumpdata.statSeal;

                            Pump_MaximumSpeed.Text = pumpdata.maxSpeed;
                            // This unit is shown as stored, without a lookup, and is written even
                            // when it is empty, giving "Maximum Speed ():".
                            Maximum_Speed.Text = "Maximum Speed (" + pumpdata.maxSpeedUnits + "):";

                            // The gearbox details are shown only when the stored flag was true. A
                            // missing flag reads as "False" and hides them.
                            if (pumpdata.gearYes == "True")
                            {
                                GearboxModel.IsVisible = true;
                            }
                            else
                            {
                                GearboxModel.IsVisible = false;
                            }

                            // Displays the flag's text form directly, that is "True" or "False".
                            Pump_GearBox.Text = pumpdata.gearYes;
                            Pump_gearRatio.Text = pumpdata.gearRatio;
                            Pump_gearboxsrNO.Text = pumpdata.gearSerialNumber;
                            Pump_gearboxModel.Text = pumpdata.gearModel;
                            Pump_GearboxMake.Text = pumpdata.gearMake;

                            Pump_Manufacturer_Motor.Text = pumpdata.manufactureMotor;
                            Pump_Inverter_Type.Text = pumpdata.invType;
                            Pump_Last_OverHaul.Text = pumpdata.lastOverHaul;
                            Pump_MotorFrameSize.Text = pumpdata.frameSize;
                            // For example, mtype "2" maps to MotorTypelist[1] and shows AC. The
                            // value comes from the document's nominatorType property.
                            if (!string.IsNullOrEmpty(pumpdata.mtype))
                            {
                                Pump_MotorType.Text = MotorTypelist[Convert.ToInt32(pumpdata.mtype) - 1];
                            }
                            Pump_Speed.Text = pumpdata.speed;
                            // The speed unit is shown as stored, with no lookup.
                            PumpSpeed.Text = "Speed(" + pumpdata.speedUnit + "):";
                            Pump_Power.Text = pumpdata.power;
                            if (!string.IsNullOrEmpty(pumpdata.powerUnit))
                            {
                                PumpPower.Text = "Power(" + pumpdata.powerUnit + "):";
                                // For example, powerUnit "3" maps to Powerunitlist[2] and gives
                                // "Power(KW):".
                                PumpPower.Text = "Power(" + Powerunitlist[Convert.ToInt32(pumpdata.powerUnit) - 1] + "):";
                            }
                            Pump_Voltage.Text = pumpdata.voltage;
                            // For example, voltageUnit "2" gives "Voltage(volts):".
                            if (!string.IsNullOrEmpty(pumpdata.voltageUnit))
                            {
                                PumpVoltage.Text = "Voltage(" + Voltageunitlist[Convert.ToInt32(pumpdata.voltageUnit) - 1] + "):";
                            }
                            Pump_FullLoadAmps.Text = pumpdata.fullLoadAmps;
                            // The full load amps and frequency units are shown as stored, with no
                            // lookup.
                            PumpFullLoadAmps.Text = "Full Load Amps(" + pumpdata.fullLoadAmpsUnit + "):";

                            // Single phase takes precedence if both flags are true. If neither is
                            // true, the phase label keeps its previous text.
                            if (pumpdata.singlePhase == "True")
                            {
                                Pump_Phase.Text = "Single Phase";
                            }
                            else if (pumpdata.threePhase == "True")
                            {
                                Pump_Phase.Text = "Three Phase";
                            }


                            Pump_Frequency.Text = pumpdata.frequency;
                            PumpFrequency.Text = "Frequency(" + pumpdata.frequencyUnit + "):";
                            // GetData always builds a list for others, so only its count decides
                            // whether the table or nothing is shown.
                            if (pumpdata.others.Count > 0)
                            {
                                /*Additional fields -- start*/
                                layoutIndicator.IsVisible = true;
                                // The indicator stays up through the short delay and is turned off
                                // in the finally block once binding ends.
                                actInd.IsRunning = true;
                                actInd.IsEnabled = true;
                                // Yields control, which is also where the constructor's call to
                                // BindData returns, and resumes after 700 ms to build the table.
                                await Task.Delay(700);
                                // Returns a full HTML document, or null if building it threw.
                                var html = getHtmlstring(pumpdata.others);
                                webViewAdditionFields.BackgroundColor = Color.Transparent;
                                List<string> addFieldsdata = new List<string>();
                                addFieldsdata.Add(html);
                                // The control takes a collection, so the whole table is passed as
                                // a single item.
                                webViewAdditionFields.ItemsSource = addFieldsdata;
                            }
                            else
                            {
                                // With no extra fields the table control is hidden, not left
                                // empty.
                                webViewAdditionFields.IsVisible = false;
                            }
                            /*Additional fields -- end*/
                        }
                    }

                }
                /*End Data binding for Equipment type Pump*/
            }
            catch (Exception e)
            {

            }
            finally
            {
                // Runs on success, on a swallowed exception and when the equipment is not "Pump",
                // so the indicator is always cleared when this method ends.
                layoutIndicator.IsVisible = false;
                actInd.IsRunning = false;
                actInd.IsEnabled = false;
            }
        }

        /// <summary>
        /// Wraps the rows from getAdditionalsfieldsHtmlRowsDataAsHtmlString in a complete HTML page
        /// with a bordered full-width table. It returns null only if building the string throws.
        /// </summary>
        private string getHtmlstring(List<FieldModel> fieldsdata)
        {
            string html_data = null;
            string fields = string.Empty;
            string name = string.Empty;
            var Platform = Device.OS;

            try
            {
                // May be null when the list is empty. Concatenating null below adds nothing, so
                // the page then has an empty table.
                fields = getAdditionalsfieldsHtmlRowsDataAsHtmlString(fieldsdata);

                // Collapsed single borders and 2px padding are set once in the style block and
                // apply to every row.
                html_data = "<!DOCTYPE html><html style='font-family:Arial'><head><style>table {border-collapse:collapse;width: 100 %;}td, th {border:1px solid #dddddd;text-align: left;padding: 2px;}</style> </head> <body> <table style='width:100%' cellpadding = '0' cellspacing = '0'>" + fields + " </ table ></ body ></ html >";
            }
            catch (Exception e)
            {
            }
            // Null here reaches BindData as the single item bound to the table control.
            return html_data;
        }

        /// <summary>
        /// Builds one table row per field, with the name in the first cell and the value in the
        /// second, in list order.
        /// </summary>
        private string getAdditionalsfieldsHtmlRowsDataAsHtmlString(List<FieldModel> models)
        {
            string fields = null;
            string name = "";
            string value = "";
            StringBuilder htmlcode = new StringBuilder();
            // This initial row uses the empty name and value and is replaced inside the loop
            // before any append, so it never reaches the output.
            string code = "<tr><td align=\"left\"> " + name + "</td><td align=\"left\"> " + value + "</td></tr>";
            try
            {
                foreach (var model in models)
                {
                    // Both cells are HTML-encoded, so a field name such as "A<B" is written as
                    // "A&lt;B" and cannot open a tag inside the table.
                    name = System.Net.WebUtility.HtmlEncode(model.fieldname);
                    value = System.Net.WebUtility.HtmlEncode(model.value);
                    code = "<tr><td align=\"left\"> " + name + "</td><td align=\"left\"> " + value + "</td></tr>";
                    htmlcode.Append(code);
                    // Updated after every append, so it always holds all rows so far. With an
                    // empty list the loop never runs and the method returns null.
                    fields = htmlcode.ToString();
                }
            }
            catch
            {
            }
            return fields;
        }
        #region Event
        /// <summary>
        /// Runs each time the page is shown. It refreshes the P&amp;ID caption, sets the
        /// connectivity element once, and registers for connection-change messages from App.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            lblPump_pandid.Text = "P&ID: ";

            // The element named test is visible only while the device reports no connection. The
            // check is made once per appearance, not kept up to date.
            if (CrossConnectivity.Current.IsConnected)
            {
      
                test.IsVisible = false;

            }
            else
            {
             
                test.IsVisible = true;
            }
            MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", async sender =>
            {
              
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Removes the subscription made in OnAppearing, so each time the page is shown it
            // holds a single registration rather than one per appearance.
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
        }
        #endregion Event
    }
}
