/*
 * Encodes move kinds and game results in one flags enum, with checks that tell real moves from
 * result entries. Move kinds are single bits in the low byte. Every result shares ResultFlag and
 * is told apart by a code in higher bits, so each helper tests ResultFlag before it looks at any
 * move bit.
 */
using System;

namespace ShogiLib
{
    /// <summary>
    /// 指し手の種類と結果
    /// </summary>
    [Flags]
    public enum MoveType
    {
        NONE = 0,
        Normal = NONE,

        MoveFlag = 0x01,        // 盤上の移動
        DropFlag = 0x02,        // 打つ
        Promotion = 0x04,       // 成る
        /// <summary>
        /// HasFlag(MoveMask) is true only when both MoveFlag and Promotion are set, that is, for a
        /// promoting board move.
        /// </summary>
        MoveMask = MoveFlag | Promotion,
        Capture = 0x08,         // 取る
        Same = 0x10,            // 同
        Unpromotion = 0x20,     // 不成
        Pass = 0x40,            // パス

        /// <summary>
        /// Result codes overlap bitwise: Mate (0x700) contains every bit of Stop (0x300). Results
        /// must therefore be compared with equality, not HasFlag.
        /// </summary>
        ResultFlag = 0x100,     // 結果(投了)
        Resign = ResultFlag,
        Stop = ResultFlag | 0x200,          // 中断
        Timeout = ResultFlag | 0x400,       // 切れ負け
        Mate = ResultFlag | 0x600,          // 詰み
        NonMate = ResultFlag | 0x800,       // 不詰
        Repetition = ResultFlag | 0xA00,    // 千日手
        RepeSup = ResultFlag | 0xC00,       // 優等局面
        RepeInf = ResultFlag | 0xE00,       // 劣等局面
        Draw = ResultFlag | 0x1000,         // 持将棋・引き分け
        WinFoul = ResultFlag | 0x1200,      // 反則勝ち
        LoseFoul = ResultFlag | 0x1400,     // 反則負け
        WinNyugyoku = ResultFlag | 0x1600,  // 入玉勝ち
        LoseNyugyoku = ResultFlag | 0x1800, // 入玉負け
    }

    /// <summary>
    /// MoveTypeの拡張メソッド
    /// </summary>
    public static class MoveTypeExtensions
    {
        /// <summary>
        /// 盤上の移動、打、パスか
        /// </summary>
        public static bool IsMove(this MoveType moveType)
        {
            return (moveType & MoveType.ResultFlag) == 0 && (moveType & (MoveType.MoveFlag | MoveType.DropFlag | MoveType.Pass)) != 0;
        }

        /// <summary>
        /// 盤上の移動、打か(パスを除く)
        /// </summary>
        public static bool IsMoveWithoutPass(this MoveType moveType)
        {
            return (moveType & MoveType.ResultFlag) == 0 && (moveType & (MoveType.MoveFlag | MoveType.DropFlag)) != 0;
        }

        /// <summary>
        /// 結果か
        /// </summary>
        public static bool IsResult(this MoveType moveType)
        {
            return (moveType & MoveType.ResultFlag) != 0;
        }
    }
}
