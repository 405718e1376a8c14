/*
 * Read-only contract for one watch agent's status: an active flag, its ID, and its PCE and
 * transmitter names, with a byte round trip.
 */
using System;
using System.Collections.Generic;

namespace Ralronix.MetrologyData.StatusData
{
    public interface IWatchAgentStatusData
    {
        Boolean IsActive { get; }
        Int32 AgentID { get; }
        List<String> PCEs { get; }
        List<String> Transmitters { get; }

        Byte[] Serialize();
        void Deserialize(Byte[] data, ref int index);
        
    }
}
