/*
 * Stores per-module licence records in an XML file and reads them back, passing every written
 * value through 3DES encryption with the Chilkat library. The writer creates the licence folder
 * under the common application-data folder when it is missing, chooses the planner or cloud-backup
 * file name, and writes one ModuleDetails element per record. The reader walks whatever file it is
 * given, decrypts each value and rebuilds the records. Encrypt and Decrypt derive the same key
 * from the password key field, so their settings must stay in step for a file to round-trip.
 */
using Chilkat;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Crypt2 = Chilkat.Crypt2;

namespace CloudInterfaces
{
    public class ReadWriteLicenseInfo
    {
        /// <summary>
        /// Ends in a backslash because the file name is appended with += rather than Path.Combine;
        /// without it the folder and file names would run together.
        /// </summary>
        string strSoftwareLicDir = "KMSLicense\\";
        /// <summary>
        /// Only the writer chooses between these two names; the reader opens whatever path the
        /// caller passes.
        /// </summary>
        string strPlannerLicenseFileName = "KMSPlannerLicense.xml";
        string strCloudBackupLicenseFile = "KMSCloudLicense.xml";
        /// <summary>
        /// Its MD5 hash is the 3DES key in both Encrypt and Decrypt. Changing it means files
        /// written earlier no longer decrypt to their stored values.
        /// </summary>
        private string strPasswordKey = "PASSWORD_KEY_PLACEHOLDER";
        /// <summary>
        /// The tag names are constants because the reader's switch needs constant case labels. The
        /// writer and reader must use the same name for a field to survive a round trip.
        /// </summary>
        private const string m_strTagRootNodeName = "LicenseDetails";
        private const string m_strTagModuleChildNodeName = "ModuleDetails";
        private const string m_strTagModuleName = "ModuleName";
        private const string m_strTagMachineGuid = "MachineGuid";
        private const string m_strTagValidationkey = "Validationkey";
        private const string m_strTagDiskSerialNumber = "DiskSerialNumber";
        private const string m_strTagDiskModelNumber = "DiskModelNumber";
        private const string m_strTagSizeWithType = "SizeWithType";
        private const string m_strTagLicenseCapping = "LicenseCapping";
        private const string m_strTagLicenseGuid = "LicenseGuid";
        private const string m_strTagServerName = "ServerName";
        private const string m_strTagLicenseState = "LicenseState";
        private const string m_strTagLicenseVersionType = "LicenseVersionType";
        private const string m_strTagLicenseStatus = "LicenseStatus";
        private const string m_strTagSoftwareVersion = "SoftwareVersion";
        private const string m_strTagExpiryDays = "ExpiryDays";
        private const string m_strTagExpiryDaysRemaining = "ExpiryDaysRemaining";
        private const string m_strTagDataSize = "DataSize";
        private const string m_strTagNumOfDaysForLicense = "NumOfDaysForLicense";
        /// <summary>
        /// Written last in each ModuleDetails element, and the reader treats it as the end of a
        /// record.
        /// </summary>
        private const string m_strTagNumOfUsersCount = "NumOfUsersCount";
        private const string m_strTagLicenseCreationDate = "LicenseCreationDate";
        private const string m_strTagLicenseStartDate = "LicenseStartDate";


        /// <summary>
        /// Encrypts a fixed string and decrypts it again, then discards the result. It changes no
        /// state, and any failure is only logged inside Encrypt or Decrypt.
        /// </summary>
        public void TestSample()
        {
            string data = "CLIENT_SECRET_PLACEHOLDER";

            string strEncrypted = Encrypt(data, true);
            Decrypt(strEncrypted, true);
        }

        /// <summary>
        /// Writes the whole list to one file, replacing any existing file of that name. Returns
        /// true only when writing finished; otherwise returns false with the exception message in
        /// strError. An empty list still produces a file with an empty LicenseDetails root.
        /// </summary>
        public bool WriteLicenseInfoInXMLFile(List<ModuleWiseLicenseDetails> listModuleWiseLicenseDetails, bool bIsForPlanner, ref string  strError)
        {
            // Cleared first so a caller never sees a stale message after a successful write.
            strError = "";
            bool bSuccess = false;
            try
            {
                string strLicFilePath = "";
                strLicFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), strSoftwareLicDir);
                if (!Directory.Exists(strLicFilePath))
                {
                    // If the folder can't be created, the method returns false before any file is
                    // opened.
                    try
                    {
                        Directory.CreateDirectory(strLicFilePath);
                    }
                    catch (Exception Ex)
                    {
                        CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", Ex.Message, Ex.StackTrace, DateTime.Now));
                        strError = Ex.Message;
                        return bSuccess;
                    }
                }
                string strFileName = "";
                if(bIsForPlanner)
                {
                    strFileName = strPlannerLicenseFileName;
                }
                else
                {
                    strFileName = strCloudBackupLicenseFile;
                }
                
