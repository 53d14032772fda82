/*
 * Moves all USIEngine calls onto one dedicated worker thread. Callers post typed messages (check,
 * connect, go, get info, book move) through Send or the wrapper methods. DoWork takes each message
 * from a ThreadQueue, calls the matching engine method and reports the command with its
 * USIEngineError through Event. Events are posted to the SynchronizationContext captured at
 * construction, so handlers run on that thread rather than on the worker. Quit, Cancel and Dispose
 * clear the queue and add a Quit or ThreadEnd message. DoWork exits on either one, disconnecting
 * the engine on Quit or on an exception.
 */
using System;
using System.Linq;
using System.Threading;

namespace ShogiGUI
{
    /// <summary>
    /// Base message: Command alone selects the branch in DoWork. Quit and ThreadEnd use this class
    /// directly, and the subclasses add each command's arguments.
    /// </summary>
    public class EngineThreadMessage
    {
        public EngineCommand Command;

        public EngineThreadMessage(EngineCommand command)
        {
            this.Command = command;
        }
    }

    public class CheckEngineMessage : EngineThreadMessage
    {
        public string Path;
        public bool NoWindow;

        public CheckEngineMessage(string path, bool no_window)
            : base(EngineCommand.CheckEngine)
        {
            this.Path = path;
            this.NoWindow = no_window;
        }
    }

    public class ConnectEngineMessage : EngineThreadMessage
    {
        public string Path;
        public bool NoWindow;
        public bool LowPriority;
        public EngineInfo EngineInfo;

        public ConnectEngineMessage(string path, bool no_window, bool low_priority, EngineInfo engineInfo)
            : base(EngineCommand.Connect)
        {
            this.Path = path;
            this.NoWindow = no_window;
            this.LowPriority = low_priority;
            this.EngineInfo = engineInfo;
        }
    }

    public class GoEngineMessage : EngineThreadMessage
    {
        public USIEngineGoOption GoOption;
        public int TransactionNo;

        public GoEngineMessage(USIEngineGoOption gooption, int transactionNo):
            base(EngineCommand.Go)
        {
            GoOption = gooption;
            TransactionNo = transactionNo;
        }
    }

    public class GetInfoEngineMessage : EngineThreadMessage
    {
        public int TransactionNo;
        public GetInfoEngineMessage(int transactionNo) :
            base(EngineCommand.GetInfo)
        {
            TransactionNo = transactionNo;
        }
    }

    /// <summary>
    /// Carries no data. DoWork answers it with a BookMove event and NO_ERROR without calling the
    /// engine, so book moves come back through the same event path as search results.
    /// </summary>
    public class BookMoveDummyMessage : EngineThreadMessage
    {
        public BookMoveDummyMessage() :
            base(EngineCommand.BookMove)
        { }
    }

    public class EngineThreadEventArgs : EventArgs
    {
        public EngineCommand Command;
        public USIEngineError Error;

        public EngineThreadEventArgs(EngineCommand command, USIEngineError err)
        {
            this.Command = command;
            this.Error = err;
        }
    }

    public class EngineThread
    {
        public event EngineThreadEventHandler Event;
        private USIEngine engine;
        private Thread thread;
        private ThreadQueue queue;
        /// <summary>
        /// Set by Quit and by Dispose. Dispose checks it so that the ThreadEnd shutdown step runs
        /// at most once.
        /// </summary>
        bool quit;
        /// <summary>
        /// Captured from the thread that runs the constructor; OnEvent posts through it so handlers
        /// run there.
        /// </summary>
        private SynchronizationContext syncContext;

        public EngineThread(USIEngine engine)
        {
            queue = new ThreadQueue();
            this.engine = engine;
            this.thread = new Thread(DoWork);
            // The engine is passed as the thread start argument, and DoWork assigns the field
            // again from it.
            this.thread.Start(engine);
            this.syncContext = SynchronizationContext.Current;
        }

        public void Send(object msg)
        {
            queue.Add(msg);
        }

        /// <summary>
        /// Cancels the engine's current work, drops queued messages, queues Quit, then waits up to
        /// 10 seconds for the worker. Unlike Quit it leaves quit unset, so the worker's own Dispose
        /// call still runs the ThreadEnd step before disposing the queue.
        /// </summary>
        public void Cancel()
        {
            engine.Cancel();
            queue.Clear();
            queue.Add(new EngineThreadMessage(EngineCommand.Quit));
            thread.Join(10000);
        }

        /// <summary>
        /// Sets quit first, so the Dispose at the end of DoWork skips the ThreadEnd step and only
        /// disposes the queue. The queue is cleared so that no pending message runs ahead of Quit.
        /// </summary>
        public void Quit()
        {
            quit = true;

            queue.Clear();
            engine.Cancel();
            queue.Add(new EngineThreadMessage(EngineCommand.Quit));
            thread.Join(10000);
        }

