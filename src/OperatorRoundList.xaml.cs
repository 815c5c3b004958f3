/*
 * Shows the operator rounds the logged-in user is responsible for and opens a selected round in
 * the OperatorRounds page. The login role decides the layout: a "Contract User" gets rounds
 * grouped by company, facility and unit in a collapsible grouped view, and every other role gets
 * one flat, searchable list. RefreshORList picks the layout and calls getlist or
 * getlistForContractUser; both fetch rounds for the matched registered user into
 * AppData.OperatorRoundExecutionList, which the search handlers then filter without fetching
 * again. For the grouped view, _allGroups and _expandedGroups point at the same sorted list, and
 * AppData.ExpandedORContractUser stores the one expanded group so its state survives a rebuild.
 * OnAppearing subscribes to connectivity messages and OnDisappearing unsubscribes, so there is one
 * subscription while the page is visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Connectivity;
using ZalmeDex.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XF.Material.Forms.UI.Dialogs;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OperatorRoundList : ContentPage
    {
        /// <summary>
        /// Data access for the stored login record; its role name and username drive which layout
        /// is shown and which registered user's rounds are fetched.
        /// </summary>
        LoginInfoDataAccess LDA = new LoginInfoDataAccess();
        Common c = new Common();

        /// <summary>
        /// After every group build this and _expandedGroups hold the same list instance, so an
        /// index found in one is valid in the other; the tap handlers depend on that.
        /// </summary>
        List<OperatorRoundsGroup> _allGroups;
        List<OperatorRoundsGroup> _expandedGroups;
        
        OperatorRoundExecutionModel opRoundExecution = new OperatorRoundExecutionModel();
        string data = "", commentsdata = "", actionitemsdata = "", round_ItemIndex = "", action_itemindex = "", itemdata = "", indexvalue = "", pastExecutionDate = "", executionId = "", round_Id = "", userName = "", firstname = "", Lastname = "", displayname = "", personid = "", email = "";
        string areaName = "", equipmentName = "", itemType = "", tagname = "", id = "";
        bool IsLoggedInPersonResponsible;
        public int ind;
        /// <summary>
        /// Scratch value for the height of each group as it is built: 80 per round plus 100, so a
        /// unit with 3 rounds gets 340.
        /// </summary>
        private double listheightRequest;
        private int RoundItem_index;
        /// <summary>
        /// Set by the list builders and the group tap handlers; while it is true, RefreshORList
        /// skips the reload and only closes its loading dialog.
        /// </summary>
        bool isBusy;
        private ItemTag itemtagsdata;
        /// <summary>
        /// Each search handler cancels the previous source and creates a new one before its
        /// one-second wait; _tokenSource1 belongs to the contract-user search.
        /// </summary>
        private CancellationTokenSource _tokenSource;
        private CancellationTokenSource _tokenSource1;
        /// <summary>
        /// Adds the "Sync Data" toolbar button and starts a first load; OnAppearing loads once more
        /// when the page is shown.
        /// </summary>
        public OperatorRoundList()
        {
            InitializeComponent();
            Title = "Operator Rounds";
            // The MainPage instance is used only for this call and is not kept.
            MainPage mainPage = new MainPage();
            mainPage.getUsersData();//get users to get the guid for logged in user UUID
            var btnSysc = new ToolbarItem { Text = "Sync Data", Order = ToolbarItemOrder.Primary, Priority = 0, Command = new Command(SYNC_Clicked) };
            ToolbarItems.Add(btnSysc);
            RefreshORList();
        }
        /// <summary>
        /// Runs the same reload as pull-to-refresh, for whichever layout the role selects.
        /// </summary>
        async void SYNC_Clicked()
        {
            IsLoggedInPersonResponsible = true;
            try
            {
                RefreshORList();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Shows a loading dialog, then fills either the contract-user grouped view or the flat
        /// list, depending on the stored role. If isBusy is set, for example while a group tap is
        /// waiting, nothing is reloaded. The finally block closes the dialog on every path.
        /// </summary>
        protected async void RefreshORList()
        {
            List<OperatorRoundExecutionModel> ResultList = new List<OperatorRoundExecutionModel>();
            List<OperatorRoundsGroup> contractorGroup = new List<OperatorRoundsGroup>();

            LoginInfoDataAccess LDA = new LoginInfoDataAccess();

            var loading = await MaterialDialog.Instance.LoadingDialogAsync(message: "Loading...", configuration: AppData.loadingDialogConfiguration);
            try
            {
                if (!isBusy)
                {
                    var loginData = LDA.GetLoginInfo();
                    // Only the exact role string "Contract User" selects the grouped layout; a
                    // missing login record falls through to the flat list.
                    if (loginData != null && loginData.rolename == "Contract User")
                    {
                        StckORExceptContractUser.IsVisible = false;
                        StckORForContractUser.IsVisible = true;
                        refreshview.IsRefreshing = true;
                        contractorGroup = new List<OperatorRoundsGroup>();
                        contractorGroup = await getlistForContractUser();//this method will load Contract User Sites/Units by grouping method
                        // Clearing ItemsSource first makes the view rebind, even when the builder
                        // returns a list it has already shown.
                        ContractUserORGroupedView.ItemsSource = null;
                        ContractUserORGroupedView.ItemsSource = contractorGroup;
                        refreshview.IsRefreshing = false;
                    }
                    else
                    {
                        StckORExceptContractUser.IsVisible = true;
                        StckORForContractUser.IsVisible = false;

                        OpListView.IsRefreshing = true;
                        ResultList = new List<OperatorRoundExecutionModel>();
                        ResultList = await getlist();//Other User will see Rounds they are responsible for
                        // getlist can return the same AppData list instance as before, so the
                        // source is cleared first to force a rebind.
                        OpListView.ItemsSource = null;
                        OpListView.ItemsSource = ResultList;
                        OpListView.IsRefreshing = false;
                        // The pull-to-refresh command is set again on every flat-list refresh; it
                        // reloads through getlist, which applies the current search text.
                        OpListView.RefreshCommand = new Command(async () =>
                        {
                            OpListView.IsRefreshing = true;
                            ResultList = new List<OperatorRoundExecutionModel>();
                            ResultList = await getlist();
                            OpListView.ItemsSource = null;
                            OpListView.ItemsSource = ResultList;
                            OpListView.IsRefreshing = false;
                        });
                    }
                }
                else
                {
                    await loading.DismissAsync();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                await loading.DismissAsync();
            }
        }
        /// <summary>
        /// Checks the app version, shows the offline banner, subscribes to connectivity changes and
        /// reloads the list. The finally block runs RefreshORList even after the version alert has
        /// swapped the root page and returned.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                //As this page is BackDoor to application, this page will be checking if application version is expired or not
                if (AppData.ShowVersionError)
                {
                    await DisplayAlert("Application update", "Kindly update the application, New version of this application is now available. The current version may not work properly.", "OK");
                    // Replaces the whole navigation stack with a fresh MainPage, so the user
                    // cannot navigate back to this list.
                    Xamarin.Forms.Application.Current.MainPage = new NavigationPage(new MainPage());
                    return;
                }

                // "test" is the offline banner: it is hidden while connected and shown while
                // offline.
                if (CrossConnectivity.Current.IsConnected)
                {
                    test.IsVisible = false;
                }
                else
                {
                    test.IsVisible = true;
                }
                // Reacts to "OnConnectionChanged" messages sent by App. When connected, it hides
                // the banner, restarts Couchbase replication with the stored credentials and
                // reloads the list. When offline, it only shows the banner.
                MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", sender =>
                {
                    try
                    {
                        var LDA = new LoginInfoDataAccess();
                        if (CrossConnectivity.Current.IsConnected)
                        {
                            test.IsVisible = false;

                            // The Stopped, Offline and Error branches each do the same work: copy
                            // the sync gateway URL and start the replicator when a login record
                            // exists.
                            if (AppData.ReplicationStatus == "Stopped")
                            {
                                LoginInfo lg = LDA.GetLoginInfo();
                                if (lg != null)
                                {
                                    AppData.sgurl = lg.sgurl;
                                    CouchbaseReplicator.startCBReplicator(lg.username, lg.password);
                                }
                            }
                            else if (AppData.ReplicationStatus == "Offline")
                            {
                                LoginInfo lg = LDA.GetLoginInfo();
                                if (lg != null)
                                {
                                    AppData.sgurl = lg.sgurl;
                                    CouchbaseReplicator.startCBReplicator(lg.username, lg.password);
                                }
                            }
                            else if (AppData.ReplicationStatus == "Error")
                            {
                                LoginInfo lg = LDA.GetLoginInfo();
                                if (lg != null)
                                {
                                    AppData.sgurl = lg.sgurl;
                                    CouchbaseReplicator.startCBReplicator(lg.username, lg.password);
                                }
                            }

                            // After the status checks, replication is started again with the
                            // stored login, whatever the status string was.
                            var loginInfo = LDA.GetLoginInfo();
                            if (loginInfo != null)
                            {
                                AppData.sgurl = loginInfo.sgurl;
                                CouchbaseReplicator.startCBReplicator(loginInfo.username, loginInfo.password);
                            }
                            RefreshORList();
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
            }
            catch (Exception ex)
            {
            }
            finally
            {
                RefreshORList();
            }
        }
       
        /// <summary>
        /// Looks up the registered user whose UserName equals the stored login username and fetches
        /// the rounds that user is responsible for. The method has no await, so it runs to the end
        /// before its task is returned, and isBusy is true only during that run. If there are no
        /// registered users, no login, a contract role, or no matching user with an Id, the
        /// previously stored list is kept.
        /// </summary>
        private async Task<List<OperatorRoundExecutionModel>> getlist()
        {
            isBusy = true;
            CommonServices commonService = new CommonServices();

            try
            {
                var loginInfo = LDA.GetLoginInfo();
                if (AppData.RegisterUser.Count > 0)
                {
                    if (loginInfo != null)
                    {
                        if (loginInfo.rolename != "Contract User")
                        {
                            var userid = AppData.RegisterUser.Where(s => s.UserName == loginInfo.username).FirstOrDefault();
                            if (userid != null)
                            {
                                if (!string.IsNullOrEmpty(userid.Id))
                                {
                                    AppData.OperatorRoundExecutionList = commonService.GetRoundsForResponsible(userid.Id);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                isBusy = false;
            }
            finally
            {
                isBusy = false;
            }
            // Filters by round title with string.Contains, which is ordinal and case-sensitive.
            // For example, "Pump" matches "Pump check" but not "pump check". This assumes
            // AppData.OperatorRoundExecutionList is already set.
            if (!string.IsNullOrEmpty(Searchbartext.Text))
                return AppData.OperatorRoundExecutionList.Where(i => i.round.title.Contains(Searchbartext.Text)).ToList();
            else
                return AppData.OperatorRoundExecutionList;
        }
        /// <summary>
        /// Builds the grouped data for a contract user. It fetches their rounds, then walks each
        /// registered contractor entry and each of its units. It makes one group for every unit
        /// that has matching rounds, matched on companyId, facilityId and unitId. Units with no
        /// rounds get no group. The groups are returned sorted by round count.
        /// </summary>
        private async Task<List<OperatorRoundsGroup>> getlistForContractUser()
        {
            isBusy = true;
            CommonServices commonService = new CommonServices();

            try
            {
                if (AppData.RegisterUser.Count > 0)
                {
                    var loginInfo = LDA.GetLoginInfo();
                    if (loginInfo != null)
                    {
                        if (loginInfo.rolename == "Contract User")
                        {
                            // The matching user's registeredcontractordata gives the company,
                            // facility and unit combinations that groups are built from.
                            var user = AppData.RegisterUser.Where(s => s.UserName == loginInfo.username).FirstOrDefault();
                            if (user != null)
                            {
                                if (!string.IsNullOrEmpty(user.Id))
                                {
                                    AppData.OperatorRoundExecutionList = commonService.GetRoundsForResponsible(user.Id);
                                }

                                // Reset before building, so groups from an earlier build do not
                                // carry over when the new round list is empty.
                                AppData.OR_ContractUserGroup = new List<OperatorRoundsGroup>();
                                if (AppData.OperatorRoundExecutionList.Count > 0)
                                {
                                    _expandedGroups = new List<OperatorRoundsGroup>();
                                    _allGroups = new List<OperatorRoundsGroup>();

                                    bool isExpanded = false;

                                    foreach (var rcd in user.registeredcontractordata)
                                    {
                                        foreach (var unit in rcd.units)
                                        {
                                            // A round joins this unit's group only when its
                                            // company, facility and unit ids all match the
                                            // registration entry and unit being walked.
                                            var equipmentByUnitChksheets = AppData.OperatorRoundExecutionList.Where(x => x.round.companyId == rcd.CompanyId && x.round.facilityId == rcd.FacilityId && x.round.unitId == unit.id).ToList();

                                            //related to search
                                            if (!string.IsNullOrEmpty(ORContractUserSearch.Text))
                                                equipmentByUnitChksheets = AppData.OperatorRoundExecutionList.Where(x => x.round.companyId == rcd.CompanyId && x.round.facilityId == rcd.FacilityId && x.round.unitId == unit.id && x.round.title.Contains(ORContractUserSearch.Text)).ToList();


                                            if (equipmentByUnitChksheets.Count > 0)
                                            {
                                                // Each group gets a random light colour when it is
                                                // built, so colours can change on every refresh or
                                                // search.
                                                var color = AppData.GetRandomLightColor();


                                                if (equipmentByUnitChksheets.Count > 0)
                                                {
                                                    var tasksCount = equipmentByUnitChksheets.Count;
                                                    double rowHeight = 80;
                                                    double totalHeight = 0;
                                                    totalHeight = tasksCount * rowHeight;
                                                    listheightRequest = totalHeight + 100;
                                                }
                                                else
                                                {
                                                    listheightRequest = 0;
                                                }

                                                OperatorRoundsGroup group;

                                                // Restores expansion. A group starts expanded only
                                                // if "unitName FacilityName" equals the key saved by
                                                // a header tap. Because the tap handlers compose
                                                // that key from ProcessName and FacilityName, both
                                                // must give the same text for the state to come
                                                // back.
                                                if (AppData.ExpandedORContractUser.Count > 0)
                                                {
                                                    //if expanded then keep group expanded
                                                    var processsunit = unit.unitName + " " + rcd.FacilityName;
                                                    if (AppData.ExpandedORContractUser.Contains(processsunit))
                                                    {
                                                        isExpanded = true;
                                                    }
                                                    else
                                                    {
                                                        isExpanded = false;
                                                    }
                                                }
                                                else
                                                {
                                                    isExpanded = false;
                                                }
                                                // Arguments are company, facility, unit, colour,
                                                // height and expanded state, in that order.
                                                group = new OperatorRoundsGroup(rcd.CompanyName, rcd.FacilityName, unit.unitName, color, listheightRequest, isExpanded);//logic to collapse group based on property user eearlier selected & expanded
                                                group.ListitemCount = equipmentByUnitChksheets.Count;
                                                group.AllItems = equipmentByUnitChksheets;
                                                AppData.OR_ContractUserGroup.Add(group);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                isBusy = false;
            }
            finally
            {
                isBusy = false;
            }
            // OrderBy is stable, so groups with equal counts keep their walk order. Units with
            // fewer rounds come first; for example, counts 5, 2, 2 end up as 2, 2, 5.
            var QuerySortedGroups = AppData.OR_ContractUserGroup.OrderBy(o => o.ListitemCount).ToList();
            // Both fields are set to the same instance, which keeps indexes shared between them in
            // HeaderTapped and TapGestureRecognizer_Tapped.
            _expandedGroups = QuerySortedGroups;
            _allGroups = QuerySortedGroups;

            return QuerySortedGroups;
        }
        /// <summary>
        /// Filters the flat list by title after a one-second wait. It works only on the list
        /// already held in AppData.OperatorRoundExecutionList and does not fetch again. Blank or
        /// whitespace-only text shows the full list.
        /// </summary>
        private async void SearchBar_OnTextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            var loading = await MaterialDialog.Instance.LoadingDialogAsync(message: "Loading...", configuration: AppData.loadingDialogConfiguration);
            try
            {
                if (_tokenSource != null)
                {
                    _tokenSource.Cancel();
                }
                _tokenSource = new CancellationTokenSource();

                await Task.Delay(1000);
                // BeginRefresh and EndRefresh show the list's refresh indicator while the filter
                // is applied; finally ends it again in case the filter throws.
                OpListView.BeginRefresh();
                if (string.IsNullOrWhiteSpace(e.NewTextValue))
                {
                    OpListView.ItemsSource = AppData.OperatorRoundExecutionList;
                }
                else
                {
                    // The filter uses case-sensitive Contains on the round title, as getlist does,
                    // so both paths produce the same matches.
                    OpListView.ItemsSource = (AppData.OperatorRoundExecutionList.Where(i => i.round.title.Contains(e.NewTextValue)));
                }
                OpListView.EndRefresh();
            }
            catch (Exception)
            {
            }
            finally
            {
                OpListView.EndRefresh();
                await loading.DismissAsync();
            }
        }
        /// <summary>
        /// Toggles the tapped group header (a Button whose CommandParameter is the group) and
        /// collapses every other group. At most one group stays expanded. For example, if A is open
        /// and B is tapped, B opens and A and C are set to collapsed. isBusy stays true across the
        /// half-second wait, so a reload requested meanwhile is skipped.
        /// </summary>
        private async void HeaderTapped(object sender, EventArgs args)
        {
            isBusy = true;

            var loading = await MaterialDialog.Instance.LoadingDialogAsync(message: "Loading...", configuration: AppData.loadingDialogConfiguration);
            try
            {

                await Task.Delay(500);


                // If the group is not in the current list, IndexOf gives -1 and the indexing below
                // throws; the empty catch absorbs it and nothing changes.
                int gindex = _expandedGroups.IndexOf((OperatorRoundsGroup)((Button)sender).CommandParameter);
                _allGroups[gindex].Expanded = !_allGroups[gindex].Expanded;

                if (_allGroups[gindex].Expanded)//means its made expanded
                {
                    //the below property is to keep its state after serching as in the
                    //itemsview, anyway it will be collapsed afte rsearch but it needed t preserve collpase state based on user action, which was not acheived earlier
                    //becasue the property neededs to be initial
                    //done by giving the propert value an that index
                    AppData.ExpandedORContractUser = new List<string>();

                    var formatProcess = _allGroups[gindex].ProcessName + " " + _allGroups[gindex].FacilityName;

                    AppData.ExpandedORContractUser.Add(formatProcess);
                }
                else
                {
                    // Collapsing the open group clears the key, so the next rebuild shows every
                    // group collapsed.
                    AppData.ExpandedORContractUser = new List<string>();
                }

                //below the group made collapsed

                if (_allGroups[gindex] != null)
                {
                    var removeIndex = new List<OperatorRoundsGroup>();
                    removeIndex.Add(_allGroups[gindex]);
                    // Every group except the tapped one is set to collapsed, using its index in
                    // the shared list.
                    var GroupunexpandItems = _allGroups.Except(removeIndex).ToList();
                    if (GroupunexpandItems.Count > 0)
                    {
                        foreach (var item in GroupunexpandItems)
                        {
                            int index = _expandedGroups.IndexOf(item);
                            _allGroups[index].Expanded = false;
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
        /// Opens the OperatorRounds page for a round tapped in the flat list. The round's id,
        /// location and roundId are passed through AppData fields, and that page is expected to
        /// read them.
        /// </summary>
        async void Handle_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            var loading = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", configuration: AppData.loadingDialogConfiguration);
            try
            {
                if (e.Item == null)
                {
                    return;
                }
                else
                {
                    var selectedItem = (OperatorRoundExecutionModel)e.Item;
                    // Guid.Parse throws on an id that is not a GUID; the catch then swallows it
                    // and no page is pushed. A valid id is stored in the lowercase hyphenated "D"
                    // form.
                    AppData.selectedOPId = Guid.Parse(selectedItem.round.id).ToString();
                    AppData.selectedORlocation = selectedItem.round.location;
                    AppData._taskId = selectedItem.round.roundId;
                    await Navigation.PushAsync(new OperatorRounds()
                    {
                    });
                    ((ListView) sender).SelectedItem = null;
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                await loading.DismissAsync();
            }
        }
        /// <summary>
        /// Search for the contract-user grouped view. After one second, blank text triggers a full
        /// RefreshORList, which fetches again. Any other text rebuilds the groups from the rounds
        /// already held in AppData, using the same matching, height, expansion and sorting rules as
        /// getlistForContractUser, but without calling the service.
        /// </summary>
        private async void ORContractUserSearch_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            var loading = await MaterialDialog.Instance.LoadingDialogAsync(message: "Loading...", configuration: AppData.loadingDialogConfiguration);
            try
            {
                if (_tokenSource1 != null)
                {
                    _tokenSource1.Cancel();
                }
                _tokenSource1 = new CancellationTokenSource();

                await Task.Delay(1000);

                if (string.IsNullOrWhiteSpace(e.NewTextValue))
                {
                    RefreshORList();
                }
                else
                {
                    var loginInfo = LDA.GetLoginInfo();
                    if (AppData.RegisterUser.Count > 0)
                    {
                        if (loginInfo != null)
                        {
                            if (loginInfo.rolename == "Contract User")
                            {
                                var user = AppData.RegisterUser.Where(s => s.UserName == loginInfo.username).FirstOrDefault();
                                // Groups are rebuilt only when rounds are cached and the user is
                                // found; otherwise the previous AppData.OR_ContractUserGroup is
                                // sorted and shown again below.
                                if (AppData.OperatorRoundExecutionList.Count > 0 && user != null)
                                {
                                    AppData.OR_ContractUserGroup = new List<OperatorRoundsGroup>();
                                    _expandedGroups = new List<OperatorRoundsGroup>();
                                    _allGroups = new List<OperatorRoundsGroup>();

                                    bool isExpanded = false;
                                    foreach (var rcd in user.registeredcontractordata)
                                    {
                                        foreach (var unit in rcd.units)
                                        {
                                            var equipmentByUnitChksheets = AppData.OperatorRoundExecutionList.Where(x => x.round.companyId == rcd.CompanyId && x.round.facilityId == rcd.FacilityId && x.round.unitId == unit.id && x.round.title.Contains(e.NewTextValue)).ToList();
                                            if (equipmentByUnitChksheets.Count > 0)
                                            {
                                                var color = AppData.GetRandomLightColor();


                                                if (equipmentByUnitChksheets.Count > 0)
                                                {
                                                    var tasksCount = equipmentByUnitChksheets.Count;
                                                    double rowHeight = 80;
                                                    double totalHeight = 0;
                                                    totalHeight = tasksCount * rowHeight;
                                                    listheightRequest = totalHeight + 100;
                                                }
                                                else
                                                {
                                                    listheightRequest = 0;
                                                }

                                                OperatorRoundsGroup group;

                                                if (AppData.ExpandedORContractUser.Count > 0)
                                                {
                                                    //if expanded then keep group expanded
                                                    var processsunit = unit.unitName + " " + rcd.FacilityName;
                                                    if (AppData.ExpandedORContractUser.Contains(processsunit))
                                                    {
                                                        isExpanded = true;
                                                    }
                                                    else
                                                    {
                                                        isExpanded = false;
                                                    }
                                                }
                                                else
                                                {
                                                    isExpanded = false;
                                                }
                                                group = new OperatorRoundsGroup(rcd.CompanyName, rcd.FacilityName, unit.unitName, color, listheightRequest, isExpanded);//logic to collapse group based on property user eearlier selected & expanded
                                                group.ListitemCount = equipmentByUnitChksheets.Count;
                                                group.AllItems = equipmentByUnitChksheets;
                                                AppData.OR_ContractUserGroup.Add(group);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // This rebind runs whenever registered users exist, even if the role check
                        // above failed, in which case it reshows the earlier groups.
                        refreshview.IsRefreshing = true;
                        // Sorting and sharing one instance in both fields keeps the header-tap
                        // indexes valid after a search.
                        var QuerySortedGroups = AppData.OR_ContractUserGroup.OrderBy(o => o.ListitemCount).ToList();
                        _expandedGroups = QuerySortedGroups;
                        _allGroups = QuerySortedGroups;
                        ContractUserORGroupedView.ItemsSource = QuerySortedGroups;
                        refreshview.IsRefreshing = false;
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                await loading.DismissAsync();
            }
        }
        /// <summary>
        /// Opens a round from the grouped view. The tapped CustomFrame's CommandParameter carries
        /// the round, and any other type gives null and no navigation. The round is passed on
        /// through the same AppData fields as Handle_ItemTapped.
        /// </summary>
        async void CustomFrame_ItemTapped(object sender, EventArgs e)
        {
            var loading = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", configuration: AppData.loadingDialogConfiguration);
            try
            {
                var selectedItem = ((ZalmeDex.CustomControl.CustomFrame)sender).CommandParameter as OperatorRoundExecutionModel;
                if (selectedItem == null)
                {
                    return;
                }
                else
                {
                    AppData.selectedOPId = Guid.Parse(selectedItem.round.id).ToString();
                    AppData.selectedORlocation = selectedItem.round.location;
                    AppData._taskId = selectedItem.round.roundId;
                    await Navigation.PushAsync(new OperatorRounds()
                    {
                    });
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                await loading.DismissAsync();
            }
        }
        /// <summary>
        /// Removes the connectivity subscription made in OnAppearing, so returning to this page
        /// does not register a second handler. It then forces a garbage collection.
        /// </summary>
        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
            ClearGC();
        }
        /// <summary>
        /// Forces a full collection and blocks until pending finalizers have run; this runs on the
        /// UI thread each time the page disappears.
        /// </summary>
        protected void ClearGC()
        {
            try
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Same toggle as HeaderTapped for group headers made of a Grid. The group is read from the
        /// CommandParameter of the Grid's first gesture recognizer, which assumes that recognizer
        /// is a TapGestureRecognizer. A Grid without recognizers changes nothing.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            isBusy = true;

            var loading = await MaterialDialog.Instance.LoadingDialogAsync(message: "Loading...", configuration: AppData.loadingDialogConfiguration);
            try
            {

                await Task.Delay(500);

                Grid attachedGrid = (Grid)sender;
                if (attachedGrid.GestureRecognizers.Count > 0)
                {
                    TapGestureRecognizer tapRecognizer = (TapGestureRecognizer)attachedGrid.GestureRecognizers[0];
                    // The index is found in _expandedGroups and used in _allGroups, which works
                    // only while both hold the same sorted instance.
                    int gindex = _expandedGroups.IndexOf((OperatorRoundsGroup)tapRecognizer.CommandParameter);
                    _allGroups[gindex].Expanded = !_allGroups[gindex].Expanded;

                    if (_allGroups[gindex].Expanded)//means its made expanded
                    {
                        //the below property is to keep its state after serching as in the
                        //itemsview, anyway it will be collapsed afte rsearch but it needed t preserve collpase state based on user action, which was not acheived earlier
                        //becasue the property neededs to be initial
                        //done by giving the propert value an that index
                        AppData.ExpandedORContractUser = new List<string>();

                        var formatProcess = _allGroups[gindex].ProcessName + " " + _allGroups[gindex].FacilityName;

                        AppData.ExpandedORContractUser.Add(formatProcess);
                    }
                    else
                    {
                        AppData.ExpandedORContractUser = new List<string>();
                    }

                    //below the group made collapsed

                    if (_allGroups[gindex] != null)
                    {
                        var removeIndex = new List<OperatorRoundsGroup>();
                        removeIndex.Add(_allGroups[gindex]);
                        // Collapses every group except the one just toggled, so at most one group
                        // is open after the tap.
                        var GroupunexpandItems = _allGroups.Except(removeIndex).ToList();
                        if (GroupunexpandItems.Count > 0)
                        {
                            foreach (var item in GroupunexpandItems)
                            {
                                int index = _expandedGroups.IndexOf(item);
                                _allGroups[index].Expanded = false;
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
    }
}
