using ShogiLib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Windows.Forms;
using Rectangle = System.Drawing.Rectangle;

namespace ShogiGUI
{
    /// <summary>
    /// 将棋盤のコントロール
    /// </summary>
    public class ShogiBan : UserControl
    {
        /// <summary>
        /// Full-width digits indexed by the number they show. The coordinate drawing reads entries
        /// 1 through 9, so entry 0 is there to keep each index equal to the digit drawn.
        /// </summary>
        static readonly string[] ArabiaSuji = { "０", "１", "２", "３", "４", "５", "６", "７", "８", "９" };
        /// <summary>
        /// Rank labels in kanji numerals, indexed the same way as ArabiaSuji. DrawDanSujiString
        /// uses them unless the English move style is combined with a rank style other than
        /// ChineseNumerals.
        /// </summary>
        static readonly string[] KanSuji = { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九", };
        /// <summary>
        /// Letter rank labels with "a" at index 1. DrawDanSujiString picks them when MoveStyle is
        /// English and RankStyle is neither ChineseNumerals nor ArabicNumerals.
        /// </summary>
        static readonly string[] Alphabet = { "０", "a", "b", "c", "d", "e", "f", "g", "h", "i", };
        static readonly string[] NumberMaru = {"最", "次", "③", "④", "⑤"};

        #region 内部列挙型
        /// <summary>
        /// 盤上の位置
        /// </summary>
        enum BoardArea
        {
            /// <summary>
            /// Result of GetBoardArea when a point is outside the grid, both stands and the piece
            /// box; it is also the area a newly constructed BoardOperation starts with.
            /// </summary>
            NONE,
            BOARD,
            /// <summary>
            /// The stand at the lower right, holding the pieces of temaePlayerColor, which the
            /// Reverse setter makes Black in the normal view and White in the reversed one.
            /// </summary>
            TEMAE_STAND,
            /// <summary>
            /// The stand at the upper left, holding the pieces of okuPlayerColor; its slots are
            /// filled from the bottom up.
            /// </summary>
            OKU_STAND,
            /// <summary>
            /// The piece box under the far stand. DrawPieceBox paints it only in EDIT mode, but
            /// GetBoardArea reports it in any mode, and the normal click handler has no left-click
            /// branch for it, so a click there does nothing outside edit mode.
            /// </summary>
            BOX,
        }

        /// <summary>
        /// 駒の情報を保持する
        /// </summary>
        class BoardOperation
        {
            /// <summary>
            /// 移動元
            /// </summary>
            public int FromSquare;

            /// <summary>
            /// 移動駒
            /// </summary>
            public Piece Piece;

            /// <summary>
            /// 移動駒の情報
            /// </summary>
            public BoardArea BoardArea;

            /// <summary>
            /// 駒のマウス位置からのオフスセットX座標
            /// </summary>
            public int Xpos;

            /// <summary>
            /// 駒のマウス位置からのオフスセットY座標
            /// </summary>
            public int Ypos;

            /// <summary>
            /// 成る・成らない判断中
            /// </summary>
            public bool Choices;

            /// <summary>
            /// マウスボタンが押しっぱなしのときクリックする処理をスキップするフラグ
            /// </summary>
            private bool skipClick;

            /// <summary>
            /// 移動中
            /// </summary>
            private bool moving;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public BoardOperation()
            {
                // A new operation is idle: nothing carried, no promotion choice pending and no
                // click to skip. Xpos and Ypos keep their default of zero until SetPosition is
                // called.
                FromSquare = 0;
                Piece = Piece.NoPiece;
                Choices = false;
                skipClick = false;
                moving = false;
                BoardArea = BoardArea.NONE;
            }

            /// <summary>
            /// 持ち駒から移動開始する
            /// </summary>
            /// <param name="piece"></param>
            /// <param name="boardarea"></param>
            public void MoveStartFromStand(Piece piece, BoardArea boardarea)
            {
                // Starts carrying a piece taken from a stand. FromSquare is not touched, so it
                // still holds the square of an earlier board pickup; the drop code tells a drop
                // from a board move by BoardArea. Setting skipClick lets MouseClick ignore the
                // click that ends this same press.
                Piece = piece;
                BoardArea = boardarea;
                skipClick = true;
                moving = true;
            }

            /// <summary>
            /// 盤上のマスから移動開始する
            /// </summary>
            /// <param name="piece"></param>
            /// <param name="square"></param>
            public void MoveStartFromBoard(Piece piece, int square)
            {
                // Starts carrying a board piece. FromSquare is what IsMovingFromBoard and MoveEnd
                // compare against, and what RedrawFromPiece repaints after a cancel.
                Piece = piece;
                BoardArea = BoardArea.BOARD;
                FromSquare = square;
                skipClick = true;
                moving = true;
            }

            /// <summary>
            /// 駒箱から移動開始する
            /// </summary>
            /// <param name="piece"></param>
            public void MoveStartFromBox(Piece piece)
            {
                // Starts carrying a piece out of the piece box. The box stores counts per type
                // rather than colored pieces, so IsMovingFromBox later compares only the type of
                // Piece.
                Piece = piece;
                BoardArea = BoardArea.BOX;
                skipClick = true;
                moving = true;
            }

            /// <summary>
            /// マウスボタンが押しっぱなしのときクリックする処理をスキップするか
            /// </summary>
            /// <returns></returns>
            public bool IsSkipClick()
            {
                // True from the press that picked a piece up until the next MouseDown, which
                // clears it through ClearSkipClick.
                return skipClick;
            }

            /// <summary>
            /// Called first in every MouseDown, before a pickup may set the flag again. A press
            /// made while a piece is already carried therefore leaves the flag clear, so the click
            /// that ends that press is treated as a drop.
            /// </summary>
            public void ClearSkipClick()
            {
                skipClick = false;
            }

            /// <summary>
            /// 駒の操作をキャンセルする
            /// </summary>
            private void CancelInner()
            {
                // Resets only the state flags. Piece, BoardArea, FromSquare and the mouse offsets
                // are kept, so RedrawFromPiece can still find and repaint the place the piece came
                // from after a cancel or a finished move.
                moving = false;
                Choices = false;
                skipClick = false;
            }

            /// <summary>
            /// 終了
            /// </summary>
            public void End()
            {
                // Used once a move or edit has been committed; unlike Cancel it resets the flags
                // whether or not a piece was being carried, and it reports nothing.
                CancelInner();
            }

            /// <summary>
            /// キャンセル
            /// </summary>
            /// <returns></returns>
            public bool Cancel()
            {
                // Returns true only when a piece was being carried. Callers use the result to
                // decide whether the source square or stand has to be repainted.
                bool ret = false;
                if (moving)
                {
                    CancelInner();
                    ret = true;
                }

                return ret;
            }

            /// <summary>
            /// 駒の移動終了
            /// </summary>
            /// <param name="to_square"></param>
            /// <returns></returns>
            public bool MoveEnd(int to_square)
            {
                // Decides whether a click on to_square may complete the current operation; a true
                // result only means the caller should go on to build and validate the move.
                if (!moving)
                {
                    return false;
                }

                // While the promotion menu waits for an answer, further clicks cannot complete the
                // move.
                if (Choices)
                {
                    return false;
                }

                // Releasing a board piece on its own square puts it back: the operation is
                // cancelled and false tells the caller to repaint that square at full opacity.
                // Stand and box pickups never take this branch because the condition requires
                // BoardArea.BOARD.
                if (BoardArea == BoardArea.BOARD && to_square == FromSquare)
                {
                    CancelInner();
                    return false;
                }

                // A true result leaves the operation in the moving state; End or Cancel must
                // follow, otherwise the piece stays attached to the cursor.
                return true;
            }

            /// <summary>
            /// 移動中か
            /// </summary>
            /// <returns></returns>
            public bool IsMoving()
            {
                return moving;
            }

            /// <summary>
            /// 駒のオフセットをセットする
            /// </summary>
            /// <param name="x"></param>
            /// <param name="y"></param>
            public void SetPosition(int x, int y)
            {
                // While the promotion choice is open the carried piece stays frozen where it was
                // dropped, under the menu, instead of following later mouse moves.
                if (Choices)
                {
                    return;
                }

                Xpos = x;
                Ypos = y;
            }

            /// <summary>
            /// 成る成らないを選択中
            /// </summary>
            public void PromotionChoicStart()
            {
                // Cleared again only by CancelInner, through End or Cancel; until then MouseMove,
                // MouseDown and MouseClick return early.
                Choices = true;
            }

            /// <summary>
            /// 移動中の駒か
            /// </summary>
            /// <param name="square"></param>
            /// <returns></returns>
            public bool IsMovingFromBoard(int square)
            {
                // Lets the drawing code paint the piece still standing on its source square at
                // half opacity while it is carried.
                if (!moving)
                {
                    return false;
                }

                if (FromSquare == square && BoardArea == BoardArea.BOARD)
                {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// 移動中の持ち駒か
            /// </summary>
            /// <param name="piece"></param>
            /// <returns></returns>
            public bool IsMovingFromStand(Piece piece)
            {
                if (!moving)
                {
                    return false;
                }

                // Compares the whole Piece, color included, so only the stand of the carried
                // piece's own color shows its count reduced.
                if (BoardArea == BoardArea.TEMAE_STAND || BoardArea == BoardArea.OKU_STAND)
                {
                    if (Piece == piece)
                    {
                        return true;
                    }
                }

                return false;
            }

            /// <summary>
            /// 移動中の駒箱の駒か
            /// </summary>
            /// <param name="pt"></param>
            /// <returns></returns>
            public bool IsMovingFromBox(PieceType pt)
            {
                if (!moving)
                {
                    return false;
                }

                // Compares only the type, because the piece box draws every type as a Black piece
                // while a king taken from it may be White.
                if (BoardArea == BoardArea.BOX && Piece.TypeOf() == pt)
                {
                    return true;
                }

                return false;
            }
        }
        #endregion
        #region インスタンス変数
        /// <summary>
        /// Size of the offscreen bitmap. UpdateSize replaces these values whenever it allocates a
        /// bitmap of a different size, and ScreenWidth and ScreenHeight expose them.
        /// </summary>
        private int screenWidth = 1672;
        private int screenHeight = 1312;

        /// <summary>
        /// Holds the board, stands and piece box as last drawn. Paint copies it at the control's
        /// origin and draws only the moving items on top, so partial redraws must update both this
        /// bitmap and the invalidated region.
        /// </summary>
        private Bitmap offscreen;
        /// <summary>
        /// The single pickup state shared by the mouse handlers, the drawing routines and the
        /// promotion menu handlers.
        /// </summary>
        private BoardOperation op;
        /// <summary>
        /// Built when a carried piece is dropped on the board. It is a field because, when the
        /// promotion menu opens, the move is finished later in the menu item handlers.
        /// </summary>
        private MoveData opeMoveData;
        /// <summary>
        /// Draws a piece image at half its alpha: the color matrix keeps red, green and blue and
        /// multiplies alpha by 0.5. It is used for the ghost left at a carried piece's origin.
        /// </summary>
        private ImageAttributes imageAttrTrans;
        private string coordFontName = "MS UI Gothic";
        private float coordFontSize = 6;


        /// <summary>
        /// When true the board is shown rotated 180 degrees: board indexes go through ReverseFile
        /// and ReverseRank, the stand colors swap and ImageFromPiece swaps the piece images of the
        /// two sides.
        /// </summary>
        private bool dispReverse;

        /// <summary>
        /// Color whose hand appears on the near stand at the lower right. The Reverse setter
        /// assigns this and okuPlayerColor together, one to each color.
        /// </summary>
        private PlayerColor temaePlayerColor;
        /// <summary>
        /// Drawn size of a piece in pixels; UpdateSize recomputes it from the square size.
        /// </summary>
        private int komaWidth = 60;
        private int komaHeight = 66;

        private const int BoadScale = 2;
        private const int MaxWidth = 1672;
        private const int MaxHeight = 1312;

        private const int BanKomadaiOfs = 5;

        /// <summary>
        /// Fixed pixel margin used in UpdateSize's width and height formulas and added to the
        /// board's inner margins.
        /// </summary>
        private const int BanFixMargin = 5;

        /// <summary>
        /// Rectangle where the board image is drawn. UpdateSize recalculates it, so these starting
        /// numbers apply only before the first layout.
        /// </summary>
        private Rectangle banRect = new Rectangle(107, 0, 646, 646);

        /// <summary>
        /// Extra points added to the base font sizes in proportion to how large the pieces or
        /// squares are; see GetCoordFont and GetPieceNumFont.
        /// </summary>
        private const int FontSizeMax = 14;

        /// <summary>
        /// Base point size for the hand counts in GetPieceNumFont and GetPieceBoxNumFont.
        /// </summary>
        private const int KomaFontSizeMax = 14;
        private const int KomaFontSizeMin = 9;
        /// <summary>
        /// Piece width at which GetCoordFont adds nothing to the configured coordinate font size.
        /// </summary>
        private const int KomaMinWidth = 32;
        private const int KomaMinHeight = 35;
        /// <summary>
        /// Reference piece size. Because it equals MasuDefWidth and MasuDefHeight, UpdateSize's
        /// scaling ends with pieces exactly as large as squares.
        /// </summary>
        private const int KomaDefWidth = 124;
        private const int KomaDefHeight = 136;

        /// <summary>
        /// Largest square size. UpdateSize also uses its 124:136 ratio to keep squares in
        /// proportion.
        /// </summary>
        private const int MasuDefWidth = 124;
        private const int MasuDefHeight = 136;
        /// <summary>
        /// Smallest square size; UpdateSize falls back to it when the control is too small for the
        /// computed one.
        /// </summary>
        private const int MasuMinWidth = 32;
        private const int MasuMinHeight = 35;

        /// <summary>
        /// Alpha weights on a 0 to 255 scale applied to LastPieceBackColor's own alpha. An opaque
        /// color highlights the last move's destination at alpha 220, and its source and a dropped
        /// type's stand slot at 128.
        /// </summary>
        private const int HilightToSquare = 220;
        private const int HilightFromSquare = 128;

        /// <summary>
        /// Current square size in pixels; it starts at the reference size and is recalculated by
        /// UpdateSize.
        /// </summary>
        private int masuWidth = MasuDefWidth;
        private int masuHeight = MasuDefHeight;

        /// <summary>
        /// Distance from banRect's left and top edges to the outer grid line; UpdateSize sets it to
        /// a quarter square plus BanFixMargin.
        /// </summary>
        private int banMarginX = 36;
        private int banMarginY = 39;

        /// <summary>
        /// Near and far stand rectangles. UpdateSize places the near one to the right of the board,
        /// aligned to the bitmap's bottom, and the far one at the top left.
        /// </summary>
        private Rectangle temaeKomadai = new Rectangle(758, 170, 102, 476);
        private Rectangle okuKomadai = new Rectangle(0, 0, 102, 476);

        private PlayerColor okuPlayerColor = PlayerColor.White;

        /// <summary>
        /// The game record whose Position is the authoritative state. Normal play reads it for turn
        /// and legality checks, and edit mode writes into it directly.
        /// </summary>
        private SNotation notation;

        /// <summary>
        /// A clone of the notation's position used for drawing. During animations it lags behind
        /// the notation and is stepped forward or back by the animation events.
        /// </summary>
        private SPosition position;

        /// <summary>
        /// Per-color flags indexed by the integer value of a PlayerColor, telling whether that side
        /// may be moved with the mouse.
        /// </summary>
        private bool[] playerType = new bool[] { true, true };

        /// <summary>
        /// Hash of the position the board has been told to reach. KomaAnimaStart compares it with
        /// the notation's hash so it does not queue an animation for a position already reached or
        /// queued.
        /// </summary>
        private HashKey hashkey;
        private string komaFileName = string.Empty;
        private string boardFileName = string.Empty;
        private string standFileName = string.Empty;
        private string backgroundFileName = string.Empty;
        private Color lastPieceBackColor = Color.LightBlue;
        private Color ruleLineColor = Color.Black;
        private Color coordColor = Color.Black;
        /// <summary>
        /// The move that was last before the latest change, kept so incremental redraws can remove
        /// its highlight.
        /// </summary>
        private MoveData movePrev;
        private SBookState bookState;
        /// <summary>
        /// While true, mouse operations are refused by CanOperation and the cursor shows the busy
        /// shape.
        /// </summary>
        private bool busy;
        /// <summary>
        /// Set between BeginUpdate and EndUpdate so CanDraw suppresses offscreen drawing.
        /// </summary>
        private bool beginUpdate;
        /// <summary>
        /// False until the Load handler runs, so no offscreen drawing or resize handling happens
        /// before the first layout.
        /// </summary>
        private bool isDrawOffsceen;
        private bool hintDisp;
        private HintInfo hintInfo;
        private HintInfo2 analyzeArrowInfo;
        private bool analyzeDisp;
        private bool nextMoveDisp;
        /// <summary>
        /// Moves whose next-move arrows were drawn in the last paint, kept so
        /// InvalidateNextMoveArrow can erase them after the position changes; null when none were
        /// drawn.
        /// </summary>
        private List<MoveData> nextMoveList;

        private Bitmap boardBitmap;
        private Bitmap standBitmap;
        private Bitmap pieceBitmap;

        private ShogiBanMode shogiBanMode;
        private bool dragAndDrop;
        /// <summary>
        /// Counts per piece type of pieces that are neither on the board nor in a hand, used in
        /// edit mode.
        /// </summary>
        private PieceBox pieceBox = new PieceBox();

        /// <summary>
        /// Queue and timing of piece slide animations. Its callbacks GetFromPosition and
        /// GetToPosition turn moves into pixel positions, and its events drive the local position.
        /// </summary>
        private KomaMoveAnimation komaAnim;

        /// <summary>
        /// Set when hint, book or analysis arrows are actually drawn. UpdateArrow compares them
        /// with what should now be shown to detect arrows that must be erased; Paint resets the
        /// hint and book flags before drawing.
        /// </summary>
        private bool drawHintArrowFlag;
        private bool drawBookArrowFlag;
        private bool drawAnalyzeArrowFlag;
        private bool animation = true;
        /// <summary>
        /// The 32 piece images cut from the piece sheet by MakeKomaImageList and addressed through
        /// ImageFromPiece.
        /// </summary>
        private List<Bitmap> komaImageList = new List<Bitmap>();
        private MoveStyle moveStyle;
        private RankStyle rankStyle;

        /// <summary>駒箱のRect</summary>
        private Rectangle pieceBoxLeft = new Rectangle();
        /// <summary>駒箱の駒の描画サイズ</summary>
        private Size pieceBoxPiece = new Size();
        /// <summary>駒箱の１マスあたりのサイズ</summary>
        private Size pieceBoxSquare = new Size();
        /// <summary>ストップ時計</summary>
        long startime;
        #endregion
        #region パブリック

        public event EventHandler<NotationEventArgs> NotationChanged;

        /// <summary>
        /// Raised by MakeMove after a move entered with the mouse has been applied to the local
        /// position and drawn.
        /// </summary>
        public event EventHandler<MakeMoveEventArgs> MakeMoveEvent;

        /// <summary>
        /// Raised when UpdateSize replaces the offscreen bitmap because its size changed.
        /// </summary>
        public event EventHandler ScreenSizeChanged;

        /// <summary>
        /// Raised when the animation queue runs out in KomaAnimaPlay, or when KomaAnimaStop cuts a
        /// running animation short.
        /// </summary>
        public event EventHandler AnimationEnd;

        /// <summary>
        /// Lets the owner handle dialog keys first; a handler returning true stops the base
        /// processing in ProcessDialogKey.
        /// </summary>
        public event ShortCutEventHandler DialogKey;

        public ShogiBan()
        {
            InitializeComponent();
            // The animation object gets the current square width and the two position callbacks;
            // its start, end and update events are what move the local position during animated
            // steps.
            komaAnim = new KomaMoveAnimation(masuWidth, GetFromPosition, GetToPosition);
            komaAnim.MoveStartEvent += komaAnim_MoveStartEvent;
            komaAnim.MoveEndEvent += komaAnim_MoveEndEvent;
            komaAnim.KomaUpdateEvent += komaAnim_KomaUpdateEvent;

            offscreen = new Bitmap(screenWidth, screenHeight);
            boardBitmap = ShogiBanResource.BoardBitmap;
            standBitmap = ShogiBanResource.StandBitmap;
            pieceBitmap = ShogiBanResource.PieceBitmap;
            BackgroundImage = ShogiBanResource.BackgroundBitmap;
            MakeKomaImageList(ShogiBanResource.PieceBitmap);
            notation = new SNotation();
            position = new SPosition();
            op = new BoardOperation();
            // Identity color matrix except for alpha, which is halved; imageAttrTrans applies it
            // in DrawPieceTrans.
            var colorMatrix = new ColorMatrix();
            colorMatrix.Matrix00 = colorMatrix.Matrix11 = colorMatrix.Matrix22 = 1.0F;
            colorMatrix.Matrix33 = 0.5F;
            colorMatrix.Matrix44 = 1.0F;
            imageAttrTrans = new ImageAttributes();
            imageAttrTrans.SetColorMatrix(colorMatrix);
            opeMoveData = new MoveData();

            shogiBanMode = ShogiBanMode.NORMAL;
            DoubleBuffered = true;
        }


        /// <summary>
        /// Changing the mode stops any animation and redraws everything. Going back to NORMAL also
        /// re-clones the notation's position so the board and its hash match the notation again.
        /// </summary>
        public ShogiBanMode ShogiBanMode
        {
            get
            {
                return shogiBanMode;
            }
            set
            {
                if (shogiBanMode != value)
                {
                    shogiBanMode = value;
                    KomaAnimaStop();

                    if (shogiBanMode == ShogiBanMode.NORMAL)
                    {
                        position = (SPosition)notation.Position.Clone();
                        hashkey = position.HashKey;
                    }

                    UpdateOffscreenAll();
                }
            }
        }

        /// <summary>
        /// Write-only. A null value leaves position null, so the board is drawn without pieces and
        /// both stands are skipped; in EDIT mode the piece box is rebuilt from the new position.
        /// </summary>
        public SNotation Notation
        {
            set
            {
                notation = value;
                if (value != null)
                {
                    position = (SPosition)notation.Position.Clone();
                    hashkey = position.HashKey;
                }
                else
                {
                    position = null;
                }

                if (shogiBanMode == ShogiBanMode.EDIT)
                {
                    pieceBox.Init(position);
                }

                KomaAnimaStop();
                UpdateOffscreenAll();
            }
        }

        /// <summary>
        /// Flipping the view swaps which color sits on the near stand, passes the square width to
        /// the animation again and redraws everything.
        /// </summary>
        [DefaultValue(false)]
        public bool Reverse
        {
            get
            {
                return dispReverse;
            }
            set
            {
                if (dispReverse != value)
                {
                    dispReverse = value;
                    if (dispReverse)
                    {
                        temaePlayerColor = PlayerColor.White;
                        okuPlayerColor = PlayerColor.Black;
                    }
                    else
                    {
                        temaePlayerColor = PlayerColor.Black;
                        okuPlayerColor = PlayerColor.White;
                    }
                    komaAnim.Resize(masuWidth);
                    UpdateOffscreenAll();
                }
            }
        }

        /// <summary>
        /// Stored at index 0 of playerType, the entry CanOperation reads when the side to move has
        /// the color value 0.
        /// </summary>
        [DefaultValue(true)]
        public bool PlayerHumanBlack
        {
            get
            {
                return playerType[0];
            }
            set
            {
                playerType[0] = value;
            }
        }

        [DefaultValue(true)]
        public bool PlayerHumanWhite
        {
            get
            {
                return playerType[1];
            }
            set
            {
                playerType[1] = value;
            }
        }

        /// <summary>
        /// Turning busy on closes the promotion menu and cancels any carried piece, repainting its
        /// origin, so no move can be completed while the owner is busy.
        /// </summary>
        [DefaultValue(false)]
        public bool Busy
        {
            get
            {
                return busy;
            }
            set
            {
                busy = value;

                if (busy)
                {
                    // 移動中の駒を正常な状態に戻す
                    menuPromotion.Close();
                    if (op.Cancel())
                    {
                        RedrawFromPiece();
                    }
                }

                Cursor = busy ? Cursors.AppStarting : Cursors.Default;
            }
        }

        /// <summary>
        /// Both last-move highlights and the stand highlight derive their color from this value, so
        /// a change redraws the whole offscreen bitmap.
        /// </summary>
        [DefaultValue(typeof(Color), "LightBlue")]
        public Color LastPieceBackColor
        {
            get
            {
                return lastPieceBackColor;
            }
            set
            {
                if (lastPieceBackColor != value)
                {
                    lastPieceBackColor = value;
                    UpdateOffscreenAll();
                    Invalidate();
                }
            }
        }

        [DefaultValue(false)]
        public bool HintDisp
        {
            get
            {
                return hintDisp;
            }
            set
            {
                // Arrows are not part of the offscreen bitmap, so showing or hiding them only
                // needs a repaint.
                hintDisp = value;
                Invalidate();
            }
        }

        [DefaultValue(false)]
        public bool AnalyzeArrowDisp
        {
            get
            {
                return analyzeDisp;
            }
            set
            {
                analyzeDisp = value;
                Invalidate();
            }
        }

        public HintInfo HintInfo
        {
            get
            {
                return hintInfo;
            }
            set
            {
                hintInfo = value;
                // Repaints only when hints are visible; otherwise the new info is just stored for
                // later.
                if (hintDisp)
                {
                    Invalidate();
                }
            }
        }

        public HintInfo2 AnalyzeArrowInfo
        {
            get
            {
                return analyzeArrowInfo;
            }
            set
            {
                analyzeArrowInfo = value;
                // Like HintInfo, the new data triggers a repaint only while analysis arrows are
                // shown.
                if (analyzeDisp)
                {
                    Invalidate();
                }
            }
        }

        [DefaultValue(false)]
        public bool NextMoveDisp
        {
            get
            {
                return nextMoveDisp;
            }
            set
            {
                nextMoveDisp = value;
                // Invalidates only the regions of the arrows that are or were shown, not the whole
                // control.
                InvalidateNextMoveArrow();
            }
        }

        public SBookState BookState
        {
            set
            {
                bookState = value;
                // UpdateArrow decides whether the new book state needs a repaint.
                UpdateArrow();
            }
        }

        /// <summary>
        /// オフスクリーンの横幅
        /// </summary>
        public int ScreenWidth
        {
            get
            {
                return screenWidth;
            }
        }

        /// <summary>
        /// オフスクリーンの高さ
        /// </summary>
        public int ScreenHeight
        {
            get
            {
                return screenHeight;
            }
        }

        /// <summary>
        /// When false, the click that ends the press which picked a piece up is ignored, so a move
        /// takes two clicks. When true, that click is processed unless it lands where the pickup
        /// started, so releasing over another square drops the piece as a drag.
        /// </summary>
        public bool DragAndDrop
        {
            get
            {
                return dragAndDrop;
            }
            set
            {
                dragAndDrop = value;
            }
        }

        /// <summary>
        /// Selects the animated branch of UpdateNotation; moves entered with the mouse go through
        /// MakeMove and are not animated.
        /// </summary>
        public bool Animation
        {
            get
            {
                return animation;
            }
            set
            {
                animation = value;
            }
        }

        public AnimaSpeed AnimaSpeed
        {
            set
            {
                // Passed straight to the animation object; there is no getter.
                komaAnim.SetAnimaSpeed(value);
            }
        }
        public bool IsPlaying
        {
            get
            {
                return komaAnim.IsAnimation();
            }
        }

        /// <summary>
        /// Together with RankStyle, decides which labels DrawDanSujiString puts beside the ranks.
        /// </summary>
        public MoveStyle MoveStyle
        {
            get
            {
                return moveStyle;
            }
            set
            {
                if (moveStyle != value)
                {
                    moveStyle = value;
                    UpdateOffscreenAll();
                }
            }
        }
        public RankStyle RankStyle
        {
            get
            {
                return rankStyle;
            }
            set
            {
                if (rankStyle != value)
                {
                    rankStyle = value;
                    UpdateOffscreenAll();
                }
            }
        }


        /// <summary>
        /// 棋譜変更に合わせて盤面を変更する
        /// </summary>
        /// <param name="eventId">棋譜変更イベント</param>
        public void UpdateNotation(NotationEventId eventId)
        {
            // Every event except a comment change closes the promotion menu and drops any carried
            // piece, since the position it was picked from may no longer be current.
            if (eventId != NotationEventId.COMMENT)
            {
                menuPromotion.Close();
                if (op.Cancel())
                {
                    // The source is repainted here only for a set-up position or a step forward or
                    // back.
                    if (eventId == NotationEventId.PUT_PIECE && !notation.MoveCurrent.MoveType.IsMove())
                    {
                        // 盤面をセットアップしなおしたとき
                        RedrawFromPiece();
                    }
                    else if (eventId == NotationEventId.NEXT || eventId == NotationEventId.PREV)
                    {
                        RedrawFromPiece();
                    }
                }
            }

            // With animation on, forward and backward steps are queued as slides; the local
            // position is then updated by the animation events, not here.
            if (animation)
            {
                switch (eventId)
                {
                    case NotationEventId.MAKE_MOVE:
                    case NotationEventId.NEXT:
                        KomaAnimaStart(MoveDataDir.Next, notation.MoveCurrent);
                        break;

                    case NotationEventId.PREV:
                        // The move to reverse is taken from MoveCurrent.ChildCurrent, and
                        // KomaAnimaStart adds the current move node for UnMove.
                        KomaAnimaStart(MoveDataDir.Prev, notation.MoveCurrent.ChildCurrent);
                        break;

                    case NotationEventId.COMMENT:
                        break;

                    // Any other event stops animations and resyncs the clone with a full redraw,
                    // rebuilding the piece box first in edit mode.
                    default:
                        KomaAnimaStop();
                        movePrev = new MoveData(position.MoveLast);
                        position = (SPosition)notation.Position.Clone();
                        hashkey = position.HashKey;
                        if (shogiBanMode == ShogiBanMode.EDIT)
                        {
                            pieceBox.Init(position);
                        }

                        UpdateOffscreenAll();
                        break;
                }
            }
            else
            {
                KomaAnimaStop();
                // Without animation nothing is redrawn when the notation's position hashes the
                // same as the local one; outside NORMAL mode the resync happens even when the
                // hashes are equal.
                if (!position.HashKey.Equals(notation.Position.HashKey) || shogiBanMode != ShogiBanMode.NORMAL)
                {
                    movePrev = new MoveData(position.MoveLast);
                    position = (SPosition)notation.Position.Clone();
                    hashkey = position.HashKey;
                    switch (eventId)
                    {
                        case NotationEventId.MAKE_MOVE:
                        case NotationEventId.NEXT:
                            // Step forward: only squares touched by the previous and new last
                            // moves, and the stands when a hand changed, are redrawn.
                            UpdateOffscreenMoveNext();
                            UpdateArrow();
                            break;

                        case NotationEventId.PREV:
                            // Step back: redraws the union of squares touched by the old and new
                            // last moves.
                            UpdateOffscreenMovePrev();
                            UpdateArrow();
                            break;

                        case NotationEventId.COMMENT:
                            break;

                        default:
                            if (shogiBanMode == ShogiBanMode.EDIT)
                            {
                                pieceBox.Init(position);
                            }

                            UpdateOffscreenAll();
                            break;
                    }
                }
            }
        }

        public bool Moveing
        {
            get
            {
                return op.IsMoving();
            }
        }

        /// <summary>
        /// (m_resource以外を変更した場合)
        /// 動的に変わったデータをリソースに通知するとき使用する
        /// </summary>
        public void UpdateResource()
        {
            // Compares each cached resource reference or value with ShogiBanResource and adopts
            // the changed ones; the offscreen bitmap is redrawn once at the end if anything
            // differed.
            bool Changed = false;
            if (boardBitmap != ShogiBanResource.BoardBitmap)
            {
                Changed = true;
                boardBitmap = ShogiBanResource.BoardBitmap;
            }
            if (standBitmap != ShogiBanResource.StandBitmap)
            {
                Changed = true;
                standBitmap = ShogiBanResource.StandBitmap;
            }
            if (pieceBitmap != ShogiBanResource.PieceBitmap)
            {
                Changed = true;
                pieceBitmap = ShogiBanResource.PieceBitmap;
                // A new piece sheet has to be cut into images again before the next draw.
                MakeKomaImageList(pieceBitmap);
            }
            if (BackgroundImage != ShogiBanResource.BackgroundBitmap)
            {
                Changed = true;
                BackgroundImage = ShogiBanResource.BackgroundBitmap;
            }
            if (lastPieceBackColor != ShogiBanResource.LastPieceBackColor)
            {
                Changed = true;
                lastPieceBackColor = ShogiBanResource.LastPieceBackColor;
            }
            if (ruleLineColor != ShogiBanResource.RuleLineColor)
            {
                Changed = true;
                ruleLineColor = ShogiBanResource.RuleLineColor;
            }
            if (coordColor != ShogiBanResource.CoordColor)
            {
                Changed = true;
                coordColor = ShogiBanResource.CoordColor;
            }
            if (coordFontSize != ShogiBanResource.CoordFontSize || coordFontName != ShogiBanResource.CoordFontName)
            {
                coordFontName = ShogiBanResource.CoordFontName;
                coordFontSize = ShogiBanResource.CoordFontSize;
                Changed = true;
            }
            if (Changed)
            {
                UpdateOffscreenAll();
                Invalidate();
            }
            // The layout is compared separately and does not trigger an offscreen redraw, since
            // the base control paints the background image itself.
            if (BackgroundImageLayout != ShogiBanResource.BackgroundLayout)
            {
                BackgroundImageLayout = ShogiBanResource.BackgroundLayout;
            }
        }

        /// <summary>
        /// レイアウト計算を一時中断
        /// </summary>
        public void BeginUpdate()
        {
            // Each BeginUpdate should be matched by EndUpdate; until then offscreen drawing is
            // skipped.
            beginUpdate = true;
            SuspendLayout();
        }

        /// <summary>
        /// レイアウト計算を再開
        /// </summary>
        public void EndUpdate()
        {
            // Redraws everything once, covering every change made while drawing was suppressed.
            beginUpdate = false;
            ResumeLayout();
            UpdateOffscreenAll();
        }
        #endregion
        #region プライベート
        /// <summary>
        /// The piece sheet is treated as 8 columns by 4 rows, each row read from the right-hand
        /// column to the left, so list index i*8+j is the cell at row i, column 7-j: index 0 is the
        /// top-right cell and index 9 is row 1, column 6. Old slices are disposed first.
        /// </summary>
        private void MakeKomaImageList(Bitmap bmp)
        {
            int width = bmp.Width / 8;
            int height = bmp.Height / 4;
            komaImageList.ForEach(b => b.Dispose());
            komaImageList.Clear();
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    komaImageList.Add(bmp.Clone(new Rectangle((7 - j) * width, i * height, width, height), bmp.PixelFormat));
                }
            }
        }

        /// <summary>
        /// Converts a view file and rank into the position's coordinates before reading the piece.
        /// </summary>
        private Piece GetPiece(int file, int rank)
        {
            if (dispReverse)
            {
                file = ReverseFile(file);
                rank = ReverseRank(rank);
            }

            return position.GetPiece(file, rank);
        }

        /// <summary>
        /// 180度回転時の段を求める
        /// </summary>
        /// <param name="rank">段</param>
        /// <returns>段</returns>
        private int ReverseRank(int rank)
        {
            // Maps a 0-based index to its mirror: 0 and 8 swap, 3 and 5 swap, and 4 stays 4.
            // ReverseFile uses the same formula.
            return 9 - rank - 1;
        }

        /// <summary>
        /// 180度回転時の筋を求める
        /// </summary>
        /// <param name="file">筋</param>
        /// <returns>筋</returns>
        private int ReverseFile(int file)
        {
            return 9 - file - 1;
        }

        /// <summary>
        /// Reads the side to move from the notation's live position, not the local clone, so it
        /// reflects the notation even while the clone lags during an animation.
        /// </summary>
        private bool CanOperation()
        {
            if (busy)
            {
                return false;
            }

            return playerType[(int)notation.Position.Turn];
        }

        /// <summary>
        /// Offscreen drawing is suppressed before Load and inside BeginUpdate/EndUpdate; each
        /// routine that draws into the offscreen bitmap checks this first.
        /// </summary>
        private bool CanDraw()
        {
            if (beginUpdate || !isDrawOffsceen)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Redraws the whole offscreen bitmap and invalidates the whole control.
        /// </summary>
        private void UpdateOffscreenAll()
        {
            if (!CanDraw())
            {
                return;
            }

            long StopWatch = System.DateTime.Now.Ticks;

            var g = Graphics.FromImage(offscreen);
            DrawAll(g);
            g.Dispose();
            Invalidate();
        }

        /// <summary>
        /// DrawMoveNext invalidates the squares and stands it touched; the extra rectangle at the
        /// last carried-piece position clears whatever was drawn there during a mouse move.
        /// </summary>
        private void UpdateOffscreenMoveNext()
        {
            if (!CanDraw())
            {
                return;
            }

            var g = Graphics.FromImage(offscreen);

            startime = System.DateTime.Now.Ticks;
            DrawMoveNext(g);
            g.Dispose();
            Invalidate(new Rectangle(op.Xpos - komaWidth / 2, op.Ypos - komaHeight / 2, komaWidth, komaHeight));
        }


        /// <summary>
        /// DrawMovePrev invalidates everything it redraws, so no extra invalidation is needed here.
        /// </summary>
        private void UpdateOffscreenMovePrev()
        {
            if (!CanDraw())
            {
                return;
            }

            var g = Graphics.FromImage(offscreen);

            startime = System.DateTime.Now.Ticks;
            DrawMovePrev(g);
            g.Dispose();
        }


        /// <summary>
        /// Layers are drawn back to front: board, near stand, far stand, piece box. With a
        /// background image the bitmap is cleared to transparent so the background painted by
        /// OnPaintBackground shows through.
        /// </summary>
        private void DrawAll(Graphics g)
        {
            if (BackgroundImage != null)
            {
                g.Clear(Color.FromArgb(0, 0, 0, 0));
                // 背景描画は親にまかせる
            }
            else
            {
                g.Clear(BackColor);
            }

            DrawBan(g);
            DrawTemaeKomadai(g);
            DrawOkuKomadai(g);
            DrawPieceBox(g);
        }

        /// <summary>
        /// Order matters: board image first, then last-move highlights under the pieces, then the
        /// pieces, then grid lines and labels on top so the highlights never cover them.
        /// </summary>
        private void DrawBan(Graphics g)
        {
            DrawBackgroundImage(g, boardBitmap, banRect);

            int masu_org_x = banRect.X + banMarginX;
            int masu_org_y = banRect.Y + banMarginY;

            MoveData lastmove = position?.MoveLast ?? new MoveData();
            // Passes are not highlighted, and a drop highlights only its destination because it
            // has no source square.
            if (lastmove.MoveType.IsMoveWithoutPass())
            {
                DrawBoardHilight(g, lastmove.ToSquare, HilightToSquare);
                if (!lastmove.MoveType.HasFlag(MoveType.DropFlag))
                {
                    DrawBoardHilight(g, lastmove.FromSquare, HilightFromSquare);
                }
            }

            if (position != null)
            {
                DrawPieces(g, masu_org_x, masu_org_y);
            }

            DrawBoardGridLine(g);
            DrawDanSujiString(g, masu_org_x, masu_org_y);
        }

        /// <summary>
        /// File numbers go above the board with 9 at the left in the normal view, and below it with
        /// 1 at the left when reversed. Rank labels go to the right of the board with the first
        /// rank at the top, or to the left with the ninth rank at the top when reversed.
        /// </summary>
        private void DrawDanSujiString(Graphics g, int masu_org_x, int masu_org_y)
        {
            using (StringFormat format = new StringFormat())
            {
                using (Font font = GetCoordFont(g))
                {
                    using (Brush brush = new SolidBrush(coordColor))
                    {
                        format.Alignment = StringAlignment.Center;
                        if (dispReverse)
                        {
                            // One pixel below the bottom grid line.
                            var y = masu_org_y + (masuHeight) * 9 + 1;
                            for (int i = 0, j = 1; i < 9; i++, j++)
                            {
                                var x = masu_org_x + masuWidth * i + masuWidth / 2;
                                g.DrawString(ArabiaSuji[j], font, brush, x, y, format);
                            }
                        }
                        else
                        {
                            // One font height plus one pixel above the top grid line.
                            var y = banRect.Y + banMarginY - (font.Height + 1);
                            for (int i = 0, j = 9; i < 9; i++, j--)
                            {
                                var x = masu_org_x + masuWidth * i + masuWidth / 2;
                                g.DrawString(ArabiaSuji[j], font, brush, x, y, format);
                            }
                        }

                        if (dispReverse)
                        {
                            format.Alignment = StringAlignment.Center;
                            format.LineAlignment = StringAlignment.Center;

                            // A quarter-square-wide box ending two pixels left of the grid,
                            // centered vertically on each rank.
                            var rect = new Rectangle(masu_org_x - masuWidth / 4 - 2, 0, masuWidth / 4, masuHeight);
                            for (int i = 0, j = 9; i < 9; i++, j--)
                            {
                                rect.Y = masu_org_y + masuHeight * i;
                                // Kanji numerals are the default; digits or letters are used only
                                // with the English move style and a rank style other than
                                // ChineseNumerals.
                                if (moveStyle == MoveStyle.English && rankStyle != RankStyle.ChineseNumerals)
                                {
                                    if (rankStyle == RankStyle.ArabicNumerals)
                                    {
                                        g.DrawString(ArabiaSuji[j], font, brush, rect, format);
                                    }
                                    else
                                    {
                                        g.DrawString(Alphabet[j], font, brush, rect, format);
                                    }
                                }
                                else
                                {
                                    g.DrawString(KanSuji[j], font, brush, rect, format);
                                }
                            }
                        }
                        else
                        {
                            format.Alignment = StringAlignment.Center;
                            format.LineAlignment = StringAlignment.Center;

                            // Two pixels right of the right grid line, a quarter square wide.
                            var x = masu_org_x + masuWidth * 9 + 2;
                            var rect = new Rectangle(x,0, masuWidth / 4, masuHeight);
                            for (int i = 0, j = 1; i < 9; i++, j++)
                            {
                                rect.Y = masu_org_y + masuHeight * i;
                                if (moveStyle == MoveStyle.English && rankStyle != RankStyle.ChineseNumerals)
                                {
                                    if (rankStyle == RankStyle.ArabicNumerals)
                                    {

                                        g.DrawString(ArabiaSuji[j], font, brush, rect, format);
                                    }
                                    else
                                    {
                                        g.DrawString(Alphabet[j], font, brush, rect, format);
                                    }
                                }
                                else
                                {
                                    g.DrawString(KanSuji[j], font, brush, rect, format);
                                }

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks view rows and columns, maps them to position coordinates, and skips empty squares
        /// and pieces currently sliding, because DrawAnimation paints those over the bitmap during
        /// Paint.
        /// </summary>
        private void DrawPieces(Graphics g, int masu_org_x, int masu_org_y)
        {
            for (int i = 0; i < 9; i++) // 段
            {
                for (int j = 0; j < 9; j++) // 筋
                {
                    int x = masu_org_x + j * masuWidth;
                    int y = masu_org_y + i * masuHeight;
                    // Centers the piece in its square; with the default sizes the offset is zero
                    // because pieces and squares are equally large.
                    int koma_org_x = x + (masuWidth - komaWidth) / 2;
                    int koma_org_y = y + (masuHeight - komaHeight) / 2;

                    int file;
                    int rank;
                    if (dispReverse)
                    {
                        file = ReverseFile(j);
                        rank = ReverseRank(i);
                    }
                    else
                    {
                        file = j;
                        rank = i;
                    }

                    int square = Square.Make(file, rank);
                    Piece piece = position.GetPiece(square);

                    if (piece == Piece.NoPiece || komaAnim.IsMoving(square, piece))
                    {
                        continue;
                    }

                    // The piece being carried from this square is left in place at half opacity
                    // while the opaque copy follows the mouse.
                    if (op.IsMovingFromBoard(square))
                    {
                        DrawPieceTrans(g, piece, koma_org_x, koma_org_y, komaWidth, komaHeight);
                    }
                    else
                    {
                        DrawPiece(g, piece, koma_org_x, koma_org_y, komaWidth, komaHeight);
                    }
                }
            }
        }
        /// <summary>
        /// Fills the far stand from the bottom up: slots go left to right and wrap to the row
        /// above, and counts are drawn rotated 180 degrees so they read from the far side. The
        /// seven hand types are visited starting from HI, stepping the Piece value down by one each
        /// slot.
        /// </summary>
        private void DrawOkuKomadai(Graphics g)
        {
            if (position == null)
            {
                return;
            }

            DrawBackgroundImage(g, standBitmap, okuKomadai);

            using (StringFormat format = new StringFormat())
            {
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;

                g.TextRenderingHint = TextRenderingHint.AntiAlias;
                // Top of the bottom row of slots.
                int max_y = okuKomadai.Y + okuKomadai.Height - masuHeight;
                int x = okuKomadai.X + (masuWidth - komaWidth) / 2;
                int y = max_y + (masuHeight - komaHeight) / 2;
                int dx = masuWidth;
                int dy = masuHeight;

                Piece piece = Piece.WHI;
                PlayerColor player = PlayerColor.White;

                if (dispReverse)
                {
                    piece = Piece.BHI;
                    player = PlayerColor.Black;
                }

                MoveData lastmove = position.MoveLast;
                using (var font_num = GetPieceNumFont(g))
                {
                    for (int i = 0; i < 7; i++)
                    {
                        int hand = 0;

                        // In the designer the counts are fixed at 2, 4, up to 14 so every slot and
                        // its number shows.
                        if (DesignMode)
                        {
                            hand = 2 + i * 2;
                        }
                        else
                        {
                            hand = position.GetHand(player, piece.ToHandIndex());
                        }

                        // Highlights the slot whose type this side dropped on the last move, with
                        // the same alpha weighting as the board's source-square highlight.
                        if (lastmove.Turn == player && lastmove.MoveType.HasFlag(MoveType.DropFlag)
                            && lastmove.Piece.ToHandIndex() == piece.ToHandIndex())
                        {
                            // Example: an opaque color with A = 255 gives 255 × 128 / 255 = 128.
                            var trans_lastpiececolor = Color.FromArgb(Math.Max(0, Math.Min(255, (lastPieceBackColor.A * HilightFromSquare / 255))), lastPieceBackColor);
                            using (Brush brush = new SolidBrush(trans_lastpiececolor))
                            {
                                g.FillRectangle(brush, x, y, komaWidth, komaHeight);
                            }
                        }

                        if (hand != 0)
                        {
                            // One copy is in flight, either sliding or carried, so the count shown
                            // excludes it.
                            if (komaAnim.IsMoving(piece) || op.IsMovingFromStand(piece))
                            {
                                // 動きの途中はデクリメントする
                                hand--;
                            }

                            // When the carried copy was the last one, the slot still shows a
                            // translucent ghost.
                            if (op.IsMovingFromStand(piece) && hand == 0)
                            {
                                DrawPieceTrans(g, piece, x, y, komaWidth, komaHeight);
                            }
                            else
                            {
                                DrawPiece(g, piece, x, y, komaWidth, komaHeight);
                            }

                            // A number is shown only for two or more pieces.
                            if (hand > 1)
                            {
                                g.ResetTransform();
                                // Moves the origin to the piece's right edge two thirds of the way
                                // down and turns the drawing upside down, so the count is centered
                                // on that point and reads from the far side.
                                g.TranslateTransform(x + komaWidth, y + komaHeight * 2 / 3);
                                g.RotateTransform(180);
                                DrawEdgeString2(g, hand.ToString(), font_num, Brushes.Black, Pens.White, new Point(0, 0), format);
                                g.ResetTransform();
                            }
                        }

                        x += dx;
                        // With the default layout the stand is 1.25 squares wide, so after one
                        // slot x plus a piece width passes the right edge and the next piece
                        // starts a new row; the seven single-slot rows exactly fill the stand's
                        // seven-square height.
                        if (x + komaWidth >= okuKomadai.X + okuKomadai.Width)
                        {
                            x = okuKomadai.X + (masuWidth - komaWidth) / 2;
                            y -= dy;
                        }

                        piece--;
                    }
                }

                g.TextRenderingHint = TextRenderingHint.SystemDefault;
            }
        }

        /// <summary>
        /// The near stand is filled from the top down, left to right, with upright counts; apart
        /// from that it mirrors DrawOkuKomadai.
        /// </summary>
        private void DrawTemaeKomadai(Graphics g)
        {
            if (position == null)
            {
                return;
            }

            DrawBackgroundImage(g, standBitmap, temaeKomadai);

            int dx;
            int dy;

            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;

            g.TextRenderingHint = TextRenderingHint.AntiAlias;
            int y = temaeKomadai.Y;
            int x = temaeKomadai.X + (masuWidth - komaWidth) / 2;
            dx = masuWidth;
            dy = masuHeight;

            Piece piece = Piece.BHI;
            PlayerColor player = PlayerColor.Black;

            if (dispReverse)
            {
                piece = Piece.WHI;
                player = PlayerColor.White;
            }

            MoveData lastmove = position.MoveLast;
            using (var font_num = GetPieceNumFont(g))
            {
                for (int i = 0; i < 7; i++)
                {
                    int hand = 0;

                    if (DesignMode)
                    {
                        hand = 2 + i * 2;
                    }
                    else
                    {
                        hand = position.GetHand(player, piece.ToHandIndex());
                    }

                    if (lastmove.Turn == player && lastmove.MoveType.HasFlag(MoveType.DropFlag)
                        && lastmove.Piece.ToHandIndex() == piece.ToHandIndex())
                    {
                        using (Brush brush = new SolidBrush(Color.FromArgb(Math.Max(0, Math.Min(255, (lastPieceBackColor.A * HilightFromSquare / 255))), lastPieceBackColor)))
                        {
                            g.FillRectangle(brush, x, y, komaWidth, komaHeight);
                        }
                    }

                    if (hand != 0)
                    {
                        if (komaAnim.IsMoving(piece) || op.IsMovingFromStand(piece))
                        {
                            // 動きの途中はデクリメントする
                            hand--;
                        }

                        if (op.IsMovingFromStand(piece) && hand == 0)
                        {
                            DrawPieceTrans(g, piece, x, y, komaWidth, komaHeight);
                        }
                        else
                        {
                            DrawPiece(g, piece, x, y, komaWidth, komaHeight);
                        }

                        if (hand > 1)
                        {
                            // The count is centered on the piece's right edge a quarter of the way
                            // down.
                            var p = new Point(x + komaWidth, y + komaHeight / 4);
                            DrawEdgeString2(g, hand.ToString(), font_num, Brushes.Black, Pens.White, p, format);
                        }
                    }

                    x += dx;
                    // Same wrapping rule as the far stand, but rows advance downward.
                    if (x + komaWidth >= temaeKomadai.Right)
                    {
                        x = temaeKomadai.X + (masuWidth - komaWidth) / 2;
                        y += dy;
                    }

                    piece--;
                }
            }

            g.TextRenderingHint = TextRenderingHint.SystemDefault;
            format.Dispose();
        }

        /// <summary>
        /// Drawn only in EDIT mode: a flat-colored area with its label at the bottom, then a
        /// two-column grid of the box contents, all drawn as Black pieces.
        /// </summary>
        private void DrawPieceBox(Graphics g)
        {
            if (position == null || shogiBanMode != ShogiBanMode.EDIT)
            {
                return;
            }

            using (Brush brush = new SolidBrush(Color.FromArgb(255, 209, 122)))
            {
                g.FillRectangle(brush, pieceBoxLeft);
            }

            using (StringFormat format = new StringFormat())
            {
                using (Font font = GetPieceBoxNumFont(g))
                {
                    format.Alignment = StringAlignment.Center;
                    format.LineAlignment = StringAlignment.Far;
                    g.DrawString(Properties.Resources.PieceBox_Text, font, Brushes.Black, pieceBoxLeft, format);
                }
            }

            using (StringFormat format = new StringFormat())
            {
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                int y = pieceBoxLeft.Y;
                // The header has no step; pt is decremented once per cell inside, so cell k,
                // counted left to right and top to bottom from 0, holds type OU minus k, and the
                // loop stops once pt drops below FU.
                for (PieceType pt = PieceType.OU; pt >= PieceType.FU; )
                {
                    int x = pieceBoxLeft.X;
                    for (int i = 0; i < 2; i++)
                    {
                        int num = pieceBox.Box[(int)pt];
                        if (num != 0)
                        {
                            var piece = PieceExtensions.MakePiece(pt, PlayerColor.Black);
                            // A piece carried out of the box is not subtracted from Box until it
                            // is dropped, so one is subtracted here for display only.
                            if (op.IsMovingFromBox(pt))
                            {
                                // 動きの途中はデクリメントする
                                num--;
                            }

                            if (op.IsMovingFromBox(pt) && num == 0)
                            {
                                DrawPieceTrans(g, piece, x, y, pieceBoxPiece.Width, pieceBoxPiece.Height);
                            }
                            else if(num != 0)
                            {
                                DrawPiece(g, piece, x, y, pieceBoxPiece.Width, pieceBoxPiece.Height);
                            }
                        }

                        // Counts are drawn only for two or more; num stays 0 for empty cells, so
                        // nothing is drawn there.
                        if (num > 1)
                        {
                            using (Font font = GetPieceBoxNumFont(g))
                            {
                                var p = new Point(x + pieceBoxPiece.Width * 3 / 4, y + pieceBoxPiece.Height / 4);
                                DrawEdgeString2(g, num.ToString(), font, Brushes.Black, Pens.White, p, format);
                            }
                        }

                        x += pieceBoxSquare.Width;
                        pt--;
                    }

                    y += pieceBoxSquare.Height;
                }
            }
        }

        private void DrawAnimation(Graphics g)
        {
            // Passes have no piece to slide, so nothing is drawn for them.
            if (komaAnim.IsAnimation() && komaAnim.MoveData.MoveType != MoveType.Pass)
            {
                DrawPiece(g, komaAnim.MoveData.Piece, komaAnim.NowPoint.X, komaAnim.NowPoint.Y, komaWidth, komaHeight);
            }
        }

        /// <summary>
        /// The source rectangle is rect's size clipped to the bitmap: a bitmap larger than rect is
        /// cropped at its top-left and drawn at 1:1, a smaller one is stretched. Example: a
        /// 646-pixel-wide rect over an 800-pixel-wide bitmap copies source columns 0 to 645.
        /// </summary>
        private void DrawBackgroundImage(Graphics g, Bitmap bmp, Rectangle rect)
        {
            int maxWidth = bmp.Width;
            int maxHeight = bmp.Height;

            if (rect.Width <= maxWidth)
            {
                maxWidth = rect.Width;
            }

            if (rect.Height <= maxHeight)
            {
                maxHeight = rect.Height;
            }

            // SourceCopy replaces the destination pixels, alpha included, so the image does not
            // blend with what was drawn before; the default SourceOver is restored afterwards.
            g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
            g.DrawImage(bmp, rect, new Rectangle(0, 0, maxWidth, maxHeight), GraphicsUnit.Pixel);
            g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
        }

        /// <summary>
        /// Outer frame 2 pixels wide, eight 1-pixel lines each way inside, and four star points at
        /// the intersections after the third and sixth files and ranks.
        /// </summary>
        private void DrawBoardGridLine(Graphics g)
        {
            int masu_org_x = banRect.X + banMarginX;
            int masu_org_y = banRect.Y + banMarginY;

            Rectangle board = new Rectangle(masu_org_x, masu_org_y, masuWidth * 9, masuHeight * 9);
            using (Pen pen = new Pen(ruleLineColor, 2))
            {
                g.DrawRectangle(pen, board);
            }

            using (Pen pen = new Pen(ruleLineColor))
            {
                int y;

                for (int i = 1; i < 9; i++)
                {
                    y = masu_org_y + i * masuHeight;
                    g.DrawLine(pen, masu_org_x, y, masu_org_x + board.Width, y);
                }

                int x;
                for (int j = 1; j < 9; j++)
                {
                    x = masu_org_x + j * masuWidth;
                    g.DrawLine(pen, x, masu_org_y, x, masu_org_y + board.Height);
                }
            }

            using (Brush brush = new SolidBrush(ruleLineColor))
            {
                int centerspotsize = masuWidth / 10;

                // Forced even so half of it centers the dot exactly: 124/10 = 12 stays 12, while
                // 32/10 = 3 becomes 4.
                if ((centerspotsize & 1) == 1)
                {
                    centerspotsize++;
                }

                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.FillEllipse(brush, masu_org_x + masuWidth * 3 - (centerspotsize / 2), masu_org_y + masuHeight * 3 - (centerspotsize / 2), centerspotsize, centerspotsize);
                g.FillEllipse(brush, masu_org_x + masuWidth * 3 - (centerspotsize / 2), masu_org_y + masuHeight * 6 - (centerspotsize / 2), centerspotsize, centerspotsize);
                g.FillEllipse(brush, masu_org_x + masuWidth * 6 - (centerspotsize / 2), masu_org_y + masuHeight * 3 - (centerspotsize / 2), centerspotsize, centerspotsize);
                g.FillEllipse(brush, masu_org_x + masuWidth * 6 - (centerspotsize / 2), masu_org_y + masuHeight * 6 - (centerspotsize / 2), centerspotsize, centerspotsize);
                g.SmoothingMode = SmoothingMode.Default;
            }
        }

        /// <summary>
        /// Pixel rectangle of a board square in the current orientation.
        /// </summary>
        private Rectangle GetSquqreRect(int square)
        {
            int masu_org_x = banRect.X + banMarginX;
            int masu_org_y = banRect.Y + banMarginY;

            int rank = square.RankOf();
            int file = square.FileOf();

            if (dispReverse)
            {
                rank = ReverseRank(rank);
                file = ReverseFile(file);
            }

            int x = masu_org_x + file * masuWidth;
            int y = masu_org_y + rank * masuHeight;
            Rectangle rect = new Rectangle(x, y, masuWidth, masuHeight);

            return rect;
        }

        /// <summary>
        /// Clips to one square and redraws the whole board image, which restores just that square's
        /// background and erases any old highlight or piece there.
        /// </summary>
        private void DrawBanBG(Graphics g, int square)
        {
            Rectangle rect = GetSquqreRect(square);

            g.SetClip(rect);
            DrawBackgroundImage(g, boardBitmap, banRect);
            g.ResetClip();
        }

        /// <summary>
        /// No highlight is painted while an animation is running. The alpha is LastPieceBackColor's
        /// alpha scaled by the given weight out of 255.
        /// </summary>
        private void DrawBoardHilight(Graphics g, int square, int alpha)
        {
            if (!komaAnim.IsAnimation())
            {
                alpha = Math.Max(0, Math.Min(255, (lastPieceBackColor.A * alpha / 255)));
                var trans_lastPiececolor = Color.FromArgb(alpha, lastPieceBackColor);
                using (Brush brush = new SolidBrush(trans_lastPiececolor))
                {
                    g.FillRectangle(brush, GetSquqreRect(square));
                }
            }
        }


        private void InvalidateMasu(Graphics g, int square)
        {
            Invalidate(GetSquqreRect(square));
        }


        /// <summary>
        /// 次の局面の移動予想（緑色の矢印）をクリアする
        /// </summary>
        private void InvalidateNextMoveArrow()
        {
            // Rebuilds the list DrawNextMoveArrow would draw, the selected next move first and
            // then the other branches, and invalidates their arrow shapes.
            if (notation.MoveCurrent.ChildCurrent != null
                && notation.MoveCurrent.ChildCurrent.MoveType.IsMoveWithoutPass())
            {
                List<MoveData> moves = new List<MoveData>();
                moves.Add(notation.MoveCurrent.ChildCurrent);
                foreach (MoveNode node in notation.MoveCurrent.Children)
                {
                    if (notation.MoveCurrent.ChildCurrent != node)
                    {
                        moves.Add(node);
                    }
                }

                InvalidateArrow(moves, moves.Count, 2);
            }

            // Arrows drawn in the last paint may belong to a different position, so their regions
            // are cleared too and the list is forgotten.
            if (nextMoveList != null)
            {
                InvalidateArrow(nextMoveList, nextMoveList.Count, 2);
                nextMoveList = null;
            }
        }

        /// <summary>
        /// Recomputes the same geometry as DrawHintArrow but invalidates a padded rectangle around
        /// each arrow instead of drawing it. The first arrow is larger: penwidth 2 gives scale 2/3,
        /// then penwidth halves to 1 for the rest, giving scale 1/3.
        /// </summary>
        private void InvalidateArrow(List<MoveData> moves, int max, int penwidth)
        {
            if (moves.Count == 0)
            {
                return;
            }

            if (max > moves.Count)
            {
                max = moves.Count;
            }

            for (int i = 0; i < max; i++)
            {
                float scale = penwidth / 3.0f;

                using (GraphicsPath path = new GraphicsPath())
                {
                    MoveData move = moves[i];
                    if (!move.MoveType.IsMove())
                    {
                        // The list is processed up to the first entry that is not a move.
                        break;
                    }

                    Point from;
                    Point to;
                    if (move.MoveType.HasFlag(MoveType.DropFlag))
                    {
                        from = GetStandPosCenter(move.Piece);
                        to = GetSquarePosCenter(move.ToSquare);
                    }
                    else
                    {
                        from = GetSquarePosCenter(move.FromSquare);
                        to = GetSquarePosCenter(move.ToSquare);
                    }

                    // The tail starts a quarter square from the source center, toward the target,
                    // so it does not cover the middle of the source piece.
                    if (from.X < to.X)
                    {
                        from.X += masuWidth / 4;
                    }
                    else if (from.X != to.X)
                    {
                        from.X -= masuWidth / 4;
                    }

                    if (from.Y < to.Y)
                    {
                        from.Y += masuHeight / 4;
                    }
                    else if (from.Y != to.Y)
                    {
                        from.Y -= masuHeight / 4;
                    }

                    float width = (float)masuWidth / 3 * scale;
                    float height = (float)masuHeight / 3 * scale;
                    float length = (float)Math.Sqrt(Math.Pow((from.X - to.X), 2) + Math.Pow((from.Y - to.Y), 2));
                    // In the arrow's own frame the shaft runs along +y from 0 to length; this
                    // rectangle covers the widest part, ±0.9 × width, plus 2 pixels on every side
                    // for the outline.
                    PointF p0 = new PointF(-width * 0.9f - 2, length + 2);
                    PointF p1 = new PointF(-width * 0.9f - 2, -2);
                    PointF p2 = new PointF(width * 0.9f + 2, -2);
                    PointF p3 = new PointF(width * 0.9f + 2, length + 2);
                    path.StartFigure();
                    path.AddLine(p0, p1);
                    path.AddLine(p1, p2);
                    path.AddLine(p2, p3);
                    path.AddLine(p3, p0);
                    path.CloseFigure();

                    Matrix matrix = new Matrix();
                    // Turns the local +y axis onto the from-to direction: atan2(-dx, dy) is 0
                    // degrees for an arrow pointing straight down and -90 degrees for one pointing
                    // right. The path is rotated about its tail and then moved to the tail point.
                    float angle = (float)(Math.Atan2(-(to.X - from.X), (to.Y - from.Y)) * 180 / Math.PI);
                    matrix.Translate(from.X, from.Y);
                    matrix.Rotate(angle);
                    path.Transform(matrix);

                    using (Region region = new Region(path))
                    {
                        Invalidate(region);
                    }

                    // Same halving as DrawHintArrow, so the erased regions match the drawn arrows.
                    if (penwidth >= 2)
                    {
                        penwidth >>= 1;
                    }
                }
            }
        }

        /// <summary>
        /// Repaints where the carried piece came from, at full opacity, and the area where it was
        /// last drawn under the cursor. Stand pieces are found by comparing the piece's color with
        /// the near color; other pieces repaint FromSquare.
        /// </summary>
        private void RedrawFromPiece()
        {
            if (op.BoardArea == BoardArea.TEMAE_STAND || op.BoardArea == BoardArea.OKU_STAND)
            {
                if (op.Piece.ColorOf() == temaePlayerColor)
                {
                    UpdataOffscreenTemaeStand();
                }
                else
                {
                    UpdataOffscreenOkuStand();
                }
                Invalidate(new Rectangle(op.Xpos - komaWidth / 2, op.Ypos - komaHeight / 2, komaWidth, komaHeight));
                return;
            }

            UpdataOffscreenSquare(op.FromSquare);
            Invalidate(new Rectangle(op.Xpos - komaWidth / 2, op.Ypos - komaHeight / 2, komaWidth, komaHeight));
        }

        /// <summary>
        /// Clears the old last move's squares by repainting them without highlight, then paints the
        /// new last move with highlights and pieces, invalidating each square as it goes. The grid
        /// is drawn again last because DrawBanBG painted over its lines.
        /// </summary>
        private void DrawMoveNext(Graphics g)
        {
            MoveData lastmove = position.MoveLast;
            MoveData prevmove = movePrev;
            if (prevmove.MoveType.IsMoveWithoutPass())
            {
                DrawBanBG(g, prevmove.ToSquare);
                DrawPiece(g, prevmove.ToSquare);
                InvalidateMasu(g, prevmove.ToSquare);
                if (!prevmove.MoveType.HasFlag(MoveType.DropFlag))
                {
                    DrawBanBG(g, prevmove.FromSquare);
                    DrawPiece(g, prevmove.FromSquare);
                    InvalidateMasu(g, prevmove.FromSquare);
                }
            }

            if (lastmove.MoveType.IsMoveWithoutPass())
            {
                DrawBanBG(g, lastmove.ToSquare);
                DrawBoardHilight(g, lastmove.ToSquare, HilightToSquare);
                DrawPiece(g, lastmove.ToSquare);
                InvalidateMasu(g, lastmove.ToSquare);
                if (!lastmove.MoveType.HasFlag(MoveType.DropFlag))
                {
                    DrawBanBG(g, lastmove.FromSquare);
                    DrawBoardHilight(g, lastmove.FromSquare, HilightFromSquare);
                    // The source square gets a highlight but no piece, since a move leaves it
                    // empty.
                    InvalidateMasu(g, lastmove.FromSquare);
                }
            }

            // A drop or capture changes a hand count, and a previous drop left a stand highlight
            // that must be removed, so both stands are redrawn in these cases.
            if (lastmove.MoveType.HasFlag(MoveType.DropFlag)
                || lastmove.MoveType.HasFlag(MoveType.Capture)
                || prevmove.MoveType.HasFlag(MoveType.DropFlag))
            {
                DrawTemaeKomadai(g);
                DrawOkuKomadai(g);
                Invalidate(okuKomadai);
                Invalidate(temaeKomadai);
            }

            DrawBoardGridLine(g);
        }


        /// <summary>
        /// Collects the squares of the current last move and of the move just undone, then repaints
        /// each once: 0 marks the current destination, 1 its source, 2 and 3 the undone move's
        /// squares, and only 0 and 1 get highlights.
        /// </summary>
        private void DrawMovePrev(Graphics g)
        {
            MoveData[] moves = new MoveData[] { position.MoveLast, movePrev };
            Dictionary<int, int> sqlist = new Dictionary<int, int>();
            bool captureOku = false;
            bool captureTemae = false;
            int num = 0;

            /*
             * captureがあるとき先手持ち駒と後手持ち駒を再描画しないと
             * 盤面に残像が残ってしまう
             */
            foreach (MoveData move in moves)
            {
                if (move != null && move.MoveType.IsMoveWithoutPass())
                {
                    // The first move listed wins, so a square shared by both moves keeps the
                    // current move's highlight.
                    if (!sqlist.ContainsKey(move.ToSquare))
                    {
                        sqlist[move.ToSquare] = num;
                    }

                    // A drop changes the dropping side's stand and a capture changes the capturing
                    // side's stand, so both set the flag for the mover's side.
                    if (move.MoveType.HasFlag(MoveType.DropFlag))
                    {
                        if (move.Turn == temaePlayerColor)
                        {
                            captureTemae = true;
                        }
                        else
                        {
                            captureOku = true;
                        }
                    }
                    else
                    {
                        if (!sqlist.ContainsKey(move.FromSquare))
                        {
                            sqlist[move.FromSquare] = num + 1;
                        }

                        if (move.MoveType.HasFlag(MoveType.Capture))
                        {
                            if (move.Turn == temaePlayerColor)
                            {
                                captureTemae = true;
                            }
                            else
                            {
                                captureOku = true;
                            }
                        }
                    }
                }

                // Each move reserves two marker values, one for its destination and one for its
                // source.
                num += 2;
            }

            foreach (var kv in sqlist)
            {
                DrawBanBG(g, kv.Key);

                if (kv.Value == 0)
                {
                    DrawBoardHilight(g, kv.Key, HilightToSquare);
                }
                else if (kv.Value == 1)
                {
                    DrawBoardHilight(g, kv.Key, HilightFromSquare);
                }

                DrawPiece(g, kv.Key);
                InvalidateMasu(g, kv.Key);
            }


            if (captureTemae)
            {
                DrawTemaeKomadai(g);
                Invalidate(temaeKomadai);
            }

            if (captureOku)
            {
                DrawOkuKomadai(g);
                Invalidate(okuKomadai);
            }

            DrawBoardGridLine(g);
        }

        /// <summary>
        /// Partial redraw of the near stand, invalidating only its rectangle.
        /// </summary>
        private void UpdataOffscreenTemaeStand()
        {
            if (!CanDraw())
            {
                return;
            }

            startime = System.DateTime.Now.Ticks;

            var g = Graphics.FromImage(offscreen);
            DrawTemaeKomadai(g);
            g.Dispose();
            Invalidate(temaeKomadai);
        }

        /// <summary>
        /// Partial redraw of the far stand, invalidating only its rectangle.
        /// </summary>
        private void UpdataOffscreenOkuStand()
        {
            if (!CanDraw())
            {
                return;
            }

            startime = System.DateTime.Now.Ticks;

            var g = Graphics.FromImage(offscreen);
            DrawOkuKomadai(g);
            g.Dispose();
            Invalidate(okuKomadai);
        }

        /// <summary>
        /// Repaints one square and its piece, then the grid over the whole board, since the
        /// background repaint covered the lines.
        /// </summary>
        private void UpdataOffscreenSquare(int square)
        {
            if (!CanDraw())
            {
                return;
            }

            startime = System.DateTime.Now.Ticks;

            var g = Graphics.FromImage(offscreen);
            DrawBanBG(g, square);
            DrawPiece(g, square);
            InvalidateMasu(g, square);
            DrawBoardGridLine(g);
            g.Dispose();
        }

        /// <summary>
        /// Outside EDIT mode DrawPieceBox draws nothing, but the box rectangle is still
        /// invalidated.
        /// </summary>
        private void DrawOffscreenPieceBox()
        {
            if (!CanDraw())
            {
                return;
            }

            startime = System.DateTime.Now.Ticks;

            var g = Graphics.FromImage(offscreen);
            DrawPieceBox(g);
            g.Dispose();
            Invalidate(pieceBoxLeft);
        }

        /// <summary>
        /// Works out for each arrow kind whether it applies to the current position, then repaints
        /// the whole control if any applies or if one was drawn last time and no longer applies, so
        /// stale arrows are erased.
        /// </summary>
        private void UpdateArrow()
        {
            bool hintdrawmove = false;
            bool bookdrawmove = false;
            bool anadrawmove = false;

            if (hintInfo != null && hintDisp && hintInfo.MoveCurrent != null)
            {
                hintdrawmove = hintInfo.IsEqual(position.HashKey, position.MoveLast);
            }

            if (analyzeArrowInfo != null && analyzeDisp && analyzeArrowInfo.MoveCurrent != null)
            {
                anadrawmove = analyzeArrowInfo.IsEqual(position.HashKey, position.MoveLast);
            }

            if (bookState != null)
            {
                bookdrawmove = bookState.Equals(position.HashKey);
            }

            if (hintdrawmove || drawHintArrowFlag != hintdrawmove || bookdrawmove || drawBookArrowFlag != bookdrawmove ||
                anadrawmove || drawAnalyzeArrowFlag != anadrawmove)
            {

                Invalidate();
            }

            // Next-move arrows are handled by region instead of a full repaint.
            if (nextMoveDisp || nextMoveList != null)
            {
                InvalidateNextMoveArrow();
            }
        }

        /// <summary>
        /// Maps a Piece value to an index into komaImageList: the value minus 1, with 8 more for
        /// BOU. When reversed, the ±16 moves between the first two rows of the sheet and the last
        /// two, so each side's pieces get the other side's images.
        /// </summary>
        private int ImageFromPiece(Piece piece)
        {
            int image_i = (int)piece;

            if (piece == Piece.BOU)
            {
                image_i += 8;
            }

            if (dispReverse)
            {
                if (!piece.HasFlag(Piece.WhiteFlag))
                {
                    image_i += 16;
                }
                else
                {
                    image_i -= 16;
                }
            }

            image_i--;

            return image_i;
        }

        private void DrawPiece(Graphics g, Piece piece, int x, int y, int width, int height)
        {
            int image_i = 0;

            image_i = ImageFromPiece(piece);
            // Indexes outside the list, such as the -1 that NoPiece would give, draw nothing.
            if (image_i >= 0 && image_i < komaImageList.Count)
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.DrawImage(komaImageList[image_i], x, y, width, height);
                g.SmoothingMode = SmoothingMode.Default;
            }
        }

        private void DrawPieceTrans(Graphics g, Piece piece, int x, int y, int width, int height)
        {
            int image_i = 0;

            image_i = ImageFromPiece(piece);
            if (image_i >= 0 && image_i < komaImageList.Count)
            {
                Bitmap bm = komaImageList[image_i];
                Rectangle dest_rect = new Rectangle(x, y, width, height);
                g.DrawImage(bm, dest_rect, 0, 0, bm.Width, bm.Height, GraphicsUnit.Pixel, imageAttrTrans);
            }
        }

        /// <summary>
        /// Square-based variant used by partial redraws; like DrawPieces it skips sliding pieces
        /// and draws a carried piece's source translucently.
        /// </summary>
        private void DrawPiece(Graphics g, int square)
        {
            Piece piece = position.GetPiece(square);

            if (piece != Piece.NoPiece)
            {
                int masu_org_x = banRect.X + banMarginX;
                int masu_org_y = banRect.Y + banMarginY;
                int rank = square.RankOf();
                int file = square.FileOf();

                if (dispReverse)
                {
                    rank = ReverseRank(rank);
                    file = ReverseRank(file);
                }

                int x = masu_org_x + file * masuWidth;
                int y = masu_org_y + rank * masuHeight;
                int koma_org_x = x + (masuWidth - komaWidth) / 2;
                int koma_org_y = y + (masuHeight - komaHeight) / 2;

                if (!komaAnim.IsMoving(square, piece))
                {
                    if (op.IsMovingFromBoard(square))
                    {
                        DrawPieceTrans(g, piece, koma_org_x, koma_org_y, komaWidth, komaHeight);
                    }
                    else
                    {
                        DrawPiece(g, piece, koma_org_x, koma_org_y, komaWidth, komaHeight);
                    }
                }
            }
        }

        /// <summary>
        /// Returns Square.SquareNum for a point off the grid or when no notation is set.
        /// </summary>
        private int GetBoardPos(int mouse_x, int mouse_y)
        {
            int masu_x;
            int masu_y;

            if (notation == null)
            {
                return Square.SquareNum;
            }

            // The inner area is exactly nine squares: with square width 124, banRect is 1188 wide
            // and a margin of 36 on each side leaves 1116 = 9 × 124.
            if (mouse_x < banRect.X + banMarginX || mouse_x > banRect.Right - banMarginX)
            {
                return Square.SquareNum;
            }

            if (mouse_y < banRect.Y + banMarginY || mouse_y > banRect.Bottom - banMarginY)
            {
                return Square.SquareNum;
            }

            masu_x = (mouse_x - (banRect.X + banMarginX)) / masuWidth;
            masu_y = (mouse_y - (banRect.Y + banMarginY)) / masuHeight;

            // Needed because the edge comparisons are inclusive: a point on the far grid line
            // divides to 9.
            if (masu_y < 0 || masu_y >= 9)
            {
                return Square.SquareNum;
            }

            if (masu_x < 0 || masu_x >= 9)
            {
                return Square.SquareNum;
            }

            if (dispReverse)
            {
                masu_x = ReverseFile(masu_x);
                masu_y = ReverseRank(masu_y);
            }

            return Square.Make(masu_x, masu_y);
        }

        /// <summary>
        /// Walks the same slots as DrawTemaeKomadai, top down from HI, and returns the type of the
        /// first slot whose square-sized box, measured from the stand's left edge, contains the
        /// point.
        /// </summary>
        private PieceType GetPieceFromPieceStandTemae(int mouse_x, int mouse_y)
        {
            int masu_org_x = temaeKomadai.X;
            int masu_org_y = temaeKomadai.Y;

            if (notation == null)
            {
                return PieceType.NoPieceType;
            }

            int dx = masuWidth;
            int dy = masuHeight;

            PieceType piece = PieceType.HI;
            for (int i = 0; i < 7; i++)
            {
                if (mouse_x >= masu_org_x && mouse_x <= masu_org_x + masuWidth
                    && mouse_y >= masu_org_y && mouse_y <= masu_org_y + masuHeight)
                {
                    return piece;
                }

                masu_org_x += dx;
                if (masu_org_x + masuWidth >= temaeKomadai.Right)
                {
                    masu_org_x = temaeKomadai.X;
                    masu_org_y += dy;
                }

                piece--;
            }

            return PieceType.NoPieceType;
        }

        /// <summary>
        /// Checks slots from the stand's top left downward while counting up from FU, the reverse
        /// of DrawOkuKomadai's bottom-up, HI-first order.
        /// </summary>
        private PieceType GetPieceFromPieceStandOku(int mouse_x, int mouse_y)
        {
            int masu_org_x = okuKomadai.X;
            int masu_org_y = okuKomadai.Y;

            if (notation == null)
            {
                return PieceType.NoPieceType;
            }

            int dx = masuWidth;
            int dy = masuHeight;

            PieceType piece = PieceType.FU;
            for (int i = 0; i < 7; i++)
            {
                if (mouse_x >= masu_org_x && mouse_x <= masu_org_x + masuWidth
                    && mouse_y >= masu_org_y && mouse_y <= masu_org_y + masuHeight)
                {
                    return piece;
                }

                masu_org_x += dx;
                if (masu_org_x + masuWidth >= okuKomadai.Right)
                {
                    masu_org_x = okuKomadai.X;
                    masu_org_y += dy;
                }

                piece++;
            }

            return PieceType.NoPieceType;
        }

        /// <summary>
        /// Cell index is row × 2 + column, and the type is 8 minus that index; an index of 8 or
        /// more gives NoPieceType. Example: the second row, second column is index 3, giving type
        /// value 5.
        /// </summary>
        private PieceType GetPieceFromPieceBox(int mouse_x, int mouse_y)
        {
            if (notation == null)
            {
                return PieceType.NoPieceType;
            }

            if (!pieceBoxLeft.Contains(mouse_x, mouse_y))
            {
                return PieceType.NoPieceType;
            }

            int pt = (mouse_y - pieceBoxLeft.Y) / pieceBoxSquare.Height * 2;
            pt += (mouse_x - pieceBoxLeft.X) / pieceBoxSquare.Width;

            pt = 8 - pt;
            if (pt < 1)
            {
                return PieceType.NoPieceType;
            }

            return (PieceType)pt;
        }

        /// <summary>
        /// マス位置を求める
        /// </summary>
        /// <param name="square">マス</param>
        /// <returns>マスの位置(位置は駒の中心の座標)</returns>
        private Point GetSquarePosCenter(int square)
        {
            // Center of the piece image on a square, used as the anchor for arrows.
            Point p = GetBoardPosFromSquare(square);
            p.X += komaWidth / 2;
            p.Y += komaHeight / 2;

            return p;
        }

        /// <summary>
        /// マス位置を求める
        /// </summary>
        /// <param name="square">マス</param>
        /// <returns>マスの位置(位置は駒の左上の座標)</returns>
        private Point GetBoardPosFromSquare(int square)
        {
            // Top-left of the piece image on a square in the current orientation, used by the
            // animation and the arrow code.
            int masu_org_x = banRect.X + banMarginX;
            int masu_org_y = banRect.Y + banMarginY;

            int rank = square.RankOf();
            int file = square.FileOf();

            if (dispReverse)
            {
                rank = ReverseRank(rank);
                file = ReverseRank(file);
            }

            int dx = masu_org_x + file * masuWidth;
            int dy = masu_org_y + rank * masuHeight;
            int koma_x = dx + (masuWidth - komaWidth) / 2;
            int koma_y = dy + (masuHeight - komaHeight) / 2;

            return new Point(koma_x, koma_y);
        }

        /// <summary>
        /// 持ち駒位置を求める
        /// </summary>
        /// <param name="piece">取得する持ち駒</param>
        /// <returns>持ち駒の中心の座標</returns>
        private Point GetStandPosCenter(Piece piece)
        {
            Point p = GetStandPos(piece);
            p.X += komaWidth / 2;
            p.Y += komaHeight / 2;

            return p;
        }

        /// <summary>
        /// 持ち駒位置を求める
        /// </summary>
        /// <param name="piece">取得する持ち駒</param>
        /// <returns>持ち駒の左上の座標</returns>
        private Point GetStandPos(Piece piece)
        {
            // Repeats the stand layout walk of the drawing routines until it reaches the requested
            // piece; a piece that never matches ends on the slot after the seventh.
            int dx;
            int dy;
            int x;
            int y;

            if (temaePlayerColor == piece.ColorOf())
            {
                y = temaeKomadai.Y;
                x = temaeKomadai.X + (masuWidth - komaWidth) / 2;
                dx = masuWidth;
                dy = masuHeight;

                Piece p = Piece.BHI;
                if (dispReverse)
                {
                    p = Piece.WHI;
                }

                for (int i = 0; i < 7; i++)
                {
                    if (piece == p)
                    {
                        break;
                    }

                    x += dx;
                    if (x + komaWidth >= temaeKomadai.Right)
                    {
                        x = temaeKomadai.X + (masuWidth - komaWidth) / 2;
                        y += dy;
                    }

                    p--;
                }
            }
            else
            {
                int max_y = okuKomadai.Y + okuKomadai.Height - masuHeight;
                x = okuKomadai.X + (masuWidth - komaWidth) / 2;
                y = max_y + (masuHeight - komaHeight) / 2;
                dx = masuWidth;
                dy = masuHeight;

                Piece p = Piece.WHI;
                if (dispReverse)
                {
                    p = Piece.BHI;
                }

                for (int i = 0; i < 7; i++)
                {
                    if (p == piece)
                    {
                        break;
                    }

                    x += dx;
                    if (x + komaWidth >= okuKomadai.X + okuKomadai.Width)
                    {
                        x = okuKomadai.X + (masuWidth - komaWidth) / 2;
                        y -= dy;
                    }

                    p--;
                }
            }

            return new Point(x, y);
        }

        /// <summary>
        /// 駒箱の駒の左上座標を求める
        /// </summary>
        /// <param name="pt">取得する駒箱の駒</param>
        /// <returns>駒箱の駒の左上の座標</returns>
        private Point GetPieceBoxPos(PieceType pt)
        {
            // Index n = 8 - pt; y moves down half a cell height per step and an odd n moves half a
            // cell width right. Example: pt = 5 gives n = 3, so y grows by height × 3 / 2 and x by
            // half a cell.
            int x = pieceBoxLeft.Left;
            int y = pieceBoxLeft.Top;
            var n = (byte)( 8 - (byte)pt);
            y += pieceBoxSquare.Height * n / 2;
            if((n & 1) == 1)
            {
                x += pieceBoxSquare.Width / 2;
            }

            return new Point(x, y);
        }

        /// <summary>
        /// 駒箱の駒の中心座標を求める
        /// </summary>
        /// <param name="pt">取得する駒箱の駒</param>
        /// <returns>駒箱の駒の中心座標</returns>
        private Point GetPieceBoxCenter(PieceType pt)
        {
            var p = GetPieceBoxPos(pt);
            p.X += pieceBoxSquare.Width / 2;
            p.Y += pieceBoxSquare.Height / 2;

            return p;
        }

        /// <summary>
        /// Draws nothing unless the book entry belongs to the current position. All arrows are
        /// drawn first and the weight numbers second, so the numbers stay on top.
        /// </summary>
        private void DrawBookArrow(Graphics g)
        {
            if (!bookState.Equals(position.HashKey))
            {
                return;
            }

            // Pen widths are given at 96 DPI and shrink on higher-DPI surfaces.
            float scale = 96.0f / g.DpiX;
            drawBookArrowFlag = true;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (Font font = GetWeightFont(g))
            {
                using (Pen pen = new Pen(Color.Lime, 2f))
                {
                    using (StringFormat format = new StringFormat())
                    {
                        format.Alignment = StringAlignment.Center;
                        format.LineAlignment = StringAlignment.Center;
                        pen.CustomEndCap = new AdjustableArrowCap(4, 4, false);

                        int sum = 0;
                        foreach (var move in bookState.Moves)
                        {
                            sum += move.Weight;
                        }
                        foreach (var move in bookState.Moves)
                        {
                            int weight = move.Weight;
                            // Weights are normalized to a total of 10000 only when the total
                            // exceeds it.
                            if (sum > 10000)
                            {
                                weight = move.Weight * 10000 / sum;
                            }
                            // Weights up to 3333 get the thin 2-pixel pen; above that the width
                            // grows linearly, e.g. 5000 gives 3 × scale and 10000 gives 6 × scale.
                            if (weight <= 3333)
                            {
                                pen.Width = 2f * scale;
                            }
                            else
                            {
                                pen.Width = 6f * scale * weight / 10000f;
                            }

                            Point from;
                            Point to;
                            if (move.MoveType.HasFlag(MoveType.DropFlag))
                            {
                                from = GetStandPosCenter(move.Piece);
                                to = GetSquarePosCenter(move.To);
                            }
                            else
                            {
                                from = GetSquarePosCenter(move.From);
                                to = GetSquarePosCenter(move.To);
                            }

                            // Both ends are pulled a quarter square toward each other so the arrow
                            // sits between the pieces.
                            if (from.X < to.X)
                            {
                                from.X += masuWidth / 4;
                                to.X -= masuWidth / 4;
                            }
                            else if (from.X != to.X)
                            {
                                from.X -= masuWidth / 4;
                                to.X += masuWidth / 4;
                            }

                            if (from.Y < to.Y)
                            {
                                from.Y += masuHeight / 4;
                                to.Y -= masuHeight / 4;
                            }
                            else if (from.Y != to.Y)
                            {
                                from.Y -= masuHeight / 4;
                                to.Y += masuHeight / 4;
                            }

                            g.DrawLine(pen, from, to);
                        }

                        foreach (var move in bookState.Moves)
                        {
                            Point from;
                            Point to;
                            if (move.MoveType.HasFlag(MoveType.DropFlag))
                            {
                                from = GetStandPosCenter(move.Piece);
                                to = GetSquarePosCenter(move.To);
                            }
                            else
                            {
                                from = GetSquarePosCenter(move.From);
                                to = GetSquarePosCenter(move.To);
                            }

                            // The number sits at the shortened tip, aligned to the side facing
                            // back along the arrow so it does not cover the target square.
                            if (from.X < to.X)
                            {
                                to.X -= masuWidth / 4;
                                format.Alignment = StringAlignment.Far;
                            }
                            else if (from.X != to.X)
                            {
                                to.X += masuWidth / 4;
                                format.Alignment = StringAlignment.Near;
                            }
                            else
                            {
                                format.Alignment = StringAlignment.Center;
                            }

                            if (from.Y < to.Y)
                            {
                                to.Y -= masuHeight / 4;
                                format.LineAlignment = StringAlignment.Far;
                            }
                            else if (from.Y != to.Y)
                            {
                                to.Y += masuHeight / 4;
                                format.LineAlignment = StringAlignment.Near;
                            }
                            else
                            {
                                format.LineAlignment = StringAlignment.Center;
                            }


                            // Shows the raw weight divided by 100, and nothing when that is 0.
                            int num = move.Weight / 100;
                            if (num != 0)
                            {
                                g.DrawString(string.Format("{0}", num), font, Brushes.Red, to, format);
                            }
                        }

                        pen.CustomEndCap.Dispose();
                    }
                }
            }
            g.SmoothingMode = SmoothingMode.Default;
        }
        /// <summary>
        /// The best move is drawn last, in red and largest, so it lies over the alternatives;
        /// entries 1 and 2 are orange, 3 and 4 indigo, and each line shows only its first move with
        /// its rank label.
        /// </summary>
        private void DrawHintArrows(Graphics g)
        {
            if (hintInfo.MoveCurrent == null || !hintInfo.IsEqual(position.HashKey, position.MoveLast))
            {
                return;
            }

            drawHintArrowFlag = true;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            for (int index = 1; index < 3; index++)
            {
                DrawHintArrow(g, hintInfo.MoveArray[index], 1, Color.DarkOrange, 2);
                DrawHintNumber(g, hintInfo.MoveArray[index], 1, index);
            }

            for (int index = 3; index < hintInfo.MoveArray.Count && index < 5; index++)
            {
                DrawHintArrow(g, hintInfo.MoveArray[index], 1, Color.Indigo, 2);
                DrawHintNumber(g, hintInfo.MoveArray[index], 1, index);
            }

            DrawHintArrow(g, hintInfo.MoveArray[0], 3, Color.Red, 3);
            DrawHintNumber(g, hintInfo.MoveArray[0], 3, 0);
            g.SmoothingMode = SmoothingMode.Default;
        }
        private void DrawAnalyzeArrows(Graphics g)
        {
            if (analyzeArrowInfo.MoveCurrent == null || !analyzeArrowInfo.IsEqual(position.HashKey, position.MoveLast))
            {
                return;
            }

            drawAnalyzeArrowFlag = true;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // Each line draws only its first move; a rank of 1 or less is red, otherwise orange,
            // and lines starting with the side to move are drawn larger.
            for (int index = 0; index < analyzeArrowInfo.MoveArray.Count; index++)
            {
                int rank = analyzeArrowInfo.RankArray[index];
                if (analyzeArrowInfo.MoveArray[index].Count == 0)
                {
                    continue;
                }

                var color = rank <= 1 ? Color.Red : Color.Orange;
                int width = analyzeArrowInfo.MoveArray[index][0].Turn == position.Turn ? 2 : 1;
                DrawHintArrow(g, analyzeArrowInfo.MoveArray[index], 1, color, width);
            }
            g.SmoothingMode = SmoothingMode.Default;
        }
        /// <summary>
        /// 駒の移動予想（矢印）の描画
        /// </summary>
        /// <param name="g">描画先</param>
        /// <param name="moves">移動リスト</param>
        /// <param name="max">最大描画数</param>
        private void DrawHintArrow(Graphics g, List<MoveData> moves, int max, Color color, int penwidth)
        {
            if (moves.Count == 0)
            {
                return;
            }

            if (max > moves.Count)
            {
                max = moves.Count;
            }

            // Fill is the color at alpha 128, outline the color at half brightness.
            using (Pen pen = new Pen(Color.FromArgb(color.R / 2, color.G / 2, color.B / 2), 1))
            using (Brush brush = new SolidBrush(Color.FromArgb(HilightFromSquare, color)))
            {
                for (int i = 0; i < max; i++)
                {
                    float scale = penwidth / 3.0f;

                    using (GraphicsPath path = new GraphicsPath())
                    {
                        MoveData move = moves[i];
                        if (!move.MoveType.IsMove())
                        {
                            // Stops at the first entry that is not a move.
                            return;
                        }

                        Point from;
                        Point to;
                        if (move.MoveType.HasFlag(MoveType.DropFlag))
                        {
                            from = GetStandPosCenter(move.Piece);
                            to = GetSquarePosCenter(move.ToSquare);
                        }
                        else
                        {
                            from = GetSquarePosCenter(move.FromSquare);
                            to = GetSquarePosCenter(move.ToSquare);
                        }

                        if (from.X < to.X)
                        {
                            from.X += masuWidth / 4;
                        }
                        else if (from.X != to.X)
                        {
                            from.X -= masuWidth / 4;
                        }

                        if (from.Y < to.Y)
                        {
                            from.Y += masuHeight / 4;
                        }
                        else if (from.Y != to.Y)
                        {
                            from.Y -= masuHeight / 4;
                        }

                        float width = (float)masuWidth / 3 * scale;
                        float height = (float)masuHeight / 3 * scale;
                        float length = (float)Math.Sqrt(Math.Pow((from.X - to.X), 2) + Math.Pow((from.Y - to.Y), 2));
                        // Arrow outline in local coordinates: tip at (0, length), barbs at ±0.9 ×
                        // width one height back from the tip, and the shaft ±0.2 × width at the
                        // tail; the right half mirrors the left.
                        PointF p0 = new PointF(0, length);
                        PointF p1 = new PointF(-width * 0.9f, p0.Y - height);
                        PointF p2 = new PointF(-width * 0.3f, p0.Y - height * 0.9f);
                        PointF p3 = new PointF(-width * 0.2f, 0);
                        path.StartFigure();
                        path.AddLine(p0, p1);
                        path.AddLine(p1, p2);
                        path.AddLine(p2, p3);
                        path.AddLine(p3.X, p3.Y, -p3.X, p3.Y);
                        path.AddLine(-p3.X, p3.Y, -p2.X, p2.Y);
                        path.AddLine(-p2.X, p2.Y, -p1.X, p1.Y);
                        path.CloseFigure();

                        Matrix matrix = new Matrix();
                        float angle = (float)(Math.Atan2(-(to.X - from.X), (to.Y - from.Y)) * 180 / Math.PI);
                        matrix.Translate(from.X, from.Y);
                        matrix.Rotate(angle);
                        path.Transform(matrix);
                        matrix.Dispose();
                        g.FillPath(brush, path);
                        g.DrawPath(pen, path);

                        // The first arrow is larger; later ones use half the pen width and scale.
                        if (penwidth >= 2)
                        {
                            penwidth >>= 1;
                            pen.Width = penwidth;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For the first move the rank label is taken from a resource string by number and drawn at
        /// the tail; later moves get their 1-based position drawn at the tip.
        /// </summary>
        private void DrawHintNumber(Graphics g, List<MoveData> moves, int max, int number)
        {
            if (max > moves.Count)
            {
                max = moves.Count;
            }

            using (var font = GetWeightFont(g))
            {
                using (var brush = new SolidBrush(Color.FromArgb(200, Color.White)))
                {
                    using (StringFormat format = new StringFormat())
                    using (StringFormat format_from = new StringFormat())
                    {
                        format.Alignment = StringAlignment.Center;
                        format.LineAlignment = StringAlignment.Center;
                        for (int i = 0; i < max; i++)
                        {
                            MoveData move = moves[i];
                            if (!move.MoveType.IsMove())
                            {
                                return;
                            }

                            Point from;
                            Point to;
                            if (move.MoveType.HasFlag(MoveType.DropFlag))
                            {
                                from = GetStandPosCenter(move.Piece);
                                to = GetSquarePosCenter(move.ToSquare);
                            }
                            else
                            {
                                from = GetSquarePosCenter(move.FromSquare);
                                to = GetSquarePosCenter(move.ToSquare);
                            }

                            if (from.X < to.X)
                            {
                                from.X += masuWidth / 4;
                                to.X -= masuWidth / 4;
                                format_from.Alignment = StringAlignment.Far;
                            }
                            else if (from.X != to.X)
                            {
                                from.X -= masuWidth / 4;
                                to.X += masuWidth / 4;
                                format_from.Alignment = StringAlignment.Near;
                            }
                            else
                            {
                                format_from.Alignment = StringAlignment.Center;
                            }

                            if (from.Y < to.Y)
                            {
                                from.Y += masuHeight / 4;
                                to.Y -= masuHeight / 4;
                                format_from.LineAlignment = StringAlignment.Far;
                            }
                            else if (from.Y != to.Y)
                            {
                                from.Y -= masuHeight / 4;
                                to.Y += masuHeight / 4;
                                format_from.LineAlignment = StringAlignment.Near;
                            }
                            else
                            {
                                format_from.LineAlignment = StringAlignment.Center;
                            }

                            if (i == 0)
                            {
                                string str = Properties.Resources.RankMaru_Text[number].ToString();
                                SizeF strSize = g.MeasureString(str, font, 100, format);
                                from.Y += 2;
                                from.X += 1;
                                DrawEdgeString(g, str, font, Brushes.Black, Pens.White, from, format);
                            }
                            else
                            {
                                string str = string.Format("{0}", i + 1);
                                DrawEdgeString(g, str, font, Brushes.Blue, Pens.White, to, format);
                            }
                        }
                    }
                }
            }
        }


        private void DrawNextMoveArrow(Graphics g)
        {
            if (notation.MoveCurrent.ChildCurrent == null
                || !notation.MoveCurrent.ChildCurrent.MoveType.IsMoveWithoutPass())
            {
                return;
            }

            // Saves the drawn list in nextMoveList so a later position change can erase exactly
            // these arrows.
            nextMoveList = new List<MoveData>();
            nextMoveList.Add(notation.MoveCurrent.ChildCurrent);
            foreach (MoveNode node in notation.MoveCurrent.Children)
            {
                if (notation.MoveCurrent.ChildCurrent != node)
                {
                    nextMoveList.Add(node);
                }
            }

            g.SmoothingMode = SmoothingMode.AntiAlias;
            DrawHintArrow(g, nextMoveList, nextMoveList.Count, Color.Green, 2);
            g.SmoothingMode = SmoothingMode.Default;
        }

        /// <summary>
        /// 盤と駒台のサイズを調整する
        /// </summary>
        private void UpdateSize()
        {
            // Fits 12 square widths across after four margins and 9.5 square heights down after
            // two, then keeps the 124:136 ratio by shrinking whichever side is too big. Example:
            // 1000 × 700 gives 81 and 72; 81 wide would need 89 high, so the width becomes (72 ×
            // 124 + 68) / 136 = 66, a 66 × 72 square.
            int masu_w = (Width - BanFixMargin * 2 - BanFixMargin * 2) / 12;
            int masu_h = (Height - BanFixMargin * 2) * 2 / 19;
            int kw;
            int kh;
            int bw;
            int bh;
            int tw;
            int th;

            // Too small in either direction falls back to the minimum size in both.
            if (masu_w < MasuMinWidth || masu_h < MasuMinHeight)
            {
                masu_w = MasuMinWidth;
                masu_h = MasuMinHeight;
            }
            else
            {
                int h = (masu_w * MasuDefHeight + MasuDefWidth / 2) / MasuDefWidth;

                if (h < masu_h)
                {
                    masu_h = h;
                }
                else
                {
                    masu_w = (masu_h * MasuDefWidth + MasuDefHeight / 2) / MasuDefHeight;
                }
            }

            // Never larger than the reference square in either direction.
            if (masu_w > MasuDefWidth || masu_h > MasuDefHeight)
            {
                masu_w = MasuDefWidth;
                masu_h = MasuDefHeight;
            }

            masuWidth = masu_w;
            masuHeight = masu_h;

            // Offscreen size; for the example above, 66 × 12 + 20 = 812 wide and 72 × 19 / 2 + 10
            // = 694 high.
            bw = masu_w * 12 + BanFixMargin * 2 + BanFixMargin * 2;
            bh = masu_h * 19 / 2 + BanFixMargin * 2;
            kw = masu_w * KomaDefWidth / MasuDefWidth;
            kh = masu_h * KomaDefHeight / MasuDefHeight;

            komaWidth = kw;
            komaHeight = kh;

            // The board sits right of the far stand: a stand width of 1.25 squares plus 5 pixels,
            // 87 for a 66-pixel square.
            banRect.X = masuWidth * 5 / 4 + 5;
            banRect.Y = 0;
            banRect.Width = masu_w * 19 / 2 + BanFixMargin + BanFixMargin;
            banRect.Height = masu_h * 19 / 2 + BanFixMargin + BanFixMargin;

            banMarginX = masuWidth / 4 + BanFixMargin;
            banMarginY = masuHeight / 4 + BanFixMargin;

            // Stands are 1.25 squares wide and 7 high; the near stand ends at the bitmap's bottom
            // edge.
            tw = masuWidth * 5 / 4;
            th = masuHeight * 7;

            temaeKomadai.X = tw + 5 + banRect.Width + 5;
            temaeKomadai.Y = bh - th;
            temaeKomadai.Width = tw;
            temaeKomadai.Height = th;

            okuKomadai.X = 0;
            okuKomadai.Y = 0;
            okuKomadai.Width = tw;
            okuKomadai.Height = th;

            // The bitmap is reallocated only when its size changes, and only then is
            // ScreenSizeChanged raised.
            if (offscreen.Width != bw || offscreen.Height != bh)
            {
                if (offscreen != null)
                {
                    offscreen.Dispose();
                }

                offscreen = new Bitmap(bw, bh);
                screenWidth = bw;
                screenHeight = bh;
                OnScreenSizeChanged(new EventArgs());
            }

            // 後手の駒台の下に表示する駒箱のRectを求める
            pieceBoxLeft.X = okuKomadai.X;
            pieceBoxLeft.Y = okuKomadai.Y + okuKomadai.Height;
            pieceBoxLeft.Width = tw;
            pieceBoxLeft.Height = banRect.Height - pieceBoxLeft.Y;
            // Box cells are half the stand width wide, with heights scaled by the square's aspect
            // ratio, and box pieces scale the same way. For a 66 × 72 square the stand is 82 wide,
            // so cells are 41 × 44.
            pieceBoxSquare.Width = masuWidth * (pieceBoxLeft.Width / 2) / masuWidth;
            pieceBoxSquare.Height = masuHeight * (pieceBoxLeft.Width / 2) / masuWidth;
            pieceBoxPiece.Width = komaWidth * (pieceBoxLeft.Width / 2) / masuWidth;
            pieceBoxPiece.Height = komaHeight * (pieceBoxLeft.Width / 2) / masuWidth;
        }

        private BoardArea GetBoardArea(int x, int y)
        {
            // The board is tested first, then the near stand, far stand and piece box.
            if (GetBoardPos(x, y) != Square.SquareNum)
            {
                return BoardArea.BOARD;
            }
            else if (temaeKomadai.Contains(x, y))
            {
                return BoardArea.TEMAE_STAND;
            }
            else if (okuKomadai.Contains(x, y))
            {
                return BoardArea.OKU_STAND;
            }
            else if (pieceBoxLeft.Contains(x, y))
            {
                return BoardArea.BOX;
            }

            return BoardArea.NONE;
        }

        private void KomaAnimaStart(MoveDataDir dir, MoveData moveData)
        {
            // While an animation runs the clone is behind, so the hash of the last queued target
            // is compared instead. A move is queued only if the notation differs from that hash;
            // hashkey then records the notation's hash in every case.
            HashKey hash = position.HashKey;
            if (komaAnim.IsAnimation())
            {
                hash = hashkey;
            }

            if (moveData != null && moveData.MoveType.IsMove() && !hash.Equals(notation.Position.HashKey))
            {
                if (dir == MoveDataDir.Next)
                {
                    komaAnim.Add(new KomaMoveData(dir, moveData));
                }
                else
                {
                    // A backward step also carries the current move node, which UnMove needs.
                    komaAnim.Add(new KomaMoveData(dir, moveData, notation.MoveCurrent));
                }

                animTimer.Enabled = true;
            }

            hashkey = notation.Position.HashKey;
        }

        private void KomaAnimaStop()
        {
            // Stopping jumps straight to the notation's position with a full redraw and raises
            // AnimationEnd.
            if (komaAnim.IsAnimation())
            {
                komaAnim.Stop();
                animTimer.Stop();
                position = (SPosition)notation.Position.Clone();
                hashkey = position.HashKey;
                UpdateOffscreenAll();
                OnAnimationEnd(new EventArgs());
            }
        }

        private void KomaAnimaPlay()
        {
            // Called on each timer tick; when the queue has drained, the timer stops and
            // AnimationEnd is raised.
            if (komaAnim.IsAnimation())
            {
                komaAnim.Animation();
            }

            if (!komaAnim.IsAnimation())
            {
                animTimer.Stop();
                OnAnimationEnd(new EventArgs());
            }
        }

        private Point GetFromPosition(KomaMoveData moveData)
        {
            Point p;

            // Top-left of the moving piece's start: its stand slot for a drop, its square
            // otherwise, and the origin for a pass.
            if (moveData.MoveType.IsMoveWithoutPass())
            {
                if (moveData.MoveType.HasFlag(MoveType.DropFlag))
                {
                    p = GetStandPos(moveData.Piece);
                }
                else
                {
                    p = GetBoardPosFromSquare(moveData.FromSquare);
                }
            }
            else
            {
                p = new Point(0, 0);
            }

            return p;
        }

        private Point GetToPosition(KomaMoveData moveData)
        {
            Point p;
            if (moveData.MoveType.IsMoveWithoutPass())
            {
                p = GetBoardPosFromSquare(moveData.ToSquare);
            }
            else
            {
                p = new Point(0, 0);
            }

            return p;
        }

        private void MakeMove(MoveData moveData)
        {
            // Animations are stopped first so the clone matches the notation before the move is
            // applied. Only the clone is changed here; the notation's position is not.
            KomaAnimaStop();
            movePrev = new MoveData(position.MoveLast);

            position.Move(moveData);
            hashkey = position.HashKey;
            UpdateOffscreenMoveNext();
            UpdateArrow();

            OnMakeMove(new MakeMoveEventArgs(moveData));
        }

        private void DrawEdgeString(Graphics g, string str, Font font, Brush brush, Pen edge, Point pos, StringFormat format)
        {
            // Outlines the text by drawing it four times offset diagonally in the edge color, then
            // once in the main brush.
            using (Brush edgebrush = new SolidBrush(edge.Color))
            {
                g.DrawString(str, font, edgebrush, new Point(pos.X - 1, pos.Y - 1), format);
                g.DrawString(str, font, edgebrush, new Point(pos.X + 1, pos.Y - 1), format);
                g.DrawString(str, font, edgebrush, new Point(pos.X - 1, pos.Y + 1), format);
                g.DrawString(str, font, edgebrush, new Point(pos.X + 1, pos.Y + 1), format);
            }

            g.DrawString(str, font, brush, pos, format);
        }

        private void DrawEdgeString2(Graphics g, string str, Font font, Brush brush, Pen edge, Point pos, StringFormat format)
        {
            // Same as DrawEdgeString but the four outline copies are offset horizontally and
            // vertically.
            using (Brush edgebrush = new SolidBrush(edge.Color))
            {
                g.DrawString(str, font, edgebrush, new Point(pos.X + 1, pos.Y), format);
                g.DrawString(str, font, edgebrush, new Point(pos.X - 1, pos.Y), format);
                g.DrawString(str, font, edgebrush, new Point(pos.X, pos.Y + 1), format);
                g.DrawString(str, font, edgebrush, new Point(pos.X, pos.Y - 1), format);
            }

            g.DrawString(str, font, brush, pos, format);
        }


        private Font GetCoordFont(Graphics g)
        {
            // Grows with piece width: 6 + 14 × (komaWidth - 32) / 92 in integer steps, so 124
            // gives 20 points and 66 gives 11; scaling by 96/DpiX keeps the pixel size the same on
            // high-DPI surfaces.
            float size = coordFontSize + FontSizeMax * (komaWidth - KomaMinWidth) / (KomaDefWidth - KomaMinWidth);
            size = size * 96.0f / g.DpiX;
            return new Font(coordFontName, size, FontStyle.Regular, GraphicsUnit.Point,
                            HilightFromSquare);
        }

        private Font GetPieceNumFont(Graphics g)
        {
            // 9 + 14 × masuWidth / 124 in integer math: 23 points at the reference size, 16 for a
            // 66-pixel square, then DPI-scaled like the coordinate font.
            float size = KomaFontSizeMin + FontSizeMax * masuWidth / MasuDefWidth;
            size = size * 96.0f / g.DpiX;
            return new Font("MS UI Gothic", size, FontStyle.Regular, GraphicsUnit.Point,
                            HilightFromSquare);
        }

        private Font GetWeightFont(Graphics g)
        {
            // Fixed 9 points at 96 DPI, used for book weights and hint labels.
            return new Font("MS UI Gothic", 9.0f * 96.0f / g.DpiX, FontStyle.Regular, GraphicsUnit.Point,
                            HilightFromSquare);
        }

        /// <summary>
        /// 駒箱表示時のフォントを求める
        /// </summary>
        /// <param name="g"></param>
        /// <returns></returns>
        private Font GetPieceBoxNumFont(Graphics g)
        {
            float size = KomaFontSizeMin + FontSizeMax * masuWidth / MasuDefWidth;
            // Scaled by the box cell width over the square width, e.g. 41/66 for a 66-pixel
            // square.
            size = size * (pieceBoxLeft.Width / 2) / masuWidth;
            size = size * 96.0f / g.DpiX;
            return new Font("MS UI Gothic", size, FontStyle.Regular, GraphicsUnit.Point,
                            HilightFromSquare);
        }

        protected virtual void OnNotationChanged(NotationEventArgs e)
        {
            if (NotationChanged != null)
            {
                NotationChanged(this, e);
            }
        }

        protected virtual void OnMakeMove(MakeMoveEventArgs e)
        {
            if (MakeMoveEvent != null)
            {
                MakeMoveEvent(this, e);
            }
        }

        protected virtual void OnScreenSizeChanged(EventArgs e)
        {
            if (ScreenSizeChanged != null)
            {
                ScreenSizeChanged(this, e);
            }
        }
        protected virtual void OnAnimationEnd(EventArgs e)
        {
            if (AnimationEnd != null)
            {
                AnimationEnd(this, e);
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Without a background image only the strips outside the offscreen bitmap are filled,
            // since Paint covers the rest with the bitmap.
            if (BackgroundImage != null)
            {
                base.OnPaintBackground(e);
            }
            else
            {
                Graphics g = e.Graphics;
                using (SolidBrush bgbrush = new SolidBrush(BackColor))
                {
                    if (Height > offscreen.Height)
                    {
                        g.FillRectangle(bgbrush, 0, offscreen.Height, Width, Height - offscreen.Height);
                    }

                    if (Width > offscreen.Width)
                    {
                        g.FillRectangle(bgbrush, offscreen.Width, 0, Width - offscreen.Width, offscreen.Height);
                    }
                }
            }
        }

        /// <summary>
        /// ダイアログのキー処理(
        /// イベントで受けとって外部で処理する)
        /// </summary>
        /// <param name="keyData">キー操作</param>
        /// <returns>キー操作の結果</returns>
        private bool OnDialogKey(Keys keyData)
        {
            // Without a handler the key goes to the base processing.
            return DialogKey != null ? DialogKey(this, new ShortCutEventArg(keyData)) : false;
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // 親にダイアログキー処理をまかせる
            if (OnDialogKey(keyData))
            {
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }
        #endregion
        #region GUIイベントハンドラ
        private void ShogiBan_Paint(object sender, PaintEventArgs e)
        {
            // Copies the offscreen bitmap, then overlays in order so later items lie on top:
            // next-move arrows (not during animations), hint arrows, analysis arrows, book arrows,
            // the carried piece at the cursor and the sliding piece.
            Graphics g = e.Graphics;
            Rectangle cliprect = e.ClipRectangle;

            g.DrawImage(offscreen, 0, 0);
            drawHintArrowFlag = false;
            drawBookArrowFlag = false;

            if (nextMoveDisp && !komaAnim.IsAnimation())
            {
                // Cleared so it records only the arrows drawn in this paint.
                nextMoveList = null;
                DrawNextMoveArrow(g);
            }

            if (hintInfo != null && hintDisp)
            {
                DrawHintArrows(g);
            }

            if (analyzeArrowInfo != null && analyzeDisp)
            {
                DrawAnalyzeArrows(g);
            }

            if (bookState != null && bookState.Games != 0)
            {
                DrawBookArrow(g);
            }

            if (op.IsMoving())
            {
                DrawPiece(g, op.Piece, op.Xpos - komaWidth / 2, op.Ypos - komaHeight / 2, komaWidth, komaHeight);
            }

            DrawAnimation(g);
        }

        /// <summary>
        /// ロードイベント
        /// </summary>
        /// <param name="sender">イベントを発生させたオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void ShogiBan_Load(object sender, EventArgs e)
        {
            // Enables offscreen drawing; the notation must be set by now because its position is
            // cloned here.
            isDrawOffsceen = true;
            position = (SPosition)notation.Position.Clone();
            hashkey = position.HashKey;
            UpdateSize();
            komaAnim.Resize(masuWidth);
            UpdateOffscreenAll();
        }

        /// <summary>
        /// リサイズイベント
        /// </summary>
        /// <param name="sender">イベントを発生させたオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void ShogiBan_Resize(object sender, EventArgs e)
        {
            // Ignored before Load, when no layout has been computed yet.
            if (isDrawOffsceen)
            {
                UpdateSize();
                komaAnim.Resize(masuWidth);

                UpdateOffscreenAll();
            }
        }


        /// <summary>
        /// マウスの移動イベント
        /// </summary>
        /// <param name="sender">イベントを発生させたオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void ShogiBan_MouseMove(object sender, MouseEventArgs e)
        {
            // Refused while busy or when the side to move is not human, and frozen during a
            // promotion choice.
            if (!CanOperation())
            {
                return;
            }

            if (op.Choices)
            {
                return;
            }

            // 移動中の駒を描画する
            if (op.IsMoving())
            {
                // 以前の場所をクリアして、駒を描く
                int old_xpos = op.Xpos;
                // Both the old and the new piece rectangles are invalidated: the old one so the
                // bitmap shows through again, the new one so Paint draws the piece there.
                int old_ypos = op.Ypos;
                Invalidate(new Rectangle(old_xpos - komaWidth / 2, old_ypos - komaHeight / 2, komaWidth, komaHeight));
                Invalidate(new Rectangle(e.X - komaWidth / 2, e.Y - komaHeight / 2, komaWidth, komaHeight));
                op.SetPosition(e.X, e.Y);
            }
        }

        /// <summary>
        /// マウスのボタンイベント
        /// </summary>
        /// <param name="sender">イベントを発生させたオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void ShogiBan_MouseDown(object sender, MouseEventArgs e)
        {
            // Done before any early return, so a press that does not start a new pickup leaves no
            // skip pending.
            op.ClearSkipClick();

            if (shogiBanMode == ShogiBanMode.EDIT)
            {
                EditMouseDown(e);
                return;
            }
            if (!CanOperation())
            {
                return;
            }

            if (op.Choices)
            {
                return;
            }

            int square;
            PieceType pt;

            if (e.Button == MouseButtons.Left)
            {
                if ((square = GetBoardPos(e.X, e.Y)) != Square.SquareNum)
                {
                    // 盤面の操作
                    if (!op.IsMoving())
                    {
                        // Reads from the notation's position; only a piece of the side to move can
                        // be picked up.
                        Piece piece = notation.Position.GetPiece(square);
                        if (piece.ColorOf() == notation.Position.Turn)
                        {
                            op.MoveStartFromBoard(piece, square);
                            op.SetPosition(e.X, e.Y);
                            // Repaints the source square so its piece turns translucent.
                            UpdataOffscreenSquare(square);
                            Invalidate(new Rectangle(op.Xpos - komaWidth / 2, op.Ypos - komaHeight / 2, komaWidth, komaHeight));
                        }
                    }
                }
                else if ((pt = GetPieceFromPieceStandTemae(e.X, e.Y)) != PieceType.NoPieceType)
                {
                    // 先手持ち駒の操作
                    if (!op.IsMoving() && notation.Position.IsHand(temaePlayerColor, pt) && notation.Position.Turn == temaePlayerColor)
                    {
                        // Requires the piece to be in the near side's hand and that side to move.
                        op.MoveStartFromStand(PieceExtensions.MakePiece(pt, temaePlayerColor), BoardArea.TEMAE_STAND);
                        op.SetPosition(e.X, e.Y);
                        UpdataOffscreenTemaeStand();
                        Invalidate(new Rectangle(op.Xpos - komaWidth / 2, op.Ypos - komaHeight / 2, komaWidth, komaHeight));
                    }
                }
                else if ((pt = GetPieceFromPieceStandOku(e.X, e.Y)) != PieceType.NoPieceType)
                {
                    // 後手持ち駒の操作
                    if (!op.IsMoving() && notation.Position.IsHand(okuPlayerColor, pt) && notation.Position.Turn == okuPlayerColor)
                    {
                        // Requires the piece to be in the far side's hand and that side to move.
                        op.MoveStartFromStand(PieceExtensions.MakePiece(pt, okuPlayerColor), BoardArea.OKU_STAND);
                        op.SetPosition(e.X, e.Y);
                        UpdataOffscreenOkuStand();
                        Invalidate(new Rectangle(op.Xpos - komaWidth / 2, op.Ypos - komaHeight / 2, komaWidth, komaHeight));
                    }
                }
            }
        }

        private void EditMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                int square;

                if ((square = GetBoardPos(e.X, e.Y)) != Square.SquareNum)
                {
                    // 盤面の操作
                    if (!op.IsMoving())
                    {
                        // In edit mode any piece may be picked up, whoever is to move.
                        Piece piece = notation.Position.GetPiece(square);
                        if (piece != Piece.NoPiece)
                        {
                            op.MoveStartFromBoard(piece, square);
                            op.SetPosition(e.X, e.Y);
                            UpdataOffscreenSquare(square);
                            Invalidate(new Rectangle(op.Xpos - komaWidth / 2, op.Ypos - komaHeight / 2, komaWidth, komaHeight));
                        }
                    }
                }
                else
                {
                    PieceType pt;
                    if ((pt = GetPieceFromPieceStandTemae(e.X, e.Y)) != PieceType.NoPieceType)
                    {
                        // 先手持ち駒の操作
                        if (!op.IsMoving() && notation.Position.IsHand(temaePlayerColor, pt))
                        {
                            op.MoveStartFromStand(PieceExtensions.MakePiece(pt, temaePlayerColor), BoardArea.TEMAE_STAND);
                            op.SetPosition(e.X, e.Y);
                            UpdataOffscreenTemaeStand();
                            Invalidate(new Rectangle(op.Xpos - komaWidth / 2, op.Ypos - komaHeight / 2, komaWidth, komaHeight));
                        }
                    }
                    else if ((pt = GetPieceFromPieceStandOku(e.X, e.Y)) != PieceType.NoPieceType)
                    {
                        // 後手持ち駒の操作
                        if (!op.IsMoving() && notation.Position.IsHand(okuPlayerColor, pt))
                        {
                            op.MoveStartFromStand(PieceExtensions.MakePiece(pt, okuPlayerColor), BoardArea.OKU_STAND);
                            op.SetPosition(e.X, e.Y);
                            UpdataOffscreenOkuStand();
                            Invalidate(new Rectangle(op.Xpos - komaWidth / 2, op.Ypos - komaHeight / 2, komaWidth, komaHeight));
                        }
                    }
                    else if ((pt = GetPieceFromPieceBox(e.X, e.Y)) != PieceType.NoPieceType)
                    {
                        // 駒箱の取得
                        if (!op.IsMoving() && pieceBox.Box[(int)pt] > 0)
                        {
                            // A king from the box becomes White if White has no king on the board,
                            // otherwise it is Black.
                            var color = PlayerColor.Black;
                            if (pt == PieceType.OU && position.SearchPiece(Piece.WOU) == Square.SquareNum)
                            {
                                color = PlayerColor.White;
                            }
                            op.MoveStartFromBox(PieceExtensions.MakePiece(pt, color));
                            op.SetPosition(e.X, e.Y);
                            DrawOffscreenPieceBox();
                            Invalidate(pieceBoxLeft);
                            Invalidate(new Rectangle(op.Xpos - komaWidth / 2, op.Ypos - komaHeight / 2, komaWidth, komaHeight));
                        }
                    }
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                if (!op.IsMoving())
                {
                    int sq = GetBoardPos(e.X, e.Y);
                    if (sq != Square.SquareNum)
                    {
                        // 玉は先後を反転し、他の駒は成・不成と先後を順に切り替える
                        var p = notation.Position.GetPiece(sq);
                        // Kings switch color, but only when the other color has no king on the
                        // board.
                        if (p.TypeOf() == PieceType.OU)
                        {
                            if (position.SearchPiece(p.Opp()) == Square.SquareNum)
                            {
                                // 相手玉がないときだけ反転する
                                p = p.Opp();
                            }
                        }
                        else if (p != Piece.NoPiece)
                        {
                            // Other pieces cycle: unpromoted, promoted, then unpromoted of the
                            // other color. Example: a Black pawn becomes a promoted Black pawn,
                            // then a White pawn, then a promoted White pawn, then a Black pawn
                            // again; KIN has no promoted form and just switches color.
                            if (p.IsPromoted() || p.TypeOf() == PieceType.KIN)
                            {
                                p &= ~Piece.BOU;
                                if (p.ColorOf() == PlayerColor.Black)
                                {
                                    p |= Piece.WhiteFlag;
                                }
                                else
                                {
                                    p &= ~Piece.WhiteFlag;
                                }
                            }
                            else
                            {
                                p |= Piece.BOU;
                            }
                        }

                        // The edit goes straight into the notation's position and the clone is
                        // refreshed from it.
                        notation.Position.SetPiece(sq, p);
                        position = (SPosition)notation.Position.Clone();
                        UpdataOffscreenSquare(sq);
                    }
                }
            }
        }

        /// <summary>
        /// マウスのボタン離しイベント
        /// </summary>
        /// <param name="sender">イベントを発生させたオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void ShogiBan_MouseUp(object sender, MouseEventArgs e)
        {
            // In normal mode all release handling happens in MouseClick.
            if (shogiBanMode == ShogiBanMode.EDIT)
            {
                EditMouseUp(e);
                return;
            }
        }

        private void EditMouseUp(MouseEventArgs e)
        {
        }

        /// <summary>
        /// マウスボタンのクリックイベント
        /// </summary>
        /// <param name="sender">イベントを発生させたオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void ShogiBan_MouseClick(object sender, MouseEventArgs e)
        {
            // Only left and right buttons over one of the areas are handled.
            if (shogiBanMode == ShogiBanMode.EDIT)
            {
                EditMouseClick(e);
                return;
            }

            if (!CanOperation())
            {
                return;
            }

            if (op.Choices)
            {
                return;
            }

            BoardArea ba = (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
                                ? GetBoardArea(e.X, e.Y)
                                : BoardArea.NONE;

            if (ba == BoardArea.NONE)
            {
                return;
            }

            int clickSquare = GetBoardPos(e.X, e.Y);

            /*
             * ドラッグ＆ドロップを有効にしていて
             * マウスボタンクリックで発生するイベントのときその処理をスキップする
             */
            if (e.Button == MouseButtons.Left && op.IsSkipClick())
            {
                // Without drag and drop, the click ending the pickup press is ignored; with it, it
                // is ignored only when it lands where the pickup started.
                if (!dragAndDrop)
                {
                    return;
                }
                switch (ba)
                {
                    // 初めてクリックした場所と同じか
                    case BoardArea.BOARD:
                        if (op.FromSquare == clickSquare)
                        {
                            return;
                        }
                        break;

                    case BoardArea.TEMAE_STAND:
                        if (op.Piece.ColorOf() == temaePlayerColor && op.BoardArea == BoardArea.TEMAE_STAND)
                        {
                            return;
                        }
                        break;

                    case BoardArea.OKU_STAND:
                        if (op.Piece.ColorOf() == okuPlayerColor && op.BoardArea == BoardArea.OKU_STAND)
                        {
                            return;
                        }
                        break;

                    case BoardArea.BOX:
                        if (op.BoardArea == BoardArea.BOX)
                        {
                            return;
                        }
                        break;
                }
            }

            if (e.Button == MouseButtons.Left)
            {
                if (ba == BoardArea.BOARD)
                {
                    // 盤面の操作
                    if (op.IsMoving())
                    {
                        if (op.MoveEnd(clickSquare))
                        {
                            opeMoveData.Initialize();

                            if (op.BoardArea == BoardArea.BOARD)
                            {
                                // Board moves carry MoveFlag and stand pieces DropFlag; FromSquare
                                // is copied either way.
                                opeMoveData.MoveType = MoveType.MoveFlag;
                            }
                            else
                            {
                                opeMoveData.MoveType = MoveType.DropFlag;
                            }

                            opeMoveData.FromSquare = op.FromSquare;
                            opeMoveData.ToSquare = clickSquare;
                            opeMoveData.Piece = op.Piece;
                            opeMoveData.CapturePiece = notation.Position.GetPiece(clickSquare);

                            if (opeMoveData.CapturePiece != Piece.NoPiece)
                            {
                                opeMoveData.MoveType |= MoveType.Capture;
                            }

                            // An illegal target leaves the piece carried, so the user can click
                            // elsewhere.
                            if (MoveCheck.IsValid(notation.Position, opeMoveData))
                            {
                                // 強制成り
                                if (MoveCheck.ForcePromotion(opeMoveData.Piece, opeMoveData.ToSquare))
                                {
                                    // Forced promotion adds MoveMask, the same flag the promote
                                    // menu item adds.
                                    opeMoveData.MoveType |= MoveType.MoveMask;
                                }
                                else if (MoveCheck.CanPromota(opeMoveData))
                                {
                                    // Optional promotion: the menu shows the promoted and
                                    // unpromoted images and the method returns with the piece
                                    // still carried; the menu item handlers or
                                    // menuPromotion_Closed finish the operation.
                                    op.PromotionChoicStart();
                                    menuPromotion.Items[0].Image = komaImageList[ImageFromPiece(op.Piece | Piece.BOU)];
                                    menuPromotion.Items[1].Image = komaImageList[ImageFromPiece(op.Piece)];
                                    menuPromotion.Show(this, e.X, e.Y - menuPromotion.ImageScalingSize.Height);
                                    return;
                                }

                                op.End();
                                MakeMove(opeMoveData);
                            }
                        }
                        else
                        {
                            // MoveEnd refused; repainting the square matters when a board piece
                            // was put back on its own square.
                            UpdataOffscreenSquare(clickSquare);
                            Invalidate(new Rectangle(op.Xpos - komaWidth / 2, op.Ypos - komaHeight / 2, komaWidth, komaHeight));
                        }
                    }
                }
                else if (ba == BoardArea.TEMAE_STAND)
                {
                    // 先手持ち駒がマウスのボタンを離した
                    if (op.IsMoving())
                    {
                        // Clicking either stand while carrying a piece puts it back.
                        if (op.Cancel())
                        {
                            RedrawFromPiece();
                        }
                    }
                }
                else if (ba == BoardArea.OKU_STAND)
                {
                    // 後手持ち駒がマウスのボタンを離した
                    if (op.IsMoving())
                    {
                        if (op.Cancel())
                        {
                            RedrawFromPiece();
                        }
                    }
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                // Right click cancels with a full redraw and an immediate repaint.
                if (op.Cancel())
                {
                    UpdateOffscreenAll();
                    Refresh();
                }
            }
        }

        private void EditMouseClick(MouseEventArgs e)
        {
            // Edit clicks are not gated by CanOperation or Busy, and the skip-click rule applies
            // regardless of DragAndDrop.
            int clickSquare = GetBoardPos(e.X, e.Y);
            PieceType pt;
            BoardArea ba = GetBoardArea(e.X, e.Y);

            if (ba == BoardArea.NONE)
            {
                return;
            }

            /*
            * ドラッグ＆ドロップを有効にしていて
            * マウスボタンクリックで発生するイベントのときその処理をスキップする
            */
            if (e.Button == MouseButtons.Left && op.IsSkipClick())
            {
                switch (ba)
                {
                    // 初めてクリックした場所と同じか
                    case BoardArea.BOARD:
                        if (op.FromSquare == clickSquare)
                        {
                            return;
                        }
                        break;

                    case BoardArea.TEMAE_STAND:
                        if (op.Piece.ColorOf() == temaePlayerColor && op.BoardArea == BoardArea.TEMAE_STAND)
                        {
                            return;
                        }
                        break;

                    case BoardArea.OKU_STAND:
                        if (op.Piece.ColorOf() == okuPlayerColor && op.BoardArea == BoardArea.OKU_STAND)
                        {
                            return;
                        }
                        break;

                    case BoardArea.BOX:
                        if (op.BoardArea == BoardArea.BOX)
                        {
                            return;
                        }
                        break;
                }
            }

            if (e.Button == MouseButtons.Left)
            {
                // 移動中の駒を移動させる
                if (op.IsMoving())
                {
                    // A king cannot be placed on a stand, nor on a square holding a different
                    // king; the box accepts anything.
                    if (ba != BoardArea.BOX)
                    {
                        /*
                         * 玉を駒台に置けないようにし、
                         * 盤上の別の玉の上にも置けないようにする
                         */
                        if (clickSquare == Square.SquareNum)
                        {
                            if (op.Piece.TypeOf() == PieceType.OU)
                            {
                                // 玉を駒台に置こうとした
                                return;
                            }
                        }
                        else
                        {
                            var p = notation.Position.GetPiece(clickSquare);
                            if (p.TypeOf() == PieceType.OU && p != op.Piece)
                            {
                                // 盤面にある別の玉をクリックした
                                return;
                            }
                        }
                    }

                    op.End();

                    bool black_hand_change = false;
                    bool white_hand_change = false;
                    bool piece_box_change = false;
                    PieceType hand_pt;

                    // First the piece is removed from its source: the board square emptied, the
                    // box count reduced, or the hand of the piece's color reduced.
                    if (op.BoardArea == BoardArea.BOARD)
                    {
                        notation.Position.SetPiece(op.FromSquare, Piece.NoPiece);
                        position = (SPosition)notation.Position.Clone();
                        UpdataOffscreenSquare(op.FromSquare);
                    }
                    else if (op.BoardArea == BoardArea.BOX)
                    {
                        pt = op.Piece.TypeOf();
                        pieceBox.Box[(int)pt] -= 1;
                        piece_box_change = true;
                    }
                    else // op.BoardArea == BoardArea.TEMAE_STAND || op.BoardArea == BoardArea.OKU_STAND
                    {
                        pt = op.Piece.TypeOf();

                        if (op.Piece.ColorOf() == PlayerColor.Black)
                        {
                            notation.Position.SetBlackHand(pt, notation.Position.GetBlackHand(pt) - 1);
                            black_hand_change = true;
                        }
                        else // op.Piece.ColorOf() == PlayerColor.White
                        {
                            notation.Position.SetWhiteHand(pt, notation.Position.GetWhiteHand(pt) - 1);
                            white_hand_change = true;
                        }

                        position = (SPosition)notation.Position.Clone();
                    }

                    if (ba == BoardArea.BOARD)
                    {
                        // A piece already on the target square goes into the hand of the placed
                        // piece's color, by its type.
                        Piece capture_piece = notation.Position.GetPiece(clickSquare);
                        if (capture_piece != Piece.NoPiece)
                        {
                            hand_pt = capture_piece.TypeOf();

                            if (op.Piece.ColorOf() == PlayerColor.Black)
                            {
                                notation.Position.SetBlackHand(hand_pt, notation.Position.GetBlackHand(hand_pt) + 1);
                                black_hand_change = true;
                            }
                            else // op.Piece.ColorOf() == PlayerColor.White
                            {
                                notation.Position.SetWhiteHand(hand_pt, notation.Position.GetWhiteHand(hand_pt) + 1);
                                white_hand_change = true;
                            }
                        }

                        // When ForcePromotion holds for the piece and square, the promoted form is
                        // placed.
                        if (MoveCheck.ForcePromotion(op.Piece, clickSquare))
                        {
                            notation.Position.SetPiece(clickSquare, op.Piece | Piece.BOU);
                        }
                        else
                        {
                            notation.Position.SetPiece(clickSquare, op.Piece);
                        }
                        position = (SPosition)notation.Position.Clone();
                        UpdataOffscreenSquare(clickSquare);
                    }
                    else if (ba == BoardArea.TEMAE_STAND)
                    {
                        // A stand takes the piece for its own color, whatever the color of the
                        // carried piece.
                        pt = op.Piece.TypeOf();

                        if (temaePlayerColor == PlayerColor.Black)
                        {
                            notation.Position.SetBlackHand(pt, notation.Position.GetBlackHand(pt) + 1);
                            black_hand_change = true;
                        }
                        else // temaePlayerColor == PlayerColor.White
                        {
                            notation.Position.SetWhiteHand(pt, notation.Position.GetWhiteHand(pt) + 1);
                            white_hand_change = true;
                        }

                        position = (SPosition)notation.Position.Clone();
                    }
                    else if (ba == BoardArea.OKU_STAND)
                    {
                        pt = op.Piece.TypeOf();

                        if (okuPlayerColor == PlayerColor.Black)
                        {
                            notation.Position.SetBlackHand(pt, notation.Position.GetBlackHand(pt) + 1);
                            black_hand_change = true;
                        }
                        else // okuPlayerColor == PlayerColor.White
                        {
                            notation.Position.SetWhiteHand(pt, notation.Position.GetWhiteHand(pt) + 1);
                            white_hand_change = true;
                        }

                        position = (SPosition)notation.Position.Clone();
                    }
                    else if (ba == BoardArea.BOX)
                    {
                        pt = op.Piece.TypeOf();
                        pieceBox.Box[(int)pt]++;
                        piece_box_change = true;
                    }

                    // Stands are redrawn by the color they show, which depends on Reverse.
                    if (black_hand_change)
                    {
                        if (temaePlayerColor == PlayerColor.Black)
                        {
                            UpdataOffscreenTemaeStand();
                        }
                        else
                        {
                            UpdataOffscreenOkuStand();
                        }
                    }

                    if (white_hand_change)
                    {
                        if (okuPlayerColor == PlayerColor.Black)
                        {
                            UpdataOffscreenTemaeStand();
                        }
                        else
                        {
                            UpdataOffscreenOkuStand();
                        }
                    }

                    if (piece_box_change)
                    {
                        DrawOffscreenPieceBox();
                    }

                    Invalidate(new Rectangle(op.Xpos - komaWidth / 2, op.Ypos - komaHeight / 2, komaWidth, komaHeight));
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                if (op.IsMoving())
                {
                    // Right click cancels with a full redraw and an immediate repaint.
                    op.Cancel();
                    UpdateOffscreenAll();
                    Refresh();
                }
            }
        }

        /// <summary>
        /// ウインドウ外にマウスが移動したときの処理
        /// </summary>
        /// <param name="sender">イベントを発生させたオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void ShogiBan_MouseLeave(object sender, EventArgs e)
        {
            // A pending promotion choice is not cancelled by the cursor leaving the control;
            // otherwise a carried piece is dropped back.
            if (op.Choices)
            {
                return;
            }

            if (op.Cancel())
            {
                menuPromotion.Close();
                UpdateOffscreenAll();
                Refresh();
            }
        }

        /// <summary>
        /// 成るを選択したときの処理
        /// </summary>
        /// <param name="sender">イベントを発生させたオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void nariToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Adds MoveMask to the move built in MouseClick, then completes it.
            opeMoveData.MoveType |= MoveType.MoveMask;
            op.End();
            MakeMove(opeMoveData);
        }

        /// <summary>
        /// 成らないを選択したときの処理
        /// </summary>
        /// <param name="sender">イベントを発生させたオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void funariToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Completes the move built in MouseClick unchanged.
            op.End();
            MakeMove(opeMoveData);
        }

        /// <summary>
        /// 成るを選択したときに使用したContextMenuStripのclose通知イベント
        /// </summary>
        /// <param name="sender">イベントを発生させたオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void menuPromotion_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // Any other close, such as Escape, clicking elsewhere, or a Close call from Busy or
            // UpdateNotation, cancels the carried piece and redraws.
            if (e.CloseReason != ToolStripDropDownCloseReason.ItemClicked)
            {
                op.Cancel();
                UpdateOffscreenAll();
                Refresh();
            }
        }

        /// <summary>
        /// アニメーションの更新イベント
        /// </summary>
        /// <param name="sender">イベントを発生させたオブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void animTimer_Tick(object sender, EventArgs e)
        {
            KomaAnimaPlay();
        }

        private void komaAnim_MoveStartEvent(object sender, KomaMoveData moveData)
        {
            // Backward: the clone is undone at the start, so the board already shows the earlier
            // position while the piece slides back.
            if (moveData.Dir == MoveDataDir.Prev)
            {
                movePrev = new MoveData(position.MoveLast);
                position.UnMove(moveData, moveData.CurrentMoveData);
                UpdateOffscreenMovePrev();
            }
            else
            {
                // Forward: only the origin, a stand or a square, is repainted so the piece
                // disappears from it while it slides; the move itself is applied in the end event.
                if (moveData.MoveType.HasFlag(MoveType.DropFlag))
                {
                    if (moveData.Piece.ColorOf() == temaePlayerColor)
                    {
                        UpdataOffscreenTemaeStand();
                    }
                    else
                    {
                        UpdataOffscreenOkuStand();
                    }
                }
                else
                {
                    UpdataOffscreenSquare(moveData.FromSquare);
                }
            }
        }

        private void komaAnim_MoveEndEvent(object sender, KomaMoveData moveData)
        {
            if (moveData.Dir == MoveDataDir.Next)
            {
                // Forward: the move is applied to the clone when the slide ends, followed by the
                // incremental redraw and arrow check.
                movePrev = new MoveData(position.MoveLast);
                position.Move(moveData);
                UpdateOffscreenMoveNext();
                UpdateArrow();
            }
            else
            {
                // Only the last backward step in the queue does the full highlight and arrow
                // update; earlier ones just repaint their origin square.
                if (!komaAnim.IsAnimation())
                {
                    movePrev = moveData;
                    UpdateOffscreenMovePrev();
                    UpdateArrow();
                    return;
                }
                else
                {
                    UpdataOffscreenSquare(moveData.FromSquare);
                }
            }
        }

        private void komaAnim_KomaUpdateEvent(object sender, Point pos)
        {
            // Invalidates a piece-sized rectangle at the reported top-left so Paint redraws the
            // sliding piece there.
            Invalidate(new Rectangle(pos.X, pos.Y, komaWidth, komaHeight));
        }
        #endregion
        #region Windowsフォーム デザイナで生成されたコード

        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ImageList komaSmall;
        /// <summary>
        /// Item 0 promotes and item 1 does not; their images are set from the carried piece each
        /// time the menu opens.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip menuPromotion;
        private System.Windows.Forms.ToolStripMenuItem nariToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem funariToolStripMenuItem;
        /// <summary>
        /// Drives KomaAnimaPlay; InitializeComponent sets its interval to 10 ms.
        /// </summary>
        private System.Windows.Forms.Timer animTimer;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            if (disposing)
            {
                // The offscreen bitmap, the transparency attributes and the piece slices are owned
                // by this control and disposed here.
                if (offscreen != null)
                {
                    offscreen.Dispose();
                }

                if (imageAttrTrans != null)
                {
                    imageAttrTrans.Dispose();
                }

                komaImageList.ForEach(b => b.Dispose());
            }

            base.Dispose(disposing);
        }

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShogiBan));
            this.komaSmall = new System.Windows.Forms.ImageList(this.components);
            this.menuPromotion = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.nariToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.funariToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.animTimer = new System.Windows.Forms.Timer(this.components);
            this.menuPromotion.SuspendLayout();
            this.SuspendLayout();
            // 
            // komaSmall
            // 
            this.komaSmall.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.komaSmall, "komaSmall");
            this.komaSmall.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // menuPromotion
            // 
            this.menuPromotion.BackColor = System.Drawing.SystemColors.Control;
            this.menuPromotion.ImageScalingSize = new System.Drawing.Size(30, 33);
            this.menuPromotion.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.nariToolStripMenuItem,
            this.funariToolStripMenuItem});
            this.menuPromotion.Name = "contextMenuStrip1";
            resources.ApplyResources(this.menuPromotion, "menuPromotion");
            this.menuPromotion.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.menuPromotion_Closed);
            // 
            // nariToolStripMenuItem
            // 
            this.nariToolStripMenuItem.BackColor = System.Drawing.SystemColors.Control;
            this.nariToolStripMenuItem.Name = "nariToolStripMenuItem";
            resources.ApplyResources(this.nariToolStripMenuItem, "nariToolStripMenuItem");
            this.nariToolStripMenuItem.Click += new System.EventHandler(this.nariToolStripMenuItem_Click);
            // 
            // funariToolStripMenuItem
            // 
            this.funariToolStripMenuItem.Name = "funariToolStripMenuItem";
            resources.ApplyResources(this.funariToolStripMenuItem, "funariToolStripMenuItem");
            this.funariToolStripMenuItem.Click += new System.EventHandler(this.funariToolStripMenuItem_Click);
            // 
            // animTimer
            // 
            this.animTimer.Interval = 10;
            this.animTimer.Tick += new System.EventHandler(this.animTimer_Tick);
            // 
            // ShogiBan
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.DoubleBuffered = true;
            this.Name = "ShogiBan";
            this.Load += new System.EventHandler(this.ShogiBan_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ShogiBan_Paint);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ShogiBan_MouseClick);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ShogiBan_MouseDown);
            this.MouseLeave += new System.EventHandler(this.ShogiBan_MouseLeave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ShogiBan_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ShogiBan_MouseUp);
            this.Resize += new System.EventHandler(this.ShogiBan_Resize);
            this.menuPromotion.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
