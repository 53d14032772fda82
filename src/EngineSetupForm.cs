/*
 * Edits one engine's name, path and USI options in one of three modes. Add is started by
 * SetModeAdd, edit of a registered engine by SetModeEdit, and live change of a running player by
 * the two-argument constructor. The parameterless constructor needs SetModeAdd or SetModeEdit
 * before the form is shown. ReadEngine starts the engine to learn its author and option
 * definitions. SetOptions merges those definitions with earlier values into the values dictionary
 * that the PropertyGrid edits. OkButton_Click writes the result to Settings.EngineList, or in live
 * mode sends only changed values to the player.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Windows.Forms;
using ShogiGUI.Properties;

namespace ShogiGUI
{
    /// <summary>
    /// エンジン1つの名前・パス・USIオプションの設定
    /// </summary>
    public partial class EngineSetupForm : Form
    {
        /// <summary>
        /// A working copy; Settings.EngineList is touched only in OkButton_Click.
        /// </summary>
        private EngineInfo info = new EngineInfo();
        /// <summary>
        /// -1 means a new engine, so OK appends instead of replacing.
        /// </summary>
        private int engineNo = -1;
        private PlayerUSIEngine player;
        /// <summary>
        /// Option definitions keyed by option name.
        /// </summary>
        private ListDictionary options = new ListDictionary();
        /// <summary>
        /// Current value per non-button option, keyed like options; this is what the grid edits and
        /// OK saves.
        /// </summary>
        private ListDictionary values = new ListDictionary();

        /// <summary>
        /// コンストラクタ (SetModeEdit か SetModeAdd で対象を決める)
        /// </summary>
        public EngineSetupForm()
        {
            InitializeComponent();

            if (Settings.AppSettings.UseDialogFont)
            {
                FontUtils.FontChange(this, FontUtils.CreateFont(Settings.AppSettings.DialogFont, this.Font));
            }
        }

        /// <summary>
        /// 動作中のエンジンのオプションを変更する (名前とパスは変えられない)
        /// </summary>
        public EngineSetupForm(PlayerUSIEngine player, int engineNo) : this()
        {
            this.player = player;
            this.engineNo = engineNo;
            info = new EngineInfo(player.EngineInfo);
            nameTextBox.ReadOnly = true;
            pathTextBox.ReadOnly = true;
            pathButton.Enabled = false;
            // Options come from the already running engine, so no new process is started.
            SetOptions(player.USIEngine.EngineOptions);
            ShowInfo();
        }

        /// <summary>
        /// エンジン名 (OKの後は保存した名前)
        /// </summary>
        public string EngineName
        {
            get { return info.Name; }
        }

        /// <summary>
        /// 登録済みのエンジンを編集する。エンジンを起動してオプションを読む
        /// </summary>
        public void SetModeEdit(int engineNo)
        {
            this.engineNo = engineNo;
            // Copied so that Cancel leaves the stored entry intact.
            info = new EngineInfo(Settings.EngineList[engineNo]);
            if (!ReadEngine(info.Path))
            {
                // 起動できないときは保存してある値だけを編集する
                var saved = new ListDictionary();
                foreach (EngineOption opt in info.OptionList)
                {
                    // Without an engine, types are inferred from the saved values. int becomes a
                    // spin with the full int range, bool becomes a check, and anything else
                    // becomes a string. Each saved value is also its default, so SetOptions keeps
                    // it.
                    saved[opt.Key] = opt.Value is int n ? new USIOptionSpin(USIOptionType.SPIN, n, int.MinValue, int.MaxValue)
                        : new USIOption(opt.Value is bool ? USIOptionType.CHECK : USIOptionType.STRING, opt.Value);
                }
                SetOptions(saved);
            }
            ShowInfo();
        }

        /// <summary>
        /// 新しいエンジンを登録する。起動して名前とオプションを読み、起動できなければfalse
        /// </summary>
        public bool SetModeAdd(string path)
        {
            engineNo = -1;
            info = new EngineInfo { Path = path };
            bool ok = ReadEngine(path);
            // Runs even on failure so the chosen path is shown.
            ShowInfo();
            return ok;
        }

        /// <summary>
        /// エンジンを起動して (usi … usiok) 作者とオプションを読む
        /// </summary>
        private bool ReadEngine(string path)
        {
            Cursor.Current = Cursors.WaitCursor;
            using (var engine = new USIEngine())
            {
                // A relative path is resolved against the executable's folder. For example,
                // "engine\a.exe" becomes that folder plus "\engine\a.exe".
                if (!Path.IsPathRooted(path))
                {
                    path = Path.GetDirectoryName(Application.ExecutablePath) + Path.DirectorySeparatorChar + path;
                }
                if (engine.CheckEngine(path, !Settings.AppSettings.DispWindow) != USIEngineError.NO_ERROR)
                {
                    return false;
                }
                // Only an empty name is replaced by the engine's own name; a name kept from the
                // registered entry or typed by the user stays.
                if (info.Name == string.Empty)
                {
                    info.Name = engine.Name;
                }
                info.Author = engine.Author;
                SetOptions(engine.EngineOptions);
            }
            return true;
        }

        /// <summary>
        /// オプションの一覧をPropertyGridに出す。値は編集中の値、保存した値、初期値の順に採る
        /// </summary>
        private void SetOptions(ListDictionary engineOptions)
        {
            // Earlier values are kept so edits survive re-reading options after the path changes.
            ListDictionary old = values;
            options = engineOptions;
            values = new ListDictionary();
            foreach (DictionaryEntry d in engineOptions)
            {
                var o = (USIOption)d.Value;
                // Button options have no value, so they get no entry in values.
                if (o.Type == USIOptionType.BUTTON)
                {
                    continue;
                }
                object v = old.Contains(d.Key) ? old[d.Key] : info.GetOption((string)d.Key)?.Value;
                // A value is kept only if its runtime type matches the default's type. For
                // example, a stored string for a spin whose default is an int falls back to that
                // default, and so does a missing (null) value.
                values[d.Key] = v != null && v.GetType() == o.DefaultValue.GetType() ? v : o.DefaultValue;
            }
            propertyGrid1.SelectedObject = new EnginePropertyGridAdapter(options, values);
        }

        private void ShowInfo()
        {
            nameTextBox.Text = info.Name;
            pathTextBox.Text = info.Path;
            authorLabel.Text = info.Author;
        }

        /// <summary>
        /// パスの参照ボタン: 別のファイルを選ぶとオプションを読み直す
        /// </summary>
        private void PathButton_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            // The typed name is stored first so ReadEngine's empty-name check keeps it.
            info.Name = nameTextBox.Text;
            if (ReadEngine(openFileDialog1.FileName))
            {
                // The path changes only when the new engine started. On failure ReadEngine returns
                // before SetOptions, so the path and options stay as they were.
                info.Path = openFileDialog1.FileName;
                ShowInfo();
            }
            else
            {
                MyMessageBox.Show(this, Resources.ErrorInitialize_Text, Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// OKボタン: 登録・編集はSettings.EngineListへ、動作中のエンジンには変えた値だけ送る
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            if (player != null)
            {
                // The registered entry is updated only if engineNo is still in range and its name
                // still matches the running engine.
                EngineInfo saved = engineNo >= 0 && engineNo < Settings.EngineList.Count && Settings.EngineList[engineNo].Name == info.Name ? Settings.EngineList[engineNo] : null;
                foreach (DictionaryEntry d in values)
                {
                    // Compares with the value the player last had, or the option's default if it
                    // never had one. Only differing values are sent, and Equals compares the boxed
                    // values.
                    object old = player.EngineInfo.GetOption((string)d.Key)?.Value ?? ((USIOption)options[d.Key]).DefaultValue;
                    if (!d.Value.Equals(old))
                    {
                        player.SendOption((string)d.Key, d.Value);
                        saved?.SetOption((string)d.Key, d.Value);
                    }
                }
                // Live mode never writes name, path or the whole option list.
                return;
            }
            info.Path = pathTextBox.Text;
            // A blank or whitespace-only name falls back to the file name without extension, e.g.
            // "C:\e\foo.exe" gives "foo". A non-blank name is stored untrimmed.
            info.Name = nameTextBox.Text.Trim() != string.Empty ? nameTextBox.Text : Path.GetFileNameWithoutExtension(info.Path);
            // The option list is rebuilt from values, so options the engine no longer reports are
            // dropped.
            info.OptionList.Clear();
            foreach (DictionaryEntry d in values)
            {
                info.OptionList.Add(new EngineOption((string)d.Key, d.Value));
            }
            if (engineNo < 0)
            {
                Settings.EngineList.Add(info);
            }
            else
            {
                Settings.EngineList[engineNo] = info;
            }
        }
    }
}
