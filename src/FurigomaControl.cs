/*
 * Draws five piece images side by side, 40 pixels apart, using the fu or the to bitmap for each
 * slot. Slots whose entry in Piece is None are drawn from dummyPiece instead. Start seeds
 * dummyPiece with an alternating pattern and each timer tick flips every entry, so undecided slots
 * keep switching images until the caller fills in Piece. Stop freezes them.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ShogiGUI
{
    public class FurigomaControl : UserControl
    {
        /// <summary>
        /// Exposed through Piece and filled in by the caller; None marks a slot that still
        /// animates.
        /// </summary>
        FurigomaPiece[] piece = new FurigomaPiece[5];
        FurigomaPiece[] dummyPiece = new FurigomaPiece[5];
        Bitmap fubitmap;
        Bitmap tobitmap;
        private IContainer components;
        private Timer timer1;

        public FurigomaControl()
        {
            InitializeComponent();

            fubitmap = ShogiGUI.Properties.Resources.fu;
            tobitmap = ShogiGUI.Properties.Resources.to;

            this.DoubleBuffered = true;
        }

        public FurigomaPiece[] Piece { get { return piece; } }

        public void Start()
        {
            timer1.Start();

            // Seeds the pattern Fu, To, Fu, To, Fu. After one tick it becomes To, Fu, To, Fu, To.
            dummyPiece[0] = FurigomaPiece.Fu;
            dummyPiece[1] = FurigomaPiece.To;
            dummyPiece[2] = FurigomaPiece.Fu;
            dummyPiece[3] = FurigomaPiece.To;
            dummyPiece[4] = FurigomaPiece.Fu;
        }

        public void Stop()
        {
            timer1.Stop();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            for (int i = 0; i < dummyPiece.Length; i++)
            {
                if (dummyPiece[i] == FurigomaPiece.Fu)
                {
                    dummyPiece[i] = FurigomaPiece.To;
                }
                else
                {
                    dummyPiece[i] = FurigomaPiece.Fu;
                }
            }
            // Invalidate causes Paint, which reads the flipped dummy values for slots still set to
            // None.
            this.Invalidate();
            timer1.Start();
        }

        private void furigomaControl1_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            for (int i = 0; i < 5; i++)
            {
                FurigomaPiece f = this.piece[i];

                if (piece[i] == FurigomaPiece.None)
                {
                    f = dummyPiece[i];
                }

                // Any value other than Fu, including To, draws the to bitmap.
                if (f == FurigomaPiece.Fu)
                {
                    g.DrawImage(fubitmap, i * 40, 0);
                }
                else
                {
                    g.DrawImage(tobitmap, i * 40, 0);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            // Both resource bitmaps are released together with the control.
            if (disposing)
            {
                if (fubitmap != null)
                {
                    fubitmap.Dispose();
                }
                if (tobitmap != null)
                {
                    tobitmap.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the timer inside components so that Dispose frees it, and hooks up the Tick and
        /// Paint handlers. No interval is set here, so the timer keeps its default.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FurigomaControl));
            this.timer1 = new Timer(this.components);
            this.SuspendLayout();

            this.timer1.Tick += new EventHandler(this.timer1_Tick);

            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "FurigomaControl";
            this.Paint += new PaintEventHandler(this.furigomaControl1_Paint);
            this.ResumeLayout(false);
        }
    }
}
