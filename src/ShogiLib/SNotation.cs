/*
 * Keeps a game record as a tree of MoveNode objects rooted at the starting position, with a cursor
 * (current) and a live Position kept in step with it. Next and Prev move the cursor along
 * ChildCurrent and Parent links and apply or undo each move on Position, so Position matches the
 * path from root to current as long as changes go through these methods. Editing methods add,
 * merge, remove or prune nodes and then re-seat the cursor, often by replaying from
 * InitialPosition through ChangeCurrent(MoveNode). Each node's ChildCurrent marks the selected
 * line, which MoveNodes, Count and Result follow to its end.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ShogiLib
{
    /// <summary>
    /// 棋譜 (開始局面と指し手の木、現在の手と局面、ヘッダ情報)
    /// </summary>
    public class SNotation
    {
        /// <summary>
        /// Root stands for the starting position itself; many methods treat Parent == null as the
        /// test for reaching it.
        /// </summary>
        private MoveNode root;
        /// <summary>
        /// Cursor into the tree; Position must equal InitialPosition with every move on the path
        /// from root to here applied.
        /// </summary>
        private MoveNode current;

        /// <summary>
        /// 平手の初期局面の空の棋譜
        /// </summary>
        public SNotation()
        {
            Init();
        }

        /// <summary>
        /// 深いコピー
        /// </summary>
        public SNotation(SNotation notation)
        {
            InitialPosition = (SPosition)notation.InitialPosition.Clone();
            // Cloned rather than rebuilt, so it already matches the copied cursor without
            // replaying moves.
            Position = (SPosition)notation.Position.Clone();
            // CopyTree gives a parallel tree, so the cursor is found again by taking the child at
            // the same index at each level of the source path; a source cursor reached via child 0
            // then child 2 maps to Children[0].Children[2] in the copy.
            root = notation.root.CopyTree();
            current = root;
            foreach (MoveNode node in PathTo(notation.current))
            {
                current = current.Children[node.Parent.GetChildIndex(node)];
            }
            KifuInfos = new Dictionary<string, string>(notation.KifuInfos);
            EngineNames = new List<string>(notation.EngineNames);
            BlackName = notation.BlackName;
            WhiteName = notation.WhiteName;
            Handicap = notation.Handicap;
            IsOutputInitialPosition = notation.IsOutputInitialPosition;
            WebLoad = notation.WebLoad;
        }

        /// <summary>現在の局面 (編集はこのオブジェクトに直接行う)</summary>
        public SPosition Position { get; private set; }

        /// <summary>開始局面</summary>
        public SPosition InitialPosition { get; private set; }

        public MoveNode MoveCurrent
        {
            get { return current; }
        }

        /// <summary>現在の手の親 (開始局面では null)</summary>
        public MoveNode MovePrev
        {
            get { return current.Parent; }
        }

        /// <summary>開始局面の節</summary>
        public MoveNode MoveFirst
        {
            get { return root; }
        }

        /// <summary>開始局面から現在の手順の最後まで (番号 = 手数)</summary>
        public IEnumerable<MoveNode> MoveNodes
        {
            // Root first, then the selected children in order. The last element is the end of the
            // selected line, not the cursor, which is why Count and Result can look past a cursor
            // that sits earlier.
            get { return new[] { root }.Concat(root.ChildCurrents); }
        }

        public Dictionary<string, string> KifuInfos { get; private set; }

        /// <summary>棋譜に登録したエンジン名 (番号 = MoveDataEx.SetEngineEval の engineNo)</summary>
        public List<string> EngineNames { get; private set; }

        public string BlackName { get; set; }

        public string WhiteName { get; set; }

        public Handicap Handicap { get; private set; }

        /// <summary>開始局面が手合割の局面でないので局面を出力する</summary>
        public bool IsOutputInitialPosition { get; private set; }

        /// <summary>Web から読み込んだときの手数</summary>
        public int WebLoad { get; set; }

        /// <summary>現在の手順の手数</summary>
        public int Count
        {
            get { return MoveNodes.Last().Number; }
        }

        /// <summary>現在の手順の最後の結果 (なければ NONE)</summary>
        public MoveType Result
        {
            get
            {
                MoveType moveType = MoveNodes.Last().MoveType;
                // Only a result-type last node counts; a line that ends in an ordinary move gives
                // NONE.
                return moveType.IsResult() ? moveType : MoveType.NONE;
            }
        }

        /// <summary>
        /// 平手の初期局面にする (指し手・ヘッダ・対局者名も消す)
        /// </summary>
        public void Init()
        {
            // Reset builds the new tree and positions; the header containers are replaced with new
            // objects rather than cleared.
            Reset(new SPosition());
            KifuInfos = new Dictionary<string, string>();
            EngineNames = new List<string>();
            BlackName = string.Empty;
            WhiteName = string.Empty;
            Handicap = Handicap.HIRATE;
            IsOutputInitialPosition = false;
            WebLoad = 0;
        }

        /// <summary>
        /// 現在の局面を開始局面とし、指し手のない棋譜にする (局面編集用)
        /// </summary>
        public void InitEdit()
        {
            // Reset modifies the object it receives (clears its last move) and keeps it as
            // InitialPosition, so a clone is passed; the same applies to SetInitialPosition.
            Reset((SPosition)Position.Clone());
        }

        /// <summary>
        /// 開始局面にする (指し手は消す)
        /// </summary>
        public void SetInitialPosition(SPosition position)
        {
            Reset((SPosition)position.Clone());
        }

        /// <summary>
        /// 手合割の開始局面にする (指し手は消す)
        /// </summary>
        public void SetHandicap(Handicap handicap)
        {
            SPosition position = new SPosition();
            position.Init(handicap);
            Reset(position);
            // Set after Reset because Reset does not touch them; unlike Init, headers and names
            // are kept.
            Handicap = handicap;
            IsOutputInitialPosition = false;
        }

        /// <summary>
        /// 開始局面から手合割を決める (どの手合割でもなければ局面を出力する)
        /// </summary>
        public void DecisionHandicap()
        {
            // Builds each starting position from HIRATE up to, but not including, OTHER and
            // compares hash keys with InitialPosition; the first match wins, and values at or
            // after OTHER are never tried.
            for (Handicap handicap = Handicap.HIRATE; handicap < Handicap.OTHER; handicap++)
            {
                SPosition position = new SPosition();
                position.Init(handicap);
                if (position.HashKey.Equals(InitialPosition.HashKey))
                {
                    Handicap = handicap;
                    IsOutputInitialPosition = false;
                    return;
                }
            }
            // No handicap matched, so the starting position has to be written out explicitly.
            Handicap = Handicap.OTHER;
            IsOutputInitialPosition = true;
        }

        /// <summary>
        /// 局面の編集の後、開始局面(開始局面で編集したとき)と各手のハッシュキーを作り直す
        /// </summary>
        public void InitHashKey()
        {
            // Edits made at the root become the new starting position; edits elsewhere leave
            // InitialPosition as it was.
            if (current == root)
            {
                InitialPosition = (SPosition)Position.Clone();
            }
            // Works on a clone so InitialPosition is not changed by the walk.
            SetKey(root, (SPosition)InitialPosition.Clone());
        }

        /// <summary>
        /// Depth-first walk over one shared position: each move is applied, its subtree keyed, then
        /// undone with the parent as the restored last move, so the next sibling starts from the
        /// same board. Non-move nodes such as results get the key of their parent's position.
        /// </summary>
        private void SetKey(MoveNode node, SPosition position)
        {
            node.Key = position.HashKey;
            foreach (MoveNode child in node.Children)
            {
                if (child.MoveType.IsMove())
                {
                    position.Move(child);
                    SetKey(child, position);
                    position.UnMove(child, node);
                }
                else
                {
                    SetKey(child, position);
                }
            }
        }

        /// <summary>
        /// Discards the whole tree: the given object becomes InitialPosition, Position gets its own
        /// copy, and a fresh root keyed to that position becomes the cursor.
        /// </summary>
        private void Reset(SPosition position)
        {
            position.UnMove(new MoveData(), null);  // 直前の指し手を空にする
            InitialPosition = position;
            Position = (SPosition)position.Clone();
            root = new MoveNode();
            root.Key = position.HashKey;
            current = root;
        }

        /// <summary>
        /// 選択中の手順を n 手進める (進めなかったら false)
        /// </summary>
        public bool Next(int n)
        {
            // Follows ChildCurrent up to n times and stops early at the end of the selected line.
            // Only move-type nodes change the board, so stepping onto a result node moves just the
            // cursor. With 3 moves left and n = 5 it advances 3 and returns true; already at the
            // end it returns false.
            int i = 0;
            for (; i < n && current.ChildCurrent != null; i++)
            {
                current = current.ChildCurrent;
                if (current.MoveType.IsMove())
                {
                    Position.Move(current);
                }
            }
            return i != 0;
        }

        /// <summary>
        /// n 手戻る (選択中の手はそのまま。戻れなかったら false)
        /// </summary>
        public bool Prev(int n)
        {
            // Undoes each move with the parent as the new last move and leaves ChildCurrent links
            // alone, so a later Next goes back down the same line; it stops at the root.
            int i = 0;
            for (; i < n && current.Parent != null; i++)
            {
                if (current.MoveType.IsMove())
                {
                    Position.UnMove(current, current.Parent);
                }
                current = current.Parent;
            }
            return i != 0;
        }

        public void First()
        {
            // int.MaxValue only means "until the loop's own stop condition"; Last does the same
            // forward.
            Prev(int.MaxValue);
        }

        public void Last()
        {
            Next(int.MaxValue);
        }

        public void Jump(int number)
        {
            ChangeCurrent(number);
        }

        /// <summary>
        /// 現在の手順の number 手目にする (範囲外は最初・最後。変わったら true)
        /// </summary>
        public bool ChangeCurrent(int number)
        {
            // Clamps to 0..Count and moves by the difference. Cursor at 5, Count 8, number 12:
            // number becomes 8, diff is 3, and Next(3) runs.
            number = Math.Max(0, Math.Min(number, Count));
            int diff = number - current.Number;
            return diff < 0 ? Prev(-diff) : Next(diff);
        }

        /// <summary>
        /// その節を現在の手にし、そこを通る手順を選ぶ (この棋譜の節でなければ false)
        /// </summary>
        public bool ChangeCurrent(MoveNode node)
        {
            if (!InTree(node))
            {
                return false;
            }
            // Replays from a clone of InitialPosition instead of routing from the old cursor;
            // setting ChildCurrent on each ancestor puts the node on the selected line, and
            // Next(1) then follows that link.
            Position = (SPosition)InitialPosition.Clone();
            current = root;
            foreach (MoveNode n in PathTo(node))
            {
                n.Parent.ChildCurrent = n;
                Next(1);
            }
            return true;
        }

        /// <summary>
        /// この棋譜の木にある節か (コピーや削除した節は偽)
        /// </summary>
        private bool InTree(MoveNode node)
        {
            // Checks at each level that the node is still listed among its parent's children, so a
            // detached node fails even if it keeps its Parent link; it passes only if the walk
            // ends at this record's root.
            for (; node != null && node.Parent != null; node = node.Parent)
            {
                if (node.Parent.GetChildIndex(node) < 0)
                {
                    return false;
                }
            }
            return node == root;
        }

        /// <summary>
        /// 根の子からその節までの手順
        /// </summary>
        private static List<MoveNode> PathTo(MoveNode node)
        {
            // Inserting at the front yields root's child first and node last; the list is empty
            // for the root itself.
            List<MoveNode> path = new List<MoveNode>();
            for (; node.Parent != null; node = node.Parent)
            {
                path.Insert(0, node);
            }
            return path;
        }

        /// <summary>
        /// 現在の手を同じ局面からの index 番目の分岐に替える
        /// </summary>
        public bool ChangeChildCurrent(int index)
        {
            MoveNode parent = current.Parent;
            // Fails at the root or for an index outside the parent's children.
            if (parent == null || index < 0 || index >= parent.Children.Count)
            {
                return false;
            }
            // Steps back to the parent, switches its selected child, then steps forward so
            // Position reflects the chosen branch.
            Prev(1);
            parent.ChangeChildCurrent(index);
            Next(1);
            return true;
        }

        /// <summary>
        /// 現在の手の後に指し手を追加して(同じ手があれば MERGE で)その手に進む
        /// </summary>
        public MoveNode AddMove(MoveDataEx moveData)
        {
            // MERGE reuses an equal existing child, and true moves the cursor onto the move.
            return AddMove(moveData, MoveAddMode.MERGE, true);
        }

        /// <summary>
        /// 現在の手の後に指し手を追加する (追加の方法は MoveAddMode)。
        /// 記録する手には駒・取った駒・取の印・同の印・手数・局面のキーを入れる。
        /// changeCurrent が true ならその手に進み、false なら選択だけして現在の手は変えない
        /// </summary>
        /// <returns>記録した節</returns>
        public MoveNode AddMove(MoveDataEx moveData, MoveAddMode mode, bool changeCurrent)
        {
            // 駒・取った駒・取の印は SPosition.Move が盤面から書き込む
            MoveNode node = new MoveNode(moveData);
            // Set before the merge check; if an equal child is reused, that child's own number is
            // kept.
            node.Number = current.Number + 1;
            // Marks Same when both this move and the previous one are real moves other than pass
            // and land on the same square.
            if (node.MoveType.IsMoveWithoutPass() && Position.MoveLast.MoveType.IsMoveWithoutPass() && node.ToSquare == Position.MoveLast.ToSquare)
            {
                node.MoveType |= MoveType.Same;
            }

            // Only MERGE and ADD_MERGE look for an equal child; other modes always add a new node,
            // INSERT passing true to AddChild.
            MoveNode same = (mode == MoveAddMode.MERGE || mode == MoveAddMode.ADD_MERGE) ? current.Children.FirstOrDefault(c => c.Equals(node)) : null;
            if (same == null)
            {
                current.AddChild(node, mode == MoveAddMode.INSERT);
            }
            else if (mode == MoveAddMode.ADD_MERGE)
            {
                same.MergeInfo(node);
            }
            // Whichever node is kept becomes the selected child, so Next(1) steps onto it and Move
            // fills its piece and capture data.
            current.ChildCurrent = same ?? node;
            Next(1);
            // Taken after the move is applied, so the key is that of the position after this move.
            current.Key = Position.HashKey;
            // The returned node is the one stepped onto, which is the existing child when one was
            // merged.
            node = current;
            if (!changeCurrent)
            {
                // The child stays selected as ChildCurrent, so the cursor is unchanged but a later
                // Next enters it.
                Prev(1);
            }
            return node;
        }

        /// <summary>
        /// 別の棋譜(この棋譜の局面から始まるもの、なるべく現在の局面)を分岐として加える
        /// </summary>
        public void AddBranch(SNotation notation)
        {
            HashKey key = notation.InitialPosition.HashKey;
            // Uses the cursor if it already has the other record's starting key, otherwise the
            // first node with that key, searching the selected line first; nothing is added if
            // none matches.
            MoveNode node = current.Key.Equals(key) ? current : FindMoveNode(key);
            if (node != null)
            {
                // mark is null, so no node is returned and the cursor is not moved.
                MergeTree(node, notation.root, null);
            }
        }

        /// <summary>
        /// 別の棋譜(同じ開始局面)の木を併合し、その棋譜の現在の手に当たる手を現在の手にする
        /// </summary>
        public void Merge(SNotation notation)
        {
            if (notation != null)
            {
                // Selects the node matching the other record's cursor; when none is found the
                // current cursor is replayed instead.
                ChangeCurrent(MergeTree(root, notation.root, notation.current) ?? current);
            }
        }

        /// <summary>
        /// src の子以降をコピーして dst の下に併合する (同じ手は一つにする)。mark に当たる節を返す
        /// </summary>
        private static MoveNode MergeTree(MoveNode dst, MoveNode src, MoveNode mark)
        {
            // Each src child is matched to an equal dst child or copied into a new node numbered
            // from dst, and the recursion continues into it so deeper moves merge as well. src is
            // not modified. A non-null result from a later child overwrites an earlier one.
            MoveNode found = src == mark ? dst : null;
            foreach (MoveNode child in src.Children)
            {
                MoveNode node = dst.Children.FirstOrDefault(c => c.Equals(child));
                if (node == null)
                {
                    node = new MoveNode(child);
                    node.Number = dst.Number + 1;
                    dst.AddChild(node);
                }
                found = MergeTree(node, child, mark) ?? found;
            }
            return found;
        }

        /// <summary>
        /// parent の分岐 mergeIndex を同じ手の分岐 keepIndex にまとめる (以降の手も併合する)
        /// </summary>
        public void Merge(MoveNode parent, int keepIndex, int mergeIndex)
        {
            int count = parent.Children.Count;
            // Out-of-range or identical indexes leave the tree unchanged.
            if (keepIndex < 0 || mergeIndex < 0 || keepIndex >= count || mergeIndex >= count || keepIndex == mergeIndex)
            {
                return;
            }
            MoveNode keep = parent.Children[keepIndex];
            MoveNode merge = parent.Children[mergeIndex];
            // Unlinked before folding its subtree into keep, so keep's list never holds both
            // branches during the merge.
            parent.RemoveChild(mergeIndex);
            ChangeCurrent(MoveInto(keep, merge) ?? current);
        }

        /// <summary>
        /// src の子を dst に移す (同じ手は以降を併合する)。現在の手が移った先を返す
        /// </summary>
        private MoveNode MoveInto(MoveNode dst, MoveNode src)
        {
            // Unlike MergeTree this relinks the original child nodes rather than copying them. It
            // returns a node only when the cursor was src or an equal descendant that got folded
            // away; a cursor inside a relinked subtree keeps its node and null is returned.
            MoveNode found = src == current ? dst : null;
            dst.MergeInfo(src);
            foreach (MoveNode child in src.Children)
            {
                MoveNode node = dst.Children.FirstOrDefault(c => c.Equals(child));
                if (node == null)
                {
                    dst.AddChild(child);
                }
                else
                {
                    found = MoveInto(node, child) ?? found;
                }
            }
            return found;
        }

        /// <summary>
        /// その節(同じオブジェクト)を以降の手と共に削除する。現在の手が含まれていたら親に移る
        /// </summary>
        public bool Remove(MoveNode node)
        {
            // The root and nodes not in this tree are refused.
            if (node == root || !InTree(node))
            {
                return false;
            }
            MoveNode parent = node.Parent;
            // If the cursor is the node or below it, it first steps back to the parent so Position
            // never depends on removed moves; cursor at 7, removing move 5 whose parent is 4,
            // steps back 3.
            for (MoveNode n = current; n != null; n = n.Parent)
            {
                if (n == node)
                {
                    Prev(current.Number - parent.Number);
                    break;
                }
            }
            parent.RemoveChild(parent.GetChildIndex(node));
            return true;
        }

        /// <summary>
        /// 開始局面から現在の手までの手順以外(現在の手より後も)を削除する
        /// </summary>
        public void DeleteNotCurrent()
        {
            // Walks from the cursor to the root; each ancestor keeps only its ChildCurrent, the
            // next node on the path when the cursor lies on the selected line, and the cursor
            // keeps no children.
            for (MoveNode node = current; node != null; node = node.Parent)
            {
                MoveNode child = node == current ? null : node.ChildCurrent;
                node.Children.RemoveAll(c => c != child);
            }
            // Cleared explicitly because removing the children does not reset the selection.
            current.ChildCurrent = null;
        }

        /// <summary>
        /// 現在の手から対局・入力を続ける準備。現在の手が結果(中断など)なら、
        /// deleteResult が true のときは削除し、false のときは一手前に戻る。棋譜が変わったら true
        /// </summary>
        public bool Continue(bool deleteResult)
        {
            // Only a result node at the cursor counts; otherwise nothing changes and false is
            // returned.
            if (!current.MoveType.IsResult())
            {
                return false;
            }
            MoveNode node = current;
            // The cursor always steps back; with deleteResult false the result stays as the
            // selected next node.
            Prev(1);
            if (deleteResult)
            {
                current.RemoveChild(current.GetChildIndex(node));
            }
            return true;
        }

        /// <summary>
        /// 待った: 最後の結果と、同じ手番に戻るまでの指し手(通常は相手の手と自分の手)を削除する
        /// </summary>
        public void Matta()
        {
            PlayerColor turn = Position.Turn;
            bool moved = false;
            // Removes nodes backwards until at least one real move is gone and the side to move is
            // again the one at the start. Black to move with a result at the end: the result goes
            // (turn unchanged), then White's move (White to move), then Black's move (Black
            // again), and the loop stops; it also stops at the root.
            while (current.Parent != null && (!moved || Position.Turn != turn))
            {
                moved |= current.MoveType.IsMove();
                MoveNode node = current;
                Prev(1);
                current.RemoveChild(current.GetChildIndex(node));
            }
        }

        /// <summary>
        /// 現在の手までのその手番の消費時間の合計
        /// </summary>
        public int TotalTime(PlayerColor color)
        {
            // Sums Time over the path from root's child to the cursor for nodes whose Turn is
            // color; the root is not counted.
            return PathTo(current).Where(n => n.Turn == color).Sum(n => n.Time);
        }

        /// <summary>
        /// 木の全節 (行きがけ順)
        /// </summary>
        private IEnumerable<MoveNode> AllNodes(MoveNode node)
        {
            // Preorder, lazy and recursive; each call walks the tree again.
            yield return node;
            foreach (MoveNode n in node.Children.SelectMany(AllNodes))
            {
                yield return n;
            }
        }

        /// <summary>
        /// 現在の手より後(fromTop なら最初から)で、コメントに text を含む手を現在の手にする
        /// </summary>
        public bool SearchNext(string text, bool fromTop)
        {
            List<MoveNode> nodes = AllNodes(root).ToList();
            // Preorder position of the cursor plus one; fromTop starts at the root.
            int start = fromTop ? 0 : nodes.FindIndex(n => n == current) + 1;
            return Search(nodes.Skip(start), text);
        }

        /// <summary>
        /// 現在の手より前で、コメントに text を含む手を現在の手にする
        /// </summary>
        public bool SearchPrev(string text)
        {
            List<MoveNode> nodes = AllNodes(root).ToList();
            // Nodes before the cursor in preorder, nearest first; this includes ancestors and
            // earlier sibling branches, not only earlier moves on the line.
            return Search(nodes.Take(nodes.FindIndex(n => n == current)).Reverse(), text);
        }

        private bool Search(IEnumerable<MoveNode> nodes, string text)
        {
            // The first node with a comment line containing text (string.Contains is ordinal and
            // case-sensitive) becomes the cursor.
            MoveNode node = nodes.FirstOrDefault(n => n.CommentList.Any(c => c.Contains(text)));
            return node != null && ChangeCurrent(node);
        }

        /// <summary>
        /// コピーや別の棋譜の節に当たるこの棋譜の節 (手数・局面・指し手が同じ。現在の手順を優先)。なければ null
        /// </summary>
        public MoveNode FindMoveNode(MoveNode node)
        {
            // The selected line is searched before the whole tree so its nodes win; they appear
            // twice, but FirstOrDefault stops at the first match.
            return MoveNodes.Concat(AllNodes(root)).FirstOrDefault(n => n.IsEqual(node));
        }

        /// <summary>
        /// その局面になる節 (現在の手順を優先)。なければ null
        /// </summary>
        public MoveNode FindMoveNode(HashKey key)
        {
            return MoveNodes.Concat(AllNodes(root)).FirstOrDefault(n => n.Key.Equals(key));
        }
    }
}
