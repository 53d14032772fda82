/*
 * Drives the main window end to end, mostly through reflection. The constructor sets up a
 * temporary folder with settings, a record file named after the host's command-line argument, and
 * an xdg-open script on PATH that logs what it is asked to open. Each test starts Form1 and works
 * it through menus, keys, mouse handlers and docking windows, reading private fields by name. A 50
 * ms WinForms timer answers dialogs from a queue of expectations, which must be queued before the
 * action that opens the dialog. Dispose undoes every environment change and fails the test if any
 * dialog went unanswered or an answer threw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ShogiGUI.Book;
using ShogiLib;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace ShogiGUI.Tests
{
    /// <summary>
    /// メインウィンドウ (Program.Main が作る Form1) のメニュー・ツールバー・盤・ドッキングウィンドウを通した仕事 (JOBS.md 1-31、7・10・17・18 は EngineJobTests。定跡のウィンドウも)
    /// </summary>
    public class MainWindowTests : IDisposable
    {
        /// <summary>
        /// Static is included so F and Call also reach static members. NonPublic is included so
        /// designer-made private controls and protected handlers such as OnMouseDown can be found.
        /// </summary>
        private const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        /// <summary>
        /// Main line of four moves, with a comment on move 1, an analysis line on move 2 (engine 0,
        /// eval 80, a two-move reading), a comment on move 3, and a variation at move 2. Several
        /// tests depend on this shape: two branches after move 1, an analysis row only at move 2,
        /// and MovesOf equal to Moves.
        /// </summary>
        private const string Record = "手合割：平手\n先手：先手太郎\n後手：後手花子\n手数----指手---------消費時間--\n1 ７六歩(77)\n*初手のコメント\n2 ３四歩(33)\n" +
            "**エンジン 0 Lesserkai\n**検討 0 候補1 深さ 10/15 ノード数 5000 評価値 80 読み筋 ▲２六歩(27) △８四歩(83)\n3 ２六歩(27)\n*三手目 検索語\n4 ８四歩(83)\n\n変化：2手\n2 ８四歩(83)\n";
        /// <summary>
        /// Moves is the main line in the format MovesOf produces. Three is the same line after the
        /// last move is taken back.
        /// </summary>
        private const string Moves = "７六歩(77) ３四歩(33) ２六歩(27) ８四歩(83)", Three = "７六歩(77) ３四歩(33) ２六歩(27)";

        /// <summary>テストホストのコマンドラインで ParseCommandline が棋譜として読む引数 (dotnet test では "false")</summary>
        private static readonly string CommandLineFile = Environment.GetCommandLineArgs().Skip(1).LastOrDefault(a => !a.StartsWith("-"));

        /// <summary>
        /// A GUID name gives each test instance its own folder, because xUnit builds a new instance
        /// for every test.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "ShogiGUI.MainWindowTests." + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// This is a field initializer, so the snapshot of every public static Settings field is
        /// taken before the constructor body changes SettingsFolder and calls Load. Dispose writes
        /// these values back.
        /// </summary>
        private readonly Dictionary<FieldInfo, object> savedSettings = typeof(Settings).GetFields(BindingFlags.Public | BindingFlags.Static).ToDictionary(f => f, f => f.GetValue(null));
        private readonly string savedDirectory = Environment.CurrentDirectory, savedPath = Environment.GetEnvironmentVariable("PATH");
        /// <summary>
        /// Ordered one-shot answers as (matches form, act on form) pairs. Answer uses the first
        /// pair that matches and removes it.
        /// </summary>
        private readonly List<Tuple<Func<Form, bool>, Action<Form>>> answers = new List<Tuple<Func<Form, bool>, Action<Form>>>();
        /// <summary>
        /// Collects exceptions thrown by answers and descriptions of modals nobody answered.
        /// Dispose asserts that it is empty.
        /// </summary>
        private readonly List<string> unexpected = new List<string>();
        /// <summary>
        /// Ticks only while messages are being pumped: in Pump, inside modal loops, or in
        /// Program.Main's message loop.
        /// </summary>
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
        /// <summary>
        /// The modal currently on its three-second clock, and when that clock started.
        /// </summary>
        private Form waiting;
        private DateTime waitingSince;

        public MainWindowTests()
        {
            Directory.CreateDirectory(dir);
            // Settings are pointed at a folder inside the temporary directory before they are
            // loaded.
            Settings.SettingsFolder = Path.Combine(dir, "settings");
            Settings.Load();
            Settings.AppSettings.Language = Language.Japanese;
            // Both file-dialog start folders are the temporary directory, the same folder the test
            // files are written to.
            Settings.AppSettings.KifuInitialDirectory = Settings.AppSettings.ImageInitialDirectory = dir;
            // Lets the relative CommandLineFile name resolve to the file written on the next line.
            Environment.CurrentDirectory = dir;
            // Form1 reads this file at start-up as the record named on the command line, so every
            // test starts with Record loaded.
            File.WriteAllText(CommandLinePath, Record);
            // ブラウザやフォルダを開く代わりに、開いたものを書き留める xdg-open
            File.WriteAllText(Path.Combine(dir, "xdg-open"), "#!/bin/sh\necho \"$@\" >> '" + Path.Combine(dir, "opened.txt") + "'\n");
            // WaitForExit makes sure the script is executable before PATH changes and any test can
            // call it.
            Process.Start("chmod", "+x " + Path.Combine(dir, "xdg-open")).WaitForExit();
            // Prepending the folder with a colon lets the script shadow the system xdg-open for
            // this process and its children.
            Environment.SetEnvironmentVariable("PATH", dir + ":" + savedPath);
            // Starting the timer here lets expectations be answered during any pump, including the
            // one in the constructor-free Program.Main path.
            timer.Tick += Answer;
            timer.Start();
        }

        public void Dispose()
        {
            // The timer is disposed first so no answer fires while forms are being torn down.
            timer.Dispose();
            // ToList copies the collection first, because disposing a form removes it from
            // OpenForms while it is being enumerated.
            Application.OpenForms.Cast<Form>().ToList().ForEach(form => form.Dispose());
            // Writes back the field values captured before the constructor ran.
            savedSettings.ToList().ForEach(pair => pair.Key.SetValue(null, pair.Value));
            // Resets the culture changed by the Language setting, so later tests start from a
            // neutral culture.
            Culture.Change(Language.None);
            Environment.CurrentDirectory = savedDirectory;
            Environment.SetEnvironmentVariable("PATH", savedPath);
            Directory.Delete(dir, true);
            // Runs after all the cleanup, so a failure here still leaves the environment restored.
            Assert.Empty(unexpected);
        }

        /// <summary>
        /// For example, under dotnet test this is the file "false" inside the temporary folder.
        /// </summary>
        private string CommandLinePath => Path.Combine(dir, CommandLineFile);

        #region helpers

        /// <summary>
        /// 開いたダイアログやウィンドウに予定の答えをする (タイマーの外で。Mono はタイマーを入れ子で呼ばないので、答えの中で開くモーダルにも答えられるように)。
        /// 予定にないモーダルは 3 秒で閉じて記録し、テストを失敗させる
        /// </summary>
        private void Answer(object sender, EventArgs e)
        {
            // Works on a snapshot of visible forms, newest first, so a modal opened from another
            // form is handled before the form that owns it.
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible).Reverse().ToList())
            {
                // Order matters: ExpectFile inserts its follow-up answer at index 0 so it wins
                // over answers queued later.
                var answer = answers.FirstOrDefault(a => a.Item1(form));
                if (answer != null)
                {
                    // Removed before the action runs, so the same answer cannot match again on the
                    // next tick while the action is still pending.
                    answers.Remove(answer);
                    form.BeginInvoke((Action)(() =>
                    {
                        try
                        {
                            // A failing answer is recorded and its form is closed, so a modal that
                            // cannot be answered does not block the test forever.
                            answer.Item2(form);
                        }
                        catch (Exception ex)
                        {
                            unexpected.Add(ex.ToString());
                            form.Close();
                        }
                    }));
                    // Handles at most one answer per tick. Other forms are looked at again on
                    // later ticks.
                    return;
                }
                // The first tick that sees a new unanswered modal starts its clock. On later ticks
                // that same form reaches the else branch. For example, a message box first seen at
                // t=0 is closed at the first tick after t=3 s.
                if (form.Modal && form != waiting)
                {
                    waiting = form;
                    waitingSince = DateTime.Now;
                }
                else if (form.Modal && DateTime.Now - waitingSince > TimeSpan.FromSeconds(3))
                {
                    // Records the form type, its caption, and the texts of its top-level controls
                    // and their direct children, so the failure message shows what the dialog
                    // said.
                    unexpected.Add(form.GetType().Name + ": " + form.Text + " " + string.Join(" ", form.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>().Concat(new[] { c })).Select(c => c.Text)));
                    form.Close();
                }
            }
        }

        /// <summary>
        /// Both overloads add to the end of the queue, so expectations are answered in the order
        /// they were written.
        /// </summary>
        private void Expect(Func<Form, bool> when, Action<Form> act) => answers.Add(Tuple.Create(when, act));
        /// <summary>
        /// Matches by form type, with an optional extra check. For example, the Form1 expectation
        /// in the Program.Main test waits until its loaded field is true.
        /// </summary>
        private void Expect<T>(Action<T> act, Func<T, bool> when = null) where T : Form => Expect(f => f is T t && (when == null || when(t)), f => act((T)f));
        /// <summary>
        /// Presses the named button on the message box. If texts is given, it first records the
        /// message label, so a test can count how many messages were shown.
        /// </summary>
        private void ExpectMessage(string button, List<string> texts = null) => Expect<MyMessageBox>(box => { texts?.Add(F<Label>(box, "label1").Text); F<Button>(box, button).PerformClick(); });

        /// <summary>ファイルダイアログ (Mono の) に種類と名前を入れ、次の答えで開く・保存を押す</summary>
        private void ExpectFile(FileDialog dialog, string path, int filterIndex)
        {
            // The dialog's inner form field is the window actually shown, so the match is by
            // identity with that form.
            Func<Form, bool> shown = f => f == F<Form>(dialog, "form");
            Expect(shown, f =>
            {
                // filterIndex is 1-based like FileDialog.FilterIndex, while the combo box is
                // 0-based. For example, filter 5 selects index 4.
                F<ComboBox>(dialog, "fileTypeComboBox").SelectedIndex = filterIndex - 1;
                F<ComboBox>(dialog, "fileNameComboBox").Text = path;
                // The button press is queued as a separate answer for the same form, so it runs on
                // a later tick after the combo box changes have been processed.
                answers.Insert(0, Tuple.Create<Func<Form, bool>, Action<Form>>(shown, g => F<Button>(dialog, "openSaveButton").PerformClick()));
            });
        }

        /// <summary>
        /// Looks for the field on the runtime type and then on each base type in turn, so fields
        /// declared on base classes are also found.
        /// </summary>
        private static T F<T>(object obj, string name, Type type = null) =>
            (type = type ?? obj.GetType()).GetField(name, All) is FieldInfo field ? (T)field.GetValue(obj) : F<T>(obj, name, type.BaseType);
        /// <summary>
        /// Invokes a method by name, including protected handlers such as ProcessDialogKey, WndProc
        /// and OnDragDrop, the way the window itself would receive them.
        /// </summary>
        private static object Call(object obj, string name, params object[] args) => obj.GetType().GetMethod(name, All).Invoke(obj, args);
        private static void Click(object owner, string item) => F<ToolStripItem>(owner, item).PerformClick();
        /// <summary>
        /// By default this is about 100 ms of pumping, which is longer than the 50 ms timer
        /// interval. That lets queued answers and BeginInvoke callbacks run.
        /// </summary>
        private static void Pump(int n = 20) => Enumerable.Range(0, n).ToList().ForEach(i => { Application.DoEvents(); Thread.Sleep(5); });
        private static Game G(Form1 form) => F<Game>(form, "game");
        private static SNotation N(Form1 form) => G(form).Notation;
        /// <summary>
        /// Uses move number 1, which is why every expected SFEN in these tests ends in " 1".
        /// </summary>
        private static string SfenOf(SPosition position) => Sfen.PositionToString(position, 1);
        /// <summary>
        /// Leaves out the root node (Number 0), so an empty record gives an empty string.
        /// </summary>
        private static string MovesOf(SNotation n) => string.Join(" ", n.MoveNodes.Where(m => m.Number > 0).Select(m => Kifu.GetMoveString(m)));
        private static TextBox Comment(Form1 form, string window) => F<TextBox>(F<Form>(form, window), "commentTextBox");

        /// <summary>矢印キーで棋譜を進める (負なら戻す)</summary>
        private static void Go(Form1 form, int moves) => Enumerable.Range(0, Math.Abs(moves)).ToList().ForEach(i => Call(form, "ProcessDialogKey", moves > 0 ? Keys.Right : Keys.Left));

        private static Form1 Start()
        {
            var form = new Form1();
            form.Show();
            // Pumps after Show so Load and the start-up work, such as reading the command-line
            // record or the default book, finish before any assertion.
            Pump();
            return form;
        }

        /// <summary>メニューを開いて (DropDownOpening で項目の有効無効が決まる) 項目を押す</summary>
        private static void Menu(Form1 form, string top, string item)
        {
            var menu = F<ToolStripMenuItem>(form, top);
            // Opening the drop-down raises DropDownOpening, which sets which items are enabled.
            // Pump(2) lets that handler run before the click.
            menu.ShowDropDown();
            Pump(2);
            Click(form, item);
            // Exit disposes the form, so the drop-down is only hidden while the form still exists.
            if (!form.IsDisposed)
            {
                menu.HideDropDown();
            }
            Pump();
        }

        private static SNotation Read(string path, Encoding encoding, int moves = 0)
        {
            var notation = new SNotation();
            // Reads the file into a fresh notation, then moves the current position forward by
            // moves. For example, moves = 1 puts MoveCurrent on the first move.
            new Kifu(false).Load(notation, path, encoding);
            notation.Next(moves);
            return notation;
        }

        private static void ClickAt(Control control, Point p, MouseButtons button = MouseButtons.Left)
        {
            var e = new MouseEventArgs(button, 1, p.X, p.Y, 0);
            // Calls the protected handlers directly with the same arguments, in down, up, click
            // order, so no real mouse or screen focus is needed.
            new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" }.ToList().ForEach(name => Call(control, name, e));
            Pump(5);
        }

        /// <summary>盤の升 (27 なら２七) を押して離す。Play は from の駒を to へ</summary>
        private static void ClickSquare(ShogiBan board, int square, MouseButtons button = MouseButtons.Left) =>
            ClickAt(board, (Point)Call(board, "GetSquarePosCenter", Square.Make(Square.ToFile(square / 10), Square.ToRank(square % 10))), button);
        /// <summary>
        /// The first click picks up the piece and the second puts it on the target square.
        /// </summary>
        private static void Play(ShogiBan board, int from, int to) => new[] { from, to }.ToList().ForEach(square => ClickSquare(board, square));

        /// <summary>xdg-open に渡されたもの</summary>
        private string Opened()
        {
            string path = Path.Combine(dir, "opened.txt");
            // Waits up to five seconds for a complete line, because the script writes its
            // arguments as one echo line.
            SpinWait.SpinUntil(() => File.Exists(path) && File.ReadAllText(path).EndsWith("\n"), 5000);
            string text = File.Exists(path) ? File.ReadAllText(path).Trim() : null;
            // Deletes the log so the next call waits for fresh output. If nothing was ever
            // written, the result is null.
            File.Delete(path);
            return text;
        }

        /// <summary>棋譜の本譜の定跡 (.sbk、局面のコメント付き) を既定の定跡として登録し、起動時に読ませる</summary>
        private string RegisterBook()
        {
            SNotation notation = Read(CommandLinePath, Encoding.UTF8);
            var book = new SBook();
            // Moves = 4 adds the four main-line moves. The two comments are then set on the
            // initial position and on the position after move 1.
            book.Add(notation, new SBookAddOption { Moves = 4 });
            notation.First();
            book.GetBookState(notation.Position).Comment = "初期局面";
            notation.Next(1);
            book.GetBookState(notation.Position).Comment = "角道を開けた";
            var info = new BookInfo { Name = "定跡", Path = Path.Combine(dir, "book.sbk") };
            SBook.Save(info.Path, book);
            // Registers the book as the default and turns on auto-load, before Start, so Form1
            // loads it at start-up.
            Settings.BookList.Add(info);
            Settings.AppSettings.DefaultBook = info.Id;
            Settings.AppSettings.BookAutoLoad = true;
            return info.Path;
        }

        #endregion

        [Fact]
        public void ProgramAsksTheLanguageOnceAndExitKeepsSettingsAndLayout()
        {
            string seen = null;
            // Queued before Main runs. The language dialog picks English and the traditional move
            // style.
            Expect<LanguageDialog>(d =>
            {
                F<ComboBox>(d, "languageCombo").SelectedIndex = (int)Language.English;
                F<ComboBox>(d, "moveStyleComboBox").SelectedIndex = (int)MoveStyle.Traditional;
                F<Button>(d, "button1").PerformClick();
            });
            // The Form1 answer waits for the loaded flag, records which panes are visible, widens
            // the window to 900, and exits through the File menu, which ends Main.
            Expect<Form1>(f =>
            {
                seen = string.Join("|", F<ShogiBan>(f, "shogiBan1").Visible, F<NotationListView>(f, "notationListView1").Visible, F<TabPage>(f, "bookTabPage").Controls.Contains(F<BookControl>(f, "bookControl1")),
                    F<EvalGraphControl>(f, "evalGraph1").Visible, F<ControlPanel>(f, "controlPanel1").Visible, F<ThinkingInfoForm>(f, "thinkingInfoForm").DockState, f.Text);
                f.Width = 900;
                F<ToolStripMenuItem>(f, "fileMenuItem").ShowDropDown();
                Click(f, "exitMenuItem");
            }, f => F<bool>(f, "loaded"));
            // Runs the real entry point, with its own message loop, so the answers above fire from
            // inside it.
            typeof(Form1).Assembly.GetType("ShogiGUI.Program").GetMethod("Main", All).Invoke(null, null);
            Assert.Equal("True|True|True|True|True|Document|" + CommandLineFile + " - ShogiGUI", seen);
            // Reloading from disk shows the language and move style were saved, and the second
            // start shows the width and the thinking window's dock state were saved too.
            Settings.Load();
            Assert.Equal(Language.English, Settings.AppSettings.Language);
            Assert.Equal(MoveStyle.Traditional, Settings.AppSettings.MoveStyle);
            Form1 again = Start();
            Assert.Equal(900, again.Width);
            Assert.Equal(DockState.Document, F<ThinkingInfoForm>(again, "thinkingInfoForm").DockState);
        }

        [Fact]
        public void RecordOnTheCommandLineOrSentByAnotherProgramIsShownAndAMissingOneIsReported()
        {
            // With the file missing, start-up shows exactly one message (answered OK) and leaves
            // the record empty.
            File.Delete(CommandLinePath);
            var texts = new List<string>();
            ExpectMessage("okButton", texts);
            Form1 form = Start();
            Assert.Single(texts);
            Assert.Equal(string.Empty, MovesOf(N(form)));
            form.Dispose();
            File.WriteAllText(CommandLinePath, Record);
            form = Start();
            Assert.Equal(Moves, MovesOf(N(form)));
            Assert.Equal(0, N(form).MoveCurrent.Number);
            Assert.Equal("先手太郎", F<string[]>(F<TopInfoControl>(form, "topInfoControl1"), "names")[0]);
            Assert.Equal(CommandLineFile + " - ShogiGUI", form.Text);
            // WM_COPYDATA "手数;ファイル"
            File.WriteAllText(Path.Combine(dir, "other.kif"), Record.Replace("先手太郎", "送られた"), Encoding.GetEncoding(932));
            // The payload is "move number;path". Here, 3 means the window should show the record
            // at move 3.
            var data = new COPYDATASTRUCT { lpData = "3;" + Path.Combine(dir, "other.kif") };
            IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(data));
            // StructureToPtr also puts the lpData string in unmanaged memory. DestroyStructure
            // frees that string before FreeHGlobal frees the block.
            Marshal.StructureToPtr(data, p, false);
            Call(form, "WndProc", Message.Create(form.Handle, NativeWin.WM_COPYDATA, IntPtr.Zero, p));
            Marshal.DestroyStructure(p, typeof(COPYDATASTRUCT));
            Marshal.FreeHGlobal(p);
            Assert.Equal("送られた", N(form).BlackName);
            Assert.Equal(3, N(form).MoveCurrent.Number);
            Assert.Equal("other.kif - ShogiGUI", form.Text);
        }

        /// <summary>
        /// Each row pairs an extension with its 1-based filter indexes for opening and saving, and
        /// the code page the file is expected in (65001 is UTF-8, 932 is Shift_JIS).
        /// </summary>
        [Theory]
        [InlineData(".kifu", 5, 2, 65001)]
        [InlineData(".kif", 2, 1, 932)]
        public void OpenDropSaveAsAndSaveUseTheEncodingOfTheFileType(string extension, int openFilter, int saveFilter, int codePage)
        {
            Form1 form = Start();
            string path = Path.Combine(dir, "opened" + extension), saved = Path.Combine(dir, "saved" + extension);
            File.WriteAllText(path, Record.Replace("先手太郎", "開いた"), Encoding.GetEncoding(codePage));
            // The open-dialog answer is queued before the menu opens the dialog.
            ExpectFile(F<OpenFileDialog>(form, "kifuOpenDialog"), path, openFilter);
            Menu(form, "fileMenuItem", "openMenuItem");
            Assert.Equal("開いた " + Moves, N(form).BlackName + " " + MovesOf(N(form)));
            // The filter chosen in the open dialog is kept in the settings.
            Assert.Equal(openFilter, Settings.AppSettings.KifuFilterIndex);
            File.WriteAllText(path, Record.Replace("先手太郎", "落とした"), Encoding.GetEncoding(codePage));
            var drop = new DataObject(DataFormats.FileDrop, new[] { path });
            // Drops the file on the board through OnDragDrop. The file now has a different black
            // name, which shows it was read again.
            Call(F<ShogiBan>(form, "shogiBan1"), "OnDragDrop", new DragEventArgs(drop, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
            Assert.Equal("落とした", N(form).BlackName);
            ExpectFile(F<SaveFileDialog>(form, "kifuSaveDialog"), saved, saveFilter);
            Menu(form, "fileMenuItem", "saveAsMenuItem");
            Go(form, 4);
            Menu(form, "editMenuItem", "takeBackToolStripMenuItem");
            // Taking back a move after Save As marks the title with " *". Saving clears the mark.
            Assert.Equal("saved" + extension + " - ShogiGUI *", form.Text);
            Menu(form, "fileMenuItem", "saveMenuItem");
            Assert.Equal("saved" + extension + " - ShogiGUI", form.Text);
            // Reading back with the code page of the extension gives the dropped record minus the
            // last move.
            SNotation read = Read(saved, Encoding.GetEncoding(codePage));
            Assert.Equal("落とした " + Three, read.BlackName + " " + MovesOf(read));
        }

        [Theory]
        [InlineData("boardImageSaveMenuItem", "board.png", 2, new byte[] { 0x89, 0x50, 0x4E, 0x47 })]
        [InlineData("graphImageSaveMenuItem", "graph.jpg", 1, new byte[] { 0xFF, 0xD8, 0xFF })]
        public void BoardAndGraphImagesAreSavedInTheChosenFormat(string item, string name, int filterIndex, byte[] magic)
        {
            Form1 form = Start();
            ExpectFile(F<SaveFileDialog>(form, "imageSaveFileDialog"), Path.Combine(dir, name), filterIndex);
            Menu(form, "fileMenuItem", item);
            // Compares the first bytes of the saved file with the expected signature of the chosen
            // image format.
            Assert.Equal(magic, File.ReadAllBytes(Path.Combine(dir, name)).Take(magic.Length));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AutosaveWritesTheEditedRecordAndTheAutosaveFolderOpens(bool backup)
        {
            // With backup off, autosave writes over the record file and clears the " *" mark. With
            // backup on, it writes a copy with the same name into the backup folder and the record
            // stays marked as edited.
            Settings.AppSettings.AutoSave = true;
            Settings.AppSettings.AutoBackUp = backup;
            Settings.AppSettings.AutoBackupFolder = Settings.GameSettings.AutoSaveFolder = Path.Combine(dir, "backup");
            Form1 form = Start();
            Assert.True(F<System.Windows.Forms.Timer>(form, "autosaveTimer").Enabled);
            Go(form, 4);
            Menu(form, "editMenuItem", "takeBackToolStripMenuItem");
            // Calls the tick handler directly instead of waiting for the timer interval.
            Call(form, "autosaveTimer_Tick", null, EventArgs.Empty);
            Assert.Equal(Three, MovesOf(Read(backup ? Path.Combine(dir, "backup", CommandLineFile) : CommandLinePath, Encoding.UTF8)));
            Assert.Equal(backup, form.Text.EndsWith(" *"));
            Menu(form, "fileMenuItem", "openAutoSaveFolderMenuItem");
            // The folder path is what was handed to the xdg-open script.
            Assert.Equal(Path.Combine(dir, "backup"), Opened());
        }

        [Fact]
        public void TakeBackPassUndoAndRedoChangeTheRecord()
        {
            Form1 form = Start();
            Go(form, 4);
            Menu(form, "editMenuItem", "takeBackToolStripMenuItem");
            Assert.Equal(Three, MovesOf(N(form)));
            // After three moves White is to move. The pass flips the turn, so Black is to move.
            Menu(form, "editMenuItem", "passMenuItem");
            Assert.Equal(MoveType.Pass, N(form).MoveCurrent.MoveType);
            Assert.Equal(PlayerColor.Black, N(form).Position.Turn);
            Menu(form, "editMenuItem", "undoMenuItem");
            Assert.Equal(Three, MovesOf(N(form)));
            // The second undo undoes the take-back, bringing back all four moves.
            Menu(form, "editMenuItem", "undoMenuItem");
            Assert.Equal(Moves, MovesOf(N(form)));
            // After undo, the board still shares the same notation instance as the game.
            Assert.Same(N(form), F<SNotation>(F<ShogiBan>(form, "shogiBan1"), "notation"));
            Menu(form, "editMenuItem", "redoMenuItem");
            Menu(form, "editMenuItem", "redoMenuItem");
            Assert.Equal(MoveType.Pass, N(form).MoveCurrent.MoveType);
            // Both redos were used, so there is nothing left to redo.
            Assert.False(F<ToolStripItem>(form, "redoMenuItem").Enabled);
        }

        [Fact]
        public void MoveOnTheBoardIsUndoneAndRedone()
        {
            Form1 form = Start();
            Go(form, 4);
            var board = F<ShogiBan>(form, "shogiBan1");
            // Moving the pawn from 26 to 25 at the end of the record adds a fifth move.
            Play(board, 26, 25);
            Assert.Equal(Moves + " ２五歩(26)", MovesOf(N(form)));
            Assert.True(F<ToolStripItem>(form, "undoMenuItem").Enabled);
            Menu(form, "editMenuItem", "undoMenuItem");
            Assert.Equal(Moves, MovesOf(N(form)));
            Menu(form, "editMenuItem", "redoMenuItem");
            Assert.Equal(Moves + " ２五歩(26)", MovesOf(N(form)));
            Menu(form, "editMenuItem", "undoMenuItem");
            Go(form, 4);
            // A new move made after an undo replaces the redo history, so redo becomes disabled.
            Play(board, 97, 96);
            Assert.Equal(Moves + " ９六歩(97)", MovesOf(N(form)));
            Assert.False(F<ToolStripItem>(form, "redoMenuItem").Enabled);
        }

        [Theory]
        [InlineData("copyMenuItem", "   2 ３四歩(33)")]
        [InlineData("ki2CopyToolMenuItem", "▲７六歩")]
        [InlineData("sfenToolStripMenuItem", "position startpos moves 7g7f 3c3d 2g2f 8c8d")]
        [InlineData("toolStripMenuItem16", "position startpos moves 7g7f 3c3d 2g2f 8c8d")]
        [InlineData("universalToolStripMenuItem", "P-7f")]
        [InlineData("sfenMenuItem", "sfen lnsgkgsnl/1r5b1/ppppppppp/9/9/2P6/PP1PPPPPP/1B5R1/LNSGKGSNL w - 2")]
        [InlineData("bodMenuItem", "後手の持駒")]
        [InlineData("banCopyMenuItem", null)]
        [InlineData("graphCopyMenuItem", null)]
        [InlineData("normalMenuItem", "http://sfenreader.appspot.com/sfen?sfen=lnsgkgsnl%2F1r5b1%2Fppppppppp%2F9%2F9%2F2P6")]
        [InlineData("imgsrcMenuItem", "<img src=\"http://sfenreader.appspot.com/sfen?sfen=lnsgkgsnl%2F1r5b1%2Fppppppppp%2F9%2F9%2F2P6")]
        [InlineData("webBoardMenuItem", "open http://sfenreader.appspot.com/sfen?sfen=lnsgkgsnl%2F1r5b1%2Fppppppppp%2F9%2F9%2F2P6")]
        [InlineData("positionPediaMenuItem", "open http://kyokumen.jp/positions/lnsgkgsnl/1r5b1/ppppppppp/9/9/2P6")]
        public void CopyAndWebBoardPutTheRecordOrPositionOnTheClipboardOrOpenIt(string item, string expected)
        {
            // Each item acts on the position after the first move. A null expected value means an
            // image on the clipboard, and an "open " prefix means a string passed to xdg-open
            // instead of the clipboard.
            Form1 form = Start();
            Go(form, 1);
            // Overwriting the clipboard first means leftover content from an earlier test cannot
            // satisfy the assertion.
            Clipboard.SetDataObject("-", true);
            Menu(form, "editMenuItem", item);
            if (expected == null)
            {
                Assert.True(Clipboard.ContainsImage());
            }
            else
            {
                Assert.Contains(expected.Replace("open ", string.Empty), expected.StartsWith("open ") ? Opened() : Clipboard.GetText());
            }
        }

        /// <summary>
        /// The same two opening moves in four formats: KIF, KI2, CSA and a USI position command.
        /// </summary>
        [Theory]
        [InlineData("手合割：平手\n手数----指手---------消費時間--\n1 ７六歩(77)\n2 ３四歩(33)\n")]
        [InlineData("▲７六歩 △３四歩")]
        [InlineData("V2.2\nPI\n+\n+7776FU\n-3334FU\n")]
        [InlineData("position startpos moves 7g7f 3c3d")]
        public void PasteLoadsTheRecordOnTheClipboard(string text)
        {
            Form1 form = Start();
            Clipboard.SetDataObject(text, true);
            Menu(form, "editMenuItem", "pasteMenuItem");
            Assert.Equal("７六歩(77) ３四歩(33)", MovesOf(N(form)));
            // A pasted record has no file name, so the title shows no file.
            Assert.Equal("ShogiGUI", form.Text);
            // One undo brings back the command-line record, so the paste counts as a single
            // undoable step.
            Menu(form, "editMenuItem", "undoMenuItem");
            Assert.Equal(Moves, MovesOf(N(form)));
        }

        [Theory]
        [InlineData("P1 this is not a record")]   // CSA の盤面の行に見える
        [InlineData("this is not a record")]
        public void PasteOfTextThatIsNoRecordShowsTheErrorAndKeepsTheRecord(string text)
        {
            Form1 form = Start();
            Go(form, 2);
            // Even with the after-position option set to Last, a failed paste leaves the current
            // move at 2.
            Settings.AppSettings.AfterPosition = LoadNotationAfterPosition.Last;
            var texts = new List<string>();
            ExpectMessage("okButton", texts);
            Clipboard.SetDataObject(text, true);
            Menu(form, "editMenuItem", "pasteMenuItem");
            Assert.Single(texts);
            Assert.Equal(Moves, MovesOf(N(form)));
            Assert.Equal(2, N(form).MoveCurrent.Number);
            Assert.Equal(CommandLinePath, F<KifuFilenameMng>(form, "kifFilenameMng").FileName);
            // A failed paste leaves nothing to undo.
            Assert.Equal(0, F<UndoManager>(form, "undoManager").UndoCount);
        }

        [Fact]
        public void BoardEditSetsUpPositionsAndMovesPiecesBetweenBoardStandAndBox()
        {
            Form1 form = Start();
            var board = F<ShogiBan>(form, "shogiBan1");
            Action<string, string> edit = (item, sfen) =>
            {
                Menu(form, "boardEditMenuItem", item);
                Assert.Equal(sfen, SfenOf(N(form).Position));
            };
            Menu(form, "boardEditMenuItem", "boardEditStartMenuItem");
            Assert.Equal(ShogiBanMode.EDIT, board.ShogiBanMode);
            // Each edit step checks the full SFEN right after the menu item is used.
            edit("allPieceToBoxToolStripMenuItem", "9/9/9/9/9/9/9/9/9 b - 1");
            edit("mateInitialPositionMenuItem", "4k4/9/9/9/9/9/9/9/9 b 2r2b4g4s4n4l18p 1");
            edit("initialPositionMenuItem", "lnsgkgsnl/1r5b1/ppppppppp/9/9/9/PPPPPPPPP/1B5R1/LNSGKGSNL b - 1");
            // Moves the rook from 28 to 55 on the board.
            Play(board, 28, 55);
            // Clicking the White pawn on 33 and then Black's pawn on the stand puts it in Black's
            // hand.
            ClickSquare(board, 33);
            ClickAt(board, (Point)Call(board, "GetStandPosCenter", Piece.BFU));
            // Clicking the lance on 11 and then the lance slot in the piece box removes it from
            // the board.
            ClickSquare(board, 11);
            ClickAt(board, (Point)Call(board, "GetPieceBoxCenter", PieceType.KY));
            Assert.Equal("lnsgkgsn1/1r5b1/pppppp1pp/9/4R4/9/PPPPPPPPP/1B7/LNSGKGSNL b P 1", SfenOf(N(form).Position));
            // Passes the turn to White. The reverse item then swaps the two sides of the position,
            // which brings the turn back to Black.
            Menu(form, "boardEditMenuItem", "boardEditTurnMenuItem");
            edit("boardEditReverseMenuItem", "lnsgkgsnl/7b1/ppppppppp/9/4r4/9/PP1PPPPPP/1B5R1/1NSGKGSNL b p 1");
            Menu(form, "boardEditMenuItem", "boardEditStartMenuItem");
            Assert.Equal(ShogiBanMode.NORMAL, board.ShogiBanMode);
            // Ending the edit makes the edited position the record's initial position, with no
            // moves.
            Assert.Equal("lnsgkgsnl/7b1/ppppppppp/9/4r4/9/PP1PPPPPP/1B5R1/1NSGKGSNL b p 1", SfenOf(N(form).InitialPosition));
            // The swap also exchanged the player names, so the black name is now the former white
            // player's name.
            Assert.Equal("後手花子 " + string.Empty, N(form).BlackName + " " + MovesOf(N(form)));
        }

        [Fact]
        public void NewRecordTakesMovesPlayedOnTheBoardRefusesIllegalOnesAndAsksForPromotion()
        {
            Form1 form = Start();
            var board = F<ShogiBan>(form, "shogiBan1");
            Go(form, 1);
            // A new record clears the file name and resets the position to the standard start.
            Menu(form, "fileMenuItem", "newMenuItem");
            Assert.Equal("ShogiGUI", form.Text);
            Assert.Equal("lnsgkgsnl/1r5b1/ppppppppp/9/9/9/PPPPPPPPP/1B5R1/LNSGKGSNL b - 1", SfenOf(N(form).Position));
            // A two-square pawn move is refused. The right click drops the held piece, so no move
            // is recorded.
            Play(board, 27, 25);
            ClickSquare(board, 25, MouseButtons.Right);
            Assert.Equal(string.Empty, MovesOf(N(form)));
            Play(board, 27, 26);
            Assert.Equal("２六歩(27)", MovesOf(N(form)));
            Clipboard.SetDataObject("sfen 4k4/9/9/2P6/9/9/9/9/4K4 b - 1", true);
            Menu(form, "editMenuItem", "pasteMenuItem");
            // The pawn moving from 74 to 73 enters the promotion zone, so the board shows its
            // promotion menu, and the promote item is chosen.
            Play(board, 74, 73);
            Click(board, "nariToolStripMenuItem");
            Pump();
            Assert.Equal("７三歩成(74)", MovesOf(N(form)));
        }

        [Fact]
        public void RecordIsSteppedByKeysWheelListGraphPanelAndReplay()
        {
            Form1 form = Start();
            var seen = new List<int>();
            // Records the current move number after each action.
            Action<Action> step = act => { act(); Pump(2); seen.Add(N(form).MoveCurrent.Number); };
            var buttons = F<Button[]>(F<ControlPanel>(form, "controlPanel1"), "buttons");
            var graph = F<EvalGraphControl>(form, "evalGraph1");
            // Trace: Down goes to 1, Left to 0, wheel delta -120 to 1, list row 3 to 3, and the
            // graph click to 2.
            step(() => Call(form, "ProcessDialogKey", Keys.Down));
            step(() => Go(form, -1));
            step(() => Call(form, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 10, 10, -120)));
            step(() => F<ListView>(F<NotationListView>(form, "notationListView1"), "moveListView").Items[3].Selected = true);
            step(() => { Call(graph, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 30 + 2 * 4 + 1, 10, 0)); Call(graph, "OnClick", EventArgs.Empty); });
            // Button 3 goes to the last move (4), 0 to the first (0), 2 to move 1, and 4 starts
            // replay without moving (1).
            step(() => buttons[3].PerformClick());
            step(() => buttons[0].PerformClick());
            step(() => buttons[2].PerformClick());
            step(() => buttons[4].PerformClick());
            Assert.True(F<System.Windows.Forms.Timer>(form, "kifuPlayTimer").Enabled);
            // A replay tick moves to 2. The Right key then moves to 3 and stops replay.
            step(() => Call(form, "playTimer_Tick", null, EventArgs.Empty));
            step(() => Go(form, 1));
            Assert.False(F<System.Windows.Forms.Timer>(form, "kifuPlayTimer").Enabled);
            Assert.Equal(new[] { 1, 0, 1, 3, 2, 4, 0, 1, 1, 2, 3 }, seen);
        }

        [Fact]
        public void NotationListSelectsReordersAndDeletesBranchesAndTogglesColumns()
        {
            Form1 form = Start();
            var view = F<NotationListView>(form, "notationListView1");
            var branches = F<ListView>(view, "branchListView");
            Go(form, 1);
            // After move 1 the branch list shows the main move and the variation.
            Assert.Equal(2, branches.Items.Count);
            branches.Items[1].Selected = true;
            // Clicking the selected variation makes it the current line, so the record becomes
            // move 1 plus the variation move.
            ClickAt(branches, new Point(5, 5));
            Assert.Equal("７六歩(77) ８四歩(83)", MovesOf(N(form)));
            Go(form, -1);
            branches.Items[1].Selected = true;
            // Moving the variation up makes it the first child of the current move.
            Click(view, "upToolStripMenuItem");
            Assert.Equal("８四歩(83)", Kifu.GetMoveString(N(form).MoveCurrent.Children[0]));
            branches.Items[1].Selected = true;
            Click(view, "delBranchMenuItem");
            Assert.Single(N(form).MoveCurrent.Children);
            // Undo brings back the deleted branch.
            Menu(form, "editMenuItem", "undoMenuItem");
            Assert.Equal(2, N(form).MoveCurrent.Children.Count);
            bool time = view.DispTime;
            Click(view, "dispTimeMenuItem");
            Assert.Equal(!time, view.DispTime);
        }

        [Fact]
        public void ViewMenuFlipsTheBoardReopensTheThinkWindowAndResetsTheLayout()
        {
            Form1 form = Start();
            var board = F<ShogiBan>(form, "shogiBan1");
            Menu(form, "viewMenuItem", "boardReverseMenuItem");
            Assert.True(board.Reverse && Settings.AppSettings.Reverse);
            Menu(form, "viewMenuItem", "commentToolStripMenuItem");
            // Ctrl+T pressed in the comment window still flips the board back.
            Call(F<CommentForm>(form, "commentForm"), "ProcessCmdKey", new Message(), Keys.Control | Keys.T);
            Assert.False(board.Reverse);
            F<ThinkingInfoForm>(form, "thinkingInfoForm").Close();
            Menu(form, "viewMenuItem", "thinkWindowToolStripMenuItem");
            Assert.Equal(DockState.Document, F<ThinkingInfoForm>(form, "thinkingInfoForm").DockState);
            F<ThinkingInfoForm>(form, "thinkingInfoForm").DockState = DockState.DockLeft;
            form.Width = 700;
            // The layout reset restores the default width, closes the comment window, and docks
            // the thinking window as a document again.
            Menu(form, "viewMenuItem", "layoutResetToolStripMenuItem");
            Assert.Equal(new AppSettings().Width, form.Width);
            Assert.True(F<CommentForm>(form, "commentForm").IsDisposed);
            Assert.Equal(DockState.Document, F<ThinkingInfoForm>(form, "thinkingInfoForm").DockState);
            Assert.False(F<SplitContainer>(F<ThinkingInfoForm>(form, "thinkingInfoForm"), "splitContainer1").Visible);  // 一つの思考情報だけ
        }

        [Fact]
        public void CommentWindowFollowsTheMoveAndItsEditIsSavedIntoTheRecordFile()
        {
            Form1 form = Start();
            Menu(form, "viewMenuItem", "commentToolStripMenuItem");
            Assert.Equal(DockState.Document, F<CommentForm>(form, "commentForm").DockState);
            Go(form, 1);
            TextBox box = Comment(form, "commentForm");
            Assert.Equal("初手のコメント", box.Text);
            box.Text = "書き換えた";
            // Modified is set as a user edit would set it. Moving to the next move then stores the
            // edited text into move 1.
            box.Modified = true;
            Go(form, 1);
            Assert.Equal(string.Empty, box.Text);
            Menu(form, "fileMenuItem", "saveMenuItem");
            // Save writes the edited comment into the command-line record file.
            Assert.Equal("書き換えた", Read(CommandLinePath, Encoding.UTF8, 1).MoveCurrent.Comment);
            // Undo takes back the comment edit, so the old comment shows again at move 1.
            Menu(form, "editMenuItem", "undoMenuItem");
            Go(form, -1);
            Assert.Equal("初手のコメント", Comment(form, "commentForm").Text);
        }

        [Fact]
        public void AnalysisCommentWindowShowsTheMovesAnalysisAndAddsItsLineAsABranch()
        {
            Form1 form = Start();
            Menu(form, "viewMenuItem", "analyzeMenuItem");
            var analyze = F<AnalyzeCommentForm>(form, "analyzeCommentForm");
            var list = F<ListView>(analyze, "listView1");
            Go(form, 1);
            // Only move 2 carries analysis in Record, so move 1 shows no rows.
            Assert.Empty(list.Items);
            Go(form, 1);
            // The first three columns of the first row are the engine name, the candidate number
            // and the evaluation.
            Assert.Equal("Lesserkai 1 80", string.Join(" ", list.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Take(3).Select(i => i.Text)));
            list.Items[0].Selected = true;
            // Adding the reading as a branch makes its first move a child of move 2, and the
            // current move stays at 2.
            Click(analyze, "addBranchMenuItem");
            Assert.Equal(2, N(form).MoveCurrent.Number);
            Assert.Contains(N(form).MoveCurrent.Children, c => Kifu.GetMoveString(c) == "２六歩(27)");
            Go(form, -1);
            Assert.Empty(list.Items);
        }

        [Fact]
        public void BookCommentAndDiagramWindowsFollowThePositionSaveTheCommentIntoTheBookAndGoToAClickedMove()
        {
            string path = RegisterBook();
            Form1 form = Start();
            Menu(form, "bookToolStripMenuItem", "bookCommentToolStripMenuItem");
            Menu(form, "bookToolStripMenuItem", "bookDiagramToolStripMenuItem");
            TextBox box = Comment(form, "bookCommentForm");
            var diagram = F<BookDiagramForm>(form, "bookDiagramForm");
            // Build runs again before each read, so the boxes match the current position.
            Func<IList> boxes = () => { Call(diagram, "Build"); return F<IList>(diagram, "boxes"); };
            Action<int, MouseButtons> click = (i, button) =>
            {
                // Clicks two pixels inside the box bounds, inside the diagram panel.
                Rectangle r = (Rectangle)Call(diagram, "GetBounds", boxes()[i]);
                ClickAt(F<Panel>(diagram, "diagramPanel"), new Point(r.X + 2, r.Y + 2), button);
            };
            Assert.Equal("初期局面", box.Text);
            // At the initial position the diagram lists all four book moves in order.
            Assert.Equal(new[] { "▲７六歩(77)", "△３四歩(33)", "▲２六歩(27)", "△８四歩(83)" }, boxes().Cast<object>().Select(b => F<string>(b, "Text")));
            Go(form, 1);
            Assert.Equal("角道を開けた", box.Text);
            Assert.Equal("△３四歩(33)", F<string>(boxes()[0], "Text"));
            box.Text = "角道";
            box.Modified = true;
            // Modified must be set for the edited comment to be kept. The book save then writes it
            // to the .sbk file.
            Menu(form, "bookToolStripMenuItem", "saveBookToolStripMenuItem");
            Assert.Equal("角道", SBook.Load(path).GetBookState(N(form).Position).Comment);
            // From move 1, clicking box 1 (two moves ahead) jumps the record to move 3.
            click(1, MouseButtons.Left);
            Assert.Equal(3, N(form).MoveCurrent.Number);
            Go(form, -3);
            // A right click on the first box at the start marks the book as edited and adds more
            // text after the move in that box.
            click(0, MouseButtons.Right);
            Assert.True(G(form).Book.Edited);
            Assert.StartsWith("▲７六歩(77) ", F<string>(boxes()[0], "Text"));
        }

        [Fact]
        public void ExitAsksAboutAnEditedBookAndTheDockWindowsOpenAtExitAreRestoredAfterARestart()
        {
            RegisterBook();
            Form1 form = Start();
            Menu(form, "viewMenuItem", "commentToolStripMenuItem");
            Menu(form, "viewMenuItem", "analyzeMenuItem");
            Menu(form, "viewMenuItem", "treeDiagramMenuitem");
            Menu(form, "bookToolStripMenuItem", "bookCommentToolStripMenuItem");
            Menu(form, "bookToolStripMenuItem", "bookDiagramToolStripMenuItem");
            F<CommentForm>(form, "commentForm").DockState = DockState.DockLeft;
            var names = new[] { "thinkingInfoForm", "commentForm", "analyzeCommentForm", "treeDiagramForm", "bookCommentForm", "bookDiagramForm" };
            var states = names.Select(n => F<DockContent>(form, n).DockState).ToList();
            // Marking the book as edited makes exit ask about saving it.
            G(form).Book.Edited = true;
            var texts = new List<string>();
            // No keeps the window open. The second exit is answered Yes and closes it, so two
            // messages are seen in total.
            ExpectMessage("noButton", texts);
            Menu(form, "fileMenuItem", "exitMenuItem");
            Assert.False(form.IsDisposed);
            ExpectMessage("yesButton", texts);
            Menu(form, "fileMenuItem", "exitMenuItem");
            Assert.True(form.IsDisposed);
            Assert.Equal(2, texts.Count);
            form = Start();
            // After the restart, all six dock windows come back in the states they had at exit,
            // and they show the record and book comments again.
            Assert.Equal(states, names.Select(n => F<DockContent>(form, n).DockState));
            Go(form, 1);
            Assert.Equal("初手のコメント", Comment(form, "commentForm").Text);
            Assert.Equal("角道を開けた", Comment(form, "bookCommentForm").Text);
        }

        [Fact]
        public void VariationTreeJumpsReordersAndDeletesBranchesAndSwitchesStyle()
        {
            Form1 form = Start();
            Menu(form, "viewMenuItem", "treeDiagramMenuitem");
            var tree = F<TreeDiagramForm>(form, "treeDiagramForm");
            var control = F<TreeDiagramControl>(tree, "treeDiagramControl1");
            // Targets the grid cell two items right and two items down, where the variation at
            // move 2 is drawn.
            var branch = new Point(2 * F<int>(control, "itemWidth") + 2, 2 * F<int>(control, "itemHeight") + 2);
            // The double-click handler is called directly, and the cursor is placed over the cell
            // first so the handler knows which item was hit.
            Cursor.Position = control.PointToScreen(branch);
            Call(tree, "treeDiagramControl1_DoubleClick", control, EventArgs.Empty);
            Assert.Equal("７六歩(77) ８四歩(83)", MovesOf(N(form)));
            Assert.True(control.Select(branch.X, branch.Y));
            // Move-to-top makes the variation the first child after move 1.
            Click(tree, "moveTopMenuItem");
            Assert.Equal("８四歩(83)", Kifu.GetMoveString(N(form).MoveFirst.Children[0].Children[0]));
            Assert.True(control.Select(branch.X, branch.Y));
            // Deleting the selected branch leaves one child after move 1.
            Click(tree, "delMenuItem");
            Assert.Single(N(form).MoveFirst.Children[0].Children);
            bool style = Settings.AppSettings.TreeDiagramDispNewStyle;
            Click(tree, "styleMenuItem");
            Assert.Equal(!style, Settings.AppSettings.TreeDiagramDispNewStyle);
        }

        [Fact]
        public void JointBoardReplaysALineCopiesItAndMergesItBackAsABranch()
        {
            Form1 form = Start();
            Go(form, 1);
            Menu(form, "viewMenuItem", "jointBoardMenuItem");
            // The joint board window is kept in a static field, so it is read from the type rather
            // than from the main form.
            var joint = (JointBoardForm)typeof(JointBoardForm).GetField("form", All).GetValue(null);
            Assert.Equal(SfenOf(N(form).Position), SfenOf(joint.Notation.Position));
            // Moving the pawn from 93 to 94 is played on the joint board only, starting from the
            // main board's position after move 1.
            Play(F<ShogiBan>(joint, "shogiBan1"), 93, 94);
            Assert.Equal("９四歩(93)", MovesOf(joint.Notation));
            Clipboard.SetDataObject("-", true);
            Click(joint, "kifCopyJointBoardMenuItem");
            Assert.Contains("９四歩(93)", Clipboard.GetText());
            // Merging adds the joint board's move as a branch of the current main-record move.
            Click(joint, "mergeJointBoardMenuItem");
            Assert.Contains(N(form).MoveCurrent.Children, c => Kifu.GetMoveString(c) == "９四歩(93)");
        }

        [Fact]
        public void GraphDrawsTheEngineLineOfARecordReadWithEvaluations()
        {
            Form1 form = Start();
            var graph = F<EvalGraphControl>(form, "evalGraph1");
            // The analysis line in Record gives engine 0 a value to draw.
            Assert.True(graph.CanDrawGraph(EvalType.Engine0));
            using (var bmp = new Bitmap(graph.Width, graph.Height))
            {
                graph.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
                // Checks that at least one strongly red pixel was drawn in the graph bitmap.
                Assert.Contains(Enumerable.Range(0, bmp.Width * bmp.Height).Select(i => bmp.GetPixel(i % bmp.Width, i / bmp.Width)), c => c.R > 200 && c.G < 60 && c.B < 60);
            }
        }

        [Theory]
        [InlineData("latestGraphToolStripMenuItem", EvalType.Current)]
        [InlineData("engine0GraphToolStripMenuItem", EvalType.Engine0)]
        [InlineData("engine1GraphToolStripMenuItem", EvalType.Engine1)]
        [InlineData("engine2GraphToolStripMenuItem", EvalType.Engine2)]
        public void GraphMenuTurnsItsLinesOnAndOff(string item, EvalType type)
        {
            Form1 form = Start();
            var graph = F<EvalGraphControl>(form, "evalGraph1");
            bool shown = graph.CanDrawGraph(type);
            // Showing the context menu updates the Checked states before they are compared.
            graph.ContextMenuStrip.Show(graph, Point.Empty);
            Pump(5);
            Assert.Equal(shown, F<ToolStripMenuItem>(form, item).Checked);
            // Clicking the item switches that line's drawing to the opposite state.
            Click(form, item);
            Assert.Equal(!shown, graph.CanDrawGraph(type));
        }
    }
}
