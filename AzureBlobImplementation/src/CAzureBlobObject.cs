/*
 * Carries the attributes of one blob entry: name, path, ID, type, size, last-modified time,
 * storage account, container and download state. They are set and read through get/set pairs,
 * partly required by ICloudObject, and GetNode writes every field as a CloudObject XML element.
 */
using CloudInterfaces;
using System;
using System.Xml.Linq;

namespace AzureBlobImplementation
{
    public class CAzureBlobObject:ICloudObject
    {
        private string m_strName;
        /// <summary>
        /// Holds a DateTime despite its prefix; set by SetLastModification and read by
        /// GetLastModificatione.
        /// </summary>
        private DateTime m_strLastModified;
        private string m_strPath;
        private long m_lSize;
        private string m_strId;
        private string m_strType;
        /// <summary>
        /// Storage account and container are kept with the entry, alongside its path.
        /// </summary>
        private string m_strStorageAccountName;
        private string m_ContainerName;
        /// <summary>
        /// Exposed under the names GetCheckState and SetCheckState.
        /// </summary>
        private DownloadType m_DownloadType;
        public DownloadType GetCheckState()
        {
            return m_DownloadType;
        }

        public string GetId()
        {
            return m_strId;
        }

        public DateTime GetLastModificatione()
        {
            return m_strLastModified;
        }

        public string GetName()
        {
            return m_strName;
        }

        public string GetPath()
        {
            return m_strPath;
        }

        public long GetSize()
        {
            return m_lSize;
        }

        public string GetTypeString()
        {
            return m_strType;
        }

        public void SetCheckState(DownloadType downloadType)
        {
            m_DownloadType = downloadType;
        }

        public void SetId(string strId)
        {
            m_strId = strId;
        }

        public void SetLastModification(DateTime LastModification)
        {
            m_strLastModified = LastModification;
        }

        public void SetName(string name)
        {
            m_strName = name;
        }

        public void SetPath(string strPath)
        {
            m_strPath = strPath;
        }

        public void SetSize(long size)
        {
            m_lSize = size;
        }

        public void SetTypeString(string strType)
        {
            m_strType = strType;
        }
        public void SetStorageAccountName(string strStorageAccountName)
        {
            m_strStorageAccountName = strStorageAccountName;
        }
        public void SetContainerName(string strContainerName)
        {
            m_ContainerName = strContainerName;
        }
        public string GetStorageAccountName()
        {
            return m_strStorageAccountName;
        }
        public string GetContainerName()
        {
            return m_ContainerName;
        } 
        /// <summary>
        /// Writes nine children in a fixed order. Null strings become empty elements, and Size is
        /// written as a plain integer. LastModificationDate is formatted by XmlConvert in
        /// round-trip form, and DownloadType is written as its enum member name through ToString.
        /// Any exception is swallowed, and null is returned.
        /// </summary>
        public XElement GetNode()
        {
            XElement xElement = null;
            try
            {
                xElement = new XElement("CloudObject",
                                        new XElement("ID", m_strId),
                                        new XElement("Name", m_strName),
                                        new XElement("Path", m_strPath),
                                        new XElement("Type", m_strType),

                                        new XElement("Size", m_lSize),
                                        new XElement("StorageAccountName", m_strStorageAccountName),
                                        new XElement("ContainerName", m_ContainerName),
                                        new XElement("LastModificationDate", m_strLastModified),
                                        new XElement("DownloadType", m_DownloadType)
                                      );
            }
            catch
            {

            }
            return xElement;
        }
    }
}
