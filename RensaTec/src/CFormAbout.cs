/*
 * Shows an About box with the project title, plus whatever version text the caller passes to
 * SetSoftwareVersion before showing it.
 */
using System.Windows.Forms;
using ProjectAttributes;

namespace RensaTec
{
    public partial class CFormAbout : Form
    {
        public CFormAbout()
        {
            InitializeComponent();
            CProjectAttribute projectAttribute = CProjectAttribute.GetObject();
            this.Text = "About " + projectAttribute.GetProjectTitle();
            labelTitle.Text = projectAttribute.GetProjectTitle();
        }

        public void SetSoftwareVersion(string strSoftwareVersion)
        {
            labelVersion.Text = strSoftwareVersion;
        }
    }
}
