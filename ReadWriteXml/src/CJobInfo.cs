/*
 * Bundles a job's source server, credential, root folder ids and selected cloud objects with its
 * destination path and filter, using the cloud interface types.
 */
using System.Collections.Generic;
using CloudInterfaces;

namespace ReadWriteXml
{
    public class CJobInfo
    {
        public string SourceServerName { get; set; }
        public ICloudCredential SourceCredential { get; set; }
        public List<string> SourceRootFolderIds { get; set; }
        public List<ICloudObject> SourceSelectedObjects { get; set; }
        
        public string DestinationPath { get; set; }
        public IMigrationFilter FilterInfo { get; set; }
    }
}
