/*
 * Runs Game end to end against the engine executable in the test output folder. A PumpContext acts
 * as the UI thread: work that the game, its engines and its clocks post back runs on the test
 * thread, and only while a test pumps. The constructor swaps the static Settings for fresh ones,
 * and Dispose puts them back together with the earlier synchronization context. The game's event
 * handler records every event id and reposts Delay and RepeatNext the way the main window does.
 * Tests therefore wait in Pump on a condition over the game state or the recorded events.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ShogiLib;
using Xunit;

namespace ShogiGUI.Tests
{
    /// <summary>
    /// Tests that change the static Settings run alone.
    /// </summary>
    [CollectionDefinition("Game", DisableParallelization = true)]
    public class GameCollection
    {
    }

    /// <summary>
    /// Stands in for the UI thread: what is posted to it runs on the thread that calls Pump.
    /// </summary>
    public sealed class PumpContext : SynchronizationContext
    {
        /// <summary>
        /// Unbounded queue of posted callbacks. Post only adds to it, so nothing runs until Pump
        /// takes an item on the pumping thread, one at a time in post order.
        /// </summary>
        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

        public override void Post(SendOrPostCallback d, object state)
        {
            queue.Add(() => d(state));
        }

        /// <summary>
        /// Returns the same instance instead of the base class's new context, which posts to the
        /// thread pool, so code that copies the current context still posts into this queue.
        /// </summary>
        public override SynchronizationContext CreateCopy()
        {
            return this;
        }

        /// <summary>
        /// Runs posted work until done() holds; fails after timeout ms.
        /// </summary>
        public void Pump(Func<bool> done, int timeout = 30000)
        {
            var watch = Stopwatch.StartNew();
            // The condition is checked before each take, so Pump returns at once when done()
            // already holds, and queued work stays unrun.
            while (!done())
            {
                // Asserting inside the loop turns a hang into a failed test. With an empty queue
                // the check still runs about every 20 ms.
                Assert.True(watch.ElapsedMilliseconds < timeout, "timed out");
                Action action;
                // The 20 ms take keeps the loop from spinning while it still re-checks done() and
                // the timeout.
                if (queue.TryTake(out action, 20))
                {
                    action();
                }
            }
        }

        /// <summary>
        /// Pumps until the task completes, so continuations posted back to this context can run
        /// here instead of waiting forever.
        /// </summary>
        public void Wait(Task task)
        {
            Pump(() => task.IsCompleted);
            // GetResult rethrows the task's own exception if it faulted, rather than an
            // AggregateException.
            task.GetAwaiter().GetResult();
        }
    }

    /// <summary>
    /// Game with the stand-in engine (stubs/UsiEngine) as engine 0.
    /// </summary>
    [Collection("Game")]
    public class GameTests : IDisposable
    {
        private static readonly string EnginePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UsiEngine.exe");
        /// <summary>
        /// The current context and static settings are captured when the instance is created,
        /// before the constructor replaces them, and Dispose restores them.
        /// </summary>
        private readonly SynchronizationContext savedContext = SynchronizationContext.Current;
        private readonly List<EngineInfo> savedEngines = Settings.EngineList;
        private readonly GameSettings savedGame = Settings.GameSettings;
        private readonly AnalyzerSettings savedAnalyzer = Settings.AnalyzerSettings;
        private readonly PumpContext ui = new PumpContext();
        /// <summary>
        /// Every GameEventId raised, in order. Pump conditions read it, for example through
        /// events.Last().
        /// </summary>
        private readonly List<GameEventId> events = new List<GameEventId>();
        private readonly Game game;
        /// <summary>
        /// Kept in a field so that the RepeatNext handler restarts with the same parameters.
        /// </summary>
        private GameStartParam param;

        public GameTests()
        {
            // A single engine at index 0. HintStart, ConsiderStart and AnalyzerStart with 0 pick
            // it.
            Settings.EngineList = new List<EngineInfo> { new EngineInfo { Name = "stand-in", Path = EnginePath, Encording = EngineEncording.UTF8 } };
            Settings.GameSettings = new GameSettings();
            Settings.AnalyzerSettings = new AnalyzerSettings();
            game = new Game();
            // The next step is posted to the pump rather than called inside the handler, so it
            // runs after the event has returned.
            game.GameEvent += (s, e) =>
            {
                events.Add(e.EventId);
                // what the main window does after the piece animation and between repeated games
                if (e.EventId == GameEventId.Delay)
                {
                    ui.Post(x => game.TakeTurn(), null);
                }
                else if (e.EventId == GameEventId.RepeatNext)
                {
                    ui.Post(x => game.GameStart(param), null);
                }
            };
        }

        public void Dispose()
        {
            // Stop comes before Dispose so that a running game or analysis ends first. The statics
            // are then restored for the next test in the collection.
            game.Stop();
            game.Dispose();
            Settings.EngineList = savedEngines;
            Settings.GameSettings = savedGame;
            Settings.AnalyzerSettings = savedAnalyzer;
            SynchronizationContext.SetSynchronizationContext(savedContext);
        }

        /// <summary>
        /// xunit sets its own context around each test method, so ours is set here, before the game makes its
        /// engines and clocks (they post to the context current when made).
        /// </summary>
        private void UseUi()
        {
            SynchronizationContext.SetSynchronizationContext(ui);
        }

        /// <summary>
        /// Time is in minutes and byoyomi in seconds. For example, time 1 and byoyomi 10 give
        /// HaveTime 60000 and Byoyomi 10000 ms, as the first test asserts.
        /// </summary>
        private void Start(int black, int white, int time, int byoyomi, GameStartPosition position = GameStartPosition.InitialPosition)
        {
            UseUi();
            param = new GameStartParam
            {
                BlackNo = black, WhiteNo = white, BlackName = "b", WhiteName = "w", Handicap = Handicap.HIRATE,
                BlackTime = time, WhiteTime = time, BlackByoyomi = byoyomi, WhiteByoyomi = byoyomi, GameStartPosition = position,
            };
            // The start task's continuations post to ui, so it is awaited by pumping, not
            // blocking.
            ui.Wait(game.GameStart(param));
            Assert.Equal(GameMode.PLAY, game.GameMode);
        }

        private void Load(string usi)
        {
            UseUi();
            // Loads a USI position command and moves to its last node, so Position is the one
            // after all listed moves. Start with CurrentPositionKeep then plays on from there.
            Sfen.LoadNotation(game.Notation, usi);
            game.Notation.Last();
        }

        private MoveDataEx Move(string usi)
        {
            // Parses against the current position, so it must be called while that is the position
            // the move is played from.
            return Sfen.ParseMove(game.Notation.Position, usi);
        }

        private void Play(string usi)
        {
            game.MakeMove(Move(usi), null, false);
        }

        [Fact]
        public void HumanAgainstEngineGetsLegalRepliesAndTheClocksRun()
        {
            // Black (0) moves by hand and White (1) is the engine, with 1 minute each and 10 s
            // byoyomi.
            Start(0, 1, 1, 10);
            foreach (string move in new[] { "7g7f", "2g2f" })
            {
                // The 100 ms sleep makes each recorded Black time at least 100, which the InRange
                // on mine.Time needs.
                Thread.Sleep(100);
                Play(move);
                MoveNode mine = game.Notation.MoveCurrent;
                // Waits for the engine's reply, seen as Black to move again with TakeTurn as the
                // latest event.
                ui.Pump(() => game.Turn == PlayerColor.Black && events.Last() == GameEventId.TakeTurn);
                MoveNode reply = game.Notation.MoveCurrent;
                // The reply must be the direct child of Black's move, and legal.
                Assert.Same(mine, reply.Parent);
                Assert.True(reply.MoveType.IsMove() && !reply.Iregal);
                Assert.InRange(mine.Time, 100, 5000);
            }
            game.UpdateTime();
            // Black has spent at least 2 × 100 ms, so its clock is at most 60000 - 200.
            Assert.InRange(game.BlackRemainTime.Time, 1, 60000 - 200);
            Assert.InRange(game.WhiteRemainTime.Time, 1, 60000);
            Assert.Equal(new[] { 60000, 10000 }, new[] { game.BlackRemainTime.HaveTime, game.BlackRemainTime.Byoyomi });

            game.Matta();
            game.UpdateTime();
            // Four plies were played, so ending at move 2 means Matta took back one move from each
            // side.
            Assert.Equal(2, game.Notation.MoveCurrent.Number);
            int used = game.Notation.TotalTime(PlayerColor.Black);
            // Black's remaining time must equal 60000 minus the time the notation still records
            // for Black. The 1000 ms lower margin allows for its running clock.
            Assert.InRange(game.BlackRemainTime.Time, 60000 - used - 1000, 60000 - used);
        }

        [Fact]
        public void EnginesPlayToTheEndAndRepeatPlayCountsTheWins()
        {
            // With repeat play on, the RepeatNext handler starts the second game and RepeatEnd
            // follows the last one.
            Settings.GameSettings.RepeatPlay = true;
            Settings.GameSettings.NumberOfRepeatPlay = 2;
            // Black holds a gold in hand against a lone king on 5a with a pawn on 5c, so G*5b
            // mates at once (see MateSearchGivesTheMate).
            Load("position sfen 4k4/9/4P4/9/9/9/9/9/K8 b G 1");
            // Both sides are engine players with no time limit, starting from the loaded position.
            Start(1, 1, 0, 0, GameStartPosition.CurrentPositionKeep);
            ui.Pump(() => events.Contains(GameEventId.RepeatEnd));
            Assert.Equal(2, events.Count(x => x == GameEventId.GameOver));
            MoveNode result = game.Notation.MoveCurrent;
            Assert.Equal(MoveType.ResultFlag, result.MoveType);
            // The mate is move 1, so the result node is number 2.
            Assert.Equal(2, result.Number);
            // Order: games played, Black wins, White wins, draws.
            Assert.Equal(new[] { 2, 2, 0, 0 }, new[] { game.RepeatPlay.Count, game.RepeatPlay.BlackWin, game.RepeatPlay.WhiteWin, game.RepeatPlay.Draw });
            Assert.Equal(2, game.RepeatPlay.PlayerInfo1.BlackWin);
            Assert.Equal(GameMode.INPUT, game.GameMode);
        }

        [Fact]
        public void ConsiderFillsThinkInfoAndFollowsThePosition()
        {
            Load("position startpos moves 7g7f 3c3d");
            // Goes back to the start so the first PV is for the initial position.
            game.Notation.First();
            ui.Wait(game.ConsiderStart(0));
            // A PV alone is not enough: its position must be the one shown, compared by hash key.
            Func<bool> filled = () => game.ThinkInfoAnalyzer.HasPV() && game.ThinkInfoAnalyzer.Position.HashKey.Equals(game.Notation.Position.HashKey);
            ui.Pump(filled);
            game.Notation.Last();
            // Must report true so the analyzer follows the jump to the position after 3c3d. The
            // second pump then waits for a PV of that position.
            Assert.True(game.NotifyNotationChanged());
            ui.Pump(filled);
            Assert.Equal(Move("8h2b+"), game.ThinkInfoAnalyzer.GetThinkInfoItem(1).MoveDataList[0]);
            Assert.Equal(GameMode.CONSIDER, game.GameMode);
        }

        [Fact]
        public void AnalysisWritesCommentsAndMatchCounts()
        {
            Load("position startpos moves 7g7f 3c3d 8h2b+ 3a2b");
            ui.Wait(game.AnalyzerStart(0, false));
            ui.Pump(() => events.Contains(GameEventId.AnalyzeEnd));
            List<MoveNode> nodes = game.Notation.MoveNodes.ToList();
            // MoveNodes has five entries for four plies, and every one gets a comment that starts
            // with "*" and the analysis text.
            Assert.All(nodes, n => Assert.Contains(n.CommentList, c => c.StartsWith("*" + Properties.Resources.Analysis_Text)));
            // Entries 3 and 4 are 8h2b+ and 3a2b, and each must match the engine's best move.
            Assert.Equal(new[] { MoveMatche.Best, MoveMatche.Best }, new[] { nodes[3].BestMove, nodes[4].BestMove });
            var info = game.AnalyzeInfoList;
            // Each side played 2 moves and 1 matched. The comment below therefore gets 50 (1 of 2)
            // for each side.
            Assert.Equal(new[] { 2, 1, 2, 1 }, new[] { info.BlackMoveInfo.Count, info.BlackMoveInfo.Matches, info.WhiteMoveInfo.Count, info.WhiteMoveInfo.Matches });
            Assert.Contains(string.Format(Properties.Resources.Analysis_comment_Text, 50, 1, 2, 50, 1, 2), nodes[4].CommentList);
            Assert.True(info.NotationFlag);
            Assert.Equal(GameMode.INPUT, game.GameMode);
        }

        [Fact]
        public void BookMoveAfterAMissedPonderIsTheEnginesOnlyReply()
        {
            // Drives a PlayerUSIEngine directly as White with USI_Ponder on, outside Game.
            UseUi();
            var info = new EngineInfo(Settings.EngineList[0]);
            info.OptionList.Add(new EngineOption("USI_Ponder", true));
            var player = new PlayerUSIEngine(PlayerColor.White, info);
            var replies = new List<PlayerMakeMoveEventArgs>();
            player.BestMoveEvent += (s, e) => replies.Add(e);
            Assert.True(player.Init());
            var line = new SNotation();
            using (var timer = new GameTimer(null))
            {
                timer.SetTime(0, 1, 0, 1);
                Load("position startpos moves 7g7f");
                player.TakeTurn(game.Notation, timer);
                // The first reply carries both a best move and a predicted Black move (Ponder).
                ui.Pump(() => replies.Count == 1);
                game.Notation.AddMove(new MoveDataEx(replies[0].MoveData));
                player.GoPonder(game.Notation, timer);

                // Black does not play the predicted reply, and the position after it is in the book
                Func<string[], string> legal = list => list.First(m => MoveCheck.IsValid(game.Notation.Position, Move(m)) && Move(m).ToSquare != replies[0].Ponder.ToSquare);
                game.Notation.AddMove(Move(legal(new[] { "9g9f", "1g1f", "2g2f" })));
                // The book line is the game so far plus one legal White reply, so the book holds
                // the position now on the board.
                Sfen.LoadNotation(line, Sfen.NotationToString(game.Notation) + " " + legal(new[] { "9c9d", "1c1d", "3c3d" }));
                var book = new SBook();
                book.Add(line, new SBookAddOption { Moves = 100 });
                player.SetBook(book, new BookInfo { Moves = 100 });
                player.TakeTurn(game.Notation, timer);
                var watch = Stopwatch.StartNew();
                // Pumps a full second after the second TakeTurn so that any further best move
                // would also arrive and break the count of 2.
                ui.Pump(() => watch.ElapsedMilliseconds > 1000);
            }
            player.End();
            Assert.Equal(2, replies.Count);
            // The only reply after the missed ponder is the book move.
            Assert.Equal(line.MoveNodes.Last().ToSquare, replies[1].MoveData.ToSquare);
        }

        [Fact]
        public void HintGivesTheEnginesMoves()
        {
            Load("position startpos moves 7g7f 3c3d");
            game.HintStart(0, HintMode.Hint);
            // Waits until the hint has a current move and at least one move in its first list.
            ui.Pump(() => game.HintInfo.MoveCurrent != null && game.HintInfo.MoveArray[0].Count != 0);
            // The hint must belong to the current position and last move.
            Assert.True(game.HintInfo.IsEqual(game.Notation.Position.HashKey, game.Notation.Position.MoveLast));
            Assert.Equal(Move("8h2b+"), game.HintInfo.MoveArray[0][0]);

            // another engine for the same hint mode replaces the running one
            Settings.EngineList.Add(new EngineInfo { Name = "second", Path = EnginePath, Encording = EngineEncording.UTF8 });
            game.HintStart(1, HintMode.Hint);
            // Checked right after the call without pumping, so the swap to the second engine shows
            // at once.
            Assert.Equal("second", game.ThinkInfoMate.EngineName);
        }

        [Fact]
        public void MateSearchGivesTheMate()
        {
            Load("position sfen 4k4/9/4P4/9/9/9/9/9/K8 b G 1");
            game.HintStart(0, HintMode.Mate);
            ui.Pump(() => events.Contains(GameEventId.CheckMate));
            Assert.Equal(ThinkInfoCheckMate.MATE, game.ThinkInfoMate.CheckMate);
            // Mate in 1, by the gold drop.
            Assert.Equal(1, game.ThinkInfoMate.CheckMateNum);
            Assert.Equal(Move("G*5b"), game.ThinkInfoMate.GetThinkInfoItem(1).MoveDataList[0]);
        }

        [Theory]
        [InlineData("w", ThinkInfoCheckMate.THREAT_MATE)]
        [InlineData("b", ThinkInfoCheckMate.MATE)]
        public void KibitzerKeepsAMateAndLooksForAThreatWhenThereIsNone(string turn, ThinkInfoCheckMate found)
        {
            // White has nothing that can mate, so with Threatmate on, "w" must report Black's mate
            // threat. With "b", Black's mate itself is found.
            Load("position sfen 4k4/9/4P4/9/9/9/9/9/K8 " + turn + " G 1");
            var kibitzer = new Kibitzer(0, "stand-in", Settings.EngineList[0]) { Threatmate = true };
            kibitzer.Connect();
            kibitzer.Start(game.Notation, 10, true);
            ui.Pump(() => kibitzer.ThinkInfo.CheckMate != ThinkInfoCheckMate.NONE);
            kibitzer.Disconnect();
            Assert.Equal(found, kibitzer.ThinkInfo.CheckMate);
        }

        [Theory]
        [InlineData("startpos", "5i5h 5a5b 5h5i 5b5a", 13, MoveType.Repetition)]
        [InlineData("sfen 8k/9/9/9/9/9/9/9/K6R1 b - 1", "2i1i 1a2a 1i2i 2a1a", 13, MoveType.WinFoul)]
        [InlineData("sfen 8k/9/9/9/9/9/9/9/K7R w - 1", "1a2a 1i2i 2a1a 2i1i", 13, MoveType.LoseFoul)]
        [InlineData("startpos", "5i5g", 1, MoveType.WinFoul)]
        public void RepetitionOrAnIllegalMoveEndsTheGame(string start, string cycle, int moves, MoveType result)
        {
            Load("position " + start);
            // Human against human with no clocks, so Play alone drives the game.
            Start(0, 0, 0, 0, GameStartPosition.CurrentPositionKeep);
            string[] cycleMoves = cycle.Split(' ');
            // Plays the cycle over and over until the game leaves PLAY. With moves = 13 the result
            // node is number 14, and the one-move row ends at 2.
            for (int i = 0; game.GameMode == GameMode.PLAY; i++)
            {
                Play(cycleMoves[i % cycleMoves.Length]);
            }
            Assert.Equal(result, game.Notation.MoveCurrent.MoveType);
            Assert.Equal(moves + 1, game.Notation.MoveCurrent.Number);
        }

        [Fact]
        public void TheSideToMoveLosesOnTime()
        {
            // No main time and 1 s byoyomi. After Black's move, White never plays and loses after
            // about 1000 ms.
            Start(0, 0, 0, 1);
            Play("7g7f");
            ui.Pump(() => game.GameMode != GameMode.PLAY, 5000);
            MoveNode last = game.Notation.MoveCurrent;
            Assert.Equal(MoveType.Timeout, last.MoveType);
            // The timeout node is White's, and its time lies between 900 and 3000 ms.
            Assert.Equal(PlayerColor.White, last.Turn);
            Assert.InRange(last.Time, 900, 3000);
        }
    }
}
