/*
 * Binds the PSICompressor page's markup-declared controls to their fields, and reacts to network
 * state by restarting replication or showing a connection view. __InitComponentRuntime loads the
 * page's XAML and then fills each field by name, so it must run before any code touches those
 * fields; until then they are null. CheckConnection reads AppData.ReplicationStatus and the stored
 * login from LoginInfoDataAccess, writes AppData.sgurl, and calls
 * CouchbaseReplicator.startCBReplicator while a loading dialog is on screen. Both methods share
 * the test field: CheckConnection hides it when a network is present and shows it when none is.
 */
using DLToolkit.Forms.Controls;
using ZalmeDex.CustomControl;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Extensions;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XF.Material.Forms.UI.Dialogs;

namespace ZalmeDex
{
    public partial class PSICompressor : ContentPage
    {
        /// <summary>
        /// Loads the page's markup, then looks up each named element and stores it in the field of
        /// the same name, cast to the type the field expects. A name with no matching element in
        /// the markup leaves its field null, and later code that dereferences that field would then
        /// throw a NullReferenceException.
        /// </summary>
        private void __InitComponentRuntime()
        {
            // This load has to come first, because the FindByName lookups search the name scope
            // that loading the markup builds. Run before it, every lookup below would find
            // nothing.
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(PSICompressor));
            // CheckConnection toggles the visibility of this view, so it must be resolved before
            // CheckConnection runs.
            test = this.FindByName<ZalmeDex.Views.ConnectionView>("test");
            // Each string must match the element's x:Name in the markup exactly, letter for letter
            // as written here, or the field stays null.
            Process_Safty_Info = this.FindByName<Xamarin.Forms.ScrollView>("Process_Safty_Info");
            Compressor = this.FindByName<Xamarin.Forms.StackLayout>("Compressor");
            Compressorbutton = this.FindByName<Xamarin.Forms.Button>("Compressorbutton");
            GridCompressor = this.FindByName<Xamarin.Forms.Grid>("GridCompressor");
            Compressor_tagno = this.FindByName<Xamarin.Forms.Label>("Compressor_tagno");
            lblcompressor_pandid = this.FindByName<Xamarin.Forms.Label>("lblcompressor_pandid");
            Compressor_Pid = this.FindByName<Xamarin.Forms.Label>("Compressor_Pid");
            Compressor_Service = this.FindByName<Xamarin.Forms.Label>("Compressor_Service");
            Compressor_Type1 = this.FindByName<Xamarin.Forms.Label>("Compressor_Type1");
            Compressor_Application = this.FindByName<Xamarin.Forms.Label>("Compressor_Application");
            Compressor_Description = this.FindByName<Xamarin.Forms.Label>("Compressor_Description");
            // Container and grid for the multi-stage section; multistageline is a separate BoxView
            // under the same group.
            MultiStage = this.FindByName<Xamarin.Forms.StackLayout>("MultiStage");
            CompressorMultiStageData = this.FindByName<Xamarin.Forms.Grid>("CompressorMultiStageData");
            multistageline = this.FindByName<Xamarin.Forms.BoxView>("multistageline");
            CompressorNameplateData = this.FindByName<Xamarin.Forms.Grid>("CompressorNameplateData");
            Compressor_Manufacturer = this.FindByName<Xamarin.Forms.Label>("Compressor_Manufacturer");
            Compressor_Model = this.FindByName<Xamarin.Forms.Label>("Compressor_Model");
            Compressor_YearManufactured = this.FindByName<Xamarin.Forms.Label>("Compressor_YearManufactured");
            Compressor_SerialNumber = this.FindByName<Xamarin.Forms.Label>("Compressor_SerialNumber");
            // Many values come in pairs: a label ending in Unit or Units and a value label
            // resolved next to it, such as MaximumDesignWorkingPressure_Unit followed by
            // Compressor_MaximumDesignWorkingPressure.
            MaximumDesignWorkingPressure_Unit = this.FindByName<Xamarin.Forms.Label>("MaximumDesignWorkingPressure_Unit");
            Compressor_MaximumDesignWorkingPressure = this.FindByName<Xamarin.Forms.Label>("Compressor_MaximumDesignWorkingPressure");
            Maximum_Speed_Unit = this.FindByName<Xamarin.Forms.Label>("Maximum_Speed_Unit");
            Compressor_Maximum_Speed = this.FindByName<Xamarin.Forms.Label>("Compressor_Maximum_Speed");
            DirectionofRotation_Unit = this.FindByName<Xamarin.Forms.Label>("DirectionofRotation_Unit");
            Compressor_Direction_of_Rotation = this.FindByName<Xamarin.Forms.Label>("Compressor_Direction_of_Rotation");
            // Compressor_DesignCode and Compressor_Design_Code are two separate elements with two
            // separate fields. Renaming one to match the other would make both lookups return the
            // same control.
            Compressor_DesignCode = this.FindByName<Xamarin.Forms.Label>("Compressor_DesignCode");
            Compressor_Design_Code = this.FindByName<Xamarin.Forms.Label>("Compressor_Design_Code");
            ApplicationData = this.FindByName<Xamarin.Forms.Grid>("ApplicationData");
            Compressor_DriveType = this.FindByName<Xamarin.Forms.Label>("Compressor_DriveType");
            Compressor_BeltSize = this.FindByName<Xamarin.Forms.Label>("Compressor_BeltSize");
            Compressor_Belt_Size = this.FindByName<Xamarin.Forms.Label>("Compressor_Belt_Size");
            Compressor_Operating_Speed_Unit = this.FindByName<Xamarin.Forms.Label>("Compressor_Operating_Speed_Unit");
            Compressor_OperatingSpeed = this.FindByName<Xamarin.Forms.Label>("Compressor_OperatingSpeed");
            Compressor_Design_Capacity_Unit = this.FindByName<Xamarin.Forms.Label>("Compressor_Design_Capacity_Unit");
            Compressor_DesignCapacity = this.FindByName<Xamarin.Forms.Label>("Compressor_DesignCapacity");
            Design_Suction_Pressure_Unit = this.FindByName<Xamarin.Forms.Label>("Design_Suction_Pressure_Unit");
            Compressor_DesignSuctionPressure = this.FindByName<Xamarin.Forms.Label>("Compressor_DesignSuctionPressure");
            Design_Discharge_Pressure_Unit = this.FindByName<Xamarin.Forms.Label>("Design_Discharge_Pressure_Unit");
            Compressor_DesignDischargePressure = this.FindByName<Xamarin.Forms.Label>("Compressor_DesignDischargePressure");
            Minimum_Suction_Pressure_Unit = this.FindByName<Xamarin.Forms.Label>("Minimum_Suction_Pressure_Unit");
            Compressor_MinimumSuctionPressure = this.FindByName<Xamarin.Forms.Label>("Compressor_MinimumSuctionPressure");
            Maximum_Discharge_Pressure_Unit = this.FindByName<Xamarin.Forms.Label>("Maximum_Discharge_Pressure_Unit");
            Compressor_MaximumDischargePressure = this.FindByName<Xamarin.Forms.Label>("Compressor_MaximumDischargePressure");
            Minimum_Flow_Bypass = this.FindByName<Xamarin.Forms.Label>("Minimum_Flow_Bypass");
            Compressor_Minimum_Flow_Bypass = this.FindByName<Xamarin.Forms.Label>("Compressor_Minimum_Flow_Bypass");
            Compressor_MinimumDesignPressure = this.FindByName<Xamarin.Forms.Label>("Compressor_MinimumDesignPressure");
            Compressor_Minimum_Design_Pressure = this.FindByName<Xamarin.Forms.Label>("Compressor_Minimum_Design_Pressure");
            MinimumDesignTemperature = this.FindByName<Xamarin.Forms.Label>("MinimumDesignTemperature");
            Compressor_Minimum_Design_Temperature = this.FindByName<Xamarin.Forms.Label>("Compressor_Minimum_Design_Temperature");
            Design_DesignCrankcaseHousingPressure = this.FindByName<Xamarin.Forms.Label>("Design_DesignCrankcaseHousingPressure");
            Compressor_Design_CrankcaseHousing_Pressure = this.FindByName<Xamarin.Forms.Label>("Compressor_Design_CrankcaseHousing_Pressure");
            Compressor_MaximumDischargeTemperature = this.FindByName<Xamarin.Forms.Label>("Compressor_MaximumDischargeTemperature");
            Compressor_Maximum_Discharge_Temperature = this.FindByName<Xamarin.Forms.Label>("Compressor_Maximum_Discharge_Temperature");
            Compressor_MaximumOilTemperature = this.FindByName<Xamarin.Forms.Label>("Compressor_MaximumOilTemperature");
            Compressor_Maximum_Oil_Temperature = this.FindByName<Xamarin.Forms.Label>("Compressor_Maximum_Oil_Temperature");
            Compressor_MotiveDriver = this.FindByName<Xamarin.Forms.Label>("Compressor_MotiveDriver");
            Compressor_Motive_Driver = this.FindByName<Xamarin.Forms.Label>("Compressor_Motive_Driver");
            Compressor_Relief_Valve = this.FindByName<Xamarin.Forms.Label>("Compressor_Relief_Valve");
            // Electric motor section: an outer StackLayout (CompressorElectricMotorData) and an
            // inner Grid (Compressor_ElectricMotorData). Their names differ only by an underscore,
            // and each is looked up separately.
            CompressorElectricMotorData = this.FindByName<Xamarin.Forms.StackLayout>("CompressorElectricMotorData");
            Compressor_ElectricMotorData = this.FindByName<Xamarin.Forms.Grid>("Compressor_ElectricMotorData");
            Compressor_EMDManufacturer = this.FindByName<Xamarin.Forms.Label>("Compressor_EMDManufacturer");
            Compressor_EMDLastOverHaul = this.FindByName<Xamarin.Forms.Label>("Compressor_EMDLastOverHaul");
            Compressor_EMDMotorFrameSize = this.FindByName<Xamarin.Forms.Label>("Compressor_EMDMotorFrameSize");
            Compressor_EMDMotorType = this.FindByName<Xamarin.Forms.Label>("Compressor_EMDMotorType");
            Compressor_EMDSpeedUnit = this.FindByName<Xamarin.Forms.Label>("Compressor_EMDSpeedUnit");
            Compressor_EMDSpeed = this.FindByName<Xamarin.Forms.Label>("Compressor_EMDSpeed");
            Compressor_EMDPowerUnit = this.FindByName<Xamarin.Forms.Label>("Compressor_EMDPowerUnit");
            Compressor_EMDPower = this.FindByName<Xamarin.Forms.Label>("Compressor_EMDPower");
            Compressor_EMDVoltageUnit = this.FindByName<Xamarin.Forms.Label>("Compressor_EMDVoltageUnit");
            Compressor_EMDVoltage = this.FindByName<Xamarin.Forms.Label>("Compressor_EMDVoltage");
            Compressor_EMFullLoadAmpsUnits = this.FindByName<Xamarin.Forms.Label>("Compressor_EMFullLoadAmpsUnits");
            Compressor_EMFullLoadAmps = this.FindByName<Xamarin.Forms.Label>("Compressor_EMFullLoadAmps");
            Compressor_EMPhase = this.FindByName<Xamarin.Forms.Label>("Compressor_EMPhase");
            Compressor_EMFrequencyUnits = this.FindByName<Xamarin.Forms.Label>("Compressor_EMFrequencyUnits");
            Compressor_EMFrequency = this.FindByName<Xamarin.Forms.Label>("Compressor_EMFrequency");
            // Engine section container. Its labels are resolved both before and after the
            // Compressor_EngineData grid, and lookup order makes no difference because every name
            // is searched in the same scope.
            CompressorEngineData = this.FindByName<Xamarin.Forms.StackLayout>("CompressorEngineData");
            Compressor_EDComRatio = this.FindByName<Xamarin.Forms.Label>("Compressor_EDComRatio");
            Compressor_EDRotation = this.FindByName<Xamarin.Forms.Label>("Compressor_EDRotation");
            Compressor_EDNo_Throws = this.FindByName<Xamarin.Forms.Label>("Compressor_EDNo_Throws");
            Compressor_EDMaxRPMUnits = this.FindByName<Xamarin.Forms.Label>("Compressor_EDMaxRPMUnits");
            Compressor_EDMaxRPM = this.FindByName<Xamarin.Forms.Label>("Compressor_EDMaxRPM");
            Compressor_EDPiston_SpeedUnits = this.FindByName<Xamarin.Forms.Label>("Compressor_EDPiston_SpeedUnits");
            Compressor_EDPiston_Speed = this.FindByName<Xamarin.Forms.Label>("Compressor_EDPiston_Speed");
            Compressor_EDBoreUnits = this.FindByName<Xamarin.Forms.Label>("Compressor_EDBoreUnits");
            Compressor_EDBore = this.FindByName<Xamarin.Forms.Label>("Compressor_EDBore");
            Compressor_EngineData = this.FindByName<Xamarin.Forms.Grid>("Compressor_EngineData");
            Compressor_EDManufacturer = this.FindByName<Xamarin.Forms.Label>("Compressor_EDManufacturer");
            Compressor_EDModel = this.FindByName<Xamarin.Forms.Label>("Compressor_EDModel");
            Compressor_EDSerialNumber = this.FindByName<Xamarin.Forms.Label>("Compressor_EDSerialNumber");
            Compressor_EDFrame = this.FindByName<Xamarin.Forms.Label>("Compressor_EDFrame");
            Compressor_EDOPPowerUnit = this.FindByName<Xamarin.Forms.Label>("Compressor_EDOPPowerUnit");
            Compressor_EDOPPower = this.FindByName<Xamarin.Forms.Label>("Compressor_EDOPPower");
            Compressor_EDDisplacementUnit = this.FindByName<Xamarin.Forms.Label>("Compressor_EDDisplacementUnit");
            Compressor_EDDisplacement = this.FindByName<Xamarin.Forms.Label>("Compressor_EDDisplacement");
            // Compressor_EDRotation1, Compressor_EDPiston_SpeedUnits1 and
            // Compressor_EDPiston_Speed1 are separate elements from the unsuffixed labels of the
            // same names above.
            Compressor_EDRotation1 = this.FindByName<Xamarin.Forms.Label>("Compressor_EDRotation1");
            Compressor_EDPiston_SpeedUnits1 = this.FindByName<Xamarin.Forms.Label>("Compressor_EDPiston_SpeedUnits1");
            Compressor_EDPiston_Speed1 = this.FindByName<Xamarin.Forms.Label>("Compressor_EDPiston_Speed1");
            Compressor_EDStrokeUnits = this.FindByName<Xamarin.Forms.Label>("Compressor_EDStrokeUnits");
            Compressor_EDStroke = this.FindByName<Xamarin.Forms.Label>("Compressor_EDStroke");
            Compressor_EDCoolingSydtem = this.FindByName<Xamarin.Forms.Label>("Compressor_EDCoolingSydtem");
            Compressor_EDFueltypeother = this.FindByName<Xamarin.Forms.Label>("Compressor_EDFueltypeother");
            Compressor_EDFuelType = this.FindByName<Xamarin.Forms.Label>("Compressor_EDFuelType");
            Compressor_EDAspiration = this.FindByName<Xamarin.Forms.Label>("Compressor_EDAspiration");
            Compressor_EDFlywheelTeeth = this.FindByName<Xamarin.Forms.Label>("Compressor_EDFlywheelTeeth");
            Compressor_EDweightDry = this.FindByName<Xamarin.Forms.Label>("Compressor_EDweightDry");
            Compressor_EDOilchangeUnits = this.FindByName<Xamarin.Forms.Label>("Compressor_EDOilchangeUnits");
            Compressor_EDOilchange = this.FindByName<Xamarin.Forms.Label>("Compressor_EDOilchange");
            Compressor_EDIgnitionProtection = this.FindByName<Xamarin.Forms.Label>("Compressor_EDIgnitionProtection");
            // Gas turbine section: an outer StackLayout and an inner Grid, named the same way as
            // the electric motor pair.
            CompressorGasTurbineData = this.FindByName<Xamarin.Forms.StackLayout>("CompressorGasTurbineData");
            Compressor_GasTurbineData = this.FindByName<Xamarin.Forms.Grid>("Compressor_GasTurbineData");
            Compressor_GTManufacturer = this.FindByName<Xamarin.Forms.Label>("Compressor_GTManufacturer");
            Compressor_GTModel = this.FindByName<Xamarin.Forms.Label>("Compressor_GTModel");
            Compressor_GTSerialNumber = this.FindByName<Xamarin.Forms.Label>("Compressor_GTSerialNumber");
            Compressor_GTOutPutPowerUnits = this.FindByName<Xamarin.Forms.Label>("Compressor_GTOutPutPowerUnits");
            Compressor_GTOutPutPower = this.FindByName<Xamarin.Forms.Label>("Compressor_GTOutPutPower");
            Compressor_GTExhaustFlowUnit = this.FindByName<Xamarin.Forms.Label>("Compressor_GTExhaustFlowUnit");
            Compressor_GTExhaustFlow = this.FindByName<Xamarin.Forms.Label>("Compressor_GTExhaustFlow");
            Compressor_GTHeatRate_Unit = this.FindByName<Xamarin.Forms.Label>("Compressor_GTHeatRate_Unit");
            Compressor_GTHeatRate = this.FindByName<Xamarin.Forms.Label>("Compressor_GTHeatRate");
            Compressor_GTFuelType = this.FindByName<Xamarin.Forms.Label>("Compressor_GTFuelType");
            // Container for additional configured fields, holding the MyListView from
            // ZalmeDex.CustomControl that is resolved next.
            stckConfigureAdditionFields = this.FindByName<Xamarin.Forms.StackLayout>("stckConfigureAdditionFields");
            webViewAdditionFields = this.FindByName<ZalmeDex.CustomControl.MyListView>("webViewAdditionFields");
            // Loading indicator layout and its ActivityIndicator, resolved last. They only receive
            // their references here.
            layoutIndicator = this.FindByName<Xamarin.Forms.StackLayout>("layoutIndicator");
            actInd = this.FindByName<Xamarin.Forms.ActivityIndicator>("actInd");
        }

