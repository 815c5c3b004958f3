/*
 * Builds the page that lists approved contractors, grouped per contractor record, with each group
 * holding that contractor's employees. On appearing or on Sync, RefreshContractorList calls
 * GetCompanyFacilityUserId to get the company/facility pairs and user id, then passes them to
 * getlist. When offline, getlist reads the local data-access services. When online, it first saves
 * freshly fetched dashboard and employee rows locally and then reads them back. In both cases it
 * builds ApprovedContractorEmployeeGroup items sorted by employee count. Search text rebuilds the
 * groups from local search results, and header taps expand one group and collapse the rest. The
 * tapped name is remembered in AppData.ExpandedApprovedContractor, so later rebuilds reopen the
 * same group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Connectivity;
using ZalmeDex.DBModels;
using ZalmeDex.Helpers;
using ZalmeDex.Services;
using ZalmeDex.SqliteServices;
using XF.Material.Forms.UI.Dialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalmeDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContractorsView : ContentPage
    {
        /// <summary>
        /// The label reads "Loading..." until getlist's finally block replaces it. Both toolbar
        /// items go into the secondary menu with equal priority.
        /// </summary>
        public ContractorsView()
        {
            InitializeComponent();
            Title = "Contractors";
            txtAC.Text = "Loading...";
            // A MainPage instance is created only so that getUsersData runs before the toolbar is
            // built; the instance itself is not kept.
            MainPage m = new MainPage();
            m.getUsersData();

            ToolbarItem tool1 = new ToolbarItem();
            tool1.Text = "Sync Data";
            tool1.Order = ToolbarItemOrder.Secondary;
            tool1.Priority = 0;
            // Sync reruns the same guarded refresh that OnAppearing uses.
            tool1.Command = new Command(SYNC_Clicked);

            // This item has an icon and no Text, so it toggles the search bar through its icon
            // alone.
            ToolbarItem tool2 = new ToolbarItem()
            {
                Order = ToolbarItemOrder.Secondary,
                Priority = 0
            };
            tool2.Command = new Command(SearchBar_Clicked);
            tool2.IconImageSource = "ic_searchbar.png";

            ToolbarItems.Add(tool1); ToolbarItems.Add(tool2);
        }

        /// <summary>
        /// Hiding the bar does not clear its text, so getlist and the search path still filter by
        /// any text left in it.
        /// </summary>
        void SearchBar_Clicked()
        {
            try
            {
                if (ContractorsSearch.IsVisible == true)
                {
                    ContractorsSearch.IsVisible = false;
                }
                else
                {
                    ContractorsSearch.IsVisible = true;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// RefreshContractorList handles its own exceptions and returns at once when a load is
        /// already running, so a Sync tap during loading does nothing.
        /// </summary>
        private async void SYNC_Clicked()
        {
            try
            {
                RefreshContractorList();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Wraps getlist with the refresh spinner, and is the only method that reads isBusy before
        /// starting. Callers do not await it, so their code goes on while loading continues.
        /// </summary>
        protected async void RefreshContractorList()
        {
            try
            {
                // isBusy is set by getlist, the search handler and the tap handlers, so a refresh
                // asked for during any of them is dropped rather than queued.
                if (isBusy == false)
                {
                    var tuple1 = GetCompanyFacilityUserId();

                    refreshview.IsRefreshing = true;
                    await getlist(tuple1);
                    refreshview.IsRefreshing = false;

                }
            }
            catch (Exception)
            {

            }
        }
        #region Client Data Access
        /// <summary>
        /// tuple1 carries the company/facility pairs in Item1 and the user id in Item2. Groups are
        /// rebuilt into AppData.Approved_ContractorGroup, bound to ContractGroupedView, and stored
        /// in _expandedGroups and _allGroups for the tap handlers. Errors are swallowed, and the
        /// finally block always restores the label, the evaluation button and isBusy.
        /// </summary>
        public async Task getlist(Tuple<List<facilityCompany>, string> tuple1)
        {
            isBusy = true;
            // isBusy is set before this delay, so a refresh arriving during the wait is already
            // blocked.
            await Task.Delay(500);
            // The loading dialog is disposed when the using block ends, which is after the finally
            // block has run.
            using (var loading = await XF.Material.Forms.UI.Dialogs.MaterialDialog.Instance.LoadingDialogAsync("Loading...", configuration: AppData.loadingDialogConfiguration))
            {
                txtAC.Text = "Loading...";
                try
                {
                    var getCompanyFacility = tuple1;


                    // Offline branch: nothing is fetched. Groups come only from rows already
                    // stored locally, and it needs only a user id, not any company/facility pairs.
                    if (CrossConnectivity.Current.IsConnected == false)
                    {
                        // With an empty user id nothing is rebuilt, and the finally block works on
                        // whatever groups an earlier build left.
                        if (string.IsNullOrEmpty(getCompanyFacility.Item2) == false)
                        {
                            var AllApprovedContractorslist = new List<ContractorDashboardDBModel>(contractorDashboardDataAccessService.GetAllContractors());
                            // Non-empty search text replaces the full list with search results.
                            // The same text goes in as both search arguments, along with the user
                            // id.
                            if (!string.IsNullOrEmpty(ContractorsSearch.Text))
                            {
                                AllApprovedContractorslist = new List<ContractorDashboardDBModel>(contractorDashboardDataAccessService.SearchedContractorsByContractorCompanyName(ContractorsSearch.Text, ContractorsSearch.Text, getCompanyFacility.Item2));
                            }

                            if (AllApprovedContractorslist != null)
                            {
                                AppData.Approved_ContractorGroup = new List<ApprovedContractorEmployeeGroup>();
                                _expandedGroups = new List<ApprovedContractorEmployeeGroup>();
                                _allGroups = new List<ApprovedContractorEmployeeGroup>();
                                bool istoggle = false;
                                foreach (var client in AllApprovedContractorslist)
                                {
                                    // Only rows stamped with the current user's id become groups,
                                    // so rows stored for another login on the device are skipped.
                                    if (client.UserId == getCompanyFacility.Item2)
                                    {
                                        var ContractorEmployeelist = new List<ContractorEmployeeDBModel>(contractorEmployeeDataAccessService.GetSavedContractorsByContractorCompanyName(client.contractorcompanyname));
                                        List<ContractorEmployeeModel> l = new List<ContractorEmployeeModel>();

                                        // The offline height uses 95 per employee; for example, 3
                                        // employees give 3 × 95 = 285. Zero employees give height
                                        // 0.
                                        if (ContractorEmployeelist.Count > 0)
                                        {
                                            istoggle = false;
                                            listheightRequest = (ContractorEmployeelist.Count * 95);
                                        }
                                        else
                                        {
                                            istoggle = true;
                                            listheightRequest = 0;
                                        }

                                        // The toggle handed to the group comes from this check. It
                                        // is true only when the stored expanded list contains this
                                        // contractor company name, otherwise false.
                                        if (AppData.ExpandedApprovedContractor.Count > 0)
                                        {
                                            if (AppData.ExpandedApprovedContractor.Contains(client.contractorcompanyname))
                                            {
                                                istoggle = true;
                                            }
                                            else
                                            {
                                                istoggle = false;
                                            }
                                        }
                                        else
                                        {
                                            istoggle = false;
                                        }

                                        ContractorDashboardModel bb = new ContractorDashboardModel();
                                        // The stored row is converted to the display model, and
                                        // its client company and facility names form the header.
                                        bb = SqliteModelHelper.ConvertToContractorDashboardModel(client);
                                        string title = "";
                                        // For example, clientCompanyName "X" and facilityName "Y"
                                        // give the title "X - Y".
                                        title = bb.clientCompanyName +" - " + bb.facilityName;

                                        var _group = new ApprovedContractorEmployeeGroup(bb, title, client.categoryName, listheightRequest, istoggle);
                                        // ListitemCount is the key for the descending sort below.
                                        _group.ListitemCount = ContractorEmployeelist.Count;
                                        for (int i = 0; i < ContractorEmployeelist.Count; i++)
                                        {
                                            ContractorEmployeeModel d = new ContractorEmployeeModel();
                                            d = SqliteModelHelper.ConvertToContractorEmployeeModel(ContractorEmployeelist[i]);
                                            // Serial numbers start at 1 in list order, so the
                                            // third stored employee shows 3. fullname is the first
                                            // name, a space, then the last name.
                                            d.Serialno = i + 1;
                                            d.fullname = d.FirstName + " " + d.LastName;
                                            l.Add(d);
                                        }
                                        _group.AllItems = l;
                                        // isVisibleEmpty marks groups with no employees.
                                        if (_group.AllItems.Count > 0)
                                        {
                                            _group.isVisibleEmpty = false;
                                        }
                                        else
                                        {
                                            _group.isVisibleEmpty = true;
                                        }
                                        AppData.Approved_ContractorGroup.Add(_group);
                                    }
                                }

                                // LINQ ordering is stable, so groups with 0, 3 and 1 employees
                                // show as 3, 1, 0, and ties keep their stored order.
                                var rr_source1 = AppData.Approved_ContractorGroup.OrderByDescending(o => o.ListitemCount).ToList();

                                ContractGroupedView.ItemsSource = rr_source1;

                                // Both fields point to the same list object, so an index found in
                                // _expandedGroups addresses the same group in _allGroups.
                                _expandedGroups = rr_source1;
                                _allGroups = rr_source1;
                                refreshview.IsRefreshing = false;

                                // The alert appears only when this offline build finds no matching
                                // groups for the user.
                                if (rr_source1.Count == 0)
                                {
                                    await DisplayAlert("Info", "No approved contractors found, please turn on the internet and try again.", "OK");
                                }
                            }

                        }
                    }
                    else
                    {
                        // Online branch: it needs at least one company/facility pair and a user
                        // id, otherwise neither fetching nor rebuilding happens.
                        if (getCompanyFacility.Item1.Count > 0 && (!string.IsNullOrEmpty(getCompanyFacility.Item2)))
                        {
                            if (CrossConnectivity.Current.IsConnected == true)
                            {
                                Tuple<List<ContractorDashboardModel>, bool> _response = await contractorManagementService.GetContractorDashboardAsync(getCompanyFacility.Item1);
                                // Rows are saved only when the fetch returns at least one row and
                                // its flag is false. Either way, the list is still rebuilt from
                                // local storage below.
                                if (_response.Item1.Count > 0 && _response.Item2 == false)
                                {
                                    foreach (var item in _response.Item1)

                                    {
                                        // Each row is stamped with the current user id before
                                        // saving, so the UserId filter below will match it.
                                        item.UserId = getCompanyFacility.Item2;
                                        contractorDashboardDataAccessService.SaveContractorsDBModel(item);
                                    }

                                    // The employee request is built from the dashboard rows just
                                    // fetched, and each returned employee row is saved locally.
                                    var _response1 = await contractorManagementService.GetApprovedclientFacilityList(_response.Item1);
                                    if (_response1.Item1.Count > 0 && _response1.Item2 == false)
                                    {
                                        foreach (var item1 in _response1.Item1)

                                        {
                                            contractorEmployeeDataAccessService.SaveContractorsDBModel(item1);
                                        }

                                    }
                                }
                            }

                            // The list is rebuilt from local storage, not from the response, so
                            // online and offline show the same shape of data.
                            var AllApprovedContractorslist = new List<ContractorDashboardDBModel>(contractorDashboardDataAccessService.GetAllContractors());
                            if (!string.IsNullOrEmpty(ContractorsSearch.Text))
                            {
                                AllApprovedContractorslist = new List<ContractorDashboardDBModel>(contractorDashboardDataAccessService.SearchedContractorsByContractorCompanyName(ContractorsSearch.Text, ContractorsSearch.Text, getCompanyFacility.Item2));
                            }

                            // Unlike the offline branch, an empty result leaves the previous
                            // ItemsSource and groups in place and shows no alert.
                            if (AllApprovedContractorslist.Count > 0 && AllApprovedContractorslist != null)
                            {
                                AppData.Approved_ContractorGroup = new List<ApprovedContractorEmployeeGroup>();
                                _expandedGroups = new List<ApprovedContractorEmployeeGroup>();
                                _allGroups = new List<ApprovedContractorEmployeeGroup>();
                                bool istoggle = false;
                                foreach (var client in AllApprovedContractorslist)
                                {
                                    if (client.UserId == getCompanyFacility.Item2)
                                    {
                                        var ContractorEmployeelist = new List<ContractorEmployeeDBModel>(contractorEmployeeDataAccessService.GetSavedContractorsByContractorCompanyName(client.contractorcompanyname));
                                        List<ContractorEmployeeModel> l = new List<ContractorEmployeeModel>();

                                        if (ContractorEmployeelist.Count > 0)
                                        {
                                            istoggle = false;
                                            // The online and search builds use 90 per employee, so
                                            // 3 employees give 270 here, against 285 offline.
                                            listheightRequest1 = (ContractorEmployeelist.Count * 90);
                                        }
                                        else
                                        {
                                            istoggle = true;
                                            listheightRequest1 = 0;
                                        }

                                        if (AppData.ExpandedApprovedContractor.Count > 0)
                                        {
                                            if (AppData.ExpandedApprovedContractor.Contains(client.contractorcompanyname))
                                            {
                                                istoggle = true;
                                            }
                                            else
                                            {
                                                istoggle = false;
                                            }
                                        }
                                        else
                                        {
                                            istoggle = false;
                                        }

                                        ContractorDashboardModel bb = new ContractorDashboardModel();
                                        bb = SqliteModelHelper.ConvertToContractorDashboardModel(client);
                                        string title = "";
                                        title = bb.clientCompanyName + " - " + bb.facilityName;

                                        var _group = new ApprovedContractorEmployeeGroup(bb, title, client.categoryName, listheightRequest1, istoggle);
                                        _group.ListitemCount = ContractorEmployeelist.Count;
                                        for (int i = 0; i < ContractorEmployeelist.Count; i++)
                                        {
                                            ContractorEmployeeModel d = new ContractorEmployeeModel();
                                            d = SqliteModelHelper.ConvertToContractorEmployeeModel(ContractorEmployeelist[i]);
                                            d.Serialno = i + 1;
                                            d.fullname = d.FirstName + " " + d.LastName;
                                            l.Add(d);
                                        }
                                        _group.AllItems = l;
                                        if (_group.AllItems.Count > 0)
                                        {
                                            _group.isVisibleEmpty = false;
                                        }
                                        else
                                        {
                                            _group.isVisibleEmpty = true;
                                        }
                                        AppData.Approved_ContractorGroup.Add(_group);
                                    }
                                }

                                // The same descending sort by employee count and the same
                                // shared-list assignment are used as in the offline branch.
                                var rr_source1 = AppData.Approved_ContractorGroup.OrderByDescending(o => o.ListitemCount).ToList();

                                ContractGroupedView.ItemsSource = rr_source1;

                                _expandedGroups = rr_source1;
                                _allGroups = rr_source1;
                                refreshview.IsRefreshing = false;
                            }
                        }
                    }
                }
                catch (Exception)
                {

                }
                finally
                {
                    // If no branch rebuilt the groups, this reads the groups from an earlier
                    // build. The evaluation button is enabled exactly when at least one group
                    // exists.
                    if (AppData.Approved_ContractorGroup.Count > 0)
                    {
                        btnEvaluation.IsEnabled = true;
                    }
                    else
                    {
                        btnEvaluation.IsEnabled = false;
                    }
                    // The label is restored even after an exception, and isBusy is cleared last so
                    // the next refresh can start.
                    txtAC.Text = "Approved Contractors";
                    isBusy = false;
                }
            }

        }

        #endregion
        /// <summary>
        /// Starts a refresh, shows the offline banner while disconnected, and subscribes to
        /// connection changes. A pending version error replaces the app's main page.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                // This call is not awaited, so the banner, subscription and version check run
                // while the list is still loading.
                RefreshContractorList();

                if (CrossConnectivity.Current.IsConnected == true)
                {
                    test.IsVisible = false;
                }
                else
                {
                    test.IsVisible = true;
                }

                // This subscription is removed in OnDisappearing, so each appearance holds one
                // subscription at a time.
                MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", (App sender) =>
                {
                    try
                    {
                        LoginInfoDataAccess LoginInfoDataAccess = new LoginInfoDataAccess();
                        if (CrossConnectivity.Current.IsConnected == true)
                        {
                            test.IsVisible = false;
                            // The Stopped, Offline and Error statuses each restart replication
                            // with the stored login. Any other status, or no stored login, skips
                            // the restart but still refreshes the list.
                            if (AppData.ReplicationStatus == "Stopped")
                            {
                                var loginInfo = LoginInfoDataAccess.GetLoginInfo();
                                if (loginInfo != null)
                                {
                                    // sgurl is set from the stored login before the replicator
                                    // starts with that login's username and password.
                                    AppData.sgurl = loginInfo.sgurl;
                                    CouchbaseReplicator.startCBReplicator(loginInfo.username, loginInfo.password);
                                }
                            }
                            else if (AppData.ReplicationStatus == "Offline")
                            {
                                var loginInfo = LoginInfoDataAccess.GetLoginInfo();
                                if (loginInfo != null)
                                {
                                    AppData.sgurl = loginInfo.sgurl;
                                    CouchbaseReplicator.startCBReplicator(loginInfo.username, loginInfo.password);
                                }
                            }
                            else if (AppData.ReplicationStatus == "Error")
                            {
                                var loginInfo = LoginInfoDataAccess.GetLoginInfo();
                                if (loginInfo != null)
                                {
                                    AppData.sgurl = loginInfo.sgurl;
                                    CouchbaseReplicator.startCBReplicator(loginInfo.username, loginInfo.password);
                                }
                            }

                            // Every reconnect triggers a refresh. If a load is running, the isBusy
                            // guard drops it.
                            RefreshContractorList();
                        }
                        else
                        {
                            test.IsVisible = true;
                        }
                    }
                    catch (Exception)
                    {

                    }
                });
                // After the user confirms, the whole navigation stack is replaced with a new
                // MainPage, so this page is left.
                if (AppData.ShowVersionError == true)
                {
                    await DisplayAlert("Application update", "Kindly update the application, New version of this application is now available. The current version may not work properly.", "OK");
                    Application.Current.MainPage = new NavigationPage(new MainPage());
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// The unsubscribe pairs with the subscription made in OnAppearing. Without it, repeated
        /// appearances would stack up handlers.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
        }

        /// <summary>
        /// Rebuilds the groups from local search results after a one-second wait. Empty or
        /// whitespace text falls back to a full refresh instead.
        /// </summary>
        private async void ContractorsSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            isBusy = true;
            var loading = await XF.Material.Forms.UI.Dialogs.MaterialDialog.Instance.LoadingDialogAsync("Loading...", configuration: AppData.loadingDialogConfiguration);
            // These locals shadow the page's fields of the same types for the rest of this
            // handler.
            ContractorEmployeeDataAccessService contractorEmployeeDataAccessService = new ContractorEmployeeDataAccessService();
            ContractorDashboardDataAccessService contractorDashboardDataAccessService = new ContractorDashboardDataAccessService();
            try
            {
                var getCompanyFacility = GetCompanyFacilityUserId();
                // Each keystroke cancels the previous source and stores a new one in
                // _tokenSource1.
                if (_tokenSource1 != null)
                {

                    _tokenSource1.Cancel();
                }
                _tokenSource1 = new CancellationTokenSource();

                // isBusy stays true for the whole wait, so refresh requests made meanwhile are
                // dropped.
                await Task.Delay(1000);
                if (string.IsNullOrWhiteSpace(e.NewTextValue))
                {
                    // isBusy is cleared before the call, because RefreshContractorList would
                    // otherwise see the flag set by this handler and do nothing. The finally block
                    // still dismisses this handler's dialog.
                    isBusy = false;
                    RefreshContractorList();
                    return;
                }
                if (string.IsNullOrEmpty(getCompanyFacility.Item2) == false)
                {
                    // The search receives the user id, but the rows are not filtered by UserId
                    // afterwards as they are in getlist.
                    var AllApprovedContractorslist = new List<ContractorDashboardDBModel>(contractorDashboardDataAccessService.SearchedContractorsByContractorCompanyName(e.NewTextValue, e.NewTextValue, getCompanyFacility.Item2));
                    // The group list is cleared before checking for results, so a search with zero
                    // matches binds an empty list.
                    AppData.Approved_ContractorGroup = new List<ApprovedContractorEmployeeGroup>();

                    if (AllApprovedContractorslist.Count > 0)
                    {
                        _expandedGroups = new List<ApprovedContractorEmployeeGroup>();
                        _allGroups = new List<ApprovedContractorEmployeeGroup>();
                        bool istoggle = false;
                        // Each result goes through the same grouping, toggle, title and numbering
                        // steps as in getlist, with 90 per employee for the height.
                        foreach (var client in AllApprovedContractorslist)
                        {
                            var ContractorEmployeelist = new List<ContractorEmployeeDBModel>(contractorEmployeeDataAccessService.GetSavedContractorsByContractorCompanyName(client.contractorcompanyname));
                            List<ContractorEmployeeModel> l = new List<ContractorEmployeeModel>();

                            if (ContractorEmployeelist.Count > 0)
                            {
                                istoggle = false;
                                listheightRequest2 = (ContractorEmployeelist.Count * 90);
                            }
                            else
                            {
                                istoggle = true;
                                listheightRequest2 = 0;
                            }

                            if (AppData.ExpandedApprovedContractor.Count > 0)
                            {
                                if (AppData.ExpandedApprovedContractor.Contains(client.contractorcompanyname))
                                {
                                    istoggle = true;
                                }
                                else
                                {
                                    istoggle = false;
                                }
                            }
                            else
                            {
                                istoggle = false;
                            }

                            ContractorDashboardModel bb = new ContractorDashboardModel();
                            bb = SqliteModelHelper.ConvertToContractorDashboardModel(client);
                            string title = "";

                            title = bb.clientCompanyName + " - " + bb.facilityName;

                            var _group = new ApprovedContractorEmployeeGroup(bb, title, client.categoryName, listheightRequest2, istoggle);
                            _group.ListitemCount = ContractorEmployeelist.Count;
                            for (int i = 0; i < ContractorEmployeelist.Count; i++)
                            {
                                ContractorEmployeeModel d = new ContractorEmployeeModel();
                                d = SqliteModelHelper.ConvertToContractorEmployeeModel(ContractorEmployeelist[i]);
                                d.Serialno = i + 1;
                                d.fullname = d.FirstName + " " + d.LastName;
                                l.Add(d);
                            }
                            _group.AllItems = l;
                            if (_group.AllItems.Count > 0)
                            {
                                _group.isVisibleEmpty = false;
                            }
                            else
                            {
                                _group.isVisibleEmpty = true;
                            }
                            AppData.Approved_ContractorGroup.Add(_group);

                        }
                    }
                    // The spinner is switched on and off around a synchronous rebind, so it only
                    // brackets the sort and the binding.
                    refreshview.IsRefreshing = true;
                    var rr_source1 = AppData.Approved_ContractorGroup.OrderByDescending(o => o.ListitemCount).ToList();


                    ContractGroupedView.ItemsSource = rr_source1;

                    _expandedGroups = rr_source1;
                    _allGroups = rr_source1;
                    refreshview.IsRefreshing = false;
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                isBusy = false;
                // The dialog is dismissed whether the handler returned early, succeeded or failed.
                await loading.DismissAsync();
            }
        }

        /// <summary>
        /// This busy flag is set and cleared by several handlers, but only RefreshContractorList
        /// checks it.
        /// </summary>
        private bool isBusy;

        /// <summary>
        /// Sender is expected to be a Grid whose first gesture recognizer carries the group as its
        /// CommandParameter. Casting to Grid and reading recognizers[0] throw for any other layout,
        /// and the catch absorbs that.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            isBusy = true;
            var loading = await XF.Material.Forms.UI.Dialogs.MaterialDialog.Instance.LoadingDialogAsync("Loading...", configuration: AppData.loadingDialogConfiguration);
            try
            {
                await Task.Delay(500);
                Grid data = (Grid)sender;
                if (data.GestureRecognizers.Count > 0)
                {
                    TapGestureRecognizer tapGestureRecognizer = (TapGestureRecognizer)data.GestureRecognizers[0];
                    // If the group is not in _expandedGroups, IndexOf returns -1, the indexer
                    // below throws, and the catch swallows it, leaving every group unchanged.
                    var index = _expandedGroups.IndexOf((ApprovedContractorEmployeeGroup)tapGestureRecognizer.CommandParameter);

                    // Expanding replaces the remembered list with just this company name, and
                    // collapsing empties it. Later rebuilds in getlist and search therefore reopen
                    // at most this one group.
                    _allGroups[index].Expanded = !_allGroups[index].Expanded;
                    if (_allGroups[index].Expanded == true)
                    {
                        AppData.ExpandedApprovedContractor = new List<string>();
                        AppData.ExpandedApprovedContractor.Add(_allGroups[index].cdmodel.contractorcompanyname);
                        // The visible height copies heightOfList when open and is 0 when closed.
                        _allGroups[index].Stckheight = _allGroups[index].heightOfList;
                    }
                    else
                    {
                        AppData.ExpandedApprovedContractor = new List<string>();
                        _allGroups[index].Stckheight = 0;
                    }

                    if (_allGroups[index] != null)
                    {
                        List<ApprovedContractorEmployeeGroup> _allGroupssList = new List<ApprovedContractorEmployeeGroup>();
                        _allGroupssList.Add(_allGroups[index]);
                        // Except yields the other groups. Their positions come from
                        // _expandedGroups, which is the same list object as _allGroups.
                        var rs_source = _allGroups.Except(_allGroupssList).ToList();
                        if (rs_source.Count > 0)
                        {
                            foreach (var item in rs_source)
                            {
                                var index1 = _expandedGroups.IndexOf(item);
                                // Each other group is set to collapsed with height 0, so after a
                                // tap at most one group is open.
                                _allGroups[index1].Expanded = false;
                                if (_allGroups[index1].Expanded == true)
                                {
                                    _allGroups[index1].Stckheight = _allGroups[index1].heightOfList;
                                }
                                else
                                {
                                    _allGroups[index1].Stckheight = 0;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                isBusy = false;
                await loading.DismissAsync();
            }
        }

        /// <summary>
        /// Opens the evaluation list. It can be reached from this tap as well as from the
        /// evaluation button.
        /// </summary>
        private async void EvaluationTapped(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PushAsync(new ContractorEmployeesEvaluationList());
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Same expand-and-collapse logic as TapGestureRecognizer_Tapped, but the group comes from
        /// the tapped Button's CommandParameter.
        /// </summary>
        private async void HeaderTapped(object sender, EventArgs e)
        {
            isBusy = true;
            var loading = await XF.Material.Forms.UI.Dialogs.MaterialDialog.Instance.LoadingDialogAsync("Loading...", configuration: AppData.loadingDialogConfiguration);
            try
            {
                await Task.Delay(500);
                // A parameter missing from _expandedGroups gives -1, so the next line throws and
                // the catch ends the handler with nothing changed.
                var index = _expandedGroups.IndexOf((ApprovedContractorEmployeeGroup)((Button)sender).CommandParameter);

                _allGroups[index].Expanded = !_allGroups[index].Expanded;
                if (_allGroups[index].Expanded == true)
                {
                    AppData.ExpandedApprovedContractor = new List<string>();
                    AppData.ExpandedApprovedContractor.Add(_allGroups[index].cdmodel.contractorcompanyname);
                    _allGroups[index].Stckheight = _allGroups[index].heightOfList;
                }
                else
                {
                    AppData.ExpandedApprovedContractor = new List<string>();
                    _allGroups[index].Stckheight = 0;
                }

                if (_allGroups[index] != null)
                {
                    List<ApprovedContractorEmployeeGroup> _allGroupssList = new List<ApprovedContractorEmployeeGroup>();
                    _allGroupssList.Add(_allGroups[index]);
                    var rs_source = _allGroups.Except(_allGroupssList).ToList();
                    if (rs_source.Count > 0)
                    {
                        foreach (var item in rs_source)
                        {
                            var index1 = _expandedGroups.IndexOf(item);
                            _allGroups[index1].Expanded = false;
                            if (_allGroups[index1].Expanded == true)
                            {
                                _allGroups[index1].Stckheight = _allGroups[index1].heightOfList;
                            }
                            else
                            {
                                _allGroups[index1].Stckheight = 0;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                isBusy = false;
                await loading.DismissAsync();
            }
        }

        /// <summary>
        /// Finds the logged-in user in AppData.RegisterUser by username and returns
        /// company/facility pairs plus a user id. With no registered users, no stored login or no
        /// match, it returns an empty list and an empty string. If an exception occurs, it returns
        /// whatever was built so far.
        /// </summary>
        public Tuple<List<facilityCompany>, string> GetCompanyFacilityUserId()
        {
            var List1 = new List<facilityCompany>();
            List<string> CompanyIds = new List<string>();
            List<string> Facilities = new List<string>();
            string userId = string.Empty;
            LoginInfoDataAccess loginInfoDataAccess = new LoginInfoDataAccess();
            try
            {
                var loginInfo = loginInfoDataAccess.GetLoginInfo();
                if (AppData.RegisterUser.Count > 0 && loginInfo != null)
                {

                    UserModel m = AppData.RegisterUser.Where(s => s.UserName == loginInfo.username).FirstOrDefault();
                    if (m != null)
                    {
                        // Any role other than "Contract User" takes this branch, and pairs come
                        // from the user's own company and facility.
                        if (m.RoleName != "Contract User")
                        {
                            if (string.IsNullOrEmpty(m.CompanyId) == false)
                            {
                                CompanyIds.Add(m.CompanyId.ToString());
                            }
                            if (string.IsNullOrEmpty(m.FacilityId) == false)
                            {
                                Facilities.Add(m.FacilityId.ToString());
                            }
                            else
                            {
                                // When the user has no facility id, every facility in
                                // AppData.facilitydata is paired with the company instead.
                                foreach (var item in AppData.facilitydata)
                                {
                                    Facilities.Add(item.id);
                                }
                            }
                            // m.Id is preferred, and the stored login's userid is used only when
                            // m.Id is empty.
                            if (string.IsNullOrEmpty(m.Id) == false)
                            {
                                userId = m.Id;
                            }
                            else
                            {
                                userId = loginInfo.userid;
                            }

                            // This is the cross product of company ids (zero or one) and
                            // facilities. For example, company C with facilities F1 and F2 gives
                            // (C,F1) and (C,F2). With no company id, the list stays empty and
                            // getlist's online branch does nothing.
                            foreach (var item in CompanyIds)
                            {
                                foreach (var item2 in Facilities)
                                {
                                    var fc = new facilityCompany
                                    {
                                        CompanyId = item,
                                        facilityid = item2
                                    };
                                    
                                    List1.Add(fc);
                                    
                                }
                            }
                        }
                        else if (m.RoleName == "Contract User")
                        {
                            // A contract user gets one pair per registered contractor entry, and
                            // entries missing either the company or the facility id are skipped.
                            foreach (var item in m.registeredcontractordata)
                            {
                                if (string.IsNullOrEmpty(item.CompanyId) == false && string.IsNullOrEmpty(item.FacilityId) == false)
                                {
                                    var fc = new facilityCompany
                                    {
                                        CompanyId = item.CompanyId,
                                        facilityid = item.FacilityId
                                    };
                                    List1.Add(fc);
                                }                               
                            }

                            if (string.IsNullOrEmpty(m.Id) == false)
                            {
                                userId = m.Id;

                            }
                            else
                            {
                                userId = loginInfo.userid;

                            }

                        }
                    }
                }
            }
            catch (Exception)
            {
                

            }
            // Distinct removes repeats as facilityCompany's own equality defines them.
            return new Tuple<List<facilityCompany>, string>(List1.Distinct().ToList(), userId);
        }


        /// <summary>
        /// Both fields hold the same sorted list after every build, and the tap handlers index one
        /// using positions found in the other.
        /// </summary>
        List<ApprovedContractorEmployeeGroup> _expandedGroups;
        List<ApprovedContractorEmployeeGroup> _allGroups;
        /// <summary>
        /// Each field holds the last height computed by its own build path: offline, online or
        /// search.
        /// </summary>
        double listheightRequest;
        double listheightRequest1;
        double listheightRequest2;
        /// <summary>
        /// Field instances are shared by getlist. The search handler uses its own locals instead.
        /// </summary>
        ContractorManagementService contractorManagementService = new ContractorManagementService();
        ContractorEmployeeDataAccessService contractorEmployeeDataAccessService = new ContractorEmployeeDataAccessService();
        ContractorDashboardDataAccessService contractorDashboardDataAccessService = new ContractorDashboardDataAccessService();

        /// <summary>
        /// Replaced on each search keystroke after the previous instance is cancelled.
        /// </summary>
        CancellationTokenSource _tokenSource1;

        /// <summary>
        /// Enabled only when getlist's finally block has found at least one group.
        /// </summary>
        private async void btnEvaluation_Clicked(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PushAsync(new ContractorEmployeesEvaluationList());
            }
            catch (Exception)
            {

            }
        }
    }

}
