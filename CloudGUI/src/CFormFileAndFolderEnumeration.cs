/*
 * Shows the chosen root folders as a checkbox tree and turns the user's checks into the list of
 * cloud objects to back up. SetObjects must be called before any folder is expanded, because
 * expansion lists children through the stored connection and enumerator. LoadNodes builds the
 * roots, BeforeExpand fills a folder the first time it opens, and GetAllNodesObjects walks the
 * tree through AddSelected. A folder's check passes to its children when they are loaded and when
 * the user clicks the folder.
 */
using CloudInterfaces;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CloudGUI
{
    /// <summary>
    /// Tree of the chosen root items. Expanding a folder lists its subfolders and files; a checked
    /// folder whose subfolders are all checked is backed up with its full hierarchy, otherwise
    /// only its own files.
    /// </summary>
    public partial class CFormFileAndFolderEnumeration : UserControl
    {
        /// <summary>
        /// Both fields are set by SetObjects and read only when a folder is expanded.
        /// </summary>
        ICloudConnection m_cloudConnection;
        ICloudObjectEnumarator m_cloudObjectEnumarator;

        public CFormFileAndFolderEnumeration()
        {
            InitializeComponent();
        }

        public void SetObjects(ICloudConnection cloudConnection, ICloudObjectEnumarator cloudObjectEnumarator)
        {
            m_cloudConnection = cloudConnection;
            m_cloudObjectEnumarator = cloudObjectEnumarator;
        }

        /// <summary>
        /// Replaces the whole tree with one checked folder node per root object. On failure,
        /// rstrErr holds the messages of the exception and all its inner exceptions run together
        /// with no separator, and the result is false.
        /// </summary>
        public bool LoadNodes(List<ICloudObject> listCloudObject, string strService, ref string rstrErr)
        {
            try
            {
                m_labelHeading.Text = "Select the folders of " + strService + " to back up";
                m_treeView.Nodes.Clear();
                foreach (ICloudObject cloudObject in listCloudObject)
                    m_treeView.Nodes.Add(NewFolderNode(cloudObject, true));
                return true;
            }
            catch (Exception ex)
            {
                rstrErr = ex.Message;
                while (ex.InnerException != null) { ex = ex.InnerException; rstrErr += ex.Message; }
                // By this point ex has been advanced to the innermost exception, so that
                // exception's stack trace is the one logged.
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", rstrErr, ex.StackTrace, DateTime.Now));
                return false;
            }
        }

        /// <summary>
        /// A folder node carries one empty child until it is expanded.
        /// </summary>
        TreeNode NewFolderNode(ICloudObject cloudObject, bool bChecked)
        {
            // The Name "Folder" is what AddSelected and AllFoldersChecked test. Tag holds the
            // cloud object that is read back on expand and on selection.
            TreeNode node = new TreeNode(cloudObject.GetName()) { Tag = cloudObject, Name = "Folder", Checked = bChecked };
            // The placeholder has no Tag, which is how BeforeExpand tells a folder that has not
            // been listed from one that has. Its Name is not "File" and it shares the folder's
            // check, so an unopened checked folder counts as fully checked.
            node.Nodes.Add(new TreeNode("") { Checked = bChecked });
            return node;
        }

        private void m_treeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            try
            {
                // A folder is listed only while it holds just its tagless placeholder. A listed
                // folder with one real child has a Tag there, and an empty listed folder has no
                // child, so neither is listed again.
                if (e.Node.Nodes.Count != 1 || e.Node.Nodes[0].Tag != null)
                    return;
                ICloudObject cloudObject = (ICloudObject)e.Node.Tag;
                List<ICloudObject> listFolders = new List<ICloudObject>(), listFiles = new List<ICloudObject>();
                // ListChildren fills both lists through the two progress forms. If it fails, the
                // expansion is cancelled and the placeholder stays, so the next expand tries
                // again.
                if (!CFormEnumrateDestination.ListChildren(new CFormSubFolderInProgress(m_cloudConnection, m_cloudObjectEnumarator, listFolders, cloudObject),
                    new CFormFilesInProgress(m_cloudConnection, m_cloudObjectEnumarator, listFiles, cloudObject)))
                {
                    e.Cancel = true;
                    return;
                }
                e.Node.Nodes.Clear();
                foreach (ICloudObject folder in listFolders)
                    e.Node.Nodes.Add(NewFolderNode(folder, e.Node.Checked));
                foreach (ICloudObject file in listFiles)
                    e.Node.Nodes.Add(new TreeNode(file.GetName()) { Tag = file, Name = "File", Checked = e.Node.Checked });
            }
            catch (Exception ex)
            {
                string strErrMsg = ex.Message; while (ex.InnerException != null) { ex = ex.InnerException; strErrMsg += ex.Message; } CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrMsg, ex.StackTrace, DateTime.Now));
            }
        }

        private void m_treeView_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Only a user's click spreads to the children; the children set here report Unknown.
            if (e.Action != TreeViewAction.Unknown)
                SetChildren(e.Node.Nodes, e.Node.Checked);
        }

        /// <summary>
        /// Recurses through every descendant, placeholders and files included. Each assignment
        /// raises AfterCheck with Action Unknown, which the handler ignores, so this recursion is
        /// the only thing that spreads the check.
        /// </summary>
        void SetChildren(TreeNodeCollection nodes, bool bChecked)
        {
            foreach (TreeNode node in nodes)
            {
                node.Checked = bChecked;
                SetChildren(node.Nodes, bChecked);
            }
        }

        /// <summary>
        /// Files are ignored, and an empty collection gives true. For example, with subfolders B
        /// checked and C unchecked the result is false. It is also false if any checked subfolder
        /// has an unchecked folder below it.
        /// </summary>
        static bool AllFoldersChecked(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
                if (node.Name != "File" && (!node.Checked || !AllFoldersChecked(node.Nodes)))
                    return false;
            return true;
        }

        void AddSelected(TreeNodeCollection nodes, List<ICloudObject> listCloudObject)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Name != "Folder")
                    continue;
                ICloudObject cloudObject = (ICloudObject)node.Tag;
                // Every folder that is visited starts as NoDownload, so an unchecked folder keeps
                // no state from an earlier call. Folders below a full-hierarchy folder are not
                // visited and keep whatever state they had.
                cloudObject.SetCheckState(DownloadType.NoDownload);
                if (node.Checked)
                {
                    bool bFull = AllFoldersChecked(node.Nodes);
                    cloudObject.SetCheckState(bFull ? DownloadType.DownloadWithFullHierarchy : DownloadType.DownloadCurrentFolderOnly);
                    listCloudObject.Add(cloudObject);
                    // A full-hierarchy folder already covers everything under it. Otherwise the
                    // walk goes down, so the checked subfolders of a partly checked or unchecked
                    // folder are added on their own.
                    if (bFull)
                        continue;
                }
                AddSelected(node.Nodes, listCloudObject);
            }
        }

        /// <summary>
        /// If an error occurs, the objects collected before it are still returned.
        /// </summary>
        public List<ICloudObject> GetAllNodesObjects()
        {
            List<ICloudObject> listCloudObject = new List<ICloudObject>();
            try
            {
                AddSelected(m_treeView.Nodes, listCloudObject);
            }
            catch (Exception ex)
            {
                string strErrMsg = ex.Message; while (ex.InnerException != null) { ex = ex.InnerException; strErrMsg += ex.Message; } CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrMsg, ex.StackTrace, DateTime.Now));
            }
            return listCloudObject;
        }
    }
}
