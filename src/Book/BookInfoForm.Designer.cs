using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ShogiGUI.Book
{
    partial class BookInfoForm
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
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BookInfoForm));
            this.label1 = new System.Windows.Forms.Label();
            this.statesLabel = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.movesLabel = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.evalsLabel = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.commentsLabel = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.gamesLabel = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.blackWonLabel = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.whiteWonLabel = new System.Windows.Forms.Label();
            this.closeButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // statesLabel
            // 
            resources.ApplyResources(this.statesLabel, "statesLabel");
            this.statesLabel.Name = "statesLabel";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // movesLabel
            // 
            resources.ApplyResources(this.movesLabel, "movesLabel");
            this.movesLabel.Name = "movesLabel";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // evalsLabel
            // 
            resources.ApplyResources(this.evalsLabel, "evalsLabel");
            this.evalsLabel.Name = "evalsLabel";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // commentsLabel
            // 
            resources.ApplyResources(this.commentsLabel, "commentsLabel");
            this.commentsLabel.Name = "commentsLabel";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // gamesLabel
            // 
            resources.ApplyResources(this.gamesLabel, "gamesLabel");
            this.gamesLabel.Name = "gamesLabel";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // blackWonLabel
            // 
            resources.ApplyResources(this.blackWonLabel, "blackWonLabel");
            this.blackWonLabel.Name = "blackWonLabel";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // whiteWonLabel
            // 
            resources.ApplyResources(this.whiteWonLabel, "whiteWonLabel");
            this.whiteWonLabel.Name = "whiteWonLabel";
            // 
            // closeButton
            // 
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.Name = "closeButton";
            this.closeButton.UseVisualStyleBackColor = true;
            // 
            // BookInfoForm
            // 
            this.AcceptButton = this.closeButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.closeButton;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.statesLabel);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.movesLabel);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.evalsLabel);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.commentsLabel);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.gamesLabel);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.blackWonLabel);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.whiteWonLabel);
            this.Controls.Add(this.closeButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BookInfoForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private Label label1;
        private Label statesLabel;
        private Label label2;
        private Label movesLabel;
        private Label label3;
        private Label evalsLabel;
        private Label label4;
        private Label commentsLabel;
        private Label label5;
        private Label gamesLabel;
        private Label label6;
        private Label blackWonLabel;
        private Label label7;
        private Label whiteWonLabel;
        private Button closeButton;
    }
}
