/*
 * Describes one transmitter pair's health: name, detector stable status, sample size, resolution,
 * multipath value and an ignored flag.
 */
using Ralronix.MetrologyData.StatusData;

namespace Ralronix.IST.iGPS.PublicInterface
{
    public interface ITransmitterPairHealth
    {
        string Name { get; }
        DetectorStableStatus Status { get; }
        double SampleSize { get; }
        double Resolution { get; }
        bool Ignored { get; }
        double MultiPath { get; }
    }
}
