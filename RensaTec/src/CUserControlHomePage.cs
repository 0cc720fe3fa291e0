/*
 * Shows five cloud-service pictures and, when one is clicked, starts job setup for that service,
 * then refreshes the project list in a side tree that the caller owns. Each click handler passes
 * its module to AddJob. AddJob writes a license XML naming all five modules, runs CCloudGUI with
 * the license path, log flag, most recent project and temp path, and then calls ReloadProjectNode.
 * SetIsLogSetting must be called before any click, because AddJob reads m_logSetting.IsLogSetting.
 * Otherwise the exception is caught and logged, and no job starts.
 */
using CloudGUI;
using CloudInterfaces;
using LicensingInterface;
using ProjectAttributes;
using ReadWriteXml;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TrackUnExpectedCondition;

namespace RensaTec
{
    public partial class CUserControlHomePage : UserControl
    {
        /// <summary>
        /// Set by SetIsLogSetting. Only its IsLogSetting value is used, when AddJob builds the
        /// CCloudGUI.
        /// </summary>
        private CLogSetting m_logSetting;
        /// <summary>
        /// Set by SetTempPath and passed to CCloudGUI as given. It stays null until set.
        /// </summary>
        private string m_strTempPath;
        /// <summary>
        /// Tree passed in by the host. ReloadProjectNode rewrites the children of its second root
        /// node, Nodes[1], so that node must exist.
        /// </summary>
        private TreeView m_treeViewSideMenu;
        /// <summary>
        /// Source of the module names, message title and icon index that AddJob writes into the
        /// license XML.
        /// </summary>
        private CProjectAttribute m_projectAttribute;

        #region Constructor

        /// <summary>
        /// Constructor for control home page
        /// </summary>
        public CUserControlHomePage(TreeView treeView)
        {
            // Creates the picture boxes and wires their Click events to the handlers below. The
            // other fields are set after this.
            InitializeComponent();
            m_treeViewSideMenu = treeView;
            m_projectAttribute = CProjectAttribute.GetObject();
        }

        #endregion

        #region Public Method

        /// <summary>
        /// Method to set is log setting is selected or not
        /// </summary>
        public void SetIsLogSetting(CLogSetting logSetting)
        {
            try
            {
                // Keeps the reference rather than a copy of IsLogSetting, so AddJob reads its
                // value at click time.
                m_logSetting = logSetting;
            }
            catch (Exception exception)
            {
                // Walks down to the innermost exception, then logs the built-up message with that
                // exception's stack trace and the current time. The same pattern appears in every
                // catch block below.
                string exceptionMessage = exception.Message;
                while (exception.InnerException != null)
                {
                    exceptionMessage = exceptionMessage + exception.Message;
                    exception = exception.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}",
                        exceptionMessage, exception.StackTrace, DateTime.Now));
            }
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Method to add new job
        /// </summary>
        private void AddJob(EModules eModules)
        {
            try
            {
                // The license path is fetched before the license XML is written, and then handed
                // to CCloudGUI.
                string strLicenseFilePath = CPathHandle.GetLicensePath();

                // All five module names are listed whichever module was clicked. Only eModules
                // tells CCloudGUI which one to open.
                List<string> listModuleName = new List<string>();
                listModuleName.Add(m_projectAttribute.GetAwsModuleName());
                listModuleName.Add(m_projectAttribute.GetBoxModuleName());
                listModuleName.Add(m_projectAttribute.GetDropboxModuleName());
                listModuleName.Add(m_projectAttribute.GetAzureBlobModuleName());
                listModuleName.Add(m_projectAttribute.GetSalesforceModuleName());
                IObveZaLicensing obveZaLicensing = new CObveZaLicensing();
                // Writes the license XML before CCloudGUI is built, so the GUI starts after the
                // write.
                obveZaLicensing.WriteLicenseXML(listModuleName, m_projectAttribute.GetMessageTitle(), (int)m_projectAttribute.GetIconIndex());

                // Opens against the most recent project returned by CReadWriteProjectInfo. A null
                // m_logSetting throws here, before StartCloudGUI runs.
                CCloudGUI cloudGUI = new CCloudGUI(strLicenseFilePath, m_logSetting.IsLogSetting, 
                    eModules, new CReadWriteProjectInfo().GetRecentProject(), m_strTempPath);
                cloudGUI.StartCloudGUI();

                // Runs after StartCloudGUI returns, so the tree shows whatever project info is
                // stored at that point.
                ReloadProjectNode();
            }
            catch (Exception exception)
            {
                string exceptionMessage = exception.Message;
                while (exception.InnerException != null)
                {
                    exceptionMessage = exceptionMessage + exception.Message;
                    exception = exception.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}",
                        exceptionMessage, exception.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Method to reload jobs node after addition of new job
        /// </summary>
        private void ReloadProjectNode()
        {
            try
            {
                // Re-reads the stored project list on each call rather than keeping a copy in this
                // control.
                List<CProjectDetail> listProjectDetail = new CReadWriteProjectInfo().ReadProjectInfo();

                // On a null or empty list the tree is left untouched, and existing child nodes are
                // not removed.
                if (listProjectDetail != null && listProjectDetail.Count > 0)
                {
                    // nCount is the index of the next tree child to fill. It counts only projects
                    // whose DeleteStatus equals the empty string.
                    int nCount = 0;
                    foreach (CProjectDetail objProjectDetail in listProjectDetail)
                    {
                        if (objProjectDetail.DeleteStatus == "")
                        {
                            // Adds a node when there are more shown projects than existing
                            // children. Otherwise the existing child at that index is reused.
                            // Example: with 3 children and 4 shown projects, children 0 to 2 are
                            // renamed and a fourth is added.
                            if (nCount >= m_treeViewSideMenu.Nodes[1].Nodes.Count)
                            {
                                TreeNode treeNode = new TreeNode(objProjectDetail.ProjectName);
                                treeNode.Tag = objProjectDetail.ProjectGuid;
                                treeNode.ImageIndex = 0;
                                treeNode.SelectedImageIndex = 5;
                                m_treeViewSideMenu.Nodes[1].Nodes.Add(treeNode);
                            }
                            else
                            {
                                // A reused node keeps its existing image indexes; only its Name,
                                // Text and Tag change.
                                TreeNode treeNode;
                                treeNode = m_treeViewSideMenu.Nodes[1].Nodes[nCount];
                                treeNode.Name = objProjectDetail.ProjectName;
                                treeNode.Text = objProjectDetail.ProjectName;
                                treeNode.Tag = objProjectDetail.ProjectGuid;
                            }
                            nCount++;
                        }
                    }
                    // Drops surplus children. Remove shrinks the collection, so index nCount stays
                    // fixed. Example: with 3 children and 2 shown projects, Nodes[2] is removed
                    // once, the count becomes 2 and the loop ends.
                    while (nCount < m_treeViewSideMenu.Nodes[1].Nodes.Count)
                    {
                        m_treeViewSideMenu.Nodes[1].Nodes[nCount].Remove();
                    }
                    // Expands the project node so the refreshed list is visible.
                    m_treeViewSideMenu.Nodes[1].Expand();
                }
            }
            catch (Exception exception)
            {
                string exceptionMessage = exception.Message;
                while (exception.InnerException != null)
                {
                    exceptionMessage = exceptionMessage + exception.Message;
                    exception = exception.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}",
                        exceptionMessage, exception.StackTrace, DateTime.Now));
            }
        }
        #endregion

