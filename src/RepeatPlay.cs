/*
 * Keeps the score of a series of engine-versus-engine games played from one starting position.
 * Start resets the counts. Next is called before each game to count it and decide whether to go
 * on, and GameEnd credits the result to the totals and to each player's record. With swap set, the
 * players change sides by the parity of the game number, so GameEnd must follow the Next that
 * counted its game. Stop only raises a flag that Next acts on, while ForceStop ends the series at
 * once.
 */
using ShogiLib;

namespace ShogiGUI
{
    /// <summary>
    /// エンジンの連続対局テストで使うデータ。
    /// </summary>
    public class RepeatPlay
    {
        public RepeatPlay()
        {
            player1 = new RepeatPlayPlayerInfo();
            player2 = new RepeatPlayPlayerInfo();
        }

        // 開始局面
        private SNotation notation;

        /// <summary>
        /// Games left; zero means no limit, because Next never counts down from zero.
        /// </summary>
        private int remain;
        /// <summary>
        /// The number of games counted by Next so far; its parity picks the sides when swap is set.
        /// </summary>
        private int count;

        // 動作中か
        private bool playing;

        // 結果
        private int blackWin;

        private int whiteWin;
        private int draw;

        // 停止中か。playingがTrueのとき
        private bool stop;

        // 先後交代しているか
        private bool swap;

        /// <summary>
        /// プレイヤー情報
        /// </summary>
        private RepeatPlayPlayerInfo player1;

        /// <summary>
        /// プレイヤー情報
        /// </summary>
        private RepeatPlayPlayerInfo player2;

        /// <summary>
        /// 開始局面
        /// </summary>
        public SNotation Notation => notation;

        /// <summary>
        /// 動作中か
        /// </summary>
        public bool IsPlaying
        {
            get { return playing; }
        }

        /// <summary>
        /// 対局数
        /// </summary>
        public int Count
        {
            get { return count; }
        }

        /// <summary>
        /// 残り対局数
        /// </summary>
        public int Remain
        {
            get { return remain; }
        }

        /// <summary>
        /// 先手勝利数
        /// </summary>
        public int BlackWin
        {
            get { return blackWin; }
        }

        /// <summary>
        /// 後手勝利数
        /// </summary>
        public int WhiteWin
        {
            get { return whiteWin; }
        }

        /// <summary>
        /// 引き分け数
        /// </summary>
        public int Draw
        {
            get { return draw; }
        }

        /// <summary>
        /// 情報1
        /// </summary>
        public RepeatPlayPlayerInfo PlayerInfo1
        {
            get { return player1; }
        }

        /// <summary>
        /// 情報2
        /// </summary>
        public RepeatPlayPlayerInfo PlayerInfo2
        {
            get { return player2; }
        }

        public void Start(int remain, SNotation notation, string name1, string name2, bool swap)
        {
            this.remain = remain;
            count = 0;
            playing = true;
            blackWin = 0;
            whiteWin = 0;
            draw = 0;
            stop = false;
            this.swap = swap;

            if (notation == null)
            {
                this.notation = null;
            }
            else
            {
                this.notation = new SNotation(notation);
                this.notation.DeleteNotCurrent();
            }


            // Player records are reset along with the new names, so results from an earlier series
            // are lost.
            player1.Init(name1);
            player2.Init(name2);
        }

