// Stand-in for Excel's interop types (Microsoft.Office.Interop.Excel): a workbook of in-memory sheets, saved to and loaded from real files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using MiniExcelLibs;

namespace Microsoft.Office.Interop.Excel
{
    public interface _Workbook
    {
        string Name { get; }
        string FullName { get; }
        bool Saved { get; set; }
        Sheets Sheets { get; }
        Sheets Worksheets { get; }
        void Activate();
    }

    public class Workbook : _Workbook
    {
        internal readonly _Application App;
        internal readonly List<Worksheet> SheetList = new List<Worksheet>();
        internal List<Worksheet> Selected = new List<Worksheet>();
        internal Worksheet Active;
        internal readonly Window Window;
        int sheetCounter;
        string dir = "";

        internal Workbook(_Application app, string name)
        {
            App = app;
            Name = name;
            Window = new Window { Book = this };
            app.Books.Add(this);
            app.ActiveBook = this;
        }

        public string Name { get; private set; }
        /// <summary>Like Excel on Windows, paths are given with backslashes (Mono maps them under MONO_IOMAP=all).</summary>
        public string Path => dir.Replace('/', '\\');
        public string FullName => dir == "" ? Name : Path + "\\" + Name;
        public XlFileFormat FileFormat { get; private set; } = XlFileFormat.xlOpenXMLWorkbook;
        public bool Saved { get; set; } = true;
        public bool Final { get; set; }
        public bool MultiUserEditing { get; private set; }
        /// <summary>
        /// Always false in this stub, whereas Excel reports true for a workbook that was opened
        /// read-only.
        /// </summary>
        public bool ReadOnly => false;
        public _Application Application => App;
        public object Parent => App;
        public Sheets Sheets => new Sheets(this, SheetList);
        public Sheets Worksheets => Sheets;
        public object ActiveSheet => Active;
        public void Activate() => App.ActiveBook = this;

        internal Worksheet NewSheet(int index)
        {
            string name;
            do
                name = "Sheet" + (++sheetCounter);
            while (SheetList.Any(s => s.Name.Equals(name, StringComparison.OrdinalIgnoreCase)));
            var ws = new Worksheet(this, name);
            SheetList.Insert(index, ws);
            Saved = false;
            return ws;
        }

        public void Save() => SaveAs(dir == "" ? System.IO.Path.Combine(App.DefaultFilePath, Name) : FullName, FileFormat);

        /// <summary>Writes the sheets' values: CSV formats write the active sheet, any other format an .xlsx workbook.</summary>
        public void SaveAs(object Filename = null, object FileFormat = null, object Password = null, object WriteResPassword = null,
            object ReadOnlyRecommended = null, object CreateBackup = null, XlSaveAsAccessMode AccessMode = XlSaveAsAccessMode.xlNoChange,
            object ConflictResolution = null, object AddToMru = null, object TextCodepage = null, object TextVisualLayout = null, object Local = null)
        {
            // Only the file name, format and access mode are used here; passwords, backup and the
            // other arguments are ignored. Only cell values are written, so formats, merges,
            // hidden rows and tables are lost, unlike Excel's SaveAs. An .xls format still gets
            // .xlsx content.
            string file = (Range.Missing(Filename) ? Name : (string)Filename).Replace('\\', '/');
            var fmt = Range.Missing(FileFormat) ? (System.IO.Path.GetExtension(file).ToLowerInvariant() == ".csv" ? XlFileFormat.xlCSV : this.FileFormat) : (XlFileFormat)FileFormat;
            bool csv = fmt == XlFileFormat.xlCSV || fmt == XlFileFormat.xlCSVMac || fmt == XlFileFormat.xlCSVMSDOS;
            if (!System.IO.Path.HasExtension(file))
                file += csv ? ".csv" : fmt == XlFileFormat.xlOpenXMLWorkbookMacroEnabled ? ".xlsm" : fmt == XlFileFormat.xlOpenXMLTemplateMacroEnabled ? ".xltm" : fmt == XlFileFormat.xlExcel8 || fmt == XlFileFormat.xlWorkbookNormal ? ".xls" : ".xlsx";
            if (string.IsNullOrEmpty(System.IO.Path.GetDirectoryName(file)))
                file = System.IO.Path.Combine(App.DefaultFilePath, file);
            file = System.IO.Path.GetFullPath(file);
            if (csv)
                MiniExcel.SaveAs(file, (Active ?? SheetList[0]).Values(), false, excelType: ExcelType.CSV, overwriteFile: true);
            else
                using (var stream = File.Create(file))
                    MiniExcel.SaveAs(stream, SheetList.ToDictionary(s => s.Name, s => (object)s.Values()), false, excelType: ExcelType.XLSX);
            dir = System.IO.Path.GetDirectoryName(file);
            Name = System.IO.Path.GetFileName(file);
            this.FileFormat = fmt;
            if (AccessMode != XlSaveAsAccessMode.xlNoChange)
                MultiUserEditing = AccessMode == XlSaveAsAccessMode.xlShared;
            Saved = true;
        }

