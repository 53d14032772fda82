/*
 * Checks shogi rules and position mechanics through MoveCheck, SPosition, HashKey and PieceBox.
 * The covered areas are move legality (full and light), check detection, forced and optional
 * promotion, play and take-back with hash-key updates, handicap setups and the piece box, and the
 * position-edit helpers. The last area is the relative-move words from GetAction. Pos builds a
 * position from a compact text, and M turns USI text into a MoveData that carries only squares and
 * move type, with no piece or capture filled in.
 */
using System.Linq;
using ShogiLib;
using Xunit;

namespace ShogiGUI.Tests
{
    /// <summary>
    /// 局面 (SPosition / MoveCheck / HashKey) のテスト
    /// </summary>
    public class PositionTests
    {
        /// <summary>
        /// IsIndexOf position is cast straight to PieceType, so the letter order must follow
        /// PieceType values. The leading '.' keeps 'P' at 1, and the hand loop below runs over
        /// 1..7.
        /// </summary>
        private const string Usi = ".PLNSGBRK";

        private static int Sq(string s)
        {
            // Rank as a letter, e.g. "5h" gives file 5 and rank 'h' - 'a' + 1 = 8 before
            // Square.ToRank.
            return Square.Make(Square.ToFile(s[0] - '0'), Square.ToRank(s[1] - 'a' + 1));
        }

        /// <summary>
        /// 局面を作る: "startpos"、または "K59 +r28 k51 P*" のように
        /// 駒(USIの文字、小文字は後手、+は成駒)と筋・段、"X*" は手番側の持ち駒。w で始まれば後手番
        /// </summary>
        private static SPosition Pos(string text)
        {
            var pos = new SPosition();
            if (text == "startpos")
            {
                return pos;
            }
            // Everything except "startpos" starts from an empty board with Black to move.
            pos.BoardClear();
            foreach (var t in text.Split(' '))
            {
                // "w" changes the side to move immediately, so it must come before any hand token
                // meant for White.
                if (t == "w")
                {
                    pos.Turn = PlayerColor.White;
                    continue;
                }
                bool promoted = t[0] == '+';
                string s = promoted ? t.Substring(1) : t;
                var pt = (PieceType)Usi.IndexOf(char.ToUpper(s[0]));
                if (s[1] == '*')
                {
                    // Each "X*" adds one piece to the hand of whoever is to move at that point, so
                    // "P* P*" gives two pawns.
                    int i = (int)pt;
                    if (pos.Turn == PlayerColor.Black)
                    {
                        pos.SetBlackHand(i, pos.GetBlackHand(i) + 1);
                    }
                    else
                    {
                        pos.SetWhiteHand(i, pos.GetWhiteHand(i) + 1);
                    }
                    continue;
                }
                // Lower-case letters are White's pieces, upper-case letters Black's.
                var p = PieceExtensions.MakePiece(pt, char.IsLower(s[0]) ? PlayerColor.White : PlayerColor.Black);
                // Here the rank is a digit and '1' maps to 0 without Square.ToRank, so "K59" is
                // file 5, rank value 8. A '+' prefix ORs Piece.BOU into the piece.
                pos.SetPiece(Square.Make(Square.ToFile(s[1] - '0'), s[2] - '1'), promoted ? p | Piece.BOU : p);
            }
            return pos;
        }

        /// <summary>
        /// USI の指し手 (盤上の移動は駒・取った駒なし、"=" は不成の指定)
        /// </summary>
        private static MoveData M(SPosition pos, string usi)
        {
            if (usi == "pass")
            {
                return new MoveData(MoveType.Pass);
            }
            var m = new MoveData(MoveType.MoveFlag);
            if (usi[1] == '*')
            {
                // The drop letter is looked up without ToUpper, so drops must use upper case as in
                // USI. The color comes from the side to move.
                m.MoveType = MoveType.DropFlag;
                m.Piece = (Piece)Usi.IndexOf(usi[0]) | pos.Turn.PieceFlagFromColor();
            }
            else
            {
                m.FromSquare = Sq(usi.Substring(0, 2));
                // '+' sets MoveMask, '=' sets Unpromotion, and neither leaves a plain move whose
                // promotion is still undecided.
                m.MoveType |= usi.EndsWith("+") ? MoveType.MoveMask : (usi.EndsWith("=") ? MoveType.Unpromotion : 0);
            }
            m.ToSquare = Sq(usi.Substring(2, 2));
            return m;
        }

