using System.Runtime.InteropServices;

namespace AddinExpress.AddIns.xlSplitTableWizard.Actions
{
    /// <summary>
    /// Where the groups of rows are written.
    /// </summary>
    [ComVisible(false)]
    public enum ResultMode
    {
        CurrentWorkbook,
        NewWorkbook,
        MultipleWorkbooks
    }

    /// <summary>
    /// Values of SourceRange.NameNewWorksheet, as the wizard writes them.
    /// </summary>
    [ComVisible(false)]
    public static class WorksheetNames
    {
        public const int FromKeyFields = 0;
        public const int FromNumber = 1;
    }
}
