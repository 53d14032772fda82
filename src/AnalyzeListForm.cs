// AnalyzeListForm.cs
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ShogiLib;
using ShogiGUI.Properties;
using WeifenLuo.WinFormsUI.Docking;
using System.Reflection;

namespace ShogiGUI
{
    /// <summary>
    /// Docked panel that shows one row per analysed position that has move data, plus per-side
    /// match and bad-move summary labels. Selecting a row moves the game's current move to it. The
    /// buttons and context menu turn a row's analysis into comments, branches, a joint-board view
    /// or opening-book evaluations.
    /// </summary>
    public class AnalyzeListForm : InfoFormBase
    {
        /// <summary>
        /// Two full-width spaces put in front of column 3 on White's rows, so White's evaluation
        /// text sits indented from Black's.
        /// </summary>
        private const string Space = "　　";

        private Game game;
        private bool readOnly;
        /// <summary>
        /// Caches whether any row was selected when UpdateControls last ran, so the selection
        /// handler reruns UpdateControls only when the selection switches between empty and
        /// non-empty.
        /// </summary>
        private bool selected;                                      //選択状態
        /// <summary>
        /// Set while UpdateNotation changes the selection itself. The selection handler then
        /// returns at once instead of calling ChangeCurrent and raising NotationChanged again.
        /// </summary>
        private bool selfchange;                                    //UpdateNotation で選択を変更中は true
        /// <summary>
        /// Becomes true once LoadSettings has applied the saved column widths. StoreSettings writes
        /// widths back only after that, so the designer defaults never overwrite saved widths.
        /// </summary>
        private bool loadSettings;
        /// <summary>
        /// Tracks whether the panel is in a visible dock state, so DockStateChanged refreshes only
        /// on a move from hidden to visible.
        /// </summary>
        private bool active;
        /// <summary>
        /// Base caption captured in the constructor, so UpdateInfo can append the engine name each
        /// time without the name piling up.
        /// </summary>
        private string title;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader moveColumnHeader;
        private System.Windows.Forms.ColumnHeader evalColumnHeader;
        private System.Windows.Forms.ColumnHeader stateColumnHeader;
        private System.Windows.Forms.ColumnHeader evalMoveColumnHeader;
        private System.Windows.Forms.ColumnHeader movesColumnHeader;
        private System.Windows.Forms.Button addCommentButton;
        private System.Windows.Forms.Button addBranchButton;
        private System.Windows.Forms.Button selectAllButton;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem addBranchMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addCommentMenuItem;
        private System.Windows.Forms.ToolStripMenuItem jointBoardMenuItem;
        private System.Windows.Forms.Button jointBoardButton;
        private System.Windows.Forms.ToolStripMenuItem mergeBranchMenuItem;
        private System.Windows.Forms.ColumnHeader candidateMoveHeader;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label blackMatchesLabel;
        private System.Windows.Forms.Label whiteMatchesLabel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ColumnHeader evalDiffColumnHeader;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label blackBadRate;
        private System.Windows.Forms.Label whiteBadRate;
        private System.Windows.Forms.ToolStripMenuItem addBookMenuItem;
        private System.Windows.Forms.Panel panel1;

        public AnalyzeListForm()
        {
            InitializeComponent();
            title = Text;
            // DoubleBuffered is a protected Control property, so reflection is used to switch it
            // on for the list; this cuts flicker while rows are cleared and rebuilt.
            PropertyInfo pInfo = listView1.GetType().GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic);
            pInfo.SetValue(listView1, true, null);

            InitializeFont();
        }

        public event EventHandler<NotationEventArgs> NotationChanged;
        public event BookEventHandler BookChanged;

        /// <summary>
        /// Load and UpdateInfo read game.AnalyzeInfoList, so a game must be assigned before the
        /// form loads.
        /// </summary>
        public Game Game { set { game = value; } }

        public bool ReadOnly
        {
            get { return readOnly; }
            // UpdateControls runs only when the value actually changes.
            set
            {
                if (readOnly != value)
                {
                    readOnly = value;
                    UpdateControls();
                }
            }
        }

        /// <summary>
        /// Counts how far the rows differ from the analysis list and chooses between a full rebuild
        /// and an incremental update. It then always refreshes the caption and the four summary
        /// labels, even when no row changed.
        /// </summary>
        public void UpdateInfo()
        {
            //ListView の更新
            int count = UpdateCount(game.AnalyzeInfoList);
            Text = title + "(" + game.AnalyzeInfoList.EngineName + ")";

            if (count != 0)
            {
                // Example: the list shows 5 rows and the analysis gains a sixth entry. UpdateCount
                // returns 1, so update_info_change appends it and returns 5, and row 5 is scrolled
                // into view. Two or more differences rebuild everything and scroll to the last
                // row.
                if (count >= 2)
                {
                    update_info_all();
                    if (listView1.Items.Count != 0)
                    {
                        EnsureVisible(listView1.Items.Count - 1);
                    }
                }
                else
                {
                    int index = update_info_change();
                    // update_info_change returns 0 when it inserted nothing, so this bound check
                    // guards the scroll when the list is empty.
                    if (index < listView1.Items.Count)
                    {
                        EnsureVisible(index);
                    }
                }
            }

            update_total(blackMatchesLabel, game.AnalyzeInfoList.BlackMoveInfo);
            update_total(whiteMatchesLabel, game.AnalyzeInfoList.WhiteMoveInfo);
            update_bad_rate(blackBadRate, game.AnalyzeInfoList.BlackMoveInfo);
            update_bad_rate(whiteBadRate, game.AnalyzeInfoList.WhiteMoveInfo);
        }

        /// <summary>
        /// 行を見えるようにする (Mono の ListView は高さが行に足りないと例外を出すので、そのときは何もしない)
        /// </summary>
        private void EnsureVisible(int index)
        {
            try
            {
                // Only ArgumentOutOfRangeException is swallowed; any other exception still
                // propagates.
                listView1.EnsureVisible(index);
            }
            catch (ArgumentOutOfRangeException)
            {
            }
        }

