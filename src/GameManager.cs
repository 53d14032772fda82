/*
 * Defines plain data carriers for the game: event arguments holding an event id and a move-delay
 * flag, an exception carrying a message, and a mutable set of per-side match settings. SwapSetting
 * exchanges each black/white pair in place, while Handicap, GameStartPosition, SwapPlayer and
 * AlwaysWakeUp are shared by both sides and stay unchanged.
 */
using System;
using ShogiLib;

namespace ShogiGUI
{
    public class GameEventArgs : EventArgs
    {
        public GameEventId EventId;
        /// <summary>
        /// Stays false unless the two-argument constructor sets it.
        /// </summary>
        public bool MoveDelay = false;

        public GameEventArgs(GameEventId eventId)
        {
            EventId = eventId;
        }

        public GameEventArgs(GameEventId eventId, bool moveDelay)
        {
            EventId = eventId;
            MoveDelay = moveDelay;
        }
    }

    public class GameException : Exception
    {
        public GameException(string msg)
            : base(msg)
        { }
    }

    public class GameStartParam
    {
        public int BlackNo;
        public int WhiteNo;
        public string BlackName;
        public string WhiteName;
        public int BlackTime;
        public int WhiteTime;
        public int BlackByoyomi;
        public int WhiteByoyomi;
        public Handicap Handicap;
        public GameStartPosition GameStartPosition;
        public bool BlackUseBook;
        public Guid BlackBook;
        public bool WhiteUseBook;
        public Guid WhiteBook;
        public bool SwapPlayer;
        public bool AlwaysWakeUp;

        /// <summary>
        /// Both arguments are passed by reference, so the caller's fields are exchanged directly.
        /// </summary>
        private static void Swap<T>(ref T lhs, ref T rhs)
        {
            T tmp = lhs;
            lhs = rhs;
            rhs = tmp;
        }

        /// <summary>
        /// Calling this twice restores the original settings.
        /// </summary>
        public void SwapSetting()
        {
            Swap(ref BlackNo, ref WhiteNo);
            Swap(ref BlackName, ref WhiteName);
            Swap(ref BlackTime, ref WhiteTime);
            Swap(ref BlackByoyomi, ref WhiteByoyomi);
            Swap(ref BlackUseBook, ref WhiteUseBook);
            Swap(ref BlackBook, ref WhiteBook);
        }
    }
}
