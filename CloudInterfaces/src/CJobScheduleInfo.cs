/*
 * String-only record of a scheduled job: delete status, creation date, summary.
 */
namespace CloudInterfaces
{
    public class CJobScheduleInfo
    {
        public string DeleteStatus { get; set; }
        public string CreationDate { get; set; }
        public string JobSummary { get; set; }
    }
}
