/*
 * Shows and edits the comment of one opening-book state in a tool window. StoraComment writes the
 * edited text back to the current state. It runs when the text box loses focus and before the Book
 * or BookState setters replace the current target, so an edit is written to the state it was made
 * on. Each write-back marks the book as edited and raises BookChanged with BookEventId.Comment.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ShogiLib;

namespace ShogiGUI
{
    /// <summary>
    /// 定跡コメントウィンドウ (現在の定跡局面のコメントを表示・編集する)
    /// </summary>
    public partial class BookCommentForm : InfoFormBase
    {
        /// <summary>
        /// Used only to set Edited on write-back; it may be null.
        /// </summary>
        private SBook book;

        /// <summary>
        /// 表示しているコメントの局面 (編集した内容はこの局面に書き戻す)
        /// </summary>
        private SBookState bookState;

        public BookCommentForm()
        {
            InitializeComponent();
            InitializeFont();
            SetCommentFont(FontUtils.CreateFont(Settings.AppSettings.CommentWindowFont, null));
        }

        /// <summary>
        /// 定跡が変更されたときのイベント (コメントは BookEventId.Comment)
        /// </summary>
        public event BookEventHandler BookChanged;

        /// <summary>
        /// Ctrl+S・Ctrl+T をメインウィンドウで処理させるイベント
        /// </summary>
        public event ShortCutEventHandler ProcessShortCut;

        public SBook Book
        {
            set
            {
                StoraComment();
                book = value;
            }
        }

        /// <summary>
        /// 表示する局面 (前の局面の編集中の内容は先に書き戻す。null なら編集できない)
        /// </summary>
        public SBookState BookState
        {
            set
            {
                StoraComment();
                bookState = value;
                // Comments are stored with \n line endings and shown with \r\n, which the text box
                // needs for line breaks; StoraComment converts them back.
                string text = value == null ? string.Empty : value.Comment.Replace("\n", "\r\n");
                if (commentTextBox.Text != text)
                {
                    commentTextBox.Text = text;
                }
                // Modified is reset after loading so the loaded text does not count as a user
                // edit.
                commentTextBox.Modified = false;
                commentTextBox.ReadOnly = value == null;
            }
        }

        /// <summary>
        /// 編集したコメントを定跡の局面に書き戻す
        /// </summary>
        public void StoraComment()
        {
            // Nothing is written when no state is shown or the text has not changed since it was
            // last loaded or written.
            if (bookState == null || !commentTextBox.Modified)
            {
                return;
            }
            commentTextBox.Modified = false;
            bookState.Comment = commentTextBox.Text.Replace("\r\n", "\n");
            if (book != null)
            {
                book.Edited = true;
            }
            BookChanged?.Invoke(this, new BookEventArgs(BookEventId.Comment));
        }

        public void SetCommentFont(Font font)
        {
            commentTextBox.Font = font;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Only these two shortcuts are forwarded, and only when a handler is attached; the
            // handler's return value reports whether the key was handled.
            if ((keyData == (Keys.Control | Keys.S) || keyData == (Keys.Control | Keys.T)) && ProcessShortCut != null)
            {
                return ProcessShortCut(this, new ShortCutEventArg(keyData));
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void commentTextBox_Leave(object sender, EventArgs e)
        {
            StoraComment();
        }
    }
}
