/*
 * Holds a Salesforce client id, client secret and domain URL in public fields with plain getters
 * and setters. CSalesForceJobFactory fills it from the job XML, CSalesForceJobInfoWriter saves it,
 * and the connection and backup engine read it.
 */
using CloudInterfaces;
using System;
using System.Xml.Linq;

namespace SalesForceImplementaion
{
    public class CSalesForceCredtionals : ICloudCredential
    {
        public string m_strClientId;
        public string m_strClientSecret;
        /// <summary>
        /// Connect appends "/services/oauth2/token" directly to this value, and the backup engine
        /// passes it to every stage.
        /// </summary>
        public string m_strDomainUrl;
        public string GetClientId()
        {
            return m_strClientId;
        }

        public string GetClientSecret()
        {
            return m_strClientSecret;
        }

        public string GetDomainUrl()
        {
            return m_strDomainUrl;
        }

        public XElement GetNode()
        {
            throw new System.NotImplementedException();
        }

        public void SetClientId(string ClientId)
        {
            m_strClientId = ClientId;
        }

        public void SetClientSecret(string ClientSecret)
        {
            m_strClientSecret = ClientSecret;
        }

        public void SetDomainUrl(string DomainUrl)
        {
            m_strDomainUrl = DomainUrl;
        }
    }
}
