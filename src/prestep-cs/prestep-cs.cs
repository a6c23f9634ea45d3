using Microsoft.Hpc.Scheduler;
using System;

namespace prestep_cs
{
    class Program
    {
        private const char PRESTEP_CS_DBLQT_C = '\"';

        public static int Main(string[] args)
        {
            if (args == null || args.Length < 8)
            {
                return 1;
            }

            IScheduler scheduler = new Scheduler();

            //  Connect to the cluster.
            scheduler.Connect(args[0]);

            // Open the existing job that the prestep runs in.
            int job_id = int.Parse(args[1]);
            ISchedulerJob openjob = scheduler.OpenJob(job_id);

            // Because we're doing this interactively and want our job spread 
            // across nodes immediately, turn off auto-calculating.
            openjob.AutoCalculateMax = false;
            openjob.AutoCalculateMin = false;

            // Determine the number of nodes and the required node names for the step tasks.
            string required_nodes = args[2];
            int nodect = 0;
            IStringCollection nodes = scheduler.CreateStringCollection();
            // Every comma-separated entry counts as a node, so "cn01,cn02,cn03" gives 3. The job
            // and the task both get exactly that many nodes.
            foreach (string node in required_nodes.Split(','))
            {
                nodes.Add(node);
                nodect++;
            }
            openjob.MinimumNumberOfNodes = nodect;
            openjob.MaximumNumberOfNodes = nodect;

            //  Create a task that runs the given command on the required nodes.
            ISchedulerTask new_task = openjob.CreateTask();
            new_task.RequiredNodes = nodes;
            new_task.WorkDirectory = args[3];
            string _t_cmd = args[4];
            string _t_out = PRESTEP_CS_DBLQT_C + args[5] + PRESTEP_CS_DBLQT_C;
            string _t_err = PRESTEP_CS_DBLQT_C + args[6] + PRESTEP_CS_DBLQT_C;
            string _t_scriptgen_sz = "10E6";
            if (args.Length >= 8)
            {
                // Drops the first six characters, e.g. "/size:4E6" gives "4E6". A shorter argument
                // throws.
                _t_scriptgen_sz = args[7].Substring(6);
            }
            // The command is a format string: {0} is the quoted output path, {1} the quoted error
            // path and {2} the size.
            new_task.CommandLine = string.Format(_t_cmd, _t_out, _t_err, _t_scriptgen_sz);
            new_task.MinimumNumberOfNodes = nodect;
            new_task.MaximumNumberOfNodes = nodect;
            openjob.AddTask(new_task);
            // The node limits and the new task reach the scheduler only through Commit.
            openjob.Commit();
            return 0;
        }
    }
}
