using System;
using System.Windows.Forms;
using Microsoft.Win32.TaskScheduler;

namespace SchedulerGUI
{
    /// <summary>
    /// Class to get the timing information of the scheduler
    /// </summary>
    public class CCommonScheduleDetails
    {
        /// <summary>
        /// Start and end dates are held apart from the time of day, and the end date only counts
        /// when m_isEnd is true.
        /// </summary>
        public DateTime m_dateTimePickerTime { get; set; }
        public DateTime m_dateTimePickerStartDate { get; set; }
        public DateTime dateTimePickerEndDate { get; set; }
        public bool m_isEnd { get; set; }
    }
}
