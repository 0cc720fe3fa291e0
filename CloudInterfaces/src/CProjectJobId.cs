/*
 * Holds a project id, job id and job name, all fixed at construction because the properties have
 * only getters.
 */
namespace CloudInterfaces
{
    public class CProjectJobId
    {
        public string m_strProjectId { get; }
        public string m_strJobId { get; }
        public string m_strJobName { get; }

        public CProjectJobId(string strProjectId, string strJobId, string strJobName)
        {
            m_strProjectId = strProjectId;
            m_strJobId = strJobId;
            m_strJobName = strJobName;
        }
    }
}
