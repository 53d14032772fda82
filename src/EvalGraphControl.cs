/*
 * Draws an evaluation graph for a game record: each side's per-move evaluation, optional engine
 * scores, and markers on moves graded bad, blunder or best, across a horizontally scrollable
 * window. The scroll bar counts in blocks of ten moves, so its value times ten is the first move
 * shown. The paint handler, hit test and cursor invalidation all derive x positions from that
 * start number and from the DPI scale saved by the last paint. Callers set Notation and call
 * UpdateNotation when the record changes, so the scroll range and visible window are recomputed
 * before repainting. Hovering shows the move number under the pointer with a red line, and
 * clicking moves the record's current position there and raises NotationChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using static System.Math;

using ShogiLib;
using ShogiGUI.Properties;

namespace ShogiGUI {
  public class EvalGraphControl : UserControl {

    /// <summary>
    /// Layout constants are logical pixels at 96 DPI and are multiplied by the paint scale when
    /// drawn.
    /// </summary>
    private const int GraphStartX   = 30;
    private const int GraphCenterY  = 70;
    private const int GraphStepWidth= 4;
    private const int GraphStepHeight1000 = 25;
    private const int GraphHeight = 140;
    private const int DotSize = 7;
    /// <summary>
    /// Axis labels for the non-linear mode; the 0 entry gets no tick or label because the centre
    /// line is drawn separately.
    /// </summary>
    private static readonly int[] VerticalScale = { 9999, 2000, 1000, 500, 0, -500, -1000, -2000, -9999 };
    private static readonly int[] VerticalScaleLiner = { 2000, 1000, 0, -1000,-2000 };

    private IContainer components;
    private Label label1;
    private HScrollBar hScrollBar1;

    public event EventHandler<NotationEventArgs> NotationChanged;

    private SNotation notation;
    public SNotation Notation {
      set {
        this.notation = value;
        Invalidate();
      }
    }

    /// <summary>
    /// Move number under the mouse pointer; 0 means no cursor is shown.
    /// </summary>
    private int number;

    /// <summary>
    /// Number of moves that fit in the current width, never less than 10.
    /// </summary>
    private int dispMaxNum;
    private int maxNumber;

    private bool linear = true;
    public bool GraphLinear {
      get { return linear; }
      set {
        linear = value;
        Invalidate();
      }
    }

    private Font keepFont;

    /// <summary>
    /// Visibility per evaluation type; a type with no entry counts as hidden, and only Current
    /// starts shown.
    /// </summary>
    private Dictionary<EvalType, bool> graphDisp = new Dictionary<EvalType, bool> {
      { EvalType.Current, true }
    };

    public void SetDisplayEngineEval(EvalType type, bool disp) {
      graphDisp[type] = disp;
      Invalidate();
    }

    public bool CanDrawGraph(EvalType type) {
      if (graphDisp.TryGetValue(type, out var disp)) {
        return disp;
      } else {
        return false;
      }
    }

    public void SetFont(string name) {
      // Rebuilds the font from the one captured in the constructor rather than from the current
      // Font.
      Font = FontUtils.CreateFont(name, keepFont);
    }

    public EvalGraphControl() {
      InitializeComponent();
      DoubleBuffered = true;
      MouseWheel += EvalGraphControl_MouseWheel;
      keepFont   = this.Font;
    }

    /// <summary>
    /// Returns the Number of the last node enumerated, or 0 when there is no notation or no nodes.
    /// </summary>
    private int MaxNumber() {
      if (notation == null) {
        return 0;
      }
      var num = 0;
      foreach (var item in notation.MoveNodes) {
        num = item.Number;
      }
      return num;
    }

    /// <summary>
    /// DPI scale saved by the last paint so mouse hit tests match the drawn positions; it is 1
    /// until the first paint.
    /// </summary>
    private float lastScale = 1;

    private void UpdateScrollBar() {
      maxNumber   = MaxNumber();
      // At scale 1 and width 430, (430 - 30) / 4 gives 100 visible moves.
      dispMaxNum  = (int)((Width - GraphStartX * lastScale) / (GraphStepWidth * lastScale));
      if (dispMaxNum < 10) {
        dispMaxNum = 10;
      }
      // Scrolling is disabled and reset to the first block when the whole record fits.
      if (notation == null || dispMaxNum > maxNumber) {
        this.hScrollBar1.Enabled = false;
        this.hScrollBar1.Value   = 0;
      } else {
        this.hScrollBar1.Enabled = true;
        // With LargeChange 1, maxNumber 250 and dispMaxNum 100 this gives 1 + 15 + 1 = 17, so the
        // last reachable value 17 starts the view at move 170.
        this.hScrollBar1.Maximum = this.hScrollBar1.LargeChange + (maxNumber - dispMaxNum) / 10 + 1;
      }
    }
    /// <summary>
    /// At scale 1 with scroll value 2, x = 70 gives (70 - 30) / 4 = 10, plus 20, which is move 30;
    /// points left of the axis map to the window's first move.
    /// </summary>
    private int NumberFromPosition(int x, int y) {
      var number = 0;
      if (x >= GraphStartX * lastScale) {
        number = (int)((x - GraphStartX * lastScale) / (GraphStepWidth * lastScale));
      }
      return number + hScrollBar1.Value * 10;
    }

    /// <summary>
    /// Scrolls only when the current move is outside the window. With current move 150 and 100
    /// visible moves, the value becomes 50 / 10 + 1 = 6, which shows moves 60 to 160.
    /// </summary>
    private void EnsureVisible() {
      var startNum = hScrollBar1.Value * 10;
      if (notation != null && dispMaxNum <= maxNumber) {
        if (notation.MoveCurrent.Number < startNum) {
          hScrollBar1.Value = notation.MoveCurrent.Number / 10;
        } else if (notation.MoveCurrent.Number > startNum + dispMaxNum) {
          hScrollBar1.Value = (notation.MoveCurrent.Number - dispMaxNum) / 10 + 1;
        }
      }
    }

    public void UpdateNotation(NotationEventId op) {
      // Comment edits leave moves unchanged, so the scroll range is kept and only a repaint
      // happens.
      if (op != NotationEventId.COMMENT) {
        UpdateScrollBar();
        EnsureVisible();
      }
      Invalidate();
    }
    protected virtual void OnNotationChanged(NotationEventArgs e) {
      NotationChanged?.Invoke(this, e);
    }

    private void EvalGraphControl_Paint(object sender, PaintEventArgs e) {
      var gr = e.Graphics;
      // Saved for the mouse handlers, which have no Graphics to read the DPI from.
      var scale = lastScale = gr.DpiX/96;

      var startNum = hScrollBar1.Value * 10;

      foreach (var m in linear ? VerticalScaleLiner : VerticalScale) {
        var flags = TextFormatFlags.VerticalCenter;
        if (m != 0) {
          // In linear mode 1000 normalizes to about 0.357, and 70 - 25 puts its tick at y = 45.
          var y = (int)(-EvalNormalize(m) * GraphCenterY) + GraphCenterY;
          gr.DrawLine(Pens.Gray, 28 * scale, y * scale, 32 * scale, y * scale);
          TextRenderer.DrawText(e.Graphics, m.ToString(), Font, new Point(0, (int)(y*scale)), Color.Black, flags);
        }
      }
      gr.DrawLine(Pens.Gray, 0, GraphCenterY * scale, Width, GraphCenterY * scale);
      gr.DrawLine(Pens.Gray,  GraphStartX * scale, 0, GraphStartX * scale, GraphHeight*scale);
      for (int x = GraphCenterY; x < Width; x += GraphStepWidth * 10) {
        gr.DrawLine(Pens.Gray, x * scale, (GraphCenterY - 4) * scale, x * scale, (GraphCenterY + 4) * scale);
      }
      TextRenderer.DrawText(e.Graphics, Resources.BlackAdvantage_Text,   Font, new Point(0, 0), Color.Black);
      TextRenderer.DrawText(e.Graphics, Resources.WhiteAdvantage_Text, Font, new Point(0, (int)(GraphHeight * scale)), Color.Black,
        TextFormatFlags.Bottom);

      var flags2 = TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter;
      // Move-number labels every ten moves, each centred on a 100-pixel box around its tick.
      for (int x = startNum+10, w = GraphCenterY; w < Width; x += 10, w += GraphStepWidth * 10) {
        TextRenderer.DrawText(e.Graphics, x.ToString(), Font,
          new Rectangle((int)((w-50)*scale), (int)(40*scale), (int)(100*scale), (int)(100*scale)), Color.Black, flags2);
      }

      if (notation != null) {
        // Previous point for each series, so every segment joins consecutive moves of the same
        // series.
        var oldx     = GraphStartX;
        var oldey    = GraphCenterY;
        var oldblack = GraphStartX;
        var oldBlackY= GraphCenterY;
        var oldwhite = GraphStartX;
        var oldWhiteY= GraphCenterY;

        int oldb = 0;
        int oldw = 0;
        var oldbexist = false;
        var oldwexist = false;

        // Previous score and y per engine type; a missing key means the series has no previous
        // point.
        var oldscores = new Dictionary<EvalType, int>();
        var oldEngineY= new Dictionary<EvalType, int>();

        gr.SmoothingMode = SmoothingMode.AntiAlias;

        // The four engine pens are paired in order with EvalType values counting up from Current.
        using (Pen wpen = new Pen(Color.White, 2 * scale)) {
          using (Pen bpen = new Pen(Color.Black, 2 * scale)) {
            using (Pen ppen = new Pen(Color.Blue, 2 * scale)) {
              using (Pen rpen = new Pen(Color.Red, 2 * scale)) {
                using (Pen gpen = new Pen(Color.Green, 2 * scale)) {
                  using (Pen ypen = new Pen(Color.Gold, 2 * scale)) {
                  foreach (MoveDataEx move in notation.MoveNodes) {
                    if (move.Number < startNum) {
                      continue;
                    }
                    var d = -EvalNormalize(move.Eval) * GraphCenterY;
                    if (d < Int16.MinValue) {
                      d = Int16.MinValue;
                    } else if (d > Int16.MaxValue) {
                      d = Int16.MaxValue;
                    }
                    var num = GraphStartX + (move.Number - startNum) * GraphStepWidth;
                    var y = GraphCenterY + (int)d;
                    // Keeps the point inside the graph's vertical band.
                    if (y < 0) {
                      y = 0;
                    }
                    if (y > GraphHeight) {
                      y = GraphHeight-1;
                    }
                    // Black and White moves form separate lines, each joining to that side's
                    // previous move.
                    if (move.Turn == PlayerColor.Black) {
                      // With no previous evaluation, the segment starts at this move's height, so
                      // it is drawn level.
                      if (!oldbexist) {
                        oldBlackY = y;
                      }
                      // A segment is skipped when both ends sit on the centre line or when the
                      // move carries no evaluation.
                      if (oldb != 0 || d != 0) {
                        if (move.HasEval) {
                          gr.DrawLine(bpen, oldblack * scale, oldBlackY * scale, num * scale, y * scale);
                        }
                      }
                      oldb    = (int)d;
                      oldblack= num;
                      oldBlackY=y;
                      oldbexist = move.HasEval;
                    } else {
                      if (!oldwexist) {
                        oldWhiteY = y;
                      }
                      if (oldw != 0 || d != 0) {
                        if (move.HasEval) {
                          gr.DrawLine(wpen, oldwhite * scale, oldWhiteY * scale, num * scale, y * scale);
                        }
                      }
                      oldwhite = num;
                      oldWhiteY= y;
                      oldw = (int)d;
                      oldwexist = move.HasEval;
                    }
                    var pens = new List<Pen>();
                    pens.Add(ppen);
                    pens.Add(rpen);
                    pens.Add(gpen);
                    pens.Add(ypen);
                    num = GraphStartX + (move.Number - startNum) * GraphStepWidth;
                    // The type advances once per pen even when hidden, so pen i always matches
                    // type Current + i.
                    var engineType = EvalType.Current;
                    foreach (var pen in pens) {
                      if (!CanDrawGraph(engineType)) {
                        engineType = (EvalType)((int)engineType + 1);
                        continue;
                      }
                      var oldscore = 0;
                      var score = -EvalNormalize(move.GetEval(engineType)) * GraphCenterY;
                      y = (int)score + GraphCenterY;
                      if (y < 0) {
                          y = 0;
                      }
                      if (y > GraphHeight) {
                          y = GraphHeight-1;
                      }
                      // The first point of a series starts from itself, so no segment is drawn.
                      if (!oldscores.ContainsKey(engineType)) {
                        oldey = y;
                        oldscore = 0;
                      } else {
                        oldey    = oldEngineY[engineType];
                        oldscore = oldscores[engineType];
                      }
                      if (oldscore != 0 || score != 0) {
                        if (move.HasScore && move.Number != 0) {
                          gr.DrawLine(pen, oldx * scale, oldey * scale, num * scale, y * scale);
                        }
                      }
                      oldEngineY[engineType] = y;
                      // Removing the key when the engine has no evaluation makes the next move
                      // start the series afresh.
                      if (move.HasEngineEval(engineType)) {
                        oldscores[engineType] = move.GetEval(engineType);
                      } else {
                        oldscores.Remove(engineType);
                      }
                      engineType = (EvalType)((int)engineType + 1);
                    }
                    // All engine series share one previous x, because every series gets a point
                    // for each move.
                    oldx    = num;
                  }
                    gr.SmoothingMode = SmoothingMode.Default;
                    // Grade markers follow the visibility of the Current series.
                    if (CanDrawGraph(EvalType.Current)) {
                      foreach (MoveNode move in notation.MoveNodes) {
                        if (move.Number < startNum) {
                          continue;
                        }
                        var moveEval = move.GetMoveEval(move.Parent);
                        if (move.MoveType.IsMove()) {
                          var score = -EvalNormalize(move.Score) * GraphCenterY;
                          var x = GraphStartX + (move.Number - startNum) * GraphStepWidth;
                          var y = (int)score + GraphCenterY;
                          y = Min(GraphHeight - 1, Max(0, y));

                          switch (moveEval) {
                            case MoveEval.Bad:
                              // Offsetting by 3 centres the 7-pixel triangle on the plotted point.
                              DrawDot(gr, Brushes.Orange, x - 3, y - 3, DotSize, DotSize, scale, move.Turn);
                              break;
                            case MoveEval.Blunder:
                              DrawDot(gr, Brushes.Red, x - 3, y - 3, DotSize, DotSize, scale, move.Turn);
                              break;
                            case MoveEval.Best:
                              DrawDot(gr, Brushes.Green, x - 3, y - 3, DotSize, DotSize, scale, move.Turn);
                              break;
                            default:
                              break;
                          }
                        }
                      }
                    }
                    
                    // Dotted marker for the current move, skipped at move 0 and when the move sits
                    // on the left edge of the window.
                    if (notation.MoveCurrent.Number != 0 && notation.MoveCurrent.Number > startNum) {
                      var num = GraphStartX + (notation.MoveCurrent.Number - startNum) * GraphStepWidth;
                      using (var pen = (Pen)Pens.Gray.Clone()) {
                        pen.DashStyle = DashStyle.Dot;
                        gr.DrawLine(pen, num * scale, 0, num * scale, GraphHeight * scale);
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }

      // Red hover cursor, drawn only while the number label is shown.
      if (number != 0 && label1.Visible) {
        var num = GraphStartX + (number - startNum) * GraphStepWidth;
        gr.DrawLine(Pens.Red, num * scale, 0, num * scale, GraphHeight * scale);
      }
    }
    /// <summary>
    /// White triangles point down and Black triangles point up, each inside a width by height box.
    /// </summary>
    private void DrawDot(Graphics g, Brush brush, int x, int y, int width, int height, float scale, PlayerColor color) {
      var points = new PointF[3];
      if (color == PlayerColor.White) {
        points[0].X = x * scale;
        points[0].Y = y * scale;
        points[1].X = x * scale + width * scale;
        points[1].Y = y * scale;
        points[2].X = x * scale + width * scale / 2;
        points[2].Y = y * scale + height * scale;
      } else {
        points[0].X = x * scale;
        points[0].Y = y * scale + height * scale;
        points[1].X = x * scale + width * scale;
        points[1].Y = y * scale + height * scale;
        points[2].X = x * scale + width * scale / 2;
        points[2].Y = y * scale;
      }
      g.FillPolygon(brush, points);
    }
    /// <summary>
    /// Maps a score to the range -1 to 1, and callers negate it so positive scores plot upward. In
    /// linear mode the value saturates at ±2800, and 0 always maps to 0.
    /// </summary>
    private double EvalNormalize(int score) {
      if (linear) {
        return Max(Min(score * 25d / 70000, 1), -1);
      } else {
        var a = 0.002056167583560283;
        return Max(Min(2 / PI * Asin(Max(Min(2 / PI * Atan(a * score), 1), -1)), 1), -1);
      }
    }

    private double Sigmoid(int val) {
      return 1d / (1 + (Math.Exp(-val / 600.0d)));
    }

    /// <summary>
    /// Invalidates only 2-pixel strips at the old and new cursor positions instead of the whole
    /// control.
    /// </summary>
    private void InvalidateCursor(int number, int oldnumber) {
      var startNum = hScrollBar1.Value * 10;
      if (oldnumber != 0) {
        var oldnum = GraphStartX + (oldnumber - startNum) * GraphStepWidth;
        Invalidate(new Rectangle((int)(oldnum*lastScale), 0, 2, Height));
      }
      if (number != 0 && label1.Visible) {
        var num = GraphStartX + (number - startNum) * GraphStepWidth;
        Invalidate(new Rectangle((int)(num*lastScale), 0, 2, Height));
      }
    }
    private void EvalGraphControl_MouseMove(object sender, MouseEventArgs e) {
      var oldnumber = number;

      // A result of 0 hides the label, which happens with the view at the start and the pointer at
      // or left of the axis.
      number = NumberFromPosition(e.X, e.Y);
      if (number == 0) {
        label1.Visible = false;
      } else {
        if (!label1.Visible) {
          label1.Visible = true;
        }
        label1.Text = number.ToString();
      }

      InvalidateCursor(number, oldnumber);
    }
    /// <summary>
    /// Passing 0 as the new number invalidates only the old cursor strip.
    /// </summary>
    private void EvalGraphControl_MouseLeave(object sender, EventArgs e) {
      label1.Visible = false;
      InvalidateCursor(0, number);
    }
    private void EvalGraphControl_Click(object sender, EventArgs e) {
      if (notation == null) {
        return;
      }
      // Uses the number from the last mouse move, then notifies listeners before rescrolling and
      // repainting.
      notation.ChangeCurrent(number);
      OnNotationChanged(new NotationEventArgs(NotationEventId.OTHER));
      UpdateNotation(NotationEventId.OTHER);
    }

    private void hScrollBar1_Scroll(object sender, ScrollEventArgs e) {
      Invalidate();
    }

    private void EvalGraphControl_Resize(object sender, EventArgs e) {
      UpdateScrollBar();
      Invalidate();
    }
    /// <summary>
    /// Each wheel notch moves one block of ten moves: down scrolls right, up scrolls left.
    /// </summary>
    private void EvalGraphControl_MouseWheel(object sender, MouseEventArgs e) {
      if (this.ClientRectangle.Contains(e.Location)) {
        var newValue = this.hScrollBar1.Value;
        if (e.Delta < 0) {
          newValue++;
        } else if (e.Delta > 0) {
          newValue--;
        }
        if (hScrollBar1.Enabled && newValue != hScrollBar1.Value) {
          // Bounds are checked first because assigning an out-of-range Value throws.
          if (newValue >= hScrollBar1.Minimum && newValue <= hScrollBar1.Maximum) {
            hScrollBar1.Value = newValue;
          }
        }
        Invalidate();
      }
    }

    protected override void Dispose(bool disposing) {
      if (disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// LargeChange 1 is what the Maximum formula in UpdateScrollBar assumes.
    /// </summary>
    private void InitializeComponent() {
      var resources = new ComponentResourceManager(typeof(EvalGraphControl));
      this.label1 = new Label();
      this.hScrollBar1 = new HScrollBar();
      this.SuspendLayout();
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      resources.ApplyResources(this.hScrollBar1, "hScrollBar1");
      this.hScrollBar1.LargeChange = 1;
      this.hScrollBar1.Name = "hScrollBar1";
      this.hScrollBar1.Scroll += new ScrollEventHandler(this.hScrollBar1_Scroll);
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = AutoScaleMode.Dpi;
      this.Controls.Add(this.hScrollBar1);
      this.Controls.Add(this.label1);
      this.Name = "EvalGraphControl";
      this.Click += new EventHandler(this.EvalGraphControl_Click);
      this.Paint += new PaintEventHandler(this.EvalGraphControl_Paint);
      this.MouseLeave += new EventHandler(this.EvalGraphControl_MouseLeave);
      this.MouseMove += new MouseEventHandler(this.EvalGraphControl_MouseMove);
      this.Resize += new EventHandler(this.EvalGraphControl_Resize);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
