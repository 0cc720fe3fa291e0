/*
 * Builds the Box job's settings objects from the job-info XML file that CPathHandle locates for
 * the stored project and job ids. Each public method reloads that file, reads one child of its
 * root (credential, destination, filter, selected objects, root folder ids or schedule) and
 * returns a filled object, or null when the file does not exist. Any exception, including a
 * missing element or unparsable text, is caught, turned into text by WriteErrorLog and returned
 * through strErrMsg, again with null as the result. A missing file returns null without setting
 * strErrMsg.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Xml.Linq;
using System.IO;
using Newtonsoft.Json;
using ReadWriteXml;
using Newtonsoft.Json.Linq;

using CloudInterfaces;
using ReadWriteDestinationNode;
namespace BoxImplementation
{
	public class CBoxJobObjectFactory : IJobObjectFactory
	{
		/// <summary>
		/// Project and job ids that every method passes to CPathHandle to find the job-info file;
		/// set once in the constructor.
		/// </summary>
		CProjectJobId m_cProjectJobId;

		public CBoxJobObjectFactory(CProjectJobId cProjectJobId)
		{
			m_cProjectJobId = cProjectJobId;
		}

		public ICloudCredential GetCloudCredential(ref string strErrMsg)
		{
			try
			{
				ReadWriteLicenseInfo m_SecureMethod = new ReadWriteLicenseInfo();

				string path = CPathHandle.GetJobInfoPath(m_cProjectJobId.m_strProjectId, m_cProjectJobId.m_strJobId);
				if (File.Exists(path))
				{
					CBoxCredential cBoxCredential = new CBoxCredential();
					XElement root = XDocument.Load(path).Root.Element("SourceCredential");

					cBoxCredential.SetClientId(root.Element("ClientId").Value);
					// Only the client secret is decrypted; the other credential fields are read
					// from the XML as plain text.
					cBoxCredential.SetClientSecret(m_SecureMethod.Decrypt(root.Element("ClientSecret").Value, true));
					cBoxCredential.SetEnterpriseId(root.Element("EnterpriseId").Value);
					cBoxCredential.SetConfigFilePath(root.Element("SourceConfigFilePath").Value);
					// When a config file is named, the values read from it below replace the
					// client id, secret and enterprise id just taken from the XML, and add the key
					// id, private key and passphrase.
					if (cBoxCredential.GetConfigFilePath() != null && cBoxCredential.GetConfigFilePath() !="")
                    {
						// The config path is swapped for the path of a decrypted copy; if
						// decryption fails, DecreptFile returns an empty string, File.ReadAllText
						// then throws, and the catch replaces strErrMsg.
						cBoxCredential.SetConfigFilePath(DecreptFile(cBoxCredential.GetConfigFilePath(), ref strErrMsg));
						JObject boxConfig = JObject.Parse(File.ReadAllText(cBoxCredential.GetConfigFilePath()));

						string publicKeyId = (string)boxConfig["boxAppSettings"]["appAuth"]["publicKeyID"];
						string privateKey = (string)boxConfig["boxAppSettings"]["appAuth"]["privateKey"];
						string passphrase = (string)boxConfig["boxAppSettings"]["appAuth"]["passphrase"];
						string clientId = (string)boxConfig["boxAppSettings"]["clientID"];
						string clientSecret = (string)boxConfig["boxAppSettings"]["clientSecret"];
						string enterpriseId = (string)boxConfig["enterpriseID"];


						cBoxCredential.SetClientId(clientId);
						cBoxCredential.SetClientSecret(clientSecret);
						cBoxCredential.SetEnterpriseId(enterpriseId);
						cBoxCredential.SetPublicKey(publicKeyId);
						cBoxCredential.SetEncryptedPrivateKey(privateKey);
						cBoxCredential.SetPassword(passphrase);
						// Deletes only the decrypted copy written by DecreptFile; the encrypted
						// file named in the XML stays in place.
						File.Delete(cBoxCredential.GetConfigFilePath());
					}

					
					return cBoxCredential;
				}
			}
			catch (Exception excp)
			{
				strErrMsg = WriteErrorLog(excp);
			}

			return null;
		}

		public ICloudDestination GetCloudDestination(ref string strErrMsg)
		{
			try
			{
				string path = CPathHandle.GetJobInfoPath(m_cProjectJobId.m_strProjectId, m_cProjectJobId.m_strJobId);
				if (File.Exists(path))
				{
					XElement destinationNode = XDocument.Load(path).Root.Element("Destination");
					ICloudDestination destination = new CReadDestinationNode().ReadDestinationNode(destinationNode);

					return destination;
				}
			}
			catch (Exception excp)
			{
				strErrMsg = WriteErrorLog(excp);
			}

			return null;
		}

		public IMigrationFilter GetMigrationFilter(ref string strErrMsg)
		{
			try
			{
				string path = CPathHandle.GetJobInfoPath(m_cProjectJobId.m_strProjectId, m_cProjectJobId.m_strJobId);
				if (File.Exists(path))
				{
					IMigrationFilter migrationFilter = new CMigrationFilter();
					XElement root = XDocument.Load(path).Root.Element("FilterInfo");
					// A flag is true only for the exact lowercase text "true"; "True" or "1" give
					// false.
					migrationFilter.SetDateModificationCheck(root.Element("DateFilter").Value == "true" ? true : false);
					// DateTime.Parse uses the current culture, so a date written under another
					// culture can throw or be read differently.
					migrationFilter.SetStartDate(DateTime.Parse(root.Element("StartDate").Value));
					migrationFilter.SetEndDate(DateTime.Parse(root.Element("EndDate").Value));
					migrationFilter.SetFileTypeCheck(root.Element("FileTypeFilter").Value == "true" ? true : false);
					migrationFilter.SetIncludeFileType(root.Element("IncludeFileType").Value);
					migrationFilter.SetExcludeFileType(root.Element("ExcludeFileType").Value);
					// Convert.ToInt32 throws FormatException on non-numeric text, which makes the
					// whole method return null.
					migrationFilter.SetTimeOut(Convert.ToInt32(root.Element("SetOpertionTimeOut").Value));
					migrationFilter.SetIncludeVersionCheck((root.Element("IncludeVersion").Value == "true" ? true : false));
					migrationFilter.SetAllVersionsCheck((root.Element("IncludeAllVersionsCheck").Value == "true" ? true : false));
					migrationFilter.SetIncludeMostRecentVersionsCheck((root.Element("IncludeMostRecentVersionCheck").Value == "true" ? true : false));
					migrationFilter.SetNumberOfRecentVersions(Convert.ToInt32(root.Element("NumberOfMostRecentVersions").Value));

					return migrationFilter;
				}
			}
			catch (Exception excp)
			{
				strErrMsg = WriteErrorLog(excp);
			}

			return null;
		}

		public List<ICloudObject> GetSourceObjects(ref string strErrMsg)
		{
			try
			{
				string path = CPathHandle.GetJobInfoPath(m_cProjectJobId.m_strProjectId, m_cProjectJobId.m_strJobId);
				if (File.Exists(path))
				{
					List<ICloudObject> listSelectedCloudObjects = new List<ICloudObject>();
					// Every child of SourceSelectedObjects becomes one CBoxObject, whatever the
					// child element is named.
					List<XElement> list = XDocument.Load(path).Root.Element("SourceSelectedObjects").Elements().ToList();

					foreach (XElement node in list)
					{
						CBoxObject cBoxObject = new CBoxObject();

						cBoxObject.SetId(node.Element("ID").Value);
						cBoxObject.SetName(node.Element("Name").Value);
						cBoxObject.SetPath(node.Element("Path").Value);
						cBoxObject.SetTypeString(node.Element("Type").Value);
						cBoxObject.SetUserId(node.Element("UserID").Value);
						cBoxObject.SetLastModification(DateTime.Parse(node.Element("LastModificationDate").Value));
						cBoxObject.SetSize(Convert.ToInt64(node.Element("Size").Value));
						// Only the exact text DownloadWithFullHierarchy selects the full
						// hierarchy; any other value, including empty, means current folder only.
						cBoxObject.SetCheckState(node.Element("DownloadType").Value == "DownloadWithFullHierarchy" ? DownloadType.DownloadWithFullHierarchy : DownloadType.DownloadCurrentFolderOnly);

						listSelectedCloudObjects.Add(cBoxObject);
					}

					return listSelectedCloudObjects;
				}
			}
			catch (Exception excp)
			{
				strErrMsg = WriteErrorLog(excp);
			}

			return null;
		}

		public List<string> GetSourceRootFoldersIds(ref string strErrMsg)
		{
			try
			{
				string path = CPathHandle.GetJobInfoPath(m_cProjectJobId.m_strProjectId, m_cProjectJobId.m_strJobId);
				if (File.Exists(path))
				{
					List<string> listBackupSetIds = new List<string>();
					List<XElement> list = XDocument.Load(path).Root.Element("SourceRootFolderIds").Elements().ToList();

					foreach (XElement node in list)
					{
						// Value is the element's whole text content, so each child is expected to
						// hold one id.
						listBackupSetIds.Add(node.Value);
					}

					return listBackupSetIds;
				}
			}
			catch (Exception excp)
			{
				strErrMsg = WriteErrorLog(excp);
			}

			return null;
		}

		/// <summary>
		/// Reads the encrypted file, decrypts it and writes the plain text to crbox.json in the
		/// same folder, overwriting any earlier copy. Returns that path, or an empty string after
		/// setting strErrMsg; GetCloudCredential deletes the copy once it is parsed.
		/// </summary>
		private string DecreptFile(String strJobInfoFilePath, ref string strErrMsg)
		{
			try
			{
				string strEncryptedString = File.ReadAllText(strJobInfoFilePath);
				ReadWriteLicenseInfo m_SecureMethod = new ReadWriteLicenseInfo();
				string strDecryptedString = m_SecureMethod.Decrypt(strEncryptedString, true);
				string strCjsonFile = Path.Combine(Path.GetDirectoryName(strJobInfoFilePath),"crbox.json");
				using (StreamWriter writer = new StreamWriter(strCjsonFile, false))
				{
					writer.Write(strDecryptedString);
				}
				return strCjsonFile;
			}
			catch (Exception ex)
			{
				strErrMsg = WriteErrorLog(ex);
				return "";
			}
		}

		public CJobScheduleInfo GetJobScheduleInfo(ref string strErrMsg)
		{
			try
			{
				string path = CPathHandle.GetJobInfoPath(m_cProjectJobId.m_strProjectId, m_cProjectJobId.m_strJobId);
				if (File.Exists(path))
				{

					// The three schedule fields are copied as raw strings without parsing.
					XElement jobScheduleInfoNode = XDocument.Load(path).Root.Element("JobScheduleInfo");

					return new CJobScheduleInfo()
					{
						DeleteStatus = jobScheduleInfoNode.Element("DeleteStatus").Value,
						CreationDate = jobScheduleInfoNode.Element("CreationDate").Value,
						JobSummary = jobScheduleInfoNode.Element("JobSummary").Value
					};
				}
			}
			catch (Exception excp)
			{
				strErrMsg = WriteErrorLog(excp);
			}

			return null;
		}

		/// <summary>
		/// Concatenates the outer message and each inner exception's message in turn with no
		/// separator, then "StackTrace" and the outer exception's stack trace. For an outer "A"
		/// wrapping "B", the result starts "ABStackTrace".
		/// </summary>
		private string WriteErrorLog(Exception exception)
		{
			string strErrMsg = exception.Message;

			try
			{
				// Keeps the outer exception because the loop below walks the exception variable
				// down the inner chain.
				Exception t = exception;

				while (exception.InnerException != null)
				{
					strErrMsg += exception.InnerException.Message;
					exception = exception.InnerException;
				}
				strErrMsg = strErrMsg + "StackTrace" + t.StackTrace;
			}
			catch (Exception excp)
			{
				WriteErrorLog(excp);
			}
			return strErrMsg;
		}

	}
}
