/*
 * Holds the images and drawing settings for the shogi board: piece, board, stand and optional
 * background bitmaps, plus the last-move highlight color, rule line color, and coordinate color
 * and font. The piece, board and stand getters fall back lazily to embedded resources when nothing
 * has been loaded. The background stays null until a file is given. Each Load method compares the
 * requested path with the last one it accepted, so repeating a path does nothing. A new bitmap
 * replaces the current one only after it loads, and the replaced bitmap is disposed. All state is
 * static and shared by every caller.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ShogiGUI
{
    /// <summary>
    /// 将棋盤画像用のリソース
    /// </summary>
    public static class ShogiBanResource
    {

        /// <summary>
        /// 最終手の駒の背景色
        /// </summary>
        public static Color LastPieceBackColor
        {
            get { return lastPieceBackColor; }
            set { lastPieceBackColor = value; }
        }

        /// <summary>
        /// Default highlight for the last moved piece; LoadLastPieceBackColor restores it when the
        /// custom color setting is off.
        /// </summary>
        private static Color lastPieceBackColor = Color.LightBlue;
        private static Bitmap pieceBitmap;
        /// <summary>
        /// Path of the last accepted piece image, compared by LoadPieceImage to skip redundant
        /// reloads; empty or null means the embedded default is in use.
        /// </summary>
        private static string pieceFileName = string.Empty;
        private static Bitmap boardBitmap;
        private static Bitmap standBitmap;
        private static string boardFileName = string.Empty;
        private static string standFileName = string.Empty;
        private static Bitmap backgroundBitmap;
        private static string backgroundFileName = string.Empty;
        /// <summary>
        /// Stored for drawing code; nothing in this class reads it.
        /// </summary>
        private static ImageLayout backgroundLayout;
        private static Color ruleLineColor;
        private static Color coordColor;
        private static string coordFontName;
        private static float coordFontSize;
        public static Color RuleLineColor { get => ruleLineColor; set => ruleLineColor = value; }
        public static Color CoordColor { get => coordColor; set => coordColor = value; }
        public static string CoordFontName { get => coordFontName; set => coordFontName = value; }
        public static float CoordFontSize { get => coordFontSize; set => coordFontSize = value; }
        public static ImageLayout BackgroundLayout { get => backgroundLayout; set => backgroundLayout = value; }
        public static Bitmap PieceBitmap
        {
            get
            {
                // Lazy fallback: if no image has been loaded yet, the embedded piece image is used
                // and kept.
                if (pieceBitmap == null)
                {
                    pieceBitmap = Properties.Resources.koma62_68;
                }
                return pieceBitmap;
            }
        }

        public static Bitmap BoardBitmap
        {
            get
            {
                if (boardBitmap == null)
                {
                    boardBitmap = Properties.Resources.ban_bg;
                }
                return boardBitmap;
            }
        }
        public static Bitmap StandBitmap
        {
            get
            {
                if (standBitmap == null)
                {
                    standBitmap = Properties.Resources.komadai2;
                }
                return standBitmap;
            }
        }
        public static Bitmap BackgroundBitmap
        {
            // Has no fallback. It is null until LoadBackgroundImage succeeds with a non-empty
            // path, and null again after an empty path.
            get { return backgroundBitmap; }
        }
        public static void LoadLastPieceBackColor()
        {
            // The custom color from settings applies only while the option is enabled. Otherwise
            // light blue is restored, so turning the option off undoes an earlier custom color.
            if (Settings.AppSettings.UseLastPieceBackColor)
            {
                lastPieceBackColor = Settings.AppSettings.LastPieceBackColor;
            }
            else
            {
                lastPieceBackColor = Color.LightBlue;
            }
        }
        public static void LoadPieceImage(string filename)
        {
            // The same path as last accepted means the bitmap is already current. A null path
            // while the stored path is empty does not match, so it falls through to the default
            // branch and stores null as the path.
            if (pieceFileName == filename)
            {
                return;
            }
            // An empty or null path resets to the embedded image and disposes any previous bitmap.
            if (string.IsNullOrEmpty(filename))
            {
                if (pieceBitmap != null)
                {
                    pieceBitmap.Dispose();
                }
                pieceBitmap = Properties.Resources.koma62_68;
                pieceFileName = filename;
                return;
            }
            try
            {
                // The new bitmap is created before the old one is disposed. If loading throws, the
                // exception propagates and the previous bitmap and path stay in place.
                var tmp = new Bitmap(filename);
                if (pieceBitmap != null)
                {
                    pieceBitmap.Dispose();
                }
                pieceBitmap = tmp;
                pieceFileName = filename;
            }
            catch (System.Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Same pattern as LoadPieceImage, for the board image and its embedded default.
        /// </summary>
        public static void LoadBoardImage(string filename)
        {
            if (boardFileName == filename)
            {
                return;
            }
            if (string.IsNullOrEmpty(filename))
            {
                if (boardBitmap != null)
                {
                    boardBitmap.Dispose();
                }
                boardBitmap = Properties.Resources.ban_bg;
                boardFileName = filename;
                return;
            }
            try
            {
                var tmp = new Bitmap(filename);
                if (boardBitmap != null)
                {
                    boardBitmap.Dispose();
                }
                boardBitmap = tmp;
                boardFileName = filename;
            }
            catch (System.Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Same pattern as LoadPieceImage, for the piece stand image and its embedded default.
        /// </summary>
        public static void LoadStandImage(string filename)
        {
            if (standFileName == filename)
            {
                return;
            }
            if (string.IsNullOrEmpty(filename))
            {
                if (standBitmap != null)
                {
                    standBitmap.Dispose();
                }
                standBitmap = Properties.Resources.komadai2;
                standFileName = filename;
                return;
            }
            try
            {
                var tmp = new Bitmap(filename);
                if (standBitmap != null)
                {
                    standBitmap.Dispose();
                }
                standBitmap = tmp;
                standFileName = filename;
            }
            catch (System.Exception e)
            {
                throw e;
            }
        }
        public static void LoadBackgroundImage(string filename)
        {
            if (backgroundFileName == filename)
            {
                return;
            }
            // Unlike the other images, an empty path clears the background to null rather than
            // restoring a default.
            if (string.IsNullOrEmpty(filename))
            {
                if (backgroundBitmap != null)
                {
                    backgroundBitmap.Dispose();
                }
                backgroundBitmap = null;
                backgroundFileName = filename;
                return;
            }
            try
            {
                var tmp = new Bitmap(filename);
                if (backgroundBitmap != null)
                {
                    backgroundBitmap.Dispose();
                }
                backgroundBitmap = tmp;
                backgroundFileName = filename;
            }
            catch (System.Exception e)
            {
                throw e;
            }
        }
    }
}
