using System;
using System.Globalization;

namespace Ralronix.CLR.Controller
{
    /// <summary>
    /// The signal-to-noise figures of one IR power chart.
    /// </summary>
    public class SNREventArgs : EventArgs
    {
        /// <summary>
        /// Peak minus the mean noise floor, in dB.
        /// </summary>
        public float SNR;
        /// <summary>
        /// The highest value of the chart, in dB.
        /// </summary>
        public float PeakValue;
        /// <summary>
        /// The index of the peak in the chart data.
        /// </summary>
        public int PeakValueIndex;
        /// <summary>
        /// The number of chart values.
        /// </summary>
        public int DataCount;
        /// <summary>
        /// The range of the peak, in meters: its index times the meters per entry that the X
        /// label names; NaN when the label names none.
        /// </summary>
        public double MeasuredRange = double.NaN;
    }

    /// <summary>
    /// Computes the signal-to-noise ratio of the scanner's "IR Power (P-U)" chart.
    /// </summary>
    public static class SNRCalculator
    {
        /// <summary>
        /// Finds the peak of the power values (in dB) and compares it with the mean of the values
        /// that lie more than <paramref name="bins"/> entries away from it. The X label gives the
        /// step of one entry, as "2 kHz (0.25 m)", and the peak's range follows from it.
        /// </summary>
        /// <param name="y">The chart's power values, in dB</param>
        /// <param name="xLabel">The chart's X axis label</param>
        /// <param name="bins">How many entries on each side of the peak belong to the signal</param>
        /// <returns>The computed figures</returns>
        public static SNREventArgs CalcSNR(float[] y, string xLabel, int bins)
        {
            SNREventArgs snr = new SNREventArgs();
            snr.DataCount = (y == null) ? 0 : y.Length;
            if (snr.DataCount == 0)
                return snr;

            int nPeak = 0;
            for (int i = 1; i < y.Length; i++)
            {
                if (y[i] > y[nPeak])
                    nPeak = i;
            }
            snr.PeakValueIndex = nPeak;
            snr.PeakValue = y[nPeak];

            if (xLabel != null)
            {
                int nStart = xLabel.IndexOf("kHz (");
                int nEnd = xLabel.IndexOf(" m)");
                double rMetersPerEntry;
                if (nStart >= 0 && nEnd > nStart + 5
                    && double.TryParse(xLabel.Substring(nStart + 5, nEnd - nStart - 5), NumberStyles.Float, CultureInfo.InvariantCulture, out rMetersPerEntry))
                    snr.MeasuredRange = nPeak * rMetersPerEntry;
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
            snr.SNR = (nNoise == 0) ? 0.0f : (float)(snr.PeakValue - rNoise / nNoise);
            return snr;
        }
    }
}
