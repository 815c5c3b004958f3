/*
 * Handles the buttons and taps on a page that records one execution (mitaske) of a maintenance
 * task against one equipment item. Completing checks that a completion date is chosen and that
 * each step's required entries are filled, with rules that depend on the task type. It then stamps
 * the execution fields and stores every attached image as its own Couchbase document, linked by a
 * new file id. It marks the item tag as executed, saves the execution document, and writes the
 * itemTags and completedTasks arrays back onto the parent task document before leaving the page.
 * Saving a draft persists the same way without validation, leaves the item tag unexecuted and
 * rewrites only itemTags. The other handlers open related pages (a PSI page chosen by equipment
 * type, a linked procedure, step execution, task execution), and all of them share the page fields
 * mitaske, MyDate, completed, itemkey, userid, ind and SelectedFilePath.
 */
using Couchbase.Lite;
using Couchbase.Lite.Support;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Globalization;
using System.IO;
using System.ComponentModel;
using Xamarin.Essentials;
using XF.Material.Forms.UI;

namespace ZalmeDex
{
	public partial class TaskExecutionModelPage : ContentPage, INotifyPropertyChanged
	{
        /// <summary>
        /// Runs validation and then persistence in that order, with the page field completed as the
        /// only link between them. The persistence block runs only when completed is still true
        /// after the date check and the step loop. The DisplayAlert calls are not awaited, so the
        /// handler carries on while an alert is showing, and a failed check simply leaves nothing
        /// saved.
        /// </summary>
        void Completed_buttonTapped(object sender, EventArgs e)
        {
            try
            {
                // Without a completion date nothing is validated or saved, because completed is
                // set false here and the step loop is skipped.
                if (MyDate == null)
                {
                    completed = false;
                    DisplayAlert("Alert", "Please Select Completion Date to Proceed.", "OK");
                }
                else
                {
                    completed = true;
                    // The format gives year-month-day, a literal T, 24-hour time with three-digit
                    // milliseconds, then Z copied as a literal character; InvariantCulture keeps
                    // the digits and separators the same whatever the device locale.
                    mitaske.executionDatetime = Convert.ToDateTime(MyDate).ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ", CultureInfo.InvariantCulture);
                    // Only the first step that fails a check is reported, because each failing
                    // branch breaks out of the loop. Later steps are not examined once one has
                    // failed.
                    for (int i = 0; i < mitaske.steps.Count; i++)
                    {
                        // Preventative Maintenance and Repair tasks check every step, in this
                        // order: As Found, As Left, Additional Information, then a stepResult of
                        // "4". A required field counts as missing only when it equals "" exactly,
                        // so a null value does not trigger the alert.
                        if(mitaske.task.taskType == "Preventative Maintenance")
                        {
                            if (mitaske.steps[i].isAsFound && mitaske.steps[i].asFound == "")
                            {
                                completed = false;
                                DisplayAlert("Alert", "As Found should not be empty in Execution Steps. Please Enter As Found.", "OK");
                                break;
                            }
                            else if(mitaske.steps[i].isAsLeft && (mitaske.steps[i].asLeft == "") )
                            {
                                completed = false;
                                DisplayAlert("Alert", "As Left should not be empty in Execution Steps. Please Enter As Left.", "OK");
                                break;
                            }                        
                            else if (mitaske.steps[i].isAdditionalInformation && mitaske.steps[i].additionalInformation == "")
                            {
                                completed = false;
                                DisplayAlert("Alert", "Additional Informationt should not be empty in Execution Steps. Please Enter As Left.", "OK");
                                break;
                            }
                            else if (mitaske.steps[i].stepResult == "4")
                            {
                                completed = false;
                                DisplayAlert("Alert", "Please complete all steps to Proceed.", "OK");
                                break;
                            }
                        }
                        else if(mitaske.task.taskType == "Repair")
                        {
                            if (mitaske.steps[i].isAsFound && mitaske.steps[i].asFound == "")
                            {
                                completed = false;
                                DisplayAlert("Alert", "As Found should not be empty in Execution Steps. Please Enter As Found.", "OK");
                                break;
                            }
                            else if(mitaske.steps[i].isAsLeft && (mitaske.steps[i].asLeft == "") )
                            {
                                completed = false;
                                DisplayAlert("Alert", "As Left should not be empty in Execution Steps. Please Enter As Left.", "OK");
                                break;
                            }
                            else if (mitaske.steps[i].isAdditionalInformation && mitaske.steps[i].additionalInformation == "")
                            {
                                completed = false;
                                DisplayAlert("Alert", "Additional Informationt should not be empty in Execution Steps. Please Enter As Left.", "OK");
                                break;
                            }
                            else if (mitaske.steps[i].stepResult == "4")
                            {
                                completed = false;
                                DisplayAlert("Alert", "Please complete all steps to Proceed.", "OK");
                                break;
                            }
                        }
                        else
                        {
                            // Any other task type (anything besides the two exact strings above)
                            // skips a step whose stepResult is exactly "yes", case-sensitive.
                            // Every other step gets the same four checks as above.
                            if (mitaske.steps[i].stepResult != "yes")
                            {
                                if (mitaske.steps[i].isAsFound && mitaske.steps[i].asFound == "")
                                {
                                    completed = false;
                                    DisplayAlert("Alert", "As Found should not be empty in Execution Steps. Please Enter As Found.", "OK");
                                    break;
                                }
                                else if (mitaske.steps[i].isAsLeft && (mitaske.steps[i].asLeft == ""))
                                {
                                    completed = false;
                                    DisplayAlert("Alert", "As Left should not be empty in Execution Steps. Please Enter As Left.", "OK");
                                    break;
                                }                         
                                else if (mitaske.steps[i].isAdditionalInformation && mitaske.steps[i].additionalInformation == "")
                                {
                                    completed = false;
                                    DisplayAlert("Alert", "Additional Informationt should not be empty in Execution Steps. Please Enter As Left.", "OK");
                                    break;
                                }
                                else if (mitaske.steps[i].stepResult == "4")
                                {
                                    completed = false;
                                    DisplayAlert("Alert", "Please complete all steps to Proceed.", "OK");
                                    break;
                                }
                            }
                        }

                    }
                }
                // Reached with completed true only when MyDate was set and no step hit a break.
                // Every write below happens only in that case.
                if (completed)
                {
                    // Raises the app-wide flag that the complete button was used, and clears any
                    // earlier incomplete reason so it isn't saved with a finished execution.
                    AppData.MICompletebuttontapped = true;
                    mitaske.ReasonforIncomplete = "";

                    // A new GUID is created only when the execution has no id yet. Re-completing
                    // an execution that already has an id therefore overwrites the same Couchbase
                    // document instead of creating a second one.
                    if (mitaske.id == null)
                    {
                        mitaske.id = Guid.NewGuid().ToString();
                    }

                    // Adds the execution id to the completedTasks list of the task held in the
                    // shared AppData list at index ind, which must point at this page's task.
                    AppData.MITaskExecutionList[ind].task.completedTasks.Add(mitaske.id);

                    if (MyDate == null)
                    {
                        mitaske.executionDatetime = System.DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ", CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        mitaske.executionDatetime = Convert.ToDateTime(MyDate).ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ", CultureInfo.InvariantCulture);
                    }
                        // equipmentId is set from itemkey here because the item-tag lookups below
                        // match on it, so this has to happen before them.
                        mitaske.executedBy = userid;
                    mitaske.equipmentId = itemkey;
                    Convert.ToDateTime(mitaske.executedDatePreset).ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ", CultureInfo.InvariantCulture);

                    // dateCreated is always the current UTC time at save, independent of the
                    // chosen execution date.
                    mitaske.dateCreated = System.DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ", CultureInfo.InvariantCulture);

                    // For every local image path on every step, the whole file is read into memory
                    // and base64-encoded, and a FileInfo entry with a fresh GUID is added to the
                    // step's files list. The content is then saved as a separate document under
                    // that same GUID.
                    for (int i = 0; i < mitaske.steps.Count; i++)
                    {
                        for (int k = 0; k < mitaske.steps[i].imagefile.Count; k++)
                        {
                            FileInfo file = new FileInfo();
                            SelectedFilePath = mitaske.steps[i].imagefile[k];
                            string ImageBasestring = "";
                            string fileid = Guid.NewGuid().ToString();
                            string filename = Path.GetFileName(SelectedFilePath);
                            ImageBasestring = Convert.ToBase64String(File.ReadAllBytes(SelectedFilePath));
                            string filetype = "";
                            // The content type depends on the platform. Android always gets
                            // "image/jpg", iOS takes the file extension without its dot (".png"
                            // gives "image/png"), and any other platform leaves it empty.
                            if (Device.RuntimePlatform == "Android")
                            {
                                filetype = "image/jpg";
                            }
                            else if (Device.RuntimePlatform == "iOS")
                            {
                                // Substring(1, Length - 1) removes the leading dot. A path with no
                                // extension yields "" and makes Substring throw, which the outer
                                // catch shows as an alert.
                                filetype = "image/" + Path.GetExtension(SelectedFilePath).Substring(1, Path.GetExtension(SelectedFilePath).Length - 1);
                            }
                            mitaske.steps[i].files.Add(new FileInfo
                            {
                                filetitle = "",
                                fileid = fileid,
                                filename = filename,
                                filetype = filetype,
                                attachmenttype = "mobile"
                            });
                            // The content document's id equals FileInfo.fileid, which is the only
                            // link between the metadata entry and the stored base64 under the key
                            // "file".
                            string documentId = fileid;
                            using (var document = new MutableDocument(documentId))
                            {
                                document.SetString("file", ImageBasestring);
                                CouchbaseReplicator.database.Save(document);
                            }
                        }
                    }
                    // Images attached to the execution itself, rather than to a step, are stored
                    // the same way and listed in mitaske.files.
                    for (int i = 0; i < mitaske.imagefile.Count; i++)
                    {
                        FileInfo file = new FileInfo();
                        SelectedFilePath = mitaske.imagefile[i];
                        string ImageBasestring = "";
                        string fileid = Guid.NewGuid().ToString();
                        string filename = Path.GetFileName(SelectedFilePath);
                        ImageBasestring = Convert.ToBase64String(File.ReadAllBytes(SelectedFilePath));
                        string filetype = "";
                        if (Device.RuntimePlatform == "Android")
                        {
                            filetype = "image/jpg";
                        }
                        else if (Device.RuntimePlatform == "iOS")
                        {
                            filetype = "image/" + Path.GetExtension(SelectedFilePath).Substring(1, Path.GetExtension(SelectedFilePath).Length - 1);
                        }
                        mitaske.files.Add(new FileInfo
                        {
                            filetitle = "",
                            fileid = fileid,
                            filename = filename,
                            filetype = filetype,
                            attachmenttype = "mobile"
                        });
                        string documentId = fileid;
                        using (var document = new MutableDocument(documentId))
                        {
                            document.SetString("file", ImageBasestring);
                            CouchbaseReplicator.database.Save(document);
                        }
                    }

                    // For a past-due execution, the first status in notExecuted on the item tag
                    // whose key matches equipmentId is moved into executed. Otherwise a new
                    // executed status is appended, carrying the task's due date and taskId, and
                    // the tag's isExecuted is set true.
                    if(mitaske.isPastDueTask == true)
                    {
                        // Item tags are matched by comparing key.ToString() with equipmentId,
                        // which is a string. The lookup is repeated for each of the three
                        // statements.
                        MITaskStatus naObj = mitaske.task.itemTags.Where(q => q.key.ToString() == mitaske.equipmentId).FirstOrDefault().notExecuted.FirstOrDefault();

                        mitaske.task.itemTags.Where(q => q.key.ToString() == mitaske.equipmentId).FirstOrDefault().executed.Add(naObj);

                        mitaske.task.itemTags.Where(q => q.key.ToString() == mitaske.equipmentId).FirstOrDefault().notExecuted.Remove(naObj);
                    }
                    else
                    {

                        mitaske.task.itemTags.FirstOrDefault(w => w.key.ToString() == mitaske.equipmentId).executed.Add(new MITaskStatus()
                        {
                            pastExecutionDate = mitaske.task.taskDueDate,
                            taskId = mitaske.taskId
                        });

                        mitaske.task.itemTags.FirstOrDefault(w => w.key.ToString() == mitaske.equipmentId).isExecuted = true;
                    }

                    // The execution is saved first under mitaske.id, built by CreateDocument. The
                    // stored parent task document is then loaded by task id, and only its itemTags
                    // and completedTasks arrays are replaced with ones built from the in-memory
                    // task, so all its other stored fields stay as they were.
                    MutableDocument document1 = CreateDocument(mitaske.id, mitaske);
                    CouchbaseReplicator.database.Save(document1);
                    using (var doc1 = CouchbaseReplicator.database.GetDocument(mitaske.task.id.ToString()))
                    using (var mutableDoc = doc1.ToMutable())
                    {
                        var mutableDocument = MutableDocumentitemlist(mitaske.task);
                        ArrayObject jsonArray = mutableDocument.GetArray("itemTags");
                        ArrayObject json2Array = mutableDocument.GetArray("completedTasks");

                        mutableDoc.SetArray("itemTags", jsonArray);
                        mutableDoc.SetArray("completedTasks", json2Array);
                        CouchbaseReplicator.database.Save(mutableDoc);
                    }
                    // The confirmation alert is shown and the page is popped without awaiting
                    // either call.
                    DisplayAlert("", "Task Executed.", "Done");
                        Navigation.PopAsync();
                }

            }
            catch (Exception ex)
            {
                // Any exception, such as an unreadable image file or a missing parent task
                // document, is shown as an alert. Documents already saved before the exception are
                // not undone.
                DisplayAlert("Alert", ex.Message, "OK");
            }

        }

