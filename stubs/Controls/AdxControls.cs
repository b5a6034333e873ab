// Stand-in for the maker's themed WinForms controls (AddinExpress.AddIns.AdxControls): thin subclasses of the standard controls.
using System;
using System.Drawing;
using System.Windows.Forms;
using AddinExpress.AddIns.Templates;

namespace AddinExpress.AddIns.AdxControls
{
    public enum ButtonType { Regular, Primary, Edit }

    public enum LabelType { Regular, Header, Hint }

    public enum PanelType { Content, Header, Bottom }

    public enum TextBoxErrorMode { None, Warning, Error }

    public enum TabType { Standard, Flat }

    public enum TableEditorBehavior { Default, EditOnClick, ReadOnly }

    public enum TableColumnType { Text, CheckBox, ComboBox }

    public class Button : System.Windows.Forms.Button
    {
        private ButtonType buttonType;
        private int badge = -1;
        private bool withArrow;

        public ButtonType ButtonType
        {
            get { return buttonType; }
            set
            {
                buttonType = value;
                if (value == ButtonType.Primary)
                {
                    Font = new Font(Font, FontStyle.Bold);
                }
                else if (value == ButtonType.Edit)
                {
                    // Edit buttons sit inside a text box: flat, and a click leaves the focus in the box.
                    FlatStyle = FlatStyle.Flat;
                    FlatAppearance.BorderSize = 0;
                    TabStop = false;
                    SetStyle(ControlStyles.Selectable, false);
                }
            }
        }

        // A number shown in a small circle at the top-right corner; negative hides it.
        public int Badge
        {
            get { return badge; }
            set { badge = value; Invalidate(); }
        }

        // Draws a drop-down arrow at the right edge.
        public bool WithArrow
        {
            get { return withArrow; }
            set { withArrow = value; Invalidate(); }
        }

        // The base PerformClick needs a selectable button; an Edit button clicks all the same.
        public new void PerformClick()
        {
            if (buttonType == ButtonType.Edit)
            {
                if (Enabled && Visible)
                {
                    OnClick(EventArgs.Empty);
                }
            }
            else
            {
                base.PerformClick();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (withArrow)
            {
                int x = Width - 12, y = Height / 2 - 1;
                e.Graphics.FillPolygon(Brushes.Black, new[] { new Point(x, y), new Point(x + 6, y), new Point(x + 3, y + 3) });
            }
            if (badge >= 0)
            {
                Rectangle r = new Rectangle(Width - 14, 0, 14, 14);
                e.Graphics.FillEllipse(Brushes.Firebrick, r);
                using (Font font = new Font(Font.FontFamily, 6.5f))
                {
                    TextRenderer.DrawText(e.Graphics, badge.ToString(), font, r, Color.White,
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
                }
            }
        }
    }

    public class CheckBox : System.Windows.Forms.CheckBox
    {
        public bool UseDefaultStyle { get; set; } = true;
    }

    public class RadioButton : System.Windows.Forms.RadioButton
    {
        public bool UseDefaultStyle { get; set; } = true;
    }

    public class Label : System.Windows.Forms.Label
    {
        private AutoSizeMode autoSizeMode = AutoSizeMode.GrowOnly;
        private LabelType labelType;

        // GrowAndShrink sizes a label that is not AutoSize to its text.
        public AutoSizeMode AutoSizeMode
        {
            get { return autoSizeMode; }
            set { autoSizeMode = value; FitText(); }
        }

        public LabelType LabelType
        {
            get { return labelType; }
            set
            {
                labelType = value;
                if (value == LabelType.Header)
                {
                    Font = new Font(Font.FontFamily, 11f, FontStyle.Bold);
                }
                else if (value == LabelType.Hint)
                {
                    ForeColor = SystemColors.GrayText;
                }
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            FitText();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            FitText();
        }

        private void FitText()
        {
            if (autoSizeMode == AutoSizeMode.GrowAndShrink && !AutoSize)
            {
                Size = TextRenderer.MeasureText(Text, Font) + Padding.Size;
            }
        }
    }

    // The form's bottom strip holding the navigation buttons; the Show* switches keep the designer's settings.
    public class BottomPanel : Panel
    {
        public int AdditionalLeftIndent { get; set; }
        public bool AutoCheckThreatInfo { get; set; }
        public bool NeverShowActivateButton { get; set; }
        public bool ShowAboutButton { get; set; }
        public bool ShowActivateButton { get; set; }
        public bool ShowBarMenu { get; set; }
        public bool ShowCollectionHelp { get; set; }
        public bool ShowHelpButton { get; set; }
        public bool ShowHomeButton { get; set; }
        public bool ShowLogoButton { get; set; }
        public bool ShowNoticeButton { get; set; }
        public bool ShowOptionsButton { get; set; }
        public bool ShowSupportButton { get; set; }
        public AdxThreadInfoProperties ThreadInfoProperties { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, 0, Width, 0);
        }
    }
}
