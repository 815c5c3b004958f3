/*
 * Holds one pump's data as a flat set of settable properties: identification and service, design
 * and operating conditions, materials and seal parts, the pump and gear nameplates, and the motor
 * nameplate and electrical ratings. Each property except the two lists is a string, so numbers,
 * dates and yes/no choices are kept as text, and measured values have separate units strings
 * beside them. Nothing here validates, converts or relates one field to another.
 */
using ZalmeDex.Services;
using Rg.Plugins.Popup.Services;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ZalmeDex
{
    public class Pump
    {
        public string moc { get; set; }
        public string tagNo { get; set; }
        /// <summary>
        /// type and otherType are separate strings, and the class neither clears nor requires
        /// otherType based on type; service and otherService behave the same way.
        /// </summary>
        public string type { get; set; }
        public string otherType { get; set; }
        public string service { get; set; }
        public string location { get; set; }
        public string otherService { get; set; }
        public string motiveDriver { get; set; }
        public string text { get; set; }
        public string driveType { get; set; }
        public string operatingSpeed { get; set; }
        public string operatingUnits { get; set; }
        public string designCapacity { get; set; }
        public string designCapacityUnits { get; set; }
        public string head { get; set; }
        public string headUnit { get; set; }
        /// <summary>
        /// Minimum and maximum process temperatures are independent strings, so nothing ensures the
        /// minimum is below the maximum; "-5" and "40" only compare as numbers after parsing.
        /// </summary>
        public string minProcessTemp { get; set; }
        public string minProcessTempUnits { get; set; }
        public string maxProcessTemp { get; set; }
        public string maxProcessTempUnits { get; set; }
        public string maxProcessPress { get; set; }
        public string maxProcessPressUnits { get; set; }
        public string typeofMinFlowBypass { get; set; }
        public string outlet { get; set; }
        public string outletUnits { get; set; }
        public string inlet { get; set; }
        public string inletUnits { get; set; }
        public string maxOpTemp { get; set; }
        public string maxOpTempUnits { get; set; }
        public string desCode { get; set; }
        public string connType { get; set; }
        public string dutyFlow { get; set; }
        public string dutyFlowUnit { get; set; }
        public string viscosity { get; set; }
        public string viscosityUnits { get; set; }
        public string suctionPressure { get; set; }
        public string suctionPressureUnits { get; set; }
        public string opTemp { get; set; }
        public string opTempUnits { get; set; }
        public string specGravity { get; set; }
        /// <summary>
        /// maxPressure, maxProcessPress and maxWorkPress are distinct properties, and setting one
        /// never fills another.
        /// </summary>
        public string maxPressure { get; set; }
        public string maxPressureUnits { get; set; }
        public string minDesignTemperature { get; set; }
        public string minDesignTemperatureUnits { get; set; }
        public string minDesignPressure { get; set; }
        public string minDesignPressureUnits { get; set; }
        public string impeller { get; set; }
        public string shaftSleeve { get; set; }
        public string casing { get; set; }
        public string stubShaft { get; set; }
        public string flushLine { get; set; }
        public string sealType { get; set; }
        public string manCode { get; set; }
        public string springs { get; set; }
        public string rotatingHW { get; set; }
        public string rotatingFace { get; set; }
        public string statSeat { get; set; }
        public string statSeal { get; set; }
        /// <summary>
        /// Pump nameplate fields; the motor has its own set further down with a Motor suffix, and
        /// the class does not copy values between the two.
        /// </summary>
        public string manufacture { get; set; }
        public string model { get; set; }
        public string yearManufactured { get; set; }
        public string serialNumber { get; set; }
        public string maxWorkPress { get; set; }
        public string maxWorkPressUnits { get; set; }
        public string maxWorkTemp { get; set; }
        public string maxWorkTempUnits { get; set; }
        public string maxSpeed { get; set; }
        public string maxSpeedUnits { get; set; }
        /// <summary>
        /// clockDir and counterclockDir are two independent strings rather than one choice, so both
        /// or neither can be set.
        /// </summary>
        public string clockDir { get; set; }
        public string counterclockDir { get; set; }
        public string maxOilTemp { get; set; }
        public string maxOilTempUnits { get; set; }
        /// <summary>
        /// gearYes is text, and the gear make, ratio, model and serial number are kept whether or
        /// not it is set.
        /// </summary>
        public string gearYes { get; set; }
        public string gearMake { get; set; }
        public string gearRatio { get; set; }
        public string gearModel { get; set; }
        public string gearSerialNumber { get; set; }
        public string invType { get; set; }
        /// <summary>
        /// A string, so its date format is whatever the writer used.
        /// </summary>
        public string lastOverHaul { get; set; }
        public string manufactureMotor { get; set; }
        public string modelMotor { get; set; }
        public string yearManufacturedMotor { get; set; }
        public string serialNumberMotor { get; set; }
        public string frameSize { get; set; }
        public string mtype { get; set; }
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
        /// <summary>
        /// singlePhase and threePhase are separate strings, with no rule keeping them exclusive.
        /// </summary>
        public string singlePhase { get; set; }
        public string threePhase { get; set; }
        /// <summary>
        /// No initializer, so it is null on a new Pump until a list is assigned.
        /// </summary>
        public List<FieldModel> others { get; set; }

        /// <summary>
        /// Starts as an empty list, so entries can be added without creating one.
        /// </summary>
        public List<string> pAndId { get; set; } = new List<string>();
    }
}
