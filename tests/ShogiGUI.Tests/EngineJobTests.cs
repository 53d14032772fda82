/*
 * Runs whole jobs of the main window Form1 end to end. Start points Settings at a private temp
 * folder, registers UsiEngine.exe once per style name and shows the window; tests then drive
 * menus, context menus and board moves through reflection. Modal dialogs are answered from a
 * WinForms timer whose ticks keep running inside a dialog's own message loop: answers maps a
 * dialog type to an action, files feeds paths to file dialogs, and seen records which dialogs
 * opened. Exceptions from the UI thread, game events and dialog actions gather in errors and fail
 * the test in Dispose, which also restores every public static Settings field and deletes the
 * folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ShogiGUI.Book;
using ShogiGUI.Dialogs;
using ShogiLib;
using Xunit;

namespace ShogiGUI.Tests
{
    /// <summary>
    /// 対局・エンジン・解析・定跡・検索・しおり・Web取り込みの仕事を、Program.Main と同じメインウィンドウ (Form1) の
    /// メニューとダイアログから代役エンジン (stubs/UsiEngine) で行う
    /// </summary>
    public class EngineJobTests : IDisposable
    {
        /// <summary>
        /// The engine executable in the test output folder. Start registers it once per style, and
        /// the engine-list test feeds it to the file dialog.
        /// </summary>
        private static readonly string EnginePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UsiEngine.exe");
        /// <summary>
        /// Lets the reflection helpers reach public and non-public instance members alike.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        /// <summary>
        /// Four KIF move lines, used whole or cut before the fourth line to give a three-move
        /// record.
        /// </summary>
        private const string Opening = "   1 ７六歩(77)\n   2 ３四歩(33)\n   3 ２六歩(27)\n   4 ８四歩(83)";
        /// <summary>
        /// A fresh folder for each test object, and xUnit builds one object per test, so tests do
        /// not share settings, book or record files.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "ShogiGUI.Tests." + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Values of every public static Settings field, taken when the object is built and before
        /// Start loads settings. Dispose writes them back by position.
        /// </summary>
        private readonly object[] saved = Fields().Select(f => f.GetValue(null)).ToArray();
        /// <summary>開いたモーダルダイアログの型名 (開いた順)</summary>
        private readonly List<string> seen = new List<string>();
        /// <summary>型ごとのダイアログの操作 (なければ閉じるだけ)</summary>
        private readonly Dictionary<Type, Action<Form>> answers = new Dictionary<Type, Action<Form>>();
        /// <summary>ファイルダイアログに順に入れるパス</summary>
        private readonly Queue<string> files = new Queue<string>();
        /// <summary>
        /// Exceptions from the UI thread, game events and dialog actions; Dispose fails the test
        /// unless this list is empty.
        /// </summary>
        private readonly List<Exception> errors = new List<Exception>();
        /// <summary>
        /// Modal forms already answered, each with a stopwatch started at its first answer. An
        /// entry is dropped once its form is hidden, so a reused dialog gets answered again.
        /// </summary>
        private readonly Dictionary<Form, Stopwatch> handled = new Dictionary<Form, Stopwatch>();
        /// <summary>
        /// Polls for modal dialogs every 50 ms once Start has run; Dispose disposes it.
        /// </summary>
        private System.Windows.Forms.Timer dialogTimer;
        private Form1 form;

        public EngineJobTests()
        {
            // The settings folder is redirected before anything loads or saves settings.
            Directory.CreateDirectory(folder);
            Settings.SettingsFolder = folder;
            // Collects exceptions that the WinForms loop reports instead of throwing.
            Application.ThreadException += OnError;
        }

        public void Dispose()
        {
            // Cleanup runs before the errors assert, so a failing test still restores settings and
            // removes its folder. The main window is closed only if a test created it and it is
            // still alive.
            if (form != null && !form.IsDisposed)
            {
                Game.Book = null;
                form.Close();
                form.Dispose();
            }
            dialogTimer?.Dispose();
            // Any JointBoardForm still open is closed as well.
            Application.OpenForms.OfType<JointBoardForm>().ToList().ForEach(f => f.Close());
            Application.ThreadException -= OnError;
            Culture.Change(Language.None);
            FieldInfo[] fields = Fields();
            // Writes the snapshot back by position from a second Fields call.
            for (int i = 0; i < fields.Length; i++)
            {
                fields[i].SetValue(null, saved[i]);
            }
            Directory.Delete(folder, true);
            // 例外 (エンジンのイベントやダイアログの中のものも) はどのテストでも失敗とする
            Assert.Empty(errors);
        }

        private static FieldInfo[] Fields() => typeof(Settings).GetFields(BindingFlags.Static | BindingFlags.Public);
        private void OnError(object sender, ThreadExceptionEventArgs e) => errors.Add(e.Exception);

        /// <summary>Program.Main のように設定を読み、代役エンジンを (EngineListForm のように usi で読んで) 登録してメインウィンドウを出す</summary>
        private void Start(params string[] styles)
        {
            // xunit のコンテキストではエンジンのイベントが UI スレッドに戻らないので WinForms のものにする
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            // A JointBoardForm left over from an earlier test is closed before the new window
            // starts.
            Application.OpenForms.OfType<JointBoardForm>().ToList().ForEach(f => f.Close());
            // Reads settings from the temp folder set in the constructor.
            Settings.Load();
            Settings.AppSettings.Language = Language.Japanese;
            Settings.AppSettings.KomaOto = Settings.AppSettings.ResultSe = Settings.AppSettings.KomaAnimation = false;
            Culture.Change(Settings.AppSettings.Language);
            foreach (string style in styles)
            {
                // For each style, CheckEngine must succeed. The entry is named after the engine
                // plus the style, for example the engine name followed by " Capture". Every option
                // takes its default value except Style, which takes the style.
                var info = new EngineInfo { Path = EnginePath };
                using (var usi = new USIEngine())
                {
                    Assert.Equal(USIEngineError.NO_ERROR, usi.CheckEngine(EnginePath, true));
                    info.Name = usi.Name + " " + style;
                    info.Author = usi.Author;
                    foreach (DictionaryEntry d in usi.EngineOptions)
                    {
                        info.OptionList.Add(new EngineOption((string)d.Key, d.Key.Equals("Style") ? style : ((USIOption)d.Value).DefaultValue));
                    }
                }
                Settings.EngineList.Add(info);
            }
            // The timer is created only here, so dialogs are answered only in tests that call
            // Start.
            dialogTimer = new System.Windows.Forms.Timer { Interval = 50 };
            dialogTimer.Tick += (s, e) => AnswerDialogs();
            dialogTimer.Start();
            ShowMainWindow();
        }

        private void ShowMainWindow()
        {
            form = new Form1();
            // Mono は BeginInvoke で動かした処理の例外を捨てるので、エンジンからのイベントの中の例外はここで拾う
            EventHandler<GameEventArgs> handler = Game.GameEvent;
            // Wraps the game event handler present once Form1 is built. An exception is recorded
            // in errors, then errors.Last(), the same exception, is thrown again so the caller
            // still sees the failure.
            Game.GameEvent = (s, e) => Guard(() => handler(s, e), () => { throw errors.Last(); });
            form.Show();
            // Pumps for 200 ms so start-up work finishes before the entries it leaves in errors
            // and seen are cleared.
            Pump(200);
            // ParseCommandline はテストホストの引数 ("false" など) をファイルとして開こうとする
            errors.Clear();
            seen.Clear();
        }

        /// <summary>開いたモーダルダイアログを一度だけ操作する (ダイアログのメッセージループで動かす)。20秒で閉じる</summary>
        private void AnswerDialogs()
        {
            // 閉じたダイアログ (Mono のファイルダイアログは同じフォームを使い回す) は次に開いたときにまた答える
            foreach (Form f in handled.Keys.Where(f => !f.Visible).ToList())
            {
                handled.Remove(f);
            }
            // Only visible modal forms are considered. A form already answered is only watched:
            // past 20 seconds, a TimeoutException named after its type is recorded and the form is
            // closed.
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
            {
                Stopwatch watch;
                if (handled.TryGetValue(f, out watch))
                {
                    if (watch.ElapsedMilliseconds > 20000)
                    {
                        errors.Add(new TimeoutException(f.GetType().Name));
                        f.Close();
                    }
                    continue;
                }
                // On first sight, the clock starts and the type name is recorded; tests check
                // these names in order.
                handled[f] = Stopwatch.StartNew();
                seen.Add(f.GetType().Name);
                // A form holding a FileDialog in an owner field is treated as a file dialog and
                // given the next queued path. Dequeue throws on an empty queue, and Guard then
                // records the exception and closes the form.
                object owner = f.GetType().GetField("owner", Any)?.GetValue(f);
                Action<Form> act;
                if (owner is FileDialog)
                {
                    act = x =>
                    {
                        // Mono のファイルダイアログは前回のフォルダ (無い Desktop のことも) から始まるので、ファイルのフォルダへ移る
                        string path = files.Dequeue();
                        CallOn(Get(owner, "mwfFileView"), "ChangeDirectory", null, Path.GetDirectoryName(path));
                        ((Control)Get(owner, "fileNameComboBox")).Text = path;
                        ((Button)Get(owner, "openSaveButton")).PerformClick();
                    };
                }
                else if (!answers.TryGetValue(f.GetType(), out act))
                {
                    // Other types use the registered answer, or just close when none is
                    // registered.
                    act = x => x.Close();
                }
                // BeginInvoke runs the action after this tick returns, on the dialog's own message
                // loop. Any exception is recorded and the dialog closed, so the test cannot wait
                // on it forever.
                f.BeginInvoke(new Action(() => Guard(() => act(f), f.Close)));
            }
        }

        /// <summary>action の例外を errors に入れてから onError を行う</summary>
        private void Guard(Action action, Action onError)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                errors.Add(ex);
                onError();
            }
        }

        private static object Get(object target, string name)
        {
            Type type = target.GetType();
            // Walks up the base types until one declares the field, since GetField does not return
            // private fields of base classes. A name that no type declares ends in an exception
            // once the walk passes object.
            while (type.GetField(name, Any) == null)
            {
                type = type.BaseType;
            }
            return type.GetField(name, Any).GetValue(target);
        }

        /// <summary>
        /// Takes the first method with that name and parameter count, so overloads that differ only
        /// in parameter types are not told apart.
        /// </summary>
        private static object CallOn(object target, string name, params object[] args) =>
            target.GetType().GetMethods(Any).First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(target, args);

        private T F<T>(string name) => (T)Get(form, name);
        private object Call(string name, params object[] args) => CallOn(form, name, args);
        /// <summary>
        /// Read from Form1's private field on every use, so it follows a new window after a
        /// restart.
        /// </summary>
        private Game Game => F<Game>("game");
        /// <summary>
        /// Searches all descendants and takes the first match; no match throws at the [0] index.
        /// </summary>
        private static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true)[0];
        private static void Press(Form f, string button = "okButton") => Find<Button>(f, button).PerformClick();
        /// <summary>
        /// Replaces any earlier answer for T; the cast gives the action T's members.
        /// </summary>
        private void Answer<T>(Action<T> act) where T : Form => answers[typeof(T)] = f => act((T)f);

        /// <summary>次に開く T に値を入れて button を押す (名前と値の組: ComboBox は番号、CheckBox は bool、RadioButton は選ぶ、NumericUpDown は数、TextBox は文字列)</summary>
        private void Fill<T>(string button, params object[] pairs) where T : Form => Answer<T>(f =>
        {
            // Pairs alternate name and value. For example, ("blackCombo", 1, "repeatPlayCheckBox",
            // true) selects index 1 and ticks the box. Case order matters: the last case catches
            // TextBox and any other control and takes a string, and the RadioButton case ignores
            // its value.
            for (int i = 0; i < pairs.Length; i += 2)
            {
                switch (Find<Control>(f, (string)pairs[i]))
                {
                    case ComboBox c: c.SelectedIndex = (int)pairs[i + 1]; break;
                    case CheckBox c: c.Checked = (bool)pairs[i + 1]; break;
                    case RadioButton c: c.Checked = true; break;
                    case NumericUpDown c: c.Value = Convert.ToDecimal(pairs[i + 1]); break;
                    case Control c: c.Text = (string)pairs[i + 1]; break;
                }
            }
            // The button is pressed only after every field is set.
            Press(f, button);
        });

        /// <summary>メニュー項目を、親のメニューを開いて (項目の有効・無効が決まってから) 押す</summary>
        private void Menu(string name)
        {
            var item = F<ToolStripItem>(name);
            var parent = item.OwnerItem as ToolStripDropDownItem;
            // Top-level items have no drop-down owner and are pressed without opening anything;
            // the item name becomes the assert message.
            parent?.ShowDropDown();
            Assert.True(item.Enabled, name);
            item.PerformClick();
            parent?.HideDropDown();
            Pump(50);
        }

        /// <summary>control の右クリックメニューを開いて owner の項目 name を押す</summary>
        private void Context(Control control, object owner, string name)
        {
            ContextMenuStrip menu = control.ContextMenuStrip;
            // The menu is shown at (5, 5) in control coordinates. A nested item also has its
            // parent drop-down opened before the Enabled check.
            menu.Show(control, new Point(5, 5));
            var item = (ToolStripMenuItem)Get(owner, name);
            (item.OwnerItem as ToolStripDropDownItem)?.ShowDropDown();
            Assert.True(item.Enabled, name);
            item.PerformClick();
            menu.Close();
            Pump(50);
        }

        /// <summary>
        /// done never returns true and fail is false, so this only processes messages for ms
        /// milliseconds.
        /// </summary>
        private void Pump(int ms) => Until(() => false, ms, false);

        /// <summary>done() になるまでメッセージを処理する</summary>
        private void Until(Func<bool> done, int timeout = 20000, bool fail = true)
        {
            // Polls done, pumping messages and sleeping 10 ms per round. Past the timeout it fails
            // with the dialogs seen so far, unless fail is false.
            var watch = Stopwatch.StartNew();
            while (!done())
            {
                if (watch.ElapsedMilliseconds > timeout)
                {
                    Assert.False(fail, "timed out; dialogs: " + string.Join(", ", seen));
                    return;
                }
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        private void Load(string usi)
        {
            // Replaces the record from a USI position string, moves to its last move, and calls
            // Form1's private NotifyNotationChanged with LOAD so the window shows it.
            Sfen.LoadNotation(Game.Notation, usi);
            Game.Notation.Last();
            Call("NotifyNotationChanged", form, NotationEventId.LOAD);
        }

        /// <summary>
        /// Parses a USI move against the given position, or by default the current one; for
        /// example, "7g7f" from the start.
        /// </summary>
        private MoveDataEx Move(string usi, SPosition position = null) => Sfen.ParseMove(position ?? Game.Notation.Position, usi);
        private string Usi() => Sfen.NotationToString(Game.Notation);
        private int Current => Game.Notation.MoveCurrent.Number;

        /// <summary>盤で指す (盤の MakeMoveEvent と同じ)</summary>
        private void Board(string usi)
        {
            // Calls Form1's board handler directly with the parsed move, then pumps for 50 ms so a
            // reply can follow.
            Call("shogiBan1_MakeMove", F<ShogiBan>("shogiBan1"), new MakeMoveEventArgs(Move(usi)));
            Pump(50);
        }

        /// <summary>
        /// Wraps move lines in the KIF handicap line and column header.
        /// </summary>
        private static string Kif(string moves) => "手合割：平手\n手数----指手---------消費時間--\n" + moves + "\n";

        private string WriteFile(string name, string text)
        {
            // Creates any subfolder in a relative name such as kifs/a.kifu.
            string path = Path.Combine(folder, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>棋譜 (KIF の指し手) から作った定跡を保存してパスを返す</summary>
        private string BookFile(string name, params string[] records)
        {
            var book = new SBook();
            foreach (string moves in records)
            {
                var notation = new SNotation();
                new Kifu(false).FromString(notation, Kif(moves));
                // With Moves = 100, all four Opening moves go in, giving five states counting the
                // start.
                book.Add(notation, new SBookAddOption { Moves = 100 });
            }
            string path = Path.Combine(folder, name);
            SBook.Save(path, book);
            return path;
        }

        /// <summary>定跡タブの読み込みボタンから定跡ファイルを開く</summary>
        private void OpenBook(string path)
        {
            // The path is queued first because the load button opens a file dialog that
            // AnswerDialogs fills from the queue. The book tab is selected so the button is on the
            // shown page.
            files.Enqueue(path);
            var control = F<BookControl>("bookControl1");
            F<TabControl>("tabControl1").SelectedTab = (TabPage)control.Parent;
            Find<Button>(control, "loadButton").PerformClick();
            Assert.NotNull(Game.Book);
        }

        /// <summary>
        /// True for comments that begin with an asterisk followed by the localized analysis text.
        /// </summary>
        private static bool IsAnalysis(string comment) => comment.StartsWith("*" + Properties.Resources.Analysis_Text);

        private static SNotation ReadKif(string path)
        {
            var notation = new SNotation();
            new Kifu(false).Load(notation, path, Encoding.UTF8);
            return notation;
        }

        [Fact]
        public void EngineListAddsEditsAndDeletesThroughTheMenu_32()
        {
            Start();
            Answer<EngineListForm>(f =>
            {
                files.Enqueue(EnginePath);
                Fill<EngineSetupForm>("okButton", "nameTextBox", "代役");
                Press(f, "addButton");
                Answer<EngineSetupForm>(s =>
                {
                    // The setup answer is replaced before set is pressed on entry 0, so that press
                    // changes MultiPV to 3 through the property grid.
                    object options = Find<PropertyGrid>(s, "propertyGrid1").SelectedObject;
                    TypeDescriptor.GetProperties(options)["MultiPV"].SetValue(options, 3);
                    Press(s);
                });
                Find<ListBox>(f, "engineListBox").SelectedIndex = 0;
                Press(f, "setButton");
                f.Close();
            });
            Menu("enginSettingMenuItem");
            EngineInfo info = Assert.Single(Settings.EngineList);
            // Name comes from the setup dialog, MultiPV from the grid edit, and Style reads
            // Capture.
            Assert.Equal(new object[] { "代役", EnginePath, "ShogiGUI project", 3, "Capture" },
                new object[] { info.Name, info.Path, info.Author, info.GetOption("MultiPV").Value, info.GetOption("Style").Value });

            Answer<EngineListForm>(f => { Press(f, "deleteButton"); f.Close(); });
            Menu("enginSettingMenuItem");
            Assert.Empty(Settings.EngineList);
            // Open order: list, file dialog, setup from add, setup from set, then the list again
            // for delete.
            Assert.Equal(new[] { "EngineListForm", "DialogForm", "EngineSetupForm", "EngineSetupForm", "EngineListForm" }, seen);
        }

        [Fact]
        public void EnginesPlayFromTheCurrentPositionAndRepeatPlayShowsTheTally_33()
        {
            Start("Capture");
            // The position also used below for a one-move mate, with black to move and a gold in
            // hand.
            Load("position sfen 4k4/9/4P4/9/9/9/9/9/K8 b G 1");
            // Engine 1 plays both sides from the current position, for two repeated games.
            Fill<GameStartForm>("okButton", "blackCombo", 1, "whiteCombo", 1, "continuRadioButton", true, "repeatPlayCheckBox", true, "repeatPlayUpDown", 2);
            RepeatPlayResultForm result = null;
            Answer<RepeatPlayResultForm>(f => { result = f; f.Close(); });
            Menu("newGameMenuItem");
            Until(() => result != null);
            // Black wins both games, the record ends with white's resignation as move 2, and no
            // per-game result dialog appears during repeat play.
            Assert.Equal(new[] { 2, 0, 0 }, new[] { result.BlackWin, result.WhiteWin, result.Draw });
            Assert.Equal(MoveType.Resign, Game.Notation.MoveCurrent.MoveType);
            Assert.Equal(2, Current);
            Assert.DoesNotContain("PlayResultForm", seen);
        }

        [Fact]
        public void HumanPlaysTheEngineTakesBackResignsAndStops_34()
        {
            Start("Capture");
            Fill<GameStartForm>("okButton", "whiteCombo", 1);
            Menu("newGameMenuItem");
            // The engine plays white; waits until the game is on and the clock timer runs.
            Until(() => Game.GameMode == GameMode.PLAY && F<System.Windows.Forms.Timer>("remainTimer").Enabled);
            Board("7g7f");
            // Waits for the engine's reply as move 2, with black to move and delayThinkFlag
            // cleared.
            Until(() => Current == 2 && Game.Turn == PlayerColor.Black && !(bool)Get(form, "delayThinkFlag"));
            // The take-back removes both the human move and the reply, back to move 0.
            Menu("mattaButton");
            Assert.Equal(0, Current);
            Board("2g2f");
            Until(() => Current == 2 && Game.Turn == PlayerColor.Black && !(bool)Get(form, "delayThinkFlag"));
            Menu("resignToolStripButton");
            Until(() => seen.Contains("PlayResultForm"));
            // Resigning adds move 3 and returns to input mode.
            Assert.Equal(new object[] { MoveType.Resign, 3, GameMode.INPUT }, new object[] { Game.Notation.MoveCurrent.MoveType, Current, Game.GameMode });

            // A second game with engines on both sides is stopped after at least four moves. The
            // stop adds no result dialog, so PlayResultForm appears once, from the resignation.
            Fill<GameStartForm>("okButton", "blackCombo", 1, "whiteCombo", 1);
            Menu("newGameMenuItem");
            Until(() => Current >= 4);
            Menu("stopToolStripButton");
            Until(() => Game.GameMode != GameMode.PLAY);
            Assert.Equal(MoveType.Stop, Game.Notation.MoveCurrent.MoveType);
            Assert.Single(seen, "PlayResultForm");
        }

        [Fact]
        public void GameToolbarFollowsTheTurn_34()
        {
            Start("Capture");
            Fill<GameStartForm>("okButton", "blackCombo", 1);
            Menu("newGameMenuItem");
            // The engine plays black. After its first move the human is to move, so rapid is off
            // while resign and take-back are on.
            Until(() => Game.GameMode == GameMode.PLAY && Current == 1 && !(bool)Get(form, "delayThinkFlag"));   // 駒の動きの後に人の手番
            Assert.Equal(new[] { false, true, true }, new[] { "rapidButton", "resignToolStripButton", "mattaButton" }.Select(name => F<ToolStripItem>(name).Enabled).ToArray());
        }

        [Fact]
        public void ConsiderShowsLinesThatFollowNavigation_35()
        {
            Start("Capture");
            Load("position startpos moves 7g7f 3c3d");
            Answer<ConsiderStartForm>(f => Press(f, "startButton"));
            Menu("considerMenuItem");
            // The analyzer is following when it has a line for the position now shown, compared by
            // hash key.
            Func<bool> follows = () => Game.ThinkInfoAnalyzer.HasPV() && Game.ThinkInfoAnalyzer.Position.HashKey.Equals(Game.Notation.Position.HashKey);
            Until(follows);
            // After ７六歩 ３四歩, the engine's first line starts with 8h2b+.
            Assert.Equal(Move("8h2b+"), Game.ThinkInfoAnalyzer.GetThinkInfoItem(1).MoveDataList[0]);
            ListView list = Find<ConsiderInfoControl>(F<Form>("considerForm"), "considerInfoControl").ListView;
            Until(() => list.Items.Count != 0);
            // 既定の窓の大きさで、横スクロールバーが出ても候補が三行見える
            Rectangle row = list.Items[0].Bounds;
            // Three rows plus a horizontal scroll bar must fit below the first row's top within
            // the client height.
            Assert.True(row.Top + 3 * row.Height + SystemInformation.HorizontalScrollBarHeight <= list.ClientSize.Height, row + " " + list.ClientSize);
            // Left steps back from move 2 to 1. Consideration must catch up with that position
            // while the mode stays CONSIDER.
            Call("ProcessDialogKey", Keys.Left);
            Assert.Equal(1, Current);
            Until(follows);
            Assert.Equal(GameMode.CONSIDER, Game.GameMode);
            Menu("stopToolStripButton");
            Until(() => Game.GameMode != GameMode.CONSIDER);
        }

        [Fact]
        public void AnalysisWritesCommentsShowsTheResultAndItsListActs_36_40()
        {
            Start("Capture");
            Load("position startpos moves 7g7f 3c3d 8h2b+ 3a2b");
            AnalyzeResultForm result = null;
            Answer<AnalyzeResultForm>(f => { result = f; f.Close(); });
            Fill<AnalyzerStartForm>("okButton");
            Menu("analyzerStartMenuItem");
            Until(() => result != null);
            // Each side has two moves, and each side's match count is 1.
            Assert.Equal(new[] { 2, 1, 2, 1 }, new[] { result.BlackMoveCount, result.BlackMoveMatches, result.WhiteMoveCount, result.WhiteMoveMatches });
            List<MoveNode> nodes = Game.Notation.MoveNodes.ToList();
            // Every node after the first, the root, carries an analysis comment.
            Assert.All(nodes.Skip(1), n => Assert.Contains(n.CommentList, IsAnalysis));

            // 解析リスト: 全部選んで分岐に入れ、定跡に評価値を入れ、並べて表示する
            var list = F<AnalyzeListForm>("analyzeListForm");
            Find<Button>(list, "selectAllButton").PerformClick();
            Find<Button>(list, "addBranchButton").PerformClick();
            // Adding all rows as branches leaves at least one node with more than one child.
            Assert.Contains(nodes, n => n.Children.Count > 1);
            // A book of the same four moves; adding from the list gives each of its states exactly
            // one evaluation.
            Game.Book = SBook.Load(BookFile("a.sbk", "   1 ７六歩(77)\n   2 ３四歩(33)\n   3 ２二角成(88)\n   4 同　銀(31)"));
            Context(Find<ListView>(list, "listView1"), list, "addBookMenuItem");
            Assert.All(Game.Book.BookStates, s => Assert.Single(s.Evals));
            Find<Button>(list, "jointBoardButton").PerformClick();
            Assert.True(JointBoardForm.IsFormReady());

            // フォルダの連続解析: 解析した棋譜を書き戻し、結果のダイアログは出さない
            string dir = Path.GetDirectoryName(WriteFile("kifs/a.kifu", Kif("   1 ７六歩(77)\n   2 ３四歩(33)")));
            // Three files in one folder: two records, and c.kifu, which is not a record.
            File.WriteAllText(Path.Combine(dir, "b.kifu"), Kif("   1 ２六歩(27)\n   2 ８四歩(83)"));
            File.WriteAllText(Path.Combine(dir, "c.kifu"), "P1 this is not a record\n");
            Fill<AnalyzerStartForm>("okButton", "continuousCheckBox", true, "folderTextBox", dir);
            seen.Clear();
            Menu("analyzerStartMenuItem");
            // The folder run ends with a message box rather than the result dialog.
            Until(() => seen.Contains("MyMessageBox"));
            // Both records get an analysis comment on their last move, written back to the file,
            // while c.kifu keeps its text.
            Assert.All(new[] { "a.kifu", "b.kifu" }, file => Assert.Contains(ReadKif(Path.Combine(dir, file)).MoveNodes.Last().CommentList, IsAnalysis));
            Assert.Equal("P1 this is not a record\n", File.ReadAllText(Path.Combine(dir, "c.kifu")));   // 棋譜でないファイルは飛ばす
            Assert.DoesNotContain("AnalyzeResultForm", seen);
        }

        [Fact]
        public void HintArrowsMateResultAndThinkInfoActions_37_39()
        {
            Start("Capture");
            Load("position startpos moves 7g7f 3c3d");
            Menu("hintToolStripButton");
            var ban = F<ShogiBan>("shogiBan1");
            // HintInfo may be null or empty until the first reply, hence the null-conditional
            // chain; the first hint arrow is 8h2b+.
            Until(() => ban.HintInfo?.MoveArray.FirstOrDefault()?.Count > 0);
            Assert.Equal(Move("8h2b+"), ban.HintInfo.MoveArray[0][0]);
            // The next job starts only after hint thinking ends.
            Until(() => !Game.IsHintThinking);

            CheckMateResultForm result = null;
            Answer<CheckMateResultForm>(f => { result = f; f.Close(); });
            Load("position sfen 4k4/9/4P4/9/9/9/9/9/K8 b G 1");
            // Makes the mate search write its result into the current move's comments.
            Settings.CheckmateSettings.CommentInsert = true;
            Menu("mateToolStripButton");
            Until(() => result != null);
            // A mate in one is found, and the comment holds the localized search text, the number
            // 1 and the localized moves-in-mate text.
            Assert.Equal(new object[] { ThinkInfoCheckMate.MATE, 1 }, new object[] { result.CheckMateResult, result.CheckMateNum });
            Assert.Contains("*" + Properties.Resources.SearchingMate_Text + " 1" + Properties.Resources.NMovesInCheckMate_Text, string.Join("\n", Game.Notation.MoveCurrent.CommentList));

            // 思考情報ウィンドウ: 読み筋をコメントへ、分岐へ、定跡へ、並べて表示
            Load("position startpos moves 7g7f 3c3d");
            Menu("hintToolStripButton");
            // Waits until the hint is done and black's think info has a line.
            Until(() => !Game.IsHintThinking && Game.ThinkInfoBlack.HasPV());
            var think = Find<ThinkingInformationControl>(F<Form>("thinkingInfoForm"), "bothThinkInformationControl");
            think.ListView.Items.Cast<ListViewItem>().ToList().ForEach(row => row.Selected = true);
            Game.Book = SBook.Load(BookFile("a.sbk", "   1 ７六歩(77)\n   2 ３四歩(33)"));
            // With every row selected, copy to comment, add as branch and add to book run in turn.
            Array.ForEach(new[] { "copyToCommentToolStripMenuItem", "addBranchMenuItem", "bookAddToolStripMenuItem" }, item => Context(think.ListView, think, item));
            think.ListView.SelectedItems.Clear();
            // Only the first row that has a move list is selected for the joint board.
            think.ListView.Items[think.ThinkInfo.Items.FindIndex(i => i.MoveDataList != null)].Selected = true;
            Context(think.ListView, think, "JointBoardMenuItem");
            // Results: a comment starting "* EngineNo", 8h2b+ as the last child of the current
            // move, one evaluation on this position's book state, and an open joint board.
            Assert.Contains(Game.Notation.MoveCurrent.CommentList, c => c.StartsWith("* EngineNo"));
            Assert.Equal(Move("8h2b+"), Game.Notation.MoveCurrent.Children.Last());
            Assert.Single(Game.Book.GetBookState(Game.Notation.Position).Evals);
            Assert.True(JointBoardForm.IsFormReady());
        }

        [Fact]
        public void KibitzerWindowAnalysesTheShownPosition_38()
        {
            Start("Capture");
            Load("position startpos moves 7g7f 3c3d");
            // With auto ticked, the setting is stored, and the kibitzer list fills with lines for
            // the shown position.
            Fill<KibitzerStartForm>("okButton", "autoCheckBox", true);
            Menu("assistMenuItem");
            ListView list = Find<ConsiderInfoControl>(F<Form>("kibitzerForm"), "thinkInfoControl").ListView;
            Until(() => list.Items.Count != 0);
            Assert.True(Settings.KibitzerSettings.AutoAnalyze);
        }

        [Fact]
        public void SetupDialogsStoreTheirSettings_41()
        {
            // Two registered engines, so combo indexes 1 and 2 pick different ones.
            Start("Capture", "Resign");
            // The set button stores settings without starting a game.
            Fill<GameStartForm>("setButton", "whiteCombo", 2);
            Menu("gameSetupMenuItem");
            Assert.Equal(2, Settings.GameSettings.PlayerWhite.PlayerNo);
            // Engine 1 with the limit radio and 7 stores Time 7 and turns Infinite off.
            Fill<ConsiderStartForm>("setButton", "engineCombo", 1, "limiteRadioButton", true, "timeEdit", 7);
            Menu("analyzeSettingMenuItem");
            Assert.Equal(new object[] { 1, 7, false }, new object[] { Settings.ConsiderSettings.EngineNo, Settings.ConsiderSettings.Time, Settings.ConsiderSettings.Infinite });
            Fill<HintSetupForm>("okButton", "engineCombo", 1, "timeEdit", 2);
            Menu("hintSetupMenuItem");
            Assert.Equal(new[] { 1, 2 }, new[] { Settings.HintSettings.EngineNo, Settings.HintSettings.Time });
            // GetTime returns the 9 typed with the limit radio chosen.
            Fill<CheckMateSetupForm>("okButton", "limiteRadioButton", true, "timeEdit", 9);
            Menu("checkmateToolStripMenuItem");
            Assert.Equal(9, Settings.CheckmateSettings.GetTime());
        }

        [Fact]
        public void OptionsChangeTheNotationStyleOfTheMainWindow_42()
        {
            Start();
            MoveStyle before = Settings.AppSettings.MoveStyle;
            // Picks the other style, index 1 when the current style is Kif and 0 otherwise; the
            // record list and the board must both follow it.
            Fill<OptionForm>("okButton", "moveStyleCombo", before == MoveStyle.Kif ? 1 : 0);
            Menu("settingMenuItem");
            Assert.NotEqual(before, Settings.AppSettings.MoveStyle);
            Assert.Equal(Settings.AppSettings.MoveStyle, F<NotationListView>("notationListView1").MoveStyle);
            Assert.Equal(Settings.AppSettings.MoveStyle, F<ShogiBan>("shogiBan1").MoveStyle);
        }

        [Fact]
        public void WebImportLoadsTheRecordAndUpdatesMergeNewMoves_7()
        {
            string served = Kif("   1 ７六歩(77)\n   2 ３四歩(33)");
            var listener = new HttpListener();
            // Next with these bounds picks a port from 20000 to 39999.
            string uri = "http://127.0.0.1:" + new Random().Next(20000, 40000) + "/";
            listener.Prefixes.Add(uri);
            listener.Start();
            listener.BeginGetContext(Serve, null);
            // Re-arms the listener before answering so later requests are served too. Each reply
            // sends the current value of served, which the test changes to make the record grow.
            void Serve(IAsyncResult r)
            {
                HttpListenerContext c = listener.EndGetContext(r);
                listener.BeginGetContext(Serve, null);
                byte[] data = Encoding.UTF8.GetBytes(served);
                c.Response.ContentType = "text/plain; charset=utf-8";
                c.Response.Close(data, false);
            }
            try
            {
                Start();
                Fill<WebImportForm>("okButton", "uriTextBox", uri + "game.kif");
                Menu("webImportMenuItem");
                // The first import gives two moves and stores the URI.
                Assert.Equal(2, Game.Notation.Count);
                Assert.Equal(uri + "game.kif", Settings.AppSettings.WebImportUri);

                // Opening cut before its fourth line gives three moves, and update merges the new
                // third move.
                served = Kif(Opening.Substring(0, Opening.IndexOf("   4")));
                Menu("updateButton");
                Assert.Equal(3, Game.Notation.Count);

                // With a one-second interval and all four moves served, auto update must reach
                // four moves within five seconds.
                Settings.AppSettings.AutoUpdateTimeSec = 1;
                served = Kif(Opening);
                Menu("autoUpdateCheckBox");
                Assert.True(Settings.AppSettings.AutoUpdate);
                Until(() => Game.Notation.Count == 4, 5000);
            }
            finally
            {
                // Closed even when a step fails, so the port is released.
                listener.Close();
            }
        }

        [Fact]
        public void GameHistoryAsksTheUserNameOnce_10()
        {
            Start();
            Fill<NameInputForm>("okButton", "nameTextBox", "shogi_user");
            Menu("warsToolStripMenuItem");
            Assert.Equal("shogi_user", Settings.AppSettings.WarsUserName);
            Menu("warsToolStripMenuItem");
            // The name is kept after the first use, so the second press opens no name dialog.
            Assert.Single(seen, "NameInputForm");
        }

        [Fact]
        public void SearchFindsRecordAndBookCommentsForwardAndBack_17()
        {
            Start();
            // Moves 1 and 3 carry comments containing the search word; the second argument is
            // null.
            Call("LoadKifuFile", WriteFile("c.kif", Kif("   1 ７六歩(77)\n*仕掛け一\n   2 ３四歩(33)\n   3 ２六歩(27)\n*仕掛け二\n   4 ８四歩(83)")), null);
            Fill<SearchDialog>("okButton", "searchTextBox", "仕掛け");
            Menu("searchStripMenuItem");
            // The search stops at the first hit, move 1; F3 goes on to move 3 and Shift+F3 goes
            // back.
            Assert.Equal(1, Current);
            Call("ProcessCmdKey", new Message(), Keys.F3);
            Assert.Equal(3, Current);
            Call("ProcessCmdKey", new Message(), Keys.Shift | Keys.F3);
            Assert.Equal(1, Current);

            OpenBook(BookFile("a.sbk", Opening));
            // The book search must land on move 2 and on the state holding the comment.
            Game.Book.BookStates[2].Comment = "角換わり";
            Fill<SearchDialog>("okButton", "searchTextBox", "角換わり", "bookRadioButton", true);
            Menu("searchStripMenuItem");
            Assert.Equal(2, Current);
            Assert.Equal("角換わり", Game.Book.GetBookState(Game.Notation.Position).Comment);
        }

        [Fact]
        public void MarkersAreSetListedRenamedAndJumpedTo_18()
        {
            Start();
            Call("LoadKifuFile", WriteFile("m.kif", Kif(Opening)), null);
            // Goes to move 2 and registers a marker there.
            Game.Notation.ChangeCurrent(2);
            Fill<MarkerEditForm>("okButton", "markerTextBox", "急戦");
            Menu("markRegistToolStripMenuItem");
            Assert.Equal("急戦", Game.Notation.MoveCurrent.Marker);
            Game.Notation.First();
            string listed = null;
            Fill<MarkerEditForm>("okButton", "markerTextBox", "持久戦");
            // In the marker list, every row is read as number and name, then the first row is
            // selected, jumped to and renamed through the MarkerEditForm answer set above, and the
            // list is closed.
            Answer<MarkerForm>(f =>
            {
                ListView list = Find<ListView>(f, "listView1");
                listed = string.Join(",", list.Items.Cast<ListViewItem>().Select(i => i.SubItems[0].Text + " " + i.SubItems[2].Text));
                list.Items[0].Selected = true;
                Press(f, "jumpButton");
                Press(f, "renameButton");
                Press(f, "closeButton");
            });
            Menu("markToolStripMenuItem");
            // One marker is listed, at move 2; the jump and rename leave the record at move 2 with
            // the new name.
            Assert.Equal("2 急戦", listed);
            Assert.Equal(2, Current);
            Assert.Equal("持久戦", Game.Notation.MoveCurrent.Marker);
        }

        [Fact]
        public void BookMenuMakesSavesClosesOpensAndLoadsTheDefault_43()
        {
            Start();
            Fill<BookNewForm>("okButton", "hirateRadioButton", true);
            Menu("newBookToolStripMenuItem");
            // A new even-game book has a state for the start position.
            Assert.NotNull(Game.Book.GetBookState(new SPosition()));
            string created = Path.Combine(folder, "new.sbk");
            // Save-as takes its path from the file queue.
            files.Enqueue(created);
            Menu("saveAsBookToolStripMenuItem");
            Assert.Single(SBook.Load(created).BookStates);
            Menu("bookCloseStripMenuItem");
            Assert.Null(Game.Book);
            // A file that is not a book brings up a message box and leaves no book loaded.
            files.Enqueue(WriteFile("bad.sbk", "this is no book"));
            Menu("loadBookToolStripMenuItem");
            Assert.Equal("MyMessageBox", seen.Last());
            Assert.Null(Game.Book);

            OpenBook(BookFile("a.sbk", Opening));
            // The label shows the file name without its extension, and the four-move book has five
            // states counting the start.
            Assert.Equal(new object[] { "a", 5 }, new object[] { F<ToolStripItem>("bookLabel").Text, Game.Book.BookStates.Count });
            Game.Book.BookStates[0].Comment = "初手";
            Menu("saveBookToolStripMenuItem");
            Assert.Equal("初手", SBook.Load(Path.Combine(folder, "a.sbk")).BookStates[0].Comment);

            // Registering the saved one-state book as the default and loading it switches both the
            // label and the book.
            var info = new BookInfo { Name = "登録", Path = created };
            Settings.BookList.Add(info);
            Settings.AppSettings.DefaultBook = info.Id;
            Menu("defaultBookLoadToolStripMenuItem");
            Assert.Equal(new object[] { "登録", 1 }, new object[] { F<ToolStripItem>("bookLabel").Text, Game.Book.BookStates.Count });
            Settings.BookList.Add(new BookInfo { Name = "二番目", Path = Path.Combine(folder, "a.sbk") });
            var menu = F<ToolStripMenuItem>("bookToolStripMenuItem");
            menu.ShowDropDown();
            // The second entry of the selection menu loads the second registered book, whose later
            // save goes back to a.sbk.
            F<ToolStripMenuItem>("selectBookToolStripMenuItem").DropDownItems[1].PerformClick();
            menu.HideDropDown();
            Assert.Equal(new object[] { "二番目", 5 }, new object[] { F<ToolStripItem>("bookLabel").Text, Game.Book.BookStates.Count });
            Game.Book.BookStates[0].Comment = "二番目";
            Menu("saveBookToolStripMenuItem");
            Assert.Equal("二番目", SBook.Load(Path.Combine(folder, "a.sbk")).BookStates[0].Comment);
        }

        [Fact]
        public void RegisteredDefaultBookLoadsAtTheNextStartWithItsCriteria_44()
        {
            Start();
            string path = BookFile("a.sbk", Opening);
            // Name, path and moves are typed into the setup dialog that add opens.
            Fill<BookSetupForm>("okButton", "nameTextBox", "序盤", "pathTextBox", path, "movesNumeric", 12);
            Answer<BookManageForm>(f =>
            {
                Press(f, "addButton");
                // Index 1 of the default list becomes the default, and auto-load is ticked.
                Find<ComboBox>(f, "defaultComboBox").SelectedIndex = 1;
                Find<CheckBox>(f, "autoLoadCheckBox").Checked = true;
                f.Close();
            });
            Menu("bookSetupToolStripMenuItem");
            BookInfo info = Assert.Single(Settings.BookList);
            Assert.Equal(new object[] { "序盤", path, 12, info.Id, true },
                new object[] { info.Name, info.Path, info.Moves, Settings.AppSettings.DefaultBook, Settings.AppSettings.BookAutoLoad });

            // 終了して設定を保存し、次に起動したときに読む
            form.Close();
            // After Settings.Load and a new window, the book is in place with its registered name,
            // five states and a moves limit of 12.
            form.Dispose();
            Settings.Load();
            ShowMainWindow();
            Assert.Equal(new object[] { "序盤", 5, 12 }, new object[] { F<ToolStripItem>("bookLabel").Text, Game.Book.BookStates.Count, Game.BookInfo.Moves });
        }

        [Fact]
        public void BookInformationShowsTheFiguresOfTheBook_45()
        {
            Start();
            // Two records, the four Opening moves and ２六歩 followed by resignation, give six
            // states, five moves and two games.
            OpenBook(BookFile("a.sbk", Opening, "   1 ２六歩(27)\n   2 投了"));
            string[] shown = null;
            Answer<BookInfoForm>(f =>
            {
                shown = new[] { "statesLabel", "movesLabel", "gamesLabel" }.Select(n => Find<Label>(f, n).Text).ToArray();
                f.Close();
            });
            Menu("bookInfoToolStripMenuItem");
            Assert.Equal(new[] { "6", "5", "2" }, shown);
        }

        [Fact]
        public void BookEditAddsTheMovesPlayedOnTheBoard_46()
        {
            Start();
            Fill<BookNewForm>("okButton");
            Menu("newBookToolStripMenuItem");
            // Book editing is on for ７六歩 and ３四歩 and off again before ２六歩. Only the first two
            // moves enter the book, while all three enter the record.
            Menu("bookEditToolStripMenuItem");
            Board("7g7f");
            Board("3c3d");
            Menu("bookEditToolStripMenuItem");
            Board("2g2f");
            SBookState first = Game.Book.GetBookState(new SPosition());
            Assert.Equal(Move("7g7f", new SPosition()), first.Moves.Single().GetMoveData());
            Assert.Empty(Assert.Single(first.Moves[0].NextState.Moves).NextState.Moves);
            Assert.Equal(3, Game.Book.BookStates.Count);
            Assert.True(Game.Book.Edited);
            Assert.Equal(3, Game.Notation.Count);
        }

        [Fact]
        public void RecordsMergeIntoTheBookByMenuDropAndPaste_47()
        {
            Start();
            Fill<BookNewForm>("okButton");
            Menu("newBookToolStripMenuItem");
            Func<int> rootMoves = () => Game.Book.GetBookState(new SPosition())?.Moves.Count ?? 0;
            // 取り込みの窓は取り込みを終えると自分で閉じる (閉じると取り消しになる)
            Answer<BookMergeExec>(f => { });
            // The merge window gets an empty answer and closes by itself. The load dialog lowers
            // the minimum games to 1, picks the file through the file button and the queued path,
            // then confirms.
            Answer<BookLoadForm>(f => { Find<NumericUpDown>(f, "minimalGamesNumericUpDown").Value = 1; Press(f, "fileButton"); Press(f); });
            files.Enqueue(WriteFile("1.kifu", Kif("   1 ７六歩(77)")));
            Menu("mergeBookToolStripMenuItem");
            Assert.Equal(1, rootMoves());

            Fill<BookLoadForm>("okButton");
            // Drops files by calling the book control's private DragDrop handler with a file list.
            Action<string[]> drop = files => Call("bookControl1_DragDrop", F<BookControl>("bookControl1"),
                new DragEventArgs(new DataObject(DataFormats.FileDrop, files), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
            drop(new[] { WriteFile("2.kifu", Kif("   1 ２六歩(27)")) });
            Assert.Equal(2, rootMoves());

            Clipboard.SetText(Kif("   1 ５六歩(57)"));
            Menu("pasteBookToolStripMenuItem");
            Assert.Equal(3, rootMoves());

            // 読めない行のある sfen: その行だけ飛ばす。棋譜でない貼り付けは定跡を変えない
            drop(new[] { WriteFile("3.sfen", "position startpos moves 7g7f 7g7f\nposition startpos moves 1g1f\n") });
            // The first line plays 7g7f twice and is skipped, while the second adds 1g1f as a
            // fourth root move.
            Assert.Equal(4, rootMoves());
            // The root's game count shows that pasting text that is not a record changes nothing.
            int games = Game.Book.GetBookState(new SPosition()).Games;
            Clipboard.SetText("this is no record");
            Menu("pasteBookToolStripMenuItem");
            Assert.Equal(games, Game.Book.GetBookState(new SPosition()).Games);

            // 取り込み中の取消: 窓は取り込みが止まるまで開いていて、定跡は変わらない (先頭のファイルは書くまで読めない FIFO)
            string fifo = Path.Combine(folder, "4.sfen");
            // mkfifo makes a named pipe, so reading it blocks until the writer below opens it.
            Process.Start("mkfifo", fifo).WaitForExit();
            bool written = false, closedBeforeWritten = false;
            // The merge window is cancelled at once, and the pipe is written 500 ms later from
            // another thread. closedBeforeWritten turns true if the window closes before that
            // write.
            Answer<BookMergeExec>(f =>
            {
                f.FormClosed += (s, e) => closedBeforeWritten = !written;
                Press(f, "cancelButton");
                System.Threading.Tasks.Task.Run(() =>
                {
                    Thread.Sleep(500);
                    written = true;
                    using (var writer = new StreamWriter(new FileStream(fifo, FileMode.Open, FileAccess.Write)))
                    {
                        writer.Write("position startpos moves 9g9f\n");
                    }
                });
            });
            // The pipe is dropped ahead of a normal record; after cancelling, the root still has
            // four moves.
            drop(new[] { fifo, WriteFile("5.kifu", Kif("   1 ３六歩(37)")) });
            Assert.False(closedBeforeWritten);
            Assert.Equal(4, rootMoves());
        }

        [Fact]
        public void BookTabReordersWeighsMarksDeletesAndPlaysMoves_48()
        {
            Start();
            OpenBook(BookFile("a.sbk", Opening, "   1 ２六歩(27)"));
            var control = F<BookControl>("bookControl1");
            var list = Find<ListView>(control, "bookListView");
            Func<string[]> rows = () => list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
            SBookState root = Game.Book.GetBookState(new SPosition());
            // ２六歩 is listed before ７六歩 at first.
            Assert.Equal(new[] { "▲２六歩(27)", "▲７六歩(77)" }, rows());
            list.Items[1].Selected = true;
            // Both move buttons are visible and end inside the list's right edge.
            Assert.All(new[] { "upButton", "downButton" }, name => Assert.True(Find<Button>(control, name).Visible && Find<Button>(control, name).Right <= list.Right, name));
            // Moving row 1 up swaps both the list and the order of the root's moves.
            Find<Button>(control, "upButton").PerformClick();
            Assert.Equal(new[] { "▲７六歩(77)", "▲２六歩(27)" }, rows());
            Assert.Equal(Move("7g7f"), root.Moves[0].GetMoveData());
            // 変更のたびに一覧が作り直されるので、選び直す
            list.Items[0].Selected = true;
            ((NumericUpDown)Get(control, "weightNumericUpDown")).Value = 7;
            // The box shows 7 and the move's weight becomes 700.
            Assert.Equal(700, root.Moves[0].Weight);
            list.Items[0].Selected = true;
            Context(list, control, "evalForceToolStripMenuItem");
            Assert.Equal(SBookMoveEvalution.Forced, root.Moves[0].Evalution);
            // Deleting asks for confirmation, answered yes; only one message box appears.
            Answer<MyMessageBox>(f => Press(f, "yesButton"));
            list.Items[0].Selected = true;
            Context(list, control, "deleteToolStripMenuItem");
            Assert.Equal(new[] { "▲２六歩(27)" }, rows());
            Assert.Single(root.Moves);
            Assert.Single(seen, "MyMessageBox");
            Assert.True(Game.Book.Edited);

            Rectangle cell = list.Items[0].SubItems[0].Bounds;
            // A click on the first cell of the remaining row plays that move.
            CallOn(control, "bookListView_MouseClick", list, new MouseEventArgs(MouseButtons.Left, 1, cell.X + 2, cell.Y + 2, 0));
            Assert.Equal("position startpos moves 2g2f", Usi());
        }

        [Fact]
        public void SortedBookTabActsOnTheMoveOfTheClickedRow_48()
        {
            Start();
            // Opening is added twice, so ７六歩 has two games against one for ２六歩.
            OpenBook(BookFile("a.sbk", Opening, Opening, "   1 ２六歩(27)"));
            var control = F<BookControl>("bookControl1");
            var list = Find<ListView>(control, "bookListView");
            SBookState root = Game.Book.GetBookState(new SPosition());
            SBookMove seven = root.Moves.Single(m => m.GetMoveData().Equals(Move("7g7f")));
            // Sorting by the games column puts ７六歩 first while root.Moves keeps a different order,
            // so each action must reach its move through the clicked row, not through the row
            // index.
            CallOn(control, "bookListView_ColumnClick", list, new ColumnClickEventArgs(((ColumnHeader)Get(control, "bookGamesColumnHeader")).DisplayIndex));
            Assert.Equal(new[] { "▲７六歩(77)", "▲２六歩(27)" }, list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());   // 対局数の多い順
            Assert.NotSame(seven, root.Moves[0]);
            list.Items[0].Selected = true;
            ((NumericUpDown)Get(control, "weightNumericUpDown")).Value = 7;
            Assert.Equal(700, seven.Weight);
            list.Items[0].Selected = true;
            Context(list, control, "evalForceToolStripMenuItem");
            Assert.Equal(SBookMoveEvalution.Forced, seven.Evalution);
            // Deleting row 1 removes ２六歩 and leaves ７六歩 as the only move.
            list.Items[1].Selected = true;
            Context(list, control, "deleteToolStripMenuItem");
            Assert.Same(seven, Assert.Single(root.Moves));
            Rectangle cell = list.Items[0].SubItems[0].Bounds;
            CallOn(control, "bookListView_MouseClick", list, new MouseEventArgs(MouseButtons.Left, 1, cell.X + 2, cell.Y + 2, 0));
            Assert.Equal("position startpos moves 7g7f", Usi());
        }

        [Fact]
        public void WeightTypedIntoTheBookContextMenuSetsTheWeightOfTheClickedRow_48()
        {
            Start();
            OpenBook(BookFile("a.sbk", Opening, "   1 ２六歩(27)"));
            var control = F<BookControl>("bookControl1");
            var list = Find<ListView>(control, "bookListView");
            SBookState root = Game.Book.GetBookState(new SPosition());
            list.Items[1].Selected = true;
            // Opens the context menu with row 1 selected, then finds the TextBox inside the menu's
            // numeric box.
            list.ContextMenuStrip.Show(list, new Point(5, 5));
            Pump(50);
            TextBox edit = ((ToolStripNumericUpDown)Get(control, "weightToolStripNumericUpDown")).NumericUpDown.Controls.OfType<TextBox>().Single();
            edit.Focus();
            edit.SelectAll();
            // メッセージループと同じく、先に PreProcessMessage (メニューのショートカット探し) に回してから送る
            foreach (var key in new[] { Tuple.Create(Keys.D6, '6'), Tuple.Create(Keys.Enter, '\r') })
            {
                // Each key goes through PreProcessMessage first, and the two messages go to
                // WndProc only if it was not consumed. Typing 6 and then Enter must set row 1's
                // move to 600 and leave the other at 100.
                Message down = Message.Create(edit.Handle, 0x100, (IntPtr)key.Item1, IntPtr.Zero);
                if (!edit.PreProcessMessage(ref down))
                {
                    CallOn(edit, "WndProc", down);
                    CallOn(edit, "WndProc", Message.Create(edit.Handle, 0x102, (IntPtr)key.Item2, IntPtr.Zero));
                }
                Pump(50);
            }
            list.ContextMenuStrip.Close();
            Pump(50);
            Assert.Equal(new[] { 100, 600 }, root.Moves.Select(m => m.Weight).ToArray());
        }

        [Fact]
        public void WeightBoxIsSeenOverTheRowAfterTheBookListIsRebuilt_48()
        {
            Start();
            OpenBook(BookFile("a.sbk", Opening, "   1 ２六歩(27)"));
            var control = F<BookControl>("bookControl1");
            var list = Find<ListView>(control, "bookListView");
            list.Items[0].Selected = true;
            // Moving row 0 down rebuilds the list; row 1 is then selected, and painting gets 200
            // ms to settle.
            Find<Button>(control, "downButton").PerformClick();
            list.Items[1].Selected = true;
            Pump(200);
            // 重みの箱の上下ボタンの所に、選んだ行の水色ではなく箱が映っている
            foreach (Control box in new Control[] { (Control)Get(control, "weightNumericUpDown"), (Control)Get(control, "evalutionComboBox") })
            {
                // Samples one screen pixel, six pixels inside the right edge and half way down,
                // for each box.
                Point point = box.PointToScreen(new Point(box.Width - 6, box.Height / 2));
                using (var bitmap = new Bitmap(1, 1))
                {
                    using (Graphics graphics = Graphics.FromImage(bitmap))
                    {
                        graphics.CopyFromScreen(point, Point.Empty, new Size(1, 1));
                    }
                    Assert.NotEqual(Color.LightBlue.ToArgb(), bitmap.GetPixel(0, 0).ToArgb());
                    Assert.NotEqual(Color.White.ToArgb(), bitmap.GetPixel(0, 0).ToArgb());
                }
            }
        }

        [Fact]
        public void BookCommentEvalAndDiagramWindowsFollowThePosition_49()
        {
            Start();
            OpenBook(BookFile("a.sbk", Opening));
            // The position after ７六歩 gets a comment and one evaluation before the three windows
            // open.
            Game.Book.BookStates[1].Comment = "角道を開ける";
            Game.Book.BookStates[1].Evals.Add(new SBookEval { EvalutionValue = 30, EngineName = "代役" });
            Menu("bookCommentToolStripMenuItem");
            Menu("bookEvalListToolStripMenuItem");
            Menu("bookDiagramToolStripMenuItem");
            Board("7g7f");
            Assert.Equal("角道を開ける", Find<TextBox>(F<BookCommentForm>("bookCommentForm"), "commentTextBox").Text);
            Assert.Single(Find<ListView>(F<Form>("bookEvalForm"), "listView1").Items);
            // After ７六歩 the diagram holds three boxes.
            Assert.Equal(3, ((IList)Get(F<Form>("bookDiagramForm"), "boxes")).Count);
        }

        [Fact]
        public void BookExportsAsKif_50()
        {
            Start();
            OpenBook(BookFile("a.sbk", Opening, "   1 ２六歩(27)"));
            string path = Path.Combine(folder, "export.kifu");
            files.Enqueue(path);
            Menu("exportBookToolStripMenuItem");
            SNotation notation = ReadKif(path);
            // The export has two first moves, and one branch runs on through four moves.
            Assert.Equal(2, notation.MoveFirst.Children.Count);
            Assert.Contains(notation.MoveFirst.Children, c => c.Children.Count == 1 && c.Children[0].Children[0].Children.Count == 1);
        }

        [Fact]
        public void BookArrowsShowAndTheEnginePlaysFromTheBook_51()
        {
            Start("Capture");
            // A book whose first move for black is ５八玉. With the book on, the engine plays 5i5h
            // instead of its own move.
            var info = new BookInfo { Name = "玉", Path = BookFile("a.sbk", "   1 ５八玉(59)\n   2 ５二玉(51)") };
            Settings.BookList.Add(info);
            Settings.AppSettings.DefaultBook = info.Id;
            Menu("bookButton");
            Assert.True(F<ToolStripButton>("bookButton").Checked);
            // Turning the book on gives the board a book state to show.
            Assert.NotNull(Get(F<ShogiBan>("shogiBan1"), "bookState"));

            // 代役エンジンは定跡がなければ ▲９六歩 を指す
            Fill<GameStartForm>("okButton", "blackCombo", 1, "blackBookcheckBox", true, "blackBookComboBox", 0);
            // Black is engine 1, using book 0.
            Menu("newGameMenuItem");
            Until(() => Current >= 1);
            Assert.Equal("position startpos moves 5i5h", Usi());
            Menu("stopToolStripButton");
        }

        [Fact]
        public void HelpShowsTheVersionAndOpensPagesWithoutFailing_52()
        {
            Start();
            // The help pages open without errors, and the first dialog seen is the version dialog.
            Menu("versionInfoMenuItem");
            Menu("homePageMenuItem");
            Menu("howToMenuItem");
            Assert.Equal("VersionFrom", seen[0]);
        }
    }
}
