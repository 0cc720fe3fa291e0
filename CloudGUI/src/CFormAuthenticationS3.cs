/*
 * Collects an S3 access key, secret key and region endpoint, builds a credential from them, and
 * connects with it or saves it. The endpoint combo box's Tag holds a list of endpoint values
 * parallel to its display items, so each selected index maps to the value at the same position.
 * The final "Add new end point" item has no value, and the selection handler grows both
 * collections together when the user adds an endpoint. Keys are kept encrypted in an XML file
 * beside the executable: LoadCredential fills the text boxes from it on load, and SaveCredential
 * rewrites it after asking the user.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;
using CloudInterfaces;
using ProjectAttributes;
using S3Implementation;

namespace CloudGUI
{
    public class CFormAuthenticationS3 : UserControl
    {
        /// <summary>
        /// Index of the last real endpoint selection, restored when the user cancels the add
        /// dialog.
        /// </summary>
        int m_nLastIndex;
        IContainer components;
        TextBox m_textBoxSecretKey;
        TextBox m_textBoxAccessKey;
        Label label5;
        Label label4;
        Label label3;
        ComboBox m_comboBoxEndPoint;
        Label labelModule;
        Label labelHelpGuide;

        public CFormAuthenticationS3()
        {
            InitializeComponent();
			
            m_nLastIndex = 0;
            // Holds 29 values matching the first 29 combo items one to one. Indexes 0 and 1 both
            // give us-east-1 because the combo lists a default entry and the named region
            // separately.
            List<string> lstregion = new List<string>();
            lstregion.Add("us-east-1");
            lstregion.Add("us-east-1");
            lstregion.Add("us-east-2");
            lstregion.Add("us-west-1");
            lstregion.Add("us-west-2");
            lstregion.Add("ap-south-1");
            lstregion.Add("ap-south-2");
            lstregion.Add("ap-northeast-1");
            lstregion.Add("ap-northeast-2");
            lstregion.Add("ap-northeast-3");
            lstregion.Add("ap-southeast-1");
            lstregion.Add("ap-southeast-2");
            lstregion.Add("ap-southeast-3");
            lstregion.Add("ap-southeast-4");
            lstregion.Add("ap-east-1");
            lstregion.Add("ca-central-1");
            lstregion.Add("eu-central-1");
            lstregion.Add("eu-central-2");
            lstregion.Add("eu-west-1");
            lstregion.Add("eu-west-2");
            lstregion.Add("eu-west-3");
            lstregion.Add("eu-north-1");
            lstregion.Add("eu-south-1");
            lstregion.Add("eu-south-2");
            lstregion.Add("sa-east-1");
            lstregion.Add("af-south-1");
            lstregion.Add("me-south-1");
            lstregion.Add("me-central-1");
            lstregion.Add("il-central-1");

            // The list is attached before SelectedIndex is set, because setting the index raises
            // SelectedIndexChanged.
            m_comboBoxEndPoint.Tag = lstregion;
            m_comboBoxEndPoint.SelectedIndex = 0;
        }

        /// <summary>
        /// Blank or whitespace-only keys stop the method before any connection attempt. The control
        /// reads go through Invoke so they run on the UI thread. The connection itself runs on the
        /// calling thread, and its result and error text are returned.
        /// </summary>
        public bool GetCredentialAuthenticat(ICloudConnection cloudConnection, ref string rstrErr)
        {
            try
            {
                if (m_textBoxAccessKey.Text.Trim() == "")
                {
                    rstrErr = "Please enter the Access Key.";
                    return false;
                }

                if (m_textBoxSecretKey.Text.Trim() == "")
                {
                    rstrErr = "Please enter the Secret Key.";
                    return false;
                }

                CS3Credential s3Credential = new CS3Credential();
                string strEndPoint = "";
                this.Invoke((MethodInvoker)(() => 
                {
                    s3Credential.SetAccessKey(m_textBoxAccessKey.Text.Trim());
                    s3Credential.SetSecretKey(m_textBoxSecretKey.Text.Trim());
                    // Example: selecting index 2, US East(Ohio), reads list entry 2, us-east-2.
                    strEndPoint = ((List<string>)m_comboBoxEndPoint.Tag)[m_comboBoxEndPoint.SelectedIndex];
                }));

                s3Credential.SetRegionEndPoint(strEndPoint);

                return cloudConnection.Connect(s3Credential, ref rstrErr, 10);
            }
            catch (Exception exp)
            {
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", exp.Message, exp.StackTrace, DateTime.Now));
                rstrErr = exp.Message;
                return false;
            }
        }

        /// <summary>
        /// Choosing the add entry opens a dialog for a name and value. On success that item becomes
        /// "name -&gt; value", the value is appended to the Tag list and a new add entry goes at
        /// the end, so the list stays one shorter than the items. For example, the first add turns
        /// item 29 into the new endpoint, list entry 29 holds its value, and the add entry moves to
        /// 30. On cancel the previous selection is restored, which raises this handler again.
        /// </summary>
        private void m_comboBoxEndPoint_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_comboBoxEndPoint.Text == "Add new end point")
                {
                    CFormNewEndPoint formEndPoint = new CFormNewEndPoint();
                    formEndPoint.ShowDialog();

                    String strEndPointName = "";
                    String strEndPointValue = "";

                    if (formEndPoint.GetValue(ref strEndPointName, ref strEndPointValue))
                    {
                        m_comboBoxEndPoint.Items[m_comboBoxEndPoint.SelectedIndex] = strEndPointName + " -> " + strEndPointValue;

                        ((List<string>)m_comboBoxEndPoint.Tag).Add(strEndPointValue);
                        m_comboBoxEndPoint.Items.Add("Add new end point");
                    }
                    else
                    {
                        m_comboBoxEndPoint.SelectedIndex = m_nLastIndex;
                    }
                }
                // Reached on both paths: after an add it records the new endpoint's index, and
                // after a cancel the restored one.
                m_nLastIndex = m_comboBoxEndPoint.SelectedIndex;
            }
            catch (Exception exp)
            {
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", exp.Message, exp.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Builds the same credential as GetCredentialAuthenticat but without the blank-key checks
        /// or Invoke. Returns null after logging if anything throws.
        /// </summary>
        public ICloudCredential CloudCredential()
        {
            try
            {
                CS3Credential s3Credential = new CS3Credential();
                String strEndPoint = "";

                s3Credential.SetAccessKey(m_textBoxAccessKey.Text.Trim());
                s3Credential.SetSecretKey(m_textBoxSecretKey.Text.Trim());
                strEndPoint = ((List<string>)m_comboBoxEndPoint.Tag)[m_comboBoxEndPoint.SelectedIndex];
                s3Credential.SetRegionEndPoint(strEndPoint);

                return s3Credential;
            }
            catch (Exception exp)
            {
                string strMessage = exp.Message;
                while (exp.InnerException != null)
                {
                    exp = exp.InnerException;
                    strMessage += exp.Message;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strMessage, exp.StackTrace, DateTime.Now));
            }
            return null;
        }

        /// <summary>
        /// Uses the executable's folder plus Setting\S3\Creden.xml. If the stored keys decrypt to
        /// exactly the current text, the method returns without asking. Otherwise a Yes answer
        /// deletes the old file and writes both keys encrypted. Keys are saved untrimmed and the
        /// endpoint is not stored.
        /// </summary>
        public void SaveCredential()
        {
            try
            {
                ReadWriteLicenseInfo Decreption = new ReadWriteLicenseInfo();
                string path = Path.GetDirectoryName(Application.ExecutablePath);
                path = Path.Combine(path, "Setting", "S3");
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                path = Path.Combine(path, "Creden.xml");

                string strAccessKey = m_textBoxAccessKey.Text;
                string strSecretKey = m_textBoxSecretKey.Text;

                if (File.Exists(path))
                {
                    XDocument doc = XDocument.Load(path);
                    // A file lacking either element makes Element return null, so the exception is
                    // logged and nothing is written.
                    string strTemp = Decreption.Decrypt(doc.Root.Element("AccessKey").Value, true);
                    string strTemp1 = Decreption.Decrypt(doc.Root.Element("SecretKey").Value, true);

                    if (strAccessKey == strTemp && strSecretKey == strTemp1)
                    {
                        return;
                    }
                }

                if (MessageBox.Show("Do you want to save credential?", CProjectAttribute.GetObject().GetMessageTitle(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                XElement subElem = new XElement("SourceCredential",
                                        new XElement("AccessKey", Decreption.Encrypt(strAccessKey, true)),
                                         new XElement("SecretKey", Decreption.Encrypt(strSecretKey, true)));
                subElem.Save(path);
            }
            catch (Exception exp)
            {
                string strMessage = exp.Message;
                while (exp.InnerException != null)
                {
                    exp = exp.InnerException;
                    strMessage += exp.Message;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strMessage, exp.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Reads the same path SaveCredential writes, creating the folder even when only reading.
        /// With no file the text boxes keep their contents.
        /// </summary>
        public void LoadCredential()
        {
            try
            {
                ReadWriteLicenseInfo Decreption = new ReadWriteLicenseInfo();
                string path = Path.GetDirectoryName(Application.ExecutablePath);
                path = Path.Combine(path, "Setting", "S3");
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                path = Path.Combine(path, "Creden.xml");

                if (File.Exists(path))
                {
                    XDocument doc = XDocument.Load(path);
                    m_textBoxAccessKey.Text = Decreption.Decrypt(doc.Root.Element("AccessKey").Value, true);
                    m_textBoxSecretKey.Text = Decreption.Decrypt(doc.Root.Element("SecretKey").Value, true);
                }
            }
            catch (Exception exp)
            {
                string strMessage = exp.Message;
                while (exp.InnerException != null)
                {
                    exp = exp.InnerException;
                    strMessage += exp.Message;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strMessage, exp.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Runs on Load so previously saved keys appear when the control is first shown.
        /// </summary>
        private void CFormAuthenticationS3_Load(object sender, EventArgs e)
        {
            try
            {
                LoadCredential();
            }
            catch (Exception exp)
            {
                string strMessage = exp.Message;
                while (exp.InnerException != null)
                {
                    exp = exp.InnerException;
                    strMessage += exp.Message;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strMessage, exp.StackTrace, DateTime.Now));
            }
        }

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
        /// The combo items set here must stay in step with the list built in the constructor. An
        /// item inserted without its value there would shift every later mapping.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_textBoxSecretKey = new System.Windows.Forms.TextBox();
            this.m_textBoxAccessKey = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.m_comboBoxEndPoint = new System.Windows.Forms.ComboBox();
            this.labelModule = new System.Windows.Forms.Label();
            this.labelHelpGuide = new System.Windows.Forms.Label();
            this.SuspendLayout();
            //
            // m_textBoxSecretKey
            //
            this.m_textBoxSecretKey.Location = new System.Drawing.Point(151, 99);
            this.m_textBoxSecretKey.Name = "m_textBoxSecretKey";
            this.m_textBoxSecretKey.PasswordChar = '*';
            this.m_textBoxSecretKey.Size = new System.Drawing.Size(324, 20);
            this.m_textBoxSecretKey.TabIndex = 5;
            //
            // m_textBoxAccessKey
            //
            this.m_textBoxAccessKey.Location = new System.Drawing.Point(151, 67);
            this.m_textBoxAccessKey.Name = "m_textBoxAccessKey";
            this.m_textBoxAccessKey.Size = new System.Drawing.Size(324, 20);
            this.m_textBoxAccessKey.TabIndex = 3;
            //
            // label5
            //
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(59, 69);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(71, 15);
            this.label5.TabIndex = 2;
            this.label5.Text = "Access Key:";
            //
            // label4
            //
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(59, 101);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(68, 15);
            this.label4.TabIndex = 4;
            this.label4.Text = "Secret Key:";
            //
            // label3
            //
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(59, 133);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(63, 15);
            this.label3.TabIndex = 6;
            this.label3.Text = "End Point:";
            //
            // m_comboBoxEndPoint
            //
            this.m_comboBoxEndPoint.BackColor = System.Drawing.SystemColors.Window;
            this.m_comboBoxEndPoint.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBoxEndPoint.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_comboBoxEndPoint.FormattingEnabled = true;
            this.m_comboBoxEndPoint.Items.AddRange(new object[] {
            "(Default) -> us-east-1",
            "US East(N. Virginia) -> us-east-1",
            "US East(Ohio) -> us-east-2",
            "US West(N. California)  ->  us-west-1",
            "US West(Oregon)  ->  us-west-2",
            "Asia Pacific(Mumbai)  ->  ap-south-1",
            "Asia Pacific(Hyderabad)  ->  ap-south-2",
            "Asia Pacific(Tokyo)  ->  ap-northeast-1",
            "Asia Pacific(Seoul)  ->  ap-northeast-2",
            "Asia Pacific(Osaka)  ->  ap-northeast-3",
            "Asia Pacific(Singapore)  ->  ap-southeast-1",
            "Asia Pacific(Sydney)  -> ap-southeast-2",
            "Asia Pacific(Jakarta)  -> ap-southeast-3",
            "Asia Pacific(Melbourna)  -> ap-southeast-4",
            "Asia Pacific(Hong Kong)  ->  ap-east-1",
            "Canada(Central)  ->  ca-central-1",
            "Europe(Frankfurt)  ->  eu-central-1",
            "Europe(Zurich)  ->  eu-central-2",
            "Europe(Ireland)  ->  eu-west-1",
            "Europe(London)  ->  eu-west-2",
            "Europe(Paris)  ->  eu-west-3",
            "Europe(Stockholm)  ->  eu-north-1",
            "Europe(Milan)  ->  eu-south-1",
            "Europe(Spain)  ->  eu-south-2",
            "South America(Sao Paulo)  ->  sa-east-1",
            "Africa(Cape Town)  ->  af-south-1",
            "Middle East(Bahrain)  ->  me-south-1",
            "Middle East(UAE)  ->  me-central-1",
            "Israel  ->  il-central-1",
            "Add new end point"});
            this.m_comboBoxEndPoint.Location = new System.Drawing.Point(151, 131);
            this.m_comboBoxEndPoint.Name = "m_comboBoxEndPoint";
            this.m_comboBoxEndPoint.Size = new System.Drawing.Size(324, 21);
            this.m_comboBoxEndPoint.TabIndex = 7;
            this.m_comboBoxEndPoint.SelectedIndexChanged += new System.EventHandler(this.m_comboBoxEndPoint_SelectedIndexChanged);
            //
            // labelModule
            //
            this.labelModule.AutoSize = true;
            this.labelModule.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelModule.Location = new System.Drawing.Point(39, 10);
            this.labelModule.Name = "labelModule";
            this.labelModule.Size = new System.Drawing.Size(217, 17);
            this.labelModule.TabIndex = 0;
            this.labelModule.Text = "AWS S3 Connection Details: ";
            //
            // labelHelpGuide
            //
            this.labelHelpGuide.AutoSize = true;
            this.labelHelpGuide.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelHelpGuide.Location = new System.Drawing.Point(49, 33);
            this.labelHelpGuide.Name = "labelHelpGuide";
            this.labelHelpGuide.Size = new System.Drawing.Size(468, 15);
            this.labelHelpGuide.TabIndex = 1;
            this.labelHelpGuide.Text = "Please follow the instructions to generate the key described in the Help Guide be" +
    "low. ";
            //
            // CFormAuthenticationS3
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(250)))), ((int)(((byte)(254)))));
            this.Controls.Add(this.labelHelpGuide);
            this.Controls.Add(this.labelModule);
            this.Controls.Add(this.m_comboBoxEndPoint);
            this.Controls.Add(this.m_textBoxSecretKey);
            this.Controls.Add(this.m_textBoxAccessKey);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Name = "CFormAuthenticationS3";
            this.Size = new System.Drawing.Size(800, 195);
            this.Load += new System.EventHandler(this.CFormAuthenticationS3_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
