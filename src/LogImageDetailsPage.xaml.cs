/*
 * Shows an image decoded from an in-memory byte buffer and flags when the device is offline. The
 * title comes from the file name of the given path, or from the model's filename when no path is
 * given. While the page is visible, it handles "OnConnectionChanged" messages from App. On
 * reconnection it shows a loading dialog and, if replication is Stopped, Offline or Error,
 * restarts the Couchbase replicator with stored login details. The subscription is added on
 * appearing and removed on disappearing, so these two overrides must stay paired.
 */
using System;
using System.IO;
using Plugin.Connectivity;
using Xamarin.Forms;
using XF.Material.Forms.UI.Dialogs;

namespace ZalmeDex
{
    public partial class LogImageDetailsPage : ContentPage
    {
        public LogImageDetailsPage(FilesModel model, byte[] buffer, string filepath = "")
        {
            InitializeComponent();
            if (!string.IsNullOrEmpty(filepath) && filepath != "")
            {
                // For example, "/photos/log1.jpg" gives the title "log1.jpg".
                Title = Path.GetFileName(filepath);
            }
            else
            {
                Title = model.filename;
            }
            // The factory wraps the captured buffer in a new stream each time the image source
            // reads it.
            selectedImage.Source = ImageSource.FromStream(() => new MemoryStream(buffer));
        }
		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Sets the indicator for the current state, since the message only arrives when
			// connectivity changes.
			if (CrossConnectivity.Current.IsConnected)
			{
				test.IsVisible = false;
			}
			else
			{
				test.IsVisible = true;
			}
			MessagingCenter.Subscribe<App>(this, "OnConnectionChanged", async (sender) => {
				try
				{
					LoginInfoDataAccess loginInfoDataAccess = new LoginInfoDataAccess();
					if (CrossConnectivity.Current.IsConnected)
					{
						// Dismissed in the finally block, so the dialog closes even if restarting
						// fails.
						var modal = await MaterialDialog.Instance.LoadingDialogAsync("Please wait...", AppData.loadingDialogConfiguration);
						try
						{
							try
							{
								test.IsVisible = false;
								if (AppData.ReplicationStatus == "Stopped")
								{
									LoginInfo loginInfo = loginInfoDataAccess.GetLoginInfo();
									// Without stored login details, the replicator is not
									// restarted.
									if (loginInfo != null)
									{
										AppData.sgurl = loginInfo.sgurl;
										CouchbaseReplicator.startCBReplicator(loginInfo.username, loginInfo.password);
									}
								}
								else if (AppData.ReplicationStatus == "Offline")
								{
									LoginInfo loginInfo = loginInfoDataAccess.GetLoginInfo();
									if (loginInfo != null)
									{
										AppData.sgurl = loginInfo.sgurl;
										CouchbaseReplicator.startCBReplicator(loginInfo.username, loginInfo.password);
									}
								}
								else if (AppData.ReplicationStatus == "Error")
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
							await modal.DismissAsync();
						}
					}
					else
					{
						test.IsVisible = true;
					}
					loginInfoDataAccess = null;
				}
				catch (Exception)
				{
				}
			});
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			// Stops this page from handling connection messages while it is hidden.
			MessagingCenter.Unsubscribe<App>(this, "OnConnectionChanged");
		}
	}
}
