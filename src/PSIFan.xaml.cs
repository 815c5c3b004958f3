/*
 * Shows one fan equipment record from the local Couchbase Lite database on a read-only page. The
 * constructor fills the unit and type lookup lists. GetData then queries the documents whose
 * documentType equals the equipment string, keeps the one whose document ID equals the key, and
 * stores it as a Fan in the shared AppData.Process_SafetyInformation_Fan list. BindData reads that
 * shared list back, turns stored 1-based index codes into label text through the lookup lists, and
 * renders any extra name/value fields as an HTML table. OnAppearing and OnDisappearing keep an
 * offline banner in step with connectivity messages from App.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Couchbase.Lite;
using Couchbase.Lite.Query;

using ZalmeDex.CustomControl;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZalmeDex;
using System.Linq;
using System.Text;
using ZalmeDex.Views;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PSIFan : ContentPage
    {
        /// <summary>
        /// Keyid is the document ID to match in GetData. Equipment is used twice: as the
        /// documentType filter in the query, and as the gate in BindData, which binds only when it
        /// is exactly "Fan".
        /// </summary>
        string Keyid = "", Equipment = "";

        /// <summary>
        /// Each lookup list below maps a stored 1-based code to display text, so their order must
        /// match the codes saved in the documents. For example, a voltageUnit of "2" reads
        /// Voltageunitlist[1], which is "volts".
        /// </summary>
        List<string> Voltageunitlist;
        List<string> Powerunitlist;
        List<string> MotorTypelist;
        List<string> driveTypelist;
        List<string> StaticPress;
        /// <summary>
        /// Output direction codes: "1" shows Vertical/Upward and "2" shows Horizontal/Outward.
        /// </summary>
        List<string> lstOutputDirection;
        /// <summary>
        /// Holds a single entry, so only the code "1" resolves. Any other non-empty code makes the
        /// index lookup in BindData throw.
        /// </summary>
        List<string> fanOutputVelocityUnitsList;
        /// <summary>
        /// The order of the steps matters. The lists must be filled before BindData indexes them,
        /// and GetData must refill the shared fan list before BindData reads it. BindData is async
        /// void, so the constructor returns at its first await while the rest of the binding
        /// finishes later on the UI thread.
        /// </summary>
        public PSIFan(String Key, string equipment)
        {
            InitializeComponent();
            Keyid = Key;
            Equipment = equipment;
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

            driveTypelist = new List<string>();
            driveTypelist.Add("Belt");
            driveTypelist.Add("Direct");

            StaticPress = new List<string>();
            StaticPress.Add("PSIA");
            StaticPress.Add("PSIG");
            StaticPress.Add("Pa");
            StaticPress.Add("kPa");
            StaticPress.Add("ATM");
            StaticPress.Add("Torr");
            StaticPress.Add("in-Hg");
            StaticPress.Add("Bar");
            StaticPress.Add("mBar");
            StaticPress.Add("mm-hg");
            StaticPress.Add("mm-H₂O");
            StaticPress.Add("in-H₂O");

            lstOutputDirection = new List<string>();
            lstOutputDirection.Add("Vertical/Upward");
            lstOutputDirection.Add("Horizontal/Outward");

            fanOutputVelocityUnitsList = new List<string>();
            fanOutputVelocityUnitsList.Add("FPM");


            // Runs synchronously, so AppData.Process_SafetyInformation_Fan is already rebuilt when
            // BindData starts.
            GetData();
            BindData();

        }

        public void GetData()
        {
            Title = "Process Safety Information";
            // SelectResult.All() returns each document's properties as a dictionary keyed by the
            // database name. The second select result, Meta.ID, is the document ID at index 1 of
            // each row, which the loop compares with Keyid.
            var dbquery = QueryBuilder
           .Select(SelectResult.All(),
               SelectResult.Expression(Meta.ID))
           .From(DataSource.Database(CouchbaseReplicator.database))
           .Where(Expression.Property("documentType").EqualTo(Expression.String(Equipment)));

            try
            {
                // Query execution happens inside the try, so a failure here is swallowed and the
                // shared list keeps whatever it held before.
                var dbquery1 = dbquery.Execute().AllResults();
                // Replaces the shared list on every call. Document IDs are unique within a
                // database, so the filter below leaves it with zero or one Fan.
                AppData.Process_SafetyInformation_Fan = new List<Fan>();
                foreach (Result result in dbquery1)
                {
                    List<FieldModel> list1 = new List<FieldModel>();
                    // Index 1 is the Meta.ID column from the select clause, not a document
                    // property.
                    var key = result[1].ToString();

                    // Only the row for the requested document is read. Every other row of the same
                    // documentType is skipped.
                    if (Keyid == key)
                    {
                        // GetString returns null for a missing property. Those nulls flow into the
                        // Fan, and BindData's IsNullOrEmpty checks skip them.
                        var tagNo = result[CouchbaseReplicator.dbName].Dictionary.GetString("tagNo");
                        var fanSpeed = result[CouchbaseReplicator.dbName].Dictionary.GetString("fanSpeed");
                        var fanSpeedUnits = result[CouchbaseReplicator.dbName].Dictionary.GetString("fanSpeedUnits");
                        var fanCapacity = result[CouchbaseReplicator.dbName].Dictionary.GetString("fanCapacity");
                        var fanCapacityUnits = result[CouchbaseReplicator.dbName].Dictionary.GetString("fanCapacityUnits");
                        var fanOutputVelocity = result[CouchbaseReplicator.dbName].Dictionary.GetString("fanOutputVelocity");
                        // The stored key is "fanOutputVelocityUnit" (singular) while the local
                        // variable and Fan property use "Units". The string key must match the
                        // document as stored.
                        var fanOutputVelocityUnits = result[CouchbaseReplicator.dbName].Dictionary.GetString("fanOutputVelocityUnit");
                        var futputDirection = result[CouchbaseReplicator.dbName].Dictionary.GetString("futputDirection");
                        var staticPressure = result[CouchbaseReplicator.dbName].Dictionary.GetString("staticPressure");
                        var staticPressureUnits = result[CouchbaseReplicator.dbName].Dictionary.GetString("staticPressureUnits");
                        var gearRatio = result[CouchbaseReplicator.dbName].Dictionary.GetString("gearRatio");
                        var gearMake = result[CouchbaseReplicator.dbName].Dictionary.GetString("gearMake");
                        var gearModel = result[CouchbaseReplicator.dbName].Dictionary.GetString("gearModel");
                        var gearSerialNumber = result[CouchbaseReplicator.dbName].Dictionary.GetString("gearSerialNumber");
                        // GetBoolean yields false for a missing key, and bool.ToString gives
                        // "True" or "False". BindData compares against those exact strings.
                        var gearYes = result[CouchbaseReplicator.dbName].Dictionary.GetBoolean("gearYes").ToString();
                        var text = result[CouchbaseReplicator.dbName].Dictionary.GetString("text");
                        var driveType = result[CouchbaseReplicator.dbName].Dictionary.GetString("driveType");
                        var manufacture = result[CouchbaseReplicator.dbName].Dictionary.GetString("manufacture");
                        var model = result[CouchbaseReplicator.dbName].Dictionary.GetString("model");
                        var yearManufactured = result[CouchbaseReplicator.dbName].Dictionary.GetString("yearManufactured");
                        var serialNumber = result[CouchbaseReplicator.dbName].Dictionary.GetString("serialNumber");
                        var frameSize = result[CouchbaseReplicator.dbName].Dictionary.GetString("frameSize");
                        var nominatorType = result[CouchbaseReplicator.dbName].Dictionary.GetString("nominatorType");
                        var speed = result[CouchbaseReplicator.dbName].Dictionary.GetString("speed");
                        var speedUnit = result[CouchbaseReplicator.dbName].Dictionary.GetString("speedUnit");
                        var power = result[CouchbaseReplicator.dbName].Dictionary.GetString("power");
                        var powerUnit = result[CouchbaseReplicator.dbName].Dictionary.GetString("powerUnit");
                        var voltage = result[CouchbaseReplicator.dbName].Dictionary.GetString("voltage");
                        var voltageUnit = result[CouchbaseReplicator.dbName].Dictionary.GetString("voltageUnit");
                        var fullLoadAmps = result[CouchbaseReplicator.dbName].Dictionary.GetString("fullLoadAmps");
                        var fullLoadAmpsUnit = result[CouchbaseReplicator.dbName].Dictionary.GetString("fullLoadAmpsUnit");
                        var frequency = result[CouchbaseReplicator.dbName].Dictionary.GetString("frequency");
                        var frequencyUnit = result[CouchbaseReplicator.dbName].Dictionary.GetString("frequencyUnit");
                        var sones = result[CouchbaseReplicator.dbName].Dictionary.GetString("sones");
                        var sonesUnit = result[CouchbaseReplicator.dbName].Dictionary.GetString("sonesUnit");
                        var beltSize = result[CouchbaseReplicator.dbName].Dictionary.GetString("beltSize");
                        var singlePhase = result[CouchbaseReplicator.dbName].Dictionary.GetBoolean("singlePhase").ToString();
                        var threePhase = result[CouchbaseReplicator.dbName].Dictionary.GetBoolean("threePhase").ToString();
                        var airVelocity = result[CouchbaseReplicator.dbName].Dictionary.GetString("airVelocity");
                        var airVelocityUnit = result[CouchbaseReplicator.dbName].Dictionary.GetString("airVelocityUnit");
                        var sailSwitchYes = result[CouchbaseReplicator.dbName].Dictionary.GetBoolean("sailSwitchYes").ToString();

                        // The "others" array holds free-form extra fields. Each element is
                        // expected to be a dictionary with "fieldname" and "value" keys. A null or
                        // empty array leaves list1 empty.
                        Couchbase.Lite.ArrayObject others = result[CouchbaseReplicator.dbName].Dictionary.GetArray("others");
                        if (others != null && others.Count > 0)
                        {
                            foreach (var item in others)
                            {
                                // The cast assumes every array element is a dictionary. Any other
                                // element type throws, which abandons the whole record through the
                                // outer catch.
                                List<KeyValuePair<string, object>> keyValuePairs = ((Couchbase.Lite.DictionaryObject)item).ToList();

                                string fieldName = "";
                                string value = "";
                                // Takes the first non-null "fieldname" entry. If there is none,
                                // fieldName stays "" and the field is still added with an empty
                                // name.
                                for (int i = 0; i < keyValuePairs.Count; i++)
                                {
                                    if (keyValuePairs[i].Key == "fieldname")
                                    {
                                        if (keyValuePairs[i].Value != null)
                                        {
                                            fieldName = keyValuePairs[i].Value.ToString();
                                            break;
                                        }
                                    }
                                }

                                // Second pass for "value", with the same rule: the first non-null
                                // entry wins, and a missing value becomes "". Numbers and other
                                // types are turned into text with ToString.
                                for (int i = 0; i < keyValuePairs.Count; i++)
                                {
                                    if (keyValuePairs[i].Key == "value")
                                    {
                                        if (keyValuePairs[i].Value != null)
                                        {
                                            value = keyValuePairs[i].Value.ToString();
                                            break;
                                        }
                                    }
                                }

                                FieldModel field = new FieldModel { fieldname = fieldName, value = value };
                                list1.Add(field);

                            }


                        }

                        // Several document keys map to differently named Fan properties:
                        // manufacture becomes manufacturer, serialNumber becomes srNo, frameSize
                        // becomes framesize, and nominatorType becomes Type. BindData reads the
                        // Fan names.
                        AppData.Process_SafetyInformation_Fan.Add(new Fan
                        {
                            tagNo = tagNo,
                            fanSpeed = fanSpeed,
                            fanSpeedUnits = fanSpeedUnits,
                            fanCapacity = fanCapacity,
                            fanCapacityUnits = fanCapacityUnits,
                            fanOutputVelocity = fanOutputVelocity,
                            fanOutputVelocityUnits = fanOutputVelocityUnits,
                            futputDirection = futputDirection,
                            staticPressure = staticPressure,
                            gearRatio = gearRatio,
                            gearYes = gearYes,
                            gearMake = gearMake,
                            gearModel = gearModel,
                            gearSerialNumber = gearSerialNumber,
                            text = text,
                            staticPressureUnits = staticPressureUnits,
                            driveType = driveType,
                            manufacturer = manufacture,
                            model = model,
                            yearManufactured = yearManufactured,
                            srNo = serialNumber,
                            framesize = frameSize,
                            Type = nominatorType,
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
                            sones = sones,
                            sonesUnit = sonesUnit,
                            airVelocity = airVelocity,
                            airVelocityUnit = airVelocityUnit,
                            sailSwitchYes = sailSwitchYes,
                            others = list1
                        });
                    }
                }

            }
            catch (Exception ex) { }


        }

        /// <summary>
        /// Copies the fan record onto the page controls. Any exception, such as a non-numeric code
        /// or an index outside a lookup list, stops binding at that point, leaving the remaining
        /// labels at their XAML defaults. The finally block still hides the loading indicator.
        /// </summary>
        public async void BindData()
        {
            try
            {
                if (Equipment == "Fan")
                {
                    // The list holds at most the one matched fan, so this loop runs zero or one
                    // time. With zero, every control keeps its XAML default.
                    for (int i = 0; i < AppData.Process_SafetyInformation_Fan.Count; i++)
                    {
                        Fan fandata = AppData.Process_SafetyInformation_Fan[i];
                        Fan_tagno.Text = fandata.tagNo;
                        Fan_fanSpeed.Text = (fandata.fanSpeed);
                        // Unit labels are rewritten only when a unit is present. Otherwise the
                        // label keeps its XAML text.
                        if (!String.IsNullOrEmpty(fandata.fanSpeedUnits))
                        {
                            Fan_fanSpeedUnits.Text = "Fan Speed (" + fandata.fanSpeedUnits + "):";
                        }


                        Fan_fanCapacity.Text = (fandata.fanCapacity);
                        if (!String.IsNullOrEmpty(fandata.fanCapacityUnits))
                        {
                            Fan_fanCapacityUnits.Text = "Fan Capacity (" + fandata.fanCapacityUnits + "):";
                        }

                        txtFanOutputVelocity.Text = fandata.fanOutputVelocity;
                        if (!String.IsNullOrEmpty(fandata.fanOutputVelocityUnits))
                        {
                            // The stored unit is a 1-based code: "1" gives "Fan Output Velocity
                            // (FPM):".
                            FanOutputVelocityWithUnits.Text = "Fan Output Velocity (" + fanOutputVelocityUnitsList[System.Convert.ToInt32(fandata.fanOutputVelocityUnits) - 1] + "):";

                        }

                        if (!String.IsNullOrEmpty(fandata.futputDirection))
                        {
                            txtOutputDirection.Text = lstOutputDirection[System.Convert.ToInt32(fandata.futputDirection) - 1];
                        }

                        Fan_StaticPressure.Text = fandata.staticPressure;
                        if (!String.IsNullOrEmpty(fandata.staticPressureUnits))
                        {
                            // Example: staticPressureUnits "3" reads StaticPress[2], so the label
                            // reads "Static Pressure (Pa):". A code of "13" or "0" falls outside
                            // the twelve entries and throws.
                            Fan_Static_Pressure.Text = "Static Pressure (" + (StaticPress[System.Convert.ToInt32(fandata.staticPressureUnits) - 1]) + "):"; ;
                        }
                        Fan_GeneralDescription.Text = fandata.text;
                        // The gearbox section is shown and filled only when gearYes was stored
                        // true. The gear fields are left untouched when it is hidden.
                        if (fandata.gearYes == "True")
                        {


                            FanGearBox.IsVisible = true;
                            Fan_GearBoxMake.Text = fandata.gearMake;
                            Fan_GearBoxModel.Text = fandata.gearModel;
                            Fan_GearBoxRatio.Text = fandata.gearRatio;
                            Fan_GearBox_srNO.Text = fandata.gearSerialNumber;

                        }
                        else
                        {

                            FanGearBox.IsVisible = false;
                        }
                        // Drive type code "1" shows Belt and "2" shows Direct.
                        if (!String.IsNullOrEmpty(fandata.driveType))
                            Fan_Drive_Type.Text = driveTypelist[System.Convert.ToInt32(fandata.driveType) - 1];
                        Fan_Manufacturer_Motor.Text = fandata.manufacturer;
                        Fan_Motor_Model.Text = fandata.model;
                        Fan_MotorYearManufactured.Text = fandata.yearManufactured;
                        Fan_MotorSerialNumber.Text = fandata.srNo;
                        Fan_MotorFrameSize.Text = fandata.framesize;
                        // Motor type codes run 1–4, in the order DC, AC, Shunt, Compound.
                        if (!String.IsNullOrEmpty(fandata.Type))
                            Fan_MotorType.Text = MotorTypelist[System.Convert.ToInt32(fandata.Type) - 1];
                        Fan_Speed.Text = fandata.speed;
                        // Written with no empty check, so a null speedUnit still produces
                        // "Speed():".
                        FanSpeed_Unit.Text = "Speed(" + fandata.speedUnit + "):";
                        Fan_Power.Text = fandata.power;
                        if (!String.IsNullOrEmpty(fandata.powerUnit))
                            FanPower_Unit.Text = "Power(" + (Powerunitlist[System.Convert.ToInt32(fandata.powerUnit) - 1]) + "):";
                        Fan_Voltage.Text = fandata.voltage;
                        if (!String.IsNullOrEmpty(fandata.voltageUnit))
                            FanVoltage_Unit.Text = "Voltage(" + (Voltageunitlist[System.Convert.ToInt32(fandata.voltageUnit) - 1]) + "):";
                        Fan_FullLoadAmps.Text = fandata.fullLoadAmps;
                        if (!String.IsNullOrEmpty(fandata.fullLoadAmpsUnit))
                            FanFullLoadAmps.Text = "Full Load Amps(" + fandata.fullLoadAmpsUnit + "):";

                        Fan_Frequency.Text = fandata.frequency;
                        if (!String.IsNullOrEmpty(fandata.frequencyUnit))
                            FanFrequency_Unit.Text = "Frequency(" + fandata.frequencyUnit + "):";

                        Fan_BeltSize.Text = fandata.beltSize;

                        Fan_Sones.Text = fandata.sones;
                        // Only the code "1" relabels sones. Any other value leaves the XAML label.
                        if (fandata.sonesUnit == "1")
                            FanSones_Unit.Text = "Sones(decilbels):";

                        Fan_airVelocity.Text = fandata.airVelocity;
                        // Only null is skipped here, so an empty string still rewrites the label,
                        // with empty parentheses.
                        if (fandata.airVelocityUnit != null)
                            FanairVelocity_Unit.Text = "Air Flow Upward Velocity(" + fandata.airVelocityUnit + "):";

                        if (fandata.sailSwitchYes == "True")
                        {
                            Fan_sailSwitchYes.Text = "Yes";
                        }
                        else
                        {
                            Fan_sailSwitchYes.Text = "No";
                        }

                        // Only singlePhase is consulted. Any value other than "True", including a
                        // missing flag, shows Three Phase. threePhase is not read.
                        if (fandata.singlePhase == "True")
                        {
                            Fan_Phase.Text = "Single Phase";
                        }
                        else
                        {
                            Fan_Phase.Text = "Three Phase";
                        }


                        // others is always a list after GetData, never null, so Count is a safe
                        // test. With no extra fields, the web view is hidden instead of showing an
                        // empty table.
                        if (fandata.others.Count > 0)
                        {
                            layoutIndicator.IsVisible = true;
                            actInd.IsRunning = true;
                            actInd.IsEnabled = true;
                            // Yields for 700 ms with the indicator running. This first await is
                            // also where the constructor's call returns.
                            await Task.Delay(700);

                            string table;

                            List<string> arr;
                            // The HTML comes back null if building it failed. The one-item list is
                            // still assigned.
                            table = getHtmlstring(fandata.others);
                            webViewAdditionFields.BackgroundColor = Color.Transparent;
                            arr = new List<string>();
                            arr.Add(table);

                            this.webViewAdditionFields.ItemsSource = arr;
                        }

                        else
                        {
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
                // Runs on success and after a swallowed exception alike, so the indicator never
                // stays up.
                layoutIndicator.IsVisible = false;
                actInd.IsRunning = false;
                actInd.IsEnabled = false;
            }

        }

        #region Additional Fields
        /// <summary>
        /// Wraps the row markup from getAdditionalsfieldsHtmlRowsDataAsHtmlString in a full HTML
        /// page with a bordered, full-width table. For an empty model list the rows are null, which
        /// concatenates as an empty string, so an empty table is produced. Returns null only if
        /// building the page throws.
        /// </summary>
        private string getHtmlstring(List<FieldModel> fieldsdata)
        {
            string sResult = null;
            string bodyRows = "";
            string viewPortWidth = String.Empty;
            try
            {
                var device = Device.OS;
                bodyRows = getAdditionalsfieldsHtmlRowsDataAsHtmlString(fieldsdata);
                sResult = "<!DOCTYPE html><html style='font-family:Arial'><head><style>table {" +
"border-collapse:collapse;width: 100 %;}td, th {border:1px solid #dddddd;text-align: left;padding: 2px;}</style> </head> <body> " +
"<table style='width:100%' cellpadding = '0' cellspacing = '0'>" + bodyRows + " </ table ></ body ></ html >";
            }
            catch (Exception ex)
            {
            }

            return sResult;
        }

        /// <summary>
        /// Builds one table row per field, with a name cell and a value cell. Both are
        /// HTML-encoded, so characters such as &lt; or &amp; in user data display as text instead
        /// of breaking the markup. Returns null when models is empty, because sResult is set only
        /// inside the loop.
        /// </summary>
        private string getAdditionalsfieldsHtmlRowsDataAsHtmlString(List<FieldModel> models)
        {
            string sResult = null;
            string sFieldName = "";
            string sValue = "";
            StringBuilder htmlString = new StringBuilder();




            string fieldsstring = "<tr><td align=\"left\"> " + sFieldName + "</td><td align=\"left\"> "
                          + sValue + "</td></tr>";

            try
            {
                foreach (FieldModel item in models)
                {
                    // HtmlEncode also turns a null name into an empty string, so a field with a
                    // missing name still gets a row.
                    sFieldName = System.Net.WebUtility.HtmlEncode(item.fieldname);
                    sValue = System.Net.WebUtility.HtmlEncode(item.value);

                    fieldsstring = "<tr><td align=\"left\"> " + sFieldName + "</td><td align=\"left\"> "
             + sValue + "</td></tr>";

                    htmlString.Append(fieldsstring);

                    // Snapshotting after each append means a failure partway keeps the rows built
                    // so far.
                    sResult = htmlString.ToString();
                }
            }
            catch
            {

            }

            return sResult;
        }
        #endregion
        /// <summary>
        /// Sets the offline banner for the current state, then follows connectivity changes
        /// announced by App through MessagingCenter.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();


            // The banner named test is visible only while the device reports no connection.
            if (CrossConnectivity.Current.IsConnected)
                test.IsVisible = false;
            else
                test.IsVisible = true;
            // Register for connectivity changes
            MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", async (sender) =>
            {
                // Rechecks the live connectivity state, not any value sent with the message, so
                // each notification leaves the banner in the current state.
                if (CrossConnectivity.Current.IsConnected)
                {
                    test.IsVisible = false;
                }
                else
                    test.IsVisible = true;
            });

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Pairs with the Subscribe in OnAppearing, so the banner handler is registered only
            // while the page is on screen and stops touching it after the page is left.
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
        }
    }
}
