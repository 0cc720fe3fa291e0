/*
 * Contract that holds a scheduled date and time as separate values.
 */
using System;

namespace CloudInterfaces
{
    public interface ISchedulerDetails
    {

        void SetDate(DateTime dtDate);
        DateTime GetDate();
        void SetTime(DateTime dtTime);
        DateTime GetTime();
    }
}
