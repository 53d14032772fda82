/*
 * Plays a game through an external USI engine. The constructor wires the engine's best-move and
 * info events and the engine thread's event to private handlers. Init starts the engine process,
 * and TakeTurn and GoPonder send positions and clocks through the engine thread, each tagged with
 * a new transaction number. The handlers forward a result only while think is set and its
 * transaction number matches the current one, so answers to superseded requests are dropped. With
 * a book set, TakeTurn may pick a weighted random book move and report it through the engine
 * thread's BookMove command; startTime and stopTime feed GetTime.
 */
namespace ShogiGUI
{
    using System;
    using System.Windows.Forms;
    using ShogiLib;

    /// <summary>
    /// USIエンジンによる対局者クラス
    /// </summary>
    public class PlayerUSIEngine : IPlayer, IDisposable
    {

        /// <summary>プレイヤーの手番</summary>
        protected PlayerColor playerColor;

        /// <summary> エンジン情報 </summary>
        protected EngineInfo engineInfo;

        /// <summary>USIエンジンオブジェクト</summary>
        protected USIEngine usiEngine;

        /// <summary>エンジン通信用オブジェクト</summary>
        protected EngineThread engineThread;

        /// <summary>USIエンジンとの接続を確立しているか</summary>
        protected bool initialized;

        /// <summary>思考中ならtrue</summary>
        protected bool think;

        /// <summary>予測手 </summary>
        protected MoveData ponder;

        /// <summary>トランザクション番号(現在のもの)</summary>
        protected int transactionNo;

        /// <summary> 定跡オブジェクト </summary>
        private SBook book;

        /// <summary> 定跡情報 </summary>
        private BookInfo bookInfo;

        /// <summary> 定跡による指し手 </summary>
        private MoveData bookMoveData;

        /// <summary>対局開始時間</summary>
        protected long startTime;

        /// <summary>対局終了時間</summary>
        protected long stopTime;

        /// <summary>
        /// エンジンイベント
        /// </summary>
        public event EngineThreadEventHandler EngineEvent;

        /// <summary>
        /// エンジンからの指し手イベント
        /// </summary>
        public event PlayerBestMoveEventHandler BestMoveEvent;

        /// <summary>
        /// エンジンからの情報イベント
        /// </summary>
        public event USIEngineInformationReceivedEventHandler InformationReceived;

        /// <summary>
        /// 対局者クラスのインスタンスを生成します。
        /// </summary>
        /// <param name="color">手番</param>
        /// <param name="info">対局者情報</param>
        public PlayerUSIEngine(PlayerColor color, EngineInfo info)
        {
            this.playerColor = color;
            // A new EngineInfo is built from info; SendOption later writes option values into this
            // instance, and GetInfoValue and GetInfoBool read them back from it.
            this.engineInfo = new EngineInfo(info);
            this.usiEngine = new USIEngine();
            this.engineThread = new EngineThread(this.usiEngine);
            // Every best move and info line from the engine passes through the transaction filters
            // below before reaching this player's own events.
            this.usiEngine.BestMoveRecievedEvent += new USIEngineBestMoveRecievedEventHandler(this.usiEngine_BestMoveRecieved);
            this.usiEngine.InformationRecievedEvent += new USIEngineInformationReceivedEventHandler(this.usiEngine_InformationReceived);
            this.engineThread.Event += new EngineThreadEventHandler(this.engineThread_Event);
            this.think = false;
            this.ponder = null;
            // Stays false until Init or InitAsync, so End sends no Quit for an engine that was
            // never started.
            this.initialized = false;
        }

        /// <summary>エンジン情報を取得します。</summary>
        public EngineInfo EngineInfo
        {
            get { return engineInfo; }
        }

        /// <summary>エンジン通信用オブジェクトを取得します。</summary>
        public EngineThread EngineThread
        {
            get { return engineThread; }
        }

        /// <summary>USIエンジンオブジェクトを取得します。</summary>
        public USIEngine USIEngine
        {
            get { return usiEngine; }
        }

        /// <summary>
        /// 対局者の手番を取得します。
        /// </summary>
        public PlayerColor PlayerColor
        {
            get { return this.playerColor; }
        }

