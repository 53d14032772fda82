/*
 * Owner-drawn combo box laid over a ListView cell for in-place choice. Show attaches it to the
 * ListView and sizes it to the subitem. SetPosition places it over the cell and hides it once its
 * row scrolls above the top. OnDrawItem paints the items.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ShogiGUI
{
    /// <summary>
    /// ListView のセルの上に置いて値を選ばせるコンボボックス (項目は自分で描く)
    /// </summary>
    public class ListViewComboBox : ComboBox
    {
        /// <summary>
        /// セルの上に表示する (SelectedIndex は変えない)
        /// </summary>
        public void Show(ListView parent, ListViewItem item, int subitemIndex)
        {
            Rectangle bounds = item.SubItems[subitemIndex].Bounds;
            Parent = parent;
            Width = bounds.Width;
            SetPosition(parent, item, subitemIndex);
            Show();
            // Mono は表示し直した子を ListView 自身の項目領域の下に置くので、付け直して前に出す
            Parent = null;
            Parent = parent;
        }

        /// <summary>
        /// セルの位置に合わせる。行が上に隠れていれば隠す
        /// </summary>
        public void SetPosition(ListView parent, ListViewItem item, int subitemIndex)
        {
            int x = 0;
            // The left edge is the sum of the widths of the columns before the subitem, e.g.
            // widths 40 and 120 with subitemIndex 2 give x = 160.
            for (int j = 0; j < subitemIndex; j++)
            {
                x += parent.Columns[j].Width;
            }
            Left = x;
            Top = item.Position.Y - 1;
            // Hidden when there is no top item or the row lies above it; rows below the visible
            // area are not hidden here.
            Visible = parent.TopItem != null && item.Index >= parent.TopItem.Index;
        }

        public void Close()
        {
            Hide();
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // WinForms passes index -1 when there is no item to draw, so nothing is painted.
            if (e.Index < 0)
            {
                return;
            }

            // 編集部分はコントロールの背景色 (選んだ値の色)、一覧は選択行だけ強調する
            bool edit = (e.State & DrawItemState.ComboBoxEdit) != 0;
            bool selected = !edit && (e.State & DrawItemState.Selected) != 0;
            Color back = edit ? BackColor : selected ? SystemColors.Highlight : SystemColors.Window;
            Color fore = selected ? SystemColors.HighlightText : ForeColor;
            using (var brush = new SolidBrush(back))
            {
                e.Graphics.FillRectangle(brush, e.Bounds);
            }
            TextRenderer.DrawText(e.Graphics, Items[e.Index].ToString(), e.Font, e.Bounds, fore,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
            e.DrawFocusRectangle();
            // The base call raises DrawItem for any subscribers after the box's own painting.
            base.OnDrawItem(e);
        }
    }
}
