using Couchbase.Lite;
using Couchbase.Lite.Query;
using FFImageLoading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZalmeDex.Helpers;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms;

namespace ZalmeDex
{
    public partial class TaskExecutionModelPage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Reads every local "Mechanical Integrity Task Execution" document. For a document whose
        /// taskId matches both an entry in AppData.MITaskExecutionList and AppData.selectedTaskid,
        /// it rebuilds that entry's steps, id and files from the document. The first exception
        /// silently ends all loading, and entries updated before it keep their new values.
        /// </summary>
        public void getExecutionlist()
        {
            var localDBquery = QueryBuilder.Select(SelectResult.All())
           .From(DataSource.Database(CouchbaseReplicator.database))
           .Where(Expression.Property("documentType")
           .EqualTo(Expression.String("Mechanical Integrity Task Execution")));

            try
        {
            foreach (var resultSet in localDBquery.Execute().AllResults())
            {
                // The stored id must parse as a GUID. If it does not, the exception ends the whole
                // loop through the empty catch.
                var uniqueID = Guid.Parse((resultSet[CouchbaseReplicator.dbName].Dictionary.GetValue("id")).ToString());
                var taskId = resultSet[CouchbaseReplicator.dbName].Dictionary.GetString("taskId");
                var itemTag = resultSet[CouchbaseReplicator.dbName].Dictionary.GetString("itemTag");
                var managerObj = resultSet[CouchbaseReplicator.dbName].Dictionary.GetArray("steps");
                var executionFiles = resultSet[CouchbaseReplicator.dbName].Dictionary.GetArray("files");
                // A new list is made for each document, so steps from different documents are
                // never merged.
                List<Steps> objfiles = new List<Steps>();
                for (int i = 0; i < AppData.MITaskExecutionList.Count; i++)
                {
                    // Only the currently selected task is restored. Documents for other tasks in
                    // the list are ignored.
                    if (AppData.MITaskExecutionList[i].taskId == taskId && AppData.MITaskExecutionList[i].taskId == AppData.selectedTaskid)
                    {
                        if (managerObj != null)
                        {
                            foreach (DictionaryObject item in managerObj)
                            {
                                List<FileInfo> files = new List<FileInfo>();
                                // These are class-level fields, so they are reset for each step.
                                // Without the reset, a key missing from one step would keep the
                                // previous step's value.
                                asLeftdata = null; asFounddata = null; stepdata = null; StepResultdata = null; Commentdata = null; followUpdata = null; additionalInformationdata = null;
                                isAsLeftdata = false; isAsFounddata = false; isAdditionalInformationdata = false; indexdata = 0;
                                var list2 = item.ToList();
                                var asleft = list2.ToList();
                                // Each scan takes the first entry with the matching key. Only
                                // comment accepts a stored null, which becomes an empty string. A
                                // null in any other text field throws and ends loading.
                                for (int i1 = 0; i1 < asleft.Count; i1++)
                                {
                                    if (asleft[i1].Key == "asLeft")
                                    {
                                        asLeftdata = asleft[i1].Value.ToString();
                                        break;
                                    }
                                }
                                var asfound = list2.ToList();
                                for (int i1 = 0; i1 < asfound.Count; i1++)
                                {
                                    if (asfound[i1].Key == "asFound")
                                    {
                                        asFounddata = asfound[i1].Value.ToString();
                                        break;
                                    }
                                }
                                var isasleft = list2.ToList();
                                for (int i1 = 0; i1 < isasleft.Count; i1++)
                                {
                                    if (isasleft[i1].Key == "isAsLeft")
                                    {
                                        // Only a stored boolean true counts. A missing key or any
                                        // other value gives false.
                                        isAsLeftdata = isasleft[i1].Value.Equals(true);
                                        break;
                                    }
                                }
                                var isasfound = list2.ToList();
                                for (int i1 = 0; i1 < isasfound.Count; i1++)
                                {
                                    if (isasfound[i1].Key == "isAsFound")
                                    {
                                        isAsFounddata = isasfound[i1].Value.Equals(true);
                                        break;
                                    }
                                }
                                var Index = list2.ToList();
                                for (int i1 = 0; i1 < Index.Count; i1++)
                                {
                                    if (Index[i1].Key == "index")
                                    {
                                        // Convert.ToInt32 accepts the stored numeric type. A
                                        // missing index leaves 0.
                                        indexdata = Convert.ToInt32(Index[i1].Value);
                                        break;
                                    }
                                }
                                var step = list2.ToList();
                                for (int i1 = 0; i1 < step.Count; i1++)
                                {
                                    if (step[i1].Key == "step")
                                    {
                                        stepdata = step[i1].Value.ToString();
                                        break;
                                    }
                                }
                                var Stepresults = list2.ToList();
                                for (int i1 = 0; i1 < Stepresults.Count; i1++)
                                {
                                    if (Stepresults[i1].Key == "stepResult")
                                    {
                                        StepResultdata = Stepresults[i1].Value.ToString();
                                        break;
                                    }
                                }
                                var comment = list2.ToList();
                                for (int i1 = 0; i1 < comment.Count; i1++)
                                {
                                    if (comment[i1].Key == "comment")
                                    {
                                        Commentdata = comment[i1].Value?.ToString() ?? "";
                                        break;
                                    }
                                }
                                var followup = list2.ToList();
                                for (int i1 = 0; i1 < followup.Count; i1++)
                                {
                                    if (followup[i1].Key == "followUp")
                                    {
                                        followUpdata = followup[i1].Value.ToString();
                                        break;
                                    }
                                }
                                var Additionals = list2.ToList();
                                for (int i1 = 0; i1 < Additionals.Count; i1++)
                                {
                                    if (Additionals[i1].Key == "additionalInformation")
                                    {
                                        additionalInformationdata = Additionals[i1].Value.ToString();
                                        break;
                                    }
                                }
                                var isAdditional = list2.ToList();
                                for (int i1 = 0; i1 < isAdditional.Count; i1++)
                                {
                                    if (isAdditional[i1].Key == "isAdditionalInformation")
                                    {
                                        isAdditionalInformationdata = isAdditional[i1].Value.Equals(true);
                                        break;
                                    }
                                }
                                var imageArray = item.GetArray("imagefile");
                                List<string> imagefile = new List<string>();
                                if (imageArray != null)
                                {
                                    foreach (var filearray in imageArray)
                                    {
                                        imagefile.Add(filearray.ToString());
                                    }
                                }
                                var filesArray = item.GetArray("files");
                                if (filesArray != null)
                                {
                                    foreach (var filearray in filesArray)
                                    {
                                        // Each files entry must be a dictionary, or the cast
                                        // throws and ends loading.
                                        var FilesArray1 = ((DictionaryObject)filearray).ToList();
                                        // Reset for each file entry for the same reason as the
                                        // step fields above.
                                        attachmenttype = null; fileid = null; filename = null; filetitle = null; filetype = null;
                                        var attachmecntype = FilesArray1.ToList();
                                        for (int i1 = 0; i1 < attachmecntype.Count; i1++)
                                        {
                                            if (attachmecntype[i1].Key == "attachmenttype")
                                            {
                                                attachmenttype = attachmecntype[i1].Value.ToString();
                                                break;
                                            }
                                        }
                                        var fileidarray = FilesArray1.ToList();
                                        for (int i1 = 0; i1 < fileidarray.Count; i1++)
                                        {
                                            if (fileidarray[i1].Key == "fileid")
                                            {
                                                fileid = fileidarray[i1].Value.ToString();
                                                break;
                                            }
                                        }
                                        var FilesArrayname = FilesArray1.ToList();
                                        for (int i1 = 0; i1 < FilesArrayname.Count; i1++)
                                        {
                                            if (FilesArrayname[i1].Key == "filename")
                                            {
                                                filename = FilesArrayname[i1].Value.ToString();
                                                break;
                                            }
                                        }
                                        var FilesArray22 = FilesArray1.ToList();
                                        for (int i1 = 0; i1 < FilesArray22.Count; i1++)
                                        {
                                            if (FilesArray22[i1].Key == "filetitle")
                                            {
                                                filetitle = FilesArray22[i1].Value.ToString();
                                                break;
                                            }
                                        }
                                        var filetypearray = FilesArray1.ToList();
                                        for (int i1 = 0; i1 < filetypearray.Count; i1++)
                                        {
                                            if (filetypearray[i1].Key == "filetype")
                                            {
                                                filetype = filetypearray[i1].Value.ToString();
                                                break;
                                            }
                                        }
                                        files.Add(new FileInfo()
                                        {
                                            attachmenttype = attachmenttype,
                                            fileid = fileid,
                                            filename = filename,
                                            filetype = filetype,
                                            filetitle = filetitle
                                        });
                                    }
                                }
                                objfiles.Add(new Steps()
                                {
                                    asLeft = asLeftdata,
                                    asFound = asFounddata,
                                    isAsLeft = isAsLeftdata,
                                    isAsFound = isAsFounddata,
                                    isAdditionalInformation = isAdditionalInformationdata,
                                    additionalInformation = additionalInformationdata,
                                    comment = Commentdata,
                                    followUp = followUpdata,
                                    index = indexdata,
                                    step = stepdata,
                                    stepResult = StepResultdata,
                                    files = files
                                });
                            }
                        }
                        MechanicalIntegrityTaskExecutionModel Result = new MechanicalIntegrityTaskExecutionModel();
                        {
                            Result.id = uniqueID.ToString();
                            Result.itemTag = itemTag;
                            Result.taskId = taskId;
                            Result.steps = objfiles;
                            Result.color = "#f9dede";
                            Result.executedDatePreset = "0001-01-01T00:00:00";
                            Result.isPastDueTask = false;
                        };
                        // Steps are replaced outright. Files are replaced only when the document
                        // has a files array, and otherwise the entry's existing files are kept.
                        AppData.MITaskExecutionList[i].steps = objfiles;
                        AppData.MITaskExecutionList[i].id = uniqueID.ToString();
                        if (executionFiles != null)
                            AppData.MITaskExecutionList[i].files = executionFiles.Cast<DictionaryObject>().Select(f => new FileInfo { attachmenttype = f.GetString("attachmenttype"), fileid = f.GetString("fileid"), filename = f.GetString("filename"), filetype = f.GetString("filetype"), filetitle = f.GetString("filetitle") }).ToList();
                        // One document updates at most one list entry. The outer loop still
                        // continues, so when several documents share the selected taskId, the last
                        // one read wins.
                        break;
                    }
                }
            }
        }
        catch
        {

        }
    }
}
}
