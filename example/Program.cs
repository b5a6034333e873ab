// Host example: plays the part of Excel and of the add-in framework for the Split Table add-in.
// It opens the stand-in Excel with the workbook named on the command line, connects AddinModule,
// and shows one window standing in for Excel's main window: the ribbon tab's buttons and the
// active sheet's cells.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.AddIns.Common;
using AddinExpress.AddIns.xlSplitTableWizard;
using AddinExpress.MSO;
using Excel = Microsoft.Office.Interop.Excel;

static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: SplitTableHost.exe <workbook.csv|.xlsx>");
            return;
        }
        var excel = new Excel.Application();
        excel.Workbooks.Open(args[0]);
        var module = new AddinModule();

        var window = new Form { Text = "Excel - " + excel.ActiveWorkbook.Name, Size = new Size(800, 500) };
        var ribbon = new ToolStrip { Dock = DockStyle.Top };
        var cells = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };
        window.Controls.Add(cells);
        window.Controls.Add(ribbon);

        window.Load += (s, e) =>
        {
            excel.Hwnd = (int)window.Handle;
            module.ConnectToHost(excel);
            foreach (var tab in module.GetContainer().Components.OfType<ADXRibbonTab>())
            {
                ribbon.Items.Add(new ToolStripLabel(tab.Caption + ":"));
                foreach (var button in module.GetContainer().Components.OfType<ADXRibbonButton>())
                {
                    var item = new ToolStripButton(button.Caption) { ToolTipText = button.ScreenTip };
                    item.Click += (o, a) => { button.PerformClick(); ShowSheet(excel, cells); };
                    ribbon.Items.Add(item);
                }
            }
            ShowSheet(excel, cells);
        };
        window.Shown += (s, e) => ((IMainModule)module).GetEvents().RaiseWorkbookActivate(excel.ActiveWorkbook);
        window.FormClosed += (s, e) => module.DisconnectFromHost();
        Application.Run(window);
    }

    /// <summary>Shows the values of the active sheet's used cells, one grid row a sheet row.</summary>
    static void ShowSheet(Excel._Application excel, DataGridView grid)
    {
        var sheet = excel.ActiveSheet as Excel.Worksheet;
        grid.Rows.Clear();
        grid.Columns.Clear();
        var values = sheet?.UsedRange.Value2 as object[,];
        if (values == null)
            return;
        for (int c = 1; c <= values.GetLength(1); c++)
            grid.Columns.Add("c" + c, AddinExpress.AddIns.XL.adxRangeUtils.ColumnNumberToName(c));
        for (int r = 1; r <= values.GetLength(0); r++)
            grid.Rows.Add(Enumerable.Range(1, values.GetLength(1)).Select(c => values[r, c]).ToArray());
        grid.TopLeftHeaderCell.Value = sheet.Name;
    }
}
