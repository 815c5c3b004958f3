using Couchbase.Lite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Couchbase.Lite.Query;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RefrigerantSampleLogsPage : ContentPage
    {
        public List<LubricationOilModel> Items { get; set; }
        CancellationTokenSource _tokenSource;
        string Fileattachment = "";
        string fileid = "";
        string Filename = "";
        string Filetitle = "";
        string Filetype = "";
        /// <summary>
        /// Adds the Sync Data toolbar item and starts the first load.
        /// </summary>
        public RefrigerantSampleLogsPage()
        {
            InitializeComponent();
            Title = "Refrigerant Sample";

            var user = new MainPage();
            user.getUsersData();

            var synchToolbaritem = new ToolbarItem
            {
                Text = "Sync Data",
                Order = ToolbarItemOrder.Primary,
                Priority = 0,
                Command = new Command(SYNC_Clicked),
            };

            ToolbarItems.Add(synchToolbaritem);

            RefreshList();

        }
        /// <summary>
        /// Sync Data only reloads from the local database. Replication is restarted only by the
        /// connection handler set up in OnAppearing.
        /// </summary>
        private async void SYNC_Clicked()
        {
            try
            {
                RefreshList();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Callers cannot await this, and errors are caught here. The indicator is posted to the
        /// main thread, and the list load starts 500 ms later.
        /// </summary>
        protected async void RefreshList()
        {
            var itemFound = new List<RefrigerantSampleModel>();
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    actInd.IsRunning = true;
                    actInd.IsEnabled = true;
                    layoutIndicator.IsVisible = true;
                });
                await Task.Delay(500);
                MyListView.IsRefreshing = true;
                itemFound = new List<RefrigerantSampleModel>();
                var res = await getlist();
                itemFound = res;

                MyListView.ItemsSource = itemFound;
                MyListView.IsRefreshing = false;

                // The pull-to-refresh command is replaced on each call. It reloads the list
                // without showing the activity indicator.
                MyListView.RefreshCommand = new Command(async () =>
                {
                    MyListView.IsRefreshing = true;
                    itemFound = new List<RefrigerantSampleModel>();
                    itemFound = await getlist();
                    MyListView.ItemsSource = itemFound;
                    MyListView.IsRefreshing = false;
                });
            }
            catch (Exception ex)
            {
                return;
            }
            finally
            {
                // Runs on every exit path, including the return in the catch.
                Device.BeginInvokeOnMainThread(() =>
                {
                    actInd.IsRunning = false;
                    actInd.IsEnabled = false;
                    layoutIndicator.IsVisible = false;
                });
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected == true)
            {
                test.IsVisible = false;
            }
            else
            {
                test.IsVisible = true;
            }
            //Subscribe to the status change event by message
            MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", (sender) => {
                try
                {
                    LoginInfoDataAccess logininfo = new LoginInfoDataAccess();

                    if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected == true)
                    {

                        test.IsVisible = false;
                        if (AppData.ReplicationStatus == "Stopped")
                        {
                            var login = logininfo.GetLoginInfo();

                            if (login != null)
                            {
                                AppData.sgurl = login.sgurl;
                                CouchbaseReplicator.startCBReplicator(login.username, login.password);
                            }
                        }
                        else if (AppData.ReplicationStatus == "Offline")
                        {
                            var login = logininfo.GetLoginInfo();
                            if (login != null)
                            {
                                AppData.sgurl = login.sgurl;
                                CouchbaseReplicator.startCBReplicator(login.username, login.password);
                            }
                        }
                        else if (AppData.ReplicationStatus == "Error")
                        {
                            var login = logininfo.GetLoginInfo();
                            if (login != null)
                            {
                                AppData.sgurl = login.sgurl;
                                CouchbaseReplicator.startCBReplicator(login.username, login.password);
                            }
                        }
                        // Reloads for any replication status while connected.
                        RefreshList();
                    }
                    else
                    {
                        test.IsVisible = true;
                    }
                }
                catch (Exception ex)
                {
                    return;
                }

            });
            // Runs on every appearance, including a return from the add-log page.
            RefreshList();

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
        }

        #region PRIVATE FUNCTIONS
        /// <summary>
        /// Returns (unit ids, facility ids) for the logged-in user, each without duplicates. Both
        /// are empty when there are no registered users, no stored login or no user with that name,
        /// and getlist then reads every refrigerant log.
        /// </summary>
        public Tuple<List<string>, List<string>> GetCompanyFacilityUserId()
        {
            var facility = new List<string>();
            var unit = new List<string>();
            var logininfo = new LoginInfoDataAccess();
            var login = logininfo.GetLoginInfo();
            if (AppData.RegisterUser.Count > 0)
            {
                if (login != null)
                {
                    var role = AppData.RegisterUser.Where(s => s.UserName == login.username).FirstOrDefault();
                    if (role != null)
                    {
                        // Role names are compared exactly and case-sensitively. A non-contract
                        // user with no facility gets every facility in AppData.facilitydata, and
                        // with no units every entry of AppData.processdata.
                        if (role.RoleName != "Contract User")
                        {
                            if (!string.IsNullOrEmpty(role.FacilityId))
                            {
                                facility.Add(role.FacilityId.ToString());
                            }
                            else
                            {
                                foreach (var item in AppData.facilitydata)
                                {
                                    facility.Add(item.id);
                                }
                            }
                            if (role.units.Count > 0)
                            {
                                foreach (var unititem in role.units)
                                {
                                    if (!string.IsNullOrEmpty(unititem.id))
                                    {
                                        unit.Add(unititem.id.ToString());
                                    }
                                }
                            }
                            else
                            {
                                foreach (var asset in AppData.processdata)
                                {
                                    unit.Add(asset.id);
                                }
                            }
                        }
                        else if (role.RoleName == "Contract User")
                        {
                            // A contract user gets the union of facilities and units across all
                            // contractor registrations, with empty ids skipped. There is no
                            // fall-back to all facilities or units here.
                            foreach (var rolecontract in role.registeredcontractordata)
                            {
                                if (!string.IsNullOrEmpty(rolecontract.FacilityId))
                                {
                                    facility.Add(rolecontract.FacilityId.ToString());
                                }
                                foreach (var item in rolecontract.units)
                                {
                                    if (!string.IsNullOrEmpty(item.id))
                                    {
                                        unit.Add(item.id.ToString());
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return Tuple.Create(unit.Distinct().ToList(), facility.Distinct().ToList()); ;
        }
        /// <summary>
        /// Rebuilds AppData.RefSampleLogsList, which the search bar filters. Unit ids take
        /// priority. Facility ids are used only when the unit list is empty, and all logs only when
        /// both lists are empty.
        /// </summary>
        public async Task<List<RefrigerantSampleModel>> getlist()
        {
            var ret = GetCompanyFacilityUserId();
            if (ret.Item1.Count > 0)
            {
                AppData.RefSampleLogsList = new List<RefrigerantSampleModel>();
                foreach (var unitdetail in ret.Item1)
                {

                    #region step
                    // One query per unit, with the results of all units merged into one list.
                    var query = QueryBuilder.Select(SelectResult.All())
                        .From(DataSource.Database(CouchbaseReplicator.database))
                        .Where(Expression.Property("documentType").EqualTo(Expression.String("RefrigerantSampleLogs")).
                        And(Expression.Property("unitId").EqualTo(Expression.String(unitdetail))))
                        .OrderBy(Ordering.Property("date").Descending());
                    try
                    {
                        // A failure on any result ends this unit's loop. Records already added
                        // stay, and later ones for the unit are skipped. The id must parse as a
                        // Guid, and date must be present.
                        foreach (var result in query.Execute().AllResults())
                        {
                            // SelectResult.All() nests each document's properties under the
                            // database name, hence the lookup by dbName.
                            var key = Guid.Parse(result[CouchbaseReplicator.dbName].Dictionary.GetValue("id").ToString());
                            var eqpid = result[CouchbaseReplicator.dbName].Dictionary.GetString("eqpid");
                            var eqpTagNo = result[CouchbaseReplicator.dbName].Dictionary.GetString("eqpTagNo");
                            var samplesize = result[CouchbaseReplicator.dbName].Dictionary.GetString("samplesize");
                            var percentageimpurity = result[CouchbaseReplicator.dbName].Dictionary.GetString("percentageimpurity");
                            var colorimpurity = result[CouchbaseReplicator.dbName].Dictionary.GetString("colorimpurity");
                            var contamination = result[CouchbaseReplicator.dbName].Dictionary.GetString("contamination");
                            var userId = result[CouchbaseReplicator.dbName].Dictionary.GetString("userId");
                            var companyId = result[CouchbaseReplicator.dbName].Dictionary.GetString("companyId");
                            var facilityId = result[CouchbaseReplicator.dbName].Dictionary.GetString("facilityId");
                            var unitId = result[CouchbaseReplicator.dbName].Dictionary.GetString("unitId");
                            var date = result[CouchbaseReplicator.dbName].Dictionary.GetString("date").ToString();
                            var channels = result[CouchbaseReplicator.dbName].Dictionary.GetString("channels");
                            var action = result[CouchbaseReplicator.dbName].Dictionary.GetString("action");
                            // GetBoolean gives false for a missing key, so documents without
                            // isDeleted are listed.
                            var deleted = result[CouchbaseReplicator.dbName].Dictionary.GetBoolean("isDeleted");
                            var mobilefiles = result[CouchbaseReplicator.dbName].Dictionary.GetArray("mobilefiles");
                            List<FilesModel> files = null;
                            // mobilefiles, when present, replaces files entirely, even if files
                            // also exists.
                            if (mobilefiles == null)
                            {
                                var attachments = result[CouchbaseReplicator.dbName].Dictionary.GetArray("files");
                                if (attachments != null)
                                {
                                    files = AttachmentFileModel.GetFilesModelList(attachments);
                                }
                            }
                            else if (mobilefiles != null)
                            {
                                files = AttachmentFileModel.GetFilesModelList(mobilefiles);
                            }
                            if (deleted == false)
                            {
                                var newdoc = new RefrigerantSampleModel
                                {
                                    id = key.ToString(),
                                    date = date,
                                    dateCreated = date,
                                    eqpid = eqpid,
                                    eqpTagNo = eqpTagNo,
                                    samplesize = samplesize,
                                    colorimpurity = colorimpurity,
                                    contamination = contamination,
                                    percentageimpurity = percentageimpurity,
                                    userId = userId,
                                    companyId = companyId,
                                    facilityId = facilityId,
                                    unitId = unitId,
                                    channels = channels,
                                    isDeleted = false,
                                    files = files

                                };
                                AppData.RefSampleLogsList.Add(newdoc);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                    #endregion

                }
                // Each unit's results are date-ordered, but the lists are concatenated, so the
                // whole list is sorted again. Ordinal comparison orders by character code, which
                // is chronological only when every date has one fixed-width format.
                AppData.RefSampleLogsList = AppData.RefSampleLogsList.OrderByDescending(s => s.date, StringComparer.Ordinal).ToList();
            }
            else if (ret.Item2.Count > 0)
            {
                AppData.RefSampleLogsList = new List<RefrigerantSampleModel>();
                foreach (var fid in ret.Item2)
                {

                    #region step
                    // Same as the unit branch, filtered by facility instead.
                    var query = QueryBuilder.Select(SelectResult.All())
                        .From(DataSource.Database(CouchbaseReplicator.database))
                        .Where(Expression.Property("documentType").EqualTo(Expression.String("RefrigerantSampleLogs")).
                        And(Expression.Property("facilityId").EqualTo(Expression.String(fid))))
                        .OrderBy(Ordering.Property("date").Descending());
                    try
                    {
                        foreach (var result in query.Execute().AllResults())
                        {
                            var key = Guid.Parse(result[CouchbaseReplicator.dbName].Dictionary.GetValue("id").ToString());
                            var eqpid = result[CouchbaseReplicator.dbName].Dictionary.GetString("eqpid");
                            var eqpTagNo = result[CouchbaseReplicator.dbName].Dictionary.GetString("eqpTagNo");
                            var samplesize = result[CouchbaseReplicator.dbName].Dictionary.GetString("samplesize");
                            var percentageimpurity = result[CouchbaseReplicator.dbName].Dictionary.GetString("percentageimpurity");
                            var colorimpurity = result[CouchbaseReplicator.dbName].Dictionary.GetString("colorimpurity");
                            var contamination = result[CouchbaseReplicator.dbName].Dictionary.GetString("contamination");
                            var userId = result[CouchbaseReplicator.dbName].Dictionary.GetString("userId");
                            var companyId = result[CouchbaseReplicator.dbName].Dictionary.GetString("companyId");
                            var facilityId = result[CouchbaseReplicator.dbName].Dictionary.GetString("facilityId");
                            var unitId = result[CouchbaseReplicator.dbName].Dictionary.GetString("unitId");
                            var date = result[CouchbaseReplicator.dbName].Dictionary.GetString("date").ToString();
                            var channels = result[CouchbaseReplicator.dbName].Dictionary.GetString("channels");
                            var action = result[CouchbaseReplicator.dbName].Dictionary.GetString("action");
                            var deleted = result[CouchbaseReplicator.dbName].Dictionary.GetBoolean("isDeleted");
                            var mobilefiles = result[CouchbaseReplicator.dbName].Dictionary.GetArray("mobilefiles");
                            List<FilesModel> files = null;
                            if (mobilefiles == null)
                            {
                                var attachments = result[CouchbaseReplicator.dbName].Dictionary.GetArray("files");
                                if (attachments != null)
                                {
                                    files = AttachmentFileModel.GetFilesModelList(attachments);
                                }
                            }
                            else if (mobilefiles != null)
                            {
                                files = AttachmentFileModel.GetFilesModelList(mobilefiles);
                            }
                            if (deleted == false)
                            {
                                var newdoc = new RefrigerantSampleModel
                                {
                                    id = key.ToString(),
                                    date = date,
                                    dateCreated = date,
                                    eqpid = eqpid,
                                    eqpTagNo = eqpTagNo,
                                    samplesize = samplesize,
                                    colorimpurity = colorimpurity,
                                    contamination = contamination,
                                    percentageimpurity = percentageimpurity,
                                    userId = userId,
                                    companyId = companyId,
                                    facilityId = facilityId,
                                    unitId = unitId,
                                    channels = channels,
                                    isDeleted = false,
                                    files = files

                                };
                                AppData.RefSampleLogsList.Add(newdoc);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                    #endregion

                }
                // Sorted again for the same reason as the unit branch.
                AppData.RefSampleLogsList = AppData.RefSampleLogsList.OrderByDescending(s => s.date, StringComparer.Ordinal).ToList();
            }
            else
            {
                // No unit or facility filter in this branch.
                var query = QueryBuilder.Select(SelectResult.All())
                            .From(DataSource.Database(CouchbaseReplicator.database))
                            .Where(Expression.Property("documentType").EqualTo(Expression.String("RefrigerantSampleLogs")))
                            .OrderBy(Ordering.Property("date").Descending());
                try
                {
                    var result = query.Execute().AllResults();
                    // The list is reset only after the query runs, so if Execute throws the
                    // previous list is kept and returned. This branch relies on the query's date
                    // ordering and is not sorted again.
                    AppData.RefSampleLogsList = new List<RefrigerantSampleModel>();
                    foreach (var doc in result)
                    {
                        var key = Guid.Parse(doc[CouchbaseReplicator.dbName].Dictionary.GetValue("id").ToString());
                        var eqpid = doc[CouchbaseReplicator.dbName].Dictionary.GetString("eqpid");
                        var eqpTagNo = doc[CouchbaseReplicator.dbName].Dictionary.GetString("eqpTagNo");
                        var samplesize = doc[CouchbaseReplicator.dbName].Dictionary.GetString("samplesize");
                        var percentageimpurity = doc[CouchbaseReplicator.dbName].Dictionary.GetString("percentageimpurity");
                        var colorimpurity = doc[CouchbaseReplicator.dbName].Dictionary.GetString("colorimpurity");
                        var contamination = doc[CouchbaseReplicator.dbName].Dictionary.GetString("contamination");
                        var userId = doc[CouchbaseReplicator.dbName].Dictionary.GetString("userId");
                        var companyId = doc[CouchbaseReplicator.dbName].Dictionary.GetString("companyId");
                        var facilityId = doc[CouchbaseReplicator.dbName].Dictionary.GetString("facilityId");
                        var unitId = doc[CouchbaseReplicator.dbName].Dictionary.GetString("unitId");
                        var date = doc[CouchbaseReplicator.dbName].Dictionary.GetString("date").ToString();
                        var channels = doc[CouchbaseReplicator.dbName].Dictionary.GetString("channels");
                        var action = doc[CouchbaseReplicator.dbName].Dictionary.GetString("action");
                        var deleted = doc[CouchbaseReplicator.dbName].Dictionary.GetBoolean("isDeleted");
                        var mobilefiles = doc[CouchbaseReplicator.dbName].Dictionary.GetArray("mobilefiles");
                        List<FilesModel> files = null;
                        if (mobilefiles == null)
                        {
                            var attachments = doc[CouchbaseReplicator.dbName].Dictionary.GetArray("files");
                            if (attachments != null)
                            {
                                files = AttachmentFileModel.GetFilesModelList(attachments);
                            }
                        }
                        else if (mobilefiles != null)
                        {
                            files = AttachmentFileModel.GetFilesModelList(mobilefiles);
                        }

                        if (deleted == false)
                        {
                            var newdoc = new RefrigerantSampleModel
                            {
                                id = key.ToString(),
                                date = date,
                                dateCreated = date,
                                eqpid = eqpid,
                                eqpTagNo = eqpTagNo,
                                samplesize = samplesize,
                                colorimpurity = colorimpurity,
                                contamination = contamination,
                                percentageimpurity = percentageimpurity,
                                userId = userId,
                                companyId = companyId,
                                facilityId = facilityId,
                                unitId = unitId,
                                channels = channels,
                                isDeleted = false,
                                files = files
                            };
                            AppData.RefSampleLogsList.Add(newdoc);
                        }
                    }
                }
                catch (Exception ex)
                {
                }
            }


            return AppData.RefSampleLogsList;
        }

        /// <summary>
        /// Each change waits one second before filtering. Only the contamination text is matched,
        /// without regard to case, and records with null contamination never match. Empty or
        /// whitespace text restores the full list.
        /// </summary>
        async private void SearchBar_OnTextChanged(object sender, TextChangedEventArgs e)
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
                await Task.Delay(1000);
                MyListView.BeginRefresh();
                if (string.IsNullOrWhiteSpace(e.NewTextValue))
                {
                    MyListView.ItemsSource = AppData.RefSampleLogsList;

                }
                else
                {
                    // The filter is lazy over the list instance current at this moment. It is
                    // evaluated when the list view enumerates it.
                    MyListView.ItemsSource = AppData.RefSampleLogsList.Where(i => (i.contamination != null && i.contamination.ToLower().Contains(e.NewTextValue.ToLower())));


                }
            }
            catch (Exception ex)
            {
                return;
            }
            finally
            {
                MyListView.EndRefresh();
                actInd.IsRunning = false;
                actInd.IsEnabled = false;
                layoutIndicator.IsVisible = false;
            }

        }

        private void Button_AddLog_OnClicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new RefrigerantSampleAddLogPage());
        }
        /// <summary>
        /// The finally hides the indicator on every path, including the early return on a null
        /// item.
        /// </summary>
        private async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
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

                RefrigerantSampleModel item = e.Item as RefrigerantSampleModel;
                // item is null when the tapped object is not a RefrigerantSampleModel. The detail
                // page constructor then throws, and that is caught here without navigating.
                await Navigation.PushAsync(new RefrigerantSampleLogDetailPage(item));

                //Deselect Item
                ((ListView)sender).SelectedItem = null;
            }
            catch { }
            finally
            {
                actInd.IsRunning = false;
                actInd.IsEnabled = false;
                layoutIndicator.IsVisible = false;
            }
        }





        #endregion

    }
}
