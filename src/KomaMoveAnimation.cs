/*
 * Queues moves and slides one piece at a time between the pixel positions returned by the getFrom
 * and getTo callbacks, one frame per Animation call. Add starts a move at once if nothing is
 * running. When a move reaches its end, MoveEndEvent is raised and then the next queued move
 * starts. Drawing code asks IsMoving and NowPoint to hide the piece at its square or hand and draw
 * it at its moving position. KomaUpdateEvent reports positions that need repainting.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ShogiLib;

namespace ShogiGUI
{
    /// <summary>
    /// 駒の移動アニメーション
    /// 追加された指し手を順に、1 フレームずつ (Animation の呼び出しごとに) 移動元から移動先へ動かす。
    /// 戻す手は移動先から移動元へ動かす。
    /// </summary>
    public class KomaMoveAnimation
    {
        private readonly Func<KomaMoveData, Point> getFrom;
        private readonly Func<KomaMoveData, Point> getTo;
        private readonly Queue<KomaMoveData> queue = new Queue<KomaMoveData>();
        private KomaMoveData current;
        private Point start;
        private Point end;
        private int frame;
        /// <summary>
        /// Frames per move; SetAnimaSpeed sets it to 4, 8 or 16.
        /// </summary>
        private int frames = 8;

        /// <summary>駒が動き始める (盤は移動元の駒を消す、戻す手なら局面を戻す)</summary>
        public event EventHandler<KomaMoveData> MoveStartEvent;

        /// <summary>駒が移動先に着いた (盤は局面を進める)</summary>
        public event EventHandler<KomaMoveData> MoveEndEvent;

        /// <summary>再描画が必要な駒の左上の位置</summary>
        public event EventHandler<Point> KomaUpdateEvent;

        public KomaMoveAnimation(int masuWidth, Func<KomaMoveData, Point> getFrom, Func<KomaMoveData, Point> getTo)
        {
            this.getFrom = getFrom;
            this.getTo = getTo;
        }

        /// <summary>
        /// 動いている指し手
        /// </summary>
        public KomaMoveData MoveData
        {
            get { return current; }
        }

        /// <summary>
        /// 動いている駒の現在位置 (左上)
        /// </summary>
        public Point NowPoint { get; private set; }

        /// <summary>
        /// 盤の大きさが変わったので位置を取り直す
        /// </summary>
        public void Resize(int masuWidth)
        {
            if (current != null)
            {
                // Start and end are fetched again from the callbacks, and NowPoint is rebuilt from
                // the current frame, so the piece keeps the same fraction of its path on the
                // resized board.
                SetPoints();
                NowPoint = Interpolate();
            }
        }

        public void SetAnimaSpeed(AnimaSpeed speed)
        {
            frames = speed == AnimaSpeed.Fast ? 4 : speed == AnimaSpeed.Slow ? 16 : 8;
        }

        public bool IsAnimation()
        {
            return current != null || queue.Count > 0;
        }

        /// <summary>
        /// 盤上の square にある piece が動いている最中か (描画しない)
        /// </summary>
        public bool IsMoving(int square, Piece piece)
        {
            // Only board moves hide the piece on its source square; drops are covered by the hand
            // overload below.
            return current != null && (current.MoveType & MoveType.MoveFlag) != 0
                && current.FromSquare == square && current.Piece == piece;
        }

        /// <summary>
        /// 駒台の piece が打つ手で動いている最中か (1 枚少なく描画する)
        /// </summary>
        public bool IsMoving(Piece piece)
        {
            return current != null && (current.MoveType & MoveType.DropFlag) != 0 && current.Piece == piece;
        }

        public void Add(KomaMoveData moveData)
        {
            queue.Enqueue(moveData);
            if (current == null)
            {
                StartNext();
            }
        }

        public void Stop()
        {
            queue.Clear();
            current = null;
        }

        /// <summary>
        /// 1 フレーム進める
        /// </summary>
        public void Animation()
        {
            if (current == null)
            {
                return;
            }

            frame++;
            // Both the old and the new position are reported so that the piece is erased where it
            // was and drawn where it is.
            Point old = NowPoint;
            NowPoint = Interpolate();
            KomaUpdateEvent?.Invoke(this, old);
            KomaUpdateEvent?.Invoke(this, NowPoint);

            if (frame >= FrameCount())
            {
                KomaMoveData done = current;
                // current is cleared before MoveEndEvent. If a handler calls Add, Add then starts
                // the next move itself, and the check below keeps a second move from starting on
                // top of it.
                current = null;
                MoveEndEvent?.Invoke(this, done);
                if (current == null && queue.Count > 0)
                {
                    StartNext();
                }
            }
        }

        private void StartNext()
        {
            current = queue.Dequeue();
            frame = 0;
            SetPoints();
            NowPoint = start;
            MoveStartEvent?.Invoke(this, current);
            KomaUpdateEvent?.Invoke(this, NowPoint);
        }

        private void SetPoints()
        {
            Point from = getFrom(current);
            Point to = getTo(current);
            // A move being taken back runs in reverse, from its destination square back to its
            // source.
            start = current.Dir == MoveDataDir.Prev ? to : from;
            end = current.Dir == MoveDataDir.Prev ? from : to;
        }

        /// <summary>
        /// パスは動かないので 1 フレームで終える
        /// </summary>
        private int FrameCount()
        {
            return current.MoveType.IsMoveWithoutPass() ? frames : 1;
        }

        private Point Interpolate()
        {
            int n = FrameCount();
            int f = Math.Min(frame, n);
            // Linear interpolation with integer division, e.g. start (0,0), end (80,40), 8 frames,
            // frame 3 gives (30,15); Math.Min keeps the piece from passing the end.
            return new Point(start.X + (end.X - start.X) * f / n, start.Y + (end.Y - start.Y) * f / n);
        }
    }
}
