using System.Collections.Generic;
using System.Security;
using System.Security.Permissions;

namespace CloudInterfaces
{
    // This is to provide higest flexibilty for rading and writing the backup 
    // Job information
    public interface IJobInfoWriter
    {
        void WriteInXML(ICloudCredential cloudCredential, List<ICloudObject> rootCloudObjects,List<ICloudObject> selectedSourceObjects,
            IMigrationFilter migrationFilter, ICloudDestination cloudDestination, CProjectJobId projectJobId, CJobScheduleInfo jobScheduleInfo);
    }
}
