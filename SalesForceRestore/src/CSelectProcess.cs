using System.Windows.Forms;

namespace SalesForceRestore
{
    /// <summary>
    /// Third page: restore the data objects or the metadata of the backup.
    /// </summary>
    public partial class CSelectProcess : UserControl
    {
        public CSelectProcess()
        {
            InitializeComponent();
        }

        /// <summary>
        /// "Data" or "Metadata", the backup subfolder the next pages read.
        /// </summary>
        public string GetSelectedProcess()
        {
            return m_rbMetadata.Checked ? "Metadata" : "Data";
        }
    }
}
