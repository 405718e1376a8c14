using System;
using Ralronix.CLR.Core;
using Ralronix.CLR.Comm;
using Ralronix.CLR.MathLibCS;

namespace Ralronix.CLR.Controller
{
    /// <summary>
    /// The state of a <see cref="SelfTest"/> run, raised with each step. A verdict is null until
    /// the value it judges has been measured; a length or quality is NaN until then.
    /// </summary>
    public class SelfTestStatusEventArgs : EventArgs
    {
        /// <summary>
        /// What the self test is doing or has done.
        /// </summary>
        public string StatusMessage { get; set; }
        /// <summary>
        /// The step the self test is in.
        /// </summary>
        public SelfTest.State State { get; set; }
        /// <summary>
        /// The thresholds read from the scanner; null until they have arrived.
        /// </summary>
        public SelfTestConstants Constants { get; set; }
        /// <summary>
        /// The mirror ranges less the mirror offset of the constants, in meters: their mean is
        /// the offset delta and their standard deviation the offset spread.
        /// </summary>
        public AsiStat MirrorRangeStat { get; set; }
        /// <summary>
        /// The qualities of the mirror measurements.
        /// </summary>
        public AsiStat MirrorQualityStat { get; set; }
        public double RefArmQuality { get; set; }
        public double RefArmLength { get; set; }
        public bool? PassedRefArmQuality { get; set; }
        public bool? PassedMirrorMeanQuality { get; set; }
        public bool? PassedMirrorOffsetDelta { get; set; }
        public bool? PassedMirrorOffsetStdDev { get; set; }
        /// <summary>
        /// Set only when every measurement was made: true when all four verdicts pass.
        /// </summary>
        public bool? PassedOverall { get; set; }
        public bool UserCancel { get; set; }
        public bool TimedOut { get; set; }
        /// <summary>
        /// The error that ended the run; <see cref="ClrError.Success"/> when none did.
        /// </summary>
        public ClrError ErrorCode { get; set; }

        public SelfTestStatusEventArgs()
        {
            MirrorRangeStat = new AsiStat();
            MirrorQualityStat = new AsiStat();
            RefArmQuality = double.NaN;
            RefArmLength = double.NaN;
            ErrorCode = ClrError.Success;
        }

        /// <summary>
        /// A copy for one status event, so that a listener that reads it later on another thread
        /// sees the values of that moment.
        /// </summary>
        internal SelfTestStatusEventArgs Snapshot(string message)
        {
            SelfTestStatusEventArgs e = (SelfTestStatusEventArgs)MemberwiseClone();
            e.StatusMessage = message;
            return e;
        }
    }
}
