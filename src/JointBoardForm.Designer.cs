namespace ShogiGUI
{
    partial class JointBoardForm
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JointBoardForm));
            this.cancelButton = new System.Windows.Forms.Button();
            this.playTimer = new System.Windows.Forms.Timer(this.components);
            this.jointBoardContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyJointBoardMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.kifCopyJointBoardMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ki2CopyJointBoardMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sfenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.universalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mergeJointBoardMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.controlPanel1 = new ControlPanel();
            this.shogiBan1 = new ShogiBan();
            this.jointBoardContextMenu.SuspendLayout();
            this.SuspendLayout();
            //
            // cancelButton
            //
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            //
            // playTimer
            //
            this.playTimer.Interval = 500;
            this.playTimer.Tick += new System.EventHandler(this.playTimer_Tick);
            //
            // jointBoardContextMenu
            //
            this.jointBoardContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.copyJointBoardMenuItem,
                this.mergeJointBoardMenuItem});
            this.jointBoardContextMenu.Name = "jointBoardContextMenu";
            resources.ApplyResources(this.jointBoardContextMenu, "jointBoardContextMenu");
            this.jointBoardContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.jointBoardContextMenu_Opening);
            //
            // copyJointBoardMenuItem
            //
            this.copyJointBoardMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.kifCopyJointBoardMenuItem,
                this.ki2CopyJointBoardMenuItem,
                this.sfenToolStripMenuItem,
                this.universalToolStripMenuItem});
            this.copyJointBoardMenuItem.Name = "copyJointBoardMenuItem";
            resources.ApplyResources(this.copyJointBoardMenuItem, "copyJointBoardMenuItem");
            //
            // kifCopyJointBoardMenuItem
            //
            this.kifCopyJointBoardMenuItem.Name = "kifCopyJointBoardMenuItem";
            resources.ApplyResources(this.kifCopyJointBoardMenuItem, "kifCopyJointBoardMenuItem");
            this.kifCopyJointBoardMenuItem.Click += new System.EventHandler(this.kifCopyJointBoardMenuItem_Click);
            //
            // ki2CopyJointBoardMenuItem
            //
            this.ki2CopyJointBoardMenuItem.Name = "ki2CopyJointBoardMenuItem";
            resources.ApplyResources(this.ki2CopyJointBoardMenuItem, "ki2CopyJointBoardMenuItem");
            this.ki2CopyJointBoardMenuItem.Click += new System.EventHandler(this.ki2CopyJointBoardMenuItem_Click);
            //
            // sfenToolStripMenuItem
            //
            this.sfenToolStripMenuItem.Name = "sfenToolStripMenuItem";
            resources.ApplyResources(this.sfenToolStripMenuItem, "sfenToolStripMenuItem");
            this.sfenToolStripMenuItem.Click += new System.EventHandler(this.sfenToolStripMenuItem_Click);
            //
            // universalToolStripMenuItem
            //
            this.universalToolStripMenuItem.Name = "universalToolStripMenuItem";
            resources.ApplyResources(this.universalToolStripMenuItem, "universalToolStripMenuItem");
            this.universalToolStripMenuItem.Click += new System.EventHandler(this.universalToolStripMenuItem_Click);
            //
            // mergeJointBoardMenuItem
            //
            this.mergeJointBoardMenuItem.Name = "mergeJointBoardMenuItem";
            resources.ApplyResources(this.mergeJointBoardMenuItem, "mergeJointBoardMenuItem");
            this.mergeJointBoardMenuItem.Click += new System.EventHandler(this.mergeJointBoardMenuItem_Click);
            //
            // controlPanel1
            //
            resources.ApplyResources(this.controlPanel1, "controlPanel1");
            this.controlPanel1.Name = "controlPanel1";
            this.controlPanel1.NotationChanged += new System.EventHandler<ShogiLib.NotationEventArgs>(this.JointBoardForm_NotaitonChanged);
            this.controlPanel1.ReverseClick += new System.EventHandler(this.controlPanel1_ReverseClick);
            this.controlPanel1.PlayClick += new System.EventHandler(this.controlPanel1_PlayClick);
            this.controlPanel1.DialogKey += new ShortCutEventHandler(this.shogiBan1_DialogKey);
            //
            // shogiBan1
            //
            this.shogiBan1.AnalyzeArrowInfo = null;
            resources.ApplyResources(this.shogiBan1, "shogiBan1");
            this.shogiBan1.Animation = true;
            this.shogiBan1.DragAndDrop = false;
            this.shogiBan1.HintInfo = null;
            this.shogiBan1.MoveStyle = ShogiLib.MoveStyle.Kif;
            this.shogiBan1.Name = "shogiBan1";
            this.shogiBan1.ShogiBanMode = ShogiBanMode.NORMAL;
            this.shogiBan1.TabStop = false;
            this.shogiBan1.NotationChanged += new System.EventHandler<ShogiLib.NotationEventArgs>(this.JointBoardForm_NotaitonChanged);
            this.shogiBan1.MakeMoveEvent += new System.EventHandler<ShogiLib.MakeMoveEventArgs>(this.shogiBan1_MakeMove);
            this.shogiBan1.DialogKey += new ShortCutEventHandler(this.shogiBan1_DialogKey);
            //
            // JointBoardForm
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ContextMenuStrip = this.jointBoardContextMenu;
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.controlPanel1);
            this.Controls.Add(this.shogiBan1);
            this.Name = "JointBoardForm";
            this.ShowIcon = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.JointBoardForm_FormClosing);
            this.Load += new System.EventHandler(this.JointBoardForm_Load);
            this.jointBoardContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private ShogiBan shogiBan1;
        private ControlPanel controlPanel1;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Timer playTimer;
        private System.Windows.Forms.ContextMenuStrip jointBoardContextMenu;
        private System.Windows.Forms.ToolStripMenuItem copyJointBoardMenuItem;
        private System.Windows.Forms.ToolStripMenuItem kifCopyJointBoardMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ki2CopyJointBoardMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mergeJointBoardMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sfenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem universalToolStripMenuItem;
    }
}
