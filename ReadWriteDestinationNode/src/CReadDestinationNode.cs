/*
 * Builds a cloud backup destination object from an XML destination element. ReadDestinationNode
 * first gets the destination type from the DestinationType child, then either fills a disk
 * destination directly or hands off to the S3 or Azure Blob reader. Those readers build a provider
 * credential and a selected-folder object from the DestinationCredential and
 * DestinationSelectedObjects/FolderDetail children. Each method catches its own exceptions, logs
 * the chained messages with the stack trace, and returns whatever it has built so far instead of
 * throwing.
 */
using System;
using CloudInterfaces;
using System.Xml.Linq;

namespace ReadWriteDestinationNode
{
    public class CReadDestinationNode
    {
        /// <summary>
        /// Returns an ICloudDestination whose type matches the DestinationType text. If a reader
        /// fails, the result may be only partly filled rather than null. On the disk branch, a
        /// failure leaves the type unset, because the exception happens before SetDetinationType.
        /// </summary>
        public ICloudDestination ReadDestinationNode(XElement xDestinationNode)
        {
            ICloudDestination cCloudDestination = null;
            // The type is read outside the try because ReadDestinationType handles its own errors
            // and always returns one of the three enum values that the branches below test.
            EnumDestinationType enumDestinationType = this.ReadDestinationType(xDestinationNode);
            try
            {
                if (enumDestinationType == EnumDestinationType.BackupToDisk)
                {
                    cCloudDestination = new CCloudDestination();
                    // If there is no DestinationPath child, Element returns null and reading
                    // .Value throws. The catch then returns the new object with no path and no
                    // type.
                    string destinationPath = xDestinationNode.Element("DestinationPath").Value;
                    cCloudDestination.SetDestinationPath(destinationPath);
                    cCloudDestination.SetDetinationType(enumDestinationType);
                }
                else if (enumDestinationType == EnumDestinationType.BackupToAWSS3)
                {
                    cCloudDestination = this.ReadAWSDestinationNode(xDestinationNode);
                    // The type is set here, not inside the reader, so even a partly read S3
                    // destination still has its type.
                    cCloudDestination.SetDetinationType(enumDestinationType);
                }
                else if (enumDestinationType == EnumDestinationType.backupToAzureBlobStorage)
                {
                    cCloudDestination = this.ReadAzureDestinationNode(xDestinationNode);
                    cCloudDestination.SetDetinationType(enumDestinationType);
                }
            }
            catch (Exception e)
            {
                // Joins the message of each exception in the inner chain with no separator. For
                // example, an outer "A" with an inner "B" gives "AB".
                String ex = e.Message;
                // Keeps the outermost exception, because the loop below reassigns e to the
                // innermost one. The stack trace added afterward belongs to the first thrown
                // exception.
                Exception exe = e;
                while (e.InnerException != null)
                {
                    ex += e.InnerException.Message;
                    e = e.InnerException;
                }
                ex = ex + "And StackTrace " + exe.StackTrace;
                CLogger.GetInstance().WriteErrorLog(ex, @"D:\Developer Projects\Source\KernelCloud Backup(24.2)\CloudBackup\ObveZaCloudBackup_(25.0)\src\Obveza Cloud Backup\ReadWriteDestinationNode\CReadDestinationNode.cs", "ReadDestinationNode", 49);

            }
            // Null only if no branch assigned a value.
            return cCloudDestination;
        }

