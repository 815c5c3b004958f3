/*
 * Shows this calendar year's contractor injury and illness log entries, read from the local
 * Couchbase Lite database and limited to the units or facilities the logged-in user is registered
 * for. The constructor and OnAppearing both call RefreshontractorInjuryOrIllnessList. That method
 * shows the busy indicator and awaits getContractorInjuryIllnessloglist, which asks
 * GetCompanyFacilityUserId for the scope, fills the shared AppData.ContractorInjuryOrIllnessList
 * and returns a date-sorted copy for the list view. The search box filters that shared list in
 * memory without querying again. While the page is visible it listens for "OnConnectionChanged" to
 * toggle the element named test, restart replication and reload; OnDisappearing stops listening.
 */
using Couchbase.Lite;
using Couchbase.Lite.Query;
using DLToolkit.Forms.Controls;
using Plugin.Connectivity;
using ZalmeDex.CustomControl;
using ZalmeDex.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContractorInjuryAndIllnessLogsPage : ContentPage
    {
        /// <summary>
        /// Year used in the query's "year" filter. Each load resets it to DateTime.Now.Year, so the
        /// list follows the current calendar year, the same year OnAppearing writes into lableyear.
        /// </summary>
        private int Currentyear;
        /// <summary>
        /// Replaced on every search text change. The previous source is cancelled first, so at most
        /// one uncancelled source exists at a time.
        /// </summary>
        CancellationTokenSource _tokenSource;
        /// <summary>
        /// Builds the page, adds the "Sync Data" menu item and starts a first load. The load method
        /// is async void, so it keeps running after the constructor returns, and its own errors are
        /// caught inside it rather than by this try. OnAppearing also calls it, so the first
        /// display of the page starts two loads.
        /// </summary>
        public ContractorInjuryAndIllnessLogsPage()
        {
            InitializeComponent();
            try
            {
                // GetCompanyFacilityUserId later reads AppData.RegisterUser. If that list is empty
                // when a load runs, the load falls through to the unscoped query for all records
                // of the year.
                MainPage mn = new MainPage();
                mn.getUsersData();
                // Secondary order puts the item in the overflow menu rather than on the bar. Its
                // command calls SYNC_Clicked.
                ToolbarItem firstitem = new ToolbarItem() { Text = "Sync Data", Order = ToolbarItemOrder.Secondary, Priority = 0, Command = new Command(SYNC_Clicked) };
                ToolbarItems.Add(firstitem);
                RefreshontractorInjuryOrIllnessList();
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Re-runs only the local database query. It does not start replication; that happens only
        /// in the connection-change handler set up in OnAppearing.
        /// </summary>
        async void SYNC_Clicked()
        {
            try
            {
               
                RefreshontractorInjuryOrIllnessList();


            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Runs each time the page becomes visible. It sets the connectivity indicator, subscribes
        /// to connection changes, sets title and year, and reloads. The subscription made here is
        /// removed in OnDisappearing, so there is one subscription per visible period.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                // Snapshot of connectivity at the moment the page appears. Later changes arrive
                // through the message subscription below.
                if (CrossConnectivity.Current.IsConnected)
                {
                    test.IsVisible = false;
                }
                else
                {
                    test.IsVisible = true;
                }
                // The handler runs when App sends "OnConnectionChanged". It ignores the sender and
                // reads CrossConnectivity again to learn the new state.
                MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", (sender) =>
                {
                    try
                    {

                        // Supplies the stored login (username, password, sgurl) used to restart
                        // replication.
                        LoginInfoDataAccess lid = new LoginInfoDataAccess();
                        if (CrossConnectivity.Current.IsConnected)
                        {
                            test.IsVisible = false;
                            // The statuses "Stopped", "Offline" and "Error" all lead to the same
                            // restart with the stored credentials. Any other status string leaves
                            // replication alone. If no login is stored, no restart happens, but
                            // the list is still reloaded below.
                            if (AppData.ReplicationStatus == "Stopped")
                            {
                                var objLoginInfo = lid.GetLoginInfo();

                                if (objLoginInfo != null)
                                {
                                    // The stored sync URL is copied into AppData.sgurl before
                                    // replication is started with the stored username and
                                    // password.
                                    AppData.sgurl = objLoginInfo.sgurl;
                                    CouchbaseReplicator.startCBReplicator(objLoginInfo.username, objLoginInfo.password);
                                }
                            }
                            else if (AppData.ReplicationStatus == "Offline")
                            {
                                var objLoginInfo = lid.GetLoginInfo();

                                if (objLoginInfo != null)
                                {
                                    AppData.sgurl = objLoginInfo.sgurl;
                                    CouchbaseReplicator.startCBReplicator(objLoginInfo.username, objLoginInfo.password);
                                }
                            }
                            else if (AppData.ReplicationStatus == "Error")
                            {
                                var objLoginInfo = lid.GetLoginInfo();

                                if (objLoginInfo != null)
                                {
                                    AppData.sgurl = objLoginInfo.sgurl;
                                    CouchbaseReplicator.startCBReplicator(objLoginInfo.username, objLoginInfo.password);
                                }
                            }

                            // Reloads straight after starting replication, without waiting for it.
                            // Documents still being pulled appear only on a later refresh.
                            RefreshontractorInjuryOrIllnessList();


                        }
                        else
                        {
                            // Offline: only the indicator changes. The list keeps what was last
                            // loaded.
                            test.IsVisible = true;
                        }

                    }
                    catch (Exception ex)
                    {

                    }
                });

                // Title and year label are set on every appearance, so the year shown rolls over
                // if the page is shown again after New Year.
                Title = "Contractor Injury/Illness Log";
                DateTime date = DateTime.Now;
                lableyear.Text = date.Year.ToString();
                Currentyear = date.Year;

                RefreshontractorInjuryOrIllnessList();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Removing the subscription stops a hidden page from reacting to connection changes and
        /// reloading in the background.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
        }
        /// <summary>
        /// Picks one of three query scopes. Unit ids take priority; facility ids are used only when
        /// there are no unit ids; with neither, every "Contractor Injury" document of the year is
        /// read. Each branch replaces AppData.ContractorInjuryOrIllnessList, so earlier results are
        /// dropped. Example: units ["u1","u2"] with facility "f1" run two unitId queries, and "f1"
        /// is not used. The result is a sorted copy; the shared list keeps per-query order.
        /// </summary>
        public async Task<List<ContractorInjuryOrIllnessModel>> getContractorInjuryIllnessloglist()
        {
            Currentyear = DateTime.Now.Year;

            // Item1 holds unit ids and Item2 holds facility ids, both with duplicates removed.
            var Result = GetCompanyFacilityUserId();
            if (Result.Item1.Count > 0)
            {
                AppData.ContractorInjuryOrIllnessList = new List<ContractorInjuryOrIllnessModel>();
                foreach (var io_unitId in Result.Item1)
                {
                    // Matches documentType "Contractor Injury", year equal to Currentyear, and
                    // unitId equal to this unit. Each unit is a separate query, and the results
                    // are appended in unit order.
                    var _queryio = Expression.Property("documentType").EqualTo(Expression.String("Contractor Injury")).And(Expression.Property("year").EqualTo(Expression.Int(Currentyear)).And(Expression.Property("unitId").EqualTo(Expression.String(io_unitId))));
                    // The query runs outside the try below, so a query failure goes to the caller
                    // instead of the alert. SelectResult.All() puts the document body under the
                    // data source name, which is why records are read through
                    // CouchbaseReplicator.dbName.
                    var resultio = QueryBuilder.Select(SelectResult.All(), SelectResult.Expression(Meta.ID)).From(DataSource.Database(CouchbaseReplicator.database)).Where(_queryio).OrderBy(Ordering.Property("dateOfCase").Descending()).Execute().AllResults();
                    try
                    {

                        // A bad record ends reading for the current unit only. Records already
                        // added stay in the list, the alert is shown, and the loop moves to the
                        // next unit.
                        foreach (var record in resultio)
                        {


                            // The id comes from the document's own "id" property, not from
                            // Meta.ID. Guid.Parse throws if it is missing or not a GUID.
                            // Round-tripping through Guid gives the lowercase hyphenated form, so
                            // an uppercase stored id is shown in lowercase.
                            var id = Guid.Parse(record[CouchbaseReplicator.dbName].Dictionary.GetValue("id").ToString());
                            var userId = record[CouchbaseReplicator.dbName].Dictionary.GetString("userId");
                            var companyId = record[CouchbaseReplicator.dbName].Dictionary.GetString("companyId");
                            var facilityId = record[CouchbaseReplicator.dbName].Dictionary.GetString("facilityId");
                            var unitId = record[CouchbaseReplicator.dbName].Dictionary.GetString("unitId");
                            // Couchbase Lite getters return defaults for missing keys: 0 for
                            // GetInt, false for GetBoolean, and null for GetString.
                            var year = record[CouchbaseReplicator.dbName].Dictionary.GetInt("year");
                            var caseNo = record[CouchbaseReplicator.dbName].Dictionary.GetString("caseNo");
                            var dateOfCase = record[CouchbaseReplicator.dbName].Dictionary.GetString("dateOfCase");
                            var nameOfInjured = record[CouchbaseReplicator.dbName].Dictionary.GetString("nameOfInjured");
                            var contractCompanyName = record[CouchbaseReplicator.dbName].Dictionary.GetString("contractCompanyName");
                            var natureOfInjuryOrIllness = record[CouchbaseReplicator.dbName].Dictionary.GetString("natureOfInjuryOrIllness");
                            var recordable = record[CouchbaseReplicator.dbName].Dictionary.GetBoolean("recordable");
                            var lostTime = record[CouchbaseReplicator.dbName].Dictionary.GetBoolean("lostTime");
                            var illness = record[CouchbaseReplicator.dbName].Dictionary.GetBoolean("illness");
                            var fatality = record[CouchbaseReplicator.dbName].Dictionary.GetBoolean("fatality");
                            var otherComments = record[CouchbaseReplicator.dbName].Dictionary.GetString("otherComments");
                            // A document without an isDeleted key reads as false and is therefore
                            // listed.
                            var isDeleted = record[CouchbaseReplicator.dbName].Dictionary.GetBoolean("isDeleted");
                            var deletedBy = record[CouchbaseReplicator.dbName].Dictionary.GetString("deletedBy");
                            var dateDeleted = record[CouchbaseReplicator.dbName].Dictionary.GetString("dateDeleted");
                            var createdBy = record[CouchbaseReplicator.dbName].Dictionary.GetString("createdBy");
                            var dateCreated = record[CouchbaseReplicator.dbName].Dictionary.GetString("dateCreated");
                            var updatedBy = record[CouchbaseReplicator.dbName].Dictionary.GetString("updatedBy");
                            var dateUpdated = record[CouchbaseReplicator.dbName].Dictionary.GetString("dateUpdated");

                            // GetArray gives null when "channels" is missing. The Count access
                            // then throws, which ends reading at that record through the catch
                            // below.
                            var channels = record[CouchbaseReplicator.dbName].Dictionary.GetArray("channels");
                            List<string> channelslist = new List<string>();
                            for (int i = 0; i < channels.Count; i++)
                            {
                                channelslist.Add(channels[i].ToString());
                            }
                            // Soft-deleted documents are skipped here, after parsing, rather than
                            // filtered in the query.
                            if (isDeleted == false)
                            {
                                ContractorInjuryOrIllnessModel modelvalue = new ContractorInjuryOrIllnessModel
                                {
                                    id = id.ToString(),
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
                                    channels = channelslist,
                                };

                                AppData.ContractorInjuryOrIllnessList.Add(modelvalue);

                            }
                        }
                    }
                    catch(Exception ex)
                    {
                        // Awaits the alert, so the next unit's query starts only after the user
                        // dismisses it.
                        await DisplayAlert("Alert", "Some logs could not be read.", "OK");
                    }

                }
            }
            else if (Result.Item2.Count > 0)
            {
                AppData.ContractorInjuryOrIllnessList = new List<ContractorInjuryOrIllnessModel>();
                foreach (var io_FacilityId in Result.Item2)
                {
                    // Same filter as the unit branch, with facilityId in place of unitId.
                    var _queryio = Expression.Property("documentType").EqualTo(Expression.String("Contractor Injury")).And(Expression.Property("year").EqualTo(Expression.Int(Currentyear)).And(Expression.Property("facilityId").EqualTo(Expression.String(io_FacilityId))));
                    var resultio = QueryBuilder.Select(SelectResult.All(), SelectResult.Expression(Meta.ID)).From(DataSource.Database(CouchbaseReplicator.database)).Where(_queryio).OrderBy(Ordering.Property("dateOfCase").Descending()).Execute().AllResults();
                    try
                    {
                        foreach (var record in resultio)
                        {


                            var id = Guid.Parse(record[CouchbaseReplicator.dbName].Dictionary.GetValue("id").ToString());
                            var userId = record[CouchbaseReplicator.dbName].Dictionary.GetString("userId");
                            var companyId = record[CouchbaseReplicator.dbName].Dictionary.GetString("companyId");
                            var facilityId = record[CouchbaseReplicator.dbName].Dictionary.GetString("facilityId");
                            var unitId = record[CouchbaseReplicator.dbName].Dictionary.GetString("unitId");
                            var year = record[CouchbaseReplicator.dbName].Dictionary.GetInt("year");
                            var caseNo = record[CouchbaseReplicator.dbName].Dictionary.GetString("caseNo");
                            var dateOfCase = record[CouchbaseReplicator.dbName].Dictionary.GetString("dateOfCase");
                            var nameOfInjured = record[CouchbaseReplicator.dbName].Dictionary.GetString("nameOfInjured");
                            var contractCompanyName = record[CouchbaseReplicator.dbName].Dictionary.GetString("contractCompanyName");
                            var natureOfInjuryOrIllness = record[CouchbaseReplicator.dbName].Dictionary.GetString("natureOfInjuryOrIllness");
                            // The four flags use GetBoolean, so a missing flag reads as false.
                            var recordable = record[CouchbaseReplicator.dbName].Dictionary.GetBoolean("recordable");
                            var lostTime = record[CouchbaseReplicator.dbName].Dictionary.GetBoolean("lostTime");
                            var illness = record[CouchbaseReplicator.dbName].Dictionary.GetBoolean("illness");
                            var fatality = record[CouchbaseReplicator.dbName].Dictionary.GetBoolean("fatality");
                            var otherComments = record[CouchbaseReplicator.dbName].Dictionary.GetString("otherComments");
                            var isDeleted = record[CouchbaseReplicator.dbName].Dictionary.GetBoolean("isDeleted");
                            var deletedBy = record[CouchbaseReplicator.dbName].Dictionary.GetString("deletedBy");
                            var dateDeleted = record[CouchbaseReplicator.dbName].Dictionary.GetString("dateDeleted");
                            var createdBy = record[CouchbaseReplicator.dbName].Dictionary.GetString("createdBy");
                            var dateCreated = record[CouchbaseReplicator.dbName].Dictionary.GetString("dateCreated");
                            var updatedBy = record[CouchbaseReplicator.dbName].Dictionary.GetString("updatedBy");
                            var dateUpdated = record[CouchbaseReplicator.dbName].Dictionary.GetString("dateUpdated");

                            var channels = record[CouchbaseReplicator.dbName].Dictionary.GetArray("channels");
                            List<string> channelslist = new List<string>();
                            for (int i = 0; i < channels.Count; i++)
                            {
                                channelslist.Add(channels[i].ToString());
                            }
                            // Same soft-delete skip as in the unit branch.
                            if (isDeleted == false)
                            {

                                ContractorInjuryOrIllnessModel modelvalue = new ContractorInjuryOrIllnessModel
                                {
                                    id = id.ToString(),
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
                                    channels = channelslist,
                                };

                                AppData.ContractorInjuryOrIllnessList.Add(modelvalue);

                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failure handling matches the unit branch: earlier records stay, and the
                        // loop continues with the next facility.
                        await DisplayAlert("Alert", "Some logs could not be read.", "OK");
                    }

                }
            }
            else
            {
                // Unscoped case: no stored login, no matching registered user, or a user with no
                // unit or facility ids. Every contractor injury document for the year is read.
                var _queryio = Expression.Property("documentType").EqualTo(Expression.String("Contractor Injury")).And(Expression.Property("year").EqualTo(Expression.Int(Currentyear)));
                var resultio = QueryBuilder.Select(SelectResult.All(), SelectResult.Expression(Meta.ID)).From(DataSource.Database(CouchbaseReplicator.database)).Where(_queryio).OrderBy(Ordering.Property("dateOfCase").Descending()).Execute().AllResults();
                try
                {
                    // The list is reset inside the try in this branch. If the query above throws,
                    // the previous contents of the shared list stay in place.
                    AppData.ContractorInjuryOrIllnessList = new List<ContractorInjuryOrIllnessModel>();
                    foreach (var record in resultio)
                    {


                        var id = Guid.Parse(record[CouchbaseReplicator.dbName].Dictionary.GetValue("id").ToString());
                        var userId = record[CouchbaseReplicator.dbName].Dictionary.GetString("userId");
                        var companyId = record[CouchbaseReplicator.dbName].Dictionary.GetString("companyId");
                        var facilityId = record[CouchbaseReplicator.dbName].Dictionary.GetString("facilityId");
                        var unitId = record[CouchbaseReplicator.dbName].Dictionary.GetString("unitId");
                        var year = record[CouchbaseReplicator.dbName].Dictionary.GetInt("year");
                        var caseNo = record[CouchbaseReplicator.dbName].Dictionary.GetString("caseNo");
                        var dateOfCase = record[CouchbaseReplicator.dbName].Dictionary.GetString("dateOfCase");
                        var nameOfInjured = record[CouchbaseReplicator.dbName].Dictionary.GetString("nameOfInjured");
                        var contractCompanyName = record[CouchbaseReplicator.dbName].Dictionary.GetString("contractCompanyName");
                        var natureOfInjuryOrIllness = record[CouchbaseReplicator.dbName].Dictionary.GetString("natureOfInjuryOrIllness");
                        var recordable = record[CouchbaseReplicator.dbName].Dictionary.GetBoolean("recordable");
                        var lostTime = record[CouchbaseReplicator.dbName].Dictionary.GetBoolean("lostTime");
                        var illness = record[CouchbaseReplicator.dbName].Dictionary.GetBoolean("illness");
                        var fatality = record[CouchbaseReplicator.dbName].Dictionary.GetBoolean("fatality");
                        var otherComments = record[CouchbaseReplicator.dbName].Dictionary.GetString("otherComments");
                        var isDeleted = record[CouchbaseReplicator.dbName].Dictionary.GetBoolean("isDeleted");
                        var deletedBy = record[CouchbaseReplicator.dbName].Dictionary.GetString("deletedBy");
                        var dateDeleted = record[CouchbaseReplicator.dbName].Dictionary.GetString("dateDeleted");
                        var createdBy = record[CouchbaseReplicator.dbName].Dictionary.GetString("createdBy");
                        // ToString on the result of GetString throws when the key is missing. In
                        // this branch, a record without dateCreated or dateUpdated ends reading
                        // through the catch.
                        var dateCreated = record[CouchbaseReplicator.dbName].Dictionary.GetString("dateCreated").ToString();
                        var updatedBy = record[CouchbaseReplicator.dbName].Dictionary.GetString("updatedBy");
                        var dateUpdated = record[CouchbaseReplicator.dbName].Dictionary.GetString("dateUpdated").ToString();

                        var channels = record[CouchbaseReplicator.dbName].Dictionary.GetArray("channels");
                        List<string> channelslist = new List<string>();
                        for (int i = 0; i < channels.Count; i++)
                        {
                            channelslist.Add(channels[i].ToString());
                        }
                        // Deleted entries are excluded the same way as in the scoped branches.
                        if (isDeleted == false)
                        {

                            ContractorInjuryOrIllnessModel modelvalue = new ContractorInjuryOrIllnessModel
                            {
                                id = id.ToString(),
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
                                channels = channelslist,
                            };

                            AppData.ContractorInjuryOrIllnessList.Add(modelvalue);

                        }
                    }
                }
                catch(Exception ex)
                {
                    await DisplayAlert("Alert", "Some logs could not be read.", "OK");
                }
            }

            // dateOfCase is a string, so this is a text sort with the default string comparer. It
            // matches date order only when the stored format sorts as text, for example year
            // first.
            return AppData.ContractorInjuryOrIllnessList.OrderByDescending(x => x.dateOfCase).ToList();
        }
      

        /// <summary>
        /// Works out the unit ids and facility ids the logged-in user may see. Non-contract users
        /// use their own FacilityId and units, falling back to all known facilities or processes
        /// when those are empty. "Contract User" accounts gather ids from every
        /// registeredcontractordata entry. The tuple order is (units, facilities).
        /// </summary>
        public Tuple<List<string>, List<string>> GetCompanyFacilityUserId()
        {
            List<string> listFacilityId = new List<string>();
            List<string> listUnitid = new List<string>();
            LoginInfoDataAccess lid = new LoginInfoDataAccess();
            var loginInfo = lid.GetLoginInfo();

            // Without registered users or a stored login, both lists stay empty, which sends the
            // caller to the unscoped query.
            if (AppData.RegisterUser.Count > 0 && loginInfo != null)
            {
                // Matches on exact, case-sensitive UserName equality with the stored username,
                // taking the first match.
                var LoggedInUserInfo = AppData.RegisterUser.Where(s => s.UserName == loginInfo.username).FirstOrDefault();
                if (LoggedInUserInfo != null)
                {
                    if (LoggedInUserInfo.RoleName != "Contract User")
                    {
                        if (!string.IsNullOrEmpty(LoggedInUserInfo.FacilityId))
                        {
                            listFacilityId.Add(LoggedInUserInfo.FacilityId.ToString());
                        }
                        else
                        {
                            // A user with no FacilityId gets every facility in
                            // AppData.facilitydata.
                            foreach (var itemFac in AppData.facilitydata)
                            {
                                listFacilityId.Add(itemFac.id);
                            }
                        }

                        // The unit list decides the query scope when it is non-empty. Facility ids
                        // matter only if both the user's units and AppData.processdata yield none.
                        if (LoggedInUserInfo.units.Count > 0)
                        {
                            foreach (var unit in LoggedInUserInfo.units)
                            {
                                if (!string.IsNullOrEmpty(unit.id))
                                {
                                    listUnitid.Add(unit.id.ToString());
                                }
                            }
                        }
                        else
                        {
                            // A user with no units gets every id in AppData.processdata, so such a
                            // user sees all those units' records.
                            foreach (var unitambers in AppData.processdata)
                            {
                                listUnitid.Add(unitambers.id);
                            }
                        }
                    }
                    else if (LoggedInUserInfo.RoleName == "Contract User")
                    {
                        // Ids from all of the contract user's registrations are merged. Entries
                        // with an empty FacilityId or unit id are skipped.
                        foreach (var Reg_Units in LoggedInUserInfo.registeredcontractordata)
                        {
                            if (!string.IsNullOrEmpty(Reg_Units.FacilityId))
                            {
                                listFacilityId.Add(Reg_Units.FacilityId.ToString());
                            }
                            foreach (var Units in Reg_Units.units)
                            {
                                if (!string.IsNullOrEmpty(Units.id))
                                {
                                    listUnitid.Add(Units.id.ToString());
                                }
                            }
                        }
                    }
                }
            }


            // Distinct stops repeated queries. Two registrations naming the same unit give a
            // single unitId query, so that unit's records appear once.
            return new Tuple<List<string>, List<string>>(
                            listUnitid.Distinct().ToList(),
                            listFacilityId.Distinct().ToList()
                            );
        }
        /// <summary>
        /// Runs a full load and binds the result. It shows the busy indicator, awaits the query,
        /// sets ItemsSource and installs a pull-to-refresh command that repeats the load without
        /// the indicator. The finally block hides the indicator even when the load throws.
        /// </summary>
        protected async void RefreshontractorInjuryOrIllnessList()
        {
            List<ContractorInjuryOrIllnessModel> ResultList = new List<ContractorInjuryOrIllnessModel>();
            try
            {

                // Indicator changes are queued to the main thread, so the method also works when
                // called from the connection-change message handler.
                Device.BeginInvokeOnMainThread(() =>
                {
                    actInd.IsRunning = true;
                    actInd.IsEnabled = true;
                    layoutIndicator.IsVisible = true;
                });
                // Waits 500 ms after queuing the indicator update. The load's queries run
                // synchronously, so this pause lets the indicator be drawn first.
                await Task.Delay(500);
                List_CIILogs.IsRefreshing = true;
                ResultList = new List<ContractorInjuryOrIllnessModel>();
                // Errors from the query itself arrive here and are caught below. Per-record read
                // errors are handled inside the load with an alert.
                var data = await getContractorInjuryIllnessloglist();

                ResultList = data;


                this.List_CIILogs.ItemsSource = ResultList;
                List_CIILogs.IsRefreshing = false;
                // A new command is installed on every refresh. Exceptions in it occur later and
                // are outside this method's try.
                this.List_CIILogs.RefreshCommand = new Command(async () =>
                {
                    List_CIILogs.IsRefreshing = true;
                    ResultList = new List<ContractorInjuryOrIllnessModel>();
                    var data = await getContractorInjuryIllnessloglist();

                    ResultList = data;


                    this.List_CIILogs.ItemsSource = ResultList;
                    List_CIILogs.IsRefreshing = false;
                });

            }
            catch (Exception ex)
            {

            }
            finally
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    actInd.IsRunning = false;
                    actInd.IsEnabled = false;
                    layoutIndicator.IsVisible = false;
                });
            }
        }
        /// <summary>
        /// Not awaited. When the user returns, OnAppearing reloads the list, so a new entry appears
        /// then.
        /// </summary>
        private void Button_AddLog_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new AddContractor_InjuryIllnesslog());
        }

        /// <summary>
        /// Filters the last loaded list in memory by injured person's name and does not query the
        /// database. Example: typing "smi" matches "Smith" because both sides are lowercased. Empty
        /// or whitespace text restores the full list. Each text change waits one second and then
        /// applies its own filter.
        /// </summary>
        private async void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            List_CIILogs.BeginRefresh();
                actInd.IsRunning = true;
                actInd.IsEnabled = true;
            layoutIndicator.IsVisible = true;
            try
            {
                // Cancel the previous CancellationTokenSource
                if (_tokenSource != null)
                {
                    // Cancels the source from the previous keystroke before creating this one.
                    _tokenSource.Cancel();
                }
                _tokenSource = new CancellationTokenSource();
                // Add delay to stop firing search if user is still typing
                await Task.Delay(1000);

                // Whitespace-only text counts as empty and shows every loaded entry.
                if (string.IsNullOrWhiteSpace(e.NewTextValue))
                {
                    this.List_CIILogs.ItemsSource = AppData.ContractorInjuryOrIllnessList.OrderByDescending(x => x.dateOfCase).ToList();
                }
                else
                {
                    // An entry with a null nameOfInjured makes ToLower throw. The catch then
                    // leaves the list as it was, and the finally still ends the refresh.
                    this.List_CIILogs.ItemsSource = AppData.ContractorInjuryOrIllnessList.Where(i => i.nameOfInjured.ToLower().Contains(e.NewTextValue.ToLower())).OrderByDescending(x=>x.dateOfCase).ToList();
                }
            }
            catch (Exception ex)
            {

            }
            finally
            {
                List_CIILogs.EndRefresh();
                actInd.IsRunning = false;
                actInd.IsEnabled = false;
                layoutIndicator.IsVisible = false;
            }
        }

        /// <summary>
        /// Opens the details page for the tapped entry. The busy indicator is shown during
        /// navigation and hidden in finally, including on the early return for a null item.
        /// </summary>
        private async void List_CIILogs_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            actInd.IsRunning = true;
            actInd.IsEnabled = true;
            layoutIndicator.IsVisible = true;
            try
            {
                if (e.Item == null)
                    return;
                // The as-cast gives null for an item of another type. In that case the details
                // page receives null.
                var view_Log = e.Item as ContractorInjuryOrIllnessModel;
                await Navigation.PushAsync(new Contractor_InjuryIllnesslogDetails(view_Log));

                ((ListView)sender).SelectedItem = null;
            }
            catch(Exception ex)
            {
               
            }
            finally
            {
                actInd.IsRunning = false;
                actInd.IsEnabled = false;
                layoutIndicator.IsVisible = false;
            }
        }

        private void Button_Report_Clicked(object sender, EventArgs e)
        {
            // Navigation is not awaited. The report page receives no year or scope from here.
            Navigation.PushAsync(new CIIYearWiseReportViewPage());
        }
    }
}
