/*
 * Holds one instrument's record as settable properties: company, facility and document references,
 * identification, service and type choices, the equipment it sits on, connection details, ranges,
 * ratings and data-plate details. Each property except the two lists is a string, including file
 * and imgInstruments, so the class holds whatever text is put in them and does no loading or
 * parsing.
 */
using ZalmeDex.Services;
using Rg.Plugins.Popup.Services;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ZalmeDex
{
    public class Instruments
    {
        public string companyId { get; set; }
        public string documentType { get; set; }
        public string facilityId { get; set; }
        public string file { get; set; }
        public string srNo { get; set; }
        public string moc { get; set; }
        public string tagNo { get; set; }
        public string description { get; set; }
        public string serviceOther { get; set; }
        public string service { get; set; }
        public string type { get; set; }
        /// <summary>
        /// otherType and othertype, declared further down, are distinct properties because C# names
        /// are case-sensitive, so writing one leaves the other untouched.
        /// </summary>
        public string otherType { get; set; }
        public string otherunit { get; set; }
        public string manufacture { get; set; }
        /// <summary>
        /// equipment and equipments are separate properties with separate values.
        /// </summary>
        public string equipment { get; set; }
        public string equipments { get; set; }
        public string eqpTagNo { get; set; }
        public string model { get; set; }
        public string serialno { get; set; }
        public string conSize { get; set; }
        public string conSizeUnits { get; set; }
        public string conType { get; set; }
        public string conTypeUnits { get; set; }
        public string conTypeOther { get; set; }
        public string deviceRange { get; set; }
        public string deviceRangeUnits { get; set; }
        public string caliRange { get; set; }
        public string caliRangeUnits { get; set; }
        public string materialconstr { get; set; }
        public string burstPressure { get; set; }
        public string burstPressureUnits { get; set; }
        public string safeWrkPressure { get; set; }
        public string safeWrkPressureUnits { get; set; }
        public string safeWrktemperature { get; set; }
        public string safeWrktemperatureUnits { get; set; }
        public string supplyPower { get; set; }
        public string supplyPowerUnits { get; set; }
        public string opSignal { get; set; }
        public string opSignalUnits { get; set; }
        public string othertype { get; set; }
        public string dataPlate { get; set; }
        public string dataPlatetext { get; set; }
        public string imgInstruments { get; set; }
        /// <summary>
        /// Null on a new instance, as it has no initializer.
        /// </summary>
        public List<FieldModel> others { get; set; }


        /// <summary>
        /// Initialized empty, so callers can add entries without a null check.
        /// </summary>
        public List<string> pAndId { get; set; } = new List<string>();
    }
}
