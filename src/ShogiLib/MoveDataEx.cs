/*
 * Extends a move with what a game record keeps about it: move number, the playing and analysis
 * evaluations, per-engine evaluations, time, an illegality mark, the printed qualifier and comment
 * lines. Each evaluation has a Has flag that only its setter sets, so a missing value can be told
 * from a real 0. Comment lines starting with '*' share the list but are counted and shown apart.
 */
using System.Collections.Generic;
using System.Linq;

namespace ShogiLib
{
    /// <summary>
    /// 棋譜に記録する情報(手数・評価値・消費時間・コメント)付きの指し手
    /// </summary>
    public class MoveDataEx : MoveData
    {
        private int eval;
        private int score;
        private Dictionary<int, int> engineEvals = new Dictionary<int, int>();

        public MoveDataEx()
        {
            CommentList = new List<string>();
        }

        public MoveDataEx(MoveType moveType) : base(moveType)
        {
            CommentList = new List<string>();
        }

        /// <summary>
        /// コピー (MoveDataEx なら記録情報も、コメントは別のリストに写す)
        /// </summary>
        public MoveDataEx(MoveData moveData) : base(moveData)
        {
            MoveDataEx ex = moveData as MoveDataEx;
            // Comment lines and engine evaluations go into new collections, so the copy and the
            // source can change independently.
            CommentList = ex == null ? new List<string>() : new List<string>(ex.CommentList);
            if (ex != null)
            {
                Number = ex.Number;
                eval = ex.eval;
                HasEval = ex.HasEval;
                score = ex.score;
                HasScore = ex.HasScore;
                engineEvals = new Dictionary<int, int>(ex.engineEvals);
                Time = ex.Time;
                Iregal = ex.Iregal;
                Action = ex.Action;
            }
        }

        /// <summary>手数 (開始局面 = 0)</summary>
        public int Number { get; set; }

        /// <summary>対局エンジンの評価値 (先手から見た値)</summary>
        public int Eval
        {
            get { return eval; }
            set { eval = value; HasEval = true; }
        }

        public bool HasEval { get; private set; }

        /// <summary>解析・検討エンジンによるこの局面の評価値 (先手から見た値)</summary>
        public int Score
        {
            get { return score; }
            set { score = value; HasScore = true; }
        }

        public bool HasScore { get; private set; }

        /// <summary>消費時間</summary>
        public int Time { get; set; }

        /// <summary>反則手 (MoveCheck.IsValid が偽)</summary>
        public bool Iregal { get; set; }

        /// <summary>棋譜表記の動作 (右・左・直・上・寄・引・打)</summary>
        public MoveAction Action { get; set; }

        /// <summary>コメント行 ('*' で始まる行はエンジンの思考情報)</summary>
        public List<string> CommentList { get; private set; }

        public void CommentAdd(string comment)
        {
            CommentList.Add(comment);
        }

        /// <summary>思考情報以外のコメントをつなげた文字列</summary>
        public string Comment
        {
            // Joined with line feeds; empty when every line is thinking info.
            get { return string.Join("\n", CommentList.Where(c => !IsThinkInfo(c))); }
        }

        /// <summary>思考情報以外のコメント行数</summary>
        public int CommentCount
        {
            get { return CommentList.Count(c => !IsThinkInfo(c)); }
        }

        /// <summary>思考情報のコメント行数</summary>
        public int ThinkInfoCount
        {
            get { return CommentList.Count(IsThinkInfo); }
        }

        private static bool IsThinkInfo(string comment)
        {
            return comment.StartsWith("*");
        }

        /// <summary>
        /// 棋譜に登録したエンジン (SNotation.EngineNames の番号) の評価値を設定する
        /// </summary>
        public void SetEngineEval(int engineNo, int value)
        {
            // A later value for the same engine replaces the earlier one.
            engineEvals[engineNo] = value;
        }

        /// <summary>
        /// グラフの系列の評価値 (Current = Score、EngineN = N 番のエンジンの評価値)
        /// </summary>
        public int GetEval(EvalType type)
        {
            int value;
            if (type == EvalType.Current)
            {
                return score;
            }
            // Engine series are numbered from EvalType.Engine0, so the difference is the engine
            // number; a missing entry gives 0, which HasEngineEval tells apart from a stored 0.
            // Current is read from the field and is 0 when no score was set.
            return engineEvals.TryGetValue(type - EvalType.Engine0, out value) ? value : 0;
        }

        public bool HasEngineEval(EvalType type)
        {
            return type == EvalType.Current ? HasScore : engineEvals.ContainsKey(type - EvalType.Engine0);
        }

        /// <summary>
        /// 同じ指し手に追加する手のコメント(まだないもの)・評価値を加える
        /// </summary>
        internal void MergeInfo(MoveDataEx other)
        {
            // ToList fixes the new lines before adding, so two equal new lines in other are both
            // added; lines already present are skipped.
            CommentList.AddRange(other.CommentList.Where(c => !CommentList.Contains(c)).ToList());
            if (other.HasEval)
            {
                // Going through the setters marks the values as present; evaluations missing from
                // other leave this move's values as they are.
                Eval = other.Eval;
            }
            if (other.HasScore)
            {
                Score = other.Score;
            }
            foreach (var pair in other.engineEvals)
            {
                engineEvals[pair.Key] = pair.Value;
            }
        }
    }
}
