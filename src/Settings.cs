/*
 * Keeps the settings sections as mutable static fields shared by the whole program, and moves them
 * to and from one XML file in SettingsFolder. Load replaces all sections at once from a
 * deserialized SettingsFile and falls back to a default SettingsFile on any failure. It also
 * replaces any column-width array whose length differs from the default. Save packs the current
 * sections into a SettingsFile and overwrites the file. LayoutReset changes only the window and
 * column layout fields of the current AppSettings, in place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace ShogiGUI
{
    /// <summary>
    /// 設定の保持と保存・読み込み
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// 設定フォルダ (末尾に区切り文字なし)。テストでは差し替える
        /// </summary>
        public static string SettingsFolder = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ShogiGUI");

        private const string FileName = "settings.xml";

        /// <summary>
        /// These hold defaults until Load runs. Load assigns new instances, so code that kept a
        /// reference to an earlier instance keeps seeing the earlier values.
        /// </summary>
        public static AppSettings AppSettings = new AppSettings();
        public static GameSettings GameSettings = new GameSettings();
        public static List<EngineInfo> EngineList = new List<EngineInfo>();
        public static List<BookInfo> BookList = new List<BookInfo>();
        public static ConsiderSettings ConsiderSettings = new ConsiderSettings();
        public static AnalyzerSettings AnalyzerSettings = new AnalyzerSettings();
        public static KibitzerSettings KibitzerSettings = new KibitzerSettings();
        public static CheckmateSettings CheckmateSettings = new CheckmateSettings();
        public static HintSettings HintSettings = new HintSettings();

        public static string GetSettingsFolder()
        {
            return SettingsFolder;
        }

        /// <summary>
        /// 設定を読み込む。ファイルがないか読めなければ既定値
        /// </summary>
        public static void Load()
        {
            SettingsFile file;
            // Any exception while opening or deserializing falls back to an all-default
            // SettingsFile without reporting anything. This includes a missing file or folder on
            // first run.
            try
            {
                using (var stream = File.OpenRead(Path.Combine(SettingsFolder, FileName)))
                {
                    file = (SettingsFile)new XmlSerializer(typeof(SettingsFile)).Deserialize(stream);
                }
            }
            catch
            {
                file = new SettingsFile();
            }
            // def supplies the expected length of each width array. For example, a stored 4-entry
            // array is replaced by the default when the default has 5 entries.
            AppSettings app = file.AppSettings, def = new AppSettings();
            app.ThinkInfoColumnWidth = FixLength(app.ThinkInfoColumnWidth, def.ThinkInfoColumnWidth);
            app.KibitzerFromCloumnWidth = FixLength(app.KibitzerFromCloumnWidth, def.KibitzerFromCloumnWidth);
            app.AnalyzeListFormColumnWidth = FixLength(app.AnalyzeListFormColumnWidth, def.AnalyzeListFormColumnWidth);
            app.BookEvalFormColumnWidth = FixLength(app.BookEvalFormColumnWidth, def.BookEvalFormColumnWidth);
            app.BookStateColumnWidth = FixLength(app.BookStateColumnWidth, def.BookStateColumnWidth);
            app.BookEvalColumnWidth = FixLength(app.BookEvalColumnWidth, def.BookEvalColumnWidth);
            AppSettings = app;
            // The other sections are used exactly as read. Only the width arrays above are
            // checked.
            GameSettings = file.GameSettings;
            EngineList = file.EngineList;
            BookList = file.BookList;
            ConsiderSettings = file.ConsiderSettings;
            AnalyzerSettings = file.AnalyzerSettings;
            KibitzerSettings = file.KibitzerSettings;
            CheckmateSettings = file.CheckmateSettings;
            HintSettings = file.HintSettings;
        }

        /// <summary>
        /// 設定を保存する (フォルダがなければ作る)
        /// </summary>
        public static void Save()
        {
            // Save serializes the objects the static fields point to now, so edits made to them
            // since Load are written.
            var file = new SettingsFile
            {
                AppSettings = AppSettings,
                GameSettings = GameSettings,
                EngineList = EngineList,
                BookList = BookList,
                ConsiderSettings = ConsiderSettings,
                AnalyzerSettings = AnalyzerSettings,
                KibitzerSettings = KibitzerSettings,
                CheckmateSettings = CheckmateSettings,
                HintSettings = HintSettings,
            };
            // CreateDirectory does nothing when the folder already exists, so this is needed only
            // on the first save.
            Directory.CreateDirectory(SettingsFolder);
            // File.Create truncates any existing settings file before writing. Exceptions are not
            // caught here, unlike in Load, and reach the caller.
            using (var stream = File.Create(Path.Combine(SettingsFolder, FileName)))
            {
                new XmlSerializer(typeof(SettingsFile)).Serialize(stream, file);
            }
        }

        /// <summary>
        /// ウィンドウの位置・大きさ・分割位置・列の幅を既定値に戻す
        /// </summary>
        public static void LayoutReset()
        {
            // Resets the live AppSettings object in place, so no reassignment is needed and its
            // other settings keep their values.
            AppSettings app = AppSettings, def = new AppSettings();
            app.X = def.X;
            app.Y = def.Y;
            app.Width = def.Width;
            app.Height = def.Height;
            app.Maximized = def.Maximized;
            app.SplitterDistance = def.SplitterDistance;
            app.UpSplitterDistance = def.UpSplitterDistance;
            app.JointBoardFormWidth = def.JointBoardFormWidth;
            app.JointBoardFormHeight = def.JointBoardFormHeight;
            app.ThinkInfoColumnWidth = def.ThinkInfoColumnWidth;
            app.KibitzerFromCloumnWidth = def.KibitzerFromCloumnWidth;
            app.AnalyzeListFormColumnWidth = def.AnalyzeListFormColumnWidth;
            app.BookEvalFormColumnWidth = def.BookEvalFormColumnWidth;
        }

        /// <summary>
        /// Returns value only when it is non-null and has exactly def.Length entries. For example,
        /// null or a 4-entry array against a 5-entry default yields def, the array from the fresh
        /// AppSettings.
        /// </summary>
        private static int[] FixLength(int[] value, int[] def)
        {
            return value != null && value.Length == def.Length ? value : def;
        }
    }

    /// <summary>
    /// 設定ファイルの中身
    /// </summary>
    public class SettingsFile
    {
        /// <summary>
        /// Initialized to defaults, so XmlSerializer leaves a section at its default when its
        /// element is absent from the file.
        /// </summary>
        public AppSettings AppSettings = new AppSettings();
        public GameSettings GameSettings = new GameSettings();
        public List<EngineInfo> EngineList = new List<EngineInfo>();
        public List<BookInfo> BookList = new List<BookInfo>();
        public ConsiderSettings ConsiderSettings = new ConsiderSettings();
        public AnalyzerSettings AnalyzerSettings = new AnalyzerSettings();
        public KibitzerSettings KibitzerSettings = new KibitzerSettings();
        public CheckmateSettings CheckmateSettings = new CheckmateSettings();
        public HintSettings HintSettings = new HintSettings();
    }
}
