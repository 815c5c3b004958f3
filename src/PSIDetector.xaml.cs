/*
 * Shows the Process Safety Information for one detector. The matching record comes from the local
 * Couchbase Lite database; its coded values are turned into readable labels, and its extra fields
 * are shown as an HTML table. The constructor fills the lookup lists and then calls GetData before
 * BindData; BindData only reads AppData.Process_SafetyInformation_Detector, which GetData has just
 * rebuilt, so this order must hold. Stored unit and choice codes are 1-based indexes into those
 * lookup lists. While the page is visible it shows or hides an offline element and listens for
 * "OnConnectionChanged" messages, which may restart replication; OnDisappearing removes that
 * listener.
 */
using System;
using System.Collections.Generic;
using Plugin.Connectivity;
using System.Linq;
using System.Net;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Couchbase.Lite;
using Couchbase.Lite.Query;
using ZalmeDex.Views;
using Rg.Plugins.Popup.Services;
using System.Threading.Tasks;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
namespace ZalmeDex
{
    public partial class PSIDetector : ContentPage
    {
        /// <summary>
        /// Lookup lists for stored codes: a code of "1" maps to index 0. For example, Type "2"
        /// becomes "Portable".
        /// </summary>
        private List<string> typelist;
        private List<string> Applicationlist;
        private List<string> powerSupply;
        private List<string> opSignallist;
        private List<string> Temperaturelist;
        private List<string> CalibrationRangelist;
        /// <summary>
        /// Gets one inner list of P&amp;ID titles for each matching record that has a pAndId array;
        /// lst_lstPAndId_id is filled in step with it. Both are handed to PandIdData.GetPidList in
        /// BindData.
        /// </summary>
        private List<List<string>> lst_lstPAndId_pandId = new List<List<string>>();
        private List<List<string>> lst_lstPAndId_id = new List<List<string>>();
        /// <summary>
        /// Used both as the documentType filter in the query and as the switch in BindData, which
        /// only fills labels when it equals "Detector".
        /// </summary>
        string Equipment = "";
        /// <summary>
        /// Document ID of the record to show; GetData compares it with each result's Meta.ID.
        /// </summary>
        string Key1 = "";

        public PSIDetector(string Key, string equipment)
        {
            InitializeComponent();
            Equipment = equipment;
            Key1 = Key;

            typelist = new List<string>();
            typelist.Add("Fixed");
            typelist.Add("Portable");

            Applicationlist = new List<string>();
            Applicationlist.Add("Ammonia");
            Applicationlist.Add("LEL");
            Applicationlist.Add("Oxygen");
            Applicationlist.Add("Other");

            powerSupply = new List<string>();
            powerSupply.Add("Volts");
           

            opSignallist = new List<string>();
            opSignallist.Add("Amps");
            opSignallist.Add("milli Amps");
            opSignallist.Add("milli Volts");
            opSignallist.Add("Volts");
            opSignallist.Add("Other");

            Temperaturelist = new List<string>();
            Temperaturelist.Add("°C");
            Temperaturelist.Add("℉");

            CalibrationRangelist = new List<string>();
            CalibrationRangelist.Add("%");
            CalibrationRangelist.Add("PMF");
            CalibrationRangelist.Add("Other");


            // BindData is async void, so the constructor returns as soon as BindData reaches its
            // first await (the 700 ms delay); the rest of the binding finishes later on the UI
            // thread.
            GetData();
            BindData();


        }


