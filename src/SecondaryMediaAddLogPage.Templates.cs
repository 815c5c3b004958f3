/*
 * Restarts data replication when the page loads, and builds the item templates for its attachment
 * lists. LoadInitialData first checks connectivity. When online, it shows a loading dialog. If
 * AppData.ReplicationStatus is "Stopped", "Offline" or "Error", it reads the stored login, copies
 * its sgurl into AppData and starts the Couchbase replicator with the login's username and
 * password, then dismisses the dialog. When offline, it only makes the test view visible. The
 * template methods return DataTemplates that show an attached image with a tap handler, and an
 * attached file as a text cell with its short name.
 */
using FFImageLoading.Forms;
using Plugin.Connectivity;
using ZalmeDex.Views;
using Sharpnado.MaterialFrame;
using System;
using XF.Material.Forms.UI.Dialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalmeDex
{
    public partial class SecondaryMediaAddLogPage : ContentPage
    {
        async private void LoadInitialData()
        {
            LoginInfoDataAccess loginDataAccess = new LoginInfoDataAccess();

            try
            {
                // Only the connected branch can restart replication; without a connection nothing
                // is attempted here.
                if (CrossConnectivity.Current.IsConnected)
                {
                    var d = await MaterialDialog.Instance.LoadingDialogAsync(message: "Please wait...", AppData.loadingDialogConfiguration);

                    // The finally dismisses the loading dialog whether the replication steps
                    // finish or throw.
                    try
                    {
                        try
                        {
                            test.IsVisible = false;

                            // All three status branches run the same steps; any other status value
                            // skips the restart entirely.
                            if (AppData.ReplicationStatus == "Stopped")
                            {
                                LoginInfo info = loginDataAccess.GetLoginInfo();
                                // With no stored login, no replicator is started and the dialog is
                                // simply dismissed.
                                if (info != null)
                                {
                                    // AppData.sgurl is assigned before the replicator starts, in
                                    // every branch.
                                    AppData.sgurl = info.sgurl;
                                    CouchbaseReplicator.startCBReplicator(info.username, info.password);
                                }
                            }
                            else if (AppData.ReplicationStatus == "Offline")
                            {

                                LoginInfo info = loginDataAccess.GetLoginInfo();

                                if (info != null)
                                {
                                    AppData.sgurl = info.sgurl;
                                    CouchbaseReplicator.startCBReplicator(info.username, info.password);
                                }
                            }
                            else if (AppData.ReplicationStatus == "Error")
                            {
                                LoginInfo info = loginDataAccess.GetLoginInfo();

                                if (info != null)
                                {
                                    AppData.sgurl = info.sgurl;
                                    CouchbaseReplicator.startCBReplicator(info.username, info.password);
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    finally
                    {
                        await d.DismissAsync();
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

        private DataTemplate CreateAttachedImageTemplate()
        {
            return new DataTemplate(() => {
                CachedImage image = new CachedImage()
                {
                    DownsampleToViewSize = true,
                    HeightRequest = 100,
                    Aspect = Aspect.AspectFill,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                AbsoluteLayout.SetLayoutFlags(image, AbsoluteLayoutFlags.All);
                // With AbsoluteLayoutFlags.All the bounds are proportional, so a width and height
                // of 1 make the image fill its parent.
                AbsoluteLayout.SetLayoutBounds(image, new Rectangle(1, 1, 1, 1));
                // Binding "." uses the whole list item as the image source.
                image.SetBinding(CachedImage.SourceProperty, new Binding("."));

                TapGestureRecognizer tapGesture = new TapGestureRecognizer()
                {
                    NumberOfTapsRequired = 1
                };
                tapGesture.Tapped += ImageHandle_Tapped;
                image.GestureRecognizers.Add(tapGesture);
                return image;
            });
        }

        private DataTemplate CreateAttachedFileTemplate()
        {
            return new DataTemplate(() => {
                TextCell textCell = new TextCell()
                {
                    TextColor = Color.FromRgb(37, 77, 140)
                };
                // Each file item needs a shortFileName property to supply the cell text.
                textCell.SetBinding(TextCell.TextProperty, new Binding("shortFileName"));
                return textCell;
            });
        }
    }
}
