/*
 * Lists the current move's comments that begin with '*' as rows of name, rank, value, depth,
 * nodes, time and moves, parsing each line with AnalyzeComment and skipping engine-list lines.
 * Setting Game stores the game and fills the list; callers call UpdateNotation again whenever the
 * current move changes. The context menu adds a selected row's moves as branches at the current
 * move, or adds its evaluation to a book position, and then raises NotationChanged or BookChanged
 * for listeners. Column widths are read from settings on Load and written back by StoreSettings
 * only after Load has run.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ShogiLib;

namespace ShogiGUI
{
    /// <summary>
    /// 解析コメントウィンドウ (現在の手の '*' で始まる思考情報コメントを一覧にする)
    /// </summary>
    public partial class AnalyzeCommentForm : InfoFormBase
    {
        private Game game;
        /// <summary>
        /// Set by the Load handler; StoreSettings saves widths only when this is true, so a form
        /// that was never loaded does not overwrite the saved widths with its designer widths.
        /// </summary>
        private bool loadSettings;

        public AnalyzeCommentForm()
        {
            InitializeComponent();
            InitializeFont();
        }

        public event EventHandler<NotationEventArgs> NotationChanged;
        public event BookEventHandler BookChanged;

        public Game Game
        {
            set
            {
                // The field must be set before UpdateNotation or any menu handler runs, since they
                // read game without a null check.
                game = value;
                UpdateNotation(NotationEventId.INIT);
            }
        }

        /// <summary>
        /// 現在の手の思考情報コメントを表示する (登録エンジンの行は除く)
        /// </summary>
        public void UpdateNotation(NotationEventId id)
        {
            // The list is cleared and rebuilt from the comments on every call, with redraw held
            // until EndUpdate.
            listView1.BeginUpdate();
            listView1.Items.Clear();
            SNotation notation = game.Notation;
            foreach (string line in notation.MoveCurrent.CommentList.Where(c => c.StartsWith("*")))
            {
                var comment = new AnalyzeComment();
                comment.Parse(line);
                if (comment.Kind == AnalyzeCommentKind.EngineList)
                {
                    continue;
                }
                // An EngineNo inside the EngineNames range picks the registered name; otherwise
                // the first space-separated word after the '*' is used, so "*abc def" shows "abc".
                string name = comment.EngineNo >= 0 && comment.EngineNo < notation.EngineNames.Count ? notation.EngineNames[comment.EngineNo] : line.Substring(1).Trim().Split(' ')[0];
                string value = comment.Value == null ? string.Empty : comment.Value.ToString();
                if (comment.Mate != null)
                {
                    // The sign comes from Value and the count is shown only when positive: Value
                    // -1 with Mate 5 gives "-", the mate character and "5", while Mate 0 gives
                    // only the sign and the character; a null Value also takes "-".
                    value = (comment.Value > 0 ? "+" : "-") + Properties.Resources.MateChar_Text + (comment.Mate > 0 ? comment.Mate.ToString() : string.Empty);
                }
                ListViewItem item = listView1.Items.Add(name);
                // The parsed comment is kept on the row so the menu handlers read its moves, depth
                // and nodes without parsing again.
                item.Tag = comment;
                // The order must match the designer's columns after the name: rank, value, depth,
                // nodes, time, moves.
                item.SubItems.AddRange(new[] { comment.Rank == null ? string.Empty : comment.Rank.ToString(), value, comment.Depth, comment.Nodes, comment.Time, comment.Moves });
            }
            listView1.EndUpdate();
        }

        public void StoreSettings()
        {
            if (loadSettings)
            {
                // Assumes the settings array has no more entries than the list has columns.
                for (int i = 0; i < Settings.AppSettings.AnalyzeCommentFormColumnWidth.Length; i++)
                {
                    Settings.AppSettings.AnalyzeCommentFormColumnWidth[i] = listView1.Columns[i].Width;
                }
            }
        }

        protected virtual void OnNotationChanged(NotationEventArgs e)
        {
            NotationChanged?.Invoke(this, e);
        }

        protected virtual void OnBookChanged(BookEventArgs e)
        {
            BookChanged?.Invoke(this, e);
        }

        private void AnalyzeCommentForm_Load(object sender, EventArgs e)
        {
            loadSettings = true;
            for (int i = 0; i < Settings.AppSettings.AnalyzeCommentFormColumnWidth.Length; i++)
            {
                listView1.Columns[i].Width = Settings.AppSettings.AnalyzeCommentFormColumnWidth[i];
            }
        }

        private void contextMenu_Opening(object sender, CancelEventArgs e)
        {
            // With nothing selected the menu does not open; the book item is enabled only when the
            // game has a book.
            e.Cancel = listView1.SelectedItems.Count == 0;
            addBookMenuItem.Enabled = game.Book != null;
        }

        /// <summary>
        /// 選んだコメントの読み筋を分岐として加える
        /// </summary>
        private void addBranchMenuItem_Click(object sender, EventArgs e)
        {
            // Listeners are told once before and once after the edits; rows with empty moves add
            // nothing.
            OnNotationChanged(new NotationEventArgs(NotationEventId.KEEP));
            foreach (ListViewItem item in listView1.SelectedItems)
            {
                var comment = (AnalyzeComment)item.Tag;
                if (comment.Moves != string.Empty)
                {
                    SNotationUtility.AddBranches(game.Notation, comment.Moves, game.Notation.MoveCurrent, MoveAddMode.ADD_MERGE);
                }
            }
            OnNotationChanged(new NotationEventArgs(NotationEventId.OTHER));
        }

        /// <summary>
        /// 選んだコメントの評価を定跡の局面に加える (読み筋の最初の手が現在の手と同じ手番なら一つ前の局面)
        /// </summary>
        private void addBookMenuItem_Click(object sender, EventArgs e)
        {
            SNotation notation = game.Notation;
            MoveNode current = notation.MoveCurrent;
            bool added = false;
            foreach (ListViewItem item in listView1.SelectedItems)
            {
                var comment = (AnalyzeComment)item.Tag;
                // When the variation's first move is by the same color as current.Turn, the book
                // position is the one before the current move, so the notation steps back one; the
                // root is never stepped back.
                if (current.Parent != null && Kifu.GetPlayerColor(Kifu.GetFirstMove(comment.Moves)) == current.Turn)
                {
                    notation.Prev(1);
                }
                SBookState state = game.Book.GetBookState(notation.Position);
                // The current move is restored for each row before anything is added, so the
                // notation ends where it started.
                notation.ChangeCurrent(current);
                if (state != null)
                {
                    // "20/35" gives depth 20 and selective depth 35; "20" gives 20 for both. Nodes
                    // drop commas, so "1,234,567" becomes 1234567, and a null value is stored as
                    // 0.
                    string[] depth = comment.Depth.Split('/');
                    state.Evals.Add(new SBookEval
                    {
                        EvalutionValue = comment.Value ?? 0,
                        Depth = (int)AnalyzeCommentTokenizer.ParseNum(depth[0]),
                        SelDepth = (int)AnalyzeCommentTokenizer.ParseNum(depth[depth.Length - 1]),
                        Nodes = AnalyzeCommentTokenizer.ParseNum(comment.Nodes.Replace(",", string.Empty)),
                        EngineName = item.Text,
                        Variation = comment.Moves
                    });
                    added = true;
                }
            }
            // BookChanged is raised once, and only if at least one row found a book state.
            if (added)
            {
                OnBookChanged(new BookEventArgs());
            }
        }
    }
}
