/*
 * Shows one air handler's process safety information on a page. The constructor fills lookup lists
 * of option labels. GetData then queries the Couchbase Lite database for documents whose
 * documentType equals the equipment string. It keeps only the document whose ID equals the key and
 * copies its fields into an AirHandler in the shared AppData.Process_SafetyInformation_AirHandler
 * list. BindData reads that shared list and fills the page's labels, turning stored 1-based codes
 * into labels through the lookup lists, and shows any free-form "others" fields as an HTML table.
 * GetData must run before BindData, and both methods swallow every exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Newtonsoft.Json.Linq;

using XLabs.Forms.Mvvm;
using Couchbase.Lite;
using Couchbase.Lite.Query;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;

namespace ZalmeDex
{
    [XamlFilePath("PSIAirHandler.xaml")]
    public partial class PSIAirHandler : ContentPage
    {
        /// <summary>
        /// These lookup lists turn numeric codes stored in the document into display text, and the
        /// codes count from 1. Code "1" is read from index 0, so driveType "2" shows "Direct".
        /// Reordering, inserting or removing an entry changes how every stored code is shown.
        /// </summary>
        List<String> driveTypelist;
        List<String> HeatTransferMediaTypeTypelist;
        List<String> HeatTransferCapacitylist;
        List<String> Voltageunitlist;
        List<String> Powerunitlist;
        List<String> MotorTypelist;
        List<String> Temperaturelist;
        List<String> DesignValuelist;
        List<String> DeforestTypelist;
        List<String> MaxWorkingPressureunit;

        String pandID_Id = "";
        /// <summary>
        /// These two lists run in parallel. Each matching document that has a pAndId array adds one
        /// inner list of titles here and one inner list of ids below. Both are passed together to
        /// PandIdData.GetPidList to build the P&amp;ID text.
        /// </summary>
        List<List<string>> lst_lstPAndId_pandId = new List<List<string>>();
        List<List<string>> lst_lstPAndId_id = new List<List<string>>();
        /// <summary>
        /// Equipment is matched against each document's documentType in GetData. BindData only
        /// fills the page when it equals "AirHandler".
        /// </summary>
        String Equipment = "";
        /// <summary>
        /// Key1 is the document ID to show. GetData skips every queried document whose Meta.ID
        /// differs from it.
        /// </summary>
        String Key1 = "";
        /// <summary>
        /// InitializeComponent must run first, because the named labels used below are null until
        /// it runs. The lookup lists must be filled before BindData, since BindData indexes into
        /// them.
        /// </summary>
        public PSIAirHandler(String Key, String equipment)
        {
            InitializeComponent();
            Equipment = equipment;
            Key1 = Key;
            lbl_ah_pid.Text = "P&ID: ";
            
            driveTypelist = new List<string>();
            driveTypelist.Add("Belt");
            driveTypelist.Add("Direct");

            HeatTransferMediaTypeTypelist = new List<string>();
            HeatTransferMediaTypeTypelist.Add("Ammonia");
            HeatTransferMediaTypeTypelist.Add("Ethlene Glycol");
            HeatTransferMediaTypeTypelist.Add("Propylene Glycol");
            HeatTransferMediaTypeTypelist.Add("Stream");
            HeatTransferMediaTypeTypelist.Add("Water");
            // "Other" is at index 6, so refrigerantType "7" maps to it. BindData compares the
            // label text with "Other" to append refrigerantTypeOther, so renaming this entry turns
            // that off.
            HeatTransferMediaTypeTypelist.Add("N/A");
            HeatTransferMediaTypeTypelist.Add("Other");

            

            HeatTransferCapacitylist = new List<string>();
            HeatTransferCapacitylist.Add("BTU");
            HeatTransferCapacitylist.Add("J");
            HeatTransferCapacitylist.Add("W");
            HeatTransferCapacitylist.Add("KW");
            HeatTransferCapacitylist.Add("kWh");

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


            Temperaturelist = new List<string>();
            Temperaturelist.Add("°C");
            Temperaturelist.Add("℉");


            DesignValuelist = new List<string>();
            DesignValuelist.Add("m³");
            DesignValuelist.Add("cm³");
            DesignValuelist.Add("ft³");
            DesignValuelist.Add("in³");

            DeforestTypelist = new List<string>();
            DeforestTypelist.Add("Air");
            DeforestTypelist.Add("Water");
            DeforestTypelist.Add("Hot Gas");
            DeforestTypelist.Add("Electric");
            DeforestTypelist.Add("N/A");

            // These twelve pressure units take codes "1" through "12". A stored code outside that
            // range makes BindData throw, and its catch then stops the rest of the labels from
            // being filled.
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
            // GetData fills the shared list synchronously, and BindData reads it right after.
            // BindData is async void, so the constructor returns once BindData first awaits, and
            // the code after the await runs later on the page.
            GetData();
            BindData();
        }

       

        public void GetData()
        {
            this.Title = "Process Safety Information";
            // The query selects all properties plus Meta.ID. In each result row, the document's
            // properties sit under the database name and the ID sits at index 1. That is why
            // item[CouchbaseReplicator.dbName] and item[1] are used below.
            var query = QueryBuilder.Select(SelectResult.All(), SelectResult.Expression(Meta.ID))
               .From(DataSource.Database(CouchbaseReplicator.database))
               .Where(Expression.Property("documentType").EqualTo(Expression.String(Equipment)));

            // Any exception in this block is caught and ignored. The shared list then keeps only
            // the records added before the failure, and BindData shows those or nothing.
            try
            {
                var result = query.Execute().AllResults();
                // Replacing the shared list here drops records left by any earlier page. BindData
                // then sees only what this query added.
                AppData.Process_SafetyInformation_AirHandler = new List<AirHandler>();
                foreach (var item in result)
                {


                    List<FieldModel> lstFieldModel = new List<FieldModel>();
                    List<String> listPandId_title = new List<string>();
                    List<String> listPandId_id = new List<string>();
                    // The query returns every document of this equipment type. Filtering by ID
                    // here means only the document whose Meta.ID equals Key1 becomes an
                    // AirHandler.
                    String id = item[1].ToString();
                    if (Key1 == id)
                    {
                        var tagNo = item[CouchbaseReplicator.dbName].Dictionary.GetString("tagNo");
                        ArrayObject pAndId = item[CouchbaseReplicator.dbName].Dictionary.GetArray("pAndId");
                        // When the document has no pAndId array, nothing is added to the nested
                        // lists. The record's pAndId then stays the empty title list created
                        // above.
                        if (pAndId != null)
                        {
                            listPandId_title = new List<string>();
                            listPandId_id = new List<string>();
                            foreach (var itemPAndId in pAndId)
                            {
                                // Each pAndId entry is cast to DictionaryObject, and an element of
                                // another type throws an InvalidCastException into the outer
                                // catch. Titles and ids are gathered in key order. An entry
                                // missing one of the two keys makes the title and id lists differ
                                // in length.
                                List<KeyValuePair<string, object>> lstPandID = ((DictionaryObject)itemPAndId).ToList();
                                for (int i1 = 0; i1 < lstPandID.Count; i1++)
                                {
                                    if (lstPandID[i1].Key == "pandID_Title")
                                    {

                                        listPandId_title.Add(lstPandID[i1].Value.ToString());

                                    }
                                    else if (lstPandID[i1].Key == "id")
                                    {
                                        listPandId_id.Add(lstPandID[i1].Value.ToString());
                                    }
                                }
                            }

                            lst_lstPAndId_id.Add(listPandId_id);
                            lst_lstPAndId_pandId.Add(listPandId_title);
                        }


                        // Each GetString call reads one stored property, yielding null when the
                        // key is absent. BindData's IsNullOrEmpty checks guard against that null
                        // before a code is looked up.
                        var refrigerantType = item[CouchbaseReplicator.dbName].Dictionary.GetString("refrigerantType");
                        var refrigerantTypeOther = item[CouchbaseReplicator.dbName].Dictionary.GetString("refrigerantTypeOther");



                        var driveType = item[CouchbaseReplicator.dbName].Dictionary.GetString("driveType");

                        var beltSize = item[CouchbaseReplicator.dbName].Dictionary.GetString("beltSize");
                        var text = item[CouchbaseReplicator.dbName].Dictionary.GetString("text");


                        var manufacturer = item[CouchbaseReplicator.dbName].Dictionary.GetString("manufacture");
                        var model = item[CouchbaseReplicator.dbName].Dictionary.GetString("model");
                        var yearManufactured = item[CouchbaseReplicator.dbName].Dictionary.GetString("yearManufactured");
                        var serialNumber = item[CouchbaseReplicator.dbName].Dictionary.GetString("serialNumber");
                        var maxWorkPress = item[CouchbaseReplicator.dbName].Dictionary.GetString("maxWorkingPressure");
                        var maxWorkPressUnits = item[CouchbaseReplicator.dbName].Dictionary.GetString("maxWorkingPressureUnits");
                        var maxWorkTemp = item[CouchbaseReplicator.dbName].Dictionary.GetString("maxworkingTemperature");
                        var maxWorkTempUnits = item[CouchbaseReplicator.dbName].Dictionary.GetString("maxWorkingTemperatureUnits");

                        var deforestType = item[CouchbaseReplicator.dbName].Dictionary.GetString("defrosttype");
                        var designAirFlow = item[CouchbaseReplicator.dbName].Dictionary.GetString("designAirRate");
                        var designAirFlowUnits = item[CouchbaseReplicator.dbName].Dictionary.GetString("designAirRateUnits");
                        var totalInternalValume = item[CouchbaseReplicator.dbName].Dictionary.GetString("totalInternalVol");
                        var totalInternalVolUnits = item[CouchbaseReplicator.dbName].Dictionary.GetString("totalInternalVolUnits");
                        var maxHeatInput = item[CouchbaseReplicator.dbName].Dictionary.GetString("maxHeatIp");
                        var maxHeatInputUnits = item[CouchbaseReplicator.dbName].Dictionary.GetString("maxHeatIpUnits");

                        var manufactureMotor = item[CouchbaseReplicator.dbName].Dictionary.GetString("manufactureMotor");
                        var modelMotor = item[CouchbaseReplicator.dbName].Dictionary.GetString("modelMotor");


                        // mtype holds the motor type code that BindData maps through
                        // MotorTypelist.
                        var mtype = item[CouchbaseReplicator.dbName].Dictionary.GetString("type");
                        var yearManufacturedMotor = item[CouchbaseReplicator.dbName].Dictionary.GetString("yearManufacturedMotor");
                        var serialNumberMotor = item[CouchbaseReplicator.dbName].Dictionary.GetString("serialNumberMotor");
                        var frameSize = item[CouchbaseReplicator.dbName].Dictionary.GetString("frameSize");
                        var mmtype = item[CouchbaseReplicator.dbName].Dictionary.GetString("type");


                        var speed = item[CouchbaseReplicator.dbName].Dictionary.GetString("speed");
                        var speedUnit = item[CouchbaseReplicator.dbName].Dictionary.GetString("speedUnit");
                        var power = item[CouchbaseReplicator.dbName].Dictionary.GetString("power");
                        var powerUnit = item[CouchbaseReplicator.dbName].Dictionary.GetString("powerUnit");
                        var voltage = item[CouchbaseReplicator.dbName].Dictionary.GetString("voltage");
                        var voltageUnit = item[CouchbaseReplicator.dbName].Dictionary.GetString("voltageUnit");
                        var fullLoadAmps = item[CouchbaseReplicator.dbName].Dictionary.GetString("fullLoadAmps");
                        var fullLoadAmpsUnit = item[CouchbaseReplicator.dbName].Dictionary.GetString("fullLoadAmpsUnit");
                        var frequency = item[CouchbaseReplicator.dbName].Dictionary.GetString("frequency");
                        var frequencyUnit = item[CouchbaseReplicator.dbName].Dictionary.GetString("frequencyUnit");
                        // GetBoolean gives false for a missing key. ToString then yields "True" or
                        // "False", and BindData compares with the exact string "True".
                        var singlePhase = item[CouchbaseReplicator.dbName].Dictionary.GetBoolean("singlePhase").ToString();
                        var threePhase = item[CouchbaseReplicator.dbName].Dictionary.GetBoolean("threePhase").ToString();




                        // Each "others" entry is expected to be a dictionary with "fieldname" and
                        // "value" keys. The two loops below take the first non-null value for each
                        // key. A missing or null key leaves that part as "", so {fieldname:"Coil",
                        // value:3} becomes a FieldModel of "Coil" and "3".
                        ArrayObject others = item[CouchbaseReplicator.dbName].Dictionary.GetArray("others");

                        if (others != null && others.Count > 0)
                        {
                            foreach (var itemson in others)
                            {
                                List<KeyValuePair<string, object>> lstOther = ((DictionaryObject)itemson).ToList();
                                string field = "";
                                string value = "";
                                for (int i1 = 0; i1 < lstOther.Count; i1++)
                                {
                                    if (lstOther[i1].Key == "fieldname")
                                    {
                                        if (lstOther[i1].Value != null)
                                        {
                                            field = lstOther[i1].Value.ToString();
                                            break;
                                        }
                                    }
                                }
                                for (int i1 = 0; i1 < lstOther.Count; i1++)
                                {
                                    if (lstOther[i1].Key == "value")
                                    {
                                        if (lstOther[i1].Value != null)
                                        {
                                            value = lstOther[i1].Value.ToString();
                                            break;
                                        }
                                    }
                                }
                                FieldModel f = new FieldModel
                                {
                                    fieldname = field,
                                    value = value,
                                };
                                lstFieldModel.Add(f);
                            }

                        }

                        // One AirHandler is added per document that passes the ID filter, so the
                        // list usually holds zero or one entry. Its others list is never null,
                        // because lstFieldModel is created for every document.
                        AppData.Process_SafetyInformation_AirHandler.Add(new AirHandler
                        {
                            tagNo = tagNo,
                            pAndId = listPandId_title,
                            refrigerantType = refrigerantType,
                            refrigerantTypeOther = refrigerantTypeOther,

                            driveType = driveType,
                            beltSize = beltSize,
                            text = text,
                            manufacturer = manufacturer,
                            model = model,
                            yearManufactured = yearManufactured,
                            serialNumber = serialNumber,
                            maxWorkTemp = maxWorkTemp,
                            maxWorkTempUnits = maxWorkTempUnits,
                            maxWorkPress = maxWorkPress,
                            maxWorkPressUnits = maxWorkPressUnits,
                            deforestType = deforestType,
                            designAirFlow = designAirFlow,
                            totalInternalValume = totalInternalValume,
                            totalInternalVolUnits = totalInternalVolUnits,
                            maxHeatInput = maxHeatInput,
                            maxHeatInputUnits = maxHeatInputUnits,
                            manufactureMotor = manufactureMotor,
                            modelMotor = modelMotor,
                            yearManufacturedMotor = yearManufacturedMotor,
                            serialNumberMotor = serialNumberMotor,
                            mtype = mtype,
                            frameSize = frameSize,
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
                            singlePhase = singlePhase,
                            threePhase = threePhase,
                            others = lstFieldModel
                        });

                    }
                }
            }
            catch (Exception ex)
            {

            }

        }

        /// <summary>
        /// BindData writes the same labels for each record in the loop, so when several records
        /// exist the last one's values stay on screen. Label-mapping failures are caught, and the
        /// finally block always hides the busy indicator.
        /// </summary>
        public async void BindData()
        {
            try
            {
                if (Equipment == "AirHandler")
                {
                    for (int i = 0; i < AppData.Process_SafetyInformation_AirHandler.Count; i++)
                    {
                        AirHandler airhandlerdata = AppData.Process_SafetyInformation_AirHandler[i];
                        AirHandler_tagno.Text = airhandlerdata.tagNo;
                        // GetPidList receives every P&ID list gathered by GetData, not just the
                        // one belonging to this record. Its result is therefore the same on each
                        // pass of the loop.
                        AirHandler_Pid.Text = PandIdData.GetPidList(AppData.pandIDdata, lst_lstPAndId_id, lst_lstPAndId_pandId);
                        if (!String.IsNullOrEmpty(airhandlerdata.refrigerantType))
                        {
                            // Stored codes are 1-based, so refrigerantType "5" reads index 4,
                            // "Water". A non-numeric code throws a FormatException, and a code of
                            // 0 or above the list's size throws an out-of-range exception. Either
                            // one jumps to the catch, and the labels after it keep their designer
                            // text.
                            AirHandler_RefrigerantType.Text = HeatTransferMediaTypeTypelist[Convert.ToInt32(airhandlerdata.refrigerantType) - 1];
                            // For the "Other" choice, the free text is appended in brackets, for
                            // example "Other(R-22)".
                            if (AirHandler_RefrigerantType.Text == "Other")
                                AirHandler_RefrigerantType.Text += "(" + airhandlerdata.refrigerantTypeOther + ")";
                        }
                        AirHandler_GeneralDescription.Text = airhandlerdata.text;
                        if (!String.IsNullOrEmpty(airhandlerdata.driveType))
                            AirHandler_Drive_Type.Text = driveTypelist[Convert.ToInt32(airhandlerdata.driveType) - 1];
                        AirHandler_BeltSize.Text = airhandlerdata.beltSize;
                        AirHandler_Manufacturer.Text = airhandlerdata.manufacturer;
                        AirHandler_Model.Text = airhandlerdata.model;
                        AirHandler_YearManufactured.Text = airhandlerdata.yearManufactured;
                        AirHandler_SerialNumber.Text = airhandlerdata.serialNumber;
                        AirHandler_MaxWorkingPressure.Text = airhandlerdata.maxWorkPress;
                        // The unit becomes part of the caption rather than the value. With
                        // maxWorkPressUnits "2", the label reads "Maximum Working Pressure
                        // (PSIG):".
                        if (!String.IsNullOrEmpty(airhandlerdata.maxWorkPressUnits))
                            AirHandler_MaxWorkingPressure_Unit.Text = "Maximum Working Pressure (" + MaxWorkingPressureunit[Convert.ToInt32(airhandlerdata.maxWorkPressUnits) - 1] + "):";
                        AirHandler_MaxWorkingTemperature.Text = airhandlerdata.maxWorkTemp;
                        if (!String.IsNullOrEmpty(airhandlerdata.maxWorkTempUnits))
                            AirHandler_MaxWorkingTemperature_Unit.Text = "Maximum Working Temperature (" + Temperaturelist[Convert.ToInt32(airhandlerdata.maxWorkTempUnits) - 1] + "):";
                        if (!String.IsNullOrEmpty(airhandlerdata.deforestType))
                            AirHandler_DefrostType.Text = DeforestTypelist[Convert.ToInt32(airhandlerdata.deforestType) - 1];
                        AirHandler_DesignAirFlow.Text = airhandlerdata.designAirFlow;
                        AirHandler_TotalInternalVolume.Text = airhandlerdata.totalInternalValume;
                        if (!String.IsNullOrEmpty(airhandlerdata.totalInternalVolUnits))
                            AirHandler_TotalInternalVolume_Unit.Text = "Total Internal Volume (" + DesignValuelist[Convert.ToInt32(airhandlerdata.totalInternalVolUnits) - 1] + "):";
                        AirHandler_MaxHeatInput.Text = airhandlerdata.maxHeatInput;
                        if (!String.IsNullOrEmpty(airhandlerdata.maxHeatInputUnits))
                            AirHandler_MaxHeatInput_Unit.Text = "Maximum Heat Input (" + HeatTransferCapacitylist[Convert.ToInt32(airhandlerdata.maxHeatInputUnits) - 1] + "):";
                        AirHandler_Manufacturer_Motor.Text = airhandlerdata.manufactureMotor;
                        AirHandler_Motor_Model.Text = airhandlerdata.modelMotor;
                        AirHandler_MotorYearManufactured.Text = airhandlerdata.yearManufacturedMotor;
                        AirHandler_MotorSerialNumber.Text = airhandlerdata.serialNumberMotor;
                        AirHandler_MotorFrameSize.Text = airhandlerdata.frameSize;
                        if (!String.IsNullOrEmpty(airhandlerdata.mtype))
                            AirHandler_MotorType.Text = MotorTypelist[Convert.ToInt32(airhandlerdata.mtype) - 1];
                        AirHandler_Speed.Text = airhandlerdata.speed;
                        // The speed, full-load-amps and frequency units are inserted as stored
                        // text, with no lookup and no empty check. A missing unit therefore shows
                        // as "Speed():".
                        AirHandlerSpeed_Unit.Text = "Speed(" + airhandlerdata.speedUnit + "):";
                        AirHandler_Power.Text = airhandlerdata.power;
                        if (!String.IsNullOrEmpty(airhandlerdata.powerUnit))
                            AirHandlerPower_Unit.Text = "Power(" + Powerunitlist[Convert.ToInt32(airhandlerdata.powerUnit) - 1] + "):";
                        AirHandler_Voltage.Text = airhandlerdata.voltage;
                        if (!String.IsNullOrEmpty(airhandlerdata.voltageUnit))
                            AirHandlerVoltage_Unit.Text = "Voltage(" + Voltageunitlist[Convert.ToInt32(airhandlerdata.voltageUnit) - 1] + "):";
                        AirHandler_FullLoadAmps.Text = airhandlerdata.fullLoadAmps;
                        AirHandlerFullLoadAmps_Unit.Text = "Full Load Amps(" + airhandlerdata.fullLoadAmpsUnit + "):";
                        AirHandler_Frequency.Text = airhandlerdata.frequency;
                        AirHandlerFrequency_Unit.Text = "Frequency(" + airhandlerdata.frequencyUnit + "):";
                        // singlePhase is checked first, so a record with both flags true shows
                        // "Single Phase". When neither flag is true, the phase label is not set
                        // here.
                        if (airhandlerdata.singlePhase == "True")
                            AirHandler_Phase.Text = "Single Phase";
                        else if (airhandlerdata.threePhase == "True")
                            AirHandler_Phase.Text = "Three Phase";
                        if (airhandlerdata.others.Count > 0)
                        {
                            // The busy indicator is shown and then the method waits 700 ms before
                            // building the table. The indicator stays up for at least that long,
                            // and the finally block below hides it.
                            layoutIndicator.IsVisible = true;
                            actInd.IsRunning = true;
                            actInd.IsEnabled = true;
                            await System.Threading.Tasks.Task.Delay(700);
                            // Each extra field becomes one table row. HtmlEncode makes characters
                            // such as < and & in stored names or values show as text instead of
                            // being read as markup.
                            string rows = string.Concat(airhandlerdata.others.Select(f => "<tr><td align=\"left\"> " + System.Net.WebUtility.HtmlEncode(f.fieldname) + "</td><td align=\"left\"> " + System.Net.WebUtility.HtmlEncode(f.value) + "</td></tr>"));
                            webViewAdditionFields.BackgroundColor = Color.Transparent;
                            // The whole HTML page, including the row markup and table styles, is
                            // handed over as a single string inside a one-item list.
                            webViewAdditionFields.ItemsSource = new List<string> { "<!DOCTYPE html><html style='font-family:Arial'><head><style>table {border-collapse:collapse;width: 100 %;}td, th {border:1px solid #dddddd;text-align: left;padding: 2px;}</style> </head> <body> <table style='width:100%' cellpadding = '0' cellspacing = '0'>" + rows + " </ table ></ body ></ html >" };
                        }
                        else
                        {
                            // With no extra fields, the view is hidden, so no empty table area is
                            // shown.
                            webViewAdditionFields.IsVisible = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
            finally
            {
                // This finally block runs after success, after a caught exception, and when
                // Equipment is not "AirHandler". The indicator is hidden in every case, including
                // when it was never shown.
                layoutIndicator.IsVisible = false;
                actInd.IsRunning = false;
                actInd.IsEnabled = false;
            }
        }
    }
}
