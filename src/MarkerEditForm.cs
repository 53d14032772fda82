/*
 * Dialog for a move's marker. MarkerText returns the text with leading and trailing spaces
 * removed, or null for blank input, which callers use to drop the marker; the setter stores the
 * value unchanged.
 */
using System;
using System.Windows.Forms;

namespace ShogiGUI
{
    /// <summary>
    /// 指し手のしおりの入力
    /// </summary>
    public partial class MarkerEditForm : Form
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MarkerEditForm()
        {
            InitializeComponent();

            if (Settings.AppSettings.UseDialogFont)
            {
                FontUtils.FontChange(this, FontUtils.CreateFont(Settings.AppSettings.DialogFont, this.Font));
            }
        }

        /// <summary>
        /// しおり。空ならnull(しおりなし)
        /// </summary>
        public string MarkerText
        {
            get { return string.IsNullOrWhiteSpace(markerTextBox.Text) ? null : markerTextBox.Text.Trim(); }
            set { markerTextBox.Text = value; }
        }
    }
}
