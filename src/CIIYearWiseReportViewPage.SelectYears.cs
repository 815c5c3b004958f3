/*
 * Lets the user pick up to five years and rebuilds the page's contractor injury/illness report
 * from local Couchbase Lite documents for those years. A tap runs SelectYears, which shows a
 * loading dialog, then a multi-choice dialog preset from AppData.indicesforYears, and turns the
 * chosen indices into the SlctYear label and the SelectedYear list. For each year it queries
 * documents of type "Contractor Injury" with that year, optionally narrowed by the ids from
 * GetCompanyFacilityUserId, and wraps the non-deleted rows in one header model per year. The
 * headers go into AppData.ContractorInjuryOrIllnessListReport and are bound to MyListView, newest
 * year first. The page fields isvisiblecountZero, isvisiblecountnotZero and listheightRequest are
 * used as scratch state while each header is built.
 */
using DLToolkit.Forms.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XF.Material.Forms.UI.Dialogs;

namespace ZalmeDex
{
    public partial class CIIYearWiseReportViewPage : ContentPage
    {
        /// <summary>
        /// SelectYears is async void, so this handler returns as soon as the first await is reached
        /// and the rest of the work continues on its own.
        /// </summary>
        private void TapGestureRecognizer_SelectYearTapped(object sender, EventArgs e) => SelectYears();
        /// <summary>
        /// Works in three steps: read the user's choice, rebuild the selection state and label,
        /// then query and group rows per year. Nothing is returned; results land in AppData, the
        /// page fields and MyListView.
        /// </summary>
        private async void SelectYears()
        {
            // The loading dialog opens before the choice dialog and is only closed in the finally
            // block. It therefore stays up for the whole pick-and-query sequence, including when
            // an exception ends the method early.
            IMaterialModalPage ClsPopup = await MaterialDialog.Instance.LoadingDialogAsync("Loading...", AppData.loadingDialogConfiguration);
            try
            {

                // The dialog is preselected with AppData.indicesforYears and returns positions in
                // yearList, not year values. Those positions are used as indices into yearList
                // below.
                int[] selectedstatus = await MaterialDialog.Instance.SelectChoicesAsync("Select Years", yearList, AppData.indicesforYears);
                List<int> SelectedCates = new List<int>();
                SelectedCates = selectedstatus.ToList();
                // With six or more picks, the selection is discarded rather than trimmed. Both
                // AppData lists and SelectedCates are emptied, so the loop below adds nothing,
                // SelectedYear stays empty and the else branch at the end runs. MyListView keeps
                // whatever it showed before, and the next dialog opens with nothing preselected.
                if (SelectedCates.Count > 5)
                {
                    AppData.indicesforYears = new List<int>();
                    AppData.selectedIndicesforYears = new List<int>();
                    SelectedCates = new List<int>();
                    await MaterialDialog.Instance.SnackbarAsync("You can select only 5 years.", "Ok", 3000);
                }
                // The label, SelectedYear and the year-value list are cleared first, so the loop
                // rebuilds them only from this pick and no earlier choice survives.
                SlctYear.Text = string.Empty;
                SelectedYear = new List<string>();
                AppData.selectedIndicesforYears = new List<int>();
                // Builds the label as a comma-joined list in the order the dialog returned. For
                // example, if yearList held 2023, 2022, 2021 and the picks were [0, 2], the label
                // becomes "2023,2021" and SelectedYear becomes ["2023", "2021"].
                for (int i = 0; i < SelectedCates.Count; i++)
                {
                    if (i == 0)
                    {
                        SlctYear.Text = yearList[SelectedCates[i]].ToString();
                    }
                    else
                    {
                        SlctYear.Text = SlctYear.Text + "," + yearList[SelectedCates[i]].ToString();
                    }
                    // Stores the same SelectedCates list object rather than a copy, so the next
                    // dialog opens with these picks preselected. The assignment repeats on each
                    // pass but only matters when at least one year was chosen.
                    AppData.indicesforYears = SelectedCates;
                    // Despite its name, this list receives the year value converted to int, not
                    // the dialog index. Convert.ToInt32 throws if a yearList entry is not numeric,
                    // and the catch then ends the method.
                    AppData.selectedIndicesforYears.Add(Convert.ToInt32(yearList[SelectedCates[i]]));
                    SelectedYear.Add(yearList[SelectedCates[i]].ToString());
                }
                // The report is only rebuilt when at least one year survived the checks above;
                // otherwise the else branch clears the stored selection.
                if (SelectedYear.Count > 0)
                {
                    // The report list is replaced rather than appended to, so each run shows only
                    // the years picked this time.
                    AppData.ContractorInjuryOrIllnessListReport = new List<ReportContractorInjuryOrIllnessModel>();
                    // Counts header models in creation order, which follows the selection order
                    // rather than the sorted display order. It is stamped on each header as Index
                    // and on each of that header's rows as indexOf1.
                    int headerIndex = 0;
                    // The tuple's first list is checked first, the second only when the first is
                    // empty, and with both empty the year is queried without any id filter. The
                    // lists do not change inside the year loop.
                    var companyFacilityId = GetCompanyFacilityUserId();
                    for (int i = 0; i < SelectedYear.Count; i++)
                    {
                        // A fresh row list is made per year and shared by every id queried in that
                        // year, so the rows of all ids end up under one header.
                        List<ContractorInjuryOrIllnessModel> injuryOrIllnessModels = new List<ContractorInjuryOrIllnessModel>();
                        var selectedYear = Convert.ToInt32(SelectedYear[i]);
                        // In this branch, each entry of the tuple's first list is compared with
                        // the document's unitId property.
                        if (companyFacilityId.Item1.Count > 0)
                        {
                            AppData.ContractorInjuryOrIllnessList = new List<ContractorInjuryOrIllnessModel>();
                            // Runs one query per id. The rows keep the order of the id list first
                            // and the date order inside each id's results.
                            foreach (var companyid in companyFacilityId.Item1)
                            {
                                // Filters on documentType equal to "Contractor Injury", year equal
                                // to the selected year as an int, and unitId in a one-element
                                // array, which acts as a plain equality test.
                                var whereClauses = Couchbase.Lite.Query.Expression.Property("documentType").EqualTo(Couchbase.Lite.Query.Expression.String("Contractor Injury"))
                                .And(Couchbase.Lite.Query.Expression.Property("year").EqualTo(Couchbase.Lite.Query.Expression.Int(selectedYear)).And(Couchbase.Lite.Query.Expression.Property("unitId").In(new[] { Couchbase.Lite.Query.Expression.String(companyid) })));
                                // SelectResult.All() returns the whole document under a key equal
                                // to the database name, which is why fields are read through
                                // CouchbaseReplicator.dbName. Results are sorted by the dateOfCase
                                // property in descending order, compared as stored.
                                var allResults = Couchbase.Lite.Query.QueryBuilder.Select(Couchbase.Lite.Query.SelectResult.All(), Couchbase.Lite.Query.SelectResult.Expression(Couchbase.Lite.Query.Meta.ID)).From(Couchbase.Lite.Query.DataSource.Database(CouchbaseReplicator.database))
                                    .Where(whereClauses)
                                    .OrderBy(Couchbase.Lite.Query.Ordering.Property("dateOfCase").Descending()).Execute().AllResults();
                                for (int j = 0; j < allResults.Count; j++)
                                {
                                    // The id comes from the document body's "id" property, not
                                    // from the selected Meta.ID column. Guid.Parse throws on a
                                    // value that is not a GUID, and the catch then stops the whole
                                    // rebuild with the report only partly filled and MyListView
                                    // not updated.
                                    var Id = Guid.Parse(allResults[j][CouchbaseReplicator.dbName].Dictionary.GetValue("id").ToString());
                                    var userId = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetString("userId");
                                    var companyId = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetString("companyId");
                                    var facilityId = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetString("facilityId");
                                    var unitId = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetString("unitId");
                                    var year = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetInt("year");
                                    var caseNo = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetString("caseNo");
                                    var dateOfCase = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetString("dateOfCase");
                                    var nameOfInjured = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetString("nameOfInjured");
                                    var contractCompanyName = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetString("contractCompanyName");
                                    var natureOfInjuryOrIllness = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetString("natureOfInjuryOrIllness");
                                    var recordable = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetBoolean("recordable");
                                    var lostTime = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetBoolean("lostTime");
                                    var illness = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetBoolean("illness");
                                    var fatality = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetBoolean("fatality");
                                    var otherComments = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetString("otherComments");
                                    var isDeleted = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetBoolean("isDeleted");
                                    var deletedBy = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetString("deletedBy");
                                    var dateDeleted = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetString("dateDeleted");
                                    var createdBy = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetString("createdBy");
                                    var dateCreated = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetString("dateCreated");
                                    var updatedBy = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetString("updatedBy");
                                    var dateUpdated = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetString("dateUpdated");
                                    // The channels array is copied into a plain string list so the
                                    // model holds no Couchbase objects.
                                    var channels = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetArray("channels");
                                    List<string> listChannels = new List<string>();
                                    for (int i1 = 0; i1 < channels.Count; i1++)
                                    {
                                        listChannels.Add(channels[i1].ToString());
                                    }
                                    // Soft-deleted documents are read but left out here. They
                                    // still advance j, so indexOf can skip numbers.
                                    if (isDeleted != true)
                                    {
                                        // indexOf is the row's position in this one query's
                                        // results, so it restarts at 0 for each id. indexOf1 ties
                                        // the row to the header being built for this year.
                                        var injuryOrIllnessModel = new ContractorInjuryOrIllnessModel
                                        {
                                            id = Id.ToString(),
                                            userId = userId,
                                            companyId = companyId,
                                            facilityId = facilityId,
                                            unitId = unitId,
                                            year = year,
                                            caseNo = caseNo,
                                            dateOfCase = dateOfCase,
                                            nameOfInjured = nameOfInjured,
                                            contractCompanyName = contractCompanyName,
                                            natureOfInjuryOrIllness = natureOfInjuryOrIllness,
                                            recordable = recordable,
                                            lostTime = lostTime,
                                            illness = illness,
                                            fatality = fatality,
                                            otherComments = otherComments,
                                            isDeleted = isDeleted,
                                            deletedBy = deletedBy,
                                            dateDeleted = dateDeleted,
                                            createdBy = createdBy,
                                            dateCreated = dateCreated,
                                            updatedBy = updatedBy,
                                            dateUpdated = dateUpdated,
                                            channels = listChannels,
                                            indexOf = j,
                                            indexOf1 = headerIndex
                                        };
                                        injuryOrIllnessModels.Add(injuryOrIllnessModel);
                                    }
                                }
                                // Recomputed after each id from the cumulative row list, so after
                                // the loop the values describe all ids for the year. The height is
                                // 105 per row plus 100; for example, 3 rows give 3 × 105 + 100 =
                                // 415.
                                if (injuryOrIllnessModels.Count > 0)
                                {
                                    isvisiblecountZero = false;
                                    isvisiblecountnotZero = true;
                                    int itemscount = injuryOrIllnessModels.Count;
                                    double height = 105;
                                    double height1 = 0;
                                    height1 = itemscount * height;
                                    listheightRequest = height1 + 100;
                                }
                                else
                                {
                                    // With no rows yet, the empty-state flag is set and the list
                                    // height is 0.
                                    isvisiblecountZero = true;
                                    isvisiblecountnotZero = false;
                                    listheightRequest = 0;
                                }
                            }
                            
                            // One header per year, collapsed at first, carrying that year's rows
                            // and the flag and height values left by the last id processed.
                            // ReportName joins a fixed text with the year string.
                            ReportContractorInjuryOrIllnessModel contractorInjuryOrIllnessModels = new ReportContractorInjuryOrIllnessModel
                            {
                                Index = headerIndex,
                                YearOfRecord = Convert.ToInt32(SelectedYear[i]),
                                ReportName = "Contractor Injury/Illness Log for " + SelectedYear[i],
                                isExpand = false,
                                injuryOrIllnessModels = injuryOrIllnessModels,
                                isvisiblecounto = isvisiblecountZero,
                                isvisiblecount = isvisiblecountnotZero,
                                heightOfList = listheightRequest
                            };
                            AppData.ContractorInjuryOrIllnessListReport.Add(contractorInjuryOrIllnessModels);
                            // Advanced only after the header is added, so the rows stamped above
                            // and their header share the same number.
                            headerIndex = headerIndex + 1;
                        }
                        else if (companyFacilityId.Item2.Count > 0)
                        {
                            AppData.ContractorInjuryOrIllnessList = new List<ContractorInjuryOrIllnessModel>();
                            // In this branch the ids come from the tuple's second list and are
                            // matched against facilityId. Otherwise the steps mirror the unitId
                            // branch: one query per id, all rows gathered into this year's list.
                            foreach (var facilityid in companyFacilityId.Item2)
                            {
                                // Same type and year filter as the unitId branch, with facilityId
                                // in a one-element array as the narrowing test.
                                var whereClauses = Couchbase.Lite.Query.Expression.Property("documentType").EqualTo(Couchbase.Lite.Query.Expression.String("Contractor Injury"))
                               .And(Couchbase.Lite.Query.Expression.Property("year").EqualTo(Couchbase.Lite.Query.Expression.Int(selectedYear)).And(Couchbase.Lite.Query.Expression.Property("facilityId").In(new[] { Couchbase.Lite.Query.Expression.String(facilityid) })));
                                var allResults = Couchbase.Lite.Query.QueryBuilder.Select(Couchbase.Lite.Query.SelectResult.All(), Couchbase.Lite.Query.SelectResult.Expression(Couchbase.Lite.Query.Meta.ID)).From(Couchbase.Lite.Query.DataSource.Database(CouchbaseReplicator.database))
                                    .Where(whereClauses)
                                    .OrderBy(Couchbase.Lite.Query.Ordering.Property("dateOfCase").Descending()).Execute().AllResults();
                                // Reads each document from under the database-name key, as in the
                                // unitId branch. A non-GUID "id" again throws into the catch.
                                for (int j = 0; j < allResults.Count; j++)
                                {
                                    var Id = Guid.Parse(allResults[j][CouchbaseReplicator.dbName].Dictionary.GetValue("id").ToString());
                                    var userId = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetString("userId");
                                    var companyId = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetString("companyId");
                                    var facilityId = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetString("facilityId");
                                    var unitId = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetString("unitId");
                                    var year = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetInt("year");
                                    var caseNo = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetString("caseNo");
                                    var dateOfCase = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetString("dateOfCase");
                                    var nameOfInjured = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetString("nameOfInjured");
                                    var contractCompanyName = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetString("contractCompanyName");
                                    var natureOfInjuryOrIllness = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetString("natureOfInjuryOrIllness");
                                    var recordable = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetBoolean("recordable");
                                    var lostTime = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetBoolean("lostTime");
                                    var illness = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetBoolean("illness");
                                    var fatality = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetBoolean("fatality");
                                    var otherComments = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetString("otherComments");
                                    var isDeleted = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetBoolean("isDeleted");
                                    var deletedBy = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetString("deletedBy");
                                    var dateDeleted = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetString("dateDeleted");
                                    var createdBy = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetString("createdBy");
                                    var dateCreated = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetString("dateCreated");
                                    var updatedBy = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetString("updatedBy");
                                    var dateUpdated = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetString("dateUpdated");
                                    var channels = allResults[j][CouchbaseReplicator.dbName].Dictionary.GetArray("channels");
                                    List<string> listChannels = new List<string>();
                                    for (int i1 = 0; i1 < channels.Count; i1++)
                                    {
                                        listChannels.Add(channels[i1].ToString());
                                    }
                                    // Deleted documents are skipped, but j still counts them in
                                    // indexOf.
                                    if (isDeleted != true)
                                    {
                                        var injuryOrIllnessModel = new ContractorInjuryOrIllnessModel
                                        {
                                            id = Id.ToString(),
                                            userId = userId,
                                            companyId = companyId,
                                            facilityId = facilityId,
                                            unitId = unitId,
                                            year = year,
                                            caseNo = caseNo,
                                            dateOfCase = dateOfCase,
                                            nameOfInjured = nameOfInjured,
                                            contractCompanyName = contractCompanyName,
                                            natureOfInjuryOrIllness = natureOfInjuryOrIllness,
                                            recordable = recordable,
                                            lostTime = lostTime,
                                            illness = illness,
                                            fatality = fatality,
                                            otherComments = otherComments,
                                            isDeleted = isDeleted,
                                            deletedBy = deletedBy,
                                            dateDeleted = dateDeleted,
                                            createdBy = createdBy,
                                            dateCreated = dateCreated,
                                            updatedBy = updatedBy,
                                            dateUpdated = dateUpdated,
                                            channels = listChannels,
                                            indexOf = j,
                                            indexOf1 = headerIndex
                                        };
                                        injuryOrIllnessModels.Add(injuryOrIllnessModel);
                                    }
                                }
                                // Same sizing as the unitId branch: 105 per row plus 100, or 0
                                // with the empty-state flag when no rows were kept so far.
                                if (injuryOrIllnessModels.Count > 0)
                                {
                                    isvisiblecountZero = false;
                                    isvisiblecountnotZero = true;
                                    int itemscount = injuryOrIllnessModels.Count;
                                    double height = 105;
                                    double height1 = 0;
                                    height1 = itemscount * height;
                                    listheightRequest = height1 + 100;
                                }
                                else
                                {
                                    isvisiblecountZero = true;
                                    isvisiblecountnotZero = false;
                                    listheightRequest = 0;
                                }
                            }
                            
                            // Builds this year's header from the facility-filtered rows with the
                            // current headerIndex; the index is incremented right after it is
                            // added.
                            ReportContractorInjuryOrIllnessModel contractorInjuryOrIllnessModels = new ReportContractorInjuryOrIllnessModel
                            {
                                Index = headerIndex,
                                YearOfRecord = Convert.ToInt32(SelectedYear[i]),
                                ReportName = "Contractor Injury/Illness Log for " + SelectedYear[i],
                                isExpand = false,
                                injuryOrIllnessModels = injuryOrIllnessModels,
                                isvisiblecounto = isvisiblecountZero,
                                isvisiblecount = isvisiblecountnotZero,
                                heightOfList = listheightRequest
                            };
                            AppData.ContractorInjuryOrIllnessListReport.Add(contractorInjuryOrIllnessModels);
                            headerIndex = headerIndex + 1;
                        }
                        else
                        {
                            // With neither id list filled, only type and year are filtered, so
                            // every contractor injury document of that year in the local database
                            // is included.
                            var whereClauses = Couchbase.Lite.Query.Expression.Property("documentType").EqualTo(Couchbase.Lite.Query.Expression.String("Contractor Injury"))
                                .And(Couchbase.Lite.Query.Expression.Property("year").EqualTo(Couchbase.Lite.Query.Expression.Int(selectedYear)));
                            // Runs a single query, so j is unique within this year and indexOf is
                            // the position in the full date-sorted result.
                            var list = Couchbase.Lite.Query.QueryBuilder.Select(Couchbase.Lite.Query.SelectResult.All(), Couchbase.Lite.Query.SelectResult.Expression(Couchbase.Lite.Query.Meta.ID)).From(Couchbase.Lite.Query.DataSource.Database(CouchbaseReplicator.database))
                                .Where(whereClauses).OrderBy(Couchbase.Lite.Query.Ordering.Property("dateOfCase").Descending()).Execute().AllResults();
                            AppData.ContractorInjuryOrIllnessList = new List<ContractorInjuryOrIllnessModel>();
                            // Fields are read the same way as in the id-filtered branches, from
                            // under the database-name key.
                            for (int j = 0; j < list.Count; j++)
                            {
                                var Id = Guid.Parse(list[j][CouchbaseReplicator.dbName].Dictionary.GetValue("id").ToString());
                                var userId = list[j][CouchbaseReplicator.dbName].Dictionary.GetString("userId");
                                var companyId = list[j][CouchbaseReplicator.dbName].Dictionary.GetString("companyId");
                                var facilityId = list[j][CouchbaseReplicator.dbName].Dictionary.GetString("facilityId");
                                var unitId = list[j][CouchbaseReplicator.dbName].Dictionary.GetString("unitId");
                                var year = list[j][CouchbaseReplicator.dbName].Dictionary.GetInt("year");
                                var caseNo = list[j][CouchbaseReplicator.dbName].Dictionary.GetString("caseNo");
                                var dateOfCase = list[j][CouchbaseReplicator.dbName].Dictionary.GetString("dateOfCase");
                                var nameOfInjured = list[j][CouchbaseReplicator.dbName].Dictionary.GetString("nameOfInjured");
                                var contractCompanyName = list[j][CouchbaseReplicator.dbName].Dictionary.GetString("contractCompanyName");
                                var natureOfInjuryOrIllness = list[j][CouchbaseReplicator.dbName].Dictionary.GetString("natureOfInjuryOrIllness");
                                var recordable = list[j][CouchbaseReplicator.dbName].Dictionary.GetBoolean("recordable");
                                var lostTime = list[j][CouchbaseReplicator.dbName].Dictionary.GetBoolean("lostTime");
                                var illness = list[j][CouchbaseReplicator.dbName].Dictionary.GetBoolean("illness");
                                var fatality = list[j][CouchbaseReplicator.dbName].Dictionary.GetBoolean("fatality");
                                var otherComments = list[j][CouchbaseReplicator.dbName].Dictionary.GetString("otherComments");
                                var isDeleted = list[j][CouchbaseReplicator.dbName].Dictionary.GetBoolean("isDeleted");
                                var deletedBy = list[j][CouchbaseReplicator.dbName].Dictionary.GetString("deletedBy");
                                var dateDeleted = list[j][CouchbaseReplicator.dbName].Dictionary.GetString("dateDeleted");
                                var createdBy = list[j][CouchbaseReplicator.dbName].Dictionary.GetString("createdBy");
                                var dateCreated = list[j][CouchbaseReplicator.dbName].Dictionary.GetString("dateCreated");
                                var updatedBy = list[j][CouchbaseReplicator.dbName].Dictionary.GetString("updatedBy");
                                var dateUpdated = list[j][CouchbaseReplicator.dbName].Dictionary.GetString("dateUpdated");
                                var channels = list[j][CouchbaseReplicator.dbName].Dictionary.GetArray("channels");
                                List<string> listChannels = new List<string>();
                                for (int i1 = 0; i1 < channels.Count; i1++)
                                {
                                    listChannels.Add(channels[i1].ToString());
                                }
                                // Deleted rows are dropped here as in the other branches; they
                                // still count toward j.
                                if (isDeleted != true)
                                {
                                    var injuryOrIllnessModel = new ContractorInjuryOrIllnessModel
                                    {
                                        id = Id.ToString(),
                                        userId = userId,
                                        companyId = companyId,
                                        facilityId = facilityId,
                                        unitId = unitId,
                                        year = year,
                                        caseNo = caseNo,
                                        dateOfCase = dateOfCase,
                                        nameOfInjured = nameOfInjured,
                                        contractCompanyName = contractCompanyName,
                                        natureOfInjuryOrIllness = natureOfInjuryOrIllness,
                                        recordable = recordable,
                                        lostTime = lostTime,
                                        illness = illness,
                                        fatality = fatality,
                                        otherComments = otherComments,
                                        isDeleted = isDeleted,
                                        deletedBy = deletedBy,
                                        dateDeleted = dateDeleted,
                                        createdBy = createdBy,
                                        dateCreated = dateCreated,
                                        updatedBy = updatedBy,
                                        dateUpdated = dateUpdated,
                                        channels = listChannels,
                                        indexOf = j,
                                        indexOf1 = headerIndex
                                    };
                                    injuryOrIllnessModels.Add(injuryOrIllnessModel);
                                }
                            }
                            // With a single query, these values are set once per year: for
                            // example, 0 kept rows give height 0 and the empty-state flag.
                            if (injuryOrIllnessModels.Count > 0)
                            {
                                isvisiblecountZero = false;
                                isvisiblecountnotZero = true;
                                int itemscount = injuryOrIllnessModels.Count;
                                double height = 105;
                                double height1 = 0;
                                height1 = itemscount * height;
                                listheightRequest = height1 + 100;
                            }
                            else
                            {
                                isvisiblecountZero = true;
                                isvisiblecountnotZero = false;
                                listheightRequest = 0;
                            }
                            // Header for the unfiltered case, built the same way as the
                            // id-filtered ones.
                            ReportContractorInjuryOrIllnessModel contractorInjuryOrIllnessModels = new ReportContractorInjuryOrIllnessModel
                            {
                                Index = headerIndex,
                                YearOfRecord = Convert.ToInt32(SelectedYear[i]),
                                ReportName = "Contractor Injury/Illness Log for " + SelectedYear[i],
                                isExpand = false,
                                injuryOrIllnessModels = injuryOrIllnessModels,
                                isvisiblecounto = isvisiblecountZero,
                                isvisiblecount = isvisiblecountnotZero,
                                heightOfList = listheightRequest
                            };
                            AppData.ContractorInjuryOrIllnessListReport.Add(contractorInjuryOrIllnessModels);
                            // Keeps headerIndex in step with the number of headers added, one per
                            // selected year.
                            headerIndex = headerIndex + 1;
                        }
                    }
                    // The source is cleared before a new sorted list is assigned, so the view is
                    // rebound to the new headers.
                    MyListView.ItemsSource = null;
                    // Display order is by YearOfRecord, newest first, whatever order the years
                    // were picked in. For example, picks 2019 then 2021 show 2021 first, although
                    // 2019 holds Index 0.
                    MyListView.ItemsSource = AppData.ContractorInjuryOrIllnessListReport.OrderByDescending(x => x.YearOfRecord).ToList();
                }
                else
                {
                    // Reached when no years were picked or the five-year limit was exceeded. The
                    // stored selection is emptied, so the next dialog opens with nothing
                    // preselected.
                    AppData.indicesforYears = new List<int>();
                    AppData.selectedIndicesforYears = new List<int>();
                    SelectedCates = new List<int>();
                }
                // The local list is dropped, but AppData.indicesforYears may still refer to the
                // same list object assigned in the loop.
                SelectedCates = null;
            }
            catch (Exception ex)
            {
            }
            finally
            {
                // Runs whether the method finishes, returns early or throws, so the loading dialog
                // opened at the start is always dismissed.
                await ClsPopup.DismissAsync();
            }
        }

    }
}
