/*
 * Dialog that edits Settings.HintSettings. On load it fills the combo with the names from
 * Settings.EngineList and shows the stored engine number and time; OK writes the selection and
 * time back, while Cancel leaves the settings as they were.
 */
using System;
using System.Windows.Forms;

namespace ShogiGUI
{
    /// <summary>
    /// ヒント (評価値ボタン) のエンジンと思考時間の設定
    /// </summary>
    public partial class HintSetupForm : Form
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public HintSetupForm()
        {
            InitializeComponent();

            if (Settings.AppSettings.UseDialogFont)
            {
                FontUtils.FontChange(this, FontUtils.CreateFont(Settings.AppSettings.DialogFont, this.Font));
            }
        }

        void HintSetupForm_Load(object sender, EventArgs e)
        {
            foreach (EngineInfo info in Settings.EngineList)
            {
                engineCombo.Items.Add(info.Name);
            }
            // A stored EngineNo past the end of the list falls back to the first engine; 5 with
            // three engines selects index 0.
            engineCombo.SelectedIndex = Settings.HintSettings.EngineNo < engineCombo.Items.Count ? Settings.HintSettings.EngineNo : 0;
            // The stored Time must lie within the control's 1 to 99999 range, or setting Value
            // throws ArgumentOutOfRangeException.
            timeEdit.Value = Settings.HintSettings.Time;
        }

        void OkButton_Click(object sender, EventArgs e)
        {
            Settings.HintSettings.EngineNo = engineCombo.SelectedIndex;
            // The control has no decimal places set, so the cast to int loses nothing.
            Settings.HintSettings.Time = (int)timeEdit.Value;
        }

        /// <summary>
        /// エンジン設定ボタンクリック
        /// </summary>
        void EngineSetButton_Click(object sender, EventArgs e)
        {
            using (EngineSetupForm setupForm = new EngineSetupForm())
            {
                setupForm.SetModeEdit(engineCombo.SelectedIndex);
                if (setupForm.ShowDialog(this) == DialogResult.OK)
                {
                    // Only the combo text is refreshed after editing; the selected index stays the
                    // same.
                    engineCombo.Items[engineCombo.SelectedIndex] = setupForm.EngineName;
                }
            }
        }
    }
}
