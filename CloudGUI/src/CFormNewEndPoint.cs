/*
 * Shows a small dialog that collects a region name and a region code. The constructor builds the
 * controls, then replaces the designer's title and icon with values from the project attribute
 * object. Add closes the dialog only when both boxes hold text; otherwise it shakes the window and
 * stays open. Cancel closes it with the flag cleared. After the dialog closes, the caller reads
 * the two strings and the flag through GetValue.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using CloudInterfaces;
using ProjectAttributes;

namespace CloudGUI
{
    public class CFormNewEndPoint : Form
    {
        /// <summary>
        /// True only after Add succeeds; it starts false, so closing by Cancel or the title-bar
        /// close box makes GetValue return false.
        /// </summary>
        private bool m_bIsAdd;

        private CProjectAttribute m_projectAttribute;

        private IContainer components;
        private Label m_labelRegionName;
        private Label m_labelRegionCode;
        private TextBox m_textBoxRegionName;
        private TextBox m_textBoxRegionCode;
        private Button btnAdd;
        private Button btnCancel;
        private ImageList imageListCompanyIcon;
       
        public CFormNewEndPoint()
        {
            InitializeComponent();

            m_bIsAdd = false;

            // This must run after InitializeComponent, because the designer code sets its own Text
            // and Icon, which these lines overwrite.
            m_projectAttribute = CProjectAttribute.GetObject();
            Text = m_projectAttribute.GetProjectTitle();

            // The project's icon index selects one image from the list, which is scaled to 48x48
            // and turned into the window icon.
            var midIcon = new Bitmap(imageListCompanyIcon.Images[(int)m_projectAttribute.GetIconIndex()], new Size(48, 48));
            var intPtr = midIcon.GetHicon();

            Icon = Icon.FromHandle(intPtr);
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // Only an exactly empty string is rejected, so text made of spaces passes.
                if (m_textBoxRegionCode.Text == "" || m_textBoxRegionName.Text == "")
                {
                    // Five cycles move the form 10 pixels right and down and back, sleeping about
                    // 50 ms in total on the UI thread; it ends where it started.
                    for (var i = 0; i < 5; i++)
                    {
                        Left += 10;
                        Top += 10;
                        Thread.Sleep(5);
                        Left -= 10;
                        Top -= 10;
                        Thread.Sleep(5);
                    }

       
                    return;
                }

                m_bIsAdd = true;                
                Close();
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));               
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                m_bIsAdd = false;
                Close();
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }            
        }

        /// <summary>
        ///     get user given value
        /// </summary>
        public bool GetValue(ref string rstrName, ref string rstrCode)
        {
            try
            {
                // The strings are filled even when false is returned, so callers must check the
                // return value before using them.
                rstrName = m_textBoxRegionName.Text;
                rstrCode = m_textBoxRegionCode.Text;
                return m_bIsAdd;
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                return false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; it also attaches the two button Click handlers.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(CFormNewEndPoint));
            m_labelRegionName = new Label();
            m_labelRegionCode = new Label();
            m_textBoxRegionName = new TextBox();
            m_textBoxRegionCode = new TextBox();
            btnAdd = new Button();
            btnCancel = new Button();
            imageListCompanyIcon = new ImageList(components);
            SuspendLayout();

            m_labelRegionName.AutoSize = true;
            m_labelRegionName.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            m_labelRegionName.Location = new Point(7, 27);
            m_labelRegionName.Name = "m_labelRegionName";
            m_labelRegionName.Size = new Size(84, 15);
            m_labelRegionName.TabIndex = 0;
            m_labelRegionName.Text = "Region Name";

            m_labelRegionCode.AutoSize = true;
            m_labelRegionCode.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            m_labelRegionCode.Location = new Point(7, 56);
            m_labelRegionCode.Name = "m_labelRegionCode";
            m_labelRegionCode.Size = new Size(79, 15);
            m_labelRegionCode.TabIndex = 2;
            m_labelRegionCode.Text = "Region Code";

            m_textBoxRegionName.Location = new Point(102, 26);
            m_textBoxRegionName.Name = "m_textBoxRegionName";
            m_textBoxRegionName.Size = new Size(155, 20);
            m_textBoxRegionName.TabIndex = 1;

            m_textBoxRegionCode.Location = new Point(102, 55);
            m_textBoxRegionCode.Name = "m_textBoxRegionCode";
            m_textBoxRegionCode.Size = new Size(155, 20);
            m_textBoxRegionCode.TabIndex = 3;

            btnAdd.BackColor = Color.White;
            btnAdd.FlatAppearance.BorderColor = Color.FromArgb(0, 95, 185);
            btnAdd.FlatStyle = FlatStyle.Flat;
            btnAdd.Location = new Point(101, 97);
            btnAdd.Name = "btnAdd";
            btnAdd.Size = new Size(75, 23);
            btnAdd.TabIndex = 4;
            btnAdd.Text = "Add";
            btnAdd.UseVisualStyleBackColor = false;
            btnAdd.Click += btnAdd_Click;

            btnCancel.BackColor = Color.White;
            btnCancel.FlatAppearance.BorderColor = Color.FromArgb(0, 95, 185);
            btnCancel.FlatStyle = FlatStyle.Flat;
            btnCancel.Location = new Point(182, 97);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.TabIndex = 5;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = false;
            btnCancel.Click += btnCancel_Click;

            imageListCompanyIcon.ImageStream = (ImageListStreamer)resources.GetObject("imageListCompanyIcon.ImageStream");
            imageListCompanyIcon.TransparentColor = Color.Transparent;
            imageListCompanyIcon.Images.SetKeyName(0, "Kernel-favicon.ico");
            imageListCompanyIcon.Images.SetKeyName(1, "obveza-favicon-48x48.ico");

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            ClientSize = new Size(269, 151);
            Controls.Add(btnCancel);
            Controls.Add(btnAdd);
            Controls.Add(m_textBoxRegionCode);
            Controls.Add(m_textBoxRegionName);
            Controls.Add(m_labelRegionCode);
            Controls.Add(m_labelRegionName);
            FormBorderStyle = FormBorderStyle.Fixed3D;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CFormNewEndPoint";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Obveza Cloud Backup";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
