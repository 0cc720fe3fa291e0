/*
 * Supplies the brand values of CProjectAttributeObveza as literals, behind one lazily created
 * instance that every GetObject caller receives. The getters hold no state and can be called in
 * any order. Besides its text, links and module identifiers, it differs from
 * CProjectAttributeKernel in an empty buy link, a licence path built with Path.Combine and a
 * different first panel coordinate. It shares its Azure Blob module identifier with that class.
 */
using System;
using System.IO;

namespace ProjectAttributes
{
	/// <summary>
	/// Display, link, licence and module identity values for the Obveza brand. This is the brand
	/// CProjectAttribute.GetObject returns.
	/// </summary>
	public class CProjectAttributeObveza : CProjectAttribute
	{
		private static CProjectAttributeObveza m_thisObject;
		private CProjectAttributeObveza()
		{

		}
		/// <summary>
		/// The first call creates the instance and later calls return it, so all GetObject callers
		/// share one object.
		/// </summary>
		public static CProjectAttributeObveza GetObvezaObject() 
		{
			if(m_thisObject == null)
			{
				m_thisObject = new CProjectAttributeObveza();
			}
			return m_thisObject;
		}
		public override string GetAboutHeading()
		{
			return "Obveza Cloud Backup";
		}
		public override string GetAwsModuleGuid()
		{
			return "{8811DEE6-9E19-4AEB-B80B-F8981F22D8CA}";
		}
		public override string GetAwsModuleName()
		{
			return "Obveza Cloud Backup- AWS S3";
		}
		public override string GetBoxModuleGuid()
		{
			return "{DC2B5C18-F821-49E2-BD1B-A1369BCE4AC9}";
		}
		public override string GetBoxModuleName()
		{
			return "Obveza Cloud Backup- BOX";
		}
		public override string GetBuyLink()
		{
			// Returns an empty string rather than null, so callers receive a value whose length
			// they can test instead of a link.
			return "";
		}
		public override string GetCompanyWebsiteLink()
		{
			return "www.obveza.example";
		}
		public override string GetCopyRight()
		{
			return "Copyright © 2025 Zentrix Pvt. Ltd. All rights reserved.";
		}
		public override string GetDemoLicenseId()
		{
			return "{A4A5DDD3-306C-49A6-B119-AD0DF641CAB9}";
		}
		public override string GetDropboxModuleGuid()
		{
			return "{D5B032F9-AF1A-49A2-8A7C-F2A607204CA8}";
		}
		public override string GetDropboxModuleName()
		{
			return "Obveza Cloud Backup- Dropbox";
		}

		public override string GetExeName()
		{
			return "Obveza Cloud Backup";
		}

		public override string GetHelpLink()
		{
			return "https://www.obveza.example/cloud-backup/how-to-use.html";
		}

		public override string GetHomePageLink()
		{
			return "https://www.obveza.example/cloud-backup";
		}

		public override EnumProject GetIconIndex()
		{
			return EnumProject.ObvezaCloudBackup;
		}

		public override string GetMessageTitle()
		{
			return "Obveza Cloud Backup";	
		}

		public override string GetProjectTitle()
		{
			return "Obveza Cloud Backup";
		}
		public override string GetRequestFileName()
		{
			return "ObvezaCloudBackupActivationRequest.req";
		}
		public override string GetSalesEmail()
		{
			return "Sales@obveza.example";
		}
		public override string GetSupportEmail()
		{
			return "Support@obveza.example";
		}
		public override string GetUsedLicenseFolderPath()
		{
			// Path.Combine supplies the separator, so C:\Windows\SysWOW64 gives
			// C:\Windows\SysWOW64\RFCB1024. An empty folder path gives just RFCB1024.
			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.SystemX86), "RFCB1024");
		}


		public override string GetWizardTitle()
		{
			return "Obveza Cloud Backup (AWS S3, Dropbox, Box, Azure Blob Storage, Salesforce)"; 
		}
		
		public override string GetAzureBlobModuleName()
		{
			return "Obveza Cloud Backup- AzureBlob";
		}
		public override string GetAzureBlobModuleGuid()
		{
			return "{C2FBB33C-B3F3-472B-A700-CF913D1F2967}";
		}

		public override Tuple<int,int> GetPanalLocation()
		{
			// The second item, 66, matches the other brand, while the first item is 69 instead of
			// 27.
			return new Tuple<int, int>(69,66);
		}
		public override string GetSalesforceModuleName()
		{
			return "Obveza Cloud Backup- Salesforce";
		}
		public override string GetSalesforceModuleGuid()
		{
			return "{5F61835C-2D95-473D-BFC6-562B160E8CE5}";
		}
	}
}
