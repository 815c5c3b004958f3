/*
 * Keeps the page's image grid (listItems) and file-attachment list (attFileList) in step with the
 * shared lists AppData.SecondaryMediaLogImagesAttachments and
 * AppData.SecondaryMediaLogFilesAttachments. The button handlers add photos or files to those
 * lists, set flags such as iscamerabuttontapped, isbuttontapped, isGalleryButtonclicked or
 * ispickAttachmentsbuttontapped, and then queue refresh on the main thread. refresh reads those
 * flags to rebind and resize the two lists, then clears each flag it handled. Gallery picks arrive
 * later as an "ImagesSelected" message from App, which refresh registers a handler for. isAddedimg
 * stops that handler from adding the same batch again until a button resets it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Plugin.Media;
using Plugin.Media.Abstractions;
using ZalmeDex.Helpers;
using ZalmeDex.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalmeDex
{
    public partial class SecondaryMediaAddLogPage : ContentPage
    {
        /// <summary>
        /// Runs up to four passes in a fixed order: camera, gallery, attachments, then a final
        /// image pass. The final pass always runs last, so its binding and height for listItems
        /// overwrite whatever the earlier image passes set in the same call. It is called after
        /// each button action and again from the message handler after new gallery images are
        /// added.
        /// </summary>
        public void refresh()
        {
            // Any exception is caught and discarded, so a failure part-way leaves the views as the
            // last completed step set them.
            try
            {
                // Set by CameraButtonClicked after it adds the new photo's path to
                // AppData.SecondaryMediaLogImagesAttachments, so the list already holds that photo
                // here.
                if (iscamerabuttontapped)
                {
                    // On iOS the stored entries are resolved again through the IImageIos service,
                    // while on other platforms the stored paths are bound as they are.
                    if (Device.OS == TargetPlatform.iOS)
                    {
                        // _iosimagepath collects the resolved paths and _iosimages is then filled
                        // from it one by one, so both end up with the same entries in the same
                        // order.
                        List<string> _iosimages = new List<string>();
                        List<string> _iosimagepath = new List<string>();
                        string _iosfname = "";

                        // When the shared list is empty nothing is rebound and
                        // iscamerabuttontapped stays true, because the flag is only cleared inside
                        // this block.
                        if (AppData.SecondaryMediaLogImagesAttachments.Count != 0)
                        {
                            List<string> _iosimgs = AppData.SecondaryMediaLogImagesAttachments;

                            for (int x = 0; x < AppData.SecondaryMediaLogImagesAttachments.Count; x++)
                            {
                                // Only the file name is kept, so GetImage looks up each image by
                                // name alone, whatever folder the stored path pointed to.
                                _iosfname = System.IO.Path.GetFileName(_iosimgs[x]);
                                // DependencyService.Get returns the platform's registered
                                // IImageIos implementation, and GetImage's returned string is
                                // bound as the grid item.
                                var _iosimg = DependencyService.Get<IImageIos>().GetImage(_iosfname);
                                _iosimagepath.Add(_iosimg);
                            }

                            foreach (var _iosImage in _iosimagepath)
                            {
                                _iosimages.Add(_iosImage);
                            }

                            // The list always holds one entry per stored attachment here, because
                            // the surrounding check already ensured the shared list is not empty.
                            if (_iosimages.Count > 0)
                            {
                                listItems.IsVisible = true;
                                // Setting FlowItemsSource to null first makes the flow list drop
                                // its old items before the new list is assigned, even if the same
                                // list object is set again.
                                listItems.FlowItemsSource = null;

                                listItems.FlowItemsSource = _iosimages;

                                // One is added to the image count before dividing by three, so the
                                // row estimate rounds up when the count is one short of a multiple
                                // of three. With 5 images, count is 6 and gives 2 rows. With 4
                                // images, count is 5 and gives only 1 row.
                                int _ioscount = _iosimages.Count + 1;
                                int _iosrows = listItems.FlowColumnCount.Value;
                                int _iosrh = listItems.RowHeight;

                                double _iosheight = 0;
                                // Integer division happens before the multiplication. With 2
                                // images and RowHeight 100, count is 3, 3 / 3 is 1, and the height
                                // is 100.
                                _iosheight = (_ioscount / 3) * _iosrh;
                                // A single image gives count 2, and 2 / 3 is 0, so without this
                                // line the height would be zero. This adds one row height so at
                                // least one row is shown.
                                _iosheight += (_ioscount / 3) == 0 ? _iosrh : 0;

                                // 50 extra units are added on top of the row-based height. With
                                // RowHeight 100 and 5 images the request becomes 2 * 100 + 50 =
                                // 250.
                                listItems.HeightRequest = _iosheight + 50;
                            }
                            else
                            {
                                // Zero height, no source and hidden together collapse the grid so
                                // it takes no space on the page.
                                listItems.HeightRequest = 0;
                                listItems.FlowItemsSource = null;
                                listItems.IsVisible = false;
                            }
                            // Cleared only after a rebind, so the next refresh skips this pass
                            // unless the camera handler sets the flag again.
                            iscamerabuttontapped = false;
                        }
                    }
                    else
                    {
                        // Android and other non-iOS platforms bind the stored file paths directly,
                        // with no lookup through IImageIos.
                        List<string> _droidimages = new List<string>();

                        // As on iOS, an empty shared list leaves iscamerabuttontapped set and the
                        // grid untouched in this pass.
                        if (AppData.SecondaryMediaLogImagesAttachments.Count != 0)
                        {
                            List<string> _droidimgs = AppData.SecondaryMediaLogImagesAttachments;

                            for (int x = 0; x < AppData.SecondaryMediaLogImagesAttachments.Count; x++)
                            {
                                // The entries are copied into a new list, so the grid is bound to
                                // a separate list object, not to AppData's own list.
                                _droidimages.Add(_droidimgs[x]);
                            }

                            if (_droidimages.Count > 0)
                            {
                                listItems.IsVisible = true;
                                listItems.FlowItemsSource = null;

                                listItems.FlowItemsSource = _droidimages;

                                // Same sizing as the iOS pass. With 7 images, count is 8 and 8 / 3
                                // is 2, so the height is 2 rows plus 50.
                                int _droueid_icount = _droidimages.Count + 1;
                                int _droidrows = listItems.FlowColumnCount.Value;
                                int _droidrh = listItems.RowHeight;

                                double _droidheight = 0;
                                _droidheight = (_droueid_icount / 3) * _droidrh;
                                _droidheight += (_droueid_icount / 3) == 0 ? _droidrh : 0;

                                listItems.HeightRequest = _droidheight + 50;
                            }
                            else
                            {
                                listItems.HeightRequest = 0;
                                listItems.FlowItemsSource = null;
                                listItems.IsVisible = false;
                            }
                            // Reset only when the shared list was non-empty, matching the iOS
                            // branch.
                            iscamerabuttontapped = false;
                        }
                    }
                }

                // Set by pickPictureButtonClicked after the gallery opens, so it may be seen here
                // before the selected images have arrived through the "ImagesSelected" message.
                if (isGalleryButtonclicked)
                {
                    // Repeats the camera pass's iOS lookup, so every stored image, not just the
                    // newly picked ones, is resolved by file name again.
                    if (Device.OS == TargetPlatform.iOS)
                    {
                        List<string> _gallery_iosimages = new List<string>();
                        List<string> _gallery_iosimagepath = new List<string>();
                        string _gallery_iosfname = "";

                        if (AppData.SecondaryMediaLogImagesAttachments.Count != 0)
                        {
                            List<string> _gallery_iosimgs = AppData.SecondaryMediaLogImagesAttachments;

                            for (int x = 0; x < AppData.SecondaryMediaLogImagesAttachments.Count; x++)
                            {
                                // Only the file name is passed on, so two stored paths with the
                                // same name resolve to the same image.
                                _gallery_iosfname = System.IO.Path.GetFileName(_gallery_iosimgs[x]);
                                var _gallery_iosimg = DependencyService.Get<IImageIos>().GetImage(_gallery_iosfname);
                                _gallery_iosimagepath.Add(_gallery_iosimg);
                            }

                            foreach (var _gallery_iosImage in _gallery_iosimagepath)
                            {
                                _gallery_iosimages.Add(_gallery_iosImage);
                            }

                            // Rebinds and resizes the grid with the same three-per-row estimate
                            // that the camera pass uses.
                            if (_gallery_iosimages.Count > 0)
                            {
                                listItems.IsVisible = true;
                                listItems.FlowItemsSource = null;

                                listItems.FlowItemsSource = _gallery_iosimages;

                                // With 3 images, count is 4 and 4 / 3 is 1, so the height is one
                                // row plus 50. The grid itself lays out FlowColumnCount columns.
                                int _gallery_ioscount = _gallery_iosimages.Count + 1;
                                int _gallery_iosrows = listItems.FlowColumnCount.Value;
                                int _gallery_iosrh = listItems.RowHeight;

                                double _gallery_iosheight = 0;
                                _gallery_iosheight = (_gallery_ioscount / 3) * _gallery_iosrh;
                                _gallery_iosheight += (_gallery_ioscount / 3) == 0 ? _gallery_iosrh : 0;

                                listItems.HeightRequest = _gallery_iosheight + 50;
                            }
                            else
                            {
                                listItems.HeightRequest = 0;
                                listItems.FlowItemsSource = null;
                                listItems.IsVisible = false;
                            }
                            // Cleared only when the shared list had entries. Otherwise the gallery
                            // flag stays set for the next refresh.
                            isGalleryButtonclicked = false;
                        }
                    }
                    else
                    {
                        // Non-iOS gallery pass. It copies the stored paths into a new list and
                        // binds that list.
                        List<string> _gallery_droidimages = new List<string>();

                        if (AppData.SecondaryMediaLogImagesAttachments.Count != 0)
                        {
                            List<string> _gallery_droidimgs = AppData.SecondaryMediaLogImagesAttachments;

                            for (int x = 0; x < AppData.SecondaryMediaLogImagesAttachments.Count; x++)
                            {
                                // Each entry is copied in order, so the grid shows the images in
                                // the order they were added to the shared list.
                                _gallery_droidimages.Add(_gallery_droidimgs[x]);
                            }

                            if (_gallery_droidimages.Count > 0)
                            {
                                listItems.IsVisible = true;
                                listItems.FlowItemsSource = null;

                                listItems.FlowItemsSource = _gallery_droidimages;

                                // One is added before the division, as in the other image passes.
                                // With 1 image this gives count 2, 0 full rows, and the one-row
                                // fallback.
                                int _gallery_droueid_icount = _gallery_droidimages.Count + 1;
                                int _gallery_droidrows = listItems.FlowColumnCount.Value;
                                int _gallery_droidrh = listItems.RowHeight;

                                double _gallery_droidheight = 0;
                                _gallery_droidheight = (_gallery_droueid_icount / 3) * _gallery_droidrh;
                                _gallery_droidheight += (_gallery_droueid_icount / 3) == 0 ? _gallery_droidrh : 0;

                                listItems.HeightRequest = _gallery_droidheight + 50;
                            }
                            else
                            {
                                listItems.HeightRequest = 0;
                                listItems.FlowItemsSource = null;
                                listItems.IsVisible = false;
                            }
                            // Reset here, inside the non-empty branch, like the other flags.
                            isGalleryButtonclicked = false;
                        }
                    }
                }
                // Set by AddAttachmentButtonClicked after a picked file has been saved and added
                // to AppData.SecondaryMediaLogFilesAttachments.
                if (ispickAttachmentsbuttontapped)
                {
                    // On iOS the attachments are copied into one list and then moved into a
                    // second; the result matches the Android branch, one copy per stored
                    // attachment.
                    if (Device.OS == TargetPlatform.iOS)
                    {
                        List<FileAttachments> _ios_attimages = new List<FileAttachments>();
                        List<FileAttachments> _ios_attimages2 = new List<FileAttachments>();

                        // An empty attachment list leaves attFileList untouched and keeps
                        // ispickAttachmentsbuttontapped set.
                        if (AppData.SecondaryMediaLogFilesAttachments.Count != 0)
                        {
                            List<FileAttachments> _ios_atts = AppData.SecondaryMediaLogFilesAttachments;

                            for (int x = 0; x < AppData.SecondaryMediaLogFilesAttachments.Count; x++)
                            {
                                // Builds a new FileAttachments with the same short name, full path
                                // and base64 content, so the bound list holds separate objects
                                // from the shared list.
                                FileAttachments _FA_ios = new FileAttachments()
                                {
                                    shortFileName = _ios_atts[x].shortFileName,
                                    fullFilePath = _ios_atts[x].fullFilePath,
                                    fileBase64 = _ios_atts[x].fileBase64
                                };

                                _ios_attimages2.Add(_FA_ios);
                            }

                            // Moves the copies into _ios_attimages in the same order, and that
                            // list is the one bound to attFileList.
                            foreach (var _fa in _ios_attimages2)
                            {
                                _ios_attimages.Add(_fa);
                            }

                            if (_ios_attimages.Count > 0)
                            {
                                attFileList.IsVisible = true;
                                attFileList.ItemsSource = null;

                                attFileList.ItemsSource = _ios_attimages;

                                // Height is 80 units per row for one more row than there are
                                // files. With 2 attachments, count is 3 and the height is 3 * 80 =
                                // 240.
                                int _count = _ios_attimages.Count + 1;

                                double _attitemheight = 80;
                                double _atthh = 0;

                                // Unlike the image grid there is no division here; each attachment
                                // adds a full 80 units.
                                _atthh = _count * _attitemheight;

                                attFileList.HeightRequest = _atthh;
                            }
                            else
                            {
                                attFileList.HeightRequest = 0;
                                attFileList.ItemsSource = null;
                                attFileList.IsVisible = false;
                            }
                            // Cleared only after attachments were bound, so the next refresh skips
                            // this pass until another file is picked.
                            ispickAttachmentsbuttontapped = false;
                        }
                    }
                    else
                    {
                        // The Android branch builds the copies straight into the list that is
                        // bound.
                        List<FileAttachments> _android_attimages = new List<FileAttachments>();


                        if (AppData.SecondaryMediaLogFilesAttachments.Count != 0)
                        {
                            List<FileAttachments> _android_atts = AppData.SecondaryMediaLogFilesAttachments;

                            for (int x = 0; x < AppData.SecondaryMediaLogFilesAttachments.Count; x++)
                            {
                                // A new object is made for each attachment, carrying over the
                                // name, path and base64 text.
                                FileAttachments _FA_Android = new FileAttachments()
                                {
                                    shortFileName = _android_atts[x].shortFileName,
                                    fullFilePath = _android_atts[x].fullFilePath,
                                    fileBase64 = _android_atts[x].fileBase64
                                };

                                _android_attimages.Add(_FA_Android);
                            }

                            if (_android_attimages.Count > 0)
                            {
                                attFileList.IsVisible = true;
                                attFileList.ItemsSource = null;

                                attFileList.ItemsSource = _android_attimages;

                                // Same rule as iOS. One attachment gives count 2, so the list
                                // requests 160 units.
                                int _count = _android_attimages.Count + 1;

                                double _attitemheight = 80;
                                double _atthh = 0;

                                _atthh = _count * _attitemheight;

                                attFileList.HeightRequest = _atthh;
                            }
                            else
                            {
                                attFileList.HeightRequest = 0;
                                attFileList.ItemsSource = null;
                                attFileList.IsVisible = false;
                            }
                            // Reset inside the non-empty branch, as in the iOS pass.
                            ispickAttachmentsbuttontapped = false;
                        }
                    }
                }

                // Subscription to the ImagesSelected event using MessagingCenter
                MessagingCenter.Subscribe<App, List<string>>(this, "ImagesSelected", (s, images) =>
                {
                    // Acts only after a picker button has set isbuttontapped and cleared
                    // isAddedimg. isAddedimg is set true once a batch is added, so later
                    // deliveries are ignored until a button clears it again.
                    if (isbuttontapped && !isAddedimg)
                    {
                        // On iOS each selected file is copied through IImageIos.SaveImages under a
                        // new name, and the returned path is stored. On other platforms the
                        // received paths are stored as they are.
                        if (Device.OS == TargetPlatform.iOS)
                        {
                            List<string> iosimagesimage = new List<string>();
                            string fname = "";
                            string _shortf_name = "";

                            // Iterate over the selected images and save them to the device
                            foreach (string ImageName in images)
                            {
                                // A fresh timestamp is taken for each image, so images picked in
                                // one batch get different names when the timestamp changes between
                                // them.
                                AppData.UniqueDatetime = AppData.GetDateTime();
                                var stream = new FileStream(ImageName, FileMode.Open, FileAccess.Read);
                                _shortf_name = System.IO.Path.GetFileNameWithoutExtension(ImageName);
                                // Example: a selected "/x/photo.png" becomes "LibImage_photo"
                                // followed by the timestamp and ".jpg". The original extension is
                                // dropped and ".jpg" is always used.
                                fname = "LibImage_" + _shortf_name + AppData.UniqueDatetime + ".jpg";
                                selectedFileStream = stream;
                                // The stream is kept in the page's selectedFileStream field before
                                // saving. The path returned by SaveImages is what gets stored and
                                // shown.
                                var getimagepath = DependencyService.Get<IImageIos>().SaveImages(selectedFileStream, fname);
                                iosimagesimage.Add(getimagepath);
                            }

                            // The same test as the outer one, made after the saves. It only gates
                            // the list updates, because the saving loop has already run.
                            if (isbuttontapped && !isAddedimg)
                            {
                                // Add the newly selected images to a list
                                if (AppData.SecondaryMediaLogImagesAttachments.Count == 0)
                                {
                                    // When the shared list is empty, _images is recreated. After
                                    // this block it holds only the new batch, and AppData gets the
                                    // same paths.
                                    if (AppData.SecondaryMediaLogImagesAttachments.Count == 0)
                                    {
                                        _images = new List<string>();
                                        for (int i = 0; i < iosimagesimage.Count; i++)
                                        {
                                            AppData.SecondaryMediaLogImagesAttachments.Add(iosimagesimage[i]);
                                            isAddedimg = true;
                                        }
                                    }
                                    else if (AppData.SecondaryMediaLogImagesAttachments.Count != 0)
                                    {
                                        for (int j = 0; j < AppData.SecondaryMediaLogImagesAttachments.Count; j++)
                                        {
                                            _images.Add(AppData.SecondaryMediaLogImagesAttachments[j]);
                                        }
                                    }
                                }
                                else
                                {
                                    // When the shared list already has entries, the new paths are
                                    // appended to it, and _images keeps its old contents and also
                                    // gains the batch.
                                    for (int i = 0; i < iosimagesimage.Count; i++)
                                    {
                                        AppData.SecondaryMediaLogImagesAttachments.Add(iosimagesimage[i]);
                                        isAddedimg = true;
                                    }
                                }

                                // Appends this batch to _images. That list is then bound to the
                                // grid and later read back by the final pass of refresh.
                                for (int k = 0; k < iosimagesimage.Count; k++)
                                {
                                    _images.Add(iosimagesimage[k]);
                                    isAddedimg = true;
                                }
                            }

                            // Set the height of the flow list based on the number of selected images
                            if (_images.Count == 0)
                            {
                                // With nothing in _images, the grid is collapsed to zero height
                                // and hidden.
                                listItems.HeightRequest = 0;
                                listItems.FlowItemsSource = null;
                                listItems.IsVisible = false;
                            }
                            else
                            {
                                // The grid is bound to _images itself, not to a copy, so the final
                                // pass of refresh reads this same list back through
                                // FlowItemsSource.
                                listItems.IsVisible = true;
                                listItems.FlowItemsSource = null;
                                // Set the new height and items on the flow list
                                listItems.FlowItemsSource = _images;

                                // Same estimate as refresh's passes. With 8 images, count is 9,
                                // giving 3 rows plus 50.
                                int count = _images.Count + 1;
                                int? rows = listItems.FlowColumnCount;
                                int rh = listItems.RowHeight;

                                double height = 0;
                                height = (count / 3) * rh;
                                height += (count / 3) == 0 ? rh : 0;

                                // Add padding to the height
                                listItems.HeightRequest = height + 50;

                                // Queues another refresh on the main thread. Since isbuttontapped
                                // is set, that refresh runs the else branch below, which checks
                                // the bound paths against the file system and copies them into
                                // AppData.
                                Device.BeginInvokeOnMainThread(refresh);
                            }
                        }
                        else
                        {
                            // Add the newly selected images to a list
                            if (AppData.SecondaryMediaLogImagesAttachments.Count == 0)
                            {
                                // Non-iOS path handling. When the shared list is empty, _images is
                                // reset and the received paths are added to AppData unchanged.
                                if (AppData.SecondaryMediaLogImagesAttachments.Count == 0)
                                {
                                    _images = new List<string>();
                                    for (int i = 0; i < images.Count; i++)
                                    {
                                        AppData.SecondaryMediaLogImagesAttachments.Add(images[i]);
                                        isAddedimg = true;
                                    }
                                }
                                else if (AppData.SecondaryMediaLogImagesAttachments.Count != 0)
                                {
                                    for (int j = 0; j < AppData.SecondaryMediaLogImagesAttachments.Count; j++)
                                    {
                                        _images.Add(AppData.SecondaryMediaLogImagesAttachments[j]);
                                    }
                                }
                            }
                            else
                            {
                                // Otherwise the received paths are appended to the existing shared
                                // list.
                                for (int i = 0; i < images.Count; i++)
                                {
                                    AppData.SecondaryMediaLogImagesAttachments.Add(images[i]);
                                    isAddedimg = true;
                                }
                            }

                            // _images gains the same received paths, so the grid shows them,
                            // whichever branch ran above.
                            for (int k = 0; k < images.Count; k++)
                            {
                                _images.Add(images[k]);
                                isAddedimg = true;
                            }

                            // Set the height of the flow list based on the number of selected images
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
                                // Set the new height and items on the flow list
                                listItems.FlowItemsSource = _images;

                                int count = _images.Count + 1;
                                int? rows = listItems.FlowColumnCount;
                                int rh = listItems.RowHeight;

                                double height = 0;
                                height = (count / 3) * rh;
                                height += (count / 3) == 0 ? rh : 0;

                                // Add padding to the height
                                listItems.HeightRequest = height + 50;

                                // Queued refresh, as in the iOS branch, so AppData is rebuilt from
                                // the bound list of files that still exist.
                                Device.BeginInvokeOnMainThread(refresh);
                            }
                        }
                    }
                }, null);

                // Both branches of this test apply the same steps: rebuild the shared image list
                // from the grid's current items, then rebind and resize the grid from it.
                if (!isbuttontapped)
                {
                    // Skipped when the grid has no source, for example on first load, so the
                    // shared list is then used as it stands.
                    if (listItems.FlowItemsSource != null)
                    {
                        List<string> existingimagerecord = new List<string>();

                        // The source is cast to List<string>. Each image pass here and in the
                        // message handler binds a List<string>, and a source of another type would
                        // throw and end refresh through the catch.
                        foreach (var item in (List<string>)listItems.FlowItemsSource)
                        {
                            if (File.Exists(item.ToString()))
                            {
                                existingimagerecord.Add(item.ToString());
                            }
                        }

                        // Entries whose file no longer exists are dropped, and the shared list is
                        // replaced by a new list object. Example: three bound paths with one file
                        // deleted leave a two-item list.
                        AppData.SecondaryMediaLogImagesAttachments = existingimagerecord;
                    }

                    // The grid is then bound to the shared list itself. The next refresh filters
                    // that same object into a new list before replacing it.
                    if (AppData.SecondaryMediaLogImagesAttachments.Count > 0)
                    {
                        listItems.IsVisible = true;
                        listItems.FlowItemsSource = null;

                        listItems.FlowItemsSource = AppData.SecondaryMediaLogImagesAttachments;

                        // With 2 remaining images, count is 3, giving one row. With none, the else
                        // branch hides the grid.
                        int count = AppData.SecondaryMediaLogImagesAttachments.Count + 1;
                        int? rows = listItems.FlowColumnCount;
                        int rh = listItems.RowHeight;

                        double height = 0;
                        height = (count / 3) * rh;
                        height += (count / 3) == 0 ? rh : 0;

                        listItems.HeightRequest = height + 50;
                    }
                    else
                    {
                        listItems.HeightRequest = 0;
                        listItems.FlowItemsSource = null;
                        listItems.IsVisible = false;
                    }
                }
                else //button ?clicked
                {
                    // Reached whenever a picker button has set isbuttontapped. It keeps AppData in
                    // line with what the grid shows after the message handler has replaced it with
                    // _images.
                    if (listItems.FlowItemsSource != null)
                    {
                        List<string> existingimagerecord = new List<string>();

                        foreach (var item in (List<string>)listItems.FlowItemsSource)
                        {
                            if (File.Exists(item.ToString()))
                            {
                                existingimagerecord.Add(item.ToString());
                            }
                        }

                        // The rebuilt list becomes the new shared list, so any path without an
                        // existing file is removed from the attachments as well as from the
                        // display.
                        AppData.SecondaryMediaLogImagesAttachments = existingimagerecord;
                    }

                    // An empty result collapses the grid. Otherwise the grid is rebound to the
                    // filtered shared list.
                    if (AppData.SecondaryMediaLogImagesAttachments.Count > 0)
                    {
                        listItems.IsVisible = true;
                        listItems.FlowItemsSource = null;

                        listItems.FlowItemsSource = AppData.SecondaryMediaLogImagesAttachments;

                        // Same three-per-row estimate. With 4 images, count is 5 and gives 1 row,
                        // so the request is RowHeight plus 50.
                        int count = AppData.SecondaryMediaLogImagesAttachments.Count + 1;
                        int? rows = listItems.FlowColumnCount;
                        int rh = listItems.RowHeight;

                        double height = 0;
                        height = (count / 3) * rh;
                        height += (count / 3) == 0 ? rh : 0;

                        listItems.HeightRequest = height + 50;
                    }
                    else
                    {
                        listItems.HeightRequest = 0;
                        listItems.FlowItemsSource = null;
                        listItems.IsVisible = false;
                    }
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Takes one photo, adds its path to the shared image list, sets the camera flags and
        /// queues refresh. It returns early with no change when no camera is available or the
        /// capture is cancelled.
        /// </summary>
        private async void CameraButtonClicked(object sender, EventArgs e)
        {
            try
            {
                // On iOS the captured photo is copied through IImageIos.SaveImages under a new
                // name and its temporary file is deleted. On other platforms the plugin's own path
                // is stored.
                if (Device.OS == TargetPlatform.iOS)
                {
                    // Declare a variable to hold the unique file name and the short file name
                    string shortfilename = "", cameraName = "";

                    // The timestamp is taken before capture and later becomes part of the saved
                    // file name.
                    AppData.UniqueDatetime = AppData.GetDateTime();

                    // Initialize the CrossMedia plugin
                    await CrossMedia.Current.Initialize();

                    // Check if the camera and photo/video capture are available
                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported || !CrossMedia.Current.IsTakeVideoSupported)
                    {
                        // Returns if the device lacks a camera or either photo or video capture
                        // support, even though only a photo is taken.
                        await DisplayAlert("Error", "No Camera available!", "OK");
                        return;
                    }

                    // Check if the app has permission to access the camera and external storage
                    var cameraStatus = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Camera);
                    var storageStatus = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Storage);

                    // Permission is requested only when camera or storage is not already granted,
                    // and the statuses returned by that request replace the checked ones.
                    if (cameraStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted || storageStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        var results = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(new[] { Plugin.Permissions.Abstractions.Permission.Camera, Plugin.Permissions.Abstractions.Permission.Storage });
                        cameraStatus = results[Plugin.Permissions.Abstractions.Permission.Camera];
                        storageStatus = results[Plugin.Permissions.Abstractions.Permission.Storage];
                    }

                    // Both camera and storage must be granted. Otherwise the user is alerted and
                    // GetPermission is called for each.
                    if (cameraStatus == Plugin.Permissions.Abstractions.PermissionStatus.Granted && storageStatus == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                        {
                            SaveToAlbum = true,
                            Name = "test.jpg",
                        });
                        // A null result means no photo was returned, so nothing is stored and
                        // refresh is not queued.
                        if (file == null)
                            return;

                        // The stream is opened before the file at file.Path is deleted below, and
                        // that stream is what SaveImages writes from.
                        var stream = file.GetStream();
                        selectedFileStream = stream;

                        var originalfilepath = file.Path;

                        // Removes the plugin's copy at file.Path, so only the copy written by
                        // SaveImages is kept in the app's list.
                        if (File.Exists(originalfilepath))
                        {
                            File.Delete(originalfilepath);
                        }

                        // Add the image to the images directory and update the flow list
                        iscamerabuttontapped = true;
                        // isbuttontapped makes refresh's final pass check and copy the grid items,
                        // and clearing isAddedimg lets the next "ImagesSelected" message be
                        // handled.
                        isbuttontapped = true;
                        isAddedimg = false;

                        // file.Path is still readable as a string after the delete, so the name
                        // can be taken from it. Example: "IMG_1.jpg" becomes "CamImage_IMG_1" plus
                        // the timestamp plus ".jpg".
                        shortfilename = Path.GetFileNameWithoutExtension(file.Path);
                        cameraName = "CamImage_" + shortfilename + AppData.UniqueDatetime + ".jpg";
                        // The path returned by SaveImages is stored and bound later. refresh's iOS
                        // camera pass resolves it again by file name through GetImage.
                        string getimagepath = DependencyService.Get<IImageIos>().SaveImages(selectedFileStream, cameraName);
                        AppData.SecondaryMediaLogImagesAttachments.Add(getimagepath);

                        // Queues refresh on the main thread, so the grid update runs there after
                        // this handler has added the path.
                        Device.BeginInvokeOnMainThread(refresh);
                    }
                    else
                    {
                        // The alert is awaited before GetPermission is called for storage and then
                        // for camera.
                        await DisplayAlert("Permissions Denied", "Unable to take photos.", "OK");
                        GetPermission("Storage");
                        GetPermission("Camera");
                    }
                }
                else
                {
                    // Initialize the CrossMedia plugin
                    await CrossMedia.Current.Initialize();

                    // Check if the camera and photo/video capture are available
                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported || !CrossMedia.Current.IsTakeVideoSupported)
                    {
                        // Same availability check as the iOS branch, including video support.
                        await DisplayAlert("Error", "No Camera available!", "OK");
                        return;
                    }

                    // Check if the app has permission to access the camera and external storage
                    var cameraStatus = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Camera);
                    var storageStatus = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Storage);

                    // As on iOS, the request is made only when a check did not return Granted, and
                    // its results are used for the decision below.
                    if (cameraStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted || storageStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        var results = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(new[] { Plugin.Permissions.Abstractions.Permission.Camera, Plugin.Permissions.Abstractions.Permission.Storage });
                        cameraStatus = results[Plugin.Permissions.Abstractions.Permission.Camera];
                        storageStatus = results[Plugin.Permissions.Abstractions.Permission.Storage];
                    }

                    if (cameraStatus == Plugin.Permissions.Abstractions.PermissionStatus.Granted && storageStatus == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        // Take a photo and save it to your device
                        var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                        {
                            SaveToAlbum = true,
                            Name = "test.jpg",
                        });
                        // A cancelled capture returns null and the handler exits with the flags
                        // unchanged.
                        if (file == null)
                            return;

                        // Add the image to the images directory and update the flow list
                        iscamerabuttontapped = true;
                        isbuttontapped = true;
                        isAddedimg = false;

                        // On this path the plugin's file is kept where it was saved and its path
                        // is stored directly, with no copy or rename.
                        AppData.SecondaryMediaLogImagesAttachments.Add(file.Path);
                        Device.BeginInvokeOnMainThread(refresh);
                    }
                    else
                    {
                        await DisplayAlert("Permissions Denied", "Unable to take photos.", "OK");
                        GetPermission("Storage");
                        GetPermission("Camera");
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Lets the user pick one file, copies its bytes into app storage, records it with a base64
        /// copy of its contents in the shared attachment list, then queues refresh. isbusy1 ignores
        /// taps while a pick is in progress.
        /// </summary>
        private async void AddAttachmentButtonClicked(object sender, EventArgs e)
        {
            try
            {
                // A tap arriving while isbusy1 is true does nothing, so only one pick runs at a
                // time. The finally block clears the flag even after an exception.
                if (!isbusy1)
                {
                    isbusy1 = true;

                    // On iOS the copy is placed in the Documents folder under a prefixed name. On
                    // Android it keeps its original name under a fixed folder on external storage.
                    if (Device.OS == TargetPlatform.iOS)
                    {
                        string shortfilename = "";

                        // The timestamp becomes part of the saved name, so repeated picks of the
                        // same file usually get different names.
                        AppData.UniqueDatetime = AppData.GetDateTime();

                        var status1 = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Storage);

                        // The status returned by the request replaces the checked one when storage
                        // was not already granted.
                        if (status1 != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                        {
                            status1 = (await Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(new[] { Plugin.Permissions.Abstractions.Permission.Storage }))[Plugin.Permissions.Abstractions.Permission.Storage];
                        }

                        if (status1 == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                        {
                            // PickAsync returns a single file, or null when the user cancels. In
                            // that case nothing is added and only refresh runs.
                            var multipleFile = await FilePicker.PickAsync();

                            if (multipleFile != null)
                            {
                                var fileName = multipleFile.FileName;
                                SelectedPdfFilePath = multipleFile.FullPath;
                                // The opened stream is kept in selectedPdfFileStream. The copy
                                // below is made with File.ReadAllBytes, not from this stream.
                                var stream = new FileStream(SelectedPdfFilePath, FileMode.Open, FileAccess.Read);
                                selectedPdfFileStream = stream;

                                var sf = System.IO.Path.GetFileName(SelectedPdfFilePath);
                                // Example: a picked "a.pdf" becomes "File_" plus the timestamp
                                // plus "a.pdf". The original name and extension are kept at the
                                // end.
                                shortfilename = "File_" + AppData.UniqueDatetime + sf;

                                //Get file_base64
                                byte[] bytes = System.IO.File.ReadAllBytes(SelectedPdfFilePath);
                                // The whole file is read into memory and encoded, so the stored
                                // attachment carries its full contents as base64 text.
                                String filebase64 = Convert.ToBase64String(bytes);

                                string getimagepath = "";

                                //Save file_fullpath to iOS device
                                string newPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), shortfilename);

                                // An existing file with the same name is deleted before writing.
                                // Either way getimagepath ends up as the new path.
                                if (File.Exists(newPath))
                                {
                                    File.Delete(newPath);
                                    File.WriteAllBytes(newPath, bytes);
                                    getimagepath = newPath;
                                }
                                else
                                {
                                    File.WriteAllBytes(newPath, bytes);
                                    getimagepath = newPath;
                                }

                                var destPath = getimagepath;

                                //Create a model for this file attachment then add this model to the list of logs file attachments for this mediatask log
                                FileAttachments _FSA = new FileAttachments()
                                {
                                    shortFileName = shortfilename,
                                    fullFilePath = destPath,
                                    fileBase64 = filebase64
                                };

                                // The stored record holds the prefixed name, the Documents path
                                // and the base64 text. Setting ispickAttachmentsbuttontapped lets
                                // refresh rebind attFileList.
                                AppData.SecondaryMediaLogFilesAttachments.Add(_FSA);
                                // Set only after the file is added, so a cancelled pick leaves the
                                // attachment pass in refresh skipped.
                                ispickAttachmentsbuttontapped = true;
                            }
                        }
                        else
                        {
                            await DisplayAlert("Permissions Denied", "Unable to pick file.", "OK");
                            GetPermission("Storage");
                        }
                    }
                    else
                    {
                        // On this path the short name stored is the picked file's own name, with
                        // no timestamp prefix.
                        string _shortfilename = "";

                        var _cstatus1 = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Storage);

                        if (_cstatus1 != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                        {
                            _cstatus1 = (await Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(new[] { Plugin.Permissions.Abstractions.Permission.Storage }))[Plugin.Permissions.Abstractions.Permission.Storage];
                        }

                        if (_cstatus1 == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                        {
                            var file = await FilePicker.PickAsync();

                            if (file != null)
                            {
                                var fileName = file.FileName;
                                SelectedPdfFilePath = file.FullPath;

                                // The base64 text is made from the original file's bytes, the same
                                // bytes written to the copy below.
                                _shortfilename = System.IO.Path.GetFileName(SelectedPdfFilePath);

                                //Get file_base64
                                byte[] bytes = File.ReadAllBytes(SelectedPdfFilePath);
                                String filebase64 = Convert.ToBase64String(bytes);

                                // Both the parent and the LogFiles folder are created if missing,
                                // parent first, before the copy is written.
                                var path = "/storage/emulated/0/JalteLor_2_0/LogFiles";
                                if (!Directory.Exists("/storage/emulated/0/JalteLor_2_0"))
                                {
                                    Directory.CreateDirectory("/storage/emulated/0/JalteLor_2_0");
                                }

                                if (!Directory.Exists(path))
                                {
                                    Directory.CreateDirectory(path);
                                }

                                var ffname = Path.GetFileName(SelectedPdfFilePath);
                                string destinationPath = Path.Combine(path, ffname);

                                // Files are stored by original name, so picking two files with the
                                // same name keeps only the second copy on disk, though both
                                // records stay in the list.
                                if (File.Exists(destinationPath)) // File exists, so we delete it
                                {
                                    File.Delete(destinationPath); // Delete the file
                                    File.WriteAllBytes(destinationPath, bytes); // Write the new file
                                }
                                else // File doesn't exist, so we write it
                                {
                                    File.WriteAllBytes(destinationPath, bytes); // Write the new file
                                }

                                var _destPath = destinationPath.ToString();

                                //Create a model for this file attachment then add this model to the list of logs file attachments for this mediatask log
                                FileAttachments _FSA_iOS = new FileAttachments()
                                {
                                    shortFileName = _shortfilename,
                                    fullFilePath = _destPath,
                                    fileBase64 = filebase64
                                };
                                
                                // The record points at the copy in LogFiles, not at the picked
                                // file's location.
                                AppData.SecondaryMediaLogFilesAttachments.Add(_FSA_iOS);

                                ispickAttachmentsbuttontapped = true;
                            }
                        }
                        else
                        {
                            await DisplayAlert("Permissions Denied", "Unable to pick file.", "OK");
                            GetPermission("Storage");
                        }
                    }

                    // Runs after every pick attempt, including cancel or denied permission. With
                    // the flag unset, refresh only runs its other passes.
                    Device.BeginInvokeOnMainThread(refresh);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Always cleared, so a failed or cancelled pick does not block later taps.
                isbusy1 = false;
            }
        }

        /// <summary>
        /// Opens the platform gallery through IMediaService. The chosen images reach this page
        /// later as an "ImagesSelected" message handled inside refresh.
        /// </summary>
        private async void pickPictureButtonClicked(object sender, EventArgs e)
        {
            try
            {
                // Open the gallery to allow the user to select images
                await DependencyService.Get<IMediaService>().OpenGallery();
                // Set after OpenGallery completes. The message handler only accepts images while
                // isbuttontapped is true and isAddedimg is false, and the camera flag is cleared
                // so refresh does not run the camera pass.
                isbuttontapped = true;
                isGalleryButtonclicked = true;
                iscamerabuttontapped = false;
                isAddedimg = false;
            }
            catch (Exception)
            {
            }
        }
    }
}
