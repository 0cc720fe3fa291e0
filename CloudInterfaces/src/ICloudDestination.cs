/*
 * Contract for a backup destination: a path, a destination type, a credential and a cloud object,
 * each held through a setter and getter pair.
 */
namespace CloudInterfaces
{
    public interface ICloudDestination
    {
        // Method to set Destination Path
        void SetDestinationPath(string strPath);

        // function to get Destination Path
        string GetDestinationPath();
        EnumDestinationType GetDestinationType();
        void SetDetinationType(EnumDestinationType enumDestinationType);
        ICloudCredential GetCloudCredential();
        void SetCloudCredential(ICloudCredential cloudCredential);
        ICloudObject GetCloudObject();
        void SetCloudObject(ICloudObject cloudObject);
    }
}
