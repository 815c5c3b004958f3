/*
 * Shows process safety information for valves in a Xamarin.Forms page, read from a local Couchbase
 * Lite database. The constructor fills lookup lists that turn stored 1-based codes into display
 * text, then calls GetData and BindData in that order. GetData queries documents whose
 * documentType equals the equipment string and keeps those whose result column named by
 * AppData.pAndId equals the key. For each match it builds a Valves record in
 * AppData.Process_SafetyInformation_Valves and adds its P&ID ids and titles to two list-of-lists
 * fields. BindData writes those records into the page's labels and renders each record's extra
 * fields as an HTML table. OnAppearing and OnDisappearing toggle an offline view and pair a
 * MessagingCenter subscribe with its unsubscribe.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Couchbase.Lite.Query;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;
using System.Text;
using System.Net;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PSIValves : ContentPage
    {
        string pandID_Id = "";
        /// <summary>
        /// Each stored code N maps to the entry at index N-1 of these lists, so reordering or
        /// inserting entries changes the meaning of every saved code; for example, service "3"
        /// shows servicelist[2], "Propylene Glycol".
        /// </summary>
        List<String> Temperaturelist, servicelist, WorkingPressureunit, Voltageunitlist, Sizeunitlist, Connectionlist, sealConstructionMeteriallist,OpSignalUnits,TypeList;
        /// <summary>
        /// Gets one inner list of pandID_Title values per matching document that has a pAndId
        /// array; it is the title side of the pair passed to PandIdData.GetPidList.
        /// </summary>
        List<List<string>> lst_lstPAndId_pandId = new List<List<string>>();
        /// <summary>
        /// Holds the id values from the same pAndId arrays, with one inner list added alongside
        /// each inner list of lst_lstPAndId_pandId.
        /// </summary>
        List<List<string>> lst_lstPAndId_id = new List<List<string>>();

        /// <summary>
        /// Used twice: as the documentType filter in GetData's query, and as the gate in BindData,
        /// which binds only when this is "Valve".
        /// </summary>
        string Equipment = "";
        /// <summary>
        /// Compared with the result column named by AppData.pAndId, so only documents carrying this
        /// key become records.
        /// </summary>
        string Key1 = "";
        public PSIValves(string Key, string equipment)
        {
            InitializeComponent();
            Equipment = equipment;
            Key1 = Key;
            lblValves_pid.Text = "P&ID: ";

            Temperaturelist = new List<String>();
            Temperaturelist.Add("°C");
            Temperaturelist.Add("℉");

            servicelist = new List<String>();
            servicelist.Add("Ammonia");
            servicelist.Add("Ethylene Glycol");
            servicelist.Add("Propylene Glycol");
            servicelist.Add("Stream");
            servicelist.Add("Water");
            servicelist.Add("Other");
            servicelist.Add("NG Condensate");
            servicelist.Add("NGL Liquid");
            servicelist.Add("Caustic");
            servicelist.Add("Acid");
            servicelist.Add("Propane");
            servicelist.Add("Butane");

            WorkingPressureunit = new List<String>();
            WorkingPressureunit.Add("PSIA");
            WorkingPressureunit.Add("PSIG");
            WorkingPressureunit.Add("Pa");
            WorkingPressureunit.Add("kPa");
            WorkingPressureunit.Add("ATM");
            WorkingPressureunit.Add("Torr");
            WorkingPressureunit.Add("in-Hg");
            WorkingPressureunit.Add("Bar");
            WorkingPressureunit.Add("mBar");
            WorkingPressureunit.Add("mm-hg");
            WorkingPressureunit.Add("mm-H\u2082O");
            WorkingPressureunit.Add("in-H\u2082O");

            Voltageunitlist = new List<String>();
            Voltageunitlist.Add("milivolts");
            Voltageunitlist.Add("volts");
            Voltageunitlist.Add("kilovolts");

            Sizeunitlist = new List<String>();
            Sizeunitlist.Add("milimeter");
            Sizeunitlist.Add("centimeter");
            Sizeunitlist.Add("inches");

            Connectionlist = new List<String>();
            Connectionlist.Add("Flange");
            Connectionlist.Add("Weld-in line");
            Connectionlist.Add("Treaded");

            sealConstructionMeteriallist = new List<String>();
            sealConstructionMeteriallist.Add("Teflon");
            sealConstructionMeteriallist.Add("Buna");
            sealConstructionMeteriallist.Add("Other");

            OpSignalUnits = new List<String>();
            OpSignalUnits.Add("Amps");
            OpSignalUnits.Add("mili Amps");
            OpSignalUnits.Add("mili Volts");
            OpSignalUnits.Add("Volts");
            OpSignalUnits.Add("Other");

            TypeList = new List<string>();
            TypeList.Add("Hand Valve");
            TypeList.Add("Control Valve");
            TypeList.Add("Solenoid");
            TypeList.Add("Diaphragm");

            // GetData runs synchronously and fills the shared AppData list before BindData reads
            // it; BindData is async void, so the constructor returns once BindData reaches its
            // first await.
            GetData();
            BindData();
        }

        public void GetData()
        {
            // Sets the page's Title property; the local list named Title is declared later inside
            // the loop, so it does not shadow this line.
            Title = "Process Safety Information";
            try
            {
                // SelectResult.All() returns each document's properties as a dictionary keyed by
                // the database name, which is why every later read goes through
                // resultItem[CouchbaseReplicator.dbName].
                var query = QueryBuilder
                 .Select(SelectResult.All(), SelectResult.Expression(Meta.ID))
                 .From(DataSource.Database(CouchbaseReplicator.database))
                 .Where(Expression.Property("documentType").EqualTo(Expression.String(Equipment)));

                // AllResults materializes every row before the loop starts.
                var result = query.Execute().AllResults();
                // Replaces the shared list on each call, so only records from this query remain;
                // an exception partway through the loop leaves a partial list.
                AppData.Process_SafetyInformation_Valves = new List<Valves>();
                foreach (var resultItem in result)
                {
                    List<FieldModel> values = new List<FieldModel>();

                    List<string> Title = new List<string>();
                    List<string> pandIDs = new List<string>();


                    // If a row lacks this column, ToString throws, and the catch at the end of the
                    // method stops processing the remaining rows.
                    var key = resultItem[AppData.pAndId].ToString();

                    if (Key1 == key)
                    {

                        string tagNo = resultItem[CouchbaseReplicator.dbName].Dictionary.GetString("tagNo");

                        // An array of dictionaries; from each entry, pandID_Title goes to the
                        // titles list and id goes to the ids list, and any other keys are ignored.
                        Couchbase.Lite.ArrayObject PAndId = resultItem[CouchbaseReplicator.dbName].Dictionary.GetArray("pAndId");

                        if (PAndId != null)
                        {
                            foreach (var item in PAndId)
                            {
                                var myVariableList = ((Couchbase.Lite.DictionaryObject)item).ToList();
                                for (int i = 0; i < myVariableList.Count; i++)
                                {

                                    if (myVariableList[i].Key == "pandID_Title")
                                    {
                                        Title.Add(myVariableList[i].Value.ToString());
                                    }
                                    else if (myVariableList[i].Key == "id")
                                    {
                                        pandIDs.Add(myVariableList[i].Value.ToString());
                                    }


                                }
                            }
                            // Both inner lists are added only when the array exists, so positions
                            // in these outer lists need not match positions in the valve list.
                            lst_lstPAndId_id.Add(pandIDs);
                            lst_lstPAndId_pandId.Add(Title);
                        }


                        // Couchbase Lite's GetString returns null for a missing key, and BindData
                        // checks each code for null or empty before looking it up.
                        string service = resultItem[CouchbaseReplicator.dbName].Dictionary.GetString("service");
                        string serviceOther = resultItem[CouchbaseReplicator.dbName].Dictionary.GetString("serviceOther");
                        string Type = resultItem[CouchbaseReplicator.dbName].Dictionary.GetString("type");
                        string text = resultItem[CouchbaseReplicator.dbName].Dictionary.GetString("text");
                        string manufacture = resultItem[CouchbaseReplicator.dbName].Dictionary.GetString("manufacture");
                        string model = resultItem[CouchbaseReplicator.dbName].Dictionary.GetString("model");
                        string size = resultItem[CouchbaseReplicator.dbName].Dictionary.GetString("size");
                        string sizeUnits = resultItem[CouchbaseReplicator.dbName].Dictionary.GetString("sizeUnits");
                        string connType = resultItem[CouchbaseReplicator.dbName].Dictionary.GetString("connType");
                        string bodyMaterial = resultItem[CouchbaseReplicator.dbName].Dictionary.GetString("bodyMaterial");
                        string sealMaterial = resultItem[CouchbaseReplicator.dbName].Dictionary.GetString("sealMaterial");
                        string sealMaterialOther = resultItem[CouchbaseReplicator.dbName].Dictionary.GetString("sealMaterialOther");
                        string safeWorkPressure = resultItem[CouchbaseReplicator.dbName].Dictionary.GetString("safeWorkPressure");
                        string safeWorkPressureUnits = resultItem[CouchbaseReplicator.dbName].Dictionary.GetString("safeWorkPressureUnits");
                        string safeWorkTemperature = resultItem[CouchbaseReplicator.dbName].Dictionary.GetString("safeWorkTemperature");
                        string safeWorkTemperatureUnits = resultItem[CouchbaseReplicator.dbName].Dictionary.GetString("safeWorkTemperatureUnits");
                        string supplyVoltage = resultItem[CouchbaseReplicator.dbName].Dictionary.GetString("supplyVoltage");
                        string supplyVoltageUnits = resultItem[CouchbaseReplicator.dbName].Dictionary.GetString("supplyVoltageUnits");
                        string OpSignal = resultItem[CouchbaseReplicator.dbName].Dictionary.GetString("opSignal");
                        string OpSignalUnits = resultItem[CouchbaseReplicator.dbName].Dictionary.GetString("opSignalUnits");

                        // Optional extra name/value pairs; each entry becomes one FieldModel and
                        // later one HTML table row.
                        Couchbase.Lite.ArrayObject fildsArray = resultItem[CouchbaseReplicator.dbName].Dictionary.GetArray("others");

                        if (fildsArray != null && fildsArray.Count > 0)
                        {
                            foreach (var item in fildsArray)
                            {

                                var properties = ((Couchbase.Lite.DictionaryObject)item).ToList();
                                string fieldname = "";
                                string value = "";

                                // Takes the first non-null fieldname, and the next loop takes the
                                // first non-null value; a missing key leaves an empty string, so
                                // the row is still added. For example, {fieldname:"Actuator",
                                // value:"Pneumatic"} gives FieldModel("Actuator","Pneumatic").
                                for (int i = 0; i < properties.Count; i++)
                                {

                                    if (properties[i].Key == "fieldname")
                                    {
                                        if (properties[i].Value != null)
                                        {
                                            fieldname = properties[i].Value.ToString();
                                            break;
                                        }
                                    }

                                }

                                for (int i = 0; i < properties.Count; i++)
                                {

                                    if (properties[i].Key == "value")
                                    {
                                        if (properties[i].Value != null)
                                        {
                                            value = properties[i].Value.ToString();
                                            break;
                                        }
                                    }


                                }


                                FieldModel fieldModel = new FieldModel { fieldname = fieldname, value = value };
                                values.Add(fieldModel);
                            }
                        }
                        // others is always a list here (possibly empty), which BindData's
                        // others.Count check depends on; pAndId is the same titles list instance
                        // that was added to lst_lstPAndId_pandId.
                        AppData.Process_SafetyInformation_Valves.Add(new Valves { tagNo = tagNo , pAndId =Title, service = service , serviceOther = serviceOther , Type = Type , text = text , manufacturer = manufacture,
                        model= model , size = size , sizeUnits = sizeUnits , connectionType = connType , bodyMaterialConstruction = bodyMaterial , sealMaterial= sealMaterial , sealMaterialOther= sealMaterialOther ,
                        safeWrkPressure= safeWorkPressure , safeWrkPressureUnits=safeWorkPressureUnits, safeWrktemperature= safeWorkTemperature , safeWrktemperatureUnits =safeWorkTemperatureUnits , supplyVoltage=supplyVoltage , 
                        supplyVoltageUnits= supplyVoltageUnits , opSignal= OpSignal , opSignalUnits =OpSignalUnits, others= values });
                    }
                }

            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Every record writes to the same labels, so after the loop the page shows the last
        /// record's values. Any exception ends binding for the rest of the fields and records, and
        /// the finally block then hides the loading indicator.
        /// </summary>
        public async void BindData()
        {
            try
            {
                if (Equipment == "Valve")
                {
                    Valves.IsVisible = true;
                    for (int i = 0; i < AppData.Process_SafetyInformation_Valves.Count; i++)
                    {
                        Valves Valvedata = AppData.Process_SafetyInformation_Valves[i];
                        // Built from all the collected P&ID lists rather than from the current
                        // record, so every pass gives the same text.
                        string pid = PandIdData.GetPidList(AppData.pandIDdata, lst_lstPAndId_id, lst_lstPAndId_pandId);
                        Valves_tagno.Text = Valvedata.tagNo;
                        Valves_Pid.Text = pid;

                        if (!string.IsNullOrEmpty(Valvedata.service))
                        {
                            // Converts the code to a list index; code 10 gives index 9, "Acid",
                            // and the label shows "Acid(" plus serviceOther plus ")". A code of 0,
                            // a code above 12, or non-numeric text throws, which ends binding.
                            if (servicelist[Convert.ToInt32(Valvedata.service) - 1] == "Other")
                            {
                                // Code 6 ("Other"), code 9 ("Caustic") and code 10 ("Acid") append
                                // the free-text serviceOther in parentheses, and every other code
                                // shows only the list entry.
                                Valves_Service.Text = servicelist[Convert.ToInt32(Valvedata.service) - 1] + "(" + Valvedata.serviceOther + ")";
                            }
                            else if (servicelist[Convert.ToInt32(Valvedata.service) - 1] == "Acid")
                            {
                                Valves_Service.Text = servicelist[Convert.ToInt32(Valvedata.service) - 1] + "(" + Valvedata.serviceOther + ")";
                            }
                            else if (servicelist[Convert.ToInt32(Valvedata.service) - 1] == "Caustic")
                            {
                                Valves_Service.Text = servicelist[Convert.ToInt32(Valvedata.service) - 1] + "(" + Valvedata.serviceOther + ")";
                            }
                            else
                            {
                                Valves_Service.Text = servicelist[Convert.ToInt32(Valvedata.service) - 1];
                            }
                        }


                        if (!string.IsNullOrEmpty(Valvedata.Type))
                        {
                            // Code 2 shows "Control Valve"; codes 1 to 4 are the only valid ones.
                            Valves_Type.Text = TypeList[Convert.ToInt32(Valvedata.Type) - 1];
                        }


                        Valves_GeneralDescription.Text = Valvedata.text;
                        Valves_Model.Text = Valvedata.model;
                        Valves_Manufacturer.Text = Valvedata.manufacturer;

                        Valves_Size.Text = Valvedata.size;
                        if (!string.IsNullOrEmpty(Valvedata.sizeUnits))
                        {
                            // Only the caption carries the unit; for example, sizeUnits "3" makes
                            // the caption "Size (inches):", and the value label holds the raw
                            // number.
                            ValvesSize_Unit.Text = "Size (" + Sizeunitlist[Convert.ToInt32(Valvedata.sizeUnits) - 1] + "):";
                        }

                        if (!string.IsNullOrEmpty(Valvedata.connectionType))
                        {
                            // Code 1 is "Flange", code 2 "Weld-in line" and code 3 "Treaded".
                            Valves_ConnectionType.Text = Connectionlist[Convert.ToInt32(Valvedata.connectionType) - 1];
                        }

                        Valves_BodyMaterialConstruction.Text = Valvedata.bodyMaterialConstruction;


                        // Unlike the other codes, this one is checked only for null. Code 3 maps
                        // to "Other" and appends sealMaterialOther, giving for example
                        // "Other(Viton)"; code 1 shows "Teflon".
                        if (Valvedata.sealMaterial != null)
                        {


                            if (sealConstructionMeteriallist[Convert.ToInt32(Valvedata.sealMaterial) - 1] == "Other")
                            {
                                Valves_SealMaterialConstruction.Text = sealConstructionMeteriallist[Convert.ToInt32(Valvedata.sealMaterial) - 1] + "(" + Valvedata.sealMaterialOther + ")";

                            }
                            else
                            {
                                Valves_SealMaterialConstruction.Text = sealConstructionMeteriallist[Convert.ToInt32(Valvedata.sealMaterial) - 1];
                            }
                        }


                        Valves_SafeWorkingPressure.Text = Valvedata.safeWrkPressure;

                        if (!string.IsNullOrEmpty(Valvedata.safeWrkPressureUnits))
                        {
                            // For example, safeWrkPressureUnits "2" gives the caption "Safe
                            // Working Pressure (PSIG):".
                            Valves_Safe_Working_Pressure_Unit.Text = "Safe Working Pressure (" + WorkingPressureunit[Convert.ToInt32(Valvedata.safeWrkPressureUnits) - 1] + "):";
                        }

                        Valves_SafeWorkingTemperature.Text = Valvedata.safeWrktemperature;

                        if (!string.IsNullOrEmpty(Valvedata.safeWrktemperatureUnits))
                        {
                            // Code 1 gives °C and code 2 gives ℉; any other value throws.
                            Valves_Safe_Working_Temperature_Unit.Text = "Safe Working Temperature (" + Temperaturelist[Convert.ToInt32(Valvedata.safeWrktemperatureUnits) - 1] + "):";
                        }



                        Valves_SupplyVoltage.Text = Valvedata.supplyVoltage;
                        if (!string.IsNullOrEmpty(Valvedata.supplyVoltageUnits))
                        {
                            // For example, code 2 gives "Supply Voltage (volts):".
                            Valves_Supply_Voltage_Unit.Text = "Supply Voltage (" + Voltageunitlist[Convert.ToInt32(Valvedata.supplyVoltageUnits) - 1] + "):";
                        }


                        Valves_Output_Signal.Text = Valvedata.opSignal;
                        if (!string.IsNullOrEmpty(Valvedata.opSignalUnits))
                        {
                            // OpSignalUnits here is the page's lookup list, because the same-named
                            // string in GetData is local to that method; code 4 gives "Output
                            // Signal (Volts):".
                            Valves_OutputSignal_Unit.Text = "Output Signal (" + OpSignalUnits[Convert.ToInt32(Valvedata.opSignalUnits) - 1] + "):";
                        }

                        if (Valvedata.others.Count > 0)
                        {
                           
                            // Shows the loading indicator while the extra-fields table is built;
                            // the finally block hides it again.
                            layoutIndicator.IsVisible = true;
                            actInd.IsRunning = true;
                            actInd.IsEnabled = true;

// Yields for 700 ms with the indicator visible, which also returns control to the constructor the
// first time.
await Task.Delay(700);
                            // Returns null if building the HTML throws, and that null is still
                            // placed in the items list below.
                            string htmlcontent = getHtmlstring(Valvedata.others);
                            webViewAdditionFields.BackgroundColor = Color.Transparent;
                            List<string> Htmlstring = new List<string>();
                            Htmlstring.Add(htmlcontent);
                            // The HTML is supplied as the only item of the view's items source
                            // rather than set on it directly.
                            webViewAdditionFields.ItemsSource = Htmlstring;


                        }
                        else
                        {
                            // A record with no extra fields hides the table view entirely.
                            webViewAdditionFields.IsVisible = false;
                        }


                    }

                }

            }
            catch (Exception)
            {

            }
            finally
            {
                // Runs after the awaited work finishes or fails, so the indicator never stays
                // visible after binding ends.
                layoutIndicator.IsVisible = false;
                actInd.IsRunning = false;
                actInd.IsEnabled = false;
            }
        }
        /// <summary>
        /// Wraps the row markup in a full HTML document with a bordered, full-width table; any
        /// exception is swallowed and null is returned.
        /// </summary>
        private string getHtmlstring(List<FieldModel> fieldsdata)
        {
            string html2 = null;
            string additionalfieldshtmlrowsdata = "";
            string additionalfildstrsratedhtmldata = string.Empty;
            try
            {
                var platform = Device.OS;

                additionalfieldshtmlrowsdata = getAdditionalsfieldsHtmlRowsDataAsHtmlString(fieldsdata);

                // The rows string is inserted between the opening and closing table tags; if there
                // are no rows, null concatenates as empty text.
                html2 = "<!DOCTYPE html><html style='font-family:Arial'><head><style>table {border-collapse:collapse;width: 100 %;}td, th {border:1px solid #dddddd;text-align: left;padding: 2px;}</style> </head> <body> <table style='width:100%' cellpadding = '0' cellspacing = '0'>" + additionalfieldshtmlrowsdata + " </ table ></ body ></ html >";
            }
            catch (Exception ex)
            {

            }
            return html2;
        }
        /// <summary>
        /// Builds one &lt;tr&gt; per model, with the name cell first and the value cell second.
        /// Returns null for an empty list, which BindData avoids by calling this only when
        /// others.Count is above zero.
        /// </summary>
        private string getAdditionalsfieldsHtmlRowsDataAsHtmlString(List<FieldModel> models)
        {
            string additionalfieldshtmlrowsdata = null;
            string fieldname = "";
            string value = "";
            StringBuilder stringBuilder = new StringBuilder();
            string tablecode = "<tr>" +

              "<td align=\"left\"> " +
              fieldname +
              "</td>" +

              "<td align=\"left\"> " +
              value +
              "</td>" +
              "</tr>";


            try
            {
                foreach (var model in models)
                {

                    // Both cells are HTML-encoded so stored text renders literally; for example,
                    // "<5 psi" becomes "&lt;5 psi".
                    fieldname = WebUtility.HtmlEncode(model.fieldname);
                    value = WebUtility.HtmlEncode(model.value);
                    tablecode = "<tr>" +

                    "<td align=\"left\"> " +
                    fieldname +
                    "</td>" +

                    "<td align=\"left\"> " +
                    value +
                    "</td>" +
                    "</tr>";

                    stringBuilder.Append(tablecode);
                    // Rebuilt after each row, so after the loop it holds every row in input order.
                    additionalfieldshtmlrowsdata = stringBuilder.ToString();
                }




            }
            catch
            {
            }

            return additionalfieldshtmlrowsdata;
        }
        /// <summary>
        /// Resets the P&amp;ID caption on each appearance and shows the test view only when the
        /// device reports no connection.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            lblValves_pid.Text = "P&ID: ";
            if (CrossConnectivity.Current.IsConnected)
            {
                test.IsVisible = false;
                
             


            }
            else
            {
                test.IsVisible = true;
            
            }
            // Registers for the app's OnConnectionChanged message with an empty handler; this must
            // stay paired with the unsubscribe in OnDisappearing.
            MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", async sender =>
            {
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Removes the subscription made in OnAppearing, so repeated appearances do not pile up
            // handlers on this page.
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
        }
    }

}
