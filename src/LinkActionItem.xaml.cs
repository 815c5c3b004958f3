/*
 * Runs a page that creates one action item record and saves it as a document in the local
 * Couchbase Lite database. The constructor keeps the task context and calls BindNewModelToContext,
 * which fills the picker lists through GetUserNameWithEmailAndUserId. It then binds a fresh
 * ActionItemTrackingModel; OnAppearing runs the same binding again. The picker and text handlers
 * call validation, which is the only place that enables the save button. Handle_Clicked then
 * completes the bound model, converts it with CreateActionItemDocument, saves it and pops the
 * page. Picker positions are tied to the shared AppData.ListUsernames and AppData.ListUserID
 * lists, so those lists must stay index-aligned.
 */
using System;
using System.Collections.Generic;
using XF.Material.Forms.UI.Dialogs;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Couchbase.Lite;
using Couchbase.Lite.Query;
using Plugin.Connectivity;
using ZalmeDex.Views;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LinkActionItem : ContentPage
    {
        /// <summary>
        /// Replaced in the constructor by the round in AppData.OperatorRoundExecutionList that
        /// matches the selected round id and location.
        /// </summary>
        OperatorRoundExecutionModel opRoundExecution = new OperatorRoundExecutionModel();
        /// <summary>
        /// Position of the selected round in AppData.OperatorRoundExecutionList. It is -1 when no
        /// round matches, and it is used to index that list on the OperatorRound save path.
        /// </summary>
        public int ind;
        /// <summary>
        /// Id of the chosen accountable user, taken from AppData.ListUserID at the picker's index.
        /// </summary>
        string person_Accountable = "";
        string person_Responsible = "";
        /// <summary>
        /// Display string of the chosen accountable user, taken from AppData.ListUsernames at the
        /// same index. It is saved as accoutableuser.
        /// </summary>
        string person_A = "";
        string person_R = "";
        ActionItemTrackingModel ActionItem = new ActionItemTrackingModel();
        int itemid;
        int indexid;
        /// <summary>
        /// Name of the form "AI-{TaskID}-{Step}", built on binding. Handle_Clicked deletes stored
        /// items that carry this exact name before it saves.
        /// </summary>
        String actionnameid = "";
        String actionname_ID = "";

        string type_name = "";
        string facilityName = "";
        string userid = "";
        string facility_id = "";
        string company_Id = "";
        string TaskID = "";
        string TypeName = "";

        /// <summary>
        /// Background text and reference text are filled only when the type is not "OperatorRound";
        /// otherwise they stay empty.
        /// </summary>
        string Backgrounddata = "";
        string CompanyIdToSave = "";


        string Referencetext = "";
        List<string> facilityidList = new List<string>();
        List<string> facilityNameList = new List<string>();
        int Step;
        int Index;
        string Requestortext;
        string equipmentTag="";
        private string facility_idTosave = "";

        /// <summary>
        /// Keeps the caller's task context in fields, then binds the model. The save button starts
        /// disabled and grey until validation passes.
        /// </summary>
        public LinkActionItem(string taskId,int step, string typename, int index,string step1, string companyId, string equpitemTag,string FacilityId)
        {
            opRoundExecution = AppData.OperatorRoundExecutionList.Where(s => s.round.id == AppData.selectedOPId && s.round.location == AppData.selectedORlocation).FirstOrDefault();
            int idx = AppData.OperatorRoundExecutionList.IndexOf(opRoundExecution);
            this.ind = idx;
            InitializeComponent();
            this.Title = "Add Action Item";
            save.IsEnabled = false;
            save.BackgroundColor = Color.Silver;
            TaskID = taskId;
            Step = step;
            TypeName = typename;
            Index = index;
            CompanyIdToSave = companyId;
            equipmentTag = equpitemTag;
            facility_idTosave = FacilityId;

            // Example: taskId "T7" with equipment tag "P1" gives the reference "T7 (P1)".
            if (TypeName != "OperatorRound")
            {
                Backgrounddata = step1;
                Referencetext = taskId + " (" + equipmentTag + ")";
            }

            

            //get facility name
            if (AppData.facilitydata != null && AppData.facilitydata.Count > 0)
            {
                facility_idTosave = FacilityId;
                // Looks up the facility's display name; BindNewModelToContext looks it up again
                // the same way.
                facilityName = AppData.facilitydata.Where(x => x.id == facility_idTosave).FirstOrDefault().name;
            }
            BindNewModelToContext();
        }

        /// <summary>
        /// Builds the list of selectable users and stores it in AppData. It returns the distinct
        /// display strings, the login user's full name and the login user's id. A non-empty faid
        /// filters candidates by that one facility; an empty faid filters by the company-facility
        /// pairs of the logged-in user.
        /// </summary>
        public Tuple<List<string>,string,string> GetUserNameWithEmailAndUserId(string faid)
        {
            List<facilityCompany> listfcid = new List<facilityCompany>();
            List<string> cid = new List<string>();
            List<string> fid = new List<string>();
            List<string> useremailList = new List<string>();

            string FullName = string.Empty;
            string loginuserFullName = string.Empty;
            string loginuserid = string.Empty;

            List<string> userNames = new List<string>();
            List<string> userEmail = new List<string>();
            LoginInfoDataAccess db = new LoginInfoDataAccess();
            try
            {
                // Reads the stored login record; its username is matched against
                // AppData.RegisterUser to find the logged-in user.
                var loginUserdate = db.GetLoginInfo();

                if (AppData.RegisterUser.Count > 0 && loginUserdate != null)
                {
                    

                    var loginUser = AppData.RegisterUser.Where(s => s.UserName == loginUserdate.username).FirstOrDefault();
                    if (loginUser != null)
                    {
                        // The shared lists are reset whenever the login user is found, even if no
                        // candidates are then collected.
                        AppData.ListUserNames = new List<string>();
                        AppData.ListUserID = new List<string>();
                        AppData.ListUsernames = new List<string>();

                        if (loginUser.RoleName != "Contract User")
                        {
                            if (!String.IsNullOrEmpty(loginUser.CompanyId))
                            {
                                cid.Add(loginUser.CompanyId.ToString());
                            }
                            // A user without a facility is paired with every facility in
                            // AppData.facilitydata. Example: company C with facilities F1 and F2
                            // gives the pairs (C,F1) and (C,F2). With no CompanyId, cid stays
                            // empty and no pairs are made.
                            if (!String.IsNullOrEmpty(loginUser.FacilityId))
                            {
                                fid.Add(loginUser.FacilityId.ToString());
                            }
                            else
                            {
                                foreach (var facproleg in AppData.facilitydata)
                                {
                                    fid.Add(facproleg.id);
                                }
                            }
                            // Prefers the registered user's Id and falls back to the userid stored
                            // with the login record.
                            if (!string.IsNullOrEmpty(loginUser.Id))
                            {
                                loginuserid = loginUser.Id;
                            }
                            else
                            {
                                loginuserid = loginUserdate.userid;

                            }

                            foreach (var c_id in cid)
                            {
                                foreach (var f_id in fid)
                                {
                                    var fcid = new facilityCompany()
                                    {
                                        CompanyId = c_id,
                                        facilityid = f_id
                                    };

                                    listfcid.Add(fcid);
                                }
                            }

                        }
                        else if (loginUser.RoleName == "Contract User")
                        {
                            // Contract users get one pair per contractor entry that has both a
                            // company and a facility.
                            foreach (var l in loginUser.registeredcontractordata)
                            {
                                if (!String.IsNullOrEmpty(l.CompanyId) && !String.IsNullOrEmpty(l.FacilityId))
                                {                                    
                                    var fcid = new facilityCompany()
                                    {
                                        CompanyId = l.CompanyId,
                                        facilityid = l.FacilityId
                                    };

                                    listfcid.Add(fcid);
                                }
                            }

                            if (!string.IsNullOrEmpty(loginUser.Id))
                            {
                                loginuserid = loginUser.Id;
                            }
                            else
                            {
                                loginuserid = loginUserdate.userid;
                            }
                        }

                        FullName = loginUser.FirstName + " " + loginUser.LastName;                        
                    }

                    // Distinct uses facilityCompany's own equality, so duplicate pairs collapse
                    // only if that type compares by value.
                    var distinctList = listfcid.Distinct().ToList();

                    if (!string.IsNullOrEmpty(faid) && faid != "")
                    {
                        foreach (var reg in AppData.RegisterUser)
                        {                            
                            if (reg.RoleName != "Contract User")
                            {
                                // A non-contract user qualifies when their own facility matches
                                // and they have at least one unit.
                                if (reg.FacilityId == faid && reg.units.Count > 0)
                                {
                                    string FullNames = reg.FirstName + " " + reg.LastName + " " + "(" + reg.Email + ")";
                                    useremailList.Add(FullNames);
                                    userNames.Add(reg.Id);
                                    userEmail.Add(reg.UserName);
                                }
                            }
                            else
                            {
                                // A contract user qualifies once for each matching contractor
                                // entry, so they can be added several times; the later Distinct
                                // collapses the repeats.
                                foreach (var rdr in reg.registeredcontractordata)
                                {
                                    if (rdr.FacilityId == faid && rdr.units.Count > 0)
                                    {
                                        string FullNames = reg.FirstName + " " + reg.LastName + " " + "(" + reg.Email + ")";
                                        useremailList.Add(FullNames);
                                        userNames.Add(reg.Id);
                                        userEmail.Add(reg.UserName);
                                    }
                                }
                            }
                            
                        }

                       
                    }
                    else
                    {
                        // Same filter as above, but each candidate must match both the company and
                        // the facility of one of the login user's pairs.
                        foreach (var d_fcid in distinctList)
                        {
                            foreach (var reg in AppData.RegisterUser)
                            {                                
                                if (reg.RoleName != "Contract User")
                                {
                                    if (reg.CompanyId == d_fcid.CompanyId && reg.FacilityId == d_fcid.facilityid && reg.units.Count > 0)
                                    {
                                        string FullNames = reg.FirstName + " " + reg.LastName + " " + "(" + reg.Email + ")";
                                        useremailList.Add(FullNames);
                                        userNames.Add(reg.Id);
                                        userEmail.Add(reg.UserName);
                                    }
                                }
                                else
                                {
                                    foreach (var rdr in reg.registeredcontractordata)
                                    {
                                        if (rdr.CompanyId == d_fcid.CompanyId && rdr.FacilityId == d_fcid.facilityid && rdr.units.Count > 0)
                                        {
                                            string FullNames = reg.FirstName + " " + reg.LastName + " " + "(" + reg.Email + ")";
                                            useremailList.Add(FullNames);
                                            userNames.Add(reg.Id);
                                            userEmail.Add(reg.UserName);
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

            }
            
            // Runs even after a swallowed exception, so AppData receives whatever was collected
            // before the failure.
            AppData.ListUserNames = useremailList.Distinct().ToList();
            // Each distinct display string maps to the id stored at its first position in
            // useremailList. Example: names [A, B, A] with ids [1, 2, 1] give ids [1, 2], so
            // ListUserID lines up index for index with ListUserNames.
            AppData.ListUserID = AppData.ListUserNames.Select(n => userNames[useremailList.IndexOf(n)]).ToList();

            // FullName and loginuserid stay empty when no registered user matches the login
            // record.
            return new Tuple<List<string>,string,string>(useremailList.Distinct().ToList(),FullName,loginuserid);
        }
                
        /// <summary>
        /// Replaces the page's BindingContext with a new model, so any earlier unsaved model is
        /// discarded; it runs from the constructor and on every appearance.
        /// </summary>
        private void BindNewModelToContext()
        {
            try
            {
                Tuple<List<string>,string,string> gauenu = GetUserNameWithEmailAndUserId("");


                // Keeps the previous facility name when the facility data is missing or has no
                // entry with that id.
                facilityName = AppData.facilitydata?.Where(x => x.id == facility_idTosave).FirstOrDefault()?.name ?? facilityName;
                var model = new ActionItemTrackingModel();
                // Example: TaskID "T7" and Step 3 give "AI-T7-3". The name is stored both on the
                // model and in the field that Handle_Clicked uses to delete matching items.
                model.actionnameid = "AI-" + TaskID + "-" + Convert.ToString(Step);
                actionnameid = "AI-" + TaskID + "-" + Convert.ToString(Step);
                // At this point the users come from the pickers' Title text; Handle_Clicked
                // overwrites both with the selected display strings.
                model.accoutableuser = papicker.Title;
                model.responsibleuser = prpicker.Title;
                model.background = Backgrounddata;
                model.refrenceno = Referencetext;
                model.companyid = CompanyIdToSave;
                model.facilityid = facility_idTosave;                              
                model.facilityname = facilityName;
                if (!string.IsNullOrEmpty(gauenu.Item2))
                {
                    model.UserName = gauenu.Item2;
                }
                // The pickers are re-sourced only when at least one user was found; otherwise they
                // keep their earlier items.
                if (gauenu.Item1.Count>0)
                {
                    AppData.ListUsernames = new List<string>();
                    AppData.ListUsernames = gauenu.Item1;

                    // Both pickers share the same list instance, which lets validation compare
                    // their selections and lets the selection handlers index ListUserID.
                    papicker.ItemsSource = AppData.ListUsernames;
                    prpicker.ItemsSource = AppData.ListUsernames;
                }

                type_name = TypeName;
                itemid = Step;
                indexid = Index;


                BindingContext = model;
            }
            catch (Exception ex)
            {

            }
        }
    

        /// <summary>
        /// on page appearing check internet connection & bind data
        /// </summary>

        protected override void OnAppearing()
        {
            base.OnAppearing();
            BindNewModelToContext();
            // The "test" element is shown only while the device has no connection.
            if (CrossConnectivity.Current.IsConnected)
            {
                test.IsVisible = false;
            }
            else
            {
                test.IsVisible = true;
            }
            // Subscribes for connection changes while the page is visible; OnDisappearing removes
            // this subscription, so each appearance holds a single handler.
            Xamarin.Forms.MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", async (sender) =>
            {
                // A loading dialog covers the reconnect work and is dismissed after the try/catch,
                // so it closes even when a step throws.
                var ind = await XF.Material.Forms.UI.Dialogs.MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", configuration: AppData.loadingDialogConfiguration);
                try
                {
                    LoginInfoDataAccess db = new LoginInfoDataAccess();
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        test.IsVisible = false;
                        // For a replication status of "Stopped", "Offline" or "Error", the
                        // replicator is restarted with the stored credentials, and AppData.sgurl
                        // is set from the login record first.
                        if (AppData.ReplicationStatus == "Stopped")
                        {
                            var data = db.GetLoginInfo();
                            if (data != null)
                            {
                                AppData.sgurl = data.sgurl;
                                CouchbaseReplicator.startCBReplicator(data.username, data.password);
                            }
                        }
                        if (AppData.ReplicationStatus == "Offline")
                        {
                            var data = db.GetLoginInfo();
                            if (data != null)
                            {
                                AppData.sgurl = data.sgurl;
                                CouchbaseReplicator.startCBReplicator(data.username, data.password);
                            }
                        }
                        if (AppData.ReplicationStatus == "Error")
                        {
                            var data = db.GetLoginInfo();
                            if (data != null)
                            {
                                AppData.sgurl = data.sgurl;
                                CouchbaseReplicator.startCBReplicator(data.username, data.password);
                            }
                        }
                    }
                    else
                    {
                        test.IsVisible = true;
                    }
                }
                catch (Exception e)
                {
                }

                await ind.DismissAsync();
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Must pair with the Subscribe in OnAppearing; without it the handler could keep
            // firing after the page is gone.
            Xamarin.Forms.MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
        }

        /// <summary>
        /// Add action item
        /// </summary>
        private void Handle_Clicked(object sender, EventArgs e)
        {
            // Selects every stored action item document so that earlier copies with the same
            // actionnameid can be removed.
            var query = QueryBuilder.Select(SelectResult.All())
               .From(DataSource.Database(CouchbaseReplicator.database))
               .Where(Expression.Property("documentType").EqualTo(Expression.String("Action Item Tracking")));

            try
            {
                foreach (var result in query.Execute().AllResults())
                {
                    // Results are keyed by the database name, and the fields read here are
                    // property names written by CreateActionItemDocument.
                    var name = result[CouchbaseReplicator.dbName].Dictionary.GetString("actionnameid");
                    var id1 = result[CouchbaseReplicator.dbName].Dictionary.GetString("id");
                    var doc = CouchbaseReplicator.database.GetDocument(id1);

                    // Compares against the field built on binding, so only items saved under the
                    // "AI-{TaskID}-{Step}" form are deleted; the OperatorRound path saves under a
                    // different name.
                    if (name == actionnameid)
                    {
                        CouchbaseReplicator.database.Delete(doc);
                    }
                }

                MainPage Initmainpage = new MainPage();
                Initmainpage.getUsersData();

                // Takes the creator's id, company and facility from the registered user whose
                // UserName equals AppData.Username. If several match, the last one wins; if none
                // match, createdBy stays empty.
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

                var model = (ActionItemTrackingModel)BindingContext;
                model.id = Guid.NewGuid().ToString();
                model.actionitem = txtactionitem.Text;
                model.background = txtbackground.Text;
                // Both picker dates are stored as "MM/dd/yyyy hh:mm:ss" text in the invariant
                // culture.
                string da = txtDateA.Date.ToString("MM/dd/yyyy hh:mm:ss",
                                          System.Globalization.CultureInfo.InvariantCulture);
                string dt = txtDateT.Date.ToString("MM/dd/yyyy hh:mm:ss",
                                         System.Globalization.CultureInfo.InvariantCulture);
                model.accoutableuser = person_A;
                model.responsibleuser = person_R;
                model.assigneddate = da;
                model.targetdate = dt;

                // The target date and the current time go through the same format, parse and
                // ToLocalTime steps, so the two are compared on calendar day only.
                var t = DateTime.ParseExact(model.targetdate, "MM/dd/yyyy hh:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                DateTime targetdate = t.ToLocalTime();
                var d1 = DateTime.Now;

                var d = DateTime.ParseExact(d1.ToString("MM/dd/yyyy hh:mm:ss",
                                         System.Globalization.CultureInfo.InvariantCulture), "MM/dd/yyyy hh:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                DateTime date1 = d.ToLocalTime();

                // Example: a target date of yesterday gives "Overdue", while today or any later
                // day gives "Open".
                if (targetdate.Date < date1.Date)
                {
                    model.status = "Overdue";
                }
                else
                {
                    model.status = "Open";
                }
                // OperatorRound items are named "Other" and get their own fixed type id; every
                // other type is named "WO" and takes the page's facility and company.
                if (type_name == "OperatorRound")
                {
                    model.actionname = "Other";
                    model.actiontypeid = "17031d13-a15c-431a-aba6-e4fca801989a";
                    int idx1 = itemid + 1;

                    // The index and the one-based item number are joined with no separator.
                    // Example: round id R5, indexid 2 and itemid 0 give "AI-R5-21".
                    model.actionnameid = "AI-" + AppData.OperatorRoundExecutionList[ind].round.roundId + "-" + indexid.ToString() + (idx1);
                    model.createdBy = userid;
                    model.dateCreated = DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ",
                             System.Globalization.CultureInfo.InvariantCulture);
                }
                else
                {
                    model.actionname = "WO";
                    model.actiontypeid = "e5370682-3d24-4af9-bc44-91c46abce4ad";
                    model.actionnameid = actionnameid;

                    model.facilityname = facilityName;
                    model.facilityid = facility_idTosave;
                    model.companyid = CompanyIdToSave;
                    model.createdBy = userid;
                    model.dateCreated = DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ",
                             System.Globalization.CultureInfo.InvariantCulture);
                }
                // These ids come from the picker handlers, while the display strings above come
                // from the same index in ListUsernames.
                model.accountableuserId = person_Accountable;
                model.responsibleuserId = person_Responsible;
                model.isDeleted = false;
                // A fixed default timestamp is written because the record is not deleted.
                model.dateDeleted = "0001-01-01T00:00:00";
                model.refrenceno = txtReference.Text;
                model.completiondate = DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ",
                         System.Globalization.CultureInfo.InvariantCulture);
                // Converts the model's public properties into document fields, keyed by the new
                // Guid id.
                MutableDocument document = CreateActionItemDocument(model);

                CouchbaseReplicator.database.Save(document);
                // Flag set for other pages after a successful save.
                AppData.submitactionitem = true;
                if (type_name == "OperatorRound")
                {
                    int idx = itemid + 1;
                    // Records the same generated name on the round item, so the round's data
                    // references the saved action item.
                    AppData.OperatorRoundExecutionList[ind].items[indexid].items[itemid].actionItems.Add("AI-" + AppData.OperatorRoundExecutionList[ind].round.roundId + "-" + indexid.ToString() + (idx));
                    for (int i = 0; i < AppData.OperatorRoundExecutionList[ind].items[indexid].items.Count; i++)
                    {
                        for (int j = 0; j < AppData.OperatorRoundExecutionList[ind].items[indexid].items[i].actionItems.Count; j++)
                        {
                            AppData.OperatorRoundExecutionList[ind].items[indexid].items[itemid].actionItem = AppData.OperatorRoundExecutionList[ind].items[indexid].items[itemid].actionItems[j];
                            break;
                        }
                    }
                }
                // Leaves the page only on success. Any exception shows the alert instead and keeps
                // the page open, with the earlier deletions already applied.
                Navigation.PopAsync();

            }
            catch (Exception ex)
            {
                DisplayAlert("Alert", "The action item could not be saved.", "OK");
            }
        }

        /// <summary>
        /// Returns null for null input. Otherwise it copies every public property by reflection
        /// into a dictionary keyed by property name, so renaming a model property renames the
        /// stored field that queries such as the one in Handle_Clicked read.
        /// </summary>
        public static MutableDocument CreateActionItemDocument(ActionItemTrackingModel data)
        {

            if(data==null)
            {
                return null;
            }
            var dataToProperties = new Dictionary<String, Object>();
            foreach (var propertyInfo in data.GetType().GetProperties())
            {
                dataToProperties[propertyInfo.Name] = propertyInfo.GetValue(data);
            }


            // The document id is the model's id, so a given model id maps to a single document.
            return new MutableDocument(data.id, dataToProperties);
           
        }

        /// <summary>
        /// Accountable picker handler. A SelectedIndex of -1 makes the list lookup throw, which is
        /// swallowed and leaves the previous selection values in place.
        /// </summary>
        private void Handle_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                var index = (sender as Picker).SelectedIndex;
                person_Accountable = AppData.ListUserID[index];
                person_A = AppData.ListUsernames[index];

                validation();
            }
            catch(Exception ex)
            {

            }
        }

        /// <summary>
        /// Responsible picker handler; it works like the accountable one but fills the responsible
        /// id and display string.
        /// </summary>
        private void Handle_SelectedIndexChanged_1(object sender, EventArgs e)
        {
            try
            {
                var index = (sender as Picker).SelectedIndex;
                person_Responsible = AppData.ListUserID[index];
                person_R = AppData.ListUsernames[index];

                validation();
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Re-checks the form whenever text entry in the bound field completes.
        /// </summary>
        private void Handle_Completed(object sender, EventArgs e)
        {
            try
            {
                validation();
            }
            catch (Exception ex)
            {

            }
        }
        private void Handle_Completed_1(object sender, EventArgs e)
        {
            try
            {
                validation();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Refills both pickers with users of one facility. When none qualify, the pickers keep
        /// their current items.
        /// </summary>
        public void getUserNames(string facility_id)
        {
            try
            {
                Tuple<List<string>, string, string> gauenu = GetUserNameWithEmailAndUserId(facility_id);
                if (gauenu.Item1.Count > 0)
                {
                    AppData.ListUsernames = new List<string>();
                    AppData.ListUsernames = gauenu.Item1;

                    papicker.ItemsSource = AppData.ListUsernames;
                    prpicker.ItemsSource = AppData.ListUsernames;
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// The checks run in order: a missing text or selection disables save, then equal
        /// selections disable it and warn, and only otherwise is save enabled.
        /// </summary>
        private void validation()
        {
            if (string.IsNullOrEmpty(txtactionitem.Text) || string.IsNullOrEmpty(txtbackground.Text) || papicker.SelectedItem == null || prpicker.SelectedItem == null)
            {
                save.IsEnabled = false;
                save.BackgroundColor = Color.Silver;
            }
            else if (papicker.SelectedItem == prpicker.SelectedItem)
            {
                save.IsEnabled = false;
                save.BackgroundColor = Color.Silver;

                DisplayAlert("Alert", "Accountable person cannot be same as Responsible person.", "OK");
            }
            else if (string.IsNullOrEmpty(txtactionitem.Text) || string.IsNullOrEmpty(txtbackground.Text))
            {
                save.IsEnabled = false;
                save.BackgroundColor = Color.Silver;
            }
            else
            {
                save.IsEnabled = true;
                save.BackgroundColor = Color.FromHex("5CB85C");
            }
        }

    }
}
