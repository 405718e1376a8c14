/*
 * Contract tying one agent ID to the names of its PCEs and transmitters, held as string lists.
 */
using System.Collections.Generic;

namespace Ralronix.MetrologyData.SetupData
{
    public interface IWatchAgentSetupData
    {
        int AgentID { get; set; }
        List<string> PCEs { get; set; }
        List<string> Transmitters{ get; set;}
    }
}
