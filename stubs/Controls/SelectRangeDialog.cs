// Stand-in for the maker's range picker (AddinExpress.AddIns.XL.SelectRangeDialog): a small modal dialog that takes a range address.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;

namespace AddinExpress.AddIns.XL
{
    public class SelectRangeDialog : Component
    {
        public bool AutoExpandRange { get; set; }
        public bool ExcludeBoundingBlankCells { get; set; }
        public bool ExcludeFilteredHeader { get; set; }
        public bool ExcludeHeaderRow { get; set; }
        public bool HideActiveForm { get; set; }
        public bool IncludeListObjectHeaderRow { get; set; }
        public string Prompt { get; set; } = string.Empty;
        public string Title { get; set; } = string.Empty;

        // The address taken by the last ShowDialog that returned OK.
        public string Address { get; set; } = string.Empty;

        // Opens the dialog on the address of present (none when null).
        public DialogResult ShowDialog(Excel.Range present, IWin32Window owner)
        {
            using (Form form = new Form())
            {
                form.Name = "selectRangeDialogForm";
                form.Text = Title;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.MinimizeBox = form.MaximizeBox = form.ShowInTaskbar = false;
                form.StartPosition = owner == null ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent;
                form.ClientSize = new Size(360, 110);
                System.Windows.Forms.Label prompt = new System.Windows.Forms.Label { Text = Prompt, Location = new Point(12, 12), Size = new Size(336, 18) };
                System.Windows.Forms.TextBox address = new System.Windows.Forms.TextBox
                {
                    Name = "textBoxAddress",
                    Text = present != null ? adxRangeUtils.GetLocalAddress(present) : string.Empty,
                    Location = new Point(12, 36),
                    Width = 336
                };
                System.Windows.Forms.Button ok = new System.Windows.Forms.Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(192, 72), Size = new Size(75, 24) };
                System.Windows.Forms.Button cancel = new System.Windows.Forms.Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(273, 72), Size = new Size(75, 24) };
                form.Controls.AddRange(new Control[] { prompt, address, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                DialogResult result = form.ShowDialog(owner);
                if (result == DialogResult.OK)
                {
                    Address = address.Text.Trim();
                }
                return result;
            }
        }

        // The range at the taken address, null when none was given; an address that does not resolve throws as adxRangeUtils does.
        public Excel.Range GetSelectedRange()
        {
            return string.IsNullOrEmpty(Address) ? null : adxRangeUtils.RangeByAddressLocal(Address);
        }
    }
}
