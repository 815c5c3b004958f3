/*
 * Holds one fan's data as plain settable properties: the fan's speed, capacity, velocity and
 * pressure, gear details, drive and belt, and the motor nameplate and electrical ratings. Each
 * property except others is a string, so yes/no choices such as gearYes, sailSwitchYes,
 * singlePhase and threePhase hold text rather than booleans, and units sit in separate strings.
 */
using ZalmeDex.Services;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ZalmeDex
{
    public class Fan
    {
        public string moc { get; set; }
        public string tagNo { get; set; }
        public string fanSpeed { get; set; }
        public string fanSpeedUnits { get; set; }
        public string fanCapacity { get; set; }
        public string fanCapacityUnits { get; set; }
        public string fanOutputVelocity { get; set; }
        public string fanOutputVelocityUnits { get; set; }
        public string futputDirection { get; set; }
        public string staticPressure { get; set; }
        public string staticPressureUnits { get; set; }
        public string gearRatio { get; set; }
        public string gearMake { get; set; }
        public string gearModel { get; set; }
        public string gearSerialNumber { get; set; }
        public string gearYes { get; set; }
        public string driveType { get; set; }
        public string text { get; set; }
        public string model { get; set; }
        public string manufacturer { get; set; }
        public string yearManufactured { get; set; }
        public string srNo { get; set; }
        public string framesize { get; set; }
        public string Type { get; set; }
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
        public string sones { get; set; }
        public string sonesUnit { get; set; }
        public string beltSize { get; set; }
        /// <summary>
        /// singlePhase and threePhase are independent strings, so nothing here stops both, or
        /// neither, from being set.
        /// </summary>
        public string singlePhase { get; set; }
        public string threePhase { get; set; }
        public string airVelocity { get; set; }
        public string airVelocityUnit { get; set; }
        public string sailSwitchYes { get; set; }
        /// <summary>
        /// The only list on Fan; it has no initializer, so it is null on a new instance until a
        /// list is assigned, and unlike AirHandler, Pump and the other equipment classes, Fan has
        /// no pAndId property.
        /// </summary>
        public List<FieldModel> others { get; set; }
    }
}
