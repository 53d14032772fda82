/*
 * Holds every application-wide option as public fields that XmlSerializer writes and reads. The
 * field initializers are the defaults: the serializer builds the object with them first, then
 * overwrites only the elements found in the saved file. Colors are kept as ARGB integers because
 * Color itself does not round-trip through XmlSerializer. LastPieceBackColor is reached through an
 * int property, while the rule-line and coordinate colors are stored as int fields with get and
 * set helper methods.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using ShogiLib;

namespace ShogiGUI
{
    /// <summary>
    /// アプリケーション全体の設定 (XmlSerializer で保存)
    /// </summary>
    public class AppSettings
    {
        // メインウィンドウとレイアウト
        public int X;
        public int Y;
        public int Width = 1100;
        public int Height = 800;
        public bool Maximized;
        public int SplitterDistance = 500;
        public int UpSplitterDistance = 640;
        public int JointBoardFormWidth = 800;
        public int JointBoardFormHeight = 450;

        // 棋譜リストと定跡
        public bool DispTime = true;
        public bool DispEval = true;
        public bool DispState;
        public bool DispEvalMove;
        public bool DispComment = true;
        public bool DispBranch = true;
        public int NotationListViewMoveWidth = 120;
        public int NotationListViewTimeWidth = 90;
        public int NotationListViewEvalWidth = 60;
        public int NotationListViewStateWidth = 60;
        public int NotationListViewEvalMoveWidth = 90;
        public int NotationListViewCommentWidth = 200;
        public bool BookDispEvalListView = true;
        public bool BookHighLight = true;
        public BookSort BookSort = BookSort.None;

        // 列の幅 (長さは各リストの列数)
        public int[] ThinkInfoColumnWidth = { 50, 70, 60, 90, 70, 400 };
        public int[] KibitzerFromCloumnWidth = { 40, 110, 90, 300 };
        public int[] ConsiderFormColumnWidth = { 40, 110, 90, 300 };
        public int[] AnalyzeCommentFormColumnWidth = { 100, 40, 60, 50, 80, 60, 300 };
        public int[] AnalyzeListFormColumnWidth = { 100, 60, 60, 90, 60, 100, 60 };
        public int[] BookEvalFormColumnWidth = { 60, 60, 120 };
        public int[] BookStateColumnWidth = { 100, 60, 60, 60, 80, 200 };
        public int[] BookEvalColumnWidth = { 60, 60, 120, 300 };

        // 盤・画像・音
        public bool DragAndDrop = true;
        public bool HintArrowDisp = true;
        public bool AnalyzeArrowDisp = true;
        public bool KomaAnimation = true;
        public bool ComKomaAnima = true;
        public bool NextMoveDisp;
        public AnimaSpeed AnimaSpeed = AnimaSpeed.Normal;
        public bool KomaOto = true;
        public bool ResultSe = true;
        public bool UsePieceImage;
        /// <summary>
        /// Each image or sound file name is paired with a Use flag; an empty name is the initial
        /// state.
        /// </summary>
        public string PieceImageFilename = string.Empty;
        public bool UseBoardImage;
        public string BoardImageFilename = string.Empty;
        public bool UseStandImage;
        public string StandImageFilename = string.Empty;
        public bool UseBgImage;
        public string BgImageFilename = string.Empty;
        public ImageLayout BgImageLyout = ImageLayout.Tile;
        public bool UsePieceSe;
        public string PieceSeFilename = string.Empty;
        public bool UseLastPieceBackColor;

        /// <summary>
        /// Excluded from XML because Color's state is exposed only through read-only properties;
        /// LastPieceBackColorArgb stores it instead.
        /// </summary>
        [XmlIgnore]
        public Color LastPieceBackColor = Color.LightBlue;

        /// <summary>
        /// LastPieceBackColor の保存用 (ARGB)
        /// </summary>
        public int LastPieceBackColorArgb
        {
            // ToArgb packs alpha, red, green and blue into one int; for example, opaque white
            // gives -1. FromArgb restores the same channels, but the result is not a named color,
            // so it is not Equal to Color.LightBlue even when the channels match.
            get { return LastPieceBackColor.ToArgb(); }
            set { LastPieceBackColor = Color.FromArgb(value); }
        }

        /// <summary>
        /// These colors are stored directly as ints; GetRuleLineColor, GeCoordColor and their
        /// setters convert to and from Color.
        /// </summary>
        public int RuleLineColorArgb = Color.Black.ToArgb();
        public int CoordColorArgb = Color.Black.ToArgb();
        /// <summary>
        /// The coordinate font is kept as a name and a size; SetCoordFont copies only these two, so
        /// the font style is not kept.
        /// </summary>
        public string CoordFont = "MS UI Gothic";
        public float CoordFontSize = 6;

        // フォント (FontConverter 形式、空は既定)
        public string MenuFont = string.Empty;
        public bool UseMenuFont;
        public string MainFormFont = string.Empty;
        public bool UseMainFormFont;
        public string HeaderFont = string.Empty;
        public bool UseHeaderFont;
        public string NotationFont = string.Empty;
        public bool UseNotationFont;
        public string EvalGraphFont = string.Empty;
        public bool UseEvalGraphFont;
        public string DialogFont = string.Empty;
        public bool UseDialogFont;
        public string WindowFont = string.Empty;
        public bool UseWindowFont;
        public string CommentWindowFont = string.Empty;

        // エンジン
        public bool LowPriority;
        public bool SendAllMoves;
        public bool DispWindow;

        // 表示・ファイル・自動保存・Web
        public Language Language = Language.NotSet;
        public MoveStyle MoveStyle;
        public RankStyle RankStyle;
        public LoadNotationAfterPosition AfterPosition = LoadNotationAfterPosition.First;
        public int PlayInterval = 500;
        public bool Reverse;
        public bool GraphLiner;
        public bool Engine0GraphDisplay = true;
        public bool Engine1GraphDisplay = true;
        public bool Engine2GraphDisplay = true;
        public bool TreeDiagramHighLight = true;
        public bool TreeDiagramDispJoin = true;
        public bool TreeDiagramDispNewStyle = true;
        public bool AutoSave;
        public int AutoSaveMin = 5;
        public bool AutoBackUp;
        /// <summary>
        /// The backup folder default is read from LocalFolders when the object is constructed.
        /// </summary>
        public string AutoBackupFolder = LocalFolders.AutoBackFolder;
        public bool AutoUpdate;
        public int AutoUpdateTimeSec = 30;
        public bool AutoUpdateChangeCurrent;
        public string WebImportUri = string.Empty;
        public bool WebTitle = true;
        public bool WebName = true;
        public string UserName = string.Empty;
        public string WarsUserName = string.Empty;
        public string ImageFilename = "%b_%w_%n";
        /// <summary>
        /// FileDialog.FilterIndex is 1-based, so 1 selects the first filter in each dialog's filter
        /// list.
        /// </summary>
        public int ImageFilterIndex = 1;
        public int KifuFilterIndex = 1;
        public int KifuSaveFilterIndex = 1;
        public string ImageInitialDirectory = string.Empty;
        public string KifuInitialDirectory = string.Empty;
        public string BookInitialDirectory = string.Empty;
        public string BookAddDirectory = string.Empty;
        public string SearchText = string.Empty;
        public SearchMode SearchMode = SearchMode.KifuSearch;

        // 定跡
        public int BookAddNum = 30;
        public int BookGameNum = 4;
        public bool BookAddComment;
        public bool BookPriorityOriginal;
        public bool BookBlackWeightNotAdd;
        public bool BookWhiteWeightNotAdd;
        public bool BookSubFolder;
        public bool BookAutoLoad;
        public Guid DefaultBook = Guid.Empty;

        /// <summary>
        /// Rebuilds the Color from the stored int; SetRuleLineColor does the reverse, so the two
        /// round-trip the ARGB channels.
        /// </summary>
        public Color GetRuleLineColor()
        {
            return Color.FromArgb(RuleLineColorArgb);
        }

        public void SetRuleLineColor(Color color)
        {
            RuleLineColorArgb = color.ToArgb();
        }

        public Color GeCoordColor()
        {
            return Color.FromArgb(CoordColorArgb);
        }

        public void SetCoordColor(Color color)
        {
            CoordColorArgb = color.ToArgb();
        }

        /// <summary>
        /// Only the name and size survive; bold, italic and the size unit of the given font are
        /// dropped.
        /// </summary>
        public void SetCoordFont(Font font)
        {
            CoordFont = font.Name;
            CoordFontSize = font.Size;
        }
    }
}
