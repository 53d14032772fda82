/*
 * Dialog that gathers the game files and merge options for adding games to an opening book, then
 * hands both to BookMergeExec. The caller may preset Book and Files; the file and folder buttons
 * replace Files, and the read-only box shows how many there are. The options do not pass directly
 * between the two dialogs but through Settings.AppSettings: Load copies them into the controls,
 * and OK writes them back before opening BookMergeExec, which reads them from there. The caller
 * reads Book afterward, and it changes only if BookMergeExec ended with OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using ShogiLib;

namespace ShogiGUI
{
	public class BookLoadForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Files to merge. This stays null until the Files setter or one of the pick buttons
		/// assigns it, which is why Load and OK test for null.
		/// </summary>
		private string[] files;
		/// <summary>
		/// Book handed in by the caller and passed on to BookMergeExec. It is replaced by that
		/// dialog's Book only when that dialog closes with OK.
		/// </summary>
		private SBook book;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button closeButton;
		private System.Windows.Forms.Button fileButton;
		private System.Windows.Forms.Button folderButton;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown numberNumericUpDown;
		private System.Windows.Forms.OpenFileDialog bookMergeFileDialog;
		private System.Windows.Forms.CheckBox commentCheckBox;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton addRadioButton;
		private System.Windows.Forms.RadioButton orgRadioButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.TextBox numberOfFilesTextBox;
		private System.Windows.Forms.TextBox folderNameTextBox;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.FolderBrowserDialog bookFolderBrowserDialog;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.NumericUpDown minimalGamesNumericUpDown;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.CheckBox weightWhiteNotAddCheckBox;
		private System.Windows.Forms.CheckBox weightBlackNotAddCheckBox;
		private System.Windows.Forms.CheckBox allCheckBox;

		public BookLoadForm()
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

		public SBook Book {
			get {
				return book;
			}
			set {
				book = value;
			}
		}

		/// <summary>
		/// Write-only. A preset list is shown as a count on Load and is overwritten if the user
		/// later picks files or a folder.
		/// </summary>
		public string[] Files {
			set {
				files = value;
			}
		}

		private void LoadSettings()
		{
			// Assigning a value outside the control's Minimum to Maximum range throws, so a stored
			// 1200, which is above the 999 maximum set in InitializeComponent, falls back to 30
			// here instead of failing the dialog.
			try {
				this.numberNumericUpDown.Value = Settings.AppSettings.BookAddNum;
			}
			catch {
				this.numberNumericUpDown.Value = 30;
			}
			this.commentCheckBox.Checked = Settings.AppSettings.BookAddComment;
			this.weightBlackNotAddCheckBox.Checked = Settings.AppSettings.BookBlackWeightNotAdd;
			this.weightWhiteNotAddCheckBox.Checked = Settings.AppSettings.BookWhiteWeightNotAdd;
			// Only one radio button is set; because both sit in the same group box, the other one
			// clears itself.
			if (Settings.AppSettings.BookPriorityOriginal) {
				this.orgRadioButton.Checked = true;
			}
			else {
				this.addRadioButton.Checked = true;
			}
			// Same fallback for the game count, using 4.
			try {
				this.minimalGamesNumericUpDown.Value = Settings.AppSettings.BookGameNum;
			}
			catch {
				this.minimalGamesNumericUpDown.Value = 4;
			}
			this.allCheckBox.Checked = Settings.AppSettings.BookSubFolder;
		}

		/// <summary>
		/// Mirror of LoadSettings. BookMergeExec_Load reads these same settings, so this must run
		/// before that dialog is created.
		/// </summary>
		private void SaveSetings()
		{
			Settings.AppSettings.BookAddNum = (int)this.numberNumericUpDown.Value;
			Settings.AppSettings.BookAddComment = this.commentCheckBox.Checked;
			Settings.AppSettings.BookPriorityOriginal = this.orgRadioButton.Checked;
			Settings.AppSettings.BookGameNum = (int)this.minimalGamesNumericUpDown.Value;
			Settings.AppSettings.BookBlackWeightNotAdd = this.weightBlackNotAddCheckBox.Checked;
			Settings.AppSettings.BookWhiteWeightNotAdd = this.weightWhiteNotAddCheckBox.Checked;
			Settings.AppSettings.BookSubFolder = this.allCheckBox.Checked;
		}

		private void BookLoadForm_Load(object sender, System.EventArgs e)
		{
			this.LoadSettings();
			if (files != null)
				numberOfFilesTextBox.Text = files.Length.ToString();
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			// Settings are saved even when no files are chosen, so OK with an empty list still
			// stores the options. The dialog then closes through okButton's DialogResult.
			this.SaveSetings();
			if (files != null && files.Length > 0) {
				BookMergeExec fm = new BookMergeExec();
				fm.Book = book;
				fm.Files = files;
				// On cancel the field keeps the reference the caller handed in.
				if (fm.ShowDialog() == DialogResult.OK) {
					book = fm.Book;
				}
				// Disposed here because a form shown with ShowDialog is not disposed when it
				// closes.
				fm.Dispose();
			}
		}

		private void fileButton_Click(object sender, System.EventArgs e)
		{
			// Both pickers start in, and update, the same BookAddDirectory setting. For a
			// multi-file selection, the directory of FileName is the one stored.
			bookMergeFileDialog.InitialDirectory = Settings.AppSettings.BookAddDirectory;
			if (bookMergeFileDialog.ShowDialog() == DialogResult.OK) {
				Settings.AppSettings.BookAddDirectory = System.IO.Path.GetDirectoryName(bookMergeFileDialog.FileName);
				this.files = bookMergeFileDialog.FileNames;
				numberOfFilesTextBox.Text = this.files.Length.ToString();
			}
		}

		private void folderButton_Click(object sender, System.EventArgs e)
		{
			this.bookFolderBrowserDialog.SelectedPath = Settings.AppSettings.BookAddDirectory;
			if (this.bookFolderBrowserDialog.ShowDialog() == DialogResult.OK) {
				Settings.AppSettings.BookAddDirectory = this.bookFolderBrowserDialog.SelectedPath;
				// allCheckBox is read at the moment of the folder pick, so ticking it afterwards
				// does not rescan. With it set, every file under the folder tree is taken,
				// whatever its extension.
				if (this.allCheckBox.Checked)
					this.files = Directory.GetFiles(bookFolderBrowserDialog.SelectedPath, "*.*", SearchOption.AllDirectories);
				else
					this.files = Directory.GetFiles(bookFolderBrowserDialog.SelectedPath);
				numberOfFilesTextBox.Text = this.files.Length.ToString();
				folderNameTextBox.Text = this.bookFolderBrowserDialog.SelectedPath;
			}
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
			ComponentResourceManager rm = new ComponentResourceManager(typeof(BookLoadForm));
			
			this.closeButton = new System.Windows.Forms.Button();
			this.fileButton = new System.Windows.Forms.Button();
			this.folderButton = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.numberNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.bookMergeFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.commentCheckBox = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.addRadioButton = new System.Windows.Forms.RadioButton();
			this.orgRadioButton = new System.Windows.Forms.RadioButton();
			this.okButton = new System.Windows.Forms.Button();
			this.numberOfFilesTextBox = new System.Windows.Forms.TextBox();
			this.folderNameTextBox = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.bookFolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.minimalGamesNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.weightWhiteNotAddCheckBox = new System.Windows.Forms.CheckBox();
			this.weightBlackNotAddCheckBox = new System.Windows.Forms.CheckBox();
			this.allCheckBox = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.numberNumericUpDown)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.minimalGamesNumericUpDown)).BeginInit();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// closeButton
			// 
			rm.ApplyResources(this.closeButton, "closeButton");
			this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.closeButton.Name = "closeButton";
			this.closeButton.UseVisualStyleBackColor = true;
			// 
			// fileButton
			// 
			rm.ApplyResources(this.fileButton, "fileButton");
			this.fileButton.Name = "fileButton";
			this.fileButton.UseVisualStyleBackColor = true;
			this.fileButton.Click += new System.EventHandler(this.fileButton_Click);
			// 
			// folderButton
			// 
			rm.ApplyResources(this.folderButton, "folderButton");
			this.folderButton.Name = "folderButton";
			this.folderButton.UseVisualStyleBackColor = true;
			this.folderButton.Click += new System.EventHandler(this.folderButton_Click);
			// 
			// label1
			// 
			rm.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// numberNumericUpDown
			// 
			rm.ApplyResources(this.numberNumericUpDown, "numberNumericUpDown");
			this.numberNumericUpDown.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
			this.numberNumericUpDown.Name = "numberNumericUpDown";
			// 
			// bookMergeFileDialog
			// 
			rm.ApplyResources(this.bookMergeFileDialog, "bookMergeFileDialog");
			this.bookMergeFileDialog.Multiselect = true;
			// 
			// commentCheckBox
			// 
			rm.ApplyResources(this.commentCheckBox, "commentCheckBox");
			this.commentCheckBox.Name = "commentCheckBox";
			this.commentCheckBox.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.addRadioButton);
			this.groupBox1.Controls.Add(this.orgRadioButton);
			rm.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// addRadioButton
			// 
			rm.ApplyResources(this.addRadioButton, "addRadioButton");
			this.addRadioButton.Name = "addRadioButton";
			this.addRadioButton.TabStop = true;
			this.addRadioButton.UseVisualStyleBackColor = true;
			// 
			// orgRadioButton
			// 
			rm.ApplyResources(this.orgRadioButton, "orgRadioButton");
			this.orgRadioButton.Name = "orgRadioButton";
			this.orgRadioButton.TabStop = true;
			this.orgRadioButton.UseVisualStyleBackColor = true;
			// 
			// okButton
			// 
			rm.ApplyResources(this.okButton, "okButton");
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Name = "okButton";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// numberOfFilesTextBox
			// 
			rm.ApplyResources(this.numberOfFilesTextBox, "numberOfFilesTextBox");
			this.numberOfFilesTextBox.Name = "numberOfFilesTextBox";
			this.numberOfFilesTextBox.ReadOnly = true;
			this.numberOfFilesTextBox.TabStop = false;
			// 
			// folderNameTextBox
			// 
			rm.ApplyResources(this.folderNameTextBox, "folderNameTextBox");
			this.folderNameTextBox.Name = "folderNameTextBox";
			this.folderNameTextBox.ReadOnly = true;
			this.folderNameTextBox.TabStop = false;
			// 
			// label2
			// 
			rm.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// bookFolderBrowserDialog
			// 
			this.bookFolderBrowserDialog.ShowNewFolderButton = false;
			// 
			// label3
			// 
			rm.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label4
			// 
			rm.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// minimalGamesNumericUpDown
			// 
			rm.ApplyResources(this.minimalGamesNumericUpDown, "minimalGamesNumericUpDown");
			this.minimalGamesNumericUpDown.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
			this.minimalGamesNumericUpDown.Name = "minimalGamesNumericUpDown";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.weightWhiteNotAddCheckBox);
			this.groupBox2.Controls.Add(this.weightBlackNotAddCheckBox);
			rm.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// weightWhiteNotAddCheckBox
			// 
			rm.ApplyResources(this.weightWhiteNotAddCheckBox, "weightWhiteNotAddCheckBox");
			this.weightWhiteNotAddCheckBox.Name = "weightWhiteNotAddCheckBox";
			this.weightWhiteNotAddCheckBox.UseVisualStyleBackColor = true;
			// 
			// weightBlackNotAddCheckBox
			// 
			rm.ApplyResources(this.weightBlackNotAddCheckBox, "weightBlackNotAddCheckBox");
			this.weightBlackNotAddCheckBox.Name = "weightBlackNotAddCheckBox";
			this.weightBlackNotAddCheckBox.UseVisualStyleBackColor = true;
			// 
			// allCheckBox
			// 
			rm.ApplyResources(this.allCheckBox, "allCheckBox");
			this.allCheckBox.Name = "allCheckBox";
			this.allCheckBox.UseVisualStyleBackColor = true;
			// 
			// BookLoadForm
			// 
			rm.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.closeButton;
			this.Controls.Add(this.allCheckBox);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.minimalGamesNumericUpDown);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.folderNameTextBox);
			this.Controls.Add(this.numberOfFilesTextBox);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.commentCheckBox);
			this.Controls.Add(this.numberNumericUpDown);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.folderButton);
			this.Controls.Add(this.fileButton);
			this.Controls.Add(this.closeButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BookLoadForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.BookLoadForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.numberNumericUpDown)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.minimalGamesNumericUpDown)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
