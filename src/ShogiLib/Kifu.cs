/*
 * Reads KIF, KI2 and board-diagram text into an SNotation, and writes KIF with every variation.
 * FromString resets the parse state and passes each trimmed line to ReadLine, which decides by the
 * first character or prefix whether the line is a header, board row, comment, marker, move,
 * variation or result. Start fixes the initial position once, at the first line that needs it.
 * lastNodes remembers the latest node at each move number, so a "変化：N手" line can go back to node
 * N-1 and branch from there. ParseText turns one move string into MoveData, choosing the source
 * square from the position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace ShogiLib
{
    /// <summary>
    /// KIF形式の棋譜の読み書き (KI2形式・盤面図も読む)
    /// </summary>
    public class Kifu : BoardTextStreamReader
    {
        /// <summary>手番の記号</summary>
        internal const string Marks = "▲△☗☖";

        /// <summary>KIFの指し手の行 (手数 指し手 (消費時間/合計))</summary>
        private static readonly Regex KifMove = new Regex(@"^([0-9]+)\s+(.+?)\s*(\(\s*([0-9]+):([0-9]+)(/[0-9: ]*)?\))?\s*\+?$");

        /// <summary>
        /// Target of the load in progress; set at the start of FromString.
        /// </summary>
        private SNotation notation;
        /// <summary>
        /// Board diagram built from "|" rows, hand headers and the turn line; created empty on
        /// first use by Bod().
        /// </summary>
        private SPosition bod;
        /// <summary>
        /// Number of diagram rows read so far; it is also the next row index, and a nonzero value
        /// makes Start use the diagram.
        /// </summary>
        private int bodRank;
        private Handicap handicap;
        /// <summary>
        /// Set by Start; before it, '*' comments are buffered in rootComments, and after it they go
        /// to the current node.
        /// </summary>
        private bool started;
        private bool headerRead;
        private int lineNo;
        private List<string> rootComments;
        /// <summary>
        /// Move number to the node added last at that number; 0 maps to the root once Start runs.
        /// </summary>
        private Dictionary<int, MoveNode> lastNodes;

        /// <summary>
        /// 作成する (呼び出し元はすべて false を渡す。読み書きには使わない)
        /// </summary>
        public Kifu(bool flag)
        {
        }

        /// <summary>
        /// 棋譜ファイル(KIF/KI2)を読み込む。BOM、"#KIF … encoding=UTF-8" の行は enc より優先する
        /// </summary>
        public void Load(SNotation notation, string filename, Encoding enc)
        {
            // A byte order mark (EF BB, FF FE or FE FF) takes precedence. Otherwise only the first
            // line within the first 64 bytes is checked for the UTF-8 declaration, and failing
            // that the caller's enc is used.
            byte[] bytes = File.ReadAllBytes(filename);
            if (bytes.Length >= 2 && (bytes[0] == 0xEF && bytes[1] == 0xBB || bytes[0] == 0xFF && bytes[1] == 0xFE || bytes[0] == 0xFE && bytes[1] == 0xFF))
            {
                enc = StringUtils.GetEncording(bytes);
            }
            else
            {
                string head = Encoding.ASCII.GetString(bytes, 0, Math.Min(bytes.Length, 64));
                if (head.StartsWith("#KIF") && head.Split('\n')[0].Contains("encoding=UTF-8"))
                {
                    enc = Encoding.UTF8;
                }
            }
            // A leading U+FEFF that decoding may leave is removed so the first line starts
            // cleanly.
            FromString(notation, enc.GetString(bytes).TrimStart('\uFEFF'));
        }

        /// <summary>
        /// KIF形式で保存する (UTF-8 なら BOM なしで "#KIF version=2.0 encoding=UTF-8" の行を付ける)
        /// </summary>
        public void Save(SNotation notation, string filename, Encoding enc)
        {
            // Encodings are compared by code page, so any UTF-8 instance is written without a BOM;
            // the declaration line lets Load find UTF-8 again.
            bool utf8 = enc.CodePage == Encoding.UTF8.CodePage;
            using (StreamWriter wr = new StreamWriter(filename, false, utf8 ? new UTF8Encoding(false) : enc))
            {
                if (utf8)
                {
                    wr.Write("#KIF version=2.0 encoding=UTF-8" + NL);
                }
                wr.Write(ToString(notation));
            }
        }

        /// <summary>
        /// KIF形式の文字列 (全ての変化を含む)
        /// </summary>
        public string ToString(SNotation notation)
        {
            StringBuilder sb = new StringBuilder(HeaderText(notation));
            sb.Append("手数----指手---------消費時間--" + NL);
            CommentText(sb, notation, notation.MoveFirst);
            WriteMoves(sb, notation, notation.MoveFirst);
            return sb.ToString();
        }

        /// <summary>
        /// 子の手を深さ優先で書く (2番目以降の子は、前の子の手順を全て書いた後に「変化：N手」で書く)
        /// </summary>
        private static void WriteMoves(StringBuilder sb, SNotation notation, MoveNode parent)
        {
            for (int i = 0; i < parent.Children.Count; i++)
            {
                MoveNode node = parent.Children[i];
                if (i != 0)
                {
                    sb.Append(NL + "変化：" + node.Number + "手" + NL);
                }
                // Example line: "   1 ７六歩(77)      ( 0:05/00:00:05)". The number is right-aligned
                // in 4 columns and the move is padded to width 14.
                sb.AppendFormat("{0,4} {1}({2})" + NL, node.Number, PadWidth(GetMoveString(node), 14), GetMoveTimeString(node));
                CommentText(sb, notation, node);
                WriteMoves(sb, notation, node);
            }
        }

        protected override string MoveText(MoveNode node)
        {
            return GetMoveString(node);
        }

        /// <summary>
        /// 文字列(KIF/KI2/盤面図)から読み込む
        /// </summary>
        public void FromString(SNotation notation, string text)
        {
            // Every parse field is reset here, so one instance can load several times.
            this.notation = notation;
            notation.Init();
            bod = null;
            bodRank = 0;
            handicap = Handicap.HIRATE;
            started = false;
            headerRead = false;
            lineNo = 0;
            rootComments = new List<string>();
            lastNodes = new Dictionary<int, MoveNode>();
            using (StringReader sr = new StringReader(text))
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    lineNo++;
                    ReadLine(line.Trim());
                }
            }
            // Text with no move, marker, variation or result line, no diagram line or hand header,
            // and no "key：value" header is rejected.
            if (!started && bod == null && !headerRead)
            {
                throw Error();
            }
            // Start runs even for header-only text, so the handicap or diagram still becomes the
            // initial position.
            Start();
            notation.First();
            Stack<MoveNode> stack = new Stack<MoveNode>();
            stack.Push(notation.MoveFirst);
            // Each node's current child is set to its first child, so the first line read becomes
            // the main line; an explicit stack avoids deep recursion on long games.
            while (stack.Count != 0)
            {
                MoveNode node = stack.Pop();
                node.ChangeChildCurrent(0);
                node.Children.ForEach(stack.Push);
            }
        }

        private void ReadLine(string t)
        {
            // Lines starting with '#', such as the "#KIF" declaration, are ignored.
            if (t.Length == 0 || t[0] == '#')
            {
                return;
            }
            char c = t[0];
            if (c == '*')
            {
                if (started)
                {
                    AddComment(notation, notation.MoveCurrent, t.Substring(1));
                }
                else
                {
                    // Until Start runs the initial position is not set, so these comments are
                    // added to the root only in Start.
                    rootComments.Add(t.Substring(1));
                }
            }
            else if (c == '&')
            {
                Start();
                notation.MoveCurrent.Marker = t.Substring(1);
            }
            else if (c == '|')
            {
                // Rows are numbered in the order read; a row that ParseBoardRow rejects stops the
                // load.
                if (!ParseBoardRow(t, Bod(), bodRank++))
                {
                    throw Error();
                }
            }
            else if (t.StartsWith("変化"))
            {
                Start();
                MoveNode node;
                // Example: "変化：5手" looks up node 4, the latest node added at that number, and
                // makes it current, so the next moves become a new branch there.
                if (!lastNodes.TryGetValue(ParseNumber(t) - 1, out node))
                {
                    throw Error();
                }
                notation.ChangeCurrent(node);
            }
            else if (t.StartsWith("まで"))
            {
                Start();
                ResultLine(t);
            }
            else if (t.Length == 3 && t.EndsWith("手番"))
            {
                // Only three-character lines such as "後手番" or "上手番" (White) and "先手番" or "下手番"
                // (Black) set the diagram's turn.
                Bod().Turn = t[0] == '後' || t[0] == '上' ? PlayerColor.White : PlayerColor.Black;
            }
            else if (t.StartsWith("手数"))
            {
                // Only the "手数----" column title starts the moves; other lines beginning with "手数"
                // are skipped.
                if (t.StartsWith("手数-"))
                {
                    Start();
                }
            }
            else if (c >= '0' && c <= '9')
            {
                Match m = KifMove.Match(t);
                if (!m.Success)
                {
                    throw Error();
                }
                Start();
                MoveDataEx data = ParseOrThrow(m.Groups[2].Value);
                if (m.Groups[3].Success)
                {
                    // Minutes and seconds of the move's own time are stored in milliseconds, e.g.
                    // "( 1:05/00:01:05)" gives (60 + 5) * 1000 = 65000.
                    data.Time = (int.Parse(m.Groups[4].Value) * 60 + int.Parse(m.Groups[5].Value)) * 1000;
                }
                Add(data);
            }
            else if (Marks.IndexOf(c) >= 0)
            {
                Start();
                // A KI2 line may hold several moves; each is parsed against the position left by
                // the one before it.
                foreach (string move in SplitMoves(t))
                {
                    Add(ParseOrThrow(move));
                }
            }
            else
            {
                // Header keys end at the full-width colon. A line with no colon, or one starting
                // with it, is ignored.
                int i = t.IndexOf('：');
                if (i > 0)
                {
                    Header(t.Substring(0, i).Trim(), t.Substring(i + 1).Trim());
                }
            }
        }

        private void Header(string key, string value)
        {
            // Any recognised "key：value" line counts as a header for the empty-text check in
            // FromString.
            headerRead = true;
            switch (key)
            {
                case "手合割":
                    handicap = HandicapExtensions.FromKifuString(value);
                    break;
                case "先手":
                case "下手":
                    notation.BlackName = value;
                    break;
                case "後手":
                case "上手":
                    notation.WhiteName = value;
                    break;
                case "先手の持駒":
                case "下手の持駒":
                case "後手の持駒":
                case "上手の持駒":
                    // The first character of the key picks the side: '後' or '上' means White,
                    // anything else Black.
                    if (!ParseHand(value, Bod(), key[0] == '後' || key[0] == '上' ? PlayerColor.White : PlayerColor.Black))
                    {
                        throw Error();
                    }
                    break;
                default:
                    // Other keys are kept as-is; a repeated key keeps its last value.
                    notation.KifuInfos[key] = value;
                    break;
            }
        }

        private SPosition Bod()
        {
            if (bod == null)
            {
                bod = new SPosition();
                bod.BoardClear();
            }
            return bod;
        }

        /// <summary>
        /// ヘッダが終わったら開始局面を決める (盤面図 &gt; 手合割 &gt; 平手)
        /// </summary>
        private void Start()
        {
            if (started)
            {
                return;
            }
            started = true;
            // A diagram with at least one board row takes precedence over the 手合割 header. Hands or
            // a turn given without any board row do not change the initial position.
            if (bodRank != 0)
            {
                notation.SetInitialPosition(bod);
                notation.DecisionHandicap();
            }
            else if (handicap != Handicap.HIRATE && handicap != Handicap.OTHER)
            {
                notation.SetHandicap(handicap);
            }
            // Recording the root as move 0 lets "変化：1手" branch from the start.
            lastNodes[0] = notation.MoveFirst;
            rootComments.ForEach(s => AddComment(notation, notation.MoveFirst, s));
        }

        /// <summary>
        /// 「まで76手で後手の勝ち」など。最後が結果でなければ結果の手を加える (KI2)
        /// </summary>
        private void ResultLine(string t)
        {
            // In KIF the result is already a move line such as 投了, so the "まで" summary that
            // follows adds nothing.
            if (notation.MoveCurrent.MoveType.IsResult())
            {
                return;
            }
            // Longer words come before words they contain ("反則勝ち" before "勝ち", "入玉負け" before "入玉",
            // "不詰" before "詰"), because FindIndex takes the first word found. Example:
            // "時間切れにより先手の勝ち" matches "切れ" and gives Timeout.
            string[] words = { "中断", "千日手", "持将棋", "切れ", "反則勝ち", "反則負け", "入玉負け", "入玉", "不詰", "詰", "勝ち" };
            MoveType[] types = { MoveType.Stop, MoveType.Repetition, MoveType.Draw, MoveType.Timeout, MoveType.WinFoul, MoveType.LoseFoul,
                MoveType.LoseNyugyoku, MoveType.WinNyugyoku, MoveType.NonMate, MoveType.Mate, MoveType.ResultFlag };
            int i = Array.FindIndex(words, t.Contains);
            if (i >= 0)
            {
                // The result entry carries the colour flag of the side to move.
                Add(new MoveDataEx(types[i]) { Piece = notation.Position.Turn.PieceFlagFromColor() });
            }
        }

        private void Add(MoveDataEx data)
        {
            MoveNode node = notation.AddMove(data, MoveAddMode.ADD, true);
            // A later node with the same number, such as one in a variation, replaces the earlier
            // entry, so "変化" always goes back to the most recent branch.
            lastNodes[node.Number] = node;
        }

        private MoveDataEx ParseOrThrow(string move)
        {
            MoveDataEx data = new MoveDataEx();
            if (!ParseText(move, notation.Position, data))
            {
                throw new NotationException("指し手が正しくありません: " + move, lineNo);
            }
            return data;
        }

        private NotationException Error()
        {
            return new NotationException("棋譜の形式が正しくありません", lineNo);
        }

        private static int ParseNumber(string s)
        {
            // Every digit in the string is used, wherever it is; characters for which Digit
            // returns 0 are skipped unless they are a zero. Example: "変化：12手" gives 12.
            int n = 0;
            foreach (char c in s)
            {
                int d = Digit(c);
                if (d > 0 || c == '0' || c == '０')
                {
                    n = n * 10 + d;
                }
            }
            return n;
        }

        /// <summary>
        /// コメントを加える。思考情報のコメントからエンジンの登録と評価値を読む
        /// </summary>
        internal static void AddComment(SNotation notation, MoveNode node, string text)
        {
            // Text starting with '*' (written "**" in the file, after the comment mark is removed)
            // is parsed as analysis output.
            if (text.StartsWith("*"))
            {
                AnalyzeComment ac = new AnalyzeComment();
                ac.Parse(text);
                if (ac.Kind == AnalyzeCommentKind.EngineList && ac.EngineNo >= 0)
                {
                    // The engine list grows with empty names up to the given number, so engine
                    // numbers can be registered out of order.
                    while (notation.EngineNames.Count <= ac.EngineNo)
                    {
                        notation.EngineNames.Add(string.Empty);
                    }
                    notation.EngineNames[ac.EngineNo] = ac.Moves;
                    // A registration line is not stored as a comment.
                    return;
                }
                // Only a value with no rank or rank 1 is used. With an engine number it sets that
                // engine's evaluation and the node's Score; a game-kind value without one sets
                // Eval only if the node has none yet.
                if (ac.Value.HasValue && (ac.Rank ?? 1) == 1)
                {
                    if (ac.EngineNo >= 0)
                    {
                        node.SetEngineEval(ac.EngineNo, ac.Value.Value);
                        node.Score = ac.Value.Value;
                    }
                    else if (ac.Kind == AnalyzeCommentKind.Game && !node.HasEval)
                    {
                        node.Eval = ac.Value.Value;
                    }
                }
            }
            node.CommentAdd(text);
        }

        /// <summary>
        /// 指し手の並びの文字列を現在の局面から解析し、mode で追加する (解析できない手で止める)
        /// </summary>
        public void ParseMoves(SNotation notation, MoveAddMode mode, string moves)
        {
            // Each move is parsed against notation.Position as it stands at that point; the first
            // move that fails ends the loop, and earlier moves stay added.
            foreach (string s in SplitMoves(moves))
            {
                MoveDataEx data = new MoveDataEx();
                if (!ParseText(s, notation.Position, data))
                {
                    break;
                }
                notation.AddMove(data, mode, true);
            }
        }

        /// <summary>
        /// KIF形式の指し手 (手番の記号なし。例 ７六歩(77)、同　歩(34)、５五角打、投了)
        /// </summary>
        public static string GetMoveString(MoveData moveData)
        {
            return MoveStringExtention.Text(moveData, MoveStyle.Kif, RankStyle.Normal, MoveAction.None);
        }

        /// <summary>
        /// 消費時間の表記 (その手の時間/その手番の合計 例 " 0:05/00:01:23")
        /// </summary>
        public static string GetMoveTimeString(MoveNode node)
        {
            int total = 0;
            // The node and every second ancestor above it (the same side's moves) are summed,
            // stopping at the root. Example: 5 s now plus 78 s earlier gives " 0:05/00:01:23".
            for (MoveNode n = node; n != null; n = n.Parent == null ? null : n.Parent.Parent)
            {
                total += n.Time / 1000;
            }
            int t = node.Time / 1000;
            return string.Format("{0,2}:{1:00}/{2:00}:{3:00}:{4:00}", t / 60, t % 60, total / 3600, total / 60 % 60, total % 60);
        }

        /// <summary>
        /// 指し手の並びの最初の手 (手番の記号付き。なければ空文字列)
        /// </summary>
        public static string GetFirstMove(string moves)
        {
            List<string> list = SplitMoves(moves);
            return list.Count == 0 ? string.Empty : list[0].Trim();
        }

        /// <summary>
        /// 指し手の手番の記号 (▲☗ 先手、△☖ 後手、なければ NoColor)
        /// </summary>
        public static PlayerColor GetPlayerColor(string move)
        {
            move = (move ?? string.Empty).TrimStart();
            // Even mark indexes (▲, ☗) give colour 0 and odd ones (△, ☖) give colour 1.
            int i = move.Length == 0 ? -1 : Marks.IndexOf(move[0]);
            return i < 0 ? PlayerColor.NoColor : (PlayerColor)(i % 2);
        }

        /// <summary>
        /// 1手を現在の局面で解析する (KIF・伝統形式・ユニバーサル形式、手番の記号は省略可)。解析できないか反則なら false
        /// </summary>
        public static bool ParseMove(string move, SNotation notation, MoveDataEx data)
        {
            return ParseText(move, notation.Position, data);
        }

        /// <summary>
        /// 指し手の並びを1手ずつに分ける (手番の記号と空白で区切る。全角空白は区切らない)
        /// </summary>
        internal static List<string> SplitMoves(string s)
        {
            List<string> list = new List<string>();
            StringBuilder sb = new StringBuilder();
            foreach (char c in s ?? string.Empty)
            {
                bool mark = Marks.IndexOf(c) >= 0;
                if (mark || (char.IsWhiteSpace(c) && c != '　'))
                {
                    if (sb.Length > 0 && (mark || sb.Length > 1 || Marks.IndexOf(sb[0]) < 0))
                    {
                        list.Add(sb.ToString());
                        sb.Clear();
                    }
                    if (!mark)
                    {
                        continue;
                    }
                }
                sb.Append(c);
            }
            if (sb.Length > 0)
            {
                list.Add(sb.ToString());
            }
            return list;
        }

        /// <summary>
        /// 数字・漢数字・段の英字を 1～9 に (それ以外は 0)
        /// </summary>
        internal static int Digit(char c)
        {
            // The letters a to i are ranks in the universal style, e.g. 'f' gives 6.
            foreach (string digits in new[] { "123456789", "１２３４５６７８９", "一二三四五六七八九", "abcdefghi" })
            {
                int i = digits.IndexOf(c);
                if (i >= 0)
                {
                    return i + 1;
                }
            }
            return 0;
        }

        private static int ParseSquare(char file, char rank)
        {
            int f = Digit(file), r = Digit(rank);
            // A letter is allowed only as the rank, so a letter file or an unknown character gives
            // -1.
            return f == 0 || r == 0 || (file >= 'a' && file <= 'i') ? -1 : Square.Make(Square.ToFile(f), Square.ToRank(r));
        }

        /// <summary>
        /// 1手の文字列を局面で解析して data に入れる
        /// </summary>
        internal static bool ParseText(string text, SPosition pos, MoveData data)
        {
            string s = (text ?? string.Empty).Trim();
            // The mark is optional; the side always comes from pos.Turn.
            if (s.Length > 0 && Marks.IndexOf(s[0]) >= 0)
            {
                s = s.Substring(1).Trim();
            }
            if (s.Length < 2)
            {
                return false;
            }
            foreach (var pair in MoveStringExtention.ResultNames)
            {
                // Result words match the Japanese name exactly or the English name ignoring case.
                // A pass is accepted only if it is legal in pos; other results are always
                // accepted.
                if (s == pair.Value[0] || string.Equals(s, pair.Value[1], StringComparison.OrdinalIgnoreCase))
                {
                    data.MoveType = pair.Key;
                    data.Piece = pos.Turn.PieceFlagFromColor();
                    return pair.Key != MoveType.Pass || MoveCheck.IsValid(pos, data);
                }
            }

            int to, from = -1, kind;
            string rest;
            MoveAction action = MoveAction.None;
            int promoted = s[0] == '+' ? 1 : 0;
            // A leading '+' marks a promoted piece and adds 8 to the kind. Index 0 of
            // EnglishPieces is not treated as a piece.
            if (MoveStringExtention.EnglishPieces.IndexOf(s[promoted]) > 0)
            {
                // ユニバーサル形式 (例 P-7f、Bx2b+、S*5e、G6h-5h)
                kind = MoveStringExtention.EnglishPieces.IndexOf(s[promoted]) + promoted * 8;
                rest = s.Substring(promoted + 1);
                // The from-square form, e.g. "G6h-5h": from is read from "6h", and rest becomes
                // "-5h".
                if (rest.Length >= 5 && "-x*".IndexOf(rest[2]) >= 0)
                {
                    from = ParseSquare(rest[0], rest[1]);
                    rest = rest.Substring(2);
                }
                if (rest.Length < 3 || "-x*".IndexOf(rest[0]) < 0)
                {
                    return false;
                }
                to = ParseSquare(rest[1], rest[2]);
                // The universal suffixes are turned into the Japanese words checked below: "="
                // becomes 不成, "+" becomes 成, and '*' adds 打. Example: "Bx2b+" leaves "成".
                rest = rest.Substring(3).Replace("=", "不成").Replace("+", "成") + (rest[0] == '*' ? "打" : string.Empty);
            }
            else
            {
                // KIF・伝統形式 (例 ７六歩(77)、同　歩、７八金右、２二角成)
                int i = 2;
                if (s[0] == '同')
                {
                    // "同" takes the previous move's destination; after a pass or at the start, to
                    // is -1 and parsing fails.
                    to = pos.MoveLast.MoveType.IsMoveWithoutPass() ? pos.MoveLast.ToSquare : -1;
                    i = 1;
                }
                else
                {
                    to = ParseSquare(s[0], s[1]);
                }
                s = s.Substring(i).TrimStart(' ', '　');
                if (s.Length == 0)
                {
                    return false;
                }
                char c = s[0] == '王' ? '玉' : (s[0] == '竜' ? '龍' : s[0]);
                // Kinds are 1-based positions in this string: 歩 1 to 玉 8, と 9, 杏 10, 圭 11, 全 12, 馬
                // 14, 龍 15. The blank slot 13 and unknown characters (0) are rejected below.
                kind = "歩香桂銀金角飛玉と杏圭全 馬龍".IndexOf(c) + 1;
                if (c == '成' && s.Length > 1)
                {
                    // Two-character promoted names: 成香, 成桂 and 成銀 map to 10, 11 and 12.
                    kind = "香桂銀".IndexOf(s[1]) < 0 ? 0 : "香桂銀".IndexOf(s[1]) + 10;
                    s = s.Substring(1);
                }
                rest = s.Substring(1);
                int p = rest.IndexOf('(');
                if (p >= 0)
                {
                    // "(77)" needs two characters after '('; the part from '(' onward is then
                    // dropped from the suffix text.
                    if (rest.Length < p + 3)
                    {
                        return false;
                    }
                    from = ParseSquare(rest[p + 1], rest[p + 2]);
                    rest = rest.Substring(0, p);
                }
                string[] names = { "右", "左", "直", "上", "寄", "引", "行", "入" };
                for (int n = 0; n < names.Length; n++)
                {
                    if (rest.Contains(names[n]))
                    {
                        // Each word sets its own flag, except 行 and 入, which set the same flag as
                        // 上.
                        action |= (MoveAction)(1 << (n < 6 ? n : 3));
                    }
                }
            }
            if (to < 0 || kind <= 0 || kind == 13 || kind > 15)
            {
                return false;
            }

            bool unpromote = rest.Contains("不成") || rest.Contains("生");
            bool promote = !unpromote && rest.Contains("成");
            bool drop = rest.Contains("打");
            Piece piece = (Piece)kind | pos.Turn.PieceFlagFromColor();
            // A promoting move uses MoveMask, and any other board move MoveFlag; drops are decided
            // below.
            MoveType moveType = promote ? MoveType.MoveMask : MoveType.MoveFlag;
            if (!drop && from < 0)
            {
                // Candidates are the squares holding exactly this piece (same colour and
                // promotion) that can legally reach to.
                List<int> list = Enumerable.Range(0, Square.SquareNum).Where(sq => pos.GetPiece(sq) == piece
                    && MoveCheck.IsValid(pos, new MoveData(moveType) { FromSquare = sq, ToSquare = to, Piece = piece })).ToList();
                bool white = pos.Turn == PlayerColor.White;
                // forward is how many ranks the move goes toward the opponent, from the mover's
                // side; right orders files so that 右 keeps the largest value and 左 the smallest.
                Func<int, int> forward = sq => white ? to / 9 - sq / 9 : sq / 9 - to / 9;
                Func<int, int> right = sq => white ? 8 - sq % 9 : sq % 9;
                Action<MoveAction, Predicate<int>> filter = (a, f) =>
                {
                    if ((action & a) != 0)
                    {
                        list.RemoveAll(sq => !f(sq));
                    }
                };
                filter(MoveAction.Up, sq => forward(sq) > 0);
                filter(MoveAction.Down, sq => forward(sq) < 0);
                filter(MoveAction.Sideways, sq => forward(sq) == 0);
                filter(MoveAction.Straight, sq => forward(sq) > 0 && sq % 9 == to % 9);
                if (list.Count != 0)
                {
                    int max = list.Max(right), min = list.Min(right);
                    filter(MoveAction.Right, sq => right(sq) == max);
                    filter(MoveAction.Left, sq => right(sq) == min);
                }
                // A move still ambiguous after the relative words is rejected.
                if (list.Count > 1)
                {
                    return false;
                }
                // With no candidate the move is taken as a drop, so "５五角" without 打 becomes a drop
                // when no bishop can reach the square.
                drop = list.Count == 0;
                from = drop ? -1 : list[0];
            }
            data.ToSquare = to;
            data.Piece = piece;
            data.MoveType = drop ? MoveType.DropFlag : moveType;
            data.FromSquare = drop ? 0 : from;
            // An explicit source square must hold exactly the piece named.
            if (!drop && pos.GetPiece(from) != piece)
            {
                return false;
            }
            // Complete adds capture, unpromotion and same-square flags; Action is then recomputed
            // from pos, so the returned data describes the move in this position, not the text.
            Complete(pos, data);
            if (data is MoveDataEx)
            {
                ((MoveDataEx)data).Action = data.GetAction(pos);
            }
            return MoveCheck.IsValid(pos, data);
        }

        /// <summary>
        /// 指す前の局面から 駒・取った駒・取・同・不成 の印を入れる
        /// </summary>
        internal static void Complete(SPosition pos, MoveData m)
        {
            // This applies only to board moves; drops get only the same-square flag.
            if ((m.MoveType & MoveType.MoveFlag) != 0)
            {
                if (m.Piece == Piece.NoPiece)
                {
                    m.Piece = pos.GetPiece(m.FromSquare);
                }
                // The captured piece is read from the position before the move, so this must run
                // before the move is played.
                m.CapturePiece = pos.GetPiece(m.ToSquare);
                if (m.CapturePiece != Piece.NoPiece)
                {
                    m.MoveType |= MoveType.Capture;
                }
                if (m.IsNotPromotion())
                {
                    m.MoveType |= MoveType.Unpromotion;
                }
            }
            // "同" is set when this move and the previous real move (not a pass) end on the same
            // square.
            if (m.MoveType.IsMoveWithoutPass() && pos.MoveLast.MoveType.IsMoveWithoutPass() && m.ToSquare == pos.MoveLast.ToSquare)
            {
                m.MoveType |= MoveType.Same;
            }
        }
    }
}
