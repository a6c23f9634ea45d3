/*
 * Runs prestep-cs with eight arguments and compares its whole output with the job listing that the
 * scheduler stub prints on Commit.
 */
using Xunit;

namespace Toolbox.Tests
{
    public class PrestepTests
    {
        private static readonly string[] Args =
            { "headnode7", "31", "cn01,cn02,cn03", "/scratch/w", "run.sh {2} >{0} 2>{1}", "out.txt", "err.txt", "/size:4E6" };

        [Fact]
        public void AddsATaskSpreadOverTheNamedNodes()
        {
            var run = Run.Program(Run.Bin("prestep-cs"), Args);
            Assert.Equal(0, run.Code);
            // Three node names give 3-3 nodes for both the job and the task. In the command
            // template, {0} and {1} become the quoted file names and {2} the value after /size:.
            Assert.Equal("Job 31 on headnode7: nodes 3-3\n" +
                         "  Task: required nodes cn01,cn02,cn03; nodes 3-3; work directory /scratch/w\n" +
                         "    Command line: run.sh 4E6 >\"out.txt\" 2>\"err.txt\"\n", run.Output);
        }

        [Fact]
        public void FewerThanEightArgumentsExitsOne()
        {
            Assert.Equal(1, Run.Program(Run.Bin("prestep-cs"), Args[..7]).Code);
        }
    }
}
