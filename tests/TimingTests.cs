/*
 * Runs timing with a command and its arguments, and checks that the command's own output comes
 * first, followed by an "Execution time" line.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

namespace Toolbox.Tests
{
    public class TimingTests
    {
        [Fact]
        public void RunsTheCommandThroughCmdAndPrintsItsTime()
        {
            var echo = Run.Program(Run.Bin("timing"), "echo", "one", "two");
            Assert.StartsWith("one two\nExecution time: ", echo.Output);

            var sleep = Run.Program(Run.Bin("timing"), "sleep", "1");
            Match time = Regex.Match(sleep.Output, @"^Execution time: ([0-9.]+) seconds$", RegexOptions.Multiline);
            Assert.True(time.Success, sleep.Output);
            // "sleep 1" must report between 0.9 and 10 seconds.
            Assert.InRange(double.Parse(time.Groups[1].Value, CultureInfo.InvariantCulture), 0.9, 10.0);
        }

        [Fact]
        public void NoArgumentPrintsUsage()
        {
            Assert.Equal("Usage: timing.exe application.exe application_params\n", Run.Program(Run.Bin("timing")).Output);
        }
    }
}
