/*
 * Contract for the whole device status: counts of monuments and transmitters, plus dictionaries of
 * frame, transmitter, PCE, detector, monument and watch agent statuses. Each dictionary is keyed
 * by string except the watch agents, which are keyed by Int32. Like its parts, it converts to and
 * from a byte array.
 */
using System;
using System.Collections.Generic;

using Ralronix.Core.Math;

namespace Ralronix.MetrologyData.StatusData
{
    public interface IMetrologyDeviceStatus
    {
        /// <summary>
        /// The counters are separate from the dictionaries, and nothing in the contract keeps them
        /// in step with the dictionary contents.
        /// </summary>
        List<int> ActiveWatchAgents { get; }
        Int32 StableMonuments { get; }
        Int32 TotalMonuments { get; }
        Int32 CalibratedTransmitters { get; }

        Dictionary<String, IFrameStatusData> Frames { get; }
        Dictionary<String, ITransmitterStatusData> Transmitters { get; }
        Dictionary<String, IPCEStatusData> PCEs { get; }
        Dictionary<String, IDetectorStatusData> Detectors { get; }
        Dictionary<String, IMonumentStatusData> Monuments { get; }
        Dictionary<Int32, IWatchAgentStatusData> WatchAgents { get; }

        Byte[] Serialize();
        void Deserialize(Byte[] data, ref int index);
        
    }
}
