/*
 * Edits and drives the dock windows for move comments, analysis lines, book comments and the book
 * diagram. Each window is fed a notation or a book built from KIF text. Private controls and
 * handlers are reached through reflection (Field, Call). Every test collects the NotationChanged
 * or BookChanged ids it receives, so the asserts pin down both the data written back and the exact
 * sequence of events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ShogiGUI.Book;
using ShogiGUI.DockTheme;
using ShogiLib;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace ShogiGUI.Tests
{
    /// <summary>
    /// ドッキングウィンドウ (コメント・解析コメント・定跡コメント・定跡ツリー) の編集と操作
    /// </summary>
    public class DockWindowTests
    {
        /// <summary>
        /// Prefixes the KIF header lines to the given move lines, parses them with Kifu, and
        /// rewinds to the start so callers step forward with Next.
        /// </summary>
        private static SNotation Record(string moves)
        {
            var n = new SNotation();
            new Kifu(false).FromString(n, "手合割：平手\n手数----指手---------消費時間--\n" + moves + "\n");
            n.First();
            return n;
        }

        /// <summary>
        /// Reads a private instance field by name; a wrong name makes GetField return null, and the
        /// GetValue call then throws.
        /// </summary>
        private static T Field<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static void Call(object form, string name, params object[] args)
        {
            form.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
        }

        /// <summary>ドッキングパネルに表示する (一覧の選択は表示したものだけ)</summary>
        private static Form Host(DockContent content)
        {
            var form = new Form { Width = 800, Height = 600 };
            var panel = new DockPanel { Dock = DockStyle.Fill, Theme = new PlainTheme() };
            form.Controls.Add(panel);
            form.Show();
            content.Show(panel, DockState.Document);
            Application.DoEvents();
            return form;
        }

        /// <summary>利用者が書き換えたように本文を変える</summary>
        private static void Edit(TextBox box, string text)
        {
            box.Text = text;
            box.Modified = true;
        }

        [Fact]
        public void CommentEditIsWrittenBackToItsMoveWithKeepThenComment()
        {
            // Move 1 carries a plain comment and an analysis line. After the edit, CommentList
            // holds the two edited lines followed by the analysis line, so storing replaces only
            // the plain comment.
            SNotation notation = Record("1 ７六歩(77)\n*古い\n**検討 候補1 評価値 50 読み筋 △３四歩\n2 ３四歩(33)\n*二手目");
            notation.Next(1);
            var ids = new List<NotationEventId>();
            using (var form = new CommentForm())
            {
                form.NotationChanged += (s, e) => ids.Add(e.EventId);
                // The box shows only the plain comment of the current move, not the analysis line.
                form.Notation = notation;
                var box = Field<TextBox>(form, "commentTextBox");
                Assert.Equal("古い", box.Text);

                Edit(box, "新しい\r\n二行目\r\n");
                // Two stores in a row give KEEP and COMMENT once each: the second call finds
                // nothing new and raises nothing. The trailing line break leaves no empty entry in
                // CommentList.
                form.StoraComment();
                form.StoraComment();
                Assert.Equal(new[] { NotationEventId.KEEP, NotationEventId.COMMENT }, ids.ToArray());
                Assert.Equal(new[] { "新しい", "二行目", "*検討 候補1 評価値 50 読み筋 △３四歩" }, notation.MoveCurrent.CommentList);

                // 書き戻す前に次の手へ進んでも、編集した手に書き戻してから次の手を表示する
                MoveNode first = notation.MoveCurrent;
                Edit(box, "移動前");
                notation.Next(1);
                // After Next, UpdateNotation must first write the pending edit to the move it was
                // typed on (first), not to the new current move, and only then show move 2's
                // comment. That write-back brings the event count from 2 to 4.
                form.UpdateNotation(NotationEventId.NEXT);
                Assert.Equal("移動前", first.Comment);
                Assert.Equal("二手目", box.Text);
                Assert.Equal(4, ids.Count);
            }
        }

        [Fact]
        public void BookCommentEditIsWrittenBackToItsStateAndRaisesComment()
        {
            var book = new SBook();
            book.Add(Record("1 ７六歩(77)\n2 ３四歩(33)"), new SBookAddOption { Moves = 2 });
            // Cleared so the Edited check below shows that the comment write set it.
            book.Edited = false;
            SBookState first = book.BookStates[0], second = first.Moves[0].NextState;
            var ids = new List<BookEventId>();
            using (var form = new BookCommentForm())
            {
                form.BookChanged += (s, e) => ids.Add(e.EventId);
                form.Book = book;
                form.BookState = first;
                var box = Field<TextBox>(form, "commentTextBox");
                Edit(box, "序盤\r\n角道");
                // Switching to another state stores the pending edit into the state it was typed
                // for, with CRLF turned into LF, and raises a single Comment event.
                form.BookState = second;
                Assert.Equal("序盤\n角道", first.Comment);
                Assert.True(book.Edited);
                Assert.Equal(BookEventId.Comment, Assert.Single(ids));

                // Nothing was modified since, so storing again raises no further event.
                form.StoraComment();
                Assert.Single(ids);
                // A null state leaves the box empty and read-only.
                form.BookState = null;
                Assert.True(box.ReadOnly);
                Assert.Equal(string.Empty, box.Text);
            }
        }

        [Fact]
        public void AnalyzeCommentLineBecomesBranchOrBookEval()
        {
            var game = new Game();
            // One engine line and two candidate lines after move 1. The first candidate has depth
            // 10/15, 5000 nodes and value 80. The second has value -30 and no depth or nodes.
            game.Notation = Record("1 ７六歩(77)\n**エンジン 0 Lesserkai\n**検討 0 候補1 深さ 10/15 ノード数 5000 評価値 80 読み筋 △８四歩(83) ▲２六歩(27)\n**検討 0 候補2 評価値 -30 読み筋 ▲２六歩(27)");
            game.Notation.Next(1);
            game.Book = new SBook();
            game.Book.Add(Record("1 ７六歩(77)\n2 ３四歩(33)"), new SBookAddOption { Moves = 2 });
            var ids = new List<NotationEventId>();
            int bookChanged = 0;
            using (var form = new AnalyzeCommentForm())
            using (Host(form))
            {
                form.NotationChanged += (s, e) => ids.Add(e.EventId);
                form.BookChanged += (s, e) => bookChanged++;
                form.Game = game;
                var list = Field<ListView>(form, "listView1");
                // The first five columns of each row are engine, rank, value, depth and nodes. The
                // second candidate's missing depth and node count show as empty cells.
                Assert.Equal(new[] { "Lesserkai|1|80|10/15|5000", "Lesserkai|2|-30||" },
                    list.Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Take(5).Select(s => s.Text))));

                foreach (ListViewItem item in list.Items)
                {
                    item.Selected = true;
                }
                // With both rows selected, the private handler is invoked with a null sender.
                Call(form, "addBranchMenuItem_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { NotationEventId.KEEP, NotationEventId.OTHER }, ids.ToArray());
                // The current move stays at 1. The white line starting △８四歩 becomes a child of
                // move 1, while the black line starting ▲２六歩 becomes an alternative to move 1
                // itself, that is, a child of its parent.
                Assert.Equal(1, game.Notation.MoveCurrent.Number);
                Assert.Equal("８四歩(83)", Kifu.GetMoveString(game.Notation.MoveCurrent.Children.Last()));
                Assert.Equal("２六歩(27)", Kifu.GetMoveString(game.Notation.MoveCurrent.Parent.Children.Last()));

                // 後手番の読み筋は現在の局面、先手番の読み筋は一つ前の局面の評価になる
                Call(form, "addBookMenuItem_Click", null, EventArgs.Empty);
                Assert.Equal(1, bookChanged);
                // BookStates[1] is the position after ７六歩 and BookStates[0] the start position.
                // The value 80, with its depth, selective depth, nodes and engine name, lands on
                // the former, and -30 on the latter, one eval each.
                SBookEval after = game.Book.BookStates[1].Evals.Single(), before = game.Book.BookStates[0].Evals.Single();
                Assert.Equal("80/10/15/5000/Lesserkai", $"{after.EvalutionValue}/{after.Depth}/{after.SelDepth}/{after.Nodes}/{after.EngineName}");
                Assert.Equal(-30, before.EvalutionValue);
            }
        }

        [Fact]
        public void BookDiagramClickGoesToMoveAndRightClickRotatesMark()
        {
            var game = new Game();
            game.Book = new SBook();
            game.Book.Add(Record("1 ７六歩(77)\n2 ３四歩(33)"), new SBookAddOption { Moves = 2 });
            var ids = new List<NotationEventId>();
            int bookChanged = 0;
            using (var form = new BookDiagramForm())
            {
                form.NotationChanged += (s, e) => ids.Add(e.EventId);
                form.BookChanged += (s, e) => bookChanged++;
                form.Game = game;
                // Build recomputes the diagram before every click. The point is x = 12 + column ×
                // (cellWidth + 16), y = 12, so if cellWidth were 40, column 1 would be clicked at
                // x = 68.
                Action<MouseButtons, int> click = (button, column) =>
                {
                    Call(form, "Build");
                    Call(form, "diagramPanel_MouseClick", null, new MouseEventArgs(button, 1, 12 + column * (Field<int>(form, "cellWidth") + 16), 12, 0));
                };

                // 二手目をクリックするとそこまで進む (棋譜にないので分岐として加える)
                click(MouseButtons.Left, 1);
                Assert.Equal(new[] { NotationEventId.KEEP, NotationEventId.OTHER }, ids.ToArray());
                Assert.Equal(2, game.Notation.MoveCurrent.Number);
                Assert.Equal("３四歩(33)", Kifu.GetMoveString(game.Notation.MoveCurrent));

                // 棋譜にある手へは移動だけ
                game.Notation.First();
                // Lets the diagram follow the rewound position before the next click.
                form.UpdateBook(BookEventId.Other);
                ids.Clear();
                click(MouseButtons.Left, 0);
                Assert.Equal(new[] { NotationEventId.CHANGE_POSITION }, ids.ToArray());
                Assert.Equal("７六歩(77)", Kifu.GetMoveString(game.Notation.MoveCurrent));

                form.UpdateBook(BookEventId.Other);
                // Two right clicks leave the ３四歩 entry of the position after ７六歩 marked Forced,
                // and each click raises BookChanged, hence the count of 2.
                click(MouseButtons.Right, 0);
                click(MouseButtons.Right, 0);
                Assert.Equal(SBookMoveEvalution.Forced, game.Book.BookStates[1].Moves[0].Evalution);
                Assert.Equal(2, bookChanged);
            }
        }
    }
}
