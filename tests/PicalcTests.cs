/*
 * Runs picalc-cs-mpi under mpiexec with a given number of processes and an intervals argument,
 * then checks the printed Pi, the echoed settings and the exit code.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

namespace Toolbox.Tests
{
    public class PicalcTests
    {
        private static (int Code, string Output) Mpiexec(int processes, string intervals)
        {
            return Run.Program("mpiexec", "-n", processes.ToString(), Run.Bin("picalc-cs-mpi"), intervals);
        }

        [Fact]
        public void ApproximatesPiOverMpiProcesses()
        {
            var run = Mpiexec(2, "1E6");
            Assert.Equal(0, run.Code);
            // The value is parsed with the invariant culture. With 1E6 intervals it must lie
            // within 1e-9 of Math.PI.
            double pi = double.Parse(Regex.Match(run.Output, @"Pi=(\S+)").Groups[1].Value, CultureInfo.InvariantCulture);
            Assert.InRange(pi, Math.PI - 1e-9, Math.PI + 1e-9);
            // "1E6" is echoed as 1000000, so exponent notation is accepted. The duration is
            // printed with six decimals.
            Assert.Matches(@"NumMPIProcesses=2, NumIntervals=1000000, Duration=\d+\.\d{6} ", run.Output);
        }

        [Fact]
        public void ParsesTheNumberOfIntervals()
        {
            // "12x" is read as 12, so trailing characters are ignored. Input with no number gives
            // Pi=-1.
            Assert.Contains("NumIntervals=12,", Mpiexec(1, "12x").Output);
            Assert.StartsWith("Pi=-1.000000000000000 \n", Mpiexec(1, "many").Output);

            // Started with no argument and without mpiexec, the program exits with 1 and prints
            // its usage.
            var usage = Run.Program(Run.Bin("picalc-cs-mpi"));
            Assert.Equal(1, usage.Code);
            Assert.Contains("Usage:\nmpiexec -n numprocesses picalc-cs-mpi numintervals", usage.Output);
        }
    }
}
