/*
 * Supplies the brand values of CProjectAttributeKernel as literals, behind one lazily created
 * instance. Each getter returns a constant or a freshly built value and keeps no state, so the
 * getters can be called in any order. The base GetObject does not return this brand, and the
 * private constructor means code reaches it only through GetKernelObject.
 */
using System;

namespace ProjectAttributes
{
	
	public class CProjectAttributeKernel : CProjectAttribute
	{
		private static CProjectAttributeKernel m_thisObject;
		private CProjectAttributeKernel()
		{

		}
		/// <summary>
		/// The first call creates the instance, and every later call returns that same object.
		/// </summary>
		public static CProjectAttributeKernel GetKernelObject() 
		{
			if(m_thisObject == null)
			{
				m_thisObject = new CProjectAttributeKernel();
			}
			return m_thisObject;
		}
		public override string GetAboutHeading()
		{
			return "Zentrix Cloud Backup";
		}
		public override string GetAwsModuleGuid()
		{
			return "{EC029BEC-F949-444A-AE03-F2F1FD028B10}";
		}
		public override string GetAwsModuleName()
		{
			return "Zentrix Cloud Backup- AWS S3";
		}
		public override string GetBoxModuleGuid()
		{
			return "{E4F2DBBD-B6FA-447E-8F8D-9F435983471A}";
		}
		public override string GetBoxModuleName()
		{
			return "Zentrix Cloud Backup- BOX";
		}
		public override string GetBuyLink()
		{
			return "https://www.zentrix.example/cloud-backup/buy.html";
		}
		public override string GetCompanyWebsiteLink()
		{
			return "www.zentrix.example";
		}
		public override string GetCopyRight()
		{
			return "Copyright © 2025 Zentrix Pvt. Ltd. All rights reserved.";
		}
		public override string GetDemoLicenseId()
		{
			return "{D9A6AAE6-DACB-47E6-9387-1CFFEA85B87B}";
		}
		public override string GetDropboxModuleGuid()
		{
			return "{2B0765D1-A675-42D8-82F8-F396967B1D30}";
		}
		public override string GetDropboxModuleName()
		{
			return "Zentrix Cloud Backup- Dropbox";
		}

		public override string GetExeName()
		{
			return "Zentrix Cloud Backup";
		}

		public override string GetHelpLink()
		{
			return "https://www.zentrix.example/cloud-backup/how-to-use.html";
		}

		/// <summary>
		/// This link ends with a trailing slash, whereas the other brand's home page link does not.
		/// </summary>
		public override string GetHomePageLink()
		{
			return "https://www.zentrix.example/cloud-backup/";
		}

		public override EnumProject GetIconIndex()
		{
			return EnumProject.KernelCloudBackup;
		}

		public override string GetMessageTitle()
		{
			return "Zentrix Cloud Backup";
		}

		public override string GetProjectTitle()
		{
			return "Zentrix Cloud Backup";
		}
		public override string GetRequestFileName()
		{
			return "ZentrixCloudBackupActivationRequest.req";
		}
		public override string GetSalesEmail()
		{
			return "Sales@zentrix.example";
		}
		public override string GetSupportEmail()
		{
			return "Support@zentrix.example";
		}
		public override string GetUsedLicenseFolderPath()
		{
			// Appends the folder name after a literal backslash, so a SystemX86 path such as
			// C:\Windows\SysWOW64 gives C:\Windows\SysWOW64\KCB1024. If GetFolderPath returns an
			// empty string, the result is \KCB1024, unlike the Path.Combine form the other brand
			// uses.
			return Environment.GetFolderPath(Environment.SpecialFolder.SystemX86) + "\\KCB1024";
		}


		public override string GetWizardTitle()
		{
			return "Zentrix Cloud Backup (AWS S3, Dropbox, Box, Azure Blob Storage, Salesforce)"; 
		}
		
		public override string GetAzureBlobModuleName()
		{
			return "Zentrix Cloud Backup- AzureBlob";
		}
		public override string GetAzureBlobModuleGuid()
		{
			// Same value as the Obveza brand's Azure Blob module identifier, unlike the other
			// module identifiers, which differ per brand.
			return "{C2FBB33C-B3F3-472B-A700-CF913D1F2967}";
		}
		public override Tuple<int,int> GetPanalLocation()
		{
			// Builds a new Tuple on each call, and the pair differs from the other brand only in
			// its first item, 27 here against 69 there.
			return new Tuple<int, int>(27,66);
		}
		public override string GetSalesforceModuleName()
		{
			return "Zentrix Cloud Backup- Salesforce";
		}
		public override string GetSalesforceModuleGuid()
		{
			return "{4A31A1E9-4C9C-4ECB-89A3-14B2B3EDB038}";
		}
	}
}
