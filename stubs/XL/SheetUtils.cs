// Stand-in for the maker's Excel utility library (AddinExpress.AddIns.XL): workbook, worksheet and table helpers.
using System;
using System.Linq;
using Excel = Microsoft.Office.Interop.Excel;

namespace AddinExpress.AddIns.XL
{
    public static class adxWorkbookUtils
    {
        public static bool IsShared(Excel.Workbook workbook) => workbook != null && workbook.MultiUserEditing;
    }

    public static class adxWorksheetUtils
    {
        public static bool IsWorksheet(object sheet) => sheet is Excel.Worksheet;
        public static bool IsFinal(Excel.Worksheet sheet) => sheet != null && ((Excel.Workbook)sheet.Parent).Final;
        public static bool IsProtected(Excel.Worksheet sheet) => sheet != null && sheet.ProtectContents;
        public static void Activate(Excel.Worksheet sheet) => sheet.Activate();

        /// <summary>Excel keeps the last Find options; the stand-in has no Find, so there is nothing to reset.</summary>
        public static void ResetFindOptions(Excel.Worksheet sheet)
        {
        }

        /// <summary>Deletes the named sheet without Excel's confirmation; false when there is no such sheet.</summary>
        public static bool Delete(Excel.Workbook workbook, string name)
        {
            var ws = workbook?.Sheets.Cast<Excel.Worksheet>().FirstOrDefault(s => s.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
            if (ws == null)
                return false;
            var app = workbook.Application;
            bool alerts = app.DisplayAlerts;
            app.DisplayAlerts = false;
            try
            {
                ws.Delete();
            }
            finally
            {
                app.DisplayAlerts = alerts;
            }
            return true;
        }
    }

    /// <summary>Table (list object) helpers taking the table late-bound, as Excel 2003 and later expose it.</summary>
    public static class adxListObjectUtils
    {
        public static Excel.Range Get_DataBodyRange(object listObject) => ((Excel.ListObject)listObject).DataBodyRange;
        public static bool HasHeaderRow(object listObject) => ((Excel.ListObject)listObject).ShowHeaders;
    }
}
