/*
 * Uses the engine player for analysis rather than play. The constructor also subscribes to the
 * engine's mate results, and InitAsync starts the engine through the engine thread, so completion
 * arrives as a Connect engine event instead of a return value. Analyze, Hint, Mate and ThreatMate
 * each start a new transaction, set the color to the side being searched and send a position with
 * go options. Results come back through the inherited best-move and info events or through
 * CheckMateReceived. The threatmate flag, set only by ThreatMate, sends the next matching mate
 * result to ThreatMateReceived instead.
 */
namespace ShogiGUI
{
    using System;
    using System.Windows.Forms;
    using ShogiLib;

    /// <summary>
    /// USIエンジンによる検討・詰み探索クラス
    /// </summary>
    public class AnalyzerUSIEngine : PlayerUSIEngine
    {

        /// <summary>[イベント]「詰み」の情報</summary>
        public event USIEngineCheckMateRecievedEventHandler CheckMateReceived;

        /// <summary> TRUEならば「自玉詰み」を求める </summary>
        private bool threatmate;

        /// <summary>[イベント]「自玉詰み」の情報</summary>
        public event USIEngineCheckMateRecievedEventHandler ThreatMateReceived;

        /// <summary>
        /// [public] コンストラクタ
        /// </summary>
        /// <param name="info">対局者情報</param>
        ///《注意》コンストラクタの中ではプロセスの起動をしない（遅くなるため、また、複数個のインスタンスを生成するため）。
        public AnalyzerUSIEngine(EngineInfo info) : base(PlayerColor.Black, info)
        {
            this.usiEngine.CheckMateRecievedEvent += new USIEngineCheckMateRecievedEventHandler(this.usiEngine_CheckMateReceived);
        }

        /// <summary>
        /// インスタンスに関連づけられるUSIエンジンをプロセスとして起動し、初期化する。（非同期）
        ///「EngineCommand.Connect」の EngineEvent が発生したらコネクト終了である。
        /// </summary>
        public void InitAsync()
        {
            String path = this.engineInfo.Path;
            if (!System.IO.Path.IsPathRooted(path)) {
                path = System.IO.Path.GetDirectoryName(Application.ExecutablePath) + System.IO.Path.DirectorySeparatorChar + this.engineInfo.Path;
            }
            // As in Init, this is set before connecting so that End will quit the engine thread.
            this.initialized = true;
            this.engineThread.Connect(path, !Settings.AppSettings.DispWindow, Settings.AppSettings.LowPriority, this.engineInfo);
        }

        /// <summary>
        /// 詰み探索または形勢判断する
        /// </summary>
        /// <param name="notation">棋譜</param>
        /// <param name="timeSetting">持ち時間</param>
        public void Analyze(SNotation notation, AnalyzerTimeSetting timeSetting)
        {
            // Raised first so anything the previous search still sends is ignored; unlike Mate, no
            // Stop is sent to a running search here.
            ++this.transactionNo;
            if (this.think) {
                this.think = false;
            }
            this.ponder = null;
            // Follows the side to move, so the best move and ponder move are built with the right
            // colors.
            this.playerColor = notation.Position.Turn;
            // Time is given in seconds and sent as milliseconds; Nodes and Depth are passed as
            // given.
            USIEngineGoOption goOption = new USIEngineGoOption(timeSetting.Time * 1000, timeSetting.Nodes, timeSetting.Depth);
            // With SendAllMoves the whole game is sent as a start position plus moves; otherwise
            // only the current position is sent, numbered one past the current move, e.g. at move
            // 30 it is sent as 31.
            if (Settings.AppSettings.SendAllMoves) { // 全ての手順を送る設定であれば
                if (notation.IsOutputInitialPosition || notation.Handicap != Handicap.Even) {
                    goOption.Sfen = Sfen.PositionToString(notation.InitialPosition, 1);
                } else {
                    goOption.Sfen = string.Empty;
                }
                goOption.Moves = Sfen.MovesToString(notation);
            } else {
                goOption.Sfen = Sfen.PositionToString(notation.Position, notation.MoveCurrent.Number + 1);
                goOption.Moves = string.Empty;
            }
            this.startTime = System.DateTime.Now.Ticks;
            this.think = true;
            engineThread.Go(goOption, transactionNo);
        }

        /// <summary>
        /// 詰み探索または形勢判断する
        /// </summary>
        /// <param name="position">局面</param>
        /// <param name="number">手数</param>
        /// <param name="timeSetting">持ち時間</param>
        public void Analyze(SPosition position, int number, AnalyzerTimeSetting timeSetting)
        {
            ++this.transactionNo;
            if (this.think) {
                this.think = false;
            }
            this.ponder = null;
            this.playerColor = position.Turn;
            USIEngineGoOption goOption = new USIEngineGoOption(timeSetting.Time * 1000, timeSetting.Nodes, timeSetting.Depth);
            // The position is numbered one past the given number.
            goOption.Sfen = Sfen.PositionToString(position, number + 1);
            goOption.Moves = string.Empty;
            this.startTime = System.DateTime.Now.Ticks;
            this.think = true;
            engineThread.Go(goOption, transactionNo);
        }

