/*
 * Helpers that edit an SNotation only through its public API: adding engine lines or text move
 * lists as branches, registering engine names, and merging a reloaded web record. The branch
 * helpers save MoveCurrent, move the cursor to where moves must be appended, and restore the
 * cursor with ChangeCurrent, because AddMove always works after the cursor.
 */
using System.Collections.Generic;

namespace ShogiLib
{
    /// <summary>
    /// 棋譜への分岐・エンジンの追加、Web棋譜の併合
    /// </summary>
    public static class SNotationUtility
    {
        /// <summary>
        /// node の局面から ponder (あれば) と読み筋を分岐として加える。
        /// node の手と同じ ponder、指された最初の手は飛ばし、反則の手で止める。現在の手は変えない
        /// </summary>
        public static void AddBranches(SNotation notation, MoveData ponder, List<MoveDataEx> moves, MoveNode node, MoveAddMode mode)
        {
            // Saved so the cursor can be restored by node after the branch is built.
            MoveNode current = notation.MoveCurrent;
            notation.ChangeCurrent(node);
            // Last move in the position at node, used to drop a ponder move or first line move
            // that only repeats it.
            MoveData last = notation.Position.MoveLast;
            List<MoveData> list = new List<MoveData>();
            if (ponder != null && !last.Equals(ponder))
            {
                list.Add(ponder);
            }
            if (moves != null)
            {
                // When the first move equals the last one played, GetRange keeps the rest; a
                // 5-move line with a match keeps moves 2 to 5.
                list.AddRange(moves.Count != 0 && last.Equals(moves[0]) ? moves.GetRange(1, moves.Count - 1) : moves);
            }
            foreach (MoveData m in list)
            {
                // Stops at the first move MoveCheck rejects; moves already added stay.
                if (!MoveCheck.IsValid(notation.Position, m))
                {
                    break;
                }
                notation.AddMove(new MoveDataEx(m), mode, true);
            }
            notation.ChangeCurrent(current);
        }

        /// <summary>
        /// 指し手の文字列を node から分岐として加える (最初の手が node と同じ手番なら node の前から)。現在の手は変えない
        /// </summary>
        public static void AddBranches(SNotation notation, string moves, MoveNode node, MoveAddMode mode)
        {
            MoveNode current = notation.MoveCurrent;
            notation.ChangeCurrent(node);
            // A first move by the side that played node is an alternative to node, so the line
            // starts from node's parent; at the root there is no step back.
            if (node.Parent != null && Kifu.GetPlayerColor(Kifu.GetFirstMove(moves)) == node.Turn)
            {
                notation.Prev(1);
            }
            new Kifu(false).ParseMoves(notation, mode, moves);
            notation.ChangeCurrent(current);
        }

        /// <summary>
        /// エンジン名を棋譜に登録して番号を返す (登録済みならその番号)
        /// </summary>
        public static int AddEngine(SNotation notation, string engineName)
        {
            // The list index is the engine number; a repeated name returns its existing index, and
            // with two names registered a new one gets 2.
            int no = notation.EngineNames.IndexOf(engineName);
            if (no < 0)
            {
                notation.EngineNames.Add(engineName);
                no = notation.EngineNames.Count - 1;
            }
            return no;
        }

        /// <summary>
        /// 読み込み直した Web の棋譜を併合する (利用者の分岐は残す)。changeCurrent なら新しい最後の手に進む
        /// </summary>
        public static void WebMerge(SNotation notation, SNotation web, bool changeCurrent)
        {
            MoveNode current = notation.MoveCurrent;
            // Moving web's cursor to its end makes Merge select the matching last node here.
            web.Last();
            notation.Merge(web);
            if (!changeCurrent)
            {
                // Merge only adds nodes, so the saved cursor is still in the tree and can be
                // replayed.
                notation.ChangeCurrent(current);
            }
            // Records the length of the web record's selected line.
            notation.WebLoad = web.Count;
        }
    }
}
