/*
 * Dialog over the shared ProxySettings instance that shows the stored mode, host and port when
 * built. Only when it is closed with OK does it write the choice back, save it and apply it as the
 * default web proxy.
 */
namespace MelnoNo.Shared
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Dialog that edits the kept proxy choice (ProxySettings); OK stores and applies it.
    /// </summary>
    public class ProxyForm : Form
    {
        private readonly RadioButton m_rbNone;
        private readonly RadioButton m_rbManual;
        private readonly TextBox m_txtHost;
        private readonly NumericUpDown m_udPort;

        public ProxyForm()
        {
            ProxySettings cSettings = ProxySettings.GetInstance();

            // The system option is kept in no field: it counts as chosen when neither of the other
            // two is checked. That is also what OnFormClosed stores if no option starts checked.
            AddRadio("Use the system proxy settings", 12, cSettings.Mode == ProxySettings.ProxyMode.System);
            m_rbNone = AddRadio("No proxy", 36, cSettings.Mode == ProxySettings.ProxyMode.None);
            m_rbManual = AddRadio("Use this proxy:", 60, cSettings.Mode == ProxySettings.ProxyMode.Manual);
            Controls.Add(new Label { Text = "Host:", Location = new Point(30, 90), AutoSize = true });
            m_txtHost = new TextBox { Name = "m_txtHost", Text = cSettings.Host, Location = new Point(70, 87), Width = 140 };
            Controls.Add(new Label { Text = "Port:", Location = new Point(220, 90), AutoSize = true });
            // Initializers run in order, so Minimum and Maximum are set before Value. A stored
            // port outside 1..65535 makes the Value assignment throw ArgumentOutOfRangeException.
            m_udPort = new NumericUpDown { Name = "m_udPort", Minimum = 1, Maximum = 65535, Value = cSettings.Port, Location = new Point(256, 87), Width = 64 };
            Button btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(164, 124) };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(245, 124) };
            Controls.AddRange(new Control[] { m_txtHost, m_udPort, btnOk, btnCancel });

            m_rbManual.CheckedChanged += OnManualCheckedChanged;
            // CheckedChanged fires only on a change, so calling the handler once sets the starting
            // enabled state of host and port.
            OnManualCheckedChanged(this, EventArgs.Empty);

            Text = "Proxy settings";
            ClientSize = new Size(332, 159);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        private RadioButton AddRadio(string strText, int iTop, bool bChecked)
        {
            RadioButton rb = new RadioButton { Text = strText, Location = new Point(12, iTop), AutoSize = true, Checked = bChecked };
            Controls.Add(rb);
            return rb;
        }

        private void OnManualCheckedChanged(object sender, EventArgs e)
        {
            // Also runs when the manual option loses its check because another radio button was
            // picked, which disables the fields again.
            m_txtHost.Enabled = m_udPort.Enabled = m_rbManual.Checked;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (DialogResult != DialogResult.OK)
                return;

            ProxySettings cSettings = ProxySettings.GetInstance();
            cSettings.Mode = m_rbManual.Checked ? ProxySettings.ProxyMode.Manual
                           : m_rbNone.Checked ? ProxySettings.ProxyMode.None : ProxySettings.ProxyMode.System;
            cSettings.Host = m_txtHost.Text.Trim();
            cSettings.Port = (int)m_udPort.Value;
            // Save catches its own errors, so Apply still runs when the file can't be written; the
            // new proxy then takes effect without being stored.
            cSettings.Save();
            cSettings.Apply();
        }
    }
}
