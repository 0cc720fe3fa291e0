/*
 * Turns a destination back into the "Destination" XML node that the reader parses, choosing the
 * layout from the destination's type. The public method dispatches on GetDestinationType. Disk
 * destinations get only the type and path, while S3 and Azure destinations go to a private builder
 * that casts the credential and object to the matching concrete classes and adds credential,
 * folder-detail and path nodes. Each method catches and logs its own errors and returns null
 * instead of throwing, so a caller gets either a whole node or null.
 */
using System;
using CloudInterfaces;
using System.Xml.Linq;


namespace ReadWriteDestinationNode
{
    /// <summary>
    /// Serialises an ICloudDestination into the "Destination" node layout that CReadDestinationNode
    /// reads back.
    /// </summary>
    public class CWriteDestinationNode
    {
        /// <summary>
        /// Returns null when the type matches no branch or when building the node fails. Errors are
        /// logged, never thrown.
        /// </summary>
        public XElement GetXmlElementBasedOnSelectedDestinationType(ICloudDestination cloudDestination)
        {
            // Stays null unless a branch assigns it, so an unmatched type comes back as null
            // without any log entry.
            XElement xmlElement = null;
            try
            {
                // A null cloudDestination throws NullReferenceException here, which the catch
                // logs, and null is returned.
                if (cloudDestination.GetDestinationType() == EnumDestinationType.BackupToDisk)
                {
                    // XElement ignores null content, so a null path is written as an empty element
                    // and reads back as an empty string.
                    XElement xDestinationPath = new XElement("DestinationPath", cloudDestination.GetDestinationPath());
                    // An enum used as XElement content is written as its member name, and
                    // ReadDestinationType compares against that text.
                    xmlElement = new XElement("Destination", new XElement("DestinationType", cloudDestination.GetDestinationType()), xDestinationPath);
                }
                else if (cloudDestination.GetDestinationType() == EnumDestinationType.BackupToAWSS3)
                {

                    // The helper catches its own cast and getter failures and returns null, so
                    // those errors never reach the catch below and only show as a null result.
                    xmlElement = this.CreateAwsDestinationNode(cloudDestination);
                }
                else if (cloudDestination.GetDestinationType() == EnumDestinationType.backupToAzureBlobStorage)
                {
                    xmlElement = this.CreateAzureDestinationNode(cloudDestination);
                }
            }
            catch (Exception e)
            {
                // Builds one log line from the whole exception chain. For an outer message "A"
                // with one inner message "B", ex becomes "AB" and then "ABAnd StackTrace "
                // followed by the trace.
                String ex = e.Message;
                // The loop reassigns e, so exe holds the outermost exception for its stack trace.
                Exception exe = e;
                while (e.InnerException != null)
                {
                    ex += e.InnerException.Message;
                    e = e.InnerException;
                }
                ex = ex + "And StackTrace " + exe.StackTrace;
                CLogger.GetInstance().WriteErrorLog(ex, @"D:\Developer Projects\Source\KernelCloud Backup(24.2)\CloudBackup\ObveZaCloudBackup_(25.0)\src\Obveza Cloud Backup\ReadWriteDestinationNode\CWriteDestinationNode.cs", "GetXmlElementBasedOnSelectedDestinationType", 44);

            }
            // The result is either a complete node or null. Callers never get a partial node.
            return xmlElement;
        }

