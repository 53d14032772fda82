namespace ShogiGUI
{
    partial class TimePickerControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimePickerControl));
            this.hourUpDown = new System.Windows.Forms.NumericUpDown();
            this.minUpDown = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.hourUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.minUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // hourUpDown
            // 
            resources.ApplyResources(this.hourUpDown, "hourUpDown");
            this.hourUpDown.Name = "hourUpDown";
            this.hourUpDown.Value = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.hourUpDown.ValueChanged += new System.EventHandler(this.hourUpDown_ValueChanged);
            // 
            // minUpDown
            // 
            resources.ApplyResources(this.minUpDown, "minUpDown");
            this.minUpDown.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.minUpDown.Name = "minUpDown";
            this.minUpDown.Value = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.minUpDown.ValueChanged += new System.EventHandler(this.minUpDown_ValueChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // TimePickerControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.minUpDown);
            this.Controls.Add(this.hourUpDown);
            this.Name = "TimePickerControl";
            ((System.ComponentModel.ISupportInitialize)(this.hourUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.minUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.NumericUpDown hourUpDown;
        private System.Windows.Forms.NumericUpDown minUpDown;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
    }
}
