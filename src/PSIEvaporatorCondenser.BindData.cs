/*
 * Fills the read-only evaporator/condenser process-safety page from
 * AppData.Process_SafetyInformation_EvaporatorCondenser when the page's Equipment value is
 * "EvaporativeCondenser". BindData walks every stored record and uses its conType string to make
 * one of seven layout sections visible. For each type with its own fields, it copies the record's
 * nameplate values into that section's labels, then writes a set of common fields for every
 * record. Many stored fields are 1-based numeric codes that index page-level lookup lists to get
 * display text, while others hold unit text shown as is. Records with entries in others get an
 * HTML summary bound to webViewAdditionFields, with an activity indicator shown during that step
 * and hidden in finally.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZalmeDex
{
    public partial class PSIEvaporatorCondenser : ContentPage
    {
        /// <summary>
        /// Async void: the caller gets control back at the first await (the 700 ms delay) and
        /// cannot await completion or observe exceptions. The rest resumes on the captured
        /// synchronization context, so label writes after the delay run on the same context that
        /// called BindData. Labels are only assigned, never cleared, so where a guard skips a
        /// field, the label keeps whatever text it already had.
        /// </summary>
        public async void BindData()
        {
            // Any exception inside the loop stops binding at that point. Examples are a
            // FormatException from Convert.ToInt32 on a non-numeric code, or an index error from a
            // code outside a list's range. Fields after the failing line stay as they were, the
            // empty catch discards the exception, and the finally block still hides the activity
            // indicator.
            try
            {
                // Ordinal, case-sensitive comparison; for any other Equipment value nothing is
                // bound and only the finally block runs.
                if (Equipment == "EvaporativeCondenser")
                {
                    // Records are processed in list order against one shared set of page controls.
                    // For every label written without a guard, the last record's value is what
                    // remains; labels behind an IsNullOrEmpty guard keep the value of the most
                    // recent record that had one. An empty list binds nothing and leaves every
                    // section as laid out.
                    for (int i = 0; i < AppData.Process_SafetyInformation_EvaporatorCondenser.Count; i++)
                    {
                        Evaporator_Condenser Evaporatordata = AppData.Process_SafetyInformation_EvaporatorCondenser[i];
                        // The result of PandIdData.GetPidList depends only on AppData.pandIDdata
                        // and the two page-level lst_ lists, not on the current record, so each
                        // iteration gets the same text; it is written to EvaporatorCondenser_Pid
                        // in the common block after the type branches.
                        var pandId = PandIdData.GetPidList(AppData.pandIDdata, lst_lstPAndId_id, lst_lstPAndId_pandId);


                        // conType selects at most one branch per record using the exact,
                        // case-sensitive strings "default", "AirCooled", "Evaporative",
                        // "ShellandTube", "PlateandFrame", "Double_Pipe" and "Adiabatic". Any
                        // other value, including null, makes no section visible, but the common
                        // fields below the chain are still written for that record.
                        if (Evaporatordata.conType == "default")
                        {
                            // No labels are written in this branch; binding for a default record
                            // relies entirely on the common block that follows the if/else chain.
                            Default.IsVisible = true;
                        }
                        else if (Evaporatordata.conType == "AirCooled")
                        {
                            // Sections are only ever made visible in this method, never hidden, so
                            // if the list holds records of different types, each of their sections
                            // ends up visible at the same time.
                            AirCooled.IsVisible = true;

                            EvaporatorCondenserAirCooled_Manufacturer.Text = Evaporatordata.manufacturer;
                            EvaporatorCondenserAirCooled_SerialNumber.Text = Evaporatordata.serialNumber;
                            EvaporatorCondenserAirCooled_YearManufactured.Text = Evaporatordata.yearManufactured;
                            EvaporatorCondenserAirCooled_Model.Text = Evaporatordata.model;
                            EvaporatorCondenserAirCooled_Maximum_Design_Pressure.Text = Evaporatordata.maxDesignPressure;
                            // Unit fields such as maxDesignPressureUnits hold 1-based codes: "2"
                            // becomes DesignCondensingPressureunit[1], giving the caption "Maximum
                            // Design Pressure (<entry>):". An empty or null code leaves the
                            // caption as laid out, while "0" gives index -1 and throws, ending the
                            // loop through the catch.
                            if (!string.IsNullOrEmpty(Evaporatordata.maxDesignPressureUnits))
                            {
                                EvaporatorCondenserAirCooled_MaximumDesig_PressureUnits.Text = "Maximum Design Pressure (" + DesignCondensingPressureunit[Convert.ToInt32(Evaporatordata.maxDesignPressureUnits) - 1] + "):";
                            }
                            EvaporatorCondenserAirCooled_Design_Code.Text = Evaporatordata.desCode;
                            // Fan rotation and drive type follow the same rule, the code minus one
                            // indexing FanRotDirectionlist and driveTypelist; the value label
                            // shows the list entry, not the raw code.
                            if (!string.IsNullOrEmpty(Evaporatordata.fanRotDir))
                                EvaporatorCondenserAirCooled_Fan_Rotation_Direction.Text = FanRotDirectionlist[Convert.ToInt32(Evaporatordata.fanRotDir) - 1];
                            if (!string.IsNullOrEmpty(Evaporatordata.driveType))
                                EvaporatorCondenserAirCooled_Drive_Type.Text = driveTypelist[Convert.ToInt32(Evaporatordata.driveType) - 1];
                            EvaporatorCondenserAirCooled_Belt_Size.Text = Evaporatordata.beltSize;
                            EvaporatorCondenserAirCooled_Design_Air_Flow_Capacity.Text = Evaporatordata.designAirCapacity;
                            // Unlike the coded units, designAirCapacityUnits goes into the caption
                            // as stored text with no list lookup, so whatever string the record
                            // holds appears verbatim between the parentheses; the heat rejection
                            // unit below works the same way.
                            if (!string.IsNullOrEmpty(Evaporatordata.designAirCapacityUnits))
                            {
                                EvaporatorCondenserAirCooled_Design_Air_Flow_Capacity_Units.Text = "Design Air Flow Capacity (" + Evaporatordata.designAirCapacityUnits + "):";
                            }
                            EvaporatorCondenserAirCooled_Design_Heat_Rejection_Capacity.Text = Evaporatordata.designHeatRejectCapacity;
                            if (!string.IsNullOrEmpty(Evaporatordata.designHeatRejectCapacityUnits))
                            {
                                EvaporatorCondenserAirCooled_DesignHeatRejectionCapacity.Text = "Design Heat Rejection Capacity (" + Evaporatordata.designHeatRejectCapacityUnits + "):";
                            }
                            EvaporatorCondenserAirCooled_Motor_Frame_Size.Text = Evaporatordata.motorFrameSize;
                            // The motor type is the field named type, a 1-based code into
                            // MotorTypelist; the common block later decodes the same field again
                            // into EvaporatorCondenser_MotorType.
                            if (!string.IsNullOrEmpty(Evaporatordata.type))
                                EvaporatorCondenserAirCooled_MotorType.Text = MotorTypelist[Convert.ToInt32(Evaporatordata.type) - 1];
                            EvaporatorCondenserAirCooled_Speed.Text = Evaporatordata.speed;
                            // speedUnit, like powerUnit, frequencyUnit and fullLoadAmpsUnit in
                            // this branch, is raw text placed straight into its caption.
                            if (!string.IsNullOrEmpty(Evaporatordata.speedUnit))
                            {
                                EvaporatorCondenserAirCooledSpeed_Unit.Text = "Speed" + " (" + Evaporatordata.speedUnit + "):";
                            }
                            EvaporatorCondenserAirCooled_Power.Text = Evaporatordata.power;
                            // The power caption first receives the raw unit text; when powerUnit
                            // is non-empty the next statement replaces it with "Power (<unit>):",
                            // so the raw assignment only remains when the unit is empty or null.
                            EvaporatorCondenserAirCooledPower_Unit.Text = Evaporatordata.powerUnit;
                            if (!string.IsNullOrEmpty(Evaporatordata.powerUnit))
                            {
                                EvaporatorCondenserAirCooledPower_Unit.Text = "Power" + " (" + Evaporatordata.powerUnit + "):";
                            }
                            EvaporatorCondenserAirCooled_Voltage.Text = Evaporatordata.voltage;
                            if (!string.IsNullOrEmpty(Evaporatordata.voltageUnit))
                            {
                                // voltageUnit is coded, unlike the neighbouring speed, power and
                                // amps units: "1" selects Voltageunitlist[0].
                                EvaporatorCondenserAirCooledVoltage_Unit.Text = "Voltage" + " (" + Voltageunitlist[Convert.ToInt32(Evaporatordata.voltageUnit) - 1] + "):";
                            }
                            EvaporatorCondenserAirCooled_FullLoadAmps.Text = Evaporatordata.fullLoadAmps;
                            if (!string.IsNullOrEmpty(Evaporatordata.fullLoadAmpsUnit))
                            {
                                EvaporatorCondenserAirCooledFullLoadAmps_Unit.Text = "FullLoadAmps" + " (" + Evaporatordata.fullLoadAmpsUnit + "):";
                            }
                            // Phase is held in two string flags compared with the exact text
                            // "True". Single phase wins if both are set. If neither equals "True",
                            // for example "true" or null, the phase label keeps its previous text.
                            if (Evaporatordata.singlePhase == "True")
                            {
                                EvaporatorCondenserAirCooled_Phase.Text = "Single Phase";
                            }
                            else if (Evaporatordata.threePhase == "True")
                            {
                                EvaporatorCondenserAirCooled_Phase.Text = "Three Phase";
                            }
                            // Frequency value and its unit are both shown as stored text; the
                            // caption is rebuilt only when frequencyUnit is non-empty.
                            EvaporatorCondenserAirCooled_Frequency.Text = Evaporatordata.frequency;
                            if (!string.IsNullOrEmpty(Evaporatordata.frequencyUnit))
                            {
                                EvaporatorCondenserAirCooledFrequency_Unit.Text = "Frequency" + " (" + Evaporatordata.frequencyUnit + "):";
                            }
                            // Coil tube and coil fin materials are free text shown as stored,
                            // unlike the coded tube and plate materials in the shell-and-tube,
                            // plate-and-frame and double-pipe branches.
                            EvaporatorCondenserAirCooled_Coil_or_Tube_Material.Text = Evaporatordata.coilTubeMat;
                            EvaporatorCondenserAirCooled_Coil_or_Fin_Material.Text = Evaporatordata.coilFinMat;
                            EvaporatorCondenserAirCooled_Refrigerant_Capacity.Text = Evaporatordata.refCapacity;
                            if (!string.IsNullOrEmpty(Evaporatordata.refCapacityUnit))
                            {
                                // The unit is appended to the current text of
                                // lblAirCooled_Refrigerant_Capacity instead of replacing it,
                                // giving "<existing caption>(<entry>)" with RefCapacityunitlist
                                // indexed by the code minus one.
                                lblAirCooled_Refrigerant_Capacity.Text += "(" + RefCapacityunitlist[Convert.ToInt32(Evaporatordata.refCapacityUnit) - 1] + ")";
                            }
                            EvaporatorCondenserAirCooled_Coil_or_Tube_Volume.Text = Evaporatordata.coilTubeVol;
                            if (!string.IsNullOrEmpty(Evaporatordata.coilTubeVolumeUnit))
                            {
                                // CoilOrTubeVolumeunitlist serves the air-cooled, evaporative,
                                // shell-and-tube, double-pipe and adiabatic volume captions, so
                                // its order must match the codes stored for all of them.
                                lblAirCooled_Coil_or_Tube_Volume.Text += "(" + CoilOrTubeVolumeunitlist[Convert.ToInt32(Evaporatordata.coilTubeVolumeUnit) - 1] + ")";
                            }
                        }
                        else if (Evaporatordata.conType == "Evaporative")
                        {
                            // The evaporative branch binds four groups in turn: condenser
                            // nameplate, fan motor data, pump nameplate and pump motor data. It
                            // then binds the design conditions and the materials.
                            Evaporative.IsVisible = true;

                            ECEvaporative_Manufacturer.Text = Evaporatordata.manufacturer;
                            ECEvaporative_SerialNumber.Text = Evaporatordata.serialNumber;
                            ECEvaporative_YearManufactured.Text = Evaporatordata.yearManufactured;
                            ECEvaporative_Model.Text = Evaporatordata.model;
                            ECEvaporative_Maximum_Design_Pressure.Text = Evaporatordata.maxDesignPressure;
                            // DesignCondensingPressureunit decodes every pressure unit in this
                            // file, covering maximum design, pump working, shell, tube, test,
                            // condensing and hot/cold side pressures, so adding or reordering its
                            // entries changes all of these captions.
                            if (!string.IsNullOrEmpty(Evaporatordata.maxDesignPressureUnits))
                            {
                                ECEvaporative_Maximum_Design_Pressure_Units.Text = "Maximum Design Pressure (" + DesignCondensingPressureunit[Convert.ToInt32(Evaporatordata.maxDesignPressureUnits) - 1] + "):";
                            }
                            ECEvaporative_Design_Code.Text = Evaporatordata.desCode;
                            if (!string.IsNullOrEmpty(Evaporatordata.fanRotDir))
                            {
                                ECEvaporative_Fan_Rotation_Direction.Text = FanRotDirectionlist[Convert.ToInt32(Evaporatordata.fanRotDir) - 1];
                            }
                            // pumpequipped and the fan motor manufacturer are shown as stored,
                            // with no lookup.
                            ECEvaporative_PumpEquipped.Text = Evaporatordata.pumpequipped;
                            ECEvaporative_FanMotorData_Manufacturer.Text = Evaporatordata.manufactureFan;
                            // The fan motor frame size reads motorFrameSize, the same field the
                            // air-cooled and adiabatic branches use; the pump motor frame size
                            // further down reads it as well.
                            ECEvaporative_FanMotorData_Frame_Size.Text = Evaporatordata.motorFrameSize;
                            if (!string.IsNullOrEmpty(Evaporatordata.type))
                            {
                                EECEvaporative_FanMotorData_MotorType.Text = MotorTypelist[Convert.ToInt32(Evaporatordata.type) - 1];
                            }
                            // Fan motor speed, power and full-load amps are bound without unit
                            // captions in this branch; only the voltage caption is decoded.
                            EECEvaporative_FanMotorData_Speed.Text = Evaporatordata.speed;
                            EECEvaporative_FanMotorData_Power.Text = Evaporatordata.power;
                            EECEvaporative_FanMotorData_Voltage.Text = Evaporatordata.voltage;
                            if (!string.IsNullOrEmpty(Evaporatordata.voltageUnit))
                                EECEvaporative_FanMotorDataVoltage_Unit.Text = "Voltage" + " (" + Voltageunitlist[Convert.ToInt32(Evaporatordata.voltageUnit) - 1] + "):";
                            EECEvaporative_FanMotorData_FullLoadAmps.Text = Evaporatordata.fullLoadAmps;
                            // Same flag test as the air-cooled branch: single phase has priority,
                            // and with neither flag equal to "True" the label is left unchanged.
                            if (Evaporatordata.singlePhase == "True")
                                EECEvaporative_FanMotorData_Phase.Text = "Single Phase";
                            else
                            if (Evaporatordata.threePhase == "True")
                                EECEvaporative_FanMotorData_Phase.Text = "Three Phase";
                            // Frequency and inverter type are shown as stored text with no unit
                            // caption.
                            EECEvaporative_FanMotorData_Frequency.Text = Evaporatordata.frequency;
                            EECEvaporative_FanMotorData_Inverter_Type.Text = Evaporatordata.invType;

                            // gearYes is shown through ToString, so the label carries that value's
                            // default text form rather than a Yes/No mapping like the one the
                            // double-pipe branch uses for its National Board stamp.
                            EECEvaporative_FanMotorData_Gear_Box.Text = Evaporatordata.gearYes.ToString();
                            EECEvaporative_FanMotorData_Gearbox_Type.Text = Evaporatordata.gearMake;
                            EECEvaporative_FanMotorData_Gearbox_Ratio.Text = Evaporatordata.gearRatio;
                            ECEvaporative_PumpNamePlateData_Manufacturer.Text = Evaporatordata.manufacturePump;
                            ECEvaporative_PumpNamePlateData_SerialNumber.Text = Evaporatordata.serialNumberPump;
                            ECEvaporative_PumpNamePlateData_YearManufactured.Text = Evaporatordata.yearManufacturedPump;
                            ECEvaporative_PumpNamePlateData_Model.Text = Evaporatordata.modelPump;
                            ECEvaporative_PumpNamePlateData_Maximum_Allowable_Working_Pressure_at_Temperature.Text = Evaporatordata.maxPumpWorkingPressre;
                            // The pump working pressure caption uses the pressure list and the
                            // working temperature caption below uses Temperaturelist; each caption
                            // is rewritten only when its own unit code is present.
                            if (!string.IsNullOrEmpty(Evaporatordata.maxPumpWorkingPressreUnits))
                                ECEvaporative_PumpNamePlateData_MaximumAllowableWorkingPressureatTemperature.Text = "Maximum Allowable Working Pressure at Temperature" + " (" + DesignCondensingPressureunit[Convert.ToInt32(Evaporatordata.maxPumpWorkingPressreUnits) - 1] + "):";

                            ECEvaporative_PumpNamePlateData_Maximum_Allowable_Working_Temperature.Text = Evaporatordata.maxPumpWorkingTemperature;
                            if (!string.IsNullOrEmpty(Evaporatordata.maxPumpWorkingTemperatureUnits))
                                ECEvaporative_PumpNamePlateData_MaximumAllowableWorking_Temperature.Text = "Maximum Allowable Working Temperature" + " (" + Temperaturelist[Convert.ToInt32(Evaporatordata.maxPumpWorkingTemperatureUnits) - 1] + "):";
                            // dirOfRotation indexes Rotationlist, a separate list from the
                            // FanRotDirectionlist used for the fan.
                            if (!string.IsNullOrEmpty(Evaporatordata.dirOfRotation))
                                ECEvaporative_PumpNamePlateData_Direction_of_Rotation.Text = Rotationlist[Convert.ToInt32(Evaporatordata.dirOfRotation) - 1];
                            // Maximum rotation speed is shown as stored, without a unit caption.
                            ECEvaporative_PumpNamePlateData_Maximum_Rotation_Speed.Text = Evaporatordata.maxRotationSpeed;
                            ECEvaporative_PumpMotorData_Manufacturer.Text = Evaporatordata.pumpMotorManufacture;
                            ECEvaporative_PumpMotorData_Frame_Size.Text = Evaporatordata.motorFrameSize;
                            // The pump motor type has its own code, pumpMotorType, decoded through
                            // the same MotorTypelist as the fan motor.
                            if (!string.IsNullOrEmpty(Evaporatordata.pumpMotorType))
                                EECEvaporative_PumpMotorData_MotorType.Text = MotorTypelist[Convert.ToInt32(Evaporatordata.pumpMotorType) - 1];
                            EECEvaporative_PumpMotorData_Speed.Text = Evaporatordata.pumpMotorSpeed;
                            EECEvaporative_PumpMotorData_Power.Text = Evaporatordata.pumpMotorPower;
                            EECEvaporative_PumpMotorData_Voltage.Text = Evaporatordata.pumpMotorVoltage;
                            if (!string.IsNullOrEmpty(Evaporatordata.pumpMotorVoltageUnits))
                                EECEvaporative_PumpMotorDataVoltage_Unit.Text = "Voltage" + " (" + Voltageunitlist[Convert.ToInt32(Evaporatordata.pumpMotorVoltageUnits) - 1] + "):";
                            EECEvaporative_PumpMotorData_FullLoadAmps.Text = Evaporatordata.pumpMotorFullLoadAmps;
                            // The pump motor phase reads the same singlePhase and threePhase flags
                            // as the fan motor block, so one pair of flags drives both phase
                            // labels.
                            if (Evaporatordata.singlePhase == "True")
                                EECEvaporative_PumpMotorData_Phase.Text = "Single Phase";
                            else
                            if (Evaporatordata.threePhase == "True")
                                EECEvaporative_PumpMotorData_Phase.Text = "Three Phase";
                            EECEvaporative_PumpMotorData_Frequency.Text = Evaporatordata.frequencyPump;
                            ECEvaporative_Design_Wet_Bulb_Temperature.Text = Evaporatordata.designWetBulbTemp;
                            // These design captions embed "\n" so the name and the bracketed unit
                            // render on two lines; the code minus one indexes Temperaturelist, for
                            // example "1" gives Temperaturelist[0].
                            if (!string.IsNullOrEmpty(Evaporatordata.designWetBulbTempUnits))
                                ECEvaporative_DesignWet_BulbTemperature.Text = "Design Wet Bulb Temperature\n" + " (" + Temperaturelist[Convert.ToInt32(Evaporatordata.designWetBulbTempUnits) - 1] + "):";
                            ECEvaporative_Design_Condensing_Temperature.Text = Evaporatordata.designCondensingTemp;
                            if (!string.IsNullOrEmpty(Evaporatordata.designCondensingTempUnits))
                                ECEvaporative_DesignCondensing_Temperature.Text = "Design Condensing Temperature\n" + " (" + Temperaturelist[Convert.ToInt32(Evaporatordata.designCondensingTempUnits) - 1] + "):";
                            // The condensing pressure caption follows the same pattern with
                            // DesignCondensingPressureunit, for example "2" giving entry [1] on
                            // the second line.
                            ECEvaporative_Design_Condensing_Pressure.Text = Evaporatordata.designCondensingPressure;
                            if (!string.IsNullOrEmpty(Evaporatordata.designCondensingPressureUnits))
                                ECEvaporative_DesignCondensingPressure.Text = "Design Condensing Pressure" + "\n" + " (" + DesignCondensingPressureunit[Convert.ToInt32(Evaporatordata.designCondensingPressureUnits) - 1] + "):";
                            ECEvaporative_Design_Water_Flow.Text = Evaporatordata.designWaterFlow;
                            // DesignwaterFlowUnits is also used by the adiabatic design water flow
                            // caption, so both branches rely on the same code order.
                            if (!string.IsNullOrEmpty(Evaporatordata.designWaterFlowUnits))
                                ECEvaporative_DesignWaterFlow.Text = "Design Water Flow" + " (" + DesignwaterFlowUnits[Convert.ToInt32(Evaporatordata.designWaterFlowUnits) - 1] + "):";
                            ECEvaporative_Total_Internal_Volume.Text = Evaporatordata.totalInternalVolume;
                            if (!string.IsNullOrEmpty(Evaporatordata.totalInternalVolumeUnits))
                                ECEvaporative_TotalInternalVolume.Text = "Total Internal Volume" + " (" + CoilOrTubeVolumeunitlist[Convert.ToInt32(Evaporatordata.totalInternalVolumeUnits) - 1] + "):";
                            ECEvaporative_Design_Tube_Material_of_Construction.Text = Evaporatordata.tubeConstructMat;
                            ECEvaporative_Fin_Material_Construction.Text = Evaporatordata.fineConstructMat;
                        }
                        else if (Evaporatordata.conType == "ShellandTube")
                        {
                            // Shell-and-tube shows separate shell-side and tube-side limits. Each
                            // value label gets the raw stored text, and its caption is rebuilt
                            // only when the matching unit code is non-empty.
                            ShellandTube.IsVisible = true;

                            ECShellandTube_Manufacturer.Text = Evaporatordata.manufacturer;
                            ECShellandTube_SerialNumber.Text = Evaporatordata.serialNumber;
                            ECShellandTube_YearManufactured.Text = Evaporatordata.yearManufactured;
                            ECShellandTube_Design_Code.Text = Evaporatordata.desCode;
                            ECShellandTube_Shellside_max_allowable_workingPress.Text = Evaporatordata.shellMaxPressure;
                            if (!string.IsNullOrEmpty(Evaporatordata.shellMaxPressureUnits))
                                ECShellandTube_ShellsidemaxallowableworkingPress.Text = "Shell Maximum Allowable Working Pressure (MAWP) at Temperature" + " (" + DesignCondensingPressureunit[Convert.ToInt32(Evaporatordata.shellMaxPressureUnits) - 1] + "):";

                            ECShellandTube_Tubeside_max_allowable_workingPress.Text = Evaporatordata.tubeMaxPressure;
                            if (!string.IsNullOrEmpty(Evaporatordata.tubeMaxPressureUnits))
                                ECShellandTube_Tubeside_max_allowableworkingPress.Text = "Tube Side Maximum Allowable Working Pressure (MAWP) at Temperature" + " (" + DesignCondensingPressureunit[Convert.ToInt32(Evaporatordata.tubeMaxPressureUnits) - 1] + "):";

                            // The minimum design metal temperature labels are bound from
                            // shellMaxWorkTemp and tubeMaxWorkTemp, with their units decoded
                            // through Temperaturelist.
                            ECShellandTube_Shellside_min_design_Metal.Text = Evaporatordata.shellMaxWorkTemp;
                            if (!string.IsNullOrEmpty(Evaporatordata.shellMaxWorkTempUnits))
                                ECShellandTube_Shellside_mindesignMetal.Text = "Shell Side Minimum Design Metal Temperature(MDMT)" + " (" + Temperaturelist[Convert.ToInt32(Evaporatordata.shellMaxWorkTempUnits) - 1] + "):";
                            ECShellandTube_Tubeside_min_design_Metal.Text = Evaporatordata.tubeMaxWorkTemp;
                            if (!string.IsNullOrEmpty(Evaporatordata.tubeMaxWorkTempUnits))
                                ECShellandTube_Tubeside_mindesignMetal.Text = "Tube Side Minimum Design Metal Temperature (MDMT)" + "(" + Temperaturelist[Convert.ToInt32(Evaporatordata.tubeMaxWorkTempUnits) - 1] + "):";

                            // Test pressure uses the pressure list and test temperature the
                            // temperature list; the test pressure caption ends in ")" with no
                            // colon.
                            ECShellandTube_Test_Pressure.Text = Evaporatordata.testPressure;
                            if (!string.IsNullOrEmpty(Evaporatordata.testPressureUnits))
                                ECShellandTube_TestPressure.Text = "Test Pressure" + " (" + DesignCondensingPressureunit[Convert.ToInt32(Evaporatordata.testPressureUnits) - 1] + ")";

                            ECShellandTube_Test_Temperature.Text = Evaporatordata.testTemp;
                            if (!string.IsNullOrEmpty(Evaporatordata.testTempUnits))
                                ECShellandTube_TestTemperature.Text = "Test Temperature" + "(" + Temperaturelist[Convert.ToInt32(Evaporatordata.testTempUnits) - 1] + "):";
                            // testType indexes testTypeList, which the double-pipe branch uses as
                            // well.
                            if (!string.IsNullOrEmpty(Evaporatordata.testType))
                                ECShellandTube_Test_Type.Text = testTypeList[Convert.ToInt32(Evaporatordata.testType) - 1];
                            // nationalBoardYes is shown through ToString. The board number is
                            // bound whether or not the stamp is set, unlike the double-pipe
                            // branch, which writes the number only when the flag is true.
                            ECShellandTube_National_Board_Stamp.Text = Evaporatordata.nationalBoardYes.ToString();
                            ECShellandTube_National_Board_Number.Text = Evaporatordata.natinalBoardNumber;
                            // Number of tubes and tube diameter are shown as stored strings with
                            // no numeric parsing.
                            ECShellandTube_Number_of_Tubes.Text = Evaporatordata.noOfTubes;
                            ECShellandTube_Tube_Diameter.Text = Evaporatordata.tubeDiameter;
                            // These four unit suffixes are appended with += to the captions'
                            // current text, giving "<caption>(<entry>)" with no colon; the
                            // double-pipe versions append "):" instead.
                            if (!string.IsNullOrEmpty(Evaporatordata.tubeDiameterUnit))
                                ECShellandTube_TubeDiameter.Text += "(" + TubeDiameterunitlist[Convert.ToInt32(Evaporatordata.tubeDiameterUnit) - 1] + ")";

                            ECShellandTube_Tube_Length.Text = Evaporatordata.tubeLength;
                            if (!string.IsNullOrEmpty(Evaporatordata.tubeLengthUnit))
                                ECShellandTube_TubeLength.Text += "(" + TubeLengthunitlist[Convert.ToInt32(Evaporatordata.tubeLengthUnit) - 1] + ")";

                            ECShellandTube_Refrigerate_Mass.Text = Evaporatordata.refrigerateMass;
                            if (!string.IsNullOrEmpty(Evaporatordata.refrigerateMassUnit))
                                ECShellandTube_RefrigerateMass.Text += "(" + refrigerateMassUnitunitlist[Convert.ToInt32(Evaporatordata.refrigerateMassUnit) - 1] + ")";
                            ECShellandTube_Tube_Volume.Text = Evaporatordata.tubeVolume;
                            if (!string.IsNullOrEmpty(Evaporatordata.tubeVolumeUnit))
                                ECShellandTube_TubeVolume.Text += "(" + CoilOrTubeVolumeunitlist[Convert.ToInt32(Evaporatordata.tubeVolumeUnit) - 1] + ")";
                            ECShellandTube_Tube_Medium.Text = Evaporatordata.tubeMedium;
                            ECShellandTube_Shell_Medium.Text = Evaporatordata.shellMedium;
                            ECShellandTube_Heat_Transfer_Capacity.Text = Evaporatordata.heatCapacity;
                            if (!string.IsNullOrEmpty(Evaporatordata.heatCapUnits))
                                ECShellandTube_Heat_TransferCapacity.Text = "Heat Transfer Capacity" + "(" + HeatTypeList[Convert.ToInt32(Evaporatordata.heatCapUnits) - 1] + "):";
                            ECShellandTube_Heat_Transfer_Area.Text = Evaporatordata.heatArea;
                            if (!string.IsNullOrEmpty(Evaporatordata.heatAreaUnits))
                                ECShellandTube_HeatTransferArea.Text = "Heat Transfer Area" + " (" + HeatAreaList[Convert.ToInt32(Evaporatordata.heatAreaUnits) - 1] + "):";
                            // Example: tubeFinMaterial "4" selects FinMaterialList[3]. If that
                            // entry is exactly "Other" and tubeMaterialOther holds "Titanium", the
                            // label reads "Other(Titanium)". Otherwise the label shows the entry
                            // alone, which is plain "Other" when the free text is empty.
                            if (!string.IsNullOrEmpty(Evaporatordata.tubeFinMaterial))
                            {
                                if (FinMaterialList[Convert.ToInt32(Evaporatordata.tubeFinMaterial) - 1] == "Other" && !string.IsNullOrEmpty(Evaporatordata.tubeMaterialOther))
                                    ECShellandTube_Tube_Material.Text = FinMaterialList[Convert.ToInt32(Evaporatordata.tubeFinMaterial) - 1] + "(" + Evaporatordata.tubeMaterialOther + ")";

                                else
                                    ECShellandTube_Tube_Material.Text = FinMaterialList[Convert.ToInt32(Evaporatordata.tubeFinMaterial) - 1];

                            }
                            // shellMaterial is free text with no list lookup, in contrast to the
                            // coded tube material just above.
                            ECShellandTube_Shell_Material.Text = Evaporatordata.shellMaterial;

                        }
                        else if (Evaporatordata.conType == "PlateandFrame")
                        {
                            // Plate-and-frame combines each limit and its paired condition into
                            // one value string, decoding the units for both parts before composing
                            // it.
                            PlateandFrame.IsVisible = true;

                            ECPlateandFrame_Manufacturer.Text = Evaporatordata.manufacturer;
                            ECPlateandFrame_SerialNumber.Text = Evaporatordata.serialNumber;
                            ECPlateandFrame_YearManufactured.Text = Evaporatordata.yearManufactured;
                            ECPlateandFrame_Design_Code.Text = Evaporatordata.desCode;
                            // The hot-side MAWP value is written only when the temperature unit
                            // code is present, and then reads "<hotMaxPressure> (<temperature
                            // entry>)   <hotMaxPressureTemp>". If hotMaxPressureTempUnits is
                            // empty, the value label is not touched even when hotMaxPressure has a
                            // value.
                            if (!string.IsNullOrEmpty(Evaporatordata.hotMaxPressureTempUnits))
                                ECPlateandFrame_Hotside_max_allowable_workingPress.Text = Evaporatordata.hotMaxPressure + " (" + Temperaturelist[Convert.ToInt32(Evaporatordata.hotMaxPressureTempUnits) - 1] + ")   " + Evaporatordata.hotMaxPressureTemp;
                            // The pressure unit for that same field goes into the caption instead,
                            // taken from DesignCondensingPressureunit; the cold-side pair below
                            // follows the identical split.
                            if (!string.IsNullOrEmpty(Evaporatordata.hotMaxPressureUnits))
                                ECPlateandFrame_Hotside_maxallowableworkingPress.Text = "Hot Side Maximum Allowable Working Pressure (MAWP) at Temperature " + "\n" + "(" + DesignCondensingPressureunit[Convert.ToInt32(Evaporatordata.hotMaxPressureUnits) - 1] + "):";
                            if (!string.IsNullOrEmpty(Evaporatordata.coldMaxPressureTempUnits))
                                ECPlateandFrame_Coldside_max_allowable_workingPress.Text = Evaporatordata.coldMaxPressure + "   (" + Temperaturelist[Convert.ToInt32(Evaporatordata.coldMaxPressureTempUnits) - 1] + ")   " + Evaporatordata.coldMaxPressureTemp;

                            if (!string.IsNullOrEmpty(Evaporatordata.coldMaxPressureUnits))
                                ECPlateandFrame_Coldsidemaxallowable_workingPress.Text = "Cold Side Maximum Allowable Working Pressure (MAWP) at Temperature" + "\n" + " (" + DesignCondensingPressureunit[Convert.ToInt32(Evaporatordata.coldMaxPressureUnits) - 1] + "):";
                            // MDMT fields mirror the MAWP layout with roles swapped. The value
                            // string is "<temperature>   (<pressure entry>)   <pressure>", decoded
                            // through DesignCondensingPressureunit. The caption carries the
                            // temperature unit from Temperaturelist.
                            if (!string.IsNullOrEmpty(Evaporatordata.hotMaxWorkTempPressureUnits))
                                ECPlateandFrame_Hotside_min_Design_Metal_Temperature.Text = Evaporatordata.hotMaxWorkTemp + "   (" + DesignCondensingPressureunit[Convert.ToInt32(Evaporatordata.hotMaxWorkTempPressureUnits) - 1] + ")   " + Evaporatordata.hotMaxWorkTempPressure;
                            if (!string.IsNullOrEmpty(Evaporatordata.hotMaxWorkTempUnits))
                                ECPlateandFrame_Hotside_min_DesignMetalTemperature.Text = "Hot Side Minimum Design Metal Temperature (MDMT) at Pressure" + "\n" + "(" + Temperaturelist[Convert.ToInt32(Evaporatordata.hotMaxWorkTempUnits) - 1] + "):";
                            if (!string.IsNullOrEmpty(Evaporatordata.coldMaxWorkTempPressureUnits))
                                ECPlateandFrame_Coldside_Minimum_Design_Metal_Temperature.Text = Evaporatordata.coldMaxWorkTemp + "   (" + DesignCondensingPressureunit[Convert.ToInt32(Evaporatordata.coldMaxWorkTempPressureUnits) - 1] + ")   " + Evaporatordata.coldMaxWorkTempPressure;
                            if (!string.IsNullOrEmpty(Evaporatordata.coldMaxWorkTempUnits))
                                ECPlateandFrame_Coldside_Minimum_Design_Metal.Text = "Cold Side Minimum Design Metal Temperature (MDMT) at Pressure" + "\n" + "(" + Temperaturelist[Convert.ToInt32(Evaporatordata.coldMaxWorkTempUnits) - 1] + "):";
                            // Installed and maximum plate counts are shown as stored strings;
                            // nothing here relates one to the other.
                            ECPlateandFrame_Installed_Number_Plates.Text = Evaporatordata.noOfPlates;
                            ECPlateandFrame_Maximum_Number_Plates.Text = Evaporatordata.maxNoOfPlates;
                            ECPlateandFrame_VolumePer_Channel.Text = Evaporatordata.volPerChannel;
                            // The three volume captions index DesignValuelist with the code minus
                            // one and end in ")" without a colon.
                            if (!string.IsNullOrEmpty(Evaporatordata.volPerChannelUnits))
                                ECPlateandFrame_VolumePerChannel.Text = "Volume Per Channel" + " (" + DesignValuelist[Convert.ToInt32(Evaporatordata.volPerChannelUnits) - 1] + ")";
                            ECPlateandFrame_Primary_Side_Volume.Text = Evaporatordata.primaryVol;
                            if (!string.IsNullOrEmpty(Evaporatordata.primaryVolUnits))
                                ECPlateandFrame_PrimarySideVolume.Text = "Primary Side Volume" + " (" + DesignValuelist[Convert.ToInt32(Evaporatordata.primaryVolUnits) - 1] + ")";
                            ECPlateandFrame_Secondary_Side_Volume.Text = Evaporatordata.secVolume;
                            if (!string.IsNullOrEmpty(Evaporatordata.secVolumeUnits))
                                ECPlateandFrame_SecondarySideVolume.Text = "Secondary Side Volume" + " (" + DesignValuelist[Convert.ToInt32(Evaporatordata.secVolumeUnits) - 1] + ")";
                            // connType indexes connctionTypelist with the usual code minus one.
                            if (!string.IsNullOrEmpty(Evaporatordata.connType))
                                ECPlateandFrame_Connection_Type.Text = connctionTypelist[Convert.ToInt32(Evaporatordata.connType) - 1];
                            // Plate material is first set to the decoded entry, then gets
                            // "(<plateMaterialOther>)" appended only when the entry is exactly
                            // "Other" and the free text is present.
                            if (!string.IsNullOrEmpty(Evaporatordata.plateMaterial))
                            {
                                ECPlateandFrame_Plate_Material.Text = FinMaterialList[Convert.ToInt32(Evaporatordata.plateMaterial) - 1];
                                if (FinMaterialList[Convert.ToInt32(Evaporatordata.plateMaterial) - 1] == "Other" && !string.IsNullOrEmpty(Evaporatordata.plateMaterialOther))
                                    ECPlateandFrame_Plate_Material.Text += "(" + Evaporatordata.plateMaterialOther + ")";
                            }
                            // Plate thickness units come from PlateThicknesslist.
                            ECPlateandFrame_Plate_Thickness.Text = Evaporatordata.plateThickness;
                            if (!string.IsNullOrEmpty(Evaporatordata.plateThicknessUnits))
                                ECPlateandFrame_PlateThickness.Text = "Plate Thickness" + " (" + PlateThicknesslist[Convert.ToInt32(Evaporatordata.plateThicknessUnits) - 1] + ")";
                            ECPlateandFrame_Refrigerate_Mass.Text = Evaporatordata.refrigerateMass;
                            // The refrigerant mass unit is appended to
                            // lblECPlateandFrame_RefrigerateMass's current text rather than
                            // assigned.
                            if (!string.IsNullOrEmpty(Evaporatordata.refrigerateMassUnit))

                                lblECPlateandFrame_RefrigerateMass.Text += "(" + refrigerateMassUnitunitlist[Convert.ToInt32(Evaporatordata.refrigerateMassUnit) - 1] + "):";
                            // Heat transfer capacity and area captions are replaced with full
                            // strings built from HeatTypeList and HeatAreaList, as in the
                            // shell-and-tube branch.
                            ECPlateandFrame_Heat_Transfer_Capacity.Text = Evaporatordata.heatCapacity;
                            if (!string.IsNullOrEmpty(Evaporatordata.heatCapUnits))
                                ECPlateandFrame_HeatTransferCapacity.Text = "Heat Transfer Capacity" + "(" + HeatTypeList[Convert.ToInt32(Evaporatordata.heatCapUnits) - 1] + "):";
                            ECPlateandFrame_Heat_Transfer_Area.Text = Evaporatordata.heatArea;
                            if (!string.IsNullOrEmpty(Evaporatordata.heatAreaUnits))
                                ECPlateandFrame_HeatTransferArea.Text = "Heat Transfer Area" + " (" + HeatAreaList[Convert.ToInt32(Evaporatordata.heatAreaUnits) - 1] + "):";
                            // Gasket type and material are free text shown as stored.
                            ECPlateandFrame_Gasket_Type.Text = Evaporatordata.gasketType;
                            ECPlateandFrame_Gasket_Material.Text = Evaporatordata.gasketMaterial;

                        }
                        else if (Evaporatordata.conType == "Double_Pipe")
                        {
                            // Double-pipe binds the same shell and tube fields as shell-and-tube.
                            // It differs in two ways: it appends unit suffixes to separate lbl
                            // captions, and it maps the National Board flag to Yes or No.
                            Double_Pipe.IsVisible = true;

                            ECDouble_Pipe_Manufacturer.Text = Evaporatordata.manufacturer;
                            ECDouble_Pipe_SerialNumber.Text = Evaporatordata.serialNumber;
                            ECDouble_Pipe_YearManufactured.Text = Evaporatordata.yearManufactured;
                            ECDouble_Pipe_Design_Code.Text = Evaporatordata.desCode;
                            ECDouble_Pipe_Shellside_max_allowable_workingPress.Text = Evaporatordata.shellMaxPressure;
                            if (!string.IsNullOrEmpty(Evaporatordata.shellMaxPressureUnits))
                                ECDouble_Pipe_Shellsidemaxallowable_workingPress.Text = "Shell Side Maximum Allowable Working Pressure (MAWP) at Temperature" + " (" + DesignCondensingPressureunit[Convert.ToInt32(Evaporatordata.shellMaxPressureUnits) - 1] + "):";

                            ECDouble_Pipe_Tube_Side_Max_Allowable_Working_Pressure.Text = Evaporatordata.tubeMaxPressure;
                            if (!string.IsNullOrEmpty(Evaporatordata.tubeMaxPressureUnits))
                                ECDouble_Pipe_TubeSideMaxAllowable_Working_Pressure.Text = "Tube Side Maximum Allowable Working Pressure (MAWP) at Temperature" + " (" + DesignCondensingPressureunit[Convert.ToInt32(Evaporatordata.tubeMaxPressureUnits) - 1] + "):";
                            ECDouble_Pipe_Shell_Side_Minimum_Design_Metal_Temperature.Text = Evaporatordata.shellMaxWorkTemp;
                            if (!string.IsNullOrEmpty(Evaporatordata.shellMaxWorkTempUnits))
                                ECDouble_Pipe_Shell_SideMinimumDesign_MetalTemperature.Text = "Shell Side Minimum Design Metal Temperature(MDMT)" + " (" + Temperaturelist[Convert.ToInt32(Evaporatordata.shellMaxWorkTempUnits) - 1] + "):";

                            ECDouble_Pipe_Tube_Side_Minimum_Design_Metal_Temperature.Text = Evaporatordata.tubeMaxWorkTemp;
                            if (!string.IsNullOrEmpty(Evaporatordata.tubeMaxWorkTempUnits))
                                ECDouble_Pipe_Tube_SideMinimumDesign_MetalTemperature.Text = "Tube Side Minimum Design Metal Temperature (MDMT)" + " (" + Temperaturelist[Convert.ToInt32(Evaporatordata.tubeMaxWorkTempUnits) - 1] + "):";
                            ECDouble_Test_Pressure.Text = Evaporatordata.testPressure;
                            if (!string.IsNullOrEmpty(Evaporatordata.testPressureUnits))
                                ECDouble_TestPressure.Text = "Test Pressure" + " (" + DesignCondensingPressureunit[Convert.ToInt32(Evaporatordata.testPressureUnits) - 1] + ")";
                            ECDouble_Test_Temperature.Text = Evaporatordata.testTemp;
                            if (!string.IsNullOrEmpty(Evaporatordata.testTempUnits))
                                ECDouble_TestTemperature.Text = "Test Temperature" + "(" + Temperaturelist[Convert.ToInt32(Evaporatordata.testTempUnits) - 1] + "):";
                            if (!string.IsNullOrEmpty(Evaporatordata.testType))
                                ECDouble_Test_Type.Text = testTypeList[Convert.ToInt32(Evaporatordata.testType) - 1];
                            // When the flag is false, only "No" is written and the board number
                            // label is left as it was.
                            if (Evaporatordata.nationalBoardYes == true)
                            {
                                ECDouble_National_Board_Stamp.Text = "Yes";
                                ECDouble_National_Board_Number.Text = Evaporatordata.natinalBoardNumber;
                            }
                            else
                            {
                                ECDouble_National_Board_Stamp.Text = "No";
                            }
                            ECDouble_Number_of_Tubes.Text = Evaporatordata.noOfTubes;
                            ECDouble_Tube_Diameter.Text = Evaporatordata.tubeDiameter;
                            // Each of these captions gets "(<entry>):" appended to its current
                            // text.
                            if (!string.IsNullOrEmpty(Evaporatordata.tubeDiameterUnit))
                                lblECDouble_TubeDiameter.Text += "(" + TubeDiameterunitlist[Convert.ToInt32(Evaporatordata.tubeDiameterUnit) - 1] + "):";

                            ECDouble_Tube_Length.Text = Evaporatordata.tubeLength;
                            if (!string.IsNullOrEmpty(Evaporatordata.tubeLengthUnit))
                                lblECDouble_TubeLength.Text += "(" + TubeLengthunitlist[Convert.ToInt32(Evaporatordata.tubeLengthUnit) - 1] + "):";

                            ECDouble_Refrigerate_Mass.Text = Evaporatordata.refrigerateMass;
                            if (!string.IsNullOrEmpty(Evaporatordata.refrigerateMassUnit))
                                lblECDouble_RefrigerateMass.Text += "(" + refrigerateMassUnitunitlist[Convert.ToInt32(Evaporatordata.refrigerateMassUnit) - 1] + "):";
                            ECDouble_Tube_Volume.Text = Evaporatordata.tubeVolume;
                            if (!string.IsNullOrEmpty(Evaporatordata.tubeVolumeUnit))
                                lblECDouble_TubeVolume.Text += "(" + CoilOrTubeVolumeunitlist[Convert.ToInt32(Evaporatordata.tubeVolumeUnit) - 1] + "):";
                            ECDouble_Tube_Medium.Text = Evaporatordata.tubeMedium;
                            ECDouble_Shell_Medium.Text = Evaporatordata.shellMedium;
                            ECDouble_Heat_Transfer_Capacity.Text = Evaporatordata.heatCapacity;
                            // Heat transfer capacity and area append their decoded unit to the
                            // existing caption here, whereas the shell-and-tube and
                            // plate-and-frame branches replace the caption with a complete string.
                            if (!string.IsNullOrEmpty(Evaporatordata.heatCapUnits))
                                ECDouble_Heat_TransferCapacity.Text += "(" + HeatTypeList[Convert.ToInt32(Evaporatordata.heatCapUnits) - 1] + "):";
                            ECDouble_Heat_Transfer_Area.Text = Evaporatordata.heatArea;
                            if (!string.IsNullOrEmpty(Evaporatordata.heatAreaUnits))
                                ECDouble_Heat_TransferArea.Text += "(" + HeatAreaList[Convert.ToInt32(Evaporatordata.heatAreaUnits) - 1] + "):";
                            // Same "Other" rule as shell-and-tube with the checks in reverse
                            // order. The decoded entry is written first, then overwritten with
                            // "Other(<text>)" when both conditions hold.
                            if (!string.IsNullOrEmpty(Evaporatordata.tubeFinMaterial))
                            {
                                ECDouble_Tube_Material.Text = FinMaterialList[Convert.ToInt32(Evaporatordata.tubeFinMaterial) - 1];
                                if (!string.IsNullOrEmpty(Evaporatordata.tubeMaterialOther) && FinMaterialList[Convert.ToInt32(Evaporatordata.tubeFinMaterial) - 1] == "Other")
                                    ECDouble_Tube_Material.Text = FinMaterialList[Convert.ToInt32(Evaporatordata.tubeFinMaterial) - 1] + "(" + Evaporatordata.tubeMaterialOther + ")";
                            }
                            ECDouble_Shell_Material.Text = Evaporatordata.shellMaterial;
                        }
                        else if (Evaporatordata.conType == "Adiabatic")
                        {
                            // Adiabatic repeats the air-cooled field set and adds inverter type
                            // and design water flow, with the same mix of raw-text and coded
                            // units.
                            Adiabatic.IsVisible = true;
                            ECAdiabatic_Manufacturer.Text = Evaporatordata.manufacturer;
                            ECAdiabatic_YearManufactured.Text = Evaporatordata.yearManufactured;
                            ECAdiabatic_SerialNumber.Text = Evaporatordata.serialNumber;
                            ECAdiabatic_Model.Text = Evaporatordata.model;
                            ECAdiabatic_Maximum_Design_Pressure.Text = Evaporatordata.maxDesignPressure;
                            if (!string.IsNullOrEmpty(Evaporatordata.maxDesignPressureUnits))
                                ECAdiabatic_MaximumDesignPressure.Text = "Maximum Design Pressure" + " (" + DesignCondensingPressureunit[Convert.ToInt32(Evaporatordata.maxDesignPressureUnits) - 1] + "):";
                            ECAdiabatic_Design_Code.Text = Evaporatordata.desCode;
                            if (!string.IsNullOrEmpty(Evaporatordata.fanRotDir))
                                ECAdiabatic_Fan_Rotation_Direction.Text = FanRotDirectionlist[Convert.ToInt32(Evaporatordata.fanRotDir) - 1];
                            if (!string.IsNullOrEmpty(Evaporatordata.driveType))
                                ECAdiabatic_Drive_Type.Text = driveTypelist[Convert.ToInt32(Evaporatordata.driveType) - 1];
                            ECAdiabatic_Belt_Size.Text = Evaporatordata.beltSize;
                            ECAdiabatic_Design_AirFlow_Capacity.Text = Evaporatordata.designAirCapacity;
                            // designAirCapacityUnits and designHeatRejectCapacityUnits go into
                            // their captions as raw text here too.
                            if (!string.IsNullOrEmpty(Evaporatordata.designAirCapacityUnits))
                                ECAdiabatic_DesignAirFlow_Capacity.Text = "Design Air Flow Capacity" + ": (" + Evaporatordata.designAirCapacityUnits + "):";
                            ECAdiabatic_Design_Heat_Rejection_Capacity.Text = Evaporatordata.designHeatRejectCapacity;
                            if (!string.IsNullOrEmpty(Evaporatordata.designHeatRejectCapacityUnits))
                                ECAdiabatic_DesignHeatRejection_Capacity.Text = "Design Heat Rejection Capacity" + " (" + Evaporatordata.designHeatRejectCapacityUnits + "):";
                            ECAdiabatic_Motor_Frame_Size.Text = Evaporatordata.motorFrameSize;
                            if (!string.IsNullOrEmpty(Evaporatordata.type))
                                ECAdiabatic_MotorType.Text = MotorTypelist[Convert.ToInt32(Evaporatordata.type) - 1];
                            ECAdiabatic_Speed.Text = Evaporatordata.speed;
                            if (!string.IsNullOrEmpty(Evaporatordata.speedUnit))
                                ECAdiabaticSpeed_Unit.Text = "Speed" + " (" + Evaporatordata.speedUnit + "):";
                            ECAdiabatic_Power.Text = Evaporatordata.power;
                            if (!string.IsNullOrEmpty(Evaporatordata.powerUnit))
                                ECAdiabaticPower_Unit.Text = "Power" + " (" + Evaporatordata.powerUnit + "):";
                            ECAdiabatic_Voltage.Text = Evaporatordata.voltage;
                            if (!string.IsNullOrEmpty(Evaporatordata.voltageUnit))
                                ECAdiabaticVoltage_Unit.Text = "Voltage" + " (" + Voltageunitlist[Convert.ToInt32(Evaporatordata.voltageUnit) - 1] + "):";
                            ECAdiabatic_FullLoadAmps.Text = Evaporatordata.fullLoadAmps;
                            if (!string.IsNullOrEmpty(Evaporatordata.fullLoadAmpsUnit))
                                ECAdiabaticFullLoadAmps_Unit.Text = "FullLoadAmps" + " (" + Evaporatordata.fullLoadAmpsUnit + "):";
                            if (Evaporatordata.singlePhase == "True")
                                ECAdiabatic_Phase.Text = "Single Phase";
                            else
                            if (Evaporatordata.threePhase == "True")
                                ECAdiabatic_Phase.Text = "Three Phase";
                            ECAdiabatic_Frequency.Text = Evaporatordata.frequency;
                            if (!string.IsNullOrEmpty(Evaporatordata.frequencyUnit))
                                ECAdiabaticFrequency_Unit.Text = "Frequency" + " (" + Evaporatordata.frequencyUnit + "):";
                            // Inverter type and the coil materials are shown as stored text.
                            ECAdiabatic_Inverter_Type.Text = Evaporatordata.invType;
                            ECAdiabatic_Coil_Tube_Material.Text = Evaporatordata.coilTubeMat;
                            ECAdiabatic_Coil_Fin_Material.Text = Evaporatordata.coilFinMat;
                            ECAdiabatic_Refrigerant_Capacity.Text = Evaporatordata.refCapacity;
                            // Refrigerant capacity and coil volume units are appended to the lbl
                            // captions' current text, as in the air-cooled branch.
                            if (!string.IsNullOrEmpty(Evaporatordata.refCapacityUnit))
                                lblECAdiabatic_RefrigerantCapacity.Text += "(" + RefCapacityunitlist[Convert.ToInt32(Evaporatordata.refCapacityUnit) - 1] + ")";
                            ECAdiabatic_Coil_Tube_Volume.Text = Evaporatordata.coilTubeVol;
                            if (!string.IsNullOrEmpty(Evaporatordata.coilTubeVolumeUnit))
                                lblECAdiabatic_CoilTubeVolume.Text += "(" + CoilOrTubeVolumeunitlist[Convert.ToInt32(Evaporatordata.coilTubeVolumeUnit) - 1] + ")";
                            ECAdiabatic_Design_Water_Flow.Text = Evaporatordata.designWaterFlow;
                            // DesignwaterFlowUnits is indexed with the code minus one as in the
                            // evaporative branch; this caption has no trailing colon.
                            if (!string.IsNullOrEmpty(Evaporatordata.designWaterFlowUnits))
                                ECAdiabatic_DesignWaterFlow.Text = "Design Water Flow" + "(" + DesignwaterFlowUnits[Convert.ToInt32(Evaporatordata.designWaterFlowUnits) - 1] + ")";
                        }
                        // From here on, fields are written for every record whatever its conType,
                        // including unrecognised ones. The labels are shared, so with several
                        // records they end up holding the last record's values.
                        EvaporatorCondenser_tagno.Text = Evaporatordata.tagNo;
                        // pandId is the list computed at the start of this iteration, identical
                        // for every record.
                        EvaporatorCondenser_Pid.Text = pandId;
                        EvaporatorCondenser_ModelNumber.Text = Evaporatordata.modelNumber;
                        if (!string.IsNullOrEmpty(Evaporatordata.service))
                        {
                            var servicevalue = servicelist[Convert.ToInt32(Evaporatordata.service) - 1];
                        }
                        if (!string.IsNullOrEmpty(Evaporatordata.tubeFinMaterialType))
                        {
                            var TubeFinMaterialTypevalue = TubeFinMaterialTypeList[Convert.ToInt32(Evaporatordata.tubeFinMaterialType) - 1];
                        }
                        // A newline is appended to the description, so the label ends with a line
                        // break; a null text yields just "\n".
                        EvaporatorCondenser_GeneralDescription.Text = Evaporatordata.text + "\n";

                        EvaporatorCondenser_CondenserType.Text = conType;
                        if (!string.IsNullOrEmpty(Evaporatordata.designCondensingPressureUnits))
                            EvaporatorCondenser_Manufacturer.Text = Evaporatordata.manufacturer;

                        EvaporatorCondenser_Model.Text = Evaporatordata.model;
                        EvaporatorCondenser_YearManufactured.Text = Evaporatordata.yearManufactured;
                        EvaporatorCondenser_SerialNumber.Text = Evaporatordata.serialNumber;
                        // The common motor frame size comes from frameSize, a different field from
                        // the motorFrameSize read inside the type branches.
                        EvaporatorCondenser_MotorFrameSize.Text = Evaporatordata.frameSize;
                        EvaporatorCondenser_SerialNumber.Text = Evaporatordata.serialNumber;
                        // Same MotorTypelist decode of the type code as in the branches.
                        if (!string.IsNullOrEmpty(Evaporatordata.type))
                            EvaporatorCondenser_MotorType.Text = MotorTypelist[Convert.ToInt32(Evaporatordata.type) - 1];
                        EvaporatorCondenser_Speed.Text = Evaporatordata.speed;
                        if (!string.IsNullOrEmpty(Evaporatordata.speedUnit))
                            EvaporatorCondenserSpeed_Unit.Text = "Speed" + "(" + Evaporatordata.speedUnit + "):";
                        EvaporatorCondenser_Power.Text = Evaporatordata.power;
                        if (!string.IsNullOrEmpty(Evaporatordata.powerUnit))
                            EvaporatorCondenserPower_Unit.Text = "Power" + "(" + Evaporatordata.powerUnit + "):";
                        EvaporatorCondenser_Voltage.Text = Evaporatordata.voltage;
                        if (!string.IsNullOrEmpty(Evaporatordata.voltageUnit))
                            EvaporatorCondenserVoltage_Unit.Text = "Voltage" + "(" + Voltageunitlist[Convert.ToInt32(Evaporatordata.voltageUnit) - 1] + "):";
                        EvaporatorCondenser_FullLoadAmps.Text = Evaporatordata.fullLoadAmps;
                        if (!string.IsNullOrEmpty(Evaporatordata.fullLoadAmpsUnit))
                            EvaporatorCondenserFullLoadAmps_Unit.Text = "Full Load Amps" + "(" + Evaporatordata.fullLoadAmpsUnit + "):";
                        // Same phase rule as the branches: single phase wins, and neither flag
                        // equal to "True" leaves the label unchanged.
                        if (Evaporatordata.singlePhase == "True")
                            EvaporatorCondenser_Phase.Text = "Single Phase";
                        else
                        if (Evaporatordata.threePhase == "True")
                            EvaporatorCondenser_Phase.Text = "Three Phase";
                        // The frequency label gets a trailing newline. Its caption is written with
                        // no IsNullOrEmpty check, and concatenation treats null as empty, so a
                        // null or empty frequencyUnit produces "Frequency():".
                        EvaporatorCondenser_Frequency.Text = Evaporatordata.frequency + "\n";
                        EvaporatorCondenserFrequency_Unit.Text = "Frequency" + "(" + Evaporatordata.frequencyUnit + "):";
                        // These four evaporative pump labels are written for every record, so they
                        // carry the current record's pump values even when its conType is not
                        // "Evaporative".
                        ECEvaporative_PumpNamePlateData_Manufacturer.Text = Evaporatordata.manufacturePump;
                        ECEvaporative_PumpMotorData_Manufacturer.Text = Evaporatordata.pumpMotorManufacture;
                        EECEvaporative_PumpMotorData_Voltage.Text = Evaporatordata.pumpMotorVoltage;
                        EECEvaporative_PumpMotorData_Frequency.Text = Evaporatordata.frequencyPump;
                        // others must be non-null here; a null list throws NullReferenceException,
                        // which ends the loop through the catch.
                        if (Evaporatordata.others.Count > 0)
                        {
                            // The indicator is shown before the delay and stays up until the
                            // finally block after the whole loop, not only for this record.
                            layoutIndicator.IsVisible = true;
                            actInd.IsRunning = true;
                            actInd.IsEnabled = true;
                            // Awaiting releases the calling thread for 700 ms while the indicator
                            // is visible. It runs once for every record with extra entries, so
                            // three such records add 2.1 seconds in total.
                            await Task.Delay(700);

                            // getHtmlstring turns the record's others into one HTML string, which
                            // is wrapped in a one-item list because webViewAdditionFields takes
                            // its content through ItemsSource.
                            string htmlsrclst = getHtmlstring(Evaporatordata.others);
                            webViewAdditionFields.BackgroundColor = Color.Transparent;
                            List<string> itemsSource = new List<string>();
                            itemsSource.Add(htmlsrclst);
                            // Each qualifying record replaces ItemsSource, so only the last record
                            // with extra entries remains bound.
                            webViewAdditionFields.ItemsSource = itemsSource;
                        }
                        else
                        {
                            // Nothing in this method sets webViewAdditionFields visible again
                            // after this line hides it.
                            webViewAdditionFields.IsVisible = false;
                        }
                    };
                }
                // The return still runs the finally block, so the indicator is hidden on this path
                // as well.
                return;
            }
            catch (Exception)
            {
            }
            finally
            {
                // The finally block runs on every exit: normal completion, the early return, a
                // non-matching Equipment value, and an exception discarded by the catch. Resetting
                // all three properties undoes the indicator settings made before the delay.
                layoutIndicator.IsVisible = false;
                actInd.IsRunning = false;
                actInd.IsEnabled = false;
            }
        }

    }
}
