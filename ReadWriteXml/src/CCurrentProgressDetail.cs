/*
 * Groups the folders and files currently being worked on into two lists of string-only records,
 * giving path, name, and either file counts or read and write sizes.
 */
using System.Collections.Generic;

namespace ReadWriteXml
{
    public class CCurrentProgressDetail
    {
        /// <summary>
        /// Both lists are null until a caller assigns them, since nothing here creates them.
        /// </summary>
        public List<CurrentProcessedFolderDetail> lCurrentProcessedFolderDetails { get; set; }
        public List<CurrentProcessedFileDetail> lCurrentProcessedFileDetails { get; set; }
    }

    public class CurrentProcessedFileDetail
    {
        public string FilePath { get; set; }
        public string FileName { get; set; }
        public string FileSize { get; set; }
        public string ProcessedSizeRead { get; set; }
        public string ProcessedSizeWrite { get; set; }
    }

    public class CurrentProcessedFolderDetail
    {
        public string FolderPath { get; set; }
        public string FolderName { get; set; }
        public string TotalFileCount { get; set; }
        public string ProcessedFileCount { get; set; }
    }


}
