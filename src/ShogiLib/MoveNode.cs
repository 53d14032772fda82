/*
 * Builds the game record as a tree of moves, each with a list of alternatives and one selected
 * child that forms the current line. AddChild sets the parent links, and ChildCurrent is kept on a
 * child in the list when children are added, removed or copied. The analysis helpers compare a
 * node's Score with its parent's to grade the move and to describe the position.
 */
using System;
using System.Collections.Generic;

namespace ShogiLib
{
    /// <summary>
    /// 棋譜の木の節 (開始局面は指し手なしの根)
    /// </summary>
    public class MoveNode : MoveDataEx
    {
        internal MoveNode()
        {
            Children = new List<MoveNode>();
        }

        /// <summary>
        /// 記録する指し手から作る
        /// </summary>
        internal MoveNode(MoveDataEx moveData) : base(moveData)
        {
            Children = new List<MoveNode>();
        }

        /// <summary>
        /// コピー (親は元と同じ、子は持たない。SNotation.FindMoveNode で元の節を探せる)
        /// </summary>
        public MoveNode(MoveNode node) : this((MoveDataEx)node)
        {
            // The copy keeps the original's parent but has no children and is not added to the
            // parent's list, so it stands apart from the tree.
            Parent = node.Parent;
            Key = node.Key;
            Marker = node.Marker;
            BestMove = node.BestMove;
        }

        public MoveNode Parent { get; internal set; }

        /// <summary>次の手 (分岐。同じ指し手が複数あることもある)</summary>
        public List<MoveNode> Children { get; private set; }

        /// <summary>選択中の次の手</summary>
        public MoveNode ChildCurrent { get; internal set; }

        /// <summary>選択中の次の手からたどる手 (この手は含まない)</summary>
        public IEnumerable<MoveNode> ChildCurrents
        {
            get
            {
                for (MoveNode node = ChildCurrent; node != null; node = node.ChildCurrent)
                {
                    yield return node;
                }
            }
        }

        /// <summary>この手の後の局面のハッシュキー</summary>
        public HashKey Key { get; internal set; }

        /// <summary>マーカー (なければ null)</summary>
        public string Marker { get; set; }

        /// <summary>解析エンジンの候補手との一致</summary>
        public MoveMatche BestMove { get; set; }

        public bool ChangeChildCurrent(int index)
        {
            if (index < 0 || index >= Children.Count)
            {
                return false;
            }
            ChildCurrent = Children[index];
            return true;
        }

        /// <summary>
        /// 分岐 oldIndex を newIndex の位置に移す
        /// </summary>
        public void ChangeChildOrder(int newIndex, int oldIndex)
        {
            // newIndex counts positions in the list after the removal; the selected child is held
            // by reference, so it stays selected.
            MoveNode node = Children[oldIndex];
            Children.RemoveAt(oldIndex);
            Children.Insert(newIndex, node);
        }

        /// <summary>選択中の次の手の番号</summary>
        public int GetChildIndex()
        {
            return GetChildIndex(ChildCurrent);
        }

        /// <summary>
        /// その節(同じオブジェクト)の番号、なければ -1
        /// </summary>
        public int GetChildIndex(MoveNode child)
        {
            return Children.FindIndex(node => ReferenceEquals(node, child));
        }

        /// <summary>
        /// 分岐を以降の手と共に削除する
        /// </summary>
        public void RemoveChild(int index)
        {
            MoveNode node = Children[index];
            Children.RemoveAt(index);
            if (ReferenceEquals(ChildCurrent, node))
            {
                // Removing the selected branch falls back to the first remaining one, or to none
                // when the list becomes empty.
                ChildCurrent = Children.Count != 0 ? Children[0] : null;
            }
        }

        /// <summary>
        /// 子を最後に加える (選択中の手がなければ選択する)
        /// </summary>
        internal void AddChild(MoveNode node, bool first = false)
        {
            node.Parent = this;
            // Only a child added while nothing is selected becomes current; later ones, even with
            // first set, leave the selection alone.
            Children.Insert(first ? 0 : Children.Count, node);
            if (ChildCurrent == null)
            {
                ChildCurrent = node;
            }
        }

        /// <summary>
        /// 以降の木のコピー
        /// </summary>
        internal MoveNode CopyTree()
        {
            MoveNode copy = new MoveNode(this);
            foreach (MoveNode child in Children)
            {
                MoveNode c = child.CopyTree();
                copy.AddChild(c);
                // AddChild selects the first copied child, so the selection is moved to the copy
                // of the child that was current.
                if (ReferenceEquals(child, ChildCurrent))
                {
                    copy.ChildCurrent = c;
                }
            }
            return copy;
        }

        /// <summary>
        /// 同じ棋譜の節か (コピーとも比較できる: 手数・局面・指し手が同じ)
        /// </summary>
        public bool IsEqual(MoveData moveData)
        {
            MoveNode node = moveData as MoveNode;
            if (node == null)
            {
                return moveData != null && Equals(moveData);
            }
            // A node matches a copy of itself when move number, position key and move all agree.
            return Number == node.Number && Key.Equals(node.Key) && Equals(node);
        }

        /// <summary>
        /// この手による評価値の変化 (指した側から見た値。評価値がなければ 0)
        /// </summary>
        public int GetMoveValuel(MoveNode parent)
        {
            if (parent == null || !HasScore || !parent.HasScore)
            {
                return 0;
            }
            // Scores are from Black's side, so the sign flips for a White move; e.g. parent 100
            // and a Black move scoring 50 gives -50.
            return Turn == PlayerColor.Black ? Score - parent.Score : parent.Score - Score;
        }

        /// <summary>
        /// 評価値の変化による指し手の評価 (最善手と一致、200 以上損で疑問手、500 以上損で悪手)
        /// </summary>
        public MoveEval GetMoveEval(MoveNode parent)
        {
            if (BestMove == MoveMatche.Best)
            {
                return MoveEval.Best;
            }
            int value = GetMoveValuel(parent);
            // Example: a loss of 250 gives Bad, a loss of exactly 500 gives Blunder, and a match
            // with the best move wins over both.
            return value <= -500 ? MoveEval.Blunder : value <= -200 ? MoveEval.Bad : MoveEval.None;
        }

        public string GetEvalMoveString(MoveNode prev)
        {
            switch (GetMoveEval(prev))
            {
                case MoveEval.Best:
                    return "最善手";
                case MoveEval.Bad:
                    return "疑問手";
                case MoveEval.Blunder:
                    return "悪手";
            }
            return string.Empty;
        }

        /// <summary>
        /// 評価値による形勢 (互角・有利・優勢・勝勢)
        /// </summary>
        public string GetStateString()
        {
            if (!HasScore)
            {
                return string.Empty;
            }
            int value = Math.Abs(Score);
            if (value < 300)
            {
                return "互角";
            }
            // Example: Score -900 gives 後手優勢; 300 to 799 is 有利, 800 to 1999 優勢, and 2000 or more
            // 勝勢.
            return (Score > 0 ? "先手" : "後手") + (value < 800 ? "有利" : value < 2000 ? "優勢" : "勝勢");
        }
    }
}
