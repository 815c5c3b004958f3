/*
 * Maps app-side models to and from their storage-side counterparts by copying each property onto a
 * new object of the other type. Conversions come in pairs for dashboard entries, employees and
 * file attachments, so a record written with one method can be read back with its partner. A field
 * added to one side must be added to both methods of its pair, or it is lost on the round trip.
 * The only value that changes shape is the dashboard's category list, which is stored as JSON
 * text. The evaluation method goes one way only, from the view model to the data model, and
 * rebuilds the employee list; no state is kept between calls.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using ZalmeDex.DBModels;
using ZalmeDex.Models;

namespace ZalmeDex.Helpers
{

    /// <summary>
    /// Holds only static methods, so callers use it without creating an instance.
    /// </summary>
    public class SqliteModelHelper
    {
        #region "Contractor Management"        
        #region "Contractor Dashboard Methods"
        /// <summary>
        /// Builds the storage form of a dashboard entry. Plain properties are copied as they are,
        /// while the client-set category list is turned into JSON text because the storage model
        /// keeps it as a single string.
        /// </summary>
        public static ContractorDashboardDBModel ConvertToContractorDashboardDBModel(ContractorDashboardModel model)
        {
            ContractorDashboardDBModel newModel = new ContractorDashboardDBModel();
            newModel.clientCompanyId = model.clientCompanyId;
            newModel.clientCompanyName = model.clientCompanyName;
            newModel.contractorcompanyid = model.contractorcompanyid;
            newModel.contractorcompanyname = model.contractorcompanyname;
            newModel.UserId = model.UserId;
            newModel.facilityid = model.facilityid;
            newModel.facilityName = model.facilityName;
            newModel.status = model.status;
            // Newtonsoft writes a null list as the text null and an empty list as [], and
            // ConvertToContractorDashboardModel reads these back as null and as an empty list, so
            // the two cases stay distinct on the round trip.
            string catCodesSetByClientJSONList = JsonConvert.SerializeObject(model.catCodesSetByClient);
            newModel.catCodesSetByClientJSON = catCodesSetByClientJSONList;
            newModel.categoryName = model.categoryName;
            newModel.SOLRENEXFacilityId = model.SOLRENEXFacilityId;
            newModel.SOLRENEXCompanyId = model.SOLRENEXCompanyId;
            return newModel;
        }

        /// <summary>
        /// Reverses ConvertToContractorDashboardDBModel: each property written there is read back
        /// here, and the JSON column is parsed into a new List of CategoryIdName.
        /// </summary>
        public static ContractorDashboardModel ConvertToContractorDashboardModel(ContractorDashboardDBModel model)
        {
            ContractorDashboardModel newModel = new ContractorDashboardModel();
            newModel.clientCompanyId = model.clientCompanyId;
            newModel.clientCompanyName = model.clientCompanyName;
            newModel.contractorcompanyid = model.contractorcompanyid;
            newModel.contractorcompanyname = model.contractorcompanyname;
            newModel.UserId = model.UserId;
            newModel.facilityid = model.facilityid;
            newModel.facilityName = model.facilityName;
            newModel.status = model.status;
            // The stored text must be JSON for a list of CategoryIdName; for example, [] gives an
            // empty list. Malformed text makes Newtonsoft throw a JsonException, and no model is
            // returned.
            List<CategoryIdName> catCodesSetByClientJSONList = JsonConvert.DeserializeObject<List<CategoryIdName>>(model.catCodesSetByClientJSON);
            newModel.catCodesSetByClient = catCodesSetByClientJSONList;
            newModel.categoryName = model.categoryName;
            newModel.SOLRENEXCompanyId = model.SOLRENEXCompanyId;
            newModel.SOLRENEXFacilityId = model.SOLRENEXFacilityId;
            return newModel;
        }
        #endregion
        #region Contractor Employee Methods
        /// <summary>
        /// Copies an employee to its storage form. Several property names differ only in casing
        /// between the two types (DocumentType to documentType, FirstName to firstName and so on),
        /// so each pair has to be matched by hand when fields are added. Unlike the dashboard
        /// conversion, categories is assigned directly with no JSON step.
        /// </summary>
        public static ContractorEmployeeDBModel ConvertToContractorEmployeeDBModel(ContractorEmployeeModel model)
        {
            ContractorEmployeeDBModel newModel = new ContractorEmployeeDBModel();
            newModel.clientCompanyId = model.clientCompanyId;
            newModel.contractorcompanyname = model.contractorcompanyname;
            newModel.contractorcompanyname = model.contractorcompanyname;
            newModel.documentType = model.DocumentType;
            newModel.id = model.id;
            newModel.firstName = model.FirstName;
            newModel.lastName = model.LastName;
            newModel.email = model.Email;
            newModel.address = model.Address;
            newModel.address2 = model.Address2;
            newModel.city = model.City;
            newModel.state = model.State;
            newModel.zipcode = model.Zipcode;
            newModel.primarylanguage = model.primarylanguage;
            newModel.contractorCompanyId = model.ContractorCompanyId;
            newModel.twicid = model.twicid;
            newModel.LMSStatus = model.LMSStatus;
            newModel.chkEnglish = model.chkEnglish;
            newModel.chkSpanish = model.chkSpanish;
            newModel.chkOther = model.chkOther;
            newModel.otherlanguage = model.otherlanguage;
            newModel.image = model.image;
            newModel.clientCompanyName = model.clientCompanyName;
            newModel.clientCompanyId = model.clientCompanyId;
            newModel.firstTimeFlag = model.firstTimeFlag;
            newModel.EmpcategoryId = model.EmpcategoryId;
            newModel.facilityName = model.facilityName;
            newModel.companyname = model.companyname;
            newModel.categories = model.categories;
            newModel.primarycontactphone = model.primarycontactphone;
            newModel.isApproved = model.isApproved;
            newModel.SOLRENEXFacilityId = model.SOLRENEXFacilityId;
            newModel.SOLRENEXCompanyId = model.SOLRENEXCompanyId;
            return newModel;
        }
        /// <summary>
        /// Mirrors ConvertToContractorEmployeeDBModel, assigning each property back under the
        /// casing the app model uses. Keep the two methods in step so that no field is dropped on a
        /// save and reload.
        /// </summary>
        public static ContractorEmployeeModel ConvertToContractorEmployeeModel(ContractorEmployeeDBModel model)
        {
            ContractorEmployeeModel newModel = new ContractorEmployeeModel();
            newModel.clientCompanyId = model.clientCompanyId;
            newModel.contractorcompanyname = model.contractorcompanyname;
            newModel.contractorcompanyname = model.contractorcompanyname;
            newModel.DocumentType = model.documentType;
            newModel.id = model.id;
            newModel.FirstName = model.firstName;
            newModel.LastName = model.lastName;
            newModel.Email = model.email;
            newModel.Address = model.address;
            newModel.Address2 = model.address2;
            newModel.City = model.city;
            newModel.State = model.state;
            newModel.Zipcode = model.zipcode;
            newModel.primarylanguage = model.primarylanguage;
            newModel.ContractorCompanyId = model.contractorCompanyId;
            newModel.twicid = model.twicid;
            newModel.LMSStatus = model.LMSStatus;
            newModel.chkEnglish = model.chkEnglish;
            newModel.chkSpanish = model.chkSpanish;
            newModel.chkOther = model.chkOther;
            newModel.otherlanguage = model.otherlanguage;
            newModel.image = model.image;
            newModel.clientCompanyName = model.clientCompanyName;
            newModel.clientCompanyId = model.clientCompanyId;
            newModel.firstTimeFlag = model.firstTimeFlag;
            newModel.EmpcategoryId = model.EmpcategoryId;
            newModel.facilityName = model.facilityName;
            newModel.companyname = model.companyname;
            newModel.categories = model.categories;
            newModel.primarycontactphone = model.primarycontactphone;
            newModel.isApproved = model.isApproved;
            newModel.SOLRENEXFacilityId = model.SOLRENEXFacilityId;
            newModel.SOLRENEXCompanyId = model.SOLRENEXCompanyId;
            return newModel;
        }
        #endregion
        #region "Contractor Attachements Methods"
        /// <summary>
        /// Copies attachment metadata to the storage form. The app model's lower-case fileid,
        /// filename, filetitle, filetype and attachmenttype map to capitalised properties, while
        /// FileFrom and Filepath keep the same name on both sides.
        /// </summary>
        public static FileAttachmentsDBModel ConvertToFileAttachmentsDBModel(FileAttachmentsModel model)
        {
            FileAttachmentsDBModel newModel = new FileAttachmentsDBModel();
            newModel.FileFrom = model.FileFrom;
            newModel.Fileid = model.fileid;
            newModel.Filename = model.filename;
            newModel.Filetitle = model.filetitle;
            newModel.Filetype = model.filetype;
            newModel.Attachmenttype = model.attachmenttype;
            newModel.Filepath = model.Filepath;
            return newModel;
        }
        /// <summary>
        /// Reverses ConvertToFileAttachmentsDBModel over the same seven properties.
        /// </summary>
        public static FileAttachmentsModel ConvertToFileAttachmentsModel(FileAttachmentsDBModel model)
        {
            FileAttachmentsModel newModel = new FileAttachmentsModel();
            newModel.FileFrom = model.FileFrom;
            newModel.fileid = model.Fileid;
            newModel.filename = model.Filename;
            newModel.filetitle = model.Filetitle;
            newModel.filetype = model.Filetype;
            newModel.attachmenttype = model.Attachmenttype;
            newModel.Filepath = model.Filepath;            
            return newModel;
        }
        #endregion
        #region "Contractor Evaluation Methods"
        /// <summary>
        /// Turns the evaluation view model into the data model. Scalars and lists are assigned
        /// directly, so categories, Selectedcategories, contractorQuestionnaire,
        /// NotOnApprovedEmployeesList, channels and the contractor object are shared with the
        /// source rather than copied, and a later change to one shows in the other. Only employees
        /// is rebuilt item by item, because the two sides use different element types. Color,
        /// isVisibleEmpty and heightOfList have no target and are dropped. documentType needs no
        /// copy because both types return the same constant.
        /// </summary>
        public static ContractorsEvaluationdataModel.ContractorEvaluationsModel ConvertToContractorEvaluationsModel(ContractorEvaluationsViewModel evaluation)
        {
            List<ContractorsEvaluationdataModel.Employees> emplist = new List<ContractorsEvaluationdataModel.Employees>();
            ContractorsEvaluationdataModel.ContractorEvaluationsModel catEvalModel = new ContractorsEvaluationdataModel.ContractorEvaluationsModel();
            catEvalModel.id = evaluation.id;
            catEvalModel.clientCompanyId = evaluation.clientCompanyId;
            catEvalModel.clientCompanyName = evaluation.clientCompanyName;
            catEvalModel.contractorcompanyid = evaluation.contractorcompanyid;
            catEvalModel.contractorcompanyname = evaluation.contractorcompanyname;
            catEvalModel.categoryName = evaluation.categoryName;
            catEvalModel.userId = evaluation.userId;
            catEvalModel.companyId = evaluation.companyId;
            catEvalModel.facilityId = evaluation.facilityId;
            catEvalModel.isCreate = evaluation.isCreate;
            catEvalModel.createdBy = evaluation.createdBy;
            catEvalModel.dateCreated = evaluation.dateCreated;
            catEvalModel.updatedBy = evaluation.updatedBy;
            catEvalModel.dateUpdated = evaluation.dateUpdated;
            catEvalModel.isDeleted = evaluation.isDeleted;
            catEvalModel.deletedBy = evaluation.deletedBy;
            catEvalModel.dateDeleted = evaluation.dateDeleted;
            catEvalModel.categories = evaluation.categories;
            catEvalModel.Selectedcategories = evaluation.Selectedcategories;
            catEvalModel.contractorQuestionnaire = evaluation.contractorQuestionnaire;
            catEvalModel.contractor = evaluation.contractor;
            // Each EmployeesViewModel becomes a new Employees with the same eight fields, and
            // Serialno is dropped. For example, 3 source employees give a list of 3 in the same
            // order, and an empty list gives an empty list. A null employees list throws before
            // anything is returned.
            for (int i = 0; i < evaluation.employees.Count; i++)
            {
                ContractorsEvaluationdataModel.Employees emp = new ContractorsEvaluationdataModel.Employees();
                emp.fullname = evaluation.employees[i].fullname;
                emp.id = evaluation.employees[i].id;
                emp.FirstName = evaluation.employees[i].FirstName;
                emp.LastName = evaluation.employees[i].LastName;
                emp.categories = evaluation.employees[i].categories;
                emp.facilityid = evaluation.employees[i].facilityid;
                emp.companyid = evaluation.employees[i].companyid;
                emp.isNotApproved = evaluation.employees[i].isNotApproved;
                emplist.Add(emp);
            }
            // Replaces the empty list that the target creates for itself on construction.
            catEvalModel.employees = emplist;
            catEvalModel.isNotOnApprovedList = evaluation.isNotOnApprovedList;
            catEvalModel.NotOnApprovedEmployeesList = evaluation.NotOnApprovedEmployeesList;
            catEvalModel.isSubmitted = evaluation.isSubmitted;
            catEvalModel.isSaved = evaluation.isSaved;
            catEvalModel.channels = evaluation.channels;
            catEvalModel.isEmailSent = evaluation.isEmailSent;
            catEvalModel.IsArchived = evaluation.IsArchived;
            return catEvalModel;
        }
        #endregion
        #endregion



    }
}