        /// <summary>
        /// Assumes the credential is a CAzureBlobCredential and the object is a CAzureBlobObject.
        /// Any other type causes an InvalidCastException, which is logged, and null is returned.
        /// </summary>
        private XElement CreateAzureDestinationNode(ICloudDestination cloudDestination)
        {
            // Stays null if any cast or getter below throws, so a partly built node is never
            // returned.
            XElement destinationNode = null;
            try
            {
                // The getters are called again for every field. The child names must match the
                // names CReadDestinationNode looks up.
                XElement xDestinationCredentialNode = new XElement("DestinationCredential",
                       new XElement("TenantID", ((AzureBlobImplementation.CAzureBlobCredential)cloudDestination.GetCloudCredential()).GetTenantId()),
                       new XElement("ClientID", ((AzureBlobImplementation.CAzureBlobCredential)cloudDestination.GetCloudCredential()).GetClientId()),
                       new XElement("ClientSecret", ((AzureBlobImplementation.CAzureBlobCredential)cloudDestination.GetCloudCredential()).GetClientSecret()),
                       new XElement("SubscriptionID", ((AzureBlobImplementation.CAzureBlobCredential)cloudDestination.GetCloudCredential()).GetSubcriptionId()));

                // For this branch the type is backupToAzureBlobStorage, written with its lowercase
                // first letter, and ReadDestinationType matches that exact text.
                XElement xDestinationTypeNode = new XElement("DestinationType", cloudDestination.GetDestinationType());

                // An empty path is written as an empty element, which the reader accepts.
                XElement xDestinationPathNode = new XElement("DestinationPath", cloudDestination.GetDestinationPath());

                // Every child read back by ReadAzureDestinationNode must be written here. Leaving
                // one out makes the whole cloud part fail to load.
                XElement xFolderDetailNode = new XElement("FolderDetail",
                            new XElement("ID", ((AzureBlobImplementation.CAzureBlobObject)cloudDestination.GetCloudObject()).GetId()),
                            new XElement("Name", ((AzureBlobImplementation.CAzureBlobObject)cloudDestination.GetCloudObject()).GetName()),
                            new XElement("Path", ((AzureBlobImplementation.CAzureBlobObject)cloudDestination.GetCloudObject()).GetPath()),
                            new XElement("Type", ((AzureBlobImplementation.CAzureBlobObject)cloudDestination.GetCloudObject()).GetTypeString()),
                            new XElement("Size", ((AzureBlobImplementation.CAzureBlobObject)cloudDestination.GetCloudObject()).GetSize()),
                            new XElement("StorageAccountName", ((AzureBlobImplementation.CAzureBlobObject)cloudDestination.GetCloudObject()).GetStorageAccountName()),
                            new XElement("ContainerName", ((AzureBlobImplementation.CAzureBlobObject)cloudDestination.GetCloudObject()).GetContainerName()),
                            new XElement("LastModificationDate", ((AzureBlobImplementation.CAzureBlobObject)cloudDestination.GetCloudObject()).GetLastModificatione().ToString()),
                            new XElement("DownloadType", ((AzureBlobImplementation.CAzureBlobObject)cloudDestination.GetCloudObject()).GetCheckState()));

                // The FolderDetail date above is written with ToString(), which uses the current
                // culture, and the reader parses it with DateTime.Parse under its own current
                // culture. Writing and reading under different cultures can make the reader fail
                // and drop the whole cloud part.
                XElement xDestinationSelectedObjectsNode = new XElement("DestinationSelectedObjects", xFolderDetailNode);

                // The reader finds children by name, so the child order here is for layout only.
                destinationNode = new XElement("Destination", xDestinationTypeNode, xDestinationCredentialNode, xDestinationSelectedObjectsNode, xDestinationPathNode);
            }
            catch (Exception e)
            {
                String ex = e.Message;
                Exception exe = e;
                while (e.InnerException != null)
                {
                    ex += e.InnerException.Message;
                    e = e.InnerException;
                }
                ex = ex + "And StackTrace " + exe.StackTrace;
                CLogger.GetInstance().WriteErrorLog(ex, @"D:\Developer Projects\Source\KernelCloud Backup(24.2)\CloudBackup\ObveZaCloudBackup_(25.0)\src\Obveza Cloud Backup\ReadWriteDestinationNode\CWriteDestinationNode.cs", "CreateAzureDestinationNode", 88);

            }
            // A null here passes straight through GetXmlElementBasedOnSelectedDestinationType to
            // its caller.
            return destinationNode;
        }

