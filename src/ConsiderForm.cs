/*
 * An analysis window that shows the thinking info of the game's analysis engine and passes user
 * actions on. Setting Game resets the list control to a single entry at index 0 bound to
 * game.ThinkInfoAnalyzer. UpdateInfo refreshes that entry with the notation, engine name, time and
 * info. Adding to the book appends evaluations to book positions and raises BookChanged, and the
 * make-move button raises MakeMove with the chosen MultiPv. Column widths are applied when the
 * window is shown and saved by StoreSettings.
 */
using System;
using System.Windows.Forms;
using ShogiLib;

namespace ShogiGUI
{
    /// <summary>
    /// 検討ウィンドウ (検討エンジンの思考情報 Game.ThinkInfoAnalyzer を表示する)
    /// </summary>
    public partial class ConsiderForm : InfoFormBase
    {
        /// <summary>
        /// Set only through Game. UpdateInfo and the handlers use it without a null check, so Game
        /// must be assigned before them.
        /// </summary>
        private Game game;

        public ConsiderForm()
        {
            InitializeComponent();
            InitializeFont();
        }

        public event EventHandler<NotationEventArgs> NotationChanged;
        public event BookEventHandler BookChanged;

        /// <summary>
        /// [指す] ボタン。選んだ候補 (MultiPv、なければ 1) の手を指させる (Form1.considerMakeMove(MultiPv - 1))
        /// </summary>
        public event EventHandler<SelectMultiPvEventArgs> MakeMove;

        public Game Game
        {
            set
            {
                game = value;
                // Clearing first leaves exactly one engine entry, at index 0, which UpdateInfo
                // refreshes.
                considerInfoControl.ClearConsiderInfo();
                considerInfoControl.AddConsiderInfo(0, new ConsiderEngineSettings(), game.ThinkInfoAnalyzer);
                UpdateInfo();
            }
        }

        /// <summary>
        /// 思考情報の表示を更新する
        /// </summary>
        public void UpdateInfo()
        {
            ThinkInfo info = game.ThinkInfoAnalyzer;
            considerInfoControl.Notation = game.Notation;
            considerInfoControl.EngineName = info.EngineName;
            considerInfoControl.Time = game.AnalyzeTime;
            // Index 0 is the entry added in the Game setter.
            considerInfoControl.UpdateInfo(0, info);
        }

        public void UpdateOption()
        {
            considerInfoControl.MoveStyle = Settings.AppSettings.MoveStyle;
            considerInfoControl.RankStyle = Settings.AppSettings.RankStyle;
        }

        public void StoreSettings()
        {
            // Widths are copied only when SetColumn is true. The loop runs over the settings
            // array's length, so the ListView needs at least that many columns.
            if (considerInfoControl.SetColumn)
            {
                for (int i = 0; i < Settings.AppSettings.ConsiderFormColumnWidth.Length; i++)
                {
                    Settings.AppSettings.ConsiderFormColumnWidth[i] = considerInfoControl.ListView.Columns[i].Width;
                }
            }
        }

        private void ConsiderForm_Load(object sender, EventArgs e)
        {
            UpdateOption();
        }

        private void ConsiderForm_Shown(object sender, EventArgs e)
        {
            // Applies the saved widths when the window is shown; StoreSettings later reads the
            // current widths back into the same array.
            considerInfoControl.SetColumnWidth(Settings.AppSettings.ConsiderFormColumnWidth);
        }

        private void considerInfoControl_NotationChanged(object sender, NotationEventArgs e)
        {
            NotationChanged?.Invoke(this, e);
        }

        /// <summary>
        /// 選んだ読み筋の評価を定跡の局面に加える
        /// </summary>
        private void considerInfoControl_AddBookClick(object sender, EventArgs e)
        {
            // Without a book there is nothing to add to.
            if (game.Book == null) return;

            foreach (ListViewItem item in considerInfoControl.ListView.SelectedItems)
            {
                var mitem = item.Tag as ConsiderInfoControl.MarkItem;
                // Skips rows whose Tag is not a MarkItem or that have no info or position.
                if (mitem == null || mitem.Info == null || mitem.Info.Position == null) continue;
                // A null state means the position has no book entry, so nothing is added and no
                // event is raised.
                SBookState bs = game.Book.GetBookState(mitem.Info.Position);
                if (bs != null)
                {
                    // Each qualifying selected row adds one SBookEval. The variation text is
                    // always in Kif move style with numeric ranks, whatever the display settings
                    // are.
                    bs.Evals.Add(new SBookEval
                    {
                        EvalutionValue = mitem.Item.EvaluationValue,
                        Depth = mitem.Item.Depth,
                        SelDepth = mitem.Item.SelDepth,
                        Nodes = mitem.Item.Nodes,
                        EngineName = mitem.Info.EngineName,
                        Variation = mitem.Item.GetMoveString(MoveStyle.Kif, RankStyle.Number)
                    });
                    // Raised once for each evaluation added, so three qualifying rows raise it
                    // three times.
                    BookChanged?.Invoke(this, new BookEventArgs());
                }
            }
        }

        private bool considerInfoControl_BookEnabledCheckEvent(object sender, EventArgs e)
        {
            ThinkInfo info = game.ThinkInfoAnalyzer;
            // Enabled only when the analyzed position is already a key in the book.
            return game.Book != null && info.Position != null && game.Book.ContainsKey(info.Position);
        }

        private void makeMoveButton_Click(object sender, EventArgs e)
        {
            // Defaults to 1. Only the first selected row is checked: a row with MultiPv 3 sends 3,
            // while no selection or a row without MultiPv sends 1.
            int multiPv = 1;
            if (considerInfoControl.ListView.SelectedItems.Count != 0)
            {
                var mitem = considerInfoControl.ListView.SelectedItems[0].Tag as ConsiderInfoControl.MarkItem;
                if (mitem != null && mitem.Item != null && mitem.Item.HasMultiPv())
                {
                    multiPv = mitem.Item.MultiPv;
                }
            }
            MakeMove?.Invoke(this, new SelectMultiPvEventArgs(0, multiPv));
        }
    }
}
