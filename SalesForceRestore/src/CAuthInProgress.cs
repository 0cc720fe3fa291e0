using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using CloudInterfaces;
using SalesForceRestoreImplementation;

namespace SalesForceRestore
{
    /// <summary>
    /// Shown while the sign-in runs off the UI thread; closes itself when it ends.
    /// </summary>
    public partial class CAuthInProgress : Form
    {
        private CSfConnection m_sfConnection;
        private bool m_bSuccess = false;
        private string m_strError = "";

        public CAuthInProgress(CSfConnection sfConnection)
        {
            InitializeComponent();
            m_sfConnection = sfConnection;
        }

        private void CAuthInProgress_Shown(object sender, EventArgs e)
        {
            Task.Run(() =>
            {
                try
                {
                    // Connect keeps the access token in the instance it is called on, which the
                    // wizard hands on to the restore.
                    m_bSuccess = m_sfConnection.Connect(m_sfConnection, ref m_strError);
                }
                catch (Exception ex) { string strErrMsg = ex.Message; while (ex.InnerException != null) { ex = ex.InnerException; strErrMsg += ex.Message; } CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrMsg, ex.StackTrace, DateTime.Now)); }
                BeginInvoke((MethodInvoker)(() => Close()));
            });
        }

        public bool GetSuccessStatus(ref string strMessage)
        {
            strMessage = m_strError;
            return m_bSuccess;
        }
    }
}
