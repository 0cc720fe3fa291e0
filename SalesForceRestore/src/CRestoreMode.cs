using System.Windows.Forms;
using SalesforceHelper;

namespace SalesForceRestore
{
    /// <summary>
    /// Data restore only: what to do with records that already exist in the target.
    /// </summary>
    public partial class CRestoreMode : UserControl
    {
        public CRestoreMode()
        {
            InitializeComponent();
        }

        public SelectedMode GetSelectedMode()
        {
            return new SelectedMode() { SkipExisting = m_rbSkipExisting.Checked, UpdateExisting = m_rbUpdateExisting.Checked, CreateDuplicate = m_rbCreateDuplicate.Checked };
        }
    }
}
