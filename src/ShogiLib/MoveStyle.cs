namespace ShogiLib
{
    /// <summary>
    /// 指し手の表記形式 (値はオプション・言語ダイアログのコンボの並び順)
    /// </summary>
    public enum MoveStyle
    {
        /// <summary>KIF形式 ７六歩(77)</summary>
        Kif = 0,
        /// <summary>Kif の別名</summary>
        Normal = Kif,
        /// <summary>伝統形式 (KI2) ７六歩</summary>
        Traditional = 1,
        /// <summary>ユニバーサル形式 P-7f</summary>
        English = 2,
    }

    /// <summary>
    /// ユニバーサル形式の段の表記 (値はオプションのコンボの並び順)
    /// </summary>
    public enum RankStyle
    {
        /// <summary>アルファベット a～i</summary>
        Normal = 0,
        /// <summary>算用数字 1～9</summary>
        ArabicNumerals = 1,
        /// <summary>ArabicNumerals の別名</summary>
        Number = ArabicNumerals,
        /// <summary>漢数字 一～九</summary>
        ChineseNumerals = 2,
    }
}
