// Stand-in for the maker's text box (AddinExpress.AddIns.AdxControls.TextBox): a WinForms TextBox with edit buttons, a cancellable TextChanging event and an error tint.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace AddinExpress.AddIns.AdxControls
{
    public class TextChangingEventArgs : CancelEventArgs
    {
        public TextChangingEventArgs(string oldText, string newText)
        {
            OldText = oldText;
            NewText = newText;
        }

        public string OldText { get; }
        public string NewText { get; }
    }

    public delegate void TextChangingEventHandler(object sender, TextChangingEventArgs e);

    public class TextBox : System.Windows.Forms.TextBox
    {
        private string acceptedText = string.Empty;
        private bool reverting;
        private TextBoxErrorMode errorMode;
        private bool showButtonsOnlyFocused;
        private ToolTip toolTip;

        public TextBox()
        {
            Buttons = new ButtonCollection(this);
        }

        // Raised before a change (typed or set) is kept; Cancel puts the previous text back.
        public event TextChangingEventHandler TextChanging;

        public ButtonCollection Buttons { get; }
        public bool AllowOnlyNumbers { get; set; }
        public bool AutoResetErrorMode { get; set; }
        public bool EnableEvents { get; set; } = true;
        public bool ErrorFrame { get; set; }
        public string Placeholder { get; set; }
        public bool UseDefaultStyle { get; set; } = true;

        public TextBoxErrorMode ErrorMode
        {
            get { return errorMode; }
            set
            {
                if (errorMode == value)
                {
                    return;
                }
                errorMode = value;
                if (value == TextBoxErrorMode.None)
                {
                    ResetBackColor();
                }
                else
                {
                    BackColor = value == TextBoxErrorMode.Error ? Color.MistyRose : Color.LightYellow;
                }
            }
        }

        public bool ShowButtonsOnlyFocused
        {
            get { return showButtonsOnlyFocused; }
            set { showButtonsOnlyFocused = value; UpdateButtons(); }
        }

        public void SetTooltip(string text)
        {
            if (toolTip == null)
            {
                toolTip = new ToolTip();
            }
            toolTip.SetToolTip(this, text);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (reverting)
            {
                return;
            }
            string newText = Text;
            if (newText == acceptedText)
            {
                return;
            }
            if (EnableEvents)
            {
                TextChangingEventArgs args = new TextChangingEventArgs(acceptedText, newText);
                args.Cancel = AllowOnlyNumbers && !newText.All(char.IsDigit);
                if (!args.Cancel)
                {
                    TextChanging?.Invoke(this, args);
                }
                if (args.Cancel)
                {
                    int caret = Math.Max(0, SelectionStart - (newText.Length - acceptedText.Length));
                    reverting = true;
                    Text = acceptedText;
                    reverting = false;
                    SelectionStart = Math.Min(caret, acceptedText.Length);
                    return;
                }
            }
            acceptedText = newText;
            if (AutoResetErrorMode)
            {
                ErrorMode = TextBoxErrorMode.None;
            }
            if (EnableEvents)
            {
                base.OnTextChanged(e);
            }
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            UpdateButtons();
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            UpdateButtons();
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int size = ClientSize.Height, x = ClientSize.Width;
            for (int i = Buttons.Count - 1; i >= 0; i--)
            {
                x -= size;
                Buttons[i].Bounds = new Rectangle(x, 0, size, size);
            }
        }

        private void UpdateButtons()
        {
            foreach (Button button in Buttons)
            {
                button.Visible = !showButtonsOnlyFocused || ContainsFocus;
            }
        }

        public class ButtonCollection : Collection<Button>
        {
            private readonly TextBox owner;

            internal ButtonCollection(TextBox owner)
            {
                this.owner = owner;
            }

            protected override void InsertItem(int index, Button item)
            {
                base.InsertItem(index, item);
                item.Cursor = Cursors.Default;
                if (!owner.Controls.Contains(item))
                {
                    owner.Controls.Add(item);
                }
                owner.PerformLayout();
            }
        }
    }
}