        #region Event Handler

        /// <summary>
        /// Event handler AWS click
        /// </summary>
        private void pictureBoxAWS_Click(object sender, EventArgs e)
        {
            try
            {
                // Each handler differs only in the EModules value it passes. AddJob logs its own
                // exceptions.
                AddJob(EModules.AWS);
            }
            catch (Exception exception)
            {
                string exceptionMessage = exception.Message;
                while (exception.InnerException != null)
                {
                    exceptionMessage = exceptionMessage + exception.Message;
                    exception = exception.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}",
                        exceptionMessage, exception.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Event handler for drop box click
        /// </summary>
        private void pictureBoxDropBox_Click(object sender, EventArgs e)
        {
            try
            {
                AddJob(EModules.Dropbox);
            }
            catch (Exception exception)
            {
                string exceptionMessage = exception.Message;
                while (exception.InnerException != null)
                {
                    exceptionMessage = exceptionMessage + exception.Message;
                    exception = exception.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}",
                        exceptionMessage, exception.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Event Handler for box click
        /// </summary>
        private void pictureBoxBox_Click(object sender, EventArgs e)
        {
            try
            {
                AddJob(EModules.Box);
            }
            catch (Exception exception)
            {
                string exceptionMessage = exception.Message;
                while (exception.InnerException != null)
                {
                    exceptionMessage = exceptionMessage + exception.Message;
                    exception = exception.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}",
                        exceptionMessage, exception.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Event handler for azure picture  click
        /// </summary>
        private void pictureBoxAzure_Click(object sender, EventArgs e)
        {
            try
            {
                AddJob(EModules.Azure);
            }
            catch (Exception exception)
            {
                string exceptionMessage = exception.Message;
                while (exception.InnerException != null)
                {
                    exceptionMessage = exceptionMessage + exception.Message;
                    exception = exception.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}",
                        exceptionMessage, exception.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Event handler for sales force click
        /// </summary>
        private void pictureBoxSalesforce_Click(object sender, EventArgs e)
        {
            try
            {
                AddJob(EModules.Salesforce);
            }
            catch (Exception exception)
            {
                string exceptionMessage = exception.Message;
                while (exception.InnerException != null)
                {
                    exceptionMessage = exceptionMessage + exception.Message;
                    exception = exception.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}",
                        exceptionMessage, exception.StackTrace, DateTime.Now));
            }
        }
        #endregion

        #region Public Method

        /// <summary>
        /// Method to set the local path
        /// </summary>
        public void SetTempPath(string strTempPath)
        {
            // Stored without checks. AddJob passes this value to CCloudGUI on the next click.
            m_strTempPath = strTempPath;
        }
        #endregion
    }
}
