/*
 * Stores the backup folder path that the job info writer later reads back into the job file's
 * DestinationPath element, and reports disk as the destination type.
 */
using CloudInterfaces;

namespace SalesForceImplementaion
{
    /// <summary>
    /// Destination is always a local folder path; the setters and getters of the interface other
    /// than the path throw.
    /// </summary>
    public class CSalesForceDestinationPath : ICloudDestination
    {
        /// <summary>
        /// Public, so it can also be assigned directly; it stays null until a path is set.
        /// </summary>
        public string m_DestinationPath;
        public ICloudCredential GetCloudCredential()
        {
            throw new System.NotImplementedException();
        }

        public ICloudObject GetCloudObject()
        {
            throw new System.NotImplementedException();
        }

        public string GetDestinationPath()
        {
            return m_DestinationPath;
        }

        public EnumDestinationType GetDestinationType()
        {
            return EnumDestinationType.BackupToDisk;
        }

        public void SetCloudCredential(ICloudCredential cloudCredential)
        {
            throw new System.NotImplementedException();
        }

        public void SetCloudObject(ICloudObject cloudObject)
        {
            throw new System.NotImplementedException();
        }

        public void SetDestinationPath(string path)
        {
            // Any value is stored as given, including null or empty, with no check that the folder
            // exists.
            m_DestinationPath = path;
        }

        public void SetDetinationType(EnumDestinationType enumDestinationType)
        {
            throw new System.NotImplementedException();
        }
    }
}
