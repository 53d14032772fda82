/*
 * Shows the engines' thinking information in a dockable window, either as two side-by-side panes
 * (black and white) or as one shared pane. UpdateSate chooses the layout from which engines have
 * thinking info enabled, then refreshes names, thread counts and rows in that order, because each
 * step reads the chosen layout. All three controls share one set of event handlers. Column widths
 * are kept equal across them and saved to settings only after Load has applied the saved widths.
 * User actions edit Game.Notation or Game.Book and then raise NotationChanged (KEEP before the
 * edit, COMMENT or OTHER after it) or BookChanged.
 */
using System;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using ShogiLib;

namespace ShogiGUI
{
    /// <summary>
    /// 思考情報ウインドウ
    /// </summary>
    public partial class ThinkingInfoForm : ShogiGUI.InfoFormBase
    {
        /// <summary>
        /// Whether the window's contents are shown at all; the Display setter applies it to both
        /// layouts.
        /// </summary>
        private bool display = true;
        /// <summary>
        /// True when the split two-pane layout is in use; UpdateSate recomputes it each time it
        /// runs.
        /// </summary>
        private bool dispDouble = false;
        /// <summary>
        /// Set at the end of Load. Until then, width changes are not passed between controls and
        /// StoreSettings writes nothing, so the saved widths are not overwritten by the controls'
        /// initial ones.
        /// </summary>
        private bool loaded = false;
        /// <summary>
        /// Supplies ThinkInfoBlack/White, Notation and Book. It must be assigned before UpdateSate,
        /// UpdateInfo or any control event that reads it, or those calls throw
        /// NullReferenceException.
        /// </summary>
        public Game Game;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ThinkingInfoForm()
        {
            // Creates the three controls and the split container before anything else touches
            // them.
            InitializeComponent();
            /// コントロールのフォントの設定
            this.InitializeFont();
        }

        /// <summary>
        /// 表示 / 非表示を取得／設定します。
        /// </summary>
        public bool DispDouble
        {
            get
            {
                return this.dispDouble;
            }
            set
            {
                // Only stores the flag; the split container's visibility changes on the next
                // Display set or when UpdateSate sees the mode flip.
                this.dispDouble = value;
            }
        }


        /// <summary>
        /// 表示 / 非表示を取得／設定します。
        /// </summary>
        public bool Display
        {
            get
            {
                return this.display;
            }
            set
            {
                this.display = value;
                // The single control follows display whatever the layout mode is.
                this.bothThinkInformationControl.Visible = this.display;
                // The split container is shown only when both display and dispDouble are true.
                this.splitContainer1.Visible = this.dispDouble ? this.display : false;
            }
        }

        public event EventHandler<NotationEventArgs> NotationChanged;
        public event BookEventHandler BookChanged;


        /// <summary>
        /// 状態の更新
        /// </summary>
        public void UpdateSate()
        {
            // The previous mode is kept so the split container's visibility is touched only when
            // the mode actually changes.
            bool old = this.dispDouble;

            this.bothThinkInformationControl.Visible = this.display;
            // Two panes only when both sides are enabled; for example, black enabled and white
            // disabled gives the single-pane layout.
            if (this.Game.ThinkInfoBlack.Enabled && this.Game.ThinkInfoWhite.Enabled) {
                this.dispDouble = true;
            } else {
                this.dispDouble = false;
            }

            if (this.dispDouble != old) {
                this.splitContainer1.Visible = this.dispDouble ? this.display : false;
            }

            // These three read dispDouble, so they must run after it is recomputed.
            this.UpdateName();
            this.UpdateThreads();
            this.UpdateInfo();
        }


