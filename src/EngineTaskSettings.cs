/*
 * Plain settings holders for engine tasks: considering, game analysis, the kibitzer window,
 * checkmate search, hints, and each engine of a multi-engine consider. They expose public fields
 * with defaults. The GetTime methods turn the Infinite flag into a time: ConsiderSettings returns
 * null for no limit, while KibitzerSettings and CheckmateSettings return the shared
 * InfiniteTime.Seconds.
 */
namespace ShogiGUI
{
    /// <summary>
    /// 検討の設定
    /// </summary>
    public class ConsiderSettings
    {
        public int EngineNo;
        public string EngineName = string.Empty;
        public bool BranchFirst;
        public bool CommentInsert;
        /// <summary>
        /// True by default, so GetTime returns null until a limit is switched on.
        /// </summary>
        public bool Infinite = true;
        public bool UseTime;
        public bool UseNodes;
        public bool UseDepth;
        /// <summary>思考時間 [秒]</summary>
        public int Time = 10;
        /// <summary>
        /// long so node limits above int range fit; the default is one million.
        /// </summary>
        public long Nodes = 1000000;
        public int Depth = 10;
        /// <summary>候補手の数 (11 はエンジンの最大値)</summary>
        public int MultiPv = 1;
        public bool OwnBook;

        /// <summary>
        /// 思考時間 [秒]。無制限なら null
        /// </summary>
        public int? GetTime()
        {
            // Example: Infinite false and Time 10 gives 10; Infinite true gives null whatever Time
            // holds.
            return Infinite ? (int?)null : Time;
        }
    }

    /// <summary>
    /// 棋譜解析の設定
    /// </summary>
    public class AnalyzerSettings
    {
        public int EngineNo;
        public bool CommentInsert = true;
        public bool Continous;
        public bool CurrentPosition;
        public bool MatchRate = true;
        public bool Reverse;
        public bool SelectedMoves;
        public bool SubFolder;
        /// <summary>
        /// Analysis is limited by time by default, at Time = 3 seconds per move.
        /// </summary>
        public bool UseTime = true;
        public bool UseNodes;
        public bool UseDepth;
        public int StartPosition;
        public int EndPosition;
        /// <summary>1手あたりの思考時間 [秒]</summary>
        public int Time = 3;
        public long Nodes = 1000000;
        public int Depth = 10;
        public int MultiPV = 1;
        public string FolderName = string.Empty;
    }

    /// <summary>
    /// 詰み探索の時間が無制限のときに渡す時間 [秒] (ミリ秒にしても int に収まる)
    /// </summary>
    internal static class InfiniteTime
    {
        /// <summary>
        /// 2,000,000 s is 2,000,000,000 ms, just under int.MaxValue (2,147,483,647), so a
        /// millisecond conversion does not overflow.
        /// </summary>
        public const int Seconds = 2000000;
    }

    /// <summary>
    /// 検討ウィンドウ (Kibitzer) の設定
    /// </summary>
    public class KibitzerSettings
    {
        public int EngineNo;
        /// <summary>思考時間 [秒]</summary>
        public int Time = 10;
        /// <summary>
        /// True by default, so GetTime returns 2,000,000 until switched off.
        /// </summary>
        public bool Infinite = true;
        public bool AutoAnalyze;
        public bool Mate;

        /// <summary>
        /// 思考時間 [秒]。無制限なら十分に長い時間
        /// </summary>
        public int GetTime()
        {
            // Example: Infinite false and Time 10 gives 10.
            return Infinite ? InfiniteTime.Seconds : Time;
        }
    }

    /// <summary>
    /// 詰み探索の設定
    /// </summary>
    public class CheckmateSettings
    {
        public int EngineNo;
        public string EngineName = string.Empty;
        /// <summary>探索時間 [秒]</summary>
        public int Time = 30;
        /// <summary>
        /// False by default, so checkmate search uses the 30 s above.
        /// </summary>
        public bool Infinite;
        public bool CommentInsert;

        /// <summary>
        /// 探索時間 [秒]。無制限なら十分に長い時間
        /// </summary>
        public int GetTime()
        {
            return Infinite ? InfiniteTime.Seconds : Time;
        }
    }

    /// <summary>
    /// ヒントの設定
    /// </summary>
    public class HintSettings
    {
        public int EngineNo;
        /// <summary>思考時間 [秒]</summary>
        public int Time = 5;
    }

    /// <summary>
    /// 複数エンジン検討の1エンジン分の設定
    /// </summary>
    public class ConsiderEngineSettings
    {
        public int EngineNo;
        public string EngineName = string.Empty;
        /// <summary>
        /// A new entry takes part in considering unless switched off.
        /// </summary>
        public bool Enable = true;
        public bool OwnBook;
        public bool Mate;
        public int MultiPv = 1;
    }
}
