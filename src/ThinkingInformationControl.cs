/*
 * Shows an engine's analysis from the ThinkInfo objects passed to UpdateInfo. The header labels
 * show hash use, speed, nodes, depth, and the expected and searched moves. A ListView shows the
 * candidate lines, and each row's Tag holds the item's TransactionNo. The control caches the last
 * shown values and the top row's TransactionNo, so each call rewrites only what changed: it either
 * inserts one newest row at the top or rebuilds the whole list. Context-menu actions and
 * double-clicks are passed to the host as events, and StrFromSelectItem turns the selected rows
 * into text lines.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using ShogiLib;

namespace ShogiGUI
{
    public partial class ThinkingInformationControl : UserControl
    {
        /// <summary>
        /// Last values written to the header labels. UpdateInfo compares against these so a label
        /// is only rewritten when the engine reports a different value.
        /// </summary>
        private int nps;
        private int hash;
        private long nodes;
        private int depth;
        /// <summary>
        /// -1 means no selective depth was reported, and then the depth label shows the depth
        /// alone.
        /// </summary>
        private int selDepth = -1;
        /// <summary>
        /// Last info given to UpdateInfo, kept so a notation change can redraw it. It is null until
        /// the first call.
        /// </summary>
        private ThinkInfo thinkInfo;
        ShogiLib.MoveStyle moveStyle;
        ShogiLib.RankStyle rankStyle;

        public ThinkingInformationControl()
        {
            InitializeComponent();

            // DoubleBuffered is a protected member of Control, so it can only be switched on for
            // the ListView through reflection. The list is repainted on every analysis update.
            System.Reflection.PropertyInfo pi = listView1.GetType().GetProperty("DoubleBuffered",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            pi.SetValue(listView1, true, null);
        }


        public event ThinkInfoCopyEventHandler ThinkInfoCopy;
        public event ThinkInfoColumChangeEventHandler ColumnWidthChanged;
        public event EventHandler AddBranchClick;
        public event EventHandler JointBoardClick;
        public event EventHandler MergeBranchClick;
        public event EventHandler NameLabelhClick;
        public event EventHandler AddBookClick;
        public event MenuCheckEventHandler BookEnabledCheckEvent;

        /// <summary>
        /// 使用するエンジン名
        /// </summary>
        public string PlayerName
        {
            set { this.labelName.Text = value; }
        }
        
        /// <summary>
        /// 使用するスレッド数
        /// </summary>
        public string Threads
        {
            set { this.threadsLabel.Text = value; }
        }

        public ListView ListView
        {
            get { return this.listView1; }
        }

        public ThinkInfo ThinkInfo
        {
            get { return thinkInfo; }
        }

        public ShogiLib.MoveStyle MoveStyle
        {
            get { return moveStyle; }
            set 
            {
                if (moveStyle != value)
                {
                    moveStyle = value;
                    if (thinkInfo != null)
                    {
                        // The list is cleared first because otherwise IsUpdateInfoList would find
                        // the same top TransactionNo and skip the rows. With an empty list,
                        // UpdateInfo renders every row again in the new notation.
                        this.listView1.Items.Clear();
                        this.UpdateInfo(thinkInfo);
                    }
                }
            }
        }

        public ShogiLib.RankStyle RankStyle
        {
            get { return rankStyle; }
            set
            {
                if (rankStyle != value)
                {
                    rankStyle = value;
                    if (thinkInfo != null)
                    {
                        // Same redraw as for MoveStyle: clearing forces every row to be rebuilt
                        // with the new rank notation.
                        this.listView1.Items.Clear();
                        this.UpdateInfo(thinkInfo);
                    }
                }               
            }
        }

        /// <summary>
        /// The index follows the column order filled by UdpateInfoListItem: 0 rank, 1 time, 2
        /// depth, 3 nodes, 4 evaluation, 5 move line. An index outside 0 to 5 throws.
        /// </summary>
        public void ChangeColum(int index, int width)
        {
            listView1.Columns[index].Width = width;
        }

        public int GetColumnWidth(int index)
        {
            return listView1.Columns[index].Width;
        }

        /// <summary>
        /// Refreshes the header labels one by one, each only when its source differs from the
        /// cached value. It then updates the candidate list, either by rebuilding it or by
        /// inserting only the newest item at row 0.
        /// </summary>
        public void UpdateInfo(ThinkInfo info)
        {
            thinkInfo = info;

            //置換表
            if (hash != info.Hash)
            {
                hash = info.Hash;
                // Hash is in tenths of a percent, so 523 is shown as 52.3%.
                this.hashLabel.Text = string.Format("{0}.{1}%", hash / 10, hash % 10);
            }

            //NPS
            if (nps != info.Nps)
            {
                nps = info.Nps;
                this.npsLabel.Text = DispUtil.NpsToSting(nps);
            }

            //ノード数
            if (nodes != info.Nodes)
            {
                nodes = info.Nodes;
                // Group separators come from the current culture, so 1234567 shows as 1,234,567 in
                // English cultures.
                this.nodesLabel.Text = String.Format("{0:#,0}", nodes);
            }

            //深さ
            if (depth != info.Depth || selDepth != info.SelDepth)
            {
                // Both values are compared, so a change in the selective depth alone still
                // refreshes the label. Depth 12 with selDepth 20 shows as 12/20.
                depth = info.Depth;
                selDepth = info.SelDepth;
                if (selDepth == -1)
                {
                    depthLabel.Text = depth.ToString();
                }
                else
                {
                    depthLabel.Text = string.Format("{0}/{1}", depth, selDepth);
                }
                
            }
            //予想手
            if (info.Ponder != null)
            {
                // The text is rebuilt on every call but only assigned when it differs from the
                // label, which avoids needless repaints.
                string label = string.Empty;

                //手番の表、▲△
                if (info.Ponder.Turn == ShogiLib.PlayerColor.Black)
                {
                    label = "▲";
                }
                else
                {
                    label = "△";
                }

                //候補手
                label += ShogiLib.MoveStringExtention.ToString(info.Ponder, moveStyle, info.Position, rankStyle);

                //ラベルを更新する
                if (label != ponderLabel.Text)
                {
                    ponderLabel.Text = label;
                }
            }
            else
            {
                this.ponderLabel.Text = string.Empty;
            }

            //探索の中の局面
            if (info.Search != null)
            {
                string label = string.Empty;

                //手番の表、▲△
                if (info.Search.Turn == ShogiLib.PlayerColor.Black)
                {
                    label = "▲";
                }
                else
                {
                    label = "△";
                }

                if (info.Ponder != null)
                {
                    // The searched move comes after the expected move, so it is rendered against
                    // the result of Clone() with the ponder move played on it, not against
                    // info.Position itself.
                    ShogiLib.SPosition pos = (ShogiLib.SPosition)info.Position.Clone();
                    pos.Move(info.Ponder);

                    //候補手
                    label += ShogiLib.MoveStringExtention.ToString(info.Search, moveStyle, pos, rankStyle);
                }
                else
                {
                    //候補手
                    label += ShogiLib.MoveStringExtention.ToString(info.Search, moveStyle, info.Position, rankStyle);
                }

                //ラベルを更新する
                if (label != searchLabel.Text)
                {
                    this.searchLabel.Text = label;
                }
            }
            else
            {
                this.searchLabel.Text = string.Empty;
            }

            //候補手
            if (this.IsUpdateInfoList(info))
            {
                // BeginUpdate and EndUpdate hold back repainting until all rows are in place.
                this.listView1.BeginUpdate();

                // Row order matches info.Items, and index 0 is the newest entry. A full rebuild
                // appends every item in order, while the incremental case inserts only Items[0] at
                // the top.
                if (this.IsUpdateAll(info))
                {
                    this.listView1.Items.Clear();

                    for (int i = 0; i < info.Items.Count; i++)
                    {
                        this.UdpateInfoListItem(info.Items[i], true);
                    }
                }
                else
                {
                    if (info.Items.Count != 0)
                    {
                        this.UdpateInfoListItem(info.Items[0], false);
                    }
                }

                this.listView1.EndUpdate();
            }
        }

        /// <summary>
        /// Skips list work when both the list and info.Items are empty, or when the top row's Tag
        /// already equals info.Items[0].TransactionNo. Any other case needs an update, including an
        /// info that has become empty.
        /// </summary>
        private bool IsUpdateInfoList(ThinkInfo info)
        {
            bool result = true;

            if (listView1.Items.Count != 0 && info.Items.Count != 0)
            {
                //同じ手なら更新しない
                if ((int)listView1.Items[0].Tag == info.Items[0].TransactionNo)
                {
                    result = false;
                }
            }
            else if (listView1.Items.Count == 0 && info.Items.Count == 0)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Chooses a full rebuild unless info gained exactly one item at the front. Example: rows
        /// show tags 7, 6, 5 and info holds 8, 7, 6, 5; the counts differ by one and Items[1] is 7,
        /// so only row 8 is inserted. Info holding 9, 8, 7, 6, 5 or 8, 6, 5 rebuilds instead. A
        /// shrunken or empty info also rebuilds, which clears the list. An empty list gets a
        /// single-item info by insertion and a larger one by rebuild.
        /// </summary>
        private bool IsUpdateAll(ThinkInfo info)
        {
            bool result = false;
            if (info.Items.Count < listView1.Items.Count)
            {
                //要素数が小さくなったとき
                result = true;
            }
            else if (listView1.Items.Count != 0 && info.Items.Count > 1 && (int)listView1.Items[0].Tag != info.Items[1].TransactionNo)
            {
                //1個目の手のTransactionNoと違うとき
                result = true;
            }
            else if (listView1.Items.Count + 1 != info.Items.Count)
            {
                //要素数が2つ以上増えていた時
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Builds one row of exactly six cells in the order rank, time, depth, nodes, evaluation,
        /// moves, and stores TransactionNo in the row's Tag. Missing values become empty cells, so
        /// StrFromSelectItem can index SubItems 0 to 5 on every row. When add is true the row is
        /// appended; otherwise it goes to the top.
        /// </summary>
        private void UdpateInfoListItem(ThinkInfoItem item, bool add)
        {
            ListViewItem lwi;
            string multPv = string.Empty;
            if (item.HasMultiPv())
            {
                multPv = item.MultiPv.ToString();
            }
            
            if (add)
            {
                lwi = listView1.Items.Add(multPv);
            }
            else
            {
                lwi = listView1.Items.Insert(0, multPv);
            }

            //思考時間
            if (item.HasTime())
            {
                string str = string.Empty;
                // Time is in milliseconds and shown as mm:ss with tenths. For 125340, min is 2,
                // sec is 5 and msec is 340, giving 02:05.3. Minutes are not wrapped into hours, so
                // 3723000 shows as 62:03.0.
                int min = item.Time / (60 * 1000);
                int sec = (item.Time - min * 60 * 1000) / 1000;
                int msec = (item.Time - min * 60 * 1000) % 1000;
                str += string.Format("{0:00}:{1:00}.{2}", min, sec, msec / 100);

                lwi.SubItems.Add(str);
            }
            else
            {
                lwi.SubItems.Add(string.Empty);
            }

            //Transaction
            lwi.Tag = item.TransactionNo;

            //探索の深さ
            if (item.HasDepth() && item.HasSelDepth())
            {
                // SelDepth is shown only together with Depth. A selective depth without a main
                // depth gives an empty cell.
                lwi.SubItems.Add(string.Format("{0}/{1}", item.Depth, item.SelDepth));
            }
            else if(item.HasDepth())
            {
                lwi.SubItems.Add(string.Format("{0}", item.Depth));
            }
            else
            {
                lwi.SubItems.Add(string.Empty);
            }

            //ノード数
            if (item.HasNodes())
            {
                lwi.SubItems.Add(item.Nodes.ToString());
            }
            else
            {
                lwi.SubItems.Add(string.Empty);
            }

            //評価値
            if (item.HasEval())
            {
                // Evaluation wins over mate when both are present. A fail-high score gets ↑ and a
                // fail-low one gets ↓, then any EvalText is appended, so 120 with FAIL_HIGH starts
                // as 120↑.
                string evalStr = item.Eval.ToString();
                if (item.ScoreFlag == ThinkInfoScoreFlag.FAIL_HIGH)
                {
                    evalStr += "↑";
                }
                else if (item.ScoreFlag == ThinkInfoScoreFlag.FAIL_LOW)
                {
                    evalStr += "↓";
                }
                
                //指し手の数値データがあれば評価値につけて表示する
                if (!string.IsNullOrEmpty(item.EvalText))
                {
                    evalStr += item.EvalText;
                }
                
                lwi.SubItems.Add(evalStr);
            }
            else if (item.HasMate())
            {
                lwi.SubItems.Add(item.Mate.ToString());
            }
            else
            {
                lwi.SubItems.Add(string.Empty);
            }

            //指し手
            if (item.MoveDataList != null && item.MoveDataList.Count > 0)
            {
                // A row with no move data falls back to the engine's message text, so lines
                // without a move sequence still show something in the last column.
                string str = item.GetMoveString(moveStyle, rankStyle);
                lwi.SubItems.Add(str);
            }
            //メッセージ
            else if (!string.IsNullOrEmpty(item.Message))
            {
                lwi.SubItems.Add(item.Message);
            }
            else
            {
                lwi.SubItems.Add(string.Empty);
            }
        }


        /// <summary>
        /// Turns each selected row into one line of labelled fields in the order rank, time, depth,
        /// nodes, evaluation, moves, leaving out any field whose cell is empty. For example, a row
        /// with rank 1, time 00:03.2 and depth 12/20 begins 候補1 時間 00:03.2 深さ 12/20. It returns an
        /// empty list when nothing is selected.
        /// </summary>
        private List<string> StrFromSelectItem()
        {
            List<string> list = new List<string>();

            foreach (ListViewItem row in listView1.SelectedItems)
            {
                string str = string.Empty;

                if (!string.IsNullOrEmpty(row.SubItems[0].Text))
                {
                    str += "候補" + row.SubItems[0].Text + " ";
                }
                if (!string.IsNullOrEmpty(row.SubItems[1].Text))
                {
                    str += "時間 " + row.SubItems[1].Text;
                }
                if (!string.IsNullOrEmpty(row.SubItems[2].Text))
                {
                    str += " 深さ " + row.SubItems[2].Text;
                }
                if (!string.IsNullOrEmpty(row.SubItems[3].Text))
                {
                    str += " ノード数 " + row.SubItems[3].Text;
                }
                if (!string.IsNullOrEmpty(row.SubItems[4].Text))
                {
                    str += " 評価値 " + row.SubItems[4].Text;
                }
                if (!string.IsNullOrEmpty(row.SubItems[5].Text))
                {
                    str += " 読み筋 " + row.SubItems[5].Text;
                }

                list.Add(str);
            }

            return list;
        }

        #region Event

        private void OnColumnWidthChanged(ColumnWidthChangedEventArgs e)
        {
            if (ColumnWidthChanged != null)
            {
                // Reads the width from the column itself, which already holds the new width when
                // ColumnWidthChanged fires.
                ColumnWidthChanged(this, new ThinkInfoColumChangeEventArgs(e.ColumnIndex, listView1.Columns[e.ColumnIndex].Width));
            }
        }

        private void OnThinkInfoCopy(ThinkInfoCopyEventArgs e)
        {
            if (this.ThinkInfoCopy != null)
            {
                this.ThinkInfoCopy(this, e);
            }
        }

        private void OnAddBranchClick(EventArgs e)
        {
            if (this.AddBranchClick != null)
            {
                this.AddBranchClick(this, e);
            }
        }

        private void OnJointBoardClick(EventArgs e)
        {
            if (this.JointBoardClick != null)
            {
                this.JointBoardClick(this, e);
            }
        }

        private void OnMergeBranchClick(EventArgs e)
        {
            if (this.MergeBranchClick != null)
            {
                this.MergeBranchClick(this, e);
            }
        }

        private void OnNameLabelClick(EventArgs e)
        {
            if (this.NameLabelhClick != null)
            {
                this.NameLabelhClick(this, e);
            }
        }

        private bool OnBookEnabledCheckEvent(EventArgs e)
        {
            // With no subscriber the result stays false, so the book menu item is disabled.
            bool result = false;
            if (this.BookEnabledCheckEvent != null)
            {
                result = this.BookEnabledCheckEvent(this, e);
            }
            return result;
        }

        private void OnAddBookClick(EventArgs e)
        {
            if (this.AddBookClick != null)
            {
                this.AddBookClick(this, e);
            }
        }

        private void copyToCommentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            List<string> list = StrFromSelectItem();
            // Sends the lines together with the engine name currently shown in labelName.
            this.OnThinkInfoCopy(new ThinkInfoCopyEventArgs(this.labelName.Text, list));
        }

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            if (listView1.SelectedItems.Count == 0)
            {
                // Cancelling on an empty selection keeps the menu from opening, so its items
                // always act with at least one row selected.
                e.Cancel = true;
            }
        }

        private void contextMenuStrip1_Opened(object sender, EventArgs e)
        {
            if (this.OnBookEnabledCheckEvent(new EventArgs()))
            {
                this.bookAddToolStripMenuItem.Enabled = true;
            }
            else
            {
                this.bookAddToolStripMenuItem.Enabled = false;
            }
        }

        private void listView1_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            // Changes are only reported while the list has focus. Widths set from code through
            // ChangeColum while it is unfocused are therefore not reported back as if the user had
            // made them.
            if (listView1.Focused)
            {
                this.OnColumnWidthChanged(e);
            }
        }

        private void JointBoardMenuItem_Click(object sender, EventArgs e)
        {
            this.OnJointBoardClick(new EventArgs());
        }

        private void addBranchMenuItem_Click(object sender, EventArgs e)
        {
            this.OnAddBranchClick(new EventArgs());
        }

        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            List<string> list = StrFromSelectItem();
            string str = string.Empty;
            for (int i = 0; i < list.Count; i++)
            {
                str += list[i];
                str += "\n";
            }
            // Every line ends with \n. The true argument keeps the text on the clipboard after the
            // application exits.
            Clipboard.SetDataObject(str, true);
        }

        private void mergeBranchMenuItem_Click(object sender, EventArgs e)
        {
            this.OnMergeBranchClick(new EventArgs());
        }

        private void bookAddToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.OnAddBookClick(new EventArgs());
        }

        private void listView1_MouseEnter(object sender, EventArgs e)
        {
            // Re-raises the pointer entering the list as this control's own MouseEnter, since the
            // list fills most of the control.
            this.OnMouseEnter(e);
        }

        private void listView1_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking a row does the same as the JointBoard menu item.
            this.OnJointBoardClick(new EventArgs());
        }

        private void labelName_DoubleClick(object sender, EventArgs e)
        {
            this.OnNameLabelClick(new EventArgs());
        }

        #endregion

        private void ThinkingInformationControl_Resize(object sender, EventArgs e)
        {
            // The list is stretched to the full client width and from its Top down to the bottom
            // edge.
            this.listView1.Width = this.ClientSize.Width;
            this.listView1.Height = this.ClientSize.Height - this.listView1.Top;
        }

        private void ThinkingInformationControl_FontChanged(object sender, EventArgs e)
        {
            // With AutoScaleMode.Font, a font change can rescale the child controls, so the same
            // fill is recomputed.
            this.listView1.Width = this.ClientSize.Width;
            this.listView1.Height = this.ClientSize.Height - this.listView1.Top;
        }

    }

    /// <summary>
    /// Carries the engine name and one text line per selected row to ThinkInfoCopy subscribers.
    /// </summary>
    public class ThinkInfoCopyEventArgs : EventArgs
    {
        public string PlayerName { get; set; }
        public List<string> StrList;

        public ThinkInfoCopyEventArgs(string name, List<string> strList) : base()
        {
            this.PlayerName = name;
            this.StrList = strList;
        }
    }

    /// <summary>
    /// Carries a column index and that column's new width to ColumnWidthChanged subscribers.
    /// </summary>
    public class ThinkInfoColumChangeEventArgs : EventArgs
    {
        public int Width;
        public int Index;
        public ThinkInfoColumChangeEventArgs(int index, int width) : base()
        {
            this.Index = index;
            this.Width = width;
        }
    }
}