        /// <summary>
        ///  エンジン名表示欄の更新
        /// </summary>
        private void UpdateName()
        {
            if (this.dispDouble) {
                // A "▲" or "△" prefix marks an engine whose GameMode is PLAY; otherwise only the
                // engine name is shown.
                this.blackThinkingInformationControl.PlayerName = (this.Game.ThinkInfoBlack.GameMode == GameMode.PLAY ? "▲" : string.Empty) + this.Game.ThinkInfoBlack.EngineName;
                this.whiteThinkingInformationControl.PlayerName = (this.Game.ThinkInfoWhite.GameMode == GameMode.PLAY ? "△" : string.Empty) + this.Game.ThinkInfoWhite.EngineName;
            } else {
                // When both flags are set, white is written last and its name wins; when neither
                // is, the shared control keeps its old name.
                if (this.Game.ThinkInfoBlack.Enabled) {
                    this.bothThinkInformationControl.PlayerName = (this.Game.ThinkInfoBlack.GameMode == GameMode.PLAY ? "▲" : string.Empty) + this.Game.ThinkInfoBlack.EngineName;
                }
                if (this.Game.ThinkInfoWhite.Enabled) {
                    this.bothThinkInformationControl.PlayerName = (this.Game.ThinkInfoWhite.GameMode == GameMode.PLAY ? "△" : string.Empty) + this.Game.ThinkInfoWhite.EngineName;
                }
            }
        }


        /// <summary>
        /// 設定オプションの更新
        /// </summary>
        public void UpdateOption()
        {
            // All three controls are updated, including hidden ones, so a control already shows
            // the current style when the layout switches.
            this.blackThinkingInformationControl.MoveStyle = Settings.AppSettings.MoveStyle;
            this.whiteThinkingInformationControl.MoveStyle = Settings.AppSettings.MoveStyle;
            this.bothThinkInformationControl.MoveStyle = Settings.AppSettings.MoveStyle;

            this.blackThinkingInformationControl.RankStyle = Settings.AppSettings.RankStyle;
            this.whiteThinkingInformationControl.RankStyle = Settings.AppSettings.RankStyle;
            this.bothThinkInformationControl.RankStyle = Settings.AppSettings.RankStyle;
        }

        /// <summary>
        /// スレッド数表示欄の更新
        /// </summary>
        private void UpdateThreads()
        {
            if (this.dispDouble) {
                // A null thread count is shown as "-".
                if (this.Game.ThinkInfoBlack.Threads != null) {
                    this.blackThinkingInformationControl.Threads = this.Game.ThinkInfoBlack.Threads.ToString();
                } else {
                    this.blackThinkingInformationControl.Threads = "-";
                }

                if (this.Game.ThinkInfoWhite.Threads != null) {
                    this.whiteThinkingInformationControl.Threads = this.Game.ThinkInfoWhite.Threads.ToString();
                } else {
                    this.whiteThinkingInformationControl.Threads = "-";
                }
            } else {
                // As in UpdateName, white overwrites black when both are enabled, and nothing
                // changes when neither is.
                if (this.Game.ThinkInfoBlack.Enabled) {
                    if (this.Game.ThinkInfoBlack.Threads != null) {
                        this.bothThinkInformationControl.Threads = this.Game.ThinkInfoBlack.Threads.ToString();
                    } else {
                        this.bothThinkInformationControl.Threads = "-";
                    }
                }
                if (this.Game.ThinkInfoWhite.Enabled) {
                    if (this.Game.ThinkInfoWhite.Threads != null) {
                        this.bothThinkInformationControl.Threads = this.Game.ThinkInfoWhite.Threads.ToString();
                    } else {
                        this.bothThinkInformationControl.Threads = "-";
                    }
                }
            }
        }


        /// <summary>
        /// 情報リストの更新
        /// </summary>
        public void UpdateInfo()
        {
            // In single mode with neither side enabled, the shared control keeps its previous
            // rows.
            if (this.dispDouble) {
                this.blackThinkingInformationControl.UpdateInfo(this.Game.ThinkInfoBlack);
                this.whiteThinkingInformationControl.UpdateInfo(this.Game.ThinkInfoWhite);
            } else {
                if (this.Game.ThinkInfoBlack.Enabled) {
                    this.bothThinkInformationControl.UpdateInfo(this.Game.ThinkInfoBlack);
                }
                if (this.Game.ThinkInfoWhite.Enabled) {
                    this.bothThinkInformationControl.UpdateInfo(this.Game.ThinkInfoWhite);
                }
            }
        }


