/*
 * Carries which kind of event a Kibitzer raised, such as Connected or BestMove.
 */
using System;

namespace ShogiGUI
{
    public class KibitzerEventArgs : EventArgs
    {
        public KibitzerEventId EventId;

        public KibitzerEventArgs(KibitzerEventId id)
        {
            EventId = id;
        }
    }
}
