namespace CloudGUI
{
    partial class CFormFilters
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            labelHeader = new System.Windows.Forms.Label();
            groupBoxData = new System.Windows.Forms.GroupBox();
            labelEndDate = new System.Windows.Forms.Label();
            dateTimePickerEndDate = new System.Windows.Forms.DateTimePicker();
            labelStartDate = new System.Windows.Forms.Label();
            dateTimePickerStartDate = new System.Windows.Forms.DateTimePicker();
            checkBoxFileModificationDate = new System.Windows.Forms.CheckBox();
            groupBoxFolder = new System.Windows.Forms.GroupBox();
            checkBoxFileTypeMasks = new System.Windows.Forms.CheckBox();
            labelInclude = new System.Windows.Forms.Label();
            labelExclude = new System.Windows.Forms.Label();
            textBoxIncludeFile = new System.Windows.Forms.TextBox();
            radioBtnIncludeFile = new System.Windows.Forms.RadioButton();
            textBoxExcludeFile = new System.Windows.Forms.TextBox();
            radioBtnExcludeFile = new System.Windows.Forms.RadioButton();
            labelTimeOut = new System.Windows.Forms.Label();
            comboBoxTimeOut = new System.Windows.Forms.ComboBox();
            IncludeVersionsCheckBox = new System.Windows.Forms.CheckBox();
            groupBoxVersionFilters = new System.Windows.Forms.GroupBox();
            NumberOfVersionsnumericUpDown = new System.Windows.Forms.NumericUpDown();
            IncludeMostRecentVersionsRadioBtn = new System.Windows.Forms.RadioButton();
            IncludeAllVersionRadioBtn = new System.Windows.Forms.RadioButton();
            groupBoxData.SuspendLayout();
            groupBoxFolder.SuspendLayout();
            groupBoxVersionFilters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)NumberOfVersionsnumericUpDown).BeginInit();
            SuspendLayout();
            // 
            // labelHeader
            // 
            labelHeader.AutoSize = true;
            labelHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            labelHeader.ForeColor = System.Drawing.Color.Black;
            labelHeader.Location = new System.Drawing.Point(39, 10);
            labelHeader.Name = "labelHeader";
            labelHeader.Size = new System.Drawing.Size(53, 17);
            labelHeader.TabIndex = 0;
            labelHeader.Text = "Filters";
            // 
            // groupBoxData
            // 
            groupBoxData.Controls.Add(labelEndDate);
            groupBoxData.Controls.Add(dateTimePickerEndDate);
            groupBoxData.Controls.Add(labelStartDate);
            groupBoxData.Controls.Add(dateTimePickerStartDate);
            groupBoxData.Controls.Add(checkBoxFileModificationDate);
            groupBoxData.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            groupBoxData.ForeColor = System.Drawing.Color.Black;
            groupBoxData.Location = new System.Drawing.Point(42, 37);
            groupBoxData.Name = "groupBoxData";
            groupBoxData.Size = new System.Drawing.Size(716, 95);
            groupBoxData.TabIndex = 1;
            groupBoxData.TabStop = false;
            groupBoxData.Text = "Date Filters";
            // 
            // labelEndDate
            // 
            labelEndDate.AutoSize = true;
            labelEndDate.Location = new System.Drawing.Point(266, 57);
            labelEndDate.Name = "labelEndDate";
            labelEndDate.Size = new System.Drawing.Size(61, 15);
            labelEndDate.TabIndex = 5;
            labelEndDate.Text = "End Date:";
            // 
            // dateTimePickerEndDate
            // 
            dateTimePickerEndDate.CustomFormat = "dd MMMM yyyy";
            dateTimePickerEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            dateTimePickerEndDate.Location = new System.Drawing.Point(340, 54);
            dateTimePickerEndDate.Name = "dateTimePickerEndDate";
            dateTimePickerEndDate.Size = new System.Drawing.Size(156, 21);
            dateTimePickerEndDate.TabIndex = 6;
            // 
            // labelStartDate
            // 
            labelStartDate.AutoSize = true;
            labelStartDate.Location = new System.Drawing.Point(20, 57);
            labelStartDate.Name = "labelStartDate";
            labelStartDate.Size = new System.Drawing.Size(64, 15);
            labelStartDate.TabIndex = 3;
            labelStartDate.Text = "Start Date:";
            // 
            // dateTimePickerStartDate
            // 
            dateTimePickerStartDate.CustomFormat = "dd MMMM yyyy";
            dateTimePickerStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            dateTimePickerStartDate.Location = new System.Drawing.Point(94, 54);
            dateTimePickerStartDate.Name = "dateTimePickerStartDate";
            dateTimePickerStartDate.Size = new System.Drawing.Size(156, 21);
            dateTimePickerStartDate.TabIndex = 4;
            // 
            // checkBoxFileModificationDate
            // 
            checkBoxFileModificationDate.AutoSize = true;
            checkBoxFileModificationDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            checkBoxFileModificationDate.Location = new System.Drawing.Point(10, 25);
            checkBoxFileModificationDate.Name = "checkBoxFileModificationDate";
            checkBoxFileModificationDate.Size = new System.Drawing.Size(145, 19);
            checkBoxFileModificationDate.TabIndex = 2;
            checkBoxFileModificationDate.Text = "File Modification Date";
            checkBoxFileModificationDate.UseVisualStyleBackColor = true;
            checkBoxFileModificationDate.CheckedChanged += checkBoxFileModificationDate_CheckedChanged;
            // 
            // groupBoxFolder
            // 
            groupBoxFolder.Controls.Add(checkBoxFileTypeMasks);
            groupBoxFolder.Controls.Add(labelInclude);
            groupBoxFolder.Controls.Add(labelExclude);
            groupBoxFolder.Controls.Add(textBoxIncludeFile);
            groupBoxFolder.Controls.Add(radioBtnIncludeFile);
            groupBoxFolder.Controls.Add(textBoxExcludeFile);
            groupBoxFolder.Controls.Add(radioBtnExcludeFile);
            groupBoxFolder.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            groupBoxFolder.ForeColor = System.Drawing.Color.Black;
            groupBoxFolder.Location = new System.Drawing.Point(42, 139);
            groupBoxFolder.Name = "groupBoxFolder";
            groupBoxFolder.Size = new System.Drawing.Size(716, 155);
            groupBoxFolder.TabIndex = 7;
            groupBoxFolder.TabStop = false;
            groupBoxFolder.Text = "File Filters";
            // 
            // checkBoxFileTypeMasks
            // 
            checkBoxFileTypeMasks.AutoSize = true;
            checkBoxFileTypeMasks.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            checkBoxFileTypeMasks.Location = new System.Drawing.Point(10, 25);
            checkBoxFileTypeMasks.Name = "checkBoxFileTypeMasks";
            checkBoxFileTypeMasks.Size = new System.Drawing.Size(114, 19);
            checkBoxFileTypeMasks.TabIndex = 8;
            checkBoxFileTypeMasks.Text = "File Type Masks";
            checkBoxFileTypeMasks.UseVisualStyleBackColor = true;
            checkBoxFileTypeMasks.CheckedChanged += checkBoxFileTypeMasks_CheckedChanged;
            // 
            // labelInclude
            // 
            labelInclude.AutoSize = true;
            labelInclude.Location = new System.Drawing.Point(143, 123);
            labelInclude.Name = "labelInclude";
            labelInclude.Size = new System.Drawing.Size(147, 15);
            labelInclude.TabIndex = 14;
            labelInclude.Text = "Example:  *.doc,*.xls,*.pdf";
            // 
            // labelExclude
            // 
            labelExclude.AutoSize = true;
            labelExclude.Location = new System.Drawing.Point(144, 78);
            labelExclude.Name = "labelExclude";
            labelExclude.Size = new System.Drawing.Size(147, 15);
            labelExclude.TabIndex = 11;
            labelExclude.Text = "Example:  *.doc,*.xls,*.pdf";
            // 
            // textBoxIncludeFile
            // 
            textBoxIncludeFile.BackColor = System.Drawing.Color.White;
            textBoxIncludeFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            textBoxIncludeFile.Location = new System.Drawing.Point(147, 100);
            textBoxIncludeFile.Name = "textBoxIncludeFile";
            textBoxIncludeFile.Size = new System.Drawing.Size(250, 20);
            textBoxIncludeFile.TabIndex = 13;
            // 
            // radioBtnIncludeFile
            // 
            radioBtnIncludeFile.AutoSize = true;
            radioBtnIncludeFile.Location = new System.Drawing.Point(20, 101);
            radioBtnIncludeFile.Name = "radioBtnIncludeFile";
            radioBtnIncludeFile.Size = new System.Drawing.Size(120, 19);
            radioBtnIncludeFile.TabIndex = 12;
            radioBtnIncludeFile.TabStop = true;
            radioBtnIncludeFile.Text = "Include File Type:";
            radioBtnIncludeFile.UseVisualStyleBackColor = true;
            radioBtnIncludeFile.CheckedChanged += radioBtnIncludeFile_CheckedChanged;
            // 
            // textBoxExcludeFile
            // 
            textBoxExcludeFile.BackColor = System.Drawing.Color.White;
            textBoxExcludeFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            textBoxExcludeFile.Location = new System.Drawing.Point(147, 54);
            textBoxExcludeFile.Name = "textBoxExcludeFile";
            textBoxExcludeFile.Size = new System.Drawing.Size(250, 20);
            textBoxExcludeFile.TabIndex = 10;
            // 
            // radioBtnExcludeFile
            // 
            radioBtnExcludeFile.AutoSize = true;
            radioBtnExcludeFile.Location = new System.Drawing.Point(20, 55);
            radioBtnExcludeFile.Name = "radioBtnExcludeFile";
            radioBtnExcludeFile.Size = new System.Drawing.Size(124, 19);
            radioBtnExcludeFile.TabIndex = 9;
            radioBtnExcludeFile.TabStop = true;
            radioBtnExcludeFile.Text = "Exclude File Type:";
            radioBtnExcludeFile.UseVisualStyleBackColor = true;
            radioBtnExcludeFile.CheckedChanged += radioBtnExcludeFile_CheckedChanged;
            // 
            // labelTimeOut
            // 
            labelTimeOut.AutoSize = true;
            labelTimeOut.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            labelTimeOut.Location = new System.Drawing.Point(39, 307);
            labelTimeOut.Name = "labelTimeOut";
            labelTimeOut.Size = new System.Drawing.Size(317, 15);
            labelTimeOut.TabIndex = 15;
            labelTimeOut.Text = "Set an operation timeout for larger files while downloding";
            // 
            // comboBoxTimeOut
            // 
            comboBoxTimeOut.BackColor = System.Drawing.Color.White;
            comboBoxTimeOut.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxTimeOut.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            comboBoxTimeOut.FormattingEnabled = true;
            comboBoxTimeOut.ItemHeight = 13;
            comboBoxTimeOut.Items.AddRange(new object[] { "2 Min", "4 Min", "6 Min", "8 Min", "10 Min", "15 Min", "20 Min", "25 Min", "30 Min", "35 Min", "40 Min", "45 Min", "50 Min", "60 Min" });
            comboBoxTimeOut.Location = new System.Drawing.Point(372, 304);
            comboBoxTimeOut.Name = "comboBoxTimeOut";
            comboBoxTimeOut.Size = new System.Drawing.Size(85, 21);
            comboBoxTimeOut.TabIndex = 9;
            // 
            // IncludeVersionsCheckBox
            // 
            IncludeVersionsCheckBox.AutoSize = true;
            IncludeVersionsCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            IncludeVersionsCheckBox.Location = new System.Drawing.Point(10, 25);
            IncludeVersionsCheckBox.Name = "IncludeVersionsCheckBox";
            IncludeVersionsCheckBox.Size = new System.Drawing.Size(116, 19);
            IncludeVersionsCheckBox.TabIndex = 18;
            IncludeVersionsCheckBox.Text = "Include Versions";
            IncludeVersionsCheckBox.UseVisualStyleBackColor = true;
            IncludeVersionsCheckBox.CheckedChanged += checkBox1_CheckedChanged;
            // 
            // groupBoxVersionFilters
            // 
            groupBoxVersionFilters.Controls.Add(NumberOfVersionsnumericUpDown);
            groupBoxVersionFilters.Controls.Add(IncludeVersionsCheckBox);
            groupBoxVersionFilters.Controls.Add(IncludeMostRecentVersionsRadioBtn);
            groupBoxVersionFilters.Controls.Add(IncludeAllVersionRadioBtn);
            groupBoxVersionFilters.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            groupBoxVersionFilters.Location = new System.Drawing.Point(42, 335);
            groupBoxVersionFilters.Name = "groupBoxVersionFilters";
            groupBoxVersionFilters.Size = new System.Drawing.Size(716, 120);
            groupBoxVersionFilters.TabIndex = 17;
            groupBoxVersionFilters.TabStop = false;
            groupBoxVersionFilters.Text = "Version Filters";
            // 
            // NumberOfVersionsnumericUpDown
            // 
            NumberOfVersionsnumericUpDown.Enabled = false;
            NumberOfVersionsnumericUpDown.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            NumberOfVersionsnumericUpDown.Location = new System.Drawing.Point(207, 84);
            NumberOfVersionsnumericUpDown.Maximum = new decimal(new int[] { 50, 0, 0, 0 });
            NumberOfVersionsnumericUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            NumberOfVersionsnumericUpDown.Name = "NumberOfVersionsnumericUpDown";
            NumberOfVersionsnumericUpDown.ReadOnly = true;
            NumberOfVersionsnumericUpDown.Size = new System.Drawing.Size(156, 20);
            NumberOfVersionsnumericUpDown.TabIndex = 21;
            NumberOfVersionsnumericUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // IncludeMostRecentVersionsRadioBtn
            // 
            IncludeMostRecentVersionsRadioBtn.AutoSize = true;
            IncludeMostRecentVersionsRadioBtn.Enabled = false;
            IncludeMostRecentVersionsRadioBtn.Location = new System.Drawing.Point(20, 84);
            IncludeMostRecentVersionsRadioBtn.Name = "IncludeMostRecentVersionsRadioBtn";
            IncludeMostRecentVersionsRadioBtn.Size = new System.Drawing.Size(186, 19);
            IncludeMostRecentVersionsRadioBtn.TabIndex = 20;
            IncludeMostRecentVersionsRadioBtn.TabStop = true;
            IncludeMostRecentVersionsRadioBtn.Text = "Include most recent versions :";
            IncludeMostRecentVersionsRadioBtn.UseVisualStyleBackColor = true;
            IncludeMostRecentVersionsRadioBtn.CheckedChanged += radioButton2_CheckedChanged;
            // 
            // IncludeAllVersionRadioBtn
            // 
            IncludeAllVersionRadioBtn.AutoSize = true;
            IncludeAllVersionRadioBtn.Enabled = false;
            IncludeAllVersionRadioBtn.Location = new System.Drawing.Point(20, 55);
            IncludeAllVersionRadioBtn.Name = "IncludeAllVersionRadioBtn";
            IncludeAllVersionRadioBtn.Size = new System.Drawing.Size(131, 19);
            IncludeAllVersionRadioBtn.TabIndex = 19;
            IncludeAllVersionRadioBtn.TabStop = true;
            IncludeAllVersionRadioBtn.Text = "Include All Versions";
            IncludeAllVersionRadioBtn.UseVisualStyleBackColor = true;
            // 
            // CFormFilters
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.FromArgb(245, 250, 254);
            Controls.Add(groupBoxVersionFilters);
            Controls.Add(comboBoxTimeOut);
            Controls.Add(labelTimeOut);
            Controls.Add(groupBoxFolder);
            Controls.Add(groupBoxData);
            Controls.Add(labelHeader);
            ForeColor = System.Drawing.Color.Black;
            Name = "CFormFilters";
            Size = new System.Drawing.Size(800, 465);
            groupBoxData.ResumeLayout(false);
            groupBoxData.PerformLayout();
            groupBoxFolder.ResumeLayout(false);
            groupBoxFolder.PerformLayout();
            groupBoxVersionFilters.ResumeLayout(false);
            groupBoxVersionFilters.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)NumberOfVersionsnumericUpDown).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label labelHeader;
        private System.Windows.Forms.GroupBox groupBoxData;
        private System.Windows.Forms.Label labelStartDate;
        private System.Windows.Forms.DateTimePicker dateTimePickerStartDate;
        private System.Windows.Forms.CheckBox checkBoxFileModificationDate;
        private System.Windows.Forms.Label labelEndDate;
        private System.Windows.Forms.DateTimePicker dateTimePickerEndDate;
        private System.Windows.Forms.GroupBox groupBoxFolder;
        private System.Windows.Forms.TextBox textBoxIncludeFile;
        private System.Windows.Forms.RadioButton radioBtnIncludeFile;
        private System.Windows.Forms.TextBox textBoxExcludeFile;
        private System.Windows.Forms.RadioButton radioBtnExcludeFile;
        private System.Windows.Forms.Label labelInclude;
        private System.Windows.Forms.Label labelExclude;
        private System.Windows.Forms.CheckBox checkBoxFileTypeMasks;
        private System.Windows.Forms.Label labelTimeOut;
        private System.Windows.Forms.ComboBox comboBoxTimeOut;
        private System.Windows.Forms.CheckBox IncludeVersionsCheckBox;
        private System.Windows.Forms.GroupBox groupBoxVersionFilters;
        private System.Windows.Forms.NumericUpDown NumberOfVersionsnumericUpDown;
        private System.Windows.Forms.RadioButton IncludeMostRecentVersionsRadioBtn;
        private System.Windows.Forms.RadioButton IncludeAllVersionRadioBtn;
    }
}
