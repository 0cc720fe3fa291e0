/*
 * Holds the Dropbox app's client ID and secret as plain strings with no checks; CDropBoxConnection
 * reads them for sign-in and token refresh. GetNode always throws NotSupportedException, so this
 * credential cannot produce its own XML node.
 */
namespace DropBoxImplementation
{
    using System.Xml.Linq;

    using CloudInterfaces;
    using System;

    public class CDropBoxCredential : CloudInterfaces.ICloudCredential
    {
        private string m_strClientId;
        private string m_strClientSecret;

        public string GetClientId()
        {
            return m_strClientId;
        }
        public void SetClientId(string strClientId)
        {
            m_strClientId = strClientId;
        }
        public string GetClientSecret()
        {
            return m_strClientSecret;
        }
        public void SetClientSecret(string strClientSecret)
        {
            m_strClientSecret = strClientSecret;
        }
        public XElement GetNode()
        {
            throw new NotSupportedException();
        }
    }
}