        // 対局が終了した時に呼ばれる
        public void GameEnd(PlayerResult blackResult)
        {
            RepeatPlayPlayerInfo black;
            RepeatPlayPlayerInfo white;
            if (swap)
            {
                // Count has already been raised by Next, so the first game has count 1 and puts
                // player2 on the black side; game 2 gives black back to player1.
                if ((count & 1) == 0)
                {
                    // 偶数対局
                    black = player1;
                    white = player2;
                }
                else
                {
                    // 奇数対局
                    black = player2;
                    white = player1;
                }
            }
            else
            {
                black = player1;
                white = player2;
            }

            // Games and side counts rise for every result, draws included, so Count can be more
            // than Win plus Lose.
            black.Count++;
            black.BlackCount++;
            white.Count++;
            white.WhiteCount++;

            switch (blackResult)
            {
                case PlayerResult.Win:
                {
                    blackWin++;
                    black.BlackWin++;
                    black.Win++;
                    white.Lose++;
                    white.WhiteLose++;
                    break;
                }
                case PlayerResult.Lose:
                {
                    whiteWin++;
                    black.Lose++;
                    black.BlackLose++;
                    white.Win++;
                    white.WhiteWin++;
                    break;
                }
                case PlayerResult.Draw:
                {
                    // A draw adds only to the total draw count; player records have no draw field.
                    draw++;
                    break;
                }
            }
        }

        // 繰り返して対局するか：対局開始の前に呼ばれる
        public bool Next()
        {
            if (!playing)
                return false;

            bool next = true;
            count++;
            // For example, with remain 2 the first call leaves 1 and returns true; the second
            // reaches 0, clears playing and returns false.
            if (remain != 0)
            {
                remain--;
                if (remain == 0)
                {
                    // 自動的にストップ
                    playing = false;
                    next = false;
                }
            }

            // A pending Stop ends the series here even if games remain; count has already been
            // raised by this call.
            if (stop)
            {
                // ユーザーによってストップした時
                playing = false;
                next = false;
            }

            return next;
        }

        // 停止させる
        public void Stop()
        {
            // The series keeps going until the next call to Next sees the flag.
            if (playing)
            {
                // エンジンを終了させようとして停止させる。
                stop = true;
            }
        }

        // 強制停止
        public void ForceStop()
        {
            if (playing)
            {
                playing = false;
                // Dropping the notation as well ends the series at once, without waiting for Next.
                notation = null;
            }
        }

        public override string ToString()
        {
            // Percentages leave draws out and truncate: 3 black wins and 1 white win give 75 and
            // 25, and with no decisive games both are 0.
            int total = BlackWin + WhiteWin;

            return string.Format(Properties.Resources.RepeatPlayResult2_Text,
                Count, BlackWin, total == 0 ? 0 : BlackWin * 100 / total,
                WhiteWin, total == 0 ? 0 : WhiteWin * 100 / total,
                Draw, PlayerInfo1.Name, PlayerInfo1.ToString(),
                PlayerInfo2.Name, PlayerInfo2.ToString());
        }
    }

    /// <summary>
    /// プレイヤー情報
    /// </summary>
    public class RepeatPlayPlayerInfo
    {
        public string Name; // プレイヤー名
        public int Win; // 勝利数
        public int Lose; // 敗北数
        public int Count; // 対局数
        public int BlackWin; // 先手の勝利数
        public int BlackLose; // 先手の敗北数
        public int BlackCount; // 先手の対局数
        public int WhiteWin; // 後手の勝利数
        public int WhiteLose; // 後手の敗北数
        public int WhiteCount; // 後手の対局数

        public void Init(string name)
        {
            Name = name;

            Win = 0;
            Lose = 0;
            Count = 0;
            BlackWin = 0;
            BlackLose = 0;
            BlackCount = 0;
            WhiteWin = 0;
            WhiteLose = 0;
            WhiteCount = 0;
        }

        // 勝率計算
        private int WinRate(int win, int lose)
        {
            int total = win + lose;
            if (total == 0)
                return 0;
            // Integer division truncates, so 2 wins and 1 loss give 66.
            return win * 100 / total;
        }

        public override string ToString()
        {
            // The overall, black-side and white-side win counts are each followed by their rate.
            return string.Format(Properties.Resources.RepeatPlayResult_Text,
                Win, WinRate(Win, Lose), BlackWin, WinRate(BlackWin, BlackLose), WhiteWin, WinRate(WhiteWin, WhiteLose));
        }
    }
}
