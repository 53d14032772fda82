/*
 * Decides whether a move is legal in a position. IsValidLight checks the move itself: ranges,
 * ownership, hand counts, double pawns, dead squares and promotion. IsValid then plays the move on
 * a copied board, asks Attacked whether the mover's king is hit, and tests a dropped pawn for
 * pawn-drop mate. CanReach handles one piece's geometry and blocking and is shared by Attacked,
 * IsUchifuzume and MoveAction.GetAction.
 */
namespace ShogiLib
{
    /// <summary>
    /// 指し手の合法性の判定
    /// </summary>
    public static class MoveCheck
    {
        // 方向(前方を正とするdx,dy): 0:前 1,2:斜め前 3,4:横 5:後 6,7:斜め後
        // 駒(成りを含む0-15)ごとの1マスの動きと走る動き
        private static readonly int[] StepMask = { 0, 0x01, 0, 0, 0xC7, 0x3F, 0, 0, 0xFF, 0x3F, 0x3F, 0x3F, 0x3F, 0x3F, 0x39, 0xC6 };
        /// <summary>
        /// Both masks are indexed by the low four bits of a piece and tested with the bit DirIndex
        /// gives for the move's direction; a step bit allows a one-square move, a slide bit any
        /// distance along that line.
        /// </summary>
        private static readonly int[] SlideMask = { 0, 0, 0x01, 0, 0, 0, 0xC6, 0x39, 0, 0, 0, 0, 0, 0, 0xC6, 0x39 };
        /// <summary>
        /// Indexed by (sign dx + 1) + (sign dy + 1) * 3; the center entry is never read because
        /// CanReach rejects a zero move first.
        /// </summary>
        private static readonly int[] DirIndex = { 7, 5, 6, 4, -1, 3, 2, 0, 1 };

        /// <summary>
        /// 指し手が合法か(結果は常に合法、パスは王手されていなければ合法)
        /// </summary>
        public static bool IsValid(SPosition pos, MoveData move)
        {
            MoveType mt = move.MoveType;
            if (mt.IsResult())
            {
                return true;
            }
            if (!IsValidLight(pos, move))
            {
                return false;
            }
            PlayerColor turn = pos.Turn;
            if (!mt.IsMoveWithoutPass())
            {
                return !IsCheck(pos);
            }
            // The move is played on a copy, so the position stays untouched and IsUchifuzume can
            // change and restore squares freely; a capture is just an overwrite, which is enough
            // for an attack test.
            Piece[] b = (Piece[])pos.board.Clone();
            int to = move.ToSquare;
            Piece piece;
            if ((mt & MoveType.DropFlag) != 0)
            {
                piece = move.Piece;
            }
            else
            {
                piece = b[move.FromSquare];
                b[move.FromSquare] = Piece.NoPiece;
            }
            b[to] = piece;
            // With no king of the mover on the board, IndexOf gives -1, Attacked returns false for
            // it, and the move counts as safe.
            if (Attacked(b, System.Array.IndexOf(b, PieceExtensions.MakePiece(PieceType.OU, turn)), turn.Opp()))
            {
                return false;
            }
            // Only a dropped pawn goes to the pawn-drop mate test; a pawn moved on the board does
            // not.
            return piece.TypeOf() != PieceType.FU || (mt & MoveType.DropFlag) == 0 || !IsUchifuzume(b, to, turn);
        }

