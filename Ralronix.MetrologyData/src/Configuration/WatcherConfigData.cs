#region Namespaces

using System.Collections.Generic;
using Ralronix.Core.Math;
using Ralronix.Core.Configuration;
using Ralronix.MetrologyData.SetupData;

#endregion Namespaces

namespace Ralronix.MetrologyData.Configuration
{
    /// <summary>
    /// Adapts a configuration entry to IWatchAgentSetupData by forwarding every member to the
    /// wrapped WatchAgentData.
    /// </summary>
    public class WatcherConfigData : ConfigurationContainer, IWatchAgentSetupData
    {
        #region Member Variables
        //Currently connected calibrated watcher watchAgent dataobject
        public IWatchAgentSetupData _WatcherConfig = new WatchAgentData();
        #endregion

        #region IWatcherData Members

        /// <summary>
        /// Gets & sets the Agent's ID.
        /// </summary>
        public int AgentID
        {
            // Every property reads and writes through _WatcherConfig, so replacing that public
            // field changes what all of them return.
            get { return _WatcherConfig.AgentID; }
            set { _WatcherConfig.AgentID = value; }
        }

        /// <summary>
        /// Gets & sets the Agent's PCEs
        /// </summary>
        public List<string> PCEs
        {
            // The list itself is returned, not a copy, so callers edit the wrapped agent's list
            // directly.
            get { return _WatcherConfig.PCEs; }
            set { _WatcherConfig.PCEs = value; }
        }

        /// <summary>
        /// Gets & sets the Agent's Tranmitters
        /// </summary>
        public List<string> Transmitters
        {
            get { return _WatcherConfig.Transmitters; }
            set { _WatcherConfig.Transmitters = value; }
        }
        #endregion
    }
}
