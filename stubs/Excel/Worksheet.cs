// Stand-in for Excel's interop types (Microsoft.Office.Interop.Excel): a worksheet holding cells, hidden rows/columns, merged areas and tables.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    internal class Cell
    {
        public object V;
        public string Fmt = "General";
        public bool Border;
        public Cell Clone() => (Cell)MemberwiseClone();
    }

    public interface _Worksheet
    {
        string Name { get; set; }
        object Parent { get; }
        Range Cells { get; }
        void Activate();
    }

    public class Worksheet : _Worksheet
    {
        internal readonly Workbook Book;
        internal readonly Dictionary<(int, int), Cell> Data = new Dictionary<(int, int), Cell>();
        internal readonly HashSet<int> HiddenRows = new HashSet<int>(), HiddenCols = new HashSet<int>();
        internal readonly List<Rect> Merges = new List<Rect>();
        internal readonly Dictionary<int, double> Widths = new Dictionary<int, double>();
        internal readonly List<ListObject> Tables = new List<ListObject>();
        internal Range Sel;
        string name;

        internal Worksheet(Workbook book, string name) { Book = book; this.name = name; }

        /// <summary>Excel's rules: 1 to 31 characters, none of : \ / ? * [ ], no leading/trailing apostrophe, unique in the workbook.</summary>
        public string Name
        {
            get => name;
            set
            {
                // Excel also rejects the reserved name History, which this check accepts.
                if (string.IsNullOrEmpty(value) || value.Length > 31 || value.IndexOfAny(":\\/?*[]".ToCharArray()) >= 0 || value[0] == '\'' || value[value.Length - 1] == '\''
                    || Book.SheetList.Any(s => s != this && s.name.Equals(value, StringComparison.OrdinalIgnoreCase)))
                    throw new COMException("That name is already taken or is not valid: " + value);
                name = value;
                Book.Saved = false;
            }
        }

        public object Parent => Book;
        public _Application Application => Book.App;
        public int Index => Book.SheetList.IndexOf(this) + 1;
        public Range Cells => new Range(this, new Rect(1, 1, Refs.MaxR, Refs.MaxC));
        public Range Rows => new Range(this, new[] { new Rect(1, 1, Refs.MaxR, Refs.MaxC) }, Range.Kind.Rows);
        public Range Columns => new Range(this, new[] { new Rect(1, 1, Refs.MaxR, Refs.MaxC) }, Range.Kind.Columns);
        public bool ProtectContents { get; private set; }
        public bool TransitionExpEval { get; set; }
        public ListObjects ListObjects => new ListObjects(this);
        internal Range Selection => Sel ?? (Sel = new Range(this, new Rect(1, 1, 1, 1)));

        /// <summary>The block from the first to the last used cell (values or formats).</summary>
        public Range UsedRange => Bounds(false) is Rect r ? new Range(this, r) : new Range(this, new Rect(1, 1, 1, 1));

        /// <summary>
        /// The password is ignored by both Protect and Unprotect here, so Unprotect always clears
        /// protection; in Excel, a sheet protected with a password can only be unprotected with
        /// that password.
        /// </summary>
        public void Protect(object Password = null) => ProtectContents = true;
        public void Unprotect(object Password = null) => ProtectContents = false;

        public void Activate()
        {
            Book.Activate();
            Book.Active = this;
            Book.Selected = new List<Worksheet> { this };
        }

        /// <summary>Select(false) adds the sheet to the selected sheets of its window.</summary>
        public void Select(object Replace = null)
        {
            if (Replace is bool b && !b)
            {
                if (!Book.Selected.Contains(this))
                    Book.Selected.Add(this);
            }
            else
                Activate();
        }

        public void Delete()
        {
            if (Book.SheetList.Count == 1)
                throw new COMException("A workbook must contain at least one visible worksheet.");
            int i = Book.SheetList.IndexOf(this);
            Book.SheetList.Remove(this);
            Book.Selected.Remove(this);
            if (Book.App.Clip?.Sheet == this)
                Book.App.Clip = null;
            if (Book.Active == this)
                Book.SheetList[Math.Min(i, Book.SheetList.Count - 1)].Activate();
            Book.Saved = false;
        }

        /// <summary>get_Range("A1"), get_Range("A1:C3"), get_Range(cell1, cell2): the block spanning both.</summary>
        public Range get_Range(object Cell1, object Cell2 = null)
        {
            Rect a = Of(Cell1), b = Range.Missing(Cell2) ? a : Of(Cell2);
            return new Range(this, new Rect(Math.Min(a.R1, b.R1), Math.Min(a.C1, b.C1), Math.Max(a.R2, b.R2), Math.Max(a.C2, b.C2)));
        }

        Rect Of(object cell)
        {
            if (cell is Range r)
                return r.A;
            var rects = Refs.Parse((string)cell, false);
            if (rects == null || rects.Count != 1)
                throw new COMException("Method 'Range' of object '_Worksheet' failed");
            return rects[0];
        }

        internal Cell Peek(int r, int c) => Data.TryGetValue((r, c), out var x) ? x : null;
        internal object Get(int r, int c) => Peek(r, c)?.V;

        internal Cell At(int r, int c)
        {
            if (!Data.TryGetValue((r, c), out var x))
                Data[(r, c)] = x = new Cell();
            Book.Saved = false;
            return x;
        }

        /// <summary>Stores a value as Excel does when one is typed: "" clears, a leading ' keeps text, numeric text becomes a number unless the cell is formatted as text.</summary>
        internal void Put(int r, int c, object v)
        {
            var cell = At(r, c);
            switch (v)
            {
                case null:
                case DBNull _:
                    v = null;
                    break;
                case string s:
                    if (s.Length == 0)
                        v = null;
                    else if (s[0] == '\'')
                        v = s.Substring(1);
                    else if (cell.Fmt != "@" && double.TryParse(s, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out var d) && !double.IsNaN(d) && !double.IsInfinity(d))
                        v = d;
                    break;
                case bool _:
                case DateTime _:
                    break;
                case IConvertible n when n.GetTypeCode() >= TypeCode.SByte && n.GetTypeCode() <= TypeCode.Decimal:
                    v = Convert.ToDouble(n);
                    break;
            }
            cell.V = v;
        }

        internal static bool Filled(object v) => v != null && !(v is string s && s.Length == 0);

        /// <summary>True when a cell in the block holds a value.</summary>
        internal bool Any(Rect r)
        {
            if ((long)r.Rows * r.Cols <= Data.Count)
            {
                for (int i = r.R1; i <= r.R2; i++)
                    for (int j = r.C1; j <= r.C2; j++)
                        if (Filled(Get(i, j)))
                            return true;
                return false;
            }
            return Data.Any(kv => r.Has(kv.Key.Item1, kv.Key.Item2) && Filled(kv.Value.V));
        }

        /// <summary>The block around all cells holding values (or, with formats, any stored cell); null when there is none.</summary>
        internal Rect? Bounds(bool valuesOnly = true)
        {
            var keys = Data.Where(kv => !valuesOnly || Filled(kv.Value.V)).Select(kv => kv.Key).ToList();
            if (keys.Count == 0)
                return null;
            return new Rect(keys.Min(k => k.Item1), keys.Min(k => k.Item2), keys.Max(k => k.Item1), keys.Max(k => k.Item2));
        }

        /// <summary>The sheet's values as rows of column-letter keyed cells, for saving.</summary>
        internal List<Dictionary<string, object>> Values()
        {
            var rows = new List<Dictionary<string, object>>();
            if (Bounds() is Rect b)
                for (int r = 1; r <= b.R2; r++)
                {
                    var row = new Dictionary<string, object>();
                    for (int c = 1; c <= b.C2; c++)
                        row[Refs.Col(c)] = Get(r, c);
                    rows.Add(row);
                }
            return rows;
        }
    }

    public class ListObjects : IEnumerable
    {
        readonly Worksheet sheet;
        internal ListObjects(Worksheet sheet) { this.sheet = sheet; }

        public int Count => sheet.Tables.Count;
        /// <summary>
        /// In this stub, a name that matches no table throws InvalidOperationException from First,
        /// and a number out of range throws ArgumentOutOfRangeException, whereas Excel raises a
        /// COMException.
        /// </summary>
        public ListObject this[object Index] => Index is string s ? sheet.Tables.First(t => t.Name == s) : sheet.Tables[Convert.ToInt32(Index) - 1];

        /// <summary>Turns a range into a table; with headers (xlYes, or xlGuess when Excel sees one) its first row is the header row.</summary>
        public ListObject Add(XlListObjectSourceType SourceType = XlListObjectSourceType.xlSrcRange, object Source = null, object LinkSource = null,
            XlYesNoGuess XlListObjectHasHeaders = XlYesNoGuess.xlGuess, object Destination = null, object TableStyleName = null)
        {
            var src = (Range)Source;
            var r = src.A;
            if (sheet.Tables.Any(t => t.R.Meets(r)))
                throw new COMException("A table cannot overlap another table.");
            bool headers = XlListObjectHasHeaders == XlYesNoGuess.xlYes || (XlListObjectHasHeaders == XlYesNoGuess.xlGuess && src.ListHeaderRows == 1);
            var lo = new ListObject { Sheet = sheet, R = r, ShowHeaders = headers, Name = "Table" + (sheet.Book.SheetList.Sum(s => s.Tables.Count) + 1),
                TableStyle = Range.Missing(TableStyleName) ? "TableStyleMedium2" : TableStyleName };
            if (headers)
                for (int c = r.C1; c <= r.C2; c++)
                    if (!Worksheet.Filled(sheet.Get(r.R1, c)))
                        sheet.At(r.R1, c).V = "Column" + (c - r.C1 + 1);
            sheet.Tables.Add(lo);
            return lo;
        }

        public IEnumerator GetEnumerator() => sheet.Tables.ToList().GetEnumerator();
    }

    public class ListObject
    {
        internal Worksheet Sheet;
        internal Rect R;
        public string Name { get; set; }
        public bool ShowHeaders { get; internal set; }
        public object TableStyle { get; set; }
        public object Parent => Sheet;
        public Range Range => new Range(Sheet, R);
        public Range DataBodyRange => ShowHeaders && R.Rows == 1 ? null : new Range(Sheet, new Rect(ShowHeaders ? R.R1 + 1 : R.R1, R.C1, R.R2, R.C2));
    }
}
