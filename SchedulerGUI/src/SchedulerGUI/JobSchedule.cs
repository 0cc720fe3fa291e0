/*
 * Shows a dialog where the user picks how often a job recurs (daily, weekly, monthly or once) and
 * over what span of dates, then turns those choices into a Task Scheduler Trigger and a readable
 * summary. Each recurrence radio button puts its matching schedule user control into the detail
 * group and stores it in m_schedule. Validation, trigger building and summary text are then handed
 * to that control. The shared time, start date and end date controls are read here and passed to
 * it through CCommonScheduleDetails. OK closes with DialogResult.OK only after validation passes.
 * Apart from the constructor, Dispose and InitializeComponent, every method catches exceptions and
 * writes them to the scheduler error log instead of letting them escape.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32.TaskScheduler;

namespace SchedulerGUI
{
    public class JobSchedule : Form
    {
        /// <summary>
        /// The schedule control for the checked recurrence button. Only the four CheckedChanged
        /// handlers assign it. ShowForm, GetTrigger, GetSummary and the OK handler all dereference
        /// it.
        /// </summary>
        private ISchedule m_schedule;
        /// <summary>
        /// The four schedule controls are created once in the constructor and reused on every
        /// switch. Controls.Clear in ShowForm removes a control without disposing it, so whatever
        /// the user entered in one schedule is still there when they switch back.
        /// </summary>
        private UserControlDailySchedule m_dailySchedule;
        private UserControlMonthlySchedule m_monthlySchedule;
        private UserControlWeeklySchedule m_weeklySchedule;
        private UserControlOnceOnlySchedule m_onceOnlySchedule;
        /// <summary>
        /// Caption for the validation message boxes shown by the OK handler.
        /// </summary>
        private string m_strMessageTitle;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBoxOccurs;
        private System.Windows.Forms.RadioButton radioButtonOnceOnly;
        private System.Windows.Forms.RadioButton radioButtonMonthly;
        private System.Windows.Forms.RadioButton radioButtonWeekly;
        private System.Windows.Forms.RadioButton radioButtonDaily;
        private System.Windows.Forms.GroupBox groupBoxDetail;
        private System.Windows.Forms.GroupBox groupBoxDailyFrequency;
        private System.Windows.Forms.Label labelOccursOnceAt;
        private System.Windows.Forms.GroupBox groupBoxDuration;
        private System.Windows.Forms.DateTimePicker m_dateTimePickerTime;
        private System.Windows.Forms.DateTimePicker dateTimePickerEndDate;
        private System.Windows.Forms.RadioButton radioButtonNoEndDate;
        private System.Windows.Forms.RadioButton radioButtonEndDate;
        private System.Windows.Forms.Label m_labelStartDate;
        private System.Windows.Forms.DateTimePicker m_dateTimePickerStartDate;
        private System.Windows.Forms.Button m_btnOk;
        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.ImageList imageListCompanyIcon;

        /// <summary>
        /// The order of steps matters. InitializeComponent wires the CheckedChanged handlers, and
        /// the four schedule controls are created before Checked is set. Setting the Once Only
        /// button then fires its handler, which fills m_schedule and shows that control. Checking
        /// No End Date fires its handler, which disables the end date picker.
        /// </summary>
        public JobSchedule(string strMessageTitle = "Job Schedule")
        {
            this.InitializeComponent();
            // Defaults the run time to five minutes from now, for example 10:00 becomes 10:05, so
            // the default run time is still ahead of the clock when OK is pressed.
            this.m_dateTimePickerTime.Value = System.DateTime.Now + TimeSpan.FromMinutes(5.0);
            this.m_dateTimePickerStartDate.Value = System.DateTime.Now;
            this.dateTimePickerEndDate.Value = System.DateTime.Now;
            this.m_dailySchedule = new UserControlDailySchedule();
            this.m_monthlySchedule = new UserControlMonthlySchedule();
            this.m_weeklySchedule = new UserControlWeeklySchedule();
            this.m_onceOnlySchedule = new UserControlOnceOnlySchedule();
            this.radioButtonOnceOnly.Checked = true;
            this.radioButtonNoEndDate.Checked = true;
            this.m_strMessageTitle = strMessageTitle;
        }

        /// <summary>
        /// Replaces whatever is in the detail group with the current m_schedule control, docked to
        /// fill it. If m_schedule is null, the Dock access throws and the exception is only logged.
        /// </summary>
        private void ShowForm()
        {
            try
            {
                this.m_schedule.Dock = System.Windows.Forms.DockStyle.Fill;
                this.groupBoxDetail.Controls.Clear();
                this.groupBoxDetail.Controls.Add((System.Windows.Forms.Control)this.m_schedule);
                this.m_schedule.Show();
            }
            catch (Exception exception1)
            {
                // Walks the InnerException chain down to the innermost exception, joining messages
                // along the way. It then logs the result with that innermost exception's stack
                // trace and the current time.
                string error = exception1.Message;
                Exception exception = exception1;
                while (exception.InnerException != null)
                {
                    error += exception.Message;
                    exception = exception.InnerException;
                }
                CLoggerScheduler.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", error, exception.StackTrace, System.DateTime.Now), "D:\\Projects\\Source\\CloudBackup\\src\\SchedulerGUI\\JobSchedule.cs", "ShowForm", 56);
            }
        }

        private void radioButtonDaily_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (this.radioButtonDaily.Checked)
                {
                    // The cast to Control in ShowForm requires that each ISchedule implementation
                    // is a Control.
                    this.m_schedule = (ISchedule)this.m_dailySchedule;
                    this.groupBoxDetail.Text = "Daily";
                    this.ShowForm();
                }
            }
            catch (Exception exception1)
            {
                string error = exception1.Message;
                Exception exception = exception1;
                while (exception.InnerException != null)
                {
                    error += exception.Message;
                    exception = exception.InnerException;
                }
                CLoggerScheduler.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", error, exception.StackTrace, System.DateTime.Now), "D:\\Projects\\Source\\CloudBackup\\src\\SchedulerGUI\\JobSchedule.cs", "radioButtonDaily_CheckedChanged", 82);
            }
        }

        private void radioButtonWeekly_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (this.radioButtonWeekly.Checked)
                {
                    this.m_schedule = (ISchedule)this.m_weeklySchedule;
                    this.groupBoxDetail.Text = "Weekly";
                    this.ShowForm();
                }
            }
            catch (Exception exception1)
            {
                string error = exception1.Message;
                Exception exception = exception1;
                while (exception.InnerException != null)
                {
                    error += exception.Message;
                    exception = exception.InnerException;
                }
                CLoggerScheduler.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", error, exception.StackTrace, System.DateTime.Now), "D:\\Projects\\Source\\CloudBackup\\src\\SchedulerGUI\\JobSchedule.cs", "radioButtonWeekly_CheckedChanged", 108);
            }
        }

        private void radioButtonMonthly_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (this.radioButtonMonthly.Checked)
                {
                    this.m_schedule = (ISchedule)this.m_monthlySchedule;
                    this.groupBoxDetail.Text = "Monthly";
                    this.ShowForm();
                }
            }
            catch (Exception exception1)
            {
                string error = exception1.Message;
                Exception exception = exception1;
                while (exception.InnerException != null)
                {
                    error += exception.Message;
                    exception = exception.InnerException;
                }
                CLoggerScheduler.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", error, exception.StackTrace, System.DateTime.Now), "D:\\Projects\\Source\\CloudBackup\\src\\SchedulerGUI\\JobSchedule.cs", "radioButtonMonthly_CheckedChanged", 134);
            }
        }

        /// <summary>
        /// This handler also runs when Once Only is unchecked, because another recurrence button
        /// was chosen. The else branch uses that to re-enable the time and duration groups that a
        /// once-only schedule disables.
        /// </summary>
        private void radioButtonOnceOnly_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (this.radioButtonOnceOnly.Checked)
                {
                    this.m_schedule = (ISchedule)this.m_onceOnlySchedule;
                    this.groupBoxDetail.Text = "Once Only";
                    this.ShowForm();
                    this.groupBoxDailyFrequency.Enabled = false;
                    this.groupBoxDuration.Enabled = false;
                }
                else
                {
                    this.groupBoxDailyFrequency.Enabled = true;
                    this.groupBoxDuration.Enabled = true;
                }
            }
            catch (Exception exception1)
            {
                string error = exception1.Message;
                Exception exception = exception1;
                while (exception.InnerException != null)
                {
                    error += exception.Message;
                    exception = exception.InnerException;
                }
                CLoggerScheduler.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", error, exception.StackTrace, System.DateTime.Now), "D:\\Projects\\Source\\CloudBackup\\src\\SchedulerGUI\\JobSchedule.cs", "radioButtonOnceOnly_CheckedChanged", 167);
            }
        }

        /// <summary>
        /// Builds the trigger from the current control and the shared fields. On any exception it
        /// logs and returns null, so callers must handle a null result.
        /// </summary>
        public Trigger GetTrigger()
        {
            try
            {
                // The end date is moved to 23:59:59 of the chosen day so that the whole last day
                // is included. For example, a pick of the 20th at 10:36 becomes the 20th at
                // 23:59:59. m_isEnd is true only when End Date is checked. Otherwise the end value
                // is still passed but flagged as unused.
                return this.m_schedule.GetTrigger(new CCommonScheduleDetails()
                {
                    m_dateTimePickerTime = this.m_dateTimePickerTime.Value,
                    m_dateTimePickerStartDate = this.m_dateTimePickerStartDate.Value,
                    dateTimePickerEndDate = (this.dateTimePickerEndDate.Value.Date + new System.TimeSpan(23, 59, 59)),
                    m_isEnd = this.radioButtonEndDate.Checked
                });
            }
            catch (Exception exception1)
            {
                string error = exception1.Message;
                Exception exception = exception1;
                while (exception.InnerException != null)
                {
                    error += exception.Message;
                    exception = exception.InnerException;
                }
                CLoggerScheduler.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", error, exception.StackTrace, System.DateTime.Now), "D:\\Projects\\Source\\CloudBackup\\src\\SchedulerGUI\\JobSchedule.cs", "GetTrigger", 191);
            }

            return (Trigger)null;
        }

        /// <summary>
        /// Runs the schedule control's own validation first, which fills message on failure. It
        /// then checks that the start date is not after the end date when an end date is used. Only
        /// when both pass does it set DialogResult.OK and close. Otherwise the dialog stays open
        /// with a message box.
        /// </summary>
        private void m_btnOk_Click(object sender, System.EventArgs e)
        {
            try
            {
                string message = "";
                if (this.m_schedule.IsValidInput(ref message))
                {
                    // This compares the raw picker values, including any time of day. GetTrigger
                    // instead uses the end date moved to 23:59:59.
                    if (this.radioButtonEndDate.Checked && this.m_dateTimePickerStartDate.Value > this.dateTimePickerEndDate.Value)
                    {
                        System.Windows.Forms.MessageBox.Show("End date cannot be less than start date.", this.m_strMessageTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        this.DialogResult = System.Windows.Forms.DialogResult.OK;
                        this.Close();
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(message, this.m_strMessageTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception exception1)
            {
                string error = exception1.Message;
                Exception exception = exception1;
                while (exception.InnerException != null)
                {
                    error += exception.Message;
                    exception = exception.InnerException;
                }
                CLoggerScheduler.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", error, exception.StackTrace, System.DateTime.Now), "D:\\Projects\\Source\\CloudBackup\\src\\SchedulerGUI\\JobSchedule.cs", "m_btnOk_Click", 223);
            }
        }

        private void m_btnCancel_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.Close();
            }
            catch (Exception exception1)
            {
                string error = exception1.Message;
                Exception exception = exception1;
                while (exception.InnerException != null)
                {
                    error += exception.Message;
                    exception = exception.InnerException;
                }
                CLoggerScheduler.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", error, exception.StackTrace, System.DateTime.Now), "D:\\Projects\\Source\\CloudBackup\\src\\SchedulerGUI\\JobSchedule.cs", "m_btnCancel_Click", 244);
            }
        }

        /// <summary>
        /// The End Date button has no handler of its own. The two buttons share the Duration group,
        /// so checking either one changes No End Date and fires this handler, which keeps the
        /// picker's enabled state in step.
        /// </summary>
        private void radioButtonNoEndDate_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (this.radioButtonNoEndDate.Checked)
                    this.dateTimePickerEndDate.Enabled = false;
                else
                    this.dateTimePickerEndDate.Enabled = true;
            }
            catch (Exception exception1)
            {
                string error = exception1.Message;
                Exception exception = exception1;
                while (exception.InnerException != null)
                {
                    error += exception.Message;
                    exception = exception.InnerException;
                }
                CLoggerScheduler.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", error, exception.StackTrace, System.DateTime.Now), "D:\\Projects\\Source\\CloudBackup\\src\\SchedulerGUI\\JobSchedule.cs", "radioButtonNoEndDate_CheckedChanged", 271);
            }
        }

        /// <summary>
        /// Starts from the schedule control's own summary. For once-only schedules that text is
        /// returned unchanged, because the time and duration groups are disabled then. Otherwise it
        /// appends the run time in 12-hour form, such as "02:30:00 PM", the start date in long form
        /// with the weekday, and the end date only when End Date is checked. It returns an empty
        /// string if anything throws.
        /// </summary>
        public string GetSummary()
        {
            try
            {
                string str1 = this.m_schedule.GetSummary();
                if (this.radioButtonOnceOnly.Checked)
                    return str1;
                string str2 = str1 + " at " + this.m_dateTimePickerTime.Value.ToString("hh:mm:ss tt") + ". Schedule will start from " + this.m_dateTimePickerStartDate.Value.ToString("dddd, MMMM d, yyyy");
                if (this.radioButtonEndDate.Checked)
                    str2 = str2 + " and end on " + this.dateTimePickerEndDate.Value.ToString("dddd, MMMM d, yyyy");
                return str2 + ".";
            }
            catch (Exception exception1)
            {
                string error = exception1.Message;
                Exception exception = exception1;
                while (exception.InnerException != null)
                {
                    error += exception.Message;
                    exception = exception.InnerException;
                }
                CLoggerScheduler.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", error, exception.StackTrace, System.DateTime.Now), "D:\\Projects\\Source\\CloudBackup\\src\\SchedulerGUI\\JobSchedule.cs", "GetSummary", 301);
                return "";
            }
        }

        /// <summary>
        /// The components container owns the image list. The controls inside the form are disposed
        /// through the base Form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the four groups and the buttons and wires every event handler. The picker
        /// values set here are replaced by the constructor. The time picker shows only a time with
        /// up-down arrows, and both date pickers use the "dd MMMM yyyy" format. The form is a fixed
        /// dialog centred on its parent, with no maximize or minimize box.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = (System.ComponentModel.IContainer)new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(JobSchedule));
            this.groupBoxOccurs = new System.Windows.Forms.GroupBox();
            this.radioButtonOnceOnly = new System.Windows.Forms.RadioButton();
            this.radioButtonMonthly = new System.Windows.Forms.RadioButton();
            this.radioButtonWeekly = new System.Windows.Forms.RadioButton();
            this.radioButtonDaily = new System.Windows.Forms.RadioButton();
            this.groupBoxDetail = new System.Windows.Forms.GroupBox();
            this.groupBoxDailyFrequency = new System.Windows.Forms.GroupBox();
            this.m_dateTimePickerTime = new System.Windows.Forms.DateTimePicker();
            this.labelOccursOnceAt = new System.Windows.Forms.Label();
            this.groupBoxDuration = new System.Windows.Forms.GroupBox();
            this.dateTimePickerEndDate = new System.Windows.Forms.DateTimePicker();
            this.radioButtonNoEndDate = new System.Windows.Forms.RadioButton();
            this.radioButtonEndDate = new System.Windows.Forms.RadioButton();
            this.m_labelStartDate = new System.Windows.Forms.Label();
            this.m_dateTimePickerStartDate = new System.Windows.Forms.DateTimePicker();
            this.m_btnOk = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.imageListCompanyIcon = new System.Windows.Forms.ImageList(this.components);
            this.groupBoxOccurs.SuspendLayout();
            this.groupBoxDailyFrequency.SuspendLayout();
            this.groupBoxDuration.SuspendLayout();
            this.SuspendLayout();
            this.groupBoxOccurs.Controls.Add((System.Windows.Forms.Control)this.radioButtonOnceOnly);
            this.groupBoxOccurs.Controls.Add((System.Windows.Forms.Control)this.radioButtonMonthly);
            this.groupBoxOccurs.Controls.Add((System.Windows.Forms.Control)this.radioButtonWeekly);
            this.groupBoxOccurs.Controls.Add((System.Windows.Forms.Control)this.radioButtonDaily);
            this.groupBoxOccurs.Font = new System.Drawing.Font("Microsoft Sans Serif", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.groupBoxOccurs.Location = new System.Drawing.Point(13, 13);
            this.groupBoxOccurs.Name = "groupBoxOccurs";
            this.groupBoxOccurs.Size = new System.Drawing.Size(93, 118);
            this.groupBoxOccurs.TabIndex = 0;
            this.groupBoxOccurs.TabStop = false;
            this.groupBoxOccurs.Text = "Occurs";
            this.radioButtonOnceOnly.AutoSize = true;
            this.radioButtonOnceOnly.Location = new System.Drawing.Point(7, 89);
            this.radioButtonOnceOnly.Name = "radioButtonOnceOnly";
            this.radioButtonOnceOnly.Size = new System.Drawing.Size(81, 19);
            this.radioButtonOnceOnly.TabIndex = 4;
            this.radioButtonOnceOnly.TabStop = true;
            this.radioButtonOnceOnly.Text = "Once Only";
            this.radioButtonOnceOnly.UseVisualStyleBackColor = true;
            this.radioButtonOnceOnly.CheckedChanged += new System.EventHandler(this.radioButtonOnceOnly_CheckedChanged);
            this.radioButtonMonthly.AutoSize = true;
            this.radioButtonMonthly.Location = new System.Drawing.Point(7, 66);
            this.radioButtonMonthly.Name = "radioButtonMonthly";
            this.radioButtonMonthly.Size = new System.Drawing.Size(68, 19);
            this.radioButtonMonthly.TabIndex = 3;
            this.radioButtonMonthly.TabStop = true;
            this.radioButtonMonthly.Text = "Monthly";
            this.radioButtonMonthly.UseVisualStyleBackColor = true;
            this.radioButtonMonthly.CheckedChanged += new System.EventHandler(this.radioButtonMonthly_CheckedChanged);
            this.radioButtonWeekly.AutoSize = true;
            this.radioButtonWeekly.Location = new System.Drawing.Point(7, 43);
            this.radioButtonWeekly.Name = "radioButtonWeekly";
            this.radioButtonWeekly.Size = new System.Drawing.Size(64, 19);
            this.radioButtonWeekly.TabIndex = 2;
            this.radioButtonWeekly.TabStop = true;
            this.radioButtonWeekly.Text = "Weekly";
            this.radioButtonWeekly.UseVisualStyleBackColor = true;
            this.radioButtonWeekly.CheckedChanged += new System.EventHandler(this.radioButtonWeekly_CheckedChanged);
            this.radioButtonDaily.AutoSize = true;
            this.radioButtonDaily.Location = new System.Drawing.Point(7, 20);
            this.radioButtonDaily.Name = "radioButtonDaily";
            this.radioButtonDaily.Size = new System.Drawing.Size(52, 19);
            this.radioButtonDaily.TabIndex = 1;
            this.radioButtonDaily.TabStop = true;
            this.radioButtonDaily.Text = "Daily";
            this.radioButtonDaily.UseVisualStyleBackColor = true;
            this.radioButtonDaily.CheckedChanged += new System.EventHandler(this.radioButtonDaily_CheckedChanged);
            this.groupBoxDetail.Font = new System.Drawing.Font("Microsoft Sans Serif", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.groupBoxDetail.Location = new System.Drawing.Point(112, 13);
            this.groupBoxDetail.Margin = new System.Windows.Forms.Padding(0);
            this.groupBoxDetail.Name = "groupBoxDetail";
            this.groupBoxDetail.Size = new System.Drawing.Size(387, 118);
            this.groupBoxDetail.TabIndex = 5;
            this.groupBoxDetail.TabStop = false;
            this.groupBoxDetail.Text = "Detail";
            this.groupBoxDailyFrequency.Controls.Add((System.Windows.Forms.Control)this.m_dateTimePickerTime);
            this.groupBoxDailyFrequency.Controls.Add((System.Windows.Forms.Control)this.labelOccursOnceAt);
            this.groupBoxDailyFrequency.Font = new System.Drawing.Font("Microsoft Sans Serif", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.groupBoxDailyFrequency.Location = new System.Drawing.Point(13, 138);
            this.groupBoxDailyFrequency.Name = "groupBoxDailyFrequency";
            this.groupBoxDailyFrequency.Size = new System.Drawing.Size(486, 57);
            this.groupBoxDailyFrequency.TabIndex = 6;
            this.groupBoxDailyFrequency.TabStop = false;
            this.groupBoxDailyFrequency.Text = "Daily Frequency";
            this.m_dateTimePickerTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.m_dateTimePickerTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.m_dateTimePickerTime.Location = new System.Drawing.Point(97, 21);
            this.m_dateTimePickerTime.Name = "m_dateTimePickerTime";
            this.m_dateTimePickerTime.ShowUpDown = true;
            this.m_dateTimePickerTime.Size = new System.Drawing.Size(111, 21);
            this.m_dateTimePickerTime.TabIndex = 8;
            this.m_dateTimePickerTime.Value = new System.DateTime(2024, 5, 16, 10, 36, 26, 0);
            this.labelOccursOnceAt.AutoSize = true;
            this.labelOccursOnceAt.Location = new System.Drawing.Point(7, 24);
            this.labelOccursOnceAt.Name = "labelOccursOnceAt";
            this.labelOccursOnceAt.Size = new System.Drawing.Size(88, 15);
            this.labelOccursOnceAt.TabIndex = 7;
            this.labelOccursOnceAt.Text = "Occurs once at";
            this.groupBoxDuration.Controls.Add((System.Windows.Forms.Control)this.dateTimePickerEndDate);
            this.groupBoxDuration.Controls.Add((System.Windows.Forms.Control)this.radioButtonNoEndDate);
            this.groupBoxDuration.Controls.Add((System.Windows.Forms.Control)this.radioButtonEndDate);
            this.groupBoxDuration.Controls.Add((System.Windows.Forms.Control)this.m_labelStartDate);
            this.groupBoxDuration.Controls.Add((System.Windows.Forms.Control)this.m_dateTimePickerStartDate);
            this.groupBoxDuration.Font = new System.Drawing.Font("Microsoft Sans Serif", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.groupBoxDuration.Location = new System.Drawing.Point(13, 202);
            this.groupBoxDuration.Name = "groupBoxDuration";
            this.groupBoxDuration.Size = new System.Drawing.Size(486, 81);
            this.groupBoxDuration.TabIndex = 9;
            this.groupBoxDuration.TabStop = false;
            this.groupBoxDuration.Text = "Duration";
            this.dateTimePickerEndDate.CustomFormat = "dd MMMM yyyy";
            this.dateTimePickerEndDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.dateTimePickerEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerEndDate.Location = new System.Drawing.Point(319, 29);
            this.dateTimePickerEndDate.Name = "dateTimePickerEndDate";
            this.dateTimePickerEndDate.Size = new System.Drawing.Size(151, 21);
            this.dateTimePickerEndDate.TabIndex = 13;
            this.dateTimePickerEndDate.Value = new System.DateTime(2024, 5, 16, 10, 36, 34, 0);
            this.radioButtonNoEndDate.AutoSize = true;
            this.radioButtonNoEndDate.Location = new System.Drawing.Point(234, 53);
            this.radioButtonNoEndDate.Name = "radioButtonNoEndDate";
            this.radioButtonNoEndDate.Size = new System.Drawing.Size(95, 19);
            this.radioButtonNoEndDate.TabIndex = 14;
            this.radioButtonNoEndDate.TabStop = true;
            this.radioButtonNoEndDate.Text = "No End Date";
            this.radioButtonNoEndDate.UseVisualStyleBackColor = true;
            this.radioButtonNoEndDate.CheckedChanged += new System.EventHandler(this.radioButtonNoEndDate_CheckedChanged);
            this.radioButtonEndDate.AutoSize = true;
            this.radioButtonEndDate.Location = new System.Drawing.Point(234, 30);
            this.radioButtonEndDate.Name = "radioButtonEndDate";
            this.radioButtonEndDate.Size = new System.Drawing.Size(76, 19);
            this.radioButtonEndDate.TabIndex = 12;
            this.radioButtonEndDate.TabStop = true;
            this.radioButtonEndDate.Text = "End Date";
            this.radioButtonEndDate.UseVisualStyleBackColor = true;
            this.m_labelStartDate.AutoSize = true;
            this.m_labelStartDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.m_labelStartDate.Location = new System.Drawing.Point(6, 32);
            this.m_labelStartDate.Name = "m_labelStartDate";
            this.m_labelStartDate.Size = new System.Drawing.Size(64, 15);
            this.m_labelStartDate.TabIndex = 10;
            this.m_labelStartDate.Text = "Start Date:";
            this.m_dateTimePickerStartDate.CustomFormat = "dd MMMM yyyy";
            this.m_dateTimePickerStartDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.m_dateTimePickerStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.m_dateTimePickerStartDate.Location = new System.Drawing.Point(75, 29);
            this.m_dateTimePickerStartDate.Name = "m_dateTimePickerStartDate";
            this.m_dateTimePickerStartDate.Size = new System.Drawing.Size(151, 21);
            this.m_dateTimePickerStartDate.TabIndex = 11;
            this.m_dateTimePickerStartDate.Value = new System.DateTime(2024, 5, 16, 0, 0, 0, 0);
            this.m_btnOk.BackColor = System.Drawing.Color.White;
            this.m_btnOk.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 95, 185);
            this.m_btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_btnOk.ForeColor = System.Drawing.Color.Black;
            this.m_btnOk.Location = new System.Drawing.Point(337, 290);
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Size = new System.Drawing.Size(75, 23);
            this.m_btnOk.TabIndex = 15;
            this.m_btnOk.Text = "OK";
            this.m_btnOk.UseVisualStyleBackColor = false;
            this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
            this.m_btnCancel.BackColor = System.Drawing.Color.White;
            this.m_btnCancel.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 95, 185);
            this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_btnCancel.Location = new System.Drawing.Point(418, 290);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
            this.m_btnCancel.TabIndex = 16;
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.UseVisualStyleBackColor = false;
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
            this.imageListCompanyIcon.ImageStream = (System.Windows.Forms.ImageListStreamer) componentResourceManager.GetObject("imageListCompanyIcon.ImageStream");
            this.imageListCompanyIcon.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListCompanyIcon.Images.SetKeyName(0, "nucleus.ico");
            this.imageListCompanyIcon.Images.SetKeyName(1, "obveza-favicon-48x48.ico");
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(513, 323);
            this.Controls.Add((System.Windows.Forms.Control)this.m_btnOk);
            this.Controls.Add((System.Windows.Forms.Control)this.m_btnCancel);
            this.Controls.Add((System.Windows.Forms.Control)this.groupBoxDuration);
            this.Controls.Add((System.Windows.Forms.Control)this.groupBoxDailyFrequency);
            this.Controls.Add((System.Windows.Forms.Control)this.groupBoxDetail);
            this.Controls.Add((System.Windows.Forms.Control)this.groupBoxOccurs);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = (System.Drawing.Icon) componentResourceManager.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "JobSchedule";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Job Schedule";
            this.groupBoxOccurs.ResumeLayout(false);
            this.groupBoxOccurs.PerformLayout();
            this.groupBoxDailyFrequency.ResumeLayout(false);
            this.groupBoxDailyFrequency.PerformLayout();
            this.groupBoxDuration.ResumeLayout(false);
            this.groupBoxDuration.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