        /// <summary>
        /// 設定を保存する
        /// </summary>
        public void StoreSettings()
        {
            // Widths are read from the shared control only; the other two match it through the
            // ColumnWidthChanged handler. The settings array length sets how many columns are
            // saved.
            if (this.loaded) {
                for (int i = 0; i < Settings.AppSettings.ThinkInfoColumnWidth.Length; i++) {
                    ShogiGUI.Settings.AppSettings.ThinkInfoColumnWidth[i] = this.bothThinkInformationControl.GetColumnWidth(i);
                }
            }
        }

        
        /// <summary>
        /// 枝分かれの追加
        /// </summary>
        /// <param name="info_control"></param>
        private void AddBranch(ThinkingInformationControl info_control, MoveAddMode add_mode)
        {
            // Finds the notation node that matches the node this thinking info refers to. If that
            // node is a result node, its parent is used as the branch point instead.
            var think_info = info_control.ThinkInfo;

            var node = this.Game.Notation.FindMoveNode(think_info.MoveNode);
            if (node != null) {
                if (node.MoveType.IsResult()) {
                    node = node.Parent;
                }
            }

            if (node != null) {
                // Each selected row adds its own branch; with rows 0 and 2 selected, AddBranches
                // runs twice. Row indices past Items.Count are skipped.
                foreach (int i in info_control.ListView.SelectedIndices) {
                    if (i < think_info.Items.Count) {
                        var item = think_info.Items[i];
                        ShogiLib.SNotationUtility.AddBranches(this.Game.Notation, think_info.Ponder, item.MoveDataList, node, add_mode);
                    }
                }
            }
        }
        
        #region コントロールのイベント

        /// <summary>
        /// ロードイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ThinkingInfoForm_Load(object sender, EventArgs e)
        {
            /// 列の幅を設定
            for (int i = 0; i < Settings.AppSettings.ThinkInfoColumnWidth.Length; i++) {
                // Saved widths go to all three controls before loaded is set.
                this.blackThinkingInformationControl.ChangeColum(i, Settings.AppSettings.ThinkInfoColumnWidth[i]);
                this.whiteThinkingInformationControl.ChangeColum(i, Settings.AppSettings.ThinkInfoColumnWidth[i]);
                this.bothThinkInformationControl.ChangeColum(i, Settings.AppSettings.ThinkInfoColumnWidth[i]);
            }

            this.blackThinkingInformationControl.MoveStyle = Settings.AppSettings.MoveStyle;
            this.whiteThinkingInformationControl.MoveStyle = Settings.AppSettings.MoveStyle;
            this.bothThinkInformationControl.MoveStyle = Settings.AppSettings.MoveStyle;

            this.blackThinkingInformationControl.RankStyle = Settings.AppSettings.RankStyle;
            this.whiteThinkingInformationControl.RankStyle = Settings.AppSettings.RankStyle;
            this.bothThinkInformationControl.RankStyle = Settings.AppSettings.RankStyle;

            // Set last, so width events raised while the saved widths are applied above are not
            // passed on or saved.
            this.loaded = true;
        }

        /// <summary>
        /// 思考情報のコピー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void blackThinkingInformationControl_ThinkInfoCopy(object sender, ThinkInfoCopyEventArgs e)
        {
            // KEEP is raised before the notation is edited and COMMENT after, so listeners see
            // both sides of the change.
            this.OnNotationChanged(new NotationEventArgs(ShogiLib.NotationEventId.KEEP));

            // AddEngine returns a number for the engine name, and each copied line becomes a
            // comment on the current move; with number 1 and line "abc" the comment is "* EngineNo
            // 1 abc".
            int num = ShogiLib.SNotationUtility.AddEngine(this.Game.Notation, e.PlayerName);
            foreach (string str in e.StrList) {
                this.Game.Notation.MoveCurrent.CommentAdd(string.Format("* EngineNo {0} {1}" , num, str));
            }

            this.OnNotationChanged(new NotationEventArgs(ShogiLib.NotationEventId.COMMENT));
        }

