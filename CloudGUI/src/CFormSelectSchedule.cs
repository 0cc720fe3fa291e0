/*
 * Lets the user choose between running a job immediately and running it on a schedule, and hands
 * the choice back as a Task Scheduler Trigger and a text summary. A JobSchedule object, created
 * once in the constructor, owns the schedule: its dialog edits it, and its GetTrigger and
 * GetSummary read it. The radio buttons only enable or disable the schedule controls. GetTrigger
 * and GetSummary check the immediate button at call time and return null or "NA" when it is
 * selected.
 */
using CloudInterfaces;
using Microsoft.Win32.TaskScheduler;
using ProjectAttributes;
using SchedulerGUI;
using System;
using System.Windows.Forms;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;

namespace CloudGUI
{
    public partial class CFormSelectSchedule : UserControl
    {
        JobSchedule m_jobSchedule = null;
        Trigger m_trigger = null;
        public CFormSelectSchedule()
        {
            InitializeComponent();
            // Setting this raises its CheckedChanged handler, so the group box and button start
            // disabled.
            radioButtonExecuteImmediate.Checked = true;
            m_jobSchedule = new JobSchedule(ProjectAttributes.CProjectAttribute.GetObject().GetMessageTitle());
            // The trigger and summary are read once here, so GetTrigger has a value even if the
            // dialog is never opened.
            m_trigger = m_jobSchedule.GetTrigger();
            labelScheduleDescription.Text = m_jobSchedule.GetSummary();

        }
         
        /// <summary>
        /// Each radio handler acts only when its own button becomes checked; unchecking the other
        /// button raises an event that does nothing.
        /// </summary>
        private void radioButtonExecuteImmediate_CheckedChanged(object sender, EventArgs e)
        {
            
            try
            {
                if(radioButtonExecuteImmediate.Checked)
                {
                    groupBoxStartAt.Enabled = false;
                    btnChangeSchedule.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                string strErr = ex.Message;
                // The walk ends on the innermost exception, and that exception's stack trace is
                // the one logged.
                while(ex.InnerException != null)
                {
                    strErr += ex.Message;
                    ex = ex.InnerException;
                }
                var obj = CLogger.GetInstance();
                obj.WriteErrorLog(String.Format(" {0} {1}  {2}", strErr, ex.StackTrace, DateTime.Now));
            }
        }

        private void radioButtonSchedule_CheckedChanged(object sender, EventArgs e)
        { 
            try
            {
                if(radioButtonSchedule.Checked)
                {
                    groupBoxStartAt.Enabled = true;
                    btnChangeSchedule.Enabled = true;
                }

                 
            }
            catch (Exception ex)
            {
                string strErr = ex.Message;
                while (ex.InnerException != null)
                {
                    strErr += ex.Message;
                    ex = ex.InnerException;
                }
                var obj = CLogger.GetInstance();
                obj.WriteErrorLog(String.Format(" {0} {1}  {2}", strErr, ex.StackTrace, DateTime.Now));
            }
        }

        private void btnChangeSchedule_Click(object sender, EventArgs e)
        {
            try
            {
                // On any result other than OK, the previous trigger and description are kept.
                if(m_jobSchedule.ShowDialog() == DialogResult.OK)
                {
                    m_trigger = m_jobSchedule.GetTrigger();
                    labelScheduleDescription.Text = m_jobSchedule.GetSummary();
                  
                }
            }
            catch (Exception ex)
            {
                string strErr = ex.Message;
                while (ex.InnerException != null)
                {
                    strErr += ex.Message;
                    ex = ex.InnerException;
                }
                var obj = CLogger.GetInstance();
                obj.WriteErrorLog(String.Format(" {0} {1}  {2}", strErr, ex.StackTrace, DateTime.Now));
            }
        }
        public string GetSummary()
        {
            try
            {
                if(radioButtonExecuteImmediate.Checked)
                {
                    return "NA";
                }

                 
                // Reads the summary from JobSchedule on each call rather than from the label text.
                return m_jobSchedule.GetSummary();
            }
            catch(Exception ex)
            {
                string strErr = ex.Message;
                while (ex.InnerException != null)
                {
                    strErr += ex.Message;
                    ex = ex.InnerException;
                }
                var obj = CLogger.GetInstance();
                obj.WriteErrorLog(String.Format(" {0} {1}  {2}", strErr, ex.StackTrace, DateTime.Now));
                return "";
            }
        }

        public Trigger GetTrigger()
        {
            try
            {
                if(radioButtonExecuteImmediate.Checked)
                {
                    return null;
                }

                // This is the trigger captured in the constructor or at the last OK from the
                // dialog.
                return m_trigger;
            }
            catch(Exception ex)
            {
                string strErr = ex.Message;
                while (ex.InnerException != null)
                {
                    strErr += ex.Message;
                    ex = ex.InnerException;
                }
                var obj = CLogger.GetInstance();
                obj.WriteErrorLog(String.Format(" {0} {1}  {2}", strErr, ex.StackTrace, DateTime.Now));
            }

            // Reached only after an exception has been logged.
            return null;
        }
    }
}
