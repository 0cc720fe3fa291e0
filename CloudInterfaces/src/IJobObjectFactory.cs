/*
 * Supplies the parts of a backup job: credential, source objects, destination, filter and
 * schedule. Each getter reports failure through a ref string.
 */
using System.Collections.Generic;

namespace CloudInterfaces
{
    public interface IJobObjectFactory
    {
        ICloudCredential GetCloudCredential(ref string strErrMsg);
        List<ICloudObject> GetSourceObjects(ref string strErrMsg);
        ICloudDestination GetCloudDestination(ref string strErrMsg);
        IMigrationFilter GetMigrationFilter(ref string strErrMsg);
        CJobScheduleInfo GetJobScheduleInfo(ref string strErrMsg);
    }
}
