/*
 * A strip of six buttons of equal width. Four of them move through the shared notation, one
 * toggles play and one flips the board. The move buttons call Step, which moves the notation and
 * raises NotationChanged with PREV, NEXT or OTHER only when the current node actually changed.
 * Play and flip just raise their events. Dialog keys are offered to the subscriber first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ShogiLib;

namespace ShogiGUI
{
    /// <summary>
    /// 棋譜操作パネル (最初へ、1 手戻る、1 手進む、最後へ、再生、盤の反転)
    /// 移動ボタンは共有の棋譜を自分で動かし、動いたら NotationChanged で知らせる
    /// </summary>
    public class ControlPanel : UserControl
    {
        /// <summary>
        /// The array order is the left-to-right order that OnLayout uses.
        /// </summary>
        private readonly Button[] buttons;
        private readonly Button playButton;
        private SNotation notation;

        /// <summary>
        /// 棋譜の現在位置を動かした
        /// </summary>
        public event EventHandler<NotationEventArgs> NotationChanged;

        /// <summary>
        /// 反転ボタン
        /// </summary>
        public event EventHandler ReverseClick;

        /// <summary>
        /// 再生・停止ボタン
        /// </summary>
        public event EventHandler PlayClick;

        /// <summary>
        /// ダイアログキー (矢印キーなど) を親に処理させる
        /// </summary>
        public event ShortCutEventHandler DialogKey;

        public ControlPanel()
        {
            // playButton is assigned inside the initializer so the Play setter can relabel it
            // later.
            buttons = new Button[]
            {
                MakeButton("|◀", (s, e) => Step(n => n.First(), NotationEventId.OTHER)),
                MakeButton("◀", (s, e) => Step(n => n.Prev(1), NotationEventId.PREV)),
                MakeButton("▶", (s, e) => Step(n => n.Next(1), NotationEventId.NEXT)),
                MakeButton("▶|", (s, e) => Step(n => n.Last(), NotationEventId.OTHER)),
                playButton = MakeButton("▷", (s, e) => PlayClick?.Invoke(this, e)),
                MakeButton("⇅", (s, e) => ReverseClick?.Invoke(this, e)),
            };
            Controls.AddRange(buttons);
        }

        protected override Size DefaultSize
        {
            // 240 pixels gives each of the six buttons 40 pixels.
            get { return new Size(240, 28); }
        }

        /// <summary>
        /// 操作する棋譜 (盤などと同じオブジェクト)
        /// </summary>
        public SNotation Notation
        {
            set { notation = value; }
        }

        /// <summary>
        /// 再生中か (再生ボタンを停止の表示にする)
        /// </summary>
        public bool Play
        {
            // Only changes the label; starting or stopping playback is left to whoever handles
            // PlayClick.
            set { playButton.Text = value ? "■" : "▷"; }
        }

        protected virtual void OnNotationChanged(NotationEventArgs e)
        {
            NotationChanged?.Invoke(this, e);
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // 親にダイアログキー処理をまかせる
            if (DialogKey != null && DialogKey(this, new ShortCutEventArg(keyData)))
            {
                return true;
            }
            // When there is no subscriber, or it returns false, the key gets normal dialog-key
            // handling.
            return base.ProcessDialogKey(keyData);
        }

        // ボタンを横に等分に並べる
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            // Integer division leaves the remainder to the last button: at width 245 each button
            // gets 40 and the last gets 245 − 200 = 45.
            int width = ClientSize.Width / buttons.Length;
            for (int i = 0; i < buttons.Length; i++)
            {
                int w = i == buttons.Length - 1 ? ClientSize.Width - width * i : width;
                buttons[i].SetBounds(width * i, 0, w, ClientSize.Height);
            }
        }

        private static Button MakeButton(string text, EventHandler click)
        {
            var button = new Button { Text = text, UseVisualStyleBackColor = true };
            button.Click += click;
            return button;
        }

        // 棋譜を動かし、現在の手が変わったら知らせる
        private void Step(Action<SNotation> move, NotationEventId id)
        {
            // Until Notation is set, the move buttons do nothing.
            if (notation == null)
            {
                return;
            }
            // Comparing the current node before and after the move means a no-op raises nothing,
            // such as ◀ on the first move.
            MoveNode current = notation.MoveCurrent;
            move(notation);
            if (notation.MoveCurrent != current)
            {
                OnNotationChanged(new NotationEventArgs(id));
            }
        }
    }
}
