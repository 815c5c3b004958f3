/*
 * Shows one log image from a file path and offers a Delete toolbar button that removes it. The
 * constructor stores the path and a view key in fields, and the delete handler reads both later.
 * Deleting removes the file and drops its path from one of five shared AppData attachment lists,
 * picked by the view key. On iOS the file is removed through a platform service, and elsewhere
 * through File. The page then pops itself and sends "LogImageListUpdate" so that listeners can
 * refresh.
 */
using ZalmeDex.Helpers;
using ZalmeDex.Views;
using System;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalmeDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LogsImagesView : ContentPage
    {
        /// <summary>
        /// Set once in the constructor and used three ways: as the title source, as the image
        /// source, and as the entry to look up and remove in the attachment list.
        /// </summary>
        string filepath = "";

        /// <summary>
        /// Compared case-sensitively against exactly five strings in Handle_Clicked. Any other
        /// value deletes nothing, but the page still pops and still sends the message.
        /// </summary>
        string FromView = "";
        /// <summary>
        /// If anything inside the try throws, the exception is swallowed. Fields not yet assigned
        /// keep their empty-string defaults.
        /// </summary>
        public LogsImagesView(string fullFilePath, string view)
        {
            InitializeComponent();
            try
            {
                // The toolbar item is built in code. Its Command wraps Handle_Clicked, so a tap
                // runs the deletion.
                ToolbarItem delete = new ToolbarItem
                {
                    Text = "Delete",
                    Order = ToolbarItemOrder.Primary,
                    Priority = 0,
                    Command = new Command(Handle_Clicked)
                };

                ToolbarItems.Add(delete);

                filepath = fullFilePath;
                FromView = view;
                // The title shows only the file name, so "/logs/img_01.jpg" becomes "img_01.jpg".
                Title = Path.GetFileName(filepath);

                selectedImage.Source = filepath;
            }
            catch (Exception e)
            {
                
            }
        }

        /// <summary>
        /// Each branch runs the same steps against its own list. The file is deleted only when its
        /// path is already in that list, so an unlisted path leaves the file on disk.
        /// </summary>
        private void Handle_Clicked()
        {
            try
            {
                if (FromView == "SecondaryMedia")
                {
                    // An empty list fails the Count check and skips the Contains lookup.
                    if (AppData.SecondaryMediaLogImagesAttachments.Count > 0 && AppData.SecondaryMediaLogImagesAttachments.Contains(filepath))
                    {
                        // On iOS, deletion goes through IImageIos from DependencyService. Removal
                        // from the list comes after that call, so if the call throws, the list
                        // keeps the path and the page does not pop.
                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            DependencyService.Get<IImageIos>().DeleteImage(filepath);
                            AppData.SecondaryMediaLogImagesAttachments.Remove(filepath);
                        }
                        else
                        {
                            // Because of the Exists guard, a file already gone from disk still has
                            // its path removed from the list.
                            if (File.Exists(filepath))
                            {
                                File.Delete(filepath);
                            }
                            AppData.SecondaryMediaLogImagesAttachments.Remove(filepath);
                        }
                    }
                }
                else if (FromView == "Lubrication")
                {
                    // Same steps as the SecondaryMedia branch, against the lubrication list.
                    if (AppData.LubricationLogImagesAttachments.Count > 0 && AppData.LubricationLogImagesAttachments.Contains(filepath))
                    {
                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            DependencyService.Get<IImageIos>().DeleteImage(filepath);
                            AppData.LubricationLogImagesAttachments.Remove(filepath);
                        }
                        else
                        {
                            if (File.Exists(filepath))
                            {
                                File.Delete(filepath);
                            }
                            AppData.LubricationLogImagesAttachments.Remove(filepath);
                        }
                    }
                }
                else if (FromView == "RefrigerationOil")
                {
                    if (AppData.RefrigerationOilLogImagesAttachments.Count > 0 && AppData.RefrigerationOilLogImagesAttachments.Contains(filepath))
                    {
                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            DependencyService.Get<IImageIos>().DeleteImage(filepath);
                            AppData.RefrigerationOilLogImagesAttachments.Remove(filepath);
                        }
                        else
                        {
                            if (File.Exists(filepath))
                            {
                                File.Delete(filepath);
                            }
                            AppData.RefrigerationOilLogImagesAttachments.Remove(filepath);
                        }
                    }
                }
                else if (FromView == "Refrigerant")
                {
                    // Same steps again, against the refrigerant list, which is separate from the
                    // RefrigerantSample list below.
                    if (AppData.RefrigerantLogImagesAttachments.Count > 0 && AppData.RefrigerantLogImagesAttachments.Contains(filepath))
                    {
                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            DependencyService.Get<IImageIos>().DeleteImage(filepath);
                            AppData.RefrigerantLogImagesAttachments.Remove(filepath);
                        }
                        else
                        {
                            if (File.Exists(filepath))
                            {
                                File.Delete(filepath);
                            }
                            AppData.RefrigerantLogImagesAttachments.Remove(filepath);
                        }
                    }
                }
                else if (FromView == "RefrigerantSample")
                {
                    if (AppData.RefrigerantSampleLogImagesAttachments.Count > 0 && AppData.RefrigerantSampleLogImagesAttachments.Contains(filepath))
                    {
                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            DependencyService.Get<IImageIos>().DeleteImage(filepath);
                            AppData.RefrigerantSampleLogImagesAttachments.Remove(filepath);
                        }
                        else
                        {
                            if (File.Exists(filepath))
                            {
                                File.Delete(filepath);
                            }
                            AppData.RefrigerantSampleLogImagesAttachments.Remove(filepath);
                        }
                    }
                }

                // PopAsync is started without being awaited, so the message goes out while the pop
                // is still running. This step is reached for every view key, whether or not
                // anything was deleted.
                Navigation.PopAsync();
                // App is passed as the sender, so only subscribers registered for App with this
                // exact message name receive it.
                MessagingCenter.Send((App)Application.Current, "LogImageListUpdate");
            }
            catch (Exception e)
            {

            }
        }
    }
}
