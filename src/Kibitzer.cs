/*
 * Drives one analysis engine in consideration mode. It connects, queues or starts a search on a
 * position, and stops it. It also turns the engine's info, mate and best-move callbacks into
 * ThinkInfo and HintInfo updates, each followed by a KibitzerEvent. State goes from Initial to
 * Connecting on Connect, then to Connected or Error when the engine reports its connect result,
 * and to Disconnecting on Disconnect. A Start that comes in while still connecting is held in
 * startFlag and run once the connection succeeds. Changes to the own-book and MultiPV options are
 * flagged and sent just before the next normal analysis.
 */
using System;
using ShogiLib;

namespace ShogiGUI
{
    public class Kibitzer
    {
        internal enum KibitzerState
        {
            Initial,
            Connecting,
            Connected,
            Error,
            Disconnecting
        }

        /// <summary>
        /// Set by the owner, copied into ThinkInfo on Connect, and used by Kibitzers.EngineNoToNo
        /// to find this instance after indexes shift.
        /// </summary>
        private int engineNo;

        // エンジン名
        private string engineName;

        // エンジン初期化情報
        private EngineInfo engineInfo;

        // USIハンドラ
        private AnalyzerUSIEngine analyzer;

        // 思考情報
        private ThinkInfo thinkInfo;

        // 状態
        private KibitzerState state;

        //局面の制作
        private SNotation notation;

        // 思考時間設定
        private AnalyzerTimeSetting timesetting;

        // 詰み探索か
        private bool mate;

        //該当局面をUSIエンジンに送るか
        private bool startFlag;

        /// <summary>
        /// When set, a no-mate result on a position that is not in check starts a threatmate search
        /// instead of being recorded; see analyzer_CheckMateReceived.
        /// </summary>
        private bool threatmate;
        private bool ownbook;
        /// <summary>
        /// These flags mark OwnBook and MultiPv values not yet handed to the engine; Connect and
        /// StartInternal clear them once the values are set or sent.
        /// </summary>
        private bool ownbookChange;
        private bool multipvChange;
        /// <summary>
        /// The time passed to ThreatMate; nothing changes it from 1.
        /// </summary>
        private int tmateTime = 1;
        private int multiPv = 1;

        // 予想手
        private HintInfo hintInfo;


        public ThinkInfo ThinkInfo
        {
            get { return thinkInfo; }
        }

        public HintInfo HintInfo
        {
            get { return hintInfo; }
        }

        /// <summary>
        /// 最後に送られたポジション
        /// IsAnalyzing() == true の間だけ使える
        /// </summary>
        public SPosition Position => notation.Position;

        /// <summary>
        /// 最後に送られたCurrent
        /// IsAnalyzing() == true の間だけ使える
        /// </summary>
        public MoveNode MoveCurrent => notation.MoveCurrent;

        /// <summary>
        /// 最後の思考開始から何ミリ秒たっているか。
        /// IsAnalyzing() == true の間だけ使える
        /// </summary>
        public long AnalyzeTime => analyzer?.GetTime() ?? 0;

        public Kibitzer(int engineNo, string engineName, EngineInfo info)
        {
            this.engineNo = engineNo;
            this.engineName = engineName;
            engineInfo = info;
            thinkInfo = new ThinkInfo();
            hintInfo = new HintInfo();
            notation = new SNotation();
            thinkInfo.Enabled = true;
            thinkInfo.GameMode = GameMode.CONSIDER;

            // These go through the setters, which raise the change flags; Connect clears the flags
            // after writing the values into the engine settings.
            OwnBook = info.GetOwnBook();
            MultiPv = info.GetMultiPV();
        }

        public event EventHandler<KibitzerEventArgs> KibitzerEvent;

        /// <summary>
        /// 自社定跡。送信は接続してから(Connectを呼んでから)
        /// </summary>
        public bool OwnBook
        {
            get => ownbook;
            set
            {
                ownbook = value;
                ownbookChange = true;
            }
        }

