// Stand-in for the Box.V2 SDK (BoxClient, its files/folders/users managers, BoxRequest, BoxException) and for
// Box's service (not served): only the members the project calls. No network: the Box account is a local folder
// named by the environment variable BOX_STANDIN_ROOT:
//   <root>/app.json                       the app's settings, the credentials accepted:
//                                         {"clientID","clientSecret","enterpriseID","publicKeyID","blocked":false}
//   <root>/users/<userId>/name.txt        an enterprise user and its name
//   <root>/users/<userId>/root/           the user's folder "0"; its subfolders and files are the user's items
//   <dir>/.versions/<file name>/<n>       previous versions of <dir>/<file name>, n = 1 the oldest
// Ids are stable: the decimal of the first 7 bytes of MD5("<userId>/<path under root>") (a version adds ";<n>").
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Box.V2.Auth;
using Box.V2.Exceptions;
using Box.V2.Models;

namespace Box.V2
{
    public interface IBoxClient { }

    public class BoxClient : IBoxClient
    {
        public BoxFilesManager FilesManager { get; }
        public BoxFoldersManager FoldersManager { get; }
        public BoxUsersManager UsersManager { get; }
        public IAuthRepository Auth { get; } = new AuthRepository();

        internal BoxClient(string strToken, string strUserId)
        {
            var store = new BoxStore(strToken, strUserId);
            FilesManager = new BoxFilesManager(store);
            FoldersManager = new BoxFoldersManager(store);
            UsersManager = new BoxUsersManager(store);
        }
    }

    public class BoxRequest
    {
        /// <summary>
        /// The host is dropped and the body is empty; the SDK's BoxRequest keeps the host as the
        /// request's Host.
        /// </summary>
        public BoxRequest(Uri host) { }
    }

    // One signed-in client's view of the account folder.
    internal class BoxStore
    {
        internal static readonly HashSet<string> s_tokens = new HashSet<string>();
        static readonly ConcurrentDictionary<string, string> s_paths = new ConcurrentDictionary<string, string>();
        readonly string m_strToken;
        readonly string m_strUserId;

        internal BoxStore(string strToken, string strUserId) { m_strToken = strToken; m_strUserId = strUserId; }

        internal static string Root()
        {
            string strRoot = Environment.GetEnvironmentVariable("BOX_STANDIN_ROOT");
            if (string.IsNullOrEmpty(strRoot) || !Directory.Exists(strRoot))
                throw new BoxException("ServiceUnavailable", "unavailable", "BOX_STANDIN_ROOT names no folder");
            return strRoot;
        }

        internal static Task<T> Run<T>(Func<T> func)
        {
            try { return Task.FromResult(func()); }
            catch (Exception ex) { return Task.FromException<T>(ex); }
        }

        internal static string Id(string strKey)
        {
            using (var md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(strKey));
                long lId = 0;
                for (int i = 0; i < 7; i++) lId = (lId << 8) | hash[i];
                return lId.ToString();
            }
        }

        void CheckToken()
        {
            lock (s_tokens)
                if (!s_tokens.Contains(m_strToken)) throw new BoxException("Unauthorized", "unauthorized", "Unauthorized");
        }

        internal string UsersFolder() { CheckToken(); return Path.Combine(Root(), "users"); }

        string UserRoot()
        {
            string strRoot = Path.Combine(UsersFolder(), m_strUserId ?? "", "root");
            if (m_strUserId == null || !Directory.Exists(strRoot)) throw NotFound();
            return strRoot;
        }

        static BoxException NotFound() { return new BoxException("NotFound", "not_found", "Not Found"); }

        internal string ItemId(string strPath)
        {
            string strRel = strPath.Substring(UserRoot().Length).Replace(Path.DirectorySeparatorChar, '/');
            string strId = strRel == "" ? "0" : Id(m_strUserId + strRel);
            s_paths[m_strUserId + ":" + strId] = strPath;
            return strId;
        }

