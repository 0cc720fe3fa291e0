/*
 * Shows a checkable, searchable list of cloud objects and returns the ones the user ticked.
 * AddItemInListView must run first: it stores the full object list and builds a dictionary from
 * object id to checked state, and every other method reads those two fields. A search rebuilds the
 * list view from scratch, so the dictionary holds the selection, not the list view items. Each
 * item's Tag carries its object id so check events update the right entry, and GetSelectedObjects
 * reads only the dictionary.
 */
using CloudInterfaces;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CloudGUI
{
    public partial class CFormRootEnumaration : UserControl
    {
        /// <summary>
        /// The full list given to AddItemInListView; the list view may show only a filtered part of
        /// it.
        /// </summary>
        List<CloudInterfaces.ICloudObject> m_listCloudObject = null;
        /// <summary>
        /// Checked state per object id, kept for every object, including those the current search
        /// hides.
        /// </summary>
        Dictionary<string, bool> m_dCloudBoject = null;
        
        public CFormRootEnumaration()
        {
            InitializeComponent();
         }

        public void AddItemInListView(List<CloudInterfaces.ICloudObject> listCloudObject)
        {
            try
            {
                // A new dictionary drops any selection made on an earlier list.
                m_dCloudBoject = new Dictionary<string, bool>();
                // Clearing the search box makes the new list start unfiltered; the Clear below
                // removes anything a TextChanged rebuild added.
                textBoxSearch.Text = "";
                m_listView.Items.Clear();
                m_listCloudObject = listCloudObject;
                foreach(var cloudObject in listCloudObject)
                {
                    // A duplicate id makes Add throw, which jumps to the catch, so only the
                    // objects before it are listed.
                    m_dCloudBoject.Add(cloudObject.GetId(), false);
                    ListViewItem item = new ListViewItem(new string[] { cloudObject.GetName() });
                    // Each object starts as NoDownload, matching its unchecked item.
                    cloudObject.SetCheckState(CloudInterfaces.DownloadType.NoDownload);
                    item.Tag = cloudObject.GetId();
                    m_listView.Items.Add(item);
                }
                // If Select All was ticked, unticking it raises its handler, which writes false to
                // every entry again.
                checkBoxSelectAll.Checked = false;
            }
            catch(Exception ex)
            {
                var obj = CLogger.GetInstance();
                obj.WriteErrorLog(String.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        public void AddHeading(string strHeading)
        {
            try
            {
                m_label.Text = "Directories: " + strHeading;
                
            }
            catch(Exception e)
            {
                var obj = CLogger.GetInstance();
                obj.WriteErrorLog(String.Format(" {0} {1}  {2}", e.Message, e.StackTrace, DateTime.Now));
            }
        }
         
        /// <summary>
        /// Applies the box to all objects, including ones the search hides; setting item.Checked
        /// then raises ItemChecked, which writes the same value to the dictionary.
        /// </summary>
        private void checkBoxSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                foreach(var cloudObject in m_listCloudObject)
                {
                    m_dCloudBoject[cloudObject.GetId()] = checkBoxSelectAll.Checked;
                }

                foreach (ListViewItem item in m_listView.Items)
                {
                    item.Checked = checkBoxSelectAll.Checked;
                }
            }
            catch(Exception ex)
            {
                var obj = CLogger.GetInstance();
                obj.WriteErrorLog(String.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        private void textBoxSearch_TextChanged(object sender, EventArgs e)
        {
            try
            {
                LoadSearch(textBoxSearch.Text.Trim());
            }
            catch(Exception ex)
            {
                var obj = CLogger.GetInstance();
                obj.WriteErrorLog(String.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Rebuilds the visible items from the full list and restores each checkbox from the
        /// dictionary. Matching is a case-insensitive substring test: with "doc", a name "MyDocs"
        /// is shown and "Photos" is not. An empty string shows every object, and because the caller
        /// trims, a box holding only spaces does too.
        /// </summary>
        void LoadSearch(string strSearch)
        {
            try
            {
                m_listView.Items.Clear();
                if (strSearch == "")
                {
                    foreach (var cloudObject in m_listCloudObject)
                    {
                        ListViewItem item = new ListViewItem(new string[] { cloudObject.GetName() });
                        
                        item.Tag = cloudObject.GetId();
                        item.Checked = m_dCloudBoject[cloudObject.GetId()];
                        m_listView.Items.Add(item);
                    }
                    return;
                }
                foreach (var cloudObject in m_listCloudObject)
                {
                    if (cloudObject.GetName().ToLower().Contains(strSearch.ToLower()))
                    {
                        ListViewItem item = new ListViewItem(new string[] { cloudObject.GetName() });
                        item.Tag = cloudObject.GetId();
                        item.Checked = m_dCloudBoject[cloudObject.GetId()];
                        m_listView.Items.Add(item);
                    }
                }
            }
            catch(Exception ex)
            {
                var obj = CLogger.GetInstance();
                obj.WriteErrorLog(String.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        private void m_listView_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            try
            {
                // Tag holds the object id set when the item was built.
                m_dCloudBoject[e.Item.Tag.ToString()] = e.Item.Checked;
            }
            catch(Exception ex)
            {
                var obj = CLogger.GetInstance();
                obj.WriteErrorLog(String.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Returns ticked objects in the order of the original list, hidden ones included; on an
        /// exception it logs and returns null rather than an empty list.
        /// </summary>
        public List<CloudInterfaces.ICloudObject> GetSelectedObjects()
        {
            try
            {
                List<CloudInterfaces.ICloudObject> listCloudObject = new List<CloudInterfaces.ICloudObject>();

                foreach(var cloudObject in m_listCloudObject)
                {
                    if(m_dCloudBoject[cloudObject.GetId()])
                    {
                        listCloudObject.Add(cloudObject);
                    }
                }

                return listCloudObject;
            }
            catch(Exception ex)
            {
                var obj = CLogger.GetInstance();
                obj.WriteErrorLog(String.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                return null;
            }

        }
    }
}