        /// <summary>
        /// 棋譜が変更された
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnNotationChanged(NotationEventArgs e)
        {
            // With no subscribers the event is null, so nothing is raised.
            if (this.NotationChanged != null) {
                this.NotationChanged(this, e);
            }
        }

        /// <summary>
        /// 定跡が変更された
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnBookChanged(BookEventArgs e)
        {
            if (this.BookChanged != null) {
                this.BookChanged(this, e);
            }
        }

        /// <summary>
        /// 列の幅オブジェクトに変更があった
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void blackThinkingInformationControl_ColumnWidthChanged(object sender, ThinkInfoColumChangeEventArgs e)
        {
            // The sender already has the new width, so only the other two controls get it. For
            // example, widening column 2 to 120 on the black control calls ChangeColum(2, 120) on
            // the white and shared controls.
            if (this.loaded) {
                if (sender != this.blackThinkingInformationControl) {
                    this.blackThinkingInformationControl.ChangeColum(e.Index, e.Width);
                }
                if (sender != this.whiteThinkingInformationControl) {
                    this.whiteThinkingInformationControl.ChangeColum(e.Index, e.Width);
                }
                if (sender != this.bothThinkInformationControl) {
                    this.bothThinkInformationControl.ChangeColum(e.Index, e.Width);
                }
            }
        }

        /// <summary>
        /// フォームが閉じられた
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ThinkingInfoForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // HideOnClose is set, so this runs each time the window is closed and saves the widths
            // every time.
            this.StoreSettings();
        }
        

        /// <summary>
        /// 枝分かれの追加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bothThinkInformationControl_AddBranchClick(object sender, EventArgs e)
        {
            // This handler is attached only to ThinkingInformationControl events, so the cast
            // holds.
            var info_control = (ThinkingInformationControl)sender;

            this.OnNotationChanged(new NotationEventArgs(ShogiLib.NotationEventId.KEEP));
            // The only difference from the merge handler is the mode passed here, ADD_MERGE
            // instead of MERGE.
            this.AddBranch(info_control, MoveAddMode.ADD_MERGE);
            this.OnNotationChanged(new NotationEventArgs(ShogiLib.NotationEventId.OTHER));
        }

