/*
 * Shows the application's screens and dialogs in a WinForms message loop and drives their controls
 * by name to check showing, board drawing and the settings each dialog stores. The constructor
 * swaps the static Settings for fresh objects pointing at a temporary folder, and Dispose puts the
 * originals back, so tests can change settings freely. Exceptions raised on the UI thread are
 * gathered through Application.ThreadException, and tests assert that none arrived. Shown and
 * PressOkIn let a test read controls after pending messages run and answer a modal dialog from a
 * timer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ShogiGUI.DockTheme;
using ShogiLib;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace ShogiGUI.Tests
{
    /// <summary>
    /// 既存の画面 (盤、棋譜、グラフ、定跡、思考情報、各ダイアログ) の表示と、オプション・対局開始・言語・定跡マージの各ダイアログ
    /// </summary>
    public class FormsTests : IDisposable
    {
        /// <summary>
        /// A GUID-named folder under the temp path, removed with all its contents in Dispose.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "ShogiGUI.Tests." + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initializers run before the constructor body, so these capture the settings in
        /// force before they are replaced.
        /// </summary>
        private readonly string savedFolder = Settings.SettingsFolder;
        private readonly AppSettings savedApp = Settings.AppSettings;
        private readonly GameSettings savedGame = Settings.GameSettings;
        private readonly List<EngineInfo> savedEngines = Settings.EngineList;
        private readonly List<Exception> errors = new List<Exception>();

        public FormsTests()
        {
            Settings.SettingsFolder = folder;
            Settings.AppSettings = new AppSettings { ResultSe = false };
            Settings.GameSettings = new GameSettings();
            Settings.EngineList = new List<EngineInfo>();
            Directory.CreateDirectory(folder);
            // Collects exceptions that reach the WinForms thread exception handler; it is unhooked
            // in Dispose so it does not outlive the test.
            Application.ThreadException += OnError;
        }

        public void Dispose()
        {
            Application.ThreadException -= OnError;
            Settings.SettingsFolder = savedFolder;
            Settings.AppSettings = savedApp;
            Settings.GameSettings = savedGame;
            Settings.EngineList = savedEngines;
            // The recursive delete also removes the record files the book merge test writes here.
            Directory.Delete(folder, true);
        }

        private void OnError(object sender, ThreadExceptionEventArgs e)
        {
            errors.Add(e.Exception);
        }

        private static SNotation Record(string moves)
        {
            var n = new SNotation();
            // Wraps the given numbered move lines in an even-game header and column heading, so
            // callers pass only moves.
            new Kifu(false).FromString(n, "手合割：平手\n手数----指手---------消費時間--\n" + moves + "\n");
            return n;
        }

        private static T Find<T>(Control form, string name) where T : Control
        {
            // Searches child controls recursively and takes the first match; a missing name throws
            // IndexOutOfRangeException from the empty array.
            return (T)form.Controls.Find(name, true)[0];
        }

        private static T Shown<T>(T form) where T : Form
        {
            form.Show();
            // DoEvents runs pending messages such as painting before the caller reads controls.
            Application.DoEvents();
            return form;
        }

        /// <summary>次に開くモーダルの T でOKを押す</summary>
        private static System.Windows.Forms.Timer PressOkIn<T>() where T : Form
        {
            // Ticks on the UI thread every 100 ms even while a modal loop runs. It looks for an
            // open modal T, stops itself before clicking okButton so it clicks once, and is
            // disposed by the caller's using.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Modal);
                if (dialog != null)
                {
                    timer.Stop();
                    Find<Button>(dialog, "okButton").PerformClick();
                }
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// One theory case per type, each built with its parameterless constructor.
        /// </summary>
        public static IEnumerable<object[]> Screens()
        {
            return new[]
            {
                typeof(ShogiBan), typeof(NotationListView), typeof(EvalGraphControl), typeof(BookControl), typeof(ThinkingInformationControl),
                typeof(ConsiderInfoControl), typeof(TreeDiagramControl), typeof(FurigomaControl), typeof(TimePickerControl), typeof(ListViewNumericUpDown),
                typeof(MyMessageBox), typeof(VersionFrom), typeof(OptionForm), typeof(LanguageDialog), typeof(GameStartForm), typeof(ConsiderStartForm),
                typeof(CheckMateSetupForm), typeof(BookLoadForm), typeof(BookNewForm), typeof(PlayResultForm), typeof(RepeatPlayResultForm), typeof(JointBoardForm),
                typeof(InfoFormBase), typeof(BookEvalForm), typeof(ThinkingInfoForm), typeof(TreeDiagramForm), typeof(KibitzerForm), typeof(AnalyzeListForm),
            }.Select(t => new object[] { t });
        }

        [Theory]
        [MemberData(nameof(Screens))]
        public void ScreenIsBuiltFromItsLayoutAndShown(Type type)
        {
            // 主画面が先に行うこと: 盤の座標文字の設定、ドッキングウィンドウへの Game の設定、エンジンがあるときだけ開くダイアログ
            ShogiBanResource.CoordFontName = Settings.AppSettings.CoordFont;
            ShogiBanResource.CoordFontSize = Settings.AppSettings.CoordFontSize;
            var screen = (Control)Activator.CreateInstance(type);
            var game = new Game();
            // Game is set whether it is a field or a property. For types with neither, GetField
            // and GetProperty return null and ?. skips the call.
            type.GetField("Game")?.SetValue(screen, game);
            type.GetProperty("Game")?.SetValue(screen, game);
            if (screen is ConsiderStartForm || screen is CheckMateSetupForm)
            {
                // These two forms get one engine entry in the fresh list from the constructor.
                Settings.EngineList.Add(new EngineInfo { Name = "E1" });
            }
            if (screen is GameStartForm start)
            {
                start.BlackName = start.WhiteName = string.Empty;
            }
            else if (screen is PlayResultForm result)
            {
                // The result dialog gets a one-move record ending in resignation.
                result.Notation = Record("1 ７六歩(77)\n2 投了");
                result.Result = MoveType.ResultFlag;
            }
            else if (screen is RepeatPlayResultForm repeat)
            {
                repeat.RepeatPlay = new RepeatPlay();
            }
            var host = new Form { ClientSize = new Size(800, 600) };
            // Docking content is shown as a document in a DockPanel on the host, other forms on
            // their own, and plain controls inside the host.
            if (screen is DockContent content)
            {
                var panel = new DockPanel { Dock = DockStyle.Fill, Theme = new PlainTheme() };
                host.Controls.Add(panel);
                host.Show();
                content.Show(panel, DockState.Document);
            }
            else if (screen is Form form)
            {
                form.Show();
            }
            else
            {
                host.Controls.Add(screen);
                host.Show();
            }
            // Layout and painting run here, so errors from them reach the handler before the
            // checks.
            Application.DoEvents();
            try
            {
                Assert.True(screen.Visible);
                Assert.Empty(errors);
            }
            finally
            {
                // Disposed in finally so windows do not stay open into later tests when an
                // assertion fails.
                screen.Dispose();
                host.Dispose();
                game.Dispose();
            }
        }

        [Fact]
        public void BoardDrawsThePositionOfTheRecordAndNothingWithoutOne()
        {
            // The record ends with the bishop promoting on 2b, so 2b, 8h and 7f are the squares
            // whose looks change.
            SNotation notation = Record("1 ７六歩(77)\n2 ３四歩(33)\n3 ２二角成(88)");
            notation.Last();
            // Pure red makes the last-move highlight detectable by comparing red against green.
            var ban = new ShogiBan { Dock = DockStyle.Fill, LastPieceBackColor = Color.FromArgb(255, 255, 0, 0) };
            using (var host = new Form { ClientSize = new Size(600, 500) })
            {
                host.Controls.Add(ban);
                ban.BeginUpdate();
                Shown(host);
                ban.Notation = notation;
                ban.EndUpdate();
                // GetSquqreRect is private and is reached by reflection to get each square's pixel
                // rectangle.
                MethodInfo rect = typeof(ShogiBan).GetMethod("GetSquqreRect", BindingFlags.NonPublic | BindingFlags.Instance);
                Func<string, Color[]> square = sq =>
                {
                    // "7f" becomes file 7 and rank 6, counting the letter from 'a' as 1.
                    var r = (Rectangle)rect.Invoke(ban, new object[] { Square.Make(Square.ToFile(sq[0] - '0'), Square.ToRank(sq[1] - 'a' + 1)) });
                    // Each call redraws the whole board into a new bitmap. It shrinks the
                    // rectangle by 2 pixels on every side to leave out its edges, then returns the
                    // pixels row by row.
                    using (var bmp = new Bitmap(ban.Width, ban.Height))
                    {
                        ban.DrawToBitmap(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
                        r.Inflate(-2, -2);
                        return Enumerable.Range(0, r.Width * r.Height).Select(i => bmp.GetPixel(r.X + i % r.Width, r.Y + i / r.Width)).ToArray();
                    }
                };
                // The middle pixel stands for the square's content.
                Func<string, Color> center = sq => square(sq)[square(sq).Length / 2];
                Func<string, bool> marked = sq => square(sq).Any(c => c.R > c.G + 60);   // 最終手の強調 (赤)
                // 5e is untouched by the three moves, so its center is the empty-square colour.
                Color empty = center("5e");

                Assert.True(center("2b") != empty && marked("2b"));      // 最終手の移動先: 馬
                // The source square is empty but highlighted, so even its center is red.
                Assert.True(marked("8h") && center("8h").R > center("8h").G + 60);   // 移動元: 空で強調
                Assert.NotEqual(empty, center("7f"));                   // 進めた歩
                Assert.Equal(empty, center("7g"));                      // 歩の元の升は空
                Assert.False(marked("5e") || marked("7f"));

                ban.Notation = null;                                    // 局面なし: 駒も強調も描かない
                // With no record, every square checked must look like the empty 5e, including 1a,
                // which normally holds a lance.
                Assert.All(new[] { "2b", "8h", "7f", "1a" }, sq => Assert.False(center(sq) != empty || marked(sq)));
                Assert.Empty(errors);
            }
        }

        [Fact]
        public void BoardAndStandsArePaintedWholeAtTheLargestSize()
        {
            // At 1600x1400 the board and both piece stands must each be taller than 900 pixels.
            var ban = new ShogiBan { Dock = DockStyle.Fill };
            using (var host = new Form { ClientSize = new Size(1600, 1400) })
            {
                host.Controls.Add(ban);
                Shown(host);
                ban.Notation = Record("1 ７六歩(77)");
                using (var bmp = new Bitmap(ban.Width, ban.Height))
                {
                    ban.DrawToBitmap(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
                    foreach (string area in new[] { "banRect", "okuKomadai", "temaeKomadai" })
                    {
                        // Private rectangle fields are read by reflection, and the field name is
                        // passed as the assertion message.
                        var r = (Rectangle)typeof(ShogiBan).GetField(area, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ban);
                        Assert.True(r.Height > 900, area);
                        // The pixel 2 in from the top-left must match the one 2 up from the
                        // bottom, so the area is painted down to its last rows.
                        Assert.Equal(bmp.GetPixel(r.X + 2, r.Y + 2), bmp.GetPixel(r.X + 2, r.Bottom - 2));
                    }
                }
                Assert.Empty(errors);
            }
        }

        [Fact]
        public void OptionsShowAndStoreTheirSettings()
        {
            // The form reads this same AppSettings object, so the values set here show in its
            // controls and its changes are checked on app afterwards.
            AppSettings app = Settings.AppSettings;
            app.Language = Language.English;
            app.AnimaSpeed = AnimaSpeed.Slow;
            app.AutoUpdateTimeSec = 180;
            app.AfterPosition = LoadNotationAfterPosition.Last;
            app.BgImageLyout = ImageLayout.Center;
            using (var form = Shown(new OptionForm()))
            {
                // English, Slow, 180 seconds and Center each show as index 2 in their combo.
                Assert.Equal(2, Find<ComboBox>(form, "languageCombo").SelectedIndex);
                Assert.Equal(2, Find<ComboBox>(form, "komaAnimaSpeedComboBox").SelectedIndex);
                Assert.Equal(2, Find<ComboBox>(form, "autoUpdateComboBox").SelectedIndex);
                Assert.Equal(2, Find<ComboBox>(form, "bgImageLayout").SelectedIndex);
                Assert.True(Find<RadioButton>(form, "lastRb").Checked);

                // As the checks after OK show, index 3 is German, moveStyle 2 is English,
                // rankStyle 1 is ArabicNumerals, speed 0 is Fast, autoUpdate 1 is 60 seconds and
                // layout 3 is Zoom.
                Find<ComboBox>(form, "languageCombo").SelectedIndex = 3;
                Find<ComboBox>(form, "moveStyleCombo").SelectedIndex = 2;
                Find<ComboBox>(form, "rankStyleComboBox").SelectedIndex = 1;
                Find<ComboBox>(form, "komaAnimaSpeedComboBox").SelectedIndex = 0;
                Find<ComboBox>(form, "autoUpdateComboBox").SelectedIndex = 1;
                Find<ComboBox>(form, "bgImageLayout").SelectedIndex = 3;
                Find<RadioButton>(form, "breakRb").Checked = true;
                Find<CheckBox>(form, "komaotoCheckBox").Checked = !app.KomaOto;
                Find<NumericUpDown>(form, "playIntervalUpDown").Value = 1500;
                Find<TextBox>(form, "useNameTextBox").Text = "名人";
                Find<Button>(form, "okButton").PerformClick();
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
            Assert.Equal(Language.German, app.Language);
            Assert.Equal(MoveStyle.English, app.MoveStyle);
            Assert.Equal(RankStyle.ArabicNumerals, app.RankStyle);
            Assert.Equal(AnimaSpeed.Fast, app.AnimaSpeed);
            Assert.Equal(60, app.AutoUpdateTimeSec);
            Assert.Equal(ImageLayout.Zoom, app.BgImageLyout);
            Assert.Equal(LoadNotationAfterPosition.Break, app.AfterPosition);
            // KomaOto was flipped from its value in the fresh AppSettings, so it must now differ
            // from the default.
            Assert.NotEqual(new AppSettings().KomaOto, app.KomaOto);
            Assert.Equal(1500, app.PlayInterval);
            Assert.Equal("名人", app.UserName);
            Assert.Empty(errors);
        }

        /// <summary>
        /// okButton starts a game with black time 5 and HIKY, while setButton with OnlySetup stores
        /// 0 and KA.
        /// </summary>
        [Theory]
        [InlineData("okButton", 5, Handicap.HIKY)]
        [InlineData("setButton", 0, Handicap.KA)]
        public void GameStartStoresPlayersTimesAndHandicap(string button, int blackTime, Handicap handicap)
        {
            // The black and white combos list You, E1 and E2, so index 2 picks E2.
            Settings.EngineList.AddRange(new[] { new EngineInfo { Name = "E1" }, new EngineInfo { Name = "E2" } });
            using (var form = Shown(new GameStartForm { BlackName = string.Empty, WhiteName = string.Empty, OnlySetup = button == "setButton" }))
            {
                Assert.Equal(new[] { Properties.Resources.You_Text, "E1", "E2" }, Find<ComboBox>(form, "blackCombo").Items.Cast<string>());
                // One handicap entry for each value from 0 to H10.
                Assert.Equal((int)Handicap.H10 + 1, Find<ComboBox>(form, "handicapCombo").Items.Count);
                Find<ComboBox>(form, "whiteCombo").SelectedIndex = 2;
                Find<ComboBox>(form, "handicapCombo").SelectedIndex = (int)handicap;
                Find<CheckBox>(form, "whiteTimeCheckBox").Checked = true;
                Find<TimePickerControl>(form, "blackTimePicker").Value = blackTime;
                Find<TimePickerControl>(form, "whiteTimePicker").Value = 135;
                Find<NumericUpDown>(form, "blackByoyomiEdit").Value = 30;
                Find<NumericUpDown>(form, "whiteByoyomiEdit").Value = 10;
                var name = Find<TextBox>(form, "blackNameTextBox");
                name.Text = "先手さん";
                // Setting Text from code clears Modified, so it is set afterwards to look like
                // user input.
                name.Modified = true;
                Find<Button>(form, button).PerformClick();

                // BlackNo 0 is the You entry; the black name comes from the text box and the white
                // name from the chosen engine.
                GameStartParam param = form.GetGameStartParam();
                Assert.Equal(new object[] { 0, 2, "先手さん", "E2", blackTime, 30, 135, 10, handicap },
                    new object[] { param.BlackNo, param.WhiteNo, form.BlackName, form.WhiteName, param.BlackTime, param.BlackByoyomi, param.WhiteTime, param.WhiteByoyomi, param.Handicap });
            }
            GameSettings game = Settings.GameSettings;
            // The same values must be stored in GameSettings, with UseWhiteTime true from the
            // checked box.
            Assert.Equal(new object[] { 0, "先手さん", 2, "E2", blackTime, 30, 135, 10, true, handicap },
                new object[] { game.PlayerBlack.PlayerNo, game.PlayerBlack.Name, game.PlayerWhite.PlayerNo, game.PlayerWhite.Player,
                    game.PlayerBlack.Time, game.PlayerBlack.Byoyomi, game.PlayerWhite.Time, game.PlayerWhite.Byoyomi, game.UseWhiteTime, game.Handicap });

            // A second form must load the stored values back into its controls.
            using (var form = Shown(new GameStartForm { BlackName = string.Empty, WhiteName = string.Empty }))
            {
                Assert.Equal(2, Find<ComboBox>(form, "whiteCombo").SelectedIndex);
                Assert.Equal((int)handicap, Find<ComboBox>(form, "handicapCombo").SelectedIndex);
                Assert.Equal(135, Find<TimePickerControl>(form, "whiteTimePicker").Value);
                Assert.Equal("先手さん", Find<TextBox>(form, "blackNameTextBox").Text);
            }
            Assert.Empty(errors);
        }

        /// <summary>
        /// button1 is the OK button here and must store Spanish (index 4) with Traditional (index
        /// 1). cancelButton must leave English and the default Kif style.
        /// </summary>
        [Theory]
        [InlineData("button1", Language.Spanish, MoveStyle.Traditional)]
        [InlineData("cancelButton", Language.English, MoveStyle.Kif)]
        public void LanguageDialogStoresLanguageAndNotationStyleOnOkOnly(string button, Language language, MoveStyle style)
        {
            Settings.AppSettings.Language = Language.English;
            using (var form = Shown(new LanguageDialog()))
            {
                Assert.Equal(2, Find<ComboBox>(form, "languageCombo").SelectedIndex);
                Find<ComboBox>(form, "languageCombo").SelectedIndex = 4;
                Find<ComboBox>(form, "moveStyleComboBox").SelectedIndex = 1;
                Find<Button>(form, button).PerformClick();
                // Either button closes the form.
                Assert.False(form.Visible);
            }
            Assert.Equal(language, Settings.AppSettings.Language);
            Assert.Equal(style, Settings.AppSettings.MoveStyle);
        }

        [Fact]
        public void BookMergeAddsTheRecordFilesToTheBook()
        {
            // All three records open with ７六歩; two follow with ３四歩 and one with ８四歩, and only the
            // first has a third move.
            string[] records = { "1 ７六歩(77)\n2 ３四歩(33)\n3 ２六歩(27)", "1 ７六歩(77)\n2 ８四歩(83)", "1 ７六歩(77)\n2 ３四歩(33)" };
            string[] files = records.Select((r, i) => Path.Combine(folder, i + ".kifu")).ToArray();
            for (int i = 0; i < files.Length; i++)
            {
                File.WriteAllText(files[i], "手合割：平手\n手数----指手---------消費時間--\n" + records[i] + "\n");
            }
            var book = new SBook();
            // The timer answers the MyMessageBox the merge opens modally, so the OK click returns.
            using (var form = Shown(new BookLoadForm { Book = book, Files = files }))
            using (PressOkIn<MyMessageBox>())
            {
                Assert.Equal("3", Find<TextBox>(form, "numberOfFilesTextBox").Text);
                // These two values must end up as BookAddNum and BookGameNum.
                Find<NumericUpDown>(form, "numberNumericUpDown").Value = 2;
                Find<NumericUpDown>(form, "minimalGamesNumericUpDown").Value = 2;
                Find<Button>(form, "okButton").PerformClick();
                Assert.Same(book, form.Book);
            }
            Assert.Equal(2, Settings.AppSettings.BookAddNum);
            Assert.Equal(2, Settings.AppSettings.BookGameNum);

            // 3局とも ▲７六歩、2局が △３四歩 (1局だけの △８四歩 と 3手目以降は入らない)
            SBookState start = book.GetBookState(new SPosition());
            Assert.Equal(3, start.Games);
            SBookMove first = Assert.Single(start.Moves);
            // A move played in all three games carries weight 300.
            Assert.Equal(300, first.Weight);
            SBookMove second = Assert.Single(first.NextState.Moves);
            Assert.Equal(Square.Make(Square.ToFile(3), Square.ToRank(4)), second.To);
            Assert.Equal(2, second.NextState.Games);
            Assert.Empty(second.NextState.Moves);
            // Three states in all: the start, after ７六歩, and after ３四歩.
            Assert.Equal(3, book.BookStates.Count);
            Assert.Empty(errors);
        }
    }
}
