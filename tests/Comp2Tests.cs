/*
 * Runs comp2 on pairs of small text files and checks the end of what it prints. The files go into
 * a temporary folder made per class instance. xUnit builds a new instance for each test, so every
 * test gets its own folder, and Dispose deletes it with everything in it. Most checks use EndsWith
 * because the program prints other lines before the results.
 */
using System;
using System.IO;
using Xunit;

namespace Toolbox.Tests
{
    public class Comp2Tests : IDisposable
    {
        private readonly string dir = Directory.CreateTempSubdirectory("comp2").FullName;

        private string WriteFile(string name, string text)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void EqualFilesCompareOk()
        {
            var run = Run.Program(Run.Bin("comp2"), WriteFile("ref.txt", "hello world\n"), WriteFile("cmp.txt", "hello world\n"));
            Assert.EndsWith("\nFiles compare OK.\n", run.Output);
            Assert.DoesNotContain("Diff", run.Output);
        }

        [Fact]
        public void ListsEachRunAtItsFirstIndexAndTheTotal()
        {
            // "hello world\n" and "hxllo worlD\n" differ only at index 1 (e/x) and index 10 (d/D).
            // Each run is one character long, so two lines are printed and the total is 2.
            var middle = Run.Program(Run.Bin("comp2"), WriteFile("ref.txt", "hello world\n"), WriteFile("cmp.txt", "hxllo worlD\n"));
            Assert.EndsWith("\nDiff at index 1: 1. \"e\" <-> \"x\".\nDiff at index 10: 1. \"d\" <-> \"D\".\n" +
                            "Total number of differences: 2\nFiles are different!\n", middle.Output);

            // Here the difference starts at index 8 and runs to the end ("rld" against "XYZ"). It
            // is reported as one run of length 3, and the total is 3, which shows the total counts
            // characters, not runs.
            var end = Run.Program(Run.Bin("comp2"), WriteFile("ref.txt", "hello world"), WriteFile("cmp.txt", "hello woXYZ"));
            Assert.EndsWith("\nDiff at index 8: 1. \"rld\" <-> \"XYZ\".\n" +
                            "Total number of differences: 3\nFiles are different!\n", end.Output);
        }

        [Fact]
        public void ShortOutputGivesOnlyTheTotal()
        {
            // With /s the per-run lines are left out, so the total line comes right after an empty
            // line.
            var run = Run.Program(Run.Bin("comp2"), WriteFile("ref.txt", "hello world"), WriteFile("cmp.txt", "hello worlD"), "/s");
            Assert.EndsWith("\n\nTotal number of differences: 1\nFiles are different!\n", run.Output);
        }

        [Fact]
        public void ErrorPathsGiveTheirMessage()
        {
            string reffile = WriteFile("ref.txt", "hello world\n");
            string missing = Path.Combine(dir, "missing.txt");
            // A missing compared file gives only this one line, so the whole output is checked
            // with Equal.
            Assert.Equal("File " + missing + " does not exists.\n", Run.Program(Run.Bin("comp2"), reffile, missing).Output);
            // The compared file "hello" is shorter than the reference.
            Assert.EndsWith("\nFiles do not have equal size!\n", Run.Program(Run.Bin("comp2"), reffile, WriteFile("cmp.txt", "hello")).Output);
            // A single path is too few arguments, so the program prints its usage text.
            Assert.StartsWith("Usage: comp2.exe", Run.Program(Run.Bin("comp2"), reffile).Output);
        }
    }
}