        /// <summary>
        /// インスタンスに関連づけられるUSIエンジンをプロセスとして起動し、初期化する。
        /// </summary>
        /// <returns>初期化に成功した時は true</returns>
        public bool Init()
        {
            String path = this.engineInfo.Path;
            // A relative engine path is resolved against the application's folder, not the working
            // directory; e.g. Path "engines\x.exe" becomes the application folder plus
            // "\engines\x.exe".
            if (!System.IO.Path.IsPathRooted(path)) {
                path = System.IO.Path.GetDirectoryName(Application.ExecutablePath) + System.IO.Path.DirectorySeparatorChar + this.engineInfo.Path;
            }
            // Set before Connect and left true even when Connect fails, so a later End still quits
            // the engine thread.
            this.initialized = true;
            // Any result other than Error_No counts as failure; the engine window is hidden unless
            // DispWindow is set.
            if (this.usiEngine.Connect(path, !Settings.AppSettings.DispWindow, Settings.AppSettings.LowPriority, this.engineInfo) != USIEngineError.Error_No) {
                return false;
            }
            return true;
        }

        public void OppositeColor()
        {
            // The color decides which clock gives the byoyomi and which colors the best move and
            // the ponder move are built with.
            this.playerColor = playerColor.Opp();
        }

        /// <summary>
        /// 対局を開始する前にコールします。
        /// </summary>
        public void GameStart()
        {
            usiEngine.NewGame();
        }

        /// <summary>
        /// 対局を中止する。
        /// </summary>
        public void GameStop()
        {
            // Clearing think before Stop makes the best-move handler drop whatever the engine
            // still sends; clearing ponder keeps the next TakeTurn from treating an old prediction
            // as a hit.
            this.stopTime = System.DateTime.Now.Ticks;
            think = false;
            ponder = null;
            usiEngine.Stop();
        }

        /// <summary>
        /// 対局終了後にコールします。
        /// </summary>
        public void GameOver(PlayerResult result)
        {
            this.stopTime = System.DateTime.Now.Ticks;
            think = false;
            ponder = null;
            // The search is stopped before the result is sent.
            usiEngine.Stop();
            usiEngine.GameOver((USIGameResult)result);
        }

        /// <summary>
        /// 1手を指し終えた後、相手が指し手を決まるまでコールされる。 
        /// </summary>
        /// <param name="notation">棋譜</param>
        /// <param name="time_info">持ち時間</param>
        public void TakeTurn(SNotation notation, GameTimer time_info)
        {
            // If the opponent played the predicted reply, ponderhit turns the running ponder
            // search into the real one; transactionNo and think keep their values, so its best
            // move still passes the filter. On a miss the prediction is only dropped and a fresh
            // go follows below.
            if (ponder != null) {
                if (this.IsPonderHit(notation.MoveCurrent)) {
                    ponder = null;
                    usiEngine.PonderHit();
                    return;
                } else {
                    ponder = null;
                }
            }
            // 定跡指し
            if (this.IsBookPlay(notation)) {
                // The book move is used only if GetMove found one and it is legal in the current
                // position; otherwise the engine searches as usual.
                MoveData bmd = this.GetMove(notation.Position);
                if (bmd != null && MoveCheck.IsValid(notation.Position, bmd)) {
                    // A search still running is stopped so it does not answer alongside the book
                    // move.
                    if (think) {
                        think = false;
                        usiEngine.Stop();
                    }
                    // Must be stored before BookMove, because engineThread_Event reads it when
                    // that command completes and reports it without a ponder move.
                    this.bookMoveData = bmd;
                    this.engineThread.BookMove();
                    return;
                }
            }
            if (think) {
                think = false;
            }
            // Only this player's own clock decides the byoyomi, while both players' remaining
            // times are sent. When that clock has neither main time nor byoyomi, 10000 is used
            // instead of 0.
            GameTime gt = (playerColor == PlayerColor.Black) ? time_info.BlackTime : time_info.WhiteTime;
            int byoyomi;
            if (gt.Byoyomi == 0 && gt.Time == 0) {
                byoyomi = 10000; // 秒読み10秒
            } else {
                byoyomi = gt.Byoyomi;
            }
            USIEngineGoOption goOption = new USIEngineGoOption(time_info.BlackTime.RemainTime, time_info.WhiteTime.RemainTime, byoyomi);
            // Incremented before Go, so any answer from the previous search no longer matches and
            // is ignored.
            ++transactionNo;
            // A full start position is sent only for handicap games or when the notation asks for
            // it; otherwise Sfen is empty and only the move list is given.
            if (notation.IsOutputInitialPosition || notation.Handicap != Handicap.Even) {
                goOption.Sfen = Sfen.PositionToString(notation.InitialPosition, 1);
            } else {
                goOption.Sfen = string.Empty;
            }
            goOption.Moves = Sfen.MovesToString(notation);
            // GetTime measures from here while think is true.
            this.startTime = System.DateTime.Now.Ticks;
            this.think = true;
            engineThread.Go(goOption, transactionNo);
        }

