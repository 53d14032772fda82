/*
 * Works out the kifu qualifier that tells a move apart from moves of identical pieces to the same
 * square. GetAction looks at the board before the move, collects the other pieces of the same kind
 * and color that MoveCheck.CanReach says could also reach the target, and tries the vertical
 * direction first. It adds a side only when the direction alone still leaves a tie.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ShogiLib
{
    /// <summary>
    /// 同じ駒が複数動けるときの区別(右/左/直/上/寄/引/打)
    /// </summary>
    [Flags]
    public enum MoveAction
    {
        None = 0,
        Right = 0x01,       // 右
        Left = 0x02,        // 左
        Straight = 0x04,    // 直
        Up = 0x08,          // 上
        Sideways = 0x10,    // 寄
        Down = 0x20,        // 引
        Drop = 0x40,        // 打
    }

    /// <summary>
    /// 指し手の動作を求める拡張メソッド
    /// </summary>
    public static class MoveActionExtention
    {
        /// <summary>
        /// 指す前の局面から指し手の動作を求める(区別が不要ならNone)
        /// </summary>
        public static MoveAction GetAction(this MoveData move, SPosition position)
        {
            Piece[] b = position.board;
            int to = move.ToSquare;
            bool drop = (move.MoveType & MoveType.DropFlag) != 0;
            int from = drop ? -1 : move.FromSquare;
            if (!move.MoveType.IsMoveWithoutPass() || (uint)to >= Square.SquareNum || (!drop && (uint)from >= Square.SquareNum))
            {
                return MoveAction.None;
            }
            Piece piece = drop || move.Piece != Piece.NoPiece ? move.Piece : position.GetPiece(from);
            List<int> others = Enumerable.Range(0, Square.SquareNum)
                .Where(sq => sq != from && b[sq] == piece && MoveCheck.CanReach(b, sq, to, piece)).ToList();
            // A drop needs 打 only when a board piece could also reach the target; a board move
            // with no rival needs nothing.
            if (others.Count == 0 || drop)
            {
                return others.Count == 0 ? MoveAction.None : MoveAction.Drop;
            }
            bool white = piece.ColorOf() == PlayerColor.White;
            // forward is positive when the target row lies ahead of sq for the mover, and right
            // grows toward the mover's right; flipping both for White lets one set of rules serve
            // both colors.
            Func<int, int> forward = sq => white ? to / 9 - sq / 9 : sq / 9 - to / 9;
            Func<int, int> right = sq => white ? 8 - sq % 9 : sq % 9;
            Func<int, MoveAction> vertical = sq => forward(sq) > 0 ? MoveAction.Up : (forward(sq) < 0 ? MoveAction.Down : MoveAction.Sideways);
            Func<List<int>, MoveAction> horizontal = group =>
            {
                int kind = (int)piece & 15;
                if (kind != (int)Piece.BUM && kind != (int)Piece.BRY && from % 9 == to % 9 && forward(from) > 0)
                {
                    return MoveAction.Straight;
                }
                // Example: Black golds on 70 and 68 both reach 60 and both move up, so the tie
                // comes here; right(68)=5 is below right(70)=7, and moving from 70 gives Right.
                if (group.All(sq => right(sq) < right(from)))
                {
                    return MoveAction.Right;
                }
                return group.All(sq => right(sq) > right(from)) ? MoveAction.Left : MoveAction.None;
            };
            MoveAction v = vertical(from);
            List<int> sameV = others.Where(sq => vertical(sq) == v).ToList();
            if (sameV.Count == 0)
            {
                return v;
            }
            MoveAction h = horizontal(others);
            return h != MoveAction.None ? h : horizontal(sameV) | v;
        }
    }
}
