/*
 * A dialog where the user types a web address for a game record. The constructor applies the
 * optional dialog font from settings, and Uri returns the text box contents.
 */
using System;
using System.Windows.Forms;

namespace ShogiGUI
{
    /// <summary>
    /// Webの棋譜のアドレスを入力するダイアログ
    /// </summary>
    public partial class WebImportForm : Form
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public WebImportForm()
        {
            InitializeComponent();

            if (Settings.AppSettings.UseDialogFont)
            {
                FontUtils.FontChange(this, FontUtils.CreateFont(Settings.AppSettings.DialogFont, this.Font));
            }
        }

        /// <summary>
        /// 棋譜のアドレス
        /// </summary>
        public string Uri
        {
            // Only the getter trims, so a value set with surrounding spaces reads back without
            // them.
            get { return uriTextBox.Text.Trim(); }
            set { uriTextBox.Text = value; }
        }
    }
}
