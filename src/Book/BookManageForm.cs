/*
 * Edits the registered book list in Settings directly. Each action first changes Settings.BookList
 * or Settings.AppSettings, then calls UpdateList to rebuild the list box and the default-book
 * combo box from them. The combo box keeps its first resource item as "none", so combo index i
 * maps to BookList[i - 1]. Adding and editing go through a modal BookSetupForm, and every change
 * is stored at once rather than on closing.
 */
using System;
using System.Windows.Forms;

namespace ShogiGUI.Book
{
    /// <summary>
    /// 定跡の登録 (Settings.BookListの追加・設定・削除、既定の定跡と起動時の読み込み)。変更はSettingsへ直接行う
    /// </summary>
    public partial class BookManageForm : Form
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BookManageForm()
        {
            InitializeComponent();

            if (Settings.AppSettings.UseDialogFont)
            {
                FontUtils.FontChange(this, FontUtils.CreateFont(Settings.AppSettings.DialogFont, this.Font));
            }
        }

        /// <summary>
        /// 一覧と既定の定跡の選択肢を作り直してindexを選ぶ
        /// </summary>
        void UpdateList(int index)
        {
            // The default's position is read before the items are cleared; +1 skips the "none"
            // item, and an Id not in the list gives -1 + 1 = 0, which selects "none".
            int defaultIndex = BookInfo.GetIndex(Settings.BookList, Settings.AppSettings.DefaultBook) + 1;
            bookListBox.Items.Clear();
            // Clearing the selection first means that removing items raises the handler with -1,
            // which it ignores, so DefaultBook is not overwritten during the rebuild.
            defaultComboBox.SelectedIndex = -1;
            while (defaultComboBox.Items.Count > 1)
            {
                defaultComboBox.Items.RemoveAt(1);
            }
            foreach (BookInfo info in Settings.BookList)
            {
                bookListBox.Items.Add(info.Name);
                defaultComboBox.Items.Add(info.Name);
            }
            defaultComboBox.SelectedIndex = defaultIndex;
            // The index is clamped to the last item, e.g. after deleting the last of 3 books,
            // index 2 becomes 1; with an empty list Min gives -1, meaning no selection.
            bookListBox.SelectedIndex = Math.Min(index, bookListBox.Items.Count - 1);
            setButton.Enabled = deleteButton.Enabled = bookListBox.SelectedIndex >= 0;
        }

        void BookManageForm_Load(object sender, EventArgs e)
        {
            autoLoadCheckBox.Checked = Settings.AppSettings.BookAutoLoad;
            UpdateList(0);
        }

        void AddButton_Click(object sender, EventArgs e)
        {
            using (BookSetupForm form = new BookSetupForm())
            {
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    Settings.BookList.Add(form.BookInfo);
                    UpdateList(Settings.BookList.Count - 1);
                }
            }
        }

        void SetButton_Click(object sender, EventArgs e)
        {
            int index = bookListBox.SelectedIndex;
            if (index < 0)
            {
                return;
            }
            using (BookSetupForm form = new BookSetupForm())
            {
                // The dialog edits a copy, so Cancel leaves the stored entry as it was; on OK, Set
                // copies every field back, including the same Id.
                form.BookInfo = new BookInfo(Settings.BookList[index]);
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    Settings.BookList[index].Set(form.BookInfo);
                    UpdateList(index);
                }
            }
        }

        void DeleteButton_Click(object sender, EventArgs e)
        {
            int index = bookListBox.SelectedIndex;
            // Deleting the default book resets DefaultBook to Guid.Empty so that it does not keep
            // the Id of a removed entry.
            if (Settings.BookList[index].Id == Settings.AppSettings.DefaultBook)
            {
                Settings.AppSettings.DefaultBook = Guid.Empty;
            }
            Settings.BookList.RemoveAt(index);
            // Keeping the same index selects the book that followed the deleted one, clamped by
            // UpdateList.
            UpdateList(index);
        }

        void BookListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            setButton.Enabled = deleteButton.Enabled = bookListBox.SelectedIndex >= 0;
        }

        /// <summary>
        /// 既定の定跡 (先頭は「なし」)
        /// </summary>
        void DefaultComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = defaultComboBox.SelectedIndex;
            if (index >= 0)
            {
                // E.g. combo index 2 stores the Id of BookList[1]; index 0 stores Guid.Empty.
                Settings.AppSettings.DefaultBook = index == 0 ? Guid.Empty : Settings.BookList[index - 1].Id;
            }
        }

        void AutoLoadCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Settings.AppSettings.BookAutoLoad = autoLoadCheckBox.Checked;
        }
    }
}
