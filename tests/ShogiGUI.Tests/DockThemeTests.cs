/*
 * Checks docking with PlainTheme on a real, shown Form. Contents are tabbed, floated, auto-hidden
 * and hidden, and the layout is saved to XML and loaded into a second panel. Caption buttons and
 * the float window are driven by invoking Control's protected handlers through reflection.
 * ShowPanel builds each host window, Layout turns a panel into one string so before and after
 * states compare directly, and Raise or PressCaptionButton take the place of mouse input. Each
 * change is followed by Application.DoEvents, so pending layout and painting messages run before
 * the asserts read bounds or visibility.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ShogiGUI.DockTheme;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace ShogiGUI.Tests
{
    /// <summary>
    /// 代わりのテーマ (PlainTheme) でドックウィンドウを並べ、保存して読み直す
    /// </summary>
    public class DockThemeTests
    {
        /// <summary>
        /// Returns its Text as the persist string, so the load callback can rebuild each content
        /// from the saved name alone.
        /// </summary>
        private class NamedContent : DockContent
        {
            public NamedContent(string name)
            {
                Text = name;
            }

            protected override string GetPersistString()
            {
                return Text;
            }
        }

        private static Form ShowPanel(out DockPanel panel)
        {
            Form form = new Form { Width = 800, Height = 600 };
            panel = new DockPanel { Dock = DockStyle.Fill, Theme = new PlainTheme() };
            form.Controls.Add(panel);
            form.Show();
            // Pumps messages once so the panel is created and laid out before any content is shown
            // into it.
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// ペインごとの状態と、いまそのペインにある内容 (隠れたものは (h)) を一行にする
        /// </summary>
        private static string Layout(DockPanel panel)
        {
            // A content is listed only under the pane its DockHandler.Pane points to, and panes
            // left with no names are dropped. For A and B tabbed on the left and E hidden on the
            // right, this yields "DockLeft:A,B | DockRight:E(h)".
            return string.Join(" | ", panel.Panes
                .Select(p => new { p.DockState, Names = p.Contents.Where(c => c.DockHandler.Pane == p).Select(c => ((Form)c).Text + (c.DockHandler.IsHidden ? "(h)" : "")).ToList() })
                .Where(p => p.Names.Count > 0)
                .Select(p => p.DockState + ":" + string.Join(",", p.Names)));
        }

        [Fact]
        public void TabsFloatAutoHideAndHiddenSurviveSaveAndLoad()
        {
            // The temp file is deleted in the finally block whether the asserts pass or not.
            string file = Path.GetTempFileName();
            string saved;
            try
            {
                DockPanel panel;
                using (Form form = ShowPanel(out panel))
                {
                    NamedContent a = new NamedContent("A"), b = new NamedContent("B"), c = new NamedContent("C"), d = new NamedContent("D"), e = new NamedContent("E");
                    a.Show(panel, DockState.DockLeft);
                    b.Show(panel, DockState.DockLeft);
                    c.Show(panel, DockState.Float);
                    d.Show(panel, DockState.DockBottomAutoHide);
                    e.Show(panel, DockState.DockRight);
                    // Slides the auto-hide content D out, so the d.Visible check below sees it
                    // shown.
                    panel.ActiveAutoHideContent = d;
                    Application.DoEvents();

                    Assert.Same(a.Pane, b.Pane);
                    // タブは帯の中に左から重ならずに並ぶ (位置は帯の AccessibleObject が GetTabBounds で返す)
                    Control strip = a.Pane.TabStripControl;
                    // The strip's accessibility object has one child per tab, so two children
                    // means A and B both got tabs. Their Bounds are screen rectangles, which is
                    // why the client area is converted with RectangleToScreen before Contains.
                    Assert.Equal(2, strip.AccessibilityObject.GetChildCount());
                    Rectangle area = strip.RectangleToScreen(strip.ClientRectangle);
                    Rectangle tabA = strip.AccessibilityObject.GetChild(0).Bounds, tabB = strip.AccessibilityObject.GetChild(1).Bounds;
                    Assert.True(strip.Visible && tabA.Width > 0 && tabA.Height > 0 && area.Contains(tabA) && area.Contains(tabB) && tabA.Right <= tabB.Left, area + " " + tabA + " " + tabB);
                    Assert.Equal(DockState.Float, c.DockState);
                    Assert.True(c.Pane.FloatWindow.Visible);
                    Assert.True(d.Visible);

                    a.Activate();
                    Assert.Same(a, a.Pane.ActiveContent);
                    b.Activate();
                    Assert.Same(b, a.Pane.ActiveContent);

                    // Hiding E keeps it in the panel, so it stays in the layout with the (h) mark
                    // and is one of the five contents after loading.
                    e.Hide();
                    Assert.True(e.IsHidden);
                    saved = Layout(panel);
                    Assert.Equal("DockLeft:A,B | Float:C | DockBottomAutoHide:D | DockRight:E(h)", saved);
                    panel.SaveAsXml(file);
                }

                using (Form form = ShowPanel(out panel))
                {
                    panel.LoadFromXml(file, name => new NamedContent(name));
                    Application.DoEvents();
                    Assert.Equal(saved, Layout(panel));
                    Assert.Equal(5, panel.Contents.Count);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// コントロールの保護されたイベント処理 (OnClick など) を呼んで、押したことにする
        /// </summary>
        private static void Raise(Control control, string method, EventArgs e)
        {
            // The method is looked up on Control, where OnClick and OnMouseDoubleClick are
            // protected, and Invoke dispatches virtually to the control's own override. DoEvents
            // then lets the resulting dock change finish.
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
            Application.DoEvents();
        }

        /// <summary>
        /// 見出しのボタンを押す (ボタンは見出しの子コントロール、0 が閉じる・1 がピン)
        /// </summary>
        private static void PressCaptionButton(DockPane pane, int index)
        {
            // Single fails the test unless the pane has exactly one caption control.
            Raise(pane.Controls.OfType<DockPaneCaptionBase>().Single().Controls[index], "OnClick", EventArgs.Empty);
        }

        [Fact]
        public void DoubleClickOnTheFloatWindowGripDocksItBack()
        {
            DockPanel panel;
            using (Form form = ShowPanel(out panel))
            {
                NamedContent a = new NamedContent("A");
                a.Show(panel, DockState.DockRight);
                a.DockState = DockState.Float;
                Application.DoEvents();
                // Left button, two clicks, at client point (20, 3) of the float window.
                Raise(a.Pane.FloatWindow, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 20, 3, 0));
                Assert.Equal("DockRight:A", Layout(panel));
            }
        }

        [Fact]
        public void CaptionButtonsToggleAutoHideAndCloseTheActiveTab()
        {
            DockPanel panel;
            using (Form form = ShowPanel(out panel))
            {
                NamedContent a = new NamedContent("A"), b = new NamedContent("B");
                a.Show(panel, DockState.DockLeft);
                b.Show(panel, DockState.DockLeft);
                Application.DoEvents();
                // Button 1 on B's pane moves the whole pane, so A and B switch to auto-hide
                // together, and a second press docks them back.
                PressCaptionButton(b.Pane, 1);
                Assert.Equal("DockLeftAutoHide:A,B", Layout(panel));
                PressCaptionButton(b.Pane, 1);
                Assert.Equal("DockLeft:A,B", Layout(panel));
                // Button 0 closes only B, the tab shown last, and B must end up disposed while A
                // stays.
                PressCaptionButton(b.Pane, 0);
                Assert.True(b.IsDisposed);
                Assert.Equal("DockLeft:A", Layout(panel));
            }
        }
    }
}
