// Dropbox part of the local cloud stand-in server: stands in for Dropbox's sign-in page, its two token endpoints
// and the HTTP API calls the project sends (team admin, members, team folders, list_folder + continue,
// list_revisions, download with Range), under the path prefix /dropbox/ (the Chilkat stand-in's CHILKAT_HOST_MAP
// sends api.dropboxapi.com, content.dropboxapi.com, api.dropbox.com and www.dropbox.com there).
// Data, under <data>/dropbox/:
//   app.json                 {"client_id", "client_secret", "admin": member email, "page_size": optional page size}
//   members/<email>/...      each team member's files and folders
//   team_folders/<name>/...  each team folder ("ns:<team_folder_id>" paths)
//   <folder>/.revisions/<file name>/<rev>   earlier revisions of a file, newest by modification time
//   .auth/<code|refresh|access>-<token>     codes and tokens handed out
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CloudServer
{
    public static class Dropbox
    {
        private const string Revisions = ".revisions";

        public static bool Serve(HttpListenerContext context, string strDataFolder)
        {
            string strPath = context.Request.Url.AbsolutePath;
            if (!strPath.StartsWith("/dropbox/"))
            {
                return false;
            }
            strPath = strPath.Substring("/dropbox".Length);
            string strRoot = Path.Combine(strDataFolder, "dropbox");
            JObject app = JObject.Parse(File.ReadAllText(Path.Combine(strRoot, "app.json")));
            Directory.CreateDirectory(Path.Combine(strRoot, ".auth"));
            if (strPath == "/oauth2/authorize")
            {
                Authorize(context, strRoot, app);
            }
            else if (strPath == "/oauth2/token")
            {
                Token(context, strRoot, app);
            }
            else if (!File.Exists(Path.Combine(strRoot, ".auth", "access-" + (context.Request.Headers["Authorization"] ?? "").Replace("Bearer ", ""))))
            {
                Error(context, 401, "invalid_access_token/");
            }
            else
            {
                Api(context, strPath, strRoot, app);
            }
            return true;
        }

        // The sign-in page consents at once: it hands a code to the redirect address.
        private static void Authorize(HttpListenerContext context, string strRoot, JObject app)
        {
            var query = context.Request.QueryString;
            if (query["client_id"] != (string)app["client_id"] || query["response_type"] != "code" || query["redirect_uri"] == null)
            {
                Program.Reply(context, 400, "text/plain", "Invalid client_id or request");
                return;
            }
            string strCode = NewToken(strRoot, "code", query["redirect_uri"]);
            context.Response.Redirect(query["redirect_uri"] + "?code=" + strCode + "&state=" + Uri.EscapeDataString(query["state"] ?? ""));
            context.Response.Close();
        }

        private static void Token(HttpListenerContext context, string strRoot, JObject app)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (string strPair in Program.ReadBody(context.Request).Split('&'))
            {
                string[] pair = strPair.Split(new[] { '=' }, 2);
                form[Uri.UnescapeDataString(pair[0].Replace('+', ' '))] = pair.Length > 1 ? Uri.UnescapeDataString(pair[1].Replace('+', ' ')) : "";
            }
            string Form(string strName) => form.TryGetValue(strName, out string strValue) ? strValue : null;
            string strClientId = Form("client_id"), strSecret = Form("client_secret");
            string strBasic = context.Request.Headers["Authorization"];
            if (strBasic != null && strBasic.StartsWith("Basic "))
            {
                string[] pair = Encoding.UTF8.GetString(Convert.FromBase64String(strBasic.Substring(6))).Split(new[] { ':' }, 2);
                strClientId = pair[0];
                strSecret = pair.Length > 1 ? pair[1] : "";
            }
            if (strClientId != (string)app["client_id"] || strSecret != (string)app["client_secret"])
            {
                Program.Reply(context, 400, "application/json", "{\"error\": \"invalid_client: Invalid client_id or client_secret\"}");
                return;
            }
            string strRefresh;
            if (Form("grant_type") == "authorization_code" && TakeToken(strRoot, "code", Form("code"), true) == Form("redirect_uri"))
            {
                strRefresh = NewToken(strRoot, "refresh", strClientId);
            }
            else if (Form("grant_type") == "refresh_token" && TakeToken(strRoot, "refresh", Form("refresh_token"), false) != null)
            {
                strRefresh = null;
            }
            else
            {
                Program.Reply(context, 400, "application/json", "{\"error\": \"invalid_grant\"}");
                return;
            }
            // Access tokens here stay valid for as long as their file exists, so the expires_in of
            // 14400 seconds is never enforced, unlike Dropbox, which rejects a short-lived access
            // token once that time has passed.
            JObject reply = new JObject { ["access_token"] = NewToken(strRoot, "access", strClientId), ["token_type"] = "bearer", ["expires_in"] = 14400 };
            if (strRefresh != null)
            {
                reply["refresh_token"] = strRefresh;
            }
            Json(context, 200, reply);
        }

        private static void Api(HttpListenerContext context, string strPath, string strRoot, JObject app)
        {
            string strBody = Program.ReadBody(context.Request);
            JObject args = JObject.Parse(strPath == "/2/files/download" ? context.Request.Headers["Dropbox-API-Arg"] ?? "{}" : strBody.Length == 0 ? "{}" : strBody);
            string strAdmin = (string)app["admin"];
            switch (strPath)
            {
                case "/2/team/token/get_authenticated_admin":
                    Json(context, 200, new JObject { ["admin_profile"] = Profile(strAdmin) });
                    return;
                case "/2/team/members/list":
                    // Every member comes back in one reply with has_more false, and any limit
                    // argument is ignored, unlike Dropbox, which pages this list.
                    Json(context, 200, new JObject { ["members"] = new JArray(Names(Path.Combine(strRoot, "members")).Select(e => new JObject { ["profile"] = Profile(e) })), ["cursor"] = "", ["has_more"] = false });
                    return;
                case "/2/team/team_folder/list":
                    // Every team folder is reported as active and all of them come in one page,
                    // whereas Dropbox pages the list and can also report archived folders.
                    Json(context, 200, new JObject
                    {
                        ["team_folders"] = new JArray(Names(Path.Combine(strRoot, "team_folders")).Select(n => new JObject { ["team_folder_id"] = TeamFolderId(n), ["name"] = n, ["status"] = new JObject { [".tag"] = "active" } })),
                        ["cursor"] = "",
                        ["has_more"] = false
                    });
                    return;
                case "/2/files/list_folder":
                    // Only the folder's direct children are listed because the recursive argument
                    // is never read, unlike Dropbox, which lists the whole subtree when recursive
                    // is true.
                    string strNamespace = Namespace(context, strRoot, strAdmin, (string)args["path"] ?? "", out string strRelative);
                    string strFolder = Resolve(strNamespace, strRelative);
                    if (strFolder == null || !Directory.Exists(strFolder))
                    {
                        Error(context, 409, "path/not_found/");
                        return;
                    }
                    ListPage(context, strRoot, strNamespace, strFolder, 0, (int?)args["limit"] ?? (int?)app["page_size"] ?? 2000);
                    return;
                // The cursor here is only an offset into the folder's current listing, so
                // continuing after has_more is false gives an empty page, whereas a Dropbox cursor
                // then returns the changes made since it was issued.
                case "/2/files/list_folder/continue":
                    JObject cursor = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String((string)args["cursor"])));
                    ListPage(context, strRoot, Path.Combine(strRoot, (string)cursor["ns"]), Path.Combine(strRoot, (string)cursor["folder"]), (int)cursor["offset"], (int)cursor["limit"]);
                    return;
                case "/2/files/list_revisions":
                    string strRevNamespace = Namespace(context, strRoot, strAdmin, (string)args["path"], out string strRevRelative);
                    string strFile = Resolve(strRevNamespace, strRevRelative);
                    if (strFile == null || !File.Exists(strFile))
                    {
                        Error(context, 409, "path/not_found/");
                        return;
                    }
                    // The mode argument is not read, so revisions are looked up by path only, and
                    // is_deleted is always false; Dropbox also accepts mode id.
                    List<JObject> revisions = Versions(strFile).Select(v => Metadata(strRevNamespace, strFile, v)).Take((int?)args["limit"] ?? 10).ToList();
                    Json(context, 200, new JObject { ["is_deleted"] = false, ["entries"] = new JArray(revisions) });
                    return;
                case "/2/files/download":
                    Download(context, strRoot, strAdmin, args);
                    return;
            }
            Error(context, 400, "unknown endpoint " + strPath);
        }

        private static void ListPage(HttpListenerContext context, string strRoot, string strNamespace, string strFolder, int nOffset, int nLimit)
        {
            List<string> entries = Directory.GetFileSystemEntries(strFolder).Where(e => Path.GetFileName(e) != Revisions).OrderBy(e => e, StringComparer.Ordinal).ToList();
            bool bHasMore = nOffset + nLimit < entries.Count;
            JObject cursor = new JObject { ["ns"] = Rel(strRoot, strNamespace), ["folder"] = Rel(strRoot, strFolder), ["offset"] = nOffset + nLimit, ["limit"] = nLimit };
            Json(context, 200, new JObject
            {
                ["entries"] = new JArray(entries.Skip(nOffset).Take(nLimit).Select(e => Metadata(strNamespace, e, Directory.Exists(e) ? null : e))),
                ["cursor"] = Convert.ToBase64String(Encoding.UTF8.GetBytes(cursor.ToString(Formatting.None))),
                ["has_more"] = bHasMore
            });
        }

        private static void Download(HttpListenerContext context, string strRoot, string strAdmin, JObject args)
        {
            string strArgPath = (string)args["path"];
            string strRev = strArgPath.StartsWith("rev:") ? strArgPath.Substring(4) : (string)args["rev"];
            string strNamespace = null, strFile = null, strVersion = null;
            if (strArgPath.StartsWith("rev:"))
            {
                foreach (string strTop in new[] { "members", "team_folders" })
                {
                    foreach (string strNs in Directory.GetDirectories(Path.Combine(strRoot, strTop)))
                    {
                        foreach (string strCurrent in Directory.GetFiles(strNs, "*", SearchOption.AllDirectories).Where(f => !f.Contains(Path.DirectorySeparatorChar + Revisions + Path.DirectorySeparatorChar)))
                        {
                            string strFound = Versions(strCurrent).FirstOrDefault(v => Rev(strCurrent, v) == strRev);
                            if (strFound != null)
                            {
                                strNamespace = strNs;
                                strFile = strCurrent;
                                strVersion = strFound;
                            }
                        }
                    }
                }
            }
            else
            {
                strNamespace = Namespace(context, strRoot, strAdmin, strArgPath, out string strRelative);
                strFile = Resolve(strNamespace, strRelative);
                strVersion = strFile != null && File.Exists(strFile) ? Versions(strFile).FirstOrDefault(v => strRev == null || Rev(strFile, v) == strRev) : null;
            }
            if (strVersion == null)
            {
                Error(context, 409, "path/not_found/");
                return;
            }
            byte[] content = File.ReadAllBytes(strVersion);
            long lStart = 0, lEnd = content.Length - 1;
            string strRange = context.Request.Headers["Range"];
            if (strRange != null)
            {
                string[] range = strRange.Substring(strRange.IndexOf('=') + 1).Split('-');
                lStart = long.Parse(range[0]);
                lEnd = range[1].Length == 0 ? lEnd : Math.Min(long.Parse(range[1]), lEnd);
                context.Response.Headers["Content-Range"] = "bytes " + lStart + "-" + lEnd + "/" + content.Length;
            }
            context.Response.Headers["Dropbox-API-Result"] = Metadata(strNamespace, strFile, strVersion).ToString(Formatting.None);
            Program.Reply(context, strRange == null ? 200 : 206, "application/octet-stream", content.Skip((int)lStart).Take((int)(lEnd - lStart + 1)).ToArray());
        }

        // The namespace folder a path is read in, and the path inside it: "ns:<team folder id>[/sub]" is a team
        // folder; any other path is in the home of the member Dropbox-Api-Select-User (else -Admin) names.
        private static string Namespace(HttpListenerContext context, string strRoot, string strAdmin, string strPath, out string strRelative)
        {
            strRelative = strPath;
            if (strPath.StartsWith("ns:"))
            {
                int nSlash = strPath.IndexOf('/');
                string strId = nSlash < 0 ? strPath.Substring(3) : strPath.Substring(3, nSlash - 3);
                strRelative = nSlash < 0 ? "" : strPath.Substring(nSlash);
                string strName = Names(Path.Combine(strRoot, "team_folders")).FirstOrDefault(n => TeamFolderId(n) == strId);
                return strName == null ? null : Path.Combine(strRoot, "team_folders", strName);
            }
            string strMemberId = context.Request.Headers["Dropbox-Api-Select-User"];
            if (string.IsNullOrEmpty(strMemberId) && !string.IsNullOrEmpty(context.Request.Headers["Dropbox-Api-Select-Admin"]))
            {
                strMemberId = MemberId(strAdmin);
            }
            string strEmail = Names(Path.Combine(strRoot, "members")).FirstOrDefault(e => MemberId(e) == strMemberId);
            return strEmail == null ? null : Path.Combine(strRoot, "members", strEmail);
        }

        // Dropbox paths are not case-sensitive: each segment is matched ignoring case.
        private static string Resolve(string strNamespace, string strRelative)
        {
            string strCurrent = strNamespace;
            foreach (string strSegment in strRelative.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (strCurrent == null || !Directory.Exists(strCurrent) || strSegment == Revisions)
                {
                    return null;
                }
                strCurrent = Directory.GetFileSystemEntries(strCurrent).FirstOrDefault(e => string.Equals(Path.GetFileName(e), strSegment, StringComparison.OrdinalIgnoreCase));
            }
            return strCurrent;
        }

        // The file's versions, newest first: the file itself, then those kept in .revisions/<name>/.
        private static IEnumerable<string> Versions(string strFile)
        {
            string strKept = Path.Combine(Path.GetDirectoryName(strFile), Revisions, Path.GetFileName(strFile));
            IEnumerable<string> older = Directory.Exists(strKept) ? Directory.GetFiles(strKept).OrderByDescending(File.GetLastWriteTimeUtc) : Enumerable.Empty<string>();
            return new[] { strFile }.Concat(older);
        }

        private static string Rev(string strFile, string strVersion)
        {
            return strVersion != strFile ? Path.GetFileName(strVersion) : Hex(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(strFile + "|" + File.GetLastWriteTimeUtc(strFile).Ticks + "|" + new FileInfo(strFile).Length))).Substring(0, 12);
        }

        // Metadata of a folder (strVersion null) or of one version of a file, paths relative to the namespace.
        private static JObject Metadata(string strNamespace, string strEntry, string strVersion)
        {
            string strDisplay = "/" + Rel(strNamespace, strEntry).Replace(Path.DirectorySeparatorChar, '/');
            JObject entry = new JObject
            {
                [".tag"] = strVersion == null ? "folder" : "file",
                ["name"] = Path.GetFileName(strEntry),
                ["path_lower"] = strDisplay.ToLowerInvariant(),
                ["path_display"] = strDisplay,
                ["id"] = "id:" + Hex(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(strEntry.ToLowerInvariant()))).Substring(0, 22)
            };
            if (Path.GetFileName(Path.GetDirectoryName(strNamespace)) == "team_folders")
            {
                entry["parent_shared_folder_id"] = TeamFolderId(Path.GetFileName(strNamespace));
            }
            if (strVersion != null)
            {
                // client_modified is set to the file's write time, the same as server_modified,
                // whereas Dropbox keeps the time the uploading client gave.
                string strModified = File.GetLastWriteTimeUtc(strVersion).ToString("yyyy-MM-ddTHH:mm:ssZ");
                entry["client_modified"] = strModified;
                entry["server_modified"] = strModified;
                entry["rev"] = Rev(strEntry, strVersion);
                entry["size"] = new FileInfo(strVersion).Length;
                entry["content_hash"] = ContentHash(strVersion);
            }
            return entry;
        }

        // Dropbox's content hash: SHA-256 over the SHA-256 of each 4 MB block.
        private static string ContentHash(string strFile)
        {
            using (SHA256 sha = SHA256.Create())
            using (FileStream stream = File.OpenRead(strFile))
            {
                List<byte> blockHashes = new List<byte>();
                byte[] block = new byte[4 * 1024 * 1024];
                int nRead;
                while ((nRead = stream.Read(block, 0, block.Length)) > 0)
                {
                    blockHashes.AddRange(SHA256.Create().ComputeHash(block, 0, nRead));
                }
                return Hex(sha.ComputeHash(blockHashes.ToArray()));
            }
        }

        private static JObject Profile(string strEmail)
        {
            return new JObject { ["team_member_id"] = MemberId(strEmail), ["email"] = strEmail, ["status"] = new JObject { [".tag"] = "active" } };
        }

        private static string MemberId(string strEmail)
        {
            return "dbmid:" + Hex(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(strEmail.ToLowerInvariant()))).Substring(0, 20);
        }

        private static string TeamFolderId(string strName)
        {
            return (BitConverter.ToUInt64(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(strName)), 0) % 10000000000UL).ToString();
        }

        private static IEnumerable<string> Names(string strFolder)
        {
            return Directory.Exists(strFolder) ? Directory.GetDirectories(strFolder).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal) : Enumerable.Empty<string>();
        }

        private static string NewToken(string strRoot, string strKind, string strValue)
        {
            string strToken = Guid.NewGuid().ToString("N");
            File.WriteAllText(Path.Combine(strRoot, ".auth", strKind + "-" + strToken), strValue);
            return strToken;
        }

        // The value kept with a token, or null when there is none; a code is used once.
        private static string TakeToken(string strRoot, string strKind, string strToken, bool bOnce)
        {
            string strFile = Path.Combine(strRoot, ".auth", strKind + "-" + strToken);
            if (string.IsNullOrEmpty(strToken) || strToken.IndexOfAny(new[] { '/', '\\', '.' }) >= 0 || !File.Exists(strFile))
            {
                return null;
            }
            string strValue = File.ReadAllText(strFile);
            if (bOnce)
            {
                File.Delete(strFile);
            }
            return strValue;
        }

        private static string Rel(string strBase, string strPath)
        {
            return strPath.Length > strBase.Length ? strPath.Substring(strBase.Length + 1) : "";
        }

        private static string Hex(byte[] bytes)
        {
            return BitConverter.ToString(bytes).Replace("-", "").ToLowerInvariant();
        }

        private static void Error(HttpListenerContext context, int nStatus, string strSummary)
        {
            // The error object carries only the first tag of the summary, while Dropbox nests the
            // inner tags too, as in a path error whose inner .tag is not_found.
            Json(context, nStatus, new JObject { ["error_summary"] = strSummary, ["error"] = new JObject { [".tag"] = strSummary.Split('/')[0] } });
        }

        private static void Json(HttpListenerContext context, int nStatus, JObject body)
        {
            Program.Reply(context, nStatus, "application/json", body.ToString(Formatting.None));
        }
    }
}
