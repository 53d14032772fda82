/*
 * Converts between SFEN/USI text and the library's position and game-record objects.
 * PositionToString and MoveToString write a board, hands and moves in that form, and MovesToString
 * and NotationToString join them into a move list or a full position command. LoadNotation and
 * LoadPosition go the other way. ParsePosition rebuilds an SPosition from the board, turn and hand
 * fields. ParseMove reads each move against the position reached so far, so moves must be parsed
 * in game order. Squares use the Square numbering, rank*9+file, where file index 0 is the ninth
 * file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ShogiLib
{
    /// <summary>
    /// SFEN・USIの局面と指し手の文字列
    /// </summary>
    public static class Sfen
    {
        /// <summary>
        /// The index is the piece type minus one, so a type value maps straight to its letter.
        /// PieceTypeFromChar uses the reverse: IndexOf's -1 for an unknown letter becomes 0.
        /// </summary>
        private const string PieceChars = "PLNSGBRK";

        /// <summary>
        /// 局面の SFEN ("sfen " は付けない。moveNumber が 0 なら手数を省く)
        /// </summary>
        public static string PositionToString(SPosition pos, int moveNumber)
        {
            StringBuilder sb = new StringBuilder();
            // Ranks run from top to bottom and file indexes from 0 (the ninth file) upward, so
            // each row comes out in the format's left-to-right order.
            for (int rank = 0; rank < 9; rank++)
            {
                // Runs of empty squares are counted and written as one digit before the next piece
                // or at the row end. For example, three empties, a piece and five empties give
                // "3", the letter, "5".
                int empty = 0;
                for (int file = 0; file < 9; file++)
                {
                    Piece p = pos.GetPiece(file, rank);
                    if (p == Piece.NoPiece)
                    {
                        empty++;
                        continue;
                    }
                    if (empty != 0)
                    {
                        sb.Append(empty);
                        empty = 0;
                    }
                    // The letter comes from TypeOf, with '+' put in front when IsPromoted; White's
                    // letters are lower-case.
                    char c = PieceChars[(int)p.TypeOf() - 1];
                    sb.Append(p.IsPromoted() ? "+" : string.Empty).Append(p.ColorOf() == PlayerColor.White ? char.ToLower(c) : c);
                }
                if (empty != 0)
                {
                    sb.Append(empty);
                }
                // After the last rank a space, not '/', separates the board from the turn field.
                sb.Append(rank < 8 ? "/" : " ");
            }
            sb.Append(pos.Turn == PlayerColor.White ? "w " : "b ");
            // The length is remembered so an empty hand field can be detected and written as '-'.
            int len = sb.Length;
            foreach (PlayerColor color in new[] { PlayerColor.Black, PlayerColor.White })
            {
                // Black's hand is written before White's, each from HI down to FU.
                for (int pt = (int)PieceType.HI; pt >= (int)PieceType.FU; pt--)
                {
                    int n = pos.GetHand(color, pt);
                    if (n != 0)
                    {
                        // A single piece is written as its letter alone; a larger count goes in
                        // front, e.g. two of a kind give "2" plus the letter.
                        sb.Append(n > 1 ? n.ToString() : string.Empty).Append(color == PlayerColor.White ? char.ToLower(PieceChars[pt - 1]) : PieceChars[pt - 1]);
                    }
                }
            }
            if (sb.Length == len)
            {
                sb.Append('-');
            }
            if (moveNumber != 0)
            {
                sb.Append(' ').Append(moveNumber);
            }
            return sb.ToString();
        }

        /// <summary>
        /// 開始局面から現在の手までの USI の指し手 (空白区切り、"moves" は付けない)
        /// </summary>
        public static string MovesToString(SNotation notation)
        {
            List<string> moves = new List<string>();
            // Walks from the current node up through its parents. The node without a parent is the
            // root and is not itself written. Inserting at the front restores start-to-current
            // order, and nodes whose MoveType is not a move are left out.
            for (MoveNode node = notation.MoveCurrent; node.Parent != null; node = node.Parent)
            {
                if (node.MoveType.IsMove())
                {
                    moves.Insert(0, MoveToString(node));
                }
            }
            return string.Join(" ", moves);
        }

        /// <summary>
        /// 現在の手までの指し手に ponder の手を加える
        /// </summary>
        public static string MovesToString(SNotation notation, MoveData ponder)
        {
            string moves = MovesToString(notation);
            // This avoids a leading space when there are no moves before the ponder move.
            return (moves == string.Empty ? string.Empty : moves + " ") + MoveToString(ponder);
        }

        /// <summary>
        /// USI の指し手 (7g7f、8h2b+、P*5e、pass)
        /// </summary>
        private static string MoveToString(MoveData m)
        {
            // A drop uses the upper-case letter for either side, then '*' and the target square.
            if ((m.MoveType & MoveType.DropFlag) != 0)
            {
                return PieceChars[(int)m.Piece.TypeOf() - 1] + "*" + SquareToString(m.ToSquare);
            }
            if ((m.MoveType & MoveType.MoveFlag) != 0)
            {
                return SquareToString(m.FromSquare) + SquareToString(m.ToSquare) + ((m.MoveType & MoveType.Promotion) != 0 ? "+" : string.Empty);
            }
            // Anything that is neither a drop nor a board move is written as "pass" when it is
            // Pass, and as "resign" in every other case.
            return m.MoveType == MoveType.Pass ? "pass" : "resign";
        }

        private static string SquareToString(int sq)
        {
            // Example: square 56 is rank 6 and file index 2, which gives "7" and 'g', so "7g".
            return (9 - sq.FileOf()).ToString() + (char)('a' + sq.RankOf());
        }

        /// <summary>
        /// 棋譜の現在の手順の USI の position コマンド (position startpos|sfen … [moves …])
        /// </summary>
        public static string NotationToString(SNotation notation)
        {
            // The short startpos form is used only for HIRATE with IsOutputInitialPosition off.
            // Otherwise the initial position is written in full with move number 1.
            string s = "position " + (notation.Handicap == Handicap.HIRATE && !notation.IsOutputInitialPosition
                ? "startpos" : "sfen " + PositionToString(notation.InitialPosition, 1));
            // The moves are taken from MoveNodes, keeping only nodes whose MoveType is a move.
            string moves = string.Join(" ", notation.MoveNodes.Where(n => n.MoveType.IsMove()).Select(n => MoveToString(n)));
            return s + (moves == string.Empty ? string.Empty : " moves " + moves);
        }

        /// <summary>
        /// SFEN・USI の文字列か ("sfen"、"startpos"、"position" で始まる)
        /// </summary>
        public static bool IsSfen(string text)
        {
            string t = text.TrimStart();
            // Only the start, after trimming, is checked, and "sfen" must be followed by a space.
            return t.StartsWith("sfen ") || t.StartsWith("startpos") || t.StartsWith("position");
        }

        /// <summary>
        /// [position] startpos|sfen &lt;局面&gt; [moves …] を読み込む
        /// </summary>
        public static void LoadNotation(SNotation notation, string text)
        {
            // Only the first line is read. It is split on any whitespace, with empty entries
            // dropped.
            string[] tokens = text.Trim().Split('\n')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // Init resets the record first. If an exception is thrown below, the moves added so
            // far stay in the record.
            notation.Init();
            // The leading "position" word is optional.
            int i = tokens.Length != 0 && tokens[0] == "position" ? 1 : 0;
            if (i < tokens.Length && tokens[i] == "startpos")
            {
                i++;
            }
            else if (i < tokens.Length && tokens[i] == "sfen" && tokens.Length >= i + 4)
            {
                // ParsePosition uses only the first three tokens it is given, so the later tokens
                // passed with them are ignored there.
                notation.SetInitialPosition(ParsePosition(tokens.Skip(i + 1).ToArray()));
                notation.DecisionHandicap();
                // This skips "sfen" and its three fields. An integer after them is taken as the
                // move number and skipped, so a move-number field may be present or absent.
                i += 4;
                int n;
                if (i < tokens.Length && int.TryParse(tokens[i], out n))
                {
                    i++;
                }
            }
            else
            {
                // Text that is neither startpos nor an sfen with all three fields is rejected.
                throw new NotationException("SFENの形式が正しくありません", 1);
            }
            // The "moves" keyword is optional.
            if (i < tokens.Length && tokens[i] == "moves")
            {
                i++;
            }
            for (; i < tokens.Length; i++)
            {
                // Each move is parsed and checked against notation.Position as it stands after the
                // previous AddMove.
                MoveDataEx m = ParseMove(notation.Position, tokens[i]);
                if (m == null || !MoveCheck.IsValid(notation.Position, m))
                {
                    // A token that cannot be parsed, or fails MoveCheck, raises an exception
                    // naming that token.
                    throw new NotationException("指し手が正しくありません: " + tokens[i], 1);
                }
                notation.AddMove(m, MoveAddMode.ADD, true);
            }
            notation.First();
        }

        /// <summary>
        /// SFEN の局面を指し手のない開始局面にする (null・空なら何もしない)
        /// </summary>
        public static void LoadPosition(SNotation notation, string sfen)
        {
            if (string.IsNullOrEmpty(sfen))
            {
                return;
            }
            // The string is split on single spaces, and ParsePosition reads the first three
            // fields.
            notation.SetInitialPosition(ParsePosition(sfen.Trim().Split(' ')));
            notation.DecisionHandicap();
        }

        /// <summary>
        /// 盤面・手番・持ち駒 の3語から局面を作る
        /// </summary>
        private static SPosition ParsePosition(string[] f)
        {
            SPosition pos = new SPosition();
            pos.BoardClear();
            string[] rows = f[0].Split('/');
            // This needs nine '/'-separated rows and a turn of exactly "b" or "w". Because the
            // length test comes first, f[1] is never read from a short array.
            bool ok = f.Length >= 3 && rows.Length == 9 && (f[1] == "b" || f[1] == "w");
            for (int rank = 0; ok && rank < 9; rank++)
            {
                int file = 0;
                bool promoted = false;
                // '+' marks the next piece as promoted, digits skip that many files, and piece
                // letters are placed at the current file.
                foreach (char c in rows[rank])
                {
                    int kind = PieceChars.IndexOf(char.ToUpper(c)) + 1;
                    if (c == '+')
                    {
                        promoted = true;
                    }
                    else if (c >= '1' && c <= '9')
                    {
                        file += c - '0';
                    }
                    else if (kind > 0 && file < 9)
                    {
                        // Promotion adds 8 to the kind, and a lower-case letter adds WhiteFlag.
                        // promoted is cleared so it applies to one piece only.
                        pos.SetPiece(Square.Make(file++, rank), (Piece)(kind + (promoted ? 8 : 0)) | (char.IsLower(c) ? Piece.WhiteFlag : Piece.NoPiece));
                        promoted = false;
                    }
                    else
                    {
                        // Any other character, or a piece past the ninth file, marks the text
                        // invalid; the rank loop then stops at its next test.
                        ok = false;
                    }
                }
                // Each row must add up to exactly nine files, e.g. "3", one piece and "5".
                ok &= file == 9;
            }
            if (!ok)
            {
                throw new NotationException("SFENの形式が正しくありません", 1);
            }
            pos.Turn = f[1] == "w" ? PlayerColor.White : PlayerColor.Black;
            int n = 0;
            // '-' means both hands are empty.
            foreach (char c in f[2] == "-" ? string.Empty : f[2])
            {
                // kind is 1-based into PieceChars, and the test kind < 8 keeps the last letter, K,
                // out of the hands.
                int kind = PieceChars.IndexOf(char.ToUpper(c)) + 1;
                if (char.IsDigit(c))
                {
                    // Digits build up a count, so multi-digit counts work: "18p" sets n to 18
                    // before the letter.
                    n = n * 10 + (c - '0');
                }
                else if (kind > 0 && kind < 8)
                {
                    (char.IsLower(c) ? pos.WhiteHand : pos.BlackHand)[kind] = Math.Max(n, 1);
                    // A letter with no count stores 1 through Math.Max. n is reset for the next
                    // letter, and a letter repeated later overwrites the earlier count rather than
                    // adding to it.
                    n = 0;
                }
                else
                {
                    // Any character that is not a digit or a hand piece letter rejects the hand
                    // field.
                    throw new NotationException("SFENの持ち駒が正しくありません", 1);
                }
            }
            return pos;
        }

        /// <summary>
        /// USI の指し手を局面で解析する (resign、win、pass も。解析できなければ null)
        /// </summary>
        public static MoveDataEx ParseMove(SPosition pos, string move)
        {
            // The word-only results are checked before any length test.
            MoveType result = move == "resign" ? MoveType.ResultFlag : (move == "win" ? MoveType.WinNyugyoku : (move == "pass" ? MoveType.Pass : MoveType.NONE));
            if (result != MoveType.NONE)
            {
                // Piece carries only the side's colour flag, recording who resigned, declared or
                // passed.
                return new MoveDataEx(result) { Piece = pos.Turn.PieceFlagFromColor() };
            }
            // Anything shorter than four characters cannot hold two squares or a drop.
            if (move == null || move.Length < 4)
            {
                return null;
            }
            MoveDataEx m = new MoveDataEx();
            // The target is always in characters 2 and 3: "P*5e" gives "5e" and "7g7f" gives "7f".
            m.ToSquare = ParseSquare(move[2], move[3]);
            if (move[1] == '*')
            {
                Piece p = PieceTypeFromChar(move[0]);
                // An unknown letter gives NoPiece, and a king (BOU) cannot be dropped.
                if (p == Piece.NoPiece || p == Piece.BOU)
                {
                    return null;
                }
                m.MoveType = MoveType.DropFlag;
                m.Piece = p | pos.Turn.PieceFlagFromColor();
            }
            else
            {
                m.FromSquare = ParseSquare(move[0], move[1]);
                // A fifth character '+' selects MoveMask; otherwise the type is MoveFlag.
                m.MoveType = move.Length >= 5 && move[4] == '+' ? MoveType.MoveMask : MoveType.MoveFlag;
                // Only an off-board or empty origin is rejected here; whose piece it is is not
                // checked.
                if (m.FromSquare < 0 || pos.GetPiece(m.FromSquare) == Piece.NoPiece)
                {
                    return null;
                }
            }
            if (m.ToSquare < 0)
            {
                return null;
            }
            // Kifu.Complete and GetAction then run against pos, with the squares and type already
            // set.
            Kifu.Complete(pos, m);
            m.Action = m.GetAction(pos);
            return m;
        }

        private static int ParseSquare(char file, char rank)
        {
            // -1 marks a character outside '1'-'9' or 'a'-'i'. For example, "7g" gives file
            // ToFile(7) = 2, rank 6, square 56.
            return file >= '1' && file <= '9' && rank >= 'a' && rank <= 'i' ? Square.Make(Square.ToFile(file - '0'), rank - 'a') : -1;
        }

        /// <summary>
        /// USI の駒の文字 (P L N S G B R K) から成っていない先手の駒 (なければ NoPiece)
        /// </summary>
        public static Piece PieceTypeFromChar(char c)
        {
            return (Piece)(PieceChars.IndexOf(char.ToUpper(c)) + 1);
        }

        /// <summary>
        /// 現在の局面の盤面図の画像の URL (sfenreader)。title で手数を、names で対局者名を付ける
        /// </summary>
        public static string FSenReaderWEB(SNotation notation, bool title, bool names)
        {
            MoveNode node = notation.MoveCurrent;
            // The position is written with the next move number, node.Number + 1, and escaped for
            // the query string.
            string url = "http://sfenreader.appspot.com/sfen?sfen=" + Uri.EscapeDataString(PositionToString(notation.Position, node.Number + 1));
            if (node.MoveType.IsMoveWithoutPass())
            {
                // lm gives the last move's target as a file digit then a rank digit (square 56
                // gives "77"). Passes and non-moves add nothing.
                url += "&lm=" + (9 - node.ToSquare.FileOf()) + (node.ToSquare.RankOf() + 1);
            }
            if (names)
            {
                url += "&sname=" + Uri.EscapeDataString(notation.BlackName) + "&gname=" + Uri.EscapeDataString(notation.WhiteName);
            }
            if (title)
            {
                // The title is the current move number followed by 手目.
                url += "&title=" + Uri.EscapeDataString(node.Number + "手目");
            }
            return url;
        }
    }
}
