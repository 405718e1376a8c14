/*
 * Contract for one PCE's status: connection state, agent, type, name, two index values and
 * detector names, all read-only except through Deserialize.
 */
using System;
using System.Collections.Generic;

namespace Ralronix.MetrologyData.StatusData
{
    public interface IPCEStatusData
    {
        PCEStatus Status { get; }
        Int32 AgentID { get; }
        PCEType PCEType { get; }
        String PCEName { get; }
        Int32 DetectorMuxIndex { get; }
        Int32 PceActiveIndex { get; }
        List<String> Detectors { get; }


        Byte[] Serialize();
        void Deserialize(Byte[] data, ref int index);
        
    }
}
