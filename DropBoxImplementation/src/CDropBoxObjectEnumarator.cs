/*
 * Builds lists of Dropbox team-account objects over the Dropbox HTTP API, using Chilkat's Rest
 * client for the requests and its JsonObject for the bodies and replies. GetRootObjectList lists
 * the team's members and team folders. GetSubFolderObjectList and GetFileObjectList list one level
 * under a folder the caller passes in. The FolderType string that the root listing writes
 * ("MemberFolder" or "TeamFolder") picks the branch in the other two methods: team folders are
 * read as the authenticated admin, and member folders as the member whose ID is stored in UserID.
 * Results are appended to the caller's list, and each failure path returns false with a
 * user-facing message in rstrErrMsg.
 */
using CloudInterfaces;
using System.Collections.Generic;
using System;
using Chilkat;

namespace DropBoxImplementation
{
    /// <summary>
    /// Implements the cloud enumerator contract for Dropbox. The caller must pass a connection that
    /// is a CDropBoxConnection and objects that are CDropBoxObject instances; any other type fails
    /// the cast, and the catch block turns that into a false return.
    /// </summary>
    public class CDropBoxObjectEnumarator : CloudInterfaces.ICloudObjectEnumarator
    {
        /// <summary>
        /// Holds the token most recently read from the connection in GetSubFolderObjectList or
        /// GetFileObjectList; GetRootObjectList reads the token but doesn't store it here.
        /// </summary>
        public string m_strAccessToken = "";
        public string m_strAuthenticatedAdmin = "";

