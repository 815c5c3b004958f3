using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Plugin.Connectivity;
using ZalmeDex.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalmeDex
{
    public partial class Instrument : ContentPage
    {
        public async void BindData()
        {
            try
            {

                if (Equipment == "Instrument")
                {
                    Instruments.IsVisible = true;
                    EStop.IsVisible = false;
                    InstrumentsOther.IsVisible = true;
                    for (int i = 0; i < AppData.Process_SafetyInformation_Instrument.Count; i++)
                    {
                        var Instrumentdata = AppData.Process_SafetyInformation_Instrument[i];
                        List<string> fieldvalues;
                        var tempdata = PandIdData.GetPidList(AppData.pandIDdata, lst_lstPAndId_id, lst_lstPAndId_pandId);
                        Instrument_tagno.Text = Instrumentdata.tagNo;
                        Pid_Instrument.Text = tempdata;
                        Instrument_Description.Text = Instrumentdata.description;
                        if (!string.IsNullOrEmpty(Instrumentdata.service))
                        {
                            if (servicelist[Convert.ToInt32(Instrumentdata.service) - 1] == "Other")
                            {
                                Instrument_Service.Text = servicelist[Convert.ToInt32(Instrumentdata.service) - 1] + "(" + Instrumentdata.serviceOther + ")";
                            }
                            else if (servicelist[Convert.ToInt32(Instrumentdata.service) - 1] == "Acid")
                            {
                                Instrument_Service.Text = servicelist[Convert.ToInt32(Instrumentdata.service) - 1] + "(" + Instrumentdata.serviceOther + ")";
                            }
                            else if (servicelist[Convert.ToInt32(Instrumentdata.service) - 1] == "Caustic")
                            {
                                Instrument_Service.Text = servicelist[Convert.ToInt32(Instrumentdata.service) - 1] + "(" + Instrumentdata.serviceOther + ")";
                            }
                            else
                            {
                                Instrument_Service.Text = servicelist[Convert.ToInt32(Instrumentdata.service) - 1];
                            }
                        }
                        if (!string.IsNullOrEmpty(Instrumentdata.type))
                        {

                            if (ApplicationTypelist[Convert.ToInt32(Instrumentdata.type) - 1] == "Other")
                            {
                                Instrument_Type.Text = ApplicationTypelist[Convert.ToInt32(Instrumentdata.type) - 1] + "(" + Instrumentdata.otherType + ")";

                            }
                            else
                            {
                                Instrument_Type.Text = ApplicationTypelist[Convert.ToInt32(Instrumentdata.type) - 1];
                            }
                        }

                        Instrument_Manufacturer.Text = Instrumentdata.manufacture;
                        Instrument_Equipment.Text = Instrumentdata.equipments;
                        Instrument_Equip_tag_type.Text = Instrumentdata.eqpTagNo;

                        Instrument_ModelNo.Text = Instrumentdata.model;
                        Instrument_SerialNumber.Text = Instrumentdata.serialno;
                        if (Instrument_Type.Text == "EStop")
                        {
                            EStop.IsVisible = true;
                            InstrumentsOther.IsVisible = false;
                            EStopInstrument_Manufacturer.Text = Instrumentdata.manufacture;
                            EStopInstrument_tagno.Text = Instrumentdata.tagNo;
                            EStopPid_Instrument.Text = tempdata;
                            EStopInstrument_Description.Text = Instrumentdata.description;
                            EStopInstrument_Service.Text = Instrumentdata.service;
                            if (!string.IsNullOrEmpty(Instrumentdata.service))
                            {

                                if (servicelist[Convert.ToInt32(Instrumentdata.service) - 1] == "Acid" || servicelist[Convert.ToInt32(Instrumentdata.service) - 1] == "Other" || servicelist[Convert.ToInt32(Instrumentdata.service) - 1] == "Caustic")
                                {
                                    EStopInstrument_Service.Text = servicelist[Convert.ToInt32(Instrumentdata.service) - 1] + "(" + Instrumentdata.serviceOther + ")";
                                }
                                else
                                {
                                    EStopInstrument_Service.Text = servicelist[Convert.ToInt32(Instrumentdata.service) - 1];
                                }
                            }
                            if (!string.IsNullOrEmpty(Instrumentdata.type))
                            {
                                if (ApplicationTypelist[Convert.ToInt32(Instrumentdata.type) - 1] == "Other")
                                {
                                    EStopInstrument_Type.Text = ApplicationTypelist[Convert.ToInt32(Instrumentdata.type) - 1] + "(" + Instrumentdata.otherType + ")";
                                }
                                else
                                {
                                    EStopInstrument_Type.Text = ApplicationTypelist[Convert.ToInt32(Instrumentdata.type) - 1];
                                }
                            }

                            EStopInstrument_ModelNo.Text = Instrumentdata.model;
                            EStopInstrument_Equipment.Text = Instrumentdata.equipments;
                            EStopInstrument_Equip_tag_type.Text = Instrumentdata.eqpTagNo;
                            EStopInstrument_SerialNumber.Text = Instrumentdata.serialno;


                        }
                        else
                        {
                            Instrument_ConnectionSize.Text = Instrumentdata.conSize;
                            if (!string.IsNullOrEmpty(Instrumentdata.conSizeUnits))
                            {
                                Instrument_ConnectionSizeUnit.Text = "Connection Size(" + ConnectionSizelist[Convert.ToInt32(Instrumentdata.conSizeUnits) - 1] + "):";
                            }
                            if (!string.IsNullOrEmpty(Instrumentdata.conType))
                            {
                                if (ConnectionTypelist[Convert.ToInt32(Instrumentdata.conType) - 1] == "N/A")
                                {
                                    Instrument_ConnectionSizeUnit.IsVisible = false;
                                    Instrument_ConnectionType.Text = ConnectionTypelist[Convert.ToInt32(Instrumentdata.conType) - 1];
                                }
                                else if (ConnectionTypelist[Convert.ToInt32(Instrumentdata.conType) - 1] == "Other")
                                {
                                    Instrument_ConnectionType.Text = ConnectionTypelist[Convert.ToInt32(Instrumentdata.conType) - 1] + "(" + Instrumentdata.conTypeOther + ")";
                                    Instrument_ConnectionSizeUnit.IsVisible = true;
                                }
                                else
                                {
                                    Instrument_ConnectionType.Text = ConnectionTypelist[Convert.ToInt32(Instrumentdata.conType) - 1];
                                    Instrument_ConnectionSizeUnit.IsVisible = true;
                                }

                            }
                            Instrument_DeviceRange.Text = Instrumentdata.deviceRange;
                            if (string.IsNullOrEmpty(Instrumentdata.deviceRangeUnits))
                            {
                                Instrument_DeviceRangeUnit.Text = "Device Range(" + Instrumentdata.otherunit + ")";

                            }
                            else
                            {
                                if (Instrument_Type.Text == "Flow")
                                {
                                    Instrument_DeviceRangeUnit.Text = "Device Range(" + FlowDeviceRangeUnits[Convert.ToInt32(Instrumentdata.deviceRangeUnits) - 1] + "):";
                                }
                                else if (Instrument_Type.Text == "Temperature")
                                {
                                    Instrument_DeviceRangeUnit.Text = "Device Range(" + Temperaturelist[Convert.ToInt32(Instrumentdata.deviceRangeUnits) - 1] + "):";
                                }
                                else if (Instrument_Type.Text == "Pressure")
                                {
                                    Instrument_DeviceRangeUnit.Text = "Device Range(" + SafeWorkingPressureunit[Convert.ToInt32(Instrumentdata.deviceRangeUnits) - 1] + "):";
                                }
                                else if (Instrument_Type.Text == "Level")
                                {
                                    Instrument_DeviceRangeUnit.Text = "Device Range(" + DeviceRangeunitlist[Convert.ToInt32(Instrumentdata.deviceRangeUnits) - 1] + "):";
                                }
                                else if (Instrument_Type.Text == "Other")
                                {
                                    Instrument_DeviceRangeUnit.Text = "Device Range(" + Instrumentdata.otherunit + ")";
                                }

                            }

                            Instrument_CalibrationRange.Text = Instrumentdata.caliRange;
                            if (!string.IsNullOrEmpty(Instrumentdata.caliRangeUnits))
                            {
                                if (Instrument_Type.Text == "Flow")
                                {
                                    Instrument_CalibrationRangeUnit.Text = "Calibration Range(" + FlowDeviceRangeUnits[Convert.ToInt32(Instrumentdata.caliRangeUnits) - 1] + "):";
                                }
                                else if (Instrument_Type.Text == "Temperature")
                                {
                                    Instrument_CalibrationRangeUnit.Text = "Calibration Range(" + Temperaturelist[Convert.ToInt32(Instrumentdata.caliRangeUnits) - 1] + "):";
                                }
                                else if (Instrument_Type.Text == "Pressure")
                                {
                                    Instrument_CalibrationRangeUnit.Text = "Calibration Range(" + SafeWorkingPressureunit[Convert.ToInt32(Instrumentdata.caliRangeUnits) - 1] + "):";
                                }
                            }
                            Instrument_Material.Text = Instrumentdata.materialconstr;
                            if (Instrument_Type.Text == "Pressure")
                            {
                                Instrument_BurstPressure.IsVisible = true;
                                Instrument_BurstPressureUnit.IsVisible = true;
                                Instrument_BurstPressure.Text = Instrumentdata.burstPressure;
                                if (!string.IsNullOrEmpty(Instrumentdata.burstPressureUnits))
                                {
                                    Instrument_BurstPressureUnit.Text = "Burst Pressure(" + SafeWorkingPressureunit[Convert.ToInt32(Instrumentdata.burstPressureUnits) - 1] + "):";
                                }
                            }
                            else
                            {
                                Instrument_BurstPressure.IsVisible = false;
                                Instrument_BurstPressureUnit.IsVisible = false;
                            }
                            Instrument_SafeWorkingPressure.Text = Instrumentdata.safeWrkPressure;
                            if (!string.IsNullOrEmpty(Instrumentdata.safeWrkPressureUnits))
                            {
                                Instrument_SafeWorkingPressureUnit.Text = "Safe Working Pressure(" + SafeWorkingPressureunit[Convert.ToInt32(Instrumentdata.safeWrkPressureUnits) - 1] + "):";

                            }
                            Instrument_SafeWorkTemperature.Text = Instrumentdata.safeWrktemperature;
                            if (!string.IsNullOrEmpty(Instrumentdata.safeWrktemperatureUnits))
                            {
                                Instrument_SafeWorkTemperatureUnit.Text = "Safe Working Temperature(" + Temperaturelist[Convert.ToInt32(Instrumentdata.safeWrktemperatureUnits) - 1] + "):";

                            }
                            Instrument_SupplyPower.Text = Instrumentdata.supplyPower;
                            if (!string.IsNullOrEmpty(Instrumentdata.supplyPowerUnits))
                            {
                                Instrument_SupplyPowerUnit.Text = "Supply Power (" + opSignallist[Convert.ToInt32(Instrumentdata.supplyPowerUnits) - 1] + "):";

                            }
                            Instrument_OutputSignal.Text = Instrumentdata.opSignal;
                            if (!string.IsNullOrEmpty(Instrumentdata.opSignalUnits))
                            {
                                Instrument_OutputSignal_unit.Text = "Output Signal (" + opSignallist[Convert.ToInt32(Instrumentdata.opSignalUnits) - 1] + "):";

                            }
                        }

                        if (Instrumentdata.others.Count > 0)
                        {
                            layoutIndicator.IsVisible = true;
                            actInd.IsRunning = true;
                            actInd.IsEnabled = true;
                            await Task.Delay(700);
                            var htmldata = getHtmlstring(Instrumentdata.others);
                            webViewAdditionFields.BackgroundColor = Color.Transparent;
                            fieldvalues = new List<string>();
                            fieldvalues.Add(htmldata);
                            stckConfigureAdditionFields.IsVisible = true;
                            webViewAdditionFields.ItemsSource = fieldvalues;
                        }
                        else
                        {
                            stckConfigureAdditionFields.IsVisible = false;
                            webViewAdditionFields.IsVisible = false;
                        }
                    }





                }
            }
            catch (Exception)
            { }
            finally
            {
                layoutIndicator.IsVisible = false;
                actInd.IsRunning = false;
                actInd.IsEnabled = false;
            }

        }
        string getHtmlstring(List<FieldModel> fieldsdata)
        {
            string resultHtmlData = null;
            string contentHtml = string.Empty;
            try
            {
                contentHtml = getAdditionalsfieldsHtmlRowsDataAsHtmlString(fieldsdata);
                resultHtmlData = "<!DOCTYPE html><html style='font-family:Arial'><head><style>table {border-collapse:collapse;width: 100 %;}td, th {border:1px solid #dddddd;text-align: left;padding: 2px;}</style> </head> <body> <table style='width:100%' cellpadding = '0' cellspacing = '0'>" + contentHtml + " </ table ></ body ></ html >";
            }
            catch (Exception)
            { }
            return resultHtmlData;
        }
        string getAdditionalsfieldsHtmlRowsDataAsHtmlString(List<FieldModel> models)
        {
            string resultHtmlContentStringData = null, fieldname = "", fieldvalue = "";
            StringBuilder sbHtmlString = new StringBuilder();
            var temphtml = "<tr><td align=\"left\"> " + fieldname + "</td><td align=\"left\"> " + fieldvalue + "</td></tr>";
            try
            {
                foreach (var tempvalue in models)
                {
                    fieldname = WebUtility.HtmlEncode(tempvalue.fieldname);
                    fieldvalue = WebUtility.HtmlEncode(tempvalue.value);
                    temphtml = "<tr><td align=\"left\"> " + fieldname + "</td><td align=\"left\"> " + fieldvalue + "</td></tr>";
                    sbHtmlString.Append(temphtml);
                    resultHtmlContentStringData = sbHtmlString.ToString();
                }
            }
            catch
            { }
            return resultHtmlContentStringData;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            lbl_pidInstruments.Text = "P&ID: ";
            lbl_pidEstopInstruments.Text = "P&ID: ";
            if (CrossConnectivity.Current.IsConnected)
            {
                test.IsVisible = false;
            }
            else
            {
                test.IsVisible = true;
            }

            MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", async delegate (App sender)
            {
                try
                {
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        if (CrossConnectivity.Current.IsConnected)
                        {
#if false // foreign sync engine: App.DBhelper and DatabaseInitiallizeAssistant exist nowhere; this app restarts its Couchbase replication instead
                            await App.DBhelper.push_ButtonClikedEvent(0);
                            if (DatabaseInitiallizeAssistant.database != null)
                            {
                                await DatabaseInitiallizeAssistant.database.ChangeHttpsServerstatus(true);
                            }
#endif
                            RestartReplicationIfNeeded();

                            test.IsVisible = false;
                        }
                        else
                        {
                            test.IsVisible = true;
#if false // foreign sync engine: DatabaseInitiallizeAssistant, App.livestage and App.DBhelper exist nowhere

                            if (DatabaseInitiallizeAssistant.database != null)
                            {
                                await DatabaseInitiallizeAssistant.database.ChangeHttpsServerstatus(false);
                            }

                            if (App.livestage == "Stage2drop")
                            {
                                await App.DBhelper.updateDropsyncerrorstatus(1);
                                App.livestage = "Stage2userslctrecvry";
                                await Application.Current.SavePropertiesAsync();
                            }
#endif
                        }

                    }
                }
                catch (Exception)
                { }

            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
        }
        private async void button_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new CauseEffectsdata(Keyid, Equipment));
        }
    }
}
