/*
 * Reuses the base engine's walk and redirects its three hooks: folders are created through the
 * chosen cloud destination, file paths use "/" separators, and each file is downloaded to a
 * per-job temp folder and then uploaded. StartBackup must run first, because it sets the
 * destination and temp folder these hooks read.
 */
using CloudInterfaces;
using DestinationImplementation;
using ReadWriteXml;
using System;
using System.Collections.Generic;
using System.IO;

namespace AzureBlobImplementation
{
    /// <summary>
    /// Azure Blob to an S3 or Azure destination: the walk of CAzureBlobBackupEngine, each folder
    /// created through the destination and each blob downloaded into temp/jobGuid, then uploaded
    /// by a new destination implementation (up to four tries) and the temp file deleted.
    /// </summary>
    public class CAzureBlobBackupEngineForCloudDestination : CAzureBlobBackupEngine, ICloudBackupEngineForCloudDestination
    {
        private ICloudDestination m_cloudDestination;
        private string m_strTempDirectoryPath;

        public void StartBackup(ICloudConnection cloudConnection, List<ICloudObject> sourceSelectedObjects, IMigrationFilter cFilterInfo, ICloudDestination cloudDestination, string strProjectGuid, string strJobGuid, int sessionId, string strBackupLogWriteOrNot, ILicenseValidator licenseValidator, ref string strErrMsg, CSessionInfo cSessionInfo, string strTempPath)
        {
            try
            {
                m_cloudDestination = cloudDestination;
                // A temp folder per job under strTempPath, deleted with its contents after Backup
                // returns; Backup catches its own errors, so the delete is still reached.
                m_strTempDirectoryPath = Path.Combine(strTempPath, strJobGuid);
                Directory.CreateDirectory(m_strTempDirectoryPath);
                Backup(cloudConnection, sourceSelectedObjects, cFilterInfo, cloudDestination.GetDestinationPath(), strProjectGuid, strJobGuid, sessionId, strBackupLogWriteOrNot, licenseValidator, cSessionInfo);
                strErrMsg = m_strErrMsg;
                Directory.Delete(m_strTempDirectoryPath, true);
            }
            catch (Exception ex)
            {
                WriteErrorLog(ex);
            }
        }

        protected override string CreateFolder(CAzureBlobObject folderObject, string destinationRoot, string strRelativePath)
        {
            // The destination may change the path through the ref argument, and the changed value
            // is used for this folder's files.
            string destinationPath = destinationRoot + "/" + strRelativePath;
            string strErrMsg = "";
            if (GetDestinationImplementation().CreateDirectory(ref destinationPath, m_cloudDestination.GetCloudObject(), folderObject, (CMigrationFilter)m_cFilterInfo, ref strErrMsg, m_strProjectGuid, m_strJobGuid, m_strSessionId, m_cancellationTokenSource) == null)
            {
                WriteErrorLog(new Exception("Error while Creating Folder in Destination \n Error :" + strErrMsg + " "));
                return null;
            }
            return destinationPath;
        }

        protected override string GetFilePath(string destinationPath, string fileName)
        {
            return destinationPath + "/" + fileName;
        }

        protected override bool TransferFile(CAzureBlobObject blob, string strVersionId, long fileSize, string strFilePath, ref string rstrErrMsg)
        {
            // The temp copy is named after the last path segment; the finally block removes it on
            // every outcome, including a failed download.
            string strTempFilePath = Path.Combine(m_strTempDirectoryPath, strFilePath.Substring(strFilePath.LastIndexOf('/') + 1));
            try
            {
                if (!Download(blob, strVersionId, fileSize, strTempFilePath, strFilePath, ref rstrErrMsg))
                    return false;
                ICloudDestinationImplementation destinationImplementation = GetDestinationImplementation();
                // Up to four upload tries with no wait between them, ended early by a stop; a
                // pause blocks before each try.
                for (int nRetryCount = 1; nRetryCount < 5 && CheckCancellationAndPauseStatus(); nRetryCount++)
                {
                    rstrErrMsg = "";
                    // The plain pause flag is passed by ref, so the upload reads the field the
                    // timer updates.
                    if (destinationImplementation.CreateFile(strFilePath, m_cloudDestination.GetCloudObject(), strTempFilePath, (CMigrationFilter)m_cFilterInfo, ref rstrErrMsg, m_strProjectGuid, m_strJobGuid, m_strSessionId, ref m_bIsPausedNotVolatile, m_cancellationTokenSource) != null)
                        return true;
                    WriteErrorLog(new Exception("File \"" + strFilePath + "\" Failed to Upload CreateFile() " + string.Format("with retry {0}", nRetryCount)));
                }
            }
            finally
            {
                if (File.Exists(strTempFilePath))
                    File.Delete(strTempFilePath);
            }
            return false;
        }

        private ICloudDestinationImplementation GetDestinationImplementation()
        {
            // Builds a new implementation on each call; any destination type other than Azure Blob
            // goes to the S3 implementation.
            if (m_cloudDestination.GetDestinationType() == EnumDestinationType.backupToAzureBlobStorage)
                return new CAzureDestinationImplementation(m_cloudDestination.GetCloudCredential());
            return new CAWSDestinationImplementation(m_cloudDestination.GetCloudCredential());
        }
    }
}