        /// <summary>
        /// MultiPVの参照。送信は接続してから(Connectを呼んでから)
        /// </summary>
        public int MultiPv
        {
            get => multiPv;
            set
            {
                multiPv = value;
                multipvChange = true;
            }
        }

        /// <summary>
        /// 詰めろ探索をするか
        /// </summary>
        public bool Threatmate
        {
            get => threatmate;
            set => threatmate = value;
        }

        //-------------------------------------------------------------------
        // プロパティ
        //-------------------------------------------------------------------

        public int EngineNo
        {
            get { return engineNo; }
        }

        // USIハンドラ
        public AnalyzerUSIEngine Analyzer
        {
            get { return analyzer; }
        }

        // エンジンが接続しているか。
        public bool IsConnected()
        {
            return state == KibitzerState.Connected;
        }

        // エンジンが思考中か
        public bool IsAnalyzing()
        {
            // A queued start counts as analyzing, so callers don't treat an engine that is still
            // connecting with a pending search as idle.
            bool analyzing = false;
            if (analyzer != null)
            {
                analyzing = analyzer.IsAnalyzing() || startFlag;
            }

            return analyzing;
        }

        // エンジンに接続する
        public void Connect()
        {
            // Connect acts only from Initial with no engine yet; any other call returns without
            // doing anything.
            if (state != KibitzerState.Initial)
                return;
            if (analyzer != null)
                return;

            thinkInfo.Init();
            hintInfo.Clear();
            thinkInfo.EngineNo = engineNo;
            thinkInfo.EngineName = engineName;
            thinkInfo.Enabled = true;
            thinkInfo.GameMode = GameMode.CONSIDER;

            try
            {
                // An exception thrown before analyzer is assigned leaves analyzer null and state
                // Initial, so a later Connect can try again; the exception still reaches the
                // caller.
                var inst = new AnalyzerUSIEngine(engineInfo);
                inst.InformationReceived +=
                    new USIEngineInformationReceivedEventHandler(analyzer_InformationReceived);
                inst.BestMoveEvent +=
                    new PlayerBestMoveEventHandler(analyzer_BestMove);
                inst.CheckMateReceived +=
                    new USIEngineCheckMateRecievedEventHandler(analyzer_CheckMateReceived);
                inst.EngineEvent +=
                    new EngineThreadEventHandler(analyzer_EngineEvent);
                inst.ThreatMateReceived +=
                    new USIEngineCheckMateRecievedEventHandler(usi_analyzer_ThreatMateReceived);

                thinkInfo.Threads = inst.GetThreads();
                // Both the USI_-prefixed and plain option names are set, so the engine gets the
                // value under either spelling.
                inst.EngineInfo.SetValue("USI_OwnBook", OwnBook);
                inst.EngineInfo.SetValue("OwnBook", OwnBook);
                inst.EngineInfo.SetValue("MultiPV", MultiPv);
                inst.EngineInfo.SetValue("USI_MultiPV", MultiPv);

                // Clearing the flags here keeps StartInternal from sending the same values a
                // second time.
                ownbookChange = false;
                multipvChange = false;

                analyzer = inst;
                inst.InitAsync();
                // The connect result comes later through analyzer_EngineEvent, which moves state
                // on from Connecting.
                state = KibitzerState.Connecting;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// エンジンから切断する
        /// </summary>
        public void Disconnect()
        {
            // There is nothing to end before Connect or while already ending; the Disconnected
            // event follows when the engine reports Quit.
            if (state == KibitzerState.Initial)
                return;
            if (state == KibitzerState.Disconnecting)
                return;

            state = KibitzerState.Disconnecting;
            analyzer.End();
        }

        /// <summary>
        /// 思考・探索開始
        /// </summary>
        /// <param name="notation">検討させるノーテーション</param>
        /// <param name="time">思考時間</param>
        /// <param name="mate">詰み探索か</param>
        public void Start(SNotation notation, int time, bool mate)
        {
            // The time becomes the first value of AnalyzerTimeSetting, and the other two take
            // their defaults.
            Start(notation, new AnalyzerTimeSetting(time, default, default), mate);
        }

        /// <summary>
        /// 思考・探索開始
        /// </summary>
        /// <param name="notaiton">検討させるノーテーション</param>
        /// <param name="timesettings">思考時間設定</param>
        /// <param name="mate">詰み探索か</param>
        public void Start(SNotation notaiton, AnalyzerTimeSetting timesettings, bool mate)
        {
            // Only Connected or Connecting accept a start; in Initial, Error or Disconnecting the
            // call is dropped.
            if (state != KibitzerState.Connected)
            {
                if (state != KibitzerState.Connecting)
                    return;
            }

            this.timesetting = timesettings;
            this.mate = mate;
            // The callbacks and the Position and MoveCurrent properties read this field, so it is
            // replaced on every start and must hold the position that was sent.
            notation = new SNotation(notaiton);

            if (state == KibitzerState.Connecting)
            {
                // The search is deferred: once the connection succeeds, analyzer_EngineEvent calls
                // StartInternal with the saved notation, time and mate. A later Start while
                // connecting overwrites these, so only the last request runs.
                startFlag = true;
                return;
            }
            else
            {
                // 即時実行
                StartInternal(notation, timesettings, mate);
            }
        }

        private void StartInternal(SNotation notation, AnalyzerTimeSetting time, bool mate)
        {
            // Clearing the queued flag first means IsAnalyzing from now on depends only on the
            // engine's own state.
            startFlag = false;
            thinkInfo.Clear();
            hintInfo.Clear();

            // 詰み探索
            if (mate)
            {
                // A mate search with no time given uses 10. Option changes are not sent on this
                // path, so their flags stay set until the next normal analysis.
                if (time.Time != null)
                    analyzer.Mate(notation, (int)time.Time);
                else
                    // 思考時間が指定されてなければ10
                    analyzer.Mate(notation, 10);
                return;
            }

            // 解析
            if (ownbookChange)
            {
                ownbookChange = false;
                analyzer.SendOption("USI_OwnBook", OwnBook);
                analyzer.SendOption("OwnBook", OwnBook);
            }

            if (multipvChange)
            {
                multipvChange = false;
                analyzer.SendOption("MultiPV", MultiPv);
                analyzer.SendOption("USI_MultiPV", MultiPv);
            }

            analyzer.Analyze(notation, time);
        }

        /// <summary>
        /// 探索・思考停止
        /// </summary>
        public void Stop()
        {
            // Clearing the flag first also cancels a start queued during connecting, even though
            // no stop is sent in that state.
            startFlag = false;
            if (state != KibitzerState.Connected)
                return;
            analyzer.Stop();
        }

        // イベント
        private void OnEvent(KibitzerEventArgs e)
        {
            if (KibitzerEvent != null)
            {
                KibitzerEvent(this, e);
            }
        }

        // USIエンジンのイベント
        private void analyzer_EngineEvent(object sender, EngineThreadEventArgs e)
        {
            // Only the first connect result while Connecting counts. Connected is set before
            // GameStart and the queued start, so StartInternal runs against a ready engine. The
            // Connected event is raised on error too, with state left at Error.
            if (e.Command == EngineCommand.Connect && state == KibitzerState.Connecting)
            {
                // 通信の最初。connect，isready直後。
                if (e.Error == USIEngineError.NO_ERROR)
                {
                    state = KibitzerState.Connected;
                    analyzer.GameStart();
                    if (startFlag)
                    {
                        StartInternal(notation, timesetting, mate);
                    }
                }
                else
                {
                    state = KibitzerState.Error;
                    startFlag = false;
                }

                OnEvent(new KibitzerEventArgs(KibitzerEventId.Connected));
            }
            else if (e.Command == EngineCommand.Quit && state == KibitzerState.Disconnecting)
            {
                // エンジンを終了させた。
                OnEvent(new KibitzerEventArgs(KibitzerEventId.Disconnected));
            }
        }

        // 思考情報が来たとき
        private void analyzer_InformationReceived(object sender, USIEngineInformationRecievedEventArgs e)
        {
            // When the stored info belongs to a position other than the one last sent, it is
            // cleared so that lines from two positions never mix.
            if (thinkInfo.Position != null)
            {
                if (!notation.Position.HashKey.Equals(thinkInfo.Position.HashKey))
                {
                    // 局面が変わったら前の局面の思考情報はクリアする
                    thinkInfo.Clear();
                    hintInfo.Clear();
                }
            }

            // The last argument is true when White is to move in the sent position.
            ThinkInfoFromUSIInfoExtentions.Add(thinkInfo, e.InfoList, notation.Position, notation.MoveCurrent,
                notation.Position.Turn == PlayerColor.White);
            // Hints are rebuilt from the updated think info for the sent position and its last
            // move.
            hintInfo.UpdateInfo(thinkInfo, notation.Position, notation.Position.MoveLast);

            OnEvent(new KibitzerEventArgs(KibitzerEventId.Info));
        }

        // USIエンジンの詰み情報が送られたとき
        private void analyzer_CheckMateReceived(object sender, USIEngineCheckMateRecievedEventArgs e)
        {
            // With threatmate on, a NoMate result on a position where the side to
            // move is not in check starts a ThreatMate search for tmateTime and is not itself
            // added. The answer from that search comes back through
            // usi_analyzer_ThreatMateReceived.
            if (threatmate && e.CheckMate.Result == USICheckMateResult.NOMATE &&
                !MoveCheck.IsCheck(notation.Position))
            {
                analyzer.ThreatMate(notation.Position, tmateTime);
                return;
            }

            ThinkInfoFromUSIInfoExtentions.AddCheckMate(thinkInfo, e.CheckMate, notation.Position,notation.MoveCurrent);
            OnEvent(new KibitzerEventArgs(KibitzerEventId.CheckMate));
        }

        private void usi_analyzer_ThreatMateReceived(object sender, USIEngineCheckMateRecievedEventArgs e)
        {
            ThinkInfoFromUSIInfoExtentions.AddThreatMate(thinkInfo, e.CheckMate, notation.Position,notation.MoveCurrent);
            // Threatmate results are reported with the same CheckMate event id as mate results.
            OnEvent(new KibitzerEventArgs(KibitzerEventId.CheckMate));
        }

        // USIエンジンが指し手を返したとき。
        private void analyzer_BestMove(object sender, PlayerMakeMoveEventArgs e)
        {
            if (thinkInfo.Position != null)
            {
                if (!notation.Position.HashKey.Equals(thinkInfo.Position.HashKey))
                {
                    // 局面が変わったら前の局面の思考情報はクリアする
                    thinkInfo.Clear();
                    hintInfo.Clear();
                }
            }

            // Engines that send a best move without any PV still get a one-move entry built from
            // it, so their move still shows.
            if (!thinkInfo.HasPV())
            {
                // 情報をなんにもくれないやつ（yssaとか。詰将棋専用のエンジン）
                var data = new MoveDataEx(e.MoveData);
                // The bare move has no piece, so the piece is read from the source square of the
                // sent position before the action is derived from it.
                data.Piece = notation.Position.GetPiece(data.FromSquare);
                data.Action = MoveActionExtention.GetAction(data, notation.Position);
                ThinkInfoFromUSIInfoExtentions.Add(thinkInfo, data, notation.Position, notation.Position.Turn == PlayerColor.White);
                hintInfo.UpdateInfo(thinkInfo, notation.Position, notation.Position.MoveLast);
            }

            OnEvent(new KibitzerEventArgs(KibitzerEventId.BestMove));
        }
    }
}
