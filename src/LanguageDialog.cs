/*
 * Shows the current display language and move notation style from the application settings in two
 * drop-down lists, and writes both back only when OK is clicked. Each list's item index is used
 * directly as the enum value: Load casts the setting to int, and OK casts the index back. The item
 * order must therefore match the order of Language and MoveStyle. Cancel closes without saving
 * anything.
 */
using System;
using System.Windows.Forms;

namespace ShogiGUI
{
	public class LanguageDialog : Form
	{
		private System.ComponentModel.IContainer components;
		private Button button1;
		private Button cancelButton;
		private Label label1;
		private ComboBox languageCombo;
		private Label label2;
		private ComboBox moveStyleComboBox;
		public
		LanguageDialog()
		{
			InitializeComponent();
			if (Settings.AppSettings.UseDialogFont) {
				FontUtils.FontChange(this, FontUtils.CreateFont(Settings.AppSettings.DialogFont, this.Font));
			}
		}
		private void LanguageDialog_Load(object sender, EventArgs e)
		{
			// A setting whose integer value is at or beyond the item count makes
			// ComboBox.SelectedIndex throw ArgumentOutOfRangeException.
			languageCombo.SelectedIndex = (int)Settings.AppSettings.Language;
			moveStyleComboBox.SelectedIndex = (int)Settings.AppSettings.MoveStyle;
		}

		private void button1_Click(object sender, EventArgs e)
		{
			Settings.AppSettings.Language = (Language)languageCombo.SelectedIndex;
			Settings.AppSettings.MoveStyle = (ShogiLib.MoveStyle)moveStyleComboBox.SelectedIndex;
			Close();
		}

		private void button2_Click(object sender, EventArgs e)
		{
			Close();
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#region Windows フォーム デザイナで生成されたコード

		private void InitializeComponent()
		{
			button1 = new Button();
			cancelButton = new Button();
			label1 = new Label();
			languageCombo = new ComboBox();
			label2 = new Label();
			moveStyleComboBox = new ComboBox();
			SuspendLayout();
			// 
			// button1
			// 
			button1.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
			button1.Location = new System.Drawing.Point(88, 240);
			button1.Name = "button1";
			button1.Size = new System.Drawing.Size(79, 37);
			button1.TabIndex = 0;
			button1.Text = "OK";
			button1.UseVisualStyleBackColor = true;
			button1.Click += new EventHandler(button1_Click);
			// 
			// cancelButton
			// 
			cancelButton.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Location = new System.Drawing.Point(196, 240);
			cancelButton.Name = "cancelButton";
			cancelButton.Size = new System.Drawing.Size(79, 37);
			cancelButton.TabIndex = 1;
			cancelButton.Text = "Cancel";
			cancelButton.UseVisualStyleBackColor = true;
			cancelButton.Click += new EventHandler(button2_Click);
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(21, 26);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(83, 12);
			label1.TabIndex = 2;
			label1.Text = "言語/Language";
			// 
			// languageCombo
			// 
			languageCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			languageCombo.FormattingEnabled = true;
			languageCombo.Items.AddRange(new object[] { "未設定/none", "日本語/Japanese", "英語/English", "ドイツ語/Deutsch", "スペイン語/Español" });
			languageCombo.Location = new System.Drawing.Point(23, 41);
			languageCombo.Name = "languageCombo";
			languageCombo.Size = new System.Drawing.Size(212, 20);
			languageCombo.TabIndex = 3;
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point(21, 85);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(160, 12);
			label2.TabIndex = 4;
			label2.Text = "棋譜表記/Move notation style";
			// 
			// moveStyleComboBox
			// 
			moveStyleComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			moveStyleComboBox.FormattingEnabled = true;
			moveStyleComboBox.Items.AddRange(new object[] { "Kif", "伝統形式/Traditional", "ユニバーサル/Universal" });
			moveStyleComboBox.Location = new System.Drawing.Point(23, 100);
			moveStyleComboBox.Name = "moveStyleComboBox";
			moveStyleComboBox.Size = new System.Drawing.Size(212, 20);
			moveStyleComboBox.TabIndex = 5;
			// 
			// LanguageDialog
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = cancelButton;
			ClientSize = new System.Drawing.Size(296, 289);
			Controls.Add(moveStyleComboBox);
			Controls.Add(label2);
			Controls.Add(languageCombo);
			Controls.Add(label1);
			Controls.Add(cancelButton);
			Controls.Add(button1);
			Name = "LanguageDialog";
			Text = "言語設定/Language Settings";
			Load += new EventHandler(LanguageDialog_Load);
			ResumeLayout(false);
			PerformLayout();

		}

		#endregion

	}
}
