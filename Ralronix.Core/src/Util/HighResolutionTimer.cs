using System.Runtime.InteropServices;
using System.Threading;

namespace Ralronix.Core.Util {
    /// <summary>
    /// A high resolution timer class for accurate 
    /// elapsed time measurements.
    /// </summary>
    public class HighResolutionTimer
    {
        /// <summary>
        /// QueryPerformanceCounter interface to the Kernel 32 library.
        /// </summary>
        /// <param name="lpPerformanceCount">The performance count.</param>
        /// <returns>True if it is supported by the motherboard, false otherwise.</returns>
        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceCounter(out long lpPerformanceCount);
        /// <summary>
        /// QueryPerformanceFrequency interface to the Kernel 32 library.
        /// </summary>
        /// <param name="lpFrequency">The frequency.</param>
        /// <returns>True if it is supported by the motherboard, false otherwise.</returns>
        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceFrequency(out long lpFrequency);

        long start;
        long stop;
        long freq;
        long overhead;
        long temp;

        /// <summary>
        /// Initializes a new instance of the <see cref="HighResolutionTimer"/> class.
        /// </summary>
        public HighResolutionTimer()
        {
            start = 0;
            temp = 0;
            stop = 0;
            // Caches the counter ticks per second; every elapsed-time division below relies on it,
            // and the property throws instead of returning zero.
            freq = Frequency;
            // Timing an empty Start/Stop pair measures the cost of the calls themselves, so it can
            // be subtracted from later readings.
            Start();
            Stop();
            // For example, a stop of 1010 ticks after a start of 1000 gives an overhead of 10
            // ticks.
            overhead = stop - start;
        }

        /// <summary>
        /// Starts the timer.
        /// </summary>
        public void Start() {
            // The next 2 statements are to avoid operating system context switches 
            Thread.Sleep(0);
            // Sleep(0) gives up the rest of the time slice just before sampling the counter.
            QueryPerformanceCounter(out start);
        }

        /// <summary>
        /// Stops the timer.
        /// </summary>
        public void Stop()
        {
            QueryPerformanceCounter(out stop);
        }

        /// <summary>
        /// Gets the instant counter.
        /// </summary>
        /// <value>The instant counter.</value>
        public double InstantCounter 
        {
            get 
            {
                QueryPerformanceCounter(out temp);
                // Reads the counter without touching stop, so it can be polled while timing runs.
                // With freq 1000000, start 0, overhead 10 and a counter of 500010, this returns
                // 0.5 seconds.
                return (double)(temp - (start + overhead)) / ((double)(freq));
            }
        }

        /// <summary>
        /// Gets the frequency.
        /// </summary>
        /// <value>The frequency.</value>
        public long Frequency
        {
            get 
            {
                // This also overwrites the freq field as a side effect.
                if (!QueryPerformanceFrequency(out freq))
                {
                    throw new System.ComponentModel.Win32Exception();
                }
                return freq;
            }
        }

        /// <summary>
        /// Gets the duration.
        /// </summary>
        /// <value>The duration.</value>
        public double Duration
        {
            // Only meaningful after Stop; before that, stop keeps the value from the constructor's
            // calibration and the result can be negative.
            get { return (double)(stop - (start + overhead)) / ((double)(freq)); }
        }
    }
}
