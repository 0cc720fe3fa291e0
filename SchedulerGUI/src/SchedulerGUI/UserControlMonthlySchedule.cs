using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32.TaskScheduler;

namespace SchedulerGUI
{
    /// <summary>
    /// Monthly panel: runs on the chosen day of each checked month at the shared time, from the start date to the end
    /// date when one is set.
    /// </summary>
    public partial class UserControlMonthlySchedule : UserControl, ISchedule
    {
        public UserControlMonthlySchedule()
        {
            InitializeComponent();
        }

        public Trigger GetTrigger(CCommonScheduleDetails commonScheduleDetails)
        {
            // The list holds January to December, the bit order of MonthsOfTheYear.
            MonthsOfTheYear monthsOfYear = 0;
            foreach (int nMonth in checkedListBoxMonths.CheckedIndices)
                monthsOfYear |= (MonthsOfTheYear)(1 << nMonth);
            MonthlyTrigger monthlyTrigger = new MonthlyTrigger { DaysOfMonth = new int[] { (int)numericUpDownDay.Value }, MonthsOfYear = monthsOfYear, StartBoundary = commonScheduleDetails.m_dateTimePickerStartDate.Date + commonScheduleDetails.m_dateTimePickerTime.TimeOfDay };
            if (commonScheduleDetails.m_isEnd)
                monthlyTrigger.EndBoundary = commonScheduleDetails.dateTimePickerEndDate;
            return monthlyTrigger;
        }

        public bool IsValidInput(ref string strMessage)
        {
            if (checkedListBoxMonths.CheckedItems.Count > 0)
                return true;
            strMessage = "Please select at least one month.";
            return false;
        }

        public string GetSummary()
        {
            List<string> lstMonths = new List<string>();
            foreach (object month in checkedListBoxMonths.CheckedItems)
                lstMonths.Add(month.ToString());
            return "Occurs on day " + numericUpDownDay.Value + " of " + string.Join(", ", lstMonths);
        }
    }
}
