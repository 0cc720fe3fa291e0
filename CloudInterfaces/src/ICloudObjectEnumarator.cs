using System.Collections.Generic;

namespace CloudInterfaces
{
    // This interface provide method to enumerate root objects for an account, subfolders 
    //under any folder and file objects under any folder for an account
    public interface ICloudObjectEnumarator
    {
        // method to get the list of cloud objects at root
        bool GetRootObjectList(ICloudConnection cloudConnection, List<ICloudObject> listCloudObject, ref string rstrErrMsg);

        // method to get subfolders under the given folder
        bool GetSubFolderObjectList(ICloudConnection cloudConnection, ICloudObject cloudObject, List<ICloudObject> listCloudObject, ref string rstrErrMsg);

        // method to get files for a folder
        bool GetFileObjectList(ICloudConnection cloudConnection, ICloudObject cloudObject, List<ICloudObject> listCloudObject, ref string rstrErrMsg);

    }
}
