namespace ShogiGUI
{
    partial class ThinkingInformationControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThinkingInformationControl));
            this.label1 = new System.Windows.Forms.Label();
            this.npsLabel = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.searchLabel = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.hashLabel = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.ponderLabel = new System.Windows.Forms.Label();
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToCommentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addBranchMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.JointBoardMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mergeBranchMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bookAddToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.label5 = new System.Windows.Forms.Label();
            this.nodesLabel = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.depthLabel = new System.Windows.Forms.Label();
            this.labelName = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.threadsLabel = new System.Windows.Forms.Label();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.SystemColors.Window;
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // npsLabel
            // 
            this.npsLabel.BackColor = System.Drawing.SystemColors.Window;
            this.npsLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.npsLabel, "npsLabel");
            this.npsLabel.Name = "npsLabel";
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.SystemColors.Window;
            this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // searchLabel
            // 
            this.searchLabel.BackColor = System.Drawing.SystemColors.Window;
            this.searchLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.searchLabel, "searchLabel");
            this.searchLabel.Name = "searchLabel";
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.SystemColors.Window;
            this.label3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // hashLabel
            // 
            this.hashLabel.BackColor = System.Drawing.SystemColors.Window;
            this.hashLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.hashLabel, "hashLabel");
            this.hashLabel.Name = "hashLabel";
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.SystemColors.Window;
            this.label4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // ponderLabel
            // 
            this.ponderLabel.BackColor = System.Drawing.SystemColors.Window;
            this.ponderLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.ponderLabel, "ponderLabel");
            this.ponderLabel.Name = "ponderLabel";
            // 
            // listView1
            // 
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader6,
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5});
            this.listView1.ContextMenuStrip = this.contextMenuStrip1;
            this.listView1.FullRowSelect = true;
            this.listView1.HideSelection = false;
            this.listView1.Name = "listView1";
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.listView1_ColumnWidthChanged);
            this.listView1.DoubleClick += new System.EventHandler(this.listView1_DoubleClick);
            this.listView1.MouseEnter += new System.EventHandler(this.listView1_MouseEnter);
            // 
            // columnHeader6
            // 
            resources.ApplyResources(this.columnHeader6, "columnHeader6");
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // columnHeader4
            // 
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // columnHeader5
            // 
            resources.ApplyResources(this.columnHeader5, "columnHeader5");
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyToolStripMenuItem,
            this.copyToCommentToolStripMenuItem,
            this.addBranchMenuItem,
            this.JointBoardMenuItem,
            this.mergeBranchMenuItem,
            this.bookAddToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            this.contextMenuStrip1.Opened += new System.EventHandler(this.contextMenuStrip1_Opened);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            resources.ApplyResources(this.copyToolStripMenuItem, "copyToolStripMenuItem");
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // copyToCommentToolStripMenuItem
            // 
            this.copyToCommentToolStripMenuItem.Name = "copyToCommentToolStripMenuItem";
            resources.ApplyResources(this.copyToCommentToolStripMenuItem, "copyToCommentToolStripMenuItem");
            this.copyToCommentToolStripMenuItem.Click += new System.EventHandler(this.copyToCommentToolStripMenuItem_Click);
            // 
            // addBranchMenuItem
            // 
            this.addBranchMenuItem.Name = "addBranchMenuItem";
            resources.ApplyResources(this.addBranchMenuItem, "addBranchMenuItem");
            this.addBranchMenuItem.Click += new System.EventHandler(this.addBranchMenuItem_Click);
            // 
            // JointBoardMenuItem
            // 
            this.JointBoardMenuItem.Name = "JointBoardMenuItem";
            resources.ApplyResources(this.JointBoardMenuItem, "JointBoardMenuItem");
            this.JointBoardMenuItem.Click += new System.EventHandler(this.JointBoardMenuItem_Click);
            // 
            // mergeBranchMenuItem
            // 
            this.mergeBranchMenuItem.Name = "mergeBranchMenuItem";
            resources.ApplyResources(this.mergeBranchMenuItem, "mergeBranchMenuItem");
            this.mergeBranchMenuItem.Click += new System.EventHandler(this.mergeBranchMenuItem_Click);
            // 
            // bookAddToolStripMenuItem
            // 
            this.bookAddToolStripMenuItem.Name = "bookAddToolStripMenuItem";
            resources.ApplyResources(this.bookAddToolStripMenuItem, "bookAddToolStripMenuItem");
            this.bookAddToolStripMenuItem.Click += new System.EventHandler(this.bookAddToolStripMenuItem_Click);
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.SystemColors.Window;
            this.label5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // nodesLabel
            // 
            this.nodesLabel.BackColor = System.Drawing.SystemColors.Window;
            this.nodesLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.nodesLabel, "nodesLabel");
            this.nodesLabel.Name = "nodesLabel";
            // 
            // label6
            // 
            this.label6.BackColor = System.Drawing.SystemColors.Window;
            this.label6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // depthLabel
            // 
            this.depthLabel.BackColor = System.Drawing.SystemColors.Window;
            this.depthLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.depthLabel, "depthLabel");
            this.depthLabel.Name = "depthLabel";
            // 
            // labelName
            // 
            this.labelName.AutoEllipsis = true;
            this.labelName.BackColor = System.Drawing.SystemColors.Window;
            this.labelName.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.Name = "labelName";
            this.labelName.DoubleClick += new System.EventHandler(this.labelName_DoubleClick);
            // 
            // label7
            // 
            this.label7.BackColor = System.Drawing.SystemColors.Window;
            this.label7.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // threadsLabel
            // 
            resources.ApplyResources(this.threadsLabel, "threadsLabel");
            this.threadsLabel.BackColor = System.Drawing.SystemColors.Window;
            this.threadsLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.threadsLabel.Name = "threadsLabel";
            // 
            // ThinkingInformationControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.threadsLabel);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.depthLabel);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.nodesLabel);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.ponderLabel);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.hashLabel);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.searchLabel);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.npsLabel);
            this.Controls.Add(this.label1);
            this.Name = "ThinkingInformationControl";
            this.FontChanged += new System.EventHandler(this.ThinkingInformationControl_FontChanged);
            this.Resize += new System.EventHandler(this.ThinkingInformationControl_Resize);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label npsLabel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label searchLabel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label hashLabel;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label ponderLabel;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label nodesLabel;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label depthLabel;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyToCommentToolStripMenuItem;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ToolStripMenuItem addBranchMenuItem;
        private System.Windows.Forms.ToolStripMenuItem JointBoardMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mergeBranchMenuItem;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label threadsLabel;
        private System.Windows.Forms.ToolStripMenuItem bookAddToolStripMenuItem;
    }
}
