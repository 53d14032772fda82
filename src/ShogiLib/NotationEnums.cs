namespace ShogiLib
{
    /// <summary>
    /// SNotation.AddMove で指し手を現在の手の後に追加する方法
    /// </summary>
    public enum MoveAddMode
    {
        /// <summary>同じ指し手があっても新しい手として最後の分岐に追加する(棋譜の読み込み)</summary>
        ADD,
        /// <summary>同じ指し手があればその手へ進む(その手の情報は変えない)。なければ最後の分岐に追加する</summary>
        MERGE,
        /// <summary>MERGE と同じ。ただし同じ指し手があれば、追加する手のコメント・評価値をその手に加える(分岐の追加)</summary>
        ADD_MERGE,
        /// <summary>同じ指し手があっても新しい手として先頭の分岐(本譜)に挿入する(対局、分岐を先頭にする検討)</summary>
        INSERT,
    }

    /// <summary>
    /// 指し手の方向
    /// </summary>
    public enum MoveDataDir
    {
        Next,
        Prev,
    }

    /// <summary>
    /// 評価値グラフの系列 (Current = 解析・検討の評価値、EngineN = 棋譜に登録した N 番目のエンジン)
    /// </summary>
    public enum EvalType
    {
        Current,
        Engine0,
        Engine1,
        Engine2,
    }

    /// <summary>
    /// 評価値の変化による指し手の評価
    /// </summary>
    public enum MoveEval
    {
        None,
        Best,
        Bad,
        Blunder,
    }

    /// <summary>
    /// 指し手と解析エンジンの最善手との一致
    /// </summary>
    public enum MoveMatche
    {
        None,
        /// <summary>最善手と一致</summary>
        Best,
        /// <summary>最善手以外の候補手(MultiPV)と一致</summary>
        Better,
    }
}
