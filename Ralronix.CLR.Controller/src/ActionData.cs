using System;
using Ralronix.CLR.Core;
using Ralronix.CLR.Comm;

namespace Ralronix.CLR.Controller
{
    /// <summary>
    /// The result an <see cref="Action"/> reports through its progress and done events: the
    /// label of the results and the error the step ended with.
    /// </summary>
    public abstract class ActionData
    {
        private string _sLabel;
        private ClrError _err;
        private string _sErr;

        protected ActionData(string label, ClrError err, string errStr)
        {
            _sLabel = label;
            _err = err;
            _sErr = errStr;
        }

        /// <summary>
        /// The name given to the results.
        /// </summary>
        public string Label { get { return _sLabel; } }

        /// <summary>
        /// The error code the step ended with.
        /// </summary>
        public ClrError Error { get { return _err; } }

        /// <summary>
        /// The message of <see cref="Error"/>.
        /// </summary>
        public string ErrorString { get { return _sErr; } }
    }

    /// <summary>
    /// The result of a single point measurement.
    /// </summary>
    public class PointActionData : ActionData
    {
        private AzElRangeQuality _pt;

        public PointActionData(string label, AzElRangeQuality pt, ClrError err, string errStr)
            : base(label, err, errStr)
        {
            _pt = pt;
        }

        /// <summary>
        /// The measured point.
        /// </summary>
        public AzElRangeQuality Point { get { return _pt; } }
    }

    /// <summary>
    /// The points of a scan: one chunk in a progress event, all points in the done event.
    /// </summary>
    public class ScanActionData : ActionData
    {
        private int _nIndex;
        private MList<AzElRangeQuality> _pts;

        public ScanActionData(string label, int nIndex, MList<AzElRangeQuality> pts, ClrError err, string errStr)
            : base(label, err, errStr)
        {
            _nIndex = nIndex;
            _pts = pts;
        }

        /// <summary>
        /// The index of the scan the points belong to.
        /// </summary>
        public int Index { get { return _nIndex; } }

        /// <summary>
        /// The scanned points.
        /// </summary>
        public MList<AzElRangeQuality> Points { get { return _pts; } }
    }

    /// <summary>
    /// Carries an <see cref="ActionData"/> in the events of an <see cref="Action"/>.
    /// </summary>
    public class ActionDataEventArgs : EventArgs
    {
        private ActionData _data;

        public ActionDataEventArgs(ActionData data)
        {
            _data = data;
        }

        public ActionData Data { get { return _data; } }
    }
}