        /// <summary>
        /// 指し手の予測を開始します。
        /// </summary>
        /// <param name="notation">棋譜</param>
        /// <param name="time_info">持ち時間</param>
        public virtual void GoPonder(SNotation notation, GameTimer time_info)
        {
            // With a predicted reply, the engine gets the game moves followed by that reply and
            // the ponder flag, so it searches on the opponent's time. Without one, no search
            // starts: only GetInfo is requested under a new transaction number, and think is set
            // so that GetTime and the info handler still treat this as thinking.
            if (this.ponder != null) {
                GameTime gt = (this.playerColor == PlayerColor.Black) ? time_info.BlackTime : time_info.WhiteTime;
                int byoyomi;
                if (gt.Byoyomi == 0 && gt.Time == 0) {
                    byoyomi = 10000; // 秒読み10秒
                } else {
                    byoyomi = gt.Byoyomi;
                }
                USIEngineGoOption goOption = new USIEngineGoOption(time_info.BlackTime.RemainTime, time_info.WhiteTime.RemainTime, byoyomi);
                goOption.Ponder = true;
                if (notation.IsOutputInitialPosition || notation.Handicap != Handicap.Even) {
                    goOption.Sfen = Sfen.PositionToString(notation.InitialPosition, 1);
                } else {
                    goOption.Sfen = string.Empty;
                }
                // The move list ends with the predicted reply, so the engine searches the position
                // after it.
                goOption.Moves = Sfen.MovesToString(notation, this.ponder);
                ++transactionNo;
                this.startTime = System.DateTime.Now.Ticks;
                this.think = true;
                engineThread.Go(goOption, transactionNo);
            } else {
                ++transactionNo;
                this.startTime = System.DateTime.Now.Ticks;
                this.think = true;
                engineThread.GetInfo(transactionNo);
            }
        }

        /// <summary>
        /// 即座に指させます。
        /// </summary>
        public void Rapid()
        {
            // Forwarded only while a search runs; otherwise nothing is sent.
            if (this.think) {
                this.usiEngine.Rapid();
            }
        }

        /// <summary>
        /// 次に指し手がポンダー手と同じかを返します。
        /// </summary>
        /// <param name="moveData">指し手</param>
        private bool IsPonderHit(MoveData moveData)
        {
            // Called only when ponder is non-null, and compared with MoveData.Equals.
            return this.ponder.Equals(moveData);
        }

        /// <summary>
        /// 人間プレイヤーかどうかを取得します。
        /// </summary>
        /// <returns>人間プレイヤーならばtrue、それ以外はfalse</returns>
        public bool IsHumanPlayer()
        {
            return false;
        }

        /// <summary>
        /// インスタンスをクリアします。
        /// </summary>
        public void End()
        {
            // Guarded so Quit is sent at most once after each Init; a second End does nothing.
            if (initialized) {
                this.initialized = false;
                this.engineThread.Quit();
            }
        }

        /// <summary>
        /// 複数の候補手を思考する「MultiPV」があるか。
        /// </summary>
        public bool HasMultiPV()
        {
            // Checks only the option names the engine declared, and either spelling counts.
            return (usiEngine.EngineOptions.Contains("MultiPV") || usiEngine.EngineOptions.Contains("USI_MultiPV"));
        }

        /// <summary>
        /// エンジンが定跡を内蔵しているか。そしてOwnBookが使えるか。
        /// </summary>
        public bool HasOwnBook()
        {
            return (usiEngine.EngineOptions.Contains("OwnBook") || usiEngine.EngineOptions.Contains("USI_OwnBook"));
        }

        /// <summary>
        /// スレッド数を調整可能か。
        /// </summary>
        public bool HasThreads()
        {
            // Either "Thread" or "Threads" counts.
            return (usiEngine.EngineOptions.Contains("Thread") || usiEngine.EngineOptions.Contains("Threads"));
        }

