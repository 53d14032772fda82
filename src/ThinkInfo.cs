/*
 * Keeps the running search state reported for one position: summary counters (time, nodes, depth,
 * speed, hash), an optional score and thread count, the predicted reply and the move being
 * searched, and a list of per-line results. Init resets all of these, including Enabled,
 * EngineName and threads. Clear resets the search counters but keeps Enabled, EngineName, Hash and
 * threads. GetThinkInfoItem picks one result line by its multi-PV rank, and Comment turns that
 * line plus the mate status into text that starts with an asterisk. A static counter hands out
 * increasing transaction numbers, shared by every instance.
 */
using System.Collections.Generic;

using ShogiLib;
using ShogiGUI.Properties;

namespace ShogiGUI
{
    /// <summary>
    /// 思考情報を表します。
    /// </summary>
    public class ThinkInfo
    {
        public bool Enabled;
        public int EngineNo; // 読み筋をつけたエンジン番号
        public string EngineName;
        public int Time; // 経過思考時間
        public int Nps;
        public int Hash;
        public int Depth; // 完了深さ（マルチPVが1のとき）
        public int SelDepth; // 選択深さ（マルチPVが1のとき）
        /// <summary>
        /// Null means no score has been received; the Eval getter then returns 0, so HasEval is the
        /// only way to tell a missing score from a real 0.
        /// </summary>
        private int? eval;
        public long Nodes;
        public MoveData Ponder;
        public MoveData Search;
        public List<ThinkInfoItem> Items; // 各rankの考察結果
        public ThinkInfoCheckMate CheckMate;
        public int CheckMateNum;
        public SPosition Position;
        public MoveNode MoveNode;
        public GameMode GameMode { get; set; }
        /// <summary>
        /// Shared by every ThinkInfo. NextTransactionNo increments it before returning, so the
        /// first number handed out is 1.
        /// </summary>
        private static int transactionNo = 0;
        private int? threads;

        public ThinkInfo()
        {
            Items = new List<ThinkInfoItem>();
            Init();
        }

        public void Init()
        {
            Enabled = false;
            EngineName = string.Empty;
            Time = 0;
            Nps = 0;
            Hash = 0;
            Nodes = 0;
            Depth = 0;
            SelDepth = -1;
            CheckMate = ThinkInfoCheckMate.NONE;
            CheckMateNum = 0;
            eval = null;
            threads = null;
            Ponder = null;
            Search = null;
            Position = null;
            Items.Clear();
        }

        public void Clear()
        {
            Time = 0;
            Nodes = 0;
            Depth = 0;
            SelDepth = -1;
            Nps = 0;
            CheckMate = ThinkInfoCheckMate.NONE;
            CheckMateNum = 0;
            eval = null;
            Ponder = null;
            Search = null;
            Position = null;
            Items.Clear();
        }

        public int Eval
        {
            get { return eval ?? 0; }
            set { eval = value; }
        }

        public bool HasEval
        {
            get { return eval != null; }
        }

        public int? Threads
        {
            get { return threads; }
            set { threads = value; }
        }

        /// <summary>
        /// 指定マルチPV番号の考察結果を取得する。読み筋のあるものを優先し、該当がないならnull。
        /// </summary>
        public ThinkInfoItem GetThinkInfoItem(int multipv_num)
        {
            // Holds the first matching line that has no moves, returned only if no matching line
            // with a PV is found.
            ThinkInfoItem retv_hold = null;
            foreach (ThinkInfoItem item in Items)
            {
                // A line without a multipv value counts as rank 1. Example: Items [A (multipv 2,
                // with PV), B (no multipv, empty PV), C (no multipv, with PV)] and multipv_num 1:
                // A is skipped, B is held as the fallback, and C is returned.
                int num = 1;
                if (item.HasMultiPv())
                {
                    num = item.MultiPv;
                }

                if (num == multipv_num)
                {
                    if (item.MoveDataList != null && item.MoveDataList.Count != 0)
                    {
                        return item;
                    }

                    if (retv_hold == null)
                    {
                        retv_hold = item;
                    }
                }
            }
            return retv_hold;
        }

        /// <summary>
        /// コメント文字列を返す
        /// </summary>
        public string Comment(string prefix, int num, MoveStyle style, RankStyle rankStyle)
        {
            string ret = "*";
            ThinkInfoItem item = GetThinkInfoItem(num);
            // For rank 1 the method carries on even without a line, so the mate status can still
            // be written; any other rank without a line gives an empty string.
            if (item == null && num != 1)
            {
                return string.Empty;
            }
            if (num == 1)
            {
                ret += prefix;
                if (CheckMate == ThinkInfoCheckMate.MATE)
                {
                    ret += string.Format(" {0}" + Resources.NMovesInCheckMate_Text, CheckMateNum);
                }
                else if (CheckMate == ThinkInfoCheckMate.NOMATE)
                {
                    ret += string.Format(Resources.NoMate_Text);
                }
            }
            // Mate text comes before the line text, so for rank 1 the result reads asterisk,
            // prefix, mate status, then the line's details and moves.
            if (item != null)
            {
                ret += item.ToString(style, rankStyle);
            }
            return ret;
        }

        public static int NextTransactionNo()
        {
            // Pre-increment, so the counter is never handed out as 0.
            return transactionNo += 1;
        }

        public bool HasPV()
        {
            // True as soon as any line has a non-null move list, even an empty one.
            return Items.Find(x => x.MoveDataList != null) != null;
        }

        public void SetPosition(SPosition pos)
        {
            // The clone keeps later moves on the caller's position out of the stored one. Ponder
            // is cleared because the PV code replays Ponder on Position, and a reply from an
            // earlier position would not fit the new one.
            Position = (SPosition)pos.Clone();
            Ponder = null;
        }
    }
}
