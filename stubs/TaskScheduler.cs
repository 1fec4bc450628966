// Stand-in for the TaskScheduler package (Windows' Task Scheduler service), off Windows only.
// Each task is one small text file, NAME.task, in the folder that TASKSCHEDULER_DIR names, else
// in TaskScheduler under the user's local application data; it holds the trigger, the program
// and its arguments, so a registered task can be read and its command run by hand.
using System;
using System.IO;
using System.Linq;

namespace Microsoft.Win32.TaskScheduler
{
    public enum QuickTriggerType
    {
        Logon,
    }

    public sealed class TaskService
    {
        public static TaskService Instance { get; } = new TaskService();

        public TaskFolder RootFolder { get; } = new TaskFolder();

        internal static string Folder
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("TASKSCHEDULER_DIR");

                if (string.IsNullOrEmpty(folder))
                {
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TaskScheduler");
                }

                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        internal static string PathOf(string name)
        {
            return Path.Combine(Folder, name + ".task");
        }

        /// <summary>
        /// There is only the root folder, so searchAllFolders changes nothing.
        /// </summary>
        public Task FindTask(string name, bool searchAllFolders = true)
        {
            return File.Exists(PathOf(name)) ? new Task(name) : null;
        }

        public Task AddTask(string path, QuickTriggerType trigger, string exePath, string arguments = null)
        {
            File.WriteAllLines(PathOf(path), new[]
            {
                "Trigger=" + trigger,
                "Program=" + exePath,
                "Arguments=" + arguments,
                "Enabled=True",
            });

            return new Task(path);
        }
    }

    public sealed class TaskFolder
    {
        public void DeleteTask(string name)
        {
            File.Delete(TaskService.PathOf(name));
        }
    }

    public sealed class Task
    {
        internal Task(string name)
        {
            this.Name = name;
        }

        public string Name { get; }

        public bool Enabled
        {
            get { return File.ReadAllLines(TaskService.PathOf(this.Name)).Contains("Enabled=True"); }
            set
            {
                var path = TaskService.PathOf(this.Name);
                var lines = File.ReadAllLines(path).Select(line => line.StartsWith("Enabled=") ? "Enabled=" + value : line);
                File.WriteAllLines(path, lines.ToArray());
            }
        }

        /// <summary>
        /// The stand-in never runs a task itself, so no instance is left to stop.
        /// </summary>
        public void Stop()
        {
        }
    }
}
