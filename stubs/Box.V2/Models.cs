// Stand-in for the Box.V2 SDK's models (Box.V2.Models; not served): only the members the project reads.
using System;
using System.Collections.Generic;

namespace Box.V2.Models
{
    public class BoxEntity
    {
        public string Id { get; set; }
        public string Type { get; set; }
    }

    public class BoxItem : BoxEntity
    {
        public string Name { get; set; }
        public long? Size { get; set; }
        public DateTimeOffset? ModifiedAt { get; set; }
    }

    public class BoxFile : BoxItem { }

    public class BoxFolder : BoxItem { }

    public class BoxUser : BoxEntity
    {
        public string Name { get; set; }
    }

    public class BoxFileVersion : BoxEntity
    {
        public long? Size { get; set; }
        public DateTimeOffset? TrashedAt { get; set; }
    }

    /// <summary>
    /// Only Entries is kept; the SDK's collection also carries TotalCount, Offset and Limit.
    /// </summary>
    public class BoxCollection<T>
    {
        public List<T> Entries { get; set; } = new List<T>();
    }

    public class BoxCollectionMarkerBased<T>
    {
        public List<T> Entries { get; set; } = new List<T>();
        public string NextMarker { get; set; }
    }

    public enum BoxSortDirection { ASC, DESC }
}
