/*
 * Records one hot work permit. It stores the date and start and stop times as strings, the work
 * area, a gas reading, and a set of checklist answers each kept as a free string. It also holds
 * the responsible person and maintenance manager by name and id, one attached document, and
 * ownership and soft-delete fields. No value is checked.
 */
using System;

namespace ZalmeDex
{
    public class HotWorkModel
    {
        public string id { get; set; }
        public string documentType => "Hot Work";
        public string permitDate { get; set; }
        public string startTime { get; set; }
        public string stopTime { get; set; }
        public string facilityName { get; set; }
        public string workArea { get; set; }
        public string monitorCalibrationDate { get; set; }
        /// <summary>
        /// A non-nullable double, so a permit with no reading recorded still reads 0 and cannot be
        /// told apart from a real zero reading.
        /// </summary>
        public double lelReading { get; set; }
        public string ammonia { get; set; }
        public string precautionsAndLimitations { get; set; }
        public string answerAreaGasTest { get; set; }
        public string answerEquipmentDepressEvacPurged { get; set; }
        public string answerLinesDissconBlindBlockedBled { get; set; }
        public string answerEquipmentIsolatedTaggedLocked { get; set; }
        public string answerCanEquipmentTakenAwayFromOthers { get; set; }
        public string answerSourcesOfCombustionProtected { get; set; }
        public string answerSurroundingConditionsAdaquate { get; set; }
        public string answerCareTakenToCollectSparks { get; set; }
        public string answerEstinguishersAvailable { get; set; }
        public string answerFRCRequired { get; set; }
        public string answerFireDetectionMonitorsBypassed { get; set; }
        public string answerContinuousGasMonitoringRequired { get; set; }
        public string answerPersonalConcornedNotified { get; set; }
        public string answerFirePreventionProtectionImplemented { get; set; }
        public string personResponsible { get; set; }
        public string personResponsibleId { get; set; }
        public string maintenanceManager { get; set; }
        public string maintenanceManagerId { get; set; }
        /// <summary>
        /// A single attachment that starts as an empty FilesModel, so document is not null on a new
        /// permit, though every field inside it is.
        /// </summary>
        public FilesModel document { get; set; } = new FilesModel();
        public string createdBy { get; set; }
        public string dateCreated { get; set; }
        public string updatedBy { get; set; }
        public string dateUpdated { get; set; }
        public string userId { get; set; }
        public string companyId { get; set; }
        public string facilityId { get; set; }
        public string unitId { get; set; }
        public bool? isDeleted { get; set; }
        public string deletedBy { get; set; }
        /// <summary>
        /// A nullable DateTime, while dateCreated and dateUpdated on this class are strings.
        /// </summary>
        public DateTime? dateDeleted { get; set; }
    }
}
