// Stand-in for Microsoft's HPC Pack scheduler client (Microsoft.Hpc.Scheduler), which is not
// served here: it keeps what the program sets, and Commit() prints the job as a scheduler
// would list it, instead of sending it to a head node.
using System;
using System.Collections.Generic;

namespace Microsoft.Hpc.Scheduler
{
    public interface IStringCollection : IEnumerable<string>
    {
        void Add(string item);
    }

    public interface ISchedulerTask
    {
        IStringCollection RequiredNodes { get; set; }
        string WorkDirectory { get; set; }
        string CommandLine { get; set; }
        int MinimumNumberOfNodes { get; set; }
        int MaximumNumberOfNodes { get; set; }
    }

    public interface ISchedulerJob
    {
        bool AutoCalculateMax { get; set; }
        bool AutoCalculateMin { get; set; }
        int MinimumNumberOfNodes { get; set; }
        int MaximumNumberOfNodes { get; set; }
        ISchedulerTask CreateTask();
        void AddTask(ISchedulerTask task);
        void Commit();
    }

    public interface IScheduler
    {
        void Connect(string cluster);
        ISchedulerJob OpenJob(int jobId);
        IStringCollection CreateStringCollection();
    }

    public class Scheduler : IScheduler
    {
        private string headNode;

        /// <summary>
        /// Only records the cluster name here, whereas the real Connect connects to the cluster's
        /// head node.
        /// </summary>
        public void Connect(string cluster)
        {
            headNode = cluster;
        }

        public ISchedulerJob OpenJob(int jobId)
        {
            // Always returns a new empty job with no tasks and zero nodes, whereas the real
            // OpenJob loads the existing job with that ID.
            return new SchedulerJob { HeadNode = headNode, Id = jobId };
        }

        public IStringCollection CreateStringCollection()
        {
            return new StringCollection();
        }
    }

    class StringCollection : List<string>, IStringCollection
    {
    }

    class SchedulerTask : ISchedulerTask
    {
        public IStringCollection RequiredNodes { get; set; }
        public string WorkDirectory { get; set; }
        public string CommandLine { get; set; }
        public int MinimumNumberOfNodes { get; set; }
        public int MaximumNumberOfNodes { get; set; }
    }

    class SchedulerJob : ISchedulerJob
    {
        private readonly List<ISchedulerTask> tasks = new List<ISchedulerTask>();

        public string HeadNode;
        public int Id;
        public bool AutoCalculateMax { get; set; }
        public bool AutoCalculateMin { get; set; }
        public int MinimumNumberOfNodes { get; set; }
        public int MaximumNumberOfNodes { get; set; }

        public ISchedulerTask CreateTask()
        {
            return new SchedulerTask();
        }

        public void AddTask(ISchedulerTask task)
        {
            tasks.Add(task);
        }

        public void Commit()
        {
            Console.WriteLine("Job {0} on {1}: nodes {2}-{3}", Id, HeadNode, MinimumNumberOfNodes, MaximumNumberOfNodes);
            foreach (ISchedulerTask task in tasks)
            {
                Console.WriteLine("  Task: required nodes {0}; nodes {1}-{2}; work directory {3}",
                                  string.Join(",", task.RequiredNodes), task.MinimumNumberOfNodes, task.MaximumNumberOfNodes, task.WorkDirectory);
                Console.WriteLine("    Command line: {0}", task.CommandLine);
            }
        }
    }
}