        /// <summary>
        /// 玉の安全と打ち歩詰めを除いて指し手が合法か
        /// </summary>
        public static bool IsValidLight(SPosition pos, MoveData move)
        {
            MoveType mt = move.MoveType;
            if (!mt.IsMoveWithoutPass())
            {
                return mt.IsMove();
            }
            PlayerColor turn = pos.Turn;
            int to = move.ToSquare;
            if ((uint)to >= Square.SquareNum)
            {
                return false;
            }
            Piece target = pos.board[to];
            if ((mt & MoveType.DropFlag) != 0)
            {
                PieceType pt = move.Piece.TypeOf();
                // A drop needs the MoveMask bits clear, a piece from FU to HI in the mover's
                // color, an empty target, at least one in hand, and a square where the piece can
                // still move.
                if ((mt & MoveType.MoveMask) != 0 || pt < PieceType.FU || pt > PieceType.HI || move.Piece != PieceExtensions.MakePiece(pt, turn)
                    || target != Piece.NoPiece || pos.Hand(turn)[(int)pt] <= 0 || ForcePromotion(move.Piece, to))
                {
                    return false;
                }
                if (pt == PieceType.FU)
                {
                    // Walks the target's column one row (9 squares) at a time, looking for an
                    // unpromoted pawn of the same color.
                    for (int sq = to % 9; sq < Square.SquareNum; sq += 9)
                    {
                        if (pos.board[sq] == move.Piece)
                        {
                            return false;   // 二歩
                        }
                    }
                }
                return true;
            }
            int from = move.FromSquare;
            if ((uint)from >= Square.SquareNum)
            {
                return false;
            }
            Piece piece = pos.board[from];
            // When the move names a piece it must be the one on the from square, and a piece of
            // the mover's own color on the target blocks the move.
            if (piece.ColorOf() != turn || (move.Piece != Piece.NoPiece && move.Piece != piece)
                || (target != Piece.NoPiece && target.ColorOf() == turn) || !CanReach(pos.board, from, to, piece))
            {
                return false;
            }
            if ((mt & MoveType.Promotion) != 0)
            {
                return CanPromote(piece, from, to);
            }
            // A move marked not to promote is refused when the piece would be left with nowhere to
            // go.
            return (mt & MoveType.Unpromotion) == 0 || !ForcePromotion(piece, to);
        }

        /// <summary>
        /// 手番の玉に王手がかかっているか
        /// </summary>
        public static bool IsCheck(SPosition pos)
        {
            return Attacked(pos.board, pos.SearchPiece(PieceExtensions.MakePiece(PieceType.OU, pos.Turn)), pos.Turn.Opp());
        }

        /// <summary>
        /// その升目に移動すると必ず成らなければならないか(行き所のない駒)
        /// </summary>
        public static bool ForcePromotion(Piece piece, int toSquare)
        {
            if ((uint)toSquare >= Square.SquareNum)
            {
                return false;
            }
            // rank counts rows from the owner's far side, so 0 is the last row; e.g. a Black
            // knight landing on square 13 has rank 1 and must promote.
            int rank = piece.ColorOf() == PlayerColor.White ? 8 - toSquare / 9 : toSquare / 9;
            int kind = (int)piece & 15;
            return ((kind == (int)Piece.BFU || kind == (int)Piece.BKY) && rank == 0) || (kind == (int)Piece.BKE && rank <= 1);
        }

        /// <summary>
        /// 成ることができる盤上の移動か
        /// </summary>
        public static bool CanPromota(MoveData move)
        {
            return (move.MoveType & MoveType.MoveFlag) != 0 && (move.MoveType & MoveType.DropFlag) == 0
                && CanPromote(move.Piece, move.FromSquare, move.ToSquare);
        }

        private static bool CanPromote(Piece piece, int from, int to)
        {
            int kind = (int)piece & 15;
            // Only kinds from BFU to BHI other than BKI qualify, and a move into or out of the
            // zone both count.
            return kind >= (int)Piece.BFU && kind <= (int)Piece.BHI && kind != (int)Piece.BKI && (InZone(from, piece.ColorOf()) || InZone(to, piece.ColorOf()));
        }

        private static bool InZone(int square, PlayerColor color)
        {
            return (uint)square < Square.SquareNum && (color == PlayerColor.White ? square / 9 >= 6 : square / 9 <= 2);
        }

