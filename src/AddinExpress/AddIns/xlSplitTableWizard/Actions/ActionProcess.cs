/*
 * Splits the rows of a selected Excel range into groups by the text of chosen key columns, and
 * writes each group to its own place: a worksheet in the current workbook, a sheet of one new
 * workbook, or one saved workbook per group. ActionProcess validates the selection, saves and
 * changes several Excel application settings, and hands the work to the nested ActionProcessSSR;
 * afterwards it restores the settings, deletes a temporary formatting sheet and raises
 * AfterFinish. ActionProcessSSR.RunSW reads the visible cells into a hashtable that maps key text
 * to row arrays, optionally builds a one-row format template on a temporary sheet, and then calls
 * one of three writers chosen by SourceRange.SplitTo. Cancellation is cooperative: InterruptSearch
 * sets a flag that the loops poll through CancelProcessing. ProgressIndicator must be assigned
 * before Run, because the reading and writing loops step it without a null check.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Text;

using System.IO;

using AddinExpress.AddIns.XL;
using AddinExpress.MSO;

using System.Globalization;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Microsoft.Office.Core;
using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.Excel;


using AddinExpress.AddIns.xlSplitTableWizard.Localization;
using AddinExpress.AddIns.xlSplitTableWizard.Classes;
using AddinExpress.AddIns.Common;


namespace AddinExpress.AddIns.xlSplitTableWizard.Actions
{
    /// <summary>
	///  ActionProcess class is the place to do your work with the range!
	/// </summary>
    [ComVisible(false)]
    public sealed class ActionProcess
    {
        /// <summary>
        /// Set to the most recently constructed instance in the constructor; nothing here clears
        /// it, so it keeps pointing at that instance after Dispose.
        /// </summary>
        internal static ActionProcess Instance;

        #region Features

        /// <summary>
        /// Created in the constructor and used only by RestoreRange, which asks it to select its
        /// range again.
        /// </summary>
        private readonly IExcelRangeRemember startRangeRemember;

        /// <summary>
        /// Name of the temporary sheet that RunSW adds to the source workbook to hold the one-row
        /// format template. RunSW clears it at the start and sets it only when formats are copied.
        /// Run deletes the sheet by this name in its finally block, so the sheet is removed even
        /// when splitting fails or is cancelled.
        /// </summary>
        internal string NewFormatWorksheetName = null;

        public readonly AppOptions Options;

        /// <summary>
        /// Cancellation flag: set by InterruptSearch, read by ActionProcessSSR through
        /// CancelProcessing, and reset by DoStartSearch at the start of every Run.
        /// </summary>
        private bool searchStopped;
        /// <summary>
        /// True when the user cancelled the prompt about creating many groups. It is filled through
        /// RunSW's out parameter and returned by Run, which then skips AfterFinish.
        /// </summary>
        private bool largeSheets;

        /// <summary>
        /// Receives the workbook count, the worksheet count and the new workbook name at the end of
        /// RunSW; GetFinalMessage reads it to build the summary.
        /// </summary>
        public ActionResult ActionResult;
        /// <summary>
        /// Holds the source range and the user's split settings (key columns, header, destination
        /// mode, naming, folder). RunSW and the writers read it, and Run uses its worksheet to find
        /// the workbook that holds the temporary format sheet.
        /// </summary>
        public SourceRange SourceSSR;

        #endregion Features

        #region Features provider

        /// <summary>
        /// provider own progress bar on statusBar
        /// </summary>
        public IProgressControl ProgressIndicator { get; set; }

        /// <summary>
        /// number of Rows that were Processed
        /// </summary>
        public int ProcessedRowsCount { get; private set; }

        #endregion Features provider

        #region Constructors
        /// <summary>
        /// constructor of a Object ActionProcess
        /// </summary>
        /// <param name="AOptions"></param>
        public ActionProcess(AppOptions AOptions)
		{
			// Publishes this object through the static Instance before the remaining fields are
			// created; SourceRange is also given a direct reference to it.
			Instance = this;
            startRangeRemember = new RangeTextParser(RangeTextParserType.StoredProcedure);
            Options = AOptions;
            ActionResult = new ActionResult();
            SourceSSR = new SourceRange(this);
        }
        #endregion Constructors


        #region Methods
        /// <summary>
        /// Disposes the source description and the result and clears both fields. The null checks
        /// make a second call harmless, but Run and GetFinalMessage dereference these fields and
        /// must not be called afterwards.
        /// </summary>
        public void Dispose()
        {
            if (SourceSSR != null)
            {
             SourceSSR.Dispose();
            }
            SourceSSR = null;
            if (ActionResult != null)
            {
                ActionResult.Dispose();
            }
            ActionResult = null;
        }

        
        /// <summary>
        /// Asks startRangeRemember to select its range again.
        /// </summary>
        public void RestoreRange()
        {
            if (startRangeRemember != null)
            {
                startRangeRemember.SelectRange();
            }
        }
        
        /// <summary>
        /// Runs one split from start to finish and returns true only when the user cancelled at the
        /// many-groups prompt. It records the workbook's Saved state, resets per-run state, raises
        /// BeforeStart, turns off screen updating, the clipboard pane and list auto-expansion, and
        /// then calls RunSW. The finally block restores those settings, clears the status bar,
        /// raises AfterFinish unless that prompt was cancelled, and deletes the temporary format
        /// sheet.
        /// </summary>
        public bool Run()
        {
            bool clipboardVisible;
            bool enableEvents;
            bool isSaved = false;
            // Saved is read before anything changes. After the temporary format sheet is added and
            // deleted, the source workbook can then be marked unchanged again. The COM reference
            // is released at once, and a null ActiveWorkbook leaves isSaved false.
            Workbook activeWorkbook = adxExcelUtils.Application.ActiveWorkbook;
            if (activeWorkbook != null)
            {
                try
                {
                    isSaved = activeWorkbook.Saved;
                }
                finally
                {
                    AddIns.Common.adxUtils.ReleaseComObject(activeWorkbook);
                    activeWorkbook = null;
                }
            }

            DoStartSearch();

            adxExcelUtils.Application.ScreenUpdating = false;
            clipboardVisible = adxExcelUtils.Application.ClipboardWindowVisible;
            adxExcelUtils.Application.ClipboardWindowVisible = false;
            // EnableEvents is only recorded here, not changed. doMultipleWorkbooks switches events
            // off and then back on to true, and the finally block puts back this original value.
            enableEvents = adxExcelUtils.Application.EnableEvents;

            object autoCorrects = null;
            bool autoExpandListRange = false;
            // On Excel 11 and later, AutoExpandListRange is read by late binding, remembered and
            // set to false, so Excel does not grow a list while data is written next to it; the
            // finally block writes the remembered value back. A result that is not a bool counts
            // as false.
            if (adxExcelUtils.Application.appVersion >= ExcelVersion.Excel11)
            {
                autoCorrects = adxExcelUtils.Application.excelApp.GetType().InvokeMember("AutoCorrect", BindingFlags.GetProperty, null, adxExcelUtils.Application.excelApp, null);
                object autoExpandValue = autoCorrects.GetType().InvokeMember("AutoExpandListRange", BindingFlags.GetProperty, null, autoCorrects, null);
                autoExpandListRange = autoExpandValue is bool && (bool)autoExpandValue;
                autoCorrects.GetType().InvokeMember("AutoExpandListRange", BindingFlags.SetProperty, null, autoCorrects, new object[] { false });
            }
            try
            {
                // The status bar shows the company name, the wizard title and a progress message
                // until the finally block sets StatusBar to false, which hands the bar back to
                // Excel.
                adxExcelUtils.Application.StatusBar = string.Format("{0} {1}: {2}", AddIns.Templates.Localization.strings.CompanyName, ui.WizardTitle, ui.EXCEL_STATUSBAR_PROCESS_ACTION_MESSAGE);

                // A fresh ActionProcessSSR is built for every run, so its hashtable, key list and
                // counters start empty. RunSW's out parameter writes straight into the largeSheets
                // field.
                ActionProcessSSR convertorSSR = new ActionProcessSSR(this);
                convertorSSR.RunSW(SourceSSR, Options.CopyFormats, isSaved, out largeSheets);
            }
            finally
            {
                // Uses the same version test as above, so autoCorrects is used here only when it
                // was fetched.
                if (adxExcelUtils.Application.appVersion >= ExcelVersion.Excel11)
                {
                    autoCorrects.GetType().InvokeMember("AutoExpandListRange", BindingFlags.SetProperty, null, autoCorrects, new object[] { autoExpandListRange });
                }

                adxExcelUtils.Application.EnableEvents = enableEvents;
                adxExcelUtils.Application.ClipboardWindowVisible = clipboardVisible;
                adxExcelUtils.Application.StatusBar = false;
                adxExcelUtils.Application.ScreenUpdating = true;

                AddIns.Common.adxUtils.ReleaseComObject(autoCorrects);

                // AfterFinish is skipped when the user cancelled the many-groups prompt. Otherwise
                // its Success argument is the inverse of the cancellation flag, so a run stopped
                // through InterruptSearch reports false.
                if (!largeSheets)
                {
                    DoFinishSearch();
                }
                // The temporary format sheet lives in the source workbook, found as the parent of
                // the source worksheet. In the two new-workbook modes, deleting that sheet is the
                // only change made to the source, so a workbook that was saved before and has a
                // file path is marked saved again. In CurrentWorkbook mode the new sheets are real
                // changes, and Saved is left as it is.
                if (!string.IsNullOrEmpty(NewFormatWorksheetName))
                {
                    object ParentObject = null;
                    try
                    {
                        ParentObject = SourceSSR.RangeWorksheet.Parent;
                        adxWorksheetUtils.Delete(ParentObject as Workbook, NewFormatWorksheetName);
                        if (SourceSSR.SplitTo != ResultMode.CurrentWorkbook && isSaved && !string.IsNullOrEmpty((ParentObject as Workbook).Path))
                        {
                            (ParentObject as Workbook).Saved = true;
                        }
                    }
                    finally
                    {
                        if (ParentObject != null)
                        {
                            AddIns.Common.adxUtils.ReleaseComObject(ParentObject);
                        }
                        ParentObject = null;
                    }
                }
            }
            return largeSheets;
        }
        private void DoFinishSearch()
        {
            if (AfterFinish != null)
                AfterFinish(this, !searchStopped);
        }

        /// <summary>
        /// Polled by every loop in ActionProcessSSR. Returning true makes the current step return
        /// early and leaves in place whatever sheets or workbooks were already written.
        /// </summary>
        public bool CancelProcessing()
        {
            return searchStopped;
        }

        /// <summary>
        /// Resets per-run state before BeforeStart is raised, so handlers see a cleared flag and a
        /// zero row count.
        /// </summary>
        private void DoStartSearch()
        {
            ProcessedRowsCount = 0;
            searchStopped = false;
            largeSheets = false;
            if (BeforeStart != null)
                BeforeStart(this);

        }
        /// <summary>
        /// Calls PerformStep on ProgressIndicator, which must be set. RunSW and getResultTable
        /// change ProgressIndicator.Step between phases, so the size of one step differs by phase.
        /// </summary>
        private void DoStep()
        {
            ProgressIndicator.PerformStep();
        }

        /// <summary>
        /// Only sets the flag. Work stops at the next point where a loop checks CancelProcessing.
        /// </summary>
        public void InterruptSearch()
        {
            searchStopped = true;
        }

        /// <summary>
        ///  verify that worbsheet is valid by condition
        /// </summary>
        /// <param name="ARange">range is selected in Workbook>Worksheet</param>
        public void ValidateSourceRange(Excel.Range ARange)
        {
            // The checks run in a fixed order, and the first failure throws an
            // EAdxExcelAddinWarning with a localized message. The order is: several selected
            // sheets, a shared workbook, a protected sheet (the text depends on whether Excel is
            // version 12 or later), formula evaluation mode, empty values, the shape of the range,
            // and a query table on old Excel 11 builds.
            if (adxExcelUtils.Application.ActiveWindow != null && adxExcelUtils.Application.ActiveWindow.SelectedSheets.Count > 1)
            {
                throw new EAdxExcelAddinWarning(messages.msgWarningMultipleSheetsSelected1);
            }

            Excel.Worksheet ws = ARange.Worksheet;

            if (adxWorkbookUtils.IsShared(ws.Parent as Workbook))
            {
                throw new EAdxExcelAddinWarning(AddIns.Templates.Localization.messages.WarningCantProcessSharedWorkbookFormat1);
            }

            if (ws.ProtectContents)
            {
                throw new EAdxExcelAddinWarning((adxExcelUtils.Application.appVersion >= ExcelVersion.Excel12) ? AddIns.Templates.Localization.messages.ProtectedSheet :
                                                                                                                 AddIns.Templates.Localization.messages.ProtectedSheetExcel2000);
            }
            // Transition formula evaluation is switched off only with the user's consent. The
            // message names the sheet and the menu path for the running Excel version: one path
            // for versions 9 to 11, one for 12, and one for everything later. Answering No throws
            // EAdxExcelAddinAbortException, which is built without a message.
            if (ws.TransitionExpEval == true)
            {
                string strMenuPath = string.Empty;
                
                switch (adxExcelUtils.Application.appVersion)
                	{
                        case ExcelVersion.Excel09:
                        case ExcelVersion.Excel10:
                        case ExcelVersion.Excel11:
            		    strMenuPath = AddIns.Templates.Localization.messages.WorksheetOptionTransitionExpEval_MenuPath_2003;
                            break;
                        case ExcelVersion.Excel12:
                            strMenuPath = AddIns.Templates.Localization.messages.WorksheetOptionTransitionExpEval_MenuPath_2007;
                            break;
                        default:
                            strMenuPath = AddIns.Templates.Localization.messages.WorksheetOptionTransitionExpEval_MenuPath_2010;
                            break;
            	    }


                if (Messages.ShowWarning(swwWizard.ActiveWizard, AddinImages.split_table_all_16_64,
                                         string.Format(AddIns.Templates.Localization.messages.WorksheetOptionTransitionExpEval, ws.Name, strMenuPath),
                                         ui.WizardTitle, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    ws.TransitionExpEval = false;
                }
                else
                { throw new EAdxExcelAddinAbortException(); }
            }

            // The emptiness test runs before the shape test, so an empty selection of several
            // areas reports no data rather than an invalid range.
            if (adxRangeUtils.IsEmptyValuesRange(ARange))
            {
                throw new EAdxExcelAddinWarning(AddIns.Templates.Localization.messages.HasNoData);
            }

            // A selection made of several areas is rejected, because the split later resolves a
            // single address into a single range.
            if (ARange.Rows.Count < 1 || ARange.Areas.Count > 1)
            {
                throw new EAdxExcelAddinWarning(AddIns.Templates.Localization.messages.WarningRangeIsNotValid);
            }

            // Query tables are refused only on Excel 11 builds below
            // Consts.QUERYTABLE_WARNING_EXCEL2003_AFTER_SP2_HOTFIX_BUILD; every other version
            // passes this check.
            if (adxRangeUtils.HasQueryTable(ARange) && adxExcelUtils.Application.appVersion == ExcelVersion.Excel11 && adxExcelUtils.Application.Build < Consts.QUERYTABLE_WARNING_EXCEL2003_AFTER_SP2_HOTFIX_BUILD)
            {
                throw new EAdxExcelAddinWarning(messages.msgWarningQueryTableInRange);
            }

         }

         /// <summary>
         /// Builds one sentence for the summary. The workbook count wins when it is above zero,
         /// then the worksheet count, and otherwise the not-found text is used. The singular format
         /// is chosen when the count is 1. doNewWorkbook never raises workBookCount, so a
         /// NewWorkbook run with four groups reports four worksheets; only MultipleWorkbooks
         /// reports workbooks.
         /// </summary>
         public string GetFinalMessage()
         {
            StringBuilder SB = new StringBuilder();
            if (ActionResult.WorkBookCount > 0)
            {
                if (SB.Length != 0)
                    SB.AppendLine(string.Empty);
                if (ActionResult.WorkBookCount > 1)
                    SB.AppendFormat(messages.msgFinalWorkBookCount, ActionResult.WorkBookCount);
                else
                    SB.AppendFormat(messages.msgFinalWorkBookCountOne, ActionResult.WorkBookCount);

            }
            else if (ActionResult.WorkSheetCount > 0)
            {
                if (SB.Length != 0)
                    SB.AppendLine(string.Empty);
                if (ActionResult.WorkSheetCount > 1)
                    SB.AppendFormat(messages.msgFinalWorkSheetCount, ActionResult.WorkSheetCount);
                else
                    SB.AppendFormat(messages.msgFinalWorkSheetCountOne, ActionResult.WorkSheetCount);
            }
            else
            {
                if (SB.Length != 0)
                    SB.AppendLine(string.Empty);
                SB.Append(messages.msgFinalDuplicateRowsNotFound);
            }
            return SB.ToString();
        }
        #endregion Methods

        #region Events ActionProcess

        public delegate void ActionProcessEvent(ActionProcess Sender);
        public delegate void ActionProcessFinishEvent(ActionProcess Sender, bool Success);

        /// <summary>
        /// BeforeStart fires from Run after per-run state is reset. AfterFinish fires from Run's
        /// finally block.
        /// </summary>
        public event ActionProcessEvent BeforeStart;
        public event ActionProcessFinishEvent AfterFinish;
        public event ActionProcessEvent ProcessRows;

        #endregion Events


        /// <summary>
        /// class to the build a result
        /// </summary>
        private class ActionProcessSSR
        {

            #region Constructors

            /// <summary>
            /// Keeps only the owner, which supplies the progress bar, the cancellation flag,
            /// ActionResult and NewFormatWorksheetName.
            /// </summary>
            public ActionProcessSSR(ActionProcess AActionProcess)
            {
                _actionProcess = AActionProcess;

            }

            #endregion Constructor

            #region privat members

            const int MAX_BLOCK_ROWS_COUNT   = 1000;
            private ActionProcess _actionProcess;
            /// <summary>
            /// Copied from RunSW's arguments and the source settings before reading starts, then
            /// read by fillDestinationRange for every group. isRemoveBorders is true when the
            /// source range has no table style, and borders are then left out of pasted formats.
            /// </summary>
            private bool isCopyFormats;
            private bool isRemoveBorders;
            private bool isHeaderCopy;

            /// <summary>
            /// Column count of the work range, set in RunSW. Each visible area must match it, and
            /// every record array has this length.
            /// </summary>
            private int columnsCount = 0;
            /// <summary>
            /// Counters copied to ActionResult at the end of RunSW. Only doMultipleWorkbooks raises
            /// workBookCount; only the other two writers raise workSheetCount.
            /// </summary>
            private int workBookCount = 0;
            private int workSheetCount = 0;

            private const int SOURCE_TEMP_COLUMNS_COUNT = 3;
            private const int SOURCE_TEMP_COLUMNS_FORMULA_RANGE_INDEX = 1;
            private const int SOURCE_TEMP_COLUMNS_ROWNUM_COLUMN_INDEX = 2;
            private const int SOURCE_TEMP_COLUMNS_KEY_COLUMN_INDEX = 3;

            /// <summary>
            /// Upper bound on folder length plus file name length, used when choosing workbook
            /// names.
            /// </summary>
            private const int MAX_NAME_PATH_LENGTH = 213;
            /// <summary>
            /// Each of these characters is replaced by an underscore in worksheet names. Every one
            /// of them also appears in the file-name set below, so a name cleaned for files is also
            /// clean for sheets.
            /// </summary>
            private const string delWorkSheetValueString = "?/\\*:[]'";
            /// <summary>
            /// Characters replaced by an underscore in file names. The dot is among them, so a key
            /// that contains a dot cannot add an extension.
            /// </summary>
            private const string delFileNameValueString = "<>[]:|*?\"'\\/.";

            /// <summary>
            /// 1-based positions of the key columns within the work range, refilled from
            /// SourceRange at the start of RunSW.
            /// </summary>
            private List<int> keyColumnIndexes = new List<int>();
            /// <summary>
            /// Maps the trimmed key text to a List of object arrays holding that group's records in
            /// source order. getResultTable fills it, and the writers read it with their keys
            /// sorted.
            /// </summary>
            private System.Collections.Hashtable tempResultTable = new System.Collections.Hashtable();

            /// <summary>
            /// Reads MergeCells through adxRangeUtils.GetProperty. A bool is returned as it is, and
            /// any other non-null value also counts as merged, so a block that is only partly
            /// merged takes the merged path in getResultTable. Null means not merged.
            /// </summary>
            internal bool IsMergedCell(Excel.Range ARange)
            {
                object cellMergeValue = adxRangeUtils.GetProperty(ARange, "MergeCells", null);
                if (cellMergeValue != null && cellMergeValue is bool)
                    return (bool)cellMergeValue;
                return cellMergeValue != null;
            }


            /// <summary>
            /// Reads a block cell by cell into a 0-based string array, giving each empty cell
            /// inside a merged area the value of that area's top-left cell. Example: if A2:A3 is
            /// merged and holds North, both rows get North and fall into the North group. Every
            /// value becomes text through ToString, and empty cells become an empty string, never
            /// null. Returns null only for a null source.
            /// </summary>
            private object[,] GetSourceArraysIsMerge(Excel.Range source)
            {
                int rowsCount = 0;
                int colsCount = 0;
                object[,] DataRangeValues = null;

                Excel.Range rows = null;
                Excel.Range columns = null;
                Excel.Range oCell = null;
                Excel.Range mergeRange = null;
                Excel.Range mergeCell = null;

                if (source != null)
                {
                    try
                    {
                        rows = source.Rows;
                        columns = source.Columns;

                        rowsCount = rows.Count;
                        colsCount = columns.Count;

                        DataRangeValues = new object[rowsCount, colsCount];

                        for (int row = 1; row <= rowsCount; row++)
                        {
                            for (int col = 1; col <= colsCount; col++)
                            {
                                oCell = source.Cells[row, col] as Excel.Range;

                                if (oCell != null)
                                {

                                    // A cell with its own value keeps it; only empty cells look at
                                    // their merge area.
                                    if (oCell.Value2 != null)
                                    {
                                        DataRangeValues[row - 1, col - 1] = oCell.Value2.ToString();
                                    }
                                    else if (IsMergedCell(oCell))
                                    {
                                        mergeRange = oCell.MergeArea;
                                        mergeCell = mergeRange[1, 1] as Excel.Range;
                                        DataRangeValues[row - 1, col - 1] = mergeCell.Value2 != null ? mergeCell.Value2.ToString() : "";

                                    }
                                    else
                                    {
                                        DataRangeValues[row - 1, col - 1] = "";
                                    }
                                }
                                else
                                {
                                    DataRangeValues[row - 1, col - 1] = "";
                                }

                            }
                        }
                    }
                    finally
                    {
                        if (columns != null)
                        {
                            AddIns.Common.adxUtils.ReleaseComObject(columns);
                        }
                        if (rows != null)
                        {
                            AddIns.Common.adxUtils.ReleaseComObject(rows);
                        }
                        if (oCell != null)
                        {
                            AddIns.Common.adxUtils.ReleaseComObject(oCell);
                        }
                        if (mergeRange != null)
                        {
                            AddIns.Common.adxUtils.ReleaseComObject(mergeRange);
                        }
                        if (mergeCell != null)
                        {
                            AddIns.Common.adxUtils.ReleaseComObject(mergeCell);
                        }
                    }
                }

                return DataRangeValues;
            }

            /// <summary>
            /// When a header is copied, returns the header range and sets workRangeAddress to the
            /// part of the source that lies below the header; otherwise returns null with the
            /// source address. Example: header A1:D1 gives headerBottomRowPosition 1 + 1 = 2, the
            /// first row under the header. Data A1:D10 starts at row 1, which is above that, so the
            /// work range becomes A2:D10. Data that starts at row 2 or lower keeps its own address.
            /// </summary>
            private Excel.Range getHeaderRange(SourceRange sourceSSR, out string workRangeAddress, Excel.Range workDataRange, Excel.Worksheet currentWorkSheet)
            {
                Excel.Range headerRange = null;
                if (sourceSSR.HeaderCopy)
                {
                    headerRange = adxRangeUtils.RangeByAddressLocal(sourceSSR.HeaderRangeAddress);

                    int headerBottomRowPosition = 0;
                    int workDataAreaRowsCount = 0;
                    int workDataAreaFirstRowPosition = 0;
                    int workDataAreaFirstColumnPosition = 0;
                    int workDataAreaColumnsCount = 0;

                    Excel.Range HR = headerRange.Rows;
                    if (HR != null)
                    {
                        try
                        {
                            // Row plus row count gives the first row after the header, not the
                            // header's last row.
                            headerBottomRowPosition = HR.Row + HR.Count;
                        }
                        finally
                        {
                            AddIns.Common.adxUtils.ReleaseComObject(HR); HR = null;
                        }
                    }

                    Excel.Range DR = workDataRange.Rows;
                    if (DR != null)
                    {
                        try
                        {
                            workDataAreaFirstRowPosition = DR.Row;
                            workDataAreaRowsCount = DR.Count;
                        }
                        finally
                        {
                            AddIns.Common.adxUtils.ReleaseComObject(DR); DR = null;
                        }
                    }

                    Excel.Range DC = workDataRange.Columns;
                    if (DC != null)
                    {
                        try
                        {
                            workDataAreaFirstColumnPosition = DC.Column;
                            workDataAreaColumnsCount = DC.Count;
                        }
                        finally
                        {
                            AddIns.Common.adxUtils.ReleaseComObject(DC); DC = null;
                        }
                    }
                    if (workDataAreaFirstRowPosition < headerBottomRowPosition)
                    {
                        Excel.Range workDataRangeFirstCell = null;
                        Excel.Range workDataRangeLastCell = null;
                        Excel.Range workRange = null;
                        try
                        {
                            workDataRangeFirstCell = (Excel.Range)currentWorkSheet.Cells[headerBottomRowPosition, workDataAreaFirstColumnPosition];
                            int maxRowToSelect = workDataAreaFirstRowPosition + workDataAreaRowsCount - 1;
                            int maxColumnToSelect = workDataAreaFirstColumnPosition + workDataAreaColumnsCount - 1;
                            workDataRangeLastCell = (Excel.Range)currentWorkSheet.Cells[maxRowToSelect, maxColumnToSelect];
                            // The work range keeps the data's columns and bottom row and starts
                            // right under the header. Its address is taken in Excel's current
                            // reference style so that RangeByAddressLocal can resolve it again in
                            // RunSW.
                            workRange = currentWorkSheet.get_Range(workDataRangeFirstCell, workDataRangeLastCell);

                            workRangeAddress = adxRangeUtils.AddressLocal(workRange,
                                                                                 true, true,
                                                                                 adxExcelUtils.Application.ReferenceStyle,
                                                                                 false, Type.Missing);

                        }
                        finally
                        {
                            AddIns.Common.adxUtils.ReleaseComObject(workDataRangeFirstCell);
                            AddIns.Common.adxUtils.ReleaseComObject(workDataRangeLastCell);
                            AddIns.Common.adxUtils.ReleaseComObject(workRange);
                        }
                    }
                    else
                    {
                        workRangeAddress = sourceSSR.RangeAddress;
                    }

                    // The header range is released and fetched again from the same address before
                    // it is returned. The caller owns the returned object and releases it.
                    AddIns.Common.adxUtils.ReleaseComObject(headerRange); headerRange = null;
                    headerRange = adxRangeUtils.RangeByAddressLocal(sourceSSR.HeaderRangeAddress);
                }
                else
                {
                    workRangeAddress = sourceSSR.RangeAddress;
                }
                return headerRange;
            }

            /// <summary>
            /// Groups the visible rows of dataRange by key text into tempResultTable. Returns false
            /// when reading is cancelled, or when an area's width differs from columnsCount, which
            /// happens when columns inside the range are hidden. Rows hidden by a filter are
            /// skipped because only visible cells are read. All block values are collected first;
            /// then each row becomes a record and is appended under its key, and rows with empty
            /// key text are dropped. tempFormatRange gets the first row of the first block that has
            /// values.
            /// </summary>
            private bool getResultTable(Excel.Range dataRange, int rowsCount, ref Excel.Range tempFormatRange)
            {
                tempResultTable.Clear();

                ArrayList areaGroupList = new ArrayList();

                // Visible cells come back as one range made of areas, split wherever rows or
                // columns are hidden. A null result leaves the table empty and still returns true.
                Excel.Range cells = adxRangeUtils.SpecialCells(dataRange, Microsoft.Office.Interop.Excel.XlCellType.xlCellTypeVisible, Microsoft.Office.Interop.Excel.XlSpecialCellsValue.xlLogical);
                if (cells != null)
                {
                    try
                    {
                        for (int areaIndex = 1; areaIndex <= cells.Areas.Count; areaIndex++)
                        {
                            // The step spreads rowsCount evenly over the areas. For example, 300
                            // rows in 3 areas move the bar by 100 per area; integer division drops
                            // any remainder.
                            _actionProcess.ProgressIndicator.Step = rowsCount / cells.Areas.Count;
                            Excel.Range cellsInArea = cells.Areas[areaIndex];

                            if (cellsInArea.Columns.Count != columnsCount)
                            {
                                Messages.ShowWarning(swwWizard.ActiveWizard, AddinImages.split_table_all_16_64, messages.RangeContainsHiddenColumns, ui.WizardTitle);
                                return false;
                            }

                            // Each area is read through adxExcelRowBlocks, built with 16384 and
                            // indexed from LowerBound to UpperBound, so one Value2 read covers a
                            // whole block instead of a single cell.
                            adxExcelRowBlocks blocks = new adxExcelRowBlocks(cellsInArea, 16384);
                            for (int blockIndex = blocks.LowerBound; blockIndex <= blocks.UpperBound; blockIndex++)
                            {
                                Excel.Range currblock = blocks[blockIndex];
                                object[,] areaCollectionValues = null;
                                // Value2 is a 2-D array only for a block of more than one cell. An
                                // empty single-cell block adds no rows and does not set
                                // tempFormatRange.
                                if ((currblock.Value2 != null))
                                {
                                    if (tempFormatRange == null)
                                    {
                                        // Kept as the source of the format template: one row as
                                        // wide as the first block that has values. It is a live
                                        // reference, released by RunSW.
                                        tempFormatRange = currblock.get_Resize(1, adxRangeUtils.ColumnsCount(currblock));
                                    }

                                    if (IsMergedCell(currblock))
                                    {
                                        areaCollectionValues = GetSourceArraysIsMerge(currblock);
                                    }
                                    else
                                    {
                                        // Value2 is read by late binding. The array Excel returns
                                        // is 1-based, which the second loop below relies on. A
                                        // single cell gives a scalar, wrapped into such an array.
                                        object blockValues = currblock.GetType().InvokeMember("Value2", BindingFlags.GetProperty, null, currblock, null);
                                        areaCollectionValues = blockValues as object[,];
                                        if (areaCollectionValues == null)
                                        {
                                            areaCollectionValues = (object[,])Array.CreateInstance(typeof(object), new int[] { 1, 1 }, new int[] { 1, 1 });
                                            areaCollectionValues[1, 1] = blockValues;
                                        }
                                    }

                                    AreaGroup newRecord = new AreaGroup(areaCollectionValues, areaIndex);

                                    areaGroupList.Add(newRecord);
                                }

                                if (_actionProcess.CancelProcessing())
                                {
                                    return false;
                                }
                            }

                            _actionProcess.DoStep();
                            if (_actionProcess.CancelProcessing())
                            {
                                return false;
                            }
                        }

                        // From here the bar moves one unit per row.
                        _actionProcess.ProgressIndicator.Step = 1;
                        foreach (AreaGroup areaGroup in areaGroupList)
                        {
                            if (_actionProcess.CancelProcessing())
                            {
                                return false;
                            }

                            int maxRowsCount = areaGroup.WorkDataRangeTable.GetLength(0);
                            // Arrays from GetSourceArraysIsMerge are 0-based and arrays returned
                            // by Excel are 1-based. The two branches read the same cells with the
                            // matching offsets.
                            if (areaGroup.WorkDataRangeTable.GetLowerBound(0) == 0)
                            {
                                for (int rowIndex = 0; rowIndex < maxRowsCount; rowIndex++)
                                {
                                    object[] arrayRecord = new object[columnsCount];
                                    for (int colIndex = 0; colIndex < columnsCount; colIndex++)
                                    {
                                        arrayRecord[colIndex] = areaGroup.WorkDataRangeTable[rowIndex, colIndex];
                                    }

                                    // Example with key columns 2 and 4: a record {A, " North ", 5,
                                    // null} gives North and lands in that group. A record whose
                                    // key cells are all null or blank gives the empty string and
                                    // is left out of every group.
                                    string keyValue = GetKeyValueFromRangeToString(arrayRecord, keyColumnIndexes);
                                    if (keyValue != string.Empty)
                                    {
                                        if (!tempResultTable.Contains(keyValue))
                                        {
                                            System.Collections.Generic.List<object[]> newListRecords = new List<object[]>();
                                            tempResultTable.Add(keyValue, newListRecords);
                                        }

                                        // The list is fetched and stored back under the same key.
                                        // It is the same list object, so records keep their source
                                        // order within a group.
                                        List<object[]> listRecords = (List<object[]>)tempResultTable[keyValue];
                                        listRecords.Add(arrayRecord);
                                        tempResultTable[keyValue] = listRecords;
                                    }
                                    _actionProcess.DoStep();
                                    if (_actionProcess.CancelProcessing())
                                    {
                                        return false;
                                    }
                                }
                            }
                            else
                            {
                                for (int rowIndex = 1; rowIndex <= maxRowsCount; rowIndex++)
                                {
                                    object[] arrayRecord = new object[columnsCount];
                                    for (int colIndex = 0; colIndex < columnsCount; colIndex++)
                                    {
                                        arrayRecord[colIndex] = areaGroup.WorkDataRangeTable[rowIndex, colIndex + 1];
                                    }

                                    string keyValue = GetKeyValueFromRangeToString(arrayRecord, keyColumnIndexes);
                                    if (keyValue != string.Empty)
                                    {
                                        if (!tempResultTable.Contains(keyValue))
                                        {
                                            System.Collections.Generic.List<object[]> newListRecords = new List<object[]>();
                                            tempResultTable.Add(keyValue, newListRecords);
                                        }

                                        List<object[]> listRecords = (List<object[]>)tempResultTable[keyValue];
                                        listRecords.Add(arrayRecord);
                                        tempResultTable[keyValue] = listRecords;
                                    }
                                    _actionProcess.DoStep();
                                    if (_actionProcess.CancelProcessing())
                                    {
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        AddIns.Common.adxUtils.ReleaseComObject(cells);
                    }
                }
                return true;
            }

            /// <summary>
            /// Writes one group to newWorkSheet: column widths first, then the header pasted at A1
            /// when a header is copied, then the records from the row after the header. Example: a
            /// 1-row header, 5 records and 4 columns fill A2:D6. Header and format transfers go
            /// through the clipboard. When the run is cancelled the method returns early and leaves
            /// the sheet partly filled.
            /// </summary>
            private void fillDestinationRange(System.Collections.Generic.List<object[]> list, Excel.Worksheet newWorkSheet, Excel.Range dataRange, Excel.Range headerRange, Excel.Range formatRange)
            {
                int headerRowsCount = 0;
                int rowsCount = 0;
                Excel.Range firstCell = null;
                Excel.Range lastCell = null;
                Excel.Range workRange = null;
                try
                {

                    if (isHeaderCopy)
                    {
                        //from header
                        setColumnsSizeInWorkSheet(headerRange, newWorkSheet);
                        adxRangeUtils.RangeSelect(headerRange);
                        headerRange.Copy(Type.Missing);

                        workRange = (Excel.Range)newWorkSheet.Cells[1, 1];

                        // The paste type follows the settings. With formats on, everything is
                        // pasted, leaving out borders when the source has no table style. With
                        // formats off, only values and number formats are pasted.
                        if (isCopyFormats)
                        {
                            if (isRemoveBorders)
                            {
                                workRange.PasteSpecial(XlPasteType.xlPasteAllExceptBorders, Microsoft.Office.Interop.Excel.XlPasteSpecialOperation.xlPasteSpecialOperationNone, Type.Missing, Type.Missing);
                            }
                            else
                            {
                                workRange.PasteSpecial(XlPasteType.xlPasteAll, Microsoft.Office.Interop.Excel.XlPasteSpecialOperation.xlPasteSpecialOperationNone, Type.Missing, Type.Missing);
                            }
                        }
                        else
                        {
                            workRange.PasteSpecial(XlPasteType.xlPasteValuesAndNumberFormats, Microsoft.Office.Interop.Excel.XlPasteSpecialOperation.xlPasteSpecialOperationNone, Type.Missing, Type.Missing);
                        }
                        headerRowsCount = headerRange.Rows.Count;
                    }
                    else
                    {
                        // Without a header, column widths come from the data range.
                        setColumnsSizeInWorkSheet(dataRange, newWorkSheet);
                    }

                    // add data
                    rowsCount = list.Count;
                    object[,] arrayRecords = new object[rowsCount, columnsCount];
                    for (int rowIndex = 0; rowIndex < rowsCount; rowIndex++)
                    {
                        for (int colIndex = 0; colIndex < columnsCount; colIndex++)
                        {
                            if (_actionProcess.CancelProcessing())
                            {
                                return;
                            }
                            // Empty strings, which GetSourceArraysIsMerge produces for blank
                            // cells, are written as a single apostrophe, which Excel keeps as a
                            // text prefix. Non-empty strings and all other values go in unchanged.
                            if (list[rowIndex][colIndex] is string)
                            {
                                if (string.IsNullOrEmpty(list[rowIndex][colIndex].ToString()))
                                {
                                    arrayRecords[rowIndex, colIndex] = "'" + list[rowIndex][colIndex];
                                }
                                else
                                {
                                    arrayRecords[rowIndex, colIndex] = list[rowIndex][colIndex];
                                }
                            }
                            else
                            {
                                arrayRecords[rowIndex, colIndex] = list[rowIndex][colIndex];
                            }
                        }
                    }

                    AddIns.Common.adxUtils.ReleaseComObject(workRange); workRange = null;
                    // The data block is sized exactly to the records: rows 1 + headerRowsCount
                    // through rowsCount + headerRowsCount, and columns 1 through columnsCount.
                    // rowsCount is never zero, because a group exists only once it holds a record.
                    firstCell = (Excel.Range)newWorkSheet.Cells[1 + headerRowsCount, 1];
                    lastCell = (Excel.Range)newWorkSheet.Cells[rowsCount + headerRowsCount, columnsCount];
                    workRange = newWorkSheet.get_Range(firstCell, lastCell);


                    // The one-row format template is pasted over the whole data block before the
                    // values are written, so the values land on formatted cells. When formats are
                    // off, or no template was built, the block keeps the new sheet's default
                    // formatting.
                    if (isCopyFormats)
                    {
                        if (formatRange != null)
                        {
                            adxRangeUtils.RangeSelect(formatRange, true);
                            formatRange.Copy(Type.Missing);
                            if (isRemoveBorders)
                            {
                                workRange.PasteSpecial(XlPasteType.xlPasteAllExceptBorders, Microsoft.Office.Interop.Excel.XlPasteSpecialOperation.xlPasteSpecialOperationNone, Type.Missing, Type.Missing);
                            }
                            else
                            {
                                workRange.PasteSpecial(XlPasteType.xlPasteAll, Microsoft.Office.Interop.Excel.XlPasteSpecialOperation.xlPasteSpecialOperationNone, Type.Missing, Type.Missing);
                            }
                        }

                    }

                    try
                    {
                        // One array assignment writes the whole block. If Excel refuses it, the
                        // catch writes row by row, then cell by cell for a row that also fails,
                        // and last retries a failing cell with an apostrophe prefix so it is
                        // stored as text. A cell that still fails shows its error message, and the
                        // loop moves on.
                        workRange.Value2 = arrayRecords;
                    }
                    catch (Exception ex)
                    {
                        // Each row in the fallback steps the progress bar once and rebuilds
                        // firstCell, lastCell and workRange for that row, releasing the previous
                        // references first.
                        for (int loop = 1; loop <= rowsCount; loop++)
                        {
                            _actionProcess.DoStep();
                            if (_actionProcess.CancelProcessing())
                            {
                                return;
                            }
                            AddIns.Common.adxUtils.ReleaseComObject(firstCell); firstCell = null;
                            AddIns.Common.adxUtils.ReleaseComObject(lastCell); lastCell = null;
                            AddIns.Common.adxUtils.ReleaseComObject(workRange); workRange = null;
                            firstCell = (Excel.Range)newWorkSheet.Cells[headerRowsCount + loop, 1];
                            lastCell = (Excel.Range)newWorkSheet.Cells[headerRowsCount + loop, columnsCount];
                            workRange = newWorkSheet.get_Range(firstCell, lastCell);

                            object[,] recordsArray = new object[1, columnsCount];
                            for (int colind = 0; colind < columnsCount; colind++)
                            {
                                if (_actionProcess.CancelProcessing())
                                {
                                    return;
                                }
                                recordsArray[0, colind] = arrayRecords[loop - 1, colind];
                            }
                            try
                            {
                                workRange.Value2 = recordsArray;
                            }
                            catch (Exception ee)
                            {
                                Excel.Range oCell = null;
                                for (int colind = 0; colind < columnsCount; colind++)
                                {
                                    try
                                    {
                                        if (_actionProcess.CancelProcessing())
                                        {
                                            return;
                                        }
                                        oCell = (Excel.Range)workRange.Cells[1, colind + 1];
                                        try
                                        {
                                            oCell.Value2 = recordsArray[0, colind];
                                        }
                                        catch
                                        {
                                            try
                                            {
                                                oCell.Value2 = "'" + recordsArray[0, colind];
                                            }
                                            catch (Exception eee)
                                            {
                                                Messages.ShowError(AddinImages.split_table_all_16_64, eee.Message, ui.WizardTitle);
                                            }
                                        }
                                    }
                                    finally
                                    {
                                        if (oCell != null)
                                        {
                                            AddIns.Common.adxUtils.ReleaseComObject(oCell);
                                            oCell = null;
                                        }
                                    }
                                }
                            }
                        }
                        return;
                    }

                    return;
                }
                finally
                {
                    if (firstCell != null)
                    {
                        AddIns.Common.adxUtils.ReleaseComObject(firstCell);
                        firstCell = null;
                    }
                    if (lastCell != null)
                    {
                        AddIns.Common.adxUtils.ReleaseComObject(lastCell);
                        lastCell = null;
                    }
                    if (workRange != null)
                    {
                        AddIns.Common.adxUtils.ReleaseComObject(workRange);
                        workRange = null;
                    }
                }
            }

            /// <summary>
            /// Adds one worksheet per group to the source workbook, visiting the keys in sorted
            /// order. List.Sort with no comparer uses the current culture, which RunSW has set to
            /// Excel's UI language, so that language decides the order. Each sheet is added
            /// directly after the source sheet, so a later key sits closer to it: keys A then B
            /// leave the tabs as source, B, A. Sheet names come from newResultName and are made
            /// unique by GetWorksheetName.
            /// </summary>
            private void doCurrentWorkbook(SourceRange sourceSSR, Excel.Workbook objWorkbook, Excel.Worksheet objWorksheet, Excel.Range dataRange, Excel.Range headerRange, Excel.Range formatRange)
            {
                int loop = 1;
                Excel.Worksheet newWorksheet = null;
                Excel.Sheets sheets = objWorkbook.Worksheets;
                if (sheets != null)
                {
                    try
                    {
                        string nameNewWorkSheet = string.Empty;
                        List<string> sheetsKeys = tempResultTable.Keys.Cast<string>().ToList();
                        sheetsKeys.Sort();
                        foreach (string ss in sheetsKeys)
                        {
                            List<object[]> recordsTemp = (List<object[]>)tempResultTable[ss];
                            if (_actionProcess.CancelProcessing())
                            {
                                return;
                            }
                            nameNewWorkSheet = newResultName(ss, loop, sourceSSR);
                            // The previous sheet reference is released before the next sheet is
                            // created; the last one is released in the finally block.
                            AddIns.Common.adxUtils.ReleaseComObject(newWorksheet); newWorksheet = null;
                            newWorksheet = (Excel.Worksheet)sheets.Add(Type.Missing, objWorksheet, Type.Missing, Type.Missing);
                            if (newWorksheet != null)
                            {
                                newWorksheet.Name = GetWorksheetName(objWorkbook, nameNewWorkSheet);
                                workSheetCount++;
                            }

                            fillDestinationRange(recordsTemp, newWorksheet, dataRange, headerRange, formatRange);
                            loop++;
                            _actionProcess.ProgressIndicator.PerformStep();
                            if (_actionProcess.CancelProcessing())
                            {
                                return;
                            }
                        }
                        return;
                    }
                    finally
                    {
                        // Once the sheets are added, or the loop is left early, the source range
                        // is selected again.
                        if (sourceSSR.BaseRange != null)
                        {
                            adxRangeUtils.RangeSelect(sourceSSR.BaseRange);
                        }

                        AddIns.Common.adxUtils.ReleaseComObject(sheets); sheets = null;
                        if (newWorksheet != null)
                        {
                            AddIns.Common.adxUtils.ReleaseComObject(newWorksheet); newWorksheet = null;
                        }

                    }

                }
            }

            /// <summary>
            /// Writes every group to its own sheet of one new workbook, which is saved in the
            /// source's file format. Here FolderToSave holds a full path: the text after the last
            /// backslash is the workbook name, and the rest, backslash included, is the folder. The
            /// name is made unique against the open workbooks. If SaveAs fails, the error is caught
            /// and dropped and nameNewResultWorkbook stays empty, so RunSW does not activate the
            /// workbook. workBookCount is not raised here.
            /// </summary>
            private void doNewWorkbook(SourceRange sourceSSR, Excel.Workbook objWorkbook, Excel.Range dataRange, Excel.Range headerRange, Excel.Range formatRange, out string nameNewResultWorkbook)
            {
                int loop = 1;
                nameNewResultWorkbook = string.Empty;

                Excel.Worksheet newWorksheet = null;
                Excel.Workbook newResultWorkbook = null;
                Excel.Workbooks objWorkbooks = null;

                try
                {
                    string nameNewWorkSheet = string.Empty;
                    XlFileFormat fileFormat = objWorkbook.FileFormat;
                    objWorkbooks = adxExcelUtils.Application.excelApp.Workbooks;
                    List<string> resultListOfWorkbookNames = new List<string>();
                    resultListOfWorkbookNames.Clear();
                    resultListOfWorkbookNames = refreshWBNames(adxExcelUtils.Application.excelApp);
                    string newWb = getWorkbookNameFromFullName(sourceSSR.FolderToSave);
                    string pathFromWbName = sourceSSR.FolderToSave.Substring(0, sourceSSR.FolderToSave.LastIndexOf("\\") + 1);
                    newWb = selectWorkbookName(newWb, pathFromWbName, resultListOfWorkbookNames);
                    newWb = pathFromWbName + newWb;

                    newResultWorkbook = objWorkbooks.Add(Type.Missing);
                    if (newResultWorkbook != null)
                    {
                        try
                        {
                            List<string> sheetsKeys = tempResultTable.Keys.Cast<string>().ToList();
                            sheetsKeys.Sort();
                            foreach (string ss in sheetsKeys)
                            {
                                Excel.Sheets sheets = null;
                                try
                                {
                                    sheets = newResultWorkbook.Worksheets;
                                    List<object[]> recordsTemp = (List<object[]>)tempResultTable[ss];
                                    if (_actionProcess.CancelProcessing())
                                    {
                                        return;
                                    }
                                    nameNewWorkSheet = newResultName(ss, loop, sourceSSR);

                                    // The first group reuses sheet 1 of the new workbook. On Excel
                                    // 11 and later, RunSW's SheetsInNewWorkbook setting makes that
                                    // the only sheet. Each later group adds a sheet with no
                                    // position given.
                                    if (newWorksheet == null)
                                    {
                                        newWorksheet = (Excel.Worksheet)sheets[1];
                                    }
                                    else
                                    {
                                        AddIns.Common.adxUtils.ReleaseComObject(newWorksheet); newWorksheet = null;
                                        newWorksheet = (Excel.Worksheet)sheets.Add(Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                                    }

                                    if (newWorksheet != null)
                                    {
                                        newWorksheet.Name = GetWorksheetName(newResultWorkbook, nameNewWorkSheet);
                                        workSheetCount++;
                                    }
                                    fillDestinationRange(recordsTemp, newWorksheet, dataRange, headerRange, formatRange);

                                    loop++;
                                    _actionProcess.ProgressIndicator.PerformStep();
                                    if (_actionProcess.CancelProcessing())
                                    {
                                        return;
                                    }
                                }
                                finally
                                {
                                    if (sheets != null)
                                    {
                                        AddIns.Common.adxUtils.ReleaseComObject(sheets);
                                    }
                                    sheets = null;
                                }
                            }
                            try
                            {
                                // SaveAs uses the source workbook's FileFormat, turns off the
                                // read-only recommendation and the backup copy, keeps local
                                // changes on conflict, and does not add the file to the recent
                                // list. RunSW has DisplayAlerts off, so Excel does not ask before
                                // replacing an existing file.
                                newResultWorkbook.SaveAs(newWb, fileFormat, Type.Missing, Type.Missing, false, false, XlSaveAsAccessMode.xlNoChange, Microsoft.Office.Interop.Excel.XlSaveConflictResolution.xlLocalSessionChanges, false, Type.Missing, Type.Missing, Type.Missing);
                                nameNewResultWorkbook = newResultWorkbook.Name;
                            }
                            catch
                            {
                            }
                            return;
                        }
                        finally
                        {
                            if (sourceSSR.BaseRange != null)
                            {
                                adxRangeUtils.RangeSelect(sourceSSR.BaseRange);
                            }
                            if (newWorksheet != null)
                            {
                                AddIns.Common.adxUtils.ReleaseComObject(newWorksheet); newWorksheet = null;
                            }
                            if (newResultWorkbook != null)
                            {
                                AddIns.Common.adxUtils.ReleaseComObject(newResultWorkbook); newResultWorkbook = null;
                            }
                        }
                    }
                }
                finally
                {
                    if (objWorkbooks != null)
                    {
                        AddIns.Common.adxUtils.ReleaseComObject(objWorkbooks); objWorkbooks = null;
                    }
                }
            }

            /// <summary>
            /// Creates, fills, saves and closes one workbook per group, visiting the keys in sorted
            /// order. Names are built by newResultFileName and made unique against the open
            /// workbooks and those already made in this run. They are appended directly to
            /// FolderToSave, which must therefore end with a path separator. Before saving over an
            /// existing file the user is asked, unless an earlier Yes was given with the
            /// apply-to-all box ticked. nameNewResultWorkbook receives the name of the first
            /// workbook saved.
            /// </summary>
            private void doMultipleWorkbooks(SourceRange sourceSSR, Excel.Workbook objWorkbook, Excel.Range dataRange, Excel.Range headerRange, Excel.Range formatRange, out string nameNewResultWorkbook)
            {
                nameNewResultWorkbook = string.Empty;
                Excel.Worksheet newWorksheet = null;
                Excel.Workbook newResultWorkbook = null;
                Excel.Workbooks objWorkbooks = null;

                try
                {
                    bool overAllAnswer = false;
                    string nameNewWorkSheet = string.Empty;
                    int loop = 1;
                    XlFileFormat fileFormat = objWorkbook.FileFormat;
                    objWorkbooks = adxExcelUtils.Application.excelApp.Workbooks;
                    List<string> resultListOfWorkbookNames = new List<string>();
                    resultListOfWorkbookNames.Clear();
                    resultListOfWorkbookNames = refreshWBNames(adxExcelUtils.Application.excelApp);

                    List<string> sheetsKeys = tempResultTable.Keys.Cast<string>().ToList();
                    sheetsKeys.Sort();
                    foreach (string ss in sheetsKeys)
                    {
                        List<object[]> recordsTemp = (List<object[]>)tempResultTable[ss];
                        if (_actionProcess.CancelProcessing())
                        {
                            return;
                        }
                        nameNewWorkSheet = ss;

                        newResultWorkbook = objWorkbooks.Add(Type.Missing);
                        if (newResultWorkbook != null)
                        {
                            try
                            {
                                string wBookNew = string.Empty;
                                string wbNameNew = newResultFileName(nameNewWorkSheet, loop, sourceSSR);
                                wbNameNew = selectWorkbookName(wbNameNew, sourceSSR.FolderToSave, resultListOfWorkbookNames);
                                resultListOfWorkbookNames.Add(wbNameNew);
                                wBookNew = sourceSSR.FolderToSave + wbNameNew;

                                bool rememberTheChoice = false;
                                String currentWb;
                                // isExistFullFileName adds the extension for the file format
                                // before testing, so an existing North.xlsx is found for the name
                                // North. Yes saves over the file, and with the box ticked stops
                                // all later checks. No closes the new workbook unsaved and skips
                                // this group, or with the box ticked ends the writing. Cancel
                                // closes the workbook and ends the writing. A skipped group does
                                // not advance loop or the progress bar.
                                if (!overAllAnswer && isExistFullFileName(fileFormat, wBookNew, out currentWb))
                                {
                                    switch (Messages.ShowInformation(AddinImages.split_table_all_16_64, string.Format(messages.msgFileExistsFormat, currentWb), ui.WizardTitle, MessageBoxButtons.YesNoCancel, ui.cbApplyToAllFiles, ref rememberTheChoice))
                                    {
                                        case DialogResult.Yes:
                                            overAllAnswer = rememberTheChoice;
                                            break;
                                        case DialogResult.No:
                                            newResultWorkbook.Close(false, Type.Missing, Type.Missing);
                                            if (rememberTheChoice)
                                                return;
                                            continue;
                                        case DialogResult.Cancel:
                                            newResultWorkbook.Close(false, Type.Missing, Type.Missing);
                                            return;
                                    }
                                }
                                Excel.Sheets sheets = newResultWorkbook.Sheets;
                                if (sheets != null)
                                {
                                    try
                                    {
                                        // Events are off while the sheet is renamed, filled and
                                        // saved, and are set back to true afterwards. Run later
                                        // restores the value Excel had before the run.
                                        adxExcelUtils.Application.EnableEvents = false;
                                        newWorksheet = (Excel.Worksheet)sheets[1];
                                        // The sheet takes the file name cut to 31 characters. The
                                        // file-name filter has already removed every character
                                        // that a sheet name may not contain.
                                        string wsName = wbNameNew;
                                        if (wsName.Length > 31)
                                        {
                                            wsName = wsName.Substring(0, 31);
                                        }
                                        newWorksheet.Name = wsName;
                                        fillDestinationRange(recordsTemp, newWorksheet, dataRange, headerRange, formatRange);
                                        newResultWorkbook.SaveAs(wBookNew, fileFormat, Type.Missing, Type.Missing, false, false, XlSaveAsAccessMode.xlNoChange, Microsoft.Office.Interop.Excel.XlSaveConflictResolution.xlLocalSessionChanges, false, Type.Missing, Type.Missing, Type.Missing);
                                        if (workBookCount == 0)//first
                                        {
                                            nameNewResultWorkbook = newResultWorkbook.Name;
                                        }
                                    }
                                    finally
                                    {
                                        adxExcelUtils.Application.EnableEvents = true;
                                        if (newWorksheet != null)
                                        {
                                            AddIns.Common.adxUtils.ReleaseComObject(newWorksheet); newWorksheet = null;
                                        }
                                        AddIns.Common.adxUtils.ReleaseComObject(sheets); sheets = null;
                                    }
                                }
                                workBookCount++;
                                // A workbook is closed once its name contains a dot, as it does
                                // after SaveAs gave it a file extension. The name of the first
                                // workbook was kept before this point.
                                if (newResultWorkbook.Name.IndexOf(".") > -1)
                                {
                                    if (workBookCount >= 1)
                                    newResultWorkbook.Close(false, Type.Missing, Type.Missing);
                                }
                            }
                            finally
                            {
                                if (newResultWorkbook != null)
                                {
                                    AddIns.Common.adxUtils.ReleaseComObject(newResultWorkbook); newResultWorkbook = null;
                                }
                            }
                        }

                        loop++;
                        _actionProcess.ProgressIndicator.PerformStep();
                        if (_actionProcess.CancelProcessing())
                        {
                            return;
                        }

                    }
                    return;
                }
                finally
                {
                    if (sourceSSR.BaseRange != null)
                    {
                        adxRangeUtils.RangeSelect(sourceSSR.BaseRange);
                    }
                    if (objWorkbooks != null)
                    {
                        AddIns.Common.adxUtils.ReleaseComObject(objWorkbooks); objWorkbooks = null;
                    }
                }
            }

            /// <summary>
            /// Drives a whole split. It resolves the source range; switches Excel to manual
            /// calculation with alerts off and the thread culture set to Excel's UI language;
            /// groups the rows; asks before making more than ten groups; builds the format template
            /// when formats are copied; and calls the writer for SourceSSR.SplitTo. The finally
            /// block restores calculation, culture and SheetsInNewWorkbook, fills the progress bar,
            /// publishes the counts, activates a NewWorkbook result by name and turns alerts back
            /// on. Nothing happens when the source address does not resolve.
            /// </summary>
            public void RunSW(SourceRange sourceSSR, bool copyFormats, bool isSaved, out bool largeCountSheet)
            {
                largeCountSheet = false;
                isCopyFormats = copyFormats;
                int sheetsInNewWorkbook = 1;
                isHeaderCopy = sourceSSR.HeaderCopy;


                CultureInfo oldCulture = Thread.CurrentThread.CurrentCulture;
                CultureInfo newCulture = null;

                string workRangeAddress = string.Empty;
                //Excel
                Excel.Range headerRange = null;
                Excel.Range tempFormatRange = null;
                Excel.Range resultRange = null;
                Excel.Workbook currentWorkbook = null;
                Excel.Worksheet currentWorkSheet = null;

                _actionProcess.NewFormatWorksheetName = null;
                string nameNewResultWorkbook = string.Empty;

                Excel._Application excelApp = adxExcelUtils.Application.excelApp;
                // Calculation is saved before the range is resolved, changed only inside the try
                // block, and restored in its finally.
                Excel.XlCalculation calculation = adxExcelUtils.Application.Calculation;

                Excel.Range SRange = adxRangeUtils.RangeByAddressLocal(sourceSSR.RangeAddress);

                if (SRange != null)
                {

                    try
                    {
                        adxExcelUtils.Application.Calculation = XlCalculation.xlCalculationManual;
                        excelApp.DisplayAlerts = false;
                        // =========== Local settings =============
                        newCulture = new CultureInfo(excelApp.LanguageSettings.get_LanguageID(MsoAppLanguageID.msoLanguageIDUI));
                        Thread.CurrentThread.CurrentCulture = newCulture;
                        // On Excel 11 and later, new workbooks get a single sheet, which the
                        // new-workbook writers rely on when they start from sheet 1. Errors are
                        // ignored; if reading the old value fails, the finally block writes back
                        // the initial value 1.
                        if (adxExcelUtils.Application.appVersion >= ExcelVersion.Excel11)
                        {
                            try
                            {
                                sheetsInNewWorkbook = excelApp.SheetsInNewWorkbook;
                                excelApp.SheetsInNewWorkbook = 1;
                            }
                            catch (Exception)
                            { }
                        }
                        // Borders are dropped from pasted formats only when the source range has
                        // no table style.
                        isRemoveBorders = !adxRangeUtils.HasTableStyle(SRange);
                        currentWorkSheet = (Excel.Worksheet)adxExcelUtils.Application.ActiveSheet;
                        headerRange = getHeaderRange(sourceSSR, out workRangeAddress, SRange, currentWorkSheet);
                        // Key column positions are copied from the user's settings in their stored
                        // order, which is also the order their texts are joined into a key.
                        keyColumnIndexes.Clear();
                        for (int ii = 0; ii < sourceSSR.RangeColumns.KeyColumns.Count; ii++)
                        {
                            keyColumnIndexes.Add(sourceSSR.RangeColumns.KeyColumns[ii].ColumnIndex);
                        }

                        // rowsCount is taken from the full source, header included, before the
                        // range is narrowed. The maximum is three times that count, so 100 source
                        // rows give 300. The finally block moves the bar to the maximum however
                        // the run ends.
                        int rowsCount = SRange.Rows.Count;
                        _actionProcess.ProgressIndicator.Minimum = 1;
                        _actionProcess.ProgressIndicator.Step = 1;
                        _actionProcess.ProgressIndicator.Maximum = rowsCount * 3;

                        #region determenate 

                        AddIns.Common.adxUtils.ReleaseComObject(SRange); SRange = null;
                        // The source range is replaced by the work range from getHeaderRange,
                        // which leaves out header rows that overlap the data; the width of the
                        // work range becomes columnsCount.
                        SRange = adxRangeUtils.RangeByAddressLocal(workRangeAddress);
                        columnsCount = adxRangeUtils.ColumnsCount(SRange);

                        if (!getResultTable(SRange, rowsCount, ref tempFormatRange))
                        {
                            return;
                        }

                        if (_actionProcess.CancelProcessing())
                        {
                            return;
                        }

                        bool dontShowTooManySheets = false;

                        // dontShowTooManySheets starts from Reg.NeedToShow; when that value is
                        // true, the prompt is skipped. After the prompt, the check box result is
                        // written back to NeedToShow whichever button was used.
                        if (AddinManager.GetInstance().Reg != null)
                        {
                            dontShowTooManySheets = AddinManager.GetInstance().Reg.NeedToShow;
                        }

                        // More than ten groups trigger the prompt. A Cancel result ends the run
                        // before anything is written and reaches Run through largeCountSheet.
                        if (!dontShowTooManySheets && tempResultTable.Count > 10)
                        {
                            if (Messages.ShowInformation(AddinImages.split_table_all_16_64,
                                                         messages.msgToCreateMoreWorksheets, ui.WizardTitle,
                                                         MessageBoxButtons.OK, ui.checkCaption, ref dontShowTooManySheets) == DialogResult.Cancel)
                            {
                                largeCountSheet = true;
                                if (AddinManager.GetInstance().Reg != null)
                                {
                                    AddinManager.GetInstance().Reg.NeedToShow = dontShowTooManySheets;
                                }
                                return;
                            }
                            else
                            {
                                if (AddinManager.GetInstance().Reg != null)
                                {
                                    AddinManager.GetInstance().Reg.NeedToShow = dontShowTooManySheets;
                                }
                            }
                        }
                        // From here rowsCount is the group count, so maxSplitPartsCount below is
                        // the group count divided by itself, 1, and the bar moves one unit per
                        // group.
                        rowsCount = tempResultTable.Count;

                        if (tempResultTable.Count > 0)
                        {
                            workBookCount = 0;
                            workSheetCount = 0;

                            currentWorkbook = adxExcelUtils.Application.ActiveWorkbook;
                            int maxSplitPartsCount = rowsCount / tempResultTable.Count;
                            _actionProcess.ProgressIndicator.Step = maxSplitPartsCount;
                            // Builds the format template. A temporary sheet is added to the source
                            // workbook, and tempFormatRange is pasted into its A1 with everything.
                            // Borders are cleared when the source has no table style, merges are
                            // undone, and resultRange becomes the sheet's first row across
                            // columnsCount columns. tempFormatRange is always set here, because
                            // groups come only from blocks that have values.
                            if (copyFormats)
                            {
                                Excel.Range topLeftResultRange = null;
                                Excel.Range firstResultCell = null;
                                Excel.Range topRightResultRange = null;
                                Excel.Range clearFormatingRange = null;
                                Excel.Sheets currSheets = null;
                                Excel.Worksheet targetSh = null;

                                try
                                {
                                    currSheets = currentWorkbook.Worksheets;
                                    targetSh = (Excel.Worksheet)currSheets.Add(Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                                    if (targetSh != null)
                                    {
                                        Excel.Range cells = targetSh.Cells;
                                        topLeftResultRange = cells[1, 1] as Excel.Range;
                                        clearFormatingRange = targetSh.get_Range(topLeftResultRange, topLeftResultRange);
                                        adxRangeUtils.RangeSelect(tempFormatRange);
                                        tempFormatRange.Copy(Type.Missing);
                                        clearFormatingRange.PasteSpecial(XlPasteType.xlPasteAll, XlPasteSpecialOperation.xlPasteSpecialOperationNone, false, false);



                                        if (isRemoveBorders)
                                        {
                                            adxRangeUtils.ClearBorders(clearFormatingRange);
                                        }

                                        clearFormatingRange.UnMerge();
                                        firstResultCell = cells[1, 1] as Excel.Range;
                                        topRightResultRange = cells[1, columnsCount] as Excel.Range;
                                        resultRange = targetSh.get_Range(firstResultCell, topRightResultRange);
                                        // Recording the sheet name lets Run delete the temporary
                                        // sheet afterwards.
                                        _actionProcess.NewFormatWorksheetName = targetSh.Name;
                                    }
                                }
                                finally
                                {
                                    if (clearFormatingRange != null)
                                    {
                                        AddIns.Common.adxUtils.ReleaseComObject(clearFormatingRange);
                                    }
                                    if (topLeftResultRange != null)
                                    {
                                        AddIns.Common.adxUtils.ReleaseComObject(topLeftResultRange);
                                    }
                                    if (firstResultCell != null)
                                    {
                                        AddIns.Common.adxUtils.ReleaseComObject(firstResultCell);
                                    }
                                    if (topRightResultRange != null)
                                    {
                                        AddIns.Common.adxUtils.ReleaseComObject(topRightResultRange);
                                    }
                                    if (currSheets != null)
                                    {
                                        AddIns.Common.adxUtils.ReleaseComObject(currSheets);
                                    }
                                    if (targetSh != null)
                                    {
                                        AddIns.Common.adxUtils.ReleaseComObject(targetSh);
                                    }
                                }
                            }

                            // Any other SplitTo value writes nothing; the counts stay 0 and the
                            // summary shows the not-found text.
                            switch (sourceSSR.SplitTo)
                            {
                                default:
                                    break;
                                case ResultMode.CurrentWorkbook:
                                    {
                                        doCurrentWorkbook(sourceSSR, currentWorkbook, currentWorkSheet, SRange, headerRange, resultRange);
                                        break;
                                    }
                                case ResultMode.NewWorkbook:
                                    {
                                        doNewWorkbook(sourceSSR, currentWorkbook, SRange, headerRange, resultRange, out nameNewResultWorkbook);
                                        break;
                                    }
                                case ResultMode.MultipleWorkbooks:
                                    {
                                        doMultipleWorkbooks(sourceSSR, currentWorkbook, SRange, headerRange, resultRange, out nameNewResultWorkbook);
                                        break;
                                    }
                            }
                        }
                        #endregion
                    }
                    finally
                    {
                        if (adxExcelUtils.Application.appVersion >= ExcelVersion.Excel11)
                        {
                            excelApp.SheetsInNewWorkbook = sheetsInNewWorkbook;
                        }

                        _actionProcess.ProgressIndicator.Position = _actionProcess.ProgressIndicator.Maximum;

                        // Counts are published even when the run stopped early, so the summary
                        // reflects what was actually written.
                        _actionProcess.ActionResult.WorkBookCount = workBookCount;
                        _actionProcess.ActionResult.WorkSheetCount = workSheetCount;

                        Thread.CurrentThread.CurrentCulture = oldCulture;
                        adxExcelUtils.Application.Calculation = calculation;

                        if (resultRange != null)
                        {
                            AddIns.Common.adxUtils.ReleaseComObject(resultRange);
                        }

                        resultRange = null;

                        if (tempFormatRange != null)
                        {
                            AddIns.Common.adxUtils.ReleaseComObject(tempFormatRange);
                        }

                        tempFormatRange = null;
                        // Only the NewWorkbook mode activates its result. The workbook is looked
                        // up by the name read after SaveAs, and any failure during the lookup or
                        // activation is swallowed.
                        if (sourceSSR.SplitTo == ResultMode.NewWorkbook)
                        {
                            if (!string.IsNullOrEmpty(nameNewResultWorkbook))
                            {
                                _actionProcess.ActionResult.NewWorkbookName = nameNewResultWorkbook;

                                Excel.Workbook newBook = null;
                                try
                                {

                                    Excel.Workbooks workBooks = adxExcelUtils.Application.Workbooks;
                                    if (workBooks != null)
                                    {
                                        try
                                        {
                                            newBook = workBooks[nameNewResultWorkbook];
                                            newBook.Activate();
                                        }
                                        finally
                                        {
                                            AddIns.Common.adxUtils.ReleaseComObject(workBooks);
                                            workBooks = null;
                                        }

                                    }
                                }
                                catch
                                {
                                }
                                finally
                                {
                                    AddIns.Common.adxUtils.ReleaseComObject(newBook);
                                    newBook = null;
                                }
                            }
                        }

                        AddIns.Common.adxUtils.ReleaseComObject(currentWorkSheet);
                        currentWorkSheet = null;
                        AddIns.Common.adxUtils.ReleaseComObject(headerRange);
                        headerRange = null;
                        AddIns.Common.adxUtils.ReleaseComObject(SRange);
                        SRange = null;
                        if (currentWorkbook != null)
                        {
                            AddIns.Common.adxUtils.ReleaseComObject(currentWorkbook);
                        }
                        currentWorkbook = null;
                        excelApp.DisplayAlerts = true;
                    }
                }
            }

            /// <summary>
            /// Tells whether the file that SaveAs would write already exists, and returns its full
            /// path in saveFullPath for the prompt text. A folder that does not exist is replaced
            /// by Excel's DefaultFilePath. A name without an extension gets the one matching
            /// fileFormat, with xls for any format not listed. Example: Out\North with
            /// xlOpenXMLWorkbook is checked as Out\North.xlsx. Without an Excel application object,
            /// the name is tested as given.
            /// </summary>
            private bool isExistFullFileName(XlFileFormat fileFormat, string fullWorkbookName, out String saveFullPath)
            {
                _Application App = adxExcelUtils.Application.excelApp;
                if (App != null)
                {

                    string folderPath = System.IO.Path.GetDirectoryName(fullWorkbookName);
                    if (!System.IO.Directory.Exists(folderPath))
                        folderPath = App.DefaultFilePath;

                    string fileName = System.IO.Path.GetFileName(fullWorkbookName);

                    if (!System.IO.Path.HasExtension(fileName))
                    {
                        string formatSuffix = string.Empty;
                        switch (fileFormat)
                        {
                            case XlFileFormat.xlOpenXMLWorkbook:
                                formatSuffix = "xlsx";
                                break;
                            case XlFileFormat.xlOpenXMLWorkbookMacroEnabled:
                                formatSuffix = "xlsm";
                                break;
                            case XlFileFormat.xlCSV:
                            case XlFileFormat.xlCSVMac:
                            case XlFileFormat.xlCSVMSDOS:
                                formatSuffix = "csv";
                                break;
                            case XlFileFormat.xlCurrentPlatformText:
                            case XlFileFormat.xlTextMac:
                            case XlFileFormat.xlTextMSDOS:
                            case XlFileFormat.xlUnicodeText:
                                formatSuffix = "txt";
                                break;
                            case XlFileFormat.xlSYLK:
                                formatSuffix = "slk";
                                break;
                            case XlFileFormat.xlWebArchive:
                                formatSuffix = "mhtml";
                                break;
                            case XlFileFormat.xlHtml:
                                formatSuffix = "html";
                                break;
                            case XlFileFormat.xlOpenXMLTemplate:
                                formatSuffix = "xltx";
                                break;
                            case XlFileFormat.xlOpenXMLTemplateMacroEnabled:
                                formatSuffix = "xltm";
                                break;
                            case XlFileFormat.xlTemplate:
                                formatSuffix = "xlt";
                                break;
                            case XlFileFormat.xlTextPrinter:
                                formatSuffix = "prn";
                                break;
                            case XlFileFormat.xlDIF:
                                formatSuffix = "dif";
                                break;
                            case XlFileFormat.xlExcel12:
                                formatSuffix = "xlsb";
                                break;
                            default:
                                formatSuffix = "xls";
                                break;
                        }
                        fileName = System.IO.Path.ChangeExtension(fileName, formatSuffix);
                    }

                    saveFullPath = System.IO.Path.Combine(folderPath, fileName);

                    if (System.IO.File.Exists(saveFullPath))
                        return true;
                    else
                        return false;
                }
                saveFullPath = fullWorkbookName;

                if (System.IO.File.Exists(fullWorkbookName))
                    return true;
                else
                    return false;


            }

            /// <summary>
            /// Cuts wsName to Excel's 31-character sheet-name limit, then appends 1, 2, 3 and so on
            /// until the name differs, ignoring case, from every sheet in the workbook. Example:
            /// with Sales and SALES1 present, Sales becomes Sales2. When the suffix would pass 31
            /// characters, the base is shortened by the suffix length, so a 31-character name with
            /// suffix 1 keeps its first 30 characters. Each try starts again from the cut base, so
            /// suffixes never pile up.
            /// </summary>
            private string GetWorksheetName(Excel._Workbook workbook, string wsName)
            {
                List<string> savedSheetNames = new List<string>();
                string sheetName = wsName;
                if (sheetName.Length > 31)
                {
                    sheetName = sheetName.Substring(0, 31);
                }

                Excel.Sheets sheets = workbook.Sheets;
                if (sheets != null)
                {
                    try
                    {
                        for (int index = 1; index <= sheets.Count; index++)
                        {
                            object oSheet = sheets.get_Item(index);
                            if (oSheet != null)
                            {
                                try
                                {
                                    // Name is read by late binding, which works for any kind of
                                    // sheet the Sheets collection returns.
                                    savedSheetNames.Add(((string)oSheet.GetType().InvokeMember("Name", BindingFlags.GetProperty, null, oSheet, null)).ToLower());
                                }
                                finally
                                {
                                    AddIns.Common.adxUtils.ReleaseComObject(oSheet);
                                    oSheet = null;
                                }
                            }
                        }

                        int suffixNumber = 1;
                        string tempSheetName = sheetName;
                        while (savedSheetNames.Contains(sheetName.ToLower()))
                        {
                            string suffix = suffixNumber.ToString();
                            if (tempSheetName.Length + suffix.Length > 31)
                            {
                                sheetName = tempSheetName.Substring(0, tempSheetName.Length - suffix.Length) + suffix;
                            }
                            else
                            {
                                sheetName = tempSheetName + suffix;
                            }
                            suffixNumber++;
                        }
                    }
                    finally
                    {
                        AddIns.Common.adxUtils.ReleaseComObject(sheets); sheets = null;
                    }
                }
                return sheetName;

            }

            /// <summary>
            /// Returns the names of all open workbooks with the text from the last dot onward
            /// removed, so Report.xlsx gives Report and Book1 stays Book1. selectWorkbookName
            /// compares bare names against this list.
            /// </summary>
            private static List<string> refreshWBNames(_Application ExcelApp)
            {
                List<string> resultListOfWorkbookNames = new List<string>();
                Excel.Workbooks workbooks = ExcelApp.Workbooks;
                if (workbooks != null)
                {
                    try
                    {
                        for (int loop = 1; loop <= workbooks.Count; loop++)
                        {
                            Excel.Workbook workbook = workbooks[loop];
                            if (workbook != null)
                            {
                                try
                                {
                                    string fileNameTemp = workbook.Name;
                                    int indexOfSuffix = fileNameTemp.LastIndexOf(".");
                                    if (indexOfSuffix >= 0)
                                        resultListOfWorkbookNames.Add(fileNameTemp.Substring(0, indexOfSuffix));
                                    else
                                        resultListOfWorkbookNames.Add(fileNameTemp);
                                }
                                finally
                                {
                                    AddIns.Common.adxUtils.ReleaseComObject(workbook);
                                    workbook = null;
                                }
                            }
                        }
                    }
                    finally
                    {
                        AddIns.Common.adxUtils.ReleaseComObject(workbooks); workbooks = null;
                    }
                }
                return resultListOfWorkbookNames;
            }

            /// <summary>
            /// Splits off the extension at the last dot, cleans the rest with delCharsFileName, and
            /// appends 1, 2 and so on until the bare name is not in workbookNames; the comparison
            /// is case-sensitive. The extension is then put back, so Report.xlsx with Report open
            /// gives Report1.xlsx. When folder, original name and suffix together pass
            /// MAX_NAME_PATH_LENGTH, the cleaned base is cut. Example: a 200-character folder,
            /// Quarterly_Report.xlsx (21 characters) and suffix 1 make 222, so 213 - 201 = 12
            /// characters are kept, giving Quarterly_Re1.xlsx.
            /// </summary>
            private static string selectWorkbookName(string newWorkbookName, string folderPathName, List<string> workbookNames)
            {
                bool isFoundFreeName = false;
                int suffixNumber = 1;
                string suffix = "";
                string extension = "";
                string workbookName = "";
                int indexOfSuffix = newWorkbookName.LastIndexOf(".");
                if (indexOfSuffix >= 0)
                {
                    workbookName = newWorkbookName.Substring(0, indexOfSuffix);
                    extension = newWorkbookName.Substring(indexOfSuffix);
                }
                else
                    workbookName = newWorkbookName;
                workbookName = delCharsFileName(workbookName);
                string tempWorkbookName = workbookName;
                while (!isFoundFreeName)
                {
                    if (workbookNames.Contains(workbookName))
                    {
                        suffix = suffixNumber.ToString();
                        suffixNumber++;
                        if (folderPathName.Length + newWorkbookName.Length + suffix.Length > MAX_NAME_PATH_LENGTH)
                        {
                            workbookName = tempWorkbookName.Substring(0, MAX_NAME_PATH_LENGTH - (folderPathName.Length + suffix.Length)) + suffix;
                        }
                        else
                        {
                            workbookName = tempWorkbookName + suffix;
                        }
                    }
                    else
                    {
                        isFoundFreeName = true;
                    }
                }
                return workbookName + extension;
            }

            /// <summary>
            /// Returns the text after the last backslash, or the whole string when there is none,
            /// because LastIndexOf then gives -1.
            /// </summary>
            private static string getWorkbookNameFromFullName(string fullPathName)
            {
                string result = string.Empty;
                int position = fullPathName.LastIndexOf("\\");
                result = fullPathName.Substring(position + 1);
                return result;
            }

            /// <summary>
            /// Joins the trimmed text of the key cells with single spaces, skipping null cells, and
            /// trims the result. Key positions are counted from 1. Because of the joining, records
            /// {A, B C} and {A B, C} under key columns 1 and 2 both give A B C and fall into one
            /// group.
            /// </summary>
            private string GetKeyValueFromRangeToString(object[] range, List<int> keyColumnIndexes)
            {
                string result = string.Empty;

                for (int colInd = 0; colInd < keyColumnIndexes.Count; colInd++)
                {
                    if (range[keyColumnIndexes[colInd] - 1] != null)
                    {
                        result += range[keyColumnIndexes[colInd] - 1].ToString().Trim() + " ";
                    }
                }
                result = result.Trim();

                return result;
            }

            /// <summary>
            /// Builds a sheet name from the key text, or from the 1-based group number when naming
            /// is not FromKeyFields, and adds the optional prefix and suffix. Characters listed in
            /// delWorkSheetValueString become underscores, and the result is cut to 31 characters.
            /// Example: prefix Reg_ and key North:East give Reg_North_East. The result can still
            /// clash with an existing sheet; GetWorksheetName resolves that.
            /// </summary>
            private static string newResultName(string strNewName, int index, SourceRange SourceSSR)
            {
                string newResultName = string.Empty;
                if (SourceSSR.NameNewWorksheet == WorksheetNames.FromKeyFields)
                {
                    newResultName = strNewName;
                }
                else
                {
                    newResultName = index.ToString();
                }
                if (SourceSSR.AddBeginName)
                {
                    newResultName = SourceSSR.StringBeginName + newResultName;
                }
                if (SourceSSR.AddEndName)
                {
                    newResultName = newResultName + SourceSSR.StringEndName;
                }
                for (int indx = 0; indx < delWorkSheetValueString.Length; indx++)
                {
                    newResultName = newResultName.Replace(delWorkSheetValueString[indx], '_');
                }
                if (newResultName.Length > 31)
                {
                    newResultName = newResultName.Substring(0, 31);
                }
                return newResultName;
            }

            /// <summary>
            /// Composes the name the same way as newResultName but cleans it with delCharsFileName,
            /// so a blank result becomes ui.DefaultFileName. It is then cut so that FolderToSave
            /// plus the name stays within MAX_NAME_PATH_LENGTH. Example: a 150-character folder and
            /// an 80-character name leave 213 - 150 = 63 characters.
            /// </summary>
            private static string newResultFileName(string strNewName, int index, SourceRange SourceSSR)
            {
                string newFileName = string.Empty;
                if (SourceSSR.NameNewWorksheet == WorksheetNames.FromKeyFields)
                {
                    newFileName = strNewName;
                }
                else
                {
                    newFileName = index.ToString();
                }
                if (SourceSSR.AddBeginName)
                {
                    newFileName = SourceSSR.StringBeginName + newFileName;
                }
                if (SourceSSR.AddEndName)
                {
                    newFileName = newFileName + SourceSSR.StringEndName;
                }
                newFileName = delCharsFileName(newFileName);
                if (SourceSSR.FolderToSave.Length + newFileName.Length > MAX_NAME_PATH_LENGTH)//because we need of addition and length of suffix;
                {
                    newFileName = newFileName.Substring(0, MAX_NAME_PATH_LENGTH - SourceSSR.FolderToSave.Length);
                }

                return newFileName;
            }

            /// <summary>
            /// Replaces every character in delFileNameValueString with an underscore. A name that
            /// is empty or only spaces afterwards is swapped for ui.DefaultFileName.
            /// </summary>
            private static string delCharsFileName(string s)
            {
                for (int indx = 0; indx < delFileNameValueString.Length; indx++)
                {
                    s = s.Replace(delFileNameValueString[indx], '_');
                }
                if (s.Trim().Length == 0)
                {
                    s = ui.DefaultFileName;
                }

                return s;
            }

            /// <summary>
            /// Copies each column width of range to the same column position of worksheet, starting
            /// at column A whatever column the range starts in.
            /// </summary>
            private void setColumnsSizeInWorkSheet(Excel.Range range, Excel.Worksheet worksheet)
            {
                Excel.Range sheetColumn = null;
                Excel.Range rangeColumn = null;
                for (int loop = 1; loop <= range.Columns.Count; loop++)
                {
                    try
                    {
                        sheetColumn = (Excel.Range)worksheet.Columns[loop, Type.Missing];
                        rangeColumn = (Excel.Range)range.Columns[loop, Type.Missing];
                        sheetColumn.ColumnWidth = rangeColumn.ColumnWidth;
                    }
                    finally
                    {
                        AddIns.Common.adxUtils.ReleaseComObject(rangeColumn); rangeColumn = null;
                        AddIns.Common.adxUtils.ReleaseComObject(sheetColumn); sheetColumn = null;
                    }
                }
            }

            

            #endregion private members

            #region Struct

            /// <summary>
            /// One block of values together with the number of the visible area it came from,
            /// counted from 1. getResultTable keeps these until all areas are read.
            /// </summary>
            private struct AreaGroup
            {
                public object[,] WorkDataRangeTable;
                public int AreaIndex;
                public AreaGroup(object[,] workDataRangeTable, int areaIndex)
                {
                    WorkDataRangeTable = workDataRangeTable;
                    AreaIndex = areaIndex;

                }

            }

            

            private class TempList
            {
                public int Row { get; set; }
                public int Area { get; set; }

            }
            #endregion struct
       }

        private class ResultSplit
        {
            public object Value { get; set; }
            public string worksheetName { get; set; }
            public string workbookName { get; set; }
        }


    }//class ActionProcess
}//namespace
