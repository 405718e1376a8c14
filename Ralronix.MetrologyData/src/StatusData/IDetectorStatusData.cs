/*
 * Defines the stability states for a detector, and a read-only contract for one detector's status
 * that can be turned into bytes and back.
 */
using System;
using System.Collections.Generic;

using Ralronix.Core.Math;

namespace Ralronix.MetrologyData.StatusData
{
    [Serializable()]
    public enum DetectorStableStatus
    {
        Missing,
        Moving,
        Unstable,
        Shifted,
        Adjusted,
        Stable,
        Unknown,
        BadNoTransmitters
    };

    public interface IDetectorStatusData
    {
        List<TransmitterPair> TransmitterPairs { get; }
        String PCEName { get; }
        String Name { get; }
        DetectorStableStatus Status { get; }

        /// <summary>
        /// Deserialize takes index by ref, so the reader can move it past its own record and
        /// several records can be read from one buffer in turn.
        /// </summary>
        Byte[] Serialize();
        void Deserialize(Byte[] data, ref int index);
        
    }
}
