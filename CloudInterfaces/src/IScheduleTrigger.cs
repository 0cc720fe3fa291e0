/*
 * Contract that receives the scheduler date and time details.
 */
namespace CloudInterfaces
{
    public interface IScheduleTrigger
    {
        void SetScheduler(ISchedulerDetails schedulerDetails);
    }
}
