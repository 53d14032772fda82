namespace ShogiGUI
{
    partial class Form1
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows フォーム デザイナーで生成されたコード

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.upSplitContainer = new System.Windows.Forms.SplitContainer();
            this.topInfoControl1 = new ShogiGUI.TopInfoControl();
            this.shogiBan1 = new ShogiGUI.ShogiBan();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.notationTabPage = new System.Windows.Forms.TabPage();
            this.notationListView1 = new ShogiGUI.NotationListView();
            this.bookTabPage = new System.Windows.Forms.TabPage();
            this.bookControl1 = new ShogiGUI.BookControl();
            this.controlPanel1 = new ShogiGUI.ControlPanel();
            this.evalGraph1 = new ShogiGUI.EvalGraphControl();
            this.graphContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.dockPanel1 = new WeifenLuo.WinFormsUI.Docking.DockPanel();
            this.kifuPlayTimer = new System.Windows.Forms.Timer(this.components);
            this.delayTimer = new System.Windows.Forms.Timer(this.components);
            this.remainTimer = new System.Windows.Forms.Timer(this.components);
            this.autosaveTimer = new System.Windows.Forms.Timer(this.components);
            this.autoUpdateTimer = new System.Windows.Forms.Timer(this.components);
            this.kifuOpenDialog = new System.Windows.Forms.OpenFileDialog();
            this.kifuSaveDialog = new System.Windows.Forms.SaveFileDialog();
            this.imageSaveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.bookOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.bookSaveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.kifExportFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.fileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.webImportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.warsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.boardImageSaveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.graphImageSaveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openAutoSaveFolderMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.exitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.undoMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.redoMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.takeBackToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.passMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.kifuCopyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ki2CopyToolMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sfenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.universalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.positionCopyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sfenMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bodMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem16 = new System.Windows.Forms.ToolStripMenuItem();
            this.imageCopyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.banCopyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.graphCopyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.webBoardCopyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.normalMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imgsrcMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.webBoardMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.positionPediaMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.searchStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.markToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.markRegistToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.boardEditMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.boardEditStartMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.boardEditSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.initialPositionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mateInitialPositionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.allPieceToBoxToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.boardEditReverseMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.boardEditTurnMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.boardReverseMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.thinkWindowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.commentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.treeDiagramMenuitem = new System.Windows.Forms.ToolStripMenuItem();
            this.analyzeListMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analyzeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.assistMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.jointBoardMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.layoutResetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gameMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newGameMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.considerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analyzerStartMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.enginSettingMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gameSetupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analyzeSettingMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hintSetupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.checkmateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.settingMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bookToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectBookToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newBookToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadBookToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.defaultBookLoadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveBookToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsBookToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bookCloseStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bookSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.bookInfoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bookEditToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mergeBookToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteBookToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportBookToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bookSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bookSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.dispBookEvaltoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bookCommentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bookEvalListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bookDiagramToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.howToMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.homePageMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.versionInfoMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.デバッグToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.latestGraphToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.engine0GraphToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.engine1GraphToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.engine2GraphToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newGameToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.considerToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.analtzeToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.resignToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.stopToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.rapidButton = new System.Windows.Forms.ToolStripButton();
            this.mattaButton = new System.Windows.Forms.ToolStripButton();
            this.toolSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.hintToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.mateToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.cancelStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.bookButton = new System.Windows.Forms.ToolStripButton();
            this.toolSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.updateButton = new System.Windows.Forms.ToolStripButton();
            this.autoUpdateCheckBox = new System.Windows.Forms.ToolStripButton();
            this.bookTitleLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.bookLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.coreTitleLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.coretoolStripLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.menuStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.upSplitContainer)).BeginInit();
            this.upSplitContainer.Panel1.SuspendLayout();
            this.upSplitContainer.Panel2.SuspendLayout();
            this.upSplitContainer.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.notationTabPage.SuspendLayout();
            this.bookTabPage.SuspendLayout();
            this.graphContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.fileMenuItem,
                this.editMenuItem,
                this.boardEditMenuItem,
                this.viewMenuItem,
                this.gameMenuItem,
                this.toolsMenuItem,
                this.bookToolStripMenuItem,
                this.helpMenuItem});
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.MenuActivate += new System.EventHandler(this.menuStrip_MenuActivate);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.newGameToolStripButton,
                this.considerToolStripButton,
                this.analtzeToolStripButton,
                this.toolSeparator1,
                this.resignToolStripButton,
                this.stopToolStripButton,
                this.rapidButton,
                this.mattaButton,
                this.toolSeparator2,
                this.hintToolStripButton,
                this.mateToolStripButton,
                this.cancelStripButton,
                this.toolSeparator3,
                this.bookButton,
                this.toolSeparator4,
                this.updateButton,
                this.autoUpdateCheckBox});
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.FontChanged += new System.EventHandler(this.toolStrip1_FontChanged);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.bookTitleLabel,
                this.bookLabel,
                this.coreTitleLabel,
                this.coretoolStripLabel});
            this.statusStrip1.Name = "statusStrip1";
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.upSplitContainer);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.dockPanel1);
            // 
            // upSplitContainer
            // 
            resources.ApplyResources(this.upSplitContainer, "upSplitContainer");
            this.upSplitContainer.Name = "upSplitContainer";
            // 
            // upSplitContainer.Panel1
            // 
            this.upSplitContainer.Panel1.Controls.Add(this.shogiBan1);
            this.upSplitContainer.Panel1.Controls.Add(this.topInfoControl1);
            this.upSplitContainer.Panel1.Resize += new System.EventHandler(this.upSplitContainer_Panel1_Resize);
            // 
            // upSplitContainer.Panel2
            // 
            this.upSplitContainer.Panel2.Controls.Add(this.tabControl1);
            this.upSplitContainer.Panel2.Controls.Add(this.controlPanel1);
            this.upSplitContainer.Panel2.Controls.Add(this.evalGraph1);
            this.upSplitContainer.Panel2.Resize += new System.EventHandler(this.upSplitContainer_Panel2_Resize);
            // 
            // topInfoControl1
            // 
            resources.ApplyResources(this.topInfoControl1, "topInfoControl1");
            this.topInfoControl1.Name = "topInfoControl1";
            this.topInfoControl1.Resize += new System.EventHandler(this.upSplitContainer_Panel1_Resize);
            // 
            // shogiBan1
            // 
            this.shogiBan1.AllowDrop = true;
            resources.ApplyResources(this.shogiBan1, "shogiBan1");
            this.shogiBan1.Name = "shogiBan1";
            this.shogiBan1.ShogiBanMode = ShogiGUI.ShogiBanMode.NORMAL;
            this.shogiBan1.NotationChanged += new System.EventHandler<ShogiLib.NotationEventArgs>(this.Form1_NotaitonChanged);
            this.shogiBan1.MakeMoveEvent += new System.EventHandler<ShogiLib.MakeMoveEventArgs>(this.shogiBan1_MakeMove);
            this.shogiBan1.DialogKey += new ShogiGUI.ShortCutEventHandler(this.shogiBan1_DialogKey);
            this.shogiBan1.ScreenSizeChanged += new System.EventHandler(this.shogiBan1_OffscreenSizeChanged);
            this.shogiBan1.AnimationEnd += new System.EventHandler(this.shogiBan1_AnimationEnd);
            this.shogiBan1.DragDrop += new System.Windows.Forms.DragEventHandler(this.shogiBan1_DragDrop);
            this.shogiBan1.DragEnter += new System.Windows.Forms.DragEventHandler(this.shogiBan1_DragEnter);
            this.shogiBan1.MouseEnter += new System.EventHandler(this.shogiBan1_MouseEnter);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.notationTabPage);
            this.tabControl1.Controls.Add(this.bookTabPage);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // notationTabPage
            // 
            this.notationTabPage.Controls.Add(this.notationListView1);
            resources.ApplyResources(this.notationTabPage, "notationTabPage");
            this.notationTabPage.Name = "notationTabPage";
            this.notationTabPage.UseVisualStyleBackColor = true;
            // 
            // notationListView1
            // 
            resources.ApplyResources(this.notationListView1, "notationListView1");
            this.notationListView1.Name = "notationListView1";
            this.notationListView1.NotationChanged += new System.EventHandler<ShogiLib.NotationEventArgs>(this.Form1_NotaitonChanged);
            // 
            // bookTabPage
            // 
            this.bookTabPage.Controls.Add(this.bookControl1);
            resources.ApplyResources(this.bookTabPage, "bookTabPage");
            this.bookTabPage.Name = "bookTabPage";
            this.bookTabPage.UseVisualStyleBackColor = true;
            // 
            // bookControl1
            // 
            this.bookControl1.AllowDrop = true;
            resources.ApplyResources(this.bookControl1, "bookControl1");
            this.bookControl1.Name = "bookControl1";
            this.bookControl1.BookChangedEvent += new ShogiGUI.BookEventHandler(this.Form1_BookChangedEvent);
            this.bookControl1.MakeMoveEvent += new System.EventHandler<ShogiLib.MakeMoveEventArgs>(this.shogiBan1_MakeMove);
            this.bookControl1.EvalListViewDoubleBlick += new ShogiGUI.ListViewDoubleClickEventHandler(this.bookControl1_EvalListViewDoubleBlick);
            this.bookControl1.LoadButtonClick += new System.EventHandler(this.loadBookToolStripMenuItem_Click);
            this.bookControl1.DefaultLoadButtonClick += new System.EventHandler(this.defaultBookLoadToolStripMenuItem_Click);
            this.bookControl1.DragDrop += new System.Windows.Forms.DragEventHandler(this.bookControl1_DragDrop);
            this.bookControl1.DragEnter += new System.Windows.Forms.DragEventHandler(this.bookControl1_DragEnter);
            // 
            // controlPanel1
            // 
            resources.ApplyResources(this.controlPanel1, "controlPanel1");
            this.controlPanel1.Name = "controlPanel1";
            this.controlPanel1.NotationChanged += new System.EventHandler<ShogiLib.NotationEventArgs>(this.Form1_NotaitonChanged);
            this.controlPanel1.ReverseClick += new System.EventHandler(this.boardReverseMenuItem_Click);
            this.controlPanel1.PlayClick += new System.EventHandler(this.controlPanel1_PlayClick);
            this.controlPanel1.DialogKey += new ShogiGUI.ShortCutEventHandler(this.shogiBan1_DialogKey);
            // 
            // evalGraph1
            // 
            this.evalGraph1.ContextMenuStrip = this.graphContextMenuStrip;
            resources.ApplyResources(this.evalGraph1, "evalGraph1");
            this.evalGraph1.Name = "evalGraph1";
            this.evalGraph1.NotationChanged += new System.EventHandler<ShogiLib.NotationEventArgs>(this.Form1_NotaitonChanged);
            this.evalGraph1.MouseEnter += new System.EventHandler(this.evalGraph1_MouseEnter);
            // 
            // graphContextMenuStrip
            // 
            this.graphContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.latestGraphToolStripMenuItem,
                this.engine0GraphToolStripMenuItem,
                this.engine1GraphToolStripMenuItem,
                this.engine2GraphToolStripMenuItem});
            this.graphContextMenuStrip.Name = "graphContextMenuStrip";
            this.graphContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.graphContextMenuStrip_Opening);
            // 
            // dockPanel1
            // 
            resources.ApplyResources(this.dockPanel1, "dockPanel1");
            this.dockPanel1.Name = "dockPanel1";
            this.dockPanel1.Theme = new ShogiGUI.DockTheme.PlainTheme();
            // 
            // kifuPlayTimer
            // 
            this.kifuPlayTimer.Interval = 500;
            this.kifuPlayTimer.Tick += new System.EventHandler(this.playTimer_Tick);
            // 
            // delayTimer
            // 
            this.delayTimer.Interval = 300;
            this.delayTimer.Tick += new System.EventHandler(this.delayTimer_Tick);
            // 
            // remainTimer
            // 
            this.remainTimer.Interval = 1000;
            this.remainTimer.Tick += new System.EventHandler(this.remainTimer_Tick);
            // 
            // autosaveTimer
            // 
            this.autosaveTimer.Interval = 300000;
            this.autosaveTimer.Tick += new System.EventHandler(this.autosaveTimer_Tick);
            // 
            // autoUpdateTimer
            // 
            this.autoUpdateTimer.Interval = 30000;
            this.autoUpdateTimer.Tick += new System.EventHandler(this.autoUpdateTimer_Tick);
            // 
            // kifuOpenDialog
            // 
            resources.ApplyResources(this.kifuOpenDialog, "kifuOpenDialog");
            // 
            // kifuSaveDialog
            // 
            this.kifuSaveDialog.DefaultExt = "kif";
            resources.ApplyResources(this.kifuSaveDialog, "kifuSaveDialog");
            // 
            // imageSaveFileDialog
            // 
            this.imageSaveFileDialog.DefaultExt = "jpg";
            resources.ApplyResources(this.imageSaveFileDialog, "imageSaveFileDialog");
            // 
            // bookOpenFileDialog
            // 
            this.bookOpenFileDialog.DefaultExt = "sbk";
            resources.ApplyResources(this.bookOpenFileDialog, "bookOpenFileDialog");
            // 
            // bookSaveFileDialog
            // 
            this.bookSaveFileDialog.DefaultExt = "sbk";
            resources.ApplyResources(this.bookSaveFileDialog, "bookSaveFileDialog");
            // 
            // kifExportFileDialog
            // 
            this.kifExportFileDialog.DefaultExt = "kif";
            resources.ApplyResources(this.kifExportFileDialog, "kifExportFileDialog");
            // 
            // fileMenuItem
            // 
            this.fileMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.newMenuItem,
                this.openMenuItem,
                this.saveMenuItem,
                this.saveAsMenuItem,
                this.fileSeparator1,
                this.webImportMenuItem,
                this.warsToolStripMenuItem,
                this.fileSeparator2,
                this.boardImageSaveMenuItem,
                this.graphImageSaveMenuItem,
                this.openAutoSaveFolderMenuItem,
                this.fileSeparator3,
                this.exitMenuItem});
            this.fileMenuItem.Name = "fileMenuItem";
            resources.ApplyResources(this.fileMenuItem, "fileMenuItem");
            this.fileMenuItem.DropDownOpening += new System.EventHandler(this.FileMenuItem_DropDownOpening);
            // 
            // newMenuItem
            // 
            this.newMenuItem.Name = "newMenuItem";
            this.newMenuItem.ShortcutKeys = (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N);
            resources.ApplyResources(this.newMenuItem, "newMenuItem");
            this.newMenuItem.Click += new System.EventHandler(this.newMenuItem_Click);
            // 
            // openMenuItem
            // 
            this.openMenuItem.Name = "openMenuItem";
            this.openMenuItem.ShortcutKeys = (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O);
            resources.ApplyResources(this.openMenuItem, "openMenuItem");
            this.openMenuItem.Click += new System.EventHandler(this.kifuOpen_Click);
            // 
            // saveMenuItem
            // 
            this.saveMenuItem.Name = "saveMenuItem";
            this.saveMenuItem.ShortcutKeys = (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S);
            resources.ApplyResources(this.saveMenuItem, "saveMenuItem");
            this.saveMenuItem.Click += new System.EventHandler(this.kifuSave_Click);
            // 
            // saveAsMenuItem
            // 
            this.saveAsMenuItem.Name = "saveAsMenuItem";
            resources.ApplyResources(this.saveAsMenuItem, "saveAsMenuItem");
            this.saveAsMenuItem.Click += new System.EventHandler(this.saveAsMenuItem_Click);
            // 
            // fileSeparator1
            // 
            this.fileSeparator1.Name = "fileSeparator1";
            // 
            // webImportMenuItem
            // 
            this.webImportMenuItem.Name = "webImportMenuItem";
            resources.ApplyResources(this.webImportMenuItem, "webImportMenuItem");
            this.webImportMenuItem.Click += new System.EventHandler(this.webImportMenuItem_Click);
            // 
            // warsToolStripMenuItem
            // 
            this.warsToolStripMenuItem.Name = "warsToolStripMenuItem";
            resources.ApplyResources(this.warsToolStripMenuItem, "warsToolStripMenuItem");
            this.warsToolStripMenuItem.Click += new System.EventHandler(this.warsToolStripMenuItem_Click);
            // 
            // fileSeparator2
            // 
            this.fileSeparator2.Name = "fileSeparator2";
            // 
            // boardImageSaveMenuItem
            // 
            this.boardImageSaveMenuItem.Name = "boardImageSaveMenuItem";
            resources.ApplyResources(this.boardImageSaveMenuItem, "boardImageSaveMenuItem");
            this.boardImageSaveMenuItem.Click += new System.EventHandler(this.boardImageSaveMenuItem_Click);
            // 
            // graphImageSaveMenuItem
            // 
            this.graphImageSaveMenuItem.Name = "graphImageSaveMenuItem";
            resources.ApplyResources(this.graphImageSaveMenuItem, "graphImageSaveMenuItem");
            this.graphImageSaveMenuItem.Click += new System.EventHandler(this.graphImageSaveMenuItem_Click);
            // 
            // openAutoSaveFolderMenuItem
            // 
            this.openAutoSaveFolderMenuItem.Name = "openAutoSaveFolderMenuItem";
            resources.ApplyResources(this.openAutoSaveFolderMenuItem, "openAutoSaveFolderMenuItem");
            this.openAutoSaveFolderMenuItem.Click += new System.EventHandler(this.openAutoSaveFolderMenuItem_Click);
            // 
            // fileSeparator3
            // 
            this.fileSeparator3.Name = "fileSeparator3";
            // 
            // exitMenuItem
            // 
            this.exitMenuItem.Name = "exitMenuItem";
            resources.ApplyResources(this.exitMenuItem, "exitMenuItem");
            this.exitMenuItem.Click += new System.EventHandler(this.ExitMenuItem_Click);
            // 
            // editMenuItem
            // 
            this.editMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.undoMenuItem,
                this.redoMenuItem,
                this.editSeparator1,
                this.takeBackToolStripMenuItem,
                this.passMenuItem,
                this.editSeparator2,
                this.kifuCopyMenuItem,
                this.positionCopyMenuItem,
                this.imageCopyMenuItem,
                this.webBoardCopyMenuItem,
                this.pasteMenuItem,
                this.editSeparator3,
                this.searchStripMenuItem,
                this.markToolStripMenuItem,
                this.markRegistToolStripMenuItem});
            this.editMenuItem.Name = "editMenuItem";
            resources.ApplyResources(this.editMenuItem, "editMenuItem");
            this.editMenuItem.DropDownOpening += new System.EventHandler(this.EditMenuItem_DropDownOpening);
            // 
            // undoMenuItem
            // 
            this.undoMenuItem.Name = "undoMenuItem";
            resources.ApplyResources(this.undoMenuItem, "undoMenuItem");
            this.undoMenuItem.Click += new System.EventHandler(this.undoMenuItem_Click);
            // 
            // redoMenuItem
            // 
            this.redoMenuItem.Name = "redoMenuItem";
            resources.ApplyResources(this.redoMenuItem, "redoMenuItem");
            this.redoMenuItem.Click += new System.EventHandler(this.redoMenuItem_Click);
            // 
            // editSeparator1
            // 
            this.editSeparator1.Name = "editSeparator1";
            // 
            // takeBackToolStripMenuItem
            // 
            this.takeBackToolStripMenuItem.Name = "takeBackToolStripMenuItem";
            resources.ApplyResources(this.takeBackToolStripMenuItem, "takeBackToolStripMenuItem");
            this.takeBackToolStripMenuItem.Click += new System.EventHandler(this.takeBackToolStripMenuItem_Click);
            // 
            // passMenuItem
            // 
            this.passMenuItem.Name = "passMenuItem";
            resources.ApplyResources(this.passMenuItem, "passMenuItem");
            this.passMenuItem.Click += new System.EventHandler(this.passMenuItem_Click);
            // 
            // editSeparator2
            // 
            this.editSeparator2.Name = "editSeparator2";
            // 
            // kifuCopyMenuItem
            // 
            this.kifuCopyMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.copyMenuItem,
                this.ki2CopyToolMenuItem,
                this.sfenToolStripMenuItem,
                this.universalToolStripMenuItem});
            this.kifuCopyMenuItem.Name = "kifuCopyMenuItem";
            resources.ApplyResources(this.kifuCopyMenuItem, "kifuCopyMenuItem");
            // 
            // copyMenuItem
            // 
            this.copyMenuItem.Name = "copyMenuItem";
            resources.ApplyResources(this.copyMenuItem, "copyMenuItem");
            this.copyMenuItem.Click += new System.EventHandler(this.copyMenuItem_Click);
            // 
            // ki2CopyToolMenuItem
            // 
            this.ki2CopyToolMenuItem.Name = "ki2CopyToolMenuItem";
            resources.ApplyResources(this.ki2CopyToolMenuItem, "ki2CopyToolMenuItem");
            this.ki2CopyToolMenuItem.Click += new System.EventHandler(this.ki2CopyToolMenuItem_Click);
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
            // positionCopyMenuItem
            // 
            this.positionCopyMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.sfenMenuItem,
                this.bodMenuItem,
                this.toolStripMenuItem16});
            this.positionCopyMenuItem.Name = "positionCopyMenuItem";
            resources.ApplyResources(this.positionCopyMenuItem, "positionCopyMenuItem");
            // 
            // sfenMenuItem
            // 
            this.sfenMenuItem.Name = "sfenMenuItem";
            resources.ApplyResources(this.sfenMenuItem, "sfenMenuItem");
            this.sfenMenuItem.Click += new System.EventHandler(this.sfenMenuItem_Click);
            // 
            // bodMenuItem
            // 
            this.bodMenuItem.Name = "bodMenuItem";
            resources.ApplyResources(this.bodMenuItem, "bodMenuItem");
            this.bodMenuItem.Click += new System.EventHandler(this.bodMenuItem_Click);
            // 
            // toolStripMenuItem16
            // 
            this.toolStripMenuItem16.Name = "toolStripMenuItem16";
            resources.ApplyResources(this.toolStripMenuItem16, "toolStripMenuItem16");
            this.toolStripMenuItem16.Click += new System.EventHandler(this.toolStripMenuItem16_Click);
            // 
            // imageCopyMenuItem
            // 
            this.imageCopyMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.banCopyMenuItem,
                this.graphCopyMenuItem});
            this.imageCopyMenuItem.Name = "imageCopyMenuItem";
            resources.ApplyResources(this.imageCopyMenuItem, "imageCopyMenuItem");
            // 
            // banCopyMenuItem
            // 
            this.banCopyMenuItem.Name = "banCopyMenuItem";
            resources.ApplyResources(this.banCopyMenuItem, "banCopyMenuItem");
            this.banCopyMenuItem.Click += new System.EventHandler(this.banCopyMenuItem_Click);
            // 
            // graphCopyMenuItem
            // 
            this.graphCopyMenuItem.Name = "graphCopyMenuItem";
            resources.ApplyResources(this.graphCopyMenuItem, "graphCopyMenuItem");
            this.graphCopyMenuItem.Click += new System.EventHandler(this.graphCopyMenuItem_Click);
            // 
            // webBoardCopyMenuItem
            // 
            this.webBoardCopyMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.normalMenuItem,
                this.imgsrcMenuItem,
                this.webBoardMenuItem,
                this.positionPediaMenuItem});
            this.webBoardCopyMenuItem.Name = "webBoardCopyMenuItem";
            resources.ApplyResources(this.webBoardCopyMenuItem, "webBoardCopyMenuItem");
            // 
            // normalMenuItem
            // 
            this.normalMenuItem.Name = "normalMenuItem";
            resources.ApplyResources(this.normalMenuItem, "normalMenuItem");
            this.normalMenuItem.Click += new System.EventHandler(this.normalMenuItem_Click);
            // 
            // imgsrcMenuItem
            // 
            this.imgsrcMenuItem.Name = "imgsrcMenuItem";
            resources.ApplyResources(this.imgsrcMenuItem, "imgsrcMenuItem");
            this.imgsrcMenuItem.Click += new System.EventHandler(this.imgsrcMenuItem_Click);
            // 
            // webBoardMenuItem
            // 
            this.webBoardMenuItem.Name = "webBoardMenuItem";
            resources.ApplyResources(this.webBoardMenuItem, "webBoardMenuItem");
            this.webBoardMenuItem.Click += new System.EventHandler(this.webBoardMenuItem_Click);
            // 
            // positionPediaMenuItem
            // 
            this.positionPediaMenuItem.Name = "positionPediaMenuItem";
            resources.ApplyResources(this.positionPediaMenuItem, "positionPediaMenuItem");
            this.positionPediaMenuItem.Click += new System.EventHandler(this.positionPediaMenuItem_Click);
            // 
            // pasteMenuItem
            // 
            this.pasteMenuItem.Name = "pasteMenuItem";
            resources.ApplyResources(this.pasteMenuItem, "pasteMenuItem");
            this.pasteMenuItem.Click += new System.EventHandler(this.pasteMenuItem_Click);
            // 
            // editSeparator3
            // 
            this.editSeparator3.Name = "editSeparator3";
            // 
            // searchStripMenuItem
            // 
            this.searchStripMenuItem.Name = "searchStripMenuItem";
            this.searchStripMenuItem.ShortcutKeys = (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F);
            resources.ApplyResources(this.searchStripMenuItem, "searchStripMenuItem");
            this.searchStripMenuItem.Click += new System.EventHandler(this.searchStripMenuItem_Click);
            // 
            // markToolStripMenuItem
            // 
            this.markToolStripMenuItem.Name = "markToolStripMenuItem";
            resources.ApplyResources(this.markToolStripMenuItem, "markToolStripMenuItem");
            this.markToolStripMenuItem.Click += new System.EventHandler(this.markToolStripMenuItem_Click);
            // 
            // markRegistToolStripMenuItem
            // 
            this.markRegistToolStripMenuItem.Name = "markRegistToolStripMenuItem";
            resources.ApplyResources(this.markRegistToolStripMenuItem, "markRegistToolStripMenuItem");
            this.markRegistToolStripMenuItem.Click += new System.EventHandler(this.markRegistToolStripMenuItem_Click);
            // 
            // boardEditMenuItem
            // 
            this.boardEditMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.boardEditStartMenuItem,
                this.boardEditSeparator1,
                this.initialPositionMenuItem,
                this.mateInitialPositionMenuItem,
                this.allPieceToBoxToolStripMenuItem,
                this.boardEditReverseMenuItem,
                this.boardEditTurnMenuItem});
            this.boardEditMenuItem.Name = "boardEditMenuItem";
            resources.ApplyResources(this.boardEditMenuItem, "boardEditMenuItem");
            this.boardEditMenuItem.DropDownOpening += new System.EventHandler(this.BoardEditMenuItem_DropDownOpening);
            // 
            // boardEditStartMenuItem
            // 
            this.boardEditStartMenuItem.Name = "boardEditStartMenuItem";
            resources.ApplyResources(this.boardEditStartMenuItem, "boardEditStartMenuItem");
            this.boardEditStartMenuItem.Click += new System.EventHandler(this.BoardEditStartMenuItem_Click);
            // 
            // boardEditSeparator1
            // 
            this.boardEditSeparator1.Name = "boardEditSeparator1";
            // 
            // initialPositionMenuItem
            // 
            this.initialPositionMenuItem.Name = "initialPositionMenuItem";
            resources.ApplyResources(this.initialPositionMenuItem, "initialPositionMenuItem");
            this.initialPositionMenuItem.Click += new System.EventHandler(this.InitialPositionMenuItem_Click);
            // 
            // mateInitialPositionMenuItem
            // 
            this.mateInitialPositionMenuItem.Name = "mateInitialPositionMenuItem";
            resources.ApplyResources(this.mateInitialPositionMenuItem, "mateInitialPositionMenuItem");
            this.mateInitialPositionMenuItem.Click += new System.EventHandler(this.MateInitialPositionMenuItem_Click);
            // 
            // allPieceToBoxToolStripMenuItem
            // 
            this.allPieceToBoxToolStripMenuItem.Name = "allPieceToBoxToolStripMenuItem";
            resources.ApplyResources(this.allPieceToBoxToolStripMenuItem, "allPieceToBoxToolStripMenuItem");
            this.allPieceToBoxToolStripMenuItem.Click += new System.EventHandler(this.AllPieceToBoxToolStripMenuItem_Click);
            // 
            // boardEditReverseMenuItem
            // 
            this.boardEditReverseMenuItem.Name = "boardEditReverseMenuItem";
            resources.ApplyResources(this.boardEditReverseMenuItem, "boardEditReverseMenuItem");
            this.boardEditReverseMenuItem.Click += new System.EventHandler(this.BoardEditReverseMenuItem_Click);
            // 
            // boardEditTurnMenuItem
            // 
            this.boardEditTurnMenuItem.Name = "boardEditTurnMenuItem";
            resources.ApplyResources(this.boardEditTurnMenuItem, "boardEditTurnMenuItem");
            this.boardEditTurnMenuItem.Click += new System.EventHandler(this.BoardEditTurnMenuItem_Click);
            // 
            // viewMenuItem
            // 
            this.viewMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.boardReverseMenuItem,
                this.viewSeparator1,
                this.thinkWindowToolStripMenuItem,
                this.commentToolStripMenuItem,
                this.treeDiagramMenuitem,
                this.analyzeListMenuItem,
                this.analyzeMenuItem,
                this.assistMenuItem,
                this.jointBoardMenuItem,
                this.viewSeparator2,
                this.layoutResetToolStripMenuItem});
            this.viewMenuItem.Name = "viewMenuItem";
            resources.ApplyResources(this.viewMenuItem, "viewMenuItem");
            this.viewMenuItem.DropDownOpening += new System.EventHandler(this.ViewMenuItem_DropDownOpening);
            // 
            // boardReverseMenuItem
            // 
            this.boardReverseMenuItem.Name = "boardReverseMenuItem";
            this.boardReverseMenuItem.ShortcutKeys = (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.T);
            resources.ApplyResources(this.boardReverseMenuItem, "boardReverseMenuItem");
            this.boardReverseMenuItem.Click += new System.EventHandler(this.boardReverseMenuItem_Click);
            // 
            // viewSeparator1
            // 
            this.viewSeparator1.Name = "viewSeparator1";
            // 
            // thinkWindowToolStripMenuItem
            // 
            this.thinkWindowToolStripMenuItem.Name = "thinkWindowToolStripMenuItem";
            resources.ApplyResources(this.thinkWindowToolStripMenuItem, "thinkWindowToolStripMenuItem");
            this.thinkWindowToolStripMenuItem.Click += new System.EventHandler(this.thinkToolStripMenuItem_Click);
            // 
            // commentToolStripMenuItem
            // 
            this.commentToolStripMenuItem.Name = "commentToolStripMenuItem";
            resources.ApplyResources(this.commentToolStripMenuItem, "commentToolStripMenuItem");
            this.commentToolStripMenuItem.Click += new System.EventHandler(this.commentToolStripMenuItem_Click);
            // 
            // treeDiagramMenuitem
            // 
            this.treeDiagramMenuitem.Name = "treeDiagramMenuitem";
            resources.ApplyResources(this.treeDiagramMenuitem, "treeDiagramMenuitem");
            this.treeDiagramMenuitem.Click += new System.EventHandler(this.treeDiagramMenuitem_Click);
            // 
            // analyzeListMenuItem
            // 
            this.analyzeListMenuItem.Name = "analyzeListMenuItem";
            resources.ApplyResources(this.analyzeListMenuItem, "analyzeListMenuItem");
            this.analyzeListMenuItem.Click += new System.EventHandler(this.analyzeListMenuItem_Click);
            // 
            // analyzeMenuItem
            // 
            this.analyzeMenuItem.Name = "analyzeMenuItem";
            resources.ApplyResources(this.analyzeMenuItem, "analyzeMenuItem");
            this.analyzeMenuItem.Click += new System.EventHandler(this.analyzeMenuItem_Click);
            // 
            // assistMenuItem
            // 
            this.assistMenuItem.Name = "assistMenuItem";
            resources.ApplyResources(this.assistMenuItem, "assistMenuItem");
            this.assistMenuItem.Click += new System.EventHandler(this.assistMenuItem_Click);
            // 
            // jointBoardMenuItem
            // 
            this.jointBoardMenuItem.Name = "jointBoardMenuItem";
            resources.ApplyResources(this.jointBoardMenuItem, "jointBoardMenuItem");
            this.jointBoardMenuItem.Click += new System.EventHandler(this.jointBoardMenuItem_Click);
            // 
            // viewSeparator2
            // 
            this.viewSeparator2.Name = "viewSeparator2";
            // 
            // layoutResetToolStripMenuItem
            // 
            this.layoutResetToolStripMenuItem.Name = "layoutResetToolStripMenuItem";
            resources.ApplyResources(this.layoutResetToolStripMenuItem, "layoutResetToolStripMenuItem");
            this.layoutResetToolStripMenuItem.Click += new System.EventHandler(this.layoutResetToolStripMenuItem_Click);
            // 
            // gameMenuItem
            // 
            this.gameMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.newGameMenuItem,
                this.considerMenuItem,
                this.analyzerStartMenuItem});
            this.gameMenuItem.Name = "gameMenuItem";
            resources.ApplyResources(this.gameMenuItem, "gameMenuItem");
            this.gameMenuItem.DropDownOpening += new System.EventHandler(this.GameMenuItem_DropDownOpening);
            // 
            // newGameMenuItem
            // 
            this.newGameMenuItem.Name = "newGameMenuItem";
            resources.ApplyResources(this.newGameMenuItem, "newGameMenuItem");
            this.newGameMenuItem.Click += new System.EventHandler(this.newGameMenuItem_Click);
            // 
            // considerMenuItem
            // 
            this.considerMenuItem.Name = "considerMenuItem";
            resources.ApplyResources(this.considerMenuItem, "considerMenuItem");
            this.considerMenuItem.Click += new System.EventHandler(this.considerMenuItemButton_Click);
            // 
            // analyzerStartMenuItem
            // 
            this.analyzerStartMenuItem.Name = "analyzerStartMenuItem";
            resources.ApplyResources(this.analyzerStartMenuItem, "analyzerStartMenuItem");
            this.analyzerStartMenuItem.Click += new System.EventHandler(this.analyzerStartMenuItem_Click);
            // 
            // toolsMenuItem
            // 
            this.toolsMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.enginSettingMenuItem,
                this.gameSetupMenuItem,
                this.analyzeSettingMenuItem,
                this.hintSetupMenuItem,
                this.checkmateToolStripMenuItem,
                this.toolsSeparator1,
                this.settingMenuItem});
            this.toolsMenuItem.Name = "toolsMenuItem";
            resources.ApplyResources(this.toolsMenuItem, "toolsMenuItem");
            this.toolsMenuItem.DropDownOpened += new System.EventHandler(this.toolsMenuItem_DropDownOpened);
            // 
            // enginSettingMenuItem
            // 
            this.enginSettingMenuItem.Name = "enginSettingMenuItem";
            resources.ApplyResources(this.enginSettingMenuItem, "enginSettingMenuItem");
            this.enginSettingMenuItem.Click += new System.EventHandler(this.enginSettingMenuItem_Click);
            // 
            // gameSetupMenuItem
            // 
            this.gameSetupMenuItem.Name = "gameSetupMenuItem";
            resources.ApplyResources(this.gameSetupMenuItem, "gameSetupMenuItem");
            this.gameSetupMenuItem.Click += new System.EventHandler(this.gameSetupMenuItem_Click);
            // 
            // analyzeSettingMenuItem
            // 
            this.analyzeSettingMenuItem.Name = "analyzeSettingMenuItem";
            resources.ApplyResources(this.analyzeSettingMenuItem, "analyzeSettingMenuItem");
            this.analyzeSettingMenuItem.Click += new System.EventHandler(this.analyzeSettingMenuItem_Click);
            // 
            // hintSetupMenuItem
            // 
            this.hintSetupMenuItem.Name = "hintSetupMenuItem";
            resources.ApplyResources(this.hintSetupMenuItem, "hintSetupMenuItem");
            this.hintSetupMenuItem.Click += new System.EventHandler(this.hintSetupMenuItem_Click);
            // 
            // checkmateToolStripMenuItem
            // 
            this.checkmateToolStripMenuItem.Name = "checkmateToolStripMenuItem";
            resources.ApplyResources(this.checkmateToolStripMenuItem, "checkmateToolStripMenuItem");
            this.checkmateToolStripMenuItem.Click += new System.EventHandler(this.checkmateToolStripMenuItem_Click);
            // 
            // toolsSeparator1
            // 
            this.toolsSeparator1.Name = "toolsSeparator1";
            // 
            // settingMenuItem
            // 
            this.settingMenuItem.Name = "settingMenuItem";
            resources.ApplyResources(this.settingMenuItem, "settingMenuItem");
            this.settingMenuItem.Click += new System.EventHandler(this.settingMenuItem_Click);
            // 
            // bookToolStripMenuItem
            // 
            this.bookToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.selectBookToolStripMenuItem,
                this.newBookToolStripMenuItem,
                this.loadBookToolStripMenuItem,
                this.defaultBookLoadToolStripMenuItem,
                this.saveBookToolStripMenuItem,
                this.saveAsBookToolStripMenuItem,
                this.bookCloseStripMenuItem,
                this.bookSeparator1,
                this.bookInfoToolStripMenuItem,
                this.bookEditToolStripMenuItem,
                this.mergeBookToolStripMenuItem,
                this.pasteBookToolStripMenuItem,
                this.exportBookToolStripMenuItem,
                this.bookSetupToolStripMenuItem,
                this.bookSeparator2,
                this.dispBookEvaltoolStripMenuItem,
                this.bookCommentToolStripMenuItem,
                this.bookEvalListToolStripMenuItem,
                this.bookDiagramToolStripMenuItem});
            this.bookToolStripMenuItem.Name = "bookToolStripMenuItem";
            resources.ApplyResources(this.bookToolStripMenuItem, "bookToolStripMenuItem");
            this.bookToolStripMenuItem.DropDownOpened += new System.EventHandler(this.bookToolStripMenuItem_DropDownOpened);
            // 
            // selectBookToolStripMenuItem
            // 
            this.selectBookToolStripMenuItem.Name = "selectBookToolStripMenuItem";
            resources.ApplyResources(this.selectBookToolStripMenuItem, "selectBookToolStripMenuItem");
            // 
            // newBookToolStripMenuItem
            // 
            this.newBookToolStripMenuItem.Name = "newBookToolStripMenuItem";
            resources.ApplyResources(this.newBookToolStripMenuItem, "newBookToolStripMenuItem");
            this.newBookToolStripMenuItem.Click += new System.EventHandler(this.newBookToolStripMenuItem_Click);
            // 
            // loadBookToolStripMenuItem
            // 
            this.loadBookToolStripMenuItem.Name = "loadBookToolStripMenuItem";
            resources.ApplyResources(this.loadBookToolStripMenuItem, "loadBookToolStripMenuItem");
            this.loadBookToolStripMenuItem.Click += new System.EventHandler(this.loadBookToolStripMenuItem_Click);
            // 
            // defaultBookLoadToolStripMenuItem
            // 
            this.defaultBookLoadToolStripMenuItem.Name = "defaultBookLoadToolStripMenuItem";
            resources.ApplyResources(this.defaultBookLoadToolStripMenuItem, "defaultBookLoadToolStripMenuItem");
            this.defaultBookLoadToolStripMenuItem.Click += new System.EventHandler(this.defaultBookLoadToolStripMenuItem_Click);
            // 
            // saveBookToolStripMenuItem
            // 
            this.saveBookToolStripMenuItem.Name = "saveBookToolStripMenuItem";
            resources.ApplyResources(this.saveBookToolStripMenuItem, "saveBookToolStripMenuItem");
            this.saveBookToolStripMenuItem.Click += new System.EventHandler(this.saveBookToolStripMenuItem_Click);
            // 
            // saveAsBookToolStripMenuItem
            // 
            this.saveAsBookToolStripMenuItem.Name = "saveAsBookToolStripMenuItem";
            resources.ApplyResources(this.saveAsBookToolStripMenuItem, "saveAsBookToolStripMenuItem");
            this.saveAsBookToolStripMenuItem.Click += new System.EventHandler(this.saveAsStripMenuItem_Click);
            // 
            // bookCloseStripMenuItem
            // 
            this.bookCloseStripMenuItem.Name = "bookCloseStripMenuItem";
            resources.ApplyResources(this.bookCloseStripMenuItem, "bookCloseStripMenuItem");
            this.bookCloseStripMenuItem.Click += new System.EventHandler(this.bookCloseStripMenuItem_Click);
            // 
            // bookSeparator1
            // 
            this.bookSeparator1.Name = "bookSeparator1";
            // 
            // bookInfoToolStripMenuItem
            // 
            this.bookInfoToolStripMenuItem.Name = "bookInfoToolStripMenuItem";
            resources.ApplyResources(this.bookInfoToolStripMenuItem, "bookInfoToolStripMenuItem");
            this.bookInfoToolStripMenuItem.Click += new System.EventHandler(this.bookInfoToolStripMenuItem_Click);
            // 
            // bookEditToolStripMenuItem
            // 
            this.bookEditToolStripMenuItem.Name = "bookEditToolStripMenuItem";
            resources.ApplyResources(this.bookEditToolStripMenuItem, "bookEditToolStripMenuItem");
            this.bookEditToolStripMenuItem.Click += new System.EventHandler(this.bookEditToolStripMenuItem_Click);
            // 
            // mergeBookToolStripMenuItem
            // 
            this.mergeBookToolStripMenuItem.Name = "mergeBookToolStripMenuItem";
            resources.ApplyResources(this.mergeBookToolStripMenuItem, "mergeBookToolStripMenuItem");
            this.mergeBookToolStripMenuItem.Click += new System.EventHandler(this.mergeBookFromNotationToolStripMenuItem_Click);
            // 
            // pasteBookToolStripMenuItem
            // 
            this.pasteBookToolStripMenuItem.Name = "pasteBookToolStripMenuItem";
            resources.ApplyResources(this.pasteBookToolStripMenuItem, "pasteBookToolStripMenuItem");
            this.pasteBookToolStripMenuItem.Click += new System.EventHandler(this.pastBookToolStripMenuItem_Click);
            // 
            // exportBookToolStripMenuItem
            // 
            this.exportBookToolStripMenuItem.Name = "exportBookToolStripMenuItem";
            resources.ApplyResources(this.exportBookToolStripMenuItem, "exportBookToolStripMenuItem");
            this.exportBookToolStripMenuItem.Click += new System.EventHandler(this.kifExportToolStripMenuItem_Click);
            // 
            // bookSetupToolStripMenuItem
            // 
            this.bookSetupToolStripMenuItem.Name = "bookSetupToolStripMenuItem";
            resources.ApplyResources(this.bookSetupToolStripMenuItem, "bookSetupToolStripMenuItem");
            this.bookSetupToolStripMenuItem.Click += new System.EventHandler(this.bookSetupToolStripMenuItem_Click);
            // 
            // bookSeparator2
            // 
            this.bookSeparator2.Name = "bookSeparator2";
            // 
            // dispBookEvaltoolStripMenuItem
            // 
            this.dispBookEvaltoolStripMenuItem.Name = "dispBookEvaltoolStripMenuItem";
            resources.ApplyResources(this.dispBookEvaltoolStripMenuItem, "dispBookEvaltoolStripMenuItem");
            this.dispBookEvaltoolStripMenuItem.Click += new System.EventHandler(this.dispBookEvaltoolStripMenuItem_Click);
            // 
            // bookCommentToolStripMenuItem
            // 
            this.bookCommentToolStripMenuItem.Name = "bookCommentToolStripMenuItem";
            resources.ApplyResources(this.bookCommentToolStripMenuItem, "bookCommentToolStripMenuItem");
            this.bookCommentToolStripMenuItem.Click += new System.EventHandler(this.bookCommentToolStripMenuItem_Click);
            // 
            // bookEvalListToolStripMenuItem
            // 
            this.bookEvalListToolStripMenuItem.Name = "bookEvalListToolStripMenuItem";
            resources.ApplyResources(this.bookEvalListToolStripMenuItem, "bookEvalListToolStripMenuItem");
            this.bookEvalListToolStripMenuItem.Click += new System.EventHandler(this.bookEvalListToolStripMenuItem_Click);
            // 
            // bookDiagramToolStripMenuItem
            // 
            this.bookDiagramToolStripMenuItem.Name = "bookDiagramToolStripMenuItem";
            resources.ApplyResources(this.bookDiagramToolStripMenuItem, "bookDiagramToolStripMenuItem");
            this.bookDiagramToolStripMenuItem.Click += new System.EventHandler(this.bookTreeToolStripMenuItem_Click);
            // 
            // helpMenuItem
            // 
            this.helpMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.howToMenuItem,
                this.homePageMenuItem,
                this.helpSeparator1,
                this.versionInfoMenuItem,
                this.デバッグToolStripMenuItem});
            this.helpMenuItem.Name = "helpMenuItem";
            resources.ApplyResources(this.helpMenuItem, "helpMenuItem");
            this.helpMenuItem.DropDownOpened += new System.EventHandler(this.HelpMenuItem_DropDownOpened);
            // 
            // howToMenuItem
            // 
            this.howToMenuItem.Name = "howToMenuItem";
            resources.ApplyResources(this.howToMenuItem, "howToMenuItem");
            this.howToMenuItem.Click += new System.EventHandler(this.howToMenuItem_Click);
            // 
            // homePageMenuItem
            // 
            this.homePageMenuItem.Name = "homePageMenuItem";
            resources.ApplyResources(this.homePageMenuItem, "homePageMenuItem");
            this.homePageMenuItem.Click += new System.EventHandler(this.homePageMenuItem_Click);
            // 
            // helpSeparator1
            // 
            this.helpSeparator1.Name = "helpSeparator1";
            // 
            // versionInfoMenuItem
            // 
            this.versionInfoMenuItem.Name = "versionInfoMenuItem";
            resources.ApplyResources(this.versionInfoMenuItem, "versionInfoMenuItem");
            this.versionInfoMenuItem.Click += new System.EventHandler(this.VersionInfoMenuItem_Click);
            // 
            // デバッグToolStripMenuItem
            // 
            this.デバッグToolStripMenuItem.Name = "デバッグToolStripMenuItem";
            this.デバッグToolStripMenuItem.Visible = false;
            resources.ApplyResources(this.デバッグToolStripMenuItem, "デバッグToolStripMenuItem");
            this.デバッグToolStripMenuItem.Click += new System.EventHandler(this.デバッグToolStripMenuItem_Click);
            // 
            // latestGraphToolStripMenuItem
            // 
            this.latestGraphToolStripMenuItem.Name = "latestGraphToolStripMenuItem";
            resources.ApplyResources(this.latestGraphToolStripMenuItem, "latestGraphToolStripMenuItem");
            this.latestGraphToolStripMenuItem.Click += new System.EventHandler(this.latestGraphToolStripMenuItem_Click);
            // 
            // engine0GraphToolStripMenuItem
            // 
            this.engine0GraphToolStripMenuItem.Name = "engine0GraphToolStripMenuItem";
            resources.ApplyResources(this.engine0GraphToolStripMenuItem, "engine0GraphToolStripMenuItem");
            this.engine0GraphToolStripMenuItem.Click += new System.EventHandler(this.engine0GraphToolStripMenuItem_Click);
            // 
            // engine1GraphToolStripMenuItem
            // 
            this.engine1GraphToolStripMenuItem.Name = "engine1GraphToolStripMenuItem";
            resources.ApplyResources(this.engine1GraphToolStripMenuItem, "engine1GraphToolStripMenuItem");
            this.engine1GraphToolStripMenuItem.Click += new System.EventHandler(this.engine1GraphToolStripMenuItem_Click);
            // 
            // engine2GraphToolStripMenuItem
            // 
            this.engine2GraphToolStripMenuItem.Name = "engine2GraphToolStripMenuItem";
            resources.ApplyResources(this.engine2GraphToolStripMenuItem, "engine2GraphToolStripMenuItem");
            this.engine2GraphToolStripMenuItem.Click += new System.EventHandler(this.engine2GraphToolStripMenuItem_Click);
            // 
            // newGameToolStripButton
            // 
            this.newGameToolStripButton.Name = "newGameToolStripButton";
            this.newGameToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.newGameToolStripButton, "newGameToolStripButton");
            this.newGameToolStripButton.Click += new System.EventHandler(this.newGameMenuItem_Click);
            // 
            // considerToolStripButton
            // 
            this.considerToolStripButton.Name = "considerToolStripButton";
            this.considerToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.considerToolStripButton, "considerToolStripButton");
            this.considerToolStripButton.Click += new System.EventHandler(this.considerMenuItemButton_Click);
            // 
            // analtzeToolStripButton
            // 
            this.analtzeToolStripButton.Name = "analtzeToolStripButton";
            this.analtzeToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.analtzeToolStripButton, "analtzeToolStripButton");
            this.analtzeToolStripButton.Click += new System.EventHandler(this.analyzerStartMenuItem_Click);
            // 
            // toolSeparator1
            // 
            this.toolSeparator1.Name = "toolSeparator1";
            // 
            // resignToolStripButton
            // 
            this.resignToolStripButton.Name = "resignToolStripButton";
            this.resignToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.resignToolStripButton, "resignToolStripButton");
            this.resignToolStripButton.Click += new System.EventHandler(this.resignToolStripButton_Click);
            // 
            // stopToolStripButton
            // 
            this.stopToolStripButton.Name = "stopToolStripButton";
            this.stopToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.stopToolStripButton, "stopToolStripButton");
            this.stopToolStripButton.Click += new System.EventHandler(this.stopToolStripButton_Click);
            // 
            // rapidButton
            // 
            this.rapidButton.Name = "rapidButton";
            this.rapidButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.rapidButton, "rapidButton");
            this.rapidButton.Click += new System.EventHandler(this.rapidButton_Click);
            // 
            // mattaButton
            // 
            this.mattaButton.Name = "mattaButton";
            this.mattaButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.mattaButton, "mattaButton");
            this.mattaButton.Click += new System.EventHandler(this.mattaButton_Click);
            // 
            // toolSeparator2
            // 
            this.toolSeparator2.Name = "toolSeparator2";
            // 
            // hintToolStripButton
            // 
            this.hintToolStripButton.Name = "hintToolStripButton";
            this.hintToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.hintToolStripButton, "hintToolStripButton");
            this.hintToolStripButton.Click += new System.EventHandler(this.hintToolStripButton_Click);
            // 
            // mateToolStripButton
            // 
            this.mateToolStripButton.Name = "mateToolStripButton";
            this.mateToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.mateToolStripButton, "mateToolStripButton");
            this.mateToolStripButton.Click += new System.EventHandler(this.mateToolStripButton_Click);
            // 
            // cancelStripButton
            // 
            this.cancelStripButton.Name = "cancelStripButton";
            this.cancelStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.cancelStripButton, "cancelStripButton");
            this.cancelStripButton.Click += new System.EventHandler(this.cancelStripButton_Click);
            // 
            // toolSeparator3
            // 
            this.toolSeparator3.Name = "toolSeparator3";
            // 
            // bookButton
            // 
            this.bookButton.Name = "bookButton";
            this.bookButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.bookButton, "bookButton");
            this.bookButton.Click += new System.EventHandler(this.bookButton_Click);
            // 
            // toolSeparator4
            // 
            this.toolSeparator4.Name = "toolSeparator4";
            // 
            // updateButton
            // 
            this.updateButton.Name = "updateButton";
            this.updateButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.updateButton, "updateButton");
            this.updateButton.Click += new System.EventHandler(this.updateButton_Click);
            // 
            // autoUpdateCheckBox
            // 
            this.autoUpdateCheckBox.Name = "autoUpdateCheckBox";
            this.autoUpdateCheckBox.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.autoUpdateCheckBox.CheckOnClick = true;
            resources.ApplyResources(this.autoUpdateCheckBox, "autoUpdateCheckBox");
            this.autoUpdateCheckBox.Click += new System.EventHandler(this.autoUpdateCheckBox_Click);
            // 
            // bookTitleLabel
            // 
            this.bookTitleLabel.Name = "bookTitleLabel";
            resources.ApplyResources(this.bookTitleLabel, "bookTitleLabel");
            // 
            // bookLabel
            // 
            this.bookLabel.Name = "bookLabel";
            this.bookLabel.Spring = true;
            this.bookLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            resources.ApplyResources(this.bookLabel, "bookLabel");
            // 
            // coreTitleLabel
            // 
            this.coreTitleLabel.Name = "coreTitleLabel";
            resources.ApplyResources(this.coreTitleLabel, "coreTitleLabel");
            // 
            // coretoolStripLabel
            // 
            this.coretoolStripLabel.Name = "coretoolStripLabel";
            resources.ApplyResources(this.coretoolStripLabel, "coretoolStripLabel");
            // 
            // Form1
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Form1";
            this.Activated += new System.EventHandler(this.Form1_Activated);
            this.Deactivate += new System.EventHandler(this.Form1_Deactivate);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form1_FormClosed);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Move += new System.EventHandler(this.Form1_Move);
            this.Resize += new System.EventHandler(this.Form1_Resize);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.upSplitContainer.Panel1.ResumeLayout(false);
            this.upSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.upSplitContainer)).EndInit();
            this.upSplitContainer.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.notationTabPage.ResumeLayout(false);
            this.bookTabPage.ResumeLayout(false);
            this.graphContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer upSplitContainer;
        private TopInfoControl topInfoControl1;
        private ShogiBan shogiBan1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage notationTabPage;
        private NotationListView notationListView1;
        private System.Windows.Forms.TabPage bookTabPage;
        private BookControl bookControl1;
        private ControlPanel controlPanel1;
        private EvalGraphControl evalGraph1;
        private System.Windows.Forms.ContextMenuStrip graphContextMenuStrip;
        private WeifenLuo.WinFormsUI.Docking.DockPanel dockPanel1;
        private System.Windows.Forms.Timer kifuPlayTimer;
        private System.Windows.Forms.Timer delayTimer;
        private System.Windows.Forms.Timer remainTimer;
        private System.Windows.Forms.Timer autosaveTimer;
        private System.Windows.Forms.Timer autoUpdateTimer;
        private System.Windows.Forms.OpenFileDialog kifuOpenDialog;
        private System.Windows.Forms.SaveFileDialog kifuSaveDialog;
        private System.Windows.Forms.SaveFileDialog imageSaveFileDialog;
        private System.Windows.Forms.OpenFileDialog bookOpenFileDialog;
        private System.Windows.Forms.SaveFileDialog bookSaveFileDialog;
        private System.Windows.Forms.SaveFileDialog kifExportFileDialog;
        private System.Windows.Forms.ToolStripMenuItem fileMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsMenuItem;
        private System.Windows.Forms.ToolStripSeparator fileSeparator1;
        private System.Windows.Forms.ToolStripMenuItem webImportMenuItem;
        private System.Windows.Forms.ToolStripMenuItem warsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator fileSeparator2;
        private System.Windows.Forms.ToolStripMenuItem boardImageSaveMenuItem;
        private System.Windows.Forms.ToolStripMenuItem graphImageSaveMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openAutoSaveFolderMenuItem;
        private System.Windows.Forms.ToolStripSeparator fileSeparator3;
        private System.Windows.Forms.ToolStripMenuItem exitMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editMenuItem;
        private System.Windows.Forms.ToolStripMenuItem undoMenuItem;
        private System.Windows.Forms.ToolStripMenuItem redoMenuItem;
        private System.Windows.Forms.ToolStripSeparator editSeparator1;
        private System.Windows.Forms.ToolStripMenuItem takeBackToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem passMenuItem;
        private System.Windows.Forms.ToolStripSeparator editSeparator2;
        private System.Windows.Forms.ToolStripMenuItem kifuCopyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ki2CopyToolMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sfenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem universalToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem positionCopyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sfenMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bodMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem16;
        private System.Windows.Forms.ToolStripMenuItem imageCopyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem banCopyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem graphCopyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem webBoardCopyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem normalMenuItem;
        private System.Windows.Forms.ToolStripMenuItem imgsrcMenuItem;
        private System.Windows.Forms.ToolStripMenuItem webBoardMenuItem;
        private System.Windows.Forms.ToolStripMenuItem positionPediaMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pasteMenuItem;
        private System.Windows.Forms.ToolStripSeparator editSeparator3;
        private System.Windows.Forms.ToolStripMenuItem searchStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem markToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem markRegistToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem boardEditMenuItem;
        private System.Windows.Forms.ToolStripMenuItem boardEditStartMenuItem;
        private System.Windows.Forms.ToolStripSeparator boardEditSeparator1;
        private System.Windows.Forms.ToolStripMenuItem initialPositionMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mateInitialPositionMenuItem;
        private System.Windows.Forms.ToolStripMenuItem allPieceToBoxToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem boardEditReverseMenuItem;
        private System.Windows.Forms.ToolStripMenuItem boardEditTurnMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewMenuItem;
        private System.Windows.Forms.ToolStripMenuItem boardReverseMenuItem;
        private System.Windows.Forms.ToolStripSeparator viewSeparator1;
        private System.Windows.Forms.ToolStripMenuItem thinkWindowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem commentToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem treeDiagramMenuitem;
        private System.Windows.Forms.ToolStripMenuItem analyzeListMenuItem;
        private System.Windows.Forms.ToolStripMenuItem analyzeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem assistMenuItem;
        private System.Windows.Forms.ToolStripMenuItem jointBoardMenuItem;
        private System.Windows.Forms.ToolStripSeparator viewSeparator2;
        private System.Windows.Forms.ToolStripMenuItem layoutResetToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem gameMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newGameMenuItem;
        private System.Windows.Forms.ToolStripMenuItem considerMenuItem;
        private System.Windows.Forms.ToolStripMenuItem analyzerStartMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem enginSettingMenuItem;
        private System.Windows.Forms.ToolStripMenuItem gameSetupMenuItem;
        private System.Windows.Forms.ToolStripMenuItem analyzeSettingMenuItem;
        private System.Windows.Forms.ToolStripMenuItem hintSetupMenuItem;
        private System.Windows.Forms.ToolStripMenuItem checkmateToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolsSeparator1;
        private System.Windows.Forms.ToolStripMenuItem settingMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bookToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem selectBookToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newBookToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadBookToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem defaultBookLoadToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveBookToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsBookToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bookCloseStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator bookSeparator1;
        private System.Windows.Forms.ToolStripMenuItem bookInfoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bookEditToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mergeBookToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pasteBookToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportBookToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bookSetupToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator bookSeparator2;
        private System.Windows.Forms.ToolStripMenuItem dispBookEvaltoolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bookCommentToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bookEvalListToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bookDiagramToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpMenuItem;
        private System.Windows.Forms.ToolStripMenuItem howToMenuItem;
        private System.Windows.Forms.ToolStripMenuItem homePageMenuItem;
        private System.Windows.Forms.ToolStripSeparator helpSeparator1;
        private System.Windows.Forms.ToolStripMenuItem versionInfoMenuItem;
        private System.Windows.Forms.ToolStripMenuItem デバッグToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem latestGraphToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem engine0GraphToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem engine1GraphToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem engine2GraphToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton newGameToolStripButton;
        private System.Windows.Forms.ToolStripButton considerToolStripButton;
        private System.Windows.Forms.ToolStripButton analtzeToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolSeparator1;
        private System.Windows.Forms.ToolStripButton resignToolStripButton;
        private System.Windows.Forms.ToolStripButton stopToolStripButton;
        private System.Windows.Forms.ToolStripButton rapidButton;
        private System.Windows.Forms.ToolStripButton mattaButton;
        private System.Windows.Forms.ToolStripSeparator toolSeparator2;
        private System.Windows.Forms.ToolStripButton hintToolStripButton;
        private System.Windows.Forms.ToolStripButton mateToolStripButton;
        private System.Windows.Forms.ToolStripButton cancelStripButton;
        private System.Windows.Forms.ToolStripSeparator toolSeparator3;
        private System.Windows.Forms.ToolStripButton bookButton;
        private System.Windows.Forms.ToolStripSeparator toolSeparator4;
        private System.Windows.Forms.ToolStripButton updateButton;
        private System.Windows.Forms.ToolStripButton autoUpdateCheckBox;
        private System.Windows.Forms.ToolStripStatusLabel bookTitleLabel;
        private System.Windows.Forms.ToolStripStatusLabel bookLabel;
        private System.Windows.Forms.ToolStripStatusLabel coreTitleLabel;
        private System.Windows.Forms.ToolStripStatusLabel coretoolStripLabel;

        // ドッキングウィンドウ (DockWindows() が返すもの)
        private ThinkingInfoForm thinkingInfoForm;
        private CommentForm commentForm;
        private TreeDiagramForm treeDiagramForm;
        private AnalyzeListForm analyzeListForm;
        private AnalyzeCommentForm analyzeCommentForm;
        private ConsiderForm considerForm;
        private KibitzerForm kibitzerForm;
        private BookCommentForm bookCommentForm;
        private BookEvalForm bookEvalForm;
        private ShogiGUI.Book.BookDiagramForm bookDiagramForm;

        // 状態 (コンストラクタで作るもの: game, undoManager, kifFilenameMng)
        private Game game;
        private UndoManager undoManager;
        private KifuFilenameMng kifFilenameMng;
        /// <summary>Form1_Load が終わった</summary>
        private bool loaded;
        /// <summary>棋譜の自動再生中</summary>
        private bool kifuPlay;
        /// <summary>エンジンの手番を遅らせている</summary>
        private bool delayThinkFlag;
        /// <summary>連続自動検討中 (結果ダイアログを出さない)</summary>
        private bool continuousAnalyzeFlag;
        /// <summary>盤面反転中 (UpdateReverse だけが変える)</summary>
        private bool reverse;
        /// <summary>指した手を定跡に追加するモード</summary>
        private bool bookEdit;
        /// <summary>定跡の矢印を盤に表示する</summary>
        private bool bookArrowDisp;
        /// <summary>開いている定跡ファイル</summary>
        private string bookFileName = string.Empty;
        /// <summary>前回の自動保存から棋譜が変わった</summary>
        private bool autosave;
        /// <summary>棋譜を保存してから変更した</summary>
        private bool edit;
        /// <summary>秒読みの音を鳴らす残り秒数</summary>
        private int countDown;
        /// <summary>秒読みの音を鳴らし始める残り秒数</summary>
        private const int CountDownStartTime = 10;
        /// <summary>フォント設定が空のときに戻すフォント (InitializeComponent 直後に取る)</summary>
        private System.Drawing.Font menuFont;
        private System.Drawing.Font toolStripFont;
        private System.Drawing.Font tabFont;
    }
}
