using System.Windows.Forms;
using Microsoft.Win32.TaskScheduler;

namespace SchedulerGUI
{
    /// <summary>
    /// One schedule panel of JobSchedule (daily, weekly, monthly or once only). JobSchedule docks and shows it in its
    /// detail group and passes it the shared time, start and end fields to build the trigger.
    /// </summary>
    public interface ISchedule
    {
        DockStyle Dock { get; set; }

        void Show();

        Trigger GetTrigger(CCommonScheduleDetails commonScheduleDetails);

        bool IsValidInput(ref string strMessage);

        string GetSummary();
    }
}
