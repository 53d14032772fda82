/*
 * Shows the engine evaluations stored for one opening-book position in a list and lets the user
 * reorder or delete them. The model is a book position state whose Evals list is mirrored row for
 * row by the list view, so row i always shows Evals[i]. The owner pushes new state through the
 * BookState setter, and this class rebuilds the rows from it. Each delete or move edits the model
 * list and the rows at the same index, then raises BookChanged so the owner can persist the book.
 * Column widths are restored when the form is shown and written back by StoreSettings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ShogiLib;

namespace ShogiGUI
{
    public class BookEvalForm : InfoFormBase
    {
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader evalColumnHeader;
        private System.Windows.Forms.ColumnHeader depthColumnHeader;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem delToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem firstToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem upToolStripMenuItem;
        private System.Windows.Forms.ColumnHeader engineNameColumnHeader;
        private System.Windows.Forms.ColumnHeader variationColumnHeader;
        /// <summary>
        /// 必須のデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Set only in the Shown handler, after the saved widths are applied; it stops
        /// StoreSettings from saving designer default widths if the form was never shown.
        /// </summary>
        private bool loaded;

        private SBook book;

        /// <summary>
        /// 定跡局面情報
        /// </summary>
        private SBookState bookState;

        /// <summary>
        /// Raised after each delete, move-up or move-to-top, with empty arguments, once the model
        /// list has already been changed.
        /// </summary>
        public event BookEventHandler BookChanged;

        /// <summary>
        /// モデルのBookを設定する
        /// </summary>
        public SBook Book
        {
            // A non-null book is only stored and does not refresh the list; a null book also
            // clears the position state, which empties the list through the BookState setter.
            set
            {
                this.book = value;
                if (this.book == null)
                {
                    this.BookState = null;
                }
            }
        }

        /// <summary>
        /// モデルのBookStateを設定する
        /// </summary>
        public SBookState BookState
        {
            set
            {
                this.bookState = value;
                // Passing Other always takes the default branch, so any non-null state rebuilds
                // the rows, and null clears them.
                this.UpdateBook(BookEventId.Other);
            }
        }

        private ShogiLib.MoveStyle moveStyle;
        public ShogiLib.MoveStyle MoveStyle
        {
            get
            {
                return this.moveStyle;
            }
            set
            {
                // Refreshes only on a real change, because the evaluation text in the first column
                // depends on the move style.
                if (this.moveStyle != value)
                {
                    this.moveStyle = value;
                    this.UpdaeInfo();
                }
            }
        }

        public Game Game;

        /// <summary>
        /// Reflection turns on the list view's non-public DoubleBuffered property to reduce flicker
        /// when all rows are cleared and re-added.
        /// </summary>
        public BookEvalForm()
        {
            //
            // Windows フォーム デザイナ サポートに必要です。
            //
            this.InitializeComponent();

            //リストビューのダブルバッファリング
            this.listView1.GetType().GetProperty("DoubleBuffered",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(
                this.listView1, true, null);

            //フォント設定
            this.InitializeFont();
        }

        /// <summary>
        /// 表示を更新する
        /// </summary>
        /// <param name="id"></param>
        public void UpdateBook(BookEventId id)
        {
            if (this.bookState != null)
            {
                switch (id)
                {
                    // Comment changes leave the rows alone because no column shows a comment.
                    case BookEventId.Comment:
                        {
                            break;
                        }
                    default:
                        {
                            this.UpdaeInfo();
                            break;
                        }
                }
            }
            else
            {
                // Cleared here because UpdaeInfo returns early on null state and would leave stale
                // rows.
                this.listView1.Items.Clear();
            }
        }

        public void UpdaeInfo()
        {
            if (this.bookState == null) return;

            // Rebuilds every row in Evals order; the delete and move handlers depend on this
            // row-to-index match.
            this.listView1.Items.Clear();
            foreach (SBookEval eval in this.bookState.Evals)
            {
                System.Windows.Forms.ListViewItem lvi;
                string EvalString = ShogiLib.MoveStringExtention.ToEvalString(eval.EvalutionValue, this.moveStyle);
                lvi = this.listView1.Items.Add(EvalString);
                // Depth and selective depth share one column, for example depth 12 and seldepth 20
                // show as "12/20".
                lvi.SubItems.Add(string.Format("{0}/{1}", eval.Depth, eval.SelDepth));
                lvi.SubItems.Add(eval.EngineName);
                lvi.SubItems.Add(eval.Variation);
            }
        }

        public void StoreSettings()
        {
            // The variation column is not saved; it is sized to its header on every show.
            if (loaded)
            {
                Settings.AppSettings.BookEvalFormColumnWidth[0] = this.evalColumnHeader.Width;
                Settings.AppSettings.BookEvalFormColumnWidth[1] = this.depthColumnHeader.Width;
                Settings.AppSettings.BookEvalFormColumnWidth[2] = this.engineNameColumnHeader.Width;
            }
        }

        protected virtual void OnBookChanged(BookEventArgs e)
        {
            if (this.BookChanged != null)
            {
                this.BookChanged(this, e);
            }
        }

        private void BookEvalForm_Load(object sender, System.EventArgs e)
        {
            // Sets the field directly, bypassing the setter, so loading causes no refresh.
            this.moveStyle = Settings.AppSettings.MoveStyle;
        }

        private void BookEvalForm_Shown(object sender, System.EventArgs e)
        {
            this.loaded = true;
            this.evalColumnHeader.Width = Settings.AppSettings.BookEvalFormColumnWidth[0];
            this.depthColumnHeader.Width = Settings.AppSettings.BookEvalFormColumnWidth[1];
            this.engineNameColumnHeader.Width = Settings.AppSettings.BookEvalFormColumnWidth[2];
            this.variationColumnHeader.AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
        }

        private void listView1_MouseEnter(object sender, System.EventArgs e)
        {
            // Takes focus on hover only when this form is active, or when it is docked and the
            // window hosting the dock panel is the active form, so hovering does not pull focus
            // from another window.
            if (this.IsActivated || (this.DockState != WeifenLuo.WinFormsUI.Docking.DockState.Float && ActiveForm == this.DockPanel.FindForm()))
            {
                this.listView1.Focus();
            }
        }

        private void delToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.bookState == null) return;

            if (this.listView1.SelectedIndices.Count == 0) return;
            int index = this.listView1.SelectedIndices[0];
            // Guards against a selected row that has no matching entry in the model list.
            if (index >= this.bookState.Evals.Count) return;

            // Removing the same index from the model and from the rows keeps the two aligned
            // without a full rebuild.
            this.bookState.Evals.RemoveAt(index);
            this.listView1.Items.RemoveAt(index);
            this.OnBookChanged(new BookEventArgs());
        }

        private void firstToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.bookState == null) return;

            if (this.listView1.SelectedIndices.Count == 0) return;
            int index = this.listView1.SelectedIndices[0];
            if (index >= this.bookState.Evals.Count) return;

            // For a selection at index 2, the entry is removed and reinserted at 0, so entries 0
            // and 1 shift to 1 and 2; the ListViewItem is moved the same way.
            SBookEval eval = this.bookState.Evals[index];
            this.bookState.Evals.RemoveAt(index);
            this.bookState.Evals.Insert(0, eval);

            ListViewItem lvi = this.listView1.Items[index];
            this.listView1.Items.RemoveAt(index);
            this.listView1.Items.Insert(0, lvi);

            this.OnBookChanged(new BookEventArgs());
        }

        private void upToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.bookState == null) return;

            if (this.listView1.SelectedIndices.Count == 0) return;
            int index = this.listView1.SelectedIndices[0];
            // Index 0 cannot move up. For index 3, the entry is reinserted at index 2, swapping it
            // with the entry above.
            if (index >= this.bookState.Evals.Count || index == 0) return;

            SBookEval eval = this.bookState.Evals[index];
            this.bookState.Evals.RemoveAt(index);
            this.bookState.Evals.Insert(index - 1, eval);

            ListViewItem lvi = this.listView1.Items[index];
            this.listView1.Items.RemoveAt(index);
            this.listView1.Items.Insert(index - 1, lvi);

            this.OnBookChanged(new BookEventArgs());
        }

        private void listView1_DoubleClick(object sender, EventArgs e)
        {
            if (this.bookState == null) return;
            if (this.listView1.SelectedIndices.Count == 0) return;
            int index = this.listView1.SelectedIndices[0];
            if (index >= this.bookState.Evals.Count) return;

            // Shows the variation starting from the current game position, not from the book
            // position itself.
            JointBoardForm.Show(this.Game.Notation.Position, this.bookState.Evals[index].Variation);
        }

        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // Cancels the menu when nothing is selected or there is no state, so the click
            // handlers are not offered.
            if (this.bookState == null || this.listView1.SelectedIndices.Count == 0)
            {
                e.Cancel = true; return;
            }

            // Only the first row is blocked. Delete stays enabled, and any other row may move up
            // or to the top.
            if (this.listView1.SelectedIndices[0] == 0)
            {
                this.firstToolStripMenuItem.Enabled = false;
                this.upToolStripMenuItem.Enabled = false;
            }
            else
            {
                this.firstToolStripMenuItem.Enabled = true;
                this.upToolStripMenuItem.Enabled = true;
            }
        }

        /// <summary>
        /// 使用しているリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only managed components are released, and only when called from Dispose rather than
            // from a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BookEvalForm));
            this.listView1 = new System.Windows.Forms.ListView();
            this.evalColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.depthColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.engineNameColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.variationColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.firstToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.upToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.delToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.evalColumnHeader,
            this.depthColumnHeader,
            this.engineNameColumnHeader,
            this.variationColumnHeader});
            this.listView1.ContextMenuStrip = this.contextMenuStrip;
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.FullRowSelect = true;
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.ShowItemToolTips = true;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.DoubleClick += new System.EventHandler(this.listView1_DoubleClick);
            this.listView1.MouseEnter += new System.EventHandler(this.listView1_MouseEnter);
            // 
            // evalColumnHeader
            // 
            resources.ApplyResources(this.evalColumnHeader, "evalColumnHeader");
            // 
            // depthColumnHeader
            // 
            resources.ApplyResources(this.depthColumnHeader, "depthColumnHeader");
            // 
            // engineNameColumnHeader
            // 
            resources.ApplyResources(this.engineNameColumnHeader, "engineNameColumnHeader");
            // 
            // variationColumnHeader
            // 
            resources.ApplyResources(this.variationColumnHeader, "variationColumnHeader");
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.firstToolStripMenuItem,
            this.upToolStripMenuItem,
            this.delToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // firstToolStripMenuItem
            // 
            this.firstToolStripMenuItem.Name = "firstToolStripMenuItem";
            resources.ApplyResources(this.firstToolStripMenuItem, "firstToolStripMenuItem");
            this.firstToolStripMenuItem.Click += new System.EventHandler(this.firstToolStripMenuItem_Click);
            // 
            // upToolStripMenuItem
            // 
            this.upToolStripMenuItem.Name = "upToolStripMenuItem";
            resources.ApplyResources(this.upToolStripMenuItem, "upToolStripMenuItem");
            this.upToolStripMenuItem.Click += new System.EventHandler(this.upToolStripMenuItem_Click);
            // 
            // delToolStripMenuItem
            // 
            this.delToolStripMenuItem.Name = "delToolStripMenuItem";
            resources.ApplyResources(this.delToolStripMenuItem, "delToolStripMenuItem");
            this.delToolStripMenuItem.Click += new System.EventHandler(this.delToolStripMenuItem_Click);
            // 
            // BookEvalForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.listView1);
            this.Name = "BookEvalForm";
            this.Load += new System.EventHandler(this.BookEvalForm_Load);
            this.Shown += new System.EventHandler(this.BookEvalForm_Shown);
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }

    /// <summary>
    /// Carries a row index, fixed when the object is created.
    /// </summary>
    public class ListViewDoubleClickEventArgs : EventArgs
    {
        public int Index;

        public ListViewDoubleClickEventArgs(int index)
        {
            this.Index = index;
        }
    }
}
