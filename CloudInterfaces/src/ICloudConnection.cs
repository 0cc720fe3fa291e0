/*
 * Contract for connecting with a credential and a default timeout of 10.
 */
namespace CloudInterfaces
{
    public interface ICloudConnection
    {
        bool Connect(ICloudCredential iCloudCredential, ref string rstrErrMsg, int nTimeOut = 10);
        int GetImageIndex();
    }
}
