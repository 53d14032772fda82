/*
 * A dialog that decides which player moves first with a simulated piece toss. On Load it keeps the
 * label texts as format strings, fills in the names and starts the control's animation. The toss
 * button randomises each entry of the control's Piece array, stops the animation, sets Swap when
 * fewer than three come up Fu, and redraws the names and a result message from the form's
 * resources. OK starts disabled and is enabled only after a toss.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ShogiGUI
{
    /// <summary>
    /// 振り駒: 先手の歩を5枚振り、歩が3枚以上なら先後そのまま、と金が3枚以上なら入れ替え
    /// </summary>
    public partial class furigomaForm : Form
    {
        /// <summary>
        /// The designer's label texts, used as format strings with {0} for a name. They are read
        /// once in Load, before ShowNames overwrites the labels.
        /// </summary>
        private string blackFormat;
        private string whiteFormat;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public furigomaForm()
        {
            InitializeComponent();

            if (Settings.AppSettings.UseDialogFont)
            {
                FontUtils.FontChange(this, FontUtils.CreateFont(Settings.AppSettings.DialogFont, this.Font));
            }
        }

        /// <summary>
        /// 先手・後手の対局者 (対局画面のプレイヤー選択の番号)
        /// </summary>
        public int BlackNo { get; set; }

        public int WhiteNo { get; set; }

        public string BlackName { get; set; } = string.Empty;

        public string WhiteName { get; set; } = string.Empty;

        /// <summary>
        /// 先後を入れ替えるか
        /// </summary>
        public bool Swap { get; private set; }

        void FurigomaForm_Load(object sender, EventArgs e)
        {
            blackFormat = blackLabel.Text;
            whiteFormat = whiteLabel.Text;
            ShowNames();
            furigomaControl1.Start();
        }

        void ShowNames()
        {
            // When Swap is true the names trade places, so the black label shows WhiteName.
            blackLabel.Text = string.Format(blackFormat, Swap ? WhiteName : BlackName);
            whiteLabel.Text = string.Format(whiteFormat, Swap ? BlackName : WhiteName);
        }

        /// <summary>
        /// 振るボタン: 5枚の表裏を決める
        /// </summary>
        void TossButton_Click(object sender, EventArgs e)
        {
            var random = new Random();
            int fu = 0;
            for (int i = 0; i < furigomaControl1.Piece.Length; i++)
            {
                furigomaControl1.Piece[i] = random.Next(2) == 0 ? FurigomaPiece.Fu : FurigomaPiece.To;
                if (furigomaControl1.Piece[i] == FurigomaPiece.Fu)
                {
                    fu++;
                }
            }
            furigomaControl1.Stop();
            furigomaControl1.Invalidate();
            // With five pieces, 2 Fu and 3 To give Swap true, and the message is formatted with 5
            // - 2 = 3. With 3 Fu, Swap is false and the count shown is 3.
            Swap = fu < 3;
            ShowNames();
            var resources = new ComponentResourceManager(typeof(furigomaForm));
            resultLabel.Text = string.Format(resources.GetString(Swap ? "ResultSwap.Text" : "ResultKeep.Text"), Swap ? 5 - fu : fu);
            // Only one toss is allowed; OK becomes the accept button so Enter now confirms the
            // result.
            tossButton.Enabled = false;
            okButton.Enabled = true;
            AcceptButton = okButton;
        }
    }
}
