/*
 * Draws the strip above the board: each player's mark, name and remaining time, plus a centred
 * info line, with the side to move highlighted. Every setter stores its value and calls
 * Invalidate, and OnPaint lays everything out afresh from the stored fields, so setters may be
 * called in any order. The strip is two text lines tall and, once SizeChange supplies a board
 * width, no wider than the board.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ShogiLib;

namespace ShogiGUI
{
    /// <summary>
    /// 盤の上の対局者表示 (名前・残り時間・手番・連続対局の成績)
    /// 左が盤の上側の対局者 (反転していなければ後手)
    /// </summary>
    public class TopInfoControl : UserControl
    {
        /// <summary>
        /// Indexed by PlayerColor cast to int; ClearTime clears indexes 0 and 1.
        /// </summary>
        private readonly string[] names = { string.Empty, string.Empty };
        private readonly string[] times = { string.Empty, string.Empty };
        private string info = string.Empty;
        private PlayerColor turn = PlayerColor.NoColor;
        private bool reverse;
        private int boardWidth;
        /// <summary>
        /// The font at construction, kept as the base that SetFont builds on.
        /// </summary>
        private Font keepFont;

        public TopInfoControl()
        {
            DoubleBuffered = true;
            keepFont = Font;
            // Two text lines plus 6 pixels. Names sit at y 2 and the second line at the font
            // height plus 3; OnFontChanged keeps this height.
            Height = Font.Height * 2 + 6;
        }

        public string BlackName
        {
            set { names[(int)PlayerColor.Black] = value ?? string.Empty; Invalidate(); }
        }

        public string WhiteName
        {
            set { names[(int)PlayerColor.White] = value ?? string.Empty; Invalidate(); }
        }

        /// <summary>手番 (NoColor なら強調しない)</summary>
        public PlayerColor Turn
        {
            set { turn = value; Invalidate(); }
        }

        /// <summary>盤が反転しているとき true (先手が上側)</summary>
        public bool Reverse
        {
            set { reverse = value; Invalidate(); }
        }

        /// <summary>中央に出す情報 (連続対局の成績など)</summary>
        public string Info
        {
            set { info = value ?? string.Empty; Invalidate(); }
        }

        /// <summary>
        /// 残り時間を設定する (ミリ秒、byoyomi が 0 なら秒読みは出さない)
        /// </summary>
        public void SetTime(PlayerColor color, int time, int byoyomi)
        {
            // A negative time is shown as zero. For example, 3,723,000 ms gives "1:02:03" and
            // 61,000 ms gives "01:01".
            TimeSpan t = TimeSpan.FromMilliseconds(Math.Max(time, 0));
            string s = t.Hours > 0 ? string.Format("{0}:{1:00}:{2:00}", t.Hours, t.Minutes, t.Seconds) : string.Format("{0:00}:{1:00}", t.Minutes, t.Seconds);
            if (byoyomi > 0)
            {
                // Byoyomi milliseconds are rounded up to whole seconds: 10,500 gives 11 and 30,000
                // gives 30.
                s += string.Format(" / {0}", (byoyomi + 999) / 1000);
            }
            times[(int)color] = s;
            Invalidate();
        }

        /// <summary>
        /// 残り時間の表示を消す
        /// </summary>
        public void ClearTime()
        {
            times[0] = times[1] = string.Empty;
            Invalidate();
        }

        /// <summary>
        /// フォントを変える (空文字列なら元のフォント)
        /// </summary>
        public void SetFont(string fontName)
        {
            Font = FontUtils.CreateFont(fontName, keepFont);
        }

        /// <summary>
        /// 盤の描画幅に合わせる
        /// </summary>
        public void SizeChange(int width)
        {
            boardWidth = width;
            Invalidate();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            Height = Font.Height * 2 + 6;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Once a board width is set, drawing is limited to the smaller of it and the control
            // width.
            int w = boardWidth > 0 ? Math.Min(boardWidth, Width) : Width;
            int h = Font.Height;
            // The left half shows White unless reverse is set.
            PlayerColor left = reverse ? PlayerColor.Black : PlayerColor.White;
            drawPlayer(e.Graphics, left, new Rectangle(0, 0, w / 2, Height), TextFormatFlags.Left);
            // The right half gets w - w/2, so an odd width of 101 splits into 50 and 51 with no
            // pixel lost.
            drawPlayer(e.Graphics, left.Opp(), new Rectangle(w / 2, 0, w - w / 2, Height), TextFormatFlags.Right);
            // The info text shares the second line with the times, centred across the full width.
            TextRenderer.DrawText(e.Graphics, info, Font, new Rectangle(0, h + 3, w, h), ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.NoPadding);
        }

        private void drawPlayer(Graphics g, PlayerColor color, Rectangle rect, TextFormatFlags align)
        {
            if (color == turn)
            {
                // Only the side equal to turn is filled; NoColor matches neither player.
                g.FillRectangle(SystemBrushes.Info, rect);
            }
            int h = Font.Height;
            // The text is inset 3 pixels from each side of its half.
            rect.Inflate(-3, 0);
            string mark = color == PlayerColor.Black ? "▲" : "△";
            // EndEllipsis shortens a name that does not fit its half.
            TextRenderer.DrawText(g, mark + names[(int)color], Font, new Rectangle(rect.X, 2, rect.Width, h), ForeColor, align | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPadding);
            TextRenderer.DrawText(g, times[(int)color], Font, new Rectangle(rect.X, h + 3, rect.Width, h), ForeColor, align | TextFormatFlags.NoPadding);
        }
    }
}
