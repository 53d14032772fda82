/*
 * Tests SBook, the opening book, with tiny KIF records. Record parses move text into an SNotation
 * at its start, Book adds records using the options from Option, and At gives the position after n
 * moves so states can be looked up by position. Dump turns a whole book into one string, so
 * save/load and merge are checked by comparing two dumps. Other tests cover move packing, pruning
 * by move or by game count, GPS binary books and KIF export.
 */
using System.IO;
using System.Linq;
using System.Text;
using ShogiLib;
using Xunit;

namespace ShogiGUI.Tests
{
    /// <summary>
    /// 定跡 (SBook) の登録・保存・併合・削除・GPS定跡・KIF出力のテスト
    /// </summary>
    public class BookTests
    {
        // 先手番で投了(後手勝ち)、後手番で投了(先手勝ち)
        private const string A = "1 ７六歩(77)\n*角道\n2 ３四歩(33)\n3 投了";
        /// <summary>
        /// A and B share ７六歩, so their first-move comments 角道 and 飛車先 fall on one state;
        /// PriorityOriginal decides which one stays.
        /// </summary>
        private const string B = "1 ７六歩(77)\n*飛車先\n2 ８四歩(83)\n3 ２六歩(27)\n4 投了";

        /// <summary>
        /// The moves get an even-game KIF header and move-table heading so Kifu can parse them;
        /// First puts the notation back at the starting position.
        /// </summary>
        private static SNotation Record(string moves)
        {
            var n = new SNotation();
            new Kifu(false).FromString(n, "手合割：平手\n手数----指手---------消費時間--\n" + moves + "\n");
            n.First();
            return n;
        }

        /// <summary>
        /// Moves caps the plies taken from each record: with 2, A and B give four states, which are
        /// the start, the position after ７六歩 and one after each reply.
        /// </summary>
        private static SBookAddOption Option(bool priorityOriginal, bool whiteNotAdd = false, int moves = 2)
        {
            return new SBookAddOption { Moves = moves, PriorityOriginal = priorityOriginal, Comment = true, WhiteWeightNotAdd = whiteNotAdd };
        }

        private static SBook Book(bool priorityOriginal, params string[] records)
        {
            var book = new SBook();
            foreach (string r in records)
            {
                book.Add(Record(r), Option(priorityOriginal));
            }
            return book;
        }

        /// <summary>局面 n 手目 (記録 r の本譜)</summary>
        private static SPosition At(string r, int n)
        {
            SNotation notation = Record(r);
            notation.Next(n);
            return notation.Position;
        }

        /// <summary>
        /// Each move shows the index of its NextState in BookStates, so equal dumps also mean equal
        /// state order and equal links.
        /// </summary>
        private static string Dump(SBook book)
        {
            return string.Join("\n", book.BookStates.Select(s => $"{s.HashKey.GetHashCode()} {s.Turn} {s.Games} {s.WonBlack} {s.WonWhite} [{s.Comment}] {s.Position}: "
                + string.Join(",", s.Moves.Select(m => $"{Kifu.GetMoveString(m.GetMoveData())}/{m.Weight}/{m.Evalution}/{book.BookStates.IndexOf(m.NextState)}"))
                + " | " + string.Join(",", s.Evals.Select(e => $"{e.EvalutionValue}/{e.Depth}/{e.SelDepth}/{e.Nodes}/{e.EngineName}/{e.Variation}"))));
        }

        /// <summary>
        /// In case one, A's reply and comment come first and White's moves get weight 100. In case
        /// two, PriorityOriginal false puts B's ８四歩 first with its comment, and WhiteWeightNotAdd
        /// leaves White's weights at 0. firstWonBlack follows that reply's record: A is a White
        /// win, B a Black win.
        /// </summary>
        [Theory]
        [InlineData(true, false, "３四歩(33)", 100, "角道", 0)]
        [InlineData(false, true, "８四歩(83)", 0, "飛車先", 1)]
        public void AddRecordCountsGamesWinsAndMoves(bool priorityOriginal, bool whiteNotAdd, string first, int whiteWeight, string comment, int firstWonBlack)
        {
            var book = new SBook();
            book.Add(Record(A), Option(priorityOriginal, whiteNotAdd));
            book.Add(Record(B), Option(priorityOriginal, whiteNotAdd));

            Assert.True(book.Edited);
            Assert.Equal(4, book.BookStates.Count);     // 2手まで
            SBookState root = book.BookStates[0];
            Assert.Equal(Sfen.PositionToString(new SPosition(), 1), root.Position);
            Assert.Equal(new[] { 2, 1, 1 }, new[] { root.Games, root.WonBlack, root.WonWhite });
            SBookMove m = Assert.Single(root.Moves);
            // Each record adds 100 to a move it plays, so ７六歩, played in both records, has 200.
            Assert.Equal(200, m.Weight);
            SBookState s1 = m.NextState;
            Assert.Same(s1, book.GetBookState(At(A, 1)));
            Assert.Equal(PlayerColor.White, s1.Turn);
            Assert.Equal(comment, s1.Comment);
            Assert.Equal(first, Kifu.GetMoveString(s1.Moves[0].GetMoveData()));
            Assert.All(s1.Moves, x => Assert.Equal(whiteWeight, x.Weight));
            Assert.Equal(new[] { 1, firstWonBlack, 1 - firstWonBlack }, new[] { s1.Moves[0].NextState.Games, s1.Moves[0].NextState.WonBlack, s1.Moves[0].NextState.WonWhite });
        }

