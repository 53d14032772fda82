/*
 * Runs one engine process over redirected standard input and output. Connect and CheckEngine call
 * Start, which launches a background reader thread and sends usi. The calling thread then blocks
 * in Wait until the reader sets usiok or readyok, Cancel is called, the pipe closes or time runs
 * out. Commands go through Send under the sync lock. The reader turns each output line into name,
 * option or flag updates, or into events posted to the captured context. The searches queue and
 * infoTransactionNo are shared between Go and the reader under the same lock.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace ShogiGUI
{
    /// <summary>
    /// USIエンジンのプロセスを1つ持ち、コマンドを送り応答をイベントにするクラス
    /// </summary>
    /// <remarks>
    /// 応答は1本の読み込みスレッドで解析し、生成時のSynchronizationContext(UIスレッド)でイベントにする。
    /// bestmove/checkmate には、それが答えるgoのトランザクション番号を付ける(stopへの応答を次の指し手と取り違えない)。
    /// </remarks>
    public class USIEngine : IDisposable
    {
        /// <summary>usiok/readyok を待つ時間[ms]</summary>
        private const int WaitTime = 30000;

        /// <summary>
        /// Captured by the constructor; when it is null, events run directly on the reader thread.
        /// </summary>
        private readonly SynchronizationContext syncContext;
        /// <summary>
        /// Guards process, input, the flags, searches and infoTransactionNo. Wait sleeps on it, and
        /// the reader and Cancel pulse it.
        /// </summary>
        private readonly object sync = new object();
        /// <summary>まだ bestmove/checkmate の来ていない go のトランザクション番号</summary>
        private readonly Queue<int> searches = new Queue<int>();
        private Process process;
        /// <summary>
        /// input also serves as the connection flag: null means not connected.
        /// </summary>
        private Stream input;
        private Encoding encoding;
        private Thread reader;
        /// <summary>
        /// The number given to info lines while no go is outstanding.
        /// </summary>
        private int infoTransactionNo;
        /// <summary>
        /// cancel stays set until Disconnect, so every later Wait returns CANCELED at once.
        /// </summary>
        private bool usiok, readyok, cancel;

        public event USIEngineBestMoveRecievedEventHandler BestMoveRecievedEvent;
        public event USIEngineInformationReceivedEventHandler InformationRecievedEvent;
        public event USIEngineCheckMateRecievedEventHandler CheckMateRecievedEvent;

        /// <summary>id name</summary>
        public string Name = string.Empty;

        /// <summary>id author</summary>
        public string Author = string.Empty;

        /// <summary>エンジンのオプション (名前 → USIOption/USIOptionSpin/USIOptionCombo、宣言順)</summary>
        public ListDictionary EngineOptions { get; } = new ListDictionary();

        public USIEngine()
        {
            syncContext = SynchronizationContext.Current;
        }

        /// <summary>
        /// エンジンを起動し、usi/setoption/isready まで済ませます。
        /// </summary>
        public USIEngineError Connect(string path, bool noWindow, bool lowPriority, EngineInfo engineInfo)
        {
            // If the usi handshake fails, its error is returned and neither options nor isready
            // are sent.
            USIEngineError err = Start(path, noWindow, lowPriority, engineInfo.Encording);
            if (err != USIEngineError.NO_ERROR)
                return err;
            foreach (EngineOption opt in engineInfo.OptionList)
            {
                // Every configured option is sent before isready.
                SendOption(opt.Key, opt.Value);
            }
            Send("isready");
            return Wait(() => readyok);
        }

        /// <summary>
        /// エンジン登録用: 起動して id と option を読み、終了させます。
        /// </summary>
        public USIEngineError CheckEngine(string path, bool noWindow)
        {
            // Start fills Name, Author and EngineOptions from the usi reply. Disconnect does not
            // clear them, so they stay after the process is gone.
            USIEngineError err = Start(path, noWindow, false, EngineEncording.Default);
            Disconnect();
            return err;
        }

        private USIEngineError Start(string path, bool noWindow, bool lowPriority, EngineEncording enc)
        {
            // The same encoding is used for reading output and for writing commands in Send.
            encoding = enc == EngineEncording.ShiftJIS ? Encoding.GetEncoding(932) : enc == EngineEncording.UTF8 ? new UTF8Encoding(false) : Encoding.Default;
            var psi = new ProcessStartInfo(path)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                CreateNoWindow = noWindow,
                WorkingDirectory = Path.GetDirectoryName(path),
                StandardOutputEncoding = encoding,
            };
            // Cleared before launch so values from an earlier engine do not carry over.
            Name = Author = string.Empty;
            EngineOptions.Clear();
            try
            {
                var p = Process.Start(psi);
                // process, input and the cleared flags are published together under the lock, so
                // Wait never sees a flag left from before.
                lock (sync)
                {
                    process = p;
                    input = p.StandardInput.BaseStream;
                    usiok = readyok = false;
                }
                // A background thread so an unfinished read does not keep the application alive.
                // It reads p's output directly rather than through the field.
                reader = new Thread(() => Read(p.StandardOutput)) { IsBackground = true };
                reader.Start();
                if (lowPriority)
                    p.PriorityClass = ProcessPriorityClass.BelowNormal;
            }
            catch (Exception)
            {
                // A failure to launch, or to set the priority, is reported as START_FAILED.
                return USIEngineError.START_FAILED;
            }
            Send("usi");
            // The result is kept and returned after the defaults below are added, so those options
            // exist even after a TIMEOUT.
            USIEngineError err = Wait(() => usiok);
            // USI_Hash と USI_Ponder はエンジンが宣言しなくてもGUIが送る
            if (!EngineOptions.Contains("USI_Hash"))
                EngineOptions.Add("USI_Hash", new USIOptionSpin(USIOptionType.SPIN, 256, 1, int.MaxValue));
            if (!EngineOptions.Contains("USI_Ponder"))
                EngineOptions.Add("USI_Ponder", new USIOption(USIOptionType.CHECK, false));
            return err;
        }

        /// <summary>
        /// 条件が成り立つまで待ちます (タイムアウト、Cancel、エンジン終了で打ち切り)。
        /// </summary>
        private USIEngineError Wait(Func<bool> done)
        {
            // The deadline is fixed once, so wake-ups do not extend the total wait.
            DateTime limit = DateTime.Now.AddMilliseconds(WaitTime);
            lock (sync)
            {
                // Each pass checks, in this order: the condition, cancel, a lost connection, then
                // the deadline.
                while (!done())
                {
                    if (cancel)
                        return USIEngineError.CANCELED;
                    if (input == null)
                        return USIEngineError.NOT_CONNECTED;
                    int rest = (int)(limit - DateTime.Now).TotalMilliseconds;
                    if (rest <= 0)
                        return USIEngineError.TIMEOUT;
                    // Releases the lock while sleeping. It wakes on PulseAll from usiok/readyok,
                    // Cancel or the reader's end, or when the remaining time runs out, then loops
                    // to re-check.
                    Monitor.Wait(sync, rest);
                }
            }
            return USIEngineError.NO_ERROR;
        }

        /// <summary>
        /// 1行送ります。接続していなければ何もしません。
        /// </summary>
        private bool Send(string line)
        {
            // The lock keeps lines from different threads from interleaving. Go already holds it
            // when it calls here, which Monitor allows.
            lock (sync)
            {
                if (input == null)
                    return false;
                try
                {
                    // Each command ends with a single "\n" and is flushed so the engine receives
                    // it at once.
                    byte[] b = encoding.GetBytes(line + "\n");
                    input.Write(b, 0, b.Length);
                    input.Flush();
                    return true;
                }
                catch (IOException)
                {
                    // A broken pipe is reported as false rather than thrown.
                    return false;
                }
            }
        }

        /// <summary>
        /// position と go を送ります。応答には transactionNo を付けます。
        /// </summary>
        public USIEngineError Go(USIEngineGoOption goOption, int transactionNo)
        {
            lock (sync)
            {
                if (input == null)
                    return USIEngineError.NOT_CONNECTED;
                // This number is also given to info lines once the queue is empty again.
                infoTransactionNo = transactionNo;
                // Queued before sending, so a quick reply already finds its number. For example,
                // Go(5), then stop, then Go(6) before the old bestmove leaves a queue of 5, 6, so
                // the next bestmove is tagged 5.
                searches.Enqueue(transactionNo);
                // An empty Sfen means the standard start position.
                string pos = string.IsNullOrEmpty(goOption.Sfen) ? "startpos" : "sfen " + goOption.Sfen;
                if (!string.IsNullOrEmpty(goOption.Moves))
                    pos += " moves " + goOption.Moves;
                if (Send("position " + pos) && Send(goOption.ToGoCommand()))
                    return USIEngineError.NO_ERROR;
                return USIEngineError.NOT_CONNECTED;
            }
        }

        /// <summary>
        /// 探索していないときの info に付けるトランザクション番号を設定します。
        /// </summary>
        public USIEngineError GetInfo(int transactionNo)
        {
            lock (sync)
            {
                // Used only while no go is waiting for its answer; see CurrentNo.
                infoTransactionNo = transactionNo;
            }
            return USIEngineError.NO_ERROR;
        }

        /// <summary>
        /// 探索中なら stop を送ります。
        /// </summary>
        public void Stop()
        {
            lock (sync)
            {
                // stop is sent only while some go still has no answer.
                if (searches.Count != 0)
                    Send("stop");
            }
        }

        public void PonderHit()
        {
            Send("ponderhit");
        }

        /// <summary>すぐに指させます。</summary>
        public void Rapid()
        {
            // Forces a move the same way Stop does.
            Stop();
        }

        public void NewGame()
        {
            Send("usinewgame");
        }

        public void GameOver(USIGameResult result)
        {
            // The result's enum name is lower-cased for the command.
            Send("gameover " + result.ToString().ToLower());
        }

        public void SendOption(string key, object value)
        {
            // Booleans become "true" or "false", and other values go through Convert.ToString. A
            // null value sends the name alone, as for a button.
            string v = value is bool ? value.ToString().ToLower() : Convert.ToString(value);
            Send("setoption name " + key + (value == null ? string.Empty : " value " + v));
        }

        /// <summary>
        /// Connect/CheckEngine の待ちを中断させます。
        /// </summary>
        public void Cancel()
        {
            lock (sync)
            {
                // Wakes any thread in Wait so it sees the flag.
                cancel = true;
                Monitor.PulseAll(sync);
            }
        }

        /// <summary>
        /// quit を送り、終わらなければ強制終了します。
        /// </summary>
        public void Disconnect()
        {
            // Read without the lock; the fields are cleared at the end.
            Process p = process;
            if (p != null)
            {
                // quit is sent first. A process still running after 3 seconds is killed, and
                // errors from one that has already exited are ignored.
                Send("quit");
                try
                {
                    if (!p.WaitForExit(3000))
                        p.Kill();
                }
                catch (Exception)
                {
                }
                // The reader ends when the output closes; the join waits at most 3 seconds.
                reader?.Join(3000);
                p.Dispose();
            }
            lock (sync)
            {
                process = null;
                input = null;
                // Outstanding go numbers are dropped so the next session starts with an empty
                // queue. This is the only place cancel is reset.
                searches.Clear();
                cancel = false;
            }
        }

        public void Dispose()
        {
            Disconnect();
        }

        /// <summary>
        /// 読み込みスレッド: 1行ずつ解析します。
        /// </summary>
        private void Read(StreamReader sr)
        {
            try
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    // A line whose numbers fail to parse is dropped on its own, and reading
                    // continues.
                    try
                    {
                        Dispatch(line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
                    }
                    catch (FormatException)
                    {
                    }
                    catch (OverflowException)
                    {
                    }
                }
            }
            catch (IOException)
            {
            }
            // On end of stream or a read error, input is cleared and waiters are woken. Wait then
            // returns NOT_CONNECTED, and Send and Go do nothing.
            lock (sync)
            {
                input = null;
                Monitor.PulseAll(sync);
            }
        }

        private void Dispatch(string[] t)
        {
            if (t.Length == 0)
                return;
            switch (t[0])
            {
                case "id":
                    // id name and id author keep the rest of the line, spaces included.
                    if (t.Length > 1 && t[1] == "name")
                        Name = Rest(t, 2);
                    else if (t.Length > 1 && t[1] == "author")
                        Author = Rest(t, 2);
                    break;
                case "option":
                    ParseOption(t);
                    break;
                case "usiok":
                case "readyok":
                    lock (sync)
                    {
                        // The flags are set under the lock and waiters are woken; Wait's condition
                        // reads them under the same lock.
                        if (t[0] == "usiok") usiok = true; else readyok = true;
                        Monitor.PulseAll(sync);
                    }
                    break;
                case "info":
                    {
                        // The number is taken on the reader thread when the line arrives, not when
                        // the event runs.
                        var e = new USIEngineInformationRecievedEventArgs(CurrentNo(false), ParseInfo(t));
                        Post(() => InformationRecievedEvent?.Invoke(this, e));
                    }
                    break;
                case "bestmove":
                    {
                        // t[0] is "bestmove", so i > 0 only means "ponder" was found; a token must
                        // follow it.
                        int i = Array.IndexOf(t, "ponder");
                        var bm = new USIBestMove(USIMove.Parse(t.Length > 1 ? t[1] : string.Empty), i > 0 && i + 1 < t.Length ? USIMove.Parse(t[i + 1]) : null);
                        // The go number is dequeued even when the move does not parse, but then no
                        // event is raised.
                        var e = new USIEngineBestMoveRecievedEventArgs(CurrentNo(true), bm);
                        if (bm.Move != null)
                            Post(() => BestMoveRecievedEvent?.Invoke(this, e));
                    }
                    break;
                case "checkmate":
                    {
                        // A bare checkmate is treated as nomate. Any other word starts the mate's
                        // move list at index 1.
                        string r = t.Length > 1 ? t[1] : "nomate";
                        USICheckMate cm =
                            r == "nomate" ? new USICheckMate(USICheckMateResult.NOMATE, null) :
                            r == "timeout" ? new USICheckMate(USICheckMateResult.TIMEOUT, null) :
                            r == "notimplemented" ? new USICheckMate(USICheckMateResult.NOT_SUPPORTED, null) :
                            new USICheckMate(USICheckMateResult.MATE, ParseMoves(t, 1));
                        var e = new USIEngineCheckMateRecievedEventArgs(CurrentNo(true), cm);
                        Post(() => CheckMateRecievedEvent?.Invoke(this, e));
                    }
                    break;
            }
        }

        /// <summary>
        /// 応答に付ける番号: 探索中ならそのgoの番号。end なら探索を終わったものとして外す。
        /// 答えるgoの無い bestmove/checkmate には -1 を付け、どの相手にも受け取られないようにする。
        /// </summary>
        private int CurrentNo(bool end)
        {
            lock (sync)
            {
                if (searches.Count == 0)
                    return end ? -1 : infoTransactionNo;
                return end ? searches.Dequeue() : searches.Peek();
            }
        }

        private void Post(Action action)
        {
            // Post queues the call on the captured context and returns at once, so the reader
            // never waits for the UI.
            if (syncContext != null)
                syncContext.Post(state => action(), null);
            else
                action();
        }

        private static string Rest(string[] t, int start)
        {
            // Math.Max gives an empty string when start is past the end. For example, tokens id,
            // name, A, B from index 2 give "A B".
            return string.Join(" ", t, start, Math.Max(0, t.Length - start));
        }

        private static List<USIMove> ParseMoves(string[] t, int start)
        {
            var list = new List<USIMove>();
            for (int i = start; i < t.Length; i++)
            {
                USIMove m = USIMove.Parse(t[i]);
                // Stops at the first token that is not a move, keeping the moves before it.
                if (m == null)
                    break;
                list.Add(m);
            }
            return list;
        }

        /// <summary>
        /// info 行を USIInfo* のリストにします。
        /// </summary>
        private static List<object> ParseInfo(string[] t)
        {
            var list = new List<object>();
            int i = 1;
            // next moves i onto the value it returns and throws FormatException when the line
            // ends, so Read drops the whole line.
            Func<string> next = () => ++i < t.Length ? t[i] : throw new FormatException();
            for (; i < t.Length; i++)
            {
                // Unknown keywords are skipped one token at a time.
                switch (t[i])
                {
                    case "depth": list.Add(new USIInfoDepth(int.Parse(next()))); break;
                    case "seldepth": list.Add(new USIInfoSelDepth(int.Parse(next()))); break;
                    case "time": list.Add(new USIInfoTime(int.Parse(next()))); break;
                    case "nodes": list.Add(new USIInfoNodes(long.Parse(next()))); break;
                    // nps is read as a long and clamped to int.MaxValue.
                    case "nps": list.Add(new USIInfoNps((int)Math.Min(long.Parse(next()), int.MaxValue))); break;
                    case "hashfull": list.Add(new USIInfoHashFull(int.Parse(next()))); break;
                    case "multipv": list.Add(new USIInfoMultiPv(int.Parse(next()))); break;
                    case "lowerbound": list.Add(new USIInfoScoreFlag(USIScoreFlag.FAIL_HIGH)); break;
                    case "upperbound": list.Add(new USIInfoScoreFlag(USIScoreFlag.FAIL_LOW)); break;
                    case "currmove":
                        USIMove cur = USIMove.Parse(next());
                        if (cur != null)
                            list.Add(new USIInfoCurMove(cur));
                        break;
                    case "pv":
                        // pv and string take the rest of the line; setting i to the length ends
                        // the loop.
                        list.Add(new USIInfoPv(ParseMoves(t, i + 1)));
                        i = t.Length;
                        break;
                    case "string":
                        list.Add(new USIInfoString(Rest(t, i + 1)));
                        i = t.Length;
                        break;
                    case "score":
                        string kind = next(), s = next();
                        if (kind == "cp")
                        {
                            // 数値の後ろに文字が続くことがある (例: 120(60%))
                            int n = s[0] == '-' || s[0] == '+' ? 1 : 0;
                            // For "120(60%)", n stops at 3, giving 120 and the suffix "(60%)".
                            // "-35" starts n at 1 and gives -35 with no suffix.
                            while (n < s.Length && char.IsDigit(s[n]))
                                n++;
                            list.Add(new USIInfoScoreCP(int.Parse(s.Substring(0, n)), n < s.Length ? s.Substring(n) : null));
                        }
                        else if (kind == "mate")
                        {
                            // A bare sign means a mate of unknown length, stored as 0 plies. The
                            // sign alone picks ±32000, so "-5" gives -32000 and 5 plies.
                            int plies = s == "+" || s == "-" ? 0 : Math.Abs(int.Parse(s));
                            list.Add(new USIInfoScoreMate(s.StartsWith("-") ? -32000 : 32000, plies));
                        }
                        break;
                }
            }
            return list;
        }

        /// <summary>
        /// option name N type T [default D] [min n] [max n] [var v]... を EngineOptions に加えます。
        /// </summary>
        private void ParseOption(string[] t)
        {
            string name = null, type = null, def = null;
            int min = int.MinValue, max = int.MaxValue;
            var vars = new List<string>();
            // Each pass starts at a keyword and takes its value. For "option name A B type
            // string", name gets "A B" and i jumps to the token before "type".
            for (int i = 1; i + 1 < t.Length; i++)
            {
                // default/var の値は次のキーワードまで (空白を含む文字列もある)
                int j = i + 1;
                // The value runs until the next token that is one of the six keywords.
                while (j + 1 < t.Length && !new[] { "name", "type", "default", "min", "max", "var" }.Contains(t[j + 1]))
                    j++;
                string v = string.Join(" ", t, i + 1, j - i);
                switch (t[i])
                {
                    case "name": name = v; break;
                    case "type": type = v; break;
                    // "<empty>" stands for an empty default string.
                    case "default": def = v == "<empty>" ? string.Empty : v; break;
                    case "min": min = int.Parse(v); break;
                    case "max": max = int.Parse(v); break;
                    case "var": vars.Add(v); break;
                }
                i = j;
            }
            USIOption opt;
            switch (type)
            {
                case "check": opt = new USIOption(USIOptionType.CHECK, def == "true"); break;
                // A spin with no default uses min but not below 0: min -100 gives 0 and min 5
                // gives 5.
                case "spin": opt = new USIOptionSpin(USIOptionType.SPIN, def == null ? Math.Max(0, min) : int.Parse(def), min, max); break;
                // A combo's default falls back to the first var, then to an empty string.
                case "combo": opt = new USIOptionCombo(USIOptionType.COMBO, def ?? vars.FirstOrDefault() ?? string.Empty, vars); break;
                case "button": opt = new USIOption(USIOptionType.BUTTON, null); break;
                case "string": opt = new USIOption(USIOptionType.STRING, def ?? string.Empty); break;
                case "filename": opt = new USIOption(USIOptionType.FILENAME, def ?? string.Empty); break;
                // A missing or unknown type adds nothing.
                default: return;
            }
            // An option without a name is skipped, and a repeated name replaces the earlier value.
            if (name != null)
                EngineOptions[name] = opt;
        }
    }
}
