/*
 * Tracks where the current kifu came from: a local file with its text encoding, or a web URL, plus
 * a fallback autosave name. SetFileName and SetWebUtl each clear the other source, and SetWebUtl
 * also resets the encoding to code page 932. Initialize returns every field to the constructor's
 * state.
 */
using System;
using System.Text;
using Microsoft.Win32;
using System.Windows.Forms;

namespace ShogiGUI
{
    public class KifuFilenameMng
    {
        private string filename = String.Empty;
        public string FileName
        {
            get { return filename; }
            set { filename = value; }
        }

        private string weburl = String.Empty;
        public string WebUrl
        {
            get { return weburl; }
            set { weburl = value; }
        }

        private Encoding encoding;
        public Encoding Encoding
        {
            get { return encoding; }
            set { encoding = value; }
        }

        private string autosaveFilename = String.Empty;
        public string AutoSaveFilename
        {
            get
            {
                // A set file name wins: the autosave name is returned only when filename is null
                // or empty, for example after SetWebUtl has cleared it.
                if (!String.IsNullOrEmpty(filename))
                {
                    return filename;
                }

                return autosaveFilename;
            }
            set
            {
                // Only the fallback is stored, so reading back yields filename instead whenever
                // one is set.
                SetAutoSave(value);
            }
        }

        public KifuFilenameMng()
        {

            // Same default encoding that Initialize and SetWebUtl restore.
            encoding = System.Text.Encoding.GetEncoding(932);
        }

        public void Initialize()
        {
            this.filename = String.Empty;
            this.weburl = String.Empty;
            this.encoding = System.Text.Encoding.GetEncoding(932);
            this.autosaveFilename = System.String.Empty;
        }


        /// <summary>
        /// ファイル名を設定する
        /// </summary>
        /// <param name="filename">ファイル名</param>
        /// <param name="enc">エンコーディング情報</param>
        public void SetFileName(string filename, System.Text.Encoding enc)
        {
            this.filename = filename;
            this.encoding = enc;

            // Clears the URL so an earlier web source is not kept alongside the new file.
            this.weburl = System.String.Empty;
        }

        /// <summary>
        /// Web上のURLを設定する
        /// </summary>
        /// <param name="uri">URL</param>
        public void SetWebUtl(string uri)
        {
            weburl = uri;

            filename = String.Empty;
            // A URL carries no encoding choice here, so the default is restored.
            this.encoding = System.Text.Encoding.GetEncoding(932);
        }


        /// <summary>
        /// 自動保存指定を設定する
        /// </summary>
        /// <param name="filename">自動保存指定</param>
        public void SetAutoSave(string filename)
        {
            this.autosaveFilename = filename;
        }
    }
}
