/*
 * Property bag grouping project, job and session identifiers with a delete status and cloud
 * service name; no logic.
 */
namespace RensaTec
{
   public class CSessionInfoForReport
    {
        public string ProjectName { get; set; }
        public string ProjectId { get; set; }
        public string JobName{ get; set; }
        public string JobId { get; set; }
        public string DeleteStatus { get; set; }
        public string CloudService { get; set; }
        public string SessionId { get; set; }
    }
}
