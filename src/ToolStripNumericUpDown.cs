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
            : base(new NumericUpDown())
        {
        }

        [Browsable(false)]
        public NumericUpDown NumericUpDown
        {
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
            get { return NumericUpDown.Tag; }
            set { NumericUpDown.Tag = value; }
        }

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
            ValueChanged?.Invoke(this, e);
        }
    }
}
