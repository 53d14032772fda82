/*
 * Reads CSA-format game records into an SNotation, one trimmed line at a time. Lines starting with
 * '* are comments, other lines starting with a quote are skipped, and the remaining lines are
 * split on commas into statements. Name, info and position statements fill the game data and the
 * starting position in pos. The first move or result statement calls Start, which fixes that
 * position and attaches the buffered comments. Each move is then checked and appended, and a bad
 * move or piece code throws NotationException with the current line number.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace ShogiLib
{
    /// <summary>
    /// CSA形式の棋譜の読み込み
    /// </summary>
    public class Csa
    {
        /// <summary>
        /// The array index is the piece value used in (Piece) casts. Index 0 is empty and is
        /// rejected by the kind &lt;= 0 checks.
        /// </summary>
        private static readonly string[] Pieces = { "", "FU", "KY", "KE", "GI", "KI", "KA", "HI", "OU", "TO", "NY", "NK", "NG", "", "UM", "RY" };

        /// <summary>
        /// Maps $KEY:value keys to Japanese info names. Unknown keys are stored under their own
        /// name.
        /// </summary>
        private static readonly Dictionary<string, string> InfoKeys = new Dictionary<string, string>
        {
            { "EVENT", "棋戦" }, { "SITE", "場所" }, { "START_TIME", "開始日時" }, { "END_TIME", "終了日時" }, { "TIME_LIMIT", "持ち時間" }, { "OPENING", "戦型" },
        };

        /// <summary>
        /// Maps %code results to move types. Codes not listed here, other than the ILLEGAL_ACTION
        /// forms, are ignored.
        /// </summary>
        private static readonly Dictionary<string, MoveType> Results = new Dictionary<string, MoveType>
        {
            { "TORYO", MoveType.ResultFlag }, { "CHUDAN", MoveType.Stop }, { "SENNICHITE", MoveType.Repetition }, { "TIME_UP", MoveType.Timeout },
            { "ILLEGAL_MOVE", MoveType.WinFoul }, { "JISHOGI", MoveType.Draw }, { "HIKIWAKE", MoveType.Draw }, { "MAX_MOVES", MoveType.Draw },
            { "KACHI", MoveType.WinNyugyoku }, { "TSUMI", MoveType.Mate }, { "FUZUMI", MoveType.NonMate },
        };

        private SNotation notation;
        private SPosition pos;
        /// <summary>
        /// Set by Start. Until then, '* comments are held in rootComments and attached to the first
        /// node when Start runs.
        /// </summary>
        private bool started;
        /// <summary>
        /// The 1-based number of the line being read, reported in exceptions.
        /// </summary>
        private int lineNo;
        private List<string> rootComments;

        /// <summary>
        /// CSA形式の文字列か (コメント・空行を除く最初の行で判定する)
        /// </summary>
        public static bool IsCsa(string text)
        {
            // Only the first non-empty line not starting with a quote decides. For example, "PI",
            // "N+name", "$EVENT:x", "+7776FU" and a lone "+" match. Empty text returns false.
            foreach (string line in text.Split('\n'))
            {
                string t = line.Trim();
                if (t.Length != 0 && t[0] != '\'')
                {
                    return Regex.IsMatch(t, @"^(V2|N[+-]|P[I1-9+-]|\$[A-Z_]+:|[+-]([0-9]{4}[A-Z]{2})?(,|$)|%[A-Z])");
                }
            }
            return false;
        }

        /// <summary>
        /// CSA形式の棋譜ファイルを読み込む (文字コードは判定する)
        /// </summary>
        public void Load(SNotation notation, string filename)
        {
            byte[] bytes = File.ReadAllBytes(filename);
            LoadFromString(notation, StringUtils.GetEncording(bytes).GetString(bytes).TrimStart('\uFEFF'));
        }

        /// <summary>
        /// CSA形式の文字列から読み込む
        /// </summary>
        public void LoadFromString(SNotation notation, string text)
        {
            this.notation = notation;
            // The notation is reset and all parser state is cleared, so one Csa instance can load
            // several records.
            notation.Init();
            pos = null;
            started = false;
            lineNo = 0;
            rootComments = new List<string>();
            using (StringReader sr = new StringReader(text))
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    lineNo++;
                    line = line.Trim();
                    if (line.StartsWith("'*"))
                    {
                        if (started)
                        {
                            Kifu.AddComment(notation, notation.MoveCurrent, line.Substring(2));
                        }
                        else
                        {
                            rootComments.Add(line.Substring(2));
                        }
                    }
                    else if (!line.StartsWith("'"))
                    {
                        // One line may hold several comma-separated statements, as in
                        // "+7776FU,T12".
                        foreach (string t in line.Split(','))
                        {
                            Statement(t.Trim());
                        }
                    }
                }
            }
            // Start runs here too, so a record with no move or result still gets its initial
            // position and root comments.
            Start();
            notation.First();
        }

        private void Statement(string t)
        {
            // Handles empty statements, one-character statements and lines starting with V. A lone
            // + or - sets the side to move and creates pos if needed. All others are ignored.
            if (t.Length < 2 || t[0] == 'V')
            {
                if (t == "+" || t == "-")
                {
                    if (pos == null)
                    {
                        pos = new SPosition();
                    }
                    pos.Turn = t == "+" ? PlayerColor.Black : PlayerColor.White;
                }
                return;
            }
            char c = t[0], c1 = t[1];
            if (c == 'N' && (c1 == '+' || c1 == '-'))
            {
                if (c1 == '+')
                {
                    notation.BlackName = t.Substring(2);
                }
                else
                {
                    notation.WhiteName = t.Substring(2);
                }
            }
            else if (c == '$')
            {
                int i = t.IndexOf(':');
                // A statement without ':', or with ':' right after $, is ignored. A later value
                // for the same key overwrites an earlier one.
                string key = i > 0 ? t.Substring(1, i - 1) : string.Empty, name;
                if (i > 0)
                {
                    notation.KifuInfos[InfoKeys.TryGetValue(key, out name) ? name : key] = t.Substring(i + 1);
                }
            }
            else if (c == 'P' && c1 == 'I')
            {
                // PI starts from a new SPosition and removes the piece on the square of each
                // 4-character group after it, as in PI82HI22KA. The two-letter code in each group
                // is not checked.
                pos = new SPosition();
                for (int i = 2; i + 4 <= t.Length; i += 4)
                {
                    pos.SetPiece(Sq(t[i], t[i + 1]), Piece.NoPiece);
                }
            }
            else if (c == 'P' && c1 >= '1' && c1 <= '9')
            {
                // A row holds nine 3-character cells starting at index 2. When the row is short,
                // the missing cells count as empty " * ".
                for (int file = 0; file < 9; file++)
                {
                    string f = t.Length >= 5 + file * 3 ? t.Substring(2 + file * 3, 3) : " * ";
                    // Board() creates a cleared position on first use, so P1 to P9 rows build a
                    // position from scratch unless PI already created one.
                    Board().SetPiece(Square.Make(file, c1 - '1'), f[1] == '*' ? Piece.NoPiece : MakePiece(f));
                }
            }
            else if (c == 'P' && (c1 == '+' || c1 == '-'))
            {
                PlayerColor color = c1 == '+' ? PlayerColor.Black : PlayerColor.White;
                for (int i = 2; i + 4 <= t.Length; i += 4)
                {
                    string code = t.Substring(i + 2, 2);
                    // A non-zero square places a piece there, as in P+5544KA. Square 00 means a
                    // hand piece, as in P+00KA.
                    if (t[i] != '0')
                    {
                        Board().SetPiece(Sq(t[i], t[i + 1]), MakePiece(c1 + code));
                    }
                    else if (code == "AL")
                    {
                        // 00AL gives this side every piece that is neither on the board nor
                        // already in a hand. rest starts from the full count for each type, in
                        // Pieces order: 18 pawns, 4 each of the next four types, and 2 each of the
                        // last two. Index 0 absorbs empty squares and kings.
                        int[] rest = { 0, 18, 4, 4, 4, 4, 2, 2 };
                        foreach (Piece p in Board().Board)
                        {
                            rest[p == Piece.NoPiece || p.TypeOf() == PieceType.OU ? 0 : (int)p.TypeOf()]--;
                        }
                        for (int pt = 1; pt < 8; pt++)
                        {
                            (color == PlayerColor.White ? pos.WhiteHand : pos.BlackHand)[pt] += rest[pt] - pos.BlackHand[pt] - pos.WhiteHand[pt];
                        }
                    }
                    else
                    {
                        (color == PlayerColor.White ? Board().WhiteHand : Board().BlackHand)[(int)MakePiece(c1 + code).TypeOf()]++;
                    }
                }
            }
            else if ((c == '+' || c == '-') && t.Length >= 7)
            {
                // Start fixes the initial position before the first move, and later calls return
                // at once. A move such as +7776FU has 7 characters, so shorter + or - statements
                // are ignored.
                Start();
                Move(t);
            }
            else if (c == 'T')
            {
                double sec;
                // Time is stored only after a move has been played, when the current node has a
                // parent, and in milliseconds. T12 gives 12000 and T1.5 gives 1500.
                if (started && notation.MoveCurrent.Parent != null && double.TryParse(t.Substring(1), NumberStyles.Float, CultureInfo.InvariantCulture, out sec))
                {
                    notation.MoveCurrent.Time = (int)(sec * 1000);
                }
            }
            else if (c == '%')
            {
                Start();
                string code = t.Substring(1);
                MoveType mt;
                PlayerColor turn = notation.Position.Turn;
                // The sign names the side that committed the illegal action. If that side is to
                // move, the result is LoseFoul, otherwise WinFoul.
                if (code.EndsWith("ILLEGAL_ACTION"))
                {
                    mt = (code[0] == '+') == (turn == PlayerColor.Black) ? MoveType.LoseFoul : MoveType.WinFoul;
                }
                else if (!Results.TryGetValue(code, out mt))
                {
                    return;
                }
                // The result is appended as a move whose Piece carries the color flag of the side
                // to move.
                notation.AddMove(new MoveDataEx(mt) { Piece = turn.PieceFlagFromColor() }, MoveAddMode.ADD, true);
            }
        }

        /// <summary>
        /// 指し手 (+7776FU、-0055KA、+2822RY のように成った駒の名前で成りを表す)
        /// </summary>
        private void Move(string t)
        {
            SPosition p = notation.Position;
            // The two-letter code is the piece as it stands after the move. In +2822RY, RY at
            // index 15 is the piece that ends on 22.
            int kind = Array.IndexOf(Pieces, t.Substring(5, 2));
            int to = Sq(t[3], t[4]);
            // Rejects a sign that does not match the side to move, an unknown piece code, or an
            // invalid destination.
            if ((t[0] == '+') != (p.Turn == PlayerColor.Black) || kind <= 0 || to < 0)
            {
                throw Error(t);
            }
            MoveDataEx m = new MoveDataEx();
            m.ToSquare = to;
            // A from-square of 00 means a drop of the named piece by the side to move.
            if (t[1] == '0' && t[2] == '0')
            {
                m.MoveType = MoveType.DropFlag;
                m.Piece = (Piece)kind | p.Turn.PieceFlagFromColor();
            }
            else
            {
                m.FromSquare = Sq(t[1], t[2]);
                m.Piece = p.GetPiece(m.FromSquare);
                // When the code names a promoted piece (index above 8) but the piece on the
                // from-square is not promoted, the move type is MoveMask, otherwise MoveFlag.
                m.MoveType = kind > 8 && !m.Piece.IsPromoted() ? MoveType.MoveMask : MoveType.MoveFlag;
            }
            // Complete and GetAction are applied against the current position before the legality
            // check. An illegal move throws with the statement text.
            Kifu.Complete(p, m);
            m.Action = m.GetAction(p);
            if (!MoveCheck.IsValid(p, m))
            {
                throw Error(t);
            }
            notation.AddMove(m, MoveAddMode.ADD, true);
        }

        private SPosition Board()
        {
            if (pos == null)
            {
                pos = new SPosition();
                // Cleared because P1 to P9 rows and P+ or P- placements list each piece
                // explicitly.
                pos.BoardClear();
            }
            return pos;
        }

        /// <summary>
        /// 最初の指し手・結果の前に開始局面を決める
        /// </summary>
        private void Start()
        {
            if (started)
            {
                return;
            }
            started = true;
            // When no position statement appeared, SetInitialPosition is not called and the
            // position left by notation.Init is used.
            if (pos != null)
            {
                notation.SetInitialPosition(pos);
                notation.DecisionHandicap();
            }
            // Buffered comments are attached to the first node in the order they were read.
            rootComments.ForEach(s => Kifu.AddComment(notation, notation.MoveFirst, s));
        }

        /// <summary>
        /// "+FU" "-KY" から駒
        /// </summary>
        private Piece MakePiece(string s)
        {
            // s is a sign followed by a two-letter code, such as "-KY". An unknown code or a
            // missing sign throws.
            int kind = Array.IndexOf(Pieces, s.Substring(1, 2));
            if (kind <= 0 || (s[0] != '+' && s[0] != '-'))
            {
                throw Error(s);
            }
            return (Piece)kind | (s[0] == '-' ? Piece.WhiteFlag : Piece.NoPiece);
        }

        private int Sq(char file, char rank)
        {
            // Digits 1 to 9 pass through Square.ToFile and Square.ToRank before Square.Make.
            // Anything else, including 0, gives -1.
            return file >= '1' && file <= '9' && rank >= '1' && rank <= '9' ? Square.Make(Square.ToFile(file - '0'), Square.ToRank(rank - '0')) : -1;
        }

        private NotationException Error(string t)
        {
            return new NotationException("CSAの形式が正しくありません: " + t, lineNo);
        }
    }
}