        /// <summary>
        /// Assumes S3 credential and object types. A mismatch throws InvalidCastException, which is
        /// logged, and null is returned.
        /// </summary>
        private XElement CreateAwsDestinationNode(ICloudDestination cloudDestination)
        {
            // Stays null on any failure, as in the Azure builder.
            XElement destinationNode = null;
            try
            {
                // The credential is cast first, so a credential of the wrong type fails before any
                // other node is built.
                XElement xDestinationCredentialNode = new XElement("DestinationCredential",
                        new XElement("AccessKey", ((S3Implementation.CS3Credential)cloudDestination.GetCloudCredential()).GetAccessKey()),
                        new XElement("SecretKey", ((S3Implementation.CS3Credential)cloudDestination.GetCloudCredential()).GetSecretKey()),
                        new XElement("EndpointRegion", ((S3Implementation.CS3Credential)cloudDestination.GetCloudCredential()).GetRegionEndPoint()));

                // Written as the member name BackupToAWSS3, which is the exact text the reader
                // maps back to S3.
                XElement xDestinationTypeNode = new XElement("DestinationType", cloudDestination.GetDestinationType());

                XElement xDestinationPathNode = new XElement("DestinationPath", cloudDestination.GetDestinationPath());

                // The children must cover every element ReadAWSDestinationNode reads: ID, Name,
                // Path, Type, Size, BucketName, LastModificationDate and DownloadType.
                XElement xFolderDetailNode = new XElement("FolderDetail",
                            new XElement("ID", ((S3Implementation.CS3Object)cloudDestination.GetCloudObject()).GetId()),
                            new XElement("Name", ((S3Implementation.CS3Object)cloudDestination.GetCloudObject()).GetName()),
                            new XElement("Path", ((S3Implementation.CS3Object)cloudDestination.GetCloudObject()).GetPath()),
                            new XElement("Type", ((S3Implementation.CS3Object)cloudDestination.GetCloudObject()).GetTypeString()),
                            new XElement("Size", ((S3Implementation.CS3Object)cloudDestination.GetCloudObject()).GetSize()),
                            new XElement("BucketName", ((S3Implementation.CS3Object)cloudDestination.GetCloudObject()).GetBucketName()),
                            new XElement("LastModificationDate", ((S3Implementation.CS3Object)cloudDestination.GetCloudObject()).GetLastModificatione()),
                            new XElement("DownloadType", ((S3Implementation.CS3Object)cloudDestination.GetCloudObject()).GetCheckState()));

                // In the FolderDetail node above, LastModificationDate is passed as a DateTime
                // rather than a string. LINQ to XML writes it in XML date form, which
                // DateTime.Parse accepts, so this differs from the Azure builder's
                // culture-formatted text. Size is written as plain digits, which Convert.ToInt64
                // reads back. DownloadType is written as the enum member name, which the reader
                // compares with "DownloadWithFullHierarchy".
                XElement xDestinationSelectedObjectsNode = new XElement("DestinationSelectedObjects", xFolderDetailNode);

                // The child order is the same as in the Azure node, so both cloud layouts differ
                // only in their credential and folder-detail children.
                destinationNode = new XElement("Destination", xDestinationTypeNode, xDestinationCredentialNode, xDestinationSelectedObjectsNode, xDestinationPathNode);
            }
            catch (Exception e)
            {
                String ex = e.Message;
                Exception exe = e;
                while (e.InnerException != null)
                {
                    ex += e.InnerException.Message;
                    e = e.InnerException;
                }
                ex = ex + "And StackTrace " + exe.StackTrace;
                CLogger.GetInstance().WriteErrorLog(ex, @"D:\Developer Projects\Source\KernelCloud Backup(24.2)\CloudBackup\ObveZaCloudBackup_(25.0)\src\Obveza Cloud Backup\ReadWriteDestinationNode\CWriteDestinationNode.cs", "CreateAwsDestinationNode", 130);

            }
            // On success this holds the complete node. After a logged failure it is null.
            return destinationNode;
        }
    }
}
