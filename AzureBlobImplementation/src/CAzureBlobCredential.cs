/*
 * Holds the client ID, client secret, tenant ID, subscription ID and a storage-account flag, which
 * CAzureBlobConnection reads to build its token requests. It can also write itself as an XML
 * element.
 */
using System.Xml.Linq;
using CloudInterfaces;

namespace AzureBlobImplementation
{
    public class CAzureBlobCredential : ICloudCredential
    {
        private string m_strClientId;
        private string m_strClientSecret;
        private string m_strTenantId;
        /// <summary>
        /// Connect requests a token only when this is true.
        /// </summary>
        private bool m_bIsForStorageAccount;
        private string m_strSubScriptionId;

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
        public string GetTenantId()
        {
            return m_strTenantId;
        }
        public void SetTenantId(string strTenantId)
        {
            m_strTenantId = strTenantId;
        }

        public bool GetIsForStorageAccount()
        {
            return m_bIsForStorageAccount;
        }
        public void SetIsForStorageAccount(bool bIsForStorageAccount)
        {
            m_bIsForStorageAccount = bIsForStorageAccount;
        }
        public void SetSubScriptionid(string strSubScriptionId)
        {
            m_strSubScriptionId = strSubScriptionId;
        }
        public string GetSubcriptionId()
        {
            return m_strSubScriptionId;
        }
        /// <summary>
        /// Builds a CloudCredential element with four children in a fixed order; the
        /// storage-account flag is not written. A null field produces an empty element. The secret
        /// sits under the element name "CLientSecret", which any reader of this XML must match
        /// exactly. Returns null if construction throws.
        /// </summary>
        public XElement GetNode()
        {
            XElement xElement = null;
            try
            {
                xElement = new XElement("CloudCredential",
                                          new XElement("TenantID", m_strTenantId),
                                          new XElement("ClientID", m_strClientId),
                                          new XElement("CLientSecret", m_strClientSecret),
                                          new XElement("SubscriptionID", m_strSubScriptionId)
                                          );
            }
            catch
            {

            }
            return xElement;
        }
    }
}
