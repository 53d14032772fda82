/*
 * Dialog for the stored user name. The constructor copies it into the text box, and only the OK
 * handler writes it back, so cancelling keeps the old name.
 */
using System;
using System.Windows.Forms;

namespace ShogiGUI
{
    /// <summary>
    /// 棋譜一覧のページを開くユーザー名(Settings.AppSettings.WarsUserName)の入力
    /// </summary>
    public partial class NameInputForm : Form
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public NameInputForm()
        {
            InitializeComponent();

            if (Settings.AppSettings.UseDialogFont)
            {
                FontUtils.FontChange(this, FontUtils.CreateFont(Settings.AppSettings.DialogFont, this.Font));
            }
            nameTextBox.Text = Settings.AppSettings.WarsUserName;
        }

        /// <summary>
        /// OKボタンクリック
        /// </summary>
        void OkButton_Click(object sender, EventArgs e)
        {
            // Surrounding spaces are dropped; blank input is stored as an empty string.
            Settings.AppSettings.WarsUserName = nameTextBox.Text.Trim();
        }
    }
}
