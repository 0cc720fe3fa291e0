/*
 * Enforces a module license against usage records kept on this machine. A registry key under
 * HKEY_CLASSES_ROOT\CLSID, named by the GUID given to the constructor, stores five encrypted
 * values: member limit (Value1), members consumed (Value2), storage limit in bytes (Value3),
 * storage used (Value4) and license ID (Value5). An XML file in the used-license folder lists
 * every member already counted, each encrypted. The constructor settles the file name and demo
 * limits, then creates or resets the key. AddMembers updates the file and then Value2, and the
 * storage methods read and update Value3 and Value4. Two named mutexes serialize access, one to
 * the member file and one to the key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Microsoft.Win32;
using ProjectAttributes;
using System.Threading;
namespace CloudInterfaces
{
    public class CLicenseValidator : ILicenseValidator
    {
        /// <summary>
        /// Source of the limits, size and license ID written to the registry; in demo mode the
        /// constructor overwrites three of its values.
        /// </summary>
        ModuleWiseLicenseDetails m_moduleWiseLicenseDetails;
        /// <summary>
        /// Base name of the member list file, without ".xml"; after the constructor it holds the
        /// shifted form made by EncryptFileName.
        /// </summary>
        string m_MemberFileName;
        /// <summary>
        /// Folder that holds the member list file; AddMembers creates it if absent.
        /// </summary>
        string m_sysWOW6432FolderPath;
        /// <summary>
        /// Named mutex held around every read or write of the member list file.
        /// </summary>
        Mutex m_mutexForMemberFile;
        /// <summary>
        /// Named mutex held around every read or write of the GUID registry key.
        /// </summary>
        Mutex m_mutexForRegistry;
        /// <summary>
        /// Name of the subkey under CLSID where the five values are stored.
        /// </summary>
        string m_strGUID = "";
        CProjectAttribute m_projectAttribute;
        public CLicenseValidator(ModuleWiseLicenseDetails moduleWiseLicenseDetails, string strGuid)
        {
            m_projectAttribute = CProjectAttribute.GetObject();
            m_strGUID = strGuid;
            m_mutexForMemberFile = new Mutex(false, "KCB_Member");
            m_mutexForRegistry = new Mutex(false, "KCB_Registry");
            m_moduleWiseLicenseDetails = moduleWiseLicenseDetails;
            // The trimmed module name is matched against the module names from CProjectAttribute
            // to pick a fixed base name; a name matching none of them gets the same base name as
            // the Azure Blob module.
            m_MemberFileName = m_moduleWiseLicenseDetails.m_strModuleName.Trim();

            if (m_MemberFileName == m_projectAttribute.GetAwsModuleName())
                m_MemberFileName = "Awss3Buck";
            else if (m_MemberFileName == m_projectAttribute.GetBoxModuleName())
                m_MemberFileName = "BoxUsers";
            else if (m_MemberFileName == m_projectAttribute.GetDropboxModuleName())
                m_MemberFileName = "DrBoxUsers";
            else if (m_MemberFileName == m_projectAttribute.GetAzureBlobModuleName())
                m_MemberFileName = "AsureUsers";
            else if (m_MemberFileName == m_projectAttribute.GetSalesforceModuleName())
                m_MemberFileName = "SalforUsers";
            else
                m_MemberFileName = "AsureUsers";

            // For a demo license the license ID, member limit and size are replaced before
            // CheckAndCreateLicenseRegistry writes them to the registry.
            if (m_moduleWiseLicenseDetails.m_iSoftwareVersion == (int)EnumSoftwareversionId.DemoLicense)
            {
                m_moduleWiseLicenseDetails.m_strLicenseID = CProjectAttribute.GetObject().GetDemoLicenseId();
                m_moduleWiseLicenseDetails.m_iNoOfUsersSitesTeamsGdUsers = int.MaxValue - 1;
                m_moduleWiseLicenseDetails.m_strSizeWithType = "1 GB";
            }

            // Must run before CheckAndCreateLicenseRegistry, because that method builds the member
            // file path from this name when it deletes the file.
            EncryptFileName(ref m_MemberFileName);
            m_sysWOW6432FolderPath = m_projectAttribute.GetUsedLicenseFolderPath();
            // Creates the key, or resets it for a new license, so the getters and update methods
            // below find their values.
            CheckAndCreateLicenseRegistry();
        }

        /// <summary>
        /// Shifts each character code up by two, e.g. "ab" becomes "cd". The result is never
        /// reversed; it is only used as a file name. On an exception the error is logged and the
        /// name is left as it was.
        /// </summary>
        private void EncryptFileName(ref string strName)
        {
            try
            {
                string strEncryptedName = string.Empty;
                for (int i = 0; i < strName.Length; i++)
                {
                    char ch = (char)(strName[i] + 2);
                    strEncryptedName += ch;
                }
                strName = strEncryptedName;
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }


        /// <summary>
        /// Allows work under a demo license or a full license in NormalWorking status. Any other
        /// software version is reported as an expired demo, and a full license in any other status
        /// gets one of two purchase messages. rstrErr is written only when false is returned.
        /// </summary>
        public bool CheckForExpiry(ref string rstrErr)
        {
            try
            {
                if (m_moduleWiseLicenseDetails.m_iSoftwareVersion == (int)EnumSoftwareversionId.DemoLicense)
                {
                    return true;
                }
                else if (m_moduleWiseLicenseDetails.m_iSoftwareVersion == (int)EnumSoftwareversionId.FullLicense)
                {
                    if (m_moduleWiseLicenseDetails.m_iLicenseStatus == (int)EnumLicenseStatus.NormalWorking)
                        return true;
                    else if (m_moduleWiseLicenseDetails.m_iLicenseStatus == (int)EnumLicenseStatus.Expired)
                    {
                        rstrErr = "License expired. Please purchase License to perform this operation.";
                        return false;
                    }
                    else
                    {
                        rstrErr = "Please purchase License to perform this operation.";
                        return false;
                    }
                }
                else
                {
                    rstrErr = "Demo version expired. Please purchase license to perform this process.";
                    return false;
                }
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                rstrErr = ex.Message;
                return false;
            }
        }


        /// <summary>
        /// Same checks as CheckForExpiry except that a demo license is refused, so only a full
        /// license in NormalWorking status returns true.
        /// </summary>
        public bool CheckForFullValid(ref string rstrErr)
        {
            try
            {
                if (m_moduleWiseLicenseDetails.m_iSoftwareVersion == (int)EnumSoftwareversionId.DemoLicense)
                {
                    rstrErr = "You are using demo version. Please purchase License to perform this operation.";
                    return false;
                }
                else if (m_moduleWiseLicenseDetails.m_iSoftwareVersion == (int)EnumSoftwareversionId.FullLicense)
                {
                    if (m_moduleWiseLicenseDetails.m_iLicenseStatus == (int)EnumLicenseStatus.NormalWorking)
                        return true;
                    else if (m_moduleWiseLicenseDetails.m_iLicenseStatus == (int)EnumLicenseStatus.Expired)
                    {
                        rstrErr = "License expired. Please purchase License to perform this operation.";
                        return false;
                    }
                    else
                    {
                        rstrErr = "Please purchase License to perform this operation.";
                        return false;
                    }
                }
                else
                {
                    rstrErr = "Demo version expired. Please purchase license to perform this process.";
                    return false;
                }
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                rstrErr = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Returns true only for a demo license, and then also puts a purchase message in rstrErr;
        /// for any other version rstrErr is left untouched.
        /// </summary>
        public bool CheckForDemo(ref string rstrErr)
        {
            try
            {
                if (m_moduleWiseLicenseDetails.m_iSoftwareVersion == (int)EnumSoftwareversionId.DemoLicense)
                {
                    rstrErr = "Please purchase License to perform this operation.";
                    return true;
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                rstrErr = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Records the given members against the license. The key is checked first, so a changed
        /// license ID clears the member file and zeroes the counts before the new members are
        /// counted. Demo licenses return true at that point and record nothing. Otherwise the file
        /// is updated first, and Value2 is then set to the resulting consumed count.
        /// </summary>
        public bool AddMembers(List<string> lstrMembers, ref string rstrErr)
        {
            try
            {
                if (!Directory.Exists(m_sysWOW6432FolderPath))
                {
                    Directory.CreateDirectory(m_sysWOW6432FolderPath);
                }

                CheckAndCreateLicenseRegistry();
                if (m_moduleWiseLicenseDetails.m_iSoftwareVersion == (int)EnumSoftwareversionId.DemoLicense)
                {
                    return true;
                }
                int nConsumedMembers = 0;
                if (!CreateAndUpdateMemberListFile(lstrMembers, ref nConsumedMembers, ref rstrErr))
                    return false;
                if (!CreateAndUpdateLicenseDetails(nConsumedMembers, ref rstrErr))
                    return false;
                return true;
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                rstrErr = ex.Message;
                // ReleaseMutex throws when this thread does not hold the mutex; the empty catch
                // absorbs that so the failure path still returns false.
                try { m_mutexForRegistry.ReleaseMutex(); } catch { }
                return false;
            }
        }

        /// <summary>
        /// Opens CLSID writable, creating it if missing. If the GUID key exists and its decrypted
        /// Value5 differs from the current license ID, the member file is deleted and all five
        /// values are rewritten, with consumed members and used storage set to "0". A key with a
        /// matching ID is left as is. A missing key is created with those same initial values.
        /// </summary>
        public void CheckAndCreateLicenseRegistry()
        {
            try
            {
                ReadWriteLicenseInfo readWriteLicenseInfo = new ReadWriteLicenseInfo();
                m_mutexForRegistry.WaitOne();
                RegistryKey classKey = Microsoft.Win32.RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Default);
                RegistryKey clsidKey = classKey.OpenSubKey("CLSID", true) ?? classKey.CreateSubKey("CLSID");
                RegistryKey guidKey = clsidKey.OpenSubKey(m_strGUID, true);
                if (guidKey != null)
                {
                    // If Value5 is absent, GetValue returns null and ToString throws; the catch
                    // then logs the error and leaves the key unchanged.
                    string strLicenseID = guidKey.GetValue("Value5").ToString();
                    if (readWriteLicenseInfo.Decrypt(strLicenseID, true) != m_moduleWiseLicenseDetails.m_strLicenseID)
                    {
                        if (File.Exists(Path.Combine(m_sysWOW6432FolderPath, m_MemberFileName + ".xml")))
                        {
                            File.Delete(Path.Combine(m_sysWOW6432FolderPath, m_MemberFileName + ".xml"));
                        }
                        guidKey.SetValue("Value1", readWriteLicenseInfo.Encrypt(m_moduleWiseLicenseDetails.m_iNoOfUsersSitesTeamsGdUsers.ToString(), true));
                        guidKey.SetValue("Value2", readWriteLicenseInfo.Encrypt("0", true));
                        guidKey.SetValue("Value3", readWriteLicenseInfo.Encrypt(CStorageConverter.ConvertStorageToByte(m_moduleWiseLicenseDetails.m_strSizeWithType).ToString(), true));
                        guidKey.SetValue("Value4", readWriteLicenseInfo.Encrypt("0", true));
                        guidKey.SetValue("Value5", readWriteLicenseInfo.Encrypt(m_moduleWiseLicenseDetails.m_strLicenseID, true));
                    }
                }
                else
                {
                    RegistryKey guidNewKey = clsidKey.CreateSubKey(m_strGUID);
                    guidNewKey.SetValue("Value1", readWriteLicenseInfo.Encrypt(m_moduleWiseLicenseDetails.m_iNoOfUsersSitesTeamsGdUsers.ToString(), true));
                    guidNewKey.SetValue("Value2", readWriteLicenseInfo.Encrypt("0", true));
                    guidNewKey.SetValue("Value3", readWriteLicenseInfo.Encrypt(CStorageConverter.ConvertStorageToByte(m_moduleWiseLicenseDetails.m_strSizeWithType).ToString(), true));
                    guidNewKey.SetValue("Value4", readWriteLicenseInfo.Encrypt("0", true));
                    guidNewKey.SetValue("Value5", readWriteLicenseInfo.Encrypt(m_moduleWiseLicenseDetails.m_strLicenseID, true));
                }
                // Released only after every write, so no other holder of the mutex sees a partly
                // reset key.
                m_mutexForRegistry.ReleaseMutex();
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                // Covers exceptions raised while the mutex was held; if it was never acquired, the
                // failed release is ignored.
                try { m_mutexForRegistry.ReleaseMutex(); } catch { }
            }
        }


        /// <summary>
        /// Works out how many members the license will have consumed once lstrMembers is added, and
        /// appends the new ones to the file. If the file is missing it is created with an empty
        /// Members root, and every requested member counts as new. Otherwise the stored members are
        /// decrypted into a set, and only names not in that set count. Example: limit 10, three
        /// stored members, and a request for a, b and c where a is stored. Remaining is 10 - 3 - 2
        /// = 5, so nConsumedMembers becomes 5, and b and c are appended.
        /// </summary>
        private bool CreateAndUpdateMemberListFile(List<string> lstrMembers, ref int nConsumedMembers, ref string rstrErr)
        {
            try
            {
                ReadWriteLicenseInfo readWriteLicenseInfo = new ReadWriteLicenseInfo();
                int nNoOfMembersRemaining = m_moduleWiseLicenseDetails.m_iNoOfUsersSitesTeamsGdUsers;
                List<string> lstMemberToAdd;
                if (!File.Exists(Path.Combine(m_sysWOW6432FolderPath, m_MemberFileName + ".xml")))
                {
                    m_mutexForMemberFile.WaitOne();
                    using (XmlWriter writer = XmlWriter.Create(Path.Combine(m_sysWOW6432FolderPath, m_MemberFileName + ".xml")))
                    {
                        writer.WriteStartDocument();
                        writer.WriteStartElement("Members");
                        writer.WriteEndElement();
                        writer.WriteEndDocument();
                    }
                    m_mutexForMemberFile.ReleaseMutex();
                    lstMemberToAdd = lstrMembers;
                    // In this branch every entry counts, so a name repeated in lstrMembers is
                    // counted and added once per occurrence.
                    nNoOfMembersRemaining -= lstrMembers.Count;
                }
                else
                {
                    m_mutexForMemberFile.WaitOne();
                    List<XElement> lstXElements = XDocument.Load(Path.Combine(m_sysWOW6432FolderPath, m_MemberFileName + ".xml")).Descendants("Members").Elements().ToList();
                    m_mutexForMemberFile.ReleaseMutex();
                    HashSet<string> hashSet = new HashSet<string>();
                    foreach (XElement xElement in lstXElements)
                    {
                        string strEncryptedMember = (string)xElement;
                        hashSet.Add(readWriteLicenseInfo.Decrypt(strEncryptedMember,true));
                    }
                    lstMemberToAdd = new List<string>();
                    // Every stored entry uses one slot before the new members are counted.
                    nNoOfMembersRemaining -= lstXElements.Count;
                    nNoOfMembersRemaining = CheckMembersInFile(lstrMembers, lstMemberToAdd, nNoOfMembersRemaining, hashSet);
                }
                // A negative remainder, or -1 from CheckMembersInFile, stops here before anything
                // is added to the file.
                if (nNoOfMembersRemaining < 0)
                {
                    rstrErr = "Your license limit exceeded";
                    return false;
                }
                nConsumedMembers = m_moduleWiseLicenseDetails.m_iNoOfUsersSitesTeamsGdUsers - nNoOfMembersRemaining;
                m_mutexForMemberFile.WaitOne();
                // The file is loaded again under the mutex, so the appended members go onto its
                // current contents.
                XDocument xmlDocument = XDocument.Load(Path.Combine(m_sysWOW6432FolderPath, m_MemberFileName + ".xml"));
                foreach (string strMember in lstMemberToAdd)
                {
                    // Each member is stored encrypted as a Member element under the first Members
                    // element.
                    xmlDocument.Descendants("Members").ElementAt(0).Add(new XElement("Member", readWriteLicenseInfo.Encrypt(strMember, true)));
                }
                xmlDocument.Save(Path.Combine(m_sysWOW6432FolderPath, m_MemberFileName + ".xml"));
                m_mutexForMemberFile.ReleaseMutex();

                return true;
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                rstrErr = ex.Message;
                try { m_mutexForMemberFile.ReleaseMutex(); } catch { }
                return false;
            }
        }

        /// <summary>
        /// Writes the member limit to Value1 and the consumed count to Value2. The key is opened
        /// without being created, so it must already exist from CheckAndCreateLicenseRegistry. If
        /// it is missing, the null reference is caught and false is returned with the exception
        /// message.
        /// </summary>
        private bool CreateAndUpdateLicenseDetails(int nConsumedMembers, ref string rstrErr)
        {
            try
            {
                ReadWriteLicenseInfo readWriteLicenseInfo = new ReadWriteLicenseInfo();
                m_mutexForRegistry.WaitOne();
                RegistryKey classKey = Microsoft.Win32.RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Default);
                RegistryKey clsidKey = classKey.OpenSubKey("CLSID", true);
                RegistryKey guidKey = clsidKey.OpenSubKey(m_strGUID, true);
                guidKey.SetValue("Value1", readWriteLicenseInfo.Encrypt(m_moduleWiseLicenseDetails.m_iNoOfUsersSitesTeamsGdUsers.ToString(), true));
                guidKey.SetValue("Value2", readWriteLicenseInfo.Encrypt(nConsumedMembers.ToString(), true));
                m_mutexForRegistry.ReleaseMutex();

                return true;
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                rstrErr = ex.Message;
                try { m_mutexForRegistry.ReleaseMutex(); } catch { }
                return false;
            }
        }

        /// <summary>
        /// Adds each selected member missing from hashSet to lstrAddNewMembers and lowers nCount by
        /// one for it. Returns -1 as soon as nCount drops below zero; otherwise it returns the
        /// remaining count. Example: nCount 1 and two new members gives 0, then -1, so -1 is
        /// returned. The set is not updated during the loop, so a name repeated in the selection is
        /// added and counted again. An exception also returns -1, which the caller reports as an
        /// exceeded limit.
        /// </summary>
        private int CheckMembersInFile(List<string> lstrSelectedMembers, List<string> lstrAddNewMembers, Int32 nCount, HashSet<string> hashSet)
        {
            try
            {
                ReadWriteLicenseInfo readWriteLicenseInfo = new ReadWriteLicenseInfo();

                foreach (string strMember in lstrSelectedMembers)
                {
                    if (!hashSet.Contains(strMember))
                    {
                        lstrAddNewMembers.Add(strMember);
                        nCount--;
                    }
                    if (nCount < 0)
                    {
                        return -1;
                    }
                }

                return nCount;
            }
            catch (Exception exp)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", exp.Message, exp.StackTrace, DateTime.Now));
                return -1;
            }
        }

        /// <summary>
        /// True when used storage plus lFileSize still fits within the storage limit. Example:
        /// limit 1000, used 900: a size of 100 gives 1000 &gt;= 1000, true; 101 gives false.
        /// Nothing is recorded here; AddStorage does that. Any failure, such as a missing key or
        /// value, returns false.
        /// </summary>
        public bool CheckStorageLeft(long lFileSize)
        {
            try
            {
                ReadWriteLicenseInfo readWriteLicenseInfo = new ReadWriteLicenseInfo();
                m_mutexForRegistry.WaitOne();
                RegistryKey classKey = Microsoft.Win32.RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Default);
                RegistryKey clsidKey = classKey.OpenSubKey("CLSID", true);
                RegistryKey guidKey = clsidKey.OpenSubKey(m_strGUID, true);
                string strSensorFileTypesTotalSize = guidKey.GetValue("Value3").ToString();
                string strCCFileTypesStorageCount = guidKey.GetValue("Value4").ToString();
                // The mutex covers only the registry reads; decrypting and comparing need no lock.
                m_mutexForRegistry.ReleaseMutex();

                long lSensorFileTypesTotalSize = Convert.ToInt64(readWriteLicenseInfo.Decrypt(strSensorFileTypesTotalSize, true));
                long lCCFileTypesStorageCount = Convert.ToInt64(readWriteLicenseInfo.Decrypt(strCCFileTypesStorageCount, true));
                return (lSensorFileTypesTotalSize >= (lCCFileTypesStorageCount + lFileSize));
            }
            catch (Exception ex)
            {
                try { m_mutexForRegistry.ReleaseMutex(); } catch { }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                return false;
            }
        }

        /// <summary>
        /// Adds lFileSize to the stored used-storage total in Value4, without checking it against
        /// the limit. The read, add and write happen under one hold of the mutex, so concurrent
        /// callers using the mutex do not lose each other's increments. A negative size lowers the
        /// total. Returns false on any failure, leaving Value4 unchanged if the failure came before
        /// the write.
        /// </summary>
        public bool AddStorage(long lFileSize)
        {
            try
            {
                ReadWriteLicenseInfo readWriteLicenseInfo = new ReadWriteLicenseInfo();
                m_mutexForRegistry.WaitOne();
                RegistryKey classKey = Microsoft.Win32.RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Default);
                RegistryKey clsidKey = classKey.OpenSubKey("CLSID", true);
                RegistryKey guidKey = clsidKey.OpenSubKey(m_strGUID, true);
                string strCCFileTypesStorageCount = guidKey.GetValue("Value4").ToString();
                long lCCFileTypesStorageCount = Convert.ToInt64(readWriteLicenseInfo.Decrypt(strCCFileTypesStorageCount, true));
                long lCCFileTypesStorageCountNew = lCCFileTypesStorageCount + lFileSize;
                guidKey.SetValue("Value4", readWriteLicenseInfo.Encrypt(lCCFileTypesStorageCountNew.ToString(), true));
                m_mutexForRegistry.ReleaseMutex();
                return true;
            }
            catch (Exception ex)
            {
                try { m_mutexForRegistry.ReleaseMutex(); } catch { }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                return false;
            }
        }

        /// <summary>
        /// Returns the member limit minus the consumed count, read from Value1 and Value2. For a
        /// demo license the limit is int.MaxValue - 1 and AddMembers records nothing, so the full
        /// limit stays available. Any failure returns 0, which looks the same as an exhausted
        /// license.
        /// </summary>
        public int GetRemainingMemberCount()
        {
            try
            {
                ReadWriteLicenseInfo readWriteLicenseInfo = new ReadWriteLicenseInfo();
                m_mutexForRegistry.WaitOne();
                RegistryKey classKey = Microsoft.Win32.RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Default);
                RegistryKey clsidKey = classKey.OpenSubKey("CLSID", true);
                RegistryKey guidKey = clsidKey.OpenSubKey(m_strGUID, true);
                string strLicensedMembersCount = guidKey.GetValue("Value1").ToString();
                string strLicenseConsumedMembersCount = guidKey.GetValue("Value2").ToString();
                m_mutexForRegistry.ReleaseMutex();

                int nLicensedMembersCount = Convert.ToInt32(readWriteLicenseInfo.Decrypt(strLicensedMembersCount, true));
                int nLicenseConsumedMembersCount = Convert.ToInt32(readWriteLicenseInfo.Decrypt(strLicenseConsumedMembersCount, true));
                return (nLicensedMembersCount - nLicenseConsumedMembersCount);
            }
            catch (Exception ex)
            {
                try { m_mutexForRegistry.ReleaseMutex(); } catch { }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                return 0;
            }
        }

        /// <summary>
        /// Returns the storage limit minus the used storage, read from Value3 and Value4. The
        /// result goes negative if AddStorage has pushed usage past the limit. Any failure returns
        /// 0.
        /// </summary>
        public long GetRemaingingStorageSize()
        {
            try
            {
                ReadWriteLicenseInfo readWriteLicenseInfo = new ReadWriteLicenseInfo();
                m_mutexForRegistry.WaitOne();
                RegistryKey classKey = Microsoft.Win32.RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Default);
                RegistryKey clsidKey = classKey.OpenSubKey("CLSID", true);
                RegistryKey guidKey = clsidKey.OpenSubKey(m_strGUID, true);
                string strSensorFileTypesTotalSize = guidKey.GetValue("Value3").ToString();
                string strCCFileTypesStorageCount = guidKey.GetValue("Value4").ToString();
                m_mutexForRegistry.ReleaseMutex();

                long lSensorFileTypesTotalSize = Convert.ToInt64(readWriteLicenseInfo.Decrypt(strSensorFileTypesTotalSize, true));
                long lCCFileTypesStorageCount = Convert.ToInt64(readWriteLicenseInfo.Decrypt(strCCFileTypesStorageCount, true));
                return (lSensorFileTypesTotalSize - lCCFileTypesStorageCount);
            }
            catch (Exception ex)
            {
                try { m_mutexForRegistry.ReleaseMutex(); } catch { }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                return 0;
            }
        }

        /// <summary>
        /// Returns the decrypted member names in file order. An empty list comes back if the file
        /// does not exist or if reading or decrypting fails.
        /// </summary>
        public List<string> GetConsumedMembers()
        {
            try
            {
                ReadWriteLicenseInfo readWriteLicenseInfo = new ReadWriteLicenseInfo();
                List<string> lstConsumedMember = new List<string>();
                if (File.Exists(Path.Combine(m_sysWOW6432FolderPath, m_MemberFileName + ".xml")))
                {
                    m_mutexForMemberFile.WaitOne();
                    List<XElement> lstXElements = XDocument.Load(Path.Combine(m_sysWOW6432FolderPath, m_MemberFileName + ".xml")).Descendants("Members").Elements().ToList();
                    m_mutexForMemberFile.ReleaseMutex();
                    foreach (XElement xElement in lstXElements)
                    {
                        string strEncryptedMember = (string)xElement;
                        lstConsumedMember.Add(readWriteLicenseInfo.Decrypt(strEncryptedMember, true));
                    }
                }
                return lstConsumedMember;
            }
            catch (Exception ex)
            {
                try { m_mutexForMemberFile.ReleaseMutex(); } catch { }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                return new List<string>();
            }
        }


    }

}
