/*
 * Holds one status report from a measure view: the message, state, measurement index, cancel and
 * timeout flags, error code, priority, and whether new data arrived. The constructor sets every
 * field, and ToString returns just the message.
 */
using System;

using Ralronix.CLR.Core;
using Ralronix.CLR.MathLibCS;
using Ralronix.CLR.Comm;

namespace Ralronix.CLR.UI.ClrCtrls
{
    internal class MeasureViewStatusEventArgs : System.EventArgs
    {
        /// <summary>
        /// Error is -1, below Normal, so only failures have a negative priority.
        /// </summary>
        public enum PriorityCode { Error = -1, Normal = 1, Success = 2, UserInteractionRequired = 3 }
        public MeasureView.State State;
        /// <summary>
        /// -1 is the value before the constructor supplies an index.
        /// </summary>
        public int MeasurementNumber = -1;
        public PriorityCode Priority = PriorityCode.Normal;
        public string StatusMessage = "";
        public bool UserCancel;
        public bool TimedOut;
        public ClrError ErrorCode = ClrError.Success;
        public bool NewData;

        public MeasureViewStatusEventArgs(string strMsg, MeasureView.State state, int nMeasNum, bool bUserCancel, bool bTimedOut, ClrError err, PriorityCode priority, bool newData)
        {
            StatusMessage = strMsg;
            State = state;
            MeasurementNumber = nMeasNum;
            UserCancel = bUserCancel;
            TimedOut = bTimedOut;
            ErrorCode = err;
            Priority = priority;
            NewData = newData;
        }

        public override string ToString()
        {
            return StatusMessage;
        }
    }
}
