/*
 * A tool window that shows the current move's comment and writes edits back to that move.
 * UpdateNotation first flushes pending edits to the node that was being shown, then loads the
 * comment of the new current node. StoraComment rebuilds the node's comment list from the text
 * box, keeps lines starting with '*', and raises KEEP before the change and COMMENT after it.
 * Leaving the text box also flushes.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ShogiLib;

namespace ShogiGUI
{
    /// <summary>
    /// コメントウィンドウ (現在の指し手のコメントを表示・編集する)
    /// </summary>
    public partial class CommentForm : InfoFormBase
    {
        /// <summary>
        /// The shared notation. When it is null the box shows empty text.
        /// </summary>
        private SNotation notation;

        /// <summary>
        /// 表示しているコメントの指し手 (編集した内容はこの手に書き戻す)
        /// </summary>
        private MoveNode node;

        public CommentForm()
        {
            InitializeComponent();
            InitializeFont();
            SetCommentFont(FontUtils.CreateFont(Settings.AppSettings.CommentWindowFont, null));
        }

        /// <summary>
        /// 棋譜が変更されたときのイベント (書き戻す前に KEEP、後に COMMENT)
        /// </summary>
        public event EventHandler<NotationEventArgs> NotationChanged;

        /// <summary>
        /// Ctrl+S・Ctrl+T をメインウィンドウで処理させるイベント
        /// </summary>
        public event ShortCutEventHandler ProcessShortCut;

        /// <summary>
        /// 棋譜 (入れ替わったときは編集中の内容を捨てる)
        /// </summary>
        public SNotation Notation
        {
            set
            {
                notation = value;
                // Clearing node before UpdateNotation makes its StoraComment call return at the
                // guard. Unsaved text therefore goes nowhere instead of into a node of the new
                // notation.
                node = null;
                UpdateNotation(NotationEventId.INIT);
            }
        }

        /// <summary>
        /// 現在の手のコメントを表示する (前の手の編集中の内容は先に書き戻す)
        /// </summary>
        public void UpdateNotation(NotationEventId id)
        {
            StoraComment();
            node = notation == null ? null : notation.MoveCurrent;
            // Comments store bare "\n", but the TextBox needs "\r\n" to break lines.
            string text = node == null ? string.Empty : node.Comment.Replace("\n", "\r\n");
            // Assigns only on a real change, so an unchanged comment is not reassigned.
            if (commentTextBox.Text != text)
            {
                commentTextBox.Text = text;
            }
            // Reset so that only typing done after this load counts as an edit to write back.
            commentTextBox.Modified = false;
        }

        /// <summary>
        /// 編集したコメントを指し手に書き戻す ('*' で始まる思考情報の行は残す)
        /// </summary>
        public void StoraComment()
        {
            if (node == null || !commentTextBox.Modified)
            {
                return;
            }
            // Cleared before the events fire, so a handler that calls back into StoraComment
            // returns at the guard instead of writing twice.
            commentTextBox.Modified = false;
            OnNotationChanged(new NotationEventArgs(NotationEventId.KEEP));
            // The '*' lines are saved before Clear and then appended after the user's lines. For
            // example, ["good", "*eval 120"] edited to "bad\nmove" becomes ["bad", "move", "*eval
            // 120"].
            var thinkInfo = node.CommentList.Where(c => c.StartsWith("*")).ToList();
            node.CommentList.Clear();
            // Trailing newlines are trimmed so they do not become empty entries. The length check
            // is needed because splitting "" would add one empty line.
            string text = commentTextBox.Text.Replace("\r\n", "\n").TrimEnd('\n');
            if (text.Length != 0)
            {
                node.CommentList.AddRange(text.Split('\n'));
            }
            node.CommentList.AddRange(thinkInfo);
            OnNotationChanged(new NotationEventArgs(NotationEventId.COMMENT));
        }

        public void SetCommentFont(Font font)
        {
            commentTextBox.Font = font;
        }

        protected virtual void OnNotationChanged(NotationEventArgs e)
        {
            NotationChanged?.Invoke(this, e);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Ctrl+S and Ctrl+T go to the subscriber, whose return value says whether the key was
            // handled. Without a subscriber the keys take the normal path.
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
