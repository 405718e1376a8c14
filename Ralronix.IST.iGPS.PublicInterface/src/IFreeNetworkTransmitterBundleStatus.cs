/*
 * Reports a transmitter's bundle result: name, position, in- and out-of-tolerance counts, RMS
 * error, calibration flag and calibration error.
 */
using Ralronix.Core.Math;

namespace Ralronix.IST.iGPS.PublicInterface
{
    public interface IFreeNetworkTransmitterBundleStatus
    {
        string Name { get; }
        Position3D Position { get; }
        int OutToleranceNumber { get; }
        int InToleranceNumber { get; }
        double ErrorRMS { get; }
        bool Calibrated { get; }
        double CalibrationError { get; }
    }

}
