/*
 * Holds plain data classes with auto-implemented properties and no methods, so nothing here
 * validates, converts or links values, and no call order applies. ContractorEmployeeModel is the
 * widest record: it nests lists of courseInfoModel, CategoriesModel, EnrolledFac and
 * categoriesBadge, and each EnrolledFac in turn repeats category, badge and course lists for one
 * facility ID. ContractorDashboardModel carries several of the same company and facility fields
 * and groups ID/name pairs in CategoryIdName and FacilityIdName lists. The remaining classes stand
 * alone as flat sets of fields; unset numbers read 0, unset bools false, and unset strings and
 * lists null unless an initializer says otherwise.
 */
using System;
using System.Collections.Generic;

namespace ZalmeDex
{
    public class ContractorEmployeeModel
    {
        public string contractorcompanyid { get; set; }
        public string contractorcompanyname { get; set; }
        public string facilityid { get; set; }
        public string DocumentType { get; set; }
        /// <summary>
        /// Serialno is an int, so an instance that never had it set reports 0 rather than a missing
        /// value.
        /// </summary>
        public int Serialno { get; set; }
        public string fullname { get; set; }
        public string id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Address { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zipcode { get; set; }
        public string primarylanguage { get; set; }
        public string twicid { get; set; }
        /// <summary>
        /// The three language flags are independent bools; nothing here stops several being true at
        /// once or ties otherlanguage to chkOther or to the primarylanguage string.
        /// </summary>
        public bool chkEnglish { get; set; }
        public bool chkSpanish { get; set; }
        public bool chkOther { get; set; }
        public string otherlanguage { get; set; }
        /// <summary>
        /// ContractorCompanyId is a separate property from contractorcompanyid above; C# names are
        /// case-sensitive, so each holds its own value and setting one leaves the other unchanged.
        /// </summary>
        public string ContractorCompanyId { get; set; }
        public string LMSStatus { get; set; }
        public string image { get; set; }
        public FilesModel imgUser { get; set; }
        /// <summary>
        /// Both file ID lists start as null, not empty, so code that adds to them on a fresh
        /// instance must create the list first.
        /// </summary>
        public List<string> backcheckfileIds { get; set; } = null;
        public List<string> twicfileIds { get; set; } = null;
        public string clientCompanyId { get; set; }
        public string clientCompanyName { get; set; }
        public bool firstTimeFlag { get; set; }
        public string contractorTaxId { get; set; }
        public string contractorEmailId { get; set; }
        public string LMSUserId { get; set; }
        /// <summary>
        /// Without an assignment this decimal reads 0.
        /// </summary>
        public decimal grandTotalPayment { get; set; }
        /// <summary>
        /// Like the other list properties here that have no initializer, this defaults to null.
        /// </summary>
        public List<courseInfoModel> coursesList { get; set; }
        public bool badgeEnabled { get; set; }
        public bool IsTrainingCompleted { get; set; }
        public List<CategoriesModel> selectedCategories { get; set; }
        public bool enroledFlag { get; set; }
        public string facilityName { get; set; }
        /// <summary>
        /// Each EnrolledFac keeps its own category, badge and course lists scoped to one facility,
        /// separate from the employee-level coursesList and catgeoriesBadge.
        /// </summary>
        public List<EnrolledFac> enrolledFac { get; set; }
        public bool pendingFlag { get; set; }
        public string EmpcategoryId { get; set; }
        public string QRCode { get; set; }
        public string companyname { get; set; }
        public string categories { get; set; }
        public string primarycontactphone { get; set; }
        public bool badgeEnabledMailSent { get; set; }
        public List<categoriesBadge> catgeoriesBadge { get; set; }
        public string status { get; set; }
        public bool isApproved { get; set; }
        public string SOLRENEXFacilityId { get; set; }
        public string SOLRENEXCompanyId { get; set; }

    }
    public class EnrolledFac
    {
		public string facilityID { get; set; }
		public bool approved { get; set; }
        public List<string> catgeories { get; set; }
		public List<categoriesBadge> catgeoriesBadge { get; set; }
		public List<courseInfoModel> courses { get; set; }

	}
    public class CategoriesModel
    {
        /// <summary>
        /// Nullable, so Id stays null until assigned rather than holding an empty Guid.
        /// </summary>
        public Guid? Id { get; set; }
        public string DocumentType { get; set; }
        public string CategoryName { get; set; }
        public string CategoryDesc { get; set; }
        public int refcount { get; set; }
    }
    public class courseInfoModel
    {
        public string courseId { get; set; }
        public string courseName { get; set; }
        public string clienttaxId { get; set; }
        public string courseType { get; set; }
        public string courseIdentifier { get; set; }
        public string courseLanguage { get; set; }
        public bool isSaved { get; set; } = false;
        public string coursePaidFree { get; set; }
        /// <summary>
        /// new Decimal() is zero, the same value the property would have without the initializer;
        /// isSaved and IsCourseCompleted likewise start false.
        /// </summary>
        public decimal courseFee { get; set; } = new Decimal();
        public string CostType { get; set; }
        public bool IsCourseCompleted { get; set; } = false;
        public string completion_status { get; set; }
        /// <summary>
        /// Completion date, score and total time are kept as strings; nothing here parses or checks
        /// their format.
        /// </summary>
        public string completed_on { get; set; }
        public string score { get; set; }
        public string total_time { get; set; }
        public string clientCompanyId { get; set; }
        public string facilityid { get; set; }
        public string categoryid { get; set; }
    }
	public class categoriesBadge
	{
		public bool catApproved { get; set; }
		public string categoryid { get; set; } 
	}

