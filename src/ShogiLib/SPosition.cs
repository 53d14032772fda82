/*
 * Holds a shogi position as an array of board squares, two hand-count arrays, the side to move and
 * the last move, and applies or undoes moves in place. Move writes capture data into the MoveData
 * it is given and UnMove reads that data back, so a move must be undone with the same object, in
 * reverse order. Clone copies the arrays so copies change independently. Init builds even or
 * handicap starting positions from fixed tables, and HashKey is recomputed from the arrays on each
 * read.
 */
using System;
using System.Collections.Generic;

namespace ShogiLib
{
    /// <summary>
    /// 局面(盤面、持ち駒、手番)
    /// </summary>
    public class SPosition : ICloneable
    {
        /// <summary>
        /// Indexed by square number from 0 to Square.SquareNum - 1.
        /// </summary>
        internal Piece[] board = new Piece[Square.SquareNum];
        /// <summary>
        /// Piece counts in hand, indexed by PieceType value or ToHandIndex; whiteHand has the same
        /// layout.
        /// </summary>
        private int[] blackHand = new int[9];
        private int[] whiteHand = new int[9];
        /// <summary>
        /// Replaced by reference in Move, UnMove and BoardClear rather than modified.
        /// </summary>
        private MoveData moveLast = new MoveData();

        // 平手の一段目(9筋から1筋)
        private static readonly PieceType[] BackRank = new PieceType[]
        {
            PieceType.KY, PieceType.KE, PieceType.GI, PieceType.KIN, PieceType.OU, PieceType.KIN, PieceType.GI, PieceType.KE, PieceType.KY
        };

        // 駒落ちで除く上手(後手)の駒の升目、駒落ちの順
        private static readonly int[][] HandicapSquares = new int[][]
        {
            new int[] { },
            new int[] { 8 },                                    // 香落ち(１一)
            new int[] { 0 },                                    // 右香落ち(９一)
            new int[] { 16 },                                   // 角落ち(２二)
            new int[] { 10 },                                   // 飛車落ち(８二)
            new int[] { 10, 8 },                                // 飛香落ち
            new int[] { 10, 16 },                               // 二枚落ち
            new int[] { 10, 16, 8 },                            // 三枚落ち
            new int[] { 10, 16, 8, 0 },                         // 四枚落ち
            new int[] { 10, 16, 8, 0, 7 },                      // 五枚落ち(２一桂)
            new int[] { 10, 16, 8, 0, 1 },                      // 左五枚落ち(８一桂)
            new int[] { 10, 16, 8, 0, 7, 1 },                   // 六枚落ち
            new int[] { 10, 16, 8, 0, 7, 1, 6, 2 },             // 八枚落ち
            new int[] { 10, 16, 8, 0, 7, 1, 6, 2, 5, 3 },       // 十枚落ち
        };

        /// <summary>
        /// 平手の初期局面、先手番
        /// </summary>
        public SPosition()
        {
            Init();
        }

        public object Clone()
        {
            // MemberwiseClone would share the arrays, so each is cloned; moveLast is still shared
            // by reference.
            var pos = (SPosition)MemberwiseClone();
            pos.board = (Piece[])board.Clone();
            pos.blackHand = (int[])blackHand.Clone();
            pos.whiteHand = (int[])whiteHand.Clone();
            return pos;
        }

        /// <summary>
        /// 手番
        /// </summary>
        public PlayerColor Turn { get; set; }

        /// <summary>
        /// 局面のハッシュキー
        /// </summary>
        public HashKey HashKey
        {
            // Built from board, hands and turn only, so the same position reached by different
            // moves gives the same key.
            get { return HashKey.Compute(board, blackHand, whiteHand, Turn); }
        }

        /// <summary>
        /// 直前の指し手(初期局面では空の指し手)
        /// </summary>
        public MoveData MoveLast
        {
            get { return moveLast; }
        }

        /// <summary>
        /// 盤面(升目の順に81個)
        /// </summary>
        public IEnumerable<Piece> Board
        {
            get { return board; }
        }

        /// <summary>
        /// 先手の持ち駒(添字1-7)
        /// </summary>
        public int[] BlackHand
        {
            get { return blackHand; }
        }

        /// <summary>
        /// 後手の持ち駒(添字1-7)
        /// </summary>
        public int[] WhiteHand
        {
            get { return whiteHand; }
        }

        public Piece GetPiece(int square)
        {
            // Casting to uint turns negative squares into large values, so one comparison rejects
            // both ends and NoPiece is returned.
            return (uint)square < Square.SquareNum ? board[square] : Piece.NoPiece;
        }

