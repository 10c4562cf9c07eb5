using System;
using System.Drawing;
using System.Windows.Forms;

namespace MelnoNo.Shared.Common_Forms
{
    /// <summary>
    /// Message box in the look of the other dialogs: title and icon in the header, the text below
    /// and one button per possible answer, the first of them the default.
    /// </summary>
    public class TemplateMessageBox : TemplateDialogForm
    {
        public TemplateMessageBox(string strTitle, string strText, Icon icon, MessageBoxButtons buttons)
        {
            int iHeader = 0;
            foreach (Control ctrl in Controls)
                iHeader = Math.Max(iHeader, ctrl.Bottom);

            FlowLayoutPanel pnlButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(6) };
            DialogResult[] results = GetResults(buttons);
            for (int i = results.Length - 1; i >= 0; i--)
            {
                Button btn = new Button { Text = results[i].ToString(), DialogResult = results[i] };
                // A DialogResult closes a modal box only: shown modeless, the answer closes it.
                btn.Click += (s, e) => { if (!Modal) Close(); };
                pnlButtons.Controls.Add(btn);
                if (i == 0)
                    AcceptButton = btn;
                if (i == results.Length - 1)
                    CancelButton = btn;
            }
            Label lblText = new Label { Text = strText, Dock = DockStyle.Fill, Padding = new Padding(12) };
            Controls.Add(pnlButtons);
            pnlButtons.BringToFront();
            Controls.Add(lblText);
            lblText.BringToFront();

            Size sizeText = TextRenderer.MeasureText(strText ?? "", Font, new Size(ClientSize.Width - 30, 0), TextFormatFlags.WordBreak);
            ClientSize = new Size(ClientSize.Width, iHeader + sizeText.Height + 24 + pnlButtons.Height);
            Text = strTitle;
            Icon = icon;
            StartPosition = FormStartPosition.CenterParent;
        }

        private static DialogResult[] GetResults(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel: return new[] { DialogResult.OK, DialogResult.Cancel };
                case MessageBoxButtons.AbortRetryIgnore: return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
                case MessageBoxButtons.YesNoCancel: return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                case MessageBoxButtons.YesNo: return new[] { DialogResult.Yes, DialogResult.No };
                case MessageBoxButtons.RetryCancel: return new[] { DialogResult.Retry, DialogResult.Cancel };
                default: return new[] { DialogResult.OK };
            }
        }

        /// <summary>
        /// Shows the message modally and returns the answer (Cancel if the box is closed otherwise).
        /// </summary>
        public static DialogResult ShowDialog(IWin32Window owner, string strTitle, string strText, Icon icon, MessageBoxButtons buttons)
        {
            using (TemplateMessageBox box = new TemplateMessageBox(strTitle, strText, icon, buttons))
            {
                return box.ShowDialog(owner);
            }
        }

        /// <summary>
        /// Shows the message without waiting for it to be closed.
        /// </summary>
        public static void Show(IWin32Window owner, string strTitle, string strText, Icon icon, MessageBoxButtons buttons)
        {
            new TemplateMessageBox(strTitle, strText, icon, buttons).Show(owner);
        }
    }
}
