/*
 * Shows the analysis engine's name and each side's match rate as a percentage with its counts,
 * from properties the caller must set before the form loads. The dialog font from settings is
 * applied when enabled.
 */
using System;
using System.Windows.Forms;
using ShogiAnalyzer;

namespace ShogiGUI
{
    /// <summary>
    /// 自動解析の結果: 先手・後手それぞれの最善手との一致率
    /// </summary>
    public partial class AnalyzeResultForm : Form
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AnalyzeResultForm()
        {
            InitializeComponent();

            if (Settings.AppSettings.UseDialogFont)
            {
                FontUtils.FontChange(this, FontUtils.CreateFont(Settings.AppSettings.DialogFont, this.Font));
            }
        }

        /// <summary>
        /// 解析結果 (エンジン名を表示する)
        /// </summary>
        public AnalyzeInfoList Info { get; set; }

        public int BlackMoveMatches { get; set; }

        public int BlackMoveCount { get; set; }

        public int WhiteMoveMatches { get; set; }

        public int WhiteMoveCount { get; set; }

        void AnalyzeResultForm_Load(object sender, EventArgs e)
        {
            engineLabel.Text = Info != null ? Info.EngineName : string.Empty;
            blackValueLabel.Text = Rate(BlackMoveMatches, BlackMoveCount);
            whiteValueLabel.Text = Rate(WhiteMoveMatches, WhiteMoveCount);
        }

        static string Rate(int matches, int count)
        {
            // Integer division truncates, so 2 of 3 shows "66% (2/3)"; a zero count shows "0%
            // (0/0)" instead of dividing.
            return string.Format("{0}% ({1}/{2})", count != 0 ? matches * 100 / count : 0, matches, count);
        }
    }
}
