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
        #region Member variables
        private string _sStatusMessage;
        private SelfTest.State _state;
        private SelfTestConstants _constants;
        private AsiStat _mirrorRangeStat = new AsiStat();
        private AsiStat _mirrorQualityStat = new AsiStat();
        private double _rRefArmQuality = double.NaN;
        private double _rRefArmLength = double.NaN;
        private bool? _bPassedRefArmQuality;
        private bool? _bPassedMirrorMeanQuality;
        private bool? _bPassedMirrorOffsetDelta;
        private bool? _bPassedMirrorOffsetStdDev;
        private bool? _bPassedOverall;
        private bool _bUserCancel;
        private bool _bTimedOut;
        private ClrError _err = ClrError.Success;
        #endregion

        #region properties
        /// <summary>
        /// What the self test is doing or has done.
        /// </summary>
        public string StatusMessage { get { return _sStatusMessage; } set { _sStatusMessage = value; } }
        /// <summary>
        /// The step the self test is in.
        /// </summary>
        public SelfTest.State State { get { return _state; } set { _state = value; } }
        /// <summary>
        /// The thresholds read from the scanner; null until they have arrived.
        /// </summary>
        public SelfTestConstants Constants { get { return _constants; } set { _constants = value; } }
        /// <summary>
        /// The mirror ranges less the mirror offset of the constants, in meters: their mean is
        /// the offset delta and their standard deviation the offset spread.
        /// </summary>
        public AsiStat MirrorRangeStat { get { return _mirrorRangeStat; } set { _mirrorRangeStat = value; } }
        /// <summary>
        /// The qualities of the mirror measurements.
        /// </summary>
        public AsiStat MirrorQualityStat { get { return _mirrorQualityStat; } set { _mirrorQualityStat = value; } }
        public double RefArmQuality { get { return _rRefArmQuality; } set { _rRefArmQuality = value; } }
        public double RefArmLength { get { return _rRefArmLength; } set { _rRefArmLength = value; } }
        public bool? PassedRefArmQuality { get { return _bPassedRefArmQuality; } set { _bPassedRefArmQuality = value; } }
        public bool? PassedMirrorMeanQuality { get { return _bPassedMirrorMeanQuality; } set { _bPassedMirrorMeanQuality = value; } }
        public bool? PassedMirrorOffsetDelta { get { return _bPassedMirrorOffsetDelta; } set { _bPassedMirrorOffsetDelta = value; } }
        public bool? PassedMirrorOffsetStdDev { get { return _bPassedMirrorOffsetStdDev; } set { _bPassedMirrorOffsetStdDev = value; } }
        /// <summary>
        /// Set only when every measurement was made: true when all four verdicts pass.
        /// </summary>
        public bool? PassedOverall { get { return _bPassedOverall; } set { _bPassedOverall = value; } }
        public bool UserCancel { get { return _bUserCancel; } set { _bUserCancel = value; } }
        public bool TimedOut { get { return _bTimedOut; } set { _bTimedOut = value; } }
        /// <summary>
        /// The error that ended the run; <see cref="ClrError.Success"/> when none did.
        /// </summary>
        public ClrError ErrorCode { get { return _err; } set { _err = value; } }
        #endregion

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