        internal void Load(string file)
        {
            bool csv = System.IO.Path.GetExtension(file).ToLowerInvariant() == ".csv";
            var names = csv ? new List<string> { System.IO.Path.GetFileNameWithoutExtension(file) } : MiniExcel.GetSheetNames(file);
            foreach (var n in names)
            {
                var ws = new Worksheet(this, n.Length > 31 ? n.Substring(0, 31) : n);
                SheetList.Add(ws);
                int r = 1;
                foreach (var o in (IEnumerable)MiniExcel.Query(file, false, csv ? null : n, csv ? ExcelType.CSV : ExcelType.XLSX))
                {
                    foreach (var kv in (IDictionary<string, object>)o)
                        if (kv.Value != null)
                        {
                            if (csv)
                                ws.Put(r, Refs.ColNum(kv.Key), kv.Value);
                            else
                                ws.At(r, Refs.ColNum(kv.Key)).V = kv.Value;
                        }
                    r++;
                }
            }
            dir = System.IO.Path.GetDirectoryName(file);
            FileFormat = csv ? XlFileFormat.xlCSV : XlFileFormat.xlOpenXMLWorkbook;
        }

        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
        {
            // With SaveChanges omitted, unsaved changes are dropped silently here, whereas Excel
            // asks the user when alerts are shown.
            if (SaveChanges is bool save && save)
            {
                if (!Range.Missing(Filename))
                    SaveAs(Filename);
                else
                    Save();
            }
            App.Books.Remove(this);
            if (App.Clip != null && App.Clip.Sheet.Book == this)
                App.Clip = null;
            if (App.ActiveBook == this)
                App.ActiveBook = App.Books.LastOrDefault();
        }
    }

    public class Sheets : IEnumerable
    {
        readonly Workbook book;
        readonly List<Worksheet> list;
        internal Sheets(Workbook book, List<Worksheet> list) { this.book = book; this.list = list; }

        public int Count => list.Count;
        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public object this[object Index] => get_Item(Index);

        public object get_Item(object Index)
        {
            if (Index is string s)
                return list.FirstOrDefault(w => w.Name.Equals(s, StringComparison.OrdinalIgnoreCase)) ?? throw new COMException("Subscript out of range");
            int i = Convert.ToInt32(Index);
            if (i < 1 || i > list.Count)
                throw new COMException("Subscript out of range");
            return list[i - 1];
        }

        /// <summary>Adds sheets before Before, after After, or else before the active sheet; the last one added becomes active.</summary>
        public object Add(object Before = null, object After = null, object Count = null, object Type = null)
        {
            // Type is ignored, so a worksheet is added every time, whereas Excel adds a chart
            // sheet for xlChart.
            Worksheet ws = null;
            int n = Range.Missing(Count) ? 1 : Convert.ToInt32(Count);
            for (int k = 0; k < n; k++)
            {
                int at = !Range.Missing(Before) ? list.IndexOf((Worksheet)Before)
                    : !Range.Missing(After) ? list.IndexOf((Worksheet)After) + 1
                    : Math.Max(0, list.IndexOf(book.Active));
                ws = book.NewSheet(at);
                ws.Activate();
            }
            return ws;
        }

        public IEnumerator GetEnumerator() => list.ToList().GetEnumerator();
    }
}
