/*
 * Shows a list of refrigerant log documents read from the local Couchbase Lite database, limited
 * to the units or facilities of the signed-in user. RefreshList shows a busy indicator and calls
 * getlist. getlist asks GetCompanyFacilityUserId which ids to query: unit ids first, then facility
 * ids, and otherwise every log. It rebuilds the shared AppData.RefrigerantLogsList, which the list
 * view shows and the search bar filters in memory. While the page is visible it listens for
 * "OnConnectionChanged" messages to toggle the offline banner, restart replication and reload.
 * Tapping a row opens the detail page, and the add button opens the add page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Couchbase.Lite.Query;
using Plugin.Connectivity;
using ZalmeDex.Views;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RefrigerantLogsPage : ContentPage
  {
        /// <summary>
        /// Replaced on every search keystroke, and the previous source is cancelled before the new
        /// one is created.
        /// </summary>
        private CancellationTokenSource _tokenSource;
        public List<RefrigerantModel> Items { get; set; } = new List<RefrigerantModel>();
        private string Fileattachment = "";
        private string fileid = "";
        private string Filename = "";
        private string Filetitle = "";
        private string Filetype = "";
        /// <summary>
        /// Builds the secondary toolbar and starts a first load. OnAppearing runs RefreshList again
        /// when the page is shown.
        /// </summary>
        public RefrigerantLogsPage()
    {
            InitializeComponent();
            this.Title = "Refrigerant Log";
            // A MainPage instance is created only to call getUsersData and is not kept afterwards.
            MainPage main = new MainPage();
            main.getUsersData();
            // The "Sync Data" item runs SYNC_Clicked, which only re-runs the local query through
            // RefreshList.
            ToolbarItem item1 = new ToolbarItem()
            {
                Text = "Sync Data",
                Order = ToolbarItemOrder.Secondary,
                Priority = 0,
                Command = new Command(SYNC_Clicked),
            };
            this.ToolbarItems.Add(item1);

            // RefreshList is async void, so the constructor returns without waiting for the load
            // to finish.
            RefreshList();
        }

        /// <summary>
        /// Because RefreshList is async void, this try/catch only sees exceptions thrown before its
        /// first await. Later failures are handled inside RefreshList itself.
        /// </summary>
        private async void SYNC_Clicked()
        {
            try
            {
                RefreshList();
            }
            catch (Exception ex)
            {

            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Sets the banner element "test" from the current connectivity: hidden when online,
            // shown when offline.
            if (CrossConnectivity.Current.IsConnected)
            {
                test.IsVisible = false;
            }
            else
            {
                test.IsVisible = true;
            }
            // Unsubscribing first keeps repeated OnAppearing calls from registering the handler
            // twice. A second handler would start replication and reload the list twice for every
            // message.
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
            // Runs for each "OnConnectionChanged" message sent by App while this page is
            // subscribed. The sender argument is not used.
            MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", sender =>
            {
                try
                {
                    // Saved login data is read only when replication has to be restarted.
                    // GetLoginInfo may return null, and in that case replication is not started.
                    LoginInfoDataAccess lid = new LoginInfoDataAccess();
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        test.IsVisible = false;
                        // The "Stopped", "Offline" and "Error" statuses all take the same steps:
                        // copy the saved sync URL into AppData.sgurl, then start the replicator
                        // with the saved username and password. Any other status skips the restart
                        // and only reloads the list.
                        if (AppData.ReplicationStatus == "Stopped")
                        {
                            var logindata = lid.GetLoginInfo();
                            if (logindata != null)
                            {
                                // AppData.sgurl is set from the saved login before the start call,
                                // so it holds the saved URL when replication begins.
                                AppData.sgurl = logindata.sgurl;
                                CouchbaseReplicator.startCBReplicator(logindata.username, logindata.password);
                            }
                        }
                        else if (AppData.ReplicationStatus == "Offline")
                        {
                            var logindata = lid.GetLoginInfo();
                            if (logindata != null)
                            {
                                AppData.sgurl = logindata.sgurl;
                                CouchbaseReplicator.startCBReplicator(logindata.username, logindata.password);
                            }
                        }
                        else if (AppData.ReplicationStatus == "Error")
                        {
                            var logindata = lid.GetLoginInfo();
                            if (logindata != null)
                            {
                                AppData.sgurl = logindata.sgurl;
                                CouchbaseReplicator.startCBReplicator(logindata.username, logindata.password);
                            }
                        }
                        // Reloads after every reconnect, whether or not replication was restarted.
                        RefreshList();
                    }
                    else
                    {
                        // Losing the connection only shows the banner. The current list and
                        // replication are left as they are.
                        test.IsVisible = true;
                    }

                }
                catch (Exception ex)
                {

                }
            });
            // Reloads from the local database each time the page is shown, for example after
            // returning from the add or detail pages.
            RefreshList();
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stops reacting to connectivity changes while the page is hidden. OnAppearing
            // subscribes again.
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
        }
        /// <summary>
        /// Loads the list and wires up pull-to-refresh. The indicator updates are posted to the
        /// main thread. The 500 ms delay lets those posted updates run before the query. getlist
        /// does its work synchronously and returns a finished task, so the query runs on the thread
        /// that called RefreshList.
        /// </summary>
        protected async void RefreshList()
        {
            List<RefrigerantModel> ResultList = new List<RefrigerantModel>();
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    actInd.IsRunning = true;
                    actInd.IsEnabled = true;
                    layoutIndicator.IsVisible = true;
                });
                await Task.Delay(500);
                // The list's own refresh spinner runs alongside the overlay indicator while the
                // query runs.
                MyListView.IsRefreshing = true;
                ResultList = new List<RefrigerantModel>();
                List<RefrigerantModel> list = await getlist();
                ResultList = list;
                // getlist returns AppData.RefrigerantLogsList itself, so the list view is bound to
                // that shared instance and not to a copy.
                MyListView.ItemsSource =  ResultList;
                MyListView.IsRefreshing = false;
                // Pull-to-refresh reruns getlist without the overlay indicator. The command is
                // replaced on every RefreshList call and captures the local ResultList.
                MyListView.RefreshCommand = new Command(async () =>
                {
                    MyListView.IsRefreshing = true;
                    ResultList = new List<RefrigerantModel>();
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
                // Posted to the main thread and run even when loading failed, so the overlay never
                // stays visible after a refresh attempt.
                Device.BeginInvokeOnMainThread(() =>
                {
                    actInd.IsRunning = false;
                    actInd.IsEnabled = false;
                    layoutIndicator.IsVisible = false;
                });
            }
        }
        /// <summary>
        /// Returns (unit ids, facility ids) in that order: Item1 holds units and Item2 holds
        /// facilities. Both lists are empty when there are no registered users, no saved login, or
        /// no registered user matching the login name. Example: a non-contract user with FacilityId
        /// "F1" and units "U1", "", "U1" gives (["U1"], ["F1"]).
        /// </summary>
        public Tuple<List<string>, List<string>> GetCompanyFacilityUserId()
        {
            List<string> FacilityIds = new List<string>();
            List<string> UnitIds = new List<string>();
            LoginInfoDataAccess lid = new LoginInfoDataAccess();
            var LoginData = lid.GetLoginInfo();

            if (AppData.RegisterUser.Count > 0 && LoginData != null)
            {
                // The user is matched by username only. If several records match, the first one is
                // used.
                var Userrecord = AppData.RegisterUser.Where(s => s.UserName == LoginData.username).FirstOrDefault();

                if (Userrecord != null)
                {

                    // A role other than "Contract User" uses its own facility and units. A blank
                    // FacilityId falls back to every id in AppData.facilitydata.
                    if (Userrecord.RoleName != "Contract User")
                    {
                        if (!string.IsNullOrEmpty(Userrecord.FacilityId))
                        {
                            FacilityIds.Add(Userrecord.FacilityId.ToString());
                        }
                        else
                        {
                            foreach (var item in AppData.facilitydata)
                            {
                                FacilityIds.Add(item.id);
                            }
                        }

                        // A user with no units gets every id in AppData.processdata. A user whose
                        // units all have empty ids ends with no unit ids, so getlist then queries
                        // by facility.
                        if (Userrecord.units.Count > 0)
                        {
                            foreach (var item in Userrecord.units)
                            {
                                if (!string.IsNullOrEmpty(item.id))
                                {
                                    UnitIds.Add(item.id.ToString());
                                }
                            }
                        }
                        else
                        {
                            // The fallback ids are added without the empty check applied to the
                            // user's own units.
                            foreach (var item in AppData.processdata)
                            {
                                UnitIds.Add(item.id);
                            }
                        }
                    }
                    else if (Userrecord.RoleName == "Contract User")
                    {

                        // A contract user collects facilities and units from every registered
                        // contractor entry, with no fallback to all facilities or units. With no
                        // entries, both lists stay empty and getlist loads every refrigerant log.
                        foreach (var item in Userrecord.registeredcontractordata)
                        {
                            if (!string.IsNullOrEmpty(item.FacilityId))
                            {
                                FacilityIds.Add(item.FacilityId.ToString());
                            }
                            foreach (var unitdata in item.units)
                            {
                                if (!string.IsNullOrEmpty(unitdata.id))
                                {
                                    UnitIds.Add(unitdata.id.ToString());
                                }
                            }
                        }

                    }
                }
            }
            // Distinct drops repeats, such as a unit listed under two contractor entries.
            return Tuple.Create(UnitIds.Distinct().ToList(), FacilityIds.Distinct().ToList());
        }
        /// <summary>
        /// Chooses the scope in order: unit ids, then facility ids, then no filter. It runs one
        /// query per id, and each query is sorted by date descending. The combined list is
        /// therefore grouped by id in the order the ids were collected, and is newest-first only
        /// within each group. The work is synchronous, and the method returns the shared list
        /// wrapped in a completed task.
        /// </summary>
        public Task<List<RefrigerantModel>> getlist()
        {
            Tuple<List<string>, List<string>> CompanyFacilityUser = GetCompanyFacilityUserId();
            if (CompanyFacilityUser.Item1.Count > 0)
            {
                // The shared list is cleared before the loop, so logs from an earlier scope never
                // remain.
                AppData.RefrigerantLogsList = new List<RefrigerantModel>();
                foreach (var item in CompanyFacilityUser.Item1)
                {
                    // Each unit id has its own try. A failure stops only that unit's remaining
                    // rows, and rows it already added stay in the list.
                    try
                    {
                        // SelectResult.All() returns each document nested under the data source
                        // name, which is why every field below is read through
                        // result[CouchbaseReplicator.dbName].
                        var queryall = QueryBuilder
                    .Select(SelectResult.All())
                    .From(DataSource.Database(CouchbaseReplicator.database))
                    .Where(Expression.Property("documentType").EqualTo(Expression.String("RefrigerantLogs"))
                          .And(Expression.Property("unitId").EqualTo(Expression.String(item))))
                    .OrderBy(Ordering.Property("date").Descending());

                        foreach (var result in queryall.Execute().AllResults())
                        {
                            string refrigerant;
                            Guid id;
                            string eqpid;
                            string eqpTagNo;
                            string userId;
                            string companyId;
                            string facilityId;
                            string unitId;
                            string quantity;
                            string date;
                            string eqptagno;
                            string channels;
                            string action;
                            bool isDeleted;
                            refrigerant = result[CouchbaseReplicator.dbName].Dictionary.GetString("refrigerant");
                            // The id must parse as a Guid. ToString then writes it in lowercase
                            // hyphenated form, so an uppercase stored id is shown in lowercase. A
                            // missing id makes ToString throw, and a non-Guid value makes Parse
                            // throw. Either way the catch ends this id's loop.
                            id = Guid.Parse(result[CouchbaseReplicator.dbName].Dictionary.GetValue("id").ToString());
                            eqpid = result[CouchbaseReplicator.dbName].Dictionary.GetString("eqpid");
                            eqpTagNo = result[CouchbaseReplicator.dbName].Dictionary.GetString("eqpTagNo");
                            userId = result[CouchbaseReplicator.dbName].Dictionary.GetString("userId");
                            companyId = result[CouchbaseReplicator.dbName].Dictionary.GetString("companyId");
                            facilityId = result[CouchbaseReplicator.dbName].Dictionary.GetString("facilityId");
                            unitId = result[CouchbaseReplicator.dbName].Dictionary.GetString("unitId");
                            quantity = result[CouchbaseReplicator.dbName].Dictionary.GetString("quantity");
                            // The date stays the stored string, which also feeds the date ordering
                            // in the query. A missing date makes ToString throw on null.
                            date = (result[CouchbaseReplicator.dbName].Dictionary.GetString("date")).ToString();
                            eqptagno = result[CouchbaseReplicator.dbName].Dictionary.GetString("eqpTagNo");
                            channels = result[CouchbaseReplicator.dbName].Dictionary.GetString("channels");
                            action = result[CouchbaseReplicator.dbName].Dictionary.GetString("action");
                            // A missing isDeleted flag reads as false, so that row is kept.
                            isDeleted = result[CouchbaseReplicator.dbName].Dictionary.GetBoolean("isDeleted");
                            // Attachments come from "mobilefiles" when that array exists.
                            // Otherwise they come from "files". When neither array exists, files
                            // stays null.
                            var attachmentfile1data = result[CouchbaseReplicator.dbName].Dictionary.GetArray("mobilefiles");
                            List<FilesModel> collectionDocumentModels1 = null;
                            if (attachmentfile1data == null)
                            {
                                var attachmentfile2data = result[CouchbaseReplicator.dbName].Dictionary.GetArray("files");
                                if (attachmentfile2data != null)
                                {
                                    collectionDocumentModels1 = AttachmentFileModel.GetFilesModelList(attachmentfile2data);
                                }
                            }
                            else if (attachmentfile1data != null)
                            {
                                collectionDocumentModels1 = AttachmentFileModel.GetFilesModelList(attachmentfile1data);
                            }
                            // Deleted documents are filtered here and not in the query. They are
                            // still parsed first, so a deleted row with a bad id still ends the
                            // loop for its id.
                            if (!isDeleted)
                            {
                                // dateCreated is filled from the same "date" field as date.
                                RefrigerantModel refrigerantModel = new RefrigerantModel()
                                {
                                    id = id.ToString(),
                                    refrigerant = refrigerant,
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
                                    files = collectionDocumentModels1
                                };
                                AppData.RefrigerantLogsList.Add(refrigerantModel);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }
            else if (CompanyFacilityUser.Item2.Count > 0)
            {
                // Reached only when no unit ids were found. The list is reset, and each facility
                // id gets its own query and its own try.
                AppData.RefrigerantLogsList = new List<RefrigerantModel>();
                foreach (var item in CompanyFacilityUser.Item2)
                {
                    try
                    {
                        // Same query shape as the unit branch, but it matches on facilityId.
                        var queryall = QueryBuilder
                    .Select(SelectResult.All())
                    .From(DataSource.Database(CouchbaseReplicator.database))
                    .Where(Expression.Property("documentType").EqualTo(Expression.String("RefrigerantLogs"))
                          .And(Expression.Property("facilityId").EqualTo(Expression.String(item))))
                    .OrderBy(Ordering.Property("date").Descending());

                        // Field mapping, attachment choice and deleted filtering are the same as
                        // in the unit branch.
                        foreach (var result in queryall.Execute().AllResults())
                        {
                            string refrigerant;
                            Guid id;
                            string eqpid;
                            string eqpTagNo;
                            string userId;
                            string companyId;
                            string facilityId;
                            string unitId;
                            string quantity;
                            string date;
                            string eqptagno;
                            string channels;
                            string action;
                            bool isDeleted;
                            refrigerant = result[CouchbaseReplicator.dbName].Dictionary.GetString("refrigerant");
                            // The id is parsed and normalized as in the unit branch. A failure
                            // ends only this facility's remaining rows.
                            id = Guid.Parse(result[CouchbaseReplicator.dbName].Dictionary.GetValue("id").ToString());
                            eqpid = result[CouchbaseReplicator.dbName].Dictionary.GetString("eqpid");
                            eqpTagNo = result[CouchbaseReplicator.dbName].Dictionary.GetString("eqpTagNo");
                            userId = result[CouchbaseReplicator.dbName].Dictionary.GetString("userId");
                            companyId = result[CouchbaseReplicator.dbName].Dictionary.GetString("companyId");
                            facilityId = result[CouchbaseReplicator.dbName].Dictionary.GetString("facilityId");
                            unitId = result[CouchbaseReplicator.dbName].Dictionary.GetString("unitId");
                            quantity = result[CouchbaseReplicator.dbName].Dictionary.GetString("quantity");
                            date = (result[CouchbaseReplicator.dbName].Dictionary.GetString("date")).ToString();
                            eqptagno = result[CouchbaseReplicator.dbName].Dictionary.GetString("eqpTagNo");
                            channels = result[CouchbaseReplicator.dbName].Dictionary.GetString("channels");
                            action = result[CouchbaseReplicator.dbName].Dictionary.GetString("action");
                            isDeleted = result[CouchbaseReplicator.dbName].Dictionary.GetBoolean("isDeleted");
                            var attachmentfile1data = result[CouchbaseReplicator.dbName].Dictionary.GetArray("mobilefiles");
                            List<FilesModel> collectionDocumentModels1 = null;
                            if (attachmentfile1data == null)
                            {
                                var attachmentfile2data = result[CouchbaseReplicator.dbName].Dictionary.GetArray("files");
                                if (attachmentfile2data != null)
                                {
                                    collectionDocumentModels1 = AttachmentFileModel.GetFilesModelList(attachmentfile2data);
                                }
                            }
                            else if (attachmentfile1data != null)
                            {
                                collectionDocumentModels1 = AttachmentFileModel.GetFilesModelList(attachmentfile1data);
                            }
                            // Deleted rows are dropped here in the same way, after parsing.
                            if (!isDeleted)
                            {
                                RefrigerantModel refrigerantModel = new RefrigerantModel()
                                {
                                    id = id.ToString(),
                                    refrigerant = refrigerant,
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
                                    files = collectionDocumentModels1
                                };
                                AppData.RefrigerantLogsList.Add(refrigerantModel);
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

                // With no unit or facility scope, every "RefrigerantLogs" document is loaded,
                // newest date first.
                var queryall = QueryBuilder
                .Select(SelectResult.All())
                .From(DataSource.Database(CouchbaseReplicator.database))
                .Where(Expression.Property("documentType").EqualTo(Expression.String("RefrigerantLogs")))
                .OrderBy(Ordering.Property("date").Descending());

                try
                {
                    // The list is reset only after Execute succeeds. If the query throws,
                    // AppData.RefrigerantLogsList keeps its previous contents.
                    var queryResult = queryall.Execute().AllResults();
                    // In this branch one try covers all rows, so a bad row stops the whole load
                    // and leaves the rows read before it.
                    AppData.RefrigerantLogsList = new List<RefrigerantModel>();
                    foreach (var result in queryResult)
                    {
                        string refrigerant;
                        Guid id;
                        string eqpid;
                        string eqpTagNo;
                        string userId;
                        string companyId;
                        string facilityId;
                        string unitId;
                        string quantity;
                        string date;
                        string eqptagno;
                        string channels;
                        string action;
                        bool isDeleted;
                        refrigerant = result[CouchbaseReplicator.dbName].Dictionary.GetString("refrigerant");
                        // The same Guid parse applies here. A failure ends the load for every
                        // remaining document.
                        id = Guid.Parse(result[CouchbaseReplicator.dbName].Dictionary.GetValue("id").ToString());
                        eqpid = result[CouchbaseReplicator.dbName].Dictionary.GetString("eqpid");
                        eqpTagNo = result[CouchbaseReplicator.dbName].Dictionary.GetString("eqpTagNo");
                        userId = result[CouchbaseReplicator.dbName].Dictionary.GetString("userId");
                        companyId = result[CouchbaseReplicator.dbName].Dictionary.GetString("companyId");
                        facilityId = result[CouchbaseReplicator.dbName].Dictionary.GetString("facilityId");
                        unitId = result[CouchbaseReplicator.dbName].Dictionary.GetString("unitId");
                        quantity = result[CouchbaseReplicator.dbName].Dictionary.GetString("quantity");
                        date = (result[CouchbaseReplicator.dbName].Dictionary.GetString("date")).ToString();
                        eqptagno = result[CouchbaseReplicator.dbName].Dictionary.GetString("eqpTagNo");
                        channels = result[CouchbaseReplicator.dbName].Dictionary.GetString("channels");
                        action = result[CouchbaseReplicator.dbName].Dictionary.GetString("action");
                        isDeleted = result[CouchbaseReplicator.dbName].Dictionary.GetBoolean("isDeleted");
                        // Attachment choice works the same way: "mobilefiles" first, then "files",
                        // otherwise null.
                        var attachmentfile1data = result[CouchbaseReplicator.dbName].Dictionary.GetArray("mobilefiles");
                        List<FilesModel> collectionDocumentModels1 = null;
                        if (attachmentfile1data == null)
                        {
                            var attachmentfile2data = result[CouchbaseReplicator.dbName].Dictionary.GetArray("files");
                            if (attachmentfile2data != null)
                            {
                                collectionDocumentModels1 = AttachmentFileModel.GetFilesModelList(attachmentfile2data);
                            }
                        }
                        else if (attachmentfile1data != null)
                        {
                            collectionDocumentModels1 = AttachmentFileModel.GetFilesModelList(attachmentfile1data);
                        }
                        // Deleted documents are skipped after parsing, as in the scoped branches.
                        if (!isDeleted)
                        {
                            RefrigerantModel refrigerantModel = new RefrigerantModel()
                            {
                                    id = id.ToString(),
                                    refrigerant = refrigerant,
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
                                    files = collectionDocumentModels1
                            };
                            AppData.RefrigerantLogsList.Add(refrigerantModel);
                        }
                    }

                }
                catch(Exception ex)
                {

                }
                
            }
            // Returns the shared instance, so the list view, the search filter and other users of
            // AppData all see the same list.
            return Task.FromResult(AppData.RefrigerantLogsList);

        }
        /// <summary>
        /// Each keystroke shows the overlay, waits one second, then filters
        /// AppData.RefrigerantLogsList in memory without querying again. Every keystroke still
        /// applies its own filter after its delay. The waits are all one second, so they finish in
        /// typing order and the last text typed sets the final source.
        /// </summary>
        async private void SearchBar_OnTextChanged(System.Object sender, TextChangedEventArgs e)
        {
            actInd.IsRunning = true;
            actInd.IsEnabled = true;
            layoutIndicator.IsVisible = true;
            try
            {
                if (_tokenSource != null)
                    _tokenSource.Cancel();

                _tokenSource = new CancellationTokenSource();

                await Task.Delay(1000);
                // BeginRefresh and the EndRefresh in finally wrap the change of source with the
                // list's refresh spinner.
                MyListView.BeginRefresh();

                // Empty or whitespace-only text restores the full shared list.
                if (string.IsNullOrWhiteSpace(e.NewTextValue))
                {
                    MyListView.ItemsSource = AppData.RefrigerantLogsList;
                }
                else
                {
                    // Case-insensitive substring match on the refrigerant name. For example, "410"
                    // matches "R-410A". The result is a deferred LINQ sequence over the shared
                    // list.
                    MyListView.ItemsSource = (AppData.RefrigerantLogsList.Where(i => i.refrigerant.ToLower().Contains(e.NewTextValue.ToLower())));
                }
            }
            catch(Exception ex)
            {

            }
            finally
            {
                // Runs even after an exception. The first pending keystroke to finish hides the
                // overlay for all of them.
                MyListView.EndRefresh();
                actInd.IsRunning = false;
                actInd.IsEnabled = false;
                layoutIndicator.IsVisible = false; 
            }
        }
        /// <summary>
        /// Opens the add page. The push is not awaited, and the list reloads through OnAppearing
        /// when this page is shown again.
        /// </summary>
        void Button_AddLog_OnClicked(System.Object sender, System.EventArgs e)
        {
            Navigation.PushAsync(new RefrigerantAddLogPage());
        }

        /// <summary>
        /// Opens the detail page for the tapped log, with the overlay shown during navigation.
        /// Clearing SelectedItem after the push removes the row's selection highlight.
        /// </summary>
        async void Handle_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            actInd.IsRunning = true;
            actInd.IsEnabled = true;
            layoutIndicator.IsVisible = true;
            try
            {
                // A null item returns early, and the finally block still hides the overlay.
                if (e.Item == null)
                    return;

                // The tapped item is passed to the detail page as the same RefrigerantModel
                // instance held in the shared list.
                RefrigerantModel refrigerantModel = e.Item as RefrigerantModel;
                await Navigation.PushAsync(new RefrigerantLogsDetailPage(refrigerantModel));
                ((ListView)sender).SelectedItem = null;
            }
            catch (Exception ex)
            {

            }
            finally
            {
                // Hides the overlay after navigation completes or fails.
                actInd.IsRunning = false;
                actInd.IsEnabled = false;
                layoutIndicator.IsVisible = false;
            }
        }
    }
}
