/*
 * Restarts Couchbase replication from the stored login and builds a data template for tappable
 * attachment images. RestartReplication reads AppData.ReplicationStatus and, when online, restarts
 * with the saved username, password and sgurl behind a loading dialog. When offline it shows the
 * test view instead. Any exception ends up in the outer catch, which discards it.
 */
using FFImageLoading.Forms;
using Plugin.Connectivity;
using Plugin.Media;
using Plugin.Media.Abstractions;
using ZalmeDex.Models;
using ZalmeDex.Views;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XF.Material.Forms.UI.Dialogs;
using MaterialFrame = Sharpnado.MaterialFrame.MaterialFrame;

namespace ZalmeDex
{
	public partial class ExecuteSteps : ContentPage, ISwipeCallBack
	{
		private async void RestartReplication()
		{
			try
			{
				var userService = new LoginInfoDataAccess();
				// When offline, no dialog is shown and replication is not touched; only the test
				// view is made visible.
				if (CrossConnectivity.Current.IsConnected)
				{
					var d = await MaterialDialog.Instance.LoadingDialogAsync("Please wait...", configuration: AppData.loadingDialogConfiguration);
					// The exception is held instead of thrown at once so the loading dialog is
					// dismissed before it propagates.
					Exception replicationException = null;
					try
					{
						test.IsVisible = false;
						// Stopped, Offline and Error all restart the same way; any other status
						// leaves the replicator alone.
						if (AppData.ReplicationStatus == "Stopped")
						{
							var userCredentaial = userService.GetLoginInfo();
							// With no stored login, nothing is started.
							if (userCredentaial != null)
							{
								AppData.sgurl = userCredentaial.sgurl;
								CouchbaseReplicator.startCBReplicator(userCredentaial.username, userCredentaial.password);
							}

						}
						else if (AppData.ReplicationStatus == "Offline")
						{

							var userCredentaial = userService.GetLoginInfo();
							if (userCredentaial != null)
							{
								AppData.sgurl = userCredentaial.sgurl;
								CouchbaseReplicator.startCBReplicator(userCredentaial.username, userCredentaial.password);
							}

						}
						else if (AppData.ReplicationStatus == "Error")
						{
							var userCredentaial = userService.GetLoginInfo();
							if (userCredentaial != null)
							{
								AppData.sgurl = userCredentaial.sgurl;
								CouchbaseReplicator.startCBReplicator(userCredentaial.username, userCredentaial.password);
							}
						}
					}
					catch (Exception ex)
					{
						replicationException = ex;
					}
					await d.DismissAsync();
					if (replicationException != null)
					{
						throw replicationException;
					}
				}
				else
				{
					test.IsVisible = true;
				}
				userService=null;
			}
			catch (Exception)
			{
			}
		}

		private DataTemplate CreateAttachmentImageTemplate()
		{
			return new DataTemplate(() =>
			{
				var image = new CachedImage
				{
					DownsampleToViewSize = true,
					HeightRequest = 100d,
					Aspect = Aspect.AspectFill,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				AbsoluteLayout.SetLayoutFlags(image, AbsoluteLayoutFlags.All);
				// Proportional bounds of 1,1,1,1 place the image at full width and height, so it
				// fills its layout.
				AbsoluteLayout.SetLayoutBounds(image, new Rectangle(1d, 1d, 1d, 1d));
				// Binding to "." hands each list item itself to the image as its source.
				image.SetBinding(CachedImage.SourceProperty, new Binding("."));

				// Only a double tap opens ImageHandle_Tapped.
				var imageTap = new TapGestureRecognizer { NumberOfTapsRequired = 2 };
				imageTap.Tapped += ImageHandle_Tapped;
				image.GestureRecognizers.Add(imageTap);

				return image;
			});
		}
	}
}
