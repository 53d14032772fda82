/*
 * Edits a number of minutes through hour and minute up-down boxes. It keeps timeValue equal to
 * hours times 60 plus minutes and raises ValueChanged whenever either box changes.
 */
using System;
using System.Windows.Forms;

namespace ShogiGUI
{
    public partial class TimePickerControl : UserControl
    {
        private int timeValue;

        public TimePickerControl()
        {
            InitializeComponent();
        }

        public event EventHandler ValueChanged;

        public int Value
        {
            get { return this.timeValue; }
            set
            {
                // 135 gives 2 hours and 15 minutes. Changing a box runs its handler, so assigning
                // Value can raise ValueChanged. An hour count outside the box's range throws.
                this.hourUpDown.Value = value / 60;
                this.minUpDown.Value = value % 60;
                this.timeValue = value;
            }
        }

        private void hourUpDown_ValueChanged(object sender, EventArgs e)
        {
            this.timeValue = (int)this.hourUpDown.Value * 60 + (int)minUpDown.Value;
            this.OnValueChanged(new EventArgs());
        }

        private void minUpDown_ValueChanged(object sender, EventArgs e)
        {
            this.timeValue = (int)this.hourUpDown.Value * 60 + (int)minUpDown.Value;
            this.OnValueChanged(new EventArgs());
        }

        protected virtual void OnValueChanged(EventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, e);
            }
        }
    }
}
