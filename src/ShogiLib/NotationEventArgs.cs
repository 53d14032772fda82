/*
 * Defines the kinds of notation and position change events and the argument objects sent with
 * them. NotationEventArgs carries only a kind, MakeMoveEventArgs carries a MoveData, and
 * NotationEditEventArgs adds a position, a branch and a comment.
 */
using System;

namespace ShogiLib
{
    /// <summary>
    /// 棋譜・局面の変更を通知するイベントの種類
    /// </summary>
    public enum NotationEventId
    {
        /// <summary>指し手を生成</summary>
        MAKE_MOVE,
        /// <summary>局面を進める</summary>
        NEXT,
        /// <summary>局面を戻す</summary>
        PREV,
        /// <summary>別の局面に切り替える</summary>
        CHANGE_POSITION,
        /// <summary>指し手にコメントが付いた</summary>
        COMMENT,
        /// <summary>棋譜ファイルが読み込まれた</summary>
        LOAD,
        /// <summary>棋譜を初期化</summary>
        INIT,
        /// <summary>
        /// Members take integer values in declaration order, so inserting one renumbers every
        /// member after it.
        /// </summary>
        OTHER,
        /// <summary>変更の直前(元に戻す用に保存)</summary>
        KEEP,
        PUT_PIECE,
        MOVE,
        DELETE_MOVE,
        NEW_NOTATION,
        LOAD_NOTATION,
        MOVE_FIRST,
        MOVE_PREVIOUS,
        MOVE_NEXT,
    }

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
        /// <summary>
        /// Position and Branch are left at 0 here, unlike the other constructors, which set Branch
        /// to -1 when it is not given.
        /// </summary>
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

        /// <summary>
        /// The event kind is always COMMENT for this constructor.
        /// </summary>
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