        public Piece GetPiece(int file, int rank)
        {
            return GetPiece(Square.Make(file, rank));
        }

        public void SetPiece(int square, Piece piece)
        {
            // Out-of-range squares are ignored without error.
            if ((uint)square < Square.SquareNum)
            {
                board[square] = piece;
            }
        }

        /// <summary>
        /// 駒のある最初の升目(なければSquare.SquareNum)
        /// </summary>
        public int SearchPiece(Piece piece)
        {
            // Lowest square holding exactly this piece, with SquareNum as the not-found value.
            int sq = Array.IndexOf(board, piece);
            return sq < 0 ? Square.SquareNum : sq;
        }

        public int GetBlackHand(int index)
        {
            return blackHand[index];
        }

        public int GetBlackHand(PieceType pieceType)
        {
            return blackHand[(int)pieceType];
        }

        public void SetBlackHand(int index, int num)
        {
            blackHand[index] = num;
        }

        public void SetBlackHand(PieceType pieceType, int num)
        {
            blackHand[(int)pieceType] = num;
        }

        public int GetWhiteHand(int index)
        {
            return whiteHand[index];
        }

        public int GetWhiteHand(PieceType pieceType)
        {
            return whiteHand[(int)pieceType];
        }

        public void SetWhiteHand(int index, int num)
        {
            whiteHand[index] = num;
        }

        public void SetWhiteHand(PieceType pieceType, int num)
        {
            whiteHand[(int)pieceType] = num;
        }

        public int GetHand(PlayerColor color, int index)
        {
            // Unlike the board accessors, hand accessors do not check the index; outside 0..8 the
            // array access throws IndexOutOfRangeException.
            return Hand(color)[index];
        }

        /// <summary>
        /// 持ち駒があるか
        /// </summary>
        public bool IsHand(PlayerColor color, PieceType pieceType)
        {
            return Hand(color)[(int)pieceType] > 0;
        }

        internal int[] Hand(PlayerColor color)
        {
            // Any color other than White selects the black hand.
            return color == PlayerColor.White ? whiteHand : blackHand;
        }

        /// <summary>
        /// 指し手を進める(盤上の移動、打、パス。結果と空の指し手では何もしない)
        /// 動かす駒が空なら盤面から、取った駒は常に盤面から指し手に書き込む
        /// </summary>
        public bool Move(MoveData move)
        {
            MoveType mt = move.MoveType;
            // Results and empty moves return false and change nothing, not even the turn.
            if (!mt.IsMove())
            {
                return false;
            }
            if ((mt & MoveType.DropFlag) != 0)
            {
                // A drop places a piece of the mover's color and takes one from that hand.
                PieceType pt = move.Piece.TypeOf();
                SetPiece(move.ToSquare, PieceExtensions.MakePiece(pt, Turn));
                Hand(Turn)[(int)pt]--;
            }
            else if ((mt & MoveType.MoveFlag) != 0)
            {
                Piece piece = GetPiece(move.FromSquare);
                Piece capture = GetPiece(move.ToSquare);
                // The moving piece is written into the move only if unset; the captured piece is
                // always overwritten, even with NoPiece, so UnMove can restore exactly what was
                // there.
                if (move.Piece == Piece.NoPiece)
                {
                    move.Piece = piece;
                }
                move.CapturePiece = capture;
                if (capture != Piece.NoPiece)
                {
                    move.MoveType |= MoveType.Capture;
                    // The captured piece goes to the mover's hand through ToHandIndex.
                    Hand(Turn)[capture.ToHandIndex()]++;
                }
                SetPiece(move.FromSquare, Piece.NoPiece);
                // Promotion ORs Piece.BOU into the piece; UnMove clears the same bit.
                SetPiece(move.ToSquare, (mt & MoveType.Promotion) != 0 ? piece | Piece.BOU : piece);
            }
            // Runs for every move type that passed the check, including one with neither drop nor
            // move flag, which changes only turn and last move.
            Turn = Turn.Opp();
            moveLast = move;
            return true;
        }