        /// <summary>
        /// Each row gives a position text, a USI move and the expected legality; the trailing notes
        /// name the rule being checked.
        /// </summary>
        [Theory]
        [InlineData("startpos", "7g7f", true)]
        [InlineData("startpos", "7g7e", false)]            // 歩は1マス
        [InlineData("startpos", "8h2b", false)]            // 角の利きが遮られている
        [InlineData("startpos", "2h2g", false)]            // 自分の駒は取れない
        [InlineData("startpos", "3c3d", false)]            // 相手の駒
        [InlineData("startpos", "P*5e", false)]            // 持ち駒なし
        [InlineData("K59 k51 P*", "P*5e", true)]
        [InlineData("K59 k51 P57 P*", "P*5e", false)]      // 二歩
        [InlineData("K59 k51 +P57 P*", "P*5e", true)]      // と金は二歩にならない
        [InlineData("K59 k11 L*", "L*5a", false)]          // 行き所のない駒
        [InlineData("K59 k11 N*", "N*5b", false)]
        [InlineData("K59 k11 N*", "N*5c", true)]
        [InlineData("K59 k11 S53", "5c5b+", true)]         // 成り
        [InlineData("K59 k11 S53", "5c4d+", true)]         // 敵陣から出て成る
        [InlineData("K59 k11 S56", "5f5e+", false)]        // 敵陣の外
        [InlineData("K59 k11 G53", "5c5b+", false)]        // 金は成れない
        [InlineData("K59 k11 +R53", "5c5a+", false)]       // 成駒は成れない
        [InlineData("K59 k11 P52", "5b5a+", true)]
        [InlineData("K59 k11 P52", "5b5a=", false)]        // 不成で行き所なし
        [InlineData("K59 k11 P52", "5b5a", true)]          // 成・不成の選択前(ShogiBan)は通す
        [InlineData("K59 r51 G58 k11", "5h4h", false)]     // ピンされた駒
        [InlineData("K59 r51 G58 k11", "5h5g", true)]
        [InlineData("K59 r41 k11", "5i4i", false)]         // 玉が利きに入る
        [InlineData("K59 r41 k11", "5i6i", true)]
        [InlineData("K59 r51 G69 k11", "6i6h", false)]     // 王手を放置
        [InlineData("K59 r51 G68 k11", "6h5h", true)]      // 合駒
        [InlineData("K59 b15 k11 G*", "G*5h", false)]      // 角の王手に合わない所に打つ
        [InlineData("K59 b15 k11 G*", "G*4h", true)]
        [InlineData("K59 k11 n21 G23 P*", "P*1b", false)]  // 打ち歩詰め
        [InlineData("K59 k11 n21 g22 G23 P*", "P*1b", true)] // 歩を取れる
        [InlineData("K59 k11 P*", "P*1b", true)]           // 玉が逃げられる
        [InlineData("K59 k11 n21 G23 P13", "1c1b", true)]   // 突き歩詰めは反則ではない
        [InlineData("w K59 k51 p*", "P*5h", true)]         // 後手の打ち歩(詰みではない)
        [InlineData("w K59 k51 p53", "5c5d", true)]
        [InlineData("startpos", "pass", true)]
        [InlineData("K59 r51 k11", "pass", false)]         // 王手されているとパスできない
        public void IsValid(string position, string usi, bool expected)
        {
            var pos = Pos(position);
            Assert.Equal(expected, MoveCheck.IsValid(pos, M(pos, usi)));
        }

        [Fact]
        public void ResultsAreValidAndLightSkipsKingSafety()
        {
            var pos = Pos("K59 r51 G58 k11");
            // A result such as Resign is accepted even in check, while a MoveData with no type is
            // rejected.
            Assert.True(MoveCheck.IsValid(pos, new MoveData(MoveType.Resign)));
            Assert.False(MoveCheck.IsValid(pos, new MoveData()));
            // The light check skips king safety, so the pinned gold's 5h4h passes. A move the gold
            // cannot make, two squares sideways, still fails.
            Assert.True(MoveCheck.IsValidLight(pos, M(pos, "5h4h")));
            Assert.False(MoveCheck.IsValidLight(pos, M(pos, "5h3h")));
        }

        [Theory]
        [InlineData("K59 k11 r51", true)]
        [InlineData("K59 k11 r51 G58", false)]
        [InlineData("K59 k11 n47", true)]                    // 桂の王手
        [InlineData("K59 k11 n48", false)]
                [InlineData("K59 k11 +b37", true)]
        [InlineData("w K59 k11 L15", true)]                  // 後手玉への王手
        [InlineData("w K59 k11 L15 p13", false)]
        public void IsCheck(string position, bool expected)
        {
            Assert.Equal(expected, MoveCheck.IsCheck(Pos(position)));
        }

