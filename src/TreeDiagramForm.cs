/*
 * Dockable window that draws the variation tree of the game's notation through TreeDiagramControl.
 * Clicking an item moves the current position to it. The right-click menu moves, merges or deletes
 * branches and toggles display options, and each toggle is saved to Settings.AppSettings. Every
 * edit raises NotationChanged with KEEP before it changes the tree and OTHER after, and then
 * rebuilds the diagram. Updates are skipped while the window is hidden, and the active flag forces
 * a full INIT rebuild when it is shown again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ShogiLib;

namespace ShogiGUI
{
    /// <summary>
    /// 変化ツリーウィンドウ.
    /// </summary>
    public partial class TreeDiagramForm : InfoFormBase
    {
        /// <summary>
        /// 変化ツリーコントロール.
        /// </summary>
        private TreeDiagramControl treeDiagramControl1;

        /// <summary>
        /// 対局データ
        /// </summary>
        private Game game;

        /// <summary>
        /// True while the window was visible at the last dock-state change, so a rebuild happens
        /// only on the change from hidden to shown.
        /// </summary>
        private bool active;

        /// <summary>
        /// 変化ツリー右クリックメニュー
		/// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenu;

        private System.Windows.Forms.ToolStripMenuItem highlightMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moveTopMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moveUpMenuItem;
        private System.Windows.Forms.ToolStripMenuItem delMenuItem;

        /// <summary>
        /// 変化ツリー右クリックメニュー[マージ]
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem mergeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem joinToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem styleMenuItem;

        public TreeDiagramForm()
		{
			InitializeComponent();
            InitializeFont();
        }

        /// <summary>
        /// Set-only. The value must not be null, since its Notation is read at once. The click and
        /// menu handlers use game.Notation, so this must be set before they run.
        /// </summary>
        public Game Game
        {
            set
            {
                game = value;
                treeDiagramControl1.Notation = game.Notation;
            }
        }

        public void UpdateNotation(NotationEventId op)
        {
            // Changes that arrive while the window is hidden are dropped here.
            // TreeDiagramForm_DockStateChanged makes up for them with an INIT update when the
            // window reappears.
            if (DockState == WeifenLuo.WinFormsUI.Docking.DockState.Unknown || DockState == WeifenLuo.WinFormsUI.Docking.DockState.Hidden) return;

            if (game != null)
            {
                treeDiagramControl1.UpdateNotation(op);
            }
            // The menu is closed so that it cannot act on an item from the tree as it was before
            // this change.
            contextMenu.Close();
        }

        public void UpdateOption()
        {
            treeDiagramControl1.MoveStyle = Settings.AppSettings.MoveStyle;
            treeDiagramControl1.RankStyle = Settings.AppSettings.RankStyle;
        }

        /// <summary>
		/// 棋譜が変更されたときのイベントデリゲート
		/// </summary>
		public event EventHandler<NotationEventArgs> NotationChanged;

		/// <summary>
		/// Raising the event with no subscribers does nothing.
		/// </summary>
		protected virtual void OnNotationChanged(NotationEventArgs e)
		{
			if (NotationChanged != null)
			{
				NotationChanged(this, e);
			}
		}

        /// <summary>
        /// フォームがロードされるときのイベントハンドラ
        /// </summary>
        private void TreeDiagramForm_Load(object sender, EventArgs e)
		{
            treeDiagramControl1.HighLight = Settings.AppSettings.TreeDiagramHighLight;
            treeDiagramControl1.DispJoin = Settings.AppSettings.TreeDiagramDispJoin;
            treeDiagramControl1.MoveStyle = Settings.AppSettings.MoveStyle;
            treeDiagramControl1.RankStyle = Settings.AppSettings.RankStyle;
            treeDiagramControl1.DispStyle = Settings.AppSettings.TreeDiagramDispNewStyle ? TreeDiagramControl.DisplayStyle.New : TreeDiagramControl.DisplayStyle.Old;
        }

        /// <summary>
        /// 変化ツリーでダブルクリックされたときのイベントハンドラ
        /// </summary>
        private void treeDiagramControl1_DoubleClick(object sender, EventArgs e)
		{
            // Cursor.Position is in screen coordinates, so it is converted to the control's client
            // space before the item lookup.
            Point p = treeDiagramControl1.PointToClient(Cursor.Position);
            TreeDiagramItem t = treeDiagramControl1.GetTreeDiagramItem(p.X, p.Y);
            if (t == null)
            {
                return;
            }

            // When the item reports Current, listeners get CHANGE_POSITION and the control only
            // repaints. Otherwise they get OTHER and the layout is rebuilt with UpdateDiagram.
            game.Notation.ChangeCurrent(t.MoveData);
            if (t.Current)
            {
                OnNotationChanged(new NotationEventArgs(NotationEventId.CHANGE_POSITION));
                treeDiagramControl1.Invalidate();
            }
            else
            {
                OnNotationChanged(new NotationEventArgs(NotationEventId.OTHER));
                treeDiagramControl1.UpdateDiagram();
            }
        }

        private void contextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Point p = treeDiagramControl1.PointToClient(Cursor.Position);
            // The item under the cursor is selected here, and the menu handlers act on SelectItem.
            treeDiagramControl1.Select(p.X, p.Y);
            TreeDiagramItem t = treeDiagramControl1.SelectItem;

            // Every edit entry starts disabled, so the root node (no parent) or empty space leaves
            // all four off.
            moveTopMenuItem.Enabled = false;
            moveUpMenuItem.Enabled = false;
            delMenuItem.Enabled = false;
            mergeMenuItem.Enabled = false;
            if (t != null)
            {
                MoveNode parent = t.MoveData.Parent;
                if (parent != null)
                {
                    // Moving is offered only when the node is not already the first child.
                    if (parent.Children[0] != t.MoveData)
                    {
                        moveTopMenuItem.Enabled = true;
                        moveUpMenuItem.Enabled = true;
                    }
                    // Merge is offered when an earlier sibling Equals this node. The scan stops
                    // when it reaches the node itself. With children [a, b, c] and c equal to a, c
                    // gets merge but a does not, because the loop breaks at once for a.
                    foreach (MoveNode node in parent.Children)
                    {
                        if (node == t.MoveData)
                            break;
                        if (t.MoveData.Equals(node))
                        {
                            mergeMenuItem.Enabled = true;
                            break;
                        }
                    }
                    delMenuItem.Enabled = true;
                }
            }
            highlightMenuItem.Checked = Settings.AppSettings.TreeDiagramHighLight;
            joinToolStripMenuItem.Checked = Settings.AppSettings.TreeDiagramDispJoin;
            styleMenuItem.Checked = Settings.AppSettings.TreeDiagramDispNewStyle;
        }

        private void highlightMenuItem_Click(object sender, EventArgs e)
        {
            Settings.AppSettings.TreeDiagramHighLight = !Settings.AppSettings.TreeDiagramHighLight;
            treeDiagramControl1.HighLight = Settings.AppSettings.TreeDiagramHighLight;
            // Clears the selection made while the menu was opening.
            treeDiagramControl1.SelectCancel();
        }

        private void moveTopMenuItem_Click(object sender, EventArgs e)
        {
            TreeDiagramItem t = treeDiagramControl1.SelectItem;
            if (t != null)
            {
                if (t.MoveData.Parent != null)
                {
                    int index = t.MoveData.Parent.GetChildIndex(t.MoveData);
                    // A first child (index 0) is left alone, but the selection is still cleared.
                    if (index >= 1)
                    {
                        OnNotationChanged(new NotationEventArgs(NotationEventId.KEEP));
                        t.MoveData.Parent.ChangeChildOrder(0, index);
                        OnNotationChanged(new NotationEventArgs(NotationEventId.OTHER));
                        treeDiagramControl1.UpdateDiagram();
                    }
                }
                treeDiagramControl1.SelectCancel();
            }
        }

        private void moveUpMenuItem_Click(object sender, EventArgs e)
        {
            TreeDiagramItem t = treeDiagramControl1.SelectItem;
            if (t != null)
            {
                if (t.MoveData.Parent != null)
                {
                    int index = t.MoveData.Parent.GetChildIndex(t.MoveData);
                    if (index >= 1)
                    {
                        OnNotationChanged(new NotationEventArgs(NotationEventId.KEEP));
                        // For index 2 this calls ChangeChildOrder(1, 2), which affects only the
                        // sibling just before the node.
                        t.MoveData.Parent.ChangeChildOrder(index - 1, index);
                        OnNotationChanged(new NotationEventArgs(NotationEventId.OTHER));
                        treeDiagramControl1.UpdateDiagram();
                    }
                }
                treeDiagramControl1.SelectCancel();
            }
        }

        private void mergeMenuItem_Click(object sender, EventArgs e)
        {
            TreeDiagramItem t = treeDiagramControl1.SelectItem;
            if (t != null)
            {
                MoveNode parent = t.MoveData.Parent;
                if (parent != null)
                {
                    int index0 = parent.GetChildIndex(t.MoveData);
                    int index1 = -1;
                    // Searches backward from the nearest earlier sibling, so it finds the closest
                    // match, while contextMenu_Opening scans forward. For children [a, x, a2, a3],
                    // all equal to a3 except x, index1 becomes 2. index1 stays -1 if no earlier
                    // sibling matches.
                    for (var i = index0 - 1; 0 <= i; i--)
                    {
                        if (parent.Children[i] == t.MoveData)
                            break;
                        if (t.MoveData.Equals(parent.Children[i]))
                        {
                            index1 = i;
                            break;
                        }
                    }
                    if (index0 >= 1 && index0 != index1)
                    {
                        OnNotationChanged(new NotationEventArgs(NotationEventId.KEEP));
                        game.Notation.Merge(parent, index1, index0);
                        OnNotationChanged(new NotationEventArgs(NotationEventId.OTHER));
                        treeDiagramControl1.UpdateDiagram();
                    }
                }
                treeDiagramControl1.SelectCancel();
            }
        }

        private void delMenuItem_Click(object sender, EventArgs e)
        {
            TreeDiagramItem t = treeDiagramControl1.SelectItem;
            if (t != null)
            {
                if (t.MoveData.Parent != null)
                {
                    // KEEP is raised before the Remove attempt. OTHER and the redraw follow only
                    // when Remove returns true.
                    OnNotationChanged(new NotationEventArgs(NotationEventId.KEEP));
                    if (game.Notation.Remove(t.MoveData))
                    {
                        OnNotationChanged(new NotationEventArgs(NotationEventId.OTHER));
                        treeDiagramControl1.UpdateDiagram();
                    }
                }
                treeDiagramControl1.SelectCancel();
            }
        }

        private void contextMenu_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            // When the menu closes because an item was clicked, the selection is left for that
            // item's handler. Any other close clears it here.
            if (e.CloseReason != ToolStripDropDownCloseReason.ItemClicked)
                treeDiagramControl1.SelectCancel();
        }

        private void treeDiagramControl1_MouseEnter(object sender, EventArgs e)
        {
            // && binds tighter than ||, so focus is taken when this window is activated, or when
            // it is docked rather than floating and the form that holds the DockPanel is the
            // active form.
            if (IsActivated || DockState != WeifenLuo.WinFormsUI.Docking.DockState.Float && Form.ActiveForm == DockPanel.FindForm())
            {
                treeDiagramControl1.Focus();
            }
        }

        private void treeDiagramControl1_Click(object sender, EventArgs e)
        {
            // A single click that is not a drag goes through the double-click handler, so one
            // click already moves to the item.
            if (!treeDiagramControl1.IsDragging)
            {
                treeDiagramControl1_DoubleClick(sender, e);
            }
        }

        private void joinToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Settings.AppSettings.TreeDiagramDispJoin = !Settings.AppSettings.TreeDiagramDispJoin;
            treeDiagramControl1.DispJoin = Settings.AppSettings.TreeDiagramDispJoin;
            treeDiagramControl1.SelectCancel();
        }

        private void TreeDiagramForm_DockStateChanged(object sender, EventArgs e)
        {
            // Unknown and Hidden count as not visible, the same test UpdateNotation uses.
            if (DockState == WeifenLuo.WinFormsUI.Docking.DockState.Unknown || DockState == WeifenLuo.WinFormsUI.Docking.DockState.Hidden)
            {
                active = false;
            }
            else
            {
                // INIT rebuilds the whole tree, which covers changes that UpdateNotation skipped
                // while the window was hidden.
                if (!active && game != null)
                {
                    treeDiagramControl1.UpdateNotation(NotationEventId.INIT);
                }
                active = true;
            }
        }

        private void StyleMenuItem_Click(object sender, EventArgs e)
        {
            Settings.AppSettings.TreeDiagramDispNewStyle = !Settings.AppSettings.TreeDiagramDispNewStyle;
            treeDiagramControl1.DispStyle = Settings.AppSettings.TreeDiagramDispNewStyle ? TreeDiagramControl.DisplayStyle.New : TreeDiagramControl.DisplayStyle.Old;
            // The check mark is updated directly as well as being refreshed the next time the menu
            // opens.
            styleMenuItem.Checked = Settings.AppSettings.TreeDiagramDispNewStyle;
        }
    }
}
