/*
 * Lists every marked move of a notation and lets the user jump to one or rename it. Setting
 * Notation rebuilds the list by walking the move tree from MoveFirst through all branches, storing
 * each MoveNode in its item's Tag. The buttons read the node back from the selected row, change
 * the notation or the node, and raise MarkerEvent so the owner can refresh. The list stays empty
 * until Notation is set.
 */
using System;
using System.Windows.Forms;
using ShogiLib;

namespace ShogiGUI
{
    /// <summary>
    /// 棋譜のしおりの一覧。しおりの手への移動と名前の変更
    /// </summary>
    public partial class MarkerForm : Form
    {
        /// <summary>
        /// Kept so that Jump can make the chosen node the current move.
        /// </summary>
        private SNotation notation;

        /// <summary>
        /// 移動(Jump)と名前の変更(ChangeText)の通知
        /// </summary>
        public event EventHandler<MarkerEventArgs> MarkerEvent;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MarkerForm()
        {
            InitializeComponent();

            if (Settings.AppSettings.UseDialogFont)
            {
                FontUtils.FontChange(this, FontUtils.CreateFont(Settings.AppSettings.DialogFont, this.Font));
            }
        }

        /// <summary>
        /// しおりを一覧する棋譜
        /// </summary>
        public SNotation Notation
        {
            set
            {
                notation = value;
                listView1.Items.Clear();
                // Depth-first walk: each node is listed before its children, so the list follows
                // tree order.
                AddMarkers(notation.MoveFirst);
                if (listView1.Items.Count != 0)
                {
                    // The first row is preselected so Jump and Rename work without a click.
                    listView1.Items[0].Selected = true;
                }
            }
        }

        // 分岐を含めて木をたどり、しおりのある手を加える
        void AddMarkers(MoveNode node)
        {
            if (!string.IsNullOrEmpty(node.Marker))
            {
                // Number 0 is the starting position and is shown as the initial-position text. Any
                // other node shows its turn mark followed by the move in the configured styles.
                string move = node.Number == 0 ? MoveStringExtention.InitialPosition(Settings.AppSettings.MoveStyle)
                    : node.Turn.ToChar() + node.ToString(Settings.AppSettings.MoveStyle, Settings.AppSettings.RankStyle);
                ListViewItem item = new ListViewItem(new[] { node.Number.ToString(), move, node.Marker });
                item.Tag = node;
                listView1.Items.Add(item);
            }
            foreach (MoveNode child in node.Children)
            {
                AddMarkers(child);
            }
        }

        ListViewItem SelectedItem
        {
            get { return listView1.SelectedItems.Count != 0 ? listView1.SelectedItems[0] : null; }
        }

        void OnMarkerEvent(MarkerEventId id)
        {
            MarkerEvent?.Invoke(this, new MarkerEventArgs(id));
        }

        /// <summary>
        /// 選んだしおりの手へ移動
        /// </summary>
        void JumpButton_Click(object sender, EventArgs e)
        {
            // MarkerEvent is raised only if ChangeCurrent accepts the node.
            if (SelectedItem != null && notation.ChangeCurrent((MoveNode)SelectedItem.Tag))
            {
                OnMarkerEvent(MarkerEventId.Jump);
            }
        }

        /// <summary>
        /// 選んだしおりの名前を変える(空なら一覧から消す)
        /// </summary>
        void RenameButton_Click(object sender, EventArgs e)
        {
            ListViewItem item = SelectedItem;
            if (item == null)
            {
                return;
            }
            MoveNode node = (MoveNode)item.Tag;
            using (MarkerEditForm form = new MarkerEditForm())
            {
                form.MarkerText = node.Marker;
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    // A blank entry clears the marker and removes its row; MarkerEvent is raised
                    // in both cases.
                    node.Marker = form.MarkerText;
                    if (node.Marker == null)
                    {
                        listView1.Items.Remove(item);
                    }
                    else
                    {
                        // Subitem 2 is the marker column.
                        item.SubItems[2].Text = node.Marker;
                    }
                    OnMarkerEvent(MarkerEventId.ChangeText);
                }
            }
        }
    }
}
