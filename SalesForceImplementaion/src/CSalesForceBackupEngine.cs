/*
 * Runs a Salesforce backup in stages through a connected CSalesForceConnection: it takes the
 * connection's credentials and access token and calls GetDataObject with the domain URL. If that
 * result has an empty Error, it passes the result to CDataObjectRecord.filterObject and then calls
 * CSalesForceMetadata.GetMetaDataObject, giving both the destination path. Before each stage it
 * checks for cancellation and waits while the shared pause flag is set. Errors reach the caller
 * through strErrmessage, except a lost network, which is rethrown.
 */
using CloudInterfaces;
using SalesForceBackendImplement;
using System;
using System.Collections.Generic;
using System.Threading;

namespace SalesForceImplementaion
{
    public class CSalesForceBackupEngine : ICloudBackupEngine
    {
        /// <summary>
        /// Replaced in StartBackup by the connection's credentials; every stage takes its domain
        /// URL from m_strDomainUrl.
        /// </summary>
        CSalesForceCredtionals m_CSalesForceCredtionals;
        CSalesForceDestinationPath m_CSalesForceDestination;
        /// <summary>
        /// Empty body: it returns at once and runs no backup. The work is done by the overload that
        /// also takes strErrmessage and cSessionInfo.
        /// </summary>
        public void StartBackup(ICloudConnection cCreateBoxConnection, List<ICloudObject> sourceSelectedObjects, IMigrationFilter cFilterInfo, string destinationPath, string strProjectGuid, string strJobGuid, int sessionId, ref bool bIsPaused, string strBackupLogWriteOrNot, ILicenseValidator cLicenseValidator, CancellationTokenSource cancellationTokenSource)
        {
        }
        /// <summary>
        /// Precondition: cCreateBoxConnection must be a CSalesForceConnection whose Connect
        /// succeeded. Otherwise the cast throws, or the credentials are null and reading
        /// m_strDomainUrl throws; both cases are handled in the catch below. Because bIsPaused is
        /// passed by ref, the wait loops read the caller's variable, so clearing it there ends the
        /// wait.
        /// </summary>
        public void StartBackup(ICloudConnection cCreateBoxConnection, List<ICloudObject> sourceSelectedObjects, IMigrationFilter cFilterInfo, string destinationPath, string strProjectGuid, string strJobGuid, int sessionId, ref bool bIsPaused, string strBackupLogWriteOrNot, ILicenseValidator cLicenseValidator, CancellationTokenSource cancellationTokenSource, ref string strErrmessage, ReadWriteXml.CSessionInfo cSessionInfo)

        {
            m_CSalesForceCredtionals = new CSalesForceCredtionals();
            m_CSalesForceDestination = new CSalesForceDestinationPath();
            try
            {
                // The cast throws InvalidCastException for any other ICloudConnection type.
                m_CSalesForceCredtionals = ((CSalesForceConnection)cCreateBoxConnection).CSalesForceCredtionals;
                string Path = destinationPath;
                String AccessToken = ((CSalesForceConnection)cCreateBoxConnection).GetAccessToken();
                CSalesForceObject cSalesForceObject = new CSalesForceObject();
                //exit if user aborts 
                if (cancellationTokenSource.IsCancellationRequested)
                {
                    return;
                }

                if (bIsPaused)
                {
                    // Polls every 2000 ms. A cancel only ends the wait, and the code goes on to
                    // GetDataObject; the next cancel check comes after filterObject.
                    while (bIsPaused)
                    {
                        if (cancellationTokenSource.IsCancellationRequested)
                        {
                            break;
                        }
                        Thread.Sleep(2000);
                    }
                }
                // The returned object replaces the empty instance created above.
                cSalesForceObject = cSalesForceObject.GetDataObject(m_CSalesForceCredtionals.m_strDomainUrl, AccessToken, strBackupLogWriteOrNot, strProjectGuid, strJobGuid, sessionId);
                // An empty Error means the data-object stage succeeded; any other value is copied
                // to strErrmessage, and neither later stage runs.
                if (String.IsNullOrEmpty((cSalesForceObject).Error))
                {
                    CDataObjectRecord cDataObjectRecord = new CDataObjectRecord();
                    // strErrmessage and bIsPaused are passed by ref, so filterObject can report an
                    // error and see pause changes made during its run.
                    cDataObjectRecord.filterObject(AccessToken, m_CSalesForceCredtionals.m_strDomainUrl, cSalesForceObject, Path, cancellationTokenSource, ref bIsPaused, strBackupLogWriteOrNot, strProjectGuid, strJobGuid, sessionId, ref strErrmessage, cSessionInfo);
                    // Only this exact text stops the backup before the metadata stage; any other
                    // message set by filterObject lets the metadata stage still run.
                    if (!String.IsNullOrEmpty(strErrmessage) && strErrmessage== "Request Limit Exceeded")
                    {
                        
                        return;
                    }
                    if (cancellationTokenSource.IsCancellationRequested)
                    {
                        strErrmessage = "Aborted by User";
                        return;
                    }
                    if (bIsPaused)
                    {
                        // Same 2000 ms pause wait, here before the metadata stage starts.
                        while (bIsPaused)
                        {
                            if (cancellationTokenSource.IsCancellationRequested)
                            {
                                break;
                            }
                            Thread.Sleep(2000);
                        }
                    }
                    CSalesForceMetadata cSalesForceMetadata = new CSalesForceMetadata();
                    // The metadata stage gets the same token, path and ref error string, so an
                    // error it sets replaces any earlier one.
                    cSalesForceMetadata.GetMetaDataObject(m_CSalesForceCredtionals.m_strDomainUrl, AccessToken, Path, cancellationTokenSource, ref bIsPaused, strBackupLogWriteOrNot, strProjectGuid, strJobGuid, sessionId, ref strErrmessage,cSessionInfo);
                }
                else
                {
                    strErrmessage = cSalesForceObject.Error;
                }

            }
            catch (Exception exception)
            {
                string ErrorText = exception.Message;
                CLogger cLogger = CLogger.GetInstance();
                
                // With no network the error is logged and rethrown as "No Internet", so the caller
                // sees it; other failures are logged and passed back through strErrmessage.
                if (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                {
                    ErrorText = ErrorText + "Your Internet Connection is Lost";
                    cLogger.WriteErrorLog(ErrorText, strProjectGuid, strJobGuid, sessionId.ToString());
                    throw new Exception("No Internet");
                }
                else
                {
                    Exception e = exception;
                    // Walks the inner-exception chain and appends each message. For example, outer
                    // "A" with inner "B" gives "AB". The variable e keeps the outermost exception
                    // for the stack trace and the returned message.
                    while (exception.InnerException != null)
                    {
                        ErrorText = ErrorText + exception.InnerException.Message;
                        exception = exception.InnerException;
                    }
                    ErrorText = ErrorText + "StackTrace" + e.StackTrace;
                    cLogger.WriteErrorLog(ErrorText, strProjectGuid, strJobGuid, sessionId.ToString());
                    // The caller receives only the outermost message; the inner messages and the
                    // stack trace go only to the log.
                    strErrmessage = e.Message;
                }

                
            }

        }

    }
}
