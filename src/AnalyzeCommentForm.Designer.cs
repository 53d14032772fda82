namespace ShogiGUI
{
    partial class AnalyzeCommentForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader nameColumnHeader;
        private System.Windows.Forms.ColumnHeader rankColumnHeader;
        private System.Windows.Forms.ColumnHeader valueColumnHeader;
        private System.Windows.Forms.ColumnHeader depthColumnHeader;
        private System.Windows.Forms.ColumnHeader nodesColumnHeader;
        private System.Windows.Forms.ColumnHeader timeColumnHeader;
        private System.Windows.Forms.ColumnHeader movesColumnHeader;
        private System.Windows.Forms.ContextMenuStrip contextMenu;
        private System.Windows.Forms.ToolStripMenuItem addBranchMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addBookMenuItem;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnalyzeCommentForm));
            this.listView1 = new System.Windows.Forms.ListView();
            this.nameColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.rankColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.valueColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.depthColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.nodesColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.timeColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.movesColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addBranchMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addBookMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // listView1
            // 
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.nameColumnHeader,
            this.rankColumnHeader,
            this.valueColumnHeader,
            this.depthColumnHeader,
            this.nodesColumnHeader,
            this.timeColumnHeader,
            this.movesColumnHeader});
            this.listView1.ContextMenuStrip = this.contextMenu;
            this.listView1.FullRowSelect = true;
            this.listView1.HideSelection = false;
            this.listView1.Name = "listView1";
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // nameColumnHeader
            // 
            resources.ApplyResources(this.nameColumnHeader, "nameColumnHeader");
            // 
            // rankColumnHeader
            // 
            resources.ApplyResources(this.rankColumnHeader, "rankColumnHeader");
            // 
            // valueColumnHeader
            // 
            resources.ApplyResources(this.valueColumnHeader, "valueColumnHeader");
            // 
            // depthColumnHeader
            // 
            resources.ApplyResources(this.depthColumnHeader, "depthColumnHeader");
            // 
            // nodesColumnHeader
            // 
            resources.ApplyResources(this.nodesColumnHeader, "nodesColumnHeader");
            // 
            // timeColumnHeader
            // 
            resources.ApplyResources(this.timeColumnHeader, "timeColumnHeader");
            // 
            // movesColumnHeader
            // 
            resources.ApplyResources(this.movesColumnHeader, "movesColumnHeader");
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addBranchMenuItem,
            this.addBookMenuItem});
            this.contextMenu.Name = "contextMenu";
            resources.ApplyResources(this.contextMenu, "contextMenu");
            this.contextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenu_Opening);
            // 
            // addBranchMenuItem
            // 
            this.addBranchMenuItem.Name = "addBranchMenuItem";
            resources.ApplyResources(this.addBranchMenuItem, "addBranchMenuItem");
            this.addBranchMenuItem.Click += new System.EventHandler(this.addBranchMenuItem_Click);
            // 
            // addBookMenuItem
            // 
            this.addBookMenuItem.Name = "addBookMenuItem";
            resources.ApplyResources(this.addBookMenuItem, "addBookMenuItem");
            this.addBookMenuItem.Click += new System.EventHandler(this.addBookMenuItem_Click);
            // 
            // AnalyzeCommentForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.listView1);
            this.HideOnClose = true;
            this.Name = "AnalyzeCommentForm";
            this.Load += new System.EventHandler(this.AnalyzeCommentForm_Load);
            this.contextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
