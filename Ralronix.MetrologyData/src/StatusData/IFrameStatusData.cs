/*
 * Contract for one frame's status: name, stability, pose, error, detector names and ray records,
 * with the same byte round trip as the other status types.
 */
using System;
using System.Collections.Generic;

using Ralronix.Core.Math;

namespace Ralronix.MetrologyData.StatusData
{
    public interface IFrameStatusData
    {
        String Name { get; set; }
        FrameStableStatus Status { get; set; }
        Coord3D Translation { get; set; }
        Coord3D Rotation { get; set; }
        Double Error { get; set; }
        /// <summary>
        /// The detector and ray lists have getters only, so callers change the lists in place
        /// rather than replace them.
        /// </summary>
        List<String> Detectors { get; }
        List<RayStatusData> DetectorTransmitterRays { get; }

        Byte[] Serialize();
        void Deserialize(Byte[] data, ref int index);
        
    }
}
