/*
 * Keeps the file-based log of restore runs under the folder Setting/RestoreData/RSessions beside
 * the executable. CreateRestoreDataFolder yields that base folder. WriteInfo appends one session
 * entry to RestoreInfo.xml there with an empty EndTime, which UpdateInfo later fills for the entry
 * whose SessionId matches. CreateSessionFolder makes the per-session subfolder, and
 * WriteRestoreSummary appends one RestoreObject per call to RestoreSummary.xml in the folder it is
 * given. Each method catches its own exceptions and hands them to WriteErroLog, so callers never
 * see a failure and get back a path even when the disk work did not happen.
 */
using CsvHelper;
using CsvHelper.Configuration;
using SalesforceHelper;
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;

namespace SalesForceRestoreImplementation
{
    public class CLogs
    {
        /// <summary>
        /// Returns "" if the executable path cannot be read, and returns the combined path even if
        /// creating the folder threw.
        /// </summary>
        public string CreateRestoreDataFolder()
        {
            string path = "";
            try
            {
                path = Path.GetDirectoryName(Application.ExecutablePath);
                // For an executable in folder X, this yields X/Setting/RestoreData/RSessions.
                path = Path.Combine(path, "Setting", "RestoreData", "RSessions");
                //Check folder exist or not 
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
            }
            catch (Exception ex)
            {
              string  message = ex.Message;
            }
            return path;
        }
       public void WriteInfo(string sttrPath, RestoreDetails restoreDetails)
        {
            string strSessionFolderPath = "";
            try
            {
                // The session folder path must be built from the base folder before sttrPath is
                // reassigned to the XML file below; swapping these two lines would put the session
                // folder under RestoreInfo.xml.
                strSessionFolderPath = Path.Combine(sttrPath, restoreDetails.SessionId);
                sttrPath = Path.Combine(sttrPath, "RestoreInfo.xml");

                ////If file does not exist create one
                if (!File.Exists(sttrPath))
                {
                    using (XmlWriter writer = XmlWriter.Create(sttrPath))
                    {
                        writer.WriteStartDocument();
                        writer.WriteStartElement("RestoreInfo");
                        writer.WriteEndElement();
                        writer.WriteEndDocument();
                    }
                }
                XDocument xDoc = XDocument.Load(sttrPath);

                XElement objTypeMsg = new XElement("ObjectType", restoreDetails.ObjectType);

                XElement startTimeMsg = new XElement("startTime", restoreDetails.StartDate);

                XElement sessionIdMsg = new XElement("SessionId", restoreDetails.SessionId);

                // Left blank as a placeholder; UpdateInfo overwrites it once the session ends.
                XElement endTimeMsg = new XElement("EndTime", "");

                XElement totalObjMsg = new XElement("TotalObject",  restoreDetails.TotalObject);
                
                XElement restoreFolderPath  = new XElement("SessionPath", strSessionFolderPath);

                XElement restoreInfo = new XElement("RestoreDetails");
                restoreInfo.Add(new XElement[] { objTypeMsg ,startTimeMsg, sessionIdMsg, endTimeMsg, totalObjMsg, restoreFolderPath });

                // ElementAt(0) throws if no RestoreInfo element exists, which lands in the catch
                // below and leaves the file unchanged.
                xDoc.Descendants("RestoreInfo").ElementAt(0).Add(restoreInfo);
                xDoc.Save(sttrPath);
            }
            catch (Exception ex)
            {
               string message = ex.Message;
                WriteErroLog(strSessionFolderPath, ex);
            }
        }

        /// <summary>
        /// strPath is the base folder holding RestoreInfo.xml; errors are logged under the session
        /// folder built from it.
        /// </summary>
        public void UpdateInfo(string strPath, string sessionId)
        {

            string strSessionFolderPath = Path.Combine(strPath, sessionId);
            try
            {

                // Components are unpadded and each one reads the clock again, e.g. day 5, month 3,
                // hour 14, minute 7, second 9 gives "5_3_<year>_14_7_9"; a read across a second
                // boundary can mix two instants.
                string time = System.DateTime.Now.Day.ToString() + "_" + System.DateTime.Now.Month.ToString() + "_" + System.DateTime.Now.Year.ToString() + "_" + System.DateTime.Now.Hour.ToString() + "_" + System.DateTime.Now.Minute.ToString() + "_" + System.DateTime.Now.Second.ToString();
                strPath = Path.Combine(strPath, "RestoreInfo.xml");
                XDocument xDoc = XDocument.Load(strPath);

                // ToList takes a snapshot of the entries; every entry with this SessionId is
                // stamped, so a duplicated id updates all copies, and an entry with no SessionId
                // child throws and stops the update before the save.
                foreach (var xElement in xDoc.Root.Elements().ToList())
                {
                    if (xElement.Element("SessionId").Value == sessionId)
                    {
                        xElement.Element("EndTime").Value = time.ToString();
                    }
                }



                xDoc.Save(strPath);
            }

            catch (Exception ex)
            {
                string message = ex.Message;
                WriteErroLog(strSessionFolderPath, ex);
            }
        }

