/*
 * Exercises the game-record tree: moves written as USI text are played into an SNotation, which is
 * then walked, branched, merged, pruned, copied and searched. Play builds the record through
 * AddMove, while Replay plays the same moves on a bare SPosition. Comparing hash keys between the
 * two checks that every navigation call leaves SNotation.Position matching the node it calls
 * current. Line turns the currently selected line into text, so the branch that is current can be
 * asserted.
 */
using System.Linq;
using ShogiLib;
using Xunit;

namespace ShogiGUI.Tests
{
    /// <summary>
    /// 棋譜の木 (SNotation / MoveNode) のテスト
    /// </summary>
    public class NotationTests
    {
        private static int Sq(string s)
        {
            // File digit and rank letter, so "7g" gives file 7 and rank 'g' - 'a' + 1 = 7, both
            // passed through Square's converters.
            return Square.Make(Square.ToFile(s[0] - '0'), Square.ToRank(s[1] - 'a' + 1));
        }

        /// <summary>USI 形式の盤上の指し手 (駒・取った駒なし = エンジンの指し手と同じ)</summary>
        private static MoveDataEx M(string usi)
        {
            // Only the squares and the move type are set; piece and captured piece stay empty for
            // AddMove to fill in, as the first test checks. A trailing '+' selects
            // MoveType.MoveMask as the promoting move.
            var m = new MoveDataEx(usi.EndsWith("+") ? MoveType.MoveMask : MoveType.MoveFlag);
            m.FromSquare = Sq(usi.Substring(0, 2));
            m.ToSquare = Sq(usi.Substring(2, 2));
            return m;
        }

        private static SNotation Play(params string[] moves)
        {
            var n = new SNotation();
            foreach (var m in moves)
            {
                // Each AddMove appends after the current node and makes the new node current, so
                // the moves form one line from the root.
                n.AddMove(M(m));
            }
            return n;
        }

        private static SPosition Replay(params string[] moves)
        {
            // Builds the expected position without the tree, as an independent reference for hash
            // keys.
            var p = new SPosition();
            foreach (var m in moves)
            {
                p.Move(M(m));
            }
            return p;
        }

        private static string Line(SNotation n)
        {
            // MoveNodes[0] is the root holding the start position, so it is skipped. Each later
            // node on the current line prints as Number:ToSquare.
            return string.Join(" ", n.MoveNodes.Skip(1).Select(x => x.Number + ":" + x.ToSquare));
        }

        [Fact]
        public void AddMove_StoresCompleteNode_AndPrevRestores()
        {
            // After 7g7f and 3c3d the diagonal is open, so 8h2b+ captures on 2b: the node must
            // record the moving piece, the captured piece and the Capture flag, and the board
            // shows the promoted piece.
            var n = Play("7g7f", "3c3d", "8h2b+");
            var node = n.MoveCurrent;
            Assert.Equal(Piece.BKA, node.Piece);
            Assert.Equal(Piece.WKA, node.CapturePiece);
            Assert.True(node.MoveType.HasFlag(MoveType.Capture));
            Assert.Equal(3, node.Number);
            Assert.Equal(n.Position.HashKey, node.Key);
            Assert.Equal(Piece.BUM, n.Position.GetPiece(Sq("2b")));

            // 3a2b recaptures on the square of the previous move, which AddMove marks with
            // MoveType.Same; the captured piece is the promoted one.
            n.AddMove(M("3a2b"));
            Assert.True(n.MoveCurrent.MoveType.HasFlag(MoveType.Same));
            Assert.Equal(Piece.BUM, n.MoveCurrent.CapturePiece);

            // Going back keeps the branch: the node for move 2 is also Position.MoveLast, and its
            // ChildCurrent still points at the move to 2b.
            Assert.True(n.Prev(2));
            Assert.Equal(Replay("7g7f", "3c3d").HashKey, n.Position.HashKey);
            Assert.Same(n.MoveCurrent, n.Position.MoveLast);
            Assert.Equal(Sq("2b"), n.MoveCurrent.ChildCurrent.ToSquare);
            // Next(5) with only two moves ahead still succeeds and stops at move 4, while Next at
            // the end of the line fails.
            Assert.True(n.Next(5));
            Assert.Equal(4, n.MoveCurrent.Number);
            Assert.False(n.Next(1));
            n.First();
            Assert.False(n.Prev(1));
            Assert.Equal(new SPosition().HashKey, n.Position.HashKey);
        }

