/*
 * Error raised while reading a notation file; it carries the failing line number along with the
 * message.
 */
using System;

namespace ShogiLib
{
    /// <summary>
    /// 棋譜の読み込みエラー
    /// </summary>
    public class NotationException : Exception
    {
        /// <summary>エラーになった行番号 (1から)</summary>
        public int Line { get; private set; }

        public NotationException(string message, int line)
            : base(message)
        {
            this.Line = line;
        }
    }
}
