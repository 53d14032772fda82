/*
 * Shows a search dialog filled from Settings.AppSettings. On the OK button click it writes the
 * search text back, along with whether the kifu comments or the book comments are searched.
 */
using System;
using System.Windows.Forms;

namespace ShogiGUI.Dialogs
{
    /// <summary>
    /// 検索ダイアログ。検索する文字列と対象(棋譜のコメント/定跡のコメント)をSettings.AppSettingsに書く
    /// </summary>
    public partial class SearchDialog : Form
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="bookAvailable">定跡を読み込んでいれば定跡のコメントも選べる</param>
        public SearchDialog(bool bookAvailable)
        {
            InitializeComponent();

            if (Settings.AppSettings.UseDialogFont)
            {
                FontUtils.FontChange(this, FontUtils.CreateFont(Settings.AppSettings.DialogFont, this.Font));
            }
            searchTextBox.Text = Settings.AppSettings.SearchText;
            bookRadioButton.Enabled = bookAvailable;
            // Book mode is restored only when a book is available. Without one, a saved BookSearch
            // falls back to the kifu radio button, so OK would then store KifuSearch.
            if (bookAvailable && Settings.AppSettings.SearchMode == SearchMode.BookSearch)
            {
                bookRadioButton.Checked = true;
            }
            else
            {
                kifuRadioButton.Checked = true;
            }
        }

        /// <summary>
        /// OKボタンクリック
        /// </summary>
        void OkButton_Click(object sender, EventArgs e)
        {
            // Settings change only in this handler; closing the dialog any other way leaves them
            // as they were.
            Settings.AppSettings.SearchText = searchTextBox.Text;
            Settings.AppSettings.SearchMode = bookRadioButton.Checked ? SearchMode.BookSearch : SearchMode.KifuSearch;
        }
    }
}
