/*
 * Holds one entry of the sobjects list: the object's API name, its associated entities and the
 * capability flags read from the JSON response.
 */
namespace SalesForceBackendImplement
{
    public class CSalesforceObjectAtrributes
    {
        /// <summary>
        /// The property names match the JSON keys, so Json.NET fills them without attributes.
        /// </summary>
        public string associateEntityType { get; set; }
        public string associateParentEntity { get; set; }
        public bool createable { get; set; }
        public bool retrieveable { get; set; }
        public bool mruEnabled { get; set; }
        public bool layoutable { get; set; }
        public bool queryable { get; set; }
        public bool updateable { get; set; }
        public bool searchable { get; set; }
        public bool mergeable { get; set; }
        public string name { get; set; }
        public bool compactLayoutable { get; set; }
        public bool searchLayoutable { get; set; }
    }
}
