namespace ZalmeDex
{
    // Add a refrigeration-oil log (RefrigerationOilLogsPage opens it; the first commit has no file of it): the twin of
    // LubricationOilAddLogPage, the same screen and fields, saved as a "RefrigerationOilLogs" document.
    public class RefrigerationOilAddLogPage : LubricationOilAddLogPage
    {
        /// <summary>
        /// Title for the shared lubrication-oil screen; the document type keeps these logs
        /// separate.
        /// </summary>
        protected override string LogTitle => "Refrigeration Oil Logs";
        protected override string LogDocumentType => "RefrigerationOilLogs";
    }
}
