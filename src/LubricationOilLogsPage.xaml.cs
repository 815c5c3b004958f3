/*
 * Shows the lubrication oil logs stored in the local Couchbase Lite database as a searchable list,
 * with a toolbar sync button, pull-to-refresh, an add button and tap-through to a detail page.
 * RefreshList drives loading: it calls getlist, which asks GetCompanyFacilityUserId for the
 * signed-in user's unit and facility ids and then queries logs by unit, else by facility, else all
 * logs. getlist stores its result in AppData.LubOilLogsList, the shared list that the search
 * handler filters. While the page is visible it listens for connectivity changes, restarts
 * replication from saved login info when needed, and reloads the list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using Xamarin.Forms;
using XLabs.Forms.Controls;
using System.Threading.Tasks;
using Couchbase.Lite.Query;

namespace ZalmeDex
{
    public partial class LubricationOilLogsPage : ContentPage
    {
        public List<LubricationOilModel> Items { get; set;}
        /// <summary>
        /// Replaced with a new source on every search text change, after the previous one is
        /// cancelled.
        /// </summary>
        private System.Threading.CancellationTokenSource _tokenSource;

        public LubricationOilLogsPage()
        {
            InitializeComponent();
            Title = "Lubrication Log";

            // A MainPage instance is created here only so getUsersData can be called before the
            // toolbar is built and the first load starts.
            var main = new MainPage();
            main.getUsersData();

            // The toolbar command runs SYNC_Clicked, which reloads the list from the local
            // database through RefreshList.
            var syncData = new Xamarin.Forms.ToolbarItem
            {
                Text = "Sync Data",
                Order = ToolbarItemOrder.Primary,
                Priority = 0,
                Command = new Command(SYNC_Clicked)
            };
            this.ToolbarItems.Add(syncData);

            // OnAppearing also calls RefreshList, so on first display the list is loaded by both
            // the constructor and OnAppearing.
            RefreshList();
        }

        /// <summary>
        /// RefreshList is itself async void and catches its own exceptions, so this wrapper just
        /// starts a reload and returns.
        /// </summary>
        async void SYNC_Clicked()
        {
            try
            {
                RefreshList();
            }
            catch
            {

            }
        }

        

        /// <summary>
        /// Loads the list once and installs the pull-to-refresh command that reloads it later. The
        /// busy indicator is shown at the start and hidden in the finally block, so it is cleared
        /// whether getlist succeeds or throws. Exceptions from loading are caught here and the list
        /// keeps whatever ItemsSource it had before.
        /// </summary>
        protected async void RefreshList()
        {
            List<LubricationOilModel> ResultList = new List<LubricationOilModel>();
            try
            {
                // Queued onto the main thread because this method can be reached from the
                // connectivity callback as well as from UI events.
                Device.BeginInvokeOnMainThread(() =>
                {
                    actInd.IsRunning = true;
                    actInd.IsEnabled = true;
                    layoutIndicator.IsVisible = true;
                });

                // The half-second pause lets the queued indicator update run before the query
                // begins.
                await Task.Delay(500);

                MyListView.IsRefreshing = true;
                ResultList = new List<LubricationOilModel>();
                // getlist replaces AppData.LubOilLogsList and returns that same list, so
                // ItemsSource and the search handler share one object.
                var Logs = await getlist();
                ResultList = Logs;
                MyListView.ItemsSource = ResultList;
                MyListView.IsRefreshing = false;
                // Reassigned on every refresh. Pull-to-refresh repeats the getlist load but does
                // not show the busy indicator and has no exception handling of its own.
                MyListView.RefreshCommand = new Command(async () =>
                {
                    MyListView.IsRefreshing = true;
                    ResultList = new List<LubricationOilModel>();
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
        /// Sets the offline banner named test from current connectivity and subscribes to
        /// connection changes. The subscription is removed in OnDisappearing, so each appearance
        /// adds one handler and each disappearance removes it.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // IsConnected is true because a connection is available.
            if(Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                test.IsVisible = false;
            }
            else
            {
                test.IsVisible = true;
            }

            // Runs on each "OnConnectionChanged" message from App. When connected, it hides the
            // banner. If AppData.ReplicationStatus is "Stopped", "Offline" or "Error", it restores
            // AppData.sgurl from the saved login and restarts the replicator with the saved
            // username and password. It then reloads the list whatever the status. If no login
            // info is saved, replication is not restarted but the reload still happens. When
            // disconnected, it only shows the banner.
            MessagingCenter.Subscribe<App> (this, "OnConnectionChanged", (sender) =>{ 
                try{
                    var logindb = new LoginInfoDataAccess();
                    if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                    {
                        test.IsVisible = false;  
                        // The three branches run the same steps. Only the status strings differ,
                        // and any other status leaves the replicator alone.
                        if (AppData.ReplicationStatus == "Stopped")
                        {
                            var saveInfo = logindb.GetLoginInfo();
                            if (saveInfo != null)
                            {
                                AppData.sgurl = saveInfo.sgurl;
                                CouchbaseReplicator.startCBReplicator(saveInfo.username, saveInfo.password);
                            }
                        }else if (AppData.ReplicationStatus == "Offline")
                        {
                            var saveInfo = logindb.GetLoginInfo();
                            if (saveInfo != null)
                            {
                                AppData.sgurl = saveInfo.sgurl;
                                CouchbaseReplicator.startCBReplicator(saveInfo.username, saveInfo.password);
                            }
                        }else if (AppData.ReplicationStatus == "Error")
                        {
                            var saveInfo = logindb.GetLoginInfo();
                            if (saveInfo != null)
                            {
                                AppData.sgurl = saveInfo.sgurl;
                                CouchbaseReplicator.startCBReplicator(saveInfo.username, saveInfo.password);
                            }
                        }

                        RefreshList();
                    }
                    else
                    {
                        test.IsVisible = true;
                    }

                }catch(Exception ex)
                {
                    
                }

            });
            // Runs on every appearance, so returning from the add or detail page reloads the list.
            RefreshList();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Must use the same subscriber and message name as the Subscribe call in OnAppearing,
            // or the handler stays registered after the page is hidden.
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
        }

        /// <summary>
        /// Returns the distinct unit ids as Item1 and the distinct facility ids as Item2 for the
        /// signed-in user. Both lists come back empty when AppData.RegisterUser is empty, no login
        /// info is saved, or no registered user has the logged-in username. getlist relies on this
        /// order: units first, then facilities.
        /// </summary>
        public Tuple<List<string>, List<string>> GetCompanyFacilityUserId()
        {
            List<string> facilityId = new List<string>();
            List<string> unitsId = new List<string>();
            var loginInfo = new LoginInfoDataAccess();
            var LoggedUser = loginInfo.GetLoginInfo();
            if (AppData.RegisterUser.Count > 0)
            {
                if (LoggedUser != null)
                {
                    // Only the first registered user with a matching username is used.
                    var user = AppData.RegisterUser.Where(s => s.UserName == LoggedUser.username).FirstOrDefault();
                    if (user != null)
                    {
                        // A user who is not a contract user gets their own facility and units. A
                        // contract user gets the facilities and units of every
                        // registeredcontractordata entry.
                        if (user.RoleName != "Contract User")
                        {
                            // With no FacilityId on the user, every facility in
                            // AppData.facilitydata is included.
                            if (!string.IsNullOrEmpty(user.FacilityId))
                            {
                                facilityId.Add(user.FacilityId.ToString());
                            }
                            else
                            {
                                foreach (var facilitys in AppData.facilitydata)
                                {
                                    facilityId.Add(facilitys.id);
                                }
                            }
                            // With an empty units list, every id in AppData.processdata is used.
                            // Those ids are added without the empty-string check applied to the
                            // user's own units.
                            if (user.units.Count > 0)
                            {
                                foreach (var units in user.units)
                                {
                                    if (!string.IsNullOrEmpty(units.id))
                                    {
                                        unitsId.Add(units.id.ToString());
                                    }
                                }
                            }
                            else
                            {
                                foreach (var units in AppData.processdata)
                                {
                                    unitsId.Add(units.id);
                                }
                            }

                        }
                        else if (user.RoleName == "Contract User")
                        {
                            // For example, two contractor entries for facility F1 with units U1
                            // and U2, U3 yield facilities [F1] and units [U1, U2, U3] after
                            // Distinct.
                            foreach (var rdata in user.registeredcontractordata)
                            {
                                if (!string.IsNullOrEmpty(rdata.FacilityId))
                                {
                                    facilityId.Add(rdata.FacilityId.ToString());
                                }
                                foreach (var units in rdata.units)
                                {
                                    if (!string.IsNullOrEmpty(units.id))
                                    {
                                        unitsId.Add(units.id.ToString());
                                    }
                                }
                            }

                        }
                    }
                }
            }
            // Distinct keeps first-seen order, so the per-unit queries in getlist run in the order
            // the ids were gathered.
            return new Tuple<List<string>, List<string>>(unitsId.Distinct().ToList(), facilityId.Distinct().ToList());
        }

        /// <summary>
        /// Chooses the query scope by priority: one query per unit id when any unit ids exist,
        /// otherwise one query per facility id, otherwise all LubricationOilLogs documents. Each
        /// branch starts a new AppData.LubOilLogsList, and the method returns that shared list. It
        /// contains no await, so all querying runs synchronously on the calling thread before the
        /// task completes.
        /// </summary>
        public async Task<List<LubricationOilModel>> getlist()
        {
            var datafromLocalDev = GetCompanyFacilityUserId();
            // Facility ids are ignored whenever at least one unit id exists.
            if (datafromLocalDev.Item1.Count > 0)
            {
                // Results from every unit are appended to this list. Each query sorts by date
                // descending, but the combined list is grouped by unit: with units [U1, U2], all
                // of U1's logs come first, newest first, then U2's.
                AppData.LubOilLogsList = new List<LubricationOilModel>();
                foreach (var items in datafromLocalDev.Item1)
                {
                    // Matches documents whose documentType is "LubricationOilLogs" and whose
                    // unitId equals the current id.
                    var query = QueryBuilder.Select(SelectResult.All()).From(DataSource.Database(CouchbaseReplicator.database))
                            .Where(Expression.Property("documentType").EqualTo(Expression.String("LubricationOilLogs"))
                            .And(Expression.Property("unitId").EqualTo(Expression.String(items))))
                            .OrderBy(Ordering.Property("date").Descending());
                    // The try wraps one unit's query. If a row throws, for example when its id is
                    // not a valid Guid, the rest of that unit's rows are skipped, rows already
                    // added are kept, and the loop moves on to the next unit.
                    try
                    {
                        foreach (var result in query.Execute().AllResults())
                        {
                            // SelectResult.All nests each document's properties under the database
                            // name, so every field is read through
                            // result[CouchbaseReplicator.dbName].
                            string typeoil = result[CouchbaseReplicator.dbName].Dictionary.GetString("typeoil");
                            // The id is parsed as a Guid and converted back to a string for the
                            // model, so a missing or malformed id throws and ends this unit's
                            // rows.
                            Guid id = Guid.Parse((result[CouchbaseReplicator.dbName].Dictionary.GetValue("id")).ToString());
                            string eqpid = result[CouchbaseReplicator.dbName].Dictionary.GetString("eqpid");
                            string eqpTagNo = result[CouchbaseReplicator.dbName].Dictionary.GetString("eqpTagNo");
                            string user = result[CouchbaseReplicator.dbName].Dictionary.GetString("userId");
                            string company = result[CouchbaseReplicator.dbName].Dictionary.GetString("companyId");
                            string facility = result[CouchbaseReplicator.dbName].Dictionary.GetString("facilityId");
                            string units = result[CouchbaseReplicator.dbName].Dictionary.GetString("unitId");
                            string quantity = result[CouchbaseReplicator.dbName].Dictionary.GetString("quantity");
                            string date = (result[CouchbaseReplicator.dbName].Dictionary.GetString("date")).ToString();

                            string timesync = result[CouchbaseReplicator.dbName].Dictionary.GetString("eqpTagNo");
                            string channels = result[CouchbaseReplicator.dbName].Dictionary.GetString("channels");
                            string action = result[CouchbaseReplicator.dbName].Dictionary.GetString("action");
                            // When the property is absent, this reads as false, so documents
                            // without isDeleted are listed.
                            bool isDeleted = result[CouchbaseReplicator.dbName].Dictionary.GetBoolean("isDeleted");

                            // Attachments are read from "mobilefiles" when present and from
                            // "files" only as a fallback. When neither array exists, files stays
                            // null on the model.
                            var files = result[CouchbaseReplicator.dbName].Dictionary.GetArray("mobilefiles");
                            List<FilesModel> lFiles = null;
                            if (files == null)
                            {
                                var filesb = result[CouchbaseReplicator.dbName].Dictionary.GetArray("files");
                                if (filesb != null)
                                {
                                    lFiles = AttachmentFileModel.GetFilesModelList(filesb);
                                }
                            }
                            else if (files != null)
                            {
                                lFiles = AttachmentFileModel.GetFilesModelList(files);
                            }

                            // Documents marked deleted are read but not added to the list.
                            if (!isDeleted)
                            {
                                // The same date string fills both date and dateCreated.
                                LubricationOilModel logmodellist = new LubricationOilModel()
                                {
                                    id = id.ToString(),
                                    typeoil = typeoil,
                                    date = date,
                                    dateCreated = date,
                                    eqpid = eqpid,
                                    eqpTagNo = eqpTagNo,
                                    action = action,
                                    quantity = quantity,
                                    userId = user,
                                    companyId = company,
                                    facilityId = facility,
                                    unitId = units,
                                    channels = channels,
                                    isDeleted = false,
                                    files = lFiles
                                };
                                AppData.LubOilLogsList.Add(logmodellist);
                            }
                        }
                    }
                    catch (Exception er)
                    {
                    }
                }
            }
            else if (datafromLocalDev.Item2.Count > 0)
            {
                // Used only when no unit ids were found. Results are grouped by facility in the
                // same way the unit branch groups by unit.
                AppData.LubOilLogsList = new List<LubricationOilModel>();
                foreach (var items in datafromLocalDev.Item2)
                {
                    // Same query as the unit branch, but matched on facilityId.
                    var query = QueryBuilder.Select(SelectResult.All()).From(DataSource.Database(CouchbaseReplicator.database))
                            .Where(Expression.Property("documentType").EqualTo(Expression.String("LubricationOilLogs"))
                            .And(Expression.Property("facilityId").EqualTo(Expression.String(items))))
                            .OrderBy(Ordering.Property("date").Descending());
                    // As in the unit branch, a failing row ends only this facility's remaining
                    // rows.
                    try
                    {
                        foreach (var result in query.Execute().AllResults())
                        {
                            string typeoil = result[CouchbaseReplicator.dbName].Dictionary.GetString("typeoil");
                            Guid id = Guid.Parse((result[CouchbaseReplicator.dbName].Dictionary.GetValue("id")).ToString());
                            string eqpid = result[CouchbaseReplicator.dbName].Dictionary.GetString("eqpid");
                            string eqpTagNo = result[CouchbaseReplicator.dbName].Dictionary.GetString("eqpTagNo");
                            string user = result[CouchbaseReplicator.dbName].Dictionary.GetString("userId");
                            string company = result[CouchbaseReplicator.dbName].Dictionary.GetString("companyId");
                            string facility = result[CouchbaseReplicator.dbName].Dictionary.GetString("facilityId");
                            string units = result[CouchbaseReplicator.dbName].Dictionary.GetString("unitId");
                            string quantity = result[CouchbaseReplicator.dbName].Dictionary.GetString("quantity");
                            string date = (result[CouchbaseReplicator.dbName].Dictionary.GetString("date")).ToString();

                            string timesync = result[CouchbaseReplicator.dbName].Dictionary.GetString("eqpTagNo");
                            string channels = result[CouchbaseReplicator.dbName].Dictionary.GetString("channels");
                            string action = result[CouchbaseReplicator.dbName].Dictionary.GetString("action");
                            bool isDeleted = result[CouchbaseReplicator.dbName].Dictionary.GetBoolean("isDeleted");

                            var files = result[CouchbaseReplicator.dbName].Dictionary.GetArray("mobilefiles");
                            List<FilesModel> lFiles = null;
                            if (files == null)
                            {
                                var filesb = result[CouchbaseReplicator.dbName].Dictionary.GetArray("files");
                                if (filesb != null)
                                {
                                    lFiles = AttachmentFileModel.GetFilesModelList(filesb);
                                }
                            }
                            else if (files != null)
                            {
                                lFiles = AttachmentFileModel.GetFilesModelList(files);
                            }

                            if (!isDeleted)
                            {
                                LubricationOilModel logmodellist = new LubricationOilModel()
                                {
                                    id = id.ToString(),
                                    typeoil = typeoil,
                                    date = date,
                                    dateCreated = date,
                                    eqpid = eqpid,
                                    eqpTagNo = eqpTagNo,
                                    action = action,
                                    quantity = quantity,
                                    userId = user,
                                    companyId = company,
                                    facilityId = facility,
                                    unitId = units,
                                    channels = channels,
                                    isDeleted = false,
                                    files = lFiles
                                };
                                AppData.LubOilLogsList.Add(logmodellist);
                            }
                        }
                    }
                    catch (Exception er)
                    {
                    }
                }
            }
            else
            {
                // Used when the user has neither unit nor facility ids, including when no user is
                // logged in. It loads every log, newest first.
                var query = QueryBuilder.Select(SelectResult.All()).From(DataSource.Database(CouchbaseReplicator.database))
                            .Where(Expression.Property("documentType").EqualTo(Expression.String("LubricationOilLogs")))
                            .OrderBy(Ordering.Property("date").Descending());
                try
                {
                    // The query runs before the shared list is reset, so if Execute throws,
                    // AppData.LubOilLogsList keeps its previous contents and that list is
                    // returned.
                    var res = query.Execute().AllResults();
                    AppData.LubOilLogsList = new List<LubricationOilModel>();
                    // Unlike the scoped branches, there is one try around all rows here, so a row
                    // that throws ends the whole load, keeping the rows added before it.
                    foreach (var result in res)
                    {
                        string typeoil = result[CouchbaseReplicator.dbName].Dictionary.GetString("typeoil");
                        Guid id = Guid.Parse((result[CouchbaseReplicator.dbName].Dictionary.GetValue("id")).ToString());
                        string eqpid = result[CouchbaseReplicator.dbName].Dictionary.GetString("eqpid");
                        string eqpTagNo = result[CouchbaseReplicator.dbName].Dictionary.GetString("eqpTagNo");
                        string user = result[CouchbaseReplicator.dbName].Dictionary.GetString("userId");
                        string company = result[CouchbaseReplicator.dbName].Dictionary.GetString("companyId");
                        string facility = result[CouchbaseReplicator.dbName].Dictionary.GetString("facilityId");
                        string units = result[CouchbaseReplicator.dbName].Dictionary.GetString("unitId");
                        string quantity = result[CouchbaseReplicator.dbName].Dictionary.GetString("quantity");
                        string date = (result[CouchbaseReplicator.dbName].Dictionary.GetString("date")).ToString();

                        string timesync = result[CouchbaseReplicator.dbName].Dictionary.GetString("eqpTagNo");
                        string channels = result[CouchbaseReplicator.dbName].Dictionary.GetString("channels");
                        string action = result[CouchbaseReplicator.dbName].Dictionary.GetString("action");
                        bool isDeleted = result[CouchbaseReplicator.dbName].Dictionary.GetBoolean("isDeleted");

                        var files = result[CouchbaseReplicator.dbName].Dictionary.GetArray("mobilefiles");
                        List<FilesModel> lFiles = null;
                        if (files == null)
                        {
                            var filesb = result[CouchbaseReplicator.dbName].Dictionary.GetArray("files");
                            if (filesb != null)
                            {
                                lFiles = AttachmentFileModel.GetFilesModelList(filesb);
                            }
                        }
                        else if (files != null)
                        {
                            lFiles = AttachmentFileModel.GetFilesModelList(files);
                        }

                        if (!isDeleted)
                        {
                            LubricationOilModel logmodellist = new LubricationOilModel()
                            {
                                id = id.ToString(),
                                typeoil = typeoil,
                                date = date,
                                dateCreated = date,
                                eqpid = eqpid,
                                eqpTagNo = eqpTagNo,
                                action = action,
                                quantity = quantity,
                                userId = user,
                                companyId = company,
                                facilityId = facility,
                                unitId = units,
                                channels = channels,
                                isDeleted = false,
                                files = lFiles
                            };
                            AppData.LubOilLogsList.Add(logmodellist);
                        }

                    }
                }
                catch (Exception er)
                {
                }
            }

            // This is the same object later filtered by SearchBar_OnTextChanged.
            return AppData.LubOilLogsList;
        }

        /// <summary>
        /// Filters the loaded logs by typeoil without reloading from the database. Every text
        /// change waits one second and then applies the filter for the text it received. Blank or
        /// whitespace-only text restores the full list.
        /// </summary>
        async void SearchBar_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            actInd.IsRunning = true;
            actInd.IsEnabled = true;
            layoutIndicator.IsVisible = true;
            try{
                if (_tokenSource != null)
                    _tokenSource.Cancel();
                // The new source is stored so the next text change can cancel it.
                _tokenSource = new System.Threading.CancellationTokenSource();
                await Task.Delay(1000);

                MyListView.BeginRefresh();

                // The match is a case-insensitive substring test on typeoil: "hyd" matches
                // "Hydraulic Oil". The filtered result is assigned as a lazy sequence and is
                // evaluated when the list view reads it.
                if (string.IsNullOrWhiteSpace(e.NewTextValue))
                    MyListView.ItemsSource = AppData.LubOilLogsList ;
                else
                    MyListView.ItemsSource = AppData.LubOilLogsList.Where(i => i.typeoil.ToLower().Contains(e.NewTextValue.ToLower()));  
        
            }
            catch (Exception ex)
            {
            
            }
            finally{
                // Runs even when an exception was caught, so the refresh spinner and busy
                // indicator are always cleared.
                MyListView.EndRefresh();
                actInd.IsRunning = false;
                actInd.IsEnabled = false;
                layoutIndicator.IsVisible = false;
            }
        }


        // Event handler for the add button
        void Button_AddLog_OnClicked(object sender, System.EventArgs e)
        {
            // The page is pushed without awaiting. The new log appears here after the add page is
            // popped, because OnAppearing reloads the list.
            Navigation.PushAsync(new LubricationOilAddLogPage());
        }

        // Event handler for the OnTapped event...
        // Passes the selected log to the LubricationOilLogDetailPage Page
        // Casts the tapped item to access the selected log, brings the 
        // user to the detail screen.
        async void Handle_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            // The indicator is hidden in the finally block, which also runs on the early return
            // for a null item.
            actInd.IsRunning = true;
            actInd.IsEnabled = true;
            layoutIndicator.IsVisible = true;
            try
            {
                if (e.Item == null) return;
                // The cast uses as, so an item of another type reaches the detail page as null.
                var selectedLog = e.Item as LubricationOilModel;
                await Navigation.PushAsync(new LubricationOilLogDetailPage(selectedLog));


                // Deselect the selection in the listview...
                var list = (Xamarin.Forms.ListView)sender;
                // Selection is cleared only after the push completes, so the row is no longer
                // highlighted when the user comes back.
                list.SelectedItem = null;
            }
            catch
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
