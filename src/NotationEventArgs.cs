/*
 * Defines the event argument types and matching delegates that pass either a notation display
 * change, identified by a NotationEventId value, or a generated move, as ShogiLib.MoveData, from a
 * sender to its handlers.
 */
using System;

namespace ShogiGUI {
    ///<summary>表示状態の変更を通知するイベントの引数</summary>
    public class NotationEventArgs : EventArgs {
        /// <summary>
        /// Public field set by the constructor; handlers read it to tell which display trigger
        /// occurred.
        /// </summary>
        public NotationEventId EventId;
        public NotationEventArgs(NotationEventId eventId) {
            EventId = eventId;
        }
    }

    ///<summary>指し手生成を通知するイベントの引数</summary>
    public class MakeMoveEventArgs : EventArgs {
        /// <summary>
        /// Stores the constructor argument as given; a null move is not rejected.
        /// </summary>
        public ShogiLib.MoveData MoveData;
        public MakeMoveEventArgs(ShogiLib.MoveData moveData) {
            MoveData = moveData;
        }
    }

    ///<summary>指し手生成を通知するイベントのハンドラ</summary>
    public delegate void MakeMoveEventHandler(object sender, MakeMoveEventArgs e);

    ///<summary>表示状態の変更を通知するイベントのハンドラ</summary>
    public delegate void NotationEventHandler(object sender, NotationEventArgs e);

    ///<summary>表示状態の変更を通知するイベントのトリガーの列挙型</summary>
    public enum NotationEventId {
        ///<summary>指し手を生成</summary>
        MAKE_MOVE,
        ///<summary>局面を進める</summary>
        NEXT,
        ///<summary>局面を戻す</summary>
        PREV,
        ///<summary>別の局面に切り替える</summary>
        CHANGE_POSITION,
        ///<summary>指し手にコメントが付いた</summary>
        COMMENT,
        ///<summary>棋譜ファイルが読み込まれた</summary>
        LOAD,
        ///<summary>棋譜を初期化</summary>
        INIT,
        OTHER,
        KEEP
    };
}
