/*
 * Describes a relief system record and the two small entry types it lists, protected equipment and
 * selected pnids. ReliefSystemItem carries identity and ownership ids, a fixed documentType of
 * "ReliefSystem", and device data held mostly as strings, each paired with a separate units
 * string. It also holds deletion fields, channels, and lists of eqpprotected, selectedPnids and
 * FilesModel entries. Every list is initialized empty, so a newly created item never holds a null
 * collection.
 */
using System;
using System.Collections.Generic;

namespace ZalmeDex
{
    public class ReliefSystemItem
    {
        /// <summary>
        /// Read-only and constant, so every item reports "ReliefSystem".
        /// </summary>
        public string documentType
        {
            get
            {
                return "ReliefSystem";
            }
        }
        /// <summary>
        /// A nullable Guid, unlike the string ids elsewhere in the item, so an item can exist
        /// without an id.
        /// </summary>
        public Guid? id
        {
            get;
            set;
        }

        public string userId
        {
            set;
            get;
        }

        public string companyId
        {
            get;
            set;
        }

        public string facilityId
        {
            get;
            set;
        }

        public string unitId
        {
            get;
            set;
        }

        public string tagNo
        {
            get;
            set;
        }

        public string pAndId
        {
            get;
            set;
        }

        public string description
        {
            get;
            set;
        }

        public string ref_Id
        {
            get;
            set;
        }

        public string protectedEquipment
        {
            get;
            set;
        }

        public string type
        {
            get;
            set;
        }

        public string moc
        {
            get;
            set;
        }

        public string manufacture
        {
            get;
            set;
        }

        public string model
        {
            get;
            set;
        }

        public string materialofConst
        {
            get;
            set;
        }

        /// <summary>
        /// Sizes, pressures, capacity and temperatures are strings with their own units strings, so
        /// this class does no numeric parsing or unit conversion.
        /// </summary>
        public string orificeSize
        {
            get;
            set;
        }

        public string orificeSizeUnits
        {
            get;
            set;
        }

        /// <summary>
        /// intletSize and inletSize are separate properties, each with its own units property, and
        /// they are set independently.
        /// </summary>
        public string intletSize
        {
            get;
            set;
        }

        public string intletSizeUnits
        {
            get;
            set;
        }

        public string conType
        {
            get;
            set;
        }

        public string outletSizeUnits
        {
            get;
            set;
        }

        public string outletSize
        {
            get;
            set;
        }

        public string inletSize
        {
            get;
            set;
        }

        public string inletSizeUnits
        {
            get;
            set;
        }

        public string setPressure
        {
            get;
            set;
        }

        public string setPressureUnits
        {
            get;
            set;
        }

        public string capacity
        {
            get;
            set;
        }

        public string capacityUnits
        {
            get;
            set;
        }

        public string manufactureRupture
        {
            get;
            set;
        }

        public string diskType
        {
            get;
            set;
        }

        public string size
        {
            get;
            set;
        }

        public string sizeUnits
        {
            get;
            set;
        }

        public string burstPressure
        {
            get;
            set;
        }

        public string burstPressureUnits
        {
            get;
            set;
        }

        public string burstTemperature
        {
            get;
            set;
        }

        public string burstTemperatureUnits
        {
            get;
            set;
        }

        public string range
        {
            get;
            set;
        }

        /// <summary>
        /// Plain booleans, so asme, tap and isMOCclosed default to false.
        /// </summary>
        public bool asme
        {
            get;
            set;
        }

        public string holderType
        {
            get;
            set;
        }

        public string holderMaterialofConst
        {
            get;
            set;
        }

        public bool tap
        {
            get;
            set;
        }

        public string sizeforTap
        {
            get;
            set;
        }

        public string rating
        {
            get;
            set;
        }

        public string lastInspected
        {
            get;
            set;
        }

        public bool isMOCclosed
        {
            get;
            set;
        }

        /// <summary>
        /// parentid and childid are nullable Guids stored as given; nothing in this class links one
        /// item to another.
        /// </summary>
        public Guid? parentid
        {
            get;
            set;
        }

        public Guid? childid
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable, so the deletion flag can be unset, true or false.
        /// </summary>
        public bool? isDeleted
        {
            get;
            set;
        }

        public string deletedBy
        {
            get;
            set;
        }

        /// <summary>
        /// Held as a nullable DateTime, while the contractor injury record keeps its dates as
        /// strings.
        /// </summary>
        public DateTime? dateDeleted
        {
            get;
            set;
        }
        public List<string> channels
        {
            get;
            set;
        } = new List<string>();
        /// <summary>
        /// These three lists start empty rather than null.
        /// </summary>
        public List<eqpprotected> eqpprotected { get; set; } = new List<eqpprotected>();
        public List<selectedPnids> pnids { get; set; } = new List<selectedPnids>();
        /// <summary>
        /// A free-form string that this class does not check.
        /// </summary>
        public string isAddEditDel { get; set; }
        public List<FilesModel> files { get; set; } = new List<FilesModel>();
    }

    /// <summary>
    /// One protected equipment entry, with a string id rather than the item's Guid id.
    /// </summary>
    public class eqpprotected
    {
        public string id {  get; set; }
        public string name {  get; set; }
    }
    /// <summary>
    /// Pairs an id with a pandID_Id value, each stored as a plain string.
    /// </summary>
    public class selectedPnids
    {
        public string id { get; set; }
        public string pandID_Id { get; set; }
    }
}
