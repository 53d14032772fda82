/*
 * Extension methods on SBookMoveEvalution: one maps each evaluation to its Japanese label, the
 * other steps an evaluation to the next value in a fixed cycle.
 */
namespace ShogiLib {
    /// <summary>
    /// SBookMoveEvalution型の拡張クラス
    /// </summary>
    static public class MoveEvalutionExtentions {
        /// <summary>
        /// SBookMoveEvalutionの評価を日本語の文字列に変換する
        /// </summary>
        /// <param name="eval">評価</param>
        /// <returns>日本語の評価の文字列</returns>
        static public string ToEvalutionString(this SBookMoveEvalution eval) {
            // A value outside the five named members matches no case and yields an empty string.
            string result = string.Empty;
            switch(eval) {
            case SBookMoveEvalution.Forced:
                result = "絶対手";
                break;
            case SBookMoveEvalution.Good:
                result = "好手";
                break;
            case SBookMoveEvalution.Bad:
                result = "疑問手";
                break;
            case SBookMoveEvalution.Blunder:
                result = "悪手";
                break;
            case SBookMoveEvalution.None:
                result = "未設定";
                break;
            }
            return result;
        }

        /// <summary>
        /// SBookMoveEvalutionの評価を順次置換する
        /// </summary>
        /// <param name="eval">評価</param>
        /// <returns>置換した評価の値</returns>
        static public SBookMoveEvalution Rotate(this SBookMoveEvalution eval) {
            // Cycles None to Good to Forced to Bad to Blunder and back to None, so five calls
            // return the starting value; an undefined value is returned unchanged.
            SBookMoveEvalution result = eval;
            switch(eval) {
            case SBookMoveEvalution.Forced:
                result = SBookMoveEvalution.Bad;
                break;
            case SBookMoveEvalution.Good:
                result = SBookMoveEvalution.Forced;
                break;
            case SBookMoveEvalution.Bad:
                result = SBookMoveEvalution.Blunder;
                break;
            case SBookMoveEvalution.Blunder:
                result = SBookMoveEvalution.None;
                break;
            case SBookMoveEvalution.None:
                result = SBookMoveEvalution.Good;
                break;
            }
            return result;
        }
    }
}
