using System.Diagnostics;

namespace picalc_cs_mpi
{
    // High-resolution timer: Duration is the time from Start to Stop, in seconds.
    class HiPerfTimer
    {
        private readonly Stopwatch stopwatch = new Stopwatch();

        public void Start()
        {
            // Restart clears the elapsed time, so each Start begins a fresh measurement.
            stopwatch.Restart();
        }

        public void Stop()
        {
            stopwatch.Stop();
        }

        public double Duration
        {
            get { return stopwatch.Elapsed.TotalSeconds; }
        }
    }
}
