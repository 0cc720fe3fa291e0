/*
 * Keeps the three values needed to reach S3 (access key, secret key and region endpoint) as
 * strings behind get and set methods, and can turn them into a CloudCredential XML element.
 * Nothing is validated, so each value stays null until its setter is called.
 */
using CloudInterfaces;
using System.Xml.Linq;

namespace S3Implementation
{
    /// <summary>
    /// Holds the secret key in plain text in memory; it is encrypted only when CS3JobInfoWriter
    /// writes the job file.
    /// </summary>
    public class CS3Credential : ICloudCredential
    {
        private string m_strAccessKey;
        private string m_strSecretKey;
        private string m_strRegionEndPoint;

        public string GetAccessKey()
        {
            return m_strAccessKey;
        }

        public void SetAccessKey(string strAccessKey)
        {
            m_strAccessKey = strAccessKey;
        }

        public string GetSecretKey()
        {
            return m_strSecretKey;
        }

        public void SetSecretKey(string strSecretKey)
        {
            m_strSecretKey = strSecretKey;
        }

        public string GetRegionEndPoint()
        {
            return m_strRegionEndPoint;
        }

        public void SetRegionEndPoint(string strRegionEndPoint)
        {
            m_strRegionEndPoint = strRegionEndPoint;
        }

        /// <summary>
        /// Unlike the job file, this element holds the secret key unencrypted and spells the region
        /// element EndpointRegion rather than EndPointRegion; a field that is still null gives an
        /// empty element.
        /// </summary>
        public XElement GetNode()
        {
            return new XElement("CloudCredential",
                                  new XElement("AccessKey", m_strAccessKey),
                                  new XElement("SecretKey", m_strSecretKey),
                                  new XElement("EndpointRegion", m_strRegionEndPoint));
        }
    }
}
