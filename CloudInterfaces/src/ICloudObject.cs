using System;

namespace CloudInterfaces
{
    public interface ICloudObject
    {
        void SetCheckState(DownloadType downloadType);
        DownloadType GetCheckState();

        // to set the name of the file or folder
        string GetName();
        void SetName(string name);

        // to set the type of File, Folder , Thread
        string GetTypeString();
        void SetTypeString(string strType);

        // to set the id of file or folder
        string GetId();
        void SetId(string strId);

        // to set the path of  file or folder
        string GetPath();
        void SetPath(string strPath);

        // to set the size of file or folder
        long GetSize();
        void SetSize(long size);

        // to set the last modification date of the file or folder
        DateTime GetLastModificatione();
        void SetLastModification(DateTime LastModification);
    }
}
