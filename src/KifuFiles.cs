/*
 * Lists the record files with kif, ki2 and csa extensions in a folder, optionally including its
 * subfolders.
 */
using System.Collections.Generic;
using System.IO;

namespace ShogiGUI
{
    /// <summary>
    /// 棋譜ファイル
    /// </summary>
    public class KifuFiles
    {
        /// <summary>
        /// 列挙用
        /// </summary>
        /// <param name="folderName">フォルダ名</param>
        /// <param name="subFolder">サブフォルダ</param>
        public IEnumerable<string> Files(string folderName, bool subFolder)
        {
            string[] masks = {"*.kif*", "*.ki2*", "*.csa" };
            // Results come lazily and grouped by mask, so all kif files come before any ki2 or csa
            // file; a missing folder throws only when enumeration reaches it.
            foreach (var mask in masks)
            {
                var files = Directory.EnumerateFiles(folderName, mask,
                    subFolder ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);

                foreach (var file in files)
                {
                    yield return file;
                }
            }
        }
    }
}
