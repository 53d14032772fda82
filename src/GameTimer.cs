/*
 * Runs the game clock for both sides in milliseconds, with one GameTime per side indexed by the
 * color's AsInt value. Start records the calling thread's SynchronizationContext and starts the
 * side to move. After each move, ChnageTurn stops that side's stopwatch, charges the elapsed time
 * against its remaining time and flips the turn; TakeTurn must then be called to start the other
 * side. Each running turn arms a one-shot timer whose callback is posted back through the recorded
 * context, and a generation counter discards callbacks from turns already halted.
 */
using System;
using System.Diagnostics;
using System.Threading;
using ShogiLib;

namespace ShogiGUI
{
    /// <summary>
    /// 一方の持ち時間 (単位 ms)。Time と Byoyomi がともに 0 なら時間の制限なし
    /// </summary>
    public class GameTime
    {
        /// <summary>持ち時間</summary>
        public int Time;

        /// <summary>秒読み</summary>
        public int Byoyomi;

        /// <summary>残りの持ち時間 (手番中の経過は含まない)</summary>
        public int RemainTime;
    }

    /// <summary>
    /// 表示用の残り時間 (単位 ms)。HaveTime, HaveByoyomi は設定された持ち時間と秒読み
    /// </summary>
    public class GameRemainTime
    {
        public int Time;
        public int Byoyomi;
        public int HaveTime;
        public int HaveByoyomi;
    }

    /// <summary>
    /// 先後の対局時計。手番側の持ち時間と秒読みが尽きると、Start を呼んだスレッド(UIスレッド)で timeout を呼ぶ
    /// </summary>
    public class GameTimer : IDisposable
    {
        private readonly GameTime[] times = { new GameTime(), new GameTime() };
        private readonly EventHandler timeout;
        private readonly Stopwatch watch = new Stopwatch();
        private SynchronizationContext context;
        private Timer timer;
        private PlayerColor turn;
        private bool playing;
        /// <summary>
        /// Bumped whenever a timer is armed or dropped; a posted OnTimeout acts only when its
        /// captured value still matches.
        /// </summary>
        private int generation;

        public GameTimer(EventHandler timeout)
        {
            this.timeout = timeout;
        }

        public GameTime BlackTime => times[0];

        public GameTime WhiteTime => times[1];

        public GameRemainTime BlackRemainTime => GetRemainTime(PlayerColor.Black);

        public GameRemainTime WhiteRemainTime => GetRemainTime(PlayerColor.White);

        /// <summary>
        /// 持ち時間[分]と秒読み[秒]を設定する
        /// </summary>
        public void SetTime(int blackTime, int blackByoyomi, int whiteTime, int whiteByoyomi)
        {
            Stop();
            Set(times[0], blackTime, blackByoyomi);
            Set(times[1], whiteTime, whiteByoyomi);
        }

        private static void Set(GameTime time, int minutes, int seconds)
        {
            // Minutes and seconds become milliseconds: 10 and 30 give Time = RemainTime = 600000
            // and Byoyomi = 30000.
            time.Time = time.RemainTime = minutes * 60000;
            time.Byoyomi = seconds * 1000;
        }

        /// <summary>
        /// 消費時間[ms]を引いた持ち時間から再開する (続きから・待った)
        /// </summary>
        public void SetRestartTime(int blackUsed, int whiteUsed)
        {
            // Counts from the full Time, not the current RemainTime, so a repeated call does not
            // subtract twice; a Time of 600000 with 650000 used gives 0.
            times[0].RemainTime = Math.Max(0, times[0].Time - blackUsed);
            times[1].RemainTime = Math.Max(0, times[1].Time - whiteUsed);
        }

        /// <summary>
        /// 対局開始。turn の時計を動かす
        /// </summary>
        public void Start(PlayerColor turn)
        {
            context = SynchronizationContext.Current;
            this.turn = turn;
            playing = true;
            TakeTurn();
        }

        /// <summary>
        /// 時計を止め、今の手の消費時間[ms]を返す。次の Start まで TakeTurn は何もしない
        /// </summary>
        public int Stop()
        {
            playing = false;
            return Halt();
        }

        /// <summary>
        /// 指した側の時計を止めて手番を替え、その手の消費時間[ms]を返す。相手の時計は TakeTurn で動かす
        /// </summary>
        public int ChnageTurn()
        {
            int time = Halt();
            turn = turn.Opp();
            return time;
        }

        /// <summary>
        /// 手番側の時計を動かす (対局中だけ)
        /// </summary>
        public void TakeTurn()
        {
            // A second call while the clock runs does not restart the current turn; Halt must stop
            // it first.
            if (!playing || watch.IsRunning)
            {
                return;
            }
            watch.Restart();
            GameTime time = times[turn.AsInt()];
            if (time.Time != 0 || time.Byoyomi != 0)
            {
                int gen = ++generation;
                // Fires once after RemainTime + Byoyomi ms, so 0 + 30000 gives 30 s. With no
                // captured context, the plain SynchronizationContext runs OnTimeout on a
                // thread-pool thread.
                timer = new Timer(x => (context ?? new SynchronizationContext()).Post(y => OnTimeout(gen), null),
                    null, time.RemainTime + time.Byoyomi, Timeout.Infinite);
            }
        }

        private void OnTimeout(int gen)
        {
            if (gen == generation && watch.IsRunning)
            {
                timeout?.Invoke(this, EventArgs.Empty);
            }
        }

        private int Halt()
        {
            if (!watch.IsRunning)
            {
                return 0;
            }
            watch.Stop();
            Dispose();
            int elapsed = (int)watch.ElapsedMilliseconds;
            GameTime time = times[turn.AsInt()];
            // Overrun beyond the remaining time is not taken from Byoyomi, so once RemainTime
            // reaches 0 every move gets the full Byoyomi again.
            time.RemainTime = Math.Max(0, time.RemainTime - elapsed);
            return elapsed;
        }

        private GameRemainTime GetRemainTime(PlayerColor color)
        {
            GameTime time = times[color.AsInt()];
            // Elapsed time counts only for the side whose clock is running. With RemainTime 5000,
            // Byoyomi 30000 and 8000 ms elapsed, remain is -3000, giving Time 0 and Byoyomi 27000.
            int remain = time.RemainTime - (watch.IsRunning && turn == color ? (int)watch.ElapsedMilliseconds : 0);
            return new GameRemainTime
            {
                Time = Math.Max(0, remain),
                Byoyomi = Math.Max(0, time.Byoyomi + Math.Min(0, remain)),
                HaveTime = time.Time,
                HaveByoyomi = time.Byoyomi,
            };
        }

        public void Dispose()
        {
            // Only drops the current timer and invalidates pending callbacks. Halt calls it on
            // every stop, so the clock stays usable afterwards.
            generation++;
            timer?.Dispose();
            timer = null;
        }
    }
}
