/*
 * Holds one valve's data as settable string properties plus two lists: identity, service and type,
 * size and connection, materials, safe working limits and signal details, with each unit in its
 * own string.
 */
using ZalmeDex.Services;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ZalmeDex
{
    public class Valves
    {
        public string moc { get; set; }
        public string tagNo { get; set; }
        public string service { get; set; }
        public string serviceOther { get; set; }
        /// <summary>
        /// Capitalized Type, so lookups by name must use this case.
        /// </summary>
        public string Type { get; set; }
        public string text { get; set; }
        public string model { get; set; }
        public string manufacturer { get; set; }
        public string size { get; set; }
        public string sizeUnits { get; set; }
        public string connectionType { get; set; }
        public string bodyMaterialConstruction { get; set; }
        public string sealMaterial { get; set; }
        public string sealMaterialOther { get; set; }
        public string safeWrkPressure { get; set; }
        public string safeWrkPressureUnits { get; set; }
        public string safeWrktemperature { get; set; }
        public string safeWrktemperatureUnits { get; set; }
        public string supplyVoltage { get; set; }
        public string supplyVoltageUnits { get; set; }
        public string opSignal { get; set; }
        public string opSignalUnits { get; set; }
        /// <summary>
        /// others starts null while pAndId starts empty, so only pAndId can be added to right after
        /// construction.
        /// </summary>
        public List<FieldModel> others { get; set; }

        public List<string> pAndId { get; set; } = new List<string>();
    }
}
