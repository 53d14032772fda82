using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ShogiGUI
{
    partial class AnalyzerStartForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        void InitializeComponent()
        {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnalyzerStartForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.engineCombo = new System.Windows.Forms.ComboBox();
            this.engineSetButton = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.timeCheckBox = new System.Windows.Forms.CheckBox();
            this.timeEdit = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.nodesCheckBox = new System.Windows.Forms.CheckBox();
            this.nodesNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.depthCheckBox = new System.Windows.Forms.CheckBox();
            this.depthNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.multipvNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.allRadioButton = new System.Windows.Forms.RadioButton();
            this.currentRadioButton = new System.Windows.Forms.RadioButton();
            this.selectedRadioButton = new System.Windows.Forms.RadioButton();
            this.startNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.endNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.reverseCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.commentCheckBox = new System.Windows.Forms.CheckBox();
            this.matchRateCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.continuousCheckBox = new System.Windows.Forms.CheckBox();
            this.folderTextBox = new System.Windows.Forms.TextBox();
            this.folderButton = new System.Windows.Forms.Button();
            this.subFolderCheckBox = new System.Windows.Forms.CheckBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.timeEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nodesNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.depthNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.multipvNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.startNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.endNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.engineCombo);
            this.groupBox1.Controls.Add(this.engineSetButton);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // engineCombo
            // 
            this.engineCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.engineCombo.FormattingEnabled = true;
            resources.ApplyResources(this.engineCombo, "engineCombo");
            this.engineCombo.Name = "engineCombo";
            // 
            // engineSetButton
            // 
            resources.ApplyResources(this.engineSetButton, "engineSetButton");
            this.engineSetButton.Name = "engineSetButton";
            this.engineSetButton.UseVisualStyleBackColor = true;
            this.engineSetButton.Click += new System.EventHandler(this.EngineSetButton_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.timeCheckBox);
            this.groupBox2.Controls.Add(this.timeEdit);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.nodesCheckBox);
            this.groupBox2.Controls.Add(this.nodesNumericUpDown);
            this.groupBox2.Controls.Add(this.depthCheckBox);
            this.groupBox2.Controls.Add(this.depthNumericUpDown);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.multipvNumericUpDown);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // timeCheckBox
            // 
            resources.ApplyResources(this.timeCheckBox, "timeCheckBox");
            this.timeCheckBox.Name = "timeCheckBox";
            this.timeCheckBox.UseVisualStyleBackColor = true;
            this.timeCheckBox.CheckedChanged += new System.EventHandler(this.UpdateControls);
            // 
            // timeEdit
            // 
            resources.ApplyResources(this.timeEdit, "timeEdit");
            this.timeEdit.Name = "timeEdit";
            this.timeEdit.Maximum = new decimal(new int[] {
            99999,
            0,
            0,
            0});
            this.timeEdit.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.timeEdit.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // nodesCheckBox
            // 
            resources.ApplyResources(this.nodesCheckBox, "nodesCheckBox");
            this.nodesCheckBox.Name = "nodesCheckBox";
            this.nodesCheckBox.UseVisualStyleBackColor = true;
            this.nodesCheckBox.CheckedChanged += new System.EventHandler(this.UpdateControls);
            // 
            // nodesNumericUpDown
            // 
            resources.ApplyResources(this.nodesNumericUpDown, "nodesNumericUpDown");
            this.nodesNumericUpDown.Name = "nodesNumericUpDown";
            this.nodesNumericUpDown.Maximum = new decimal(new int[] {
            1215752191,
            23,
            0,
            0});
            this.nodesNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nodesNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // depthCheckBox
            // 
            resources.ApplyResources(this.depthCheckBox, "depthCheckBox");
            this.depthCheckBox.Name = "depthCheckBox";
            this.depthCheckBox.UseVisualStyleBackColor = true;
            this.depthCheckBox.CheckedChanged += new System.EventHandler(this.UpdateControls);
            // 
            // depthNumericUpDown
            // 
            resources.ApplyResources(this.depthNumericUpDown, "depthNumericUpDown");
            this.depthNumericUpDown.Name = "depthNumericUpDown";
            this.depthNumericUpDown.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.depthNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.depthNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // multipvNumericUpDown
            // 
            resources.ApplyResources(this.multipvNumericUpDown, "multipvNumericUpDown");
            this.multipvNumericUpDown.Name = "multipvNumericUpDown";
            this.multipvNumericUpDown.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.multipvNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.multipvNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.allRadioButton);
            this.groupBox3.Controls.Add(this.currentRadioButton);
            this.groupBox3.Controls.Add(this.selectedRadioButton);
            this.groupBox3.Controls.Add(this.startNumericUpDown);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Controls.Add(this.endNumericUpDown);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Controls.Add(this.reverseCheckBox);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // allRadioButton
            // 
            resources.ApplyResources(this.allRadioButton, "allRadioButton");
            this.allRadioButton.Name = "allRadioButton";
            this.allRadioButton.UseVisualStyleBackColor = true;
            this.allRadioButton.TabStop = true;
            this.allRadioButton.CheckedChanged += new System.EventHandler(this.UpdateControls);
            // 
            // currentRadioButton
            // 
            resources.ApplyResources(this.currentRadioButton, "currentRadioButton");
            this.currentRadioButton.Name = "currentRadioButton";
            this.currentRadioButton.UseVisualStyleBackColor = true;
            this.currentRadioButton.TabStop = true;
            this.currentRadioButton.CheckedChanged += new System.EventHandler(this.UpdateControls);
            // 
            // selectedRadioButton
            // 
            resources.ApplyResources(this.selectedRadioButton, "selectedRadioButton");
            this.selectedRadioButton.Name = "selectedRadioButton";
            this.selectedRadioButton.UseVisualStyleBackColor = true;
            this.selectedRadioButton.TabStop = true;
            this.selectedRadioButton.CheckedChanged += new System.EventHandler(this.UpdateControls);
            // 
            // startNumericUpDown
            // 
            resources.ApplyResources(this.startNumericUpDown, "startNumericUpDown");
            this.startNumericUpDown.Name = "startNumericUpDown";
            this.startNumericUpDown.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // endNumericUpDown
            // 
            resources.ApplyResources(this.endNumericUpDown, "endNumericUpDown");
            this.endNumericUpDown.Name = "endNumericUpDown";
            this.endNumericUpDown.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // reverseCheckBox
            // 
            resources.ApplyResources(this.reverseCheckBox, "reverseCheckBox");
            this.reverseCheckBox.Name = "reverseCheckBox";
            this.reverseCheckBox.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.commentCheckBox);
            this.groupBox4.Controls.Add(this.matchRateCheckBox);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // commentCheckBox
            // 
            resources.ApplyResources(this.commentCheckBox, "commentCheckBox");
            this.commentCheckBox.Name = "commentCheckBox";
            this.commentCheckBox.UseVisualStyleBackColor = true;
            // 
            // matchRateCheckBox
            // 
            resources.ApplyResources(this.matchRateCheckBox, "matchRateCheckBox");
            this.matchRateCheckBox.Name = "matchRateCheckBox";
            this.matchRateCheckBox.UseVisualStyleBackColor = true;
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.continuousCheckBox);
            this.groupBox5.Controls.Add(this.folderTextBox);
            this.groupBox5.Controls.Add(this.folderButton);
            this.groupBox5.Controls.Add(this.subFolderCheckBox);
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
            // 
            // continuousCheckBox
            // 
            resources.ApplyResources(this.continuousCheckBox, "continuousCheckBox");
            this.continuousCheckBox.Name = "continuousCheckBox";
            this.continuousCheckBox.UseVisualStyleBackColor = true;
            this.continuousCheckBox.CheckedChanged += new System.EventHandler(this.UpdateControls);
            // 
            // folderTextBox
            // 
            resources.ApplyResources(this.folderTextBox, "folderTextBox");
            this.folderTextBox.Name = "folderTextBox";
            // 
            // folderButton
            // 
            resources.ApplyResources(this.folderButton, "folderButton");
            this.folderButton.Name = "folderButton";
            this.folderButton.UseVisualStyleBackColor = true;
            this.folderButton.Click += new System.EventHandler(this.FolderButton_Click);
            // 
            // subFolderCheckBox
            // 
            resources.ApplyResources(this.subFolderCheckBox, "subFolderCheckBox");
            this.subFolderCheckBox.Name = "subFolderCheckBox";
            this.subFolderCheckBox.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // folderBrowserDialog1
            // 
            resources.ApplyResources(this.folderBrowserDialog1, "folderBrowserDialog1");
            // 
            // AnalyzerStartForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AnalyzerStartForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.AnalyzerStartForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.timeEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nodesNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.depthNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.multipvNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.startNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.endNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private GroupBox groupBox1;
        private ComboBox engineCombo;
        private Button engineSetButton;
        private GroupBox groupBox2;
        private CheckBox timeCheckBox;
        private NumericUpDown timeEdit;
        private Label label1;
        private CheckBox nodesCheckBox;
        private NumericUpDown nodesNumericUpDown;
        private CheckBox depthCheckBox;
        private NumericUpDown depthNumericUpDown;
        private Label label2;
        private NumericUpDown multipvNumericUpDown;
        private GroupBox groupBox3;
        private RadioButton allRadioButton;
        private RadioButton currentRadioButton;
        private RadioButton selectedRadioButton;
        private NumericUpDown startNumericUpDown;
        private Label label3;
        private NumericUpDown endNumericUpDown;
        private Label label4;
        private CheckBox reverseCheckBox;
        private GroupBox groupBox4;
        private CheckBox commentCheckBox;
        private CheckBox matchRateCheckBox;
        private GroupBox groupBox5;
        private CheckBox continuousCheckBox;
        private TextBox folderTextBox;
        private Button folderButton;
        private CheckBox subFolderCheckBox;
        private Button okButton;
        private Button cancelButton;
        private FolderBrowserDialog folderBrowserDialog1;
    }
}
