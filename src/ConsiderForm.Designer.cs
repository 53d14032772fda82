namespace ShogiGUI
{
    partial class ConsiderForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton makeMoveButton;
        private ConsiderInfoControl considerInfoControl;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConsiderForm));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.makeMoveButton = new System.Windows.Forms.ToolStripButton();
            this.considerInfoControl = new ShogiGUI.ConsiderInfoControl();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.makeMoveButton});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // makeMoveButton
            // 
            this.makeMoveButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.makeMoveButton.Name = "makeMoveButton";
            resources.ApplyResources(this.makeMoveButton, "makeMoveButton");
            this.makeMoveButton.Click += new System.EventHandler(this.makeMoveButton_Click);
            // 
            // considerInfoControl
            // 
            resources.ApplyResources(this.considerInfoControl, "considerInfoControl");
            this.considerInfoControl.Name = "considerInfoControl";
            this.considerInfoControl.TabStop = false;
            this.considerInfoControl.NotationChanged += new System.EventHandler<ShogiLib.NotationEventArgs>(this.considerInfoControl_NotationChanged);
            this.considerInfoControl.AddBookClick += new System.EventHandler(this.considerInfoControl_AddBookClick);
            this.considerInfoControl.BookEnabledCheckEvent += new ShogiGUI.MenuCheckEventHandler(this.considerInfoControl_BookEnabledCheckEvent);
            // 
            // ConsiderForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.considerInfoControl);
            this.Controls.Add(this.toolStrip1);
            this.HideOnClose = true;
            this.Name = "ConsiderForm";
            this.Load += new System.EventHandler(this.ConsiderForm_Load);
            this.Shown += new System.EventHandler(this.ConsiderForm_Shown);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
