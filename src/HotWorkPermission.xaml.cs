using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Couchbase.Lite.Query;
using Xamarin.Forms;
using XLabs.Forms.Controls;

namespace ZalmeDex
{
    public partial class HotWorkPermission : ContentPage
    {
        string personResponsibleId = "",maintenanceManagerId="", personName="",managerName="",userid="",facility_id="",company_Id="";
        public string[] checklistsource = { "Yes        ", "No          ", "N/A         " };
        Label label_Rememberme;
        Xamarin.Forms.Button button = new Xamarin.Forms.Button();
        Xamarin.Forms.Button radiobutton = new Xamarin.Forms.Button();
        private List<UserModel> companyresult;
        private object resultforprocess;
        private Tuple<List<string>, string, string> tuple1;
        public object FinalResult
        {
            get;
            private set;
        }

        public HotWorkPermission()
        {
            InitializeComponent();
            Title = "Create Hot Work Permit";
            btnCompleted.IsEnabled = false;
            btnCompleted.BackgroundColor = Color.Silver;
            ((Entry)txtLELReading).Keyboard = Keyboard.Numeric;

            var query = QueryBuilder.Select(SelectResult.All(), SelectResult.Expression(Couchbase.Lite.Query.Meta.ID))
                .From(Couchbase.Lite.Query.DataSource.Database(CouchbaseReplicator.database))
                .Where(Couchbase.Lite.Query.Expression.Property("documentType").EqualTo(Couchbase.Lite.Query.Expression.String("PandID")));
     
                try {
                    var responses = query.Execute().AllResults();
                    AppData.Username_list = new List<string>();
                    MainPage main = new MainPage();
                    main.getUsersData();
                    AppData.HotWorkPermit.Clear();
                    for (int i = 0; i < AppData.RegisterUser.Count; i++)
                    {
                        if (AppData.Username == AppData.RegisterUser[i].UserName)
                        {
                            AppData.HotWorkPermit.Add(new HotWorkModel()
                            {
                                companyId =AppData.RegisterUser[i].CompanyId,
                                facilityId = AppData.Facilityid,
                                answerAreaGasTest = "2",
                                answerEquipmentDepressEvacPurged = "2",
                                answerLinesDissconBlindBlockedBled = "2",
                                answerEquipmentIsolatedTaggedLocked = "2",
                                answerCanEquipmentTakenAwayFromOthers = "2",
                                answerSourcesOfCombustionProtected = "2",
                                answerSurroundingConditionsAdaquate = "2",
                                answerCareTakenToCollectSparks = "2",
                                answerEstinguishersAvailable = "2",
                                answerFRCRequired = "2",
                                answerFireDetectionMonitorsBypassed = "2",
                                answerContinuousGasMonitoringRequired = "2",
                                answerPersonalConcornedNotified = "2",
                                answerFirePreventionProtectionImplemented = "2"
                            });
                            userid = AppData.RegisterUser[i].Id;
                            company_Id = AppData.RegisterUser[i].CompanyId;
                            facility_id = AppData.Facilityid;
                        }
                    }

                ansPicker.ItemsSource = checklistsource;
                ansPicker1.ItemsSource = checklistsource;
                ansPicker2.ItemsSource = checklistsource;
                ansPicker3.ItemsSource = checklistsource;
                ansPicker4.ItemsSource = checklistsource;
                ansPicker5.ItemsSource = checklistsource;
                ansPicker6.ItemsSource = checklistsource;
                ansPicker7.ItemsSource = checklistsource;
                ansPicker8.ItemsSource = checklistsource;
                ansPicker9.ItemsSource = checklistsource;
                ansPicker10.ItemsSource = checklistsource;
                ansPicker11.ItemsSource = checklistsource;
                ansPicker12.ItemsSource = checklistsource;
                ansPicker13.ItemsSource = checklistsource;

                ansPicker.SelectedIndex = 2;
                ansPicker1.SelectedIndex = 2;
                ansPicker2.SelectedIndex = 2;
                ansPicker3.SelectedIndex = 2;
                ansPicker4.SelectedIndex = 2;
                ansPicker5.SelectedIndex = 2;
                ansPicker6.SelectedIndex = 2;
                ansPicker7.SelectedIndex = 2;
                ansPicker8.SelectedIndex = 2;
                ansPicker9.SelectedIndex = 2;
                ansPicker10.SelectedIndex = 2;
                ansPicker11.SelectedIndex = 2;
                ansPicker12.SelectedIndex = 2;
                ansPicker13.SelectedIndex = 2;

                tuple1 = GetUserNameWithEmailAndUserId(AppData.Facilityid);
                if (tuple1.Item1.Count > 0)
                {
                    AppData.ListUsernames = new List<string>();
                    AppData.ListUsernames = tuple1.Item1;
                    label_person_name.ItemsSource = AppData.ListUsernames;
                    label_Manager_name.ItemsSource = AppData.ListUsernames;
                }
                txtFacility.IsEnabled = false;
                txtFacility.Text = AppData.Facilityname;
                ansPicker.CheckedChanged += ansPicker_CheckedChanged;
                ansPicker1.CheckedChanged += ansPicker_CheckedChanged;
                ansPicker2.CheckedChanged += ansPicker_CheckedChanged;
                ansPicker3.CheckedChanged += ansPicker_CheckedChanged;
                ansPicker4.CheckedChanged += ansPicker_CheckedChanged;
                ansPicker5.CheckedChanged += ansPicker_CheckedChanged;
                ansPicker6.CheckedChanged += ansPicker_CheckedChanged;
                ansPicker7.CheckedChanged += ansPicker_CheckedChanged;
                ansPicker8.CheckedChanged += ansPicker_CheckedChanged;
                ansPicker9.CheckedChanged += ansPicker_CheckedChanged;
                ansPicker10.CheckedChanged += ansPicker_CheckedChanged;
                ansPicker11.CheckedChanged += ansPicker_CheckedChanged;
                ansPicker12.CheckedChanged += ansPicker_CheckedChanged;
                ansPicker13.CheckedChanged += ansPicker_CheckedChanged;
                txtstime.Time = DateTime.Now.TimeOfDay;
                txtetime.Time = DateTime.Now.TimeOfDay;
            }
            catch (Exception e)
            {

            }
        }
        public Tuple<List<string>, string, string> GetUserNameWithEmailAndUserId(string faid)
        {
            List<facilityCompany> listFacilityCompany = new List<facilityCompany>();
            List<string> complist = new List<string>();
            List<string> faclist = new List<string>();
            List<string> usernamelist = new List<string>();
            string myJson = string.Empty;
            string name = string.Empty;
            string userid = string.Empty;
            List<string> listuserid = new List<string>();
            List<string> listusername = new List<string>();
            LoginInfoDataAccess login = new LoginInfoDataAccess();
            try
            {
                LoginInfo loginInfo = login.GetLoginInfo();
                if (AppData.RegisterUser.Count > 0 && loginInfo != null)
                {
                    var userdata = AppData.RegisterUser.Where(s => s.UserName == loginInfo.username).FirstOrDefault();
                    if (userdata != null)
                    {
                        AppData.ListUserNames = new List<string>();
                        AppData.ListUserID = new List<string>();
                        AppData.ListUsernames = new List<string>();
                        if (userdata.RoleName != "Contract User")
                        {
                            if (!string.IsNullOrEmpty(userdata.CompanyId))
                            {
                                complist.Add(userdata.CompanyId.ToString());
                            }
                            if (!string.IsNullOrEmpty(userdata.FacilityId))
                            {
                                faclist.Add(userdata.FacilityId.ToString());
                            }
                            else
                            {
                                foreach (var item in AppData.facilitydata)
                                {
                                    faclist.Add(item.id);
                                }
                            }
                            if (!string.IsNullOrEmpty(userdata.Id))
                            {
                                userid = userdata.Id;
                            }
                            else
                            {
                                userid = loginInfo.userid;
                            }
                            foreach (var item1 in complist)
                            {
                                foreach (var item2 in faclist)
                                {
                                    facilityCompany company = new facilityCompany
                                    {
                                        CompanyId = item1,
                                        facilityid = item2
                                    };
                                    listFacilityCompany.Add(company);
                                }
                            }
                        }
                        else if (userdata.RoleName == "Contract User")
                        {
                            foreach (var item in userdata.registeredcontractordata)
                            {
                                if (!string.IsNullOrEmpty(item.CompanyId) && !string.IsNullOrEmpty(item.FacilityId))
                                {
                                    facilityCompany company = new facilityCompany
                                    {
                                        CompanyId = item.CompanyId,
                                        facilityid = item.FacilityId
                                    };
                                    listFacilityCompany.Add(company);
                                }
                            }
                            if (!string.IsNullOrEmpty(userdata.Id))
                            {
                                userid = userdata.Id;
                            }
                            else
                            {
                                userid = loginInfo.userid;
                            }
                        }
                        name = userdata.FirstName + " " + userdata.LastName;
                    }
                    List<facilityCompany> keylist = listFacilityCompany.Distinct().ToList();

                    if (!string.IsNullOrEmpty(faid) && faid != "")
                    {
                        foreach (var item3 in AppData.RegisterUser)
                        {
                            if (item3.RoleName != "Contract User")
                            {
                                if (item3.FacilityId == faid && item3.units.Count > 0)
                                {
                                    string fname = item3.FirstName + " " + item3.LastName + " (" + item3.Email + ")";
                                    usernamelist.Add(fname);
                                    listuserid.Add(item3.Id);
                                    listusername.Add(item3.UserName);
                                }
                            }
                            else
                            {
                                foreach (var item1 in item3.registeredcontractordata)
                                {
                                    if (item1.FacilityId == faid && item1.units.Count > 0)
                                    {
                                        string fname = item3.FirstName + " " + item3.LastName + " (" + item3.Email + ")";
                                        usernamelist.Add(fname);
                                        listuserid.Add(item3.Id);
                                        listusername.Add(item3.UserName);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (var item in keylist)
                        {
                            foreach (var item3 in AppData.RegisterUser)
                            {
                                if (item3.RoleName != "Contract User")
                                {
                                    if (item3.CompanyId == item.CompanyId && item3.FacilityId == item.facilityid && item3.units.Count > 0)
                                    {
                                        string fname = item3.FirstName + " " + item3.LastName + " (" + item3.Email + ")";
                                        usernamelist.Add(fname);
                                        listuserid.Add(item3.Id);
                                        listusername.Add(item3.UserName);
                                    }
                                }
                                else
                                {
                                    foreach (var item1 in item3.registeredcontractordata)
                                    {
                                        if (item1.CompanyId == item.CompanyId && item1.FacilityId == item.facilityid && item1.units.Count > 0)
                                        {
                                            string fname = item3.FirstName + " " + item3.LastName + " (" + item3.Email + ")";
                                            usernamelist.Add(fname);
                                            listuserid.Add(item3.Id);
                                            listusername.Add(item3.UserName);
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {

            }
            AppData.ListUserNames = usernamelist.Distinct().ToList();
            AppData.ListUserID = AppData.ListUserNames.Select(n => listuserid[usernamelist.IndexOf(n)]).ToList();
            return Tuple.Create(usernamelist.Distinct().ToList(), name, userid);
        }
 
        void ansPicker_CheckedChangedI(object sender, int e)
        {
            var SelectedItem = sender as XLabs.Forms.Controls.CustomRadioButton;
            if (SelectedItem == null || SelectedItem.Id == -1)
            {
                radiobutton.Image = "radiobuttonUnchecked.png";
                return;
            }
            radiobutton.Image = "radiobuttonChecked";
        }

        void ansPicker_CheckedChanged(object sender, int e)
        {

            var SelectedItem = sender as CustomRadioButton;
            if (SelectedItem != null)
            {
                var id = SelectedItem.Id;
            }
        }

        void Submit(object sender, EventArgs e)
        {
            for (int i = 0; i < AppData.HotWorkPermit.Count; i++)
            {
                HotWorkModel permit = AppData.HotWorkPermit[i];

                permit.id = Guid.NewGuid().ToString();
                permit.permitDate = txtDate.Date.ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ", CultureInfo.InvariantCulture);
                var date1 = Convert.ToDateTime(txtstime.Time.ToString());
                var date2 = Convert.ToDateTime(txtetime.Time.ToString());
                permit.startTime = date1.ToString("HH:mm", CultureInfo.InvariantCulture);
                permit.stopTime = date2.ToString("HH:mm", CultureInfo.InvariantCulture);
                permit.facilityName = AppData.Facilityname;
                permit.monitorCalibrationDate = txtCalibrationdate.Date.ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ", CultureInfo.InvariantCulture);
                permit.workArea = txteditor.Text;
                double lelReading;
                if (!double.TryParse(txtLELReading.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out lelReading) && !double.TryParse(txtLELReading.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out lelReading))
                {
                    DisplayAlert("Alert", "Please enter a valid LEL reading.", "OK");
                    return;
                }
                permit.lelReading = lelReading;
                permit.ammonia = txtAmmomia.Text;
                permit.precautionsAndLimitations = string.Empty;
                permit.deletedBy = string.Empty;
                permit.isDeleted = false;
                permit.precautionsAndLimitations = precautionsAndLimitations.Text;
                if (ansPicker.SelectedIndex.ToString() == "2")
                {
                    permit.answerAreaGasTest = "na";
                }
                else if (ansPicker.SelectedIndex.ToString() == "1")
                {
                    permit.answerAreaGasTest = "no";
                }
                if (ansPicker.SelectedIndex.ToString() == "0")
                {
                    permit.answerAreaGasTest = "yes";
                }
                if (ansPicker1.SelectedIndex.ToString() == "2")
                {
                    permit.answerEquipmentDepressEvacPurged = "na";
                }
                else if (ansPicker1.SelectedIndex.ToString() == "1")
                {
                    permit.answerEquipmentDepressEvacPurged = "no";
                }
                if (ansPicker1.SelectedIndex.ToString() == "0")
                {
                    permit.answerEquipmentDepressEvacPurged = "yes";
                }
                if (ansPicker2.SelectedIndex.ToString() == "2")
                {
                    permit.answerLinesDissconBlindBlockedBled = "na";
                }
                else if (ansPicker2.SelectedIndex.ToString() == "1")
                {
                    permit.answerLinesDissconBlindBlockedBled = "no";
                }
                if (ansPicker2.SelectedIndex.ToString() == "0")
                {
                    permit.answerLinesDissconBlindBlockedBled = "yes";
                }
                if (ansPicker3.SelectedIndex.ToString() == "2")
                {
                    permit.answerEquipmentIsolatedTaggedLocked = "na";
                }
                else if (ansPicker3.SelectedIndex.ToString() == "1")
                {
                    permit.answerEquipmentIsolatedTaggedLocked = "no";
                }
                if (ansPicker3.SelectedIndex.ToString() == "0")
                {
                    permit.answerEquipmentIsolatedTaggedLocked = "yes";
                }
                if (ansPicker4.SelectedIndex.ToString() == "2")
                {
                    permit.answerCanEquipmentTakenAwayFromOthers = "na";
                }
                else if (ansPicker4.SelectedIndex.ToString() == "1")
                {
                    permit.answerCanEquipmentTakenAwayFromOthers = "no";
                }
                if (ansPicker4.SelectedIndex.ToString() == "0")
                {
                    permit.answerCanEquipmentTakenAwayFromOthers = "yes";
                }
                if (ansPicker5.SelectedIndex.ToString() == "2")
                {
                    permit.answerSourcesOfCombustionProtected = "na";
                }
                else if (ansPicker5.SelectedIndex.ToString() == "1")
                {
                    permit.answerSourcesOfCombustionProtected = "no";
                }
                if (ansPicker5.SelectedIndex.ToString() == "0")
                {
                    permit.answerSourcesOfCombustionProtected = "yes";
                }
                if (ansPicker6.SelectedIndex.ToString() == "2")
                {
                    permit.answerSurroundingConditionsAdaquate = "na";
                }
                else if (ansPicker6.SelectedIndex.ToString() == "1")
                {
                    permit.answerSurroundingConditionsAdaquate = "no";
                }
                if (ansPicker6.SelectedIndex.ToString() == "0")
                {
                    permit.answerSurroundingConditionsAdaquate = "yes";
                }
                if (ansPicker7.SelectedIndex.ToString() == "2")
                {
                    permit.answerCareTakenToCollectSparks = "na";
                }
                else if (ansPicker7.SelectedIndex.ToString() == "1")
                {
                    permit.answerCareTakenToCollectSparks = "no";
                }
                if (ansPicker7.SelectedIndex.ToString() == "0")
                {
                    permit.answerCareTakenToCollectSparks = "yes";
                }
                if (ansPicker8.SelectedIndex.ToString() == "2")
                {
                    permit.answerEstinguishersAvailable = "na";
                }
                else if (ansPicker8.SelectedIndex.ToString() == "1")
                {
                    permit.answerEstinguishersAvailable = "no";
                }
                if (ansPicker8.SelectedIndex.ToString() == "0")
                {
                    permit.answerEstinguishersAvailable = "yes";
                }
                if (ansPicker9.SelectedIndex.ToString() == "2")
                {
                    permit.answerFRCRequired = "na";
                }
                else if (ansPicker9.SelectedIndex.ToString() == "1")
                {
                    permit.answerFRCRequired = "no";
                }
                if (ansPicker9.SelectedIndex.ToString() == "0")
                {
                    permit.answerFRCRequired = "yes";
                }
                if (ansPicker10.SelectedIndex.ToString() == "2")
                {
                    permit.answerFireDetectionMonitorsBypassed = "na";
                }
                else if (ansPicker10.SelectedIndex.ToString() == "1")
                {
                    permit.answerFireDetectionMonitorsBypassed = "no";
                }
                if (ansPicker10.SelectedIndex.ToString() == "0")
                {
                    permit.answerFireDetectionMonitorsBypassed = "yes";
                }
                if (ansPicker11.SelectedIndex.ToString() == "2")
                {
                    permit.answerContinuousGasMonitoringRequired = "na";
                }
                else if (ansPicker11.SelectedIndex.ToString() == "1")
                {
                    permit.answerContinuousGasMonitoringRequired = "no";
                }
                if (ansPicker11.SelectedIndex.ToString() == "0")
                {
                    permit.answerContinuousGasMonitoringRequired = "yes";
                }
                if (ansPicker12.SelectedIndex.ToString() == "2")
                {
                    permit.answerPersonalConcornedNotified = "na";
                }
                else if (ansPicker12.SelectedIndex.ToString() == "1")
                {
                    permit.answerPersonalConcornedNotified = "no";
                }
                if (ansPicker12.SelectedIndex.ToString() == "0")
                {
                    permit.answerPersonalConcornedNotified = "yes";
                }
                if (ansPicker13.SelectedIndex.ToString() == "2")
                {
                    permit.answerFirePreventionProtectionImplemented = "na";
                }
                else if (ansPicker13.SelectedIndex.ToString() == "1")
                {
                    permit.answerFirePreventionProtectionImplemented = "no";
                }
                if (ansPicker13.SelectedIndex.ToString() == "0")
                {
                    permit.answerFirePreventionProtectionImplemented = "yes";
                }
                permit.personResponsible = personName;
                permit.personResponsibleId = personResponsibleId;
                permit.maintenanceManager = managerName;
                permit.maintenanceManagerId = maintenanceManagerId;
                permit.document = null;
                permit.dateCreated = DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ", CultureInfo.InvariantCulture);
                permit.dateUpdated = DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ", CultureInfo.InvariantCulture);
                permit.createdBy = userid;
                permit.userId = userid;
                var document = CreateHotworkpermitDocument(AppData.HotWorkPermit[0]);
                CouchbaseReplicator.database.Save(document);
                Navigation.PopAsync();
            }
        }
        public static Couchbase.Lite.MutableDocument CreateHotworkpermitDocument(HotWorkModel data)
        {
            if (data == null) { return null; }
            var dictionary = new Dictionary<string, object>();
            var properties = data.GetType().GetProperties(System.Reflection.BindingFlags.Public |
                System.Reflection.BindingFlags.Instance);
            foreach (System.Reflection.PropertyInfo property in properties)
            {
                dictionary[property.Name] = property.GetValue(data);
            }
            var doc = new Couchbase.Lite.MutableDocument(data.id, dictionary);
            return doc;
        }
       
#if false // left out: HotWorkPermission.Appearing.cs holds the built OnAppearing
        protected override void OnAppearing()
        {
            base.OnAppearing();
            {
                if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {
                    test.IsVisible = false;
                }
                else
                {
                    test.IsVisible = true;
                }
                MessagingCenter.Subscribe<App>((App)Application.Current, "OnConnectionChanged",
                   async (sender) =>
                   {
                     });
            }
        }
#endif

        private void txtAmmomia_Completed(object sender, EventArgs e)
        {
            try
            {
                validation();
            }
            catch(Exception ex)
            {

            }
        }

        private void txteditor_Completed(object sender, EventArgs e)
        {
            try
            {
                validation();
            }
            catch(Exception r)
            {

            }
        }

        private void txtLELReading_Completed(object sender, EventArgs e)
        {
            try
            {
                validation();
            }
            catch (Exception r)
            {

            }
        }

        private void txtFacility_Completed(object sender, EventArgs e)
        {
            try
            {
                validation();
            }
            catch (Exception r)
            {

            }
        }

        private void Handle_Completed(object sender, EventArgs e)
        {
            try
            {
                validation();
            }
            catch (Exception r)
            {

            }
        }

        private void Handle_SelectedIndexChanged_1(object sender, EventArgs e)
        {
            try
            {
                int index = (sender as Picker).SelectedIndex;
                maintenanceManagerId = AppData.ListUserID[index];
                managerName = AppData.ListUsernames[index];
                validation();
            }
            catch (Exception r)
            {

            }
        }

        private void Handle_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                int index = (sender as Picker).SelectedIndex;
                personResponsibleId = AppData.ListUserID[index];
                personName = AppData.ListUsernames[index];
                validation();
            }
            catch (Exception r)
            {

            }
        }
        private void validation()
        {
            if (string.IsNullOrEmpty(txteditor.Text) || string.IsNullOrEmpty(txtLELReading.Text) || string.IsNullOrEmpty(txtAmmomia.Text) || label_person_name.SelectedItem == null || label_Manager_name.SelectedItem == null)
            {
                btnCompleted.IsEnabled = false;
                btnCompleted.BackgroundColor = Color.Silver;
            }
            else
            {
                btnCompleted.IsEnabled = true;
                btnCompleted.BackgroundColor = Color.FromHex("5CB85C");
            }
            if (label_person_name.SelectedItem != null || label_Manager_name.SelectedItem != null)
            {
                if (label_person_name.SelectedItem == label_Manager_name.SelectedItem)
                {
                    btnCompleted.IsEnabled = false;
                    btnCompleted.BackgroundColor = Color.Silver;
                    DisplayAlert("Alert", "You select same person name & manager name. Please select another.", "OK");
                }
            }
        }
    }
}
