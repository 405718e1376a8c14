using System;

namespace Ralronix.CLR.Controller
{
    /// <summary>
    /// The signal-to-noise ratio of one IR power chart.
    /// </summary>
    public class SNREventArgs : EventArgs
    {
        private float _rSNR;

        /// <summary>
        /// Peak minus the mean noise floor, in dB.
        /// </summary>
        public float SNR { get { return _rSNR; } set { _rSNR = value; } }
    }

    /// <summary>
    /// Computes the signal-to-noise ratio of the scanner's "IR Power (P-U)" chart.
    /// </summary>
    public static class SNRCalculator
    {
        /// <summary>
        /// Finds the peak of the power values (in dB) and compares it with the mean of the values
        /// that lie more than <paramref name="bins"/> entries away from it.
        /// </summary>
        /// <param name="y">The chart's power values, in dB</param>
        /// <param name="xLabel">The chart's X axis label; the ratio does not depend on it</param>
        /// <param name="bins">How many entries on each side of the peak belong to the signal</param>
        /// <returns>The computed ratio</returns>
        public static SNREventArgs CalcSNR(float[] y, string xLabel, int bins)
        {
            SNREventArgs snr = new SNREventArgs();
            if (y == null || y.Length == 0)
                return snr;

            int nPeak = 0;
            for (int i = 1; i < y.Length; i++)
            {
                if (y[i] > y[nPeak])
                    nPeak = i;
            }

            double rNoise = 0.0;
            int nNoise = 0;
            for (int i = 0; i < y.Length; i++)
            {
                if (Math.Abs(i - nPeak) > bins)
                {
                    rNoise += y[i];
                    nNoise++;
                }
            }
            // With no value outside the peak's bins there is no floor to compare with.
            snr.SNR = (nNoise == 0) ? 0.0f : (float)(y[nPeak] - rNoise / nNoise);
            return snr;
        }
    }
}
