/*
 * Holds the fields of one Box item in memory, with an unchecked getter and setter for each. The
 * enumerator fills them differently at each level: for a user, Id is the Box user id and UserId is
 * "0"; for a folder, Id stays the user id and UserId is the folder id; for a file, Id is the file
 * id and UserId is its parent folder id.
 */
using System;
using System.Runtime.ExceptionServices;
using CloudInterfaces;

namespace BoxImplementation
{
	public class CBoxObject : ICloudObject
	{

		private string m_name;
		private string m_strType;
		private string m_strId;
		private string m_strPath;
		private long m_size;
		private DateTime m_LastModification;
		private string m_strUserId;
		private DownloadType m_downloadType;


		public string GetName()
		{
			return m_name;
		}

		public void SetName(string strName)
		{
			m_name = strName;
		}

		public string GetTypeString()
		{
			return m_strType;
		}

		public void SetTypeString(string strType)
		{
			m_strType = strType;
		}


		public string GetId()
		{
			return m_strId;
		}

		public void SetId(string strId)
		{
			m_strId = strId;
		}

		public string GetPath()
		{
			return m_strPath;
		}

		public void SetPath(string strPath)
		{
			m_strPath = strPath;
		}


		public long GetSize()
		{
			return m_size;
		}

		public void SetSize(long size)
		{
			m_size = size;
		}

		public DateTime GetLastModificatione()
		{
			return m_LastModification;
		}

		public void SetLastModification(DateTime LastModification)
		{
			m_LastModification = LastModification;
		}

		public void SetUserId(String userId)
		{
			this.m_strUserId = userId;
		}

		public string GetUserId()
		{
			return m_strUserId;
		}

		public void SetCheckState(DownloadType downloadType)
		{
			m_downloadType = downloadType;
		}

		public DownloadType GetCheckState()
		{
			return m_downloadType;
		}
	}
}
