namespace MelnoNo.UpdateClient {
    partial class UpdateForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateForm));
            this.m_lblStatus = new System.Windows.Forms.Label();
            this.m_lblProductInfo = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_btnProxy = new System.Windows.Forms.Button();
            this.m_lblDays = new System.Windows.Forms.Label();
            this.m_lblSearch = new System.Windows.Forms.Label();
            this.m_udInterval = new System.Windows.Forms.NumericUpDown();
            this.m_checkAuto = new System.Windows.Forms.CheckBox();
            this.m_lblLink = new System.Windows.Forms.LinkLabel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.m_lblLastUpdate = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_btnSearch = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_udInterval)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_lblStatus
            // 
            this.m_lblStatus.AccessibleDescription = null;
            this.m_lblStatus.AccessibleName = null;
            resources.ApplyResources(this.m_lblStatus, "m_lblStatus");
            this.m_lblStatus.AutoEllipsis = true;
            this.m_lblStatus.Font = null;
            this.m_lblStatus.Name = "m_lblStatus";
            // 
            // m_lblProductInfo
            // 
            this.m_lblProductInfo.AccessibleDescription = null;
            this.m_lblProductInfo.AccessibleName = null;
            resources.ApplyResources(this.m_lblProductInfo, "m_lblProductInfo");
            this.m_lblProductInfo.Font = null;
            this.m_lblProductInfo.Name = "m_lblProductInfo";
            // 
            // groupBox1
            // 
            this.groupBox1.AccessibleDescription = null;
            this.groupBox1.AccessibleName = null;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.BackgroundImage = null;
            this.groupBox1.Controls.Add(this.m_btnProxy);
            this.groupBox1.Controls.Add(this.m_lblDays);
            this.groupBox1.Controls.Add(this.m_lblSearch);
            this.groupBox1.Controls.Add(this.m_udInterval);
            this.groupBox1.Controls.Add(this.m_checkAuto);
            this.groupBox1.Font = null;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // m_btnProxy
            // 
            this.m_btnProxy.AccessibleDescription = null;
            this.m_btnProxy.AccessibleName = null;
            resources.ApplyResources(this.m_btnProxy, "m_btnProxy");
            this.m_btnProxy.BackgroundImage = null;
            this.m_btnProxy.Font = null;
            this.m_btnProxy.Name = "m_btnProxy";
            this.m_btnProxy.UseVisualStyleBackColor = true;
            this.m_btnProxy.Click += new System.EventHandler(this.OnProxyBtnClick);
            // 
            // m_lblDays
            // 
            this.m_lblDays.AccessibleDescription = null;
            this.m_lblDays.AccessibleName = null;
            resources.ApplyResources(this.m_lblDays, "m_lblDays");
            this.m_lblDays.Font = null;
            this.m_lblDays.Name = "m_lblDays";
            // 
            // m_lblSearch
            // 
            this.m_lblSearch.AccessibleDescription = null;
            this.m_lblSearch.AccessibleName = null;
            resources.ApplyResources(this.m_lblSearch, "m_lblSearch");
            this.m_lblSearch.Font = null;
            this.m_lblSearch.Name = "m_lblSearch";
            // 
            // m_udInterval
            // 
            this.m_udInterval.AccessibleDescription = null;
            this.m_udInterval.AccessibleName = null;
            resources.ApplyResources(this.m_udInterval, "m_udInterval");
            this.m_udInterval.Font = null;
            this.m_udInterval.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.m_udInterval.Name = "m_udInterval";
            this.m_udInterval.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // m_checkAuto
            // 
            this.m_checkAuto.AccessibleDescription = null;
            this.m_checkAuto.AccessibleName = null;
            resources.ApplyResources(this.m_checkAuto, "m_checkAuto");
            this.m_checkAuto.BackgroundImage = null;
            this.m_checkAuto.Checked = true;
            this.m_checkAuto.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_checkAuto.Font = null;
            this.m_checkAuto.Name = "m_checkAuto";
            this.m_checkAuto.UseVisualStyleBackColor = true;
            this.m_checkAuto.CheckedChanged += new System.EventHandler(this.OnAutoUpdateCheckChanged);
            // 
            // m_lblLink
            // 
            this.m_lblLink.AccessibleDescription = null;
            this.m_lblLink.AccessibleName = null;
            resources.ApplyResources(this.m_lblLink, "m_lblLink");
            this.m_lblLink.Font = null;
            this.m_lblLink.Name = "m_lblLink";
            this.m_lblLink.TabStop = true;
            this.m_lblLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnDownloadLinkClicked);
            // 
            // groupBox2
            // 
            this.groupBox2.AccessibleDescription = null;
            this.groupBox2.AccessibleName = null;
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.BackgroundImage = null;
            this.groupBox2.Controls.Add(this.m_lblLastUpdate);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.m_lblStatus);
            this.groupBox2.Controls.Add(this.m_lblLink);
            this.groupBox2.Controls.Add(this.m_btnSearch);
            this.groupBox2.Controls.Add(this.m_lblProductInfo);
            this.groupBox2.Font = null;
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // m_lblLastUpdate
            // 
            this.m_lblLastUpdate.AccessibleDescription = null;
            this.m_lblLastUpdate.AccessibleName = null;
            resources.ApplyResources(this.m_lblLastUpdate, "m_lblLastUpdate");
            this.m_lblLastUpdate.Font = null;
            this.m_lblLastUpdate.Name = "m_lblLastUpdate";
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // m_btnSearch
            // 
            this.m_btnSearch.AccessibleDescription = null;
            this.m_btnSearch.AccessibleName = null;
            resources.ApplyResources(this.m_btnSearch, "m_btnSearch");
            this.m_btnSearch.BackgroundImage = null;
            this.m_btnSearch.Font = null;
            this.m_btnSearch.Name = "m_btnSearch";
            this.m_btnSearch.UseVisualStyleBackColor = true;
            this.m_btnSearch.Click += new System.EventHandler(this.OnSearchBtnClick);
            // 
            // UpdateForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdateForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnFormClosed);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_udInterval)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label m_lblStatus;
        private System.Windows.Forms.Label m_lblProductInfo;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label m_lblDays;
        private System.Windows.Forms.Label m_lblSearch;
        private System.Windows.Forms.NumericUpDown m_udInterval;
        private System.Windows.Forms.CheckBox m_checkAuto;
        private System.Windows.Forms.LinkLabel m_lblLink;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button m_btnSearch;
        private System.Windows.Forms.Label m_lblLastUpdate;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button m_btnProxy;
    }
}
