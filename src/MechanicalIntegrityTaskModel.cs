/*
 * Defines a recurring or one-time mechanical integrity task. The frequency and dashboard notice
 * are each stored as a value string plus a unit string, beside the accountable and responsible
 * people, tags, procedure links, steps and soft-delete data. ItemTags ties a tag to a task and
 * keeps executed and not-executed histories as MITaskStatus entries, each pairing a past execution
 * date with a task id.
 */
using System;
using System.Collections.Generic;

namespace ZalmeDex
{
    public class MechanicalIntegrityTaskModel
    {
        public Guid? id { get; set; }
        public string documentType => "Mechanical Integrity Task";
        public string equipment { get; set; }
        public string taskType { get; set; }
        public string taskDescription { get; set; }
        public string taskDate { get; set; }
        /// <summary>
        /// Frequency and its unit are separate strings, so working out a period means reading
        /// taskFrequency together with taskFrequencyUnit.
        /// </summary>
        public string taskFrequency { get; set; }
        public string taskFrequencyUnit { get; set; }
        public string noticeToDashboard { get; set; }
        public string noticeToDashboardUnit { get; set; }
        public string personAccountable { get; set; }
        public string personAccountableId { get; set; }
        public string noticeAt { get; set; }
        public string taskDueDate { get; set; }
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
        public string dateDeleted { get; set; }
        public List<ItemTags> itemTags { get; set; } = new List<ItemTags>();
        public string taskIdRangeStart { get; set; }
        public string taskIdRangeEnd { get; set; }
        public List<multiselectDropdownModel> linksToProcedure { get; set; } = new List<multiselectDropdownModel>();
        public bool isOneTime { get; set; }

        /// <summary>
        /// personsResponsible and personResponsibleIds are independent lists; nothing here keeps
        /// them in step.
        /// </summary>
        public List<PersonResponsible> personsResponsible { get; set; } = new List<PersonResponsible>();
        public List<string> personResponsibleIds { get; set; } = new List<string>();
        public string procedureText { get; set; }
        public string moc { get; set; }
        public List<string> steps { get; set; } = new List<string>();
        public List<string> completedTasks { get; set; } = new List<string>();
        /// <summary>
        /// These are integer lists, while Steps stores values under the same names as strings.
        /// </summary>
        public List<int> asLeft { get; set; } = new List<int>();
        public List<int> asFound { get; set; } = new List<int>();
        public List<int> additionalInformation { get; set; } = new List<int>();
        /// <summary>
        /// Nullable, so active, inactive and unset are three distinct states.
        /// </summary>
        public bool? isActive { get; set; }
    }

    public class ItemTags
    {
        public Guid? key { get; set; }
        public string value { get; set; }
        /// <summary>
        /// Set on its own and not derived from the executed and notExecuted lists.
        /// </summary>
        public bool isExecuted { get; set; }
        public string taskId { get; set; }
        public List<MITaskStatus> executed { get; set; } = new List<MITaskStatus>();
        public List<MITaskStatus> notExecuted { get; set; } = new List<MITaskStatus>();
    }

    public class MITaskStatus
    {
        public string pastExecutionDate { get; set; }
        public string taskId { get; set; }
    }
}
