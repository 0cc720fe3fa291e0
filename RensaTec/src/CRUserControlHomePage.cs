/*
 * Runs the home page's cloud-service buttons. Each click handler passes its EModules value to
 * AddJob. AddJob writes the license XML for five module names, starts CCloudGUI with the license
 * path, log flag, recent project and temp path, then calls ReloadProjectNode to bring the
 * side-menu tree in line with the stored project list. AddJob reads the state that SetIsLogSetting
 * and SetTempPath supply, so call both before any button is clicked. The click handlers and both
 * helpers catch exceptions and write them to CLogger instead of letting them reach the UI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ProjectAttributes;
using CloudGUI;
using ReadWriteXml;
using CloudInterfaces;
using LicensingInterface;

namespace RensaTec
{
    public partial class CRUserControlHomePage : UserControl
    {
        /// <summary>
        /// AddJob reads this for its IsLogSetting flag. It stays null until SetIsLogSetting is
        /// called; until then AddJob throws before the GUI starts, and the error is only logged.
        /// </summary>
        private CLogSetting m_logSetting;
        /// <summary>
        /// Temp folder handed to CCloudGUI; null until SetTempPath is called.
        /// </summary>
        private string m_strTempPath;
        /// <summary>
        /// Side-menu tree supplied by the caller; ReloadProjectNode edits the children of its
        /// second root node (Nodes[1]).
        /// </summary>
        private TreeView m_treeViewSideMenu;
        private CProjectAttribute m_projectAttribute = null;
        /// <summary>
        /// Keeps a reference to the caller's tree rather than building one. That tree must already
        /// have at least two root nodes when a job is added, or ReloadProjectNode's Nodes[1] access
        /// throws and is only logged.
        /// </summary>
        public CRUserControlHomePage(TreeView treeView)
        {
            InitializeComponent();
            m_treeViewSideMenu = treeView;
            m_projectAttribute = CProjectAttribute.GetObject();
        }

        public void SetIsLogSetting(CLogSetting logSetting)
        {
            try
            {
                m_logSetting = logSetting;
            }
            catch (Exception exc)
            {
                // Walks the InnerException chain down to the innermost exception and logs its
                // stack trace with the accumulated message text and the current time. The same
                // pattern repeats in every catch below.
                string strException = exc.Message;
                while (exc.InnerException != null)
                {
                    strException += exc.Message;
                    exc = exc.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strException, exc.StackTrace, DateTime.Now));
            }
        }

        private void AddJob(EModules eModules)
        {
            try
            {
                string strPath = CPathHandle.GetLicensePath();
                // The list holds all five module names in this fixed order whichever button was
                // clicked; only eModules, passed to CCloudGUI below, carries the chosen service.
                List<string> lstModuleNames = new List<string>();
                lstModuleNames.Add(m_projectAttribute.GetAwsModuleName());
                lstModuleNames.Add(m_projectAttribute.GetBoxModuleName());
                lstModuleNames.Add(m_projectAttribute.GetDropboxModuleName());
                lstModuleNames.Add(m_projectAttribute.GetAzureBlobModuleName());
                lstModuleNames.Add(m_projectAttribute.GetSalesforceModuleName());
                IObveZaLicensing obveZaLicensing = new CObveZaLicensing();
                obveZaLicensing.WriteLicenseXML(lstModuleNames, m_projectAttribute.GetMessageTitle(), (int)m_projectAttribute.GetIconIndex());

                CReadWriteProjectInfo projectInfo = new CReadWriteProjectInfo();
                // The recent project id is passed in so the backup GUI selects that project.
                string recentProjectInfos = projectInfo.GetRecentProject();
                // The license path read at the top goes to CCloudGUI, not to the licensing writer,
                // which gets only the module names, message title and icon index.
                CCloudGUI cloudGUI = new CCloudGUI(strPath, m_logSetting.IsLogSetting, eModules, recentProjectInfos, m_strTempPath);
                cloudGUI.StartCloudGUI();
                // Runs after StartCloudGUI returns, so the side menu shows whatever the project
                // store holds at that point.
                ReloadProjectNode();
            }
            catch (Exception exc)
            {
                string strException = exc.Message;
                while (exc.InnerException != null)
                {
                    strException += exc.Message;
                    exc = exc.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strException, exc.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Brings the children of the tree's second root node in line with the stored projects
        /// whose DeleteStatus is empty. It reuses existing nodes by position instead of clearing
        /// and rebuilding them.
        /// </summary>
        private void ReloadProjectNode()
        {
            try
            {
                CReadWriteProjectInfo fileInfo = new CReadWriteProjectInfo();
                List<CProjectDetail> lstprojectDetails = fileInfo.ReadProjectInfo();
                // A null or empty list leaves the tree untouched, including any nodes already
                // shown.
                if (lstprojectDetails != null && lstprojectDetails.Count > 0)
                {
                    int iCountNode = 0;
                    foreach (CProjectDetail projectDetail in lstprojectDetails)
                    {
                        // Skipped projects do not advance iCountNode, so the nth shown project
                        // always maps to the nth child node.
                        if (projectDetail.DeleteStatus == "")
                        {
                            // More shown projects than existing nodes, so a new node is appended.
                            if (iCountNode >= m_treeViewSideMenu.Nodes[1].Nodes.Count)
                            {
                                TreeNode Node = new TreeNode(projectDetail.ProjectName);
                                Node.Tag = projectDetail.ProjectGuid;
                                Node.ImageIndex = 0;
                                Node.SelectedImageIndex = 5;
                                m_treeViewSideMenu.Nodes[1].Nodes.Add(Node);
                            }
                            else
                            {
                                // A reused node keeps its image indexes; only its text and tag
                                // change.
                                TreeNode Node = m_treeViewSideMenu.Nodes[1].Nodes[iCountNode];
                                Node.Text = projectDetail.ProjectName;
                                Node.Tag = projectDetail.ProjectGuid;
                            }
                            iCountNode++;
                        }
                    }
                    // Example: three existing nodes and two shown projects leave iCountNode at 2.
                    // Removing index 2 drops the count to 2 and ends the loop. The index is never
                    // incremented because each removal shifts later nodes down.
                    while (iCountNode < m_treeViewSideMenu.Nodes[1].Nodes.Count)
                    {
                        m_treeViewSideMenu.Nodes[1].Nodes[iCountNode].Remove();
                    }

                    m_treeViewSideMenu.Nodes[1].Expand();
                }
            }
            catch (Exception exc)
            {
                string strException = exc.Message;
                while (exc.InnerException != null)
                {
                    strException += exc.Message;
                    exc = exc.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strException, exc.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Each handler only maps its button to an EModules value. AddJob already catches and logs
        /// its own failures, so this catch is a second layer around it.
        /// </summary>
        private void AwsBtn_Click(object sender, EventArgs e)
        {
            try
            {
                AddJob(EModules.AWS);
            }
            catch (Exception exc)
            {
                string strException = exc.Message;
                while (exc.InnerException != null)
                {
                    strException += exc.Message;
                    exc = exc.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strException, exc.StackTrace, DateTime.Now));
            }
        }

        private void DropboxBtn_Click(object sender, EventArgs e)
        {
            try
            {
                AddJob(EModules.Dropbox);
            }
            catch (Exception exc)
            {
                string strException = exc.Message;
                while (exc.InnerException != null)
                {
                    strException += exc.Message;
                    exc = exc.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strException, exc.StackTrace, DateTime.Now));
            }
        }

        private void BoxBtn_Click(object sender, EventArgs e)
        {
            try
            {
                AddJob(EModules.Box);
            }
            catch (Exception exc)
            {
                string strException = exc.Message;
                while (exc.InnerException != null)
                {
                    strException += exc.Message;
                    exc = exc.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strException, exc.StackTrace, DateTime.Now));
            }
        }

        private void AzureblobStorageBtn_Click(object sender, EventArgs e)
        {
            try
            {
                // The Azure Blob Storage button passes EModules.Azure.
                AddJob(EModules.Azure);
            }
            catch (Exception exc)
            {
                string strException = exc.Message;
                while (exc.InnerException != null)
                {
                    strException += exc.Message;
                    exc = exc.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strException, exc.StackTrace, DateTime.Now));
            }
        }

        private void SalesforceBtn_Click(object sender, EventArgs e)
        {
            try
            {
                AddJob(EModules.Salesforce);
            }
            catch (Exception exc)
            {
                string strException = exc.Message;
                while (exc.InnerException != null)
                {
                    strException += exc.Message;
                    exc = exc.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strException, exc.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Takes effect at the next AddJob call, since the path is read only when CCloudGUI is
        /// constructed.
        /// </summary>
        public void SetTempPath(string strTempPath)
        {
            m_strTempPath = strTempPath;
        }
    }
}
