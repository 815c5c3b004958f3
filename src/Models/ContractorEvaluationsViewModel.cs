/*
 * Defines an evaluation record as the screen uses it, together with the per-employee rows it
 * lists. SqliteModelHelper.ConvertToContractorEvaluationsModel maps it onto the data model and
 * leaves out the members that exist only here.
 */
using System.Collections.Generic;
using static ZalmeDex.Models.ContractorsEvaluationdataModel;

namespace ZalmeDex.Models
{
    #region ContractorEvaluation View Model
   public class ContractorEvaluationsViewModel
    {
        public string id { get; set; }
        public string clientCompanyId { get; set; }
        public string clientCompanyName { get; set; }
        public string contractorcompanyid { get; set; }
        public string contractorcompanyname { get; set; }
        public string categoryName { get; set; }
        /// <summary>
        /// Has no setter, so it can't be assigned, and every instance reports
        /// ContractorEvaluations.
        /// </summary>
        public string documentType { get { return "ContractorEvaluations"; } }
        public string userId { get; set; }
        public string companyId { get; set; }
        public string facilityId { get; set; }
        public bool isCreate { get; set; }
        public string createdBy { get; set; }
        public string Color { get; set; }
        public string dateCreated { get; set; }
        public string updatedBy { get; set; }
        public string dateUpdated { get; set; }
        public bool isDeleted { get; set; }
        public string deletedBy { get; set; }
        public string dateDeleted { get; set; }
        /// <summary>
        /// List properties start out empty, so code can add to them or read Count without a null
        /// check, unless a caller later assigns null.
        /// </summary>
        public List<DDListModel> categories { get; set; } = new List<DDListModel>();
        public List<string> Selectedcategories { get; set; } = new List<string>();
        public List<ContractorQueeModel> contractorQuestionnaire { get; set; } = new List<ContractorQueeModel>();
        public Contractor contractor { get; set; }
        public List<EmployeesViewModel> employees { get; set; } = new List<EmployeesViewModel>();
        public bool isNotOnApprovedList { get; set; }
        public List<NotOnApprovedEmp> NotOnApprovedEmployeesList { get; set; } = new List<NotOnApprovedEmp>();
        public bool isSubmitted { get; set; }
        public bool isSaved { get; set; }
        public List<string> channels { get; set; } = new List<string>();
        public string isEmailSent { get; set; }
        public bool isVisibleEmpty { get; set; }
        public bool IsArchived { get; set; }
        public double heightOfList { get; set; }
        /// <summary>
        /// Text for a count label, rebuilt from the current employees list on each read: 3
        /// employees give (3) and none give (0). A null employees list makes the getter throw.
        /// </summary>
        public string EmployeessItemCount
        {
            get
            {
                return string.Format("({0})", employees.Count);
            }
        }

    }
    public class EmployeesViewModel
    {
        /// <summary>
        /// Only this row class has Serialno; the data model's Employees does not, so the value is
        /// lost on conversion.
        /// </summary>
        public int Serialno { get; set; }
        public string fullname { get; set; }
        public string id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string categories { get; set; }
        public bool isNotApproved { get; set; }
        public string facilityid { get; set; }
        public string companyid { get; set; }

    }
    #endregion
}
