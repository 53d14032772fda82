/*
 * Hosts a NumericUpDown in a menu or tool strip. Its range, decimal places, value and Tag are
 * exposed as the item's own properties, and its ValueChanged is re-raised with the item as sender.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ShogiGUI
{
    /// <summary>
    /// メニューやツールバーに置く NumericUpDown
    /// </summary>
    public class ToolStripNumericUpDown : ToolStripControlHost
    {
        /// <summary>
        /// 値が変わった (sender はこの項目)
        /// </summary>
        public event EventHandler ValueChanged;

        public ToolStripNumericUpDown()
            : base(new MenuNumericUpDown())
        {
        }

        /// <summary>
        /// 打鍵をメニューのショートカット探しに回さない NumericUpDown
        /// (Mono はドロップダウンの中のコントロールから探すと Form へのキャストで落ちる)
        /// </summary>
        private class MenuNumericUpDown : NumericUpDown
        {
            /// <summary>
            /// Returning false without calling the base reports every key as no command key; the
            /// control still receives it as normal input.
            /// </summary>
            protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
            {
                return false;
            }
        }

        /// <summary>
        /// Hidden from the designer's property grid. The properties below all forward to this
        /// control.
        /// </summary>
        [Browsable(false)]
        public NumericUpDown NumericUpDown
        {
            // The cast holds because the constructor always hosts a MenuNumericUpDown.
            get { return (NumericUpDown)Control; }
        }

        public int DecimalPlaces
        {
            get { return NumericUpDown.DecimalPlaces; }
            set { NumericUpDown.DecimalPlaces = value; }
        }

        public decimal Minimum
        {
            get { return NumericUpDown.Minimum; }
            set { NumericUpDown.Minimum = value; }
        }

        public decimal Maximum
        {
            get { return NumericUpDown.Maximum; }
            set { NumericUpDown.Maximum = value; }
        }

        public decimal Value
        {
            get { return NumericUpDown.Value; }
            set { NumericUpDown.Value = value; }
        }

        /// <summary>
        /// 中の NumericUpDown の Tag (変更中の印を値変更イベントで見られるように)
        /// </summary>
        public new object Tag
        {
            // This hides the item's own Tag, so a handler reads the same value whether it looks at
            // the item or the inner control.
            get { return NumericUpDown.Tag; }
            set { NumericUpDown.Tag = value; }
        }

        /// <summary>
        /// The host calls these when its control is attached or detached, so the handler is added
        /// and removed in step with it.
        /// </summary>
        protected override void OnSubscribeControlEvents(Control control)
        {
            base.OnSubscribeControlEvents(control);
            ((NumericUpDown)control).ValueChanged += numericUpDown_ValueChanged;
        }

        protected override void OnUnsubscribeControlEvents(Control control)
        {
            base.OnUnsubscribeControlEvents(control);
            ((NumericUpDown)control).ValueChanged -= numericUpDown_ValueChanged;
        }

        private void numericUpDown_ValueChanged(object sender, EventArgs e)
        {
            // Handlers receive this item as sender rather than the inner control.
            ValueChanged?.Invoke(this, e);
        }
    }
}