        /// <summary>
        /// Runs when the notation changes elsewhere. Reloading kinds (INIT, LOAD, OTHER) refresh
        /// the rows when NotationFlag is set. Every row's colour is then reset, and the row whose
        /// move equals the notation's current move is highlighted and selected.
        /// </summary>
        public void UpdateNotation(NotationEventId op)
        {
            int index = 0;

            //棋譜表示を更新する場合は再読み込み
            if (op == NotationEventId.INIT ||
                op == NotationEventId.LOAD ||
                op == NotationEventId.OTHER)
            {
                if (game.AnalyzeInfoList.NotationFlag)
                {
                    UpdateInfo();
                }
            }

            init_color();
            // index counts only entries with MoveData, because add_info creates no row for the
            // others. This keeps index equal to the matching row's position in listView1.
            foreach (AnalyzeInfo info in game.AnalyzeInfoList.Values)
            {
                if (info.MoveData != null)
                {
                    if (game.Notation.MoveCurrent.IsEqual(info.MoveData))
                    {
                        listView1.Items[index].BackColor = Color.LightBlue;
                        // If the matching row is already selected, only the highlight is reapplied
                        // and no selection event is triggered.
                        if (listView1.Items[index].Selected)
                            break;

                        // Guards the programmatic selection below so
                        // listView1_SelectedIndexChanged ignores it. The flag is cleared again
                        // before the return.
                        selfchange = true;
                        listView1.SelectedItems.Clear();
                        listView1.Items[index].Selected = true;
                        listView1.BeginUpdate();
                        // When the target row lies above the first visible row, the list is first
                        // scrolled to its last row and then to the target. BeginUpdate/EndUpdate
                        // keeps that intermediate scroll from being painted.
                        if (listView1.TopItem != null && listView1.TopItem.Index > index)
                        {
                            EnsureVisible(listView1.Items.Count - 1);
                        }
                        EnsureVisible(index);
                        listView1.EndUpdate();
                        selfchange = false;
                        return;
                    }
                    index++;
                }
            }
        }

        //更新数
        private int UpdateCount(SortedList<int, AnalyzeInfo> info_list)
        {
            // Walks the entries that have MoveData in step with the rows. A row index i advances
            // only when the row's tag has the same TransactionNo; a mismatch or running past the
            // last row counts as one insert. Example: rows tagged 1,2,3 and entries 1,2,4,3 give
            // inserts=1, i=3, result 1.
            int i = 0;
            int insert = 0;
            foreach (AnalyzeInfo info in game.AnalyzeInfoList.Values)
            {
                if (info.MoveData != null)
                {
                    if (i >= listView1.Items.Count)
                    {
                        insert++;
                    }
                    else
                    {
                        AnalyzeInfo inf = (AnalyzeInfo)listView1.Items[i].Tag;
                        if (inf == null || inf.TransactionNo != info.TransactionNo)
                        {
                            insert++;
                        }
                        else
                        {
                            i++;
                        }
                    }
                }
            }
            // Rows left over past i, which no entry matched, also count as differences.
            return insert + (listView1.Items.Count - i);
        }

        /// <summary>
        /// Clears every row and re-adds each entry. Each entry gets the entry numbered one lower,
        /// so add_info can fall back to the previous position's best line; add_info accepts a null
        /// previous entry.
        /// </summary>
        private void update_info_all()
        {
            listView1.Items.Clear();
            AnalyzeInfo prev = null;
            foreach (AnalyzeInfo info in game.AnalyzeInfoList.Values)
            {
                prev = game.AnalyzeInfoList.GetInfo(info.Number - 1);
                add_info(-1, info, prev);
            }
        }

        //指し手数が変わったところ以降を更新
        private int update_info_change()
        {
            // Mirrors UpdateCount's walk. A mismatched row is not replaced: the new entry is
            // inserted at index, pushing the old row down to be compared with the next entry.
            // Returns the position of the last inserted or appended row, or 0 when none was added.
            int index = 0;
            int update = 0;
            foreach (AnalyzeInfo info in game.AnalyzeInfoList.Values)
            {
                if (info.MoveData != null)
                {
                    if (index >= listView1.Items.Count)
                    {
                        AnalyzeInfo prev = game.AnalyzeInfoList.GetInfo(info.Number - 1);
                        add_info(-1, info, prev);
                        update = index;
                        index++;
                    }
                    else
                    {
                        AnalyzeInfo inf = (AnalyzeInfo)listView1.Items[index].Tag;
                        if (inf == null || inf.TransactionNo != info.TransactionNo)
                        {
                            AnalyzeInfo prev = game.AnalyzeInfoList.GetInfo(info.Number - 1);
                            add_info(index, info, prev);
                            update = index;
                            index++;
                        }
                        else
                        {
                            // A row created before any analysis lines existed has an empty column
                            // 4. Once Items arrives, that row is refreshed in place instead of
                            // being reinserted.
                            if (listView1.Items[index].SubItems[4].Text == string.Empty &&
                                info.Items.Count != 0)
                            {
                                AnalyzeInfo prev = game.AnalyzeInfoList.GetInfo(info.Number - 1);
                                update_info(listView1.Items[index], info, prev);
                            }
                            index++;
                        }
                    }
                }
            }
            return update;
        }

