/*
 * Extends xlRange with the settings for a source table: column and delimiter pairs, the header
 * address and whether to copy it, a target folder and result mode, and options for naming new
 * sheets and saving the workbook.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Excel = Microsoft.Office.Interop.Excel;
using ui = AddinExpress.AddIns.xlSplitTableWizard.Localization.ui;

namespace AddinExpress.AddIns.xlSplitTableWizard.Actions
{
    [ComVisible(false)]
    public class SourceRange : xlRange
    {
        public readonly List<CombinedColumnsItem> CombinedColumns;

        public SourceRange(ActionProcess AParent) : base(AParent)
        {
            // Created once and exposed readonly, so callers add and remove items instead of
            // replacing the list.
            CombinedColumns = new List<CombinedColumnsItem>();
        }

        public string HeaderRangeAddress { get; set; }        
        public bool HeaderCopy { get; set; }

        public string FolderToSave {get; set;}
        public ResultMode SplitTo { get; set; }

        public int NameNewWorksheet { get; set; }
        public bool AddBeginName { get; set; }
        public bool AddEndName { get; set; }
        public string StringBeginName { get; set; }
        public string StringEndName { get; set; }
        public string StringNewName { get; set; }
        public bool BoolSavedWorkbook { get; set; }
    }
}
