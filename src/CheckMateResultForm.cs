/*
 * Shows the result of a mate search as one localized message. The caller sets CheckMateResult and
 * CheckMateNum before showing the form. On Load, the result picks a resource key, and that
 * resource string is formatted with the move count.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ShogiGUI
{
    /// <summary>
    /// 詰み探索の結果表示
    /// </summary>
    public partial class CheckMateResultForm : Form
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CheckMateResultForm()
        {
            InitializeComponent();

            if (Settings.AppSettings.UseDialogFont)
            {
                FontUtils.FontChange(this, FontUtils.CreateFont(Settings.AppSettings.DialogFont, this.Font));
            }
        }

        /// <summary>
        /// 探索の結果
        /// </summary>
        public ThinkInfoCheckMate CheckMateResult { get; set; }

        /// <summary>
        /// 詰みの手数
        /// </summary>
        public int CheckMateNum { get; set; }

        /// <summary>
        /// Runs at Load, after the caller has set both properties. Any value without its own case,
        /// including values added to the enum later, falls to "MessageNone".
        /// </summary>
        void CheckMateResultForm_Load(object sender, EventArgs e)
        {
            var resources = new ComponentResourceManager(typeof(CheckMateResultForm));
            string key;
            switch (CheckMateResult)
            {
                case ThinkInfoCheckMate.MATE: key = "MessageMate"; break;
                case ThinkInfoCheckMate.NOMATE: key = "MessageNoMate"; break;
                case ThinkInfoCheckMate.TIMEOUT: key = "MessageTimeout"; break;
                case ThinkInfoCheckMate.NOT_SUPPORTED: key = "MessageNotSupported"; break;
                case ThinkInfoCheckMate.THREAT_MATE: key = "MessageThreatMate"; break;
                default: key = "MessageNone"; break;
            }
            // The resource string gets CheckMateNum as {0}. For example, MATE with 7 formats
            // "MessageMate.Text" with 7. A string without a placeholder simply ignores the number.
            messageLabel.Text = string.Format(resources.GetString(key + ".Text"), CheckMateNum);
        }
    }
}
