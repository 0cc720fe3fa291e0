/*
 * Contract for one backup run from a connection's objects into a destination, returning success
 * plus error text.
 */
using System.Collections.Generic;

namespace CloudInterfaces
{
    public interface ICloudDataBackup
    {
        bool StartBackup(ICloudConnection cloudConnection, List<ICloudObject> listCloudObject, ICloudDestination cloudDestination, IMigrationSummary migrationSummary, IMigrationFilter migrationFilter, ILicenseValidator licenseValidator, ref string rstrErrMsg);
    }
}
