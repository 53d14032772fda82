/*
 * Core of the main form. The constructor creates the game, undo manager and file-name manager,
 * wires game and joint-board events, binds the notation to the views and applies the font
 * settings. Every notation change goes through NotifyNotationChanged, which fans it out to the
 * board, list, graph, open dock windows, game and book state, and sets the edit and autosave
 * flags. Whenever game.Notation is replaced, NotationDataChanged must run before
 * NotifyNotationChanged so every view holds the new object. Edits call undoManager.Keep before
 * changing the notation. UpdateControls derives every enable state from the game mode, busy state
 * and CanNotationChange.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ShogiGUI.Book;
using ShogiLib;
using WeifenLuo.WinFormsUI.Docking;

namespace ShogiGUI
{
	public partial class Form1 : Form
	{
		/// <summary>フォームの元のタイトル</summary>
		private string title;
		/// <summary>前回の通知のときの元に戻す履歴の数 (KEEP の後の OTHER を変更とみなす)</summary>
		private int keptCount;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Form1()
		{
			game = new Game();
			undoManager = new UndoManager();
			kifFilenameMng = new KifuFilenameMng();

			InitializeComponent();

			// Taken right after InitializeComponent and before UpdateTitle ever rewrites Text.
			// UpdateTitle rebuilds the caption from this base title each time.
			title = Text;
			// These fonts are captured before doChangeFont below can replace them.
			menuFont = menuStrip1.Font;
			toolStripFont = toolStrip1.Font;
			tabFont = tabControl1.Font;

			game.GameEvent += Form1_GameEvent;
			JointBoardForm.JointBoardEvent += jointboard_JointBoardEvent;
			// The joint-board event is reached through the type, not an instance. The handler is
			// removed on Disposed so it does not outlive the form.
			Disposed += (s, e) => JointBoardForm.JointBoardEvent -= jointboard_JointBoardEvent;
			MouseWheel += Form1_MouseWheel;

			// Form1_Load の EndUpdate まで盤の描画を止める
			shogiBan1.BeginUpdate();
			// Dock window fields are still null here, so only the board, list, graph and control
			// panel receive the notation.
			NotationDataChanged();

			foreach (FontNo no in new[] { FontNo.Menu, FontNo.MainForm, FontNo.Header, FontNo.Notation, FontNo.EvalGraph }) {
				// All five font groups are applied from their saved setting names.
				doChangeFont(no, getFontSettingName(no));
			}
		}

		/// <summary>
		/// 棋譜を保存してから変更したか (タイトルに印を付ける)
		/// </summary>
		private bool Edit
		{
			get { return edit; }
			set
			{
				edit = value;
				// The title is rebuilt on every assignment, even when the value is unchanged.
				UpdateTitle(kifFilenameMng.FileName, kifFilenameMng.WebUrl);
			}
		}

		#region Notify

		/// <summary>
		/// 棋譜の変更を盤・棋譜リスト・グラフ・ドッキングウィンドウ・対局・定跡・タイトルに知らせる
		/// </summary>
		private void NotifyNotationChanged(object sender, NotationEventId id)
		{
			shogiBan1.UpdateNotation(id);
			notationListView1.UpdateNotation(id);
			evalGraph1.UpdateNotation(id);
			if (IsFormReady(treeDiagramForm)) {
				treeDiagramForm.UpdateNotation(id);
			}
			if (IsFormReady(analyzeListForm)) {
				analyzeListForm.UpdateNotation(id);
			}
			if (IsFormReady(kibitzerForm)) {
				kibitzerForm.UpdateNotation(id);
			}
			// The comment form is skipped when it is the sender, so its own change is not pushed
			// back into it.
			if (sender != commentForm && IsFormReady(commentForm)) {
				commentForm.UpdateNotation(id);
			}
			if (IsFormReady(analyzeCommentForm)) {
				analyzeCommentForm.UpdateNotation(id);
			}

			// Game and book state are updated after all views have received the event.
			game.NotifyNotationChanged();
			updateBookState(sender, BookEventId.Other);

			topInfoControl1.BlackName = game.Notation.BlackName;
			topInfoControl1.WhiteName = game.Notation.WhiteName;
			topInfoControl1.Turn = game.Notation.Position.Turn;

			// LOAD and INIT start a clean document: times are cleared and both flags are reset.
			// NEXT, PREV and CHANGE_POSITION are moves only and leave the flags alone. Every other
			// id marks the notation as changed.
			switch (id) {
				case NotationEventId.LOAD:
				case NotationEventId.INIT:
					topInfoControl1.ClearTime();
					autosave = false;
					Edit = false;
					break;
				case NotationEventId.NEXT:
				case NotationEventId.PREV:
				case NotationEventId.CHANGE_POSITION:
					break;
				case NotationEventId.OTHER:
					// 子ウィンドウの OTHER は KEEP が先にあったときだけ変更 (なければ移動)
					if (sender != this && sender != game && keptCount == undoManager.UndoCount) {
						break;
					}
					goto default;
				default:
					autosave = true;
					// Edit is assigned only when it changes, which avoids rebuilding the title on
					// every edit.
					if (!edit) {
						Edit = true;
					}
					break;
			}
			// Recorded after every event, including LOAD and navigation, so the next OTHER only
			// sees Keep calls made since this point.
			keptCount = undoManager.UndoCount;

			// Refreshed here because Keep, Undo and Redo change the counts without UpdateControls
			// running.
			undoMenuItem.Enabled = CanNotationChange() && undoManager.UndoCount > 0;
			redoMenuItem.Enabled = CanNotationChange() && undoManager.RedoCount > 0;
		}

		/// <summary>
		/// 定跡の変更を知らせ、定跡を編集済みにする
		/// </summary>
		private void NotifyBookChanged(object sender, BookEventId id)
		{
			// Any event other than Load marks an open book as edited.
			if (game.Book != null && id != BookEventId.Load) {
				game.Book.Edited = true;
			}
			updateBookState(sender, id);
			bookControl1.UpdateBook(id);
			if (IsFormReady(bookEvalForm)) {
				bookEvalForm.UpdateBook(id);
			}
		}

		/// <summary>
		/// 棋譜オブジェクトが入れ替わった (連続対局、元に戻す) ので表示先に設定しなおす
		/// </summary>
		private void NotationDataChanged()
		{
			// Must run whenever game.Notation is swapped for another object; otherwise the views
			// keep drawing the old one. The tree diagram and analysis comment windows take the
			// whole game, and the kibitzer is told to refetch.
			shogiBan1.Notation = game.Notation;
			notationListView1.Notation = game.Notation;
			evalGraph1.Notation = game.Notation;
			controlPanel1.Notation = game.Notation;
			if (IsFormReady(treeDiagramForm)) {
				treeDiagramForm.Game = game;
			}
			if (IsFormReady(commentForm)) {
				commentForm.Notation = game.Notation;
			}
			if (IsFormReady(analyzeCommentForm)) {
				analyzeCommentForm.Game = game;
			}
			if (IsFormReady(kibitzerForm)) {
				kibitzerForm.NotationDataChanged();
			}
		}

		#endregion

		#region Controls

		/// <summary>対局中で思考情報を見せない設定か</summary>
		private bool HideThinkInfo => game.GameMode == GameMode.PLAY && !Settings.GameSettings.EnableThknkInfo;

		/// <summary>
		/// 状態に合わせてメニュー・ツールバー・盤・ウィンドウの有効無効を変える
		/// </summary>
		private void UpdateControls()
		{
			GameMode mode = game.GameMode;
			bool busy = game.IsBusy;
			bool play = mode == GameMode.PLAY;
			bool canChange = CanNotationChange();
			bool hideThink = HideThinkInfo;

			newMenuItem.Enabled = openMenuItem.Enabled = saveMenuItem.Enabled = saveAsMenuItem.Enabled = canChange;
			// Web import also requires the board to be in NORMAL mode, not editing.
			webImportMenuItem.Enabled = canChange && shogiBan1.ShogiBanMode == ShogiBanMode.NORMAL;
			takeBackToolStripMenuItem.Enabled = passMenuItem.Enabled = pasteMenuItem.Enabled = canChange;
			undoMenuItem.Enabled = canChange && undoManager.UndoCount > 0;
			redoMenuItem.Enabled = canChange && undoManager.RedoCount > 0;
			boardEditMenuItem.Enabled = canChange;
			boardReverseMenuItem.Enabled = !busy;

			newGameMenuItem.Enabled = newGameToolStripButton.Enabled = !busy;
			considerMenuItem.Enabled = considerToolStripButton.Enabled = !busy && !play;
			analyzerStartMenuItem.Enabled = analtzeToolStripButton.Enabled = !busy && !play;
			resignToolStripButton.Enabled = play && !busy && game.CurrentPlayerIsHuman();
			stopToolStripButton.Enabled = mode != GameMode.NONE || game.IsActiveAnalyzer;
			rapidButton.Enabled = play && !busy && !game.CurrentPlayerIsHuman();
			// During play, "matta" is allowed only on a human turn while not busy. Outside play it
			// follows canChange.
			mattaButton.Enabled = play ? !busy && game.CurrentPlayerIsHuman() : canChange;
			hintToolStripButton.Enabled = mateToolStripButton.Enabled = !busy && mode != GameMode.ANALYZER;
			cancelStripButton.Enabled = game.IsHintThinking;

			shogiBan1.Busy = busy;
			// Outside play, both sides may move on the board except in ANALYZER mode.
			shogiBan1.PlayerHumanBlack = play ? game.IsHumanPlayer(PlayerColor.Black) : mode != GameMode.ANALYZER;
			shogiBan1.PlayerHumanWhite = play ? game.IsHumanPlayer(PlayerColor.White) : mode != GameMode.ANALYZER;
			notationListView1.Edit = canChange;
			notationListView1.DisableDispThinkInfo = hideThink;
			bookControl1.Edit = canChange;
			controlPanel1.Enabled = canChange;
			evalGraph1.Enabled = canChange;

			if (IsFormReady(thinkingInfoForm)) {
				thinkingInfoForm.Display = !hideThink;
				thinkingInfoForm.UpdateSate();
			}
			if (IsFormReady(analyzeListForm)) {
				analyzeListForm.ReadOnly = !canChange;
			}
			if (IsFormReady(commentForm)) {
				commentForm.Enabled = canChange;
			}
			if (IsFormReady(treeDiagramForm)) {
				treeDiagramForm.Enabled = canChange;
			}
			if (IsFormReady(analyzeCommentForm)) {
				analyzeCommentForm.Enabled = canChange;
			}
		}

		/// <summary>
		/// 棋譜を動かしたり編集したりできるか
		/// </summary>
		private bool CanNotationChange()
		{
			return game.CanNotationChange;
		}

		private bool IsFormReady(Form form)
		{
			// A dock window closed by the user is disposed, but its field stays non-null. Every
			// use of a dock field is guarded by this check.
			return form != null && !form.IsDisposed;
		}

		private bool IsDockContentShow(DockContent content)
		{
			return IsFormReady(content) && content.DockState != DockState.Hidden && content.DockState != DockState.Unknown;
		}

		/// <summary>
		/// フローティングのウィンドウがどの画面の作業領域にもかかっていなければ false
		/// </summary>
		private bool IsWorkareaInside(DockContent content)
		{
			// Docked windows, and floating ones without a float window yet, count as inside.
			if (content.DockState != DockState.Float || content.FloatPane == null || content.FloatPane.FloatWindow == null) {
				return true;
			}
			Rectangle bounds = content.FloatPane.FloatWindow.Bounds;
			// A floating window whose bounds meet no screen's working area, such as one left on a
			// monitor that is no longer attached, returns false. The Activate methods then re-dock
			// it as a Document.
			return Screen.AllScreens.Any(screen => screen.WorkingArea.IntersectsWith(bounds));
		}

		/// <summary>
		/// ウィンドウのタイトルにファイル名か URL を出す
		/// </summary>
		private void UpdateTitle(string fileName, string webUrl)
		{
			// The path is stripped to its file name, with the URL as fallback. For example, file
			// "dir\game.kif", base title "X" and edit true give "game.kif - X *". With neither
			// name nor URL, only "X" and the mark remain.
			string name = !string.IsNullOrEmpty(fileName) ? Path.GetFileName(fileName) : webUrl ?? string.Empty;
			Text = (name.Length == 0 ? title : name + " - " + title) + (edit ? " *" : string.Empty);
		}

		private void UpdateReverse(bool reverse)
		{
			// The field and all three displays are kept in step here.
			this.reverse = reverse;
			shogiBan1.Reverse = reverse;
			topInfoControl1.Reverse = reverse;
			JointBoardForm.Reverse = reverse;
		}

		/// <summary>
		/// 定跡の表示 (ツールバーと盤の定跡矢印)
		/// </summary>
		private void updateBookInfoToolStrip()
		{
			// The label is cleared only when no book is open. The button is checked only when
			// arrows are on and a book exists. Null BookState hides the arrows.
			if (game.Book == null) {
				bookLabel.Text = string.Empty;
			}
			bookButton.Checked = bookArrowDisp && game.Book != null;
			shogiBan1.BookState = bookArrowDisp ? game.BookState : null;
		}

		/// <summary>
		/// 連続対局の成績をヘッダに出す
		/// </summary>
		private void DispRepeatPlayInfo()
		{
			RepeatPlay repeat = game.RepeatPlay;
			if (Settings.GameSettings.RepeatPlay && (repeat.IsPlaying || repeat.Count > 0)) {
				// The number counts the running game. For example, Count 2 while playing shows
				// "#3", and "#2" once play stops.
				topInfoControl1.Info = string.Format("#{0}  ▲{1} △{2} ={3}", repeat.Count + (repeat.IsPlaying ? 1 : 0), repeat.BlackWin, repeat.WhiteWin, repeat.Draw);
			}
			else {
				topInfoControl1.Info = string.Empty;
			}
		}

		#endregion

		#region Dock windows

		private void ActivateThinkInfoForm()
		{
			// An existing live window is reused, and re-docked if it floats off every screen.
			// Otherwise a new one is created and shown in dockPanel1.
			if (IsFormReady(thinkingInfoForm)) {
				thinkingInfoForm.Activate();
				if (!IsWorkareaInside(thinkingInfoForm)) {
					thinkingInfoForm.DockState = DockState.Document;
				}
			}
			else {
				thinkingInfoForm = newThinkingInfoForm();
				thinkingInfoForm.Show(dockPanel1);
			}
		}

		private void ActivateConsiderForm()
		{
			if (IsFormReady(considerForm)) {
				considerForm.Activate();
				if (!IsWorkareaInside(considerForm)) {
					considerForm.DockState = DockState.Document;
				}
			}
			else {
				considerForm = newConsiderForm();
				considerForm.Show(dockPanel1);
			}
		}

		private void ActivateAnalyzeListForm()
		{
			if (IsFormReady(analyzeListForm)) {
				analyzeListForm.Activate();
				if (!IsWorkareaInside(analyzeListForm)) {
					analyzeListForm.DockState = DockState.Document;
				}
			}
			else {
				analyzeListForm = newAnalyzeListForm();
				analyzeListForm.Show(dockPanel1);
			}
		}

		private ThinkingInfoForm newThinkingInfoForm()
		{
			var form = new ThinkingInfoForm();
			form.Game = game;
			form.Display = !HideThinkInfo;
			form.UpdateSate();
			form.NotationChanged += Form1_NotaitonChanged;
			form.BookChanged += Form1_BookChangedEvent;
			return form;
		}

		private ConsiderForm newConsiderForm()
		{
			var form = new ConsiderForm();
			form.Game = game;
			form.NotationChanged += Form1_NotaitonChanged;
			form.BookChanged += Form1_BookChangedEvent;
			// The index passed is e.MultiPv minus one, so MultiPv 1 gives 0.
			form.MakeMove += (s, e) => considerMakeMove(e.MultiPv - 1);
			return form;
		}

		private AnalyzeListForm newAnalyzeListForm()
		{
			var form = new AnalyzeListForm();
			form.Game = game;
			form.NotationChanged += Form1_NotaitonChanged;
			form.BookChanged += Form1_BookChangedEvent;
			form.ReadOnly = !CanNotationChange();
			return form;
		}

		/// <summary>
		/// 保存したレイアウトのウィンドウを作る (保存文字列は型名)
		/// </summary>
		private IDockContent GetDockContentFromPersistString(string persistString)
		{
			// Persist strings are full type names from typeof(T).ToString(). Each branch also
			// stores the new window in its field so the rest of the form can reach it. An unknown
			// string returns null.
			if (persistString == typeof(ThinkingInfoForm).ToString()) {
				return thinkingInfoForm = newThinkingInfoForm();
			}
			if (persistString == typeof(ConsiderForm).ToString()) {
				return considerForm = newConsiderForm();
			}
			if (persistString == typeof(AnalyzeListForm).ToString()) {
				return analyzeListForm = newAnalyzeListForm();
			}
			if (persistString == typeof(CommentForm).ToString()) {
				commentForm = new CommentForm();
				commentForm.Notation = game.Notation;
				commentForm.NotationChanged += Form1_NotaitonChanged;
				commentForm.ProcessShortCut += Form1_ProcessShotCut;
				commentForm.Enabled = CanNotationChange();
				return commentForm;
			}
			if (persistString == typeof(TreeDiagramForm).ToString()) {
				treeDiagramForm = new TreeDiagramForm();
				treeDiagramForm.Game = game;
				treeDiagramForm.NotationChanged += Form1_NotaitonChanged;
				treeDiagramForm.Enabled = CanNotationChange();
				return treeDiagramForm;
			}
			if (persistString == typeof(AnalyzeCommentForm).ToString()) {
				analyzeCommentForm = new AnalyzeCommentForm();
				analyzeCommentForm.Game = game;
				analyzeCommentForm.NotationChanged += Form1_NotaitonChanged;
				analyzeCommentForm.BookChanged += Form1_BookChangedEvent;
				analyzeCommentForm.Enabled = CanNotationChange();
				return analyzeCommentForm;
			}
			if (persistString == typeof(KibitzerForm).ToString()) {
				kibitzerForm = new KibitzerForm();
				kibitzerForm.NotationChanged += Form1_NotaitonChanged;
				kibitzerForm.BookChanged += Form1_BookChangedEvent;
				kibitzerForm.Game = game;
				kibitzerForm.EngineNo = Settings.KibitzerSettings.EngineNo;
				return kibitzerForm;
			}
			if (persistString == typeof(BookCommentForm).ToString()) {
				bookCommentForm = new BookCommentForm();
				bookCommentForm.Book = game.Book;
				bookCommentForm.BookState = game.BookState;
				bookCommentForm.BookChanged += Form1_BookChangedEvent;
				bookCommentForm.ProcessShortCut += Form1_ProcessShotCut;
				return bookCommentForm;
			}
			if (persistString == typeof(BookEvalForm).ToString()) {
				bookEvalForm = new BookEvalForm();
				bookEvalForm.Game = game;
				bookEvalForm.Book = game.Book;
				bookEvalForm.BookState = game.BookState;
				bookEvalForm.BookChanged += Form1_BookChangedEvent;
				return bookEvalForm;
			}
			if (persistString == typeof(BookDiagramForm).ToString()) {
				bookDiagramForm = new BookDiagramForm();
				bookDiagramForm.Game = game;
				bookDiagramForm.BookChanged += Form1_BookChangedEvent;
				bookDiagramForm.NotationChanged += Form1_NotaitonChanged;
				return bookDiagramForm;
			}
			return null;
		}

		#endregion

		#region Game

		/// <summary>
		/// 連続対局の次の対局を始める (先後交代の設定なら入れ替える)
		/// </summary>
		private async void RepeatNext()
		{
			GameStartParam param = game.StartParam;
			// SwapSetting is applied before the start when SwapPlayer is set.
			if (param.SwapPlayer) {
				param.SwapSetting();
			}
			try {
				await game.GameStart(param);

				// The views are rebound only when repeat play holds its own notation object.
				if (game.RepeatPlay.Notation != null) {
					NotationDataChanged();
				}
				UpdateTitle(kifFilenameMng.FileName, kifFilenameMng.WebUrl);
				UpdateControls();
				CountDownStart();
				DispRepeatPlayInfo();
			}
			catch (GameException ex) {
				// A GameException is shown as an error box, and the title, control and timer
				// updates are skipped.
				MyMessageBox.Show(this, ex.Message, Properties.Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// 手番の秒読みを始める
		/// </summary>
		private void CountDownStart()
		{
			// The countdown restarts at CountDownStartTime (10) on each call.
			countDown = CountDownStartTime;
			update_remain_time();
			TimerStart();
		}

		private void CountDownStop()
		{
			remainTimer.Stop();
			update_remain_time();
		}

		/// <summary>
		/// 表示の秒が変わるころに残り時間タイマを動かす (対局中だけ)
		/// </summary>
		private void TimerStart()
		{
			// The timer is stopped first, so calling this twice never stacks intervals. Outside
			// PLAY it stays stopped.
			remainTimer.Stop();
			if (game.GameMode != GameMode.PLAY) {
				return;
			}
			GameRemainTime time = game.Turn == PlayerColor.Black ? game.BlackRemainTime : game.WhiteRemainTime;
			// The interval runs to just past the next whole second of remaining time, treating the
			// sum as milliseconds. For example, 59350 gives ms 350 and an interval of 360. An
			// exact multiple gives 0, which becomes 1000 + 10 = 1010.
			int ms = (time.Time + time.Byoyomi) % 1000;
			remainTimer.Interval = (ms == 0 ? 1000 : ms) + 10;
			remainTimer.Start();
		}

		private void update_remain_time()
		{
			// Times are recomputed before they are displayed.
			game.UpdateTime();
			topInfoControl1.SetTime(PlayerColor.Black, game.BlackRemainTime.Time, game.BlackRemainTime.Byoyomi);
			topInfoControl1.SetTime(PlayerColor.White, game.WhiteRemainTime.Time, game.WhiteRemainTime.Byoyomi);
			topInfoControl1.Turn = game.Turn;
		}

		#endregion

		#region Kifu edit

		private void KifuUndo()
		{
			if (CanNotationChange() && undoManager.UndoCount > 0) {
				// Undo takes the current notation and returns the one to show. It is rebound
				// before OTHER is sent from this form, which always counts as an edit.
				game.Notation = undoManager.Undo(game.Notation);
				NotationDataChanged();
				NotifyNotationChanged(this, NotationEventId.OTHER);
			}
		}

		private void KifuRedo()
		{
			if (CanNotationChange() && undoManager.RedoCount > 0) {
				game.Notation = undoManager.Redo(game.Notation);
				NotationDataChanged();
				NotifyNotationChanged(this, NotationEventId.OTHER);
			}
		}

		/// <summary>
		/// 現在の手を消して一手戻す
		/// </summary>
		private void KifuTakeBack()
		{
			// The current move must have a parent, so the root cannot be removed. Keep runs before
			// Remove so undo can restore the move.
			if (CanNotationChange() && game.Notation.MoveCurrent.Parent != null) {
				undoManager.Keep(game.Notation);
				game.Notation.Remove(game.Notation.MoveCurrent);
				NotifyNotationChanged(this, NotationEventId.OTHER);
			}
		}

		/// <summary>
		/// 現在の局面でパスする
		/// </summary>
		private void KifuPass()
		{
			if (CanNotationChange() && shogiBan1.ShogiBanMode == ShogiBanMode.NORMAL) {
				// The state is saved for undo before the pass is appended.
				undoManager.Keep(game.Notation);
				game.Notation.Continue(false);
				game.MakeMove(new MoveData(MoveType.Pass), null, false);
			}
		}

		private void KifuCopy()
		{
			BoardEditSave();
			try {
				// The true argument keeps the text on the clipboard after the program exits.
				// Clipboard failures are ignored silently.
				Clipboard.SetDataObject(new Kifu(false).ToString(game.Notation), true);
			}
			catch {
			}
		}

		/// <summary>
		/// クリップボードの棋譜 (CSA, SFEN, KIF/KI2) を読み込む
		/// </summary>
		private void KifuPaste()
		{
			if (!CanNotationChange()) {
				return;
			}
			string text;
			try {
				text = Clipboard.GetText();
			}
			catch {
				return;
			}
			if (string.IsNullOrEmpty(text)) {
				return;
			}

			try {
				// The text is parsed into a fresh notation, so a parse error leaves the current
				// notation and the undo history untouched. Detection order is CSA, then SFEN, then
				// KIF/KI2 as the fallback.
				var notation = new SNotation();
				if (Csa.IsCsa(text)) {
					new Csa().LoadFromString(notation, text);
				}
				else if (Sfen.IsSfen(text)) {
					Sfen.LoadNotation(notation, text);
				}
				else {
					new Kifu(false).FromString(notation, text);
				}
				// Runs only after a successful parse. The file name is reset, the notation is
				// swapped and rebound, and LOAD then clears the edit and autosave flags.
				undoManager.Keep(game.Notation);
				kifFilenameMng.Initialize();
				game.Notation = notation;
				NotationDataChanged();
				BoardEditLoad();
				if (Settings.AppSettings.AfterPosition == LoadNotationAfterPosition.Last) {
					game.Notation.Last();
				}
				NotifyNotationChanged(this, NotationEventId.LOAD);
			}
			catch (NotationException ex) {
				// Notation errors also show the failing line number.
				MyMessageBox.Show(this, ex.Message + " " + Properties.Resources.LineNo_Text + " : " + ex.Line.ToString(), Properties.Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch (Exception ex) {
				MyMessageBox.Show(this, ex.Message, Properties.Resources.Error_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		#endregion

		#region Keys and messages

		/// <summary>
		/// 矢印キーで棋譜を進める・戻す (盤と操作パネルの DialogKey もここに来る)
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			// Right/Down move forward one move and Left/Up move back one. The key is consumed even
			// at either end so focus does not move. The change is announced only when the move
			// succeeded.
			bool next = keyData == Keys.Right || keyData == Keys.Down;
			if ((next || keyData == Keys.Left || keyData == Keys.Up) && CanNotationChange()) {
				KifuPlayStop();
				if (next ? game.Notation.Next(1) : game.Notation.Prev(1)) {
					NotifyNotationChanged(this, next ? NotationEventId.NEXT : NotationEventId.PREV);
				}
				return true;
			}
			return base.ProcessDialogKey(keyData);
		}

		/// <summary>
		/// F3 で次を、Shift+F3 で前を検索する
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// F3 is taken only when the notation can change and a search text exists. Otherwise it
			// goes to normal command-key handling.
			if ((keyData == Keys.F3 || keyData == (Keys.Shift | Keys.F3)) && game.CanNotationChange && !string.IsNullOrEmpty(Settings.AppSettings.SearchText)) {
				KifuPlayStop();
				if (keyData == Keys.F3) {
					searchNext();
				}
				else {
					searchPrev();
				}
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// 2 つ目の起動から送られた棋譜 (WM_COPYDATA) を開く
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			if (m.Msg == NativeWin.WM_COPYDATA) {
				// The message is still passed to the base WndProc after being handled.
				RecieveCopyData(m);
			}
			base.WndProc(ref m);
		}

		#endregion
	}
}
