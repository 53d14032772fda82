/*
 * Keeps the latest engine thinking info, together with the position key and last move it belongs
 * to, plus the best lines from other engines keyed by number, and turns them into one move list
 * per line. Every change through UpdateInfo, ExtAdd, ExtDel or Clear rebuilds MoveArray in place
 * from scratch, so a caller holding that list sees the new contents.
 */
using System.Collections.Generic;
using ShogiLib;

namespace ShogiGUI
{
    /// <summary>
    /// 予想手情報 (エンジンの読み筋から盤に描く矢印)。
    /// MoveArray[i] は順位 i+1 の読み筋 (少なくとも3つ、順位4,5は読み筋があるときだけ)、その後に ExtAdd したエンジンの最善の読み筋
    /// </summary>
    public class HintInfo
    {
        private const int MinRank = 3;
        private const int MaxRank = 5;

        private HashKey hashKey;
        private MoveData moveCurrent;
        private ThinkInfo info;
        /// <summary>
        /// SortedList keeps the extra engines in ascending number, which fixes their order in
        /// MoveArray. Adding the same number again replaces its info.
        /// </summary>
        private readonly SortedList<int, ThinkInfo> extInfo = new SortedList<int, ThinkInfo>();
        private readonly List<List<MoveData>> moveArray = new List<List<MoveData>>();

        /// <summary>
        /// 読み筋の局面の直前の指し手 (Clear 後は null)
        /// </summary>
        public MoveData MoveCurrent
        {
            get { return moveCurrent; }
        }

        public List<List<MoveData>> MoveArray
        {
            get { return moveArray; }
        }

        public void Clear()
        {
            // Leaves extInfo untouched, so the extra engines' lines survive a Clear.
            moveCurrent = null;
            info = null;
            Update();
        }

        /// <summary>
        /// 同一の局面か調べる
        /// </summary>
        public bool IsEqual(HashKey key, MoveData movedata)
        {
            return hashKey.Equals(key) && moveCurrent.Equals(movedata);
        }

        /// <summary>
        /// 思考情報から予想手を作り直す
        /// </summary>
        public void UpdateInfo(ThinkInfo info, SPosition pos, MoveData moveLast)
        {
            this.info = info;
            hashKey = pos.HashKey;
            moveCurrent = moveLast;
            Update();
        }

        /// <summary>
        /// 別のエンジン(番号 no)の読み筋を加える
        /// </summary>
        public void ExtAdd(int no, ThinkInfo info)
        {
            extInfo[no] = info;
            Update();
        }

        public void ExtDel(int no)
        {
            extInfo.Remove(no);
            Update();
        }

        private void Update()
        {
            moveArray.Clear();
            for (int rank = 1; info != null && rank <= MaxRank; rank++)
            {
                List<MoveData> moves = Moves(info, rank);
                // Ranks 1 to 3 are kept even when empty. An empty rank 4 is dropped, so a
                // non-empty rank 5 then moves up to index 3.
                if (rank <= MinRank || moves.Count != 0)
                {
                    moveArray.Add(moves);
                }
            }
            foreach (ThinkInfo ext in extInfo.Values)
            {
                moveArray.Add(Moves(ext, 1));
            }
            // With no main info and one extra engine, this gives [extra line, empty, empty], so
            // the extra line sits at index 0.
            while (moveArray.Count < MinRank)
            {
                moveArray.Add(new List<MoveData>());
            }
        }

        private static List<MoveData> Moves(ThinkInfo info, int rank)
        {
            ThinkInfoItem item = info.GetThinkInfoItem(rank);
            // Each call builds a new list, so MoveArray entries never share the ThinkInfoItem's
            // own list.
            return item?.MoveDataList == null ? new List<MoveData>() : new List<MoveData>(item.MoveDataList);
        }
    }
}
