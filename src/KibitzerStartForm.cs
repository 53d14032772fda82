/*
 * Dialog for the kibitzer options. On load it copies Settings.KibitzerSettings into the controls.
 * Only the OK click handler writes them back, so closing any other way leaves the stored settings
 * unchanged. The engine list comes from Settings.EngineList, and the setup button edits the
 * selected engine in place.
 */
using System;
using System.Windows.Forms;

namespace ShogiGUI
{
    /// <summary>
    /// 検討ウィンドウ (Kibitzer) の開始: エンジン、思考時間、自動検討、詰み探索
    /// </summary>
    public partial class KibitzerStartForm : Form
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public KibitzerStartForm()
        {
            InitializeComponent();

            // The dialog font is applied after InitializeComponent so that it replaces the font
            // the designer set.
            if (Settings.AppSettings.UseDialogFont)
            {
                FontUtils.FontChange(this, FontUtils.CreateFont(Settings.AppSettings.DialogFont, this.Font));
            }
        }

        void KibitzerStartForm_Load(object sender, EventArgs e)
        {
            foreach (EngineInfo info in Settings.EngineList)
            {
                engineCombo.Items.Add(info.Name);
            }
            // A stored engine number past the end of the list falls back to the first engine, e.g.
            // 3 with two engines listed.
            engineCombo.SelectedIndex = Settings.KibitzerSettings.EngineNo < engineCombo.Items.Count ? Settings.KibitzerSettings.EngineNo : 0;
            infiniteRadioButton.Checked = Settings.KibitzerSettings.Infinite;
            limiteRadioButton.Checked = !Settings.KibitzerSettings.Infinite;
            // The time box can only be edited in limited mode, the same rule
            // InfiniteRadioButton_Click keeps when the radio buttons change.
            timeEdit.Enabled = !Settings.KibitzerSettings.Infinite;
            timeEdit.Value = Settings.KibitzerSettings.Time;
            autoCheckBox.Checked = Settings.KibitzerSettings.AutoAnalyze;
            mateCheckBox.Checked = Settings.KibitzerSettings.Mate;
        }

        void OkButton_Click(object sender, EventArgs e)
        {
            Settings.KibitzerSettings.EngineNo = engineCombo.SelectedIndex;
            Settings.KibitzerSettings.Infinite = infiniteRadioButton.Checked;
            Settings.KibitzerSettings.Time = (int)timeEdit.Value;
            Settings.KibitzerSettings.AutoAnalyze = autoCheckBox.Checked;
            Settings.KibitzerSettings.Mate = mateCheckBox.Checked;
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
                    // Only the displayed name is replaced and the selected index stays, so the
                    // EngineNo saved on OK still points at the edited engine.
                    engineCombo.Items[engineCombo.SelectedIndex] = setupForm.EngineName;
                }
            }
        }

        void InfiniteRadioButton_Click(object sender, EventArgs e)
        {
            timeEdit.Enabled = !infiniteRadioButton.Checked;
        }
    }
}
