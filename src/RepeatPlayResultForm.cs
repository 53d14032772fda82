/*
 * Shows the summary text of a series of games in a borderless read-only text box. The text comes
 * from RepeatPlay.ToString() when the form loads. RepeatPlay therefore has to be assigned before
 * the form is shown. When the result-sound setting is on, the result sound plays first. The OK
 * button is also the cancel button, so Esc closes the dialog as well.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ShogiGUI
{
	/// <summary>
	/// Summary description for RepeatPlayResultForm.
	/// </summary>
	public class RepeatPlayResultForm : Form
	{
		public RepeatPlayResultForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Replaces the form's font throughout with the configured dialog font when that option
			// is on. This runs after InitializeComponent, so the controls already exist.
			if (Settings.AppSettings.UseDialogFont) {
				FontUtils.FontChange(this, FontUtils.CreateFont(Settings.AppSettings.DialogFont, this.Font));
			}
		}

		//------------------------------------------------------------------
		// プロパティ

		/// <summary>
		/// RepeatPlay
		/// </summary>
		public RepeatPlay RepeatPlay { get; set; }

		public int BlackWin;
		public int WhiteWin;
		public int Draw;

		//--------------------------------------------------------------
		/// <summary>
		/// フォームロード
		/// </summary>
		private void RepeatPlayResultForm_Load(object sender, EventArgs e)
		{
			if (Settings.AppSettings.ResultSe) { Sound.PlaySe(SeNo.RESULT); }
			// Load dereferences RepeatPlay without a null check, so a caller that skips setting it
			// gets a NullReferenceException here.
			resultLabel.Text = this.RepeatPlay.ToString();
		}

		/// <summary>
		/// リソースのクリーンアップ
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components;
		private Button okButton;
		private TextBox resultLabel;

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(RepeatPlayResultForm));
			okButton = new Button();
			resultLabel = new TextBox();
			SuspendLayout();
			// 
			// okButton
			// 
			resources.ApplyResources(okButton, "okButton");
			okButton.DialogResult = DialogResult.OK;
			okButton.Name = "okButton";
			okButton.UseVisualStyleBackColor = true;
			// 
			// resultLabel
			// 
			resources.ApplyResources(resultLabel, "resultLabel");
			resultLabel.BorderStyle = BorderStyle.None;
			resultLabel.Name = "resultLabel";
			resultLabel.ReadOnly = true;
			// 
			// RepeatPlayResultForm
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			CancelButton = okButton;
			Controls.Add(resultLabel);
			Controls.Add(okButton);
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "RepeatPlayResultForm";
			ShowIcon = false;
			Load += new EventHandler(RepeatPlayResultForm_Load);
			ResumeLayout(false);
			PerformLayout();

		}
		#endregion
	}
}
