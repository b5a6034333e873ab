// Stand-in for the maker's wizard template controls (AddinExpress.AddIns.Templates.CustomControls): the step header and the range address box with its range button.
using System;
using System.Drawing;
using System.Windows.Forms;
using AddinExpress.AddIns.AdxControls;
using AddinExpress.AddIns.XL;

namespace AddinExpress.AddIns.Templates.CustomControls
{
    // Header of a wizard page: "Step N of M:" in bold, then the caption; with CaptionToolTipVisible a "?" mark shows CaptionSuperToolTipImage on hover.
    public class WizardStepControl : Control
    {
        private string captionText = string.Empty, stepText = string.Empty;
        private bool captionToolTipVisible;
        private Image captionSuperToolTipImage;
        private ToolTip toolTip;

        public WizardStepControl()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
        }

        public PanelType PanelType { get; set; }

        public string CaptionText
        {
            get { return captionText; }
            set { captionText = value ?? string.Empty; Invalidate(); }
        }

        public string StepText
        {
            get { return stepText; }
            set { stepText = value ?? string.Empty; Invalidate(); }
        }

        public bool CaptionToolTipVisible
        {
            get { return captionToolTipVisible; }
            set { captionToolTipVisible = value; UpdateToolTip(); }
        }

        public Image CaptionSuperToolTipImage
        {
            get { return captionSuperToolTipImage; }
            set { captionSuperToolTipImage = value; UpdateToolTip(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Font bold = new Font(Font.FontFamily, 11f, FontStyle.Bold), regular = new Font(Font.FontFamily, 11f))
            {
                TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding | TextFormatFlags.SingleLine;
                int x = 0;
                if (stepText.Length > 0)
                {
                    TextRenderer.DrawText(e.Graphics, stepText, bold, new Rectangle(0, 0, Width, Height), Color.FromArgb(33, 115, 70), flags);
                    x = TextRenderer.MeasureText(e.Graphics, stepText, bold, Size.Empty, flags).Width + Font.Height / 2;
                }
                TextRenderer.DrawText(e.Graphics, captionText, regular, new Rectangle(x, 0, Width - x, Height), ForeColor, flags | TextFormatFlags.EndEllipsis);
                if (captionToolTipVisible && captionSuperToolTipImage != null)
                {
                    x += TextRenderer.MeasureText(e.Graphics, captionText, regular, Size.Empty, flags).Width + Font.Height / 2;
                    Rectangle mark = new Rectangle(x, (Height - 14) / 2, 14, 14);
                    e.Graphics.DrawEllipse(SystemPens.GrayText, mark);
                    TextRenderer.DrawText(e.Graphics, "?", Font, mark, SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
                }
            }
        }

        private void UpdateToolTip()
        {
            Invalidate();
            if (toolTip == null)
            {
                toolTip = new ToolTip { OwnerDraw = true };
                toolTip.Popup += (s, e) => e.ToolTipSize = captionSuperToolTipImage.Size + new Size(4, 4);
                toolTip.Draw += (s, e) =>
                {
                    e.DrawBackground();
                    e.DrawBorder();
                    e.Graphics.DrawImage(captionSuperToolTipImage, 2, 2, captionSuperToolTipImage.Width, captionSuperToolTipImage.Height);
                };
            }
            toolTip.SetToolTip(this, captionToolTipVisible && captionSuperToolTipImage != null ? captionText : null);
        }
    }

    // A text box for a range address with a button that raises ButtonClick (the caller opens the range dialog).
    // CheckRangeAddress tints an address that does not resolve; SelectRange selects a valid typed address in Excel.
    public class SelectRangeButtonEdit : AdxControls.TextBox
    {
        private static Image rangeImage;

        public SelectRangeButtonEdit()
        {
            AdxControls.Button button = new AdxControls.Button { ButtonType = ButtonType.Edit, Image = RangeImage };
            button.Click += (s, e) => ButtonClick?.Invoke(this, e);
            Buttons.Add(button);
        }

        public event EventHandler ButtonClick;

        public bool CheckRangeAddress { get; set; }
        public string RangeAddress { get; set; } = string.Empty;
        public bool SelectRange { get; set; }

        public void SetValidRangeAddressTextWithoutEvents(string address)
        {
            bool events = EnableEvents;
            EnableEvents = false;
            Text = address;
            EnableEvents = events;
            RangeAddress = address;
            ErrorMode = TextBoxErrorMode.None;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (!EnableEvents || (!CheckRangeAddress && !SelectRange) || string.IsNullOrWhiteSpace(Text))
            {
                return;
            }
            try
            {
                Microsoft.Office.Interop.Excel.Range range = adxRangeUtils.RangeByAddressLocal(Text);
                RangeAddress = Text;
                if (SelectRange && range != null)
                {
                    adxRangeUtils.RangeSelect(range);
                }
            }
            catch (Exception)
            {
                if (CheckRangeAddress)
                {
                    ErrorMode = TextBoxErrorMode.Error;
                }
            }
        }

        // A small sheet grid with a highlighted block, DPI-scaled.
        private static Image RangeImage
        {
            get
            {
                if (rangeImage == null)
                {
                    int c = Math.Max(4, AddinExpress.AddIns.Common.DPIUtils.GetSizeFromDpiInt(4)), s = c * 4;
                    Bitmap b = new Bitmap(s + 1, s + 1);
                    using (Graphics g = Graphics.FromImage(b))
                    {
                        g.FillRectangle(Brushes.White, 0, 0, s, s);
                        g.FillRectangle(new SolidBrush(Color.FromArgb(33, 115, 70)), c, c, 2 * c, 2 * c);
                        for (int i = 0; i <= 4; i++)
                        {
                            g.DrawLine(Pens.Gray, i * c, 0, i * c, s);
                            g.DrawLine(Pens.Gray, 0, i * c, s, i * c);
                        }
                    }
                    rangeImage = b;
                }
                return rangeImage;
            }
        }
    }
}
