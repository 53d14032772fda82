/*
 * Edits the automatic-analysis options held in Settings.AnalyzerSettings: engine, search limits,
 * range, comment insertion and continuous folder analysis. On Load the engine list is filled, the
 * stored values are copied into the controls, and UpdateControls enables only the inputs whose
 * option is on. The values are copied back only in OkButton_Click, so edits reach the settings
 * only through that handler. The engine button can rename the selected engine, and the folder
 * button fills the folder text box.
 */
using System;
using System.Windows.Forms;

namespace ShogiGUI
{
    /// <summary>
    /// 自動解析の開始: エンジン、探索の条件、範囲、コメント、フォルダの連続解析 (Settings.AnalyzerSettings)
    /// </summary>
    public partial class AnalyzerStartForm : Form
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AnalyzerStartForm()
        {
            InitializeComponent();

            // The dialog font is applied only when UseDialogFont is set; otherwise the form keeps
            // its designer font.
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
            AnalyzerSettings s = Settings.AnalyzerSettings;
            // A stored engine number past the end of the list falls back to the first engine; for
            // example, EngineNo 5 with three engines selects index 0.
            engineCombo.SelectedIndex = s.EngineNo < engineCombo.Items.Count ? s.EngineNo : 0;
            timeCheckBox.Checked = s.UseTime;
            nodesCheckBox.Checked = s.UseNodes;
            depthCheckBox.Checked = s.UseDepth;
            // NumericUpDown.Value throws when given a value outside Minimum..Maximum, so the
            // stored numbers must lie within the controls' ranges.
            timeEdit.Value = s.Time;
            nodesNumericUpDown.Value = s.Nodes;
            depthNumericUpDown.Value = s.Depth;
            multipvNumericUpDown.Value = s.MultiPV;
            // Exactly one range radio button ends up checked: SelectedMoves wins over
            // CurrentPosition, and when both are false the whole game is chosen; for example,
            // SelectedMoves and CurrentPosition both true checks only selectedRadioButton.
            selectedRadioButton.Checked = s.SelectedMoves;
            currentRadioButton.Checked = s.CurrentPosition && !s.SelectedMoves;
            allRadioButton.Checked = !s.CurrentPosition && !s.SelectedMoves;
            startNumericUpDown.Value = s.StartPosition;
            endNumericUpDown.Value = s.EndPosition;
            reverseCheckBox.Checked = s.Reverse;
            commentCheckBox.Checked = s.CommentInsert;
            matchRateCheckBox.Checked = s.MatchRate;
            continuousCheckBox.Checked = s.Continous;
            folderTextBox.Text = s.FolderName;
            subFolderCheckBox.Checked = s.SubFolder;
        }

        /// <summary>
        /// 設定値の保存
        /// </summary>
        void StoreSetup()
        {
            AnalyzerSettings s = Settings.AnalyzerSettings;
            s.EngineNo = engineCombo.SelectedIndex;
            s.UseTime = timeCheckBox.Checked;
            s.UseNodes = nodesCheckBox.Checked;
            s.UseDepth = depthCheckBox.Checked;
            s.Time = (int)timeEdit.Value;
            s.Nodes = (long)nodesNumericUpDown.Value;
            s.Depth = (int)depthNumericUpDown.Value;
            s.MultiPV = (int)multipvNumericUpDown.Value;
            s.SelectedMoves = selectedRadioButton.Checked;
            // Whole-game mode has no flag of its own; it is stored as SelectedMoves and
            // CurrentPosition both false.
            s.CurrentPosition = currentRadioButton.Checked;
            s.StartPosition = (int)startNumericUpDown.Value;
            s.EndPosition = (int)endNumericUpDown.Value;
            s.Reverse = reverseCheckBox.Checked;
            s.CommentInsert = commentCheckBox.Checked;
            s.MatchRate = matchRateCheckBox.Checked;
            s.Continous = continuousCheckBox.Checked;
            s.FolderName = folderTextBox.Text;
            s.SubFolder = subFolderCheckBox.Checked;
        }

        /// <summary>
        /// チェックに合わせて入力欄を有効にする
        /// </summary>
        void UpdateControls(object sender, EventArgs e)
        {
            timeEdit.Enabled = timeCheckBox.Checked;
            nodesNumericUpDown.Enabled = nodesCheckBox.Checked;
            depthNumericUpDown.Enabled = depthCheckBox.Checked;
            // The start and end move numbers apply only to the selected-moves range.
            startNumericUpDown.Enabled = selectedRadioButton.Checked;
            endNumericUpDown.Enabled = selectedRadioButton.Checked;
            folderTextBox.Enabled = continuousCheckBox.Checked;
            folderButton.Enabled = continuousCheckBox.Checked;
            subFolderCheckBox.Enabled = continuousCheckBox.Checked;
        }

        void AnalyzerStartForm_Load(object sender, EventArgs e)
        {
            // Engines are added before LoadSetup so that the index check there sees the full item
            // count.
            foreach (EngineInfo info in Settings.EngineList)
            {
                engineCombo.Items.Add(info.Name);
            }
            LoadSetup();
            UpdateControls(this, EventArgs.Empty);
        }

        void OkButton_Click(object sender, EventArgs e)
        {
            // This is the only place the controls are written back, so the settings change only
            // through this handler.
            StoreSetup();
        }

        /// <summary>
        /// エンジン設定ボタンクリック
        /// </summary>
        void EngineSetButton_Click(object sender, EventArgs e)
        {
            using (EngineSetupForm setupForm = new EngineSetupForm())
            {
                // Opens the engine editor on the selected engine. On OK only that combo item's
                // text is replaced, so the selected index stays the same.
                setupForm.SetModeEdit(engineCombo.SelectedIndex);
                if (setupForm.ShowDialog(this) == DialogResult.OK)
                {
                    engineCombo.Items[engineCombo.SelectedIndex] = setupForm.EngineName;
                }
            }
        }

        /// <summary>
        /// 連続解析するフォルダの選択
        /// </summary>
        void FolderButton_Click(object sender, EventArgs e)
        {
            // The browser starts at the folder already typed; a cancelled dialog leaves the text
            // unchanged.
            folderBrowserDialog1.SelectedPath = folderTextBox.Text;
            if (folderBrowserDialog1.ShowDialog(this) == DialogResult.OK)
            {
                folderTextBox.Text = folderBrowserDialog1.SelectedPath;
            }
        }
    }
}
