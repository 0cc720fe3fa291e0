namespace SalesForceRestore
{
    partial class CSelectRestoreObject
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.CbSelectAll = new System.Windows.Forms.CheckBox();
            this.searchtb = new System.Windows.Forms.TextBox();
            this.filterCombo = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.dgSelectObject = new System.Windows.Forms.DataGridView();
            this.Select = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Object = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ObjecType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Createable = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dgSelectObject)).BeginInit();
            this.SuspendLayout();
            // 
            // CbSelectAll
            // 
            this.CbSelectAll.AutoSize = true;
            this.CbSelectAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CbSelectAll.Location = new System.Drawing.Point(48, 42);
            this.CbSelectAll.Name = "CbSelectAll";
            this.CbSelectAll.Size = new System.Drawing.Size(76, 19);
            this.CbSelectAll.TabIndex = 7;
            this.CbSelectAll.Text = "Select All";
            this.CbSelectAll.UseVisualStyleBackColor = true;
            this.CbSelectAll.CheckedChanged += new System.EventHandler(this.CbSelectAll_CheckedChanged);
            // 
            // searchtb
            // 
            this.searchtb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.searchtb.ForeColor = System.Drawing.Color.Gray;
            this.searchtb.Location = new System.Drawing.Point(140, 41);
            this.searchtb.Name = "searchtb";
            this.searchtb.Size = new System.Drawing.Size(213, 20);
            this.searchtb.TabIndex = 4;
            this.searchtb.Text = "Search by Object Name";
            this.searchtb.Click += new System.EventHandler(this.searchtb_Click);
            this.searchtb.TextChanged += new System.EventHandler(this.searchtb_TextChanged);
            this.searchtb.Enter += new System.EventHandler(this.searchtb_Enter);
            this.searchtb.Leave += new System.EventHandler(this.searchtb_Leave);
            // 
            // filterCombo
            // 
            this.filterCombo.BackColor = System.Drawing.Color.White;
            this.filterCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.filterCombo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.filterCombo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.filterCombo.FormattingEnabled = true;
            this.filterCombo.Items.AddRange(new object[] {
            "All Object",
            "Creatable Object",
            "Not Creatable Object"});
            this.filterCombo.Location = new System.Drawing.Point(554, 41);
            this.filterCombo.Name = "filterCombo";
            this.filterCombo.Size = new System.Drawing.Size(203, 21);
            this.filterCombo.TabIndex = 5;
            this.filterCombo.SelectedIndexChanged += new System.EventHandler(this.filterCombo_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(489, 44);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(52, 15);
            this.label2.TabIndex = 3;
            this.label2.Text = "Filter by:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label1.Location = new System.Drawing.Point(39, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(213, 17);
            this.label1.TabIndex = 2;
            this.label1.Text = "Select Object to be restored";
            // 
            // dgSelectObject
            // 
            this.dgSelectObject.AllowUserToAddRows = false;
            this.dgSelectObject.AllowUserToDeleteRows = false;
            this.dgSelectObject.AllowUserToResizeRows = false;
            this.dgSelectObject.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgSelectObject.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Menu;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.Padding = new System.Windows.Forms.Padding(0, 1, 0, 2);
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Menu;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgSelectObject.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgSelectObject.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgSelectObject.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Select,
            this.Object,
            this.ObjecType,
            this.Createable});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgSelectObject.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgSelectObject.EnableHeadersVisualStyles = false;
            this.dgSelectObject.Location = new System.Drawing.Point(42, 68);
            this.dgSelectObject.Name = "dgSelectObject";
            this.dgSelectObject.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Menu;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgSelectObject.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgSelectObject.RowHeadersVisible = false;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(188)))), ((int)(((byte)(220)))), ((int)(((byte)(244)))));
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.Black;
            this.dgSelectObject.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dgSelectObject.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgSelectObject.Size = new System.Drawing.Size(716, 386);
            this.dgSelectObject.TabIndex = 6;
            this.dgSelectObject.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgSelectObject_CurrentCellDirtyStateChanged);
            this.dgSelectObject.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgSelectObject_CurrentCellDirtyStateChanged);
            // 
            // Select
            // 
            this.Select.FillWeight = 50F;
            this.Select.HeaderText = "Select";
            this.Select.Name = "Select";
            // 
            // Object
            // 
            this.Object.FillWeight = 150F;
            this.Object.HeaderText = "Object";
            this.Object.MinimumWidth = 100;
            this.Object.Name = "Object";
            this.Object.ReadOnly = true;
            this.Object.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ObjecType
            // 
            this.ObjecType.HeaderText = "Object Type";
            this.ObjecType.MinimumWidth = 100;
            this.ObjecType.Name = "ObjecType";
            this.ObjecType.ReadOnly = true;
            this.ObjecType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Createable
            // 
            this.Createable.HeaderText = "Object Property";
            this.Createable.MinimumWidth = 100;
            this.Createable.Name = "Createable";
            this.Createable.ReadOnly = true;
            this.Createable.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // CSelectRestoreObject
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.Controls.Add(this.CbSelectAll);
            this.Controls.Add(this.searchtb);
            this.Controls.Add(this.dgSelectObject);
            this.Controls.Add(this.filterCombo);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Name = "CSelectRestoreObject";
            this.Size = new System.Drawing.Size(800, 465);
            this.Load += new System.EventHandler(this.CSelectRestoreObject_Load);
            this.VisibleChanged += new System.EventHandler(this.CSelectRestoreObject_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.dgSelectObject)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox searchtb;
        private System.Windows.Forms.ComboBox filterCombo;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DataGridView dgSelectObject;
        private System.Windows.Forms.CheckBox CbSelectAll;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Select;
        private System.Windows.Forms.DataGridViewTextBoxColumn Object;
        private System.Windows.Forms.DataGridViewTextBoxColumn ObjecType;
        private System.Windows.Forms.DataGridViewTextBoxColumn Createable;
    }
}
