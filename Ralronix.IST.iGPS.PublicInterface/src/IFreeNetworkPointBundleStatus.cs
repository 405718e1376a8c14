/*
 * Reports one measurement point's frame, id, position, calibration flag and calibration error from
 * a bundle.
 */
using Ralronix.Core.Math;

namespace Ralronix.IST.iGPS.PublicInterface
{
    public interface IFreeNetworkPointBundleStatus
    {
        string FrameName { get; }
        int MeasurementID { get; }
        Position3D Position { get; }
        bool Calibrated { get; }
        double CalibrationError { get; }
    }

}
