/*
 * Describes users and the places they can reach. UserModel holds profile, role, company, facility,
 * trial and soft-delete fields, along with lists of files, units, contractor registrations and
 * per-facility roles. RegisteredContractorData names a company and facility with its Units, and
 * FacilityUserRole gives a role for one facility with its RACIStakeHolder entries. Units and
 * UnitList are two separate id-and-name shapes.
 */
using System;
using System.Collections.Generic;

namespace ZalmeDex
{
    public class RegisteredContractorData
    {
        public string CompanyId { get; set; }
        public string CompanyName { get; set; }
        public string FacilityId { get; set; }
        public string FacilityName { get; set; }
        public List<Units> units { get; set; } = new List<Units>();

    }

    public class UserModel
    {
        /// <summary>
        /// A settable string, unlike the computed DocumentType on other models, so whoever builds
        /// the object decides its value.
        /// </summary>
        public string DocumentType { get; set; }
        public string Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string UserName { get; set; }
        public string PasswordHash { get; set; }
        public string Email { get; set; }
        public string Address { get; set; }
        public string Designation { get; set; }
        public string RoleId { get; set; }
        public string RoleName { get; set; }
        public string MobileNo { get; set; }
        public string CompanyId { get; set; }
        public string CompanyName { get; set; }
        public string FacilityId { get; set; }
        public string FacilityName { get; set; }
        public string UnitAccess { get; set; }
        public string Createdby { get; set; }
        public string Createdon { get; set; }

        public string Token { get; set; }
        public string Image { get; set; }

        public string Department { get; set; }
        /// <summary>
        /// files, units and registeredcontractordata have no initializer and start as null, while
        /// facilityUserRole and channels start as empty lists, so the first three need a null check
        /// on a new instance.
        /// </summary>
        public List<FilesModel> files { get; set; }
        public List<UnitList> units { get; set; }
        public List<RegisteredContractorData> registeredcontractordata { get; set; }
        public List<FacilityUserRole> facilityUserRole { get; set; } = new List<FacilityUserRole>();

        /// <summary>
        /// Trial state is a bool, and its start and end are strings; nothing here checks the dates
        /// against each other or against istrial.
        /// </summary>
        public bool istrial { get; set; }
        public string trialstartson { get; set; }
        public string trialendson { get; set; }
        public bool isNDAAccepted { get; set; }
        public bool? isDeleted { get; set; }
        public string deletedBy { get; set; }
        public DateTime? dateDeleted { get; set; }
        /// <summary>
        /// createdBy and Createdby are distinct properties, and the audit dates here are nullable
        /// DateTime while Createdon is a string.
        /// </summary>
        public string createdBy { get; set; }
        public DateTime? dateCreated { get; set; }
        public string updatedBy { get; set; }
        public DateTime? dateUpdated { get; set; }
        public List<string> channels { get; set; } = new List<string>();
    }
    public class RACIStakeHolder
    {
        public Guid? id { get; set; }
        public string shortDescription { get; set; }
        public string longDescription { get; set; }
    }

    public class FacilityUserRole
    {
        public string companyId { get; set; }
        public string companyName { get; set; }
        public string facilityId { get; set; }
        public string facilityName { get; set; }
        public string userRoleId { get; set; }
        /// <summary>
        /// Starts empty, so a role can be built before its stakeholders are known.
        /// </summary>
        public List<RACIStakeHolder> stakeHolders { get; set; } = new List<RACIStakeHolder>();
    }

    public class Units
    {
        public string id { get; set; }
        public string unitName { get; set; }
    }

    /// <summary>
    /// Uses name where Units uses unitName, so values move between the two types only by copying
    /// fields.
    /// </summary>
    public class UnitList
    {
        public string id { get; set; }
        public string name { get; set; }

    }
}
