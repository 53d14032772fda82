/*
 * Works out which pieces are missing from a position. It starts from full-set totals per PieceType
 * and subtracts both hands and every board square.
 */
namespace ShogiLib
{
    /// <summary>
    /// 駒箱(盤面と持ち駒にない駒)
    /// </summary>
    public class PieceBox
    {
        /// <summary>
        /// Totals are indexed by PieceType; slot 0 holds no pieces.
        /// </summary>
        private static readonly int[] FullSet = { 0, 18, 4, 4, 4, 4, 2, 2, 2 };

        /// <summary>
        /// 駒の種類(PieceType)ごとの枚数
        /// </summary>
        public int[] Box { get; } = new int[9];

        /// <summary>
        /// 局面にない駒を駒箱に入れる(局面がnullなら空にする)
        /// </summary>
        public void Init(SPosition position)
        {
            for (int i = 0; i < Box.Length; i++)
            {
                Box[i] = position == null ? 0 : FullSet[i] - position.GetBlackHand(i) - position.GetWhiteHand(i);
            }
            if (position != null)
            {
                foreach (Piece piece in position.Board)
                {
                    Box[(int)piece.TypeOf()]--;
                }
                // Empty squares decrement index 0 during the board loop, so it is reset here.
                Box[0] = 0;
            }
        }
    }
}
