/*
 * Progress dialog that runs one book merge on a BackgroundWorker as soon as it loads. Load copies
 * the options from Settings.AppSettings into a WorkerParam together with the book and the file
 * list. DoWork parses each file into a separate SBook, prunes it with DeleteMinimalGames and
 * merges it into the given book unless the run was cancelled. ProgressChanged updates the bar and
 * label, and RunWorkerCompleted shows the outcome, sets DialogResult and closes the form.
 * FormClosing keeps the form open while the worker runs, so any close waits for the worker to
 * stop.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using ShogiLib;

namespace ShogiGUI
{
	public class BookMergeExec : System.Windows.Forms.Form
	{
		/// <summary>
		/// Bundle passed as the worker argument, so DoWork reads its inputs from e.Argument instead
		/// of from settings or controls.
		/// </summary>
		private class WorkerParam
		{
			public SBook Book;
			public string[] Files;
			public SBookAddOption Option;
		}

		private SBook book;
		private string[] files;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.ComponentModel.BackgroundWorker backgroundWorker1;
		private System.Windows.Forms.Label progressLabel;

		public BookMergeExec()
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

		public string[] Files {
			set {
				files = value;
			}
		}

		private void BookMergeExec_Load(object sender, EventArgs e)
		{
			// Book and Files must be set before ShowDialog, since Load starts the worker with
			// whatever they hold at this point.
			WorkerParam param = new WorkerParam() { Book = book, Files = files };
			param.Option = new SBookAddOption();
			param.Option.Moves = Settings.AppSettings.BookAddNum;
			param.Option.PriorityOriginal = Settings.AppSettings.BookPriorityOriginal;
			param.Option.Comment = Settings.AppSettings.BookAddComment;
			param.Option.MinimalGames = Settings.AppSettings.BookGameNum;
			param.Option.BlackWeightNotAdd = Settings.AppSettings.BookBlackWeightNotAdd;
			param.Option.WhiteWeightNotAdd = Settings.AppSettings.BookWhiteWeightNotAdd;
			book = param.Book;
			backgroundWorker1.RunWorkerAsync(param);
		}

		private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e) {
			BackgroundWorker bg = (BackgroundWorker)sender;
			// Games from all files collect here first. A cancelled run therefore never reaches
			// param.Book, and DeleteMinimalGames applies to the new games only.
			SBook addedBook = new SBook();
			int filesDone = 0;
			WorkerParam param = (WorkerParam)e.Argument;
			foreach (string fname in param.Files) {
				if (bg.CancellationPending) {
					e.Cancel = true;
					break;
				}
				// Percent done before this file. With 8 files, starting the fourth gives 3 * 100 /
				// 8 = 37. The loop body runs only for a non-empty list, so the division is never
				// by zero.
				bg.ReportProgress(filesDone * 100 / this.files.Length, fname);
				// The extension is lower-cased first, so .SBK and .sbk take the same path.
				string ext = Path.GetExtension(fname).ToLower();
				if (ext == ".sbk") {
					try {
						SBook fileBook = SBook.Load(fname);
						addedBook.Merge(fileBook, param.Option);
					}
					catch {
						// 開けないファイルは無視して次のファイルに進む
					}
				}
				else if (ext == ".sfen") {
					// One SNotation is reused for every line of the file; each recognised line is
					// loaded into it and added before the next line is read.
					ShogiLib.SNotation notation = new ShogiLib.SNotation();
					try {
						using (StreamReader sr = new StreamReader(fname)) {
							string line;
							int lineno = 1;
							while ((line = sr.ReadLine()) != null) {
								// Only lines beginning with sfen, startpos or position are parsed.
								// Other lines still count toward lineno and progress.
								if (line.StartsWith("sfen") || line.StartsWith("startpos") || line.StartsWith("position")) {
									try {
										ShogiLib.Sfen.LoadNotation(notation, line);
										addedBook.Add(notation, param.Option);
									}
									catch (Exception ex) {
										// 読めない行は飛ばして次の行に進む
										AppDebug.Log.Error(string.Format("{0}:{1}: {2}", fname, lineno, ex.Message));
									}
								}
								bg.ReportProgress(filesDone * 100 / this.files.Length, string.Format("{0}:{1}", lineno, fname));
								lineno++;
								// Cancellation is checked per line because one file can hold many
								// games. Breaking here ends only this file; the check at the top
								// of the outer loop then stops the rest.
								if (bg.CancellationPending) {
									e.Cancel = true;
									break;
								}
							}
						}
					}
					catch(Exception ex) {
						AppDebug.Log.Error(ex.Message);
					}
				}
				else {
					ShogiLib.SNotation notation = new ShogiLib.SNotation();
					try {
						if (ext == ".csa") {
							ShogiLib.Csa csa = new ShogiLib.Csa();
							csa.Load(notation, fname);
						}
						else {
							ShogiLib.Kifu kifu = new ShogiLib.Kifu(false);
							Encoding enc;
							// An extension ending in u selects UTF-8, so .kifu is read as UTF-8
							// while .kif falls to code page 932.
							if (ext.Length > 0 && ext[ext.Length - 1] == 'u')
								enc = Encoding.UTF8;
							else
								enc = Encoding.GetEncoding(932);
							kifu.Load(notation, fname, enc);
						}
					}
					catch(Exception ex) {
						AppDebug.Log.Error(ex.Message);
					}
					finally {
						addedBook.Add(notation, param.Option);
					}
				}
				filesDone++;
				// Reported without a user state, so ProgressChanged clears the label between
				// files.
				bg.ReportProgress(filesDone * 100 / this.files.Length);
			}
			// Set by either cancellation check. When it is true, the collected games are dropped
			// and no merge into param.Book happens.
			if (!e.Cancel) {
				addedBook.DeleteMinimalGames(param.Option.MinimalGames);
				param.Book.Merge(addedBook, param.Option);
			}
			// Raised even after cancellation, so the bar is filled before the completed handler
			// runs.
			bg.ReportProgress(100);
		}

		private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e) {
			this.progressBar1.Value = e.ProgressPercentage;
			if (e.UserState == null) {
				this.progressLabel.Text = string.Empty;
			}
			else {
				this.progressLabel.Text = (string)e.UserState;
			}

		}

		/// <summary>
		/// Setting DialogResult on a modal form also ends ShowDialog; BookLoadForm takes Book back
		/// only for OK.
		/// </summary>
		private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
			if (e.Cancelled) {
				MyMessageBox.Show(this, Properties.Resources.Canceled_Text,
								Properties.Resources.Comform_Text,
								MessageBoxButtons.OK,
								MessageBoxIcon.Warning);
				this.DialogResult = DialogResult.Cancel;
			}
			else {
				MyMessageBox.Show(this, Properties.Resources.Completed_Text,
								Properties.Resources.Comform_Text,
								MessageBoxButtons.OK,
								MessageBoxIcon.Information);
				this.DialogResult = DialogResult.OK;
			}
			this.Close();
		}

		private void cancelButton_Click(object sender, System.EventArgs e) {
			backgroundWorker1.CancelAsync();
		}

		/// <summary>
		/// cancelButton has DialogResult Cancel, so clicking it or pressing Esc tries to close the
		/// form, and this handler turns that into a cancel request. The worker is no longer busy
		/// when RunWorkerCompleted runs, so the Close there goes through.
		/// </summary>
		private void BookMergeExec_FormClosing(object sender, FormClosingEventArgs e) {
			// 取り込み中は取り消しを頼み、取り込みが止まって結果を出すまで閉じない
			if (backgroundWorker1.IsBusy) {
				backgroundWorker1.CancelAsync();
				e.Cancel = true;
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
			ComponentResourceManager rm = new ComponentResourceManager(typeof(BookMergeExec));
			
			this.cancelButton = new System.Windows.Forms.Button();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
			this.progressLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			rm.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// progressBar1
			// 
			rm.ApplyResources(this.progressBar1, "progressBar1");
			this.progressBar1.Name = "progressBar1";
			// 
			// backgroundWorker1
			// 
			this.backgroundWorker1.WorkerReportsProgress = true;
			this.backgroundWorker1.WorkerSupportsCancellation = true;
			this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
			this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
			this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
			// 
			// progressLabel
			// 
			rm.ApplyResources(this.progressLabel, "progressLabel");
			this.progressLabel.Name = "progressLabel";
			// 
			// BookMergeExec
			// 
			rm.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.Controls.Add(this.progressLabel);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BookMergeExec";
			this.ShowIcon = false;
			this.Load += new System.EventHandler(this.BookMergeExec_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BookMergeExec_FormClosing);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
