/*
 * Contracts for starting a backup, either into a destination path or into an ICloudDestination
 * using a temporary path. Errors come back through the ref error string. In the first form the
 * pause flag is passed by reference, so the engine reads the caller's own variable rather than a
 * snapshot.
 */
using System.Collections.Generic;
using System.Threading;

namespace CloudInterfaces
{
    public interface ICloudBackupEngine
    {
        void StartBackup(ICloudConnection cCreateBoxConnection, List<ICloudObject> sourceSelectedObjects, IMigrationFilter cFilterInfo, string destinationPath, string strProjectGuid, string strJobGuid, int sessionId, ref bool bIsPaused, string strBackupLogWriteOrNot, ILicenseValidator cLicenseValidator, CancellationTokenSource cancellationTokenSource, ref string strErrMsg, ReadWriteXml.CSessionInfo cSessionInfo);
    }

    public interface ICloudBackupEngineForCloudDestination
    {
        void StartBackup(ICloudConnection cCreateBoxConnection, List<ICloudObject> sourceSelectedObjects, IMigrationFilter cFilterInfo, ICloudDestination cloudDestination, string strProjectGuid, string strJobGuid, int sessionId, string strBackupLogWriteOrNot, ILicenseValidator cLicenseValidator, ref string strErrMsg, ReadWriteXml.CSessionInfo cSessionInfo, string strTempPath);
    }
}
