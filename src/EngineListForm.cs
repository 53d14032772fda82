/*
 * Manages the registered engines held in Settings.EngineList and edits that list in place. Engines
 * are added through a file dialog plus EngineSetupForm.SetModeAdd, edited through SetModeEdit,
 * deleted, or swapped with a neighbour. After every change UpdateList rebuilds the ListBox from
 * the list and reselects an item. UpdateButtons then enables only the actions that make sense for
 * that selection, and the move and delete handlers rely on this to get a valid index.
 */
using System;
using System.Windows.Forms;
using ShogiGUI.Properties;

namespace ShogiGUI
{
    /// <summary>
    /// 登録エンジンの一覧 (追加・設定・削除・並べ替え)。変更はSettings.EngineListへ直接行う
    /// </summary>
    public partial class EngineListForm : Form
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public EngineListForm()
        {
            InitializeComponent();

            if (Settings.AppSettings.UseDialogFont)
            {
                FontUtils.FontChange(this, FontUtils.CreateFont(Settings.AppSettings.DialogFont, this.Font));
            }
        }

        /// <summary>
        /// 一覧を作り直してindexを選ぶ
        /// </summary>
        void UpdateList(int index)
        {
            engineListBox.Items.Clear();
            foreach (EngineInfo info in Settings.EngineList)
            {
                engineListBox.Items.Add(info.Name);
            }
            // Min keeps the selection inside the list. For example, deleting index 2 of 3 leaves 2
            // items, so index 1 is selected. An empty list gives -1, which means no selection.
            engineListBox.SelectedIndex = Math.Min(index, engineListBox.Items.Count - 1);
            UpdateButtons();
        }

        void UpdateButtons()
        {
            int index = engineListBox.SelectedIndex;
            // Set and delete need a selection (index >= 0).
            setButton.Enabled = index >= 0;
            deleteButton.Enabled = index >= 0;
            // Up needs a row above and down needs a row below. This keeps index + dir inside the
            // list in MoveEngine.
            upButton.Enabled = index > 0;
            downButton.Enabled = index >= 0 && index < engineListBox.Items.Count - 1;
        }

        /// <summary>
        /// エンジンを起動して名前とオプションを読み、設定画面でOKなら登録する
        /// </summary>
        void AddEngine(string path)
        {
            using (EngineSetupForm setupForm = new EngineSetupForm())
            {
                // SetModeAdd returns false when the engine can't be started; then nothing is
                // added.
                if (!setupForm.SetModeAdd(path))
                {
                    MyMessageBox.Show(this, Resources.ErrorInitialize_Text, Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (setupForm.ShowDialog(this) == DialogResult.OK)
                {
                    // A confirmed add appends to the end of Settings.EngineList, so the new last
                    // row is selected.
                    UpdateList(Settings.EngineList.Count - 1);
                }
            }
        }

        /// <summary>
        /// 選んだエンジンとひとつ隣を入れ替える
        /// </summary>
        void MoveEngine(int dir)
        {
            // No bounds check here: UpdateButtons has disabled up at index 0 and down at the last
            // row.
            int index = engineListBox.SelectedIndex;
            EngineInfo info = Settings.EngineList[index];
            Settings.EngineList[index] = Settings.EngineList[index + dir];
            Settings.EngineList[index + dir] = info;
            // The selection follows the moved engine.
            UpdateList(index + dir);
        }

        void EngineListForm_Load(object sender, EventArgs e)
        {
            UpdateList(0);
        }

        void AddButton_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
            {
                AddEngine(openFileDialog1.FileName);
            }
        }

        void SetButton_Click(object sender, EventArgs e)
        {
            int index = engineListBox.SelectedIndex;
            // Double-clicking the list also lands here, possibly with nothing selected.
            if (index < 0)
            {
                return;
            }
            using (EngineSetupForm setupForm = new EngineSetupForm())
            {
                setupForm.SetModeEdit(index);
                if (setupForm.ShowDialog(this) == DialogResult.OK)
                {
                    UpdateList(index);
                }
            }
        }

        void DeleteButton_Click(object sender, EventArgs e)
        {
            int index = engineListBox.SelectedIndex;
            // UpdateList(index) then selects the entry that slid into this slot, or the new last
            // entry.
            Settings.EngineList.RemoveAt(index);
            UpdateList(index);
        }

        void UpButton_Click(object sender, EventArgs e)
        {
            MoveEngine(-1);
        }

        void DownButton_Click(object sender, EventArgs e)
        {
            MoveEngine(1);
        }

        void EngineListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }
    }
}
