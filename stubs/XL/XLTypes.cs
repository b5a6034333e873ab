// Stand-in for the maker's Excel utility library (AddinExpress.AddIns.XL): version enum, exceptions, row blocks and the selection memory.
using System;
using System.Linq;
using Excel = Microsoft.Office.Interop.Excel;

namespace AddinExpress.AddIns.XL
{
    /// <summary>Excel versions by their major version number.</summary>
    public enum ExcelVersion
    {
        Unknown = 0,
        Excel09 = 9, Excel2000 = 9,
        Excel10 = 10, Excel2002 = 10,
        Excel11 = 11, Excel2003 = 11,
        Excel12 = 12, Excel2007 = 12,
        Excel14 = 14, Excel2010 = 14,
        Excel15 = 15, Excel2013 = 15,
        Excel16 = 16, Excel2016 = 16
    }

    public class EAdxExcelAddinException : Exception
    {
        public EAdxExcelAddinException(string message = null) : base(message) { }
    }

    /// <summary>A condition the user should be told about; its message is shown as a warning.</summary>
    public class EAdxExcelAddinWarning : EAdxExcelAddinException
    {
        public EAdxExcelAddinWarning(string message) : base(message) { }
    }

    /// <summary>Ends an operation silently (the user already chose to stop).</summary>
    public class EAdxExcelAddinAbortException : EAdxExcelAddinException
    {
    }

    /// <summary>An error of the utilities; ErrorCode 3 means an address that names no range.</summary>
    public class EAdxExcelUtilsException : EAdxExcelAddinException
    {
        public int ErrorCode { get; }
        public EAdxExcelUtilsException(int errorCode, string message) : base(message) { ErrorCode = errorCode; }
    }

    /// <summary>Splits a range into blocks of at most blockRows rows, numbered LowerBound..UpperBound.</summary>
    public class adxExcelRowBlocks
    {
        readonly Excel.Range range;
        readonly int size, rows;

        public adxExcelRowBlocks(Excel.Range range, int blockRows)
        {
            this.range = range;
            size = blockRows;
            rows = adxRangeUtils.RowsCount(range);
        }

        public int LowerBound => 1;
        public int UpperBound => (rows + size - 1) / size;

        public Excel.Range this[int index] =>
            range.Offset[(index - 1) * size, 0].Resize[Math.Min(size, rows - (index - 1) * size), adxRangeUtils.ColumnsCount(range)];
    }

    public enum RangeTextParserType { StoredProcedure }

    public interface IExcelRangeRemember
    {
        void SelectRange();
    }

    /// <summary>Remembers the selection at construction; SelectRange selects it again while its sheet is still open.</summary>
    public class RangeTextParser : IExcelRangeRemember
    {
        readonly Excel.Range remembered;

        public RangeTextParser(RangeTextParserType type)
        {
            remembered = adxExcelUtils.Application.excelApp?.Selection as Excel.Range;
        }

        public void SelectRange()
        {
            var ws = remembered?.Worksheet;
            var wb = ws?.Parent as Excel.Workbook;
            if (wb != null && wb.Application.Workbooks.Cast<Excel.Workbook>().Contains(wb) && wb.Sheets.Cast<Excel.Worksheet>().Contains(ws))
                adxRangeUtils.RangeSelect(remembered);
        }
    }
}
