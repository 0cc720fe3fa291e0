/*
 * Gathers migration filter settings (a date range, file-type include or exclude masks, a download
 * timeout and version options) and turns them into an IMigrationFilter. The CheckedChanged
 * handlers enable the dependent controls only while their parent option is selected, and the
 * constructor sets the starting disabled state and default values. Isvalid and GetFilters read the
 * same controls and keep no other state, so Isvalid can be run first to reject incomplete settings
 * before GetFilters builds the filter. Each event handler and both public methods catch exceptions
 * and log them through CLogger instead of letting them escape.
 */
using System;
using System.Windows.Forms;
using CloudInterfaces;
namespace CloudGUI
{
    public partial class CFormFilters : UserControl
    {
        /// <summary>
        /// Disables the date pickers and the file-mask radio buttons and text boxes because their
        /// parent checkboxes start unchecked.
        /// </summary>
        public CFormFilters()
        {
            InitializeComponent();

            dateTimePickerStartDate.Enabled = false;
            dateTimePickerEndDate.Enabled = false;
            radioBtnExcludeFile.Enabled = false;
            radioBtnIncludeFile.Enabled = false;

            textBoxExcludeFile.Enabled = false;
            textBoxIncludeFile.Enabled = false;

            // Index 6 selects "20 Min". The list is DropDownList, so without a selection its Text
            // would be empty and the timeout parse in GetFilters would throw.
            comboBoxTimeOut.SelectedIndex = 6;
            // Both pickers start on today, so the default range covers a single day once
            // GetFilters stretches the end to 23:59:59.
            dateTimePickerEndDate.Value = System.DateTime.Now;
            dateTimePickerStartDate.Value = System.DateTime.Now;


            // Setting Checked raises radioButton2_CheckedChanged, which enables the version count.
            // The count is disabled again below because IncludeVersionsCheckBox starts unchecked.
            IncludeMostRecentVersionsRadioBtn.Checked = true;
            NumberOfVersionsnumericUpDown.Value = 1;
            NumberOfVersionsnumericUpDown.Enabled = false;

        }
        private void checkBoxFileModificationDate_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (checkBoxFileModificationDate.Checked)
                {
                    dateTimePickerStartDate.Enabled = true;
                    dateTimePickerEndDate.Enabled = true;

                }
                else
                {
                    dateTimePickerStartDate.Enabled = false;
                    dateTimePickerEndDate.Enabled = false;

                }
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// When checked, only the text box of an already selected radio button is enabled. If
        /// neither radio is selected, both text boxes stay disabled until one is picked. Unchecking
        /// disables all four controls.
        /// </summary>
        private void checkBoxFileTypeMasks_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (checkBoxFileTypeMasks.Checked)
                {
                    radioBtnExcludeFile.Enabled = true;
                    radioBtnIncludeFile.Enabled = true;

                    if (radioBtnExcludeFile.Checked)
                    {
                        textBoxExcludeFile.Enabled = true;

                    }
                    else if (radioBtnIncludeFile.Checked)
                    {
                        textBoxIncludeFile.Enabled = true;
                    }
                }
                else
                {
                    radioBtnExcludeFile.Enabled = false;
                    radioBtnIncludeFile.Enabled = false;

                    textBoxExcludeFile.Enabled = false;
                    textBoxIncludeFile.Enabled = false;

                }
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Checked is not tested, so the same enabling runs whether Exclude was just selected or
        /// just cleared.
        /// </summary>
        private void radioBtnExcludeFile_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                textBoxExcludeFile.Enabled = true;
                textBoxIncludeFile.Enabled = false;
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        private void radioBtnIncludeFile_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                textBoxIncludeFile.Enabled = true;
                textBoxExcludeFile.Enabled = false;
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Builds a new CMigrationFilter on each call and returns null if any step throws,
        /// including the timeout parse.
        /// </summary>
        public IMigrationFilter GetFilters()
        {
            try
            {
                IMigrationFilter filter = new CMigrationFilter();

                filter.SetDateModificationCheck(checkBoxFileModificationDate.Checked);
                filter.SetFileTypeCheck(checkBoxFileTypeMasks.Checked);
                // The start is cut to midnight and the end is pushed to 23:59:59 of its day, so
                // both end days are included. For example, a start picked at 14:10 becomes 00:00,
                // and an end at 09:00 becomes 23:59:59.
                filter.SetStartDate(dateTimePickerStartDate.Value.Date);
                filter.SetEndDate(dateTimePickerEndDate.Value.Date + new TimeSpan(23, 59, 59));
                // Only the selected mask text is passed, exactly as typed (for example
                // "*.doc,*.xls,*.pdf"), and the other mask is set to empty. This happens even when
                // the mask checkbox is off, because SetFileTypeCheck carries that flag separately.
                if (radioBtnExcludeFile.Checked)
                {
                    filter.SetExcludeFileType(textBoxExcludeFile.Text);
                    filter.SetIncludeFileType("");
                }
                else if (radioBtnIncludeFile.Checked)
                {
                    filter.SetIncludeFileType(textBoxIncludeFile.Text);
                    filter.SetExcludeFileType("");
                }
                else
                {
                    filter.SetExcludeFileType("");
                    filter.SetIncludeFileType("");
                }

                // "20 Min" splits into "20" and "Min", so SetTimeOut receives 20.
                string[] strValue = comboBoxTimeOut.Text.Split(' ');
                filter.SetTimeOut(System.Convert.ToInt32(strValue[0]));

                // When versions are not included, no version setter is called, and the filter
                // keeps whatever defaults CMigrationFilter has. The count is passed only in the
                // most-recent branch, cast from the decimal control value, which lies between 1
                // and 50.
                if(IncludeVersionsCheckBox.Checked)
                {
                    filter.SetIncludeVersionCheck(true);

                    if (IncludeAllVersionRadioBtn.Checked)

                    {
                        filter.SetAllVersionsCheck(true);
                    }
                    else  if (IncludeMostRecentVersionsRadioBtn.Checked)
                        
                    {
                        filter.SetIncludeMostRecentVersionsCheck(true);
                        filter.SetNumberOfRecentVersions((int)NumberOfVersionsnumericUpDown.Value);
                    }
                }

                return filter;
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                return null;
            }
        }

