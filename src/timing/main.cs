/*
 * Runs the given program and its arguments through cmd.exe in the current directory, waits for it
 * to exit, then prints the elapsed time in seconds.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace timing
{
    class Program
    {
        static void Main(string[] args)
        {
            if (args.Length < 1)
			{
				Console.WriteLine("Usage: timing.exe application.exe application_params");
				return;
			}
		 
			// /C makes cmd run the command and then exit, so WaitForExit returns when the command
			// finishes.
			string appArgs = "/C ";
			appArgs += args[0] + " "; 
			 
			if (args.Length > 1)
			{
				for (int i = 1; i < args.Length; i++)
				{
					appArgs += args[i] + " "; 
				}
			} 
		 
			Process proc = new Process();
			proc.StartInfo.FileName = "cmd.exe";
			proc.StartInfo.Arguments = appArgs;
			proc.StartInfo.WorkingDirectory = Directory.GetCurrentDirectory();
			proc.StartInfo.UseShellExecute = true;
			proc.StartInfo.CreateNoWindow = false;  	 
			
			Stopwatch timer = new Stopwatch();
			timer.Start();
			
			proc.Start();
			proc.WaitForExit();			
			
			timer.Stop();
		 
			// Dividing by 1000.0 keeps fractions, e.g. 2345 ms prints 2.345.
			Console.WriteLine("Execution time: {0} seconds", timer.ElapsedMilliseconds / 1000.0);
        }
    }
}
