using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ShogiAnalyzer;
using ShogiLib;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace ShogiGUI.Tests
{
    /// <summary>
    /// エンジン・対局・解析のダイアログ (エンジン登録、設定、自動解析、ヒント、検討ウィンドウ、振り駒、結果表示)
    /// </summary>
    public class DialogTests : IDisposable
    {
        private static readonly string EnginePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UsiEngine.exe");
        private readonly string folder = Path.Combine(Path.GetTempPath(), "ShogiGUI.Tests." + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initializers run before the constructor body, so these hold the values that were
        /// in place before the swap, for Dispose to put back.
        /// </summary>
        private readonly string savedFolder = Settings.SettingsFolder;
        private readonly List<EngineInfo> savedEngines = Settings.EngineList;
        private readonly AnalyzerSettings savedAnalyzer = Settings.AnalyzerSettings;
        private readonly HintSettings savedHint = Settings.HintSettings;
        private readonly KibitzerSettings savedKibitzer = Settings.KibitzerSettings;

        public DialogTests()
        {
            Settings.SettingsFolder = folder;
            Settings.EngineList = new List<EngineInfo>();
            Settings.AnalyzerSettings = new AnalyzerSettings();
            Settings.HintSettings = new HintSettings();
            Settings.KibitzerSettings = new KibitzerSettings();
        }

        public void Dispose()
        {
            Settings.SettingsFolder = savedFolder;
            Settings.EngineList = savedEngines;
            Settings.AnalyzerSettings = savedAnalyzer;
            Settings.HintSettings = savedHint;
            Settings.KibitzerSettings = savedKibitzer;
        }

        private static T Find<T>(Control form, string name) where T : Control
        {
            // Searches nested controls as well and takes the first match; a name that is not found
            // throws instead of returning null.
            return (T)form.Controls.Find(name, true)[0];
        }

        private static void Click(Control form, string name)
        {
            Find<Button>(form, name).PerformClick();
        }

        private static T Shown<T>(T form) where T : Form
        {
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// 次に開くモーダルの T でOKを押すタイマー
        /// </summary>
        private static Timer PressOkIn<T>() where T : Form
        {
            // A Windows Forms timer ticks on the UI thread's message loop, which keeps running
            // inside ShowDialog, so the tick can find the modal form and click OK. The timer stops
            // after the first dialog it finds.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Modal);
                if (dialog != null)
                {
                    timer.Stop();
                    Click(dialog, "okButton");
                }
            };
            timer.Start();
            // The caller disposes the timer, which also stops it if no dialog ever appeared.
            return timer;
        }

        private static void SetOption(EngineSetupForm setup, string key, object value)
        {
            object options = Find<PropertyGrid>(setup, "propertyGrid1").SelectedObject;
            // Sets the option object shown in the grid through its property descriptor, without
            // going through the grid's own editing.
            TypeDescriptor.GetProperties(options)[key].SetValue(options, value);
        }

        private static void AddNamedEngines(params string[] names)
        {
            foreach (string name in names)
            {
                Settings.EngineList.Add(new EngineInfo { Name = name, Path = EnginePath });
            }
        }

        [Fact]
        public void EngineList_AddReadsTheEngineByUsiAndEditStoresOptions()
        {
            using (var list = Shown(new EngineListForm()))
            using (PressOkIn<EngineSetupForm>())
            {
                // AddEngine is private. It starts the engine, and the setup dialog it opens
                // modally is confirmed by the timer. The list then shows the name from the
                // engine's id name line.
                typeof(EngineListForm).GetMethod("AddEngine", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(list, new object[] { EnginePath });
                Assert.Equal(new[] { "UsiEngine (stand-in)" }, Find<ListBox>(list, "engineListBox").Items.Cast<string>());
            }
            EngineInfo info = Assert.Single(Settings.EngineList);
            Assert.Equal(EnginePath, info.Path);
            Assert.Equal("ShogiGUI project", info.Author);
            // Options keep the order and defaults the engine sent in reply to usi.
            Assert.Equal(new[] { "USI_Hash", "USI_Ponder", "MultiPV", "Threads", "OwnBook", "Style", "Comment", "BookFile" }, info.OptionList.Select(o => o.Key));
            Assert.Equal(16, info.GetOption("USI_Hash").Value);
            Assert.Equal("Capture", info.GetOption("Style").Value);

            using (var setup = new EngineSetupForm())
            {
                setup.SetModeEdit(0);
                // The engine declares a maximum of 10 for MultiPV, and 10 is what is stored for
                // this 99.
                SetOption(setup, "MultiPV", 99);
                SetOption(setup, "Style", "Resign");
                Shown(setup);
                Find<TextBox>(setup, "nameTextBox").Text = "stand-in";
                Click(setup, "okButton");
                Assert.Equal("stand-in", setup.EngineName);
            }
            info = Settings.EngineList[0];
            Assert.Equal("stand-in", info.Name);
            Assert.Equal(10, info.GetMultiPV());
            Assert.Equal("Resign", info.GetOption("Style").Value);
            Assert.Equal(16, info.GetOption("USI_Hash").Value);

            // 起動できない (パスが違う) ときも保存した値は残る
            info.Path = EnginePath + ".missing";
            using (var setup = new EngineSetupForm())
            {
                setup.SetModeEdit(0);
                Click(Shown(setup), "okButton");
            }
            Assert.Equal(10, Settings.EngineList[0].GetMultiPV());
            Assert.Equal(8, Settings.EngineList[0].OptionList.Count);
        }

        [Fact]
        public void EngineList_ReordersAndDeletes()
        {
            AddNamedEngines("A", "B", "C");
            using (var list = Shown(new EngineListForm()))
            {
                var listBox = Find<ListBox>(list, "engineListBox");
                // Moving C up gives A, C, B, and the selection follows C to index 1. Delete then
                // removes C. Because down leaves A, B unchanged and is disabled, the selection
                // ends on the last item.
                listBox.SelectedIndex = 2;
                Click(list, "upButton");
                Assert.Equal(new[] { "A", "C", "B" }, Settings.EngineList.Select(e => e.Name));
                Assert.Equal(1, listBox.SelectedIndex);
                Click(list, "deleteButton");
                Click(list, "downButton");
                Assert.Equal(new[] { "A", "B" }, Settings.EngineList.Select(e => e.Name));
                Assert.Equal(new[] { "A", "B" }, listBox.Items.Cast<string>());
                Assert.False(Find<Button>(list, "downButton").Enabled);
            }
        }

        [Fact]
        public void EngineSetup_RunningEngineGetsOnlyChangedOptionsAndKeepsThem()
        {
            Settings.EngineList.Add(new EngineInfo { Name = "UsiEngine (stand-in)", Path = EnginePath });
            // the engine thread posts its events to the context it was made in: keep them off the test's context
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            var player = new PlayerUSIEngine(PlayerColor.Black, Settings.EngineList[0]);
            try
            {
                Assert.True(player.Init());
                using (var setup = new EngineSetupForm(player, 0))
                {
                    SetOption(setup, "MultiPV", 4);
                    Click(Shown(setup), "okButton");
                }
                // Only the option changed in the form reaches the stored engine, and the running
                // player's info holds it too.
                Assert.Equal(4, player.EngineInfo.GetMultiPV());
                Assert.Equal(new[] { "MultiPV" }, Settings.EngineList[0].OptionList.Select(o => o.Key));
                Assert.Equal(4, Settings.EngineList[0].GetMultiPV());
            }
            finally
            {
                // finally ends and disposes the player even when an assertion fails.
                player.End();
                player.Dispose();
            }
        }

        [Fact]
        public void AnalyzerStart_LoadsAndStoresEverySetting()
        {
            AddNamedEngines("A", "B");
            Settings.AnalyzerSettings.FolderName = "kifu";
            using (var form = Shown(new AnalyzerStartForm()))
            {
                Assert.Equal("kifu", Find<TextBox>(form, "folderTextBox").Text);
                Assert.True(Find<RadioButton>(form, "allRadioButton").Checked);
                Find<ComboBox>(form, "engineCombo").SelectedIndex = 1;
                Find<CheckBox>(form, "timeCheckBox").Checked = false;
                Find<CheckBox>(form, "nodesCheckBox").Checked = true;
                Find<CheckBox>(form, "depthCheckBox").Checked = true;
                Find<NumericUpDown>(form, "timeEdit").Value = 7;
                Find<NumericUpDown>(form, "nodesNumericUpDown").Value = 50000;
                Find<NumericUpDown>(form, "depthNumericUpDown").Value = 12;
                Find<NumericUpDown>(form, "multipvNumericUpDown").Value = 3;
                Find<RadioButton>(form, "selectedRadioButton").Checked = true;
                // The start box is enabled once the selected-range option replaces allRadioButton,
                // which starts checked.
                Assert.True(Find<NumericUpDown>(form, "startNumericUpDown").Enabled);
                Find<NumericUpDown>(form, "startNumericUpDown").Value = 10;
                Find<NumericUpDown>(form, "endNumericUpDown").Value = 20;
                Find<CheckBox>(form, "reverseCheckBox").Checked = true;
                Find<CheckBox>(form, "commentCheckBox").Checked = false;
                Find<CheckBox>(form, "matchRateCheckBox").Checked = false;
                Find<CheckBox>(form, "continuousCheckBox").Checked = true;
                Find<TextBox>(form, "folderTextBox").Text = "/tmp/kifu";
                Find<CheckBox>(form, "subFolderCheckBox").Checked = true;
                Click(form, "okButton");
            }
            AnalyzerSettings s = Settings.AnalyzerSettings;
            // Expected values must have each property's own type, because boxed values compare by
            // type as well; Nodes therefore needs 50000L. EngineNo is the combo index, and
            // SelectedMoves true with CurrentPosition false comes from the selected-range option.
            Assert.Equal(new object[] { 1, false, true, true, 7, 50000L, 12, 3, true, false, 10, 20, true, false, false, true, "/tmp/kifu", true },
                new object[] { s.EngineNo, s.UseTime, s.UseNodes, s.UseDepth, s.Time, s.Nodes, s.Depth, s.MultiPV, s.SelectedMoves, s.CurrentPosition,
                    s.StartPosition, s.EndPosition, s.Reverse, s.CommentInsert, s.MatchRate, s.Continous, s.FolderName, s.SubFolder });
        }

        [Fact]
        public void HintAndKibitzerStart_StoreEngineAndTime()
        {
            AddNamedEngines("A", "B");
            Settings.HintSettings.EngineNo = 5;     // 削除されたエンジンの番号は先頭に戻る
            using (var form = Shown(new HintSetupForm()))
            {
                Assert.Equal(0, Find<ComboBox>(form, "engineCombo").SelectedIndex);
                Find<ComboBox>(form, "engineCombo").SelectedIndex = 1;
                Find<NumericUpDown>(form, "timeEdit").Value = 9;
                Click(form, "okButton");
            }
            Assert.Equal(1, Settings.HintSettings.EngineNo);
            Assert.Equal(9, Settings.HintSettings.Time);

            using (var form = Shown(new KibitzerStartForm()))
            {
                Find<ComboBox>(form, "engineCombo").SelectedIndex = 1;
                // Choosing the limited-time option enables the time box and is stored as Infinite
                // false.
                Find<RadioButton>(form, "limiteRadioButton").PerformClick();
                Assert.True(Find<NumericUpDown>(form, "timeEdit").Enabled);
                Find<NumericUpDown>(form, "timeEdit").Value = 4;
                Find<CheckBox>(form, "autoCheckBox").Checked = true;
                Find<CheckBox>(form, "mateCheckBox").Checked = true;
                Click(form, "okButton");
            }
            KibitzerSettings k = Settings.KibitzerSettings;
            Assert.Equal(new object[] { 1, false, 4, true, true }, new object[] { k.EngineNo, k.Infinite, k.Time, k.AutoAnalyze, k.Mate });
        }

        [Fact]
        public void Furigoma_SwapsWhenToOutnumbersFu()
        {
            using (var form = Shown(new furigomaForm { BlackName = "甲", WhiteName = "乙" }))
            {
                // OK stays disabled until the pieces are tossed.
                Assert.False(Find<Button>(form, "okButton").Enabled);
                Click(form, "tossButton");
                // Counts the pawn faces among the tossed pieces; fewer than three means the sides
                // swap, and the labels show the names accordingly.
                int fu = Find<FurigomaControl>(form, "furigomaControl1").Piece.Count(p => p == FurigomaPiece.Fu);
                Assert.Equal(fu < 3, form.Swap);
                Assert.Contains(form.Swap ? "乙" : "甲", Find<Label>(form, "blackLabel").Text);
                Assert.Contains(form.Swap ? "甲" : "乙", Find<Label>(form, "whiteLabel").Text);
                Assert.True(Find<Button>(form, "okButton").Enabled);
            }
        }

        [Fact]
        public void ResultForms_ShowMateAndMatchRates()
        {
            var texts = new List<string>();
            foreach (ThinkInfoCheckMate result in Enum.GetValues(typeof(ThinkInfoCheckMate)))
            {
                using (var form = Shown(new CheckMateResultForm { CheckMateResult = result, CheckMateNum = 7 }))
                {
                    texts.Add(Find<Label>(form, "messageLabel").Text);
                }
            }
            // Every ThinkInfoCheckMate value must give its own message, and the MATE message must
            // include the count of 7.
            Assert.Equal(texts.Count, texts.Distinct().Count());
            Assert.Contains("7", texts[(int)ThinkInfoCheckMate.MATE]);

            var info = new AnalyzeInfoList { EngineName = "stand-in" };
            using (var form = Shown(new AnalyzeResultForm { Info = info, BlackMoveMatches = 3, BlackMoveCount = 4, WhiteMoveMatches = 0, WhiteMoveCount = 0 }))
            {
                Assert.Equal("stand-in", Find<Label>(form, "engineLabel").Text);
                // The rate is matches over moves as a percentage, so 3 of 4 gives 75%, and with no
                // moves the label reads 0% (0/0).
                Assert.Equal("75% (3/4)", Find<Label>(form, "blackValueLabel").Text);
                Assert.Equal("0% (0/0)", Find<Label>(form, "whiteValueLabel").Text);
            }
        }
    }
}
