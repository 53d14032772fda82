using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ShogiGUI
{
    partial class AnalyzeResultForm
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
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnalyzeResultForm));
            this.engineLabel = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.blackLabel = new System.Windows.Forms.Label();
            this.blackValueLabel = new System.Windows.Forms.Label();
            this.whiteLabel = new System.Windows.Forms.Label();
            this.whiteValueLabel = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // engineLabel
            // 
            resources.ApplyResources(this.engineLabel, "engineLabel");
            this.engineLabel.Name = "engineLabel";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.blackLabel);
            this.groupBox1.Controls.Add(this.blackValueLabel);
            this.groupBox1.Controls.Add(this.whiteLabel);
            this.groupBox1.Controls.Add(this.whiteValueLabel);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // blackLabel
            // 
            resources.ApplyResources(this.blackLabel, "blackLabel");
            this.blackLabel.Name = "blackLabel";
            // 
            // blackValueLabel
            // 
            resources.ApplyResources(this.blackValueLabel, "blackValueLabel");
            this.blackValueLabel.Name = "blackValueLabel";
            // 
            // whiteLabel
            // 
            resources.ApplyResources(this.whiteLabel, "whiteLabel");
            this.whiteLabel.Name = "whiteLabel";
            // 
            // whiteValueLabel
            // 
            resources.ApplyResources(this.whiteValueLabel, "whiteValueLabel");
            this.whiteValueLabel.Name = "whiteValueLabel";
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // AnalyzeResultForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AcceptButton = this.okButton;
            this.CancelButton = this.okButton;
            this.Controls.Add(this.engineLabel);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AnalyzeResultForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.AnalyzeResultForm_Load);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private Label engineLabel;
        private GroupBox groupBox1;
        private Label blackLabel;
        private Label blackValueLabel;
        private Label whiteLabel;
        private Label whiteValueLabel;
        private Button okButton;
    }
}
