/*
 * A one-row font setting: a check box docked left, a read-only font text box filling the middle,
 * and a "..." button docked right. The setting flag separates code that sets Checked from user
 * clicks, so Changed fires only for user actions. The button opens a FontDialog seeded from
 * FontString, writes the chosen font back, checks the box and raises Changed once.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ShogiGUI
{
    /// <summary>
    /// フォント設定 1 項目 (使う・使わないのチェック、フォント名、フォント選択ボタン)
    /// 見出しは Text。利用者が変えたときだけ Changed を送る
    /// </summary>
    public class FontSettingControl : UserControl
    {
        private readonly CheckBox useCheckBox = new CheckBox { Dock = DockStyle.Left, Width = 130 };
        private readonly TextBox fontTextBox = new TextBox { Dock = DockStyle.Fill, ReadOnly = true };
        private readonly Button fontButton = new Button { Dock = DockStyle.Right, Width = 32, Text = "..." };
        private bool setting;

        /// <summary>
        /// 利用者がチェックかフォントを変えた
        /// </summary>
        public event EventHandler Changed;

        public FontSettingControl()
        {
            // The Fill box is added first so it takes only the space left after the left and right
            // docked controls.
            Controls.Add(fontTextBox);
            Controls.Add(fontButton);
            Controls.Add(useCheckBox);
            useCheckBox.CheckedChanged += useCheckBox_CheckedChanged;
            fontButton.Click += fontButton_Click;
        }

        protected override Size DefaultSize
        {
            get { return new Size(400, 24); }
        }

        [Browsable(true)]
        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                // The caption appears on the check box.
                useCheckBox.Text = value;
            }
        }

        /// <summary>
        /// フォント (FontConverter の文字列)
        /// </summary>
        public string FontString
        {
            get { return fontTextBox.Text; }
            // null is stored as an empty string.
            set { fontTextBox.Text = value ?? string.Empty; }
        }

        /// <summary>
        /// このフォントを使うか
        /// </summary>
        public bool Checked
        {
            get { return useCheckBox.Checked; }
            set
            {
                // While set, CheckedChanged does not raise Changed, so assigning Checked from code
                // stays silent.
                setting = true;
                useCheckBox.Checked = value;
                setting = false;
            }
        }

        protected virtual void OnChanged(EventArgs e)
        {
            Changed?.Invoke(this, e);
        }

        private void useCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!setting)
            {
                OnChanged(EventArgs.Empty);
            }
        }

        // フォントを選んだら使う設定にする
        private void fontButton_Click(object sender, EventArgs e)
        {
            using (var dialog = new FontDialog())
            {
                dialog.Font = FontUtils.CreateFont(FontString, Font);
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    FontString = FontUtils.ConvertFromFont(dialog.Font);
                    // This assignment is silent, so the explicit OnChanged call that follows
                    // raises Changed exactly once.
                    Checked = true;
                    OnChanged(EventArgs.Empty);
                }
            }
        }
    }
}
