/*
 * Draws the book moves reachable from the game's current position as a tree and lets the user act
 * on them. Build walks the book depth-first into a flat list of boxes, with the column as the
 * move's depth and a row from a shared counter; it runs lazily from Paint or MouseClick whenever
 * the dirty flag is set. UpdateBook and UpdateOption only set that flag and invalidate the panel.
 * A right click cycles the move's evaluation and raises BookChanged. A left click replays the path
 * to the clicked move into the notation and raises NotationChanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ShogiLib;

namespace ShogiGUI.Book
{
    /// <summary>
    /// 定跡ツリーウィンドウ (現在の局面からの定跡手を木で表示する)。
    /// 左クリックでその手の局面へ進み、右クリックで手の評価 (印) を切り替える
    /// </summary>
    public partial class BookDiagramForm : InfoFormBase
    {
        /// <summary>
        /// MaxDepth limits the tree to columns 0 through 7; the other constants are the pixel sizes
        /// of the layout.
        /// </summary>
        private const int MaxDepth = 8, CellHeight = 22, ColumnGap = 16, RowGap = 6, Space = 8;

        /// <summary>
        /// 表示する手 (一つ前の手 Parent から線を引く)
        /// </summary>
        private class Box
        {
            /// <summary>
            /// Null for the moves of the current position, which have no connector line.
            /// </summary>
            public Box Parent;
            public BookDiagramSelectItem Select;
            public int Column, Row;
            public string Text;
        }

        private Game game;
        private MoveStyle moveStyle;
        private RankStyle rankStyle;
        private readonly List<Box> boxes = new List<Box>();
        /// <summary>
        /// Starts true so that the first paint builds the tree.
        /// </summary>
        private bool dirty = true;
        /// <summary>
        /// One width shared by every box: the widest text plus 8, so the columns line up.
        /// </summary>
        private int cellWidth;

        public BookDiagramForm()
        {
            InitializeComponent();
            InitializeFont();
        }

        public event BookEventHandler BookChanged;
        public event EventHandler<NotationEventArgs> NotationChanged;

        /// <summary>
        /// Set-only; assigning a game reloads the move styles and marks the tree for rebuilding.
        /// </summary>
        public Game Game
        {
            set
            {
                game = value;
                UpdateOption();
            }
        }

        /// <summary>
        /// 定跡・現在の局面が変わった (次の描画で作り直す。コメントの変更は関係しない)
        /// </summary>
        public void UpdateBook(BookEventId id)
        {
            // Comment edits do not change any box text, so they cause no rebuild.
            if (id == BookEventId.Comment) return;
            dirty = true;
            diagramPanel.Invalidate();
        }

        public void UpdateOption()
        {
            // Box text depends on these styles, so a change must rebuild.
            moveStyle = Settings.AppSettings.MoveStyle;
            rankStyle = Settings.AppSettings.RankStyle;
            UpdateBook(BookEventId.Other);
        }

        /// <summary>
        /// 現在の局面の定跡手から MaxDepth 手まで並べる (合流した局面は Connect にして先へ進まない)
        /// </summary>
        private void Build()
        {
            dirty = false;
            boxes.Clear();
            // Root is null when there is no game, no book, or the position is not in the book; the
            // diagram is then empty.
            SBookState root = game == null || game.Book == null ? null : game.Book.GetBookState(game.Notation.Position);
            int row = 0;
            if (root != null)
            {
                // The root is in seen from the start, so a move leading back to the current
                // position is shown as a join instead of being expanded.
                Add(new BookDiagramItem(root, null), null, 0, ref row, new HashSet<SBookState> { root });
            }
            // DefaultIfEmpty(0) keeps Max from throwing when there are no boxes.
            cellWidth = boxes.Select(b => TextRenderer.MeasureText(b.Text, Font).Width + 8).DefaultIfEmpty(0).Max();
            // For example, a highest column of 2, a cellWidth of 60 and a last row of 4 give
            // 16+3*76=244 by 16+5*28=156 pixels.
            diagramPanel.AutoScrollMinSize = boxes.Count == 0 ? Size.Empty : new Size(Space * 2 + (boxes.Max(b => b.Column) + 1) * (cellWidth + ColumnGap), Space * 2 + (row + 1) * (CellHeight + RowGap));
        }

        /// <summary>
        /// Row is shared by reference. The first move stays on its parent's row, and each later
        /// sibling advances it after the previous sibling's subtree has, so subtrees never overlap.
        /// For A's moves B and C, where B has a move D, B and D sit on row 0 and C on row 1.
        /// </summary>
        private void Add(BookDiagramItem item, Box parent, int column, ref int row, HashSet<SBookState> seen)
        {
            bool first = true;
            foreach (SBookMove move in item.BookState.Moves)
            {
                if (!first) row++;
                first = false;
                SBookState next = move.NextState;
                // HashSet.Add returns false for a state already placed anywhere earlier in the
                // walk, so the first occurrence in depth-first order is expanded and later ones
                // become joins.
                bool connect = next != null && !seen.Add(next);
                string text = move.Turn.ToChar() + new MoveDataEx(move.GetMoveData()).ToString(moveStyle, rankStyle);
                if (move.Evalution != SBookMoveEvalution.None)
                {
                    text += " " + move.Evalution.ToEvalutionString();
                }
                var box = new Box { Parent = parent, Select = new BookDiagramSelectItem(item, move, connect), Column = column, Row = row, Text = text };
                boxes.Add(box);
                // Expansion stops at joins, at moves with no next state, and at the depth limit.
                if (next != null && !connect && column + 1 < MaxDepth)
                {
                    Add(new BookDiagramItem(next, item), box, column + 1, ref row, seen);
                }
            }
        }

        private Rectangle GetBounds(Box box)
        {
            // For example, column 2, row 1 and a cellWidth of 60 give x=8+2*76=160 and y=8+28=36.
            return new Rectangle(Space + box.Column * (cellWidth + ColumnGap), Space + box.Row * (CellHeight + RowGap), cellWidth, CellHeight);
        }

        private void diagramPanel_Paint(object sender, PaintEventArgs e)
        {
            if (dirty) Build();
            Graphics g = e.Graphics;
            // AutoScrollPosition is non-positive when scrolled, so this shift moves the content
            // with the scrollbars.
            g.TranslateTransform(diagramPanel.AutoScrollPosition.X, diagramPanel.AutoScrollPosition.Y);
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            using (var brush = new SolidBrush(ForeColor))
            {
                foreach (Box box in boxes)
                {
                    Rectangle r = GetBounds(box);
                    if (box.Parent != null)
                    {
                        Rectangle p = GetBounds(box.Parent);
                        // The elbow runs from the parent's right edge to the middle of the gap,
                        // then vertically, then into the child's left edge.
                        int x = p.Right + ColumnGap / 2, y0 = p.Top + CellHeight / 2, y1 = r.Top + CellHeight / 2;
                        g.DrawLines(Pens.Gray, new[] { new Point(p.Right, y0), new Point(x, y0), new Point(x, y1), new Point(r.Left, y1) });
                    }
                    // Join boxes get a gray fill to tell them from expanded moves.
                    g.FillRectangle(box.Select.Connect ? Brushes.Gainsboro : Brushes.White, r);
                    g.DrawRectangle(Pens.Gray, r);
                    g.DrawString(box.Text, Font, brush, r, format);
                }
            }
        }

        private void diagramPanel_MouseClick(object sender, MouseEventArgs e)
        {
            // Rebuild first so the hit test uses the same layout that is on screen.
            if (dirty) Build();
            // Undoes the scroll offset so the point is in the same coordinates as GetBounds.
            Point p = new Point(e.X - diagramPanel.AutoScrollPosition.X, e.Y - diagramPanel.AutoScrollPosition.Y);
            Box box = boxes.FirstOrDefault(b => GetBounds(b).Contains(p));
            if (box == null) return;

            if (e.Button == MouseButtons.Right)
            {
                // The book move is changed in place; listeners are told and the tree is rebuilt to
                // show the new mark.
                box.Select.Move.Evalution = box.Select.Move.Evalution.Rotate();
                BookChanged?.Invoke(this, new BookEventArgs());
                UpdateBook(BookEventId.Other);
            }
            else if (e.Button == MouseButtons.Left && game.CanNotationChange)
            {
                GoTo(box);
            }
        }

        /// <summary>
        /// 手の局面へ進む (棋譜にない手は分岐として加える)
        /// </summary>
        private void GoTo(Box box)
        {
            var path = new List<MoveDataEx>();
            // Walks the parent links from the clicked box, inserting at the front, so the path
            // runs from the current position's move to the clicked one.
            for (Box b = box; b != null; b = b.Parent)
            {
                path.Insert(0, new MoveDataEx(b.Select.Move.GetMoveData()));
            }
            SNotation notation = game.Notation;
            MoveNode node = notation.MoveCurrent;
            foreach (MoveDataEx move in path)
            {
                // Follows the existing notation line; node becomes null as soon as one move of the
                // path has no matching child.
                node = node == null ? null : node.Children.FirstOrDefault(c => c.Equals(move));
            }
            if (node == null)
            {
                // Raised before any move is added, and only when the path leaves the existing
                // notation.
                NotationChanged?.Invoke(this, new NotationEventArgs(NotationEventId.KEEP));
            }
            foreach (MoveDataEx move in path)
            {
                // Every move of the path goes through AddMove with MERGE, whether or not the
                // notation already has it.
                notation.AddMove(move, MoveAddMode.MERGE, true);
            }
            // CHANGE_POSITION when the whole path already existed, OTHER when moves had to be
            // added.
            NotationChanged?.Invoke(this, new NotationEventArgs(node == null ? NotationEventId.OTHER : NotationEventId.CHANGE_POSITION));
            // The current position has changed, so the tree is rebuilt from it.
            UpdateBook(BookEventId.Other);
        }
    }
}
