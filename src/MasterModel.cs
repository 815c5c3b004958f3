/*
 * Three records for the company, facility and unit levels. FacilityModel and UnitModel point to
 * their parents by string ids, and each record's own Id is a nullable Guid.
 */
using System;

namespace ZalmeDex
{
    public class MasterModel
    {
        public Guid? Id { get; set; }
        /// <summary>
        /// typeof(...).Name yields the class name, here "MasterModel", so renaming the class
        /// changes the reported tag.
        /// </summary>
        public string DocumentType => typeof(MasterModel).Name;
        public string CompanyName { get; set; }
        public string Address { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public string Logo { get; set; }

    }
    public class FacilityModel
    {
        public Guid? Id { get; set; }
        public string DocumentType => typeof(FacilityModel).Name;
        public string FacilityName { get; set; }
        public string address { get; set; }
        public string CompanyId { get; set; }
        public string CompanyName { get; set; }
    }
    public class UnitModel
    {
        public Guid? Id { get; set; }
        public string DocumentType => typeof(UnitModel).Name;
        public string UnitName { get; set; }
        public string CompanyId { get; set; }
        public string FacilityId { get; set; }
    }
}
