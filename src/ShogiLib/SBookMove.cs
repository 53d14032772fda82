/*
 * Packs a book move into one integer and links it to the position it produces. The masked
 * properties read the bit fields back, and GetMoveData rebuilds them into MoveData for playing.
 * NextId turns the object link into a saved id and back, and SBook completes the link after
 * loading.
 */
using ProtoBuf;

namespace ShogiLib
{
    /// <summary>
    /// 定跡手。指し手はMoveの整数ひとつに詰める
    /// (bit0-6 移動元, 7-13 移動先, 14-18 動かす駒, 19-23 取った駒, 24 成り, 25 打つ, 26 結果, 27 後手)
    /// </summary>
    [ProtoContract]
    public class SBookMove
    {
        private const int PromotionBit = 1 << 24, DropBit = 1 << 25, ResultBit = 1 << 26, WhiteBit = 1 << 27;
        private SBookState nextState;

        [ProtoMember(1)]
        public int Move { get; set; }

        /// <summary>重み(1/100単位)</summary>
        [ProtoMember(2)]
        public int Weight { get; set; }

        [ProtoMember(3)]
        public SBookMoveEvalution Evalution { get; set; }

        /// <summary>保存用の次の局面のId(無ければ-1)</summary>
        [ProtoMember(4)]
        internal int NextId
        {
            // The getter reads the live Id, so SBook.SetIds must run before saving.
            get { return nextState == null ? -1 : nextState.Id; }
            // Deserialization only stores the id; SBook.Load resolves it to a state.
            set { LoadedNextId = value; }
        }

        internal int LoadedNextId;

        /// <summary>
        /// 指した後の局面。手番は指した側の相手になる
        /// </summary>
        public SBookState NextState
        {
            get { return nextState; }
            set
            {
                // Setting a target stamps it with the opponent of the mover, so a state reached by
                // several moves takes its turn from the last link made.
                nextState = value;
                if (value != null)
                    value.Turn = Turn.Opp();
            }
        }

        /// <summary>
        /// Squares take 7 bits, so their values range from 0 to 127.
        /// </summary>
        public int From => Move & 0x7f;

        public int To => (Move >> 7) & 0x7f;

        /// <summary>動かす駒(成る前)</summary>
        public Piece Piece => (Piece)((Move >> 14) & 0x1f);

        public Piece CapturePiece => (Piece)((Move >> 19) & 0x1f);

        /// <summary>指した側</summary>
        public PlayerColor Turn => (Move & WhiteBit) != 0 ? PlayerColor.White : PlayerColor.Black;

        public MoveType MoveType
        {
            get
            {
                // Result is checked before drop and promotion. Same and Unpromotion are not
                // stored, so decoding never returns them.
                if ((Move & ResultBit) != 0)
                    return MoveType.ResultFlag;
                if ((Move & DropBit) != 0)
                    return MoveType.DropFlag;
                MoveType mt = (Move & PromotionBit) != 0 ? MoveType.MoveMask : MoveType.MoveFlag;
                return CapturePiece != Piece.NoPiece ? mt | MoveType.Capture : mt;
            }
        }

        /// <summary>
        /// 指し手を整数に詰める(打つ手と結果の移動元は0にする)
        /// </summary>
        public static int MoveFromMoveData(int from, int to, MoveType moveType, Piece piece, Piece capturePiece, PlayerColor turn)
        {
            // Pieces take 5 bits, enough for WRY (31). For example, WKA (22) is stored at bits
            // 14-18 as 22 << 14.
            int move = (to & 0x7f) << 7 | ((int)piece & 0x1f) << 14 | ((int)capturePiece & 0x1f) << 19 | (turn == PlayerColor.White ? WhiteBit : 0);
            if (moveType.IsResult())
                return move | ResultBit;
            if (moveType.HasFlag(MoveType.DropFlag))
                return move | DropBit;
            // Only a board move with Promotion set gets PromotionBit, because HasFlag(MoveMask)
            // requires both bits.
            return move | (from & 0x7f) | (moveType.HasFlag(MoveType.MoveMask) ? PromotionBit : 0);
        }

        public MoveData GetMoveData()
        {
            return new MoveData(MoveType) { FromSquare = From, ToSquare = To, Piece = Piece, CapturePiece = CapturePiece };
        }
    }
}