        [Theory]
        [InlineData(MoveAddMode.ADD, 2, 1, false)]
        [InlineData(MoveAddMode.INSERT, 2, 0, false)]
        [InlineData(MoveAddMode.MERGE, 1, 0, false)]
        [InlineData(MoveAddMode.ADD_MERGE, 1, 0, true)]
        public void AddMove_Modes(MoveAddMode mode, int children, int index, bool commentMerged)
        {
            var n = Play("7g7f", "3c3d");
            var first = n.MoveFirst.Children[0];
            n.First();
            var m = M("7g7f");
            m.CommentAdd("c");
            // Adds 7g7f again from the root, where it already exists. ADD appends a second child
            // at index 1, INSERT puts it at index 0, MERGE reuses the existing node, and ADD_MERGE
            // also copies the new move's comment onto that node.
            n.AddMove(m, mode, true);

            Assert.Equal(children, n.MoveFirst.Children.Count);
            Assert.Equal(index, n.MoveFirst.GetChildIndex(n.MoveCurrent));
            // The existing child object becomes current only in the modes that leave one child.
            Assert.Equal(children == 1, ReferenceEquals(first, n.MoveCurrent));
            Assert.Equal(commentMerged, first.CommentList.Contains("c"));
            Assert.Equal(1, n.MoveCurrent.Number);
        }

        [Fact]
        public void Branch_ChangeCurrent_And_ChangeChildCurrent()
        {
            // Prev(2) goes back to move 1, so 8c8d becomes a second reply and the following 2g2f
            // continues that branch.
            var n = Play("7g7f", "3c3d", "2g2f");
            n.Prev(2);
            n.AddMove(M("8c8d"));
            n.AddMove(M("2g2f"));
            Assert.Equal($"1:{Sq("7f")} 2:{Sq("8d")} 3:{Sq("2f")}", Line(n));
            // The parameterless GetChildIndex on move 1 gives 1, the index of the 8c8d branch it
            // now follows.
            Assert.Equal(1, n.MovePrev.Parent.GetChildIndex());

            n.Prev(1);
            // From move 2, switching to child 0 of its parent makes the 3c3d sibling current and
            // rebuilds the position for it. Index 2 does not exist, so that call fails.
            Assert.True(n.ChangeChildCurrent(0));
            Assert.Equal(Sq("3d"), n.MoveCurrent.ToSquare);
            Assert.Equal(Replay("7g7f", "3c3d").HashKey, n.Position.HashKey);
            Assert.False(n.ChangeChildCurrent(2));

            // A number past the end stops at the last node of the line (move 3, 2g2f after 3d).
            // Asking for the move already current returns false.
            Assert.True(n.ChangeCurrent(99));
            Assert.Equal(3, n.MoveCurrent.Number);
            Assert.False(n.ChangeCurrent(3));
            Assert.Equal(Replay("7g7f", "3c3d", "2g2f").HashKey, n.Position.HashKey);

            // The path root → 7f → 8d → 2f; ChangeCurrent on a node inside the tree reselects
            // every branch along that path.
            var other = n.MoveFirst.Children[0].Children[1].Children[0];
            Assert.True(n.ChangeCurrent(other));
            Assert.Equal($"1:{Sq("7f")} 2:{Sq("8d")} 3:{Sq("2f")}", Line(n));
            Assert.Equal(Replay("7g7f", "8c8d", "2g2f").HashKey, n.Position.HashKey);
            // A MoveNode copied from a tree node is not itself in the tree, so it cannot become
            // current.
            Assert.False(n.ChangeCurrent(new MoveNode(other)));
        }

