using System;
using System.Windows.Forms;
using Microsoft.Win32.TaskScheduler;

namespace SchedulerGUI
{
    /// <summary>
    /// Once-only panel: runs once at its own date and time; JobSchedule's shared time, start and end fields are not used.
    /// </summary>
    public partial class UserControlOnceOnlySchedule : UserControl, ISchedule
    {
        public UserControlOnceOnlySchedule()
        {
            InitializeComponent();
            // Five minutes ahead, as JobSchedule's shared time, so accepting the defaults gives a time still to come.
            DateTime dtRun = DateTime.Now + TimeSpan.FromMinutes(5.0);
            dateTimePickerDate.Value = dtRun;
            dateTimePickerTime.Value = dtRun;
        }

        public Trigger GetTrigger(CCommonScheduleDetails commonScheduleDetails)
        {
            return new TimeTrigger { StartBoundary = GetRunTime() };
        }

        public bool IsValidInput(ref string strMessage)
        {
            if (GetRunTime() > DateTime.Now)
                return true;
            strMessage = "Please select a date and time later than now.";
            return false;
        }

        public string GetSummary()
        {
            return "Occurs once on " + GetRunTime().ToString("dddd, MMMM d, yyyy") + " at " + GetRunTime().ToString("hh:mm:ss tt") + ".";
        }

        private DateTime GetRunTime()
        {
            return dateTimePickerDate.Value.Date + dateTimePickerTime.Value.TimeOfDay;
        }
    }
}
