/*
 * Shows a game record as a list of moves, one row per move, with optional time, evaluation, state,
 * eval-move and comment columns, beside a second list of the alternative moves available from the
 * current move. The record arrives through the Notation property and through notifications passed
 * to UpdateNotation. UpdateAll rebuilds both lists, while lighter paths append one row, rebuild
 * one row or only move the highlight. The highlighted row index lives in lastSelectIndex, and each
 * row keeps its normal background color in its Tag so the highlight can be undone. Selections,
 * arrow keys, branch clicks and context menus change the record directly and then raise
 * NotationChanged, and BeginUpdate/EndUpdate bracket batches of property changes so the lists are
 * rebuilt once at the end.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ShogiLib;

namespace ShogiGUI
{
    public class NotationListView : UserControl
    {
        /// <summary>
        /// Pixel band at the top of moveListView, measured from its client origin, inside which a
        /// right-click opens the column menu; anywhere below it counts as the body.
        /// </summary>
        private const int HeaderHeight = 24;

        /// <summary>
        /// Record being shown; it stays null until the Notation setter runs. The list-building
        /// methods return early while it is null, but the cursor, comment and input-handling paths
        /// read it directly, so it must be set before those run.
        /// </summary>
        private SNotation notation;
        /// <summary>
        /// Column switches. disableDispThinkInfo hides the evaluation, state, eval-move and comment
        /// columns whatever their own flags say, but never the time column.
        /// </summary>
        private bool dispEval = false;
        private bool dispState = false;
        private bool dispEvalMove = false;
        private bool dispComment = false;
        private bool disableDispThinkInfo = false;
        /// <summary>
        /// True between BeginUpdate and EndUpdate; while set, UpdateNotation ignores notifications
        /// and the Notation and Disp* setters skip their refresh.
        /// </summary>
        private bool beginUpdate = false;

        private MoveStyle moveStyle = MoveStyle.Normal;
        private RankStyle rankStyle = RankStyle.Normal;
        /// <summary>
        /// Font moveListView had right after InitializeComponent, kept as the base for
        /// SetListViewFont so each call starts from the same font rather than the last one applied.
        /// </summary>
        private Font listviewFont;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Right-hand list of alternatives for the current move; it is only filled when there are
        /// two or more.
        /// </summary>
        private ListView branchListView;
        private ColumnHeader columnHeader1;
        private ColumnHeader moveColHeader;
        private ColumnHeader timeColHeader;
        /// <summary>
        /// Main list; the code indexes its rows by move number, so row 0 is the initial position
        /// and row n is move n.
        /// </summary>
        private ListView moveListView;
        private ColumnHeader evColHeader;
        private ColumnHeader bestMoveColHeader;
        /// <summary>
        /// Attached to moveListView and used for both header and body right-clicks; its Opening
        /// handler decides which menu actually appears.
        /// </summary>
        private ContextMenuStrip headerContextMenuStrip;
        private ToolStripMenuItem dispTimeMenuItem;
        private ToolStripMenuItem dispEvalMenuItem;
        /// <summary>
        /// Its items are replaced on every body right-click with the alternatives at the current
        /// move.
        /// </summary>
        private ContextMenuStrip bodyContextMenuStrip;
        private ContextMenuStrip branchContextMenuStrip;
        private ToolStripMenuItem delBranchMenuItem;
        private ToolStripMenuItem ダミーToolStripMenuItem;
        private ToolStripMenuItem firstToolStripMenuItem;
        private ToolStripMenuItem upToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem labelToolStripMenuItem;
        private ColumnHeader stateHeader;
        private ToolStripMenuItem dispStateMenuItem;
        private ColumnHeader evalMoveHeader;
        private ToolStripMenuItem dispEvalMoveMenuItem;
        private ToolStripMenuItem branchToolStripMenuItem;
        private ToolStripMenuItem commentToolStripMenuItem;
        private ColumnHeader commentHeader;

        /// <summary>
        /// Raised after this control itself changes the record. Edits to the branch order or branch
        /// set raise KEEP first and OTHER after the change.
        /// </summary>
        public event EventHandler<NotationEventArgs> NotationChanged;

        public NotationListView()
        {
            InitializeComponent();
            // DoubleBuffered is protected on ListView, so it is set through reflection; this
            // reduces flicker when the owner-drawn rows are repainted.
            moveListView.GetType().GetProperty("DoubleBuffered",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(moveListView, true, null);
            listviewFont = moveListView.Font;
        }

        /// <summary>
        /// Changing either style reformats every row and branch entry, because the move text is
        /// built from both.
        /// </summary>
        public MoveStyle MoveStyle
        {
            get => moveStyle;
            set
            {
                moveStyle = value;
                UpdateAll(false);
            }
        }

        public RankStyle RankStyle
        {
            get => rankStyle;
            set
            {
                rankStyle = value;
                UpdateAll(false);
            }
        }

        /// <summary>
        /// Rebuilds the visible column set from the flags. The move column is always first, and the
        /// order here must match the order in which AddMoveListViewItem and UpdateCurrent add
        /// subitems, or values land under the wrong headers.
        /// </summary>
        private void UpdateColumHeader()
        {
            moveListView.Columns.Clear();
            moveListView.Columns.Add(moveColHeader);

            if (dispTime)
            {
                moveListView.Columns.Add(timeColHeader);
            }

            if (dispEval && !disableDispThinkInfo)
            {
                moveListView.Columns.Add(evColHeader);
            }

            if (dispState && !disableDispThinkInfo)
            {
                moveListView.Columns.Add(stateHeader);
            }

            if (dispEvalMove && !disableDispThinkInfo)
            {
                moveListView.Columns.Add(evalMoveHeader);
            }

            if (dispComment && !disableDispThinkInfo)
            {
                moveListView.Columns.Add(commentHeader);
            }
        }

        /// <summary>
        /// 通知を受信して更新する。
        /// </summary>
        /// <param name="op"></param>
        public void UpdateNotation(NotationEventId op)
        {
            // During a batch the notification is dropped entirely; EndUpdate's full rebuild covers
            // it.
            if (beginUpdate)
            {
                return;
            }

            switch (op)
            {
                // If the previous move has several children, the line after it may have changed,
                // so everything is rebuilt. Otherwise a row count equal to the new move's number
                // means the move extends the end of the list, for example 6 rows (0..5) and move
                // 6, so one row is appended; in any other case the row already exists and only the
                // cursor moves.
                case NotationEventId.MAKE_MOVE:
                    if (notation.MovePrev != null && notation.MovePrev.Children.Count > 1)
                    {
                        UpdateAll(false);
                    }
                    else if (moveListView.Items.Count == notation.MoveCurrent.Number)
                    {
                        UpdateMoveListLast();
                        UpdateBranchList();
                    }
                    else
                    {
                        UpdateCursor(notation.MoveCurrent.Number);
                    }
                    break;
                // Navigation changes only which move is current, so the rows stay and only the
                // highlight and branch list change.
                case NotationEventId.NEXT:
                case NotationEventId.PREV:
                case NotationEventId.CHANGE_POSITION:
                    UpdateCursor(notation.MoveCurrent.Number);
                    break;
                // Only the current move's comment changed, so only its row is rebuilt.
                case NotationEventId.COMMENT:
                    UpdateCurrent();
                    break;
                // init=true makes UpdateMoveList scroll to the current move instead of restoring
                // the previous scroll position.
                case NotationEventId.LOAD:
                case NotationEventId.INIT:
                    UpdateAll(true);
                    break;
                default:
                    UpdateAll(false);
                    break;
            }
        }

        /// <summary>
        /// 一括更新
        /// </summary>
        public void BeginUpdate()
        {
            // Must be paired with EndUpdate; the layout suspended here is resumed there.
            SuspendLayout();
            beginUpdate = true;
        }

        /// <summary>
        /// Clears the flag first so the rebuild is not suppressed, then reapplies columns and
        /// rebuilds, because setters and notifications during the batch did neither.
        /// </summary>
        public void EndUpdate()
        {
            beginUpdate = false;

            ResumeLayout();
            UpdateColumHeader();
            UpdateAll(false);
        }

        /// <summary>
        /// Index of the highlighted row, or -1 for none. It is reset whenever the rows are cleared
        /// so the next highlight does not try to restore a color from a removed row.
        /// </summary>
        private int lastSelectIndex = -1;

        // リストビュー最後の項目
        private ListViewItem BottomItem(ListView listView)
        {
            // Walks down from the top visible row and stops at the first row that starts above the
            // client area or ends below it, returning the last fully visible row. If rows 10 to 17
            // fit and row 18 is cut off, it returns row 17. TopItem must be non-null.
            var item = listView.TopItem;
            for (int i = listView.TopItem.Index + 1; i < listView.Items.Count; i++)
            {
                if (listView.ClientRectangle.Top > listView.Items[i].Bounds.Top)
                    break;
                if (listView.Items[i].Bounds.Bottom > listView.ClientRectangle.Bottom)
                    break;
                item = listView.Items[i];
            }

            return item;
        }

        /// <summary>
        /// 指し手のリストを更新する。
        /// </summary>
        private void UpdateMoveList(bool init)
        {
            // With no record there is nothing to list, and the current rows are left untouched.
            if (notation == null) return;

            // Captures the visible range before Clear, so the scroll position can be restored
            // after the rows are rebuilt.
            int topItem = 0, bottomItem = 0;
            if (moveListView.TopItem != null)
            {
                topItem = moveListView.TopItem.Index;
                bottomItem = BottomItem(moveListView).Index;
            }

            moveListView.BeginUpdate();
            moveListView.Items.Clear();
            lastSelectIndex = -1;
            MoveNode prev = null;

            // Each node becomes one row in enumeration order, and each node's predecessor is
            // passed so its row can show the branch mark, eval-move and background color; the
            // first node gets null.
            foreach (var info in notation.MoveNodes)
            {
                AddMoveListViewItem(info, prev);
                prev = info;
            }

            // Highlights the current move and sets lastSelectIndex to its number.
            ChangeBackColorOfMoveListView(notation.MoveCurrent.Number);

            // When not initializing and the highlighted row was inside the old visible range, the
            // old view is restored. Scrolling to the last row first makes EnsureVisible(topItem)
            // bring topItem to the top, so if rows 10 to 25 were visible with row 20 highlighted,
            // the view again starts at row 10. Otherwise the highlighted row is scrolled into
            // view.
            if (topItem < moveListView.Items.Count && !init &&
                (lastSelectIndex >= topItem && lastSelectIndex <= bottomItem))
            {
                moveListView.EnsureVisible(moveListView.Items.Count - 1);
                moveListView.EnsureVisible(topItem);
            }
            else
            {
                moveListView.EnsureVisible(lastSelectIndex);
            }

            // Selecting the row keeps keyboard focus on the highlight. The SelectedIndexChanged
            // this raises does nothing, because lastSelectIndex already equals this index.
            if (lastSelectIndex >= 0 && lastSelectIndex < moveListView.Items.Count &&
                !moveListView.Items[lastSelectIndex].Selected)
            {
                moveListView.Items[lastSelectIndex].Selected = true;
                moveListView.Items[lastSelectIndex].Focused = true;
            }

            moveListView.EndUpdate();
        }

        /// <summary>
        /// 変化の指し手を更新する。
        /// </summary>
        private void UpdateMoveListChildren()
        {
            // Keeps rows 0 through the current move and replaces everything after it with the
            // nodes from ChildCurrents. With the current move at 4 and 10 rows, rows 5 to 9 are
            // removed and the new continuation is appended. The highlight is not changed.
            if (notation == null) return;

            moveListView.BeginUpdate();
            int pos = notation.MoveCurrent.Number + 1;
            while (moveListView.Items.Count > pos)
            {
                moveListView.Items.RemoveAt(moveListView.Items.Count - 1);
            }

            var prev = notation.MoveCurrent;
            foreach (var info in notation.MoveCurrent.ChildCurrents)
            {
                AddMoveListViewItem(info, prev);
                prev = info;
            }

            moveListView.EndUpdate();
        }

        /// <summary>
        /// 最後の指し手を更新する。
        /// </summary>
        private void UpdateMoveListLast()
        {
            // Appends a single row for the current move and assumes the list already ends at the
            // previous move, which UpdateNotation checks before calling it.
            if (notation == null) return;

            moveListView.BeginUpdate();

            var prev = notation.MovePrev;
            var info = notation.MoveCurrent;

            AddMoveListViewItem(info, prev);

            ChangeBackColorOfMoveListView(notation.MoveCurrent.Number);

            // After the highlight, lastSelectIndex is the row just added, so this keeps the end of
            // the list in view.
            if (lastSelectIndex >= 0 && lastSelectIndex < moveListView.Items.Count)
            {
                moveListView.EnsureVisible(lastSelectIndex);
            }

            moveListView.EndUpdate();
        }

        /// <summary>
        /// 更新
        /// </summary>
        private void UpdateAll(bool init)
        {
            // The move list goes first because the branch list and highlight both follow the
            // current move it has just laid out.
            UpdateMoveList(init);
            UpdateBranchList();
        }

        /// <summary>
        /// カーソルを移動する。
        /// </summary>
        /// <param name="index"></param>
        private void UpdateCursor(int index)
        {
            // Requires index to be an existing row: the range check below covers only the scroll,
            // and the selection step indexes the row directly.
            UpdateBranchList();
            ChangeBackColorOfMoveListView(index);
            if (lastSelectIndex >= 0 && lastSelectIndex < moveListView.Items.Count)
            {
                moveListView.EnsureVisible(lastSelectIndex);
            }

            if (!moveListView.Items[index].Selected)
            {
                moveListView.Items[index].Selected = true;
                moveListView.Items[index].Focused = true;
            }
        }

        /// <summary>
        /// Index of the highlighted branch entry, or -1 for none; reset whenever the branch list is
        /// rebuilt.
        /// </summary>
        private int lastSelectBranch = -1;

        /// <summary>
        /// Rebuilds the rows after the current move from its ChildCurrents, then moves the
        /// light-blue mark in the branch list to index. The rows reflect whichever child the record
        /// already follows; index only moves the mark, and it must be a valid branch entry.
        /// </summary>
        public void UpdateBranch(int index)
        {
            UpdateMoveListChildren();
            if (lastSelectBranch != -1)
            {
                branchListView.Items[lastSelectBranch].BackColor = SystemColors.Window;
            }
            branchListView.Items[index].BackColor = Color.LightBlue;
            lastSelectBranch = index;
        }

        /// <summary>
        /// 分岐リストを更新する。
        /// </summary>
        private void UpdateBranchList()
        {
            if (notation == null) return;

            branchListView.BeginUpdate();
            branchListView.Items.Clear();
            lastSelectBranch = -1;

            int pos = 0;
            // A move with zero or one continuation leaves the branch list empty; there is nothing
            // to choose between.
            if (notation.MoveCurrent.Children.Count > 1)
            {
                foreach (var info in notation.MoveCurrent.Children)
                {
                    string s;
                    // The first nine entries get the numbers 1 to 9 as a prefix, and later ones
                    // get two spaces instead, so the tenth entry (pos 9) reads as two spaces
                    // followed by the move.
                    if (pos < 9)
                    {
                        s = string.Format("{0} {1}", pos + 1, info.ToString(moveStyle, rankStyle));
                    }
                    else
                    {
                        s = string.Format("  {0}", info.ToString(moveStyle, rankStyle));
                    }

                    branchListView.Items.Add(new ListViewItem(s));
                    // Marks the continuation the record currently follows.
                    if (info == notation.MoveCurrent.ChildCurrent)
                    {
                        lastSelectBranch = pos;
                        branchListView.Items[pos].BackColor = Color.LightBlue;
                    }

                    pos++;
                }
            }

            branchListView.EndUpdate();
        }

        /// <summary>
        /// 現在の指し手の全情報を更新する。
        /// </summary>
        private void UpdateCurrent()
        {
            // Rebuilds the current move's row in place: text, then the subitems in the same column
            // order as UpdateColumHeader. Nothing happens if the row does not exist yet.
            int index = notation.MoveCurrent.Number;
            if (index < moveListView.Items.Count)
            {
                moveListView.Items[index].SubItems.Clear();
                moveListView.Items[index].Text = MoveToStringFirst(notation.MoveCurrent, notation.MovePrev);

                if (dispTime)
                {
                    string s = ShogiLib.Kifu.GetMoveTimeString(notation.MoveCurrent);
                    moveListView.Items[index].SubItems.Add(s);
                }

                if (dispEval && !disableDispThinkInfo)
                {
                    string s = string.Format("{0,5}/{1,5}",
                        notation.MoveCurrent.Eval.ToEvalString(moveStyle),
                        notation.MoveCurrent.Score.ToEvalString(moveStyle));
                    moveListView.Items[index].SubItems.Add(s);
                }

                if (dispState && !disableDispThinkInfo)
                {
                    string s = notation.MoveCurrent.GetStateString();
                    moveListView.Items[index].SubItems.Add(s);
                }

                if (dispEvalMove && !disableDispThinkInfo)
                {
                    string s = notation.MoveCurrent.GetEvalMoveString(notation.MovePrev);
                    moveListView.Items[index].SubItems.Add(s);
                }

                if (dispComment && !disableDispThinkInfo)
                {
                    moveListView.Items[index].SubItems.Add(GetComment(notation.MoveCurrent));
                }

                // Rebuilding the row does not restore the highlight, so it is reapplied here.
                ChangeBackColorOfMoveListView(index);
            }
        }

        /// <summary>
        /// 差し手のコメントリストを文字列1つに変換
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private string GetComment(MoveNode node)
        {
            // Joins the comment lines with no separator; an empty list gives an empty string.
            string comment = string.Empty;
            foreach (var line in node.CommentList)
            {
                comment += line;
            }
            return comment;
        }

        /// <summary>
        /// 指し手候補を更新する。
        /// </summary>
        /// <param name="info"></param>
        /// <param name="prev"></param>
        private void AddMoveListViewItem(MoveNode info, MoveNode prev)
        {
            ListViewItem itemAdd;

            // Row text comes from MoveToStringFirst, and the subitems follow in column order.
            string s = MoveToStringFirst(info, prev);

            itemAdd = moveListView.Items.Add(new ListViewItem(s));

            // Row 0, the initial position, gets only its text and no column values.
            if (info.Number != 0)
            {
                if (dispTime)
                {
                    s = ShogiLib.Kifu.GetMoveTimeString(info);
                    itemAdd.SubItems.Add(s);
                }

                if (dispEval && !disableDispThinkInfo)
                {
                    s = string.Format("{0,5}/{1,5}", info.Eval.ToEvalString(moveStyle),
                        info.Score.ToEvalString(moveStyle));
                    itemAdd.SubItems.Add(s);
                }

                if (dispState && !disableDispThinkInfo)
                {
                    s = info.GetStateString();
                    itemAdd.SubItems.Add(s);
                }

                if (dispEvalMove && !disableDispThinkInfo)
                {
                    s = info.GetEvalMoveString(prev);
                    itemAdd.SubItems.Add(s);
                }

                if (dispComment && !disableDispThinkInfo)
                {
                    itemAdd.SubItems.Add(GetComment(info));
                }
            }

            // The chosen color is also stored in Tag, which ChangeBackColorOfMoveListView casts
            // back to Color when the highlight leaves the row, so every row added here has a Color
            // in Tag. Rows whose predecessor reports a non-zero GetChildIndex are yellow, and
            // Black's moves are shaded; other rows keep the default.
            if (prev != null && prev.GetChildIndex() != 0)
            {
                itemAdd.Tag = Color.Yellow;
                itemAdd.BackColor = Color.Yellow;
            }
            else if (info.Number != 0 && info.Turn == PlayerColor.Black)
            {
                itemAdd.Tag = Color.WhiteSmoke;
                itemAdd.BackColor = Color.WhiteSmoke;
            }
            else
            {
                itemAdd.Tag = itemAdd.BackColor;
            }
        }

        /// <summary>
        /// Row text. '*' marks a move with comments and 'i' one with think info. Row 0 shows the
        /// initial-position label between === markers, and every other row needs a non-null prev.
        /// </summary>
        private string MoveToStringFirst(MoveNode current, MoveNode prev)
        {
            string s;

            char commentChar = ' ';
            char infoChar = ' ';

            if (current.CommentCount != 0)
            {
                commentChar = '*';
            }
            if (current.ThinkInfoCount != 0)
            {
                infoChar = 'i';
            }

            if (current.Number == 0)
            {
                s = string.Format("{0}==={1}{2} ===", commentChar, infoChar, ShogiLib.MoveStringExtention.InitialPosition(moveStyle));
            }
            else
            {
                char childChar = ' ';        // 分岐記号
                char turnChar = '▲';        // 先手・後手

                // '+' marks a move whose predecessor has more than one child.
                if (prev.Children.Count > 1)
                    childChar = '+';

                if (current.Turn == PlayerColor.White)
                    turnChar = '△';

                string str = current.ToString(moveStyle, rankStyle);
                // alnum counts characters at or above U+0100. Subtracting it from -10 widens the
                // left-aligned move field by one padding character per such character, so the
                // field keeps a steady width when those characters are twice as wide. A
                // three-character move with one ASCII digit gives alnum 2 and width -8, so five
                // spaces follow it. Move 7 with think info is laid out as the comment mark, "  7",
                // "i", the turn mark, the padded move, a space and the branch mark.
                int alnum = str.Length - CountAlphabet(str);

                s = string.Format(string.Format("{{0}}{{1,3}}{{5}}{{2}}{{3,{0}}} {{4}}", -10 + alnum),
                    commentChar, current.Number, turnChar, current.ToString(moveStyle, rankStyle), childChar, infoChar);
            }

            return s;
        }

        /// <summary>
        /// 移動したカーソルの色を変える。
        /// </summary>
        /// <param name="index"></param>
        private void ChangeBackColorOfMoveListView(int index)
        {
            // Undoes the old highlight using the color stored in that row's Tag, then paints the
            // new row light blue.
            if (lastSelectIndex >= 0 && lastSelectIndex < moveListView.Items.Count)
            {
                moveListView.Items[lastSelectIndex].BackColor = (Color)moveListView.Items[lastSelectIndex].Tag;
            }

            if (index < moveListView.Items.Count)
            {
                moveListView.Items[index].BackColor = Color.LightBlue;
            }

            // lastSelectIndex is updated before the row is selected, so the SelectedIndexChanged
            // that follows sees no change and does not call ChangeCurrent again.
            if (lastSelectIndex != index)
            {
                lastSelectIndex = index;

                // An index past the last row is logged and leaves lastSelectIndex pointing past
                // the end; the range checks elsewhere then skip it.
                if (index >= moveListView.Items.Count)
                {
                    AppDebug.Log.Error("おかしくね？");
                    return;
                }
                if (!moveListView.Items[index].Selected)
                {
                    moveListView.Items[index].Selected = true;
                    moveListView.Items[index].Focused = true;
                }
            }
        }

        public SNotation Notation
        {
            set
            {
                // Write-only. During a batch the rebuild waits for EndUpdate.
                notation = value;
                if (!beginUpdate)
                {
                    UpdateAll(false);
                }
            }
        }

        /// <summary>
        /// Backing field for DispTime; the time column is on by default.
        /// </summary>
        bool dispTime = true;
        [System.ComponentModel.DefaultValue(true)]
        public bool DispTime
        {
            get { return dispTime; }
            set
            {
                // Acts only on a real change. Outside a batch it reapplies columns and rebuilds
                // the rows, because each row's subitems depend on the flags; inside a batch both
                // wait for EndUpdate.
                if (dispTime != value)
                {
                    dispTime = value;
                    if (!beginUpdate)
                    {
                        UpdateColumHeader();
                        UpdateAll(false);
                    }
                }
            }
        }

        /// <summary>
        /// Same deferral as DispTime. While DisableDispThinkInfo is set the column stays hidden
        /// even though this flag remains on.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool DispEval
        {
            get { return dispEval; }
            set
            {
                if (dispEval != value)
                {
                    dispEval = value;
                    if (!beginUpdate)
                    {
                        UpdateColumHeader();
                        UpdateAll(false);
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as DispEval, for the state column.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool DispState
        {
            get { return dispState; }
            set
            {
                if (dispState != value)
                {
                    dispState = value;
                    if (!beginUpdate)
                    {
                        UpdateColumHeader();
                        UpdateAll(false);
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern, for the eval-move column, whose value is computed from each move and its
        /// predecessor.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool DispEvalMove
        {
            get { return dispEvalMove; }
            set
            {
                if (dispEvalMove != value)
                {
                    dispEvalMove = value;
                    if (!beginUpdate)
                    {
                        UpdateColumHeader();
                        UpdateAll(false);
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern, for the comment column, filled from GetComment.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool DispComment
        {
            get { return dispComment; }
            set
            {
                if (dispComment != value)
                {
                    dispComment = value;
                    if (!beginUpdate)
                    {
                        UpdateColumHeader();
                        UpdateAll(false);
                    }
                }
            }
        }

        /// <summary>
        /// Toggles only visibility and docking: docked left beside the branch list, or filling the
        /// control when that list is hidden. No rows are rebuilt.
        /// </summary>
        private bool dispBranch = true;
        [System.ComponentModel.DefaultValue(true)]
        public bool DispBranch
        {
            get { return dispBranch; }
            set
            {
                if (dispBranch != value)
                {
                    dispBranch = value;
                    branchListView.Visible = value;
                    if (value)
                    {
                        moveListView.Dock = DockStyle.Left;
                    }
                    else
                    {
                        moveListView.Dock = DockStyle.Fill;
                    }
                }
            }
        }

        /// <summary>
        /// When false, the cursor shows "No" and both selection handlers undo any selection made in
        /// either list.
        /// </summary>
        private bool edit = true;
        public bool Edit
        {
            get { return edit; }
            set
            {
                if (edit != value)
                {
                    edit = value;
                    if (edit)
                    {
                        moveListView.Cursor = Cursors.Default;
                    }
                    else
                    {
                        moveListView.Cursor = Cursors.No;
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the Disp* setters, this refreshes immediately even inside a batch.
        /// </summary>
        public bool DisableDispThinkInfo
        {
            get { return disableDispThinkInfo; }
            set
            {
                if (disableDispThinkInfo != value)
                {
                    disableDispThinkInfo = value;
                    UpdateColumHeader();
                    UpdateAll(false);
                }
            }
        }

        /// <summary>
        /// These width properties read and write the header objects that UpdateColumHeader re-adds,
        /// so a width can be stored or read whether or not the column is currently shown.
        /// </summary>
        public int ColumnHeaderMoveWidth
        {
            set
            {
                moveColHeader.Width = value;
            }
            get
            {
                return moveColHeader.Width;
            }
        }

        public int ColumnHeaderTimeWidth
        {
            set
            {
                timeColHeader.Width = value;
            }
            get
            {
                return timeColHeader.Width;
            }
        }

        public int ColumnHeaderEvalWidth
        {
            set
            {
                evColHeader.Width = value;
            }
            get
            {
                return evColHeader.Width;
            }
        }

        public int ColumnHeaderStateWidth
        {
            set
            {
                stateHeader.Width = value;
            }
            get
            {
                return stateHeader.Width;
            }
        }

        public int ColumnHeaderEvalMoveWidth
        {
            set
            {
                evalMoveHeader.Width = value;
            }
            get
            {
                return evalMoveHeader.Width;
            }
        }

        public int ColumnHeaderCommentWidth
        {
            set
            {
                commentHeader.Width = value;
            }
            get
            {
                return commentHeader.Width;
            }
        }

        protected virtual void OnNotationChanged(NotationEventArgs e)
        {
            // Only raises the event; the lists have already been refreshed by the callers or are
            // refreshed right after.
            NotationChanged?.Invoke(this, e);
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            return base.ProcessDialogKey(keyData);
        }

        private void NotationListView_Resize(object sender, EventArgs e)
        {
            // Lays out by hand: the move list takes the width left of the branch list, the branch
            // list is pinned to the right edge at full height, and its only column fills it.
            moveListView.Width = Width - branchListView.Width;
            moveListView.Height = Height;

            branchListView.Top = 0;
            branchListView.Left = Width - branchListView.Width;
            branchListView.Height = Height;

            columnHeader1.Width = branchListView.ClientSize.Width;
        }

        private void branchListView_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void moveListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reacts only to a row other than lastSelectIndex, so selections made by the highlight
            // code itself are ignored. If ChangeCurrent returns true the whole list is rebuilt;
            // otherwise only the cursor moves. Either way OTHER is raised afterwards.
            if (moveListView.SelectedIndices.Count > 0)
            {
                int index = moveListView.SelectedIndices[0];
                if (lastSelectIndex != index)
                {
                    if (notation.ChangeCurrent(index))
                    {
                        UpdateAll(false);
                    }
                    else
                    {
                        UpdateCursor(index);
                    }

                    OnNotationChanged(new NotationEventArgs(NotationEventId.OTHER));
                }
            }
        }

        private void moveListView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // 読み取り専用の場合
            if (!edit && e.IsSelected)
            {
                e.Item.Selected = false;
            }
        }

        private void branchListView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // 読み取り専用の場合
            if (!edit && e.IsSelected)
            {
                e.Item.Selected = false;
            }
        }

        private void moveListView_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            // Only the headers use default drawing; the rows are painted in DrawSubItem.
            e.DrawDefault = true;
        }

        private void moveListView_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            // Each cell is filled with its row's BackColor and drawn with black text. Because
            // DrawItem does nothing, this is the only painting of rows, and the light-blue
            // highlight from BackColor is what shows the cursor, not the system selection color.
            using (Brush backBrush = new SolidBrush(e.Item.BackColor))
            {
                e.Graphics.FillRectangle(backBrush, e.Bounds);
                TextRenderer.DrawText(e.Graphics, e.SubItem.Text, moveListView.Font, e.Bounds, Color.Black,
                    TextFormatFlags.VerticalCenter);
            }
        }

        private void moveListView_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
        }

        private void NotationListView_Load(object sender, EventArgs e)
        {
        }

        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Takes the strip's Left and Top as the point where it opens and converts that to
            // moveListView client coordinates to decide whether the click was on the header band.
            Point p = moveListView.PointToClient(new Point(
                headerContextMenuStrip.Left, headerContextMenuStrip.Top));
            if (p.X >= 0 && p.X <= moveListView.Width &&
                p.Y >= 0 && p.Y <= HeaderHeight)
            {
                dispTimeMenuItem.Checked = dispTime;
                dispEvalMenuItem.Checked = dispEval;
                // Only the evaluation item is disabled while think info is off; the other items
                // stay enabled.
                dispEvalMenuItem.Enabled = !disableDispThinkInfo;
                dispStateMenuItem.Checked = dispState;
                dispEvalMoveMenuItem.Checked = dispEvalMove;
                branchToolStripMenuItem.Checked = dispBranch;
                commentToolStripMenuItem.Checked = dispComment;
            }
            else
            {
                // Body clicks never show the header menu. If the current move is one of several
                // alternatives, a menu of its siblings is built instead, with the current one
                // checked and each item's Tag holding its position among the siblings.
                e.Cancel = true;

                if (notation.MovePrev != null && notation.MovePrev.Children.Count > 1)
                {
                    bodyContextMenuStrip.Items.Clear();
                    int pos = 0;
                    foreach (MoveNode node in notation.MovePrev.Children)
                    {
                        var menuItem = new ToolStripMenuItem(node.ToString(moveStyle, rankStyle));
                        menuItem.Click += bodyToolStripMenuItem_Click;
                        if (node == notation.MoveCurrent)
                        {
                            menuItem.Checked = true;
                        }
                        menuItem.Tag = pos;
                        bodyContextMenuStrip.Items.Add(menuItem);
                        pos++;
                    }

                    bodyContextMenuStrip.Font = headerContextMenuStrip.Font;
                    bodyContextMenuStrip.Show(headerContextMenuStrip.Left, headerContextMenuStrip.Top);
                }
            }
        }

        private void branchContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // No selected branch means there is nothing to act on, so no menu.
            if (branchListView.SelectedIndices.Count == 0)
            {
                e.Cancel = true;
                return;
            }

            int selectedIndex = branchListView.SelectedIndices[0];
            // The first menu item is used as a label showing the selected branch.
            branchContextMenuStrip.Items[0].Text = branchListView.Items[selectedIndex].Text;
            // The top entry cannot move further up, so both reorder items are disabled for it.
            if (selectedIndex == 0)
            {
                firstToolStripMenuItem.Enabled = false;
                upToolStripMenuItem.Enabled = false;
            }
            else
            {
                firstToolStripMenuItem.Enabled = true;
                upToolStripMenuItem.Enabled = true;
            }
        }

        private void delBranchMenuItem_Click(object sender, EventArgs e)
        {
            // KEEP goes out before the change and OTHER after it. Removing a branch can change the
            // rows after the current move, so everything is rebuilt.
            OnNotationChanged(new NotationEventArgs(NotationEventId.KEEP));

            int selectedIndex = branchListView.SelectedIndices[0];
            notation.MoveCurrent.RemoveChild(selectedIndex);
            OnNotationChanged(new NotationEventArgs(NotationEventId.OTHER));
            UpdateAll(false);
        }

        private void upToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OnNotationChanged(new NotationEventArgs(NotationEventId.KEEP));

            int selectedIndex = branchListView.SelectedIndices[0];
            // Reorders the selected branch against the one above it. Only the branch list is
            // rebuilt; the move rows are left as they are.
            notation.MoveCurrent.ChangeChildOrder(selectedIndex - 1, selectedIndex);
            OnNotationChanged(new NotationEventArgs(NotationEventId.OTHER));
            UpdateBranchList();
        }

        private void firstToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OnNotationChanged(new NotationEventArgs(NotationEventId.KEEP));

            int selectedIndex = branchListView.SelectedIndices[0];
            // Reorders the selected branch against the first one, with the same KEEP/OTHER bracket
            // and branch-only refresh.
            notation.MoveCurrent.ChangeChildOrder(0, selectedIndex);
            OnNotationChanged(new NotationEventArgs(NotationEventId.OTHER));
            UpdateBranchList();
        }

        private void dispTimeMenuItem_Click(object sender, EventArgs e)
        {
            // The toggles go through the properties so the change-check, batch deferral and
            // refresh all apply.
            DispTime = !DispTime;
        }

        private void dispEvalMenuItem_Click(object sender, EventArgs e)
        {
            DispEval = !DispEval;
        }

        private void dispStateMenuItem_Click(object sender, EventArgs e)
        {
            DispState = !DispState;
        }

        private void dispEvalMoveMenuItem_Click(object sender, EventArgs e)
        {
            DispEvalMove = !DispEvalMove;
        }

        private void branchToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DispBranch = !DispBranch;
        }

        private void bodyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Tag holds the sibling position set when the body menu was built. Nothing happens
            // when ChangeChildCurrent returns false.
            var m = (ToolStripMenuItem)sender;
            if (notation.ChangeChildCurrent((int)m.Tag))
            {
                OnNotationChanged(new NotationEventArgs(NotationEventId.OTHER));
                UpdateAll(false);
            }
        }

        private void moveListView_MouseEnter(object sender, EventArgs e)
        {
            // Focus follows the mouse only while this control's form is the active form, so
            // hovering does not pull focus from another window.
            if (Form.ActiveForm == FindForm())
            {
                moveListView.Focus();
            }
        }

        private void branchListView_MouseEnter(object sender, EventArgs e)
        {
            if (Form.ActiveForm == FindForm())
            {
                branchListView.Focus();
            }
        }

        private void branchListView_MouseClick(object sender, MouseEventArgs e)
        {
            // 変化を選択
            if (e.Button == MouseButtons.Left && branchListView.SelectedIndices.Count > 0)
            {
                int selectedIndex = branchListView.SelectedIndices[0];
                if (notation.MoveCurrent.ChangeChildCurrent(selectedIndex))
                {
                    notation.Next(1);
                    UpdateAll(false);
                    OnNotationChanged(new NotationEventArgs(NotationEventId.OTHER));
                }
            }
        }

        private void moveListView_Enter(object sender, EventArgs e)
        {
            // When the list gains focus, the highlighted row is selected again so keyboard
            // navigation starts from it.
            if (lastSelectIndex >= 0 && lastSelectIndex < moveListView.Items.Count &&
                !moveListView.Items[lastSelectIndex].Selected)
            {
                moveListView.Items[lastSelectIndex].Selected = true;
                moveListView.Items[lastSelectIndex].Focused = true;
            }
        }

        private void moveListView_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Up and Down are marked as input keys so they reach KeyDown instead of being consumed
            // as dialog navigation.
            Keys key = e.KeyCode;
            if (key == Keys.Up || key == Keys.Down)
            {
                e.IsInputKey = true;
            }
        }

        private void moveListView_KeyDown(object sender, KeyEventArgs e)
        {
            // Arrow keys move through the record rather than the list. Handled stays true even
            // when Prev or Next fails at either end, so the list never moves its own selection.
            switch (e.KeyCode)
            {
                case Keys.Up:
                    if (notation != null && notation.Prev(1))
                    {
                        OnNotationChanged(new NotationEventArgs(NotationEventId.PREV));
                        UpdateCursor(notation.MoveCurrent.Number);
                    }
                    e.Handled = true;
                    break;
                case Keys.Down:
                    if (notation != null && notation.Next(1))
                    {
                        OnNotationChanged(new NotationEventArgs(NotationEventId.NEXT));
                        UpdateCursor(notation.MoveCurrent.Number);
                    }
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Counts characters below 0x100, which MoveToStringFirst treats as narrow. A
        /// three-character string with one ASCII digit gives 1.
        /// </summary>
        private int CountAlphabet(string str)
        {
            int ret = 0;
            foreach (char c in str)
            {
                ret += c < 0x100 ? 1 : 0;
            }
            return ret;
        }

        private void commentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DispComment = !DispComment;
        }

        private void NotationListView_FontChanged(object sender, EventArgs e)
        {
        }

        public void SetListViewFont(string name)
        {
            // Both lists get a font built from the saved original, so repeated calls do not
            // compound.
            moveListView.Font = FontUtils.CreateFont(name, listviewFont);
            branchListView.Font = FontUtils.CreateFont(name, listviewFont);
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the three context menus created in InitializeComponent.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the child controls, applies resources and wires every handler. moveListView
        /// starts with all seven columns and two items from resources until UpdateColumHeader and
        /// UpdateMoveList replace them, and OwnerDraw is on so DrawSubItem does the row painting.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(NotationListView));
            branchListView = new ListView();
            columnHeader1 = new ColumnHeader();
            branchContextMenuStrip = new ContextMenuStrip(components);
            labelToolStripMenuItem = new ToolStripMenuItem();
            firstToolStripMenuItem = new ToolStripMenuItem();
            upToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator1 = new ToolStripSeparator();
            delBranchMenuItem = new ToolStripMenuItem();
            moveListView = new ListView();
            moveColHeader = new ColumnHeader();
            timeColHeader = new ColumnHeader();
            evColHeader = new ColumnHeader();
            bestMoveColHeader = new ColumnHeader();
            stateHeader = new ColumnHeader();
            evalMoveHeader = new ColumnHeader();
            commentHeader = new ColumnHeader();
            headerContextMenuStrip = new ContextMenuStrip(components);
            dispTimeMenuItem = new ToolStripMenuItem();
            dispEvalMenuItem = new ToolStripMenuItem();
            dispStateMenuItem = new ToolStripMenuItem();
            dispEvalMoveMenuItem = new ToolStripMenuItem();
            commentToolStripMenuItem = new ToolStripMenuItem();
            branchToolStripMenuItem = new ToolStripMenuItem();
            bodyContextMenuStrip = new ContextMenuStrip(components);
            ダミーToolStripMenuItem = new ToolStripMenuItem();
            branchContextMenuStrip.SuspendLayout();
            headerContextMenuStrip.SuspendLayout();
            bodyContextMenuStrip.SuspendLayout();
            SuspendLayout();
            //
            // branchListView
            //
            resources.ApplyResources(branchListView, "branchListView");
            branchListView.Columns.AddRange(new ColumnHeader[] { columnHeader1 });
            branchListView.ContextMenuStrip = branchContextMenuStrip;
            branchListView.HideSelection = false;
            branchListView.MultiSelect = false;
            branchListView.Name = "branchListView";
            branchListView.UseCompatibleStateImageBehavior = false;
            branchListView.View = View.Details;
            branchListView.ItemSelectionChanged += branchListView_ItemSelectionChanged;
            branchListView.SelectedIndexChanged += branchListView_SelectedIndexChanged;
            branchListView.MouseClick += branchListView_MouseClick;
            branchListView.MouseEnter += branchListView_MouseEnter;
            //
            // columnHeader1
            //
            resources.ApplyResources(columnHeader1, "columnHeader1");
            //
            // branchContextMenuStrip
            //
            branchContextMenuStrip.Items.AddRange(new ToolStripItem[]
            {
                labelToolStripMenuItem,
                firstToolStripMenuItem,
                upToolStripMenuItem,
                toolStripSeparator1,
                delBranchMenuItem
            });
            branchContextMenuStrip.Name = "branchContextMenuStrip";
            branchContextMenuStrip.ShowImageMargin = false;
            resources.ApplyResources(branchContextMenuStrip, "branchContextMenuStrip");
            branchContextMenuStrip.Opening += branchContextMenuStrip_Opening;
            //
            // labelToolStripMenuItem
            //
            resources.ApplyResources(labelToolStripMenuItem, "labelToolStripMenuItem");
            labelToolStripMenuItem.Name = "labelToolStripMenuItem";
            //
            // firstToolStripMenuItem
            //
            firstToolStripMenuItem.Name = "firstToolStripMenuItem";
            resources.ApplyResources(firstToolStripMenuItem, "firstToolStripMenuItem");
            firstToolStripMenuItem.Click += firstToolStripMenuItem_Click;
            //
            // upToolStripMenuItem
            //
            upToolStripMenuItem.Name = "upToolStripMenuItem";
            resources.ApplyResources(upToolStripMenuItem, "upToolStripMenuItem");
            upToolStripMenuItem.Click += upToolStripMenuItem_Click;
            //
            // toolStripSeparator1
            //
            toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(toolStripSeparator1, "toolStripSeparator1");
            //
            // delBranchMenuItem
            //
            delBranchMenuItem.Name = "delBranchMenuItem";
            resources.ApplyResources(delBranchMenuItem, "delBranchMenuItem");
            delBranchMenuItem.Click += delBranchMenuItem_Click;
            //
            // moveListView
            //
            resources.ApplyResources(moveListView, "moveListView");
            moveListView.Columns.AddRange(new ColumnHeader[]
            {
                moveColHeader,
                timeColHeader,
                evColHeader,
                bestMoveColHeader,
                stateHeader,
                evalMoveHeader,
                commentHeader
            });
            moveListView.ContextMenuStrip = headerContextMenuStrip;
            moveListView.FullRowSelect = true;
            moveListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            moveListView.HideSelection = false;
            moveListView.Items.AddRange(new ListViewItem[]
            {
                (ListViewItem)resources.GetObject("moveListView.Items"),
                (ListViewItem)resources.GetObject("moveListView.Items1")
            });
            moveListView.MultiSelect = false;
            moveListView.Name = "moveListView";
            moveListView.OwnerDraw = true;
            moveListView.UseCompatibleStateImageBehavior = false;
            moveListView.View = View.Details;
            moveListView.DrawColumnHeader += moveListView_DrawColumnHeader;
            moveListView.DrawItem += moveListView_DrawItem;
            moveListView.DrawSubItem += moveListView_DrawSubItem;
            moveListView.ItemSelectionChanged += moveListView_ItemSelectionChanged;
            moveListView.SelectedIndexChanged += moveListView_SelectedIndexChanged;
            moveListView.Enter += moveListView_Enter;
            moveListView.KeyDown += moveListView_KeyDown;
            moveListView.MouseEnter += moveListView_MouseEnter;
            moveListView.PreviewKeyDown += moveListView_PreviewKeyDown;
            //
            // column headers
            //
            resources.ApplyResources(moveColHeader, "moveColHeader");
            resources.ApplyResources(timeColHeader, "timeColHeader");
            resources.ApplyResources(evColHeader, "evColHeader");
            resources.ApplyResources(bestMoveColHeader, "bestMoveColHeader");
            resources.ApplyResources(stateHeader, "stateHeader");
            resources.ApplyResources(evalMoveHeader, "evalMoveHeader");
            resources.ApplyResources(commentHeader, "commentHeader");
            //
            // headerContextMenuStrip
            //
            headerContextMenuStrip.Items.AddRange(new ToolStripItem[]
            {
                dispTimeMenuItem,
                dispEvalMenuItem,
                dispStateMenuItem,
                dispEvalMoveMenuItem,
                commentToolStripMenuItem,
                branchToolStripMenuItem
            });
            headerContextMenuStrip.Name = "contextMenuStrip1";
            resources.ApplyResources(headerContextMenuStrip, "headerContextMenuStrip");
            headerContextMenuStrip.Opening += contextMenuStrip1_Opening;
            //
            // dispTimeMenuItem
            //
            dispTimeMenuItem.Name = "dispTimeMenuItem";
            resources.ApplyResources(dispTimeMenuItem, "dispTimeMenuItem");
            dispTimeMenuItem.Click += dispTimeMenuItem_Click;
            //
            // dispEvalMenuItem
            //
            dispEvalMenuItem.Name = "dispEvalMenuItem";
            resources.ApplyResources(dispEvalMenuItem, "dispEvalMenuItem");
            dispEvalMenuItem.Click += dispEvalMenuItem_Click;
            //
            // dispStateMenuItem
            //
            dispStateMenuItem.Name = "dispStateMenuItem";
            resources.ApplyResources(dispStateMenuItem, "dispStateMenuItem");
            dispStateMenuItem.Click += dispStateMenuItem_Click;
            //
            // dispEvalMoveMenuItem
            //
            dispEvalMoveMenuItem.Name = "dispEvalMoveMenuItem";
            resources.ApplyResources(dispEvalMoveMenuItem, "dispEvalMoveMenuItem");
            dispEvalMoveMenuItem.Click += dispEvalMoveMenuItem_Click;
            //
            // commentToolStripMenuItem
            //
            commentToolStripMenuItem.Name = "commentToolStripMenuItem";
            resources.ApplyResources(commentToolStripMenuItem, "commentToolStripMenuItem");
            commentToolStripMenuItem.Click += commentToolStripMenuItem_Click;
            //
            // branchToolStripMenuItem
            //
            branchToolStripMenuItem.Name = "branchToolStripMenuItem";
            resources.ApplyResources(branchToolStripMenuItem, "branchToolStripMenuItem");
            branchToolStripMenuItem.Click += branchToolStripMenuItem_Click;
            //
            // bodyContextMenuStrip
            //
            bodyContextMenuStrip.Items.AddRange(new ToolStripItem[] { ダミーToolStripMenuItem });
            bodyContextMenuStrip.Name = "bodyContextMenuStrip";
            resources.ApplyResources(bodyContextMenuStrip, "bodyContextMenuStrip");
            //
            // ダミーToolStripMenuItem
            //
            ダミーToolStripMenuItem.Name = "ダミーToolStripMenuItem";
            resources.ApplyResources(ダミーToolStripMenuItem, "ダミーToolStripMenuItem");
            //
            // NotationListView
            //
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(moveListView);
            Controls.Add(branchListView);
            Name = "NotationListView";
            Load += NotationListView_Load;
            FontChanged += NotationListView_FontChanged;
            Resize += NotationListView_Resize;
            branchContextMenuStrip.ResumeLayout(false);
            headerContextMenuStrip.ResumeLayout(false);
            bodyContextMenuStrip.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
