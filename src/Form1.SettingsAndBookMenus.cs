/*
 * Runs the main window's settings dialog, font changes, board-edit menu, mouse and drag input,
 * kibitzer launch and opening-book menu. While the settings dialog is open it raises LoadResource
 * and ChangeFont events, so board images, sound and fonts change at once as a preview. On OK the
 * saved settings are copied into the controls that cache them; on cancel every resource and
 * previewed font is reloaded from the saved settings to undo the preview. Font changes go through
 * doChangeFont, which uses DockWindows to reach the docked info forms and getFontSettingName to
 * find a slot's saved font. Most modal dialogs are wrapped in AutoUpdateTimerStop and
 * AutoUpdateTimerStartStop, and the book handlers replace game.Book and then call updateBook.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using ShogiLib;

namespace ShogiGUI
{
    public partial class Form1 : Form
	{
        /// <summary>
        /// Both timers are stopped before the modal dialog opens. The StartStop helpers restart
        /// them at the end, after either button, so the timers follow any interval or on/off value
        /// the dialog just saved.
        /// </summary>
        private void settingMenuItem_Click(object sender, EventArgs e)
        {
            autosaveTimer.Stop();
            AutoUpdateTimerStop();
            using (OptionForm f = new OptionForm())
            {
                // These handlers run while the dialog is still open, so the board shows each
                // change as a preview. Because of this, the cancel branch below must put
                // everything back.
                f.LoadResource += new EventHandler<LoadResourceEventArgs>(optionForm_LoadResouece);
                f.ChangeFont += new EventHandler<ChangeFontEventArgs>(Form_ChangeFont);
                if (f.ShowDialog(this) == DialogResult.OK)
                {
                    // On OK the dialog has already written Settings.AppSettings. These controls
                    // keep their own copies of the values, so each one has to be set again or it
                    // keeps showing the old behaviour.
                    shogiBan1.DragAndDrop = Settings.AppSettings.DragAndDrop;
                    shogiBan1.HintDisp = Settings.AppSettings.HintArrowDisp;
                    shogiBan1.AnalyzeArrowDisp = Settings.AppSettings.AnalyzeArrowDisp;
                    shogiBan1.Animation = Settings.AppSettings.KomaAnimation;
                    shogiBan1.AnimaSpeed = Settings.AppSettings.AnimaSpeed;
                    shogiBan1.NextMoveDisp = Settings.AppSettings.NextMoveDisp;
                    JointBoardForm.UpdateSettings();

                    // Move and rank style go to all three controls that print moves, so the
                    // notation list, board and book list all write a move the same way.
                    notationListView1.MoveStyle = Settings.AppSettings.MoveStyle;
                    shogiBan1.MoveStyle = Settings.AppSettings.MoveStyle;
                    bookControl1.MoveStyle = Settings.AppSettings.MoveStyle;
                    notationListView1.RankStyle = Settings.AppSettings.RankStyle;
                    shogiBan1.RankStyle = Settings.AppSettings.RankStyle;
                    bookControl1.RankStyle = Settings.AppSettings.RankStyle;

                    autoUpdateCheckBox.Checked = Settings.AppSettings.AutoUpdate;

                    // Docked forms may never have been created or may be closed. IsFormReady
                    // guards each one so only live forms are updated.
                    if (IsFormReady(bookEvalForm))
                    {
                        bookEvalForm.MoveStyle = Settings.AppSettings.MoveStyle;
                    }

                    // The three SetDisplayEngineEval calls turn each engine's curve in the graph
                    // on or off, one call per EvalType.
                    evalGraph1.GraphLinear = Settings.AppSettings.GraphLiner;
                    evalGraph1.SetDisplayEngineEval(ShogiLib.EvalType.Engine0, Settings.AppSettings.Engine0GraphDisplay);
                    evalGraph1.SetDisplayEngineEval(ShogiLib.EvalType.Engine1, Settings.AppSettings.Engine1GraphDisplay);
                    evalGraph1.SetDisplayEngineEval(ShogiLib.EvalType.Engine2, Settings.AppSettings.Engine2GraphDisplay);

                    if (IsFormReady(thinkingInfoForm))
                    {
                        thinkingInfoForm.UpdateOption();
                    }
                    if (IsFormReady(considerForm))
                    {
                        considerForm.UpdateOption();
                    }
                    if (IsFormReady(kibitzerForm))
                    {
                        kibitzerForm.UpdateOption();
                    }
                    if (IsFormReady(treeDiagramForm))
                    {
                        treeDiagramForm.UpdateOption();
                    }
                    if (IsFormReady(bookDiagramForm))
                    {
                        bookDiagramForm.UpdateOption();
                    }
                }
                else
                {
                    // リソースを読みなおし
                    try
                    {
                        // Cancel path: the previews from optionForm_LoadResouece are undone by
                        // loading each file again from the saved settings. When a Use flag is off,
                        // an empty filename is passed instead of the stored one. Each load has its
                        // own empty catch, so a missing or bad file does not stop the resources
                        // after it.
                        ShogiBanResource.LoadPieceImage(Settings.AppSettings.UsePieceImage ? Settings.AppSettings.PieceImageFilename : string.Empty);
                    }
                    catch { }
                    try
                    {
                        ShogiBanResource.LoadBoardImage(Settings.AppSettings.UseBoardImage ? Settings.AppSettings.BoardImageFilename : string.Empty);
                    }
                    catch { }
                    try
                    {
                        ShogiBanResource.LoadStandImage(Settings.AppSettings.UseStandImage ? Settings.AppSettings.StandImageFilename : string.Empty);
                    }
                    catch { }
                    try
                    {
                        ShogiBanResource.LoadBackgroundImage(Settings.AppSettings.UseBgImage ? Settings.AppSettings.BgImageFilename : string.Empty);
                    }
                    catch { }
                    try
                    {
                        Sound.LoadPieceSe(Settings.AppSettings.UsePieceSe ? Settings.AppSettings.PieceSeFilename : string.Empty);
                    }
                    catch { }

                    // Colours, layout and coordinate font can also be previewed, so they are reset
                    // from settings too. The main board and joint boards are then told to redraw
                    // with the restored resources.
                    ShogiBanResource.LoadLastPieceBackColor();
                    ShogiBanResource.BackgroundLayout = Settings.AppSettings.BgImageLyout;
                    ShogiBanResource.RuleLineColor = Settings.AppSettings.GetRuleLineColor();
                    ShogiBanResource.CoordColor = Settings.AppSettings.GeCoordColor();
                    ShogiBanResource.CoordFontName = Settings.AppSettings.CoordFont;
                    ShogiBanResource.CoordFontSize = Settings.AppSettings.CoordFontSize;
                    shogiBan1.UpdateResource();
                    JointBoardForm.UpdateResource();

                    // FontChangeFlag holds the font slots the dialog previewed; only the keys are
                    // read. Each slot is set back to its saved font, and getFontSettingName
                    // returns an empty name when that slot's Use flag is off.
                    foreach (KeyValuePair<FontNo, bool> d in f.FontChangeFlag)
                    {
                        doChangeFont(d.Key, getFontSettingName(d.Key));
                    }
                }
            }
            AutoSaveTimerStartStop();
            AutoUpdateTimerStartStop();
        }

        /// <summary>
        /// Live font preview from the settings dialog; it uses the same path as a cancel reset.
        /// </summary>
        private void Form_ChangeFont(object sender, ChangeFontEventArgs e)
        {
            doChangeFont(e.No, e.FontName);
        }

        /// <summary>
        /// Applies one previewed resource from the settings dialog. e.Value is cast according to
        /// the type: a Color for the last-piece back colour, rule line and coordinate colour, an
        /// ImageLayout for the background layout, and a Font for the coordinate font. Exceptions
        /// from the loaders are not caught here and go back to the dialog that raised the event.
        /// </summary>
        private void optionForm_LoadResouece(object sender, LoadResourceEventArgs e)
        {
            switch (e.ResourceType)
            {
                case LoadResourceType.PIECE:
                    ShogiBanResource.LoadPieceImage(e.Filename);
                    break;
                case LoadResourceType.BOARD:
                    ShogiBanResource.LoadBoardImage(e.Filename);
                    break;
                case LoadResourceType.STAND:
                    ShogiBanResource.LoadStandImage(e.Filename);
                    break;
                case LoadResourceType.KOMAOTO:
                    Sound.LoadPieceSe(e.Filename);
                    break;
                case LoadResourceType.LAST_PIECE_BACK_COLOR:
                    ShogiBanResource.LastPieceBackColor = (Color)e.Value;
                    break;
                case LoadResourceType.BG:
                    ShogiBanResource.LoadBackgroundImage(e.Filename);
                    break;
                case LoadResourceType.BG_LAYOUT:
                    ShogiBanResource.BackgroundLayout = (ImageLayout)e.Value;
                    break;
                case LoadResourceType.RULE_LINE_COLOR:
                    ShogiBanResource.RuleLineColor = (Color)e.Value;
                    break;
                case LoadResourceType.COORD_FONT:
                    {
                        // Only the name and size of the chosen Font are kept; ShogiBanResource
                        // stores them separately.
                        Font font = (Font)e.Value;
                        ShogiBanResource.CoordFontName = font.Name;
                        ShogiBanResource.CoordFontSize = font.Size;
                    }
                    break;
                case LoadResourceType.COORD_COLOR:
                    ShogiBanResource.CoordColor = (Color)e.Value;
                    break;
            }
            // The piece sound (KOMAOTO) has no visible effect. Every other resource type redraws
            // the main board and all joint boards so the preview appears at once.
            if (e.ResourceType != LoadResourceType.KOMAOTO)
            {
                shogiBan1.UpdateResource();
                JointBoardForm.UpdateResource();
            }
        }

        /// <summary>
        /// Applies a font name to the screen area that belongs to one font slot.
        /// FontUtils.CreateFont receives the name together with a per-area font field (menuFont,
        /// toolStripFont, tabFont, or null for comments). The Dialog and Coord slots do nothing
        /// here.
        /// </summary>
        private void doChangeFont(FontNo no, string name)
        {
            switch (no)
            {
                case FontNo.Menu:
                    FontUtils.MenuFontChange(this, FontUtils.CreateFont(name, menuFont));
                    // The menu font goes to the main form and also to each docked window that is
                    // ready, because those windows have menus of their own.
                    foreach (InfoFormBase form in DockWindows())
                    {
                        if (IsFormReady(form))
                        {
                            FontUtils.MenuFontChange(form, FontUtils.CreateFont(name, menuFont));
                        }
                    }
                    break;
                case FontNo.MainForm:
                    toolStrip1.Font = FontUtils.CreateFont(name, toolStripFont);
                    statusStrip1.Font = FontUtils.CreateFont(name, toolStripFont);
                    // The tab control has its font set directly and is also passed to
                    // FontUtils.FontChange.
                    tabControl1.Font = FontUtils.CreateFont(name, tabFont);
                    FontUtils.FontChange(tabControl1, FontUtils.CreateFont(name, tabFont));
                    break;
                case FontNo.Header:
                    topInfoControl1.SetFont(name);
                    break;
                case FontNo.Notation:
                    notationListView1.SetListViewFont(name);
                    bookControl1.SetListViewFont(name);
                    break;
                case FontNo.EvalGraph:
                    evalGraph1.SetFont(name);
                    break;
                case FontNo.Window:
                    foreach (InfoFormBase form in DockWindows())
                    {
                        // The two comment windows are skipped here because the CommentWindow slot
                        // sets their font through SetCommentFont.
                        if (form != commentForm && form != bookCommentForm && IsFormReady(form))
                        {
                            form.SetFont(name);
                        }
                    }
                    if (JointBoardForm.IsFormReady())
                    {
                        JointBoardForm.SetFont2(name);
                    }
                    break;
                case FontNo.CommentWindow:
                    if (IsFormReady(commentForm))
                    {
                        commentForm.SetCommentFont(FontUtils.CreateFont(name, null));
                    }
                    if (IsFormReady(bookCommentForm))
                    {
                        bookCommentForm.SetCommentFont(FontUtils.CreateFont(name, null));
                    }
                    break;
                case FontNo.Dialog:
                    break;
                case FontNo.Coord:
                    break;
            }
        }

        /// <summary>
        /// This is a lazy iterator, so it reads the fields at the moment it is enumerated and sees
        /// forms created since the last call. Entries can be null or closed forms, which is why
        /// every caller checks IsFormReady before using one.
        /// </summary>
        public IEnumerable<InfoFormBase> DockWindows()
        {
            yield return thinkingInfoForm;
            yield return commentForm;
            yield return treeDiagramForm;
            yield return analyzeListForm;
            yield return analyzeCommentForm;
            yield return considerForm;
            yield return kibitzerForm;
            yield return bookCommentForm;
            yield return bookEvalForm;
            yield return bookDiagramForm;
        }

        /// <summary>
        /// Returns the saved font name for a slot, or an empty string when that slot's Use flag is
        /// false. For example, with UseMenuFont false the Menu slot returns "" whatever MenuFont
        /// holds. CommentWindow has no Use flag and always returns its name. A slot that has no
        /// case here, such as Coord, also returns "".
        /// </summary>
        private string getFontSettingName(FontNo no)
        {
            string fontName = string.Empty;
            bool use = true;
            switch (no)
            {
                case FontNo.Menu:
                    fontName = Settings.AppSettings.MenuFont;
                    use = Settings.AppSettings.UseMenuFont;
                    break;
                case FontNo.MainForm:
                    fontName = Settings.AppSettings.MainFormFont;
                    use = Settings.AppSettings.UseMainFormFont;
                    break;
                case FontNo.Header:
                    fontName = Settings.AppSettings.HeaderFont;
                    use = Settings.AppSettings.UseHeaderFont;
                    break;
                case FontNo.Notation:
                    fontName = Settings.AppSettings.NotationFont;
                    use = Settings.AppSettings.UseNotationFont;
                    break;
                case FontNo.EvalGraph:
                    fontName = Settings.AppSettings.EvalGraphFont;
                    use = Settings.AppSettings.UseEvalGraphFont;
                    break;
                case FontNo.Dialog:
                    fontName = Settings.AppSettings.DialogFont;
                    use = Settings.AppSettings.UseDialogFont;
                    break;
                case FontNo.Window:
                    fontName = Settings.AppSettings.WindowFont;
                    use = Settings.AppSettings.UseWindowFont;
                    break;
                case FontNo.CommentWindow:
                    fontName = Settings.AppSettings.CommentWindowFont;
                    use = true;
                    break;
            }
            if (!use)
            {
                fontName = string.Empty;
            }
            return fontName;
        }

        /// <summary>
        /// An empty AutoSaveFolder setting falls back to the process's current directory. If the
        /// folder cannot be opened, the exception message is shown to the user.
        /// </summary>
        private void openAutoSaveFolderMenuItem_Click(object sender, EventArgs e)
        {
            string folder = Settings.GameSettings.AutoSaveFolder;
            if (folder == string.Empty)
            {
                folder = Directory.GetCurrentDirectory();
            }
            try
            {
                NativeWin.Open(folder);
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(this, ex.Message, Properties.Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void HelpMenuItem_DropDownOpened(object sender, EventArgs e)
        {
            // Opening the Help menu also stops notation playback.
            KifuPlayStop();	// 再生中の場合は停止する
        }

        private void VersionInfoMenuItem_Click(object sender, EventArgs e)
        {
            // The version dialog is shown modally and then disposed by the using block.
            using (VersionFrom f = new VersionFrom())
            {
                f.ShowDialog(this);
            }
        }

        private void homePageMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the project's web page. Any failure to launch is shown as an error box instead
            // of being thrown.
            try
            {
                NativeWin.Open("http://shogigui.example/");
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(this, ex.Message, Properties.Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void howToMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the online manual, with the same error reporting as the web page item.
            try
            {
                NativeWin.Open("http://shogigui.example/manual");
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(this, ex.Message, Properties.Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void デバッグToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void toolStripMenuItem16_Click(object sender, EventArgs e)
        {
            // BoardEditSave is called before the notation is turned into SFEN text. The second
            // argument to SetDataObject keeps the text on the clipboard after the program exits,
            // and clipboard errors are ignored.
            BoardEditSave();
            string usi = ShogiLib.Sfen.NotationToString(game.Notation);
            try
            {
                Clipboard.SetDataObject(usi, true);
            }
            catch { }
        }

        private void BoardEditMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            KifuPlayStop();	// 再生中の場合は停止する
            // The menu is built each time it opens. In edit mode the first item offers to end
            // editing and the edit-only commands are enabled; outside edit mode they are disabled
            // and the item offers to start editing.
            if (shogiBan1.ShogiBanMode == ShogiBanMode.EDIT)
            {
                boardEditStartMenuItem.Text = Properties.Resources.BoardEditEnd_Text;
                initialPositionMenuItem.Enabled = true;
                mateInitialPositionMenuItem.Enabled = true;
                allPieceToBoxToolStripMenuItem.Enabled = true;
                boardEditReverseMenuItem.Enabled = true;
                boardEditTurnMenuItem.Enabled = true;
            }
            else
            {
                boardEditStartMenuItem.Text = Properties.Resources.BoardEditStart_Text;
                initialPositionMenuItem.Enabled = false;
                mateInitialPositionMenuItem.Enabled = false;
                allPieceToBoxToolStripMenuItem.Enabled = false;
                boardEditReverseMenuItem.Enabled = false;
                boardEditTurnMenuItem.Enabled = false;
            }
        }

        private void BoardEditStartMenuItem_Click(object sender, EventArgs e)
        {
            // The same item toggles edit mode: in edit mode it ends editing, otherwise it enters
            // edit mode.
            if (shogiBan1.ShogiBanMode == ShogiBanMode.EDIT)
            {
                BoardEditEnd();
            }
            else
            {
                // When auto-save is enabled, the current game is written to the auto-save file
                // before InitEdit replaces the notation.
                if (IsAutoSave())
                {
                    game.AutoSave(kifFilenameMng.AutoSaveFilename, kifFilenameMng.Encoding);
                }
                AutoUpdateTimerStop();
                // Clearing WebUrl stops the edited game from staying linked to its web source.
                kifFilenameMng.WebUrl = string.Empty;
                boardEditMenuItem.BackColor = Color.Lime;		// リンクと合わせてユーザビリティを高める
                game.AnalyzePause();							// 局面が変わるので解析停止
                shogiBan1.ShogiBanMode = ShogiBanMode.EDIT;		// 駒ドラOK
                undoManager.Reset();							// 一手前に戻るを無効化
                game.Notation.InitEdit();						// 初期局面で編集モード
                NotifyNotationChanged(this, ShogiLib.NotationEventId.OTHER);
                UpdateControls();
            }
        }

        private void InitialPositionMenuItem_Click(object sender, EventArgs e)
        {
            // Each of these edit actions stores the notation in undoManager before changing the
            // position, then notifies the views so the board redraws.
            undoManager.Keep(game.Notation);
            game.Notation.Position.Init();
            NotifyNotationChanged(this, ShogiLib.NotationEventId.OTHER);
        }

        private void MateInitialPositionMenuItem_Click(object sender, EventArgs e)
        {
            undoManager.Keep(game.Notation);
            game.Notation.Position.InitMatePosition();
            NotifyNotationChanged(this, ShogiLib.NotationEventId.OTHER);
        }

        private void AllPieceToBoxToolStripMenuItem_Click(object sender, EventArgs e)
        {
            undoManager.Keep(game.Notation);
            game.Notation.Position.AllPieceToBox();
            NotifyNotationChanged(this, ShogiLib.NotationEventId.OTHER);
        }

        private void BoardEditReverseMenuItem_Click(object sender, EventArgs e)
        {
            // Reverse flips the position, and the two player names are swapped to match.
            game.Notation.Position.Reverse();
            // 対局者名も入れ替え
            string s = game.Notation.BlackName;
            game.Notation.BlackName = game.Notation.WhiteName;
            game.Notation.WhiteName = s;
            NotifyNotationChanged(this, ShogiLib.NotationEventId.OTHER);
        }

        private void BoardEditTurnMenuItem_Click(object sender, EventArgs e)
        {
            // Only the side to move changes; the pieces stay where they are.
            game.Notation.Position.Turn = game.Notation.Position.Turn.Opp();
            NotifyNotationChanged(this, ShogiLib.NotationEventId.OTHER);
        }

        private void shogiBan1_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops are accepted, as a copy. For any other data the effect stays at its
            // default, so the drop is refused.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        private void shogiBan1_DragDrop(object sender, DragEventArgs e)
        {
            // Only the first dropped file is loaded; any other files are ignored.
            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            if (files.Length > 0)
            {
                LoadKifuFile(files[0], null);
            }
        }

        private void Form1_Deactivate(object sender, EventArgs e)
        {
            // When the main window loses focus, text typed into the comment boxes is stored into
            // the notation and book so it is not lost.
            if (IsFormReady(commentForm))
            {
                commentForm.StoraComment();
            }
            if (IsFormReady(bookCommentForm))
            {
                bookCommentForm.StoraComment();
            }
        }

        private void menuStrip_MenuActivate(object sender, EventArgs e)
        {
            // The same storing is done when the menu bar becomes active, so menu commands such as
            // saving see the latest comment text.
            if (IsFormReady(commentForm))
            {
                commentForm.StoraComment();
            }
            if (IsFormReady(bookCommentForm))
            {
                bookCommentForm.StoraComment();
            }
        }

        private void Form1_MouseWheel(object sender, MouseEventArgs e)
        {
            // Wheel scrolling steps through the notation only when it can be changed and neither
            // the graph nor an info window has focus. A negative delta (wheel down) goes one move
            // forward, a positive delta one move back, and a zero delta does nothing.
            if (CanNotationChange() && !evalGraph1.Focused && !IsActiveInfoWindow())
            {
                if (e.Delta < 0)
                {
                    game.Notation.Next(1);
                    NotifyNotationChanged(this, ShogiLib.NotationEventId.NEXT);
                }
                else if (e.Delta > 0)
                {
                    game.Notation.Prev(1);
                    NotifyNotationChanged(this, ShogiLib.NotationEventId.PREV);
                }
            }
        }

        private void shogiBan1_MouseEnter(object sender, EventArgs e)
        {
            // The board takes focus on hover only while this form is the active window, so
            // pointing at it does not pull focus away from another window.
            if (Form.ActiveForm == this)
            {
                shogiBan1.Focus();
            }
        }

        private void shogiBan1_OffscreenSizeChanged(object sender, EventArgs e)
        {
            // The header control is resized to the board's drawn width.
            topInfoControl1.SizeChange(shogiBan1.ScreenWidth);
        }

        private void evalGraph1_MouseEnter(object sender, EventArgs e)
        {
            if (Form.ActiveForm == this)
            {
                evalGraph1.Focus();
            }
        }

        private void Form1_ArrowDispChanged(object sender, EventArgs e)
        {
            shogiBan1.HintDisp = Settings.AppSettings.HintArrowDisp;
            shogiBan1.AnalyzeArrowDisp = Settings.AppSettings.AnalyzeArrowDisp;
        }

        /// <summary>
        /// Queries WMI: NumberOfCores is summed over every Win32_Processor and
        /// NumberOfLogicalProcessors over every Win32_ComputerSystem. For example, two 4-core
        /// processors with 16 logical processors give "8/16". Any query or parse failure shows
        /// "-/-" instead.
        /// </summary>
        private void UpdateProcesserInfo()
        {
            int numberOfLogicalProcessors = 0;
            int numberOfCores = 0;
            try
            {
                // 物理プロセッサ数
                foreach (System.Management.ManagementBaseObject item in
                         new System.Management.ManagementObjectSearcher("Select * from Win32_Processor").Get())
                {
                    numberOfCores += int.Parse(item["NumberOfCores"].ToString());
                }
                // 論理プロセッサ数
                foreach (System.Management.ManagementBaseObject item in
                         new System.Management.ManagementObjectSearcher("Select * from Win32_ComputerSystem").Get())
                {
                    numberOfLogicalProcessors += int.Parse(item["NumberOfLogicalProcessors"].ToString());
                }
                coretoolStripLabel.Text = string.Format("{0}/{1}", numberOfCores, numberOfLogicalProcessors);
            }
            catch
            {
                coretoolStripLabel.Text = "-/-";
            }
        }

        private void controlPanel1_PlayClick(object sender, EventArgs e)
        {
            // The play button toggles playback: it stops playback if it is running and starts it
            // otherwise.
            if (kifuPlay)
            {
                // 再生中
                KifuPlayStop();
            }
            else
            {
                KifuPlayStart();
            }
        }

        // 自動再生のタイマー
        private void playTimer_Tick(object sender, EventArgs e)
        {
            KifuPlayNext();
        }

        // 遅延処理
        private void delayTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped before the call, so each start gives exactly one delayed call.
            delayTimer.Stop();
            delayThinkEvent();
        }

        // アニメーション終了
        private void shogiBan1_AnimationEnd(object sender, EventArgs e)
        {
            // The same deferred work also runs when a piece animation finishes.
            delayThinkEvent();
        }

        private void jointboard_JointBoardEvent(object sender, JointBoardEventArgs e)
        {
            // sender is cast to JointBoardForm; the event is expected to come only from joint
            // board windows.
            var jointBoard = (JointBoardForm)sender;
            switch (e.EventId)
            {
                case JointBoardEventId.Add:  // 枝
                    // Add merges the joint board's notation into the game as a branch, with an
                    // undo point. It is ignored in edit mode, where the notation is being edited.
                    if (shogiBan1.ShogiBanMode != ShogiBanMode.EDIT)
                    {
                        undoManager.Keep(game.Notation);
                        game.Notation.AddBranch(jointBoard.Notation);
                        NotifyNotationChanged(this, ShogiLib.NotationEventId.OTHER);
                    }
                    break;
                case JointBoardEventId.Update: // 更新
                    // Update redraws the joint board with the game's current position.
                    JointBoardForm.Show(game.Notation.Position, string.Empty);
                    break;
            }
        }

        private void assistMenuItem_Click(object sender, EventArgs e)
        {
            KifuPlayStop();	// 再生中の場合は停止する

            // With no engines registered, a message is shown and nothing else happens.
            if (Settings.EngineList.Count == 0)
            {
                MyMessageBox.Show(this, Properties.Resources.MessageNoEngine_Text, Properties.Resources.Message_Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // If the kibitzer window is already shown, it is brought forward and docked into the
            // document area when it lies outside the work area; no dialog opens.
            if (IsDockContentShow(kibitzerForm))
            {
                kibitzerForm.Activate();
                if (!IsWorkareaInside(kibitzerForm))
                {
                    kibitzerForm.DockState = DockState.Document;
                }
            }
            else
            {
                AutoUpdateTimerStop();
                using (KibitzerStartForm f = new KibitzerStartForm())
                {
                    // After the start dialog returns OK, an existing ready form is reused with the
                    // newly chosen engine. Otherwise a new form is created, and its events and
                    // game are set before Show(dockPanel1).
                    if (f.ShowDialog(this) == DialogResult.OK)
                    {
                        if (IsFormReady(kibitzerForm))
                        {
                            kibitzerForm.EngineNo = Settings.KibitzerSettings.EngineNo;
                            kibitzerForm.Activate();
                            if (!IsWorkareaInside(kibitzerForm))
                            {
                                kibitzerForm.DockState = DockState.Document;
                            }
                        }
                        else
                        {
                            kibitzerForm = new KibitzerForm();
                            kibitzerForm.NotationChanged += Form1_NotaitonChanged;
                            kibitzerForm.BookChanged += Form1_BookChangedEvent;
                            kibitzerForm.Game = game;
                            kibitzerForm.EngineNo = Settings.KibitzerSettings.EngineNo;
                            kibitzerForm.Show(dockPanel1);
                        }
                    }
                }

                AutoUpdateTimerStartStop();
            }
        }

        /// <summary>
        /// The book menu is rebuilt every time it opens. Save, save-as, info, close and export need
        /// a loaded book. Edit, merge and paste need a book and also game.CanNotationChange. Book
        /// setup needs only CanNotationChange.
        /// </summary>
        private void bookToolStripMenuItem_DropDownOpened(object sender, EventArgs e)
        {
            // 定跡評価値リスト表示
            dispBookEvaltoolStripMenuItem.Checked = bookControl1.DispEvalListView;

            // 合致定跡
            if (game.Book != null)
            {
                saveBookToolStripMenuItem.Enabled = true;
                saveAsBookToolStripMenuItem.Enabled = true;
                bookInfoToolStripMenuItem.Enabled = true;
                bookCloseStripMenuItem.Enabled = true;
                exportBookToolStripMenuItem.Enabled = true;
            }
            else
            {
                saveBookToolStripMenuItem.Enabled = false;
                saveAsBookToolStripMenuItem.Enabled = false;
                bookInfoToolStripMenuItem.Enabled = false;
                bookCloseStripMenuItem.Enabled = false;
                exportBookToolStripMenuItem.Enabled = false;
            }

            // 定跡修正
            if ((game.Book != null) && game.CanNotationChange)
            {
                bookEditToolStripMenuItem.Enabled = true;
                bookEditToolStripMenuItem.Checked = bookEdit;
                mergeBookToolStripMenuItem.Enabled = true;
                pasteBookToolStripMenuItem.Enabled = true;
            }
            else
            {
                bookEditToolStripMenuItem.Enabled = false;
                bookEditToolStripMenuItem.Checked = false;
                mergeBookToolStripMenuItem.Enabled = false;
                pasteBookToolStripMenuItem.Enabled = false;
            }

            // 定跡登録
            if (game.CanNotationChange)
            {
                bookSetupToolStripMenuItem.Enabled = true;
            }
            else
            {
                bookSetupToolStripMenuItem.Enabled = false;
            }

            // 定跡情報表示
            bookCommentToolStripMenuItem.Checked = IsDockContentShow(bookCommentForm);
            bookEvalListToolStripMenuItem.Checked = IsDockContentShow(bookEvalForm);
            bookDiagramToolStripMenuItem.Checked = IsDockContentShow(bookDiagramForm);

            // 読み込む定跡
            selectBookToolStripMenuItem.DropDownItems.Clear();
            if (Settings.BookList.Count == 0)
            {
                selectBookToolStripMenuItem.Enabled = false;
            }
            else
            {
                selectBookToolStripMenuItem.Enabled = true;

                foreach (BookInfo info in Settings.BookList)
                {
                    var item = selectBookToolStripMenuItem.DropDownItems.Add(info.Name);
                    item.Tag = info;
                    item.Click += new EventHandler(selectBookToolStripMenuItem_Click);
                }
            }
        }

        private void bookEditToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // This only toggles the flag; the menu check mark is set from it the next time the
            // menu opens.
            bookEdit = !bookEdit;
        }

        private void mergeBookFromNotationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AutoUpdateTimerStop();
            using (BookLoadForm f = new BookLoadForm())
            {
                // The dialog receives the current book and may return a different one. On OK that
                // result replaces game.Book and the views are refreshed.
                f.Book = game.Book;
                if (f.ShowDialog() == DialogResult.OK)
                {
                    game.Book = f.Book;
                    updateBook();
                }
            }
            AutoUpdateTimerStartStop();
        }

        private void selectBookToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Loads the book named by the clicked item's BookInfo. On failure both the book and
            // its info are cleared and the error is shown. updateBook runs in finally, so the
            // views refresh after success or failure.
            var tag = (BookInfo)((ToolStripItem)sender).Tag;
            try
            {
                if (tag != null)
                {
                    game.Book = SBook.Load(tag.Path);
                    bookLabel.Text = tag.Name;
                    game.BookInfo = tag;
                    bookFileName = tag.Path;
                }
            }
            catch (Exception ex)
            {
                game.Book = null;
                game.BookInfo = null;
                MyMessageBox.Show(this, ex.Message, Properties.Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                updateBook();
            }
        }

        private void newBookToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // If the current book has unsaved edits, the user must answer Yes before it is
            // discarded. Any other answer leaves everything unchanged.
            if (game.Book != null && game.Book.Edited && MyMessageBox.Show(this,
                                         Properties.Resources.BookEdited_BookInitialize_Text, Properties.Resources.Comform_Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
            {
                return;
            }

            AutoUpdateTimerStop();
            using (var f = new BookNewForm())
            {
                if (f.ShowDialog() == DialogResult.OK)
                {
                    // 定跡初期化
                    game.Book = new SBook();
                    // The filename is cleared, so a later Save goes to Save As instead of
                    // overwriting the previously loaded file.
                    bookFileName = string.Empty;
                    bookLabel.Text = string.Empty;

                    // 平手初期局面
                    if (f.Hirate)
                    {
                        // When the option is set, a default-constructed SPosition is added as the
                        // new book's first entry.
                        var newbook = new ShogiLib.SPosition();
                        game.Book.Add(newbook);
                    }
                    updateBook();
                }
            }
            AutoUpdateTimerStartStop();
        }


        private void loadBookToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The same unsaved-edits confirmation guards loading a book over the current one.
            if (game.Book != null && game.Book.Edited && MyMessageBox.Show(this,
                                            Properties.Resources.BookEdited_BookLoad_Text, Properties.Resources.Comform_Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
            {
                return;
            }

            AutoUpdateTimerStop();
            bookOpenFileDialog.FileName = bookFileName;
            bookOpenFileDialog.InitialDirectory = Settings.AppSettings.BookInitialDirectory;
            if (bookOpenFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    bookFileName = bookOpenFileDialog.FileName;
                    // The folder is remembered before loading, so it is kept even if the file then
                    // fails to load. On failure the book and filename are cleared, and updateBook
                    // still runs.
                    Settings.AppSettings.BookInitialDirectory = Path.GetDirectoryName(bookOpenFileDialog.FileName);

                    game.Book = SBook.Load(bookOpenFileDialog.FileName);
                    bookLabel.Text = Path.GetFileNameWithoutExtension(bookOpenFileDialog.FileName);
                }
                catch (Exception ex)
                {
                    bookFileName = string.Empty;
                    game.Book = null;
                    MyMessageBox.Show(this, ex.Message, Properties.Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    updateBook();
                }
            }
            AutoUpdateTimerStartStop();
        }

        private void saveBookToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (game.Book == null)
            {
                return;
            }
            // Pending text in the book comment window is stored first, so the saved file includes
            // it.
            if (IsFormReady(bookCommentForm))
            {
                bookCommentForm.StoraComment();
            }
            // A book that has no filename yet goes through Save As. Save errors are shown, and the
            // in-memory book is left unchanged.
            if (bookFileName == string.Empty)
            {
                saveAsStripMenuItem_Click(sender, e);
            }
            else
            {
                try
                {
                    SBook.Save(bookFileName, game.Book);
                }
                catch (Exception ex)
                {
                    MyMessageBox.Show(this, ex.Message, Properties.Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void saveAsStripMenuItem_Click(object sender, EventArgs e)
        {
            if (game.Book == null)
            {
                return;
            }
            // The dialog starts from the last book file and folder. The filename and folder are
            // updated only after a successful save, so a failed save keeps the previous path.
            bookSaveFileDialog.FileName = bookFileName;
            bookSaveFileDialog.InitialDirectory = Settings.AppSettings.BookInitialDirectory;
            AutoUpdateTimerStop();
            if (bookSaveFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    SBook.Save(bookSaveFileDialog.FileName, game.Book);
                    bookFileName = bookSaveFileDialog.FileName;
                    Settings.AppSettings.BookInitialDirectory = Path.GetDirectoryName(bookSaveFileDialog.FileName);
                }
                catch (Exception ex)
                {
                    MyMessageBox.Show(this, ex.Message, Properties.Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            AutoUpdateTimerStartStop();
        }

        private void defaultBookLoadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The confirmation prompt appears only when a book is loaded and has been edited.
            // Errors from loadDefaultBook are shown in an error box.
            if ((game.Book != null) && game.Book.Edited &&
                MyMessageBox.Show(this, "定跡が編集されています。\n読み込みますか？", Properties.Resources.Comform_Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
            {
                return;
            }
            try
            {
                loadDefaultBook();
            }
            catch (Exception ex)
            {
                MyMessageBox.Show(this, ex.Message, Properties.Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void dispBookEvaltoolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The setting is toggled, then the control and the menu check mark are synced to it so
            // all three match.
            Settings.AppSettings.BookDispEvalListView = !Settings.AppSettings.BookDispEvalListView;
            bookControl1.DispEvalListView = Settings.AppSettings.BookDispEvalListView;
            dispBookEvaltoolStripMenuItem.Checked = Settings.AppSettings.BookDispEvalListView;
        }

        private void bookCommentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // An open book comment window is brought forward, and docked into the document area
            // when it lies outside the work area.
            if (IsFormReady(bookCommentForm))
            {
                bookCommentForm.Activate();
                if (!IsWorkareaInside(bookCommentForm))
                {
                    bookCommentForm.DockState = DockState.Document;
                }
            }
            else
            {
                // Otherwise a new window is created with the current book and book state, and its
                // book-change and shortcut events are wired before it is shown in the dock panel.
                bookCommentForm = new BookCommentForm();
                bookCommentForm.Book = game.Book;
                bookCommentForm.BookState = game.BookState;
                bookCommentForm.BookChanged += Form1_BookChangedEvent;
                bookCommentForm.ProcessShortCut += new ShortCutEventHandler(Form1_ProcessShotCut);
                bookCommentForm.Show(dockPanel1);
            }
        }
    }
}
