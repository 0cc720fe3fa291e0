/*
 * Plain data shapes for moving restore data in and out of Salesforce, consisting of property bags
 * with no behaviour of their own. Request types (CobjectRecord, RecordList) are filled in and then
 * serialized. Result types (RecordResult, CompositeResponse, ExistingRecord, DurableIdInfo and the
 * report and folder lists) are filled from parsed responses by the property names written here.
 * CContentDocumentLink instead takes its values from CSV columns through CsvHelper. Changing a
 * property name changes the key or column it binds to.
 */
using System.Collections.Generic;

namespace SalesForceRestoreImplementation
{
    public class CDesrializeClasses
    {
    }
    /// <summary>
    /// A batch of sub-requests; each RecordRequestBody names the HTTP method, the target url and a
    /// referenceId that the matching RecordResultProperties entry carries back.
    /// </summary>
    public class CobjectRecord
    {
        public List<RecordRequestBody> compositeRequest { get; set; }
    }
    public class RecordRequestBody
    {
        public string method { get; set; }
        public string url { get; set; }
        public string referenceId { get; set; }
        /// <summary>
        /// Fields are kept as name-to-value pairs, so any object's fields can be sent without a
        /// dedicated class per object type.
        /// </summary>
        public Dictionary<string, object> body { get; set; }
    }
    public class RecordResult
    {
        /// <summary>
        /// Each entry reports its status code as a string and leaves body untyped, so readers must
        /// inspect or convert it themselves.
        /// </summary>
        public List<RecordResultProperties> compositeResponse { get; set; }
    }
    public class RecordResultProperties
    {
        public object body { get; set; }
        public string httpStatusCode { get; set; }
        public string referenceId { get; set; }
    }
    /// <summary>
    /// Pairs the id a record got on restore with the id it had before, plus any ContentDocumentId
    /// rows tied to it.
    /// </summary>
    public class createdId
    {
        public string NewId { get; set; }
        public string OldId { get; set; }
        public List<Dictionary<string, object>> ContentDocumentId { get; set; }
    }
    public class RecordId
    {
        public string id { get; set; }
    }
    public class RecordList
    {
        public bool allOrNone { get; set; }
        public List<Dictionary<string, object>> records { get; set; }
        /// <summary>
        /// Allocating records here lets callers add rows straight away without a null check;
        /// allOrNone stays false unless set.
        /// </summary>
        public RecordList()
        {
            records = new List<Dictionary<string, object>>();
        }
    }

    public class CompositeResponse
    {
        public string id { get; set; }
        public bool success { get; set; }
        /// <summary>
        /// Each error is kept as a key/value map rather than a fixed class, so any error fields
        /// present are preserved.
        /// </summary>
        public List<Dictionary<string, object>> errors { get; set; }
    }

    /// <summary>
    /// Each Name attribute binds a property to the CSV header of exactly that text, so the property
    /// can be renamed without changing the column it reads.
    /// </summary>
    public class CContentDocumentLink
    {
        [CsvHelper.Configuration.Attributes.Name("ContentDocumentId")]
        public string ContentDocumentId { get; set; }

        [CsvHelper.Configuration.Attributes.Name("Id")]
        public string Id { get; set; }

        [CsvHelper.Configuration.Attributes.Name("SystemModstamp")]
        public string SystemModstamp { get; set; }
        [CsvHelper.Configuration.Attributes.Name("LinkedEntityId")]
        public string LinkedEntityId { get; set; }

        [CsvHelper.Configuration.Attributes.Name("Visibility")]
        public string Visibility { get; set; }

        [CsvHelper.Configuration.Attributes.Name("ShareType")]

        public string ShareType { get; set; }

        [CsvHelper.Configuration.Attributes.Name("IsDeleted")]

        public bool IsDeleted { get; set; }
    }

    /// <summary>
    /// Object-level metadata: its name, whether it can be created or queried, its fields and the
    /// child object names that relate to it.
    /// </summary>
    public class CObjectField
    {
        public List<CobjectFieldValue> fields { get; set; }

        public List<childRelationships> childRelationships { get; set; }

        public bool createable { set; get; }

        public bool queryable { get; set; }

        public string name { get; set; }

    }

    /// <summary>
    /// Per-field traits such as createable, calculated, autoNumber, type and sizes, used to judge
    /// which fields can be written.
    /// </summary>
    public class CobjectFieldValue
    {
        public string name { set; get; }

        public bool createable { set; get; }

        public bool nillable { set; get; }

        public bool updateable { set; get; }

        public bool autoNumber { set; get; }

        public string type { set; get; }

        public bool calculated { set; get; }

        public bool defaultOnCreate { set; get; }

        public bool custom { set; get; }

        public int precision { set; get; }

        public int length { set; get; }

    }

    public class childRelationships
    {
        public string childSObject { get; set; }
    }
    public class CObjectImage
    {
        public string Refid { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// totalSize alongside the ids, so a count is available even if records is empty.
    /// </summary>
    public class ExistingRecord
    {
        public int totalSize { get; set; }
        public List<ExistingRecordId> records { get; set; }
    }

    public class ExistingRecordId
    {
        public string id { get; set; }
    }



    public class ReportDashboardFolder
    {
        public List<ReportDashboardFolderAttributes> records { get; set; }
    }

    public class ReportDashboardFolderAttributes
    {
        public string Id { get; set; }
        public string ParentId { get; set; }
        public string Name { get; set; }
        public string DeveloperName { get; set; }
        public string AccessType { get; set; }
        public bool IsReadonly { get; set; }

        public string Type { get; set; }
    }
    public class Report
    {
        public List<ReportAttributes> records { get; set; }
    }
    public class ReportAttributes
    {
        public string Id { get; set; }
        public string OwnerId { get; set; }
        public string FolderName { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string DeveloperName { get; set; }
        public string Format { get; set; }
    }
    /// <summary>
    /// Declared without an access modifier, so it is internal and visible only inside this
    /// assembly.
    /// </summary>
    class created
    {
        public string id { get; set; }
    }

    public class DurableIdInfo
    {
        public List<SobjectDurableID> records { get; set; }
    }

    /// <summary>
    /// Maps an object's API name to its durable id, one pair per record.
    /// </summary>
    public class SobjectDurableID
    {
        public string QualifiedApiName { get; set; }
        public string DurableId { get; set; }
    }

    public class CCustomField
    {
        public string Id { get; set; }
        public string FullName { get; set; }
        public Dictionary<string, object> Metadata { get; set; }
    }
    /// <summary>
    /// The nullable members default to null so that an unset value stays distinct from false or
    /// zero; precision is a string here, unlike the int in CobjectFieldValue.
    /// </summary>
    public class CCustomFieldMetadata
    {
        public string type { get; set; }
        public string visibleLines { get; set; }
        public string label { get; set; }
        public string description { get; set; }
        public string inlineHelpText { get; set; }
        public long? length { get; set; } = null;
        public bool? required { get; set; } = null;
        public bool? defaultValue { get; set; } = null;
        public string precision { get; set; } = null;
    }
    public class CCustomObjectFieldUrl
    {
        public List<CCustomFieldUrL> records { get; set; }
    }
    /// <summary>
    /// attributes is left as a raw map, so none of its entries are typed.
    /// </summary>
    public class CCustomFieldUrL
    {
        public string DeveloperName { get; set; }
        public string Id { get; set; }
        public Dictionary<string, object> attributes { get; set; }
    }
}
