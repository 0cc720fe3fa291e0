/*
 * Drives the JobSchedule dialog by control names: each test picks a schedule kind with its radio
 * button, fills that kind's controls, then checks the trigger from GetTrigger and the sentence
 * from GetSummary. Choose sets the shared run time, start date and end date first, so the three
 * recurring cases share one summary tail. The last test reaches the chosen panel through the
 * detail group box and asks it directly whether its input is valid.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32.TaskScheduler;
using SchedulerGUI;
using Xunit;

namespace Tests
{
    /// <summary>The schedule dialog as the wizard's schedule page uses it: a kind chosen, its panel filled, then GetTrigger and GetSummary.</summary>
    public class SchedulerTests
    {
        /// <summary>
        /// Run time and start date together. The tests expect StartBoundary to equal this value,
        /// and 5 January 2099 is the Monday the summary names.
        /// </summary>
        private static readonly DateTime m_dtStart = new DateTime(2099, 1, 5, 10, 30, 0);

        // The dialog with one kind chosen, run time 10:30, start Monday 5 January 2099, end Tuesday 30 June 2099.
        private static JobSchedule Choose(string strRadio)
        {
            // Set on the test thread before the dialog is built, so the summary's date and time
            // text doesn't depend on the machine's culture.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            JobSchedule jobSchedule = new JobSchedule();
            // The kind is chosen before the shared fields are set. Later lookups search the whole
            // dialog by name, so a kind's controls are found whichever panel holds them.
            Find<RadioButton>(jobSchedule, strRadio).Checked = true;
            Find<DateTimePicker>(jobSchedule, "m_dateTimePickerTime").Value = m_dtStart;
            Find<DateTimePicker>(jobSchedule, "m_dateTimePickerStartDate").Value = m_dtStart.Date;
            // The end date is given with no time, yet the daily test expects an EndBoundary of
            // 23:59:59 that day, so the whole last day is included.
            Find<DateTimePicker>(jobSchedule, "dateTimePickerEndDate").Value = new DateTime(2099, 6, 30);
            Find<RadioButton>(jobSchedule, "radioButtonEndDate").Checked = true;
            return jobSchedule;
        }

        private static T Find<T>(Control control, string strName) where T : Control
        {
            // Searches nested controls too and takes the first match. An unknown name throws on
            // the [0] index, and a wrong T throws on the cast.
            return (T)control.Controls.Find(strName, true)[0];
        }

        /// <summary>
        /// The tail that every recurring summary shares, built from Choose's time, start date and
        /// end date.
        /// </summary>
        private const string Period = " at 10:30:00 AM. Schedule will start from Monday, January 5, 2099 and end on Tuesday, June 30, 2099.";

        [Fact]
        public void DailyScheduleGivesDailyTrigger()
        {
            JobSchedule jobSchedule = Choose("radioButtonDaily");
            Find<NumericUpDown>(jobSchedule, "numericUpDownDays").Value = 3;
            DailyTrigger trigger = Assert.IsType<DailyTrigger>(jobSchedule.GetTrigger());
            Assert.Equal((3, m_dtStart, new DateTime(2099, 6, 30, 23, 59, 59)), (trigger.DaysInterval, trigger.StartBoundary, trigger.EndBoundary));
            Assert.Equal("Occurs every 3 day(s)" + Period, jobSchedule.GetSummary());
        }

        [Fact]
        public void WeeklyScheduleGivesWeeklyTrigger()
        {
            JobSchedule jobSchedule = Choose("radioButtonWeekly");
            Find<NumericUpDown>(jobSchedule, "numericUpDownWeeks").Value = 2;
            Find<CheckBox>(jobSchedule, "checkBoxMonday").Checked = true;
            Find<CheckBox>(jobSchedule, "checkBoxFriday").Checked = true;
            WeeklyTrigger trigger = Assert.IsType<WeeklyTrigger>(jobSchedule.GetTrigger());
            Assert.Equal((2, DaysOfTheWeek.Monday | DaysOfTheWeek.Friday, m_dtStart), (trigger.WeeksInterval, trigger.DaysOfWeek, trigger.StartBoundary));
            Assert.Equal("Occurs every 2 week(s) on Monday, Friday" + Period, jobSchedule.GetSummary());
        }

        [Fact]
        public void MonthlyScheduleGivesMonthlyTrigger()
        {
            JobSchedule jobSchedule = Choose("radioButtonMonthly");
            Find<NumericUpDown>(jobSchedule, "numericUpDownDay").Value = 15;
            CheckedListBox checkedListBoxMonths = Find<CheckedListBox>(jobSchedule, "checkedListBoxMonths");
            // Indexes 0 and 11 are the list's first and last items, expected back as January and
            // December in the flags.
            checkedListBoxMonths.SetItemChecked(0, true);
            checkedListBoxMonths.SetItemChecked(11, true);
            MonthlyTrigger trigger = Assert.IsType<MonthlyTrigger>(jobSchedule.GetTrigger());
            Assert.Equal((15, MonthsOfTheYear.January | MonthsOfTheYear.December, m_dtStart), (trigger.DaysOfMonth[0], trigger.MonthsOfYear, trigger.StartBoundary));
            Assert.Equal("Occurs on day 15 of January, December" + Period, jobSchedule.GetSummary());
        }

        [Fact]
        public void OnceOnlyScheduleGivesTimeTriggerAtItsOwnDateAndTime()
        {
            JobSchedule jobSchedule = Choose("radioButtonOnceOnly");
            Find<DateTimePicker>(jobSchedule, "dateTimePickerDate").Value = new DateTime(2099, 3, 15);
            // The date part here is ignored: the trigger takes 15 March from the date picker and
            // 18:05 from this one. The once-only kind sets no end, so EndBoundary stays
            // DateTime.MaxValue.
            Find<DateTimePicker>(jobSchedule, "dateTimePickerTime").Value = new DateTime(2000, 1, 1, 18, 5, 0);
            TimeTrigger trigger = Assert.IsType<TimeTrigger>(jobSchedule.GetTrigger());
            Assert.Equal((new DateTime(2099, 3, 15, 18, 5, 0), DateTime.MaxValue), (trigger.StartBoundary, trigger.EndBoundary));
            Assert.Equal("Occurs once on Sunday, March 15, 2099 at 06:05:00 PM.", jobSchedule.GetSummary());
        }

        // OK keeps the dialog open while the chosen panel refuses its input: no day, no month, a time already past.
        [Theory]
        [InlineData("radioButtonWeekly", "Please select at least one day of the week.")]
        [InlineData("radioButtonMonthly", "Please select at least one month.")]
        [InlineData("radioButtonOnceOnly", "Please select a date and time later than now.")]
        public void ScheduleWithoutAChoiceIsRefused(string strRadio, string strExpected)
        {
            JobSchedule jobSchedule = Choose(strRadio);
            // The weekly and monthly cases fail because Choose ticks no day or month. A once-only
            // date of yesterday is before now whatever time the picker holds.
            if (strRadio == "radioButtonOnceOnly")
                Find<DateTimePicker>(jobSchedule, "dateTimePickerDate").Value = DateTime.Now.AddDays(-1);
            // The detail group box's first control is the chosen kind's panel, which implements
            // ISchedule.
            ISchedule schedule = (ISchedule)Find<GroupBox>(jobSchedule, "groupBoxDetail").Controls[0];
            string strMessage = "";
            Assert.False(schedule.IsValidInput(ref strMessage));
            Assert.Equal(strExpected, strMessage);
        }
    }
}
