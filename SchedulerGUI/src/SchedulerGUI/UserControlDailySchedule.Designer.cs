namespace SchedulerGUI
{
    partial class UserControlDailySchedule
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelEvery;
        private System.Windows.Forms.NumericUpDown numericUpDownDays;
        private System.Windows.Forms.Label labelDays;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelEvery = new System.Windows.Forms.Label();
            this.numericUpDownDays = new System.Windows.Forms.NumericUpDown();
            this.labelDays = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDays)).BeginInit();
            this.SuspendLayout();
            // 
            // labelEvery
            // 
            this.labelEvery.AutoSize = true;
            this.labelEvery.Location = new System.Drawing.Point(10, 24);
            this.labelEvery.Name = "labelEvery";
            this.labelEvery.Text = "Every";
            // 
            // numericUpDownDays
            // 
            this.numericUpDownDays.Location = new System.Drawing.Point(60, 22);
            this.numericUpDownDays.Maximum = new decimal(new int[] { 365, 0, 0, 0 });
            this.numericUpDownDays.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownDays.Name = "numericUpDownDays";
            this.numericUpDownDays.Size = new System.Drawing.Size(60, 21);
            this.numericUpDownDays.TabIndex = 0;
            this.numericUpDownDays.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // labelDays
            // 
            this.labelDays.AutoSize = true;
            this.labelDays.Location = new System.Drawing.Point(126, 24);
            this.labelDays.Name = "labelDays";
            this.labelDays.Text = "day(s)";
            // 
            // UserControlDailySchedule
            // 
            this.Controls.Add(this.labelEvery);
            this.Controls.Add(this.numericUpDownDays);
            this.Controls.Add(this.labelDays);
            this.Name = "UserControlDailySchedule";
            this.Size = new System.Drawing.Size(380, 96);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDays)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
