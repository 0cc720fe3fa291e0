/*
 * Provides the panel where a user picks one of five cloud services by clicking its icon and enters
 * a project name and a job name for a new backup job. The constructor reads an icon index from the
 * shared project attribute object, and that index picks which pair of image lists SetCheckModule
 * draws from. The chosen service is kept only as which tick picture box is visible, and
 * GetCheckModule reads it back from there. On Load, the combo box and a lower-cased name-to-guid
 * dictionary are filled from the stored project list. GetProjectJobId later checks the entered
 * names against that dictionary and the stored jobs, and creates a missing project if the user
 * agrees. The selection, load, validation and event methods catch their own exceptions and log
 * them instead of rethrowing.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using CloudInterfaces;
using ReadWriteXml;
using ProjectAttributes;
using System.Drawing;
namespace CloudGUI
{
    /// <summary>
    /// Class is used to provide user interface to create backup job.
    /// </summary>
    public class CFormAddBackupJob : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Maps each non-deleted project name, lower-cased, to its project guid, so lookups in
        /// GetProjectJobId ignore case. It is filled in the Load handler and grows when a new
        /// project is created.
        /// </summary>
        private Dictionary<string, string> m_dProjectDetail;
        /// <summary>
        /// Shared instance from CProjectAttribute.GetObject, used for the icon index and the
        /// message box title.
        /// </summary>
        private CProjectAttribute m_projectAttribute;
        /// <summary>
        /// Guid of the project to preselect, passed to the constructor; the Load handler clears it
        /// when that project is marked deleted.
        /// </summary>
        private string m_strProjectId;

        /// <summary>
        ///Icon Provider Index E.g 0 is for cloud 1 is for ObveZa
        /// </summary>
        private int nIndex;

        /// <summary>
        /// Recreated on every hover over the project combo box and disposed when the mouse leaves.
        /// </summary>
        private ToolTip toolTipForCombobox;
        /// <summary>
        /// Container that owns the four image lists; it is released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelPicture;
        private System.Windows.Forms.PictureBox pictureBoxSideImage;
        private System.Windows.Forms.TextBox textBoxJobName;
        private System.Windows.Forms.ComboBox comboBoxProjectName;
        private System.Windows.Forms.Label labelJobName;
        private System.Windows.Forms.Label labelProjectName;
        private System.Windows.Forms.Label labelHeading;
        private System.Windows.Forms.Label labelUnderLine;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelAzure;
        private System.Windows.Forms.Label labelBox;
        private System.Windows.Forms.Label labelDropbox;
        private System.Windows.Forms.Label labelAWS;
        private System.Windows.Forms.PictureBox pictureBoxTickForAzure;
        private System.Windows.Forms.PictureBox pictureBoxTickForBox;
        private System.Windows.Forms.PictureBox pictureBoxTickForDropbox;
        private System.Windows.Forms.PictureBox pictureBoxTickForAWS;
        private System.Windows.Forms.PictureBox pictureBoxForAzure;
        private System.Windows.Forms.PictureBox pictureBoxForBox;
        private System.Windows.Forms.PictureBox pictureBoxForDropbox;
        private System.Windows.Forms.PictureBox pictureBoxForAWS;
        private System.Windows.Forms.ImageList imageListNormal;
        private System.Windows.Forms.ImageList imageListActive;
        private System.Windows.Forms.Label labelSalesforce;
        private System.Windows.Forms.PictureBox pictureBoxTickForSalesforce;
        private System.Windows.Forms.PictureBox pictureBoxForSalesforce;
        /// <summary>
        /// These lists replace imageListNormal and imageListActive when the icon index is 1; they
        /// hold five entries in the same service order.
        /// </summary>
        private System.Windows.Forms.ImageList RImagelistNormal;
        private System.Windows.Forms.ImageList RimageListActive;

        /// <summary>
        ///Constructor.
        /// </summary>
        public CFormAddBackupJob(string strProjectId)
        {
            // Must run first, because it creates every control and image list that the rest of the
            // class uses.
            InitializeComponent();

            // Created empty here and filled only when the Load event fires.
            m_dProjectDetail = new Dictionary<string, string>();
            //Get instance of CProjectAttributes class.
            m_projectAttribute = CProjectAttribute.GetObject();
            //Get the Icon Index
            nIndex = (int)m_projectAttribute.GetIconIndex();
            // Stored for the Load handler, which runs later when the control is loaded.
            m_strProjectId = strProjectId;
        }


        /// <summary>
        /// Check the module selected.
        /// </summary>
        /// <param name="module">Value indicates which module(Aws, Azure, Box, DropBox) selected to check.</param>
        public void SetCheckModule(EModules module)
        {
            // Works in two passes: every service icon is first reset to its normal image with its
            // tick hidden, and then only the requested one gets its active image and a visible
            // tick, so at most one tick stays visible. Image list positions 0 to 4 match AWS,
            // Dropbox, Box, Azure and Salesforce, in line with the key names set in
            // InitializeComponent. Reordering either list breaks this pairing. A module value
            // outside these five leaves every tick hidden.
            try
            {

                // An icon index other than 0 or 1 matches neither branch, so no image or tick
                // changes, and GetCheckModule keeps reporting whatever was visible before (AWS if
                // nothing was).
                if (nIndex == 0)
                {


                    //Set the module image which is not checked.
                    pictureBoxTickForAWS.Visible = false;
                    pictureBoxForAWS.Image = imageListNormal.Images[0];

                    pictureBoxTickForDropbox.Visible = false;
                    pictureBoxForDropbox.Image = imageListNormal.Images[1];

                    pictureBoxTickForBox.Visible = false;
                    pictureBoxForBox.Image = imageListNormal.Images[2];

                    pictureBoxTickForAzure.Visible = false;
                    pictureBoxForAzure.Image = imageListNormal.Images[3];
                    pictureBoxTickForSalesforce.Visible = false;
                    pictureBoxForSalesforce.Image = imageListNormal.Images[4];



                    //Set the module image which is checked/checking.
                    if (module == EModules.AWS)
                    {
                        pictureBoxTickForAWS.Visible = true;
                        pictureBoxForAWS.Image = imageListActive.Images[0];
                    }
                    else if (module == EModules.Dropbox)
                    {
                        pictureBoxTickForDropbox.Visible = true;
                        pictureBoxForDropbox.Image = imageListActive.Images[1];
                    }
                    else if (module == EModules.Box)
                    {
                        pictureBoxTickForBox.Visible = true;
                        pictureBoxForBox.Image = imageListActive.Images[2];
                    }
                    else if (module == EModules.Azure)
                    {
                        pictureBoxTickForAzure.Visible = true;
                        pictureBoxForAzure.Image = imageListActive.Images[3];
                    }
                    else if (module == EModules.Salesforce)
                    {
                        pictureBoxTickForSalesforce.Visible = true;
                        pictureBoxForSalesforce.Image = imageListActive.Images[4];
                    }

                }
                else if (nIndex == 1)
                {


                    //Set the module image which is not checked.
                    pictureBoxTickForAWS.Visible = false;
                    // Same reset-then-activate sequence as the branch above, but drawing from the
                    // alternative lists.
                    pictureBoxForAWS.Image = RImagelistNormal.Images[0];

                    pictureBoxTickForDropbox.Visible = false;
                    pictureBoxForDropbox.Image = RImagelistNormal.Images[1];

                    pictureBoxTickForBox.Visible = false;
                    pictureBoxForBox.Image = RImagelistNormal.Images[2];

                    pictureBoxTickForAzure.Visible = false;
                    pictureBoxForAzure.Image = RImagelistNormal.Images[3];
                    pictureBoxTickForSalesforce.Visible = false;
                    pictureBoxForSalesforce.Image = RImagelistNormal.Images[4];



                    //Set the module image which is checked/checking.
                    if (module == EModules.AWS)
                    {
                        pictureBoxTickForAWS.Visible = true;
                        pictureBoxForAWS.Image = RimageListActive.Images[0];
                    }
                    else if (module == EModules.Dropbox)
                    {
                        pictureBoxTickForDropbox.Visible = true;
                        pictureBoxForDropbox.Image = RimageListActive.Images[1];
                    }
                    else if (module == EModules.Box)
                    {
                        pictureBoxTickForBox.Visible = true;
                        pictureBoxForBox.Image = RimageListActive.Images[2];
                    }
                    else if (module == EModules.Azure)
                    {
                        pictureBoxTickForAzure.Visible = true;
                        pictureBoxForAzure.Image = RimageListActive.Images[3];
                    }
                    else if (module == EModules.Salesforce)
                    {
                        pictureBoxTickForSalesforce.Visible = true;
                        pictureBoxForSalesforce.Image = RimageListActive.Images[4];
                    }
                }
                
            }
            catch (Exception exp)
            {
                //Get the detail exception message
                string strErrMsg = exp.Message;
                // Walks the InnerException chain and appends each message with no separator: an
                // outer "Read failed" over an inner "File missing" gives "Read failedFile
                // missing". After the loop, exp is the innermost exception, so the logged stack
                // trace is that one's, not the outer one's.
                while (exp.InnerException != null)
                {
                    exp = exp.InnerException;
                    strErrMsg += exp.Message;
                }
                //Log error
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrMsg, exp.StackTrace, DateTime.Now));
            }
        }


        /// <summary>
        /// Get the module selected.
        /// </summary>
        /// <returns>Value indicates which module(Aws, Azure, Box, DropBox) selected</returns>
        public EModules GetCheckModule()
        {
            // Reads the selection back from tick visibility, testing AWS, Dropbox, Box, Azure,
            // then Salesforce. It falls back to AWS when no tick is visible, for example before
            // any icon has been clicked.
            try
            {
                if (pictureBoxTickForAWS.Visible)
                    return EModules.AWS;
                else if (pictureBoxTickForDropbox.Visible)
                    return EModules.Dropbox;
                else if (pictureBoxTickForBox.Visible)
                    return EModules.Box;
                else if (pictureBoxTickForAzure.Visible)
                    return EModules.Azure;
                else if (pictureBoxTickForSalesforce.Visible)
                    return EModules.Salesforce;
                else
                    return EModules.AWS;
            }
            catch (Exception exp)
            {
                //Get the detail exception message
                string strErrMsg = exp.Message;
                while (exp.InnerException != null)
                {
                    exp = exp.InnerException;
                    strErrMsg += exp.Message;
                }
                //Log error
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrMsg, exp.StackTrace, DateTime.Now));
                // A failure also reports AWS, so callers always receive one of the modules.
                return EModules.AWS;
            }
        }


        /// <summary>
        /// Trigerred when Load event of control is fired.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void CFormAddBackupJob_Load(Object sender, EventArgs e)
        {
            // Fills the combo box with projects whose DeleteStatus is empty and selects the home
            // screen's project when it is among them. With active projects A, B and C and the id
            // matching B, B is added as item 1 and SelectedIndex is set to 1 at that moment. If
            // the id is empty, or was cleared because its project is deleted, the last item is
            // selected instead. With no active projects, Count - 1 is -1, which clears the
            // selection. A non-empty id that matches no stored project leaves nothing selected.
            try
            {
                //Read the project detail from xml file.
                List<CProjectDetail> projInfoLst = new CReadWriteProjectInfo().ReadProjectInfo();
                // Names go into the dictionary lower-cased, so two projects whose names differ
                // only by case make Add throw. The catch below then logs it, and the remaining
                // projects are not loaded.
                foreach (CProjectDetail projDetail in projInfoLst)
                {
                    //Check if project is deleted or not.
                    if (projDetail.DeleteStatus == "")
                    {
                        //Add project name in combobox.
                        comboBoxProjectName.Items.Add(projDetail.ProjectName);

                        //Add project Name and project guid detail in dictionary.
                        m_dProjectDetail.Add(projDetail.ProjectName.ToLower(), projDetail.ProjectGuid);

                        //Choose the project which is selected in home screen.
                        if (m_strProjectId == projDetail.ProjectGuid)
                            comboBoxProjectName.SelectedIndex = comboBoxProjectName.Items.Count - 1;
                    }
                    else
                    {
                        //If delete Project, reset the project id.
                        if (m_strProjectId == projDetail.ProjectGuid)
                            m_strProjectId = "";
                    }
                }

                //Select the last project if no project is selected in home screen.
                if (m_strProjectId == null || m_strProjectId == "")
                    comboBoxProjectName.SelectedIndex = comboBoxProjectName.Items.Count - 1;
            }
            catch (Exception exp)
            {
                //Get the detail exception message
                string strErrMsg = exp.Message;
                // A failure while reading leaves the combo box with whatever items were added
                // before it.
                while (exp.InnerException != null)
                {
                    exp = exp.InnerException;
                    strErrMsg += exp.Message;
                }
                //Log error
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrMsg, exp.StackTrace, DateTime.Now));
            }
        }


        /// <summary>
        /// Get Project and Job detail created.
        /// </summary>
        /// <param name="rstrErr">Value out containing error string.</param>
        /// <returns>Returns CProjectJobId object containing job detail created.</returns>
        public CProjectJobId GetProjectJobId(ref string rstrErr)
        {
            // Checks, in this order, the project name, whether the project exists, the job name
            // and whether the job name is unique. It stops at the first failure and returns null
            // with a message in rstrErr. On success, and on a logged exception (which also returns
            // null), rstrErr is left as the caller passed it.
            try
            {
                //Get Project name
                string strProject = comboBoxProjectName.Text.Trim();
                // The text is trimmed first, so an entry of only spaces counts as empty.
                if (strProject == "")
                {
                    rstrErr = "Please enter a Project name.";
                    return null;
                }

                //Check if the project exist in application
                if (!m_dProjectDetail.ContainsKey(strProject.ToLower()))
                {
                    //Ask permission from user
                    if (MessageBox.Show("\"" + comboBoxProjectName.Text + "\" Project does not exist in your application. Do you want to create it?",
                        m_projectAttribute.GetMessageTitle(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
                    {
                        //Set error value as no error.
                        rstrErr = "NULL";
                        // Declining the prompt sets rstrErr to the literal "NULL" instead of a
                        // message, which sets this outcome apart from a validation failure.
                        return null;
                    }

                    //Create new project if not exist.
                    string strNewProjectGuid = Guid.NewGuid().ToString();
                    //Write in xml file.
                    new CReadWriteProjectInfo().WriteProjectInfo(new CProjectDetail() { ProjectName = strProject, ProjectGuid = strNewProjectGuid });
                    //Add in dictionary 
                    m_dProjectDetail.Add(strProject.ToLower(), strNewProjectGuid);
                    //Add in combobox
                    comboBoxProjectName.Items.Add(strProject);
                }

                //Get Job name
                string strJobName = textBoxJobName.Text.Trim();
                // Any new project was already saved and added to the combo box above, so an empty
                // job name here still leaves that project stored.
                if (strJobName == "")
                {
                    rstrErr = "Please enter a Job name.";
                    return null;
                }

                //Check for already job exist with same with same name in a project.
                string strProjGuid = m_dProjectDetail[strProject.ToLower()];
                // Jobs are read from storage for the resolved project guid; a null list is treated
                // as having no existing jobs.
                List<CJobDetail> JobDetail = new CReadWriteProjectJobs().ReadProjectJob(strProjGuid);
                if (JobDetail != null)
                {
                    // The check ignores case and counts only jobs with an empty DeleteStatus, so a
                    // deleted job's name may be reused. For example, "Nightly" clashes with an
                    // active "nightly" but not with a deleted one.
                    foreach (CJobDetail job in JobDetail)
                    {
                        //Check if job is deleted or not
                        if (job.JobName.ToLower() == strJobName.ToLower() && job.DeleteStatus == "")
                        {
                            rstrErr = "Please enter different Job name.";
                            return null;
                        }
                    }
                }

                //Create and set Job id
                string strJobId = Guid.NewGuid().ToString();

                // The job id is a fresh guid. Nothing about the job is stored here; the returned
                // object only carries the project guid, job id and job name to the caller.
                return new CProjectJobId(strProjGuid, strJobId, strJobName);
            }
            catch (Exception exp)
            {
                //Get the detail exception message
                string strErrMsg = exp.Message;
                while (exp.InnerException != null)
                {
                    exp = exp.InnerException;
                    strErrMsg += exp.Message;
                }
                //Log error
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrMsg, exp.StackTrace, DateTime.Now));
                // A failure anywhere, including while writing a new project, returns null with
                // rstrErr unchanged.
                return null;
            }
        }


        /// <summary>
        /// Trigerred when module, AWS, is selected at run time.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void pictureBoxForAWS_Click(Object sender, EventArgs e)
        {
            try
            {
                // Each icon click handler only passes its module to SetCheckModule; the selection
                // is not stored anywhere else.
                SetCheckModule(EModules.AWS);
            }
            catch (Exception exp)
            {
                //Get the detail exception message
                string strErrMsg = exp.Message;
                while (exp.InnerException != null)
                {
                    exp = exp.InnerException;
                    strErrMsg += exp.Message;
                }
                //Log error
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrMsg, exp.StackTrace, DateTime.Now));
            }
        }


        /// <summary>
        /// Trigerred when module, Dropbox, is selected at run time.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void pictureBoxForDropbox_Click(Object sender, EventArgs e)
        {
            try
            {
                // Dropbox uses position 1 in whichever image lists the icon index selects.
                SetCheckModule(EModules.Dropbox);
            }
            catch (Exception exp)
            {
                //Get the detail exception message
                string strErrMsg = exp.Message;
                while (exp.InnerException != null)
                {
                    exp = exp.InnerException;
                    strErrMsg += exp.Message;
                }
                //Log error
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrMsg, exp.StackTrace, DateTime.Now));
            }
        }


        /// <summary>
        /// Trigerred when module, Box, is selected at run time.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void pictureBoxForBox_Click(Object sender, EventArgs e)
        {
            try
            {
                // Box uses position 2 in whichever image lists the icon index selects.
                SetCheckModule(EModules.Box);
            }
            catch (Exception exp)
            {
                //Get the detail exception message
                string strErrMsg = exp.Message;
                while (exp.InnerException != null)
                {
                    exp = exp.InnerException;
                    strErrMsg += exp.Message;
                }
                //Log error
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrMsg, exp.StackTrace, DateTime.Now));
            }
        }


        /// <summary>
        /// Trigerred when module, Azure, is selected at run time.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void pictureBoxForAzure_Click(Object sender, EventArgs e)
        {
            try
            {
                // Azure uses position 3, although its label reads "Blob Storage".
                SetCheckModule(EModules.Azure);
            }
            catch (Exception exp)
            {
                //Get the detail exception message
                string strErrMsg = exp.Message;
                while (exp.InnerException != null)
                {
                    exp = exp.InnerException;
                    strErrMsg += exp.Message;
                }
                //Log error
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrMsg, exp.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Trigerred when module, Salesforce, is selected at run time.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void pictureBoxForSalesforce_Click(Object sender, EventArgs e)
        {
            try
            {
                // Salesforce uses position 4 in both icon sets.
                SetCheckModule(EModules.Salesforce);
            }
            catch (Exception exp)
            {
                //Get the detail exception message
                string strErrMsg = exp.Message;
                while (exp.InnerException != null)
                {
                    exp = exp.InnerException;
                    strErrMsg += exp.Message;
                }
                //Log error
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrMsg, exp.StackTrace, DateTime.Now));
            }
        }
        

        /// <summary>
        /// Create a new tooltip instance at mouseover event of the combobox
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void comboBoxProjectName_MouseHover(object sender, EventArgs e)
        {
            try
            {
                // A new ToolTip is built on each hover and shows the combo box's current text, so
                // it reflects text typed since the last hover.
                toolTipForCombobox = new ToolTip();
                toolTipForCombobox.SetToolTip(this.comboBoxProjectName, this.comboBoxProjectName.Text);
            }
            catch (Exception exp)
            {
                //Get the detail exception message
                string strErrMsg = exp.Message;
                while (exp.InnerException != null)
                {
                    exp = exp.InnerException;
                    strErrMsg += exp.Message;
                }
                //Log error
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrMsg, exp.StackTrace, DateTime.Now));
            }

        }


        /// <summary>
        /// Dispose the instance of tooltip at mouseleave
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void comboBoxProjectName_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                if (toolTipForCombobox != null)
                {
                    // Disposing hides and releases the tooltip made on hover; the next hover
                    // creates a new one.
                    toolTipForCombobox.Dispose();
                }
            }
            catch (Exception exp)
            {
                //Get the detail exception message
                string strErrMsg = exp.Message;
                while (exp.InnerException != null)
                {
                    exp = exp.InnerException;
                    strErrMsg += exp.Message;
                }
                //Log error
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrMsg, exp.StackTrace, DateTime.Now));
            }

        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        ///</summary>
        protected override void Dispose(bool disposing)
        {
            // The components container, and with it the four image lists registered to it, is
            // released only on an explicit Dispose call, not during finalization.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // The base UserControl then disposes the child controls added in InitializeComponent.
            base.Dispose(disposing);
        }

        /// <summary>
        ///Required method for Designer support - do not modify
        ///the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CFormAddBackupJob));
            this.panelPicture = new System.Windows.Forms.Panel();
            this.pictureBoxSideImage = new System.Windows.Forms.PictureBox();
            this.textBoxJobName = new System.Windows.Forms.TextBox();
            this.comboBoxProjectName = new System.Windows.Forms.ComboBox();
            this.labelJobName = new System.Windows.Forms.Label();
            this.labelProjectName = new System.Windows.Forms.Label();
            this.labelHeading = new System.Windows.Forms.Label();
            this.labelUnderLine = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.labelAzure = new System.Windows.Forms.Label();
            this.labelBox = new System.Windows.Forms.Label();
            this.labelDropbox = new System.Windows.Forms.Label();
            this.labelAWS = new System.Windows.Forms.Label();
            this.pictureBoxTickForAzure = new System.Windows.Forms.PictureBox();
            this.pictureBoxTickForBox = new System.Windows.Forms.PictureBox();
            this.pictureBoxTickForDropbox = new System.Windows.Forms.PictureBox();
            this.pictureBoxTickForAWS = new System.Windows.Forms.PictureBox();
            this.pictureBoxForAzure = new System.Windows.Forms.PictureBox();
            this.pictureBoxForBox = new System.Windows.Forms.PictureBox();
            this.pictureBoxForDropbox = new System.Windows.Forms.PictureBox();
            this.pictureBoxForAWS = new System.Windows.Forms.PictureBox();
            this.imageListNormal = new System.Windows.Forms.ImageList(this.components);
            this.imageListActive = new System.Windows.Forms.ImageList(this.components);
            this.labelSalesforce = new System.Windows.Forms.Label();
            this.pictureBoxTickForSalesforce = new System.Windows.Forms.PictureBox();
            this.pictureBoxForSalesforce = new System.Windows.Forms.PictureBox();
            this.RImagelistNormal = new System.Windows.Forms.ImageList(this.components);
            this.RimageListActive = new System.Windows.Forms.ImageList(this.components);
            this.panelPicture.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSideImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTickForAzure)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTickForBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTickForDropbox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTickForAWS)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxForAzure)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxForBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxForDropbox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxForAWS)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTickForSalesforce)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxForSalesforce)).BeginInit();
            this.SuspendLayout();
            // 
            // panelPicture
            // 
            this.panelPicture.Controls.Add(this.pictureBoxSideImage);
            this.panelPicture.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelPicture.Location = new System.Drawing.Point(0, 0);
            this.panelPicture.Name = "panelPicture";
            this.panelPicture.Size = new System.Drawing.Size(270, 465);
            this.panelPicture.TabIndex = 0;
            // 
            // pictureBoxSideImage
            // 
            this.pictureBoxSideImage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBoxSideImage.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxSideImage.Image")));
            this.pictureBoxSideImage.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxSideImage.Name = "pictureBoxSideImage";
            this.pictureBoxSideImage.Size = new System.Drawing.Size(270, 465);
            this.pictureBoxSideImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxSideImage.TabIndex = 0;
            this.pictureBoxSideImage.TabStop = false;
            // 
            // textBoxJobName
            // 
            this.textBoxJobName.Location = new System.Drawing.Point(388, 328);
            this.textBoxJobName.Name = "textBoxJobName";
            this.textBoxJobName.Size = new System.Drawing.Size(296, 20);
            this.textBoxJobName.TabIndex = 23;
            // 
            // comboBoxProjectName
            // 
            this.comboBoxProjectName.FormattingEnabled = true;
            this.comboBoxProjectName.Location = new System.Drawing.Point(388, 293);
            this.comboBoxProjectName.Name = "comboBoxProjectName";
            this.comboBoxProjectName.Size = new System.Drawing.Size(296, 21);
            this.comboBoxProjectName.TabIndex = 22;
            this.comboBoxProjectName.MouseLeave += new System.EventHandler(this.comboBoxProjectName_MouseLeave);
            this.comboBoxProjectName.MouseHover += new System.EventHandler(this.comboBoxProjectName_MouseHover);
            // 
            // labelJobName
            // 
            this.labelJobName.AutoSize = true;
            this.labelJobName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelJobName.Location = new System.Drawing.Point(299, 331);
            this.labelJobName.Name = "labelJobName";
            this.labelJobName.Size = new System.Drawing.Size(67, 15);
            this.labelJobName.TabIndex = 21;
            this.labelJobName.Text = "Job Name:";
            // 
            // labelProjectName
            // 
            this.labelProjectName.AutoSize = true;
            this.labelProjectName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelProjectName.Location = new System.Drawing.Point(299, 296);
            this.labelProjectName.Name = "labelProjectName";
            this.labelProjectName.Size = new System.Drawing.Size(85, 15);
            this.labelProjectName.TabIndex = 20;
            this.labelProjectName.Text = "Project Name:";
            // 
            // labelHeading
            // 
            this.labelHeading.AutoSize = true;
            this.labelHeading.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelHeading.Location = new System.Drawing.Point(289, 252);
            this.labelHeading.Name = "labelHeading";
            this.labelHeading.Size = new System.Drawing.Size(273, 17);
            this.labelHeading.TabIndex = 19;
            this.labelHeading.Text = "Please enter Project Name and Job Name";
            // 
            // labelUnderLine
            // 
            this.labelUnderLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelUnderLine.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelUnderLine.Location = new System.Drawing.Point(282, 232);
            this.labelUnderLine.Margin = new System.Windows.Forms.Padding(0);
            this.labelUnderLine.Name = "labelUnderLine";
            this.labelUnderLine.Size = new System.Drawing.Size(500, 2);
            this.labelUnderLine.TabIndex = 5;
            this.labelUnderLine.Text = "                                                                        ";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(289, 29);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(220, 17);
            this.label1.TabIndex = 25;
            this.label1.Text = "Cloud Services / Components";
            // 
            // labelAzure
            // 
            this.labelAzure.AutoSize = true;
            this.labelAzure.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelAzure.Location = new System.Drawing.Point(535, 117);
            this.labelAzure.Name = "labelAzure";
            this.labelAzure.Size = new System.Drawing.Size(78, 15);
            this.labelAzure.TabIndex = 54;
            this.labelAzure.Text = "Blob Storage";
            // 
            // labelBox
            // 
            this.labelBox.AutoSize = true;
            this.labelBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBox.Location = new System.Drawing.Point(476, 117);
            this.labelBox.Name = "labelBox";
            this.labelBox.Size = new System.Drawing.Size(28, 15);
            this.labelBox.TabIndex = 53;
            this.labelBox.Text = "Box";
            // 
            // labelDropbox
            // 
            this.labelDropbox.AutoSize = true;
            this.labelDropbox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDropbox.Location = new System.Drawing.Point(380, 117);
            this.labelDropbox.Name = "labelDropbox";
            this.labelDropbox.Size = new System.Drawing.Size(54, 15);
            this.labelDropbox.TabIndex = 52;
            this.labelDropbox.Text = "Dropbox";
            // 
            // labelAWS
            // 
            this.labelAWS.AutoSize = true;
            this.labelAWS.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelAWS.Location = new System.Drawing.Point(299, 117);
            this.labelAWS.Name = "labelAWS";
            this.labelAWS.Size = new System.Drawing.Size(51, 15);
            this.labelAWS.TabIndex = 51;
            this.labelAWS.Text = "AWS S3";
            // 
            // pictureBoxTickForAzure
            // 
            this.pictureBoxTickForAzure.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxTickForAzure.Image")));
            this.pictureBoxTickForAzure.Location = new System.Drawing.Point(545, 66);
            this.pictureBoxTickForAzure.Name = "pictureBoxTickForAzure";
            this.pictureBoxTickForAzure.Size = new System.Drawing.Size(14, 14);
            this.pictureBoxTickForAzure.TabIndex = 49;
            this.pictureBoxTickForAzure.TabStop = false;
            this.pictureBoxTickForAzure.Visible = false;
            // 
            // pictureBoxTickForBox
            // 
            this.pictureBoxTickForBox.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxTickForBox.Image")));
            this.pictureBoxTickForBox.Location = new System.Drawing.Point(462, 66);
            this.pictureBoxTickForBox.Name = "pictureBoxTickForBox";
            this.pictureBoxTickForBox.Size = new System.Drawing.Size(14, 14);
            this.pictureBoxTickForBox.TabIndex = 48;
            this.pictureBoxTickForBox.TabStop = false;
            this.pictureBoxTickForBox.Visible = false;
            // 
            // pictureBoxTickForDropbox
            // 
            this.pictureBoxTickForDropbox.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxTickForDropbox.Image")));
            this.pictureBoxTickForDropbox.Location = new System.Drawing.Point(379, 66);
            this.pictureBoxTickForDropbox.Name = "pictureBoxTickForDropbox";
            this.pictureBoxTickForDropbox.Size = new System.Drawing.Size(14, 14);
            this.pictureBoxTickForDropbox.TabIndex = 47;
            this.pictureBoxTickForDropbox.TabStop = false;
            this.pictureBoxTickForDropbox.Visible = false;
            // 
            // pictureBoxTickForAWS
            // 
            this.pictureBoxTickForAWS.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxTickForAWS.Image")));
            this.pictureBoxTickForAWS.Location = new System.Drawing.Point(296, 66);
            this.pictureBoxTickForAWS.Name = "pictureBoxTickForAWS";
            this.pictureBoxTickForAWS.Size = new System.Drawing.Size(14, 14);
            this.pictureBoxTickForAWS.TabIndex = 46;
            this.pictureBoxTickForAWS.TabStop = false;
            this.pictureBoxTickForAWS.Visible = false;
            // 
            // pictureBoxForAzure
            // 
            this.pictureBoxForAzure.Location = new System.Drawing.Point(552, 71);
            this.pictureBoxForAzure.Name = "pictureBoxForAzure";
            this.pictureBoxForAzure.Size = new System.Drawing.Size(42, 42);
            this.pictureBoxForAzure.TabIndex = 44;
            this.pictureBoxForAzure.TabStop = false;
            this.pictureBoxForAzure.Click += new System.EventHandler(this.pictureBoxForAzure_Click);
            // 
            // pictureBoxForBox
            // 
            this.pictureBoxForBox.Location = new System.Drawing.Point(469, 71);
            this.pictureBoxForBox.Name = "pictureBoxForBox";
            this.pictureBoxForBox.Size = new System.Drawing.Size(42, 42);
            this.pictureBoxForBox.TabIndex = 43;
            this.pictureBoxForBox.TabStop = false;
            this.pictureBoxForBox.Click += new System.EventHandler(this.pictureBoxForBox_Click);
            // 
            // pictureBoxForDropbox
            // 
            this.pictureBoxForDropbox.Location = new System.Drawing.Point(386, 71);
            this.pictureBoxForDropbox.Name = "pictureBoxForDropbox";
            this.pictureBoxForDropbox.Size = new System.Drawing.Size(42, 42);
            this.pictureBoxForDropbox.TabIndex = 42;
            this.pictureBoxForDropbox.TabStop = false;
            this.pictureBoxForDropbox.Click += new System.EventHandler(this.pictureBoxForDropbox_Click);
            // 
            // pictureBoxForAWS
            // 
            this.pictureBoxForAWS.Location = new System.Drawing.Point(303, 71);
            this.pictureBoxForAWS.Name = "pictureBoxForAWS";
            this.pictureBoxForAWS.Size = new System.Drawing.Size(42, 42);
            this.pictureBoxForAWS.TabIndex = 41;
            this.pictureBoxForAWS.TabStop = false;
            this.pictureBoxForAWS.Click += new System.EventHandler(this.pictureBoxForAWS_Click);
            // 
            // imageListNormal
            // 
            this.imageListNormal.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListNormal.ImageStream")));
            this.imageListNormal.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListNormal.Images.SetKeyName(0, "aws.png");
            this.imageListNormal.Images.SetKeyName(1, "dropbox.png");
            this.imageListNormal.Images.SetKeyName(2, "box.png");
            this.imageListNormal.Images.SetKeyName(3, "azure.png");
            this.imageListNormal.Images.SetKeyName(4, "salesforce.png");
            
            // 
            // imageListActive
            // 
            this.imageListActive.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListActive.ImageStream")));
            this.imageListActive.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListActive.Images.SetKeyName(0, "aws-active.png");
            this.imageListActive.Images.SetKeyName(1, "dropbox-active.png");
            this.imageListActive.Images.SetKeyName(2, "box-active.png");
            this.imageListActive.Images.SetKeyName(3, "azure-active.png");
            this.imageListActive.Images.SetKeyName(4, "salesforce-active.png");
            // 
            // labelSalesforce
            // 
            this.labelSalesforce.AutoSize = true;
            this.labelSalesforce.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSalesforce.Location = new System.Drawing.Point(624, 117);
            this.labelSalesforce.Name = "labelSalesforce";
            this.labelSalesforce.Size = new System.Drawing.Size(65, 15);
            this.labelSalesforce.TabIndex = 57;
            this.labelSalesforce.Text = "Salesforce";
            // 
            // pictureBoxTickForSalesforce
            // 
            this.pictureBoxTickForSalesforce.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxTickForSalesforce.Image")));
            this.pictureBoxTickForSalesforce.Location = new System.Drawing.Point(628, 66);
            this.pictureBoxTickForSalesforce.Name = "pictureBoxTickForSalesforce";
            this.pictureBoxTickForSalesforce.Size = new System.Drawing.Size(14, 14);
            this.pictureBoxTickForSalesforce.TabIndex = 56;
            this.pictureBoxTickForSalesforce.TabStop = false;
            this.pictureBoxTickForSalesforce.Visible = false;
            // 
            // pictureBoxForSalesforce
            // 
            this.pictureBoxForSalesforce.Location = new System.Drawing.Point(635, 71);
            this.pictureBoxForSalesforce.Name = "pictureBoxForSalesforce";
            this.pictureBoxForSalesforce.Size = new System.Drawing.Size(42, 42);
            this.pictureBoxForSalesforce.TabIndex = 55;
            this.pictureBoxForSalesforce.TabStop = false;
            this.pictureBoxForSalesforce.Click += new System.EventHandler(this.pictureBoxForSalesforce_Click);
            // 
            // RImagelistNormal
            // 
            this.RImagelistNormal.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("RImagelistNormal.ImageStream")));
            this.RImagelistNormal.TransparentColor = System.Drawing.Color.Transparent;
            this.RImagelistNormal.Images.SetKeyName(0, "r-aws.png");
            this.RImagelistNormal.Images.SetKeyName(1, "r-dropbox.png");
            this.RImagelistNormal.Images.SetKeyName(2, "r-box.png");
            this.RImagelistNormal.Images.SetKeyName(3, "r-azure.png");
            this.RImagelistNormal.Images.SetKeyName(4, "r-salesforce.png");
            // 
            // RimageListActive
            // 
            this.RimageListActive.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("RimageListActive.ImageStream")));
            this.RimageListActive.TransparentColor = System.Drawing.Color.Transparent;
            this.RimageListActive.Images.SetKeyName(0, "r-aws-active.png");
            this.RimageListActive.Images.SetKeyName(1, "r-dropbox-active.png");
            this.RimageListActive.Images.SetKeyName(2, "r-box-active.png");
            this.RimageListActive.Images.SetKeyName(3, "r-azure-active.png");
            this.RimageListActive.Images.SetKeyName(4, "r-salesforce-active.png");
            // 
            // CFormAddBackupJob
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.labelSalesforce);
            this.Controls.Add(this.pictureBoxTickForSalesforce);
            this.Controls.Add(this.pictureBoxForSalesforce);
            this.Controls.Add(this.labelUnderLine);
            this.Controls.Add(this.labelAzure);
            this.Controls.Add(this.labelBox);
            this.Controls.Add(this.labelDropbox);
            this.Controls.Add(this.labelAWS);
            this.Controls.Add(this.pictureBoxTickForAzure);
            this.Controls.Add(this.pictureBoxTickForBox);
            this.Controls.Add(this.pictureBoxTickForDropbox);
            this.Controls.Add(this.pictureBoxTickForAWS);
            this.Controls.Add(this.pictureBoxForAzure);
            this.Controls.Add(this.pictureBoxForBox);
            this.Controls.Add(this.pictureBoxForDropbox);
            this.Controls.Add(this.pictureBoxForAWS);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBoxJobName);
            this.Controls.Add(this.comboBoxProjectName);
            this.Controls.Add(this.labelJobName);
            this.Controls.Add(this.labelProjectName);
            this.Controls.Add(this.labelHeading);
            this.Controls.Add(this.panelPicture);
            this.Name = "CFormAddBackupJob";
            this.Size = new System.Drawing.Size(800, 465);
            this.Load += new System.EventHandler(this.CFormAddBackupJob_Load);
            this.panelPicture.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSideImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTickForAzure)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTickForBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTickForDropbox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTickForAWS)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxForAzure)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxForBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxForDropbox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxForAWS)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTickForSalesforce)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxForSalesforce)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
