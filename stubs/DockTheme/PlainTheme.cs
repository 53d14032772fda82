// Stand-in for DockPanelSuite's theme packages (ThemeVS2005/2012/2015 are not served; the core
// package 3.1.1 shows no DockContent without a theme). Plain drawing with system colours, no art.
// This file: the theme, its factories, float window, splitters, dock/auto-hide windows, drag outline and indicators.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace ShogiGUI.DockTheme
{
    /// <summary>
    /// 簡素な描画だけの DockPanel テーマ (dockPanel.Theme = new PlainTheme())
    /// </summary>
    public class PlainTheme : ThemeBase
    {
        public PlainTheme()
        {
            PlainFactory f = new PlainFactory();
            Extender.DockPaneStripFactory = f;
            Extender.DockPaneCaptionFactory = f;
            Extender.AutoHideStripFactory = f;
            Extender.AutoHideWindowFactory = f;
            Extender.DockWindowFactory = f;
            Extender.FloatWindowFactory = f;
            Extender.WindowSplitterControlFactory = f;
            Extender.DockPaneSplitterControlFactory = f;
            Extender.DockOutlineFactory = f;
            Extender.PaneIndicatorFactory = f;
            Extender.PanelIndicatorFactory = f;
            Extender.DockIndicatorFactory = f;
        }
    }

    /// <summary>
    /// 部品をつくるファクトリ (全部ひとつで受け持つ)
    /// </summary>
    internal class PlainFactory : DockPanelExtender.IDockPaneStripFactory, DockPanelExtender.IDockPaneCaptionFactory,
        DockPanelExtender.IAutoHideStripFactory, DockPanelExtender.IAutoHideWindowFactory, DockPanelExtender.IDockWindowFactory, DockPanelExtender.IFloatWindowFactory,
        DockPanelExtender.IWindowSplitterControlFactory, DockPanelExtender.IDockPaneSplitterControlFactory,
        DockPanelExtender.IDockOutlineFactory, DockPanelExtender.IPaneIndicatorFactory, DockPanelExtender.IPanelIndicatorFactory,
        DockPanelExtender.IDockIndicatorFactory
    {
        public DockPaneStripBase CreateDockPaneStrip(DockPane pane)
        {
            return new PlainDockPaneStrip(pane);
        }

        public DockPaneCaptionBase CreateDockPaneCaption(DockPane pane)
        {
            return new PlainDockPaneCaption(pane);
        }

        public AutoHideStripBase CreateAutoHideStrip(DockPanel panel)
        {
            return new PlainAutoHideStrip(panel);
        }

        public DockPanel.AutoHideWindowControl CreateAutoHideWindow(DockPanel panel)
        {
            return new PlainAutoHideWindow(panel);
        }

        public DockWindow CreateDockWindow(DockPanel dockPanel, DockState dockState)
        {
            return new PlainDockWindow(dockPanel, dockState);
        }

        public FloatWindow CreateFloatWindow(DockPanel dockPanel, DockPane pane)
        {
            return new PlainFloatWindow(dockPanel, pane);
        }

        public FloatWindow CreateFloatWindow(DockPanel dockPanel, DockPane pane, Rectangle bounds)
        {
            return new PlainFloatWindow(dockPanel, pane, bounds);
        }

        public SplitterBase CreateSplitterControl(ISplitterHost host)
        {
            return new PlainWindowSplitter(host);
        }

        public DockPane.SplitterControlBase CreateSplitterControl(DockPane pane)
        {
            return new PlainPaneSplitter(pane);
        }

        public DockOutlineBase CreateDockOutline()
        {
            return new PlainDockOutline();
        }

        public DockPanel.IPaneIndicator CreatePaneIndicator(ThemeBase theme)
        {
            // The theme argument is ignored: every pane indicator is the same plain rectangle
            // painted with system colours, whereas DockPanelSuite's own themes draw their
            // indicators from the theme passed in.
            return new PlainPaneIndicator();
        }

        public DockPanel.IPanelIndicator CreatePanelIndicator(DockStyle style, ThemeBase theme)
        {
            // The theme argument is ignored here too; only the dock style picks which edge bar the
            // plain indicator paints.
            return new PlainPanelIndicator(style);
        }

        public DockPanel.DockDragHandler.DockIndicator CreateDockIndicator(DockPanel.DockDragHandler dockDragHandler)
        {
            return new PlainDockIndicator(dockDragHandler);
        }
    }

    /// <summary>
    /// ドラッグ中の目印を載せる全画面フォーム。Mono は最上位フォームの Region で形を切り抜かず、
    /// 切り抜いた外側は描き直されない (枠の跡が残る) ので、Region を使わず、始めたときの画面を背景に描く。
    /// また DragForm は Enabled = false で、Mono は使用不可のフォームを Close() しないので、閉じるときだけ使用可にする。
    /// </summary>
    internal class PlainDockIndicator : DockPanel.DockDragHandler.DockIndicator
    {
        private const int WM_CLOSE = 0x10;
        private Bitmap screen;

        public PlainDockIndicator(DockPanel.DockDragHandler dragHandler)
            : base(dragHandler)
        {
        }

        public override void Show(bool bActivate)
        {
            Rectangle r = SystemInformation.VirtualScreen;
            screen = new Bitmap(r.Width, r.Height);
            using (Graphics g = Graphics.FromImage(screen))
            {
                g.CopyFromScreen(r.Location, Point.Empty, r.Size);
            }
            base.Show(bActivate);
        }

        protected override void OnRegionChanged(System.EventArgs e)
        {
            if (Region != null)
            {
                Region = null;
            }
            base.OnRegionChanged(e);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (screen != null)
            {
                e.Graphics.DrawImage(screen, 0, 0);
            }
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_CLOSE)
            {
                Enabled = true;
            }
            base.WndProc(ref m);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && screen != null)
            {
                screen.Dispose();
                screen = null;
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// 端に並ぶドックウィンドウ (仕切りの配置は基底クラスが行う)
    /// </summary>
    internal class PlainDockWindow : DockWindow
    {
        public PlainDockWindow(DockPanel dockPanel, DockState dockState)
            : base(dockPanel, dockState)
        {
        }
    }

    /// <summary>
    /// 浮いているウィンドウ。Mono では窓のタイトルバーでドラッグしてもダブルクリックしても
    /// DockPanelSuite はドックに戻さず、内容が一つなら見出しもタブも出ないので、上端につまみを付けて、そこで受ける。
    /// </summary>
    internal class PlainFloatWindow : FloatWindow
    {
        private const int Grip = 8;
        private readonly PlainDrag drag = new PlainDrag();

        public PlainFloatWindow(DockPanel dockPanel, DockPane pane)
            : base(dockPanel, pane)
        {
        }

        public PlainFloatWindow(DockPanel dockPanel, DockPane pane, Rectangle bounds)
            : base(dockPanel, pane, bounds)
        {
        }

        public override Rectangle DisplayingRectangle
        {
            get
            {
                Rectangle r = base.DisplayingRectangle;
                // Unlike the FloatWindow base, the top Grip pixels are held back from the panes
                // for the grip bar painted in OnPaint; a base rectangle at Y 0 and 200 high
                // becomes Y 8 and 192 high.
                return new Rectangle(r.X, r.Y + Grip, r.Width, r.Height - Grip);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            drag.Arm(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // FloatWindow 自身を動かすと Win32 API を呼ぶので、中のペインを動かす (ペインが複数なら各見出しで)
            if (drag.Moved(e) && AllowEndUserDocking && VisibleNestedPanes.Count == 1)
            {
                PlainDrag.Begin(DockPanel, VisibleNestedPanes[0]);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            drag.Disarm();
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (DoubleClickTitleBarToDock)
            {
                DockPanel.SuspendLayout(true);
                foreach (DockPane pane in new List<DockPane>(NestedPanes))
                {
                    if (pane.DockState == DockState.Float)
                    {
                        pane.RestoreToPanel();
                    }
                }
                DockPanel.ResumeLayout(true, true);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The grip lines fall at y 2, 4 and 6, since the loop stops below Grip - 1 = 7, so
            // they stay inside the 8 pixels cut from DisplayingRectangle.
            for (int y = 2; y < Grip - 1; y += 2)
            {
                e.Graphics.DrawLine(SystemPens.ControlDark, 2, y, Width - 4, y);
            }
        }
    }

    /// <summary>
    /// 仕切りのドラッグ。DockPanelSuite のドラッグは仕切りの位置を示す DragForm を出すが、
    /// それは使用不可のフォームで Mono では閉じられず画面に残るので、ドラッグ中にそのまま大きさを変える。
    /// </summary>
    internal class PlainSplitterDrag
    {
        private ISplitterDragSource source;
        private Point last;

        public void Down(ISplitterDragSource dragSource, Control splitter)
        {
            source = dragSource;
            last = Control.MousePosition;
            source.BeginDrag(splitter.RectangleToScreen(splitter.ClientRectangle));
        }

        public void Move()
        {
            if (source == null)
            {
                return;
            }
            Rectangle limit = source.DragLimitBounds;
            Point p = Control.MousePosition;
            // Instead of an outline that is applied on release, the splitter moves on every mouse
            // move by the clamped distance from the last applied position; with a vertical
            // splitter, limit 100 to 400, last.X 150 and the mouse at 450, the clamp gives 400,
            // the offset is 250 and last.X becomes 400.
            int offset = source.IsVertical ? System.Math.Max(limit.Left, System.Math.Min(limit.Right, p.X)) - last.X : System.Math.Max(limit.Top, System.Math.Min(limit.Bottom, p.Y)) - last.Y;
            if (offset != 0)
            {
                source.MoveSplitter(offset);
                // Advancing last only by the applied offset keeps later offsets relative to where
                // the splitter really is, so a mouse held beyond the limit gives offset 0 and no
                // further move.
                last.Offset(source.IsVertical ? offset : 0, source.IsVertical ? 0 : offset);
            }
        }

        public void Up()
        {
            if (source != null)
            {
                source.EndDrag();
                source = null;
            }
        }
    }

    /// <summary>
    /// ドックウィンドウと自動非表示ウィンドウの仕切り
    /// </summary>
    internal class PlainWindowSplitter : SplitterBase
    {
        private readonly ISplitterHost host;
        private readonly PlainSplitterDrag drag = new PlainSplitterDrag();

        public PlainWindowSplitter(ISplitterHost host)
        {
            this.host = host;
            BackColor = SystemColors.ControlDark;
        }

        protected override int SplitterSize
        {
            // The width follows the host: dock windows use the theme's SplitterSize and auto-hide
            // windows use AutoHideSplitterSize.
            get { return host.IsDockWindow ? host.DockPanel.Theme.Measures.SplitterSize : host.DockPanel.Theme.Measures.AutoHideSplitterSize; }
        }

        protected override void StartDrag()
        {
            drag.Down((ISplitterDragSource)host, this);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            drag.Move();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            drag.Up();
        }
    }

    /// <summary>
    /// 同じドックウィンドウの中で並んだペインの仕切り
    /// </summary>
    internal class PlainPaneSplitter : DockPane.SplitterControlBase
    {
        private readonly PlainSplitterDrag drag = new PlainSplitterDrag();

        public PlainPaneSplitter(DockPane pane)
            : base(pane)
        {
            BackColor = SystemColors.ControlDark;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // 基底クラスは DockPanelSuite のドラッグを始めるので呼ばない
            if (e.Button == MouseButtons.Left)
            {
                drag.Down(this, this);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            drag.Move();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            drag.Up();
        }
    }

    /// <summary>
    /// 自動非表示のタブから滑り出るウィンドウ
    /// </summary>
    internal class PlainAutoHideWindow : DockPanel.AutoHideWindowControl
    {
        public PlainAutoHideWindow(DockPanel dockPanel)
            : base(dockPanel)
        {
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            switch (DockState)
            {
                case DockState.DockLeftAutoHide: m_splitter.Dock = DockStyle.Right; break;
                case DockState.DockRightAutoHide: m_splitter.Dock = DockStyle.Left; break;
                case DockState.DockTopAutoHide: m_splitter.Dock = DockStyle.Bottom; break;
                case DockState.DockBottomAutoHide: m_splitter.Dock = DockStyle.Top; break;
            }
            Rectangle shown = DisplayingRectangle;
            Rectangle hidden = new Rectangle(-shown.Width, shown.Y, shown.Width, shown.Height);
            foreach (Control c in Controls)
            {
                DockPane pane = c as DockPane;
                if (pane != null)
                {
                    pane.Bounds = pane == ActivePane ? shown : hidden;
                }
            }
            base.OnLayout(levent);
        }
    }

    /// <summary>
    /// ドラッグ中にドック先を示す半透明の枠
    /// </summary>
    internal class PlainDockOutline : DockOutlineBase
    {
        private DragForm form;

        protected override void OnShow()
        {
            DockPane pane = DockTo == null ? PlainDrag.PaneAtMouse() : null;
            if (pane != null)
            {
                Show(pane, -1);
                return;
            }
            if (form == null || form.IsDisposed)
            {
                form = new DragForm { BackColor = SystemColors.Highlight, Opacity = 0.4 };
            }
            Rectangle rect = Target();
            if (rect.IsEmpty)
            {
                form.Hide();
                return;
            }
            form.Bounds = rect;
            if (!form.Visible)
            {
                form.Show(false);
            }
        }

        /// <summary>
        /// PlainDrag.End runs on every close of the outline, so a drag started from the float
        /// window's grip is finished here whether or not the outline form was ever shown.
        /// </summary>
        protected override void OnClose()
        {
            PlainDrag.End();
            if (form != null)
            {
                // DragForm は使用不可なので Mono では Close() が効かない
                form.Dispose();
                form = null;
            }
        }

        private Rectangle Target()
        {
            DockPanel panel = DockTo as DockPanel;
            DockPane pane = DockTo as DockPane;
            if (panel != null)
            {
                Rectangle area = FlagFullEdge ? panel.DockArea : panel.DocumentWindowBounds;
                Rectangle r = area;
                switch (Dock)
                {
                    case DockStyle.Top: r.Height = panel.GetDockWindowSize(DockState.DockTop); break;
                    case DockStyle.Bottom: r.Height = panel.GetDockWindowSize(DockState.DockBottom); r.Y = area.Bottom - r.Height; break;
                    case DockStyle.Left: r.Width = panel.GetDockWindowSize(DockState.DockLeft); break;
                    case DockStyle.Right: r.Width = panel.GetDockWindowSize(DockState.DockRight); r.X = area.Right - r.Width; break;
                    case DockStyle.Fill: r = panel.DocumentWindowBounds; break;
                }
                return panel.RectangleToScreen(r);
            }
            if (pane != null)
            {
                Rectangle r = pane.DisplayingRectangle;
                switch (Dock)
                {
                    case DockStyle.Top: r.Height /= 2; break;
                    case DockStyle.Bottom: r.Y += r.Height / 2; r.Height -= r.Height / 2; break;
                    case DockStyle.Left: r.Width /= 2; break;
                    case DockStyle.Right: r.X += r.Width / 2; r.Width -= r.Width / 2; break;
                }
                return pane.RectangleToScreen(r);
            }
            return FloatWindowBounds;
        }
    }

    /// <summary>
    /// DockPanel の四辺 (と中央) に出るドック先の目印
    /// </summary>
    internal class PlainPanelIndicator : Control, DockPanel.IPanelIndicator
    {
        private readonly DockStyle style;
        private DockStyle status;

        public PlainPanelIndicator(DockStyle style)
        {
            this.style = style;
            Size = new Size(28, 28);
        }

        public DockStyle Status
        {
            get { return status; }
            set { status = value; Invalidate(); }
        }

        public DockStyle HitTest(Point pt)
        {
            return Visible && ClientRectangle.Contains(PointToClient(pt)) ? style : DockStyle.None;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            bool hot = status == style;
            e.Graphics.FillRectangle(hot ? SystemBrushes.Highlight : SystemBrushes.Window, ClientRectangle);
            e.Graphics.DrawRectangle(SystemPens.ControlDarkDark, 0, 0, Width - 1, Height - 1);
            Rectangle r = Rectangle.Inflate(ClientRectangle, -6, -6);
            switch (style)
            {
                case DockStyle.Top: r.Height /= 3; break;
                case DockStyle.Bottom: r.Y += r.Height * 2 / 3; r.Height /= 3; break;
                case DockStyle.Left: r.Width /= 3; break;
                case DockStyle.Right: r.X += r.Width * 2 / 3; r.Width /= 3; break;
            }
            e.Graphics.FillRectangle(hot ? SystemBrushes.HighlightText : SystemBrushes.ControlDark, r);
        }
    }

    /// <summary>
    /// ペインの中央に出る目印 (タブとして入れる一つだけ)。
    /// Mono では DockPanelSuite が AllowEndUserNestedDocking を false に固定するので出ない。
    /// </summary>
    internal class PlainPaneIndicator : PlainPanelIndicator, DockPanel.IPaneIndicator
    {
        private readonly GraphicsPath path = new GraphicsPath();

        public PlainPaneIndicator()
            : base(DockStyle.Fill)
        {
            path.AddRectangle(ClientRectangle);
        }

        public GraphicsPath DisplayingGraphicsPath
        {
            get { return path; }
        }
    }
}
