/*
 * Wraps a user-selected Excel range, splitting it into data rows and an optional header row and
 * building a display name for each column. SetBaseRange must run first: it stores the range, or a
 * table's data body, works out whether a header sits above it or in its first row, sets
 * HasHeaderRow and fills RangeColumns. Changing HasHeaderRow afterwards rebuilds DataRange and
 * HeaderRange, renames the columns in place and raises AfterFillColumnNames. Every Range and
 * Worksheet property releases the COM object it held before storing a new one, which is why
 * Dispose only assigns null.
 */
using System;
using System.Runtime.InteropServices;
using Excel = Microsoft.Office.Interop.Excel;
using adxRangeUtils = AddinExpress.AddIns.XL.adxRangeUtils;
using TExcelRangePos = AddinExpress.AddIns.XL.adxRangeUtils.TExcelRangePos;
using adxUtils = AddinExpress.AddIns.Common.adxUtils;
using adxExcelUtils = AddinExpress.AddIns.XL.adxExcelUtils;
using ui = AddinExpress.AddIns.xlSplitTableWizard.Localization.ui;
using System.Collections.Generic;
using adxListObjectUtils = AddinExpress.AddIns.XL.adxListObjectUtils;

namespace AddinExpress.AddIns.xlSplitTableWizard.Actions
{
    /// <summary>
    /// onlyRefreshText is true when existing column items were renamed in place rather than
    /// rebuilt.
    /// </summary>
    [ComVisible(false)]
    public delegate void AfterFillColumnNamesDelegate(xlRange ARange, bool onlyRefreshText);

    [ComVisible(false)]
    public class xlRange
    {
        protected ActionProcess parent;
        protected bool prepared;
        protected Excel.Range _dataWithHeaderRange; //just cache, diffirent actions can use it
        /// <summary>
        /// True when the header lies in the row just above BaseRange (a table with a header, or a
        /// header row detected above a plain range) rather than in BaseRange's first row.
        /// </summary>
        protected bool baseRangeHasHeaderRowAbove;

        /// <summary>
        /// Kept false while SetBaseRange runs, so setting HasHeaderRow there does not fill names
        /// before the full FillColumnNames(false) call.
        /// </summary>
        private bool canCall_FillColumnNames_from_HasHeaderRow;
        Excel.Range dataRange;
        Excel.Range baseRange;
        Excel.Range headerRange;
        public readonly xlColumnList RangeColumns;
        Excel.Worksheet rangeWorksheet;
        Excel.Worksheet rangeSheet;
        bool hasHeaderRow;

        public event AfterFillColumnNamesDelegate AfterFillColumnNames;

        public xlRange(ActionProcess AParent)
        {
            parent = AParent;
            RangeColumns = new xlColumnList();
            RangeAddress = string.Empty;
        }

        /// <summary>
        /// Each assignment goes through a releasing setter; RangeColumns, the flags and the
        /// recorded original size are kept.
        /// </summary>
        public void Dispose()
        {
            dataWithHeaderRange = null;
            DataRange = null;
            BaseRange = null;
            HeaderRange = null;
            RangeWorksheet = null;
            RangeSheet = null;
        }

        /// <summary>
        /// The previous range is released before the new one is stored, so the old reference is not
        /// left unreleased when the cache is replaced.
        /// </summary>
        protected Excel.Range dataWithHeaderRange
        {
            get
            {
                return this._dataWithHeaderRange;
            }
            set
            {
                if (_dataWithHeaderRange != null)
                {
                    adxUtils.ReleaseComObject(_dataWithHeaderRange);
                }
                _dataWithHeaderRange = value;
            }
        }

        /// <summary>wihout header
        /// </summary>
        public int DataRangeOriginalRowsCount { get; private set; }
        /// <summary>wihout header
        /// </summary>
        public TExcelRangePos DataRangeOriginalPos { get; private set; }

        /// <summary>wihout header
        /// </summary>
        public Excel.Range DataRange
        {
            get
            {
                return this.dataRange;
            }
            // Because the old object is released first, the value assigned must be a separate
            // Range object from the one held; the callers below use Offset[0] for that.
            private set
            {
                if (dataRange != null)
                {
                    adxUtils.ReleaseComObject(dataRange);
                }
                dataRange = value;
            }
        }

