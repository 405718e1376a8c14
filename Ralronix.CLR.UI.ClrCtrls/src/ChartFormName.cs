/*
 * Constant chart titles; the chart control compares its title with these to pick special label
 * handling.
 */
namespace Ralronix.CLR.UI.ClrCtrls
{
	// Chart form names
	public class ChartFormName
	{
        /// <summary>
        /// Only a title exactly equal to this converts the distance in the x-axis label to user
        /// units.
        /// </summary>
        public const string CHART_NAME_FFT                = "IR Power (P-U)";
        public const string CHART_NAME_WAVEFORM           = "Waveform";
        public const string CHART_NAME_STEPRESPONSE       = "Step Response";
        public const string CHART_NAME_UPSWEEPIFM         = "Up Sweep IFM";
        public const string CHART_NAME_DOWNSWEEPIFM       = "Down Sweep IFM";
	}
}
