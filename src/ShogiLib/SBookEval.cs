/*
 * Holds one engine evaluation attached to a book position, serialized by protobuf-net under tags
 * 1-6. SBook.Merge treats two entries as the same when engine name, variation, value and depth all
 * match.
 */
using ProtoBuf;

namespace ShogiLib
{
    /// <summary>
    /// 定跡局面に登録したエンジンの評価
    /// </summary>
    [ProtoContract]
    public class SBookEval
    {
        [ProtoMember(1)]
        public int EvalutionValue { get; set; }

        [ProtoMember(2)]
        public int Depth { get; set; }

        [ProtoMember(3)]
        public int SelDepth { get; set; }

        [ProtoMember(4)]
        public long Nodes { get; set; }

        [ProtoMember(5)]
        public string EngineName { get; set; } = string.Empty;

        /// <summary>読み筋(指し手の文字列)</summary>
        [ProtoMember(6)]
        public string Variation { get; set; } = string.Empty;
    }
}
