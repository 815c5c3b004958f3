/*
 * Holds one compressor record as public auto-properties with no JSON attributes, so under default
 * Json.NET settings each property name is also its JSON key, and renaming one changes the stored
 * shape. Every scalar is a string, including numbers, years and yes/no style flags, and most
 * measured values have a sibling property that holds their unit. Motor, engine and gas-turbine
 * driver data all sit on this one type, and fields outside the fixed set go into the others list.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZalmeDex
{
    /// <summary>
    /// There is no constructor and no validation, so any scalar may be null, empty or non-numeric,
    /// and callers must check it before parsing.
    /// </summary>
    public class Compressor
    {
        public string moc { get; set; }
        public string tagNo { get; set; }
        public string application { get; set; }
        /// <summary>
        /// Starts as an empty list, so a newly constructed instance can be enumerated without a
        /// null check; an explicit JSON null for this key still replaces it with null.
        /// </summary>
        public List<string> pAndId { get; set; } = new List<string>();
        public string Type { get; set; }

        public string service { get; set; }

        public string otherService { get; set; }

        public string text { get; set; }

        public string rotationDesign { get; set; }

        public string driveType { get; set; }

        /// <summary>
        /// The value and its unit travel as two strings, for example oparatingSpeed "3600" with
        /// oparatingSpeedUnits "rpm". Any conversion or comparison needs both, and the JSON key is
        /// spelled exactly as this property.
        /// </summary>
        public string oparatingSpeed { get; set; }

        public string oparatingSpeedUnits { get; set; }

        public string designCapacity { get; set; }

        public string designCapacityUnits { get; set; }

        public string designSucPress { get; set; }

        public string designSucPressUnits { get; set; }

        public string designDischargePress { get; set; }

        public string designDischargePressUnits { get; set; }

        public string minSucPress { get; set; }

        public string minSucPressUnits { get; set; }

        public string maxDischargePress { get; set; }

        public string maxDischargePressUnits { get; set; }

        /// <summary>
        /// The internal and external relief valve types are separate keys whose suffixes differ in
        /// case; typeofRelifValue further down is a third, independent key.
        /// </summary>
        public string typeReliefValve_Internal { get; set; }

        public string typeReliefValve_external { get; set; }

        public string typeMinFlowBypass { get; set; }

        /// <summary>
        /// Its unit is held in maxSpeedUnits, which is declared much further down rather than next
        /// to it.
        /// </summary>
        public string MaxSpeed { get; set; }

        public string desCode { get; set; }

        public string clockDir { get; set; }

        public string manufacturer { get; set; }

        public string model { get; set; }

        public string yearManufactured { get; set; }

        public string serialNumber { get; set; }

        public string maxDesignWorkPress { get; set; }

        public string maxDesignWorkPressUnits { get; set; }

        public string designHousingPress { get; set; }

        public string designHousingPressUnits { get; set; }

        public string maxDischargeTemp { get; set; }

        public string maxDischargeTempUnits { get; set; }

        public string maxOilTemp { get; set; }

        public string maxOilTempUnits { get; set; }

        /// <summary>
        /// manufactureMotor and manufacturemotor below differ only in case. With both declared,
        /// Json.NET matches each key exactly to its own property, and merging them would let one
        /// incoming value overwrite the other.
        /// </summary>
        public string manufactureMotor { get; set; }

        public string modelMotor { get; set; }

        public string yearManufacturedMotor { get; set; }

        public string serialNumberMotor { get; set; }

        public string frameSize { get; set; }

        public string motortype { get; set; }

        public string speed { get; set; }

        public string speedUnit { get; set; }

        public string power { get; set; }

        public string powerUnit { get; set; }

        public string voltage { get; set; }

        public string voltageUnit { get; set; }

        public string fullLoadAmps { get; set; }

        public string fullLoadAmpsUnit { get; set; }

        public string frequency { get; set; }

        public string frequencyUnit { get; set; }

        public string beltSize { get; set; }

        public string beltSizeUnit { get; set; }

        /// <summary>
        /// threePhase and singlePhase are independent strings rather than one choice, so nothing
        /// here stops both or neither from being set.
        /// </summary>
        public string threePhase { get; set; }

        public string singlePhase { get; set; }

        /// <summary>
        /// childid and parentid are raw strings; this type neither resolves nor checks the records
        /// they name.
        /// </summary>
        public string childid { get; set; }

        /// <summary>
        /// isAddEditDel and isMOCclosed are strings, not bools, so tests against them compare text,
        /// and an unset value is null.
        /// </summary>
        public string isAddEditDel { get; set; }

        public string isMOCclosed { get; set; }

        public string parentid { get; set; }

        public string imaCompressor { get; set; }

        public string aspirationEngine { get; set; }

        public string boreEngine { get; set; }

        public string boreEngineUnit { get; set; }

        public string counterclockDir { get; set; }

        public string frameEngine { get; set; }

        public string fuelTypeEngine { get; set; }

        public string lastOverHaul { get; set; }

        public string manufacturemotor { get; set; }

        public string maxSpeedUnits { get; set; }

        public string maximumRPMEngine { get; set; }

        public string modelEngine { get; set; }

        public string modelGasTurbine { get; set; }

        public string motiveDriver { get; set; }

        public string numberOfStages { get; set; }

        public string rotationEngine { get; set; }

        public string stageDetails { get; set; }

        public string strokeEngine { get; set; }

        public string strokeEngineUnit { get; set; }

        public string weightDryEngine { get; set; }

        public string compressionRatioEngine { get; set; }

        public string coolingSystemEngine { get; set; }

        public string displacementEngine { get; set; }

        public string displacementEngineUnit { get; set; }

        public string exhaustFlowGasTurbine { get; set; }

        public string exhaustFlowGasTurbineUnit { get; set; }

        public string flywheelTeethEngine { get; set; }

        public string fuelTypeGasTurbine { get; set; }

        public string otherFuelTypeGasTurbine { get; set; }

        public string heatRateGasTurbine { get; set; }

        public string heatRateGasTurbineUnit { get; set; }

        public string ignitionProtectionEngine { get; set; }

        public string manufacturerEngine { get; set; }

        public string manufacturerGasTurbine { get; set; }

        public string maximumRPMEngineUnits { get; set; }

        public string minDesignPressure { get; set; }

        public string minDesignPressureUnit { get; set; }

        public string minDesignTemperature { get; set; }

        public string minDesignTemperatureUnit { get; set; }

        public string numberofThrowsEngine { get; set; }

        public string oilChangeIntervalEngine { get; set; }

        public string oilChangeIntervalEngineUnit { get; set; }

        public string otherFuelTypeEngine { get; set; }

        public string otherFuelTypeEngineUnit { get; set; }

        public string outputPowerEngine { get; set; }

        public string outputPowerEngineUnit { get; set; }

        public string outputPowerGasTurbine { get; set; }

        public string outputPowerGasTurbineUnit { get; set; }

        public string pistonSpeedEngine { get; set; }

        public string pistonSpeedEngineUnit { get; set; }

        public string serialNumberEngine { get; set; }

        public string serialNumberGasTurbine { get; set; }

        public string typeofRelifValue { get; set; }

        /// <summary>
        /// Holds extra fields as FieldModel name and value pairs. Unlike pAndId it has no
        /// initializer, so it stays null until assigned.
        /// </summary>
        public List<FieldModel> others { get; set; }
    }
}
