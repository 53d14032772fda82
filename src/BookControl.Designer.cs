namespace ShogiGUI
{
    partial class BookControl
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BookControl));
            this.bookSplitContainer = new System.Windows.Forms.SplitContainer();
            this.downButton = new System.Windows.Forms.Button();
            this.upButton = new System.Windows.Forms.Button();
            this.defaultButton = new System.Windows.Forms.Button();
            this.loadButton = new System.Windows.Forms.Button();
            this.whiteWinLabel = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.blackWinLabel = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.gamesLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.bookContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.firstToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.upToolMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.evalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.evalForceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.evalGoodToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.evalBadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.evalBlunderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.evalNoneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.highLightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.evalListView = new System.Windows.Forms.ListView();
            this.engineEvalEvalColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.engineEvalDepthColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.engineEvalEngineNameColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.engineEvalVariationColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.bookEvalContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.firstBookEvalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.upBookEvalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.delBookEvalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.weightNumericUpDown = new ShogiGUI.ListViewNumericUpDown();
            this.evalutionComboBox = new ShogiGUI.ListViewComboBox();
            this.bookListView = new ShogiGUI.ScrollListView();
            this.bookMoveColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.bookEvalColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.bookWeightColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.bookGamesColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.bookResultColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.bookCommentColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.weightToolStripNumericUpDown = new ShogiGUI.ToolStripNumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.bookSplitContainer)).BeginInit();
            this.bookSplitContainer.Panel1.SuspendLayout();
            this.bookSplitContainer.Panel2.SuspendLayout();
            this.bookSplitContainer.SuspendLayout();
            this.bookContextMenuStrip.SuspendLayout();
            this.bookEvalContextMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.weightNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // bookSplitContainer
            // 
            resources.ApplyResources(this.bookSplitContainer, "bookSplitContainer");
            this.bookSplitContainer.Name = "bookSplitContainer";
            // 
            // bookSplitContainer.Panel1
            // 
            this.bookSplitContainer.Panel1.Controls.Add(this.downButton);
            this.bookSplitContainer.Panel1.Controls.Add(this.upButton);
            this.bookSplitContainer.Panel1.Controls.Add(this.weightNumericUpDown);
            this.bookSplitContainer.Panel1.Controls.Add(this.evalutionComboBox);
            this.bookSplitContainer.Panel1.Controls.Add(this.defaultButton);
            this.bookSplitContainer.Panel1.Controls.Add(this.loadButton);
            this.bookSplitContainer.Panel1.Controls.Add(this.whiteWinLabel);
            this.bookSplitContainer.Panel1.Controls.Add(this.label3);
            this.bookSplitContainer.Panel1.Controls.Add(this.blackWinLabel);
            this.bookSplitContainer.Panel1.Controls.Add(this.label2);
            this.bookSplitContainer.Panel1.Controls.Add(this.gamesLabel);
            this.bookSplitContainer.Panel1.Controls.Add(this.label1);
            this.bookSplitContainer.Panel1.Controls.Add(this.bookListView);
            // 
            // bookSplitContainer.Panel2
            // 
            this.bookSplitContainer.Panel2.Controls.Add(this.evalListView);
            // 
            // downButton
            // 
            resources.ApplyResources(this.downButton, "downButton");
            this.downButton.Name = "downButton";
            this.downButton.UseVisualStyleBackColor = true;
            this.downButton.Click += new System.EventHandler(this.downButton_Click);
            // 
            // upButton
            // 
            resources.ApplyResources(this.upButton, "upButton");
            this.upButton.Name = "upButton";
            this.upButton.UseVisualStyleBackColor = true;
            this.upButton.Click += new System.EventHandler(this.upButton_Click);
            // 
            // defaultButton
            // 
            resources.ApplyResources(this.defaultButton, "defaultButton");
            this.defaultButton.Name = "defaultButton";
            this.defaultButton.Click += new System.EventHandler(this.defaultButton_Click);
            // 
            // loadButton
            // 
            resources.ApplyResources(this.loadButton, "loadButton");
            this.loadButton.Name = "loadButton";
            this.loadButton.Click += new System.EventHandler(this.loadButton_Click);
            // 
            // whiteWinLabel
            // 
            resources.ApplyResources(this.whiteWinLabel, "whiteWinLabel");
            this.whiteWinLabel.BackColor = System.Drawing.SystemColors.Window;
            this.whiteWinLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.whiteWinLabel.Name = "whiteWinLabel";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // blackWinLabel
            // 
            resources.ApplyResources(this.blackWinLabel, "blackWinLabel");
            this.blackWinLabel.BackColor = System.Drawing.SystemColors.Window;
            this.blackWinLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.blackWinLabel.Name = "blackWinLabel";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // gamesLabel
            // 
            resources.ApplyResources(this.gamesLabel, "gamesLabel");
            this.gamesLabel.BackColor = System.Drawing.SystemColors.Window;
            this.gamesLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.gamesLabel.Name = "gamesLabel";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // bookContextMenuStrip
            // 
            this.bookContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.firstToolStripMenuItem,
            this.upToolMenuItem,
            this.deleteToolStripMenuItem,
            this.toolStripSeparator2,
            this.evalToolStripMenuItem,
            this.weightToolStripNumericUpDown,
            this.toolStripSeparator1,
            this.highLightToolStripMenuItem});
            this.bookContextMenuStrip.Name = "bookContextMenuStrip";
            resources.ApplyResources(this.bookContextMenuStrip, "bookContextMenuStrip");
            this.bookContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.bookContextMenuStrip_Opening);
            // 
            // firstToolStripMenuItem
            // 
            this.firstToolStripMenuItem.Name = "firstToolStripMenuItem";
            resources.ApplyResources(this.firstToolStripMenuItem, "firstToolStripMenuItem");
            this.firstToolStripMenuItem.Click += new System.EventHandler(this.firstToolStripMenuItem_Click);
            // 
            // upToolMenuItem
            // 
            this.upToolMenuItem.Name = "upToolMenuItem";
            resources.ApplyResources(this.upToolMenuItem, "upToolMenuItem");
            this.upToolMenuItem.Click += new System.EventHandler(this.upButton_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // evalToolStripMenuItem
            // 
            this.evalToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.evalForceToolStripMenuItem,
            this.evalGoodToolStripMenuItem,
            this.evalBadToolStripMenuItem,
            this.evalBlunderToolStripMenuItem,
            this.evalNoneToolStripMenuItem});
            this.evalToolStripMenuItem.Name = "evalToolStripMenuItem";
            resources.ApplyResources(this.evalToolStripMenuItem, "evalToolStripMenuItem");
            // 
            // evalForceToolStripMenuItem
            // 
            this.evalForceToolStripMenuItem.BackColor = System.Drawing.Color.DeepSkyBlue;
            this.evalForceToolStripMenuItem.Name = "evalForceToolStripMenuItem";
            resources.ApplyResources(this.evalForceToolStripMenuItem, "evalForceToolStripMenuItem");
            this.evalForceToolStripMenuItem.Click += new System.EventHandler(this.evalForceToolStripMenuItem_Click);
            // 
            // evalGoodToolStripMenuItem
            // 
            this.evalGoodToolStripMenuItem.BackColor = System.Drawing.Color.Lime;
            this.evalGoodToolStripMenuItem.Name = "evalGoodToolStripMenuItem";
            resources.ApplyResources(this.evalGoodToolStripMenuItem, "evalGoodToolStripMenuItem");
            this.evalGoodToolStripMenuItem.Click += new System.EventHandler(this.evalForceToolStripMenuItem_Click);
            // 
            // evalBadToolStripMenuItem
            // 
            this.evalBadToolStripMenuItem.BackColor = System.Drawing.Color.Yellow;
            this.evalBadToolStripMenuItem.Name = "evalBadToolStripMenuItem";
            resources.ApplyResources(this.evalBadToolStripMenuItem, "evalBadToolStripMenuItem");
            this.evalBadToolStripMenuItem.Click += new System.EventHandler(this.evalForceToolStripMenuItem_Click);
            // 
            // evalBlunderToolStripMenuItem
            // 
            this.evalBlunderToolStripMenuItem.BackColor = System.Drawing.Color.Red;
            this.evalBlunderToolStripMenuItem.Name = "evalBlunderToolStripMenuItem";
            resources.ApplyResources(this.evalBlunderToolStripMenuItem, "evalBlunderToolStripMenuItem");
            this.evalBlunderToolStripMenuItem.Click += new System.EventHandler(this.evalForceToolStripMenuItem_Click);
            // 
            // evalNoneToolStripMenuItem
            // 
            this.evalNoneToolStripMenuItem.Name = "evalNoneToolStripMenuItem";
            resources.ApplyResources(this.evalNoneToolStripMenuItem, "evalNoneToolStripMenuItem");
            this.evalNoneToolStripMenuItem.Click += new System.EventHandler(this.evalForceToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // highLightToolStripMenuItem
            // 
            this.highLightToolStripMenuItem.Name = "highLightToolStripMenuItem";
            resources.ApplyResources(this.highLightToolStripMenuItem, "highLightToolStripMenuItem");
            this.highLightToolStripMenuItem.Click += new System.EventHandler(this.highLightToolStripMenuItem_Click);
            // 
            // evalListView
            // 
            this.evalListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.engineEvalEvalColumnHeader,
            this.engineEvalDepthColumnHeader,
            this.engineEvalEngineNameColumnHeader,
            this.engineEvalVariationColumnHeader});
            this.evalListView.ContextMenuStrip = this.bookEvalContextMenuStrip;
            resources.ApplyResources(this.evalListView, "evalListView");
            this.evalListView.FullRowSelect = true;
            this.evalListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.evalListView.HideSelection = false;
            this.evalListView.MultiSelect = false;
            this.evalListView.Name = "evalListView";
            this.evalListView.ShowItemToolTips = true;
            this.evalListView.UseCompatibleStateImageBehavior = false;
            this.evalListView.View = System.Windows.Forms.View.Details;
            this.evalListView.DoubleClick += new System.EventHandler(this.evalListView_DoubleClick);
            this.evalListView.MouseEnter += new System.EventHandler(this.evalListView_MouseEnter);
            // 
            // engineEvalEvalColumnHeader
            // 
            resources.ApplyResources(this.engineEvalEvalColumnHeader, "engineEvalEvalColumnHeader");
            // 
            // engineEvalDepthColumnHeader
            // 
            resources.ApplyResources(this.engineEvalDepthColumnHeader, "engineEvalDepthColumnHeader");
            // 
            // engineEvalEngineNameColumnHeader
            // 
            resources.ApplyResources(this.engineEvalEngineNameColumnHeader, "engineEvalEngineNameColumnHeader");
            // 
            // engineEvalVariationColumnHeader
            // 
            resources.ApplyResources(this.engineEvalVariationColumnHeader, "engineEvalVariationColumnHeader");
            // 
            // bookEvalContextMenuStrip
            // 
            this.bookEvalContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.firstBookEvalToolStripMenuItem,
            this.upBookEvalToolStripMenuItem,
            this.delBookEvalToolStripMenuItem});
            this.bookEvalContextMenuStrip.Name = "bookEvalContextMenuStrip";
            resources.ApplyResources(this.bookEvalContextMenuStrip, "bookEvalContextMenuStrip");
            this.bookEvalContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.bookEvalContextMenuStrip_Opening);
            // 
            // firstBookEvalToolStripMenuItem
            // 
            this.firstBookEvalToolStripMenuItem.Name = "firstBookEvalToolStripMenuItem";
            resources.ApplyResources(this.firstBookEvalToolStripMenuItem, "firstBookEvalToolStripMenuItem");
            this.firstBookEvalToolStripMenuItem.Click += new System.EventHandler(this.firstBookEvalToolStripMenuItem_Click);
            // 
            // upBookEvalToolStripMenuItem
            // 
            this.upBookEvalToolStripMenuItem.Name = "upBookEvalToolStripMenuItem";
            resources.ApplyResources(this.upBookEvalToolStripMenuItem, "upBookEvalToolStripMenuItem");
            this.upBookEvalToolStripMenuItem.Click += new System.EventHandler(this.upBookEvalToolStripMenuItem_Click);
            // 
            // delBookEvalToolStripMenuItem
            // 
            this.delBookEvalToolStripMenuItem.Name = "delBookEvalToolStripMenuItem";
            resources.ApplyResources(this.delBookEvalToolStripMenuItem, "delBookEvalToolStripMenuItem");
            this.delBookEvalToolStripMenuItem.Click += new System.EventHandler(this.delBookEvalToolStripMenuItem_Click);
            // 
            // weightNumericUpDown
            // 
            this.weightNumericUpDown.DecimalPlaces = 2;
            resources.ApplyResources(this.weightNumericUpDown, "weightNumericUpDown");
            this.weightNumericUpDown.Name = "weightNumericUpDown";
            this.weightNumericUpDown.ValueChanged += new System.EventHandler(this.weightToolStripNumericUpDown_ValueChanged);
            // 
            // evalutionComboBox
            // 
            this.evalutionComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.evalutionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.evalutionComboBox, "evalutionComboBox");
            this.evalutionComboBox.FormattingEnabled = true;
            this.evalutionComboBox.Items.AddRange(new object[] {
            resources.GetString("evalutionComboBox.Items"),
            resources.GetString("evalutionComboBox.Items1"),
            resources.GetString("evalutionComboBox.Items2"),
            resources.GetString("evalutionComboBox.Items3"),
            resources.GetString("evalutionComboBox.Items4")});
            this.evalutionComboBox.Name = "evalutionComboBox";
            this.evalutionComboBox.SelectedIndexChanged += new System.EventHandler(this.evalutionComboBox_SelectedIndexChanged);
            this.evalutionComboBox.SelectionChangeCommitted += new System.EventHandler(this.evalutionComboBox_SelectionChangeCommitted);
            // 
            // bookListView
            // 
            resources.ApplyResources(this.bookListView, "bookListView");
            this.bookListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.bookMoveColumnHeader,
            this.bookEvalColumnHeader,
            this.bookWeightColumnHeader,
            this.bookGamesColumnHeader,
            this.bookResultColumnHeader,
            this.bookCommentColumnHeader});
            this.bookListView.ContextMenuStrip = this.bookContextMenuStrip;
            this.bookListView.FullRowSelect = true;
            this.bookListView.HideSelection = false;
            this.bookListView.MultiSelect = false;
            this.bookListView.Name = "bookListView";
            this.bookListView.OwnerDraw = true;
            this.bookListView.ShowItemToolTips = true;
            this.bookListView.UseCompatibleStateImageBehavior = false;
            this.bookListView.View = System.Windows.Forms.View.Details;
            this.bookListView.ScrollEvent += new System.EventHandler(this.bookListView_ScrollEvent);
            this.bookListView.Wheel += new System.Windows.Forms.MouseEventHandler(this.bookListView_Wheel);
            this.bookListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.bookListView_ColumnClick);
            this.bookListView.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.bookListView_DrawColumnHeader);
            this.bookListView.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.bookListView_DrawItem);
            this.bookListView.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.bookListView_DrawSubItem);
            this.bookListView.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.bookListView_ItemSelectionChanged);
            this.bookListView.SelectedIndexChanged += new System.EventHandler(this.bookListView_SelectedIndexChanged);
            this.bookListView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.bookListView_MouseClick);
            this.bookListView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.bookListView_MouseDown);
            this.bookListView.MouseEnter += new System.EventHandler(this.bookListView_MouseEnter);
            this.bookListView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.bookListView_MouseUp);
            this.bookListView.Resize += new System.EventHandler(this.bookListView_Resize);
            // 
            // bookMoveColumnHeader
            // 
            resources.ApplyResources(this.bookMoveColumnHeader, "bookMoveColumnHeader");
            // 
            // bookEvalColumnHeader
            // 
            resources.ApplyResources(this.bookEvalColumnHeader, "bookEvalColumnHeader");
            // 
            // bookWeightColumnHeader
            // 
            resources.ApplyResources(this.bookWeightColumnHeader, "bookWeightColumnHeader");
            // 
            // bookGamesColumnHeader
            // 
            resources.ApplyResources(this.bookGamesColumnHeader, "bookGamesColumnHeader");
            // 
            // bookResultColumnHeader
            // 
            resources.ApplyResources(this.bookResultColumnHeader, "bookResultColumnHeader");
            // 
            // bookCommentColumnHeader
            // 
            resources.ApplyResources(this.bookCommentColumnHeader, "bookCommentColumnHeader");
            // 
            // weightToolStripNumericUpDown
            // 
            this.weightToolStripNumericUpDown.AutoToolTip = true;
            this.weightToolStripNumericUpDown.DecimalPlaces = 2;
            this.weightToolStripNumericUpDown.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.weightToolStripNumericUpDown.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.weightToolStripNumericUpDown.Name = "weightToolStripNumericUpDown";
            resources.ApplyResources(this.weightToolStripNumericUpDown, "weightToolStripNumericUpDown");
            this.weightToolStripNumericUpDown.Value = new decimal(new int[] {
            100,
            0,
            0,
            131072});
            this.weightToolStripNumericUpDown.ValueChanged += new System.EventHandler(this.weightToolStripNumericUpDown_ValueChanged);
            // 
            // BookControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.bookSplitContainer);
            this.Name = "BookControl";
            this.FontChanged += new System.EventHandler(this.BookControl_FontChanged);
            this.bookSplitContainer.Panel1.ResumeLayout(false);
            this.bookSplitContainer.Panel1.PerformLayout();
            this.bookSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bookSplitContainer)).EndInit();
            this.bookSplitContainer.ResumeLayout(false);
            this.bookContextMenuStrip.ResumeLayout(false);
            this.bookEvalContextMenuStrip.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.weightNumericUpDown)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.SplitContainer bookSplitContainer;
        private System.Windows.Forms.Label label1;
        private ScrollListView bookListView;
        private System.Windows.Forms.ListView evalListView;
        private System.Windows.Forms.ColumnHeader engineEvalEvalColumnHeader;
        private System.Windows.Forms.ColumnHeader engineEvalDepthColumnHeader;
        private System.Windows.Forms.ColumnHeader engineEvalEngineNameColumnHeader;
        private System.Windows.Forms.ColumnHeader engineEvalVariationColumnHeader;
        private System.Windows.Forms.Label whiteWinLabel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label blackWinLabel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label gamesLabel;
        private System.Windows.Forms.ColumnHeader bookMoveColumnHeader;
        private System.Windows.Forms.ColumnHeader bookEvalColumnHeader;
        private System.Windows.Forms.ColumnHeader bookGamesColumnHeader;
        private System.Windows.Forms.ColumnHeader bookResultColumnHeader;
        private System.Windows.Forms.ColumnHeader bookWeightColumnHeader;
        private System.Windows.Forms.Button loadButton;
        private System.Windows.Forms.Button defaultButton;
        private System.Windows.Forms.ContextMenuStrip bookContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem upToolMenuItem;
        private System.Windows.Forms.ToolStripMenuItem firstToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private ToolStripNumericUpDown weightToolStripNumericUpDown;
        private ListViewComboBox evalutionComboBox;
        private ListViewNumericUpDown weightNumericUpDown;
        private System.Windows.Forms.Button downButton;
        private System.Windows.Forms.Button upButton;
        private System.Windows.Forms.ToolStripMenuItem evalToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem evalForceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem evalGoodToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem evalBadToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem evalBlunderToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem evalNoneToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip bookEvalContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem firstBookEvalToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem upBookEvalToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem delBookEvalToolStripMenuItem;
        private System.Windows.Forms.ColumnHeader bookCommentColumnHeader;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem highLightToolStripMenuItem;
    }
}
