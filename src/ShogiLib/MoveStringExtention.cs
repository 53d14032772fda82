/*
 * Turns moves and evaluations into text in three styles: English in Universal notation,
 * Traditional with the 右左直上寄引打 qualifiers, and the remaining style with the from square in
 * parentheses. Text does all the formatting. The public ToString overloads only choose where the
 * qualifier comes from: the one stored in a recorded move, or one GetAction works out from the
 * position before the move.
 */
using System;
using System.Collections.Generic;

namespace ShogiLib
{
    /// <summary>
    /// 指し手の文字列表記 (KIF・伝統形式・ユニバーサル形式)
    /// </summary>
    public static class MoveStringExtention
    {
        internal const string ZenDigits = "０１２３４５６７８９";
        internal const string KanDigits = "〇一二三四五六七八九";

        /// <summary>駒の名前 (添字 = (int)Piece &amp; 15)</summary>
        internal static readonly string[] PieceNames = { "", "歩", "香", "桂", "銀", "金", "角", "飛", "玉", "と", "成香", "成桂", "成銀", "", "馬", "龍" };

        /// <summary>ユニバーサル形式の駒の記号 (添字 = 駒の種類)</summary>
        internal const string EnglishPieces = " PLNSGBRK";

        /// <summary>結果・パスの表記 (KIF, ユニバーサル形式)</summary>
        internal static readonly Dictionary<MoveType, string[]> ResultNames = new Dictionary<MoveType, string[]>
        {
            { MoveType.ResultFlag, new[] { "投了", "Resign" } },
            { MoveType.Stop, new[] { "中断", "Interrupt" } },
            { MoveType.Timeout, new[] { "切れ負け", "Timeout" } },
            { MoveType.Mate, new[] { "詰み", "Checkmate" } },
            { MoveType.NonMate, new[] { "不詰", "NoMate" } },
            { MoveType.Repetition, new[] { "千日手", "Repetition" } },
            { MoveType.RepeSup, new[] { "優等局面", "Superior" } },
            { MoveType.RepeInf, new[] { "劣等局面", "Inferior" } },
            { MoveType.Draw, new[] { "持将棋", "Jishogi" } },
            { MoveType.WinFoul, new[] { "反則勝ち", "IllegalWin" } },
            { MoveType.LoseFoul, new[] { "反則負け", "IllegalLoss" } },
            { MoveType.WinNyugyoku, new[] { "入玉勝ち", "EnteringKing" } },
            { MoveType.LoseNyugyoku, new[] { "入玉負け", "EnteringKingLoss" } },
            { MoveType.Pass, new[] { "パス", "Pass" } },
        };

        private static readonly string[] ActionNames = { "右", "左", "直", "上", "寄", "引", "打" };

        /// <summary>
        /// 開始局面の表記
        /// </summary>
        public static string InitialPosition(MoveStyle style)
        {
            return style == MoveStyle.English ? "Start" : "開始局面";
        }

        /// <summary>
        /// 記録された指し手の表記 (手番の記号なし)
        /// </summary>
        public static string ToString(this MoveDataEx moveData, MoveStyle style, RankStyle rankStyle)
        {
            return Text(moveData, style, rankStyle, moveData.Action);
        }

        /// <summary>
        /// 指す前の局面から指し手の表記を求める (同・右左などは局面から決める)
        /// </summary>
        public static string ToString(MoveData moveData, MoveStyle style, SPosition position, RankStyle rankStyle)
        {
            // Works on a copy, so the caller's move keeps its flags.
            MoveData m = new MoveData(moveData);
            if (position == null)
            {
                // 読み筋より前の info currmove では局面がまだないので、補わずに表記する
                return Text(m, style, rankStyle, default(MoveAction));
            }
            if (m.MoveType.IsMoveWithoutPass())
            {
                // Same, Capture and Unpromotion are cleared before Kifu.Complete is run with the
                // position.
                m.MoveType &= ~(MoveType.Same | MoveType.Capture | MoveType.Unpromotion);
                Kifu.Complete(position, m);
            }
            return Text(m, style, rankStyle, m.GetAction(position));
        }

