/*
 * Holds shared enums and event-argument types for the GUI, plus one shared error log. The font and
 * resource event args carry what changed and its new value. ErrorLog appends timestamped lines to
 * error.log in the settings folder, serializing writers with a lock and swallowing every failure.
 */
using System;
using System.IO;

namespace ShogiGUI
{
    /// <summary>
    /// 表示言語 (値は言語選択コンボのインデックス)
    /// </summary>
    public enum Language
    {
        /// <summary>
        /// None and NotSet are both 0 and mean the same unset state, which makes Japanese 1,
        /// English 2, German 3 and Spanish 4.
        /// </summary>
        None = 0,
        NotSet = 0,
        Japanese,
        English,
        German,
        Spanish,
    }

    /// <summary>
    /// フォントの種類
    /// </summary>
    public enum FontNo
    {
        Menu,
        MainForm,
        Header,
        Notation,
        EvalGraph,
        Dialog,
        Window,
        CommentWindow,
        Coord,
    }

    /// <summary>
    /// 効果音
    /// </summary>
    public enum SeNo
    {
        KOMA,
        COUTDOWN_1,
        COUTDOWN_2,
        COUNTDOWN_START,
        RESULT,
    }

    /// <summary>
    /// 駒アニメーションの速さ
    /// </summary>
    public enum AnimaSpeed
    {
        Fast,
        Normal,
        Slow,
    }

    /// <summary>
    /// しおりウィンドウのイベント
    /// </summary>
    public enum MarkerEventId
    {
        ChangeText,
        Jump,
    }

    /// <summary>
    /// オプション画面から読み込ませるリソースの種類
    /// </summary>
    public enum LoadResourceType
    {
        PIECE,
        BOARD,
        STAND,
        KOMAOTO,
        LAST_PIECE_BACK_COLOR,
        BG,
        BG_LAYOUT,
        RULE_LINE_COLOR,
        COORD_FONT,
        COORD_COLOR,
    }

    /// <summary>
    /// 棋譜読み込み後に表示する局面
    /// </summary>
    public enum LoadNotationAfterPosition
    {
        First,
        Last,
        Break,
    }

    /// <summary>
    /// 検索対象
    /// </summary>
    public enum SearchMode
    {
        KifuSearch,
        BookSearch,
    }

    /// <summary>
    /// フォント変更通知 (使わないフォントは FontName が空)
    /// </summary>
    public class ChangeFontEventArgs : EventArgs
    {
        public FontNo No { get; }
        public string FontName { get; }

        public ChangeFontEventArgs(FontNo no, bool use, string fontName)
        {
            No = no;
            // When use is false the name becomes empty, so receivers test FontName for empty
            // rather than reading a flag.
            FontName = use ? fontName : string.Empty;
        }
    }

    /// <summary>
    /// リソース読み込み通知 (Value はファイル名、色、ImageLayout、Font のいずれか)
    /// </summary>
    public class LoadResourceEventArgs : EventArgs
    {
        public LoadResourceType ResourceType { get; }
        public object Value { get; }
        /// <summary>
        /// Null whenever Value is not a string, for example when it holds a color.
        /// </summary>
        public string Filename => Value as string;

        public LoadResourceEventArgs(LoadResourceType type, object value)
        {
            ResourceType = type;
            Value = value;
        }
    }

    /// <summary>
    /// デバッグ用のログ
    /// </summary>
    public static class AppDebug
    {
        /// <summary>
        /// One static instance, so the lock in Error covers every caller that logs through
        /// AppDebug.Log.
        /// </summary>
        public static readonly ErrorLog Log = new ErrorLog();
    }

    /// <summary>
    /// 設定フォルダの error.log に追記するログ
    /// </summary>
    public class ErrorLog
    {
        public void Error(string message)
        {
            // Serializes appends from different threads so that lines do not interleave within the
            // file.
            lock (this)
            {
                // Any I/O failure is dropped by the empty catch, so Error never throws to its
                // caller.
                try
                {
                    // Creates the folder if it is missing, so the first append does not fail. It
                    // does nothing if the folder already exists.
                    Directory.CreateDirectory(Settings.GetSettingsFolder());
                    // Each entry is one line, prefixed with the local time in yyyy/MM/dd HH:mm:ss
                    // format.
                    File.AppendAllText(Path.Combine(Settings.GetSettingsFolder(), "error.log"),
                        DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss ") + message + Environment.NewLine);
                }
                catch
                {
                }
            }
        }
    }
}
