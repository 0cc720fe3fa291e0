/*
 * Lists the objects stored in one backup folder so the user can tick which ones to restore.
 * CheckFolder first checks a chosen backup: it reads the Status in BackUpInfo.xml under
 * Configuration and looks for the Configuration, Data and Metadata subfolders. EnumerateFolder
 * then fills m_ObjectList and the grid from the subfolders of the chosen process folder, using
 * Configuration/ObjectInfo.json to mark data objects as creatable or not. m_ObjectList is the
 * state that outlives the grid: the filter combo, search box and Select All handlers rebuild rows
 * from it, and checkbox edits write back into its Selected flags. Callers then use
 * CheckSelectedCount to require a tick and GetSelectedObjectList to read the ticked items, and
 * every path goes through FolderLongPath or fileLongPath before it touches the file system.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using CloudInterfaces;
using Newtonsoft.Json;
using SalesforceHelper;

namespace SalesForceRestore
{
    public partial class CSelectRestoreObject : UserControl
    {
        /// <summary>
        /// Master list for the current backup folder. The grid shows only a filtered view of it and
        /// is cleared and refilled often, so a tick survives a rebuild only through the Selected
        /// flag stored here.
        /// </summary>
        List<ObjectInfo> m_ObjectList = new List<ObjectInfo>();
        int iLastSearchLength;
        /// <summary>
        /// Text last typed into the search box, used as the case-insensitive substring filter on
        /// object names.
        /// </summary>
        string strLastSearch = "";
        bool bChecked;
        public CSelectRestoreObject()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns true when the backup can serve the chosen process. With Status "Completed", all
        /// three of Configuration, Data and Metadata must exist as subfolders. With any other
        /// status, only the subfolder named by m_SelectedProcess must exist, and any Error text is
        /// shown first. Each failing path shows a message box and leaves IsExists false. Exceptions
        /// are logged, and the current IsExists is returned.
        /// </summary>
        public bool CheckFolder(string SourcePath,string SelectedBackup,string m_SelectedProcess,string MessageTitle)
        {
            bool IsExists = false;
            try
            {
                string BackupPath = Path.Combine(SourcePath, SelectedBackup);
                FolderLongPath(ref BackupPath);
                List<string> folderlist = Directory.EnumerateDirectories(BackupPath).ToList();
                // Subfolder names a completed backup must have; they are compared below with
                // exact, case-sensitive equality on the folder name.
                string[] SalesforceBackup = new string[] { "Configuration", "Data", "Metadata" };
                // Takes the first subfolder whose full path contains "Configuration" anywhere,
                // which is a substring test on the whole path and not the exact name test used
                // later.
                string folderPath = folderlist.Where(x => x.Contains("Configuration")).FirstOrDefault();
                if (folderPath != null)
                {
                    FolderLongPath(ref folderPath);
                    // BackUpInfo.xml is found by a substring match on the full file path, and the
                    // first match is taken.
                    string strBackupInfo = Directory.EnumerateFiles(folderPath).Where(x => x.Contains("BackUpInfo.xml")).FirstOrDefault();
                    if (strBackupInfo != null)
                    {
                        fileLongPath(ref strBackupInfo);
                        XElement BackUpDetails;
                        XElement ErrorDetails = null;
                        string StatusElement;
                        using (FileStream fs = new FileStream(strBackupInfo, FileMode.Open, FileAccess.Read))
                        {
                             // Only the first Status and the first Error under Root/BackUpDetails
                             // are read. If BackUpDetails or Status is absent, the exception that
                             // follows is caught below and false is returned.
                             BackUpDetails = XDocument.Load(fs).Root.Element("BackUpDetails");
                             var vStatus = BackUpDetails.Elements("Status");
                             ErrorDetails = BackUpDetails.Elements("Error").FirstOrDefault();
                             StatusElement = vStatus.FirstOrDefault().Value;
                            
                        }
                        if (StatusElement!= null)
                        {
                            if(StatusElement == "Completed")
                            {
                                // IsExists is reset for each required name, so once the loop ends
                                // it is true only if every name was found. Example: with
                                // Configuration and Data present, the first two names set it true,
                                // Metadata leaves it false, the loop stops and the message is
                                // shown.
                                foreach(string backup in SalesforceBackup)
                                {
                                    IsExists = false;
                                    foreach (string folder in folderlist)
                                    {
                                        if (Path.GetFileNameWithoutExtension(folder) == backup)
                                        {
                                            IsExists = true;
                                            break;
                                        }
                                    }
                                    if (!IsExists)
                                    {
                                        break;
                                    }
                                }
                                if (!IsExists)
                                {
                                    MessageBox.Show("Selected path and backup does not have related data", MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }
                            }
                            else
                            {
                                // Any status other than "Completed" is treated as a partial
                                // backup. The error reason is shown only when an Error element
                                // exists.
                                if (ErrorDetails != null)
                                {
                                    MessageBox.Show("It is a partially Completed backup, so some data and metadata Object not be restoreable or not available in this backup.\n Reason :" + ErrorDetails.Value, MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }

                                // For a partial backup, only the folder of the selected process is
                                // required here.
                                foreach (string folder in folderlist)
                                {
                                    if (Path.GetFileNameWithoutExtension(folder) == m_SelectedProcess)
                                    {
                                        IsExists = true;
                                        break;
                                    }
                                }
                                if (!IsExists)
                                {
                                    MessageBox.Show("Partially backup does not contain " + m_SelectedProcess + " backup.", MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);

                                }
                            }
                            
                        }
                    }
                    else
                    {
                        MessageBox.Show("The backup may not be in the proper format ,or it may be terminate abnormally.", MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        IsExists = false;
                    }
                }
                else
                {
                    MessageBox.Show("The backup may not be in the proper format ,or it may be terminate abnormally.", MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    IsExists = false;
                }
            }
            catch (Exception ex)
            {
                // Joins the messages of the whole inner-exception chain. Because ex is reassigned,
                // the stack trace logged is that of the innermost exception. Every other catch
                // block in this control repeats this pattern except the Select All handler.
                string strMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMessage += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strMessage, ex.StackTrace, DateTime.Now));
            }
            return IsExists;
        }

        /// <summary>
        /// Enumarete the folders based on backup type to populate in datagridview
        /// </summary>
        public void EnumerateFolder(string m_SourcePath,string m_SelectedBackUp,string m_SelectedProcess)
        {
            try
            {
                // Unticking Select All here raises CbSelectAll_CheckedChanged if it was ticked.
                // That clears the old rows and the old list flags before the list is rebuilt.
                CbSelectAll.Checked = false;
                string Process ="";
                // Any process other than "Data" is labelled "Metadata" in the grid. The folder
                // that is read is still the one named by m_SelectedProcess.
                if (m_SelectedProcess == "Data")
                {
                    Process = "Data";
                }
                else
                {
                    Process = "Metadata";
                }
                // The list is emptied at once. The grid rows are cleared only when the process
                // folder has at least one subfolder.
                m_ObjectList.Clear();
                string BackupPath = Path.Combine(m_SourcePath, m_SelectedBackUp, m_SelectedProcess);
                FolderLongPath(ref BackupPath);
                List<string> folderlist = Directory.EnumerateDirectories(BackupPath).ToList();
                if (folderlist.Count > 0)
                {
                    dgSelectObject.Rows.Clear();
                    int index = 0;
                    if (Process == "Data")
                    {

                        string SourceConfigPath = Path.Combine(m_SourcePath, m_SelectedBackUp, "Configuration");
                        FolderLongPath(ref SourceConfigPath);

                        // Data rows are added only inside the match for a file named exactly
                        // ObjectInfo.json in Configuration. Without that file, no data objects are
                        // listed.
                        foreach (string path in Directory.EnumerateFiles(SourceConfigPath))
                        {
                            string strDataInfoCfgPath = path;
                            fileLongPath(ref strDataInfoCfgPath);
                            if (Path.GetFileName(strDataInfoCfgPath) == "ObjectInfo.json")
                            {
                                // Descriptors for each object, used below to decide whether a
                                // subfolder's object is creatable.
                                List<ObjectInfo> objInfoList = JsonConvert.DeserializeObject<List<ObjectInfo>>(File.ReadAllText(strDataInfoCfgPath));
                                foreach (string folder in folderlist)
                                {
                                    ObjectInfo objInfo = new ObjectInfo();
                                    var strDataPath = folder;
                                    FolderLongPath(ref strDataPath);
                                    var vDataFileslist = Directory.EnumerateFiles(strDataPath).ToList();
                                    // Subfolders that hold no files get neither a grid row nor a
                                    // list entry.
                                    if (vDataFileslist.Count > 0)
                                    {
                                        // The object name is the subfolder name.
                                        // GetFileNameWithoutExtension drops anything after the
                                        // last dot, so a folder named "a.b" is looked up as "a".
                                        string ObjectName = Path.GetFileNameWithoutExtension(strDataPath);
                                        ObjectInfo objectInfo = objInfoList.Where(x => x.ObjectName == ObjectName).FirstOrDefault();
                                        // An object is Creatable only when its JSON entry exists
                                        // and both Createable and Updateable are true. A missing
                                        // entry or either flag false makes it Not Creatable.
                                        if (objectInfo != null && objectInfo.Createable && objectInfo.Updateable)
                                        {
                                            index = dgSelectObject.Rows.Add(false, ObjectName, Process, "Creatable");
                                            objInfo.Createable = true;
                                            objInfo.ObjectName = ObjectName;
                                            objInfo.Selected = false;
                                            objInfo.ObjectType = Process;
                                        }

                                        else
                                        {

                                            index = dgSelectObject.Rows.Add(false, ObjectName, Process, "Not Creatable");
                                            // Rows.Add returns the new row's index, which is used
                                            // here to reach its Select cell. The cell is made
                                            // read-only and grey (211,211,211) so the row cannot
                                            // be ticked, and the same styling is applied whenever
                                            // rows are rebuilt.
                                            DataGridViewCheckBoxCell cb = (DataGridViewCheckBoxCell)dgSelectObject.Rows[index].Cells["Select"];
                                            cb.Value = false;
                                            cb.ReadOnly = true;
                                            cb.Style.BackColor = Color.FromArgb(211, 211, 211);
                                            objInfo.Createable = false;
                                            objInfo.ObjectName = ObjectName;
                                            objInfo.Selected = false;
                                            objInfo.ObjectType = Process;

                                        }
                                        // List entries and grid rows are added in the same order,
                                        // so m_ObjectList matches the unfiltered grid.
                                        m_ObjectList.Add(objInfo);
                                    }

                                }

                            }
                        }


                    }
                    else
                    {

                        // Metadata subfolders are always listed as Creatable, with no JSON lookup
                        // and no check for empty folders.
                        foreach (string folder in folderlist)
                        {
                            var strDataPath = folder;
                            FolderLongPath(ref strDataPath);
                            ObjectInfo objInfo = new ObjectInfo();
                            string ObjectName = Path.GetFileNameWithoutExtension(folder);
                            index = dgSelectObject.Rows.Add(false, ObjectName, Process, "Creatable");
                            objInfo.Createable = true;
                            objInfo.ObjectName = ObjectName;
                            objInfo.Selected = false;
                            objInfo.ObjectType = Process;
                            m_ObjectList.Add(objInfo);

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string strMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMessage += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strMessage, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Reads m_ObjectList rather than the grid, so ticks on rows hidden by the filter or search
        /// still count. The returned list is new, but it holds the same ObjectInfo instances.
        /// </summary>
        public List<ObjectInfo> GetSelectedObjectList()
        {
            List<ObjectInfo> m_SelectedObjectList = new List<ObjectInfo>();
            try
            {
                m_SelectedObjectList = m_ObjectList.Where(x => x.Selected == true).ToList();
               
            }
            catch (Exception ex)
            {
                string strMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMessage += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strMessage, ex.StackTrace, DateTime.Now));
            }
            return m_SelectedObjectList;
        }

        /// <summary>
        /// Scans only the rows now in the grid, column 0, and stops at the first ticked one. When
        /// nothing is ticked, including when the grid is empty, it shows a prompt and returns
        /// false.
        /// </summary>
        public bool CheckSelectedCount(string MessageTitle)
        {
            bool IsSelected = false;
            try
            {
                for (int i = 0; i < dgSelectObject.Rows.Count; i++)
                {
                    if ((bool)dgSelectObject.Rows[i].Cells[0].Value)
                    {
                        IsSelected = true;
                        break;
                    }
                }
                if (!IsSelected)
                {
                    MessageBox.Show("Please select at least one object to restore.", MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);

                }
            }
            catch (Exception ex)
            {
                string strMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMessage += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strMessage, ex.StackTrace, DateTime.Now));
            }
            return IsSelected;
        }

        /// <summary>
        /// Setting index 0 raises filterCombo_SelectedIndexChanged, which draws every item of
        /// m_ObjectList.
        /// </summary>
        private void CSelectRestoreObject_Load(object sender, EventArgs e)
        {
            filterCombo.SelectedIndex = 0;
            CbSelectAll.Checked = false;
        }

        /// <summary>
        /// Rebuilds the grid from m_ObjectList for the combo index: 0 shows all items, 1 shows
        /// creatable items only, and 2 shows not creatable items only, in the order of the combo
        /// items. Each tick comes from the item's Selected flag. The search text is not applied
        /// here.
        /// </summary>
        private void filterCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                dgSelectObject.Rows.Clear();
               
                if (filterCombo.SelectedIndex == 0)
                {
                    int index = 0;
                    foreach (ObjectInfo list in m_ObjectList)
                    {
                        string CreateableInfo = "";
                        if (list.Createable)
                        {
                            CreateableInfo = "Creatable";
                        }
                        else
                        {
                            CreateableInfo = "Not Creatable";
                        }
                         index = dgSelectObject.Rows.Add(list.Selected, list.ObjectName, list.ObjectType, CreateableInfo);
                        if (!list.Createable)
                        {
                            DataGridViewCheckBoxCell cb = (DataGridViewCheckBoxCell)dgSelectObject.Rows[index].Cells["Select"];
                            cb.Value = false;
                            cb.ReadOnly = true;
                            cb.Style.BackColor = Color.FromArgb(211, 211, 211);
                        }
                    }
                }
                else if (filterCombo.SelectedIndex == 1)
                {
                    // Creatable rows need no read-only styling, so their row index is not kept.
                    foreach (ObjectInfo list in m_ObjectList)
                    {
                        string CreateableInfo = "";
                        if (list.Createable)
                        {
                            CreateableInfo = "Creatable";
                            dgSelectObject.Rows.Add(list.Selected, list.ObjectName, list.ObjectType, CreateableInfo);
                            
                        }
                        
                    }
                }
                else if (filterCombo.SelectedIndex == 2)
                {
                    int index = 0;
                    foreach (ObjectInfo list in m_ObjectList)
                    {
                        string CreateableInfo = "";
                        if (!list.Createable)
                        {
                            CreateableInfo = " Not Creatable";
                            index = dgSelectObject.Rows.Add(list.Selected, list.ObjectName, list.ObjectType, CreateableInfo);
                            DataGridViewCheckBoxCell cb = (DataGridViewCheckBoxCell)dgSelectObject.Rows[index].Cells["Select"];
                            cb.Value = false;
                            cb.ReadOnly = true;
                            cb.Style.BackColor = Color.FromArgb(211, 211, 211);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string strMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMessage += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strMessage, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// The edit is committed here so that the cell Value reflects the new tick at once;
        /// otherwise it changes only when the cell is left. The object is looked up by the name in
        /// column 1, and only the first item with that name is updated. It handles CellContentClick
        /// too, as Mono raises no dirty-state change for a checkbox click.
        /// </summary>
        private void dgSelectObject_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            try
            {
                // Only column 0, the Select checkbox, is handled; clicks on other columns leave
                // m_ObjectList unchanged.
                if (dgSelectObject.CurrentCell.ColumnIndex == 0) //Your checkbox column index
                {
                    dgSelectObject.CommitEdit(DataGridViewDataErrorContexts.Commit);
                    if ((bool)dgSelectObject.CurrentCell.Value)
                    {
                        int selectedRowIndex = dgSelectObject.CurrentCell.RowIndex;
                        string Object = dgSelectObject.Rows[selectedRowIndex].Cells[1].Value.ToString();
                        // If no item has that name, FirstOrDefault returns null, and the resulting
                        // exception is logged by the catch below.
                        m_ObjectList.Where(x => x.ObjectName == Object).FirstOrDefault().Selected = true;

                    }
                    else
                    {
                        int selectedRowIndex = dgSelectObject.CurrentCell.RowIndex;
                        string Object = dgSelectObject.Rows[selectedRowIndex].Cells[1].Value.ToString();
                        m_ObjectList.Where(x => x.ObjectName == Object).FirstOrDefault().Selected = false;
                    }
                }
            }
            catch (Exception ex)
            {
                string strMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMessage += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strMessage, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Rebuilds the grid from m_ObjectList, keeping names that contain the typed text (both
        /// lower-cased) and that also pass the current filter. Example: typing "acc" keeps
        /// "MyAccount". An empty string matches every name, so clearing the box shows the whole
        /// filtered list. The placeholder text is skipped so that restoring it does not filter
        /// anything.
        /// </summary>
        private void searchtb_TextChanged(object sender, EventArgs e)
        {
            try
            {
                
                dgSelectObject.SuspendLayout();
                if (searchtb.Text != "Search by Object Name")
                {
                    iLastSearchLength = searchtb.Text.Length;
                    strLastSearch = searchtb.Text;
                    dgSelectObject.Rows.Clear();
                    List<ObjectInfo> ObjList = new List<ObjectInfo>();
                    int index = 0;
                    if (filterCombo.SelectedIndex == 0)
                    {
                        ObjList = m_ObjectList.AsParallel().Where(x => x.ObjectName.ToLower().Contains(strLastSearch.ToLower())).ToList();

                    }
                    else if (filterCombo.SelectedIndex == 1)
                    {
                        ObjList = m_ObjectList.AsParallel().Where(x => x.ObjectName.ToLower().Contains(strLastSearch.ToLower())).Where(x => x.Createable == true).ToList();
                    }
                    else if (filterCombo.SelectedIndex == 2)
                    {
                        ObjList = m_ObjectList.AsParallel().Where(x => x.ObjectName.ToLower().Contains(strLastSearch.ToLower())).Where(x => x.Createable == false).ToList();
                    }
                    foreach (ObjectInfo list in ObjList)
                    {
                        string CreateableInfo = "";
                        if (list.Createable)
                        {
                            CreateableInfo = "Creatable";
                        }
                        else
                        {
                            CreateableInfo = "Not Creatable";
                        }
                        index = dgSelectObject.Rows.Add(list.Selected, list.ObjectName, list.ObjectType, CreateableInfo);
                        if (!list.Createable)
                        {
                            DataGridViewCheckBoxCell cb = (DataGridViewCheckBoxCell)dgSelectObject.Rows[index].Cells["Select"];
                            cb.Value = false;
                            cb.ReadOnly = true;
                            cb.Style.BackColor = Color.FromArgb(211, 211, 211);
                        }
                    }
                } 
                dgSelectObject.ResumeLayout();
            }
            catch (Exception ex)
            {
                string strMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMessage += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strMessage, ex.StackTrace, DateTime.Now));
            }
        }

        private void searchtb_Click(object sender, EventArgs e)
        {
            // A gray fore colour marks the placeholder. The first click clears it and switches to
            // black, and clearing it raises TextChanged with an empty search, which redraws every
            // filtered item.
            if (searchtb.ForeColor == Color.Gray)
            {
                searchtb.Text = "";
                searchtb.ForeColor = Color.Black;
            }
        }

        private void searchtb_Enter(object sender, EventArgs e)
        {
            // Does the same as the click handler when focus arrives by keyboard, so the
            // placeholder is cleared either way.
            if (searchtb.ForeColor == Color.Gray)
            {
                searchtb.Text = "";
                searchtb.ForeColor = Color.Black;
            }
        }

        private void searchtb_Leave(object sender, EventArgs e)
        {
            // Restores the placeholder only when the box is left empty. The TextChanged that
            // follows is ignored because of the placeholder check.
            if (string.IsNullOrEmpty(searchtb.Text))
            {
                searchtb.ForeColor = Color.Gray;
                searchtb.Text = "Search by Object Name";
            }
        }

        private void CSelectRestoreObject_VisibleChanged(object sender, EventArgs e)
        {
            // Restores the placeholder each time visibility changes. The grid keeps its current
            // rows, because TextChanged ignores the placeholder.
            searchtb.ForeColor = Color.Gray;
            searchtb.Text = "Search by Object Name";
        }

        /// <summary>
        /// Sets every editable Select cell in the displayed grid, and the Selected flag of every
        /// creatable item in m_ObjectList, including items hidden by the filter or search. Not
        /// creatable rows and items are left as they are. Errors here are caught but not logged.
        /// </summary>
        private void CbSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
               
                foreach (DataGridViewRow x in dgSelectObject.Rows)
                {
                    DataGridViewCheckBoxCell cb = (DataGridViewCheckBoxCell)x.Cells["Select"];
                    if (!cb.ReadOnly)
                        cb.Value = CbSelectAll.Checked;
                }

                m_ObjectList.Where(x => x.Createable).AsParallel().ForAll(x => x.Selected = CbSelectAll.Checked);
             
            }
            catch (Exception ex)
            {
               string strMessage = ex.Message;
            }
        }

        /// <summary>
        /// Checks Is Network path exists
        /// </summary>
        /// <param name="strLongPath">Log path of the process</param>
        public bool IsNetworkPathForLogPathExist(string strLongPath)
        {
            // Returns true when the path starts with at least one backslash. Leading backslashes
            // are stripped one by one from the local copy only, so the caller's string is
            // unchanged. An empty path throws inside the loop, which is logged, and false is
            // returned.
            bool success = false;
            try
            {
                while (true)
                {
                    if (string.Compare(strLongPath.Substring(0, 1), @"\", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        strLongPath = strLongPath.Substring(1);
                        success = true;
                        continue;
                    }

                    break;
                }
            }
            catch (Exception ex)
            {
                string strMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMessage += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strMessage, ex.StackTrace, DateTime.Now));
            }
            return success;
        }

        /// <summary>
        /// Checks Path Long length if more than 248 
        /// then convert it into long path 
        /// </summary>
        public void FolderLongPath(ref string strLongPath)
        {
            try
            {
                bool bisLongPathExists = false;
                bool bisLongUnCPathExists = false;
                // Paths shorter than 248 characters are returned unchanged.
                if (strLongPath.Length >= 248)
                {
                    if (IsNetworkPathForLogPathExist(strLongPath))
                    {
                        // A path that starts with a backslash loses its first two characters and
                        // gets \\?\UNC\ in front; for example, \\srv\share\... becomes
                        // \\?\UNC\srv\share\.... A path that already starts with \\?\ also begins
                        // with a backslash, so it takes this branch and is left as it is.
                        if (strLongPath.Substring(0, 4) != @"\\?\" && !strLongPath.Contains(@"\\?\UNC\") && !bisLongUnCPathExists && !bisLongPathExists)
                        {
                            strLongPath = strLongPath.Substring(2);
                            strLongPath = @"\\?\UNC\" + strLongPath;
                            bisLongUnCPathExists = true;
                        }
                    }
                    else
                    {
                        if (!bisLongPathExists)
                        {
                            // A long path that does not start with a backslash, such as C:\...,
                            // simply gets \\?\ in front.
                            strLongPath = @"\\?\" + strLongPath;
                            bisLongPathExists = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string strMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMessage += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strMessage, ex.StackTrace, DateTime.Now));
            }

        }

        /// <summary>
        /// Checks File Long length if more than 260 
        /// then convert it into long path 
        /// </summary>
        public void fileLongPath(ref string FilePath)
        {
            try
            {
                // Paths of 260 characters or more are changed; shorter ones are returned
                // unchanged. A path already starting with \\?\ is left alone.
                if (FilePath.Length >= 260)
                {
                    if (FilePath.Substring(0, 4) != @"\\?\")
                    {
                        // A path starting with \\ becomes \\?\UNC\ followed by the rest of the
                        // path, unless it already contains that prefix.
                        if (FilePath.Substring(0, 2) == @"\\")
                        {
                            if (!FilePath.Contains(@"\\?\UNC\"))
                            {
                                string str = FilePath.Substring(2);
                                str = @"\\?\UNC\" + str;
                                FilePath = str;
                            }
                        }
                        else
                        {
                            // Any other long path gets \\?\ prepended; for example, a
                            // 300-character C:\... path becomes \\?\C:\....
                            string str = @"\\?\" + FilePath;
                            FilePath = str;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string strMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMessage += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strMessage, ex.StackTrace, DateTime.Now));
            }
        }
    }


}
