/*
 * Builds the application's storage paths under the user's Personal (Documents) folder and creates
 * the kif subfolder when it is missing.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace ShogiGUI
{
    public class LocalFolders
    {
        /// <summary>
        /// Recomputed on every read; nothing is cached.
        /// </summary>
        public static string StorageFolder
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ShogiGUI");
            }
        }

        public static string AutoBackFolder
        {
            get
            {
                return Path.Combine(StorageFolder, "kif");
            }
        }

        public static void CreateFolders()
        {
            // Any exception is swallowed, so the folder may still be absent after this returns.
            // CreateDirectory also creates StorageFolder as a parent.
            try
            {
                if (!Directory.Exists(AutoBackFolder))
                {
                    Directory.CreateDirectory(AutoBackFolder);
                }
            }
            catch
            {

            }
        }
    }
}
