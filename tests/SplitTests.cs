/*
 * Runs the split action directly on a twelve-row table and checks the results: sheets added to the
 * current workbook, one new saved workbook, or one file per key. It also covers sheet naming,
 * refusals, prompts and stopping. NewHost builds the sheet, Split fills the action's source
 * settings, and Run performs the split. Expected and Rows turn the wanted cells and the produced
 * cells into text arrays that are compared directly. Each test gets its own temporary folder, and
 * the stored prompt flag is reset around every test.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.AddIns.Common;
using AddinExpress.AddIns.XL;
using AddinExpress.AddIns.xlSplitTableWizard;
using AddinExpress.AddIns.xlSplitTableWizard.Actions;
using AddinExpress.AddIns.xlSplitTableWizard.Classes;
using AddinExpress.AddIns.xlSplitTableWizard.Localization;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace xlSplitTableWizard.Tests
{
    /// <summary>ActionProcess.Run with SourceSSR set as the wizard sets it, on the module connected by the host.</summary>
    public class SplitTests : IDisposable
    {
        /// <summary>
        /// Data row i takes Regions[i % 3], so rows 1, 2 and 3 are South, East and North, and the
        /// pattern repeats.
        /// </summary>
        static readonly string[] Regions = { "North", "South", "East" };
        /// <summary>
        /// The header is on sheet row 1, so data row i is on sheet row i + 1. Row 5 is data row 4,
        /// and 4 % 3 = 1 gives South.
        /// </summary>
        const int HiddenRow = 5; // sheet row of data row 4 (South)
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets a fresh folder, which
        /// Dispose deletes with its contents.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "split-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Set by AfterFinish; it stays null when the action never reports its end, as when the run
        /// is cancelled at a prompt.
        /// </summary>
        bool? success;

        public SplitTests()
        {
            Directory.CreateDirectory(dir);
            // The flag outlives this object, since a new adxRegistry reads back what an earlier
            // one wrote, so it is cleared before and after each test; the more-than-ten test needs
            // it false to see its prompt.
            new adxRegistry().NeedToShow = false;
        }

        public void Dispose()
        {
            new adxRegistry().NeedToShow = false;
            Directory.Delete(dir, true);
        }

        /// <summary>Header row and a dozen rows keyed North/South/East in column A; sheet row 5 hidden.</summary>
        static Host NewHost(int keys = 3)
        {
            var rows = new object[13][];
            rows[0] = new object[] { "Region", "Item", "Amount" };
            for (int i = 1; i <= 12; i++)
                rows[i] = new object[] { keys == 3 ? Regions[i % 3] : "K" + (i % keys), "i" + i, i };
            var host = new Host(rows);
            if (keys == 3)
                ((Excel.Range)host.Sheet.Rows[HiddenRow]).EntireRow.Hidden = true;
            return host;
        }

        /// <summary>The visible rows of one key, as text, header first.</summary>
        static string[][] Expected(string key) =>
            new[] { new[] { "Region", "Item", "Amount" } }.Concat(Enumerable.Range(1, 12)
                .Where(i => Regions[i % 3] == key && i + 1 != HiddenRow)
                .Select(i => new[] { key, "i" + i, i.ToString() })).ToArray();

        static string[][] Rows(Excel.Worksheet ws)
        {
            // Value2 of a multi-cell range is a two-dimensional array whose bounds are read, not
            // assumed, and the invariant-culture conversion turns an empty cell into "" and a
            // number such as 7 into "7", matching Expected.
            var v = (object[,])ws.UsedRange.Value2;
            return Enumerable.Range(v.GetLowerBound(0), v.GetLength(0)).Select(r => Enumerable.Range(v.GetLowerBound(1), v.GetLength(1))
                .Select(c => Convert.ToString(v[r, c], CultureInfo.InvariantCulture)).ToArray()).ToArray();
        }

        static string[] Names(Excel.Workbook wb) => wb.Worksheets.Cast<Excel.Worksheet>().Select(s => s.Name).ToArray();

        ActionProcess Split(Host host, ResultMode to, string folder = null, Action<SourceRange> more = null, IProgressControl progress = null)
        {
            var ap = new ActionProcess(new AppOptions()) { ProgressIndicator = progress ?? new ProgressBarInterfaceAdapter(new ProgressBar()) };
            ap.AfterFinish += (sender, ok) => success = ok;
            var s = ap.SourceSSR;
            s.RangeSheet = host.Sheet;
            // The host leaves A1 selected; that single cell grows to its table or current region,
            // and the sheet-qualified address of the result, in the user's reference style, is
            // parsed back into the base range.
            s.RangeAddress = adxRangeUtils.GetLocalAddress(adxRangeUtils.AutoExpandRange_ColumnAssistant((Excel.Range)host.Excel.Selection));
            s.SetBaseRange(adxRangeUtils.RangeByAddressLocal(s.RangeAddress));
            // The first column, Region, becomes the only key column; it is both flagged and added
            // to KeyColumns.
            var key = s.RangeColumns[0];
            key.IsKeyColumn = true;
            s.RangeColumns.KeyColumns.Add(key);
            s.SplitTo = to;
            s.FolderToSave = folder;
            s.HeaderCopy = true;
            // The header address is read only after SetBaseRange has set the range it belongs to.
            s.HeaderRangeAddress = adxRangeUtils.GetLocalAddress(s.HeaderRange);
            s.NameNewWorksheet = 0;
            ap.Options.CopyFormats = true;
            more?.Invoke(s);
            adxWorksheetUtils.Activate(s.RangeSheet);
            ap.Options.Save();
            // Cleared last, so only the coming Run can set it.
            success = null;
            return ap;
        }

        [Fact]
        public void CurrentWorkbookGetsASheetPerKeyWithHeaderAndVisibleRowsAndNoHelperSheet()
        {
            using (var host = NewHost())
            {
                var ap = Split(host, ResultMode.CurrentWorkbook);
                // Run returns false here while AfterFinish reports success.
                Assert.False(ap.Run());
                Assert.True(success);
                var wb = host.Excel.ActiveWorkbook;
                // A helper sheet name was produced, yet the sheet list below holds only the source
                // and the three key sheets, so the helper sheet was removed.
                Assert.False(string.IsNullOrEmpty(ap.NewFormatWorksheetName));
                Assert.Equal(new[] { "Sheet1", "South", "North", "East" }, Names(wb));
                foreach (var key in Regions)
                    Assert.Equal(Expected(key), Rows((Excel.Worksheet)wb.Worksheets[key]));
                Assert.Contains("3", ap.GetFinalMessage());
            }
        }

        [Fact]
        public void NewWorkbookIsSavedAtThePathWithASheetPerKey()
        {
            using (var host = NewHost())
            {
                var ap = Split(host, ResultMode.NewWorkbook, dir + "\\Result.xlsx");
                Assert.False(ap.Run());
                Assert.True(success);
                Assert.Equal("Result.xlsx", ap.ActionResult.NewWorkbookName);
                Assert.Equal("Result.xlsx", host.Excel.ActiveWorkbook.Name);
                // The result is closed without saving and reopened from disk, so the checks read
                // the saved file.
                host.Excel.ActiveWorkbook.Close(false);
                string file = Path.Combine(dir, "Result.xlsx");
                Assert.True(File.Exists(file));
                var back = host.Excel.Workbooks.Open(file);
                Assert.Equal(Regions.OrderBy(k => k), Names(back).OrderBy(k => k));
                foreach (var key in Regions)
                    Assert.Equal(Expected(key), Rows((Excel.Worksheet)back.Worksheets[key]));
            }
        }

        [Fact]
        public void MultipleWorkbooksWritesOneFilePerKeyAndCountsThem()
        {
            using (var host = NewHost())
            {
                var ap = Split(host, ResultMode.MultipleWorkbooks, dir + "\\");
                Assert.False(ap.Run());
                Assert.True(success);
                // Only the source workbook is still open, so each result workbook was closed once
                // written.
                Assert.Single(host.Excel.Workbooks.Cast<Excel.Workbook>());
                Assert.Equal(Regions.Select(k => k + ".xlsx").OrderBy(f => f), Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(f => f));
                foreach (var key in Regions)
                {
                    var back = host.Excel.Workbooks.Open(Path.Combine(dir, key + ".xlsx"));
                    Assert.Equal(Expected(key), Rows((Excel.Worksheet)back.Worksheets[1]));
                    back.Close(false);
                }
                Assert.Equal(string.Format(messages.msgFinalWorkBookCount, 3), ap.GetFinalMessage());
            }
        }

        [Fact]
        public void OnExcelBefore2003TheCountsArePublishedAndTheCultureComesBack()
        {
            using (var host = NewHost())
            {
                var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                // The version is set below 2003's and the UI language is changed; after Run the
                // thread culture must equal the one saved above.
                host.Excel.Version = "10.0";
                host.Excel.LanguageSettings.UILanguage = 1036;
                var ap = Split(host, ResultMode.CurrentWorkbook);
                ap.Run();
                Assert.Equal(culture, System.Threading.Thread.CurrentThread.CurrentCulture);
                Assert.Equal(string.Format(messages.msgFinalWorkSheetCount, 3), ap.GetFinalMessage());
            }
        }

        [Fact]
        public void MoreThanTenGroupsAsksAndTheDontShowAgainBoxIsStored()
        {
            using (var host = NewHost(keys: 11))
            {
                var wb = host.Excel.ActiveWorkbook;
                host.Answer = info => DialogResult.Cancel;
                // Cancelling the prompt makes Run return true, shows exactly one message and
                // raises no AfterFinish, so no sheet is added.
                Assert.True(Split(host, ResultMode.CurrentWorkbook).Run());
                var prompt = Messages.Shown.Single();
                Assert.Equal(messages.msgToCreateMoreWorksheets, prompt.Text);
                Assert.Equal(ui.checkCaption, prompt.CheckCaption);
                Assert.Null(success);
                Assert.Single(Names(wb));
                Assert.False(new adxRegistry().NeedToShow);

                // Ticking the box and answering OK stores the flag and adds the eleven sheets: 1 +
                // 11 = 12.
                host.Answer = info => { info.Checked = true; return DialogResult.OK; };
                Assert.False(Split(host, ResultMode.CurrentWorkbook).Run());
                Assert.True(new adxRegistry().NeedToShow);
                Assert.Equal(12, Names(wb).Length);

                Messages.Shown.Clear();
                // With the flag stored the prompt is skipped, and eleven more sheets follow: 12 +
                // 11 = 23.
                Assert.False(Split(host, ResultMode.CurrentWorkbook).Run());
                Assert.Empty(host.Texts);
                Assert.Equal(23, Names(wb).Length);
            }
        }

        [Fact]
        public void HiddenColumnsAreRefusedAndNothingIsWritten()
        {
            using (var host = NewHost())
            {
                ((Excel.Range)host.Sheet.Columns[2]).EntireColumn.Hidden = true;
                // Hiding column B inside the range stops the run with that one warning before any
                // sheet is added.
                Split(host, ResultMode.CurrentWorkbook).Run();
                Assert.Equal(new[] { messages.RangeContainsHiddenColumns }, host.Texts);
                Assert.Equal(new[] { "Sheet1" }, Names(host.Excel.ActiveWorkbook));
            }
        }

        [Fact]
        public void SheetNamesTakePrefixSuffixReplaceForbiddenCharsAndNumberClashes()
        {
            using (var host = NewHost())
            {
                ((Excel.Range)host.Sheet.Cells[2, 1]).Value2 = "S/W:1";
                var wb = host.Excel.ActiveWorkbook;
                var source = host.Sheet;
                ((Excel.Worksheet)wb.Worksheets.Add()).Name = "q-north-z";
                source.Activate();
                Split(host, ResultMode.CurrentWorkbook, more: s =>
                {
                    s.AddBeginName = s.AddEndName = true;
                    s.StringBeginName = "Q-";
                    s.StringEndName = "-Z";
                }).Run();
                // The prefix and suffix wrap each key. The slash and colon become underscores.
                // "Q-North-Z" takes the number 1 because "q-north-z" already exists in another
                // case. Ordinal sorting puts capitals before lowercase letters, and "_" before
                // "o".
                Assert.Equal(new[] { "Q-East-Z", "Q-North-Z1", "Q-S_W_1-Z", "Q-South-Z", "Sheet1", "q-north-z" }, Names(wb).OrderBy(n => n, StringComparer.Ordinal));
                Assert.Equal(new[] { "S/W:1", "i1", "1" }, Rows((Excel.Worksheet)wb.Worksheets["Q-S_W_1-Z"])[1]);
            }
        }

        [Fact]
        public void ExistingFileAsksYesNoCancelAndNoSkipsWhileCancelStops()
        {
            using (var host = NewHost())
            {
                string north = Path.Combine(dir, "North.xlsx");
                File.WriteAllText(north, "old");
                // Answering No skips only this file: the old text stays, and the other two keys
                // are still written.
                host.Answer = info => DialogResult.No;
                Split(host, ResultMode.MultipleWorkbooks, dir + "\\").Run();
                var prompt = Messages.Shown.Single();
                Assert.Equal(MessageBoxButtons.YesNoCancel, prompt.Buttons);
                Assert.Equal(ui.cbApplyToAllFiles, prompt.CheckCaption);
                Assert.Contains("North.xlsx", prompt.Text);
                Assert.Equal("old", File.ReadAllText(north));
                Assert.True(File.Exists(Path.Combine(dir, "East.xlsx")) && File.Exists(Path.Combine(dir, "South.xlsx")));

                string other = Path.Combine(dir, "other");
                Directory.CreateDirectory(other);
                File.WriteAllText(Path.Combine(other, "North.xlsx"), "old");
                // Cancel stops the run. Only East.xlsx is written beside the old North.xlsx, and
                // one workbook is counted, so East is handled before North and South after it. No
                // result workbook is left open.
                host.Answer = info => DialogResult.Cancel;
                var ap = Split(host, ResultMode.MultipleWorkbooks, other + "\\");
                ap.Run();
                Assert.Equal(new[] { "East.xlsx", "North.xlsx" }, Directory.GetFiles(other).Select(Path.GetFileName).OrderBy(f => f));
                Assert.Equal(1, ap.ActionResult.WorkBookCount);
                Assert.Single(host.Excel.Workbooks.Cast<Excel.Workbook>());

                string templates = Path.Combine(dir, "templates");
                Directory.CreateDirectory(templates);
                // With the source saved as a macro-enabled template, the result files take the
                // .xltm extension, so the clash is found on North.xltm.
                host.Excel.ActiveWorkbook.SaveAs(Path.Combine(templates, "Source"), Excel.XlFileFormat.xlOpenXMLTemplateMacroEnabled);
                File.WriteAllText(Path.Combine(templates, "North.xltm"), "old");
                Messages.Shown.Clear();
                host.Answer = info => DialogResult.No;
                Split(host, ResultMode.MultipleWorkbooks, templates + "\\").Run();
                Assert.Contains("North.xltm", Messages.Shown.Single().Text);
                Assert.Equal("old", File.ReadAllText(Path.Combine(templates, "North.xltm")));
            }
        }

        /// <summary>A progress bar whose first step presses Stop.</summary>
        class StopOnStep : IProgressControl
        {
            public ActionProcess Process;
            public int Minimum { get; set; }
            public int Maximum { get; set; }
            public int Position { get; set; }
            public int Step { get; set; }
            /// <summary>
            /// Pressing Stop from inside the first progress step interrupts the run while it is
            /// working.
            /// </summary>
            public void PerformStep() => Process.InterruptSearch();
        }

        [Fact]
        public void StopDuringTheRunEndsItAndReportsFailure()
        {
            using (var host = NewHost())
            {
                var stop = new StopOnStep();
                // Split returns the process before Run is called, so Process is set in time for
                // the first step.
                var ap = stop.Process = Split(host, ResultMode.MultipleWorkbooks, dir + "\\", progress: stop);
                // A stopped run returns false, reports failure through AfterFinish, and leaves no
                // file and no extra workbook open.
                Assert.False(ap.Run());
                Assert.False(success);
                Assert.True(ap.CancelProcessing());
                Assert.Empty(Directory.GetFiles(dir));
                Assert.Single(host.Excel.Workbooks.Cast<Excel.Workbook>());
            }
        }
    }
}