        /// <summary>
        /// Each case packs a move with MoveFromMoveData and reads it back with GetMoveData; the
        /// turn is kept on the SBookMove itself.
        /// </summary>
        [Theory]
        [InlineData(0, 40, MoveType.DropFlag, Piece.WKI, Piece.NoPiece, PlayerColor.White)]
        [InlineData(60, 51, MoveType.MoveFlag, Piece.BFU, Piece.NoPiece, PlayerColor.Black)]
        [InlineData(70, 10, MoveType.MoveMask | MoveType.Capture, Piece.BKA, Piece.WKE, PlayerColor.Black)]
        public void MovePackingRoundTrips(int from, int to, MoveType type, Piece piece, Piece capture, PlayerColor turn)
        {
            var m = new SBookMove { Move = SBookMove.MoveFromMoveData(from, to, type, piece, capture, turn) };
            MoveData d = m.GetMoveData();
            Assert.Equal((from, to, type, piece, capture, turn), (d.FromSquare, d.ToSquare, d.MoveType, d.Piece, d.CapturePiece, m.Turn));
        }

        [Fact]
        public void SaveThenLoadGivesTheSameBook()
        {
            const string c = "1 ７六歩(77)\n2 ３四歩(33)\n3 ２二角成(88)\n4 同　銀(31)";  // 持ち駒のある局面
            SBook book = Book(true, A, B);
            // With a limit of 9 plies all four moves of c go in, including the bishop trade that
            // leaves pieces in hand.
            book.Add(Record(c), Option(true, false, 9));
            book.BookStates[1].Moves[0].Evalution = SBookMoveEvalution.Good;
            // This node count is beyond the 32-bit range and must survive the file intact.
            book.BookStates[1].Evals.Add(new SBookEval { EvalutionValue = -50, Depth = 10, SelDepth = 20, Nodes = 1234567890123, EngineName = "e", Variation = "▲２六歩(27)" });
            string file = Path.GetTempFileName();
            SBook.Save(file, book);
            SBook loaded = SBook.Load(file);

            Assert.False(book.Edited);
            Assert.False(loaded.Edited);
            Assert.Equal(Dump(book), Dump(loaded));
            // The last loaded state is c's position after four moves, so states keep the order
            // they were added in and can still be found by position.
            Assert.Same(loaded.BookStates.Last(), loaded.GetBookState(At(c, 4)));
        }

        [Theory]
        [InlineData(true, "角道")]
        [InlineData(false, "飛車先")]
        public void MergeEqualsAddingBothRecords(bool priorityOriginal, string comment)
        {
            // Merging B's book into A's must give exactly what adding A and then B gives,
            // including the choice of comment.
            SBook merged = Book(priorityOriginal, A);
            merged.Merge(Book(priorityOriginal, B), Option(priorityOriginal));

            Assert.Equal(Dump(Book(priorityOriginal, A, B)), Dump(merged));
            Assert.Equal(comment, merged.BookStates[1].Comment);
        }

