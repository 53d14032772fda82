namespace ShogiGUI.Book
{
    partial class BookDiagramForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel diagramPanel;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BookDiagramForm));
            this.diagramPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // diagramPanel
            // 
            this.diagramPanel.AutoScroll = true;
            this.diagramPanel.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.diagramPanel, "diagramPanel");
            this.diagramPanel.Name = "diagramPanel";
            this.diagramPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.diagramPanel_Paint);
            this.diagramPanel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.diagramPanel_MouseClick);
            // 
            // BookDiagramForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.diagramPanel);
            this.HideOnClose = true;
            this.Name = "BookDiagramForm";
            this.ResumeLayout(false);
        }
    }
}