        internal string PathOf(string strId)
        {
            string strRoot = UserRoot();
            if (strId == "0") return strRoot;
            string strPath;
            if (s_paths.TryGetValue(m_strUserId + ":" + strId, out strPath) && (File.Exists(strPath) || Directory.Exists(strPath)))
                return strPath;
            foreach (string strEntry in Directory.EnumerateFileSystemEntries(strRoot, "*", SearchOption.AllDirectories))
                if (!strEntry.Contains(Path.DirectorySeparatorChar + ".versions") && ItemId(strEntry) == strId)
                    return strEntry;
            throw NotFound();
        }

        internal BoxItem Item(string strPath)
        {
            // A folder gets no Size, so its Size reads as null, whereas Box reports a folder's
            // size as the total of its contents.
            BoxItem item = Directory.Exists(strPath) ? (BoxItem)new BoxFolder { Type = "folder" }
                                                      : new BoxFile { Type = "file", Size = new FileInfo(strPath).Length };
            item.Id = ItemId(strPath);
            item.Name = item.Id == "0" ? "All Files" : Path.GetFileName(strPath);
            item.ModifiedAt = new DateTimeOffset(Directory.Exists(strPath) ? Directory.GetLastWriteTimeUtc(strPath) : File.GetLastWriteTimeUtc(strPath));
            return item;
        }

        internal List<BoxItem> Children(string strFolderId)
        {
            string strPath = PathOf(strFolderId);
            if (!Directory.Exists(strPath)) throw NotFound();
            return Directory.GetDirectories(strPath).Where(d => Path.GetFileName(d) != ".versions").OrderBy(d => d, StringComparer.Ordinal)
                .Concat(Directory.GetFiles(strPath).OrderBy(f => f, StringComparer.Ordinal)).Select(Item).ToList();
        }