        //最善手の設定
        private void update_info(ListViewItem list_view_item, AnalyzeInfo info, AnalyzeInfo move_info)
        {
            // Rows with fewer than seven cells are left untouched. add_info can build such a row
            // when the first analysis line has neither moves nor a message.
            if (list_view_item == null || list_view_item.SubItems.Count < 7)
                return;

            // Mate takes priority over evaluation. If ThinkInfo has neither, column 1 keeps its
            // old text. Without ThinkInfo the move's stored score is shown.
            if (info.ThinkInfo != null)
            {
                ThinkInfoItem think_info = info.ThinkInfo;

                if (think_info.HasMate())
                {
                    //詰み
                    list_view_item.SubItems[1].Text = think_info.Mate.ToString();
                }
                else if (think_info.HasEval())
                {
                    //評価値
                    list_view_item.SubItems[1].Text = think_info.Eval.ToEvalString(Settings.AppSettings.MoveStyle);
                }
            }
            else
            {
                list_view_item.SubItems[1].Text = info.MoveData.Score.ToEvalString(Settings.AppSettings.MoveStyle);
            }

            list_view_item.SubItems[2].Text = info.MoveData.GetStateString();
            list_view_item.SubItems[3].Text = (info.MoveData.Turn == PlayerColor.White ? Space : string.Empty) + info.MoveData.GetEvalMoveString(info.MoveData.Parent);

            // Column 6 is rewritten only when ThinkInfo exists without a mate; otherwise it keeps
            // its previous text.
            if (info.ThinkInfo != null && !info.ThinkInfo.HasMate())
            {
                list_view_item.SubItems[6].Text = info.MoveData.GetMoveValuel(info.MoveData.Parent).ToString();
            }

            //評価点と読み筋
            if (info.Items.Count != 0)
            {
                ThinkInfoItem present_info = info.Items[0];
                if (present_info.MoveDataList != null && present_info.MoveDataList.Count != 0)
                {
                    list_view_item.SubItems[4].Text = present_info.GetMoveString(Settings.AppSettings.MoveStyle, Settings.AppSettings.RankStyle);
                }
                else if (present_info.Message != null)
                {
                    list_view_item.SubItems[4].Text = present_info.Message;
                }
            }

            //最善手
            bool found = false;
            // The entry's own top line supplies the candidate only when its first move is by the
            // same side as this move and this is not move 0. Otherwise the previous entry's top
            // line is used, and column 4 is overwritten with it too, so both cells come from one
            // line.
            if (info.Items.Count != 0)
            {
                ThinkInfoItem think_info = info.Items[0];
                if (think_info.MoveDataList != null && think_info.MoveDataList.Count != 0)
                {
                    if (think_info.MoveDataList[0].Turn == info.MoveData.Turn && info.MoveData.Number != 0)
                    {
                        list_view_item.SubItems[5].Text = think_info.MoveDataList[0].Turn.ToChar().ToString() + think_info.MoveDataList[0].ToString(Settings.AppSettings.MoveStyle, Settings.AppSettings.RankStyle);
                        found = true;
                    }
                }
            }

            if (found == false)
            {
                //一つ前の評価のBestMoveを取得
                if (move_info != null && move_info.Items.Count != 0)
                {
                    ThinkInfoItem think_info = move_info.Items[0];
                    if (think_info.MoveDataList != null && think_info.MoveDataList.Count != 0)
                    {
                        list_view_item.SubItems[5].Text = think_info.MoveDataList[0].Turn.ToChar().ToString() + think_info.MoveDataList[0].ToString(Settings.AppSettings.MoveStyle, Settings.AppSettings.RankStyle);
                        list_view_item.SubItems[4].Text = think_info.GetMoveString(Settings.AppSettings.MoveStyle, Settings.AppSettings.RankStyle);
                    }
                    else if (think_info.Message != null)
                    {
                        list_view_item.SubItems[4].Text = think_info.Message;
                    }
                }
                else
                {
                    // No previous analysis: the variation cell is cleared and the candidate cell
                    // keeps whatever it held.
                    list_view_item.SubItems[4].Text = string.Empty;
                }
            }

            // Colour rule shared with add_info and init_color: light blue for the current move, a
            // grey-blue tint for Black's moves except position 0, and the window colour otherwise.
            if (game.Notation.MoveCurrent.Number == info.Number)
            {
                list_view_item.BackColor = Color.LightBlue;
            }
            else if (info.MoveData.Turn == PlayerColor.Black && info.Number != 0)
            {
                list_view_item.BackColor = Color.FromArgb(216, 216, 224);
            }
            else
            {
                list_view_item.BackColor = SystemColors.Window;
            }
        }

        /// <summary>
        /// Resets every row to its turn-based colour, dropping any current-move highlight; callers
        /// then highlight one row again. Each row's Tag is the AnalyzeInfo that add_info stored.
        /// </summary>
        private void init_color()
        {
            foreach (ListViewItem item in listView1.Items)
            {
                AnalyzeInfo info = (AnalyzeInfo)item.Tag;
                if (info.MoveData.Turn == PlayerColor.Black && info.Number != 0)
                {
                    item.BackColor = Color.FromArgb(216, 216, 224);
                }
                else
                {
                    item.BackColor = SystemColors.Window;
                }
            }
        }

        private void update_total(Label label, AnalyzeMoveInfo info)
        {
            // An empty count shows "-" and also avoids dividing by zero below.
            if (info.Count == 0)
            {
                label.Text = "-";
                return;
            }

            // Percentages use integer division and are truncated. Example: Count 40, Matches 13,
            // SecondMatch 5 gives "32%(13)/45%(18)", since 1300/40 = 32 and 1800/40 = 45. The last
            // two pairs come from Moves[9] and Moves[8] in the same way.
            label.Text = String.Format("{0}%({1})/{2}%({3}) : {4}%({5}) : {6}%({7})",
                info.Matches * 100 / info.Count, info.Matches,
                (info.Matches + info.SecondMatch) * 100 / info.Count, info.Matches + info.SecondMatch,
                info.Moves[9] * 100 / info.Count, info.Moves[9],
                info.Moves[8] * 100 / info.Count, info.Moves[8]);
        }

