/*
 * Checks, with xUnit, that the global static Settings survive a save and reload, that a layout
 * reset touches only window layout, and that resource strings switch with the chosen language and
 * fit the format arguments their callers pass. Each test instance points Settings at its own
 * temporary folder in the constructor. Dispose puts back the folder and every settings object
 * captured before the test, then deletes the folder, so no test leaks state into the next.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ShogiLib;
using Xunit;

namespace ShogiGUI.Tests
{
    /// <summary>
    /// Settings の保存・読み込み、レイアウトの初期化、リソースの言語切り替え
    /// </summary>
    public class SettingsTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own unique folder
        /// name.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "ShogiGUI.Tests." + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// These field initializers run before the constructor body, so they capture the state from
        /// before the folder is redirected.
        /// </summary>
        private readonly string savedFolder = Settings.SettingsFolder;
        private readonly AppSettings savedApp = Settings.AppSettings;
        private readonly GameSettings savedGame = Settings.GameSettings;
        private readonly List<EngineInfo> savedEngines = Settings.EngineList;
        private readonly List<BookInfo> savedBooks = Settings.BookList;
        private readonly ConsiderSettings savedConsider = Settings.ConsiderSettings;

        public SettingsTests()
        {
            Settings.SettingsFolder = folder;
        }

        public void Dispose()
        {
            Settings.SettingsFolder = savedFolder;
            Settings.AppSettings = savedApp;
            Settings.GameSettings = savedGame;
            Settings.EngineList = savedEngines;
            Settings.BookList = savedBooks;
            Settings.ConsiderSettings = savedConsider;
            // The check keeps Directory.Delete from throwing when nothing created the folder
            // during the test.
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void SavedSettingsLoadBackWithTheirValues()
        {
            // The folder is still empty, so the load is expected to give the defaults, as the
            // Width check against a fresh AppSettings confirms.
            Settings.Load();
            Assert.Equal(new AppSettings().Width, Settings.AppSettings.Width);
            var app = Settings.AppSettings;
            app.Width = 1234;
            app.Language = Language.English;
            // A raw enum value is cast here so the round trip is checked without relying on a
            // named member.
            app.MoveStyle = (MoveStyle)2;
            app.BgImageLyout = ImageLayout.Zoom;
            app.UserName = "先手名人";
            app.ThinkInfoColumnWidth[2] = 77;
            // An alpha of 128 checks that transparency survives as well as the RGB channels.
            app.LastPieceBackColor = Color.FromArgb(128, 10, 20, 30);
            app.SetRuleLineColor(Color.Red);
            app.SetCoordColor(Color.FromArgb(1, 2, 3));
            app.SetCoordFont(new Font(FontFamily.GenericSansSerif, 11f));
            Settings.GameSettings.PlayerWhite.Name = "後手";
            Settings.GameSettings.PlayerWhite.Time = 90;
            Settings.ConsiderSettings.Infinite = false;
            Settings.ConsiderSettings.Time = 42;
            var engine = new EngineInfo { Name = "stub", Path = "engine.exe" };
            // The options hold an int, a bool and a string, so the reload must keep each value's
            // type as well as its text.
            engine.SetOption("USI_Hash", 256);
            engine.SetOption("USI_Ponder", true);
            engine.SetOption("BookFile", "book.bin");
            Settings.EngineList.Add(engine);
            Settings.BookList.Add(new BookInfo { Name = "定跡", Path = "book.sbk" });
            Settings.Save();

            // Fresh objects replace every section, so the later assertions can pass only if Load
            // reads back what Save wrote.
            Settings.AppSettings = new AppSettings();
            Settings.GameSettings = new GameSettings();
            Settings.EngineList = new List<EngineInfo>();
            Settings.BookList = new List<BookInfo>();
            Settings.ConsiderSettings = new ConsiderSettings();
            Settings.Load();

            app = Settings.AppSettings;
            Assert.Equal(1234, app.Width);
            Assert.Equal(Language.English, app.Language);
            Assert.Equal((MoveStyle)2, app.MoveStyle);
            Assert.Equal(ImageLayout.Zoom, app.BgImageLyout);
            Assert.Equal("先手名人", app.UserName);
            Assert.Equal(77, app.ThinkInfoColumnWidth[2]);
            // Colors are compared with ToArgb because Color equality also compares names, and a
            // reloaded color would not match Color.Red.
            Assert.Equal(Color.FromArgb(128, 10, 20, 30).ToArgb(), app.LastPieceBackColor.ToArgb());
            Assert.Equal(Color.Red.ToArgb(), app.GetRuleLineColor().ToArgb());
            Assert.Equal(Color.FromArgb(1, 2, 3).ToArgb(), app.GeCoordColor().ToArgb());
            Assert.Equal(11f, app.CoordFontSize);
            Assert.Equal("後手", Settings.GameSettings.PlayerWhite.Name);
            Assert.Equal(90, Settings.GameSettings.PlayerWhite.Time);
            Assert.Equal(42, Settings.ConsiderSettings.GetTime());
            var loaded = Assert.Single(Settings.EngineList);
            Assert.Equal("engine.exe", loaded.Path);
            // Assert.Equal compares the boxed values here, so 256 matches only if the option comes
            // back as an int.
            Assert.Equal(256, loaded.GetOption("USI_Hash").Value);
            Assert.Equal(true, loaded.GetOption("USI_Ponder").Value);
            Assert.Equal("book.bin", loaded.GetOption("BookFile").Value);
            Assert.Equal("定跡", Assert.Single(Settings.BookList).Name);
        }

        [Fact]
        public void LayoutResetRestoresOnlyTheLayout()
        {
            var def = new AppSettings();
            // The test keeps this same instance in app, so LayoutReset must change the current
            // object in place rather than replace it.
            var app = Settings.AppSettings = new AppSettings();
            app.X = 5;
            app.Width = 10;
            app.Height = 20;
            app.Maximized = true;
            app.SplitterDistance = 1;
            app.UpSplitterDistance = 2;
            app.ThinkInfoColumnWidth[0] = 3;
            app.UserName = "keep";

            Settings.LayoutReset();

            Assert.Equal(def.X, app.X);
            Assert.Equal(def.Width, app.Width);
            Assert.Equal(def.Height, app.Height);
            Assert.False(app.Maximized);
            Assert.Equal(def.SplitterDistance, app.SplitterDistance);
            Assert.Equal(def.UpSplitterDistance, app.UpSplitterDistance);
            // The column widths are compared element by element, so the whole array must return to
            // its defaults.
            Assert.Equal(def.ThinkInfoColumnWidth, app.ThinkInfoColumnWidth);
            // UserName is not layout, so the reset must leave it alone.
            Assert.Equal("keep", app.UserName);
        }

        [Theory]
        [InlineData(Language.English, "Error")]
        [InlineData(Language.Japanese, "エラー")]
        public void StringResourceFollowsTheChosenLanguage(Language language, string expected)
        {
            try
            {
                Culture.Change(language);
                Assert.Equal(expected, Properties.Resources.Error_Text);
            }
            finally
            {
                // The finally block switches back to Language.None even when the assertion fails,
                // so later tests don't inherit the culture.
                Culture.Change(Language.None);
            }
        }

        [Theory]
        [InlineData(Language.Japanese)]
        [InlineData(Language.English)]
        public void FormatResourcesTakeTheArgumentsTheirCallersPass(Language language)
        {
            try
            {
                Culture.Change(language);
                // string.Format throws FormatException when a placeholder index goes past the
                // argument count, so each call below fails the test if a translation uses more
                // arguments than its caller passes.
                var args = new object[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
                string.Format(Properties.Resources.RepeatPlayResult2_Text, args);
                string.Format(Properties.Resources.RepeatPlayResult_Text, 1, 2, 3, 4, 5, 6);
                string.Format(Properties.Resources.Analysis_comment_Text, 1, 2, 3, 4, 5, 6);
                foreach (var text in new[] { Properties.Resources.ResultBlackWin_Text, Properties.Resources.ResultWhiteWin_Text,
                    Properties.Resources.ResultBlackWinFoul_Text, Properties.Resources.ResultWhiteWinFoul_Text })
                {
                    // Each result text must actually use placeholder {1}, or the player name would
                    // be missing from the message.
                    Assert.Contains("name", string.Format(text, 1, "name"));
                }
                string.Format(Properties.Resources.ResultRepetition_Text, 1);
                string.Format(Properties.Resources.ResultDraw_Text, 1);
                // Callers prepend their own {0}, so this resource may use no placeholder beyond
                // it.
                string.Format(" {0}" + Properties.Resources.NMovesInCheckMate_Text, 7);
                string.Format("{0}" + Properties.Resources.NumberOfMoves_Text, 7);
                // Called with no arguments, any placeholder in this text makes the call throw.
                string.Format(Properties.Resources.NoMate_Text);
                Assert.Equal(5, Properties.Resources.RankMaru_Text.Length);
            }
            finally
            {
                Culture.Change(Language.None);
            }
        }
    }
}
