using CloudInterfaces;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CloudGUI
{
    /// <summary>
    /// Lets the user pick the backup location in a destination account: S3 buckets and their
    /// folders, or Azure storage accounts, their containers and folders.
    /// </summary>
    public partial class CFormEnumrateDestination : Form
    {
        EnumDestinationType m_destinationType;
        ICloudConnection m_cloudConnection;
        ICloudObjectEnumarator m_cloudObjectEnumarator;
        // Kept at OK: the tree forgets its selection once the closed dialog's handle goes.
        TreeNode m_selectedNode;

        public CFormEnumrateDestination(EnumDestinationType destinationType, ICloudConnection cloudConnection, List<ICloudObject> listCloudObject)
        {
            InitializeComponent();
            m_destinationType = destinationType;
            m_cloudConnection = cloudConnection;
            if (destinationType == EnumDestinationType.BackupToAWSS3)
                m_cloudObjectEnumarator = new S3Implementation.CS3ObjectEnumarator();
            else
                m_cloudObjectEnumarator = new AzureBlobImplementation.CAzureBlobObjectEnumrator();
            foreach (ICloudObject cloudObject in listCloudObject)
                m_treeView.Nodes.Add(NewNode(cloudObject));
        }

        static TreeNode NewNode(ICloudObject cloudObject)
        {
            TreeNode node = new TreeNode(cloudObject.GetName()) { Tag = cloudObject };
            node.Nodes.Add("");
            return node;
        }

        private void m_treeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            try
            {
                if (e.Node.Nodes.Count != 1 || e.Node.Nodes[0].Tag != null)
                    return;
                List<ICloudObject> listFolders = new List<ICloudObject>();
                if (!ListChildren(new CFormSubFolderInProgress(m_cloudConnection, m_cloudObjectEnumarator, listFolders, (ICloudObject)e.Node.Tag), null))
                {
                    e.Cancel = true;
                    return;
                }
                e.Node.Nodes.Clear();
                foreach (ICloudObject folder in listFolders)
                    e.Node.Nodes.Add(NewNode(folder));
            }
            catch (Exception ex)
            {
                string strErrMsg = ex.Message; while (ex.InnerException != null) { ex = ex.InnerException; strErrMsg += ex.Message; } CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrMsg, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Lists a folder's subfolders, then (when given) its files, each behind its progress
        /// dialog; a failure is shown to the user and gives false.
        /// </summary>
        internal static bool ListChildren(CFormSubFolderInProgress formSubFolder, CFormFilesInProgress formFiles)
        {
            string strErr = "";
            formSubFolder.ShowDialog();
            bool bResult = formSubFolder.GetSuccessStatus(ref strErr);
            if (bResult && formFiles != null)
            {
                formFiles.ShowDialog();
                bResult = formFiles.GetSuccessStatus(ref strErr);
            }
            if (!bResult)
                MessageBox.Show(strErr, ProjectAttributes.CProjectAttribute.GetObject().GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return bResult;
        }

        private void m_btnOk_Click(object sender, EventArgs e)
        {
            // An Azure storage account holds no blobs itself: a container or a folder in one is needed.
            if (m_treeView.SelectedNode == null || (m_destinationType != EnumDestinationType.BackupToAWSS3 && m_treeView.SelectedNode.Level == 0))
            {
                MessageBox.Show(m_destinationType == EnumDestinationType.BackupToAWSS3 ? "Please select a bucket or folder." : "Please select a container or folder.",
                    ProjectAttributes.CProjectAttribute.GetObject().GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            m_selectedNode = m_treeView.SelectedNode;
            DialogResult = DialogResult.OK;
            Close();
        }

        public ICloudObject GetSelectedObject()
        {
            return m_selectedNode == null ? null : (ICloudObject)m_selectedNode.Tag;
        }

        /// <summary>
        /// "bucket:/folder/sub" (S3) or "container:/folder/sub" (Azure), "bucket:" for the bucket
        /// itself: the destination classes take the key from what follows ":/", the bucket or
        /// container from the selected object.
        /// </summary>
        public string GetSelectedPath()
        {
            if (m_selectedNode == null)
                return "";
            List<string> lstrNames = new List<string>();
            for (TreeNode node = m_selectedNode; node != null; node = node.Parent)
                lstrNames.Insert(0, node.Text);
            if (m_destinationType != EnumDestinationType.BackupToAWSS3)
                lstrNames.RemoveAt(0);
            string strPath = lstrNames[0] + ":";
            for (int i = 1; i < lstrNames.Count; i++)
                strPath += "/" + lstrNames[i];
            return strPath;
        }
    }
}
