/*
 * Collects the sign-in fields and turns them into a connection object. Validation reports blank
 * fields in a message box, and GetCredtionals copies the trimmed text into a new CSfConnection.
 */
using System.Windows.Forms;
using SalesForceRestoreImplementation;

namespace SalesForceRestore
{
    /// <summary>
    /// Sign-in page: the connected app's client id and secret and the org's domain URL.
    /// </summary>
    public partial class CAuthentication : UserControl
    {
        public CAuthentication()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fields are checked top to bottom, and only the first blank one is reported.
        /// Whitespace-only text counts as blank, and strMessageTitle only sets the caption.
        /// </summary>
        public bool Validation(string strMessageTitle)
        {
            string strMessage = "";
            if (string.IsNullOrWhiteSpace(m_txtDomainUrl.Text))
                strMessage = "Please enter the Domain URL.";
            else if (string.IsNullOrWhiteSpace(m_txtClientId.Text))
                strMessage = "Please enter the Client ID.";
            else if (string.IsNullOrWhiteSpace(m_txtClientSecret.Text))
                strMessage = "Please enter the Client Secret.";
            if (strMessage != "")
            {
                MessageBox.Show(strMessage, strMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        public CSfConnection GetCredtionals()
        {
            // Text is trimmed here, so a value such as "abc " becomes "abc". Validation only tests
            // the text and leaves it unchanged.
            return new CSfConnection() { DomainUrl = m_txtDomainUrl.Text.Trim(), ClientId = m_txtClientId.Text.Trim(), ClientSecret = m_txtClientSecret.Text.Trim() };
        }
    }
}
