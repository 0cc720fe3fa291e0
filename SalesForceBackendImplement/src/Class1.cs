/*
 * Plain data classes whose property names mirror the keys of the payloads they are filled from.
 * They cover object describe results with fields and child relationships, attachment link records
 * that are also written as CSV rows, composite responses, report and folder query results, record
 * counts and errors. None hold logic. Every property is a simple get/set with no initializer, so
 * reference-type properties stay null when the source omits them.
 */
using System;
using System.Collections.Generic;
using SalesForceRestoreImplementation;

namespace SalesForceBackendImplement
{
    public class Class1
    {
    }
    public class CObjectField
    {
        /// <summary>
        /// Both lists stay null when the payload lacks them, so callers must check before iterating
        /// fields or child relationships.
        /// </summary>
        public List<CobjectChildRelation> childRelationships { get; set; }
        public List<CobjectFieldValue> fields { get; set; }
    }

    public class CobjectFieldValue
    {
        public String name { get; set; }
        /// <summary>
        /// The boolean flags in this class default to false when a key is absent, which reads the
        /// same as an explicit false.
        /// </summary>
        public bool createable { get; set; }
        public bool updateable { get; set; }

        public bool autoNumber { get; set; }
        public string type { get; set; }

        public bool calculated { get; set; }

        public bool defaultOnCreate { get; set; }
        public bool nillable { get; set; }


    }

    public class CobjectChildRelation
    {
        public String childSObject { get; set; }


    }

    public class CAttachments
    {

        public List<CAttachmentsAttribute> records { get; set; }

    }
    public class CAttachmentsAttribute
    {
        /// <summary>
        /// The Name attributes fix the CSV column headers. They match the property names today, so
        /// renaming a property leaves its column name unchanged.
        /// </summary>
        [CsvHelper.Configuration.Attributes.Name("ContentDocumentId")]
        public String ContentDocumentId { get; set; }
        [CsvHelper.Configuration.Attributes.Name("Id")]
        public String Id { get; set; }
        [CsvHelper.Configuration.Attributes.Name("SystemModstamp")]
        public String SystemModstamp { get; set; }
        [CsvHelper.Configuration.Attributes.Name("LinkedEntityId")]
        public String LinkedEntityId { get; set; }
        [CsvHelper.Configuration.Attributes.Name("Visibility")]
        public String Visibility { get; set; }
        [CsvHelper.Configuration.Attributes.Name("ShareType")]
        public String ShareType { get; set; }
        [CsvHelper.Configuration.Attributes.Name("IsDeleted")]
        public Boolean IsDeleted { get; set; }

    }
    public class CObjectImage
    {
        public String Refid { get; set; }
        public String Name { get; set; }
    }
    public class ObjectDescribe
    {

        public List<ObjectBody> compositeResponse { get; set; }

    }
    public class ObjectBody
    {
        public String referenceId { get; set; }

        /// <summary>
        /// The body is typed as object so it keeps whatever shape it was deserialized into. Callers
        /// must cast or convert it before reading its fields.
        /// </summary>
        public object body { get; set; }

        public string httpStatusCode { get; set; }
    }


    public class ObjectDetails
    {
        public String ObjectName { get; set; }

        public String ObjectDescribe { get; set; }
        public long RecordCount { get; set; }
    }


    public class Metadata
    {
        public string MetadataType { get; set; }

        public string TypeValue { get; set; }
    }
    public class MetadataObjects
    {
        public string xmlName { get; set; }
        public string infolder { get; set; }
        public string directoryName { get; set; }

    }

    public class ReportDashboardFolder
    {
        public List<ReportDashboardFolderAttributes> records { get; set; }
    }
    public class Report
    {
        public List<ReportAttributes> records { get; set; }
    }

    public class ObjectInfo
    {
        public String ObjectName { get; set; }

        public bool Createable { get; set; }

        public bool Updateable { get; set; }
    }

    public class RecordCount
    {
        public RecordCountProperties sObjects { get; set; }
    }

    public class RecordCountProperties
    {
        /// <summary>
        /// Int64 keeps totals above int's limit of 2,147,483,647 from overflowing.
        /// </summary>
        public Int64 totalSize { get; set; }
    }

    public class RecordError
    {

        public string message { get; set; }

        public string errorCode { get; set; }
    }

}