        /// <summary>
        /// 指し手を戻す
        /// </summary>
        /// <param name="move">戻す指し手</param>
        /// <param name="newLast">戻した後の直前の指し手</param>
        public void UnMove(MoveData move, MoveData newLast)
        {
            MoveType mt = move.MoveType;
            if (mt.IsMove())
            {
                // Turn flips back first so Hand(Turn) names the player who made the move.
                Turn = Turn.Opp();
                if ((mt & MoveType.DropFlag) != 0)
                {
                    SetPiece(move.ToSquare, Piece.NoPiece);
                    Hand(Turn)[(int)move.Piece.TypeOf()]++;
                }
                else if ((mt & MoveType.MoveFlag) != 0)
                {
                    Piece piece = GetPiece(move.ToSquare);
                    SetPiece(move.FromSquare, (mt & MoveType.Promotion) != 0 ? piece & ~Piece.BOU : piece);
                    // Puts back the CapturePiece that Move recorded and removes it from the hand.
                    SetPiece(move.ToSquare, move.CapturePiece);
                    if (move.CapturePiece != Piece.NoPiece)
                    {
                        Hand(Turn)[move.CapturePiece.ToHandIndex()]--;
                    }
                }
            }
            // A null newLast resets to an empty move, as in a starting position.
            moveLast = newLast ?? new MoveData();
        }

        /// <summary>
        /// 盤面と持ち駒を空にし、先手番にする
        /// </summary>
        public void BoardClear()
        {
            AllPieceToBox();
            Turn = PlayerColor.Black;
            moveLast = new MoveData();
        }

        /// <summary>
        /// 全ての駒を駒箱にしまう(盤面と持ち駒を空にする)
        /// </summary>
        public void AllPieceToBox()
        {
            Array.Clear(board, 0, board.Length);
            Array.Clear(blackHand, 0, blackHand.Length);
            Array.Clear(whiteHand, 0, whiteHand.Length);
        }

        /// <summary>
        /// 平手の初期局面にする
        /// </summary>
        public void Init()
        {
            Init(Handicap.HIRATE);
        }

        /// <summary>
        /// 手合割の初期局面にする(駒落ちは上手(後手)番)
        /// </summary>
        public void Init(Handicap handicap)
        {
            // Starts from an empty board with Black to move: back ranks from BackRank on ranks 0
            // and 8, pawns on ranks 2 and 6, then the two remaining pieces per side on ranks 1 and
            // 7.
            BoardClear();
            for (int file = 0; file < 9; file++)
            {
                board[Square.Make(file, 0)] = PieceExtensions.MakePiece(BackRank[file], PlayerColor.White);
                board[Square.Make(file, 8)] = PieceExtensions.MakePiece(BackRank[file], PlayerColor.Black);
                board[Square.Make(file, 2)] = Piece.WFU;
                board[Square.Make(file, 6)] = Piece.BFU;
            }
            board[Square.Make(1, 1)] = Piece.WHI;
            board[Square.Make(7, 1)] = Piece.WKA;
            board[Square.Make(1, 7)] = Piece.BKA;
            board[Square.Make(7, 7)] = Piece.BHI;
            // Only values strictly between HIRATE and OTHER remove pieces and give the move to
            // White; Init(OTHER) yields the even position.
            if (handicap > Handicap.HIRATE && handicap < Handicap.OTHER)
            {
                foreach (int sq in HandicapSquares[(int)handicap])
                {
                    board[sq] = Piece.NoPiece;
                }
                Turn = PlayerColor.White;
            }
        }

        /// <summary>
        /// 詰将棋の初期局面にする(後手玉を５一に置き、残りの駒(先手玉を除く)を後手の持ち駒にする)
        /// </summary>
        public void InitMatePosition()
        {
            BoardClear();
            // Places Piece.WOU and copies a fixed count table into whiteHand from index 0; Black
            // moves, as set by BoardClear.
            board[Square.Make(4, 0)] = Piece.WOU;
            int[] all = { 0, 18, 4, 4, 4, 4, 2, 2 };
            Array.Copy(all, whiteHand, all.Length);
        }

        /// <summary>
        /// 先後を入れ替える(盤面を180度回転し、駒の先後、持ち駒、手番を入れ替える)
        /// </summary>
        public void Reverse()
        {
            // Square sq maps to SquareNum - 1 - sq, so 0 and 80 swap; the old board is read from a
            // copy so writes do not overwrite unread squares. Hands swap by reference and moveLast
            // is left as it was.
            var old = (Piece[])board.Clone();
            for (int sq = 0; sq < Square.SquareNum; sq++)
            {
                board[Square.SquareNum - 1 - sq] = old[sq].Opp();
            }
            int[] tmp = blackHand;
            blackHand = whiteHand;
            whiteHand = tmp;
            Turn = Turn.Opp();
        }
    }
}
