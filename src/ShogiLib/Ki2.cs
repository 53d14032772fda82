/*
 * Writes a game record in KI2 form, with moves in the traditional style and no move numbers.
 * Variations are written depth-first, like KIF output, while one SPosition copy is moved forward
 * and back so that each move's right, left and similar marks come from the position before it.
 * Lines break after six moves, after a comment or marker, and before a variation or result.
 */
using System.Text;

namespace ShogiLib
{
    /// <summary>
    /// KI2形式(伝統形式)の棋譜の書き出し (読み込みは Kifu)
    /// </summary>
    public class Ki2 : BoardTextStreamReader
    {
        /// <summary>
        /// KI2形式の文字列 (1行に6手まで、全ての変化を含む)
        /// </summary>
        public string ToString(SNotation notation)
        {
            StringBuilder sb = new StringBuilder(HeaderText(notation));
            CommentText(sb, notation, notation.MoveFirst);
            WriteMoves(sb, notation, notation.MoveFirst, (SPosition)notation.InitialPosition.Clone());
            EndLine(sb);
            return sb.ToString();
        }

        /// <summary>
        /// 子の手を深さ優先で書く (右・左などは指す前の局面 pos から求める)
        /// </summary>
        private static void WriteMoves(StringBuilder sb, SNotation notation, MoveNode parent, SPosition pos)
        {
            // Child 0 continues the current line. Each later child opens a "変化" block only after
            // the earlier child's whole subtree has been written.
            for (int i = 0; i < parent.Children.Count; i++)
            {
                MoveNode node = parent.Children[i];
                if (i != 0)
                {
                    EndLine(sb);
                    sb.Append(NL + "変化：" + node.Number + "手" + NL);
                }
                if (node.MoveType.IsResult())
                {
                    EndLine(sb);
                    // The result node has its own number but is not a move, so "まで" counts Number
                    // - 1 moves.
                    sb.Append("まで" + (node.Number - 1) + "手で" + ResultText(notation, node) + NL);
                }
                else
                {
                    sb.Append(PadWidth(node.Turn.ToChar() + MoveStringExtention.Text(node, MoveStyle.Traditional, RankStyle.Normal, node.GetAction(pos)), 14));
                    // A comment or marker must start on its own line, so the move line is closed
                    // early. Otherwise a line ends after every move whose number is a multiple of
                    // 6.
                    if (node.CommentList.Count != 0 || node.Marker != null || node.Number % 6 == 0)
                    {
                        EndLine(sb);
                    }
                }
                CommentText(sb, notation, node);
                MoveData m = new MoveData(node);
                // pos is shared by the whole recursion: each child is played before its subtree is
                // written and undone afterwards, so its siblings see the same position.
                pos.Move(m);
                WriteMoves(sb, notation, node, pos);
                pos.UnMove(m, parent);
            }
        }

        private static void EndLine(StringBuilder sb)
        {
            // Trailing padding from PadWidth is removed, and a newline is added only if the text
            // does not already end with one, so calling this twice gives no blank line.
            while (sb[sb.Length - 1] == ' ')
            {
                sb.Length--;
            }
            if (sb[sb.Length - 1] != '\n')
            {
                sb.Append(NL);
            }
        }

        /// <summary>
        /// 「まで N手で」の後の結果 (結果の手の手番は指す番の側)
        /// </summary>
        private static string ResultText(SNotation notation, MoveNode node)
        {
            // node.Turn is the side to move at the result, so for a resignation or a timeout the
            // winner is the opponent. Foul and entering-king results are prefixed with the side to
            // move.
            bool senGo = notation.Handicap.IsSenGo();
            string side = SideName(node.Turn, senGo);
            switch (node.MoveType)
            {
                case MoveType.ResultFlag:
                    return SideName(node.Turn.Opp(), senGo) + "の勝ち";
                case MoveType.Timeout:
                    return "時間切れにより" + SideName(node.Turn.Opp(), senGo) + "の勝ち";
                case MoveType.WinFoul:
                case MoveType.LoseFoul:
                case MoveType.WinNyugyoku:
                case MoveType.LoseNyugyoku:
                    return side + "の" + MoveStringExtention.ResultNames[node.MoveType][0];
                default:
                    return MoveStringExtention.ResultNames[node.MoveType][0];
            }
        }

        protected override string MoveText(MoveNode node)
        {
            return MoveStringExtention.Text(node, MoveStyle.Traditional, RankStyle.Normal, node.Action);
        }
    }
}
