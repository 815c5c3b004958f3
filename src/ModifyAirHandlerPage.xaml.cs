/*
 * Holds one air handler's data as plain settable properties with no logic of its own:
 * identification, refrigerant and heating choices, the unit's nameplate and ratings, and the
 * motor's nameplate and electrical ratings. Each property except the two lists is a string, so
 * numbers and yes/no choices are kept as text and units sit in their own strings. Nothing here
 * parses, checks or converts a value.
 */
using ZalmeDex.Services;
using Rg.Plugins.Popup.Services;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ZalmeDex
{
    public class AirHandler
    {
        public string moc { get; set; }
        public string tagNo { get; set; }
        public string application { get; set; }
        public string refrigerantType { get; set; }
        public string refrigerantTypeOther { get; set; }
        public string heatingTypeOther { get; set; }
        public string heatingType { get; set; }
        public string driveType { get; set; }
        public string text { get; set; }
        public string beltSize { get; set; }
        public string manufacturer { get; set; }
        public string model { get; set; }
        public string yearManufactured { get; set; }
        public string serialNumber { get; set; }
        public string maxWorkPress { get; set; }
        public string maxWorkPressUnits { get; set; }
        public string maxWorkTemp { get; set; }
        public string maxWorkTempUnits { get; set; }
        public string deforestType { get; set; }
        public string designCapacity { get; set; }
        public string designAirFlow { get; set; }
        public string totalInternalValume { get; set; }
        public string totalInternalVolUnits { get; set; }
        public string maxHeatInput { get; set; }
        public string maxHeatInputUnits { get; set; }
        /// <summary>
        /// The motor's nameplate values are separate from the unit's own manufacturer, model,
        /// yearManufactured and serialNumber, so setting one set leaves the other unchanged.
        /// </summary>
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
        public string threePhase { get; set; }
        public string singlePhase { get; set; }
        /// <summary>
        /// Has no initializer, so it is null on a new instance, and code that adds to it must
        /// assign a list first.
        /// </summary>
        public List<FieldModel> others { get; set; }


        /// <summary>
        /// Starts as an empty list, unlike others, so entries can be added straight away; assigning
        /// a new list replaces it.
        /// </summary>
        public List<string> pAndId { get; set; } = new List<string>();
    }
}