        public Excel.Range BaseRange
        {
            get
            {
                return this.baseRange;
            }
            private set
            {
                if (baseRange != null)
                {
                    adxUtils.ReleaseComObject(baseRange);
                }
                baseRange = value;
            }
        }

        public Excel.Range HeaderRange
        {
            get
            {
                return this.headerRange;
            }
            private set
            {
                if (headerRange != null)
                {
                    adxUtils.ReleaseComObject(headerRange);
                }
                headerRange = value;
            }
        }
        public bool HeaderRangeChanged { get; set; }

        public Excel.Worksheet RangeWorksheet
        {
            get
            {
                return this.rangeWorksheet;
            }
            private set
            {
                if (rangeWorksheet != null)
                {
                    adxUtils.ReleaseComObject(rangeWorksheet);
                }
                rangeWorksheet = value;
            }
        }

        public bool RangeChanged { get; set; }
        public string RangeAddress { get; set; }

        public Excel.Worksheet RangeSheet
        {
            get
            {
                return this.rangeSheet;
            }
            set
            {
                if (rangeSheet != null)
                {
                    adxUtils.ReleaseComObject(rangeSheet);
                }
                rangeSheet = value;
            }
        }


        /// <summary>
        /// Setting rebuilds DataRange and HeaderRange from BaseRange, so BaseRange must already be
        /// set.
        /// </summary>
        public bool HasHeaderRow { get { return hasHeaderRow; } set { SetHasHeaderRow(value); } }

        private void SetHasHeaderRow(bool rhs)
        {
            Excel.Range range1 = null;
            Excel.Range rows = null;
            try
            {
                hasHeaderRow = rhs;
                if(hasHeaderRow)
                {
                    if(baseRangeHasHeaderRowAbove)
                    {
                        // With the header above, all of BaseRange is data; Offset[0] gives a
                        // separate Range object over the same cells so DataRange and BaseRange are
                        // released independently.
                        DataRange = BaseRange.Offset[0];
                        // First row of the base; the header is the row above it, e.g. data in rows
                        // 5 to 20 gives header row 4.
                        range1 = BaseRange.Resize[1, adxRangeUtils.ColumnsCount(BaseRange)];
                        if(range1.Row > 1)
                        {
                            HeaderRange = range1.Offset[-1, 0];
                        }
                        else
                            HeaderRange = range1.Offset[0];
                    }
                    else
                    {
                        //BaseRange is header
                        if(adxRangeUtils.RowsCount(BaseRange) == 1)
                        {
                            // A one-row range leaves no data under a header, so the flag is turned
                            // off; the nested setter call runs the no-header branch, and this call
                            // then still records the size and, when allowed, fills names a second
                            // time.
                            HasHeaderRow = false;
                        }
                        else
                        {
                            // All rows but the last, shifted down one row, gives the rows under
                            // the header, e.g. base rows 3 to 10 give data rows 4 to 10.
                            range1 = BaseRange.Resize[adxRangeUtils.RowsCount(BaseRange) - 1, adxRangeUtils.ColumnsCount(BaseRange)];
                            this.DataRange = range1.Offset[1, 0];
                            //first row as header
                            rows = BaseRange.Rows;
                            // Indexing Rows with a single argument gives the first row of the base
                            // as the header.
                            this.HeaderRange = (Excel.Range)rows[1]; //without optional parameter
                        }
                    }
                }
                else
                {
                    // Without a header all of BaseRange is data, and the old header range is
                    // released and cleared.
                    DataRange = BaseRange.Offset[0];
                    HeaderRange = null;
                }
                if (DataRange != null)
                {
                    // Recorded from the current DataRange every time the flag is set, so it always
                    // matches the latest header choice.
                    DataRangeOriginalRowsCount = adxRangeUtils.RowsCount(DataRange);
                    DataRangeOriginalPos = adxRangeUtils.GetRangePos(DataRange);
                }

                // False during SetBaseRange, so there the names are filled once, after the header
                // choice is final.
                if (this.canCall_FillColumnNames_from_HasHeaderRow)
                {
                    this.FillColumnNames(true);
                }

            }
            finally
            {
                // Temporary ranges are released even when a COM call above throws.
                if (range1 != null)
                { adxUtils.ReleaseComObject(range1); }
                range1 = null;

                if (rows != null)
                { adxUtils.ReleaseComObject(rows); }
                rows = null;
            }
         }


