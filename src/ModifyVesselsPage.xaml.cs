/*
 * Holds one vessel's data as settable string properties plus two lists: identity, service choices,
 * nameplate, tube and shell pressure limits, test conditions, design capacity, national board
 * details and corrosion allowance. Nothing in it validates or converts values.
 */
using Newtonsoft.Json;
using ZalmeDex.Services;
using Rg.Plugins.Popup.Services;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ZalmeDex
{
    public class Vessels
    {
        public string moc { get; set; }
        public string tagNo { get; set; }
        public string text { get; set; }
        public string service { get; set; }
        public string serviceOther { get; set; }
        public string serviceTypeOther { get; set; }
        public string serviceType { get; set; }
        public string manufacturer { get; set; }
        public string desCode { get; set; }
        public string model { get; set; }
        public string yearManufactured { get; set; }
        public string srNo { get; set; }
        public string tubeSideMawp { get; set; }
        public string tubeSideMawpUnits { get; set; }
        public string shellSideMawp { get; set; }
        public string shellSideMawpUnits { get; set; }
        public string testPressure { get; set; }
        public string testPressureUnits { get; set; }
        public string testTemperature { get; set; }
        public string testTemperatureUnits { get; set; }
        public string designCapacity { get; set; }
        public string designCapacityUnits { get; set; }
        /// <summary>
        /// nationalBoardYes is text, not a bool, so any yes/no wording is stored as given, and
        /// nationalBoardNumber is kept whether or not it is set.
        /// </summary>
        public string nationalBoardYes { get; set; }
        public string nationalBoardNumber { get; set; }
        public string visualLiquidIndicator { get; set; }
        public string corrisionallowance { get; set; }
        /// <summary>
        /// This units property is all lower case, unlike the others, so name-based lookups must
        /// match it exactly.
        /// </summary>
        public string corrisionallowanceunits { get; set; }
        public string field { get; set; }
        public List<FieldModel> others { get; set; }


        public List<string> pAndId { get; set; } = new List<string>();
    }
}