                // Path.Combine(folder, "KMSLicense\\") already ends with the separator, so
                // appending "KMSCloudLicense.xml" gives …\KMSLicense\KMSCloudLicense.xml.
                strLicFilePath += strFileName;
                // Disposing the writer at the end of the using block flushes and closes the file,
                // even when a write throws.
                using (XmlWriter writer = XmlWriter.Create(strLicFilePath))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement(m_strTagRootNodeName);

                    // A null list throws here, and the error is reported through the outer catch.
                    foreach (ModuleWiseLicenseDetails licenseDetails in listModuleWiseLicenseDetails)
                    {
                        writer.WriteStartElement(m_strTagModuleChildNodeName);
                        // Each value is encrypted with the default useHashing of true. An empty
                        // string, or a failed Chilkat unlock, makes Encrypt return an empty
                        // string, so that element is written empty.
                        writer.WriteElementString(m_strTagModuleName, Encrypt(licenseDetails.m_strModuleName));
                        writer.WriteElementString(m_strTagMachineGuid, Encrypt(licenseDetails.m_strMachineGuid));
                        writer.WriteElementString(m_strTagValidationkey, Encrypt(licenseDetails.m_strValidationKey));
                        writer.WriteElementString(m_strTagDiskSerialNumber, Encrypt(licenseDetails.m_strDiskSerialNumber));
                        writer.WriteElementString(m_strTagDiskModelNumber, Encrypt(licenseDetails.m_strDiskModelNumber));
                        writer.WriteElementString(m_strTagSizeWithType, Encrypt(licenseDetails.m_strSizeWithType));
                        writer.WriteElementString(m_strTagLicenseCapping, Encrypt(licenseDetails.m_strLicenseCapping));
                        writer.WriteElementString(m_strTagLicenseGuid, Encrypt(licenseDetails.m_strLicenseID));
                        writer.WriteElementString(m_strTagServerName, Encrypt(licenseDetails.m_strServerName));
                        // Numbers are written with ToString, so they are never empty and the
                        // reader's Convert calls can parse them after decryption.
                        writer.WriteElementString(m_strTagLicenseState, Encrypt(licenseDetails.m_iLicenseState.ToString()));
                        writer.WriteElementString(m_strTagLicenseVersionType, Encrypt(licenseDetails.m_iLicenseVersionType.ToString()));
                        writer.WriteElementString(m_strTagLicenseStatus, Encrypt(licenseDetails.m_iLicenseStatus.ToString()));
                        writer.WriteElementString(m_strTagExpiryDays, Encrypt(licenseDetails.m_iExpiryDays.ToString()));
                        writer.WriteElementString(m_strTagExpiryDaysRemaining, Encrypt(licenseDetails.m_iExpiryDaysRemaining.ToString()));
                        writer.WriteElementString(m_strTagDataSize, Encrypt(licenseDetails.m_iDataSize.ToString()));
                        writer.WriteElementString(m_strTagNumOfDaysForLicense, Encrypt(licenseDetails.m_uiNumOfDaysForLicense.ToString()));
                        // Must stay the last element of each module, because the reader adds the
                        // record when it meets this tag.
                        writer.WriteElementString(m_strTagNumOfUsersCount, Encrypt(licenseDetails.m_iNoOfUsersSitesTeamsGdUsers.ToString()));
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                }
                // Reached only after the using block has closed the file without an exception.
                bSuccess = true;
            }
            catch (Exception Ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", Ex.Message, Ex.StackTrace, DateTime.Now));
                strError = Ex.Message;
            }
            return bSuccess;
        }

        /// <summary>
        /// Returns the records found. When no file name is given, it returns an empty list with
        /// strError set. On any exception it logs, puts the message in strError, and returns the
        /// records completed so far. strError is not cleared on success.
        /// </summary>
        public List<ModuleWiseLicenseDetails> ReadLicenseInfoFromXMLFile(string strLicenseFileName, ref string  strError)
        {

            List<ModuleWiseLicenseDetails> listCloudLicModuleDetails = new List<ModuleWiseLicenseDetails>();
            try
            {
                if (string.IsNullOrEmpty(strLicenseFileName))
                {
                    strError = "Please provide license file.";
                    return listCloudLicModuleDetails;
                }
                bool bReadSuccess = false;
                // XmlReader.Create throws for a missing file, which lands in the catch and returns
                // an empty list.
                using (XmlReader reader = XmlReader.Create(strLicenseFileName))
                {

                    // A fresh record is made at each ModuleDetails start. This first one only
                    // collects values that appear before the first such element.
                    ModuleWiseLicenseDetails licenseDetails = new ModuleWiseLicenseDetails();
                    while (reader.Read())
                    {
                        if (reader.IsStartElement())
                        {
                            // The ModuleDetails test ignores case, but the switch below matches
                            // field tags exactly, so a field tag written in another case is
                            // skipped.
                            if (string.Compare(reader.Name.ToString(), m_strTagModuleChildNodeName, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                licenseDetails = new ModuleWiseLicenseDetails();
                            }
                            // Reset for every element so that only the NumOfUsersCount case can
                            // trigger the Add below.
                            bReadSuccess = false;
                            switch (reader.Name.ToString())
                            {
                                #region Module Details
                                case m_strTagModuleName:
                                    {
                                        // ReadString returns the element's text, which Decrypt
                                        // turns back into plain text; an empty element gives an
                                        // empty string.
                                        licenseDetails.m_strModuleName = Decrypt(reader.ReadString(),true);
                                        break;
                                    }
                                case m_strTagMachineGuid:
                                    {
                                        licenseDetails.m_strMachineGuid = Decrypt(reader.ReadString(), true);
                                        break;
                                    }
                                case m_strTagValidationkey:
                                    {
                                        licenseDetails.m_strValidationKey = Decrypt(reader.ReadString(), true);
                                        break;
                                    }
                                case m_strTagDiskSerialNumber:
                                    {
                                        licenseDetails.m_strDiskSerialNumber = Decrypt(reader.ReadString(), true);
                                        break;
                                    }
                                case m_strTagDiskModelNumber:
                                    {
                                        licenseDetails.m_strDiskModelNumber = Decrypt(reader.ReadString(), true);
                                        break;
                                    }
                                case m_strTagSizeWithType:
                                    {
                                        licenseDetails.m_strSizeWithType = Decrypt(reader.ReadString(), true);
                                        break;
                                    }
                                case m_strTagLicenseCapping:
                                    {
                                        licenseDetails.m_strLicenseCapping = Decrypt(reader.ReadString(), true);
                                        break;
                                    }
                                case m_strTagLicenseGuid:
                                    {
                                        licenseDetails.m_strLicenseID = Decrypt(reader.ReadString(), true);
                                        break;
                                    }
                                case m_strTagServerName:
                                    {
                                        licenseDetails.m_strServerName = Decrypt(reader.ReadString(),true);
                                        break;
                                    }
                                case m_strTagLicenseState:
                                    {
                                        // Convert.ToInt32 throws on an empty or non-numeric
                                        // decrypted value. That aborts the whole read and keeps
                                        // only the records already added.
                                        licenseDetails.m_iLicenseState =Convert.ToInt32(Decrypt(reader.ReadString(), true));
                                        break;
                                    }
                                case m_strTagLicenseVersionType:
                                    {
                                        licenseDetails.m_iLicenseVersionType =Convert.ToInt32(Decrypt(reader.ReadString(),true));
                                        break;
                                    }
                                case m_strTagLicenseStatus:
                                    {
                                        licenseDetails.m_iLicenseStatus =Convert.ToInt32(Decrypt(reader.ReadString(), true));
                                        break;
                                    }
                                case m_strTagSoftwareVersion:
                                    {
                                        licenseDetails.m_iSoftwareVersion =Convert.ToInt32(Decrypt(reader.ReadString(),true));
                                        break;
                                    }
                                case m_strTagExpiryDays:
                                    {
                                        licenseDetails.m_iExpiryDays = Convert.ToInt32(Decrypt(reader.ReadString(), true));
                                        break;
                                    }
                                case m_strTagExpiryDaysRemaining:
                                    {
                                        licenseDetails.m_iExpiryDaysRemaining =Convert.ToInt32(Decrypt(reader.ReadString(), true));
                                        break;
                                    }
                                case m_strTagDataSize:
                                    {
                                        licenseDetails.m_iDataSize =Convert.ToInt32(Decrypt(reader.ReadString(),true));
                                        break;
                                    }
                                case m_strTagNumOfDaysForLicense:
                                    {
                                        // Parsed as unsigned to fit m_uiNumOfDaysForLicense; a
                                        // negative value throws an OverflowException and ends the
                                        // read.
                                        licenseDetails.m_uiNumOfDaysForLicense =Convert.ToUInt32(Decrypt(reader.ReadString(),true));
                                        break;
                                    }
                                case m_strTagNumOfUsersCount:
                                    {
                                        // Set before the parse, but if the parse throws, the catch
                                        // is reached before the Add and this record is dropped.
                                        bReadSuccess = true;
                                        licenseDetails.m_iNoOfUsersSitesTeamsGdUsers = Convert.ToInt32(Decrypt(reader.ReadString(),true));
                                        break;
                                    }
                                    #endregion
                            }
                            if (bReadSuccess)
                            {

                                bReadSuccess = false;
                                // The list holds the object itself, so any field tags that follow
                                // NumOfUsersCount inside the same module still change the added
                                // record.
                                listCloudLicModuleDetails.Add(licenseDetails);
                            }
                        }
                    }
                    return listCloudLicModuleDetails;
                }
            }
            catch (Exception Ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", Ex.Message, Ex.StackTrace, DateTime.Now));
                strError = Ex.Message;
            }
            return listCloudLicModuleDetails;
        }

        /// <summary>
        /// Returns the encoded 3DES cipher text of strEncrypt. It returns an empty string when the
        /// Chilkat unlock fails, the input is null or empty, useHashing is false, or an exception
        /// is logged.
        /// </summary>
        public string Encrypt(string strEncrypt, bool useHashing = true)
        {
            try
            {
                Chilkat.Global glob = new Chilkat.Global();
                // The unlock runs on every call; if it fails, nothing is encrypted.
                bool success = glob.UnlockBundle("CHILKAT_UNLOCK_CODE_PLACEHOLDER");
                if (success != true)
                {
                    return "";
                }
                if (string.IsNullOrEmpty(strEncrypt))
                {
                    return "";
                }
                string data = strEncrypt;

                System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
                encoding.GetBytes(data);
                string key = strPasswordKey;
                string keyHashed = "";
                // Only this branch encrypts; with useHashing false, the method falls through to
                // the empty-string return.
                if (useHashing)
                {
                    Chilkat.Crypt2 md5Enc = new Chilkat.Crypt2();
                    md5Enc.HashAlgorithm = "md5";
                    md5Enc.EncodingMode = "Hex";
                    // The MD5 digest of the password key is 32 hex characters, which is 16 bytes.
                    // SetEncodedKey reads those bytes back as the 3DES key.
                    string keyHashedHex = md5Enc.HashStringENC(key);
                    keyHashed = keyHashedHex;
                    Chilkat.BinData hexToBin = new Chilkat.BinData();
                    hexToBin.AppendEncoded(keyHashedHex, "hex");
                    byte[] keyHashedBytes = hexToBin.GetBinary();
                    // Algorithm, mode, padding and key must match the settings in Decrypt, or
                    // stored values won't come back.
                    Chilkat.Crypt2 crypt = new Chilkat.Crypt2();
                    crypt.CryptAlgorithm = "3des";
                    crypt.CipherMode = "ecb";
                    crypt.PaddingScheme = 1;
                    crypt.SetEncodedKey(keyHashed, "hex");
                    string cipherEncHex = crypt.EncryptStringENC(data);
                    string plainHex = crypt.DecryptStringENC(cipherEncHex); // For test
                    return cipherEncHex;
                }
                else
                {
                    encoding.GetBytes(key);
                }
            }
            catch (Exception Ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", Ex.Message, Ex.StackTrace, DateTime.Now));

            }
            return "";
        }

        /// <summary>
        /// Reverses Encrypt and returns the plain text. It returns an empty string when the unlock
        /// fails, the input is null or empty, or an exception is logged. useHashing is ignored
        /// here, and the MD5-derived key is always used.
        /// </summary>
        public string Decrypt(string CipherText, bool useHashing)
        {
            try
            {
                Chilkat.Global glob = new Chilkat.Global();
                bool success = glob.UnlockBundle("CHILKAT_UNLOCK_CODE_PLACEHOLDER");
                if (success != true)
                {
                    return "";
                }

                int statusSuccess = glob.UnlockStatus;
                if (string.IsNullOrEmpty(CipherText))
                {
                    return "";
                }

                string keyHashed = "";
                // Converting from Base64 tests the input's form. A value that isn't Base64 throws
                // here, so the method returns an empty string.
                byte[] toEncryptArray = Convert.FromBase64String(CipherText);

                string key = strPasswordKey;
                Chilkat.Crypt2 md5Enc = new Chilkat.Crypt2();
                md5Enc.HashAlgorithm = "md5";
                md5Enc.EncodingMode = "Hex";
                string keyHashedHex = md5Enc.HashStringENC(key);
                keyHashed = keyHashedHex;
                Chilkat.BinData hexToBin = new Chilkat.BinData();
                hexToBin.AppendEncoded(keyHashedHex, "hex");
                byte[] keyHashedBytes = hexToBin.GetBinary();
                Chilkat.Crypt2 crypt = new Chilkat.Crypt2();
                crypt.CryptAlgorithm = "3des";
                crypt.CipherMode = "ecb";
                crypt.PaddingScheme = 1;
                // The key and cipher settings here are the ones Encrypt uses; any difference gives
                // text that doesn't match the original.
                crypt.SetEncodedKey(keyHashed, "hex");
                return crypt.DecryptStringENC(CipherText);

            }
            catch (Exception Ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", Ex.Message, Ex.StackTrace, DateTime.Now));
                string strMessage = Ex.Message;
            }
            return "";
        }

     
    }
}
