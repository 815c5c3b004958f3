/*
 * Turns the attachment entries of a Couchbase Lite document into FilesModel objects, and maps
 * MimeTypes values to text through their Description attributes. GetFilesModelList walks an array
 * of dictionaries, picks five known keys out of each and adds one FilesModel per entry.
 * GetEnumDescription reads the Description attribute of an enum value, and falls back to the
 * value's name when there is none.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Couchbase.Lite;
using Newtonsoft.Json;

namespace ZalmeDex
{
    public class AttachmentFileModel
    {

        /// <summary>
        /// Each value's Description holds the text GetEnumDescription returns for it. That text is
        /// either a prefix ending in a slash, such as "image/", or a subtype or extension, such as
        /// "pdf".
        /// </summary>
        public enum MimeTypes
        {
            [Description("image/")]
            image,
            [Description("text/")]
            text,
            [Description("application/")]
            application,
            [Description("jpg")]
            jpg,
            [Description("plain")]
            plain,
            [Description("pdf")]
            pdf,
            [Description("txt")]
            txt,
            [Description("rtf")]
            rtf,
            [Description("doc")]
            doc,
            [Description("msword")]
            docExt,
            [Description("docx")]
            docx,
            [Description("vnd.openxmlformats-officedocument.wordprocessingml.document")]
            docxExt
        }

        public static string GetEnumDescription(Enum value)
        {
            // Reflects on the public field named after the value and collects its
            // DescriptionAttribute, ignoring inherited attributes.
            DescriptionAttribute[] fi = (DescriptionAttribute[])value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);

            if (fi != null && fi.Length > 0)
                return fi[0].Description;
            else
                return value.ToString();
        }
        public static List<FilesModel> GetFilesModelList(ArrayObject attFiles)
        {
            // These locals are declared once, outside the loop. A key missing from an entry
            // therefore keeps the value read for the previous entry instead of being reset to an
            // empty string.
            var atttype = "";
            var fileid = "";
            var filename = "";
            var filetitle = "";
            var filetype = "";
            // The list stays null until the first entry, so an empty array returns null rather
            // than an empty list.
            List<FilesModel> filesmodel = null;
            foreach (DictionaryObject att in attFiles)
            {
                var keyList = att.ToList();
                for (int j = 0; j < keyList.Count; j++)
                {
                    if (keyList[j].Key == "attachmenttype")
                    {
                        // A null attachmenttype becomes an empty string. The other four keys are
                        // converted with ToString on their value.
                        if (keyList[j].Value == null)
                        {
                            atttype = "";
                        }
                        else
                        {
                            atttype = keyList[j].Value.ToString();
                        }
                    }
                    else if (keyList[j].Key == "fileid")
                    {
                        fileid = keyList[j].Value.ToString();
                    }
                    else if (keyList[j].Key == "filename")
                    {
                        filename = keyList[j].Value.ToString();
                    }
                    else if (keyList[j].Key == "filetitle")
                    {
                        filetitle = keyList[j].Value.ToString();
                    }
                    else if (keyList[j].Key == "filetype")
                    {
                        filetype = keyList[j].Value.ToString();
                    }
                }
                if (filesmodel == null)
                {
                    filesmodel = new List<FilesModel>();
                }
                // One FilesModel is added per dictionary, whether or not any of the five keys were
                // present.
                FilesModel flmodel = new FilesModel { attachmenttype = atttype, fileid = fileid, filename = filename, filetype = filetype, filetitle = filetitle };
                filesmodel.Add(flmodel);

            }

            return filesmodel;
        }
    }
}
