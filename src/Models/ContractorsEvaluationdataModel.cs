/*
 * Groups the data-side shapes of a contractor evaluation as nested classes.
 * ContractorEvaluationsModel is the record itself, and it holds a Contractor, its Employees, the
 * employees not on the approved list, and questionnaires built from multiple-choice questions. The
 * view model file imports these nested types with using static, so both sides share Contractor,
 * NotOnApprovedEmp and ContractorQueeModel directly. The types are plain property holders; their
 * only logic is the constant documentType getters.
 */
using System.Collections.Generic;
using ZalmeDex.Models;

namespace ZalmeDex.Models
{
    public class ContractorsEvaluationdataModel
    {
        /// <summary>
        /// Has the same properties as ContractorEvaluationsViewModel minus the screen-only ones,
        /// with employees typed as Employees. The dates here are strings, unlike the nullable
        /// DateTime values in ContractorQueeModel.
        /// </summary>
        public class ContractorEvaluationsModel
        {
            public string id { get; set; }
            public string clientCompanyId { get; set; }
            public string clientCompanyName { get; set; }
            public string contractorcompanyid { get; set; }
            public string contractorcompanyname { get; set; }
            public string categoryName { get; set; }
            public string documentType { get { return "ContractorEvaluations"; } }
            public string userId { get; set; }
            public string companyId { get; set; }
            public string facilityId { get; set; }
            public bool isCreate { get; set; }
            public string createdBy { get; set; }
            public string dateCreated { get; set; }
            public string updatedBy { get; set; }
            public string dateUpdated { get; set; }
            public bool isDeleted { get; set; }
            public string deletedBy { get; set; }
            public string dateDeleted { get; set; }
            public List<DDListModel> categories { get; set; } = new List<DDListModel>();
            public List<string> Selectedcategories { get; set; } = new List<string>();
            public List<ContractorQueeModel> contractorQuestionnaire { get; set; } = new List<ContractorQueeModel>();
            public Contractor contractor { get; set; }
            public List<Employees> employees { get; set; } = new List<Employees>();
            public bool isNotOnApprovedList { get; set; }
            public List<NotOnApprovedEmp> NotOnApprovedEmployeesList { get; set; } = new List<NotOnApprovedEmp>();
            public bool isSubmitted { get; set; }
            public bool isSaved { get; set; }
            public List<string> channels { get; set; } = new List<string>();
            public string isEmailSent { get; set; }
            public bool IsArchived { get; set; }

        }
        /// <summary>
        /// All of its identifiers, including the PSI-prefixed ones, are kept as strings.
        /// </summary>
        public class Contractor
        {
            public string clientCompanyId { get; set; }
            public string clientCompanyName { get; set; }
            public string contractorcompanyid { get; set; }
            public string contractorcompanyname { get; set; }
            public string facilityid { get; set; }
            public string facilityName { get; set; }
            public string UserId { get; set; }
            public string PSIfacilityid { get; set; }
            public string PSIcompanyid { get; set; }

        }
        /// <summary>
        /// Element type of ContractorEvaluationsModel.employees, filled field by field from
        /// EmployeesViewModel in SqliteModelHelper.
        /// </summary>
        public class Employees
        {
            public string fullname { get; set; }
            public string id { get; set; }
            public string FirstName { get; set; }
            public string LastName { get; set; }
            public string categories { get; set; }
            public bool isNotApproved { get; set; }
            public string facilityid { get; set; }
            public string companyid { get; set; }
        }
        /// <summary>
        /// Keeps only an id and a full name per entry, and the view model uses this same type
        /// unchanged.
        /// </summary>
        public class NotOnApprovedEmp
        {
            public string id { get; set; }
            public string fullname { get; set; }

        }

        /// <summary>
        /// Unlike the evaluation record, its audit dates are nullable DateTime and isDeleted is a
        /// nullable bool, so an unset value is null rather than an empty string or false. The
        /// passing score, attempts and obtained score are held as strings and need parsing before
        /// any arithmetic.
        /// </summary>
        public class ContractorQueeModel
        {
            public string id { get; set; }
            /// <summary>
            /// Constant getter, so every questionnaire reports ContractorQuestionnaire and the
            /// value can't be overwritten.
            /// </summary>
            public string documentType { get { return "ContractorQuestionnaire"; } }


            public string userId { get; set; }
            public string companyId { get; set; }
            public string facilityId { get; set; }
            public string category { get; set; }
            public string passingscore { get; set; }
            public string attempts { get; set; }
            /// <summary>
            /// Starts empty so that questions can be appended without first creating the list.
            /// </summary>
            public List<ListMultipleChoiseQues> listmultiplechoicequestions { get; set; } = new List<ListMultipleChoiseQues>();
            public string createdBy { get; set; }
            public System.DateTime? dateCreated { get; set; }
            public string updatedBy { get; set; }
            public System.DateTime? dateUpdated { get; set; }
            public bool? isDeleted { get; set; }
            public string deletedBy { get; set; }
            public System.DateTime? dateDeleted { get; set; }
            public bool ispassed { get; set; }
            public string scoreobtained { get; set; }
            public List<string> channels { get; set; } = new List<string>();

        }
        /// <summary>
        /// Holds up to five answer texts, ans1 to ans5. Each slot n has its own three flags,
        /// chkansn, chkansnsubmitted and ischkansnSelected, so a sixth answer would need a text and
        /// all three flags. By contrast, radans and radanssubmitted are single strings shared
        /// across the slots.
        /// </summary>
        public class ListMultipleChoiseQues
        {
            public string qkey { get; set; }
            public string category { get; set; }
            /// <summary>
            /// Unlike the string ids elsewhere in these models, this id is an int.
            /// </summary>
            public int id { get; set; }
            public string question { get; set; }
            public string questiontype { get; set; }
            public string ans1 { get; set; }
            public string ans2 { get; set; }
            public string ans3 { get; set; }
            public string ans4 { get; set; }
            public string ans5 { get; set; }
            public string radans { get; set; }
            public string radanssubmitted { get; set; }
            public bool chkans1 { get; set; }
            public bool chkans2 { get; set; }
            public bool chkans3 { get; set; }
            public bool chkans4 { get; set; }
            public bool chkans5 { get; set; }
            public bool chkans1submitted { get; set; }
            public bool chkans2submitted { get; set; }
            public bool chkans3submitted { get; set; }
            public bool chkans4submitted { get; set; }
            public bool chkans5submitted { get; set; }
            public string correctfeedback { get; set; }
            public string incorrectfeedback { get; set; }
            /// <summary>
            /// The point values are strings, so they must be parsed before they can be added up.
            /// </summary>
            public string correctanspoints { get; set; }
            public string incorrectanspoints { get; set; }
            public string postquizreview { get; set; }
            public bool isVisible { get; set; }
            public bool isCorrect { get; set; }
            public bool isAnswered { get; set; }
            public bool ischkans1Selected { get; set; }
            public bool ischkans2Selected { get; set; }
            public bool ischkans3Selected { get; set; }
            public bool ischkans4Selected { get; set; }
            public bool ischkans5Selected { get; set; }


        }
    }

    public class ContractorQuestionnaireModel
    {
    }
}
