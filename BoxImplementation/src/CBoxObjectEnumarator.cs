/*
 * Lists Box content one level at a time for a tree: enterprise users, then the folders in one
 * folder, then the files in one folder. Each call casts the connection to CBoxConnection and works
 * through a per-user BoxClient, connecting on demand by writing the user id into the shared
 * credential before Connect. Results are appended to the caller's list. On failure the message is
 * set, the error is logged unless the network is down, and false is returned; entries already
 * added stay in the list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Box.V2;
using System.Collections.Concurrent;
using CloudInterfaces;
using Box.V2.Models;
using System.Net.NetworkInformation;
using System.Net;

namespace BoxImplementation
{
	public class CBoxObjectEnumarator : ICloudObjectEnumarator
	{
		public bool GetRootObjectList(ICloudConnection cloudConnection, List<ICloudObject> listCloudObjects, ref string rstrErrMsg)
		{
			// Sets TLS 1.2 process-wide for ServicePointManager before any Box request is made.
			ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
			bool result = true;
			CBoxConnection cBoxConnection = (CBoxConnection)cloudConnection;
			BoxClient boxClient = cBoxConnection.GetBoxClient();
			CBoxCredential cBoxCredential = cBoxConnection.GetCBoxCredential();

			// Clears any user id left by an earlier listing so that users are enumerated on
			// every call.
			cBoxCredential.SetUserId(null);
			if (cBoxCredential.GetUserId() == null)
			{
				try
				{
					// Result blocks until the enterprise user list arrives; a failed request
					// surfaces as an AggregateException, which the catch handles.
					var task = boxClient.UsersManager.GetEnterpriseUsersAsync();


					var enterprise = task.Result;
					foreach (var entries in enterprise.Entries)
					{
						// The shared credential's user id is switched to each user before Connect;
						// result keeps only the outcome of the last user's Connect.
						cBoxCredential.SetUserId(entries.Id);

						string strErrmsg = null;

						result = cBoxConnection.Connect(cBoxConnection.GetCBoxCredential(), ref strErrmsg, 10);

						CBoxObject cBoxObject = new CBoxObject();

						cBoxObject.SetName(entries.Name);
						cBoxObject.SetId(entries.Id);
						// UserId carries the folder to list next; "0" is the Box id of a user's
						// root folder.
						cBoxObject.SetUserId("0");
						cBoxObject.SetPath(entries.Name);

						listCloudObjects.Add(cBoxObject);
					}

				}

				catch (Exception excp)
				{

					// When the machine is offline, a fixed message is returned and nothing is
					// logged; otherwise the chained messages go to the caller and, with the stack
					// trace added, to the log.
					if (!NetworkInterface.GetIsNetworkAvailable())
					{
						rstrErrMsg = "Error: No internet connection found. Please check your connection and try again.";
						return false;
					}
					else
					{
						rstrErrMsg = "Something went wrong. Please try again. If the issue persist, check your internet connection or restart the application.\n Error: ";
						string strErrmsg = excp.Message;
						Exception t = excp;
						while (excp.InnerException != null)
						{
							strErrmsg += excp.InnerException.Message;
							excp = excp.InnerException;

						}
						rstrErrMsg = rstrErrMsg + strErrmsg;
						strErrmsg = strErrmsg + "And StackTrace " + t.StackTrace;

						CLogger.GetInstance().WriteErrorLog(" " + strErrmsg + " ");
						return false;
					}

				}


			}

			return result;
		}

		public bool GetSubFolderObjectList(ICloudConnection cloudConnection, ICloudObject cloudObject, List<ICloudObject> listCloudObjects, ref string rstrErrMsg)
		{
			try
			{


				// For these objects UserId holds the id of the folder to list, and Id holds the
				// Box user id.
				string rootFolderpath = ((CBoxObject)cloudObject).GetUserId();

				CBoxConnection cBoxConnection = (CBoxConnection)cloudConnection;

				string strCloudBuffId = ((CBoxObject)cloudObject).GetId();
				BoxClient boxClient = null;
				// Reuses the user's client if one exists, otherwise connects for that user; if
				// Connect fails, boxClient stays null and the listing call throws into the catch.
				if (cBoxConnection.GetUserClient(strCloudBuffId) == null)
				{
					cBoxConnection.GetCBoxCredential().SetUserId(strCloudBuffId);


					string errMsg = "";

					if (cBoxConnection.Connect(cBoxConnection.GetCBoxCredential(), ref errMsg, 10)) { boxClient = cBoxConnection.GetUserClient(strCloudBuffId); }


				}
				else
				{
					boxClient = cBoxConnection.GetUserClient(strCloudBuffId);
				}

				// Blocks until all items of the folder arrive, fetched in pages of 100 with
				// automatic paging.
				var items = boxClient.FoldersManager.GetFolderItemsAsync(rootFolderpath, 100, 0, null, true).Result;
				if (items != null)
				{

					foreach (var item in items.Entries)
					{
						if (item.Type == "folder")
						{


							// One extra request per folder fetches its full information for the
							// name and modification time.
							var information = boxClient.FoldersManager.GetInformationAsync(item.Id).Result;
							string name = ((BoxItem)information).Name;
							Validator validator = new Validator();
							// Replaces each of these characters in the name so the combined path
							// gains only one level; the unchanged name is still stored as Name.
							validator.ReplaceInvalidChar(ref name, "*:?<>|\\/\"");
							string path = Path.Combine(cloudObject.GetPath(), name);

							CBoxObject cBoxObject = new CBoxObject();
							// The child keeps the user id as Id and its own folder id as UserId,
							// so it can be passed back in to list the next level.
							cBoxObject.SetId(strCloudBuffId);

							cBoxObject.SetName(item.Name);
							cBoxObject.SetTypeString(item.Type);
							cBoxObject.SetUserId(item.Id);
							cBoxObject.SetPath(path);
							// A missing modification time becomes DateTime.MinValue.
							cBoxObject.SetLastModification(information.ModifiedAt.GetValueOrDefault().DateTime);

							listCloudObjects.Add(cBoxObject);
						}
					}

					return true;
				}

			}
			catch (Exception excp)
			{

				if (!NetworkInterface.GetIsNetworkAvailable())
				{
					rstrErrMsg = "Error: No internet connection found. Please check your connection and try again.";
					return false;
				}
				else
				{
					rstrErrMsg = "Something went wrong. Please try again. If the issue persist, check your internet connection or restart the application.\n Error: ";
					string strErrmsg = excp.Message;
					Exception t = excp;
					while (excp.InnerException != null)
					{
						strErrmsg += excp.InnerException.Message;
						excp = excp.InnerException;

					}
					rstrErrMsg = rstrErrMsg + strErrmsg;
					strErrmsg = strErrmsg + "And StackTrace " + t.StackTrace;

					CLogger.GetInstance().WriteErrorLog(" " + strErrmsg + " ");
					return false;
				}

			}

			return true;
		}

		public bool GetFileObjectList(ICloudConnection cloudConnection, ICloudObject cloudObject, List<ICloudObject> listCloudObjects, ref string rstrErrMsg)
		{
			bool result = true;
			CBoxConnection cBoxConnection = (CBoxConnection)cloudConnection;
			CBoxObject cBoxObject = (CBoxObject)cloudObject;
			BoxClient boxClient = null;
			// This client lookup runs outside the try, so an exception from it reaches the caller;
			// a failed Connect leaves boxClient null, and the listing below then throws into the
			// catch.
			if (cBoxConnection.GetUserClient(cloudObject.GetId()) == null)
			{
				cBoxConnection.GetCBoxCredential().SetUserId(cloudObject.GetId());
				string errMsg = "";
				if (cBoxConnection.Connect(cBoxConnection.GetCBoxCredential(), ref errMsg, 10)) { boxClient = cBoxConnection.GetUserClient(cloudObject.GetId()); }


			}
			else
			{
				boxClient = cBoxConnection.GetUserClient(cloudObject.GetId());
			}

			object lockList = new object();
			try
			{
				var items = boxClient.FoldersManager.GetFolderItemsAsync(cBoxObject.GetUserId(), 100, 0, null, true).Result;
				if (items != null)
				{

					// Allows five concurrent bodies per processor, e.g. 40 on 8 processors,
					// because each file needs its own information request.
					var parallelOptions = new ParallelOptions
					{
						MaxDegreeOfParallelism = Environment.ProcessorCount * 5
					};

					Parallel.ForEach(items.Entries, parallelOptions, (file) =>
					{
						if (file.Type == "file")
						{



							// If any body fails, Parallel.ForEach throws an AggregateException,
							// which the catch below handles.
							var information = boxClient.FilesManager.GetInformationAsync(file.Id).Result;
							string name = ((BoxItem)information).Name;
							Validator validator = new Validator();
							validator.ReplaceInvalidChar(ref name, "*:?<>|\\/\"");
							string path = Path.Combine(cloudObject.GetPath(), name);

							CBoxObject cBoxobj = new CBoxObject();


							// Here Id is the file id rather than the user id used for folders, and
							// UserId stays the parent folder id.
							cBoxobj.SetId(file.Id);
							cBoxobj.SetName(file.Name);

							cBoxobj.SetTypeString(file.Type);
							cBoxobj.SetLastModification(((BoxItem)information).ModifiedAt.GetValueOrDefault().DateTime);
							// Size.Value throws InvalidOperationException when Box returns no
							// size.
							cBoxobj.SetSize(((BoxItem)information).Size.Value);
							cBoxobj.SetUserId(cBoxObject.GetUserId());
							cBoxobj.SetPath(path);

							// List<T> is not thread-safe, so adds are serialised; the order of
							// files in the list can differ between runs.
							lock (lockList)
							{
								listCloudObjects.Add(cBoxobj);
							}
						}
					});
					return true;
				}
			}
			catch (Exception excp)
			{
				if (!NetworkInterface.GetIsNetworkAvailable())
				{
					rstrErrMsg = "Error: No internet connection found. Please check your connection and try again.";
					return false;
				}
				else
				{
					rstrErrMsg = "Something went wrong. Please try again. If the issue persist, check your internet connection or restart the application.\n Error: ";
					string strErrmsg = excp.Message;
					Exception t = excp;
					while (excp.InnerException != null)
					{
						strErrmsg += excp.InnerException.Message;
						excp = excp.InnerException;

					}
					rstrErrMsg = rstrErrMsg + strErrmsg;
					strErrmsg = strErrmsg + "And StackTrace " + t.StackTrace;

					CLogger.GetInstance().WriteErrorLog(" " + strErrmsg + " ");
					return false;
				}

			}

			return result;


		}
	}
}
