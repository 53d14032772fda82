/*
 * Drives WinForms dialogs without user input. Each test shows a form non-modally, finds controls
 * by name, sets their values and clicks buttons, then checks what reached the global Settings or
 * the objects handed in. The constructor points Settings at a fresh temp folder with new
 * AppSettings and an empty book list, and Dispose restores the saved values, so tests sharing the
 * static Settings do not see each other's changes. OnDialog answers nested modal dialogs that a
 * button click opens.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ShogiGUI.Book;
using ShogiGUI.Dialogs;
using ShogiLib;
using Xunit;

namespace ShogiGUI.Tests
{
    /// <summary>
    /// 検索、Web取り込み、ユーザー名、しおり、定跡の登録・情報のダイアログ
    /// </summary>
    public class RecordAndBookDialogTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "ShogiGUI.Tests." + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// These initialisers run before the constructor body replaces Settings, so they capture
        /// the values to restore.
        /// </summary>
        private readonly string savedFolder = Settings.SettingsFolder;
        private readonly AppSettings savedApp = Settings.AppSettings;
        private readonly List<BookInfo> savedBooks = Settings.BookList;

        public RecordAndBookDialogTests()
        {
            Settings.SettingsFolder = folder;
            Settings.AppSettings = new AppSettings();
            Settings.BookList = new List<BookInfo>();
        }

        public void Dispose()
        {
            Settings.SettingsFolder = savedFolder;
            Settings.AppSettings = savedApp;
            Settings.BookList = savedBooks;
        }

        private static T C<T>(Form form, string name) where T : Control
        {
            // Searches nested containers by control name; a missing name yields an empty array and
            // indexing it throws.
            return (T)form.Controls.Find(name, true)[0];
        }

        private static void Click(Form form, string name)
        {
            C<Button>(form, name).PerformClick();
        }

        /// <summary>
        /// 次に開くモーダルダイアログ T を edit で操作する (OK などのボタンを押して閉じること)
        /// </summary>
        private static void OnDialog<T>(Action<T> edit) where T : Form
        {
            // A Windows Forms timer ticks on the UI thread's message loop. The modal loop of the
            // dialog keeps it ticking, so it must be started before the click that opens the
            // dialog.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Only a visible form counts, so a form of type T that exists but is not yet shown
                // is ignored.
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form != null)
                {
                    // The timer is disposed on the first hit, so edit runs once. edit must close
                    // the dialog or the modal call never returns.
                    timer.Dispose();
                    edit(form);
                }
            };
            timer.Start();
        }

        [Theory]
        [InlineData(true, "bookRadioButton", "okButton", SearchMode.BookSearch, "角換わり")]
        [InlineData(true, "kifuRadioButton", "okButton", SearchMode.KifuSearch, "角換わり")]
        [InlineData(false, null, "okButton", SearchMode.KifuSearch, "角換わり")]
        [InlineData(true, "kifuRadioButton", "cancelButton", SearchMode.BookSearch, "前回")]
        public void SearchDialog_StoresTextAndModeOnOk(bool bookAvailable, string radio, string button, SearchMode mode, string text)
        {
            Settings.AppSettings.SearchText = "前回";
            Settings.AppSettings.SearchMode = SearchMode.BookSearch;
            using (var form = new SearchDialog(bookAvailable))
            {
                // Showing the form creates its controls and loads the current settings into them.
                form.Show();
                Assert.Equal("前回", C<TextBox>(form, "searchTextBox").Text);
                Assert.Equal(bookAvailable, C<RadioButton>(form, "bookRadioButton").Checked);
                Assert.Equal(bookAvailable, C<RadioButton>(form, "bookRadioButton").Enabled);
                C<TextBox>(form, "searchTextBox").Text = "角換わり";
                if (radio != null)
                {
                    C<RadioButton>(form, radio).Checked = true;
                }
                // OK stores the typed text and the chosen mode. With no book available the kifu
                // mode is used, and Cancel leaves "前回" and BookSearch in place.
                Click(form, button);
            }
            Assert.Equal(text, Settings.AppSettings.SearchText);
            Assert.Equal(mode, Settings.AppSettings.SearchMode);
        }

        [Theory]
        [InlineData("okButton", " user_1 ", "user_1")]
        [InlineData("cancelButton", "user_1", "")]
        public void NameInputForm_WritesWarsUserNameOnOk(string button, string typed, string stored)
        {
            using (var form = new NameInputForm())
            {
                form.Show();
                C<TextBox>(form, "nameTextBox").Text = typed;
                // OK stores the trimmed name. Cancel stores nothing, leaving the empty value of
                // the fresh AppSettings.
                Click(form, button);
            }
            Assert.Equal(stored, Settings.AppSettings.WarsUserName);
        }

        [Fact]
        public void WebImportAndMarkerEdit_HandBackTrimmedEntries()
        {
            using (var web = new WebImportForm { Uri = "old" })
            using (var marker = new MarkerEditForm { MarkerText = "old" })
            {
                C<TextBox>(web, "uriTextBox").Text = "  http://localhost/a.kif ";
                // The properties read the text boxes and hand back trimmed text; whitespace-only
                // marker text becomes null.
                Assert.Equal("http://localhost/a.kif", web.Uri);
                C<TextBox>(marker, "markerTextBox").Text = " 仕掛け ";
                Assert.Equal("仕掛け", marker.MarkerText);
                C<TextBox>(marker, "markerTextBox").Text = "  ";
                Assert.Null(marker.MarkerText);
            }
        }

        [Fact]
        public void MarkerForm_ListsMarkersOfAllBranches_JumpsAndRenames()
        {
            var notation = new SNotation();
            // A three-move main line and a variation from move 3; each "&" line sets a marker on
            // the move above it.
            new Kifu(false).FromString(notation,
                "手数----指手---------消費時間--\n   1 ７六歩(77)\n&角道\n   2 ３四歩(33)\n   3 ２六歩(27)\n&居飛車\n\n変化：3手\n   3 ６六歩(67)\n&振り飛車\n");
            notation.First();
            var events = new List<MarkerEventId>();
            using (var form = new MarkerForm())
            {
                form.MarkerEvent += (s, e) => events.Add(e.EventId);
                form.Notation = notation;
                form.Show();
                ListView list = C<ListView>(form, "listView1");
                // Markers from both branches are listed as move number (column 0) and marker text
                // (column 2).
                Assert.Equal(new[] { "1 角道", "3 居飛車", "3 振り飛車" },
                    list.Items.Cast<ListViewItem>().Select(i => i.SubItems[0].Text + " " + i.SubItems[2].Text));

                list.Items[2].Selected = true;
                // Jumping to the variation's marker makes that node current, so the current line
                // becomes the 3-move branch with 振り飛車.
                Click(form, "jumpButton");
                Assert.Equal("振り飛車", notation.MoveCurrent.Marker);
                Assert.Equal(3, notation.Count);

                OnDialog<MarkerEditForm>(f => { C<TextBox>(f, "markerTextBox").Text = "四間飛車"; Click(f, "okButton"); });
                Click(form, "renameButton");
                Assert.Equal("四間飛車", notation.MoveCurrent.Marker);
                Assert.Equal("四間飛車", list.Items[2].SubItems[2].Text);

                list.Items[0].Selected = true;
                OnDialog<MarkerEditForm>(f => { C<TextBox>(f, "markerTextBox").Text = ""; Click(f, "okButton"); });
                Click(form, "renameButton");
                Assert.Null(notation.MoveFirst.Children[0].Marker);
                // Clearing the text removes the marker from the node and its row from the list.
                Assert.Equal(2, list.Items.Count);
            }
            // Each action raises one event, in order: the jump and the two renames.
            Assert.Equal(new[] { MarkerEventId.Jump, MarkerEventId.ChangeText, MarkerEventId.ChangeText }, events.ToArray());
        }

        [Fact]
        public void BookManageForm_AddsEditsInPlaceDeletesAndSetsDefault()
        {
            var kept = new BookInfo { Name = "既存", Path = "a.sbk" };
            Settings.BookList.Add(kept);
            using (var form = new BookManageForm())
            {
                form.Show();
                ListBox list = C<ListBox>(form, "bookListBox");
                ComboBox def = C<ComboBox>(form, "defaultComboBox");
                // Index 0 stands for no default book, as the asserts after deletion show, so combo
                // indices are the book index plus one.
                Assert.Equal(0, def.SelectedIndex);

                OnDialog<BookSetupForm>(f =>
                {
                    C<TextBox>(f, "nameTextBox").Text = "新定跡";
                    C<TextBox>(f, "pathTextBox").Text = "b.sbk";
                    C<NumericUpDown>(f, "movesNumeric").Value = 24;
                    C<NumericUpDown>(f, "wpNumeric").Value = 55.5m;
                    C<NumericUpDown>(f, "weightNumeric").Value = 10;
                    Click(f, "okButton");
                });
                Click(form, "addButton");
                BookInfo added = Settings.BookList[1];
                // Values are scaled as stored: 55.5 becomes 5550 and weight 10 becomes 1000, while
                // the move count stays 24.
                Assert.Equal(new object[] { "新定跡", "b.sbk", 24, 5550, 1000 },
                    new object[] { added.Name, added.Path, added.Moves, added.MinimalWP, added.MinimalWeight });
                Assert.Equal(new object[] { "既存", "新定跡" }, list.Items.Cast<object>());

                // Index 2 is the second book, whose Id becomes DefaultBook.
                def.SelectedIndex = 2;
                C<CheckBox>(form, "autoLoadCheckBox").Checked = true;
                Assert.Equal(added.Id, Settings.AppSettings.DefaultBook);
                Assert.True(Settings.AppSettings.BookAutoLoad);

                list.SelectedIndex = 0;
                string shownPath = null;
                OnDialog<BookSetupForm>(f =>
                {
                    shownPath = C<TextBox>(f, "pathTextBox").Text;
                    C<TextBox>(f, "nameTextBox").Text = "改名";
                    C<NumericUpDown>(f, "gamesNumeric").Value = 3;
                    Click(f, "okButton");
                });
                // Editing fills the setup form from the selected book and updates that same
                // BookInfo object; the list text follows and the default stays on index 2.
                Click(form, "setButton");
                Assert.Equal("a.sbk", shownPath);
                Assert.Same(kept, Settings.BookList[0]);
                Assert.Equal("改名", kept.Name);
                Assert.Equal(3, kept.MinimalGames);
                Assert.Equal("改名", list.Items[0]);
                Assert.Equal(2, def.SelectedIndex);

                list.SelectedIndex = 1;
                // Deleting the default book resets DefaultBook to Guid.Empty and the combo to
                // index 0.
                Click(form, "deleteButton");
                Assert.Equal(new[] { kept }, Settings.BookList);
                Assert.Equal(Guid.Empty, Settings.AppSettings.DefaultBook);
                Assert.Equal(0, def.SelectedIndex);
            }
        }

        [Fact]
        public void BookInfoForm_ShowsFiguresOfTheBook()
        {
            var book = new SBook();
            var option = new SBookAddOption { Moves = 100 };
            foreach (string moves in new[] { "   1 ７六歩(77)\n   2 ３四歩(33)\n", "   1 ２六歩(27)\n   2 投了\n" })
            {
                var notation = new SNotation();
                new Kifu(false).FromString(notation, "手数----指手---------消費時間--\n" + moves);
                // Two games: 7g7f 3c3d, and 2g2f followed by White resigning on move 2.
                book.Add(notation, option);
            }
            book.BookStates[1].Comment = "角道を開ける";
            using (var form = new BookInfoForm())
            {
                form.Book = book;
                // States: start plus one after each of the three moves = 4. There are 3 moves, no
                // evaluations, the one comment set above, 2 games, and 1 win for Black from the
                // resignation.
                Assert.Equal(new[] { "4", "3", "0", "1", "2", "1", "0" },
                    new[] { "statesLabel", "movesLabel", "evalsLabel", "commentsLabel", "gamesLabel", "blackWonLabel", "whiteWonLabel" }
                        .Select(n => C<Label>(form, n).Text));
            }
        }
    }
}