        //get data from database to display in form
        public void GetData()
        {
            this.Title = "Process Safety Information";


            // Column 0 of each result is the whole document, keyed by the database name; column 1
            // is the document ID from Meta.ID.
            var query = QueryBuilder.Select(SelectResult.All(), SelectResult.Expression(Meta.ID))
                     .From(DataSource.Database(CouchbaseReplicator.database))
                         .Where(Expression.Property("documentType").EqualTo(Expression.String(Equipment)));

            try
            {
                var result = query.Execute().AllResults();

                // Reset on every call, so the shared list holds only records matched in this run.
                AppData.Process_SafetyInformation_Detector = new List<Detector>();

                foreach (var item in result)
                {
                    var others = new List<FieldModel>();
                    var lst_pandId = new List<string>();
                    var lst_id = new List<string>();
                    // Column 1 is the Meta.ID added to the select list.
                    var key = item[1].ToString();
                    // Only the document whose ID equals Key1 is read; every other result of the
                    // same documentType is skipped.
                    if (Key1 == key)
                    {

                        // SelectResult.All() nests the document's properties under the database
                        // name, which is why every field is read through
                        // item[CouchbaseReplicator.dbName].
                        var tagNo = item[CouchbaseReplicator.dbName].Dictionary.GetString("tagNo");

                        var Type = item[CouchbaseReplicator.dbName].Dictionary.GetString("type");

                        var pAndId = item[CouchbaseReplicator.dbName].Dictionary.GetArray("pAndId");

                        // If the document has no pAndId array, nothing is added to the two outer
                        // lists, and the Detector gets an empty pAndId list.
                        if (pAndId != null)
                        {
                            foreach (DictionaryObject pandId in pAndId)
                            {
                                // Each array entry is a dictionary. Its title and id go into
                                // separate lists in array order. An entry missing one of the keys
                                // leaves the two lists with different lengths.
                                var datas = pandId.ToList();
                                for (int i = 0; i < datas.Count; i++)
                                {
                                    if (datas[i].Key == "pandID_Title")
                                    {
                                        lst_pandId.Add(datas[i].Value.ToString());

                                    }
                                    else if (datas[i].Key == "id")
                                    {
                                        lst_id.Add(datas[i].Value.ToString());

                                    }
                                }

                            }
                            // These outer lists are fields and are not cleared here, so each
                            // further call to GetData appends more inner lists.
                            lst_lstPAndId_id.Add(lst_id);
                            lst_lstPAndId_pandId.Add(lst_pandId); 
                        }

                        var service = item[CouchbaseReplicator.dbName].Dictionary.GetString("service");

                        var serviceOther = item[CouchbaseReplicator.dbName].Dictionary.GetString("serviceOther");

                        var generalDescription = item[CouchbaseReplicator.dbName].Dictionary.GetString("text");

                        var serialNumber = item[CouchbaseReplicator.dbName].Dictionary.GetString("detectorSrno");

                        var modelNumber = item[CouchbaseReplicator.dbName].Dictionary.GetString("model");

                        var supplyPower = item[CouchbaseReplicator.dbName].Dictionary.GetString("supPower");

                        var supplyPowerUnits = item[CouchbaseReplicator.dbName].Dictionary.GetString("supPowerUnits");

                        var out_Signal = item[CouchbaseReplicator.dbName].Dictionary.GetString("opSignal");

                        var out_SignalUnits = item[CouchbaseReplicator.dbName].Dictionary.GetString("opSignalUnits");

                        var sensorType = item[CouchbaseReplicator.dbName].Dictionary.GetString("sensorType");

                        var sensorTypeUnits = item[CouchbaseReplicator.dbName].Dictionary.GetString("sensorTypeUnits");

                        var sensorRange = item[CouchbaseReplicator.dbName].Dictionary.GetString("sensorRange");
                        var sensorRangeUnits = item[CouchbaseReplicator.dbName].Dictionary.GetString("sensorRangeUnits");

                        var calRange = item[CouchbaseReplicator.dbName].Dictionary.GetString("sensorCalibration");

                        var calRangeUnits = item[CouchbaseReplicator.dbName].Dictionary.GetString("sensorCalibrationUnits");

                        var maxTemp = item[CouchbaseReplicator.dbName].Dictionary.GetString("sensorTemp");
                        var maxTempUnits = item[CouchbaseReplicator.dbName].Dictionary.GetString("sensorTempUnits");

                        var minTemp = item[CouchbaseReplicator.dbName].Dictionary.GetString("sensorMinTemp");

                        var minTempUnits = item[CouchbaseReplicator.dbName].Dictionary.GetString("sensorMinTempUnits");


                        var others1 = item[CouchbaseReplicator.dbName].Dictionary.GetArray("others");

                        // Each entry becomes one FieldModel holding the first non-null "fieldname"
                        // and "value". A missing or null key leaves an empty string:
                        // {fieldname:"Vendor", value:null} gives ("Vendor", "").
                        if (others1 != null && others1.Count > 0)
                        {
                            foreach (DictionaryObject others2 in others1)
                            {
                                var fields = others2.ToList();
                                var fieldName = "";
                                var fieldValue = "";
                                for (int i = 0; i < fields.Count; i++)
                                {
                                    if (fields[i].Key == "fieldname")
                                    {
                                        if (fields[i].Value != null)
                                        {
                                            fieldName = fields[i].Value.ToString();
                                            break;
                                        }
                                    }
                                }
                                for (int i = 0; i < fields.Count; i++)
                                {
                                    if (fields[i].Key == "value")
                                    {
                                        if (fields[i].Value != null)
                                        {
                                            fieldValue = fields[i].Value.ToString();
                                            break;
                                        }
                                    }
                                }
                                var FieldData = new FieldModel { fieldname = fieldName, value = fieldValue };
                                others.Add(FieldData);
                            } 
                            
                        }

                        // pAndId is given only the title list; the ids stay in lst_lstPAndId_id.
                        AppData.Process_SafetyInformation_Detector.Add(new Detector { tagNo = tagNo, Type = Type, pAndId = lst_pandId, service = service, serviceOther = serviceOther, text = generalDescription, serialNumber = serialNumber, modelno = modelNumber, supplyPower = supplyPower, supplyPowerUnits=supplyPowerUnits, opSignal = out_Signal, opSignalUnits = out_SignalUnits, sensorType = sensorType, sensorTypeUnits = sensorTypeUnits, sensorRange = sensorRange, sensorRangeUnits = sensorRangeUnits ,calibrationRange = calRange, calibrationRangeUnits = calRangeUnits, maxTemp = maxTemp, maxTempUnits = maxTempUnits, minTemp = minTemp, minTempUnits = minTempUnits, others = others });
                    }
                }

            }

            catch(Exception)
            {

            }
        }