        [Theory]
        [InlineData(Piece.BFU, "5a", true)]
        [InlineData(Piece.BKY, "5a", true)]
        [InlineData(Piece.BKE, "5b", true)]
        [InlineData(Piece.BKE, "5c", false)]
        [InlineData(Piece.WFU, "5i", true)]
        [InlineData(Piece.WKE, "5h", true)]
        [InlineData(Piece.WKE, "5b", false)]
        [InlineData(Piece.BGI, "5a", false)]
        [InlineData(Piece.BTO, "5a", false)]
        public void ForcePromotion(Piece piece, string square, bool expected)
        {
            // Pawn and lance on the last rank and knight on the last two ranks are forced to
            // promote, for either color. Silver and promoted pieces never are.
            Assert.Equal(expected, MoveCheck.ForcePromotion(piece, Sq(square)));
        }

        [Theory]
        [InlineData("K59 k11 S53", "5c5b", true, true)]
        [InlineData("K59 k11 S56", "5f5e", false, false)]
        [InlineData("K59 k11 G53", "5c5b", false, false)]
        [InlineData("K59 k11 S53", "5c5b+", true, false)]
        public void CanPromotaAndIsNotPromotion(string position, string usi, bool canPromote, bool notPromotion)
        {
            var pos = Pos(position);
            var m = M(pos, usi);
            // M leaves Piece empty, but both promotion checks need the moving piece, so it is read
            // from the board.
            m.Piece = pos.GetPiece(m.FromSquare);
            Assert.Equal(canPromote, MoveCheck.CanPromota(m));
            // IsNotPromotion is true only for a move that could promote but does not: the plain
            // 5c5b silver move, not the '+' one or one that cannot promote.
            Assert.Equal(notPromotion, m.IsNotPromotion());
        }

        /// <summary>
        /// 取る・成る・打つを含む手順: 各局面のキーは HashKey.Move の結果や一から作った局面と一致し、UnMove で元に戻る
        /// </summary>
        [Fact]
        public void MoveUnMoveAndHashKey()
        {
            // Plays captures, a promotion, a drop and a pass. Each resulting key is checked two
            // ways: the incremental HashKey.Move prediction must match, and so must a position
            // rebuilt from board, hands and turn.
            var pos = new SPosition();
            var start = (SPosition)pos.Clone();
            var played = new System.Collections.Generic.List<MoveData>();
            foreach (var usi in "7g7f 3c3d 8h2b+ 3a2b B*4e 8c8d 4e3d 2b3c pass".Split(' '))
            {
                var m = M(pos, usi);
                Assert.True(MoveCheck.IsValid(pos, m), usi);
                HashKey key = pos.HashKey;
                // A drop carries its piece in the move; a board move takes it from the source
                // square before the move is played.
                Piece piece = m.Piece != Piece.NoPiece ? m.Piece : pos.GetPiece(m.FromSquare);
                // The captured piece is read from the target square before pos.Move changes the
                // board.
                key.Move(m.ToSquare, m.FromSquare, piece, m.MoveType, pos.GetPiece(m.ToSquare));
                pos.Move(m);
                played.Add(m);
                Assert.Equal(key, pos.HashKey);

                var fresh = new SPosition();
                fresh.BoardClear();
                for (int sq = 0; sq < Square.SquareNum; sq++)
                {
                    fresh.SetPiece(sq, pos.GetPiece(sq));
                }
                for (int i = 1; i <= 7; i++)
                {
                    fresh.SetBlackHand(i, pos.GetBlackHand(i));
                    fresh.SetWhiteHand((PieceType)i, pos.GetWhiteHand((PieceType)i));
                }
                fresh.Turn = pos.Turn;
                Assert.Equal(fresh.HashKey, pos.HashKey);
                // None of the positions in this sequence repeats the start, so every key must
                // differ from it.
                Assert.NotEqual(start.HashKey, pos.HashKey);
            }
            Assert.Equal(Piece.WKA, played[2].CapturePiece);   // 取った駒は盤面から記録される
            Assert.True(played[2].MoveType.HasFlag(MoveType.Capture));
            // Trace: Black's bishop on 4e takes the pawn on 3d (Black hand: pawn). White's 3a2b
            // took the promoted bishop (White hand: bishop). 2b3c puts the silver on 3c.
            Assert.Equal(1, pos.GetBlackHand(PieceType.FU));
            Assert.Equal(1, pos.GetWhiteHand(PieceType.KA));
            Assert.Equal(Piece.WGI, pos.GetPiece(Sq("3c")));

            // Take-backs run newest first. Each gets the move before it so MoveLast can be
            // restored; the first gets null, and MoveLast ends with type NONE.
            for (int i = played.Count - 1; i >= 0; i--)
            {
                pos.UnMove(played[i], i > 0 ? played[i - 1] : null);
            }
            Assert.Equal(start.Board, pos.Board);
            Assert.Equal(start.BlackHand, pos.BlackHand);
            Assert.Equal(start.WhiteHand, pos.WhiteHand);
            Assert.Equal(start.HashKey, pos.HashKey);
            Assert.Equal(MoveType.NONE, pos.MoveLast.MoveType);
        }

