using System;

namespace ShogiLib
{
    public class NotationEventArgs : EventArgs
    {
        public NotationEventId EventId;

        public NotationEventArgs(NotationEventId eventId)
        {
            EventId = eventId;
        }
    }

    public class MakeMoveEventArgs : EventArgs
    {
        public MoveData MoveData;

        public MakeMoveEventArgs(MoveData moveData)
        {
            this.MoveData = moveData;
        }
    }

    public class NotationEditEventArgs : EventArgs
    {
        public NotationEditEventArgs(NotationEventId eventId)
        {
            EventId = eventId;
        }

        public NotationEditEventArgs(NotationEventId eventId, int position)
        {
            EventId = eventId;
            Position = position;
            Branch = -1;
        }

        public NotationEditEventArgs(NotationEventId eventId, int position, int branch)
        {
            EventId = eventId;
            Position = position;
            Branch = branch;
        }

        public NotationEditEventArgs(int position, string comment)
        {
            EventId = NotationEventId.COMMENT;
            Position = position;
            Branch = -1;
            Comment = comment;
        }

        public NotationEventId EventId { get; set; }
        public int Position { get; set; }
        public int Branch { get; set; }
        public string Comment { get; set; }
    }
}
