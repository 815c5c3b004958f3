/*
 * Shows one contractor injury or illness record as read-only text and, while the page is visible,
 * reacts to connectivity changes by toggling an offline banner and restarting replication. The
 * constructor chooses between two models using the isfromReport flag and copies that model's
 * fields into labels. It cuts the date to ten characters and renders four booleans as Yes or No.
 * OnAppearing sets the banner from current connectivity and subscribes to the App's
 * "OnConnectionChanged" message, and OnDisappearing removes that subscription, so the two calls
 * stay paired across each visit to the page.
 */
using System;
using Couchbase.Lite;
using Couchbase.Lite.Query;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZalmeDex.Views;
using Plugin.Connectivity;


using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using XF.Material.Forms.UI.Dialogs;
using XF.Material.Forms.UI.Dialogs.Configurations;
using Rg.Plugins.Popup.Extensions;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Contractor_InjuryIllnesslogDetails : ContentPage
    {
        /// <summary>
        /// Holds the first constructor argument, and is set only when the page is not opened from a
        /// report; otherwise it stays null.
        /// </summary>
        ContractorInjuryOrIllnessModel CIImodel;
        /// <summary>
        /// Set only when isfromReport is true; in that case CIImodel stays null, so exactly one of
        /// the two fields is filled.
        /// </summary>
        ContractorInjuryOrIllnessModel CIIReportmodel;
        /// <summary>
        /// Delegates with isfromReport false, so the single model passed here is the one displayed.
        /// </summary>
        public Contractor_InjuryIllnesslogDetails(ContractorInjuryOrIllnessModel model) : this(model, null, false) { }
        /// <summary>
        /// When isfromReport is true the first argument is ignored and the second must be non-null;
        /// otherwise the first must be non-null. The chosen model's dateOfCase must not be null
        /// either, because its Length is read.
        /// </summary>
        public Contractor_InjuryIllnesslogDetails(ContractorInjuryOrIllnessModel model, ContractorInjuryOrIllnessModel contractorInjuryOrIllnessModel, bool isfromReport)
        {
            // Must run before any txt label is assigned, since the named controls are created
            // here.
            InitializeComponent();

            Title = "Contractor Injury/Illness Log";
            if(isfromReport)
            {
                CIIReportmodel = contractorInjuryOrIllnessModel;
                this.txtCaseNo.Text = CIIReportmodel.caseNo;
                // A date string of 19 characters is cut to its first 10; one of 10 or fewer
                // characters is shown whole.
                if (CIIReportmodel.dateOfCase.Length > 10)
                {
                    this.txtDate.Text = CIIReportmodel.dateOfCase.Substring(0, 10);
                }
                else
                {
                    this.txtDate.Text = CIIReportmodel.dateOfCase;
                }
                this.txtNameOfInjured.Text = CIIReportmodel.nameOfInjured;
                this.txtContractCompanyName.Text = CIIReportmodel.contractCompanyName;
                this.txtNatureOfInjuryOrIllness.Text = CIIReportmodel.natureOfInjuryOrIllness;
                // Each of the four flags becomes the text Yes or No rather than a boolean control.
                if (CIIReportmodel.recordable)
                {
                    this.txtRecordable.Text = "Yes";
                }
                else
                {
                    this.txtRecordable.Text = "No";
                }
                if (CIIReportmodel.lostTime)
                {
                    this.txtLostTime.Text = "Yes";
                }
                else
                {
                    this.txtLostTime.Text = "No";
                }
                if (CIIReportmodel.illness)
                {
                    this.txtIllness.Text = "Yes";
                }
                else
                {
                    this.txtIllness.Text = "No";
                }
                if (CIIReportmodel.fatality)
                {
                    this.txtFatality.Text = "Yes";
                }
                else
                {
                    this.txtFatality.Text = "No";
                }
                this.txtOtherComments.Text = CIIReportmodel.otherComments;
            }
            else
            {
                // Same field-to-label mapping as the report branch, read from the first argument
                // instead.
                CIImodel = model;

                this.txtCaseNo.Text = CIImodel.caseNo;
                if (CIImodel.dateOfCase.Length > 10)
                {
                    this.txtDate.Text = CIImodel.dateOfCase.Substring(0, 10);
                }
                else
                {
                    this.txtDate.Text = CIImodel.dateOfCase;
                }
                this.txtNameOfInjured.Text = CIImodel.nameOfInjured;
                this.txtContractCompanyName.Text = CIImodel.contractCompanyName;
                this.txtNatureOfInjuryOrIllness.Text = CIImodel.natureOfInjuryOrIllness;
                if (CIImodel.recordable)
                {
                    this.txtRecordable.Text = "Yes";
                }
                else
                {
                    this.txtRecordable.Text = "No";
                }
                if (CIImodel.lostTime)
                {
                    this.txtLostTime.Text = "Yes";
                }
                else
                {
                    this.txtLostTime.Text = "No";
                }
                if (CIImodel.illness)
                {
                    this.txtIllness.Text = "Yes";
                }
                else
                {
                    this.txtIllness.Text = "No";
                }
                if (CIImodel.fatality)
                {
                    this.txtFatality.Text = "Yes";
                }
                else
                {
                    this.txtFatality.Text = "No";
                }
                this.txtOtherComments.Text = CIImodel.otherComments;
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Connectivity is compared through its string form, where "True" means connected, and
            // the banner named test is hidden in that case.
            if (CrossConnectivity.Current.IsConnected.ToString() == "True")
            {
                test.IsVisible = false;
            }
            else
            {
                test.IsVisible = true;
            }
            // The subscription is keyed on this page instance, and the handler runs for every
            // connectivity message until OnDisappearing removes it.
            MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", async (App sender) => {
                try
                {
                    // A fresh data-access object is made for each message and released at the end
                    // of the handler.
                    LoginInfoDataAccess _loginInfoDataAccess = new LoginInfoDataAccess();
                    if (CrossConnectivity.Current.IsConnected.ToString() == "True") // checks connectivity status. connected == true, disconnect == false
                    {
                        // The dialog is shown before any restart attempt and closed in the finally
                        // block below.
                        var loadingPage = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...",
                            configuration: AppData.loadingDialogConfiguration); //display a loading page

                        try
                        {
                            test.IsVisible = false; //hide connection status message on the screen
                                                    //start replication when connectivity is restored
                            if (AppData.ReplicationStatus == "Stopped")
                            {
                                // The Stopped, Offline and Error statuses all take this same path.
                                // Any other status leaves the replicator untouched, and with no
                                // saved login nothing is started.
                                LoginInfo loginInfo = _loginInfoDataAccess.GetLoginInfo(); //get login info from save device.
                                if (loginInfo != null)
                                {
                                    AppData.sgurl = loginInfo.sgurl;
                                    CouchbaseReplicator.startCBReplicator(loginInfo.username, loginInfo.password); // if login info exists, it starts replication or continue replication
                                }

                            }
                            else if (AppData.ReplicationStatus == "Offline")
                            {
                                LoginInfo loginInfo = _loginInfoDataAccess.GetLoginInfo(); //get login info from save device.
                                if (loginInfo != null)
                                {
                                    AppData.sgurl = loginInfo.sgurl;
                                    CouchbaseReplicator.startCBReplicator(loginInfo.username, loginInfo.password); // if login info exists, it starts replication or continue replication
                                }
                            }
                            else if (AppData.ReplicationStatus == "Error")
                            {
                                LoginInfo loginInfo = _loginInfoDataAccess.GetLoginInfo(); //get login info from save device.
                                if (loginInfo != null)
                                {
                                    AppData.sgurl = loginInfo.sgurl;
                                    CouchbaseReplicator.startCBReplicator(loginInfo.username, loginInfo.password); // if login info exists, it starts replication or continue replication
                                }
                            }
                        }
                        catch (Exception)
                        {

                        }
                        finally
                        {
                            // Runs even when the restart throws, because those exceptions are
                            // swallowed by the empty catch above, so the dialog never stays open.
                            await loadingPage.DismissAsync(); // dismiss loading page
                        }

                    }
                    else //when there is no connection...
                    {
                        // While offline, no replication restart is tried; only the banner is
                        // shown.
                        test.IsVisible = true;
                    }
                    _loginInfoDataAccess = null;
                }
                catch (Exception)
                {

                }
            });
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Uses the same sender type and message name as the Subscribe call, so the handler
            // stops running for a page that is no longer shown.
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
        }
    }
}
