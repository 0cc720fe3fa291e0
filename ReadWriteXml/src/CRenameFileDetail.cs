/*
 * Carries an old and a new file name as a plain data holder.
 */
namespace ReadWriteXml
{
    public class CRenameFileDetail
    {
        public string OldFileName { get; set; }
        public string NewFileName { get; set; }
    }
}
