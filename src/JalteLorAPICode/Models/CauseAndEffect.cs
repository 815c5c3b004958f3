/*
 * Plain data shapes for a cause-and-effect record: one cause, with its equipment, instrument,
 * setpoint and audit fields, owns a list of effect entries. Each effect in turn holds lists of
 * equipment tags, equipment ids, descriptions and P&ID references. The types carry no logic and
 * share no state beyond what one instance holds.
 */
using System;
using System.Collections.Generic;

namespace JalteLorAPICode.Models
{
    public class CauseAndEffect
    {
        public string id { get; set; }
        public string interlock { get; set; }
        public string deviceno { get; set; }
        public string userId { get; set; }
        public string companyId { get; set; }
        public string facilityId { get; set; }
        public string unitId { get; set; }
        /// <summary>
        /// Has no setter and always returns the fixed text, so callers can read the record's type
        /// but never change it.
        /// </summary>
        public string documentType { get { return "CauseAndEffect";  } }

        public string grouparea { get; set; }
        public string description { get; set; }
        public string eqptype { get; set; }

        public string eqpTagNo { get; set; }
        public string eqpid { get; set; }
        public string instrumentTagId { get; set; }
        public string instrumentTagNo { get; set; }
        public string pandidno { get; set; }
        public string cause { get; set; }
        public string critical { get; set; }
        public string votinglogic { get; set; }
        public string redundancy { get; set; }
        public string alarmsetpoint { get; set; }
        public string tripsetpoint { get; set; }

        public string caliRangeUnits { get; set; }

        public string timedelay { get; set; }
        public string silrank { get; set; }
        public string ce_MOC { get; set; }

        public bool isMOCclosed { get; set; }

        /// <summary>
        /// Starts as an empty list, so a newly built cause can take effects without a null check;
        /// assigning null later still replaces it.
        /// </summary>
        public List<EffectForCauseModelLst> effectdata { get; set; } = new List<EffectForCauseModelLst>();

        public string parentid { get; set; }
        public string childid { get; set; }
        public string isAddEditDel { get; set; }
        /// <summary>
        /// Nullable, so "not set" stays distinct from an explicit false.
        /// </summary>
        public bool? isDeleted { get; set; }
        public string deletedBy { get; set; }
        public DateTime? dateDeleted { get; set; }
        public string createdBy { get; set; }
        public DateTime? dateCreated { get; set; }
        public string updatedBy { get; set; }
        public DateTime? dateUpdated { get; set; }

        /// <summary>
        /// Also starts empty, like effectdata.
        /// </summary>
        public List<string> channels { get; set; } = new List<string>();

        public string inputType { get; set; }
    }

    public class EffectForCauseModelLst
    {
        public string id { get; set; }
        /// <summary>
        /// Unlike the cause's lists, none of this class's list properties is initialized, so each
        /// is null until assigned.
        /// </summary>
        public List<EquipmentTagWithPAndId> effecteqpTagNo { get; set; }
        public List<Effecteqpid> effecteqpid { get; set; }
        public List<string> eqpdescription { get; set; }
        public List<string> effectpandidno { get; set; }
        public List<PandIdModel> effectpandidnotext { get; set; }
        public string reset { get; set; }
        public string action { get; set; }
    }

    public class EquipmentTagWithPAndId
    {
        /// <summary>
        /// Holds a tag key and value together with its P&amp;ID and equipment description in one
        /// entry.
        /// </summary>
        public string key { get; set; }
        public string value { get; set; }
        public string pAndId { get; set; }
        public string eqpDescription { get; set; }

    }
    public class Effecteqpid
    {
        public string id { get; set; }
        public string name { get; set; }

    }

    public class PandIdModel
    {
        public string id { get; set; }
        public string pandID_Title { get; set; }
    }


}