        /// <summary>
        /// Builds "average(count/moves)" for the 700 fields, then " / ", then the same for the 1500
        /// fields. Example: BadTotal700 1000, BadCount700 1, BadMoves700 4 gives "250.00(1/4)". A
        /// zero move count prints a fixed "0.0(0)" instead of dividing.
        /// </summary>
        private void update_bad_rate(Label label, AnalyzeMoveInfo info)
        {
            string text;
            if (info.BadMoves700 == 0)
            {
                text = "0.0(0)";
            }
            else
            {
                text = String.Format("{0:0.00}({1}/{2})", ((float)info.BadTotal700 / (float)info.BadMoves700), info.BadCount700, info.BadMoves700);
            }
            text += " / ";
            if (info.BadMoves1500 == 0)
            {
                text += "0.0(0)";
            }
            else
            {
                text += String.Format("{0:0.00}({1}/{2})", ((float)info.BadTotal1500 / (float)info.BadMoves1500), info.BadCount1500, info.BadMoves1500);
            }
            label.Text = text;
        }

        /// <summary>
        /// Builds one row for an entry and appends it when pos is -1, or inserts it at pos. Entries
        /// without MoveData get no row, which is why the index walks elsewhere skip them. move_info
        /// is the entry numbered one lower, used as the fallback source for the candidate and
        /// variation cells.
        /// </summary>
        private void add_info(int pos, AnalyzeInfo info, AnalyzeInfo move_info)
        {
            if (info.MoveData == null)
                return;

            string text;
            if (info.Number == 0)
            {
                text = "   " + MoveStringExtention.InitialPosition(Settings.AppSettings.MoveStyle);
            }
            else
            {
                // The number is right-aligned to three characters. Example: Black's 7th move
                // becomes "  7 ▲" followed by the formatted move; White's gets "△".
                text = String.Format(
                    "{0,3} {1}{2}", info.Number, info.MoveData.Turn == PlayerColor.Black ? '▲' : '△',
                    MoveStringExtention.ToString(info.MoveData, Settings.AppSettings.MoveStyle, Settings.AppSettings.RankStyle));
            }

            ListViewItem item = new ListViewItem(text);
            if (game.Notation.MoveCurrent.Number == info.Number)
            {
                item.BackColor = Color.LightBlue;
            }
            else if (info.MoveData.Turn == PlayerColor.Black && info.Number != 0)
            {
                item.BackColor = Color.FromArgb(216, 216, 224);
            }
            else
            {
                item.BackColor = SystemColors.Window;
            }
            // The row is placed in the list before its cells are filled; the cell index 4 used
            // further down depends on cells being added in column order.
            if (pos == -1)
            {
                listView1.Items.Add(item);
            }
            else
            {
                listView1.Items.Insert(pos, item);
            }

            if (info.ThinkInfo != null)
            {
                //簡易読み筋情報
                ThinkInfoItem think_info = info.ThinkInfo;
                if (think_info.HasMate())
                {
                    //詰み
                    item.SubItems.Add(think_info.Mate.ToString());
                }
                else if (think_info.HasEval())
                {
                    //評価値
                    item.SubItems.Add(think_info.Eval.ToEvalString(Settings.AppSettings.MoveStyle));
                }
                else
                {
                    //終局
                    item.SubItems.Add(String.Empty);
                }
            }
            else
            {
                text = info.MoveData.Score.ToEvalString(Settings.AppSettings.MoveStyle);
                item.SubItems.Add(text);
            }

            text = info.MoveData.GetStateString();
            item.SubItems.Add(text);

            text = info.MoveData.GetEvalMoveString(info.MoveData.Parent);
            item.SubItems.Add((info.MoveData.Turn == PlayerColor.White ? Space : string.Empty) + text);


            // The tag ties the row to its entry. UpdateCount and update_info_change compare its
            // TransactionNo, and the handlers use its MoveData to find the notation node.
            item.Tag = info;

            if (info.Items.Count != 0)
            {
                //前の局面の最善手
                ThinkInfoItem present_info = info.Items[0];
                // If the first line has neither moves nor a message, no cell is added at this
                // step.
                if (present_info.MoveDataList != null && present_info.MoveDataList.Count != 0)
                {
                    text = present_info.GetMoveString(Settings.AppSettings.MoveStyle, Settings.AppSettings.RankStyle);
                    item.SubItems.Add(text);
                }
                else if (present_info.Message != null)
                {
                    item.SubItems.Add(present_info.Message);
                }
            }
            else
            {
                item.SubItems.Add(string.Empty);
            }

            bool found = false;
            if (info.Items.Count != 0)
            {
                ThinkInfoItem think_info = info.Items[0];
                if (think_info.MoveDataList != null && think_info.MoveDataList.Count != 0)
                {
                    // The own line's first move counts only when it is by the same side as this
                    // move and this is not the start position (number 0).
                    if (think_info.MoveDataList[0].Turn == info.MoveData.Turn && info.MoveData.Number != 0)
                    {
                        item.SubItems.Add(think_info.MoveDataList[0].Turn.ToChar().ToString() + think_info.MoveDataList[0].ToString(Settings.AppSettings.MoveStyle, Settings.AppSettings.RankStyle));
                        found = true;
                    }
                }
                else if (think_info.Message != null)
                {
                    // With only a message, the first move is parsed from it. It is used only when
                    // this move has a piece and the parsed move's colour matches this move's turn.
                    text = Kifu.GetFirstMove(think_info.Message);
                    if (info.MoveData.Piece != Piece.NoPiece && Kifu.GetPlayerColor(text) == info.MoveData.Turn)
                    {
                        item.SubItems.Add(text);
                        found = true;
                    }
                }
            }

            if (found == false)
            {
                //一つ前の評価のBestMoveを取得
                if (move_info != null && move_info.Items.Count != 0)
                {
                    ThinkInfoItem think_info = move_info.Items[0];
                    if (think_info.MoveDataList != null && think_info.MoveDataList.Count != 0)
                    {
                        text = think_info.MoveDataList[0].Turn.ToChar().ToString() + think_info.MoveDataList[0].ToString(Settings.AppSettings.MoveStyle, Settings.AppSettings.RankStyle);
                        item.SubItems.Add(text);
                        // Falling back to the previous entry also replaces the variation cell with
                        // that entry's line, keeping the candidate and variation cells consistent.
                        item.SubItems[4].Text = think_info.GetMoveString(Settings.AppSettings.MoveStyle, Settings.AppSettings.RankStyle);
                    }
                    else if (think_info.Message != null)
                    {
                        text = Kifu.GetFirstMove(think_info.Message);
                        item.SubItems.Add(text);
                        item.SubItems[4].Text = think_info.Message;
                    }
                    else
                    {
                        item.SubItems.Add(string.Empty);
                    }
                }
                else
                {
                    // No previous analysis: an empty candidate cell is added and the variation
                    // cell is cleared.
                    item.SubItems.Add(string.Empty);
                    item.SubItems[4].Text = string.Empty;
                }
            }

            if (info.ThinkInfo != null && !info.ThinkInfo.HasMate())
            {
                // The evaluation difference against the parent move. A value of 0 is shown as
                // blank here. With a mate or without ThinkInfo the cell is blank as well.
                int n = info.MoveData.GetMoveValuel(info.MoveData.Parent);
                item.SubItems.Add(n == 0 ? string.Empty : n.ToString());
            }
            else
            {
                item.SubItems.Add(string.Empty);
            }
        }