        /// <summary>
        /// 合体盤面を表示する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bothThinkInformationControl_JointBoardClick(object sender, EventArgs e)
        {
            var info_control = (ThinkingInformationControl)sender;
            // Only the first selected row is used. The board is shown only if that row is in
            // range, the position is known and the move list is non-empty.
            if (info_control.ListView.SelectedIndices.Count > 0) {
                int index = info_control.ListView.SelectedIndices[0];
                if (index < info_control.ThinkInfo.Items.Count) {
                    var item = info_control.ThinkInfo.Items[index];
                    if (info_control.ThinkInfo.Position != null) {
                        if ((item.MoveDataList != null) && (item.MoveDataList.Count != 0)) {
                            JointBoardForm.Show(info_control.ThinkInfo.Position, info_control.ThinkInfo.Ponder, item.MoveDataList);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 枝分かれをマージ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bothThinkInformationControl_MergeBranchClick(object sender, EventArgs e)
        {
            var info_control = (ThinkingInformationControl)sender;

            this.OnNotationChanged(new NotationEventArgs(ShogiLib.NotationEventId.KEEP));
            this.AddBranch(info_control, MoveAddMode.MERGE);
            this.OnNotationChanged(new NotationEventArgs(ShogiLib.NotationEventId.OTHER));
        }

        /// <summary>
        /// マウスがコントロールに入った
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void blackThinkingInformationControl_MouseEnter(object sender, EventArgs e)
        {
            /// ドッキングウインドの場合は，アクティブにする必要がない
            if (this.IsActivated || (this.DockState != DockState.Float) && (Form.ActiveForm == this.DockPanel.FindForm())) {
                // Because && binds tighter than ||, focus is taken when this window is active, or
                // when it is docked and the form holding the dock panel is active. A floating
                // window that is not active is left alone.
                this.blackThinkingInformationControl.Focus();
            }
        }

        /// <summary>
        /// マウスがコントロールに入った
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void whiteThinkingInformationControl_MouseEnter(object sender, EventArgs e)
        {
            /// ドッキングウインドの場合は，アクティブにする必要がない
            if (this.IsActivated || (this.DockState != DockState.Float) && (Form.ActiveForm == this.DockPanel.FindForm())) {
                this.whiteThinkingInformationControl.Focus();
            }
        }

        /// <summary>
        /// マウスがコントロールに入った
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bothThinkInformationControl_MouseEnter(object sender, EventArgs e)
        {
            /// ドッキングウインドの場合は，アクティブにする必要がない
            if (this.IsActivated || (this.DockState != DockState.Float) && (Form.ActiveForm == this.DockPanel.FindForm())) {
                this.bothThinkInformationControl.Focus();
            }
        }

        /// <summary>
        /// エンジン名のパネルがクリックされた
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bothThinkInformationControl_NameLabelhClick(object sender, EventArgs e)
        {
            // Clicks on the name are ignored when the DispWindow setting is off.
            if (!Settings.AppSettings.DispWindow) return;

            // The shared single control leaves the color as NoColor; only the black and white
            // panes pick a side.
            var color = PlayerColor.NoColor;
            // Nothing happens while the game is busy.
            if (!this.Game.IsBusy) {
                if (sender == this.whiteThinkingInformationControl) {
                    color = ShogiLib.PlayerColor.White;
                } else if (sender == this.blackThinkingInformationControl) {
                    color = ShogiLib.PlayerColor.Black;
                }
                int idx;
                var player = this.Game.GetUSIEnginePlayer(color, out idx);
                if (player != null) {
                    // Analysis and hints are stopped before the engine setup dialog opens. On OK,
                    // the thinking info is refreshed and UpdateSate re-lays out the window.
                    this.Game.AnalyzeStop();
                    this.Game.HintStop();
                    var dlg = new EngineSetupForm(player, idx);
                    if (dlg.ShowDialog(this) == DialogResult.OK) {
                        this.Game.UpdateThinkInfo();
                        this.UpdateSate();
                    }
                }
            }
        }



        /// <summary>
        /// 定跡への追加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void blackThinkingInformationControl_AddBookClick(object sender, EventArgs e)
        {
            // Only rows that are in range and have a known position and a move list are used. A
            // row whose position has no book state is skipped. BookChanged is raised once for each
            // evaluation added.
            if (this.Game.Book != null) {
                var info_control = (ThinkingInformationControl)sender;
                foreach (int row in info_control.ListView.SelectedIndices) {
                    if ((row < info_control.ThinkInfo.Items.Count) && (info_control.ThinkInfo.Position != null) && (info_control.ThinkInfo.Items[row].MoveDataList != null)) {
                        var item = info_control.ThinkInfo.Items[row];
                        SBookState state = this.Game.Book.GetBookState(info_control.ThinkInfo.Position); 
                        if (state != null) {
                            var eval = new SBookEval() {
                                EvalutionValue = item.EvaluationValue,
                                Depth = item.Depth,
                                SelDepth = item.SelDepth,
                                Nodes = item.Nodes,
                                EngineName = info_control.ThinkInfo.EngineName,
                                Variation = item.GetMoveString(MoveStyle.Kif, RankStyle.Number)
                            };
                            state.Evals.Add(eval);
                            this.OnBookChanged(new BookEventArgs());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 定跡への追加メニューのチェックを入れるか
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private bool blackThinkingInformationControl_BookEnabledCheckEvent(object sender, EventArgs e)
        {
            // The menu item is checked only when a book is loaded and it contains the current
            // position.
            bool ret = false;
            if (this.Game.Book != null) {
                var info_control = (ThinkingInformationControl)sender;
                if (this.Game.Book.ContainsKey(info_control.ThinkInfo.Position)) {
                    ret = true;
                }
            }
            return ret;
        }

        #endregion
    }
}