        /// <summary>
        /// Because the method is async void, callers cannot await it or observe its errors. It
        /// returns at its first await, the loading dialog, and the rest runs later on the captured
        /// context. With a network present it shows a dialog, hides test and may restart
        /// replication; without one it only shows test.
        /// </summary>
        private async void CheckConnection()
        {
            // The outer catch swallows every exception. Without it, an exception escaping an async
            // void method would be raised on the synchronization context, where it could end the
            // app.
            try
            {
                // This object is created on both paths but used only in the connected branch.
                LoginInfoDataAccess loginInfoDataAccess = new LoginInfoDataAccess();
                // Checks only whether the device reports a network connection; it does not confirm
                // that any server can be reached.
                if (CrossConnectivity.Current.IsConnected)
                {
                    // The dialog is awaited until it is shown, so it is on screen before any
                    // replication work starts. Its settings come from
                    // AppData.loadingDialogConfiguration.
                    IMaterialModalPage loadingDialog = await MaterialDialog.Instance.LoadingDialogAsync("Please wait...", AppData.loadingDialogConfiguration);
                    // The try/finally makes the dismissal below run whether the inner block
                    // completes or throws, so the dialog is never left open.
                    try
                    {
                        // Errors from the login lookup or the replicator start end up in this
                        // empty catch. The dialog still closes and test stays hidden.
                        try
                        {
                            // Hidden as soon as a network is present, before the status check. It
                            // stays hidden even when the status matches none of the three values
                            // and no restart happens.
                            test.IsVisible = false;
                            // The three branches are identical: each of "Stopped", "Offline" and
                            // "Error" triggers the same restart. The == comparison is ordinal and
                            // case-sensitive, so "stopped" or a null status matches none of them
                            // and replication is left alone.
                            if (AppData.ReplicationStatus == "Stopped")
                            {
                                // A null result means no stored login, and the restart is skipped.
                                LoginInfo loginInfo = loginInfoDataAccess.GetLoginInfo();
                                if (loginInfo != null)
                                {
                                    // sgurl is assigned before the start call, so AppData.sgurl
                                    // holds the stored value by the time startCBReplicator runs
                                    // with the stored username and password.
                                    AppData.sgurl = loginInfo.sgurl;
                                    CouchbaseReplicator.startCBReplicator(loginInfo.username, loginInfo.password);
                                }
                            }
                            else if (AppData.ReplicationStatus == "Offline")
                            {
                                // Same sequence as the "Stopped" branch, for the "Offline" status.
                                LoginInfo loginInfo = loginInfoDataAccess.GetLoginInfo();
                                if (loginInfo != null)
                                {
                                    AppData.sgurl = loginInfo.sgurl;
                                    CouchbaseReplicator.startCBReplicator(loginInfo.username, loginInfo.password);
                                }
                            }
                            else if (AppData.ReplicationStatus == "Error")
                            {
                                // Same sequence again, for the "Error" status.
                                LoginInfo loginInfo = loginInfoDataAccess.GetLoginInfo();
                                if (loginInfo != null)
                                {
                                    AppData.sgurl = loginInfo.sgurl;
                                    CouchbaseReplicator.startCBReplicator(loginInfo.username, loginInfo.password);
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    finally
                    {
                        // Awaited so the dialog is fully dismissed before the method's work is
                        // complete.
                        await loadingDialog.DismissAsync();
                    }
                }
                else
                {
                    // With no network, the view is shown and nothing else happens: no dialog
                    // appears and the replicator is not called.
                    test.IsVisible = true;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
