/*
 * Defines the five evaluation marks an opening-book move can carry; protobuf-net attributes fix
 * each member's serialized name and its numeric value, 0 through 4.
 */
using ProtoBuf;

namespace ShogiLib {
    /// <summary>
    /// 定跡手の評価
    /// </summary>
    [ProtoContract(Name = "SBookMoveEvalution")]
    public enum SBookMoveEvalution {
        [ProtoEnum(Name = "None", Value = 0)]
        None,       // 未設定
        [ProtoEnum(Name = "Forced", Value = 1)]
        Forced,     // 絶対手
        [ProtoEnum(Name = "Good", Value = 2)]
        Good,       // 好手
        [ProtoEnum(Name = "Bad", Value = 3)]
        Bad,        // 疑問手
        [ProtoEnum(Name = "Blunder", Value = 4)]
        Blunder,    // 悪手
    }
}
