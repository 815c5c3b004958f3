/*
 * Shows a list of SecondaryMediaLogs documents read from the local Couchbase Lite database,
 * limited to the units or facilities the signed-in user may see. It supports pull-to-refresh, a
 * debounced text filter and navigation to add and detail pages. RefreshList calls getlist, which
 * first asks GetCompanyFacilityUserId for unit and facility ids and then queries the database. The
 * results are stored in the shared AppData.SecMediaLogsList, which the search handler filters
 * without querying again. While the page is visible, it listens for the App's
 * "OnConnectionChanged" message to restart replication and reload, and it drops that subscription
 * when it disappears.
 */
using Couchbase.Lite;
using Couchbase.Lite.Query;
using Newtonsoft.Json;
using ZalmeDex.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SecondaryMediaLogsPage : ContentPage
    {
        /// <summary>
        /// Debounce handle for the search bar: each text change calls Cancel on the previous source
        /// and replaces it with a new one.
        /// </summary>
        CancellationTokenSource _tokenSource;
        /// <summary>
        /// Public list property; the view is filled through MyListView.ItemsSource instead of
        /// through this property.
        /// </summary>
        public List<SecondaryMediaLogsModel> Items { get; set; }

        string Fileattachment = "";
        string fileid = "";
        string Filename = "";
        string Filetitle = "";
        string Filetype = "";
        
        public SecondaryMediaLogsPage()
        {
            InitializeComponent();
            this.Title = "Secondary Media";
            // getUsersData is called on a new, separate MainPage instance before the first load;
            // GetCompanyFacilityUserId later reads AppData.RegisterUser, AppData.facilitydata and
            // AppData.processdata.
            MainPage MainPageobj = new MainPage();
            MainPageobj.getUsersData();

            // Secondary order places the item in the overflow menu rather than on the main
            // toolbar; Priority 0 puts it first among secondary items.
            ToolbarItem tbi2 = new ToolbarItem { Text = "Sync Data", Order = ToolbarItemOrder.Secondary, Priority = 0 };
            tbi2.Command = new Command(SYNC_Clicked);
            this.ToolbarItems.Add(tbi2);
            // Starts the first load while the page is being built; OnAppearing calls RefreshList
            // again when the page is shown.
            RefreshList();
        }


        /// <summary>
        /// Handler for the "Sync Data" toolbar command; it only reloads from the local database and
        /// does not start replication itself.
        /// </summary>
        async void SYNC_Clicked()
        {
            try
            {
                RefreshList();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Shows the busy overlay, loads the list through getlist and binds it to MyListView. It
        /// then installs a RefreshCommand so that pull-to-refresh repeats the same load. Because
        /// this is async void, callers cannot await it, and an exception thrown after the first
        /// await does not reach them. The finally block hides the overlay whether the load succeeds
        /// or fails.
        /// </summary>
        protected async void RefreshList()
        {
            List<SecondaryMediaLogsModel> ResultList = new List<SecondaryMediaLogsModel>();

            try
            {
                // The overlay is switched on through the main-thread dispatcher, so it also works
                // when RefreshList is called from the MessagingCenter callback.
                Device.BeginInvokeOnMainThread(() =>
                {
                    actInd.IsRunning = true;
                    actInd.IsEnabled = true;
                    layoutIndicator.IsVisible = true;
                });

                // The short pause gives the dispatched overlay update a chance to render before
                // the database query runs.
                await Task.Delay(500);

                MyListView.IsRefreshing = true;

                ResultList = new List<SecondaryMediaLogsModel>();
                // getlist contains no await, so the query work runs synchronously on the current
                // thread once it is called; the returned list is the same object as
                // AppData.SecMediaLogsList.
                ResultList = await getlist();
                MyListView.ItemsSource = ResultList;
                MyListView.IsRefreshing = false;

                // The RefreshCommand is rebuilt on every RefreshList call; each new command
                // replaces the previous one, so only one pull-to-refresh handler is active at a
                // time.
                MyListView.RefreshCommand = new Command(async () =>
                {
                    MyListView.IsRefreshing = true;
                    ResultList = new List<SecondaryMediaLogsModel>();
                    // Pull-to-refresh repeats the full query and rebinds the view. Any active
                    // search filter is lost because the unfiltered list is bound again.
                    ResultList = await getlist();
                    MyListView.ItemsSource = ResultList;
                    MyListView.IsRefreshing = false;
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
        /// Sets the connectivity indicator for the current state, subscribes to connection changes
        /// for as long as the page is visible, and reloads the list.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The "test" element is visible only while the device has no connection.
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                test.IsVisible = false;
            }
            else
            {
                test.IsVisible = true;
            }

            // Subscribing here and unsubscribing in OnDisappearing keeps exactly one handler per
            // visible page, so each connection change runs the handler only once.
            MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", (sender) =>
            {
                try
                {
                    // The stored login is read only when replication is in one of the three
                    // restartable states below.
                    LoginInfoDataAccess ldclass = new LoginInfoDataAccess();


                    if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                    {
                        test.IsVisible = false;
                        // Replication is restarted from the stored credentials when the status is
                        // "Stopped", "Offline" or "Error"; any other status leaves the replicator
                        // alone. The three branches do the same thing.
                        if (AppData.ReplicationStatus == "Stopped")
                        {
                            var loginData = ldclass.GetLoginInfo();
                            // When no login is stored, nothing is restarted, but the list is still
                            // reloaded below.
                            if (loginData != null)
                            {

                                // The sync URL in AppData is taken from the stored login before
                                // the replicator is started with that login's username and
                                // password.
                                AppData.sgurl = loginData.sgurl;
                                CouchbaseReplicator.startCBReplicator(loginData.username, loginData.password);

                            }
                        }
                        else if (AppData.ReplicationStatus == "Offline")
                        {
                            var loginData = ldclass.GetLoginInfo();
                            if (loginData != null)
                            {
                                AppData.sgurl = loginData.sgurl;
                                CouchbaseReplicator.startCBReplicator(loginData.username, loginData.password);
                            }
                        }
                        else if (AppData.ReplicationStatus == "Error")
                        {
                            var loginData = ldclass.GetLoginInfo();

                            if (loginData != null)
                            {
                                AppData.sgurl = loginData.sgurl;
                                CouchbaseReplicator.startCBReplicator(loginData.username, loginData.password);
                            }
                        }

                        // The list is reloaded on every reconnect, whatever the replication status
                        // was.
                        RefreshList();
                    }
                    else
                    {
                        test.IsVisible = true;
                    }

                }
                catch (Exception ex)
                {

                }
            });

            // Reloads each time the page appears, so returning from the add or detail page shows
            // current local data.
            RefreshList();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Must use the same message name and sender type as the Subscribe call in OnAppearing,
            // or the handler would stay attached after the page is hidden.
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
        }

        #region "Get User CompanyId,FacilityId & UnitId"

        /// <summary>
        /// Returns (unit ids, facility ids) in that order: Item1 holds units and Item2 holds
        /// facilities. Both lists are empty when AppData.RegisterUser is empty, no login is stored,
        /// or no registered user has the stored username. getlist uses units first, then
        /// facilities, then falls back to an unfiltered query.
        /// </summary>
        public Tuple<List<string>, List<string>> GetCompanyFacilityUserId()
        {
            List<string> FacilityIds = new List<string>();
            List<string> UnitIds = new List<string>();

            LoginInfoDataAccess ldclass = new LoginInfoDataAccess();
            LoginInfo localdata = ldclass.GetLoginInfo();
            if (AppData.RegisterUser.Count > 0 && localdata != null)
            {
                // The first registered user whose UserName equals the stored login username is
                // used; any later duplicates are ignored.
                var RegisteredUser = AppData.RegisterUser.Where(s => s.UserName == localdata.username).FirstOrDefault();
                if (RegisteredUser != null)
                {
                    // Users who are not in the "Contract User" role get their own FacilityId if it
                    // is set; otherwise they get every id in AppData.facilitydata.
                    if (RegisteredUser.RoleName != "Contract User")
                    {

                        if (!string.IsNullOrEmpty(RegisteredUser.FacilityId))
                        {
                            FacilityIds.Add(RegisteredUser.FacilityId.ToString());
                        }
                        else
                        {
                            foreach (var Val in AppData.facilitydata)
                            {
                                FacilityIds.Add(Val.id);
                            }
                        }

                        // When the user has units, only those with non-empty ids are kept. If
                        // every unit id is empty, UnitIds stays empty and getlist falls back to
                        // facilities. With no units at all, every process id in
                        // AppData.processdata is used.
                        if (RegisteredUser.units.Count > 0)
                        {
                            foreach (var _unit in RegisteredUser.units)
                            {
                                if (!string.IsNullOrEmpty(_unit.id))
                                {
                                    UnitIds.Add(_unit.id.ToString());
                                }
                            }
                        }
                        else
                        {
                            foreach (var Val in AppData.processdata)
                            {
                                UnitIds.Add(Val.id);
                            }
                        }
                    }
                    else if (RegisteredUser.RoleName == "Contract User")
                    {
                        foreach (var _getregcontractorinfo in RegisteredUser.registeredcontractordata)
                        {
                            if (!string.IsNullOrEmpty(_getregcontractorinfo.FacilityId))
                            {
                                FacilityIds.Add(_getregcontractorinfo.FacilityId.ToString());
                            }

                            foreach (var _unit in _getregcontractorinfo.units)
                            {
                                if (!string.IsNullOrEmpty(_unit.id))
                                {
                                    UnitIds.Add(_unit.id.ToString());
                                }
                            }
                        }
                    }
                }
            }
            // Distinct keeps the first occurrence of each id in order; for example, units
            // ["u1","u1","u2"] become ["u1","u2"].
            var TUnitId = UnitIds.Distinct().ToList();
            var TFacilityId = FacilityIds.Distinct().ToList();
            return new Tuple<List<string>, List<string>>(TUnitId, TFacilityId);
        }


        #endregion

        /// <summary>
        /// Rebuilds AppData.SecMediaLogsList from the local database and returns it. With unit ids,
        /// it runs one query per unit. Without unit ids but with facility ids, it runs one query
        /// per facility. With neither, it runs a single query over all SecondaryMediaLogs
        /// documents. Each query sorts only its own results by date, newest first, so with units
        /// [A, B] the list holds all of A's logs newest first, followed by all of B's.
        /// </summary>
        public async Task<List<SecondaryMediaLogsModel>> getlist()
        {
            var AllIds = GetCompanyFacilityUserId();
            if (AllIds.Item1.Count > 0)
            {
                // The shared list is replaced rather than cleared; the search handler reads
                // whichever list AppData holds at the moment it runs.
                AppData.SecMediaLogsList = new List<SecondaryMediaLogsModel>();
                foreach (var UnitId in AllIds.Item1)
                {
                    // Selects whole documents whose documentType is "SecondaryMediaLogs" and whose
                    // unitId matches the current id, sorted by the date property in descending
                    // order.
                    var thirdquery = QueryBuilder.Select(SelectResult.All())
                                     .From(DataSource.Database(CouchbaseReplicator.database))
                                     .Where(Expression.Property("documentType").EqualTo(Expression.String("SecondaryMediaLogs"))
                                     .And(Expression.Property("unitId").EqualTo(Expression.String(UnitId))))
                                     .OrderBy(Ordering.Property("date").Descending());

                    // Each unit's query has its own try. A throw while reading a row ends only
                    // that unit's loop; rows added before the throw stay in the list, and the next
                    // unit is still queried.
                    try
                    {
                        // SelectResult.All() nests each document under the database name, which is
                        // why every field is read through result[CouchbaseReplicator.dbName].
                        foreach (var result in thirdquery.Execute().AllResults())
                        {
                            var typefluid = result[CouchbaseReplicator.dbName].Dictionary.GetString("typefluid");
                            // Documents without a typefluid value are left out; the search filter
                            // also relies on typefluid being non-null.
                            if (!string.IsNullOrEmpty(typefluid))
                            {
                                // The id goes through Guid.Parse and back through ToString, so it
                                // is stored in lowercase hyphenated form; an id that does not
                                // parse throws and ends this unit's loop.
                                Guid id = Guid.Parse(result[CouchbaseReplicator.dbName].Dictionary.GetValue("id").ToString());
                                var eqpid = result[CouchbaseReplicator.dbName].Dictionary.GetString("eqpid");
                                var eqpTagNo = result[CouchbaseReplicator.dbName].Dictionary.GetString("eqpTagNo");
                                var userId = result[CouchbaseReplicator.dbName].Dictionary.GetString("userId");
                                var companyId = result[CouchbaseReplicator.dbName].Dictionary.GetString("companyId");
                                var facilityId = result[CouchbaseReplicator.dbName].Dictionary.GetString("facilityId");
                                var unitId = result[CouchbaseReplicator.dbName].Dictionary.GetString("unitId");
                                var quantity = result[CouchbaseReplicator.dbName].Dictionary.GetString("quantity");
                                var ph = result[CouchbaseReplicator.dbName].Dictionary.GetString("ph");
                                var composition = result[CouchbaseReplicator.dbName].Dictionary.GetString("composition");
                                var specificgravity = result[CouchbaseReplicator.dbName].Dictionary.GetString("specificgravity");
                                var freezepoint = result[CouchbaseReplicator.dbName].Dictionary.GetString("freezepoint");
                                var date = result[CouchbaseReplicator.dbName].Dictionary.GetString("date").ToString();
                                var eqpTagName = result[CouchbaseReplicator.dbName].Dictionary.GetString("eqpTagNo");
                                var channels = result[CouchbaseReplicator.dbName].Dictionary.GetString("channels");
                                var action = result[CouchbaseReplicator.dbName].Dictionary.GetString("action");
                                var isDeleted = result[CouchbaseReplicator.dbName].Dictionary.GetBoolean("isDeleted");

                                // Attachments come from "mobilefiles" when that array exists;
                                // otherwise they come from "files". When neither exists, files
                                // stays null.
                                var mobilefiles = result[CouchbaseReplicator.dbName].Dictionary.GetArray("mobilefiles");
                                List<FilesModel> _FilesModel = null;
                                if (mobilefiles == null)
                                {
                                    var files = result[CouchbaseReplicator.dbName].Dictionary.GetArray("files");
                                    if (files != null)
                                    {
                                        _FilesModel = AttachmentFileModel.GetFilesModelList(files);
                                    }
                                }
                                else if (mobilefiles != null)
                                {
                                    _FilesModel = AttachmentFileModel.GetFilesModelList(mobilefiles);
                                }

                                // Documents flagged isDeleted are read but not added, so
                                // soft-deleted logs never appear in the list.
                                if (isDeleted == false)
                                {

                                    // createdDate is filled from the same date string as date.
                                    SecondaryMediaLogsModel MRLogsData = new SecondaryMediaLogsModel
                                    {
                                        id = id.ToString(),
                                        typefluid = typefluid,
                                        date = date,
                                        createdDate = date,
                                        eqpid = eqpid,
                                        eqpTagNo = eqpTagNo,
                                        action = action,
                                        quantity = quantity,
                                        ph = ph,
                                        composition = composition,
                                        specificgravity = specificgravity,
                                        userId = userId,
                                        companyId = companyId,
                                        facilityId = facilityId,
                                        unitId = unitId,
                                        channels = channels,
                                        freezepoint = freezepoint,
                                        isDeleted = false,
                                        files = _FilesModel,
                                    };
                                    AppData.SecMediaLogsList.Add(MRLogsData);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }
            else if (AllIds.Item2.Count > 0)
            {
                AppData.SecMediaLogsList = new List<SecondaryMediaLogsModel>();
                foreach (var FacilityId in AllIds.Item2)
                {
                    // The query is the same as the unit query except that it matches facilityId.
                    var thirdquery = QueryBuilder.Select(SelectResult.All())
                                .From(DataSource.Database(CouchbaseReplicator.database))
                                .Where(Expression.Property("documentType").EqualTo(Expression.String("SecondaryMediaLogs"))
                                .And(Expression.Property("facilityId").EqualTo(Expression.String(FacilityId))))
                                .OrderBy(Ordering.Property("date").Descending());
                    // A failure inside one facility's results ends only that facility's loop; logs
                    // already collected are kept.
                    try
                    {
                        foreach (var result in thirdquery.Execute().AllResults())
                        {
                            var typefluid = result[CouchbaseReplicator.dbName].Dictionary.GetString("typefluid");
                            if (!string.IsNullOrEmpty(typefluid))
                            {
                                Guid id = Guid.Parse(result[CouchbaseReplicator.dbName].Dictionary.GetValue("id").ToString());
                                var eqpid = result[CouchbaseReplicator.dbName].Dictionary.GetString("eqpid");
                                var eqpTagNo = result[CouchbaseReplicator.dbName].Dictionary.GetString("eqpTagNo");
                                var userId = result[CouchbaseReplicator.dbName].Dictionary.GetString("userId");
                                var companyId = result[CouchbaseReplicator.dbName].Dictionary.GetString("companyId");
                                var facilityId = result[CouchbaseReplicator.dbName].Dictionary.GetString("facilityId");
                                var unitId = result[CouchbaseReplicator.dbName].Dictionary.GetString("unitId");
                                var quantity = result[CouchbaseReplicator.dbName].Dictionary.GetString("quantity");
                                var ph = result[CouchbaseReplicator.dbName].Dictionary.GetString("ph");
                                var composition = result[CouchbaseReplicator.dbName].Dictionary.GetString("composition");
                                var specificgravity = result[CouchbaseReplicator.dbName].Dictionary.GetString("specificgravity");
                                var freezepoint = result[CouchbaseReplicator.dbName].Dictionary.GetString("freezepoint");
                                var date = result[CouchbaseReplicator.dbName].Dictionary.GetString("date").ToString();
                                var eqpTagName = result[CouchbaseReplicator.dbName].Dictionary.GetString("eqpTagNo");
                                var channels = result[CouchbaseReplicator.dbName].Dictionary.GetString("channels");
                                var action = result[CouchbaseReplicator.dbName].Dictionary.GetString("action");
                                var isDeleted = result[CouchbaseReplicator.dbName].Dictionary.GetBoolean("isDeleted");

                                // Same attachment choice as above: "mobilefiles" is preferred, and
                                // "files" is used only when it is absent.
                                var mobilefiles = result[CouchbaseReplicator.dbName].Dictionary.GetArray("mobilefiles");
                                List<FilesModel> _FilesModel = null;
                                if (mobilefiles == null)
                                {
                                    var files = result[CouchbaseReplicator.dbName].Dictionary.GetArray("files");
                                    if (files != null)
                                    {
                                        _FilesModel = AttachmentFileModel.GetFilesModelList(files);
                                    }
                                }
                                else if (mobilefiles != null)
                                {
                                    _FilesModel = AttachmentFileModel.GetFilesModelList(mobilefiles);
                                }

                                // Soft-deleted documents are skipped here as well.
                                if (isDeleted == false)
                                {
                                    SecondaryMediaLogsModel MRLogsData = new SecondaryMediaLogsModel
                                    {
                                        id = id.ToString(),
                                        typefluid = typefluid,
                                        date = date,
                                        createdDate = date,
                                        eqpid = eqpid,
                                        eqpTagNo = eqpTagNo,
                                        action = action,
                                        quantity = quantity,
                                        ph = ph,
                                        composition = composition,
                                        specificgravity = specificgravity,
                                        userId = userId,
                                        companyId = companyId,
                                        facilityId = facilityId,
                                        unitId = unitId,
                                        channels = channels,
                                        freezepoint = freezepoint,
                                        isDeleted = false,
                                        files = _FilesModel,
                                    };
                                    AppData.SecMediaLogsList.Add(MRLogsData);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }
            else
            {
                // The only filter in this query is documentType; the date ordering applies across
                // the whole result set.
                var Fullquery = QueryBuilder.Select(SelectResult.All())
                             .From(DataSource.Database(CouchbaseReplicator.database))
                             .Where(Expression.Property("documentType").EqualTo(Expression.String("SecondaryMediaLogs")))
                             .OrderBy(Ordering.Property("date").Descending());
                try
                {
                    // Here the list is replaced inside the try, and a single try covers all rows,
                    // so one bad row ends the entire load while keeping the rows read before it.
                    AppData.SecMediaLogsList = new List<SecondaryMediaLogsModel>();
                    foreach (var result in Fullquery.Execute().AllResults())
                    {
                        var typefluid = result[CouchbaseReplicator.dbName].Dictionary.GetString("typefluid");
                        // Rows with an empty typefluid are skipped, as in the other branches.
                        if (!string.IsNullOrEmpty(typefluid))
                        {
                            Guid id = Guid.Parse(result[CouchbaseReplicator.dbName].Dictionary.GetValue("id").ToString());
                            var eqpid = result[CouchbaseReplicator.dbName].Dictionary.GetString("eqpid");
                            var eqpTagNo = result[CouchbaseReplicator.dbName].Dictionary.GetString("eqpTagNo");
                            var userId = result[CouchbaseReplicator.dbName].Dictionary.GetString("userId");
                            var companyId = result[CouchbaseReplicator.dbName].Dictionary.GetString("companyId");
                            var facilityId = result[CouchbaseReplicator.dbName].Dictionary.GetString("facilityId");
                            var unitId = result[CouchbaseReplicator.dbName].Dictionary.GetString("unitId");
                            var quantity = result[CouchbaseReplicator.dbName].Dictionary.GetString("quantity");
                            var ph = result[CouchbaseReplicator.dbName].Dictionary.GetString("ph");
                            var composition = result[CouchbaseReplicator.dbName].Dictionary.GetString("composition");
                            var specificgravity = result[CouchbaseReplicator.dbName].Dictionary.GetString("specificgravity");
                            var freezepoint = result[CouchbaseReplicator.dbName].Dictionary.GetString("freezepoint");
                            var date = result[CouchbaseReplicator.dbName].Dictionary.GetString("date").ToString();
                            var eqpTagName = result[CouchbaseReplicator.dbName].Dictionary.GetString("eqpTagNo");
                            var channels = result[CouchbaseReplicator.dbName].Dictionary.GetString("channels");
                            var action = result[CouchbaseReplicator.dbName].Dictionary.GetString("action");
                            var isDeleted = result[CouchbaseReplicator.dbName].Dictionary.GetBoolean("isDeleted");

                            // Same attachment choice as the other branches.
                            var mobilefiles = result[CouchbaseReplicator.dbName].Dictionary.GetArray("mobilefiles");
                            List<FilesModel> _FilesModel = null;
                            if (mobilefiles == null)
                            {
                                var files = result[CouchbaseReplicator.dbName].Dictionary.GetArray("files");
                                if (files != null)
                                {
                                    _FilesModel = AttachmentFileModel.GetFilesModelList(files);
                                }
                            }
                            else if (mobilefiles != null)
                            {
                                _FilesModel = AttachmentFileModel.GetFilesModelList(mobilefiles);
                            }

                            // Soft-deleted documents are excluded.
                            if (isDeleted == false)
                            {
                                SecondaryMediaLogsModel MRLogsData = new SecondaryMediaLogsModel
                                {
                                    id = id.ToString(),
                                    typefluid = typefluid,
                                    date = date,
                                    createdDate = date,
                                    eqpid = eqpid,
                                    eqpTagNo = eqpTagNo,
                                    action = action,
                                    quantity = quantity,
                                    ph = ph,
                                    composition = composition,
                                    specificgravity = specificgravity,
                                    userId = userId,
                                    companyId = companyId,
                                    facilityId = facilityId,
                                    unitId = unitId,
                                    channels = channels,
                                    freezepoint = freezepoint,
                                    isDeleted = false,
                                    files = _FilesModel,
                                };
                                AppData.SecMediaLogsList.Add(MRLogsData);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                }
            }

            // The shared list itself is returned, so the caller and later searches work on the
            // same instance.
            return AppData.SecMediaLogsList;
        }

        /// <summary>
        /// Filters the already loaded logs by typefluid without querying the database again. Each
        /// call waits one second, then applies the filter for the text it received, so after a
        /// burst of typing the final text's filter is the one left in place. The overlay is turned
        /// off in finally at the end of each call.
        /// </summary>
        private async void SearchBar_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            actInd.IsRunning = true;
            actInd.IsEnabled = true;
            layoutIndicator.IsVisible = true;

            try
            {
                // On the first search there is no previous source to cancel.
                if (_tokenSource != null)
                {
                    _tokenSource.Cancel();
                }
                _tokenSource = new CancellationTokenSource();
                await Task.Delay(1000);
                MyListView.BeginRefresh();
                // An empty or whitespace-only search restores the full shared list.
                if (string.IsNullOrWhiteSpace(e.NewTextValue))
                {
                    MyListView.ItemsSource = AppData.SecMediaLogsList;
                }
                else
                {
                    // Case-insensitive substring match through ToLower on both sides; for example,
                    // "AB" matches a typefluid of "xabx". The list reference is taken now, but
                    // Where runs lazily when the ListView enumerates it.
                    MyListView.ItemsSource = AppData.SecMediaLogsList.Where(i => i.typefluid.ToLower().Contains(e.NewTextValue.ToLower()));
                }

            }
            catch (Exception ex)
            {

            }
            finally
            {
                // EndRefresh runs even if filtering threw, which ends the refresh started by
                // BeginRefresh.
                MyListView.EndRefresh();
                actInd.IsRunning = false;
                actInd.IsEnabled = false;
                layoutIndicator.IsVisible = false;
            }
        }


        /// <summary>
        /// PushAsync is not awaited; the new page's own save logic is outside this page, and
        /// OnAppearing reloads the list on return.
        /// </summary>
        private void Button_AddLog_OnClicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new SecondaryMediaAddLogPage());
        }

        /// <summary>
        /// Opens the detail page for the tapped log and turns the overlay on and off around the
        /// navigation. The finally block also runs on the early return for a null item, so the
        /// overlay is always hidden again.
        /// </summary>
        void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            actInd.IsRunning = true;
            actInd.IsEnabled = true;
            layoutIndicator.IsVisible = true;
            try
            {
                if (e.Item == null)
                {
                    return;
                }
                // The "as" cast yields null for any item that is not a SecondaryMediaLogsModel,
                // and that null is passed to the detail page.
                var obj = (e.Item as SecondaryMediaLogsModel);
                // Navigation is not awaited, so the overlay is hidden right away. Afterwards the
                // selection is cleared so the tapped row does not stay highlighted.
                Navigation.PushAsync(new SecondaryMediaLogDetailPage(obj));

                ((ListView)sender).SelectedItem = null;

            }
            catch (Exception ex)
            {

            }
            finally
            {
                actInd.IsRunning = false;
                actInd.IsEnabled = false;
                layoutIndicator.IsVisible = false;
            }
        }

    }
}
