/*
 * Turns the week interval and the seven day boxes into a Task Scheduler weekly trigger, and gives
 * JobSchedule a validation result and a one-line summary. The constructor fills the day array that
 * every other method walks, so it must run before them. GetCheckedDays serves both validation and
 * summary, listing days in array order, Sunday first.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32.TaskScheduler;

namespace SchedulerGUI
{
    /// <summary>
    /// Weekly panel: runs every N weeks on the checked days at the shared time, from the start date to the end date
    /// when one is set.
    /// </summary>
    public partial class UserControlWeeklySchedule : UserControl, ISchedule
    {
        // Indexed by DayOfWeek (Sunday = 0), the bit order of DaysOfTheWeek.
        private CheckBox[] m_checkBoxDays;

        public UserControlWeeklySchedule()
        {
            InitializeComponent();
            // The order sets the bits: Sunday is 1, Monday 2, and so on up to Saturday, 64.
            m_checkBoxDays = new CheckBox[] { checkBoxSunday, checkBoxMonday, checkBoxTuesday, checkBoxWednesday, checkBoxThursday, checkBoxFriday, checkBoxSaturday };
        }

        public Trigger GetTrigger(CCommonScheduleDetails commonScheduleDetails)
        {
            DaysOfTheWeek daysOfWeek = 0;
            for (int nDay = 0; nDay < m_checkBoxDays.Length; nDay++)
            {
                // Example: with Monday and Friday checked, the mask is 2 | 32 = 34.
                if (m_checkBoxDays[nDay].Checked)
                    daysOfWeek |= (DaysOfTheWeek)(1 << nDay);
            }
            // The start joins the date of the shared start picker with the time of day of the
            // shared time picker. The short cast fits because the spinner allows only 1 to 52.
            WeeklyTrigger weeklyTrigger = new WeeklyTrigger { DaysOfWeek = daysOfWeek, WeeksInterval = (short)numericUpDownWeeks.Value, StartBoundary = commonScheduleDetails.m_dateTimePickerStartDate.Date + commonScheduleDetails.m_dateTimePickerTime.TimeOfDay };
            if (commonScheduleDetails.m_isEnd)
                weeklyTrigger.EndBoundary = commonScheduleDetails.dateTimePickerEndDate;
            return weeklyTrigger;
        }

        public bool IsValidInput(ref string strMessage)
        {
            if (GetCheckedDays().Count > 0)
                return true;
            strMessage = "Please select at least one day of the week.";
            return false;
        }

        public string GetSummary()
        {
            // Example: 2 weeks with Monday and Friday checked gives "Occurs every 2 week(s) on
            // Monday, Friday".
            return "Occurs every " + numericUpDownWeeks.Value + " week(s) on " + string.Join(", ", GetCheckedDays());
        }

        private List<string> GetCheckedDays()
        {
            List<string> lstDays = new List<string>();
            foreach (CheckBox checkBoxDay in m_checkBoxDays)
            {
                if (checkBoxDay.Checked)
                    lstDays.Add(checkBoxDay.Text);
            }
            return lstDays;
        }
    }
}
