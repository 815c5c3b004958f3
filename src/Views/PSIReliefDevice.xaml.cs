/*
 * Shows one relief-system record on a read-only detail page, looked up in the local Couchbase Lite
 * database by the document ID passed to the constructor. The constructor fills the unit and option
 * tables and then calls getReliefsystemDeviceslist. That method queries the ReliefSystem documents
 * and keeps the one whose ID equals ItemKey. It copies that document's properties into a
 * ReliefSystemItem in the shared AppData.Process_SafetyInformation_ReliefSystem list and gathers
 * its P&ID and protected-equipment arrays into page-level lists. When the page was opened for
 * "Relief Devices", the record is written into the controls, and its type decides whether the
 * valve section or the rupture-disk section is visible.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Couchbase.Lite;
using Couchbase.Lite.Query;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalmeDex.Views
{
    public partial class PSIReliefDevice : ContentPage
    {
        /// <summary>
        /// Document ID compared with the Meta.ID column of each query row; only the row with
        /// exactly this ID is loaded.
        /// </summary>
        string ItemKey = "";
        /// <summary>
        /// Only the exact value "Relief Devices" causes the controls to be filled; any other value
        /// still rebuilds the shared AppData list but leaves the page fields at their XAML
        /// defaults.
        /// </summary>
        string Equipment = "";
        /// <summary>
        /// Two parallel lists of lists: each document with a pnids array adds one inner list to
        /// each. This one holds the elements' "pandID_Id" values and the next holds their "id"
        /// values. The fields are never cleared, so a second call to getReliefsystemDeviceslist
        /// would append to them.
        /// </summary>
        List<List<string>> lst_lstPAndId_pandId = new List<List<string>>();
        List<List<string>> lst_lstPAndId_id = new List<List<string>>();
        /// <summary>
        /// Same pairing for the eqpprotected array: ids here and names in the next field; the names
        /// are flattened into the comma-separated protected-equipment text.
        /// </summary>
        List<List<string>> lst_EqupProtected_Id = new List<List<string>>();
        List<List<string>> lst_EqupProtected_Name = new List<List<string>>();
        /// <summary>
        /// Lookup tables for the numeric codes stored in the documents: a stored code n selects
        /// element n - 1, so "1" gives the first entry. They must be filled before
        /// getReliefsystemDeviceslist runs, because it indexes them.
        /// </summary>
        List<string> APISizeUnitList, InletAndOutletSizeUnitList, connectionTypelist, SetPressureunitlist, CapacityUnitslist, DiskTypeList, TemperatureUnitlist, HolderTypelist, TapSizeList;
        /// <summary>
        /// Key is the relief-system document ID to show, and equipment selects whether the controls
        /// get filled.
        /// </summary>
        public PSIReliefDevice(string Key, string equipment)
        {
            // Must run before the data load, because loading writes straight into the controls
            // that InitializeComponent creates.
            InitializeComponent();
            ItemKey = Key;
            Equipment = equipment;
            APISizeUnitList = new List<string>() { "in²", "cm²", "mm²" };
            InletAndOutletSizeUnitList = new List<string>() { "in", "mm" };
            connectionTypelist = new List<string>() { "Flange", "Threaded", "Weld-in-Line" };
            SetPressureunitlist = new List<string>() { "PSIA", "PSIG", "Pa", "kPa", "ATM", "Torr", "in-Hg", "Bar", "mBar", "mm-hg", "mm-H₂O", "in-H₂O" };
            CapacityUnitslist = new List<string>() { "SCFM", "SCFH", "SCMM", "SCMH", "lb/m", "lb/hr", "g/m", "g/hr", "kg/m", "kg/hr" };
            DiskTypeList = new List<string>() { "Forward Acting", "Reverse Acting", "Graphite" };
            TemperatureUnitlist = new List<string>() { "°C", "℉" };
            HolderTypelist = new List<string>() { "Insert", "Bolted", "Threaded" };
            TapSizeList = new List<string>() { "1/4 in", "1/2 in" };
            // The query runs synchronously in the constructor, so the page is already filled when
            // it is pushed.
            getReliefsystemDeviceslist();
        }

        //method for getting  relief devices list
        public void getReliefsystemDeviceslist()
        {

            // Two columns per row: SelectResult.All() gives a dictionary of all properties, keyed
            // by the database name because the data source has no alias, which is why later reads
            // use result[CouchbaseReplicator.dbName]; Meta.ID is the second column, result[1].
            var query =
            QueryBuilder.Select(SelectResult.All(), SelectResult.Expression(Meta.ID))
                .From(DataSource.Database(CouchbaseReplicator.database))
                .Where(Expression.Property("documentType").EqualTo(Expression.String("ReliefSystem")));//select * from _ where documentType =ReliefSystem

            // Any exception from the query, Guid.Parse, Convert.ToInt32 or a list index lands in
            // the empty catch at the end. Loading then stops at that step, nothing is shown or
            // rethrown, and the page keeps whatever was written so far.
            try
            {
                //select query result
                var queryResultSet = query.Execute().AllResults();
                //assign as list
                AppData.Process_SafetyInformation_ReliefSystem = new List<ReliefSystemItem>();

                // Both sections start hidden, so a missing record, or one with an empty or
                // unrecognised type, shows neither section.
                stckReliefDeviceForConventionalPilotandBellowValves.IsVisible = false; stckReliefDeviceForRuptureDisks.IsVisible = false;

                // Every ReliefSystem document is visited; the filter on ItemKey happens in code
                // rather than in the query's Where clause.
                foreach (var result in queryResultSet)
                {
                    // P&ID_id list
                    List<string> pandId = new List<string>();
                    // Receives the "id" values of the pnids elements, while pandId above receives
                    // their "pandID_Id" values.
                    List<string> pandID_Id_temp = new List<string>();

                    // Temporary id and name collections for this document's eqpprotected elements.
                    List<string> EqupProtected_ID_temp = new List<string>();
                    List<string> EqupProtected_name_temp = new List<string>();


                    // Meta.ID is unique within a database, so at most one row passes the check
                    // below.
                    var ReferenceID = result[1].ToString();
                    // Inside this branch the "id" property goes through Guid.Parse, which throws
                    // when the value is missing or not a GUID. The catch then ends loading before
                    // the record is added.
                    if (ItemKey == ReferenceID)
                    {
                        //get revision id
                        Guid id = Guid.Parse(result[CouchbaseReplicator.dbName].Dictionary.GetValue("id").ToString());


                        //selectedPnidslist
                        var getselectedPnids = result[CouchbaseReplicator.dbName].Dictionary.GetArray("pnids");
                        // When the document has no pnids array, no inner list is added, so the
                        // P&ID lists stay empty instead of gaining an empty entry.
                        if (getselectedPnids != null)
                        {

                            // Each array element is cast to DictionaryObject, and ToList turns it
                            // into key/value pairs; keys other than the two checked below are
                            // ignored.
                            foreach (DictionaryObject xfile in getselectedPnids)
                            {
                                var paramsxfile = xfile.ToList();
                                for (int j = 0; j < paramsxfile.Count; j++)
                                {
                                    // P&ID
                                    if (paramsxfile[j].Key == "pandID_Id")
                                    {
                                        pandId.Add(paramsxfile[j].Value.ToString());
                                    }
                                    else if (paramsxfile[j].Key == "id")
                                    {
                                        pandID_Id_temp.Add(paramsxfile[j].Value.ToString());
                                    }
                                }
                            }
                            // Both inner lists are appended in the same step, so index k of each
                            // outer list belongs to the same document.
                            lst_lstPAndId_id.Add(pandID_Id_temp);
                            lst_lstPAndId_pandId.Add(pandId);
                        }

                        //eqpprotectedlist
                        var geteqpprotected = result[CouchbaseReplicator.dbName].Dictionary.GetArray("eqpprotected");
                        // Same rule as for pnids: without an eqpprotected array nothing is added
                        // to either equipment list.
                        if (geteqpprotected != null)
                        {
                            foreach (DictionaryObject xfile in geteqpprotected)
                            {
                                var paramsxfile = xfile.ToList();
                                // Per element only "id" and "name" are kept; an element lacking
                                // one of them makes the id and name lists differ in length.
                                for (int j = 0; j < paramsxfile.Count; j++)
                                {
                                    if (paramsxfile[j].Key == "id")
                                    {
                                        EqupProtected_ID_temp.Add(paramsxfile[j].Value.ToString());
                                    }
                                    else if (paramsxfile[j].Key == "name")
                                    {
                                        EqupProtected_name_temp.Add(paramsxfile[j].Value.ToString());
                                    }
                                }
                            }
                            // Appended together, keeping the id and name outer lists index-aligned
                            // per document.
                            lst_EqupProtected_Id.Add(EqupProtected_ID_temp);
                            lst_EqupProtected_Name.Add(EqupProtected_name_temp);
                        }



                        // GetString gives null for an absent or non-string property; the
                        // IsNullOrEmpty checks further down then skip the matching unit label or
                        // option text.
                        var userId = result[CouchbaseReplicator.dbName].Dictionary.GetString("userId");
                        var Description = result[CouchbaseReplicator.dbName].Dictionary.GetString("description");
                        var companyId = result[CouchbaseReplicator.dbName].Dictionary.GetString("companyId");
                        var facilityId = result[CouchbaseReplicator.dbName].Dictionary.GetString("facilityId");
                        var unitId = result[CouchbaseReplicator.dbName].Dictionary.GetString("unitId");
                        var pAndId = result[CouchbaseReplicator.dbName].Dictionary.GetString("pAndId");
                        var tagNo = result[CouchbaseReplicator.dbName].Dictionary.GetString("tagNo");
                        var ref_Id = result[CouchbaseReplicator.dbName].Dictionary.GetString("ref_Id");
                        var protectedEquipment = result[CouchbaseReplicator.dbName].Dictionary.GetString("protectedEquipment");
                        var type = result[CouchbaseReplicator.dbName].Dictionary.GetString("type");
                        var manufacture = result[CouchbaseReplicator.dbName].Dictionary.GetString("manufacture");
                        var model = result[CouchbaseReplicator.dbName].Dictionary.GetString("model");
                        var materialofConst = result[CouchbaseReplicator.dbName].Dictionary.GetString("materialofConst");
                        var orificeSize = result[CouchbaseReplicator.dbName].Dictionary.GetString("orificeSize");
                        var orificeSizeUnits = result[CouchbaseReplicator.dbName].Dictionary.GetString("orificeSizeUnits");
                        var inletSize = result[CouchbaseReplicator.dbName].Dictionary.GetString("inletSize");
                        var inletSizeUnits = result[CouchbaseReplicator.dbName].Dictionary.GetString("inletSizeUnits");
                        var conType = result[CouchbaseReplicator.dbName].Dictionary.GetString("conType");
                        var outletSizeUnits = result[CouchbaseReplicator.dbName].Dictionary.GetString("outletSizeUnits");
                        var outletSize = result[CouchbaseReplicator.dbName].Dictionary.GetString("outletSize");
                        var setPressure = result[CouchbaseReplicator.dbName].Dictionary.GetString("setPressure");
                        var setPressureUnits = result[CouchbaseReplicator.dbName].Dictionary.GetString("setPressureUnits");
                        var capacity = result[CouchbaseReplicator.dbName].Dictionary.GetString("capacity");
                        var capacityUnits = result[CouchbaseReplicator.dbName].Dictionary.GetString("capacityUnits");
                        var manufactureRupture = result[CouchbaseReplicator.dbName].Dictionary.GetString("manufactureRupture");
                        var diskType = result[CouchbaseReplicator.dbName].Dictionary.GetString("diskType");
                        var size = result[CouchbaseReplicator.dbName].Dictionary.GetString("size");
                        var sizeUnits = result[CouchbaseReplicator.dbName].Dictionary.GetString("sizeUnits");
                        var burstPressure = result[CouchbaseReplicator.dbName].Dictionary.GetString("burstPressure");
                        var burstPressureUnits = result[CouchbaseReplicator.dbName].Dictionary.GetString("burstPressureUnits");
                        var burstTemperature = result[CouchbaseReplicator.dbName].Dictionary.GetString("burstTemperature");
                        var burstTemperatureUnits = result[CouchbaseReplicator.dbName].Dictionary.GetString("burstTemperatureUnits");
                        var range = result[CouchbaseReplicator.dbName].Dictionary.GetString("range");
                        // GetBoolean gives false for an absent property, so a record without asme
                        // shows "No".
                        var asme = result[CouchbaseReplicator.dbName].Dictionary.GetBoolean("asme");
                        var holderType = result[CouchbaseReplicator.dbName].Dictionary.GetString("holderType");
                        var holderMaterialofConst = result[CouchbaseReplicator.dbName].Dictionary.GetString("holderMaterialofConst");
                        // As with asme, a missing tap reads as false, which hides the tap-size row
                        // later.
                        var tap = result[CouchbaseReplicator.dbName].Dictionary.GetBoolean("tap");
                        var sizeforTap = result[CouchbaseReplicator.dbName].Dictionary.GetString("sizeforTap");
                        var rating = result[CouchbaseReplicator.dbName].Dictionary.GetString("rating");
                        var lastInspected = result[CouchbaseReplicator.dbName].Dictionary.GetString("lastInspected");
                        
                        // Stored as the shared record that the display loop below reads back,
                        // rather than using the local variables directly.
                        AppData.Process_SafetyInformation_ReliefSystem.Add(new ReliefSystemItem
                        {
                            id = id,
                            userId = userId,
                            companyId = companyId,
                            facilityId = facilityId,
                            unitId = unitId,
                            pAndId = pAndId,
                            tagNo = tagNo,
                            ref_Id = ref_Id,
                            protectedEquipment = protectedEquipment,
                            description = Description,
                            type = type,
                            manufacture = manufacture,
                            model = model,
                            materialofConst = materialofConst,
                            orificeSize = orificeSize,
                            orificeSizeUnits = orificeSizeUnits,
                            inletSize = inletSize,
                            inletSizeUnits = inletSizeUnits,
                            conType = conType,
                            outletSizeUnits = outletSizeUnits,
                            outletSize = outletSize,
                            setPressure = setPressure,
                            setPressureUnits = setPressureUnits,
                            capacity = capacity,
                            capacityUnits = capacityUnits,
                            manufactureRupture = manufactureRupture,
                            diskType = diskType,
                            size = size,
                            sizeUnits = sizeUnits,
                            burstPressure = burstPressure,
                            burstPressureUnits = burstPressureUnits,
                            burstTemperature = burstTemperature,
                            burstTemperatureUnits = burstTemperatureUnits,
                            range = range,
                            asme = asme,
                            holderType = holderType,
                            holderMaterialofConst = holderMaterialofConst,
                            tap = tap,
                            sizeforTap = sizeforTap,
                            rating = rating,
                            lastInspected = lastInspected
                        });

                        // Exact, case-sensitive comparison with the equipment string passed to the
                        // constructor.
                        if (Equipment == "Relief Devices")
                        {
                            // Re-hides both sections before the type check, so only the branch
                            // matching the current type turns one back on.
                            stckReliefDeviceForConventionalPilotandBellowValves.IsVisible = false; stckReliefDeviceForRuptureDisks.IsVisible = false;

                            // Walks the whole shared list and overwrites the same controls on each
                            // pass, so if it ever held several items the last one would be shown;
                            // with a unique ID it holds one.
                            for (var i = 0; i < AppData.Process_SafetyInformation_ReliefSystem.Count; i++)
                            {

                                // content is the record whose fields fill the controls in this
                                // pass.
                                var content = AppData.Process_SafetyInformation_ReliefSystem[i];

                                // GetPidList receives the shared P&ID data plus both parallel P&ID
                                // lists, and its string result goes straight into
                                // ReliefDevice_PAndid. These inputs come from page-level lists
                                // rather than from content, so each pass builds the same text.
                                var lst_pidnos = PandIdData.GetPidList(AppData.pandIDdata, lst_lstPAndId_id, lst_lstPAndId_pandId);
                                List<string> lst_pidnos1 = new List<string>();
                                string protectedEquiumts = string.Empty;
                                // Flattens the per-document name lists into one sequence, for
                                // example [["Pump A"], ["Tank B", "Drum C"]] becomes Pump A, Tank
                                // B, Drum C.
                                foreach (var xfile in lst_EqupProtected_Name.SelectMany(d => d).ToList())
                                {
                                    lst_pidnos1.Add(xfile.ToString());
                                }

                                // Joins the names with ", " placed before every name except the
                                // first: "Pump A, Tank B, Drum C". No names give an empty string.
                                for (int j = 0; j < lst_pidnos1.Count; j++)
                                {
                                    if (j == 0)
                                    {
                                        protectedEquiumts += lst_pidnos1[j].ToString();
                                    }
                                    else
                                    {
                                        protectedEquiumts += ", " + lst_pidnos1[j].ToString();
                                    }
                                }
                                // protectedEquiumts is already a string; the text is shown as
                                // built.
                                ReliefDevice_ProtectedEquipment.Text = protectedEquiumts.ToString();
                                ReliefDevice_PAndid.Text = lst_pidnos;
                                ReliefDevice_tagno.Text = content.tagNo;
                                ReliefDevice_description.Text = content.description;
                                // The type text set here is what the branch below compares, so the
                                // displayed value and the chosen section always agree.
                                ReliefDevice_DeviceType.Text = content.type;

                                //content page on various combo selection.  
                                if (!string.IsNullOrEmpty(content.type))
                                {
                                    // The three valve types share one section; the comparison is
                                    // exact, so a different spelling or case shows no section.
                                    if (ReliefDevice_DeviceType.Text == "Conventional" || ReliefDevice_DeviceType.Text == "Pilot" || ReliefDevice_DeviceType.Text == "Bellows")
                                    {
                                        // Shows the valve section and hides the rupture-disk
                                        // section, so only one section is visible at a time.
                                        stckReliefDeviceForConventionalPilotandBellowValves.IsVisible = true; stckReliefDeviceForRuptureDisks.IsVisible = false;
                                        lbl_ReliefDeviceForConventionalPilotandBellowValves.Text = "For Conventional, Pilot, and Bellow Valves";
                                        // Plain text fields are copied as stored; a null value
                                        // leaves the entry empty.
                                        txtRDForConventionalPilotandBellowValves_Manufacturer.Text = content.manufacture;
                                        txtRDForConventionalPilotandBellowValves_Model.Text = content.model;
                                        txtRDFForConventionalPilotandBellowValves_MaterialofConstruction.Text = content.materialofConst;
                                        txtRDForConventionalPilotandBellowValves_APIOrificeSize.Text = content.orificeSize;
                                        if (!string.IsNullOrEmpty(content.orificeSizeUnits))
                                        {
                                            // orificeSizeUnits is a 1-based code: "2" gives
                                            // APISizeUnitList[1] = "cm²" and the label "API
                                            // Orifice Size (cm²):". An empty code keeps the label
                                            // from XAML, while "0", a value past the table or a
                                            // non-number throws and ends loading through the
                                            // catch.
                                            lblRDForConventionalPilotandBellowValves_APIOrificeSize.Text = "API Orifice Size (" + APISizeUnitList[Convert.ToInt32(content.orificeSizeUnits) - 1] + "):";
                                        }
                                        txtRDForConventionalPilotandBellowValves_InletSize.Text = content.inletSize;
                                        if (!string.IsNullOrEmpty(content.inletSizeUnits))
                                        {
                                            // Inlet and outlet share the two-entry table: "1"
                                            // gives "Inlet Size (in):" and "2" gives "Inlet Size
                                            // (mm):".
                                            lblRDForConventionalPilotandBellowValves_InletSize.Text = "Inlet Size (" + InletAndOutletSizeUnitList[Convert.ToInt32(content.inletSizeUnits) - 1] + "):";
                                        }
                                        if (!string.IsNullOrEmpty(content.conType))
                                        {
                                            // The connection type code becomes text: "3" gives
                                            // "Weld-in-Line".
                                            txtRDForConventionalPilotandBellowValves_ConnectionType.Text = connectionTypelist[Convert.ToInt32(content.conType) - 1];
                                        }
                                        txtRDForConventionalPilotandBellowValves_OutletSize.Text = content.outletSize;
                                        if (!string.IsNullOrEmpty(content.outletSizeUnits))
                                        {
                                            // Same table and 1-based rule as the inlet label
                                            // above.
                                            lblRDForConventionalPilotandBellowValves_OutletSize.Text = "Outlet Size (" + InletAndOutletSizeUnitList[Convert.ToInt32(content.outletSizeUnits) - 1] + "):";
                                        }
                                        txtRDForConventionalPilotandBellowValves_SetPressure.Text = content.setPressure;
                                        if (!string.IsNullOrEmpty(content.setPressureUnits))
                                        {
                                            // setPressureUnits indexes the twelve-entry pressure
                                            // table: "2" gives "Set Pressure (PSIG):". The same
                                            // table serves the rupture-disk burst pressure.
                                            lblRDForConventionalPilotandBellowValves_SetPressure.Text = "Set Pressure (" + SetPressureunitlist[Convert.ToInt32(content.setPressureUnits) - 1] + "):";
                                        }
                                        txtRDForConventionalPilotandBellowValves_Capacity.Text = content.capacity;
                                        if (!string.IsNullOrEmpty(content.capacityUnits))
                                        {
                                            // Capacity codes run from 1 to 10: "10" gives
                                            // "Capacity (kg/hr):".
                                            lblRDForConventionalPilotandBellowValves_Capacity.Text = "Capacity (" + CapacityUnitslist[Convert.ToInt32(content.capacityUnits) - 1] + "):";
                                        }

                                    }
                                    else if (ReliefDevice_DeviceType.Text == "Rupture Disk")
                                    {
                                        // Swaps visibility for the rupture-disk case; the valve
                                        // section's controls keep any earlier values but stay
                                        // hidden.
                                        stckReliefDeviceForConventionalPilotandBellowValves.IsVisible = false; stckReliefDeviceForRuptureDisks.IsVisible = true;

                                        lbl_ReliefDeviceForRuptureDisks.Text = "For Rupture Disks";
                                        // Rupture disks read manufactureRupture rather than the
                                        // valve manufacture field.
                                        txtRDForRuptureDisks_Manufacturer.Text = content.manufactureRupture;

                                        if (!string.IsNullOrEmpty(content.diskType))
                                        {
                                            // diskType "2" gives "Reverse Acting". An empty code
                                            // leaves the field at its XAML default.
                                            txtRDForRuptureDisks_DiskType.Text = DiskTypeList[Convert.ToInt32(content.diskType) - 1];
                                        }

                                        txtRDForRuptureDisks_Size.Text = content.size;

                                        if (!string.IsNullOrEmpty(content.sizeUnits))
                                        {
                                            // The disk size reuses the inlet/outlet unit table:
                                            // "2" gives "Size (mm):".
                                            lblRDForRuptureDisks_Size.Text = "Size (" + InletAndOutletSizeUnitList[Convert.ToInt32(content.sizeUnits) - 1] + "):";
                                        }

                                        txtRDForRuptureDisks_BurstPressure.Text = content.burstPressure;

                                        if (!string.IsNullOrEmpty(content.burstPressureUnits))
                                        {
                                            // Burst pressure uses the same pressure table as set
                                            // pressure: "1" gives "Burst Pressure (PSIA):".
                                            lblRDForRuptureDisks_BurstPressure.Text = "Burst Pressure (" + SetPressureunitlist[Convert.ToInt32(content.burstPressureUnits) - 1] + "):";
                                        }
                                        txtRDForRuptureDisks_BurstTemperature.Text = content.burstTemperature;

                                        if (!string.IsNullOrEmpty(content.burstTemperatureUnits))
                                        {
                                            // Two-entry temperature table: "1" gives °C and "2"
                                            // gives ℉.
                                            lblRDForRuptureDisks_BurstTemperature.Text = "Burst Temperature (" + TemperatureUnitlist[Convert.ToInt32(content.burstTemperatureUnits) - 1] + "):";
                                        }

                                        // range is shown as stored text, with no unit label.
                                        txtRDForRuptureDisks_Range.Text = content.range;

                                        // The boolean becomes text: true shows "Yes", and false,
                                        // including a missing property, shows "No".
                                        if (content.asme)
                                        {
                                            txtRDForRuptureDisks_ASME.Text = "Yes";
                                        }
                                        else
                                        {
                                            txtRDForRuptureDisks_ASME.Text = "No";
                                        }

                                        if (!string.IsNullOrEmpty(content.holderType))
                                        {
                                            // holderType "2" gives "Bolted".
                                            txtRDForRuptureDisks_HolderType.Text = HolderTypelist[Convert.ToInt32(content.holderType) - 1];
                                        }

                                        txtRDForRuptureDisks_HMofConstruction.Text = content.holderMaterialofConst;

                                        // Tap controls both the Yes/No text and whether the
                                        // tap-size label and entry appear at all.
                                        if (content.tap)
                                        {
                                            lblRDForRuptureDisks_TapSize.IsVisible = true; txtRDForRuptureDisks_TapSize.IsVisible = true;
                                            // sizeforTap has no empty check before conversion: "1"
                                            // gives "1/4 in" and "2" gives "1/2 in". An empty or
                                            // null code makes the index fail, and the catch then
                                            // ends loading with Tap not yet set to "Yes".
                                            txtRDForRuptureDisks_TapSize.Text = TapSizeList[Convert.ToInt32(content.sizeforTap) - 1];
                                            txtRDForRuptureDisks_Tap.Text = "Yes";
                                        }
                                        else
                                        {
                                            // Without a tap the size row is hidden, and its text
                                            // is not reset.
                                            lblRDForRuptureDisks_TapSize.IsVisible = false; txtRDForRuptureDisks_TapSize.IsVisible = false;
                                            txtRDForRuptureDisks_Tap.Text = "No";
                                        }

                                        // Rating is the last field written; it is shown as stored
                                        // text.
                                        txtRDForRuptureDisks_Rating.Text = content.rating;

                                    }
                                }

                            }
                        }

                    }
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
