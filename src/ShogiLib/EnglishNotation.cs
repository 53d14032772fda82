/*
 * Writes the game's current line in English notation as text: player names, an SFEN line when the
 * start is not the even opening or is asked for, then each move with its number. A copy of the
 * initial position is advanced move by move, so each move's relative marks come from the position
 * before it is played.
 */
using System.Linq;
using System.Text;

namespace ShogiLib
{
    /// <summary>
    /// ユニバーサル形式(英語の表記)の棋譜の書き出し
    /// </summary>
    public class EnglishNotation
    {
        /// <summary>
        /// 現在の手順を "1.P-7f 2.P-3d …" の形で書く (10手ごとに改行。段は rankStyle)
        /// </summary>
        public string ToString(SNotation notation, RankStyle rankStyle)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Black: ").Append(notation.BlackName).Append("\r\nWhite: ").Append(notation.WhiteName).Append("\r\n");
            if (notation.Handicap != Handicap.HIRATE || notation.IsOutputInitialPosition)
            {
                sb.Append("SFEN: ").Append(Sfen.PositionToString(notation.InitialPosition, 1)).Append("\r\n");
            }
            SPosition pos = (SPosition)notation.InitialPosition.Clone();
            foreach (MoveNode node in notation.MoveNodes.Skip(1))
            {
                sb.Append(node.Number).Append('.').Append(MoveStringExtention.Text(node, MoveStyle.English, rankStyle, node.GetAction(pos)));
                // Moves are joined by spaces, and a line break follows every move whose number is
                // a multiple of 10; TrimEnd then drops the trailing separator before the single
                // closing CRLF.
                sb.Append(node.Number % 10 == 0 ? "\r\n" : " ");
                pos.Move(new MoveData(node));
            }
            return sb.ToString().TrimEnd() + "\r\n";
        }
    }
}
