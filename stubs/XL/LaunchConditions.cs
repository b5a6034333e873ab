// Stand-in for the maker's Excel utility library (AddinExpress.AddIns.XL.LaunchConditions): checks run before a command starts, with a warning on failure.
using System.Drawing;
using AddinExpress.AddIns.Common;
using Excel = Microsoft.Office.Interop.Excel;
using texts = AddinExpress.AddIns.Templates.Localization.messages;

namespace AddinExpress.AddIns.XL.LaunchConditions
{
    public static class LaunchConditions
    {
        public enum lcKind { MustNotBeNull, MustBeInWorkbook, MustBeEditable, MustBoundToWorksheet, ExactlyOneAreaMustBeSelected }
        public enum CheckResult { Passed, Failed }

        /// <summary>Checks the kinds in order, on the range passed among them or else on Excel's active state; the first failure
        /// shows its warning and gives Failed.</summary>
        public static CheckResult Check(Icon icon, string caption, params object[] kindsAndRange)
        {
            var app = adxExcelUtils.Application.excelApp;
            Excel.Range range = null;
            foreach (var o in kindsAndRange)
                if (o is Excel.Range r)
                    range = r;
            foreach (var o in kindsAndRange)
            {
                if (!(o is lcKind kind))
                    continue;
                string failure = null;
                var sheet = app?.ActiveSheet as Excel.Worksheet;
                switch (kind)
                {
                    case lcKind.MustNotBeNull:
                        if (app == null || System.Array.IndexOf(kindsAndRange, null) >= 0)
                            failure = texts.NoWorkbook;
                        break;
                    case lcKind.MustBeInWorkbook:
                        if (app?.ActiveWorkbook == null)
                            failure = texts.NoWorkbook;
                        else if (sheet == null)
                            failure = texts.NotOnWorksheet;
                        break;
                    case lcKind.MustBeEditable:
                        if (app?.ActiveWorkbook?.Final == true)
                            failure = texts.MarkedAsFinal;
                        else if (sheet?.ProtectContents == true)
                            failure = texts.ProtectedSheet;
                        break;
                    case lcKind.MustBoundToWorksheet:
                        if (range?.Worksheet == null)
                            failure = texts.NotOnWorksheet;
                        break;
                    case lcKind.ExactlyOneAreaMustBeSelected:
                        if (range == null || range.Areas.Count != 1)
                            failure = texts.SeveralAreas;
                        break;
                }
                if (failure != null)
                {
                    Messages.ShowWarning(icon, failure, caption);
                    return CheckResult.Failed;
                }
            }
            return CheckResult.Passed;
        }

        /// <summary>False, after a warning, when Excel is not under the user's control (started by automation).</summary>
        public static bool IsUserControlWhenRibbonClick(string caption)
        {
            if (adxExcelUtils.Application.excelApp?.UserControl == true)
                return true;
            Messages.ShowWarning(null, texts.NotUserControl, caption);
            return false;
        }
    }
}
