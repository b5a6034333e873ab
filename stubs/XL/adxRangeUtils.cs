// Stand-in for the maker's Excel utility library (AddinExpress.AddIns.XL): range addresses in the user's reference style, expansion to tables, visible cells.
using System;
using System.Linq;
using System.Reflection;
using Microsoft.Office.Interop.Excel;
using Excel = Microsoft.Office.Interop.Excel;

namespace AddinExpress.AddIns.XL
{
    public static class adxRangeUtils
    {
        /// <summary>Position of a range's first area: first and last row and column.</summary>
        public struct TExcelRangePos
        {
            public int FirstRow, FirstColumn, LastRow, LastColumn;
        }

        static bool R1C1 => adxExcelUtils.Application.ReferenceStyle == XlReferenceStyle.xlR1C1;

        public static TExcelRangePos GetRangePos(Excel.Range range) =>
            new TExcelRangePos { FirstRow = range.A.R1, FirstColumn = range.A.C1, LastRow = range.A.R2, LastColumn = range.A.C2 };

        public static int RowsCount(Excel.Range range) => range.A.Rows;
        public static int ColumnsCount(Excel.Range range) => range.A.Cols;
        public static string ColumnNumberToName(int column) => Refs.Col(column);

        /// <summary>The address without sheet name, e.g. "$A$1:$C$9" or "R1C1:R9C3".</summary>
        public static string AddressLocal(Excel.Range range, bool rowAbsolute, bool columnAbsolute, XlReferenceStyle referenceStyle, bool external = false, object relativeTo = null) =>
            range.get_AddressLocal(rowAbsolute, columnAbsolute, referenceStyle, external, relativeTo);

        /// <summary>The address with its sheet name in the user's reference style, e.g. "Sheet1!$A$1:$C$9".</summary>
        public static string GetLocalAddress(Excel.Range range) =>
            Refs.Prefix(null, range.Worksheet.Name) + range.get_AddressLocal(true, true, adxExcelUtils.Application.ReferenceStyle);

        /// <summary>The range at an address in the user's reference style, optionally with "[Book]Sheet!"; the active sheet otherwise.
        /// Null for an empty text; an address naming no range throws EAdxExcelUtilsException with ErrorCode 3.</summary>
        public static Excel.Range RangeByAddressLocal(string address)
        {
            if (string.IsNullOrWhiteSpace(address))
                return null;
            var bad = new EAdxExcelUtilsException(3, "The address is not valid: " + address);
            if (!Refs.Split(address, out var book, out var sheet, out var refs))
                throw bad;
            var app = adxExcelUtils.Application.excelApp;
            Worksheet ws;
            try
            {
                var wb = book != null ? app.Workbooks[book] : app.ActiveWorkbook;
                ws = sheet != null ? (Worksheet)wb.Sheets[sheet] : app.ActiveSheet as Worksheet;
            }
            catch (Exception)
            {
                throw bad;
            }
            var rects = ws == null ? null : Refs.Parse(refs, R1C1);
            if (rects == null || rects.Count == 0)
                throw bad;
            return new Excel.Range(ws, rects);
        }

        /// <summary>The selection grown to its table, or else to its current region, along rows and/or columns;
        /// with onlySingleCell, a range of several cells is kept as it is.</summary>
        public static Excel.Range ExpandRange(Excel.Range range, bool onlySingleCell, bool expandRows, bool expandColumns)
        {
            if (onlySingleCell && range.A.Size > 1)
                return range.Offset[0];
            var region = (range.ListObject?.Range ?? range.CurrentRegion).A;
            var a = range.A;
            return new Excel.Range(range.Sheet, new Rect(expandRows ? Math.Min(a.R1, region.R1) : a.R1, expandColumns ? Math.Min(a.C1, region.C1) : a.C1,
                expandRows ? Math.Max(a.R2, region.R2) : a.R2, expandColumns ? Math.Max(a.C2, region.C2) : a.C2));
        }

        /// <summary>A single cell grows to its table or current region; a larger selection is cut to the used data.</summary>
        public static Excel.Range AutoExpandRange_ColumnAssistant(Excel.Range selection) =>
            selection.A.Size == 1 ? ExpandRange(selection, true, true, true) : GetUsedDataRange(selection);

        /// <summary>The range's first area cut to the block of the sheet's filled cells (the range itself when they do not meet).</summary>
        public static Excel.Range GetUsedDataRange(Excel.Range range)
        {
            var a = range.A;
            if (range.Sheet.Bounds() is Rect u && u.Meets(a))
                return new Excel.Range(range.Sheet, new Rect(Math.Max(a.R1, u.R1), Math.Max(a.C1, u.C1), Math.Min(a.R2, u.R2), Math.Min(a.C2, u.C2)));
            return range.Offset[0];
        }

        /// <summary>The cells of the given type, or null when there are none.</summary>
        public static Excel.Range SpecialCells(Excel.Range range, XlCellType type, XlSpecialCellsValue value)
        {
            try
            {
                return range.SpecialCells(type, value);
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                return null;
            }
        }

        public static bool HasListObject(Excel.Range range) => range.ListObject != null;
        public static object GetListObject(Excel.Range range) => range.ListObject;
        public static bool HasTableStyle(Excel.Range range) => range.ListObject?.TableStyle is string s && s.Length > 0;

        /// <summary>The stand-in has no query tables (external data), so no range holds one.</summary>
        public static bool HasQueryTable(Excel.Range range) => false;

        public static bool IsEmptyValuesRange(Excel.Range range) => !range.Rects.Any(range.Sheet.Any);

        /// <summary>Brings the range's workbook and sheet to the front and selects the range; with ignoreErrors a failure is dropped.</summary>
        public static void RangeSelect(Excel.Range range, bool ignoreErrors = false)
        {
            try
            {
                if (range.Sheet.Book.App.ActiveSheet != range.Sheet)
                    range.Worksheet.Activate();
                range.Select();
            }
            catch (Exception) when (ignoreErrors)
            {
            }
        }

        public static void ClearBorders(Excel.Range range) => range.Borders.LineStyle = XlLineStyle.xlLineStyleNone;

        /// <summary>Reads a property by late binding; null when the object has none.</summary>
        public static object GetProperty(object obj, string name, object[] args)
        {
            try
            {
                return obj.GetType().InvokeMember(name, BindingFlags.GetProperty, null, obj, args);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
