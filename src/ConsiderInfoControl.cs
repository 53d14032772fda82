/*
 * Shows the live output of one or more analysis engines as a list. A SortedDictionary of
 * per-engine entries is rebuilt into ListView rows by UpdateInfoAll: the entry with key 0 fills
 * the summary labels above the list, and each other entry becomes an owner-drawn header row (its
 * Tag is the entry's int position) followed by one row per ranked line (its Tag is a MarkItem).
 * Callers register entries with AddConsiderInfo and push new results with UpdateInfo, and each
 * push redraws the whole list while keeping row selection per rank. Mouse and context-menu
 * handlers read the row Tag to tell the two row kinds apart. Header rows toggle engine settings
 * and raise events carrying the row position minus one, while line rows copy text, add comments or
 * branches to the shared SNotation, or play moves.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using ShogiLib;

namespace ShogiGUI
{
    public partial class ConsiderInfoControl : UserControl
    {
        //Noの0は局面のヘッダー情報であることを表す
        SortedDictionary<int, ConsiderInfoItem> considerInfo = new SortedDictionary<int, ConsiderInfoItem>();

        /// <summary>
        /// Game record that the comment, branch and play-move actions edit. They use it without a
        /// null check, so it must be assigned before any of them runs.
        /// </summary>
        SNotation notation;
        /// <summary>
        /// Set once SetColumnWidth has applied widths, and readable through the SetColumn property.
        /// </summary>
        bool setColumn;

        bool dispHeader = true;

        /// <summary>
        /// Mirrors EnableMakeMove. It is also read when the context menu opens, to decide whether
        /// the play-move item is shown.
        /// </summary>
        bool enableMakeMove;

        /// <summary>
        /// Last value given to Time, in milliseconds.
        /// </summary>
        long timer;

        /// <summary>
        /// Formatting styles passed to MoveStringExtention and ThinkInfoItem.ToString for every
        /// move shown or copied.
        /// </summary>
        MoveStyle moveStyle;
        RankStyle rankStyle;

        /// <summary>
        /// The ten MultiPV menu items in order, so index n holds the item for n+1 lines.
        /// </summary>
        ToolStripMenuItem[] multiPvToolStripMenuItems;

        /// <summary>
        /// Position of the header row the context menu was last opened on. The engine-setting menu
        /// handlers act on this entry.
        /// </summary>
        int selectNo;

        /// <summary>
        /// Text color for header rows, used by DrawSubItem.
        /// </summary>
        Color groupColor = Color.FromArgb(0x00, 0x33, 0x99);

        public ConsiderInfoControl()
        {
            this.InitializeComponent();

            // DoubleBuffered is protected on ListView, so it is set through reflection. This lets
            // the owner-drawn rows repaint without flicker on every full rebuild.
            this.thinkInfoListView.GetType().GetProperty("DoubleBuffered",
                                           System.Reflection.BindingFlags.NonPublic |
                                           System.Reflection.BindingFlags.Instance).SetValue(this.thinkInfoListView, true, null);

            multiPvToolStripMenuItems = new ToolStripMenuItem[] {
                multipv1toolStripMenuItem,
                multipv2toolStripMenuItem,
                multipv3toolStripMenuItem,
                multipv4toolStripMenuItem,
                multipv5toolStripMenuItem,
                multipv6toolStripMenuItem,
                multipv7toolStripMenuItem,
                multipv8toolStripMenuItem,
                multipv9toolStripMenuItem,
                multipv10toolStripMenuItem };
            // The designer stores these tags as the strings "1" to "10". Replacing them with ints
            // here is what lets multipv1toolStripMenuItem_Click cast Tag to int.
            int no = 1;
            foreach(ToolStripMenuItem item in multiPvToolStripMenuItems)
            {
                item.Tag = no++;
            }

            // With the field's default of true this branch is skipped, and the header labels stay
            // visible until DispHeader is set to false.
            if(!dispHeader)
            {
                this.disableHeaderControls();
            }
        }

        /// <summary>
        /// Raised with KEEP before and with OTHER or COMMENT after each edit this control makes to
        /// the notation.
        /// </summary>
        public event System.EventHandler<NotationEventArgs> NotationChanged;

        public event System.EventHandler AddBookClick;

        /// <summary>
        /// The handler's return value decides whether the add-to-book item is enabled. With no
        /// handler attached, the item is disabled.
        /// </summary>
        public event MenuCheckEventHandler BookEnabledCheckEvent;

        /// <summary>
        /// Raised when the engine name label is clicked, always with index 0.
        /// </summary>
        public event System.EventHandler<EngineNameClickEventArgs> EngineNameClick;

        /// <summary>
        /// The settings events carry the header row position minus one. SelectMultiPv also carries
        /// the chosen line count, from 1 to 10.
        /// </summary>
        public event System.EventHandler<ConsiderEngineSettingsSelectEventArgs> ToggleEnable;
        public event System.EventHandler<ConsiderEngineSettingsSelectEventArgs> ToggleOwnBook;
        public event System.EventHandler<ConsiderEngineSettingsSelectEventArgs> ToggleMate;
        public event System.EventHandler<SelectMultiPvEventArgs> SelectMultiPv;
        public event System.EventHandler<ConsiderEngineSettingsSelectEventArgs> Delete;

        /// <summary>
        /// Only a change to false acts on the controls: it hides the header labels and docks the
        /// list to fill. Setting true afterwards changes the field alone.
        /// </summary>
        [DefaultValue(true)]
        public bool DispHeader
        {
            get
            {
                return dispHeader;
            }
            set
            {
                if (dispHeader != value)
                {
                    dispHeader = value;
                    if(!value)
                    {
                        this.disableHeaderControls();
                    }
                }
            }
        }

        /// <summary>
        /// Shows and enables the play-move menu item together. The Load handler applies the same
        /// state again once the control loads.
        /// </summary>
        [DefaultValue(false)]
        public bool EnableMakeMove
        {
            get
            {
                return enableMakeMove;
            }
            set
            {
                this.enableMakeMove = value;
                this.makeMoveToolStripMenuItem.Enabled = value;
                this.makeMoveToolStripMenuItem.Visible = value;
            }
        }
        public SNotation Notation
        {
            get
            {
                return notation;
            }
            set
            {
                notation = value;
            }
        }
        /// <summary>
        /// Write-only. Shows a millisecond count as minutes and seconds, dropping the fraction:
        /// 125000 gives min 2 and sec 5, displayed as "02:05".
        /// </summary>
        public long Time
        {
            set
            {
                this.timer = value;

                int min = (int)(timer / (60 * 1000));
                int sec = (int)((timer - min * 60 * 1000) / 1000);
                timerLabel.Text = string.Format("{0:00}:{1:00}", min, sec);
            }
        }

        /// <summary>
        /// Text of the engine name label above the list.
        /// </summary>
        public string EngineName
        {
            get
            {
                return engineNamelabel.Text;
            }
            set
            {
                engineNamelabel.Text = value;
            }
        }

        /// <summary>
        /// Exposes the inner ListView, so callers can read or change its columns directly.
        /// </summary>
        public ListView ListView
        {
            get
            {
                return thinkInfoListView;
            }
        }
        public bool SetColumn
        {
            get
            {
                return setColumn;
            }
        }

        /// <summary>
        /// A new style rebuilds all rows so the moves already shown are reformatted. Assigning the
        /// current value does nothing.
        /// </summary>
        public MoveStyle MoveStyle
        {
            get
            {
                return this.moveStyle;
            }
            set
            {
                if(this.moveStyle != value)
                {
                    this.moveStyle = value;
                    this.UpdateInfoAll();
                }
            }
        }

        /// <summary>
        /// Same as MoveStyle, but for the rank notation of moves.
        /// </summary>
        public RankStyle RankStyle
        {
            get
            {
                return rankStyle;
            }
            set
            {
                if(this.rankStyle != value)
                {
                    rankStyle = value;
                    this.UpdateInfoAll();
                }
            }
        }

        /// <summary>
        /// Hides the time, depth, nodes, nps and threads value labels and the captions label2 to
        /// label5. It then docks the list so it fills the control.
        /// </summary>
        public void disableHeaderControls()
        {
            label2.Visible = false;
            label3.Visible = false;
            label4.Visible = false;
            label5.Visible = false;
            timeLabel.Visible = false;
            depthLabel.Visible = false;
            nodesLabel.Visible = false;
            npsLabel.Visible = false;
            threadsLabel.Visible = false;

            this.thinkInfoListView.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Applies the widths to the columns in order. The array must not be longer than the four
        /// columns, or Columns[n] throws.
        /// </summary>
        public void SetColumnWidth(int[] column)
        {
            setColumn = true;
            for(int n = 0; n < column.Length; n++)
            {
                this.thinkInfoListView.Columns[n].Width = column[n];
            }
            // The pv column is then sized to its header text, replacing any width the array gave
            // it.
            pvColumnHeader.AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
        }

        /// <summary>
        /// Empties both the entries and the rows. The summary labels keep their last text.
        /// </summary>
        public void ClearConsiderInfo()
        {
            considerInfo.Clear();
            thinkInfoListView.Items.Clear();
        }

        /// <summary>
        /// A number that is already present is ignored, so the first settings and result stay. The
        /// engine settings are copied into the entry at this moment.
        /// </summary>
        public void AddConsiderInfo(int no, ConsiderEngineSettings engine, ThinkInfo info)
        {
            if (!considerInfo.ContainsKey(no))
            {
                considerInfo[no] = new ConsiderInfoItem()
                {
                    EngineName = engine.EngineName,
                    CheckBox = engine.Enable,
                    OwnBook = engine.OwnBook,
                    Mate = engine.Mate,
                    MultiPvNum = engine.MultiPv,
                    ThinkInfo = info
                };
            }
        }

        /// <summary>
        /// Removing an entry shifts the positions of all later entries, and both row Tags and mark
        /// lists are indexed by position. The rows are therefore cleared first, so GetMarkLists
        /// finds nothing and the rebuild starts with no selection, instead of moving old selections
        /// onto the wrong engine.
        /// </summary>
        public void DeleteConsiderInfo(int no)
        {
            if(considerInfo.ContainsKey(no))
            {
                considerInfo.Remove(no);
                this.thinkInfoListView.Items.Clear();
                this.UpdateInfoAll();
            }
        }

        /// <summary>
        /// A null result or an unknown number is ignored. Otherwise the new result replaces the old
        /// one and the whole list is rebuilt.
        /// </summary>
        public void UpdateInfo(int no, ThinkInfo info)
        {
            if(info == null)
            {
                return;
            }
            if(considerInfo.ContainsKey(no))
            {
                considerInfo[no].ThinkInfo = info;
                this.UpdateInfoAll();
            }
        }

        /// <summary>
        /// With no entries the method returns early, leaving whatever rows are currently shown.
        /// </summary>
        public void UpdateInfoAll()
        {
            if(considerInfo.Count == 0)
            {
                return;
            }

            //マーク位置を保存, インデックスが先頭の項目は検討エンジンの数だけ追加されるためリストを分ける
            List<SortedList<int, MarkItem>> markLists = this.GetMarkLists();


            // The mark lists must be collected before this Clear, because they are read from the
            // rows being removed.
            this.thinkInfoListView.Items.Clear();

            // idx counts entries in key order, so it is a position, not a key. With keys 0, 3 and
            // 5, the entry with key 3 gets header Tag 1 and uses markLists[1].
            int idx = 0;
            foreach(var item in considerInfo) {
                // Key 0 fills the labels and gets no header row, so its lines appear at the very
                // top of the list.
                if (item.Key == 0) {
                    this.UpdateHeader(item.Value.ThinkInfo);
                } else {
                    this.AddHeader(idx, item.Value, item.Value.ThinkInfo);
                }

                // Each entry's lines follow directly after that entry's header row.
                this.AddInfo(item.Value.ThinkInfo, markLists[idx]);

                ++idx;
            }
        }

        /// <summary>
        /// Fills the summary labels. Time is in milliseconds: 65432 gives min 1, sec 5, remainder
        /// 432 and tenths digit 4, shown as "01:05.4".
        /// </summary>
        public void UpdateHeader(ThinkInfo info)
        {
            if(info == null)
            {
                return;
            }
            int min = info.Time / (60*1000);
            int sec = (info.Time - min*60*1000) / 1000;
            int tenths = (info.Time - min * 60 * 1000) % 1000;
            timeLabel.Text = string.Format("{0:00}:{1:00}.{2}", min, sec, tenths/100);
            npsLabel.Text = DispUtil.NpsToSting(info.Nps);
            nodesLabel.Text = string.Format("{0:#,0}", info.Nodes);
            // A SelDepth of -1 means none was reported, so only the depth is shown. Otherwise the
            // label reads like "20/31".
            if(info.SelDepth == -1)
            {
                depthLabel.Text = info.Depth.ToString();
            }
            else
            {
                depthLabel.Text = string.Format("{0}/{1}", info.Depth, info.SelDepth);
            }
            threadsLabel.Text = info.Threads.ToString();
        }

        /// <summary>
        /// Adds one engine's header row. Its text is the engine name and its Tag is the position as
        /// an int. Two empty sub-items cover the eval and move columns, and the pv column gets a
        /// summary prefixed with the caption labels' text, such as label3's text followed by
        /// ":20/31". With null info the summary is empty.
        /// </summary>
        public void AddHeader(int no, ConsiderInfoItem considerInfoItem, ThinkInfo info)
        {
            var item = this.thinkInfoListView.Items.Add(considerInfoItem.EngineName);
            item.Tag = no;
            item.SubItems.Add(String.Empty);
            item.SubItems.Add(String.Empty);

            string str = string.Empty;
            if(info != null)
            {
                if(info.SelDepth == -1)
                {
                    str = label3.Text + ":" + info.Depth.ToString();
                }
                else
                {
                    str = label3.Text + ":" + string.Format("{0}/{1}", info.Depth, info.SelDepth);
                }
                str += " " + label5.Text + ":" + string.Format("{0:#,0}", info.Nodes);
                str += " " + label7.Text + ":" + DispUtil.NpsToSting(info.Nps);
                str += " " + label4.Text + ":" + info.Threads.ToString();
            }
            item.SubItems.Add(str);

        }

        /// <summary>
        /// Records which line rows are selected, one SortedList per entry keyed by MultiPv, so a
        /// rebuild can restore the selection rank by rank.
        /// </summary>
        List<SortedList<int, MarkItem>> GetMarkLists()
        {
            //マーク位置を保存, インデックスが先頭の項目は検討エンジンの数だけ追加されるためリストを分ける
            var markLists = new List<SortedList<int, MarkItem>>();
            foreach (var item in considerInfo) {
                markLists.Add(new SortedList<int, MarkItem>());
            }
            // Line rows seen before any header row belong to the top entry, so they go to the
            // first list.
            SortedList<int, MarkItem> markList = markLists[0];

            for (int i = 0; i < thinkInfoListView.Items.Count; i++) {
                var item = thinkInfoListView.Items[i];
                // A header row switches the target list to its position. Only the first row per
                // MultiPv keeps its Selected flag; Info and Item stay null as placeholders for
                // AddInfo.
                if(item.Tag != null) {
                    if(item.Tag.GetType() == typeof(int)) {
                        markList = markLists[(int)item.Tag];
                    }  else {
                        MarkItem tag = (MarkItem)thinkInfoListView.Items[i].Tag;
                        if (!markList.ContainsKey(tag.Item.MultiPv)) {
                            markList.Add(tag.Item.MultiPv, new MarkItem(item.Selected, null, null));
                        }
                    }
                }
            }
            return markLists;
        }

        /// <summary>
        /// Merges new lines into the saved marks. Each line that has an eval, a mate or moves is
        /// keyed by its rank, which is 1 when no MultiPv is given. A placeholder takes the first
        /// line of its rank, and a rank that is already filled ignores later lines. Rows are then
        /// emitted with rank minus one, and placeholders that received no line are dropped.
        /// </summary>
        void AddInfo(ThinkInfo info, SortedList<int, MarkItem> marklist)
        {
            if(info == null)
            {
                return;
            }

            foreach (ThinkInfoItem item in info.Items)
            {
                if (item.HasEval() || item.HasMate() || (item.MoveDataList != null && item.MoveDataList.Count != 0))
                {

                    int rank = 1;
                    if(item.HasMultiPv())
                    {
                        rank = item.MultiPv;
                    }
                    if(marklist.ContainsKey(rank))
                    {
                        if(marklist[rank].Item == null)
                        {
                            marklist[rank].Info = info;
                            marklist[rank].Item = item;
                        }
                    }
                    else
                    {
                        marklist.Add(rank, new MarkItem(false, info, item));
                    }
                }
            }
            // SortedList enumerates in key order, so rows appear as rank 1, 2, 3 whatever the
            // order of info.Items.
            foreach (var markItem in marklist)
            {
                if(markItem.Value.Item != null)
                {
                    this.AddInfoItem(markItem.Value, markItem.Key - 1, markItem.Value.Selected);
                }
            }
        }

        /// <summary>
        /// Adds one line row, where rank is zero-based. Ranks 0 and 1 use resource text and higher
        /// ranks show their number, so rank 4 shows "5". The columns are eval, the first move with
        /// its turn mark, and then the rest of the line.
        /// </summary>
        void AddInfoItem(MarkItem markItem, int rank, bool selected)
        {
            string rankName = string.Empty;
            ThinkInfoItem item = markItem.Item;
            if (rank == 0)
            {
                rankName = Properties.Resources.Rank1_Text;
            }
            else if (rank == 1)
            {
                rankName = Properties.Resources.Rank2_Text;
            } 
            else
            {
                rankName = string.Format("{0}", rank+1);
            }

            ListViewItem viewItem = thinkInfoListView.Items.Add(rankName);
            viewItem.Tag = markItem;
            viewItem.Selected = selected;

            // This uses ThinkInfoItem.GetEvalString, not the GetEvalString defined in this class.
            viewItem.SubItems.Add(ThinkInfoItem.GetEvalString(item));
            if (item.MoveDataList != null && item.MoveDataList.Count != 0)
            {
                string str = string.Empty;
                MoveDataEx moveData = item.MoveDataList[0];
                str += moveData.Turn.ToChar();
                str += MoveStringExtention.ToString(moveData, moveStyle, rankStyle);
                //詰みを示す時は指し手を表示しない対応
                if(!item.HasEval() && item.HasMate() && item.Mate.CheckMate == ThinkInfoCheckMate.THREAT_MATE)
                {
                    viewItem.SubItems.Add(string.Empty);
                }
                else
                {
                    viewItem.SubItems.Add(str);
                }

                // The pv column starts at the second move, since the first move has its own
                // column. Each move is followed by a space, including the last.
                str = string.Empty;
                for (int n = 1; n < item.MoveDataList.Count; n++)
                {
                    moveData = item.MoveDataList[n];
                    str += moveData.Turn.ToChar();
                    str += MoveStringExtention.ToString(moveData, moveStyle, rankStyle);
                    str += " ";
                }
                viewItem.SubItems.Add(str);
            }
            else if (!string.IsNullOrEmpty(item.Message))
            {
                // With no moves, a message goes to the pv column and the move column is left
                // empty. With neither, the row has only the eval column.
                viewItem.SubItems.Add(string.Empty);
                viewItem.SubItems.Add(item.Message);
            }
        }

        /// <summary>
        /// Turns an eval into a position label plus the number. For example, 900 is above 800 but
        /// not above 1500, giving BlackBetterPosition_Text followed by "(900)"; any value from -300
        /// to 300 is Balanced_Text. For mates, an Eval of 0 means a threatened mate or no mate, and
        /// a Num of 0 means the result is already decided. Otherwise the text is the side, then the
        /// mate text, the count and Te_Text, as in "(… 7…)". Null items and items with neither eval
        /// nor mate give an empty string.
        /// </summary>
        string GetEvalString(ThinkInfoItem item)
        {
            if(item == null)
            {
                return string.Empty;
            }

            string str;
            if (item.HasEval())
            {
                int eval = item.Eval;
                if (eval > 1500)
                {
                    str = Properties.Resources.BlackWonPosition_Text;
                }
                else if (eval > 800)
                {
                    str = Properties.Resources.BlackBetterPosition_Text;
                }
                else if (eval > 300)
                {
                    str = Properties.Resources.BlackAdvantage_Text;
                }
                else if (eval < -1500)
                {
                    str = Properties.Resources.WhiteWonPosition_Text;
                }
                else if (eval < -800)
                {
                    str = Properties.Resources.WhiteBetterPosition_Text;
                }
                else if (eval < -300)
                {
                    str = Properties.Resources.WhiteAdvantage_Text;
                }
                else
                {
                    str = Properties.Resources.Balanced_Text;
                }
                str += string.Format("({0})", eval);
            }
            else if (item.HasMate())
            {
                str = string.Empty;
                if (item.Mate.Eval == 0)
                {
                    if (item.Mate.CheckMate == ThinkInfoCheckMate.THREAT_MATE)
                    {
                        str += Properties.Resources.Threatmate_Text;
                    }
                    else
                    {
                        str += Properties.Resources.NoMate_Text;
                    }
                }
                else if(item.Mate.Num == 0)
                {
                    // The sign of Mate.Eval picks the side: a positive value means black.
                    str += (item.Mate.Eval > 0 ? Properties.Resources.BlackVictory_Text : Properties.Resources.WhiteVictory_Text);
                    str += "(" + Properties.Resources.Mate_Text + ")";
                }
                else
                {
                    str += string.Format("{0} ({2} {1}{3})",
                        item.Mate.Eval > 0 ? Properties.Resources.BlackVictory_Text : Properties.Resources.WhiteVictory_Text,
                        item.Mate.Num,
                        Properties.Resources.Mate_Text,
                        Properties.Resources.Te_Text);
                }
                return str;
            }
            else
            {
                return string.Empty;
            }
            return str;
        }

        /// <summary>
        /// For each selected line row, finds the node the result was computed for and adds the line
        /// there as branches, passing the ponder move too.
        /// </summary>
        void AddBranch(MoveAddMode add_mode)
        {
            foreach (var idx in thinkInfoListView.SelectedIndices)
            {
                ListViewItem item = thinkInfoListView.Items[(int)idx];
                if(item.Tag.GetType() == typeof(int)) { continue; }
                MarkItem markItem = (MarkItem)item.Tag;
                if (markItem.Info == null) { continue; }
                MoveNode notationNode = notation.FindMoveNode(markItem.Info.MoveNode);
                //対局棋譜の最後なら終局なので, 新しい棋譜の開始位置に合わせるため親に切り替え
                if (notationNode != null && notationNode.MoveType.IsResult())
                {
                    notationNode = notationNode.Parent;
                }
                if(notationNode == null || item.Tag.GetType() == typeof(int)) { continue; }
                ThinkInfoItem thinkItem = markItem.Item;
                if (thinkItem == null) { continue; }
                // Rows whose node is not found in the notation, or that have no line, are skipped
                // without notice.
                SNotationUtility.AddBranches(notation, markItem.Info.Ponder, thinkItem.MoveDataList, notationNode, add_mode);
            }
        }


        /// <summary>
        /// Linear search for the header row with the given position. Returns null when there is
        /// none, as for position 0 when key 0 is present.
        /// </summary>
        ListViewItem GetListViewItem(int no)
        {
            for(int n = 0; n < thinkInfoListView.Items.Count; n++)
            {
                var item = thinkInfoListView.Items[n];
                if (item.Tag.GetType() != typeof(int)) { continue; }
                int itemNo = (int)item.Tag;
                if (no == itemNo)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Clears hover focus on every entry that has it, repainting only that header row. Here no
        /// counts positions, matching the header Tags.
        /// </summary>
        void ClearCheckBoxFocus()
        {
            int no = 0;
            foreach (var considerInfoItem in considerInfo)
            {
                if (considerInfoItem.Value.CheckBoxFocused)
                {
                    considerInfoItem.Value.CheckBoxFocused = false;
                    ListViewItem item = this.GetListViewItem(no);

                    this.thinkInfoListView.Invalidate(item.Bounds);
                }
                no++;
            }
        }

        /// <summary>
        /// Raised only when a handler is attached. The other On methods below follow the same
        /// pattern.
        /// </summary>
        protected virtual void OnNotationChanged(NotationEventArgs e)
        {
            if (NotationChanged != null)
            {
                NotationChanged(this, e);
            }
        }

        void OnAddBookClick(EventArgs e)
        {
            if (AddBookClick != null)
            {
                AddBookClick(this, e);
            }
        }

        /// <summary>
        /// Returns false when no handler is attached.
        /// </summary>
        bool OnBookEnabledCheckEvent(EventArgs e)
        {
            bool rc = false;
            if (BookEnabledCheckEvent != null)
            {
                rc = BookEnabledCheckEvent(this, e);
            }
            return rc;
        }

        void OnToggleEnable(ConsiderEngineSettingsSelectEventArgs e)
        {
            if (ToggleEnable != null)
            {
                ToggleEnable(this, e);
            }
        }
        void OnToggleOwnBook(ConsiderEngineSettingsSelectEventArgs e)
        {
            if (ToggleOwnBook != null)
            {
                ToggleOwnBook(this, e);
            }
        }

        void OnToggleMate(ConsiderEngineSettingsSelectEventArgs e)
        {
            if (ToggleMate != null)
            {
                ToggleMate(this, e);
            }
        }

        void OnSelectMultiPv(SelectMultiPvEventArgs e)
        {
            if (SelectMultiPv != null)
            {
                SelectMultiPv(this, e);
            }
        }

        void OnDelete(ConsiderEngineSettingsSelectEventArgs e)
        {
            if (Delete != null)
            {
                Delete(this, e);
            }
        }

        /// <summary>
        /// Applies the EnableMakeMove state once the control has loaded.
        /// </summary>
        void ConsiderInfoControl_Load(object sender, EventArgs e)
        {
            makeMoveToolStripMenuItem.Visible = this.makeMoveToolStripMenuItem.Enabled = enableMakeMove;
        }

        /// <summary>
        /// Copies each selected line row as "*" plus the consider text and the line, one row per
        /// text line. Header rows and rows without a line are skipped. If nothing remains, the
        /// clipboard is left untouched; the true argument keeps the data after the program exits.
        /// </summary>
        void copyMenuItem_Click(object sender, EventArgs e)
        {
            if (thinkInfoListView.SelectedIndices.Count == 0) { return; }

            string str = string.Empty;

            foreach (ListViewItem item in thinkInfoListView.SelectedItems)
            {
                if(item.Tag.GetType() == typeof(int)) { continue; }
                ThinkInfoItem thinkInfoItem = ((MarkItem)item.Tag).Item;
                if (thinkInfoItem == null) { continue; }
                str += string.Format("*{0} {1}\n", Properties.Resources.Consider_Text, thinkInfoItem.ToString(moveStyle, rankStyle));
            }
            if (str != string.Empty)
            {
                Clipboard.SetDataObject(str, true);
            }
        }

        /// <summary>
        /// For each selected line row, registers the engine in the notation and appends a comment
        /// with the engine's number and the line to the current move. KEEP is raised before each
        /// edit, and COMMENT once at the end.
        /// </summary>
        void addCommentMenuItem_Click(object sender, EventArgs e)
        {
            if (thinkInfoListView.SelectedIndices.Count == 0) { return; }

            foreach (ListViewItem item in thinkInfoListView.SelectedItems)
            {
                if (item.Tag.GetType() == typeof(int)) { continue; }
                MarkItem markItem = (MarkItem)item.Tag;
                ThinkInfoItem thinkInfoItem = markItem.Item;
                if (thinkInfoItem == null) { continue; }

                this.OnNotationChanged(new NotationEventArgs(NotationEventId.KEEP));

                int no = SNotationUtility.AddEngine(notation, markItem.Info.EngineName);

                string str = string.Format("*{0} {1} {2}\n", Properties.Resources.Consider_Text, no, thinkInfoItem.ToString(moveStyle, rankStyle));
                notation.MoveCurrent.CommentAdd(str);
                // An eval becomes the move's score only while no score is set, so with several
                // rows selected the first eval wins.
                if (!notation.MoveCurrent.HasScore && thinkInfoItem.HasEval())
                {
                    notation.MoveCurrent.Score = thinkInfoItem.Eval;
                }
            }
            this.OnNotationChanged(new NotationEventArgs(NotationEventId.COMMENT));
        }

        /// <summary>
        /// KEEP is raised before the merge and OTHER after it, even when no branch was added.
        /// </summary>
        void addBranchMenuItem_Click(object sender, EventArgs e)
        {
            this.OnNotationChanged(new NotationEventArgs(NotationEventId.KEEP));
            AddBranch(MoveAddMode.ADD_MERGE);
            this.OnNotationChanged(new NotationEventArgs(NotationEventId.OTHER));
        }

        /// <summary>
        /// Only the first selected row is used. It needs a line, a position and at least one move
        /// before the board window opens.
        /// </summary>
        void jointBoardMenuItem_Click(object sender, EventArgs e)
        {
            if (thinkInfoListView.SelectedIndices.Count == 0) { return; }
            int idx = thinkInfoListView.SelectedIndices[0];
            if (thinkInfoListView.Items[idx].Tag.GetType() == typeof(int)) { return; }

            MarkItem markItem = (MarkItem)thinkInfoListView.Items[idx].Tag;

            ThinkInfoItem item = markItem.Item;
            if (markItem.Item != null && markItem.Info.Position != null && item.MoveDataList != null && item.MoveDataList.Count != 0)
            {
                JointBoardForm.Show(markItem.Info.Position, markItem.Info.Ponder, item.MoveDataList);
            }
        }

        /// <summary>
        /// Cancelling when nothing is selected is what lets Opened read SelectedIndices[0] without
        /// checking.
        /// </summary>
        void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            if(thinkInfoListView.SelectedIndices.Count == 0)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The first selected row decides the menu. A header row shows the engine setting items
        /// with their current state; a line row shows the record actions.
        /// </summary>
        void contextMenuStrip1_Opened(object sender, EventArgs e)
        {
            int idx = thinkInfoListView.SelectedIndices[0];
            if (thinkInfoListView.Items[idx].Tag.GetType() == typeof(int))
            {
                int no = (int)thinkInfoListView.Items[idx].Tag;
                selectNo = no;
                //検討エンジンの設定
                copyMenuItem.Visible = false;
                addCommentMenuItem.Visible = false;
                addBranchMenuItem.Visible = false;
                jointBoardMenuItem.Visible = false;
                bookAddToolStripMenuItem.Visible = false;
                makeMoveToolStripMenuItem.Visible = false;

                enableToolStripMenuItem.Visible = true;
                multipvNumToolStripMenuItem.Visible = true;
                bookToolStripMenuItem.Visible = true;
                mateToolStripMenuItem.Visible = true;
                deleteToolStripMenuItem.Visible = true;

                // ElementAt walks the dictionary in key order, so the header Tag, which is a
                // position, maps back to its entry.
                var enginInfo = considerInfo.Values.ElementAt(no);
                enableToolStripMenuItem.Checked = enginInfo.CheckBox;
                bookToolStripMenuItem.Checked = enginInfo.OwnBook;
                mateToolStripMenuItem.Checked = enginInfo.Mate;

                foreach(var item in multiPvToolStripMenuItems)
                {
                    item.Checked = false;
                }
                // A count outside 1 to 10 leaves every MultiPV item unchecked.
                if(enginInfo.MultiPvNum >= 1 && enginInfo.MultiPvNum <= 10)
                {
                    multiPvToolStripMenuItems[enginInfo.MultiPvNum - 1].Checked = true;
                }
            }
            else
            {
                copyMenuItem.Visible = true;
                addCommentMenuItem.Visible = true;
                addBranchMenuItem.Visible = true;
                jointBoardMenuItem.Visible = true;
                bookAddToolStripMenuItem.Visible = true;
                // The play-move item follows EnableMakeMove instead of always being shown.
                makeMoveToolStripMenuItem.Visible = enableMakeMove;

                enableToolStripMenuItem.Visible = false;
                multipvNumToolStripMenuItem.Visible = false;
                bookToolStripMenuItem.Visible = false;
                mateToolStripMenuItem.Visible = false;
                deleteToolStripMenuItem.Visible = false;

                if (this.OnBookEnabledCheckEvent(new EventArgs()))
                {
                    bookAddToolStripMenuItem.Enabled = true;
                }
                else
                {
                    bookAddToolStripMenuItem.Enabled = false;
                }
            }
        }

        /// <summary>
        /// A double click opens the same board window as the menu item.
        /// </summary>
        void thinkInfoListView_DoubleClick(object sender, EventArgs e)
        {
            this.jointBoardMenuItem_Click(sender, e);
        }

        void bookAddToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.OnAddBookClick(new EventArgs());
        }

        /// <summary>
        /// Plays the first selected line, or row 0 when nothing is selected. It acts only if the
        /// line's node, stepping back from a result node, is the current move. The ponder move is
        /// added first, then the line's first move, between KEEP and OTHER.
        /// </summary>
        void makeMoveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!enableMakeMove)
            {
                return;
            }
            int idx = 0;
            if (thinkInfoListView.SelectedIndices.Count != 0)
            {
                idx = thinkInfoListView.SelectedIndices[0];
            }
            // This guard covers an empty list when nothing is selected.
            if (idx < thinkInfoListView.Items.Count)
            {
                //headerは指し手が無いので先の処理は無視
                if (thinkInfoListView.Items[idx].Tag.GetType() == typeof(int)) { return; }

                MarkItem markItem = (MarkItem)thinkInfoListView.Items[idx].Tag;
                ThinkInfo info = markItem.Info;
                if (info == null) { return; }
                MoveNode notationNode = notation.FindMoveNode(info.MoveNode);

                if (notationNode != null && notationNode.MoveType.IsResult())
                {
                    notationNode = notationNode.Parent;
                }
                // If the current move is elsewhere in the record, nothing is played.
                if (notation.MoveCurrent.Equals(notationNode))
                {
                    this.OnNotationChanged(new NotationEventArgs(NotationEventId.KEEP));
                    ThinkInfoItem item = markItem.Item;
                    if(info.Ponder != null)
                    {
                        notation.AddMove(new MoveDataEx(info.Ponder));
                    }
                    if(item.MoveDataList != null && item.MoveDataList.Count != 0)
                    {
                        notation.AddMove(item.MoveDataList[0]);
                    }
                    this.OnNotationChanged(new NotationEventArgs(NotationEventId.OTHER));
                }
            }
        }

        void engineNamelabel_Click(object sender, EventArgs e)
        {
            if (EngineNameClick != null)
            {
                EngineNameClick(this, new EngineNameClickEventArgs(0));
            }
        }

        //共通ヘッダー部分は自身で描画
        void thinkInfoListView_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            // Header rows leave DrawDefault false, so nothing default is drawn and DrawSubItem
            // paints them. Line rows use the default drawing.
            if (e.Item.Tag.GetType() == typeof(int))
            {
            }
            else
            {
                e.DrawDefault = true;
            }
        }

        //共通ヘッダー部分は自身で描画
        void thinkInfoListView_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            if (e.Item.Tag.GetType() == typeof(int))
            {
                if (e.ColumnIndex == 0)
                {
                    int no = (int)e.Item.Tag;
                    var info = considerInfo.Values.ElementAt(no);

                    // The glyph is centered vertically: a row height of 17 and a glyph height of
                    // 13 give an offset of 2.
                    Size check_size = CheckBoxRenderer.GetGlyphSize(e.Graphics, System.Windows.Forms.VisualStyles.CheckBoxState.MixedNormal);
                    int offset = (e.Bounds.Height - check_size.Height) / 2;
                    CheckBoxRenderer.DrawCheckBox(e.Graphics,
                        new Point(e.Bounds.Left, e.Bounds.Top + offset),
                        e.Bounds,
                        string.Empty,
                        Font,
                        info.CheckBoxFocused,
                        (info.CheckBox) ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal : System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
                    //space between checkbox and string
                    Rectangle r = new Rectangle(check_size.Width, e.Bounds.Top, e.Bounds.Width - check_size.Width + thinkInfoListView.Columns[1].Width, e.Bounds.Height);

                    // The name starts after the glyph and its rectangle is widened by column 1's
                    // width. Long names run over the eval column, which is why column 1 draws
                    // nothing for header rows.
                    TextRenderer.DrawText(e.Graphics, e.Item.Text, Font, r, groupColor, TextFormatFlags.VerticalCenter);
                }
                else if (e.ColumnIndex == 1)
                {
                    //do nothing space between checkbox and string
                }
                else
                {
                    // The remaining columns, holding the pv summary, are drawn in the group color
                    // and vertically centered.
                    TextRenderer.DrawText(e.Graphics, e.SubItem.Text, Font, e.Bounds, groupColor, TextFormatFlags.VerticalCenter);
                }
            }
            else
            {
                e.DrawDefault = true;
            }
        }

        void thinkInfoListView_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            // Column headers keep the standard look.
            e.DrawDefault = true;
        }

        void thinkInfoListView_MouseDown(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Leaving the list removes hover focus, so no checkbox stays highlighted.
        /// </summary>
        void thinkInfoListView_MouseLeave(object sender, EventArgs e)
        {
            this.ClearCheckBoxFocus();
        }

        /// <summary>
        /// Tracks the mouse over a header row's first column, setting that entry's checkbox focus
        /// and repainting the row only when focus changes. Anywhere else, focus is cleared. Any
        /// exception from the hit test or the lookup is swallowed.
        /// </summary>
        void thinkInfoListView_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                ListViewHitTestInfo info = thinkInfoListView.HitTest(e.Location);
                if (info != null && info.Item != null)
                {
                    // An index of 0 is the first column, where the checkbox is drawn.
                    int subItemIdx = info.Item.SubItems.IndexOf(info.SubItem);

                    if (subItemIdx == 0)
                    {
                        if (info.Item.Tag.GetType() == typeof(int))
                        {
                            int no = (int)info.Item.Tag;
                            var considerInfoItem = considerInfo.Values.ElementAt(no);
                            if (!considerInfoItem.CheckBoxFocused)
                            {
                                considerInfoItem.CheckBoxFocused = true;
                                this.thinkInfoListView.Invalidate(info.Item.Bounds);
                            }
                        }
                        else
                        {
                            this.ClearCheckBoxFocus();
                        }
                    }
                    else
                    {
                        this.ClearCheckBoxFocus();
                    }
                }
            }
            catch { }
        }

        void thinkInfoListView_MouseUp(object sender, MouseEventArgs e)
        {
        }
        /// <summary>
        /// A left click anywhere in a header row's first column, not only on the glyph, flips that
        /// engine's enabled flag. It then repaints the cell and raises ToggleEnable, reporting
        /// position 1 as 0.
        /// </summary>
        void thinkInfoListView_MouseClick(object sender, MouseEventArgs e)
        {
            if(e.Button == MouseButtons.Left)
            {
                ListViewHitTestInfo info = thinkInfoListView.HitTest(e.Location);
                if(info != null && info.Item != null)
                {
                    int subItemIdx = info.Item.SubItems.IndexOf(info.SubItem);

                    if (subItemIdx == 0)
                    {
                        if (info.Item.Tag.GetType() == typeof(int))
                        {
                            int no = (int)info.Item.Tag;
                            var considerInfoItem = considerInfo.Values.ElementAt(no);
                            considerInfoItem.CheckBox = !considerInfoItem.CheckBox;

                            this.thinkInfoListView.Invalidate(info.SubItem.Bounds);

                            this.OnToggleEnable(new ConsiderEngineSettingsSelectEventArgs(no - 1));
                        }
                    }
                }

            }
        }

        /// <summary>
        /// The menu versions of the header toggles act on selectNo from the last menu open. Each
        /// flips the stored flag, so the next menu shows the new state, and raises its event with
        /// selectNo minus one.
        /// </summary>
        private void enableToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var considerInfoItem = considerInfo.Values.ElementAt(selectNo);
            considerInfoItem.CheckBox = !considerInfoItem.CheckBox;
            this.OnToggleEnable(new ConsiderEngineSettingsSelectEventArgs(selectNo - 1));
        }

        private void bookToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var considerInfoItem = considerInfo.Values.ElementAt(selectNo);
            considerInfoItem.OwnBook = !considerInfoItem.OwnBook;
            this.OnToggleOwnBook(new ConsiderEngineSettingsSelectEventArgs(selectNo - 1));
        }

        private void mateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var considerInfoItem = considerInfo.Values.ElementAt(selectNo);
            considerInfoItem.Mate = !considerInfoItem.Mate;
            this.OnToggleMate(new ConsiderEngineSettingsSelectEventArgs(selectNo - 1));
        }

        /// <summary>
        /// Shared by all ten MultiPV items. Tag holds the int count set in the constructor, so the
        /// third item sets 3.
        /// </summary>
        private void multipv1toolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            var considerInfoItem = considerInfo.Values.ElementAt(selectNo);
            considerInfoItem.MultiPvNum = (int)item.Tag;
            this.OnSelectMultiPv(new SelectMultiPvEventArgs(selectNo - 1, (int)item.Tag));
        }

        /// <summary>
        /// Only raises Delete; the entry itself is not removed here.
        /// </summary>
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.OnDelete(new ConsiderEngineSettingsSelectEventArgs(selectNo - 1));
        }

        /// <summary>
        /// Keeps the list at full width and fills the height below its top edge.
        /// </summary>
        void ConsiderInfoControl_Resize(object sender, EventArgs e)
        {
            thinkInfoListView.Width = this.ClientSize.Width;
            thinkInfoListView.Height = this.ClientSize.Height-thinkInfoListView.Top;
        }

        /// <summary>
        /// Applies the same sizing as Resize after a font change.
        /// </summary>
        void ConsiderInfoControl_FontChanged(object sender, EventArgs e)
        {
            thinkInfoListView.Width = this.ClientSize.Width;
            thinkInfoListView.Height = this.ClientSize.Height - thinkInfoListView.Top;
        }

        /// <summary>
        /// Links a line row to its data. Selected carries the selection across rebuilds, Info is
        /// the whole result with position, ponder, node and engine name, and Item is the single
        /// line. Placeholders from GetMarkLists keep Info and Item null until AddInfo fills them.
        /// </summary>
        public class MarkItem
        {
            public bool Selected;
            public ThinkInfo Info;
            public ThinkInfoItem Item;

            public MarkItem(bool selected, ThinkInfo info, ThinkInfoItem item)
            {
                Selected = selected;
                Info = info;
                Item = item;
            }
        }
    }
}