        /// <summary>
        /// 評価値の表記 (±32000 に近い値は詰み)
        /// </summary>
        public static string ToEvalString(this int value, MoveStyle style)
        {
            // Values within 1000 of ±32000 are mate scores; e.g. 31995 gives +詰5 (+M5 in English),
            // and exactly ±32000 prints no count.
            int mate = 32000 - Math.Abs(value);
            if (mate > 1000)
            {
                return value.ToString();
            }
            return (value > 0 ? "+" : "-") + (style == MoveStyle.English ? "M" : "詰") + (mate > 0 ? mate.ToString() : string.Empty);
        }

        /// <summary>
        /// 指し手の表記 (action は伝統形式・ユニバーサル形式の区別)
        /// </summary>
        internal static string Text(MoveData m, MoveStyle style, RankStyle rankStyle, MoveAction action)
        {
            MoveType mt = m.MoveType;
            if (!mt.IsMoveWithoutPass())
            {
                string[] names;
                // Results are looked up by their exact type, so a type missing from the table
                // prints as an empty string.
                return ResultNames.TryGetValue(mt, out names) ? names[style == MoveStyle.English ? 1 : 0] : string.Empty;
            }
            int kind = (int)m.Piece & 15;
            bool drop = (mt & MoveType.DropFlag) != 0;
            string promotion = (mt & MoveType.Promotion) != 0 ? "成" : ((mt & MoveType.Unpromotion) != 0 ? "不成" : string.Empty);
            if (style == MoveStyle.English)
            {
                // Promoted kinds lie above 8 and print as '+' with the base letter; e.g. kind 14
                // gives +B.
                string s = (kind > 8 ? "+" : string.Empty) + EnglishPieces[kind > 8 ? kind - 8 : kind];
                // The from square is written only when a qualifier was needed to tell the move
                // apart.
                if (!drop && action != MoveAction.None)
                {
                    s += SquareText(m.FromSquare, rankStyle);
                }
                s += drop ? "*" : ((mt & MoveType.Capture) != 0 ? "x" : "-");
                // Ends with '+' for promotion and '=' for a move marked not to promote.
                return s + SquareText(m.ToSquare, rankStyle) + (promotion == "成" ? "+" : (promotion == string.Empty ? string.Empty : "="));
            }
            string name = PieceNames[kind];
            // Square 60 prints as ３七: full-width file 9 - 60 % 9 and kanji rank 60 / 9 + 1; 同
            // takes a full-width space after it when the piece name is one character.
            string to = (mt & MoveType.Same) != 0 ? "同" + (name.Length == 1 ? "　" : string.Empty)
                : ZenDigits[9 - m.ToSquare % 9].ToString() + KanDigits[m.ToSquare / 9 + 1];
            if (style == MoveStyle.Traditional)
            {
                string a = string.Empty;
                // Each set bit of action adds its name, bit i matching ActionNames[i], so Right
                // combined with Up prints as 右上.
                for (int i = 0; i < ActionNames.Length; i++)
                {
                    if (((int)action & (1 << i)) != 0)
                    {
                        a += ActionNames[i];
                    }
                }
                return to + name + a + promotion;
            }
            // This style writes the from square in ASCII digits, e.g. 70 gives (28), or 打 for a
            // drop.
            return to + name + promotion + (drop ? "打" : string.Format("({0}{1})", 9 - m.FromSquare % 9, m.FromSquare / 9 + 1));
        }

        /// <summary>
        /// ユニバーサル形式の升目 (筋は数字、段は RankStyle)
        /// </summary>
        internal static string SquareText(int square, RankStyle rankStyle)
        {
            int rank = square / 9;
            char r = rankStyle == RankStyle.ChineseNumerals ? KanDigits[rank + 1]
                : (rankStyle == RankStyle.ArabicNumerals ? (char)('1' + rank) : (char)('a' + rank));
            // Example: square 60 with letter ranks gives 3g; ArabicNumerals gives 37 and
            // ChineseNumerals 3七.
            return (9 - square % 9).ToString() + r;
        }
    }
}
