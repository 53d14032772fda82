/*
 * Converts between Handicap values and their names in KIF headers, and tells whether the players
 * are called sente and gote or shitate and uwate.
 */
using System;

namespace ShogiLib
{
    /// <summary>
    /// 手合割の棋譜表記
    /// </summary>
    public static class HandicapExtensions
    {
        /// <summary>
        /// The order matches the Handicap enum, so the enum's integer value indexes its name and
        /// IndexOf gives back the enum value.
        /// </summary>
        private static readonly string[] KifuNames =
        {
            "平手", "香落ち", "右香落ち", "角落ち", "飛車落ち", "飛香落ち", "二枚落ち", "三枚落ち",
            "四枚落ち", "五枚落ち", "左五枚落ち", "六枚落ち", "八枚落ち", "十枚落ち", "その他",
        };

        /// <summary>
        /// 手合割：の後に書く名前
        /// </summary>
        public static string ToKifuString(this Handicap handicap)
        {
            return KifuNames[(int)handicap];
        }

        /// <summary>
        /// 先手・後手と呼ぶか (駒落ちは下手・上手)
        /// </summary>
        public static bool IsSenGo(this Handicap handicap)
        {
            return handicap == Handicap.HIRATE || handicap == Handicap.OTHER;
        }

        /// <summary>
        /// 手合割の名前から手合割を求める (知らない名前は OTHER)
        /// </summary>
        public static Handicap FromKifuString(string name)
        {
            // Spelling variants are normalised before lookup, e.g. "飛車香落ち" becomes "飛香落ち", found
            // at index 5 (HIKY); names not in the table become OTHER.
            int i = Array.IndexOf(KifuNames, name.Trim().Replace("香車", "香").Replace("飛車香", "飛香"));
            return i < 0 ? Handicap.OTHER : (Handicap)i;
        }
    }
}
