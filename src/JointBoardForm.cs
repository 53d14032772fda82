/*
 * Shows one shared window that replays a line of moves from a given position on its own board. The
 * static Show overloads create that window or reuse it, stop any playback, rebuild the record from
 * a position plus a move list or a move string, and rewind it to the start. All stepping goes
 * through notation.Next or Prev followed by shogiBan1.UpdateNotation, driven by the wheel, the
 * arrow keys, the control panel or a timer. The board and the control panel share one SNotation
 * object. The window's last position lives in static fields across instances, and its size is
 * written to settings on close.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace ShogiGUI
{
    public partial class JointBoardForm : Form
    {
        // static
        static int x = 0;
        /// <summary>
        /// x and y keep the last left and top across instances: FormClosing writes them, and Load
        /// reads them once first is false.
        /// </summary>
        static int y = 0;
        // 初回表示フラグ
        static bool first = true;
        // 先手表示フラグ
        public static bool Reverse = false;

        // 唯一のフォームの保持
        private static JointBoardForm form;

        // 棋譜情報
        private ShogiLib.SNotation notation;
        // 再生中フラグ
        private bool play;
        // フォントキープ
        private Font keepFont;
        // イベント
        public static JointBoardEventHandler JointBoardEvent;

        public JointBoardForm()
        {
            InitializeComponent();

            // One notation instance is handed to both the board and the control panel, so a step
            // made by either moves the same record.
            notation = new ShogiLib.SNotation();
            shogiBan1.Notation = notation;
            controlPanel1.Notation = notation;

            // マウスホイール
            this.MouseWheel += new MouseEventHandler(JointBoardForm_MouseWheel);

            // The designer font is captured before any change, so every later SetFont call starts
            // from the initial font and not from one set earlier.
            keepFont = this.Font;
            if (Settings.AppSettings.UseWindowFont) {
                SetFont(Settings.AppSettings.WindowFont);
            }

            if (Settings.AppSettings.UseMenuFont) {
                FontUtils.MenuFontChange(this, FontUtils.CreateFont(Settings.AppSettings.MenuFont, jointBoardContextMenu.Font));
            }
        }

        public ShogiLib.SNotation Notation { get { return notation; } }

        public void SetFont(string name)
        {
            FontUtils.FontChange(this, FontUtils.CreateFont(name, keepFont));
        }

        public static void SetFont2(string name)
        {
            form.SetFont(name);
        }

        // 繋ぎ盤が表示できるか
        public static bool IsFormReady()
        {
            // Closing a modeless form disposes it, so after the window is closed this is false and
            // the next Show builds a new instance.
            return form != null && !form.IsDisposed;
        }

        // 局面に指し手を追加して表示する
        public static void Show(ShogiLib.SPosition position,
                                ShogiLib.MoveData ponder,
                                List<ShogiLib.MoveDataEx> moveDataList)
        {
            // A reused window gets playback stopped before its record is rebuilt. It is refreshed
            // with OTHER because Load does not run again, then restored from minimized and brought
            // to the front.
            if (form == null || form.IsDisposed) {
                form = new JointBoardForm();
                form.SetMoves(position, ponder, moveDataList);
                form.Show();
            } else {
                form.PlayStop();
                form.SetMoves(position, ponder, moveDataList);
                form.shogiBan1.UpdateNotation(ShogiLib.NotationEventId.OTHER);
                form.WindowState = FormWindowState.Normal;
                form.Activate();
            }
        }

        // 棋譜に指し手を追加して表示する
        public static void Show(ShogiLib.SNotation notation, List<ShogiLib.MoveDataEx> moveDataList)
        {
            bool prev = false;
            // If the list's first move is played by the same side as the current move, the list
            // starts at the current move, so the record steps back one move first. After the
            // window is shown, one step forward on the shared board and notation.Next(1) bring
            // both back to the same point. For example, if the current move is Black's and the
            // list starts with a Black move, the list is applied from the position before that
            // move.
            if (moveDataList[0].Turn == notation.MoveCurrent.Turn) {
                notation.Prev(1);
                prev = true;
            }
            Show(notation.Position, null, moveDataList);
            if (prev) {
                Next();
                notation.Next(1);
            }
        }

        public static void Show(ShogiLib.SPosition position, string str)
        {
            if (form == null || form.IsDisposed) {
                form = new JointBoardForm();
                form.SetMoves(position, str);
                form.Show();
            } else {
                form.PlayStop();
                form.SetMoves(position, str);
                form.shogiBan1.UpdateNotation(ShogiLib.NotationEventId.OTHER);
                form.WindowState = FormWindowState.Normal;
                form.Activate();
            }
        }

        public static void Show(ShogiLib.SNotation notation, string moves)
        {
            bool prev = false;
            // This is the same rewind rule as for a move list, with the side taken from the first
            // move parsed out of the string.
            if (ShogiLib.Kifu.GetPlayerColor(ShogiLib.Kifu.GetFirstMove(moves)) == notation.MoveCurrent.Turn) {
                notation.Prev(1);
                prev = true;
            }
            Show(notation.Position, moves);
            if (prev) {
                Next();
                notation.Next(1);
            }
        }

        public static void Next()
        {
            // If no live window exists, nothing happens. PlayNext also stops auto-play when the
            // record is already at its end.
            if (form != null && !form.IsDisposed) {
                form.PlayNext();
            }
        }

        public static void UpdateResource()
        {
            if (IsFormReady()) {
                form.shogiBan1.UpdateResource();
            }
        }

        // 設定の更新
        public static void UpdateSettings()
        {
            if (IsFormReady()) {
                form.shogiBan1.DragAndDrop = Settings.AppSettings.DragAndDrop;
                form.shogiBan1.Animation = Settings.AppSettings.KomaAnimation;
                form.shogiBan1.AnimaSpeed = Settings.AppSettings.AnimaSpeed;
                form.shogiBan1.MoveStyle = Settings.AppSettings.MoveStyle;
                form.shogiBan1.RankStyle = Settings.AppSettings.RankStyle;
            }
        }

        // ショートカットキー
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Ctrl+C copies KIF, Ctrl+T flips the board and Ctrl+B raises Update. Ctrl+V/Z/Y/R get
            // no local action. Every key still reaches base.ProcessCmdKey, whose result is
            // returned.
            if (keyData == (Keys.Control | Keys.C)) { // コピー
                KifuCopy();
            } else if (keyData == (Keys.Control | Keys.V)
                        || keyData == (Keys.Control | Keys.Z)
                        || keyData == (Keys.Control | Keys.Y)
                        || keyData == (Keys.Control | Keys.R)) {
                // 無視
            } else if (keyData == (Keys.Control | Keys.T)) { // 反転
                shogiBan1.Reverse = !shogiBan1.Reverse;
            } else if (keyData == (Keys.Control | Keys.B)) { // 更新
                OnJointBoardEvent(new JointBoardEventArgs(JointBoardEventId.Update));
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        // コピー
        private void KifuCopy()
        {
            // Passing true keeps the clipboard text available after the application exits.
            Clipboard.SetDataObject(new ShogiLib.Kifu(false).ToString(notation), true);
        }

        // 局面に指し手を設定する
        private void SetMoves(ShogiLib.SPosition position, ShogiLib.MoveData ponder,
                              List<ShogiLib.MoveDataEx> moveDataList)
        {
            // The record is reset and rebuilt from the given position, with the handicap decided
            // from that position.
            notation.Init();
            notation.SetInitialPosition(position);
            notation.DecisionHandicap();
            // The ponder move is added first only when it differs from the position's last move.
            // If it is illegal, the method returns before adding any list moves.
            if (ponder != null && !position.MoveLast.Equals(ponder)) {
                // 着手が異なるならば
                if (!ShogiLib.MoveCheck.IsValid(notation.Position, ponder)) {
                    return;
                }
                notation.AddMove(new ShogiLib.MoveDataEx(ponder));
            }
            if (moveDataList != null && moveDataList.Count > 0) {
                int i = 0;
                // If the first list move equals the position's last move, it has already been
                // played and is skipped. For example, with [7六歩, 3四歩] and last move 7六歩, only 3四歩
                // is added.
                if (position.MoveLast.Equals(moveDataList[0])) {
                    // 着手が等しいならば
                    i = 1;
                }
                for ( ; i < moveDataList.Count; i++) {
                    ShogiLib.MoveData temp = moveDataList[i];
                    // Adding stops at the first illegal move, so only the legal prefix of the list
                    // is kept.
                    if (!ShogiLib.MoveCheck.IsValid(notation.Position, temp)) {
                        break;
                    }
                    notation.AddMove(new ShogiLib.MoveDataEx(temp));
                }
            }
            // The record is rewound so the window opens on the base position with the line ready
            // to step through.
            notation.First();
        }

        // 局面に指し手のリストを設定する
        private void SetMoves(ShogiLib.SPosition position, string str)
        {
            notation.Init();
            notation.SetInitialPosition(position);
            notation.DecisionHandicap();
            if (!string.IsNullOrEmpty(str)) {
                ShogiLib.Kifu kifu = new ShogiLib.Kifu(false);
                // Moves parsed from the string are appended in ADD mode.
                kifu.ParseMoves(notation, ShogiLib.MoveAddMode.ADD, str);
            }
            notation.First();
        }

        // 再生
        void PlayStart()
        {
            // The interval is read on every start, so a changed setting applies from the next play
            // onward.
            playTimer.Interval = Settings.AppSettings.PlayInterval;
            playTimer.Enabled = true;
            controlPanel1.Play = true;
            play = true;
        }

        private void PlayStop()
        {
            playTimer.Stop();
            controlPanel1.Play = false;
            play = false;
        }

        // 再生での次の操作
        private void PlayNext()
        {
            // Next returns false at the end of the record, and auto-play then stops itself. This
            // method serves both the timer and the static Next.
            if (notation.Next(1)) {
                shogiBan1.UpdateNotation(ShogiLib.NotationEventId.NEXT);
            } else {
                PlayStop();
            }
        }

        protected virtual void OnJointBoardEvent(JointBoardEventArgs e)
        {
            // JointBoardEvent is static, so handlers get this form as sender. With no subscriber,
            // nothing happens.
            JointBoardEvent?.Invoke(this, e);
        }

        // ロード時
        private void JointBoardForm_Load(object sender, EventArgs e)
        {
            // 位置設定
            if (first) {
                // Because first is static, only the very first window aligns with
                // Application.OpenForms[0]. Later windows reuse the x and y saved on close.
                first = false;
                Left = Application.OpenForms[0].Left;
                Top = Application.OpenForms[0].Top;
            } else {
                Left = x;
                Top = y;
            }

            Width = Settings.AppSettings.JointBoardFormWidth;
            Height = Settings.AppSettings.JointBoardFormHeight;

            // Flipping with Ctrl+T or the panel button changes only the board, not the static
            // Reverse. A new window therefore starts again from Reverse.
            shogiBan1.Reverse = Reverse;

            shogiBan1.DragAndDrop = Settings.AppSettings.DragAndDrop;

            shogiBan1.Animation = Settings.AppSettings.KomaAnimation;
            shogiBan1.AnimaSpeed = Settings.AppSettings.AnimaSpeed;
            shogiBan1.MoveStyle = Settings.AppSettings.MoveStyle;
            shogiBan1.RankStyle = Settings.AppSettings.RankStyle;

            shogiBan1.UpdateResource();
        }

        private void JointBoardForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            PlayStop();

            // When the window is minimized or maximized, RestoreBounds supplies the normal-state
            // bounds, so those bounds are what gets stored.
            if (WindowState == FormWindowState.Normal) {
                x = Left;
                y = Top;
                Settings.AppSettings.JointBoardFormWidth = Width;
                Settings.AppSettings.JointBoardFormHeight = Height;
            } else {
                x = RestoreBounds.X;
                y = RestoreBounds.Y;
                Settings.AppSettings.JointBoardFormWidth = RestoreBounds.Width;
                Settings.AppSettings.JointBoardFormHeight = RestoreBounds.Height;
            }
        }

        // キャンセルボタン
        private void cancelButton_Click(object sender, EventArgs e)
        {
            PlayStop();
            Close();
        }

        // 着手
        private void shogiBan1_MakeMove(object sender, ShogiLib.MakeMoveEventArgs e)
        {
            // Playback is stopped so the timer cannot step past a move the user just made.
            PlayStop();
            // コメント等が書き込まれる可能性がありコピーになります
            notation.AddMove(new ShogiLib.MoveDataEx(e.MoveData));
            if (Settings.AppSettings.KomaOto) {
                Sound.PlaySe(SeNo.KOMA);
            }
            shogiBan1.UpdateNotation(ShogiLib.NotationEventId.MAKE_MOVE);
        }

        // 棋譜の同期
        private void JointBoardForm_NotaitonChanged(object sender, ShogiLib.NotationEventArgs e)
        {
            // Events raised by the board itself are ignored, since it already shows its own
            // change. Changes from the control panel stop playback and redraw the board.
            if (shogiBan1 != sender) {
                PlayStop();
                shogiBan1.UpdateNotation(e.EventId);
            }
        }

        // 反転ボタン
        private void controlPanel1_ReverseClick(object sender, EventArgs e)
        {
            shogiBan1.Reverse = !shogiBan1.Reverse;
        }

        // ホイール
        private void JointBoardForm_MouseWheel(object sender, MouseEventArgs e)
        {
            PlayStop();
            // Scrolling down steps forward and scrolling up steps back. A zero Delta does nothing.
            if (e.Delta < 0) { // 下へ
                notation.Next(1);
                shogiBan1.UpdateNotation(ShogiLib.NotationEventId.NEXT);
            } else if (e.Delta > 0) { // 上へ
                notation.Prev(1);
                shogiBan1.UpdateNotation(ShogiLib.NotationEventId.PREV);
            }
        }

        // 再生ボタン
        private void controlPanel1_PlayClick(object sender, EventArgs e)
        {
            // The same button toggles play, with the play field tracking the current state.
            if (play) {
                PlayStop();
            } else {
                PlayStart();
            }
        }

        // 再生タイマ
        private void playTimer_Tick(object sender, EventArgs e)
        {
            PlayNext();
        }

        // 棋譜統合
        private void mergeJointBoardMenuItem_Click(object sender, EventArgs e)
        {
            OnJointBoardEvent(new JointBoardEventArgs(JointBoardEventId.Merge));
        }

        // KIFコピー
        private void kifCopyJointBoardMenuItem_Click(object sender, EventArgs e)
        {
            KifuCopy();
        }

        // KI2コピー
        private void ki2CopyJointBoardMenuItem_Click(object sender, EventArgs e)
        {
            Clipboard.SetDataObject(new ShogiLib.Ki2().ToString(notation), true);
        }

        // sfenコピー
        private void sfenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string line = ShogiLib.Sfen.NotationToString(notation);
            try {
                // Clipboard errors are swallowed, so a busy clipboard does not raise out of the
                // menu handler.
                Clipboard.SetDataObject(line, true);
            } catch {
                // ignore
            }
        }

        // universalコピー
        private void universalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShogiLib.EnglishNotation english = new ShogiLib.EnglishNotation();
            // Ranks are written using the current RankStyle setting.
            string str = english.ToString(notation, Settings.AppSettings.RankStyle);
            try {
                Clipboard.SetDataObject(str, true);
            } catch {
                // ignore
            }
        }

        // コントローラのキーイベント
        private bool shogiBan1_DialogKey(object sender, ShortCutEventArg e)
        {
            // The board and the control panel share this handler. It returns true only for the
            // four arrow keys, which mark the key as handled.
            bool ret = false;
            switch (e.KeyData) {
            case Keys.Right:
            case Keys.Down: // 次の操作
                notation.Next(1);
                shogiBan1.UpdateNotation(ShogiLib.NotationEventId.NEXT);
                ret = true;
                break;
            case Keys.Left:
            case Keys.Up: // 前の操作
                notation.Prev(1);
                shogiBan1.UpdateNotation(ShogiLib.NotationEventId.PREV);
                ret = true;
                break;
            }
            return ret;
        }

        private void jointBoardContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The context menu is suppressed while a piece is being moved on the board.
            if (shogiBan1.Moveing) {
                e.Cancel = true; // 移動中はキャンセル
            }
        }
    }

    // イベント
    public class JointBoardEventArgs : EventArgs
    {
        /// <summary>
        /// EventId tells subscribers which action was requested, such as Update or Merge.
        /// </summary>
        public JointBoardEventId EventId;

        public JointBoardEventArgs(JointBoardEventId id)
        {
            EventId = id;
        }
    }
}
