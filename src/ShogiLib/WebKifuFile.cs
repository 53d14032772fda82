/*
 * Downloads kifu text as bytes and decodes it with the Content-Type charset, falling back to the
 * byte check in StringUtils.
 */
using System.Net;
using System.Text;

namespace ShogiLib
{
    /// <summary>
    /// Webから棋譜テキストを取得する
    /// </summary>
    public static class WebKifuFile
    {
        /// <summary>
        /// URIの棋譜テキストを取得する (応答の charset、なければ内容から文字コードを判定)
        /// </summary>
        public static string LoadKifu(string uri)
        {
            // TLS 1.2 is added to the enabled protocols without removing any others.
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
            using (var client = new WebClient())
            {
                byte[] data = client.DownloadData(uri);
                Encoding enc = null;
                string type = client.ResponseHeaders?[HttpResponseHeader.ContentType];
                int i = type == null ? -1 : type.ToLower().IndexOf("charset=");
                if (i >= 0)
                {
                    try
                    {
                        // Takes the text after "charset=" up to any ';', trimming spaces and
                        // quotes: charset="utf-8" gives utf-8. An unknown name throws
                        // ArgumentException and leaves enc null.
                        enc = Encoding.GetEncoding(type.Substring(i + 8).Split(';')[0].Trim(' ', '"'));
                    }
                    catch (System.ArgumentException)
                    {
                    }
                }
                // A decoded leading U+FEFF is removed so a byte-order mark never starts the text.
                return (enc ?? StringUtils.GetEncording(data)).GetString(data).TrimStart('\uFEFF');
            }
        }
    }
}
