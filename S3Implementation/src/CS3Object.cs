/*
 * Holds one browsable S3 entry (a bucket, folder or file) in plain fields that the enumerator sets
 * and that are read back through the ICloudObject accessors. None of the setters checks or
 * converts its input.
 */
using CloudInterfaces;
using System;

namespace S3Implementation
{
    public class CS3Object : ICloudObject
    {
        /// <summary>
        /// Null for buckets from the root listing, which set only name, type and id; the enumerator
        /// relies on that null to tell a bucket from a folder.
        /// </summary>
        private string m_bucketName;
        private string m_name;
        private string m_strType;
        private string m_strId;
        /// <summary>
        /// For folders this is the prefix ending in '/'; for files it is the bucket name, a slash
        /// and the key.
        /// </summary>
        private string m_strPath;
        /// <summary>
        /// Object size in bytes as given by the listing; it stays 0 for buckets and folders.
        /// </summary>
        private long m_size;
        private DateTime m_LastModification;
        private DownloadType m_DownloadType;

        public string GetBucketName()
        {
            return m_bucketName;
        }

        public void SetBucketName(string strBucketName)
        {
            m_bucketName = strBucketName;
        }

        public string GetName()
        {
            return m_name;
        }

        public void SetName(string strName)
        {
            m_name = strName;
        }

        public string GetTypeString()
        {
            return m_strType;
        }

        public void SetTypeString(string strType)
        {
            m_strType = strType;
        }

        public string GetId()
        {
            return m_strId;
        }

        public void SetId(string strId)
        {
            m_strId = strId;
        }

        public string GetPath()
        {
            return m_strPath;
        }

        public void SetPath(string strPath)
        {
            m_strPath = strPath;
        }

        public long GetSize()
        {
            return m_size;
        }

        public void SetSize(long size)
        {
            m_size = size;
        }

        public DateTime GetLastModificatione()
        {
            return m_LastModification;
        }

        public void SetLastModification(DateTime LastModification)
        {
            m_LastModification = LastModification;
        }

        public void SetCheckState(DownloadType downloadType)
        {
            m_DownloadType = downloadType;
        }

        public DownloadType GetCheckState()
        {
            return m_DownloadType;
        }
    }

    public enum EnumTaskStatus
    {
        Complete,
        PartiallyComplete,
        AbortedByUser,
        Failed,
        Processing
    }
}