        [Theory]
        [InlineData(Handicap.HIRATE, 20, PlayerColor.Black)]
        [InlineData(Handicap.KY, 19, PlayerColor.White)]
        [InlineData(Handicap.H2, 18, PlayerColor.White)]
        [InlineData(Handicap.H5_L, 15, PlayerColor.White)]
        [InlineData(Handicap.H10, 10, PlayerColor.White)]
        public void HandicapAndPieceBox(Handicap handicap, int whitePieces, PlayerColor turn)
        {
            var pos = new SPosition();
            // Init(handicap) sets White's piece count and the side to move: Black for an even
            // game, White once pieces are removed.
            pos.Init(handicap);
            Assert.Equal(whitePieces, pos.Board.Count(p => p.ColorOf() == PlayerColor.White));
            Assert.Equal(turn, pos.Turn);
            var box = new PieceBox();
            box.Init(pos);
            // The piece box holds what is missing from the full set, so for these setups it holds
            // exactly the 20 - whitePieces pieces removed from White.
            Assert.Equal(20 - whitePieces, box.Box.Sum());
        }

        [Fact]
        public void EditHelpers()
        {
            var pos = Pos("K59 k51 G58 P* P*");
            var rev = (SPosition)pos.Clone();
            // Reverse swaps the sides: Black's gold on 5h becomes White's on 5b, Black's two hand
            // pawns go to White, and White is to move. Reversing twice restores the hash key.
            rev.Reverse();
            Assert.Equal(Piece.WKI, rev.GetPiece(Sq("5b")));
            Assert.Equal(2, rev.GetWhiteHand(PieceType.FU));
            Assert.Equal(PlayerColor.White, rev.Turn);
            rev.Reverse();
            Assert.Equal(pos.HashKey, rev.HashKey);

            pos.InitMatePosition();
            var box = new PieceBox();
            box.Init(pos);
            Assert.Equal(new[] { 0, 0, 0, 0, 0, 0, 0, 0, 1 }, box.Box);   // 先手玉だけが駒箱に残る
            // SearchPiece returns Square.SquareNum when the piece is not on the board.
            Assert.Equal(Square.SquareNum, pos.SearchPiece(Piece.BOU));
        }

        [Theory]
        [InlineData("K59 k11 G69 G49", "6i5h", MoveAction.Left)]
        [InlineData("K59 k11 G69 G49", "4i5h", MoveAction.Right)]
        [InlineData("K19 k11 G69 G58 G49", "5h5g", MoveAction.None)]
        [InlineData("K19 k11 G69 G59 G49", "5i5h", MoveAction.Straight)]
        [InlineData("K19 k11 G69 G57", "6i5h", MoveAction.Up)]
        [InlineData("K19 k11 G69 G57", "5g5h", MoveAction.Down)]
        [InlineData("K19 k11 G69 G48", "4h5h", MoveAction.Sideways)]
        [InlineData("K19 k11 G69 G49 G57", "4i5h", MoveAction.Right)]
        [InlineData("K19 k11 S69 S49 S47", "4i5h", MoveAction.Right | MoveAction.Up)]
        [InlineData("w K19 k11 g41 g61", "4a5b", MoveAction.Left)]   // 後手から見た左右
        [InlineData("K19 k11 G69 G*", "G*5h", MoveAction.Drop)]
        [InlineData("K19 k11 G*", "G*5h", MoveAction.None)]
        public void GetAction(string position, string usi, MoveAction expected)
        {
            var pos = Pos(position);
            // GetAction gives the relative word needed to tell apart pieces of the same kind that
            // can reach the target. Left and right are from the mover's side, and None means no
            // other piece competes. Words combine, e.g. Right | Up. Drop is given only when a
            // board piece could also reach the square.
            Assert.Equal(expected, M(pos, usi).GetAction(pos));
        }
    }
}