        [Fact]
        public void DeleteMoveKeepsTransposition()
        {
            // t2 reaches t1's position after three moves by another order. t1 gives five states
            // (the start and four more), and t2 adds two new ones, making seven.
            const string t1 = "1 ７六歩(77)\n2 ３四歩(33)\n3 ２六歩(27)\n4 ８四歩(83)";
            var book = new SBook();
            book.Add(Record(t1), Option(true, false, 99));
            SNotation t2 = Record("1 ２六歩(27)\n2 ３四歩(33)\n3 ７六歩(77)");
            // Next after each Add keeps the notation in step with the node being added.
            foreach (MoveNode node in t2.MoveFirst.ChildCurrents.ToList())
            {
                Assert.True(book.Add(node, t2));
                t2.Next(1);
            }
            t2.First();
            Assert.False(book.Add(t2.MoveFirst.Children[0], t2));
            Assert.Equal(7, book.BookStates.Count);

            // Deleting the root's ７六歩 drops the two states reached only through it. t1's third
            // state stays because t2 still reaches it, and the fourth stays with it: 7 − 2 = 5.
            book.DeleteMove(book.BookStates[0], book.BookStates[0].Moves[0]);

            Assert.Equal(5, book.BookStates.Count);
            Assert.Equal(5, book.Books.Count);
            Assert.False(book.ContainsKey(At(t1, 1)) || book.ContainsKey(At(t1, 2)));
            Assert.True(book.ContainsKey(At(t1, 3)) && book.ContainsKey(At(t1, 4)));
        }

        [Theory]
        [InlineData(0, 4)]
        [InlineData(2, 3)]
        [InlineData(4, 0)]
        public void DeleteMinimalGamesDropsRareStates(int minimalGames, int states)
        {
            SBook book = Book(true, A, A, B);    // 局面の対局数 3, 3, 2, 1
            book.DeleteMinimalGames(minimalGames);

            // States with fewer games than minimalGames are dropped: 2 drops only the one-game
            // state after ８四歩, and 4 drops every state, the root included.
            Assert.Equal(states, book.BookStates.Count);
            Assert.Equal(states, book.Books.Count);
            // No remaining move may point to a dropped state.
            Assert.All(book.BookStates, s => Assert.All(s.Moves, m => Assert.Contains(m.NextState, book.BookStates)));
        }

        [Fact]
        public void GpsBookLoadsIntoStates()
        {
            // ヘッダ(版, 局面数, 手数, 開始局面)、局面(手の番号, 手数, 先手勝ち, 後手勝ち)、手(指し手, 次の局面, 重み)。ビッグエンディアン
            int fu = 10 << 24;
            // By the layout above, the root has one move starting at index 0 and 3 + 2 wins, so 5
            // games. State 1 has 2 + 2, so 4 games, and state 2 has no moves and 1 game. Move 0
            // leads to state 1 with weight 50, and move 1 to state 2 with weight 7.
            int[] words =
            {
                1, 3, 2, 0,
                0, 1, 3, 2,  1, 1, 2, 2,  2, 0, 1, 0,
                fu | 0x7677, 1, 50,  int.MinValue | fu | 0x3433, 2, 7,
            };
            string file = Path.GetTempFileName();
            // Each int becomes four bytes, most significant first.
            File.WriteAllBytes(file, words.SelectMany(w => new[] { (byte)(w >> 24), (byte)(w >> 16), (byte)(w >> 8), (byte)w }).ToArray());
            SBook book = GPSBook.Load(file);

            Assert.False(book.Edited);
            Assert.Equal(3, book.BookStates.Count);
            SBookState root = book.GetBookState(new SPosition());
            Assert.Equal(new[] { 5, 3, 2 }, new[] { root.Games, root.WonBlack, root.WonWhite });
            Assert.Equal("７六歩(77)/50", $"{Kifu.GetMoveString(root.Moves[0].GetMoveData())}/{root.Moves[0].Weight}");
            SBookState s1 = book.GetBookState(At(A, 1));
            Assert.Equal((4, PlayerColor.White, "３四歩(33)/7"), (s1.Games, s1.Turn, $"{Kifu.GetMoveString(s1.Moves[0].GetMoveData())}/{s1.Moves[0].Weight}"));
            SBookState s2 = book.GetBookState(At(A, 2));
            Assert.Equal((1, PlayerColor.Black, 0), (s2.Games, s2.Turn, s2.Moves.Count));
        }

        [Fact]
        public void KifExportReadsBackWithKifu()
        {
            string file = Path.GetTempFileName();
            SBookExport.ExportKif(Book(true, A, B), file, Encoding.UTF8);
            var n = new SNotation();
            new Kifu(false).Load(n, file, Encoding.UTF8);

            // The exported tree must hold one first move with A's comment and both replies, in the
            // order their records were added.
            MoveNode m1 = Assert.Single(n.MoveFirst.Children);
            Assert.Equal("角道", m1.Comment);
            Assert.Equal(new[] { "３四歩(33)", "８四歩(83)" }, m1.Children.Select(c => Kifu.GetMoveString(c)));
        }
    }
}