        /// <summary>
        /// Every action control requires the form not to be read-only. Branch and joint-board
        /// actions also need a selection. Comment actions additionally stay off while CommentInsert
        /// or NotationFlag is set. Select-all and the list itself depend only on readOnly.
        /// </summary>
        private void UpdateControls()
        {
            bool enabled = !readOnly;
            // Refreshes the cached selection state that listView1_SelectedIndexChanged compares
            // against.
            selected = listView1.SelectedIndices.Count != 0;

            contextMenuStrip1.Enabled = enabled;
            if (listView1.SelectedIndices.Count == 0)
            {
                addBranchButton.Enabled = false;
                addBranchMenuItem.Enabled = false;
                jointBoardButton.Enabled = false;
                jointBoardMenuItem.Enabled = false;
            }
            else
            {
                addBranchButton.Enabled = enabled;
                addBranchMenuItem.Enabled = enabled;
                jointBoardButton.Enabled = enabled;
                jointBoardMenuItem.Enabled = enabled;
            }

            if (Settings.AnalyzerSettings.CommentInsert || game.AnalyzeInfoList.NotationFlag || listView1.SelectedIndices.Count == 0)
            {
                addCommentMenuItem.Enabled = false;
                addCommentButton.Enabled = false;
            }
            else
            {
                addCommentMenuItem.Enabled = enabled;
                addCommentButton.Enabled = enabled;
            }

            selectAllButton.Enabled = enabled;

            listView1.Enabled = enabled;
        }

        /// <summary>
        /// Copies one saved width per array entry onto the columns in order, so the saved array
        /// must not be longer than the seven columns.
        /// </summary>
        private void LoadSettings()
        {
            loadSettings = true;
            for (int i = 0; i < Settings.AppSettings.AnalyzeListFormColumnWidth.Length; i++)
            {
                listView1.Columns[i].Width = Settings.AppSettings.AnalyzeListFormColumnWidth[i];
            }
        }
        /// <summary>
        /// Writes the current column widths back only if LoadSettings has run. It is public, so it
        /// can be called without closing the form; FormClosing also calls it.
        /// </summary>
        public void StoreSettings()
        {
            if (loadSettings)
            {
                for (int i = 0; i < Settings.AppSettings.AnalyzeListFormColumnWidth.Length; i++)
                {
                    Settings.AppSettings.AnalyzeListFormColumnWidth[i] = listView1.Columns[i].Width;
                }
            }
        }

        /// <summary>
        /// For each selected row whose move is found in the notation, the row's variation text
        /// (column 4) is added as branches from that node using the given mode. Rows without a tag
        /// or node are skipped.
        /// </summary>
        private void AddBranch(MoveAddMode add_mode)
        {
            foreach (int index in listView1.SelectedIndices)
            {
                ListViewItem item = listView1.Items[index];
                AnalyzeInfo info = (AnalyzeInfo)item.Tag;
                if (info != null)
                {
                    MoveNode node = game.Notation.FindMoveNode(info.MoveData);
                    if (node != null)
                    {
                        SNotationUtility.AddBranches(game.Notation, item.SubItems[4].Text, node, add_mode);
                    }
                }
            }
        }

        /// <summary>
        /// The variation column takes the width left over by the other columns. Example: list 600
        /// wide and other columns 400 gives 200 - 25 = 175. A remainder below 100 gives a fixed 95.
        /// </summary>
        protected void listviewAutoColumnResize()
        {
            int width = 0;
            foreach (ColumnHeader col in listView1.Columns)
            {
                if (col != movesColumnHeader)
                    width += col.Width;
            }
            width = listView1.Width - width;
            if (width < 100)
            {
                width = 95;
            }
            else
            {
                width -= 25;
            }
            movesColumnHeader.Width = width;
        }

        protected virtual void OnNotationChanged(NotationEventArgs e)
        {
            // With no subscribers, nothing is raised.
            NotationChanged?.Invoke(this, e);
        }

        protected virtual void OnBookChanged(BookEventArgs e)
        {
            BookChanged?.Invoke(this, e);
        }


        /// <summary>
        /// Read-only mode is set on the field directly, bypassing the property, so UpdateControls
        /// is called explicitly after the rows are filled.
        /// </summary>
        private void AnalyzeListForm_Load(object sender, EventArgs e)
        {
            LoadSettings();
            if (game == null || !game.CanNotationChange)
            {
                readOnly = true;
            }
            else
            {
                readOnly = false;
            }

            UpdateInfo();
            UpdateControls();
        }

        private void AnalyzeListForm_Shown(object sender, EventArgs e)
        {
            // Sizing the variation column waits until the form is shown, when the list has its
            // final width.
            listviewAutoColumnResize();
        }

