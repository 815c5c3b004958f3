/*
 * Handles the save-side actions of the refrigerant sample log page: opening a tapped attachment,
 * closing the page, saving a new record and re-running validation as inputs change. A tapped
 * attachment is decoded from its base64 content, written to a device folder (MyDocuments on iOS, a
 * fixed external-storage folder elsewhere) and shown on an image or document page chosen by its
 * extension. Saving builds a RefrigerantSampleModel from the form controls and page fields. It
 * stores each attachment queued in AppData as its own Couchbase Lite document and lists those
 * document ids in the model's files. It then turns the model into one document through reflection
 * and saves it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Couchbase.Lite;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System.IO;
using Plugin.Media;
using XF.Material.Forms.UI.Dialogs;
namespace ZalmeDex
{
    public partial class RefrigerantSampleAddLogPage : ContentPage
    {
        /// <summary>
        /// Tap handler for the attachment list: passes the tapped item to the display method, then
        /// clears the list's selection.
        /// </summary>
        private void attFileList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // isbusy2 drops taps that arrive while it is set; finally resets it, including
                // after the early return on a null item. Because the display method is async void,
                // control returns here at its first await, so the flag only spans the synchronous
                // start of that call.
                if (!isbusy2)
                {
                    isbusy2 = true;
                    if (e.Item == null)
                        return;
                    // The cast throws InvalidCastException if the list holds another item type,
                    // and the empty catch below swallows it.
                    FileAttachments user = (FileAttachments)e.Item;
                    LogsAttFileListDisplayDetails(user);
                    ((ListView)sender).SelectedItem = null; //de-select

                }

            }
            catch (Exception)
            {

            }
            finally
            {
                isbusy2 = false;
            }
        }
        /// <summary>
        /// Writes an attachment's decoded bytes to a local file and opens a viewer page for it. The
        /// loading dialog is shown first and dismissed in finally, so it closes on every path: an
        /// empty path, bad base64 or a write error all end silently with no page shown.
        /// </summary>
        public async void LogsAttFileListDisplayDetails(FileAttachments filesModels)
        {
            var loading = await MaterialDialog.Instance.LoadingDialogAsync(message: "Loading...", configuration: AppData.loadingDialogConfiguration);

            string filepath = filesModels.fullFilePath;
            string docFilePath = "";
            string fileFolderPath = "";

            try
            {
                if (!string.IsNullOrEmpty(filepath))
                {
                    // At most one flag is set, because the checks form an else-if chain; an
                    // extension matching none leaves all false and leads to the alert at the end.
                    // isPng is set by the jpg enum member.
                    bool isPng = false;
                    bool isDocFile = false;
                    bool isPlain = false;
                    bool isRtf = false;
                    bool isDocExt = false;
                    bool isDocxExt = false;
                    // For report.PDF, GetExtension gives .PDF, removing the dot gives PDF, and
                    // ToLower in each comparison gives pdf, so matching here ignores case; a path
                    // with no extension gives an empty string and matches nothing.
                    var extension = Path.GetExtension(filepath).Replace(".", string.Empty);
                    if (string.Equals(extension.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.jpg)))
                    {
                        isPng = true;
                    }
                    else if (string.Equals(extension.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.rtf)))
                    {
                        isRtf = true;
                    }
                    else if (string.Equals(extension.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.docExt)))
                    {
                        isDocExt = true;
                    }
                    else if (string.Equals(extension.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.pdf)))
                    {
                        isDocFile = true;
                    }
                    else if (string.Equals(extension.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.docxExt)))
                    {
                        isDocxExt = true;
                    }
                    else if (string.Equals(extension.ToLower(), AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.txt)))
                    {
                        isPlain = true;
                    }
                    // The content comes from fileBase64, not from fullFilePath, which only
                    // supplies the file name and extension; invalid base64 throws FormatException
                    // before anything is written.
                    byte[] pdfBytes = Convert.FromBase64String(filesModels.fileBase64);
                    // iOS writes into the app's MyDocuments folder; every other platform writes
                    // into a fixed folder on external storage.
                    if (Device.OS == TargetPlatform.iOS)//Save this document into the iOS Documents folder
                    {

                        string result = "";
                        string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                        string filename = Path.GetFileName(filepath);
                        string fullFilePath = Path.Combine(folderPath, filename);

                        // An existing file with the same name is deleted and replaced, so the
                        // local copy holds the bytes from the latest tap.
                        if (File.Exists(fullFilePath))
                        {
                            File.Delete(fullFilePath);
                            File.WriteAllBytes(fullFilePath, pdfBytes);
                            result = fullFilePath;
                        }
                        else
                        {
                            File.WriteAllBytes(fullFilePath, pdfBytes);
                            result = fullFilePath;
                        }
                        docFilePath = result;// File Download in Private Directory
                    }
                    else
                    {
                        // Both folders are created if absent, parent first, before the file is
                        // written into LogFiles under its original file name.
                        fileFolderPath = "/storage/emulated/0/JalteLor_2_0/LogFiles";

                        //Create parent File if doesnt exist
                        if (!Directory.Exists("/storage/emulated/0/JalteLor_2_0"))
                        {
                            Directory.CreateDirectory("/storage/emulated/0/JalteLor_2_0");

                        }
                        //Create LogFile folder if doesnt exist
                        if (!Directory.Exists(fileFolderPath))
                        {
                            Directory.CreateDirectory(fileFolderPath);

                        }
                        //Save this document into the LogFiles folder
                        string filename = Path.GetFileName(filepath);
                        docFilePath = Path.Combine(fileFolderPath, filename);

                        if (File.Exists(docFilePath))
                        {
                            File.Delete(docFilePath);
                            File.WriteAllBytes(docFilePath, pdfBytes);
                        }
                        else
                            File.WriteAllBytes(docFilePath, pdfBytes);
                    }



                    //If downloaded file is image display this using image detail display page

                    if (isPng)
                    {


                        // Images open in LogImageDetailsPage; pdf, txt, rtf and the two Word
                        // extension members open in LogPdfDetailsPage; any other extension only
                        // gets an alert, although its file has already been written.
                        await Navigation.PushAsync(new LogImageDetailsPage(null, pdfBytes, docFilePath));
                    }
                    //Else if Downloaded file is PDF,Text,RTF,Doc,Doc(x) (Document File  )Display this Using PdfDetail Displayer

                    else if (isDocFile | isPlain | isRtf | isDocExt | isDocxExt)
                        await Navigation.PushAsync(new LogPdfDetailsPage(null, pdfBytes, docFilePath));
                    else
                        await DisplayAlert("Alert", "The selected file cannot be displayed.", "OK");
                }
            }
            catch (Exception ex)
            {

            }
            finally
            {
                // Awaited in finally so the dialog closes after an exception, an alert or a page
                // push alike.
                await loading.DismissAsync();
            }
        }
        /// <summary>
        /// PopAsync is not awaited, so errors raised inside the returned task are not caught by
        /// this try.
        /// </summary>
        private void btnClose_Clicked(object sender, EventArgs e)
        {
            try
            {
                Navigation.PopAsync();
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Builds and saves a new refrigerant sample record, then leaves the page. All steps share
        /// one try, so any failure, such as an unreadable attachment path or a database error,
        /// shows the save-failed alert; attachment documents saved before the failure remain in the
        /// database.
        /// </summary>
        private void btnSave_Clicked(object sender, EventArgs e)
        {
            try
            {
                RefrigerantSampleModel refrigerantSampleModel = new RefrigerantSampleModel();
                // A fresh GUID on every save, so each tap of Save creates a separate record rather
                // than updating an earlier one.
                refrigerantSampleModel.id = Guid.NewGuid().ToString();
                // The equipment id is read from AppData.EquipmentList at the picker's selected
                // index, so the picker items and that list must be in the same order.
                refrigerantSampleModel.eqpid = AppData.EquipmentList[EquipmentPicker.SelectedIndex];
                refrigerantSampleModel.eqpTagNo = selectedTagNum;
                refrigerantSampleModel.samplesize = txtSampleSize.Text;
                refrigerantSampleModel.colorimpurity = txtColor.Text;
                refrigerantSampleModel.contamination = txtContaminationType.Text;
                refrigerantSampleModel.percentageimpurity = txtPercentImpurity.Text;
                // The picked date is formatted with a literal Z appended; it is not converted to
                // UTC first, and the same string fills date, dateCreated and dateUpdated.
                refrigerantSampleModel.date = txtDate.Date.ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ", CultureInfo.InvariantCulture);
                refrigerantSampleModel.createdBy = userid;
                refrigerantSampleModel.dateCreated = txtDate.Date.ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ", CultureInfo.InvariantCulture);
                refrigerantSampleModel.updatedBy = userid;
                refrigerantSampleModel.dateUpdated = txtDate.Date.ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ", CultureInfo.InvariantCulture);
                refrigerantSampleModel.dateDeleted = null;
                refrigerantSampleModel.deletedBy = "";
                refrigerantSampleModel.userId = userid;
                refrigerantSampleModel.companyId = company_Id;
                refrigerantSampleModel.facilityId = facility_id;
                refrigerantSampleModel.unitId = unit_id;

                // channels is set to unit_id here, while the attachment documents below use userid
                // for their channels.
                refrigerantSampleModel.channels =  unit_id;
                // Each image path queued in AppData.RefrigerantSampleLogImagesAttachments becomes
                // its own document under a fresh GUID, and that id is stored in files so the
                // record can refer to the content.
                if (AppData.RefrigerantSampleLogImagesAttachments.Count != 0)
                {
                    foreach (var filePath in AppData.RefrigerantSampleLogImagesAttachments)
                    {
                        string docId = Guid.NewGuid().ToString();
                        string fn = System.IO.Path.GetFileName(filePath); //file name with ext
                        var dataFile = File.ReadAllBytes(filePath);
                        string fileType = "";
                        // On Android the type is always image/jpg; on iOS it comes from the
                        // extension, so photo.png gives .png, Substring(1, 3) gives png and the
                        // type image/png; any other platform leaves it empty.
                        if (Device.RuntimePlatform == "Android")
                        {
                            fileType = "image/jpg";
                        }
                        else if (Device.RuntimePlatform == "iOS")
                        {
                            fileType = "image/" + System.IO.Path.GetExtension(filePath).Substring(1, (System.IO.Path.GetExtension(filePath)).Length - 1);
                        }

                        // The whole file is read and base64-encoded into one string field, making
                        // the stored text about a third larger than the file.
                        var imageBase64 = Convert.ToBase64String(dataFile);
                        using (MutableDocument mutableDoc = new MutableDocument(docId))
                        {
                            mutableDoc.SetString("file", imageBase64);
                            mutableDoc.SetString("documentType", "LogAttachment");
                            mutableDoc.SetString("channels", userid);
                            CouchbaseReplicator.database.Save(mutableDoc);
                        }
                        // files is created only when the first attachment arrives, so a record
                        // with no attachments keeps it null; CreateLubricationOilLogDocument
                        // writes that as an empty list.
                        if (refrigerantSampleModel.files == null)
                        {
                            refrigerantSampleModel.files = new List<FilesModel>();
                        }
                        FilesModel fmm = new FilesModel
                        {
                            attachmenttype = "mobile",
                            fileid = docId,
                            filename = fn,
                            filetype = fileType,
                            filetitle = fn
                        };
                        refrigerantSampleModel.files.Add(fmm);

                    }
                }

                // Entries here carry fullFilePath, which is read from disk the same way as the
                // images, each into its own document.
                if (AppData.RefrigerantSampleLogFilesAttachments.Count != 0)
                {
                    foreach (var filePath in AppData.RefrigerantSampleLogFilesAttachments)
                    {
                        string docId = Guid.NewGuid().ToString();
                        string fn = System.IO.Path.GetFileName(filePath.fullFilePath); //file name with ext
                        var dataFile = File.ReadAllBytes(filePath.fullFilePath);
                        // The extension is taken without its dot and is not lower-cased, so the
                        // comparisons below are case-sensitive; a path with no extension makes
                        // Substring throw and the save fails with the alert.
                        string fileType = System.IO.Path.GetExtension(filePath.fullFilePath).Substring(1, (System.IO.Path.GetExtension(filePath.fullFilePath)).Length - 1);
                        // The type starts as the application member's description followed by the
                        // pdf member's; the matches below replace one or both parts, and an
                        // unmatched extension keeps the pdf default.
                        string fileTypeExtPart1 = AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.pdf);
                        string fileTypeExtPart2 = AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.application);
                        if (string.Equals(fileType, AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.rtf)))
                        {
                            fileTypeExtPart1 = fileType;
                        }
                        else if (string.Equals(fileType, AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.txt)))
                        {
                            // Text files replace both parts, using the text and plain members.
                            fileTypeExtPart2 = AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.text);
                            fileTypeExtPart1 = AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.plain);
                        }
                        else if (string.Equals(fileType, AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.pdf)))
                        {
                            fileTypeExtPart1 = fileType;
                        }
                        else if (string.Equals(fileType, AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.doc)))
                        {
                            // doc and docx extensions map to the docExt and docxExt members
                            // respectively.
                            fileTypeExtPart1 = AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.docExt);
                        }
                        else if (string.Equals(fileType, AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.docx)))
                        {
                            fileTypeExtPart1 = AttachmentFileModel.GetEnumDescription(AttachmentFileModel.MimeTypes.docxExt);
                        }
                        // Part 2 comes first, so an rtf file gets the application description
                        // followed by rtf.
                        fileType = fileTypeExtPart2 + fileTypeExtPart1;

                        var imageBase64 = Convert.ToBase64String(dataFile);
                        using (MutableDocument mutableDoc = new MutableDocument(docId))
                        {
                            // Stored under the key File with a capital F, whereas image
                            // attachments above use file.
                            mutableDoc.SetString("File", imageBase64);
                            mutableDoc.SetString("documentType", "LogAttachment");
                            mutableDoc.SetString("channels",  userid);
                            CouchbaseReplicator.database.Save(mutableDoc);
                        }
                        if (refrigerantSampleModel.files == null)
                        {
                            refrigerantSampleModel.files = new List<FilesModel>();
                        }
                        FilesModel fmm = new FilesModel
                        {
                            attachmenttype = "mobile",
                            fileid = docId,
                            filename = fn,
                            filetype = fileType,
                            filetitle = fn
                        };
                        refrigerantSampleModel.files.Add(fmm);

                    }
                }

                // Saved after all attachment documents, so every fileid the record lists already
                // exists in the database.
                MutableDocument Mutabledoc = CreateLubricationOilLogDocument(refrigerantSampleModel);
                CouchbaseReplicator.database.Save(Mutabledoc);
                // Reached only after a successful save; on failure the page stays open and shows
                // the alert.
                Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                DisplayAlert("Alert", "The record could not be saved.", "OK");
            }
        }
        /// <summary>
        /// Converts the model into a Couchbase Lite document by copying each public instance
        /// property into a dictionary keyed by property name, using the model's id as the document
        /// id; a null model returns null.
        /// </summary>
        public static MutableDocument CreateLubricationOilLogDocument(RefrigerantSampleModel data)   //Data is the current refrigerant sample model
        {
            if (data != null)
            {
                Dictionary<string, object> dictobject = new Dictionary<string, object>(); //Initialize Document object
                foreach (PropertyInfo property in data.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)) //Add values to document
                {

                    // files becomes a list of JTokens built with JToken.FromObject, one per entry,
                    // and a null files list becomes an empty list; every other property value is
                    // stored as returned by reflection.
                    if (property.Name == "files")
                    {//If current property is of files type (List<FileModel>)
                        List<FilesModel> filenow = data.files;
                        List<JToken> lt = new List<JToken>();
                        foreach (var item in filenow ?? new List<FilesModel>())  //Add all files 
                        {
                            JToken temp = JToken.FromObject(item);
                            lt.Add(temp);

                        }
                        dictobject[property.Name] = lt;
                    }
                    else dictobject[property.Name] = property.GetValue(data);//add all remaining property

                }
                // data.id must not be null, or ToString throws here.
                MutableDocument doc = new MutableDocument(data.id.ToString(),dictobject);  //create document with these properties
                return doc;
            }
            return null;
        }
        /// <summary>
        /// Each of the four text handlers re-runs validation on every change to its field and
        /// ignores any exception it throws.
        /// </summary>
        private void txtSampleSize_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {

                validation();
            }
            catch (Exception ex)
            {

            }
        }
        private void txtColor_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {

                validation();
            }
            catch (Exception ex)
            {

            }
        }
        private void txtContaminationType_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {

                validation();
            }
            catch (Exception ex)
            {

            }
        }
        private void txtPercentImpurity_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {

                validation();
            }
            catch (Exception ex)
            {

            }
        }
    }
}