        /// <summary>
        /// Maps the DestinationType text to the enum. A missing element causes an exception, which
        /// is logged, and the result falls back to BackupToDisk.
        /// </summary>
        private EnumDestinationType ReadDestinationType(XElement xElement)
        {
            // This default is returned both for unrecognised text and after an error.
            EnumDestinationType enumDestinationType = EnumDestinationType.BackupToDisk;
            try
            {
                var nodeValue = xElement.Element("DestinationType").Value;
                // The comparisons are exact and case-sensitive. The Azure value must begin with a
                // lowercase "b", so "BackupToAzureBlobStorage" would become BackupToDisk without
                // any log entry.
                if (nodeValue == "BackupToDisk")
                    enumDestinationType = EnumDestinationType.BackupToDisk;
                else if (nodeValue == "BackupToAWSS3")
                    enumDestinationType = EnumDestinationType.BackupToAWSS3;
                else if (nodeValue == "backupToAzureBlobStorage")
                    enumDestinationType = EnumDestinationType.backupToAzureBlobStorage;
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
                CLogger.GetInstance().WriteErrorLog(ex, @"D:\Developer Projects\Source\KernelCloud Backup(24.2)\CloudBackup\ObveZaCloudBackup_(25.0)\src\Obveza Cloud Backup\ReadWriteDestinationNode\CReadDestinationNode.cs", "ReadDestinationType", 82);

            }
            return enumDestinationType;
        }

        /// <summary>
        /// Reads the S3 destination. The credential and object are attached only after every field
        /// has been read, so a failure returns an empty CCloudDestination with no credential,
        /// object or path.
        /// </summary>
        private ICloudDestination ReadAWSDestinationNode(XElement xDestinationNode)
        {
            ICloudDestination cCloudDestination = new CCloudDestination();
            try
            {

                // The path is read first but only assigned at the end, with the other fields.
                string destinationPath = xDestinationNode.Element("DestinationPath").Value;

                S3Implementation.CS3Credential cS3Creadential = new S3Implementation.CS3Credential();
                cS3Creadential.SetAccessKey(xDestinationNode.Element("DestinationCredential").Element("AccessKey").Value);
                cS3Creadential.SetSecretKey(xDestinationNode.Element("DestinationCredential").Element("SecretKey").Value);
                cS3Creadential.SetRegionEndPoint(xDestinationNode.Element("DestinationCredential").Element("EndpointRegion").Value);

                
                S3Implementation.CS3Object cS3Object = new S3Implementation.CS3Object();
                cS3Object.SetBucketName(xDestinationNode.Element("DestinationSelectedObjects").Element("FolderDetail").Element("BucketName").Value);
                cS3Object.SetId(xDestinationNode.Element("DestinationSelectedObjects").Element("FolderDetail").Element("ID").Value);
                cS3Object.SetName(xDestinationNode.Element("DestinationSelectedObjects").Element("FolderDetail").Element("Name").Value);
                cS3Object.SetPath(xDestinationNode.Element("DestinationSelectedObjects").Element("FolderDetail").Element("Path").Value);
                // Only the exact text "DownloadWithFullHierarchy" selects the full hierarchy. Any
                // other value, including an empty one, selects DownloadCurrentFolderOnly.
                cS3Object.SetCheckState(xDestinationNode.Element("DestinationSelectedObjects").Element("FolderDetail").Element("DownloadType").Value == "DownloadWithFullHierarchy" ? DownloadType.DownloadWithFullHierarchy : DownloadType.DownloadCurrentFolderOnly);
                // DateTime.Parse uses the current culture, so a date written under a different
                // culture may fail to parse and throw a FormatException, which leads to the logged
                // empty result.
                cS3Object.SetLastModification(DateTime.Parse(xDestinationNode.Element("DestinationSelectedObjects").Element("FolderDetail").Element("LastModificationDate").Value));
                // Convert.ToInt64 throws on empty or non-numeric text and on values outside the
                // long range. Either case abandons the rest of this object.
                cS3Object.SetSize(Convert.ToInt64(xDestinationNode.Element("DestinationSelectedObjects").Element("FolderDetail").Element("Size").Value));
                cS3Object.SetTypeString(xDestinationNode.Element("DestinationSelectedObjects").Element("FolderDetail").Element("Type").Value);

               
                // These three assignments are the last step, so an earlier throw skips all of them
                // together.
                cCloudDestination.SetCloudCredential(cS3Creadential);
                cCloudDestination.SetCloudObject(cS3Object);
                cCloudDestination.SetDestinationPath(destinationPath);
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
                CLogger.GetInstance().WriteErrorLog(ex, @"D:\Developer Projects\Source\KernelCloud Backup(24.2)\CloudBackup\ObveZaCloudBackup_(25.0)\src\Obveza Cloud Backup\ReadWriteDestinationNode\CReadDestinationNode.cs", "ReadAWSDestinationNode", 127);

            }
            return cCloudDestination;
        }

