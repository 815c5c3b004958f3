/*
 * Shows refrigeration oil log records read from the local Couchbase Lite database, limited to the
 * units or facilities the logged-in user is linked to. The constructor and OnAppearing call
 * RefreshList, which shows a busy overlay, calls getlist and binds the result to MyListView.
 * getlist asks GetCompanyFacilityUserId for unit ids, then facility ids, and queries by whichever
 * it finds first; with neither, it loads every oil log. Each load replaces the shared
 * AppData.RefOilLogsList, and the search bar filters that list in memory, so search only sees what
 * the last load produced. While the page is visible, an "OnConnectionChanged" message toggles the
 * offline banner, may restart replication, and reloads the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Couchbase.Lite.Query;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RefrigerationOilLogsPage : ContentPage
    {
        public List<RefrigerationOilLogsModel> Items { get; set; }
        /// <summary>
        /// Replaced on every search keystroke, and the previous source is cancelled before each
        /// replacement.
        /// </summary>
        private CancellationTokenSource _tokenSource;
        string Fileattachment = "",fileid="",Filename="",Filetitle="",Filetype="";
        public RefrigerationOilLogsPage()
        {
            InitializeComponent();
            Title = "Refrigeration Oil Log";
            // A MainPage instance is created only to call getUsersData on it; the instance is not
            // kept.
            MainPage mp = new MainPage();
            mp.getUsersData();
            // Toolbar button whose command runs SYNC_Clicked, which reloads from the local
            // database only. Replication restarts happen in the connection handler set up in
            // OnAppearing.
            ToolbarItem toolbarItem = new ToolbarItem
            {
                Text = "Sync Data",
                Order = ToolbarItemOrder.Primary,
                Priority = 0,
                Command = new Command(SYNC_Clicked)
            };
            ToolbarItems.Add(toolbarItem);
            // RefreshList is async void, so the constructor returns without waiting for the load.
            // OnAppearing starts another load when the page is shown.
            RefreshList();
        }
        private async void SYNC_Clicked()
        {
            try
            {
                // RefreshList has its own catch and finally, so this call only starts a reload.
                RefreshList();
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Shows the overlay, waits briefly, runs getlist and binds the rows, then installs a
        /// pull-to-refresh command that repeats the query and bind without the overlay. The finally
        /// block hides the overlay even when loading throws, and it runs only after getlist has
        /// completed, because getlist is awaited.
        /// </summary>
        protected async void RefreshList()
        {
            List<RefrigerationOilLogsModel> ResultList = new List<RefrigerationOilLogsModel>();
            try
            {
                // Queued to the UI thread rather than set directly, because RefreshList is also
                // reached from the connection-change message handler.
                Device.BeginInvokeOnMainThread(() =>
                {
                    actInd.IsRunning = true;
                    actInd.IsEnabled = true;
                    layoutIndicator.IsVisible = true;
                });
                // getlist contains no await, so once called it runs to completion on this thread.
                // The 500 ms pause gives the queued overlay update a chance to render before the
                // query blocks.
                await Task.Delay(500);
                MyListView.IsRefreshing = true;
                ResultList = new List<RefrigerationOilLogsModel>();
                // The returned list is the same object as AppData.RefOilLogsList, so the list view
                // and the search handler share one instance until the next load.
                ResultList = await getlist();
                MyListView.ItemsSource = ResultList;
                MyListView.IsRefreshing = false;
                // The command is replaced on every RefreshList call. It writes into the captured
                // local ResultList and rebinds the list view, but it does not show the overlay.
                MyListView.RefreshCommand = new Command(async () =>
                {
                    MyListView.IsRefreshing = true;
                    ResultList = new List<RefrigerationOilLogsModel>();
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
                // Hides the overlay whether the load succeeded or an exception was swallowed
                // above.
                Device.BeginInvokeOnMainThread(() =>
                {
                    actInd.IsRunning = false;
                    actInd.IsEnabled = false;
                    layoutIndicator.IsVisible = false;
                });
            }


        }
        /// <summary>
        /// Sets the offline banner from the current connectivity, subscribes to connection-change
        /// messages for as long as the page is visible, and reloads the list each time the page
        /// appears.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (CrossConnectivity.Current.IsConnected)
            {
                // The element named test acts as the offline banner: it is hidden when connected
                // and shown when not.
                test.IsVisible = false;
            }
            else
            {
                test.IsVisible = true;
            }
            // Runs on each "OnConnectionChanged" message sent by App. When connected, it hides the
            // banner, restarts replication if the status is Stopped, Offline or Error, and then
            // reloads. When disconnected, it only shows the banner.
            MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", (sender) =>
            {
                try
                {
                    // A fresh data-access object is created per message; the stored login is read
                    // inside whichever restart branch applies.
                    LoginInfoDataAccess loginInfoDataAccess = new LoginInfoDataAccess();
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        test.IsVisible = false;
                        // The three status branches do the same work. Each reads the stored login,
                        // sets AppData.sgurl from it, then starts the replicator with the stored
                        // username and password. Any other status, or a missing login, skips the
                        // restart, but the list is still reloaded below.
                        if (AppData.ReplicationStatus == "Stopped")
                        {
                            LoginInfo loginInfo = loginInfoDataAccess.GetLoginInfo();
                            if (loginInfo != null)
                            {
                                AppData.sgurl = loginInfo.sgurl;
                                CouchbaseReplicator.startCBReplicator(loginInfo.username, loginInfo.password);
                            }
                        }
                        else if (AppData.ReplicationStatus == "Offline")
                        {
                            LoginInfo loginInfo = loginInfoDataAccess.GetLoginInfo();
                            if (loginInfo != null)
                            {
                                AppData.sgurl = loginInfo.sgurl;
                                CouchbaseReplicator.startCBReplicator(loginInfo.username, loginInfo.password);
                            }
                        }
                        else if (AppData.ReplicationStatus == "Error")
                        {
                            LoginInfo loginInfo = loginInfoDataAccess.GetLoginInfo();
                            if (loginInfo != null)
                            {
                                AppData.sgurl = loginInfo.sgurl;
                                CouchbaseReplicator.startCBReplicator(loginInfo.username, loginInfo.password);
                            }
                        }
                        // Reloads from the local database whether or not replication was
                        // restarted.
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
                // Runs on every appearance, so returning from the add or detail page shows current
                // local data.
                RefreshList();
        }

        /// <summary>
        /// Removing the subscription stops a hidden page from reacting to connection changes. Each
        /// later OnAppearing then starts again with a single subscription.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
        }
        /// <summary>
        /// Returns (unit ids, facility ids) for the logged-in user, each with duplicates removed.
        /// Both lists are empty when there are no registered users, no stored login, or no user
        /// with that username. A non-contract user gets their own FacilityId, or every facility in
        /// AppData.facilitydata when that is empty. Their units come from their own non-empty unit
        /// ids, or from every id in AppData.processdata when they have no units. A contract user
        /// gets facilities and units gathered from every registeredcontractordata entry.
        /// </summary>
        public Tuple<List<string>, List<string>> GetCompanyFacilityUserId()
        {
            List<string> unitidlist = new List<string>();
            List<string> facilityidlist = new List<string>();
            LoginInfoDataAccess loginInfoDataAccess = new LoginInfoDataAccess();
            LoginInfo loginInfo = loginInfoDataAccess.GetLoginInfo();
            if (AppData.RegisterUser.Count > 0 && loginInfo != null)
            {

                // Takes the first registered user whose UserName equals the stored login username,
                // using an exact, case-sensitive match.
                UserModel usermodel = AppData.RegisterUser.Where(s => s.UserName == loginInfo.username).FirstOrDefault();
                if (usermodel != null)
                {
                    if (usermodel.RoleName != "Contract User")
                    {
                        if (!string.IsNullOrEmpty(usermodel.FacilityId))
                        {
                            facilityidlist.Add(usermodel.FacilityId.ToString());
                        }
                        else
                        {
                            foreach (var item in AppData.facilitydata)
                            {
                                facilityidlist.Add(item.id);
                            }
                        }
                        // The count test looks at the list, not the ids. A user whose units all
                        // have empty ids adds nothing here, and getlist then falls back to
                        // facility filtering.
                        if (usermodel.units.Count > 0)
                        {
                            foreach (UnitList item in usermodel.units)
                            {
                                if (!string.IsNullOrEmpty(item.id))
                                {
                                    unitidlist.Add(item.id.ToString());
                                }
                            }
                        }
                        else
                        {
                            // The processdata fallback adds ids without the empty check used in
                            // the branch above.
                            foreach (UnitList item in AppData.processdata)
                            {
                                unitidlist.Add(item.id);
                            }
                        }
                    }

                    else if (usermodel.RoleName == "Contract User")
                    {
                        // Example: entries (F1 with units U1, U2) and (F1 with unit U2) build
                        // units [U1, U2, U2] and facilities [F1, F1]. The Distinct calls at the
                        // end reduce these to [U1, U2] and [F1].
                        foreach (RegisteredContractorData regdata in usermodel.registeredcontractordata)
                        {
                            if (!string.IsNullOrEmpty(regdata.FacilityId))
                            {
                                facilityidlist.Add(regdata.FacilityId.ToString());
                            }
                            foreach (Units items in regdata.units)
                            {
                                if (!string.IsNullOrEmpty(items.id))
                                {
                                    unitidlist.Add(items.id.ToString());
                                }
                            }
                        }
                    }
                }
            }
            // Distinct keeps the first occurrence of each id in its original order.
            return new Tuple<List<string>, List<string>>(unitidlist.Distinct().ToList(), facilityidlist.Distinct().ToList());
        }
        /// <summary>
        /// Declared async but contains no await, so it runs synchronously on the caller's thread.
        /// Unit ids take precedence over facility ids, and with neither the query has no owner
        /// filter. In every branch the rows are rebuilt into a new AppData.RefOilLogsList, which is
        /// also the return value. Example: units [U1, U2] run two queries. Rows for U1, newest
        /// first, are followed by rows for U2, newest first, so the combined list is ordered by
        /// date only within each unit.
        /// </summary>
        public async Task<List<RefrigerationOilLogsModel>> getlist()
        {
            Tuple<List<string>, List<string>> UnitCompanyFacility = GetCompanyFacilityUserId();
            if (UnitCompanyFacility.Item1.Count > 0)
            {
                // The shared list is replaced before the loop, so if every query fails the page
                // shows an empty list.
                AppData.RefOilLogsList = new List<RefrigerationOilLogsModel>();
                foreach (string unitid in UnitCompanyFacility.Item1)
                {
                    // Matches documents whose documentType is "RefrigerationOilLogs" and whose
                    // unitId equals this unit, ordered by the date property descending.
                    var query = QueryBuilder.Select(SelectResult.All()).From(DataSource.Database(CouchbaseReplicator.database))
                                .Where(Expression.Property("documentType").EqualTo(Expression.String("RefrigerationOilLogs"))
                                     .And
                                     (Expression.Property("unitId").EqualTo(Expression.String(unitid))))
                    .OrderBy(Ordering.Property("date").Descending());
                    try
                    {
                        // AllResults loads every matching row into memory before the loop.
                        List<Result> RefrigerationOilLogslist = query.Execute().AllResults();
                        foreach (var item in RefrigerationOilLogslist)
                        {
                            // In this branch each row has its own try. A row that fails to parse
                            // is skipped and the rest are still read. In the facility and
                            // all-records branches, a failing row ends the reading of that query's
                            // remaining rows.
                            try
                            {
                            string unitname = string.Empty;
                            // SelectResult.All nests each document under the database name, so
                            // every field is read from item[CouchbaseReplicator.dbName].
                            string typeoil = item[CouchbaseReplicator.dbName].Dictionary.GetString("typeoil");
                            // The stored id must parse as a GUID. A missing or malformed id throws
                            // here and the row is dropped. ToString writes the id back in
                            // lowercase hyphenated form.
                            Guid id = Guid.Parse(item[CouchbaseReplicator.dbName].Dictionary.GetValue("id").ToString());
                            string eqpid = item[CouchbaseReplicator.dbName].Dictionary.GetString("eqpid");
                            string eqpTagNo = item[CouchbaseReplicator.dbName].Dictionary.GetString("eqpTagNo");
                            string userId = item[CouchbaseReplicator.dbName].Dictionary.GetString("userId");
                            string companyId = item[CouchbaseReplicator.dbName].Dictionary.GetString("companyId");
                            string facilityId = item[CouchbaseReplicator.dbName].Dictionary.GetString("facilityId");
                            string unitId = item[CouchbaseReplicator.dbName].Dictionary.GetString("unitId");
                            // Looks up the display name of the row's unit by matching its id in
                            // AppData.processdata. The name stays empty when no unit matches or
                            // processdata is empty.
                            if (AppData.processdata != null && AppData.processdata.Count > 0)
                            {
                                foreach (UnitList unitlist in AppData.processdata)
                                {
                                    if (unitlist.id == unitId)
                                    {
                                        unitname = unitlist.name;
                                        break;
                                    }
                                }
                            }
                            string quantity = item[CouchbaseReplicator.dbName].Dictionary.GetString("quantity");
                            // Calling ToString on the result throws when date is missing, so such
                            // a row is dropped too.
                            string date = (item[CouchbaseReplicator.dbName].Dictionary.GetString("date")).ToString();
                            string EquipmentTagno = item[CouchbaseReplicator.dbName].Dictionary.GetString("eqpTagNo");
                            string channels = item[CouchbaseReplicator.dbName].Dictionary.GetString("channels");
                            string action = item[CouchbaseReplicator.dbName].Dictionary.GetString("action");
                            bool? isDeleted = item[CouchbaseReplicator.dbName].Dictionary.GetBoolean("isDeleted");
                            // The mobilefiles array takes precedence, and files is read only when
                            // mobilefiles is absent. If neither exists, filelist stays null.
                            Couchbase.Lite.ArrayObject _mobilefiles = item[CouchbaseReplicator.dbName].Dictionary.GetArray("mobilefiles");
                            List<FilesModel> filelist = null;
                            if (_mobilefiles == null)
                            {
                                Couchbase.Lite.ArrayObject _files = item[CouchbaseReplicator.dbName].Dictionary.GetArray("files");
                                if (_files != null)
                                {
                                    filelist = AttachmentFileModel.GetFilesModelList(_files);
                                }
                            }
                            else if (_mobilefiles != null)
                            {
                                filelist = AttachmentFileModel.GetFilesModelList(_mobilefiles);
                            }

                            // Only rows whose isDeleted flag reads false are added. Deleted rows
                            // stay in the database but never reach the list.
                            if (isDeleted == false)
                            {
                                // dateCreated receives the same value as date, and isDeleted is
                                // fixed to false because only non-deleted rows get here.
                                RefrigerationOilLogsModel refrigerationOilLogsModel = new RefrigerationOilLogsModel()
                                {
                                    id = id.ToString(),
                                    typeoil = typeoil,
                                    date = date,
                                    dateCreated = date,
                                    eqpid = eqpid,
                                    eqpTagNo = eqpTagNo,
                                    action = action,
                                    quantity = quantity,
                                    userId = userId,
                                    companyId = companyId,
                                    facilityId = facilityId,
                                    unitId = unitId,
                                    channels = channels,
                                    isDeleted = false,
                                    files = filelist,
                                    UnitName = unitname,
                                };
                                AppData.RefOilLogsList.Add(refrigerationOilLogsModel);
                            }
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }
            else if (UnitCompanyFacility.Item2.Count > 0)
            {
                // Reached only when no unit ids were found; same row handling as above, but
                // filtered by facilityId.
                AppData.RefOilLogsList = new List<RefrigerationOilLogsModel>();
                foreach (string facid in UnitCompanyFacility.Item2)
                {
                    // Matches oil log documents whose facilityId equals this facility, newest date
                    // first.
                    var query = QueryBuilder.Select(SelectResult.All()).From(DataSource.Database(CouchbaseReplicator.database))
                               .Where(Expression.Property("documentType").EqualTo(Expression.String("RefrigerationOilLogs"))
                                   .And
                                   (Expression.Property("facilityId").EqualTo(Expression.String(facid))))
                   .OrderBy(Ordering.Property("date").Descending());
                    try
                    {
                        List<Result> RefrigerationOilLogslist = query.Execute().AllResults();
                        // No per-row try here, so a row that throws ends this facility's loop.
                        // Rows added before the failure are kept.
                        foreach (var item in RefrigerationOilLogslist)
                        {
                            string unitname = string.Empty;
                            string typeoil = item[CouchbaseReplicator.dbName].Dictionary.GetString("typeoil");
                            Guid id = Guid.Parse(item[CouchbaseReplicator.dbName].Dictionary.GetValue("id").ToString());
                            string eqpid = item[CouchbaseReplicator.dbName].Dictionary.GetString("eqpid");
                            string eqpTagNo = item[CouchbaseReplicator.dbName].Dictionary.GetString("eqpTagNo");
                            string userId = item[CouchbaseReplicator.dbName].Dictionary.GetString("userId");
                            string companyId = item[CouchbaseReplicator.dbName].Dictionary.GetString("companyId");
                            string facilityId = item[CouchbaseReplicator.dbName].Dictionary.GetString("facilityId");
                            string unitId = item[CouchbaseReplicator.dbName].Dictionary.GetString("unitId");
                            if (AppData.processdata != null && AppData.processdata.Count > 0)
                            {
                                foreach (UnitList unitlist in AppData.processdata)
                                {
                                    if (unitlist.id == unitId)
                                    {
                                        unitname = unitlist.name;
                                        break;
                                    }
                                }
                            }
                            string quantity = item[CouchbaseReplicator.dbName].Dictionary.GetString("quantity");
                            string date = (item[CouchbaseReplicator.dbName].Dictionary.GetString("date")).ToString();
                            string EquipmentTagno = item[CouchbaseReplicator.dbName].Dictionary.GetString("eqpTagNo");
                            string channels = item[CouchbaseReplicator.dbName].Dictionary.GetString("channels");
                            string action = item[CouchbaseReplicator.dbName].Dictionary.GetString("action");
                            bool? isDeleted = item[CouchbaseReplicator.dbName].Dictionary.GetBoolean("isDeleted");
                            Couchbase.Lite.ArrayObject _mobilefiles = item[CouchbaseReplicator.dbName].Dictionary.GetArray("mobilefiles");
                            List<FilesModel> filelist = null;
                            if (_mobilefiles == null)
                            {
                                Couchbase.Lite.ArrayObject _files = item[CouchbaseReplicator.dbName].Dictionary.GetArray("files");
                                if (_files != null)
                                {
                                    filelist = AttachmentFileModel.GetFilesModelList(_files);
                                }
                            }
                            else if (_mobilefiles != null)
                            {
                                filelist = AttachmentFileModel.GetFilesModelList(_mobilefiles);
                            }

                            if (isDeleted == false)
                            {
                                RefrigerationOilLogsModel refrigerationOilLogsModel = new RefrigerationOilLogsModel()
                                {
                                    id = id.ToString(),
                                    typeoil = typeoil,
                                    date = date,
                                    dateCreated = date,
                                    eqpid = eqpid,
                                    eqpTagNo = eqpTagNo,
                                    action = action,
                                    quantity = quantity,
                                    userId = userId,
                                    companyId = companyId,
                                    facilityId = facilityId,
                                    unitId = unitId,
                                    channels = channels,
                                    isDeleted = false,
                                    files = filelist,
                                    UnitName = unitname,
                                };
                                AppData.RefOilLogsList.Add(refrigerationOilLogsModel);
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
                // Reached when the user yields neither unit nor facility ids, including when no
                // stored login or matching user exists. All oil log documents are loaded, newest
                // first.
                var query = QueryBuilder.Select(SelectResult.All()).From(DataSource.Database(CouchbaseReplicator.database))
                            .Where(Expression.Property("documentType").EqualTo(Expression.String("RefrigerationOilLogs")))
                .OrderBy(Ordering.Property("date").Descending());
                try
                {
                    List<Result> RefrigerationOilLogslist = query.Execute().AllResults();
                    // Here the shared list is replaced only after the query runs. If the query
                    // throws, the list from the previous load is returned unchanged.
                    AppData.RefOilLogsList = new List<RefrigerationOilLogsModel>();
                    foreach (var item in RefrigerationOilLogslist)
                    {
                        string unitname = string.Empty;
                        string typeoil = item[CouchbaseReplicator.dbName].Dictionary.GetString("typeoil");
                        Guid id = Guid.Parse(item[CouchbaseReplicator.dbName].Dictionary.GetValue("id").ToString());
                        string eqpid = item[CouchbaseReplicator.dbName].Dictionary.GetString("eqpid");
                        string eqpTagNo = item[CouchbaseReplicator.dbName].Dictionary.GetString("eqpTagNo");
                        string userId = item[CouchbaseReplicator.dbName].Dictionary.GetString("userId");
                        string companyId = item[CouchbaseReplicator.dbName].Dictionary.GetString("companyId");
                        string facilityId = item[CouchbaseReplicator.dbName].Dictionary.GetString("facilityId");
                        string unitId = item[CouchbaseReplicator.dbName].Dictionary.GetString("unitId");
                        if (AppData.processdata != null && AppData.processdata.Count > 0)
                        {
                            foreach (UnitList unitlist in AppData.processdata)
                            {
                                if (unitlist.id == unitId)
                                {
                                    unitname = unitlist.name;
                                    break;
                                }
                            }
                        }
                        string quantity = item[CouchbaseReplicator.dbName].Dictionary.GetString("quantity");
                        string date = (item[CouchbaseReplicator.dbName].Dictionary.GetString("date")).ToString();
                        string EquipmentTagno = item[CouchbaseReplicator.dbName].Dictionary.GetString("eqpTagNo");
                        string channels = item[CouchbaseReplicator.dbName].Dictionary.GetString("channels");
                        string action = item[CouchbaseReplicator.dbName].Dictionary.GetString("action");
                        bool? isDeleted = item[CouchbaseReplicator.dbName].Dictionary.GetBoolean("isDeleted");
                        Couchbase.Lite.ArrayObject _mobilefiles = item[CouchbaseReplicator.dbName].Dictionary.GetArray("mobilefiles");
                        List<FilesModel> filelist = null;
                        if (_mobilefiles == null)
                        {
                            Couchbase.Lite.ArrayObject _files = item[CouchbaseReplicator.dbName].Dictionary.GetArray("files");
                            if (_files != null)
                            {
                                filelist = AttachmentFileModel.GetFilesModelList(_files);
                            }
                        }
                        else if (_mobilefiles != null)
                        {
                            filelist = AttachmentFileModel.GetFilesModelList(_mobilefiles);
                        }
                        if (isDeleted == false)
                        {
                            RefrigerationOilLogsModel refrigerationOilLogsModel = new RefrigerationOilLogsModel()
                            {
                                id = id.ToString(),
                                typeoil = typeoil,
                                date = date,
                                dateCreated = date,
                                eqpid = eqpid,
                                eqpTagNo = eqpTagNo,
                                action = action,
                                quantity = quantity,
                                userId = userId,
                                companyId = companyId,
                                facilityId = facilityId,
                                unitId = unitId,
                                channels = channels,
                                isDeleted = false,
                                files = filelist,
                                UnitName = unitname,
                            };
                            AppData.RefOilLogsList.Add(refrigerationOilLogsModel);
                        }
                    }
                }
                catch (Exception ex)
                {
                }
            }

            // Returns the shared list itself, not a copy. The search handler later filters this
            // same instance.
            return AppData.RefOilLogsList;
        }

        /// <summary>
        /// Every keystroke shows the overlay, waits one second, then rebinds the list view from
        /// AppData.RefOilLogsList. Each keystroke runs its own delayed filter, and the overlay is
        /// hidden when each one finishes.
        /// </summary>
        async void SearchBar_OnTextChanged(Object sender, TextChangedEventArgs e)
        {
            actInd.IsRunning = true;
            actInd.IsEnabled = true;
            layoutIndicator.IsVisible = true;
            try
            {
                if (_tokenSource != null)
                {
                    _tokenSource.Cancel();
                }

                _tokenSource = new CancellationTokenSource();

                // Internal delay 
                await Task.Delay(1000);

                // Inform ListView that it's now refreshing
                MyListView.BeginRefresh();

                // Blank or whitespace-only text restores the full list from the last load.
                if (string.IsNullOrWhiteSpace(e.NewTextValue))
                {
                    MyListView.ItemsSource = AppData.RefOilLogsList;
                }
                else
                {
                    // Case-insensitive substring match on typeoil: typing "syn" keeps a row whose
                    // oil type is "Synthetic". Where is deferred, so the filter runs when the list
                    // view enumerates the rows.
                    MyListView.ItemsSource = AppData.RefOilLogsList.Where(i => i.typeoil.ToLower().Contains(e.NewTextValue.ToLower()));
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                // Ends the refresh animation and hides the overlay even if filtering threw.
                MyListView.EndRefresh();
                actInd.IsRunning = false;
                actInd.IsEnabled = false;
                layoutIndicator.IsVisible = false;
            }
        }
        /// <summary>
        /// The new log appears in the list after the add page is closed, because OnAppearing
        /// reloads on return.
        /// </summary>
        private void Button_AddLog_OnClicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new RefrigerationOilAddLogPage());
        }

        /// <summary>
        /// Opens the detail page for the tapped row, with the overlay shown while navigation runs.
        /// </summary>
        private async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            actInd.IsRunning = true;
            actInd.IsEnabled = true;
            layoutIndicator.IsVisible = true;
            try
            {
                // The return still passes through the finally block, so the overlay is hidden.
                if (e.Item == null)
                    return;

                // The as-cast yields null for any item that is not a RefrigerationOilLogsModel,
                // and that null is passed on to the detail page.
                RefrigerationOilLogsModel refrigerationOilLogsModel = e.Item as RefrigerationOilLogsModel;
                // The selection is cleared only after the push completes, so the tapped row stays
                // highlighted until then.
                await Navigation.PushAsync(new RefrigerationLogDetailPage(refrigerationOilLogsModel));

                //Deselect Item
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
