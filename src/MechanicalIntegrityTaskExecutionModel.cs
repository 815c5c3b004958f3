/*
 * One run of a mechanical integrity task. It can carry the full task in task beside the taskId
 * string, along with who ran it and when, per-step results, images and files. It also has
 * visibility flags and a height value that describe how the execution is displayed.
 */
using System.Collections.Generic;

namespace ZalmeDex
{
    public class MechanicalIntegrityTaskExecutionModel
    {
        /// <summary>
        /// Has no initializer, so it stays null until assigned, unlike the list properties below.
        /// </summary>
        public MechanicalIntegrityTaskModel task { get; set; }
        public string id { get; set; }
        public string documentType => "Mechanical Integrity Task Execution";
        public string itemTag { get; set; }
        public string taskId { get; set; }
        public string executionDatetime { get; set; }
        public string executedBy { get; set; }
        public string executedDatePreset { get; set; }
        public string taskDueDateMobile { get; set; }
        public string tagDescription { get; set; }
        public bool isPastDueTask { get; set; }
        public string dateCreated { get; set; }
        public string equipmentId { get; set; }
        public string ReasonforIncomplete { get; set; }
        public string color { get; set; }
        public bool  isLinktoProcedureVisible { get; set; }
        public bool isProcedureVisible { get; set; }
        public bool isExecuteStepsVisible { get; set; }
        public double heightOflinksToProcedure { get; set; }
        public bool isOpenPSIVisible { get; set; }
        public List<Steps> steps { get; set; } = new List<Steps>();
        public List<string> imagefile { get; set; } = new List<string>();
        /// <summary>
        /// FileInfo here is the ZalmeDex type with five string properties, not System.IO.FileInfo.
        /// </summary>
        public List<FileInfo> files { get; set; } = new List<FileInfo>();
        public List<string> channels { get; set; } = new List<string>();

    }
}
