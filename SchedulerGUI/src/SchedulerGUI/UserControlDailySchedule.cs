using System.Windows.Forms;
using Microsoft.Win32.TaskScheduler;

namespace SchedulerGUI
{
    /// <summary>
    /// Daily panel: runs every N days at the shared time, from the start date to the end date when one is set.
    /// </summary>
    public partial class UserControlDailySchedule : UserControl, ISchedule
    {
        public UserControlDailySchedule()
        {
            InitializeComponent();
        }

        public Trigger GetTrigger(CCommonScheduleDetails commonScheduleDetails)
        {
            DailyTrigger dailyTrigger = new DailyTrigger { DaysInterval = (short)numericUpDownDays.Value, StartBoundary = commonScheduleDetails.m_dateTimePickerStartDate.Date + commonScheduleDetails.m_dateTimePickerTime.TimeOfDay };
            if (commonScheduleDetails.m_isEnd)
                dailyTrigger.EndBoundary = commonScheduleDetails.dateTimePickerEndDate;
            return dailyTrigger;
        }

        public bool IsValidInput(ref string strMessage)
        {
            return true;
        }

        public string GetSummary()
        {
            return "Occurs every " + numericUpDownDays.Value + " day(s)";
        }
    }
}