        /// <summary>
        /// Sends two POSTs: team/members/list and then team/team_folder/list. It appends one
        /// MemberFolder object per member and one TeamFolder object per team folder, in reply
        /// order. Only the first reply of each call is read. The cursor and has_more values are
        /// read but no continue request is made, so the list holds whatever the first page
        /// returned. Objects added before a later failure stay in listCloudObjects even though the
        /// method returns false.
        /// </summary>
        public bool GetRootObjectList(ICloudConnection cloudConnection,
            List<CloudInterfaces.ICloudObject> listCloudObjects,
            ref string rstrErrMsg)
        {
            bool bflag = true;
            try
            {
                // A connection of another type throws InvalidCastException here, which the catch
                // block reports as a failed listing.
                CDropBoxConnection dropBoxConnection = (CDropBoxConnection)cloudConnection;
                string accessToken = dropBoxConnection.GetAccessToken();
                // These are Chilkat StringBuilders. Despite its name, sbContentType receives the
                // response body that FullRequestSb writes, and that buffer is what gets parsed
                // below.
                StringBuilder sbRequestBody = new StringBuilder();
                StringBuilder sbContentType = new StringBuilder();
                Rest rest = new Rest();
                bool _bAutoReconnect = true;
                int portNum = 443;
                bool ssl = true;
                // Opens TLS on port 443 with auto-reconnect. When this fails, the method returns
                // before any header or request is set up.
                if (!rest.Connect("api.dropboxapi.com/", portNum, ssl, _bAutoReconnect))
                {
                    // Tells a machine with no network interface up apart from other connect
                    // failures. Only the second case is logged, with Chilkat's fail reason and
                    // LastErrorText.
                    if (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                    {
                        rstrErrMsg = "Error: No internet connection found. Please check your connection and try again.";
                        return false;
                    }
                    else
                    {
                        rstrErrMsg = "Something went wrong.Please try again.If the issue persist, check your internet connection or restart the application.";
                        CLogger.GetInstance().WriteErrorLog(string.Format("Error while making connection with DropBox " +
                            "{0} {1}  {2}", Convert.ToString(rest.ConnectFailReason), rest.LastErrorText, DateTime.Now));
                        return false;
                    }
                }

                // Emitting an empty JsonObject gives an empty JSON body. This call sends no paging
                // or limit options, so the team API's own default page size applies.
                JsonObject jsonReqBody = new JsonObject();

                // The bearer token from the connection authorises the team call; no select-user or
                // select-admin header is needed at this level.
                rest.AddHeader("Authorization", "Bearer " + accessToken);
                rest.AddHeader("Content-Type", "application/json");
                jsonReqBody.EmitSb(sbRequestBody);

                // A true result means the HTTP exchange completed, not that the status was 2xx. An
                // error status is checked separately below.
                bflag = rest.FullRequestSb("POST", " https://api.dropboxapi.com/2/team/members/list", sbRequestBody, sbContentType);
                if (!bflag)
                {
                    if (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                    {
                        rstrErrMsg = "Error: No internet connection found. Please check your connection and try again.";
                        return false;
                    }
                    else
                    {
                        rstrErrMsg = "Something went wrong.Please try again.If the issue persist, check your internet connection or restart the application.";
                        CLogger.GetInstance().WriteErrorLog(string.Format(" {0}  {1}", rest.LastErrorText, DateTime.Now));
                        return false;
                    }
                }

                // Any status other than 200 fails the method before the member list is read.
                int respStatusCode = rest.ResponseStatusCode;
                if (respStatusCode != 200)
                {
                    rstrErrMsg = "Something went wrong.Please try again.If the issue persist, check your internet connection or restart the application.";
                    CLogger.GetInstance().WriteErrorLog(string.Format("Error while getting team members {0} {1}  {2}", respStatusCode, sbContentType.GetAsString(), DateTime.Now));
                    return false;
                }

                // Parses the reply body collected in sbContentType. A body that isn't valid JSON
                // leaves the lookups below finding nothing, so the loop adds no members.
                JsonObject jsonResponse = new JsonObject();
                jsonResponse.LoadSb(sbContentType);
                int i = 0;
                string strCursor = jsonResponse.StringOf("cursor");
                string strHasMore = jsonResponse.BoolOf("has_more").ToString();
                // The number of elements in "members" bounds the loop; when the array is missing,
                // the count is not positive and no objects are added.
                int count_i = jsonResponse.SizeOfArray("members");
                while (i < count_i)
                {
                    jsonResponse.I = i;

                    // The member names are quoted in the path. The ID goes into UserID, which
                    // later methods send as the Dropbox-Api-Select-User value.
                    string strMemberID = jsonResponse.StringOf("members[i].profile.\"team_member_id\"");
                    string strMemberEmail = jsonResponse.StringOf("members[i].profile.\"email\"");
                    string strFolderType = "MemberFolder";

                    CDropBoxObject objCloudObject = new CDropBoxObject();

                    // No path is set on member objects. Their email fills Id, Name and WindowPath,
                    // so the member's email becomes the top segment of every WindowPath built
                    // under it.
                    objCloudObject.SetUserID(strMemberID);
                    objCloudObject.SetId(strMemberEmail);
                    objCloudObject.SetName(strMemberEmail);
                    objCloudObject.SetWindowPath(strMemberEmail);
                    objCloudObject.SetFolderType(strFolderType);
                    listCloudObjects.Add(objCloudObject);

                    i = i + 1;
                }



                //2nd batch
                StringBuilder sbRequestBody2 = new StringBuilder();
                StringBuilder sbContentType2 = new StringBuilder();
                Rest rest2 = new Rest();
                bool _bAutoReconnect2 = true;
                int portNum2 = 443;
                bool ssl2 = true;
                if (!rest2.Connect("api.dropboxapi.com/", portNum2, ssl2, _bAutoReconnect2))
                {
                    if(!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                    {
                        rstrErrMsg = "Error: No internet connection found. Please check your connection and try again.";
                        return false;
                    }
                    else
                    {
                        rstrErrMsg = "Something went wrong.Please try again.If the issue persist, check your internet connection or restart the application.";
                        CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", Convert.ToString(rest2.ConnectFailReason), rest2.LastErrorText, DateTime.Now));
                        return false;
                    }
                    if (rest2.ResponseStatusCode != 200)
                    {
                        rstrErrMsg = "Something went wrong.Please try again.If the issue persist, check your internet connection or restart the application.";
                        CLogger.GetInstance().WriteErrorLog(string.Format("Error while getting team folders " +
                            "{0} {1}  {2}", rest2.ResponseStatusCode, sbContentType2.GetAsString(), DateTime.Now));
                        return false;
                    }
                }

                JsonObject jsonReqBody2 = new JsonObject();
                
                rest2.AddHeader("Authorization", "Bearer " + accessToken);
                rest2.AddHeader("Content-Type", "application/json");

                jsonReqBody2.EmitSb(sbRequestBody2);

                // This body is also an empty JSON object; the reply is written into
                // sbContentType2.
                bflag = rest2.FullRequestSb("POST", "https://api.dropboxapi.com/2/team/team_folder/list", sbRequestBody2, sbContentType2);
                if (!bflag)
                {
                    rstrErrMsg = "Something went wrong.Please try again.If the issue persist, check your internet connection or restart the application.";
                    CLogger.GetInstance().WriteErrorLog(string.Format("  {0}  {1}", rest2.LastErrorText, DateTime.Now));
                    return false;
                }


                // Reads the team folder page with the same index mechanism as above, but it uses
                // the J property, which matches the "[j]" in the paths.
                JsonObject jsonResponse2 = new JsonObject();
                jsonResponse2.LoadSb(sbContentType2);
                int j = 0;
                string strCursor2 = jsonResponse2.StringOf("cursor");
                string strHasMore2 = jsonResponse2.BoolOf("has_more").ToString();
                int count_j = jsonResponse2.SizeOfArray("team_folders");
                while (j < count_j)
                {
                    jsonResponse2.J = j;
                    // Despite the local variable's name, this holds the folder's display name, and
                    // strPath holds its team_folder_id.
                    string strAccess_level = jsonResponse2.StringOf("team_folders[j].name");
                    string strPath = jsonResponse2.StringOf("team_folders[j].team_folder_id");
                    string strFolderType2 = "TeamFolder";

                    CDropBoxObject objCloudObject = new CDropBoxObject();

                    // The path is the namespace form "ns:" plus the folder ID; for example, ID 123
                    // gives "ns:123". GetSubFolderObjectList and GetFileObjectList send that value
                    // as the list_folder path for this folder.
                    objCloudObject.SetId(strPath);
                    objCloudObject.SetName(strAccess_level);
                    objCloudObject.SetPath("ns:" + strPath);
                    objCloudObject.SetWindowPath(strAccess_level);
                    // "TeamFolder" routes later listings of this object through the admin branch.
                    objCloudObject.SetFolderType(strFolderType2);
                    listCloudObjects.Add(objCloudObject);

                    j = j + 1;
                }
            }
            catch (Exception ex)
            {
                rstrErrMsg = "Something went wrong.Please try again.If the issue persist, check your internet connection or restart the application.\nError: ";
                string strException = ex.Message;
                Exception exOriginal = ex;
                // Walks the inner-exception chain and joins each message with no separator. For
                // example, outer "A" with inner "B" gives "AB".
                while (ex.InnerException != null)
                {
                    strException = strException + ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                // The caller's message gets the joined text, while the log line below also carries
                // the stack trace of the outermost exception.
                rstrErrMsg = rstrErrMsg + strException;
                strException = strException + "And StackTrace " + exOriginal.StackTrace;
                CLogger.GetInstance().WriteErrorLog(strException);
                return false;
            }
            // Reaching this line means the last FullRequestSb call returned true, so the method
            // reports success.
            return bflag;
        }

        /// <summary>
        /// Lists the direct child folders (entries whose tag isn't "file") of one folder and
        /// appends them to listCloudObjects. Pages are fetched with list_folder and then
        /// list_folder/continue until has_more is false. A TeamFolder object is read as the admin
        /// returned by GetAuthenticatedAdmin. Any other object is read as the member in its UserID.
        /// Each child keeps the parent's FolderType, so a later call on the child takes the same
        /// branch. Pages appended before a failure stay in the list.
        /// </summary>
        public bool GetSubFolderObjectList(ICloudConnection cloudConnection,
            ICloudObject cloudObject,
            List<CloudInterfaces.ICloudObject> listCloudObjects,
            ref string rstrErrMsg)
        {
            bool bflag = true;
            try
            {
                CDropBoxConnection dropBoxConnection = (CDropBoxConnection)cloudConnection;
                string accessToken = dropBoxConnection.GetAccessToken();
                // Stores the token on the instance as well as using it locally for the headers.
                m_strAccessToken = accessToken;
                CDropBoxObject dropBoxObject = (CDropBoxObject)cloudObject;
                string strId = dropBoxObject.GetId();
                string strMemberID = dropBoxObject.GetUserID();
                string strpath = dropBoxObject.GetPath();
                string AdminValue = "";
                // The folder type decides the branch; a null or unexpected value falls to the
                // member branch below.
                if (dropBoxObject.GetFolderType() == "TeamFolder")
                {
                    StringBuilder sbRequestBody = new StringBuilder();
                    StringBuilder sbContentType = new StringBuilder();
                    // GetAuthenticatedAdmin fills AdminValue, which is sent as
                    // Dropbox-Api-Select-Admin. If it returns false, the else branch below
                    // overwrites any message it wrote to rstrErrMsg.
                    if (dropBoxConnection.GetAuthenticatedAdmin(ref rstrErrMsg, ref AdminValue))//AdminID has to be authenticated admin
                    {
                        string listFolderRequestBody = "";
                        bool bHasMore = false;
                        string strCursor = "";
                        //Setting up the listFolderRequestBody
                        if (@strpath == null)
                        {
                            listFolderRequestBody = "ns:" + strId;
                        }
                        else
                        {
                            listFolderRequestBody = strpath;
                        }

                        // One Rest object serves every page of this listing; the loop reconnects
                        // it before each request.
                        Rest rest = new Rest();
                        // Each pass fetches one page. The cursor from one reply is sent in the
                        // next request, and the loop stops once a reply says has_more is false.
                        do
                        {
                            bool _bAutoReconnect = true;
                            int portNum = 443;
                            bool ssl = true;
                            // Connect runs on every page, not only the first, so a dropped link
                            // between pages is re-opened here.
                            if (!rest.Connect("api.dropboxapi.com/", portNum, ssl, _bAutoReconnect))
                            {
                                if (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                                {
                                    rstrErrMsg = "Error: No internet connection found. Please check your connection and try again.";
                                    return false;
                                }
                                else
                                {
                                    rstrErrMsg = "Something went wrong.Please try again.If the issue persist, check your internet connection or restart the application.";
                                    CLogger.GetInstance().WriteErrorLog(string.Format("Error while making connection with DropBox " +
                                        "{0} {1}  {2}", Convert.ToString(rest.ConnectFailReason), rest.LastErrorText, DateTime.Now));
                                    return false;
                                }
                            }
                            //  Construct an application/json request body.
                            if (!bHasMore)
                            {
                                JsonObject jsonReqBody = new JsonObject();
                                jsonReqBody.UpdateString("path", listFolderRequestBody);
                                // Asks for up to 2000 entries per page and only the folder's
                                // direct children; deeper levels need a further call on each
                                // child.
                                jsonReqBody.UpdateInt("limit", 2000);
                                jsonReqBody.UpdateBool("recursive", false);
                                rest.AddHeader("Authorization", "Bearer " + accessToken);
                                rest.AddHeader("Content-Type", "application/json");
                                // Acts as the team admin, which lets the token read the
                                // team-folder namespace given in "path".
                                rest.AddHeader("Dropbox-Api-Select-Admin", AdminValue);
                                jsonReqBody.EmitSb(sbRequestBody);
                                bflag = rest.FullRequestSb("POST", "https://api.dropboxapi.com/2/files/list_folder",
                                    sbRequestBody, sbContentType);
                            }
                            else
                            {
                                // Chilkat's EmitSb appends to the builder, so the previous page's
                                // request body is cleared first; otherwise the cursor body would
                                // follow the old JSON.
                                sbRequestBody.Clear();
                                JsonObject jsonReqBody = new JsonObject();
                                jsonReqBody.UpdateString("cursor", strCursor);
                                rest.AddHeader("Authorization", "Bearer " + accessToken);
                                rest.AddHeader("Content-Type", "application/json");
                                rest.AddHeader("Dropbox-Api-Select-Admin", AdminValue);
                                jsonReqBody.EmitSb(sbRequestBody);

                                bflag = rest.FullRequestSb("POST", "https://api.dropboxapi.com/2/files/list_folder/continue",
                                    sbRequestBody, sbContentType);
                            }
                            // A false result here is a transport failure. Both messages match the
                            // connect case, but this log line names the subfolder listing.
                            if (!bflag)
                            {
                                if (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                                {
                                    rstrErrMsg = "Error: No internet connection found. Please check your connection and try again.";
                                    return false;
                                }
                                else
                                {
                                    rstrErrMsg = "Something went wrong.Please try again.If the issue persist, check your internet connection or restart the application.";
                                    CLogger.GetInstance().WriteErrorLog(string.Format("Error while getting SubFolders of Team folder" +
                                        "{0} {1}  {2}", Convert.ToString(rest.ConnectFailReason), rest.LastErrorText, DateTime.Now));
                                    return false;
                                }
                            }
                            // A non-200 reply (for example, an expired token or a bad path) is
                            // logged with its body and stops the whole listing, including any
                            // pages not yet fetched.
                            if (rest.ResponseStatusCode != 200)
                            {
                                rstrErrMsg = "Something went wrong.Please try again.If the issue persist, check your internet connection or restart the application.";
                                CLogger.GetInstance().WriteErrorLog(string.Format("Error while getting SubFolders of Team folder" +
                                    "{0} {1}  {2}", rest.ResponseStatusCode, sbContentType.GetAsString(), DateTime.Now));
                                return false;
                            }
                            //  Request/response was successful.

                            JsonObject jsonResponse = new JsonObject();
                            // The page parsed here is the body FullRequestSb just wrote into
                            // sbContentType.
                            jsonResponse.LoadSb(sbContentType);
                            int i = 0;
                            strCursor = jsonResponse.StringOf("cursor");
                            // The cursor and has_more from this page drive the next pass of the
                            // do-while loop.
                            bHasMore = jsonResponse.BoolOf("has_more");
                            // A missing entries array yields -1 or 0 here, so no entries are
                            // added and the loop below is skipped.
                            int count_i = jsonResponse.SizeOfArray("entries");

                            while (i < count_i)
                            {
                                jsonResponse.I = i;
                                //getting id
                                string strTag = jsonResponse.StringOf("entries[i].\".tag\"");
                                string strName = jsonResponse.StringOf("entries[i].name");
                                string strParent_shared_folder_id = jsonResponse.StringOf("entries[i].parent_shared_folder_id");
                                string strFileId1 = jsonResponse.StringOf("entries[i].id");
                                // Child paths are built from the request path rather than taken
                                // from the reply. For example, "ns:123" and child "Reports" give
                                // "ns:123/Reports", which becomes the child's list_folder path on
                                // a later call.
                                string strPath = listFolderRequestBody + "/" + strName;

                                // Keeps every entry that isn't a file; files are left for
                                // GetFileObjectList.
                                if (strTag != "file")
                                {
                                    CDropBoxObject objCloudObject = new CDropBoxObject();

                                    objCloudObject.SetTypeString(strTag);
                                    objCloudObject.SetName(strName);
                                    // For team-folder children, Id holds the entry's
                                    // parent_shared_folder_id, not the entry's own id.
                                    objCloudObject.SetId(strParent_shared_folder_id);
                                    objCloudObject.SetPath(strPath);
                                    objCloudObject.SetUserID(strMemberID);
                                    objCloudObject.SetFolderType("TeamFolder");
                                    CDropBoxObject objCloudPare = (CDropBoxObject)cloudObject;
                                    // Joins the parent's WindowPath with the child name using the
                                    // platform separator. For example, "Sales" and "Q1" give
                                    // "Sales\Q1" on Windows.
                                    objCloudObject.SetWindowPath(System.IO.Path.Combine(objCloudPare.GetWindowPath(), strName));
                                    listCloudObjects.Add(objCloudObject);
                                }
                                i = i + 1;
                            }
                            // Empties the response buffer so the next page's body is parsed on its
                            // own.
                            sbContentType.Clear();

                        }
                        while (bHasMore == true);
                    }
                    else
                    {
                        // Returned when the admin lookup fails; no request is sent for this
                        // folder.
                        rstrErrMsg = "Something went wrong.Please try again.If the issue persist, check your internet connection or restart the application.\nError: Error while creating Admin to get subfolders of Team folder.";
                        return false;
                    }
                }
                else
                {
                    // Member branch: same paging loop, but it acts as the member whose ID is in
                    // the object's UserID.
                    StringBuilder sbRequestBody = new StringBuilder();
                    StringBuilder sbContentType = new StringBuilder();
                    bool bHasMore = false;
                    string strCursor = "";
                    Rest rest = new Rest();
                    do
                    {
                        bool _bAutoReconnect = true;
                        int portNum = 443;
                        bool ssl = true;
                        if (!rest.Connect("api.dropboxapi.com/", portNum, ssl, _bAutoReconnect))
                        {
                            if (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                            {
                                rstrErrMsg = "Error: No internet connection found. Please check your connection and try again.";
                                return false;
                            }
                            else
                            {
                                rstrErrMsg = "Something went wrong.Please try again.If the issue persist, check your internet connection or restart the application.";
                                CLogger.GetInstance().WriteErrorLog(string.Format("Error while making connection with DropBox " +
                                    "{0} {1}  {2}", Convert.ToString(rest.ConnectFailReason), rest.LastErrorText, DateTime.Now));
                                return false;
                            }
                        }
                        //  Construct an application/json request body.
                        if (!bHasMore)
                        {
                            JsonObject jsonReqBody = new JsonObject();
                            // Sends the object's stored path as is; for member children, that is
                            // the path_lower saved by an earlier call.
                            jsonReqBody.UpdateString("path", cloudObject.GetPath());
                            jsonReqBody.UpdateInt("limit", 2000);
                            jsonReqBody.UpdateBool("recursive", false);
                            jsonReqBody.UpdateBool("include_media_info", false);
                            jsonReqBody.UpdateBool("include_deleted", false);
                            jsonReqBody.UpdateBool("include_has_explicit_shared_members", false);
                            // Asks the listing to include mounted folders; deleted entries, media
                            // info and explicit-member flags are left out.
                            jsonReqBody.UpdateBool("include_mounted_folders", true);
                            rest.AddHeader("Authorization", "Bearer " + accessToken);
                            rest.AddHeader("Content-Type", "application/json");
                            // Acts as the given team member. The member ID comes from the root
                            // listing and is copied down to every child.
                            rest.AddHeader("Dropbox-Api-Select-User", strMemberID);
                            jsonReqBody.EmitSb(sbRequestBody);
                            bflag = rest.FullRequestSb("POST", "https://api.dropboxapi.com/2/files/list_folder", sbRequestBody, sbContentType);
                        }
                        else
                        {
                            // Cleared for the same reason as in the team branch: EmitSb appends to
                            // the builder.
                            sbRequestBody.Clear();
                            JsonObject jsonReqBody = new JsonObject();
                            jsonReqBody.UpdateString("cursor", strCursor);
                            rest.AddHeader("Authorization", "Bearer " + accessToken);
                            rest.AddHeader("Content-Type", "application/json");
                            rest.AddHeader("Dropbox-Api-Select-User", strMemberID);
                            jsonReqBody.EmitSb(sbRequestBody);
                            bflag = rest.FullRequestSb("POST", "https://api.dropboxapi.com/2/files/list_folder/continue", sbRequestBody, sbContentType);
                        }

                        if (!bflag)
                        {
                            if (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                            {
                                rstrErrMsg = "Error: No internet connection found. Please check your connection and try again.";
                                return false;
                            }
                            else
                            {
                                rstrErrMsg = "Something went wrong.Please try again.If the issue persist, check your internet connection or restart the application.";
                                CLogger.GetInstance().WriteErrorLog(string.Format("Error while getting SubFolders of Member folder" +
                                    "{0} {1}  {2}", Convert.ToString(rest.ConnectFailReason), rest.LastErrorText, DateTime.Now));
                                return false;
                            }
                        }
                        // Any status other than 200 ends the listing with false; pages already
                        // appended stay in the list.
                        if (rest.ResponseStatusCode != 200)
                        {
                            rstrErrMsg = "Something went wrong.Please try again.If the issue persist, check your internet connection or restart the application.";
                            CLogger.GetInstance().WriteErrorLog(string.Format("Error while getting SubFolders of Member folder" +
                                "{0} {1}  {2}", rest.ResponseStatusCode, sbContentType.GetAsString(), DateTime.Now));
                            return false;
                        }
                        //  Request/response was successful.

                        JsonObject jsonResponse = new JsonObject();
                        // Parses this page's reply before the buffer is cleared at the end of the
                        // pass.
                        jsonResponse.LoadSb(sbContentType);
                        int i = 0;
                        strCursor = jsonResponse.StringOf("cursor");
                        bHasMore = jsonResponse.BoolOf("has_more");
                        int count_i = jsonResponse.SizeOfArray("entries");

                        while (i < count_i)
                        {
                            jsonResponse.I = i;

                            //getting id
                            string strTag = jsonResponse.StringOf("entries[i].\".tag\"");
                            string strName = jsonResponse.StringOf("entries[i].name");
                            // The lower-case path from the reply becomes the child's path, so
                            // later calls on the child send it as the list_folder path.
                            string strPath = jsonResponse.StringOf("entries[i].path_lower");
                            string strPath_Display = jsonResponse.StringOf("entries[i].path_display");
                            string strFileId1 = jsonResponse.StringOf("entries[i].id");
                            string strClient_modified = jsonResponse.StringOf("entries[i].client_modified");
                            string strServer_modified = jsonResponse.StringOf("entries[i].server_modified");
                            string strRev = jsonResponse.StringOf("entries[i].rev");
                            int strSize = jsonResponse.IntOf("entries[i].size");
                            string strHash = jsonResponse.StringOf("entries[i].content_hash");

                            // Entries with no path_display are skipped whatever their tag; after
                            // that, only non-file entries are kept.
                            if (strPath_Display != null)
                                if (strTag != "file")
                                {
                                    CDropBoxObject objCloudObject = new CDropBoxObject();
                                    objCloudObject.SetTypeString(strTag);
                                    objCloudObject.SetName(strName);
                                    objCloudObject.SetPath(strPath);
                                    // For member-folder children, Id holds the entry's own id,
                                    // unlike the team branch.
                                    objCloudObject.SetId(strFileId1);
                                    objCloudObject.SetUserID(strMemberID);
                                    CDropBoxObject objCloudPare = (CDropBoxObject)cloudObject;
                                    objCloudObject.SetWindowPath(System.IO.Path.Combine(objCloudPare.GetWindowPath(), strName));
                                    // Member children keep "MemberFolder" so that recursing into
                                    // them keeps using Dropbox-Api-Select-User.
                                    objCloudObject.SetFolderType("MemberFolder");
                                    listCloudObjects.Add(objCloudObject);
                                }
                            i = i + 1;
                        }
                        // Clears the reply buffer so the next page is parsed on its own.
                        sbContentType.Clear();

                    }
                    while (bHasMore == true);
                }
            }
            catch (Exception ex)
            {
                rstrErrMsg = "Something went wrong.Please try again.If the issue persist, check your internet connection or restart the application.\nError: ";
                string strException = ex.Message;
                Exception exOriginal = ex;
                while (ex.InnerException != null)
                {
                    strException = strException + ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                rstrErrMsg = rstrErrMsg + strException;
                strException = strException + "And StackTrace " + exOriginal.StackTrace;
                CLogger.GetInstance().WriteErrorLog(strException);
                return false;
            }
            // Only reached after the last page, so this is the last FullRequestSb result, which is
            // true.
            return bflag;
        }

        /// <summary>
        /// Lists the files (entries tagged "file") directly inside one folder and appends them with
        /// size and client-modified time. It uses the same TeamFolder/admin versus
        /// member/select-user branching and cursor paging as GetSubFolderObjectList. Folder entries
        /// are passed over. An entry whose size or date fails to convert throws, and the catch
        /// block then returns false, keeping the files added before it.
        /// </summary>
        public bool GetFileObjectList(ICloudConnection cloudConnection,
            ICloudObject cloudObject,
            List<ICloudObject> listCloudObjects,
            ref string rstrErrMsg)
        {
            bool bflag = true;
            try
            {
                CDropBoxConnection dropBoxConnection = (CDropBoxConnection)cloudConnection;
                string accessToken = dropBoxConnection.GetAccessToken();

                m_strAccessToken = accessToken;
                CDropBoxObject dropBoxObject = (CDropBoxObject)cloudObject;
                string strId = dropBoxObject.GetId();
                string strMemberID = dropBoxObject.GetUserID();
                string strpath = dropBoxObject.GetPath();
                string AdminValue = "";
                // Same folder-type test as the subfolder listing; the objects passed in are the
                // ones the root and subfolder listings built.
                if (dropBoxObject.GetFolderType() == "TeamFolder")
                {
                    StringBuilder sbRequestBody = new StringBuilder();
                    StringBuilder sbContentType = new StringBuilder();
                    // The admin lookup must succeed before any team-folder request is sent.
                    if (dropBoxConnection.GetAuthenticatedAdmin(ref rstrErrMsg, ref AdminValue))//AdminID has to be authenticated admin
                    {
                        //request body string
                        string listFolderRequestBody = "";
                        bool bHasMore = false;
                        string strCursor = "";
                        //Setting up the listFolderRequestBody
                        if (@strpath == null)
                        {
                            // Builds "ns:" plus Id when the object has no path, the same fallback
                            // as in the subfolder listing.
                            listFolderRequestBody = "ns:" + strId;
                        }
                        else
                        {
                            listFolderRequestBody = strpath;
                        }

                        Rest rest = new Rest();
                        do
                        {
                            bool _bAutoReconnect = true;
                            int portNum = 443;
                            bool ssl = true;
                            if (!rest.Connect("api.dropboxapi.com/", portNum, ssl, _bAutoReconnect))
                            {
                                if (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                                {
                                    rstrErrMsg = "Error: No internet connection found. Please check your connection and try again.";
                                    return false;
                                }
                                else
                                {
                                    rstrErrMsg = "Something went wrong.Please try again.If the issue persist, check your internet connection or restart the application.";
                                    CLogger.GetInstance().WriteErrorLog(string.Format("Error while making connection with DropBox " +
                                        "{0} {1}  {2}", Convert.ToString(rest.ConnectFailReason), rest.LastErrorText, DateTime.Now));
                                    return false;
                                }
                            }
                            //  Construct an application/json request body.
                            if (!bHasMore)
                            {
                                JsonObject jsonReqBody = new JsonObject();
                                jsonReqBody.UpdateString("path", listFolderRequestBody);
                                // The page size and non-recursive setting match the subfolder
                                // listing, so only files directly in this folder are returned.
                                jsonReqBody.UpdateInt("limit", 2000);
                                jsonReqBody.UpdateBool("recursive", false);
                                rest.AddHeader("Authorization", "Bearer " + accessToken);
                                rest.AddHeader("Content-Type", "application/json");
                                // Acts as the authenticated team admin for the team-folder
                                // namespace.
                                rest.AddHeader("Dropbox-Api-Select-Admin", AdminValue);
                                jsonReqBody.EmitSb(sbRequestBody);
                                bflag = rest.FullRequestSb("POST", "https://api.dropboxapi.com/2/files/list_folder",
                                    sbRequestBody, sbContentType);
                            }
                            else
                            {
                                // Cleared before the continue body because EmitSb appends to the
                                // builder.
                                sbRequestBody.Clear();
                                JsonObject jsonReqBody = new JsonObject();
                                jsonReqBody.UpdateString("cursor", strCursor);
                                rest.AddHeader("Authorization", "Bearer " + accessToken);
                                rest.AddHeader("Content-Type", "application/json");
                                rest.AddHeader("Dropbox-Api-Select-Admin", AdminValue);
                                jsonReqBody.EmitSb(sbRequestBody);

                                bflag = rest.FullRequestSb("POST", "https://api.dropboxapi.com/2/files/list_folder/continue",
                                    sbRequestBody, sbContentType);
                            }
                            if (!bflag)
                            {
                                if (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                                {
                                    rstrErrMsg = "Error: No internet connection found. Please check your connection and try again.";
                                    return false;
                                }
                                else
                                {
                                    rstrErrMsg = "Something went wrong.Please try again.If the issue persist, check your internet connection or restart the application.";
                                    CLogger.GetInstance().WriteErrorLog(string.Format("Error while getting files of Team folder" +
                                        "{0} {1}  {2}", Convert.ToString(rest.ConnectFailReason), rest.LastErrorText, DateTime.Now));
                                    return false;
                                }
                            }
                            // A non-200 reply stops the file listing; its body is logged for
                            // diagnosis.
                            if (rest.ResponseStatusCode != 200)
                            {
                                rstrErrMsg = "Something went wrong.Please try again.If the issue persist, check your internet connection or restart the application.";
                                CLogger.GetInstance().WriteErrorLog(string.Format("Error while getting files of Team folder" +
                                    "{0} {1}  {2}", rest.ResponseStatusCode, sbContentType.GetAsString(), DateTime.Now));
                                return false;
                            }
                            //  Request/response was successful.

                            JsonObject jsonResponse = new JsonObject();
                            jsonResponse.LoadSb(sbContentType);
                            int i = 0;
                            strCursor = jsonResponse.StringOf("cursor");
                            // Updates the cursor and has_more that decide whether the loop fetches
                            // another page.
                            bHasMore = jsonResponse.BoolOf("has_more");
                            int count_i = jsonResponse.SizeOfArray("entries");

                            while (i < count_i)
                            {
                                jsonResponse.I = i;

                                //getting id
                                string strTag = jsonResponse.StringOf("entries[i].\".tag\"");
                                string strName = jsonResponse.StringOf("entries[i].name");
                                string strParent_shared_folder_id = jsonResponse.StringOf("entries[i].parent_shared_folder_id");
                                string strFileId1 = jsonResponse.StringOf("entries[i].id");
                                string strPath = @strpath + "/" + strName;

                                string strClient_modified = jsonResponse.StringOf("entries[i].client_modified");
                                // Runs for every entry, folders included. Convert.ToInt64 turns a
                                // null string into 0, and a non-numeric value throws before the
                                // tag test.
                                long strSize = Convert.ToInt64(jsonResponse.StringOf("entries[i].size"));

                                // Only file entries become objects here; folders are listed by
                                // GetSubFolderObjectList.
                                if (strTag == "file")
                                {
                                    // Parses client_modified with the current culture. A missing
                                    // or unparsable value throws, and the listing fails in the
                                    // catch block.
                                    DateTime dtMainModificationTime = DateTime.Parse(strClient_modified);
                                    CDropBoxObject objCloudObjectt = new CDropBoxObject();
                                    objCloudObjectt.SetTypeString(strTag);
                                    objCloudObjectt.SetName(strName);
                                    CDropBoxObject objCloudParent = (CDropBoxObject)cloudObject;
                                    // For files, the path is the same local-style join of the
                                    // parent's WindowPath and the file name, not the Dropbox path.
                                    objCloudObjectt.SetPath(System.IO.Path.Combine(objCloudParent.GetWindowPath(), strName));
                                    // Team-folder files store parent_shared_folder_id as their Id,
                                    // as team subfolders do.
                                    objCloudObjectt.SetId(strParent_shared_folder_id);
                                    objCloudObjectt.SetSize(strSize);
                                    objCloudObjectt.SetWindowPath(System.IO.Path.Combine(objCloudParent.GetWindowPath(), strName));
                                    // The parsed client-modified time, not server_modified, is
                                    // recorded as the file's last modification.
                                    objCloudObjectt.SetLastModification(dtMainModificationTime);
                                    listCloudObjects.Add(objCloudObjectt);
                                }
                                i = i + 1;
                            }
                            // Clears the reply buffer so the next page's body is parsed on its
                            // own.
                            sbContentType.Clear();

                        }
                        while (bHasMore == true);
                    }
                    else
                    {
                        // Returned without any request when the admin can't be obtained for a team
                        // folder.
                        rstrErrMsg = "Something went wrong.Please try again.If the issue persist, check your internet connection or restart the application.\nError: Error while creating Admin to get files of Team folder.";
                        return false;
                    }
                }
                else
                {
                    // Member branch for files: it sends the stored path and acts as the member in
                    // UserID.
                    StringBuilder sbRequestBody = new StringBuilder();
                    StringBuilder sbContentType = new StringBuilder();
                    bool bHasMore = false;
                    string strCursor = "";
                    Rest rest = new Rest();
                    do
                    {
                        bool _bAutoReconnect = true;
                        int portNum = 443;
                        bool ssl = true;
                        if (!rest.Connect("api.dropboxapi.com/", portNum, ssl, _bAutoReconnect))
                        {
                            if (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                            {
                                rstrErrMsg = "Error: No internet connection found. Please check your connection and try again.";
                                return false;
                            }
                            else
                            {
                                rstrErrMsg = "Something went wrong.Please try again.If the issue persist, check your internet connection or restart the application.";
                                CLogger.GetInstance().WriteErrorLog(string.Format("Error while making connection with DropBox " +
                                    "{0} {1}  {2}", Convert.ToString(rest.ConnectFailReason), rest.LastErrorText, DateTime.Now));
                                return false;
                            }
                        }
                        //  Construct an application/json request body.
                        if (!bHasMore)
                        {
                            JsonObject jsonReqBody = new JsonObject();
                            // Sends the object's stored path; for a root member object, that is
                            // whatever GetPath returns when no path was set.
                            jsonReqBody.UpdateString("path", cloudObject.GetPath());
                            jsonReqBody.UpdateInt("limit", 2000);
                            jsonReqBody.UpdateBool("recursive", false);
                            jsonReqBody.UpdateBool("include_media_info", false);
                            jsonReqBody.UpdateBool("include_deleted", false);
                            jsonReqBody.UpdateBool("include_has_explicit_shared_members", false);
                            jsonReqBody.UpdateBool("include_mounted_folders", true);
                            rest.AddHeader("Authorization", "Bearer " + accessToken);
                            rest.AddHeader("Content-Type", "application/json");
                            // Requests run as this member, so files are read from that member's
                            // space.
                            rest.AddHeader("Dropbox-Api-Select-User", strMemberID);
                            jsonReqBody.EmitSb(sbRequestBody);
                            bflag = rest.FullRequestSb("POST", "https://api.dropboxapi.com/2/files/list_folder", sbRequestBody, sbContentType);
                        }
                        else
                        {
                            // Cleared before writing the cursor body because EmitSb appends to the
                            // builder.
                            sbRequestBody.Clear();
                            JsonObject jsonReqBody = new JsonObject();
                            jsonReqBody.UpdateString("cursor", strCursor);
                            rest.AddHeader("Authorization", "Bearer " + accessToken);
                            rest.AddHeader("Content-Type", "application/json");
                            rest.AddHeader("Dropbox-Api-Select-User", strMemberID);
                            jsonReqBody.EmitSb(sbRequestBody);
                            bflag = rest.FullRequestSb("POST", "https://api.dropboxapi.com/2/files/list_folder/continue", sbRequestBody, sbContentType);
                        }

                        // A false result is a transport failure; an error status is caught by the
                        // check after this block.
                        if (!bflag)
                        {
                            if (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                            {
                                rstrErrMsg = "Error: No internet connection found. Please check your connection and try again.";
                                return false;
                            }
                            else
                            {
                                rstrErrMsg = "Something went wrong.Please try again.If the issue persist, check your internet connection or restart the application.";
                                CLogger.GetInstance().WriteErrorLog(string.Format("Error while getting files of Member folder" +
                                    "{0} {1}  {2}", Convert.ToString(rest.ConnectFailReason), rest.LastErrorText, DateTime.Now));
                                return false;
                            }
                        }
                        // Any status other than 200 fails the file listing here, along with any
                        // pages not yet fetched.
                        if (rest.ResponseStatusCode != 200)
                        {
                            rstrErrMsg = "Something went wrong.Please try again.If the issue persist, check your internet connection or restart the application.";
                            CLogger.GetInstance().WriteErrorLog(string.Format("Error while getting files of Member folder" +
                                "{0} {1}  {2}", rest.ResponseStatusCode, sbContentType.GetAsString(), DateTime.Now));
                            return false;
                        }
                        //  Request/response was successful.

                        JsonObject jsonResponse = new JsonObject();
                        jsonResponse.LoadSb(sbContentType);
                        int i = 0;
                        strCursor = jsonResponse.StringOf("cursor");
                        // has_more from this page decides whether the loop sends a continue
                        // request with the new cursor.
                        bHasMore = jsonResponse.BoolOf("has_more");
                        int count_i = jsonResponse.SizeOfArray("entries");

                        while (i < count_i)
                        {
                            jsonResponse.I = i;

                            //getting id
                            string strTag = jsonResponse.StringOf("entries[i].\".tag\"");
                            string strName = jsonResponse.StringOf("entries[i].name");
                            string strPath = jsonResponse.StringOf("entries[i].path_lower");
                            string strFileId1 = jsonResponse.StringOf("entries[i].id");
                            string strClient_modified = jsonResponse.StringOf("entries[i].client_modified");
                            // As in the team branch, a missing size becomes 0, but a non-numeric
                            // one throws.
                            long strSize = Convert.ToInt64(jsonResponse.StringOf("entries[i].size"));

                            // Keeps only entries tagged "file"; subfolders are skipped here.
                            if (strTag == "file")
                            {
                                // Parses client_modified; a bad or missing value throws and ends
                                // the listing through the catch block.
                                DateTime dtMainModificationTime = DateTime.Parse(strClient_modified);
                                CDropBoxObject objCloudObjectt = new CDropBoxObject();
                                CDropBoxObject objCloudParent = (CDropBoxObject)cloudObject;
                                objCloudObjectt.SetTypeString(strTag);
                                objCloudObjectt.SetName(strName);
                                objCloudObjectt.SetPath(System.IO.Path.Combine(objCloudParent.GetWindowPath(), strName));
                                // Member files store their own entry id, unlike team-folder files,
                                // which store the parent shared folder id.
                                objCloudObjectt.SetId(strFileId1);
                                objCloudObjectt.SetSize(strSize);
                                objCloudObjectt.SetWindowPath(System.IO.Path.Combine(objCloudParent.GetWindowPath(), strName));
                                objCloudObjectt.SetLastModification(dtMainModificationTime);
                                // Member files keep the member ID in UserID, while team-folder
                                // files don't set one.
                                objCloudObjectt.SetUserID(strMemberID);
                                listCloudObjects.Add(objCloudObjectt);
                            }
                            i = i + 1;
                        }
                        // Empties the reply buffer before the loop requests the next page.
                        sbContentType.Clear();

                    }
                    while (bHasMore == true);
                }
            }
            catch (Exception ex)
            {
                // Same handling as the other methods: the joined inner-exception messages go to
                // the caller, and the log line also gets the outer stack trace.
                rstrErrMsg = "Something went wrong.Please try again.If the issue persist, check your internet connection or restart the application.\nError: ";
                string strException = ex.Message;
                Exception exOriginal = ex;
                while (ex.InnerException != null)
                {
                    strException = strException + ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                rstrErrMsg = rstrErrMsg + strException;
                strException = strException + "And StackTrace " + exOriginal.StackTrace;
                CLogger.GetInstance().WriteErrorLog(strException);
                return false;
            }
            // Reached only after the final page, so this returns the true result of the last
            // request.
            return bflag;
        }
    }
}
