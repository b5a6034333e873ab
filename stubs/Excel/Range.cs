// Stand-in for Excel's interop types (Microsoft.Office.Interop.Excel): a range of one or more rectangular areas on an in-memory worksheet.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    internal struct Rect
    {
        public int R1, C1, R2, C2;
        public Rect(int r1, int c1, int r2, int c2) { R1 = r1; C1 = c1; R2 = r2; C2 = c2; }
        public int Rows => R2 - R1 + 1;
        public int Cols => C2 - C1 + 1;
        public bool Has(int r, int c) => r >= R1 && r <= R2 && c >= C1 && c <= C2;
        public bool Meets(Rect o) => o.R1 <= R2 && o.R2 >= R1 && o.C1 <= C2 && o.C2 >= C1;
        public bool Holds(Rect o) => o.R1 >= R1 && o.R2 <= R2 && o.C1 >= C1 && o.C2 <= C2;
        public long Size => (long)Rows * Cols;
    }

    /// <summary>Helper for Excel's indexed properties Offset[r, c] and Resize[r, c].</summary>
    public sealed class RangeIndexer
    {
        readonly Func<object, object, Range> get;
        internal RangeIndexer(Func<object, object, Range> get) { this.get = get; }
        public Range this[object RowIndex, object ColumnIndex = null] => get(RowIndex, ColumnIndex);
    }

    public class Areas : IEnumerable
    {
        readonly Range range;
        internal Areas(Range range) { this.range = range; }
        public int Count => range.Rects.Count;
        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Range this[int Index] => Item(Index);
        /// <summary>
        /// An index outside 1..Count throws ArgumentOutOfRangeException from the list here; Excel
        /// raises a COMException instead.
        /// </summary>
        public Range Item(int Index) => new Range(range.Sheet, range.Rects[Index - 1]);
        public IEnumerator GetEnumerator() => range.Rects.Select(r => new Range(range.Sheet, r)).GetEnumerator();
    }

    public class Borders
    {
        readonly Range range;
        internal Borders(Range range) { this.range = range; }

        /// <summary>xlContinuous when every cell has borders, xlLineStyleNone when none has, null when mixed.</summary>
        public object LineStyle
        {
            get
            {
                var all = range.Each().Select(p => range.Sheet.Peek(p.Item1, p.Item2)?.Border ?? false).Distinct().ToList();
                return all.Count > 1 ? null : (object)(all[0] ? XlLineStyle.xlContinuous : XlLineStyle.xlLineStyleNone);
            }
            set
            {
                // Every cell keeps a single on/off flag here, so the separate edges, weights and
                // colors that Excel keeps for borders are not told apart.
                bool on = Convert.ToInt32(value) != (int)XlLineStyle.xlLineStyleNone;
                foreach (var p in range.Each())
                    range.Sheet.At(p.Item1, p.Item2).Border = on;
            }
        }
    }

    public class Range : IEnumerable
    {
        internal enum Kind { Cells, Rows, Columns }
        internal readonly Worksheet Sheet;
        internal readonly List<Rect> Rects;
        internal readonly Kind kind;

        internal Range(Worksheet sheet, IEnumerable<Rect> rects, Kind kind = Kind.Cells)
        {
            Sheet = sheet;
            Rects = rects.ToList();
            this.kind = kind;
            foreach (var r in Rects)
                if (r.R1 < 1 || r.C1 < 1 || r.R2 > Refs.MaxR || r.C2 > Refs.MaxC || r.R1 > r.R2 || r.C1 > r.C2)
                    throw new COMException("Application-defined or object-defined error");
        }

        internal Range(Worksheet sheet, Rect r) : this(sheet, new[] { r }) { }

        internal Rect A => Rects[0];
        internal static bool Missing(object o) => o == null || o is System.Reflection.Missing;
        static int Num(object o) => o is string s ? Refs.ColNum(s) : Convert.ToInt32(o);

        /// <summary>Every cell of every area, row by row.</summary>
        internal IEnumerable<(int, int)> Each()
        {
            foreach (var a in Rects)
                for (int r = a.R1; r <= a.R2; r++)
                    for (int c = a.C1; c <= a.C2; c++)
                        yield return (r, c);
        }

        public Worksheet Worksheet => Sheet;
        public object Parent => Sheet;
        public _Application Application => Sheet.Book.App;
        public int Row => A.R1;
        public int Column => A.C1;
        public int Count => kind == Kind.Rows ? A.Rows : kind == Kind.Columns ? A.Cols : checked((int)Rects.Sum(r => r.Size));
        public Range Rows => new Range(Sheet, Rects, Kind.Rows);
        public Range Columns => new Range(Sheet, Rects, Kind.Columns);
        public Range Cells => new Range(Sheet, Rects);
        public Range EntireRow => new Range(Sheet, Rects.Select(r => new Rect(r.R1, 1, r.R2, Refs.MaxC)), Kind.Rows);
        public Range EntireColumn => new Range(Sheet, Rects.Select(r => new Rect(1, r.C1, Refs.MaxR, r.C2)), Kind.Columns);
        public Areas Areas => new Areas(this);
        public Borders Borders => new Borders(this);
        public ListObject ListObject => Sheet.Tables.FirstOrDefault(t => t.R.Has(A.R1, A.C1));

        /// <summary>range[r, c] is the cell at row r, column c of the first area (1-based, may lie outside it); range[i] is the i-th cell,
        /// or on Rows/Columns the i-th row/column.</summary>
        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public object this[object RowIndex, object ColumnIndex = null] => Item(RowIndex, ColumnIndex);

        public Range Item(object RowIndex, object ColumnIndex = null)
        {
            int i = Num(RowIndex);
            if (Missing(ColumnIndex))
            {
                if (kind == Kind.Rows)
                    return new Range(Sheet, new Rect(A.R1 + i - 1, A.C1, A.R1 + i - 1, A.C2));
                if (kind == Kind.Columns)
                    return new Range(Sheet, new Rect(A.R1, A.C1 + i - 1, A.R2, A.C1 + i - 1));
                return new Range(Sheet, new Rect(A.R1 + (i - 1) / A.Cols, A.C1 + (i - 1) % A.Cols, A.R1 + (i - 1) / A.Cols, A.C1 + (i - 1) % A.Cols));
            }
            int r = A.R1 + i - 1, c = A.C1 + Num(ColumnIndex) - 1;
            return new Range(Sheet, new Rect(r, c, r, c));
        }

        public RangeIndexer Offset => new RangeIndexer(get_Offset);
        public RangeIndexer Resize => new RangeIndexer(get_Resize);

        public Range get_Offset(object RowOffset = null, object ColumnOffset = null)
        {
            int dr = Missing(RowOffset) ? 0 : Num(RowOffset), dc = Missing(ColumnOffset) ? 0 : Num(ColumnOffset);
            return new Range(Sheet, Rects.Select(r => new Rect(r.R1 + dr, r.C1 + dc, r.R2 + dr, r.C2 + dc)));
        }

        public Range get_Resize(object RowSize = null, object ColumnSize = null) =>
            new Range(Sheet, new Rect(A.R1, A.C1, Missing(RowSize) ? A.R2 : A.R1 + Num(RowSize) - 1, Missing(ColumnSize) ? A.C2 : A.C1 + Num(ColumnSize) - 1));

        /// <summary>A single cell gives its value; a block gives a 1-based object[,] of the first area. Value2 gives dates as numbers.</summary>
        public object Value2 { get => Get(true); set => Set(value); }
        public object Value { get => Get(false); set => Set(value); }

        object Get(bool v2)
        {
            object Out(object v) => v2 && v is DateTime d ? d.ToOADate() : v;
            if (A.Size == 1)
                return Out(Sheet.Get(A.R1, A.C1));
            var arr = (object[,])Array.CreateInstance(typeof(object), new[] { A.Rows, A.Cols }, new[] { 1, 1 });
            for (int i = 1; i <= A.Rows; i++)
                for (int j = 1; j <= A.Cols; j++)
                    arr[i, j] = Out(Sheet.Get(A.R1 + i - 1, A.C1 + j - 1));
            return arr;
        }

        /// <summary>A scalar fills every cell; an array fills the cells it covers from the top-left of each area.</summary>
        void Set(object value)
        {
            foreach (var a in Rects)
            {
                // An array smaller than the area leaves the extra cells as they were, and a
                // one-dimensional array fills only the area's first row; Excel writes #N/A into
                // the cells the array does not cover and repeats a one-dimensional array down
                // every row.
                if (value is Array arr && arr.Rank <= 2)
                {
                    bool two = arr.Rank == 2;
                    int rows = two ? arr.GetLength(0) : 1, cols = two ? arr.GetLength(1) : arr.Length;
                    for (int i = 0; i < Math.Min(rows, a.Rows); i++)
                        for (int j = 0; j < Math.Min(cols, a.Cols); j++)
                            Sheet.Put(a.R1 + i, a.C1 + j, two ? arr.GetValue(arr.GetLowerBound(0) + i, arr.GetLowerBound(1) + j) : arr.GetValue(arr.GetLowerBound(0) + j));
                }
                else
                    for (int r = a.R1; r <= a.R2; r++)
                        for (int c = a.C1; c <= a.C2; c++)
                            Sheet.Put(r, c, value);
            }
        }

        /// <summary>The shown text of the cell (null for a block whose cells show different texts).</summary>
        public object Text
        {
            get
            {
                string T(object v) => v is bool b ? (b ? "TRUE" : "FALSE") : v is DateTime d ? d.ToShortDateString() : Convert.ToString(v, CultureInfo.CurrentCulture);
                // Only the first two cells are compared and NumberFormat is not applied; Excel
                // gives null when the shown texts of any cells differ, and it shows each value
                // through its number format.
                var texts = Each().Take(2).Select(p => T(Sheet.Get(p.Item1, p.Item2))).Distinct().ToList();
                return texts.Count == 1 ? texts[0] : null;
            }
        }

        public object NumberFormat
        {
            // A block gives the first cell's format here; Excel gives null when the formats of its
            // cells differ.
            get => Sheet.Peek(A.R1, A.C1)?.Fmt ?? "General";
            set
            {
                foreach (var p in Each())
                    Sheet.At(p.Item1, p.Item2).Fmt = (string)value;
            }
        }

        /// <summary>Excel's guess at a header: 1 on a table's header row, or when the first row holds only texts and the row below some non-text.</summary>
        public int ListHeaderRows
        {
            get
            {
                var lo = ListObject;
                if (lo != null)
                    return lo.ShowHeaders && lo.R.R1 == A.R1 ? 1 : 0;
                if (A.Rows < 2)
                    return 0;
                bool text = false, below = false;
                for (int c = A.C1; c <= A.C2; c++)
                {
                    object v = Sheet.Get(A.R1, c), w = Sheet.Get(A.R1 + 1, c);
                    if (v != null && !(v is string))
                        return 0;
                    text |= Worksheet.Filled(v);
                    below |= w != null && !(w is string);
                }
                return text && below ? 1 : 0;
            }
        }

        /// <summary>The block of filled cells around the range, bounded by empty rows and columns.</summary>
        public Range CurrentRegion
        {
            get
            {
                var r = A;
                for (bool grown = true; grown;)
                {
                    grown = false;
                    int c1 = Math.Max(1, r.C1 - 1), c2 = Math.Min(Refs.MaxC, r.C2 + 1);
                    if (r.R1 > 1 && Sheet.Any(new Rect(r.R1 - 1, c1, r.R1 - 1, c2))) { r.R1--; grown = true; }
                    if (r.R2 < Refs.MaxR && Sheet.Any(new Rect(r.R2 + 1, c1, r.R2 + 1, c2))) { r.R2++; grown = true; }
                    int r1 = Math.Max(1, r.R1 - 1), r2 = Math.Min(Refs.MaxR, r.R2 + 1);
                    if (r.C1 > 1 && Sheet.Any(new Rect(r1, r.C1 - 1, r2, r.C1 - 1))) { r.C1--; grown = true; }
                    if (r.C2 < Refs.MaxC && Sheet.Any(new Rect(r1, r.C2 + 1, r2, r.C2 + 1))) { r.C2++; grown = true; }
                }
                return new Range(Sheet, r);
            }
        }

        /// <summary>xlCellTypeVisible: the cells not in hidden rows or columns, one area per block of visible rows and columns.</summary>
        public Range SpecialCells(XlCellType Type, object Value = null)
        {
            // Any other cell type throws NotSupportedException here, though Excel supports them
            // all along with the Value filter.
            if (Type != XlCellType.xlCellTypeVisible)
                throw new NotSupportedException("The stand-in knows visible cells only.");
            var res = new List<Rect>();
            foreach (var a in Rects)
                foreach (var rr in Runs(a.R1, a.R2, Sheet.HiddenRows))
                    foreach (var cc in Runs(a.C1, a.C2, Sheet.HiddenCols))
                        res.Add(new Rect(rr.Item1, cc.Item1, rr.Item2, cc.Item2));
            if (res.Count == 0)
                throw new COMException("No cells were found.");
            return new Range(Sheet, res);
        }

        static IEnumerable<(int, int)> Runs(int lo, int hi, HashSet<int> hidden)
        {
            int start = lo;
            foreach (var h in hidden.Where(x => x >= lo && x <= hi).OrderBy(x => x))
            {
                if (h > start)
                    yield return (start, h - 1);
                start = h + 1;
            }
            if (start <= hi)
                yield return (start, hi);
        }

        /// <summary>Rows (of whole-row ranges) or columns (of whole-column ranges) hidden.</summary>
        public object Hidden
        {
            get => Rects.All(a => a.C1 == 1 && a.C2 == Refs.MaxC ? Enumerable.Range(a.R1, a.Rows).All(Sheet.HiddenRows.Contains)
                : a.R1 == 1 && a.R2 == Refs.MaxR && Enumerable.Range(a.C1, a.Cols).All(Sheet.HiddenCols.Contains));
            set
            {
                bool h = Convert.ToBoolean(value);
                foreach (var a in Rects)
                {
                    var set = a.C1 == 1 && a.C2 == Refs.MaxC ? Sheet.HiddenRows : a.R1 == 1 && a.R2 == Refs.MaxR ? Sheet.HiddenCols
                        : throw new COMException("Unable to set the Hidden property of the Range class");
                    int lo = set == Sheet.HiddenRows ? a.R1 : a.C1, hi = set == Sheet.HiddenRows ? a.R2 : a.C2;
                    for (int i = lo; i <= hi; i++)
                        if (h) set.Add(i); else set.Remove(i);
                }
            }
        }

        /// <summary>True when every cell lies in a merged area, false when none does, DBNull when some do.</summary>
        public object MergeCells
        {
            get
            {
                long total = Rects.Sum(r => r.Size), merged = 0;
                foreach (var a in Rects)
                    foreach (var m in Sheet.Merges.Where(m => m.Meets(a)))
                        merged += new Rect(Math.Max(a.R1, m.R1), Math.Max(a.C1, m.C1), Math.Min(a.R2, m.R2), Math.Min(a.C2, m.C2)).Size;
                return merged == 0 ? false : merged == total ? true : (object)DBNull.Value;
            }
            set
            {
                if (Convert.ToBoolean(value)) Merge(); else UnMerge();
            }
        }

        public Range MergeArea => A.Size == 1 && Sheet.Merges.Where(m => m.Has(A.R1, A.C1)).Cast<Rect?>().FirstOrDefault() is Rect m ? new Range(Sheet, m) : new Range(Sheet, A);

        /// <summary>Merges each area, keeping only the top-left value.</summary>
        public void Merge(object Across = null)
        {
            // Across is ignored here; in Excel, True merges each row of each area on its own.
            // Excel may also ask before it drops values other than the top-left one, which this
            // stub never does.
            UnMerge();
            foreach (var a in Rects.Where(a => a.Size > 1))
            {
                foreach (var p in new Range(Sheet, a).Each().Skip(1))
                    if (Sheet.Peek(p.Item1, p.Item2) is Cell cell)
                        cell.V = null;
                Sheet.Merges.Add(a);
            }
            Sheet.Book.Saved = false;
        }

        public void UnMerge()
        {
            Sheet.Merges.RemoveAll(m => Rects.Any(m.Meets));
            Sheet.Book.Saved = false;
        }

        public object ColumnWidth
        {
            get
            {
                // Columns never given a width report a fixed 8.43 here; Excel reports the sheet's
                // standard width, which follows the workbook's normal font.
                var w = Enumerable.Range(A.C1, A.Cols).Select(c => Sheet.Widths.TryGetValue(c, out var x) ? x : 8.43).Distinct().ToList();
                return w.Count == 1 ? (object)w[0] : null;
            }
            set
            {
                for (int c = A.C1; c <= A.C2; c++)
                    Sheet.Widths[c] = Convert.ToDouble(value);
            }
        }

        /// <summary>Without a destination the range goes to Excel's clipboard for PasteSpecial.</summary>
        public object Copy(object Destination = null)
        {
            // Without a destination, Excel also puts the copy on the Windows clipboard and drops
            // it when copy mode ends; here it is kept only in the application object for
            // PasteSpecial.
            if (Missing(Destination))
                Sheet.Book.App.Clip = this;
            else
                ((Range)Destination).PasteFrom(this, XlPasteType.xlPasteAll);
            return true;
        }

        public object PasteSpecial(XlPasteType Paste = XlPasteType.xlPasteAll, XlPasteSpecialOperation Operation = XlPasteSpecialOperation.xlPasteSpecialOperationNone,
            object SkipBlanks = null, object Transpose = null)
        {
            // Operation, SkipBlanks and Transpose are ignored here, so an Add operation or a
            // transposed paste comes out as a plain paste, unlike in Excel.
            PasteFrom(Sheet.Book.App.Clip ?? throw new COMException("PasteSpecial method of Range class failed"), Paste);
            return true;
        }

        /// <summary>Pastes the source's first area at the top-left of this range, repeated when this range is a multiple of its size.</summary>
        void PasteFrom(Range src, XlPasteType t)
        {
            Rect s = src.A, d = A;
            int ny = d.Rows % s.Rows == 0 ? d.Rows / s.Rows : 1, nx = d.Cols % s.Cols == 0 ? d.Cols / s.Cols : 1;
            bool values = t != XlPasteType.xlPasteFormats, formats = t != XlPasteType.xlPasteValues;
            bool borders = t == XlPasteType.xlPasteAll || t == XlPasteType.xlPasteFormats;
            bool merges = t == XlPasteType.xlPasteAll || t == XlPasteType.xlPasteAllExceptBorders || t == XlPasteType.xlPasteFormats;
            var snap = new Cell[s.Rows, s.Cols];
            for (int i = 0; i < s.Rows; i++)
                for (int j = 0; j < s.Cols; j++)
                    snap[i, j] = src.Sheet.Peek(s.R1 + i, s.C1 + j)?.Clone() ?? new Cell();
            var srcMerges = src.Sheet.Merges.Where(s.Holds).ToList();
            var target = new Rect(d.R1, d.C1, d.R1 + ny * s.Rows - 1, d.C1 + nx * s.Cols - 1);
            if (target.R2 > Refs.MaxR || target.C2 > Refs.MaxC)
                throw new COMException("The paste area does not fit the sheet.");
            if (merges)
                Sheet.Merges.RemoveAll(m => m.Meets(target));
            for (int y = 0; y < ny; y++)
                for (int x = 0; x < nx; x++)
                {
                    int r0 = d.R1 + y * s.Rows, c0 = d.C1 + x * s.Cols;
                    for (int i = 0; i < s.Rows; i++)
                        for (int j = 0; j < s.Cols; j++)
                        {
                            var cell = Sheet.At(r0 + i, c0 + j);
                            if (values) cell.V = snap[i, j].V;
                            if (formats) cell.Fmt = snap[i, j].Fmt;
                            if (borders) cell.Border = snap[i, j].Border;
                        }
                    if (merges)
                        Sheet.Merges.AddRange(srcMerges.Select(m => new Rect(m.R1 - s.R1 + r0, m.C1 - s.C1 + c0, m.R2 - s.R1 + r0, m.C2 - s.C1 + c0)));
                }
        }

        /// <summary>Selects the range; as in Excel, only on the active sheet of the active workbook.</summary>
        public object Select()
        {
            if (Sheet.Book.App.ActiveBook != Sheet.Book || Sheet.Book.Active != Sheet)
                throw new COMException("Select method of Range class failed");
            Sheet.Sel = new Range(Sheet, Rects);
            Sheet.Book.Window.Picked = null;
            return true;
        }

        /// <summary>
        /// Activate replaces the selection here just as Select does; in Excel, activating a cell
        /// inside the current selection moves only the active cell and keeps the selection.
        /// </summary>
        public object Activate() => Select();

        public string Address => get_Address();

        public string get_Address(object RowAbsolute = null, object ColumnAbsolute = null, XlReferenceStyle ReferenceStyle = XlReferenceStyle.xlA1,
            object External = null, object RelativeTo = null)
        {
            var rel = RelativeTo as Range;
            string refs = string.Join(",", Rects.Select(r => Refs.Format(r, !(RowAbsolute is bool ra) || ra, !(ColumnAbsolute is bool ca) || ca,
                ReferenceStyle == XlReferenceStyle.xlR1C1, rel?.Row ?? 1, rel?.Column ?? 1)));
            return External is bool e && e ? Refs.Prefix(Sheet.Book.Name, Sheet.Name) + refs : refs;
        }

        /// <summary>
        /// AddressLocal equals Address here; Excel writes it in the user's language, so R1C1
        /// references there use the localized row and column letters.
        /// </summary>
        public string get_AddressLocal(object RowAbsolute = null, object ColumnAbsolute = null, XlReferenceStyle ReferenceStyle = XlReferenceStyle.xlA1,
            object External = null, object RelativeTo = null) => get_Address(RowAbsolute, ColumnAbsolute, ReferenceStyle, External, RelativeTo);

        public IEnumerator GetEnumerator()
        {
            if (kind == Kind.Cells)
                return Each().Select(p => new Range(Sheet, new Rect(p.Item1, p.Item2, p.Item1, p.Item2))).GetEnumerator();
            return Enumerable.Range(1, Count).Select(i => Item(i)).GetEnumerator();
        }
    }

    /// <summary>Cell references: column letters, A1 and R1C1 addresses, sheet prefixes.</summary>
    internal static class Refs
    {
        internal const int MaxR = 1048576, MaxC = 16384;

        internal static string Col(int c)
        {
            var s = "";
            for (; c > 0; c = (c - 1) / 26)
                s = (char)('A' + (c - 1) % 26) + s;
            return s;
        }

        internal static int ColNum(string s)
        {
            int n = 0;
            foreach (var ch in s.ToUpperInvariant())
            {
                if (ch < 'A' || ch > 'Z')
                    return 0;
                n = n * 26 + ch - 'A' + 1;
            }
            return n;
        }

        internal static string Format(Rect r, bool rowAbs, bool colAbs, bool r1c1, int relRow = 1, int relCol = 1)
        {
            string Rw(int n) => r1c1 ? (rowAbs ? "R" + n : n == relRow ? "R" : "R[" + (n - relRow) + "]") : (rowAbs ? "$" : "") + n;
            string Cl(int n) => r1c1 ? (colAbs ? "C" + n : n == relCol ? "C" : "C[" + (n - relCol) + "]") : (colAbs ? "$" : "") + Col(n);
            if (r.C1 == 1 && r.C2 == MaxC)
                return r1c1 && r.R1 == r.R2 ? Rw(r.R1) : Rw(r.R1) + ":" + Rw(r.R2);
            if (r.R1 == 1 && r.R2 == MaxR)
                return r1c1 && r.C1 == r.C2 ? Cl(r.C1) : Cl(r.C1) + ":" + Cl(r.C2);
            string Cell(int row, int col) => r1c1 ? Rw(row) + Cl(col) : Cl(col) + Rw(row);
            return r.Size == 1 ? Cell(r.R1, r.C1) : Cell(r.R1, r.C1) + ":" + Cell(r.R2, r.C2);
        }

        /// <summary>"Sheet1!" or "'[Book 1.xlsx]My sheet'!"; book may be null.</summary>
        internal static string Prefix(string book, string sheet)
        {
            string s = (book == null ? "" : "[" + book + "]") + sheet;
            bool plain = (book ?? "").Concat(sheet).All(ch => char.IsLetterOrDigit(ch) || ch == '_' || ch == '.') && !char.IsDigit(sheet[0]);
            return (plain ? s : "'" + s.Replace("'", "''") + "'") + "!";
        }

        /// <summary>Splits "[Book]Sheet!refs" or "'...'!refs" into its parts (book and sheet null when absent); false when malformed.</summary>
        internal static bool Split(string text, out string book, out string sheet, out string refs)
        {
            book = sheet = null;
            refs = text.Trim();
            string pre = null;
            if (refs.StartsWith("'"))
            {
                int i = 1;
                var sb = new System.Text.StringBuilder();
                for (; i < refs.Length; i++)
                {
                    if (refs[i] == '\'')
                    {
                        if (i + 1 < refs.Length && refs[i + 1] == '\'') { sb.Append('\''); i++; continue; }
                        break;
                    }
                    sb.Append(refs[i]);
                }
                if (i + 1 >= refs.Length || refs[i + 1] != '!')
                    return false;
                pre = sb.ToString();
                refs = refs.Substring(i + 2);
            }
            else if (refs.IndexOf('!') is int k && k >= 0)
            {
                pre = refs.Substring(0, k);
                refs = refs.Substring(k + 1);
            }
            if (pre != null)
            {
                int b = pre.IndexOf(']');
                if (pre.StartsWith("[") && b > 0)
                {
                    book = pre.Substring(1, b - 1);
                    pre = pre.Substring(b + 1);
                }
                sheet = pre;
            }
            return true;
        }

        /// <summary>Areas of "A1:B2,D4" (A1 style) or "R1C1:R2C2" (R1C1 style, absolute); areas may carry their own "Sheet!" prefix. Null when invalid.</summary>
        internal static List<Rect> Parse(string refs, bool r1c1)
        {
            var res = new List<Rect>();
            foreach (var part0 in refs.Split(',', ';'))
            {
                var part = part0.Substring(part0.LastIndexOf('!') + 1).Trim();
                var ends = part.Split(':');
                if (ends.Length > 2 || !One(ends[0], r1c1, out int ra, out int ca))
                    return null;
                int rb = ra, cb = ca;
                if (ends.Length == 2 && (!One(ends[1], r1c1, out rb, out cb) || (ra == 0) != (rb == 0) || (ca == 0) != (cb == 0)))
                    return null;
                if (ends.Length == 1 && !r1c1 && (ra == 0 || ca == 0))
                    return null;
                res.Add(new Rect(ra == 0 ? 1 : Math.Min(ra, rb), ca == 0 ? 1 : Math.Min(ca, cb), ra == 0 ? MaxR : Math.Max(ra, rb), ca == 0 ? MaxC : Math.Max(ca, cb)));
            }
            return res;
        }

        static bool One(string t, bool r1c1, out int row, out int col)
        {
            row = col = 0;
            var m = System.Text.RegularExpressions.Regex.Match(t, r1c1 ? @"^(?:[Rr](\d{1,7}))?(?:[Cc](\d{1,5}))?$" : @"^(?:\$?([A-Za-z]{1,3}))?(?:\$?(\d{1,7}))?$");
            if (!m.Success || t.Length == 0)
                return false;
            if (m.Groups[1].Success)
                if (r1c1) row = int.Parse(m.Groups[1].Value); else col = ColNum(m.Groups[1].Value);
            if (m.Groups[2].Success)
                if (r1c1) col = int.Parse(m.Groups[2].Value); else row = int.Parse(m.Groups[2].Value);
            return row <= MaxR && col <= MaxC && (m.Groups[1].Success ? (r1c1 ? row : col) > 0 : true) && (m.Groups[2].Success ? (r1c1 ? col : row) > 0 : true);
        }
    }
}
