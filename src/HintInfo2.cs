/*
 * Pulls predicted moves out of the analysis comments on a record move, and keeps the position key
 * and move they belong to so IsEqual can tell whether the data still fits. UpdateInfo scans
 * comments that start with an asterisk. For each one it takes the first move of the reading and
 * parses it on the right position, stepping the notation back one move when needed. Each accepted
 * move goes into MoveArray as a one-move list, and its rank goes into RankArray at the same index.
 */
using System.Collections.Generic;
using ShogiLib;

namespace ShogiGUI
{
    /// <summary>
    /// 予想手情報
    /// </summary>
    public class HintInfo2
    {
        // 局面のハッシュキー
        private HashKey hashKey;
        // 現在の着手
        private MoveData moveCurrent;

        // 予想手の変化リスト
        private List<List<MoveData>> moveArray = new List<List<MoveData>>();

        /// <summary>
        /// 予想手評価値リスト
        /// </summary>
        public List<int> RankArray { get; } = new List<int>();

        //-------------------------------------------------------------------
        // インスタンス
        //-------------------------------------------------------------------

        public HintInfo2()
        {
        }

        //-------------------------------------------------------------------
        // プロパティ
        //-------------------------------------------------------------------

        // 現在の着手
        public MoveData MoveCurrent
        {
            get { return moveCurrent; }
        }

        // 予想手、「予想手」コメントの「読み筋」
        public List<List<MoveData>> MoveArray
        {
            get { return moveArray; }
        }

        //-------------------------------------------------------------------
        // クリア
        //-------------------------------------------------------------------
        public void Clear()
        {
            moveCurrent = null;
            moveArray.Clear();
            RankArray.Clear();
        }

        // 同一の局面か調べる
        public bool IsEqual(HashKey key, MoveData movedata)
        {
            // Both the position key and the move must match, so the same position reached by a
            // different move counts as different.
            return hashKey.Equals(key) && moveCurrent.Equals(movedata);
        }

        public void UpdateInfo(SPosition pos, SNotation notation, MoveDataEx movedata)
        {
            // Both lists are rebuilt from nothing on every call, so results from an earlier move
            // never mix with the new ones.
            moveArray.Clear();
            RankArray.Clear();
            hashKey = pos.HashKey;
            moveCurrent = movedata;
            foreach (string comment in movedata.CommentList)
            {
                if (string.IsNullOrEmpty(comment))
                    continue;
                // Only comments that start with an asterisk are analysis comments; all others are
                // skipped.
                if (comment[0] != '*')
                    continue;

                var acomment = new AnalyzeComment();
                acomment.Parse(comment);
                if (acomment.Kind == AnalyzeCommentKind.EngineList)
                    continue;

                if (string.IsNullOrEmpty(acomment.Moves))
                    continue;
                // 「予想手」エンジンの情報
                string move = Kifu.GetFirstMove(acomment.Moves);
                PlayerColor turn = Kifu.GetPlayerColor(move);
                MoveDataEx data = new MoveDataEx();
                // A first move by the same side as the current move was predicted in place of that
                // move, so it must be parsed on the position before it. At move number zero there
                // is no earlier position, so the current one is used.
                if (turn == movedata.Turn && movedata.Number != 0)
                {
                    // 現在の局面と同じ手番のとき、一つ前の局面で実行する
                    if (notation.Prev(1))
                    {
                        if (Kifu.ParseMove(move, notation, data))
                        {
                            if (data.MoveType.IsMove())
                            {
                                moveArray.Add(new List<MoveData>() {data});
                                // A missing rank is stored as 0 so that both lists always stay the
                                // same length.
                                RankArray.Add(acomment.Rank ?? 0);
                            }
                        }

                        // Stepping forward again restores the notation for the caller and for the
                        // next comment; it runs even when parsing failed.
                        notation.Next(1);
                    }
                }
                else
                {
                    // 現在の局面の反対の手番のとき
                    if (Kifu.ParseMove(move, notation, data))
                    {
                        if (data.MoveType.IsMove())
                        {
                            moveArray.Add(new List<MoveData>() {data});
                            RankArray.Add(acomment.Rank ?? 0);
                        }
                    }
                }
            }
        }
    }
}
