/*
 * Keeps the page's image grid (listItems) and file list (attFileList) in step with the shared
 * attachment lists in AppData, and adds new images and files to those lists. The button handlers
 * set flags such as iscamerabuttontapped, isGalleryButtonclicked, ispickAttachmentsbuttontapped
 * and isbuttontapped, then refresh reads those flags, rebuilds the matching list from AppData and
 * clears the flag. Gallery images come back through the "ImagesSelected" message, whose handler is
 * registered inside refresh. On iOS, stored image names are turned into viewable paths through
 * IImageIos, while other platforms bind the stored paths as they are. Guard fields (isbusy1,
 * isbusy, busy) keep overlapping taps from running the same handler body twice.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Plugin.Connectivity;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using ZalmeDex.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalmeDex
{
    public partial class RefrigerantSampleAddLogPage : ContentPage
    {
        /// <summary>
        /// Rebuilds the visible lists from AppData. It runs each flag-gated block in turn,
        /// registers the gallery message handler, then prunes and rebinds the image grid from
        /// whatever FlowItemsSource holds. Any exception inside is swallowed by the outer catch, so
        /// a failure leaves the page partly updated and gives no signal to the caller.
        /// </summary>
        public void refresh()
        {
            try
            {
                // Set by the camera flow; this block only rebinds from AppData and adds no images
                // itself.
                if (iscamerabuttontapped)
                {
                    // iOS binds the path that IImageIos.GetImage returns for each file name, not
                    // the stored full path, so the stored path only supplies its file-name part.
                    if (Device.OS == TargetPlatform.iOS)
                    {
                        List<string> strlist = new List<string>();
                        List<string> imagePath = new List<string>();
                        string shortFileName = "";

                        // When the shared list is empty this whole block is skipped, so the grid
                        // is left as it was and iscamerabuttontapped stays true until a later
                        // refresh finds images.
                        if (AppData.RefrigerantSampleLogImagesAttachments.Count != 0)
                        {
                            List<string> output1 = AppData.RefrigerantSampleLogImagesAttachments;
                            for (int iimg = 0; iimg < AppData.RefrigerantSampleLogImagesAttachments.Count; iimg++)
                            {
                                shortFileName = Path.GetFileName(output1[iimg]);
                                // Only the file name is passed, for example "/a/b/pic1.jpg"
                                // becomes "pic1.jpg", so two stored paths with the same name
                                // resolve to the same returned path.
                                string imgPath = DependencyService.Get<IImageIos>().GetImage(shortFileName);
                                imagePath.Add(imgPath);
                            }

                            foreach (var pImage in imagePath)
                            {
                                strlist.Add(pImage);
                            }

                            // FlowItemsSource is cleared before the new list is assigned, so the
                            // grid rebinds even when the same list instance is given again.
                            if (strlist.Count > 0)
                            {
                                listItems.IsVisible = true;
                                listItems.FlowItemsSource = null;
                                listItems.FlowItemsSource = strlist;
                                // The grid height is derived from the item count plus one. With 4
                                // images and a RowHeight of 100, itemLength is 5, 5 / 3 is 1, so
                                // the height is 100, and adding 50 gives 150.
                                int itemLength = strlist.Count + 1;
                                int colsLength = listItems.FlowColumnCount.Value;
                                int rowHeight = listItems.RowHeight;
                                var fileListHeight = 0.00;

                                // itemLength / 3 is integer division done before the multiply, so
                                // any remainder is dropped. With 5 images, itemLength is 6, giving
                                // 2 * rowHeight.
                                fileListHeight = itemLength / 3 * rowHeight;
                                // With one image, itemLength is 2 and 2 / 3 is 0, so one row is
                                // added to keep the grid from collapsing. With RowHeight 100 the
                                // final request is 100 + 50 = 150.
                                fileListHeight += itemLength / 3 == 0 ? rowHeight : 0;
                                listItems.HeightRequest = fileListHeight + 50;
                            }
                            else
                            {
                                // This branch can run only if strlist ends up empty, which the
                                // non-empty check above already rules out for this input.
                                listItems.HeightRequest = 0;
                                listItems.FlowItemsSource = null;
                                listItems.IsVisible = false;
                            }

                            // The flag is cleared only after a non-empty rebind, so the next
                            // refresh does not redo this block.
                            iscamerabuttontapped = false;
                        }


                    }
                    else
                    {
                        // Off iOS the stored paths are bound directly, with no name lookup.
                        List<string> strlist = new List<string>();

                        if (AppData.RefrigerantSampleLogImagesAttachments.Count != 0)
                        {
                            List<string> output1 = AppData.RefrigerantSampleLogImagesAttachments;
                            for (int iimg = 0; iimg < AppData.RefrigerantSampleLogImagesAttachments.Count; iimg++)
                            {
                                strlist.Add(output1[iimg]);
                            }

                            if (strlist.Count > 0)
                            {
                                listItems.IsVisible = true;
                                listItems.FlowItemsSource = null;
                                listItems.FlowItemsSource = strlist;
                                int itemLength = strlist.Count + 1;
                                int colsLength = listItems.FlowColumnCount.Value;
                                int rowHeight = listItems.RowHeight;
                                var fileListHeight = 0.00;

                                fileListHeight = itemLength / 3 * rowHeight;
                                fileListHeight += itemLength / 3 == 0 ? rowHeight : 0;
                                listItems.HeightRequest = fileListHeight + 50;
                            }
                            else
                            {
                                listItems.HeightRequest = 0;
                                listItems.FlowItemsSource = null;
                                listItems.IsVisible = false;
                            }

                            iscamerabuttontapped = false;
                        }
                    }


                }

                // Gallery taps use the same rebind steps as the camera block, gated by
                // isGalleryButtonclicked instead.
                if (isGalleryButtonclicked)
                {
                    // On iOS, stored paths are again resolved by file name through
                    // IImageIos.GetImage before binding.
                    if (Device.OS == TargetPlatform.iOS)
                    {
                        List<string> strlist = new List<string>();
                        List<string> imagePath = new List<string>();
                        string shortFileName = "";
                        if (AppData.RefrigerantSampleLogImagesAttachments.Count != 0)
                        {
                            List<string> output1 = AppData.RefrigerantSampleLogImagesAttachments;
                            for (int iimg = 0; iimg < AppData.RefrigerantSampleLogImagesAttachments.Count; iimg++)
                            {
                                shortFileName = Path.GetFileName(output1[iimg]);
                                string imgPath = DependencyService.Get<IImageIos>().GetImage(shortFileName);
                                imagePath.Add(imgPath);
                            }

                            foreach (var pImage in imagePath)
                            {
                                strlist.Add(pImage);
                            }

                            if (strlist.Count > 0)
                            {
                                listItems.IsVisible = true;
                                listItems.FlowItemsSource = null;
                                listItems.FlowItemsSource = strlist;
                                int itemLength = strlist.Count + 1;
                                int colsLength = listItems.FlowColumnCount.Value;
                                int rowHeight = listItems.RowHeight;
                                var fileListHeight = 0.00;

                                fileListHeight = itemLength / 3 * rowHeight;
                                fileListHeight += itemLength / 3 == 0 ? rowHeight : 0;
                                listItems.HeightRequest = fileListHeight + 50;

                            }
                            else
                            {
                                listItems.HeightRequest = 0;
                                listItems.FlowItemsSource = null;
                                listItems.IsVisible = false;
                            }

                            // Cleared only when the shared list had items, as in the camera block.
                            isGalleryButtonclicked = false;
                        }


                    }
                    else
                    {
                        List<string> strlist = new List<string>();

                        if (AppData.RefrigerantSampleLogImagesAttachments.Count != 0)
                        {
                            List<string> output1 = AppData.RefrigerantSampleLogImagesAttachments;
                            for (int iimg = 0; iimg < AppData.RefrigerantSampleLogImagesAttachments.Count; iimg++)
                            {
                                strlist.Add(output1[iimg]);
                            }

                            if (strlist.Count > 0)
                            {
                                listItems.IsVisible = true;
                                listItems.FlowItemsSource = null;
                                listItems.FlowItemsSource = strlist;
                                int itemLength = strlist.Count + 1;
                                int colsLength = listItems.FlowColumnCount.Value;
                                int rowHeight = listItems.RowHeight;
                                var fileListHeight = 0.00;

                                fileListHeight = itemLength / 3 * rowHeight;
                                fileListHeight += itemLength / 3 == 0 ? rowHeight : 0;
                                listItems.HeightRequest = fileListHeight + 50;
                            }
                            else
                            {
                                listItems.HeightRequest = 0;
                                listItems.FlowItemsSource = null;
                                listItems.IsVisible = false;
                            }

                            isGalleryButtonclicked = false;
                        }
                    }


                }
                // Set by AddAttachmentButtonClicked after a file is stored. It rebuilds
                // attFileList from AppData.RefrigerantSampleLogFilesAttachments.
                if (ispickAttachmentsbuttontapped)
                {
                    if (Device.OS == TargetPlatform.iOS)
                    {
                        var filelist = new List<FileAttachments>();

                        if (AppData.RefrigerantSampleLogFilesAttachments.Count != 0)
                        {
                            // The List constructor copies the element references into a new list,
                            // so later changes to the shared list during the loop do not shift
                            // output1's indices.
                            var output1 = new List<FileAttachments>(AppData.RefrigerantSampleLogFilesAttachments);
                            var strlist = new List<FileAttachments>();

                            for (int iimg = 0; iimg < AppData.RefrigerantSampleLogFilesAttachments.Count; iimg++)
                            {
                                // Each entry is rebuilt as a new FileAttachments with the same
                                // three values, so the bound list holds objects separate from
                                // those in AppData.
                                var item = new FileAttachments
                                {
                                    shortFileName = output1[iimg].shortFileName,
                                    fullFilePath = output1[iimg].fullFilePath,
                                    fileBase64 = output1[iimg].fileBase64,

                                };
                                strlist.Add(item);
                            }

                            foreach (var pFile in strlist)
                            {
                                filelist.Add(pFile);
                            }

                            if (filelist.Count > 0)
                            {
                                attFileList.IsVisible = true;
                                attFileList.ItemsSource = null;
                                attFileList.ItemsSource = filelist;
                                // The file list uses a fixed 80-unit row per item plus one spare
                                // row. Two files give (2 + 1) * 80 = 240.
                                int itemLength = filelist.Count + 1;
                                var fileLabelHeight = 80.0;
                                var fileListHeight = 0.00;

                                fileListHeight = itemLength * fileLabelHeight;

                                attFileList.HeightRequest = fileListHeight;
                            }
                            else
                            {
                                attFileList.HeightRequest = 0;
                                attFileList.ItemsSource = null;
                                attFileList.IsVisible = false;
                            }

                            // As with images, the flag stays set if the shared files list was
                            // empty.
                            ispickAttachmentsbuttontapped = false;


                        }
                    }
                    else
                    {
                        // The other platforms take the same copy and sizing steps, building
                        // filelist directly.
                        var filelist = new List<FileAttachments>();

                        if (AppData.RefrigerantSampleLogFilesAttachments.Count != 0)
                        {
                            var output1 = new List<FileAttachments>(AppData.RefrigerantSampleLogFilesAttachments);

                            for (int iimg = 0; iimg < AppData.RefrigerantSampleLogFilesAttachments.Count; iimg++)
                            {
                                var item = new FileAttachments
                                {
                                    shortFileName = output1[iimg].shortFileName,
                                    fullFilePath = output1[iimg].fullFilePath,
                                    fileBase64 = output1[iimg].fileBase64,

                                };
                                filelist.Add(item);
                            }

                            if (filelist.Count > 0)
                            {
                                attFileList.IsVisible = true;
                                attFileList.ItemsSource = null;
                                attFileList.ItemsSource = filelist;
                                int itemLength = filelist.Count + 1;
                                var fileLabelHeight = 80.0;
                                var fileListHeight = 0.00;

                                fileListHeight = itemLength * fileLabelHeight;

                                attFileList.HeightRequest = fileListHeight;
                            }
                            else
                            {
                                attFileList.HeightRequest = 0;
                                attFileList.ItemsSource = null;
                                attFileList.IsVisible = false;
                            }

                            ispickAttachmentsbuttontapped = false;
                        }
                    }
                }

                // The handler receives the image paths sent by App under "ImagesSelected". It
                // saves or adds them, then updates the grid.
                MessagingCenter.Subscribe<App, List<string>>(this, "ImagesSelected",
                    (s, images) =>
                    {
                        // The handler acts only after pickPictureButtonClicked has set
                        // isbuttontapped and reset isAddedimg. Once a batch is added, isAddedimg
                        // turns true and later messages are ignored until the next gallery tap.
                        if (isbuttontapped && isAddedimg == false)
                        {
                            if (Device.OS == TargetPlatform.iOS)
                            {
                                List<string> imgPath = new List<string>();
                                string img = "";
                                string _fileName = "";

                                // Each picked image is reopened from its path and saved again
                                // under a new name through IImageIos.SaveImages. The returned path
                                // is what gets stored.
                                foreach (var item in images)
                                {
                                    // A fresh timestamp is taken for each image so that several
                                    // images picked in one batch get distinct saved names.
                                    AppData.UniqueDatetime = AppData.GetDateTime();
                                    FileStream fileStream = new FileStream(item, FileMode.Open, FileAccess.Read);

                                    _fileName = Path.GetFileNameWithoutExtension(item);
                                    // Picking "/tmp/IMG_1.png" yields "LibImage_IMG_1" followed by
                                    // the timestamp and ".jpg". The extension is always replaced
                                    // with ".jpg" here.
                                    img = "LibImage_" + _fileName + AppData.UniqueDatetime + ".jpg";

                                    selectedFileStream = fileStream;
                                    // The stream is also kept in selectedFileStream, so after the
                                    // loop that field holds the stream of the last image.
                                    var imagePath = DependencyService.Get<IImageIos>().SaveImages(selectedFileStream, img);
                                    imgPath.Add(imagePath);
                                }

                                if (isbuttontapped && isAddedimg == false)
                                {
                                    // When nothing is stored yet, _images starts as a new list and
                                    // the saved paths go into the shared list. Otherwise the paths
                                    // are appended to what is already stored. In both cases the
                                    // loop after this adds the same paths to _images.
                                    if (AppData.RefrigerantSampleLogImagesAttachments.Count == 0)

                                    {
                                        if (AppData.RefrigerantSampleLogImagesAttachments.Count == 0)
                                        {
                                            // Resetting _images here drops grid entries from an
                                            // earlier batch, since the shared list is empty at
                                            // this point.
                                            _images = new List<string>();

                                            for (int i = 0; i < imgPath.Count; i++)
                                            {
                                                AppData.RefrigerantSampleLogImagesAttachments.Add(imgPath[i]);
                                                isAddedimg = true;
                                            }

                                        }
                                        else if (AppData.RefrigerantSampleLogImagesAttachments.Count != 0)
                                        {
                                            for (int i = 0; i < AppData.RefrigerantSampleLogImagesAttachments.Count; i++)
                                            {
                                                _images.Add(AppData.RefrigerantSampleLogImagesAttachments[i]);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // isAddedimg is set only inside these loops, so an empty
                                        // batch leaves it false and the next message is still
                                        // accepted.
                                        for (int i = 0; i < imgPath.Count; i++)
                                        {
                                            AppData.RefrigerantSampleLogImagesAttachments.Add(imgPath[i]);
                                            isAddedimg = true;
                                        }
                                    }

                                    // _images mirrors what this handler has added and is the list
                                    // bound to the grid below.
                                    for (int i = 0; i < imgPath.Count; i++)
                                    {
                                        _images.Add(imgPath[i]);
                                        isAddedimg = true;
                                    }
                                }

                                // An empty _images hides the grid. Otherwise the grid uses the
                                // same height rule as refresh, with count plus one, integer
                                // division by 3 and 50 added.
                                if (_images.Count == 0)
                                {
                                    listItems.HeightRequest = 0;
                                    listItems.FlowItemsSource = null;
                                    listItems.IsVisible = false;
                                }
                                else
                                {
                                    listItems.IsVisible = true;
                                    listItems.FlowItemsSource = null;
                                    listItems.FlowItemsSource = _images;
                                    int itemLength = _images.Count + 1;
                                    int colsLength = listItems.FlowColumnCount.Value;
                                    int rowHeight = listItems.RowHeight;
                                    var fileListHeight = 0.00;

                                    fileListHeight = itemLength / 3 * rowHeight;
                                    fileListHeight += itemLength / 3 == 0 ? rowHeight : 0;
                                    listItems.HeightRequest = fileListHeight + 50;

                                    // Queues a full refresh on the main thread, which then prunes
                                    // the bound paths against the file system and rebinds from
                                    // AppData.
                                    Device.BeginInvokeOnMainThread(refresh);
                                }
                            }
                            else
                            {
                                // Off iOS the incoming paths are stored as received, without being
                                // saved again, and then follow the same add and bind steps.
                                if (isbuttontapped && isAddedimg == false)
                                {
                                    if (AppData.RefrigerantSampleLogImagesAttachments.Count == 0)

                                    {
                                        if (AppData.RefrigerantSampleLogImagesAttachments.Count == 0)
                                        {
                                            _images = new List<string>();

                                            // The incoming images list is read by index, so its
                                            // order becomes the order in the shared list and the
                                            // grid.
                                            for (int i = 0; i < images.Count; i++)
                                            {
                                                AppData.RefrigerantSampleLogImagesAttachments.Add(images[i]);
                                                isAddedimg = true;
                                            }

                                        }
                                        else if (AppData.RefrigerantSampleLogImagesAttachments.Count != 0)
                                        {
                                            for (int i = 0; i < AppData.RefrigerantSampleLogImagesAttachments.Count; i++)
                                            {
                                                _images.Add(AppData.RefrigerantSampleLogImagesAttachments[i]);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        for (int i = 0; i < images.Count; i++)
                                        {
                                            AppData.RefrigerantSampleLogImagesAttachments.Add(images[i]);
                                            isAddedimg = true;
                                        }
                                    }

                                    // Appends the same paths to _images, which is what gets bound
                                    // to listItems below.
                                    for (int i = 0; i < images.Count; i++)
                                    {
                                        _images.Add(images[i]);
                                        isAddedimg = true;
                                    }
                                }

                                if (_images.Count == 0)
                                {
                                    listItems.HeightRequest = 0;
                                    listItems.FlowItemsSource = null;
                                    listItems.IsVisible = false;
                                }
                                else
                                {
                                    listItems.IsVisible = true;
                                    listItems.FlowItemsSource = null;
                                    listItems.FlowItemsSource = _images;
                                    int itemLength = _images.Count + 1;
                                    int colsLength = listItems.FlowColumnCount.Value;
                                    int rowHeight = listItems.RowHeight;
                                    var fileListHeight = 0.00;

                                    fileListHeight = itemLength / 3 * rowHeight;
                                    fileListHeight += itemLength / 3 == 0 ? rowHeight : 0;
                                    listItems.HeightRequest = fileListHeight + 50;

                                    // As on iOS, the follow-up refresh re-syncs AppData with the
                                    // grid on the main thread.
                                    Device.BeginInvokeOnMainThread(refresh);
                                }
                            }
                        }

                    });


                // Runs on every refresh whatever the flags are: the grid's current paths are
                // checked against the file system and written back as the shared list.
                if (isbuttontapped == false)
                {
                    // A null source means nothing is bound yet, so the shared list is left as it
                    // was.
                    if (listItems.FlowItemsSource != null)
                    {
                        List<string> pathImages = new List<string>();

                        // The cast expects FlowItemsSource to hold a List<string>, which is what
                        // each assignment in this method binds. Any other type throws, and the
                        // outer catch swallows it.
                        foreach (var img in (List<string>)listItems.FlowItemsSource)
                        {
                            if (File.Exists(img))
                            {
                                pathImages.Add(img);
                            }
                        }

                        // The shared list is replaced, not edited in place, with only the paths
                        // that still exist. On iOS this means AppData now holds the resolved paths
                        // that were bound to the grid.
                        AppData.RefrigerantSampleLogImagesAttachments = pathImages;
                    }

                    // Rebinds from the pruned shared list, using the same height rule with count
                    // plus one. Three images with RowHeight 100 give 4 / 3 = 1 row, so 100 + 50 =
                    // 150.
                    if (AppData.RefrigerantSampleLogImagesAttachments.Count > 0)
                    {
                        listItems.IsVisible = true;
                        listItems.FlowItemsSource = null;
                        listItems.FlowItemsSource = AppData.RefrigerantSampleLogImagesAttachments;

                        int itemLength = AppData.RefrigerantSampleLogImagesAttachments.Count + 1;
                        int colsLength = listItems.FlowColumnCount.Value;
                        int rowHeight = listItems.RowHeight;
                        var fileListHeight = 0.00;

                        fileListHeight = itemLength / 3 * rowHeight;
                        fileListHeight += itemLength / 3 == 0 ? rowHeight : 0;
                        listItems.HeightRequest = fileListHeight + 50;
                    }
                    else
                    {
                        listItems.HeightRequest = 0;
                        listItems.FlowItemsSource = null;
                        listItems.IsVisible = false;
                    }

                }
                else
                {
                    // This branch runs when isbuttontapped is true and takes the same prune and
                    // rebind steps as the one above.
                    if (listItems.FlowItemsSource != null)
                    {
                        List<string> pathImages = new List<string>();

                        foreach (var img in (List<string>)listItems.FlowItemsSource)
                        {
                            if (File.Exists(img))
                            {
                                pathImages.Add(img);
                            }
                        }

                        AppData.RefrigerantSampleLogImagesAttachments = pathImages;
                    }

                    // If pruning removed every path, the grid is hidden and its height set to 0.
                    if (AppData.RefrigerantSampleLogImagesAttachments.Count > 0)
                    {
                        listItems.IsVisible = true;
                        listItems.FlowItemsSource = null;
                        listItems.FlowItemsSource = AppData.RefrigerantSampleLogImagesAttachments;

                        int itemLength = AppData.RefrigerantSampleLogImagesAttachments.Count + 1;
                        int colsLength = listItems.FlowColumnCount.Value;
                        int rowHeight = listItems.RowHeight;
                        var fileListHeight = 0.00;

                        fileListHeight = itemLength / 3 * rowHeight;
                        fileListHeight += itemLength / 3 == 0 ? rowHeight : 0;
                        listItems.HeightRequest = fileListHeight + 50;
                    }
                    else
                    {
                        listItems.HeightRequest = 0;
                        listItems.FlowItemsSource = null;
                        listItems.IsVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
            }
            }


        /// <summary>
        /// Lets the user pick one file, copies it into app storage, records it with its Base64
        /// content in AppData.RefrigerantSampleLogFilesAttachments, and sets
        /// ispickAttachmentsbuttontapped so refresh rebuilds attFileList.
        /// </summary>
        private async void AddAttachmentButtonClicked(object sender, EventArgs e)
        {
            try
            {
                // isbusy1 stays true across the awaits below until the finally block runs, so a
                // second run of this body cannot begin while the picker or the copy is in
                // progress.
                if (isbusy1 == false)
                {
                    isbusy1 = true;

                    if (Device.OS == TargetPlatform.iOS)
                    {
                        string fullFilePath = "";
                        string shortFileName = "";
                        string fileBase64 = "";

                        // The timestamp is taken once per pick and becomes part of the stored file
                        // name on iOS.
                        AppData.UniqueDatetime = AppData.GetDateTime();
                        // Storage permission is checked first and requested only if it is not
                        // already granted. The request result for Storage then decides whether
                        // picking goes ahead.
                        var status = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Storage);
                        if (status != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                        {
                            var results = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(new[] { Plugin.Permissions.Abstractions.Permission.Storage });
                            status = results[Plugin.Permissions.Abstractions.Permission.Storage];
                        }
                        if (status == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                        {
                            // PickAsync returns null when the user cancels. Nothing is stored
                            // then, though refresh is still queued at the end.
                            var result = await Xamarin.Essentials.FilePicker.PickAsync();
                            if (result != null)
                            {
                                var fileName = result.FileName;
                                string filePath = result.FullPath;
                                SelectedPdfFilePath = filePath;
                                // The opened stream is kept in selectedPdfFileStream, while the
                                // bytes for the copy are read separately with File.ReadAllBytes.
                                FileStream pdffileStream = new FileStream(SelectedPdfFilePath, FileMode.Open, FileAccess.Read);

                                selectedPdfFileStream = pdffileStream;
                                var _fileName = Path.GetFileName(SelectedPdfFilePath);
                                {
                                    // The stored name is "File_" plus the timestamp plus the
                                    // original name. For "report.pdf" it becomes "File_" followed
                                    // by the timestamp and then "report.pdf".
                                    shortFileName = "File_" + AppData.UniqueDatetime + _fileName;
                                    byte[] files = File.ReadAllBytes(SelectedPdfFilePath);

                                    string base64 = Convert.ToBase64String(files);
                                    // On iOS the copy goes under the MyDocuments special folder.
                                    string strLogMediaFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), shortFileName);
                                    string path = "";

                                    // An existing file with the same name is deleted and written
                                    // again, so the new content replaces it.
                                    if (File.Exists(strLogMediaFolderPath))
                                    {
                                        File.Delete(strLogMediaFolderPath);
                                        File.WriteAllBytes(strLogMediaFolderPath, files);
                                        path = strLogMediaFolderPath;
                                    }
                                    else
                                    {
                                        File.WriteAllBytes(strLogMediaFolderPath, files);
                                        path = strLogMediaFolderPath;
                                    }

                                    fullFilePath = path;
                                    FileAttachments fileobj = new FileAttachments
                                    {
                                        shortFileName = shortFileName,
                                        fullFilePath = fullFilePath,
                                        fileBase64 = base64
                                    };

                                    // The entry keeps the short name, the copied file's path and
                                    // the whole file as Base64, so the content is held in memory
                                    // as well as on disk.
                                    AppData.RefrigerantSampleLogFilesAttachments.Add(fileobj);
                                    // Tells the next refresh to rebind attFileList from the shared
                                    // list.
                                    ispickAttachmentsbuttontapped = true;

                                }
                            }
                        }
                        else
                        {
                            // When permission is still not granted after the request, the user is
                            // told and GetPermission asks again. That call is not awaited, so this
                            // method carries on to the refresh.
                            await DisplayAlert("Permissions Denied", "Unable to pick file.", "OK");
                            GetPermission("Storage");
                        }
                    }
                    else
                    {
                        // The other platforms keep the original file name, with no timestamp
                        // prefix, and copy the file into a fixed folder on external storage.
                        string fullFilePath = "";
                        string shortFileName = "";
                        string fileBase64 = "";
                        var status = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Storage);
                        if (status != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                        {
                            var results = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(new[] { Plugin.Permissions.Abstractions.Permission.Storage });
                            status = results[Plugin.Permissions.Abstractions.Permission.Storage];
                        }
                        if (status == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                        {
                            var result = await Xamarin.Essentials.FilePicker.PickAsync();
                            if (result != null)
                            {
                                var fileName = result.FileName;
                                string filePath = result.FullPath;
                                SelectedPdfFilePath = filePath;
                                // Because no timestamp is added here, picking two files with the
                                // same name makes the second copy overwrite the first on disk,
                                // while both entries stay in the shared list.
                                shortFileName = Path.GetFileName(filePath);

                                byte[] file = File.ReadAllBytes(filePath);

                                string base64 = Convert.ToBase64String(file);

                                string path = "";
                                // The parent folder is created first when missing, then the
                                // LogFiles folder inside it.
                                string strLogMediaFolderPath = "/storage/emulated/0/JalteLor_2_0/LogFiles";
                                if (Directory.Exists("/storage/emulated/0/JalteLor_2_0"))
                                {
                                    if (!Directory.Exists(strLogMediaFolderPath))
                                    {
                                        Directory.CreateDirectory(strLogMediaFolderPath);
                                    }
                                }
                                else
                                {
                                    Directory.CreateDirectory("/storage/emulated/0/JalteLor_2_0");
                                    Directory.CreateDirectory(strLogMediaFolderPath);
                                }

                                // The destination path is the folder path combined with the picked
                                // file's own name.
                                var _fileName = Path.GetFileName(filePath);
                                strLogMediaFolderPath = Path.Combine(strLogMediaFolderPath, _fileName);
                                // An existing copy is deleted and replaced by the new bytes.
                                if (File.Exists(strLogMediaFolderPath))
                                {
                                    File.Delete(strLogMediaFolderPath);

                                    File.WriteAllBytes(strLogMediaFolderPath, file);

                                }
                                else
                                {
                                    File.WriteAllBytes(strLogMediaFolderPath, file);

                                }

                                fullFilePath = strLogMediaFolderPath;
                                FileAttachments fileobj = new FileAttachments
                                {
                                    shortFileName = shortFileName,
                                    fullFilePath = fullFilePath,
                                    fileBase64 = base64
                                };

                                // As on iOS, the entry is added to the shared list and the flag
                                // makes refresh rebuild attFileList.
                                AppData.RefrigerantSampleLogFilesAttachments.Add(fileobj);
                                ispickAttachmentsbuttontapped = true;
                            }
                        }
                        else
                        {
                            await DisplayAlert("Permissions Denied", "Unable to pick file.", "OK");
                            GetPermission("Storage");
                        }
                    }

                    // Runs on both platforms once the body has been entered, whether a file was
                    // picked, cancelled or refused.
                    Device.BeginInvokeOnMainThread(refresh);
                }
            }
            catch (Exception ex)
            {


            }
            finally
            {
                // Clears the guard on success and after any swallowed exception, so a failed pick
                // does not block later taps.
                isbusy1 = false;
            }
        }
        /// <summary>
        /// Opens the gallery through IMediaService and then arms the flags that the
        /// "ImagesSelected" handler and refresh check.
        /// </summary>
        private async void pickPictureButtonClicked(object sender, EventArgs e)
        {
            try
            {
                // The flags below are set only after this await completes. If OpenGallery throws,
                // the catch leaves them unchanged.
                await DependencyService.Get<IMediaService>().OpenGallery();

                // isbuttontapped together with isAddedimg false lets the message handler take the
                // next batch. iscamerabuttontapped is cleared so refresh runs only the gallery
                // block.
                isbuttontapped = true;
                isGalleryButtonclicked = true;
                iscamerabuttontapped = false;
                isAddedimg = false;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Stores the picked tag number and re-runs validation().
        /// </summary>
        private void TagNumPicker_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                Picker objPicker = (Picker)sender;
                int selectedIndex = objPicker.SelectedIndex;
                // With nothing selected SelectedItem is null, and the cast leaves selectedTagNum
                // null. A non-string item throws, and the catch swallows it.
                selectedTagNum = (string)objPicker.SelectedItem;
                validation();

            }
            catch (Exception ex)
            {



            }
        }

        /// <summary>
        /// Opens the tapped image in LogsImagesView. The image's source binding context gives the
        /// path to show.
        /// </summary>
        private void ImageHandle_Tapped(object sender, EventArgs e)
        {
           
        
        try
            {
                // isbusy is checked before navigating so a tap that arrives while it is set is
                // ignored.
                if (isbusy == false)
                {
                    isbusy = true;
                    // The binding context of the CachedImage's Source is the list item, which is
                    // the path string bound through FlowItemsSource. A null context makes ToString
                    // throw, and the catch swallows it.
                    var str = ((FFImageLoading.Forms.CachedImage)sender).Source.BindingContext;
                    // "RefrigerantSample" is passed along with the path to LogsImagesView.
                    Navigation.PushAsync(new LogsImagesView(str.ToString(), "RefrigerantSample"));
                }

                }
                catch (Exception ex)
                {


                }
                finally
                {
                    isbusy = false;
                }
        }

        /// <summary>
        /// Checks a named permission through CrossPermissions and requests it if it is not granted.
        /// It is async void, so callers cannot await it or read the result.
        /// </summary>
        private async void GetPermission(string permissionName)
        {
            // busy drops calls that arrive while an earlier check or request is still awaiting.
            if (busy)
                return;

            busy = true;

            // Unknown is the starting value, so a name not matched by the switch counts as not
            // granted.
            PermissionStatus status = PermissionStatus.Unknown;
            // Maps the name string to the plugin's permission type. Names must match these cases
            // exactly, including case.
            switch (permissionName)
            {
                case "Calendar":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<CalendarPermission>();
                    break;
                case "Camera":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<CameraPermission>();
                    break;
                case "Contacts":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<ContactsPermission>();
                    break;
                case "Location":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<LocationPermission>();
                    break;
                case "LocationAlways":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<LocationAlwaysPermission>();
                    break;
                case "LocationWhenInUse":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<LocationWhenInUsePermission>();
                    break;
                case "Microphone":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<MicrophonePermission>();
                    break;
                case "Phone":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<PhonePermission>();
                    break;
                case "Reminder":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<RemindersPermission>();
                    break;
                case "Photos":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<PhotosPermission>();
                    break;
                case "Sensors":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<SensorsPermission>();
                    break;
                case "Sms":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<SmsPermission>();
                    break;
                case "Storage":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<StoragePermission>();
                    break;
                case "MediaLibrary":
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync<MediaLibraryPermission>();
                    break;
            }

            // Any status other than Granted, including Denied and Unknown, leads to a request for
            // the same named permission.
            if (status != PermissionStatus.Granted)
            {
                switch (permissionName)
                {
                    case "Calendar":
                        status = await CrossPermissions.Current.RequestPermissionAsync<CalendarPermission>();
                        break;
                    case "Camera":
                        status = await CrossPermissions.Current.RequestPermissionAsync<CameraPermission>();
                        break;
                    case "Contacts":
                        status = await CrossPermissions.Current.RequestPermissionAsync<ContactsPermission>();
                        break;
                    case "Location":
                        status = await CrossPermissions.Current.RequestPermissionAsync<LocationPermission>();
                        break;
                    case "LocationAlways":
                        status = await CrossPermissions.Current.RequestPermissionAsync<LocationAlwaysPermission>();
                        break;
                    case "LocationWhenInUse":
                        status = await CrossPermissions.Current.RequestPermissionAsync<LocationWhenInUsePermission>();
                        break;
                    case "Microphone":
                        status = await CrossPermissions.Current.RequestPermissionAsync<MicrophonePermission>();
                        break;
                    case "Phone":
                        status = await CrossPermissions.Current.RequestPermissionAsync<PhonePermission>();
                        break;
                    case "Photos":
                        status = await CrossPermissions.Current.RequestPermissionAsync<PhotosPermission>();
                        break;
                    case "Sensors":
                        status = await CrossPermissions.Current.RequestPermissionAsync<SensorsPermission>();
                        break;
                    case "Sms":
                        status = await CrossPermissions.Current.RequestPermissionAsync<SmsPermission>();
                        break;
                    case "Storage":
                        status = await CrossPermissions.Current.RequestPermissionAsync<StoragePermission>();
                        break;
                    case "MediaLibrary":
                        status = await CrossPermissions.Current.RequestPermissionAsync<MediaLibraryPermission>();
                        break;


                }
            }


            // Clears the guard once the check and any request have finished. The final status is
            // not stored.
            busy = false;
        }

    }
}
