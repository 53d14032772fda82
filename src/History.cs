/*
 * Records, after each move, the position key and whether the side to move is in check, and answers
 * repetition questions from those two parallel lists. Init rebuilds them by replaying the
 * notation's moves from the initial position to the current node; Add appends one entry per move
 * during play. Repetition means the last key appears four times; the check variants then test
 * every other entry after the first of those four.
 */
using System.Collections.Generic;
using ShogiLib;

namespace ShogiGUI
{
    /// <summary>
    /// 対局中の局面の履歴 (千日手・連続王手の千日手の判定)。
    /// 各手の後の局面のキーと、そのとき手番側に王手がかかっているか(指した側が王手をかけたか)を記録する
    /// </summary>
    public class History
    {
        private readonly List<HashKey> keys = new List<HashKey>();
        private readonly List<bool> checks = new List<bool>();

        public void Clear()
        {
            keys.Clear();
            checks.Clear();
        }

        /// <summary>
        /// 棋譜の開始局面から現在の手までで作り直す
        /// </summary>
        public void Init(SNotation notation)
        {
            Clear();
            var path = new List<MoveNode>();
            // Climbs parents and inserts at the front, so path runs from the first move to the
            // current one; the parentless root node is skipped.
            for (MoveNode node = notation.MoveCurrent; node.Parent != null; node = node.Parent)
            {
                path.Insert(0, node);
            }
            SPosition pos = (SPosition)notation.InitialPosition.Clone();
            foreach (MoveNode node in path)
            {
                // Nodes that are not moves add no entry, so indices count real moves only.
                if (node.MoveType.IsMove())
                {
                    pos.Move(node);
                    Add(pos.HashKey, MoveCheck.IsCheck(pos));
                }
            }
        }

        public void Add(HashKey key, bool isCheck)
        {
            keys.Add(key);
            checks.Add(isCheck);
        }

        /// <summary>
        /// 最後の局面が4回目なら千日手
        /// </summary>
        public bool IsRepetition()
        {
            return FirstOfFour() >= 0;
        }

        /// <summary>
        /// 千日手で、今の手番側がその間ずっと王手をかけていた (手番側の反則負け)
        /// </summary>
        public bool IsRepetitionCheck()
        {
            return CheckedThroughout(1);
        }

        /// <summary>
        /// 千日手で、今指した側がその間ずっと王手をかけていた (手番側の反則勝ち)
        /// </summary>
        public bool IsRepetitionCheckOpp()
        {
            return CheckedThroughout(0);
        }

        private bool CheckedThroughout(int offset)
        {
            int first = FirstOfFour();
            if (first < 0)
            {
                return false;
            }
            // With 13 entries and first = 0, offset 0 checks indices 12, 10, ..., 2 (the last
            // mover's moves), and offset 1 checks 11, 9, ..., 1.
            for (int i = keys.Count - 1 - offset; i > first; i -= 2)
            {
                if (!checks[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 最後の局面と同じ局面の、最後から数えて4回目の位置 (4回に満たなければ -1)
        /// </summary>
        private int FirstOfFour()
        {
            int count = 0;
            for (int i = keys.Count - 1; i >= 0; i--)
            {
                // The last key matches itself, so it is counted as the first of the four.
                if (keys[i].Equals(keys[keys.Count - 1]) && ++count == 4)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
