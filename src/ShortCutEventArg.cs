using System;
using System.Windows.Forms;

namespace ShogiGUI
{
    /// <summary>
    /// ショートカットキーのイベント引数
    /// </summary>
    public class ShortCutEventArg : EventArgs
    {
        private Keys keyData;
        /// <summary> キー情報で初期化 </summary>
        /// <param name="keyData">登録したショートカットに対応する操作を起動したキー</param>
        public ShortCutEventArg(Keys keyData)
        {
            this.keyData = keyData;
        }
        /// <summary>  登録したショートカットに対応する操作を起動したキーを返す </summary>
        public Keys KeyData
        {
            get { return keyData; }
        }
    }
}
