/*
 * Holds an evaporator record, and a small PandID record, as plain auto-properties that default
 * Json.NET settings read and write by property name. Measured values are strings with separate
 * unit properties. The shell, tube, cold-side and hot-side limits each get their own group of
 * keys, so plate, shell-and-tube and coil details can all coexist on one record with nothing
 * marking which apply. Motor fields repeat the compressor record's shape, and extra fields go into
 * the others list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;


namespace ZalmeDex
{
    /// <summary>
    /// There is no constructor and there are no checks, so every string may be null or empty, and
    /// numbers must be parsed by the caller.
    /// </summary>
    public class Evaporator
    {
        public string moc { get; set; }
        public string  tagNo { get; set; }
        public string  application { get; set; }
        /// <summary>
        /// Starts as an empty list, so a new instance can be enumerated at once; a JSON null for
        /// this key still sets it to null.
        /// </summary>
        public List<string> pAndId { get; set; } = new List<string>();
        /// <summary>
        /// refrigerantTypeOther is a separate key beside refrigerantType; nothing here requires one
        /// when the other takes a particular value.
        /// </summary>
        public string  refrigerantType { get; set; }
        public string  refrigerantTypeOther { get; set; }
        public string  refrigerantFeed { get; set; }
        public string  text { get; set; }
        public string  Location{ get; set; }
        public string  evaType{ get; set; }
        /// <summary>
        /// Plate measures and tube measures follow each other here and can be filled independently
        /// of one another.
        /// </summary>
        public string  plateMaterial{ get; set; }
        public string  plateThickness{ get; set; }
        public string  shellMedium{ get; set; }
        public string  tubeMedium{ get; set; }
        public string  desCode { get; set; }
        /// <summary>
        /// coldMaxPressure pairs with coldMaxPressureUnits and also with coldMaxPressureTemp and
        /// its units, all declared further down. hotMaxPressure and the work-temperature fields
        /// follow the same grouping.
        /// </summary>
        public string  coldMaxPressure { get; set; }
        public string  coldMaxWorkTemp { get; set; }
        public string  fanRotDir { get; set; }
        public string  heatArea { get; set; }
        public string  heatAreaUnits{ get; set; }
        public string  gaseMaterial{ get; set; }
        public string  gaseType{ get; set; }
        public string  heatCapUnit{ get; set; }
        public string  heatCapacity{ get; set; }
        public string  hotMaxPressure{ get; set; }
        public string  hotMaxWorkTemp{ get; set; }
        public string  invType{ get; set; }
        public string  maxNoOfPlates{ get; set; }
        public string  motorFrameSize{ get; set; }
        public string  noOfPlates{ get; set; }
        public string  noOfTubes{ get; set; }
        public string  primaryVol{ get; set; }
        public string  primaryVolUnits{ get; set; }
        public string  refrigerateMass{ get; set; }
        public string  secVolume{ get; set; }
        public string  secVolumeUnits{ get; set; }
        public string  shellMaterial { get; set; }
        public string  shellMaxPressure { get; set; }
        public string  shellMaxWorkTemp { get; set; }
        public string  testTemp { get; set; }
        public string  testPressure{ get; set; }
        public string  testType{ get; set; }
        public string  tubeDiameter{ get; set; }
        public string  tubeLength{ get; set; }
        public string  tubeMaxPressure { get; set; }
        public string  tubeMaxWorkTemp { get; set; }
        public string  tubeVolume { get; set; }
        public string  volPerChannel { get; set; }
        public string  testTempUnits { get; set; }
        public string  minDesignTemperature { get; set; }
        public string  minDesignTemperatureUnits { get; set; }
        /// <summary>
        /// coilFineMaterial and tubeFinMaterial further down are distinct keys, as are
        /// coilTubeMaterialOther and tubeMaterialOther, so code that reads materials must know
        /// which set a record uses.
        /// </summary>
        public string  coilFineMaterial { get; set; }
        public string  coilTubeMaterial { get; set; }
        public string  desAirFlowCap { get; set; }
        public string  desRefCap { get; set; }
        public string  desRefCapUnits { get; set; }
        public string  eleDefHeaRat { get; set; }
        public string  fanMotorSize { get; set; }
        public string  connType { get; set; }
        public string  maxDesPress { get; set; }
        public string  maxDesPressUnits { get; set; }
        public string  minMetalWorkTemp { get; set; }
        public string  shellMinWorkTemp { get; set; }
        public string  coilFineMaterialOther { get; set; }
        public string  coilTubeMaterialOther { get; set; }
        public string  coldMaxPressureTemp { get; set; }
        public string  coldMaxPressureTempUnits { get; set; }
        public string  coldMaxPressureUnits { get; set; }
        public string  coldMaxWorkTempPressure { get; set; }
        public string  coldMaxWorkTempPressureUnits { get; set; }
        public string  coldMaxWorkTempUnits { get; set; }
        public string  desAirFlowCapUnits { get; set; }
        public string  drainPanHeaterRat { get; set; }
        public string  hotMaxPressureTemp { get; set; }
        public string  hotMaxPressureTempUnits { get; set; }
        public string  hotMaxPressureUnits { get; set; }
        public string  hotMaxWorkTempPressure { get; set; }
        public string  hotMaxWorkTempPressureUnits { get; set; }
        public string  hotMaxWorkTempUnits { get; set; }
        public string  jackMaxAllowedPressure { get; set; }
        public string  jackMaxAllowedPressureUnits { get; set; }
        public string  maxDesignTemperature { get; set; }
        public string  maxDesignTemperatureUnits { get; set; }
        public string  minDesignPressure { get; set; }
        public string  minDesignPressureUnits { get; set; }
        public string  minMetalWorkTempUnits { get; set; }
        public string  nationalBoardNumber { get; set; }
        /// <summary>
        /// This is the only non-string scalar in Evaporator. As a plain bool it defaults to false,
        /// so a record with this key missing reads the same as one explicitly set to false.
        /// </summary>
        public bool  nationalBoardYes { get; set; }
        public string  plateThicknessUnits { get; set; }
        public string  shellMaxAllowsPressure { get; set; }
        public string  shellMaxAllowsPressureUnits { get; set; }
        public string  shellMaxPressureUnits { get; set; }
        public string  shellMaxWorkTempUnits { get; set; }
        public string  shellMinWorkTempUnits { get; set; }
        public string  testPressureUnits { get; set; }
        public string  tubeMaxPressureUnits { get; set; }
        public string  tubeMaxWorkTempUnits { get; set; }
        public string  volPerChannelUnits { get; set; }
        /// <summary>
        /// driveType matches the key of the same name on Compressor.
        /// </summary>
        public string driveType { get; set; }
        public string tubeFinMaterial { get; set; }
        public string tubeMaterialOther { get; set; }
        public string finMaterialType { get; set; }
        public string tubeFineMaterialTypeOther { get; set; }
        public string defrostType { get; set; }
        public string designRoomTemp { get; set; }
        public string designRoomTempUnits { get; set; }
        public string normalRefrigerantTemp { get; set; }
        public string normalRefrigerantTempUnits { get; set; }
        public string designCapacity { get; set; }
        public string designCapacityUnits { get; set; }
        public string designAirFlowRate { get; set; }
        public string designAirFlowRateUnits { get; set; }
        public string totalInternalVolume { get; set; }
        public string totalInternalVolumeUnits { get; set; }
        public string manufacturer { get; set; }
        public string model { get; set; }
        public string yearManufactured { get; set; }
        public string serialNumber { get; set; }
        public string maxWorkingPress { get; set; }
        public string maxWorkingPressUnits { get; set; }
        public string maxWorkingTemp { get; set; }
        public string maxWorkingTempUnits { get; set; }
        /// <summary>
        /// The motor fields mirror Compressor's, except that there is no beltSizeUnit here, so
        /// copying motor data between the two types must handle that key separately.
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
        public string threePhase { get; set; }
        public string singlePhase { get; set; }
        

        /// <summary>
        /// Unlike pAndId it has no initializer, so it is null until assigned, and callers must
        /// check it before enumerating.
        /// </summary>
        public List<FieldModel> others { get; set; }
    }
    /// <summary>
    /// A standalone record of string identifiers; Evaporator's own pAndId is a list of plain
    /// strings, not of this type.
    /// </summary>
    public class PandID
    {
        public string id { get; set; }
        public string companyId { get; set; }
        /// <summary>
        /// pandID_id and pandID_Id below differ only in case. Each maps to its own key under exact
        /// matching, and folding them together would let one value overwrite the other.
        /// </summary>
        public string pandID_id { get; set; }
        public string pandID_MOC { get; set; }
        public string pandID_Id { get; set; }

    }
  
}
