/*
 * Builds the fixed option lists for an evaporator or condenser equipment page and sets its
 * starting view state. The constructor stores the key and equipment passed in and sets the P&ID
 * label prefix. It then fills each unit and choice list in insertion order and hides the default
 * panel and all six type-specific panels. GetData and BindData are called only after that, so any
 * state they touch starts out filled and hidden.
 */
using Rg.Plugins.Popup.Services;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalmeDex
{
    public partial class PSIEvaporatorCondenser : ContentPage
    {


        #region Member objects

        /// <summary>
        /// Every string field starts as an empty string rather than null, so string work on them
        /// cannot throw before they are assigned.
        /// </summary>
        string pandID_Id = "";
        /// <summary>
        /// Nested lists start empty rather than null, so enumerating or counting them is safe even
        /// before anything is added.
        /// </summary>
        List<List<string>> lst_lstPAndId_pandId = new List<List<string>>();
        List<List<string>> lst_lstPAndId_id = new List<List<string>>();
        string Equipment = "";
        string Key1 = "";
        string Fileattachment = "";
        string fileid = "";
        string Filename = "";
        string Filetitle = "";
        string Filetype = "";
        string conType = "";
        /// <summary>
        /// These lists have no initializer and stay null until the constructor assigns and fills
        /// each one, so any use before construction ends would throw.
        /// </summary>
        List<string> Evaporator_CondenserTypeList, servicelist, refrigerateMassUnitunitlist, MotorTypelist, HeatTypeList, HeatAreaList, testTypeList, FanRotDirectionlist, Voltageunitlist, Powerunitlist, PlateThicknesslist, driveTypelist, Temperaturelist, DesignValuelist, DesignCondensingPressureunit, RefCapacityunitlist, CoilOrTubeVolumeunitlist, DesignwaterFlowUnits, DesigncapacityUnits, TubeDiameterunitlist, TubeLengthunitlist, TubeFinMaterialList, TubeFinMaterialTypeList, FinMaterialList, connctionTypelist, Rotationlist;
        #endregion

        #region Constructor

        public PSIEvaporatorCondenser(string Key, string equipment)
        {
            // Must run first: it creates the XAML-named elements such as lblCon_pandid and the
            // type panels, and those fields are still null until it returns.
            InitializeComponent();
            // Both constructor arguments are stored unchanged in fields so later code on the page
            // can read them.
            Equipment = equipment;
            Key1 = Key;
            lblCon_pandid.Text = "P&ID: ";

            // Each list is a fresh List<string>, and entries keep the order in which they are
            // added, so the first Add is the first item.
            servicelist = new List<string>();
            servicelist.Add("Ammonia");
            servicelist.Add("Stream");
            servicelist.Add("Other");

            Rotationlist = new List<string>();
            Rotationlist.Add("Clockwise");
            Rotationlist.Add("CounterClockwise");

            TubeFinMaterialList = new List<string>();
            TubeFinMaterialList.Add("Stainless Steel");
            TubeFinMaterialList.Add("Galvanized Steel");
            TubeFinMaterialList.Add("Aluminium");

            TubeFinMaterialTypeList = new List<string>();
            TubeFinMaterialTypeList.Add("ASTM-106");
            TubeFinMaterialTypeList.Add("Other");

            HeatTypeList = new List<string>();
            HeatTypeList.Add("BTU");
            HeatTypeList.Add("J");
            HeatTypeList.Add("W");
            HeatTypeList.Add("kW");
            HeatTypeList.Add("kWh");

            // These six entries match the names of the six panels hidden further down (AirCooled,
            // Evaporative, ShellandTube, PlateandFrame, Double_Pipe, Adiabatic). Keep the two sets
            // in step when a type is added or renamed.
            Evaporator_CondenserTypeList = new List<string>();
            Evaporator_CondenserTypeList.Add("AirCooled");
            Evaporator_CondenserTypeList.Add("Evaporative");
            Evaporator_CondenserTypeList.Add("ShellandTube");
            Evaporator_CondenserTypeList.Add("PlateandFrame");
            Evaporator_CondenserTypeList.Add("Double_Pipe");
            Evaporator_CondenserTypeList.Add("Adiabatic");

            HeatAreaList = new List<string>();
            HeatAreaList.Add("in²");
            HeatAreaList.Add("ft²");
            HeatAreaList.Add("yd²");
            HeatAreaList.Add("mm²");
            HeatAreaList.Add("cm²");
            HeatAreaList.Add("m²");

            // Tube diameter and tube length get the same six length units, but as separate list
            // instances, so editing one list does not change the other.
            TubeDiameterunitlist = new List<string>();
            TubeDiameterunitlist.Add("in");
            TubeDiameterunitlist.Add("ft");
            TubeDiameterunitlist.Add("yd");
            TubeDiameterunitlist.Add("mm");
            TubeDiameterunitlist.Add("cm");
            TubeDiameterunitlist.Add("m");

            TubeLengthunitlist = new List<string>();
            TubeLengthunitlist.Add("in");
            TubeLengthunitlist.Add("ft");
            TubeLengthunitlist.Add("yd");
            TubeLengthunitlist.Add("mm");
            TubeLengthunitlist.Add("cm");
            TubeLengthunitlist.Add("m");

            // Plate thickness offers only two units, a smaller set than the six used for tube
            // sizes.
            PlateThicknesslist = new List<string>();
            PlateThicknesslist.Add("in");
            PlateThicknesslist.Add("mm");

            Temperaturelist = new List<string>();
            Temperaturelist.Add("°C");
            Temperaturelist.Add("℉");

            DesignCondensingPressureunit = new List<string>();
            DesignCondensingPressureunit.Add("PSIA");
            DesignCondensingPressureunit.Add("PSIG");
            DesignCondensingPressureunit.Add("Pa");
            DesignCondensingPressureunit.Add("kPa");
            DesignCondensingPressureunit.Add("ATM");
            DesignCondensingPressureunit.Add("Torr");
            DesignCondensingPressureunit.Add("in-Hg");
            DesignCondensingPressureunit.Add("Bar");
            DesignCondensingPressureunit.Add("mBar");
            DesignCondensingPressureunit.Add("mm-hg");
            DesignCondensingPressureunit.Add("mm-H₂O");
            DesignCondensingPressureunit.Add("in-H₂O");

            DesignwaterFlowUnits = new List<string>();
            DesignwaterFlowUnits.Add("lb/m");
            DesignwaterFlowUnits.Add("lb/hr");
            DesignwaterFlowUnits.Add("g/m");
            DesignwaterFlowUnits.Add("g/hr");
            DesignwaterFlowUnits.Add("kg/m");
            DesignwaterFlowUnits.Add("kg/hr");
            DesignwaterFlowUnits.Add("GPM");

            // The same four volume units are built three times, here and for coil or tube volume
            // and refrigerant capacity, each as its own list.
            DesignValuelist = new List<string>();
            DesignValuelist.Add("ft³");
            DesignValuelist.Add("m³");
            DesignValuelist.Add("cm³");
            DesignValuelist.Add("in³");

            driveTypelist = new List<string>();
            driveTypelist.Add("Belt");
            driveTypelist.Add("Direct");

            testTypeList = new List<string>();
            testTypeList.Add("Pneumatic");
            testTypeList.Add("Hydraulic");
            testTypeList.Add("Other");

            // Holds a single entry, so this choice has only one possible value.
            DesigncapacityUnits = new List<string>();
            DesigncapacityUnits.Add("GPM");

            connctionTypelist = new List<string>();
            connctionTypelist.Add("Flange");
            connctionTypelist.Add("Threaded");
            connctionTypelist.Add("Weld-in-Line");

            // "Not Available" is added first, ahead of the two real directions.
            FanRotDirectionlist = new List<string>();
            FanRotDirectionlist.Add("Not Available");
            FanRotDirectionlist.Add("Push");
            FanRotDirectionlist.Add("Pull");

            MotorTypelist = new List<string>();
            MotorTypelist.Add("DC");
            MotorTypelist.Add("AC");
            MotorTypelist.Add("Shunt");
            MotorTypelist.Add("Compound");

            FinMaterialList = new List<string>();
            FinMaterialList.Add("Aluminium");
            FinMaterialList.Add("Carbon Steel");
            FinMaterialList.Add("Stainless Steel");
            FinMaterialList.Add("Other");

            Voltageunitlist = new List<string>();
            Voltageunitlist.Add("milivolts");
            Voltageunitlist.Add("volts");
            Voltageunitlist.Add("kilovolts");

            Powerunitlist = new List<string>();
            Powerunitlist.Add("HP");
            Powerunitlist.Add("W");
            Powerunitlist.Add("KW");

            CoilOrTubeVolumeunitlist = new List<string>();
            CoilOrTubeVolumeunitlist.Add("ft³");
            CoilOrTubeVolumeunitlist.Add("m³");
            CoilOrTubeVolumeunitlist.Add("cm³");
            CoilOrTubeVolumeunitlist.Add("in³");

            RefCapacityunitlist = new List<string>();
            RefCapacityunitlist.Add("ft³");
            RefCapacityunitlist.Add("m³");
            RefCapacityunitlist.Add("cm³");
            RefCapacityunitlist.Add("in³");

            // Mixes standard volumetric flow units, mass flow units and GPM, and ends with "N/A"
            // as the last choice.
            refrigerateMassUnitunitlist = new List<string>();
            refrigerateMassUnitunitlist.Add("SCFM");
            refrigerateMassUnitunitlist.Add("SCFH");
            refrigerateMassUnitunitlist.Add("SCMM");
            refrigerateMassUnitunitlist.Add("SCMH");
            refrigerateMassUnitunitlist.Add("lb/m");
            refrigerateMassUnitunitlist.Add("lb/hr");
            refrigerateMassUnitunitlist.Add("g/m");
            refrigerateMassUnitunitlist.Add("g/hr");
            refrigerateMassUnitunitlist.Add("kg/m");
            refrigerateMassUnitunitlist.Add("kg/hr");
            refrigerateMassUnitunitlist.Add("GPM");
            refrigerateMassUnitunitlist.Add("N/A");

            // The default panel and all six type panels start hidden, so none shows until later
            // code makes one visible.
            Default.IsVisible = false;
            AirCooled.IsVisible = false;
            Double_Pipe.IsVisible = false;
            ShellandTube.IsVisible = false;
            PlateandFrame.IsVisible = false;
            Adiabatic.IsVisible = false;
            Evaporative.IsVisible = false;
            // GetData is called before BindData, and both run after every list is filled and every
            // panel is hidden.
            GetData();
            BindData();
        }
        #endregion
    }
}
