namespace SchedulerGUI
{
    partial class UserControlWeeklySchedule
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelRecursEvery;
        private System.Windows.Forms.NumericUpDown numericUpDownWeeks;
        private System.Windows.Forms.Label labelWeeksOn;
        private System.Windows.Forms.CheckBox checkBoxMonday;
        private System.Windows.Forms.CheckBox checkBoxTuesday;
        private System.Windows.Forms.CheckBox checkBoxWednesday;
        private System.Windows.Forms.CheckBox checkBoxThursday;
        private System.Windows.Forms.CheckBox checkBoxFriday;
        private System.Windows.Forms.CheckBox checkBoxSaturday;
        private System.Windows.Forms.CheckBox checkBoxSunday;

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
            this.labelRecursEvery = new System.Windows.Forms.Label();
            this.numericUpDownWeeks = new System.Windows.Forms.NumericUpDown();
            this.labelWeeksOn = new System.Windows.Forms.Label();
            this.checkBoxMonday = new System.Windows.Forms.CheckBox();
            this.checkBoxTuesday = new System.Windows.Forms.CheckBox();
            this.checkBoxWednesday = new System.Windows.Forms.CheckBox();
            this.checkBoxThursday = new System.Windows.Forms.CheckBox();
            this.checkBoxFriday = new System.Windows.Forms.CheckBox();
            this.checkBoxSaturday = new System.Windows.Forms.CheckBox();
            this.checkBoxSunday = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownWeeks)).BeginInit();
            this.SuspendLayout();
            // 
            // labelRecursEvery
            // 
            this.labelRecursEvery.AutoSize = true;
            this.labelRecursEvery.Location = new System.Drawing.Point(10, 20);
            this.labelRecursEvery.Name = "labelRecursEvery";
            this.labelRecursEvery.Text = "Recurs every";
            // 
            // numericUpDownWeeks
            // 
            this.numericUpDownWeeks.Location = new System.Drawing.Point(95, 18);
            this.numericUpDownWeeks.Maximum = new decimal(new int[] { 52, 0, 0, 0 });
            this.numericUpDownWeeks.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownWeeks.Name = "numericUpDownWeeks";
            this.numericUpDownWeeks.Size = new System.Drawing.Size(50, 21);
            this.numericUpDownWeeks.TabIndex = 0;
            this.numericUpDownWeeks.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // labelWeeksOn
            // 
            this.labelWeeksOn.AutoSize = true;
            this.labelWeeksOn.Location = new System.Drawing.Point(151, 20);
            this.labelWeeksOn.Name = "labelWeeksOn";
            this.labelWeeksOn.Text = "week(s) on";
            // 
            // checkBoxMonday
            // 
            this.checkBoxMonday.AutoSize = true;
            this.checkBoxMonday.Location = new System.Drawing.Point(10, 50);
            this.checkBoxMonday.Name = "checkBoxMonday";
            this.checkBoxMonday.TabIndex = 1;
            this.checkBoxMonday.Text = "Monday";
            this.checkBoxMonday.UseVisualStyleBackColor = true;
            // 
            // checkBoxTuesday
            // 
            this.checkBoxTuesday.AutoSize = true;
            this.checkBoxTuesday.Location = new System.Drawing.Point(100, 50);
            this.checkBoxTuesday.Name = "checkBoxTuesday";
            this.checkBoxTuesday.TabIndex = 2;
            this.checkBoxTuesday.Text = "Tuesday";
            this.checkBoxTuesday.UseVisualStyleBackColor = true;
            // 
            // checkBoxWednesday
            // 
            this.checkBoxWednesday.AutoSize = true;
            this.checkBoxWednesday.Location = new System.Drawing.Point(190, 50);
            this.checkBoxWednesday.Name = "checkBoxWednesday";
            this.checkBoxWednesday.TabIndex = 3;
            this.checkBoxWednesday.Text = "Wednesday";
            this.checkBoxWednesday.UseVisualStyleBackColor = true;
            // 
            // checkBoxThursday
            // 
            this.checkBoxThursday.AutoSize = true;
            this.checkBoxThursday.Location = new System.Drawing.Point(280, 50);
            this.checkBoxThursday.Name = "checkBoxThursday";
            this.checkBoxThursday.TabIndex = 4;
            this.checkBoxThursday.Text = "Thursday";
            this.checkBoxThursday.UseVisualStyleBackColor = true;
            // 
            // checkBoxFriday
            // 
            this.checkBoxFriday.AutoSize = true;
            this.checkBoxFriday.Location = new System.Drawing.Point(10, 74);
            this.checkBoxFriday.Name = "checkBoxFriday";
            this.checkBoxFriday.TabIndex = 5;
            this.checkBoxFriday.Text = "Friday";
            this.checkBoxFriday.UseVisualStyleBackColor = true;
            // 
            // checkBoxSaturday
            // 
            this.checkBoxSaturday.AutoSize = true;
            this.checkBoxSaturday.Location = new System.Drawing.Point(100, 74);
            this.checkBoxSaturday.Name = "checkBoxSaturday";
            this.checkBoxSaturday.TabIndex = 6;
            this.checkBoxSaturday.Text = "Saturday";
            this.checkBoxSaturday.UseVisualStyleBackColor = true;
            // 
            // checkBoxSunday
            // 
            this.checkBoxSunday.AutoSize = true;
            this.checkBoxSunday.Location = new System.Drawing.Point(190, 74);
            this.checkBoxSunday.Name = "checkBoxSunday";
            this.checkBoxSunday.TabIndex = 7;
            this.checkBoxSunday.Text = "Sunday";
            this.checkBoxSunday.UseVisualStyleBackColor = true;
            // 
            // UserControlWeeklySchedule
            // 
            this.Controls.Add(this.labelRecursEvery);
            this.Controls.Add(this.numericUpDownWeeks);
            this.Controls.Add(this.labelWeeksOn);
            this.Controls.Add(this.checkBoxMonday);
            this.Controls.Add(this.checkBoxTuesday);
            this.Controls.Add(this.checkBoxWednesday);
            this.Controls.Add(this.checkBoxThursday);
            this.Controls.Add(this.checkBoxFriday);
            this.Controls.Add(this.checkBoxSaturday);
            this.Controls.Add(this.checkBoxSunday);
            this.Name = "UserControlWeeklySchedule";
            this.Size = new System.Drawing.Size(380, 96);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownWeeks)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