        [Fact]
        public void Merge_Notations()
        {
            var a = Play("7g7f", "3c3d");
            var b = Play("7g7f", "8c8d", "2g2f");
            b.Prev(1);
            // b is positioned at move 2 (8c8d). Merging into a is expected to fold the shared
            // 7g7f, add 8c8d as a second reply, carry 2g2f under it, and move a's current node to
            // match b's. A null argument leaves a unchanged.
            a.Merge(b);
            a.Merge(null);

            Assert.Single(a.MoveFirst.Children);
            Assert.Equal(2, a.MoveFirst.Children[0].Children.Count);
            Assert.Equal(2, a.MoveCurrent.Number);
            Assert.Equal(Sq("8d"), a.MoveCurrent.ToSquare);
            Assert.Equal(Replay("7g7f", "8c8d").HashKey, a.Position.HashKey);
            Assert.Equal(Replay("7g7f", "8c8d", "2g2f").HashKey, a.MoveCurrent.Children[0].Key);
        }

        [Fact]
        public void Merge_FoldsEqualBranches()
        {
            var n = Play("7g7f", "3c3d");
            n.First();
            // Passing ADD with true forces a second, identical 7g7f child at the root, which is
            // then extended to 3c3d and 2g2f.
            n.AddMove(M("7g7f"), MoveAddMode.ADD, true);
            n.AddMove(M("3c3d"));
            n.AddMove(M("2g2f"));
            var root = n.MoveFirst;

            // An index of -1 is rejected without changing the two children.
            n.Merge(root, -1, 1);
            Assert.Equal(2, root.Children.Count);

            // Folding child 1 into child 0 leaves one 7g7f and one 3c3d. The current 2f node is
            // re-parented under the surviving 3d node, so the position is unchanged.
            n.Merge(root, 0, 1);
            Assert.Single(root.Children);
            Assert.Single(root.Children[0].Children);
            Assert.Equal(3, n.MoveCurrent.Number);
            Assert.Same(root.Children[0].Children[0], n.MoveCurrent.Parent);
            Assert.Equal(Replay("7g7f", "3c3d", "2g2f").HashKey, n.Position.HashKey);
        }

        [Fact]
        public void Remove_MovesCurrentToParent()
        {
            var n = Play("7g7f", "3c3d", "2g2f");
            var second = n.MovePrev;
            // Removing move 2 drops its subtree, which held the current node, so current falls
            // back to the parent at move 1.
            Assert.True(n.Remove(second));
            Assert.Equal(1, n.MoveCurrent.Number);
            Assert.Empty(n.MoveCurrent.Children);
            Assert.Equal(Replay("7g7f").HashKey, n.Position.HashKey);
            // A node already detached, and the root, cannot be removed.
            Assert.False(n.Remove(second));
            Assert.False(n.Remove(n.MoveFirst));
        }

        [Fact]
        public void DeleteNotCurrent_KeepsOnlyPathToCurrent()
        {
            var n = Play("7g7f", "3c3d", "2g2f");
            n.Prev(2);
            n.AddMove(M("8c8d"));
            // Back on the 3c3d branch at move 2. DeleteNotCurrent should keep only root → 7f → 3d,
            // dropping the 8d sibling and also the 2f after the current node.
            n.ChangeChildCurrent(0);
            n.DeleteNotCurrent();
            Assert.Equal(2, n.Count);
            Assert.Single(n.MovePrev.Children);
            Assert.Empty(n.MoveCurrent.Children);
        }

        [Fact]
        public void Matta_And_Continue()
        {
            var n = Play("7g7f", "3c3d", "2g2f", "8c8d");
            var stop = new MoveDataEx(MoveType.Stop);
            // A Stop node ends the record and is reported through Result.
            n.AddMove(stop);
            Assert.Equal(MoveType.Stop, n.Result);
            // Continue(false) returns to move 4 and keeps the Stop node as a child. Continue(true)
            // from the Stop node removes it, and once none is left it returns false.
            Assert.True(n.Continue(false));
            Assert.Equal(4, n.MoveCurrent.Number);
            Assert.Single(n.MoveCurrent.Children);
            n.Next(1);
            Assert.True(n.Continue(true));
            Assert.Empty(n.MoveCurrent.Children);
            Assert.False(n.Continue(true));

            n.AddMove(stop);
            // Matta after a Stop removes the result and takes back the last move of each side,
            // leaving move 2 with Black to move and no children.
            n.Matta();
            Assert.Equal(2, n.MoveCurrent.Number);
            Assert.Equal(PlayerColor.Black, n.Position.Turn);
            Assert.Empty(n.MoveCurrent.Children);
            Assert.Equal(MoveType.NONE, n.Result);
        }

