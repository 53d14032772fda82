/*
 * Hosts a dockable pane that runs one engine as a kibitzer on the current game position and shows
 * its search lines. Showing the pane creates and connects a Kibitzer from
 * Settings.EngineList[engineNo], and hiding it disconnects and drops it. Engine events flow
 * through kibttzer_KibitzerEvent into thinkInfoControl and Game.UpdateAssistantInfo.
 * UpdateNotation restarts or stops analysis when the game position changes. The option controls
 * write straight into Settings.KibitzerSettings, and timer1 refreshes the elapsed-time display on
 * whole-second boundaries. Game must be set before the pane is shown, because both docking and
 * engine events read Game.Notation.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using ShogiLib;
using WeifenLuo.WinFormsUI.Docking;

namespace ShogiGUI
{
    public class KibitzerForm : InfoFormBase
    {
        /// <summary>
        /// Null until the pane is shown with at least one engine configured, and set back to null
        /// when the pane is hidden; methods outside the engine event handler check it before use.
        /// </summary>
        private Kibitzer kibitzer;
        private IContainer components;
        private Label label1;
        private NumericUpDown timeUpDown;
        private Button startButton;
        private CheckBox autoCheckBox;
        private ConsiderInfoControl thinkInfoControl;
        private CheckBox timeCheckBox;
        private CheckBox mateCheckBox;
        private Label label2;
        private ToolTip toolTip1;
        private Timer timer1;

        /// <summary>
        /// Index into Settings.EngineList, read only when the kibitzer is created, so a new value
        /// has no effect until the pane is hidden and shown again.
        /// </summary>
        private int engineNo;

        /// <summary>
        /// Relays notation changes raised by thinkInfoControl, through OnNotationChanged.
        /// </summary>
        public EventHandler<NotationEventArgs> NotationChanged;
        public Game Game;

        public KibitzerForm()
        {
            InitializeComponent();
            InitializeFont();
        }

        public event BookEventHandler BookChanged;

        public int EngineNo
        {
            get { return engineNo; }
            set { engineNo = value; }
        }

        /// <summary>
        /// Syncs the button caption and the option boxes with the kibitzer and the settings.
        /// Setting the check boxes fires their CheckedChanged handlers, which write the same values
        /// back into Settings.KibitzerSettings.
        /// </summary>
        private void UpdateControls()
        {
            // Without a connected engine the whole pane is disabled and the button shows the start
            // caption.
            if (kibitzer == null || !kibitzer.IsConnected())
            {
                startButton.Text = Properties.Resources.KbitzerStart_Text;
                Enabled = false;
                return;
            }
            Enabled = true;

            if (kibitzer.IsAnalyzing())
            {
                startButton.Text = Properties.Resources.KibitzerStop_Text;
            }
            else
            {
                startButton.Text = Properties.Resources.KbitzerStart_Text;
            }
            timeCheckBox.Checked = !Settings.KibitzerSettings.Infinite;
            timeUpDown.Enabled = timeCheckBox.Checked;
            autoCheckBox.Checked = Settings.KibitzerSettings.AutoAnalyze;
            mateCheckBox.Checked = Settings.KibitzerSettings.Mate;
        }

        public void UpdateInfo()
        {
            if (kibitzer == null) return;

            thinkInfoControl.UpdateInfoAll();
        }

        /// <summary>
        /// Acts only when the game position's hash differs from the position the kibitzer holds, so
        /// repeated calls for the same position do nothing; op is not used.
        /// </summary>
        public void UpdateNotation(NotationEventId op)
        {
            if (kibitzer != null && kibitzer.IsConnected())
            {
                if (!Game.Notation.Position.HashKey.Equals(kibitzer.Position.HashKey))
                {

                    // With auto-analysis on, analysis restarts on the new position and the timer
                    // is re-armed; otherwise any running analysis is stopped.
                    if (autoCheckBox.Checked)
                    {
                        kibitzer.Start(Game.Notation, Settings.KibitzerSettings.GetTime(), Settings.KibitzerSettings.Mate);
                        startTimer();
                    }
                    else
                    {
                        kibitzer.Stop();
                    }

                    UpdateControls();
                    UpdateInfo();
                }
            }
        }

        public void UpdateOption()
        {
            thinkInfoControl.MoveStyle = Settings.AppSettings.MoveStyle;
            thinkInfoControl.RankStyle = Settings.AppSettings.RankStyle;
        }


        public void NotationDataChanged()
        {
            thinkInfoControl.Notation = Game.Notation;
        }

        /// <summary>
        /// Copies the list view column widths back into settings, only when thinkInfoControl
        /// reports SetColumn; KibitzerForm_Shown applies them again on the next show.
        /// </summary>
        public void StoreSettings()
        {
            if(thinkInfoControl.SetColumn)
            {
                for (int i = 0; i < Settings.AppSettings.KibitzerFromCloumnWidth.Length; i++)
                {
                    Settings.AppSettings.KibitzerFromCloumnWidth[i] = thinkInfoControl.ListView.Columns[i].Width;
                }
            }
        }

        /// <summary>
        /// Arms timer1 so its first tick lands on the next whole second of analysis time. For
        /// example, an AnalyzeTime of 2300 gives an interval of 700, so the tick comes when the
        /// count reaches 3000; a time of 3000 gives a full 1000.
        /// </summary>
        private void startTimer()
        {
            if (kibitzer == null) return;

            long time = kibitzer.AnalyzeTime;
            int interval = 1000 - (int)(time % 1000);

            thinkInfoControl.Time = time;
            timer1.Interval = interval;
            timer1.Start();
        }

        private void stopTimer()
        {
            timer1.Stop();
        }

        
        protected virtual void OnNotationChanged(NotationEventArgs e)
        {          
            if (NotationChanged != null)
                NotationChanged(this, e);
        }

        protected virtual void OnBookChanged(BookEventArgs e)
        {
            if (BookChanged != null)
                BookChanged(this, e);
        }

        private void KibitzerForm_Load(object sender, EventArgs e)
        {
            thinkInfoControl.MoveStyle = Settings.AppSettings.MoveStyle;
            thinkInfoControl.RankStyle = Settings.AppSettings.RankStyle;
        }

        /// <summary>
        /// Restores the column widths saved by StoreSettings.
        /// </summary>
        private void KibitzerForm_Shown(object sender, EventArgs e)
        {
            thinkInfoControl.SetColumnWidth(Settings.AppSettings.KibitzerFromCloumnWidth);
        }

        /// <summary>
        /// Saves column widths before the pane closes.
        /// </summary>
        private void KibitzerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            StoreSettings();
        }

        private void KibitzerForm_Activated(object sender, EventArgs e)
        {
        }

        private void KibitzerForm_Deactivate(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Controls the kibitzer's lifetime. A Hidden or Unknown dock state disconnects and
        /// discards it. Any other state refreshes the notation and, if no kibitzer exists and
        /// engines are configured, creates one for entry engineNo.
        /// </summary>
        private void KibitzerForm_DockStateChanged(object sender, EventArgs e)
        {
            if (DockState == DockState.Hidden || DockState == DockState.Unknown)
            {
                if (kibitzer != null)
                {
                    kibitzer.Disconnect();
                    kibitzer = null;
                }
            }
            else
            {
                thinkInfoControl.Notation = Game.Notation;

                if (kibitzer == null && Settings.EngineList.Count != 0)
                {
                    thinkInfoControl.EngineName = Settings.EngineList[engineNo].Name;
                    autoCheckBox.Checked = Settings.KibitzerSettings.AutoAnalyze;
                    timeUpDown.Value = Settings.KibitzerSettings.Time;

                    kibitzer = new Kibitzer(0, Settings.EngineList[engineNo].Name, Settings.EngineList[engineNo]);
                    // The handler is attached before Connect, so the Connected event, which starts
                    // auto-analysis, reaches kibttzer_KibitzerEvent.
                    kibitzer.KibitzerEvent +=
                        new EventHandler<KibitzerEventArgs>(kibttzer_KibitzerEvent);
                    kibitzer.Threatmate = true;
                    kibitzer.Connect();

                    // The engine is registered in the list under number 0, the number
                    // thinkInfoControl_EngineNameClick checks for.
                    thinkInfoControl.AddConsiderInfo(0,
                        new ConsiderEngineSettings(), kibitzer.ThinkInfo);
                    thinkInfoControl.UpdateInfoAll();


                }
            }
        }

        /// <summary>
        /// Dispatches engine events. Connected starts analysis when auto-analysis is enabled. Info
        /// pushes the latest lines to the list and to Game. BestMove and CheckMate do the same and
        /// also refresh the controls, so the button caption follows IsAnalyzing. Disconnected only
        /// refreshes the controls, which disables the pane once IsConnected is false.
        /// </summary>
        private void kibttzer_KibitzerEvent(object sender, KibitzerEventArgs e)
        {
            switch (e.EventId)
            {
                case KibitzerEventId.Connected:
                    if (Settings.KibitzerSettings.AutoAnalyze)
                    {
                        kibitzer.Start(Game.Notation, Settings.KibitzerSettings.GetTime(), Settings.KibitzerSettings.Mate);
                        startTimer();                       
                    }
                    UpdateControls();
                    break;

                case KibitzerEventId.Info:
                    thinkInfoControl.UpdateInfo(kibitzer.EngineNo, kibitzer.ThinkInfo);
                    Game.UpdateAssistantInfo(kibitzer.ThinkInfo);
                    break;

                case KibitzerEventId.BestMove:
                case KibitzerEventId.CheckMate:
                    thinkInfoControl.UpdateInfo(kibitzer.EngineNo, kibitzer.ThinkInfo);
                    Game.UpdateAssistantInfo(kibitzer.ThinkInfo);
                    UpdateControls();
                    break;

                case KibitzerEventId.Disconnected:
                    UpdateControls();
                    break;
            }
   
        }

        /// <summary>
        /// Toggles analysis. It stops a running search, or starts one on the current notation with
        /// the saved time and mate settings and re-arms the elapsed-time timer.
        /// </summary>
        private void startButton_Click(object sender, EventArgs e)
        {
            if (kibitzer != null)
            {
                if (kibitzer.IsAnalyzing())
                {
                    kibitzer.Stop();
                }
                else
                {
                    kibitzer.Start(Game.Notation, Settings.KibitzerSettings.GetTime(), Settings.KibitzerSettings.Mate);
                    startTimer();
                }
                UpdateControls();
            }
        }

        /// <summary>
        /// The control's range of 1 to 99999 with no decimals keeps the stored time a positive
        /// whole number.
        /// </summary>
        private void timeUpDown_ValueChanged(object sender, EventArgs e)
        {
            Settings.KibitzerSettings.Time = (int) timeUpDown.Value;
        }

        /// <summary>
        /// A checked box means a time limit. Unchecked stores Infinite and greys out the time
        /// field.
        /// </summary>
        private void timeCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Settings.KibitzerSettings.Infinite = !timeCheckBox.Checked;
            timeUpDown.Enabled = timeCheckBox.Checked;
        }

        private void autoCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Settings.KibitzerSettings.AutoAnalyze = autoCheckBox.Checked;
        }

        private void mateCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Settings.KibitzerSettings.Mate = mateCheckBox.Checked;
        }
        
        private void thinkInfoControl_NotationChanged(object sender, NotationEventArgs e)
        {
            OnNotationChanged(e);
        }

        /// <summary>
        /// Adds each selected line as an evaluation to the book entry of its position. Rows whose
        /// Tag is an int are skipped; other rows carry a MarkItem. An evaluation is added only when
        /// the position already has a book state, and BookChanged is raised once for each
        /// evaluation added.
        /// </summary>
        private void thinkInfoControl_AddBookClick(object sender, EventArgs e)
        {
            if (Game.Book == null) return;

            foreach (int i in thinkInfoControl.ListView.SelectedIndices)
            {
                ListViewItem item = thinkInfoControl.ListView.Items[i];
                if(item.Tag.GetType() != typeof(int))
                { 
                    ConsiderInfoControl.MarkItem mitem = (ConsiderInfoControl.MarkItem)item.Tag;

                    if(mitem.Info != null && mitem.Info.Position != null)
                    {
                        ThinkInfoItem pitem = mitem.Item;
                        SBookState bs = Game.Book.GetBookState(mitem.Info.Position);

                        if (bs != null)
                        {
                            SBookEval eval = new SBookEval();
                            eval.EvalutionValue = pitem.EvaluationValue;
                            eval.Depth = pitem.Depth;
                            eval.SelDepth = pitem.SelDepth;
                            eval.Nodes = pitem.Nodes;
                            eval.EngineName = mitem.Info.EngineName;                         
                            // The variation is stored in Kif moves with numeric ranks, whatever
                            // the display style.
                            eval.Variation = pitem.GetMoveString(ShogiLib.MoveStyle.Kif,
                                ShogiLib.RankStyle.Number);

                            bs.Evals.Add(eval);
                            OnBookChanged(new BookEventArgs());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Answers thinkInfoControl's book check: true only when a book is loaded, a kibitzer
        /// exists and the kibitzer's position is already in the book.
        /// </summary>
        private bool thinkInfoControl_BookEnabledCheckEvent(object sender, EventArgs e)
        {
            return Game.Book != null && kibitzer != null && Game.Book.ContainsKey(kibitzer.Position);
        }

        /// <summary>
        /// Refreshes the elapsed-time display. While analysis runs, it resets the interval so the
        /// next tick again falls on a whole second, as startTimer does.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (kibitzer == null) return;

            long time = kibitzer.AnalyzeTime;
            thinkInfoControl.Time = time;

            if (kibitzer.IsAnalyzing())
            {
                int interval = 1000 - (int)(time % 1000);
                timer1.Interval = interval;
                timer1.Start();
            }
        }

        /// <summary>
        /// Opens the engine setup dialog for entry 0, the only one this pane registers. Analysis is
        /// stopped first, the dialog is modal, and the display and controls are refreshed after it
        /// closes.
        /// </summary>
        private void thinkInfoControl_EngineNameClick(object sender, EngineNameClickEventArgs e)
        {
            if (e.No == 0 && kibitzer != null && kibitzer.IsConnected() && kibitzer.Analyzer != null)
            {
                kibitzer.Stop();

                    EngineSetupForm f = new EngineSetupForm(kibitzer.Analyzer, kibitzer.EngineNo);
                    f.ShowDialog(this);

                    UpdateInfo();
                    UpdateControls();
             }
        }

        /// <summary>
        /// Keeps the list filling the pane's width and the height below its top edge. A resize
        /// raised by these assignments sets the same values again, so it settles.
        /// </summary>
        private void thinkInfoControl_Resize(object sender, EventArgs e)
        {
            thinkInfoControl.Width = ClientSize.Width;
            thinkInfoControl.Height = ClientSize.Height - thinkInfoControl.Top;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KibitzerForm));
            this.label1 = new System.Windows.Forms.Label();
            this.timeUpDown = new System.Windows.Forms.NumericUpDown();
            this.startButton = new System.Windows.Forms.Button();
            this.autoCheckBox = new System.Windows.Forms.CheckBox();
            this.timeCheckBox = new System.Windows.Forms.CheckBox();
            this.mateCheckBox = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.thinkInfoControl = new ShogiGUI.ConsiderInfoControl();
            ((System.ComponentModel.ISupportInitialize)(this.timeUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // timeUpDown
            // 
            resources.ApplyResources(this.timeUpDown, "timeUpDown");
            this.timeUpDown.Maximum = new decimal(new int[] { 99999, 0, 0, 0 });
            this.timeUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.timeUpDown.Name = "timeUpDown";
            this.timeUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.timeUpDown.ValueChanged += new System.EventHandler(this.timeUpDown_ValueChanged);
            // 
            // startButton
            // 
            resources.ApplyResources(this.startButton, "startButton");
            this.startButton.Name = "startButton";
            this.toolTip1.SetToolTip(this.startButton, resources.GetString("startButton.ToolTip"));
            this.startButton.UseVisualStyleBackColor = true;
            this.startButton.Click += new System.EventHandler(this.startButton_Click);
            // 
            // autoCheckBox
            // 
            resources.ApplyResources(this.autoCheckBox, "autoCheckBox");
            this.autoCheckBox.Name = "autoCheckBox";
            this.toolTip1.SetToolTip(this.autoCheckBox, resources.GetString("autoCheckBox.ToolTip"));
            this.autoCheckBox.UseVisualStyleBackColor = true;
            this.autoCheckBox.CheckedChanged += new System.EventHandler(this.autoCheckBox_CheckedChanged);
            // 
            // timeCheckBox
            // 
            resources.ApplyResources(this.timeCheckBox, "timeCheckBox");
            this.timeCheckBox.Name = "timeCheckBox";
            this.toolTip1.SetToolTip(this.timeCheckBox, resources.GetString("timeCheckBox.ToolTip"));
            this.timeCheckBox.UseVisualStyleBackColor = true;
            this.timeCheckBox.CheckedChanged += new System.EventHandler(this.timeCheckBox_CheckedChanged);
            // 
            // mateCheckBox
            // 
            resources.ApplyResources(this.mateCheckBox, "mateCheckBox");
            this.mateCheckBox.Name = "mateCheckBox";
            this.toolTip1.SetToolTip(this.mateCheckBox, resources.GetString("mateCheckBox.ToolTip"));
            this.mateCheckBox.UseVisualStyleBackColor = true;
            this.mateCheckBox.CheckedChanged += new System.EventHandler(this.mateCheckBox_CheckedChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // thinkInfoControl
            // 
            resources.ApplyResources(this.thinkInfoControl, "thinkInfoControl");
            this.thinkInfoControl.EngineName = "";
            this.thinkInfoControl.MoveStyle = ShogiLib.MoveStyle.Kif;
            this.thinkInfoControl.Name = "thinkInfoControl";
            this.thinkInfoControl.Notation = null;
            this.thinkInfoControl.TabStop = false;
            this.thinkInfoControl.NotationChanged += new System.EventHandler<ShogiLib.NotationEventArgs>(this.thinkInfoControl_NotationChanged);
            this.thinkInfoControl.AddBookClick += new System.EventHandler(this.thinkInfoControl_AddBookClick);
            this.thinkInfoControl.BookEnabledCheckEvent += new ShogiGUI.MenuCheckEventHandler(this.thinkInfoControl_BookEnabledCheckEvent);
            this.thinkInfoControl.EngineNameClick += new System.EventHandler<ShogiGUI.EngineNameClickEventArgs>(this.thinkInfoControl_EngineNameClick);
            this.thinkInfoControl.Resize += new System.EventHandler(this.thinkInfoControl_Resize);
            // 
            // KibitzerForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.mateCheckBox);
            this.Controls.Add(this.timeCheckBox);
            this.Controls.Add(this.thinkInfoControl);
            this.Controls.Add(this.autoCheckBox);
            this.Controls.Add(this.startButton);
            this.Controls.Add(this.timeUpDown);
            this.Controls.Add(this.label1);
            this.HideOnClose = true;
            this.Name = "KibitzerForm";
            this.DockStateChanged += new System.EventHandler(this.KibitzerForm_DockStateChanged);
            this.Activated += new System.EventHandler(this.KibitzerForm_Activated);
            this.Deactivate += new System.EventHandler(this.KibitzerForm_Deactivate);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.KibitzerForm_FormClosing);
            this.Load += new System.EventHandler(this.KibitzerForm_Load);
            this.Shown += new System.EventHandler(this.KibitzerForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.timeUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