        /// <summary>
        /// Opens the process safety information page that matches the task's equipment type string.
        /// Every page gets itemkey and the type, and only Compressor also gets the company id. Both
        /// safeguard types share one page, a type matching no branch does nothing, and any
        /// exception during navigation is ignored.
        /// </summary>
        async void Clickedto_OpenPSI(object sender, EventArgs e)
        {
            try
            {
                var equipmentType = mitaske.task.equipment;
                var companyId = mitaske.task.companyId;
                if (equipmentType == "Pump")
                {
                    await Navigation.PushAsync(new ProcessSaftyInformation(itemkey,equipmentType));
                }
                else if (equipmentType == "Vessel")
                {
                    await Navigation.PushAsync(new PSIVessel(itemkey, equipmentType));
                }
                else if (equipmentType == "Valve")
                {
                    await Navigation.PushAsync(new PSIValves(itemkey, equipmentType));
                }
                else if (equipmentType == "Evaporator")
                {
                    await Navigation.PushAsync(new PSIEvaporator(itemkey, equipmentType));
                }
                else if (equipmentType == "EvaporativeCondenser")
                {
                    await Navigation.PushAsync(new PSIEvaporatorCondenser(itemkey, equipmentType));
                }
                else if (equipmentType == "Compressor")
                {
                    await Navigation.PushAsync(new PSICompressor(itemkey, equipmentType, companyId));
                }
                else if (equipmentType == "Tank")
                {
                    await Navigation.PushAsync(new PSITank(itemkey, equipmentType));
                }
                else if (equipmentType == "HeatExchanger")
                {
                    await Navigation.PushAsync(new PSIHeatExchanger(itemkey, equipmentType));
                }
                else if (equipmentType == "AirHandler")
                {
                    await Navigation.PushAsync(new PSIAirHandler(itemkey, equipmentType));
                }
                else if (equipmentType == "Fan")
                {
                    await Navigation.PushAsync(new PSIFan(itemkey, equipmentType));
                }
                else if (equipmentType == "Detector")
                {
                    await Navigation.PushAsync(new PSIDetector(itemkey, equipmentType));
                }
                else if (equipmentType == "Instrument")
                {
                    await Navigation.PushAsync(new Instrument(itemkey, equipmentType));
                }
                else if (equipmentType == "Specialty")
                {
                    await Navigation.PushAsync(new PSISpecialty(itemkey, equipmentType));

                }
                else if (equipmentType == "Critical Safeguards")
                {
                    await Navigation.PushAsync(new Critical_NonCriticalcauseeffects(itemkey, equipmentType));

                }
                else if (equipmentType == "Non-Critical Safeguards")
                {
                    await Navigation.PushAsync(new Critical_NonCriticalcauseeffects(itemkey, equipmentType));

                }
                else if (equipmentType == "Relief Devices")
                {
                    await Navigation.PushAsync(new ZalmeDex.Views.PSIReliefDevice(itemkey, equipmentType));

                }
            }
            catch (Exception ex)
            { }

        }

