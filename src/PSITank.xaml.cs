/*
 * Shows the process safety details of one equipment record, stored in the local Couchbase Lite
 * database, on a read-only page. The constructor fills the unit lookup lists and then calls
 * GetData and BindData, in that order. GetData finds the document whose ID equals Keyid and stores
 * it as a Tanks object in the shared AppData.Process_SafetyInformation_Tank list, collecting its
 * P&ID titles and IDs in the two nested-list fields. BindData reads that shared list back into the
 * labels, turning stored 1-based unit codes into text. Extra "others" fields are HTML-encoded into
 * a table string for a list control, and an offline banner follows connectivity changes while the
 * page is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;

namespace ZalmeDex
{

    public partial class PSITank : ContentPage
    {
        /// <summary>
        /// Document ID of the record to show; GetData compares it with each row's meta ID.
        /// </summary>
        string Keyid = "";
        /// <summary>
        /// Used both as the documentType value the query filters on and, in BindData, to decide
        /// whether the tank section is filled (only when it equals "Tank").
        /// </summary>
        string Equipment = "";
        string pandID_Id = "";
        /// <summary>
        /// The lists below are lookup tables for codes stored in the documents, read with index
        /// code - 1, so their order must match the codes: code "1" is the first entry. Reordering
        /// or inserting an entry changes what every stored record displays.
        /// </summary>
        List<string> typelist;
        List<string> Temperaturelist;
        List<string> DesignValuelist;
        List<string> heightUnitslist;
        List<string> Pressureunit;
        /// <summary>
        /// One inner list of P&amp;ID titles per matched document that has a pAndId array, kept
        /// index-aligned with lst_lstPAndId_id; both are passed together to PandIdData.GetPidList.
        /// </summary>
        private List<List<string>> lst_lstPAndId_pandId = new List<List<string>>();
        private List<List<string>> lst_lstPAndId_id = new List<List<string>>();
        /// <summary>
        /// The lookup lists must be filled before BindData runs, because BindData indexes into
        /// them. BindData is async void, so the constructor returns at its first await, the 700 ms
        /// delay, while the rest of the binding finishes later on the UI thread.
        /// </summary>
        public PSITank(string Key, string equipment)
        {
            InitializeComponent();
            Keyid = Key;
            Equipment = equipment;
            lbl_Tankpid.Text = "P&ID: ";
            typelist = new List<string>();
            typelist.Add("API");
            typelist.Add("Other");
            Temperaturelist = new List<string>();
            Temperaturelist.Add("°C");
            Temperaturelist.Add("℉");
            DesignValuelist = new List<string>();
            DesignValuelist.Add("ft³");
            DesignValuelist.Add("m³");
            DesignValuelist.Add("cm³");
            DesignValuelist.Add("in³");
            heightUnitslist = new List<string>();
            heightUnitslist.Add("in");
            heightUnitslist.Add("ft");
            heightUnitslist.Add("yd");
            heightUnitslist.Add("mm");
            heightUnitslist.Add("cm");
            heightUnitslist.Add("m");
            Pressureunit = new List<string>();
            Pressureunit.Add("PSIA");
            Pressureunit.Add("PSIG");
            Pressureunit.Add("Pa");
            Pressureunit.Add("kPa");
            Pressureunit.Add("ATM");
            Pressureunit.Add("Torr");
            Pressureunit.Add("in-Hg");
            Pressureunit.Add("Bar");
            Pressureunit.Add("mBar");
            Pressureunit.Add("mm-hg");
            Pressureunit.Add("mm-H₂O");
            Pressureunit.Add("in-H₂O");
            GetData();
            BindData();



        }


        /// <summary>
        /// Sets the page title, queries all documents of the Equipment type and maps the one whose
        /// ID matches Keyid into a Tanks object. The shared AppData list is replaced with a new one
        /// on each call, so it ends up holding only the matched record, or nothing if no ID
        /// matches.
        /// </summary>
        public void GetData()
        {

            this.Title = "Process Safety Information";

            // SelectResult.All() puts the whole document under a key named after the database,
            // read below through CouchbaseReplicator.dbName; the second select result is the
            // document's meta ID, read below as item[1].
            var benchQuery = Couchbase.Lite.Query.QueryBuilder.Select(Couchbase.Lite.Query.SelectResult.All(), Couchbase.Lite.Query.SelectResult.Expression(Couchbase.Lite.Query.Meta.ID)).From(Couchbase.Lite.Query.DataSource.Database(CouchbaseReplicator.database)).Where(Couchbase.Lite.Query.Expression.Property("documentType").EqualTo(Couchbase.Lite.Query.Expression.String(Equipment)));

            // Any exception in the query or the mapping ends the loop quietly; records added
            // before it stay in the list and the page shows whatever was bound.
            try
            {
                var rows = benchQuery.Execute().AllResults();

                AppData.Process_SafetyInformation_Tank = new List<Tanks>();

                foreach (var item in rows)
                {
                    // A fresh list per row, so extra fields of one document never mix with
                    // another's.
                    List<FieldModel> OtherActivityModels = new List<FieldModel>();


                    var ids = item[1].ToString();
                    // Document IDs are unique in a database, so at most one row passes this check
                    // and yields a Tanks entry.
                    if (Keyid == ids)
                    {

                        var tagno = item[CouchbaseReplicator.dbName].Dictionary.GetString("tagNo");
                        var pandid = item[CouchbaseReplicator.dbName].Dictionary.GetArray("pAndId");

                        // If the document has no pAndId array, empty lists are stored in the Tanks
                        // object and nothing is added to the nested-list fields.
                        List<string> lstPAndId_pandId = new List<string>();
                        List<string> lstPAndId_id = new List<string>();
                        if (pandid != null)
                        {
                            lstPAndId_pandId = new List<string>();
                            lstPAndId_id = new List<string>();
                            // Each array element is a dictionary; its pandID_Title and id values
                            // are collected in parallel lists, so entry i of one list pairs with
                            // entry i of the other as long as every element has both keys.
                            foreach (Couchbase.Lite.DictionaryObject item1 in pandid)
                            {
                                var dic = item1.ToList();
                                for (int i = 0; i < dic.Count; i++)
                                {
                                    if (dic[i].Key == "pandID_Title")
                                    {
                                        lstPAndId_pandId.Add(dic[i].Value.ToString());
                                    }
                                    else if (dic[i].Key == "id")
                                    {
                                        lstPAndId_id.Add(dic[i].Value.ToString());
                                    }

                                }

                            }
                            lst_lstPAndId_id.Add(lstPAndId_id);
                            lst_lstPAndId_pandId.Add(lstPAndId_pandId);
                        }

                        var likeTextt = item[CouchbaseReplicator.dbName].Dictionary.GetString("text");
                        var tanktype = item[CouchbaseReplicator.dbName].Dictionary.GetString("tankType");
                        var othertype = item[CouchbaseReplicator.dbName].Dictionary.GetString("otherType");
                        var manufactures = item[CouchbaseReplicator.dbName].Dictionary.GetString("manufacturer");
                        var yearBuilts = item[CouchbaseReplicator.dbName].Dictionary.GetString("yearBuilt");
                        var serialnumbers = item[CouchbaseReplicator.dbName].Dictionary.GetString("serialNumber");
                        // GetBoolean yields false for a missing key, so dataplate is always the
                        // string "True" or "False", the two values BindData tests for.
                        var dataplate = item[CouchbaseReplicator.dbName].Dictionary.GetBoolean("dataPlate").ToString();
                        var desequDesCode = item[CouchbaseReplicator.dbName].Dictionary.GetString("desCode");
                        var capacity = item[CouchbaseReplicator.dbName].Dictionary.GetString("capacity");
                        var capacityUnit = item[CouchbaseReplicator.dbName].Dictionary.GetString("capacityUnit");
                        var tankdiameter = item[CouchbaseReplicator.dbName].Dictionary.GetString("diameter");
                        var tankdiameterUnit = item[CouchbaseReplicator.dbName].Dictionary.GetString("diameterUnit");
                        var contractNo = item[CouchbaseReplicator.dbName].Dictionary.GetString("contractNo");
                        var services = item[CouchbaseReplicator.dbName].Dictionary.GetString("service");
                        var desPressure = item[CouchbaseReplicator.dbName].Dictionary.GetString("desPressure");
                        var desPressureUnits = item[CouchbaseReplicator.dbName].Dictionary.GetString("desPressureUnits");
                        var destemps = item[CouchbaseReplicator.dbName].Dictionary.GetString("desTemp");
                        var temperatureUnits = item[CouchbaseReplicator.dbName].Dictionary.GetString("temperatureUnits");
                        var desCapacity = item[CouchbaseReplicator.dbName].Dictionary.GetString("desCapacity");
                        var designCapacityUnits = item[CouchbaseReplicator.dbName].Dictionary.GetString("designCapacityUnits");
                        var height = item[CouchbaseReplicator.dbName].Dictionary.GetString("height");
                        var heightUnit = item[CouchbaseReplicator.dbName].Dictionary.GetString("heightUnit");
                        var minDesignPressure = item[CouchbaseReplicator.dbName].Dictionary.GetString("minDesignPressure");
                        var minDesignPressureUnits = item[CouchbaseReplicator.dbName].Dictionary.GetString("minDesignPressureUnits");
                        var minDesignTemperature = item[CouchbaseReplicator.dbName].Dictionary.GetString("minDesignTemperature");
                        var minDesignTemperatureUnits = item[CouchbaseReplicator.dbName].Dictionary.GetString("minDesignTemperatureUnits");
                        var otherService = item[CouchbaseReplicator.dbName].Dictionary.GetString("otherService");
                        var desCode = item[CouchbaseReplicator.dbName].Dictionary.GetString("designCode");

                        // Optional array of free-form extra fields, each a dictionary with
                        // fieldname and value keys.
                        var additionalsList = item[CouchbaseReplicator.dbName].Dictionary.GetArray("others");

                        if (additionalsList != null && additionalsList.Count > 0)
                        {
                            foreach (Couchbase.Lite.DictionaryObject item1 in additionalsList)
                            {
                                // For each element, the first non-null fieldname and the first
                                // non-null value are taken independently; a missing key leaves an
                                // empty string. For example, {fieldname: "Lining", value: null}
                                // gives the pair ("Lining", "").
                                var dic = item1.ToList();

                                string Fieldnames = "";
                                string Values = "";

                                for (int i = 0; i < dic.Count; i++)
                                {
                                    if (dic[i].Key == "fieldname")
                                    {
                                        if (dic[i].Value != null)
                                        {
                                            Fieldnames = dic[i].Value.ToString();
                                            break;
                                        }
                                    }
                                }
                                for (int i = 0; i < dic.Count; i++)
                                {
                                    if (dic[i].Key == "value")
                                    {
                                        if (dic[i].Value != null)
                                        {
                                            Values = dic[i].Value.ToString();
                                            break;
                                        }
                                    }
                                }

                                FieldModel models = new FieldModel()
                                {
                                    fieldname = Fieldnames,
                                    value = Values
                                };

                                OtherActivityModels.Add(models);
                            }
                        }



                        // A record with a data plate shows layout_t and hides designdata, and
                        // without one the reverse; this runs before BindData, which adjusts
                        // further labels from the same flag.
                        if (dataplate == "True")
                        {
                            layout_t.IsVisible = true;
                            designdata.IsVisible = false;
                        }
                        else
                        {
                            layout_t.IsVisible = false;
                            designdata.IsVisible = true;
                        }

                        // Values go in as stored strings; unit fields stay numeric codes here and
                        // are turned into unit text only in BindData.
                        AppData.Process_SafetyInformation_Tank.Add(new Tanks()
                        {
                            tagNo = tagno,
                            pAndId = lstPAndId_pandId,
                            type = tanktype,
                            otherType = othertype,
                            text = likeTextt,
                            yearBuilt = yearBuilts,
                            manufacture = manufactures,
                            serialnumber = serialnumbers,
                            dataPlate = dataplate,
                            dateplatetext = desequDesCode,
                            capacity = capacity,
                            capacityUnits = capacityUnit,
                            diameter = tankdiameter,
                            diameterUnits = tankdiameterUnit,
                            height = height,
                            heightUnits = heightUnit,
                            designCode = desCode,
                            contractNo = contractNo,
                            desTemp = destemps,
                            desTempUnit = temperatureUnits,
                            desCapacity = desCapacity,
                            desCapacityUnits = designCapacityUnits,
                            desPressure = desPressure,
                            desPressureUnit = desPressureUnits,
                            service = services,
                            otherService = otherService,
                            minDesignPressure = minDesignPressure,
                            minDesignPressureUnit = minDesignPressureUnits,
                            minDesignTemperature = minDesignTemperature,
                            minDesignTemperatureUnit = minDesignTemperatureUnits,
                            others = OtherActivityModels
                    });
                    }

                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Copies the shared AppData tank records into the page's labels when Equipment is "Tank".
        /// Unit codes are read as 1-based indexes into the lookup lists, so code "3" in
        /// heightUnitslist gives "yd". A code that is not a number or is out of range throws, which
        /// jumps to the catch and leaves the remaining labels as they were. The finally block hides
        /// the loading indicator on every path.
        /// </summary>
        public async void BindData()
        {
            try
            {
                if (Equipment == "Tank")
                {
                    Tank.IsVisible = true;
                    // With more than one record each pass overwrites the same labels, so the last
                    // record wins.
                    for (int j = 0; j < AppData.Process_SafetyInformation_Tank.Count; j++)
                    {
                        Tanks tankdata = AppData.Process_SafetyInformation_Tank[j];
                        // Built from all collected P&ID lists together with AppData.pandIDdata,
                        // not from tankdata alone.
                        string PID = PandIdData.GetPidList(AppData.pandIDdata, lst_lstPAndId_id, lst_lstPAndId_pandId);
                        tagno.Text = tankdata.tagNo;
                        Pid.Text = PID;
                        Description.Text = tankdata.text;
                        if (!string.IsNullOrEmpty(tankdata.type))
                        {
                            // Type "2" maps to "Other", and the free-text otherType is added in
                            // brackets, e.g. "Other(Floating roof)"; type "1" shows "API" alone.
                            if (typelist[Convert.ToInt32(tankdata.type)-1] == "Other")
                            {
                                Type1.Text = typelist[Convert.ToInt32(tankdata.type) - 1] + "(" + tankdata.otherType + ")";
                            }
                            else
                            {
                                Type1.Text = typelist[Convert.ToInt32(tankdata.type) - 1];
                            }
                        }
                        MinDesignPressure.Text = tankdata.minDesignPressure;
                        if (!string.IsNullOrEmpty(tankdata.minDesignPressureUnit))
                        {
                            MinDesignPressure_Units.Text = " Minimum Design Pressure (" + Pressureunit[Convert.ToInt32(tankdata.minDesignPressureUnit) - 1] + ")";
                        }

                        MinDesignTemp.Text = tankdata.minDesignTemperature;
                        if (!string.IsNullOrEmpty(tankdata.minDesignTemperatureUnit))
                        {
                            MinDesignTemp_Units.Text = " Minimum Design Temperature (" + Temperaturelist[Convert.ToInt32(tankdata.minDesignTemperatureUnit) - 1] + ")";
                        }
                        Manufacturer.Text = tankdata.manufacture;
                        YearBuilt.Text = tankdata.yearBuilt;
                        serialnumber.Text = tankdata.serialnumber;
                        // dataPlate only ever holds "True" or "False" here (see GetData), so
                        // exactly one of these branches runs.
                        if (tankdata.dataPlate == "True")
                        {
                            Date_Plate.IsVisible = true;
                            datePlate.IsVisible = true;
                            datePlate.Text = tankdata.dateplatetext;
                            Date_Plate.Text = "Date Plate Design Code:";
                        }
                        else if (tankdata.dataPlate == "False")
                        {
                            datePlate.IsVisible = false;
                            Date_Plate.IsVisible = false;
                        }
                        Diameter.Text = tankdata.diameter;
                        if (!string.IsNullOrEmpty(tankdata.diameterUnits))
                        {
                            Diameterunit.Text = "Diameter (" + heightUnitslist[Convert.ToInt32(tankdata.diameterUnits) - 1] + "):";
                        }
                        TankHeight.Text = tankdata.height;
                        if (!string.IsNullOrEmpty(tankdata.heightUnits))
                        {
                            Heightunit.Text = "Height (" + heightUnitslist[Convert.ToInt32(tankdata.heightUnits) - 1] + "):";
                        }

                        // An empty design code hides both its heading and value instead of showing
                        // a blank row.
                        if (string.IsNullOrEmpty(tankdata.designCode))
                        {
                            DesignCode.Text = tankdata.designCode;
                            Design.IsVisible = false;
                            DesignCode.IsVisible = false;
                        }
                        else
                        {
                            DesignCode.Text = tankdata.designCode;
                            Design.IsVisible = true;
                            DesignCode.IsVisible = true;
                        }
                        Contractnumber.Text = tankdata.contractNo;
                        service.Text = tankdata.service;
                        // otherService is added in brackets after the main service text only when
                        // it is present.
                        if (!string.IsNullOrEmpty(tankdata.otherService))
                        {
                            service.Text = service.Text + "(" + tankdata.otherService + ")";
                        }
                        deisgn_temp.Text = tankdata.desTemp;
                        if (!string.IsNullOrEmpty(tankdata.desTempUnit))
                        {
                            Deisgn_Temp.Text = "Deisgn Temperature:(" + Temperaturelist[Convert.ToInt32(tankdata.desTempUnit) - 1] + "):";
                        }
                       
                        design_pressure.Text = tankdata.desPressure;
                        if (!string.IsNullOrEmpty(tankdata.desPressureUnit))
                        {
                            Design_Pressure.Text = "Design Pressure: (" + Pressureunit[Convert.ToInt32(tankdata.desPressureUnit) - 1] + "):";
                        }
                       
                        design_capacity.Text = tankdata.desCapacity;
                        if (!string.IsNullOrEmpty(tankdata.desCapacityUnits))
                        {
                            Design_Capacity.Text = "Design Capacity: (" + DesignValuelist[Convert.ToInt32(tankdata.desCapacityUnits) - 1] + "):";
                        }
                        // The minimum design values are written to a second pair of labels as well
                        // as to the MinDesign ones above, presumably one for each of the two
                        // layouts that GetData toggles.
                        Min_Design_Pressure.Text = tankdata.minDesignPressure;
                        if (!string.IsNullOrEmpty(tankdata.minDesignPressureUnit))
                        {
                            Min_Design_Pressure_Units.Text = " Minimum Design Pressure (" + Pressureunit[Convert.ToInt32(tankdata.minDesignPressureUnit) - 1] + ")";
                        }
                       
                        Min_Design_Temp.Text = tankdata.minDesignTemperature;
                        if (!string.IsNullOrEmpty(tankdata.minDesignTemperatureUnit))
                        {
                            Min_Design_Temp_Units.Text = " Minimum Design Temperature (" + Temperaturelist[Convert.ToInt32(tankdata.minDesignTemperatureUnit) - 1] + ")";
                        }
                       

                        // While the extra fields are prepared, the indicator is shown and the
                        // method yields for 700 ms, which lets the page draw the spinner first.
                        // The HTML table is then handed to the list control as a one-item source.
                        if (tankdata.others.Count > 0)
                        {
                            layoutIndicator.IsVisible = true;
                            actInd.IsRunning = true;
                            actInd.IsEnabled = true;
                            await Task.Delay(700);
                            var htmlLabelString = getHtmlstring(tankdata.others);
                            webViewAdditionFields.BackgroundColor = Color.Transparent;

                            List<string> strpropertyfields = new List<string>();
                            strpropertyfields.Add(htmlLabelString);
                            webViewAdditionFields.ItemsSource = strpropertyfields;
                        }
                        else
                        {
                            webViewAdditionFields.IsVisible = false;
                        }
                    }
                }
                // The finally block still runs after this return and the one in the catch, so the
                // indicator is always hidden at the end.
                return;
            }
            catch (Exception)
            {
                return;
            }
            finally
            {

                layoutIndicator.IsVisible = false;
                actInd.IsRunning = false;
                actInd.IsEnabled = false;
            }
        }
        /// <summary>
        /// Wraps the table rows from getAdditionalsfieldsHtmlRowsDataAsHtmlString in an HTML
        /// document with a bordered table style. The switch has only a default branch, so every
        /// platform gets the same markup. It returns null if building the string throws.
        /// </summary>
        private string getHtmlstring(List<FieldModel> fieldsdata)
        {
            string htmlString = null;
            string htmlRowsData = "";
            var labelvalues = System.String.Empty;


            try
            {

                switch (Xamarin.Forms.Device.OS)
                {
                    default:
                        htmlRowsData = getAdditionalsfieldsHtmlRowsDataAsHtmlString(fieldsdata);
                        // A null row string from the helper adds nothing to the concatenation,
                        // giving a page with an empty table.
                        htmlString =
                       "<!DOCTYPE html>" +
                       "<html style='font-family:Arial'><head>" +
                       "<style>" +
                       "table {border-collapse:collapse;width: 100 %;}td, th {border:1px solid #dddddd;text-align: left;padding: 2px;}" +
                       "</style> </head>" +
                       " <body> " +
                       "<table style='width:100%' cellpadding = '0' cellspacing = '0'>" +
                       htmlRowsData +
                       " </ table ></ body ></ html >";
                        break;
                }

            }
            catch (Exception)
            {

            }


            return htmlString;
        }
        /// <summary>
        /// Builds one two-cell table row per field model, field name on the left and value on the
        /// right, in list order. Both texts are HTML-encoded, so characters such as &lt; or &amp;
        /// in user data show as text rather than markup. An empty list returns null, not an empty
        /// string.
        /// </summary>
        private string getAdditionalsfieldsHtmlRowsDataAsHtmlString(List<FieldModel> models)
        {
            string htmlString = null;
            string fieldname = "";
            string value = "";

            StringBuilder stringBuilder = new StringBuilder();

            string htmlRowString = "<tr>" +
                        "<td align=\"left\"> " + fieldname + "</td>" +
                        "<td align=\"left\"> " + value + "</td>" +
                "</tr>";

            try
            {

                foreach (var model in models)
                {

                    fieldname = WebUtility.HtmlEncode(model.fieldname);
                    value = WebUtility.HtmlEncode(model.value);

                    htmlRowString = "<tr>" +
                    "<td align=\"left\"> " + fieldname + "</td>" +
                    "<td align=\"left\"> " + value + "</td>" +
                    "</tr>";

                    stringBuilder.Append(htmlRowString);
                    // The result is refreshed after every append, so if a later model throws, the
                    // rows built so far are still returned.
                    htmlString = stringBuilder.ToString();
                }
            }
            catch
            {
            }

            return htmlString;
        }

        /// <summary>
        /// Sets the offline banner from the current connection state and then subscribes to the
        /// app's "OnConnectionChanged" message to keep it updated. The subscription is removed in
        /// OnDisappearing; the pairing stops handlers from piling up when the page appears again.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            lbl_Tankpid.Text = "P&ID: ";
            if (CrossConnectivity.Current.IsConnected)
            {
                test.IsVisible = false;
            }
            else
            {
                test.IsVisible = true;
            }
            // The handler checks the live connection state instead of trusting the message, so it
            // is right whichever way the connection changed.
            MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", async sender =>
            {

                if (CrossConnectivity.Current.IsConnected)
                {
                    test.IsVisible = false;

                }
                else
                {
                    test.IsVisible = true;
                }


            });

        }

        /// <summary>
        /// Unsubscribing here matches the subscribe in OnAppearing; without it the page would keep
        /// getting connection messages after it is gone.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
        }
    }

}
