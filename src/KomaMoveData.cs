/*
 * Move record for the animation queue that adds a direction and, for a move being taken back, the
 * move that becomes current afterwards; the two-argument constructor leaves CurrentMoveData null.
 */
using ShogiLib;

namespace ShogiGUI
{
    /// <summary>
    /// 駒アニメーションで動かす指し手
    /// </summary>
    public class KomaMoveData : MoveData
    {
        /// <summary>
        /// 進める手か戻す手か
        /// </summary>
        public MoveDataDir Dir { get; private set; }

        /// <summary>
        /// 戻した後の直前の指し手 (戻す手のとき)
        /// </summary>
        public MoveData CurrentMoveData { get; private set; }

        public KomaMoveData(MoveDataDir dir, MoveData move)
            : base(move)
        {
            Dir = dir;
        }

        public KomaMoveData(MoveDataDir dir, MoveData move, MoveData current)
            : base(move)
        {
            Dir = dir;
            CurrentMoveData = current;
        }
    }
}
