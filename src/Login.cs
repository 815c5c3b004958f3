/*
 * A login page that checks the typed username and password and, on success, opens the main page
 * with Couchbase replication running. Button_Login_Clicked disables the form, rejects blank fields
 * and awaits ValidateUser. ValidateUser reports its result only through AppData flags
 * (isValidUser, isInternetNotAvailable, isResponseStatusZero), and the click handler reads those
 * flags to choose between navigating and showing an alert. Connectivity changes are rebroadcast
 * through MessagingCenter as "OnConnectionChanged". OnAppearing subscribes to that message to
 * update the offline label and restart replication, and OnDisappearing unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using RestSharp;
using Xamarin.Forms;

namespace ZalmeDex
{
	[global::Xamarin.Forms.Xaml.XamlCompilation (global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class Login : global::Xamarin.Forms.ContentPage
	{
		/// <summary>
		/// Created in the constructor; DisableLoginForm and EnableLoginForm recolor it, so they
		/// must not run before construction finishes.
		/// </summary>
		Xamarin.Forms.Label label_Rememberme;
		
		Common c = new Common();
		CredentialsDataAccess CDA = new CredentialsDataAccess();
		LoginInfoDataAccess LDA = new LoginInfoDataAccess();
		
		/// <summary>
		/// On Android this control is shown directly. On iOS it is never added to the layout and
		/// only holds the state that the image button mirrors. Its Checked value decides whether
		/// credentials are saved after login.
		/// </summary>
		XLabs.Forms.Controls.CheckBox Checkbox_Rememberme = new XLabs.Forms.Controls.CheckBox();

		/// <summary>
		/// On iOS this button takes the checkbox's place, and its Image file name is the only
		/// record of the toggle state.
		/// </summary>
		Button button = new Button ();
		
		[System.Obsolete]
		public Login ()
		{
			InitializeComponent ();


			//Detect network changes in login form, if available then refresh the changes or show not available msg, here, we make use of "MessageCenter" feature in Xamarin.
			CrossConnectivity.Current.ConnectivityChanged += async (sender, args) => {
				// The handler only broadcasts the message. The page reacts through the
				// subscription made in OnAppearing, so while the page is not shown, nothing here
				// responds.
				MessagingCenter.Send<App> ((App)Xamarin.Forms.Application.Current, "OnConnectionChanged");
			};

			Checkbox_Rememberme.WidthRequest = 35;
			Checkbox_Rememberme.HeightRequest = 35;
			Checkbox_Rememberme.IsVisible = true;
			Checkbox_Rememberme.VerticalOptions = LayoutOptions.CenterAndExpand;
			Checkbox_Rememberme.HorizontalOptions = LayoutOptions.EndAndExpand;
			Checkbox_Rememberme.Margin = new Thickness(0, 0, 5, 0);
			// Unchecking the box, including through the iOS button, removes stored credentials
			// through RememberMeChecked.
			Checkbox_Rememberme.CheckedChanged += RememberMeChecked;
		
			label_Rememberme = new Label() {
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.Start,
				TextColor = Color.FromHex("#333333"),
				Text = "Remember Me",
				Style = (Xamarin.Forms.Style)Xamarin.Forms.Application.Current.Resources["AuthorTitle"]
			};
			
			Grid rememberMe_relativeLayout;
			rememberMe_relativeLayout = new Grid();
			rememberMe_relativeLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
			// Star widths of 40 and 60 split the row 40%/60%: the checkbox or button goes in
			// column 0 and the label in column 1.
			rememberMe_relativeLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Star) });
			rememberMe_relativeLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60, GridUnitType.Star) });

			// initialize the control
			if (Device.OS == TargetPlatform.iOS) {
				versionno.Text = DependencyService.Get<IAppVersionProvider>().GetVersion();
				button.VerticalOptions = LayoutOptions.CenterAndExpand;
				button.HorizontalOptions = LayoutOptions.EndAndExpand;
				button.WidthRequest = 35;
				button.HeightRequest = 35;
				// set checkbox image here
				if (Checkbox_Rememberme.Checked) {
					button.Image = "checked_checkbox.png";
				} else {
					button.Image = "unchecked_checkbox.png";
				}
				button.Clicked += RememberedMecheckedI;
				rememberMe_relativeLayout.Children.Add (button, 0, 0);
				rememberMe_relativeLayout.Children.Add (label_Rememberme, 1, 0);
			} else if (Device.OS == TargetPlatform.Android) {
				versionno.Text = DependencyService.Get<IAppVersionProvider>().GetVersion();
				rememberMe_relativeLayout.Children.Add (Checkbox_Rememberme, 0, 0);
				rememberMe_relativeLayout.Children.Add (label_Rememberme, 1, 0);
			}

			placeForRememberMe.Children.Add(rememberMe_relativeLayout);

			//Action to be taken while typing in the Entry_Username textbox.
			Entry_Username.TextChanged += EntryUsername_TextChanged;

			//Action to be taken while typing in the Entry_Password textbox.
			Entry_Password.TextChanged += EntryPassword_TextChanged;

			//This enables the enter / newline key in the Username textbox and moves the cursor to the password textbox.
			Entry_Username.Completed += EntryUsername_Completed;
			
		}

		[System.Obsolete]
		void RememberedMecheckedI(object sender, EventArgs args)
		{
			// The toggle is keyed on the current image file name, and an image matching neither
			// name leaves everything unchanged. Setting Checked raises CheckedChanged, so turning
			// the box off here also clears stored credentials.
			if (button.Image == "checked_checkbox.png") { 
				Checkbox_Rememberme.Checked = false;
				button.Image = "unchecked_checkbox.png";
			} else if (button.Image == "unchecked_checkbox.png") { 
				Checkbox_Rememberme.Checked = true;
				button.Image = "checked_checkbox.png";
			}
		}
		
		void RememberMeChecked(object sender, EventArgs args)
		{
			// Only unchecking acts here. Checking the box saves nothing until the login handler
			// stores credentials.
			if (!Checkbox_Rememberme.Checked) {
				
				CDA.RemoveCredential();
				
			}
			
		}

		void EntryUsername_Completed(object sender, EventArgs args)
		{
			Entry_Password.Focus();
		}

		void EntryUsername_TextChanged(object sender, EventArgs args)
		{
			Warning_Username.IsVisible = false;
		}

		void EntryPassword_TextChanged(object sender, EventArgs args)
		{
			Warning_Password.IsVisible = false;
		}

		async void Button_Login_Clicked(object sender, EventArgs e)
		{

			try {
				
				// The form stays disabled for the whole attempt, and each early return below
				// re-enables it first.
				DisableLoginForm();
				
				// When both fields are empty, both warnings show. Otherwise only the first missing
				// field is flagged: username "" with password "x" shows only Warning_Username.
				if (string.IsNullOrEmpty (Entry_Username.Text) && string.IsNullOrEmpty (Entry_Password.Text)) {
					Warning_Username.IsVisible = true;
					Warning_Password.IsVisible = true;
					
					EnableLoginForm();
					
					return;
				}

				// This if loop displays a warning message if the username entry is blank.
				if (string.IsNullOrEmpty (Entry_Username.Text)) {
					// This makes the warning icon visible in the username textbox.
					Warning_Username.IsVisible = true;
					
					EnableLoginForm();
					
					return;
				} else if (string.IsNullOrEmpty (Entry_Password.Text)) {
					// This makes the warning icon visible in the password textbox.
					Warning_Password.IsVisible = true;
					
					EnableLoginForm();
					
					return;
				}

				
				activityIndicator.IsRunning = true;
				// ValidateUser returns no value, so the outcome is read from AppData right after
				// the await.
				await ValidateUser();

				// Failure messages are chosen in order: no internet first, then service
				// unreachable (status 0), and otherwise wrong credentials.
				if (AppData.isValidUser) {
					//After validation is complete.
					AppData.Username = Entry_Username.Text;
					AppData.Password = Entry_Password.Text;
					if (Checkbox_Rememberme.Checked) {
						CDA.RememberCredential(AppData.Username, AppData.Password);
					}
					
					// Replication starts with the typed credentials before MainPage is replaced.
					CouchbaseReplicator.startCBReplicator(Entry_Username.Text, Entry_Password.Text);

					// The line below takes us to the next page which is in this case the main page.
					Xamarin.Forms.Application.Current.MainPage = new NavigationPage(new MainPage());
					

				} else {

					//Here, we determine the issue and popup a message
					if (AppData.isInternetNotAvailable) {
					//Here, we display a message that the app is offline
					await DisplayAlert ("Login Failed", "Device is not connected to internet, Please try again later.", "OK");
					} else if (AppData.isResponseStatusZero) {
						//Here, we display a message that the service is down
						await DisplayAlert ("Login Failed", " Please try again.", "OK");
					} else {
						//Here, we display a message showing that there is an error for incorrect credentials
						if (Checkbox_Rememberme.Checked) {
							CDA.RememberCredential(AppData.Username, AppData.Password);
						}
						await DisplayAlert ("Login Failed", "Wrong credentials, Please try again.", "OK");
					}
				}

				EnableLoginForm();
				
				activityIndicator.IsRunning = false;

			} catch (Exception ex) {
				//We try not to display error messages to our users so we catch them internally.
			}
		}
		

		[System.Obsolete]
		public async Task ValidateUser()
		{

			
			try
			{

				// Username and password validation 
				string deviceOS = "iphone";
				// Resetting the flag first means an earlier successful login cannot carry over
				// into this attempt.
				AppData.isValidUser = false;
				// There are three paths. Online with HTTP 200, the server response is parsed.
				// Online with another status, code 0 marks the service unreachable and any other
				// code falls back to stored login info. Offline, stored login info is used, or the
				// internet is flagged as unavailable.
				if (c.InternetConnectivity())
				{
					if (Device.OS == TargetPlatform.iOS)
					{
						deviceOS = "iphone";
					}
					else
					{
						deviceOS = "android";
					}

					// The base URL comes from the ZALMEDEX_LOGIN_URL environment variable or a
					// default, followed by URL-encoded path segments for username and password and
					// then the device name. For example, user "a b" becomes "a+b".
					var client = new RestClient((Environment.GetEnvironmentVariable("ZALMEDEX_LOGIN_URL") ?? "https://api.loginservice.example") + "/api/User/MobileLogin/" + HttpUtility.UrlEncode(Entry_Username.Text) + "/" + HttpUtility.UrlEncode(Entry_Password.Text) + "/" + deviceOS);
					var request = new RestRequest(RestSharp.Method.POST);
					request.AddHeader("cache-control", "no-cache");
					// In RestSharp, a request that gets no HTTP response, such as one that times
					// out, comes back with status code 0; that case is handled below.
					request.Timeout = 15000; //15 seconds
					IRestResponse response = await client.ExecuteTaskAsync(request);

					if (response.StatusCode == System.Net.HttpStatusCode.OK)
					{
						// JObject indexing returns null for a missing key, so ToString on a
						// missing field throws. The outer catch then leaves isValidUser false. Id
						// is fixed at 1 for every login.
						var dynObj = JObject.Parse(response.Content);
						var loginInfo = new LoginInfo
						{
							Id = 1,
							userid = dynObj["userid"].ToString(), //User
							username = dynObj["username"].ToString(),
							roleid = dynObj["roleid"].ToString(), //User
							rolename = dynObj["rolename"].ToString(),
							companyid = dynObj["companyid"].ToString(), //Company
							companyname = dynObj["companyname"].ToString(),
							facilityid = dynObj["facilityid"].ToString(), //Facility
							facilityname = dynObj["facilityname"].ToString(),
							
							app_version = dynObj["appversion"].ToString(),
							cbbucket = dynObj["cbbucket"].ToString(),
							sgurl = dynObj["sgurl"].ToString(),
							password = Entry_Password.Text
						};
						AppData.User_Facilityid = loginInfo.facilityid;
						AppData.User_id = loginInfo.userid;
						AppData.AppVersion = loginInfo.app_version;
						AppData.Companyid = loginInfo.companyid;
						// iPhone App Store compatibility
						if (Device.OS == TargetPlatform.iOS)
						{
							string appStoreAppVersion = "";
							// get current AppStore app version if available
							appStoreAppVersion = DependencyService.Get<IAppVersion>().GetAppStoreAppVersion();
							string assemblyAppVersion = DependencyService.Get<IAppVersionProvider>().GetVersion();
							// If the App Store lookup returns an empty string, the version sent by
							// the server is used instead.
							if (appStoreAppVersion == "")
							{
								// if AppStore check failed for some reason, we use the version set globally from the DB
								appStoreAppVersion = AppData.AppVersion;
							}
							// Version needs dotted numbers, and a malformed string throws into the
							// catch. For example, store "2.1.0" against assembly "2.0.5" gives
							// CompareTo = 1, so AppVersion becomes "2.1.0". When the store version
							// is older, the server's value stays.
							Version appStoreAppVersionObject = new Version(appStoreAppVersion);
							Version assemblyAppVersionObject = new Version(assemblyAppVersion);
							int comparisonResult = appStoreAppVersionObject.CompareTo(assemblyAppVersionObject);
							if (!String.IsNullOrEmpty(appStoreAppVersion) && comparisonResult >= 0)
							{
								AppData.AppVersion = appStoreAppVersion;
							}
						}
						//End of iPhone app store compatibility coding
						
						var facilities = JsonConvert.DeserializeObject(dynObj["facilities"].ToString()) as JArray;
						// The lists are rebuilt on each successful login, with every array element
						// deserialized on its own.
						AppData.facilitydata = new List<Facility>();
						foreach (var facility in facilities)
						{
							var attachment = JsonConvert.DeserializeObject<Facility>(facility.ToString());
							AppData.facilitydata.Add(attachment);
						}
						
						var units = JsonConvert.DeserializeObject(dynObj["process"].ToString()) as JArray;
						AppData.processdata = new List<UnitList>();
						foreach (var unit in units)
						{
							var attachment = JsonConvert.DeserializeObject<UnitList>(unit.ToString());
							AppData.processdata.Add(attachment);
						}
						
					    
						LDA.UpdateLoginInfo(loginInfo);
						AppData.sgurl = loginInfo.sgurl;
						AppData.cbbucket = loginInfo.cbbucket;
						// Set only after all parsing and the local update succeed; an exception
						// anywhere earlier leaves the user invalid.
						AppData.isValidUser = true;
						
					    AppData.isInternetNotAvailable = false;
						AppData.isResponseStatusZero = false;
					}
					else
					{

						// Status 0 means no HTTP response arrived, so the service is reported as
						// unreachable rather than the credentials as wrong.
						if ((int)response.StatusCode == 0)
						{
							AppData.isValidUser = false;
							AppData.isResponseStatusZero = true;
						}
						else
						{
							// For any other error status, the typed values are compared with the
							// stored login info, and a match still lets the user in.
							LoginInfo loginInfo = LDA.GetLoginInfo();
							if(loginInfo.username == Entry_Username.Text && loginInfo.password == Entry_Password.Text){
								AppData.isValidUser = true;
								AppData.isResponseStatusZero = false;
							}
						}
					}
				}
				else
				{
					// Offline, a stored login matching the typed values is accepted, and sgurl is
					// taken from it for replication.
					if (LDA.GetLoginInfo() != null)
					{
						LoginInfo loginInfo = LDA.GetLoginInfo();
						if (loginInfo.username == Entry_Username.Text && loginInfo.password == Entry_Password.Text)
						{
						    AppData.isResponseStatusZero = false;
							AppData.isValidUser = true;
							AppData.sgurl = loginInfo.sgurl;
						}

					}
					else
					{
						// Offline with no stored login makes the click handler show the
						// no-internet alert.
						AppData.isInternetNotAvailable = true;
						AppData.isResponseStatusZero = false;
					}
				}

                // Set only when the whole check runs without throwing.
                AppData.isvalidationComplete = true;
			}
			catch (Exception ex)
			{
			}
		}



		/// <summary>
		/// A public wrapper that just awaits ValidateUser; results appear in AppData, not as a
		/// return value.
		/// </summary>
		public async Task Validate()
		{
			await ValidateUser();
		}
		
		public void DisableLoginForm() {
			
			Button_Login.IsEnabled = false;
			Entry_Username.IsEnabled = false;
			Entry_Password.IsEnabled = false;
			Checkbox_Rememberme.IsEnabled = false;
			
			// Greying the label signals that the checkbox is disabled; EnableLoginForm restores
			// the color.
			label_Rememberme.TextColor = Color.Silver;
			
		}
		
		public void EnableLoginForm() {
			
			Button_Login.IsEnabled = true;
			Entry_Username.IsEnabled = true;
			Entry_Password.IsEnabled = true;
			Checkbox_Rememberme.IsEnabled = true;
			
			label_Rememberme.TextColor = Color.FromHex("#333333");
			
		}
		

		protected override void OnAppearing()
		{

			// Check if the internet connectivity is available
			try {
				// The test label is the offline indicator: visible means no connection.
				if (CrossConnectivity.Current.IsConnected) {
					//Invisible Label means it is Connected
					test.IsVisible = false;
				} else {
					test.IsVisible = true;
				}


				// A fresh subscription is made on each appearance, and OnDisappearing removes it
				// so that handlers don't pile up.
				MessagingCenter.Subscribe<App> (this, "OnConnectionChanged", (sender) => {
					try {
						LoginInfoDataAccess ldata = new LoginInfoDataAccess();
						// On reconnect, a Stopped, Offline or Error replication status restarts
						// replication from the stored login.
						if (CrossConnectivity.Current.IsConnected) {
							//Invisible Label means it is Connected
							test.IsVisible = false;
							//We restart the CB Replicator here
							if (AppData.ReplicationStatus == "Stopped") {
								//I Need to restart the CB Replication ( Push / Pull ) as the connection has been detected.
								LoginInfo loginInfo = ldata.GetLoginInfo ();
								if (loginInfo != null) {
									AppData.sgurl = loginInfo.sgurl;

									CouchbaseReplicator.startCBReplicator (loginInfo.username, loginInfo.password);
								}
							} else if (AppData.ReplicationStatus == "Offline") {
								LoginInfo loginInfo = ldata.GetLoginInfo ();
								if (loginInfo != null) {
									AppData.sgurl = loginInfo.sgurl;

									CouchbaseReplicator.startCBReplicator (loginInfo.username, loginInfo.password);
								}
							} else if (AppData.ReplicationStatus == "Error") {
								LoginInfo loginInfo = ldata.GetLoginInfo ();
								if (loginInfo != null) {
									AppData.sgurl = loginInfo.sgurl;
									CouchbaseReplicator.startCBReplicator (loginInfo.username, loginInfo.password);
								}
							}

							// Whatever the status, replication is also started from the stored
							// login whenever one exists.
							LoginInfo loginInfoSecond = ldata.GetLoginInfo ();
							if (loginInfoSecond != null) {
								AppData.sgurl = loginInfoSecond.sgurl;
								CouchbaseReplicator.startCBReplicator (loginInfoSecond.username, loginInfoSecond.password);
							}
						} else {
							test.IsVisible = true;
						}
						
					} catch (Exception err) {
					}
				});

				// Saved credentials fill in the fields and tick the box. Setting Checked to true
				// raises RememberMeChecked, which does nothing for a checked box.
				Credentials credential = CDA.GetCredentials();
				if (credential != null) {
					Entry_Username.Text = credential.UserName;
					Entry_Password.Text = credential.Password;
					
					Checkbox_Rememberme.Checked = true;
					
					if(Device.OS == TargetPlatform.iOS){
						// Checked was just set to true, so this always picks the checked image.
						if (Checkbox_Rememberme.Checked) {
							button.Image = "checked_checkbox.png";
						} else {
							button.Image = "unchecked_checkbox.png";
						}
					}
					
					
				}
				
				
			} catch (Exception err) {
			}
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			// Pairs with the Subscribe call in OnAppearing.
			MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
		}
	}
}
