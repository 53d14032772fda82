namespace ShogiLib
{
    /// <summary>
    /// 升目(0-80、段*9+筋、筋0=9筋、段0=一段)
    /// </summary>
    public static class Square
    {
        /// <summary>
        /// 升目の数(盤外、見つからないを表す)
        /// </summary>
        public const int SquareNum = 81;

        /// <summary>
        /// 筋(0-8)と段(0-8)から升目を作る
        /// </summary>
        public static int Make(int file, int rank)
        {
            return rank * 9 + file;
        }

        /// <summary>
        /// 筋の数字(1-9)から筋(0-8)を求める
        /// </summary>
        public static int ToFile(int suji)
        {
            return 9 - suji;
        }

        /// <summary>
        /// 段の数字(1-9)から段(0-8)を求める
        /// </summary>
        public static int ToRank(int dan)
        {
            return dan - 1;
        }

        /// <summary>
        /// 升目の筋(0-8)
        /// </summary>
        public static int FileOf(this int square)
        {
            return square % 9;
        }

        /// <summary>
        /// 升目の段(0-8)
        /// </summary>
        public static int RankOf(this int square)
        {
            return square / 9;
        }
    }
}
