/*
 * Writes CSV files through CsvHelper with the invariant culture. WriteCsv replaces a file with a
 * header taken from dictionary keys, then writes one row per dictionary. Attachment files are
 * built in order on one path: WriteContentDocumentHeader appends the header from
 * CAttachmentsAttribute's Name attributes, then writeContentDocument appends one row per record.
 * The writing methods rethrow any exception to their caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RestSharp;
using CSV = System.IO;
using CsvHelper;
using Newtonsoft.Json;
using System.Dynamic;
using CsvHelper.Configuration;
using CsvHelper.Configuration.Attributes;

namespace SalesForceBackendImplement
{
    public class CReadWriteCsv
    {
        public void WriteCsv(List<Dictionary<string, object>> Records, string Path)
        {
            try
            {
                CsvConfiguration csvConfiguration = new CsvConfiguration(System.Globalization.CultureInfo.InvariantCulture)
                {
                    Delimiter = ","
                };

                // This StreamWriter overload creates or truncates the file, so each call replaces
                // earlier output. Passing false as leaveOpen lets the CsvWriter dispose the writer
                // along with itself.
                using (var writer = new System.IO.StreamWriter(Path))

                using (var csv = new CsvWriter(writer, csvConfiguration, false))
                {
                    // The header comes from the first dictionary's keys only, so every record must
                    // hold the same keys in the same order or columns shift. An empty list throws
                    // here, and the catch below rethrows it.
                    foreach (var key in Records[0].Keys)
                    {
                        csv.WriteField(key);
                    }
                    csv.NextRecord();

                    foreach (var dict in Records)
                    {
                        foreach (var keyValuePair in dict)
                        {
                            // Fields follow each dictionary's own key order, and a null value
                            // becomes an empty field. For example, a record {Id: "a1", Amount:
                            // null} writes the row "a1," with a trailing empty field.
                            csv.WriteField(keyValuePair.Value?.ToString());

                        }
                        csv.NextRecord();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a missing directory or a locked file, is passed on to
                // the caller.
                ex.Message.ToString();
                throw;
            }

        }


        public List<Dictionary<string, object>> ReadCsv()
        {
                var Doc = new List<Dictionary<string, object>>();
            return Doc;
        }

        public void WriteContentDocumentHeader(string path)
        {
            try
            {
                // The true argument opens the file in append mode. The header lands after any
                // existing content, and calling this twice writes two header rows.
                using (var writer = new System.IO.StreamWriter(path, true, Encoding.UTF8))

                {
                    var config = new CsvConfiguration(System.Globalization.CultureInfo.InvariantCulture);

                    using (var csv = new CsvWriter(writer, config,false))
                    {
                        // Column names come from the Name attributes on CAttachmentsAttribute, the
                        // same map WriteRecord uses later, so the header and the rows line up.
                        csv.WriteHeader<CAttachmentsAttribute>();
                        csv.NextRecord();



                    }
                }


            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                throw;
            }

        }
        public void writeContentDocument(string Path,List<CAttachmentsAttribute> records)
        {
            try
            {

                // The file is opened and closed once per record, so rows written before a failing
                // record stay in the file.
                foreach (CAttachmentsAttribute record in records)
                {

                    // Append mode creates the file if it is missing and writes no header, so the
                    // header method must run first.
                    using (var stream = new System.IO.FileStream(Path, System.IO.FileMode.Append))
                    using (var writer = new System.IO.StreamWriter(stream, Encoding.UTF8))
                    using (var csv = new CsvWriter(writer, System.Globalization.CultureInfo.InvariantCulture,false))
                    {
                        csv.WriteRecord(record);
                        csv.NextRecord();
                        csv.Dispose();
                        writer.Close();
                        stream.Close();
                      
                    }


                }
            }
            catch(Exception ex)
            {
                ex.Message.ToString();
                throw;
            }
        }
        }
}