	public class facilityCompany{
		public string CompanyId { get; set; }
		public string facilityid { get; set; }
    }
    public class ContractorDashboardModel
    {
        public string clientCompanyId { get; set; }
        public string clientCompanyName { get; set; }
        public string contractorcompanyid { get; set; }
        public string contractorcompanyname { get; set; }
        public string facilityid { get; set; }
        public string facilityName { get; set; }
        public string status { get; set; }
        public string UserId { get; set; }
        public List<CategoryIdName> catCodesSetByClient { get; set; }
        public string categoryName { get; set; }
        public bool flagConSubmitted { get; set; }
        public bool flagClientSubmitted { get; set; }
        public bool flagOtherCriteriaSubmitted { get; set; }
        /// <summary>
        /// Starts false explicitly; the other flags in this class reach false only through the bool
        /// default.
        /// </summary>
        public bool OtherCriteriaAdded { get; set; } = false;
        public List<FacilityIdName> facilities { get; set; }
        public bool isApprovedCheck { get; set; }
        public bool isApprovedByException { get; set; }
        public bool submitedBasicDataFill { get; set; }
        public string SOLRENEXFacilityId { get; set; }
        public string SOLRENEXCompanyId { get; set; }
    }
    public class CategoryIdName
    {
        public string Id { get; set; }
        public string categoryName { get; set; }
    }
    public class FacilityIdName
    {
        public string Id { get; set; }
        public string facilityname { get; set; }
    }
    public class FileAttachmentsModel
    {
        public string attachmenttype { get; set; }
        public string fileid { get; set; }
        public string filename { get; set; }
        public string filetitle { get; set; }
        public string filetype { get; set; }
        public string FileFrom { get; set; }
        public string Filepath { get; set; }
    }

    public class DDListModel 
    {
        public string id { get; set; }

        /// <summary>
        /// Getter-only and expression-bodied, so every instance returns "DropDownList" and no
        /// assignment can change it.
        /// </summary>
        public string DocumentType => "DropDownList";
        public string ddlName { get; set; }
        /// <summary>
        /// This list and channels start empty rather than null, so Add works on a new instance
        /// without a null check.
        /// </summary>
        public List<string> ddlItems { get; set; } = new List<string>();
        public string createdBy { get; set; }
        /// <summary>
        /// Unset, this and dateUpdated hold DateTime.MinValue.
        /// </summary>
        public DateTime dateCreated { get; set; }
        
        public string updatedBy { get; set; } 
        
        public DateTime dateUpdated { get; set; }
        public string userId { get; set; }
        public string companyId { get; set; }
        public string facilityId { get; set; }
        public string unitId { get; set; }
        public List<string> channels { get; set; } = new List<string>();
    }
    public class PreviousdataSwipeViewModel
    {
        public int id { get; set; }
        public string previousData { get; set; }
        public string createdDate { get; set; }
        public string createdBy { get; set; }
        /// <summary>
        /// The due date is stored as text, as is createdDate, with no parsing here.
        /// </summary>
        public string dueddateOfRound { get; set; }
    }

    
}
