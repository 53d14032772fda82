namespace ShogiLib
{
    /// <summary>
    /// 手合割(対局開始画面のコンボの順)
    /// </summary>
    public enum Handicap
    {
        HIRATE = 0,     // 平手
        Even = HIRATE,
        KY,             // 香落ち
        KY_R,           // 右香落ち
        KA,             // 角落ち
        HI,             // 飛車落ち
        HIKY,           // 飛香落ち
        H2,             // 二枚落ち
        H3,             // 三枚落ち
        H4,             // 四枚落ち
        H5,             // 五枚落ち
        H5_L,           // 左五枚落ち
        H6,             // 六枚落ち
        H8,             // 八枚落ち
        H10,            // 十枚落ち
        OTHER,          // その他(平手・駒落ち以外の初期局面)
    }
}
