/*
 * Compares two text files character by character and reports whether they match. Main checks the
 * arguments and that both files exist, reads each file whole into a char array, and stops if the
 * lengths differ. It then passes both arrays to Compare2. Compare2 groups adjacent differing
 * characters into runs and prints each run with its start index, unless short output is requested.
 * It always prints a total when any difference is found.
 */
using System;
using System.IO;

namespace Comp2
{
    class Program
    {
        static void Main(string[] args)
        {

            if (args.Length < 2)
            {
                Console.WriteLine("Usage: comp2.exe reference_file.txt compare_file.txt");
                Console.WriteLine("       comp2.exe reference_file.txt compare_file.txt /s ... for short output");
                return;
            }

            // Arguments are positional: the reference file comes first and the compared file
            // second. A third argument switches on short output only when it equals "/s".
            string reffile = args[0];
            string cmpfile = args[1];
            bool shortoutput = false;
            if (args.Length == 3)
            {
                if (string.Compare(args[2], "/s") == 0)
                    shortoutput = true;
                else
                {
                    Console.WriteLine("Usage: comp2.exe reference_file.txt compare_file.txt");
                    Console.WriteLine("       comp2.exe reference_file.txt compare_file.txt /s ... for short output");
                }
            }

            if (string.IsNullOrEmpty(reffile) || string.IsNullOrEmpty(cmpfile))
            {
                Console.WriteLine("Usage: comp2.exe reference_file.txt compare_file.txt");
                return;
            }

            if (!File.Exists(reffile))
            {
                Console.WriteLine("File {0} does not exists.", reffile);
                return;
            }

            if (!File.Exists(cmpfile))
            {
                Console.WriteLine("File {0} does not exists.", cmpfile);
                return;
            }

            Console.WriteLine("Comparing files: ");
            Console.WriteLine("File 1: {0}", reffile);
            Console.WriteLine("File 2: {0}", cmpfile);

            Console.WriteLine("");
            var ref_sr = new StreamReader(new FileStream(reffile, FileMode.Open));
            var cmp_sr = new StreamReader(new FileStream(cmpfile, FileMode.Open));

            // The comparison runs on characters as decoded by StreamReader, not on raw bytes, and
            // each file's whole content is held in memory.
            var refchars = ref_sr.ReadToEnd().ToCharArray();
            var cmpchars = cmp_sr.ReadToEnd().ToCharArray();

            // Compare2 loops over the first array's length and uses the same index in the second
            // array, so equal character counts must be confirmed before calling it.
            if (refchars.Length != cmpchars.Length)
            {
                Console.WriteLine("Files do not have equal size!");
                return;
            }

            bool result = Compare2(refchars, cmpchars, shortoutput);

            if (result)
                Console.WriteLine("Files compare OK.");
            else
                Console.WriteLine("Files are different!");


        }

        public static bool Compare1(char[] c1arr, char[] c2arr)
        {
            bool result = true;
            for (int i = 0; i < c1arr.Length; i++)
            {
                if (c1arr[i] != c2arr[i])
                {
                    result = false;
                    Console.WriteLine("Diff at index {0}: 1. \"{1}\" <-> \"{2}\".", i, c1arr[i], c2arr[i]);
                    if (i + 5 > c1arr.Length)
                    {
                        Console.WriteLine("      Ref str in 1: \"{0}\".", new string(c1arr, i - 5, 5));
                        Console.WriteLine("      Ref str in 2: \"{0}\".", new string(c2arr, i - 5, 5));
                    }
                    else if (i - 5 > 0)
                    {
                        Console.WriteLine("      Ref str in 1: \"{0}\".", new string(c1arr, i, 5));
                        Console.WriteLine("      Ref str in 2: \"{0}\".", new string(c2arr, i, 5));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Builds runs of consecutive differing characters in cs1 and cs2 and prints each run once
        /// it ends. For example, comparing "abcde" with "aXYde" collects "bc" and "XY" at indexes 1
        /// and 2, then prints them at index 1 when index 3 matches.
        /// </summary>
        public static bool Compare2(char[] c1arr, char[] c2arr, bool shortoutput)
        {
            bool result = true;
            string cs1 = "";
            string cs2 = "";
            int numdiffs = 0;
            for (int i = 0; i < c1arr.Length; i++)
            {
                if (c1arr[i] != c2arr[i])
                {
                    result = false;
                    // Counts differing characters, not runs, so the "bc" run above adds 2.
                    numdiffs++;
                    cs1 += c1arr[i];
                    cs2 += c2arr[i];
                    // A run that reaches the last character has no later match to close it, so it
                    // is printed here, starting at i+1 minus the run length.
                    if (i + 1 == c1arr.Length)
                    {
                        if (!shortoutput)
                            Console.WriteLine("Diff at index {0}: 1. \"{1}\" <-> \"{2}\".", i + 1 - cs1.Length, cs1, cs2);
                    }
                }
                else
                {
                    // The first matching character after a run ends it. The run started at i minus
                    // its length, and the buffers are cleared so the next run starts empty.
                    if (cs1.Length != 0)
                    {
                        if (!shortoutput)
                            Console.WriteLine("Diff at index {0}: 1. \"{1}\" <-> \"{2}\".", i - cs1.Length, cs1, cs2);
                        cs1 = "";
                        cs2 = "";
                    }
                }
            }

            // The total is printed even in short-output mode, where it is the only detail shown.
            if (!result)
                Console.WriteLine("Total number of differences: " + numdiffs);

            return result;
        }

    }
}
