namespace MELLAZO.GMLReading
{
    partial class GMLReaderConfigurationForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._textAppearanceTheme = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this._cbRepairCPATextures = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this._cbTerrainTextures = new System.Windows.Forms.CheckBox();
            this._cbSemantic = new System.Windows.Forms.CheckBox();
            this._cbTin = new System.Windows.Forms.CheckBox();
            this._cbBuildings = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this._cbMakeImplicitGeometryExplicit = new System.Windows.Forms.CheckBox();
            this._comboTINCoarse = new System.Windows.Forms.ComboBox();
            this._cbMakeCityFurnitureImplicit = new System.Windows.Forms.CheckBox();
            this._textChangeRes = new System.Windows.Forms.TextBox();
            this._cbMakeVegetationObjectImplicit = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this._rbBreakWithError = new System.Windows.Forms.RadioButton();
            this._rbWarnAndKeep = new System.Windows.Forms.RadioButton();
            this._rbWarnAndOverwrite = new System.Windows.Forms.RadioButton();
            this._checkOptimizeTri = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // _textAppearanceTheme
            // 
            this._textAppearanceTheme.Location = new System.Drawing.Point(105, 19);
            this._textAppearanceTheme.Name = "_textAppearanceTheme";
            this._textAppearanceTheme.Size = new System.Drawing.Size(129, 20);
            this._textAppearanceTheme.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(2, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(97, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Appearance theme";
            // 
            // _cbRepairCPATextures
            // 
            this._cbRepairCPATextures.AutoSize = true;
            this._cbRepairCPATextures.Location = new System.Drawing.Point(6, 45);
            this._cbRepairCPATextures.Name = "_cbRepairCPATextures";
            this._cbRepairCPATextures.Size = new System.Drawing.Size(121, 17);
            this._cbRepairCPATextures.TabIndex = 2;
            this._cbRepairCPATextures.Text = "Repair CPA textures";
            this._cbRepairCPATextures.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this._cbTerrainTextures);
            this.groupBox1.Controls.Add(this._cbSemantic);
            this.groupBox1.Controls.Add(this._cbTin);
            this.groupBox1.Controls.Add(this._cbBuildings);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(109, 112);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Filter";
            // 
            // _cbTerrainTextures
            // 
            this._cbTerrainTextures.AutoSize = true;
            this._cbTerrainTextures.Checked = true;
            this._cbTerrainTextures.CheckState = System.Windows.Forms.CheckState.Checked;
            this._cbTerrainTextures.Location = new System.Drawing.Point(6, 88);
            this._cbTerrainTextures.Name = "_cbTerrainTextures";
            this._cbTerrainTextures.Size = new System.Drawing.Size(99, 17);
            this._cbTerrainTextures.TabIndex = 11;
            this._cbTerrainTextures.Text = "Terrain textures";
            this._cbTerrainTextures.UseVisualStyleBackColor = true;
            // 
            // _cbSemantic
            // 
            this._cbSemantic.AutoSize = true;
            this._cbSemantic.Checked = true;
            this._cbSemantic.CheckState = System.Windows.Forms.CheckState.Checked;
            this._cbSemantic.Location = new System.Drawing.Point(6, 65);
            this._cbSemantic.Name = "_cbSemantic";
            this._cbSemantic.Size = new System.Drawing.Size(70, 17);
            this._cbSemantic.TabIndex = 8;
            this._cbSemantic.Text = "Semantic";
            this._cbSemantic.UseVisualStyleBackColor = true;
            // 
            // _cbTin
            // 
            this._cbTin.AutoSize = true;
            this._cbTin.Checked = true;
            this._cbTin.CheckState = System.Windows.Forms.CheckState.Checked;
            this._cbTin.Location = new System.Drawing.Point(6, 42);
            this._cbTin.Name = "_cbTin";
            this._cbTin.Size = new System.Drawing.Size(44, 17);
            this._cbTin.TabIndex = 7;
            this._cbTin.Text = "TIN";
            this._cbTin.UseVisualStyleBackColor = true;
            // 
            // _cbBuildings
            // 
            this._cbBuildings.AutoSize = true;
            this._cbBuildings.Checked = true;
            this._cbBuildings.CheckState = System.Windows.Forms.CheckState.Checked;
            this._cbBuildings.Location = new System.Drawing.Point(6, 19);
            this._cbBuildings.Name = "_cbBuildings";
            this._cbBuildings.Size = new System.Drawing.Size(68, 17);
            this._cbBuildings.TabIndex = 6;
            this._cbBuildings.Text = "Buildings";
            this._cbBuildings.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this._cbMakeImplicitGeometryExplicit);
            this.groupBox3.Controls.Add(this._comboTINCoarse);
            this.groupBox3.Controls.Add(this._checkOptimizeTri);
            this.groupBox3.Controls.Add(this._cbRepairCPATextures);
            this.groupBox3.Controls.Add(this._cbMakeCityFurnitureImplicit);
            this.groupBox3.Controls.Add(this._textChangeRes);
            this.groupBox3.Controls.Add(this._cbMakeVegetationObjectImplicit);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Controls.Add(this._textAppearanceTheme);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Location = new System.Drawing.Point(12, 130);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(240, 256);
            this.groupBox3.TabIndex = 6;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Misc";
            // 
            // _cbMakeImplicitGeometryExplicit
            // 
            this._cbMakeImplicitGeometryExplicit.AutoSize = true;
            this._cbMakeImplicitGeometryExplicit.Location = new System.Drawing.Point(24, 221);
            this._cbMakeImplicitGeometryExplicit.Name = "_cbMakeImplicitGeometryExplicit";
            this._cbMakeImplicitGeometryExplicit.Size = new System.Drawing.Size(163, 17);
            this._cbMakeImplicitGeometryExplicit.TabIndex = 11;
            this._cbMakeImplicitGeometryExplicit.Text = "MakeImplicitGeometryExplicit";
            this._cbMakeImplicitGeometryExplicit.UseVisualStyleBackColor = true;
            this._cbMakeImplicitGeometryExplicit.CheckedChanged += new System.EventHandler(this._cbMakeImplicitGeometryExplicit_CheckedChanged);
            // 
            // _comboTINCoarse
            // 
            this._comboTINCoarse.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboTINCoarse.FormattingEnabled = true;
            this._comboTINCoarse.Location = new System.Drawing.Point(113, 132);
            this._comboTINCoarse.Name = "_comboTINCoarse";
            this._comboTINCoarse.Size = new System.Drawing.Size(121, 21);
            this._comboTINCoarse.TabIndex = 3;
            // 
            // _cbMakeCityFurnitureImplicit
            // 
            this._cbMakeCityFurnitureImplicit.AutoSize = true;
            this._cbMakeCityFurnitureImplicit.Location = new System.Drawing.Point(24, 198);
            this._cbMakeCityFurnitureImplicit.Name = "_cbMakeCityFurnitureImplicit";
            this._cbMakeCityFurnitureImplicit.Size = new System.Drawing.Size(143, 17);
            this._cbMakeCityFurnitureImplicit.TabIndex = 8;
            this._cbMakeCityFurnitureImplicit.Text = "MakeCityFurnitureImplicit";
            this._cbMakeCityFurnitureImplicit.UseVisualStyleBackColor = true;
            this._cbMakeCityFurnitureImplicit.CheckedChanged += new System.EventHandler(this._cbMakeImplicitGeometryExplicit_CheckedChanged);
            // 
            // _textChangeRes
            // 
            this._textChangeRes.Location = new System.Drawing.Point(171, 95);
            this._textChangeRes.Name = "_textChangeRes";
            this._textChangeRes.Size = new System.Drawing.Size(63, 20);
            this._textChangeRes.TabIndex = 0;
            // 
            // _cbMakeVegetationObjectImplicit
            // 
            this._cbMakeVegetationObjectImplicit.AutoSize = true;
            this._cbMakeVegetationObjectImplicit.Location = new System.Drawing.Point(24, 181);
            this._cbMakeVegetationObjectImplicit.Name = "_cbMakeVegetationObjectImplicit";
            this._cbMakeVegetationObjectImplicit.Size = new System.Drawing.Size(167, 17);
            this._cbMakeVegetationObjectImplicit.TabIndex = 9;
            this._cbMakeVegetationObjectImplicit.Text = "MakeVegetationObjectImplicit";
            this._cbMakeVegetationObjectImplicit.UseVisualStyleBackColor = true;
            this._cbMakeVegetationObjectImplicit.CheckedChanged += new System.EventHandler(this._cbMakeImplicitGeometryExplicit_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(2, 98);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(163, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "ChangeTerrainTextureResolution";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 165);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(111, 13);
            this.label4.TabIndex = 1;
            this.label4.Text = "Explicit/Implicit modes";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 135);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(89, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "TIN coarse mode";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this._rbBreakWithError);
            this.groupBox4.Controls.Add(this._rbWarnAndKeep);
            this.groupBox4.Controls.Add(this._rbWarnAndOverwrite);
            this.groupBox4.Location = new System.Drawing.Point(127, 12);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(125, 112);
            this.groupBox4.TabIndex = 7;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "ID conflict behavior";
            // 
            // _rbBreakWithError
            // 
            this._rbBreakWithError.AutoSize = true;
            this._rbBreakWithError.Location = new System.Drawing.Point(6, 89);
            this._rbBreakWithError.Name = "_rbBreakWithError";
            this._rbBreakWithError.Size = new System.Drawing.Size(99, 17);
            this._rbBreakWithError.TabIndex = 2;
            this._rbBreakWithError.TabStop = true;
            this._rbBreakWithError.Text = "Break with error";
            this._rbBreakWithError.UseVisualStyleBackColor = true;
            // 
            // _rbWarnAndKeep
            // 
            this._rbWarnAndKeep.AutoSize = true;
            this._rbWarnAndKeep.Location = new System.Drawing.Point(6, 54);
            this._rbWarnAndKeep.Name = "_rbWarnAndKeep";
            this._rbWarnAndKeep.Size = new System.Drawing.Size(99, 17);
            this._rbWarnAndKeep.TabIndex = 1;
            this._rbWarnAndKeep.TabStop = true;
            this._rbWarnAndKeep.Text = "Warn and keep";
            this._rbWarnAndKeep.UseVisualStyleBackColor = true;
            // 
            // _rbWarnAndOverwrite
            // 
            this._rbWarnAndOverwrite.AutoSize = true;
            this._rbWarnAndOverwrite.Location = new System.Drawing.Point(6, 19);
            this._rbWarnAndOverwrite.Name = "_rbWarnAndOverwrite";
            this._rbWarnAndOverwrite.Size = new System.Drawing.Size(118, 17);
            this._rbWarnAndOverwrite.TabIndex = 0;
            this._rbWarnAndOverwrite.TabStop = true;
            this._rbWarnAndOverwrite.Text = "Warn and overwrite";
            this._rbWarnAndOverwrite.UseVisualStyleBackColor = true;
            // 
            // _checkOptimizeTri
            // 
            this._checkOptimizeTri.AutoSize = true;
            this._checkOptimizeTri.Checked = true;
            this._checkOptimizeTri.CheckState = System.Windows.Forms.CheckState.Checked;
            this._checkOptimizeTri.Location = new System.Drawing.Point(6, 68);
            this._checkOptimizeTri.Name = "_checkOptimizeTri";
            this._checkOptimizeTri.Size = new System.Drawing.Size(174, 17);
            this._checkOptimizeTri.TabIndex = 2;
            this._checkOptimizeTri.Text = "Optimize TrianglePatch Objects";
            this._checkOptimizeTri.UseVisualStyleBackColor = true;
            // 
            // GMLReaderConfigurationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(260, 423);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GMLReaderConfigurationForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "GMLReader configuration";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TextBox _textAppearanceTheme;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox _cbRepairCPATextures;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.CheckBox _cbBuildings;
        private System.Windows.Forms.CheckBox _cbTin;
        private System.Windows.Forms.CheckBox _cbSemantic;
        private System.Windows.Forms.CheckBox _cbTerrainTextures;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.RadioButton _rbWarnAndKeep;
        private System.Windows.Forms.RadioButton _rbWarnAndOverwrite;
        private System.Windows.Forms.RadioButton _rbBreakWithError;
        private System.Windows.Forms.TextBox _textChangeRes;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox _comboTINCoarse;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox _cbMakeVegetationObjectImplicit;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox _cbMakeImplicitGeometryExplicit;
        private System.Windows.Forms.CheckBox _cbMakeCityFurnitureImplicit;
        private System.Windows.Forms.CheckBox _checkOptimizeTri;
    }
}
