/*
 * Identifies a measurement point by its integer id and frame name.
 */
namespace Ralronix.IST.iGPS.PublicInterface
{
    public interface IMeasurementPointUpdate
    {
        int MeasurementID { get; }
        string FrameName { get; }
    }

}
