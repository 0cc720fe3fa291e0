/*
 * Runs the main window for managing backup projects. The constructor reads an icon index from the
 * project attribute and uses it to pick one of two image sets and one pair of home and restore
 * pages. It then fills the side tree with stored projects. Selecting a tree node puts one user
 * control into the main content panel. Menu, tool strip and context menu clicks go to shared
 * helpers that create projects, start the cloud job GUI, remove projects or run licensing steps;
 * after each change ReloadProjectNode runs again so the tree matches the stored projects. Every
 * event handler catches its exceptions and writes them to the error log instead of letting them
 * reach the user.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using ReadWriteXml;
using CloudInterfaces;
using ProjectAttributes;
using System.Diagnostics;
using CloudGUI;
using LicensingInterface;
using TrackUnExpectedCondition;
using Microsoft.Win32.TaskScheduler;

namespace RensaTec
{
    public partial class CMainPage : Form
    {
        /// <summary>
        /// Only one page of each pair is built, chosen by nIndex. Index 0 builds the unprefixed
        /// home and restore pages, index 1 builds the R-prefixed ones, and the other pair stays
        /// null.
        /// </summary>
        private CUserControlHomePage m_homePage;
        private CRUserControlHomePage m_RhomePage;
        private CUserControlRestorePage m_restorePage;
        private CRUserControlRestorePage m_RrestorePage;
        /// <summary>
        /// Created once in the constructor and shown modally again on every CreateProject call, so
        /// the same dialog object is reused across project additions.
        /// </summary>
        private CFormAddBackupProject m_AddBackupProject;
        private CUserControlProjectJobList m_ProjectJobList;
        private IObveZaLicensing m_Licensing;
        private CLogSetting m_logSetting;
        private string m_strTempPath;
        /// <summary>
        /// The node last right-clicked in the side tree. The context menu handlers act on this
        /// node, not on the tree's selected node.
        /// </summary>
        private TreeNode m_currentNode;
        /// <summary>
        /// The project node currently drawn in bold. AfterSelect resets its font to regular before
        /// it handles any other selection.
        /// </summary>
        private TreeNode m_CurrentSelectedNode;
        private CProjectAttribute m_projectAttribute;
        private CAddTempPath m_AddtempPath;
        string m_TempPath;
        /// <summary>
        /// The node from the most recent AfterSelect. The focus handlers switch its selected icon
        /// between the white and the normal variant.
        /// </summary>
        TreeNode lastSelectedNode;
        /// <summary>
        /// Icon index read once in the constructor. 0 selects the K-prefixed and unprefixed image
        /// lists and pages, 1 selects the R-prefixed ones, and any other value matches neither
        /// branch.
        /// </summary>
        int nIndex;

        /// <summary>
        /// Set once closing is confirmed or a restart is requested. This lets CMainPage_FormClosing
        /// skip its Yes/No prompt on the closing pass that follows.
        /// </summary>
        bool b_isClosed;

        private int nLastSelctedNodeIndex = -1;
        public CMainPage()
        {
           
            // Must run first, because every later step reads controls and image lists that the
            // designer code creates.
            InitializeComponent();
            m_logSetting = new CLogSetting();

            m_projectAttribute = CProjectAttribute.GetObject();
            this.Text = m_projectAttribute.GetProjectTitle();
            labelSizeMenu.Text = m_projectAttribute.GetProjectTitle();
            aboutToolStripMenuItem.Text = "About " + m_projectAttribute.GetProjectTitle();
            m_AddtempPath = new CAddTempPath();
            
            
            // The temp path starts as the executable's folder and is changed only through the Temp
            // Path dialog.
            m_strTempPath = Path.GetDirectoryName(Application.ExecutablePath);
            // The company icon at the configured index is scaled to 48x48 and converted to an icon
            // handle, which becomes the window icon.
            Bitmap bitmap = new Bitmap(imageListCompanyIcon.Images[(int)m_projectAttribute.GetIconIndex()], new Size(48, 48));
            IntPtr intPtr = bitmap.GetHicon();
            Icon = Icon.FromHandle(intPtr);
           
            // The same company icon, scaled to 16x16, replaces slot 2 of imageList. The Home node
            // uses slot 2 for both its normal and its selected image.
            imageList.Images[2] = new Bitmap(imageListCompanyIcon.Images[(int)m_projectAttribute.GetIconIndex()], new Size(16, 16));
            treeViewSideMenu.Nodes[0].ImageIndex = 2;
            treeViewSideMenu.Nodes[0].SelectedImageIndex = 2;

            nIndex = (int)m_projectAttribute.GetIconIndex();
            // Both tree image lists use the same slot layout, which the rest of the class relies
            // on: 0 project, 1 backup, 4 restore, and 5 to 7 their white selected forms.
            if (nIndex == 0)
            {
                treeViewSideMenu.ImageList = imageList;
                m_homePage = new CUserControlHomePage(treeViewSideMenu);
                m_homePage.SetIsLogSetting(m_logSetting);
                m_homePage.SetTempPath(m_strTempPath);
                m_restorePage = new CUserControlRestorePage();
                
            }
            else if (nIndex == 1)
            {
                treeViewSideMenu.ImageList = RfTreeNodeImageList;
                m_RhomePage = new CRUserControlHomePage(treeViewSideMenu);
                m_RhomePage.SetIsLogSetting(m_logSetting);
                m_RhomePage.SetTempPath(m_strTempPath);
                m_RrestorePage = new CRUserControlRestorePage();
               
            }
            
            // These three calls replace the designer's item images with the set that matches
            // nIndex. Each call logs and stops at the first assignment that fails, leaving the
            // remaining images as designed.
            ChangeToolStripImage();
            ChangeMenuImagesList();
            ChangeContextMenuStrip();
            
            m_AddBackupProject = new CFormAddBackupProject();
            m_Licensing = new CObveZaLicensing();
            m_ProjectJobList = new CUserControlProjectJobList(treeViewSideMenu);
            // Logging starts switched on. This matches the tick image that ChangeMenuImagesList
            // gives the Log Settings item.
            m_logSetting.IsLogSetting = true;
            // Fills the Backup Projects node from stored projects before the first page is shown.
            ReloadProjectNode();
            if (nIndex == 0)
            {
                ShowUserControl(m_homePage);
            }
            else if (nIndex == 1)
            {
                ShowUserControl(m_RhomePage); 
            }
            

            this.WindowState = FormWindowState.Maximized;
            // The status bar shows the edition text. GetSoftwareVersion returns an empty string if
            // the license could not be read.
            labelLicenseStatus.Text = GetSoftwareVersion();
           
        }

        /// <summary>
        /// Picks the context menu image list for nIndex and copies three images by position: 0 add
        /// project, 1 add job, 2 remove project. If nIndex is neither 0 nor 1, the new empty list
        /// is kept, Images[0] throws, and the error is logged while the menu images stay as
        /// designed.
        /// </summary>
        private void ChangeContextMenuStrip()
        {
            try
            {
                ImageList ContextMenustripImagelist = new ImageList();
                if (nIndex == 0)
                {
                    ContextMenustripImagelist = KContextMenuStripImagelist;
                }
                else if (nIndex == 1)
                {
                    ContextMenustripImagelist = RContextMenustripImagelist;
                }
                addProjectToolStripMenuItem1.Image = ContextMenustripImagelist.Images[0];   //add project
                addJobToolStripMenuItem1.Image = ContextMenustripImagelist.Images[1];      //add job
                removeProjectToolStripMenuItem.Image = ContextMenustripImagelist.Images[2];    //remove project
              
            }
            catch (Exception ex)
            {
                // This pattern repeats in every handler below. The exception is swallowed, and a
                // single line with the message text built by the loop, the stack trace of the
                // exception the loop ends on and the current time goes to the error log.
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Tool strip buttons are addressed by position. The designer's AddRange order (add
        /// project, remove project, add job, help, activate, generate) must therefore match image
        /// slots 0 to 5 in both tool strip lists.
        /// </summary>
        private void ChangeToolStripImage() //Change tool Strip Image
        {
            try
            {
                ImageList ToolStripImagelist = new ImageList();
                if(nIndex == 0)
                {
                    ToolStripImagelist = KToolStripImageList; 
                }
                else if(nIndex ==1)
                {
                    ToolStripImagelist = RtoolStripImageList;
                }

                toolStrip.Items[0].Image = ToolStripImagelist.Images[0];   //Add Project Tool Image
                toolStrip.Items[1].Image = ToolStripImagelist.Images[1];   //Remove project toolSrip Image
                toolStrip.Items[2].Image = ToolStripImagelist.Images[2];   //Add Job tool image
                toolStrip.Items[3].Image = ToolStripImagelist.Images[3];   //Help Strip Image
                toolStrip.Items[4].Image = ToolStripImagelist.Images[4];   //Activate License Strip Image
                toolStrip.Items[5].Image = ToolStripImagelist.Images[5];   //Generate LicenseTool Strip Image
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// The menu lists hold eleven images, and their slot order must match between the K and R
        /// lists. Slot 3, the tick, goes to both Status Bar and Log Settings because both features
        /// start switched on; their toggle handlers later clear the tick or restore it.
        /// </summary>
        private void ChangeMenuImagesList()
        {
            try
            {
                ImageList KMenuStripimageList = new ImageList();
                if(nIndex == 0)
                {
                    KMenuStripimageList = KMenuStripImageList;
                }
                else if(nIndex == 1)
                {
                    KMenuStripimageList = RMenuStripimageList;
                }
                addProjectToolStripMenuItem.Image = KMenuStripimageList.Images[0];   //Add Project Menu Image
                addJobToolStripMenuItem.Image = KMenuStripimageList.Images[1];      //Add Job Menu Image
                exitToolStripMenuItem.Image = KMenuStripimageList.Images[2];     //Exit Menu Image
                statusBarToolStripMenuItem.Image = KMenuStripimageList.Images[3];    //Status Bar Menu Image
                reportsToolStripMenuItem.Image = KMenuStripimageList.Images[4];    //Reports Menu Image
                helpToolStripMenuItem.Image = KMenuStripimageList.Images[5];   //Help Menu Image
                logSettingsToolStripMenuItem.Image = KMenuStripimageList.Images[3];
                generateLicenseCodeToolStripMenuItem.Image = KMenuStripimageList.Images[6];
                activateLicenseToolStripMenuItem.Image = KMenuStripimageList.Images[7];
                viewLicenseToolStripMenuItem.Image = KMenuStripimageList.Images[8];
                visitSoftwareHomepageToolStripMenuItem.Image = KMenuStripimageList.Images[9];
                aboutToolStripMenuItem.Image = KMenuStripimageList.Images[10];

            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }

        }

        /// <summary>
        /// File &gt; Add Project, the Add Project tool button and the Backup Projects context item
        /// all end up in CreateProject.
        /// </summary>
        private void addProjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                CreateProject();
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// File &gt; Add Job and the Add Job tool button both run CreateJob, which targets the most
        /// recent project rather than the tree selection.
        /// </summary>
        private void addJobToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                CreateJob();
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }
            
        }

        private void helpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The help link is opened through Process.Start. If the process cannot be started,
                // the failure is only logged.
                Process.Start(m_projectAttribute.GetHelpLink());
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }
        }
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The About dialog is shown modally with the same edition text as the status bar.
                // Each call to GetSoftwareVersion writes, reads and deletes the license file
                // again.
                CFormAbout cFormAbout = new CFormAbout();
                cFormAbout.SetSoftwareVersion(GetSoftwareVersion());
                cFormAbout.ShowDialog();

            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }
        }

        private void AddProjectTool_Click(object sender, EventArgs e)
        {
            try
            {
                CreateProject();
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }
        }

        private void RemoveProjectTool_Click(object sender, EventArgs e)
        {
            try
            {
                // Only project nodes have a parent. A null selection or any of the three root
                // nodes is ignored without a prompt.
                TreeNode parentNode = treeViewSideMenu.SelectedNode;
                if (parentNode == null || parentNode.Parent == null)
                {
                    return;
                }
                RemoveProject(parentNode);

            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Returns true only when every job's DeleteStatus is exactly "Deleted". An empty list
        /// returns true, and any exception returns false so the removal is refused. Example:
        /// statuses "Deleted" then "" return false at the second job.
        /// </summary>
        private bool CanProjectDelete(List<CJobDetail> Jobs)
        {
            try
            {
                foreach (CJobDetail job in Jobs)
                {
                    if (job.DeleteStatus != "Deleted")
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
                return false;
            }

        }


        private void AddJobTool_Click(object sender, EventArgs e)
        {
            try
            {
                CreateJob();
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }
        }

        private void HelpTool_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(m_projectAttribute.GetHelpLink());
            }

            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }
        }

        private void ActivateLicenseTool_Click(object sender, EventArgs e)
        {
            try
            {
                // The tool strip is disabled while the license step runs. ActivateLicense catches
                // its own errors, so the line that enables the strip again is still reached when
                // the step fails.
                toolStrip.Enabled = false;
                ActivateLicense();
                toolStrip.Enabled = true;
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }
        }

        private void GenerateLicenseTool_Click(object sender, EventArgs e)
        {
            try
            {
                // Same guard as the activate handler. GenerateLicense also catches internally, so
                // the strip is always enabled again afterwards.
                toolStrip.Enabled = false;
                GenerateLicense();
                toolStrip.Enabled = true;
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Routes the selection by node name. The Home and Backup Projects roots both show the home
        /// page for nIndex, and Restore shows the restore page. A child of Backup Projects becomes
        /// the bold current project, its jobs are loaded by the GUID stored in Tag, and the job
        /// list is shown. Each branch first sets the previous project node's font back to regular.
        /// </summary>
        private void treeViewSideMenu_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                // Stored before any branching so the focus handlers can switch this node's icon
                // later.
                lastSelectedNode = e.Node;
                if (e.Node.Name == "NodeHome") // if user click on Home, Show Home page
                {
                    if (m_CurrentSelectedNode != null)
                    {
                        m_CurrentSelectedNode.NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
                    }
                    if (nIndex == 0)
                    {
                        ShowUserControl(m_homePage);
                    }
                
                    else if(nIndex == 1)
                    {
                        ShowUserControl(m_RhomePage);
                    }
                }
                else if (e.Node.Name == "NodeBackupProjects") // if user click on Backup Projects, Show Home page
                {
                    if (m_CurrentSelectedNode != null)
                    {
                        m_CurrentSelectedNode.NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
                    }
                    if(nIndex == 0)
                    {
                        ShowUserControl(m_homePage);
                    }
                 
                    else if(nIndex ==1)
                    {
                        ShowUserControl(m_RhomePage);
                    }
                }
                else if (e.Node.Name == "NodeRestore") // if user click on Restore, Show Restore page
                {
                    if (m_CurrentSelectedNode != null)
                    {
                        m_CurrentSelectedNode.NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
                    }
                    if (nIndex == 0)
                    {
                        ShowUserControl(m_restorePage);
                    }
                 
                    else if(nIndex == 1)
                    {
                        ShowUserControl(m_RrestorePage);
                    }
                }

                else if (e.Node.Parent.Name == "NodeBackupProjects")
                {
                    if (m_CurrentSelectedNode != null)
                    {
                        m_CurrentSelectedNode.NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
                    }
                    // Bold marks the open project. m_CurrentSelectedNode records the node so the
                    // next selection can undo the bold font.
                    e.Node.NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
                    e.Node.Text = e.Node.Text + " ";
                    m_CurrentSelectedNode = e.Node;
                    // Tag holds the project GUID that ReloadProjectNode assigned when it created
                    // or reused this node.
                    LoadJobsDetails(e.Node.Tag.ToString(), e.Node.Text);
                    ShowUserControl(m_ProjectJobList);
                }
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// HideSelection is off, so the selected node stays highlighted after focus leaves the
        /// tree. Its selected icon is therefore switched back to the normal variant: 1 for Backup
        /// Projects, 4 for Restore and 0 for a project. Home keeps slot 2 in either state.
        /// </summary>
        private void treeViewSideMenu_LostFocus(object sender, EventArgs e)
        {
            try
            {
                if (lastSelectedNode == null)
                {
                    return;
                }
                if (lastSelectedNode.Name == "NodeHome")
                {
                }
                else if (lastSelectedNode.Name == "NodeBackupProjects")
                {
                    lastSelectedNode.SelectedImageIndex = 1;
                }
                else if (lastSelectedNode.Name == "NodeRestore")
                {
                    lastSelectedNode.SelectedImageIndex = 4;
                }
                else if (lastSelectedNode.Parent.Name == "NodeBackupProjects")
                {
                    lastSelectedNode.SelectedImageIndex = 0;
                }
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Reverses LostFocus by restoring the white selected icons: 6 for Backup Projects, 7 for
        /// Restore and 5 for a project. These are the same values the designer and
        /// ReloadProjectNode set.
        /// </summary>
        private void treeViewSideMenu_GotFocus(object sender, EventArgs e)
        {
            try
            {
                if (lastSelectedNode == null)
                {
                    return;
                }
                if (lastSelectedNode.Name == "NodeHome")
                {
                }
                else if (lastSelectedNode.Name == "NodeBackupProjects")
                {
                    lastSelectedNode.SelectedImageIndex = 6;
                }
                else if (lastSelectedNode.Name == "NodeRestore")
                {
                    lastSelectedNode.SelectedImageIndex = 7;
                }
                else if (lastSelectedNode.Parent.Name == "NodeBackupProjects")
                {
                    lastSelectedNode.SelectedImageIndex = 5;
                }
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }
        }

        private void CreateProject()
        {
            try
            {
                // The tree is rebuilt only when the dialog returns OK. Cancel leaves the tree
                // untouched.
                if (m_AddBackupProject.ShowDialog() == DialogResult.OK)
                {
                    ReloadProjectNode();
                }
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }

        }

        /// <summary>
        /// Keeps the project children of Nodes[1] in step with the stored projects by position,
        /// without clearing them. Existing nodes are renamed and retagged in order, missing nodes
        /// are appended, and extra nodes are trimmed from the end. Projects whose DeleteStatus is
        /// not an empty string are skipped and do not take up a position. If the read returns null
        /// or an empty list, the tree is left as it is.
        /// </summary>
        private void ReloadProjectNode()
        {
            try
            {
                CReadWriteProjectInfo cReadWriteProjectInfo = new CReadWriteProjectInfo();
                List<CProjectDetail> lstProjectName = cReadWriteProjectInfo.ReadProjectInfo();
                if (lstProjectName != null && lstProjectName.Count > 0)
                {
                    // A local counter, separate from the nIndex field. It advances only for
                    // projects that are shown.
                    int nIndex = 0;
                    foreach (CProjectDetail projectDetail in lstProjectName)
                    {
                        if (projectDetail.DeleteStatus == "")   // Here We are not showing whose project id is deleted in treeview
                        {
                            if (nIndex >= treeViewSideMenu.Nodes[1].Nodes.Count)    //this is showing if main node doesn't contains any child node
                            {
                                // A new node gets the project icon in slot 0 and the white
                                // selected icon in slot 5. GotFocus and LostFocus switch between
                                // these two slots later.
                                TreeNode newNode = new TreeNode(projectDetail.ProjectName);
                                newNode.Tag = projectDetail.ProjectGuid;
                                newNode.ImageIndex = 0;     //project image icon index
                                newNode.SelectedImageIndex = 5;     //project selected image icon index
                                treeViewSideMenu.Nodes[1].Nodes.Add(newNode);   //treeView Node to add new project child node
                            }
                            else    //this is showing if main node contains minimum one child Node
                            {
                                // Reusing the node keeps its icons and its place in the tree; only
                                // Name, Text and Tag change.
                                TreeNode node = treeViewSideMenu.Nodes[1].Nodes[nIndex];
                                node.Name = projectDetail.ProjectName;
                                node.Text = projectDetail.ProjectName;
                                node.Tag = projectDetail.ProjectGuid;
                            }
                            nIndex++;
                        }
                    }
                    // Remove shifts the later nodes down, so the same index is removed repeatedly
                    // until the count falls to nIndex. Example: with five nodes and three shown
                    // projects, index 3 is removed twice, leaving three nodes.
                    while (nIndex < treeViewSideMenu.Nodes[1].Nodes.Count)
                    {
                        treeViewSideMenu.Nodes[1].Nodes[nIndex].Remove();   
                    }
                    treeViewSideMenu.Nodes[1].Expand(); //expand mainNode
                }
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }
        }

        //Writing the software title and which module licensed in XML file
        private void writeInFile()
        {
            // Module names are listed in the order AWS, Box, Dropbox, Azure Blob, Salesforce, the
            // same order GenerateLicense sends. This method has no try block, so its failures
            // reach the calling method's catch.
            List<string> licensedModule = new List<string>();
            licensedModule.Add(m_projectAttribute.GetAwsModuleName());
            licensedModule.Add(m_projectAttribute.GetBoxModuleName());
            licensedModule.Add(m_projectAttribute.GetDropboxModuleName());
            licensedModule.Add(m_projectAttribute.GetAzureBlobModuleName());
            licensedModule.Add(m_projectAttribute.GetSalesforceModuleName());
            m_Licensing.WriteLicenseXML(licensedModule, m_projectAttribute.GetMessageTitle(), (int)m_projectAttribute.GetIconIndex());

        }
        //Load Project Jobs details
        private void LoadJobsDetails(string strProjectGuid, string strProjectName)
        {
            try
            {
                // The one job list control is reused for every project. This call points it at the
                // chosen project, together with the current log setting and temp path.
                m_ProjectJobList.SetProjectId(strProjectGuid, strProjectName, m_logSetting,m_strTempPath);
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }
        }

        //Note:: Crteate new job and reload jobs in treeviewer and set to project guid
        public void CreateJob()
        {
            try
            {
                // The license path is read first and writeInFile runs next, before the cloud GUI
                // is built with that path.
                string strFilePath = CPathHandle.GetLicensePath();
                writeInFile();
                CCloudGUI roboCloudBackupGUI;
                CReadWriteProjectInfo cReadWriteProjectInfo = new CReadWriteProjectInfo();
                // The job goes to the project that GetRecentProject returns, not to the tree
                // selection, and the module passed is always AWS.
                string strProjectId = cReadWriteProjectInfo.GetRecentProject();
                roboCloudBackupGUI = new CCloudGUI(strFilePath, m_logSetting.IsLogSetting, EModules.AWS, strProjectId,m_strTempPath);
                roboCloudBackupGUI.StartCloudGUI();

                // Reloading after StartCloudGUI returns picks up any change it made to the stored
                // projects.
                ReloadProjectNode();
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// The content panel holds one page at a time. Clear detaches the old page without
        /// disposing it, so the page fields can be shown again later. A null page throws when Dock
        /// is set, before Clear runs, and the panel keeps its current page.
        /// </summary>
        private void ShowUserControl(UserControl userControl)
        {
            try
            {
                userControl.Dock = DockStyle.Fill;
                m_panelMainContent.Controls.Clear();
                m_panelMainContent.Controls.Add(userControl);
                userControl.Show();
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }
        }

        private void linkLabelVisitSoftwareHomePage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Process.Start(m_projectAttribute.GetHomePageLink());
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }
        }

        private void CMainPage_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // This handler runs on every close path, including the Exit item and
                // Application.Restart. When the flag is already set, closing continues with no
                // prompt.
                if (b_isClosed)
                {
                    return;
                }
                // Answering No cancels the close. Answering Yes sets the flag before Close is
                // called, so the nested closing pass returns at the check above.
                if (MessageBox.Show("Do you want to exit?", m_projectAttribute.GetMessageTitle(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    e.Cancel = true;
                    return;
                }
                this.b_isClosed = true;
                Close();

            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Goes through Close so the FormClosing confirmation still applies.
                Close();
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }
        }

        private void statusBarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // A tick image stands in for a check mark: it is shown while the status panel is
                // visible and cleared while it is hidden. imageList slot 3 is used here whichever
                // image set nIndex chose.
                if (panelTool.Visible)
                {
                    panelTool.Hide();
                    statusBarToolStripMenuItem.Image = null;
                }
                else
                {
                    panelTool.Show();
                    statusBarToolStripMenuItem.Image = imageList.Images[3];
                }
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }
        }

        private void visitSoftwareHomepagesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(m_projectAttribute.GetHomePageLink());
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }

        }

        private void reportsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // A new report form is created each time, and showSessionDetails is called on it.
                CFormJobSessionReport cFormJobSessionReport = new CFormJobSessionReport();
                cFormJobSessionReport.showSessionDetails();
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }
        }

        private void logSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Flips the flag that CreateJob, the Add Job context item and LoadJobsDetails read
                // when they pass the log setting on. The tick image follows the flag.
                if (m_logSetting.IsLogSetting)
                {
                    logSettingsToolStripMenuItem.Image = null;
                    m_logSetting.IsLogSetting = false;
                }
                else
                {
                    logSettingsToolStripMenuItem.Image = imageList.Images[3];
                    m_logSetting.IsLogSetting = true;
                }

            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }
        }

        private void viewLicenseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Shows the license details through the licensing object under the message title.
                m_Licensing.ShowLicense(m_projectAttribute.GetMessageTitle());
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }
        }

        private void generateLicenseCodeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                toolStrip.Enabled = false;
                GenerateLicense();
                toolStrip.Enabled = true;
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }
        }

        private void activateLicenseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                toolStrip.Enabled = false;
                ActivateLicense();
                toolStrip.Enabled = true;
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }
        }

        private void ActivateLicense()
        {
            try
            {
                // strMessage is filled by the call but not read afterwards. Whatever the outcome,
                // the flag is set so FormClosing does not ask for confirmation, and the
                // application restarts so the constructor reads the license again.
                string strMessage = "";
                m_Licensing.ActivateLicense(m_projectAttribute.GetMessageTitle(), (int)m_projectAttribute.GetIconIndex(), ref strMessage);
                b_isClosed = true;
                Application.Restart();
               
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }
        }
        private void GenerateLicense()
        {
            try
            {
                // The five module names, the title, the request file name and the icon index are
                // sent to the licensing object to create the request file.
                List<string> licensedModule = new List<string>();
                licensedModule.Add(m_projectAttribute.GetAwsModuleName());
                licensedModule.Add(m_projectAttribute.GetBoxModuleName());
                licensedModule.Add(m_projectAttribute.GetDropboxModuleName());
                licensedModule.Add(m_projectAttribute.GetAzureBlobModuleName());
                licensedModule.Add(m_projectAttribute.GetSalesforceModuleName());
                string strMessage = "";
                bool respond = m_Licensing.CreateLicenseActivationRequestFile(licensedModule, m_projectAttribute.GetMessageTitle(), m_projectAttribute.GetRequestFileName(), (int)m_projectAttribute.GetIconIndex(), ref strMessage);

                // A message box appears only when the call returns false and strMessage is
                // anything other than "Failed". A "Failed" result and every true result produce no
                // message.
                if (!respond && strMessage != "Failed")
                {
                   MessageBox.Show("Error while Generating License Request file\nError:" + strMessage, m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OKCancel, MessageBoxIcon.Information);                 
                }
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }
        }

        private void addJobToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            try
            {
                // Unlike CreateJob, this handler targets the project in m_currentNode, the node
                // that was right-clicked in NodeMouseClick. That node's Tag holds the project
                // GUID.
                string strFilePath = CPathHandle.GetLicensePath();
                 writeInFile();
                CCloudGUI roboCloudBackupGUI = new CCloudGUI(strFilePath, m_logSetting.IsLogSetting, EModules.AWS, m_currentNode.Tag.ToString(),m_strTempPath);
                roboCloudBackupGUI.StartCloudGUI();
                ReloadProjectNode();
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }
        }

        private void removeProjectToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            try
            {
                // Acts on the right-clicked node saved by NodeMouseClick, not on the tree
                // selection.
                RemoveProject(m_currentNode);
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Asks for confirmation first. Removal is then refused while any job of the project is not
        /// marked deleted; a null job list skips this check. After removal the tree is rebuilt and
        /// Home is selected, which raises AfterSelect and shows the home page.
        /// </summary>
        private void RemoveProject(TreeNode projectNode)
        {
            try
            {      
                if (MessageBox.Show("Do you want to remove project?", m_projectAttribute.GetMessageTitle(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }
                CReadWriteProjectJobs cReadWriteProjectJobs = new CReadWriteProjectJobs();
                CReadWriteProjectInfo cReadWriteProjectInfo = new CReadWriteProjectInfo();
                List<CJobDetail> lstJobDetail = cReadWriteProjectJobs.ReadProjectJob(projectNode.Tag.ToString());
                if (lstJobDetail != null)
                {
                    if (CanProjectDelete(lstJobDetail) == false)
                    {
                        MessageBox.Show("Please remove all jobs first", m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
                cReadWriteProjectInfo.RemoveProject(projectNode.Tag.ToString());
                ReloadProjectNode();
                this.treeViewSideMenu.SelectedNode = treeViewSideMenu.Nodes[0];
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }
        }

        private void treeViewSideMenu_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            try
            {
                // Responds to right-clicks only. The Backup Projects root opens the add-project
                // menu and a project child opens the project menu, with the node saved first for
                // the menu handlers. Other nodes and other mouse buttons do nothing.
                if (e.Button == MouseButtons.Right)
                {
                    if (e.Node.Name == "NodeBackupProjects") // Backup Projects Node
                    {
                        m_currentNode = e.Node;
                        contextMenuStripBackupProjects.Show(Cursor.Position);
                    }
                    else if (e.Node.Parent != null && e.Node.Parent.Name == "NodeBackupProjects")    // Project Id node
                    {
                        m_currentNode = e.Node;
                        contextMenuStripProject.Show(Cursor.Position);
                    }

                }
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }
        }

        private void addProjectToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            try
            {
                CreateProject();

            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Writes the license XML, reads the module details back from the license path, then
        /// deletes that file before choosing the text. Only the first module entry is checked.
        /// Professional gives "Professional Edition.", Trial adds the remaining days, and any other
        /// value gives the expired text.
        /// </summary>
        private string GetSoftwareVersion()
        {
            try
            {
                string versionMsg = "";

                writeInFile();
                #region    Operation With Activated License

                ReadWriteLicenseInfo cReadWriteLicenseInfo = new ReadWriteLicenseInfo();
                string accessKey = "";
                List<ModuleWiseLicenseDetails> moduleLevelList = cReadWriteLicenseInfo.ReadLicenseInfoFromXMLFile(CPathHandle.GetLicensePath(), ref accessKey);
                System.IO.File.Delete(CPathHandle.GetLicensePath());
                if (moduleLevelList[0].m_iSoftwareVersion == (int)ESoftwareVersion.Professional)
                {
                    versionMsg = "Professional Edition.";
                }
                else if (moduleLevelList[0].m_iSoftwareVersion == (int)ESoftwareVersion.Trial)
                {
                    // Example: a Trial entry with 12 days remaining reads "You are using Trial
                    // version of the software (12 days remaining)". A null or empty list throws
                    // before this point, and the method returns an empty string.
                    versionMsg = "You are using Trial version of the software (" +
                        moduleLevelList[0].m_iExpiryDaysRemaining +
                        " days remaining)";
                }
                else
                {
                    versionMsg = "Demo Version Expired.";
                }

                #endregion


                return versionMsg;
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
                return "";
            }
        }

        private void tempPathToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // An empty path in the dialog is first filled with the current path. Only OK
                // copies the chosen path back.
                if (m_AddtempPath.GetTempPath() == "")
                {
                    m_AddtempPath.SetTempPath(m_strTempPath);
                }
                if (m_AddtempPath.ShowDialog() == DialogResult.OK)
                {
                    // Later job list loads and job creation use this new value. The home pages
                    // keep the path string they were given in the constructor.
                    m_strTempPath = m_AddtempPath.GetTempPath();

                }
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    strErrorMessage += ex.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }
        }
    }
}
