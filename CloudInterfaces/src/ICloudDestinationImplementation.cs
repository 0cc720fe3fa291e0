/*
 * Contract for writing into a destination. CreateDirectory takes its path by reference, so it can
 * hand back an altered path, and it returns the new folder object. CreateFile also observes a
 * pause flag and a cancellation source.
 */
using System.Threading;

namespace CloudInterfaces
{
    public interface ICloudDestinationImplementation
    {
        ICloudObject CreateDirectory(ref string strPath, ICloudObject destcloudObject, ICloudObject sourceObject, CMigrationFilter cFilterInfo, ref string strErrmsg, string strProjectGuid, string strJobGuid, string strSessionId, CancellationTokenSource cancellationTokenSource);
        ICloudObject CreateFile(string strPath, ICloudObject cloudObject, string strFileSourcePath, CMigrationFilter cFilterInfo, ref string strErrmsg, string strProjectGuid, string strJobGuid, string strSessionId, ref bool bIsPaused, CancellationTokenSource cancellationTokenSource);
    }
}
