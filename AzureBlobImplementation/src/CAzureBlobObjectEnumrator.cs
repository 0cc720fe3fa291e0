/*
 * Fills the source browse tree one level at a time: a subscription's storage accounts, then an
 * account's containers, then the direct virtual folders and blobs of a container or folder. Each
 * call pages until the continuation runs out and appends to the caller's list. Failures come back
 * as false with a message instead of being thrown, and the network state decides which message.
 */
using CloudInterfaces;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace AzureBlobImplementation
{
    /// <summary>
    /// Lists storage accounts (roots), then a storage account's containers, then one level of
    /// virtual folders and blobs at a time, using the "/" delimiter.
    /// </summary>
    public class CAzureBlobObjectEnumrator : ICloudObjectEnumarator
    {
        /// <summary>
        /// Five minutes in milliseconds for each request.
        /// </summary>
        private int m_nTimeOut = 300000;

        public bool GetRootObjectList(ICloudConnection cloudConnection, List<ICloudObject> listCloudObjects, ref string rstrErrMsg)
        {
            try
            {
                CAzureBlobConnection cAzureBlobConnection = (CAzureBlobConnection)cloudConnection;
                // Lists storage accounts through the management endpoint for the credential's
                // subscription; nextLink holds the next page's full URL and is absent on the last
                // page, which ends the loop.
                string strUrl = CAzureBlobService.GetManagementHostUrl() + "subscriptions/" + cAzureBlobConnection.GetCAzureBlobCredential().GetSubcriptionId() + "/providers/Microsoft.Storage/storageAccounts?api-version=2021-09-01";
                while (!string.IsNullOrEmpty(strUrl))
                {
                    JObject jObject = JObject.Parse(CAzureBlobService.GetText(strUrl, cAzureBlobConnection.GetTokenForStorageAccounts(), m_nTimeOut));
                    foreach (JToken storageAccount in jObject["value"])
                    {
                        CAzureBlobObject cloudObject = new CAzureBlobObject();
                        cloudObject.SetName((string)storageAccount["name"]);
                        // The account name serves as name, id and account, since accounts are the
                        // roots.
                        cloudObject.SetId((string)storageAccount["name"]);
                        cloudObject.SetStorageAccountName((string)storageAccount["name"]);
                        cloudObject.SetTypeString("StorageAccount");
                        listCloudObjects.Add(cloudObject);
                    }
                    strUrl = (string)jObject["nextLink"];
                }
            }
            catch (Exception ex)
            {
                return GetErrorMessage(ex, ref rstrErrMsg);
            }
            return true;
        }

        public bool GetSubFolderObjectList(ICloudConnection cloudConnection, ICloudObject cloudObject, List<ICloudObject> listCloudObjects, ref string rstrErrMsg)
        {
            // Folder and file lists share one walk and differ only in the type kept.
            return GetObjectList(cloudConnection, (CAzureBlobObject)cloudObject, listCloudObjects, "Folder", ref rstrErrMsg);
        }

        public bool GetFileObjectList(ICloudConnection cloudConnection, ICloudObject cloudObject, List<ICloudObject> listCloudObjects, ref string rstrErrMsg)
        {
            return GetObjectList(cloudConnection, (CAzureBlobObject)cloudObject, listCloudObjects, "File", ref rstrErrMsg);
        }

        /// <summary>
        /// Under a storage account the containers are its folders (and it has no files); under a
        /// container or folder, the objects of the given type one level down.
        /// </summary>
        private bool GetObjectList(ICloudConnection cloudConnection, CAzureBlobObject cAzureBlobObject, List<ICloudObject> listCloudObjects, string strType, ref string rstrErrMsg)
        {
            try
            {
                string strErrMsg = "";
                string strToken = ((CAzureBlobConnection)cloudConnection).GetTokenForBlob(ref strErrMsg);
                // A missing token returns its message without attempting the listing.
                if (strToken == null)
                {
                    rstrErrMsg = strErrMsg;
                    return false;
                }
                string strStorageAccountName = cAzureBlobObject.GetStorageAccountName();
                // For a storage account, a folder request returns its containers and a file
                // request returns nothing, so an account never shows files.
                if (cAzureBlobObject.GetTypeString() == "StorageAccount")
                {
                    if (strType == "Folder")
                    {
                        foreach (string strContainerName in CAzureBlobService.ListContainers(strStorageAccountName, strToken, m_nTimeOut))
                        {
                            CAzureBlobObject container = new CAzureBlobObject();
                            container.SetName(strContainerName);
                            // The container id is account/container, so ids stay unique across
                            // accounts.
                            container.SetId(strStorageAccountName + "/" + strContainerName);
                            container.SetPath("");
                            container.SetStorageAccountName(strStorageAccountName);
                            container.SetContainerName(strContainerName);
                            container.SetTypeString("Container");
                            listCloudObjects.Add(container);
                        }
                    }
                    return true;
                }
                string strMarker = "";
                do
                {
                    // The "/" delimiter returns one level; items of the other type on each page
                    // are discarded.
                    foreach (CAzureBlobObject item in CAzureBlobService.ListBlobs(strStorageAccountName, cAzureBlobObject.GetContainerName(), cAzureBlobObject.GetPath(), "/", false, ref strMarker, strToken, m_nTimeOut))
                    {
                        if (item.GetTypeString() == strType)
                            listCloudObjects.Add(item);
                    }
                }
                while (strMarker != "");
            }
            catch (Exception ex)
            {
                return GetErrorMessage(ex, ref rstrErrMsg);
            }
            return true;
        }

        private bool GetErrorMessage(Exception ex, ref string rstrErrMsg)
        {
            // A down network gives a short fixed message; otherwise the generic text is followed
            // by all exception messages joined without a separator, logged with the outer stack
            // trace and the time.
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                rstrErrMsg = "Error: No internet connection found. Please check your connection and try again.";
                return false;
            }
            rstrErrMsg = "Something went wrong. Please try again. If the issue persist, check your internet connection or restart the application.\n Error: ";
            string errorMessage = ex.Message;
            Exception exception = ex;
            while (ex.InnerException != null)
            {
                errorMessage += ex.InnerException.Message;
                ex = ex.InnerException;
            }
            rstrErrMsg += errorMessage;
            CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", errorMessage, exception.StackTrace, DateTime.Now));
            return false;
        }
    }
}
