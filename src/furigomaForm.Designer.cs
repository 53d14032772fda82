using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ShogiGUI
{
    partial class furigomaForm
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
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(furigomaForm));
            this.label1 = new System.Windows.Forms.Label();
            this.furigomaControl1 = new ShogiGUI.FurigomaControl();
            this.blackLabel = new System.Windows.Forms.Label();
            this.whiteLabel = new System.Windows.Forms.Label();
            this.resultLabel = new System.Windows.Forms.Label();
            this.tossButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // furigomaControl1
            // 
            resources.ApplyResources(this.furigomaControl1, "furigomaControl1");
            this.furigomaControl1.Name = "furigomaControl1";
            // 
            // blackLabel
            // 
            resources.ApplyResources(this.blackLabel, "blackLabel");
            this.blackLabel.Name = "blackLabel";
            // 
            // whiteLabel
            // 
            resources.ApplyResources(this.whiteLabel, "whiteLabel");
            this.whiteLabel.Name = "whiteLabel";
            // 
            // resultLabel
            // 
            resources.ApplyResources(this.resultLabel, "resultLabel");
            this.resultLabel.Name = "resultLabel";
            // 
            // tossButton
            // 
            resources.ApplyResources(this.tossButton, "tossButton");
            this.tossButton.Name = "tossButton";
            this.tossButton.UseVisualStyleBackColor = true;
            this.tossButton.Click += new System.EventHandler(this.TossButton_Click);
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Enabled = false;
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // furigomaForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AcceptButton = this.tossButton;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.furigomaControl1);
            this.Controls.Add(this.blackLabel);
            this.Controls.Add(this.whiteLabel);
            this.Controls.Add(this.resultLabel);
            this.Controls.Add(this.tossButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "furigomaForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.FurigomaForm_Load);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private Label label1;
        private FurigomaControl furigomaControl1;
        private Label blackLabel;
        private Label whiteLabel;
        private Label resultLabel;
        private Button tossButton;
        private Button okButton;
        private Button cancelButton;
    }
}
