/*
 * Creates an Excel application with one workbook, fills the first sheet from the given rows,
 * selects A1 and connects the add-in module to it. Every message the add-in shows is answered by
 * the test's Answer delegate. Messages.Shown and Messages.AutoAnswer are static, so the
 * constructor clears the log, Dispose detaches the answer, and the tests run one at a time.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.AddIns.Common;
using AddinExpress.AddIns.xlSplitTableWizard;
using AddinExpress.MSO;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace xlSplitTableWizard.Tests
{
    /// <summary>
    /// Plays the host's part as the host example does: a stand-in Excel with one workbook, and the
    /// add-in connected through the framework stand-in. Messages are answered by the test.
    /// </summary>
    public class Host : IDisposable
    {
        public readonly Excel.Application Excel = new Excel.Application { Hwnd = 1 };
        public readonly AddinModule Module = new AddinModule();
        public Func<Messages.Info, DialogResult> Answer = info => DialogResult.OK;

        public Host(params object[][] rows)
        {
            Messages.Shown.Clear();
            // The lambda reads Answer at each call, so a test can replace Answer after the host is
            // built.
            Messages.AutoAnswer = info => Answer(info);
            var wb = Excel.Workbooks.Add();
            var sheet = (Excel.Worksheet)wb.ActiveSheet;
            // Row and column indexes are zero-based here, while Excel cells are one-based.
            for (int r = 0; r < rows.Length; r++)
                for (int c = 0; c < rows[r].Length; c++)
                    ((Excel.Range)sheet.Cells[r + 1, c + 1]).Value2 = rows[r][c];
            ((Excel.Range)sheet.Cells[1, 1]).Select();
            Module.ConnectToHost(Excel);
        }

        public Excel.Worksheet Sheet => (Excel.Worksheet)Excel.ActiveSheet;

        public ADXRibbonButton Button =>
            Module.GetContainer().Components.OfType<ADXRibbonButton>().Single();

        public string[] Texts => Messages.Shown.Select(m => m.Text).ToArray();

        public void Dispose()
        {
            Module.DisconnectFromHost();
            Messages.AutoAnswer = null;
        }
    }
}
