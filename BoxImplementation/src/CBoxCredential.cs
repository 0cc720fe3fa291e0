/*
 * Holds the Box sign-in settings as plain strings behind unchecked getters and setters, and
 * CBoxConnection.Connect chooses its authentication path from which of them are null. GetNode
 * throws NotSupportedException.
 */
using CloudInterfaces;
using System.Xml.Linq;

namespace BoxImplementation
{
    public class CBoxCredential : ICloudCredential
    {
        string m_strClientId;
        string m_strClientSecret;
        string m_strEnterpriseId;
        /// <summary>
        /// A non-null path selects JWT in Connect; CBoxJobInfoWriter replaces it with the path of
        /// an encrypted copy.
        /// </summary>
        string m_strConfigFilePath;
        /// <summary>
        /// Null means service-account auth in Connect; any other value, even an empty string, means
        /// per-user auth.
        /// </summary>
        string m_strUserId;
        /// <summary>
        /// A non-empty public key moves per-user JWT from the config file to the key fields below.
        /// </summary>
        string m_strPublicKey;
        string m_strEncryptedPrivateKey;
        string m_strPassword;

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

        public void SetEnterpriseId(string strEnterpriseId)
        {
            m_strEnterpriseId = strEnterpriseId;
        }

        public string GetEnterpriseId()
        {
            return m_strEnterpriseId;
        }

        public void SetConfigFilePath(string strConfigFilePath)
        {
            m_strConfigFilePath = strConfigFilePath;
        }

        public string GetConfigFilePath()
        {
            return m_strConfigFilePath;
        }

        public void SetUserId(string struserId)
        {
            m_strUserId = struserId;
        }

        public string GetUserId()
        {
            return m_strUserId;
        }

        public string GetPublicKey()
        {
            return m_strPublicKey;
        }

        public string GetEncryptedPrivateKey()
        {
            return m_strEncryptedPrivateKey;
        }

        public string GetPassword()
        {
            return m_strPassword;
        }

        public void SetPublicKey(string strPublicKey)
        {
            m_strPublicKey = strPublicKey;
        }

        public void SetEncryptedPrivateKey(string strPrivateKey)
        {
            m_strEncryptedPrivateKey = strPrivateKey;
        }

        public void SetPassword(string strPassword)
        {
            m_strPassword = strPassword;
        }

        public XElement GetNode()
        {
            throw new System.NotSupportedException();
        }
    }
}
