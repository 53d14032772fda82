/*
 * Shared base for text game-record formats that writes and reads board diagram text: hands, board
 * rows and turn, plus header, comment and marker lines. Writing turns an SPosition into rows of
 * two-character cells, an owner mark then a piece character, framed by file and rank labels.
 * ParseBoardRow and ParseHand read those rows and hand lines back into an SPosition. Subclasses
 * must supply MoveText, the notation of the last move that ToBodString appends.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ShogiLib
{
    /// <summary>
    /// 盤面図(BOD)・ヘッダ・コメントを扱うテキスト棋譜の基本クラス
    /// </summary>
    public abstract class BoardTextStreamReader
    {
        /// <summary>
        /// Every line this class produces ends with CRLF, whatever the platform.
        /// </summary>
        protected const string NL = "\r\n";

        /// <summary>盤面図の駒の文字 (添字 = (int)Piece &amp; 15)</summary>
        private const string BodPieces = "・歩香桂銀金角飛玉と杏圭全金馬龍";

        /// <summary>
        /// Hands are written in this order, from rook down to pawn.
        /// </summary>
        private static readonly PieceType[] HandOrder = { PieceType.HI, PieceType.KA, PieceType.KIN, PieceType.GI, PieceType.KE, PieceType.KY, PieceType.FU };

        /// <summary>
        /// 現在の局面の盤面図 (最後の指し手の行を含む)
        /// </summary>
        public virtual string ToBodString(SNotation notation)
        {
            // senGo selects the side names that SideName uses, 先手/後手 or 下手/上手.
            string s = BodText(notation.Position, notation.Handicap.IsSenGo());
            MoveNode node = notation.MoveCurrent;
            // The root node has no parent, so the 手数 line appears only once at least one move has
            // been played.
            if (node.Parent != null)
            {
                s += string.Format("手数＝{0}  {1}{2}  まで" + NL, node.Number, node.Turn.ToChar(), MoveText(node));
            }
            return s;
        }

        /// <summary>
        /// 盤面図の最後の指し手の表記
        /// </summary>
        protected abstract string MoveText(MoveNode node);

        /// <summary>
        /// 局面の盤面図 (持駒・盤・手番)
        /// </summary>
        protected static string BodText(SPosition pos, bool senGo)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(HandText(pos, PlayerColor.White, senGo));
            sb.Append("  ９ ８ ７ ６ ５ ４ ３ ２ １" + NL + "+---------------------------+" + NL);
            for (int rank = 0; rank < 9; rank++)
            {
                sb.Append('|');
                // The first column written sits under the ９ label of the header line.
                for (int file = 0; file < 9; file++)
                {
                    Piece p = pos.GetPiece(file, rank);
                    // Each cell is 'v' for a White piece or a space otherwise, then the character
                    // chosen by the low four bits of the Piece value. Index 0, ・, is read back as
                    // an empty square by ParseBoardRow.
                    sb.Append(p.ColorOf() == PlayerColor.White ? 'v' : ' ').Append(BodPieces[(int)p & 15]);
                }
                sb.Append('|').Append(MoveStringExtention.KanDigits[rank + 1]).Append(NL);
            }
            sb.Append("+---------------------------+" + NL);
            sb.Append(HandText(pos, PlayerColor.Black, senGo));
            // Only White's turn is written, so a diagram without a turn line means Black is to
            // move.
            if (pos.Turn == PlayerColor.White)
            {
                sb.Append(senGo ? "後手番" : "上手番").Append(NL);
            }
            return sb.ToString();
        }

        private static string HandText(SPosition pos, PlayerColor color, bool senGo)
        {
            string s = string.Empty;
            foreach (PieceType pt in HandOrder)
            {
                int n = pos.GetHand(color, (int)pt);
                if (n > 0)
                {
                    // The count follows the piece name in kanji. A count of 1 is omitted, 2 to 9
                    // use one digit, 10 is 十, and 18 is 十 followed by the digit for 8. Each entry
                    // ends with a full-width space.
                    s += MoveStringExtention.PieceNames[(int)pt] + (n == 1 ? string.Empty : (n >= 10 ? "十" : string.Empty) + (n % 10 == 0 ? string.Empty : MoveStringExtention.KanDigits[n % 10].ToString())) + "　";
                }
            }
            // An empty hand is written as なし, which ParseHand accepts back.
            return SideName(color, senGo) + "の持駒：" + (s == string.Empty ? "なし" : s) + NL;
        }

        /// <summary>
        /// 手番の呼び名 (先手・後手、駒落ちは下手・上手)
        /// </summary>
        protected static string SideName(PlayerColor color, bool senGo)
        {
            return color == PlayerColor.White ? (senGo ? "後手" : "上手") : (senGo ? "先手" : "下手");
        }

        /// <summary>
        /// ヘッダ (棋譜情報、開始局面または手合割、対局者名)
        /// </summary>
        protected static string HeaderText(SNotation notation)
        {
            StringBuilder sb = new StringBuilder();
            bool senGo = notation.Handicap.IsSenGo();
            // Game information pairs come first, one "key：value" line each, in the order KifuInfos
            // enumerates them.
            foreach (var pair in notation.KifuInfos)
            {
                sb.Append(pair.Key).Append('：').Append(pair.Value).Append(NL);
            }
            // IsOutputInitialPosition chooses between a full diagram of the initial position and
            // just the handicap name.
            if (notation.IsOutputInitialPosition)
            {
                sb.Append(BodText(notation.InitialPosition, senGo));
            }
            else
            {
                sb.Append("手合割：").Append(notation.Handicap.ToKifuString()).Append(NL);
            }
            sb.Append(SideName(PlayerColor.Black, senGo)).Append('：').Append(notation.BlackName).Append(NL);
            sb.Append(SideName(PlayerColor.White, senGo)).Append('：').Append(notation.WhiteName).Append(NL);
            return sb.ToString();
        }

        /// <summary>
        /// 指し手のコメント行 ('*' + 1行ずつ。開始局面には登録エンジンも)、マーカー行 ('&amp;')
        /// </summary>
        protected static void CommentText(StringBuilder sb, SNotation notation, MoveNode node)
        {
            IEnumerable<string> comments = node.CommentList;
            // For the root node only, engine names are placed before the comments as "*エンジン index
            // name" lines. AnalyzeComment.Parse reads these back as EngineList with EngineNo equal
            // to the index.
            if (node.Parent == null)
            {
                comments = notation.EngineNames.Select((name, i) => string.Format("*{0} {1} {2}", AnalyzeComment.EngineListLabel, i, name)).Concat(comments);
            }
            foreach (string comment in comments)
            {
                // A multi-line comment becomes several '*' lines. Trailing line breaks are removed
                // first so no empty '*' line ends it, and a CR left before each LF is trimmed.
                foreach (string line in comment.TrimEnd('\r', '\n').Split('\n'))
                {
                    sb.Append('*').Append(line.TrimEnd('\r')).Append(NL);
                }
            }
            if (!string.IsNullOrEmpty(node.Marker))
            {
                sb.Append('&').Append(node.Marker).Append(NL);
            }
        }

        /// <summary>
        /// 盤面図の行 ("|v香v桂…|一") を局面に設定する
        /// </summary>
        protected static bool ParseBoardRow(string line, SPosition pos, int rank)
        {
            // A row needs 19 characters, '|' then nine two-character cells. A rank above 8 means
            // more rows than the board has.
            if (rank > 8 || line.Length < 19)
            {
                return false;
            }
            for (int file = 0; file < 9; file++)
            {
                char c = line[2 + file * 2];
                // 竜 and 王 are accepted for 龍 and 玉. An unknown character fails the row, and files
                // of that row already set stay set.
                int kind = BodPieces.IndexOf(c == '竜' ? '龍' : (c == '王' ? '玉' : c));
                if (kind < 0)
                {
                    return false;
                }
                // The index doubles as the Piece value because BodPieces follows (int)Piece & 15.
                // 金 appears twice and IndexOf finds the first, so it reads as an unpromoted gold.
                // The 'v' before the character decides the owner.
                pos.SetPiece(Square.Make(file, rank), kind == 0 ? Piece.NoPiece : (Piece)kind | (line[1 + file * 2] == 'v' ? Piece.WhiteFlag : Piece.NoPiece));
            }
            return true;
        }

        /// <summary>
        /// 持駒の行の値 ("飛　角　歩二" / "なし") を局面に設定する
        /// </summary>
        protected static bool ParseHand(string value, SPosition pos, PlayerColor color)
        {
            // Entries are split on full-width and half-width spaces.
            foreach (string s in value.Split(new[] { '　', ' ' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                // The first character names the piece type. なし maps to 0 and sets nothing, and any
                // type outside 0 to 7 fails the line.
                int pt = s == "なし" ? 0 : System.Array.IndexOf(MoveStringExtention.PieceNames, s.Substring(0, 1));
                if (pt < 0 || pt > 7)
                {
                    return false;
                }
                int n = 0;
                foreach (char c in s.Substring(1))
                {
                    int d = MoveStringExtention.KanDigits.IndexOf(c);
                    // Kanji digits add up, and 十 sets the count to 10, so 歩十八 gives 10 + 8 = 18.
                    // With no digits the count is 1.
                    n = c == '十' ? 10 : n + (d > 0 ? d : 0);
                }
                if (pt > 0)
                {
                    int[] hand = color == PlayerColor.White ? pos.WhiteHand : pos.BlackHand;
                    // The count replaces any earlier value for that piece rather than adding to
                    // it.
                    hand[pt] = n == 0 ? 1 : n;
                }
            }
            return true;
        }

        /// <summary>
        /// 表示幅 (全角2) を揃える
        /// </summary>
        protected static string PadWidth(string s, int width)
        {
            // ASCII counts as width 1 and anything else as 2, and at least one space is always
            // appended. "角" padded to 6 gets 4 spaces, and a text of width 7 gets 1.
            int w = s.Sum(c => c < 0x80 ? 1 : 2);
            return s + new string(' ', System.Math.Max(1, width - w));
        }
    }
}
