/*
 * A fixed-size dialog base form with a white header holding a title label, a description label and
 * an image; when the form loads it copies its caption, Description property and icon into that
 * header.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MelnoNo.Shared.Common_Forms
{
    public class TemplateDialogForm : Form
    {
        private IContainer components;
        private TableLayoutPanel _tloLayout;
        private PictureBox _pbImage;
        private Panel panel1;
        private Label _lblDescription;
        private Label _lblTitle;

        [DefaultValue(null)]
        [Browsable(true)]
        [Category("Appearance")]
        [Localizable(true)]
        public string Description { get; set; }


        public TemplateDialogForm()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // These are copied only once at load, so later changes to Text or Description do not
            // update the header.
            this._lblTitle.Text = this.Text;
            this._lblDescription.Text = this.Description;

            var tooltip = new ToolTip();
            tooltip.SetToolTip(this._lblDescription,this._lblDescription.Text);


            if (this.Icon != null)
            {
                // ShowIcon is false, so the icon appears here instead of in the title bar.
                this._pbImage.Image = this.Icon.ToBitmap();
            }

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TemplateDialogForm));
            this._tloLayout = new TableLayoutPanel();
            this._pbImage = new PictureBox();
            this.panel1 = new Panel();
            this._lblDescription = new Label();
            this._lblTitle = new Label();
            this._tloLayout.SuspendLayout();
            ((ISupportInitialize)(this._pbImage)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tloLayout
            // 
            this._tloLayout.BackColor = Color.White;
            resources.ApplyResources(this._tloLayout, "_tloLayout");
            this._tloLayout.Controls.Add(this._pbImage, 1, 0);
            this._tloLayout.Controls.Add(this.panel1, 0, 0);
            this._tloLayout.Name = "_tloLayout";
            // 
            // _pbImage
            // 
            resources.ApplyResources(this._pbImage, "_pbImage");
            this._pbImage.Name = "_pbImage";
            this._pbImage.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this._lblDescription);
            this.panel1.Controls.Add(this._lblTitle);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // _lblDescription
            // 
            resources.ApplyResources(this._lblDescription, "_lblDescription");
            this._lblDescription.Name = "_lblDescription";
            // 
            // _lblTitle
            // 
            resources.ApplyResources(this._lblTitle, "_lblTitle");
            this._lblTitle.Name = "_lblTitle";
            // 
            // TemplateDialogForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this._tloLayout);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TemplateDialogForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this._tloLayout.ResumeLayout(false);
            ((ISupportInitialize)(this._pbImage)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
