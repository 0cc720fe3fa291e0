/*
 * Pairs a file name with the error text recorded for it.
 */
namespace ReadWriteXml
{
    public class CErrorDetail
    {
        public string FileName { get; set; }
        public string ErrorInfo { get; set; }
    }
}
