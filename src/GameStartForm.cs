/*
 * Presents a modal dialog for setting up a game between the human player and engines from
 * Settings.EngineList, then writes the choices back to the shared Settings store. On load, both
 * player combos are filled with the human entry at index 0 followed by each engine. LoadSetup then
 * copies Settings.GameSettings into the controls, and UpdateControlState enables or relabels
 * controls to match. While the dialog is open, event handlers keep the name boxes, time controls
 * and book controls consistent with each other. The OK and set buttons both call StoreSetup, which
 * writes the controls back to Settings and fills BlackName and WhiteName; GetGameStartParam then
 * reports the chosen game.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using ShogiLib;

namespace ShogiGUI
{
    /// <summary>
    /// Dialog whose controls mirror Settings.GameSettings and parts of Settings.AppSettings; beyond
    /// the controls, its only state is BlackName, WhiteName and OnlySetup.
    /// </summary>
    public class GameStartForm : Form
    {
        private IContainer components;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.GroupBox blackGroupBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button blackSetButton;
        /// <summary>
        /// Free-text display name for black; its Modified flag marks a name typed by the user,
        /// which the combo handlers keep and StoreSetup saves.
        /// </summary>
        private System.Windows.Forms.TextBox blackNameTextBox;
        /// <summary>
        /// Index 0 is the human entry added in GameStartForm_Load, and index n &gt; 0 is engine n -
        /// 1 of Settings.EngineList, which the set buttons rely on.
        /// </summary>
        private System.Windows.Forms.ComboBox blackCombo;
        private System.Windows.Forms.GroupBox teaiwariGroupBox;
        /// <summary>
        /// Its index is cast straight to Handicap in both directions, so the item order in
        /// InitializeComponent must match the enum's values; index 0 is the one that keeps the
        /// black and white labels.
        /// </summary>
        private System.Windows.Forms.ComboBox handicapCombo;
        /// <summary>
        /// Checked when the game continues from the current position; its Checked value is what the
        /// handlers pass to the default-name helpers as nowPosition.
        /// </summary>
        private System.Windows.Forms.RadioButton continuRadioButton;
        private System.Windows.Forms.RadioButton newRadioButton;
        private System.Windows.Forms.GroupBox timeGroupBox;
        private System.Windows.Forms.Label label7;
        /// <summary>
        /// Read as a decimal and cast to int for the settings; its maximum is set to 99999 in
        /// InitializeComponent.
        /// </summary>
        private System.Windows.Forms.NumericUpDown blackByoyomiEdit;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox whiteGroupBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button whiteSetButton;
        private System.Windows.Forms.TextBox whiteNameTextBox;
        private System.Windows.Forms.ComboBox whiteCombo;
        private System.Windows.Forms.GroupBox setGroupBox;
        private System.Windows.Forms.CheckBox coutDownCheckBox;
        private System.Windows.Forms.CheckBox komaotoCheckBox;
        private System.Windows.Forms.CheckBox dispThinkCheckBox;
        private System.Windows.Forms.CheckBox commentCheckBox;
        private System.Windows.Forms.GroupBox autoSaveGroupBox;
        private System.Windows.Forms.Button setButton;
        private System.Windows.Forms.CheckBox timeoutCheckBox;
        private System.Windows.Forms.GroupBox timeWhiteGroupBox;
        /// <summary>
        /// While unchecked, white's time and byoyomi are held equal to black's by the black
        /// ValueChanged handlers and by whiteTimeCheckBox_Click.
        /// </summary>
        private System.Windows.Forms.CheckBox whiteTimeCheckBox;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.NumericUpDown whiteByoyomiEdit;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.CheckBox autoSaveCheckBox;

        /// <summary>
        /// Names exchanged with the caller: when continuing from the current position a non-empty
        /// value seeds the default name box, and StoreSetup overwrites both with the final names.
        /// </summary>
        public string BlackName;
        public string WhiteName;
        /// <summary>
        /// When true, the form only edits settings: the OK button is hidden, and the set button,
        /// relabeled OK, is the way to save.
        /// </summary>
        public bool OnlySetup = false;
        /// <summary>
        /// Shared by both time pickers; its click handler finds the target picker through
        /// SourceControl.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip timeContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem10min;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem30min;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1hour;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1_5hour;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2hour;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3hour;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4hour;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem5hour;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem6hour;
        /// <summary>
        /// Shared by both byoyomi boxes and routed the same way as the time menu.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip byoyomiMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem10sec;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem30sec;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem60sec;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox repeatPlayCheckBox;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem0sec;
        private System.Windows.Forms.Button folderButton;
        private System.Windows.Forms.TextBox folderTextBox;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1min;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.NumericUpDown repeatPlayUpDown;
        private System.Windows.Forms.CheckBox disableSoundCheckBox;
        private System.Windows.Forms.NumericUpDown darwPlayUpDown;
        private System.Windows.Forms.CheckBox drawCheckBox;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.CheckBox oneCheckBox;
        private System.Windows.Forms.Button changeButton;
        private System.Windows.Forms.Button furigomaButton;
        private System.Windows.Forms.ToolTip toolTip1;
        /// <summary>
        /// Its int Value is read and written directly as the settings' Time, and preset menu values
        /// are assigned to it unchanged.
        /// </summary>
        private TimePickerControl blackTimePicker;
        private TimePickerControl whiteTimePicker;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox blackBookcheckBox;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.CheckBox whiteBookcheckBox;
        private System.Windows.Forms.ComboBox blackBookComboBox;
        private System.Windows.Forms.Button blackBookButton;
        private System.Windows.Forms.Button whiteBookButton;
        private System.Windows.Forms.ComboBox whiteBookComboBox;
        private System.Windows.Forms.CheckBox swapPlayerCheckBox;
        private System.Windows.Forms.CheckBox alwaysWakeupCheckBox;
        private System.Windows.Forms.CheckBox resultCheckBox;
        private CheckBox lowPriority;

        /// <summary>
        /// Controls must exist before FontUtils can change their fonts, so the optional dialog font
        /// is applied after InitializeComponent.
        /// </summary>
        public GameStartForm()
        {
            InitializeComponent();
            if( Settings.AppSettings.UseDialogFont )
            {
                FontUtils.FontChange( this, FontUtils.CreateFont( Settings.AppSettings.DialogFont, this.Font ) );
            }
        }

        /// <summary>
        /// Builds the start parameters from the current control values. The names come from the
        /// BlackName and WhiteName fields, so they reflect this dialog only after StoreSetup has
        /// run.
        /// </summary>
        public GameStartParam GetGameStartParam()
        {
            GameStartParam param = new GameStartParam();
            // These are combo indexes, so 0 means the human and an engine is its EngineList
            // position plus one.
            param.BlackNo = blackCombo.SelectedIndex;
            param.WhiteNo = whiteCombo.SelectedIndex;
            param.BlackName = BlackName;
            param.WhiteName = WhiteName;
            param.BlackTime = blackTimePicker.Value;
            param.BlackByoyomi = (int)blackByoyomiEdit.Value;

            param.WhiteTime = whiteTimePicker.Value;
            param.WhiteByoyomi = (int)whiteByoyomiEdit.Value;
            // Direct cast; it relies on the combo item order matching Handicap's values.
            param.Handicap = (Handicap)handicapCombo.SelectedIndex;
            if( newRadioButton.Checked )
            {
                param.GameStartPosition = GameStartPosition.InitialPosition;
            }
            else
            {
                param.GameStartPosition = GameStartPosition.NowPosition;
            }
            param.BlackUseBook = blackBookcheckBox.Checked;
            param.WhiteUseBook = whiteBookcheckBox.Checked;
            // A book combo with no selection (index -1, as when Settings.BookList is empty) yields
            // Guid.Empty instead of a book id.
            if( blackBookComboBox.SelectedIndex >= 0 )
            {
                param.BlackBook = Settings.BookList[blackBookComboBox.SelectedIndex].Id;
            }
            else
            {
                param.BlackBook = Guid.Empty;
            }
            if( whiteBookComboBox.SelectedIndex >= 0 )
            {
                param.WhiteBook = Settings.BookList[whiteBookComboBox.SelectedIndex].Id;
            }
            else
            {
                param.WhiteBook = Guid.Empty;
            }
            param.SwapPlayer = swapPlayerCheckBox.Checked;
            param.AlwaysWakeUp = alwaysWakeupCheckBox.Checked;
            return param;

        }

        /// <summary>
        /// Copies saved settings into the controls. The player combos must already be filled,
        /// because PlayerSelect and the default-name helpers index into their items.
        /// </summary>
        private void LoadSetup()
        {
            // Player combos are set first because the default-name helpers compare against the
            // selected item text.
            blackCombo.SelectedIndex = PlayerSelect( blackCombo, Settings.GameSettings.PlayerBlack );
            whiteCombo.SelectedIndex = PlayerSelect( whiteCombo, Settings.GameSettings.PlayerWhite );
            // nowPosition here comes from the saved start position, not from the radio buttons,
            // which are set only below.
            blackNameTextBox.Text = string.Copy( GetBlackDefaultName( Settings.GameSettings.GameStartPosition == GameStartPosition.NowPosition ) );
            whiteNameTextBox.Text = string.Copy( GetWhiteDefaultName( Settings.GameSettings.GameStartPosition == GameStartPosition.NowPosition ) );
            if( Settings.GameSettings.GameStartPosition == GameStartPosition.NowPosition )
            {
                continuRadioButton.Checked = true;
            }
            else
            {
                newRadioButton.Checked = true;
            }
            // Setting this index raises SelectedIndexChanged and so runs UpdateControlState while
            // later controls still hold their initial values; GameStartForm_Load calls
            // UpdateControlState again after loading.
            handicapCombo.SelectedIndex = (int)Settings.GameSettings.Handicap;
            blackTimePicker.Value = Settings.GameSettings.PlayerBlack.Time;
            blackByoyomiEdit.Value = Settings.GameSettings.PlayerBlack.Byoyomi;
            // Without separate white time, white's controls show black's values, the same pairing
            // the ValueChanged handlers keep during editing.
            if( Settings.GameSettings.UseWhiteTime )
            {
                whiteTimePicker.Value = Settings.GameSettings.PlayerWhite.Time;
                whiteByoyomiEdit.Value = Settings.GameSettings.PlayerWhite.Byoyomi;
            }
            else
            {
                whiteTimePicker.Value = Settings.GameSettings.PlayerBlack.Time;
                whiteByoyomiEdit.Value = Settings.GameSettings.PlayerBlack.Byoyomi;
            }
            // Setting Checked in code raises no Click, so whiteTimeCheckBox_Click does not run
            // here and the values loaded above stay.
            whiteTimeCheckBox.Checked = Settings.GameSettings.UseWhiteTime;
            commentCheckBox.Checked = Settings.GameSettings.CommentInsert;
            dispThinkCheckBox.Checked = Settings.GameSettings.EnableThknkInfo;
            komaotoCheckBox.Checked = Settings.AppSettings.KomaOto;
            coutDownCheckBox.Checked = Settings.GameSettings.CoundDownSound;
            timeoutCheckBox.Checked = Settings.GameSettings.DisableTimeout;
            disableSoundCheckBox.Checked = Settings.GameSettings.DisableSound;

            repeatPlayCheckBox.Checked = Settings.GameSettings.RepeatPlay;
            repeatPlayUpDown.Value = Settings.GameSettings.NumberOfRepeatPlay;
            drawCheckBox.Checked = Settings.GameSettings.DrawPlay;
            darwPlayUpDown.Value = Settings.GameSettings.NumberOfDrawPlay;
            autoSaveCheckBox.Checked = Settings.GameSettings.AutoSave;
            folderTextBox.Text = Settings.GameSettings.AutoSaveFolder;
            oneCheckBox.Checked = Settings.GameSettings.OneNotation;
            resultCheckBox.Checked = Settings.GameSettings.ResultComment;
            // Clearing Modified marks the loaded names as defaults, so a later player change may
            // replace them; user typing sets the flag again.
            blackNameTextBox.Modified = false;
            whiteNameTextBox.Modified = false;

            blackBookcheckBox.Checked = Settings.GameSettings.BlackUseBook;
            whiteBookcheckBox.Checked = Settings.GameSettings.WhiteUseBook;
            // Both book combos get the same items in Settings.BookList order, so a combo index is
            // also a BookList index; StoreSetup, GetGameStartParam and SwapPlayer rely on this.
            foreach( BookInfo bookInfo in Settings.BookList )
            {
                blackBookComboBox.Items.Add( bookInfo.Name );
                whiteBookComboBox.Items.Add( bookInfo.Name );
            }
            // BookInfo.GetIndex maps the saved book id back to a list position for the selection.
            blackBookComboBox.SelectedIndex = BookInfo.GetIndex( Settings.BookList, Settings.GameSettings.BlackBook );
            whiteBookComboBox.SelectedIndex = BookInfo.GetIndex( Settings.BookList, Settings.GameSettings.WhiteBook );
            swapPlayerCheckBox.Checked = Settings.GameSettings.SwapPlayer;
            alwaysWakeupCheckBox.Checked = Settings.GameSettings.AlwaysWakeUp;
            lowPriority.Checked = Settings.AppSettings.LowPriority;
        }

        /// <summary>
        /// Writes every control back to Settings and computes BlackName and WhiteName. Both the OK
        /// and set buttons call it before the form closes.
        /// </summary>
        private void StoreSetup()
        {
            Settings.GameSettings.PlayerBlack.PlayerNo = blackCombo.SelectedIndex;
            // The item text is stored beside the index so PlayerSelect can find the same engine
            // again if its position in the list changes.
            Settings.GameSettings.PlayerBlack.Player = blackCombo.Items[blackCombo.SelectedIndex].ToString();
            // Only a name the user has edited becomes the saved name; defaults derived from the
            // selection are not written back.
            if( blackNameTextBox.Modified )
                Settings.GameSettings.PlayerBlack.Name = string.Copy( blackNameTextBox.Text );
            Settings.GameSettings.PlayerWhite.PlayerNo = whiteCombo.SelectedIndex;
            Settings.GameSettings.PlayerWhite.Player = whiteCombo.Items[whiteCombo.SelectedIndex].ToString();
            if( whiteNameTextBox.Modified )
                Settings.GameSettings.PlayerWhite.Name = string.Copy( whiteNameTextBox.Text );
            Settings.GameSettings.PlayerBlack.Time = blackTimePicker.Value;
            Settings.GameSettings.PlayerBlack.Byoyomi = (int)blackByoyomiEdit.Value;
            Settings.GameSettings.PlayerWhite.Time = whiteTimePicker.Value;
            Settings.GameSettings.PlayerWhite.Byoyomi = (int)whiteByoyomiEdit.Value;
            Settings.GameSettings.UseWhiteTime = whiteTimeCheckBox.Checked;
            if( newRadioButton.Checked )
            {
                Settings.GameSettings.GameStartPosition = GameStartPosition.InitialPosition;
            }
            else
            {
                Settings.GameSettings.GameStartPosition = GameStartPosition.NowPosition;
            }
            Settings.GameSettings.Handicap = (Handicap)handicapCombo.SelectedIndex;
            Settings.GameSettings.CommentInsert = commentCheckBox.Checked;
            Settings.GameSettings.EnableThknkInfo = dispThinkCheckBox.Checked;
            Settings.AppSettings.KomaOto = komaotoCheckBox.Checked;
            Settings.GameSettings.CoundDownSound = coutDownCheckBox.Checked;
            Settings.GameSettings.DisableTimeout = timeoutCheckBox.Checked;
            Settings.GameSettings.DisableSound = disableSoundCheckBox.Checked;
            Settings.GameSettings.RepeatPlay = repeatPlayCheckBox.Checked;
            Settings.GameSettings.NumberOfRepeatPlay = (int)repeatPlayUpDown.Value;
            Settings.GameSettings.DrawPlay = drawCheckBox.Checked;
            Settings.GameSettings.NumberOfDrawPlay = (int)darwPlayUpDown.Value;
            Settings.GameSettings.AutoSave = autoSaveCheckBox.Checked;
            Settings.GameSettings.AutoSaveFolder = folderTextBox.Text;
            // An empty name box falls back to the selected combo item text, for example an
            // engine's name, so BlackName is never left empty while that text is not.
            if( blackNameTextBox.Text.Length == 0 )
            {
                BlackName = blackCombo.Items[blackCombo.SelectedIndex].ToString();
            }
            else
            {
                BlackName = string.Copy( blackNameTextBox.Text );
            }
            if( whiteNameTextBox.Text.Length == 0 )
            {
                WhiteName = whiteCombo.Items[whiteCombo.SelectedIndex].ToString();
            }
            else
            {
                WhiteName = string.Copy( whiteNameTextBox.Text );
            }
            Settings.GameSettings.OneNotation = oneCheckBox.Checked;
            Settings.GameSettings.ResultComment = resultCheckBox.Checked;
            Settings.GameSettings.BlackUseBook = blackBookcheckBox.Checked;
            Settings.GameSettings.WhiteUseBook = whiteBookcheckBox.Checked;
            // With no book selected, the previously saved id is left as it was, whereas
            // GetGameStartParam reports Guid.Empty for the same case.
            if( blackBookComboBox.SelectedIndex >= 0 )
            {
                Settings.GameSettings.BlackBook = Settings.BookList[blackBookComboBox.SelectedIndex].Id;
            }
            if( whiteBookComboBox.SelectedIndex >= 0 )
            {
                Settings.GameSettings.WhiteBook = Settings.BookList[whiteBookComboBox.SelectedIndex].Id;
            }
            Settings.GameSettings.SwapPlayer = swapPlayerCheckBox.Checked;
            Settings.GameSettings.AlwaysWakeUp = alwaysWakeupCheckBox.Checked;
            Settings.AppSettings.LowPriority = lowPriority.Checked;

        }

        /// <summary>
        /// Resolves a saved player to a combo index. The saved index wins if it is in range and its
        /// item text still matches; otherwise the first item with the saved text is used, and 0,
        /// the human entry, when none matches. Example: items You, A, B with saved index 2 and text
        /// A: item 2 is B, so the loop returns 1.
        /// </summary>
        private int PlayerSelect( ComboBox combo, PlayerSettings player_settings )
        {
            if( player_settings.PlayerNo < combo.Items.Count )
            {
                if( combo.Items[player_settings.PlayerNo].Equals( player_settings.Player ) )
                {
                    return player_settings.PlayerNo;
                }
            }
            for( int index = 0; index < combo.Items.Count; ++index )
            {
                if( (string)combo.Items[index] == player_settings.Player )
                    return index;
            }
            return 0;
        }

        /// <summary>
        /// Chooses the name shown for black. With nowPosition true, a non-empty BlackName from the
        /// caller is preferred over the saved name, and BlackName must then hold a string since its
        /// Length is read; the result is then normalized against the selection.
        /// </summary>
        private string GetBlackDefaultName( bool nowPosition )
        {
            string defaultName = string.Empty;
            if( nowPosition )
            {
                if( BlackName.Length == 0 )
                {
                    defaultName = Settings.GameSettings.PlayerBlack.Name;
                }
                else
                {
                    defaultName = string.Copy( BlackName );
                }
            }
            else
            {
                defaultName = Settings.GameSettings.PlayerBlack.Name;
            }
            // A name equal to the selected item text adds nothing, so it is blanked; for example
            // saved name A with engine A selected gives an empty box.
            if( defaultName == blackCombo.Items[blackCombo.SelectedIndex].ToString() )
            {
                defaultName = string.Empty;
            }
            // The user's own name is kept only while the human entry at index 0 is selected, so it
            // does not carry over to an engine side.
            if( defaultName == Settings.AppSettings.UserName )
            {
                if( blackCombo.SelectedIndex != 0 )
                {
                    defaultName = string.Empty;
                }
            }
            // An empty result on the human side becomes the user name; on an engine side it stays
            // empty, and StoreSetup later substitutes the item text.
            if( defaultName == string.Empty )
            {
                if( blackCombo.SelectedIndex == 0 )
                {
                    defaultName = Settings.AppSettings.UserName;
                }
            }
            return defaultName;
        }

        /// <summary>
        /// Applies the same three normalization steps as GetBlackDefaultName to the name already in
        /// the box, so a typed name survives a player change unless it equals the new item text or
        /// is the user name on an engine side.
        /// </summary>
        private string GetBlackName()
        {
            string defaultName = blackNameTextBox.Text;
            if( defaultName == blackCombo.Items[blackCombo.SelectedIndex].ToString() )
            {
                defaultName = string.Empty;
            }
            if( defaultName == Settings.AppSettings.UserName )
            {
                if( blackCombo.SelectedIndex != 0 )
                {
                    defaultName = string.Empty;
                }
            }
            if( defaultName == string.Empty )
            {
                if( blackCombo.SelectedIndex == 0 )
                {
                    defaultName = Settings.AppSettings.UserName;
                }
            }
            return defaultName;
        }

        /// <summary>
        /// White counterpart of GetBlackDefaultName, reading WhiteName and the white combo.
        /// </summary>
        private string GetWhiteDefaultName( bool nowPosition )
        {
            string defaultName = string.Empty;
            if( nowPosition )
            {
                if( WhiteName.Length == 0 )
                {
                    defaultName = Settings.GameSettings.PlayerWhite.Name;
                }
                else
                {
                    defaultName = string.Copy( WhiteName );
                }
            }
            else
            {
                defaultName = Settings.GameSettings.PlayerWhite.Name;
            }
            if( defaultName == whiteCombo.Items[whiteCombo.SelectedIndex].ToString() )
            {
                defaultName = string.Empty;
            }
            if( defaultName == Settings.AppSettings.UserName )
            {
                if( whiteCombo.SelectedIndex != 0 )
                {
                    defaultName = string.Empty;
                }
            }
            if( defaultName == string.Empty )
            {
                if( whiteCombo.SelectedIndex == 0 )
                {
                    defaultName = Settings.AppSettings.UserName;
                }
            }
            return defaultName;
        }

        /// <summary>
        /// White counterpart of GetBlackName, reading the white name box and combo.
        /// </summary>
        private string GetWhiteName()
        {
            string defaultName = whiteNameTextBox.Text;
            if( defaultName == whiteCombo.Items[whiteCombo.SelectedIndex].ToString() )
            {
                defaultName = string.Empty;
            }
            if( defaultName == Settings.AppSettings.UserName )
            {
                if( whiteCombo.SelectedIndex != 0 )
                {
                    defaultName = string.Empty;
                }
            }
            if( defaultName == string.Empty )
            {
                if( whiteCombo.SelectedIndex == 0 )
                {
                    defaultName = Settings.AppSettings.UserName;
                }
            }
            return defaultName;
        }

        /// <summary>
        /// Recomputes enabled states and side labels from the current selections; the load routine
        /// and most handlers call it after a change.
        /// </summary>
        private void UpdateControlState()
        {
            // Engine settings exist only for engines, so the set button is disabled for the human
            // entry.
            if( blackCombo.SelectedIndex == 0 )
            {
                blackSetButton.Enabled = false;
            }
            else
            {
                blackSetButton.Enabled = true;
            }

            if( whiteCombo.SelectedIndex == 0 )
            {
                whiteSetButton.Enabled = false;
            }
            else
            {
                whiteSetButton.Enabled = true;
            }
            if( whiteTimeCheckBox.Checked )
            {
                whiteTimePicker.Enabled = true;
                whiteByoyomiEdit.Enabled = true;
            }
            else
            {
                whiteTimePicker.Enabled = false;
                whiteByoyomiEdit.Enabled = false;
            }
            // A handicap applies only to a new game; then the side labels are switched to the
            // handicap roles by replacing the Black_Text and White_Text substrings. Each direction
            // changes nothing when its source text is absent, so repeating a call leaves the
            // labels as they are.
            if( newRadioButton.Checked && handicapCombo.SelectedIndex != 0 )
            {
                blackGroupBox.Text = blackGroupBox.Text.Replace( Properties.Resources.Black_Text, Properties.Resources.Taker_Text );
                whiteGroupBox.Text = whiteGroupBox.Text.Replace( Properties.Resources.White_Text, Properties.Resources.Giver_Text );
                whiteTimeCheckBox.Text = whiteTimeCheckBox.Text.Replace( Properties.Resources.White_Text, Properties.Resources.Giver_Text );
                blackBookcheckBox.Text = blackBookcheckBox.Text.Replace( Properties.Resources.Black_Text, Properties.Resources.Taker_Text );
                whiteBookcheckBox.Text = whiteBookcheckBox.Text.Replace( Properties.Resources.White_Text, Properties.Resources.Giver_Text );
            }
            else
            {
                // 変な置き換えをしています。
                blackGroupBox.Text = blackGroupBox.Text.Replace( Properties.Resources.Taker_Text, Properties.Resources.Black_Text );
                whiteGroupBox.Text = whiteGroupBox.Text.Replace( Properties.Resources.Giver_Text, Properties.Resources.White_Text );
                whiteTimeCheckBox.Text = whiteTimeCheckBox.Text.Replace( Properties.Resources.Giver_Text, Properties.Resources.White_Text );
                blackBookcheckBox.Text = blackBookcheckBox.Text.Replace( Properties.Resources.Taker_Text, Properties.Resources.Black_Text );
                whiteBookcheckBox.Text = whiteBookcheckBox.Text.Replace( Properties.Resources.Giver_Text, Properties.Resources.White_Text );
            }

            // The folder box and browse button are usable only while auto-save is checked.
            folderTextBox.Enabled = autoSaveCheckBox.Checked ? true : false;
            folderButton.Enabled = autoSaveCheckBox.Checked ? true : false;
            // ブック設定
            if( Settings.BookList.Count != 0 && blackCombo.SelectedIndex != 0 )
            {
                // A book check box is enabled only when Settings.BookList has entries and its side
                // is an engine; the book combo and button follow it through the CheckedChanged
                // handlers.
                blackBookcheckBox.Enabled = true;
            }
            else
            {
                blackBookcheckBox.Enabled = false;
            }
            if( Settings.BookList.Count != 0 && whiteCombo.SelectedIndex != 0 )
            {
                whiteBookcheckBox.Enabled = true;
            }
            else
            {
                whiteBookcheckBox.Enabled = false;
            }
            // Repeat-play controls are refreshed last; they depend only on the repeat and draw
            // check boxes.
            UpdateRepeatPlayControls();
        }

        /// <summary>
        /// Enables the repeat options only while repeat play is checked; the draw count box
        /// additionally needs its own check box ticked.
        /// </summary>
        private void UpdateRepeatPlayControls()
        {
            if( repeatPlayCheckBox.Checked )
            {
                repeatPlayUpDown.Enabled = true;
                drawCheckBox.Enabled = true;
                darwPlayUpDown.Enabled = drawCheckBox.Checked ? true : false;
                oneCheckBox.Enabled = true;
                swapPlayerCheckBox.Enabled = true;
                alwaysWakeupCheckBox.Enabled = true;
                resultCheckBox.Enabled = true;
            }
            else
            {
                repeatPlayUpDown.Enabled = false;
                drawCheckBox.Enabled = false;
                darwPlayUpDown.Enabled = false;
                oneCheckBox.Enabled = false;
                swapPlayerCheckBox.Enabled = false;
                alwaysWakeupCheckBox.Enabled = false;
                resultCheckBox.Enabled = false;
            }
        }

        /// <summary>
        /// Fills both player combos, applies OnlySetup, then loads settings and refreshes control
        /// state, in that order because LoadSetup selects items by index and UpdateControlState
        /// reads the loaded values.
        /// </summary>
        private void GameStartForm_Load(object sender, EventArgs e)
        {
            blackCombo.Items.Add( Properties.Resources.You_Text );
            whiteCombo.Items.Add( Properties.Resources.You_Text );
            foreach( EngineInfo engineInfo in Settings.EngineList )
            {
                blackCombo.Items.Add( engineInfo.Name );
                whiteCombo.Items.Add( engineInfo.Name );
            }
            if( OnlySetup )
            {
                okButton.Enabled = false;
                okButton.Visible = false;
                setButton.Text = "OK";
            }
            // With only the human entry there is no engine, so repeat play is switched off in the
            // settings before LoadSetup copies that value to its check box.
            if( blackCombo.Items.Count <= 1 )
            {
                Settings.GameSettings.RepeatPlay = false;
            }
            LoadSetup();
            UpdateControlState();
        }

        /// <summary>
        /// The set button carries DialogResult.Yes, so the caller's ShowDialog returns Yes here
        /// rather than the OK button's result.
        /// </summary>
        private void setButton_Click( object sender, EventArgs e )
        {
            StoreSetup();
            this.Close();
        }

        /// <summary>
        /// Only stores the settings; the button's DialogResult.OK then closes the modal dialog.
        /// </summary>
        private void okButton_Click( object sender, EventArgs e )
        {
            StoreSetup();
        }

        /// <summary>
        /// Refreshes the black name after a user pick. An untouched box gets a new default; an
        /// edited one is normalized with GetBlackName, and Modified is set back to true because
        /// assigning Text clears it.
        /// </summary>
        private void blackCombo_SelectionChangeCommitted( object sender, EventArgs e )
        {
            UpdateControlState();
            if( !blackNameTextBox.Modified )
            {
                blackNameTextBox.Text = string.Copy( GetBlackDefaultName( continuRadioButton.Checked ) );
            }
            else
            {
                blackNameTextBox.Text = GetBlackName();
                blackNameTextBox.Modified = true;
            }
            if( blackCombo.SelectedIndex == 0 )
            {
                UpdateRepeatPlayControls();
            }
        }

        /// <summary>
        /// White counterpart of blackCombo_SelectionChangeCommitted.
        /// </summary>
        private void whiteCombo_SelectionChangeCommitted( object sender, EventArgs e )
        {
            UpdateControlState();
            if( !whiteNameTextBox.Modified )
            {
                whiteNameTextBox.Text = string.Copy( GetWhiteDefaultName( continuRadioButton.Checked ) );
            }
            else
            {
                whiteNameTextBox.Text = GetWhiteName();
                whiteNameTextBox.Modified = true;
            }
            if( whiteCombo.SelectedIndex == 0 )
            {
                UpdateRepeatPlayControls();
            }
        }

        /// <summary>
        /// Opens the engine editor for the selected engine, whose number is the combo index minus
        /// one; on OK the combo item is renamed to the edited engine name and control state is
        /// refreshed.
        /// </summary>
        private void blackSetButton_Click( object sender, EventArgs e )
        {
            if( blackCombo.SelectedIndex != 0 )
            {
                EngineSetupForm f = new EngineSetupForm();
                int engineNo = blackCombo.SelectedIndex - 1;
                f.SetModeEdit( engineNo );
                if( f.ShowDialog( this ) == DialogResult.OK )
                {
                    blackCombo.Items[blackCombo.SelectedIndex] = f.EngineName;
                    UpdateControlState();
                }
                f.Dispose();
            }
        }

        /// <summary>
        /// White counterpart of blackSetButton_Click.
        /// </summary>
        private void whiteSetButton_Click( object sender, EventArgs e )
        {
            if( whiteCombo.SelectedIndex != 0 )
            {
                EngineSetupForm f = new EngineSetupForm();
                int engineNo = whiteCombo.SelectedIndex - 1;
                f.SetModeEdit( engineNo );
                if( f.ShowDialog( this ) == DialogResult.OK )
                {
                    whiteCombo.Items[whiteCombo.SelectedIndex] = f.EngineName;
                    UpdateControlState();
                }
                f.Dispose();
            }
        }

        /// <summary>
        /// Unchecking copies black's time and byoyomi to white, so both sides share one setting
        /// again.
        /// </summary>
        private void whiteTimeCheckBox_Click( object sender, EventArgs e )
        {
            if( whiteTimeCheckBox.Checked )
            {
                whiteTimePicker.Enabled = true;
                whiteByoyomiEdit.Enabled = true;
            }
            else
            {
                whiteTimePicker.Enabled = false;
                whiteByoyomiEdit.Enabled = false;
                whiteTimePicker.Value = blackTimePicker.Value;
                whiteByoyomiEdit.Value = blackByoyomiEdit.Value;
            }
        }

        /// <summary>
        /// Keeps white's time equal to black's while white has no separate time.
        /// </summary>
        private void blackTimeEdit_ValueChanged( object sender, EventArgs e )
        {
            if( !whiteTimeCheckBox.Checked )
            {
                whiteTimePicker.Value = blackTimePicker.Value;
            }
        }

        /// <summary>
        /// Keeps white's byoyomi equal to black's while white has no separate time.
        /// </summary>
        private void blackByoyomiEdit_ValueChanged( object sender, EventArgs e )
        {
            if( !whiteTimeCheckBox.Checked )
            {
                whiteByoyomiEdit.Value = blackByoyomiEdit.Value;
            }
        }

        /// <summary>
        /// Applies a preset from the shared menu to the picker it was opened on: the clicked item's
        /// Tag string, for example "90", is parsed and becomes that picker's Value. Setting black's
        /// picker raises its ValueChanged, which also copies the value to white when white time is
        /// not separate.
        /// </summary>
        private void timeContextMenuStrip_ItemClicked( object sender, ToolStripItemClickedEventArgs e )
        {
            ContextMenuStrip cms = (ContextMenuStrip)sender;
            TimePickerControl timePickerControl = (TimePickerControl)cms.SourceControl;
            timePickerControl.Value = int.Parse( (string)e.ClickedItem.Tag );
        }

        /// <summary>
        /// Same routing for byoyomi: an item with Tag "30" sets the box that opened the menu to 30.
        /// </summary>
        private void byoyomiMenuStrip_ItemClicked( object sender, ToolStripItemClickedEventArgs e )
        {
            ContextMenuStrip cms = (ContextMenuStrip)sender;
            ((NumericUpDown)cms.SourceControl).Value = int.Parse( (string)e.ClickedItem.Tag );
        }

        /// <summary>
        /// Switching between a new game and the current position changes both the side labels and
        /// the default names, so untouched name boxes are refilled using the continue button's
        /// state.
        /// </summary>
        private void RadioButton_Click( object sender, EventArgs e )
        {
            UpdateControlState();
            if( !blackNameTextBox.Modified )
            {
                blackNameTextBox.Text = string.Copy( GetBlackDefaultName( continuRadioButton.Checked ) );
            }
            if( !whiteNameTextBox.Modified )
            {
                whiteNameTextBox.Text = string.Copy( GetWhiteDefaultName( continuRadioButton.Checked ) );
            }
        }

        /// <summary>
        /// A handicap change can relabel the sides, so control state is recomputed.
        /// </summary>
        private void handicapCombo_SelectedIndexChanged( object sender, EventArgs e )
        {
            UpdateControlState();
        }

        /// <summary>
        /// Starts browsing at the folder in the text box, or at the process's current directory
        /// when the box is empty, and writes the choice back only on OK.
        /// </summary>
        private void folderButton_Click( object sender, EventArgs e )
        {
            folderBrowserDialog1.SelectedPath = folderTextBox.Text;
            if( folderBrowserDialog1.SelectedPath == string.Empty )
            {
                folderBrowserDialog1.SelectedPath = Environment.CurrentDirectory;
            }
            if( folderBrowserDialog1.ShowDialog() == DialogResult.OK )
            {
                folderTextBox.Text = folderBrowserDialog1.SelectedPath;
            }

        }

        /// <summary>
        /// The draw count box is usable only while its check box is ticked.
        /// </summary>
        private void drawCheckBox_CheckedChanged( object sender, EventArgs e )
        {
            darwPlayUpDown.Enabled = drawCheckBox.Checked;
        }

        /// <summary>
        /// Repeat play gates several options, so control state is recomputed.
        /// </summary>
        private void repeatPlayCheckBox_Click( object sender, EventArgs e )
        {
            UpdateControlState();
        }

        /// <summary>
        /// Auto-save gates the folder controls, so control state is recomputed.
        /// </summary>
        private void autoSaveCheckBox_Click( object sender, EventArgs e )
        {
            UpdateControlState();
        }

        /// <summary>
        /// Exchanges every per-side setting between black and white. Setting SelectedIndex in code
        /// does not raise SelectionChangeCommitted, so the names are swapped directly and both
        /// marked Modified to keep them through later player changes.
        /// </summary>
        private void SwapPlayer()
        {
            int tempInt = blackCombo.SelectedIndex;
            blackCombo.SelectedIndex = whiteCombo.SelectedIndex;
            whiteCombo.SelectedIndex = tempInt;
            string tempStr = blackNameTextBox.Text;
            blackNameTextBox.Text = whiteNameTextBox.Text;
            whiteNameTextBox.Text = tempStr;
            blackNameTextBox.Modified = true;
            whiteNameTextBox.Modified = true;
            // Times need exchanging only when white has its own; otherwise both sides already hold
            // black's values.
            if( whiteTimeCheckBox.Checked == true )
            {
                int tempTime = blackTimePicker.Value;
                decimal tempByo = blackByoyomiEdit.Value;
                blackTimePicker.Value = whiteTimePicker.Value;
                blackByoyomiEdit.Value = whiteByoyomiEdit.Value;
                whiteTimePicker.Value = tempTime;
                whiteByoyomiEdit.Value = tempByo;
            }
            bool tempBook = blackBookcheckBox.Checked;
            blackBookcheckBox.Checked = whiteBookcheckBox.Checked;
            whiteBookcheckBox.Checked = tempBook;
            // Book indexes can be exchanged directly because both combos list Settings.BookList in
            // the same order.
            tempInt = blackBookComboBox.SelectedIndex;
            blackBookComboBox.SelectedIndex = whiteBookComboBox.SelectedIndex;
            whiteBookComboBox.SelectedIndex = tempInt;
            UpdateControlState();
        }
        /// <summary>
        /// Manual side swap from the change button.
        /// </summary>
        private void changeButton_Click( object sender, EventArgs e )
        {
            SwapPlayer();
        }

        /// <summary>
        /// Opens the furigoma dialog with both player indexes and names, using the combo item text
        /// for an empty name box, and swaps the sides when it returns OK with Swap set.
        /// </summary>
        private void furigomaButton_Click( object sender, EventArgs e )
        {
            using( furigomaForm form = new furigomaForm() )
            {
                form.BlackNo = blackCombo.SelectedIndex;
                form.WhiteNo = whiteCombo.SelectedIndex;
                if( blackNameTextBox.Text.Length == 0 )
                {
                    form.BlackName = blackCombo.Items[blackCombo.SelectedIndex].ToString();
                }
                else
                {
                    form.BlackName = string.Copy( blackNameTextBox.Text );
                }
                if( whiteNameTextBox.Text.Length == 0 )
                {
                    form.WhiteName = whiteCombo.Items[whiteCombo.SelectedIndex].ToString();
                }
                else
                {
                    form.WhiteName = string.Copy( whiteNameTextBox.Text );
                }
                if( form.ShowDialog() == System.Windows.Forms.DialogResult.OK )
                {
                    if( form.Swap == true )
                    {
                        SwapPlayer();
                    }
                }
            }
        }

        /// <summary>
        /// Enables the book combo and button only when the box is both checked and enabled; the
        /// Enabled value is read at the moment Checked changes.
        /// </summary>
        private void blackBookcheckBox_CheckedChanged( object sender, EventArgs e )
        {
            if( blackBookcheckBox.Checked == true )
            {
                blackBookButton.Enabled = blackBookcheckBox.Enabled;
                blackBookComboBox.Enabled = blackBookcheckBox.Enabled;
            }
            else
            {
                blackBookButton.Enabled = false;
                blackBookComboBox.Enabled = false;
            }
        }

        /// <summary>
        /// White counterpart of blackBookcheckBox_CheckedChanged.
        /// </summary>
        private void whiteBookcheckBox_CheckedChanged( object sender, EventArgs e )
        {
            if( whiteBookcheckBox.Checked == true )
            {
                whiteBookButton.Enabled = whiteBookcheckBox.Enabled;
                whiteBookComboBox.Enabled = whiteBookcheckBox.Enabled;
            }
            else
            {
                whiteBookButton.Enabled = false;
                whiteBookComboBox.Enabled = false;
            }
        }

        /// <summary>
        /// Edits a copy of the selected book so that cancelling leaves Settings.BookList untouched;
        /// on OK the copy is written back with Set and the combo item takes the new name.
        /// </summary>
        private void blackBookButton_Click( object sender, EventArgs e )
        {
            if( blackBookComboBox.SelectedIndex >= 0 )
            {
                int index = blackBookComboBox.SelectedIndex;
                BookInfo bookInfo = new BookInfo( Settings.BookList[index] );
                using( BookSetupForm form = new BookSetupForm() )
                {
                    form.BookInfo = bookInfo;
                    if( form.ShowDialog() == System.Windows.Forms.DialogResult.OK )
                    {
                        Settings.BookList[index].Set( form.BookInfo );
                        blackBookComboBox.Items[index] = form.BookInfo.Name;
                    }
                }
            }
        }

        /// <summary>
        /// White counterpart of blackBookButton_Click.
        /// </summary>
        private void whiteBookButton_Click( object sender, EventArgs e )
        {
            if( whiteBookComboBox.SelectedIndex >= 0 )
            {
                int index = whiteBookComboBox.SelectedIndex;
                BookInfo bookInfo = new BookInfo( Settings.BookList[index] );
                using( BookSetupForm form = new BookSetupForm() )
                {
                    form.BookInfo = bookInfo;
                    if( form.ShowDialog() == System.Windows.Forms.DialogResult.OK )
                    {
                        Settings.BookList[index].Set( form.BookInfo );
                        whiteBookComboBox.Items[index] = form.BookInfo.Name;
                    }
                }
            }
        }

        /// <summary>
        /// Disposes the container that owns the two context menus and the tool tip before the base
        /// form is disposed.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Creates and lays out every control, loading text and geometry from the form's resources
        /// and wiring the handlers above. The handicap list has 14 entries indexed like Handicap,
        /// the preset menus carry their values as Tag strings, each NumericUpDown allows up to
        /// 99999, and newRadioButton starts checked.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( GameStartForm ) );
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.blackGroupBox = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.blackSetButton = new System.Windows.Forms.Button();
            this.blackNameTextBox = new System.Windows.Forms.TextBox();
            this.blackCombo = new System.Windows.Forms.ComboBox();
            this.teaiwariGroupBox = new System.Windows.Forms.GroupBox();
            this.handicapCombo = new System.Windows.Forms.ComboBox();
            this.continuRadioButton = new System.Windows.Forms.RadioButton();
            this.newRadioButton = new System.Windows.Forms.RadioButton();
            this.timeGroupBox = new System.Windows.Forms.GroupBox();
            this.blackTimePicker = new ShogiGUI.TimePickerControl();
            this.timeContextMenuStrip = new System.Windows.Forms.ContextMenuStrip( this.components );
            this.toolStripMenuItem1min = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem10min = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem30min = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1hour = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1_5hour = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2hour = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3hour = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4hour = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5hour = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6hour = new System.Windows.Forms.ToolStripMenuItem();
            this.label7 = new System.Windows.Forms.Label();
            this.blackByoyomiEdit = new System.Windows.Forms.NumericUpDown();
            this.byoyomiMenuStrip = new System.Windows.Forms.ContextMenuStrip( this.components );
            this.toolStripMenuItem0sec = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem10sec = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem30sec = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem60sec = new System.Windows.Forms.ToolStripMenuItem();
            this.label6 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.whiteGroupBox = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.whiteSetButton = new System.Windows.Forms.Button();
            this.whiteNameTextBox = new System.Windows.Forms.TextBox();
            this.whiteCombo = new System.Windows.Forms.ComboBox();
            this.setGroupBox = new System.Windows.Forms.GroupBox();
            this.lowPriority = new System.Windows.Forms.CheckBox();
            this.disableSoundCheckBox = new System.Windows.Forms.CheckBox();
            this.timeoutCheckBox = new System.Windows.Forms.CheckBox();
            this.coutDownCheckBox = new System.Windows.Forms.CheckBox();
            this.komaotoCheckBox = new System.Windows.Forms.CheckBox();
            this.dispThinkCheckBox = new System.Windows.Forms.CheckBox();
            this.commentCheckBox = new System.Windows.Forms.CheckBox();
            this.autoSaveGroupBox = new System.Windows.Forms.GroupBox();
            this.folderButton = new System.Windows.Forms.Button();
            this.folderTextBox = new System.Windows.Forms.TextBox();
            this.autoSaveCheckBox = new System.Windows.Forms.CheckBox();
            this.setButton = new System.Windows.Forms.Button();
            this.timeWhiteGroupBox = new System.Windows.Forms.GroupBox();
            this.whiteTimePicker = new ShogiGUI.TimePickerControl();
            this.whiteTimeCheckBox = new System.Windows.Forms.CheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.whiteByoyomiEdit = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.resultCheckBox = new System.Windows.Forms.CheckBox();
            this.alwaysWakeupCheckBox = new System.Windows.Forms.CheckBox();
            this.swapPlayerCheckBox = new System.Windows.Forms.CheckBox();
            this.oneCheckBox = new System.Windows.Forms.CheckBox();
            this.darwPlayUpDown = new System.Windows.Forms.NumericUpDown();
            this.drawCheckBox = new System.Windows.Forms.CheckBox();
            this.label11 = new System.Windows.Forms.Label();
            this.repeatPlayUpDown = new System.Windows.Forms.NumericUpDown();
            this.repeatPlayCheckBox = new System.Windows.Forms.CheckBox();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.changeButton = new System.Windows.Forms.Button();
            this.furigomaButton = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip( this.components );
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.blackBookButton = new System.Windows.Forms.Button();
            this.blackBookComboBox = new System.Windows.Forms.ComboBox();
            this.blackBookcheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.whiteBookButton = new System.Windows.Forms.Button();
            this.whiteBookcheckBox = new System.Windows.Forms.CheckBox();
            this.whiteBookComboBox = new System.Windows.Forms.ComboBox();
            this.blackGroupBox.SuspendLayout();
            this.teaiwariGroupBox.SuspendLayout();
            this.timeGroupBox.SuspendLayout();
            this.timeContextMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.blackByoyomiEdit)).BeginInit();
            this.byoyomiMenuStrip.SuspendLayout();
            this.whiteGroupBox.SuspendLayout();
            this.setGroupBox.SuspendLayout();
            this.autoSaveGroupBox.SuspendLayout();
            this.timeWhiteGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.whiteByoyomiEdit)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.darwPlayUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repeatPlayUpDown)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // okButton
            // 
            resources.ApplyResources( this.okButton, "okButton" );
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler( this.okButton_Click );
            // 
            // cancelButton
            // 
            resources.ApplyResources( this.cancelButton, "cancelButton" );
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // blackGroupBox
            // 
            this.blackGroupBox.Controls.Add( this.label1 );
            this.blackGroupBox.Controls.Add( this.blackSetButton );
            this.blackGroupBox.Controls.Add( this.blackNameTextBox );
            this.blackGroupBox.Controls.Add( this.blackCombo );
            resources.ApplyResources( this.blackGroupBox, "blackGroupBox" );
            this.blackGroupBox.Name = "blackGroupBox";
            this.blackGroupBox.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources( this.label1, "label1" );
            this.label1.Name = "label1";
            // 
            // blackSetButton
            // 
            resources.ApplyResources( this.blackSetButton, "blackSetButton" );
            this.blackSetButton.Name = "blackSetButton";
            this.blackSetButton.UseVisualStyleBackColor = true;
            this.blackSetButton.Click += new System.EventHandler( this.blackSetButton_Click );
            // 
            // blackNameTextBox
            // 
            resources.ApplyResources( this.blackNameTextBox, "blackNameTextBox" );
            this.blackNameTextBox.Name = "blackNameTextBox";
            // 
            // blackCombo
            // 
            this.blackCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.blackCombo.FormattingEnabled = true;
            resources.ApplyResources( this.blackCombo, "blackCombo" );
            this.blackCombo.Name = "blackCombo";
            this.blackCombo.SelectionChangeCommitted += new System.EventHandler( this.blackCombo_SelectionChangeCommitted );
            // 
            // teaiwariGroupBox
            // 
            this.teaiwariGroupBox.Controls.Add( this.handicapCombo );
            this.teaiwariGroupBox.Controls.Add( this.continuRadioButton );
            this.teaiwariGroupBox.Controls.Add( this.newRadioButton );
            resources.ApplyResources( this.teaiwariGroupBox, "teaiwariGroupBox" );
            this.teaiwariGroupBox.Name = "teaiwariGroupBox";
            this.teaiwariGroupBox.TabStop = false;
            // 
            // handicapCombo
            // 
            this.handicapCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.handicapCombo.FormattingEnabled = true;
            this.handicapCombo.Items.AddRange( new object[] {
            resources.GetString("handicapCombo.Items"),
            resources.GetString("handicapCombo.Items1"),
            resources.GetString("handicapCombo.Items2"),
            resources.GetString("handicapCombo.Items3"),
            resources.GetString("handicapCombo.Items4"),
            resources.GetString("handicapCombo.Items5"),
            resources.GetString("handicapCombo.Items6"),
            resources.GetString("handicapCombo.Items7"),
            resources.GetString("handicapCombo.Items8"),
            resources.GetString("handicapCombo.Items9"),
            resources.GetString("handicapCombo.Items10"),
            resources.GetString("handicapCombo.Items11"),
            resources.GetString("handicapCombo.Items12"),
            resources.GetString("handicapCombo.Items13")} );
            resources.ApplyResources( this.handicapCombo, "handicapCombo" );
            this.handicapCombo.Name = "handicapCombo";
            this.handicapCombo.SelectedIndexChanged += new System.EventHandler( this.handicapCombo_SelectedIndexChanged );
            // 
            // continuRadioButton
            // 
            resources.ApplyResources( this.continuRadioButton, "continuRadioButton" );
            this.continuRadioButton.Name = "continuRadioButton";
            this.continuRadioButton.TabStop = true;
            this.continuRadioButton.UseVisualStyleBackColor = true;
            this.continuRadioButton.Click += new System.EventHandler( this.RadioButton_Click );
            // 
            // newRadioButton
            // 
            resources.ApplyResources( this.newRadioButton, "newRadioButton" );
            this.newRadioButton.Checked = true;
            this.newRadioButton.Name = "newRadioButton";
            this.newRadioButton.TabStop = true;
            this.newRadioButton.UseVisualStyleBackColor = true;
            this.newRadioButton.Click += new System.EventHandler( this.RadioButton_Click );
            // 
            // timeGroupBox
            // 
            this.timeGroupBox.Controls.Add( this.blackTimePicker );
            this.timeGroupBox.Controls.Add( this.label7 );
            this.timeGroupBox.Controls.Add( this.blackByoyomiEdit );
            this.timeGroupBox.Controls.Add( this.label6 );
            this.timeGroupBox.Controls.Add( this.label4 );
            resources.ApplyResources( this.timeGroupBox, "timeGroupBox" );
            this.timeGroupBox.Name = "timeGroupBox";
            this.timeGroupBox.TabStop = false;
            // 
            // blackTimePicker
            // 
            this.blackTimePicker.ContextMenuStrip = this.timeContextMenuStrip;
            resources.ApplyResources( this.blackTimePicker, "blackTimePicker" );
            this.blackTimePicker.Name = "blackTimePicker";
            this.blackTimePicker.Value = 0;
            this.blackTimePicker.ValueChanged += new System.EventHandler( this.blackTimeEdit_ValueChanged );
            // 
            // timeContextMenuStrip
            // 
            this.timeContextMenuStrip.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1min,
            this.toolStripMenuItem10min,
            this.toolStripMenuItem30min,
            this.toolStripMenuItem1hour,
            this.toolStripMenuItem1_5hour,
            this.toolStripMenuItem2hour,
            this.toolStripMenuItem3hour,
            this.toolStripMenuItem4hour,
            this.toolStripMenuItem5hour,
            this.toolStripMenuItem6hour} );
            this.timeContextMenuStrip.Name = "timeContextMenuStrip";
            this.timeContextMenuStrip.ShowImageMargin = false;
            resources.ApplyResources( this.timeContextMenuStrip, "timeContextMenuStrip" );
            this.timeContextMenuStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler( this.timeContextMenuStrip_ItemClicked );
            // 
            // toolStripMenuItem1min
            // 
            this.toolStripMenuItem1min.Name = "toolStripMenuItem1min";
            resources.ApplyResources( this.toolStripMenuItem1min, "toolStripMenuItem1min" );
            this.toolStripMenuItem1min.Tag = "1";
            // 
            // toolStripMenuItem10min
            // 
            this.toolStripMenuItem10min.Name = "toolStripMenuItem10min";
            resources.ApplyResources( this.toolStripMenuItem10min, "toolStripMenuItem10min" );
            this.toolStripMenuItem10min.Tag = "10";
            // 
            // toolStripMenuItem30min
            // 
            this.toolStripMenuItem30min.Name = "toolStripMenuItem30min";
            resources.ApplyResources( this.toolStripMenuItem30min, "toolStripMenuItem30min" );
            this.toolStripMenuItem30min.Tag = "30";
            // 
            // toolStripMenuItem1hour
            // 
            this.toolStripMenuItem1hour.Name = "toolStripMenuItem1hour";
            resources.ApplyResources( this.toolStripMenuItem1hour, "toolStripMenuItem1hour" );
            this.toolStripMenuItem1hour.Tag = "60";
            // 
            // toolStripMenuItem1_5hour
            // 
            this.toolStripMenuItem1_5hour.Name = "toolStripMenuItem1_5hour";
            resources.ApplyResources( this.toolStripMenuItem1_5hour, "toolStripMenuItem1_5hour" );
            this.toolStripMenuItem1_5hour.Tag = "90";
            // 
            // toolStripMenuItem2hour
            // 
            this.toolStripMenuItem2hour.Name = "toolStripMenuItem2hour";
            resources.ApplyResources( this.toolStripMenuItem2hour, "toolStripMenuItem2hour" );
            this.toolStripMenuItem2hour.Tag = "120";
            // 
            // toolStripMenuItem3hour
            // 
            this.toolStripMenuItem3hour.Name = "toolStripMenuItem3hour";
            resources.ApplyResources( this.toolStripMenuItem3hour, "toolStripMenuItem3hour" );
            this.toolStripMenuItem3hour.Tag = "180";
            // 
            // toolStripMenuItem4hour
            // 
            this.toolStripMenuItem4hour.Name = "toolStripMenuItem4hour";
            resources.ApplyResources( this.toolStripMenuItem4hour, "toolStripMenuItem4hour" );
            this.toolStripMenuItem4hour.Tag = "240";
            // 
            // toolStripMenuItem5hour
            // 
            this.toolStripMenuItem5hour.Name = "toolStripMenuItem5hour";
            resources.ApplyResources( this.toolStripMenuItem5hour, "toolStripMenuItem5hour" );
            this.toolStripMenuItem5hour.Tag = "300";
            // 
            // toolStripMenuItem6hour
            // 
            this.toolStripMenuItem6hour.Name = "toolStripMenuItem6hour";
            resources.ApplyResources( this.toolStripMenuItem6hour, "toolStripMenuItem6hour" );
            this.toolStripMenuItem6hour.Tag = "360";
            // 
            // label7
            // 
            resources.ApplyResources( this.label7, "label7" );
            this.label7.Name = "label7";
            // 
            // blackByoyomiEdit
            // 
            this.blackByoyomiEdit.ContextMenuStrip = this.byoyomiMenuStrip;
            resources.ApplyResources( this.blackByoyomiEdit, "blackByoyomiEdit" );
            this.blackByoyomiEdit.Maximum = new decimal( new int[] {
            99999,
            0,
            0,
            0} );
            this.blackByoyomiEdit.Name = "blackByoyomiEdit";
            this.blackByoyomiEdit.Value = new decimal( new int[] {
            99999,
            0,
            0,
            0} );
            this.blackByoyomiEdit.ValueChanged += new System.EventHandler( this.blackByoyomiEdit_ValueChanged );
            // 
            // byoyomiMenuStrip
            // 
            this.byoyomiMenuStrip.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem0sec,
            this.toolStripMenuItem10sec,
            this.toolStripMenuItem30sec,
            this.toolStripMenuItem60sec} );
            this.byoyomiMenuStrip.Name = "byoyomiMenuStrip";
            this.byoyomiMenuStrip.ShowImageMargin = false;
            resources.ApplyResources( this.byoyomiMenuStrip, "byoyomiMenuStrip" );
            this.byoyomiMenuStrip.Tag = "";
            this.byoyomiMenuStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler( this.byoyomiMenuStrip_ItemClicked );
            // 
            // toolStripMenuItem0sec
            // 
            this.toolStripMenuItem0sec.Name = "toolStripMenuItem0sec";
            resources.ApplyResources( this.toolStripMenuItem0sec, "toolStripMenuItem0sec" );
            this.toolStripMenuItem0sec.Tag = "0";
            // 
            // toolStripMenuItem10sec
            // 
            this.toolStripMenuItem10sec.Name = "toolStripMenuItem10sec";
            resources.ApplyResources( this.toolStripMenuItem10sec, "toolStripMenuItem10sec" );
            this.toolStripMenuItem10sec.Tag = "10";
            // 
            // toolStripMenuItem30sec
            // 
            this.toolStripMenuItem30sec.Name = "toolStripMenuItem30sec";
            resources.ApplyResources( this.toolStripMenuItem30sec, "toolStripMenuItem30sec" );
            this.toolStripMenuItem30sec.Tag = "30";
            // 
            // toolStripMenuItem60sec
            // 
            this.toolStripMenuItem60sec.Name = "toolStripMenuItem60sec";
            resources.ApplyResources( this.toolStripMenuItem60sec, "toolStripMenuItem60sec" );
            this.toolStripMenuItem60sec.Tag = "60";
            // 
            // label6
            // 
            resources.ApplyResources( this.label6, "label6" );
            this.label6.Name = "label6";
            // 
            // label4
            // 
            resources.ApplyResources( this.label4, "label4" );
            this.label4.Name = "label4";
            // 
            // whiteGroupBox
            // 
            this.whiteGroupBox.Controls.Add( this.label2 );
            this.whiteGroupBox.Controls.Add( this.whiteSetButton );
            this.whiteGroupBox.Controls.Add( this.whiteNameTextBox );
            this.whiteGroupBox.Controls.Add( this.whiteCombo );
            resources.ApplyResources( this.whiteGroupBox, "whiteGroupBox" );
            this.whiteGroupBox.Name = "whiteGroupBox";
            this.whiteGroupBox.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources( this.label2, "label2" );
            this.label2.Name = "label2";
            // 
            // whiteSetButton
            // 
            resources.ApplyResources( this.whiteSetButton, "whiteSetButton" );
            this.whiteSetButton.Name = "whiteSetButton";
            this.whiteSetButton.UseVisualStyleBackColor = true;
            this.whiteSetButton.Click += new System.EventHandler( this.whiteSetButton_Click );
            // 
            // whiteNameTextBox
            // 
            resources.ApplyResources( this.whiteNameTextBox, "whiteNameTextBox" );
            this.whiteNameTextBox.Name = "whiteNameTextBox";
            // 
            // whiteCombo
            // 
            this.whiteCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.whiteCombo.FormattingEnabled = true;
            resources.ApplyResources( this.whiteCombo, "whiteCombo" );
            this.whiteCombo.Name = "whiteCombo";
            this.whiteCombo.SelectionChangeCommitted += new System.EventHandler( this.whiteCombo_SelectionChangeCommitted );
            // 
            // setGroupBox
            // 
            this.setGroupBox.Controls.Add( this.lowPriority );
            this.setGroupBox.Controls.Add( this.disableSoundCheckBox );
            this.setGroupBox.Controls.Add( this.timeoutCheckBox );
            this.setGroupBox.Controls.Add( this.coutDownCheckBox );
            this.setGroupBox.Controls.Add( this.komaotoCheckBox );
            this.setGroupBox.Controls.Add( this.dispThinkCheckBox );
            this.setGroupBox.Controls.Add( this.commentCheckBox );
            resources.ApplyResources( this.setGroupBox, "setGroupBox" );
            this.setGroupBox.Name = "setGroupBox";
            this.setGroupBox.TabStop = false;
            // 
            // lowPriority
            // 
            resources.ApplyResources( this.lowPriority, "lowPriority" );
            this.lowPriority.Name = "lowPriority";
            this.lowPriority.UseVisualStyleBackColor = true;
            // 
            // disableSoundCheckBox
            // 
            resources.ApplyResources( this.disableSoundCheckBox, "disableSoundCheckBox" );
            this.disableSoundCheckBox.Name = "disableSoundCheckBox";
            this.disableSoundCheckBox.UseVisualStyleBackColor = true;
            // 
            // timeoutCheckBox
            // 
            resources.ApplyResources( this.timeoutCheckBox, "timeoutCheckBox" );
            this.timeoutCheckBox.Name = "timeoutCheckBox";
            this.timeoutCheckBox.UseVisualStyleBackColor = true;
            // 
            // coutDownCheckBox
            // 
            resources.ApplyResources( this.coutDownCheckBox, "coutDownCheckBox" );
            this.coutDownCheckBox.Name = "coutDownCheckBox";
            this.coutDownCheckBox.UseVisualStyleBackColor = true;
            // 
            // komaotoCheckBox
            // 
            resources.ApplyResources( this.komaotoCheckBox, "komaotoCheckBox" );
            this.komaotoCheckBox.Name = "komaotoCheckBox";
            this.komaotoCheckBox.UseVisualStyleBackColor = true;
            // 
            // dispThinkCheckBox
            // 
            resources.ApplyResources( this.dispThinkCheckBox, "dispThinkCheckBox" );
            this.dispThinkCheckBox.Name = "dispThinkCheckBox";
            this.dispThinkCheckBox.UseVisualStyleBackColor = true;
            // 
            // commentCheckBox
            // 
            resources.ApplyResources( this.commentCheckBox, "commentCheckBox" );
            this.commentCheckBox.Name = "commentCheckBox";
            this.commentCheckBox.UseVisualStyleBackColor = true;
            // 
            // autoSaveGroupBox
            // 
            this.autoSaveGroupBox.Controls.Add( this.folderButton );
            this.autoSaveGroupBox.Controls.Add( this.folderTextBox );
            this.autoSaveGroupBox.Controls.Add( this.autoSaveCheckBox );
            resources.ApplyResources( this.autoSaveGroupBox, "autoSaveGroupBox" );
            this.autoSaveGroupBox.Name = "autoSaveGroupBox";
            this.autoSaveGroupBox.TabStop = false;
            // 
            // folderButton
            // 
            resources.ApplyResources( this.folderButton, "folderButton" );
            this.folderButton.Name = "folderButton";
            this.toolTip1.SetToolTip( this.folderButton, resources.GetString( "folderButton.ToolTip" ) );
            this.folderButton.UseVisualStyleBackColor = true;
            this.folderButton.Click += new System.EventHandler( this.folderButton_Click );
            // 
            // folderTextBox
            // 
            resources.ApplyResources( this.folderTextBox, "folderTextBox" );
            this.folderTextBox.Name = "folderTextBox";
            // 
            // autoSaveCheckBox
            // 
            resources.ApplyResources( this.autoSaveCheckBox, "autoSaveCheckBox" );
            this.autoSaveCheckBox.Name = "autoSaveCheckBox";
            this.autoSaveCheckBox.UseVisualStyleBackColor = true;
            this.autoSaveCheckBox.Click += new System.EventHandler( this.autoSaveCheckBox_Click );
            // 
            // setButton
            // 
            resources.ApplyResources( this.setButton, "setButton" );
            this.setButton.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.setButton.Name = "setButton";
            this.setButton.UseVisualStyleBackColor = true;
            this.setButton.Click += new System.EventHandler( this.setButton_Click );
            // 
            // timeWhiteGroupBox
            // 
            this.timeWhiteGroupBox.Controls.Add( this.whiteTimePicker );
            this.timeWhiteGroupBox.Controls.Add( this.whiteTimeCheckBox );
            this.timeWhiteGroupBox.Controls.Add( this.label8 );
            this.timeWhiteGroupBox.Controls.Add( this.whiteByoyomiEdit );
            this.timeWhiteGroupBox.Controls.Add( this.label9 );
            this.timeWhiteGroupBox.Controls.Add( this.label10 );
            resources.ApplyResources( this.timeWhiteGroupBox, "timeWhiteGroupBox" );
            this.timeWhiteGroupBox.Name = "timeWhiteGroupBox";
            this.timeWhiteGroupBox.TabStop = false;
            // 
            // whiteTimePicker
            // 
            this.whiteTimePicker.ContextMenuStrip = this.timeContextMenuStrip;
            resources.ApplyResources( this.whiteTimePicker, "whiteTimePicker" );
            this.whiteTimePicker.Name = "whiteTimePicker";
            this.whiteTimePicker.Value = 0;
            // 
            // whiteTimeCheckBox
            // 
            resources.ApplyResources( this.whiteTimeCheckBox, "whiteTimeCheckBox" );
            this.whiteTimeCheckBox.Name = "whiteTimeCheckBox";
            this.whiteTimeCheckBox.UseVisualStyleBackColor = true;
            this.whiteTimeCheckBox.Click += new System.EventHandler( this.whiteTimeCheckBox_Click );
            // 
            // label8
            // 
            resources.ApplyResources( this.label8, "label8" );
            this.label8.Name = "label8";
            // 
            // whiteByoyomiEdit
            // 
            this.whiteByoyomiEdit.ContextMenuStrip = this.byoyomiMenuStrip;
            resources.ApplyResources( this.whiteByoyomiEdit, "whiteByoyomiEdit" );
            this.whiteByoyomiEdit.Maximum = new decimal( new int[] {
            99999,
            0,
            0,
            0} );
            this.whiteByoyomiEdit.Name = "whiteByoyomiEdit";
            this.whiteByoyomiEdit.Value = new decimal( new int[] {
            99999,
            0,
            0,
            0} );
            // 
            // label9
            // 
            resources.ApplyResources( this.label9, "label9" );
            this.label9.Name = "label9";
            // 
            // label10
            // 
            resources.ApplyResources( this.label10, "label10" );
            this.label10.Name = "label10";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add( this.resultCheckBox );
            this.groupBox1.Controls.Add( this.alwaysWakeupCheckBox );
            this.groupBox1.Controls.Add( this.swapPlayerCheckBox );
            this.groupBox1.Controls.Add( this.oneCheckBox );
            this.groupBox1.Controls.Add( this.darwPlayUpDown );
            this.groupBox1.Controls.Add( this.drawCheckBox );
            this.groupBox1.Controls.Add( this.label11 );
            this.groupBox1.Controls.Add( this.repeatPlayUpDown );
            this.groupBox1.Controls.Add( this.repeatPlayCheckBox );
            resources.ApplyResources( this.groupBox1, "groupBox1" );
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // resultCheckBox
            // 
            resources.ApplyResources( this.resultCheckBox, "resultCheckBox" );
            this.resultCheckBox.Name = "resultCheckBox";
            this.resultCheckBox.UseVisualStyleBackColor = true;
            // 
            // alwaysWakeupCheckBox
            // 
            resources.ApplyResources( this.alwaysWakeupCheckBox, "alwaysWakeupCheckBox" );
            this.alwaysWakeupCheckBox.Name = "alwaysWakeupCheckBox";
            this.alwaysWakeupCheckBox.UseVisualStyleBackColor = true;
            // 
            // swapPlayerCheckBox
            // 
            resources.ApplyResources( this.swapPlayerCheckBox, "swapPlayerCheckBox" );
            this.swapPlayerCheckBox.Name = "swapPlayerCheckBox";
            this.swapPlayerCheckBox.UseVisualStyleBackColor = true;
            // 
            // oneCheckBox
            // 
            resources.ApplyResources( this.oneCheckBox, "oneCheckBox" );
            this.oneCheckBox.Name = "oneCheckBox";
            this.oneCheckBox.UseVisualStyleBackColor = true;
            // 
            // darwPlayUpDown
            // 
            resources.ApplyResources( this.darwPlayUpDown, "darwPlayUpDown" );
            this.darwPlayUpDown.Maximum = new decimal( new int[] {
            99999,
            0,
            0,
            0} );
            this.darwPlayUpDown.Name = "darwPlayUpDown";
            this.darwPlayUpDown.Value = new decimal( new int[] {
            99999,
            0,
            0,
            0} );
            // 
            // drawCheckBox
            // 
            resources.ApplyResources( this.drawCheckBox, "drawCheckBox" );
            this.drawCheckBox.Name = "drawCheckBox";
            this.drawCheckBox.UseVisualStyleBackColor = true;
            this.drawCheckBox.CheckedChanged += new System.EventHandler( this.drawCheckBox_CheckedChanged );
            // 
            // label11
            // 
            resources.ApplyResources( this.label11, "label11" );
            this.label11.Name = "label11";
            // 
            // repeatPlayUpDown
            // 
            resources.ApplyResources( this.repeatPlayUpDown, "repeatPlayUpDown" );
            this.repeatPlayUpDown.Maximum = new decimal( new int[] {
            99999,
            0,
            0,
            0} );
            this.repeatPlayUpDown.Name = "repeatPlayUpDown";
            this.repeatPlayUpDown.Value = new decimal( new int[] {
            99999,
            0,
            0,
            0} );
            // 
            // repeatPlayCheckBox
            // 
            resources.ApplyResources( this.repeatPlayCheckBox, "repeatPlayCheckBox" );
            this.repeatPlayCheckBox.Name = "repeatPlayCheckBox";
            this.repeatPlayCheckBox.UseVisualStyleBackColor = true;
            this.repeatPlayCheckBox.Click += new System.EventHandler( this.repeatPlayCheckBox_Click );
            // 
            // folderBrowserDialog1
            // 
            resources.ApplyResources( this.folderBrowserDialog1, "folderBrowserDialog1" );
            this.folderBrowserDialog1.ShowNewFolderButton = false;
            // 
            // changeButton
            // 
            resources.ApplyResources( this.changeButton, "changeButton" );
            this.changeButton.Name = "changeButton";
            this.toolTip1.SetToolTip( this.changeButton, resources.GetString( "changeButton.ToolTip" ) );
            this.changeButton.UseVisualStyleBackColor = true;
            this.changeButton.Click += new System.EventHandler( this.changeButton_Click );
            // 
            // furigomaButton
            // 
            resources.ApplyResources( this.furigomaButton, "furigomaButton" );
            this.furigomaButton.Name = "furigomaButton";
            this.furigomaButton.UseVisualStyleBackColor = true;
            this.furigomaButton.Click += new System.EventHandler( this.furigomaButton_Click );
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add( this.blackBookButton );
            this.groupBox2.Controls.Add( this.blackBookComboBox );
            this.groupBox2.Controls.Add( this.blackBookcheckBox );
            resources.ApplyResources( this.groupBox2, "groupBox2" );
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // blackBookButton
            // 
            resources.ApplyResources( this.blackBookButton, "blackBookButton" );
            this.blackBookButton.Name = "blackBookButton";
            this.blackBookButton.UseVisualStyleBackColor = true;
            this.blackBookButton.Click += new System.EventHandler( this.blackBookButton_Click );
            // 
            // blackBookComboBox
            // 
            this.blackBookComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources( this.blackBookComboBox, "blackBookComboBox" );
            this.blackBookComboBox.FormattingEnabled = true;
            this.blackBookComboBox.Name = "blackBookComboBox";
            // 
            // blackBookcheckBox
            // 
            resources.ApplyResources( this.blackBookcheckBox, "blackBookcheckBox" );
            this.blackBookcheckBox.Name = "blackBookcheckBox";
            this.blackBookcheckBox.UseVisualStyleBackColor = true;
            this.blackBookcheckBox.CheckedChanged += new System.EventHandler( this.blackBookcheckBox_CheckedChanged );
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add( this.whiteBookButton );
            this.groupBox3.Controls.Add( this.whiteBookcheckBox );
            this.groupBox3.Controls.Add( this.whiteBookComboBox );
            resources.ApplyResources( this.groupBox3, "groupBox3" );
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // whiteBookButton
            // 
            resources.ApplyResources( this.whiteBookButton, "whiteBookButton" );
            this.whiteBookButton.Name = "whiteBookButton";
            this.whiteBookButton.UseVisualStyleBackColor = true;
            this.whiteBookButton.Click += new System.EventHandler( this.whiteBookButton_Click );
            // 
            // whiteBookcheckBox
            // 
            resources.ApplyResources( this.whiteBookcheckBox, "whiteBookcheckBox" );
            this.whiteBookcheckBox.Name = "whiteBookcheckBox";
            this.whiteBookcheckBox.UseVisualStyleBackColor = true;
            this.whiteBookcheckBox.CheckedChanged += new System.EventHandler( this.whiteBookcheckBox_CheckedChanged );
            // 
            // whiteBookComboBox
            // 
            this.whiteBookComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources( this.whiteBookComboBox, "whiteBookComboBox" );
            this.whiteBookComboBox.FormattingEnabled = true;
            this.whiteBookComboBox.Name = "whiteBookComboBox";
            // 
            // GameStartForm
            // 
            resources.ApplyResources( this, "$this" );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add( this.groupBox3 );
            this.Controls.Add( this.groupBox2 );
            this.Controls.Add( this.furigomaButton );
            this.Controls.Add( this.changeButton );
            this.Controls.Add( this.groupBox1 );
            this.Controls.Add( this.timeWhiteGroupBox );
            this.Controls.Add( this.setButton );
            this.Controls.Add( this.autoSaveGroupBox );
            this.Controls.Add( this.setGroupBox );
            this.Controls.Add( this.whiteGroupBox );
            this.Controls.Add( this.timeGroupBox );
            this.Controls.Add( this.teaiwariGroupBox );
            this.Controls.Add( this.blackGroupBox );
            this.Controls.Add( this.cancelButton );
            this.Controls.Add( this.okButton );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GameStartForm";
            this.ShowIcon = false;
            this.Load += new System.EventHandler( this.GameStartForm_Load );
            this.blackGroupBox.ResumeLayout( false );
            this.blackGroupBox.PerformLayout();
            this.teaiwariGroupBox.ResumeLayout( false );
            this.teaiwariGroupBox.PerformLayout();
            this.timeGroupBox.ResumeLayout( false );
            this.timeGroupBox.PerformLayout();
            this.timeContextMenuStrip.ResumeLayout( false );
            ((System.ComponentModel.ISupportInitialize)(this.blackByoyomiEdit)).EndInit();
            this.byoyomiMenuStrip.ResumeLayout( false );
            this.whiteGroupBox.ResumeLayout( false );
            this.whiteGroupBox.PerformLayout();
            this.setGroupBox.ResumeLayout( false );
            this.setGroupBox.PerformLayout();
            this.autoSaveGroupBox.ResumeLayout( false );
            this.autoSaveGroupBox.PerformLayout();
            this.timeWhiteGroupBox.ResumeLayout( false );
            this.timeWhiteGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.whiteByoyomiEdit)).EndInit();
            this.groupBox1.ResumeLayout( false );
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.darwPlayUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repeatPlayUpDown)).EndInit();
            this.groupBox2.ResumeLayout( false );
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout( false );
            this.groupBox3.PerformLayout();
            this.ResumeLayout( false );

        }
    }
}
