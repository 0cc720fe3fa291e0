/*
 * Chooses where backups go: three radio buttons swap one of three panels into a host panel. The
 * panels are created once and reused, so each keeps its state when the user switches away. Every
 * getter checks the buttons in the same order, local first, then S3, with Azure as the fallback.
 */
using CloudInterfaces;
using System;
using System.Windows.Forms;

namespace CloudGUI
{
    /// <summary>
    /// Destination page: a local or network folder, a saved S3 connection or a saved Azure
    /// connection, each on its own panel.
    /// </summary>
    public partial class CFormDestination : UserControl
    {
        CBrowseDestination m_browseDestination;
        CAWSS3SavedConnections m_awsS3SavedConnections;
        CAzureBlobSavedConnections m_azureBlobSavedConnections;

        public CFormDestination()
        {
            InitializeComponent();
            m_browseDestination = new CBrowseDestination();
            m_awsS3SavedConnections = new CAWSS3SavedConnections();
            m_azureBlobSavedConnections = new CAzureBlobSavedConnections();
            // Setting Checked raises CheckedChanged, which puts the local panel in place at
            // start-up.
            radioButtonLocal.Checked = true;
        }

        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Both the button losing its check and the one gaining it raise the event; only the
            // checked one acts, so the panel is swapped once.
            if (!((RadioButton)sender).Checked)
                return;
            UserControl panel = radioButtonLocal.Checked ? m_browseDestination : radioButtonAWSS3.Checked ? (UserControl)m_awsS3SavedConnections : m_azureBlobSavedConnections;
            panel.Dock = DockStyle.Fill;
            // Clear removes the previous panel without disposing it, so it can be shown again
            // later.
            m_panelDestination.Controls.Clear();
            m_panelDestination.Controls.Add(panel);
        }

        public EnumDestinationType GetSelectedDestinationType()
        {
            return radioButtonLocal.Checked ? EnumDestinationType.BackupToDisk : radioButtonAWSS3.Checked ? EnumDestinationType.BackupToAWSS3 : EnumDestinationType.backupToAzureBlobStorage;
        }

        public string GetSelectedDestinationPath()
        {
            return radioButtonLocal.Checked ? m_browseDestination.GetDestinationPath() : radioButtonAWSS3.Checked ? m_awsS3SavedConnections.GetSelectedPath() : m_azureBlobSavedConnections.GetSelectedPath();
        }

        public ICloudCredential GetSelectedCloudCredential()
        {
            // The local destination has no credential or cloud object, so it gives null.
            return radioButtonLocal.Checked ? null : radioButtonAWSS3.Checked ? m_awsS3SavedConnections.GetCredentials() : m_azureBlobSavedConnections.GetCredentials();
        }

        public ICloudObject GetSelectedObject()
        {
            return radioButtonLocal.Checked ? null : radioButtonAWSS3.Checked ? m_awsS3SavedConnections.GetSelectedCloudObject() : m_azureBlobSavedConnections.GetSelectedCloudObject();
        }

        public bool IsValid(ref string rstrErr)
        {
            string strPath = GetSelectedDestinationPath();
            // Null means the chosen path does not exist and "" means none was chosen; both make
            // the page invalid.
            if (strPath == null)
                rstrErr = "Destination path does not exist. Please select a valid path.";
            else if (strPath == "")
                rstrErr = "Please select destination path.";
            return !string.IsNullOrEmpty(strPath);
        }
    }
}