        /// <summary>
        /// 詰み探索する。
        /// </summary>
        /// <param name="position">局面</param>
        /// <param name="time">探索時間を[秒]で指定</param>
        public void Mate(SPosition position, int time)
        {
            ++this.transactionNo;
            if (this.think) {
                this.think = false;
                usiEngine.Stop();
            }
            this.ponder = null;
            this.playerColor = position.Turn;
            this.threatmate = false;
            // A mate-type go with a millisecond time limit; with threatmate false, the result goes
            // to CheckMateReceived.
            USIEngineGoOption goOption = new USIEngineGoOption(USIEngineGoType.MATE, time * 1000);
            // Always numbered 1, unlike the notation overload, which uses the move number.
            goOption.Sfen = Sfen.PositionToString(position, 1);
            goOption.Moves = string.Empty;
            this.startTime = System.DateTime.Now.Ticks;
            this.think = true;
            this.engineThread.Go(goOption, this.transactionNo);
        }

        /// <summary>
        /// 詰み探索する。
        /// </summary>
        /// <param name="time">探索時間を[秒]で指定</param>
        public void Mate(SNotation notation, int time)
        {
            ++this.transactionNo;
            if (this.think) {
                this.think = false;
                this.usiEngine.Stop();
            }
            this.ponder = null;
            this.playerColor = notation.Position.Turn;
            this.threatmate = false;
            USIEngineGoOption goOption = new USIEngineGoOption(USIEngineGoType.MATE, time * 1000);
            goOption.Sfen = Sfen.PositionToString(notation.Position, notation.MoveCurrent.Number + 1);
            goOption.Moves = string.Empty;
            this.startTime = System.DateTime.Now.Ticks;
            this.think = true;
            this.engineThread.Go(goOption, this.transactionNo);
        }

        /// <summary>
        /// 自玉の詰み探索する。
        /// </summary>
        /// <param name="position">局面。玉方が攻勢、詰ませられる側が受け方。自玉を詰ませるには受け方が詰まされて投了すること。</param>
        /// <param name="time">探索時間を[秒]で指定</param>
        public void ThreatMate(SPosition position, int time)
        {
            ++this.transactionNo;
            if (this.think) {
                this.think = false;
                usiEngine.Stop();
            }
            this.ponder = null;
            // Works on a clone with the turn flipped, so the mate search runs for the opponent as
            // if it could move again; a mate found is a threat against the side to move. The flip
            // is applied to the clone, not to position.
            SPosition p1 = (SPosition)position.Clone();
            p1.Turn = p1.Turn.Opp();
            this.playerColor = p1.Turn;
            this.threatmate = true;
            USIEngineGoOption goOption = new USIEngineGoOption(USIEngineGoType.MATE, time * 1000);
            goOption.Sfen = Sfen.PositionToString(p1, 1);
            goOption.Moves = string.Empty;
            this.startTime = System.DateTime.Now.Ticks;
            this.think = true;
            engineThread.Go(goOption, transactionNo);
        }

        /// <summary>
        /// ヒントを観る。
        /// </summary>
        /// <param name="notation">棋譜</param>
        /// <param name="time">思考時間を[秒]で指定</param>
        public void Hint(SNotation notation, int time)
        {
            // Limited by time only; Nodes and Depth are passed as null.
            Analyze(notation, new AnalyzerTimeSetting(time, null, null));
        }

        /// <summary>
        /// 形勢判断（検討）中であるか。
        /// </summary>
        public bool IsAnalyzing()
        {
            // Also true during mate searches, since they set the same flag.
            return this.think;
        }

        /// <summary>
        /// 探索を中止する。
        /// </summary>
        public void Stop()
        {
            // think is cleared before Stop, so late results are dropped by the handlers.
            this.think = false;
            this.stopTime = System.DateTime.Now.Ticks;
            this.usiEngine.Stop();
        }

        /// <summary>[イベント]自玉詰みイベントを呼び出します。</summary> 
        private void OnThreatMateReceived(USIEngineCheckMateRecievedEventArgs e)
        {
            if (this.ThreatMateReceived != null) {
                this.ThreatMateReceived(this, e);
            }
        }

        /// <summary>[イベント]USIエンジンからの詰み情報</summary>
        private void usiEngine_CheckMateReceived(object sender, USIEngineCheckMateRecievedEventArgs e)
        {
            // A mate result counts only for the current transaction while thinking, and clearing
            // think drops any second result. threatmate is reset before raising the event, so the
            // next result goes to CheckMateReceived unless ThreatMate is called again.
            if (this.think && e.TransactionNo == this.transactionNo) {
                this.think = false;
                this.stopTime = System.DateTime.Now.Ticks;
                if (this.threatmate) {
                    this.threatmate = false;
                    OnThreatMateReceived(e);
                } else {
                    if (this.CheckMateReceived != null) {
                        this.CheckMateReceived(this, e);
                    }
                }
            }
        }

    }
}
