namespace CloudGUI
{
    partial class CFormSelectSchedule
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CFormSelectSchedule));
            this.groupBoxStartAt = new System.Windows.Forms.GroupBox();
            this.labelScheduleDescription = new System.Windows.Forms.Label();
            this.radioButtonSchedule = new System.Windows.Forms.RadioButton();
            this.radioButtonExecuteImmediate = new System.Windows.Forms.RadioButton();
            this.labelHeading = new System.Windows.Forms.Label();
            this.btnChangeSchedule = new System.Windows.Forms.Button();
            this.groupBoxStartAt.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxStartAt
            // 
            this.groupBoxStartAt.Controls.Add(this.labelScheduleDescription);
            this.groupBoxStartAt.Location = new System.Drawing.Point(42, 95);
            this.groupBoxStartAt.Name = "groupBoxStartAt";
            this.groupBoxStartAt.Size = new System.Drawing.Size(718, 355);
            this.groupBoxStartAt.TabIndex = 22;
            this.groupBoxStartAt.TabStop = false;
            // 
            // labelScheduleDescription
            // 
            this.labelScheduleDescription.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.labelScheduleDescription.Location = new System.Drawing.Point(3, 16);
            this.labelScheduleDescription.Name = "labelScheduleDescription";
            this.labelScheduleDescription.Size = new System.Drawing.Size(712, 336);
            this.labelScheduleDescription.TabIndex = 3;
            this.labelScheduleDescription.Text = "Description";
            // 
            // radioButtonSchedule
            // 
            this.radioButtonSchedule.AutoSize = true;
            this.radioButtonSchedule.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonSchedule.Location = new System.Drawing.Point(42, 66);
            this.radioButtonSchedule.Name = "radioButtonSchedule";
            this.radioButtonSchedule.Size = new System.Drawing.Size(77, 19);
            this.radioButtonSchedule.TabIndex = 2;
            this.radioButtonSchedule.TabStop = true;
            this.radioButtonSchedule.Text = "Schedule";
            this.radioButtonSchedule.UseVisualStyleBackColor = true;
            this.radioButtonSchedule.CheckedChanged += new System.EventHandler(this.radioButtonSchedule_CheckedChanged);
            // 
            // radioButtonExecuteImmediate
            // 
            this.radioButtonExecuteImmediate.AutoSize = true;
            this.radioButtonExecuteImmediate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButtonExecuteImmediate.Location = new System.Drawing.Point(42, 37);
            this.radioButtonExecuteImmediate.Name = "radioButtonExecuteImmediate";
            this.radioButtonExecuteImmediate.Size = new System.Drawing.Size(131, 19);
            this.radioButtonExecuteImmediate.TabIndex = 1;
            this.radioButtonExecuteImmediate.TabStop = true;
            this.radioButtonExecuteImmediate.Text = "Execute Immediate";
            this.radioButtonExecuteImmediate.UseVisualStyleBackColor = true;
            this.radioButtonExecuteImmediate.CheckedChanged += new System.EventHandler(this.radioButtonExecuteImmediate_CheckedChanged);
            // 
            // labelHeading
            // 
            this.labelHeading.AutoSize = true;
            this.labelHeading.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelHeading.Location = new System.Drawing.Point(39, 10);
            this.labelHeading.Name = "labelHeading";
            this.labelHeading.Size = new System.Drawing.Size(123, 17);
            this.labelHeading.TabIndex = 0;
            this.labelHeading.Text = "Select schedule";
            // 
            // btnChangeSchedule
            // 
            this.btnChangeSchedule.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnChangeSchedule.Image = ((System.Drawing.Image)(resources.GetObject("btnChangeSchedule.Image")));
            this.btnChangeSchedule.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnChangeSchedule.Location = new System.Drawing.Point(142, 64);
            this.btnChangeSchedule.Name = "btnChangeSchedule";
            this.btnChangeSchedule.Size = new System.Drawing.Size(122, 25);
            this.btnChangeSchedule.TabIndex = 4;
            this.btnChangeSchedule.Text = "Change Schedule";
            this.btnChangeSchedule.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnChangeSchedule.UseVisualStyleBackColor = true;
            this.btnChangeSchedule.Click += new System.EventHandler(this.btnChangeSchedule_Click);
            // 
            // CFormSelectSchedule
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(245, 250, 254);
            this.Controls.Add(this.btnChangeSchedule);
            this.Controls.Add(this.groupBoxStartAt);
            this.Controls.Add(this.radioButtonSchedule);
            this.Controls.Add(this.radioButtonExecuteImmediate);
            this.Controls.Add(this.labelHeading);
            this.Name = "CFormSelectSchedule";
            this.Size = new System.Drawing.Size(800, 465);
            this.groupBoxStartAt.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.GroupBox groupBoxStartAt;
        private System.Windows.Forms.RadioButton radioButtonSchedule;
        private System.Windows.Forms.RadioButton radioButtonExecuteImmediate;
        private System.Windows.Forms.Label labelHeading;
        private System.Windows.Forms.Button btnChangeSchedule;
        private System.Windows.Forms.Label labelScheduleDescription;
    }
}
