/*
 * Menu and toolbar handlers of the main window turn user commands into calls on the shared game
 * object, the file-name manager kifFilenameMng, the Settings store and the docked tool windows.
 * Many handlers first call KifuPlayStop so that kifu playback is halted before the notation is
 * touched, and the export handlers call BoardEditSave or BoardEditEnd before the notation is read.
 * Handlers that open a modal dialog call AutoUpdateTimerStop first, and several call
 * AutoUpdateTimerStartStop after the dialog closes. Kifu saves go through SaveKifuFile, which
 * records the file name and encoding it wrote so that a later plain save can reuse them. Clipboard
 * exports ignore clipboard exceptions, while file, engine and browser errors are shown in a
 * message box.
 */
using Microsoft.Win32;
using ShogiLib;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Management;
using System.Media;
using System.Text;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace ShogiGUI
{
		public partial class Form1 : Form
		{
				// 棋譜を保存する
				private void kifuSave_Click(object sender, EventArgs e)
				{
						// Playback is halted before anything else, so the position being saved is
						// not the one an auto-play is stepping through.
						KifuPlayStop();

						// StoraComment is called only when IsFormReady reports the comment window
						// usable, and it runs before either save path below.
						if (IsFormReady(commentForm)) commentForm.StoraComment();

						// 名前を付けて保存

						if (kifFilenameMng.FileName.Length != 0)
						{
								// A known file name means a silent overwrite, with no dialog,
								// using the encoding recorded when that file was last saved or
								// loaded.
								SaveKifuFile(kifFilenameMng.FileName, kifFilenameMng.Encoding);
						}
						else
						{
								// The suggested name comes from game.GetFileName only when at
								// least one player name is set; with both names empty the dialog
								// starts blank.
								if (game.Notation.BlackName == string.Empty && game.Notation.WhiteName == string.Empty)
								{
										kifuSaveDialog.FileName = string.Empty;
								}
								else
								{
										kifuSaveDialog.FileName = game.GetFileName();
								}

								// The dialog reopens in the folder and with the filter that were
								// chosen at the last successful dialog save.
								kifuSaveDialog.InitialDirectory = Settings.AppSettings.KifuInitialDirectory;
								kifuSaveDialog.FilterIndex = Settings.AppSettings.KifuSaveFilterIndex;
								// 保存ダイアログを表示すると、評価値グラフの描画に失敗するので
								// タイマーを一時停止する。
								AutoUpdateTimerStop();
								// On Cancel nothing is written and the stored folder and filter
								// stay unchanged.
								if (kifuSaveDialog.ShowDialog() == DialogResult.OK)
								{
										// No encoding is passed here, so SaveKifuFile picks UTF-8
										// or code page 932 from the chosen extension.
										SaveKifuFile(kifuSaveDialog.FileName);
										// These settings are updated even when writing failed,
										// because SaveKifuFile catches and reports its own
										// exceptions and returns normally.
										Settings.AppSettings.KifuInitialDirectory = Path.GetDirectoryName(kifuSaveDialog.FileName);
										Settings.AppSettings.KifuSaveFilterIndex = kifuSaveDialog.FilterIndex;

										// kifFilenameMng.FileName changes only when the write
										// succeeded, so after a failed save the title still shows
										// the previous name.
										UpdateTitle(kifFilenameMng.FileName, kifFilenameMng.WebUrl);
								}
								// Runs on both OK and Cancel, pairing with the AutoUpdateTimerStop
								// before the dialog.
								AutoUpdateTimerStartStop();
						}
				}

				// 指定された名前、文字コードで棋譜を保存する
				private void SaveKifuFile(string filename, Encoding enc = null)
				{
						// Board edits are committed into the notation and the Edit flag is cleared
						// before the notation is serialized.
						BoardEditSave();
						Edit = false;

						// A non-null enc, as passed by the overwrite path in kifuSave_Click, takes
						// precedence over the extension rule.
						Encoding e = enc;
						if (e == null)
						{
								// 拡張子が u で終わる場合は UTF-8、それ以外は Shift_JIS
								var ext = Path.GetExtension(filename).ToLower();
								// Only the last character of the lower-cased extension is checked:
								// "a.kifu" gives ".kifu", which ends in 'u', so UTF-8; "a.KIF"
								// gives ".kif", so code page 932 (Shift_JIS). A name with no
								// extension gives an empty string, which the length test guards,
								// and it also falls through to 932.
								if (ext.Length > 0 && ext[ext.Length - 1] == 'u')
								{
										e = Encoding.UTF8;
								}
								else
								{
										e = Encoding.GetEncoding(932);
								}
						}

						try
						{
								// The name and encoding are stored in kifFilenameMng only after
								// Save returns, so if the write throws, the previously recorded
								// name and encoding are kept.
								var k = new Kifu(false);
								k.Save(game.Notation, filename, e);
								kifFilenameMng.FileName = filename;
								kifFilenameMng.Encoding = e;
						}
						catch (Exception ex)
						{
								// Any exception from writing is shown to the user and swallowed,
								// so callers cannot tell success from failure.
								MyMessageBox.Show(this, ex.Message, Properties.Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
				}

				// 投了
				private void resignToolStripButton_Click(object sender, EventArgs e)
				{
						// Playback is stopped even when the resign request is then ignored.
						KifuPlayStop();
						// Resigning is accepted only when the side to move is a human player;
						// otherwise the button has no further effect.
						if (game.CurrentPlayerIsHuman())
						{
								game.Resign();
						}
				}

				// 一時停止
				private void stopToolStripButton_Click(object sender, EventArgs e)
				{
						KifuPlayStop();
						// Unlike the resign button, this stops the game whoever is to move.
						game.Stop();
				}

				// 一手指しボタンを押した
				private void rapidButton_Click(object sender, EventArgs e)
				{
						// ユーザが押したとき
						KifuPlayStop();

						// The request is passed to game.Rapid only when the side to move is not a
						// human player.
						if (!game.CurrentPlayerIsHuman())
						{
								game.Rapid();
						}
				}

				// 待った ただし検討中・詰み探索中は指し手を一つ戻す
				private void mattaButton_Click(object sender, EventArgs e)
				{
						KifuPlayStop();
						// In PLAY mode the takeback is done through game.Matta, and only when a
						// human is to move; in every other mode the button steps back one move
						// through KifuTakeBack.
						if (game.GameMode == GameMode.PLAY)
						{
								if (game.CurrentPlayerIsHuman())
								{
										game.Matta();
										// OTHER is raised so that the windows listening for
										// notation changes refresh after the takeback.
										this.NotifyNotationChanged(this, NotationEventId.OTHER);
								}
						}
						else
						{
								KifuTakeBack();
						}
				}

				// 評価値ボタン
				private void hintToolStripButton_Click(object sender, EventArgs e)
				{
						KifuPlayStop();

						// The button works as a toggle: while a hint search is running, pressing
						// it stops the search and returns without starting a new one.
						if (game.IsHintThinking)
						{
								// 停止処理
								game.HintStop();
								return;
						}

						// 開始処理
						if (Settings.EngineList.Count == 0)
						{
								// Starting requires at least one registered engine; with an empty
								// EngineList only an information message is shown.
								MyMessageBox.Show(this, Properties.Resources.MessageNoEngine_Text, Properties.Resources.Message_Text,
								MessageBoxButtons.OK, MessageBoxIcon.Information);
								return;
						}

						try
						{
								// The engine number comes from HintSettings; the thinking window
								// is brought forward only if HintStart did not throw.
								game.HintStart(Settings.HintSettings.EngineNo, HintMode.Hint);

								ActivateThinkInfoForm();
						}
						catch (GameException ex)
						{
								// A GameException from starting the engine is reported here and
								// the thinking window is not activated.
								MyMessageBox.Show(this, ex.Message, Properties.Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
				}

				// 詰探索ボタン
				private void mateToolStripButton_Click(object sender, EventArgs e)
				{
						KifuPlayStop();

						// IsHintThinking is checked without regard to mode, so pressing this
						// button while an evaluation search runs stops that search instead of
						// starting a mate search.
						if (game.IsHintThinking)
						{
								// 停止処理
								game.HintStop();
								return;
						}

						// 開始処理
						if (Settings.EngineList.Count == 0)
						{
								MyMessageBox.Show(this, Properties.Resources.MessageNoEngine_Text, Properties.Resources.Message_Text,
								MessageBoxButtons.OK, MessageBoxIcon.Information);
								return;
						}

						try
						{
								// Same start path as the evaluation button, but with the engine
								// from CheckmateSettings and HintMode.Mate.
								game.HintStart(Settings.CheckmateSettings.EngineNo, HintMode.Mate);

								ActivateThinkInfoForm();
						}
						catch (GameException ex)
						{
								MyMessageBox.Show(this, ex.Message, Properties.Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
				}

				/// <summary>
				/// Stops a running hint or mate search; unlike the two buttons above, it never
				/// starts one.
				/// </summary>
				private void cancelStripButton_Click(object sender, EventArgs e)
				{
						KifuPlayStop();

						if (game.IsHintThinking)
						{
								game.HintStop();
						}
				}

				private void bookButton_Click(object sender, EventArgs e)
				{
						// The first press with no book loaded tries loadDefaultBook; a load error
						// is shown but does not end the handler.
						if (game.Book == null)
						{
								try
								{
										loadDefaultBook();
								}
								catch (Exception ex)
								{
										MyMessageBox.Show(this, ex.Message, Properties.Resources.Error_Text,
										MessageBoxButtons.OK, MessageBoxIcon.Error);
								}
						}

						// The arrow toggle happens only when a book is present after the load
						// attempt, so a failed load leaves bookArrowDisp unchanged; a successful
						// first load also turns the arrows on in the same click.
						if (game.Book != null)
						{
								// 定跡矢印表示の有無を切り替える
								bookArrowDisp = !bookArrowDisp;

								// 定跡矢印を描く関係で、定跡更新
								updateBookInfoToolStrip();
						}
				}

				private void FileMenuItem_DropDownOpening(object sender, EventArgs e)
				{
						KifuPlayStop();
						// Menu item states are refreshed just before the File menu is shown.
						UpdateControls();
				}

				private void newMenuItem_Click(object sender, EventArgs e)
				{
						// The file name manager is initialized before the board edit is ended and
						// before the auto-save below reads its AutoSaveFilename and Encoding.
						kifFilenameMng.Initialize();

						BoardEditEnd();

						// 棋譜を保存中なら保存する
						if (IsAutoSave())
						{
								// When IsAutoSave reports true, the current game is written to the
								// auto-save file before the notation is reset below.
								game.AutoSave(kifFilenameMng.AutoSaveFilename, kifFilenameMng.Encoding);
						}

						// 平手の初期局面にする
						game.Notation.Init();

						// INIT tells listeners the notation was reset, as opposed to the OTHER
						// event used for smaller changes.
						this.NotifyNotationChanged(this, NotationEventId.INIT);
				}

				/// <summary>
				/// Unlike kifuSave_Click, this always shows the dialog; the suggested name is the
				/// current file name, else game.GetFileName when a player name exists, else blank.
				/// </summary>
				private void saveAsMenuItem_Click(object sender, EventArgs e)
				{
						if (kifFilenameMng.FileName != string.Empty)
						{
								kifuSaveDialog.FileName = kifFilenameMng.FileName;
						}
						else if (game.Notation.BlackName == string.Empty && game.Notation.WhiteName == string.Empty)
						{
								kifuSaveDialog.FileName = string.Empty;
						}
						else
						{
								kifuSaveDialog.FileName = game.GetFileName();
						}

						kifuSaveDialog.InitialDirectory = Settings.AppSettings.KifuInitialDirectory;
						kifuSaveDialog.FilterIndex = Settings.AppSettings.KifuSaveFilterIndex;
						// 保存ダイアログを表示すると、評価値グラフの描画に失敗するので
						// タイマーを一時停止する。
						AutoUpdateTimerStop();
						if (kifuSaveDialog.ShowDialog() == DialogResult.OK)
						{
								// No encoding is passed, so a file first opened in one encoding is
								// rewritten in the encoding implied by the extension picked in the
								// dialog.
								SaveKifuFile(kifuSaveDialog.FileName);
								Settings.AppSettings.KifuInitialDirectory = Path.GetDirectoryName(kifuSaveDialog.FileName);
								Settings.AppSettings.KifuSaveFilterIndex = kifuSaveDialog.FilterIndex;

								UpdateTitle(kifFilenameMng.FileName, kifFilenameMng.WebUrl);
						}
						AutoUpdateTimerStartStop();
				}

				private void boardImageSaveMenuItem_Click(object sender, EventArgs e)
				{
						// The default name is built by Game.GetImageFileName from the notation and
						// the ImageFilename setting.
						imageSaveFileDialog.FileName = Game.GetImageFileName(game.Notation, Settings.AppSettings.ImageFilename);
						imageSaveFileDialog.FilterIndex = Settings.AppSettings.ImageFilterIndex;
						imageSaveFileDialog.InitialDirectory = Settings.AppSettings.ImageInitialDirectory;
						// 保存ダイアログを表示すると、評価値グラフの描画に失敗するので
						// タイマーを一時停止する。
						AutoUpdateTimerStop();
						if (imageSaveFileDialog.ShowDialog() == DialogResult.OK)
						{
								try
								{
										// The bitmap is the size of the board control, so
										// DrawToBitmap renders the whole control at its current
										// on-screen size; the bitmap is disposed when the using
										// block ends.
										using (Bitmap bmp = new Bitmap(shogiBan1.Width, shogiBan1.Height))
										{
												shogiBan1.DrawToBitmap(bmp, new Rectangle(0, 0, shogiBan1.Width, shogiBan1.Height));
												// Filter index 2 writes PNG; any other index writes
												// JPEG, whatever extension the typed name has.
												if (imageSaveFileDialog.FilterIndex == 2)
												{
														bmp.Save(imageSaveFileDialog.FileName, ImageFormat.Png);
												}
												else
												{
														bmp.Save(imageSaveFileDialog.FileName, ImageFormat.Jpeg);
												}
										}
										// The filter and folder are remembered only after a
										// successful write, because these lines are inside the try
										// and follow the save.
										Settings.AppSettings.ImageFilterIndex = imageSaveFileDialog.FilterIndex;
										Settings.AppSettings.ImageInitialDirectory = Path.GetDirectoryName(imageSaveFileDialog.FileName);
								}
								catch (Exception ex)
								{
										// Errors from drawing or writing the image are shown and
										// the dialog settings are left unchanged.
										MyMessageBox.Show(this, ex.Message, Properties.Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
								}
						}
						AutoUpdateTimerStartStop();
				}

				/// <summary>
				/// The graph image is saved through the same dialog and settings as the board
				/// image, so each remembers the filter and folder last used by the other.
				/// </summary>
				private void graphImageSaveMenuItem_Click(object sender, EventArgs e)
				{
						// 保存ダイアログを表示すると、評価値グラフの描画に失敗するので
						// タイマーを一時停止する。
						imageSaveFileDialog.FileName = string.Empty;
						// Unlike the board image, no default name is suggested.
						imageSaveFileDialog.FilterIndex = Settings.AppSettings.ImageFilterIndex;
						imageSaveFileDialog.InitialDirectory = Settings.AppSettings.ImageInitialDirectory;
						AutoUpdateTimerStop();
						if (imageSaveFileDialog.ShowDialog() == DialogResult.OK)
						{
								try
								{
										using (Bitmap bmp = new Bitmap(evalGraph1.Width, evalGraph1.Height))
										{
												evalGraph1.DrawToBitmap(bmp, new Rectangle(0, 0, evalGraph1.Width, evalGraph1.Height));
												// The same rule as the board image applies: index 2
												// writes PNG, otherwise JPEG.
												if (imageSaveFileDialog.FilterIndex == 2)
												{
														bmp.Save(imageSaveFileDialog.FileName, ImageFormat.Png);
												}
												else
												{
														bmp.Save(imageSaveFileDialog.FileName, ImageFormat.Jpeg);
												}
										}
										Settings.AppSettings.ImageFilterIndex = imageSaveFileDialog.FilterIndex;
										Settings.AppSettings.ImageInitialDirectory = Path.GetDirectoryName(imageSaveFileDialog.FileName);
								}
								catch (Exception ex)
								{
										MyMessageBox.Show(this, ex.Message, Properties.Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
								}
						}
						AutoUpdateTimerStartStop();
				}

				private void ExitMenuItem_Click(object sender, EventArgs e)
				{
						KifuPlayStop();
						// Playback is stopped before the window is closed.
						this.Close();
				}

				private void EditMenuItem_DropDownOpening(object sender, EventArgs e)
				{
						KifuPlayStop();
						UpdateControls();

						// Undo and redo are enabled only when the notation may change and the undo
						// manager holds at least one step in that direction.
						undoMenuItem.Enabled = game.CanNotationChange && undoManager.UndoCount > 0;
						redoMenuItem.Enabled = game.CanNotationChange && undoManager.RedoCount > 0;
						// Search follows the same CanNotationChange rule, without an undo-count
						// condition.
						searchStripMenuItem.Enabled = game.CanNotationChange;
				}

				private void undoMenuItem_Click(object sender, EventArgs e)
				{
						KifuPlayStop();
						KifuUndo();
				}

				private void redoMenuItem_Click(object sender, EventArgs e)
				{
						KifuPlayStop();
						KifuRedo();
				}

				// 一手戻す
				private void takeBackToolStripMenuItem_Click(object sender, EventArgs e)
				{
						KifuPlayStop();
						KifuTakeBack();
				}

				// パス
				private void passMenuItem_Click(object sender, EventArgs e)
				{
						KifuPlayStop();
						KifuPass();
				}

				// コピー
				private void copyMenuItem_Click(object sender, EventArgs e)
				{
						KifuPlayStop();
						KifuCopy();
				}

				private void ki2CopyToolMenuItem_Click(object sender, EventArgs e)
				{
						KifuPlayStop();

						// The board edit is saved first so the KI2 text reflects the board being
						// edited.
						BoardEditSave();
						var ki2 = new Ki2();
						string s = ki2.ToString(game.Notation);

						try
						{
								// Passing true keeps the text on the clipboard after the
								// application exits; clipboard failures are silently ignored.
								Clipboard.SetDataObject(s, true);
						}
						catch { }
				}

				private void sfenToolStripMenuItem_Click(object sender, EventArgs e)
				{
						KifuPlayStop();

						BoardEditSave();
						// NotationToString serializes the whole notation, unlike
						// sfenMenuItem_Click, which copies only the current position.
						string s = Sfen.NotationToString(game.Notation);

						try
						{
								Clipboard.SetDataObject(s, true);
						}
						catch { }
				}

				private void universalToolStripMenuItem_Click(object sender, EventArgs e)
				{
						KifuPlayStop();

						BoardEditSave();
						var s = new EnglishNotation();
						// The English notation output follows the RankStyle display setting.
						string str = s.ToString(game.Notation, Settings.AppSettings.RankStyle);

						try
						{
								Clipboard.SetDataObject(str, true);
						}
						catch { }
				}

				private void pasteMenuItem_Click(object sender, EventArgs e)
				{
						KifuPlayStop();
						KifuPaste();
				}

				private void banCopyMenuItem_Click(object sender, EventArgs e)
				{
						// The same bitmap copy is reused by boardImageCopy, which this item simply
						// calls.
						boardImageCopy();
				}

				private void boardImageCopy()
				{
						using (Bitmap bmp = new Bitmap(shogiBan1.Width, shogiBan1.Height))
						{
								shogiBan1.DrawToBitmap(bmp, new Rectangle(0, 0, shogiBan1.Width, shogiBan1.Height));
								try
								{
										// A separate Bitmap is handed to the clipboard, while the
										// one drawn into is disposed when the using block ends.
										Clipboard.SetImage(new Bitmap(bmp));
								}
								catch { }
						}
				}

				private void graphCopyMenuItem_Click(object sender, EventArgs e)
				{
						using (Bitmap bmp = new Bitmap(evalGraph1.Width, evalGraph1.Height))
						{
								// Same as boardImageCopy but for the evaluation graph control;
								// clipboard errors are ignored.
								evalGraph1.DrawToBitmap(bmp, new Rectangle(0, 0, evalGraph1.Width, evalGraph1.Height));
								try
								{
										Clipboard.SetImage(new Bitmap(bmp));
								}
								catch { }
						}
				}

				private void normalMenuItem_Click(object sender, EventArgs e)
				{
						try
						{
								// The string built from the notation and the WebTitle and WebName
								// settings is copied as plain text.
								Clipboard.SetDataObject(
										Sfen.FSenReaderWEB(game.Notation, Settings.AppSettings.WebTitle, Settings.AppSettings.WebName),
										true);
						}
						catch { }
				}

				private void imgsrcMenuItem_Click(object sender, EventArgs e)
				{
						string wrk = Sfen.FSenReaderWEB(game.Notation, Settings.AppSettings.WebTitle, Settings.AppSettings.WebName);

						// The same string is wrapped as the src of an HTML img element; quotes
						// inside it are not escaped.
						var wrkImgsrcStr = string.Format("<img src=\"{0}\">", wrk);

						try
						{
								Clipboard.SetDataObject(wrkImgsrcStr, true);
						}
						catch { }
				}


				private void webBoardMenuItem_Click(object sender, EventArgs e)
				{
						string wrk = Sfen.FSenReaderWEB(game.Notation, Settings.AppSettings.WebTitle, Settings.AppSettings.WebName);
						try
						{
								// The string is passed to NativeWin.Open, and any exception it
								// throws is shown to the user.
								NativeWin.Open(wrk);
						}
						catch (Exception ex)
						{
								MyMessageBox.Show(this, ex.Message, Properties.Resources.Error_Text,
								MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
				}

				private void sfenMenuItem_Click(object sender, EventArgs e)
				{
						BoardEditSave();
						// Only the current position is written, with a move number one past
						// MoveCurrent.Number: at the start, Number 0 gives move number 1.
						string sfen = Sfen.PositionToString(game.Notation.Position, game.Notation.MoveCurrent.Number + 1);
						try
						{
								// The "sfen " prefix is prepended to the copied text.
								Clipboard.SetDataObject("sfen " + sfen, true);
						}
						catch { }
				}

				private void bodMenuItem_Click(object sender, EventArgs e)
				{
						BoardEditSave();

						ShogiLib.BoardTextStreamReader cls;

						// The BOD writer follows MoveStyle: Traditional uses Ki2, every other
						// style uses Kifu; both are used through their shared
						// BoardTextStreamReader base type.
						if (Settings.AppSettings.MoveStyle == MoveStyle.Traditional)
						{
								cls = new Ki2();
						}
						else
						{
								cls = new Kifu(false);
						}

						string s = cls.ToBodString(game.Notation);

						try
						{
								Clipboard.SetDataObject(s, true);
						}
						catch { }
				}

				private void positionPediaMenuItem_Click(object sender, EventArgs e)
				{
						string s = "http://kyokumen.jp/positions/";
						// Move number 0 is passed here, and spaces are replaced with %20 because
						// SFEN separates board, side to move, hands and move number with spaces.
						s += Sfen.PositionToString(game.Notation.Position, 0).Replace(" ", "%20");
						try
						{
								NativeWin.Open(s);
						}
						catch (Exception ex)
						{
								// Failures to open the address are shown rather than ignored.
								MyMessageBox.Show(this, ex.Message, Properties.Resources.Error_Text,
								MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
				}

				private void ViewMenuItem_DropDownOpening(object sender, EventArgs e)
				{
						KifuPlayStop();

						// Check marks are recomputed every time the View menu opens, from the
						// reverse flag and from each docked window's visibility.
						boardReverseMenuItem.Checked = reverse;
						thinkWindowToolStripMenuItem.Checked = IsDockContentShow(thinkingInfoForm);
						commentToolStripMenuItem.Checked = IsDockContentShow(commentForm);
						treeDiagramMenuitem.Checked = IsDockContentShow(treeDiagramForm);

						// The analysis list item is enabled only when at least one analysis result
						// exists.
						if (game.AnalyzeInfoList.Count == 0)
						{
								analyzeListMenuItem.Enabled = false;
						}
						else
						{
								analyzeListMenuItem.Enabled = true;
						}

						analyzeListMenuItem.Checked = IsDockContentShow(analyzeListForm);
						jointBoardMenuItem.Checked = JointBoardForm.IsFormReady();
						analyzeMenuItem.Checked = IsDockContentShow(analyzeCommentForm);
						assistMenuItem.Checked = IsDockContentShow(kibitzerForm);
				}

				private void boardReverseMenuItem_Click(object sender, EventArgs e)
				{
						// The new setting is the negation of the current reverse field, not of the
						// stored setting, and is then applied through UpdateReverse.
						Settings.AppSettings.Reverse = !reverse;
						UpdateReverse(Settings.AppSettings.Reverse);
				}

				private void thinkToolStripMenuItem_Click(object sender, EventArgs e)
				{
						ActivateThinkInfoForm();
				}

				private void commentToolStripMenuItem_Click(object sender, EventArgs e)
				{
						if (IsFormReady(commentForm))
						{
								// An existing usable window is reused; if it lies outside the work
								// area it is re-docked as a document so it can be seen again.
								commentForm.Activate();

								if (!IsWorkareaInside(commentForm))
								{
										commentForm.DockState = DockState.Document;
								}
						}
						else
						{
								// Otherwise a new window is created, wired to the notation and
								// shortcut events, enabled according to CanNotationChange, and
								// shown in dockPanel1.
								commentForm = new CommentForm();
								commentForm.Notation = game.Notation;
								commentForm.NotationChanged += Form1_NotaitonChanged;
								commentForm.ProcessShortCut += Form1_ProcessShotCut;
								commentForm.Enabled = CanNotationChange();
								commentForm.Show(dockPanel1);
						}
				}

				private void treeDiagramMenuitem_Click(object sender, EventArgs e)
				{
						if (IsFormReady(treeDiagramForm))
						{
								treeDiagramForm.Activate();

								if (!IsWorkareaInside(treeDiagramForm))
								{
										treeDiagramForm.DockState = DockState.Document;
								}
						}
						else
						{
								// The tree window receives the whole game rather than just the
								// notation, and unlike the comment window it is not wired to the
								// shortcut event.
								treeDiagramForm = new TreeDiagramForm();
								treeDiagramForm.Game = game;
								treeDiagramForm.NotationChanged += Form1_NotaitonChanged;
								treeDiagramForm.Enabled = CanNotationChange();
								treeDiagramForm.Show(dockPanel1);
						}
				}

				// 検討結果表示ボタン
				private void analyzeListMenuItem_Click(object sender, EventArgs e)
				{
						ActivateAnalyzeListForm();
				}

				// 合同局面図を開いたり閉じたりする
				private void jointBoardMenuItem_Click(object sender, EventArgs e)
				{
						// The current position is passed with an empty string as the second
						// argument.
						JointBoardForm.Show(game.Notation.Position, string.Empty);
				}

				private void analyzeMenuItem_Click(object sender, EventArgs e)
				{
						if (IsFormReady(analyzeCommentForm))
						{
								analyzeCommentForm.Activate();

								if (!IsWorkareaInside(analyzeCommentForm))
								{
										analyzeCommentForm.DockState = DockState.Document;
								}
						}
						else
						{
								// The new analysis comment window also reports book changes, which
								// go to Form1_BookChangedEvent.
								analyzeCommentForm = new AnalyzeCommentForm();
								analyzeCommentForm.Game = game;
								analyzeCommentForm.NotationChanged += Form1_NotaitonChanged;
								analyzeCommentForm.BookChanged += Form1_BookChangedEvent;
								analyzeCommentForm.Enabled = CanNotationChange();
								analyzeCommentForm.Show(dockPanel1);
						}
				}

				// 対局メニューを開くとき
				private void GameMenuItem_DropDownOpening(object sender, EventArgs e)
				{
						KifuPlayStop();
						// Menu item states are refreshed just before the Game menu is shown.
						UpdateControls();
				}

				// 新規対局
				private async void newGameMenuItem_Click(object sender, EventArgs e)
				{
						// Any running game, playback and board edit are ended before the start
						// dialog opens.
						KifuPlayStop();
						game.Stop();
						BoardEditEnd();

						using (var form = new GameStartForm())
						{
								form.BlackName = game.Notation.BlackName;
								form.WhiteName = game.Notation.WhiteName;

								AutoUpdateTimerStop();
								// OK starts a game; Yes only raises a notation change, with no
								// game started; any other result does nothing.
								DialogResult result = form.ShowDialog(this);

								if (result == DialogResult.OK)
								{
										// 棋譜を保存中なら保存する
										if (IsAutoSave())
										{
												game.AutoSave(kifFilenameMng.AutoSaveFilename, kifFilenameMng.Encoding);
										}

										try
										{
												GameStartParam param = form.GetGameStartParam();

												// 初期局面からの開始または連続対局のときは棋譜名とアンドゥ履歴を初期化する
												if (param.GameStartPosition == GameStartPosition.STARTPOS || Settings.GameSettings.RepeatPlay)
												{
														kifFilenameMng.Initialize();
														undoManager.Reset();
												}

												// 開始処理
												await game.GameStart(param);

												// The board is shown reversed when Black is not a
												// human player but White is; otherwise the stored
												// Reverse setting applies.
												if (!game.IsHumanPlayer(PlayerColor.Black) && game.IsHumanPlayer(PlayerColor.White))
												{
														UpdateReverse(true);
												}
												else
												{
														UpdateReverse(Settings.AppSettings.Reverse);
												}

												UpdateTitle(kifFilenameMng.FileName, kifFilenameMng.WebUrl);
												// NotationDataChanged is called only when the
												// repeat-play state holds a notation.
												if (game.RepeatPlay.Notation != null)
												{
														NotationDataChanged();
												}
												UpdateControls();

												CountDownStart();

												DispRepeatPlayInfo();
										}
										catch (GameException ex)
										{
												// ここには来ないけど
												MyMessageBox.Show(this, ex.Message, Properties.Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
										}
								}
								else if (result == DialogResult.Yes)
								{
										NotifyNotationChanged(this, NotationEventId.OTHER);
								}
						}
				}

				// 検討ボタンを押したとき
				private async void considerMenuItemButton_Click(object sender, EventArgs e)
				{
						KifuPlayStop();

						// The engine check comes before game.Stop, so with no engine registered
						// nothing running is interrupted.
						if (Settings.EngineList.Count == 0)
						{
								MyMessageBox.Show(this, Properties.Resources.MessageNoEngine_Text, Properties.Resources.Message_Text,
								MessageBoxButtons.OK, MessageBoxIcon.Information);
								return;
						}

						game.Stop();
						BoardEditEnd();

						AutoUpdateTimerStop();
						using (var f = new ConsiderStartForm())
						{
								if (f.ShowDialog(this) == DialogResult.OK)
								{
										try
										{
												// 開始処理
												await game.ConsiderStart(Settings.ConsiderSettings.EngineNo);

												ActivateConsiderForm();
												UpdateControls();
										}
										catch (GameException ex)
										{
												// ここには来ないけど
												MyMessageBox.Show(this, ex.Message, Properties.Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
										}
								}
						}

						// Reached on both OK and Cancel, after any awaited start has finished.
						AutoUpdateTimerStartStop();
				}

				// 自動検討ボタンを押したとき
				private async void analyzerStartMenuItem_Click(object sender, EventArgs e)
				{
						// With no engine registered the handler returns before stopping the game
						// or the timer.
						if (Settings.EngineList.Count == 0)
						{
								MyMessageBox.Show(this, Properties.Resources.MessageNoEngine_Text, Properties.Resources.Message_Text,
								MessageBoxButtons.OK, MessageBoxIcon.Information);
								return;
						}

						game.Stop();

						AutoUpdateTimerStop();

						using (AnalyzerStartForm f = new AnalyzerStartForm())
						{
								if (f.ShowDialog(this) == DialogResult.OK)
								{
										try
										{
												// 連続自動検討
												if (Settings.AnalyzerSettings.Continous == true)
												{
														// The flag stays set for the whole continuous run
														// and is cleared in the finally block on every exit
														// path, including exceptions.
														continuousAnalyzeFlag = true;
														undoManager.Reset();
														kifFilenameMng.Initialize();

														ActivateAnalyzeListForm();

														bool isCancel = false;
														// ContinuousAnalyze walks the configured folder,
														// optionally including subfolders; each loaded file
														// is reported through analyze_LoadFileEvent.
														using (var ca = new ContinuousAnalyze())
														{
																ca.LoadFileEvent += analyze_LoadFileEvent;
																await ca.Start(game, Settings.AnalyzerSettings.FolderName, Settings.AnalyzerSettings.SubFolder);
																isCancel = ca.IsCancel;
														}
														// The completion message is shown only when the run
														// was not cancelled.
														if (!isCancel)
														{
																MyMessageBox.Show(this, "完了しました", "通知", MessageBoxButtons.OK, MessageBoxIcon.Information);
														}
												}
												else
												{
														// Single-game analysis on the current notation,
														// using the engine from AnalyzerSettings.
														await game.AnalyzerStart(Settings.AnalyzerSettings.EngineNo, false);

														ActivateAnalyzeListForm();
														UpdateControls();
												}
										}
										catch (GameException ex)
										{
												// ここには来ないけど
												MyMessageBox.Show(this, ex.Message, Properties.Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
										}
										catch (Exception ex)
										{
												// Exceptions other than GameException, for example
												// from reading the folder, are caught here and shown
												// as well.
												MyMessageBox.Show(this, ex.Message, Properties.Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
										}
										finally
										{
												continuousAnalyzeFlag = false;
										}
								}
						}
				}

				private void analyze_LoadFileEvent(object sender, LoadFileEventArgs e)
				{
						// The title and the file name manager follow each file loaded by the
						// continuous analysis, so the window shows which file is being analyzed.
						UpdateTitle(e.Filename, kifFilenameMng.WebUrl);
						kifFilenameMng.SetFileName(e.Filename, e.Encoding);
				}

				private void toolsMenuItem_DropDownOpened(object sender, EventArgs e)
				{
						KifuPlayStop();

						// The engine, analysis and game setup items are enabled only when nothing
						// is running: the notation may change, no analysis, hint search or busy
						// work is active, and GameMode is NONE.
						if (game.CanNotationChange == false || game.IsAnalyzing || game.IsHintThinking || game.IsBusy || game.GameMode != GameMode.NONE)
						{
								enginSettingMenuItem.Enabled = false;
								analyzeSettingMenuItem.Enabled = false;
								gameSetupMenuItem.Enabled = false;
						}
						else
						{
								enginSettingMenuItem.Enabled = true;
								analyzeSettingMenuItem.Enabled = true;
								gameSetupMenuItem.Enabled = true;
						}

						// Hint and mate setup depend only on IsBusy, so they stay available during
						// a game or analysis.
						if (game.IsBusy)
						{
								hintSetupMenuItem.Enabled = false;
								checkmateToolStripMenuItem.Enabled = false;
						}
						else
						{
								hintSetupMenuItem.Enabled = true;
								checkmateToolStripMenuItem.Enabled = true;
						}
				}

				private void enginSettingMenuItem_Click(object sender, EventArgs e)
				{
						// Any running game is stopped before the engine list is edited.
						game.Stop();
						AutoUpdateTimerStop();
						using (var f = new EngineListForm())
						{
								f.ShowDialog(this);
						}
				}

				private void gameSetupMenuItem_Click(object sender, EventArgs e)
				{
						game.Stop();
						AutoUpdateTimerStop();
						using (var f = new GameStartForm())
						{
								f.BlackName = game.Notation.BlackName;
								f.WhiteName = game.Notation.WhiteName;
								// OnlySetup opens the start dialog for settings only; Yes copies
								// the edited player names back into the notation and raises a
								// notation change.
								f.OnlySetup = true;
								if (f.ShowDialog(this) == DialogResult.Yes)
								{
										game.Notation.BlackName = f.BlackName;
										game.Notation.WhiteName = f.WhiteName;
										this.NotifyNotationChanged(this, NotationEventId.OTHER);
								}
						}
				}

				private void analyzeSettingMenuItem_Click(object sender, EventArgs e)
				{
						game.Stop();
						AutoUpdateTimerStop();

						// With no engine registered, the engine list is opened after the message
						// so one can be added.
						if (Settings.EngineList.Count == 0)
						{
								MyMessageBox.Show(this, Properties.Resources.MessageNoEngine_Text, Properties.Resources.Message_Text,
								MessageBoxButtons.OK, MessageBoxIcon.Information);

								using (var f = new EngineListForm())
								{
										f.ShowDialog(this);
								}
						}

						// The consider settings are shown only if at least one engine exists after
						// that step.
						if (Settings.EngineList.Count > 0)
						{
								using (var f = new ConsiderStartForm())
								{
										f.OnlySetup = true;
										f.ShowDialog(this);
								}
						}

						AutoUpdateTimerStartStop();
				}

				// 評価値設定
				private void hintSetupMenuItem_Click(object sender, EventArgs e)
				{
						// HintEnd is used here instead of game.Stop, ending any hint search before
						// its settings are edited.
						game.HintEnd();
						AutoUpdateTimerStop();

						if (Settings.EngineList.Count == 0)
						{
								MyMessageBox.Show(this, Properties.Resources.MessageNoEngine_Text, Properties.Resources.Message_Text,
								MessageBoxButtons.OK, MessageBoxIcon.Information);

								using (var f = new EngineListForm())
								{
										f.ShowDialog(this);
								}
						}

						if (Settings.EngineList.Count > 0)
						{
								using (HintSetupForm f = new HintSetupForm())
								{
										f.ShowDialog(this);
								}
						}
				}

				private void checkmateToolStripMenuItem_Click(object sender, EventArgs e)
				{
						game.HintEnd();
						AutoUpdateTimerStop();

						// Same no-engine handling as the hint settings: the engine list is offered
						// first.
						if (Settings.EngineList.Count == 0)
						{
								MyMessageBox.Show(this, Properties.Resources.MessageNoEngine_Text, Properties.Resources.Message_Text,
								MessageBoxButtons.OK, MessageBoxIcon.Information);

								using (var f = new EngineListForm())
								{
										f.ShowDialog(this);
								}
						}

						if (Settings.EngineList.Count > 0)
						{
								// The mate-search settings dialog opens only when an engine is
								// registered.
								using (var f = new CheckMateSetupForm())
								{
										f.ShowDialog(this);
								}
						}
				}
		}
}
