/*
 * Declares the two brand identifiers and an abstract base whose getters supply each brand-specific
 * text, link, module name and identifier, licence folder and panel position. The concrete
 * subclasses answer these getters with fixed values. Callers get an instance through GetObject,
 * because the constructor is protected and each subclass exposes only its own static accessor.
 */
using System;

namespace ProjectAttributes
{
	/// <summary>
	/// Declaration order fixes the underlying values: KernelCloudBackup is 0 and ObvezaCloudBackup
	/// is 1.
	/// </summary>
	public enum EnumProject
	{
		KernelCloudBackup,
		ObvezaCloudBackup
	}

	public abstract class CProjectAttribute
	{
        public abstract string GetProjectTitle();
        public abstract string GetMessageTitle();
        public abstract string GetAwsModuleName();
		public abstract string GetBoxModuleName();
		public abstract string GetDropboxModuleName();
		public abstract string GetExeName();
		public abstract string GetWizardTitle();
		public abstract string GetHomePageLink();
		public abstract string GetBuyLink();
		public abstract string GetHelpLink();
		public abstract string GetCompanyWebsiteLink();
		public abstract string GetSalesEmail();
		public abstract string GetSupportEmail();
		public abstract string GetAboutHeading();
		public abstract string GetCopyRight();
		public abstract EnumProject GetIconIndex();
		public abstract string GetAwsModuleGuid();
		public abstract string GetBoxModuleGuid();
		public abstract string GetDropboxModuleGuid();
		public abstract string GetRequestFileName();
		public abstract string GetUsedLicenseFolderPath();
		public abstract string GetDemoLicenseId();
		public abstract string GetAzureBlobModuleName();
		public abstract string GetAzureBlobModuleGuid();
		public abstract string GetSalesforceModuleName();
		public abstract string GetSalesforceModuleGuid();
		public abstract Tuple<int, int> GetPanalLocation();
		
		protected CProjectAttribute()
		{
		}
		/// <summary>
		/// Always hands back the single CProjectAttributeObveza instance, so every caller of this
		/// method sees the same brand object.
		/// </summary>
		public static CProjectAttribute GetObject()
		{
			return CProjectAttributeObveza.GetObvezaObject();
		}
	}
}
