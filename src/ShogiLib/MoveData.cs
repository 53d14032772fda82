/*
 * Holds one move or game result and defines when two moves count as the same. Equality and hashing
 * both ignore the Capture, Same and Unpromotion flags and the captured piece, so a move without
 * those flags still matches one that has them.
 */
namespace ShogiLib
{
    /// <summary>
    /// 指し手
    /// </summary>
    public class MoveData
    {
        /// <summary>
        /// 指し手の種類
        /// </summary>
        public MoveType MoveType { get; set; }

        /// <summary>
        /// 移動元の升目
        /// </summary>
        public int FromSquare { get; set; }

        /// <summary>
        /// 移動先の升目
        /// </summary>
        public int ToSquare { get; set; }

        /// <summary>
        /// 動かす駒(移動前の駒)
        /// </summary>
        public Piece Piece { get; set; }

        /// <summary>
        /// 取った駒
        /// </summary>
        public Piece CapturePiece { get; set; }

        public MoveData()
        {
        }

        public MoveData(MoveType moveType)
        {
            MoveType = moveType;
        }

        public MoveData(MoveData moveData)
        {
            MoveType = moveData.MoveType;
            FromSquare = moveData.FromSquare;
            ToSquare = moveData.ToSquare;
            Piece = moveData.Piece;
            CapturePiece = moveData.CapturePiece;
        }

        /// <summary>
        /// 手番(駒に後手フラグがあれば後手、それ以外は先手)
        /// </summary>
        public PlayerColor Turn
        {
            // The side comes from the moving piece, so it means something only once Piece is set.
            get { return (Piece & Piece.WhiteFlag) != 0 ? PlayerColor.White : PlayerColor.Black; }
        }

        /// <summary>
        /// 空の指し手にする
        /// </summary>
        public void Initialize()
        {
            MoveType = MoveType.NONE;
            FromSquare = 0;
            ToSquare = 0;
            Piece = Piece.NoPiece;
            CapturePiece = Piece.NoPiece;
        }

        /// <summary>
        /// 成れるのに成らない手か
        /// </summary>
        public bool IsNotPromotion()
        {
            // True when Promotion is absent yet CanPromota allows it; that check reads the piece
            // stored in the move, not the board.
            return (MoveType & MoveType.Promotion) == 0 && MoveCheck.CanPromota(this);
        }

        /// <summary>
        /// 指し手として同じか(種類、成り、移動元、移動先、打つ駒の種類を比べる)
        /// </summary>
        public override bool Equals(object obj)
        {
            MoveData m = obj as MoveData;
            if (m == null || Kind != m.Kind)
            {
                return false;
            }
            if ((MoveType & MoveType.DropFlag) != 0)
            {
                // Drops match on target and piece type, so the color of the dropped piece is not
                // compared.
                return ToSquare == m.ToSquare && Piece.TypeOf() == m.Piece.TypeOf();
            }
            if ((MoveType & MoveType.MoveFlag) != 0)
            {
                return ToSquare == m.ToSquare && FromSquare == m.FromSquare;
            }
            // Moves of neither kind, such as results, are equal when their kinds are.
            return true;
        }

        public override int GetHashCode()
        {
            // Built from the same fields that Equals compares, so equal moves hash alike.
            int h = (int)Kind;
            if ((MoveType & MoveType.DropFlag) != 0)
            {
                h ^= ToSquare << 8 ^ (int)Piece.TypeOf() << 16;
            }
            else if ((MoveType & MoveType.MoveFlag) != 0)
            {
                h ^= ToSquare << 8 ^ FromSquare << 16;
            }
            return h;
        }

        /// <summary>
        /// 比較に使う種類(修飾のフラグを除く)
        /// </summary>
        private MoveType Kind
        {
            // Promotion stays in the kind, so promoting and not promoting are different moves.
            get { return MoveType & ~(MoveType.Capture | MoveType.Same | MoveType.Unpromotion); }
        }
    }
}
