using System;

namespace ShogiGUI
{
    /// <summary>
    /// 将棋盤の動作モード
    /// </summary>
    public enum ShogiBanMode
    {
        /// <summary>対局・棋譜再生</summary>
        NORMAL,
        /// <summary>局面編集</summary>
        EDIT,
    }

    /// <summary>
    /// 振り駒の駒の面 (None は未決定)
    /// </summary>
    public enum FurigomaPiece
    {
        None,
        Fu,
        To,
    }

    /// <summary>
    /// 繋ぎ盤からの要求
    /// </summary>
    public enum JointBoardEventId
    {
        /// <summary>繋ぎ盤の局面を現在の局面にする</summary>
        Update,
        /// <summary>繋ぎ盤の手順を分岐として棋譜に加える</summary>
        Add,
        /// <summary>Add と同じ (繋ぎ盤の「棋譜統合」が送る)</summary>
        Merge = Add,
    }

    /// <summary>
    /// ショートカットキーの処理を任せるイベント (処理したら true)
    /// </summary>
    public delegate bool ShortCutEventHandler(object sender, ShortCutEventArg e);

    /// <summary>
    /// メニュー項目を有効にするかを問い合わせるイベント (有効なら true)
    /// </summary>
    public delegate bool MenuCheckEventHandler(object sender, EventArgs e);

    public delegate void ThinkInfoCopyEventHandler(object sender, ThinkInfoCopyEventArgs e);

    public delegate void ThinkInfoColumChangeEventHandler(object sender, ThinkInfoColumChangeEventArgs e);

    public delegate void ListViewDoubleClickEventHandler(object sender, ListViewDoubleClickEventArgs e);

    public delegate void JointBoardEventHandler(object sender, JointBoardEventArgs e);
}
