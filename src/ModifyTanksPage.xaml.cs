/*
 * Holds one tank's data as settable string properties plus two lists: identity, type and service
 * choices, build details, size, design conditions and data-plate text. Nothing here validates or
 * converts values.
 */
using ZalmeDex.Services;
using Rg.Plugins.Popup.Services;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ZalmeDex
{
    public class Tanks
    {
        public string companyId { get; set; }
        public string moc { get; set; }
        public string tagNo { get; set; }
        public string text { get; set; }
        public string type { get; set; }
        public string otherType { get; set; }
        public string manufacture { get; set; }
        public string yearBuilt { get; set; }
        public string serialnumber { get; set; }
        public string dataPlate { get; set; }
        public string dateplatetext { get; set; }
        /// <summary>
        /// capacity and desCapacity are separate properties, each with its own units string.
        /// </summary>
        public string capacity { get; set; }
        public string capacityUnits { get; set; }
        public string diameter { get; set; }
        public string diameterUnits { get; set; }
        public string height { get; set; }
        public string heightUnits { get; set; }
        public string designCode { get; set; }
        public string contractNo { get; set; }
        public string service { get; set; }
        public string otherService { get; set; }
        public string desPressure { get; set; }
        /// <summary>
        /// Units here end in Unit (desPressureUnit, desTempUnit, minDesignTemperatureUnit) while
        /// others end in Units, so name-based mapping must match each spelling exactly.
        /// </summary>
        public string desPressureUnit { get; set; }
        public string desTemp { get; set; }
        public string desTempUnit { get; set; }
        public string desCapacity { get; set; }
        public string desCapacityUnits { get; set; }
        public string minDesignTemperature { get; set; }
        public string minDesignTemperatureUnit { get; set; }
        public string minDesignPressure { get; set; }
        public string minDesignPressureUnit { get; set; }
        /// <summary>
        /// Null until a list is assigned, since there is no initializer.
        /// </summary>
        public List<FieldModel> others { get; set; }

        /// <summary>
        /// Empty from construction, so entries can be appended directly.
        /// </summary>
        public List<string> pAndId { get; set; } = new List<string>();
    }
}
