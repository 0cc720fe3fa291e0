// Stand-in for the trigger types of the TaskScheduler package (Microsoft.Win32.TaskScheduler): only the members the
// project calls. A trigger runs on the days it names, at StartBoundary's time of day, from StartBoundary to EndBoundary.
using System;
using System.Xml.Serialization;

namespace Microsoft.Win32.TaskScheduler
{
    [Flags]
    public enum DaysOfTheWeek : short { Sunday = 1, Monday = 2, Tuesday = 4, Wednesday = 8, Thursday = 16, Friday = 32, Saturday = 64, AllDays = 127 }

    [Flags]
    public enum MonthsOfTheYear : short
    {
        January = 1, February = 2, March = 4, April = 8, May = 16, June = 32, July = 64, August = 128,
        September = 256, October = 512, November = 1024, December = 2048, AllMonths = 4095
    }

    /// <summary>
    /// Triggers here have no Enabled flag and no repetition pattern, unlike the real triggers. So
    /// every trigger in a definition counts toward NextRunTime, and each one gives at most one run
    /// per day.
    /// </summary>
    [XmlInclude(typeof(TimeTrigger)), XmlInclude(typeof(DailyTrigger)), XmlInclude(typeof(WeeklyTrigger)), XmlInclude(typeof(MonthlyTrigger))]
    public abstract class Trigger
    {
        public DateTime StartBoundary { get; set; } = DateTime.Now;
        public DateTime EndBoundary { get; set; } = DateTime.MaxValue;

        protected abstract bool RunsOn(DateTime dtDay);

        /// <summary>The first run at or after dtFrom within the boundaries (looked for up to ten years on), else DateTime.MinValue.</summary>
        internal DateTime GetNextRun(DateTime dtFrom)
        {
            if (dtFrom < StartBoundary)
                dtFrom = StartBoundary;
            for (DateTime dtDay = dtFrom.Date; dtDay <= EndBoundary.Date && dtDay < dtFrom.Date.AddYears(10); dtDay = dtDay.AddDays(1))
            {
                DateTime dtRun = dtDay + StartBoundary.TimeOfDay;
                if (dtRun >= dtFrom && dtRun <= EndBoundary && RunsOn(dtDay))
                    return dtRun;
            }
            return DateTime.MinValue;
        }
    }

    public class TimeTrigger : Trigger
    {
        protected override bool RunsOn(DateTime dtDay)
        {
            return dtDay == StartBoundary.Date;
        }
    }

    public class DailyTrigger : Trigger
    {
        public short DaysInterval { get; set; } = 1;

        protected override bool RunsOn(DateTime dtDay)
        {
            return (dtDay - StartBoundary.Date).Days % DaysInterval == 0;
        }
    }

    public class WeeklyTrigger : Trigger
    {
        public DaysOfTheWeek DaysOfWeek { get; set; } = DaysOfTheWeek.Sunday;
        public short WeeksInterval { get; set; } = 1;

        protected override bool RunsOn(DateTime dtDay)
        {
            DateTime dtFirstWeek = StartBoundary.Date.AddDays(-(int)StartBoundary.DayOfWeek);
            return (DaysOfWeek & (DaysOfTheWeek)(1 << (int)dtDay.DayOfWeek)) != 0 && (dtDay - dtFirstWeek).Days / 7 % WeeksInterval == 0;
        }
    }

    public class MonthlyTrigger : Trigger
    {
        public int[] DaysOfMonth { get; set; } = { 1 };
        public MonthsOfTheYear MonthsOfYear { get; set; } = MonthsOfTheYear.AllMonths;

        protected override bool RunsOn(DateTime dtDay)
        {
            return Array.IndexOf(DaysOfMonth, dtDay.Day) >= 0 && (MonthsOfYear & (MonthsOfTheYear)(1 << (dtDay.Month - 1))) != 0;
        }
    }
}
