/*
 * Platform helpers. On Windows NT they call the Win32 ShowWindow or open a target through
 * Process.Start; elsewhere they set the form's WindowState or run xdg-open. COPYDATASTRUCT is the
 * sequential layout used to receive WM_COPYDATA, with its string marshalled as UTF-16.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ShogiGUI
{
    /// <summary>
    /// Windows のメッセージとウィンドウ操作
    /// </summary>
    public static class NativeWin
    {
        public const int WM_COPYDATA = 0x004A;
        private const int SW_RESTORE = 9;

        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// 最小化したウィンドウを元に戻す (Windows 以外では WindowState で戻す)
        /// </summary>
        public static void RestoreMinimizedWindow(IntPtr hWnd)
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                ShowWindow(hWnd, SW_RESTORE);
            }
            else if (Control.FromHandle(hWnd) is Form form)
            {
                // Control.FromHandle finds only this process's windows, so any other handle is
                // left alone.
                form.WindowState = FormWindowState.Normal;
            }
        }

        /// <summary>
        /// ファイル・フォルダ・URL を既定のアプリで開く (Windows 以外では xdg-open。Mono 6.8 の Process.Start(URL) は xdg-open があっても開けない)
        /// </summary>
        public static void Open(string target)
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                Process.Start(target);
            }
            else
            {
                // The target is quoted so that a path containing spaces reaches xdg-open as one
                // argument.
                Process.Start("xdg-open", "\"" + target + "\"");
            }
        }
    }

    /// <summary>
    /// WM_COPYDATA で送られるデータ ("手数;ファイル名か URL")
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct COPYDATASTRUCT
    {
        public IntPtr dwData;
        public int cbData;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string lpData;
    }
}
