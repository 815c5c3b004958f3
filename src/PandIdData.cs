/*
 * Builds a comma-separated string from lst_lstPAndId_pandId, keeping only entries whose partner id
 * is among the pandID_id values of list_pandIDdata. The two nested lists are read in parallel: the
 * value at [i][j] belongs to the id at [i][j]. IsIdInPandIdData does the membership test with a
 * linear scan.
 */
using System;
using System.Collections.Generic;

namespace ZalmeDex
{
    public class PandIdData
    {
        public static string GetPidList(List<PandID> list_pandIDdata, List<List<string>> lst_lstPAndId_id,
            List<List<string>> lst_lstPAndId_pandId)
        {
            string p_id = "";
            // Returns null when list_pandIDdata is empty or the two outer lists differ in length.
            // An empty string means the checks passed but no id matched.
            if (list_pandIDdata.Count > 0 && lst_lstPAndId_pandId.Count == lst_lstPAndId_id.Count)
            {
                for (int i = 0; i < lst_lstPAndId_id.Count; i++)
                {
                    List<string> list_id = lst_lstPAndId_id[i];
                    for (int j = 0; j < list_id.Count; j++)
                    {
                        string pid = list_id[j];
                        if (IsIdInPandIdData(pid, list_pandIDdata))
                        {
                            string p_Id = lst_lstPAndId_pandId[i][j];
                            // The separator is added only between values, e.g. matches "A" then
                            // "B" give "A, B".
                            if (p_id == "")
                            {
                                p_id = p_Id;
                            }
                            else
                            {
                                p_id = p_id + ", " + p_Id;
                            }
                        }
                    }
                }
                return p_id;
            }
            return null;
        }

        public static bool IsIdInPandIdData(string pid, List<PandID> list_pandIDdata)
        {
            for (int i = 0; i < list_pandIDdata.Count; i++)
            {
                // string.Equals on two strings is an ordinal, case-sensitive comparison, and a
                // null pid matches a null pandID_id.
                if (string.Equals(pid, list_pandIDdata[i].pandID_id))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
