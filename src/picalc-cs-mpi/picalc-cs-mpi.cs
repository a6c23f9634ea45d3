/*
 * Approximates pi by the midpoint rule on the integral of 4/(1+x²) over [0,1], with the intervals
 * split across MPI processes. Main checks for one argument, and rank 0 parses the interval count
 * and starts a timer. Every rank then calls CalcPiCSMPI, where the count is broadcast from rank 0,
 * each rank sums its share of midpoints, and a reduction adds the partial results at rank 0. Rank
 * 0 prints pi and the elapsed time.
 */
using System;

namespace picalc_cs_mpi
{
    class Program
    {
        // Largest iteration value removing any overflow arithmetic
        private const long   PICALC_MAX = 922337203685477579L;

        // Characters in number range 0-9
        private const char   PICALC_0_C = '0';
        private const char   PICALC_9_C = '9';

        static void Usage()
        {
            Console.WriteLine("picalc-cs-mpi.exe is a C# MPI implementation of an algorithm which approximates Pi.");
            Console.WriteLine("Usage:\nmpiexec -n numprocesses picalc-cs-mpi numintervals");
            Console.WriteLine("This example:\nmpiexec -n 4 picalc-cs-mpi 1E9\napproximates Pi over 1 billion intervals using MPI with 4 processes.");
            Console.WriteLine(); 
        }

        /// <summary>
        /// Reads leading decimal digits, then an optional e or E followed by exponent digits, and
        /// stops at the first other character. For example, "1E9" gives 1 times ten nine times,
        /// which is 1000000000. Null or non-digit input gives 0, and large results are clamped to
        /// PICALC_MAX.
        /// </summary>
        static long ParseNumIterations(String strNumIterations)
        {
            if(null == strNumIterations)
            {
                return 0L;
            }

            int numiterationsLength = strNumIterations.Length;
            byte c = 0;
            long     i64Result = 0L;
            long     i64Base = 10L;

            // The byte counter caps the scan at 255 characters.
            while(c < byte.MaxValue && c < numiterationsLength && PICALC_0_C <= strNumIterations[c] && PICALC_9_C >= strNumIterations[c])
            {
                i64Result = i64Base * i64Result + (strNumIterations[c] - PICALC_0_C);
                // Checking after each digit cannot overflow, because 922337203685477579 * 10 + 9 =
                // 9223372036854775799 is still below long.MaxValue.
                if(i64Result > PICALC_MAX)
                {
                    i64Result = PICALC_MAX;
                    break;
                }
                c++;
            }

            // Get pow(10, exponent) corresponding to 'e' exponential notation
            if(c < byte.MaxValue && c < numiterationsLength && (strNumIterations[c] == 'e' || strNumIterations[c] == 'E'))
            {
                c++;

                long i64exponent = 0L;
                while(c < byte.MaxValue && c < numiterationsLength && PICALC_0_C <= strNumIterations[c] && PICALC_9_C >= strNumIterations[c])
                {
                    i64exponent = i64Base * i64exponent + (strNumIterations[c] - PICALC_0_C);
                    c++;
                }

                // "12e2" multiplies 12 by ten twice to give 1200, stopping early at PICALC_MAX.
                while(i64exponent > 0L)
                {
                    i64Result *= i64Base;
                    if(i64Result > PICALC_MAX)
                    {
                        i64Result = PICALC_MAX;
                        break;
                    }
                    i64exponent--;
                }
            }

            return i64Result;
        }

        static double CalcPiCSMPI(MPI.Intracommunicator comm, int iMPIRank, int iMPIWorld, long i64NumIterations)
        {
            double dPi = 0.0;
            double    dInterval = 0.0;
            double    dArg = 0.0;
            long   i64Count;
            
            double[]   d1ArgIn = {-1.0};
            double[]   d1ArgOut = {-1.0};
            
            // Non-root ranks enter with 0 and take rank 0's count here, so every rank must reach
            // this call.
            comm.Broadcast(ref i64NumIterations, 0);

            // Every rank sees the same broadcast count, so all of them return together and none is
            // left waiting in Reduce.
            if(i64NumIterations <= 0L)
            {
                return -1.0;
            }

            dInterval = 1.0 / i64NumIterations;
            
            // Rank r takes intervals r+1, r+1+size, and so on. With 4 ranks, rank 1 sums intervals
            // 2, 6, 10 and onward.
            for(i64Count =(iMPIRank+1); i64Count <= i64NumIterations; i64Count += iMPIWorld)
            {
                dArg = dInterval * (i64Count - 0.5);
                dPi += 4.0 / (dArg * dArg + 1.0);
            }
            
            // Scaling each partial sum by the interval width before the reduction gives the same
            // total as scaling after it.
            d1ArgIn[0] = dInterval * dPi;

            comm.Reduce(d1ArgIn, MPI.Operation<double>.Add, 0, ref d1ArgOut);

            return d1ArgOut[0];
        }

        public static int Main(string[] args)
        {
            if(null == args || 1 != args.Length)
            {
                Usage();
                return 1;
            }
            
            using(new MPI.Environment(ref args))
            {
                const int iROOT = 0;
                MPI.Intracommunicator comm = MPI.Communicator.world;
                comm.Barrier();
                int iMPIRank = comm.Rank;
                int iMPIWorld = comm.Size;

                long i64NumIterations = 0L;
                HiPerfTimer hpttimer = null;
                if(iMPIRank == iROOT)
                {
                    hpttimer = new HiPerfTimer();
                    i64NumIterations = ParseNumIterations(args[0]);
                    if(null != hpttimer)
                    {
                        hpttimer.Start();
                    }
                }

                // Rank 0's result is the total from Reduce, and only rank 0 prints it.
                double dPi = CalcPiCSMPI(comm, iMPIRank, iMPIWorld, i64NumIterations);
                if(iMPIRank == iROOT)
                {
	                if(null != hpttimer)
	                {
	                    hpttimer.Stop(); 
	                }
                    Console.WriteLine("Pi={0:F15} ", dPi);
                    Console.WriteLine("picalc-cs-mpi, NumMPIProcesses={0:d}, NumIntervals={1:d}, Duration={2:F6} ",
                                     iMPIWorld, i64NumIterations,  hpttimer.Duration);
                }	   
            }
            return 0;
        }
    }
}
