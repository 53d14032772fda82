/*
 * Builds a one-line game result message when the form loads, using Result and Notation. Both must
 * be set before the form is shown. The winner is taken from the side to move in Notation.Position.
 * For loss-type endings the side to move is the loser, and for WinFoul and WinNyugyoku it is the
 * winner. Each message gets MoveCurrent.Number minus one. For example, a current move number of 81
 * is formatted as 80. Repetition and draw messages omit player names. Stop keeps the label text
 * loaded from resources.
 */
using System;
using System.Windows.Forms;

namespace ShogiGUI
{
	/// <summary>
	/// Summary description for PlayResultForm.
	/// </summary>
	public class PlayResultForm : Form
	{
		public PlayResultForm()
		{
			InitializeComponent();
			if (Settings.AppSettings.UseDialogFont) {
				FontUtils.FontChange(this, FontUtils.CreateFont(Settings.AppSettings.DialogFont, this.Font));
			}
		}

		//------------------------------------------------------------------
		// プロパティ

		/// <summary>
		/// 結果
		/// </summary>
		public ShogiLib.MoveType Result { get; set; }

		/// <summary>
		/// SNotation
		/// </summary>
		public ShogiLib.SNotation Notation { get; set; }

		//--------------------------------------------------------------
		/// <summary>
		/// フォームロード
		/// </summary>
		private void PlayResultForm_Load(object sender, EventArgs e)
		{
			if (Settings.AppSettings.ResultSe) { Sound.PlaySe(SeNo.RESULT); }
			// Result selects one of the localized format strings. Notation.Position and
			// Notation.MoveCurrent must both be non-null for every case except Stop.
			switch (Result) {
			case ShogiLib.MoveType.ResultFlag:
			case ShogiLib.MoveType.LoseFoul:
			case ShogiLib.MoveType.LoseNyugyoku:
			// Because default sits in this group, any MoveType not listed elsewhere is reported as
			// a loss for the side to move. For example, with White to move, Black is named the
			// winner.
			default:
				if (Notation.Position.Turn == ShogiLib.PlayerColor.White) {
					resultLabel.Text = string.Format(Properties.Resources.ResultBlackWin_Text,
						Notation.MoveCurrent.Number - 1, Notation.BlackName);
				} else {
					resultLabel.Text = string.Format(Properties.Resources.ResultWhiteWin_Text,
						Notation.MoveCurrent.Number - 1, Notation.WhiteName);
				}
				break;
			// Timeout, Mate and NonMate follow the same rule as the group above: the side to move
			// lost.
			case ShogiLib.MoveType.Timeout:
			case ShogiLib.MoveType.Mate:
			case ShogiLib.MoveType.NonMate:
				if (Notation.Position.Turn == ShogiLib.PlayerColor.White) {
					resultLabel.Text = string.Format(Properties.Resources.ResultBlackWin_Text,
						Notation.MoveCurrent.Number - 1, Notation.BlackName);
				} else {
					resultLabel.Text = string.Format(Properties.Resources.ResultWhiteWin_Text,
						Notation.MoveCurrent.Number - 1, Notation.WhiteName);
				}
				break;

			// All three repetition variants share one message that carries only the move count.
			case ShogiLib.MoveType.RepeSup:
			case ShogiLib.MoveType.RepeInf:
			case ShogiLib.MoveType.Repetition:
				resultLabel.Text = string.Format(Properties.Resources.ResultRepetition_Text, Notation.MoveCurrent.Number - 1);
				break;
			case ShogiLib.MoveType.Draw:
				resultLabel.Text = string.Format(Properties.Resources.ResultDraw_Text, Notation.MoveCurrent.Number - 1);
				break;
			// Here the side to move is the winner. With Black to move, Black's foul-win text and
			// name are used.
			case ShogiLib.MoveType.WinFoul:
				if (Notation.Position.Turn == ShogiLib.PlayerColor.Black) {
					resultLabel.Text = string.Format(Properties.Resources.ResultBlackWinFoul_Text,
						Notation.MoveCurrent.Number - 1,
						Notation.BlackName);
				} else {
					resultLabel.Text = string.Format(Properties.Resources.ResultWhiteWinFoul_Text,
						Notation.MoveCurrent.Number - 1,
						Notation.WhiteName);
				}
				break;
			// Reported with the ordinary win text rather than a dedicated message, again crediting
			// the side to move.
			case ShogiLib.MoveType.WinNyugyoku:
				if (Notation.Position.Turn == ShogiLib.PlayerColor.Black) {
					resultLabel.Text = string.Format(Properties.Resources.ResultBlackWin_Text,
						Notation.MoveCurrent.Number - 1, Notation.BlackName);
				} else {
					resultLabel.Text = string.Format(Properties.Resources.ResultWhiteWin_Text,
						Notation.MoveCurrent.Number - 1, Notation.WhiteName);
				}
				break;
			// Leaves resultLabel with whatever text the resources gave it.
			case ShogiLib.MoveType.Stop:
				break;
			}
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
		private Label resultLabel;

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlayResultForm));
			okButton = new Button();
			resultLabel = new Label();
			SuspendLayout();
			// 
			// okButton
			// 
			okButton.DialogResult = DialogResult.OK;
			resources.ApplyResources(okButton, "okButton");
			okButton.Name = "okButton";
			okButton.UseVisualStyleBackColor = true;
			// 
			// resultLabel
			// 
			resources.ApplyResources(resultLabel, "resultLabel");
			resultLabel.Name = "resultLabel";
			// 
			// PlayResultForm
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			CancelButton = okButton;
			Controls.Add(resultLabel);
			Controls.Add(okButton);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "PlayResultForm";
			ShowIcon = false;
			Load += new EventHandler(PlayResultForm_Load);
			ResumeLayout(false);
			PerformLayout();

		}
		#endregion
	}
}