        /// <summary>
        /// ポンダーがOFFになっているか。
        /// </summary>
        public bool IsPonderOff()
        {
            // Defaults to off when neither name yields a bool. A Ponder value takes precedence
            // even when USI_Ponder differs: Ponder=true gives false, and with no Ponder option,
            // USI_Ponder=false gives true.
            bool ponderOff = true;
            bool? result = GetInfoBool("Ponder");
            if (result != null) {
                ponderOff = !(bool)result;
            } else {
                result = GetInfoBool("USI_Ponder");
                if (result != null) {
                    ponderOff = !(bool)result;
                }
            }
            return ponderOff;
        }

        /// <summary>
        /// スレッド数を取得する。
        /// </summary>
        public int? GetThreads()
        {
            // "Thread" is tried before "Threads"; the result is null when neither is found.
            int? result = GetInfoValue("Thread");
            if (result == null) {
                result = GetInfoValue("Threads");
            }
            return result;
        }

        /// <summary>
        /// SpinからInt値を取得する
        /// </summary>
        /// <param name="name">エンジン情報(EngineOptions)から検索する名称</param>
        private int? GetInfoValue(string name)
        {
            int? retValue = null;
            // A value saved in this player's EngineInfo wins over the engine's declared default. A
            // saved value that is not an int yields 0, while an engine option that is missing or
            // not a spin yields null, because the failed cast is caught.
            EngineOption eo = this.engineInfo.GetOption(name);
            if (eo != null) {
                try {
                    retValue = (int)eo.Value;
                }
                catch {
                    retValue = 0;
                }
            } else {
                try {
                    USIOptionSpin o = (USIOptionSpin)usiEngine.EngineOptions[name];
                    if (o != null) {
                        retValue = (int)o.DefaultValue;
                    }
                }
                catch {
                }
            }
            return retValue;
        }

        /// <summary>
        /// CheckからBool値を取得する
        /// </summary>
        /// <param name="name">エンジン情報(EngineOptions)から検索する名称</param>
        private bool? GetInfoBool(string name)
        {
            bool? retValue = null;
            // Same lookup order as GetInfoValue, but a saved value that is not a bool gives null,
            // not false, and the engine default is read through the base USIOption.
            EngineOption eo = this.engineInfo.GetOption(name);
            if (eo != null) {
                try {
                    retValue = (bool)eo.Value;
                }
                catch {
                }
            } else {
                try {
                    USIOption o = (USIOption)usiEngine.EngineOptions[name];
                    if (o != null) {
                        retValue = (bool)o.DefaultValue;
                    }
                }
                catch {
                }
            }
            return retValue;
        }

        /// <summary>
        /// EngineInfoオブジェクト内にもエンジンの設定値を保存します。
        /// </summary>
        /// <param name="key">オプション項目名</param>
        /// <param name="value">値</param>
        public void SendOption(string key, object value)
        {
            // Saving to engineInfo first keeps GetInfoValue and GetInfoBool in line with what was
            // sent to the engine.
            engineInfo.SetOption(key, value);
            usiEngine.SendOption(key, value);
        }

        /// <summary>
        /// 定跡オブジェクトと定跡指し情報を設定します。
        /// </summary>
        /// <param name="book">定跡オブジェクト</param>
        /// <param name="bookInfo">定跡指し情報</param>
        public void SetBook(SBook book, BookInfo bookInfo)
        {
            this.book = book;
            this.bookInfo = bookInfo;
            // With an external book, both names of the engine's own-book option are set false;
            // sending both covers engines that declare either name.
            if (this.book != null) {
                SendOption("OwnBook", false);
                SendOption("USI_OwnBook", false);
            }
        }

        /// <summary>
        /// 定跡を使うか。
        /// </summary>
        /// <param name="notation"></param>
        public bool IsBookPlay(SNotation notation)
        {
            // Book moves are tried only while the current move number is below bookInfo.Moves;
            // e.g. with Moves 20, number 19 still uses the book but 20 does not.
            if (this.book == null)
                return false;
            // 定跡手
            if (notation.MoveCurrent.Number >= this.bookInfo.Moves)
                return false;
            return true;
        }

