/*
 * Shows one attached image with a trash toolbar button that deletes the image file and its entry
 * from the task model, then closes the page and sends "ImageListUpdate". While the page is visible
 * it also tracks connectivity: it toggles the offline indicator and restarts Couchbase replication
 * from the stored login when the connection returns.
 */
using System;
using System.IO;
using Plugin.Connectivity;
using ZalmeDex.Helpers;
using Xamarin.Forms;
using XF.Material.Forms.UI.Dialogs;
using XF.Material.Forms.UI.Dialogs.Configurations;

namespace ZalmeDex
{
	public partial class ShowImageDetail : ContentPage
	{
		/// <summary>
		/// Index into mitask.steps whose image list is edited; it is used only when page is
		/// "executionSteps".
		/// </summary>
		public int seleced_Index;
		MechanicalIntegrityTaskExecutionModel mitask = new MechanicalIntegrityTaskExecutionModel();
		public string ImagePath="";
		/// <summary>
		/// Selects which list Handle_Clicked edits: "executionSteps" for one step's images,
		/// "taskexecution" for the task's own images.
		/// </summary>
		public string page = "";
		string FileName = "";
		public ShowImageDetail (ImageSource selectedImagePath,int selecedIndex, object filepath,string pagename, MechanicalIntegrityTaskExecutionModel executionModel)
		{
			InitializeComponent ();
			// Any failure here is swallowed, so the page can still open without a title or without
			// the trash button.
			try {
				mitask=executionModel;
				GallaryImage.Source = selectedImagePath;
			   FileName = Path.GetFileName(selectedImagePath.ToString());
				if(!string.IsNullOrEmpty(FileName) && FileName != ""){
					Title = FileName;
				}else{
					Title = "";
				}
				ImagePath = filepath.ToString();
				seleced_Index = selecedIndex;
				page = pagename;
				ToolbarItem bars=new ToolbarItem
				{
					Command=new Command(Handle_Clicked),
					IconImageSource="trash.png",
					Order=ToolbarItemOrder.Primary,
					Priority = 0
				};
				ToolbarItems.Add(bars);

			} catch (Exception) {
			}
		}
		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Sets the indicator once on appearing, since the subscription below reacts only to
			// later connection changes.
			if (CrossConnectivity.Current.IsConnected){
				test.IsVisible = false;
			}else{
				test.IsVisible = true;
			}
			// Subscribed on each appearance and removed in OnDisappearing, so repeated visits
			// don't stack handlers.
			MessagingCenter.Subscribe<App>(this, "OnConnectionChanged",async sender =>
			{   
				try{
					LoginInfoDataAccess loginInforDataAccess = new LoginInfoDataAccess();
					if (CrossConnectivity.Current.IsConnected){
						var loadingDialog = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...",configuration:AppData.loadingDialogConfiguration);
						try{
							test.IsVisible = false;
							// Replication restarts only from the "Stopped", "Offline" or "Error"
							// states; any other status, or no stored login, leaves it untouched.
							if (AppData.ReplicationStatus == "Stopped"){
								LoginInfo loginInfo = loginInforDataAccess.GetLoginInfo();
								if (loginInfo != null){
									AppData.sgurl=loginInfo.sgurl;
									CouchbaseReplicator.startCBReplicator(loginInfo.username, loginInfo.password);
								}
							}else if (AppData.ReplicationStatus == "Offline"){
								LoginInfo loginInfo = loginInforDataAccess.GetLoginInfo();
								if (loginInfo != null){
									AppData.sgurl=loginInfo.sgurl;
									CouchbaseReplicator.startCBReplicator(loginInfo.username, loginInfo.password);
								}
							} else if (AppData.ReplicationStatus == "Error"){	
								LoginInfo loginInfo = loginInforDataAccess.GetLoginInfo();
								if (loginInfo != null){
									AppData.sgurl=loginInfo.sgurl;
									CouchbaseReplicator.startCBReplicator(loginInfo.username, loginInfo.password);
								}
							}
						}catch(Exception){
						}finally{
							// Runs in finally so the loading dialog closes even when restarting
							// replication throws.
							await loadingDialog.DismissAsync();
						}
					}else{
					   test.IsVisible = true;
					}
					loginInforDataAccess= null;
				}catch(Exception){
				}
			});
		}
		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
		}
		void Handle_Clicked ()	
		{
			try{
				// Each entry equal to ImagePath is deleted from storage (through IImageIos on iOS,
				// directly elsewhere) and removed from the chosen list; any other page value
				// removes nothing but still closes the page.
				if(page == "executionSteps"){
					for(int m = 0;m<mitask.steps[seleced_Index].imagefile.Count;m++){
						if(mitask.steps[seleced_Index].imagefile[m].Equals(ImagePath)){
							if (Device.OS == TargetPlatform.iOS){
								DependencyService.Get<IImageIos>().DeleteImage(ImagePath);
							}else{
								if (File.Exists(ImagePath)){
									File.Delete(ImagePath);
								} 
							}	
							mitask.steps[seleced_Index].imagefile.RemoveAt(m);
						}
					}
				}else if(page == "taskexecution"){
					for(int i = 0;i<mitask.imagefile.Count;i++){
						if(mitask.imagefile[i].Equals(ImagePath)){
							if (Device.OS == TargetPlatform.iOS){
								DependencyService.Get<IImageIos>().DeleteImage(ImagePath);
							}else{
								if (File.Exists(ImagePath)){
									File.Delete(ImagePath);
								}
							}
							mitask.imagefile.RemoveAt(i);
						}
					}
				}
				// Pops back before notifying, so the previous page can rebuild its image list;
				// errors anywhere in this method are swallowed.
				Navigation.PopAsync();
				MessagingCenter.Send((App)Application.Current, "ImageListUpdate");
			}catch(Exception){
			}
		}
	}
}
