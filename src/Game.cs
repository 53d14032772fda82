/*
 * Runs one shogi session over a shared notation. The session can be a game between humans or
 * engines on a clock, a consider session where an analyzer engine re-searches each position the
 * user reaches, or an analyzer pass that walks the notation move by move and writes evaluations
 * and comments. Hint and checkmate searches go through a separate kibitzer. Engine callbacks (best
 * move, info, checkmate) and timer timeouts feed back into MakeMove, GameOver and
 * Analyzer_BestMove, which in turn raise GameEvent so listeners can redraw. InitGrameMode returns
 * everything to the INPUT state by ending and disposing the real players and the analyzer, and
 * putting the placeholder players back.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ShogiLib;
using ShogiAnalyzer;

namespace ShogiGUI
{
	public class Game : IDisposable
	{
		/// <summary>
		/// The notation being played or analysed; most methods read and change its current node,
		/// and GameOver can swap it for the kept repeat-play notation.
		/// </summary>
		private SNotation notation = new SNotation();
		private const int AnalyzeMaxMultiPv = 10;

		/// <summary>
		/// Position hashes plus a check flag for each move of a game, used by MakeMove to detect
		/// repetition; rebuilt by GameStart and Matta.
		/// </summary>
		private History history = new History();
		private GameMode gameMode;
		/// <summary>
		/// Placeholder players. Code compares player slots to these two objects by reference to
		/// tell "no real player" from a human or an engine.
		/// </summary>
		private IPlayer playerDefaultBlack = new DummyPlayer(PlayerColor.Black);
		private IPlayer playerDefaultWhite = new DummyPlayer(PlayerColor.White);
		/// <summary>
		/// Slot 0 is Black and slot 1 is White; CurrentPlayer indexes it by the position's turn
		/// cast to int.
		/// </summary>
		private IPlayer[] players = new IPlayer[2];
		private AnalyzerUSIEngine analyzer;
		/// <summary>
		/// Node that the analyzer or kibitzer was last started on. NotifyNotationChanged compares
		/// it with the current node to decide whether to restart, and checkmate comments from the
		/// kibitzer are attached to it.
		/// </summary>
		private MoveNode analyzeNode;
		/// <summary>
		/// Engine index written into analysis comments. It is set by SNotationUtility.AddEngine
		/// when comments are inserted, and is -1 otherwise.
		/// </summary>
		private int kifuEngineNo = -1;
		private int blackEngineNo;
		private int whiteEngineNo;
		private int analyzerEngineNo;
		private GameTimer gameTimer;

		private GameStartParam startParam;
		private DateTime gameStartTime;

		private ThinkInfo thinkInfoBlack = new ThinkInfo();
		private ThinkInfo thinkInfoWhite = new ThinkInfo();
		private ThinkInfo thinkInfoAnalyzer = new ThinkInfo();
		private HintInfo hintInfo;
		private HintInfo assistantInfo;
		private HintInfo2 analyzeArrowInfo = new HintInfo2();
		/// <summary>
		/// True while engines are being started; NotifyNotationChanged ignores notation changes and
		/// CanNotationChange reports false during that time.
		/// </summary>
		private bool busy;
		/// <summary>
		/// Set by Stop so that a GameStart waiting for player initialisation gives up once the
		/// current Init returns.
		/// </summary>
		private bool cancel;
		private HintMode hintMode;

		private GameRemainTime blackRemainTime;
		private GameRemainTime whiteRemainTime;

		private AnalyzeInfoList analyzeInfoList;

		private RepeatPlay repeatPlay;
		private SNotation repeatPlayKeepNotation;

		/// <summary>
		/// Deferred save requested through AutoSave during a continuous analysis; Analyzer_BestMove
		/// writes it once, then clears the flag.
		/// </summary>
		private string continuousAnalyzeAutoSaveFilename = string.Empty;
		private bool continuousAnalyzeAutoSave;
		private System.Text.Encoding continuousAnalyzeAutoSaveEncoding;
		private bool continuousAnalyzeFlag;
		/// <summary>
		/// While true, NotifyNotationChanged does nothing, so navigating the notation does not
		/// restart engines; see AnalyzePause and AnalyzeRestart.
		/// </summary>
		private bool analyzePause;

		private Kibitzer kibitzer;

		private SBook book;
		private SBookState bookState;
		private BookInfo bookInfo;

		/// <summary>
		/// Single outlet for all notifications; OnGameEvent invokes it synchronously on the calling
		/// thread, including engine callback threads.
		/// </summary>
		public EventHandler<GameEventArgs> GameEvent;

		public Game()
		{
			// The timer calls GameTimer_Timeout when a clock runs out, which ends the game unless
			// timeouts are disabled.
			gameTimer = new GameTimer(GameTimer_Timeout);
			// Both slots start as placeholders, so IsDummyPlaer is true until GameStart installs
			// real players.
			players[0] = playerDefaultBlack;
			players[1] = playerDefaultWhite;
			analyzeInfoList = new AnalyzeInfoList();
			repeatPlay = new RepeatPlay();
			this.hintInfo = new HintInfo();
		}

		public GameMode GameMode
		{
			get { return gameMode; }
		}

		public PlayerColor Turn
		{
			get { return notation.Position.Turn; }
		}

		public SNotation Notation
		{
			get { return notation; }
			set { notation = value; }
		}

		public SBook Book
		{
			get { return book; }
			set { book = value; }
		}

		public SBookState BookState
		{
			get { return bookState; }
			set { bookState = value; }
		}

		public BookInfo BookInfo
		{
			get { return bookInfo; }
			set { bookInfo = value; }
		}

		public GameRemainTime BlackRemainTime
		{
			get { return blackRemainTime; }
		}

		public GameRemainTime WhiteRemainTime
		{
			get { return whiteRemainTime; }
		}

		/// <summary>
		/// Picks which info the Black pane shows. Black's own info comes first when it is enabled,
		/// which is when Black is an engine in PLAY mode. Otherwise the analyzer's info is shown,
		/// and with no analyzer the kibitzer's info is used.
		/// </summary>
		public ThinkInfo ThinkInfoBlack
		{
			get
			{
				ThinkInfo ret = thinkInfoBlack;
				if (!ret.Enabled)
				{
					if (analyzer != null)
					{
						ret = thinkInfoAnalyzer;
					}
					else
					{
						if (kibitzer != null)
						{
							ret = kibitzer.ThinkInfo;

						}
					}
				}
				return ret;
			}
		}

		public ThinkInfo ThinkInfoWhite
		{
			get
			{
				ThinkInfo ret = thinkInfoWhite;
				// The White pane falls back to the kibitzer only when the Black pane is already
				// occupied by Black's engine or by the analyzer, so kibitzer output is not shown
				// twice.
				if (!ret.Enabled)
				{
					if (thinkInfoBlack.Enabled || (analyzer != null))
					{
						if (kibitzer != null)
						{
							ret = kibitzer.ThinkInfo;
						}
					}
				}

				return ret;
			}
		}

		public ThinkInfo ThinkInfoAnalyzer
		{
			get
			{
				// Starts from Black's info and replaces it with the analyzer's info, or with the
				// kibitzer's when no analyzer exists.
				ThinkInfo ret = thinkInfoBlack;
				if (analyzer != null)
				{
					ret = thinkInfoAnalyzer;
				}
				else
				{
					if (kibitzer != null)
					{
						ret = kibitzer.ThinkInfo;
					}
				}
				return ret;
			}
		}

		public ThinkInfo ThinkInfoMate
		{
			get
			{
				if(kibitzer == null)
				{
					return null;
				}
				return kibitzer.ThinkInfo;
			}
		}

		public HintInfo HintInfo
		{
			get
			{
				// Precedence when no analyzer runs: kibitzer hints first, then assistant hints
				// from UpdateAssistantInfo. With an analyzer present, the analyzer-fed hintInfo is
				// always returned.
				if (analyzer == null && kibitzer != null)
				{
					return kibitzer.HintInfo;
				}
				else if (analyzer == null && assistantInfo != null)
				{
					return assistantInfo;
				}
				return hintInfo;
			}
		}

		public HintInfo2 AnalyzeArrowInfo
		{
			get { return analyzeArrowInfo; }
		}

		public bool IsBusy
		{
			get { return busy; }
		}

		public bool CanNotationChange
		{
			get
			{
				bool ret = true;
				// The notation is locked during a game or an analyzer pass, since both advance the
				// current node themselves, and also while engines are starting.
				if ((this.gameMode == ShogiGUI.GameMode.PLAY) || (this.gameMode == ShogiGUI.GameMode.ANALYZER))
				{
					ret = false;
				}
				if (this.busy)
				{
					ret = false;
				}
				return ret;
			}
		}

		public bool IsAnalyzing
		{
			get
			{
				bool ret = false;
				if (analyzer != null)
				{
					ret = analyzer.IsAnalyzing();
				}
				return ret;
			}
		}

		public bool IsHintThinking
		{
			get
			{
				bool ret = false;
				if (kibitzer != null)
				{
					ret = kibitzer.IsAnalyzing();
				}
				return ret;
			}
		}

		public bool IsActiveAnalyzer
		{
			get
			{
				bool ret = false;
				if (analyzer != null)
				{
					ret = true;
				}
				if (kibitzer != null)
				{
					ret = true;
				}
				return ret;
			}
		}

		private IPlayer CurrentPlayer
		{
			// Turn is cast to an int slot index, so this relies on Black mapping to 0 and White to
			// 1.
			get { return players[(int)notation.Position.Turn]; }
		}

		private IPlayer BlackPlayer
		{
			get { return players[0]; }
		}

		private IPlayer WhitePlayer
		{
			get { return players[1]; }
		}

		public AnalyzeInfoList AnalyzeInfoList
		{
			get { return this.analyzeInfoList; }
		}

		public RepeatPlay RepeatPlay
		{
			get { return this.repeatPlay; }
		}

		public GameStartParam StartParam
		{
			get { return this.startParam; }
		}

		public AnalyzerUSIEngine AnalyzerEngine
		{
			get { return this.analyzer; }
		}

		public long AnalyzeTime
		{
			get
			{
				if (analyzer != null)
				{
					return analyzer.GetTime();
				}
				return 0L;
			}
		}

		/// <summary>
		/// Starts a clocked game between humans and/or engines. It sets up the repeat-play series
		/// and the starting position, then creates or reuses the players. It initialises new
		/// engines off the UI thread, and finally starts the clock and gives the first turn. A
		/// failed or cancelled initialisation resets to INPUT mode and throws GameException.
		/// </summary>
		public async Task GameStart(GameStartParam startParam)
		{
			bool time_continue = false;
			gameMode = GameMode.PLAY;
			this.startParam = startParam;
			int black_player_no = startParam.BlackNo;
			int white_player_no = startParam.WhiteNo;
			history.Clear();

			cancel = false;

			// On the first game of a repeat series the current or handicap notation is snapshotted
			// when results are to be merged or commented. Later games start from
			// repeatPlay.Notation.
			if (Settings.GameSettings.RepeatPlay)
			{
				if (!repeatPlay.IsPlaying)
				{
					if (startParam.GameStartPosition == GameStartPosition.CurrentPositionKeep)
					{
						if (Settings.GameSettings.OneNotation || Settings.GameSettings.ResultComment)
						{
							repeatPlayKeepNotation = new SNotation(notation);
						}

						repeatPlay.Start(Settings.GameSettings.NumberOfRepeatPlay, notation, startParam.BlackName, startParam.WhiteName, startParam.SwapPlayer);
					}
					else
					{
						if (Settings.GameSettings.OneNotation || Settings.GameSettings.ResultComment)
						{
							repeatPlayKeepNotation = new SNotation();
							repeatPlayKeepNotation.SetHandicap(startParam.Handicap);
						}
						repeatPlay.Start(Settings.GameSettings.NumberOfRepeatPlay, null, startParam.BlackName, startParam.WhiteName, startParam.SwapPlayer);
					}
				}

				if (repeatPlay.Notation != null)
				{
					notation = new SNotation(repeatPlay.Notation);
					// The copied start date is removed so that the date-setting step below stamps
					// each repeated game with its own start time.
					notation.KifuInfos.Remove("開始日時");
				}
			}

			if (startParam.GameStartPosition == GameStartPosition.CurrentPositionKeep)
			{
				if (!notation.KifuInfos.ContainsKey("開始日時"))
				{
					notation.KifuInfos["開始日時"] = DateTime.Now.ToString();
				}

				// A notation that ended with Stop is being resumed, so the clocks are later
				// restored from the time already recorded for each side instead of starting fresh.
				if(notation.MoveCurrent.MoveType == MoveType.Stop)
				{
					time_continue = true;
				}
				// Continue prepares the notation so play carries on from its current node; the
				// repetition history is then rebuilt from the moves already present.
				notation.Continue(true);
				history.Init(this.Notation);
			}
			else
			{
				notation.Init();
				notation.KifuInfos["開始日時"] = DateTime.Now.ToString();
				notation.SetHandicap(startParam.Handicap);
			}

			gameStartTime = DateTime.Now;
			notation.BlackName = startParam.BlackName;
			notation.WhiteName = startParam.WhiteName;
			thinkInfoBlack.Init();
			thinkInfoWhite.Init();
			analyzeInfoList.ClearAll();
			hintInfo.Clear();
			this.OnGameEvent(new GameEventArgs(GameEventId.NotationChanged));
			busy = true;
			this.OnGameEvent(new GameEventArgs(GameEventId.StateChanged));
			// Captured before the slots are reassigned. It is true for a fresh game, where players
			// must be created and initialised. It is false when the players of the previous repeat
			// game are still installed and are only rearranged.
			bool isDummy = this.IsDummyPlaer();

			try
			{
				IPlayer player_black;
				IPlayer player_white;

				// A player number of 0 means a human; any other number n selects
				// Settings.EngineList[n - 1].
				if (black_player_no == 0)
				{
					if (!IsDummyPlaer())
					{
						// With SwapPlayer, a repeat game takes the player that was White last game
						// as Black; a reused engine is told to switch colour with OppositeColor.
						if (StartParam.SwapPlayer)
						{
							player_black = players[PlayerColor.White.AsInt()];
						}
						else
						{
							player_black = players[PlayerColor.Black.AsInt()];
						}
					}
					else
					{
						player_black = new HumanPlayer(PlayerColor.Black);
					}
				}
				else
				{
					PlayerUSIEngine enginePlayer;

					if (!IsDummyPlaer())
					{
						if (StartParam.SwapPlayer)
						{
							enginePlayer = (PlayerUSIEngine)players[PlayerColor.White.AsInt()];
							enginePlayer.OppositeColor();
						}
						else
						{
							enginePlayer = (PlayerUSIEngine)players[PlayerColor.Black.AsInt()];
						}
					}
					else
					{
						enginePlayer = new PlayerUSIEngine(PlayerColor.Black, new EngineInfo(Settings.EngineList[black_player_no - 1]));
						// Both colours subscribe to the same info handler, which uses the sender's
						// PlayerColor to route the output into the Black or White think info.
						enginePlayer.BestMoveEvent += EnginePlayer_BestMove;
						enginePlayer.InformationReceived += PlayerUSIEngineBlack_InformationReceived;

						if(startParam.BlackUseBook)
						{
							BookInfo bookInfo = BookInfo.Get(Settings.BookList, startParam.BlackBook);
							if (bookInfo != null)
							{
								// A book that fails to load is skipped, and the engine plays
								// without it.
								try
								{
									SBook book = SBook.Load(bookInfo.Path);
									enginePlayer.SetBook(book, bookInfo);
								}
								catch
								{

								}
							}
						}
					}

					player_black = enginePlayer;
					thinkInfoBlack.EngineNo = black_player_no - 1;
					thinkInfoBlack.EngineName = startParam.BlackName;
					thinkInfoBlack.Threads = enginePlayer.GetThreads();
					thinkInfoBlack.Enabled = true;
					thinkInfoBlack.GameMode = GameMode.PLAY;

					blackEngineNo = black_player_no - 1;

				}

				if (white_player_no == 0)
				{
					if (!IsDummyPlaer())
					{
						if (StartParam.SwapPlayer)
						{
							player_white = players[PlayerColor.Black.AsInt()];
						}
						else
						{
							player_white = players[PlayerColor.White.AsInt()];
						}
					}
					else
					{
						player_white = new HumanPlayer(PlayerColor.White);
					}
				}
				else
				{
					PlayerUSIEngine enginePlayer;

					if (!IsDummyPlaer())
					{
						if (StartParam.SwapPlayer)
						{
							enginePlayer = (PlayerUSIEngine)players[PlayerColor.Black.AsInt()];
							enginePlayer.OppositeColor();
						}
						else
						{
							enginePlayer = (PlayerUSIEngine)players[PlayerColor.White.AsInt()];
						}

					}
					else
					{
						enginePlayer = new PlayerUSIEngine(PlayerColor.White, new EngineInfo(Settings.EngineList[white_player_no - 1]));
						enginePlayer.BestMoveEvent += EnginePlayer_BestMove;
						enginePlayer.InformationReceived += PlayerUSIEngineBlack_InformationReceived;

						if (startParam.WhiteUseBook)
						{
							BookInfo bookInfo = BookInfo.Get(Settings.BookList, startParam.WhiteBook);
							if( bookInfo != null)
							{
								try
								{
									SBook book = SBook.Load(bookInfo.Path);
									enginePlayer.SetBook(book, bookInfo);
								}
								catch
								{

								}
							}
						}
					}

					player_white = enginePlayer;
					thinkInfoWhite.EngineNo = white_player_no - 1;
					thinkInfoWhite.EngineName = startParam.WhiteName;
					thinkInfoWhite.Threads = enginePlayer.GetThreads();
					thinkInfoWhite.Enabled = true;
					thinkInfoWhite.GameMode = GameMode.PLAY;

					whiteEngineNo = white_player_no - 1;
				}

				players[0] = player_black;
				players[1] = player_white;
				if (isDummy)
				{
					// Each engine Init runs on a worker thread and is awaited, so the caller's
					// thread stays free and Stop can set cancel meanwhile. Black is initialised
					// fully before White starts.
					Task<bool> task_black = Task<bool>.Factory.StartNew(() => BlackPlayer.Init());
					await Task.WhenAny(task_black);

					if (cancel)
					{
						// InitGrameMode ends and disposes the players just created before the
						// exception leaves the method.
						InitGrameMode();
						throw new GameException(Properties.Resources.ErrorBreak_Text);
					}
					if (task_black.Result == false)
					{
						InitGrameMode();
						throw new GameException(Properties.Resources.ErrorInitialize_Text);
					}

					Task<bool> task_white = Task<bool>.Factory.StartNew(() => WhitePlayer.Init());
					await Task.WhenAny(task_white);

					if (cancel)
					{
						InitGrameMode();
						throw new GameException(Properties.Resources.ErrorBreak_Text);
					}
					if (task_white.Result == false)
					{
						InitGrameMode();
						throw new GameException(Properties.Resources.ErrorInitialize_Text);
					}

					BlackPlayer.GameStart();
					WhitePlayer.GameStart();
				}
			}
			catch
			{
				throw;
			}
			finally
			{
				// Runs on success and on failure, so busy never stays set after a start attempt.
				busy = false;
				this.OnGameEvent(new GameEventArgs(GameEventId.StateChanged));
			}


			// Clock limits are applied only after the players are ready, and the clock is started
			// only after the side to move has been given its turn.
			gameTimer.SetTime(startParam.BlackTime, startParam.BlackByoyomi, startParam.WhiteTime, startParam.WhiteByoyomi);
			if (time_continue)
			{
				this.gameTimer.SetRestartTime(notation.TotalTime(PlayerColor.Black), notation.TotalTime(PlayerColor.White));
			}
			CurrentPlayer.TakeTurn(this.notation, this.gameTimer);
			gameTimer.Start(this.notation.Position.Turn);
		}



		/// <summary>
		/// Starts consider mode: one analyzer engine searches whatever position the notation is on
		/// and is restarted by TakeTurn and NotifyNotationChanged as the current node changes.
		/// </summary>
		public async Task ConsiderStart(int engineNo)
		{
			gameMode = GameMode.CONSIDER;

			thinkInfoBlack.Init();
			thinkInfoWhite.Init();
			thinkInfoAnalyzer.Init();
			thinkInfoAnalyzer.EngineNo = engineNo;
			thinkInfoAnalyzer.EngineName = Settings.EngineList[engineNo].Name;
			thinkInfoAnalyzer.Enabled = true;
			thinkInfoAnalyzer.GameMode = GameMode.CONSIDER;
			busy = true;
			this.OnGameEvent(new GameEventArgs(GameEventId.StateChanged));

			try
			{
				// Continue returns true when it changed the notation, in which case listeners must
				// redraw before analysis starts.
				if (this.notation.Continue(false))
				{
					this.OnGameEvent(new GameEventArgs(GameEventId.NotationChanged));
				}

				EngineInfo engine_info = new EngineInfo(Settings.EngineList[engineNo]);

				int multiPV = Settings.ConsiderSettings.MultiPv;
				// A MultiPV setting of 11 or more is replaced by the engine's own GetMultiPV
				// value; smaller settings are sent unchanged.
				if (multiPV >= 11)
				{
					multiPV = Settings.EngineList[engineNo].GetMultiPV();
				}
				// Each option is set under both the plain and the USI_-prefixed name, so it takes
				// effect whichever name the engine defines.
				engine_info.SetOption("MultiPV", multiPV);
				engine_info.SetOption("USI_MultiPV", multiPV);
				engine_info.SetOption("OwnBook", Settings.ConsiderSettings.OwnBook);
				engine_info.SetOption("USI_OwnBook", Settings.ConsiderSettings.OwnBook);
				AnalyzerUSIEngine usi_analyzer = new AnalyzerUSIEngine(engine_info);
				analyzerEngineNo = engineNo;

				usi_analyzer.InformationReceived += PlayerUSIEngineAnalyzer_InformationReceived;
				usi_analyzer.BestMoveEvent += Analyzer_BestMove;
				usi_analyzer.CheckMateReceived += Analyzer_CheckMateReceived;

				thinkInfoAnalyzer.Threads = usi_analyzer.GetThreads();

				// Assigned before Init so that a failure path through InitGrameMode can end and
				// dispose it.
				analyzer = usi_analyzer;

				Task<bool> task = Task<bool>.Factory.StartNew(() => usi_analyzer.Init());
				await Task.WhenAny(task);

				if (task.Result == false)
				{
					InitGrameMode();
					throw new GameException(Properties.Resources.ErrorInitialize_Text);
				}

				hintInfo.Clear();

				BlackPlayer.GameStart();
				WhitePlayer.GameStart();
				analyzer.GameStart();
				CurrentPlayer.TakeTurn(this.notation, this.gameTimer);

				// Recorded before Analyze so that NotifyNotationChanged can tell when the user
				// moves away from this node.
				this.analyzeNode = this.notation.MoveCurrent;
				analyzer.Analyze(this.notation, GetConsiderTimeSettings());
			}
			catch
			{
				throw;
			}
			finally
			{
				busy = false;
				this.OnGameEvent(new GameEventArgs(GameEventId.StateChanged));
			}
		}

		/// <summary>
		/// Starts an analyzer pass that analyses one position at a time and lets Analyzer_BestMove
		/// step through the notation. With continuous set, comments are always inserted and any
		/// auto save is deferred to the end of each step.
		/// </summary>
		public async Task AnalyzerStart(int engineNo, bool continuous)
		{
			gameMode = GameMode.ANALYZER;
			continuousAnalyzeFlag = continuous;
			continuousAnalyzeAutoSave = false;
			thinkInfoBlack.Init();
			thinkInfoWhite.Init();
			thinkInfoAnalyzer.Init();
			thinkInfoAnalyzer.EngineNo = engineNo;
			thinkInfoAnalyzer.EngineName = Settings.EngineList[engineNo].Name;
			thinkInfoAnalyzer.Enabled = true;
			thinkInfoAnalyzer.GameMode = GameMode.ANALYZER;
			busy = true;

			analyzeInfoList.ClearAll();
			analyzeInfoList.EngineName = thinkInfoAnalyzer.EngineName;

			// Results are written into the notation only when comments are wanted. In that case
			// the engine is registered in the notation, and the returned index tags every analysis
			// comment.
			if (Settings.AnalyzerSettings.CommentInsert || continuousAnalyzeFlag)
			{
				kifuEngineNo = SNotationUtility.AddEngine(notation, thinkInfoAnalyzer.EngineName);
				analyzeInfoList.NotationFlag = true;
			}
			else
			{
				kifuEngineNo = -1;
			}

			this.OnGameEvent(new GameEventArgs(GameEventId.StateChanged));

			try
			{

				// Starting point: with a selected range, the range's end (reverse) or start
				// (forward). Otherwise the last or first node, unless analysis from the current
				// position was chosen and this is not a continuous run.
				if (Settings.AnalyzerSettings.SelectedMoves)
				{
					if (Settings.AnalyzerSettings.Reverse)
					{
						notation.Jump(Settings.AnalyzerSettings.EndPosition);
					}
					else
					{
						notation.Jump(Settings.AnalyzerSettings.StartPosition);
					}
				}
				else
				{
					if (!Settings.AnalyzerSettings.CurrentPosition || continuousAnalyzeFlag)
					{
						if (Settings.AnalyzerSettings.Reverse)
						{
							notation.Last();
						}
						else
						{
							notation.First();
						}
					}
				}

				// A result node such as a resignation has no position to analyse, so the pass
				// begins one move earlier.
				if(notation.MoveCurrent.MoveType.IsResult())
				{
					notation.Prev(1);
				}

				this.OnGameEvent(new GameEventArgs(GameEventId.NotationChanged));

				EngineInfo engine_info = new EngineInfo(Settings.EngineList[engineNo]);
				engine_info.SetOption("MultiPV", Settings.AnalyzerSettings.MultiPV);
				AnalyzerUSIEngine usi_analyzer = new AnalyzerUSIEngine(engine_info);
				analyzerEngineNo = engineNo;

				usi_analyzer.InformationReceived += PlayerUSIEngineAnalyzer_InformationReceived;
				usi_analyzer.BestMoveEvent += Analyzer_BestMove;
				usi_analyzer.CheckMateReceived += Analyzer_CheckMateReceived;

				thinkInfoAnalyzer.Threads = usi_analyzer.GetThreads();

				analyzer = usi_analyzer;

				Task<bool> task = Task<bool>.Factory.StartNew(() => usi_analyzer.Init());
				await Task.WhenAny(task);

				if (task.Result == false)
				{
					InitGrameMode();
					throw new GameException(Properties.Resources.ErrorInitialize_Text);
				}

				BlackPlayer.GameStart();
				WhitePlayer.GameStart();
				analyzer.GameStart();
				CurrentPlayer.TakeTurn(this.notation, this.gameTimer);

				AnalyzeStart();
			}
			catch
			{
				throw;
			}
			finally
			{
				busy = false;
				this.OnGameEvent(new GameEventArgs(GameEventId.StateChanged));
			}
		}

		/// <summary>
		/// Starts a hint or checkmate search through the kibitzer. An out-of-range engine number
		/// falls back to engine 0. An existing kibitzer is reused only when it runs the same
		/// engine; otherwise it is disconnected and replaced.
		/// </summary>
		public void HintStart(int engineNo, HintMode hintMode)
		{
			if(engineNo >= Settings.EngineList.Count)
			{
				engineNo = 0;
			}

			if (kibitzer != null)
			{
				if (kibitzer.EngineNo != engineNo)
				{
					kibitzer.KibitzerEvent -= kibitzer_KibitzerEvent;
					kibitzer.Disconnect();
					kibitzer = null;
				}
			}



			this.hintMode = hintMode;

			// Only panes not owned by a real player or the analyzer are reset, so a running game's
			// or analyzer's info is kept.
			if (this.players[0] == this.playerDefaultBlack)
			{
				thinkInfoBlack.Init();
			}
			if (this.players[1] == this.playerDefaultWhite)
			{
				thinkInfoWhite.Init();
			}

			if (analyzer == null)
			{
				thinkInfoAnalyzer.Init();
			}

			if (kibitzer != null)
			{
				analyzeNode = notation.MoveCurrent;
				// Checkmate mode uses the checkmate time setting and passes true; ordinary hints
				// use the hint time and pass false.
				if( hintMode == HintMode.CheckMate)
				{
					kibitzer.Start(this.notation, Settings.CheckmateSettings.GetTime(), true);
				}
				else
				{
					kibitzer.Start(this.notation, Settings.HintSettings.Time, false);
				}
				this.OnGameEvent(new GameEventArgs(GameEventId.StateChanged));
			}
			else
			{
				analyzeNode = notation.MoveCurrent;
				kibitzer = new Kibitzer(engineNo, Settings.EngineList[engineNo].Name, Settings.EngineList[engineNo]);
				kibitzer.KibitzerEvent += kibitzer_KibitzerEvent;
				kibitzer.Connect();
				if (hintMode == HintMode.CheckMate)
				{
					kibitzer.Start(this.notation, Settings.CheckmateSettings.GetTime(), true);
				}
				else
				{
					kibitzer.Start(this.notation, Settings.HintSettings.Time, false);
				}
				this.OnGameEvent(new GameEventArgs(GameEventId.StateChanged));
			}
		}

		/// <summary>
		/// Restarts the analyzer on the current node: a full consider search in CONSIDER mode,
		/// otherwise a hint search. Both branches assume an analyzer exists.
		/// </summary>
		public void ConsiderReStart()
		{
			if (gameMode == GameMode.CONSIDER)
			{
				thinkInfoAnalyzer.Clear();
				hintInfo.Clear();
				analyzeNode = notation.MoveCurrent;
				analyzer.Analyze(this.notation, GetConsiderTimeSettings());
			}
			else
			{
				analyzeNode = notation.MoveCurrent;
				analyzer.Hint(notation, Settings.HintSettings.Time);
			}
			this.OnGameEvent(new GameEventArgs(GameEventId.StateChanged));
		}
		/// <summary>
		/// Builds the consider search limits. Time is used when chosen or when neither nodes nor
		/// depth is chosen, so at least one limit is always set. Example: UseNodes only gives
		/// (null, Nodes, null); UseTime with UseDepth gives (time, null, Depth).
		/// </summary>
		public AnalyzerTimeSetting GetConsiderTimeSettings()
		{
			long? ms = null;
			long? nodes = null;
			long? depth = null;

			if (Settings.ConsiderSettings.UseTime || (!Settings.ConsiderSettings.UseDepth && !Settings.ConsiderSettings.UseNodes))
			{
				ms = Settings.ConsiderSettings.GetTime();
			}
			if (Settings.ConsiderSettings.UseNodes)
			{
				nodes = Settings.ConsiderSettings.Nodes;
			}
			if (Settings.ConsiderSettings.UseDepth)
			{
				depth = Settings.ConsiderSettings.Depth;
			}

			return new AnalyzerTimeSetting(ms, nodes, depth);
		}

		/// <summary>
		/// Same rule as GetConsiderTimeSettings but from the analyzer settings, and it reads Time
		/// directly rather than through GetTime.
		/// </summary>
		private AnalyzerTimeSetting GetAnalyzerTimeSettings()
		{
			long? ms = null;
			long? nodes = null;
			long? depth = null;

			if (Settings.AnalyzerSettings.UseTime || (!Settings.AnalyzerSettings.UseDepth && !Settings.AnalyzerSettings.UseNodes))
			{
				ms = Settings.AnalyzerSettings.Time;
			}
			if (Settings.AnalyzerSettings.UseNodes)
			{
				nodes = Settings.AnalyzerSettings.Nodes;
			}
			if (Settings.AnalyzerSettings.UseDepth)
			{
				depth = Settings.AnalyzerSettings.Depth;
			}

			return new AnalyzerTimeSetting(ms, nodes, depth);
		}

		/// <summary>
		/// Ends a game with a result move. It stops the clock and records the move with its time,
		/// then works out each side's result. It tells the players, auto-saves, and advances or
		/// finishes a repeat-play series. The first result goes to BlackPlayer and the second to
		/// WhitePlayer.
		/// </summary>
		public void GameOver(MoveData move_data)
		{
			PlayerResult result;
			PlayerResult result2;

			int time = gameTimer.Stop();
			AddMove(move_data, time);

			// Results are judged from the turn as it reads after AddMove. For the loss-type moves,
			// LoseNyugyoku and the default case, Black wins when the turn reads White. For WinFoul
			// and WinNyugyoku, Black wins when it reads Black. Stop and the repetition and draw
			// types give a draw to both.
			switch (move_data.MoveType)
			{
				case MoveType.ResultFlag:
				case MoveType.Timeout:
				case MoveType.Mate:
				case MoveType.NonMate:
				case MoveType.LoseFoul:
					if (notation.Position.Turn == PlayerColor.White)
					{
						result = PlayerResult.Win;
						result2 = PlayerResult.Lose;
					}
					else
					{
						result = PlayerResult.Lose;
						result2 = PlayerResult.Win;
					}
					break;

				case MoveType.Stop:
				case MoveType.Repetition:
				case MoveType.Draw:
				case MoveType.RepeSup:
				case MoveType.RepeInf:
					result = PlayerResult.Draw;
					result2 = PlayerResult.Draw;
					break;

				case MoveType.WinFoul:
				case MoveType.WinNyugyoku:
					if (this.Turn == PlayerColor.Black)
					{
						result = PlayerResult.Win;
						result2 = PlayerResult.Lose;
					}
					else
					{
						result = PlayerResult.Lose;
						result2 = PlayerResult.Win;
					}
					break;
				case MoveType.LoseNyugyoku:
					if (notation.Position.Turn == PlayerColor.White)
					{
						result = PlayerResult.Win;
						result2 = PlayerResult.Lose;
					}
					else
					{
						result = PlayerResult.Lose;
						result2 = PlayerResult.Win;
					}
					break;
				default:
					if (notation.Position.Turn == PlayerColor.White)
					{
						result = PlayerResult.Win;
						result2 = PlayerResult.Lose;
					}
					else
					{
						result = PlayerResult.Lose;
						result2 = PlayerResult.Win;
					}
					break;
			}

			// When engines stay awake across a repeat series, they are only stopped here and are
			// told the final result when the series ends below.
			if (this.repeatPlay.IsPlaying && startParam.AlwaysWakeUp)
			{
				BlackPlayer.GameStop();
				WhitePlayer.GameStop();
			}
			else
			{
				BlackPlayer.GameOver(result);
				WhitePlayer.GameOver(result2);
				InitGrameMode();
			}

			if (Settings.GameSettings.AutoSave)
			{
				KifuAutoSave();
			}

			if (repeatPlay.IsPlaying)
			{
				repeatPlay.GameEnd(result);
			}

			// Raised before the series advances, so listeners see the finished game before
			// RepeatNext or RepeatEnd.
			OnGameEvent(new GameEventArgs(GameEventId.GameOver));

			if (repeatPlay.IsPlaying)
			{
				if (Settings.GameSettings.OneNotation)
				{
					// Each finished game is merged into the kept notation so the whole series can
					// end up in one record.
					repeatPlayKeepNotation.Merge(notation);
				}

				// When another game follows, the method returns after RepeatNext and leaves the
				// current notation in place for the next start.
				if (repeatPlay.Next())
				{
					OnGameEvent(new GameEventArgs(GameEventId.RepeatNext));
					return;
				}
				else
				{
					if (this.startParam.AlwaysWakeUp)
					{
						BlackPlayer.GameOver(result);
						WhitePlayer.GameOver(result2);
						InitGrameMode();
					}

					if (Settings.GameSettings.OneNotation || Settings.GameSettings.ResultComment)
					{
						// At the end of the series the merged or snapshotted notation replaces the
						// last game, so the saved file and the result comment refer to the whole
						// series.
						notation = this.repeatPlayKeepNotation;
						if(Settings.GameSettings.AutoSave)
						{
							OneNotationSave();
						}
					}

					if (Settings.GameSettings.ResultComment)
					{
						notation.MoveCurrent.CommentAdd(this.RepeatPlay.ToString());
					}

					OnGameEvent(new GameEventArgs(GameEventId.RepeatEnd));
				}
			}
		}

		public void ConsiderEnd()
		{
			BlackPlayer.GameOver(PlayerResult.Draw);
			WhitePlayer.GameOver(PlayerResult.Draw);
			if(analyzer != null)
			{
				analyzer.GameOver(PlayerResult.Draw);
				analyzer.End();
			}
			InitGrameMode();
			this.OnGameEvent(new GameEventArgs(GameEventId.StateChanged));
		}

		public void AnalyzerEnd()
		{
			BlackPlayer.GameOver(PlayerResult.Draw);
			WhitePlayer.GameOver(PlayerResult.Draw);
			if (analyzer != null)
			{
				analyzer.GameOver(PlayerResult.Draw);
			}
			InitGrameMode();

			this.OnGameEvent(new GameEventArgs(GameEventId.StateChanged));
		}

		public void HintEnd()
		{
			if (kibitzer != null)
			{
				kibitzer.Disconnect();
				kibitzer = null;
				this.OnGameEvent(new GameEventArgs(GameEventId.StateChanged));
			}
		}

		public void HintStop()
		{
			if (this.kibitzer != null)
			{
				kibitzer.Stop();
				this.OnGameEvent(new GameEventArgs(GameEventId.StateChanged));
			}
		}

		public void AnalyzeStop()
		{
			if (analyzer != null)
			{
				analyzer.Stop();
				OnGameEvent(new GameEventArgs(GameEventId.StateChanged));
			}
		}

		/// <summary>
		/// Merges a notation received from outside into the current one. If the merge moved the
		/// current node, the analyzer's latest evaluation is stored as that node's score.
		/// </summary>
		public void WebMerge(SNotation notation, bool changeCurrent)
		{
			MoveNode current = this.notation.MoveCurrent;

			SNotationUtility.WebMerge(this.notation, notation, changeCurrent);

			if(!ReferenceEquals(current, this.notation.MoveCurrent))
			{
				if (this.thinkInfoAnalyzer.HasEval)
				{
					this.notation.MoveCurrent.Score = this.thinkInfoAnalyzer.Eval;
				}
			}
		}

		/// <summary>
		/// Applies one move from a human or engine. It charges the elapsed time, records the move,
		/// and refreshes the think info. In PLAY mode it then ends the game on an invalid move, a
		/// repetition or the move limit. If the game goes on, it passes the turn, or delays the
		/// turn when an engine move is animated.
		/// </summary>
		public void MakeMove(MoveData move_data, MoveData ponder, bool engine)
		{
			bool valid;
			int time = gameTimer.ChnageTurn();

			// In consider mode the evaluation of the position being left is saved on its node
			// before the new move is added.
			if (this.analyzer != null && this.gameMode == GameMode.CONSIDER)
			{
				if (this.thinkInfoAnalyzer.HasEval)
				{
					this.notation.MoveCurrent.Score = this.thinkInfoAnalyzer.Eval;
				}
			}
			valid = AddMove(move_data, time);

			if (gameMode == GameMode.PLAY)
			{
				ThinkInfo thinkInfo_ponder;

				// After AddMove the turn belongs to the side about to move. With Black to move,
				// White just moved, so White's pane shows White's ponder move; Black's pane, if
				// Black is an engine, is reset to the new position.
				if (Notation.Position.Turn == PlayerColor.Black)
				{
					thinkInfo_ponder = thinkInfoWhite;
					if (!IsHumanPlayer(PlayerColor.Black))
					{
						thinkInfoBlack.SetPosition(this.notation.Position);
						thinkInfoBlack.Clear();
					}
					if (ponder != null)
					{
						thinkInfo_ponder.Clear();
					}
					thinkInfo_ponder.AddPonder(ponder, notation.Position);
				}
				else
				{
					thinkInfo_ponder = thinkInfoBlack;
					if (!IsHumanPlayer(PlayerColor.White))
					{
						thinkInfoWhite.SetPosition(this.notation.Position);
						thinkInfoWhite.Clear();
					}
					if (ponder != null)
					{
						thinkInfo_ponder.Clear();
					}
					thinkInfo_ponder.AddPonder(ponder, notation.Position);
				}
			}
			else
			{
				if (analyzer != null)
				{
					this.thinkInfoAnalyzer.Clear();
					this.hintInfo.Clear();
				}
			}

			this.OnGameEvent(new GameEventArgs(GameEventId.Moved, engine && Settings.AppSettings.ComKomaAnima));

			bool endOnrepetition = false;
			if (gameMode == GameMode.PLAY)
			{
				if (!valid)
				{
					// AddMove reported the move invalid; the game ends with a WinFoul result
					// judged in GameOver.
					this.GameOver(new MoveData(MoveType.WinFoul));
					endOnrepetition = true;
				}
				else
				{
					// The new position's hash and check status are recorded. The two check-based
					// repetition tests run before the plain repetition test, so a perpetual check
					// is never scored as an ordinary repetition.
					this.history.Add(this.Notation.Position.HashKey, MoveCheck.IsCheck(this.Notation.Position));
					if (this.history.IsRepetitionCheck())
					{
						this.GameOver(new MoveData(MoveType.LoseFoul));
						endOnrepetition = true;
					}
					else if (this.history.IsRepetitionCheckOpp())
					{
						this.GameOver(new MoveData(MoveType.WinFoul));
						endOnrepetition = true;
					}
					else if (this.history.IsRepetition())
					{
						this.GameOver(new MoveData(MoveType.Repetition));
						endOnrepetition = true;
					}
					else if (Settings.GameSettings.DrawPlay && Settings.GameSettings.RepeatPlay)
					{
						if (Notation.MoveCurrent.Number >= Settings.GameSettings.NumberOfDrawPlay)
						{
							this.GameOver(new MoveData(MoveType.Draw));
							endOnrepetition = true;
						}
					}
				}
			}

			if (!endOnrepetition)
			{
				// For an animated engine move the turn is not passed here; only the Delay event is
				// raised, and play continues when TakeTurn is called afterwards.
				if (engine && Settings.AppSettings.ComKomaAnima)
				{
					this.OnGameEvent(new GameEventArgs(GameEventId.Delay));
				}
				else
				{
					TakeTurn();
				}
			}
		}

		/// <summary>
		/// Gives the move to the side to move and lets the other side ponder. Then it advances the
		/// clock and, in consider mode, re-analyses the new node; an analyzer in any other mode is
		/// stopped.
		/// </summary>
		public void TakeTurn()
		{
			CurrentPlayer.TakeTurn(this.notation, this.gameTimer);
			players[Turn.Opp().AsInt()].GoPonder(this.notation, this.gameTimer);
			this.gameTimer.TakeTurn();
			OnGameEvent(new GameEventArgs(GameEventId.TakeTurn));
			if (analyzer != null)
			{
				if (gameMode == GameMode.CONSIDER)
				{
					this.analyzeNode = notation.MoveCurrent;
					analyzer.Analyze(this.notation, GetConsiderTimeSettings());
				}
				else
				{
					analyzer.Stop();
				}
				OnGameEvent(new GameEventArgs(GameEventId.StateChanged));
			}
		}

		/// <summary>
		/// Reacts to the user moving through the notation. It returns false without doing anything
		/// while busy or paused. It returns true if an engine was restarted or stopped. An analyzer
		/// pass is left running here because it moves the notation itself.
		/// </summary>
		public bool NotifyNotationChanged()
		{
			bool ret = false;

			if (busy)
			{
				return false;
			}

			if (analyzePause)
			{
				return false;
			}

			if (this.analyzer != null &&
				this.thinkInfoAnalyzer != null
				&& this.analyzeNode != null &&
				!this.analyzeNode.Equals(this.notation.MoveCurrent))
			{
				if (this.gameMode == GameMode.CONSIDER)
				{
					hintInfo.Clear();
					thinkInfoAnalyzer.Clear();
					this.analyzeNode = notation.MoveCurrent;
					analyzer.Analyze(this.notation, GetConsiderTimeSettings());
					ret = true;
				}
				else if (this.gameMode != GameMode.ANALYZER)
				{
					analyzer.Stop();
					ret = true;
				}
			}
			if (this.kibitzer != null)
			{
				this.kibitzer.Stop();
				ret = true;
			}

			// The arrow overlay is refreshed for the new current node even when no engine was
			// touched.
			analyzeArrowInfo.UpdateInfo(notation.Position, notation, notation.MoveCurrent);
			this.OnGameEvent(new GameEventArgs(GameEventId.HintInfoChange));

			return ret;
		}

		public void Resign()
		{
			this.GameOver(new MoveData(MoveType.Resign));
		}

		public void Rapid()
		{
			CurrentPlayer.Rapid();
		}

		/// <summary>
		/// Takes back moves during a game: everything is halted, the notation is stepped back, and
		/// the clocks are restored from the time recorded for each side. The repetition history is
		/// rebuilt so undone positions no longer count, and the turn is given out again.
		/// </summary>
		public void Matta()
		{
			AnalyzeStop();
			gameTimer.Stop();
			players[0].GameStop();
			players[1].GameStop();

			this.notation.Matta();
			this.gameTimer.SetRestartTime(notation.TotalTime(PlayerColor.Black), notation.TotalTime(PlayerColor.White));
			history.Init(this.Notation);
			CurrentPlayer.TakeTurn(this.notation, this.gameTimer);
			gameTimer.Start(this.notation.Position.Turn);
		}

		/// <summary>
		/// Cancels whatever is running. The cancel flag also makes a pending GameStart give up
		/// after its current Init. Hints are always ended first. In PLAY mode the repeat series is
		/// stopped before GameOver, which consults repeatPlay.IsPlaying, and the game is recorded
		/// with a Stop result.
		/// </summary>
		public void Stop()
		{
			cancel = true;
			this.HintEnd();
			switch (gameMode)
			{
				case GameMode.PLAY:
					repeatPlay.Stop();
					this.GameOver(new MoveData(MoveType.Stop));
					break;
				case GameMode.CONSIDER:
					this.ConsiderEnd();
					break;
				case GameMode.ANALYZER:
					AnalyzerEnd();
					break;
				case GameMode.INPUT:
					break;
			}
			OnGameEvent(new GameEventArgs(GameEventId.Stop));
		}

		public void AnalyzePause()
		{
			this.analyzePause = true;
			this.AnalyzeStop();
		}

		/// <summary>
		/// Resuming replays one notation-change notification, so engines catch up with any node the
		/// user moved to during the pause.
		/// </summary>
		public void AnalyzeRestart()
		{
			if (this.analyzePause)
			{
				this.analyzePause = false;
				this.NotifyNotationChanged();
			}
		}

		public void UpdateTime()
		{
			blackRemainTime = gameTimer.BlackRemainTime;
			whiteRemainTime = gameTimer.WhiteRemainTime;
		}

		public bool IsHumanPlayer(PlayerColor color)
		{
			return players[color.AsInt()].IsHumanPlayer();
		}

		public bool IsDummyPlaer()
		{
			// Only slot 0 is checked; GameStart and InitGrameMode always replace both slots
			// together.
			return (players[0] == playerDefaultBlack);
		}

		public bool CurrentPlayerIsHuman()
		{
			return CurrentPlayer.IsHumanPlayer();
		}

		public bool IsBothEnginePlayer()
		{
			return (!IsHumanPlayer(PlayerColor.Black) && !IsHumanPlayer(PlayerColor.White));
		}

		/// <summary>
		/// Saves the notation on request unless app auto save is off or a game is running, in which
		/// case it returns an empty string. During a continuous analysis a non-empty name is only
		/// remembered; Analyzer_BestMove writes the file later, and an empty string is returned
		/// meanwhile.
		/// </summary>
		public string AutoSave(string filename, System.Text.Encoding encoding)
		{
			if (!Settings.AppSettings.AutoSave)
			{
				return string.Empty;
			}
			if (gameMode == GameMode.PLAY)
			{
				return string.Empty;
			}
			if (gameMode == GameMode.ANALYZER)
			{
				if (continuousAnalyzeFlag)
				{
					if (!string.IsNullOrEmpty(filename))
					{
						continuousAnalyzeAutoSave = true;
						continuousAnalyzeAutoSaveFilename = filename;
						continuousAnalyzeAutoSaveEncoding = encoding;
					}
					return string.Empty;
				}
			}
			return autoSaveinner(filename, encoding);
		}

		/// <summary>
		/// Writes the notation and returns the path used. With no name, it writes a backup only
		/// when AutoBackUp is on and there is something to save, named by GetFileName in the backup
		/// folder. A given name is redirected into the backup folder when AutoBackUp is on. Write
		/// errors are swallowed, and the path is returned anyway.
		/// </summary>
		private string autoSaveinner(string filename, System.Text.Encoding encoding)
		{
			if (string.IsNullOrEmpty(filename))
			{
				if (Settings.AppSettings.AutoBackUp)
				{
					if (string.IsNullOrEmpty(notation.BlackName) &&
						string.IsNullOrEmpty(notation.WhiteName) &&
						notation.Count == 0)
					{
						return string.Empty;
					}
					filename = GetFileName();
					filename = System.IO.Path.Combine(Settings.AppSettings.AutoBackupFolder, filename);
				}
				else
				{
					return string.Empty;
				}
			}
			else
			{
				if (Settings.AppSettings.AutoBackUp)
				{
					filename = System.IO.Path.Combine(Settings.AppSettings.AutoBackupFolder, System.IO.Path.GetFileName(filename));
				}
			}

			// Without an explicit encoding, an extension ending in 'u' (for example ".kifu")
			// selects UTF-8. Any other extension, or none (".kif", ""), selects code page 932.
			if (encoding == null)
			{
				string ext = System.IO.Path.GetExtension(filename).ToLower();
				if ((ext.Length != 0) && (ext[ext.Length - 1] == 'u'))
				{
					encoding = System.Text.Encoding.UTF8;
				}
				else
				{
					encoding = System.Text.Encoding.GetEncoding(932);
				}
			}

			try
			{
				if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(filename)))
				{
					System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(filename));
				}

				Kifu kifu = new Kifu(false);
				kifu.Save(this.Notation, filename, encoding);
			}
			catch
			{
			}
			return filename;
		}

		/// <summary>
		/// Returns to INPUT mode. Real players are ended and disposed only when leaving another
		/// mode, but the analyzer is disposed whenever it exists. The placeholders are put back in
		/// both slots, so IsDummyPlaer becomes true. The kibitzer is not touched.
		/// </summary>
		private void InitGrameMode()
		{
			if (gameMode != GameMode.INPUT)
			{
				gameMode = GameMode.INPUT;
				if (players[0] != playerDefaultBlack)
				{
					players[0].End();
					players[0].Dispose();
				}
				if (players[1] != playerDefaultWhite)
				{
					players[1].End();
					players[1].Dispose();
				}
			}
			if (analyzer != null)
			{
				analyzer.End();
				analyzer.Dispose();
				analyzer = null;
			}

			players[0] = playerDefaultBlack;
			players[1] = playerDefaultWhite;

			OnGameEvent(new GameEventArgs(GameEventId.StateChanged));
		}

		/// <summary>
		/// Builds the stored move from raw move data and adds it to the notation. The move carries
		/// the elapsed time, the moving engine's evaluation and, in PLAY mode with comments on,
		/// that engine's best line as a comment. Returns whether the move was valid.
		/// </summary>
		private bool AddMove(MoveData moveData, int time)
		{
			MoveDataEx moveDataEx = new MoveDataEx(moveData);
			moveDataEx.Time = time;

			if (!CurrentPlayer.IsHumanPlayer())
			{
				if (Turn == PlayerColor.Black)
				{
					if (thinkInfoBlack.HasEval)
					{
						moveDataEx.Eval = thinkInfoBlack.Eval;
					}
				}
				else
				{
					if (thinkInfoWhite.HasEval)
					{
						moveDataEx.Eval = thinkInfoWhite.Eval;
					}
				}
			}

			// The outer two conditions always pass in PLAY mode, so the engine comment is added
			// only in PLAY with GameSettings.CommentInsert set, and only when the moving engine
			// has collected think items.
			if ((gameMode != GameMode.CONSIDER) || (Settings.ConsiderSettings.CommentInsert == false))
			{
				if ((gameMode != GameMode.ANALYZER) || (Settings.AnalyzerSettings.CommentInsert == false && !continuousAnalyzeFlag))
				{
					if (gameMode == GameMode.PLAY && Settings.GameSettings.CommentInsert)
					{
						if (Turn == PlayerColor.Black)
						{
							if (!IsHumanPlayer(PlayerColor.Black) && (thinkInfoBlack.Items.Count != 0))
							{
								moveDataEx.CommentAdd(thinkInfoBlack.Comment(Properties.Resources.Game_Text, 1, Settings.AppSettings.MoveStyle, Settings.AppSettings.RankStyle));
							}
						}
						else
						{
							if (!IsHumanPlayer(PlayerColor.White) && (thinkInfoWhite.Items.Count != 0))
							{
								moveDataEx.CommentAdd(thinkInfoWhite.Comment(Properties.Resources.Game_Text, 1, Settings.AppSettings.MoveStyle, Settings.AppSettings.RankStyle));
							}
						}
					}
				}
			}

			// Result and pass moves are stamped with the mover's colour flag. A board move without
			// a piece gets the piece read from its from-square before validation.
			if (moveDataEx.MoveType.IsResult() || moveDataEx.MoveType == MoveType.Pass)
			{
				moveDataEx.Piece = Turn.PieceFlagFromColor();
			}
			else if (moveDataEx.Piece == Piece.Space && moveDataEx.MoveType.HasFlag(MoveType.MoveFlag))
			{
				moveDataEx.Piece = notation.Position.GetPiece(moveDataEx.FromSquare);
			}

			bool ret = MoveCheck.IsValid(notation.Position, moveDataEx);
			// An invalid move is still added, flagged with Iregal; AnalyzeStart later skips engine
			// analysis for such a node.
			moveDataEx.Iregal = !ret;

			// During a game, or in consider mode with BranchFirst set, the move is inserted.
			// Otherwise it is merged, so an existing identical continuation is reused.
			if ((this.gameMode == GameMode.CONSIDER) && (Settings.ConsiderSettings.BranchFirst == true) ||
				this.gameMode == GameMode.PLAY)
			{
				notation.AddMove(moveDataEx, MoveAddMode.INSERT, true);
			}
			else
			{
				notation.AddMove(moveDataEx, MoveAddMode.MERGE, true);
			}

			this.analyzeArrowInfo.UpdateInfo(this.notation.Position, notation, notation.MoveCurrent);
			this.OnGameEvent(new GameEventArgs(GameEventId.HintInfoChange));
			return ret;
		}

		private void EnginePlayer_BestMove(object sender, PlayerMakeMoveEventArgs e)
		{
			// Any engine move carrying the result flag ends the game; all others go through the
			// normal move path with animation allowed.
			if (e.MoveData.MoveType.HasFlag(MoveType.ResultFlag))
			{
				GameOver(e.MoveData);
			}
			else
			{
				MakeMove(e.MoveData, e.Ponder, true);
			}
		}

		private void AnalyzeStart()
		{
			// A node flagged Iregal is not sent to the engine; a best move with empty data is fed
			// straight to Analyzer_BestMove, so the pass still advances.
			if (notation.MoveCurrent.Iregal)
			{
				Analyzer_BestMove(this, new PlayerMakeMoveEventArgs(new MoveData(), null));
			}
			else
			{
				analyzer.Analyze(notation, GetAnalyzerTimeSettings());
			}
		}

		/// <summary>
		/// Handles the analyzer's final answer. In consider mode it only refreshes the state. In an
		/// analyzer pass it records the score, grades the move actually played, stores and comments
		/// the result, then steps to the next node and re-analyses. When no step remains it
		/// finishes the pass with totals and a match rate.
		/// </summary>
		private void Analyzer_BestMove(object sender, PlayerMakeMoveEventArgs e)
		{
			MoveDataEx moveDataEx = new MoveDataEx(e.MoveData);

			if (thinkInfoAnalyzer.Position != null)
			{
				// Info gathered for a different position is discarded before the best move is
				// used.
				if (!notation.Position.HashKey.Equals(thinkInfoAnalyzer.Position.HashKey))
				{
					thinkInfoAnalyzer.Clear();
					hintInfo.Clear();
				}
			}

			// With no principal variation received, a one-item line built from the best move alone
			// is added, so the position still gets an entry.
			if (!thinkInfoAnalyzer.HasPV())
			{
				moveDataEx.Piece = notation.Position.GetPiece(moveDataEx.FromSquare);
				moveDataEx.Action = moveDataEx.GetAction(notation.Position);
				thinkInfoAnalyzer.Add(moveDataEx, notation.Position, notation.Position.Turn == PlayerColor.White);
				hintInfo.UpdateInfo(thinkInfoAnalyzer, notation.Position, notation.Position.MoveLast);
				this.OnGameEvent(new GameEventArgs(GameEventId.BlackInformationReceived));
			}

			if (gameMode == GameMode.ANALYZER)
			{
				if (thinkInfoAnalyzer.HasEval)
				{
					notation.MoveCurrent.Score = thinkInfoAnalyzer.Eval;
				}

				MoveNode nextNode;

				// 現在地
				MoveNode currentNode = notation.MoveCurrent;

				// 次へ
				bool nextResult = false;
				// nextNode is the move actually played from the analysed position. In reverse it
				// is the current node's child, taken before stepping back. Forward, it is the node
				// reached by stepping ahead.
				if (Settings.AnalyzerSettings.Reverse)
				{
					nextNode = notation.MoveCurrent.ChildCurrent;
					nextResult = notation.Prev(1);
				}
				else
				{
					nextResult = notation.Next(1);
					nextNode = notation.MoveCurrent;
				}

				// 範囲指定
				if (Settings.AnalyzerSettings.SelectedMoves)
				{
					if (Settings.AnalyzerSettings.Reverse)
					{
						if (currentNode.Number <= Settings.AnalyzerSettings.StartPosition)
						{
							nextResult = false;
						}
					}
					else
					{
						if (currentNode.Number >= Settings.AnalyzerSettings.EndPosition)
						{
							nextResult = false;
						}
					}
				}

				// The played move is graded Best when it equals the engine's best move. Otherwise
				// it is graded Better when it is the first move of any of the first
				// AnalyzeMaxMultiPv lines (indices 1 to 10).
				if ((nextNode != null) && nextNode.MoveType.IsMove() && thinkInfoAnalyzer.HasEval)
				{
					if (nextNode.Equals(moveDataEx))
					{
						nextNode.BestMove = MoveMatche.Best;
					}
					else
					{
						for (int i = 1; i <= AnalyzeMaxMultiPv; i++)
						{
							ThinkInfoItem t = thinkInfoAnalyzer.GetThinkInfoItem(i);
							if (t != null)
							{
								if (t.MoveDataList != null)
								{
									if (t.MoveDataList.Count > 0)
									{
										if (nextNode.Equals(t.MoveDataList[0]))
										{
											nextNode.BestMove = MoveMatche.Better;
										}
									}
								}
							}
						}
					}
				}

				if (thinkInfoAnalyzer.HasEval)
				{
					AnalyzeInfo analyzeInfo = analyzeInfoList.Add(currentNode.Number, currentNode);
					analyzeInfo.ThinkInfo = thinkInfoAnalyzer.GetThinkInfoItem(1);
					for (int i = 1; i <= AnalyzeMaxMultiPv; i++)
					{
						ThinkInfoItem t = thinkInfoAnalyzer.GetThinkInfoItem(i);
						if (t != null)
						{
							analyzeInfo.Items.Add(t);
						}
					}

					analyzeInfo = analyzeInfoList.GetInfo(currentNode.Number + 1);
					if (analyzeInfo == null)
					{
						analyzeInfo = analyzeInfoList.Add(currentNode.Number + 1, null);
					}
					this.OnGameEvent(new GameEventArgs(GameEventId.AnalyzeUpdateInfo));

					if (Settings.AnalyzerSettings.CommentInsert || continuousAnalyzeFlag)
					{
						AnalyzeInfo info = null;
						// Forward, the comment goes on the node just analysed. In reverse it goes
						// on the entry one number higher, which the backward pass filled in the
						// previous step; the last node of a reverse pass is commented after the
						// loop ends.
						if (Settings.AnalyzerSettings.Reverse)
						{
							info = analyzeInfoList.GetInfo(currentNode.Number + 1);
						}
						else
						{
							info = analyzeInfoList.GetInfo(currentNode.Number);
						}
						if (info != null)
						{
							ThinkInfoItem c = info.ThinkInfo;
							if (c != null)
							{
								if (info.MoveData.BestMove == MoveMatche.Best || info.MoveData.BestMove == MoveMatche.Better)
								{
									// The main line is tagged with the analysis label and
									// kifuEngineNo, plus ○ for a Best move or △ for a Better one.
									info.MoveData.CommentAdd(string.Format("*{0} {1} {2}{3}",
									ShogiGUI.Properties.Resources.Analysis_Text,
									kifuEngineNo,
									info.MoveData.BestMove == MoveMatche.Best ? "○" : "△",
									c.ToString(Settings.AppSettings.MoveStyle, Settings.AppSettings.RankStyle)));
								}
								else
								{
									info.MoveData.CommentAdd(string.Format("*{0} {1} {2}",
									Properties.Resources.Analysis_Text,
									kifuEngineNo,
									c.ToString(Settings.AppSettings.MoveStyle, Settings.AppSettings.RankStyle)));
								}

								for (int i = 1; i < info.Items.Count; i++)
								{
									c = info.Items[i];
									info.MoveData.CommentAdd(string.Format("*{0} {1} {2}",
									Properties.Resources.Analysis_Text,
									kifuEngineNo,
									c.ToString(Settings.AppSettings.MoveStyle, Settings.AppSettings.RankStyle)));
								}
							}
						}
					}
				}

				if (nextResult)
				{
					thinkInfoAnalyzer.Clear();
					hintInfo.Clear();

					// A deferred continuous-analysis save is written once, between steps, after
					// the current node's results are in the notation.
					if (continuousAnalyzeAutoSave)
					{
						continuousAnalyzeAutoSave = false;
						autoSaveinner(continuousAnalyzeAutoSaveFilename, continuousAnalyzeAutoSaveEncoding);
					}

					this.OnGameEvent(new GameEventArgs(GameEventId.NotationChanged));

					analyzeNode = notation.MoveCurrent;
					AnalyzeStart();
				}
				else
				{
					// No further step: the pass ends first, and the results are then completed
					// from the collected info.
					AnalyzerEnd();
					if (Settings.AnalyzerSettings.CommentInsert || continuousAnalyzeFlag)
					{
						if (Settings.AnalyzerSettings.Reverse)
						{
							AnalyzeInfo info = analyzeInfoList.GetInfo(currentNode.Number);
							if (info != null)
							{
								ThinkInfoItem c = info.ThinkInfo;
								if (c != null)
								{
									if (info.MoveData.BestMove == MoveMatche.Best || info.MoveData.BestMove == MoveMatche.Better)
									{
										info.MoveData.CommentAdd(string.Format("*{0} {1} {2}{3}",
										ShogiGUI.Properties.Resources.Analysis_Text,
										kifuEngineNo,
										info.MoveData.BestMove == MoveMatche.Best ? "○" : "△",
										c.ToString(Settings.AppSettings.MoveStyle, Settings.AppSettings.RankStyle)));
									}
									else
									{
										info.MoveData.CommentAdd(string.Format("*{0} {1} {2}",
										Properties.Resources.Analysis_Text,
										kifuEngineNo,
										c.ToString(Settings.AppSettings.MoveStyle, Settings.AppSettings.RankStyle)));
									}

									for (int i = 1; i < info.Items.Count; i++)
									{
										c = info.Items[i];
										info.MoveData.CommentAdd(string.Format("*{0} {1} {2}",
										Properties.Resources.Analysis_Text,
										kifuEngineNo,
										c.ToString(Settings.AppSettings.MoveStyle, Settings.AppSettings.RankStyle)));
									}
								}
							}
						}
					}
					// Total computes the per-side match counts used for the rate below.
					analyzeInfoList.Total();

					if (Settings.AnalyzerSettings.MatchRate)
					{
						if (Settings.AnalyzerSettings.CommentInsert || continuousAnalyzeFlag)
						{
							// The rate is an integer percentage of matches over counted moves, or
							// 0 when a side has none. Example: 37 matches in 50 moves gives 3700 /
							// 50 = 74.
							string str = string.Format(Properties.Resources.Analysis_comment_Text,
							analyzeInfoList.BlackMoveInfo.Count != 0 ? (analyzeInfoList.BlackMoveInfo.Matches * 100) / analyzeInfoList.BlackMoveInfo.Count : 0,
							analyzeInfoList.BlackMoveInfo.Matches,
							analyzeInfoList.BlackMoveInfo.Count,
							analyzeInfoList.WhiteMoveInfo.Count != 0 ? (analyzeInfoList.WhiteMoveInfo.Matches * 100) / analyzeInfoList.WhiteMoveInfo.Count : 0,
							analyzeInfoList.WhiteMoveInfo.Matches, analyzeInfoList.WhiteMoveInfo.Count);
							notation.MoveCurrent.CommentAdd(str);
							this.OnGameEvent(new GameEventArgs(GameEventId.NotationChanged));
						}
					}

					if (continuousAnalyzeAutoSave)
					{
						continuousAnalyzeAutoSave = false;
						autoSaveinner(continuousAnalyzeAutoSaveFilename, continuousAnalyzeAutoSaveEncoding);
					}
					OnGameEvent(new GameEventArgs(GameEventId.AnalyzeEnd));
				}
			}
			else
			{
				OnGameEvent(new GameEventArgs(GameEventId.StateChanged));
			}
		}

		/// <summary>
		/// Shared by both game engines and routed by the sender's colour. Info for a position other
		/// than the current one is dropped before the new lines are added; White's lines are added
		/// with the last argument true.
		/// </summary>
		private void PlayerUSIEngineBlack_InformationReceived(object sender, USIEngineInformationRecievedEventArgs e)
		{
			if(((PlayerUSIEngine)sender).PlayerColor == PlayerColor.Black)
			{
				if (this.thinkInfoBlack.Position != null)
				{
					if (!this.Notation.Position.HashKey.Equals(this.thinkInfoBlack.Position.HashKey))
					{
						this.thinkInfoBlack.Clear();
					}
				}
				this.thinkInfoBlack.Add(e.InfoList, this.notation.Position, this.notation.MoveCurrent, false);
				this.OnGameEvent(new GameEventArgs(GameEventId.BlackInformationReceived));
			}
			else
			{
				if (this.thinkInfoWhite.Position != null)
				{
					if (!this.Notation.Position.HashKey.Equals(this.thinkInfoWhite.Position.HashKey))
					{
						this.thinkInfoWhite.Clear();
					}
				}
				this.thinkInfoWhite.Add(e.InfoList, this.notation.Position, this.notation.MoveCurrent, true);
				this.OnGameEvent(new GameEventArgs(GameEventId.WhiteInformationReceived));
			}
		}

		/// <summary>
		/// Info from the analyzer replaces anything gathered for an older position, and the hint
		/// arrows are rebuilt from it each time.
		/// </summary>
		private void PlayerUSIEngineAnalyzer_InformationReceived(object sender, USIEngineInformationRecievedEventArgs e)
		{
			if (this.thinkInfoAnalyzer.Position != null)
			{
				if (!this.Notation.Position.HashKey.Equals(this.thinkInfoAnalyzer.Position.HashKey))
				{
					this.thinkInfoAnalyzer.Clear();
					this.hintInfo.Clear();
				}
			}
			this.thinkInfoAnalyzer.Add(e.InfoList, notation.Position, notation.MoveCurrent, notation.Position.Turn == ShogiLib.PlayerColor.White);
			this.hintInfo.UpdateInfo(thinkInfoAnalyzer, notation.Position, notation.MoveCurrent);
			this.OnGameEvent(new GameEventArgs(GameEventId.BlackInformationReceived));

		}

		/// <summary>
		/// A mate result is recorded in the analyzer info and, when enabled, also written as a
		/// comment on the current node.
		/// </summary>
		private void Analyzer_CheckMateReceived(object sender, USIEngineCheckMateRecievedEventArgs e)
		{
			this.thinkInfoAnalyzer.AddCheckMate(e.CheckMate, notation.Position, notation.MoveCurrent);
			if (Settings.CheckmateSettings.CommentInsert)
			{
				notation.MoveCurrent.CommentAdd(this.thinkInfoAnalyzer.Comment(Properties.Resources.SearchingMate_Text, 1, Settings.AppSettings.MoveStyle, Settings.AppSettings.RankStyle));
			}
			OnGameEvent(new GameEventArgs(GameEventId.CheckMate));
		}

		private void GameTimer_Timeout(object sender, EventArgs e)
		{
			// With timeouts disabled, a clock running out has no effect and the game goes on.
			if (!Settings.GameSettings.DisableTimeout)
			{
				this.GameOver(new MoveData(MoveType.Timeout));
			}
		}

		private void OnGameEvent(GameEventArgs e)
		{
			if (GameEvent != null)
			{
				GameEvent(this, e);
			}
		}

		/// <summary>
		/// Real players are disposed only when they are not the placeholders, and the placeholders
		/// are disposed last.
		/// </summary>
		public void Dispose()
		{
			if (gameTimer != null)
			{
				gameTimer.Dispose();
			}
			if (players[0] != playerDefaultBlack)
			{
				players[0].Dispose();
			}
			if (players[1] != playerDefaultWhite)
			{
				players[1].Dispose();
			}
			if (analyzer != null)
			{
				analyzer.Dispose();
			}

			if(playerDefaultBlack != null)
			{
				playerDefaultBlack.Dispose();
			}
			if (playerDefaultWhite != null)
			{
				playerDefaultWhite.Dispose();
			}
		}

		/// <summary>
		/// Saves a finished game under GetFileName in the game auto-save folder, or the working
		/// directory when none is set, using code page 932. Errors are ignored.
		/// </summary>
		private void KifuAutoSave()
		{
			string filename = GetFileName();

			string folder = Settings.GameSettings.AutoSaveFolder;
			if (folder == string.Empty)
			{
				folder = System.IO.Directory.GetCurrentDirectory();
			}
			try
			{
				Kifu kifu = new Kifu(false);
				kifu.Save(this.notation, folder + System.IO.Path.DirectorySeparatorChar + filename, System.Text.Encoding.GetEncoding(932));
			}
			catch
			{
			}
		}

		/// <summary>
		/// Saves the merged series as yyyyMMdd_HHmmss.kif built from the start time of the last
		/// game, in the same folder and encoding as KifuAutoSave.
		/// </summary>
		private void OneNotationSave()
		{
			string filename = string.Format("{0:D4}{1:D2}{2:D2}_{3:D2}{4:D2}{5:D2}.kif",
				gameStartTime.Year, gameStartTime.Month, gameStartTime.Day,
				gameStartTime.Hour, gameStartTime.Minute, gameStartTime.Second);

			string folder = Settings.GameSettings.AutoSaveFolder;
			if (folder == string.Empty)
			{
				folder = System.IO.Directory.GetCurrentDirectory();
			}
			try
			{
				Kifu kifu = new Kifu(false);
				kifu.Save(this.notation, folder + System.IO.Path.DirectorySeparatorChar + filename, System.Text.Encoding.GetEncoding(932));
			}
			catch
			{
			}
		}

		/// <summary>
		/// Returns the engine shown in the given pane, with its engine number, or null and 0 when
		/// there is none or the chosen player is not a PlayerUSIEngine. Black: Black's engine,
		/// overridden by the analyzer, or else by the kibitzer. White: White's engine, overridden
		/// by the kibitzer only while an analyzer exists. Any other colour: Black's then White's
		/// engine, overridden like Black.
		/// </summary>
		public PlayerUSIEngine GetUSIEnginePlayer(PlayerColor color, out int engineNo)
		{
			PlayerUSIEngine playerUSIEngine = null;
			IPlayer p = null;
			engineNo = 0;

			if (color == PlayerColor.Black)
			{
				if (BlackPlayer != playerDefaultBlack)
				{
					p = BlackPlayer;
					engineNo = blackEngineNo;
				}
				if (this.analyzer != null)
				{
					p = analyzer;
					engineNo = analyzerEngineNo;
				}
				else
				{
					if (kibitzer != null)
					{
						p = kibitzer.Analyzer;
						engineNo = kibitzer.EngineNo;
					}
				}
			}
			else if (color == PlayerColor.White)
			{
				if (WhitePlayer != playerDefaultWhite)
				{
					p = WhitePlayer;
					engineNo = whiteEngineNo;
				}
				if (this.analyzer != null)
				{
					if (kibitzer != null)
					{
						p = kibitzer.Analyzer;
						engineNo = kibitzer.EngineNo;
					}
				}
			}
			else
			{
				if (BlackPlayer != playerDefaultBlack)
				{
					p = BlackPlayer;
					engineNo = blackEngineNo;
				}
				else if (WhitePlayer != playerDefaultWhite)
				{
					p = WhitePlayer;
					engineNo = whiteEngineNo;
				}

				if (this.analyzer != null)
				{
					p = analyzer;
					engineNo = analyzerEngineNo;
				}
				else
				{
					if (kibitzer != null)
					{
						p = kibitzer.Analyzer;
						engineNo = kibitzer.EngineNo;
					}
				}
			}

			try
			{
				// A player that is not a PlayerUSIEngine makes the cast throw; the exception is
				// swallowed, and null is returned.
				playerUSIEngine = (PlayerUSIEngine)p;
			}
			catch
			{
			}

			return playerUSIEngine;
		}

		/// <summary>
		/// Refreshes thread counts shown in the panes after engine settings change. Cast failures
		/// for human players are ignored, and the analyzer's name is re-read from the engine list.
		/// </summary>
		public void UpdateThinkInfo()
		{
			PlayerUSIEngine pue;
			if (this.BlackPlayer != playerDefaultBlack)
			{
				try
				{
					pue = (PlayerUSIEngine)BlackPlayer;
					this.thinkInfoBlack.Threads = pue.GetThreads();
				}
				catch
				{

				}
			}
			if (this.WhitePlayer != playerDefaultWhite)
			{
				try
				{
					pue = (PlayerUSIEngine)WhitePlayer;
					this.thinkInfoWhite.Threads = pue.GetThreads();
				}
				catch
				{

				}
			}

			if(analyzer != null)
			{
				int engineNo = thinkInfoAnalyzer.EngineNo;
				thinkInfoAnalyzer.EngineName = Settings.EngineList[engineNo].Name;
				thinkInfoAnalyzer.Threads = analyzer.GetThreads();
			}
		}

		private void kibitzer_KibitzerEvent(object sender, KibitzerEventArgs e)
		{
			switch (e.EventId)
			{
				case KibitzerEventId.Connected:
					this.OnGameEvent(new GameEventArgs(GameEventId.StateChanged));
					break;
				case KibitzerEventId.Info:
					this.OnGameEvent(new GameEventArgs(GameEventId.BlackInformationReceived));
					break;
				case KibitzerEventId.BestMove:
					this.OnGameEvent(new GameEventArgs(GameEventId.StateChanged));
					break;
				// A mate result in checkmate mode is commented on the node the search started
				// from, which may no longer be the current node.
				case KibitzerEventId.CheckMate:
					if (hintMode == HintMode.CheckMate && Settings.CheckmateSettings.CommentInsert)
					{
						analyzeNode.CommentAdd(kibitzer.ThinkInfo.Comment(Properties.Resources.SearchingMate_Text, 1, Settings.AppSettings.MoveStyle, Settings.AppSettings.RankStyle));
					}
					this.OnGameEvent(new GameEventArgs(GameEventId.CheckMate));
					break;
				case KibitzerEventId.Disconnected:
					break;
			}
		}

		/// <summary>
		/// Builds "&lt;date&gt;_&lt;black&gt;vs&lt;white&gt;.kif". The recorded start date has
		/// colons and slashes removed and spaces turned into underscores. Without a recorded date,
		/// the game start time is formatted as yyyyMMdd_HHmmss. Names are passed through
		/// ReplaceInvalidFileNameChars.
		/// </summary>
		public string GetFileName()
		{
			string dateStr = string.Empty;
			if (notation.KifuInfos.ContainsKey("開始日時"))
			{
				dateStr = notation.KifuInfos["開始日時"];
				dateStr = dateStr.Replace(":", "");
				dateStr = dateStr.Replace("/", "");
				dateStr = dateStr.Replace(' ', '_');
				dateStr = StringUtils.ReplaceInvalidFileNameChars(dateStr);
			}
			else
			{
				dateStr = string.Format("{0:D4}{1:D2}{2:D2}_{3:D2}{4:D2}{5:D2}",
					gameStartTime.Year, gameStartTime.Month, gameStartTime.Day,
					gameStartTime.Hour, gameStartTime.Minute, gameStartTime.Second);
			}

			string filename = string.Format("{0}_{1}vs{2}.kif",
				dateStr,
				StringUtils.ReplaceInvalidFileNameChars(notation.BlackName),
				StringUtils.ReplaceInvalidFileNameChars(notation.WhiteName));

			return filename;
		}

		public void AddHint(int no, ThinkInfo info)
		{
			hintInfo.ExtAdd(no, info);
			OnGameEvent(new GameEventArgs(GameEventId.HintInfoChange));
		}

		/// <summary>
		/// The assistant hint set is created on first use. HintInfo returns it only while neither
		/// an analyzer nor a kibitzer is active.
		/// </summary>
		public void UpdateAssistantInfo(ThinkInfo info)
		{
			if (assistantInfo == null)
			{
				assistantInfo = new HintInfo();
			}

			assistantInfo.UpdateInfo(info, notation.Position, notation.Position.MoveLast);
			OnGameEvent(new GameEventArgs(GameEventId.HintInfoChange));
		}

		public void DelHint(int no)
		{
			hintInfo.ExtDel(no);
			OnGameEvent(new GameEventArgs(GameEventId.HintInfoChange));
		}

		/// <summary>
		/// Expands a file-name template: %b and %w become the player names, %d the recorded start
		/// date, %n the current move number and %m the marker. %d and %m become empty when there is
		/// no value. Example: "%b_%n" with Black "Foo" at move 12 gives "Foo_12". Colons and
		/// slashes are removed after expansion.
		/// </summary>
		public static string GetImageFileName(SNotation notation, string filebase)
		{
			string ret = filebase.Replace("%b", notation.BlackName);
			ret = ret.Replace("%w", notation.WhiteName);

			if (notation.KifuInfos.ContainsKey("開始日時"))
			{
				ret = ret.Replace("%d", notation.KifuInfos["開始日時"]);
			}
			else
			{
				ret = ret.Replace("%d", string.Empty);
			}

			ret = ret.Replace("%n", notation.MoveCurrent.Number.ToString());

			if (!string.IsNullOrEmpty(notation.MoveCurrent.Marker))
			{
				ret = ret.Replace("%m", notation.MoveCurrent.Marker);
			}
			else
			{
				ret = ret.Replace("%m", string.Empty);
			}

			ret = ret.Replace(":", string.Empty);
			ret = ret.Replace("/", string.Empty);

			ret = StringUtils.ReplaceInvalidFileNameChars(ret);

			return ret;
		}

	}
}
