/*
 * Keeps a local SQLite table of contractor employee records keyed by client company and employee
 * id. The constructor gets a connection through the Xamarin DependencyService, creates the table
 * if it is missing and loads the stored rows into Contractors. SaveContractorsDBModel copies the
 * incoming model's fields onto a new table row and then upserts it. It looks up any stored row for
 * the same client company and id, then updates or inserts while holding the class-wide lock. The
 * query methods return single rows, rows for one contractor company name, or the whole table, each
 * under that same lock.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ZalmeDex.DBModels;
using Xamarin.Forms;

namespace ZalmeDex.SqliteServices
{
    public class ContractorEmployeeDataAccessService
    {
        private SQLite.SQLiteConnection database;
        public ObservableCollection<ContractorEmployeeDBModel> Contractors { get; set; }

        /// <summary>
        /// Static, so all instances of this class share one lock for their database calls; it does
        /// not exclude the other services' locks.
        /// </summary>
        static object collisionLock = new object();

        public ContractorEmployeeDataAccessService()
        {

            database = DependencyService.Get<IDatabaseConnection>().DbConnection();
            database.CreateTable<ContractorEmployeeDBModel>();
            // Filled once at construction; later saves go straight to the database and do not add
            // to this collection.
            Contractors = new ObservableCollection<ContractorEmployeeDBModel>(database.Table<ContractorEmployeeDBModel>());
        }
        public void SaveContractorsDBModel(ContractorEmployeeModel ContractorsModel)
        {
            // Each property is copied by hand, so a field added to both models is not stored until
            // a line for it is added here.
            ContractorEmployeeDBModel contractorsDBModel = new ContractorEmployeeDBModel();
            contractorsDBModel.documentType = ContractorsModel.DocumentType;
            contractorsDBModel.id = ContractorsModel.id;
            contractorsDBModel.firstName = ContractorsModel.FirstName;
            contractorsDBModel.lastName = ContractorsModel.LastName;
            contractorsDBModel.email = ContractorsModel.Email;
            contractorsDBModel.address = ContractorsModel.Address;
            contractorsDBModel.address2 = ContractorsModel.Address2;
            contractorsDBModel.city = ContractorsModel.City;
            contractorsDBModel.state = ContractorsModel.State;
            contractorsDBModel.zipcode = ContractorsModel.Zipcode;
            contractorsDBModel.primarylanguage = ContractorsModel.primarylanguage;
            contractorsDBModel.contractorCompanyId = ContractorsModel.ContractorCompanyId;
            contractorsDBModel.twicid = ContractorsModel.twicid;
            contractorsDBModel.LMSStatus = ContractorsModel.LMSStatus;
            contractorsDBModel.chkEnglish = ContractorsModel.chkEnglish;
            contractorsDBModel.chkSpanish = ContractorsModel.chkSpanish;
            contractorsDBModel.chkOther = ContractorsModel.chkOther;
            contractorsDBModel.otherlanguage = ContractorsModel.otherlanguage;
            contractorsDBModel.image = ContractorsModel.image;
            contractorsDBModel.clientCompanyName = ContractorsModel.clientCompanyName;
            contractorsDBModel.clientCompanyId = ContractorsModel.clientCompanyId;
            contractorsDBModel.firstTimeFlag = ContractorsModel.firstTimeFlag;
            contractorsDBModel.EmpcategoryId = ContractorsModel.EmpcategoryId;
            contractorsDBModel.facilityName = ContractorsModel.facilityName;
            contractorsDBModel.companyname = ContractorsModel.companyname;
            contractorsDBModel.categories = ContractorsModel.categories;
            contractorsDBModel.primarycontactphone = ContractorsModel.primarycontactphone;
            contractorsDBModel.clientCompanyId = ContractorsModel.clientCompanyId;
            contractorsDBModel.contractorcompanyname = ContractorsModel.contractorcompanyname;
            contractorsDBModel.contractorcompanyname = ContractorsModel.contractorcompanyname;
            contractorsDBModel.isApproved = ContractorsModel.isApproved;
            contractorsDBModel.SOLRENEXFacilityId = ContractorsModel.SOLRENEXFacilityId;
            contractorsDBModel.SOLRENEXCompanyId = ContractorsModel.SOLRENEXCompanyId;
            // Rows are matched on client company plus employee id, so one employee id can have a
            // separate row under each client company. For example, saving id E5 for client C1
            // twice updates one row, while E5 for C2 inserts another. The lookup locks on its own
            // before the write locks again.
            var oldModel = GetSavedContractorsbyClientComapnyAndId(ContractorsModel.clientCompanyId, ContractorsModel.id);
            lock (collisionLock)
            {
                if (oldModel != null)
                {
                    // Copying the stored row's AutoId lets Update overwrite that row rather than
                    // treat the new object as unsaved.
                    contractorsDBModel.AutoId = oldModel.AutoId;
                    database.Update(contractorsDBModel);
                }

                else
                {
                    database.Insert(contractorsDBModel);
                }
            }

        }
        public ContractorEmployeeDBModel GetSavedContractorsbyClientComapnyAndId(string CompanyId, string Id)
        {

            lock (collisionLock)
            {
                return database.Table<ContractorEmployeeDBModel>().Where(x => x.clientCompanyId == CompanyId && x.id == Id).FirstOrDefault();

            }

        }
        public List<ContractorEmployeeDBModel> GetSavedContractorsByContractorCompanyName(string Contractorcompanyname)
        {

            lock (collisionLock)
            {
                // Uses exact equality on the contractor company name, so partial names or
                // different letter case match nothing.
                return database.Table<ContractorEmployeeDBModel>().Where(x => x.contractorcompanyname == Contractorcompanyname).ToList();

            }

        }
        public List<ContractorEmployeeDBModel> GetAllContractors()
        {

            lock (collisionLock)
            {
                return database.Table<ContractorEmployeeDBModel>().ToList();

            }

        }

    }
}
