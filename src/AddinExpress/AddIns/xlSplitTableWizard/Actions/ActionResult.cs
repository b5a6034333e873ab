/*
 * Reports what an action produced: original, unique and duplicate row counts, the number of
 * combined duplicate groups, the resulting Excel range, a new workbook name, and worksheet and
 * workbook counts.
 */
using System.Runtime.InteropServices;
using Excel = Microsoft.Office.Interop.Excel;

namespace AddinExpress.AddIns.xlSplitTableWizard.Actions
{
    [ComVisible(false)]
    public sealed class ActionResult
    {
        public int OriginalRowsCount { get; set; }

        public int UniqueRowsCount { get; set; }

        public int DuplicateRowsCount { get; set; }

        public int CombinedDuplicateGroupsCount { get; set; }

        public Excel.Range ResultRange { get; set; }

        public string NewWorkbookName { get; set; }

        public ActionResult()
        {

        }

        /// <summary>
        /// Releases the ResultRange COM object if there is one and clears the reference, so a
        /// second call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (ResultRange != null)
            {
                AddIns.Common.adxUtils.ReleaseComObject(ResultRange);
            }
            ResultRange = null;
        }

        /// <summary>
        /// Resets only the four row and group counters and the range reference; the range is not
        /// released here, and the workbook name and sheet and workbook counts keep their values.
        /// </summary>
        public void Clear()
        {
            OriginalRowsCount = 0;
            UniqueRowsCount = 0;
            DuplicateRowsCount = 0;
            CombinedDuplicateGroupsCount = 0;
            ResultRange = null;
        }

        public int WorkSheetCount { get; set; }

        public int WorkBookCount { get; set; }
    }
}
