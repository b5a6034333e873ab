// Stand-in for Excel's interop types (Microsoft.Office.Interop.Excel): the application, its workbooks and windows, in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public class _Application
    {
        internal readonly List<Workbook> Books = new List<Workbook>();
        internal Workbook ActiveBook;
        internal Range Clip;
        internal int BookCounter;

        public Workbooks Workbooks => new Workbooks(this);
        public Workbook ActiveWorkbook => ActiveBook;
        public object ActiveSheet => ActiveBook?.Active;
        public Window ActiveWindow => ActiveBook?.Window;
        public object Selection => ActiveWindow?.Selection;
        public string Name => "Microsoft Excel";
        /// <summary>
        /// Version and Build start as fixed values that callers can set; Excel reports those of the
        /// running installation.
        /// </summary>
        public string Version { get; set; } = "16.0";
        public int Build { get; set; } = 16130;
        /// <summary>
        /// Hwnd stays 0 unless set, whereas Excel gives the handle of its main window.
        /// </summary>
        public int Hwnd { get; set; }
        public bool UserControl { get; set; } = true;
        public LanguageSettings LanguageSettings { get; } = new LanguageSettings();
        public AutoCorrect AutoCorrect { get; } = new AutoCorrect();
        public int SheetsInNewWorkbook { get; set; } = 1;
        public bool DisplayAlerts { get; set; } = true;
        public string DefaultFilePath { get; set; } = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        public XlCalculation Calculation { get; set; } = XlCalculation.xlCalculationAutomatic;
        public bool ScreenUpdating { get; set; } = true;
        public bool EnableEvents { get; set; } = true;
        public object StatusBar { get; set; } = false;
        public bool ClipboardWindowVisible { get; set; }
        public bool Interactive { get; set; } = true;
        public XlReferenceStyle ReferenceStyle { get; set; } = XlReferenceStyle.xlA1;

        /// <summary>Excel's input box; the stand-in has no one to type, so it answers as a cancelled box does.</summary>
        public object InputBox(string Prompt, object Title = null, object Default = null, object Left = null, object Top = null,
            object HelpFile = null, object HelpContextID = null, object Type = null) => false;
    }

    public class Application : _Application
    {
    }

    public class AutoCorrect
    {
        public bool AutoExpandListRange { get; set; } = true;
    }

    public class Window
    {
        internal Workbook Book;
        public Sheets SelectedSheets => new Sheets(null, Book.Selected);
        public object ActiveSheet => Book.Active;
        internal object Picked;
        /// <summary>The selected cells, or an object the host selected instead of cells (a picture, a chart).</summary>
        public object Selection { get => Picked ?? Book.Active?.Selection; set => Picked = value; }
        public void Activate() => Book.Activate();
    }

    public class Workbooks : IEnumerable
    {
        readonly _Application app;
        internal Workbooks(_Application app) { this.app = app; }

        public int Count => app.Books.Count;

        public Workbook this[object Index]
        {
            get
            {
                if (Index is string s)
                    return app.Books.FirstOrDefault(b => b.Name.Equals(s, StringComparison.OrdinalIgnoreCase))
                        ?? app.Books.FirstOrDefault(b => Path.GetFileNameWithoutExtension(b.Name).Equals(s, StringComparison.OrdinalIgnoreCase))
                        ?? throw new COMException("Subscript out of range");
                int i = Convert.ToInt32(Index);
                if (i < 1 || i > app.Books.Count)
                    throw new COMException("Subscript out of range");
                return app.Books[i - 1];
            }
        }

        /// <summary>A new workbook "BookN" with SheetsInNewWorkbook sheets; it becomes the active one.</summary>
        public Workbook Add(object Template = null)
        {
            // The Template argument is ignored here; Excel bases the new workbook on the file or
            // sheet type it names.
            var wb = new Workbook(app, "Book" + (++app.BookCounter));
            for (int i = 0; i < Math.Max(1, app.SheetsInNewWorkbook); i++)
                wb.NewSheet(wb.SheetList.Count);
            wb.SheetList[0].Activate();
            wb.Saved = true;
            return wb;
        }

        /// <summary>Opens a .csv (one sheet named after the file) or an .xlsx file; it becomes the active workbook.</summary>
        public Workbook Open(string Filename, params object[] options)
        {
            // The extra options (read-only, password, format and the rest in Excel) are ignored
            // here.
            string full = Path.GetFullPath(Filename);
            var open = app.Books.FirstOrDefault(b => b.FullName == full.Replace('/', '\\'));
            if (open != null)
            {
                open.Activate();
                return open;
            }
            if (!File.Exists(full))
                throw new COMException("'" + Filename + "' could not be found.");
            var wb = new Workbook(app, Path.GetFileName(full));
            wb.Load(full);
            wb.SheetList[0].Activate();
            wb.Saved = true;
            return wb;
        }

        public IEnumerator GetEnumerator() => app.Books.ToList().GetEnumerator();
    }
}
