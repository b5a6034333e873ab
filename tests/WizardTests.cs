/*
 * Drives the split wizard page by page without a user. Open builds and shows the wizard, and Next
 * and Back change the tab index, which runs the page checks: a page that fails them keeps its
 * index. Field reads the wizard's private controls by name. The tests check what each page shows,
 * which input holds the wizard on its page and with which warning, and that Finish hides the
 * wizard without adding a sheet.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AddinExpress.AddIns.Common;
using AddinExpress.AddIns.xlSplitTableWizard;
using Xunit;
using msg = AddinExpress.AddIns.xlSplitTableWizard.Localization.messages;
using tmsg = AddinExpress.AddIns.Templates.Localization.messages;
using ui = AddinExpress.AddIns.xlSplitTableWizard.Localization.ui;
using Table = AddinExpress.AddIns.AdxControls.Table;
using TextBox = AddinExpress.AddIns.AdxControls.TextBox;
using Button = AddinExpress.AddIns.AdxControls.Button;

namespace xlSplitTableWizard.Tests
{
    /// <summary>The wizard behind the licence gate, built as Execute builds it, paged as Next and Back do.</summary>
    public class WizardTests
    {
        static object[][] Table() => new[]
        {
            new object[] { "Region", "Rep", "Amount" },
            new object[] { "North", "Ann", 1 },
            new object[] { "South", "Bob", 2 },
        };

        static swwWizard Open()
        {
            swwWizard w;
            using (var info = new AdxThreadInfo(Consts.GetThreadInfoProperties()))
                w = new swwWizard(info);
            w.Show();
            // Cleared after Show, so messages raised while opening are not counted.
            Messages.Shown.Clear();
            return w;
        }

        /// <summary>
        /// Reads a private instance field of swwWizard by name; if the field is renamed, GetField
        /// returns null and the call throws.
        /// </summary>
        static T Field<T>(object o, string name) =>
            (T)typeof(swwWizard).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        static int Page(swwWizard w) => w.tabControl.ActiveTabIndex;
        /// <summary>
        /// A page that fails its checks leaves the index unchanged, which the tests read back with
        /// Page.
        /// </summary>
        static void Next(swwWizard w) => w.tabControl.ActiveTabIndex = Page(w) + 1;
        static void Back(swwWizard w) => w.tabControl.ActiveTabIndex = Page(w) - 1;
        static string Text(swwWizard w, string control) => Field<Control>(w, control).Text;
        /// <summary>
        /// SubItems[0] holds each column's name and SubItems[1] its first data value.
        /// </summary>
        static string[] Column(swwWizard w, int i) => Field<Table>(w, "table").Nodes.Select(n => n.SubItems[i].Text).ToArray();

        [Fact]
        public void PagesLeadFromTheTableToTheFinishSummary()
        {
            using (var host = new Host(Table()))
            using (var w = Open())
            {
                Assert.Equal("Split Table", w.Text);
                Assert.Equal(ui.rgSplitTo1, Text(w, "radioCurrentWB"));
                Assert.Equal(ui.headerToolTipStep1Caption, Field<AddinExpress.AddIns.Templates.CustomControls.WizardStepControl>(w, "wizardStepControl1").CaptionText);
                Assert.Equal(0, Page(w));
                // A1 was selected, so the range grows to the three-row table.
                Assert.Equal("Sheet1!$A$1:$C$3", Text(w, "textBoxRange"));

                Next(w);
                Assert.Equal(1, Page(w));
                Assert.NotSame(Field<Control>(w, "textBoxRange"), w.ActiveControl);
                Assert.Equal(new[] { "Region", "Rep", "Amount" }, Column(w, 0));
                Assert.Equal(new[] { "North", "Ann", "1" }, Column(w, 1));
                // Checking the Rep node makes it the one key column counted on this page.
                Field<Table>(w, "table").Nodes[1].Checked = true;
                Assert.Equal("1 column selected", Text(w, "labelSelectedCountSSR"));

                Next(w);
                Assert.Equal(2, Page(w));
                Next(w);
                Assert.Equal(3, Page(w));
                Assert.Same(Field<Control>(w, "textBoxActionHeader"), w.ActiveControl);
                var header = Field<Control>(w, "textBoxActionHeader");
                string address = header.Text;
                // An address naming no range keeps Finish on page 3 with one warning and leaves
                // the wizard shown.
                header.Text = "nowhere";
                Field<Button>(w, "buttonFinish").PerformClick();
                Assert.Equal(3, Page(w));
                Assert.True(w.Visible);
                Assert.Equal(new[] { tmsg.WarningSelectValidRange }, host.Texts);

                Messages.Shown.Clear();
                header.Text = address;
                Field<Button>(w, "buttonFinish").PerformClick();
                Assert.Equal(4, Page(w));
                Assert.Empty(host.Texts);
                // Finish moves to the summary page and hides the wizard with DialogResult Cancel,
                // yet adds no sheet.
                Assert.Equal(1, host.Excel.ActiveWorkbook.Worksheets.Count);
                Assert.False(w.Visible);
                Assert.Equal(DialogResult.Cancel, w.DialogResult);
                // The summary shows the data rows without header row 1 and lists Rep as key column
                // 1.
                Assert.Contains("$A$2:$C$3", Text(w, "labelSingleRangeAction"));
                Assert.Equal(" 1. Rep", Text(w, "labelSingleRangeKeyColumns").Trim('\r', '\n'));
            }
        }

        [Theory]
        [InlineData("no data")]
        [InlineData("one row")]
        [InlineData("protected sheet")]
        public void RangePageKeepsAnUnfitRangeWithItsWarning(string trip)
        {
            // "no data" gives an empty sheet, "one row" gives only the header, and the other case
            // gives the whole table.
            var rows = trip == "no data" ? new object[0][] : trip == "one row" ? Table().Take(1).ToArray() : Table();
            using (var host = new Host(rows))
            using (var w = Open())
            {
                // The sheet is protected after the wizard opens, so the check fires on leaving the
                // range page.
                if (trip == "protected sheet")
                    host.Sheet.Protect();
                Next(w);
                Assert.Equal(0, Page(w));
                string expected = trip == "no data" ? tmsg.HasNoData : trip == "one row" ? tmsg.WarningRangeIsNotValid : tmsg.ProtectedSheet;
                Assert.Equal(new[] { expected }, host.Texts);
            }
        }

        [Fact]
        public void KeyColumnsPageNamesColumnsAndWantsOneChecked()
        {
            // A blank header sits between two equal headers.
            using (var host = new Host(new object[] { "Name", null, "Name" }, new object[] { "a", 1, "b" }, new object[] { "c", 2, "d" }))
            using (var w = Open())
            {
                Next(w);
                // Equal names are numbered by occurrence, and the blank header falls back to its
                // column letter.
                Assert.Equal(new[] { "(1) Name", "Column B", "(2) Name" }, Column(w, 0));
                Next(w);
                // Leaving with no key column checked keeps page 1 and warns.
                Assert.Equal(1, Page(w));
                Assert.Equal(new[] { msg.msgWarningNoKeyColumnsSelect }, host.Texts);

                // Without a header row, names come from the column letters and row 1 becomes the
                // first data row; the blank cell shows as "".
                Field<CheckBox>(w, "checkBoxDataRangeHasHeader").Checked = false;
                Assert.Equal(new[] { "Column A", "Column B", "Column C" }, Column(w, 0));
                Assert.Equal(new[] { "Name", "", "Name" }, Column(w, 1));
            }
        }

        [Fact]
        public void ARangeOnRow1AfterOneBelowItsHeaderTakesItsOwnFirstRowAsHeader()
        {
            using (var host = new Host(Table()))
            using (var w = Open())
            {
                var range = Field<Control>(w, "textBoxRange");
                // The range starts at the North row, which shows as its first data row.
                range.Text = "Sheet1!$A$2:$C$3";
                Next(w);
                Assert.Equal(new[] { "North", "Ann", "1" }, Column(w, 1));
                Back(w);
                range.Text = "Sheet1!$A$1:$C$3";
                Next(w);
                // Back on A1:C3, the columns are worked out anew: row 1 now names them, and North
                // is again the first data row.
                Assert.Equal(new[] { "Region", "Rep", "Amount" }, Column(w, 0));
                Assert.Equal(new[] { "North", "Ann", "1" }, Column(w, 1));
            }
        }

        [Fact]
        public void DestinationPageWantsAFolderAndAsksBeforeReplacingAFile()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "Existing.xlsx"), "");
            using (var host = new Host(Table()))
            using (var w = Open())
            {
                Next(w);
                Field<Table>(w, "table").Nodes[0].Checked = true;
                Next(w);
                // Choosing multiple workbooks with an empty folder box keeps page 2 with the
                // folder error.
                Field<RadioButton>(w, "radioMultipleWB").Checked = true;
                Field<TextBox>(w, "textBoxSaveTo").Text = "";
                Next(w);
                Assert.Equal(2, Page(w));
                Assert.Equal(new[] { msg.FolderPathError }, host.Texts);

                Messages.Shown.Clear();
                // The bare file name below is resolved against DefaultFilePath, and the replace
                // question, asked with OK and Cancel, is answered Cancel.
                host.Excel.DefaultFilePath = dir;
                host.Answer = info => info.Buttons == MessageBoxButtons.OKCancel ? DialogResult.Cancel : DialogResult.OK;
                Field<RadioButton>(w, "radioNewWB").Checked = true;
                Field<TextBox>(w, "textBoxSaveTo").Text = "Existing.xlsx";
                Next(w);
                Assert.Equal(2, Page(w));
                Assert.Equal(new[] { string.Format(msg.msgReplaceFileExistsFormat, Path.Combine(dir, "Existing.xlsx")) }, host.Texts);
                // Cancelling keeps page 2 and leaves the file in place.
                Assert.True(File.Exists(Path.Combine(dir, "Existing.xlsx")));

                // With the source saved as a macro-enabled workbook, a name without an extension
                // gets .xlsm, so the clash is found on Existing.xlsm.
                host.Excel.ActiveWorkbook.SaveAs(Path.Combine(dir, "Source"), Microsoft.Office.Interop.Excel.XlFileFormat.xlOpenXMLWorkbookMacroEnabled);
                File.WriteAllText(Path.Combine(dir, "Existing.xlsm"), "");
                Messages.Shown.Clear();
                Field<TextBox>(w, "textBoxSaveTo").Text = "Existing";
                Next(w);
                Assert.Equal(new[] { string.Format(msg.msgReplaceFileExistsFormat, Path.Combine(dir, "Existing.xlsm")) }, host.Texts);
            }
            // The folder is removed after both the host and the wizard are disposed.
            Directory.Delete(dir, true);
        }

        [Fact]
        public void OptionsPageRejectsCharactersTheDestinationForbids()
        {
            using (var host = new Host(Table()))
            using (var w = Open())
            {
                Next(w);
                Field<Table>(w, "table").Nodes[0].Checked = true;
                Next(w);
                Next(w);
                var prefix = Field<TextBox>(w, "textBoxActionBegin");
                prefix.Text = "a";
                // "a?" is undone to "a"; after "a.", exactly one worksheet-name warning has been
                // shown, and the text still reads "a" later on.
                prefix.Text = "a?";
                Assert.Equal("a", prefix.Text);
                prefix.Text = "a.";
                Assert.Equal(new[] { msg.msgNoCorrectCharacterWS }, host.Texts);

                Back(w);
                // Switching the destination keeps the prefix text.
                Field<RadioButton>(w, "radioMultipleWB").Checked = true;
                Assert.Equal("a", prefix.Text);
                Field<TextBox>(w, "textBoxSaveTo").Text = Path.GetTempPath();
                Next(w);
                Assert.Equal(3, Page(w));
                Messages.Shown.Clear();
                var suffix = Field<TextBox>(w, "textBoxActionEnd");
                // For workbook names "." is refused too: the suffix goes back to empty and the
                // workbook-name warning is shown.
                suffix.Text = "b.";
                Assert.Equal("", suffix.Text);
                Assert.Equal(new[] { msg.msgNoCorrectCharacterWB }, host.Texts);
            }
        }

        [Fact]
        public void F1OpensTheHelpPage()
        {
            using (var host = new Host(Table()))
            using (var w = Open())
            {
                var key = typeof(swwWizard).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance);
                // ProcessCmdKey returns true for F1, taking the key, and the last opened help link
                // is ProductHelpLink filled with "2016".
                Assert.True((bool)key.Invoke(w, new object[] { new Message(), Keys.F1 }));
                Assert.Equal(string.Format(AddinExpress.AddIns.xlSplitTableWizard.Localization.strings.ProductHelpLink, "2016"), AdxHelper.adxHtmlHelp.LastUrl);
            }
        }
    }
}