        // Previous versions of a file, newest first, each with its file.
        internal List<KeyValuePair<BoxFileVersion, string>> Versions(string strFileId)
        {
            string strPath = PathOf(strFileId);
            if (!File.Exists(strPath)) throw NotFound();
            string strDir = Path.Combine(Path.GetDirectoryName(strPath), ".versions", Path.GetFileName(strPath));
            if (!Directory.Exists(strDir)) return new List<KeyValuePair<BoxFileVersion, string>>();
            return Directory.GetFiles(strDir).Where(f => int.TryParse(Path.GetFileName(f), out _)).OrderByDescending(f => int.Parse(Path.GetFileName(f)))
                .Select(f => new KeyValuePair<BoxFileVersion, string>(new BoxFileVersion { Id = Id(m_strUserId + ":" + strFileId + ";" + Path.GetFileName(f)), Type = "file_version", Size = new FileInfo(f).Length }, f))
                .ToList();
        }
    }

    public class BoxUsersManager
    {
        readonly BoxStore m_store;
        internal BoxUsersManager(BoxStore store) { m_store = store; }

        public Task<BoxCollection<BoxUser>> GetEnterpriseUsersAsync(string filterTerm = null, uint offset = 0, uint limit = 100, IEnumerable<string> fields = null, string userType = null, string externalAppUserId = null, bool autoPaginate = false)
        {
            return BoxStore.Run(() =>
            {
                // filterTerm, userType, externalAppUserId and fields are ignored, so every user
                // folder is listed; the SDK sends these to Box to narrow or shape the list.
                var users = Directory.GetDirectories(m_store.UsersFolder()).OrderBy(d => d, StringComparer.Ordinal)
                    .Select(d => new BoxUser { Id = Path.GetFileName(d), Type = "user", Name = File.ReadAllText(Path.Combine(d, "name.txt")).Trim() });
                return new BoxCollection<BoxUser> { Entries = (autoPaginate ? users : users.Skip((int)offset).Take((int)limit)).ToList() };
            });
        }
    }

    public class BoxFoldersManager
    {
        readonly BoxStore m_store;
        internal BoxFoldersManager(BoxStore store) { m_store = store; }

        /// <summary>
        /// sort and direction are ignored, and entries always come as subfolders, then files, each
        /// in ordinal path order; the SDK passes sort and direction to Box to order the listing.
        /// </summary>
        public Task<BoxCollection<BoxItem>> GetFolderItemsAsync(string id, int limit, int offset = 0, IEnumerable<string> fields = null, bool autoPaginate = false, string sort = null, BoxSortDirection? direction = null, string sharedLink = null, string sharedLinkPassword = null)
        {
            return BoxStore.Run(() =>
            {
                var items = m_store.Children(id);
                return new BoxCollection<BoxItem> { Entries = autoPaginate ? items : items.Skip(offset).Take(limit).ToList() };
            });
        }

        // The marker is the offset of the next page.
        public Task<BoxCollectionMarkerBased<BoxItem>> GetFolderItemsMarkerBasedAsync(string id, int limit, string marker = null, IEnumerable<string> fields = null, bool autoPaginate = false, string sort = null, BoxSortDirection? direction = null, string sharedLink = null, string sharedLinkPassword = null)
        {
            return BoxStore.Run(() =>
            {
                var items = m_store.Children(id);
                int nStart = marker == null ? 0 : int.Parse(marker);
                int nCount = autoPaginate ? items.Count : limit;
                return new BoxCollectionMarkerBased<BoxItem> { Entries = items.Skip(nStart).Take(nCount).ToList(), NextMarker = nStart + nCount < items.Count ? (nStart + nCount).ToString() : null };
            });
        }

        public Task<BoxFolder> GetInformationAsync(string id, IEnumerable<string> fields = null, string sharedLink = null, string sharedLinkPassword = null)
        {
            return BoxStore.Run(() => m_store.Item(m_store.PathOf(id)) as BoxFolder ?? throw new BoxException("NotFound", "not_found", "Not Found"));
        }
    }

    public class BoxFilesManager
    {
        readonly BoxStore m_store;
        internal BoxFilesManager(BoxStore store) { m_store = store; }

        public Task<BoxFile> GetInformationAsync(string id, IEnumerable<string> fields = null, string sharedLink = null, string sharedLinkPassword = null)
        {
            return BoxStore.Run(() => m_store.Item(m_store.PathOf(id)) as BoxFile ?? throw new BoxException("NotFound", "not_found", "Not Found"));
        }

        public Task<BoxCollection<BoxFileVersion>> ViewVersionsAsync(string id, IEnumerable<string> fields = null, int? offset = null, int? limit = null, bool autoPaginate = false)
        {
            return BoxStore.Run(() =>
            {
                var versions = m_store.Versions(id).Select(v => v.Key);
                if (!autoPaginate) versions = versions.Skip(offset ?? 0).Take(limit ?? 1000);
                return new BoxCollection<BoxFileVersion> { Entries = versions.ToList() };
            });
        }

        // A null version is the current one; the range end is inclusive.
        public Task<Stream> DownloadAsync(string id, string versionId = null, TimeSpan? timeout = null, long? startOffsetInBytes = null, long? endOffsetInBytes = null, string sharedLink = null, string sharedLinkPassword = null)
        {
            // timeout is ignored, and the whole range is read into memory before the task
            // completes, whereas the SDK hands back the response stream as it downloads.
            return BoxStore.Run<Stream>(() =>
            {
                string strPath = versionId == null ? m_store.PathOf(id) : m_store.Versions(id).Where(v => v.Key.Id == versionId).Select(v => v.Value).FirstOrDefault();
                if (strPath == null || !File.Exists(strPath)) throw new BoxException("NotFound", "not_found", "Not Found");
                using (var file = new FileStream(strPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    long lStart = startOffsetInBytes ?? 0;
                    long lEnd = Math.Min(endOffsetInBytes ?? file.Length - 1, file.Length - 1);
                    if (lStart > lEnd && file.Length > 0) throw new BoxException("RequestedRangeNotSatisfiable", "requested_range_not_satisfiable", "Range Not Satisfiable");
                    var bytes = new byte[Math.Max(0, lEnd - lStart + 1)];
                    file.Position = lStart;
                    int nRead = 0;
                    while (nRead < bytes.Length) nRead += file.Read(bytes, nRead, bytes.Length - nRead);
                    return new MemoryStream(bytes);
                }
            });
        }
    }
}

namespace Box.V2.Exceptions
{
    /// <summary>
    /// Status and code reach only the message here; the SDK's BoxException also exposes them as
    /// properties, such as StatusCode.
    /// </summary>
    public class BoxException : Exception
    {
        public BoxException(string strStatus, string strCode, string strMessage)
            : base(string.Format("The API returned an error [{0}] {1} - {2}", strStatus, strCode, strMessage)) { }
    }
}
