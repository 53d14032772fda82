/*
 * Provides a numeric editor laid over one cell of a ListView for in-place editing. Show places it
 * on the given subitem and displays it. SetPosition moves it with the row and hides it when the
 * row is above the top visible item. Close hides it once. Digit keys and the Ctrl copy, paste,
 * undo and redo shortcuts are kept from being taken by dialog or command-key handling.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ShogiGUI
{
    public class ListViewNumericUpDown : NumericUpDown
    {
        private IContainer components;

        public ListViewNumericUpDown()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Guards finish so that Close hides the editor only once per Show; Show clears it.
        /// </summary>
        private bool finished;

        /// <summary>
        /// Left is the sum of the widths of the columns before the subitem; for example, widths 50
        /// and 80 with subitemIndex 2 give 130. Height is the cell's height minus 4, and Top is one
        /// pixel above the row.
        /// </summary>
        public void Show(ListView parent, ListViewItem item, int subitemIndex)
        {
            int x = 0;
            for (int j = 0; j < subitemIndex; j++)
            {
                x += parent.Columns[j].Width;
            }
            finished = false;

            int width = item.SubItems[subitemIndex].Bounds.Width;
            int height = item.SubItems[subitemIndex].Bounds.Height - 4;


            Parent = parent;
            Size = new Size(width, height);
            Left = x;
            Top = item.Position.Y - 1;
            Text = item.SubItems[subitemIndex].Text;

            Show();
            // Mono は表示し直した子を ListView 自身の項目領域の下に置くので、付け直して前に出す
            Parent = null;
            Parent = parent;
        }

        /// <summary>
        /// Repositions using the same column sum as Show. A row above the top visible item, or no
        /// top item at all, hides the editor.
        /// </summary>
        public void SetPosition(ListView parent, ListViewItem item, int subitemIndex)
        {
            int x = 0;
            for (int j = 0; j < subitemIndex; j++)
            {
                x += parent.Columns[j].Width;
            }
            Left = x;
            Top = item.Position.Y - 1;

            if (parent.TopItem == null || item.Index < parent.TopItem.Index)
            {
                Visible = false;
            }
            else
            {
                Visible = true;
            }
        }

        private void finish()
        {
            if (!finished)
            {
                finished = true;
                Hide();
            }
        }

        public void Close()
        {
            finish();
        }

        private void ListViewNumericUpDown_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void ListViewNumericUpDown_Leave(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Digits 1 to 9 on either keyboard return false without the base call, so they are not
        /// handled as dialog keys and continue to the control as typed input.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData >=Keys.NumPad1 && keyData <= Keys.NumPad9)
                {
                    return false;
                }

            if (keyData >= Keys.D1 && keyData <= Keys.D9)
            {
                return false;
            }

            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Returning false for Ctrl+C, Ctrl+V, Ctrl+Z and Ctrl+Y skips base command-key handling,
        /// such as form or menu shortcuts, so these keys reach the editor's own text handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == (Keys.C | Keys.Control))
                {
                    return false;
                }

                if (keyData == (Keys.V | Keys.Control))
                {
                    return false;
                }

                if (keyData == (Keys.Z | Keys.Control))
                {
                    return false;
                }

                if (keyData == (Keys.Y | Keys.Control))
                {
                    return false;
                }

            return base.ProcessCmdKey(ref msg, keyData);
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
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // ListViewNumericUpDown
            // 
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ListViewNumericUpDown_KeyDown);
            this.Leave += new System.EventHandler(this.ListViewNumericUpDown_Leave);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
