namespace MelnoNo.Shared.Common_Forms {
    partial class ChangelogForm : TemplateDialogForm {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // components is only disposed when called from Dispose(), not from a finalizer.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangelogForm));
            this._textNews = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // _textNews
            // 
            this._textNews.AccessibleDescription = null;
            this._textNews.AccessibleName = null;
            resources.ApplyResources(this._textNews, "_textNews");
            this._textNews.BackgroundImage = null;
            this._textNews.Name = "_textNews";
            this._textNews.ReadOnly = true;
            // 
            // ChangelogForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this._textNews);
            this.Font = null;
            this.Name = "ChangelogForm";
            this.Controls.SetChildIndex(this._textNews, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Filled from changelog.txt by the constructor and kept read-only so the user cannot edit
        /// the text.
        /// </summary>
        private System.Windows.Forms.TextBox _textNews;
    }
}
