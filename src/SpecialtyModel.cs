/*
 * Defines a specialty equipment item, the FieldModel name and value pair that the equipment
 * records share, and five log records for secondary media, refrigeration oil, lubrication oil,
 * refrigerant and refrigerant samples. Each item and log exposes a read-only documentType
 * returning a fixed string, which tags the record's kind when it is written out. Each also carries
 * user, company, facility and unit identifiers, nullable deletion fields and a files list. Log
 * records reference their equipment through eqpTagNo and eqpid and keep dates as strings, except
 * dateDeleted.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ZalmeDex
{
    /// <summary>
    /// Unlike the equipment classes, this item carries its own owner identifiers and a files list
    /// alongside the shared pAndId and others fields.
    /// </summary>
    public class SpecialtyItem
    {

        /// <summary>
        /// Getter-only, so the value is always "Specialty". Json.NET writes it out but has no
        /// setter to call, so any documentType in incoming JSON is dropped.
        /// </summary>
        public string documentType
        {
            get
            {
                return "Specialty";
            }
        }

        /// <summary>
        /// This is a nullable Guid rather than the string ids that the log models use, so an
        /// incoming id must parse as a Guid to be stored.
        /// </summary>
        public Nullable<Guid> id { get; set; }
        public string userId { get; set; }
        public string companyId { get; set; }
        public string facilityId { get; set; }
        public string unitId { get; set; }
        public string otherService { get; set; }
        public string tagNo { get; set; }
        public string moc { get; set; }
        public string genDescription { get; set; }
        public string service { get; set; }
        public List<string> pAndId { get; set; } = new List<string>();
        public List<FieldModel> others { get; set; }
        /// <summary>
        /// files and pAndId start empty, while others has no initializer and is null until
        /// assigned.
        /// </summary>
        public List<FilesModel> files { get; set; } = new List<FilesModel>();
        /// <summary>
        /// All three deletion fields are nullable, so an unset isDeleted is null, which is distinct
        /// from false in any check against it.
        /// </summary>
        public Nullable<bool> isDeleted { get; set; }
        public string deletedBy { get; set; }
        public Nullable<DateTime> dateDeleted { get; set; }

    }
    /// <summary>
    /// A name and value pair used by the others lists of Compressor, Evaporator and SpecialtyItem;
    /// nothing prevents two entries with the same fieldname.
    /// </summary>
    public class FieldModel
    {
        public string value { get; set; }
        public string fieldname { get; set; }
    }
    public class SecondaryMediaLogsModel
    {
        public string id { get; set; }
        /// <summary>
        /// Expression-bodied, so, like SpecialtyItem.documentType, it is fixed and never read from
        /// input.
        /// </summary>
        public string documentType => "SecondaryMediaLogs";
        public string typefluid { get; set; }
        public string eqpTagNo { get; set; }
        public string eqpid { get; set; }
        public string action { get; set; }
        public string quantity { get; set; }
        public string ph { get; set; }
        public string composition { get; set; }
        public string specificgravity { get; set; }
        public string freezepoint { get; set; }
        public string date { get; set; }
        public string createdBy { get; set; }
        /// <summary>
        /// This field is named createdDate here, while the other log models use dateCreated, so
        /// code shared across logs must read each one by its own key.
        /// </summary>
        public string createdDate { get; set; }
        public string updatedBy { get; set; }
        public string dateUpdated { get; set; }
        public Nullable<DateTime> dateDeleted { get; set; }
        public string deletedBy { get; set; }
        public Nullable<bool> isDeleted { get; set; }
        public string userId { get; set; }
        public string companyId { get; set; }
        public string facilityId { get; set; }
        public string unitId { get; set; }
        /// <summary>
        /// channels is one string, not a list.
        /// </summary>
        public string channels { get; set; }
        public List<FilesModel> files { get; set; } = new List<FilesModel>();
    }

    public class RefrigerationOilLogsModel

    {
        public string id { get; set; }
        public string documentType => "RefrigerationOilLogs";
        public string typeoil { get; set; }
        public string eqpTagNo { get; set; }
        public string eqpid { get; set; }
        public string action { get; set; }
        public string quantity { get; set; }
        public string date { get; set; }
        public string createdBy { get; set; }
        public string dateCreated { get; set; }
        public string updatedBy { get; set; }
        public string dateUpdated { get; set; }
        public Nullable<DateTime> dateDeleted { get; set; }
        public string deletedBy { get; set; }
        public Nullable<bool> isDeleted { get; set; }
        public string userId { get; set; }
        public string companyId { get; set; }
        public string facilityId { get; set; }

        public string unitId { get; set; }

        /// <summary>
        /// UnitName appears only on this log model, next to unitId.
        /// </summary>
        public string UnitName { get; set; }
        public string channels { get; set; }

        public List<FilesModel> files { get; set; } = new List<FilesModel>();
    }
    public class LubricationOilModel

    {
        public string id { get; set; }
        public string documentType => "LubricationOilLogs";
        public string typeoil { get; set; }
        public string eqpTagNo { get; set; }
        public string eqpid { get; set; }
        public string action { get; set; }
        public string quantity { get; set; }
        public string date { get; set; }
        public string createdBy { get; set; }
        public string dateCreated { get; set; }
        public string updatedBy { get; set; }
        public string dateUpdated { get; set; }
        public Nullable<DateTime> dateDeleted { get; set; }
        public string deletedBy { get; set; }
        public Nullable<bool> isDeleted { get; set; }
        public string userId { get; set; }
        public string companyId { get; set; }
        public string facilityId { get; set; }

        public string unitId { get; set; }
        public string channels { get; set; }

        public List<FilesModel> files { get; set; } = new List<FilesModel>();
    }

    public class RefrigerantModel

    {
        public string id { get; set; }
        public string documentType => "RefrigerantLogs";
        public string refrigerant { get; set; }
        public string eqpTagNo { get; set; }
        public string eqpid { get; set; }
        public string action { get; set; }
        public string quantity { get; set; }
        public string date { get; set; }
        public string createdBy { get; set; }
        public string dateCreated { get; set; }
        public string updatedBy { get; set; }
        public string dateUpdated { get; set; }
        public Nullable<DateTime> dateDeleted { get; set; }
        public string deletedBy { get; set; }
        public Nullable<bool> isDeleted { get; set; }
        public string userId { get; set; }
        public string companyId { get; set; }
        public string facilityId { get; set; }

        public string unitId { get; set; }
        public string channels { get; set; }
        public List<FilesModel> files { get; set; } = new List<FilesModel>();
    }
    /// <summary>
    /// This model has no action or quantity; it records sample size, colour, contamination and
    /// percentage impurity instead, all as strings.
    /// </summary>
    public class RefrigerantSampleModel

    {
        public string id { get; set; }
        public string documentType => "RefrigerantSampleLogs";
        public string eqpTagNo { get; set; }
        public string eqpid { get; set; }
        public string samplesize { get; set; }
        public string colorimpurity { get; set; }
        public string contamination { get; set; }
        public string percentageimpurity { get; set; }
        public string date { get; set; }
        public string createdBy { get; set; }
        public string dateCreated { get; set; }
        public string updatedBy { get; set; }
        public string dateUpdated { get; set; }
        public Nullable<DateTime> dateDeleted { get; set; }
        public string deletedBy { get; set; }
        public Nullable<bool> isDeleted { get; set; }
        public string userId { get; set; }
        public string companyId { get; set; }
        public string facilityId { get; set; }

        public string unitId { get; set; }
        public string channels { get; set; }
        public List<FilesModel> files { get; set; } = new List<FilesModel>();
    }
}