        /// <summary>for internal use only
        /// </summary>
        public virtual void SetBaseRange(Excel.Range sourceBaseRange)
        {
            // Blocks name filling from the HasHeaderRow setter until the explicit fill at the end.
            this.canCall_FillColumnNames_from_HasHeaderRow = false;

            // Offset[0] stores a separate Range object, so later releases of BaseRange leave the
            // caller's object alone.
            BaseRange = sourceBaseRange.Offset[0];
            RangeWorksheet = BaseRange.Worksheet;

            // Inside an Excel table the base becomes the table's data body, and the table's own
            // header setting decides whether a header lies above it; assigning BaseRange again
            // releases the copy made above.
            if (adxRangeUtils.HasListObject(sourceBaseRange))
            {
                object lo = null;
                try
                {
                    lo = adxRangeUtils.GetListObject(sourceBaseRange);
                    BaseRange = adxListObjectUtils.Get_DataBodyRange(lo);
                    baseRangeHasHeaderRowAbove = adxListObjectUtils.HasHeaderRow(lo);
                }
                finally
                {
                    if (lo != null)
                    {
                        adxUtils.ReleaseComObject(lo);
                    }
                    lo = null;
                }
            }
            else
            {
                Excel.Range rangeCells = null;
                Excel.Range firstCell = null;
                Excel.Range aboveRange = null;
                Excel.Range range = null;
                try
                {
                    // первая строка - данные или имена столбцов?
                    rangeCells = BaseRange.Cells;
                    firstCell = rangeCells[1, 1] as Excel.Range;
                    baseRangeHasHeaderRowAbove = false;
                    // For a plain range below row 1, Excel's ListHeaderRows guess is compared with
                    // and without the row above: a header above is assumed when the range alone
                    // shows none but the range grown one row upward shows exactly one, e.g. B5:D20
                    // against B4:D20.
                    if (firstCell.Row > 1)
                    {
                        aboveRange = BaseRange.Offset[-1, 0];
                        // Starts one row above the base and covers its rows plus one, with the
                        // same columns.
                        range = aboveRange.Resize[adxRangeUtils.RowsCount(BaseRange) + 1, adxRangeUtils.ColumnsCount(BaseRange)];
                        baseRangeHasHeaderRowAbove = BaseRange.ListHeaderRows == 0 &&
                            firstCell.Row > 1 && range.ListHeaderRows == 1;
                    }
                }
                finally
                {
                    if (rangeCells != null)
                    {
                        adxUtils.ReleaseComObject(rangeCells);
                    }
                    rangeCells = null;
                    if (firstCell != null)
                    {
                        adxUtils.ReleaseComObject(firstCell);
                    }
                    firstCell = null;
                    if (aboveRange != null)
                    {
                        adxUtils.ReleaseComObject(aboveRange);
                    }
                    aboveRange = null;
                    if (range != null)
                    {
                        adxUtils.ReleaseComObject(range);
                    }
                    range = null;                    
                }
            }

            // The header is either above the range or, failing that, BaseRange's first row when
            // Excel reports one header row there; the setter builds DataRange and HeaderRange but
            // skips name filling.
            HasHeaderRow = baseRangeHasHeaderRowAbove || (!baseRangeHasHeaderRowAbove && BaseRange.ListHeaderRows == 1);
            // Full rebuild, so earlier items and key selections are dropped.
            FillColumnNames(false);
            // From here on, changing HasHeaderRow renames the existing columns in place.
            this.canCall_FillColumnNames_from_HasHeaderRow = true;
        }