        [Fact]
        public void Copy_IsIndependent()
        {
            var n = Play("7g7f", "3c3d", "2g2f");
            n.Prev(1);
            n.KifuInfos["開始日時"] = "x";
            // The copy constructor keeps the current node (move 2) and its position.
            var c = new SNotation(n);
            Assert.Equal(2, c.MoveCurrent.Number);
            Assert.Equal(n.Position.HashKey, c.Position.HashKey);

            // Each change on the copy — a new branch, a comment, cleared game info — must leave
            // the original's tree, comments, position and KifuInfos unchanged.
            c.AddMove(M("8c8d"));
            c.MoveFirst.Children[0].CommentAdd("c");
            c.KifuInfos.Clear();
            Assert.Single(n.MoveCurrent.Children);
            Assert.Empty(n.MoveFirst.Children[0].CommentList);
            Assert.Equal(Replay("7g7f", "3c3d").HashKey, n.Position.HashKey);
            Assert.Equal("x", n.KifuInfos["開始日時"]);
        }

        [Fact]
        public void FindMoveNode_BySnapshotAndKey()
        {
            var n = Play("7g7f", "3c3d", "2g2f");
            // The snapshot is a detached copy of move 2. FindMoveNode still locates the matching
            // tree node after the current node has gone back to the root.
            var snap = new MoveNode(n.MovePrev);
            n.First();
            Assert.Same(n.MoveFirst.Children[0].Children[0], n.FindMoveNode(snap));
            Assert.Same(n.MoveFirst.Children[0], n.FindMoveNode(Replay("7g7f").HashKey));
            // A position never reached in the tree gives null, as does a null snapshot.
            Assert.Null(n.FindMoveNode(Replay("2g2f").HashKey));
            Assert.Null(n.FindMoveNode((MoveNode)null));
        }

        [Fact]
        public void TotalTime_And_Search()
        {
            var n = new SNotation();
            int t = 1;
            foreach (var s in new[] { "7g7f", "3c3d", "2g2f" })
            {
                var m = M(s);
                // Times 1, 10 and 100. Black plays moves 1 and 3 (1 + 100 = 101), and White plays
                // move 2 (10).
                m.Time = t;
                t *= 10;
                n.AddMove(m);
            }
            n.MovePrev.CommentAdd("find me");
            Assert.Equal(101, n.TotalTime(PlayerColor.Black));
            Assert.Equal(10, n.TotalTime(PlayerColor.White));

            // From the last move nothing comes later, and SearchPrev finds the comment on move 2.
            // While on that move, SearchNext with true matches it, and with false nothing further
            // is found.
            Assert.False(n.SearchNext("find", false));
            Assert.True(n.SearchPrev("find"));
            Assert.Equal(2, n.MoveCurrent.Number);
            Assert.True(n.SearchNext("find", true));
            Assert.False(n.SearchNext("find", false));
        }

        [Theory]
        [InlineData("8b", Handicap.HI, false)]
        [InlineData("5c", Handicap.OTHER, true)]
        public void EditedStart_DecisionHandicap(string square, Handicap handicap, bool output)
        {
            var n = Play("7g7f");
            n.First();
            // InitEdit clears the moves (Count 0) so the start position can be edited.
            n.InitEdit();
            Assert.Equal(0, n.Count);
            n.Position.SetPiece(Sq(square), Piece.NoPiece);
            n.Position.Turn = PlayerColor.White;
            // After the manual edit the hash key is recomputed. The start position and root key
            // must then follow the edited position, as the last asserts check.
            n.InitHashKey();
            // With White to move, removing the 8b piece is classified as Handicap.HI and needs no
            // initial-position output. Removing the 5c piece matches no handicap, giving OTHER
            // with output.
            n.DecisionHandicap();
            Assert.Equal(handicap, n.Handicap);
            Assert.Equal(output, n.IsOutputInitialPosition);
            Assert.Equal(n.Position.HashKey, n.InitialPosition.HashKey);
            Assert.Equal(n.Position.HashKey, n.MoveFirst.Key);
        }
    }
}
