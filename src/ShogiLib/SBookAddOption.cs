/*
 * A plain container of settings for adding games to an opening book; it holds values only and has
 * no logic.
 */
namespace ShogiLib {
    public class SBookAddOption {
        public int Moves;
        public bool PriorityOriginal;       // 定跡優先
        public bool Comment;
        public int MinimalGames;            // 最低対局数
        public bool BlackWeightNotAdd;      // 先手投票を加算しない
        public bool WhiteWeightNotAdd;      // 後手投票を加算しない
    }
}
