namespace SchedulerGUI
{
    partial class UserControlMonthlySchedule
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelDay;
        private System.Windows.Forms.NumericUpDown numericUpDownDay;
        private System.Windows.Forms.Label labelOf;
        private System.Windows.Forms.CheckedListBox checkedListBoxMonths;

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
            this.labelDay = new System.Windows.Forms.Label();
            this.numericUpDownDay = new System.Windows.Forms.NumericUpDown();
            this.labelOf = new System.Windows.Forms.Label();
            this.checkedListBoxMonths = new System.Windows.Forms.CheckedListBox();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDay)).BeginInit();
            this.SuspendLayout();
            // 
            // labelDay
            // 
            this.labelDay.AutoSize = true;
            this.labelDay.Location = new System.Drawing.Point(10, 20);
            this.labelDay.Name = "labelDay";
            this.labelDay.Text = "Day";
            // 
            // numericUpDownDay
            // 
            this.numericUpDownDay.Location = new System.Drawing.Point(45, 18);
            this.numericUpDownDay.Maximum = new decimal(new int[] { 31, 0, 0, 0 });
            this.numericUpDownDay.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownDay.Name = "numericUpDownDay";
            this.numericUpDownDay.Size = new System.Drawing.Size(50, 21);
            this.numericUpDownDay.TabIndex = 0;
            this.numericUpDownDay.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // labelOf
            // 
            this.labelOf.AutoSize = true;
            this.labelOf.Location = new System.Drawing.Point(101, 20);
            this.labelOf.Name = "labelOf";
            this.labelOf.Text = "of";
            // 
            // checkedListBoxMonths
            // 
            this.checkedListBoxMonths.CheckOnClick = true;
            this.checkedListBoxMonths.ColumnWidth = 90;
            this.checkedListBoxMonths.Items.AddRange(new object[] {
            "January", "February", "March", "April", "May", "June",
            "July", "August", "September", "October", "November", "December"});
            this.checkedListBoxMonths.Location = new System.Drawing.Point(10, 44);
            this.checkedListBoxMonths.MultiColumn = true;
            this.checkedListBoxMonths.Name = "checkedListBoxMonths";
            this.checkedListBoxMonths.Size = new System.Drawing.Size(364, 50);
            this.checkedListBoxMonths.TabIndex = 1;
            // 
            // UserControlMonthlySchedule
            // 
            this.Controls.Add(this.labelDay);
            this.Controls.Add(this.numericUpDownDay);
            this.Controls.Add(this.labelOf);
            this.Controls.Add(this.checkedListBoxMonths);
            this.Name = "UserControlMonthlySchedule";
            this.Size = new System.Drawing.Size(380, 96);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDay)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
