/*
 * Row shape for a local SQLite table that holds one contractor employee's profile as flat string
 * and boolean columns.
 */
using SQLite;

namespace ZalmeDex.DBModels
{
    /// <summary>
    /// The Table attribute fixes the table name, so renaming the class does not move the stored
    /// rows.
    /// </summary>
    [Table("ContractorEmployee")]
    public class ContractorEmployeeDBModel
    {
        /// <summary>
        /// SQLite assigns this local key on insert. The string id below has no key or uniqueness
        /// rule, so rows with the same id can coexist.
        /// </summary>
        [NotNull] [PrimaryKey] [AutoIncrement]
        public int AutoId { get; set; }
        public string documentType { get; set; }
        public string id { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string email { get; set; }
        public string address { get; set; }
        public string address2 { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        public string zipcode { get; set; }
        public string primarylanguage { get; set; }
        public string contractorCompanyId { get; set; }
        public string twicid { get; set; }
        public string LMSStatus { get; set; }
        /// <summary>
        /// These are three independent flags, so more than one can be true. Nothing here keeps them
        /// in step with primarylanguage or otherlanguage.
        /// </summary>
        public bool chkEnglish { get; set; }
        public bool chkSpanish { get; set; }
        public bool chkOther { get; set; }
        public string otherlanguage { get; set; }
        public string image { get; set; }
        public string clientCompanyName { get; set; }
        public string clientCompanyId { get; set; }
        public bool firstTimeFlag { get; set; }
        public string EmpcategoryId { get; set; }
        public string facilityName { get; set; }
        public string companyname { get; set; }
        /// <summary>
        /// categories is one text column. SQLite-net maps only simple types, so any list has to be
        /// flattened into it.
        /// </summary>
        public string categories { get; set; }
        public string primarycontactphone { get; set; }
        public string contractorcompanyname { get; set; }
        public bool isApproved { get; set; }
        public string SOLRENEXFacilityId { get; set; }
        public string SOLRENEXCompanyId { get; set; }
    }
}
