/*
 * Represents the side to move and maps it to its opponent, an array index and a display mark.
 */
namespace ShogiLib
{
    /// <summary>
    /// 手番(先手=0, 後手=1)
    /// </summary>
    public enum PlayerColor
    {
        Black = 0,
        White = 1,
        NoColor = 2,
    }

    /// <summary>
    /// PlayerColorの拡張メソッド
    /// </summary>
    public static class PlayerColorExtensions
    {
        /// <summary>
        /// 相手の手番
        /// </summary>
        public static PlayerColor Opp(this PlayerColor color)
        {
            // NoColor has no opponent and is returned unchanged.
            return color == PlayerColor.Black ? PlayerColor.White : (color == PlayerColor.White ? PlayerColor.Black : color);
        }

        /// <summary>
        /// 配列の添字(0/1)
        /// </summary>
        public static int AsInt(this PlayerColor color)
        {
            // Players give 0 and 1; NoColor gives 2.
            return (int)color;
        }

        /// <summary>
        /// 手番の記号(▲/△)
        /// </summary>
        public static char ToChar(this PlayerColor color)
        {
            // NoColor maps to a space.
            return color == PlayerColor.Black ? '▲' : (color == PlayerColor.White ? '△' : ' ');
        }
    }
}
