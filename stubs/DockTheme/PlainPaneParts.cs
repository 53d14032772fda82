// Stand-in for DockPanelSuite's theme packages (not served): plain drawing with system colours, no art.
// This file: the tab strip of a pane, the tool-window caption and its buttons, the auto-hide tab strip, and the mouse drag that moves panes.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace ShogiGUI.DockTheme
{
    /// <summary>
    /// ペインのタブ (クリックで切替、× で閉じる、ドラッグで移動)
    /// </summary>
    internal class PlainDockPaneStrip : DockPaneStripBase
    {
        private const int Pad = 6;
        private const int CloseSize = 9;
        private readonly PlainDrag drag = new PlainDrag();

        public PlainDockPaneStrip(DockPane pane)
            : base(pane)
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        protected override int MeasureHeight()
        {
            return Font.Height + 8;
        }

        /// <summary>
        /// Empty in this stub, so nothing scrolls. The stock DockPanelSuite themes shift the shown
        /// document tabs here so the given content's tab comes into view. Here TabRect instead
        /// narrows each tab to at most Width / Tabs.Count so the tabs stay within the strip.
        /// </summary>
        protected override void EnsureTabVisible(IDockContent content)
        {
        }

        protected override int HitTest(Point point)
        {
            for (int i = 0; i < Tabs.Count; i++)
            {
                if (TabRect(i).Contains(point))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// This stub always returns the whole pane's screen rectangle, whatever the index. The
        /// stock DockPanelSuite themes also add the tab's own shape to this outline.
        /// </summary>
        public override GraphicsPath GetOutline(int index)
        {
            GraphicsPath path = new GraphicsPath();
            path.AddRectangle(DockPane.RectangleToScreen(DockPane.DisplayingRectangle));
            return path;
        }

        protected override Rectangle GetTabBounds(Tab tab)
        {
            return TabRect(Tabs.IndexOf(tab));
        }

        protected override void OnRefreshChanges()
        {
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            drag.Arm(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            IDockContent content = DockPane.ActiveContent;
            if (drag.Moved(e) && content != null && content.DockHandler.AllowEndUserDocking && DockPane.AllowDockDragAndDrop)
            {
                PlainDrag.Begin(DockPane.DockPanel, (IDockDragSource)content.DockHandler);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            drag.Disarm();
            int index = HitTest(e.Location);
            if (e.Button == MouseButtons.Left && index >= 0 && CanClose(index) && CloseRect(index).Contains(e.Location))
            {
                TryCloseTab(index);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(SystemColors.Control);
            g.DrawLine(SystemPens.ControlDark, 0, Height - 1, Width, Height - 1);
            for (int i = 0; i < Tabs.Count; i++)
            {
                Rectangle r = TabRect(i);
                bool active = Tabs[i].Content == DockPane.ActiveContent;
                g.FillRectangle(active ? (DockPane.IsActivated ? SystemBrushes.Window : SystemBrushes.ControlLightLight) : SystemBrushes.Control, r);
                g.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
                Rectangle text = new Rectangle(r.X + Pad, r.Y, r.Width - Pad * 2 - (CanClose(i) ? CloseSize + 4 : 0), r.Height);
                TextRenderer.DrawText(g, Tabs[i].Content.DockHandler.TabText, Font, text, SystemColors.ControlText,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix);
                if (CanClose(i))
                {
                    PlainGlyph.Cross(g, CloseRect(i), SystemPens.ControlText);
                }
            }
        }

        private bool CanClose(int index)
        {
            return Tabs[index].Content.DockHandler.CloseButton && Tabs[index].Content.DockHandler.CloseButtonVisible;
        }

        private Rectangle TabRect(int index)
        {
            int x = 0;
            int fit = Tabs.Count > 0 ? Width / Tabs.Count : Width;
            for (int i = 0; i < Tabs.Count; i++)
            {
                int w = TextRenderer.MeasureText(Tabs[i].Content.DockHandler.TabText ?? "", Font).Width + Pad * 2 + (CanClose(i) ? CloseSize + 4 : 0);
                w = System.Math.Min(w, fit);
                if (i == index)
                {
                    return new Rectangle(x, 1, w, Height - 2);
                }
                x += w;
            }
            return Rectangle.Empty;
        }

        private Rectangle CloseRect(int index)
        {
            Rectangle r = TabRect(index);
            return new Rectangle(r.Right - Pad - CloseSize, r.Y + (r.Height - CloseSize) / 2, CloseSize, CloseSize);
        }
    }

    /// <summary>
    /// ツールウィンドウの見出し (題名、閉じる・自動非表示ボタン、ドラッグで移動)
    /// </summary>
    internal class PlainDockPaneCaption : DockPaneCaptionBase
    {
        private readonly PlainGlyphButton closeButton = new PlainGlyphButton(false);
        private readonly PlainGlyphButton hideButton = new PlainGlyphButton(true);
        private readonly PlainDrag drag = new PlainDrag();

        public PlainDockPaneCaption(DockPane pane)
            : base(pane)
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            closeButton.Click += (s, e) => DockPane.CloseActiveContent();
            hideButton.Click += (s, e) =>
            {
                DockPane.DockState = DockHelper.ToggleAutoHideState(DockPane.DockState);
                if (DockHelper.IsDockStateAutoHide(DockPane.DockState))
                {
                    DockPane.DockPanel.ActiveAutoHideContent = null;
                    DockPane.NestedDockingStatus.NestedPanes.SwitchPaneWithFirstChild(DockPane);
                }
            };
            Controls.Add(closeButton);
            Controls.Add(hideButton);
        }

        protected override int MeasureHeight()
        {
            return Font.Height + 6;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            drag.Arm(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (drag.Moved(e) && DockPane.AllowDockDragAndDrop && DockPane.ActiveContent != null && (!DockPane.IsAutoHide || CanDragAutoHide))
            {
                PlainDrag.Begin(DockPane.DockPanel, DockPane);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            drag.Disarm();
        }

        protected override void OnRefreshChanges()
        {
            IDockContent content = DockPane.ActiveContent;
            closeButton.Visible = content != null && content.DockHandler.CloseButtonVisible;
            closeButton.Enabled = content != null && content.DockHandler.CloseButton;
            hideButton.Visible = !DockPane.IsFloat && DockPane.IsDockStateValid(DockHelper.ToggleAutoHideState(DockPane.DockState));
            hideButton.Pinned = !DockPane.IsAutoHide;
            PerformLayout();
            Invalidate();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            int size = Height - 4;
            int x = Width - 2;
            foreach (PlainGlyphButton b in new[] { closeButton, hideButton })
            {
                if (b.Visible)
                {
                    x -= size;
                    b.Bounds = new Rectangle(x, 2, size, size);
                }
            }
            base.OnLayout(levent);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            bool active = DockPane.IsActivated;
            e.Graphics.Clear(active ? SystemColors.ActiveCaption : SystemColors.InactiveCaption);
            Rectangle text = new Rectangle(4, 0, Width - 8 - (closeButton.Visible ? Height : 0) - (hideButton.Visible ? Height : 0), Height);
            TextRenderer.DrawText(e.Graphics, DockPane.CaptionText, Font, text, active ? SystemColors.ActiveCaptionText : SystemColors.InactiveCaptionText,
                TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix);
        }
    }

    /// <summary>
    /// 見出しの小さなボタン (× または ピン)
    /// </summary>
    internal class PlainGlyphButton : Control
    {
        private readonly bool pin;
        private bool hot;
        private bool pinned = true;

        public PlainGlyphButton(bool pin)
        {
            this.pin = pin;
            SetStyle(ControlStyles.Selectable, false);
        }

        public bool Pinned
        {
            get { return pinned; }
            set { pinned = value; Invalidate(); }
        }

        protected override void OnMouseEnter(System.EventArgs e)
        {
            hot = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            hot = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            if (hot && Enabled)
            {
                g.FillRectangle(SystemBrushes.ControlLightLight, ClientRectangle);
                g.DrawRectangle(SystemPens.ControlDark, 0, 0, Width - 1, Height - 1);
            }
            Rectangle r = Rectangle.Inflate(ClientRectangle, -4, -4);
            Pen pen = Enabled ? SystemPens.ControlText : SystemPens.GrayText;
            if (!pin)
            {
                PlainGlyph.Cross(g, r, pen);
            }
            else if (pinned)
            {
                // 縦のピン: 頭の四角と針
                g.DrawRectangle(pen, r.X + r.Width / 4, r.Y, r.Width / 2, r.Height / 2);
                g.DrawLine(pen, r.X, r.Y + r.Height / 2, r.Right, r.Y + r.Height / 2);
                g.DrawLine(pen, r.X + r.Width / 2, r.Y + r.Height / 2, r.X + r.Width / 2, r.Bottom);
            }
            else
            {
                // 横に倒したピン
                g.DrawRectangle(pen, r.X + r.Width / 2, r.Y + r.Height / 4, r.Width / 2, r.Height / 2);
                g.DrawLine(pen, r.X + r.Width / 2, r.Y, r.X + r.Width / 2, r.Bottom);
                g.DrawLine(pen, r.X, r.Y + r.Height / 2, r.X + r.Width / 2, r.Y + r.Height / 2);
            }
        }
    }

    /// <summary>
    /// マウスのドラッグでペインや内容を動かす。DockPanelSuite 3.1 は Mono 上では
    /// AllowEndUserDocking を常に false にして自分では始めないので、公開の DockDragHandler で始める。
    /// </summary>
    internal class PlainDrag
    {
        private static readonly bool OnMono = System.Type.GetType("Mono.Runtime") != null;
        private Point start;
        private bool armed;

        /// <summary>
        /// ドラッグ中の DockPanel と動かしているもの (自前で始めたときだけ)
        /// </summary>
        public static DockPanel Panel { get; private set; }
        public static IDockDragSource Source { get; private set; }

        public void Arm(MouseEventArgs e)
        {
            start = e.Location;
            armed = OnMono && e.Button == MouseButtons.Left;
        }

        public void Disarm()
        {
            armed = false;
        }

        public bool Moved(MouseEventArgs e)
        {
            Size d = SystemInformation.DragSize;
            if (!armed || e.Button != MouseButtons.Left || (System.Math.Abs(e.X - start.X) <= d.Width / 2 && System.Math.Abs(e.Y - start.Y) <= d.Height / 2))
            {
                return false;
            }
            armed = false;
            return true;
        }

        public static void Begin(DockPanel panel, IDockDragSource source)
        {
            Panel = panel;
            Source = source;
            new DockPanel.DockDragHandler(panel).BeginDrag(source);
        }

        public static void End()
        {
            Panel = null;
            Source = null;
        }

        /// <summary>
        /// マウスの下にある、タブとして入れられるペイン (見出しかタブの帯の上のとき)。
        /// Mono では DockHelper.PaneAtPoint が常に null を返すので、ここで探す。
        /// </summary>
        public static DockPane PaneAtMouse()
        {
            Point pt = Control.MousePosition;
            if (Source == null)
            {
                return null;
            }
            foreach (DockPane pane in Panel.Panes)
            {
                foreach (Control c in pane.Controls)
                {
                    if ((c is PlainDockPaneCaption || c is PlainDockPaneStrip) && c.Visible && c.RectangleToScreen(c.ClientRectangle).Contains(pt)
                        && Source.CanDockTo(pane) && Source.IsDockStateValid(pane.DockState))
                    {
                        return pane;
                    }
                }
            }
            return null;
        }
    }

    /// <summary>
    /// 描画の小物
    /// </summary>
    internal static class PlainGlyph
    {
        public static void Cross(Graphics g, Rectangle r, Pen pen)
        {
            g.DrawLine(pen, r.Left, r.Top, r.Right - 1, r.Bottom - 1);
            g.DrawLine(pen, r.Left, r.Bottom - 1, r.Right - 1, r.Top);
        }
    }

    /// <summary>
    /// 自動非表示ウィンドウのタブを DockPanel の四辺に並べる帯
    /// </summary>
    internal class PlainAutoHideStrip : AutoHideStripBase
    {
        private static readonly DockState[] States = { DockState.DockTopAutoHide, DockState.DockBottomAutoHide, DockState.DockLeftAutoHide, DockState.DockRightAutoHide };

        public PlainAutoHideStrip(DockPanel panel)
            : base(panel)
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        protected override int MeasureHeight()
        {
            return Font.Height + 8;
        }

        protected override Rectangle GetTabBounds(Tab tab)
        {
            foreach (KeyValuePair<Tab, Rectangle> t in TabRects())
            {
                if (t.Key == tab)
                {
                    return t.Value;
                }
            }
            return Rectangle.Empty;
        }

        protected override IDockContent HitTest(Point point)
        {
            foreach (KeyValuePair<Tab, Rectangle> t in TabRects())
            {
                if (t.Value.Contains(point))
                {
                    return t.Key.Content;
                }
            }
            return null;
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            // Mono は子コントロールの Region で形を切り抜かないので、いちばん奥に置いて
            // ドックウィンドウの下に隠す (見えるのは四辺の帯だけになる)
            if (Parent != null && Parent.Controls.GetChildIndex(this) != Parent.Controls.Count - 1)
            {
                SendToBack();
            }
            Invalidate();
            base.OnLayout(levent);
        }

        protected override void OnRefreshChanges()
        {
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(DockPanel.DockBackColor);
            foreach (DockState state in States)
            {
                g.FillRectangle(SystemBrushes.Control, GetTabStripRectangle(state));
            }
            using (StringFormat center = new StringFormat(StringFormatFlags.NoWrap))
            {
                center.Alignment = StringAlignment.Center;
                center.LineAlignment = StringAlignment.Center;
                foreach (KeyValuePair<Tab, Rectangle> t in TabRects())
                {
                    Rectangle r = t.Value;
                    g.FillRectangle(SystemBrushes.ControlLightLight, r);
                    g.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
                    GraphicsState saved = g.Save();
                    RectangleF box = r;
                    if (r.Height > r.Width)
                    {
                        // 左右の帯では文字を 90 度回して縦に書く
                        g.TranslateTransform(r.Right, r.Y);
                        g.RotateTransform(90);
                        box = new RectangleF(0, 0, r.Height, r.Width);
                    }
                    g.DrawString(t.Key.Content.DockHandler.TabText, Font, SystemBrushes.ControlText, box, center);
                    g.Restore(saved);
                }
            }
        }

        /// <summary>
        /// 各タブの位置 (四辺の帯ごとにペイン順、タブ順に詰める)
        /// </summary>
        private List<KeyValuePair<Tab, Rectangle>> TabRects()
        {
            List<KeyValuePair<Tab, Rectangle>> list = new List<KeyValuePair<Tab, Rectangle>>();
            foreach (DockState state in States)
            {
                Rectangle strip = GetTabStripRectangle(state);
                bool vertical = state == DockState.DockLeftAutoHide || state == DockState.DockRightAutoHide;
                int offset = 2;
                foreach (Pane pane in GetPanes(state))
                {
                    foreach (Tab tab in pane.AutoHideTabs)
                    {
                        int len = TextRenderer.MeasureText(tab.Content.DockHandler.TabText ?? "", Font).Width + 12;
                        list.Add(new KeyValuePair<Tab, Rectangle>(tab, vertical ? new Rectangle(strip.X, strip.Y + offset, strip.Width, len) : new Rectangle(strip.X + offset, strip.Y, len, strip.Height)));
                        offset += len + 2;
                    }
                    offset += 8;
                }
            }
            return list;
        }
    }
}
