// Stand-in for the maker's message boxes (AddinExpress.AddIns.Common.Messages): a small modal form; tests may answer automatically.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace AddinExpress.AddIns.Common
{
    public static class Messages
    {
        /// <summary>One message as shown (or answered automatically).</summary>
        public class Info
        {
            public MessageBoxIcon Kind;
            public string Text;
            public string Caption;
            public MessageBoxButtons Buttons;
            public string CheckCaption;
            /// <summary>State of the check box; an AutoAnswer may change it.</summary>
            public bool Checked;
            public DialogResult Result;
        }

        /// <summary>For tests only: when set, answers each message instead of showing it.</summary>
        public static Func<Info, DialogResult> AutoAnswer;

        /// <summary>Every message shown or answered, oldest first.</summary>
        public static readonly List<Info> Shown = new List<Info>();

        public static DialogResult ShowWarning(Icon icon, string text, string caption) =>
            ShowWarning(null, icon, text, caption);

        public static DialogResult ShowWarning(IWin32Window owner, Icon icon, string text, string caption, MessageBoxButtons buttons = MessageBoxButtons.OK)
        {
            bool check = false;
            return Show(owner, MessageBoxIcon.Warning, icon, text, caption, buttons, null, ref check);
        }

        public static DialogResult ShowInformation(Icon icon, string text, string caption, MessageBoxButtons buttons = MessageBoxButtons.OK) =>
            ShowInformation(null, icon, text, caption, buttons);

        public static DialogResult ShowInformation(IWin32Window owner, Icon icon, string text, string caption, MessageBoxButtons buttons = MessageBoxButtons.OK)
        {
            bool check = false;
            return Show(owner, MessageBoxIcon.Information, icon, text, caption, buttons, null, ref check);
        }

        public static DialogResult ShowInformation(Icon icon, string text, string caption, MessageBoxButtons buttons, string checkCaption, ref bool isChecked) =>
            Show(null, MessageBoxIcon.Information, icon, text, caption, buttons, checkCaption, ref isChecked);

        public static DialogResult ShowError(Icon icon, string text, string caption)
        {
            bool check = false;
            return Show(null, MessageBoxIcon.Error, icon, text, caption, MessageBoxButtons.OK, null, ref check);
        }

        private static DialogResult[] ResultsOf(MessageBoxButtons buttons) => buttons switch
        {
            MessageBoxButtons.OKCancel => new[] { DialogResult.OK, DialogResult.Cancel },
            MessageBoxButtons.AbortRetryIgnore => new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore },
            MessageBoxButtons.YesNoCancel => new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel },
            MessageBoxButtons.YesNo => new[] { DialogResult.Yes, DialogResult.No },
            MessageBoxButtons.RetryCancel => new[] { DialogResult.Retry, DialogResult.Cancel },
            _ => new[] { DialogResult.OK },
        };

        private static DialogResult Show(IWin32Window owner, MessageBoxIcon kind, Icon icon, string text, string caption,
            MessageBoxButtons buttons, string checkCaption, ref bool isChecked)
        {
            var info = new Info { Kind = kind, Text = text, Caption = caption, Buttons = buttons, CheckCaption = checkCaption, Checked = isChecked };
            Shown.Add(info);
            if (AutoAnswer != null)
                info.Result = AutoAnswer(info);
            else
                info.Result = ShowForm(owner, icon, info);
            if (checkCaption != null)
                isChecked = info.Checked;
            return info.Result;
        }

        private static DialogResult ShowForm(IWin32Window owner, Icon icon, Info info)
        {
            using var form = new Form
            {
                Text = info.Caption, FormBorderStyle = FormBorderStyle.FixedDialog, MaximizeBox = false, MinimizeBox = false,
                ShowInTaskbar = false, StartPosition = FormStartPosition.CenterParent, AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink, Padding = new Padding(10),
            };
            var layout = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill };
            Icon shownIcon = icon ?? (info.Kind == MessageBoxIcon.Error ? SystemIcons.Error : info.Kind == MessageBoxIcon.Warning ? SystemIcons.Warning : SystemIcons.Information);
            layout.Controls.Add(new PictureBox { Image = new Icon(shownIcon, 32, 32).ToBitmap(), Size = new Size(32, 32), SizeMode = PictureBoxSizeMode.Zoom }, 0, 0);
            layout.Controls.Add(new Label { Text = info.Text, AutoSize = true, MaximumSize = new Size(420, 0), Margin = new Padding(8, 8, 3, 12) }, 1, 0);
            CheckBox check = null;
            if (info.CheckCaption != null)
            {
                check = new CheckBox { Text = info.CheckCaption, Checked = info.Checked, AutoSize = true };
                layout.Controls.Add(check, 1, 1);
            }
            var buttonRow = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
            DialogResult[] results = ResultsOf(info.Buttons);
            for (int i = results.Length - 1; i >= 0; i--)
            {
                var button = new Button { Text = results[i].ToString(), DialogResult = results[i] };
                buttonRow.Controls.Add(button);
                if (i == 0)
                    form.AcceptButton = button;
                if (results[i] == DialogResult.Cancel || results.Length == 1)
                    form.CancelButton = button;
            }
            layout.Controls.Add(buttonRow, 0, 2);
            layout.SetColumnSpan(buttonRow, 2);
            form.Controls.Add(layout);
            Control ownerControl = owner == null ? null : Control.FromHandle(owner.Handle);
            DialogResult result = form.ShowDialog(ownerControl);
            if (check != null)
                info.Checked = check.Checked;
            return result;
        }
    }
}
