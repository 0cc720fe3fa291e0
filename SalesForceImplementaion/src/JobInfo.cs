/*
 * Data holder pairing a job's source server name and operation with Salesforce destination and
 * credentials.
 */
namespace SalesForceImplementaion
{
    public class JobInfo
    {
        public string SourceServerName { get; set; }
        public string Operation { get; set; }

        public CSalesForceDestinationPath DestinationPath { get; set; }
        public CSalesForceCredtionals SourceCredtionals { get; set; }
    }
}
