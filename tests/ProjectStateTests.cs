/*
 * Checks the three ReadWriteXml stores that keep projects, jobs and backup sessions: each test
 * writes through one store class, reads back through the same class and checks what a removal or a
 * status update left behind. Removal is soft, so a removed project or job is still read back, with
 * DeleteStatus "Deleted". Fresh Guids per test keep entries left by other runs out of every Single
 * lookup.
 */
using ReadWriteXml;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Tests
{
    public class ProjectStateTests
    {
        [Fact]
        public void ProjectIsWrittenReadBackAndSoftDeleted()
        {
            string strGuid = Guid.NewGuid().ToString();
            CReadWriteProjectInfo projectInfo = new CReadWriteProjectInfo();
            projectInfo.WriteProjectInfo(new CProjectDetail { ProjectName = "Accounts", ProjectGuid = strGuid, DeleteStatus = "Created" });
            // The project just written is reported as the most recent one, by its guid.
            Assert.Equal(strGuid, projectInfo.GetRecentProject());
            Assert.Equal("Accounts", projectInfo.ReadProjectInfo().Single(p => p.ProjectGuid == strGuid).ProjectName);

            // The entry stays in the stored list, so the Single below still finds exactly one
            // match and only its status has changed.
            projectInfo.RemoveProject(strGuid);
            Assert.Equal("Deleted", projectInfo.ReadProjectInfo().Single(p => p.ProjectGuid == strGuid).DeleteStatus);
        }

        [Fact]
        public void JobIsWrittenReadBackAndSoftDeleted()
        {
            string strProject = Guid.NewGuid().ToString(), strJob = Guid.NewGuid().ToString();
            CReadWriteProjectJobs projectJobs = new CReadWriteProjectJobs();
            projectJobs.WriteProjectJob(strProject, new CJobDetail { JobName = "Nightly", JobGuid = strJob, CloudService = "AWSS3", DeleteStatus = "Created" });
            // A second job in the same project proves that RemoveJob marks only the job whose guid
            // matches.
            projectJobs.WriteProjectJob(strProject, new CJobDetail { JobName = "Weekly", JobGuid = "other", CloudService = "Box", DeleteStatus = "Created" });
            Assert.True(projectJobs.RemoveJob(strProject, strJob));

            List<CJobDetail> jobs = projectJobs.ReadProjectJob(strProject);
            Assert.Equal("Deleted", jobs.Single(j => j.JobGuid == strJob).DeleteStatus);
            Assert.Equal("Created", jobs.Single(j => j.JobGuid == "other").DeleteStatus);
        }

        [Fact]
        public void SessionsAreNumberedAndKeptInTheHistory()
        {
            string strProject = Guid.NewGuid().ToString(), strJob = Guid.NewGuid().ToString();
            CReadWriteJobHistory history = new CReadWriteJobHistory();
            // A pair with no history starts at "1"; each call hands out the next number as a
            // string.
            Assert.Equal("1", history.GetSessionId(strProject, strJob));
            Assert.Equal("2", history.GetSessionId(strProject, strJob));
            history.WriteJobHistory(new CBackupSession { BackupSessionId = "2", BackupStatus = "Running", StartDateTime = "s", EndDateTime = "", Remark = "",
                TotalFailFileCount = "0", TotalSuccessFileCount = "0", TotalFailFolderCount = "0", TotalSuccessFolderCount = "0", TotalBackupSize = "0", TotalRenameCount = "0" },
                strProject, strJob, 2);
            // Single below shows that the two GetSessionId calls left no record of their own: only
            // the written session is in the history, now with the new status.
            history.UpdateLastBackupSessionStatus(strProject, strJob, "Abnormally Terminated");

            List<CBackupSession> sessions = new List<CBackupSession>();
            history.ReadJobHistory(sessions, strProject, strJob);
            Assert.Equal("Abnormally Terminated", sessions.Single().BackupStatus);
        }
    }
}
