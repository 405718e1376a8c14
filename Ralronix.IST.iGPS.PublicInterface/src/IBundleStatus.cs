/*
 * Exposes a read-only collection of free-network transmitter bundle statuses.
 */
using System.Collections.ObjectModel;

namespace Ralronix.IST.iGPS.PublicInterface
{
    public interface IBundleStatus
    {
        ReadOnlyCollection<IFreeNetworkTransmitterBundleStatus> FreeTxStatus { get; }
        
    }
}
