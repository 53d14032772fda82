/*
 * Defines the event argument that carries which kind of book change happened, and the handler
 * delegate used by events such as BookCommentForm.BookChanged.
 */
using System;

namespace ShogiGUI
{
    /// <summary>
    /// 定跡の変更を通知するイベントの種類
    /// </summary>
    public enum BookEventId
    {
        /// <summary>その他の変更</summary>
        Other,
        /// <summary>定跡を読み込んだ</summary>
        Load,
        /// <summary>局面のコメントを変更した</summary>
        Comment,
    }

    /// <summary>
    /// 定跡の変更を通知するイベントの引数
    /// </summary>
    public class BookEventArgs : EventArgs
    {
        public BookEventId EventId { get; private set; }

        /// <summary>
        /// Without an id, the change is reported as Other.
        /// </summary>
        public BookEventArgs() : this(BookEventId.Other)
        {
        }

        public BookEventArgs(BookEventId eventId)
        {
            EventId = eventId;
        }
    }

    /// <summary>
    /// 定跡の変更を通知するイベントのハンドラ
    /// </summary>
    public delegate void BookEventHandler(object sender, BookEventArgs e);
}
