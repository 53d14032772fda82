/*
 * Shows a modal message dialog whose fonts follow the dialog-font setting. The constructor applies
 * that font and makes the message label 3 points larger. It then sets the title and text, maps the
 * icon, and hides the buttons that are not part of the requested set. Show builds the dialog, runs
 * it modally over the parent, disposes it and returns the clicked button's result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ShogiGUI
{
    // MessageBoxはフォントの変更が出来ないのでそのためのデッドコピー
    public partial class MyMessageBox : Form
    {
        public MyMessageBox()
        {
            InitializeComponent();
            if (Settings.AppSettings.UseDialogFont) {
                FontUtils.FontChange(this, FontUtils.CreateFont(Settings.AppSettings.DialogFont, Font));
                // The message label is 3 points larger than the form font; a 9pt dialog font gives
                // a 12pt message.
                label1.Font = FontUtils.CreateFont(Font.Name, Font.Size + 3, Font.Style);
            }
        }

        public MyMessageBox(string message, string title, MessageBoxButtons button, MessageBoxIcon icon)
        {
            InitializeComponent();
            if (Settings.AppSettings.UseDialogFont) {
                FontUtils.FontChange(this, FontUtils.CreateFont(Settings.AppSettings.DialogFont, Font));
                label1.Font = FontUtils.CreateFont(Font.Name, Font.Size + 3, Font.Style);
            }
            Text = title;
            label1.Text = message;
            // Hand, Exclamation and Asterisk share values with Error/Stop, Warning and
            // Information, so those are covered too. Any other icon leaves the picture empty.
            if (icon == MessageBoxIcon.Hand) {
                pictureBox1.Image = SystemIcons.Error.ToBitmap();
            } else if (icon == MessageBoxIcon.Exclamation) {
                pictureBox1.Image = SystemIcons.Exclamation.ToBitmap();
            } else if (icon == MessageBoxIcon.Asterisk) {
                pictureBox1.Image = SystemIcons.Information.ToBitmap();
            }
            // OK hides Yes and No, and YesNo hides OK. Any other button set leaves all three
            // visible.
            if (button == MessageBoxButtons.OK) {
                yesButton.Visible = false;
                noButton.Visible = false;
            } else if (button == MessageBoxButtons.YesNo) {
                okButton.Visible = false;
            }
        }

        public static DialogResult Show(Form parent,
                                        string message, string title,
                                        MessageBoxButtons button, MessageBoxIcon icon)
        {
            // 親フォームが破棄されているとき
            if (parent != null && parent.IsDisposed) {
                // A disposed parent cannot own the dialog, so OK is returned without showing
                // anything.
                return DialogResult.OK;
            }
            DialogResult result;
            using (MyMessageBox dialog = new MyMessageBox(message, title, button, icon)) {
                // このscopeが終わるまでdialogはscope内であり解放されない
                result = dialog.ShowDialog(parent);
            }
            return result;
        }

        private void MyMessageBox_Load(object sender, EventArgs e)
        {
            // The label is capped at the panel's inner area, so long text stays inside the panel.
            // For example, a panel 400 wide, a label left of 60 and a right margin of 3 give a
            // maximum width of 337.
            label1.MaximumSize = new Size(panel1.Width - label1.Left - panel1.Margin.Right,
                                          panel1.Height - label1.Top - panel1.Margin.Bottom);
        }
    }
}
