/*
 * Checks reading and writing of game records as KIF, KI2, CSA, board diagrams and SFEN, move text
 * in each notation style, evaluation and analysis comments, encoding detection and fetching a
 * record over HTTP. Helpers build SNotation trees from USI move strings, add timed moves and read
 * the current line back as KIF move text. Sample and AssertSample form a pair, so every round trip
 * checks the same handicap, names, times, comments, branch and result.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using ShogiLib;
using Xunit;

namespace ShogiGUI.Tests
{
    public class FormatTests
    {
        /// <summary>
        /// The even-game start with move number 1, compared against a fresh SPosition.
        /// </summary>
        private const string StartSfen = "lnsgkgsnl/1r5b1/ppppppppp/9/9/9/PPPPPPPPP/1B5R1/LNSGKGSNL b - 1";

        /// <summary>
        /// Goes through the SFEN reader and ends on the last position, so callers get the position
        /// after every listed move. Only non-empty lists are passed; the empty case builds a new
        /// SNotation instead.
        /// </summary>
        private static SNotation Usi(string moves)
        {
            var n = new SNotation();
            Sfen.LoadNotation(n, "position startpos moves " + moves);
            n.Last();
            return n;
        }

        private static void Add(SNotation n, string usi, int time = 0)
        {
            // The move is parsed against the current position, so calls must come in play order.
            // Time is in milliseconds: 12000 is written as 0:12 in KIF text.
            MoveDataEx m = Sfen.ParseMove(n.Position, usi);
            m.Time = time;
            n.AddMove(m, MoveAddMode.ADD, true);
        }

        private static string[] MainLine(SNotation n)
        {
            // Skips the start node, which holds only the initial position and its comments, so the
            // first item is move 1.
            return n.MoveNodes.Skip(1).Select(m => Kifu.GetMoveString(m)).ToArray();
        }

        private static SNotation ReadKifu(string text)
        {
            var n = new SNotation();
            // The same reader takes the numbered KIF layout and the ▲△ KI2 layout, and throws
            // NotationException on a bad line.
            new Kifu(false).FromString(n, text);
            return n;
        }

        /// <summary>駒落ち・対局者名・時間・複数行コメント・分岐・結果のある棋譜</summary>
        private static SNotation Sample()
        {
            var n = new SNotation();
            // The handicap is set before any move, so the first move, 3c3d, is played by White.
            n.SetHandicap(Handicap.KA);
            n.BlackName = "下手さん";
            n.WhiteName = "上手さん";
            n.KifuInfos["開始日時"] = "2024/01/02 10:00:00";
            n.MoveFirst.CommentAdd("開始コメント");
            Add(n, "3c3d", 5000);
            Add(n, "7g7f", 12000);
            // The embedded newline must come back as two separate comment lines on this node.
            n.MoveCurrent.CommentAdd("一行目\n二行目");
            Add(n, "4a3b", 61000);
            // A result move carrying the colour of the side to move ends the main line; it reads
            // back as 投了 and as the notation's Result.
            n.AddMove(new MoveDataEx(MoveType.ResultFlag) { Piece = n.Position.Turn.PieceFlagFromColor() }, MoveAddMode.ADD, true);
            // Going back to move 1 and adding 2g2f makes a second child there, a branch at move 2
            // that KIF writes as 変化：2手.
            n.ChangeCurrent(1);
            Add(n, "2g2f");
            n.First();
            return n;
        }

        private static void AssertSample(SNotation n)
        {
            Assert.Equal(Handicap.KA, n.Handicap);
            Assert.Equal("下手さん", n.BlackName);
            Assert.Equal("上手さん", n.WhiteName);
            Assert.Equal("2024/01/02 10:00:00", n.KifuInfos["開始日時"]);
            Assert.Equal(new[] { "開始コメント" }, n.MoveFirst.CommentList);
            // The 2g2f branch must not appear here; it is reached only as the second child of move
            // 1, checked separately below.
            Assert.Equal(new[] { "３四歩(33)", "７六歩(77)", "３二金(41)", "投了" }, MainLine(n));
            // Take(3) leaves out the result node.
            Assert.Equal(new[] { 5000, 12000, 61000 }, n.MoveNodes.Skip(1).Take(3).Select(m => m.Time));
            Assert.Equal(new[] { "一行目", "二行目" }, n.MoveNodes.ElementAt(2).CommentList);
            Assert.Equal("２六歩(27)", Kifu.GetMoveString(n.MoveFirst.Children[0].Children[1]));
            Assert.Equal(MoveType.ResultFlag, n.Result);
        }

        [Fact]
        public void KifWrittenThenReadKeepsEverything()
        {
            string text = new Kifu(false).ToString(Sample());
            Assert.Contains("下手：下手さん", text);
            // 12000 ms appears as 0:12 for the move and 00:00:12 as Black's running total, since
            // it is Black's first move.
            Assert.Contains("   2 ７六歩(77)    ( 0:12/00:00:12)", text);
            Assert.Contains("変化：2手", text);
            AssertSample(ReadKifu(text));
        }

        [Theory]
        [InlineData(65001)]
        [InlineData(932)]
        public void KifFileRoundTripsInEachEncoding(int codePage)
        {
            string file = Path.GetTempFileName();
            try
            {
                // 65001 maps to Encoding.UTF8, and other pages are looked up by number. Load is
                // always handed 932, so the UTF-8 case passes only if the file's own encoding wins
                // over the one passed in.
                new Kifu(false).Save(Sample(), file, codePage == 65001 ? Encoding.UTF8 : Encoding.GetEncoding(codePage));
                // The written file must be identified as the page it was saved in.
                Assert.Equal(codePage, StringUtils.GetEncording(file).CodePage);
                var n = new SNotation();
                new Kifu(false).Load(n, file, Encoding.GetEncoding(932));
                AssertSample(n);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ReadsBookExportKif()
        {
            // The text has a *root comment on the start and 変化 blocks adding later siblings: first
            // at move 2 under ７六歩, then at move 1 under the start.
            var n = ReadKifu("#KIF version=2.0 encoding=UTF-8\n# ShogiGUI book export\n手合割：平手\n先手：\n後手：\n手数----指手---------消費時間--\n*root\n" +
                "   1 ７六歩(77)        (0:00/00:00:00)\n   2 ３四歩(33)        (0:00/00:00:00)\n   3 ２六歩(27)        (0:00/00:00:00)\n" +
                "変化：2手\n   2 ８四歩(83)        (0:00/00:00:00)\n変化：1手\n   1 ２六歩(27)        (0:00/00:00:00)\n");
            // The leading * of a comment line is dropped, leaving root.
            Assert.Equal(new[] { "root" }, n.MoveFirst.CommentList);
            Assert.Equal(new[] { "７六歩(77)", "２六歩(27)" }, n.MoveFirst.Children.Select(m => Kifu.GetMoveString(m)));
            Assert.Equal(new[] { "３四歩(33)", "８四歩(83)" }, n.MoveFirst.Children[0].Children.Select(m => Kifu.GetMoveString(m)));
            // The main line follows first children only, so both variations are left out.
            Assert.Equal(new[] { "７六歩(77)", "３四歩(33)", "２六歩(27)" }, MainLine(n));
        }

        [Fact]
        public void Ki2ReadsIntoExpectedPosition()
        {
            // KI2 moves carry no source square. 右 picks the gold on 4i over 6i, 同 reuses the
            // previous destination (giving 7i8h), and 中断 ends the record as MoveType.Stop.
            var n = ReadKifu("手合割：平手\n先手：A\n後手：B\n▲５八金右    △３四歩    ▲７六歩    △８八角成\n▲同　銀    △４五角打\nまで6手で中断\n");
            // Six moves were read, so position 6 is the one after the bishop drop on 4e.
            n.ChangeCurrent(6);
            // Both sides are written with move number 7, so only board, hands and turn can differ.
            Assert.Equal(Sfen.PositionToString(Usi("4i5h 3c3d 7g7f 2b8h+ 7i8h B*4e").Position, 7), Sfen.PositionToString(n.Position, 7));
            Assert.Equal(MoveType.Stop, n.Result);
            Assert.Equal("B", n.WhiteName);
        }

        [Fact]
        public void BodRoundTrips()
        {
            var pos = Usi("7g7f 3c3d 8h2b+").Position;
            var n = new SNotation();
            // The start is the position after 7g7f 3c3d 8h2b+, which matches no standard setup.
            // Reading the written text back must report IsOutputInitialPosition and give the same
            // position.
            n.SetInitialPosition(pos);
            n.DecisionHandicap();
            var read = ReadKifu(new Kifu(false).ToString(n));
            Assert.True(read.IsOutputInitialPosition);
            Assert.Equal(Sfen.PositionToString(pos, 1), Sfen.PositionToString(read.Position, 1));
        }

        /// <summary>
        /// In the first case, PI with 82HI removes the piece on 8b, a rook handicap, so White moves
        /// first. T gives seconds, so T3 and T10 become 3000 and 10000, and a bare T10 line applies
        /// to the move before it. The second case spells out the full even-game board with P1 to
        /// P9.
        /// </summary>
        [Theory]
        [InlineData("V2.2\nN+Sente\nN-Gote\nPI82HI\n-\n-3334FU,T3\n+7776FU\nT10\n%TORYO\n", Handicap.HI, "3c3d 7g7f")]
        [InlineData("N+Sente\nN-Gote\nP1-KY-KE-GI-KI-OU-KI-GI-KE-KY\nP2 * -HI *  *  *  *  * -KA * \nP3-FU-FU-FU-FU-FU-FU-FU-FU-FU\n" +
            "P4 *  *  *  *  *  *  *  *  * \nP5 *  *  *  *  *  *  *  *  * \nP6 *  *  *  *  *  *  *  *  * \nP7+FU+FU+FU+FU+FU+FU+FU+FU+FU\n" +
            "P8 * +KA *  *  *  *  * +HI * \nP9+KY+KE+GI+KI+OU+KI+GI+KE+KY\n+\n+7776FU,T3\n-3334FU,T10\n'*コメント\n%TORYO\n", Handicap.HIRATE, "7g7f 3c3d")]
        public void CsaReadsIntoExpectedPosition(string text, Handicap handicap, string moves)
        {
            Assert.True(Csa.IsCsa(text));
            var n = new SNotation();
            new Csa().LoadFromString(n, text);
            n.Last();
            Assert.Equal(handicap, n.Handicap);
            // Both starts match a standard setup, so no initial position is flagged for output.
            Assert.False(n.IsOutputInitialPosition);
            Assert.Equal(("Sente", "Gote"), (n.BlackName, n.WhiteName));
            Assert.Equal(MoveType.ResultFlag, n.Result);
            // %TORYO adds a result node. Stepping back over it leaves MovesToString with the two
            // real moves.
            n.Prev(1);
            Assert.Equal(moves, Sfen.MovesToString(n));
            Assert.Equal(new[] { 3000, 10000 }, n.MoveNodes.Skip(1).Take(2).Select(m => m.Time));
        }

        [Theory]
        [InlineData("手合割：平手\n   1 ７六歩(77)\n", false)]
        [InlineData("position startpos moves 7g7f", false)]
        [InlineData("'comment\n+\n+7776FU\n", true)]
        public void IsCsaTellsFormats(string text, bool csa)
        {
            // IsSfen is expected true exactly when the text begins with position.
            Assert.Equal(csa, Csa.IsCsa(text));
            Assert.Equal(text.StartsWith("position"), Sfen.IsSfen(text));
        }

        [Fact]
        public void SfenBothWays()
        {
            Assert.Equal(StartSfen, Sfen.PositionToString(new SPosition(), 1));
            var n = Usi("7g7f 3c3d 8h2b+");
            // 8h2b+ captured White's bishop. The board shows +B on 2b, Black holds B in hand, and
            // White is to move at count 4.
            string sfen = "lnsgkgsnl/1r5+B1/pppppp1pp/6p2/9/2P6/PP1PPPPPP/7R1/LNSGKGSNL w B 4";
            Assert.Equal(sfen, Sfen.PositionToString(n.Position, 4));
            Assert.Equal("7g7f 3c3d 8h2b+ 3a2b", Sfen.MovesToString(n, Sfen.ParseMove(n.Position, "3a2b")));
            Assert.Equal("position startpos moves 7g7f 3c3d 8h2b+", Sfen.NotationToString(n));

            var m = new SNotation();
            // 3a2b takes the horse, giving White a bishop, and Black then drops B*5e. The result
            // is Black's B on 5e, White's b in hand, and White to move at 6.
            Sfen.LoadNotation(m, "position sfen " + sfen + " moves 3a2b B*5e");
            m.Last();
            // Starting from an sfen position rather than startpos sets IsOutputInitialPosition.
            Assert.True(m.IsOutputInitialPosition);
            Assert.Equal("lnsgkg1nl/1r5s1/pppppp1pp/6p2/4B4/2P6/PP1PPPPPP/7R1/LNSGKGSNL w b 6", Sfen.PositionToString(m.Position, 6));
            var k = new SNotation();
            // NotationToString must write the sfen start and moves so the reload reaches the same
            // position.
            Sfen.LoadNotation(k, Sfen.NotationToString(m));
            k.Last();
            Assert.Equal(Sfen.PositionToString(m.Position, 6), Sfen.PositionToString(k.Position, 6));
        }

        /// <summary>
        /// The last case walks a pawn to 2c so that 2c2b without + is written as 不成. English cases
        /// cover capture x, drop *, promotion + and the rank shown as letter, digit or kanji.
        /// </summary>
        [Theory]
        [InlineData("7g7f 3c3d", "8h2b+", MoveStyle.Kif, RankStyle.Normal, "２二角成(88)")]
        [InlineData("7g7f 3c3d", "8h2b+", MoveStyle.Traditional, RankStyle.Normal, "２二角成")]
        [InlineData("7g7f 3c3d", "8h2b+", MoveStyle.English, RankStyle.Normal, "Bx2b+")]
        [InlineData("7g7f 3c3d", "8h2b+", MoveStyle.English, RankStyle.ArabicNumerals, "Bx22+")]
        [InlineData("7g7f 3c3d", "8h2b+", MoveStyle.English, RankStyle.ChineseNumerals, "Bx2二+")]
        [InlineData("7g7f 3c3d 8h2b+", "3a2b", MoveStyle.Kif, RankStyle.Normal, "同　銀(31)")]
        [InlineData("7g7f 3c3d 8h2b+", "3a2b", MoveStyle.English, RankStyle.Normal, "Sx2b")]
        [InlineData("7g7f 3c3d 8h2b+ 3a2b", "B*4e", MoveStyle.Kif, RankStyle.Normal, "４五角打")]
        [InlineData("7g7f 3c3d 8h2b+ 3a2b", "B*4e", MoveStyle.English, RankStyle.Normal, "B*4e")]
        [InlineData("", "4i5h", MoveStyle.Traditional, RankStyle.Normal, "５八金右")]
        [InlineData("", "6i5h", MoveStyle.Traditional, RankStyle.Normal, "５八金左")]
        [InlineData("", "6i5h", MoveStyle.English, RankStyle.Normal, "G6i-5h")]
        [InlineData("2g2f 8c8d 2f2e 8d8e 2e2d 8e8f 2d2c 9c9d", "2c2b", MoveStyle.Kif, RankStyle.Normal, "２二歩不成(23)")]
        public void MoveTextInEachStyle(string before, string usi, MoveStyle style, RankStyle rank, string expected)
        {
            // An empty before means the even-game start, where both golds can reach 5h, so 右 or 左
            // must be added.
            var n = before == string.Empty ? new SNotation() : Usi(before);
            MoveDataEx move = Sfen.ParseMove(n.Position, usi);
            // Text is built from a bare MoveData with the position before the move, then from the
            // added node, and the two must match.
            Assert.Equal(expected, MoveStringExtention.ToString(new MoveData(move), style, n.Position, rank));
            n.AddMove(move, MoveAddMode.ADD, true);
            Assert.Equal(expected, n.MoveCurrent.ToString(style, rank));
            // Back on the position before the move, parsing the expected text must give the same
            // move, so every style here round-trips through Kifu.ParseMove.
            n.Prev(1);
            var parsed = new MoveDataEx();
            Assert.True(Kifu.ParseMove(expected, n, parsed));
            Assert.True(parsed.Equals(move));
        }

        /// <summary>
        /// Mate scores count down from 32000: 31995 shows mate in 5 and 31993 shows M7. -32000 is a
        /// mate against with no count.
        /// </summary>
        [Theory]
        [InlineData(123, MoveStyle.Kif, "123")]
        [InlineData(31995, MoveStyle.Kif, "+詰5")]
        [InlineData(-32000, MoveStyle.Traditional, "-詰")]
        [InlineData(31993, MoveStyle.English, "+M7")]
        public void EvalText(int value, MoveStyle style, string expected)
        {
            Assert.Equal(expected, value.ToEvalString(style));
        }

        /// <summary>
        /// NotationException.Line is 1-based. ９九王(11) names a piece not on 1a; on the third line of
        /// the second case no rook can reach 7g; a variation at move 5 names a move the record
        /// lacks.
        /// </summary>
        [Theory]
        [InlineData("手合割：平手\n先手：A\n手数----指手---------消費時間--\n   1 ７六歩(77)\n   2 ９九王(11)\n", 5)]
        [InlineData("手合割：平手\n▲７六歩 △３四歩\n▲７七飛\n", 3)]
        [InlineData("手合割：平手\n   1 ７六歩(77)\n変化：5手\n", 3)]
        public void MalformedKifuLineIsNamed(string text, int line)
        {
            Assert.Equal(line, Assert.Throws<NotationException>(() => ReadKifu(text)).Line);
        }

        [Fact]
        public void ThinkingLogWritesItsBestLineOnTheMove()
        {
            var notation = new SNotation();
            Sfen.LoadNotation(notation, "position startpos moves 7g7f 3c3d 2g2f");
            string file = Path.GetTempFileName();
            // 読み筋の前に評価値の行がなくてもよい
            File.WriteAllText(file, "[3]\npv :8h2b+ 3a2b\nbest:8h2b+ 3a2b\n", Encoding.GetEncoding(932));
            new Tutukana().Load(notation, file);
            notation.ChangeCurrent(3);
            Assert.Contains("最善手の変化 ▲２二角成(88) △同　銀(31) ", notation.MoveCurrent.CommentList);
        }

        [Fact]
        public void MalformedCsaAndSfenThrow()
        {
            // The third line is a second + move in a row, and its line number must be reported.
            Assert.Equal(3, Assert.Throws<NotationException>(() => new Csa().LoadFromString(new SNotation(), "+\n+7776FU\n+3334FU\n")).Line);
            // The repeated 7g7f starts from an emptied 7g and must throw; no line number is
            // checked for SFEN.
            Assert.Throws<NotationException>(() => Sfen.LoadNotation(new SNotation(), "position startpos moves 7g7f 7g7f"));
        }

        /// <summary>
        /// Mate values are 32000 minus the mate length, so +詰 3 and +M 3 give 31997.
        /// </summary>
        [Theory]
        [InlineData("*解析 0 ○ 候補1 時間 00:03.2 深さ 12/20 ノード数 12345 評価値 120↑ 読み筋 ▲７六歩(77) △３四歩(33) \n", AnalyzeCommentKind.Analysis, 0, 120)]
        [InlineData("*解析 1  候補1 深さ 12 評価値 -45 読み筋 ▲７六歩 △３四歩", AnalyzeCommentKind.Analysis, 1, -45)]
        [InlineData("* EngineNo 2 候補1 時間 00:03.2 評価値 8 読み筋 ▲P-7f △P-3d", AnalyzeCommentKind.EngineNo, 2, 8)]
        [InlineData("*Analysis 1  Rank1 Time 00:03.2 Depth 12/20 Nodes 12345 Value 7 PV ▲P-76 △P-3四", AnalyzeCommentKind.Analysis, 1, 7)]
        [InlineData("*対局 評価値 +詰 3 読み筋 ▲７六歩(77) △３四歩(33)", AnalyzeCommentKind.Game, -1, 31997)]
        [InlineData("*Mate search 3-move mate Rank1 Time 00:03.2 Eval +M 3 PV ▲P-7f △P-3d", AnalyzeCommentKind.SearchingMate, -1, 31997)]
        public void AnalysisCommentParsesIntoMoves(string line, AnalyzeCommentKind kind, int engineNo, int value)
        {
            var c = new AnalyzeComment();
            c.Parse(line);
            Assert.Equal((kind, engineNo, value), (c.Kind, c.EngineNo, c.Value));
            // Mate is 3 exactly for the two mate-in-3 cases, the only values above 31000, and null
            // otherwise.
            Assert.Equal(value > 31000 ? 3 : (int?)null, c.Mate);
            if (line.Contains("00:03.2"))
            {
                // 00:03.2 is 3.2 seconds, or 3200 ms.
                Assert.Equal(3200, AnalyzeCommentTokenizer.ParseTime(c.Time));
                Assert.Equal(1, c.Rank);
            }
            var n = new SNotation();
            // The PV is read as KIF text, including the ▲P-7f English form and the mixed △P-3四
            // rank, and every case must give 7g7f 3c3d.
            new Kifu(false).ParseMoves(n, MoveAddMode.ADD, c.Moves);
            n.Last();
            Assert.Equal("7g7f 3c3d", Sfen.MovesToString(n));
            Assert.Equal(PlayerColor.Black, Kifu.GetPlayerColor(Kifu.GetFirstMove(c.Moves)));
        }

        [Fact]
        public void EngineEvaluationsSurviveSaveAndLoad()
        {
            var n = Usi("7g7f");
            int no = SNotationUtility.AddEngine(n, "Engine A");
            // Adding the same name again returns the same number rather than a new entry.
            Assert.Equal(no, SNotationUtility.AddEngine(n, "Engine A"));
            // Tagging the comment with that number lets the reloaded record tie the value 150 to
            // Engine0.
            n.MoveCurrent.CommentAdd(string.Format("*解析 {0} ○ 候補1 評価値 150 読み筋 △３四歩(33)", no));
            var read = ReadKifu(new Kifu(false).ToString(n));
            Assert.Equal(new[] { "Engine A" }, read.EngineNames);
            // The analysis comment must survive as exactly one comment on the first move.
            Assert.Single(read.MoveFirst.Children[0].CommentList);
            Assert.Equal(150, read.MoveFirst.Children[0].GetEval(EvalType.Engine0));
        }

        [Fact]
        public void AddBranchesFromTextStartsBeforeSameSide()
        {
            var n = Usi("7g7f 3c3d");
            MoveNode node = n.MoveCurrent;
            // The text starts with a White move while the current node is White's 3c3d. The branch
            // therefore starts one move earlier, as a sibling of 3c3d, and the current node is
            // left where it was.
            SNotationUtility.AddBranches(n, "△８四歩(83) ▲２六歩(27)", node, MoveAddMode.ADD_MERGE);
            Assert.Same(node, n.MoveCurrent);
            Assert.Equal(new[] { "３四歩(33)", "８四歩(83)" }, node.Parent.Children.Select(m => Kifu.GetMoveString(m)));
        }

        [Theory]
        [InlineData(new byte[] { 0xEF, 0xBB, 0xBF, 0x41 }, 65001)]
        [InlineData(new byte[] { 0xE5, 0xB9, 0xB3, 0xE6, 0x89, 0x8B }, 65001)]
        [InlineData(new byte[] { 0x95, 0xBD, 0x8E, 0xE8 }, 932)]
        [InlineData(new byte[] { 0xFF, 0xFE, 0x41, 0x00 }, 1200)]
        public void EncodingDetection(byte[] bytes, int codePage)
        {
            // Each byte array must be classed as the given page: 65001 UTF-8, 1200 UTF-16
            // little-endian, 932 the Japanese Windows page.
            Assert.Equal(codePage, StringUtils.GetEncording(bytes).CodePage);
        }

        [Theory]
        [InlineData("text/plain; charset=Shift_JIS")]
        [InlineData("text/plain")]
        public void WebRecordIsDecoded(string contentType)
        {
            // Port 0 lets the OS pick a free port. It is released at once so HttpListener can
            // claim the same port on localhost.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            string uri = string.Format("http://localhost:{0}/", ((IPEndPoint)free.LocalEndpoint).Port);
            free.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add(uri);
            listener.Start();
            try
            {
                // The server answers one request with page-932 bytes, with or without a charset
                // header, so LoadKifu must decode correctly either way.
                Task server = Task.Run(() =>
                {
                    HttpListenerContext context = listener.GetContext();
                    byte[] body = Encoding.GetEncoding(932).GetBytes("先手：羽生\n");
                    context.Response.ContentType = contentType;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                });
                Assert.Equal("先手：羽生\n", WebKifuFile.LoadKifu(uri + "a.kif"));
                // Waiting on the task rethrows anything the server threw.
                server.Wait();
            }
            finally
            {
                // Stopped in finally so the port is freed even when the assertion fails.
                listener.Stop();
            }
        }
    }
}
