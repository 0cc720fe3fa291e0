/*
 * Holds the settings of one transfer destination: a path, a destination type, a credential and a
 * selected cloud object. Each value has a setter and a getter exposed through ICloudDestination.
 * Nothing is validated; each getter returns whatever its setter last stored, or the field default
 * (null, or the enum's zero value) if the setter was never called.
 */
using System;

namespace CloudInterfaces
{
    public class CCloudDestination : ICloudDestination
    {
        /// <summary>
        /// Kept exactly as passed; null or empty paths are accepted and handed back unchanged by
        /// GetDestinationPath.
        /// </summary>
        private string m_strDestinationPath;
        private EnumDestinationType m_SelectedDestinationType;
        private ICloudCredential m_CloudCredential;
        private ICloudObject m_SelectedCloudObject;
        public void SetDestinationPath(string strPath)
        {
            try
            {
                // On an exception the previous path is kept and the error is only logged, so
                // callers get no failure signal.
                m_strDestinationPath = strPath;
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        public string GetDestinationPath()
        {
            try
            {
                return m_strDestinationPath;
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                return null;
            }
        }

        public EnumDestinationType GetDestinationType()
        {
            return m_SelectedDestinationType;
        }

        /// <summary>
        /// Sets the value read back by GetDestinationType.
        /// </summary>
        public void SetDetinationType(EnumDestinationType enumDestinationType)
        {
            m_SelectedDestinationType = enumDestinationType;
        }

        public ICloudCredential GetCloudCredential()
        {
            return m_CloudCredential;
        }

        public void SetCloudCredential(ICloudCredential cloudCredential)
        {
            m_CloudCredential = cloudCredential;
        }

        public ICloudObject GetCloudObject()
        {
            return m_SelectedCloudObject;
        }

        public void SetCloudObject(ICloudObject cloudObject)
        {
            m_SelectedCloudObject = cloudObject;
        }
    }
}
