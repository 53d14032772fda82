/*
 * Parses one engine thinking-information comment line into kind, engine number, rank, time, depth,
 * nodes, value, mate and moves. Parse takes whitespace-separated words from
 * AnalyzeCommentTokenizer.Next. An optional heading and engine number come first, then names with
 * their values. The first move word, or a moves/string key, ends the scan, and the rest of the
 * line becomes Moves. Names may be Japanese or English in any case, and values under unknown names
 * are classified by their shape. ParseTime and ParseNum turn time and number text into numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ShogiLib
{
    /// <summary>
    /// 思考情報コメントの種類 (先頭の見出し)
    /// </summary>
    public enum AnalyzeCommentKind
    {
        /// <summary>見出しなし</summary>
        None,
        /// <summary>対局</summary>
        Game,
        /// <summary>解析</summary>
        Analysis,
        /// <summary>検討</summary>
        Consider,
        /// <summary>詰み探索</summary>
        SearchingMate,
        /// <summary>思考ウィンドウからのコメント ("EngineNo")</summary>
        EngineNo,
        /// <summary>棋譜に登録したエンジン (SNotationUtility.AddEngine)</summary>
        EngineList,
        /// <summary>その他の見出し</summary>
        Other,
    }

    /// <summary>
    /// '*' で始まる思考情報コメントの解析
    /// (例 "*解析 0 ○ 候補1 時間 00:03.2 深さ 12/20 ノード数 12345 評価値 120↑ 読み筋 ▲７六歩(77) △３四歩(33)")
    /// </summary>
    public class AnalyzeComment
    {
        /// <summary>登録エンジンのコメントの見出し ("*エンジン 番号 名前")</summary>
        internal const string EngineListLabel = "エンジン";

        /// <summary>
        /// Heading words, matched ignoring case. Any other first word that is not an item name,
        /// rank or move makes the kind Other.
        /// </summary>
        private static readonly Dictionary<string, AnalyzeCommentKind> Labels = new Dictionary<string, AnalyzeCommentKind>(StringComparer.OrdinalIgnoreCase)
        {
            { "対局", AnalyzeCommentKind.Game }, { "Game", AnalyzeCommentKind.Game },
            { "解析", AnalyzeCommentKind.Analysis }, { "Analysis", AnalyzeCommentKind.Analysis },
            { "検討", AnalyzeCommentKind.Consider }, { "Consider", AnalyzeCommentKind.Consider },
            { "詰み探索", AnalyzeCommentKind.SearchingMate }, { "Mate", AnalyzeCommentKind.SearchingMate },
            { "EngineNo", AnalyzeCommentKind.EngineNo },
            { EngineListLabel, AnalyzeCommentKind.EngineList }, { "Engine", AnalyzeCommentKind.EngineList },
        };

        /// <summary>項目名 (0:時間 1:深さ 2:ノード数 3:評価値 4:読み筋・文字列)</summary>
        private static readonly string[][] Keys =
        {
            new[] { "時間", "Time" },
            new[] { "深さ", "Depth" },
            new[] { "ノード数", "Nodes" },
            new[] { "評価値", "Value", "Eval", "Score" },
            new[] { "読み筋", "文字列", "PV", "Moves", "String" },
        };

        /// <summary>
        /// Stays None when the first word is already an item name, rank or move, that is, when the
        /// line has no heading.
        /// </summary>
        public AnalyzeCommentKind Kind { get; private set; }

        /// <summary>エンジンの番号 (なければ -1)</summary>
        public int EngineNo { get; private set; }

        /// <summary>候補の順位</summary>
        public int? Rank { get; private set; }

        /// <summary>評価値 (詰みは ±(32000 - 手数))</summary>
        public int? Value { get; private set; }

        /// <summary>詰みの手数 (詰みのときだけ、手数なしは 0)</summary>
        public int? Mate { get; private set; }

        public string Time { get; private set; }

        public string Depth { get; private set; }

        public string Nodes { get; private set; }

        /// <summary>読み筋 (または文字列)。登録エンジンのコメントではエンジン名</summary>
        public string Moves { get; private set; }

        public AnalyzeComment()
        {
            // -1 marks a missing engine number. Parse sets EngineNo only when the word after the
            // heading is an integer.
            EngineNo = -1;
            // Empty rather than null, so the defaulting at the end of Parse can compare with
            // string.Empty.
            Time = Depth = Nodes = Moves = string.Empty;
        }

        /// <summary>
        /// コメント1行を解析する (どの指し手の表記、見出しの言語でもよい)
        /// </summary>
        public void Parse(string line)
        {
            // The leading '*' is optional. pos advances past each word that Next returns.
            string s = line.StartsWith("*") ? line.Substring(1) : line;
            int pos = 0;
            string t = AnalyzeCommentTokenizer.Next(s, ref pos);
            // For example, in "*解析 0 ○ 候補1 …" the heading is 解析 and 0 becomes EngineNo. ○ is a
            // single character, so IsMove rejects it and the loop below skips it.
            if (t != null && KeyIndex(t) < 0 && !IsRank(t) && !IsMove(t))
            {
                AnalyzeCommentKind kind;
                Kind = Labels.TryGetValue(t, out kind) ? kind : AnalyzeCommentKind.Other;
                // start marks where the text after the heading begins, moved past the engine
                // number if there is one. The engine-list case keeps all of this text.
                int start = pos;
                t = AnalyzeCommentTokenizer.Next(s, ref pos);
                int no;
                if (t != null && int.TryParse(t, out no))
                {
                    EngineNo = no;
                    start = pos;
                    t = AnalyzeCommentTokenizer.Next(s, ref pos);
                }
                // For "*エンジン 2 Some Engine", EngineNo is 2 and Moves holds "Some Engine" with its
                // spaces, because the name is not split into words.
                if (Kind == AnalyzeCommentKind.EngineList)
                {
                    Moves = s.Substring(start).Trim();
                    return;
                }
                // 見出しの続き ("Mate search"、"5手詰"、一致の印 ○/△) は読み飛ばす
                while (t != null && KeyIndex(t) < 0 && !IsRank(t) && !IsMove(t))
                {
                    t = AnalyzeCommentTokenizer.Next(s, ref pos);
                }
            }
            // Plain unsigned numbers that came under unknown names, kept in order for the
            // defaulting after the loop.
            List<string> numbers = new List<string>();
            for (; t != null; t = AnalyzeCommentTokenizer.Next(s, ref pos))
            {
                int key = KeyIndex(t);
                // A move word keeps itself and the rest of the line, because pos - t.Length is
                // where that word starts. A moves/string key keeps only what follows it. In both
                // cases the scan stops, so nothing after the moves is read as an item.
                if (IsMove(t) || key == 4)
                {
                    Moves = (key == 4 ? s.Substring(pos) : s.Substring(pos - t.Length)).Trim();
                    break;
                }
                if (IsRank(t))
                {
                    // Takes the digits from the first digit on, so 候補1 gives Rank 1.
                    Rank = (int)AnalyzeCommentTokenizer.ParseNum(t.Substring(t.IndexOfAny("0123456789".ToCharArray())));
                    continue;
                }
                // Any other word is taken as a name, even an unknown one, and the following word
                // as its value. A name with no value at the end of the line ends the scan.
                string v = AnalyzeCommentTokenizer.Next(s, ref pos);
                if (v == null)
                {
                    break;
                }
                // Under an unknown name the value's shape decides. A ':' means time, as in
                // 00:03.2, and a '/' means depth, as in 12/20.
                if (key == 0 || (key < 0 && v.Contains(':')))
                {
                    Time = v;
                }
                else if (key == 1 || (key < 0 && v.Contains('/')))
                {
                    Depth = v;
                }
                else if (key == 2)
                {
                    Nodes = v;
                }
                else if (key == 3 || v[0] == '+' || v[0] == '-' || !char.IsDigit(v[v.Length - 1]))
                {
                    // Values under the evaluation name go here. So do signed values and values not
                    // ending in a digit, such as 120↑ or +詰.
                    SetValue(v, s, ref pos);
                }
                else
                {
                    // A plain unsigned number under an unknown name, such as 12345.
                    numbers.Add(v);
                }
            }
            // 項目名が分からない数値は 深さ、ノード数、評価値 の順 (最後を評価値とする)
            if (Value == null && numbers.Count != 0)
            {
                // Unnamed numbers fill Value from the last, then Depth and Nodes from the front,
                // each only if still unset. For example, with 12, 12345 and 120, Value gets 120,
                // Depth gets 12 and Nodes gets 12345.
                SetValue(numbers.Last(), s, ref pos);
                numbers.RemoveAt(numbers.Count - 1);
            }
            if (Depth == string.Empty && numbers.Count != 0)
            {
                Depth = numbers[0];
                numbers.RemoveAt(0);
            }
            if (Nodes == string.Empty && numbers.Count != 0)
            {
                Nodes = numbers[0];
            }
        }

        private void SetValue(string v, string s, ref int pos)
        {
            // Trailing ↑ and ↓ marks are dropped before parsing, so 120↑ gives 120 and -35↓ gives
            // -35.
            string digits = v.TrimEnd('↑', '↓');
            int value;
            if (int.TryParse(digits, out value))
            {
                Value = value;
                return;
            }
            // Unsigned text that is not a number leaves Value unset.
            if (v[0] != '+' && v[0] != '-')
            {
                return;
            }
            // 詰み (+詰 / -詰 [手数])
            int back = pos;
            // Reads the next word as the mate length. If it is not an integer, pos is restored so
            // that word is parsed normally afterwards.
            string n = AnalyzeCommentTokenizer.Next(s, ref pos);
            int mate;
            if (n == null || !int.TryParse(n, out mate))
            {
                mate = 0;
                pos = back;
            }
            Mate = mate;
            // For example, "+詰 5" gives Mate 5 and Value 31995, while a lone "-詰" gives Mate 0 and
            // Value -32000.
            Value = (v[0] == '-' ? -1 : 1) * (32000 - mate);
        }

        private static int KeyIndex(string t)
        {
            // Returns the index of the Keys row that contains t, ignoring case, or -1. Row 4 is
            // the moves/string key.
            return Array.FindIndex(Keys, k => k.Contains(t, StringComparer.OrdinalIgnoreCase));
        }

        /// <summary>候補の順位 ("候補1")</summary>
        private static bool IsRank(string t)
        {
            // True when at least one character comes before the first digit, everything from that
            // digit on is digits, and the word does not start with punctuation. 候補1 and Rank2
            // qualify, while 12, -3 and 1/2 do not.
            int i = t.IndexOfAny("0123456789".ToCharArray());
            return i > 0 && !char.IsPunctuation(t[0]) && t.Substring(i).All(char.IsDigit);
        }

        private static bool IsMove(string t)
        {
            // Needs at least two characters starting with one of Kifu.Marks, so a lone mark is not
            // a move.
            return t.Length > 1 && Kifu.Marks.IndexOf(t[0]) >= 0;
        }
    }

    /// <summary>
    /// 思考情報コメントの字句の解析
    /// </summary>
    public static class AnalyzeCommentTokenizer
    {
        /// <summary>
        /// 次の語 (半角空白・タブ・改行区切り。なければ null)
        /// </summary>
        internal static string Next(string s, ref int pos)
        {
            // Only half-width space, tab, CR and LF separate words, so a full-width space stays
            // inside a word. pos ends just past the returned word, or at s.Length when null is
            // returned.
            while (pos < s.Length && " \t\r\n".IndexOf(s[pos]) >= 0)
            {
                pos++;
            }
            int start = pos;
            while (pos < s.Length && " \t\r\n".IndexOf(s[pos]) < 0)
            {
                pos++;
            }
            return pos == start ? null : s.Substring(start, pos - start);
        }

        /// <summary>
        /// 時間 ([時:]分:秒[.1/10秒]) をミリ秒に
        /// </summary>
        public static long ParseTime(string s)
        {
            // Each colon-separated field multiplies the running total by 60, and only the first
            // fractional digit counts. For example, "1:02:03.45" gives (1*60+2)*60+3 = 3723
            // seconds, which is 3723000 ms, plus 400, for 3723400.
            long ms = 0;
            string[] parts = s.Split('.');
            foreach (string part in parts[0].Split(':'))
            {
                ms = ms * 60 + ParseNum(part);
            }
            ms *= 1000;
            if (parts.Length > 1 && parts[1].Length > 0)
            {
                ms += ParseNum(parts[1].Substring(0, 1)) * 100;
            }
            return ms;
        }

        /// <summary>
        /// 先頭の整数 (なければ 0)
        /// </summary>
        public static long ParseNum(string s)
        {
            long n = 0;
            // An optional leading sign is skipped, and reading stops at the first non-digit.
            // "-12ab" gives -12, "+5" gives 5, and "abc" or "" gives 0.
            int i = s.Length > 0 && (s[0] == '-' || s[0] == '+') ? 1 : 0;
            for (; i < s.Length && s[i] >= '0' && s[i] <= '9'; i++)
            {
                n = n * 10 + (s[i] - '0');
            }
            return s.StartsWith("-") ? -n : n;
        }
    }
}