        private void AnalyzeListForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            StoreSettings();
        }

        /// <summary>
        /// Ignores selections made by UpdateNotation. For user selections, the first selected row
        /// becomes the notation's current move, if it differs, and listeners get an OTHER
        /// notification. With several rows selected, only the first selected index drives this.
        /// </summary>
        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (selfchange)
                return;

            // UpdateControls reruns only when the selection switches between empty and non-empty,
            // not on every change.
            if (selected != (listView1.SelectedIndices.Count != 0))
            {
                UpdateControls();
            }

            if (listView1.SelectedIndices.Count != 0)
            {
                ListViewItem item = listView1.Items[listView1.SelectedIndices[0]];
                AnalyzeInfo info = (AnalyzeInfo)item.Tag;
                if (info != null)
                {
                    MoveNode node = game.Notation.FindMoveNode(info.MoveData);
                    if (node != null && !game.Notation.MoveCurrent.Equals(node))
                    {
                        init_color();
                        item.BackColor = Color.LightBlue;
                        game.Notation.ChangeCurrent(node);
                        OnNotationChanged(new NotationEventArgs(NotationEventId.OTHER));
                    }
                }
            }
        }

        private void listView1_DoubleClick(object sender, EventArgs e)
        {
            jointBoardButton_Click(sender, e);
        }

        private void selectAllButton_Click(object sender, EventArgs e)
        {
            listView1.BeginUpdate();
            foreach (ListViewItem item in listView1.Items)
                item.Selected = true;
            // Gives the list focus so the selection just made is shown as active.
            listView1.Select();
            listView1.EndUpdate();
        }

        /// <summary>
        /// Listeners get KEEP before the notation is edited and OTHER afterwards. Each selected row
        /// found in the notation gets a comment: "*", the analysis label, and the number AddEngine
        /// returns for the engine. It then holds ThinkInfo's text, preceded by ○ or △ when the
        /// node's BestMove is Best or Better.
        /// </summary>
        private void addCommentButton_Click(object sender, EventArgs e)
        {
            OnNotationChanged(new NotationEventArgs(NotationEventId.KEEP));

            foreach (int index in listView1.SelectedIndices)
            {
                ListViewItem item = listView1.Items[index];
                AnalyzeInfo info = (AnalyzeInfo)item.Tag;
                if (info != null)
                {
                    MoveNode node = game.Notation.FindMoveNode(info.MoveData);
                    if (node != null)
                    {
                        //解析用エンジンの追加
                        int no = SNotationUtility.AddEngine(game.Notation, game.AnalyzeInfoList.EngineName);

                        if (node.BestMove == MoveMatche.Best || node.BestMove == MoveMatche.Better)
                        {
                            // The mark is ○ when the analysed move's own BestMove is Best,
                            // otherwise △.
                            node.CommentAdd("*" + Resources.Analysis_Text + " " + no + " " + (info.MoveData.BestMove == MoveMatche.Best ? "○" : "△") + info.ThinkInfo.ToString(Settings.AppSettings.MoveStyle, Settings.AppSettings.RankStyle));
                        }
                        else
                        {
                            node.CommentAdd("*" + Resources.Analysis_Text + " " + no + " " + info.ThinkInfo.ToString(Settings.AppSettings.MoveStyle, Settings.AppSettings.RankStyle));
                        }
                    }
                }
            }

            OnNotationChanged(new NotationEventArgs(NotationEventId.OTHER));
        }

        private void addBranchButton_Click(object sender, EventArgs e)
        {
            // The current move is saved and restored around AddBranch, so adding branches leaves
            // the shown position where it was.
            MoveNode saveNode = game.Notation.MoveCurrent;

            OnNotationChanged(new NotationEventArgs(NotationEventId.KEEP));
            AddBranch(MoveAddMode.ADD_MERGE);
            game.Notation.ChangeCurrent(saveNode);
            OnNotationChanged(new NotationEventArgs(NotationEventId.OTHER));
        }

        private void jointBoardButton_Click(object sender, EventArgs e)
        {
            if (listView1.SelectedIndices.Count != 0)
            {
                ListViewItem item = listView1.Items[listView1.SelectedIndices[0]];
                AnalyzeInfo info = (AnalyzeInfo)item.Tag;
                if (info != null)
                {
                    MoveNode node = game.Notation.FindMoveNode(info.MoveData);
                    // Rows without analysis lines do nothing. Otherwise the notation moves to the
                    // row's node, and the joint board opens with the row's variation text.
                    if (node != null && info.Items.Count != 0)
                    {
                        game.Notation.ChangeCurrent(node);
                        JointBoardForm.Show(game.Notation, item.SubItems[4].Text);
                        OnNotationChanged(new NotationEventArgs(NotationEventId.OTHER));
                    }
                }
            }
        }
        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            // The menu stays closed with no selection or in read-only mode, so its items only act
            // on selected rows.
            if (listView1.SelectedIndices.Count == 0 || readOnly)
            {
                e.Cancel = true;
            }
        }

        private void contextMenuStrip1_Opened(object sender, EventArgs e)
        {
            // The book item is enabled only while the game has a book.
            if (game.Book != null)
            {
                addBookMenuItem.Enabled = true;
            }
            else
            {
                addBookMenuItem.Enabled = false;
            }
        }

        private void mergeBranchMenuItem_Click(object sender, EventArgs e)
        {
            // Same sequence as addBranchButton_Click, but with MERGE mode.
            MoveNode saveNode = game.Notation.MoveCurrent;

            OnNotationChanged(new NotationEventArgs(NotationEventId.KEEP));
            AddBranch(MoveAddMode.MERGE);
            game.Notation.ChangeCurrent(saveNode);
            OnNotationChanged(new NotationEventArgs(NotationEventId.OTHER));
        }

        private void listView1_MouseEnter(object sender, EventArgs e)
        {
            // The list takes focus on hover only when this panel is activated, or when it is
            // docked and the window holding the dock panel is the active form. This keeps it from
            // pulling focus out of other windows.
            if (IsActivated || (DockState != DockState.Float && Form.ActiveForm == DockPanel.FindForm()))
            {
                listView1.Focus();
            }
        }

        private void listView1_Resize(object sender, EventArgs e)
        {
            listviewAutoColumnResize();
        }

        private void listView1_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            // Setting the variation column's width fires this event for that column. Skipping it
            // stops the resize from calling itself again.
            if (e.ColumnIndex != movesColumnHeader.Index)
                listviewAutoColumnResize();
        }

        private void AnalyzeListForm_DockStateChanged(object sender, EventArgs e)
        {
            // Hidden or unknown states mark the panel inactive. The next visible state then
            // refreshes it once, while moves between visible dock states do not.
            if (DockState == DockState.Unknown || DockState == DockState.Hidden)
            {
                active = false;
                return;
            }

            // 切り替え時の更新
            if (!active)
            {
                if (game == null || !game.CanNotationChange)
                {
                    readOnly = true;
                }
                else
                {
                    readOnly = false;
                }
                UpdateInfo();
                UpdateControls();
            }

            active = true;
        }

        private void addBookMenuItem_Click(object sender, EventArgs e)
        {
            // For each selected row that has analysis, the notation moves to that row's node so
            // its position can be looked up in the book. If the position has a book state, an
            // evaluation built from ThinkInfo is appended and BookChanged is raised once per added
            // evaluation.
            if (game.Book != null)
            {
                MoveNode saveNode = game.Notation.MoveCurrent;

                bool select = false;
                foreach (int index in listView1.SelectedIndices)
                {
                    ListViewItem item = listView1.Items[index];
                    AnalyzeInfo info = (AnalyzeInfo)item.Tag;
                    if (info != null)
                    {
                        MoveNode node = game.Notation.FindMoveNode(info.MoveData);
                        if (node != null && info.Items.Count != 0)
                        {
                            //指し手の変更
                            game.Notation.ChangeCurrent(node);

                            //定跡ファイルに情報を追加
                            select = true;
                            SBookState bs = game.Book.GetBookState(game.Notation.Position);
                            if (bs != null)
                            {
                                ThinkInfoItem info2 = info.ThinkInfo;

                                SBookEval book_eval = new SBookEval();
                                book_eval.EvalutionValue = info2.EvaluationValue;
                                book_eval.Depth = info2.Depth;
                                book_eval.SelDepth = info2.SelDepth;
                                book_eval.Nodes = info2.Nodes;
                                book_eval.EngineName = game.AnalyzeInfoList.EngineName;
                                book_eval.Variation = string.Empty;
                                // The variation comes from the move list when there is one, else
                                // from a non-empty message, and otherwise stays empty.
                                if (info2.MoveDataList != null && info2.MoveDataList.Count != 0)
                                {
                                    book_eval.Variation = info2.GetMoveString(Settings.AppSettings.MoveStyle, Settings.AppSettings.RankStyle);
                                }
                                else if (!string.IsNullOrEmpty(info2.Message))
                                {
                                    book_eval.Variation = info2.Message;
                                }
                                bs.Evals.Add(book_eval);

                                OnBookChanged(new BookEventArgs());
                            }
                        }
                    }
                }
                // The original current move is restored only if some row actually moved it.
                if (select)
                {
                    game.Notation.ChangeCurrent(saveNode);
                }
            }
        }

        /// <summary>
        /// Pins the panel to the bottom at full width. The list keeps its left margin on both sides
        /// and ends just above the panel. Example: client 500x400, panel height 80, list Left 4,
        /// Top 4, bottom margin 3 gives panel Top 320, list width 492, height 313.
        /// </summary>
        private void doLayout()
        {
            panel1.Width = ClientSize.Width;
            panel1.Top = ClientSize.Height - panel1.Height;

            listView1.Width = ClientSize.Width - listView1.Left * 2;
            listView1.Height = panel1.Top - listView1.Top - listView1.Margin.Bottom;
        }

        private void AnalyzeListForm_Resize(object sender, EventArgs e)
        {
            doLayout();
        }

        private void AnalyzeListForm_FontChanged(object sender, EventArgs e)
        {
            doLayout();
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the designer container, which owns the context menu.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, applies texts and layout from the form's resources, and wires the
        /// event handlers. The order of the column headers here fixes the SubItems indices the rest
        /// of the class uses. HideOnClose makes closing the docked panel hide it instead of
        /// disposing it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnalyzeListForm));
            this.listView1 = new System.Windows.Forms.ListView();
            this.moveColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.evalColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.stateColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.evalMoveColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.movesColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.candidateMoveHeader = new System.Windows.Forms.ColumnHeader();
            this.evalDiffColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addCommentMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addBranchMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.jointBoardMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mergeBranchMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addBookMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addCommentButton = new System.Windows.Forms.Button();
            this.addBranchButton = new System.Windows.Forms.Button();
            this.selectAllButton = new System.Windows.Forms.Button();
            this.jointBoardButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.blackMatchesLabel = new System.Windows.Forms.Label();
            this.whiteMatchesLabel = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.blackBadRate = new System.Windows.Forms.Label();
            this.whiteBadRate = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.contextMenuStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // listView1
            // 
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.moveColumnHeader,
            this.evalColumnHeader,
            this.stateColumnHeader,
            this.evalMoveColumnHeader,
            this.movesColumnHeader,
            this.candidateMoveHeader,
            this.evalDiffColumnHeader});
            this.listView1.ContextMenuStrip = this.contextMenuStrip1;
            this.listView1.FullRowSelect = true;
            this.listView1.GridLines = true;
            this.listView1.Name = "listView1";
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.listView1_ColumnWidthChanged);
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            this.listView1.DoubleClick += new System.EventHandler(this.listView1_DoubleClick);
            this.listView1.MouseEnter += new System.EventHandler(this.listView1_MouseEnter);
            this.listView1.Resize += new System.EventHandler(this.listView1_Resize);
            // 
            // moveColumnHeader
            // 
            resources.ApplyResources(this.moveColumnHeader, "moveColumnHeader");
            // 
            // evalColumnHeader
            // 
            resources.ApplyResources(this.evalColumnHeader, "evalColumnHeader");
            // 
            // stateColumnHeader
            // 
            resources.ApplyResources(this.stateColumnHeader, "stateColumnHeader");
            // 
            // evalMoveColumnHeader
            // 
            resources.ApplyResources(this.evalMoveColumnHeader, "evalMoveColumnHeader");
            // 
            // movesColumnHeader
            // 
            resources.ApplyResources(this.movesColumnHeader, "movesColumnHeader");
            // 
            // candidateMoveHeader
            // 
            resources.ApplyResources(this.candidateMoveHeader, "candidateMoveHeader");
            // 
            // evalDiffColumnHeader
            // 
            resources.ApplyResources(this.evalDiffColumnHeader, "evalDiffColumnHeader");
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addCommentMenuItem,
            this.addBranchMenuItem,
            this.jointBoardMenuItem,
            this.mergeBranchMenuItem,
            this.addBookMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            this.contextMenuStrip1.Opened += new System.EventHandler(this.contextMenuStrip1_Opened);
            // 
            // addCommentMenuItem
            // 
            this.addCommentMenuItem.Name = "addCommentMenuItem";
            resources.ApplyResources(this.addCommentMenuItem, "addCommentMenuItem");
            this.addCommentMenuItem.Click += new System.EventHandler(this.addCommentButton_Click);
            // 
            // addBranchMenuItem
            // 
            this.addBranchMenuItem.Name = "addBranchMenuItem";
            resources.ApplyResources(this.addBranchMenuItem, "addBranchMenuItem");
            this.addBranchMenuItem.Click += new System.EventHandler(this.addBranchButton_Click);
            // 
            // jointBoardMenuItem
            // 
            this.jointBoardMenuItem.Name = "jointBoardMenuItem";
            resources.ApplyResources(this.jointBoardMenuItem, "jointBoardMenuItem");
            this.jointBoardMenuItem.Click += new System.EventHandler(this.jointBoardButton_Click);
            // 
            // mergeBranchMenuItem
            // 
            this.mergeBranchMenuItem.Name = "mergeBranchMenuItem";
            resources.ApplyResources(this.mergeBranchMenuItem, "mergeBranchMenuItem");
            this.mergeBranchMenuItem.Click += new System.EventHandler(this.mergeBranchMenuItem_Click);
            // 
            // addBookMenuItem
            // 
            this.addBookMenuItem.Name = "addBookMenuItem";
            resources.ApplyResources(this.addBookMenuItem, "addBookMenuItem");
            this.addBookMenuItem.Click += new System.EventHandler(this.addBookMenuItem_Click);
            // 
            // addCommentButton
            // 
            resources.ApplyResources(this.addCommentButton, "addCommentButton");
            this.addCommentButton.Name = "addCommentButton";
            this.addCommentButton.UseVisualStyleBackColor = true;
            this.addCommentButton.Click += new System.EventHandler(this.addCommentButton_Click);
            // 
            // addBranchButton
            // 
            resources.ApplyResources(this.addBranchButton, "addBranchButton");
            this.addBranchButton.Name = "addBranchButton";
            this.addBranchButton.UseVisualStyleBackColor = true;
            this.addBranchButton.Click += new System.EventHandler(this.addBranchButton_Click);
            // 
            // selectAllButton
            // 
            resources.ApplyResources(this.selectAllButton, "selectAllButton");
            this.selectAllButton.Name = "selectAllButton";
            this.selectAllButton.UseVisualStyleBackColor = true;
            this.selectAllButton.Click += new System.EventHandler(this.selectAllButton_Click);
            // 
            // jointBoardButton
            // 
            resources.ApplyResources(this.jointBoardButton, "jointBoardButton");
            this.jointBoardButton.Name = "jointBoardButton";
            this.jointBoardButton.UseVisualStyleBackColor = true;
            this.jointBoardButton.Click += new System.EventHandler(this.jointBoardButton_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // blackMatchesLabel
            // 
            resources.ApplyResources(this.blackMatchesLabel, "blackMatchesLabel");
            this.blackMatchesLabel.Name = "blackMatchesLabel";
            // 
            // whiteMatchesLabel
            // 
            resources.ApplyResources(this.whiteMatchesLabel, "whiteMatchesLabel");
            this.whiteMatchesLabel.Name = "whiteMatchesLabel";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // blackBadRate
            // 
            resources.ApplyResources(this.blackBadRate, "blackBadRate");
            this.blackBadRate.Name = "blackBadRate";
            // 
            // whiteBadRate
            // 
            resources.ApplyResources(this.whiteBadRate, "whiteBadRate");
            this.whiteBadRate.Name = "whiteBadRate";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.whiteBadRate);
            this.panel1.Controls.Add(this.blackBadRate);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.whiteMatchesLabel);
            this.panel1.Controls.Add(this.blackMatchesLabel);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.jointBoardButton);
            this.panel1.Controls.Add(this.selectAllButton);
            this.panel1.Controls.Add(this.addBranchButton);
            this.panel1.Controls.Add(this.addCommentButton);
            this.panel1.Name = "panel1";
            // 
            // AnalyzeListForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.panel1);
            this.HideOnClose = true;
            this.Name = "AnalyzeListForm";
            this.DockStateChanged += new System.EventHandler(this.AnalyzeListForm_DockStateChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AnalyzeListForm_FormClosing);
            this.Load += new System.EventHandler(this.AnalyzeListForm_Load);
            this.Shown += new System.EventHandler(this.AnalyzeListForm_Shown);
            this.FontChanged += new System.EventHandler(this.AnalyzeListForm_FontChanged);
            this.Resize += new System.EventHandler(this.AnalyzeListForm_Resize);
            this.contextMenuStrip1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
