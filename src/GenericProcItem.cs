/*
 * Describes a procedure document. GenericProcItem carries its text sections, revision, review,
 * approval and certification fields, scope flags, soft-delete data and three child lists.
 * Definitions pairs a term with its definition, and Responsibilities holds one line of
 * responsibility. Dates are mixed: the audit dates are nullable DateTime, while the revision,
 * review, approval and certification dates are strings.
 */
using System;
using System.Collections.Generic;

namespace ZalmeDex
{
    public class Definitions
    {
        public string id { get; set; }
        public string term { get; set; }
        public string definition { get; set; }
    }
    public class Responsibilities
    {
        public string id { get; set; }
        public string responsibility { get; set; }
    }

    public class GenericProcItem
    {
        /// <summary>
        /// Nullable, so a new item has no id until one is assigned.
        /// </summary>
        public Guid? id { get; set; }
        public string userId { get; set; }
        public string companyId { get; set; }
        public string facilityId { get; set; }
        public string unitId { get; set; }
        /// <summary>
        /// Computed on read with no setter, so every instance reports the same tag.
        /// </summary>
        public string documentType => "GenericProcedure";
        public string procType { get; set; }
        public string ref_Id { get; set; }
        public string gen_Title { get; set; }
        public string gen_MOC { get; set; }
        public string description { get; set; }
        public string scope { get; set; }
        public string processAndStepsTitle { get; set; }
        public string processAndSteps { get; set; }
        public string trainingAndQualiTitle { get; set; }
        public string trainingAndQuali { get; set; }
        public string refAndRes { get; set; }
        /// <summary>
        /// revNo and reviewPeriod are plain ints, so an unset value reads as 0 and cannot be told
        /// apart from a real zero.
        /// </summary>
        public int revNo { get; set; }
        public string dateLastRev { get; set; }
        public string revisedbyId { get; set; }
        public string revisedby { get; set; }
        public string reviseddate { get; set; }
        public string reviewerId { get; set; }
        public string reviewer { get; set; }
        public string reviewedDate { get; set; }
        public string reviewComments { get; set; }
        public string approvedbyId { get; set; }
        public string approvedby { get; set; }
        public string approvedDate { get; set; }
        public string approveComments { get; set; }
        public bool periodicReview { get; set; }
        public int reviewPeriod { get; set; }
        public string versionLog { get; set; }
        public string revTitle { get; set; }
        public string documentStatus { get; set; }
        public bool isCertified { get; set; }
        public string certifiedBy { get; set; }
        public string certifiedDate { get; set; }
        /// <summary>
        /// The four scope flags are independent booleans; nothing here stops several of them, or
        /// none, from being true at once.
        /// </summary>
        public bool isCompanyProcedure { get; set; }
        public bool isFacilityProcedure { get; set; }
        public bool isProcessProcedure { get; set; }
        public bool isMIProcedure { get; set; }
        public bool? isDeleted { get; set; }
        public string deletedBy { get; set; }
        public DateTime? dateDeleted { get; set; }
        public string createdBy { get; set; }
        public DateTime? dateCreated { get; set; }
        public string updatedBy { get; set; }
        public DateTime? dateUpdated { get; set; }
        public string approverName { get; set; }
        public string revisebyname { get; set; }
        public string reviewerName { get; set; }
        /// <summary>
        /// These lists start empty rather than null, so callers can add definitions,
        /// responsibilities or files straight away.
        /// </summary>
        public List<Definitions> definitions { get; set; } = new List<Definitions>();
        public List<Responsibilities> responsibilities { get; set; } = new List<Responsibilities>();
        public List<FilesModel> files { get; set; }= new List<FilesModel>();
    }
}
