/*
 * Holds one detector's data as settable properties with no behavior: identity, service and sensor
 * details, each measured value beside its own units string, and two list properties.
 */
using ZalmeDex.Services;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ZalmeDex
{
    public class Detector
    {
        public string moc { get; set; }
        public string tagNo { get; set; }
        /// <summary>
        /// Capitalized Type is the property name, so code that reads it by name must use this exact
        /// case.
        /// </summary>
        public string Type { get; set; }
        public string service { get; set; }
        public string serviceOther { get; set; }
        public string text { get; set; }
        public string serialNumber { get; set; }
        public string modelno { get; set; }
        public string supplyPower { get; set; }
        public string supplyPowerUnits { get; set; }
        public string opSignal { get; set; }
        public string opSignalUnits { get; set; }
        public string sensorType { get; set; }
        public string sensorTypeUnits { get; set; }
        public string sensorRange { get; set; }
        public string sensorRangeUnits { get; set; }
        public string calibrationRange { get; set; }
        public string calibrationRangeUnits { get; set; }
        public string maxTemp { get; set; }
        public string maxTempUnits { get; set; }
        public string minTemp { get; set; }
        public string minTempUnits { get; set; }
        /// <summary>
        /// Null until assigned, since it has no initializer.
        /// </summary>
        public List<FieldModel> others { get; set; }
        /// <summary>
        /// Initialized empty, so adding entries never needs a null check first, while others does.
        /// </summary>
        public List<string> pAndId { get; set; } = new List<string>();
    }
}
