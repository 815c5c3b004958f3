/*
 * Fills the evaporator process-safety detail page from
 * AppData.Process_SafetyInformation_Evaporator, but only when the page's Equipment is
 * "Evaporator". BindData walks the records and picks one of five type-specific panels from each
 * record's numeric type code. It copies text fields into labels and turns stored 1-based codes
 * into display text through lookup lists held on the page. It then fills the fields shared by
 * every type. A record's extra free-form fields become an HTML table, built by getHtmlstring from
 * HTML-encoded rows made by getAdditionalsfieldsHtmlRowsDataAsHtmlString, and that table is handed
 * to webViewAdditionFields.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Text;
using System.Linq;

namespace ZalmeDex
{
    public partial class PSIEvaporator : ContentPage

    {
        /// <summary>
        /// Runs as async void, so callers cannot await it and never see its exceptions; the catch
        /// below discards every failure. All records write into the same set of controls, so after
        /// the loop the page shows the last record's values. The exception is unit captions and
        /// looked-up fields whose guard skipped them on that record: those keep whatever an earlier
        /// record wrote.
        /// </summary>
        public async void BindData()
        {
            // The try covers the whole loop. A single bad code (not numeric, zero, or past the end
            // of its lookup list) throws, and the catch then skips the rest of that record and
            // every record after it.
            try
            {

                // For any other Equipment value nothing is bound, yet the finally block still
                // hides the busy indicator.
                if (Equipment == "Evaporator")
                {
                    // With an empty record list the loop body never runs, and every panel keeps
                    // whatever visibility it already had.
                    for (int i = 0; i < AppData.Process_SafetyInformation_Evaporator.Count; i++)
                    {

                        // Hiding all five type panels first leaves at most one visible per record,
                        // even after a previous record showed another type. If evaType is empty,
                        // or maps to a label not tested below, all five stay hidden.
                        ForcedAirEvaporatorCoils.IsVisible = false;
                        Jacketed_tanks.IsVisible = false;
                        ShellandTube.IsVisible = false;
                        PlateandFrame.IsVisible = false;
                        ScrappedSweptSurface.IsVisible = false;
                        var Evaporatordata = AppData.Process_SafetyInformation_Evaporator[i];
                        // evaType holds a 1-based position in EvaporatorTypelist stored as a
                        // string; for example "3" becomes index 2 after subtracting one. An empty
                        // code skips the type panels, but the common fields further down are still
                        // bound.
                        if (!string.IsNullOrEmpty(Evaporatordata.evaType))
                        {
                            // The branch is chosen by exact comparison of the looked-up label
                            // text. These literal strings must match the entries of
                            // EvaporatorTypelist character for character, or no panel is shown for
                            // that type.
                            if (EvaporatorTypelist[Convert.ToInt32(Evaporatordata.evaType) - 1] == "Forced-Air Evaporator Coils")
                            {
                                ForcedAirEvaporatorCoils.IsVisible = true;

                                // Plain text fields are copied as they are; a null value leaves
                                // the label's text null.
                                EFAirEvaporatorCoils_Manufacturer.Text = Evaporatordata.manufacturer;
                                EFAirEvaporatorCoils_SerialNumber.Text = Evaporatordata.serialNumber;
                                EFAirEvaporatorCoils_YearManufactured.Text = Evaporatordata.yearManufactured;
                                EFAirEvaporatorCoils_Design_Code.Text = Evaporatordata.desCode;
                                EFAirEvaporatorCoils_Model_Number.Text = Evaporatordata.model;
                                EFAirEvaporatorCoils_Maximum_Design_Pressure.Text = Evaporatordata.maxDesPress;
                                // Unit captions follow one pattern: the stored unit code is a
                                // 1-based index into a lookup list, and the caption is rebuilt
                                // only when a code exists. With maxDesPressUnits "2" the caption
                                // becomes Maximum Design Pressure followed by
                                // MaxWorkingPressureunit[1] in parentheses. With no code the
                                // caption keeps its previous text.
                                if (!string.IsNullOrEmpty(Evaporatordata.maxDesPressUnits))
                                {
                                    EFAirEvaporatorCoils_MaxDesignPressure.Text = "Maximum Design Pressure (" + MaxWorkingPressureunit[Convert.ToInt32(Evaporatordata.maxDesPressUnits) - 1] + ")";
                                }
                                EFAirEvaporatorCoils_Min_Design_Pressure.Text = Evaporatordata.minDesignPressure;
                                if (!string.IsNullOrEmpty(Evaporatordata.minDesignPressureUnits))
                                {
                                    EFAirEvaporatorCoils_MinDesignPressure.Text = "Minimum Design Pressure (" + MaxWorkingPressureunit[Convert.ToInt32(Evaporatordata.minDesignPressureUnits) - 1] + ")";
                                }
                                EFAirEvaporatorCoils_Min_Design_Temp.Text = Evaporatordata.minDesignTemperature;
                                if (!string.IsNullOrEmpty(Evaporatordata.minDesignTemperatureUnits))
                                {
                                    EFAirEvaporatorCoils_MinDesignTemp.Text = "Minimum Design Temperature (" + Temperaturelist[Convert.ToInt32(Evaporatordata.minDesignTemperatureUnits) - 1] + ")";
                                }
                                EFAirEvaporatorCoils_Max_Design_Temp.Text = Evaporatordata.maxDesignTemperature;
                                if (!string.IsNullOrEmpty(Evaporatordata.maxDesignTemperatureUnits))
                                {
                                    EFAirEvaporatorCoils_MaxDesignTemp.Text = "Maximum Design Temperature (" + Temperaturelist[Convert.ToInt32(Evaporatordata.maxDesignTemperatureUnits) - 1] + ")";
                                }
                                // Fan direction, defrost type and drive type are also stored as
                                // codes. The label receives the list entry itself rather than a
                                // caption, and it is left unchanged when no code is stored.
                                if (!string.IsNullOrEmpty(Evaporatordata.fanRotDir))
                                {
                                    EFAirEvaporatorCoils_Fan_Rotation_Direction.Text = FanRotDirectionlist[Convert.ToInt32(Evaporatordata.fanRotDir) - 1];
                                }

                                if (!string.IsNullOrEmpty(Evaporatordata.defrostType))
                                {
                                    EFAirEvaporatorCoils_Defrost_Type.Text = DeforestTypelist[Convert.ToInt32(Evaporatordata.defrostType) - 1];
                                }
                                EFAirEvaporatorCoils_Electric_Defrost_HeaterRating.Text = Evaporatordata.eleDefHeaRat;
                                EFAirEvaporatorCoils_Drain_Pan_Heater_Rating.Text = Evaporatordata.drainPanHeaterRat;
                                if (!string.IsNullOrEmpty(Evaporatordata.driveType))
                                {
                                    EFAirEvaporatorCoils_Drive_Type.Text = driveTypelist[Convert.ToInt32(Evaporatordata.driveType) - 1];
                                }
                                EFAirEvaporatorCoils_Belt_Size.Text = Evaporatordata.beltSize;
                                EFAirEvaporatorCoils_Design_Air_Flow_Capacity.Text = Evaporatordata.desAirFlowCap;
                                // Unlike most units, the airflow unit is stored as text and is
                                // inserted into the caption directly, without a lookup.
                                if (!string.IsNullOrEmpty(Evaporatordata.desAirFlowCapUnits))
                                {
                                    EFAirEvaporatorCoils_Design_AirFlowCapacity.Text = "Design Air Flow Capacity (" + Evaporatordata.desAirFlowCapUnits + ")";
                                }

                                EFAirEvaporatorCoils_Design_Refrigeration_Capacity.Text = Evaporatordata.desRefCap;
                                if (!string.IsNullOrEmpty(Evaporatordata.desRefCapUnits))
                                {
                                    // The refrigeration capacity unit resolves through
                                    // desrefCapacitylist, a list used only by this caption.
                                    EFAirEvaporatorCoils_DesignRefrigerationCapacity.Text = "Design Refrigeration Capacity (" + desrefCapacitylist[Convert.ToInt32(Evaporatordata.desRefCapUnits) - 1] + ")";
                                }
                                EFAirEvaporatorCoils_Motor_Frame_Size.Text = Evaporatordata.motorFrameSize;
                                if (!string.IsNullOrEmpty(Evaporatordata.motortype))
                                {
                                    EFAirEvaporatorCoils_MotorType.Text = MotorTypelist[Convert.ToInt32(Evaporatordata.motortype) - 1];
                                }
                                EFAirEvaporatorCoils_Speed.Text = Evaporatordata.speed;
                                // The speed, full-load amps and frequency units are inserted with
                                // no guard and no lookup. An empty or null unit therefore produces
                                // a caption such as Speed():.
                                EFAirEvaporatorCoils_SpeedUnit.Text = "Speed(" + Evaporatordata.speedUnit + "):";
                                EFAirEvaporatorCoils_Power.Text = Evaporatordata.power;
                                if (!string.IsNullOrEmpty(Evaporatordata.powerUnit))
                                {
                                    EFAirEvaporatorCoils_PowerUnit.Text = "Power(" + Evaporatordata.powerUnit + "):";
                                }
                                // The voltage unit is a code into Voltageunitlist, unlike the
                                // speed and frequency units beside it, which are raw text.
                                EFAirEvaporatorCoils_Voltage.Text = Evaporatordata.voltage;
                                if (!string.IsNullOrEmpty(Evaporatordata.voltageUnit))
                                {
                                    EEFAirEvaporatorCoils_VoltageUnit.Text = "Voltage(" + Voltageunitlist[Convert.ToInt32(Evaporatordata.voltageUnit) - 1] + "):";
                                }
                                EFAirEvaporatorCoils_FullLoadAmps.Text = Evaporatordata.fullLoadAmps;
                                EFAirEvaporatorCoils_FullLoadAmpsUnit.Text = "Full Load Amps(" + Evaporatordata.fullLoadAmpsUnit + "):";
                                // Phase flags are strings compared to "True" with exact case.
                                // Single phase wins when both flags are set, and when neither
                                // matches the label keeps its prior text.
                                if (Evaporatordata.singlePhase == "True")
                                {
                                    EFAirEvaporatorCoils_Phase.Text = "Single Phase";
                                }
                                else if (Evaporatordata.threePhase == "True")
                                {
                                    EFAirEvaporatorCoils_Phase.Text = "Three Phase";
                                }
                                EFAirEvaporatorCoils_Frequency.Text = Evaporatordata.frequency;
                                EFAirEvaporatorCoils_FrequencyUnit.Text = "Frequency(" + Evaporatordata.frequencyUnit + "):";

                                EFAirEvaporatorCoils_Inverter_Type.Text = Evaporatordata.invType;
                                // Tube and fin materials both resolve through FinMaterialList, so
                                // the two codes share one numbering.
                                if (!string.IsNullOrEmpty(Evaporatordata.coilTubeMaterial))
                                {
                                    EFAirEvaporatorCoils_Coil_or_Tube_Material.Text = FinMaterialList[Convert.ToInt32(Evaporatordata.coilTubeMaterial) - 1];
                                }
                                if (!string.IsNullOrEmpty(Evaporatordata.coilFineMaterial))
                                {
                                    EFAirEvaporatorCoils_Coil_or_Fin_Material.Text = FinMaterialList[Convert.ToInt32(Evaporatordata.coilFineMaterial) - 1];
                                }
                                EFAirEvaporatorCoils_Design_Room_Temp.Text = Evaporatordata.designRoomTemp;
                                if (!string.IsNullOrEmpty(Evaporatordata.designRoomTempUnits))
                                {
                                    // The room and refrigerant temperature captions use
                                    // Temperaturelist, the same list used by every temperature
                                    // caption on the page.
                                    EFAirEvaporatorCoils_DesignRoomTemp.Text = "Design Room Temperature (" + Temperaturelist[Convert.ToInt32(Evaporatordata.designRoomTempUnits) - 1] + ")";
                                }
                                EFAirEvaporatorCoils_Normal_Refrigerant_Temp.Text = Evaporatordata.normalRefrigerantTemp;
                                if (!string.IsNullOrEmpty(Evaporatordata.normalRefrigerantTempUnits))
                                {
                                    EFAirEvaporatorCoils_NormalRefrigerantTemp.Text = "Normal Refrigerant Temperature (" + Temperaturelist[Convert.ToInt32(Evaporatordata.normalRefrigerantTempUnits) - 1] + ")";
                                }
                            }

                            else if (EvaporatorTypelist[Convert.ToInt32(Evaporatordata.evaType) - 1] == "Jacketed Tanks")
                            {
                                // The jacketed tank panel shows a reduced set of fields: identity
                                // fields, jacket MAWP, MDMT, refrigerant mass and heat-transfer
                                // figures. Each unit caption is rebuilt only when its code is
                                // present.
                                Jacketed_tanks.IsVisible = true;
                                EvaporatorJT_Manufacturer.Text = Evaporatordata.manufacturer;
                                EvaporatorJT_SerialNumber.Text = Evaporatordata.serialNumber;
                                EvaporatorJT_YearManufactured.Text = Evaporatordata.yearManufactured;
                                EvaporatorJT_Design_Code.Text = Evaporatordata.desCode;
                                // The jacket's maximum allowed pressure fills the label named for
                                // working pressure and temperature, and its unit code indexes
                                // MaxWorkingPressureunit.
                                EvaporatorJT_Max_Working_Pressure_Temperature.Text = Evaporatordata.jackMaxAllowedPressure;
                                if (!string.IsNullOrEmpty(Evaporatordata.jackMaxAllowedPressureUnits))
                                {
                                    EvaporatorJT_MaxWorkingPressure_Temperature.Text = "Maximum Allowable Working Pressure (MAWP) at Temperature (" + MaxWorkingPressureunit[Convert.ToInt32(Evaporatordata.jackMaxAllowedPressureUnits) - 1] + ")";

                                }
                                EvaporatorJT_Min_Design_Metal_Temp.Text = Evaporatordata.minMetalWorkTemp;
                                if (!string.IsNullOrEmpty(Evaporatordata.minMetalWorkTempUnits))
                                {
                                    EvaporatorJT_Min_DesignMetalTemp.Text = "Minimum Design Metal Temperature (MDMT)(" + Temperaturelist[Convert.ToInt32(Evaporatordata.minMetalWorkTempUnits) - 1] + ")";
                                }
                                EvaporatorJT_Refrigerate_Mass.Text = Evaporatordata.refrigerateMass;
                                EvaporatorJT_Heat_Transfer_Capacity.Text = Evaporatordata.heatCapacity;
                                // Every panel that shows heat-transfer figures resolves capacity
                                // units through HeatTypeList and area units through HeatAreaList,
                                // so these codes share one numbering across types.
                                if (!string.IsNullOrEmpty(Evaporatordata.heatCapUnit))
                                {
                                    EvaporatorJT_HeatTransferCapacity.Text = "Heat Transfer Capacity(" + HeatTypeList[Convert.ToInt32(Evaporatordata.heatCapUnit) - 1] + ")";
                                }
                                EvaporatorJT_Heat_Transfer_Area.Text = Evaporatordata.heatArea;
                                if (!string.IsNullOrEmpty(Evaporatordata.heatAreaUnits))
                                {
                                    EvaporatorJT_HeatTransferArea.Text = "Heat Transfer Area(" + HeatAreaList[Convert.ToInt32(Evaporatordata.heatAreaUnits) - 1] + ")";
                                }
                            }
                            else if (EvaporatorTypelist[Convert.ToInt32(Evaporatordata.evaType) - 1] == "Shell & Tube")
                            {
                                // The Shell & Tube panel binds separate shell-side and tube-side
                                // pressure and MDMT values, each with its own unit caption.
                                ShellandTube.IsVisible = true;
                                EvShellandTube_Manufacturer.Text = Evaporatordata.manufacturer;
                                EvShellandTube_SerialNumber.Text = Evaporatordata.serialNumber;
                                EvShellandTube_YearManufactured.Text = Evaporatordata.yearManufactured;
                                EvShellandTube_Design_Code.Text = Evaporatordata.desCode;
                                EvShellandTube_Shellside_max_allowable_workingPress.Text = Evaporatordata.shellMaxPressure;
                                if (!string.IsNullOrEmpty(Evaporatordata.shellMaxPressureUnits))
                                {
                                    EvShellandTube_ShellsidemaxallowableworkingPress.Text = "Shell Maximum Allowable Working Pressure (MAWP) at Temperature (" + MaxWorkingPressureunit[Convert.ToInt32(Evaporatordata.shellMaxPressureUnits) - 1] + "):";
                                }
                                EvShellandTube_Tubeside_max_allowable_workingPress.Text = Evaporatordata.tubeMaxPressure;
                                if (!string.IsNullOrEmpty(Evaporatordata.tubeMaxPressureUnits))
                                {
                                    EvShellandTube_Tubeside_max_allowableworkingPress.Text = "Tube Side Maximum Allowable Working Pressure (MAWP) at Temperature (" + MaxWorkingPressureunit[Convert.ToInt32(Evaporatordata.tubeMaxPressureUnits) - 1] + "):";
                                }
                                // The shell and tube MDMT labels are filled from the
                                // shellMaxWorkTemp and tubeMaxWorkTemp fields, with captions built
                                // from Temperaturelist.
                                EvShellandTube_Shellside_min_design_Metal.Text = Evaporatordata.shellMaxWorkTemp;
                                if (!string.IsNullOrEmpty(Evaporatordata.shellMaxWorkTempUnits))
                                {
                                    EvShellandTube_Shellside_mindesignMetal.Text = "Shell Side Minimum Design Metal Temperature(MDMT) (" + Temperaturelist[Convert.ToInt32(Evaporatordata.shellMaxWorkTempUnits) - 1] + "):";
                                }
                                EvShellandTube_Tubeside_min_design_Metal.Text = Evaporatordata.tubeMaxWorkTemp;
                                if (!string.IsNullOrEmpty(Evaporatordata.tubeMaxWorkTempUnits))
                                {
                                    EvShellandTube_Tubeside_mindesignMetal.Text = "Tube Side Minimum Design Metal Temperature (MDMT)(" + Temperaturelist[Convert.ToInt32(Evaporatordata.tubeMaxWorkTempUnits) - 1] + "):";
                                }
                                // Test pressure uses the pressure list and test temperature uses
                                // the temperature list, each caption guarded by its own code.
                                EvShellandTube_Test_Pressure.Text = Evaporatordata.testPressure;
                                if (!string.IsNullOrEmpty(Evaporatordata.testPressureUnits))
                                {
                                    EvShellandTube_TestPressure.Text = "Test Pressure (" + MaxWorkingPressureunit[Convert.ToInt32(Evaporatordata.testPressureUnits) - 1] + ")";
                                }
                                EvShellandTube_Test_Temperature.Text = Evaporatordata.testTemp;
                                if (!string.IsNullOrEmpty(Evaporatordata.testTempUnits))
                                {
                                    EvShellandTube_TestTemperature.Text = "Test Temperature(" + Temperaturelist[Convert.ToInt32(Evaporatordata.testTempUnits) - 1] + "):";
                                }
                                // Test type resolves to the list entry itself, not to a caption.
                                if (!string.IsNullOrEmpty(Evaporatordata.testType))
                                {
                                    EvShellandTube_Test_Type.Text = testTypeList[Convert.ToInt32(Evaporatordata.testType) - 1];
                                }
                                // nationalBoardYes is turned into text with ToString, so the label
                                // shows that conversion of the stored value rather than a
                                // looked-up entry.
                                EvShellandTube_National_Board_Stamp.Text = Evaporatordata.nationalBoardYes.ToString();
                                EvShellandTube_National_Board_Number.Text = Evaporatordata.nationalBoardNumber;
                                EvShellandTube_Number_of_Tubes.Text = Evaporatordata.noOfTubes;
                                EvShellandTube_Tube_Diameter.Text = Evaporatordata.tubeDiameter;
                                EvShellandTube_Tube_Length.Text = Evaporatordata.tubeLength;
                                EvShellandTube_Refrigerate_Mass.Text = Evaporatordata.refrigerateMass;
                                EvShellandTube_Tube_Volume.Text = Evaporatordata.tubeVolume;
                                EvShellandTube_Tube_Medium.Text = Evaporatordata.tubeMedium;
                                EvShellandTube_Shell_Medium.Text = Evaporatordata.shellMedium;
                                EvShellandTube_Heat_Transfer_Capacity.Text = Evaporatordata.heatCapacity;
                                if (!string.IsNullOrEmpty(Evaporatordata.heatCapUnit))
                                {
                                    EvShellandTube_Heat_TransferCapacity.Text = "Heat Transfer Capacity(" + HeatTypeList[Convert.ToInt32(Evaporatordata.heatCapUnit) - 1] + "):";
                                }
                                EvShellandTube_Heat_Transfer_Area.Text = Evaporatordata.heatArea;
                                if (!string.IsNullOrEmpty(Evaporatordata.heatAreaUnits))
                                {
                                    EvShellandTube_HeatTransferArea.Text = "Heat Transfer Area (" + HeatAreaList[Convert.ToInt32(Evaporatordata.heatAreaUnits) - 1] + "):";
                                }
                                // Tube material is resolved through FinMaterialList, whereas shell
                                // material below is copied as plain text.
                                if (!string.IsNullOrEmpty(Evaporatordata.tubeFinMaterial))
                                {
                                    EvShellandTube_Tube_Material.Text = FinMaterialList[Convert.ToInt32(Evaporatordata.tubeFinMaterial) - 1];
                                }
                                EvShellandTube_Shell_Material.Text = Evaporatordata.shellMaterial;
                            }
                            else if (EvaporatorTypelist[Convert.ToInt32(Evaporatordata.evaType) - 1] == "Plate & Frame")
                            {
                                // The Plate & Frame panel puts each side's value, its unit and a
                                // paired value into one label, and sets the caption separately.
                                PlateandFrame.IsVisible = true;
                                EvPlateandFrame_Manufacturer.Text = Evaporatordata.manufacturer;
                                EvPlateandFrame_SerialNumber.Text = Evaporatordata.serialNumber;
                                EvPlateandFrame_YearManufactured.Text = Evaporatordata.yearManufactured;
                                EvPlateandFrame_Design_Code.Text = Evaporatordata.desCode;
                                // This value label is written only when the temperature-unit code
                                // exists; without that code the hot-side pressure and temperature
                                // are not shown at all. With hotMaxPressure "150", code "1" and
                                // hotMaxPressureTemp "100", the text is 150, three spaces, the
                                // first Temperaturelist entry in parentheses, three spaces, then
                                // 100.
                                if (!string.IsNullOrEmpty(Evaporatordata.hotMaxPressureTempUnits))
                                {
                                    EvPlateandFrame_Hotside_max_allowable_workingPress.Text = Evaporatordata.hotMaxPressure + "   (" + Temperaturelist[Convert.ToInt32(Evaporatordata.hotMaxPressureTempUnits) - 1] + ")   " + Evaporatordata.hotMaxPressureTemp;
                                }
                                // The caption's unit comes from a separate pressure-unit code, so
                                // the value label and its caption are filled independently of each
                                // other.
                                if (!string.IsNullOrEmpty(Evaporatordata.hotMaxPressureUnits))
                                {
                                    EvPlateandFrame_Hotside_maxallowableworkingPress.Text = "Hot Side Maximum Allowable Working Pressure (MAWP) at Temperature (" + MaxWorkingPressureunit[Convert.ToInt32(Evaporatordata.hotMaxPressureUnits) - 1] + "):";
                                }
                                if (!string.IsNullOrEmpty(Evaporatordata.coldMaxPressureTempUnits))
                                {
                                    EvPlateandFrame_Coldside_max_allowable_workingPress.Text = Evaporatordata.coldMaxPressure + "   (" + Temperaturelist[Convert.ToInt32(Evaporatordata.coldMaxPressureTempUnits) - 1] + ")   " + Evaporatordata.coldMaxPressureTemp;
                                }
                                if (!string.IsNullOrEmpty(Evaporatordata.coldMaxPressureUnits))
                                {
                                    EvPlateandFrame_Coldsidemaxallowable_workingPress.Text = "Cold Side Maximum Allowable Working Pressure (MAWP) at Temperature (" + MaxWorkingPressureunit[Convert.ToInt32(Evaporatordata.coldMaxPressureUnits) - 1] + "):";
                                }
                                // The MDMT-at-pressure labels swap the roles. The parenthesised
                                // unit comes from MaxWorkingPressureunit because the trailing
                                // value is a pressure, while the caption's unit comes from
                                // Temperaturelist.
                                if (!string.IsNullOrEmpty(Evaporatordata.hotMaxWorkTempPressureUnits))
                                {
                                    EvPlateandFrame_Hotside_min_Design_Metal_Temperature.Text = Evaporatordata.hotMaxWorkTemp + "   (" + MaxWorkingPressureunit[Convert.ToInt32(Evaporatordata.hotMaxWorkTempPressureUnits) - 1] + ")   " + Evaporatordata.hotMaxWorkTempPressure;
                                }
                                if (!string.IsNullOrEmpty(Evaporatordata.hotMaxWorkTempUnits))
                                {
                                    EvPlateandFrame_Hotside_min_DesignMetalTemperature.Text = "Hot Side Minimum Design Metal Temperature (MDMT) at Pressure(" + Temperaturelist[Convert.ToInt32(Evaporatordata.hotMaxWorkTempUnits) - 1] + "):";
                                }
                                if (!string.IsNullOrEmpty(Evaporatordata.coldMaxWorkTempPressureUnits))
                                {
                                    EvPlateandFrame_Coldside_Minimum_Design_Metal_Temperature.Text = Evaporatordata.coldMaxWorkTemp + "   (" + MaxWorkingPressureunit[Convert.ToInt32(Evaporatordata.coldMaxWorkTempPressureUnits) - 1] + ")   " + Evaporatordata.coldMaxWorkTempPressure;
                                }
                                if (!string.IsNullOrEmpty(Evaporatordata.coldMaxWorkTempUnits))
                                {
                                    EvPlateandFrame_Coldside_Minimum_Design_Metal.Text = "Cold Side Minimum Design Metal Temperature (MDMT) at Pressure(" + Temperaturelist[Convert.ToInt32(Evaporatordata.coldMaxWorkTempUnits) - 1] + "):";
                                }
                                // Plate counts are plain text, and nothing here checks the
                                // installed count against the maximum.
                                EvPlateandFrame_Installed_Number_Plates.Text = Evaporatordata.noOfPlates;
                                EvPlateandFrame_Maximum_Number_Plates.Text = Evaporatordata.maxNoOfPlates;
                                EvPlateandFrame_VolumePer_Channel.Text = Evaporatordata.volPerChannel;
                                // The volume units for the channel, primary side and secondary
                                // side all resolve through DesignValuelist.
                                if (!string.IsNullOrEmpty(Evaporatordata.volPerChannelUnits))
                                {
                                    EvPlateandFrame_VolumePerChannel.Text = "Volume Per Channel (" + DesignValuelist[Convert.ToInt32(Evaporatordata.volPerChannelUnits) - 1] + ")";
                                }
                                EvPlateandFrame_Primary_Side_Volume.Text = Evaporatordata.primaryVol;
                                if (!string.IsNullOrEmpty(Evaporatordata.primaryVolUnits))
                                {
                                    EvPlateandFrame_PrimarySideVolume.Text = "Primary Side Volume (" + DesignValuelist[Convert.ToInt32(Evaporatordata.primaryVolUnits) - 1] + ")";
                                }
                                EvPlateandFrame_Secondary_Side_Volume.Text = Evaporatordata.secVolume;
                                if (!string.IsNullOrEmpty(Evaporatordata.secVolumeUnits))
                                {
                                    EvPlateandFrame_SecondarySideVolume.Text = "Secondary Side Volume (" + DesignValuelist[Convert.ToInt32(Evaporatordata.secVolumeUnits) - 1] + ")";
                                }
                                // Connection type and plate material are codes shown as the list
                                // entry itself; the label is untouched when no code is stored.
                                if (!string.IsNullOrEmpty(Evaporatordata.connType))
                                {
                                    EvPlateandFrame_Connection_Type.Text = connctionTypelist[Convert.ToInt32(Evaporatordata.connType) - 1];
                                }
                                if (!string.IsNullOrEmpty(Evaporatordata.plateMaterial))
                                {
                                    EvPlateandFrame_Plate_Material.Text = FinMaterialList[Convert.ToInt32(Evaporatordata.plateMaterial) - 1];
                                }
                                EvPlateandFrame_Plate_Thickness.Text = Evaporatordata.plateThickness;
                                if (!string.IsNullOrEmpty(Evaporatordata.plateThicknessUnits))
                                {
                                    EvPlateandFrame_PlateThickness.Text = "Plate Thickness (" + PlateThicknesslist[Convert.ToInt32(Evaporatordata.plateThicknessUnits) - 1] + ")";
                                }
                                EvPlateandFrame_Refrigerate_Mass.Text = Evaporatordata.refrigerateMass;
                                EvPlateandFrame_Heat_Transfer_Capacity.Text = Evaporatordata.heatCapacity;
                                if (!string.IsNullOrEmpty(Evaporatordata.heatCapUnit))
                                {
                                    EvPlateandFrame_HeatTransferCapacity.Text = "Heat Transfer Capacity(" + HeatTypeList[Convert.ToInt32(Evaporatordata.heatCapUnit) - 1] + "):";
                                }
                                EvPlateandFrame_Heat_Transfer_Area.Text = Evaporatordata.heatArea;
                                if (!string.IsNullOrEmpty(Evaporatordata.heatAreaUnits))
                                {
                                    EvPlateandFrame_HeatTransferArea.Text = "Heat Transfer Area (" + HeatAreaList[Convert.ToInt32(Evaporatordata.heatAreaUnits) - 1] + "):";
                                }
                                // Gasket type and gasket material are free text, not codes.
                                EvPlateandFrame_Gasket_Type.Text = Evaporatordata.gaseType;
                                EvPlateandFrame_Gasket_Material.Text = Evaporatordata.gaseMaterial;
                            }
                            else if (EvaporatorTypelist[Convert.ToInt32(Evaporatordata.evaType) - 1] == "Scrapped/Swept Surface")
                            {
                                // The scraped/swept surface panel carries only refrigerant mass
                                // and heat-transfer capacity and area. Its identity fields come
                                // from the common section below.
                                ScrappedSweptSurface.IsVisible = true;
                                Evaporator_Refrigerate_Mass.Text = Evaporatordata.refrigerateMass;
                                Evaporator_Heat_Transfer_Capacity.Text = Evaporatordata.heatCapacity;
                                if (!string.IsNullOrEmpty(Evaporatordata.heatCapUnit))
                                {
                                    Evaporator_HeatTransferCapacity.Text = "Heat Transfer Capacity (" + HeatTypeList[Convert.ToInt32(Evaporatordata.heatCapUnit) - 1] + ")";
                                }
                                Evaporator_Heat_Transfer_Area.Text = Evaporatordata.heatArea;
                                if (!string.IsNullOrEmpty(Evaporatordata.heatAreaUnits))
                                {
                                    Evaporator_HeatTransferArea.Text = "Heat Transfer Area (" + HeatAreaList[Convert.ToInt32(Evaporatordata.heatAreaUnits) - 1] + ")";
                                }
                            }
                        }

                        // The P&ID text is computed from lists held on the page rather than from
                        // the record, so every iteration produces the same value.
                        string pid = PandIdData.GetPidList(AppData.pandIDdata, lst_lstPAndId_id, lst_lstPAndId_pandId);

                        Evaporator_tagno.Text = Evaporatordata.tagNo;
                        Evaporator_Pid.Text = pid;
                        // Refrigerant type is a 1-based code into RefrigerantTypelist. When the
                        // resolved entry is "Other" and free text exists, the free text is
                        // appended in parentheses; for example, free text X gives Other(X).
                        if (!string.IsNullOrEmpty(Evaporatordata.refrigerantType))
                        {
                            Evaporator_RefrigerantType.Text = RefrigerantTypelist[Convert.ToInt32(Evaporatordata.refrigerantType) - 1];
                            // The check reads back the label text that was just set, so it relies
                            // on the list entry being exactly Other.
                            if (Evaporator_RefrigerantType.Text == "Other" && !string.IsNullOrEmpty(Evaporatordata.refrigerantTypeOther))
                            {
                                Evaporator_RefrigerantType.Text = RefrigerantTypelist[Convert.ToInt32(Evaporatordata.refrigerantType) - 1] + "(" + Evaporatordata.refrigerantTypeOther + ")";
                            }
                        }
                        // The type label repeats the lookup, so the type name is shown even when
                        // no panel branch matched it.
                        if (!string.IsNullOrEmpty(Evaporatordata.evaType))
                        {
                            Evaporator_EType.Text = EvaporatorTypelist[Convert.ToInt32(Evaporatordata.evaType) - 1];
                        }
                        Evaporator_GeneralDescription.Text = Evaporatordata.text;
                        if (!string.IsNullOrEmpty(Evaporatordata.tubeFinMaterial))
                        {
                            if (FinMaterialList[Convert.ToInt32(Evaporatordata.tubeFinMaterial) - 1] == "Other")
                            {

                            }
                        }
                        if (!string.IsNullOrEmpty(Evaporatordata.finMaterialType))
                        {
                            if (FinMaterialList[Convert.ToInt32(Evaporatordata.finMaterialType) - 1] == "Other")
                            {

                            }
                        }
                        // These identity fields are bound for every record regardless of type,
                        // alongside the same values shown in some type panels.
                        Evaporator_Manufacturer.Text = Evaporatordata.manufacturer;
                        Evaporator_YearManufactured.Text = Evaporatordata.yearManufactured;
                        Evaporator_SerialNumber.Text = Evaporatordata.serialNumber;
                        Evaporator_Design_Code.Text = Evaporatordata.desCode;
                        // The common shell MAWP and MDMT read shellMaxAllowsPressure and
                        // shellMinWorkTemp. These are different fields from the shellMaxPressure
                        // and shellMaxWorkTemp used by the Shell & Tube panel.
                        Evaporator_Shell_Max_Working_Pressure_Temperature.Text = Evaporatordata.shellMaxAllowsPressure;
                        if (!string.IsNullOrEmpty(Evaporatordata.shellMaxAllowsPressureUnits))
                        {
                            Evaporator_Shell_MaxWorkPressure_Temperature.Text = "Shell Maximum Allowable Working Pressure (MAWP) at Temperature (" + MaxWorkingPressureunit[Convert.ToInt32(Evaporatordata.shellMaxAllowsPressureUnits) - 1] + "):";
                        }
                        Evaporator_Shell_Min_Design_Metal_Temperature_Temperature.Text = Evaporatordata.shellMinWorkTemp;
                        if (!string.IsNullOrEmpty(Evaporatordata.shellMinWorkTempUnits))
                        {
                            Evaporator_Shell_Min_DesignMetalTemperature_Temperature.Text = "Shell Minimum Design Metal Temperature (MDMT) at Temperature (" + Temperaturelist[Convert.ToInt32(Evaporatordata.shellMinWorkTempUnits) - 1] + "):";
                        }


                        // A null others list throws here, and binding ends through the catch.
                        if (Evaporatordata.others.Count > 0)
                        {
                            // The indicator is turned on here and stays on until the finally
                            // block, so with several records it remains visible for the rest of
                            // the loop.
                            layoutIndicator.IsVisible = true;
                            actInd.IsRunning = true;
                            actInd.IsEnabled = true;
                            // Awaiting the delay hands control back to the UI loop so the
                            // indicator can draw before the HTML is built. Execution then resumes
                            // on the page's context.
                            await Task.Delay(700);
                            string fieldshtml = getHtmlstring(Evaporatordata.others);

                            webViewAdditionFields.BackgroundColor = Color.Transparent;

                            // The view takes an item source rather than HTML directly, so the
                            // whole table is wrapped as a single-item list. Each record with extra
                            // fields replaces the previous list.
                            List<string> webSource = new List<string>();
                            webSource.Add(fieldshtml);

                            webViewAdditionFields.ItemsSource = webSource;
                        }
                        else
                        {
                            // A record without extra fields hides the view instead of clearing its
                            // items.
                            webViewAdditionFields.IsVisible = false;
                        }

                    }
                }

            }
            catch (Exception ex)
            {
                // The exception is discarded without logging, so the page may be left partly bound
                // with no message shown to the user.
                ;
            }
            finally
            {
                // Runs on success, on failure and on the non-Evaporator path, so the indicator is
                // off whenever the method returns.
                layoutIndicator.IsVisible = false;
                actInd.IsRunning = false;
                actInd.IsEnabled = false;
            }
        }

        /// <summary>
        /// Wraps the row markup in a complete HTML document. It returns null only when building
        /// throws. A null rows string concatenates as empty, giving a table with no rows.
        /// </summary>
        private string getHtmlstring(List<FieldModel> fieldsdata)
        {
            string BodyContent = null;
            string AdditionalsfieldsDataRows = "";
            string AdditionalsFieldsHeader = string.Empty;
            try
            {
                var platform = Device.OS;
                AdditionalsfieldsDataRows = getAdditionalsfieldsHtmlRowsDataAsHtmlString(fieldsdata);

                // The inline style collapses table borders and gives cells light gray 1-pixel
                // borders and 2-pixel padding. The row markup goes between the opening table tag
                // and the closing tags.
                BodyContent = "<!DOCTYPE html><html style='font-family:Arial'><head><style>table {border-collapse:collapse;width: 100 %;}td, th {border:1px solid #dddddd;text-align: left;padding: 2px;}</style> </head> <body> <table style='width:100%' cellpadding = '0' cellspacing = '0'>" + AdditionalsfieldsDataRows + " </ table ></ body ></ html >";
            }
            catch (Exception ex)
            {
                ;
            }
            return BodyContent;
        }
        /// <summary>
        /// Returns one table row per model, each holding the encoded field name and value. It
        /// returns null for an empty or null list, because the result is assigned only inside the
        /// loop.
        /// </summary>
        private string getAdditionalsfieldsHtmlRowsDataAsHtmlString(List<FieldModel> models)
        {
            string _strb = null;
            string fieldname = "";
            string value = "";

            StringBuilder stbF = new StringBuilder();
            // This first row is built from empty strings and is replaced on the first iteration;
            // it is never appended.
            string htm = "<tr><td align=\"left\"> " + fieldname + "</td><td align=\"left\"> " + value + @"</td></tr>";

            try
            {
                foreach (var model in models)
                {
                    // HtmlEncode escapes characters such as < and &, so names and values display
                    // as text instead of being parsed as markup; for example, a<b becomes a&lt;b.
                    fieldname = System.Net.WebUtility.HtmlEncode(model.fieldname);
                    value = System.Net.WebUtility.HtmlEncode(model.value);

                    htm = "<tr><td align=\"left\"> " + fieldname + "</td><td align=\"left\"> " + value + @"</td></tr>";

                    stbF.Append(htm);
                    // Taking a snapshot after each append means that if a later model throws, the
                    // catch returns the rows completed so far rather than nothing.
                    _strb = stbF.ToString();
                }
            }
            catch
            {

            }

            // Null when there are no rows; getHtmlstring's concatenation treats that as an empty
            // string.
            return _strb;
        }
    }
}
