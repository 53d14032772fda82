/*
 * A one-row font picker: a caption label docked left, a read-only text box filling the middle and
 * a "..." button docked right, with the caption always mirroring Text. Clicking the button opens a
 * FontDialog seeded through FontUtils.CreateFont from FontString and the control's own Font. Only
 * an OK result replaces FontString and raises Changed. Assigning FontString from code never raises
 * Changed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ShogiGUI
{
    /// <summary>
    /// フォント設定 1 項目 (チェックなし: 見出し、フォント名、フォント選択ボタン)
    /// 見出しは Text。利用者がフォントを選んだときだけ Changed を送る
    /// </summary>
    public class FontSettingControl2 : UserControl
    {
        private readonly Label captionLabel = new Label { Dock = DockStyle.Left, Width = 130, TextAlign = ContentAlignment.MiddleLeft };
        private readonly TextBox fontTextBox = new TextBox { Dock = DockStyle.Fill, ReadOnly = true };
        private readonly Button fontButton = new Button { Dock = DockStyle.Right, Width = 32, Text = "..." };

        /// <summary>
        /// 利用者がフォントを選んだ
        /// </summary>
        public event EventHandler Changed;

        public FontSettingControl2()
        {
            // The Fill text box is added first. Docking lays out the collection from its last
            // entry backwards, so the label and the button claim their edges before the text box
            // takes the space left between them.
            Controls.Add(fontTextBox);
            Controls.Add(fontButton);
            Controls.Add(captionLabel);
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
                captionLabel.Text = value;
            }
        }

        /// <summary>
        /// フォント (FontConverter の文字列)
        /// </summary>
        public string FontString
        {
            get { return fontTextBox.Text; }
            // Null is stored as an empty string, so the getter never returns null.
            set { fontTextBox.Text = value ?? string.Empty; }
        }

        protected virtual void OnChanged(EventArgs e)
        {
            Changed?.Invoke(this, e);
        }

        private void fontButton_Click(object sender, EventArgs e)
        {
            using (var dialog = new FontDialog())
            {
                dialog.Font = FontUtils.CreateFont(FontString, Font);
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    FontString = FontUtils.ConvertFromFont(dialog.Font);
                    OnChanged(EventArgs.Empty);
                }
            }
        }
    }
}
