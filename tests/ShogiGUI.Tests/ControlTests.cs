/*
 * Drives small WinForms controls of the program on a shown form and checks them by the events they
 * raise and the state they keep. M builds plain moves from USI text. Host gives each control a
 * live form, so message-driven behaviour such as layout and scrolling takes place, and the tests
 * dispose that form when done.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ShogiLib;
using Xunit;

namespace ShogiGUI.Tests
{
    /// <summary>
    /// 小さなコントロール (棋譜操作パネル、定跡編集用、フォント設定、駒アニメーション) のテスト
    /// </summary>
    public class ControlTests
    {
        /// <summary>
        /// Reads a four-character USI move: a digit gives the file, and a letter's distance from
        /// 'a' plus one gives the rank, so "7g7f" goes from file 7, rank 7 to file 7, rank 6. Drops
        /// and promotions are not handled.
        /// </summary>
        private static MoveDataEx M(string usi)
        {
            var m = new MoveDataEx(MoveType.MoveFlag);
            m.FromSquare = Square.Make(Square.ToFile(usi[0] - '0'), Square.ToRank(usi[1] - 'a' + 1));
            m.ToSquare = Square.Make(Square.ToFile(usi[2] - '0'), Square.ToRank(usi[3] - 'a' + 1));
            return m;
        }

        private static Form Host(Control control)
        {
            var form = new Form { ClientSize = new Size(400, 300) };
            form.Controls.Add(control);
            form.Show();
            // DoEvents lets the form handle its pending messages, so handles and layout exist
            // before the test acts on the control.
            Application.DoEvents();
            return form;
        }

        [Fact]
        public void ControlPanel_ButtonsStepSharedNotationAndRaiseEvents()
        {
            var notation = new SNotation();
            notation.AddMove(M("7g7f"));
            notation.AddMove(M("3c3d"));
            var panel = new ControlPanel { Notation = notation };
            var log = new List<string>();
            // The handler logs the event id with the current move number, read from the shared
            // notation after the panel has moved it.
            panel.NotationChanged += (s, e) => log.Add(e.EventId + ":" + notation.MoveCurrent.Number);
            panel.PlayClick += (s, e) => log.Add("play");
            panel.ReverseClick += (s, e) => log.Add("reverse");
            using (Host(panel))
            {
                // As the log shows, the buttons run first, previous, next, last, play and reverse.
                // Starting at move 2, previous gives PREV:1, first gives OTHER:0, next gives
                // NEXT:1 and last gives OTHER:2.
                var b = panel.Controls.OfType<Button>().ToArray();
                b[2].PerformClick();    // 最後にいるので進めない: 通知なし
                b[1].PerformClick();
                b[0].PerformClick();
                b[0].PerformClick();    // 最初にいるので通知なし
                b[2].PerformClick();
                b[3].PerformClick();
                b[4].PerformClick();
                b[5].PerformClick();
            }
            Assert.Equal(new[] { "PREV:1", "OTHER:0", "NEXT:1", "OTHER:2", "play", "reverse" }, log);
        }

        [Fact]
        public void ToolStripNumericUpDown_TagForwardsAndValueChangedComesFromItself()
        {
            var item = new ToolStripNumericUpDown { DecimalPlaces = 2, Maximum = 100 };
            object sender = null;
            object tagSeen = "unset";
            // The handler records the sender and the inner NumericUpDown's Tag at event time;
            // starting from "unset" lets a later null prove that the handler ran again.
            item.ValueChanged += (s, e) => { sender = s; tagSeen = item.NumericUpDown.Tag; };
            item.Tag = "変更中";
            item.Value = 5;
            // The event carries the tool-strip item as sender, and the item's Tag has been passed
            // on to the inner control.
            Assert.Same(item, sender);
            Assert.Equal("変更中", tagSeen);
            item.Tag = null;
            // Changing the inner control directly still raises the item's event, and the new value
            // reads back through item.Value.
            item.NumericUpDown.Value = 7.5m;
            Assert.Null(tagSeen);
            Assert.Equal(7.5m, item.Value);
        }

        [Fact]
        public void FontSettingControls_RaiseChangedOnlyOnUserAction()
        {
            var control = new FontSettingControl();
            var control2 = new FontSettingControl2();
            int changed = 0;
            control.Changed += (s, e) => changed++;
            control2.Changed += (s, e) => changed++;
            control.Checked = true;
            control.FontString = "Arial, 12pt";
            control2.FontString = "Arial, 12pt";
            Assert.Equal(0, changed);
            Assert.True(control.Checked);
            Assert.Equal("Arial, 12pt", control.FontString);

            // Unticking the inner check box, as a user would, raises Changed once, while the
            // property sets above raised nothing.
            control.Controls.OfType<CheckBox>().Single().Checked = false;   // 利用者がチェックを外す
            Assert.Equal(1, changed);
            Assert.False(control.Checked);
        }

        [Fact]
        public void ScrollListView_ScrollMovesCellEditorsAlong()
        {
            var list = new ScrollListView { View = View.Details, OwnerDraw = true, Dock = DockStyle.Fill };
            list.Columns.Add("a", 100);
            list.Columns.Add("b", 100);
            list.DrawItem += (s, e) => e.DrawDefault = true;
            list.DrawSubItem += (s, e) => e.DrawDefault = true;
            list.DrawColumnHeader += (s, e) => e.DrawDefault = true;
            for (int i = 0; i < 100; i++)
            {
                list.Items.Add(new ListViewItem(new[] { "a" + i, "b" + i }));
            }
            var combo = new ListViewComboBox { DrawMode = DrawMode.OwnerDrawFixed, DropDownStyle = ComboBoxStyle.DropDownList };
            combo.Items.AddRange(new object[] { "x", "y", "z" });
            list.ScrollEvent += (s, e) => combo.SetPosition(list, list.Items[3], 1);
            using (Host(list))
            {
                combo.SelectedIndex = 2;
                combo.Show(list, list.Items[3], 1);
                Assert.Same(list, combo.Parent);
                Assert.Equal(2, combo.SelectedIndex);
                // Left is 100 because column 1 starts after the 100-pixel first column.
                Assert.Equal(100, combo.Left);
                Assert.True(combo.Visible);

                // Scrolling to row 90 pushes row 3 above the view; the ScrollEvent handler then
                // repositions the combo, and it ends up hidden.
                list.EnsureVisible(90);
                Application.DoEvents();
                Assert.False(combo.Visible);    // 行が上に隠れたら隠す
                combo.Close();
            }
        }

        [Fact]
        public void ConsiderInfoControl_TakesFewerEnginesAfterClearAndMakesNoMoveFromARowWithoutMoves()
        {
            var notation = new SNotation();
            notation.AddMove(M("7g7f"));
            var info = new ThinkInfo { MoveNode = notation.MoveCurrent, Position = notation.Position };
            info.Items.Add(new ThinkInfoItem(1) { Eval = 120 });
            var control = new ConsiderInfoControl { Notation = notation, EnableMakeMove = true };
            using (Host(control))
            {
                for (int no = 0; no < 3; no++)
                {
                    control.AddConsiderInfo(no, new ConsiderEngineSettings(), info);
                }
                control.UpdateInfoAll();
                control.ClearConsiderInfo();
                // After the clear, adding only engine 0 must leave a single row.
                control.AddConsiderInfo(0, new ConsiderEngineSettings(), info);
                control.UpdateInfo(0, info);
                control.ListView.Items[0].Selected = true;
                // The private menu handler is called by reflection with row 0 selected. The item
                // has an evaluation but no moves, so no move is made and the notation stays at
                // move 1.
                typeof(ConsiderInfoControl).GetMethod("makeMoveToolStripMenuItem_Click", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(control, new object[] { null, EventArgs.Empty });
            }
            Assert.Single(control.ListView.Items);
            Assert.Equal(1, notation.MoveCurrent.Number);
        }

        [Fact]
        public void KomaMoveAnimation_PlaysQueuedMovesInOrder()
        {
            Point from = new Point(10, 10), to = new Point(90, 50);
            // The two functions give the screen points of a move's from and to squares; prev is
            // built from next so that it steps it back.
            var anim = new KomaMoveAnimation(40, m => from, m => to);
            var log = new List<string>();
            var next = new KomaMoveData(MoveDataDir.Next, new MoveData(MoveType.MoveFlag) { FromSquare = 1, ToSquare = 2, Piece = Piece.BFU });
            var prev = new KomaMoveData(MoveDataDir.Prev, next, new MoveData());
            anim.MoveStartEvent += (s, m) => log.Add("start " + m.Dir + " " + anim.NowPoint);
            anim.MoveEndEvent += (s, m) => log.Add("end " + m.Dir + " " + anim.NowPoint + " " + anim.IsAnimation());
            anim.SetAnimaSpeed(AnimaSpeed.Fast);

            anim.Add(next);
            anim.Add(prev);
            Assert.True(anim.IsMoving(1, Piece.BFU));   // 移動元の駒は描かない
            Assert.False(anim.IsMoving(2, Piece.BFU));
            // The loop stops after 100 frames at most, so a stuck animation fails the test instead
            // of hanging it.
            for (int i = 0; i < 100 && anim.IsAnimation(); i++)
            {
                anim.Animation();
            }
            // Moves play in the order they were added. next runs from (10,10) to (90,50), and
            // IsAnimation is still true at its end because prev is waiting; prev then runs back
            // and the queue empties.
            Assert.Equal(new[]
            {
                "start Next {X=10,Y=10}", "end Next {X=90,Y=50} True",
                "start Prev {X=90,Y=50}", "end Prev {X=10,Y=10} False",
            }, log);
            Assert.False(anim.IsMoving(1, Piece.BFU));
        }
    }
}