        /// <summary>
        /// Applies the rules in order and stops at the first failure, putting its message in
        /// rstrErr and returning false. On success rstrErr is left unchanged. If an exception
        /// occurs, it returns false without setting a message.
        /// </summary>
        public bool Isvalid(ref string rstrErr)
        {
            try
            {
                if (checkBoxFileModificationDate.Checked)
                {
                    // The start's full value, including its time, is compared with the end of the
                    // end date's day. Any start on the same day as the end therefore passes, and
                    // only a start on a later day fails.
                    if (dateTimePickerStartDate.Value > dateTimePickerEndDate.Value.Date + new TimeSpan(23, 59, 59))
                    {
                        rstrErr = "End date must be equal or greater than Start date.";
                        return false;

                    }
                }
                if (checkBoxFileTypeMasks.Checked)
                {
                    // The designer gives neither radio button a default Checked state, so it is
                    // possible that no file-type option has been picked.
                    if ((!radioBtnExcludeFile.Checked) && (!radioBtnIncludeFile.Checked))
                    {
                        rstrErr = "Please select Exclude or Include File Type.";
                        return false;
                    }
                    else if ((radioBtnExcludeFile.Checked) && (textBoxExcludeFile.Text == ""))
                    {
                        rstrErr = "Please enter the Exclude file extension.";
                        return false;

                    }
                    else if ((radioBtnIncludeFile.Checked) && (textBoxIncludeFile.Text == ""))
                    {
                        rstrErr = "Please enter the Include file extension.";
                        return false;

                    }
                }
                if (IncludeVersionsCheckBox.Checked)
                {
                    if ((!IncludeAllVersionRadioBtn.Checked) && (!IncludeMostRecentVersionsRadioBtn.Checked))
                    {
                        rstrErr = "Please select Include all versions Or Include most  recent  versions.";
                        return false;
                    }
                    else if ((IncludeMostRecentVersionsRadioBtn.Checked) && (NumberOfVersionsnumericUpDown.Value == 0))
                    {
                        rstrErr = "Please select most recent version greater than Zero.";
                        return false;
                    }
                }

                return true;
            }

            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                return false;
            }
        }

        /// <summary>
        /// Enables both version radio buttons, but the count only while "most recent" is the
        /// selected option, so the count is not editable under "all versions".
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            try
            {               
                if (IncludeVersionsCheckBox.Checked)
                {
                    IncludeAllVersionRadioBtn.Enabled = true;
                    IncludeMostRecentVersionsRadioBtn.Enabled = true;
                    if(IncludeMostRecentVersionsRadioBtn.Checked)
                    {
                        NumberOfVersionsnumericUpDown.Enabled = true;
                    }
                    else
                    {
                        NumberOfVersionsnumericUpDown.Enabled = false;
                    }
                    
                }
                else
                {
                    NumberOfVersionsnumericUpDown.Enabled = false;
                    IncludeAllVersionRadioBtn.Enabled = false;
                    IncludeMostRecentVersionsRadioBtn.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Also runs when Include All Versions is selected, because that unchecks this sibling
        /// radio button in the same group box. The count is then disabled.
        /// </summary>
        private void radioButton2_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if(IncludeMostRecentVersionsRadioBtn.Checked)
                {
                    NumberOfVersionsnumericUpDown.Enabled = true;                    
                }
                else
                {
                    NumberOfVersionsnumericUpDown.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }
    }
}
