/*
 * Handles the main window's book, import, search, marker, layout and timer commands, all working
 * on the shared game object, the kifFilenameMng file/URL record and Settings.AppSettings. Game
 * records come in from the clipboard, a web URL or another process through WM_COPYDATA, and are
 * parsed as CSA, then SFEN, then Kifu. A web-loaded record can be refreshed by hand or by
 * autoUpdateTimer, and autosaveTimer periodically writes the notation out. Each modal dialog is
 * wrapped by AutoUpdateTimerStop and then AutoUpdateTimerStartStop, so no web refresh fires while
 * a dialog is open. Afterwards the timer restarts only if its conditions still hold.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows.Forms;
using ShogiGUI.Book;
using ShogiGUI.Dialogs;
using ShogiGUI.Properties;
using ShogiGUI.RecentFile;
using ShogiLib;
using WeifenLuo.WinFormsUI.Docking;
using System.IO;
using Microsoft.Win32;
using System.Windows.Forms.VisualStyles;
using System.Linq;
using System.Drawing.Text;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Channels;
using System.Management.Instrumentation;

namespace ShogiGUI {
    public partial class Form1 : Form {

        /// <summary>
        /// Reuses the evaluation list window if it is ready and brings it back as a document when
        /// IsWorkareaInside reports it outside the work area. Otherwise a new window is built,
        /// wired to the current game, book and book state, and docked in dockPanel1.
        /// </summary>
        private void bookEvalListToolStripMenuItem_Click(object sender, EventArgs e) {
            if (IsFormReady(bookEvalForm)) {
                bookEvalForm.Activate();
                if (!IsWorkareaInside(bookEvalForm)) {
                    bookEvalForm.DockState = DockState.Document;
                }
            } else {
                bookEvalForm = new BookEvalForm();
                bookEvalForm.Game = this.game;
                bookEvalForm.Book = game.Book;
                bookEvalForm.BookState = game.BookState;
                bookEvalForm.BookChanged += Form1_BookChangedEvent;
                bookEvalForm.Show(dockPanel1);
            }
        }

        /// <summary>
        /// Same reuse-or-create pattern as the evaluation list. This window also raises
        /// NotationChanged, which goes to Form1_NotaitonChanged so the main notation follows moves
        /// picked in the diagram.
        /// </summary>
        private void bookTreeToolStripMenuItem_Click(object sender, EventArgs e) {
            if (IsFormReady(bookDiagramForm)) {
                bookDiagramForm.Activate();
                if (!IsWorkareaInside(bookDiagramForm)) {
                    bookDiagramForm.DockState = DockState.Document;
                }
            } else {
                bookDiagramForm = new BookDiagramForm();
                bookDiagramForm.Game = this.game;
                bookDiagramForm.BookChanged += Form1_BookChangedEvent;
                bookDiagramForm.NotationChanged += Form1_NotaitonChanged;
                bookDiagramForm.Show(dockPanel1);
            }
        }

        /// <summary>
        /// The clicked row index selects an entry of the current BookState's eval list, whose
        /// variation is shown from the current notation position.
        /// </summary>
        private void bookControl1_EvalListViewDoubleBlick(object sender, ListViewDoubleClickEventArgs e) {
            JointBoardForm.Show(game.Notation.Position, game.BookState.Evals[e.Index].Variation);
        }

        /// <summary>
        /// The dialog result is not checked, so a book-changed notification is always sent after
        /// the dialog closes.
        /// </summary>
        private void bookSetupToolStripMenuItem_Click(object sender, EventArgs e) {
            AutoUpdateTimerStop();
            using (BookManageForm form = new BookManageForm()) {
                form.ShowDialog();
                NotifyBookChanged(this, BookEventId.Other);
            }
            AutoUpdateTimerStartStop();
        }

        private void bookInfoToolStripMenuItem_Click(object sender, EventArgs e) {
            AutoUpdateTimerStop();
            using (BookInfoForm form = new BookInfoForm()) {
                form.Book = game.Book;
                form.ShowDialog();
            }
            AutoUpdateTimerStartStop();
        }

        /// <summary>
        /// If the book has unsaved edits the user is asked whether to save it. Book and state are
        /// cleared whichever answer is given; answering No discards the edits.
        /// </summary>
        private void bookCloseStripMenuItem_Click(object sender, EventArgs e) {
            if (game.Book != null) {
                if (game.Book.Edited) {
                    if (MyMessageBox.Show(this, "定跡が編集されています。\n保存します？", Resources.Comform_Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes) {
                        saveBookToolStripMenuItem_Click(sender, e);
                    }
                }
                game.Book = null;
                game.BookState = null;
                updateBook();
            }
        }

        /// <summary>
        /// Offers a copy drop only outside PLAY mode, with a book open and the notation changeable,
        /// and only for file drops. Other drags get no effect set, so they cannot be dropped.
        /// </summary>
        private void bookControl1_DragEnter(object sender, DragEventArgs e) {
            if (game.GameMode != GameMode.PLAY && game.Book != null && game.CanNotationChange) { 
                if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
                    e.Effect = DragDropEffects.Copy;
                }
            }
        }

        /// <summary>
        /// The dropped files go to BookLoadForm together with the current book. The form's book
        /// replaces game.Book only when the dialog returns OK.
        /// </summary>
        private void bookControl1_DragDrop(object sender, DragEventArgs e) {
            if (game.Book != null && game.CanNotationChange) {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop, false);
                AutoUpdateTimerStop();
                using (BookLoadForm form = new BookLoadForm()) {
                    form.Book = this.game.Book;
                    form.Files = files;
                    if (form.ShowDialog(this) == DialogResult.OK) {
                        game.Book = form.Book;
                        updateBook();
                    }
                }
                AutoUpdateTimerStartStop();
            }
        }
        /// <summary>
        /// Pastes a game record from the clipboard into the open book, preferring Unicode text over
        /// plain text. An empty clipboard text does nothing.
        /// </summary>
        private void pastBookToolStripMenuItem_Click(object sender, EventArgs e) {
            string text = string.Empty;
            if (game.Book != null && game.CanNotationChange) {
                IDataObject data = Clipboard.GetDataObject();
                if (data.GetDataPresent(DataFormats.UnicodeText)) {
                    text = (string)data.GetData(DataFormats.UnicodeText);
                } else if (data.GetDataPresent(DataFormats.Text)) {
                    text = (string)data.GetData(DataFormats.Text);
                }
                if (text != string.Empty) {
                    // The record is parsed into a fresh notation, not the game's own, so the game
                    // shown on the board is left untouched.
                    SNotation notation = new SNotation();
                    try {
                        // Format detection order is CSA first, then SFEN, and anything else is
                        // treated as Kifu text.
                        if (Csa.IsCsa(text)) {
                            Csa csa = new Csa();
                            csa.LoadFromString(notation, text);
                        } else if (Sfen.IsSfen(text)) {
                            Sfen.LoadNotation(notation, text);
                        } else {
                            Kifu kifu = new Kifu(false);
                            kifu.FromString(notation, text);
                        }
                    } catch (NotationException ex) {
                        MyMessageBox.Show(this, ex.Message + " 行番号 : " + ex.Line.ToString(), Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    } catch (Exception ex) {
                        MyMessageBox.Show(this, ex.Message, Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    // The number of moves, priority, comment, minimum game count and per-side
                    // weight rules for adding all come from the application settings.
                    SBookAddOption op = new SBookAddOption();
                    op.Moves = Settings.AppSettings.BookAddNum;
                    op.PriorityOriginal = Settings.AppSettings.BookPriorityOriginal;
                    op.Comment = Settings.AppSettings.BookAddComment;
                    op.MinimalGames = Settings.AppSettings.BookGameNum;
                    op.BlackWeightNotAdd = Settings.AppSettings.BookBlackWeightNotAdd;
                    op.WhiteWeightNotAdd = Settings.AppSettings.BookWhiteWeightNotAdd;
                    game.Book.Add(notation, op);
                    NotifyBookChanged(this, BookEventId.Other);
                }
            }
        }

        /// <summary>
        /// Writes the whole open book out as a KIF file. With no book the command does nothing.
        /// </summary>
        private void kifExportToolStripMenuItem_Click(object sender, EventArgs e) {
            if (game.Book == null) {
                return;
            }
            // StoraComment is called on the comment window when it is ready, before the book is
            // written.
            if (IsFormReady(bookCommentForm)) {
                bookCommentForm.StoraComment();
            }
            kifExportFileDialog.FileName = string.Empty;
            kifExportFileDialog.InitialDirectory = Settings.AppSettings.KifuInitialDirectory;
            this.AutoUpdateTimerStop();
            if (kifExportFileDialog.ShowDialog() == DialogResult.OK) {
                try {
                    Encoding enc;
                    string ext = Path.GetExtension(kifExportFileDialog.FileName);
                    // The encoding follows the last letter of the extension: a name like game.kifu
                    // ends in 'u' and is written as UTF-8. game.kif, or a name with no extension,
                    // is written with code page 932.
                    if (ext.Length > 0 && ext.ToLower().Last() == 'u') {
                        enc = Encoding.UTF8;
                    } else {
                        enc = Encoding.GetEncoding(932);
                    }
                    SBookExport.ExportKif(game.Book, kifExportFileDialog.FileName, enc);
                    // The directory is remembered only after a successful export, so a failed
                    // write leaves the previous initial directory.
                    Settings.AppSettings.KifuInitialDirectory = Path.GetDirectoryName(kifExportFileDialog.FileName);
                } catch (Exception ex) {
                    MyMessageBox.Show(this, ex.Message, Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            AutoUpdateTimerStartStop();
        }

        /// <summary>
        /// Lets shortcut keys pressed while the board has focus go through the form's own
        /// dialog-key processing.
        /// </summary>
        private bool shogiBan1_DialogKey(object sender, ShortCutEventArg e) {
            return this.ProcessDialogKey(e.KeyData);
        }
        /// <summary>
        /// The URL entered in the dialog is saved to settings before the import, so it is kept even
        /// if the import then fails.
        /// </summary>
        private void webImportMenuItem_Click(object sender, EventArgs e) {
            this.AutoUpdateTimerStop();
            using (WebImportForm form = new WebImportForm()) {
                form.Uri = Settings.AppSettings.WebImportUri;
                if (form.ShowDialog(this) == DialogResult.OK) {
                    Settings.AppSettings.WebImportUri = form.Uri;
                    WebImport(form.Uri);
                }
            }
            AutoUpdateTimerStartStop();
        }

        /// <summary>
        /// Replaces the game's notation with a record downloaded from uri. A null or empty uri is
        /// ignored.
        /// </summary>
        private void WebImport(string uri) {
            if (string.IsNullOrEmpty(uri)) {
                return;
            }
            try {
                // Any download failure is caught by the outer handler. An empty result skips
                // parsing, position setting and notification.
                string text = WebKifuFile.LoadKifu(uri);
                if (text != string.Empty) {
                    try {
                        // Unlike the paste path, the text is parsed straight into game.Notation.
                        if (Csa.IsCsa(text)) {
                            Csa csa = new Csa();
                            csa.LoadFromString(game.Notation, text);
                        } else if (Sfen.IsSfen(text)) {
                            Sfen.LoadNotation(game.Notation, text);
                        } else {
                            Kifu kifu = new Kifu(false);
                            kifu.FromString(game.Notation, text);
                        }
                    }
                    catch (NotationException ex) {
                        MyMessageBox.Show(this, ex.Message + " " + Resources.LineNo_Text + " : " + ex.Line.ToString(),
                                        Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    catch (Exception ex) {
                        MyMessageBox.Show(this, ex.Message, Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    finally {
                        this.BoardEditLoad();

                        // With the Last setting the view jumps to the final move. With Break it
                        // does so only when the result is Stop or Normal; any other result keeps
                        // the position the loader left.
                        if (Settings.AppSettings.AfterPosition == LoadNotationAfterPosition.Last) {
                            game.Notation.Last();
                        } else if (Settings.AppSettings.AfterPosition == LoadNotationAfterPosition.Break) {
                            if (game.Notation.Result == MoveType.Stop || game.Notation.Result == MoveType.Normal) {
                                game.Notation.Last();
                            }
                        }
                        // WebLoad is set to the move count right after loading, and SetWebUtl
                        // records uri as the record's web source.
                        game.Notation.WebLoad = game.Notation.Count;
                        kifFilenameMng.SetWebUtl(uri);
                        NotifyNotationChanged(this, NotationEventId.LOAD);
                    }
                }
            } catch (Exception ex) {
                MyMessageBox.Show(this, ex.Message, Properties.Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Refreshes a web-loaded record. autoUpdate is true only when called from the timer.
        /// Nothing happens while the game is busy or when uri is null.
        /// </summary>
        private void WebImportUpdate(string uri, bool autoUpdate=false) {
            if (game.IsBusy) {
                return;
            }
            if (uri == null) {
                return;
            }
            // Without a URL, or when the current record did not come from the web, a timer call
            // just returns. A manual call opens the import dialog and does a full WebImport
            // instead of a merge.
            if (uri == string.Empty || kifFilenameMng.WebUrl == string.Empty) {
                if (autoUpdate) {
                    return;
                }
                using (WebImportForm form = new WebImportForm()) {
                    form.Uri = Settings.AppSettings.WebImportUri;
                    if (form.ShowDialog(this) != DialogResult.OK) {
                        return;
                    }
                    WebImport(form.Uri);
                }
                return;
            }
            try {
                string text = WebKifuFile.LoadKifu(uri);
                // The refresh is parsed into a separate notation and then merged, rather than
                // replacing game.Notation as WebImport does.
                SNotation notation = new SNotation();
                if (text != string.Empty) {
                    try {
                        if (Csa.IsCsa(text)) {
                            Csa csa = new Csa();
                            csa.LoadFromString(notation, text);
                        } else if (Sfen.IsSfen(text)) {
                            Sfen.LoadNotation(notation, text);
                        } else {
                            Kifu kifu = new Kifu(false);
                            kifu.FromString(notation, text);
                        }
                    } catch (NotationException ex) {
                        MyMessageBox.Show(this, ex.Message + " " + Resources.LineNo_Text + " : " + ex.Line.ToString(),
                                            Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    } catch (Exception ex) {
                        MyMessageBox.Show(this, ex.Message, Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    } finally {
                        this.BoardEditLoad();
                        // WebMerge gets true for its second argument only for a timer update while
                        // AutoUpdateChangeCurrent is on. A manual refresh always passes false.
                        game.WebMerge(notation, autoUpdate && Settings.AppSettings.AutoUpdateChangeCurrent);
                        kifFilenameMng.WebUrl = uri;
                        NotifyNotationChanged(this, NotationEventId.OTHER);
                    }
                }
            } catch (Exception ex) {
                MyMessageBox.Show(this, ex.Message, Properties.Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Runs a manual refresh with the saved URL, then rechecks whether the auto-update timer
        /// should run.
        /// </summary>
        private void updateButton_Click(object sender, EventArgs e) {
            WebImportUpdate(Settings.AppSettings.WebImportUri);
            AutoUpdateTimerStartStop();
        }

        /// <summary>
        /// The marker list is shown modally, and its events are handled while it is open.
        /// </summary>
        private void markToolStripMenuItem_Click(object sender, EventArgs e) {
            AutoUpdateTimerStop();
            using (MarkerForm form = new MarkerForm()) {
                form.MarkerEvent += MarkForm_MarkerEvent;
                form.Notation = game.Notation;
                form.ShowDialog();
            }
            AutoUpdateTimerStartStop();
        }

        /// <summary>
        /// Text changes and jumps raise the same OTHER notification, so the views redraw in both
        /// cases.
        /// </summary>
        private void MarkForm_MarkerEvent(object sender, MarkerEventArgs e) {
            if (e.EventId == MarkerEventId.ChangeText) {
                NotifyNotationChanged(this, NotationEventId.OTHER);
            }else if (e.EventId == MarkerEventId.Jump) {
                NotifyNotationChanged(this, NotationEventId.OTHER);
            }
        }

        /// <summary>
        /// Edits the marker text of the current move. The notation changes, and a notification is
        /// sent, only on OK.
        /// </summary>
        private void markRegistToolStripMenuItem_Click(object sender, EventArgs e) {
            this.AutoUpdateTimerStop();
            using (MarkerEditForm form = new MarkerEditForm()) {
                form.MarkerText = game.Notation.MoveCurrent.Marker;
                if (form.ShowDialog() == DialogResult.OK) {
                    game.Notation.MoveCurrent.Marker = form.MarkerText;
                    NotifyNotationChanged(this, NotationEventId.OTHER);
                }
            }
            this.AutoUpdateTimerStartStop();
        }

        /// <summary>
        /// Stacks the top info control above the board. Both fill the panel's width, and the board
        /// takes the height left below the info control.
        /// </summary>
        private void upSplitContainer_Panel1_Resize(object sender, EventArgs e) {
            shogiBan1.Top = topInfoControl1.Height;
            shogiBan1.Width = upSplitContainer.Panel1.Width;
            shogiBan1.Height = upSplitContainer.Panel1.Height - topInfoControl1.Height;
            topInfoControl1.Width = upSplitContainer.Panel1.Width;
         }

        /// <summary>
        /// Lays Panel2 out from the bottom up: the graph sits at the bottom above its margin, the
        /// control panel directly above it, and the tab control fills down to the control panel.
        /// For example, with a 600-high panel, a 100-high graph and a bottom margin of 3, the graph
        /// top is 497.
        /// </summary>
        private void upSplitContainer_Panel2_Resize(object sender, EventArgs e) {
            evalGraph1.Top = upSplitContainer.Panel2.Height - evalGraph1.Height - evalGraph1.Margin.Bottom;
            evalGraph1.Width = upSplitContainer.Panel2.Width - evalGraph1.Margin.Left - evalGraph1.Margin.Right;
            controlPanel1.Width = upSplitContainer.Panel2.Width - tabControl1.Margin.Left - tabControl1.Margin.Right;
            controlPanel1.Top = evalGraph1.Top - controlPanel1.Height;
            tabControl1.Width = upSplitContainer.Panel2.Width - tabControl1.Margin.Left - tabControl1.Margin.Right;
            tabControl1.Height = controlPanel1.Top - tabControl1.Top - tabControl1.Margin.Bottom;
        }

        /// <summary>
        /// The new-game and analyze buttons always use a font one unit larger than the tool strip's
        /// font, in the same family and style.
        /// </summary>
        private void toolStrip1_FontChanged(object sender, EventArgs e) {
            newGameToolStripButton.Font = new Font(toolStrip1.Font.FontFamily, toolStrip1.Font.Size + 1, toolStrip1.Font.Style);
            analtzeToolStripButton.Font = new Font(toolStrip1.Font.FontFamily, toolStrip1.Font.Size + 1, toolStrip1.Font.Style);
        }

        /// <summary>
        /// Asks for the user name first when none is set. The second check is needed because the
        /// name dialog can close with the name still empty, and then nothing is opened.
        /// </summary>
        private void warsToolStripMenuItem_Click(object sender, EventArgs e) {
            if (string.IsNullOrEmpty(Settings.AppSettings.WarsUserName)) {
                using (Form form = new NameInputForm()) {
                    form.ShowDialog();
                }
            }
            if (!string.IsNullOrEmpty(Settings.AppSettings.WarsUserName)) {
                string uri = "https://shogiwars.heroz.jp/games/history?user_id=" + Settings.AppSettings.WarsUserName;
                // For any chosen language other than Japanese or NotSet, the English locale
                // parameter is added to the history page URL.
                if (Settings.AppSettings.Language != Language.Japanese && Settings.AppSettings.Language != Language.NotSet) {
                    uri += "&locale=en";
                }
                try {
                    NativeWin.Open(uri);
                } catch (Exception ex) {
                    MyMessageBox.Show(this, ex.Message, Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Saves only when IsAutoSave allows. The timer is reset on every tick either way, so a
        /// changed interval or a turned-off setting takes effect.
        /// </summary>
        private void autosaveTimer_Tick(object sender, EventArgs e) {
            if (IsAutoSave()) {
                // Board edits are stored and the autosave flag cleared before writing, and the
                // title is refreshed from the current file name and web URL.
                this.BoardEditSave();
                autosave = false;
                this.UpdateTitle(kifFilenameMng.FileName, kifFilenameMng.WebUrl);
                // game.AutoSave returns the file it wrote, or an empty result when nothing was
                // written. If the record has no file name yet, a returned path is remembered as
                // its autosave file.
                string autoSaveFile = game.AutoSave(kifFilenameMng.AutoSaveFilename, kifFilenameMng.Encoding); ;
                if (string.IsNullOrEmpty(kifFilenameMng.FileName) && !string.IsNullOrEmpty(autoSaveFile)) {
                    kifFilenameMng.SetAutoSave(autoSaveFile);
                }
                // The edited state is cleared after a successful write only when backups are off.
                if (!string.IsNullOrEmpty(autoSaveFile) && !Settings.AppSettings.AutoBackUp) {
                    Edit = false;
                }
            }
            AutoSaveTimerStartStop();
        }

        /// <summary>
        /// Returns false whenever autosaving is disabled. With backups off, pending edits force a
        /// save; otherwise the autosave flag decides.
        /// </summary>
        private bool IsAutoSave() {
            if (!Settings.AppSettings.AutoSave) {
                return false;
            }
            if (!Settings.AppSettings.AutoBackUp && edit) {
                return true;
            }
            return autosave;
        }

        /// <summary>
        /// The setting is in minutes, so AutoSaveMin = 5 gives an interval of 5 * 60 * 1000 =
        /// 300000 ms.
        /// </summary>
        private void AutoSaveTimerStartStop() {
            if (Settings.AppSettings.AutoSave) {
                autosaveTimer.Interval = Settings.AppSettings.AutoSaveMin * 60 * 1000;
                autosaveTimer.Start();
            }else {
                autosaveTimer.Stop();
            }
        }

        /// <summary>
        /// The timer runs, and the update button is highlighted, only when all four hold: web
        /// import is enabled, auto-update is on, a URL is saved and the current record came from
        /// the web. AutoUpdateTimeSec = 30 gives 30000 ms.
        /// </summary>
        private void AutoUpdateTimerStartStop() {
            if (webImportMenuItem.Enabled &&
                Settings.AppSettings.AutoUpdate &&
                Settings.AppSettings.WebImportUri != string.Empty &&
                kifFilenameMng.WebUrl != string.Empty) {

                updateButton.BackColor = SystemColors.MenuHighlight;
                autoUpdateTimer.Interval = Settings.AppSettings.AutoUpdateTimeSec * 1000;
                autoUpdateTimer.Start();
            } else {
                updateButton.BackColor = SystemColors.Control;
                autoUpdateTimer.Stop();
            }
        }

        /// <summary>
        /// Always stops the timer and clears the highlight. Callers use AutoUpdateTimerStartStop
        /// afterwards to decide whether to restart it.
        /// </summary>
        private void AutoUpdateTimerStop() {
            updateButton.BackColor = SystemColors.Control;
            autoUpdateTimer.Stop();
        }
        /// <summary>
        /// Handles text sent by another process as "moveNo;path". "12;game.kif" loads game.kif and
        /// moves to move 12. The message is ignored when the notation cannot change, and the window
        /// is brought forward and restored from minimized first.
        /// </summary>
        private void RecieveCopyData(Message m) {
            if (!CanNotationChange()) {
                return;
            }
            Activate();
            if (WindowState == FormWindowState.Minimized) {
                NativeWin.RestoreMinimizedWindow(this.Handle);
            }
            try {
                COPYDATASTRUCT cds = new COPYDATASTRUCT();
                Type t = cds.GetType();
                // The message's LParam is marshalled into a COPYDATASTRUCT, and its lpData string
                // is split on ';'.
                cds = (COPYDATASTRUCT)m.GetLParam(t);

                string[] txt = cds.lpData.Split(';');
                // Messages with fewer than two fields are ignored. A move number that is not an
                // integer becomes 0, and 0 or below loads the file without moving the position.
                if(txt.Length >= 2) {
                    int moveNo;
                    if (!Int32.TryParse(txt[0], out moveNo)) {
                        moveNo = 0;
                    }
                    string uri = txt[1];
                    if (!string.IsNullOrEmpty(uri)) {
                        LoadKifuFile(uri, null);
                        if (moveNo > 0) {
                            game.Notation.ChangeCurrent(moveNo);
                            NotifyNotationChanged(this, NotationEventId.CHANGE_POSITION);
                        }
                    }
                }
            }
            catch {
            }
        }

        /// <summary>
        /// Re-checks the enabled state and setting on each tick, since either may have changed
        /// while the timer ran. Then refreshes the record and re-evaluates the timer.
        /// </summary>
        private void autoUpdateTimer_Tick(object sender, EventArgs e) {
            if (webImportMenuItem.Enabled &&
                Settings.AppSettings.AutoUpdate) {
                WebImportUpdate(Settings.AppSettings.WebImportUri, true);
                AutoUpdateTimerStartStop();
            } 
        }

        /// <summary>
        /// The check box state is written to settings before the timer is re-evaluated.
        /// </summary>
        private void autoUpdateCheckBox_Click(object sender, EventArgs e) {
            Settings.AppSettings.AutoUpdate = autoUpdateCheckBox.Checked;
            AutoUpdateTimerStartStop();
        }

        private void Form1_Activated(object sender, EventArgs e) {
        }

        /// <summary>
        /// The current-evaluation graph is toggled from whether it can draw now, and this is not
        /// written to settings. The engine graphs below store their toggled state in settings.
        /// </summary>
        private void latestGraphToolStripMenuItem_Click(object sender, EventArgs e) {
            evalGraph1.SetDisplayEngineEval(EvalType.Current, !evalGraph1.CanDrawGraph(EvalType.Current));
        }

        private void engine0GraphToolStripMenuItem_Click(object sender, EventArgs e) {
            Settings.AppSettings.Engine0GraphDisplay = !Settings.AppSettings.Engine0GraphDisplay;
            evalGraph1.SetDisplayEngineEval(EvalType.Engine0, Settings.AppSettings.Engine0GraphDisplay);
        }

        private void engine1GraphToolStripMenuItem_Click(object sender, EventArgs e) {
            Settings.AppSettings.Engine1GraphDisplay = !Settings.AppSettings.Engine1GraphDisplay;
            evalGraph1.SetDisplayEngineEval(EvalType.Engine1, Settings.AppSettings.Engine1GraphDisplay);
        }

        private void engine2GraphToolStripMenuItem_Click(object sender, EventArgs e) {
            Settings.AppSettings.Engine2GraphDisplay = !Settings.AppSettings.Engine2GraphDisplay;
            evalGraph1.SetDisplayEngineEval(EvalType.Engine2, Settings.AppSettings.Engine2GraphDisplay);
        }

        /// <summary>
        /// Syncs the check marks with what the graph can draw each time the menu opens.
        /// </summary>
        private void graphContextMenuStrip_Opening(object sender, CancelEventArgs e) {
            latestGraphToolStripMenuItem.Checked = evalGraph1.CanDrawGraph(EvalType.Current);
            engine0GraphToolStripMenuItem.Checked = evalGraph1.CanDrawGraph(EvalType.Engine0);
            engine1GraphToolStripMenuItem.Checked = evalGraph1.CanDrawGraph(EvalType.Engine1);
            engine2GraphToolStripMenuItem.Checked = evalGraph1.CanDrawGraph(EvalType.Engine2);
        }

        /// <summary>
        /// Search is refused while the notation cannot be changed.
        /// </summary>
        private void searchStripMenuItem_Click(object sender, EventArgs e) {
            if (!game.CanNotationChange) {
                return;
            }
            searchKifu();
        }
        /// <summary>
        /// Kifu playback is stopped first. The dialog's argument says whether a book is open, and a
        /// search from the top runs only on OK with non-blank search text.
        /// </summary>
        private void searchKifu() {
            this.KifuPlayStop();
            using (ShogiGUI.Dialogs.SearchDialog form = new ShogiGUI.Dialogs.SearchDialog(game.Book != null)) {
                if (form.ShowDialog() == DialogResult.OK) {
                    if (!string.IsNullOrWhiteSpace(Settings.AppSettings.SearchText)) {
                        searchNext(true);
                    }
                }
            }
        }
        /// <summary>
        /// top = true starts from the beginning. In kifu mode, failing from the top reports that
        /// the text was not found, while failing later reports the end of the search.
        /// </summary>
        private void searchNext(bool top = false) {
            if (Settings.AppSettings.SearchMode == SearchMode.KifuSearch) {
                if(game.Notation.SearchNext(Settings.AppSettings.SearchText, top)) {
                    NotifyNotationChanged(this, NotationEventId.OTHER);
                } else {
                    if (top) {
                        MyMessageBox.Show(
                            this, ShogiGUI.Properties.Resources.SearchError_Text + Settings.AppSettings.SearchText, 
                            ShogiGUI.Properties.Resources.Message_Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    } else {
                        MyMessageBox.Show(
                            this, ShogiGUI.Properties.Resources.SearchEnd_Text, 
                            ShogiGUI.Properties.Resources.Message_Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }else {
                // Book search resumes from the book's SearchIndex, or from 0 when starting from
                // the top. With no book open, book mode does nothing.
                if (game.Book != null) {
                    SBookState state = game.Book.SearchNext(Settings.AppSettings.SearchText, (top ? 0 : game.Book.SearchIndex));
                    if (state != null) {
                        // The found book state is mapped to a move by its hash key. If the current
                        // notation has no such move, the position is left as is and no message is
                        // shown.
                        MoveNode mn = game.Notation.FindMoveNode(state.HashKey);
                        if (mn != null) {
                            game.Notation.ChangeCurrent(mn);
                            NotifyNotationChanged(this, NotationEventId.OTHER);
                        }
                    } else {
                        MyMessageBox.Show(
                            this, ShogiGUI.Properties.Resources.SearchEnd_Text, 
                            ShogiGUI.Properties.Resources.Message_Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
        }
        /// <summary>
        /// Mirrors searchNext backwards, but has no from-the-top case, so a failure always reports
        /// the end of the search.
        /// </summary>
        private void searchPrev() {
            if (Settings.AppSettings.SearchMode == SearchMode.KifuSearch) {
                if (game.Notation.SearchPrev(Settings.AppSettings.SearchText)) {
                    NotifyNotationChanged(this, NotationEventId.OTHER);
                } else {
                    MyMessageBox.Show(
                        this, ShogiGUI.Properties.Resources.SearchEnd_Text, 
                        ShogiGUI.Properties.Resources.Message_Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            } else {
                if (game.Book != null) {
                    SBookState state = game.Book.SearchPrev(Settings.AppSettings.SearchText, game.Book.SearchIndex);
                    if (state != null) {
                        MoveNode mn = game.Notation.FindMoveNode(state.HashKey);
                        if (mn != null) {
                            game.Notation.ChangeCurrent(mn);
                            NotifyNotationChanged(this, NotationEventId.OTHER);
                        }
                    } else {
                        MyMessageBox.Show(
                            this, ShogiGUI.Properties.Resources.SearchEnd_Text, 
                            ShogiGUI.Properties.Resources.Message_Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
        }

        /// <summary>
        /// Layout is suspended while the settings are reset, every ready dock window is closed and
        /// the thinking window is reopened.
        /// </summary>
        private void layoutResetToolStripMenuItem_Click(object sender, EventArgs e) {
            SuspendLayout();
            Settings.LayoutReset();
            foreach (InfoFormBase form in DockWindows()) {
                if (IsFormReady(form)) {
                    form.Close();
                }
            }
            ActivateThinkInfoForm();
            // Splitter distances are set before and again after the window resize, because the
            // resize can change them. The later reapply happens only when the container is larger
            // than the stored distance.
            splitContainer1.SplitterDistance = Settings.AppSettings.SplitterDistance;
            upSplitContainer.SplitterDistance = Settings.AppSettings.UpSplitterDistance;
            int width = Settings.AppSettings.Width;
            int height = Settings.AppSettings.Height;
            this.Width = width;
            this.Height = height;
            if (splitContainer1.SplitterDistance != Settings.AppSettings.SplitterDistance) {
                if (splitContainer1.Height > Settings.AppSettings.SplitterDistance) {
                    splitContainer1.SplitterDistance = Settings.AppSettings.SplitterDistance;
                }
            }
            if (upSplitContainer.SplitterDistance != Settings.AppSettings.UpSplitterDistance) {
                // The upper splitter's stored distance is compared with splitContainer1's width
                // before it is reapplied.
                if (splitContainer1.Width > Settings.AppSettings.UpSplitterDistance) {
                    upSplitContainer.SplitterDistance = Settings.AppSettings.UpSplitterDistance;
                }
            } 
            ResumeLayout();
        }

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing) {
            // Designer components are disposed only when disposing is true, but the game is
            // disposed on every call, before the base class.
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            if (game != null) {
                game.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