        /// <summary>
        /// Mirrors the S3 reader, but uses tenant, client, secret and subscription credentials and
        /// adds a container name. It has the same all-or-nothing attachment at the end.
        /// </summary>
        private ICloudDestination ReadAzureDestinationNode(XElement xDestinationNode)
        {
            ICloudDestination cCloudDestination = new CCloudDestination();
            try
            {

                string destinationPath = xDestinationNode.Element("DestinationPath").Value;

                AzureBlobImplementation.CAzureBlobCredential cAzureCredential = new AzureBlobImplementation.CAzureBlobCredential();
                // Every credential child is required. Any missing one makes .Value throw and
                // leaves the result empty.
                cAzureCredential.SetTenantId(xDestinationNode.Element("DestinationCredential").Element("TenantID").Value);
                cAzureCredential.SetClientId(xDestinationNode.Element("DestinationCredential").Element("ClientID").Value);
                cAzureCredential.SetClientSecret(xDestinationNode.Element("DestinationCredential").Element("ClientSecret").Value);
                cAzureCredential.SetSubScriptionid(xDestinationNode.Element("DestinationCredential").Element("SubscriptionID").Value);


                AzureBlobImplementation.CAzureBlobObject cAzureBlobObject = new AzureBlobImplementation.CAzureBlobObject();
                cAzureBlobObject.SetStorageAccountName(xDestinationNode.Element("DestinationSelectedObjects").Element("FolderDetail").Element("StorageAccountName").Value);
                cAzureBlobObject.SetId(xDestinationNode.Element("DestinationSelectedObjects").Element("FolderDetail").Element("ID").Value);
                cAzureBlobObject.SetName(xDestinationNode.Element("DestinationSelectedObjects").Element("FolderDetail").Element("Name").Value);
                cAzureBlobObject.SetPath(xDestinationNode.Element("DestinationSelectedObjects").Element("FolderDetail").Element("Path").Value);
                // This has the same rule as the S3 reader: anything except the exact
                // full-hierarchy text means current folder only.
                cAzureBlobObject.SetCheckState(xDestinationNode.Element("DestinationSelectedObjects").Element("FolderDetail").Element("DownloadType").Value == "DownloadWithFullHierarchy" ? DownloadType.DownloadWithFullHierarchy : DownloadType.DownloadCurrentFolderOnly);
                cAzureBlobObject.SetLastModification(DateTime.Parse(xDestinationNode.Element("DestinationSelectedObjects").Element("FolderDetail").Element("LastModificationDate").Value));
                cAzureBlobObject.SetSize(Convert.ToInt64(xDestinationNode.Element("DestinationSelectedObjects").Element("FolderDetail").Element("Size").Value));
                cAzureBlobObject.SetTypeString(xDestinationNode.Element("DestinationSelectedObjects").Element("FolderDetail").Element("Type").Value);
                // ContainerName is read last among the folder fields, so a FolderDetail without it
                // still fails the whole object.
                cAzureBlobObject.SetContainerName(xDestinationNode.Element("DestinationSelectedObjects").Element("FolderDetail").Element("ContainerName").Value);

                // These assignments come only after all the Azure fields have been read
                // successfully.
                cCloudDestination.SetCloudCredential(cAzureCredential);
                cCloudDestination.SetCloudObject(cAzureBlobObject);
                cCloudDestination.SetDestinationPath(destinationPath);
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
                CLogger.GetInstance().WriteErrorLog(ex, @"D:\Developer Projects\Source\KernelCloud Backup(24.2)\CloudBackup\ObveZaCloudBackup_(25.0)\src\Obveza Cloud Backup\ReadWriteDestinationNode\CReadDestinationNode.cs", "ReadAzureDestinationNode", 174);

            }
            // On failure, this returns the bare CCloudDestination created at the start.
            // ReadDestinationNode then still sets its type.
            return cCloudDestination;
        }
    }
}
