/*
 * Callback signature taking a frame name and an integer measurement id.
 */
namespace Ralronix.IST.iGPS.PublicInterface
{
    public delegate void FreenetworkCalibrationDelegate(string FrameName, int MeasurementID);
}
