/*
 * Keeps a local SQLite table of contractor dashboard rows, one row per client company, contractor
 * company and facility. The constructor gets a connection through the Xamarin DependencyService,
 * creates the table if it is missing and loads the stored rows into Contractors.
 * SaveContractorsDBModel maps an incoming model to a table row and upserts it: it first looks up a
 * stored row by the three ids, then updates or inserts under the class-wide lock. Each query takes
 * the same lock around its read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;
using ZalmeDex.DBModels;
using Xamarin.Forms;

namespace ZalmeDex.SqliteServices
{
    public class ContractorDashboardDataAccessService
    {
        private SQLite.SQLiteConnection database;
        public ObservableCollection<ContractorDashboardDBModel> Contractors { get; set; }

        /// <summary>
        /// Static, so every instance of this class serializes its database calls on one lock; the
        /// other data access services each hold a separate lock.
        /// </summary>
        static object collisionLock = new object();

        public ContractorDashboardDataAccessService()
        {

            database = DependencyService.Get<IDatabaseConnection>().DbConnection();
            database.CreateTable<ContractorDashboardDBModel>();
            // Filled once at construction; later saves write only to the database, so this
            // collection does not show them.
            Contractors = new ObservableCollection<ContractorDashboardDBModel>(database.Table<ContractorDashboardDBModel>());
        }
        public void SaveContractorsDBModel(ContractorDashboardModel ContractorsModel)
        {
            ContractorDashboardDBModel contractorsDBModel = new ContractorDashboardDBModel();
            contractorsDBModel.clientCompanyId = ContractorsModel.clientCompanyId;
            contractorsDBModel.clientCompanyName = ContractorsModel.clientCompanyName;
            contractorsDBModel.contractorcompanyid = ContractorsModel.contractorcompanyid;
            contractorsDBModel.contractorcompanyname = ContractorsModel.contractorcompanyname;
            contractorsDBModel.facilityid = ContractorsModel.facilityid;
            contractorsDBModel.facilityName = ContractorsModel.facilityName;
            contractorsDBModel.UserId = ContractorsModel.UserId;
            contractorsDBModel.status = ContractorsModel.status;
            // The category code collection has no column of its own and is stored as JSON text;
            // Newtonsoft writes a null collection as the text "null".
            var jsonResult = JsonConvert.SerializeObject(ContractorsModel.catCodesSetByClient);
            contractorsDBModel.catCodesSetByClientJSON = jsonResult;
            contractorsDBModel.categoryName = ContractorsModel.categoryName;

            contractorsDBModel.SOLRENEXFacilityId = ContractorsModel.SOLRENEXFacilityId;
            contractorsDBModel.SOLRENEXCompanyId = ContractorsModel.SOLRENEXCompanyId;
            // The upsert key is the triple of client company, contractor company and facility ids:
            // saving C1/K7/F2 twice updates one row, while C1/K7/F3 adds a second. This lookup
            // takes and releases the lock before the write below takes it again.
            var oldModel = GetSavedContractorsbyClientAndContractorComapnyAndFacility(
ContractorsModel.clientCompanyId, ContractorsModel.contractorcompanyid, ContractorsModel.facilityid);
            lock (collisionLock)
            {
                if (oldModel != null)
                {
                    // Copying the stored row's AutoId lets Update address that existing row
                    // instead of the fresh object's unset id.
                    contractorsDBModel.AutoId = oldModel.AutoId;
                    database.Update(contractorsDBModel);
                }


                else
                {
                    database.Insert(contractorsDBModel);
                }
            }

        }
        public ContractorDashboardDBModel GetSavedContractorsbyClientAndContractorComapnyAndFacility(string CompanyId, string Contractorcompanyid, string facilityid)
        {

            lock (collisionLock)
            {
                return database.Table<ContractorDashboardDBModel>().Where(x => x.clientCompanyId == CompanyId && x.contractorcompanyid == Contractorcompanyid && x.facilityid == facilityid).FirstOrDefault();

            }

        }
        public List<ContractorDashboardDBModel> SearchedContractorsByContractorCompanyName(string Contractorcompanyname,string categories,string userid)
        {

            lock (collisionLock)
            {
				// Filters to the given user first, then keeps rows whose contractor company name
				// contains the search text or whose category name contains the categories text.
				// For example, user u1 with "Acme" and "Weld" gets u1 rows named like Acme or in a
				// Weld category.
				return database.Table<ContractorDashboardDBModel>().Where(x=>x.UserId == userid && (x.contractorcompanyname.Contains(Contractorcompanyname) || x.categoryName.Contains(categories))).ToList();

            }

        }
        public List<ContractorDashboardDBModel> GetAllContractors()
        {

            lock (collisionLock)
            {
                return database.Table<ContractorDashboardDBModel>().ToList();

            }

        }

    }
}
