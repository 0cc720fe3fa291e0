// Stand-in for the TaskScheduler package (Microsoft.Win32.TaskScheduler, the Windows Task Scheduler), whose service is
// Windows-only: only the members the project calls. A task is a file <exe folder>/Setting/Tasks/<name>.xml holding its
// definition, last run time and the id of the process its last Run() started. Run() starts the action's program with
// its argument string (Mono runs a managed .exe itself); State is Running while that process lives, else Ready.
// NextRunTime is worked out from the triggers; nothing fires by the clock.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace Microsoft.Win32.TaskScheduler
{
    public enum TaskRunLevel { LUA, Highest }

    public enum TaskState { Ready, Running }

    public class TaskService : IDisposable
    {
        public TaskFolder RootFolder { get; } = new TaskFolder();

        public TaskDefinition NewTask()
        {
            return new TaskDefinition();
        }

        /// <summary>
        /// The searchAllFolders argument is ignored, and only the one task file is looked up. The
        /// real service searches subfolders when that argument is true.
        /// </summary>
        public Task FindTask(string name, bool searchAllFolders = true)
        {
            string strFile = TaskFolder.GetTaskFile(name);
            if (!File.Exists(strFile))
                return null;
            using (FileStream stream = File.OpenRead(strFile))
                return (Task)TaskFolder.Serializer.Deserialize(stream);
        }

        public void Dispose()
        {
        }
    }

    public class TaskFolder
    {
        internal static readonly XmlSerializer Serializer = new XmlSerializer(typeof(Task));

        internal static string GetTaskFile(string name)
        {
            string strExeFolder = Assembly.GetEntryAssembly() != null ? Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) : AppDomain.CurrentDomain.BaseDirectory;
            return Path.Combine(strExeFolder, "Setting", "Tasks", name + ".xml");
        }

        public Task RegisterTaskDefinition(string path, TaskDefinition definition)
        {
            Task task = new Task { Name = path, Definition = definition };
            task.Save();
            return task;
        }

        public void DeleteTask(string name, bool exceptionOnNotExists = true)
        {
            string strFile = GetTaskFile(name);
            if (!File.Exists(strFile) && exceptionOnNotExists)
                throw new FileNotFoundException("The task does not exist.", name);
            File.Delete(strFile);
        }
    }

    public class Task : IDisposable
    {
        public string Name { get; set; }
        public TaskDefinition Definition { get; set; }
        public DateTime LastRunTime { get; set; } = new DateTime(1999, 11, 30);
        public int ProcessId { get; set; }

        /// <summary>The earliest run of any trigger at or after now, DateTime.MinValue when none.</summary>
        public DateTime NextRunTime
        {
            get
            {
                DateTime dtNow = DateTime.Now, dtNext = DateTime.MinValue;
                foreach (Trigger trigger in Definition.Triggers)
                {
                    DateTime dtRun = trigger.GetNextRun(dtNow);
                    if (dtRun != DateTime.MinValue && (dtNext == DateTime.MinValue || dtRun < dtNext))
                        dtNext = dtRun;
                }
                return dtNext;
            }
        }

        public TaskState State
        {
            get
            {
                if (ProcessId == 0)
                    return TaskState.Ready;
                try
                {
                    return Process.GetProcessById(ProcessId).HasExited ? TaskState.Ready : TaskState.Running;
                }
                catch (ArgumentException)
                {
                    return TaskState.Ready;
                }
            }
        }

        /// <summary>
        /// Only the first action's program is started, directly, with no elevation for a Highest
        /// run level and no time limit. The real service runs the task's actions under its
        /// principal and settings.
        /// </summary>
        public void Run()
        {
            ExecAction action = Definition.Actions[0];
            Process process = Process.Start(new ProcessStartInfo(action.Path, action.Arguments) { UseShellExecute = false });
            LastRunTime = DateTime.Now;
            ProcessId = process.Id;
            Save();
        }

        internal void Save()
        {
            string strFile = TaskFolder.GetTaskFile(Name);
            Directory.CreateDirectory(Path.GetDirectoryName(strFile));
            using (FileStream stream = File.Create(strFile))
                TaskFolder.Serializer.Serialize(stream, this);
        }

        public void Dispose()
        {
        }
    }

    public class TaskDefinition
    {
        public TaskRegistrationInfo RegistrationInfo { get; set; } = new TaskRegistrationInfo();
        public List<Trigger> Triggers { get; } = new List<Trigger>();
        public TaskPrincipal Principal { get; set; } = new TaskPrincipal();
        public TaskSettings Settings { get; set; } = new TaskSettings();
        public ActionCollection Actions { get; } = new ActionCollection();
    }

    public class TaskRegistrationInfo
    {
        public string Description { get; set; }
    }

    public class TaskPrincipal
    {
        public TaskRunLevel RunLevel { get; set; }
    }

    public class TaskSettings
    {
        /// <summary>
        /// This value is not written to the task file, so a time limit set here is lost once
        /// FindTask reads the task back. The real service keeps it with the task.
        /// </summary>
        [XmlIgnore]
        public TimeSpan ExecutionTimeLimit { get; set; }
    }

    public class ExecAction
    {
        public string Path { get; set; }
        public string Arguments { get; set; }
    }

    public class ActionCollection : List<ExecAction>
    {
        public ExecAction Add(string path, string arguments)
        {
            ExecAction action = new ExecAction { Path = path, Arguments = arguments };
            Add(action);
            return action;
        }
    }
}
