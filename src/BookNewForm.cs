/*
 * Small dialog asking whether a new book starts from Hirate or from a blank position. The caller
 * reads Hirate after ShowDialog, and OK and Cancel close the dialog through their DialogResult.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ShogiGUI
{
	public class BookNewForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.RadioButton hirateRadioButton;
		private System.Windows.Forms.RadioButton blankRadioButton;
		private System.Windows.Forms.GroupBox groupBox1;

		public BookNewForm()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();

			// Windowsのフォント
			if (Settings.AppSettings.UseDialogFont) {
				FontUtils.FontChange(this, FontUtils.CreateFont(Settings.AppSettings.DialogFont, this.Font));
			}
		}

		/// <summary>
		/// Read straight from the radio button, so it must be read before the form is disposed.
		/// </summary>
		public bool Hirate {
			get {
				return hirateRadioButton.Checked;
			}
		}

		/// <summary>
		/// Reset on every load, so each showing starts on Hirate regardless of the previous choice.
		/// </summary>
		private void BookNewForm_Load(object sender, EventArgs e)
		{
			// default
			hirateRadioButton.Checked = true;
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager rm = new ComponentResourceManager(typeof(BookNewForm));
			
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.hirateRadioButton = new System.Windows.Forms.RadioButton();
			this.blankRadioButton = new System.Windows.Forms.RadioButton();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			rm.ApplyResources(this.okButton, "okButton");
			this.okButton.Name = "okButton";
			this.okButton.UseVisualStyleBackColor = true;
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			rm.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// hirateRadioButton
			// 
			rm.ApplyResources(this.hirateRadioButton, "hirateRadioButton");
			this.hirateRadioButton.Name = "hirateRadioButton";
			this.hirateRadioButton.TabStop = true;
			this.hirateRadioButton.UseVisualStyleBackColor = true;
			// 
			// blankRadioButton
			// 
			rm.ApplyResources(this.blankRadioButton, "blankRadioButton");
			this.blankRadioButton.Name = "blankRadioButton";
			this.blankRadioButton.TabStop = true;
			this.blankRadioButton.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.hirateRadioButton);
			this.groupBox1.Controls.Add(this.blankRadioButton);
			rm.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// BookNewForm
			// 
			rm.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BookNewForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.BookNewForm_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
