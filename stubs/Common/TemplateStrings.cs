// Stand-in for the template library's string tables (AddinExpress.AddIns.Templates.Localization): English texts.
namespace AddinExpress.AddIns.Templates.Localization
{
    public static class strings
    {
        public static string CompanyName => "Ixnenex";
    }

    public static class messages
    {
        public static string HasNoData => "The selected range contains no data.";
        public static string MarkedAsFinal => "The workbook is marked as final. Turn off \"Mark as Final\" and try again.";
        /// <summary>{0} product name, {1} product version.</summary>
        public static string NotSupportVersionFormat => "{0} (version {1}) does not support this version of Microsoft Excel.";
        public static string ProtectedSheet => "The worksheet is protected. Click Unprotect Sheet on the Review tab and try again.";
        public static string ProtectedSheetExcel2000 => "The worksheet is protected. Choose Tools > Protection > Unprotect Sheet and try again.";
        public static string WarningAddInStopped => "The operation was stopped. The data has been restored.";
        public static string WarningCantProcessSharedWorkbookFormat1 => "A shared workbook cannot be processed. Turn off workbook sharing and try again.";
        public static string WarningRangeIsNotValid => "The range is not valid.";
        public static string WarningSelectValidRange => "Please select a valid range.";
        /// <summary>{0} worksheet name, {1} menu path of the option.</summary>
        public static string WorksheetOptionTransitionExpEval =>
            "The \"Transition formula evaluation\" option is on for the worksheet \"{0}\" ({1}). The results may be wrong while it is on. Turn it off now?";
        public static string WorksheetOptionTransitionExpEval_MenuPath_2003 => "Tools > Options > Transition";
        public static string WorksheetOptionTransitionExpEval_MenuPath_2007 => "Office Button > Excel Options > Advanced > Lotus compatibility";
        public static string WorksheetOptionTransitionExpEval_MenuPath_2010 => "File > Options > Advanced > Lotus compatibility";
        public static string NoWorkbook => "Please open a workbook first.";
        public static string NotUserControl => "Excel is not under user control.";
        public static string SeveralAreas => "Please select a single range. Ranges of several areas are not supported.";
        public static string NotOnWorksheet => "Please select a range on a worksheet.";
    }
}
