// Stand-in for the maker's tool window base (AddinExpress.AddIns.Windows.FloatingForm): a Form that can snap to the screen edges and lets the user pick a range in Excel through its SelectionManager.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AddinExpress.AddIns.Windows
{
    public class FloatingForm : Form
    {
        private bool flat;

        public FloatingForm()
        {
            SelectionManager = new RangeSelectionManager();
        }

        public RangeSelectionManager SelectionManager { get; }

        // Snaps the form to a working-area edge when moved within a few pixels of it.
        public bool EnableDock { get; set; } = true;

        // A flat form has a single-line fixed border instead of the sizable frame.
        public bool Flat
        {
            get { return flat; }
            set
            {
                flat = value;
                FormBorderStyle = value ? FormBorderStyle.FixedSingle : FormBorderStyle.Sizable;
            }
        }

        // Modal show; with no owner and centerOnScreen the form opens in the middle of the screen.
        public DialogResult ShowDialog(IWin32Window owner, bool centerOnScreen)
        {
            if (owner == null && centerOnScreen)
            {
                StartPosition = FormStartPosition.CenterScreen;
            }
            return owner == null ? ShowDialog() : ShowDialog(owner);
        }

        protected override void OnMove(EventArgs e)
        {
            base.OnMove(e);
            if (!EnableDock || WindowState != FormWindowState.Normal)
            {
                return;
            }
            Rectangle area = Screen.FromControl(this).WorkingArea;
            int snap = 12, x = Left, y = Top;
            if (Math.Abs(x - area.Left) < snap) x = area.Left;
            if (Math.Abs(area.Right - Right) < snap) x = area.Right - Width;
            if (Math.Abs(y - area.Top) < snap) y = area.Top;
            if (Math.Abs(area.Bottom - Bottom) < snap) y = area.Bottom - Height;
            if (x != Left || y != Top)
            {
                Location = new Point(x, y);
            }
        }

        // Lets the user take a range from Excel while the form is open: ShowRangeDialog asks for Excel's
        // range prompt, ShowSelection hands back the picked address or a cancel.
        public class RangeSelectionManager
        {
            public bool Enabled { get; set; }

            public event Action ShowRangeDialog;
            public event Action<string, bool> ShowSelection;
        }
    }
}
