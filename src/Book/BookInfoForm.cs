/*
 * Shows summary counts for a loaded opening book. The Book setter totals states, moves,
 * evaluations and commented states over the whole book, and copies the game and win counts of the
 * first state into the labels, so the labels get their values only once Book is assigned.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ShogiLib;

namespace ShogiGUI.Book
{
    /// <summary>
    /// 読み込んだ定跡の情報 (局面数、指し手数、開始局面の対局数など)
    /// </summary>
    public partial class BookInfoForm : Form
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BookInfoForm()
        {
            InitializeComponent();

            if (Settings.AppSettings.UseDialogFont)
            {
                FontUtils.FontChange(this, FontUtils.CreateFont(Settings.AppSettings.DialogFont, this.Font));
            }
        }

        /// <summary>
        /// 情報を表示する定跡
        /// </summary>
        public SBook Book
        {
            set
            {
                // The first state is taken as the starting position; an empty book falls back to a
                // new SBookState, so the game and win labels still get a value.
                SBookState root = value.BookStates.FirstOrDefault() ?? new SBookState();
                statesLabel.Text = value.BookStates.Count.ToString("N0");
                // N0 adds group separators, e.g. 12345 shows as 12,345 under a culture that uses
                // commas.
                movesLabel.Text = value.BookStates.Sum(s => s.Moves.Count).ToString("N0");
                evalsLabel.Text = value.BookStates.Sum(s => s.Evals.Count).ToString("N0");
                commentsLabel.Text = value.BookStates.Count(s => !string.IsNullOrEmpty(s.Comment)).ToString("N0");
                gamesLabel.Text = root.Games.ToString("N0");
                blackWonLabel.Text = root.WonBlack.ToString("N0");
                whiteWonLabel.Text = root.WonWhite.ToString("N0");
            }
        }
    }
}
