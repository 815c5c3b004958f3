/*
 * Shows the process safety details of one piece of equipment, read from the local Couchbase Lite
 * database. The constructor first builds lookup lists for the coded fields. GetData then queries
 * documents of the given type and keeps only the one whose document ID equals the key, storing it
 * in AppData.Process_SafetyInformation_Vessel along with its P&ID titles and ids. BindData turns
 * the stored 1-based codes into list text and fills the labels, and it renders any extra fields as
 * an HTML table. OnAppearing shows an offline marker and subscribes to connection-change messages,
 * and OnDisappearing removes that subscription.
 */
using Couchbase.Lite;
using Couchbase.Lite.Query;
using Plugin.Connectivity;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PSIVessel : ContentPage
    {
        /// <summary>
        /// Temperature units indexed by a 1-based stored code, so code "1" shows as "°C" and "2" as
        /// "℉".
        /// </summary>
        List<string> Temperaturelist;
        List<string> DesignValuelist;
        /// <summary>
        /// Liquid level indicator types, stored as codes "1" to "4".
        /// </summary>
        List<string> liquidlevellist;
        /// <summary>
        /// Service names, whose order fixes the codes: "Other" is 6, "Caustic" is 9 and "Acid" is
        /// 10, the three codes BindData extends with serviceOther.
        /// </summary>
        List<string> servicelist;
        List<string> fieldlist;
        /// <summary>
        /// Pressure units for both pressure fields, twelve entries, so valid codes run from "1"
        /// (PSIA) to "12" (in-H₂O).
        /// </summary>
        List<string> WorkingPressureunit;
        List<string> corrisionallowanceunitsList;
        string pandID_Id = "";
        /// <summary>
        /// One inner list of P&amp;ID titles per matched document, added in step with the id list
        /// below so the same outer index refers to the same document.
        /// </summary>
        List<List<string>> lst_lstPAndId_pandId = new List<List<string>>();
        /// <summary>
        /// P&amp;ID ids that parallel the titles list above, entry for entry.
        /// </summary>
        List<List<string>> lst_lstPAndId_id = new List<List<string>>();
        /// <summary>
        /// Document type used as the query filter, and checked against "Vessel" before any label is
        /// filled.
        /// </summary>
        string Equipment = "";
        /// <summary>
        /// Compared with each result's document ID to choose the single record to show.
        /// </summary>
        string Key1 = "";
        /// <summary>
        /// The lookup lists must exist before BindData runs, because BindData indexes them with the
        /// stored codes.
        /// </summary>
        public PSIVessel(string Key, string equipment)
        {
            InitializeComponent();
            this.Equipment = equipment;
            this.Key1 = Key;

            lblvessels_pid.Text = "P&ID: ";
            Temperaturelist = new List<string>();
            Temperaturelist.Add("°C");
            Temperaturelist.Add("℉");

            DesignValuelist = new List<string>();
            DesignValuelist.Add("ft³");
            DesignValuelist.Add("m³");
            DesignValuelist.Add("cm³");
            DesignValuelist.Add("in³");


            liquidlevellist = new List<string>();
            liquidlevellist.Add("Tubular");
            liquidlevellist.Add("Flat Armored");
            liquidlevellist.Add("Armored Bulls Eye");
            liquidlevellist.Add("High Pressure Industrial");

            servicelist = new List<string>();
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


            fieldlist = new List<string>();
            fieldlist.Add("Insulated");
            fieldlist.Add("Non-Insulated");

            WorkingPressureunit = new List<string>();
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
            WorkingPressureunit.Add("mm-H₂O");
            WorkingPressureunit.Add("in-H₂O");

            corrisionallowanceunitsList = new List<string>();
            corrisionallowanceunitsList.Add("inch");
            corrisionallowanceunitsList.Add("mm");

            // GetData must finish before BindData reads the shared AppData list. BindData is async
            // void, so the constructor returns at its first await and the rest of the binding
            // continues later.
            GetData();
            BindData();
        }

        public void GetData()
        {
            this.Title = "Process Safety Information";
            // The first select result is the whole document, read back under the database name,
            // and the second is the document ID, read back as item[1].
            var query = QueryBuilder.Select(SelectResult.All(), SelectResult.Expression(Meta.ID))
                .From(DataSource.Database(CouchbaseReplicator.database))
                .Where(
                Expression.Property("documentType")
                .EqualTo(Expression.String(Equipment))
                  );

            try
            {
                List<Result> rows = query.Execute().AllResults();
                // The shared list is replaced on each call, so entries from an earlier page never
                // reach BindData.
                AppData.Process_SafetyInformation_Vessel = new List<Vessels>();
                foreach (var item in rows)
                {
                    List<FieldModel> fldModelList = new List<FieldModel>();
                    List<string> lst_pandID = new List<string>();
                    List<string> lst_recordid = new List<string>();

                    string recordid = item[1].ToString();

                    // Document IDs are unique within a database, so at most one row gets past this
                    // check.
                    if (Key1 == recordid)
                    {
                        string tagNo = item[CouchbaseReplicator.dbName].Dictionary.GetString("tagNo");
                        // Each pAndId element is a dictionary. Its pandID_Title value goes to the
                        // titles list and its id value goes to the ids list, and other keys are
                        // ignored. When the array is missing, the vessel keeps an empty P&ID list
                        // and nothing is added to the nested lists.
                        var pAndId = item[CouchbaseReplicator.dbName].Dictionary.GetArray("pAndId"); if (pAndId != null)
                        {
                            lst_pandID = new List<string>();
                            lst_recordid = new List<string>();

                            foreach (var item0 in pAndId)
                            {
                                var pandIDlist = ((Couchbase.Lite.DictionaryObject)item0).ToList();
                                for (int i = 0; i < pandIDlist.Count; i++)
                                {
                                    if (pandIDlist[i].Key == "pandID_Title")
                                    {
                                        lst_pandID.Add(pandIDlist[i].Value.ToString());
                                    }
                                    else if (pandIDlist[i].Key == "id")
                                    {
                                        lst_recordid.Add(pandIDlist[i].Value.ToString());
                                    }
                                }
                            }
                            // Both outer lists grow together, which keeps their indexes aligned
                            // for PandIdData.GetPidList.
                            lst_lstPAndId_id.Add(lst_recordid);
                            lst_lstPAndId_pandId.Add(lst_pandID);
                        }

                        string service = item[CouchbaseReplicator.dbName].Dictionary.GetString("service");
                        string serviceOther = item[CouchbaseReplicator.dbName].Dictionary.GetString("serviceOther");
                        string text = item[CouchbaseReplicator.dbName].Dictionary.GetString("text");
                        string des = item[CouchbaseReplicator.dbName].Dictionary.GetString("desCode");
                        string field = item[CouchbaseReplicator.dbName].Dictionary.GetString("field");
                        string manufacture = item[CouchbaseReplicator.dbName].Dictionary.GetString("manufacture");
                        string model = item[CouchbaseReplicator.dbName].Dictionary.GetString("model");
                        string year = item[CouchbaseReplicator.dbName].Dictionary.GetString("yearManufactured");
                        string sr = item[CouchbaseReplicator.dbName].Dictionary.GetString("srNo");
                        string tubemawp = item[CouchbaseReplicator.dbName].Dictionary.GetString("tubeSideMawp");
                        string tubemawpunit = item[CouchbaseReplicator.dbName].Dictionary.GetString("tubeSideMawpUnits");
                        string shellmawp = item[CouchbaseReplicator.dbName].Dictionary.GetString("shellSideMawp");
                        string shellmawpunit = item[CouchbaseReplicator.dbName].Dictionary.GetString("shellSideMawpUnits");
                        string testpresure = item[CouchbaseReplicator.dbName].Dictionary.GetString("minWorkPressure");
                        string testpresureunit = item[CouchbaseReplicator.dbName].Dictionary.GetString("minWorkPressureUnits");
                        string testtemprature = item[CouchbaseReplicator.dbName].Dictionary.GetString("maxMetalTemp");
                        string testtempraureunit = item[CouchbaseReplicator.dbName].Dictionary.GetString("maxMetalTempUnits");
                        string designcapacity = item[CouchbaseReplicator.dbName].Dictionary.GetString("designCapacity");
                        string designcapacityunit = item[CouchbaseReplicator.dbName].Dictionary.GetString("designCapacityUnits");
                        // bool.ToString gives "True" or "False", the exact strings BindData
                        // compares against.
                        string nationalboardyes = item[CouchbaseReplicator.dbName].Dictionary.GetBoolean("nationalBoardYes").ToString();
                        string nationalboardnumber = item[CouchbaseReplicator.dbName].Dictionary.GetString("nationalBoardNumer");
                        string liquidlevelindicator = item[CouchbaseReplicator.dbName].Dictionary.GetString("visualLiquidIndicator");
                        string corrosionallowance = item[CouchbaseReplicator.dbName].Dictionary.GetString("corrisionallowance");
                        string corrosionallowanceunit = item[CouchbaseReplicator.dbName].Dictionary.GetString("corrisionallowanceunits");

                        // Each "others" element is a dictionary. The first non-null fieldname and
                        // value are taken, and a missing one stays "". For example,
                        // {fieldname:"Coating", value:"Epoxy"} becomes a FieldModel with those two
                        // strings.
                        var fields = item[CouchbaseReplicator.dbName].Dictionary.GetArray("others");
                        if (fields != null && fields.Count > 0)
                        {
                            foreach (var item1 in fields)
                            {
                                var dic = ((Couchbase.Lite.DictionaryObject)item1).ToList();
                                string k1 = "";
                                string k2 = "";
                                for (int i = 0; i < dic.Count; i++)
                                {
                                    if (dic[i].Key == "fieldname")
                                    {
                                        if (dic[i].Value != null)
                                        {
                                            k1 = dic[i].Value.ToString();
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
                                            k2 = dic[i].Value.ToString();
                                            break;
                                        }
                                    }
                                }
                                FieldModel pdata = new FieldModel()
                                {
                                    fieldname = k1,
                                    value = k2,
                                };
                                fldModelList.Add(pdata);


                            }
                        }
                        // Several stored keys land on properties with other names: minWorkPressure
                        // becomes testPressure, maxMetalTemp becomes testTemperature, and
                        // manufacture becomes manufacturer.
                        AppData.Process_SafetyInformation_Vessel.Add(
                        new Vessels()
                        {
                            tagNo = tagNo,
                            pAndId = lst_pandID,
                            text = text,
                            desCode = des,
                            service = service,
                            serviceOther = serviceOther,
                            manufacturer = manufacture,
                            model = model,
                            yearManufactured = year,
                            srNo = sr,
                            tubeSideMawp = tubemawp,
                            tubeSideMawpUnits = tubemawpunit,
                            shellSideMawp = shellmawp,
                            shellSideMawpUnits = shellmawpunit,
                            testPressure = testpresure,
                            testPressureUnits = testpresureunit,
                            testTemperature = testtemprature,
                            testTemperatureUnits = testtempraureunit,
                            designCapacity = designcapacity,
                            designCapacityUnits = designcapacityunit,
                            nationalBoardYes = nationalboardyes,
                            nationalBoardNumber = nationalboardnumber,
                            visualLiquidIndicator = liquidlevelindicator,
                            corrisionallowance = corrosionallowance,
                            corrisionallowanceunits = corrosionallowanceunit,
                            field = field,
                            others = fldModelList,

                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // The alert is posted to the main thread. Anything added to the list before the
                // failure stays there for BindData.
                Device.BeginInvokeOnMainThread(() => DisplayAlert("Alert", "The vessel data could not be read.", "OK"));
            }
        }

        /// <summary>
        /// Every coded field is stored as a 1-based number in a string, so the code converts it and
        /// subtracts one before indexing its list. A non-numeric or out-of-range code throws, the
        /// empty catch ends the rest of the binding, and finally still hides the busy indicator.
        /// </summary>
        public async void BindData()
        {
            try
            {
                // Other equipment types skip all binding, and the Vessel section keeps its layout
                // visibility.
                if (Equipment == "Vessel")
                {
                    this.Vessel.IsVisible = true;
                    for (int i = 0; i < AppData.Process_SafetyInformation_Vessel.Count; i++)
                    {
                        var vesseldata = AppData.Process_SafetyInformation_Vessel[i];

                        // Builds the P&ID text from the shared P&ID data and the two nested lists
                        // filled in GetData.
                        string pandIDIdNumber1 = PandIdData.GetPidList(AppData.pandIDdata, lst_lstPAndId_id, lst_lstPAndId_pandId);
                        Vessel_tagno.Text = vesseldata.tagNo;
                        Vessel_Pid.Text = pandIDIdNumber1;
                        if (!string.IsNullOrEmpty(vesseldata.field))
                        {
                            // Field code "1" shows "Insulated" and "2" shows "Non-Insulated".
                            Vessel_Field.Text = fieldlist[Convert.ToInt32(vesseldata.field) - 1];
                        }
                        if (!string.IsNullOrEmpty(vesseldata.service))
                        {
                            // For Other, Acid and Caustic the free-text serviceOther is appended
                            // in brackets, so code "10" with serviceOther "X" shows "Acid(X)".
                            // Every other code shows just the list name.
                            if (servicelist[Convert.ToInt32(vesseldata.service) - 1] == "Other")
                            {
                                Vessel_Service.Text = servicelist[Convert.ToInt32(vesseldata.service) - 1] + "(" + vesseldata.serviceOther + ")";
                            }
                            else if (servicelist[Convert.ToInt32(vesseldata.service) - 1] == "Acid")
                            {
                                Vessel_Service.Text = servicelist[Convert.ToInt32(vesseldata.service) - 1] + "(" + vesseldata.serviceOther + ")";
                            }
                            else if (servicelist[Convert.ToInt32(vesseldata.service) - 1] == "Caustic")
                            {
                                Vessel_Service.Text = servicelist[Convert.ToInt32(vesseldata.service) - 1] + "(" + vesseldata.serviceOther + ")";
                            }
                            else
                            {
                                Vessel_Service.Text = servicelist[Convert.ToInt32(vesseldata.service) - 1];
                            }
                        }
                        Vessel_DesignCode.Text = vesseldata.desCode;
                        Vessel_Manufacturer.Text = vesseldata.manufacturer;
                        Vessel_GeneralDescription.Text = vesseldata.text;
                        Vessel_Model.Text = vesseldata.model;
                        Vessel_YearManufactured.Text = vesseldata.yearManufactured;
                        Vessel_SerialNumber.Text = vesseldata.srNo;
                        // The tube-side MAWP fills the working pressure value, and the shell-side
                        // MAWP below fills the working temperature value with a temperature unit.
                        Vessel_Maximum_Allowable_Working_Pressure.Text = vesseldata.tubeSideMawp;
                        if (!string.IsNullOrEmpty(vesseldata.tubeSideMawpUnits))
                        {
                            // The caption is rewritten with its unit, so code "2" gives "Maximum
                            // Allowable Working Pressure (PSIG):". When the code is empty, the
                            // caption keeps its layout text.
                            Vessel_MaximumAllowableWorkingPressure.Text = "Maximum Allowable Working Pressure (" + WorkingPressureunit[Convert.ToInt32(vesseldata.tubeSideMawpUnits) - 1] + "):";
                        }
                        Vessel_Maximum_Allowable_Working_Temperature.Text = vesseldata.shellSideMawp;
                        if (!string.IsNullOrEmpty(vesseldata.shellSideMawpUnits))
                        {
                            Vessel_MaximumAllowableWorkingTemperature.Text = "Maximum Allowable Working Temperature (" + Temperaturelist[Convert.ToInt32(vesseldata.shellSideMawpUnits) - 1] + "):";
                        }
                        // The minimum work pressure and maximum metal temperature from GetData
                        // fill the two minimum design metal rows, each with its unit caption.
                        Vessel_Minimum_Design_Metal_Pressure.Text = vesseldata.testPressure;
                        if (!string.IsNullOrEmpty(vesseldata.testPressureUnits))
                        {
                            Vessel_MinimumDesignMetalPressure.Text = "Minimum Design Metal Pressure (" + WorkingPressureunit[Convert.ToInt32(vesseldata.testPressureUnits) - 1] + ") :";
                        }
                        Vessel_Minimum_Design_Metal_Temperature.Text = vesseldata.testTemperature;
                        if (!string.IsNullOrEmpty(vesseldata.testTemperatureUnits))
                        {
                            Vessel_MinimumDesignMetalTemperature.Text = "Minimum Design Metal Temperature (" + Temperaturelist[Convert.ToInt32(vesseldata.testTemperatureUnits) - 1] + ") :";
                        }
                        Vessel_DesignCapacity.Text = vesseldata.designCapacity;
                        if (!string.IsNullOrEmpty(vesseldata.designCapacityUnits))
                        {
                            // Design capacity code "2" shows "Design Capacity (m³):".
                            Vessel_Design_Capacity_Unit.Text = "Design Capacity (" + DesignValuelist[Convert.ToInt32(vesseldata.designCapacityUnits) - 1] + "):";
                        }
                        Vessel_Corrosion_Allowance.Text = vesseldata.corrisionallowance;
                        if (!string.IsNullOrEmpty(vesseldata.corrisionallowanceunits))
                        {
                            Vessel_CorrosionAllowance.Text = "Corrosion Allowance (" + corrisionallowanceunitsList[Convert.ToInt32(vesseldata.corrisionallowanceunits) - 1] + "):";
                        }
                        // Only the strings "True" and "False" make the stamp and number visible.
                        // Any other value leaves both controls as the layout set them.
                        if (vesseldata.nationalBoardYes == "True")
                        {
                            Vessel_NationalBoardStamp.Text = "Yes";
                            Vessel_NationalBoardNumer.Text = vesseldata.nationalBoardNumber;
                            Vessel_NationalBoardStamp.IsVisible = true;
                            Vessel_NationalBoardNumer.IsVisible = true;
                        }
                        else if (vesseldata.nationalBoardYes == "False")
                        {
                            Vessel_NationalBoardStamp.Text = "No";
                            Vessel_NationalBoardNumer.Text = vesseldata.nationalBoardNumber;
                            Vessel_NationalBoardStamp.IsVisible = true;
                            Vessel_NationalBoardNumer.IsVisible = true;
                        }

                        if (!string.IsNullOrEmpty(vesseldata.visualLiquidIndicator))
                        {
                            Vessel_VisualLiquidLevelIndicator.Text = liquidlevellist[Convert.ToInt32(vesseldata.visualLiquidIndicator) - 1];
                        }

                        // The indicator is shown first, and the 700 ms delay gives it time to
                        // appear before the HTML is built. The HTML is then handed over as a
                        // one-item list, because the control takes it through ItemsSource.
                        if (vesseldata.others.Count > 0)
                        {
                            layoutIndicator.IsVisible = true;
                            actInd.IsRunning = true;
                            actInd.IsEnabled = true;
                            await Task.Delay(700);
                            string htmlstring = getHtmlstring(vesseldata.others);
                            webViewAdditionFields.BackgroundColor = Color.Transparent;
                            List<string> f = new List<string>();
                            f.Add(htmlstring);
                            webViewAdditionFields.ItemsSource = f;
                        }
                        else
                        {
                            // With no extra fields, the control is hidden so no empty table
                            // appears.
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
                // Runs on success, on a caught exception and when there are no extra fields, so
                // the indicator never stays on.
                layoutIndicator.IsVisible = false;
                actInd.IsRunning = false;
                actInd.IsEnabled = false;
            }
        }

        /// <summary>
        /// Wraps the row markup from getAdditionalsfieldsHtmlRowsDataAsHtmlString in a full HTML
        /// document with inline table styles. Returns null if building the string throws.
        /// </summary>
        private string getHtmlstring(List<FieldModel> fieldsdata)
        {
            string html = null;
            string allrows = "";
            string AdditionalFieldsClass = string.Empty;
            try
            {
                string platform = Device.OS.ToString();
                allrows = getAdditionalsfieldsHtmlRowsDataAsHtmlString(fieldsdata);
                html = "<!DOCTYPE html>" +
                    "<html style='font-family:Arial'>" +
                    "<head><style>" +
                    "table {" +
                    "border-collapse:collapse;" +
                    "width: 100 %;" +
                    "}" +

                    "td, th {" +
                    "border:1px solid #dddddd;" +
                    "text-align: left;" +
                    "padding: 2px;}</style> </head> <body> <table style='width:100%' cellpadding = '0' cellspacing = '0'>" +
                    allrows + " </ table ></ body ></ html >";
            }
            catch (Exception ex)
            {
            }
            return html;
        }
        /// <summary>
        /// Turns each FieldModel into one table row, with the name in the first cell and the value
        /// in the second. Both are HTML-encoded, so characters such as &lt; or &amp; show as text
        /// instead of markup. Returns null for an empty list, since htmlstring is only set inside
        /// the loop.
        /// </summary>
        private string getAdditionalsfieldsHtmlRowsDataAsHtmlString(List<FieldModel> models)
        {
            string htmlstring = null;
            string fieldname = "";
            string fieldvalue = "";
            StringBuilder stringBuilder = new StringBuilder();
            //this row is for Field name and value in two cells
            string row = "<tr><td align=\"left\"> " + fieldname + "</td><td align=\"left\"> " + fieldvalue + "</td></tr>";
            try
            {
                foreach (var item in models)
                {
                    fieldname = WebUtility.HtmlEncode(item.fieldname);
                    fieldvalue = WebUtility.HtmlEncode(item.value);
                    row = "<tr><td align=\"left\"> " + fieldname + "</td><td align=\"left\"> " + fieldvalue + "</td></tr>";
                    stringBuilder.Append(row);
                    // The snapshot is taken after each append, so after the last item it holds
                    // every row.
                    htmlstring = stringBuilder.ToString();
                }
            }
            catch
            {
            }
            return htmlstring;
        }

        /// <summary>
        /// Runs each time the page becomes visible, so the offline marker reflects the connection
        /// at that moment.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            #region check for internet connection
            lblvessels_pid.Text = "P&ID: ";
            if (CrossConnectivity.Current.IsConnected == true)
            {
                test.IsVisible = false;
            }
            else
            {
                test.IsVisible = true;
            }
            // On any connection change message from App, the whole main page is replaced with a
            // new Login page.
            MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", async (sender) =>
            {
                Application.Current.MainPage = new Login();
            });
            #endregion

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Pairs with the subscription in OnAppearing, so a page that is no longer shown does
            // not react to connection changes.
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
        }
    }
}
