/*
 * A ListView that raises ScrollEvent when it scrolls and Wheel when the mouse wheel turns, so
 * controls placed over its cells can move with it. Scrolling is noticed in two ways: through
 * scroll-bar messages in WndProc, and through a change of the top visible row seen while items are
 * drawn. One scroll can therefore raise ScrollEvent more than once.
 */
using System;
using System.Windows.Forms;

namespace ShogiGUI
{
    /// <summary>
    /// スクロールとマウスホイールを通知する ListView (セルの上に置いた編集コントロールを追従させる)
    /// </summary>
    public class ScrollListView : ListView
    {
        private const int WM_HSCROLL = 0x0114;
        private const int WM_VSCROLL = 0x0115;

        /// <summary>
        /// Index of the top visible row at the last draw. It starts at -1, the same value used when
        /// TopItem is null, so an empty list never raises ScrollEvent from OnDrawItem.
        /// </summary>
        private int topIndex = -1;

        /// <summary>
        /// スクロールした
        /// </summary>
        public event EventHandler ScrollEvent;

        /// <summary>
        /// マウスホイールが回された
        /// </summary>
        public event MouseEventHandler Wheel;

        protected override void WndProc(ref Message m)
        {
            // The base handles the message first, so ScrollEvent handlers already see the list in
            // its scrolled state.
            base.WndProc(ref m);
            if (m.Msg == WM_VSCROLL || m.Msg == WM_HSCROLL)
            {
                OnScrollEvent(EventArgs.Empty);
            }
        }

        /// <summary>
        /// 先頭に見えている行が変わっていればスクロールとして通知する
        /// (Mono の ListView はスクロールで WM_VSCROLL を送らない)
        /// </summary>
        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            base.OnDrawItem(e);
            int top = TopItem == null ? -1 : TopItem.Index;
            if (top != topIndex)
            {
                topIndex = top;
                OnScrollEvent(EventArgs.Empty);
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            Wheel?.Invoke(this, e);
        }

        protected virtual void OnScrollEvent(EventArgs e)
        {
            ScrollEvent?.Invoke(this, e);
        }
    }
}
