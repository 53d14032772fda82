/*
 * Starts the application: it applies visual styles and loads the stored settings. It shows a
 * language dialog only while no language is set, then applies that language, creates the local
 * folders and runs the main window until it closes.
 */
using System;
using System.Windows.Forms;

namespace ShogiGUI
{
    /// <summary>
    /// アプリケーションの開始
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// 設定を読み込み、初回は言語を選ばせてからメインウィンドウを開く
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Settings.Load();
            // Settings must be loaded before this check, and Culture.Change reads the language
            // only after the dialog closes, so whatever the dialog leaves in AppSettings is what
            // gets applied.
            if (Settings.AppSettings.Language == Language.NotSet)
            {
                using (var dialog = new LanguageDialog())
                {
                    dialog.ShowDialog();
                }
            }
            Culture.Change(Settings.AppSettings.Language);
            LocalFolders.CreateFolders();
            Application.Run(new Form1());
        }
    }
}
