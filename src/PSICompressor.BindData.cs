/*
 * Fills the compressor report page from the compressor records held in AppData, turning stored
 * codes into display text and choosing which sections of the page are visible. BindData walks the
 * compressor list and copies plain values straight into labels. Most coded fields go through
 * page-level lookup lists, where a code of "n" selects entry n-1. The multi-stage grid, the
 * belt-size pair and the three motive-driver panels are shown or hidden according to the decoded
 * values. When a record has extra fields, getHtmlstring turns them into an HTML table for a web
 * view while a busy indicator is shown, and the finally block hides that indicator however
 * BindData ends.
 */
using System;
using SQLite;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace ZalmeDex
{
    public partial class PSICompressor : ContentPage
    {
      
        //This method is to bind the data in the xaml page
        public async void BindData()
        {
            // Every step below runs inside this try. Non-numeric text throws in Convert.ToInt32,
            // and a code of "0" or one past a list's length throws on indexing. Either stops
            // binding at that field: labels already written keep their values and the finally
            // block still runs.
            try
            {
                // Only the compressor equipment type is handled; for any other value of Equipment
                // nothing is bound and only the finally block runs.
                if (Equipment == "Compressor")
                {
                    // Each record writes the same set of labels, so with more than one record the
                    // values left on screen are those of the last one; with an empty list no label
                    // is touched.
                    for (int i = 0; i < AppData.Process_SafetyInformation_Compressor.Count; i++)
                    {
                        //This is the paramerter to assign the data values in the report page.
                        Compressor Compressordata = AppData.Process_SafetyInformation_Compressor[i];
                        // Only assigned when the record has additional fields, where it becomes
                        // the single-item source for the web view.
                        List<string> itemslist;
                        // The P&ID text is built from page-level lists rather than from the
                        // current record, so it comes out the same on every pass of the loop.
                        var pid = PandIdData.GetPidList(AppData.pandIDdata, lst_lstPAndId_id, lst_lstPAndId_pandId);
                        // Tag number and description are copied as stored, with no lookup.
                        Compressor_tagno.Text = Compressordata.tagNo;
                        Compressor_Pid.Text = pid;
                        Compressor_Description.Text = Compressordata.text;
                        // Coded fields are stored as strings; a null or empty code leaves the
                        // label as it was, while any other value must parse as an integer from 1
                        // up to the list's length.
                        if (!string.IsNullOrEmpty(Compressordata.service))
                        {
                            // For "Other", "Acid" and "Caustic" the free-text otherService is
                            // appended in parentheses: a code of "2" that selects "Acid" with
                            // otherService "HCl" gives "Acid(HCl)", and a null otherService gives
                            // "Acid()".
                            if (servicelist[Convert.ToInt32(Compressordata.service) - 1] == "Other")
                            {
                                Compressor_Service.Text = servicelist[Convert.ToInt32(Compressordata.service) - 1] + "(" + Compressordata.otherService + ")";
                            }
                            else if (servicelist[Convert.ToInt32(Compressordata.service) - 1] == "Acid")
                            {
                                Compressor_Service.Text = servicelist[Convert.ToInt32(Compressordata.service) - 1] + "(" + Compressordata.otherService + ")";
                            }
                            else if (servicelist[Convert.ToInt32(Compressordata.service) - 1] == "Caustic")
                            {
                                Compressor_Service.Text = servicelist[Convert.ToInt32(Compressordata.service) - 1] + "(" + Compressordata.otherService + ")";
                            }
                            else
                            {
                                // Any other service name is shown on its own, and otherService is
                                // ignored.
                                Compressor_Service.Text = servicelist[Convert.ToInt32(Compressordata.service) - 1];
                            }
                        }
                        if (!string.IsNullOrEmpty(Compressordata.Type))
                        {
                            // Same 1-based lookup as the service code: "1" selects the first entry
                            // of serviceTypelist.
                            Compressor_Type1.Text = serviceTypelist[Convert.ToInt32(Compressordata.Type) - 1];
                        }
                        if (!string.IsNullOrEmpty(Compressordata.application))
                        {
                            Compressor_Application.Text = Applicationlist[Convert.ToInt32(Compressordata.application) - 1];
                            // The multi-stage section is built only when the decoded application
                            // is exactly "Multi Stage"; any other application hides it, and an
                            // empty code leaves its visibility unchanged.
                            if (Applicationlist[Convert.ToInt32(Compressordata.application) - 1] == "Multi Stage")
                            {
                                multistageline.IsVisible = true;
                                MultiStage.IsVisible = true;
                                //Multistage parameter to assign the values to the report page
                                CompressorMultiStageData.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                                // Five columns, each with star weight 20, so each takes one fifth
                                // of the grid width: stage number, inlet pressure, inlet unit,
                                // outlet pressure, outlet unit.
                                CompressorMultiStageData.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
                                CompressorMultiStageData.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
                                CompressorMultiStageData.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
                                CompressorMultiStageData.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
                                CompressorMultiStageData.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
                                // One data row per entry in units; InletPressure and
                                // OutletPressure are indexed with the same j, so both need at
                                // least units.Count entries or the indexing throws.
                                for (int j = 0; j < units.Count; j++)
                                {
                                    Label stage = new Label()
                                    {
                                        VerticalOptions = LayoutOptions.CenterAndExpand,
                                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                                        TextColor = Color.FromHex("#333333"),
                                        Text = "Stage",
                                        FontSize = 16,
                                        FontAttributes = FontAttributes.Bold
                                    };
                                    Label units_1 = new Label()
                                    {
                                        VerticalOptions = LayoutOptions.Center,
                                        HorizontalOptions = LayoutOptions.Center,
                                        TextColor = Color.FromHex("#333333"),
                                        Text = "Units",
                                        FontSize = 16,
                                        FontAttributes = FontAttributes.Bold
                                    };
                                    Label units_2 = new Label()
                                    {
                                        VerticalOptions = LayoutOptions.CenterAndExpand,
                                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                                        TextColor = Color.FromHex("#333333"),
                                        Text = "Units",
                                        FontSize = 16,
                                        FontAttributes = FontAttributes.Bold
                                    };
                                    // Stages are numbered from 1, so j = 0 shows "1".
                                    Label stageno = new Label()
                                    {
                                        VerticalOptions = LayoutOptions.Center,
                                        HorizontalOptions = LayoutOptions.Center,
                                        TextColor = Color.FromHex("#333333"),
                                        Text = Convert.ToString(j + 1),
                                        FontSize = 16,
                                        FontAttributes = FontAttributes.Bold
                                    };
                                    // units[j] is a 1-based code. The outlet unit text comes from
                                    // MaxDeignWorkingPressurelist1 and the inlet unit text from
                                    // MaxDeignWorkingPressurelist, so for units[j] = "2" both read
                                    // their second entry.
                                    Label outletpressureunits = new Label()
                                    {
                                        VerticalOptions = LayoutOptions.Center,
                                        HorizontalOptions = LayoutOptions.Center,
                                        TextColor = Color.FromHex("#333333"),
                                        Text = MaxDeignWorkingPressurelist1[Convert.ToInt32(units[j]) - 1].ToString(),
                                        FontSize = 16,
                                        FontAttributes = FontAttributes.Bold
                                    };
                                    Label inletpressureunits = new Label()
                                    {
                                        VerticalOptions = LayoutOptions.Center,
                                        HorizontalOptions = LayoutOptions.Center,
                                        TextColor = Color.FromHex("#333333"),
                                        Text = MaxDeignWorkingPressurelist[Convert.ToInt32(units[j]) - 1].ToString(),
                                        FontSize = 16,
                                        FontAttributes = FontAttributes.Bold
                                    };
                                    Label inletpressurevalue = new Label()
                                    {
                                        VerticalOptions = LayoutOptions.StartAndExpand,
                                        HorizontalOptions = LayoutOptions.StartAndExpand,
                                        TextColor = Color.FromHex("#333333"),
                                        Text = "Inlet Pressure",
                                        FontSize = 16,
                                        FontAttributes = FontAttributes.Bold
                                    };
                                    Label inletpressurevalue1 = new Label()
                                    {
                                        VerticalOptions = LayoutOptions.Center,
                                        HorizontalOptions = LayoutOptions.Center,
                                        TextColor = Color.FromHex("#333333"),
                                        Text = InletPressure[j].ToString(),
                                        FontSize = 16,
                                        FontAttributes = FontAttributes.Bold
                                    };
                                    Label outletpressurevalue = new Label()
                                    {
                                        VerticalOptions = LayoutOptions.StartAndExpand,
                                        HorizontalOptions = LayoutOptions.StartAndExpand,
                                        TextColor = Color.FromHex("#333333"),
                                        Text = "Outlet Pressure",
                                        FontSize = 16,
                                        FontAttributes = FontAttributes.Bold
                                    };
                                    Label outletpressure = new Label()
                                    {
                                        VerticalOptions = LayoutOptions.Center,
                                        HorizontalOptions = LayoutOptions.Center,
                                        TextColor = Color.FromHex("#333333"),
                                        Text = OutletPressure[j].ToString(),
                                        FontSize = 16,
                                        FontAttributes = FontAttributes.Bold
                                    };
                                    // The header labels go in row 0, so stage data starts at row
                                    // 1.
                                    CompressorMultiStageData.Children.Add(stage, 0, 0);
                                    CompressorMultiStageData.Children.Add(inletpressurevalue, 1, 0);
                                    CompressorMultiStageData.Children.Add(units_1, 2, 0);
                                    CompressorMultiStageData.Children.Add(outletpressurevalue, 3, 0);
                                    CompressorMultiStageData.Children.Add(units_2, 4, 0);

                                    // Stage j goes in row j + 1 under the header; the third stage
                                    // (j = 2) fills row 3.
                                    CompressorMultiStageData.Children.Add(stageno, 0, j + 1);
                                    CompressorMultiStageData.Children.Add(inletpressurevalue1, 1, j + 1);
                                    CompressorMultiStageData.Children.Add(inletpressureunits, 2, j + 1);
                                    CompressorMultiStageData.Children.Add(outletpressure, 3, j + 1);
                                    CompressorMultiStageData.Children.Add(outletpressureunits, 4, j + 1);
                                }
                            }
                            else
                            {
                                MultiStage.IsVisible = false;
                                multistageline.IsVisible = false;
                            }
                        }
                        // The drive type decides whether the belt-size pair is shown, and only the
                        // exact name "Belt" shows it.
                        if (!string.IsNullOrEmpty(Compressordata.driveType))
                        {
                            if (driveTypelist[Convert.ToInt32(Compressordata.driveType) - 1] == "Belt")
                            {
                                // For a belt drive, beltSizeUnit must hold a valid code because it
                                // is parsed without an emptiness check. The unit is spliced into
                                // the caption's current text by replacing each ':' with "(unit):",
                                // so "Belt Size:" with unit "mm" becomes "Belt Size(mm):".
                                Compressor_BeltSize.IsVisible = true;
                                Compressor_Belt_Size.IsVisible = true;
                                //Setting the belt size unit to label
                                var beltsize = Compressor_BeltSize.Text.Replace(":", "(" + BeltSizeunitlist[Convert.ToInt32(Compressordata.beltSizeUnit) - 1] + "):");
                                Compressor_BeltSize.Text = beltsize;
                                Compressor_Belt_Size.Text = Compressordata.beltSize;
                            }
                            else
                            {
                                Compressor_BeltSize.IsVisible = false;
                                Compressor_Belt_Size.IsVisible = false;
                            }
                            // The drive name itself is written after the visibility choice, for
                            // belt and non-belt drives alike.
                            Compressor_DriveType.Text = driveTypelist[Convert.ToInt32(Compressordata.driveType) - 1];
                        }
                        Compressor_OperatingSpeed.Text = Compressordata.oparatingSpeed;
                        // Only null is tested here, so an empty unit string reaches the else
                        // branch and gives "Operating Speed ():".
                        if (Compressordata.oparatingSpeedUnits != null)
                        {
                            //Setting the Operating speed unit to label
                            if (Compressordata.oparatingSpeedUnits == "1")
                            {
                                // The unit code "1" is the only one turned into fixed text; any
                                // other value goes into the caption as stored, not looked up in a
                                // list.
                                Compressor_Operating_Speed_Unit.Text = "Operating Speed (RPM):";
                            }
                            else
                            {
                                Compressor_Operating_Speed_Unit.Text = "Operating Speed (" + Compressordata.oparatingSpeedUnits + "):";
                            }
                        }
                        Compressor_DesignCapacity.Text = Compressordata.designCapacity;
                        // Unit captions follow one pattern: the value goes in its own label, and
                        // the decoded unit is written into the caption label as "Name (unit):". An
                        // empty unit code leaves the caption unchanged.
                        if (!string.IsNullOrEmpty(Compressordata.designCapacityUnits))
                        {
                            //Setting the Design Capacity unit to label
                            Compressor_Design_Capacity_Unit.Text = "Design Capacity (" + DeignCapacitylist[Convert.ToInt32(Compressordata.designCapacityUnits) - 1] + "):";
                        }
                        Compressor_DesignSuctionPressure.Text = Compressordata.designSucPress;
                        if (!string.IsNullOrEmpty(Compressordata.designSucPressUnits))
                        {
                            //Setting the Design suction pressure to label
                            Design_Suction_Pressure_Unit.Text = "Design Suction Pressure (" + DesignSucPressurelist[Convert.ToInt32(Compressordata.designSucPressUnits) - 1] + "):";
                        }
                        Compressor_DesignDischargePressure.Text = Compressordata.designDischargePress;
                        if (!string.IsNullOrEmpty(Compressordata.designDischargePressUnits))
                        {
                            //Setting the Design Discharge Pressure unit to label
                            Design_Discharge_Pressure_Unit.Text = "Design Discharge Pressure (" + DesignDischargePressureunitlist[Convert.ToInt32(Compressordata.designDischargePressUnits) - 1] + "):";
                        }
                        // These two values are written again further down next to their unit
                        // captions; the later writes set the same fields, so the result is the
                        // same.
                        Compressor_Maximum_Discharge_Temperature.Text = Compressordata.maxDischargeTemp;
                        Compressor_Maximum_Oil_Temperature.Text = Compressordata.maxOilTemp;
                        Compressor_MinimumSuctionPressure.Text = Compressordata.minSucPress;
                        // The minimum suction pressure unit is decoded through
                        // DesignDischargePressureunitlist, the list also used for the discharge
                        // pressure caption.
                        if (!string.IsNullOrEmpty(Compressordata.minSucPressUnits))
                        {
                            //Setting the Minimum suction pressure to label
                            Minimum_Suction_Pressure_Unit.Text = "Minimum Suction Pressure (" + DesignDischargePressureunitlist[Convert.ToInt32(Compressordata.minSucPressUnits) - 1] + "):";
                        }
                        Compressor_MaximumDischargePressure.Text = Compressordata.maxDischargePress;
                        // The maximum discharge pressure unit is decoded through
                        // DesignSucPressurelist, the list also used for the design suction
                        // pressure caption.
                        if (!string.IsNullOrEmpty(Compressordata.maxDischargePressUnits))
                        {
                            //Setting the Maximum discharge pressure to label
                            Maximum_Discharge_Pressure_Unit.Text = "Maximum Discharge Pressure (" + DesignSucPressurelist[Convert.ToInt32(Compressordata.maxDischargePressUnits) - 1] + "):";
                        }
                        Compressor_Minimum_Design_Pressure.Text = Compressordata.minDesignPressure;
                        if (!string.IsNullOrEmpty(Compressordata.minDesignPressureUnit))
                        {
                            //Setting the Minimum design pressure to label
                            Compressor_MinimumDesignPressure.Text = "Minimum Design Pressure (" + DesignDischargePressureunitlist[Convert.ToInt32(Compressordata.minDesignPressureUnit) - 1] + "):";
                        }
                        Compressor_Minimum_Design_Temperature.Text = Compressordata.minDesignTemperature;
                        if (!string.IsNullOrEmpty(Compressordata.minDesignTemperatureUnit))
                        {
                            //Setting the Minimum design temperature to label
                            MinimumDesignTemperature.Text = "Minimum Design Temperature (" + Temperaturelist[Convert.ToInt32(Compressordata.minDesignTemperatureUnit) - 1] + "):";
                        }
                        // The minimum-flow bypass type is decoded like the other codes, through
                        // minFlowBypass.
                        if (!string.IsNullOrEmpty(Compressordata.typeMinFlowBypass))
                        {
                            Compressor_Minimum_Flow_Bypass.Text = minFlowBypass[Convert.ToInt32(Compressordata.typeMinFlowBypass) - 1];
                        }
                        // The external flag is checked first, so if both flags are "True" the
                        // label shows "External"; if neither is, the label keeps its previous
                        // text. The comparison is case-sensitive, so "true" does not match.
                        if (Compressordata.typeReliefValve_external == "True")
                        {
                            Compressor_Relief_Valve.Text = "External";
                        }
                        else if (Compressordata.typeReliefValve_Internal == "True")
                        {
                            Compressor_Relief_Valve.Text = "Internal";
                        }
                        // Nameplate details are plain strings copied directly into their labels.
                        Compressor_Manufacturer.Text = Compressordata.manufacturer;
                        Compressor_Model.Text = Compressordata.model;
                        Compressor_YearManufactured.Text = Compressordata.yearManufactured;
                        Compressor_SerialNumber.Text = Compressordata.serialNumber;
                        Compressor_Maximum_Speed.Text = Compressordata.MaxSpeed;
                        Compressor_Design_Code.Text = Compressordata.desCode;
                        // Only the exact strings "True" and "False" set the direction; any other
                        // value, including null, leaves the label unchanged.
                        if (Compressordata.clockDir == "True")
                        {
                            Compressor_Direction_of_Rotation.Text = "Clockwise";
                        }
                        else if (Compressordata.clockDir == "False")
                        {
                            Compressor_Direction_of_Rotation.Text = "Counter Clockwise";
                        }
                        Compressor_MaximumDesignWorkingPressure.Text = Compressordata.maxDesignWorkPress;
                        // The MAWP unit uses MaxDeignWorkingPressurelist, the same list that
                        // supplies the inlet units in the multi-stage grid.
                        if (!string.IsNullOrEmpty(Compressordata.maxDesignWorkPressUnits))
                        {
                            //Setting the Maximum design working pressure to label
                            MaximumDesignWorkingPressure_Unit.Text = "Maximum Allowable Working Pressure(MAWP) (" + MaxDeignWorkingPressurelist[Convert.ToInt32(Compressordata.maxDesignWorkPressUnits) - 1] + "):";
                        }
                        // Crankcase/housing pressure takes its unit from its own list,
                        // DeignCrankcaseHousingPressurelist.
                        Compressor_Design_CrankcaseHousing_Pressure.Text = Compressordata.designHousingPress;
                        if (!string.IsNullOrEmpty(Compressordata.designHousingPressUnits))
                        {
                            //Setting the Design crankcase housing pressure to label
                            Design_DesignCrankcaseHousingPressure.Text = "Design Crankcase/Housing Pressure (" + DeignCrankcaseHousingPressurelist[Convert.ToInt32(Compressordata.designHousingPressUnits) - 1] + "):";
                        }
                        Compressor_Maximum_Discharge_Temperature.Text = Compressordata.maxDischargeTemp;
                        if (!string.IsNullOrEmpty(Compressordata.maxDischargeTempUnits))
                        {
                            //Setting the Maximum Discharge Temperature to label
                            Compressor_MaximumDischargeTemperature.Text = "Maximum Discharge Temperature (" + Temperaturelist[Convert.ToInt32(Compressordata.maxDischargeTempUnits) - 1] + "):";
                        }
                        Compressor_Maximum_Oil_Temperature.Text = Compressordata.maxOilTemp;
                        // This caption ends with a line break after the colon, unlike the other
                        // captions.
                        if (!string.IsNullOrEmpty(Compressordata.maxOilTempUnits))
                        {
                            //Setting the Maximum oil Temperature to label
                            Compressor_MaximumOilTemperature.Text = "Maximum Oil Temperature (" + Temperaturelist[Convert.ToInt32(Compressordata.maxOilTempUnits) - 1] + "):\n";
                        }
                        // With no motive driver all three driver panels are hidden; otherwise the
                        // one panel whose name matches the decoded driver is shown and the other
                        // two are hidden.
                        if (string.IsNullOrEmpty(Compressordata.motiveDriver))
                        {
                            CompressorGasTurbineData.IsVisible=false;
                            CompressorEngineData.IsVisible=false;
                            CompressorElectricMotorData.IsVisible=false;
                        }
                        else
                        {
                            // A decoded name other than "Electric Motor", "Engine" or "Gas
                            // Turbine" still fills this label but leaves the three panels'
                            // visibility as it was.
                            Compressor_Motive_Driver.Text = MotiveDriverList[Convert.ToInt32(Compressordata.motiveDriver) - 1];
                            if ("Electric Motor" == MotiveDriverList[Convert.ToInt32(Compressordata.motiveDriver) - 1])
                            {
                                CompressorGasTurbineData.IsVisible=false;
                                CompressorEngineData.IsVisible=false;
                                CompressorElectricMotorData.IsVisible=true;
                                //Electric Motor details are assigning to label
                                Compressor_EMDManufacturer.Text = Compressordata.manufacturemotor;
                                Compressor_EMDMotorFrameSize.Text = Compressordata.frameSize;
                                Compressor_EMDLastOverHaul.Text = Compressordata.lastOverHaul;
                                if (!string.IsNullOrEmpty(Compressordata.motortype))
                                {
                                    Compressor_EMDMotorType.Text = MotorTypelist[Convert.ToInt32(Compressordata.motortype) - 1];
                                }
                                // Speed, power, frequency and full-load-amps units go into their
                                // captions as stored, without a lookup; a null unit gives empty
                                // parentheses, for example "Speed ():".
                                Compressor_EMDSpeed.Text = Compressordata.speed;
                                Compressor_EMDSpeedUnit.Text = "Speed (" + Compressordata.speedUnit + "):";
                                Compressor_EMDPower.Text = Compressordata.power;
                                //Setting the Power unit to the label
                                Compressor_EMDPowerUnit.Text = "Power (" + Compressordata.powerUnit + "):";
                                Compressor_EMDVoltage.Text = Compressordata.voltage;
                                if (!string.IsNullOrEmpty(Compressordata.voltageUnit))
                                {
                                    //Setting the voltage unit to the label
                                    Compressor_EMDVoltageUnit.Text = "Voltage (" + Voltageunitlist[Convert.ToInt32(Compressordata.voltageUnit) - 1] + "):";
                                }
                                Compressor_EMFrequency.Text = Compressordata.frequency;
                                Compressor_EMFrequencyUnits.Text = "Frequency (" + Compressordata.frequencyUnit + ") :";
                                Compressor_EMFullLoadAmps.Text = Compressordata.fullLoadAmps;
                                Compressor_EMFullLoadAmpsUnits.Text = "Full Load Amps(" + Compressordata.fullLoadAmpsUnit + "):";
                                // Any value other than the exact string "True", including null, is
                                // shown as three phase.
                                if (Compressordata.singlePhase == "True")
                                {
                                    //Setting the single phase to label
                                    Compressor_EMPhase.Text = "Single Phase";
                                }
                                else
                                {
                                    //Setting the three phase to label
                                    Compressor_EMPhase.Text = "Three Phase";
                                }
                            }
                            else if ("Engine" == MotiveDriverList[Convert.ToInt32(Compressordata.motiveDriver) - 1])
                            {
                                CompressorGasTurbineData.IsVisible=false;
                                CompressorEngineData.IsVisible=true;
                                CompressorElectricMotorData.IsVisible=false;
                                //Engine Driver details are assigning to labels
                                Compressor_EDManufacturer.Text = Compressordata.manufacturerEngine;
                                Compressor_EDModel.Text = Compressordata.modelEngine;
                                Compressor_EDSerialNumber.Text = Compressordata.serialNumberEngine;
                                Compressor_EDFrame.Text = Compressordata.frameEngine;
                                Compressor_EDOPPower.Text = Compressordata.outputPowerEngine;
                                // The engine unit captions end with ")" and no colon, unlike the
                                // compressor captions above.
                                if (!string.IsNullOrEmpty(Compressordata.outputPowerEngineUnit))
                                {
                                    //Setting the output power unit to label
                                    Compressor_EDOPPowerUnit.Text = "Output Power(" + OPPowerlist[Convert.ToInt32(Compressordata.outputPowerEngineUnit) - 1] + ")";
                                }
                                // Displacement, stroke and bore all take their unit text from
                                // BoreUnitlist.
                                Compressor_EDDisplacement.Text = Compressordata.displacementEngine;
                                if (!string.IsNullOrEmpty(Compressordata.displacementEngineUnit))
                                {
                                    //Setting the Displacement unit to the label
                                    Compressor_EDDisplacementUnit.Text = "Displacement (" + BoreUnitlist[Convert.ToInt32(Compressordata.displacementEngineUnit) - 1] + ")";
                                }
                                Compressor_EDComRatio.Text = Compressordata.compressionRatioEngine;
                                // Two separate rotation codes are decoded through the same
                                // Rotationlist into two labels; each is skipped when empty.
                                if (!string.IsNullOrEmpty(Compressordata.rotationDesign))
                                {
                                    Compressor_EDRotation.Text = Rotationlist[Convert.ToInt32(Compressordata.rotationDesign) - 1];
                                }
                                if (!string.IsNullOrEmpty(Compressordata.rotationEngine))
                                {
                                    Compressor_EDRotation1.Text = Rotationlist[Convert.ToInt32(Compressordata.rotationEngine) - 1];
                                }
                                Compressor_EDNo_Throws.Text = Compressordata.numberofThrowsEngine;
                                Compressor_EDMaxRPM.Text = Compressordata.maximumRPMEngine;
                                if (!string.IsNullOrEmpty(Compressordata.maximumRPMEngineUnits))
                                {
                                    //Setting the Maximum RPM unit to label
                                    Compressor_EDMaxRPMUnits.Text = "Maximum RPM (" + MaxRPM[Convert.ToInt32(Compressordata.maximumRPMEngineUnits) - 1] + ")";
                                }
                                Compressor_EDPiston_Speed.Text = Compressordata.pistonSpeedEngine;
                                if (!string.IsNullOrEmpty(Compressordata.pistonSpeedEngineUnit))
                                {
                                    //Setting the Piston Speed to label
                                    Compressor_EDPiston_SpeedUnits.Text = "Piston Speed (" + PistonSpeedUnit[Convert.ToInt32(Compressordata.pistonSpeedEngineUnit) - 1] + ")";
                                }
                                // The piston speed value and unit are written a second time to
                                // another label pair, so both places on the page show the same
                                // figures.
                                Compressor_EDPiston_Speed1.Text = Compressordata.pistonSpeedEngine;
                                if (!string.IsNullOrEmpty(Compressordata.pistonSpeedEngineUnit))
                                {
                                    //Setting the Piston Speed unit to label
                                    Compressor_EDPiston_SpeedUnits1.Text = "Piston Speed (" + PistonSpeedUnit[Convert.ToInt32(Compressordata.pistonSpeedEngineUnit) - 1] + ")";
                                }
                                Compressor_EDStroke.Text = Compressordata.strokeEngine;
                                if (!string.IsNullOrEmpty(Compressordata.strokeEngineUnit))
                                {
                                    //Setting the Stroke unit to label
                                    Compressor_EDStrokeUnits.Text = "Stroke (" + BoreUnitlist[Convert.ToInt32(Compressordata.strokeEngineUnit) - 1] + ")";
                                }
                                Compressor_EDBore.Text = Compressordata.boreEngine;
                                if (!string.IsNullOrEmpty(Compressordata.boreEngineUnit))
                                {
                                    //Setting the Bore unit to label
                                    Compressor_EDBoreUnits.Text = "Bore (" + BoreUnitlist[Convert.ToInt32(Compressordata.boreEngineUnit) - 1] + ")";
                                }
                                Compressor_EDCoolingSydtem.Text = Compressordata.coolingSystemEngine;
                                // The fuel name is written first. When it decodes to "Other", the
                                // next step overwrites it with the name plus otherFuelTypeEngine
                                // in parentheses, for example "Other(Propane)".
                                if (!string.IsNullOrEmpty(Compressordata.fuelTypeEngine))
                                {
                                    Compressor_EDFuelType.Text = FuelTypelist[Convert.ToInt32(Compressordata.fuelTypeEngine) - 1];
                                }
                                if (!string.IsNullOrEmpty(Compressordata.fuelTypeEngine) && FuelTypelist[Convert.ToInt32(Compressordata.fuelTypeEngine) - 1] == "Other")
                                {
                                    Compressor_EDFuelType.Text = FuelTypelist[Convert.ToInt32(Compressordata.fuelTypeEngine) - 1] + "(" + Compressordata.otherFuelTypeEngine + ")";
                                }
                                // Aspiration, flywheel teeth and dry weight are copied as plain
                                // text with no unit caption.
                                Compressor_EDAspiration.Text = Compressordata.aspirationEngine;
                                Compressor_EDFlywheelTeeth.Text = Compressordata.flywheelTeethEngine;
                                Compressor_EDweightDry.Text = Compressordata.weightDryEngine;
                                Compressor_EDOilchange.Text = Compressordata.oilChangeIntervalEngine;
                                if (!string.IsNullOrEmpty(Compressordata.oilChangeIntervalEngineUnit))
                                {
                                    //Setting the Oil change Unit to label
                                    Compressor_EDOilchangeUnits.Text = "Oil Change (" + OilchangeUnit[Convert.ToInt32(Compressordata.oilChangeIntervalEngineUnit) - 1] + ")";
                                }
                                Compressor_EDIgnitionProtection.Text = Compressordata.ignitionProtectionEngine;
                            }
                            else if ("Gas Turbine" == MotiveDriverList[Convert.ToInt32(Compressordata.motiveDriver) - 1])
                            {
                                CompressorGasTurbineData.IsVisible=true;
                                CompressorEngineData.IsVisible=false;
                                CompressorElectricMotorData.IsVisible=false;
                                //Gasturbine details are assigning to the labels
                                Compressor_GTManufacturer.Text = Compressordata.manufacturerGasTurbine;
                                Compressor_GTModel.Text = Compressordata.modelGasTurbine;
                                Compressor_GTSerialNumber.Text = Compressordata.serialNumberGasTurbine;
                                // The gas-turbine output power caption is set before its value,
                                // unlike the other pairs; the order has no effect since they are
                                // separate labels.
                                if (!string.IsNullOrEmpty(Compressordata.outputPowerGasTurbineUnit))
                                {
                                    //Setting the output power unit to label
                                    Compressor_GTOutPutPowerUnits.Text = "Output Power (" + Powerunitlist[Convert.ToInt32(Compressordata.outputPowerGasTurbineUnit) - 1] + "):";
                                }
                                Compressor_GTOutPutPower.Text = Compressordata.outputPowerGasTurbine;
                                Compressor_GTHeatRate.Text = Compressordata.heatRateGasTurbine;
                                if (!string.IsNullOrEmpty(Compressordata.heatRateGasTurbineUnit))
                                {
                                    //Setting the Heat rate unit to label
                                    Compressor_GTHeatRate_Unit.Text = "Heat Rate (" + heatratelist[Convert.ToInt32(Compressordata.heatRateGasTurbineUnit) - 1] + "):";
                                }
                                // Same two-step fuel handling as the engine branch, using
                                // otherFuelTypeGasTurbine for the "Other" text.
                                if (!string.IsNullOrEmpty(Compressordata.fuelTypeGasTurbine))
                                {
                                    Compressor_GTFuelType.Text = FuelTypelist[Convert.ToInt32(Compressordata.fuelTypeGasTurbine) - 1];
                                }
                                if (!string.IsNullOrEmpty(Compressordata.fuelTypeGasTurbine) && FuelTypelist[Convert.ToInt32(Compressordata.fuelTypeGasTurbine) - 1] == "Other")
                                {
                                    Compressor_GTFuelType.Text = FuelTypelist[Convert.ToInt32(Compressordata.fuelTypeGasTurbine) - 1] + "(" + Compressordata.otherFuelTypeGasTurbine + ")";
                                }
                                Compressor_GTExhaustFlow.Text = Compressordata.exhaustFlowGasTurbine;
                                if (!string.IsNullOrEmpty(Compressordata.exhaustFlowGasTurbineUnit))
                                {
                                    //Setting the Exhaust flow unit to label
                                    Compressor_GTExhaustFlowUnit.Text = "Exhaust Flow (" + Flowlist[Convert.ToInt32(Compressordata.exhaustFlowGasTurbineUnit) - 1] + "):";
                                }
                            }
                        }
                        // Extra fields are rendered only when the list has entries; otherwise the
                        // web view is hidden. A null others list throws here and ends binding
                        // through the catch.
                        if (Compressordata.others.Count > 0)
                        {
                            // The indicator is shown before the delay and is hidden again only in
                            // the finally block, after the whole loop has finished.
                            layoutIndicator.IsVisible = true;
                            actInd.IsRunning = true;
                            actInd.IsEnabled = true;
                            //Waiting to assign the values
                            await Task.Delay(700);
                            //To create html string and load it inthe webview
                            String html = getHtmlstring(Compressordata.others);
                            // A transparent background lets the page colour show behind the
                            // generated table.
                            webViewAdditionFields.BackgroundColor = Color.Transparent;
                            // The web view is fed through ItemsSource, so the whole HTML document
                            // is wrapped as the only item of a new list.
                            itemslist = new List<string>();
                            itemslist.Add(html);
                            webViewAdditionFields.ItemsSource = itemslist;
                        }
                        else
                        {
                            // With no extra fields the web view is hidden, and its ItemsSource is
                            // not touched.
                            webViewAdditionFields.IsVisible = false;
                        }
                    }
                }
            }
            catch(Exception ex)
            {
            }
            finally
            {
                // Runs on every exit path, including a non-compressor Equipment value, an empty
                // list and a lookup that throws, so the busy indicator is hidden once binding
                // ends.
                layoutIndicator.IsVisible = false;
                actInd.IsRunning = false;
                actInd.IsEnabled = false;
            }
        }
        //method to create html string 
        private string getHtmlstring(List<FieldModel> fieldsdata)
        {
            // Starts as null and is returned as null if building the rows or the template throws,
            // since the catch below swallows the exception.
            string html = null;
            string tblRows = "";
            string tblCaption = string.Empty;
            // The row markup from getAdditionalsfieldsHtmlRowsDataAsHtmlString is placed between
            // the opening table tag and the closing tags. The inline style collapses borders and
            // gives every cell a light grey 1px border with 2px padding.
            try
            {
                string OS = Device.OS.ToString();
                //This is to create additional fileds as html string
                tblRows = getAdditionalsfieldsHtmlRowsDataAsHtmlString(fieldsdata);
                //Appending title and tablerows in the plain html template
                html = "<!DOCTYPE html><html style='font-family:Arial'><head><style>" +
                        "table {border-collapse:collapse;width: 100 %;}" +
                       "td, th {border:1px solid #dddddd;text-align: left;padding: 2px;}" +
                       "</style> </head> <body> <table style='width:100%' cellpadding = '0' cellspacing = '0'>" + tblRows +
                        " </ table ></ body ></ html >";
            }
            catch (Exception)
            {
            }

            // Returns either the complete HTML document or null.
            return html;
        }
    }
}