        /// <summary>
        /// Saves the execution as a draft. There is no date or step validation: completed is forced
        /// true, so the block below always runs.
        /// </summary>
        public async void SavebuttonTapped(object sender, EventArgs e)
        {
            try
            {
                completed = true;
                if (completed)
                {
                    mitaske.executedBy = userid;
                    mitaske.equipmentId = itemkey;

                    // Each responsible person id is appended to the execution's channels every
                    // time this handler runs.
                    for (int i = 0; i < mitaske.task.personResponsibleIds.Count; i++)
                    {
                        mitaske.channels.Add(mitaske.task.personResponsibleIds[i]);
                    }
                    // As on completion, dateCreated is the current UTC time of this save.
                    mitaske.dateCreated = System.DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fffZ", CultureInfo.InvariantCulture);
                    for (int i = 0; i < mitaske.steps.Count; i++)
                    {
                        for (int k = 0; k < mitaske.steps[i].imagefile.Count; k++)
                        {
                            FileInfo file = new FileInfo();
                            SelectedFilePath = mitaske.steps[i].imagefile[k];
                            string ImageBasestring = "";
                            string fileid = Guid.NewGuid().ToString();
                            string filename = Path.GetFileName(SelectedFilePath);
                            // Step images whose files no longer exist are skipped here, so they
                            // get no FileInfo entry and no content document.
                            if (File.Exists(SelectedFilePath) == true)
                            {
                                ImageBasestring = Convert.ToBase64String(File.ReadAllBytes(SelectedFilePath));
                                string filetype = "";
                                if (Device.RuntimePlatform == "Android")
                                {
                                    filetype = "image/jpg";
                                }
                                else if (Device.RuntimePlatform == "iOS")
                                {
                                    filetype = "image/" + Path.GetExtension(SelectedFilePath).Substring(1, Path.GetExtension(SelectedFilePath).Length - 1);
                                }
                                mitaske.steps[i].files.Add(new FileInfo
                                {
                                    filetitle = "",
                                    fileid = fileid,
                                    filename = filename,
                                    filetype = filetype,
                                    attachmenttype = "mobile"
                                });
                                string documentId = fileid;
                                using (var document = new MutableDocument(documentId))
                                {
                                    document.SetString("file", ImageBasestring);
                                    CouchbaseReplicator.database.Save(document);
                                }
                            }
                        }
                    }
                    // Execution-level images are read without an existence check, so a missing
                    // file throws and ends in the alert below.
                    for (int i = 0; i < mitaske.imagefile.Count; i++)
                    {
                        FileInfo file = new FileInfo();
                        SelectedFilePath = mitaske.imagefile[i];
                        string ImageBasestring = "";
                        string fileid = Guid.NewGuid().ToString();
                        string filename = Path.GetFileName(SelectedFilePath);
                        ImageBasestring = Convert.ToBase64String(File.ReadAllBytes(SelectedFilePath));
                        string filetype = "";
                        if (Device.RuntimePlatform == "Android")
                        {
                            filetype = "image/jpg";
                        }
                        else if (Device.RuntimePlatform == "iOS")
                        {
                            filetype = "image/" + Path.GetExtension(SelectedFilePath).Substring(1, Path.GetExtension(SelectedFilePath).Length - 1);
                        }
                          mitaske.files.Add(new FileInfo
                          {
                          filetitle = "",
                          fileid = fileid,
                          filename = filename,
                          filetype = filetype,
                          attachmenttype = "mobile"
                          });
                        string documentId = fileid;
                        using (var document = new MutableDocument(documentId))
                        {
                            document.SetString("file", ImageBasestring);
                            CouchbaseReplicator.database.Save(document);
                        }
                    }

                    // The item tag is found here by value against mitaske.itemTag, not by key as
                    // on completion, and is marked not executed.
                    mitaske.task.itemTags.FirstOrDefault(q => q.value == mitaske.itemTag).isExecuted = false;

                    if (mitaske.id == null)
                    {
                        mitaske.id = Guid.NewGuid().ToString();
                    }

                    // Without a chosen date, or with no execution date at all, the execution
                    // stores "0001-01-01T00:00:00", the minimum DateTime in ISO form without
                    // milliseconds or Z.
                    if (MyDate == null)
                    {
                        mitaske.executionDatetime = "0001-01-01T00:00:00";
                    }

                    if (mitaske.executionDatetime == null)
                    {
                        mitaske.executionDatetime = "0001-01-01T00:00:00";
                    }

                    // Saves the execution and then overwrites only the itemTags array on the
                    // stored parent task. completedTasks is left untouched, so a draft is never
                    // added to that list.
                    MutableDocument document1 = CreateDocument(mitaske.id, mitaske);
                    CouchbaseReplicator.database.Save(document1);
                    using (var doc1 = CouchbaseReplicator.database.GetDocument(mitaske.task.id.ToString()))
                    using (var mutableDoc = doc1.ToMutable())
                    {
                        var mutableDocument = MutableDocumentitemlist(mitaske.task);
                        ArrayObject jsonArray = mutableDocument.GetArray("itemTags");

                        mutableDoc.SetArray("itemTags", jsonArray);
                        CouchbaseReplicator.database.Save(mutableDoc);
                    }
                    await Navigation.PopAsync();

                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Opens the procedure linked to the tapped chip. The loading dialog is created before the
        /// try block so the finally can dismiss it on every path, including an error or an early
        /// return.
        /// </summary>
        private async void LinktoProcedureTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            String itemValue = "";
            String itemId = "";
            XF.Material.Forms.UI.Dialogs.IMaterialModalPage loading = await XF.Material.Forms.UI.Dialogs.MaterialDialog.Instance.LoadingDialogAsync("Please wait...", AppData.loadingDialogConfiguration);

            try
            {
                // The cast requires the handler to be attached to a MaterialChip. Any other sender
                // throws, and the catch swallows it silently.
                MaterialChip abc = (MaterialChip)sender;
                if (abc.GestureRecognizers.Count > 0)
                {
                    // The procedure reference is read from the CommandParameter of the chip's
                    // first gesture recognizer, which must be a TapGestureRecognizer carrying a
                    // multiselectDropdownModel.
                    multiselectDropdownModel checkTag = (multiselectDropdownModel)((TapGestureRecognizer)(abc.GestureRecognizers[0])).CommandParameter;
                    if (checkTag != null && !string.IsNullOrEmpty(checkTag.value))
                    {
                        // Both the value and the key's text must be non-empty. The key becomes the
                        // procedure id and the value its name.
                        if (!string.IsNullOrEmpty(checkTag.key.ToString()))
                        {
                            itemValue = checkTag.value;
                            itemId = checkTag.key.ToString();

                            // Attachments are switched off in shared AppData before
                            // proceduredataAsync runs, so it must be set first.
                            AppData.showAttachment = false;
                            await proceduredataAsync(itemId, itemValue);
                        }
                        else
                        {
                            await DisplayAlert("Info", "Something went wrong, Please contact PSI Access Administrator", "OK");
                        }
                    }
                    else
                    {
                        await DisplayAlert("Info", "Something went wrong, Please contact PSI Access Administrator", "OK");
                    }
                }
                else
                {
                    await DisplayAlert("Info", "Something went wrong, Please contact PSI Access Administrator", "OK");
                }
            }
            catch (Exception ex)
            {
                // Errors end the handler without any message; the finally block still closes the
                // loading dialog.
                return;
            }
            finally
            {
                await loading.DismissAsync();
            }
        }

        /// <summary>
        /// Opens the step execution page for this execution object, or shows an alert when it has
        /// no steps. Navigation is not awaited, and errors are ignored.
        /// </summary>
        private void ExecuteImages(object sender, EventArgs e)
        {
            try
            {
                if (mitaske.steps.Count == 0)
                {
                    DisplayAlert("", "No Steps to Execute.", "Ok");
                }
                else
                {
                    Navigation.PushAsync(new ExecuteSteps(mitaske));
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Opens the task execution page for the same execution object. Navigation is not awaited,
        /// and any exception is discarded.
        /// </summary>
        private void Handle_Clicked(object sender, EventArgs e)
        {
            try
            {
                Navigation.PushAsync(new TaskExecutionPage(mitaske));
            }
            catch (Exception ex)
            {
            }
        }
    }

}
