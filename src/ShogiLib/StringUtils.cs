/*
 * Chooses a text encoding for kifu data from its bytes and makes strings usable as file names. The
 * byte check tries byte-order marks first, then a strict UTF-8 decode, and falls back to code page
 * 932 (Shift_JIS).
 */
using System.IO;
using System.Text;

namespace ShogiLib
{
    /// <summary>
    /// 文字列・ファイル名のユーティリティ
    /// </summary>
    public static class StringUtils
    {
        /// <summary>
        /// ファイルのエンコードを判定する (BOM、正しいUTF-8、それ以外はShift_JIS)
        /// </summary>
        public static Encoding GetEncording(string filename)
        {
            // 読めないファイルは既定(932)とし、読み込みの側でエラーにする
            return File.Exists(filename) ? GetEncording(File.ReadAllBytes(filename)) : Encoding.GetEncoding(932);
        }

        /// <summary>
        /// バイト列のエンコードを判定する
        /// </summary>
        public static Encoding GetEncording(byte[] b)
        {
            // Byte-order marks decide first: FF FE is UTF-16 little endian, FE FF is big endian,
            // and EF BB BF is UTF-8.
            if (b.Length >= 2 && b[0] == 0xFF && b[1] == 0xFE)
                return Encoding.Unicode;
            if (b.Length >= 2 && b[0] == 0xFE && b[1] == 0xFF)
                return Encoding.BigEndianUnicode;
            if (b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF)
                return Encoding.UTF8;

            try
            {
                // The second constructor argument makes invalid bytes throw, so any invalid
                // sequence falls back to 932. Pure ASCII and empty input decode and count as
                // UTF-8.
                new UTF8Encoding(false, true).GetCharCount(b);
                return Encoding.UTF8;
            }
            catch (DecoderFallbackException)
            {
                return Encoding.GetEncoding(932);
            }
        }

        /// <summary>
        /// ファイル名に使えない文字を '_' に置き換える
        /// </summary>
        public static string ReplaceInvalidFileNameChars(string s)
        {
            // The invalid set comes from the running platform, so results can differ between
            // systems.
            foreach (char c in Path.GetInvalidFileNameChars())
                s = s.Replace(c, '_');
            return s;
        }
    }
}
