// Stand-in for the maker's Excel utility library (AddinExpress.AddIns.XL): the wrapper over the host Excel application.
using System;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Excel = Microsoft.Office.Interop.Excel;

namespace AddinExpress.AddIns.XL
{
    public static class adxExcelUtils
    {
        public static void Initialize(Excel._Application app) => Application.excelApp = app;

        public static void ReleaseMemory()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <summary>Detaches a closing form from its owner so the owner window is not left behind it.</summary>
        public static void ResetFormOwner(Form form)
        {
            if (form.Owner != null)
                form.Owner = null;
        }

        /// <summary>The host Excel set by Initialize, with what the add-ins read from it.</summary>
        public static class Application
        {
            public static Excel._Application excelApp { get; internal set; }

            public static ExcelVersion appVersion
            {
                get
                {
                    int major = int.TryParse((excelApp?.Version ?? "").Split('.')[0], out var v) ? v : 0;
                    return Enum.IsDefined(typeof(ExcelVersion), major) ? (ExcelVersion)major : ExcelVersion.Unknown;
                }
            }

            public static CultureInfo excelCulture => new CultureInfo(excelApp.LanguageSettings.get_LanguageID(MsoAppLanguageID.msoLanguageIDUI));
            public static int Build => excelApp.Build;
            public static string ProductName => excelApp.Name;
            public static string ProductVersion => excelApp.Version + "." + excelApp.Build;
            public static string ProductServicePack => string.Empty;
            public static bool Is64bit => Environment.Is64BitProcess;

            public static string HelpUrlOfficeVersion
            {
                get
                {
                    switch (appVersion)
                    {
                        case ExcelVersion.Excel09: return "2000";
                        case ExcelVersion.Excel10: return "2002";
                        case ExcelVersion.Excel11: return "2003";
                        case ExcelVersion.Excel12: return "2007";
                        case ExcelVersion.Excel14: return "2010";
                        case ExcelVersion.Excel15: return "2013";
                        default: return "2016";
                    }
                }
            }

            public static Excel.XlReferenceStyle ReferenceStyle => excelApp.ReferenceStyle;
            public static object ActiveSheet => excelApp.ActiveSheet;
            public static Excel.Workbook ActiveWorkbook => excelApp.ActiveWorkbook;
            public static Excel.Window ActiveWindow => excelApp.ActiveWindow;
            public static object Selection => excelApp.Selection;
            public static Excel.Workbooks Workbooks => excelApp.Workbooks;
            public static Excel.XlCalculation Calculation { get => excelApp.Calculation; set => excelApp.Calculation = value; }
            public static bool ScreenUpdating { get => excelApp.ScreenUpdating; set => excelApp.ScreenUpdating = value; }
            public static bool EnableEvents { get => excelApp.EnableEvents; set => excelApp.EnableEvents = value; }
            public static object StatusBar { get => excelApp.StatusBar; set => excelApp.StatusBar = value; }
            public static bool ClipboardWindowVisible { get => excelApp.ClipboardWindowVisible; set => excelApp.ClipboardWindowVisible = value; }
            public static bool Interactive { get => excelApp.Interactive; set => excelApp.Interactive = value; }
        }
    }
}
