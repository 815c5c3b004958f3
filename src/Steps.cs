/*
 * One procedure step inside a task execution. It holds the step text, its result, comment and
 * follow-up, and optional as-left, as-found and additional values each paired with a flag, plus
 * files and image strings.
 */
using System.Collections.Generic;

namespace ZalmeDex
{
    public class Steps
    {
        public int index { get; set; }
        public string step { get; set; }
        public string stepResult { get; set; }
        public string comment { get; set; }
        public string followUp { get; set; }
        /// <summary>
        /// Each flag sits beside its string value, and nothing links them, so a value can be
        /// present while its flag is false.
        /// </summary>
        public bool isAsLeft { get; set; }
        public bool isAsFound { get; set; }
        public string asLeft { get; set; }
        public string asFound { get; set; }
        public bool isAdditionalInformation { get; set; }
        public string additionalInformation { get; set; }
        public List<FileInfo> files { get; set; } = new List<FileInfo>();
        public List<string> imagefile { get; set; } = new List<string>();
    }
}
