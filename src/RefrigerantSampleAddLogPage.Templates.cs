/*
 * Checks connectivity for the page and builds two list item templates. When the device is online,
 * testConnection shows a loading dialog and, if the replication status is Stopped, Offline or
 * Error, restarts CouchbaseReplicator with the stored login info. When offline, it shows the test
 * element instead. CreateImageItemTemplate builds a double-tappable image bound to each item, and
 * CreateAttachmentItemTemplate builds a text cell showing each item's shortFileName.
 */
using DLToolkit.Forms.Controls;
using FFImageLoading.Forms;
using ZalmeDex.Views;
using Plugin.Connectivity;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XF.Material.Forms.UI.Dialogs;
namespace ZalmeDex
{
    public partial class RefrigerantSampleAddLogPage : ContentPage
    {
        /// <summary>
        /// Being async void, callers cannot await it, and any exception ends in the outer catch
        /// with no result reported.
        /// </summary>
        async void testConnection()
        {
            try
            {
                LoginInfoDataAccess lidb = new LoginInfoDataAccess();
                if (CrossConnectivity.Current.IsConnected)
                {
                    // The dialog exists only on the online path, and the finally block closes it
                    // even when restarting replication throws.
                    var dialog = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", configuration: AppData.loadingDialogConfiguration);
                    try
                    {
                        this.test.IsVisible = false;
                        // All three listed statuses run identical steps; any other status leaves
                        // replication as it is.
                        if (AppData.ReplicationStatus == "Stopped")
                        {
                            var logininfo = lidb.GetLoginInfo();

                            // With no stored login info nothing is restarted and the dialog just
                            // closes.
                            if (logininfo != null)
                            {
                                AppData.sgurl = logininfo.sgurl;
                                CouchbaseReplicator.startCBReplicator(logininfo.username, logininfo.password);
                            }
                        }
                        else if (AppData.ReplicationStatus == "Offline")
                        {
                            var logininfo = lidb.GetLoginInfo();

                            if (logininfo != null)
                            {
                                AppData.sgurl = logininfo.sgurl;
                                CouchbaseReplicator.startCBReplicator(logininfo.username, logininfo.password);
                            }
                        }
                        else if (AppData.ReplicationStatus == "Error")
                        {
                            var logininfo = lidb.GetLoginInfo();

                            if (logininfo != null)
                            {
                                AppData.sgurl = logininfo.sgurl;
                                CouchbaseReplicator.startCBReplicator(logininfo.username, logininfo.password);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        await dialog.DismissAsync();
                    }
                }
                else
                {
                    // In the offline case no dialog is shown; only the test element is revealed.
                    this.test.IsVisible = true;
                }
                lidb = null;
            }
            catch (Exception)
            {
            }
        }

        DataTemplate CreateImageItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var image = new CachedImage
                {
                    DownsampleToViewSize = true,
                    HeightRequest = 100
                };
                AbsoluteLayout.SetLayoutFlags(image, AbsoluteLayoutFlags.All);
                // With AbsoluteLayoutFlags.All these values are proportional: width and height of
                // 1 fill the layout, and x of 1 then resolves to (parentWidth - parentWidth) * 1 =
                // 0, so the image covers everything.
                AbsoluteLayout.SetLayoutBounds(image, new Rectangle(1, 1, 1, 1));
                // The path "." binds Source to the item itself, so each item must be usable as an
                // image source.
                image.SetBinding(CachedImage.SourceProperty, ".");
                image.Aspect = Aspect.AspectFill;
                image.HorizontalOptions = LayoutOptions.FillAndExpand;

                var tap = new TapGestureRecognizer();
                tap.Tapped += ImageHandle_Tapped;
                // Only a double tap raises ImageHandle_Tapped.
                tap.NumberOfTapsRequired = 2;
                image.GestureRecognizers.Add(tap);
                return image;
            });
        }

        DataTemplate CreateAttachmentItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var cell = new TextCell();
                // Each attachment item needs a shortFileName property for the cell to show text.
                cell.SetBinding(TextCell.TextProperty, "shortFileName");
                cell.TextColor = Color.FromHex("#254D8C");
                return cell;
            });
        }
    }
}
