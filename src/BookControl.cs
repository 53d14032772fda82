/*
 * Shows the opening-book entries for one position in two lists: candidate moves with their
 * evaluation mark, weight, game count, win rate and first comment line, and the engine evaluations
 * stored for that position. The host assigns Book, BookState, BookInfo and Position, and a
 * BookState assignment or most display-setting changes rebuild both lists through UpdateInfo,
 * which also closes the inline editors. Edits from the row context menus, the inline combo box,
 * the inline weight editor and the up/down buttons change the SBookMove objects held in each row's
 * Tag, or the state's Moves and Evals lists, directly and then raise BookChangedEvent. Clicks on a
 * move and double-clicks on an evaluation are passed to the host through events and are not acted
 * on here.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Linq;
using ShogiLib;

namespace ShogiGUI
{
    /// <summary>
    /// 定跡コントロールクラス
    /// </summary>
    public partial class BookControl : UserControl
    {
        /// <summary>
        /// When false, the book context menu is cancelled, left clicks do nothing and any row the
        /// user selects is deselected again at once.
        /// </summary>
        private bool edit = true;

        /// <summary>
        /// Read only to enable or disable the lists and to call DeleteMove; setting it does not
        /// rebuild the lists.
        /// </summary>
        private SBook book;
        /// <summary>
        /// Position whose moves and evaluations are listed; while null the labels and lists stay
        /// empty and the edit handlers return early.
        /// </summary>
        private SBookState bookState;
        /// <summary>
        /// Passed to BookInfo.IsActiveState and IsActiveMove to decide which rows are greyed while
        /// highlighting is on.
        /// </summary>
        private BookInfo bookInfo;
        private bool highlight;
        private MoveStyle moveStyle;
        /// <summary>
        /// Font the list view had right after construction, the base for every SetListViewFont
        /// call.
        /// </summary>
        private System.Drawing.Font listviewFont;
        private RankStyle rankStyle;
        /// <summary>
        /// BookSort.None keeps the stored order of Moves and is the only mode in which rows can be
        /// moved up, down or to the top.
        /// </summary>
        private BookSort sort;
        /// <summary>
        /// Used only as the position argument when each move is turned into text.
        /// </summary>
        public SPosition Position;

        /// <summary>
        /// 定跡読み込みボタン押下通知イベント
        /// </summary>
        public event EventHandler LoadButtonClick;

        /// <summary>
        /// 定跡デフォルトボタン押下通知イベント
        /// </summary>
        public event EventHandler DefaultLoadButtonClick;

        /// <summary>
        /// 定跡に変更があったときの通知イベント
        /// </summary>
        public event BookEventHandler BookChangedEvent;

        /// <summary>
        /// 指し手ダブルクリック通知イベント
        /// </summary>
        public event EventHandler<MakeMoveEventArgs> MakeMoveEvent;

        /// <summary>
        /// 評価値ダブルクリック通知イベント
        /// </summary>
        public event ListViewDoubleClickEventHandler EvalListViewDoubleBlick;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BookControl()
        {
            // Must run first, because every control used below is created there.
            this.InitializeComponent();

            // DoubleBuffered is a protected Control property, so it is set through reflection; the
            // owner-drawn book list and frequent full rebuilds would otherwise flicker.
            bookListView.GetType().GetProperty(
                "DoubleBuffered",
                 BindingFlags.NonPublic | BindingFlags.Instance).SetValue(bookListView, true, null);
            evalListView.GetType().GetProperty(
                "DoubleBuffered",
                 BindingFlags.NonPublic | BindingFlags.Instance).SetValue(evalListView, true, null);
            // Captured once so later font changes always start from this font and not from the
            // previous replacement.
            this.listviewFont = bookListView.Font;
        }

        /// <summary>
        /// 定跡をセットする
        /// </summary>
        public SBook Book
        {
            // Write-only; it only enables or disables the lists and toggles the load buttons, and
            // does not redraw rows.
            set
            {
                this.book = value;
                this.UpdateControls();
            }
        }

        /// <summary>
        /// 定跡の現在の状態をセットする
        /// </summary>
        public SBookState BookState
        {
            // Write-only; every assignment, even of the same state, clears and rebuilds both
            // lists.
            set
            {
                this.bookState = value;
                this.UpdateInfo();
            }
        }

        /// <summary>
        /// 定跡のハイライト
        /// </summary>
        /// <remarks>現在の状態にない定跡手を淡色で表示するもの。</remarks>
        public BookInfo BookInfo
        {
            // The lists are rebuilt only while highlighting is on, since this value only affects
            // the grey colouring.
            set
            {
                this.bookInfo = value;
                if (this.highlight)
                    this.UpdateInfo();
            }
        }

        /// <summary>
        /// ハイライト表示
        /// </summary>
        public bool HighLight
        {
            get
            {
                return highlight;
            }
            // Rebuilds the lists so each row's colour is recomputed for the new setting.
            set
            {
                this.highlight = value;
                this.UpdateInfo();
                this.Invalidate();
            }
        }

        /// <summary>
        /// 定跡手の表示順
        /// </summary>
        public BookSort Sort
        {
            get
            {
                return this.sort;
            }
            // Rebuilding also moves the ↑/↓ mark to the header of the new sort column.
            set
            {
                this.sort = value;
                this.UpdateInfo();
                this.Invalidate();
            }
        }

        /// <summary>
        /// 定跡の評価値(Evaluation)をリスト表示するか
        /// </summary>
        public bool DispEvalListView
        {
            // Panel2 holds only evalListView, so collapsing it hides the evaluation list.
            get { return !bookSplitContainer.Panel2Collapsed; }
            set { bookSplitContainer.Panel2Collapsed = !value; }
        }

        /// <summary>
        /// 変更モード
        /// </summary>
        public bool Edit
        {
            get
            {
                return edit;
            }
            // Turning editing off closes the menu and both inline editors and hides the buttons;
            // turning it on only restores the cursor, and the buttons and editors reappear on the
            // next selection change.
            set
            {
                this.edit = value;
                if (value)
                {
                    bookListView.Cursor = Cursors.Default;
                }
                else
                {
                    bookContextMenuStrip.Close();
                    upButton.Visible = false;
                    downButton.Visible = false;
                    evalutionComboBox.Close();
                    weightNumericUpDown.Close();
                    bookListView.Cursor = Cursors.No;
                }
            }
        }

        public MoveStyle MoveStyle
        {
            get
            {
                return moveStyle;
            }

            // The lists are rebuilt only on a real change; the style affects both move text and
            // evaluation text.
            set
            {
                if (moveStyle != value)
                {
                    moveStyle = value;
                    UpdateInfo();
                }
            }
        }

        public RankStyle RankStyle
        {
            get
            {
                return rankStyle;
            }

            // Same as MoveStyle: a change rebuilds the rows so move text uses the new rank style.
            set
            {
                if (rankStyle != value)
                {
                    rankStyle = value;
                    UpdateInfo();
                }
            }
        }

        /// <summary>
        /// Widths are applied by position; an array longer than the column count (six here) makes
        /// the Columns indexer throw.
        /// </summary>
        public void SetBookListViewColumn(int[] column)
        {
            for (int i = 0; i < column.Length; i++)
                bookListView.Columns[i].Width = column[i];
        }

        /// <summary>
        /// Fills the caller's array in place, one width per column, up to the array's length.
        /// </summary>
        public void GetBookListViewColumn(int[] column)
        {
            for (int i = 0; i < column.Length; i++)
                column[i] = bookListView.Columns[i].Width;
        }

        /// <summary>
        /// Same as SetBookListViewColumn, for the four evaluation columns.
        /// </summary>
        public void SetEvalListViewColumn(int[] column)
        {
            for (int i = 0; i < column.Length; i++)
                evalListView.Columns[i].Width = column[i];
        }

        /// <summary>
        /// Fills the caller's array with the evaluation column widths.
        /// </summary>
        public void GetEvalListViewColumn(int[] column)
        {
            for (int i = 0; i < column.Length; i++)
                column[i] = evalListView.Columns[i].Width;
        }

        /// <summary>
        /// 定跡を更新する要求を発行する
        /// </summary>
        /// <param name="eventId">更新ID</param>
        public void UpdateBook(BookEventId eventId)
        {
            // A Comment event leaves both lists and any open editors as they are; every other id
            // rebuilds the lists and closes the editors.
            if (eventId != BookEventId.Comment)
            {
                this.UpdateInfo();
                upButton.Visible = false;
                downButton.Visible = false;
                bookContextMenuStrip.Close();
                evalutionComboBox.Close();
                weightNumericUpDown.Close();
            }
        }

        /// <summary>
        /// コントロールの表示を更新する（プライベート）
        /// </summary>
        private void UpdateControls()
        {
            // Without a book nothing can be edited, so the lists are disabled and the load and
            // default buttons are offered instead.
            if (book == null)
            {
                /* 定跡変更不能 */
                this.bookListView.Enabled = false;
                this.evalListView.Enabled = false;
                this.loadButton.Visible = true;
                this.defaultButton.Visible = true;
            }
            else
            {
                /* 定跡変更可能 */
                this.bookListView.Enabled = true;
                this.evalListView.Enabled = true;
                this.loadButton.Visible = false;
                this.defaultButton.Visible = false;
            }
        }

        /// <summary>
        /// 定跡状態を更新する（プライベート）
        /// </summary>
        private void UpdateInfo()
        {
            // Repainting of both lists is held until the two EndUpdate calls at the end, which run
            // on the null-state path as well.
            this.bookListView.BeginUpdate();
            this.evalListView.BeginUpdate();
            // Rows are dropped, so anything anchored to the old selection is closed or hidden
            // next.
            this.bookListView.Items.Clear();
            this.evalListView.Items.Clear();
            bookContextMenuStrip.Close();
            upButton.Visible = false;
            downButton.Visible = false;
            evalutionComboBox.Close();
            weightNumericUpDown.Close();
            // Arrows are stripped from both sortable headers before the current sort adds one
            // back, so they never pile up; "Games↓" becomes "Games" and then "Games↑" for
            // ascending.
            bookGamesColumnHeader.Text = bookGamesColumnHeader.Text.Replace("↓", string.Empty);
            bookGamesColumnHeader.Text = bookGamesColumnHeader.Text.Replace("↑", string.Empty);
            bookResultColumnHeader.Text = bookResultColumnHeader.Text.Replace("↓", string.Empty);
            bookResultColumnHeader.Text = bookResultColumnHeader.Text.Replace("↑", string.Empty);
            // No state: labels blank and lists left empty.
            if (this.bookState == null)
            {
                this.gamesLabel.Text = string.Empty;
                this.blackWinLabel.Text = string.Empty;
                this.whiteWinLabel.Text = string.Empty;
            }
            else
            {
                /* 対局数 */
                if (this.bookState.Games == 0)
                {
                    this.gamesLabel.Text = "0";
                    this.blackWinLabel.Text = "0";
                    this.whiteWinLabel.Text = "0";
                }
                else
                {
                    // Rates use decimal arithmetic: 30 black wins out of 40 games gives 3000 / 40
                    // = 75, shown as "30(75.00%)"; 1234 games show as "1,234".
                    var rateB = ((decimal)this.bookState.WonBlack * 100) / this.bookState.Games;
                    var rateW = ((decimal)this.bookState.WonWhite * 100) / this.bookState.Games;
                    this.gamesLabel.Text = this.bookState.Games.ToString("#,0");
                    this.blackWinLabel.Text = string.Format("{0:#,0}({1:0.00}%)", this.bookState.WonBlack, rateB);
                    this.whiteWinLabel.Text = string.Format("{0:#,0}({1:0.00}%)", this.bookState.WonWhite, rateW);
                }

                /* 定跡 */
                int weightSum = 0;
                // Total of all move weights, used for each row's percentage share and by
                // IsActiveMove.
                foreach (SBookMove bookMove in this.bookState.Moves)
                    weightSum += bookMove.Weight;
                // Whether the current state itself counts as active for the side to move, computed
                // once for all rows.
                bool activeState = false;
                if (BookInfo.IsActiveState(this.bookInfo, this.bookState, this.bookState.Turn))
                    activeState = true;
                // Default sequence keeps the stored order of Moves; the sort cases below replace
                // it.
                var moves = this.bookState.Moves.Select(data => data);

                // Only the four sort modes reorder rows; BookSort.None and any other value keep
                // stored order.
                switch (this.sort)
                {
                    case ShogiGUI.BookSort.GamesAscending:
                        moves = this.bookState.Moves.OrderBy(a => a.NextState.Games);
                        this.bookGamesColumnHeader.Text = this.bookGamesColumnHeader.Text + "↑";
                        break;
                    case ShogiGUI.BookSort.GamesDescending:
                        moves = this.bookState.Moves.OrderByDescending(a => a.NextState.Games);
                        this.bookGamesColumnHeader.Text = this.bookGamesColumnHeader.Text + "↓";
                        break;
                    case ShogiGUI.BookSort.RateAscending:
                        // Key is the integer win percentage of the side that played the move,
                        // using integer division: 2 wins of 3 games gives 66; moves without games
                        // sort as 0, and equal keys keep stored order because OrderBy is stable.
                        moves = this.bookState.Moves.OrderBy(a => a.NextState.Games == 0 ? 0 : (a.Turn == PlayerColor.Black ? a.NextState.WonBlack * 100 / a.NextState.Games : a.NextState.WonWhite * 100 / a.NextState.Games));
                        this.bookResultColumnHeader.Text = this.bookResultColumnHeader.Text + "↑";
                        break;
                    case ShogiGUI.BookSort.RateDescending:
                        moves = this.bookState.Moves.OrderByDescending(a => a.NextState.Games == 0 ? 0 : (a.Turn == PlayerColor.Black ? a.NextState.WonBlack * 100 / a.NextState.Games : a.NextState.WonWhite * 100 / a.NextState.Games));
                        this.bookResultColumnHeader.Text = this.bookResultColumnHeader.Text + "↓";
                        break;
                }

                // Each row gets sub-items in header order: move, evaluation, weight, games, rate,
                // comment.
                foreach (SBookMove move in moves)
                {
                    // ▲ marks a black move and △ a white move, followed by the move text in the
                    // current styles.
                    var lvi = new System.Windows.Forms.ListViewItem((move.Turn == PlayerColor.Black ? "▲" : "△") + MoveStringExtention.ToString(move.GetMoveData(), MoveStyle, Position, this.rankStyle));
                    // The row carries the SBookMove itself; every edit handler casts this Tag back
                    // and changes the move object directly.
                    lvi.Tag = move;
                    if (this.highlight)
                    {
                        // With highlighting on, a row stays black only when the current state, the
                        // move's next state and the move itself are all active; otherwise it is
                        // grey.
                        if (!(activeState && BookInfo.IsActiveState(this.bookInfo, move.NextState, this.bookState.Turn) && BookInfo.IsActiveMove(this.bookInfo, move, weightSum)))
                        {
                            lvi.ForeColor = System.Drawing.Color.Gray;
                        }
                        else
                        {
                            lvi.ForeColor = System.Drawing.Color.Black;
                        }
                    }
                    else
                    {
                        lvi.ForeColor = System.Drawing.Color.Black;
                    }
                    // Evaluation text is taken from the combo box items at EvalIndex, so the item
                    // order must be Forced, Good, Bad, Blunder, None; the cell colour is drawn by
                    // bookListView_DrawSubItem.
                    lvi.SubItems.Add(evalutionComboBox.Items[EvalIndex(move.Evalution)].ToString()).BackColor = EvalColor(move.Evalution);
                    // Weights are stored in hundredths: Weight 250 shows as " 2.50", and with a
                    // total of 1000 the share 250 * 100 / 1000 = 25 is appended as "(25.00)"; a
                    // zero total leaves the share off.
                    var weight = string.Format("{0,5:0.00}", ((decimal)move.Weight) / 100);
                    if (weightSum != 0)
                    {
                        var ratio = (((decimal)move.Weight) * 100) / weightSum;
                        weight += string.Format("({0:0.00})", ratio);
                    }
                    lvi.SubItems.Add(weight);
                    // A move without a next state gets three empty cells for games, rate and
                    // comment.
                    var nextState = move.NextState;
                    if (nextState != null)
                    {
                        string games = string.Format("{0,6:#,0}", nextState.Games);
                        lvi.SubItems.Add(games);
                        // Rate is the win percentage of the side that played the move, left empty
                        // when no games were played.
                        if (nextState.Games != 0)
                        {
                            decimal rate;
                            if (move.Turn == PlayerColor.Black)
                                rate = (((decimal)nextState.WonBlack) * 100) / nextState.Games;
                            else
                                rate = (((decimal)nextState.WonWhite) * 100) / nextState.Games;
                            lvi.SubItems.Add(rate.ToString("0.00"));
                        }
                        else
                        {
                            lvi.SubItems.Add(string.Empty);
                        }

                        // Only the text before the first newline is shown in the comment column.
                        string comment = string.Empty;
                        if (!string.IsNullOrEmpty(nextState.Comment))
                        {
                            var n = nextState.Comment.IndexOf('\n');
                            if (n >= 0)
                                comment = nextState.Comment.Substring(0, n);
                            else
                                comment = nextState.Comment;
                        }
                        lvi.SubItems.Add(comment);
                    }
                    else
                    {
                        lvi.SubItems.Add(string.Empty);
                        lvi.SubItems.Add(string.Empty);
                        lvi.SubItems.Add(string.Empty);
                    }

                    this.bookListView.Items.Add(lvi);
                }

                // Evaluation rows carry no Tag; their positions match the order of Evals, which
                // the evaluation menu handlers rely on when they index Evals by row.
                foreach (SBookEval eval in this.bookState.Evals)
                {
                    var lvi = new System.Windows.Forms.ListViewItem(eval.EvalutionValue.ToEvalString(MoveStyle));
                    // Depth and selective depth share one cell, for example "20/28".
                    lvi.SubItems.Add(string.Format("{0}/{1}", eval.Depth, eval.SelDepth));
                    lvi.SubItems.Add(eval.EngineName);
                    lvi.SubItems.Add(eval.Variation);
                    this.evalListView.Items.Add(lvi);
                }
            }
            // Both lists repaint once here with all rows added.
            this.bookListView.EndUpdate();
            this.evalListView.EndUpdate();
        }

        /// <summary>
        /// Recomputes the weight text of every row in place after one weight changes, since the
        /// total and therefore every share changes; rows are not rebuilt, so the selection and open
        /// editors stay.
        /// </summary>
        private void UpdateWeightInfo()
        {
            if (this.bookState != null)
            {
                var weightSum = 0;
                foreach (var move in this.bookState.Moves)
                    weightSum += move.Weight;

                foreach (System.Windows.Forms.ListViewItem lvi in this.bookListView.Items)
                {
                    var move = (SBookMove)lvi.Tag;
                    string weight = string.Format("{0,5:0.00}", ((decimal)move.Weight) / 100);
                    if (weightSum != 0)
                    {
                        var ratio = (((decimal)move.Weight) * 100) / weightSum;
                        weight += string.Format("({0:0.00})", ratio);
                    }
                    // The column header's Index doubles as the sub-item index for that column.
                    lvi.SubItems[this.bookWeightColumnHeader.Index].Text = weight;
                }
            }
        }

        /// <summary>
        /// 評価値を背景色に変換する（プライベート）
        /// </summary>
        /// <param name="eval"></param>
        /// <returns></returns>
        private System.Drawing.Color EvalColor(SBookMoveEvalution eval)
        {
            // SystemColors.Window is kept for None and for any value not listed.
            System.Drawing.Color ret = System.Drawing.SystemColors.Window;

            switch (eval)
            {
                case SBookMoveEvalution.Forced:
                    ret = System.Drawing.Color.DeepSkyBlue;
                    break;
                case SBookMoveEvalution.Good:
                    ret = System.Drawing.Color.Lime;
                    break;
                case SBookMoveEvalution.Bad:
                    ret = System.Drawing.Color.Yellow;
                    break;
                case SBookMoveEvalution.Blunder:
                    ret = System.Drawing.Color.Red;
                    break;
                case SBookMoveEvalution.None:
                default:
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Maps an evaluation to its position in the combo box items; for 0 to 4 it is the inverse
        /// of EvalFromIndex, and unknown values map to 4, the None item.
        /// </summary>
        private int EvalIndex(SBookMoveEvalution eval)
        {
            int ret = 4;

            switch (eval)
            {
                case SBookMoveEvalution.Forced:
                    ret = 0;
                    break;
                case SBookMoveEvalution.Good:
                    ret = 1;
                    break;
                case SBookMoveEvalution.Bad:
                    ret = 2;
                    break;
                case SBookMoveEvalution.Blunder:
                    ret = 3;
                    break;
                case SBookMoveEvalution.None:
                default:
                    ret = 4;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Any index outside 0 to 3, including -1 when nothing is selected, yields None.
        /// </summary>
        private SBookMoveEvalution EvalFromIndex(int index)
        {
            var ret = SBookMoveEvalution.None;

            switch (index)
            {
                case 0:
                    ret = SBookMoveEvalution.Forced;
                    break;
                case 1:
                    ret = SBookMoveEvalution.Good;
                    break;
                case 2:
                    ret = SBookMoveEvalution.Bad;
                    break;
                case 3:
                    ret = SBookMoveEvalution.Blunder;
                    break;
                case 4:
                    ret = SBookMoveEvalution.None;
                    break;
                default:
                    ret = SBookMoveEvalution.None;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// 定跡ファイル読み込みボタンを押下した場合に呼ばれるイベントを発生させる
        /// </summary>
        /// <param name="e"></param>
        private void OnLoadButtonClick(EventArgs e)
        {
            // Raised only when a handler is attached.
            if (LoadButtonClick != null)
            {
                LoadButtonClick(this, e);
            }
        }
        private void OnDefaultLoadButtonClick(EventArgs e)
        {
            if (DefaultLoadButtonClick != null)
            {
                DefaultLoadButtonClick(this, e);
            }
        }

        /// <summary>
        /// 定跡が変更された場合に呼ばれるイベントを発生させる
        /// </summary>
        protected virtual void OnBookChanged(BookEventArgs e)
        {
            // Virtual, so a derived control can react to book changes before or instead of the
            // subscribers.
            if (BookChangedEvent != null)
                BookChangedEvent(this, e);
        }

        protected virtual void OnMakeMove(MakeMoveEventArgs e)
        {
            if (MakeMoveEvent != null)
                MakeMoveEvent(this, e);
        }

        protected virtual void OnEvalListViewDoubleBlick(ListViewDoubleClickEventArgs e)
        {
            if (EvalListViewDoubleBlick != null)
                EvalListViewDoubleBlick(this, e);
        }

        /// <summary>
        /// 定跡ファイル読み込みボタンを押下した場合に呼ばれるeventを発生させる
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void loadButton_Click(object sender, EventArgs e)
        {
            // Only forwards the request; loading is left to the host.
            this.OnLoadButtonClick(e);
        }
        private void defaultButton_Click(object sender, EventArgs e)
        {
            this.OnDefaultLoadButtonClick(e);
        }

        /// <summary>
        /// Acts only in edit mode on a left click over a row: the move column asks the host to play
        /// the move, the evaluation column opens the inline combo box.
        /// </summary>
        private void bookListView_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (!this.edit)
                return;

            System.Windows.Forms.ListViewHitTestInfo info = bookListView.HitTest(e.Location);
            if (e.Button == System.Windows.Forms.MouseButtons.Left && info.Item != null)
            {
                int idx = info.Item.Index;  //選択した行
                int column = info.Item.SubItems.IndexOf(info.SubItem);  //選択した列

                // Rows exist only if bookState was non-null at the last rebuild, and a null
                // assignment clears them, so bookState is set here.
                if (idx < this.bookState.Moves.Count)
                {
                    var move = (SBookMove)info.Item.Tag;
                    if (column == this.bookMoveColumnHeader.Index)
                    {
                        /* 指し手 */
                        this.OnMakeMove(new MakeMoveEventArgs(move.GetMoveData()));
                    }
                    else if (column == this.bookEvalColumnHeader.Index)
                    {
                        /* 評価点 */
                        evalutionComboBox.Focus();
                        // The change is applied in SelectionChangeCommitted once the user picks an
                        // item.
                        evalutionComboBox.DroppedDown = true;
                    }
                }
            }
        }

        private void bookListView_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {

        }

        private void bookListView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {

        }

        /// <summary>
        /// Selected rows are painted light blue except the evaluation cell, which keeps its
        /// evaluation colour and only gets a light blue outline so the mark stays readable.
        /// </summary>
        private void bookListView_DrawSubItem(object sender, System.Windows.Forms.DrawListViewSubItemEventArgs e)
        {
            System.Drawing.Color backColor = e.SubItem.BackColor;
            if (this.bookListView.SelectedIndices.Contains(e.ItemIndex) && e.ColumnIndex != this.bookEvalColumnHeader.Index)
            {
                backColor = System.Drawing.Color.LightBlue;
            }
            using (var br = new System.Drawing.SolidBrush(backColor))
            {
                e.Graphics.FillRectangle(br, e.Bounds);
                if (this.bookListView.SelectedIndices.Contains(e.ItemIndex) && e.ColumnIndex == this.bookEvalColumnHeader.Index)
                {
                    var rect = e.Bounds;
                    // DrawRectangle covers one pixel more than the height, so the height is
                    // reduced to keep the bottom edge inside the cell.
                    if (rect.Height > 2)
                        rect.Height -= 1;
                    e.Graphics.DrawRectangle(System.Drawing.Pens.LightBlue, rect);
                }
                // Text uses the row's colour, so grey highlighting survives owner drawing, and
                // long text ends in an ellipsis.
                System.Windows.Forms.TextRenderer.DrawText(e.Graphics, e.SubItem.Text, e.Item.Font, e.Bounds, e.Item.ForeColor, System.Windows.Forms.TextFormatFlags.EndEllipsis);
            }
        }

        private void bookListView_DrawColumnHeader(object sender, System.Windows.Forms.DrawListViewColumnHeaderEventArgs e)
        {
            // Headers keep the standard look; only cells are owner-drawn.
            e.DrawDefault = true;
        }

        private void bookListView_DrawItem(object sender, System.Windows.Forms.DrawListViewItemEventArgs e)
        {

        }

        /// <summary>
        /// The menu is cancelled outside edit mode and without a state; with no valid selected row,
        /// every action is disabled and the weight box is reset to zero.
        /// </summary>
        private void bookContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!this.edit)
            {
                e.Cancel = true;
                return;
            }

            if (this.bookState == null)
            {
                e.Cancel = true;
                return;
            }
            else
            {
                if (this.bookListView.SelectedIndices.Count == 0 || this.bookListView.SelectedIndices[0] >= this.bookState.Moves.Count)
                {
                    // The tag brackets the code-made value change; the ValueChanged handler checks
                    // a tag before writing a weight.
                    this.weightToolStripNumericUpDown.Tag = "変更中";
                    this.weightToolStripNumericUpDown.Value = 0;
                    this.weightToolStripNumericUpDown.Tag = null;
                    firstToolStripMenuItem.Enabled = false;
                    upToolMenuItem.Enabled = false;
                    deleteToolStripMenuItem.Enabled = false;
                    weightToolStripNumericUpDown.Enabled = false;
                    this.evalToolStripMenuItem.Enabled = false;
                }
                else
                {
                    var idx = this.bookListView.SelectedIndices[0];
                    // Moving to the top or up is disabled on the first row and while sorted,
                    // because those handlers use the row index as an index into Moves, which only
                    // matches in stored order.
                    if (idx == 0 || sort != ShogiGUI.BookSort.None)
                    {
                        firstToolStripMenuItem.Enabled = false;
                        upToolMenuItem.Enabled = false;
                    }
                    else
                    {
                        firstToolStripMenuItem.Enabled = true;
                        upToolMenuItem.Enabled = true;
                    }
                    deleteToolStripMenuItem.Enabled = true;
                    weightToolStripNumericUpDown.Enabled = true;
                    this.evalToolStripMenuItem.Enabled = true;
                    this.weightNumericUpDown.Tag = "変更中";
                    this.weightToolStripNumericUpDown.Tag = "変更中";
                    // Weight is in hundredths and the editors show units up to 100.00; a larger
                    // weight such as 25000 raises Maximum to 250 so its value 250 fits.
                    var value = (decimal)((SBookMove)this.bookListView.Items[idx].Tag).Weight;
                    if (value > 10000)
                    {
                        // Value is zeroed before Maximum changes, so a lower maximum never has to
                        // clamp the old value.
                        this.weightToolStripNumericUpDown.Value = 0;
                        this.weightNumericUpDown.Value = 0;
                        this.weightToolStripNumericUpDown.Maximum = value / 100;
                        this.weightNumericUpDown.Maximum = value / 100;
                    }
                    else
                    {
                        this.weightToolStripNumericUpDown.Value = 0;
                        this.weightToolStripNumericUpDown.Maximum = 100;
                        this.weightNumericUpDown.Value = 0;
                        this.weightNumericUpDown.Maximum = 100;
                    }
                    this.weightToolStripNumericUpDown.Value = value / 100;
                    this.weightNumericUpDown.Tag = null;
                    this.weightToolStripNumericUpDown.Tag = null;
                }

                // The check mark mirrors the current highlight setting each time the menu opens.
                highLightToolStripMenuItem.Checked = highlight;
            }
        }

        /// <summary>
        /// Shared ValueChanged handler for the menu weight box and the inline weight editor; it
        /// converts the shown units back to hundredths and stores them on the selected move.
        /// </summary>
        private void weightToolStripNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (this.bookState == null || bookListView.SelectedIndices.Count == 0)
                return;

            NumericUpDown numericUpDown;
            // A change from the menu box is copied into the inline editor under its tag, and the
            // inner NumericUpDown is what the tag check below reads.
            if (sender == weightToolStripNumericUpDown)
            {
                numericUpDown = this.weightToolStripNumericUpDown.NumericUpDown;
                this.weightNumericUpDown.Tag = "変更中";
                this.weightNumericUpDown.Value = numericUpDown.Value;
                this.weightNumericUpDown.Tag = null;
            }
            else
            {
                numericUpDown = (NumericUpDown)sender;
            }

            // A non-null tag marks a value set by code, which must not be written to the book.
            if (numericUpDown.Tag != null)
                return;

            var idx = this.bookListView.SelectedIndices[0];
            if (idx >= this.bookState.Moves.Count)
                return;

            // Units become hundredths by truncation: 2.5 becomes 250; with two decimal places
            // there is nothing finer to lose.
            int weight = (int)(numericUpDown.Value * 100);
            ((SBookMove)this.bookListView.Items[idx].Tag).Weight = weight;
            this.OnBookChanged(new BookEventArgs());
            // Shares of every row change with the new total, so all weight cells are refreshed.
            this.UpdateWeightInfo();
        }

        /// <summary>
        /// SelectionChangeCommitted fires only for a user's choice, so code that sets SelectedIndex
        /// elsewhere never writes an evaluation.
        /// </summary>
        private void evalutionComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (this.bookState == null || bookListView.SelectedIndices.Count == 0)
                return;

            var idx = this.bookListView.SelectedIndices[0];
            if (idx >= this.bookState.Moves.Count)
                return;

            var comboBox = (ComboBox)sender;
            SBookMoveEvalution eval = this.EvalFromIndex(comboBox.SelectedIndex);
            ((SBookMove)this.bookListView.Items[idx].Tag).Evalution = eval;
            // The cell is updated in place rather than rebuilding, so the selection and editors
            // stay open.
            bookListView.Items[idx].SubItems[this.bookEvalColumnHeader.Index].Text = evalutionComboBox.Items[comboBox.SelectedIndex].ToString();
            bookListView.Items[idx].SubItems[this.bookEvalColumnHeader.Index].BackColor = this.EvalColor(eval);
            this.OnBookChanged(new BookEventArgs());
        }

        /// <summary>
        /// Moves the selected move to the front of Moves and reuses the same row object at the top
        /// of the list, so the Tag and row stay paired.
        /// </summary>
        private void firstToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.bookState == null || bookListView.SelectedIndices.Count == 0)
                return;

            var idx = this.bookListView.SelectedIndices[0];
            if (idx >= this.bookState.Moves.Count)
                return;

            var move = (SBookMove)this.bookListView.Items[idx].Tag;
            // Removed by reference and reinserted at 0, so list and rows end up in the same order.
            this.bookState.Moves.Remove(move);
            this.bookState.Moves.Insert(0, move);

            var lvi = bookListView.Items[idx];
            bookListView.BeginUpdate();
            bookListView.EnsureVisible(0);
            bookListView.Items.RemoveAt(idx);
            bookListView.Items.Insert(0, lvi);
            bookListView.EndUpdate();
            this.OnBookChanged(new BookEventArgs());
        }

        /// <summary>
        /// With no selection the inline editors close; otherwise they are placed over the selected
        /// row's evaluation and weight cells and loaded from its move.
        /// </summary>
        private void bookListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (bookListView.SelectedIndices.Count == 0)
            {
                this.upButton.Visible = false;
                this.downButton.Visible = false;
                this.evalutionComboBox.Close();
                this.weightNumericUpDown.Close();
            }
            else
            {
                // The up/down buttons appear only in stored order, where a row index is also an
                // index into Moves.
                if (sort == ShogiGUI.BookSort.None)
                {
                    this.upButton.Visible = true;
                    this.downButton.Visible = true;
                }

                var idx = this.bookListView.SelectedIndices[0];
                var bookMove = (SBookMove)this.bookListView.Items[idx].Tag;

                // Setting SelectedIndex by code recolours the combo box through
                // SelectedIndexChanged but does not commit an evaluation.
                this.evalutionComboBox.SelectedIndex = this.EvalIndex(bookMove.Evalution);
                this.evalutionComboBox.Show(this.bookListView, bookListView.Items[idx], this.bookEvalColumnHeader.Index);
                // Weight is loaded under the tag guard, with the same Maximum handling as when the
                // context menu opens.
                this.weightNumericUpDown.Tag = "変更中";
                var value = (decimal)bookMove.Weight;
                if (value > 10000)
                {
                    this.weightNumericUpDown.Value = 0;
                    this.weightNumericUpDown.Maximum = value / 100;
                }
                else
                {
                    this.weightNumericUpDown.Value = 0;
                    this.weightNumericUpDown.Maximum = 100;
                }
                this.weightNumericUpDown.Value = value / 100;
                this.weightNumericUpDown.Tag = null;
                this.weightNumericUpDown.Show(this.bookListView, bookListView.Items[idx], this.bookWeightColumnHeader.Index);
            }
        }

        /// <summary>
        /// Also handles the context menu's up item; it swaps the selected move with the one above,
        /// both in Moves and in the list, and the top row is left as it is.
        /// </summary>
        private void upButton_Click(object sender, EventArgs e)
        {
            if (this.bookState == null || bookListView.SelectedIndices.Count == 0)
                return;

            var idx = this.bookListView.SelectedIndices[0];
            if (idx >= this.bookState.Moves.Count)
                return;

            if (idx != 0)
            {
                /* 定跡 */
                var move = this.bookState.Moves[idx];
                this.bookState.Moves.RemoveAt(idx);
                this.bookState.Moves.Insert(idx - 1, move);

                /* 定跡画面 */
                var lvi = bookListView.Items[idx];
                bookListView.BeginUpdate();
                // Scrolls so the row's new position is on screen before the move.
                bookListView.EnsureVisible(idx - 1);
                this.bookListView.Items.RemoveAt(idx);
                this.bookListView.Items.Insert(idx - 1, lvi);
                bookListView.EndUpdate();
                this.OnBookChanged(new BookEventArgs());
            }
        }

        private void downButton_Click(object sender, EventArgs e)
        {
            if (this.bookState == null || bookListView.SelectedIndices.Count == 0)
                return;

            var idx = this.bookListView.SelectedIndices[0];
            if (idx >= this.bookState.Moves.Count)
                return;

            // The last row cannot move down, so nothing changes.
            if (idx != this.bookState.Moves.Count - 1)
            {
                /* 定跡 */
                var move = this.bookState.Moves[idx];
                this.bookState.Moves.RemoveAt(idx);
                this.bookState.Moves.Insert(idx + 1, move);

                /* 定跡画面 */
                var lvi = bookListView.Items[idx];
                bookListView.BeginUpdate();
                bookListView.EnsureVisible(idx + 1);
                this.bookListView.Items.RemoveAt(idx);
                this.bookListView.Items.Insert(idx + 1, lvi);
                bookListView.EndUpdate();
                this.OnBookChanged(new BookEventArgs());
            }
        }

        /// <summary>
        /// Keeps the combo box background in the colour of the evaluation it shows.
        /// </summary>
        private void evalutionComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            var eval = this.EvalFromIndex(this.evalutionComboBox.SelectedIndex);
            this.evalutionComboBox.BackColor = this.EvalColor(eval);
        }

        /// <summary>
        /// After the list scrolls, the inline editors are moved to follow the selected row's cells.
        /// </summary>
        private void bookListView_ScrollEvent(object sender, EventArgs e)
        {
            if (bookListView.SelectedIndices.Count != 0)
            {
                var idx = this.bookListView.SelectedIndices[0];
                this.evalutionComboBox.SetPosition(this.bookListView, bookListView.Items[idx], this.bookEvalColumnHeader.Index);
                this.weightNumericUpDown.SetPosition(this.bookListView, bookListView.Items[idx], this.bookWeightColumnHeader.Index);
            }
        }

        /// <summary>
        /// Removes the selected move through the book; a warning is asked for only when the move's
        /// next state has further moves, which are removed with it.
        /// </summary>
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.bookState == null || bookListView.SelectedIndices.Count == 0)
                return;

            var idx = this.bookListView.SelectedIndices[0];
            if (idx >= this.bookState.Moves.Count)
                return;

            var move = (SBookMove)this.bookListView.Items[idx].Tag;
            if (move.NextState != null)
            {
                if (move.NextState.Moves.Count != 0)
                {
                    if (MyMessageBox.Show(this.FindForm(), "以下の局面全て削除します。", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                        return;
                }
            }
            // The book is non-null here because the list is enabled only while a book is set.
            this.book.DeleteMove(this.bookState, move);
            bookListView.Items.RemoveAt(idx);
            this.OnBookChanged(new BookEventArgs());
        }

        /// <summary>
        /// Shared handler for all five evaluation menu items; a sender matching none of the first
        /// four, such as the None item, sets None.
        /// </summary>
        private void evalForceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.bookState == null || bookListView.SelectedIndices.Count == 0)
                return;

            var idx = this.bookListView.SelectedIndices[0];
            if (idx >= this.bookState.Moves.Count)
                return;

            var eval = SBookMoveEvalution.None;
            if (sender == evalForceToolStripMenuItem)
                eval = SBookMoveEvalution.Forced;
            else if (sender == evalGoodToolStripMenuItem)
                eval = SBookMoveEvalution.Good;
            else if (sender == evalBadToolStripMenuItem)
                eval = SBookMoveEvalution.Bad;
            else if (sender == evalBlunderToolStripMenuItem)
                eval = SBookMoveEvalution.Blunder;

            ((SBookMove)this.bookListView.Items[idx].Tag).Evalution = eval;
            bookListView.Items[idx].SubItems[this.bookEvalColumnHeader.Index].Text = evalutionComboBox.Items[this.EvalIndex(eval)].ToString();
            bookListView.Items[idx].SubItems[this.bookEvalColumnHeader.Index].BackColor = this.EvalColor(eval);
            // Keeps the inline combo box in step; assigning by code does not fire
            // SelectionChangeCommitted, so no second change is raised.
            this.evalutionComboBox.SelectedIndex = this.EvalIndex(eval);
            this.OnBookChanged(new BookEventArgs());
        }

        /// <summary>
        /// The list takes focus on hover only while this control's form is the active form, so
        /// hovering over an inactive window does not steal focus.
        /// </summary>
        private void bookListView_MouseEnter(object sender, EventArgs e)
        {
            if (Form.ActiveForm == this.FindForm())
                bookListView.Focus();
        }

        /// <summary>
        /// Same hover focus rule for the evaluation list.
        /// </summary>
        private void evalListView_MouseEnter(object sender, EventArgs e)
        {
            if (Form.ActiveForm == this.FindForm())
                evalListView.Focus();
        }

        /// <summary>
        /// Moves the selected evaluation to the top of Evals and its row to the top of the list,
        /// keeping both orders equal.
        /// </summary>
        private void firstBookEvalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.bookState == null || evalListView.SelectedIndices.Count == 0)
                return;

            var idx = this.evalListView.SelectedIndices[0];
            if (idx >= this.bookState.Evals.Count)
                return;

            SBookEval bookEval = this.bookState.Evals[idx];
            this.bookState.Evals.RemoveAt(idx);
            this.bookState.Evals.Insert(0, bookEval);

            var lvi = this.evalListView.Items[idx];
            evalListView.Items.RemoveAt(idx);
            evalListView.Items.Insert(0, lvi);
            this.OnBookChanged(new BookEventArgs());
        }

        /// <summary>
        /// Swaps the selected evaluation with the one above, in Evals and in the list; the first
        /// row is left as it is.
        /// </summary>
        private void upBookEvalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.bookState == null || evalListView.SelectedIndices.Count == 0)
                return;

            var idx = this.evalListView.SelectedIndices[0];
            if (idx >= this.bookState.Evals.Count || idx == 0)
                return;

            SBookEval bookEval = this.bookState.Evals[idx];
            this.bookState.Evals.RemoveAt(idx);
            this.bookState.Evals.Insert(idx - 1, bookEval);

            var lvi = this.evalListView.Items[idx];
            evalListView.Items.RemoveAt(idx);
            evalListView.Items.Insert(idx - 1, lvi);
            this.OnBookChanged(new BookEventArgs());
        }

        /// <summary>
        /// Deletes the selected evaluation from Evals and removes its row at the same index.
        /// </summary>
        private void delBookEvalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.bookState == null || evalListView.SelectedIndices.Count == 0)
                return;

            var idx = this.evalListView.SelectedIndices[0];
            if (idx >= this.bookState.Evals.Count)
                return;

            this.bookState.Evals.RemoveAt(idx);
            this.evalListView.Items.RemoveAt(idx);
            this.OnBookChanged(new BookEventArgs());
        }

        /// <summary>
        /// Cancelled without a state or a selected evaluation; top and up are disabled on the first
        /// row, while delete stays available.
        /// </summary>
        private void bookEvalContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.bookState == null || evalListView.SelectedIndices.Count == 0)
            {
                e.Cancel = true;
            }
            else
            {
                var idx = this.evalListView.SelectedIndices[0];
                if (idx == 0)
                {
                    this.firstBookEvalToolStripMenuItem.Enabled = false;
                    this.upBookEvalToolStripMenuItem.Enabled = false;
                }
                else
                {
                    this.firstBookEvalToolStripMenuItem.Enabled = true;
                    this.upBookEvalToolStripMenuItem.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Passes the row index, which is also the index into Evals, to the host.
        /// </summary>
        private void evalListView_DoubleClick(object sender, EventArgs e)
        {
            if (this.bookState == null || evalListView.SelectedIndices.Count == 0)
                return;

            var idx = this.evalListView.SelectedIndices[0];
            if (idx >= this.bookState.Evals.Count)
                return;

            this.OnEvalListViewDoubleBlick(new ListViewDoubleClickEventArgs(idx));
        }

        private void bookListView_Resize(object sender, EventArgs e)
        {
            // HeaderSize on the last column stretches it to fill the remaining width of the list.
            this.bookCommentColumnHeader.AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
        }

        private void bookListView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // Outside edit mode every new selection is undone at once, so the inline editors and
            // buttons never appear.
            if (!this.edit && e.IsSelected)
            {
                e.Item.Selected = false;
                return;
            }
        }

        /// <summary>
        /// Wheel scrolling closes the inline editors instead of moving them along.
        /// </summary>
        private void bookListView_Wheel(object sender, MouseEventArgs e)
        {
            this.evalutionComboBox.Close();
            this.weightNumericUpDown.Close();
        }

        /// <summary>
        /// Toggles highlighting and rebuilds, the same as setting HighLight.
        /// </summary>
        private void highLightToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.highlight = !this.highlight;
            this.UpdateInfo();
            this.Invalidate();
        }

        private void BookControl_FontChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Both lists get a font built from the given name and the font captured at construction.
        /// </summary>
        public void SetListViewFont(string name)
        {
            bookListView.Font = FontUtils.CreateFont(name, this.listviewFont);
            evalListView.Font = FontUtils.CreateFont(name, this.listviewFont);
        }

        /// <summary>
        /// Clicking Games cycles descending, ascending, none, and Result does the same for win
        /// rate; any other column returns to stored order. e.Column is compared with DisplayIndex,
        /// which equals the column's position while columns keep their designer order.
        /// </summary>
        private void bookListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (e.Column == this.bookGamesColumnHeader.DisplayIndex)
            {
                if (this.sort == ShogiGUI.BookSort.GamesDescending)
                    this.sort = BookSort.GamesAscending;
                else if (this.sort == ShogiGUI.BookSort.GamesAscending)
                    this.sort = BookSort.None;
                else
                    this.sort = BookSort.GamesDescending;
            }
            else if (e.Column == this.bookResultColumnHeader.DisplayIndex)
            {
                if (this.sort == ShogiGUI.BookSort.RateDescending)
                    this.sort = BookSort.RateAscending;
                else if (this.sort == ShogiGUI.BookSort.RateAscending)
                    this.sort = BookSort.None;
                else
                    this.sort = BookSort.RateDescending;
            }
            else
            {
                this.sort = BookSort.None;
            }
            this.UpdateInfo();
            this.Invalidate();
        }
    }
}