        /// <summary>
        /// Returns "" only if combining the path throws; if creating the folder fails it still
        /// returns the combined path.
        /// </summary>
        public string CreateSessionFolder(string strPath, string SessionId)
        {
            string strSessionFolderPath = "";
            try
            {
                strSessionFolderPath = Path.Combine(strPath, SessionId);
                //Check folder exist or not 
                if (!Directory.Exists(strSessionFolderPath))
                {
                    Directory.CreateDirectory(strSessionFolderPath);
                }
            }
            catch (Exception ex)
            {
                string message = ex.Message;
                WriteErroLog(strSessionFolderPath, ex);
            }
            return strSessionFolderPath;
        }

        public void WriteRestoreSummary(string strPath, CRestoringProcess restoringResult)
        {
            try
            {
                // From here on strPath names the XML file, so an error logged below is filed under
                // the file path rather than the folder that was passed in.
                strPath = Path.Combine(strPath, "RestoreSummary.xml");

                ////If file does not exist create one
                if (!File.Exists(strPath))
                {
                    using (XmlWriter writer = XmlWriter.Create(strPath))
                    {
                        writer.WriteStartDocument();
                        writer.WriteStartElement("RestoreSummary");
                        writer.WriteEndElement();
                        writer.WriteEndDocument();
                    }
                }
                XDocument xDoc = XDocument.Load(strPath);

                XElement objTypeMsg = new XElement("ObjectType", restoringResult.ObjectType);

                XElement objNameMsg = new XElement("ObjectName", restoringResult.ObjectName);

                XElement totalnoMsg = new XElement("TotalRecord", restoringResult.TotalCount);

                XElement SucessMsg = new XElement("SucessCount", restoringResult.SucessCount);

                XElement UpdateMsg = new XElement("UpdateCount", restoringResult.UpdateCount);

                XElement SkipMsg = new XElement("SkipCount", restoringResult.SkipCount);

                XElement FailMsg = new XElement("FailCount", restoringResult.FailCount);

                XElement statusMsg = new XElement("Status", restoringResult.status);

                XElement ErrorMsg = new XElement("Error", restoringResult.Error);
                XElement restoreRecordInfo = new XElement("RestoreObject");
                // Children are written name first, then type, which differs from the order they
                // are built in above; anything reading the file by position depends on this order.
                restoreRecordInfo.Add(new XElement[] { objNameMsg, objTypeMsg ,
                totalnoMsg ,SucessMsg, UpdateMsg, SkipMsg,
                FailMsg, statusMsg, ErrorMsg});

                xDoc.Descendants("RestoreSummary").ElementAt(0).Add(restoreRecordInfo);
                xDoc.Save(strPath);
            }
            catch (Exception ex)
            {
                string message = ex.Message;
                WriteErroLog(strPath, ex);
            }
        }

        /// <summary>
        /// file, member and line are filled in at the call site, so callers pass only the path and
        /// the exception.
        /// </summary>
        public void  WriteErroLog(string path,Exception ex, [CallerFilePath]string file="", [CallerMemberName]string member="", [CallerLineNumber]int line = 0)
        {
            try
            {

                string msg = ex.Message;
                CRestoreLogs restoreLogs = CRestoreLogs.GetObj();
                Exception _e = ex;
                // Walks down the InnerException chain; afterwards ex is the innermost exception,
                // so Errorlog receives only that one's message.
                while (ex.InnerException != null)
                {

                    msg += ex.InnerException.Message;
                    ex = ex.InnerException;
                }

                msg += "StackTrace" + _e.StackTrace;
                restoreLogs.Errorlog(path, ex.Message, file, member, line);

            }
            catch (Exception e)
            {
                string message = e.Message;
            }
        }
    }
}
