/*
 * Builds position hash keys from fixed pseudo-random tables, so the same position gets the same
 * key on every run. Board squares and side to move are XOR-ed into BoardKey, and hand pieces are
 * added into HandKey once per piece held. Compute builds a key from scratch, and Move updates it
 * in place for one move; the two must agree with what SPosition.Move does to the position.
 */
using System;

namespace ShogiLib
{
    /// <summary>
    /// 局面のハッシュキー(盤面と手番はXOR、持ち駒は加算。実行ごとに同じ値になる)
    /// </summary>
    public struct HashKey : IEquatable<HashKey>
    {
        /// <summary>
        /// One entry per (piece &amp; 31, square) pair, laid out piece-major: index = piece *
        /// SquareNum + square.
        /// </summary>
        private static readonly ulong[] boardTable = new ulong[32 * Square.SquareNum];
        private static readonly ulong[] handTable = new ulong[2 * 9];
        private static readonly ulong turnKey;

        static HashKey()
        {
            ulong seed = 0x5348_4F47_4931_2345UL;
            // Starting at SquareNum leaves the block for piece value 0 (empty) at zero, so empty
            // squares and a NoPiece capture add nothing to the XOR.
            for (int i = Square.SquareNum; i < boardTable.Length; i++)
            {
                // 空(0)と先後フラグのみ(16)は0のまま
                if (i / Square.SquareNum != 16)
                {
                    // The tables are filled in a fixed order from one seed; changing the order or
                    // the table sizes changes every key.
                    boardTable[i] = Next(ref seed);
                }
            }
            for (int i = 0; i < handTable.Length; i++)
            {
                handTable[i] = Next(ref seed);
            }
            turnKey = Next(ref seed);
        }

        /// <summary>
        /// 固定の種からの乱数(splitmix64)
        /// </summary>
        private static ulong Next(ref ulong x)
        {
            ulong z = (x += 0x9E3779B97F4A7C15UL);
            z = (z ^ (z >> 30)) * 0xBF58476D1CE4E5B9UL;
            z = (z ^ (z >> 27)) * 0x94D049BB133111EBUL;
            return z ^ (z >> 31);
        }

        public HashKey(ulong boardKey, ulong handKey)
        {
            BoardKey = boardKey;
            HandKey = handKey;
        }

        /// <summary>
        /// 盤面と手番の部分
        /// </summary>
        public ulong BoardKey { get; set; }

        /// <summary>
        /// 持ち駒の部分
        /// </summary>
        public ulong HandKey { get; set; }

        private static ulong BoardValue(Piece piece, int square)
        {
            // Squares outside 0..SquareNum-1 contribute 0 instead of indexing past the table.
            return (uint)square < Square.SquareNum ? boardTable[((int)piece & 31) * Square.SquareNum + square] : 0;
        }

        private static ulong HandValue(PlayerColor color, int index)
        {
            // Black uses slots 0..8 and White slots 9..17; indexes outside 0..8 contribute 0.
            return (uint)index < 9 ? handTable[(color == PlayerColor.White ? 9 : 0) + index] : 0;
        }

        /// <summary>
        /// 局面からキーを求める
        /// </summary>
        internal static HashKey Compute(Piece[] board, int[] blackHand, int[] whiteHand, PlayerColor turn)
        {
            var key = new HashKey();
            // The turn key is in BoardKey only when White is to move, and Move toggles it after
            // each board move.
            ulong b = turn == PlayerColor.White ? turnKey : 0;
            for (int sq = 0; sq < Square.SquareNum; sq++)
            {
                b ^= BoardValue(board[sq], sq);
            }
            ulong h = 0;
            // Index 0 is skipped. Each count is multiplied by its table value, so holding two of a
            // piece adds twice the value; a drop subtracts one unit and a capture adds one.
            for (int i = 1; i < blackHand.Length; i++)
            {
                h += (ulong)blackHand[i] * HandValue(PlayerColor.Black, i) + (ulong)whiteHand[i] * HandValue(PlayerColor.White, i);
            }
            key.BoardKey = b;
            key.HandKey = h;
            return key;
        }

        /// <summary>
        /// 指し手を進めた局面のキーにする(SPosition.Moveと同じ結果)
        /// </summary>
        public void Move(int to, int from, Piece piece, MoveType moveType, Piece capture)
        {
            // Result and other non-move entries leave the key unchanged, turn key included.
            if (!moveType.IsMove())
            {
                return;
            }
            PlayerColor color = (piece & Piece.WhiteFlag) != 0 ? PlayerColor.White : PlayerColor.Black;
            if (moveType.HasFlag(MoveType.DropFlag))
            {
                BoardKey ^= BoardValue(piece, to);
                HandKey -= HandValue(color, piece.ToHandIndex());
            }
            else if (moveType.HasFlag(MoveType.MoveFlag))
            {
                Piece after = moveType.HasFlag(MoveType.Promotion) ? piece | Piece.BOU : piece;
                // The moving piece is removed from its source square, its after-move form is
                // placed on the destination, and any captured piece is removed from the
                // destination. With no capture, BoardValue(NoPiece, to) is 0.
                BoardKey ^= BoardValue(piece, from) ^ BoardValue(after, to) ^ BoardValue(capture, to);
                if (capture != Piece.NoPiece)
                {
                    HandKey += HandValue(color, capture.ToHandIndex());
                }
            }
            BoardKey ^= turnKey;
        }

        public bool Equals(HashKey other)
        {
            return BoardKey == other.BoardKey && HandKey == other.HandKey;
        }

        public override bool Equals(object obj)
        {
            return obj is HashKey && Equals((HashKey)obj);
        }

        public override int GetHashCode()
        {
            // HandKey is multiplied by 31 before mixing, so equal board and hand parts do not
            // cancel; the 64 bits are then folded into 32.
            ulong x = BoardKey ^ (HandKey * 31);
            return (int)x ^ (int)(x >> 32);
        }
    }
}
