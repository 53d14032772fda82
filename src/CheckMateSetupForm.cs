/*
 * Dialog for the checkmate search settings. On Load it fills the engine combo from
 * Settings.EngineList in list order and only then calls LoadSetup, because EngineSelect looks up
 * entries in the combo. The OK button carries DialogResult.OK and its click runs StoreSetup, which
 * copies the controls back into Settings.CheckmateSettings. The engine button edits the selected
 * engine in EngineSetupForm, and the two radio buttons switch the time box on or off.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ShogiGUI
{
    public partial class CheckMateSetupForm : Form
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CheckMateSetupForm()
        {
            InitializeComponent();

            // The dialog font replaces the designer font only when the user has turned that option
            // on.
            if (Settings.AppSettings.UseDialogFont)
            {
                FontUtils.FontChange(this, FontUtils.CreateFont(Settings.AppSettings.DialogFont, this.Font));
            }
        }

        /// <summary>
        /// 設定値の読み込み
        /// </summary>
        void LoadSetup()
        {
            // The stored index and name together pick the engine, so the choice still works after
            // the engine list changes.
            engineCombo.SelectedIndex = EngineSelect(engineCombo, Settings.CheckmateSettings.EngineNo, Settings.CheckmateSettings.EngineName);
            if (Settings.CheckmateSettings.Infinite)
            {
                infiniteRadioButton.Checked = true;
                timeEdit.Enabled = false;
            }
            else
            {
                limiteRadioButton.Checked = true;
                timeEdit.Enabled = true;
            }
            // The stored Time must lie within the designer range of 1 to 99999, because
            // NumericUpDown rejects values outside Minimum and Maximum.
            timeEdit.Value = Settings.CheckmateSettings.Time;
            commentCheckBox.Checked = Settings.CheckmateSettings.CommentInsert;
        }

        // エンジン選択
        int EngineSelect(ComboBox combo, int engineNo, string engineName)
        {
            // The stored index is used only if the name at that index still matches. The && stops
            // the lookup when the index is past the end. With items [A, B, B], EngineNo 2 and name
            // B, the result is 2 and not the first B. If no item matches, the result is 0.
            if (engineNo < combo.Items.Count && ((string)combo.Items[engineNo] == engineName))
            {
                return engineNo;
            }
            for (int i = 0; i < combo.Items.Count; i++)
            {
                if ((string)combo.Items[i] == engineName)
                {
                    return i;
                }
            }
            return 0;
        }

        /// <summary>
        /// 設定値の保存
        /// </summary>
        void StoreSetup()
        {
            // Both the name and the index are saved so that EngineSelect can find the engine again
            // next time.
            Settings.CheckmateSettings.EngineName = (string)engineCombo.Items[engineCombo.SelectedIndex];
            Settings.CheckmateSettings.EngineNo = engineCombo.SelectedIndex;
            Settings.CheckmateSettings.Time = (int)timeEdit.Value;
            Settings.CheckmateSettings.Infinite = infiniteRadioButton.Checked;
            Settings.CheckmateSettings.CommentInsert = commentCheckBox.Checked;
        }

        /// <summary>
        /// フォームのロード
        /// </summary>
        void CheckMateSetupForm_Load(object sender, EventArgs e)
        {
            foreach (EngineInfo info in Settings.EngineList)
            {
                engineCombo.Items.Add(info.Name);
            }
            LoadSetup();
        }

        /// <summary>
        /// OKボタンクリック
        /// </summary>
        void OkButton_Click(object sender, EventArgs e)
        {
            StoreSetup();
        }

        /// <summary>
        /// エンジン設定ボタンクリック
        /// </summary>
        private void EngineSetButton_Click(object sender, EventArgs e)
        {
            using (EngineSetupForm setupForm = new EngineSetupForm())
            {
                setupForm.SetModeEdit(engineCombo.SelectedIndex);
                if (setupForm.ShowDialog(this) == DialogResult.OK)
                {
                    // Combo positions match Settings.EngineList positions because Load added the
                    // names in list order, so the edited engine's new name is copied into the same
                    // slot.
                    engineCombo.Items[engineCombo.SelectedIndex] = Settings.EngineList[engineCombo.SelectedIndex].Name;
                }
            }
        }

        /// <summary>
        /// Both radio buttons use this handler. It reads only infiniteRadioButton, so the result is
        /// the same whichever button was clicked.
        /// </summary>
        void InfiniteRadioButton_Click(object sender, EventArgs e)
        {
            if (infiniteRadioButton.Checked)
            {
                timeEdit.Enabled = false;
            }
            else
            {
                timeEdit.Enabled = true;
            }
        }
    }
}
