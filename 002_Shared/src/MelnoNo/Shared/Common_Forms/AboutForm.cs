/*
 * Builds an info dialog in code from docked controls: product text, logo, a link that opens the
 * URL through Process.Start, and an OK button.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace MelnoNo.Shared.Common_Forms
{
    /// <summary>
    /// Info dialog: the logo beside product, version, build, copyright, company and description,
    /// and a link to the product's web site.
    /// </summary>
    public class AboutForm : TemplateDialogForm
    {
        public AboutForm(string strProduct, string strVersion, string strCopyright, string strCompany, string strDescription, int iBuild, Image imgLogo, string strUrl)
        {
            Button btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK };
            FlowLayoutPanel pnlButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(6) };
            pnlButtons.Controls.Add(btnOk);
            LinkLabel lnkUrl = new LinkLabel { Text = strUrl, Dock = DockStyle.Bottom, Height = 24 };
            lnkUrl.LinkClicked += (s, e) => Process.Start(strUrl);
            // A null logo still leaves a 24-pixel strip, and a 100-pixel-wide image gets a
            // 124-pixel column.
            PictureBox pbLogo = new PictureBox { Image = imgLogo, Dock = DockStyle.Left, SizeMode = PictureBoxSizeMode.CenterImage, Width = (imgLogo == null ? 0 : imgLogo.Width) + 24 };
            Label lblInfo = new Label { Dock = DockStyle.Fill, Padding = new Padding(12),
                Text = strProduct + Environment.NewLine + "Version " + strVersion + " (Build " + iBuild + ")" + Environment.NewLine
                       + strCopyright + Environment.NewLine + strCompany + Environment.NewLine + Environment.NewLine + strDescription };
            // Docking is laid out from the back of the z-order forward. Bringing each control to
            // the front in this order docks the button row first, at the very bottom. The logo
            // goes on the left, the link sits above the buttons, and the label fills the rest.
            foreach (Control ctrl in new Control[] { pnlButtons, pbLogo, lnkUrl, lblInfo })
            {
                Controls.Add(ctrl);
                ctrl.BringToFront();
            }
            Text = "About " + strProduct;
            // Enter and Escape both press OK, so the dialog ends with DialogResult.OK either way.
            AcceptButton = CancelButton = btnOk;
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
