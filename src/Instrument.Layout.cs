/*
 * Builds the Instrument page: it loads the XAML and fills the named control fields, restarts
 * replication when the device is online and replication is stopped or failed, and supplies a list
 * template that shows each item as HTML.
 */
namespace ZalmeDex
{
	using System;
	using System.Runtime.CompilerServices;
	using global::Plugin.Connectivity;
	using global::Xamarin.Forms;
	using global::Xamarin.Forms.Xaml;
	using global::XF.Material.Forms.UI.Dialogs.Configurations;
	using global::XF.Material.Forms.UI.Dialogs;
	public partial class Instrument : global::Xamarin.Forms.ContentPage
	{
		
		/// <summary>
		/// Run this before reading any of these fields; FindByName returns null for a name that is
		/// absent from the XAML.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification="Auto generated code.")]
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private void InitializeComponent() {
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::ZalmeDex.Instrument));
			test = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::ZalmeDex.Views.ConnectionView>(this, "test");
			Process_Safty_Info = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ScrollView>(this, "Process_Safty_Info");
			Instruments = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "Instruments");
			Instrumentbutton = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Button>(this, "Instrumentbutton");
			InstrumentsOther = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "InstrumentsOther");
			Instrumentlayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "Instrumentlayout");
			Instrument_tagno = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Instrument_tagno");
			lbl_pidInstruments = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lbl_pidInstruments");
			Pid_Instrument = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Pid_Instrument");
			Instrument_Description = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Instrument_Description");
			Instrument_Service = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Instrument_Service");
			Instrument_Type = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Instrument_Type");
			Instrument_Manufacturer = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Instrument_Manufacturer");
			Instrument_Equipment = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Instrument_Equipment");
			Instrument_Equip_tag_type = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Instrument_Equip_tag_type");
			Instrument_ModelNo = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Instrument_ModelNo");
			SerialNumber = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "SerialNumber");
			Instrument_SerialNumber = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Instrument_SerialNumber");
			Instrument_ConnectionSizeUnit = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Instrument_ConnectionSizeUnit");
			Instrument_ConnectionSize = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Instrument_ConnectionSize");
			Type = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Type");
			Instrument_ConnectionType = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Instrument_ConnectionType");
			Instrument_DeviceRangeUnit = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Instrument_DeviceRangeUnit");
			Instrument_DeviceRange = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Instrument_DeviceRange");
			Instrument_CalibrationRangeUnit = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Instrument_CalibrationRangeUnit");
			Instrument_CalibrationRange = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Instrument_CalibrationRange");
			Instrument_Material = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Instrument_Material");
			Instrument_BurstPressureUnit = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Instrument_BurstPressureUnit");
			Instrument_BurstPressure = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Instrument_BurstPressure");
			Instrument_SafeWorkingPressureUnit = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Instrument_SafeWorkingPressureUnit");
			Instrument_SafeWorkingPressure = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Instrument_SafeWorkingPressure");
			Instrument_SafeWorkTemperatureUnit = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Instrument_SafeWorkTemperatureUnit");
			Instrument_SafeWorkTemperature = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Instrument_SafeWorkTemperature");
			Instrument_SupplyPowerUnit = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Instrument_SupplyPowerUnit");
			Instrument_SupplyPower = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Instrument_SupplyPower");
			Instrument_OutputSignal_unit = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Instrument_OutputSignal_unit");
			Instrument_OutputSignal = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Instrument_OutputSignal");
			EStop = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "EStop");
			EStopInstrumentlayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "EStopInstrumentlayout");
			EStopInstrument_tagno = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "EStopInstrument_tagno");
			lbl_pidEstopInstruments = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lbl_pidEstopInstruments");
			EStopPid_Instrument = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "EStopPid_Instrument");
			EStopInstrument_Description = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "EStopInstrument_Description");
			EStopInstrument_Service = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "EStopInstrument_Service");
			EStopInstrument_Type = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "EStopInstrument_Type");
			EStopInstrument_Manufacturer = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "EStopInstrument_Manufacturer");
			EStopInstrument_Equipment = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "EStopInstrument_Equipment");
			EStopInstrument_Equip_tag_type = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "EStopInstrument_Equip_tag_type");
			EStopInstrument_ModelNo = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "EStopInstrument_ModelNo");
			EStopInstrument_SerialNumber = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "EStopInstrument_SerialNumber");
			stckConfigureAdditionFields = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "stckConfigureAdditionFields");
			webViewAdditionFields = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::ZalmeDex.CustomControl.MyListView>(this, "webViewAdditionFields");
			button = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Button>(this, "button");
			layoutIndicator = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "layoutIndicator");
			actInd = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ActivityIndicator>(this, "actInd");
		}

		private async void RestartReplicationIfNeeded()
		{
			try
			{
				LoginInfoDataAccess loginInfoDataAccess = new LoginInfoDataAccess();
				// When online, a loading dialog covers the restart attempt; when offline, the test
				// view is shown instead.
				if (CrossConnectivity.Current.IsConnected)
				{
					IMaterialModalPage loadingDialog = await MaterialDialog.Instance.LoadingDialogAsync("Please wait...", AppData.loadingDialogConfiguration);
					try
					{
						try
						{
							test.IsVisible = false;
							// A restart happens only in these three states, and only if stored
							// login info exists; sgurl is copied before the replicator starts.
							if (AppData.ReplicationStatus == "Stopped"
								|| AppData.ReplicationStatus == "Offline"
								|| AppData.ReplicationStatus == "Error")
							{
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
						// The dialog is dismissed in finally, so it closes even if the restart
						// throws.
						await loadingDialog.DismissAsync();
					}
				}
				else
				{
					test.IsVisible = true;
				}
			}
			catch (Exception)
			{
			}
		}

		private global::Xamarin.Forms.DataTemplate CreateAdditionFieldTemplate()
		{
			return new global::Xamarin.Forms.DataTemplate(() =>
			{
				global::Xamarin.Forms.HtmlWebViewSource htmlSource = new global::Xamarin.Forms.HtmlWebViewSource();
				// Binding to "." makes each list item itself the web view's HTML.
				htmlSource.SetBinding(global::Xamarin.Forms.HtmlWebViewSource.HtmlProperty, new global::Xamarin.Forms.Binding("."));
				global::ZalmeDex.CustomControl.AutoWebView webView = new global::ZalmeDex.CustomControl.AutoWebView();
				webView.Source = htmlSource;
				global::Xamarin.Forms.Grid grid = new global::Xamarin.Forms.Grid();
				grid.Children.Add(webView);
				return new global::Xamarin.Forms.ViewCell { View = grid };
			});
		}
	}
}
