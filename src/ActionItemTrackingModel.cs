/*
 * Holds one action item record as plain settable properties: a fixed documentType tag, the
 * accountable and responsible people each given as a name and an id, attached files, dates,
 * status, link fields and soft-delete data. Nothing here validates or converts values, and every
 * date except dateUpdated is kept as a string, so comparing dateUpdated with the others needs a
 * conversion first.
 */
using System;
using System.Collections.Generic;

namespace ZalmeDex
{
    public class ActionItemTrackingModel
    {
        public string id { get; set; }
        /// <summary>
        /// Computed on every read and has no setter, so no instance can carry a different tag.
        /// </summary>
        public string documentType => "Action Item Tracking";
        public string actionname { get; set; }
        public string actionnameid { get; set; }
        public string actiontypeid { get; set; }
        public string actionitem { get; set; }
        public string background { get; set; }
        public string accoutableuser { get; set; }
        public string accountableuserId { get; set; }
        public string responsibleuser { get; set; }
        public string responsibleuserId { get; set; }
        /// <summary>
        /// Starts as an empty list, so a new record can be iterated or appended to without a null
        /// check unless null is assigned later.
        /// </summary>
        public List<FilesModel> files { get; set; } = new List<FilesModel>();
        public string assigneddate { get; set; }
        public string targetdate { get; set; }
        public string aiexecutionid { get; set; }
        public string completiondate { get; set; }
        public string companyid { get; set; }
        public string facilityid { get; set; }
        public string facilityname { get; set; }
        public string refrenceno { get; set; }
        /// <summary>
        /// Nullable, so a record can be deleted, not deleted or unset; test for null before
        /// treating it as false.
        /// </summary>
        public bool? isDeleted { get; set; }
        public string deletedBy { get; set; }
        public string dateDeleted { get; set; }
        public string createdByName { get; set; }
        public string createdBy { get; set; }
        public string dateCreated { get; set; }
        public string updatedBy { get; set; }
        public DateTime? dateUpdated { get; set; }
        public string status { get; set; }
        public string reason { get; set; }
        public bool isLinked { get; set; }
        public string linkedId { get; set; }
        public string linkedType { get; set; }
        public string UserName { get; set; }
    }
}
