using ShogiLib;

namespace ShogiGUI
{
    partial class ThinkingInfoForm
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private ThinkingInformationControl bothThinkInformationControl;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private ThinkingInformationControl blackThinkingInformationControl;
        private ThinkingInformationControl whiteThinkingInformationControl;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThinkingInfoForm));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.blackThinkingInformationControl = new ShogiGUI.ThinkingInformationControl();
            this.whiteThinkingInformationControl = new ShogiGUI.ThinkingInformationControl();
            this.bothThinkInformationControl = new ShogiGUI.ThinkingInformationControl();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.blackThinkingInformationControl);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.whiteThinkingInformationControl);
            // 
            // blackThinkingInformationControl
            // 
            resources.ApplyResources(this.blackThinkingInformationControl, "blackThinkingInformationControl");
            this.blackThinkingInformationControl.MoveStyle = ShogiLib.MoveStyle.Kif;
            this.blackThinkingInformationControl.Name = "blackThinkingInformationControl";
            this.blackThinkingInformationControl.ThinkInfoCopy += new ShogiGUI.ThinkInfoCopyEventHandler(this.blackThinkingInformationControl_ThinkInfoCopy);
            this.blackThinkingInformationControl.ColumnWidthChanged += new ShogiGUI.ThinkInfoColumChangeEventHandler(this.blackThinkingInformationControl_ColumnWidthChanged);
            this.blackThinkingInformationControl.AddBranchClick += new System.EventHandler(this.bothThinkInformationControl_AddBranchClick);
            this.blackThinkingInformationControl.JointBoardClick += new System.EventHandler(this.bothThinkInformationControl_JointBoardClick);
            this.blackThinkingInformationControl.MergeBranchClick += new System.EventHandler(this.bothThinkInformationControl_MergeBranchClick);
            this.blackThinkingInformationControl.NameLabelhClick += new System.EventHandler(this.bothThinkInformationControl_NameLabelhClick);
            this.blackThinkingInformationControl.AddBookClick += new System.EventHandler(this.blackThinkingInformationControl_AddBookClick);
            this.blackThinkingInformationControl.BookEnabledCheckEvent += new ShogiGUI.MenuCheckEventHandler(this.blackThinkingInformationControl_BookEnabledCheckEvent);
            this.blackThinkingInformationControl.MouseEnter += new System.EventHandler(this.blackThinkingInformationControl_MouseEnter);
            // 
            // whiteThinkingInformationControl
            // 
            resources.ApplyResources(this.whiteThinkingInformationControl, "whiteThinkingInformationControl");
            this.whiteThinkingInformationControl.MoveStyle = ShogiLib.MoveStyle.Kif;
            this.whiteThinkingInformationControl.Name = "whiteThinkingInformationControl";
            this.whiteThinkingInformationControl.ThinkInfoCopy += new ShogiGUI.ThinkInfoCopyEventHandler(this.blackThinkingInformationControl_ThinkInfoCopy);
            this.whiteThinkingInformationControl.ColumnWidthChanged += new ShogiGUI.ThinkInfoColumChangeEventHandler(this.blackThinkingInformationControl_ColumnWidthChanged);
            this.whiteThinkingInformationControl.AddBranchClick += new System.EventHandler(this.bothThinkInformationControl_AddBranchClick);
            this.whiteThinkingInformationControl.JointBoardClick += new System.EventHandler(this.bothThinkInformationControl_JointBoardClick);
            this.whiteThinkingInformationControl.MergeBranchClick += new System.EventHandler(this.bothThinkInformationControl_MergeBranchClick);
            this.whiteThinkingInformationControl.NameLabelhClick += new System.EventHandler(this.bothThinkInformationControl_NameLabelhClick);
            this.whiteThinkingInformationControl.AddBookClick += new System.EventHandler(this.blackThinkingInformationControl_AddBookClick);
            this.whiteThinkingInformationControl.BookEnabledCheckEvent += new ShogiGUI.MenuCheckEventHandler(this.blackThinkingInformationControl_BookEnabledCheckEvent);
            this.whiteThinkingInformationControl.MouseEnter += new System.EventHandler(this.whiteThinkingInformationControl_MouseEnter);
            // 
            // bothThinkInformationControl
            // 
            resources.ApplyResources(this.bothThinkInformationControl, "bothThinkInformationControl");
            this.bothThinkInformationControl.MoveStyle = ShogiLib.MoveStyle.Kif;
            this.bothThinkInformationControl.Name = "bothThinkInformationControl";
            this.bothThinkInformationControl.ThinkInfoCopy += new ShogiGUI.ThinkInfoCopyEventHandler(this.blackThinkingInformationControl_ThinkInfoCopy);
            this.bothThinkInformationControl.ColumnWidthChanged += new ShogiGUI.ThinkInfoColumChangeEventHandler(this.blackThinkingInformationControl_ColumnWidthChanged);
            this.bothThinkInformationControl.AddBranchClick += new System.EventHandler(this.bothThinkInformationControl_AddBranchClick);
            this.bothThinkInformationControl.JointBoardClick += new System.EventHandler(this.bothThinkInformationControl_JointBoardClick);
            this.bothThinkInformationControl.MergeBranchClick += new System.EventHandler(this.bothThinkInformationControl_MergeBranchClick);
            this.bothThinkInformationControl.NameLabelhClick += new System.EventHandler(this.bothThinkInformationControl_NameLabelhClick);
            this.bothThinkInformationControl.AddBookClick += new System.EventHandler(this.blackThinkingInformationControl_AddBookClick);
            this.bothThinkInformationControl.BookEnabledCheckEvent += new ShogiGUI.MenuCheckEventHandler(this.blackThinkingInformationControl_BookEnabledCheckEvent);
            this.bothThinkInformationControl.MouseEnter += new System.EventHandler(this.bothThinkInformationControl_MouseEnter);
            // 
            // ThinkingInfoForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.bothThinkInformationControl);
            this.HideOnClose = true;
            this.Name = "ThinkingInfoForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ThinkingInfoForm_FormClosing);
            this.Load += new System.EventHandler(this.ThinkingInfoForm_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