        /// <summary>
        /// 駒がfromからtoへ動けるか(駒の動きと途中の駒のみ判定)
        /// </summary>
        internal static bool CanReach(Piece[] board, int from, int to, Piece piece)
        {
            int df = to % 9 - from % 9, dr = to / 9 - from / 9;
            bool white = (piece & Piece.WhiteFlag) != 0;
            // dx and dy are turned to the mover's view, with dy positive going forward, so one set
            // of masks serves both colors.
            int dx = white ? -df : df, dy = white ? dr : -dr;
            int kind = (int)piece & 15;
            if (kind == (int)Piece.BKE)
            {
                return (dx == 1 || dx == -1) && dy == 2;
            }
            int adx = dx < 0 ? -dx : dx, ady = dy < 0 ? -dy : dy;
            if ((adx == 0 && ady == 0) || (adx != 0 && ady != 0 && adx != ady))
            {
                return false;
            }
            int bit = 1 << DirIndex[System.Math.Sign(dx) + 1 + (System.Math.Sign(dy) + 1) * 3];
            if (adx <= 1 && ady <= 1 && (StepMask[kind] & bit) != 0)
            {
                return true;
            }
            if ((SlideMask[kind] & bit) == 0)
            {
                return false;
            }
            // Example: a Black slider from 60 to 42 gives df 0 and dr -2, so step is -9; only
            // square 51 is checked, and any piece there blocks the move.
            int step = System.Math.Sign(df) + System.Math.Sign(dr) * 9;
            for (int sq = from + step; sq != to; sq += step)
            {
                if (board[sq] != Piece.NoPiece)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 升目にbyの駒が利いているか(升目が盤外ならfalse)
        /// </summary>
        internal static bool Attacked(Piece[] board, int square, PlayerColor by)
        {
            if ((uint)square >= Square.SquareNum)
            {
                return false;
            }
            // Looks outward in all eight directions; the first piece met on each ray is the only
            // one that can attack along it, so the search stops there whatever its color.
            int f = square % 9, r = square / 9;
            for (int df = -1; df <= 1; df++)
            {
                for (int dr = -1; dr <= 1; dr++)
                {
                    for (int nf = f + df, nr = r + dr; (df != 0 || dr != 0) && (uint)nf < 9 && (uint)nr < 9; nf += df, nr += dr)
                    {
                        Piece p = board[nr * 9 + nf];
                        if (p != Piece.NoPiece)
                        {
                            if (p.ColorOf() == by && CanReach(board, nr * 9 + nf, square, p))
                            {
                                return true;
                            }
                            break;
                        }
                    }
                }
            }
            // A knight attack comes from two rows behind the square, as the attacker sees it, one
            // column to either side, which no ray covers.
            int kr = r + (by == PlayerColor.Black ? 2 : -2);
            Piece knight = PieceExtensions.MakePiece(PieceType.KE, by);
            return (uint)kr < 9 && ((f > 0 && board[kr * 9 + f - 1] == knight) || (f < 8 && board[kr * 9 + f + 1] == knight));
        }

        /// <summary>
        /// 打った歩(盤面は打った後)が打ち歩詰めか
        /// </summary>
        private static bool IsUchifuzume(Piece[] b, int to, PlayerColor color)
        {
            PlayerColor opp = color.Opp();
            Piece king = PieceExtensions.MakePiece(PieceType.OU, opp);
            // A pawn gives check only to a king directly in front of it; otherwise the drop cannot
            // be mate.
            int k = to + (color == PlayerColor.Black ? -9 : 9);
            if ((uint)k >= Square.SquareNum || b[k] != king)
            {
                return false;
            }
            // 玉が逃げられるか
            b[k] = Piece.NoPiece;
            for (int sq = 0; sq < Square.SquareNum; sq++)
            {
                int df = sq % 9 - k % 9, dr = sq / 9 - k / 9;
                // Neighbours come from column and row differences, so edge squares do not wrap;
                // the pawn's square is among them, which covers the king taking the pawn.
                if (df * df <= 1 && dr * dr <= 1 && sq != k && b[sq].ColorOf() != opp)
                {
                    Piece saved = b[sq];
                    b[sq] = king;
                    bool attacked = Attacked(b, sq, color);
                    b[sq] = saved;
                    if (!attacked)
                    {
                        return false;
                    }
                }
            }
            b[k] = king;
            // 玉以外の駒で歩を取れるか
            Piece pawn = b[to];
            // An adjacent check cannot be blocked, so only capturing the pawn remains; each
            // capture is tried on the board and undone before the next.
            for (int sq = 0; sq < Square.SquareNum; sq++)
            {
                Piece p = b[sq];
                if (p != king && p.ColorOf() == opp && CanReach(b, sq, to, p))
                {
                    b[to] = p;
                    b[sq] = Piece.NoPiece;
                    bool attacked = Attacked(b, k, color);
                    b[sq] = p;
                    b[to] = pawn;
                    if (!attacked)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
