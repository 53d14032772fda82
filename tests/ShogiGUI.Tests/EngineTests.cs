/*
 * Runs USIEngine against UsiEngine.exe from the test output folder and checks what it sends back.
 * The constructor subscribes to a fresh engine's events. Best-move and checkmate replies go into
 * one blocking queue, info events into another, and Next<T> waits on the first queue so replies
 * are asserted in arrival order. Each test connects, then sends go or stop with a transaction
 * number and looks for that number on the replies.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using ShogiLib;
using Xunit;

namespace ShogiGUI.Tests
{
    /// <summary>
    /// USIEngine against the stand-in engine (stubs/UsiEngine), which the test project copies next to the tests.
    /// </summary>
    public class EngineTests : IDisposable
    {
        /// <summary>
        /// Built from the base directory rather than the working directory, so the engine is found
        /// wherever the runner starts.
        /// </summary>
        private static readonly string EnginePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UsiEngine.exe");
        private readonly USIEngine engine;
        /// <summary>
        /// Best-move and checkmate replies share this queue so their relative order is kept;
        /// Next&lt;T&gt; asserts the type of whatever comes first.
        /// </summary>
        private readonly BlockingCollection<EventArgs> replies = new BlockingCollection<EventArgs>();
        /// <summary>
        /// Read only as a ToArray snapshot, after the best move for that go has been taken.
        /// </summary>
        private readonly BlockingCollection<USIEngineInformationRecievedEventArgs> infos = new BlockingCollection<USIEngineInformationRecievedEventArgs>();

        public EngineTests()
        {
            // without a UI context the events come in order on the reader thread
            SynchronizationContext.SetSynchronizationContext(null);
            engine = new USIEngine();
            engine.BestMoveRecievedEvent += (s, e) => replies.Add(e);
            engine.CheckMateRecievedEvent += (s, e) => replies.Add(e);
            engine.InformationRecievedEvent += (s, e) => infos.Add(e);
        }

        public void Dispose()
        {
            engine.Dispose();
        }

        private void Connect(int multiPv = 1)
        {
            var info = new EngineInfo { Path = EnginePath, Encording = EngineEncording.UTF8 };
            info.OptionList.Add(new EngineOption("MultiPV", multiPv));
            Assert.Equal(USIEngineError.NO_ERROR, engine.Connect(EnginePath, true, false, info));
        }

        private T Next<T>(int ms = 10000) where T : EventArgs
        {
            EventArgs e;
            // TryTake waits up to ms milliseconds, and null means nothing arrived, which tests use
            // to assert silence. An event of another type fails IsType rather than being skipped.
            return replies.TryTake(out e, ms) ? Assert.IsType<T>(e) : null;
        }

        private static string Text(USIMove m)
        {
            // File digit plus a rank letter counted from 'a', so (7, 6) gives "7f".
            Func<int, int, string> sq = (suji, dan) => suji.ToString() + (char)('a' + dan - 1);
            // Drops index "PLNSGBR" by Piece minus one and add "*". Board moves join the two
            // squares and add "+" only for PROMOTION_FLAG, so a promoting bishop reads "8h2b+".
            return m.MoveType == USIMoveType.DROP ? "PLNSGBR"[(int)m.Piece - 1] + "*" + sq(m.ToSuji, m.ToDan)
                : sq(m.FromSuji, m.FromDan) + sq(m.ToSuji, m.ToDan) + (m.MoveType == USIMoveType.PROMOTION_FLAG ? "+" : string.Empty);
        }

        [Fact]
        public void CheckEngineReadsIdAndOptions()
        {
            Assert.Equal(USIEngineError.NO_ERROR, engine.CheckEngine(EnginePath, true));
            Assert.Equal("UsiEngine (stand-in)", engine.Name);
            Assert.Equal("ShogiGUI project", engine.Author);
            var multiPv = Assert.IsType<USIOptionSpin>(engine.EngineOptions["MultiPV"]);
            Assert.Equal(new object[] { 1, 1, 10 }, new object[] { multiPv.DefaultValue, multiPv.Min, multiPv.Max });
            Assert.Equal(false, ((USIOption)engine.EngineOptions["USI_Ponder"]).DefaultValue);
            Assert.Equal(new[] { "Capture", "First", "Resign" }, Assert.IsType<USIOptionCombo>(engine.EngineOptions["Style"]).StringList);
            Assert.Equal(string.Empty, ((USIOption)engine.EngineOptions["Comment"]).DefaultValue);
            Assert.Equal(USIOptionType.FILENAME, ((USIOption)engine.EngineOptions["BookFile"]).Type);
            // A path with no file behind it must give START_FAILED.
            Assert.Equal(USIEngineError.START_FAILED, engine.CheckEngine(EnginePath + ".missing", true));
        }

        [Fact]
        public void GoGivesLegalBestMoveAndInfo()
        {
            Connect(2);
            // After 7g7f 3c3d 8h2b+ a promoted bishop sits on 2b, so the material reply asserted
            // below is the silver from 3a taking it. 5 is the transaction number every event must
            // carry.
            Assert.Equal(USIEngineError.NO_ERROR, engine.Go(new USIEngineGoOption(60000, 60000, 1000) { Moves = "7g7f 3c3d 8h2b+" }, 5));
            var bm = Next<USIEngineBestMoveRecievedEventArgs>();
            Assert.Equal(5, bm.TransactionNo);
            Assert.Equal("3a2b", Text(bm.BestMove.Move));     // the recapture, by material
            var notation = new SNotation();
            // The game is replayed including the best move, so the ponder move is checked as a
            // legal reply to 3a2b.
            Sfen.LoadNotation(notation, "position startpos moves 7g7f 3c3d 8h2b+ 3a2b");
            notation.Last();
            Assert.True(MoveCheck.IsValid(notation.Position, Sfen.ParseMove(notation.Position, Text(bm.BestMove.Ponder))));

            // The best move has already been taken and events arrive in order, so all info for
            // this go is queued by now.
            var lines = infos.ToArray();
            Assert.All(lines, e => Assert.Equal(5, e.TransactionNo));
            var items = lines.SelectMany(e => e.InfoList).ToList();
            Assert.Contains(items, x => x is USIInfoMultiPv && ((USIInfoMultiPv)x).MultiPv == 2);
            Assert.Contains(items, x => x is USIInfoPv && Text(((USIInfoPv)x).Moves[0]) == "3a2b");
            Assert.Contains(items, x => x is USIInfoScoreCP);
            Assert.Contains(items, x => x is USIInfoString && ((USIInfoString)x).Message.StartsWith("合法手"));
            foreach (Type t in new[] { typeof(USIInfoDepth), typeof(USIInfoSelDepth), typeof(USIInfoNodes), typeof(USIInfoNps), typeof(USIInfoHashFull), typeof(USIInfoCurMove), typeof(USIInfoTime) })
                Assert.Contains(items, x => x.GetType() == t);
        }

        [Theory]
        [InlineData("4k4/9/4P4/9/9/9/9/9/9 b G 1", 1, "G*5b")]
        [InlineData("k7l/6s2/9/B8/9/9/9/9/9 b GR 1", 3, "R*6a")]
        [InlineData("lnsgkgsnl/1r5b1/ppppppppp/9/9/9/PPPPPPPPP/1B5R1/LNSGKGSNL b - 1", 0, null)]
        public void GoMateFindsMateOrNoMate(string sfen, int plies, string first)
        {
            Connect();
            engine.Go(new USIEngineGoOption(USIEngineGoType.MATE, 1000) { Sfen = sfen }, 3);
            var cm = Next<USIEngineCheckMateRecievedEventArgs>();
            Assert.Equal(3, cm.TransactionNo);
            // plies 0 means no mate: the result must be NOMATE. A null Moves reads as count 0
            // through ?? and as a null first move through ?.
            Assert.Equal(plies == 0 ? USICheckMateResult.NOMATE : USICheckMateResult.MATE, cm.CheckMate.Result);
            Assert.Equal(plies, cm.CheckMate.Moves?.Count ?? 0);
            Assert.Equal(first, cm.CheckMate.Moves?.Select(Text).First());
        }

        [Fact]
        public void EngineThreadCancelDoesNotWaitOutItsTimeout()
        {
            var watch = Stopwatch.StartNew();
            // Created and cancelled without connecting; Cancel must return within 5 seconds.
            new EngineThread(engine).Cancel();
            Assert.InRange(watch.ElapsedMilliseconds, 0, 5000);
        }

        [Fact]
        public void StopAnswersTheGoItStopsAndNothingWhenIdle()
        {
            Connect();
            // Null limits give an unlimited search, so no best move may come within half a second.
            engine.Go(new USIEngineGoOption(null, null, null), 7);        // go infinite
            Assert.Null(Next<USIEngineBestMoveRecievedEventArgs>(500));
            // Stop is followed at once by a timed go. The stopped search must still answer 7
            // before the new one answers 8.
            engine.Stop();
            engine.Go(new USIEngineGoOption(1000L, null, null), 8);
            Assert.Equal(7, Next<USIEngineBestMoveRecievedEventArgs>().TransactionNo);
            Assert.Equal(8, Next<USIEngineBestMoveRecievedEventArgs>().TransactionNo);
            // With no search running, Stop must cause no further best move.
            engine.Stop();
            Assert.Null(Next<USIEngineBestMoveRecievedEventArgs>(500));
        }
    }
}