        public async void BindData()
        {
            try
            {

                if (Equipment == "Detector")
                {
                    // The labels are overwritten on each pass, so if several detectors were loaded
                    // the last one is what shows.
                    for (int i = 0; i < AppData.Process_SafetyInformation_Detector.Count; i++)
                    {
                        var detectordata = AppData.Process_SafetyInformation_Detector[i];
                        // Getting a list of pandid title from equipment id that is saved during downloaded .
                        PandIdData.GetPidList(AppData.pandIDdata, lst_lstPAndId_id, lst_lstPAndId_pandId);
                        Detector_tagno.Text = detectordata.tagNo;
                        if (!string.IsNullOrEmpty(detectordata.Type))
                        {
                            // A code outside 1..2, or one that is not a number, throws. The catch
                            // below then ends binding, leaving the later labels unset.
                            Detector_Type.Text = typelist[Convert.ToInt32(detectordata.Type) - 1];
                        }


                        //Getting service list And display the selected type from
                        if (!string.IsNullOrEmpty(detectordata.service))
                        {

                            // Service "4" is "Other", so the free-text serviceOther is appended:
                            // "Other(" + serviceOther + ")".
                            if (Applicationlist[Convert.ToInt32(detectordata.service) - 1] == "Other")
                            {


                                Detector_Service.Text = Applicationlist[Convert.ToInt32(detectordata.service) - 1] + "(" + detectordata.serviceOther + ")";

                            }
                            else
                            {

                                Detector_Service.Text = Applicationlist[Convert.ToInt32(detectordata.service) - 1];

                            }
                        }
               
                        Detector_GeneralDescription.Text = detectordata.text;
                        Detector_SerialNumber.Text = detectordata.serialNumber;
                        Detector_ModelNumber.Text = detectordata.modelno;
                        Detector_SupplyPower.Text = detectordata.supplyPower;

                        if (!string.IsNullOrEmpty(detectordata.supplyPowerUnits))
                        {
                            // powerSupply has a single entry, so only code "1" is valid here,
                            // giving "Supply Power (Volts):".
                            Detector_Supply_Power_Unit.Text = "Supply Power (" + powerSupply[Convert.ToInt32(detectordata.supplyPowerUnits) - 1 ] + "):";
                        }

                        Detector_OutputSignal.Text = detectordata.opSignal;
                        if (!string.IsNullOrEmpty(detectordata.opSignalUnits))
                        {
                            Detector_Output_Signal_Unit.Text = "Output Signal(" + opSignallist[Convert.ToInt32(detectordata.opSignalUnits) - 1] + "):";
                        }


                        Detector_SensorType.Text = detectordata.sensorType;
                        if (!string.IsNullOrEmpty(detectordata.sensorTypeUnits))
                        {
                                // Unlike the other units, sensorTypeUnits is shown as stored, with
                                // no list lookup.
                                Detector_Sensor_Type_Unit.Text = "Sensor Type (" + detectordata.sensorTypeUnits + "):";                         
                        }



                        Detector_SensorRange.Text = detectordata.sensorRange;
                        // The count check skips codes above 3: for "5", 3 >= 5 fails and the label
                        // keeps its default. Code "0" still gives index -1 and throws.
                        if (!string.IsNullOrEmpty(detectordata.sensorRangeUnits) && CalibrationRangelist.Count >= Convert.ToInt32(detectordata.sensorRangeUnits))
                        {
                            Detector_Sensor_Range_Unit.Text = "Range (" + CalibrationRangelist[Convert.ToInt32(detectordata.sensorRangeUnits) - 1] + ") :";

                        }

                        Detector_CalibrationRange.Text = detectordata.calibrationRange;
                        if (!string.IsNullOrEmpty(detectordata.calibrationRangeUnits))
                        {
                            // Uses the same CalibrationRangelist as the range units, so "2" gives
                            // "Calibration Range (PMF):".
                            Detector_Calibration_Range_Unit.Text = "Calibration Range (" + CalibrationRangelist[Convert.ToInt32(detectordata.calibrationRangeUnits) - 1] + "):";
                        }

                        Detector_MaximumTemperature.Text = detectordata.maxTemp;
                        if (!string.IsNullOrEmpty(detectordata.maxTempUnits))
                        {
                            // Temperature codes "1" and "2" map to "°C" and "℉"; the minimum
                            // temperature uses the same list.
                            Detector_Maximum_Temperature_Unit.Text = "Maximum Temperature(" + Temperaturelist[Convert.ToInt32(detectordata.maxTempUnits) - 1] + "):";
                        }


                        Detector_MinimumTemperature.Text = detectordata.minTemp;
                        if (!string.IsNullOrEmpty(detectordata.minTempUnits))
                        {

                            Detector_Minimum_Temperature_Unit.Text = "Minimum Temperature (" + Temperaturelist[Convert.ToInt32(detectordata.minTempUnits) - 1] + ")";
                        }



                        //Getting addition fields data and Display dynamically in webview

                        if (detectordata.others.Count > 0)
                        {

                            // The busy indicator is shown for 700 ms before the HTML is built. The
                            // finally block hides it again.
                            layoutIndicator.IsVisible = true;
                            actInd.IsRunning = true;
                            actInd.IsEnabled = true;
                            await Task.Delay(700);

                            // Builds one complete HTML page from all extra fields.
                            string v = getHtmlstring(detectordata.others);
                            webViewAdditionFields.BackgroundColor = Color.Transparent;
                            var list = new List<string>();
                            list.Add(v);
                            // The control's ItemsSource gets a one-element list holding that page.
                            this.webViewAdditionFields.ItemsSource = list;

                        }
                        else
                        {
                            // With no extra fields the control is hidden entirely.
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
                // Runs after normal completion and after a swallowed exception, so the indicator
                // never stays visible.
                layoutIndicator.IsVisible = false;
                actInd.IsRunning = false;
                actInd.IsEnabled = false;
            }
        }

        //Getting Addition fields data as html string for addition fields webview Display 
        private String getHtmlstring(List<FieldModel> fieldsdata)
        {

            // Stays null if building the rows throws. If the rows string is null, the
            // concatenation treats it as empty and yields a table with no rows.
            string table = null;
            string columns = string.Empty;
            try
            {
                columns = getAdditionalsfieldsHtmlRowsDataAsHtmlString(fieldsdata);

                // The CSS collapses the table borders and gives every cell a light grey border and
                // left-aligned text.
                table = "<!DOCTYPE html><html style='font-family:Arial'><head><style>table {border-collapse:collapse;width: 100 %;}td, th {border:1px solid #dddddd;text-align: left;padding: 2px;}</style> </head> <body> <table style='width:100%' cellpadding = '0' cellspacing = '0'>" + columns + " </ table ></ body ></ html >";


            }
            catch (Exception)
            {
            }
            return table;
        }


        //Getting fields and Values for Dynamic webview.
        private String getAdditionalsfieldsHtmlRowsDataAsHtmlString(List<FieldModel> models)
        {
            // Stays null when models is empty, because it is only assigned inside the loop.
            string table = null;
            String fieldname = "";
            String fieldvalue = "";
            StringBuilder stringBuilder = new StringBuilder();
            string row = "<tr><td align=\"left\"> " + fieldname + "</td><td align=\"left\"> " + fieldvalue + "</td></tr>";

            try
            {
                foreach (var item in models)
                {
                    // Names and values are HTML-encoded, so text such as "A<B" is shown literally
                    // as "A&lt;B" rather than read as markup.
                    fieldname = WebUtility.HtmlEncode(item.fieldname);
                    fieldvalue = WebUtility.HtmlEncode(item.value); ;
                    row = "<tr><td align=\"left\"> " + fieldname + "</td><td align=\"left\"> " + fieldvalue + "</td></tr>";
                    stringBuilder.Append(row);
                    // Reassigned after each row, so after the loop it holds every row in list
                    // order.
                    table = stringBuilder.ToString();
                }
            }

            catch
            {

            }
            return table;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Sets the offline element's visibility from the connection state at the moment the
            // page appears.
            if(CrossConnectivity.Current.IsConnected)
            {
                test.IsVisible = false;
            }
            else
            {
                test.IsVisible = true;
            }


            // The handler runs for each "OnConnectionChanged" message sent by App while this page
            // is subscribed. It makes a new LoginInfoDataAccess on every call.
            MessagingCenter.Subscribe<App>(this,"OnConnectionChanged",async (sender) => {


                LoginInfoDataAccess _loginInfoDataAccess = new LoginInfoDataAccess();
                try
                {

                    if (CrossConnectivity.Current.IsConnected)
                    {
                        // A loading dialog covers the reconnection work and is dismissed in the
                        // inner finally, even if a step throws.
                        var dialog = await XF.Material.Forms.UI.Dialogs.MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", configuration: AppData.loadingDialogConfiguration);

                        try
                        {
                            test.IsVisible = false;

                            // The "Stopped", "Offline" and "Error" statuses take identical steps:
                            // read the saved login, copy its sgurl into AppData, then start the
                            // replicator with its username and password. Any other status, or no
                            // saved login, starts nothing.
                            if (AppData.ReplicationStatus == "Stopped")
                            {
                                var loginInfo = _loginInfoDataAccess.GetLoginInfo();
                                if (loginInfo != null)
                                {
                                    AppData.sgurl = loginInfo.sgurl;
                                    CouchbaseReplicator.startCBReplicator(loginInfo.username, loginInfo.password);
                                }

                            }
                            else if (AppData.ReplicationStatus == "Offline")
                            {
                                var loginInfo1 = _loginInfoDataAccess.GetLoginInfo();
                                if (loginInfo1 != null)
                                {
                                    AppData.sgurl = loginInfo1.sgurl;
                                    CouchbaseReplicator.startCBReplicator(loginInfo1.username, loginInfo1.password);
                                }
                            }
                            else if (AppData.ReplicationStatus == "Error")
                            {
                                var loginInfo2 = _loginInfoDataAccess.GetLoginInfo();
                                if (loginInfo2 != null)
                                {
                                    AppData.sgurl = loginInfo2.sgurl;
                                    CouchbaseReplicator.startCBReplicator(loginInfo2.username, loginInfo2.password);
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // do nothing
                        }
                        finally
                        {

                           await dialog.DismissAsync();
                        }

                    }
                    else
                    {
                        test.IsVisible = true;
                    }
                }
                catch
                {
                    // do nothing
                }
                finally
                {
                    _loginInfoDataAccess = null;
                }
            });

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Pairs with the Subscribe in OnAppearing, so the handler does not run while the page
            // is hidden. Each appearance registers exactly one subscription.
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
        }
    }
}
