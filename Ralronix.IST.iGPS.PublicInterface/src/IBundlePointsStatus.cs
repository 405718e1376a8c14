/*
 * Exposes a read-only collection of free-network point bundle statuses.
 */
using System.Collections.ObjectModel;

namespace Ralronix.IST.iGPS.PublicInterface
{
    public interface IBundlePointsStatus
    {
        ReadOnlyCollection<IFreeNetworkPointBundleStatus> FreePointStatus { get; }
    }
}