        /// <summary>
        /// 状態信用度を判定します。
        /// </summary>
        /// <param name="state">状態</param>
        /// <param name="info">定跡指し情報</param>
        /// <param name="turn">手番</param>
        private bool IsBookMeetState(SBookState state, BookInfo info, PlayerColor turn)
        {
            // A state passes only with enough games, enough wins for the given side, and a win
            // rate scaled to 10000 of at least MinimalWP; e.g. 3 wins in 5 games is 3*10000/5 =
            // 6000. With zero games the rate check is skipped.
            if (state.Games < bookInfo.MinimalGames)
                return false;
            int won = (turn == PlayerColor.Black) ? state.WonBlack : state.WonWhite;
            if (won < bookInfo.MinimalWonGrames)
                return false;
            if (state.Games != 0 && won * 10000 / state.Games < info.MinimalWP)
                return false;
            return true;
        }

        /// <summary>
        /// 定跡から次の指し手をランダムに選択します。
        /// </summary>
        /// <param name="pos"></param>
        public MoveData GetMove(SPosition pos)
        {
            // Returns null when the position is not in the book, has no moves, or fails
            // IsBookMeetState.
            SBookState state = book.GetBookState(pos);
            if (state == null)
                return null;
            if (state.Moves.Count == 0)
                return null;
            if (!this.IsBookMeetState(state, bookInfo, pos.Turn))
                return null;

            // The total weight of all moves, including those filtered out below, sets the
            // threshold.
            int sum = 0;
            foreach (SBookMove sbm in state.Moves) {
                sum += sbm.Weight;
            }
            if (sum <= 0)
                return null;
            int sum2 = 0;
            // limitWeight is MinimalWeight parts per 10000 of the total: weights 60, 30 and 10
            // with MinimalWeight 2000 give 100*2000/10000 = 20, so the move weighing 10 is
            // excluded.
            int limitWeight = bookInfo.MinimalWeight * sum / 10000;
            foreach (SBookMove sbm in state.Moves) {
                // Each candidate's next state is judged with the side to move in pos, not the side
                // that moves next.
                if (this.IsBookMeetState(sbm.NextState, bookInfo, pos.Turn)) {
                    if (sbm.Weight >= limitWeight) {
                        sum2 += sbm.Weight;
                    }
                }
            }
            if (sum2 <= 0)
                return null;
            // Weighted pick: a number in [0, sum2) is reduced by each qualifying weight until it
            // falls inside one. With remaining weights 60 and 30, 0 to 59 picks the first and 60
            // to 89 the second. The filter here must match the summing loop exactly, or the pick
            // can run past every move and return null.
            int wk = new Random().Next(sum2);
            foreach (SBookMove sbm in state.Moves) {
                if (this.IsBookMeetState(sbm.NextState, bookInfo, pos.Turn) && sbm.Weight >= limitWeight) {
                    if (wk < sbm.Weight) {
                        return sbm.GetMoveData();
                    } else {
                        wk -= sbm.Weight;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 開放されている資源を開放します。
        /// </summary>
        public void Dispose()
        {
            // Disposes the engine and its communication thread; End, not this, sends Quit.
            usiEngine.Dispose();
            engineThread.Dispose();
        }

        /// <summary>[イベント]USIエンジンからの指し手</summary>
        private void usiEngine_BestMoveRecieved(object sender, USIEngineBestMoveRecievedEventArgs e)
        {
            // Drops replies for older transactions, as well as any reply that arrives after think
            // was cleared by a stop, a game over or a newer request.
            if (this.think && e.TransactionNo == this.transactionNo) {
                this.stopTime = System.DateTime.Now.Ticks;
                think = false;
                MoveData moveData;
                MoveData ponderData = null;
                // The engine's predicted reply is kept only if pondering is enabled in the
                // options. It is built with the opponent's color and stored in ponder for the next
                // GoPonder and TakeTurn.
                if (e.BestMove.Ponder != null && !this.IsPonderOff()) {
                    ponderData = this.ponder = MoveDataFromUSIMove(e.BestMove.Ponder, playerColor.Opp());
                }
                moveData = MoveDataFromUSIMove(e.BestMove.Move, playerColor);
                OnMakeMove(new PlayerMakeMoveEventArgs(moveData, ponderData));
            }
        }

        /// <summary>
        /// Converts an engine move to a MoveData. Move types not listed give a MoveData with
        /// default fields.
        /// </summary>
        public static MoveData MoveDataFromUSIMove(USIMove usimove, PlayerColor turn)
        {
            MoveData moveData = new MoveData();
            switch (usimove.MoveType) {
                case USIMoveType.RESIGN:
                    moveData.MoveType = MoveType.ResultFlag;
                    break;
                case USIMoveType.WIN:
                    moveData.MoveType = MoveType.WinNyugyoku;
                    break;
                case USIMoveType.PASS:
                    moveData.MoveType = MoveType.Pass;
                    break;
                case USIMoveType.DROP:
                    moveData.MoveType = MoveType.DropFlag;
                    moveData.ToSquare = Square.Make(Square.ToFile(usimove.ToSuji), Square.ToRank(usimove.ToDan));
                    // The drop's piece gets the mover's color flag ORed in.
                    moveData.Piece = (Piece)((byte)usimove.Piece | (byte)turn.PieceFlagFromColor());
                    break;
                case USIMoveType.MOVE:
                case USIMoveType.PROMOTION_FLAG:
                    moveData.MoveType = MoveType.MoveFlag;
                    moveData.FromSquare = Square.Make(Square.ToFile(usimove.FromSuji), Square.ToRank(usimove.FromDan));
                    moveData.ToSquare = Square.Make(Square.ToFile(usimove.ToSuji), Square.ToRank(usimove.ToDan));
                    // When the promotion bit is set, the move type becomes MoveMask instead of
                    // MoveFlag.
                    if ((usimove.MoveType & USIMoveType.PROMOTION_FLAG) == USIMoveType.PROMOTION_FLAG) {
                        moveData.MoveType = MoveType.MoveMask;
                    }
                    break;
                case USIMoveType.Repetation:
                    moveData.MoveType = MoveType.Repetition;
                    break;
                case USIMoveType.RepSup:
                    moveData.MoveType = MoveType.RepeSup;
                    break;
                case USIMoveType.RepInf:
                    moveData.MoveType = MoveType.RepeInf;
                    break;
            }
            return moveData;
        }

        /// <summary>
        /// 思考時間を[ミリ秒]で返します。
        /// </summary>
        public long GetTime()
        {
            // Ticks are 100 ns, so dividing by 10000 gives milliseconds; e.g. 25,000,000 ticks is
            // 2500 ms. While thinking the time is measured up to now, otherwise up to stopTime.
            if (this.think) {
                return (System.DateTime.Now.Ticks - this.startTime) / TimeSpan.TicksPerMillisecond;
            } else {
                return (stopTime - this.startTime) / TimeSpan.TicksPerMillisecond;
            }             
        }

        /// <summary>[イベント]指し手イベントを呼び出します。</summary> 
        private void OnMakeMove(PlayerMakeMoveEventArgs e)
        {
            if (this.BestMoveEvent != null) {
                this.BestMoveEvent(this, e);
            }
        }

        /// <summary>[イベント]情報イベントを呼び出します。</summary> 
        private void OnInformationReceived(USIEngineInformationRecievedEventArgs e)
        {
            if (this.InformationReceived != null) {
                this.InformationReceived(this, e);
            }
        }

        /// <summary>[イベント]エンジンイベントを呼び出します。</summary> 
        private void OnEngineEvent(EngineThreadEventArgs e)
        {
            if (this.EngineEvent != null) {
                this.EngineEvent(this, e);
            }
        }

        /// <summary>[イベント]USIエンジンからの情報</summary>
        private void usiEngine_InformationReceived(object sender, USIEngineInformationRecievedEventArgs e)
        {
            // Same filter as best moves: info from older or finished searches is not forwarded.
            if (e.TransactionNo == this.transactionNo && this.think) {
                OnInformationReceived(e);
            }
        }

        /// <summary>[イベント]エンジンイベント</summary>
        private void engineThread_Event(object sender, EngineThreadEventArgs e)
        {
            // A BookMove command that completes with no error is reported as this player's move,
            // using the move stored by TakeTurn. Every engine thread event, including that one, is
            // then also forwarded to EngineEvent.
            if (e.Command == EngineCommand.BookMove && e.Error == USIEngineError.NO_ERROR) {
                OnMakeMove(new PlayerMakeMoveEventArgs(bookMoveData, null));
            }
            OnEngineEvent(e);
        }

    }

}
