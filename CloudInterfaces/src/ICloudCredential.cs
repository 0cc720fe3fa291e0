/*
 * Contract that exposes a credential as a single XML element.
 */
using System.Xml.Linq;

namespace CloudInterfaces
{
    public interface ICloudCredential
    {
        XElement GetNode();
    }
}
