using Ralronix.Core.Math;
using System.Collections.ObjectModel;



namespace Ralronix.IST.iGPS.PublicInterface
{
    /// <summary>
    /// Read-only view of network health; the collections cannot be changed through this interface.
    /// </summary>
    public interface IGpsNetworkHealth
    {
        /// <summary>
        /// Count of Stable monuments
        /// </summary>
        int StableMonuments { get; }
        /// <summary>
        /// Count of Total monuments
        /// </summary>
        int TotalMonuments { get; }
        /// <summary>
        /// Count of Currently Active iBeams 
        /// </summary>
        int CalibratedTransmitters { get; } 
        
        /// <summary>
        /// Ids of agents listed as active in the network.
        /// </summary>
        ReadOnlyCollection<int> ActiveAgentIds { get; }

        ReadOnlyCollection<IFrameHealth> Frames { get; }

        ReadOnlyCollection<ITransmitterHealth> Transmitters { get; }

        ReadOnlyCollection<IPceHealth> Pces { get; }

        ReadOnlyCollection<IDetectorHealth> Detectors { get; }

        ReadOnlyCollection<IMonumentHealth> Monuments { get; }
               

    }
}
