/*
 * Edits one BookInfo entry in a dialog. The BookInfo setter copies the entry's fields into the
 * controls, and the OK handler copies the controls back into that same object. The browse handler
 * fills in the file path, and the name too when the name is blank. Two of the fields are stored as
 * integers scaled by 100 and shown as decimals. Only OkButton_Click writes back, so closing the
 * dialog any other way leaves the object's fields unchanged.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace ShogiGUI
{
    /// <summary>
    /// 登録した定跡の名前、ファイルと定跡を使う条件の設定。OKで BookInfo に書く
    /// </summary>
    public partial class BookSetupForm : Form
    {
        /// <summary>
        /// Starts as a new BookInfo so that the constructor has default values to show before any
        /// caller assigns an entry.
        /// </summary>
        private BookInfo bookInfo = new BookInfo();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BookSetupForm()
        {
            InitializeComponent();

            if (Settings.AppSettings.UseDialogFont)
            {
                FontUtils.FontChange(this, FontUtils.CreateFont(Settings.AppSettings.DialogFont, this.Font));
            }
            // Sends the default object through the setter so the controls start out showing its
            // values.
            BookInfo = bookInfo;
        }

        /// <summary>
        /// 編集する定跡の情報 (OKのとき書き換える)
        /// </summary>
        public BookInfo BookInfo
        {
            get
            {
                return bookInfo;
            }
            set
            {
                // Keeps the reference itself, so OK writes into the caller's object rather than a
                // copy made here.
                bookInfo = value;
                nameTextBox.Text = value.Name;
                pathTextBox.Text = value.Path;
                movesNumeric.Value = value.Moves;
                gamesNumeric.Value = value.MinimalGames;
                wonNumeric.Value = value.MinimalWonGrames;
                // The stored integer is hundredths of the displayed value: a stored 5500 shows as
                // 55.
                wpNumeric.Value = value.MinimalWP / 100m;
                weightNumeric.Value = value.MinimalWeight / 100m;
            }
        }

        /// <summary>
        /// OKボタンクリック
        /// </summary>
        void OkButton_Click(object sender, EventArgs e)
        {
            bookInfo.Name = nameTextBox.Text;
            bookInfo.Path = pathTextBox.Text;
            bookInfo.Moves = (int)movesNumeric.Value;
            bookInfo.MinimalGames = (int)gamesNumeric.Value;
            bookInfo.MinimalWonGrames = (int)wonNumeric.Value;
            // Scales back by 100 and the int cast truncates, so 12.345 becomes 1234.5 and then
            // 1234.
            bookInfo.MinimalWP = (int)(wpNumeric.Value * 100);
            bookInfo.MinimalWeight = (int)(weightNumeric.Value * 100);
        }

        /// <summary>
        /// 定跡ファイルの選択。名前が空ならファイル名を名前にする
        /// </summary>
        void BrowseButton_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
            {
                pathTextBox.Text = openFileDialog1.FileName;
                // Only a blank or whitespace-only name is replaced, so a name the user typed
                // survives choosing a different file.
                if (nameTextBox.Text.Trim() == string.Empty)
                {
                    nameTextBox.Text = Path.GetFileNameWithoutExtension(openFileDialog1.FileName);
                }
            }
        }
    }
}
