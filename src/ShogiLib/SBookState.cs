/*
 * Describes one book position: its hash key, side to move, game and win counts, comment,
 * evaluations and outgoing moves. The key is saved as two fixed-size 64-bit fields, and the moves
 * store their targets by the Id that SBook.SetIds assigns.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace ShogiLib
{
    /// <summary>
    /// 定跡の局面
    /// </summary>
    [ProtoContract]
    public class SBookState
    {
        /// <summary>保存用の番号(SBook.SetIdsで振る)</summary>
        [ProtoMember(1)]
        public int Id { get; set; }

        public HashKey HashKey { get; private set; }

        /// <summary>
        /// Each setter rebuilds HashKey and keeps the other half, so the two fields can be read in
        /// either order.
        /// </summary>
        [ProtoMember(2, DataFormat = DataFormat.FixedSize)]
        private ulong BoardKey
        {
            get { return HashKey.BoardKey; }
            set { HashKey = new HashKey(value, HashKey.HandKey); }
        }

        [ProtoMember(3, DataFormat = DataFormat.FixedSize)]
        private ulong HandKey
        {
            get { return HashKey.HandKey; }
            set { HashKey = new HashKey(HashKey.BoardKey, value); }
        }

        /// <summary>手番</summary>
        [ProtoMember(4)]
        public PlayerColor Turn { get; internal set; }

        [ProtoMember(5)]
        public int Games { get; set; }

        [ProtoMember(6)]
        public int WonBlack { get; set; }

        [ProtoMember(7)]
        public int WonWhite { get; set; }

        /// <summary>局面のSFEN(定跡の開始局面のみ)</summary>
        [ProtoMember(8)]
        public string Position { get; set; } = string.Empty;

        [ProtoMember(9)]
        public string Comment { get; set; } = string.Empty;

        [ProtoMember(10)]
        public List<SBookMove> Moves { get; private set; } = new List<SBookMove>();

        [ProtoMember(11)]
        public List<SBookEval> Evals { get; private set; } = new List<SBookEval>();

        /// <summary>出力時の訪問済みの印(保存しない)</summary>
        public int Count { get; set; }

        public SBookState()
        {
        }

        public SBookState(HashKey key)
        {
            HashKey = key;
        }

        /// <summary>
        /// Compares only the hash key. This is an overload, not an override of object.Equals.
        /// </summary>
        public bool Equals(HashKey key)
        {
            return HashKey.Equals(key);
        }

        /// <summary>
        /// 同じ指し手の定跡手を取得します。無ければnull
        /// </summary>
        public SBookMove GetMove(SBookMove move)
        {
            // Matches on the packed integer, so squares, pieces, promotion, drop and side must all
            // agree.
            return Moves.Find(m => m.Move == move.Move);
        }

        public void AddMove(SBookMove move)
        {
            // Adds the move without the duplicate check that GetMove allows.
            Moves.Add(move);
        }
    }
}
