/*
 * Groups transmitter pair health entries under one name as a read-only collection.
 */
using System.Collections.ObjectModel;

namespace Ralronix.IST.iGPS.PublicInterface
{
    public interface ITransmitterPairsHealth
    {
        string Name { get; }
        ReadOnlyCollection<ITransmitterPairHealth> Transmitters { get; }
    }
}
