/*
 * Collects a contractor injury or illness record on a Xamarin.Forms page and saves it as a
 * Couchbase Lite document. The constructor finds the logged-in user in AppData.RegisterUser, keeps
 * that user's ids and builds the unit list. When there is more than one unit it shows a picker;
 * otherwise it picks the single unit itself. Each required field's Completed handler and the
 * picker's change handler call validation, which enables Save only when all required values are
 * present. While the page is visible, connection-change messages restart replication. Save copies
 * the form into a model, converts it to a document and pops the page.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Couchbase.Lite;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


using XF.Material.Forms.UI.Dialogs.Configurations;

namespace ZalmeDex
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AddContractor_InjuryIllnesslog : ContentPage
	{
		/// <summary>
		/// Parallel to unitIdNameList by index: the picker shows names, and the same position here
		/// gives the unit id.
		/// </summary>
		List<string> unitIdList;
		List<string> unitIdNameList;
		DateTime minimumDate;
		DateTime maximumDate;

		public bool isbuttontapped = true;

		string userid = "";
		string facility_id = "";
		string company_Id = "";
		string selectedTagNum = "";
		/// <summary>
		/// Stays empty until a single unit is auto-chosen or the picker selects one, and validation
		/// keeps Save disabled while it is empty.
		/// </summary>
		string unit_id = "";
		public AddContractor_InjuryIllnesslog()
		{


			InitializeComponent();
			try
			{
				// getUsersData is called before the loop reads AppData.RegisterUser.
				MainPage mainPage = new MainPage();
				mainPage.getUsersData();
				for (int i = 0; i < AppData.RegisterUser.Count; i++)
				{
					if (AppData.Username == AppData.RegisterUser[i].UserName)
					{
						// Appends an entry with the user's ids to the shared
						// AppData.RefSampleLogsList each time this page is constructed for a
						// matching user.
						AppData.RefSampleLogsList.Add(new RefrigerantSampleModel()
						{
							companyId = AppData.RegisterUser[i].CompanyId,
							facilityId = AppData.RegisterUser[i].FacilityId,
							userId = AppData.RegisterUser[i].Id
						});
						userid = AppData.RegisterUser[i].Id;
						company_Id = AppData.RegisterUser[i].CompanyId;
						facility_id = AppData.RegisterUser[i].FacilityId;

						unitIdList = new List<string>();
						unitIdNameList = new List<string>();
						// Role "User" draws units from the user's own list; any other role uses
						// AppData.processdata.
						if (AppData.RegisterUser[i].RoleName == "User")
						{
							if (AppData.RegisterUser[i].units != null && AppData.RegisterUser[i].units.Count > 0)
							{
								for (int j = 0; j < AppData.RegisterUser[i].units.Count; j++)
								{
									unitIdList.Add(AppData.RegisterUser[i].units[j].id.ToString());
									unitIdNameList.Add(AppData.RegisterUser[i].units[j].name);
								}

								// With two or more units the picker is shown and unit_id waits for
								// a selection. With exactly one, for example a single unit with id
								// 7, the picker is hidden and unit_id becomes "7".
								if (unitIdList != null && unitIdList.Count > 1)
								{
									frmSelectProcess.IsVisible = true;
									stkSelectProcess.IsVisible = true;
									ProcessPicker.IsVisible = true;
									ProcessPicker.ItemsSource = unitIdNameList;

								}
								else
								{
									frmSelectProcess.IsVisible = false;
									stkSelectProcess.IsVisible = false;
									ProcessPicker.IsVisible = false;
									unit_id = AppData.RegisterUser[i].units[0].id.ToString();
								}
							}
						}
						else
						{

							if (AppData.processdata != null && AppData.processdata.Count > 0)
							{
								for (int j = 0; j < AppData.processdata.Count; j++)
								{
									unitIdList.Add(AppData.processdata[j].id.ToString());
									unitIdNameList.Add(AppData.processdata[j].name);
								}

								if (unitIdList != null && unitIdList.Count > 1)
								{
									frmSelectProcess.IsVisible = true;
									stkSelectProcess.IsVisible = true;
									ProcessPicker.IsVisible = true;
									ProcessPicker.ItemsSource = unitIdNameList;
								}
								else
								{
									frmSelectProcess.IsVisible = false;
									stkSelectProcess.IsVisible = false;
									ProcessPicker.IsVisible = false;
									unit_id = AppData.processdata[0].id.ToString();

								}

							}
						}


						// Only the first entry whose UserName matches is used.
						break;
					}
				}
			}
			catch (Exception ex)
			{
			}

			finally
			{
				// Runs whether or not setup threw, so Save starts disabled and only validation can
				// enable it.
				btnSave.IsEnabled = false;
				btnClose.IsEnabled = true;

			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			try
			{
				// The "test" element acts as the offline indicator, visible only while there is no
				// connection.
				if (CrossConnectivity.Current.IsConnected)
				{
					test.IsVisible = false;
				}
				else
				{
					test.IsVisible = true;
				}


				// Subscribed on every appearance and paired with the unsubscribe in
				// OnDisappearing. When the connection returns, a status of Stopped, Offline or
				// Error reloads the stored login info and restarts the replicator with its
				// credentials. The loading dialog is dismissed in finally even if the restart
				// throws.
				MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", async sender =>
				{
					LoginInfoDataAccess loginInfoDataAccess = new LoginInfoDataAccess();
					if (CrossConnectivity.Current.IsConnected)
					{
						var loading = await XF.Material.Forms.UI.Dialogs.MaterialDialog.Instance.LoadingDialogAsync("Please wait...",
		AppData.loadingDialogConfiguration);
						try
						{
							test.IsVisible = false;
							if (AppData.ReplicationStatus == "Stopped")
							{
								LoginInfo loginInfoobj = loginInfoDataAccess.GetLoginInfo();
								if (loginInfoobj != null)
								{
									AppData.sgurl = loginInfoobj.sgurl;

									CouchbaseReplicator.startCBReplicator(loginInfoobj.username, loginInfoobj.password);
								}
							}
							else if (AppData.ReplicationStatus == "Offline")
							{
								LoginInfo loginInfoobj = loginInfoDataAccess.GetLoginInfo();
								if (loginInfoobj != null)
								{
									AppData.sgurl = loginInfoobj.sgurl;
									CouchbaseReplicator.startCBReplicator(loginInfoobj.username, loginInfoobj.password);
								}
							}
							else if (AppData.ReplicationStatus == "Error")
							{
								LoginInfo loginInfoobj = loginInfoDataAccess.GetLoginInfo();
								if (loginInfoobj != null)
								{
									AppData.sgurl = loginInfoobj.sgurl;
									CouchbaseReplicator.startCBReplicator(loginInfoobj.username, loginInfoobj.password);
								}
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
					else
					{
						test.IsVisible = true;
					}

					loginInfoDataAccess = null;
				});


				DateTime dateTime;
				dateTime = DateTime.Now;
				// Limits the date picker to the current calendar year, from 1 January to 31
				// December.
				minimumDate = new DateTime(dateTime.Year, 1, 1);
				maximumDate = new DateTime(dateTime.Year, 12, 31);
				txtDate.MinimumDate = minimumDate;
				txtDate.MaximumDate = maximumDate;
			}
			catch (Exception ex)
			{ }
		}

		protected override void OnDisappearing()
		{
			// Removes the subscription so connection changes no longer touch this page's controls
			// after it leaves.
			MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
			base.OnDisappearing();
		}

		private void txtCaseNo_Completed(object sender, EventArgs e)
		{
			try
			{
				if (string.IsNullOrEmpty(txtCaseNo.Text))
				{
					// The alert is not awaited, so validation runs right away even when the field
					// is empty.
					this.DisplayAlert("Alert", "Case No. value can not be empty.", "OK");
				}

				validation();
			}
			catch (Exception ex)
			{

			}
		}
		private void txtNameOfInjured_Completed(object sender, EventArgs e)
		{
			try
			{
				if (string.IsNullOrEmpty(txtNameOfInjured.Text))
				{
					this.DisplayAlert("Alert", "Name Of Injured value can not be empty.", "OK");
				}

				validation();
			}
			catch (Exception ex)
			{

			}
		}
		private void txtContractCompanyName_Completed(object sender, EventArgs e)
		{
			try
			{
				if (string.IsNullOrEmpty(txtContractCompanyName.Text))
				{
					this.DisplayAlert("Alert", "Contract Company Name value can not be empty.", "OK");
				}

				validation();
			}
			catch (Exception ex)
			{

			}
		}
		private void txtNatureOfInjuryOrIllness_Completed(object sender, EventArgs e)
		{
			try
			{
				if (string.IsNullOrEmpty(txtNatureOfInjuryOrIllness.Text))
				{
					this.DisplayAlert("Alert", "Nature Of Injury Or Illness value can not be empty.", "OK");
				}

				validation();
			}
			catch (Exception ex)
			{

			}
		}
		/// <summary>
		/// Other comments are optional, so no validation runs here.
		/// </summary>
		private void txtOtherComments_Completed(object sender, EventArgs e)
		{
		}


		private void ProcessPicker_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				int selectedIndex = (sender as Picker).SelectedIndex;

				// Picker items come from unitIdNameList in the same order, so the selected index
				// maps straight to the unit id.
				unit_id = unitIdList[selectedIndex];

				validation();
			}
			catch (Exception ex)
			{

			}
		}
		private void btnSave_Clicked(object sender, EventArgs e)
		{
			string currentyear = string.Empty;
			try
			{
				ContractorInjuryOrIllnessModel contractorInjuryOrIllness = new ContractorInjuryOrIllnessModel();
				contractorInjuryOrIllness.id = Guid.NewGuid().ToString();
				contractorInjuryOrIllness.userId = userid;
				contractorInjuryOrIllness.companyId = company_Id;
				contractorInjuryOrIllness.facilityId = facility_id;
				contractorInjuryOrIllness.unitId = unit_id;

				DateTime dateTime;
				dateTime = DateTime.Now;
				currentyear = dateTime.Year.ToString();
				// The year comes from the device clock, not from the chosen case date.
				contractorInjuryOrIllness.year = Convert.ToInt32(currentyear);
				contractorInjuryOrIllness.caseNo = txtCaseNo.Text;
				// Formatted with the invariant culture as month/day/year, independent of device
				// locale.
				contractorInjuryOrIllness.dateOfCase = txtDate.Date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
				contractorInjuryOrIllness.nameOfInjured = txtNameOfInjured.Text;
				contractorInjuryOrIllness.contractCompanyName = txtContractCompanyName.Text;
				contractorInjuryOrIllness.natureOfInjuryOrIllness = txtNatureOfInjuryOrIllness.Text;
				contractorInjuryOrIllness.recordable = switchRecordable.IsChecked;
				contractorInjuryOrIllness.lostTime = switchLostTime.IsChecked;
				contractorInjuryOrIllness.illness = switchIllness.IsChecked;
				contractorInjuryOrIllness.fatality = switchFatality.IsChecked;
				if (!string.IsNullOrEmpty(txtOtherComments.Text))
				{
					contractorInjuryOrIllness.otherComments = txtOtherComments.Text;
				}
				else
				{
					// An empty comment is stored as "" rather than null.
					contractorInjuryOrIllness.otherComments = "";
				}
				contractorInjuryOrIllness.isDeleted = false;
				contractorInjuryOrIllness.deletedBy = "";
				contractorInjuryOrIllness.dateDeleted = null;
				contractorInjuryOrIllness.createdBy = userid;
				// Both timestamps come from the picked date, not the current time. The "Z" is a
				// literal, so the local date is labelled as UTC without conversion.
				contractorInjuryOrIllness.dateCreated = txtDate.Date.ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ", CultureInfo.InvariantCulture);
				contractorInjuryOrIllness.updatedBy = userid;
				contractorInjuryOrIllness.dateUpdated = txtDate.Date.ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ", CultureInfo.InvariantCulture);
				List<string> channels = new List<string>();

				// Channels include every id in AppData.processdata, not only the selected unit.
				foreach (var unitlst in AppData.processdata)
				{
					channels.Add(unitlst.id);

				}
				contractorInjuryOrIllness.channels= channels;

				// Any failure while building or saving the document falls to the catch, which
				// shows an alert and keeps the page open.
				Couchbase.Lite.MutableDocument lubOillogdoc = CreateLubricationOilLogDocument(contractorInjuryOrIllness);
				CouchbaseReplicator.database.Save(lubOillogdoc);

				// Not awaited; the page closes only after a successful save.
				this.Navigation.PopAsync();


			}
			catch (Exception ex)
			{
				this.DisplayAlert("Alert", "Unable to save the record.", "OK");
			}
		}


		#region public static Couchbase.Lite.MutableDocument CreateLubricationOilLogDocument(ContractorInjuryOrIllnessModel data)
		/// <summary>
		/// Returns null for null input. Otherwise it copies each public instance property name and
		/// value into a dictionary and uses the model's id as the document id.
		/// </summary>
		public static Couchbase.Lite.MutableDocument CreateLubricationOilLogDocument(ContractorInjuryOrIllnessModel data)
		{
			if (data == null)
			{
				return null;
			}
			Dictionary<string, object> lubOillogdict = new Dictionary<string, object>();
			foreach (PropertyInfo propertyInfo in data.GetType().GetProperties(
				System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
			lubOillogdict[propertyInfo.Name] = propertyInfo.GetValue(data);
			return new Couchbase.Lite.MutableDocument(data.id.ToString(), lubOillogdict);
		}


		#endregion
		private void btnClose_Clicked(object sender, EventArgs e)
		{
			try
			{
				this.Navigation.PopAsync();
			}
			catch (Exception ex)
			{

			}
		}
		/// <summary>
		/// Shared by all the required-field handlers and the picker handler, so Save reflects the
		/// current state after any change.
		/// </summary>
		private void validation()
		{
			try
			{

				// Save is enabled only when all four text fields are non-empty and a unit is
				// chosen. For example, filled text fields with a visible picker left unselected
				// keep it disabled.
				if (string.IsNullOrEmpty(txtCaseNo.Text) || string.IsNullOrEmpty(txtNameOfInjured.Text)
				 || string.IsNullOrEmpty(txtContractCompanyName.Text)
				 || string.IsNullOrEmpty(txtNatureOfInjuryOrIllness.Text)
				 || string.IsNullOrEmpty(unit_id))
				{
					btnSave.IsEnabled = false;
				}
				else
				{
					btnSave.IsEnabled = true;
				}

			}
			catch (Exception e)
			{

			}
		}
	}
}
