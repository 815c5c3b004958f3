/*
 * Shows mechanical integrity tasks for the signed-in user, with the layout chosen by the stored
 * login role. A "Contract User" sees tasks grouped by company, facility and unit in a RepeaterView
 * inside a RefreshView; any other role sees one flat ListView. Both paths load tasks through
 * CommonServices.GetTasksForResponsible into AppData.MITaskExecutionList, order them by
 * executedDatePreset and can filter them by item tag from a search bar. Tapping a task stores its
 * tag and ids in AppData before TaskExecutionModelPage is pushed, and the one expanded group is
 * remembered in AppData.ExpandedMIContractUser so a rebuild can reopen it. OnAppearing subscribes
 * to connectivity messages and OnDisappearing unsubscribes, so the two stay paired.
 */
using ZalmeDex.CustomControl;
using ZalmeDex.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using XF.Material.Forms.UI.Dialogs;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class List : ContentPage
    {
        public ObservableCollection<MechanicalIntegrityTaskExecutionModel> Items { get; set; }
        /// <summary>
        /// After each grouped load this and _expandedGroups are set to the same list instance,
        /// which is what lets the tap handlers find an index in one and use it in the other.
        /// </summary>
        private List<MechanicalIntegrityTaskGroup> _allGroups;
        private List<MechanicalIntegrityTaskGroup> _expandedGroups;
        private LoginInfoDataAccess LDA = new LoginInfoDataAccess();
        /// <summary>
        /// Set while getlist or getlistForContractUser runs, and while a task or group is being
        /// tapped; RefreshMIList does not reload while it is true.
        /// </summary>
        private bool isBusy = false;
        /// <summary>
        /// Height request for the group being built, computed as (task count + 1) * 150; for
        /// example, 3 tasks give 4 * 150 = 600.
        /// </summary>
        private double listheightRequest;
        /// <summary>
        /// Replaced on every keystroke in the flat-list search bar; _tokenSource1 plays the same
        /// part for the contract-user search bar.
        /// </summary>
        private CancellationTokenSource _tokenSource;
        private CancellationTokenSource _tokenSource1;
        private ZalmeDex.Views.ConnectionView test;
        private SearchBar Searchbartext, ContractUserSearch;
        private ListView MyListView;
        private StackLayout StckExceptContractUser, StckForContractUser;
        private RepeaterView ContractUserMITaskGroupedView;
        private RefreshView refreshview;
        public List()
        {
            // The item templates below are set on views that must already exist, so
            // InitializeComponent has to run first.
            InitializeComponent();
            // Rows of the flat list come from LoadTaskTemplate, and rows of the grouped view come
            // from a cl instance whose root is this page.
            MyListView.ItemTemplate = new DataTemplate(LoadTaskTemplate);
            ContractUserMITaskGroupedView.ItemTemplate = new DataTemplate(new cl { root = this }.LoadDataTemplate);
            Title = "MI Tasks";
            MainPage page = new MainPage();
            page.getUsersData();

            var SYNCbutton = new ToolbarItem
            {
                Text = "Sync Data",
                Command = new Command(SYNC_Clicked),
                Order = ToolbarItemOrder.Primary,
                Priority = 0
            };
            ToolbarItems.Add(SYNCbutton);
        }

        private async void SYNC_Clicked()
        {
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                // The offline banner is set once here from the current connectivity state, and
                // after that the message handler below keeps it up to date.
                if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {
                    test.IsVisible = false;
                }
                else
                {
                    test.IsVisible = true;
                }
                // The handler is added on each appearance and removed in OnDisappearing, so
                // returning to the page does not leave two handlers running for one
                // "OnConnectionChanged" message.
                MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", async (sender) =>
                    {
                        try
                        {
                            LoginInfoDataAccess LDA = new LoginInfoDataAccess();
                            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                            {
                                test.IsVisible = false;

                                // When the status is "Stopped", "Offline" or "Error", replication
                                // is restarted with the stored username and password after sgurl
                                // is copied from the login info. Any other status leaves
                                // replication as it is. If no login info is stored, nothing is
                                // restarted.
                                if (AppData.ReplicationStatus == "Stopped")
                                {
                                    LoginInfo loginfo = LDA.GetLoginInfo();
                                    if (loginfo != null)
                                    {
                                        AppData.sgurl = loginfo.sgurl;
                                        CouchbaseReplicator.startCBReplicator(loginfo.username, loginfo.password);
                                    }
                                }
                                else if (AppData.ReplicationStatus == "Offline")//`when connection lost, replication status is offline. So this will restart the replication when after connection available
                                {
                                    LoginInfo loginfo = LDA.GetLoginInfo();
                                    if (loginfo != null)
                                    {
                                        AppData.sgurl = loginfo.sgurl;
                                        CouchbaseReplicator.startCBReplicator(loginfo.username, loginfo.password);
                                    }
                                }
                                else if (AppData.ReplicationStatus == "Error")
                                {
                                    LoginInfo loginfo = LDA.GetLoginInfo();
                                    if (loginfo != null)
                                    {
                                        AppData.sgurl = loginfo.sgurl;
                                        CouchbaseReplicator.startCBReplicator(loginfo.username, loginfo.password);
                                    }
                                }
                                // The list is reloaded only when the connection is back. Any
                                // exception in this handler is swallowed.
                                RefreshMIList();
                            }
                            else
                            {
                                test.IsVisible = true;
                            }
                        }
                        catch (Exception e)
                        { }
                    });

                // When a newer version is flagged, the user is alerted and the root page is
                // replaced by a new MainPage in a NavigationPage. The finally block still calls
                // RefreshMIList after that.
                if (AppData.ShowVersionError)
                {
                    await DisplayAlert("Application update", "Kindly update the application, New version of this application is now available. The current version may not work properly.", "OK");
                    Application.Current.MainPage = new NavigationPage(new MainPage());
                }
            }
            catch (Exception ex)
            {

            }
            finally
            {
                // Placed in finally so the task list is loaded even when the connectivity check or
                // the alert throws.
                RefreshMIList();
            }

        }

        /// <summary>
        /// Callers cannot await this method because it is async void, and every exception inside it
        /// is swallowed. The loading dialog stays up for the whole load, and the role found in the
        /// login info decides which layout is shown and filled.
        /// </summary>
        protected async void RefreshMIList()
        {
            LoginInfoDataAccess LDA = new LoginInfoDataAccess();
            var loading = await MaterialDialog.Instance.LoadingDialogAsync(message: "Loading...", configuration: AppData.loadingDialogConfiguration);
            try
            {
                // If a load is already in progress, nothing is reloaded and only the dialog is
                // dismissed.
                if (!isBusy)
                {
                    LoginInfo loginInfo = LDA.GetLoginInfo();
                    // The role is compared as an exact string. When no login info is stored, the
                    // flat-list path is taken.
                    if (loginInfo != null && loginInfo.rolename == "Contract User")
                    {
                        StckExceptContractUser.IsVisible = false;
                        StckForContractUser.IsVisible = true;
                        refreshview.IsRefreshing = true;
                        List<MechanicalIntegrityTaskGroup> grouplist = await getlistForContractUser();
                        // ItemsSource is set to null first so the view drops its current items
                        // before the new list is bound.
                        ContractUserMITaskGroupedView.ItemsSource = null;
                        ContractUserMITaskGroupedView.ItemsSource = grouplist;
                        refreshview.IsRefreshing = false;
                        // Pull-to-refresh reloads the groups the same way. A new Command replaces
                        // the old one on every call to this method.
                        refreshview.Command = new Command(async () =>
                        {
                            List<MechanicalIntegrityTaskGroup> refreshedgroups = await getlistForContractUser();
                            ContractUserMITaskGroupedView.ItemsSource = null;
                            ContractUserMITaskGroupedView.ItemsSource = refreshedgroups;
                            refreshview.IsRefreshing = false;
                        });
                    }
                    else
                    {
                        StckExceptContractUser.IsVisible = true;
                        StckForContractUser.IsVisible = false;
                        MyListView.IsRefreshing = true;
                        var tasklist = await getlist();
                        MyListView.ItemsSource = null;
                        MyListView.ItemsSource = tasklist;
                        MyListView.IsRefreshing = false;
                        // The flat list's pull-to-refresh command reloads through getlist and
                        // resets IsRefreshing itself.
                        MyListView.RefreshCommand = new Command(async () =>
                        {
                            MyListView.IsRefreshing = true;
                            var refreshedlist = await getlist();
                            MyListView.ItemsSource = null;
                            MyListView.ItemsSource = refreshedlist;
                            MyListView.IsRefreshing = false;
                        });
                    }
                }
                else
                {
                    await loading.DismissAsync();
                }
            }
            catch (Exception ex)
            { }
            finally
            {
                // Runs on every path, including the busy path and thrown exceptions, so the
                // loading dialog is always dismissed.
                await loading.DismissAsync();
            }
        }

        /// <summary>
        /// Builds one group for each unit of each registered contractor entry of the matched user
        /// that has at least one matching task. Although it returns a Task, it contains no await,
        /// so it runs to completion on the calling thread.
        /// </summary>
        public async Task<List<MechanicalIntegrityTaskGroup>> getlistForContractUser()
        {
            isBusy = true;
            CommonServices CS = new CommonServices();
            try
            {
                // If any check fails (no registered users, no login info, wrong role or no
                // matching user), the groups already stored in AppData.MITASK_ContractUserGroup
                // are ordered and returned unchanged.
                if (AppData.RegisterUser.Count > 0)
                {
                    LoginInfo loginInfo = LDA.GetLoginInfo();
                    if (loginInfo != null)
                    {
                        if (loginInfo.rolename == "Contract User")
                        {
                            // The user is matched by UserName against the stored login username;
                            // the first match wins.
                            UserModel user = AppData.RegisterUser.Where(s => s.UserName == loginInfo.username).FirstOrDefault();
                            if (user != null)
                            {
                                if (!string.IsNullOrEmpty(user.Id))
                                {
                                    // Tasks are fetched again only when the user has an Id.
                                    // Otherwise the cached AppData.MITaskExecutionList is grouped
                                    // as it is.
                                    AppData.MITaskExecutionList = CS.GetTasksForResponsible(user.Id);
                                }
                                AppData.MITASK_ContractUserGroup = new List<MechanicalIntegrityTaskGroup>();
                                if (AppData.MITaskExecutionList.Count > 0)
                                {
                                    if (user != null)
                                    {
                                        _expandedGroups = new List<MechanicalIntegrityTaskGroup>();
                                        _allGroups = new List<MechanicalIntegrityTaskGroup>();
                                        bool groupisshow = false;
                                        foreach (var rcd in user.registeredcontractordata)
                                        {
                                            foreach (var unit in rcd.units)
                                            {
                                                // A task joins this group only when its companyId,
                                                // facilityId and unitId all equal those of the
                                                // contractor entry and the unit.
                                                List<MechanicalIntegrityTaskExecutionModel> tasklist = AppData.MITaskExecutionList.Where(x => x.task.companyId == rcd.CompanyId && x.task.facilityId == rcd.FacilityId && x.task.unitId == unit.id).OrderBy(o => o.executedDatePreset).ToList();
                                                // When the search bar has text, the same query is
                                                // run again with a case-sensitive Contains test on
                                                // itemTag added.
                                                if (!string.IsNullOrEmpty(ContractUserSearch.Text))
                                                {
                                                    tasklist = AppData.MITaskExecutionList.Where(x => x.task.companyId == rcd.CompanyId && x.task.facilityId == rcd.FacilityId && x.task.unitId == unit.id && x.itemTag.Contains(ContractUserSearch.Text)).OrderBy(o => o.executedDatePreset).ToList();
                                                }
                                                if (tasklist.Count > 0)
                                                {
                                                    string randomcolor = AppData.GetRandomLightColor();
                                                    if (tasklist.Count > 0)
                                                    {
                                                        // One extra row is added to the count before
                                                        // multiplying; for example, 4 tasks give (4 + 1) *
                                                        // 150 = 750.
                                                        int calculweight = tasklist.Count + 1;
                                                        double singlelistview_height = 150;
                                                        double requestHeight = 0;
                                                        requestHeight = (calculweight) * singlelistview_height;
                                                        listheightRequest = requestHeight;
                                                    }
                                                    else
                                                    {
                                                        listheightRequest = 0;
                                                    }
                                                    // groupisshow is set again for every group: it is
                                                    // true only when the key formed from unitName, a
                                                    // space and FacilityName is in the remembered list.
                                                    if (AppData.ExpandedMIContractUser.Count > 0)
                                                    {
                                                        string exgrpuser = unit.unitName + " " + rcd.FacilityName;
                                                        if (AppData.ExpandedMIContractUser.Contains(exgrpuser))
                                                        {
                                                            groupisshow = true;
                                                        }
                                                        else
                                                        {
                                                            groupisshow = false;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        groupisshow = false;
                                                    }
                                                    // Arguments are company name, facility name, unit
                                                    // name, a random light colour, the height request
                                                    // and the expanded flag, in that order.
                                                    MechanicalIntegrityTaskGroup grouplist = new MechanicalIntegrityTaskGroup(rcd.CompanyName, rcd.FacilityName, unit.unitName, randomcolor, listheightRequest, groupisshow);
                                                    grouplist.ListitemCount = tasklist.Count;
                                                    grouplist.AllItems = tasklist;
                                                    AppData.MITASK_ContractUserGroup.Add(grouplist);
                                                }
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
            { isBusy = false; }
            finally
            {
                isBusy = false;
            }
            // Groups are ordered by task count, fewest first. Both fields receive the same list,
            // which the header tap handlers depend on.
            List<MechanicalIntegrityTaskGroup> list = AppData.MITASK_ContractUserGroup.OrderBy(o => o.ListitemCount).ToList();
            _expandedGroups = list;
            _allGroups = list;
            return list;
        }

        /// <summary>
        /// Reloads AppData.MITaskExecutionList for a user who is not a contract user, then returns
        /// a deferred query over it ordered by executedDatePreset.
        /// </summary>
        public async Task<IOrderedEnumerable<MechanicalIntegrityTaskExecutionModel>> getlist()
        {
            isBusy = true;
            CommonServices CS = new CommonServices();
            try
            {
                LoginInfo loginInfo = LDA.GetLoginInfo();
                if (AppData.RegisterUser.Count > 0)
                {
                    if (loginInfo != null)
                    {
                        // For a contract user no reload happens here, and the cached task list is
                        // returned as it is.
                        if (loginInfo.rolename != "Contract User")
                        {
                            UserModel user = AppData.RegisterUser.Where(s => s.UserName == loginInfo.username).FirstOrDefault();
                            if (user != null)
                            {
                                if (!string.IsNullOrEmpty(user.Id))
                                {
                                    AppData.MITaskExecutionList = CS.GetTasksForResponsible(user.Id);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            { isBusy = false; }
            finally
            {
                isBusy = false;
            }
            // The query is deferred. The list it reads is taken now, but the search filter's
            // lambda reads Searchbartext.Text each time the ListView enumerates it.
            IOrderedEnumerable<MechanicalIntegrityTaskExecutionModel> orderedEnumerable = AppData.MITaskExecutionList.OrderBy(o => o.executedDatePreset);
            if (!string.IsNullOrEmpty(Searchbartext.Text))
            {
                orderedEnumerable = AppData.MITaskExecutionList.Where(o => o.itemTag.Contains(Searchbartext.Text)).OrderBy(o => o.executedDatePreset);
            }
            return orderedEnumerable;
        }

        private void Ok(IOrderedEnumerable<MechanicalIntegrityTaskExecutionModel> orderedEnumerable)
        {
        }

        /// <summary>
        /// Opens the tapped task from the flat list. The return for a null item is inside try, so
        /// finally still clears isBusy and dismisses the dialog.
        /// </summary>
        private async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            isBusy = true;
            var loading = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", configuration:AppData.loadingDialogConfiguration);
            try
            {
                if (e.Item == null)
                    return;
                MechanicalIntegrityTaskExecutionModel item = (MechanicalIntegrityTaskExecutionModel)e.Item;
                // The selection is written to AppData before the push, so it is already set when
                // TaskExecutionModelPage is created. Guid.Parse throws on an id that is not a
                // GUID; that exception is swallowed and no page is pushed.
                AppData.selectedItemTag = item.itemTag;
                AppData.selectedId = Guid.Parse(item.task.id.ToString());
                AppData.selectedTaskid = item.taskId;

                // After the push returns, the row's selection is cleared so the same row can be
                // tapped again.
                await Navigation.PushAsync(new TaskExecutionModelPage());
                ((ListView)sender).SelectedItem = null;
            }
            catch (Exception ex)
            { }
            finally
            {
                isBusy = false;
                await loading.DismissAsync();
            }
        }

        /// <summary>
        /// Filters the cached task list by item tag without calling the service again. Empty or
        /// whitespace text shows every task ordered by executedDatePreset.
        /// </summary>
        private async void SearchBar_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var loading = await MaterialDialog.Instance.LoadingDialogAsync(message: "Loading...", configuration: AppData.loadingDialogConfiguration);
            try
            {
                // The previous keystroke's token source is cancelled and replaced. Each call still
                // waits its own 1000 ms and then applies the filter.
                if (_tokenSource != null)
                {
                    _tokenSource.Cancel();
                }

                _tokenSource = new CancellationTokenSource();
                await Task.Delay(1000);

                MyListView.BeginRefresh();
                if (string.IsNullOrWhiteSpace(e.NewTextValue))
                {
                    MyListView.ItemsSource = AppData.MITaskExecutionList.OrderBy(o => o.executedDatePreset);
                }
                else
                {
                    // Contains is case-sensitive, so "pv" does not match a tag containing "PV".
                    MyListView.ItemsSource = AppData.MITaskExecutionList.Where(i => i.itemTag.Contains(e.NewTextValue)).OrderBy(o => o.executedDatePreset);
                }
                MyListView.EndRefresh();
            }
            catch (Exception ex)
            { }
            finally
            {
                isBusy = false;
                MyListView.EndRefresh();
                await loading.DismissAsync();
            }
        }

        /// <summary>
        /// Toggles the group whose header Button was tapped and collapses every other group, so at
        /// most one group is open at a time.
        /// </summary>
        private async void HeaderTapped(object sender, System.EventArgs args)
        {
            var loading = await MaterialDialog.Instance.LoadingDialogAsync(message: "Loading...", configuration: AppData.loadingDialogConfiguration);
            try
            {
                await Task.Delay(500);
                // The index is looked up in _expandedGroups and used on _allGroups, which works
                // because both refer to the same list. A parameter that is not in the list gives
                // -1, and the exception that follows is swallowed.
                int i = _expandedGroups.IndexOf((MechanicalIntegrityTaskGroup)((Button)sender).CommandParameter);
                _allGroups[i].Expanded = !_allGroups[i].Expanded;
                if (_allGroups[i].Expanded)
                {
                    // The remembered list is replaced rather than added to, so it holds at most
                    // one key, and collapsing the group empties it. getlistForContractUser
                    // compares this key with unitName, a space and FacilityName when it rebuilds
                    // the groups.
                    AppData.ExpandedMIContractUser = new List<string>();
                    string usernameandfacilityname = _allGroups[i].ProcessName + " " + _allGroups[i].FacilityName;
                    AppData.ExpandedMIContractUser.Add(usernameandfacilityname);
                }
                else
                {
                    AppData.ExpandedMIContractUser = new List<string>();
                }
                if (_allGroups[i] != null)
                {
                    List<MechanicalIntegrityTaskGroup> notmeitems = new List<MechanicalIntegrityTaskGroup>();
                    notmeitems.Add(_allGroups[i]);
                    // Except leaves every group except the tapped one, and each of those is then
                    // set to collapsed.
                    List<MechanicalIntegrityTaskGroup> list = _allGroups.Except(notmeitems).ToList();
                    if (list.Count > 0)
                    {
                        foreach (var li in list)
                        {
                            int index = _expandedGroups.IndexOf(li);
                            _allGroups[index].Expanded = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            { }
            finally
            {
                await loading.DismissAsync();
            }
        }

        /// <summary>
        /// Empty or whitespace text triggers a full reload through RefreshMIList; the search bar is
        /// then empty, so the reload is not filtered. Other text rebuilds the groups from the
        /// cached AppData.MITaskExecutionList without calling the service.
        /// </summary>
        private async void ContractUserSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            var loading = await MaterialDialog.Instance.LoadingDialogAsync(message: "Loading...", configuration: AppData.loadingDialogConfiguration);
            try
            {
                if (_tokenSource1 != null)
                {
                    _tokenSource1.Cancel();
                }

                // The previous keystroke's token source is cancelled and replaced, and each call
                // still continues after its own 1000 ms wait.
                _tokenSource1 = new CancellationTokenSource();

                await Task.Delay(1000);

                if (string.IsNullOrWhiteSpace(e.NewTextValue))
                {
                    RefreshMIList();
                    return;
                }
                else
                {
                    LoginInfo loginInfo = LDA.GetLoginInfo();
                    if (AppData.RegisterUser.Count > 0)
                    {
                        if (loginInfo != null)
                        {
                            if (loginInfo.rolename == "Contract User")
                            {
                                UserModel user = AppData.RegisterUser.Where(s => s.UserName == loginInfo.username).FirstOrDefault();
                                if (AppData.MITaskExecutionList.Count > 0)
                                {
                                    if (user != null)
                                    {
                                        AppData.MITASK_ContractUserGroup = new List<MechanicalIntegrityTaskGroup>();
                                        _expandedGroups = new List<MechanicalIntegrityTaskGroup>();
                                        _allGroups = new List<MechanicalIntegrityTaskGroup>();
                                        bool groupisshow = false;
                                        foreach (var rcd in user.registeredcontractordata)
                                        {
                                            foreach (var unit in rcd.units)
                                            {
                                                // The grouping rule is the same as in
                                                // getlistForContractUser, but the filter uses the
                                                // new text from the event and always applies.
                                                List<MechanicalIntegrityTaskExecutionModel> tasklist = AppData.MITaskExecutionList.Where(x => x.task.companyId == rcd.CompanyId && x.task.facilityId == rcd.FacilityId && x.task.unitId == unit.id && x.itemTag.Contains(e.NewTextValue)).OrderBy(o => o.executedDatePreset).ToList();
                                                if (tasklist.Count > 0)
                                                {
                                                    string randomcolor = AppData.GetRandomLightColor();
                                                    if (tasklist.Count > 0)
                                                    {
                                                        int calculweight = tasklist.Count + 1;
                                                        double singlelistview_height = 150;
                                                        double requestHeight = 0;
                                                        requestHeight = (calculweight) * singlelistview_height;
                                                        listheightRequest = requestHeight;
                                                    }
                                                    else
                                                    {
                                                        listheightRequest = 0;
                                                    }
                                                    // As in getlistForContractUser, a group opens only
                                                    // when its unit and facility key is the one
                                                    // remembered.
                                                    if (AppData.ExpandedMIContractUser.Count > 0)
                                                    {
                                                        string exgrpuser = unit.unitName + " " + rcd.FacilityName;
                                                        if (AppData.ExpandedMIContractUser.Contains(exgrpuser))
                                                        {
                                                            groupisshow = true;
                                                        }
                                                        else
                                                        {
                                                            groupisshow = false;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        groupisshow = false;
                                                    }
                                                    MechanicalIntegrityTaskGroup grouplist = new MechanicalIntegrityTaskGroup(rcd.CompanyName, rcd.FacilityName,unit.unitName, randomcolor, listheightRequest, groupisshow);
                                                    grouplist.ListitemCount = tasklist.Count;
                                                    grouplist.AllItems = tasklist;
                                                    AppData.MITASK_ContractUserGroup.Add(grouplist);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The result is ordered fewest tasks first, and both group fields are set to
                    // it so the header tap handlers can look up indexes in it.
                    refreshview.IsRefreshing = true;
                    List<MechanicalIntegrityTaskGroup> list = AppData.MITASK_ContractUserGroup.OrderBy(o => o.ListitemCount).ToList();
                    _expandedGroups = list;
                    _allGroups = list;
                    ContractUserMITaskGroupedView.ItemsSource = list;
                    refreshview.IsRefreshing = false;
                }
            }
            catch (Exception ex)
            { }
            finally
            {
                await loading.DismissAsync();
            }
        }

        /// <summary>
        /// Opens a task from the grouped view, taking the task from the tapped CustomFrame's
        /// CommandParameter. A sender that is not a CustomFrame, or a parameter of another type,
        /// throws, and that exception is swallowed.
        /// </summary>
        private async void CustomFrame_ItemTapped(object sender, System.EventArgs e)
        {
            var loading = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", configuration: AppData.loadingDialogConfiguration);
            try
            {
                MechanicalIntegrityTaskExecutionModel item = (MechanicalIntegrityTaskExecutionModel)((CustomFrame)sender).CommandParameter;
                if (item == null)
                    return;
                AppData.selectedItemTag = item.itemTag;
                // The same AppData selection fields as in Handle_ItemTapped are set before the
                // push.
                AppData.selectedId = Guid.Parse(item.task.id.ToString());
                AppData.selectedTaskid = item.taskId;

                await Navigation.PushAsync(new TaskExecutionModelPage());
            }
            catch (Exception ex)
            { }
            finally
            {
                await loading.DismissAsync();
            }
        }

        /// <summary>
        /// Removes the connectivity handler added in OnAppearing, then forces a garbage collection.
        /// </summary>
        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
            ClearGC();
        }

        /// <summary>
        /// Runs a full collection and blocks until pending finalizers have run; any exception is
        /// ignored.
        /// </summary>
        protected void ClearGC()
        {
            try
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Performs the same toggle as HeaderTapped, but the group is taken from the
        /// CommandParameter of the first gesture recognizer on the tapped Grid. A Grid with no
        /// recognizers leaves all groups unchanged.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            isBusy = true;
            var loading = await MaterialDialog.Instance.LoadingDialogAsync(message: "Loading...", configuration: AppData.loadingDialogConfiguration);
            try
            {
                await Task.Delay(500);
                Grid frmgrid = (Grid)sender;
                if (frmgrid.GestureRecognizers.Count > 0)
                {
                    TapGestureRecognizer tapGestureRecognizer = (TapGestureRecognizer)frmgrid.GestureRecognizers[0];
                    int i = _expandedGroups.IndexOf((MechanicalIntegrityTaskGroup)tapGestureRecognizer.CommandParameter);
                    // The index is looked up in _expandedGroups and used on _allGroups, which
                    // share one list after a load. A group that is not found gives -1, and the
                    // exception that follows is swallowed.
                    _allGroups[i].Expanded = !_allGroups[i].Expanded;
                    if (_allGroups[i].Expanded)
                    {
                        // Only the newly expanded group's key is kept, and collapsing the group
                        // clears the remembered list.
                        AppData.ExpandedMIContractUser = new List<string>();
                        string usernameandfacilityname = _allGroups[i].ProcessName + " " + _allGroups[i].FacilityName;
                        AppData.ExpandedMIContractUser.Add(usernameandfacilityname);
                    }
                    else
                    {
                        AppData.ExpandedMIContractUser = new List<string>();
                    }
                    if (_allGroups[i] != null)
                    {
                        List<MechanicalIntegrityTaskGroup> notmeitems = new List<MechanicalIntegrityTaskGroup>();
                        notmeitems.Add(_allGroups[i]);
                        // Every other group is collapsed, so at most one group stays open.
                        List<MechanicalIntegrityTaskGroup> list = _allGroups.Except(notmeitems).ToList();
                        if (list.Count > 0)
                        {
                            foreach (var li in list)
                            {
                                int index = _expandedGroups.IndexOf(li);
                                _allGroups[index].Expanded = false;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            { }
            finally
            {
                isBusy = false;
                await loading.DismissAsync();
            }
        }
    }
}
