/*
 * Fills a read-only heat exchanger page from the records in
 * AppData.Process_SafetyInformation_HeatExchanger, but only when the page's Equipment value is
 * "HeatExchanger". BindData walks every record and decodes the stored type and unit codes, which
 * are 1-based numeric strings, through the page's lookup lists. It then writes the resulting text
 * straight into XAML controls. The decoded type decides which of six detail sections becomes
 * visible, and the fields after the type branch are written for every record. Extra free-form
 * fields are rendered as one HTML string behind a busy indicator, and the finally block always
 * clears that indicator, even when a bad code throws and the catch discards the error.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PSIHeatExchanger:ContentPage
    {
        /// <summary>
        /// Declared async void, so a caller cannot await it or observe its exceptions. Every
        /// exception thrown inside is caught and ignored, which stops binding at the failing line:
        /// earlier controls stay filled and later ones keep their previous text. The only await is
        /// the delay before extra fields are rendered, so everything up to the first record with
        /// extra fields runs synchronously on the calling thread. Because it sets Text and
        /// IsVisible directly, it has to run on the UI thread.
        /// </summary>
        public async void BindData()
        {
            // The try spans the whole binding. A FormatException from Convert.ToInt32 on a
            // non-numeric code, or an out-of-range lookup index, therefore ends the method quietly
            // instead of escaping. The finally block then hides the busy indicator.
            try{
                 // For any other Equipment value nothing is bound, and only the finally block
                 // runs.
                 if (Equipment == "HeatExchanger")
                 {
                     // Both main sections start hidden. A record with an empty type code, or with
                     // type text that matches none of the branches below, therefore shows neither
                     // of them. The other four sections are not touched in that case and keep
                     // their current visibility.
                     Heat_Exchanger_PlateAndFrameData.IsVisible = false;
                     Heat_Exchanger_ShellAndTubeData.IsVisible = false;
                     // Each record writes into the same controls. With several records the page
                     // ends up showing the last one for plain assignments, while a label that is
                     // rebuilt only when a unit code is present can keep a unit from an earlier
                     // record. With an empty list the body never runs and the page keeps its XAML
                     // defaults.
                     for (int y = 0; y < AppData.Process_SafetyInformation_HeatExchanger.Count; y++)
                     {
                         HeatExchanger HeatExchangerdata = AppData.Process_SafetyInformation_HeatExchanger[y];
                         // The P&ID text depends only on AppData.pandIDdata and the two page
                         // fields, not on the record, so every pass computes the same string.
                         string pIDLt = PandIdData.GetPidList(AppData.pandIDdata, lst_lstPAndId_id, lst_lstPAndId_pandId);
                         HeatExchanger_tagno.Text = HeatExchangerdata.tagNo;
                         HeatExchanger_Pid.Text = pIDLt;
                         // An empty type code skips the whole type branch. The type label and the
                         // four secondary sections then keep whatever they held before, and
                         // binding continues with the common fields.
                         if (!string.IsNullOrEmpty(HeatExchangerdata.type))
                         {
                            // The code maps to text by subtracting one: a stored "1" gives
                            // typelist[0] and "3" gives typelist[2]. A stored "0" gives index -1
                            // and throws, which the catch swallows. The branches below compare
                            // this text against literal names, so they match only if typelist
                            // holds exactly those spellings.
                            HeatExchanger_Type.Text = typelist[Convert.ToInt32(HeatExchangerdata.type) - 1];
                            // Each branch sets all six section flags explicitly, one to true and
                            // five to false. Exactly one section is visible afterwards, whichever
                            // section was shown before.
                            if (HeatExchanger_Type.Text == "Plate And Frame")
                            {
                                Heat_Exchanger_PlateAndFrameData.IsVisible = true;
                                Heat_Exchanger_ShellAndTubeData.IsVisible = false;
                                HE_AirCooled.IsVisible = false;
                                HE_Double_Pipe.IsVisible = false;
                                HE_ScrappedSweptSurface.IsVisible = false;
                                HE_Jacketed_tanks.IsVisible = false;

                                // heatexchangertype is given the matched type name, separate from
                                // HeatExchanger_Type, which already holds the same text.
                                heatexchangertype.Text = "Plate And Frame";
                                // The plate-and-frame section reads manufacture, model,
                                // yearManufactured and srNo. The general HE_Manufacturer,
                                // HE_Model, year and serial controls near the end of the loop are
                                // written from these same four fields.
                                HE_pfManufacturer.Text = HeatExchangerdata.manufacture;
                                HE_pfModel.Text = HeatExchangerdata.model;
                                HeatExchanger_pfYearManufactured.Text = HeatExchangerdata.yearManufactured;
                                HeatExchanger_pfSerialNumber.Text = HeatExchangerdata.srNo;
                            }
                            else if (HeatExchanger_Type.Text == "Shell And Tube")
                            {
                                // Shell-and-tube only switches visibility and sets the type label
                                // here. The values it shows come from the common assignments after
                                // the type branch, which run for every record.
                                Heat_Exchanger_ShellAndTubeData.IsVisible = true;
                                Heat_Exchanger_PlateAndFrameData.IsVisible = false;
                                HE_AirCooled.IsVisible = false;
                                HE_Double_Pipe.IsVisible = false;
                                HE_ScrappedSweptSurface.IsVisible = false;
                                HE_Jacketed_tanks.IsVisible = false;

                                heatexchangertype.Text = "Shell And Tube";
                            }
                            else if (HeatExchanger_Type.Text == "Air-Cooled")
                            {
                                // Air-cooled reads its identity values from air_-prefixed fields.
                                // Its maximum design pressure, fan, drive, capacity, material and
                                // volume values come from fields without that prefix.
                                Heat_Exchanger_ShellAndTubeData.IsVisible = false;
                                Heat_Exchanger_PlateAndFrameData.IsVisible = false;
                                HE_AirCooled.IsVisible = true;
                                HE_Double_Pipe.IsVisible = false;
                                HE_ScrappedSweptSurface.IsVisible = false;
                                HE_Jacketed_tanks.IsVisible = false;

                                heatexchangertype.Text = "Air-Cooled";
                                HE_AirCooled_Manufacturer.Text = HeatExchangerdata.air_manufacture;
                                HE_AirCooled_SerialNumber.Text = HeatExchangerdata.air_serialNumber;
                                HE_AirCooled_YearManufactured.Text = HeatExchangerdata.air_yearManufactured;
                                HE_AirCooled_Model.Text = HeatExchangerdata.air_model;
                                HE_AirCooled_Maximum_Design_Pressure.Text = HeatExchangerdata.maxDesignPressure;
                                HE_AirCooled_Design_Code.Text = HeatExchangerdata.air_desCode;

                                // Fan rotation and drive type are 1-based codes into
                                // FanRotDirectionlist and driveTypelist. An empty code leaves the
                                // control's previous text in place rather than clearing it.
                                if (!string.IsNullOrEmpty(HeatExchangerdata.fanRotDir)) HE_AirCooled_Fan_Rotation_Direction.Text = FanRotDirectionlist[Convert.ToInt32(HeatExchangerdata.fanRotDir) - 1];
                                if (!string.IsNullOrEmpty(HeatExchangerdata.driveType)) HE_AirCooled_Drive_Type.Text = driveTypelist[Convert.ToInt32(HeatExchangerdata.driveType) - 1];
                                HE_AirCooled_Belt_Size.Text = HeatExchangerdata.beltSize;
                                HE_AirCooled_Design_Air_Flow_Capacity.Text = HeatExchangerdata.designAirCapacity;
                                // When no flow unit is stored, the label falls back to CFM and
                                // reads "Design Air Flow Capacity(CFM):". Otherwise the stored
                                // unit text is inserted as is, not looked up in a list.
                                if (string.IsNullOrEmpty(HeatExchangerdata.designAirCapacityUnits))
                                {
                                    HE_AirCooled_Design_Air_Flow_Capacity_Units.Text = "Design Air Flow Capacity" + "(CFM)" + ":";
                                }
                                else
                                {
                                    HE_AirCooled_Design_Air_Flow_Capacity_Units.Text = "Design Air Flow Capacity:" + " (" + HeatExchangerdata.designAirCapacityUnits + ")" + ":";
                                }
                                HE_AirCooled_Design_Heat_Rejection_Capacity.Text = HeatExchangerdata.designHeatRejectCapacity;
                                // Same fallback pattern. An empty unit yields "Design Heat
                                // Rejection Capacity(BTU):", and a stored unit of "kW" yields
                                // "Design Heat Rejection Capacity (kW):".
                                if (string.IsNullOrEmpty(HeatExchangerdata.designHeatRejectCapacityUnits))
                                {
                                    HE_AirCooled_DesignHeatRejectionCapacity.Text = "Design Heat Rejection Capacity" + "(BTU)" + ":";
                                }
                                else
                                {
                                    HE_AirCooled_DesignHeatRejectionCapacity.Text = "Design Heat Rejection Capacity" + " (" + HeatExchangerdata.designHeatRejectCapacityUnits + ")" + ":";
                                }
                                HE_AirCooled_Motor_Frame_Size.Text = HeatExchangerdata.motorFrameSize;
                                // Motor type decodes through MotorTypelist with the same minus-one
                                // offset. An empty code leaves the label as it was.
                                if (!string.IsNullOrEmpty(HeatExchangerdata.air_motar_type)) HE_AirCooled_MotorType.Text = MotorTypelist[Convert.ToInt32(HeatExchangerdata.air_motar_type) - 1];
                                HE_AirCooled_Speed.Text = HeatExchangerdata.air_speed;
                                // Speed, power, full-load amps and frequency units are stored as
                                // plain text and inserted directly. With no unit the label is not
                                // rewritten and keeps its existing text.
                                if (!string.IsNullOrEmpty(HeatExchangerdata.air_speedUnit))
                                {
                                    HE_AirCooledSpeed_Unit.Text = "Speed" + " (" + HeatExchangerdata.air_speedUnit + ")" + ":";
                                }
                                HE_AirCooled_Power.Text = HeatExchangerdata.air_power;
                                if (!string.IsNullOrEmpty(HeatExchangerdata.air_powerUnit))
                                {
                                    HE_AirCooledPower_Unit.Text = "Power" + " (" + HeatExchangerdata.air_powerUnit + ")" + ":";
                                }
                                HE_AirCooled_Voltage.Text = HeatExchangerdata.air_voltage;
                                if (!string.IsNullOrEmpty(HeatExchangerdata.air_voltageUnit))
                                {
                                    // Unlike its neighbours, the voltage unit is a code rather
                                    // than text. A stored "2" selects Voltageunitlist[1], and the
                                    // label becomes "Voltage (" plus that entry plus "):".
                                    HE_AirCooledVoltage_Unit.Text = "Voltage" + " (" + Voltageunitlist[Convert.ToInt32(HeatExchangerdata.air_voltageUnit) - 1] + ")" + ":";
                                }
                                HE_AirCooled_FullLoadAmps.Text = HeatExchangerdata.air_fullLoadAmps;
                                if (!string.IsNullOrEmpty(HeatExchangerdata.air_fullLoadAmpsUnit))
                                {
                                    HE_AirCooledFullLoadAmps_Unit.Text = "FullLoadAmps" + " (" + HeatExchangerdata.air_fullLoadAmpsUnit + ")" + ":";
                                }
                                // The phase flags are compared with the exact string "True".
                                // Single phase wins when both are set, and when neither is "True"
                                // the phase label is left unchanged.
                                if (HeatExchangerdata.singlePhase == "True")
                                {
                                    HE_AirCooled_Phase.Text = "Single Phase";
                                }
                                else if (HeatExchangerdata.threePhase == "True")
                                {
                                    HE_AirCooled_Phase.Text = "Three Phase";
                                }
                                HE_AirCooled_Frequency.Text = HeatExchangerdata.frequency;
                                if (!string.IsNullOrEmpty(HeatExchangerdata.frequencyUnit))
                                {
                                    HE_AirCooledFrequency_Unit.Text = "Frequency" + " (" + HeatExchangerdata.frequencyUnit + ")" + ":";
                                }
                                // Coil or tube material and coil or fin material are copied as
                                // plain text, not decoded through a list.
                                HE_AirCooled_Coil_or_Tube_Material.Text = HeatExchangerdata.coilTubeMat;
                                HE_AirCooled_Coil_or_Fin_Material.Text = HeatExchangerdata.coilFinMat;
                                HE_AirCooled_Refrigerant_Capacity.Text = HeatExchangerdata.refCapacity;
                                if (!string.IsNullOrEmpty(HeatExchangerdata.refCapacityUnit))
                                {
                                    // Refrigerant capacity and coil or tube volume units both
                                    // decode through DesignValuelist. The same code therefore
                                    // gives the same unit text in both labels.
                                    HE_AirCooled_RefrigerantCapacity.Text = "Refrigerant Capacity" + " (" + DesignValuelist[Convert.ToInt32(HeatExchangerdata.refCapacityUnit) - 1] + ")" + ":";
                                }
                                HE_AirCooled_Coil_or_Tube_Volume.Text = HeatExchangerdata.coilTubeVol;
                                if (!string.IsNullOrEmpty(HeatExchangerdata.coilTubeVolumeUnit))
                                {
                                    HE_AirCooled_CoilorTubeVolume.Text = "Coil or Tube Volume" + " (" + DesignValuelist[Convert.ToInt32(HeatExchangerdata.coilTubeVolumeUnit) - 1] + ")" + ":";
                                }

                            }
                            else if (HeatExchanger_Type.Text == "Double Pipe")
                            {
                                // Double pipe identity values come from dp_-prefixed fields. The
                                // pressure and temperature values read the shell and tube field
                                // names that are shared with other parts of the record.
                                Heat_Exchanger_ShellAndTubeData.IsVisible = false;
                                Heat_Exchanger_PlateAndFrameData.IsVisible = false;
                                HE_AirCooled.IsVisible = false;
                                HE_Double_Pipe.IsVisible = true;
                                HE_ScrappedSweptSurface.IsVisible = false;
                                HE_Jacketed_tanks.IsVisible = false;

                                heatexchangertype.Text = "Double Pipe";
                                
                                HE_Double_Pipe_Manufacturer.Text = HeatExchangerdata.dp_manufacture;
                                HE_Double_Pipe_SerialNumber.Text = HeatExchangerdata.dp_serialNumber;
                                HE_Double_Pipe_YearManufactured.Text = HeatExchangerdata.dp_yearManufactured;
                                HE_Double_Pipe_Design_Code.Text = HeatExchangerdata.dp_desCode;

                                HE_Double_Pipe_Shellside_max_allowable_workingPress.Text = HeatExchangerdata.shellMaxPressure;
                                if (!string.IsNullOrEmpty(HeatExchangerdata.shellMaxPressureUnits))
                                {
                                    // Shell, tube and test pressure units decode through
                                    // DesignCondensingPressureunit. The temperature units below
                                    // decode through Temperaturelist, and in each case the label
                                    // is rebuilt only when a code is present.
                                    HE_Double_Pipe_Shellsidemaxallowable_workingPress.Text = "Shell Side Maximum Allowable Working Pressure (MAWP) at Temperature" + " (" + DesignCondensingPressureunit[Convert.ToInt32(HeatExchangerdata.shellMaxPressureUnits) - 1] + ")" + ":";
                                }
                                HE_Double_Pipe_Tube_Side_Max_Allowable_Working_Pressure.Text = HeatExchangerdata.tubeMaxPressure;
                                if (!string.IsNullOrEmpty(HeatExchangerdata.tubeMaxPressureUnits))
                                {
                                    HE_Double_Pipe_TubeSideMaxAllowable_Working_Pressure.Text = "Tube Side Maximum Allowable Working Pressure (MAWP) at Temperature" + " (" + DesignCondensingPressureunit[Convert.ToInt32(HeatExchangerdata.tubeMaxPressureUnits) - 1] + ")" + ":";
                                }
                                HE_Double_Pipe_Shell_Side_Minimum_Design_Metal_Temperature.Text = HeatExchangerdata.shellMaxWorkTemp;
                                if (!string.IsNullOrEmpty(HeatExchangerdata.shellMaxWorkTempUnits))
                                {
                                    HE_Double_Pipe_Shell_SideMinimumDesign_MetalTemperature.Text = "Shell Side Minimum Design Metal Temperature(MDMT)" + " (" + Temperaturelist[Convert.ToInt32(HeatExchangerdata.shellMaxWorkTempUnits) - 1] + ")" + ":";
                                }
                                HE_Double_Pipe_Tube_Side_Minimum_Design_Metal_Temperature.Text = HeatExchangerdata.tubeMaxWorkTemp;
                                if (!string.IsNullOrEmpty(HeatExchangerdata.tubeMaxWorkTempUnits))
                                {
                                    HE_Double_Pipe_Tube_SideMinimumDesign_MetalTemperature.Text = "Tube Side Minimum Design Metal Temperature (MDMT)" + " (" + Temperaturelist[Convert.ToInt32(HeatExchangerdata.tubeMaxWorkTempUnits) - 1] + ")" + ":";
                                }
                                   
                                HE_Double_Pipe_Test_Pressure.Text = HeatExchangerdata.dp_testPressure;
                                if (!string.IsNullOrEmpty(HeatExchangerdata.dp_testPressureUnits))
                                {
                                    HE_Double_Pipe_TestPressure.Text = "Test Pressure" + " (" + DesignCondensingPressureunit[Convert.ToInt32(HeatExchangerdata.dp_testPressureUnits) - 1] + ")" + ":";
                                }
                                HE_Double_Pipe_Test_Temperature.Text = HeatExchangerdata.dp_testTemp;
                                if (!string.IsNullOrEmpty(HeatExchangerdata.dp_testTempUnits))
                                {
                                    HE_Double_Pipe_TestTemperature.Text = "Test Temperature" + "(" + Temperaturelist[Convert.ToInt32(HeatExchangerdata.dp_testTempUnits) - 1] + ")" + ":";
                                }
                                // Test type is a 1-based code into testTypeList. With no code the
                                // label keeps its previous text.
                                if (!string.IsNullOrEmpty(HeatExchangerdata.dp_testType))
                                {
                                    HE_Double_Pipe_Test_Type.Text = testTypeList[Convert.ToInt32(HeatExchangerdata.dp_testType) - 1];
                                }
                                // The stamp text is whatever ToString returns for
                                // dp_nationalBoardYes, not the Yes/No mapping used for
                                // nationalBoardYes further down.
                                HE_Double_Pipe_National_Board_Stamp.Text = HeatExchangerdata.dp_nationalBoardYes.ToString();
                                HE_Double_Pipe_National_Board_Number.Text = HeatExchangerdata.dp_natinalBoardNumber;

                                HE_Double_Pipe_Number_of_Tubes.Text = HeatExchangerdata.noOfTubes;
                                HE_Double_Pipe_Tube_Diameter.Text = HeatExchangerdata.tubeDiameter;
                                if (!string.IsNullOrEmpty(HeatExchangerdata.tubeDiameterUnit))
                                {
                                    // This label and the following double pipe unit labels append
                                    // to their current text instead of rebuilding it. If the label
                                    // reads "Tube Diameter", it becomes "Tube Diameter(" plus the
                                    // unit plus "):" after one pass, and it gains another such
                                    // suffix each time this branch runs again on the same page.
                                    HE_Double_Pipe_TubeDiameter.Text = HE_Double_Pipe_TubeDiameter.Text + "(" + TubeOdlist[Convert.ToInt32(HeatExchangerdata.tubeDiameterUnit) - 1] + ")" + ":";
                                }
                                HE_Double_Pipe_Tube_Length.Text = HeatExchangerdata.tubeLength;
                                if (!string.IsNullOrEmpty(HeatExchangerdata.tubeLengthUnit))
                                {
                                    // Tube length shares TubeOdlist with tube diameter, tube OD
                                    // and plate thickness, so one code table supplies all of these
                                    // length units.
                                    HE_Double_Pipe_TubeLength.Text = HE_Double_Pipe_TubeLength.Text + "(" + TubeOdlist[Convert.ToInt32(HeatExchangerdata.tubeLengthUnit) - 1] + ")" + ":";
                                }
                                HE_Double_Pipe_Refrigerate_Mass.Text = HeatExchangerdata.dp_refrigerateMass;
                                if (!string.IsNullOrEmpty(HeatExchangerdata.dp_refrigerateMassUnit))
                                {
                                    // The refrigerant mass unit decodes through
                                    // refrigerateMassUnitunitlist, a list used only here.
                                    HE_Double_Pipe_RefrigerateMass.Text = HE_Double_Pipe_RefrigerateMass.Text + "(" + refrigerateMassUnitunitlist[Convert.ToInt32(HeatExchangerdata.dp_refrigerateMassUnit) - 1] + ")" + ":";
                                }
                                HE_Double_Pipe_Tube_Volume.Text = HeatExchangerdata.dp_tubeVolume;
                                if (!string.IsNullOrEmpty(HeatExchangerdata.dp_tubeVolumeUnit))
                                {
                                    // The double pipe tube volume unit decodes through
                                    // RefCapacityunitlist. The shell-and-tube tube volume further
                                    // down uses DesignValuelist, so the same code can show
                                    // different units in the two labels.
                                    HE_Double_Pipe_TubeVolume.Text = HE_Double_Pipe_TubeVolume.Text + "(" + RefCapacityunitlist[Convert.ToInt32(HeatExchangerdata.dp_tubeVolumeUnit) - 1] + ")" + ":";
                                }
                                HE_Double_Pipe_Tube_Medium.Text = HeatExchangerdata.dp_tubeMedium;
                                HE_Double_Pipe_Shell_Medium.Text = HeatExchangerdata.dp_shellMedium;
                                HE_Double_Pipe_Heat_Transfer_Capacity.Text = HeatExchangerdata.dp_heatCapacity;
                                if (!string.IsNullOrEmpty(HeatExchangerdata.dp_heatCapacityUnit))
                                {
                                    // Heat capacity decodes through HeatTypeList and heat area
                                    // through HeatTransferArealist. The area label is appended
                                    // without a trailing colon.
                                    HE_Double_Pipe_Heat_TransferCapacity.Text = HE_Double_Pipe_Heat_TransferCapacity.Text + "(" + HeatTypeList[Convert.ToInt32(HeatExchangerdata.dp_heatCapacityUnit) - 1] + ")" + ":";
                                }
                                HE_Double_Pipe_Heat_Transfer_Area.Text = HeatExchangerdata.dp_heatArea;
                                if (!string.IsNullOrEmpty(HeatExchangerdata.dp_heatAreaUnits))
                                {
                                    HE_Double_Pipe_Heat_TransferArea.Text = HE_Double_Pipe_Heat_TransferArea.Text + "(" + HeatTransferArealist[Convert.ToInt32(HeatExchangerdata.dp_heatAreaUnits) - 1] + ")";
                                }

                                // Tube material decodes through FinMaterialList. When the entry is
                                // "Other" and free text exists, the result reads "Other(" plus
                                // that text plus ")". When the free text is empty, it shows plain
                                // "Other".
                                if (!string.IsNullOrEmpty(HeatExchangerdata.tubeFineMaterial))
                                {
                                    if (FinMaterialList[Convert.ToInt32(HeatExchangerdata.tubeFineMaterial) - 1] == "Other" && !string.IsNullOrEmpty(HeatExchangerdata.tubeMaterialOther))
                                    {
                                        HE_Double_Pipe_Tube_Material.Text = FinMaterialList[Convert.ToInt32(HeatExchangerdata.tubeFineMaterial) - 1] + "(" + HeatExchangerdata.tubeMaterialOther + ")";
                                    }
                                    else
                                    {
                                        HE_Double_Pipe_Tube_Material.Text = FinMaterialList[Convert.ToInt32(HeatExchangerdata.tubeFineMaterial) - 1];
                                    }
                                }
                                HE_Double_Pipe_Shell_Material.Text = HeatExchangerdata.shellMaterial;

                            }
                            else if (HeatExchanger_Type.Text == "Scrapped/Swept Surface")
                            {
                                // Scrapped/swept surface reads refrigerateMass, heatCapacity,
                                // heatArea and the evp_ identity fields. Jacketed tanks reads
                                // these same fields, so both types show identical values for them.
                                Heat_Exchanger_ShellAndTubeData.IsVisible = false;
                                Heat_Exchanger_PlateAndFrameData.IsVisible = false;
                                HE_AirCooled.IsVisible = false;
                                HE_Double_Pipe.IsVisible = false;
                                HE_ScrappedSweptSurface.IsVisible = true;
                                HE_Jacketed_tanks.IsVisible = false;

                                heatexchangertype.Text = "Scrapped/Swept Surface";

                                HE_ScrappedSS_Refrigerate_Mass.Text = HeatExchangerdata.refrigerateMass;
                                HE_ScrappedSS_Heat_Transfer_Capacity.Text = HeatExchangerdata.heatCapacity;
                                if (!string.IsNullOrEmpty(HeatExchangerdata.heatCapUnit))
                                {
                                    // Heat capacity units decode through HeatTypeList and area
                                    // units through HeatAreaList. HeatAreaList is a different list
                                    // from the HeatTransferArealist used by the double pipe and
                                    // general area labels.
                                    HE_ScrappedSS_HeatTransferCapacity.Text = "Heat Transfer Capacity" + " (" + HeatTypeList[Convert.ToInt32(HeatExchangerdata.heatCapUnit) - 1] + ")" + ":";
                                }
                                HE_ScrappedSS_Heat_Transfer_Area.Text = HeatExchangerdata.heatArea;
                                if (!string.IsNullOrEmpty(HeatExchangerdata.heatAreaUnits))
                                {
                                    HE_ScrappedSS_HeatTransferArea.Text = "Heat Transfer Area" + " (" + HeatAreaList[Convert.ToInt32(HeatExchangerdata.heatAreaUnits) - 1] + ")" + ":";
                                }
                                HE_ScrappedSS_Manufacturer.Text = HeatExchangerdata.evp_manufacture;
                                HE_ScrappedSS_YearManufactured.Text = HeatExchangerdata.evp_yearManufactured;
                                HE_ScrappedSS_SerialNumber.Text = HeatExchangerdata.evp_serialNumber;
                                HE_ScrappedSS_Design_Code.Text = HeatExchangerdata.evp_desCode;

                                HE_ScrappedSS_Shell_Max_Working_Pressure_Temperature.Text = HeatExchangerdata.shellMaxAllowedPressure;
                                if (!string.IsNullOrEmpty(HeatExchangerdata.shellMaxAllowedPressureUnits))
                                {
                                    // Shell pressure units here decode through
                                    // MaxWorkingPressureunit rather than
                                    // DesignCondensingPressureunit, so the same numeric code can
                                    // name a different unit than in the double pipe branch.
                                    HE_ScrappedSS_Shell_MaxWorkPressure_Temperature.Text = "Shell Maximum Allowable Working Pressure (MAWP) at Temperature" + " (" + MaxWorkingPressureunit[Convert.ToInt32(HeatExchangerdata.shellMaxAllowedPressureUnits) - 1] + ")" + ":";
                                }
                                HE_ScrappedSS_Shell_Min_Design_Metal_Temperature_Temperature.Text = HeatExchangerdata.shellMinWorkTemp;
                                if (!string.IsNullOrEmpty(HeatExchangerdata.shellMinWorkTempUnits))
                                {
                                    HE_ScrappedSS_Shell_Min_DesignMetalTemperature_Temperature.Text = "Shell Minimum Design Metal Temperature (MDMT) at Temperature" + " (" + Temperaturelist[Convert.ToInt32(HeatExchangerdata.shellMinWorkTempUnits) - 1] + ")" + ":";
                                }
                            }
                            else if (HeatExchanger_Type.Text == "Jacketed Tanks")
                            {
                                Heat_Exchanger_ShellAndTubeData.IsVisible = false;
                                Heat_Exchanger_PlateAndFrameData.IsVisible = false;
                                HE_AirCooled.IsVisible = false;
                                HE_Double_Pipe.IsVisible = false;
                                HE_ScrappedSweptSurface.IsVisible = false;
                                HE_Jacketed_tanks.IsVisible = true;

                                heatexchangertype.Text = "Jacketed Tanks";

                                // These are the same evp_ fields the scrapped/swept branch reads.
                                HE_JT_Manufacturer.Text = HeatExchangerdata.evp_manufacture;
                                HE_JT_SerialNumber.Text = HeatExchangerdata.evp_serialNumber;
                                HE_JT_YearManufactured.Text = HeatExchangerdata.evp_yearManufactured;
                                HE_JT_Design_Code.Text = HeatExchangerdata.evp_desCode;

                                HE_JT_Max_Working_Pressure_Temperature.Text = HeatExchangerdata.jackMaxAllowedPressure;
                                if (!string.IsNullOrEmpty(HeatExchangerdata.jackMaxAllowedPressureUnits))
                                {
                                    // Uses MaxWorkingPressureunit like the scrapped/swept shell
                                    // pressure, and Temperaturelist for the metal temperature
                                    // unit.
                                    HE_JT_MaxWorkingPressure_Temperature.Text = "Maximum Allowable Working Pressure (MAWP) at Temperature" + " (" + MaxWorkingPressureunit[Convert.ToInt32(HeatExchangerdata.jackMaxAllowedPressureUnits) - 1] + ")" + ":";
                                }
                                HE_JT_Min_Design_Metal_Temp.Text = HeatExchangerdata.minMetalWorkTemp;
                                if (!string.IsNullOrEmpty(HeatExchangerdata.minMetalWorkTempUnits))
                                {
                                    HE_JT_Min_DesignMetalTemp.Text = "Minimum Design Metal Temperature (MDMT)" + "(" + Temperaturelist[Convert.ToInt32(HeatExchangerdata.minMetalWorkTempUnits) - 1] + ")" + ":";
                                }
                                HE_JT_Refrigerate_Mass.Text = HeatExchangerdata.refrigerateMass;
                                HE_JT_Heat_Transfer_Capacity.Text = HeatExchangerdata.heatCapacity;
                                if (!string.IsNullOrEmpty(HeatExchangerdata.heatCapUnit))
                                {
                                    HE_JT_HeatTransferCapacity.Text = "Heat Transfer Capacity" + "(" + HeatTypeList[Convert.ToInt32(HeatExchangerdata.heatCapUnit) - 1] + ")" + ":";
                                }
                                HE_JT_Heat_Transfer_Area.Text = HeatExchangerdata.heatArea;
                                if (!string.IsNullOrEmpty(HeatExchangerdata.heatAreaUnits))
                                {
                                    HE_JT_HeatTransferArea.Text = "Heat Transfer Area" + "(" + HeatAreaList[Convert.ToInt32(HeatExchangerdata.heatAreaUnits) - 1] + ")" + ":";
                                }
                            }
                         }
                         // From here on every field is written for each record whatever its type,
                         // including plate-and-frame and shell-and-tube values. These assignments
                         // also run when the type code was empty.
                         HeatExchanger_GeneralDescription.Text = HeatExchangerdata.text;
                         HE_MaxWorking_Pressure.Text = HeatExchangerdata.maxWorkPressure;
                         // Maximum working and operating pressure units decode through
                         // DesignCondensingPressureunit. An empty unit leaves the label as it was.
                         if (!string.IsNullOrEmpty(HeatExchangerdata.maxWorkPressureUnits))
                         {
                             HE_MaxWorkingPressure_Units.Text = "Maximum Working Pressure" + "(" + DesignCondensingPressureunit[Convert.ToInt32(HeatExchangerdata.maxWorkPressureUnits) - 1] + ")" + ":";
                          }
                         HE_MaxOrerating_Pressure.Text = HeatExchangerdata.maxOpPressure;
                         if (!string.IsNullOrEmpty(HeatExchangerdata.maxOpPressureUnits))
                         {
                             HE_MaxOreratingPressure_Units.Text = "Maximum Orerating Pressure" + "(" + DesignCondensingPressureunit[Convert.ToInt32(HeatExchangerdata.maxOpPressureUnits) - 1] + ")" + ":";
                         }
                         // Side media decode through sideMedium. For "Other" the free text is
                         // always appended, even when it is missing: a null primaySideOtherMedium
                         // gives "Other()", because concatenating null adds nothing.
                         if (!string.IsNullOrEmpty(HeatExchangerdata.primaySideMedium))
                         {
                             if (sideMedium[Convert.ToInt32(HeatExchangerdata.primaySideMedium) - 1] == "Other")
                             {
                                 HeatExchanger_PrimarySideMedium.Text = sideMedium[Convert.ToInt32(HeatExchangerdata.primaySideMedium) - 1] + "(" + HeatExchangerdata.primaySideOtherMedium + ")";
                             }
                             else
                             {
                                 HeatExchanger_PrimarySideMedium.Text = sideMedium[Convert.ToInt32(HeatExchangerdata.primaySideMedium) - 1];
                             }
                         }
                         // The secondary side follows the same rule with its own code and
                         // free-text field.
                         if (!string.IsNullOrEmpty(HeatExchangerdata.secondarySideMedium))
                         {
                             if (sideMedium[Convert.ToInt32(HeatExchangerdata.secondarySideMedium) - 1] == "Other")
                             {
                                 HeatExchanger_SecondarySideMedium.Text = sideMedium[Convert.ToInt32(HeatExchangerdata.secondarySideMedium) - 1] + "(" + HeatExchangerdata.secondarySideOtherMedium + ")";
                             }
                             else
                             {
                                 HeatExchanger_SecondarySideMedium.Text = sideMedium[Convert.ToInt32(HeatExchangerdata.secondarySideMedium) - 1];
                             }
                         }
                         // The general heat transfer area unit decodes through
                         // HeatTransferArealist, the same list the double pipe area label uses.
                         HeatExchanger_HeatTransferArea.Text = HeatExchangerdata.heatTransferArea;
                         if(!string.IsNullOrEmpty(HeatExchangerdata.heatTransferAreaUnits))
                         {
                             HeatExchanger_Heat_Transfer_Area_Units.Text = "Heat Transfer Area" + "(" + HeatTransferArealist[Convert.ToInt32(HeatExchangerdata.heatTransferAreaUnits) - 1] + ")" + ":";
                         }  
                         // Plate counts are copied as plain strings, with no parsing or range
                         // check.
                         HeatExchanger_MaximumNumber_Plates.Text = HeatExchangerdata.maxPlatesNo;
                         HeatExchanger_InstallednoofPlates.Text = HeatExchangerdata.installedPlateNo;
                         HeatExchanger_VolumeChannel.Text = HeatExchangerdata.volumeChannel;
                         // Volume per channel and both side volumes decode through
                         // DesignValuelist. Their labels carry a colon after the name and another
                         // at the end, for example "Primary Side Volume:(" plus the unit plus
                         // "):".
                         if (!string.IsNullOrEmpty(HeatExchangerdata.volumeChannelUnits))
                         {
                             HeatExchanger_Volume_Channel_Units.Text = "Volume/Channel:" + "(" + DesignValuelist[Convert.ToInt32(HeatExchangerdata.volumeChannelUnits) - 1] + ")" + ":";
                         }
                         HeatExchanger_PrimarySideVolume.Text = HeatExchangerdata.primarySideVol;
                         if (!string.IsNullOrEmpty(HeatExchangerdata.primarySideVolUnits))
                         {
                             HeatExchanger_Primary_Side_Volume_Units.Text = "Primary Side Volume:" + "(" + DesignValuelist[Convert.ToInt32(HeatExchangerdata.primarySideVolUnits) - 1] + ")" + ":";
                         }
                         HeatExchanger_SecondarySideVolume.Text = HeatExchangerdata.secSideVol;
                         if (!string.IsNullOrEmpty(HeatExchangerdata.secSideVolUnits))
                         {
                             HeatExchanger_Secondary_Side_Volume_Units.Text = "Secondary Side Volume:" + "(" + DesignValuelist[Convert.ToInt32(HeatExchangerdata.secSideVolUnits) - 1] + ")" + ":";
                         }
                         // Connection type is a 1-based code into Connectionlist.
                         if (!string.IsNullOrEmpty(HeatExchangerdata.connType))
                         {
                             HeatExchanger_ConnectionType.Text = Connectionlist[Convert.ToInt32(HeatExchangerdata.connType) - 1];
                         }
                         // Plate material decodes through Tubemateriallist, the same list used for
                         // the tube material further down.
                         if (!string.IsNullOrEmpty(HeatExchangerdata.plateMaterial))
                         {
                             HeatExchanger_PlateMaterial.Text = Tubemateriallist[Convert.ToInt32(HeatExchangerdata.plateMaterial) - 1];
                         }
                         HeatExchanger_PlateMaterialType.Text = HeatExchangerdata.plateMaterialType;
                         HeatExchanger_PlateThickness.Text = HeatExchangerdata.plateThickness;
                         if (!string.IsNullOrEmpty(HeatExchangerdata.plateThicknessUnits))
                         {
                             // Plate thickness units share TubeOdlist, so the label becomes "Plate
                             // Thickness (" plus the entry plus "):".
                             HeatExchanger_Plate_Thickness_Units.Text = "Plate Thickness (" + TubeOdlist[Convert.ToInt32(HeatExchangerdata.plateThicknessUnits) - 1] + "):";
                         }
                         HeatExchanger_GasketType.Text= HeatExchangerdata.gasketType;
                         HeatExchanger_GasketMaterial.Text = HeatExchangerdata.gasketMaterial;
                         HeatExchanger_HeatTransfer_Capacity.Text = HeatExchangerdata.designHeatCoolCapacity;
                         if (!string.IsNullOrEmpty(HeatExchangerdata.designHeatCoolCapacityUnits))
                         {
                             // This capacity label uses HeatTransferCapacitylist1, while
                             // designCapacity further down uses HeatTransferCapacitylist. The two
                             // capacity labels can therefore decode the same code to different
                             // text.
                             HeatExchanger_Heat_Transfer_Capacity_Units.Text = "Heat Transfer Capacity" + "(" + HeatTransferCapacitylist1[Convert.ToInt32(HeatExchangerdata.designHeatCoolCapacityUnits) - 1] + ")" + ":";
                         }
                         // These general identity controls receive the same four values that the
                         // plate-and-frame branch wrote into its pf controls.
                         HE_Manufacturer.Text = HeatExchangerdata.manufacture;
                         HE_Model.Text = HeatExchangerdata.model;
                         HeatExchanger_YearManufactured.Text = HeatExchangerdata.yearManufactured;
                         HeatExchanger_SerialNumber.Text = HeatExchangerdata.srNo;
                        // Tube and shell side maximum and minimum values follow one pattern. The
                        // value is copied as is, the unit code is decoded through
                        // DesignCondensingPressureunit for pressures or Temperaturelist for
                        // temperatures, and the label is rebuilt only when a code is present.
                        HeatExchanger_TubeSideMAWP.Text = HeatExchangerdata.tubeSideMawp;
                        if (!string.IsNullOrEmpty(HeatExchangerdata.tubeSideMawpUnits))
                        {
                            HeatExchanger_Tube_Side_MAWP_Unit.Text = "Tube Side Maximum Allowable Working Pressure" + "(" + DesignCondensingPressureunit[Convert.ToInt32(HeatExchangerdata.tubeSideMawpUnits) - 1] + ")" + ":";
                        }
                        HeatExchanger_TubeSideMAWPMIN.Text = HeatExchangerdata.tubeSideMawpMin;
                        if (!string.IsNullOrEmpty(HeatExchangerdata.tubeSideMawpUnitsMin))
                        {
                            lbl1HeatExchanger_TubeSideMAWPMIN.Text = "Tube Side Minimum Allowable Working Pressure" + "(" + DesignCondensingPressureunit[Convert.ToInt32(HeatExchangerdata.tubeSideMawpUnitsMin) - 1] + ")" + ":";
                        }
                        HeatExchanger_TubeSideMAWT.Text = HeatExchangerdata.tubeSideMawt;
                        if (!string.IsNullOrEmpty(HeatExchangerdata.tubeSideMawtUnits))
                        {
                            HeatExchanger_Tube_Side_MAWT_Unit.Text = "Tube Side Maximum Allowable Working Temperature" + "(" + Temperaturelist[Convert.ToInt32(HeatExchangerdata.tubeSideMawtUnits) - 1] + ")" + ":";
                        }
                        HeatExchanger_TubeSideMAWTMIN.Text = HeatExchangerdata.tubeSideMawtMin;
                        if (!string.IsNullOrEmpty(HeatExchangerdata.tubeSideMawtUnitsMin))
                        {
                            lbl2HeatExchanger_TubeSideMAWTMIN.Text = "Tube Side Minimum Allowable Working Temperature" + "(" + Temperaturelist[Convert.ToInt32(HeatExchangerdata.tubeSideMawtUnitsMin) - 1] + ")" + ":";
                        }
                        HeatExchanger_ShellSideMAWP.Text = HeatExchangerdata.shellMAWP;
                        if (!string.IsNullOrEmpty(HeatExchangerdata.shellMAWPUnits))
                        {
                            HeatExchanger_Shell_Side_MAWP_Unit.Text = "Shell Side Maximum Allowable Working Pressure" + "(" + DesignCondensingPressureunit[Convert.ToInt32(HeatExchangerdata.shellMAWPUnits) - 1] + ")" + ":";
                        }
                        HeatExchanger_ShellSideMAWT.Text = HeatExchangerdata.shellMAWT;
                        if (!string.IsNullOrEmpty(HeatExchangerdata.shellMAWTUnits))
                        {
                            HeatExchanger_Shell_Side_MAWT_Unit.Text = "Shell Side Maximum Allowable Working Temperature" + "(" + Temperaturelist[Convert.ToInt32(HeatExchangerdata.shellMAWTUnits) - 1] + ")" + ":";
                        }
                        HeatExchanger_ShellSideMAWPMIN.Text = HeatExchangerdata.shellMAWPMin;
                        if (!string.IsNullOrEmpty(HeatExchangerdata.shellMAWPUnitsMin))
                        {
                            lbl4HeatExchanger_ShellSideMAWPMIN.Text = "Shell Side Minimum Allowable Working Pressure" + "(" + DesignCondensingPressureunit[Convert.ToInt32(HeatExchangerdata.shellMAWPUnitsMin) - 1] + ")" + ":";
                        }
                        HeatExchanger_ShellSideMAWTMIN.Text = HeatExchangerdata.shellMAWTMin;
                        if (!string.IsNullOrEmpty(HeatExchangerdata.shellMAWTUnitsMin))
                        {
                            lbl3HeatExchanger_ShellSideMAWTMIN.Text = "Shell Side Minimum Allowable Working Temperature" + "(" + Temperaturelist[Convert.ToInt32(HeatExchangerdata.shellMAWTUnitsMin) - 1] + ")" + ":";
                        }
                        HeatExchanger_TestPressure.Text = HeatExchangerdata.testPressure;
                        if (!string.IsNullOrEmpty(HeatExchangerdata.testPressureUnits))
                        {
                            // The test pressure and temperature labels name these as tube side
                            // values. The shell side test values get their own labels below.
                            HeatExchanger_Test_Pressure_Unit.Text = "Tube Side Maximum Test Pressure" + "(" + DesignCondensingPressureunit[Convert.ToInt32(HeatExchangerdata.testPressureUnits) - 1] + ")" + ":";
                        }
                        HeatExchanger_TestTemperature.Text = HeatExchangerdata.testTemperature;
                        if (!string.IsNullOrEmpty(HeatExchangerdata.testTemperatureUnits))
                        {
                            HeatExchanger_Test_Temperature_Unit.Text = "Tube Side Test Temperature" + "(" + Temperaturelist[Convert.ToInt32(HeatExchangerdata.testTemperatureUnits) - 1] + ")" + ":";
                        }
                        // Tube material decodes through Tubemateriallist. The double pipe branch
                        // decodes its tube material through FinMaterialList instead.
                        if (!string.IsNullOrEmpty(HeatExchangerdata.tubeMaterial))
                        {
                            HeatExchanger_TubeMaterial.Text = Tubemateriallist[Convert.ToInt32(HeatExchangerdata.tubeMaterial) - 1];
                        }
                        HeatExchanger_ShellSideTestPressure.Text = HeatExchangerdata.shelltestPressure;
                        if (!string.IsNullOrEmpty(HeatExchangerdata.shelltestPressureUnits))
                        {
                            lblHeatExchanger_ShellSideTestPressure.Text = "Shell Side Test Pressure" + "(" + DesignCondensingPressureunit[Convert.ToInt32(HeatExchangerdata.shelltestPressureUnits) - 1] + ")" + ":";
                        }
                        HeatExchanger_ShellSideTestTemperature.Text = HeatExchangerdata.shelltestTemperature;
                        if (!string.IsNullOrEmpty(HeatExchangerdata.shelltestTemperatureUnits))
                        {
                            lblHeatExchanger_ShellSideTestTemperature.Text = "Shell Side Test Temperature" + "(" + Temperaturelist[Convert.ToInt32(HeatExchangerdata.shelltestTemperatureUnits) - 1] + ")" + ":";
                        }
                        HeatExchanger_MaterialType.Text = HeatExchangerdata.materialType;
                        // Tube OD units decode through TubeOdlist, and the tube volume unit
                        // decodes through DesignValuelist.
                        HeatExchanger_TubeOD.Text = HeatExchangerdata.tubeOd;
                        if (!string.IsNullOrEmpty(HeatExchangerdata.tubeOdUnits))
                        {
                            HeatExchanger_Tube_OD_Unit.Text = "Tube OD" + "(" + TubeOdlist[Convert.ToInt32(HeatExchangerdata.tubeOdUnits) - 1] + ")" + ":";
                        }
                        // noOfTubes also feeds the double pipe tube count, so both controls hold
                        // the same value.
                        HeatExchanger_NumberofTubes.Text = HeatExchangerdata.noOfTubes;
                        HeatExchanger_TubeVolume.Text = HeatExchangerdata.tubeVol;
                        if (!string.IsNullOrEmpty(HeatExchangerdata.tubeVolUnits))
                        {
                            HeatExchanger_Tube_Volume_Unit.Text = "Tube Volume" + "(" + DesignValuelist[Convert.ToInt32(HeatExchangerdata.tubeVolUnits) - 1] + ")" + ":";
                        }
                        HeatExchanger_TubeMedium.Text = HeatExchangerdata.tubeMedium;
                        HeatExchanger_ShellMedium.Text = HeatExchangerdata.shellMedium;
                        // designCapacity decodes its unit through HeatTransferCapacitylist, and
                        // heatTransfer decodes its unit through HeatTransferArealist.
                        HeatExchanger_HeatTransferCapacity.Text = HeatExchangerdata.designCapacity;
                        if (!string.IsNullOrEmpty(HeatExchangerdata.designCapacityUnits))
                        {
                            HeatExchanger_Heat_TransferCapacity_Unit.Text = "Heat Transfer Capacity" + "(" + HeatTransferCapacitylist[Convert.ToInt32(HeatExchangerdata.designCapacityUnits) - 1] + ")" + ":";
                        }
                        HeatExchangerHeatTransferArea.Text = HeatExchangerdata.heatTransfer;
                        if(!string.IsNullOrEmpty(HeatExchangerdata.heatTransferUnits))
                        {
                            HeatExchanger_Heat_TransferArea_Unit.Text = "Heat Transfer Area" + "(" + HeatTransferArealist[Convert.ToInt32(HeatExchangerdata.heatTransferUnits) - 1] + ")" + ":";
                        }
                        // Only the exact string "True" shows "Yes" and reveals the board number.
                        // Any other value, including null or "true", shows "No" and hides it.
                        if (HeatExchangerdata.nationalBoardYes == "True")
                        {
                            HeatExchanger_National_Board_Yes.Text = "Yes";
                            HeatExchanger_NationalBoardNumber.IsVisible = true;
                        }
                        else
                        {
                            HeatExchanger_National_Board_Yes.Text = "No";
                            HeatExchanger_NationalBoardNumber.IsVisible = false;
                        }
                        // The number is assigned in either case, so the hidden control still holds
                        // the stored value.
                        HeatExchanger_NationalBoardNumber.Text = HeatExchangerdata.nationalBoardNumer;

                        // A record with extra fields shows the busy indicator, yields, and then
                        // renders those fields as one HTML string.
                        if (HeatExchangerdata.others.Count > 0)
                         {
                            layoutIndicator.IsVisible = true;
                            // The indicator is switched off only in finally, after the whole loop.
                            // Once a record with extra fields is reached, it stays on until
                            // binding ends.
                            actInd.IsRunning = true;
                            actInd.IsEnabled = true;
                            // Awaiting 700 ms lets the page redraw and show the indicator before
                            // the HTML is built. On a UI synchronization context, execution
                            // resumes on the same thread, so the control updates that follow stay
                            // on it.
                            await Task.Delay(700);
                            // getHtmlstring turns the record's others collection into the single
                            // string shown below.
                            string additionalvalue1 = getHtmlstring(HeatExchangerdata.others);
                            webViewAdditionFields.BackgroundColor = Xamarin.Forms.Color.Transparent;
                            List<string> args = new List<string>();
                            args.Add(additionalvalue1);
                            // The source is a one-item list, so the items control renders one
                            // entry holding the whole HTML string. Each later record with extra
                            // fields replaces the previous source.
                            webViewAdditionFields.ItemsSource = args;
                         }
                         else
                         {
                             // This branch hides the view. The other branch sets only the source
                             // and background, not IsVisible, so once hidden the view stays hidden
                             // for the rest of this call.
                             webViewAdditionFields.IsVisible = false;
                         }
                     }
                 }
             }
             catch (Exception) { }
             finally
             {
                 // Runs on every exit path: normal completion, a swallowed exception, or a failed
                 // Equipment check. The indicator is therefore never left running after the method
                 // returns.
                 layoutIndicator.IsVisible = false;
                 actInd.IsRunning = false;
                 actInd.IsEnabled = false;
             }
        }
      
    }
}
