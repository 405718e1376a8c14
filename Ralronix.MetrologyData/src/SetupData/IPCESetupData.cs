/*
 * Contract for one PCE's setup: its identity, network and serial port settings, a communication
 * flag, and its detector channels keyed by string.
 */
using System.Collections.Generic;

namespace Ralronix.MetrologyData.SetupData
{
    public interface IPCESetupData
    {
        int AgentID { get; set; }
        PCEType PCEType { get; set; }
        string PCEName { get; set; }
        string PCEDescription { get; set; }
        int TcpPort { get; set; }
        string IpAddress { get; set; }
        Dictionary<string,PceChannel> Detectors { get; set; }
        bool Communicating { get; set; }
        int ComPort { get; set; }

        /// <summary>
        /// Returns a channel total as an int; how the total is counted is left to each
        /// implementation.
        /// </summary>
        int GetTotalChannelNumber();


    }
}
