/*
 * Shows an options dialog that edits the application and game settings held in
 * Settings.AppSettings and Settings.GameSettings. On Load, LoadSetup copies every setting into the
 * controls. Only the OK button's click handler calls StoreSetup, which writes the control values
 * back. Many handlers also raise LoadResource or ChangeFont while the dialog is open, so the owner
 * can preview an image, sound, colour or font at once; nothing here undoes those previews on
 * Cancel. fontFlag records which font categories were touched, and the caller reads it through
 * FontChangeFlag.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Diagnostics;

using ShogiLib;

namespace ShogiGUI {
    /// <summary>
    /// Modal settings dialog. The designer code in InitializeComponent builds and wires the
    /// controls. The hand-written methods move values between the controls and the static settings
    /// objects and forward live previews through two events.
    /// </summary>
    public class OptionForm : Form {
        /// <summary>
        /// Working copy of the last-move highlight colour. trackBar1 sets its alpha and the colour
        /// dialog sets its RGB. It is kept apart from lastColorButton.BackColor because the button
        /// shows LightBlue whenever the highlight is unchecked.
        /// </summary>
        private Color lastPieceBackColor;
        /// <summary>
        /// Coordinate-label font. It is created in LoadSetup, replaced by the font dialog or the
        /// coordinate font control, passed out through LoadResource, and disposed with the form in
        /// Dispose.
        /// </summary>
        private Font coordFont;
        /// <summary>
        /// The designer font captured before any custom dialog font is applied. It is the fallback
        /// when the dialog font is unchecked and the base passed to CreateFont.
        /// </summary>
        private Font keepFont;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Set to true for each FontNo whose font control raised Changed. This class never clears
        /// an entry or sets it to false, so it accumulates over the dialog's lifetime.
        /// </summary>
        private Dictionary<FontNo, bool> fontFlag = new Dictionary<FontNo, bool>();

        /// <summary>
        /// Raised for each preview of an image, sound, colour, layout or coordinate font. Handlers
        /// run synchronously, and most callers catch their exceptions to show a read error.
        /// </summary>
        public event EventHandler<LoadResourceEventArgs> LoadResource;
        /// <summary>
        /// Raised when a UI font category changes, carrying its FontNo, enabled state and font
        /// string.
        /// </summary>
        public event EventHandler<ChangeFontEventArgs> ChangeFont;
        
        /// <summary>
        /// keepFont must be captured before FontChange replaces the form font; otherwise unchecking
        /// the dialog font later would "restore" the custom font.
        /// </summary>
        public OptionForm() {
            InitializeComponent();
            keepFont = this.Font;
            if (Settings.AppSettings.UseDialogFont) {
                FontUtils.FontChange(this, FontUtils.CreateFont(Settings.AppSettings.DialogFont, keepFont));
            }
        }

        /// <summary>
        /// Returns the live dictionary rather than a copy, so the caller sees every flag set up to
        /// the moment it reads.
        /// </summary>
        public Dictionary<FontNo, bool> FontChangeFlag {
            get {
                return fontFlag;
            }
        }

        /// <summary>
        /// Fills every control from the settings objects. Assigning a control value can raise that
        /// control's change events, so some preview events (the background layout, for example)
        /// already fire during loading.
        /// </summary>
        private void LoadSetup() {
            // 設定を読み込む
            komaotoCheckBox.Checked = Settings.AppSettings.KomaOto;
            komaAnimaCheckBox.Checked = Settings.AppSettings.KomaAnimation;
            coutdownCheckBox.Checked = Settings.GameSettings.CoundDownSound;
            dispThinkInfoCheckBox.Checked = Settings.GameSettings.EnableThknkInfo;
            hintArrowCheckBox.Checked = Settings.AppSettings.HintArrowDisp;
            webTitleCheckBox.Checked = Settings.AppSettings.WebTitle;
            webNameCheckBox.Checked = Settings.AppSettings.WebName;

            pieceImageTextBox.Text = Settings.AppSettings.PieceImageFilename;
            pieceImageCheckBox.Checked = Settings.AppSettings.UsePieceImage;
            banImageCheckBox.Checked = Settings.AppSettings.UseBoardImage;
            banImageTextBox.Text = Settings.AppSettings.BoardImageFilename;
            standImageCheckBox.Checked = Settings.AppSettings.UseStandImage;
            standImageTextBox.Text = Settings.AppSettings.StandImageFilename;
            bgImageCheckBox.Checked = Settings.AppSettings.UseBgImage;
            bgImageTextBox.Text = Settings.AppSettings.BgImageFilename;

            pieceSeCheckBox.Checked = Settings.AppSettings.UsePieceSe;
            pieceSeTextBox.Text = Settings.AppSettings.PieceSeFilename;

            lastPieceBackColorCheckBox.Checked = Settings.AppSettings.UseLastPieceBackColor;
            lastPieceBackColor = Settings.AppSettings.LastPieceBackColor;
            // Setting Value in code raises ValueChanged, which updates transLabel. It does not
            // raise Scroll, so no colour preview is sent here.
            trackBar1.Value = lastPieceBackColor.A;
            analyzeArrowCheckBox.Checked = Settings.AppSettings.AnalyzeArrowDisp;

            // The button shows the stored colour only while the highlight is enabled; otherwise it
            // shows LightBlue.
            if (lastPieceBackColorCheckBox.Checked) {
                lastColorButton.BackColor = lastPieceBackColor;
            } else {
                lastColorButton.BackColor = Color.LightBlue;
            }

            // Maps the stored layout to a combo position, in the same order that
            // ImageLayoutFromIndex reverses: Tile 0, None 1, Center 2, Zoom 3, Stretch 4. Any
            // other value falls back to 0.
            int index = 0;
            switch (Settings.AppSettings.BgImageLyout) {
                case ImageLayout.Tile: index = 0; break;
                case ImageLayout.None: index = 1; break;
                case ImageLayout.Center: index = 2; break;
                case ImageLayout.Zoom: index = 3; break;
                case ImageLayout.Stretch: index = 4; break;
            }
            // Changing SelectedIndex from its initial -1 raises SelectedIndexChanged, so
            // bgImageLayout_SelectedIndexChanged sends a BG_LAYOUT preview while the dialog loads.
            bgImageLayout.SelectedIndex = index;

            resultSoundCheckBox.Checked = Settings.AppSettings.ResultSe;
            ruleLineColorButton.BackColor = Settings.AppSettings.GetRuleLineColor();
            coordColorButton.BackColor = Settings.AppSettings.GeCoordColor();
            coordFont = FontUtils.CreateFont(Settings.AppSettings.CoordFont, Settings.AppSettings.CoordFontSize, FontStyle.Regular);
            coordFontTextBox.Text = FontUtils.ConvertFromFont(coordFont);
            dragAndDropCheckBox.Checked = Settings.AppSettings.DragAndDrop;
            komaAnimaCheckBox.Checked = Settings.AppSettings.KomaAnimation;
            comAnimaCheckBox.Checked = Settings.AppSettings.ComKomaAnima;
            sendAllMovesCheckBox.Checked = Settings.AppSettings.SendAllMoves;
            // The combo order is Fast, Normal, Slow, so Normal sits at index 1. Any value not
            // listed is also shown as Normal.
            switch (Settings.AppSettings.AnimaSpeed) {
                case AnimaSpeed.Normal:
                    index = 1;
                    break;
                case AnimaSpeed.Fast:
                    index = 0;
                    break;
                case AnimaSpeed.Slow:
                    index = 2;
                    break;
                default:
                    index = 1;
                    break;
            }
            komaAnimaSpeedComboBox.SelectedIndex = index;
            // The control only accepts 100 to 60000. A stored value outside that range makes the
            // assignment throw, and the catch shows 500 instead; for example, a stored 50 appears
            // as 500.
            try {
                playIntervalUpDown.Value = Settings.AppSettings.PlayInterval;
            } catch {
                playIntervalUpDown.Value = 500;
            }

            // Each enum value is used directly as a combo index, so the enum order must match the
            // item order: five language items, three move-style items and three rank-style items.
            languageCombo.SelectedIndex = (int)Settings.AppSettings.Language;
            moveStyleCombo.SelectedIndex = (int)Settings.AppSettings.MoveStyle;
            rankStyleComboBox.SelectedIndex = (int)Settings.AppSettings.RankStyle;

            // If the stored value matches none of the cases, no radio button is checked.
            // StoreSetup then treats that as Break.
            switch (Settings.AppSettings.AfterPosition) {
                case LoadNotationAfterPosition.First: firstRb.Checked = true; break;
                case LoadNotationAfterPosition.Last: lastRb.Checked = true; break;
                case LoadNotationAfterPosition.Break: breakRb.Checked = true; break;
            }

            lowPriorityCheckBox.Checked = Settings.AppSettings.LowPriority;
            nextArrowCheckBox.Checked = Settings.AppSettings.NextMoveDisp;
            checkBoxGraph.Checked = Settings.AppSettings.GraphLiner;

            // Each font control's Tag carries its FontNo. The shared Changed handlers read it back
            // to tell the categories apart.
            menuFontSettingControl.Tag = FontNo.Menu;
            menuFontSettingControl.FontString = Settings.AppSettings.MenuFont;
            menuFontSettingControl.Checked = Settings.AppSettings.UseMenuFont;
            mainFontSettingControl.Tag = FontNo.MainForm;
            mainFontSettingControl.FontString = Settings.AppSettings.MainFormFont;
            mainFontSettingControl.Checked = Settings.AppSettings.UseMainFormFont;
            headerFontSettingControl.Tag = FontNo.Header;
            headerFontSettingControl.FontString = Settings.AppSettings.HeaderFont;
            headerFontSettingControl.Checked = Settings.AppSettings.UseHeaderFont;
            notationTabFont.Tag = FontNo.Notation;
            notationTabFont.FontString = Settings.AppSettings.NotationFont;
            notationTabFont.Checked = Settings.AppSettings.UseNotationFont;
            evalGraphFontSettingControl.Tag = FontNo.EvalGraph;
            evalGraphFontSettingControl.FontString = Settings.AppSettings.EvalGraphFont;
            evalGraphFontSettingControl.Checked = Settings.AppSettings.UseEvalGraphFont;
            dialogFontSettingControl.Tag = FontNo.Dialog;
            dialogFontSettingControl.FontString = Settings.AppSettings.DialogFont;
            dialogFontSettingControl.Checked = Settings.AppSettings.UseDialogFont;
            windowFontSettingControl.Tag = FontNo.Window;
            windowFontSettingControl.FontString = Settings.AppSettings.WindowFont;
            windowFontSettingControl.Checked = Settings.AppSettings.UseWindowFont;
            commentFontSettingControl.Tag = FontNo.CommentWindow;
            commentFontSettingControl.FontString = Settings.AppSettings.CommentWindowFont;
            // The coordinate font control takes its string from coordFontTextBox, so both show the
            // same font. The FontSettingControl2 instances get no Checked value.
            banCoordFontSettingControl.Tag = FontNo.Coord;
            banCoordFontSettingControl.FontString = coordFontTextBox.Text;

            useNameTextBox.Text = Settings.AppSettings.UserName;
            warsNameTextBox.Text = Settings.AppSettings.WarsUserName;
            autoSaveCheckBox.Checked = Settings.AppSettings.AutoSave;
            autoBackupCheckBox.Checked = Settings.AppSettings.AutoBackUp;
            // The up-down accepts 1 to 120 minutes.
            autoSaveNumericUpDown1.Value = Settings.AppSettings.AutoSaveMin;;

            // With no stored backup folder, the default folder is shown instead. StoreSetup then
            // saves that displayed path as the setting.
            if (string.IsNullOrEmpty(Settings.AppSettings.AutoBackupFolder)) {
                autoBackupTextBox.Text = LocalFolders.AutoBackFolder;
            } else {
                autoBackupTextBox.Text = Settings.AppSettings.AutoBackupFolder;
            }
            // Setting Checked above raises CheckedChanged only when the value actually changes.
            // This call therefore sets the enabled states even when both boxes stay unchecked.
            autoSaveEnable(autoSaveCheckBox.Checked, autoBackupCheckBox.Checked);

            gameAutoSaveCheckBox.Checked = Settings.GameSettings.AutoSave;
            gameAutoSaveTextBox.Text = Settings.GameSettings.AutoSaveFolder;
            // Same reasoning as for autoSaveEnable: the enabled state is applied whether or not
            // CheckedChanged fired.
            gameAutoSaveEnable(Settings.GameSettings.AutoSave);

            autoUpdateCheckBox.Checked = Settings.AppSettings.AutoUpdate;

            // Seconds map to combo positions 30→0, 60→1, 180→2; any other value shows position 0.
            switch (Settings.AppSettings.AutoUpdateTimeSec) {
                case 30:
                    autoUpdateComboBox.SelectedIndex = 0;
                    break;
                case 60:
                    autoUpdateComboBox.SelectedIndex = 1;
                    break;
                case 180:
                    autoUpdateComboBox.SelectedIndex = 2;
                    break;
                default:
                    autoUpdateComboBox.SelectedIndex = 0;
                    break;
            }
            autoUpdateChangeCurrentCheckBox.Checked = Settings.AppSettings.AutoUpdateChangeCurrent;

            imageFileNameTextBox.Text = Settings.AppSettings.ImageFilename;
        }

        /// <summary>
        /// Writes the control values back to the settings objects. okButton_Click is its only
        /// caller, so Cancel leaves the stored settings as they were.
        /// </summary>
        private void StoreSetup() {
            Settings.AppSettings.KomaOto = komaotoCheckBox.Checked;
            Settings.AppSettings.KomaAnimation = komaAnimaCheckBox.Checked;
            Settings.GameSettings.CoundDownSound = coutdownCheckBox.Checked;
            Settings.GameSettings.EnableThknkInfo = dispThinkInfoCheckBox.Checked;
            Settings.AppSettings.WebTitle = webTitleCheckBox.Checked;
            Settings.AppSettings.WebName = webNameCheckBox.Checked;

            Settings.AppSettings.PieceImageFilename = pieceImageTextBox.Text;
            Settings.AppSettings.UsePieceImage = pieceImageCheckBox.Checked;
            Settings.AppSettings.BoardImageFilename = banImageTextBox.Text;
            Settings.AppSettings.UseBoardImage = banImageCheckBox.Checked;
            Settings.AppSettings.StandImageFilename = standImageTextBox.Text;
            Settings.AppSettings.UseStandImage = standImageCheckBox.Checked;
            Settings.AppSettings.UseBgImage = bgImageCheckBox.Checked;
            Settings.AppSettings.BgImageFilename = bgImageTextBox.Text;

            Settings.AppSettings.PieceSeFilename = pieceSeTextBox.Text;
            Settings.AppSettings.UsePieceSe = pieceSeCheckBox.Checked;

            Settings.AppSettings.UseLastPieceBackColor = lastPieceBackColorCheckBox.Checked;
            // Stores the working colour, alpha included, even when the highlight checkbox is off;
            // the checkbox state is kept separately.
            Settings.AppSettings.LastPieceBackColor = lastPieceBackColor;
            // Converts the combo position back to an ImageLayout with the inverse of LoadSetup's
            // mapping.
            Settings.AppSettings.BgImageLyout = ImageLayoutFromIndex(bgImageLayout.SelectedIndex);
            Settings.AppSettings.ResultSe = resultSoundCheckBox.Checked;
            Settings.AppSettings.SetRuleLineColor(ruleLineColorButton.BackColor);
            Settings.AppSettings.SetCoordColor(coordColorButton.BackColor);
            Settings.AppSettings.SetCoordFont(coordFont);
            Settings.AppSettings.DragAndDrop = dragAndDropCheckBox.Checked;
            Settings.AppSettings.HintArrowDisp = hintArrowCheckBox.Checked;
            Settings.AppSettings.KomaAnimation = komaAnimaCheckBox.Checked;
            Settings.AppSettings.ComKomaAnima = comAnimaCheckBox.Checked;
            Settings.AppSettings.AnalyzeArrowDisp = analyzeArrowCheckBox.Checked;
            // Reverses LoadSetup's mapping: 0 Fast, 1 Normal, 2 Slow. Any other index stores
            // Normal.
            AnimaSpeed animaSpeed = AnimaSpeed.Normal;
            switch (komaAnimaSpeedComboBox.SelectedIndex) {
                case 0:
                    animaSpeed = AnimaSpeed.Fast;
                    break;
                case 1:
                    animaSpeed = AnimaSpeed.Normal;
                    break;
                case 2:
                    animaSpeed = AnimaSpeed.Slow;
                    break;
                default:
                    animaSpeed = AnimaSpeed.Normal;
                    break;
            }
            Settings.AppSettings.AnimaSpeed = animaSpeed;
            // The up-down holds a decimal in steps of 100 between 100 and 60000, so the cast to
            // int loses nothing.
            Settings.AppSettings.PlayInterval = (int)playIntervalUpDown.Value;

            // Each combo index is cast straight back to its enum, relying on the same item order
            // as LoadSetup.
            Settings.AppSettings.Language = (Language)languageCombo.SelectedIndex;
            Settings.AppSettings.MoveStyle = (MoveStyle)moveStyleCombo.SelectedIndex;
            Settings.AppSettings.RankStyle = (RankStyle)rankStyleComboBox.SelectedIndex;

            Settings.AppSettings.SendAllMoves = sendAllMovesCheckBox.Checked;

            // The final else also covers the case where no radio button is checked.
            if (firstRb.Checked) {
                Settings.AppSettings.AfterPosition = LoadNotationAfterPosition.First;
            } else if (lastRb.Checked) {
                Settings.AppSettings.AfterPosition = LoadNotationAfterPosition.Last;
            } else {
                Settings.AppSettings.AfterPosition = LoadNotationAfterPosition.Break;
            }

            Settings.AppSettings.LowPriority = lowPriorityCheckBox.Checked;

            Settings.AppSettings.NextMoveDisp = nextArrowCheckBox.Checked;
            Settings.AppSettings.GraphLiner = checkBoxGraph.Checked;

            Settings.AppSettings.MenuFont = menuFontSettingControl.FontString;
            Settings.AppSettings.UseMenuFont = menuFontSettingControl.Checked;
            Settings.AppSettings.MainFormFont = mainFontSettingControl.FontString;
            Settings.AppSettings.UseMainFormFont = mainFontSettingControl.Checked;
            Settings.AppSettings.HeaderFont = headerFontSettingControl.FontString;
            Settings.AppSettings.UseHeaderFont = headerFontSettingControl.Checked;
            Settings.AppSettings.NotationFont = notationTabFont.FontString;
            Settings.AppSettings.UseNotationFont = notationTabFont.Checked; ;
            Settings.AppSettings.EvalGraphFont = evalGraphFontSettingControl.FontString;
            Settings.AppSettings.UseEvalGraphFont = evalGraphFontSettingControl.Checked;
            Settings.AppSettings.DialogFont = dialogFontSettingControl.FontString;
            Settings.AppSettings.UseDialogFont = dialogFontSettingControl.Checked;
            Settings.AppSettings.WindowFont = windowFontSettingControl.FontString;
            Settings.AppSettings.UseWindowFont = windowFontSettingControl.Checked;
            // Only the comment window font string is stored; its control has no Checked value to
            // save.
            Settings.AppSettings.CommentWindowFont = commentFontSettingControl.FontString;

            Settings.AppSettings.UserName = useNameTextBox.Text;
            Settings.AppSettings.WarsUserName = warsNameTextBox.Text;
            Settings.AppSettings.AutoSave = autoSaveCheckBox.Checked;
            Settings.AppSettings.AutoBackUp = autoBackupCheckBox.Checked;
            Settings.AppSettings.AutoSaveMin = (int)autoSaveNumericUpDown1.Value;
            // Saves whatever path the box shows, including the default folder that LoadSetup
            // filled in.
            Settings.AppSettings.AutoBackupFolder = autoBackupTextBox.Text;

            Settings.GameSettings.AutoSave = gameAutoSaveCheckBox.Checked;
            Settings.GameSettings.AutoSaveFolder = gameAutoSaveTextBox.Text;

            Settings.AppSettings.AutoUpdate = autoUpdateCheckBox.Checked;

            // Positions 0, 1 and 2 become 30, 60 and 180 seconds. Any other index, such as -1,
            // leaves the previous AutoUpdateTimeSec in place.
            switch (autoUpdateComboBox.SelectedIndex) {
                case 0:
                    Settings.AppSettings.AutoUpdateTimeSec = 30;
                    break;
                case 1:
                    Settings.AppSettings.AutoUpdateTimeSec = 60;
                    break;
                case 2:
                    Settings.AppSettings.AutoUpdateTimeSec = 180;
                    break;
            }
            Settings.AppSettings.AutoUpdateChangeCurrent = autoUpdateChangeCurrentCheckBox.Checked;

            Settings.AppSettings.ImageFilename = imageFileNameTextBox.Text;
        }

        /// <summary>
        /// Inverse of LoadSetup's layout switch. For example, index 3 gives Zoom, and any index
        /// outside 0–4 gives Tile.
        /// </summary>
        private System.Windows.Forms.ImageLayout ImageLayoutFromIndex(int index) {
            System.Windows.Forms.ImageLayout layout = ImageLayout.Tile;
            switch (index) {
                case 0: layout = ImageLayout.Tile; break;
                case 1: layout = ImageLayout.None; break;
                case 2: layout = ImageLayout.Center; break;
                case 3: layout = ImageLayout.Zoom; break;
                case 4: layout = ImageLayout.Stretch; break;
            }
            return layout;
        }

        /// <summary>
        /// Fills the controls once the form is loading, after InitializeComponent has run in the
        /// constructor.
        /// </summary>
        private void OptionForm_Load(object sender, System.EventArgs e) {
            LoadSetup();
        }

        /// <summary>
        /// Invokes LoadResource synchronously on the UI thread. An exception from a subscriber
        /// propagates to the calling handler, which is how the image and sound handlers detect a
        /// failed load.
        /// </summary>
        protected virtual void OnLoadResource(LoadResourceEventArgs e) {
            if (LoadResource != null) {
                LoadResource(this, e);
            }
        }

        /// <summary>
        /// Invokes ChangeFont synchronously when there are subscribers.
        /// </summary>
        protected virtual void OnChangeFont(ChangeFontEventArgs e) {
            if (ChangeFont != null) {
                ChangeFont(this, e);
            }
        }

        /// <summary>
        /// The button's DialogResult is OK, so the dialog closes after this handler has saved the
        /// values.
        /// </summary>
        private void okButton_Click(object sender, System.EventArgs e) {
            StoreSetup();
        }

        /// <summary>
        /// Opens the file dialog on the current path. The preview event is raised before the text
        /// box and checkbox are updated, so if a handler throws, the old path stays and only the
        /// error message appears.
        /// </summary>
        private void pieceImageButton_Click(object sender, System.EventArgs e) {
            imageOpenFileDialog.FileName = pieceImageTextBox.Text;
            if (imageOpenFileDialog.ShowDialog() == DialogResult.OK) {
                try {
                    OnLoadResource(new LoadResourceEventArgs(LoadResourceType.PIECE, imageOpenFileDialog.FileName));
                    pieceImageTextBox.Text = imageOpenFileDialog.FileName;
                    pieceImageCheckBox.Checked = true;
                } catch {
                    MyMessageBox.Show(this, Properties.Resources.PieceImageReadError_Text, Properties.Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Click fires after Checked has toggled. Checking sends the current path, and unchecking
        /// sends an empty string.
        /// </summary>
        private void pieceImageCheckBox_Click(object sender, System.EventArgs e) {
            try {
                OnLoadResource(new LoadResourceEventArgs(LoadResourceType.PIECE, pieceImageCheckBox.Checked ? pieceImageTextBox.Text : string.Empty));
            } catch {
                MyMessageBox.Show(this, Properties.Resources.PieceImageReadError_Text, Properties.Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same flow as the piece image, for the board image: preview first, update the controls
        /// only on success.
        /// </summary>
        private void banImageButton_Click(object sender, System.EventArgs e) {
            imageOpenFileDialog.FileName = banImageTextBox.Text;
            if (imageOpenFileDialog.ShowDialog() == DialogResult.OK) {
                try {
                    OnLoadResource(new LoadResourceEventArgs(LoadResourceType.BOARD, imageOpenFileDialog.FileName));
                    banImageTextBox.Text = imageOpenFileDialog.FileName;
                    banImageCheckBox.Checked = true;
                } catch {
                    MyMessageBox.Show(this, Properties.Resources.BoardIamgeReadError_Text, Properties.Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Sends the board image path when checked and an empty string when unchecked.
        /// </summary>
        private void banImageCheckBox_Click(object sender, System.EventArgs e) {
            try {
                OnLoadResource(new LoadResourceEventArgs(LoadResourceType.BOARD, banImageCheckBox.Checked ? banImageTextBox.Text : string.Empty));
            } catch {
                MyMessageBox.Show(this, Properties.Resources.BoardIamgeReadError_Text, Properties.Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same flow, for the piece-stand image.
        /// </summary>
        private void standImageButton_Click(object sender, System.EventArgs e) {
            imageOpenFileDialog.FileName = standImageTextBox.Text;
            if (imageOpenFileDialog.ShowDialog() == DialogResult.OK) {
                try {
                    OnLoadResource(new LoadResourceEventArgs(LoadResourceType.STAND, imageOpenFileDialog.FileName));
                    standImageTextBox.Text = imageOpenFileDialog.FileName;
                    standImageCheckBox.Checked = true;
                } catch {
                    MyMessageBox.Show(this, Properties.Resources.StandImageReadError_Text, Properties.Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Sends the stand image path or an empty string, following the checkbox.
        /// </summary>
        private void standImageCheckBox_Click(object sender, System.EventArgs e) {
            try {
                OnLoadResource(new LoadResourceEventArgs(LoadResourceType.STAND, standImageCheckBox.Checked ? standImageTextBox.Text : string.Empty));
            } catch {
                MyMessageBox.Show(this, Properties.Resources.StandImageReadError_Text, Properties.Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Loads the chosen sound through the event, then plays the KOMA effect so the user hears
        /// the new file. A failure in either call shows the sound error message.
        /// </summary>
        private void pieceSeButton_Click(object sender, System.EventArgs e) {
            waveOpenFileDialog.FileName = pieceSeTextBox.Text;
            if (waveOpenFileDialog.ShowDialog() == DialogResult.OK) {
                try {
                    OnLoadResource(new LoadResourceEventArgs(LoadResourceType.KOMAOTO, waveOpenFileDialog.FileName));
                    pieceSeTextBox.Text = waveOpenFileDialog.FileName;
                    pieceSeCheckBox.Checked = true;
                    Sound.PlaySe(SeNo.KOMA);
                } catch {
                    MyMessageBox.Show(this, Properties.Resources.PieceSoundReadError_Text, Properties.Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Toggling switches between the file's sound and the default (an empty string), then plays
        /// a sample of the result.
        /// </summary>
        private void pieceSeCheckBox_Click(object sender, System.EventArgs e) {
            try {
                OnLoadResource(new LoadResourceEventArgs(LoadResourceType.KOMAOTO, pieceSeCheckBox.Checked ? pieceSeTextBox.Text : string.Empty));
                Sound.PlaySe(SeNo.KOMA);
            } catch {
                MyMessageBox.Show(this, Properties.Resources.PieceSoundReadError_Text, Properties.Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Plays the current piece sound without changing any setting.
        /// </summary>
        private void playSeButton_Click(object sender, EventArgs e) {
            Sound.PlaySe(SeNo.KOMA);
        }

        /// <summary>
        /// Keeps the existing alpha and takes only RGB from the dialog; for example, alpha 128 with
        /// pure red picked gives (128,255,0,0). Setting Checked in code does not raise Click, so
        /// lastPieceBackColorCheckBox_Click does not run a second time.
        /// </summary>
        private void lastColorButton_Click(object sender, System.EventArgs e) {
            if (colorDialog1.ShowDialog() == DialogResult.OK) {
                lastPieceBackColorCheckBox.Checked = true;
                lastColorButton.BackColor = lastPieceBackColor = Color.FromArgb(lastPieceBackColor.A, colorDialog1.Color);
                OnLoadResource(new LoadResourceEventArgs(LoadResourceType.LAST_PIECE_BACK_COLOR, lastColorButton.BackColor));
            }
        }

        /// <summary>
        /// Sends either the working colour or LightBlue as the preview, matching what the button
        /// now shows.
        /// </summary>
        private void lastPieceBackColorCheckBox_Click(object sender, System.EventArgs e) {
            if (lastPieceBackColorCheckBox.Checked) {
                lastColorButton.BackColor = lastPieceBackColor;
            } else {
                lastColorButton.BackColor = Color.LightBlue;
            }
            OnLoadResource(new LoadResourceEventArgs(LoadResourceType.LAST_PIECE_BACK_COLOR, lastColorButton.BackColor));
        }

        /// <summary>
        /// Same flow as the other images, for the window background image.
        /// </summary>
        private void bgImageButton_Click(object sender, System.EventArgs e) {
            imageOpenFileDialog.FileName = bgImageTextBox.Text;
            if (imageOpenFileDialog.ShowDialog() == DialogResult.OK) {
                try {
                    OnLoadResource(new LoadResourceEventArgs(LoadResourceType.BG, imageOpenFileDialog.FileName));
                    bgImageTextBox.Text = imageOpenFileDialog.FileName;
                    bgImageCheckBox.Checked = true;
                } catch {
                    MyMessageBox.Show(this, Properties.Resources.BGImageReadError_Text, Properties.Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Sends the background path or an empty string, following the checkbox.
        /// </summary>
        private void bgImageCheckBox_Click(object sender, System.EventArgs e) {
            try {
                OnLoadResource(new LoadResourceEventArgs(LoadResourceType.BG, bgImageCheckBox.Checked ? bgImageTextBox.Text : string.Empty));
            } catch {
                MyMessageBox.Show(this, Properties.Resources.BGImageReadError_Text, Properties.Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Previews the layout at once; this also runs when LoadSetup first assigns SelectedIndex.
        /// </summary>
        private void bgImageLayout_SelectedIndexChanged(object sender, System.EventArgs e) {
            ImageLayout layout = ImageLayoutFromIndex(bgImageLayout.SelectedIndex);
            OnLoadResource(new LoadResourceEventArgs(LoadResourceType.BG_LAYOUT, layout));
        }

        /// <summary>
        /// Plays the result sound as a sample only when the box is being turned on.
        /// </summary>
        private void resultSoundCheckBox_Click(object sender, System.EventArgs e) {
            if (resultSoundCheckBox.Checked) {
                Sound.PlaySe(SeNo.RESULT);
            }
        }

        /// <summary>
        /// Seeds the dialog with the current colour so that Cancel or OK without a change keeps it.
        /// </summary>
        private void ruleLineColorButton_Click(object sender, System.EventArgs e) {
            colorDialog1.Color = this.ruleLineColorButton.BackColor;
            if (colorDialog1.ShowDialog() == DialogResult.OK) {
                this.ruleLineColorButton.BackColor = colorDialog1.Color;
                OnLoadResource(new LoadResourceEventArgs(LoadResourceType.RULE_LINE_COLOR, this.ruleLineColorButton.BackColor));
            }
        }

        /// <summary>
        /// ShowApply lets fontDialog1_Apply preview fonts before OK. On OK, the text box and the
        /// coordinate font control are both brought into line with the new font.
        /// </summary>
        private void coordFontButton_Click(object sender, System.EventArgs e) {
            fontDialog1.Font = coordFont;
            fontDialog1.ShowApply = true;
            if (fontDialog1.ShowDialog() == DialogResult.OK) {
                coordFont = fontDialog1.Font;
                coordFontTextBox.Text = FontUtils.ConvertFromFont(coordFont);
                banCoordFontSettingControl.FontString = coordFontTextBox.Text;
                OnLoadResource(new LoadResourceEventArgs(LoadResourceType.COORD_FONT, coordFont));
            }
        }

        /// <summary>
        /// Seeds the dialog with the current coordinate colour and previews the new one on OK.
        /// </summary>
        private void coordColorButton_Click(object sender, System.EventArgs e) {
            colorDialog1.Color = this.coordColorButton.BackColor;
            if (colorDialog1.ShowDialog() == DialogResult.OK) {
                this.coordColorButton.BackColor = colorDialog1.Color;
                OnLoadResource(new LoadResourceEventArgs(LoadResourceType.COORD_COLOR, this.coordColorButton.BackColor));
            }
        }

        /// <summary>
        /// Runs when the font dialog's Apply button is pressed. It formats the text itself as name,
        /// size and "pt" (for example "name,10.5pt") and previews the font;
        /// banCoordFontSettingControl is left as it was.
        /// </summary>
        private void fontDialog1_Apply(object sender, EventArgs e) {
            coordFont = fontDialog1.Font;
            coordFontTextBox.Text = coordFont.Name + "," + coordFont.Size.ToString() + "pt";
            OnLoadResource(new LoadResourceEventArgs(LoadResourceType.COORD_FONT, coordFont));
        }

        private void languageCombo_SelectedIndexChanged(object sender, EventArgs e) {
        }

        /// <summary>
        /// Mirrors the trackbar position (0 to 255) into the label, including changes made in code.
        /// </summary>
        private void trackBar1_ValueChanged(object sender, EventArgs e) {
            transLabel.Text = trackBar1.Value.ToString();
        }

        /// <summary>
        /// Scroll comes only from the user. It enables the highlight and replaces the alpha while
        /// keeping RGB; for example, value 64 applied to (255,0,128,0) gives (64,0,128,0).
        /// </summary>
        private void trackBar1_Scroll(object sender, EventArgs e) {
            lastPieceBackColorCheckBox.Checked = true;
            lastColorButton.BackColor = lastPieceBackColor = Color.FromArgb(trackBar1.Value, lastPieceBackColor);
            OnLoadResource(new LoadResourceEventArgs(LoadResourceType.LAST_PIECE_BACK_COLOR, lastColorButton.BackColor));
        }

        /// <summary>
        /// Shared Changed handler for all FontSettingControl instances. It flags the category and
        /// raises ChangeFont. For the Dialog category it also restyles this form, using keepFont
        /// both as the base for the custom font and as the font restored when unchecked.
        /// </summary>
        private void menuFonSettingControl_Changed(object sender, EventArgs e) {
            FontSettingControl fontSettingControl = sender as FontSettingControl;
            if (fontSettingControl != null) {
                FontNo fontNo = (FontNo)fontSettingControl.Tag;
                fontFlag[fontNo] = true;
                OnChangeFont(new ChangeFontEventArgs(fontNo, fontSettingControl.Checked, fontSettingControl.FontString));
                if (fontNo == FontNo.Dialog) {
                    if (fontSettingControl.Checked) {
                        FontUtils.FontChange(this, FontUtils.CreateFont(fontSettingControl.FontString, keepFont));
                    } else {
                        FontUtils.FontChange(this, keepFont);
                    }
                }
            }
        }

        /// <summary>
        /// Shared by the two FontSettingControl2 instances. The Coord one replaces coordFont and
        /// previews it through LoadResource without touching fontFlag. Any other one, such as the
        /// comment window, is flagged and raises ChangeFont with enabled always true.
        /// </summary>
        private void banCoordFontSettingControl_Changed(object sender, EventArgs e) {
            FontSettingControl2 fontSettingControl = sender as FontSettingControl2;
            if (fontSettingControl != null) {
                if ((FontNo)fontSettingControl.Tag == FontNo.Coord) {
                    coordFont = FontUtils.CreateFont(fontSettingControl.FontString, null);
                    coordFontTextBox.Text = FontUtils.ConvertFromFont(coordFont);
                    OnLoadResource(new LoadResourceEventArgs(LoadResourceType.COORD_FONT, coordFont));
                } else {
                    fontFlag[(FontNo)fontSettingControl.Tag] = true;
                    OnChangeFont(new ChangeFontEventArgs((FontNo)fontSettingControl.Tag, true, fontSettingControl.FontString));
                }
            }
        }

        /// <summary>
        /// The interval and the backup checkbox follow auto-save. The backup folder controls are
        /// enabled only when both options are on; for example, auto-save off with backup on
        /// disables the folder controls.
        /// </summary>
        private void autoSaveEnable(bool enable, bool autobackup) {
            autoSaveNumericUpDown1.Enabled = enable;
            autoBackupCheckBox.Enabled = enable;
            if (!enable) {
                autobackup = false;
            }
            autoBackupTextBox.Enabled = autobackup;
            selBackupFolderButton.Enabled = autobackup;
        }

        /// <summary>
        /// Recomputes the enabled states from both checkboxes.
        /// </summary>
        private void autoSaveCheckBox_CheckedChanged(object sender, EventArgs e) {
            autoSaveEnable(autoSaveCheckBox.Checked, autoBackupCheckBox.Checked);
        }

        /// <summary>
        /// Starts the folder browser at the shown path and replaces it only on OK.
        /// </summary>
        private void selBackupFolderButton_Click(object sender, EventArgs e) {
            folderBrowserDialog1.SelectedPath = autoBackupTextBox.Text;
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK) {
                autoBackupTextBox.Text = folderBrowserDialog1.SelectedPath;
            }
        }

        /// <summary>
        /// An empty box opens the current working directory instead. Any exception from opening the
        /// folder is shown as a message box.
        /// </summary>
        private void openBackupFolderbutton_Click(object sender, EventArgs e) {
            var folder = autoBackupTextBox.Text;
            if (folder == string.Empty) {
                folder = Directory.GetCurrentDirectory();
            }

            try {
                NativeWin.Open(folder);
            } catch (Exception ex) {
                MyMessageBox.Show(this, ex.Message, Properties.Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The game auto-save folder controls follow their checkbox.
        /// </summary>
        private void gameAutoSaveEnable(bool enable) {
            selAutoSaveButton.Enabled = enable;
            gameAutoSaveTextBox.Enabled = enable;
        }

        private void gameAutoSaveCheckBox_CheckedChanged(object sender, EventArgs e) {
            gameAutoSaveEnable(gameAutoSaveCheckBox.Checked);
        }

        /// <summary>
        /// Starts the folder browser at the game auto-save path and replaces it only on OK.
        /// </summary>
        private void selAutoSaveButton_Click(object sender, EventArgs e) {
            folderBrowserDialog1.SelectedPath = gameAutoSaveTextBox.Text;
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK) {
                gameAutoSaveTextBox.Text = folderBrowserDialog1.SelectedPath;
            }
        }

        /// <summary>
        /// Same as the backup folder button: an empty path opens the current directory, and errors
        /// are shown.
        /// </summary>
        private void gameAutoSaveButton_Click(object sender, EventArgs e) {
            var folder = gameAutoSaveTextBox.Text;
            if (folder == string.Empty) {
                folder = Directory.GetCurrentDirectory();
            }

            try {
                NativeWin.Open(folder);
            } catch (Exception ex) {
                MyMessageBox.Show(this, ex.Message, Properties.Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Recomputes the enabled states, because the backup folder controls depend on both
        /// checkboxes.
        /// </summary>
        private void autoBackupCheckBox_CheckedChanged(object sender, EventArgs e) {
            autoSaveEnable(autoSaveCheckBox.Checked, autoBackupCheckBox.Checked);
        }

        /// <summary>
        /// Disposes coordFont along with the designer components, since the form holds the Font
        /// instance it last created or received.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            if (disposing && coordFont != null) {
                coordFont.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout. It creates and nests the controls, loads their localized text and
        /// positions from resources, wires the event handlers used above, and sets the ranges:
        /// trackbar 0–255, play interval 100–60000 in steps of 100, auto-save interval 1–120.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionForm));
            okButton = new Button();
            cancelButton = new Button();
            imageOpenFileDialog = new OpenFileDialog();
            waveOpenFileDialog = new OpenFileDialog();
            colorDialog1 = new ColorDialog();
            fontDialog1 = new FontDialog();
            tabPage4 = new TabPage();
            rankStyleComboBox = new ComboBox();
            label14 = new Label();
            label10 = new Label();
            moveStyleCombo = new ComboBox();
            label9 = new Label();
            languageCombo = new ComboBox();
            label8 = new Label();
            tabPage3 = new TabPage();
            resultSoundCheckBox = new CheckBox();
            playSeButton = new Button();
            komaotoCheckBox = new CheckBox();
            pieceSeCheckBox = new CheckBox();
            pieceSeTextBox = new TextBox();
            coutdownCheckBox = new CheckBox();
            pieceSeButton = new Button();
            tabPage1 = new TabPage();
            transLabel = new Label();
            trackBar1 = new TrackBar();
            label11 = new Label();
            checkBoxGraph = new CheckBox();
            coordColorButton = new Button();
            ruleLineColorButton = new Button();
            coordFontButton = new Button();
            coordFontTextBox = new TextBox();
            label3 = new Label();
            label2 = new Label();
            lastColorButton = new Button();
            lastPieceBackColorCheckBox = new CheckBox();
            groupBox2 = new GroupBox();
            bgImageLayout = new ComboBox();
            label1 = new Label();
            bgImageCheckBox = new CheckBox();
            bgImageTextBox = new TextBox();
            bgImageButton = new Button();
            pieceImageCheckBox = new CheckBox();
            pieceImageButton = new Button();
            pieceImageTextBox = new TextBox();
            standImageCheckBox = new CheckBox();
            banImageButton = new Button();
            standImageTextBox = new TextBox();
            banImageTextBox = new TextBox();
            standImageButton = new Button();
            banImageCheckBox = new CheckBox();
            tabPage2 = new TabPage();
            autoUpdateChangeCurrentCheckBox = new CheckBox();
            autoUpdateComboBox = new ComboBox();
            label15 = new Label();
            autoUpdateCheckBox = new CheckBox();
            analyzeArrowCheckBox = new CheckBox();
            nextArrowCheckBox = new CheckBox();
            lowPriorityCheckBox = new CheckBox();
            groupBox3 = new GroupBox();
            breakRb = new RadioButton();
            lastRb = new RadioButton();
            firstRb = new RadioButton();
            sendAllMovesCheckBox = new CheckBox();
            comAnimaCheckBox = new CheckBox();
            label7 = new Label();
            playIntervalUpDown = new NumericUpDown();
            label6 = new Label();
            komaAnimaSpeedComboBox = new ComboBox();
            label5 = new Label();
            komaAnimaCheckBox = new CheckBox();
            hintArrowCheckBox = new CheckBox();
            dragAndDropCheckBox = new CheckBox();
            dispThinkInfoCheckBox = new CheckBox();
            groupBox1 = new GroupBox();
            webNameCheckBox = new CheckBox();
            webTitleCheckBox = new CheckBox();
            tabControl1 = new TabControl();
            tabPage5 = new TabPage();
            flowLayoutPanel1 = new FlowLayoutPanel();
            menuFontSettingControl = new FontSettingControl();
            mainFontSettingControl = new FontSettingControl();
            headerFontSettingControl = new FontSettingControl();
            banCoordFontSettingControl = new FontSettingControl2();
            notationTabFont = new FontSettingControl();
            evalGraphFontSettingControl = new FontSettingControl();
            dialogFontSettingControl = new FontSettingControl();
            windowFontSettingControl = new FontSettingControl();
            commentFontSettingControl = new FontSettingControl2();
            tabPage7 = new TabPage();
            gameAutoSaveButton = new Button();
            selAutoSaveButton = new Button();
            gameAutoSaveTextBox = new TextBox();
            gameAutoSaveCheckBox = new CheckBox();
            openBackupFolderbutton = new Button();
            selBackupFolderButton = new Button();
            autoBackupTextBox = new TextBox();
            autoBackupCheckBox = new CheckBox();
            label13 = new Label();
            autoSaveNumericUpDown1 = new NumericUpDown();
            autoSaveCheckBox = new CheckBox();
            tabPage6 = new TabPage();
            warsNameTextBox = new TextBox();
            useNameTextBox = new TextBox();
            label12 = new Label();
            label4 = new Label();
            folderBrowserDialog1 = new FolderBrowserDialog();
            label16 = new Label();
            imageFileNameTextBox = new TextBox();
            label17 = new Label();
            tabPage4.SuspendLayout();
            tabPage3.SuspendLayout();
            tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)trackBar1).BeginInit();
            groupBox2.SuspendLayout();
            tabPage2.SuspendLayout();
            groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)playIntervalUpDown).BeginInit();
            groupBox1.SuspendLayout();
            tabControl1.SuspendLayout();
            tabPage5.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            tabPage7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)autoSaveNumericUpDown1).BeginInit();
            tabPage6.SuspendLayout();
            SuspendLayout();
            // 
            // okButton
            // 
            resources.ApplyResources(okButton, "okButton");
            okButton.DialogResult = DialogResult.OK;
            okButton.Name = "okButton";
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += okButton_Click;
            // 
            // cancelButton
            // 
            resources.ApplyResources(cancelButton, "cancelButton");
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Name = "cancelButton";
            cancelButton.UseVisualStyleBackColor = true;
            // 
            // imageOpenFileDialog
            // 
            resources.ApplyResources(imageOpenFileDialog, "imageOpenFileDialog");
            // 
            // waveOpenFileDialog
            // 
            resources.ApplyResources(waveOpenFileDialog, "waveOpenFileDialog");
            // 
            // fontDialog1
            // 
            fontDialog1.AllowVerticalFonts = false;
            fontDialog1.ShowApply = true;
            fontDialog1.ShowEffects = false;
            fontDialog1.Apply += new EventHandler(this.fontDialog1_Apply);
            // 
            // tabPage4
            // 
            tabPage4.Controls.Add(rankStyleComboBox);
            tabPage4.Controls.Add(label14);
            tabPage4.Controls.Add(label10);
            tabPage4.Controls.Add(moveStyleCombo);
            tabPage4.Controls.Add(label9);
            tabPage4.Controls.Add(languageCombo);
            tabPage4.Controls.Add(label8);
            resources.ApplyResources(tabPage4, "tabPage4");
            tabPage4.Name = "tabPage4";
            tabPage4.UseVisualStyleBackColor = true;
            // 
            // rankStyleComboBox
            // 
            resources.ApplyResources(rankStyleComboBox, "rankStyleComboBox");
            rankStyleComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            rankStyleComboBox.FormattingEnabled = true;
            rankStyleComboBox.Items.AddRange(new object[] { resources.GetString("rankStyleComboBox.Items"), resources.GetString("rankStyleComboBox.Items1"), resources.GetString("rankStyleComboBox.Items2") });
            rankStyleComboBox.Name = "rankStyleComboBox";
            // 
            // label14
            // 
            resources.ApplyResources(label14, "label14");
            label14.Name = "label14";
            // 
            // label10
            // 
            resources.ApplyResources(label10, "label10");
            label10.Name = "label10";
            // 
            // moveStyleCombo
            // 
            resources.ApplyResources(moveStyleCombo, "moveStyleCombo");
            moveStyleCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            moveStyleCombo.FormattingEnabled = true;
            moveStyleCombo.Items.AddRange(new object[] { resources.GetString("moveStyleCombo.Items"), resources.GetString("moveStyleCombo.Items1"), resources.GetString("moveStyleCombo.Items2") });
            moveStyleCombo.Name = "moveStyleCombo";
            // 
            // label9
            // 
            resources.ApplyResources(label9, "label9");
            label9.Name = "label9";
            // 
            // languageCombo
            // 
            resources.ApplyResources(languageCombo, "languageCombo");
            languageCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            languageCombo.FormattingEnabled = true;
            languageCombo.Items.AddRange(new object[] { resources.GetString("languageCombo.Items"), resources.GetString("languageCombo.Items1"), resources.GetString("languageCombo.Items2"), resources.GetString("languageCombo.Items3"), resources.GetString("languageCombo.Items4") });
            languageCombo.Name = "languageCombo";
            languageCombo.SelectedIndexChanged += new EventHandler(this.languageCombo_SelectedIndexChanged);
            // 
            // label8
            // 
            resources.ApplyResources(label8, "label8");
            label8.Name = "label8";
            // 
            // tabPage3
            // 
            tabPage3.BackColor = SystemColors.Control;
            tabPage3.Controls.Add(resultSoundCheckBox);
            tabPage3.Controls.Add(playSeButton);
            tabPage3.Controls.Add(komaotoCheckBox);
            tabPage3.Controls.Add(pieceSeCheckBox);
            tabPage3.Controls.Add(pieceSeTextBox);
            tabPage3.Controls.Add(coutdownCheckBox);
            tabPage3.Controls.Add(pieceSeButton);
            resources.ApplyResources(tabPage3, "tabPage3");
            tabPage3.Name = "tabPage3";
            // 
            // resultSoundCheckBox
            // 
            resources.ApplyResources(resultSoundCheckBox, "resultSoundCheckBox");
            resultSoundCheckBox.Name = "resultSoundCheckBox";
            resultSoundCheckBox.UseVisualStyleBackColor = true;
            // 
            // playSeButton
            // 
            resources.ApplyResources(playSeButton, "playSeButton");
            playSeButton.Name = "playSeButton";
            playSeButton.UseVisualStyleBackColor = true;
            playSeButton.Click += playSeButton_Click;
            // 
            // komaotoCheckBox
            // 
            resources.ApplyResources(komaotoCheckBox, "komaotoCheckBox");
            komaotoCheckBox.Name = "komaotoCheckBox";
            komaotoCheckBox.UseVisualStyleBackColor = true;
            // 
            // pieceSeCheckBox
            // 
            resources.ApplyResources(pieceSeCheckBox, "pieceSeCheckBox");
            pieceSeCheckBox.Name = "pieceSeCheckBox";
            pieceSeCheckBox.UseVisualStyleBackColor = true;
            pieceSeCheckBox.Click += pieceSeCheckBox_Click;
            // 
            // pieceSeTextBox
            // 
            resources.ApplyResources(pieceSeTextBox, "pieceSeTextBox");
            pieceSeTextBox.Name = "pieceSeTextBox";
            pieceSeTextBox.ReadOnly = true;
            // 
            // coutdownCheckBox
            // 
            resources.ApplyResources(coutdownCheckBox, "coutdownCheckBox");
            coutdownCheckBox.Name = "coutdownCheckBox";
            coutdownCheckBox.UseVisualStyleBackColor = true;
            // 
            // pieceSeButton
            // 
            resources.ApplyResources(pieceSeButton, "pieceSeButton");
            pieceSeButton.Name = "pieceSeButton";
            pieceSeButton.UseVisualStyleBackColor = true;
            pieceSeButton.Click += pieceSeButton_Click;
            // 
            // tabPage1
            // 
            tabPage1.BackColor = SystemColors.Control;
            tabPage1.Controls.Add(transLabel);
            tabPage1.Controls.Add(trackBar1);
            tabPage1.Controls.Add(label11);
            tabPage1.Controls.Add(checkBoxGraph);
            tabPage1.Controls.Add(coordColorButton);
            tabPage1.Controls.Add(ruleLineColorButton);
            tabPage1.Controls.Add(coordFontButton);
            tabPage1.Controls.Add(coordFontTextBox);
            tabPage1.Controls.Add(label3);
            tabPage1.Controls.Add(label2);
            tabPage1.Controls.Add(lastColorButton);
            tabPage1.Controls.Add(lastPieceBackColorCheckBox);
            tabPage1.Controls.Add(groupBox2);
            resources.ApplyResources(tabPage1, "tabPage1");
            tabPage1.Name = "tabPage1";
            // 
            // transLabel
            // 
            resources.ApplyResources(transLabel, "transLabel");
            transLabel.Name = "transLabel";
            // 
            // trackBar1
            // 
            resources.ApplyResources(trackBar1, "trackBar1");
            trackBar1.Maximum = 255;
            trackBar1.Name = "trackBar1";
            trackBar1.Value = 255;
            trackBar1.Scroll += new EventHandler(trackBar1_Scroll);
            trackBar1.ValueChanged += trackBar1_ValueChanged;
            // 
            // label11
            // 
            resources.ApplyResources(label11, "label11");
            label11.Name = "label11";
            // 
            // checkBoxGraph
            // 
            resources.ApplyResources(checkBoxGraph, "checkBoxGraph");
            checkBoxGraph.Name = "checkBoxGraph";
            checkBoxGraph.UseVisualStyleBackColor = true;
            // 
            // coordColorButton
            // 
            resources.ApplyResources(coordColorButton, "coordColorButton");
            coordColorButton.Name = "coordColorButton";
            coordColorButton.UseVisualStyleBackColor = true;
            coordColorButton.Click += coordColorButton_Click;
            // 
            // ruleLineColorButton
            // 
            resources.ApplyResources(ruleLineColorButton, "ruleLineColorButton");
            ruleLineColorButton.Name = "ruleLineColorButton";
            ruleLineColorButton.UseVisualStyleBackColor = true;
            ruleLineColorButton.Click += ruleLineColorButton_Click;
            // 
            // coordFontButton
            // 
            resources.ApplyResources(coordFontButton, "coordFontButton");
            coordFontButton.Name = "coordFontButton";
            coordFontButton.UseVisualStyleBackColor = true;
            coordFontButton.Click += coordFontButton_Click;
            // 
            // coordFontTextBox
            // 
            resources.ApplyResources(coordFontTextBox, "coordFontTextBox");
            coordFontTextBox.Name = "coordFontTextBox";
            coordFontTextBox.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // lastColorButton
            // 
            lastColorButton.BackColor = Color.LightBlue;
            resources.ApplyResources(lastColorButton, "lastColorButton");
            lastColorButton.Name = "lastColorButton";
            lastColorButton.UseVisualStyleBackColor = false;
            lastColorButton.Click += lastColorButton_Click;
            // 
            // lastPieceBackColorCheckBox
            // 
            resources.ApplyResources(lastPieceBackColorCheckBox, "lastPieceBackColorCheckBox");
            lastPieceBackColorCheckBox.Name = "lastPieceBackColorCheckBox";
            lastPieceBackColorCheckBox.UseVisualStyleBackColor = true;
            lastPieceBackColorCheckBox.Click += lastPieceBackColorCheckBox_Click;
            // 
            // groupBox2
            // 
            resources.ApplyResources(groupBox2, "groupBox2");
            groupBox2.Controls.Add(bgImageLayout);
            groupBox2.Controls.Add(label1);
            groupBox2.Controls.Add(bgImageCheckBox);
            groupBox2.Controls.Add(bgImageTextBox);
            groupBox2.Controls.Add(bgImageButton);
            groupBox2.Controls.Add(pieceImageCheckBox);
            groupBox2.Controls.Add(pieceImageButton);
            groupBox2.Controls.Add(pieceImageTextBox);
            groupBox2.Controls.Add(standImageCheckBox);
            groupBox2.Controls.Add(banImageButton);
            groupBox2.Controls.Add(standImageTextBox);
            groupBox2.Controls.Add(banImageTextBox);
            groupBox2.Controls.Add(standImageButton);
            groupBox2.Controls.Add(banImageCheckBox);
            groupBox2.Name = "groupBox2";
            groupBox2.TabStop = false;
            // 
            // bgImageLayout
            // 
            bgImageLayout.FormattingEnabled = true;
            bgImageLayout.Items.AddRange(new object[] { resources.GetString("bgImageLayout.Items"), resources.GetString("bgImageLayout.Items1"), resources.GetString("bgImageLayout.Items2"), resources.GetString("bgImageLayout.Items3"), resources.GetString("bgImageLayout.Items4") });
            resources.ApplyResources(bgImageLayout, "bgImageLayout");
            bgImageLayout.Name = "bgImageLayout";
            bgImageLayout.SelectedIndexChanged += new EventHandler(this.bgImageLayout_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // bgImageCheckBox
            // 
            resources.ApplyResources(bgImageCheckBox, "bgImageCheckBox");
            bgImageCheckBox.Name = "bgImageCheckBox";
            bgImageCheckBox.UseVisualStyleBackColor = true;
            bgImageCheckBox.Click += bgImageCheckBox_Click;
            // 
            // bgImageTextBox
            // 
            resources.ApplyResources(bgImageTextBox, "bgImageTextBox");
            bgImageTextBox.Name = "bgImageTextBox";
            bgImageTextBox.ReadOnly = true;
            // 
            // bgImageButton
            // 
            resources.ApplyResources(bgImageButton, "bgImageButton");
            bgImageButton.Name = "bgImageButton";
            bgImageButton.UseVisualStyleBackColor = true;
            bgImageButton.Click += bgImageButton_Click;
            // 
            // pieceImageCheckBox
            // 
            resources.ApplyResources(pieceImageCheckBox, "pieceImageCheckBox");
            pieceImageCheckBox.Name = "pieceImageCheckBox";
            pieceImageCheckBox.UseVisualStyleBackColor = true;
            pieceImageCheckBox.Click += pieceImageCheckBox_Click;
            // 
            // pieceImageButton
            // 
            resources.ApplyResources(pieceImageButton, "pieceImageButton");
            pieceImageButton.Name = "pieceImageButton";
            pieceImageButton.UseVisualStyleBackColor = true;
            pieceImageButton.Click += pieceImageButton_Click;
            // 
            // pieceImageTextBox
            // 
            resources.ApplyResources(pieceImageTextBox, "pieceImageTextBox");
            pieceImageTextBox.Name = "pieceImageTextBox";
            pieceImageTextBox.ReadOnly = true;
            // 
            // standImageCheckBox
            // 
            resources.ApplyResources(standImageCheckBox, "standImageCheckBox");
            standImageCheckBox.Name = "standImageCheckBox";
            standImageCheckBox.UseVisualStyleBackColor = true;
            standImageCheckBox.Click += standImageCheckBox_Click;
            // 
            // banImageButton
            // 
            resources.ApplyResources(banImageButton, "banImageButton");
            banImageButton.Name = "banImageButton";
            banImageButton.UseVisualStyleBackColor = true;
            banImageButton.Click += banImageButton_Click;
            // 
            // standImageTextBox
            // 
            resources.ApplyResources(standImageTextBox, "standImageTextBox");
            standImageTextBox.Name = "standImageTextBox";
            standImageTextBox.ReadOnly = true;
            // 
            // banImageTextBox
            // 
            resources.ApplyResources(banImageTextBox, "banImageTextBox");
            banImageTextBox.Name = "banImageTextBox";
            banImageTextBox.ReadOnly = true;
            // 
            // standImageButton
            // 
            resources.ApplyResources(standImageButton, "standImageButton");
            standImageButton.Name = "standImageButton";
            standImageButton.UseVisualStyleBackColor = true;
            standImageButton.Click += standImageButton_Click;
            // 
            // banImageCheckBox
            // 
            resources.ApplyResources(banImageCheckBox, "banImageCheckBox");
            banImageCheckBox.Name = "banImageCheckBox";
            banImageCheckBox.UseVisualStyleBackColor = true;
            banImageCheckBox.Click += banImageCheckBox_Click;
            // 
            // tabPage2
            // 
            tabPage2.BackColor = SystemColors.Control;
            tabPage2.Controls.Add(label17);
            tabPage2.Controls.Add(imageFileNameTextBox);
            tabPage2.Controls.Add(label16);
            tabPage2.Controls.Add(autoUpdateChangeCurrentCheckBox);
            tabPage2.Controls.Add(autoUpdateComboBox);
            tabPage2.Controls.Add(label15);
            tabPage2.Controls.Add(autoUpdateCheckBox);
            tabPage2.Controls.Add(analyzeArrowCheckBox);
            tabPage2.Controls.Add(nextArrowCheckBox);
            tabPage2.Controls.Add(lowPriorityCheckBox);
            tabPage2.Controls.Add(groupBox3);
            tabPage2.Controls.Add(sendAllMovesCheckBox);
            tabPage2.Controls.Add(comAnimaCheckBox);
            tabPage2.Controls.Add(label7);
            tabPage2.Controls.Add(playIntervalUpDown);
            tabPage2.Controls.Add(label6);
            tabPage2.Controls.Add(komaAnimaSpeedComboBox);
            tabPage2.Controls.Add(label5);
            tabPage2.Controls.Add(komaAnimaCheckBox);
            tabPage2.Controls.Add(hintArrowCheckBox);
            tabPage2.Controls.Add(dragAndDropCheckBox);
            tabPage2.Controls.Add(dispThinkInfoCheckBox);
            tabPage2.Controls.Add(groupBox1);
            resources.ApplyResources(tabPage2, "tabPage2");
            tabPage2.Name = "tabPage2";
            // 
            // autoUpdateChangeCurrentCheckBox
            // 
            resources.ApplyResources(autoUpdateChangeCurrentCheckBox, "autoUpdateChangeCurrentCheckBox");
            autoUpdateChangeCurrentCheckBox.Name = "autoUpdateChangeCurrentCheckBox";
            autoUpdateChangeCurrentCheckBox.UseVisualStyleBackColor = true;
            // 
            // autoUpdateComboBox
            // 
            autoUpdateComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            autoUpdateComboBox.FormattingEnabled = true;
            autoUpdateComboBox.Items.AddRange(new object[] { resources.GetString("autoUpdateComboBox.Items"), resources.GetString("autoUpdateComboBox.Items1"), resources.GetString("autoUpdateComboBox.Items2") });
            resources.ApplyResources(autoUpdateComboBox, "autoUpdateComboBox");
            autoUpdateComboBox.Name = "autoUpdateComboBox";
            // 
            // label15
            // 
            resources.ApplyResources(label15, "label15");
            label15.Name = "label15";
            // 
            // autoUpdateCheckBox
            // 
            resources.ApplyResources(autoUpdateCheckBox, "autoUpdateCheckBox");
            autoUpdateCheckBox.Name = "autoUpdateCheckBox";
            autoUpdateCheckBox.UseVisualStyleBackColor = true;
            // 
            // analyzeArrowCheckBox
            // 
            resources.ApplyResources(analyzeArrowCheckBox, "analyzeArrowCheckBox");
            analyzeArrowCheckBox.Name = "analyzeArrowCheckBox";
            analyzeArrowCheckBox.UseVisualStyleBackColor = true;
            // 
            // nextArrowCheckBox
            // 
            resources.ApplyResources(nextArrowCheckBox, "nextArrowCheckBox");
            nextArrowCheckBox.Name = "nextArrowCheckBox";
            nextArrowCheckBox.UseVisualStyleBackColor = true;
            // 
            // lowPriorityCheckBox
            // 
            resources.ApplyResources(lowPriorityCheckBox, "lowPriorityCheckBox");
            lowPriorityCheckBox.Name = "lowPriorityCheckBox";
            lowPriorityCheckBox.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            resources.ApplyResources(groupBox3, "groupBox3");
            groupBox3.Controls.Add(breakRb);
            groupBox3.Controls.Add(lastRb);
            groupBox3.Controls.Add(firstRb);
            groupBox3.Name = "groupBox3";
            groupBox3.TabStop = false;
            // 
            // breakRb
            // 
            resources.ApplyResources(breakRb, "breakRb");
            breakRb.Name = "breakRb";
            breakRb.TabStop = true;
            breakRb.UseVisualStyleBackColor = true;
            // 
            // lastRb
            // 
            resources.ApplyResources(lastRb, "lastRb");
            lastRb.Name = "lastRb";
            lastRb.TabStop = true;
            lastRb.UseVisualStyleBackColor = true;
            // 
            // firstRb
            // 
            resources.ApplyResources(firstRb, "firstRb");
            firstRb.Name = "firstRb";
            firstRb.TabStop = true;
            firstRb.UseVisualStyleBackColor = true;
            // 
            // sendAllMovesCheckBox
            // 
            resources.ApplyResources(sendAllMovesCheckBox, "sendAllMovesCheckBox");
            sendAllMovesCheckBox.Name = "sendAllMovesCheckBox";
            sendAllMovesCheckBox.UseVisualStyleBackColor = true;
            // 
            // comAnimaCheckBox
            // 
            resources.ApplyResources(comAnimaCheckBox, "comAnimaCheckBox");
            comAnimaCheckBox.Name = "comAnimaCheckBox";
            comAnimaCheckBox.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            resources.ApplyResources(label7, "label7");
            label7.Name = "label7";
            // 
            // playIntervalUpDown
            // 
            playIntervalUpDown.Increment = new decimal(new int[] { 100, 0, 0, 0 });
            resources.ApplyResources(playIntervalUpDown, "playIntervalUpDown");
            playIntervalUpDown.Maximum = new decimal(new int[] { 60000, 0, 0, 0 });
            playIntervalUpDown.Minimum = new decimal(new int[] { 100, 0, 0, 0 });
            playIntervalUpDown.Name = "playIntervalUpDown";
            playIntervalUpDown.Value = new decimal(new int[] { 100, 0, 0, 0 });
            // 
            // label6
            // 
            resources.ApplyResources(label6, "label6");
            label6.Name = "label6";
            // 
            // komaAnimaSpeedComboBox
            // 
            komaAnimaSpeedComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            komaAnimaSpeedComboBox.FormattingEnabled = true;
            komaAnimaSpeedComboBox.Items.AddRange(new object[] { resources.GetString("komaAnimaSpeedComboBox.Items"), resources.GetString("komaAnimaSpeedComboBox.Items1"), resources.GetString("komaAnimaSpeedComboBox.Items2") });
            resources.ApplyResources(komaAnimaSpeedComboBox, "komaAnimaSpeedComboBox");
            komaAnimaSpeedComboBox.Name = "komaAnimaSpeedComboBox";
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            // 
            // komaAnimaCheckBox
            // 
            resources.ApplyResources(komaAnimaCheckBox, "komaAnimaCheckBox");
            komaAnimaCheckBox.Name = "komaAnimaCheckBox";
            komaAnimaCheckBox.UseVisualStyleBackColor = true;
            // 
            // hintArrowCheckBox
            // 
            resources.ApplyResources(hintArrowCheckBox, "hintArrowCheckBox");
            hintArrowCheckBox.Name = "hintArrowCheckBox";
            hintArrowCheckBox.UseVisualStyleBackColor = true;
            // 
            // dragAndDropCheckBox
            // 
            resources.ApplyResources(dragAndDropCheckBox, "dragAndDropCheckBox");
            dragAndDropCheckBox.Name = "dragAndDropCheckBox";
            dragAndDropCheckBox.UseVisualStyleBackColor = true;
            // 
            // dispThinkInfoCheckBox
            // 
            resources.ApplyResources(dispThinkInfoCheckBox, "dispThinkInfoCheckBox");
            dispThinkInfoCheckBox.Name = "dispThinkInfoCheckBox";
            dispThinkInfoCheckBox.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Controls.Add(webNameCheckBox);
            groupBox1.Controls.Add(webTitleCheckBox);
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            // 
            // webNameCheckBox
            // 
            resources.ApplyResources(webNameCheckBox, "webNameCheckBox");
            webNameCheckBox.Name = "webNameCheckBox";
            webNameCheckBox.UseVisualStyleBackColor = true;
            // 
            // webTitleCheckBox
            // 
            resources.ApplyResources(webTitleCheckBox, "webTitleCheckBox");
            webTitleCheckBox.Name = "webTitleCheckBox";
            webTitleCheckBox.UseVisualStyleBackColor = true;
            // 
            // tabControl1
            // 
            resources.ApplyResources(tabControl1, "tabControl1");
            tabControl1.Controls.Add(tabPage2);
            tabControl1.Controls.Add(tabPage1);
            tabControl1.Controls.Add(tabPage5);
            tabControl1.Controls.Add(tabPage3);
            tabControl1.Controls.Add(tabPage7);
            tabControl1.Controls.Add(tabPage4);
            tabControl1.Controls.Add(tabPage6);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            // 
            // tabPage5
            // 
            tabPage5.BackColor = SystemColors.Control;
            tabPage5.Controls.Add(flowLayoutPanel1);
            resources.ApplyResources(tabPage5, "tabPage5");
            tabPage5.Name = "tabPage5";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
            flowLayoutPanel1.Controls.Add(menuFontSettingControl);
            flowLayoutPanel1.Controls.Add(mainFontSettingControl);
            flowLayoutPanel1.Controls.Add(headerFontSettingControl);
            flowLayoutPanel1.Controls.Add(banCoordFontSettingControl);
            flowLayoutPanel1.Controls.Add(notationTabFont);
            flowLayoutPanel1.Controls.Add(evalGraphFontSettingControl);
            flowLayoutPanel1.Controls.Add(dialogFontSettingControl);
            flowLayoutPanel1.Controls.Add(windowFontSettingControl);
            flowLayoutPanel1.Controls.Add(commentFontSettingControl);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // menuFontSettingControl
            // 
            menuFontSettingControl.Checked = false;
            menuFontSettingControl.FontString = "";
            resources.ApplyResources(menuFontSettingControl, "menuFontSettingControl");
            menuFontSettingControl.Name = "menuFontSettingControl";
            menuFontSettingControl.Changed += menuFonSettingControl_Changed;
            // 
            // mainFontSettingControl
            // 
            mainFontSettingControl.Checked = false;
            mainFontSettingControl.FontString = "";
            resources.ApplyResources(mainFontSettingControl, "mainFontSettingControl");
            mainFontSettingControl.Name = "mainFontSettingControl";
            mainFontSettingControl.Changed += menuFonSettingControl_Changed;
            // 
            // headerFontSettingControl
            // 
            headerFontSettingControl.Checked = false;
            headerFontSettingControl.FontString = "";
            resources.ApplyResources(headerFontSettingControl, "headerFontSettingControl");
            headerFontSettingControl.Name = "headerFontSettingControl";
            headerFontSettingControl.Changed += menuFonSettingControl_Changed;
            // 
            // banCoordFontSettingControl
            // 
            banCoordFontSettingControl.FontString = "";
            resources.ApplyResources(banCoordFontSettingControl, "banCoordFontSettingControl");
            banCoordFontSettingControl.Name = "banCoordFontSettingControl";
            banCoordFontSettingControl.Changed += banCoordFontSettingControl_Changed;
            // 
            // notationTabFont
            // 
            notationTabFont.Checked = false;
            notationTabFont.FontString = "";
            resources.ApplyResources(notationTabFont, "notationTabFont");
            notationTabFont.Name = "notationTabFont";
            notationTabFont.Changed += menuFonSettingControl_Changed;
            // 
            // evalGraphFontSettingControl
            // 
            evalGraphFontSettingControl.Checked = false;
            evalGraphFontSettingControl.FontString = "";
            resources.ApplyResources(evalGraphFontSettingControl, "evalGraphFontSettingControl");
            evalGraphFontSettingControl.Name = "evalGraphFontSettingControl";
            evalGraphFontSettingControl.Changed += menuFonSettingControl_Changed;
            // 
            // dialogFontSettingControl
            // 
            dialogFontSettingControl.Checked = false;
            dialogFontSettingControl.FontString = "";
            resources.ApplyResources(dialogFontSettingControl, "dialogFontSettingControl");
            dialogFontSettingControl.Name = "dialogFontSettingControl";
            dialogFontSettingControl.Changed += menuFonSettingControl_Changed;
            // 
            // windowFontSettingControl
            // 
            windowFontSettingControl.Checked = false;
            windowFontSettingControl.FontString = "";
            resources.ApplyResources(windowFontSettingControl, "windowFontSettingControl");
            windowFontSettingControl.Name = "windowFontSettingControl";
            windowFontSettingControl.Changed += menuFonSettingControl_Changed;
            // 
            // commentFontSettingControl
            // 
            commentFontSettingControl.FontString = "";
            resources.ApplyResources(commentFontSettingControl, "commentFontSettingControl");
            commentFontSettingControl.Name = "commentFontSettingControl";
            commentFontSettingControl.Changed += banCoordFontSettingControl_Changed;
            // 
            // tabPage7
            // 
            tabPage7.BackColor = SystemColors.Control;
            tabPage7.Controls.Add(gameAutoSaveButton);
            tabPage7.Controls.Add(selAutoSaveButton);
            tabPage7.Controls.Add(gameAutoSaveTextBox);
            tabPage7.Controls.Add(gameAutoSaveCheckBox);
            tabPage7.Controls.Add(openBackupFolderbutton);
            tabPage7.Controls.Add(selBackupFolderButton);
            tabPage7.Controls.Add(autoBackupTextBox);
            tabPage7.Controls.Add(autoBackupCheckBox);
            tabPage7.Controls.Add(label13);
            tabPage7.Controls.Add(autoSaveNumericUpDown1);
            tabPage7.Controls.Add(autoSaveCheckBox);
            resources.ApplyResources(tabPage7, "tabPage7");
            tabPage7.Name = "tabPage7";
            // 
            // gameAutoSaveButton
            // 
            resources.ApplyResources(gameAutoSaveButton, "gameAutoSaveButton");
            gameAutoSaveButton.Name = "gameAutoSaveButton";
            gameAutoSaveButton.UseVisualStyleBackColor = true;
            gameAutoSaveButton.Click += new EventHandler(this.gameAutoSaveButton_Click);
            // 
            // selAutoSaveButton
            // 
            resources.ApplyResources(selAutoSaveButton, "selAutoSaveButton");
            selAutoSaveButton.Name = "selAutoSaveButton";
            selAutoSaveButton.UseVisualStyleBackColor = true;
            selAutoSaveButton.Click += new EventHandler(this.selAutoSaveButton_Click);
            // 
            // gameAutoSaveTextBox
            // 
            resources.ApplyResources(gameAutoSaveTextBox, "gameAutoSaveTextBox");
            gameAutoSaveTextBox.Name = "gameAutoSaveTextBox";
            // 
            // gameAutoSaveCheckBox
            // 
            resources.ApplyResources(gameAutoSaveCheckBox, "gameAutoSaveCheckBox");
            gameAutoSaveCheckBox.Name = "gameAutoSaveCheckBox";
            gameAutoSaveCheckBox.UseVisualStyleBackColor = true;
            gameAutoSaveCheckBox.CheckedChanged += new EventHandler(this.gameAutoSaveCheckBox_CheckedChanged);
            // 
            // openBackupFolderbutton
            // 
            resources.ApplyResources(openBackupFolderbutton, "openBackupFolderbutton");
            openBackupFolderbutton.Name = "openBackupFolderbutton";
            openBackupFolderbutton.UseVisualStyleBackColor = true;
            openBackupFolderbutton.Click += new EventHandler(this.openBackupFolderbutton_Click);
            // 
            // selBackupFolderButton
            // 
            resources.ApplyResources(selBackupFolderButton, "selBackupFolderButton");
            selBackupFolderButton.Name = "selBackupFolderButton";
            selBackupFolderButton.UseVisualStyleBackColor = true;
            selBackupFolderButton.Click += new EventHandler(this.selBackupFolderButton_Click);
            // 
            // autoBackupTextBox
            // 
            resources.ApplyResources(autoBackupTextBox, "autoBackupTextBox");
            autoBackupTextBox.Name = "autoBackupTextBox";
            // 
            // autoBackupCheckBox
            // 
            resources.ApplyResources(autoBackupCheckBox, "autoBackupCheckBox");
            autoBackupCheckBox.Name = "autoBackupCheckBox";
            autoBackupCheckBox.UseVisualStyleBackColor = true;
            autoBackupCheckBox.CheckedChanged += new EventHandler(this.autoBackupCheckBox_CheckedChanged);
            // 
            // label13
            // 
            resources.ApplyResources(label13, "label13");
            label13.Name = "label13";
            // 
            // autoSaveNumericUpDown1
            // 
            resources.ApplyResources(autoSaveNumericUpDown1, "autoSaveNumericUpDown1");
            autoSaveNumericUpDown1.Maximum = new decimal(new int[] { 120, 0, 0, 0 });
            autoSaveNumericUpDown1.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            autoSaveNumericUpDown1.Name = "autoSaveNumericUpDown1";
            autoSaveNumericUpDown1.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // autoSaveCheckBox
            // 
            resources.ApplyResources(autoSaveCheckBox, "autoSaveCheckBox");
            autoSaveCheckBox.Name = "autoSaveCheckBox";
            autoSaveCheckBox.UseVisualStyleBackColor = true;
            autoSaveCheckBox.CheckedChanged += new EventHandler(this.autoSaveCheckBox_CheckedChanged);
            // 
            // tabPage6
            // 
            tabPage6.BackColor = SystemColors.Control;
            tabPage6.Controls.Add(warsNameTextBox);
            tabPage6.Controls.Add(useNameTextBox);
            tabPage6.Controls.Add(label12);
            tabPage6.Controls.Add(label4);
            resources.ApplyResources(tabPage6, "tabPage6");
            tabPage6.Name = "tabPage6";
            // 
            // warsNameTextBox
            // 
            resources.ApplyResources(warsNameTextBox, "warsNameTextBox");
            warsNameTextBox.Name = "warsNameTextBox";
            // 
            // useNameTextBox
            // 
            resources.ApplyResources(useNameTextBox, "useNameTextBox");
            useNameTextBox.Name = "useNameTextBox";
            // 
            // label12
            // 
            resources.ApplyResources(label12, "label12");
            label12.Name = "label12";
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // label16
            // 
            resources.ApplyResources(label16, "label16");
            label16.Name = "label16";
            // 
            // imageFileNameTextBox
            // 
            resources.ApplyResources(imageFileNameTextBox, "imageFileNameTextBox");
            imageFileNameTextBox.Name = "imageFileNameTextBox";
            // 
            // label17
            // 
            resources.ApplyResources(label17, "label17");
            label17.Name = "label17";
            // 
            // OptionForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cancelButton;
            Controls.Add(tabControl1);
            Controls.Add(cancelButton);
            Controls.Add(okButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "OptionForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            Load += new EventHandler(this.OptionForm_Load);
            tabPage4.ResumeLayout(false);
            tabPage4.PerformLayout();
            tabPage3.ResumeLayout(false);
            tabPage3.PerformLayout();
            tabPage1.ResumeLayout(false);
            tabPage1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)trackBar1).EndInit();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            tabPage2.ResumeLayout(false);
            tabPage2.PerformLayout();
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.playIntervalUpDown).EndInit();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            tabControl1.ResumeLayout(false);
            tabPage5.ResumeLayout(false);
            flowLayoutPanel1.ResumeLayout(false);
            tabPage7.ResumeLayout(false);
            tabPage7.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)autoSaveNumericUpDown1).EndInit();
            tabPage6.ResumeLayout(false);
            tabPage6.PerformLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// Its DialogResult is OK, so clicking it closes the dialog after okButton_Click runs.
        /// </summary>
        private Button okButton;
        private Button cancelButton;
        private OpenFileDialog imageOpenFileDialog;
        private OpenFileDialog waveOpenFileDialog;
        private ColorDialog colorDialog1;
        private FontDialog fontDialog1;
        private TabControl tabControl1;
        private CheckBox webTitleCheckBox;
        private CheckBox webNameCheckBox;
        private GroupBox groupBox1;
        private CheckBox dispThinkInfoCheckBox;
        private CheckBox dragAndDropCheckBox;
        private CheckBox hintArrowCheckBox;
        private CheckBox komaAnimaCheckBox;
        private Label label5;
        private ComboBox komaAnimaSpeedComboBox;
        private Label label6;
        /// <summary>
        /// Limited to 100–60000 in steps of 100; LoadSetup falls back to 500 when the stored value
        /// is out of range.
        /// </summary>
        private NumericUpDown playIntervalUpDown;
        private Label label7;
        private CheckBox comAnimaCheckBox;
        private TabPage tabPage2;
        private CheckBox banImageCheckBox;
        private Button standImageButton;
        private TextBox banImageTextBox;
        private TextBox standImageTextBox;
        private Button banImageButton;
        private CheckBox standImageCheckBox;
        private TextBox pieceImageTextBox;
        private Button pieceImageButton;
        private CheckBox pieceImageCheckBox;
        private Button bgImageButton;
        private TextBox bgImageTextBox;
        private CheckBox bgImageCheckBox;
        private Label label1;
        private ComboBox bgImageLayout;
        private GroupBox groupBox2;
        private CheckBox lastPieceBackColorCheckBox;
        private Button lastColorButton;
        private Label label2;
        private Label label3;
        private TextBox coordFontTextBox;
        private Button coordFontButton;
        private Button ruleLineColorButton;
        private Button coordColorButton;
        private TabPage tabPage1;
        private Button pieceSeButton;
        private CheckBox coutdownCheckBox;
        private TextBox pieceSeTextBox;
        private CheckBox pieceSeCheckBox;
        private CheckBox komaotoCheckBox;
        private Button playSeButton;
        private CheckBox resultSoundCheckBox;
        private TabPage tabPage3;
        private Label label8;
        private ComboBox languageCombo;
        private Label label9;
        private ComboBox moveStyleCombo;
        private TabPage tabPage4;
        private Label label10;
        private CheckBox sendAllMovesCheckBox;
        private GroupBox groupBox3;
        private RadioButton breakRb;
        private RadioButton lastRb;
        private RadioButton firstRb;
        private CheckBox lowPriorityCheckBox;
        private CheckBox nextArrowCheckBox;
        private CheckBox checkBoxGraph;
        private Label transLabel;
        /// <summary>
        /// Range 0–255; its value is the alpha of the highlight colour.
        /// </summary>
        private TrackBar trackBar1;
        private Label label11;
        private TabPage tabPage5;
        private FlowLayoutPanel flowLayoutPanel1;
        private FontSettingControl menuFontSettingControl;
        private FontSettingControl mainFontSettingControl;
        private FontSettingControl notationTabFont;
        private FontSettingControl headerFontSettingControl;
        private FontSettingControl evalGraphFontSettingControl;
        private FontSettingControl dialogFontSettingControl;
        private FontSettingControl windowFontSettingControl;
        /// <summary>
        /// Unlike FontSettingControl, LoadSetup and StoreSetup use only its FontString, and its
        /// Changed event goes to banCoordFontSettingControl_Changed.
        /// </summary>
        private FontSettingControl2 banCoordFontSettingControl;
        private FontSettingControl2 commentFontSettingControl;
        private TabPage tabPage6;
        private Label label4;
        private TextBox warsNameTextBox;
        private TextBox useNameTextBox;
        private Label label12;
        private CheckBox analyzeArrowCheckBox;
        private TabPage tabPage7;
        private Button openBackupFolderbutton;
        private Button selBackupFolderButton;
        private TextBox autoBackupTextBox;
        private CheckBox autoBackupCheckBox;
        private Label label13;
        private NumericUpDown autoSaveNumericUpDown1;
        private CheckBox autoSaveCheckBox;
        /// <summary>
        /// Shared by the backup folder and game auto-save folder pickers; each picker seeds
        /// SelectedPath before showing it.
        /// </summary>
        private FolderBrowserDialog folderBrowserDialog1;
        private Button gameAutoSaveButton;
        private Button selAutoSaveButton;
        private TextBox gameAutoSaveTextBox;
        private CheckBox gameAutoSaveCheckBox;
        private Label label14;
        private ComboBox rankStyleComboBox;
        private CheckBox autoUpdateChangeCurrentCheckBox;
        private ComboBox autoUpdateComboBox;
        private Label label15;
        private CheckBox autoUpdateCheckBox;
        private TextBox imageFileNameTextBox;
        private Label label16;
        private Label label17;
    }
}
