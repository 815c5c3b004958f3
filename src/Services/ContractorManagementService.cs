/*
 * Fetches contractor data from web endpoints whose base addresses come from AppData, and merges
 * the per-request results into one list. The dashboard method makes one GET per facility and
 * company pair and stamps each returned record with that pair's ids. The approved-list method
 * makes one GET per dashboard record, passing its client, contractor and facility ids and its
 * category codes, and copies the record's identifying fields onto each returned employee. Both
 * return a tuple of the gathered list and an error flag instead of throwing, so callers must check
 * the flag and may still receive partial results.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json;
using ZalmeDex.Services;

namespace ZalmeDex.Services
{
   public class ContractorManagementService
    {
        #region "Get Dashboard"

        /// <summary>
        /// Requests run one after another, each with a new HttpClient. Example: two pairs returning
        /// 3 and 2 records give a list of 5, and each record carries the ids of its own pair.
        /// </summary>
        public async Task<Tuple<List<ContractorDashboardModel>, bool>> GetContractorDashboardAsync(List<facilityCompany> facilityCompanies)
        {
            List<ContractorDashboardModel> Returncontractors = new List<ContractorDashboardModel>();
            List<ContractorDashboardModel> contractors = new List<ContractorDashboardModel>();
            var isErrorInService = false;
            try
            {
                // The base address must begin with http, which also covers https. Otherwise no
                // request is made, and an empty list is returned with the flag set.
                if (AppData.getContractorDetails.StartsWith("http") || AppData.getContractorDetails.StartsWith("https"))
                {
                    foreach (var facilitycompany in facilityCompanies)
                    {
                        using (var client = new HttpClient())
                        {
                            client.DefaultRequestHeaders.Accept.Clear();
                            var response = await client.GetAsync(AppData.getContractorDetails + "/" + facilitycompany.CompanyId + "/" + facilitycompany.facilityid);
                            // Only 200 and 401 are told apart. A 401 sets the flag, while any
                            // other status is skipped silently and the loop moves on to the next
                            // pair.
                            if (response.StatusCode == System.Net.HttpStatusCode.OK)
                            {
                                // The body is parsed twice: the first pass yields a JSON value
                                // whose ToString text is parsed into the list. This works whether
                                // the body is a JSON array or a JSON string that contains one.
                                contractors = JsonConvert.DeserializeObject<List<ContractorDashboardModel>>(JsonConvert.DeserializeObject(await response.Content.ReadAsStringAsync()).ToString());
                                if (contractors.Count > 0)
                                    foreach (var x in contractors)
                                    {
                                        // Overwrites whatever the server sent with the ids of the
                                        // requesting pair, tying each record to the pair it was
                                        // fetched for.
                                        x.SOLRENEXCompanyId = facilitycompany.CompanyId;
                                        x.SOLRENEXFacilityId = facilitycompany.facilityid;
                                        Returncontractors.Add(x);
                                    }
                            }
                            else if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                            {
                                isErrorInService = true;
                            }
                        }
                    }
                }
                else
                {
                    isErrorInService = true;
                }
            }
            catch (Exception)
            {
                // Any exception, including a parse failure, ends the remaining requests, but
                // records gathered from earlier pairs are still returned.
                isErrorInService = true;
            }
            return new Tuple<List<ContractorDashboardModel>, bool>(Returncontractors, isErrorInService);
        }
        #endregion
        #region Approved Contractor List
        /// <summary>
        /// Takes dashboard records, such as those returned by GetContractorDashboardAsync, and
        /// returns the employees approved for each record's client, contractor, facility and
        /// categories, together with the same kind of error flag.
        /// </summary>
        public async Task<Tuple<List<ContractorEmployeeModel>, bool>> GetApprovedclientFacilityList(List<ContractorDashboardModel> ACcontractorsList)
        {
            List<ContractorEmployeeModel> Returncontractors = new List<ContractorEmployeeModel>();
            List<ContractorEmployeeModel> contractors = new List<ContractorEmployeeModel>();
            var isErrorInService = false;
            try
            {
                if (AppData.getContractorApprovedclientFacilityList.StartsWith("http") || AppData.getContractorApprovedclientFacilityList.StartsWith("https"))
                {
                    foreach (var item in ACcontractorsList)
                    {
                        // Joins the category ids with commas to form the last path segment.
                        // Example: ids 4, 7 and 9 give "4,7,9" once the trailing comma is cut.
                        // With no categories the segment is empty and the URL ends in a slash. A
                        // null category list throws, which the catch turns into the error flag.
                        string category = "";
                        foreach (var i in item.catCodesSetByClient)
                        {
                            category = category + i.Id + ",";
                        }
                        if (category.Length > 0)
                            category = category.Substring(0, category.Length - 1);

                        using (var client = new HttpClient())
                        {
                            client.DefaultRequestHeaders.Accept.Clear();
                            // The path order is client company, contractor company, facility, then
                            // categories.
                            var response = await client.GetAsync(AppData.getContractorApprovedclientFacilityList + "/" + item.clientCompanyId + "/" + item.contractorcompanyid+ "/"+ item.facilityid + "/"+ category);
                            if (response.StatusCode == System.Net.HttpStatusCode.OK)
                            {
                                contractors = JsonConvert.DeserializeObject<List<ContractorEmployeeModel>>(JsonConvert.DeserializeObject(await response.Content.ReadAsStringAsync()).ToString());
                                if (contractors.Count > 0)
                                    foreach (var x in contractors)
                                    {
                                        // Copies the parent record's identifying fields onto each
                                        // employee, overwriting any values the server returned, so
                                        // every employee can be grouped by client, contractor and
                                        // facility.
                                        x.clientCompanyId = item.clientCompanyId;
                                        x.clientCompanyName = item.clientCompanyName;
                                        x.contractorcompanyid = item.contractorcompanyid;
                                        x.contractorcompanyname = item.contractorcompanyname;
                                        x.facilityid = item.facilityid;
                                        x.facilityName = item.facilityName;
                                        x.SOLRENEXFacilityId = item.SOLRENEXFacilityId;
                                        x.SOLRENEXCompanyId = item.SOLRENEXCompanyId;
                                        Returncontractors.Add(x);
                                    }
                            }
                            else if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                            {
                                isErrorInService = true;
                            }
                        }
                    }
                }
                else
                {
                    isErrorInService = true;
                }
            }
            catch (Exception)
            {
                // As in the dashboard method, an exception stops the remaining requests but keeps
                // the employees already collected.
                isErrorInService = true;
            }
            return new Tuple<List<ContractorEmployeeModel>, bool>(Returncontractors, isErrorInService);
        }
        #endregion

    }
}
