/*
 * Holds one heat exchanger's data as a single flat set of settable properties covering several
 * exchanger kinds: a general and plate-type block, then evaporator, air-cooled condenser and
 * direct condenser blocks whose fields often repeat a general field under a prefix such as evp_,
 * air_ or dp_. Nothing in the class links these blocks or picks one, so each prefixed property is
 * stored on its own, and a value written to manufacture never shows up in evp_manufacture. Values
 * and units are strings, and the two bool properties default to false.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZalmeDex.Services;
using Rg.Plugins.Popup.Services;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ZalmeDex
{
    public class HeatExchanger
    {
        public string tagNo { get; set; }
        public string text { get; set; }
        public string type { get; set; }
        public string moc { get; set; }
        public string appType { get; set; }
        public string tubeMaterial { get; set; }
        public string materialType { get; set; }
        /// <summary>
        /// tubeOd holds the number as text and tubeOdUnits holds its unit; nothing converts or
        /// validates either, so "25" with "mm" is stored exactly as given.
        /// </summary>
        public string tubeOd { get; set; }
        public string tubeOdUnits { get; set; }
        public string tubeNumbers { get; set; }
        public string tubeVol { get; set; }
        public string tubeVolUnits { get; set; }
        public string tubeMedium { get; set; }
        public string shellMedium { get; set; }

        public string designCapacity { get; set; }
        public string designCapacityUnits { get; set; }
        public string heatTransfer { get; set; }
        public string heatTransferUnits { get; set; }

        public string manufacture { get; set; }
        public string model { get; set; }

        public string yearManufactured { get; set; }
        public string srNo { get; set; }
        //Design parameters
        public string tubeSideMawp { get; set; }
        /// <summary>
        /// The minimum bound and its unit, tubeSideMawpUnitsMin, are separate from tubeSideMawp,
        /// whose own unit property, tubeSideMawpUnits, is declared further down under the
        /// evaporator heading.
        /// </summary>
        public string tubeSideMawpMin { get; set; }
        public string tubeSideMawpUnitsMin { get; set; }
        /// <summary>
        /// Shell-side bounds follow the same pattern of value, Units, Min and UnitsMin, four
        /// strings per quantity; the shell names use upper-case MAWP and MAWT while the tube names
        /// use Mawp and Mawt, and code that looks properties up by name must match that case.
        /// </summary>
        public string shellMAWP { get; set; }
        public string shellMAWPUnits { get; set; }
        public string shellMAWPMin { get; set; }
        public string shellMAWPUnitsMin { get; set; }
        public string shellMAWT { get; set; }
        public string shellMAWTUnits { get; set; }
        public string shellMAWTMin { get; set; }
        public string shellMAWTUnitsMin { get; set; }
        public string tubeSideMawt { get; set; }
        public string tubeSideMawtUnits { get; set; }
        public string tubeSideMawtMin { get; set; }
        public string tubeSideMawtUnitsMin { get; set; }
        /// <summary>
        /// testPressure and testTemperature have shell counterparts with a shell prefix, and both
        /// sets are independent strings with their own units.
        /// </summary>
        public string testPressure { get; set; }
        public string testPressureUnits { get; set; }
        public string shelltestPressure { get; set; }
        public string shelltestPressureUnits { get; set; }
        public string testTemperature { get; set; }
        public string testTemperatureUnits { get; set; }
        public string shelltestTemperature { get; set; }
        public string shelltestTemperatureUnits { get; set; }
        /// <summary>
        /// nationalBoardYes is a string, while the direct-condenser dp_nationalBoardYes is a bool,
        /// so code copying one to the other has to convert between text and true/false.
        /// </summary>
        public string nationalBoardYes { get; set; }
        public string nationalBoardNumer { get; set; }

        //operational parameters
        public string maxWorkPressure { get; set; }
        public string maxWorkPressureUnits { get; set; }
        public string maxOpPressure { get; set; }
        public string maxOpPressureUnits { get; set; }

        /// <summary>
        /// Primary and secondary medium each have an Other companion string, and the class does not
        /// require the companion to be filled when the main choice is set.
        /// </summary>
        public string primaySideMedium { get; set; }
        public string primaySideOtherMedium { get; set; }
        public string secondarySideMedium { get; set; }
        public string secondarySideOtherMedium { get; set; }

        public string heatTransferArea { get; set; }
        public string heatTransferAreaUnits { get; set; }

        /// <summary>
        /// Plate counts are strings, so comparing installedPlateNo with maxPlatesNo needs parsing
        /// first; compared as text, "9" sorts after "12".
        /// </summary>
        public string maxPlatesNo { get; set; }
        public string installedPlateNo { get; set; }

        public string volumeChannel { get; set; }
        public string volumeChannelUnits { get; set; }

        public string primarySideVol { get; set; }
        public string primarySideVolUnits { get; set; }
        public string secSideVol { get; set; }
        public string secSideVolUnits { get; set; }
        public string connType { get; set; }
        public string plateMaterial { get; set; }
        public string plateMaterialType { get; set; }
        public string plateThickness { get; set; }
        public string plateThicknessUnits { get; set; }
        public string gasketType { get; set; }
        public string gasketMaterial { get; set; }
        public string designHeatCoolCapacity { get; set; }
        public string designHeatCoolCapacityUnits { get; set; }

        //=======Evaporator Entries=======
        public string tubeSideMawpUnits { get; set; }
        /// <summary>
        /// The audit fields, including the dates and isDeleted, are strings, so no date format or
        /// true/false value is enforced.
        /// </summary>
        public string createdBy { get; set; }
        public string dateCreated { get; set; }
        public string updatedBy { get; set; }
        public string dateUpdated { get; set; }
        public string isDeleted { get; set; }
        public string deletedBy { get; set; }
        public string dateDeleted { get; set; }
        public string parentid { get; set; }
        public string childid { get; set; }
        /// <summary>
        /// A bool, so it reads false when it is never set, which cannot be told apart from an
        /// explicit false.
        /// </summary>
        public bool isMOCclosed { get; set; }
        public string isAddEditDel { get; set; }
        /// <summary>
        /// The evaporator's own manufacturer, serial number, year and code, independent of
        /// manufacture, srNo and yearManufactured above.
        /// </summary>
        public string evp_manufacture { get; set; }
        public string evp_serialNumber { get; set; }
        public string evp_yearManufactured { get; set; }
        public string evp_desCode { get; set; }

        public string shellMaxAllowedPressure { get; set; }
        public string shellMaxAllowedPressureUnits { get; set; }
        public string shellMinWorkTemp { get; set; }
        public string shellMinWorkTempUnits { get; set; }
        public string jackMaxAllowedPressure { get; set; }
        public string jackMaxAllowedPressureUnits { get; set; }
        public string minMetalWorkTemp { get; set; }
        public string minMetalWorkTempUnits { get; set; }
        public string refrigerateMass { get; set; }
        public string heatCapacity { get; set; }
        public string heatCapUnit { get; set; }
        public string heatArea { get; set; }
        public string heatAreaUnits { get; set; }

        //==========Evaporator and Air Cooled Condensor Entries==========
        public string air_manufacture { get; set; }
        public string air_model { get; set; }
        public string air_yearManufactured { get; set; }
        public string air_serialNumber { get; set; }
        public string maxDesignPressure { get; set; }
        public string maxDesignPressureUnits { get; set; }
        public string air_desCode { get; set; }
        /// <summary>
        /// beltSize, driveType, singlePhase, threePhase, frequency and frequencyUnit carry no
        /// prefix even though they sit in the air-cooled block, so the class has one of each, not
        /// one per block.
        /// </summary>
        public string beltSize { get; set; }
        public string designAirCapacity { get; set; }
        public string designAirCapacityUnits { get; set; }
        public string designHeatRejectCapacity { get; set; }
        public string designHeatRejectCapacityUnits { get; set; }
        public string motorFrameSize { get; set; }
        public string air_motar_type { get; set; }
        public string air_speed { get; set; }
        public string air_speedUnit { get; set; }
        public string fanRotDir { get; set; }
        public string driveType { get; set; }
        public string air_power { get; set; }
        public string air_powerUnit { get; set; }
        public string air_voltage { get; set; }
        public string air_voltageUnit { get; set; }
        public string air_fullLoadAmps { get; set; }
        public string air_fullLoadAmpsUnit { get; set; }
        public string singlePhase { get; set; }
        public string threePhase { get; set; }
        public string frequency { get; set; }
        public string frequencyUnit { get; set; }

        public string coilTubeMat { get; set; }
        public string coilFinMat { get; set; }

        public string refCapacity { get; set; }
        public string refCapacityUnit { get; set; }
        public string coilTubeVol { get; set; }
        public string coilTubeVolumeUnit { get; set; }

        //==========Evaporator and Direct Condensor Entries==============
        public string dp_manufacture { get; set; }
        public string dp_serialNumber { get; set; }
        public string dp_yearManufactured { get; set; }
        public string dp_desCode { get; set; }
        /// <summary>
        /// Maximum pressure and working temperature are split into shell and tube variants, each a
        /// value string with its own Units string.
        /// </summary>
        public string shellMaxPressure { get; set; }
        public string shellMaxPressureUnits { get; set; }
        public string tubeMaxPressure { get; set; }
        public string tubeMaxPressureUnits { get; set; }
        public string shellMaxWorkTemp { get; set; }
        public string shellMaxWorkTempUnits { get; set; }
        public string tubeMaxWorkTemp { get; set; }
        public string tubeMaxWorkTempUnits { get; set; }

        public string dp_testPressure { get; set; }
        public string dp_testPressureUnits { get; set; }
        public string dp_testType { get; set; }
        public string dp_testTemp { get; set; }
        public string dp_testTempUnits { get; set; }
        /// <summary>
        /// Unlike the string nationalBoardYes, this is a bool and defaults to false; its companion
        /// number, dp_natinalBoardNumber, is a string.
        /// </summary>
        public bool dp_nationalBoardYes { get; set; }
        public string dp_natinalBoardNumber { get; set; }

        public string noOfTubes { get; set; }
        public string tubeDiameter { get; set; }
        public string tubeDiameterUnit { get; set; }

        /// <summary>
        /// Tube count, diameter and length are all strings, with units only on diameter and length.
        /// </summary>
        public string tubeLength { get; set; }
        public string tubeLengthUnit { get; set; }
        public string dp_refrigerateMass { get; set; }
        public string dp_refrigerateMassUnit { get; set; }
        public string dp_tubeVolume { get; set; }
        public string dp_tubeVolumeUnit { get; set; }
        public string dp_tubeMedium { get; set; }
        public string dp_shellMedium { get; set; }
        public string dp_heatCapacity { get; set; }
        public string dp_heatCapacityUnit { get; set; }
        public string dp_heatArea { get; set; }
        public string dp_heatAreaUnits { get; set; }
        public string tubeFineMaterial { get; set; }
        public string tubeMaterialOther { get; set; }
        public string shellMaterial { get; set; }

        /// <summary>
        /// No initializer, so it is null until assigned.
        /// </summary>
        public List<FieldModel> others { get; set; }
        /// <summary>
        /// Starts empty, so entries can be appended without creating a list first.
        /// </summary>
        public List<string> pAndId { get; set; } = new List<string>();   
    }
}
