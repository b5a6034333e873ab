// Stand-in for Excel's interop enums (Microsoft.Office.Interop.Excel) and Office's language settings (Microsoft.Office.Core).
namespace Microsoft.Office.Core
{
    public enum MsoAppLanguageID { msoLanguageIDInstall = 1, msoLanguageIDUI = 2, msoLanguageIDHelp = 3, msoLanguageIDExeMode = 4, msoLanguageIDUIPrevious = 5 }

    public class LanguageSettings
    {
        public int InstallLanguage = 1033, UILanguage = 1033;

        /// <summary>
        /// Each ID but msoLanguageIDInstall gives UILanguage here, and both default to 1033; Office
        /// reports each ID's own language as installed.
        /// </summary>
        public int get_LanguageID(MsoAppLanguageID Id) => Id == MsoAppLanguageID.msoLanguageIDInstall ? InstallLanguage : UILanguage;
    }
}

namespace Microsoft.Office.Interop.Excel
{
    public enum XlReferenceStyle { xlA1 = 1, xlR1C1 = -4150 }
    public enum XlCalculation { xlCalculationAutomatic = -4105, xlCalculationManual = -4135, xlCalculationSemiautomatic = 2 }
    public enum XlCellType { xlCellTypeConstants = 2, xlCellTypeBlanks = 4, xlCellTypeLastCell = 11, xlCellTypeVisible = 12 }
    public enum XlSpecialCellsValue { xlNumbers = 1, xlTextValues = 2, xlLogical = 4, xlErrors = 16 }
    public enum XlPasteType { xlPasteAll = -4104, xlPasteAllExceptBorders = 7, xlPasteFormats = -4122, xlPasteValues = -4163, xlPasteValuesAndNumberFormats = 12 }
    public enum XlPasteSpecialOperation { xlPasteSpecialOperationNone = -4142, xlPasteSpecialOperationAdd = 2 }
    public enum XlSaveAsAccessMode { xlNoChange = 1, xlShared = 2, xlExclusive = 3 }
    public enum XlSaveConflictResolution { xlUserResolution = 1, xlLocalSessionChanges = 2, xlOtherSessionChanges = 3 }
    public enum XlListObjectSourceType { xlSrcExternal = 0, xlSrcRange = 1, xlSrcXml = 2, xlSrcQuery = 3 }
    public enum XlYesNoGuess { xlGuess = 0, xlYes = 1, xlNo = 2 }
    public enum XlLineStyle { xlContinuous = 1, xlLineStyleNone = -4142 }

    public enum XlFileFormat
    {
        xlSYLK = 2, xlCSV = 6, xlDIF = 9, xlTemplate = 17, xlTextMac = 19, xlTextMSDOS = 21, xlCSVMac = 22, xlCSVMSDOS = 24,
        xlTextPrinter = 36, xlUnicodeText = 42, xlHtml = 44, xlWebArchive = 45, xlExcel12 = 50, xlOpenXMLWorkbook = 51,
        xlOpenXMLWorkbookMacroEnabled = 52, xlOpenXMLTemplateMacroEnabled = 53, xlOpenXMLTemplate = 54, xlExcel8 = 56,
        xlWorkbookNormal = -4143, xlCurrentPlatformText = -4158
    }
}
