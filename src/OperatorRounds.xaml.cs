/*
 * Shows one operator round execution, found in AppData.OperatorRoundExecutionList by
 * AppData.selectedOPId and AppData.selectedORlocation, as a list whose "Other" items are turned
 * into section headers. The constructor and OnAppearing both look up the execution and keep its
 * position in ind, and every later access to the shared list goes through ind. Gridheadertapped
 * toggles an item's visiable flag and records index and currentstepsIndex, which OnAppearing reads
 * when AppData.submitactionitem is set. SavebuttonTapped gives the execution its own document id
 * and links it from the round document through currentExecutionDocumentId. It then saves the
 * execution to the Couchbase Lite database and pops the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ZalmeDex.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XF.Material.Forms.UI.Dialogs;
using Couchbase.Lite.Query;
using Couchbase.Lite;
using Plugin.Connectivity;
using System.Collections.ObjectModel;
using Plugin.Media.Abstractions;
using Plugin.Media;
using Plugin.Permissions.Abstractions;
using System.Globalization;
using Rg.Plugins.Popup.Extensions;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OperatorRounds : ContentPage
    {
        public DateTime? MyDate { get; set; }
        /// <summary>
        /// Execution on screen. The constructor, OnAppearing and Gridheadertapped each replace it
        /// with a fresh lookup, and SavebuttonTapped edits and saves this object.
        /// </summary>
        OperatorRoundExecutionModel opRoundExecution = new OperatorRoundExecutionModel();

        /// <summary>
        /// Empty collection created on each header tap and set briefly as the list's source before
        /// the real item list.
        /// </summary>
        ObservableCollection<OperatorRoundExecutionModel> _expandedGroups;

        string data = "";
        string commentsdata = "";
        string tagname = "";
        string id = "";
        string itemdata = "";
        string areaName = "";
        string equipmentName = "";
        string itemType = "";
        string indexvalue = "";
        string round_ItemIndex = "";
        string action_itemindex = "";
        string actionItem = "";
        string actionitemsdata = "";
        string userid = "";
        string facility_id = "";
        string company_Id = "";
        bool completed = true;
        bool isoutofServiceImagecs;
        /// <summary>
        /// Position of opRoundExecution in AppData.OperatorRoundExecutionList, used to index the
        /// shared list; IndexOf leaves it at -1 when the lookup returned nothing.
        /// </summary>
        public int ind;
        string SelectedFilePath = "";
        /// <summary>
        /// Set by Gridheadertapped to the tapped image's AutomationId minus one; OnAppearing uses
        /// it as a step index inside item index.
        /// </summary>
        int currentstepsIndex;
        /// <summary>
        /// Set by Gridheadertapped from the tapped image's TabIndex; selects the item whose steps
        /// OnAppearing updates.
        /// </summary>
        int index;
        public bool nextbuttontapped;
        public bool Previousbuttontapped;

        Entry ORData = new Entry();
        string imageSource = "";
        bool isBusy = true;
        public OperatorRounds()
        {
            // Must run before the try block, because labeltitle, Location, rview and refreshview
            // only exist once the XAML has been loaded.
            InitializeComponent();
            try
            {
                getORExecutionlist();

                // First execution matching both the selected round id and location. If none
                // matches, this is null, and the title assignment below throws; the catch absorbs
                // that and leaves the labels and list unset.
                opRoundExecution = AppData.OperatorRoundExecutionList.Where(s => s.round.id == AppData.selectedOPId && s.round.location == AppData.selectedORlocation).FirstOrDefault();
                var a = AppData.OperatorRoundExecutionList.IndexOf(opRoundExecution);
                ind = a;
                Title = "Operator Rounds";
                labeltitle.Text = opRoundExecution.round.title;
                // roundDueDate is parsed, converted to local time and printed in the current
                // culture's default date format.
                Location.Text =Convert.ToDateTime(opRoundExecution.round.roundDueDate).ToLocalTime().ToString();

                var items = AppData.OperatorRoundExecutionList[ind].items.Count;
       
                // getUsersData is called on a new MainPage before AppData.RegisterUser is scanned.
                MainPage mainPage = new MainPage();
                mainPage.getUsersData();
                // Every registered user whose UserName equals AppData.Username adds one
                // RefrigerantModel. If several match, userid, company_Id and facility_id end up
                // holding the last match's values.
                for (int i = 0; i < AppData.RegisterUser.Count; i++)
                {
                    if (AppData.Username == AppData.RegisterUser[i].UserName)
                    {
                        AppData.RefrigerantLogsList.Add(new RefrigerantModel()
                        {
                            companyId = AppData.RegisterUser[i].CompanyId,
                            facilityId = AppData.RegisterUser[i].FacilityId,
                            userId = AppData.RegisterUser[i].Id
                        });
                        userid = AppData.RegisterUser[i].Id;
                        company_Id = AppData.RegisterUser[i].CompanyId;
                        facility_id = AppData.RegisterUser[i].FacilityId;
                    }
                }

                // "Other" items become section headers: itemType is cleared, the tag name takes
                // the area name and the equipment label becomes "Section Title:". Because itemType
                // is now "", a later pass does not convert the same item twice.
                for (int i = 0; i < AppData.OperatorRoundExecutionList[ind].items.Count; i++)
                {
                    if (AppData.OperatorRoundExecutionList[ind].items[i].itemType == "Other")
                    {
                        AppData.OperatorRoundExecutionList[ind].items[i].itemType = "";
                        AppData.OperatorRoundExecutionList[ind].items[i].itemTag.tagname = AppData.OperatorRoundExecutionList[ind].items[i].areaName;
                        AppData.OperatorRoundExecutionList[ind].items[i].equipmentName = "Section Title:";
                       
                        // The source is the same list on every pass. With zero items the loop
                        // never runs, and rview stays empty until the refresh command fills it.
                        rview.ItemsSource = AppData.OperatorRoundExecutionList[ind].items;
                    }
                    else
                        rview.ItemsSource = AppData.OperatorRoundExecutionList[ind].items;
                }
            }
            catch (Exception ex)
            {

            }
            finally
            {
                List<string> refrigerantNames = new List<string>();
                // Runs even when the lookup above failed, so pull-to-refresh is wired in every
                // case. The command rebinds rview to the items of the execution at ind.
                refreshview.IsRefreshing = true;
                ICommand refreshCommand = new Command(() =>
                {
                    refreshview.IsRefreshing = true;
                    rview.ItemsSource = AppData.OperatorRoundExecutionList[ind].items;
                    refreshview.IsRefreshing = false;
                });
                refreshview.Command = refreshCommand;
                refreshview.IsRefreshing = false;
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Pairs with the Subscribe in OnAppearing. Without it, each return to this page would
            // add another handler for the same message.
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            try
            {

                // The offline banner "test" is set once here for the current state, and after that
                // by the OnConnectionChanged message from App.
                if (CrossConnectivity.Current.IsConnected)
                {
                    test.IsVisible = false;
                }
                else
                {
                    test.IsVisible = true;
                }
                MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", async sender =>
                {
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        test.IsVisible = false;
                    }
                    else
                    {
                        test.IsVisible = true;
                    }
                });


                // The flag is set outside this page. While it is false, returning to the page
                // leaves the list as it was.
                if (AppData.submitactionitem == true)
                {
                    opRoundExecution = AppData.OperatorRoundExecutionList.Where(s => s.round.id == AppData.selectedOPId && s.round.location == AppData.selectedORlocation).FirstOrDefault();
                    var a = AppData.OperatorRoundExecutionList.IndexOf(opRoundExecution);
                    ind = a;
                    Title = "Operator Rounds";
                    labeltitle.Text = opRoundExecution.round.title;
                    Location.Text = Convert.ToDateTime(opRoundExecution.round.roundDueDate).ToLocalTime().ToString();

                    var items = AppData.OperatorRoundExecutionList[ind].items.Count;
                
                    for (int i = 0; i < AppData.OperatorRoundExecutionList[ind].items.Count; i++)
                    {
                        // Items already converted by the constructor have itemType "", so only
                        // items still marked "Other" get the itemtagLabel form "Section Title:"
                        // plus area name here.
                        if (AppData.OperatorRoundExecutionList[ind].items[i].itemType == "Other")
                        {
                            AppData.OperatorRoundExecutionList[ind].items[i].itemType = "";
                            AppData.OperatorRoundExecutionList[ind].items[i].itemtagLabel = "Section Title:"+ AppData.OperatorRoundExecutionList[ind].items[i].areaName;
                            rview.ItemsSource = AppData.OperatorRoundExecutionList[ind].items;
                        }
                    }
                    if (AppData.submitactionitem == true)
                    {
                        // Relies on index and currentstepsIndex from the last header tap. The flag
                        // is cleared inside the loop, so it stays set when item index has no
                        // steps.
                        for (int i = 0; i < AppData.OperatorRoundExecutionList[ind].items[index].items.Count; i++)
                        {
                            AppData.submitactionitem = false;
                            for (int j = 0; j < AppData.OperatorRoundExecutionList[ind].items[index].items[i].actionItems.Count; j++)
                            {
                                AppData.OperatorRoundExecutionList[ind].items[index].items[currentstepsIndex].actionItem = AppData.OperatorRoundExecutionList[ind].items[index].items[currentstepsIndex].actionItems[j];

                            }
                        }
                    }
                    // Rebinds rview so the changed actionItem values are shown.
                    rview.ItemsSource = AppData.OperatorRoundExecutionList[ind].items;
                }
            }
            catch (Exception ex)
            {

            }
        }


        async void Gridheadertapped(object sender, EventArgs e)
        {
            // The loading dialog opens before any work and is closed in finally, including when
            // the cast or parsing below fails.
            var progressDialog = await MaterialDialog.Instance
            .LoadingDialogAsync("Loading...", AppData.loadingDialogConfiguration);
             try
             {
                AppData.Buttontapped = true;
                var scrollItem = sender as Image;
                // AutomationId carries the item position and TabIndex the item index; AutomationId
                // "3" gives currentIndex 3 and currentstepsIndex 2. If the sender is not an Image,
                // scrollItem is null and the catch takes over.
                int currentIndex = Convert.ToInt32(scrollItem.AutomationId);
                int indexid = Convert.ToInt32(scrollItem.TabIndex);


                currentstepsIndex = currentIndex - 1;
                index = indexid;

                // Flips visiable on the tapped item, using ind from before the lookup below
                // refreshes it.
                if (AppData.OperatorRoundExecutionList[ind].items[currentIndex].visiable == true)
                {
                    AppData.OperatorRoundExecutionList[ind].items[currentIndex].visiable = false;
                }
                else
                {
                    AppData.OperatorRoundExecutionList[ind].items[currentIndex].visiable = true;
                }

                _expandedGroups = new ObservableCollection<OperatorRoundExecutionModel>();

                // Repeats the constructor's lookup so the labels and ind follow the current
                // selection.
                opRoundExecution = AppData.OperatorRoundExecutionList.Where(s => s.round.id == AppData.selectedOPId && s.round.location == AppData.selectedORlocation).FirstOrDefault();
                var a = AppData.OperatorRoundExecutionList.IndexOf(opRoundExecution);
                ind = a;
                Title = "Operator Rounds";
                labeltitle.Text = opRoundExecution.round.title;
                Location.Text = Convert.ToDateTime(opRoundExecution.round.roundDueDate).ToLocalTime().ToString();

                var items = AppData.OperatorRoundExecutionList[ind].items.Count;
                for (int i = 0; i < AppData.OperatorRoundExecutionList[ind].items.Count; i++)
                {
                    // itemType is cleared before the null check, so the check passes for every
                    // converted item.
                    if (AppData.OperatorRoundExecutionList[ind].items[i].itemType == "Other")
                    {
                        AppData.OperatorRoundExecutionList[ind].items[i].itemType = "";
                        if (AppData.OperatorRoundExecutionList[ind].items[i].itemType != null)
                        {
                            
                            AppData.OperatorRoundExecutionList[ind].items[i].itemtagLabel = "Section Title:" + AppData.OperatorRoundExecutionList[ind].items[i].areaName;
                            rview.ItemsSource = AppData.OperatorRoundExecutionList[ind].items;
                        }
                        
                    }
                }

                // Setting an empty collection first means rview receives a new source on each tap
                // before it is rebound to the item list with the toggled flag.
                rview.ItemsSource = _expandedGroups;
                rview.ItemsSource = AppData.OperatorRoundExecutionList[ind].items;
             }
             catch (Exception ex)
             {
                
             }
            finally
            {
                await progressDialog.DismissAsync();
            }
        }
       
        

        public async void SavebuttonTapped(object sender, EventArgs e)
        {
            try
            {
                // completed is set just before it is tested, so the save branch runs on every tap.
                completed = true;
                AppData.ORCompletebuttontapped = true;
                if (completed == true)
                {
                    // An execution with no id, or one that shares its round's id, gets a new GUID,
                    // so it is stored as its own document rather than over the round document.
                    if (opRoundExecution.id == null || opRoundExecution.id == opRoundExecution.round.id)
                    {
                        opRoundExecution.id = Guid.NewGuid().ToString();
                    }
                    for (int i = 0; i < opRoundExecution.items.Count; i++)
                    {
                        // Maps display names to stored names: "Condenser" to
                        // "EvaporativeCondenser", "Heat Exchanger" to "HeatExchanger", "Air
                        // Handler" to "AirHandler". Any other name is kept unchanged.
                        var hh = opRoundExecution.items[i].equipmentName == "Condenser" ? "EvaporativeCondenser" : opRoundExecution.items[i].equipmentName == "Heat Exchanger" ? "HeatExchanger" : opRoundExecution.items[i].equipmentName == "Air Handler" ? "AirHandler" : opRoundExecution.items[i].equipmentName; ;
 
                        opRoundExecution.items[i].equipmentName = hh;
                    }


                    using (var document = CouchbaseReplicator.database.GetDocument(opRoundExecution.round.id))
                    {
                       
                        using (var mutableDocument = document.ToMutable())
                        {
                            var roundItems = MutableDocumentitemlist(opRoundExecution.round);
                            var Type = roundItems.GetString("currentExecutionDocumentId");
                            // The first save writes this execution's id into the round document as
                            // currentExecutionDocumentId. Later saves adopt the stored id instead,
                            // so repeated saves of the round reuse one execution document.
                            if (Type == "")
                            {
                                mutableDocument.SetString("currentExecutionDocumentId", opRoundExecution.id);
                                opRoundExecution.round.currentExecutionDocumentId = opRoundExecution.id;
                                CouchbaseReplicator.database.Save(mutableDocument);
                            }
                            else
                            {
                                opRoundExecution.id = Type;
                            }

                        }
                    }
                    // Every save through this handler marks the execution "Partial".
                    opRoundExecution.status = "Partial";
                    // A past-due round gets no new entry in executed. Otherwise the entry records
                    // the due date, execution id and round id.
                    if (opRoundExecution.isPastDueRound == false)
                    {
                        opRoundExecution.round.executed.Add(new operatorRoundStatus
                        {
                            pastExecutionDate = opRoundExecution.round.roundDueDate,
                            executionId = opRoundExecution.id.ToString(),
                            roundId = opRoundExecution.round.roundId
                        });
                    }
                    AppData.OperatorRoundExecutionList[ind].round.completedRounds.Add(opRoundExecution.id);
                    // UTC time in a fixed invariant format with milliseconds and a trailing Z,
                    // independent of device culture.
                    opRoundExecution.executionDatetime = DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ", CultureInfo.InvariantCulture);
                    opRoundExecution.channels = opRoundExecution.round.personResponsibleIds;
                    opRoundExecution.executedBy = userid;
                    opRoundExecution.previousRoundExecutionDatetime.Add(opRoundExecution.executionDatetime);
                    // The Add just above gives the list at least one element, so index 0 exists.
                    var date = Convert.ToDateTime(opRoundExecution.previousRoundExecutionDatetime[0]).ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ", CultureInfo.InvariantCulture);
                    opRoundExecution.dateCreated = DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ", CultureInfo.InvariantCulture);

                    

                    // The execution is saved under opRoundExecution.id, which was settled above.
                    var doc = CreateDocument(opRoundExecution.id, opRoundExecution);
                    CouchbaseReplicator.database.Save(doc);
                    using (var document = CouchbaseReplicator.database.GetDocument(opRoundExecution.round.id))
                    {
                        
                        using (var mutableDocument = document.ToMutable())
                        {
                            
                            var roundItems = MutableDocumentitemlist(opRoundExecution.round);
                            var Items = roundItems.GetArray("items");
                            var completedRounds = roundItems.GetArray("completedRounds");
                            var executed = roundItems.GetArray("executed");
                            // Only the items array is written back to the round document; the
                            // round document is saved a second time here.
                            mutableDocument.SetArray("items", Items);
                            CouchbaseReplicator.database.Save(mutableDocument);
                        }
                    }
                   // Leaves the page only after both saves succeed. Any exception skips this and
                   // shows the alert instead.
                   await this.Navigation.PopAsync();


                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", "The round could not be saved.", "OK");
            }
        }

        
    }
}
