/*
 * Holds one cloud item's metadata (name, type string, id, path, size, last change time, folder
 * type, user id, download type and a second path) for the ICloudObject interface. Each value sits
 * in a private field that a matching Set method writes and a Get method returns, with no checks or
 * conversion, so unset fields stay null, 0 or DateTime.MinValue.
 */
using System;
using System.Xml.Linq;
using CloudInterfaces;
namespace DropBoxImplementation
{
	#region Class CDropBoxObject
	public class CDropBoxObject : ICloudObject
	{
		private string m_name;
		private string m_strType;
		private string m_strId;
		private string m_strPath;
		/// <summary>
		/// Stored as a 64-bit long, so sizes above 2 GB fit.
		/// </summary>
		private long m_size;
		/// <summary>
		/// Stays DateTime.MinValue until SetLastModification runs, and is read back through
		/// GetLastModificatione.
		/// </summary>
		private DateTime m_LastModification;
		private string m_FolderType;
		private string m_UserID;							// associated UserID
		/// <summary>
		/// Declared without a modifier, so it is private like the other fields; GetCheckState and
		/// SetCheckState read and write it.
		/// </summary>
		DownloadType m_downloadType;							// Download Type
		/// <summary>
		/// Kept apart from m_strPath; each has its own setter, so setting one never changes the
		/// other.
		/// </summary>
		private  string m_strWindowPath;
		public string GetName()
		{
			return m_name;
		}
		public void SetName(string strName)
		{
			m_name = strName;
		}
		public string GetWindowPath()
		{
			return m_strWindowPath;
		}
		public void SetWindowPath(string strWindowPath)
		{
			m_strWindowPath = strWindowPath;
		}
		
		public string GetUserID()
		{
			return m_UserID;
		}
		public void SetUserID(string USerID)
		{
			m_UserID = USerID;
		}


		public string GetTypeString()
		{
			return m_strType;
		}
		public void SetTypeString(string strType)
		{
			m_strType = strType;
		}
		//---------------------------------------------------------------------------
		public string GetId()
		{
			return m_strId;
		}

		public void SetId(string strId)
		{
			m_strId = strId;
		}
		//---------------------------------------------------------------------------
		public string GetPath()
		{
			return m_strPath;
		}
		public void SetPath(string strPath)
		{
			m_strPath = strPath;
		}
		//---------------------------------------------------------------------------
		public long GetSize()
		{
			return m_size;
		}

		public void SetSize(long size)
		{
			m_size = size;
		}
		//---------------------------------------------------------------------------
		public DateTime GetLastModificatione()
		{
			return m_LastModification;
		}
		public void SetLastModification(DateTime LastModification)
		{
			m_LastModification = LastModification;
		}
		//---------------------------------------------------------------------------
		public void SetFolderType(string FolderType)
		{
			m_FolderType = FolderType;
		}
		//---------------------------------------------------------------------------
		public string GetFolderType() 
		{
			return m_FolderType;
		}

		//---------------------------------------------------------------------------
		public void SetCheckState(DownloadType downloadType)
		{
			m_downloadType = downloadType;
		}
		//---------------------------------------------------------------------------
		public DownloadType GetCheckState()
		{
			return m_downloadType;
		}
		//---------------------------------------------------------------------------
		public XElement GetNode()
		{
			// Always throws NotImplementedException, so callers cannot get an XElement from this
			// class.
			throw new System.NotImplementedException();
		}
		//---------------------------------------------------------------------------
	}
	#endregion
}
