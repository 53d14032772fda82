/*
 * Coordinates the main shogi window. It reacts to game engine events, board moves and keyboard
 * shortcuts, steps through the notation on a timer, delays handing over the turn, and keeps every
 * opening book view in step with the current position. It also restores and saves the window
 * layout and user settings. Most paths change game.Notation and then call NotifyNotationChanged
 * and UpdateControls so the views follow. The state shared across handlers includes game,
 * undoManager, the kifuPlay and delayThinkFlag flags, countDown, and loaded, which is set last in
 * Form1_Load.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using ShogiLib;
using WeifenLuo.WinFormsUI.Docking;

namespace ShogiGUI
{
	public partial class Form1 : Form
	{
		#region --- Private methods ---

		#region Board edit

		/// <summary>
		/// Set Game mode to edit mode
		/// </summary>
		private void BoardEditEnd()
		{
			// Acts only in EDIT mode and returns the board to NORMAL. The undo history is cleared,
			// and the hash key and handicap are recomputed from the edited position before the
			// INIT notification, so views and the restarted analysis see the final position.
			if (shogiBan1.ShogiBanMode == ShogiBanMode.EDIT) {
				boardEditMenuItem.BackColor = SystemColors.Control;

				undoManager.Reset();
				shogiBan1.ShogiBanMode = ShogiBanMode.NORMAL;
				game.Notation.InitHashKey();
				game.Notation.DecisionHandicap();
				NotifyNotationChanged(this, ShogiLib.NotationEventId.INIT);

				game.AnalyzeRestart();

				UpdateControls();
			}
		}

		/// <summary>
		/// Finalizes the position the same way BoardEditEnd does (hash key and handicap) but leaves
		/// the board in edit mode.
		/// </summary>
		private void BoardEditSave()
		{
			if (shogiBan1.ShogiBanMode == ShogiBanMode.EDIT) {
				game.Notation.InitHashKey();
				game.Notation.DecisionHandicap();
			}
		}

		/// <summary>
		/// Called from LoadKifuFile's finally block, so the edit state is reinitialized after a
		/// load even when the load threw.
		/// </summary>
		private void BoardEditLoad()
		{
			if (shogiBan1.ShogiBanMode == ShogiBanMode.EDIT) {
				game.Notation.InitEdit();
			}
		}
		#endregion

		#region Kifu play
		private void KifuPlayStart()
		{
			// The interval comes from the PlayInterval setting. kifuPlay and the control panel's
			// Play indicator are set here and cleared together by KifuPlayStop.
			kifuPlayTimer.Interval = Settings.AppSettings.PlayInterval;
			kifuPlayTimer.Enabled = true;
			controlPanel1.Play = true;
			kifuPlay = true;
		}

		private void KifuPlayStop()
		{
			// Many handlers call this whether or not replay is running; when it is not, it only
			// resets the flags again.
			kifuPlayTimer.Stop();
			controlPanel1.Play = false;
			kifuPlay = false;
		}

		private void KifuPlayNext()
		{
			// Next(1) returns false at the end of the notation, so replay stops itself after the
			// last move.
			if (game.Notation.Next(1)) {
				NotifyNotationChanged(this, ShogiLib.NotationEventId.NEXT);
			}
			else {
				KifuPlayStop();
			}
		}
		#endregion

		#region Delay think
		private void delayThinkStart()
		{
			// The turn is not handed over here; delayThinkEvent does that once delayTimer is no
			// longer enabled and the flag is still set.
			delayTimer.Enabled = true;
			delayThinkFlag = true;
		}

		private void delayThinkEvent()
		{
			// Hands over the turn only when a delay is pending, the board is not animating
			// (IsPlaying) and the timer has finished. The flag is cleared before TakeTurn, so
			// later calls do not hand over the same turn twice.
			if (delayThinkFlag && !shogiBan1.IsPlaying && !delayTimer.Enabled) {
				if (Settings.AppSettings.KomaOto) {
					// Plays the piece sound unless the game is in PLAY mode with both sides
					// engines and DisableSound set. The Moved event and considerMakeMove use the
					// same rule.
					if (game.GameMode != GameMode.PLAY || !game.IsBothEnginePlayer() || !Settings.GameSettings.DisableSound) Sound.PlaySe(SeNo.KOMA);
				}

				delayThinkFlag = false;
				game.TakeTurn();
			}
		}

		private void delayThinkStop()
		{
			// Cancels a pending handover; the GameOver handler calls it so no turn is taken after
			// the game ends.
			delayThinkFlag = false;
			delayTimer.Enabled = false;
		}
		#endregion

		private void considerMakeMove(int num = 0)
		{
			// Plays the first move of candidate line num from the analyzer onto the board. With
			// num = 0 at least one item must exist.
			if (game.ThinkInfoAnalyzer.Items.Count > num) {
				ThinkInfo item = game.ThinkInfoAnalyzer;

				MoveNode move = game.Notation.FindMoveNode(item.MoveNode);
				// If the analyzed node is a result node, its parent is used, so the analysis still
				// matches the position before the result.
				if (move != null && move.MoveType.IsResult()) {
					move = move.Parent;
				}

				// Applies the candidate only while the board still shows the analyzed position;
				// after navigating elsewhere nothing happens. undoManager.Keep runs before AddMove
				// so the added move can be undone.
				if (game.Notation.MoveCurrent.Equals(move)) {
					undoManager.Keep(game.Notation);

					// Looks the item up with num + 1 first; if that yields null, it falls back to
					// Items[num] by list position.
					ThinkInfoItem ti = game.ThinkInfoAnalyzer.GetThinkInfoItem(num + 1);
					if (ti == null && game.ThinkInfoAnalyzer.Items.Count > num) {
						ti = game.ThinkInfoAnalyzer.Items[num];
					}

					// Only the first move of the line's MoveDataList is added; an empty list adds
					// nothing.
					if (ti != null && ti.MoveDataList.Count > 0) {
						game.Notation.AddMove(ti.MoveDataList[0]);

						if (Settings.AppSettings.KomaOto) {
							if (game.GameMode != GameMode.PLAY || !game.IsBothEnginePlayer() || !Settings.GameSettings.DisableSound) Sound.PlaySe(SeNo.KOMA);
						}
						NotifyNotationChanged(this, ShogiLib.NotationEventId.MAKE_MOVE);
					}
				}
			}
		}

		private void loadDefaultBook()
		{
			// With a configured default book, the SBook at its path is loaded and its name is
			// shown. Otherwise gpsfish/data/joseki.dat under the executable's folder is loaded,
			// and the label shows the no-settings text in parentheses.
			BookInfo info = BookInfo.Get(Settings.BookList, Settings.AppSettings.DefaultBook);
			try {
				if (info != null) {
					game.Book = SBook.Load(info.Path);
					bookLabel.Text = info.Name;
				}
				else {
					game.Book = GPSBook.Load(Path.GetDirectoryName(Application.ExecutablePath) + Path.DirectorySeparatorChar + "gpsfish" + Path.DirectorySeparatorChar + "data" + Path.DirectorySeparatorChar + "joseki.dat");
					bookLabel.Text = "(" + Properties.Resources.NoSettings_Text + ")";
				}
			}
			catch (Exception ex) {
				// On failure the book is cleared and the exception is passed on. The finally block
				// still records BookInfo, sets bookFileName (empty when no book is configured) and
				// refreshes the views, so they show the null book.
				game.Book = null;
				throw ex;
			}
			finally {
				game.BookInfo = info;
				bookFileName = info != null ? info.Path : string.Empty;
				updateBook();
			}
		}

		private void updateBook()
		{
			// Pushes game.Book to every book view. It then computes the book state for the current
			// position once and hands the same object to all views; with no book, only
			// bookControl1's state is cleared.
			bookControl1.Book = game.Book;
			bookControl1.BookInfo = game.BookInfo;
			if (IsFormReady(bookCommentForm)) {
				bookCommentForm.Book = game.Book;
			}
			if (IsFormReady(bookEvalForm)) {
				bookEvalForm.Book = game.Book;
			}

			if (game.Book != null) {
				var widget = game.Book.GetBookState(game.Notation.Position);
				game.BookState = widget;

				bookControl1.Position = game.Notation.Position;
				bookControl1.BookState = widget;
				if (IsFormReady(bookCommentForm)) {
					bookCommentForm.BookState = widget;
				}
				if (IsFormReady(bookEvalForm)) {
					bookEvalForm.BookState = widget;
				}
			}
			else {
				bookControl1.BookState = null;
			}

			if (IsFormReady(bookDiagramForm)) {
				// The diagram form is always told Load here, unlike updateBookState, which
				// forwards the caller's event id.
				bookDiagramForm.UpdateBook(BookEventId.Load);
			}

			updateBookInfoToolStrip();
		}

		private void updateBookState(object sender, BookEventId id)
		{
			// Same state refresh as updateBook but without reassigning the book itself.
			if (game.Book != null) {
				var widget = game.Book.GetBookState(game.Notation.Position);
				game.BookState = widget;

				bookControl1.Position = game.Notation.Position;
				bookControl1.BookState = widget;
				if (IsFormReady(bookCommentForm)) {
					bookCommentForm.BookState = widget;
				}
				if (IsFormReady(bookEvalForm)) {
					bookEvalForm.BookState = widget;
				}
			}
			else {
				bookControl1.BookState = null;
			}

			// The diagram form is skipped when it raised the change, so its own event is not
			// echoed back to it.
			if (sender != bookDiagramForm) {
				if (IsFormReady(bookDiagramForm)) {
					bookDiagramForm.UpdateBook(id);
				}
			}

			updateBookInfoToolStrip();
		}
		#endregion

		#region --- Events ---

		#region Game events

		// Event handler for Game
		private void Form1_GameEvent(object sender, GameEventArgs e)
		{
			switch (e.EventId) {
				case GameEventId.Moved:
					if (Settings.AppSettings.KomaOto) {
						if (game.GameMode != GameMode.PLAY || !game.IsBothEnginePlayer() || !Settings.GameSettings.DisableSound) {
							// When MoveDelay is set the sound is skipped here; delayThinkEvent
							// plays the piece sound when the delayed turn is handed over.
							if (!e.MoveDelay) Sound.PlaySe(SeNo.KOMA);
						}
					}

					NotifyNotationChanged(sender, ShogiLib.NotationEventId.MAKE_MOVE);

					if (IsFormReady(thinkingInfoForm)) {
						thinkingInfoForm.UpdateInfo();
					}

					if (IsDockContentShow(considerForm)) {
						considerForm.UpdateInfo();
					}
					
					break;

				case GameEventId.GameOver:
					// Notifies and refreshes first, then stops the countdown and any pending
					// delayed turn.
					NotifyNotationChanged(sender, ShogiLib.NotationEventId.MAKE_MOVE);
					UpdateControls();

					CountDownStop();
					delayThinkStop();
					// The result dialog is shown only when the last move is not Stop and no repeat
					// play is running, so repeated games continue without a modal dialog.
					if (game.Notation.MoveCurrent.MoveType != MoveType.Stop && !game.RepeatPlay.IsPlaying) {
						using (PlayResultForm resultForm = new PlayResultForm()) {
							resultForm.Notation = game.Notation;
							resultForm.Result = game.Notation.MoveCurrent.MoveType;
							resultForm.ShowDialog(this);
						}
					}
					break;

				case GameEventId.BlackInformationReceived:
				case GameEventId.WhiteInformationReceived:
					if (IsFormReady(thinkingInfoForm)) {
						thinkingInfoForm.UpdateInfo();
					}
					if (IsDockContentShow(considerForm)) {
						considerForm.UpdateInfo();
					}
					// Engine information can move the hint arrows, so the board's HintInfo is
					// refreshed along with the info windows.
					shogiBan1.HintInfo = game.HintInfo;
					break;

				case GameEventId.HintInfoChange:
					shogiBan1.HintInfo = game.HintInfo;
					shogiBan1.AnalyzeArrowInfo = game.AnalyzeArrowInfo;
					break;

				case GameEventId.StateChanged:
					UpdateControls();
					break;

				case GameEventId.NotationChanged:
					NotifyNotationChanged(sender, ShogiLib.NotationEventId.OTHER);
					break;

				case GameEventId.CheckMate: {
					if (IsFormReady(thinkingInfoForm)) {
						thinkingInfoForm.UpdateInfo();
					}
					UpdateControls();

					using (CheckMateResultForm form = new CheckMateResultForm()) {
						// With no mate info, the dialog gets the NONE result and 0 moves.
						if (game.ThinkInfoMate != null) {
							form.CheckMateResult = game.ThinkInfoMate.CheckMate;
							form.CheckMateNum = game.ThinkInfoMate.CheckMateNum;
						}
						else {
							form.CheckMateResult = ThinkInfoCheckMate.NONE;
							form.CheckMateNum = 0;
						}

						form.ShowDialog(this);
					}

					// Sent after the dialog closes, as a COMMENT notification.
					NotifyNotationChanged(sender, ShogiLib.NotationEventId.COMMENT);
				}
				break;

				case GameEventId.AnalyzeUpdateInfo:
					if (IsFormReady(analyzeListForm)) {
						analyzeListForm.UpdateInfo();
					}
					break;

				case GameEventId.AnalyzeEnd:
					// During continuous analysis, neither the analyze list refresh nor the summary
					// dialog happens here. The per-side counts are copied from AnalyzeInfoList.
					if (!continuousAnalyzeFlag) {
						if (IsFormReady(analyzeListForm)) {
							analyzeListForm.UpdateInfo();
						}

						using (AnalyzeResultForm analyzeForm = new AnalyzeResultForm()) {
							analyzeForm.Info = game.AnalyzeInfoList;
							analyzeForm.BlackMoveMatches = game.AnalyzeInfoList.BlackMoveInfo.Matches;
							analyzeForm.BlackMoveCount = game.AnalyzeInfoList.BlackMoveInfo.Count;
							analyzeForm.WhiteMoveMatches = game.AnalyzeInfoList.WhiteMoveInfo.Matches;
							analyzeForm.WhiteMoveCount = game.AnalyzeInfoList.WhiteMoveInfo.Count;

							analyzeForm.ShowDialog(this);
						}
					}
					break;

				case GameEventId.RepeatNext:
					RepeatNext();
					break;

				case GameEventId.RepeatEnd:
					// Display, notation and title are refreshed before the modal summary of wins,
					// losses and draws is shown.
					DispRepeatPlayInfo();
					NotationDataChanged();
					UpdateTitle(kifFilenameMng.FileName, kifFilenameMng.WebUrl);
					using (RepeatPlayResultForm form = new RepeatPlayResultForm()) {
						form.BlackWin = game.RepeatPlay.BlackWin;
						form.WhiteWin = game.RepeatPlay.WhiteWin;
						form.Draw = game.RepeatPlay.Draw;
						form.RepeatPlay = game.RepeatPlay;
						form.ShowDialog(this);
					}
					break;

				case GameEventId.Delay:
					// Starts the delayed handover instead of taking the turn immediately.
					delayThinkStart();
					break;

				case GameEventId.TakeTurn:
					UpdateControls();
					// Every turn change refreshes the controls and restarts the countdown.
					CountDownStart();
					break;

				case GameEventId.Stop:
					break;
			}
		}
		#endregion

		public bool IsActiveInfoWindow()
		{
			// Returns true only when the dock panel's active content has an active control that
			// currently holds keyboard focus.
			DockContent content = (DockContent)dockPanel1.ActiveContent;
			if (content != null && content.ActiveControl != null && content.ActiveControl.Focused) {
				return true;
			}
			else {
				return false;
			}
		}
		#endregion

		#region Form events and methods
		private void Form1_Load(object sender, EventArgs e)
		{
			// Splitters are set before the window is resized and set again later, because a
			// distance can be clamped while the container is still small.
			splitContainer1.SplitterDistance = Settings.AppSettings.SplitterDistance;
			upSplitContainer.SplitterDistance = Settings.AppSettings.UpSplitterDistance;

			// restore main form space
			Top = Settings.AppSettings.Y;
			Left = Settings.AppSettings.X;
			Width = Settings.AppSettings.Width;
			Height = Settings.AppSettings.Height;

			// The form counts as visible when its saved rectangle overlaps a screen, meaning
			// center distances on both axes are below the sums of half sizes. Example: form
			// X=1900, width 800 (center 2300) against a 1920-wide screen at 0 (center 960) gives
			// diff 1340 < 400 + 960 = 1360, so it overlaps. With no overlap, the form moves to the
			// primary screen's top-left and keeps its size.
			bool match = false;
			int mainFormCenterX = Settings.AppSettings.X + Settings.AppSettings.Width / 2;
			int mainFormCenterY = Settings.AppSettings.Y + Settings.AppSettings.Height / 2;
			foreach (var screen in Screen.AllScreens) {
				int screenCenterX = screen.Bounds.X + screen.Bounds.Width / 2;
				int screenCenterY = screen.Bounds.Y + screen.Bounds.Height / 2;
				int diffx = Math.Abs(screenCenterX - mainFormCenterX);
				int diffy = Math.Abs(screenCenterY - mainFormCenterY);
				int borderx = Settings.AppSettings.Width / 2 + screen.Bounds.Width / 2;
				int bordery = Settings.AppSettings.Height / 2 + screen.Bounds.Height / 2;

				if (diffx < borderx && diffy < bordery) {
					match = true;
					break;
				}
			}

			if (!match) {
				Top = Screen.PrimaryScreen.Bounds.Y;
				Left = Screen.PrimaryScreen.Bounds.X;
			}

			if (Settings.AppSettings.Maximized) {
				WindowState = FormWindowState.Maximized;
			}

			// Reapplies a splitter distance only if it was changed and fits the current container;
			// the upper splitter is checked against splitContainer1's width.
			if (splitContainer1.SplitterDistance != Settings.AppSettings.SplitterDistance) {
				if (splitContainer1.Height > Settings.AppSettings.SplitterDistance) {
					splitContainer1.SplitterDistance = Settings.AppSettings.SplitterDistance;
				}
			}
			if (upSplitContainer.SplitterDistance != Settings.AppSettings.UpSplitterDistance) {
				if (splitContainer1.Width > Settings.AppSettings.UpSplitterDistance) {
					upSplitContainer.SplitterDistance = Settings.AppSettings.UpSplitterDistance;
				}
			}

			// restore dock window
			string path = Settings.GetSettingsFolder() + Path.DirectorySeparatorChar + "dockpanel.xml";
			// With a saved dockpanel.xml the dock layout is rebuilt from it; otherwise only the
			// think info window is opened.
			if (File.Exists(path)) {
				dockPanel1.LoadFromXml(path, GetDockContentFromPersistString);
			}
			else {
				ActivateThinkInfoForm();
			}

			// User settings
			notationListView1.BeginUpdate();
			// These settings are applied between BeginUpdate and EndUpdate so the list redraws
			// once.
			notationListView1.DispTime = Settings.AppSettings.DispTime;
			notationListView1.DispEval = Settings.AppSettings.DispEval;
			notationListView1.DispState = Settings.AppSettings.DispState;
			notationListView1.DispEvalMove = Settings.AppSettings.DispEvalMove;
			notationListView1.DispComment = Settings.AppSettings.DispComment;
			notationListView1.DispBranch = Settings.AppSettings.DispBranch;
			notationListView1.ColumnHeaderMoveWidth = Settings.AppSettings.NotationListViewMoveWidth;
			notationListView1.ColumnHeaderTimeWidth = Settings.AppSettings.NotationListViewTimeWidth;
			notationListView1.ColumnHeaderEvalWidth = Settings.AppSettings.NotationListViewEvalWidth;
			notationListView1.ColumnHeaderStateWidth = Settings.AppSettings.NotationListViewStateWidth;
			notationListView1.ColumnHeaderEvalMoveWidth = Settings.AppSettings.NotationListViewEvalMoveWidth;
			notationListView1.ColumnHeaderCommentWidth = Settings.AppSettings.NotationListViewCommentWidth;
			notationListView1.MoveStyle = Settings.AppSettings.MoveStyle;
			shogiBan1.MoveStyle = Settings.AppSettings.MoveStyle;
			bookControl1.MoveStyle = Settings.AppSettings.MoveStyle;
			notationListView1.RankStyle = Settings.AppSettings.RankStyle;
			shogiBan1.RankStyle = Settings.AppSettings.RankStyle;
			bookControl1.RankStyle = Settings.AppSettings.RankStyle;
			notationListView1.EndUpdate();

			bookControl1.SetBookListViewColumn(Settings.AppSettings.BookStateColumnWidth);
			bookControl1.SetEvalListViewColumn(Settings.AppSettings.BookEvalColumnWidth);
			bookControl1.DispEvalListView = Settings.AppSettings.BookDispEvalListView;
			bookControl1.HighLight = Settings.AppSettings.BookHighLight;
			bookControl1.Sort = Settings.AppSettings.BookSort;

			evalGraph1.GraphLinear = Settings.AppSettings.GraphLiner;
			evalGraph1.SetDisplayEngineEval(EvalType.Engine0, Settings.AppSettings.Engine0GraphDisplay);
			evalGraph1.SetDisplayEngineEval(EvalType.Engine1, Settings.AppSettings.Engine1GraphDisplay);
			evalGraph1.SetDisplayEngineEval(EvalType.Engine2, Settings.AppSettings.Engine2GraphDisplay);

			autoUpdateCheckBox.Checked = Settings.AppSettings.AutoUpdate;

			try {
				// Each resource gets an empty string when its option is off. Each load has its own
				// empty catch, so one bad file leaves the default and the rest still load.
				ShogiBanResource.LoadPieceImage(Settings.AppSettings.UsePieceImage ? Settings.AppSettings.PieceImageFilename : string.Empty);
			}
			catch {
			}
			try {
				ShogiBanResource.LoadBoardImage(Settings.AppSettings.UseBoardImage ? Settings.AppSettings.BoardImageFilename : string.Empty);
			}
			catch {
			}
			try {
				ShogiBanResource.LoadStandImage(Settings.AppSettings.UseStandImage ? Settings.AppSettings.StandImageFilename : string.Empty);
			}
			catch {
			}
			try {
				ShogiBanResource.LoadBackgroundImage(Settings.AppSettings.UseBgImage ? Settings.AppSettings.BgImageFilename : string.Empty);
			}
			catch {
			}
			try {
				Sound.LoadPieceSe(Settings.AppSettings.UsePieceSe ? Settings.AppSettings.PieceSeFilename : string.Empty);
			}
			catch {
			}

			ShogiBanResource.LoadLastPieceBackColor();
			ShogiBanResource.BackgroundLayout = Settings.AppSettings.BgImageLyout;
			ShogiBanResource.RuleLineColor = Settings.AppSettings.GetRuleLineColor();
			ShogiBanResource.CoordColor = Settings.AppSettings.GeCoordColor();
			ShogiBanResource.CoordFontName = Settings.AppSettings.CoordFont;
			ShogiBanResource.CoordFontSize = Settings.AppSettings.CoordFontSize;

			shogiBan1.DragAndDrop = Settings.AppSettings.DragAndDrop;
			shogiBan1.HintDisp = Settings.AppSettings.HintArrowDisp;
			shogiBan1.AnalyzeArrowDisp = Settings.AppSettings.AnalyzeArrowDisp;
			shogiBan1.Animation = Settings.AppSettings.KomaAnimation;
			shogiBan1.AnimaSpeed = Settings.AppSettings.AnimaSpeed;
			shogiBan1.NextMoveDisp = Settings.AppSettings.NextMoveDisp;
			shogiBan1.UpdateResource();

			// 並べて表示のパネルを更新。
			JointBoardForm.UpdateResource();
			JointBoardForm.UpdateSettings();

			// Book load errors are ignored at startup; loadDefaultBook's finally has already
			// refreshed the book views.
			if (Settings.AppSettings.BookAutoLoad) {
				try {
					loadDefaultBook();
				}
				catch {
				}
			}

			UpdateControls();
			updateBookInfoToolStrip();


			// Update control
			UpdateReverse(Settings.AppSettings.Reverse);
			shogiBan1.EndUpdate();
			
			// Runs after all settings are applied, so a file from the command line is shown with
			// them.
			ParseCommandline();

			UpdateProcesserInfo();

			// Auto save start
			AutoSaveTimerStartStop();

			// Set last, so Form1_Resize and Form1_Move do not write back the intermediate sizes
			// and positions set above.
			loaded = true;
		}

		private void ParseCommandline()
		{
			// args[0] is the program path. "-n N" gives the move to show and any argument not
			// starting with "-" is the file (the last one wins); other dash options are ignored.
			// Example: "-n 30 a.kif" loads a.kif and jumps to move 30, while an unparsable N
			// leaves pos at 0 and the loader's position stands.
			string filename = null;
			int pos = 0;
			string[] args = Environment.GetCommandLineArgs();
			for (int i = 1; i < args.Length; i++) {
				string arg = args[i];
				if (arg == "-n") {
					// 表示する手目
					if (i + 1 < args.Length) {
						int.TryParse(args[i + 1], out pos);
						i++;
					}
				}
				else if (!arg.StartsWith("-")) {
					filename = arg;
				}
			}
			if (filename != null) {
				LoadKifuFile(filename, null);

				// 表示する手目。
				if (pos > 0) {
					game.Notation.ChangeCurrent(pos);
					NotifyNotationChanged(this, NotationEventId.CHANGE_POSITION);
				}
			}
		}

		private void Form1_FormClosing(object sender, FormClosingEventArgs e)
		{
			// If the book is unsaved, make user confirm once.
			if (game.Book != null && game.Book.Edited) {
				// Any answer but Yes cancels the close and returns before replay or the game is
				// stopped.
				if (MyMessageBox.Show(this, Properties.Resources.BookEdited_Text, Properties.Resources.Comform_Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) {
					e.Cancel = true;
					return;
				}
			}

			KifuPlayStop();
			game.Stop();

			// Shown engine windows are hidden before the form closes.
			if (IsDockContentShow(kibitzerForm)) {
				kibitzerForm.DockState = DockState.Hidden;
			}
			if (IsDockContentShow(considerForm)) {
				considerForm.DockState = DockState.Hidden;
			}
			if (IsDockContentShow(analyzeListForm)) {
				analyzeListForm.DockState = DockState.Hidden;
			}
		}

		private void Form1_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Position and size are stored only in the Normal state, so a maximized or minimized
			// window does not overwrite the restore bounds; Maximized is stored separately.
			autosaveTimer.Stop();

			// get closing screen position
			if (WindowState == FormWindowState.Normal) {
				Settings.AppSettings.Y = Top;
				Settings.AppSettings.X = Left;
				Settings.AppSettings.Width = Width;
				Settings.AppSettings.Height = Height;
			}
			if (WindowState == FormWindowState.Maximized) {
				Settings.AppSettings.Maximized = true;
			}
			else {
				Settings.AppSettings.Maximized = false;
			}

			Settings.AppSettings.SplitterDistance = splitContainer1.SplitterDistance;
			Settings.AppSettings.UpSplitterDistance = upSplitContainer.SplitterDistance;
			Settings.AppSettings.DispTime = notationListView1.DispTime;
			Settings.AppSettings.DispEval = notationListView1.DispEval;
			Settings.AppSettings.DispState = notationListView1.DispState;
			Settings.AppSettings.DispEvalMove = notationListView1.DispEvalMove;
			Settings.AppSettings.DispComment = notationListView1.DispComment;
			Settings.AppSettings.DispBranch = notationListView1.DispBranch;
			Settings.AppSettings.NotationListViewMoveWidth = notationListView1.ColumnHeaderMoveWidth;
			Settings.AppSettings.NotationListViewTimeWidth = notationListView1.ColumnHeaderTimeWidth;
			Settings.AppSettings.NotationListViewEvalWidth = notationListView1.ColumnHeaderEvalWidth;
			Settings.AppSettings.NotationListViewStateWidth = notationListView1.ColumnHeaderStateWidth;
			Settings.AppSettings.NotationListViewEvalMoveWidth = notationListView1.ColumnHeaderEvalMoveWidth;
			Settings.AppSettings.NotationListViewCommentWidth = notationListView1.ColumnHeaderCommentWidth;
			// Counterparts of the SetBookListViewColumn and SetEvalListViewColumn calls in
			// Form1_Load.
			bookControl1.GetBookListViewColumn(Settings.AppSettings.BookStateColumnWidth);
			bookControl1.GetEvalListViewColumn(Settings.AppSettings.BookEvalColumnWidth);
			Settings.AppSettings.BookDispEvalListView = bookControl1.DispEvalListView;
			Settings.AppSettings.BookHighLight = bookControl1.HighLight;
			Settings.AppSettings.BookSort = bookControl1.Sort;

			// store children window settings
			if (IsFormReady(thinkingInfoForm)) {
				thinkingInfoForm.StoreSettings();
			}
			if (IsFormReady(analyzeListForm)) {
				analyzeListForm.StoreSettings();
			}
			if (IsFormReady(analyzeCommentForm)) {
				analyzeCommentForm.StoreSettings();
			}
			if (IsFormReady(considerForm)) {
				considerForm.StoreSettings();
			}
			if (IsFormReady(kibitzerForm)) {
				kibitzerForm.StoreSettings();
			}
			if (IsFormReady(bookEvalForm)) {
				bookEvalForm.StoreSettings();
			}

			// The auto save is written before Settings.Save; errors while saving the dock layout
			// are ignored.
			if (IsAutoSave()) {
				game.AutoSave(kifFilenameMng.AutoSaveFilename, kifFilenameMng.Encoding);
			}

			// Save apps settings (window size, position, other settings)
			Settings.Save();
			try {
				dockPanel1.SaveAsXml(Settings.GetSettingsFolder() + Path.DirectorySeparatorChar + "dockpanel.xml");
			}
			catch {
			}
		}

		private void Form1_Resize(object sender, EventArgs e)
		{
			// get screen position
			if (loaded && WindowState == FormWindowState.Normal) {
				// Resize and Move both record geometry, but only after loading and in the Normal
				// state.
				Settings.AppSettings.Y = Top;
				Settings.AppSettings.X = Left;
				Settings.AppSettings.Width = Width;
				Settings.AppSettings.Height = Height;
			}
		}

		private void Form1_Move(object sender, EventArgs e)
		{
			// get screen position
			if (loaded && WindowState == FormWindowState.Normal) {
				Settings.AppSettings.Y = Top;
				Settings.AppSettings.X = Left;
				Settings.AppSettings.Width = Width;
				Settings.AppSettings.Height = Height;
			}
		}

		private void Form1_NotaitonChanged(object sender, NotationEventArgs e)
		{
			// Any notation change stops replay. KEEP only stores an undo snapshot and sends no
			// notification.
			KifuPlayStop();

			if (e.EventId == NotationEventId.KEEP) {
				undoManager.Keep(game.Notation);
			}
			else {
				NotifyNotationChanged(sender, e.EventId);
			}
		}

		private void Form1_BookChangedEvent(object sender, BookEventArgs e)
		{
			NotifyBookChanged(sender, e.EventId);
		}

		private bool Form1_ProcessShotCut(object sender, ShortCutEventArg e)
		{
			// Any real key stops replay. Ctrl+S and Ctrl+T return true even when their menu item
			// is disabled, so the key is treated as handled either way.
			if (e.KeyData != Keys.None) {
				KifuPlayStop();
			}

			// セーブ処理
			if (e.KeyData == (Keys.S | Keys.Control)) {
				if (saveMenuItem.Enabled) {
					kifuSave_Click(saveMenuItem, new EventArgs());
				}
				return true;
			}
			if (e.KeyData == (Keys.T | Keys.Control)) {
				if (boardReverseMenuItem.Enabled) {
					boardReverseMenuItem_Click(boardReverseMenuItem, new EventArgs());
				}
				return true;
			}
			return false;
		}

		private void shogiBan1_MakeMove(object sender, ShogiLib.MakeMoveEventArgs e)
		{
			// Outside PLAY mode an undo snapshot is taken first. A true result from
			// Continue(false) is announced as a notation change.
			if (game.GameMode != GameMode.PLAY) {
				undoManager.Keep(game.Notation);
				if (game.Notation.Continue(false)) {
					NotifyNotationChanged(sender, ShogiLib.NotationEventId.OTHER);
				}

				// With Control held or book editing on, the move is added to the book before
				// game.MakeMove, so Book.Add sees the position the move is played from.
				if (ModifierKeys == Keys.Control || bookEdit) {
					if (game.Book != null) {
						if (game.Book.Add(e.MoveData, game.Notation)) {
							NotifyBookChanged(this, BookEventId.Other);
						}
					}
				}
			}

			// Runs in every mode, including PLAY.
			game.MakeMove(e.MoveData, null, false);
		}

		private void remainTimer_Tick(object sender, EventArgs e)
		{
			int sec;
			bool timeUp = false;

			// Rounds the side to move's remaining time plus byoyomi up to whole seconds: 4001 ms
			// becomes 5. Time is up only when both HaveTime and HaveByoyomi are zero.
			update_remain_time();

			if (game.Turn == PlayerColor.Black) {
				sec = game.BlackRemainTime.Time + game.BlackRemainTime.Byoyomi;
				if (game.BlackRemainTime.HaveTime == 0 && game.BlackRemainTime.HaveByoyomi == 0) timeUp = true;
			}
			else {
				sec = game.WhiteRemainTime.Time + game.WhiteRemainTime.Byoyomi;
				if (game.WhiteRemainTime.HaveTime == 0 && game.WhiteRemainTime.HaveByoyomi == 0) timeUp = true;
			}
			sec = (sec + 999) / 1000;

			// Sounds only when the remaining seconds reach countDown. countDown then becomes sec -
			// 1, so each second sounds at most once. Example: countDown 5 and sec 5 play
			// COUTDOWN_1 and leave countDown at 4; at 2, COUTDOWN_2 plays.
			if (countDown >= sec && !timeUp) {

				// count down music
				if (countDown == 2) {
					if (Settings.GameSettings.CoundDownSound && (!game.IsBothEnginePlayer() || !Settings.GameSettings.DisableSound)) Sound.PlaySe(SeNo.COUTDOWN_2);
				}
				else if (countDown > 2 && countDown <= 5) {
					if (Settings.GameSettings.CoundDownSound && (!game.IsBothEnginePlayer() || !Settings.GameSettings.DisableSound)) Sound.PlaySe(SeNo.COUTDOWN_1);
				}
				else if (countDown == CountDownStartTime) {   // countDown time
					if (Settings.GameSettings.CoundDownSound) {
						if (!game.IsBothEnginePlayer() || !Settings.GameSettings.DisableSound) Sound.PlaySe(SeNo.COUNTDOWN_START);
					}
				}

				countDown = sec - 1;
			}

			// The timer is restarted on every tick, whether or not a sound played.
			TimerStart();
		}

		private void kifuOpen_Click(object sender, EventArgs e)
		{
			KifuPlayStop();
			kifuOpenDialog.FileName = string.Empty;
			kifuOpenDialog.FilterIndex = Settings.AppSettings.KifuFilterIndex;
			kifuOpenDialog.InitialDirectory = Settings.AppSettings.KifuInitialDirectory;
			AutoUpdateTimerStop();
			if (kifuOpenDialog.ShowDialog() == DialogResult.OK) {
				// Filter index 5 loads as UTF-8; every other filter uses code page 932.
				LoadKifuFile(kifuOpenDialog.FileName, kifuOpenDialog.FilterIndex == 5 ? Encoding.UTF8 : Encoding.GetEncoding(932));
				Settings.AppSettings.KifuFilterIndex = kifuOpenDialog.FilterIndex;
				Settings.AppSettings.KifuInitialDirectory = Path.GetDirectoryName(kifuOpenDialog.FileName);
			}
		}

		private void LoadKifuFile(string filename, Encoding enc = null)
		{
			// Anything starting with "http" goes to web import and is remembered as the import
			// URI; nothing below runs.
			if (filename.StartsWith("http")) {
				Settings.AppSettings.WebImportUri = filename;
				WebImport(filename);
				return;
			}

			// The file name is cleared first, so a failed load leaves none. It is set again only
			// for non-CSA files.
			kifFilenameMng.FileName = string.Empty;
			filename = Path.GetFullPath(filename);

			// An explicit encoding wins. Otherwise an extension ending in 'u' (such as ".kifu")
			// means UTF-8, and anything else is detected from the file.
			Encoding encode = enc;
			string extension = Path.GetExtension(filename).ToLower();
			if (encode == null) {
				// utfファイルの場合も、
				if (extension.Length > 0 && extension[extension.Length - 1] == 'u') {
					encode = Encoding.UTF8;
				}
				else {
					encode = StringUtils.GetEncording(filename);
				}
			}

			try {
				// CSA files are loaded without the chosen encoding.
				if (extension.ToLower() == ".csa") {
					Csa csa = new Csa();
					csa.Load(game.Notation, filename);
				}
				else {
					Kifu kifu = new Kifu(false);
					kifu.Load(game.Notation, filename, encode);
					kifFilenameMng.SetFileName(filename, encode);
				}
			}
			catch (Exception err) {
				MyMessageBox.Show(this, err.Message, Properties.Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally {
				// Runs whether or not loading succeeded: it resets undo and picks the start
				// position. Last jumps to the end; Break jumps there only when the result is Stop
				// or NONE.
				BoardEditLoad();

				undoManager.Reset();
				if (Settings.AppSettings.AfterPosition == LoadNotationAfterPosition.Last) {
					game.Notation.Last();
				}
				else if (Settings.AppSettings.AfterPosition == LoadNotationAfterPosition.Break) {
					if(game.Notation.Result == MoveType.Stop || game.Notation.Result == MoveType.NONE) {
						game.Notation.Last();
					}
				}

				NotifyNotationChanged(this, ShogiLib.NotationEventId.LOAD);
			}
		}

		#endregion
	}
}