        protected void FillColumnNames(bool onlyRefreshText)
        {
            // Returns quietly before SetBaseRange has run.
            if (BaseRange == null) // not prepared
            { return; }
            Excel.Range rangecolumns = null;
            try
            {
                rangecolumns = DataRange.Columns;
                // One name per data column; the header row is read only as far as this count.
                string[] columnNames = new string[rangecolumns.Count];
                if (HasHeaderRow)
                {
                    object[,] ar = null;
                    // Value is a 1-based 2-D array for a multi-cell range but a bare value for one
                    // cell, so a single cell is wrapped in a 1x1 array with lower bounds 1 and
                    // read the same way.
                    object val = HeaderRange.Value;
                    if (val is Array)
                    {
                        ar = (object[,])val;
                    }
                    else
                    {
                        ar = (object[,])Array.CreateInstance(typeof(object), new int[] { 1, 1 }, new int[] { 1, 1 });
                        ar[1, 1] = val;
                    }

                    // Header values are read along the array's first row from its lower bounds; j
                    // indexes the names, k the array column.
                    int j = 0; // 0-based for columnNames
                    int i = ar.GetLowerBound(0);
                    int k = ar.GetLowerBound(1);

                    while (j < columnNames.Length)
                    {
                        columnNames[j] = ar[i, k] == null ? string.Empty : ar[i, k].ToString();
                        // если имя столбца не задано, ставим его стандартное имя "ColumnX" 
                        if (string.IsNullOrEmpty(columnNames[j]))
                        {
                            // Blank header cells are named from their sheet column number, e.g. a
                            // header starting at column 3 with its second cell blank gives 4,
                            // passed through ColumnNumberToName in A1 style or used as the number
                            // otherwise.
                            int number = HeaderRange.Column + j;
                            if (adxExcelUtils.Application.ReferenceStyle == Excel.XlReferenceStyle.xlA1)
                                columnNames[j] = string.Format(ui.COLUMN_NAME_FORMAT_IF_HAS_HEADER, adxRangeUtils.ColumnNumberToName(number));
                            else
                                columnNames[j] = string.Format(ui.COLUMN_NAME_FORMAT_IF_HAS_HEADER, number);
                        }

                        j++;
                        k++;
                    }
                }
                else
                {
                    for (int i = 0; i < columnNames.Length; i++)
                    {
                        // Without a header each column is named from its sheet column number, e.g.
                        // data starting in column 2 gives 2, 3 and so on.
                        int number = rangecolumns.Column + i;
                        if (adxExcelUtils.Application.ReferenceStyle == Excel.XlReferenceStyle.xlA1)
                            columnNames[i] = string.Format(ui.COLUMN_NAME_FORMAT_IF_NO_HEADER, adxRangeUtils.ColumnNumberToName(number));
                        else
                            columnNames[i] = string.Format(ui.COLUMN_NAME_FORMAT_IF_NO_HEADER, number);
                    }
                }

                // Renaming in place keeps the items, their ColumnIndex and key flags; it needs
                // RangeColumns to hold at least as many items as there are data columns.
                if (onlyRefreshText && RangeColumns.Count > 0)
                {
                    for (int i = 0; i < columnNames.Length; i++)
                    {
                        RangeColumns[i].ColumnName = columnNames[i];
                    };
                }
                else
                {
                    // A rebuild also empties KeyColumns and numbers ColumnIndex again from 1.
                    RangeColumns.Clear();
                    for (int i = 0; i < columnNames.Length; i++)
                    {
                        RangeColumns.Add(columnNames[i]);
                    };
                }

                //для имен совпадающих, создаем нумерацию
                if (HasHeaderRow)
                {
                    // Names are grouped by their lower-cased form, and each member of a group of
                    // two or more gets a numbered prefix in column order, e.g. Price and price
                    // become (1) Price and (2) price.
                    SortedDictionary<string, List<xlColumnListItem>> dico = new SortedDictionary<string, List<xlColumnListItem>>();
                    string dicName = string.Empty;
                    List<xlColumnListItem> lst = null;
                    foreach (var item in RangeColumns)
                    {
                        dicName = item.ColumnName.ToLower();
                        if (!dico.TryGetValue(dicName, out lst))
                        {
                            lst = new List<xlColumnListItem>();
                            dico.Add(dicName, lst);
                        }
                        lst.Add(item);
                    }

                    int index = -1;
                    foreach (var d in dico)
                    {
                        lst = d.Value;
                        if (lst.Count > 1)
                        {
                            index = 1;
                            foreach (var item in lst)
                            {
                                // Both branches above set every name afresh from the sheet first,
                                // so prefixes do not pile up over repeated fills.
                                item.ColumnName = string.Format("({0}) {1}", index++, item.ColumnName);
                            }
                        }
                    }
                }

                // Subscribers run after duplicate numbering, and learn whether the items were
                // rebuilt or only renamed.
                if (AfterFillColumnNames != null)
                {
                    AfterFillColumnNames(this, onlyRefreshText);
                }
            }
            finally
            {
                // Released even when reading the header throws.
                adxUtils.ReleaseComObject(rangecolumns);
            }
        }
    }
}
