/*
 * Draws a shogi record's move tree as a scrollable grid and lets the user select nodes, drag to
 * scroll and hover for tooltips. Each column is a move number and each row is a branch level.
 * Setting Notation, or calling UpdateNotation or UpdateDiagram, runs InitDiagram. InitDiagram
 * clears the shared TreeDiagram, walks the move tree recursively through Scan to give each node a
 * level, then resizes the scroll bars. Paint recomputes the DPI-scaled cell sizes before
 * DrawHeader and DrawDiagram use them, so hit tests and scroll math use the sizes from the last
 * paint. Scroll bar values are the pixel offsets that every coordinate conversion subtracts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using ShogiLib;

namespace ShogiGUI
{
    public class TreeDiagramControl : UserControl
    {
        /// <summary>
        /// Sizes at 96 DPI. Each cell is ItemDefaultWidth by ItemDefaultHeight, and the drawn node
        /// box (the square) sits in the cell's top-left corner, which leaves room for the
        /// connecting curves.
        /// </summary>
        const int ItemDefaultWidth = 90;
        const int ItemDefaultHeight = 30;
        const int SquareDefaultWidth = 70;
        const int SquareDefaultHeight = 20;
        const int InfoDefaultOfs = 4;
        /// <summary>
        /// Passed to TreeDiagram only as the initial list capacity, so it does not limit the number
        /// of columns.
        /// </summary>
        const int MaxLevelTable = 1000;
        /// <summary>
        /// Scaled copies of the constants, rewritten on every paint from the Graphics DPI.
        /// </summary>
        int itemWidth = ItemDefaultWidth;
        int itemHeight = ItemDefaultHeight;
        int squareWidth = SquareDefaultWidth;
        int squareHeight = SquareDefaultHeight;
        int infoOfs = InfoDefaultOfs;
        /// <summary>
        /// DPI factor from the last paint (DpiX / 96), reused to size the comment triangle and the
        /// marker bar.
        /// </summary>
        float lastScale = 1.0f;

        /// <summary>
        /// Chooses the layout rule in Scan: New also raises a child's level to the next free level
        /// stored for the following column.
        /// </summary>
        public enum DisplayStyle {
            Old,
            New,
        }

        SNotation notation;              // 棋譜
        /// <summary>
        /// Shared across all recursive Scan calls. It is bumped once for each non-first child and
        /// reset only by InitDiagram.
        /// </summary>
        int nowLevel;                    // 現在のレベル
        DisplayStyle dispStyle;          // ツリー図の表示スタイル
        bool isDragging;                 // ドラッグ中
        int dragX, dragY;                // ドラッグ中のマウスの座標
        bool highlight;                  // ハイライト
        /// <summary>
        /// Column and level stored by Select, so that SelectCancel can repaint the same cell later.
        /// </summary>
        int selectNumber;                // 選択中の局面
        int selectLevel;                 // 選択中のレベル
        TreeDiagramItem selectItem;      // 選択中の TreeDiagramItem
        /// <summary>
        /// Node whose tooltip is showing. It is compared by reference, so the tooltip text is
        /// rebuilt only when the hovered node changes.
        /// </summary>
        TreeDiagramItem mouseUnderItem;  // マウス下の TreeDiagramItem
        TreeDiagram treeDiagramData;     // ツリー図表示用データ
        Pen currentPen;                  // 現在のノードの線の色
        Pen joinPen;                     // 合流した線の色
        StringFormat stringFormat;       // 文字列表示用のフォーマット
        bool loaded;                     // ロード完了
        bool dispJoin;                   // 合流した手を表示
        MoveStyle moveStyle;             // 手の表示形式
        RankStyle rankStyle;             // 段の表示形式

        private IContainer components;
        private HScrollBar hScrollBar1;
        private VScrollBar vScrollBar1;
        private ToolTip toolTip1;

        /// <summary>
        /// DoubleBuffered keeps the frequent full Invalidate calls from flickering. The TreeDiagram
        /// is created once and cleared on each rebuild. MouseWheel is attached here because
        /// InitializeComponent does not wire it.
        /// </summary>
        public TreeDiagramControl()
        {
            InitializeComponent();
            this.DoubleBuffered = true;
            currentPen = new Pen(Color.Black, 2.0f);
            currentPen.LineJoin = LineJoin.Bevel;
            joinPen = new Pen(Color.Lime, 2.0f);
            treeDiagramData = new TreeDiagram(MaxLevelTable);
            stringFormat = new StringFormat();
            stringFormat.Alignment = StringAlignment.Center;
            stringFormat.LineAlignment = StringAlignment.Center;
            MouseWheel += TreeDiagramControl_MouseWheel;
        }

        /// <summary>
        /// Setting a record rebuilds the layout at once, even before Load has run.
        /// </summary>
        public SNotation Notation
        {
            set
            {
                notation = value;
                InitDiagram();
                Invalidate();
            }
        }

        public bool HighLight
        {
            get { return highlight; }
            set { highlight = value; Invalidate(); }
        }
        public bool DispJoin
        {
            get { return dispJoin; }
            set { dispJoin = value; Invalidate(); }
        }

        /// <summary>
        /// A style change rebuilds the layout because Scan reads DispStyle to assign levels,
        /// whereas MoveStyle and RankStyle only change node text and just repaint.
        /// </summary>
        public TreeDiagramControl.DisplayStyle DispStyle
        {
            get { return dispStyle; }
            set { if (dispStyle != value) { dispStyle = value; InitDiagram(); Invalidate(); } }
        }
        public TreeDiagramItem SelectItem
        {
            get { return selectItem; }
        }
        public bool IsDragging
        {
            get { return isDragging; }
        }
        public MoveStyle MoveStyle
        {
            get { return moveStyle; }
            set { if (moveStyle != value) { moveStyle = value; Invalidate(); } }
        }
        public RankStyle RankStyle
        {
            get { return rankStyle; }
            set { if (rankStyle != value) { rankStyle = value; Invalidate(); } }
        }

        /// <summary>
        /// nowLevel must be reset together with the data before Scan starts from the first move at
        /// level 0 with current true. UpdateScrollBar runs even when notation is null, using
        /// whatever data was last built.
        /// </summary>
        private void InitDiagram()
        {
            if (notation != null) {
                nowLevel = 0;
                treeDiagramData.Clear();
                this.Scan(notation.MoveFirst, null, 0, true);
            }
            UpdateScrollBar();
        }

        /// <summary>
        /// Each bar is enabled only when the tree is larger than the client area minus the other
        /// bar. Maximum is set so the furthest reachable Value (Maximum - LargeChange + 1) brings
        /// the last column or row into view. Example at 96 DPI with 20 columns and Width 400:
        /// Maximum = 90 + 90 + 1800 - 400 = 1580, and the furthest Value is 1491. The current Value
        /// is then clamped again, so an old offset cannot exceed the new range.
        /// </summary>
        private void UpdateScrollBar()
        {
            if (treeDiagramData.MaxNumber * itemWidth > Width - vScrollBar1.Width) {
                hScrollBar1.Enabled = true;
                hScrollBar1.Maximum = hScrollBar1.LargeChange +
                    itemWidth + (treeDiagramData.MaxNumber * itemWidth) - Width;
                SetScrollBarValueClamped(hScrollBar1, hScrollBar1.Value);
            } else {
                hScrollBar1.Enabled = false;
                SetScrollBarValueClamped(hScrollBar1, 0);
            }
            // The extra itemHeight covers the header row drawn above level 0.
            if (treeDiagramData.MaxLevel * itemHeight + itemHeight>
                    Height - hScrollBar1.Height) {
                vScrollBar1.Enabled = true;
                vScrollBar1.Maximum = vScrollBar1.LargeChange +
                    itemHeight * 2 + (treeDiagramData.MaxLevel * itemHeight) - Height;
                SetScrollBarValueClamped(vScrollBar1, vScrollBar1.Value);
            } else {
                vScrollBar1.Enabled = false;
                SetScrollBarValueClamped(vScrollBar1, 0);
            }
        }

        /// <summary>
        /// Does nothing until Load has set loaded. Structural events rebuild the layout before
        /// EnsureVisible runs, so EnsureVisible reads the rebuilt columns. Other events only
        /// repaint.
        /// </summary>
        public void UpdateNotation(ShogiLib.NotationEventId op)
        {
            if (loaded) {
                switch (op) {
                    case ShogiLib.NotationEventId.MOVE:             // 末尾への着手(分岐有効手, 局面探索)
                    case ShogiLib.NotationEventId.DELETE_MOVE:      // 指し手の削除
                    case ShogiLib.NotationEventId.NEW_NOTATION:     // 棋譜の新規作成
                    case ShogiLib.NotationEventId.LOAD_NOTATION:    // 棋譜の読み込み
                        InitDiagram();
                        Invalidate();
                        break;
                    default:
                        Invalidate();
                        break;
                }
                switch (op) {
                    case ShogiLib.NotationEventId.MOVE:             // 末尾への着手(分岐有効手, 局面探索)
                    case ShogiLib.NotationEventId.MOVE_FIRST:       // 初期局面へ移動
                    case ShogiLib.NotationEventId.MOVE_PREVIOUS:    // １つ前へ移動
                    case ShogiLib.NotationEventId.MOVE_NEXT:        // １つ後へ移動
                    case ShogiLib.NotationEventId.DELETE_MOVE:      // 指し手の削除
                    case ShogiLib.NotationEventId.NEW_NOTATION:     // 棋譜の新規作成
                    case ShogiLib.NotationEventId.LOAD_NOTATION:    // 棋譜の読み込み
                        EnsureVisible();
                        break;
                }
                if (op != ShogiLib.NotationEventId.COMMENT) {
                    selectItem = null;
                }
            }
        }

        /// <summary>
        /// Unlike UpdateNotation, this rebuilds even before Load and does not scroll the current
        /// move into view.
        /// </summary>
        public void UpdateDiagram()
        {
            InitDiagram();
            Invalidate();
            selectItem = null;
        }

        // 木構造の解析
        // 分岐が生じたときのレベルは下記のように処理される
        // すぐ上のレベルが空いていればすぐ上のレベル
        //      ○
        //    ○ ○ ○
        // 　     ↑この位置
        // すぐ上がダメならレベルを１つ追加ですぐ上のレベル
        //      ○
        //    ○ ○ ○
        // ○ ○     ↑この位置
        // それでもダメならさらに１つ追加してすぐ上のレベル
        //      ○
        //    ○ ○ ○
        // ○ ○    ↑この位置
        // ○
        // 分岐５連続
        //      ○
        //    ○ ○ ○
        // ○ ○     ↑この位置
        // ○   ○
        // ○     ○
        //       ○
        //         ○
        private void Scan(ShogiLib.MoveNode move_data, TreeDiagramItem parent, int level, bool current)
        {
            TreeDiagramItem current_item = new TreeDiagramItem(move_data, parent, level, current);
            treeDiagramData.Add(move_data.Number, current_item);     // 手数毎に登録
            for (int i = 0; i < move_data.Children.Count; i++) {
                if (i != 0) {
                    // 抜けが無いように、既に使われたレベルは飛び越す
                    nowLevel++;
                }
                // The i-th child starts at the parent's level plus i, so the first child stays on
                // the parent's row. For the second child (i = 1) of a node at level 2, nowLevel is
                // bumped and the candidate level starts at 3, before the checks below may raise
                // it.
                int target_level = level + i;
                if (i == 0 && target_level < nowLevel) {
                    // target_levelは、<親>のレベルなので、<子>はこの分プラスして抜けを作らないようにする
                    target_level++;
                }
                // GetLevel returns the value last stored by SetLevel for this column, which is one
                // past the deepest child placed from it so far. A later branch from this column is
                // therefore pushed below the rows already used.
                if (target_level < treeDiagramData.GetLevel(move_data.Number)) {
                    // target_levelだけだと抜けが出来る場合があるのでチェック
                    target_level = treeDiagramData.GetLevel(move_data.Number);
                }
                if (DispStyle == DisplayStyle.New) {
                    // 新スタイルでは<子>の位置もチェックする
                    int next_level = treeDiagramData.GetLevel(move_data.Number + 1);
                    if (target_level < next_level) {
                        target_level = next_level;
                    }
                }
                // current stays true only while every step follows the parent's ChildCurrent
                // child, which marks the line drawn with the thicker pen.
                Scan(move_data.Children[i], current_item, target_level, current &&  object.ReferenceEquals(move_data.ChildCurrent, move_data.Children[i]));
                // The value is stored after the child's whole subtree has been scanned, so the
                // next sibling, and any later node in this column, starts below that child.
                treeDiagramData.SetLevel(move_data.Number, target_level + 1);
            }
        }

        /// <summary>
        /// Client coordinates become content coordinates by adding the scroll offsets and removing
        /// the header row, then become a column and a level. Both are stored even when no node is
        /// hit, but only a hit cell is invalidated, so its red text is repainted. Example at 96 DPI
        /// with no scroll: a click at (200, 75) gives column 200 / 90 = 2 and level (75 - 30) / 30
        /// = 1.
        /// </summary>
        public bool Select(int mouse_x, int mouse_y)
        {
            bool result = false;
            int target_x = hScrollBar1.Value + mouse_x;
            int target_y = vScrollBar1.Value + (mouse_y - itemHeight);
            int target_num = target_x / itemWidth;
            int target_level = target_y / itemHeight;
            selectItem = GetTreeDiagramItem(mouse_x, mouse_y);
            selectNumber = target_num;
            selectLevel = target_level;
            if (selectItem != null) {
                result = true;
                target_x = selectNumber * itemWidth - hScrollBar1.Value;
                target_y = selectLevel * itemHeight + itemHeight - vScrollBar1.Value;
                this.Invalidate(new Rectangle(target_x, target_y, itemWidth, itemHeight));
            }
            return result;
        }

        /// <summary>
        /// Repaints only the cell stored by Select, with its rectangle placed at the current scroll
        /// offsets.
        /// </summary>
        public void SelectCancel()
        {
            if (selectItem != null) {
                selectItem = null;
                int x = selectNumber * itemWidth - hScrollBar1.Value;
                int y = selectLevel * itemHeight + itemHeight - vScrollBar1.Value;
                this.Invalidate(new Rectangle(x, y, itemWidth, itemHeight));
            }
        }

        //　マウス位置からTreeDiagramItemを取得
        public TreeDiagramItem GetTreeDiagramItem(int mouse_x, int mouse_y)
        {
            // A hit counts only inside the box in the cell's top-left corner; the gap to its right
            // and below it belongs to no node. Example at 96 DPI with no scroll: (100, 45) gives
            // column 1 at x offset 10, and level 0 at y offset 15, which lies inside the 70 by 20
            // box. The first item in that column with a matching Level is returned.
            int target_x = hScrollBar1.Value + mouse_x;
            int target_y = vScrollBar1.Value + (mouse_y - itemHeight);
            int target_num = target_x / itemWidth;
            int target_level = target_y / itemHeight;
            // The lower bound on mouse_y keeps target_y from going negative when not scrolled;
            // integer division would otherwise round a small negative offset toward zero into
            // level 0.
            if (mouse_y >= itemHeight && mouse_y <= Height - hScrollBar1.Height &&
                mouse_x >= 0 && mouse_x < Width - vScrollBar1.Width) {
                int x = target_x % itemWidth;
                int y = target_y % itemHeight;
                if (x < squareWidth && y < squareHeight) {
                    List<TreeDiagramItem> ary = treeDiagramData.Items(target_num);
                    if (ary != null) {
                        foreach (TreeDiagramItem item in ary) {
                            if (item.Level == target_level) {
                                return item;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the current move's position in content pixels and scrolls only as far as needed.
        /// If the move lies before the view, the view scrolls back to it; if it lies past the view,
        /// the view scrolls just enough for its whole cell to fit at the right or bottom edge. The
        /// vertical span subtracts two rows, one for the header and one for the cell. y stays 0
        /// when the current move is not found in its column.
        /// </summary>
        public void EnsureVisible()
        {
            if (notation == null) {
                return;
            }
            int x = notation.MoveCurrent.Number * itemWidth;
            int y = 0;
            foreach (TreeDiagramItem treeDiagramItem in treeDiagramData.Items(notation.MoveCurrent.Number)) {
                if (object.ReferenceEquals(treeDiagramItem.MoveData, notation.MoveCurrent)) {
                    y = treeDiagramItem.Level * itemHeight;
                    break;
                }
            }
            if (x < hScrollBar1.Value) {
                SetHScrollBar(x);
            } else if (x > hScrollBar1.Value + (Width - vScrollBar1.Width - itemWidth)) {
                SetHScrollBar(x - (Width - vScrollBar1.Width - itemWidth));
            }
            if (y < vScrollBar1.Value) {
                SetVScrollBar(y);
            } else if (y > vScrollBar1.Value + (Height - hScrollBar1.Height - itemHeight * 2)) {
                SetVScrollBar(y - (Height - hScrollBar1.Height - itemHeight * 2));
            }
        }

        //　同じ局面がないか探す
        private IEnumerable<TreeDiagramItem> SameItems(int number, TreeDiagramItem diagramItem)
        {
            // An item on the same Level is the item itself, so it is skipped; the others match
            // when MoveData.Key values are equal. As a lazy iterator, this reads the column again
            // each time it is enumerated.
            foreach (var item in treeDiagramData.Items(number)) {
                if (item.Level != diagramItem.Level) {
                    if (item.MoveData.Key.Equals(diagramItem.MoveData.Key)) {
                        yield return item;
                    }
                }
            }
        }

        // ツリー図表示
        private void DrawDiagram(Graphics g)
        {
            // Drawing starts at the first column that is even partly visible. With Value 200 and
            // width 90, number is 2 and x starts at -20, so that column is cut at the left edge.
            int number = hScrollBar1.Value / itemWidth;
            int target_x = -(hScrollBar1.Value % itemWidth);
            // target trails target_x by one column, so target + squareWidth is the right edge of
            // the parent's box.
            int target = target_x - itemWidth;   // 線を描くための座標
            // Stops at the right edge or at the first column that has no bucket.
            while (target_x < Width) {
                if (treeDiagramData.Items(number) == null) {
                    break;
                }
                foreach (TreeDiagramItem diagram_item in treeDiagramData.Items(number)) {
                    int target_y = itemHeight + diagram_item.Level * itemHeight - vScrollBar1.Value;
                    MoveNode item = diagram_item.MoveData;
                    // The first move (number 0) has no incoming line.
                    if (item.Number != 0) {
                        if (diagram_item.Parent != null) {
                            // 線を描くための座標
                            int target_parent_y = itemHeight + diagram_item.Parent.Level * itemHeight - vScrollBar1.Value;
                            int x0 = target + squareWidth;
                            int y0 = target_parent_y + squareHeight / 2;
                            int x3 = target_x;
                            int y3 = target_y + squareHeight / 2;
                            // The inner control points sit a third of the way in horizontally and
                            // a fifth vertically from each end. With tension 0.5, DrawCurve bends
                            // through them into an S-shaped connector.
                            int x1 = (x3 - x0) / 3;
                            int y1 = (y3 - y0) / 5;
                            g.SmoothingMode = SmoothingMode.AntiAlias;
                            g.DrawCurve(diagram_item.Current ? currentPen : Pens.Black
                                        , new Point[] { new Point(x0, y0), new Point(x0 + x1, y0 + y1), new Point(x3 - x1, y3 - y1), new Point(x3, y3) }
                                        , 0.5f);
                            g.SmoothingMode = SmoothingMode.Default;

                            // With dispJoin, extra gray curves join this node to each other node
                            // in the previous column whose Key equals its parent's. With highlight
                            // on, such a curve turns lime when either end is the record's current
                            // move.
                            if (dispJoin) {
                                foreach (var another in SameItems(number - 1, diagram_item.Parent)) {
                                    target_parent_y = itemHeight + another.Level * itemHeight - vScrollBar1.Value;
                                    x0 = target + squareWidth;
                                    y0 = target_parent_y + squareHeight / 2;
                                    x3 = target_x;
                                    y3 = target_y + squareHeight / 2;
                                    x1 = (x3 - x0) / 3;
                                    y1 = (y3 - y0) / 5;
                                    var pen = Pens.DarkGray;
                                    if (highlight) {
                                        if (object.ReferenceEquals(notation.MoveCurrent, item) ||
                                            object.ReferenceEquals(another.MoveData, notation.MoveCurrent)) {
                                            pen = joinPen;
                                        }
                                    }
                                    g.SmoothingMode = SmoothingMode.AntiAlias;
                                    g.DrawCurve(pen
                                                , new Point[] { new Point(x0, y0), new Point(x0 + x1, y0 + y1), new Point(x3 - x1, y3 - y1), new Point(x3, y3) }
                                                , 0.5f);
                                    g.SmoothingMode = SmoothingMode.Default;
                                }
                            }
                        }
                    }
                    // Connector lines are drawn for every item, but boxes and text only for rows
                    // whose top edge lies within the control's height. The clip set in Paint hides
                    // anything over the header.
                    if (target_y >= 0 && target_y < Height) {
                        // A 4-pixel dark strip along the box's bottom edge, drawn before the box
                        // so that it reads as a shadow.
                        g.FillRectangle(Brushes.DimGray, new Rectangle(target_x + 2, target_y + squareHeight - 2, squareWidth - 1, 4));
                        Rectangle rect = new Rectangle(target_x, target_y, squareWidth, squareHeight);
                        Color moveColor1, moveColor2;
                        if (item.Turn == PlayerColor.White) {
                            moveColor1 = Color.LightYellow; moveColor2 = Color.Moccasin;
                        } else {
                            moveColor1 = Color.Azure; moveColor2 = Color.LightBlue;
                        }
                        using (LinearGradientBrush brush = new LinearGradientBrush(rect, moveColor1, moveColor2, 60f)) {
                            g.FillRectangle(brush, rect);
                        }
                        // Border priority: red for the record's current move, black for other
                        // nodes on the current line, light steel blue for the rest.
                        Pen pen = Pens.LightSteelBlue;
                        if (object.ReferenceEquals(notation.MoveCurrent, item)) {
                            pen = Pens.Red;
                        } else if (diagram_item.Current) {
                            pen = Pens.Black;
                        }

                        g.DrawRectangle(pen, target_x, target_y, squareWidth, squareHeight);
                        // The corner triangle, the marker bar and the "i" are scaled by lastScale
                        // or infoOfs, so they keep their proportions at higher DPI.
                        if (item.CommentCount != 0) {
                            g.FillPolygon(Brushes.Red, new Point[] {
                                            new Point(target_x + squareWidth - (int)(4.0f*lastScale), target_y),
                                            new Point(target_x + squareWidth + 1, target_y),
                                            new Point(target_x + squareWidth + 1, target_y + (int)(4.0f*lastScale))
                                        });
                        }
                        if (item.Marker != null) {
                            g.FillRectangle(Brushes.Red, target_x + 1, target_y + 1, (int)(3.0f*lastScale), squareHeight - 1);
                        }
                        if (item.ThinkInfoCount != 0) {
                            TextRenderer.DrawText(g, "i", Font,
                                new Rectangle(target_x + squareWidth - infoOfs - squareWidth / 2,
                                                target_y + squareHeight - infoOfs - squareHeight / 2,
                                                squareWidth, squareHeight),
                                Color.Black,
                                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.PreserveGraphicsClipping);
                        }
                        string str;
                        if (item.Number == 0) {
                            str = "Ｓ";
                        } else {
                            str = item.ToString(moveStyle, rankStyle);
                        }
                        // The selected node's text is red. With highlight on, nodes off the
                        // current line are grayed, unless their parent is the current move, so the
                        // moves available from the current position stay dark.
                        Color color = Color.Black;
                        if (object.ReferenceEquals(selectItem, diagram_item)) {
                            color = Color.Red;
                        } else if (highlight && !diagram_item.Current) {
                            if (diagram_item.Parent == null  ||
                                !object.ReferenceEquals(diagram_item.Parent.MoveData, notation.MoveCurrent)) {
                                color = Color.DimGray;
                            }
                        }
                        TextRenderer.DrawText(g, str, Font,
                                            new Rectangle(target_x, target_y, squareWidth, squareHeight),
                                            color,
                                            TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.PreserveGraphicsClipping);
                    }
                }
                target_x += itemWidth;
                target += itemWidth;
                number++;
            }
        }

        // ツリー図表示(ヘッダ部)
        private void DrawHeader(Graphics g)
        {
            // Uses the same column start as DrawDiagram so the labels line up, and leaves column 0
            // blank. Unary minus binds before %, so -Value % itemWidth equals DrawDiagram's
            // -(Value % itemWidth).
            int y = 0;
            int nm = hScrollBar1.Value / itemWidth;
            int x = -hScrollBar1.Value % itemWidth;
            while (x < Width) {
                if (nm != 0) {
                    string str = string.Format("{0}" + Properties.Resources.NumberOfMoves_Text, nm);
                    TextRenderer.DrawText(g, str, Font,
                        new Rectangle(x, y, squareWidth, squareHeight),
                        Color.Black,
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }
                x += itemWidth;
                nm++;
            }
        }

        /// <summary>
        /// Cell sizes are recomputed from the Graphics DPI before any drawing. Example: at 144 DPI
        /// the scale is 1.5, which gives 135 by 45 cells and 105 by 30 boxes. The diagram is
        /// clipped below the header row, so scrolled nodes do not draw over the move numbers.
        /// </summary>
        private void TreeDiagramControl_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            lastScale = g.DpiX / 96.0f;
            itemWidth = (int)(ItemDefaultWidth * lastScale);
            itemHeight = (int)(ItemDefaultHeight * lastScale);
            squareWidth = (int)(SquareDefaultWidth * lastScale);
            squareHeight = (int)(SquareDefaultHeight * lastScale);
            infoOfs = (int)(InfoDefaultOfs * lastScale);

            DrawHeader(g);
            if (notation != null) {
                Rectangle bounds = new Rectangle(0, itemHeight, Width, Height - itemHeight);
                g.SetClip(bounds);
                DrawDiagram(g);
            }
        }

        /// <summary>
        /// loaded is set first so that later UpdateNotation calls take effect; the tree is then
        /// built, the current move scrolled into view and the bars sized.
        /// </summary>
        private void TreeDiagramControl_Load(object sender, EventArgs e)
        {
            loaded = true;
            InitDiagram();
            Invalidate();
            EnsureVisible();
            UpdateScrollBar();
        }

        /// <summary>
        /// Before Load, resizing leaves the scroll bars untouched.
        /// </summary>
        private void TreeDiagramControl_Resize(object sender, EventArgs e)
        {
            if (loaded) {
                UpdateScrollBar();
            }
        }

        private void hScrollBar1_ValueChanged(object sender, EventArgs e)
        {
            Invalidate();
        }

        private void vScrollBar1_ValueChanged(object sender, EventArgs e)
        {
            Invalidate();
        }

        private void TreeDiagramControl_MouseMove(object sender, MouseEventArgs e)
        {
            // The left button is held but no drag has begun, as when MouseDown landed on a node. A
            // drag starts only once the mouse is more than 4 pixels from the press point (squared
            // distance over 16). The tooltip is cleared while the button is down.
            if (e.Button == MouseButtons.Left && !isDragging) {
                if (hScrollBar1.Enabled || vScrollBar1.Enabled) {
                    int x = dragX - e.X;
                    int y = dragY - e.Y;
                    if ((x * x) + (y * y) > 4 * 4) {
                        isDragging = true;
                        if (hScrollBar1.Enabled && vScrollBar1.Enabled) {
                            Cursor = Cursors.SizeAll;
                        } else if (hScrollBar1.Enabled) {
                            Cursor = Cursors.SizeWE;
                        } else {
                            Cursor = Cursors.SizeNS;
                        }
                    }
                }
                toolTip1.SetToolTip(this, String.Empty);
                mouseUnderItem = null;
                return;
            } else if (isDragging) {
                int dx = dragX - e.X;
                int dy = dragY - e.Y;
                int xx = hScrollBar1.Value + dx;
                int yy = vScrollBar1.Value + dy;
                if (xx < 0) {
                    xx = 0;
                } else if (xx > GetScrollBarMaxValue(hScrollBar1)) {
                    xx = GetScrollBarMaxValue(hScrollBar1);
                }
                if (yy < 0) {
                    yy = 0;
                } else if (yy > GetScrollBarMaxValue(vScrollBar1)) {
                    yy = GetScrollBarMaxValue(vScrollBar1);
                }
                if (hScrollBar1.Enabled) {
                    SetHScrollBar(xx);
                }
                if (vScrollBar1.Enabled) {
                    SetVScrollBar(yy);
                }

                dragX = e.X;
                dragY = e.Y;
            } else {
                var di = GetTreeDiagramItem(e.X, e.Y);
                if (!object.ReferenceEquals(di, mouseUnderItem)) {
                    string str = string.Empty;
                    if (di != null) {
                        if (!string.IsNullOrEmpty(di.MoveData.Marker)) {
                            str += di.MoveData.Marker + "\n";
                        }
                        if (di.MoveData.CommentCount != 0) {
                            str += di.MoveData.Comment;
                        }
                    }
                    if (string.IsNullOrEmpty(str)) {
                        toolTip1.SetToolTip(this, String.Empty);
                        mouseUnderItem = null;
                    } else {
                        toolTip1.SetToolTip(this, str);
                        mouseUnderItem = di;
                    }
                }
            }
        }

        /// <summary>
        /// Scrolls horizontally by the raw Delta in pixels (120 per notch on a standard wheel);
        /// rolling up moves toward move 0.
        /// </summary>
        private void TreeDiagramControl_MouseWheel(object sender, MouseEventArgs e)
        {
            if (this.ClientRectangle.Contains(e.Location)) {
                SetHScrollBar(hScrollBar1.Value - e.Delta);
            }
        }

        /// <summary>
        /// Clamps the offset to the range from 0 to the furthest reachable Value;
        /// SetScrollBarValueClamped clamps it again against Minimum.
        /// </summary>
        private void SetHScrollBar(int scroll)
        {
            if (scroll < 0) {
                scroll = 0;
            } else if (scroll > GetScrollBarMaxValue(hScrollBar1)) {
                scroll = GetScrollBarMaxValue(hScrollBar1);
            }
            SetScrollBarValueClamped(hScrollBar1, scroll);
        }

        private void SetVScrollBar(int scroll)
        {
            if (scroll < 0) {
                scroll = 0;
            } else if (scroll > GetScrollBarMaxValue(vScrollBar1)) {
                scroll = GetScrollBarMaxValue(vScrollBar1);
            }
            SetScrollBarValueClamped(vScrollBar1, scroll);
        }

        /// <summary>
        /// The furthest Value a user can reach is Maximum - LargeChange + 1; for Maximum 1580 and
        /// LargeChange 90, that is 1491. When the range is smaller than one page, this falls back
        /// to Minimum.
        /// </summary>
        private static int GetScrollBarMaxValue(ScrollBar scrollBar)
        {
            var maxValue = scrollBar.Maximum - scrollBar.LargeChange + 1;
            if (maxValue < scrollBar.Minimum) {
                maxValue = scrollBar.Minimum;
            }
            return maxValue;
        }

        /// <summary>
        /// Assigning Value outside Minimum..Maximum throws ArgumentOutOfRangeException, so every
        /// Value assignment in this class goes through here; the ValueChanged handlers then
        /// repaint.
        /// </summary>
        private void SetScrollBarValueClamped(ScrollBar scrollBar, int value)
        {
            scrollBar.Value = Math.Max(scrollBar.Minimum, Math.Min(value, GetScrollBarMaxValue(scrollBar)));
        }

        /// <summary>
        /// A press on empty space starts dragging at once. A press on a node only records the
        /// point, so MouseMove can begin a drag after a small movement. Nothing is recorded when
        /// neither bar is enabled.
        /// </summary>
        private void TreeDiagramControl_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left) {
                if (hScrollBar1.Enabled || vScrollBar1.Enabled) {
                    TreeDiagramItem diagramItem = GetTreeDiagramItem(e.X, e.Y);
                    if (diagramItem == null) {
                        isDragging = true;
                        if (hScrollBar1.Enabled && vScrollBar1.Enabled) {
                            Cursor = Cursors.SizeAll;
                        } else if (hScrollBar1.Enabled) {
                            Cursor = Cursors.SizeWE;
                        } else {
                            Cursor = Cursors.SizeNS;
                        }
                    }
                    dragX = e.X;
                    dragY = e.Y;
                }
            }
        }

        /// <summary>
        /// Ending the drag on release stops later mouse moves from scrolling without a held button.
        /// </summary>
        private void TreeDiagramControl_MouseUp(object sender, MouseEventArgs e)
        {
            isDragging = false;
            Cursor = Cursors.Default;
        }

        private void TreeDiagramControl_MouseLeave(object sender, EventArgs e)
        {
            isDragging = false;
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// The pens and the StringFormat are created in the constructor and are not added to
        /// components, so they are disposed of here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            if (disposing && currentPen != null) {
                currentPen.Dispose();
            }
            if (disposing && joinPen != null) {
                joinPen.Dispose();
            }
            if (disposing && stringFormat != null) {
                stringFormat.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// LargeChange is set to the unscaled cell size, and UpdateScrollBar builds each Maximum
        /// around that value. AutoScaleMode None leaves size changes from DPI to the scaling done
        /// in Paint.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            var componentsResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(TreeDiagramControl));
            this.hScrollBar1 = new System.Windows.Forms.HScrollBar();
            this.vScrollBar1 = new System.Windows.Forms.VScrollBar();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();

            componentsResourceManager.ApplyResources(hScrollBar1, "hScrollBar1");
            hScrollBar1.LargeChange = ItemDefaultWidth;
            hScrollBar1.Name = "hScrollBar1";
            hScrollBar1.SmallChange = 10;
            hScrollBar1.ValueChanged += new EventHandler(hScrollBar1_ValueChanged);

            componentsResourceManager.ApplyResources(vScrollBar1, "vScrollBar1");
            vScrollBar1.LargeChange = ItemDefaultHeight;
            vScrollBar1.Name = "vScrollBar1";
            vScrollBar1.SmallChange = 5;
            vScrollBar1.ValueChanged += new EventHandler(vScrollBar1_ValueChanged);

            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(hScrollBar1);
            this.Controls.Add(vScrollBar1);
            this.ForeColor = Color.FromArgb(32, 32, 32);
            this.Name = "TreeDiagramControl";
            componentsResourceManager.ApplyResources(this, "$this");
            this.Load += new EventHandler(TreeDiagramControl_Load);
            this.Paint += new PaintEventHandler(TreeDiagramControl_Paint);
            this.MouseDown += new MouseEventHandler(TreeDiagramControl_MouseDown);
            this.MouseLeave += new EventHandler(TreeDiagramControl_MouseLeave);
            this.MouseMove += new MouseEventHandler(TreeDiagramControl_MouseMove);
            this.MouseUp += new MouseEventHandler(TreeDiagramControl_MouseUp);
            this.Resize += new EventHandler(TreeDiagramControl_Resize);
            this.ResumeLayout(false);
        }
    }
}