        private void DoWork(object state)
        {
            this.engine = (USIEngine)state;

            try
            {
                while (true)
                {
                    // Waits up to 300 ms. A null result, either a timeout or a signal whose item
                    // Clear removed, just loops again.
                    var msg = (EngineThreadMessage)queue.Get(300);
                    if(msg != null)
                    {
                        switch (msg.Command)
                        {
                            case EngineCommand.CheckEngine:
                                {
                                    var cem = (CheckEngineMessage)msg;
                                    USIEngineError err = engine.CheckEngine(cem.Path, cem.NoWindow);

                                    OnEvent(
                                        new EngineThreadEventArgs(EngineCommand.CheckEngine, err)
                                    );
                                }
                                break;

                            case EngineCommand.Connect:
                                {
                                    var connectEngine = (ConnectEngineMessage)msg;
                                    var error = engine.Connect(
                                        connectEngine.Path,
                                        connectEngine.NoWindow,
                                        connectEngine.LowPriority,
                                        connectEngine.EngineInfo
                                    );

                                    OnEvent(new EngineThreadEventArgs(EngineCommand.Connect, error));
                                }
                                break;

                            case EngineCommand.Go:
                                {
                                    var goEngine = (GoEngineMessage)msg;
                                    USIEngineError err = engine.Go(goEngine.GoOption, goEngine.TransactionNo);
                                    OnEvent(new EngineThreadEventArgs(EngineCommand.Go, err));
                                }
                                break;

                            case EngineCommand.GetInfo:
                                {
                                    var getInfoEngine = (GetInfoEngineMessage)msg;
                                    var err = engine.GetInfo(getInfoEngine.TransactionNo);
                                    OnEvent(new EngineThreadEventArgs(EngineCommand.GetInfo, err));
                                }
                                break;

                            case EngineCommand.BookMove:
                                {
                                    OnEvent(new EngineThreadEventArgs(EngineCommand.BookMove, USIEngineError.NO_ERROR));
                                }
                                break;

                            case EngineCommand.Quit:
                                engine.Disconnect();
                                OnEvent(new EngineThreadEventArgs(EngineCommand.Quit, USIEngineError.NO_ERROR));
                                break;

                            case EngineCommand.ThreadEnd:
                                break;
                        }
                        // Quit and ThreadEnd are the only messages that end the loop.
                        if((msg.Command == EngineCommand.Quit) || (msg.Command == EngineCommand.ThreadEnd))
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception from any engine call ends the worker. It is logged, the engine is
                // disconnected and no event is raised for that command.
                AppDebug.Log.Error(ex.Message);
                engine.Disconnect();
            }

            // Reached after the loop or the catch, so the worker itself disposes the queue on the
            // way out.
            Dispose();
        }

        public void Dispose()
        {
            if (!quit)
            {
                quit = true;
                queue.Clear();
                queue.Add(new EngineThreadMessage(EngineCommand.ThreadEnd));
                // The worker calls Dispose on itself, and a thread cannot usefully join itself, so
                // only other threads wait here.
                if (Thread.CurrentThread != thread)
                {
                    thread.Join(10000);
                }
            }
            queue.Dispose();
        }
        public void CheckEngine(string path, bool no_window)
        {
            this.Send(new CheckEngineMessage(path, no_window));
        }

        public void Connect(string path, bool noWindow, bool lowPriority, EngineInfo engineInfo)
        {
            this.Send(new ConnectEngineMessage(path, noWindow, lowPriority, engineInfo));
        }

        /// <summary>
        /// Drops pending messages and stops any running search before queuing the new go, so the
        /// worker takes this request next. The transaction number goes with it to USIEngine.Go.
        /// </summary>
        public void Go(USIEngineGoOption gooption, int transactionNo)
        {
            queue.Clear();
            engine.Stop();
            this.Send(new GoEngineMessage(gooption, transactionNo));
        }

        /// <summary>
        /// Clearing here also discards a pending Go or an earlier GetInfo that the worker has not
        /// yet taken.
        /// </summary>
        public void GetInfo(int transactionNo)
        {
            queue.Clear();
            this.Send(new GetInfoEngineMessage(transactionNo));
        }

        public void BookMove()
        {
            queue.Clear();
            this.Send(new BookMoveDummyMessage());
        }

        /// <summary>
        /// The null check is repeated inside the posted callback because handlers may be removed
        /// before the context runs it.
        /// </summary>
        protected virtual void OnEvent(EngineThreadEventArgs e)
        {
            if (Event != null)
            {
                syncContext.Post( state =>
                {
                    Event?.Invoke(this, e);
                }, null);
            }
        }

    }
}
