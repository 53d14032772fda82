/*
 * Numbers pieces so that their bits carry meaning. The low four bits hold the kind: 1-8 are plain
 * kinds, and 9-15 are promoted kinds, each equal to its plain kind plus 8. The value 16 marks
 * White. The extension methods get a piece's type, side and promotion, or flip it, by masking
 * these bits, and MakePiece builds a piece back from a type and a side.
 */
namespace ShogiLib
{
    /// <summary>
    /// 駒の種類(成りなし、先後なし)
    /// </summary>
    public enum PieceType
    {
        NoPieceType = 0,
        FU = 1,
        KY = 2,
        KE = 3,
        GI = 4,
        KIN = 5,
        KA = 6,
        HI = 7,
        OU = 8,
    }

    /// <summary>
    /// 駒(1-8:駒の種類、+8:成り、+16:後手)
    /// </summary>
    public enum Piece
    {
        NONE = 0,
        NoPiece = NONE,
        None = NONE,
        Space = NONE,

        BFU = 1,
        BKY = 2,
        BKE = 3,
        BGI = 4,
        BKI = 5,
        BKA = 6,
        BHI = 7,
        BOU = 8,
        BTO = 9,
        BNY = 10,
        BNK = 11,
        BNG = 12,
        BUM = 14,
        BRY = 15,

        // GPS定跡の表記
        BKYO = BKY,
        BKEI = BKE,
        BGIN = BGI,
        BKIN = BKI,
        BKAK = BKA,
        BNKYO = BNY,
        BNKEI = BNK,
        BNGIN = BNG,
        BUMA = BUM,
        BRYU = BRY,

        WhiteFlag = 16,

        WFU = 17,
        WKY = 18,
        WKE = 19,
        WGI = 20,
        WKI = 21,
        WKA = 22,
        WHI = 23,
        WOU = 24,
        WTO = 25,
        WNY = 26,
        WNK = 27,
        WNG = 28,
        WUM = 30,
        WRY = 31,
    }

    /// <summary>
    /// Piece, PieceTypeの拡張メソッド
    /// </summary>
    public static class PieceExtensions
    {
        /// <summary>
        /// 成りを除いた駒の種類(玉はOU、空はNoPieceType)
        /// </summary>
        public static PieceType TypeOf(this Piece piece)
        {
            // Masking with 15 drops the White flag, and folding values above 8 removes promotion.
            // For example, WUM (30) gives 14, then 6, which is KA.
            int kind = (int)piece & 15;
            return (PieceType)(kind > 8 ? kind - 8 : kind);
        }

        /// <summary>
        /// 駒の先後(空はNoColor)
        /// </summary>
        public static PlayerColor ColorOf(this Piece piece)
        {
            // NoPiece has no White flag, so without this check it would read as Black.
            if (piece == Piece.NoPiece)
            {
                return PlayerColor.NoColor;
            }
            return (piece & Piece.WhiteFlag) != 0 ? PlayerColor.White : PlayerColor.Black;
        }

        /// <summary>
        /// 持ち駒の添字(1-7)
        /// </summary>
        public static int ToHandIndex(this Piece piece)
        {
            return (int)piece.TypeOf();
        }

        /// <summary>
        /// 成駒か(玉は成駒ではない)
        /// </summary>
        public static bool IsPromoted(this Piece piece)
        {
            // OU is 8, exactly on the boundary, so it never counts as promoted.
            return ((int)piece & 15) > 8;
        }

        /// <summary>
        /// 先後を反転した駒
        /// </summary>
        public static Piece Opp(this Piece piece)
        {
            // XOR flips only the White flag. NoPiece is kept as it is, so an empty square never
            // turns into a bare WhiteFlag value.
            return piece == Piece.NoPiece ? piece : piece ^ Piece.WhiteFlag;
        }

        /// <summary>
        /// 駒の種類と先後から駒を作る
        /// </summary>
        public static Piece MakePiece(PieceType pieceType, PlayerColor color)
        {
            // Example: KA (6) with White ORs in 16 and gives WKA (22). NoPieceType stays NoPiece
            // for either side.
            return pieceType == PieceType.NoPieceType ? Piece.NoPiece : (Piece)pieceType | color.PieceFlagFromColor();
        }

        /// <summary>
        /// 手番の駒フラグ(先手0、後手WhiteFlag)
        /// </summary>
        public static Piece PieceFlagFromColor(this PlayerColor color)
        {
            return color == PlayerColor.White ? Piece.WhiteFlag : Piece.NoPiece;
        }
    }
}
